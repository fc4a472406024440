/*
 * Drives a Spine-animated animal that walks or jumps from initPos to targetPos. It uses two
 * SkeletonGraphic children: "c" for Idle, Walk and Jump, and "z" for Defeated and Succeed. Each
 * Play method activates one child and hides the other. It starts an animation with loop off and
 * subscribes to its Complete event to replay or chain. After Defeated or Succeed complete,
 * Play_Idle switches back to "c" and keeps idling. Move ends in Play_Idle and Jump ends in
 * Play_Succeed.
 */
using UnityEngine;
using System.Collections;

public class CAAnimal : MonoBehaviour
{
    [HideInInspector]
    public SkeletonGraphic skg_z { get; set; }
    [HideInInspector]
    public SkeletonGraphic skg_c { get; set; }
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 targetPos = Vector3.zero;

    public void OnEnable()
    {
        // Children are looked up only when either reference is missing, so repeated enabling
        // reuses them.
        if (skg_z == null || skg_c == null)
        {
            skg_c = transform.Find("c").GetComponent<SkeletonGraphic>();
            skg_z = transform.Find("z").GetComponent<SkeletonGraphic>();
        }
    }


    #region move jump

    public void CtrlMove()
    {
        StartCoroutine(Move());
    }

    /// <summary>
    /// After a 0.1 s pause, moves 4 units per 10 ms step along the straight line to targetPos. It
    /// stops once the remaining distance is under 4, then sets targetPos and idles.
    /// </summary>
    IEnumerator Move()
    {
        yield return new WaitForSeconds(0.1f);
        this.Play_Walk();

        var wf = new WaitForSeconds(0.01f);
        var speed = 4f;
        var _init = this.initPos;
        var _tar = this.targetPos;
        var dir = Vector3.Normalize(this.targetPos - this.initPos);
        while (true)
        {
            if (Vector3.Distance(_init, _tar) < speed)
            {
                this.transform.localPosition = this.initPos;
                break;
            }

            _init += dir * speed;
            this.transform.localPosition = _init;
            yield return wf;
        }

        this.transform.localPosition = targetPos;
        Play_Idle();
    }

    public void CtrlJump()
    {
        StartCoroutine(Jump());
    }

    /// <summary>
    /// The 0.4 s wait before moving lets the jump animation start before the body leaves the
    /// ground.
    /// </summary>
    IEnumerator Jump()
    {
        this.Play_Jump();
        yield return new WaitForSeconds(0.4f);
        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("jump", 1f);
        var wf = new WaitForSeconds(0.01f);

        float p = 0f;
        // Eases out with sin(π/2·i), moving fast at first and slow near the target. About 26 steps
        // of 0.04 cover i from 0 to 1.
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2f * i);
            this.transform.localPosition = Vector3.Lerp(this.initPos, targetPos, p);
            yield return wf;
        }
        this.transform.localPosition = this.targetPos;
        Play_Succeed();
    }

    #endregion

    #region play animation
    /// <summary>
    /// Each completed Idle schedules the overload below, which replays Idle, so the animation
    /// repeats indefinitely.
    /// </summary>
    public void Play_Idle()
    {
        Spine.TrackEntry et = null;
        var name = "Idle";
        skg_c.AnimationState.ClearTracks();
        et = skg_c.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Idle;
    }
    /// <summary>
    /// Also switches back to the "c" skeleton, so a finished Defeated or Succeed on "z" returns the
    /// animal to idling.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg_z.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(true);

        skg_c.AnimationState.ClearTracks();
        var name = "Idle";
        var et = skg_c.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Idle;
    }

    public void Play_Defeated()
    {
        // The sound name is the GameObject's name with "no" appended; Play_Succeed appends "yes"
        // instead.
        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name + "no", 1f);

        skg_c.gameObject.SetActive(false);
        skg_z.gameObject.SetActive(true);

        skg_z.AnimationState.ClearTracks();
        var name = "Defeated";
        Spine.TrackEntry et = null;
        et = skg_z.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Idle;
    }

    public void Play_Succeed()
    {
        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name + "yes", 1f);

        skg_c.gameObject.SetActive(false);
        skg_z.gameObject.SetActive(true);

        var name = "Succeed";
        Spine.TrackEntry et = null;
        et = skg_z.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Idle;
    }
    void Play_Succeed(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        var name = "Succeed";
        Spine.TrackEntry et = null;
        et = skg_z.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Idle;
    }


    /// <summary>
    /// Repeats Walk through its Complete handler until another animation is set on the track.
    /// </summary>
    public void Play_Walk()
    {
        skg_z.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(true);
        Spine.TrackEntry et = null;
        var name = "Walk";
        et = skg_c.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Walk;
    }
    /// <summary>
    /// Clears the track and queues Walk again, then re-subscribes so the loop continues.
    /// </summary>
    public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg_c.AnimationState.ClearTracks();
        var name = "Walk";
        var et = skg_c.AnimationState.AddAnimation(0, name, false, 0);
        et.Complete += Play_Walk;
    }

    /// <summary>
    /// Repeats Jump the same way as Walk, until Play_Succeed switches to the "z" skeleton.
    /// </summary>
    public void Play_Jump()
    {
        skg_z.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(true);
        Spine.TrackEntry et = null;
        var name = "Jump";
        et = skg_c.AnimationState.SetAnimation(0, name, false);
        et.Complete += Play_Jump;
    }
    public void Play_Jump(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg_c.AnimationState.ClearTracks();
        var name = "Jump";
        var et = skg_c.AnimationState.AddAnimation(0, name, false, 0);
        et.Complete += Play_Jump;
    }


    #endregion

}
