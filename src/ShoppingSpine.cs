/*
 * Drives a character built from three SkeletonGraphic children: front "spine_z", back "spine_b"
 * and side "spine_c". setDic shows one of them and points mSpine at it, and every play method acts
 * on mSpine. setData finds the children on its first call, switches mSpine back to the front view,
 * scales by prefab, and creates or re-enables a shadow whose offset depends on prefab. The play
 * methods loop one named animation on track 1, and their completion callbacks return to PlayIdle
 * after a set number of loops. Idle, after its second loop, swaps to a random idle variant.
 * SetSpineName must fill spine_name before any play method runs, and setData must run before
 * setDic, since the view methods move shadow.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;

public class ShoppingSpine : MonoBehaviour
{

    static public ShoppingSpine gSelect { get; set; }

    static Dictionary<string, int> dsp;

    public string prefab = string.Empty;

    public SkeletonGraphic mSpine { get; set; }

    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }

    public RectTransform mrtran { get; set; }

    public int mID { get; set; }

    private Vector3 mDefPos { get; set; }






    /// <summary>
    /// Animation names by slot, filled by SetSpineName: 0 idle, 1 and 2 idle variants, 3 success, 4
    /// failure, 5 walk, 6 the shoot animation.
    /// </summary>
    string[] spine_name = new string[7];


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    Image shadow { get; set; }
    /// <summary>
    /// The first call creates the shadow as the first sibling so it draws behind the skeletons;
    /// later calls only re-enable it.
    /// </summary>
    private void showShadow()
    {

        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "shopping_sprite", "shadow_40", true);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = new Vector2(290, 80);
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }

    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Shadow offset by prefab; names not listed, such as "dog", keep (0, 20, 0), while "horse"
    /// gets y 38.
    /// </summary>
    private Vector3 getShadowPos()
    {
        Vector3 _pos = new Vector3(0.0f, 20.0f, 0.0f);

        switch (prefab)
        {
            case "tiger":
                _pos = new Vector3(0, 9, 0);
                break;

            case "bruin":
                _pos = new Vector3(0, 9, 0);
                break;

            case "cow":
                _pos = new Vector3(0, 9, 0);
                break;

            case "horse":
                _pos = new Vector3(0, 38, 0);
                break;

            case "leopard":
                _pos = new Vector3(0, 20, 0);
                break;

            case "owl":
                _pos = new Vector3(0, 15, 0);
                break;

            case "pig":
                _pos = new Vector3(0, 9, 0);
                break;

            case "pigeon":
                _pos = new Vector3(0, 23, 0);
                break;
        }

        return _pos;
    }

    /// <summary>
    /// Only "dog" is halved; every other prefab keeps scale 1.
    /// </summary>
    private float getScale()
    {
        float _scale = 1f;

        switch (prefab)
        {
            case "dog":
                _scale = 0.5f;
                break;
        }

        return _scale;
    }

    /// <summary>
    /// Keys other than "z", "c" and "b" are ignored.
    /// </summary>
    public void setDic(string dic)
    {

        switch (dic)
        {
            case "z":
                showZheng();
                break;
            case "c":
                showce();
                break;
            case "b":
                showbei();
                break;
        }
    }

    /// <summary>
    /// Builds the name from the pack id, so packId 2 plays "Walk_2". If the skeleton has no such
    /// animation, the current one keeps playing.
    /// </summary>
    public void playceWalk(int packId)
    {
        string spineName = "Walk_" + packId;

        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(spineName);
        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spineName, true);
        }

    }

    public void setData(string _prefab, int id)
    {
        // The child lookups run only while mSpine is null, so only on the first call; each Find
        // needs that child to exist, or GetComponent is called on null.
        if (null == mSpine)
        {
            mrtran = this.GetComponent<RectTransform>();

            mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            mSpineb = this.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
            mSpineb.gameObject.active = false;
            mSpinec = this.gameObject.transform.Find("spine_c").gameObject.GetComponent<SkeletonGraphic>();
            mSpinec.gameObject.active = false;

        }

        // Every call resets mSpine to the front skeleton, but this line does not change which
        // child is shown.
        mSpine = mSpinez;
        mID = id;
        prefab = _prefab;
        this.transform.localScale = Vector3.one * getScale();


        showShadow();
    }

    public void showbei()
    {
        mSpine = mSpineb;
        // The back view is mirrored by a 180 degree turn about Y, and its shadow goes to a fixed
        // (21, 71, 0) instead of getShadowPos.
        this.mSpine.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        this.mSpine.gameObject.active = true;
        this.mSpinez.gameObject.active = false;
        this.mSpinec.gameObject.active = false;

        // The back skeleton plays an animation named "animation", not one from spine_name.
        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");

        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }

        shadow.transform.localPosition = new Vector3(21, 71, 0);
    }

    public void showZheng()
    {
        mSpine = mSpinez;
        this.mSpine.gameObject.active = true;
        this.mSpinec.gameObject.active = false;
        this.mSpineb.gameObject.active = false;
        shadow.transform.localPosition = getShadowPos();
        // Only the front view restarts idle; showce starts no animation.
        PlayIdle();
    }
    public void showce()
    {
        mSpine = mSpinec;
        this.mSpine.gameObject.active = true;
        this.mSpinez.gameObject.active = false;
        this.mSpineb.gameObject.active = false;
        shadow.transform.localPosition = getShadowPos();
    }

    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random2";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "Walk";
        spine_name[6] = "nashouji";
    }

    public void playShoot()
    {
        // Loops slot 6; callbackshootSuc returns to idle after the first completed loop.
        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[6]);
        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[6], true);
            trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackshootSuc);
        }
    }

    void callbackshootSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // loopCount counts completed loops of the entry, so 1 means the first pass has just
        // finished.
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }



    public void PlayWalk()
    {
        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);
        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
        }
    }


    public void PlaySuc()
    {
        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleSuc);
        }
    }

    public void PlayErr()
    {
        Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (at != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleErr);
        }
    }

    public void PlayIdle()
    {
        // Unlike the other play methods, this does not check that the animation exists before
        // setting it.
        mSpine.AnimationState.ClearTracks();

        Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle0);
    }

    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // After the second idle loop, an even draw from Random.Range(0, 1000) (0 to 999) picks
        // variant 1 and an odd one picks variant 2. The variant replaces track 1, and its first
        // completion calls PlayIdle. If the chosen variant is missing, idle is restarted instead.
        if (loopCount == 2)
        {
            string name = string.Empty;

            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                name = spine_name[1];
                Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
                if (at != null)
                {
                    Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, name, true);
                    trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle1);

                    return;
                }
            }
            else
            {
                name = spine_name[2];
                Spine.Animation at = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
                if (at != null)
                {
                    Spine.TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, name, true);
                    trackEntry.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle2);

                    return;
                }
            }

            PlayIdle();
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
        // Success returns to idle after its third loop, and failure after its second.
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
