/*
 * Drives one animal character built from three Spine views: front (z), back (b) and side (c), each
 * with a drop shadow. setData must run first, because it finds the three views and creates the
 * shadow that showbei, showZheng and showce later move. SetSpineName must also run before any Play
 * method, because those methods read animation names from spine_name. mSpine always points at the
 * view currently shown, so every Play method acts on that view. An idle chain runs through Spine
 * Complete callbacks: looping Idle, then a random variant, then back to Idle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class HappySuperMarketSheep : MonoBehaviour
{

    private static Dictionary<string, int> _dicTable;

    static public HappySuperMarketSheep gSelect { set; get; }
    public SkeletonGraphic mSpine { set; get; }
    public SkeletonGraphic mSpinez { set; get; }
    public SkeletonGraphic mSpineb { set; get; }
    public SkeletonGraphic mSpinec { set; get; }
    public RectTransform mrtran { set; get; }
    public int mID { set; get; }
    public string prefab = string.Empty;
    private Vector3 mDefPos { set; get; }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {

    }

    private Image shadow { set; get; }
    /// <summary>
    /// The shadow image is created once and inserted as the first sibling so it draws behind the
    /// character. Later calls only re-enable it.
    /// </summary>
    private void showShadow()  //显示阴影
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "shopping_sprite", "shadow_40");
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = new Vector2(290, 80);
            shadow.transform.SetAsFirstSibling();
        }
        else {
            shadow.enabled = true;
        }
    }

    public void closeShadow()  //关闭阴影
    {
        if (null != shadow)  shadow.enabled = false;
    }
    /// <summary>
    /// Gives the shadow's local offset for each animal prefab name. Names not listed, including
    /// those set to the same value, get (0, 20, 0).
    /// </summary>
    private Vector3 getShadowPos()
    {
        Vector3 pos = new Vector3(0, 20, 0);
        switch (prefab)
        {
            case "tiger": pos = new Vector3(0, 9, 0); break;
            case "bruin": pos = new Vector3(0, 9, 0); break;
            case "cow": pos = new Vector3(0, 9, 0); break;
            case "horse": pos = new Vector3(0, 38, 0); break;
            case "leopard": pos = new Vector3(0, 20, 0); break;
            case "owl": pos = new Vector3(0, 15, 0); break;
            case "pig": pos = new Vector3(0, 9, 0); break;
            case "pigeon": pos = new Vector3(0, 23, 0); break;
            default: break;
        }
        return pos;
    }

    /// <summary>
    /// Only the "dog" prefab is drawn at half size; every other prefab uses 1.
    /// </summary>
    private float getScale()
    {
        float scale = 1.0f;
        switch (prefab)
        {
            case "dog": scale = 0.5f; break;
        }
        return scale;
    }

    /// <summary>
    /// Maps a direction code to a view: "z" is front, "c" is side and "b" is back. Any other code
    /// changes nothing.
    /// </summary>
    public void setDic(string dic) {
        switch (dic)
        {
            case "z": showZheng(); break;
            case "c": showce(); break;
            case "b": showbei(); break;
            default: break;
        }
    }

    /// <summary>
    /// Plays a looping walk on the current view, picked by pack id; for example, packId 3 plays
    /// "Walk_3". If the skeleton has no such animation, the call does nothing.
    /// </summary>
    public void playceWalk(int packId) {
        string anis = "Walk_" + packId;

        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(anis);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, anis, true);
        }
    }

    public void setData(string _prefab ,int id)
    {

        // The child lookups run only on the first call, while mSpine is still null. Later calls
        // reuse the cached views.
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpinez = gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            mSpineb = gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
            mSpineb.gameObject.SetActive(false);
            mSpinec = gameObject.transform.Find("spine_c").gameObject.GetComponent<SkeletonGraphic>();
            mSpinec.gameObject.SetActive(false);
        }
        // Every setData call resets the current view to front, but it does not change which view
        // GameObjects are active.
        mSpine = mSpinez;
        mID = id;
        prefab = _prefab;
        transform.localScale = Vector3.one * getScale();
        showShadow();
    }
    public void showbei() {
        mSpine = mSpineb;
        // The back view is mirrored around Y and plays its looping "animation" clip. The shadow
        // moves to a fixed offset instead of the per-prefab one.
        mSpine.transform.localEulerAngles = new Vector3(0, 180, 0);
        mSpine.gameObject.SetActive(true);
        mSpinez.gameObject.SetActive(false);
        mSpinec.gameObject.SetActive(false);
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }
        shadow.transform.localPosition = new Vector3(21, 71, 0);
    }

    public void showZheng()
    {
        mSpine = mSpinez;
        mSpine.gameObject.SetActive(true);
        mSpinec.gameObject.SetActive(false);
        mSpineb.gameObject.SetActive(false);
        shadow.transform.localPosition = getShadowPos();

        PlayIdle();
    }


    /// <summary>
    /// Unlike showZheng, switching to the side view starts no animation. The side skeleton keeps
    /// whatever state it had.
    /// </summary>
    public void showce()
    {
        mSpine = mSpinec;
        mSpine.gameObject.SetActive(true);
        mSpinez.gameObject.SetActive(false);
        mSpineb.gameObject.SetActive(false);
        shadow.transform.localPosition = getShadowPos();

    }

    /// <summary>
    /// Fills the six names that the Play methods index: 0 idle, 1 and 2 idle variants, 3 success, 4
    /// failure, 5 walk.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random2";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "Walk";
        
    }

    private string[] spine_name = new string[6];

    public void PlayWalk()
    {

        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
        }
    }

    /// <summary>
    /// Success loops, and callbackIdleSuc returns to idle after its third completed loop. PlayErr
    /// does the same for failure after the second loop.
    /// </summary>
    public void PlaySuc()
    {
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            trackEntry.Complete += callbackIdleSuc;
        }
    }
    public void PlayErr()
    {
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            trackEntry.Complete += callbackIdleErr;
        }
    }

    /// <summary>
    /// Unlike the other Play methods, this does not check that the Idle animation exists before
    /// setting it.
    /// </summary>
    public void PlayIdle()
    {

        mSpine.AnimationState.ClearTracks();
        TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        trackEntry.Complete += callbackIdle0;
    }

    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Idle switches to a variant only on its second loop completion; other completions are
        // ignored.
        if (loopCount == 2)
        {
            string aniName = string.Empty;
            // The random value is in 0..999. An even value picks variant 1 and an odd value picks
            // variant 2. If the chosen variant is missing, idle restarts, which also resets the
            // loop count.
            int valuea = UnityEngine.Random.Range(0, 1000);
            if (valuea % 2 == 0)
            {
                aniName = spine_name[1];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(aniName);
                if (animation != null)
                {
                    TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, aniName, true);
                    trackEntry.Complete += callbackIdle1;
                }
                else
                {
                    PlayIdle();
                }
            }
            else
            {
                aniName = spine_name[2];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(aniName);
                if (animation != null)
                {
                    TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, aniName, true);
                    trackEntry.Complete += callbackIdle2;
                }
                else
                {
                    PlayIdle();
                }
            }

        }

    }
    /// <summary>
    /// Each variant plays once; its first completion hands control back to PlayIdle, which restarts
    /// the cycle.
    /// </summary>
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
        if (loopCount == 3)
        {
            PlayIdle();
        }
    }

    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            PlayIdle();
        }
    }

}
