/*
 * Slides a Spine character to a given local position and keeps one of four animations looping,
 * switching to a talking clip for a delay before going back to idle. The SkeletonGraphic is
 * static, so every instance shares the one found by the first instance enabled. Each parameterless
 * Play_ method starts its clip at once and hooks the entry's Complete to the three-argument
 * overload, which queues the same clip again. The clip repeats until another Play_ call replaces
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class TrKb : MonoBehaviour
{
    Vector3 target = Vector3.zero;
    public static SkeletonGraphic skg { get; set; }

    void OnEnable()
    {
        if (skg == null)
        {
            skg = transform.GetComponentInChildren<SkeletonGraphic>();
            // The first enable opens with a single "Somersault" and then falls into the idle loop
            // through the Complete handler.
            skg.AnimationState.SetAnimation(0, "Somersault", false).Complete += Play_Idle;
        }
    }

    public void Init(Vector3 _tar)
    {
        target = _tar;
        CtrlKBEnter();
    }

    public void CtrlKBEnter()
    {
        StartCoroutine(KBEnter());
    }

    IEnumerator KBEnter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = transform.localPosition;
        // Position moves a fraction sin(πi/2) of the way to target, then snaps exactly onto it
        // after the loop.
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }

    public void Play_Idle()
    {
        skg.AnimationState.SetAnimation(0, "Idle", false).Complete += Play_Idle;
    }
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.AddAnimation(0, "Idle", false, 0f).Complete += Play_Idle;
    }

    public void Play_Speak()
    {
        skg.AnimationState.SetAnimation(0, "read", false).Complete += Play_Speak;
    }
    public void Play_Speak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.AddAnimation(0, "read", false, 0f).Complete += Play_Speak;
    }

    public void Play_RightSpeak()
    {
        skg.AnimationState.SetAnimation(0, "right_speak", false).Complete += Play_RightSpeak;
    }
    public void Play_RightSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.AddAnimation(0, "right_speak", false, 0f).Complete += Play_RightSpeak;
    }

    public void Play_WrongSpeak()
    {
        skg.AnimationState.SetAnimation(0, "wrong_speak", false).Complete += Play_WrongSpeak;
    }
    public void Play_WrongSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.AddAnimation(0, "wrong_speak", false, 0f).Complete += Play_WrongSpeak;
    }

    public void TipSpeak(float _delay = 0f, bool _rightSpeak = false)
    {
        if (!_rightSpeak)
            Play_Speak();
        else
            Play_RightSpeak();
        // This cancels a pending return to idle from an earlier tip, so only the newest delay
        // counts. It also stops a KBEnter still in progress.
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
        // The wait is shortened by 0.1 s, so a delay of 2 returns to idle after 1.9 s.
        _wait -= .1f;
        yield return new WaitForSeconds(_wait);
        Play_Idle();
    }
}
