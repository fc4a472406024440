/*
 * Drives one animal built from Spine skeleton children: it picks which child skeleton (spine_z,
 * spine_c or spine_b) is shown, sizes the animal and its click box by the prefab name, walks it
 * along a list of points, and cycles its animations. setData must run first, because it finds the
 * skeleton children and sets prefab, which the scale, box and name lookups switch on. SetSpineName
 * must follow before any Play method, since those read animation names from spine_name. mSpine
 * points at the skeleton being shown, and the Play methods drive it on track 1. Completion
 * callbacks return each one-shot animation to the idle loop, which now and then inserts a random
 * idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnimalCompSpine : MonoBehaviour
{
    /// <summary>
    /// Animal name set by setData; scale, box, shadow values and the walk and random-idle animation
    /// names all match on it, and unlisted names fall to each lookup's default.
    /// </summary>
    public string prefab = "";
    public int mID { get; set; }
    public string comType { get; set; }
    /// <summary>
    /// Uniform scale from getScale, e.g. 0.3 on every axis for "cat".
    /// </summary>
    public Vector3 MEndScale { get; set; }
    /// <summary>
    /// Shared by all instances; AnimalCompareCtr sets it to the animal clicked last.
    /// </summary>
    public static AnimalCompSpine gSelect { get; set; }

    /// <summary>
    /// The skeleton the Play methods drive; setData and the show methods repoint it to one of the
    /// three child skeletons below.
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    public RectTransform mrtran { get; set; }
    private Vector3 mDefPos { get; set; }

    /// <summary>
    /// Filled by isHasFace. PlayIdle reads slot 0, callbackIdle0 reads slots 1 and 2, PlaySuc slot
    /// 3, PlayErr slot 4, PlayWalk slot 5 and playShoot slot 6.
    /// </summary>
    private string[] spine_name = new string[10];

    void Start()
    {

    }

    void Update()
    {
    }

    public void setResult()
    {
        // Requires a LearnFLGroup on the parent object, which receives this animal's prefab name
        // and local position.
        transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, transform.localPosition);
    }

    private Image shadow { get; set; }
    private void showShadow()
    {
    }

    private Vector2 getShadowSize()
    {
        // "bee" and every unlisted name get Vector2.zero.
        Vector2 result = Vector2.zero;

        switch (prefab)
        {
            case "bird": result = new Vector2(839, 253); break;
            case "cat": result = new Vector2(1100, 378); break;
            case "dog": result = new Vector2(290, 80); break;
            case "bee": break;
            case "duck": result = new Vector2(290, 80); break;
            case "fox": result = new Vector2(869, 328); break;
            case "horse": result = new Vector2(311, 118); break;
            case "bruin": result = new Vector2(100, 48); break;
            case "goose": result = new Vector2(115, 50); break;
            case "pig": result = new Vector2(100, 55); break;
            case "pigeon": result = new Vector2(90, 50); break;
            case "rabbit": result = new Vector2(60, 26); break;
            case "swallow": result = new Vector2(290, 80); break;
        }

        return result;
    }

    public void closeShadow()
    {
        // Does nothing when no shadow image is set.
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    private Vector3 getShadowPos()
    {
        // Unlisted names keep this 20-unit lift; "leopard" restates it.
        Vector3 result = new Vector3(0, 20, 0);

        switch (prefab)
        {
            case "tiger": result = new Vector3(0, 9, 0); break;
            case "bruin": result = new Vector3(0, 9, 0); break;
            case "cow": result = new Vector3(0, 9, 0); break;
            case "horse": result = new Vector3(0, 100, 0); break;
            case "leopard": result = new Vector3(0, 20, 0); break;
            case "owl": result = new Vector3(0, 15, 0); break;
            case "pig": result = new Vector3(0, 9, 0); break;
            case "pigeon": result = new Vector3(0, 23, 0); break;
            case "dog": result = new Vector3(-13, 50, 0); break;
            case "fox": result = new Vector3(0, 68, 0); break;
            case "rabbit": result = new Vector3(0, 0, 0); break;
            case "goose": result = new Vector3(0, 17, 0); break;
        }

        return result;
    }

    public void closeBox()
    {
        // mBox is created only in setBox, so setData must have run first. Disabling it stops
        // AnimalCompareCtr's raycast from picking this animal.
        mBox.enabled = false;
    }

    private BoxCollider2D mBox { get; set; }
    private void setBox()
    {
        // Each call adds a new collider. Offset and size are in local units, so the scale from
        // setScale shrinks them too: "cat" gets 400 by 650 raised 365, which is 120 by 195 on
        // screen at scale 0.3.
        mBox = gameObject.AddComponent<BoxCollider2D>();

        // Names without a case keep this zero-width, 20-high default.
        Vector2 _offset = new Vector2(0, 20);
        Vector2 _size = new Vector2(0, 20);
        switch (prefab)
        {
            case "cat": _offset = new Vector2(0, 365); _size = new Vector2(400, 650); break;
            case "bruin": _offset = new Vector2(0, 84); _size = new Vector2(100, 154); break;
            case "bird": _offset = new Vector2(0, 814); _size = new Vector2(1001, 1477); break;
            case "horse": _offset = new Vector2(0, 340); _size = new Vector2(374, 510); break;
            case "pig": _offset = new Vector2(0, 80); _size = new Vector2(100, 150); break;
            case "duck": _offset = new Vector2(0, 267); _size = new Vector2(267, 455); break;
            case "pigeon": _offset = new Vector2(0, 83); _size = new Vector2(100, 150); break;
            case "dog": _offset = new Vector2(0, 250); _size = new Vector2(200, 400); break;
            case "fox": _offset = new Vector2(0, 814); _size = new Vector2(1000, 1476); break;
            case "rabbit": _offset = new Vector2(0, 570); _size = new Vector2(350, 1000); break;
            case "goose": _offset = new Vector2(0, 96); _size = new Vector2(100, 150); break;

            case "bee": _offset = new Vector2(0, 300); _size = new Vector2(400, 300); break;
            case "deer": _offset = new Vector2(0, 260); _size = new Vector2(200, 440); break;
            case "giraffe": _offset = new Vector2(0, 250); _size = new Vector2(200, 450); break;
            case "elephant": _offset = new Vector2(0, 250); _size = new Vector2(200, 450); break;
        }

        mBox.offset = _offset;
        mBox.size = _size;
    }

    private float getScale()
    {
        // Unlisted names keep scale 1; deer, giraffe and elephant fall through to the dog case and
        // get 0.5.
        float result = 1;

        switch (prefab)
        {
            case "cat": result = 0.3f; break;
            case "rabbit": result = 0.25f; break;
            case "deer":
            case "giraffe":
            case "elephant":
            case "dog": result = 0.5f; break;
        }

        return result;
    }

    private string getRunAction()
    {
        // Walk animation name for slot 5; "cat", "giraffe" and unlisted names use "animation".
        string result = "animation";

        switch (prefab)
        {
            case "cat": result = "animation"; break;
            case "dog": result = "Walk"; break;
            case "rabbit": result = "Walk"; break;

            case "deer": result = "Go"; break;
            case "giraffe": result = "animation"; break;
            case "elephant": result = "Go"; break;
        }
        return result;
    }

    private string getRandom2()
    {
        // Second random idle for slot 2; unlisted names reuse "Idle_random1", the same name as
        // slot 1.
        string result = "Idle_random1";

        switch (prefab)
        {
            case "cat": result = "Idle_random2"; break;
            case "dog": result = "Idle_random2"; break;
            case "rabbit": result = "Idle_random2"; break;

            case "deer": result = "Idle_random"; break;
            case "giraffe": result = "Idle_random"; break;
            case "elephant": result = "Idle_random"; break;
        }

        return result;
    }

    public void setDic(string dic)
    {
        // Any other string leaves the view unchanged.
        switch (dic)
        {
            case "z": showZheng(); break;
            case "c": showce(); break;
            case "b": showbei(); break;
        }
    }


    private System.Action moveEndCall { get; set; }
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        // Stopping by name works because the coroutine is started by name below. A new path
        // therefore replaces one in progress, and its callback replaces the old one before the old
        // coroutine can call it.
        StopCoroutine("TGoToNextNodle");
        moveEndCall = _moveEndCall;
        StartCoroutine("TGoToNextNodle", roadPoss);
    }

    private IEnumerator TGoToNextNodle(List<Vector3> roadPoss)
    {
        //播放行走动作
        PlayWalk();

        for (int i = 0; i < roadPoss.Count;i++ )
        {
            // Each leg starts from wherever the previous one stopped, not from the exact previous
            // point.
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];

            // Step length in local units per pass. The 0.01 s wait lasts at least one frame, so
            // the speed follows the frame rate.
            float speedcurr = 4.0f;

            AnimalCompareCtr.mTransform.PlayWalkSound();
            //移动动画
            while (true)
            {
                // When the position already equals endPos, normalized yields zero, nothing moves
                // and the check below exits at once. TShowRole passes the start point first, so
                // its first leg is empty.
                transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
                // Stops once less than one step remains, without snapping onto endPos. Example: a
                // 238-unit leg from -353 to -115 ends after 59 steps, 2 units short.
                if (speedcurr > Vector3.Distance(transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

        yield return new WaitForSeconds(0.01f);

        // Arrival switches to the spine_z view and the idle loop before the callback runs.
        showZheng();

        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    public void playceWalk()
    {
        // Switches to mSpinec and loops "Walk" only if that skeleton has it; otherwise its current
        // animation keeps playing.
        showce();

        string spineName = "Walk";

        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spineName);

        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spineName, true);
        }
    }

    public void setData(string _prefab, int id,string _comType)
    {
        comType = _comType;
        bool hasfz = null == mSpinez;
        // hasfz starts false on a later call when spine_z was found before. On the first call it
        // is cleared inside this first-call block.
        if (null == mSpine)
        {
            // Runs only while mSpine is unset, so the children are looked up once per object.
            // spine_b and spine_c start hidden.
            mrtran = GetComponent<RectTransform>();

            if (null != gameObject.transform.Find("spine_z"))
            {
                hasfz = false;
                mSpinez = gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }
            if (null != gameObject.transform.Find("spine_b"))
            {
                mSpineb = gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c"))
            {
                mSpinec = gameObject.transform.Find("spine_c").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
        }

        // Without a spine_z child the skeleton named spine is used. showce, showbei and showZheng
        // dereference mSpinez and mSpinec unchecked, so they need prefabs that have those
        // children.
        if(hasfz)
        {
            mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        }
        else
        {
            mSpine = mSpinez;
        }

        mID = id;
        // prefab must be set before setScale and setBox, which both switch on it.
        prefab = _prefab;
        setScale();
        setBox();
        showShadow();
    }

    private void setScale()
    {
        MEndScale = Vector3.one * getScale();
        transform.localScale = MEndScale;
    }

    public void showbei()
    {
        mSpine = mSpineb;
        // A 180-degree turn about Y mirrors the skeleton. It then hides the other two views and
        // loops "animation" if present.
        mSpine.transform.localEulerAngles = new Vector3(0, 180, 0);
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        mSpinec.gameObject.active = false;
        Spine.Animation stay = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
        
        if (stay != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }

        if (null != shadow)
        {
            shadow.transform.localPosition = new Vector3(21, 71, 0);
        }
    }

    public void showZheng()
    {
        mSpine = mSpinez;
        // The skeleton starts far off at x 10000, and TDelayShowZ brings it back after 0.02 s.
        // Until then the other views stay as they were.
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);
        mSpine.gameObject.active = true;
        if (null != shadow)
        {
            shadow.transform.localPosition = getShadowPos();
        }
        PlayIdle();
        // Started without a name, so moToEnd does not stop it; a view switch during the wait is
        // caught by the mSpine check inside.
        StartCoroutine(TDelayShowZ());
    }
    private IEnumerator TDelayShowZ()
    {
        yield return new WaitForSeconds(0.02f);
        mSpinez.transform.localPosition = new Vector3(0, 0, 0);
        // If another show method ran during the wait, mSpine no longer equals mSpinez and the
        // other views are left alone. The position reset above still happens.
        if (mSpine != mSpinez)
        {
            yield break;
        }
        if (null != mSpinec)
        {
            mSpinec.gameObject.active = false;
        }
        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
        // Restarts idle after the wait, replacing the idle started in showZheng.
        PlayIdle();
    }

    public void showce()
    {
        // Swaps views at once and starts no animation; TShowRole follows it with PlayWalk.
        mSpine = mSpinec;
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
        if (null != shadow)
        {
            shadow.transform.localPosition = getShadowPos();
        }
    }


    static Dictionary<string, int> dii;
    static Dictionary<string, int> dij;
    static Dictionary<string, int> dik;

    public void SetSpineName()
    {
        // Must run after setData, because slots 2 and 5 depend on prefab.
        isHasFace(false);
    }

    /// <summary>
    /// Only the false branch is reached from SetSpineName; the true branch writes the "face_" set.
    /// </summary>
    private void isHasFace(bool hasface = true)
    {
        if (hasface)
        {
            spine_name[0] = "face_idle";
            spine_name[1] = "face_idle_random1";
            spine_name[2] = "face_idle_random2";
            spine_name[3] = "face_sayyes";
            spine_name[4] = "face_sayno";
            spine_name[5] = "face_walk";
            spine_name[6] = "Pat";
            spine_name[7] = "Pat2";
            spine_name[8] = "Game";
            spine_name[9] = "Run";
        }
        else
        {
            spine_name[0] = "Idle";
            spine_name[1] = "Idle_random1";
            spine_name[2] = getRandom2();
            spine_name[3] = "Succeed";
            spine_name[4] = "Defeated";
            spine_name[5] = getRunAction();
            spine_name[6] = "Pat";
            spine_name[7] = "Pat2";
            spine_name[8] = "Game";
            spine_name[9] = "Run";
        }
    }

    public void playShoot()
    {
        // Loops slot 6, and callbackshoot returns to idle when the first loop completes. Nothing
        // happens if the skeleton lacks it.
        Spine.Animation forward = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[6]);

        if (forward != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[6], true);
            entry.Complete += callbackshoot;
        }
    }


    void callbackshoot(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)//动画持续一次后，执行函数中的内容
        {
            PlayIdle();
        }
    }


    public void PlayWalk()
    {
        // The walk loops until another Play or show call replaces it; a missing animation leaves
        // the current one playing.
        Spine.Animation forward = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);

        if (forward != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
        }
    }


    // 胜利动作
    public void PlaySuc()
    {
        // Set as a loop, but callbackIdleSuc switches to idle at the first completion, so it plays
        // once.
        Spine.Animation stay = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (stay != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            entry.Complete += callbackIdleSuc;
        }
    }

    #region

    public void PlayErr()
    {
        // Same pattern as PlaySuc, with slot 4 and callbackIdleErr.
        Spine.Animation err = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (err != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            entry.Complete += callbackIdleErr;
        }
    }

    public void PlayIdle()
    {
        // No FindAnimation check, unlike the other Play methods: slot 0 must exist on the current
        // skeleton, and spine_name must be filled already.
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        entry.Complete += callbackIdle0;
    }

    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Fires on each completed idle loop. On the second it picks slot 1 or 2 with even odds,
        // since Random.Range(0, 1000) yields 0 to 999, half of them even.
        if (loopCount == 2)
        {
            string idle = "";
            if (Random.Range(0, 1000) % 2 == 0)
            {
                idle = spine_name[1];

                Spine.Animation re = mSpine.AnimationState.Data.skeletonData.FindAnimation(idle);
                if (re != null)
                {
                    // Replaces track 1 without ClearTracks; the handler added next returns to idle
                    // after the first loop.
                    Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, idle, true);
                    entry.Complete += callbackIdle1;
                    return;
                }
            }
            else
            {
                idle = spine_name[2];

                Spine.Animation re = mSpine.AnimationState.Data.skeletonData.FindAnimation(idle);
                if (re != null)
                {
                    Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, idle, true);
                    entry.Complete += callbackIdle2;
                    return;
                }
            }
            // Reached when the chosen random idle is missing; restarting idle also restarts the
            // loop count.
            PlayIdle();
        }
    }
    void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Returns to idle at the first completion, whatever the loop count.
        PlayIdle();
    }
    void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)//动画持续一次后，执行函数中的内容
        {
            PlayIdle();
        }
    }

    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)//动画持续一次后，执行函数中的内容
        {
            PlayIdle();
        }
    }

    #endregion
}
