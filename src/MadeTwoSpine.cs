/*
 * Drives one animal's Spine animation. setData stores the animal name and can add a scaled shadow
 * behind it, SetSpineName fills five animation slots, and PlayIdle, PlaySuc and PlayErr loop one
 * slot on track 1. Completion callbacks chain back to idle, and the idle loop switches to a random
 * idle variant after completing twice.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MadeTwoSpine : MonoBehaviour
{
    public SkeletonGraphic mSpine { get; set; }
    public RectTransform mrtran { get; set; }
    public string prefab { get; set; }
    /// <summary>
    /// Slots: 0 idle, 1 and 2 idle variants, 3 defeat, 4 success; SetSpineName must run before any
    /// Play call.
    /// </summary>
    string[] spine_name = new string[5];

    void Start()
    {
    }

    public void setData(string _prefab,bool isShadow)
    {
        prefab = _prefab;
        if (isShadow)
        {
            float scaleNum = 5;
            if (prefab == "tortoise")
            {
                scaleNum = 1.5f;
            }
            else if (prefab == "bird")
            {
                scaleNum = 4;
            }
            Image shadow = UguiMaker.newImage("show", transform, "madetwo_sprite", "shadow", true, LoadResourcesEnum.Ab);
            shadow.transform.localScale = Vector3.one * scaleNum;
            // Placed as the first sibling so the shadow draws behind the spine.
            shadow.transform.SetAsFirstSibling();
        }
    }
    void Update()
    {

    }
    public void PlaySuc()
    {
        // Clearing first replaces whatever loop was running, and the completion handler is
        // attached to the new entry.
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
        mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleSuc);
    }
    public void PlayErr()
    {
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
        mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleErr);
    }
    public void SetSpineName(string idle_name0, string idle_name1, string idle_name2, string defeated_name, string succeed_name)
    {
        spine_name[0] = idle_name0;
        spine_name[1] = idle_name1;
        spine_name[2] = idle_name2;
        spine_name[3] = defeated_name;
        spine_name[4] = succeed_name;
    }
    public void PlayIdle()
    {
        // The SkeletonGraphic is looked up on the first PlayIdle, so PlaySuc and PlayErr depend on
        // PlayIdle having run once.
        if (null == mSpine)
        {
            mrtran = this.GetComponent<RectTransform>();
            mSpine = gameObject.transform.Find("spine").GetComponent<SkeletonGraphic>();
        }
        mSpine.AnimationState.ClearTracks();
        TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        // A level-1 bird keeps its fly loop and never enters the idle-variant chain.
        if (prefab == "bird" && MadeTwoCtr.mtransform.mGuanka.guanka == 1)
        {
        }
        else
        {
            mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle0);
        }
    }
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Example: after the idle loop finishes its second pass, one of the two variants is picked
        // with even odds, and its first completion returns to PlayIdle.
        if (loopCount == 2)
        {
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[1], true);
                mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle1);
            }
            else
            {
                TrackEntry mTrack = mSpine.AnimationState.SetAnimation(1, spine_name[2], true);
                mTrack.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle2);
            }
        }
    }
    void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (prefab == "cat")
        {
            // The cat's success loop runs twice before its sound in MadeTwoCtr is stopped; other
            // animals return to idle after one pass.
            if (loopCount == 2)
            {
                MadeTwoCtr.mtransform.stopPlayOnly();
                PlayIdle();
            }
        }
        else
        {
            PlayIdle();
        }
    }
    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
}
