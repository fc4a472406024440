/*
 * Drives a Spine character that flies to a target point and loops named animations. OnEnable finds
 * the SkeletonGraphic once and plays "Somersault", which chains into Idle when it completes. Each
 * Play_X starts its clip with SetAnimation. The matching Complete overload then queues the clip
 * again and subscribes once more, so a loop runs until another Play_X replaces track 0. TipSpeak
 * and TipWrongSpeak start a speaking loop and return to Idle after a delay. They stop all
 * coroutines first, which also cancels an unfinished KBEnter.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class OvKb : MonoBehaviour
{
    private SkeletonGraphic skg
    {
        get;
        set;
    }

    private Vector3 target = Vector3.zero;

    void OnEnable()
    {
        if (null == skg)
        {
            skg = this.transform.GetComponentInChildren<SkeletonGraphic>();

            Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Somersault", false);
            te.Complete += Play_Idle;
        }
    }

    /// <summary>
    /// KBEnter uses skg, which OnEnable sets.
    /// </summary>
    public void Init(Vector3 _tar)
    {
        target = _tar;
        CtrlKBEnter();
    }

    public void CtrlKBEnter()
    {
        OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        StartCoroutine(KBEnter());
    }

    IEnumerator KBEnter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = this.transform.localPosition;
        // About fifty 0.02 steps, with the scale growing from 0 to 0.5 while the position eases
        // toward the target. The lines after the loop set both exact end values.
        for (float i = 0; i <= 1; i += 0.02f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            skg.transform.localScale = Vector3.one * 0.5f * p;
            this.transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        skg.transform.localScale = Vector3.one * 0.5f;
        this.transform.localPosition = target;
    }

    public void Play_Idle()
    {
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        te.Complete += Play_Idle;
    }

    /// <summary>
    /// This Complete handler queues another Idle with zero delay and hooks itself to that entry, so
    /// Idle repeats by chaining.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Spine.TrackEntry te = skg.AnimationState.AddAnimation(0, "Idle", false, 0);
        te.Complete += Play_Idle;
    }

    public void Play_Speak()
    {
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "read", false);
        te.Complete += Play_Speak;
    }

    public void Play_Speak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Spine.TrackEntry te = skg.AnimationState.AddAnimation(0, "read", false, 0);
        te.Complete += Play_Speak;
    }

    public void Play_RightSpeak()
    {
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "right_speak", false);
        te.Complete += Play_RightSpeak;
    }

    public void Play_RightSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Spine.TrackEntry te = skg.AnimationState.AddAnimation(0, "right_speak", false, 0);
        te.Complete += Play_RightSpeak;
    }

    public void Play_WrongSpeak()
    {
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "wrong_speak", false);
        te.Complete += Play_WrongSpeak;
    }

    public void Play_WrongSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Spine.TrackEntry te = skg.AnimationState.AddAnimation(0, "wrong_speak", false, 0);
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
        StopAllCoroutines();
        StartCoroutine(TipDelay(_delay));
    }

    public void TipWrongSpeak(float _delay = 0f)
    {
        Play_WrongSpeak();
        StopAllCoroutines();
        StartCoroutine(TipDelay(_delay));
    }

    IEnumerator TipDelay(float _wait = 0.1f)
    {
        // The wait is cut by 0.1 s, so a _delay of 2 returns to Idle after 1.9 s.
        _wait -= 0.1f;
        yield return new WaitForSeconds(_wait);
        Play_Idle();
    }
}
