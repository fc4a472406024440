/*
 * Drives the Kbaby spine on a single animation track. SetSpineName must fill the name table before
 * any Play call. Looping animations run until replaced, and one-shot ones can chain back to idle
 * through the track's Complete event.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 整理笔盒:左下角的 Kbaby（reorganizepen_prefab/kbaby 的 spine）
/// </summary>
public class RPSpine : MonoBehaviour
{
    public SkeletonGraphic mSpine { get; set; }
    /// <summary>
    /// 0 idle, 1 跳, 2 说话, 3 答对, 4 答错
    /// </summary>
    string[] spine_name = new string[5];

    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Somersault";
        spine_name[2] = "read";
        spine_name[3] = "right_speak";
        spine_name[4] = "wrong_speak";
    }
    SkeletonGraphic GetSpine()
    {
        // The graphic is looked up lazily on first use; the public setter lets a caller supply it
        // instead.
        if (null == mSpine)
        {
            mSpine = GetComponent<SkeletonGraphic>();
        }
        return mSpine;
    }
    public void PlayIdle()
    {
        GetSpine().AnimationState.ClearTracks();
        // Uses mSpine directly because GetSpine on the line above has already filled it.
        mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
    }
    //跳一下（出场、换题）后回到 idle
    public void PlayJump()
    {
        PlayOnce(spine_name[1], true);
    }
    //说话，直到调用者 PlayIdle
    public void PlayTalk()
    {
        GetSpine().AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, spine_name[2], true);
    }
    //答对；isBackIdle 为 true 时播完回到 idle
    public void PlaySuc(bool isBackIdle)
    {
        PlayOnce(spine_name[3], isBackIdle);
    }
    public void PlayErr()
    {
        PlayOnce(spine_name[4], true);
    }
    void PlayOnce(string name, bool isBackIdle)
    {
        // Clearing first stops the previous animation, so each call replaces whatever was playing.
        GetSpine().AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, name, false);
        if (isBackIdle)
        {
            mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle);
        }
    }
    void callbackIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
}
