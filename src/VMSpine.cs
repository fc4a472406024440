/*
 * Drives a Spine character made of two SkeletonGraphic children: "c" plays the looping "Go" walk
 * and "z" every other animation, with only one enabled at a time. The first enable finds both,
 * plays "Somersault" once, then falls into looping Idle, and adds a shadow behind the figure. The
 * entry coroutines move the object to target. The speak methods loop a clip and return to Idle
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG;

public class VMSpine : MonoBehaviour {
    [HideInInspector]
    public Vector3 target = Vector3.zero;
    SkeletonGraphic skg_z
    {
        get;
        set;
    }
    SkeletonGraphic skg_c
    {
        get;
        set;
    }
    void OnEnable ()
    {
        // The lookups run only once, because later enables find both references already set.
        if (skg_z == null || skg_c == null)
        {
            skg_z= transform.Find("z").GetComponent<SkeletonGraphic>();
            skg_z.enabled = true;
            
            skg_c = transform.Find("c").GetComponent<SkeletonGraphic>();
            skg_c.enabled = false;

            var trackEntry = skg_z.AnimationState.SetAnimation(0, "Somersault", false);
            // Complete subscribes the three-argument Play_Idle overload, which queues Idle again
            // each time it finishes, so the character idles indefinitely.
            trackEntry.Complete += Play_Idle;

            #region 阴影
            Image shadow = UguiMaker.newImage(string.Empty, transform, "vendingmachine_sprite", "shadow", false,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject,transform,"shadow",Vector3.zero, Vector3.one*2);
            // The first sibling is drawn first, so the shadow sits behind the skeletons.
            shadow.transform.SetAsFirstSibling();
            #endregion
        }
    }
    #region 入场
    public void CtrlEnter()
    {
        StartCoroutine(Enter());
    }
    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = transform.localPosition;
        for (float i = 0; i <= 1; i += 0.02f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            // Scale grows from 0 to 0.5 with the same eased p that moves the object, so it pops in
            // while travelling.
            transform.localScale = Vector3.one * 0.5f * p;
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * 0.5f;
        transform.localPosition = target;
    }

    public void CtrlKBEnter()
    {
        StartCoroutine(KBEnter());
    }
    IEnumerator KBEnter()
    {
        yield return new WaitForSeconds(0.1f);
        Play_Walk();
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = transform.localPosition;
        // Moves a fixed 10 units per wait toward target and snaps once less than 10 remain; a
        // 95-unit trip takes 9 steps and then a final snap.
        Vector3 dir = Vector3.Normalize(target - init);
        Vector3 temp = transform.localPosition;
        float speed = 10;
        while (true)
        {
            if (Vector3.Distance(temp,target)<speed)
            {
                transform.localPosition = target;
                break;
            }
            temp += dir*speed;
            transform.localPosition = temp;
            
            yield return wf;
        }
        transform.localPosition = target;
        Play_Idle();
    }
    #endregion
    #region spine播放
    public void Play_Walk()
    {
        skg_c.enabled = true;
        skg_z.enabled = false;
        // SetAnimation replaces whatever track 0 was playing. The handler re-adds "Go" with
        // AddAnimation on each completion, which keeps the walk looping until another Set call.
        var trackEntry = skg_c.AnimationState.SetAnimation(0, "Go", false);
        trackEntry.Complete += Play_Walk;
    }
    /// <summary>
    /// As the Complete handler, this queues another "Go" and subscribes itself to the new entry,
    /// since each subscription belongs to a single track entry.
    /// </summary>
    public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var trackEntry = skg_c.AnimationState.AddAnimation(0, "Go", false, 0);
        trackEntry.Complete += Play_Walk;
    }
    public void Play_Idle()
    {
        skg_c.enabled = false;
        skg_z.enabled = true;
        var trackEntry = skg_z.AnimationState.SetAnimation(0, "Idle", false);
        trackEntry.Complete += Play_Idle;
    }
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var trackEntry = skg_z.AnimationState.AddAnimation(0, "Idle", false, 0);
        trackEntry.Complete += Play_Idle;
    }
    public void Play_Speak()
    {
        var trackEntry = skg_z.AnimationState.SetAnimation(0, "read", false);
        trackEntry.Complete += Play_Speak;
    }
    public void Play_Speak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var trackEntry = skg_z.AnimationState.AddAnimation(0, "read", false, 0);
        trackEntry.Complete += Play_Speak;
    }
    public void Play_RightSpeak()
    {
        var trackEntry = skg_z.AnimationState.SetAnimation(0, "right_speak", false);
        trackEntry.Complete += Play_RightSpeak;
    }
    public void Play_RightSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var trackEntry = skg_z.AnimationState.AddAnimation(0, "right_speak", false, 0);
        trackEntry.Complete += Play_RightSpeak;
    }
    public void Play_WrongSpeak()
    {
        var trackEntry = skg_z.AnimationState.SetAnimation(0, "wrong_speak", false);
        trackEntry.Complete += Play_WrongSpeak;
    }
    public void Play_WrongSpeak(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var trackEntry = skg_z.AnimationState.AddAnimation(0, "wrong_speak", false, 0);
        trackEntry.Complete += Play_WrongSpeak;
    }
    public void TipSpeak(float _delay=0f, bool _rightSpeak = false)
    {
        if (!_rightSpeak)
        {
            Play_Speak();
        }
        else
        {
            Play_RightSpeak();
        }
        // Stops any earlier TipDelay so only the latest delay returns the character to Idle; it
        // also stops Enter or KBEnter if either is running.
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
        // The 0.1 s is taken off the caller's delay, so TipSpeak(2) returns to Idle after 1.9 s.
        _wait -= 0.1f;
        yield return new WaitForSeconds(_wait);
        Play_Idle();
    }
    #endregion
}
