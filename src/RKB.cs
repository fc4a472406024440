/*
 * Drives a Spine character: it slides in to a target and switches between animations. On first
 * enable, OnEnable caches the SkeletonGraphic and plays Somersault once, then hands over to Idle.
 * Each Play_ method clears track 0, starts its clip without looping and subscribes itself to that
 * entry's Complete, so the clip repeats until another Play_ call replaces it. TipSpeak and
 * TipWrongSpeak play a speaking clip and schedule a return to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// 女孩
/// </summary>
public class RKB : MonoBehaviour
{
    private SkeletonGraphic skg { get; set; }

    /// <summary>
    /// 目标位置
    /// </summary>
    private Vector3 target = Vector3.zero;

    void OnEnable()
    {
        if (skg == null)
        {
            skg = this.transform.GetComponentInChildren<SkeletonGraphic>(); 
            // The three-argument Play_Idle overload serves as the completion handler, so Idle
            // starts when the Somersault ends.
            TrackEntry te = skg.AnimationState.SetAnimation(0, "Somersault", false);
            te.Complete += Play_Idle;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_tar">目标位置</param>
    public void Init(Vector3 _tar)
    {
        target = _tar;
        CtrlKBEnter();
    }

    /// <summary>
    /// 女孩的进入
    /// </summary>
    public void CtrlKBEnter()
    {
        StartCoroutine(KBEnter());
    }

    /// <summary>
    /// The slide waits 0.1 s, eases with a sine over i = 0 to about 0.96, then snaps to the target.
    /// </summary>
    private IEnumerator KBEnter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = this.transform.localPosition;
        for (float i = 0; i <= 1; i+=0.08f)
        {
            p =  Mathf.Sin(1.57f * i);
            this.transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }

        this.transform.localPosition = target;

    }

    /// <summary>
    /// 播放女孩的动画
    /// </summary>
    public void Play_Idle()
    {
        // ClearTracks drops the current entry along with its Complete handler, so the most recent
        // Play_ call alone decides what repeats.
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        // Subscribing on each new entry turns this single, non-looping play into an endless loop.
        te.Complete += Play_Idle;
    }

    /// <summary>
    /// 播放女孩的动画
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        te.Complete += Play_Idle;
    }

    /// <summary>
    /// Same self-repeating pattern as Play_Idle, using the read clip.
    /// </summary>
    public void Play_Speak()
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "read", false);
        te.Complete += Play_Speak;
    }
    public void Play_Speak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "read", false);
        te.Complete += Play_Speak;
    }


    /// <summary>
    /// Same self-repeating pattern, using right_speak.
    /// </summary>
    public void Play_RightSpeak()
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "right_speak", false);
        te.Complete += Play_RightSpeak;
    }
    public void Play_RightSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "right_speak", false);
        te.Complete += Play_RightSpeak;
    }

    /// <summary>
    /// Same self-repeating pattern, using wrong_speak.
    /// </summary>
    public void Play_WrongSpeak()
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "wrong_speak", false);
        te.Complete += Play_WrongSpeak;
    }
    public void Play_WrongSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        TrackEntry te = skg.AnimationState.SetAnimation(0, "wrong_speak", false);
        te.Complete += Play_WrongSpeak;
    }
    public void TipSpeak(float _delay = 0f, bool _rightSpeak = false)
    {
        if (!_rightSpeak)
        {
            Play_Speak();
        }
        else
        {
            Play_RightSpeak();
        }
        // This cancels an earlier pending TipDelay so that only the newest one returns to Idle; it
        // also halts a KBEnter slide that is still running.
        StopAllCoroutines();
        StartCoroutine(TipDelay(_delay));
    }

    public void TipWrongSpeak(float _delay = 0f)
    {
        Play_WrongSpeak();
        StopAllCoroutines();
        StartCoroutine(TipDelay(_delay));
    }

    private IEnumerator TipDelay(float _wait = 0.1f)
    {
        // 0.1 s is taken off the wait, so a 3 s delay returns to Idle after 2.9 s; the default of
        // 0 gives a negative wait, which resumes almost at once.
        _wait -= 0.1f;
        yield return new WaitForSeconds(_wait);
        Play_Idle();
    }
}
