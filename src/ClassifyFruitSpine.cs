/*
 * Drives one on-screen animal built from several Spine skeleton children, and mSpine is whichever
 * of them is currently shown and animated. setData caches those children and the prefab key.
 * showZheng, showbei and showce then swap mSpine among the front, back and coloured variants and
 * hide the others. Each Play method clears the tracks of mSpine and loops a named animation on
 * track 1, using names that SetSpineName writes into spine_name, and Complete callbacks chain
 * these, for example idle into a random idle and back. Two coroutines move the transform along
 * lists of points and call the stored moveEndCall at the end, while per-prefab switch tables
 * supply shadow, collider, scale and animation settings.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using System.Collections.Generic;
using LitJson;
using Spine;
using DG.Tweening;
using UnityEngine.UI;

public class ClassifyFruitSpine : MonoBehaviour
{
    public static MonsterSpine gSelect { set; get; }
    /// <summary>
    /// The skeleton that every Play method drives. showZheng, showbei and showce reassign it, so
    /// after a swap it refers to the same object as one of the variant properties below.
    /// </summary>
    public SkeletonGraphic mSpine { set; get; }
    public SkeletonGraphic mSpinez { set; get; }
    public SkeletonGraphic mSpineb { set; get; }
    public SkeletonGraphic mSpinec { set; get; }

    public SkeletonGraphic mSpinec1 { set; get; }
    public SkeletonGraphic mSpinec2 { set; get; }

    public RectTransform mrtran { set; get; }
    public Vector3 MEndScale { set; get; }
    public int mID { set; get; }
    public string prefab = string.Empty;
    public float scale = 100f;
    public float angle = 180f;
    public Vector3 offsetPack = new Vector3(-4f, 111f, 0);
    public Vector3 offsetluobo = new Vector3(5f, -80f, 0f);
    public bool isbone = true;
    Vector3 mDefPos { set; get; }

    void Start()
    {

    }

    Bone bone { set; get; }
    void LateUpdate()
    {
        if (null != bone)
        {
            Vector3 pos = new Vector3(bone.WorldX, bone.WorldY, 0f);
        }
    }

    /// <summary>
    /// Reports this animal's prefab key and local position to the LearnFLGroup on the parent, so
    /// the parent must carry that component.
    /// </summary>
    public void setResult()
    {
        (transform.parent).gameObject.GetComponent<LearnFLGroup>().setResult(prefab, this.transform.localPosition);
    }

    Image shadow { set; get; }

    /// <summary>
    /// Creates the shadow image only on the first call, sized and placed from the prefab tables,
    /// and later calls just re-enable it. SetAsFirstSibling puts it before the skeleton children,
    /// so UGUI draws it behind them.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "monkeylearntime_sprite", "shadow_" + 40, true, LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = getShadowSize();
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }
    /// <summary>
    /// Any key not listed falls back to 570 x 80, and "bee" is listed but keeps that default.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 r = new Vector2(570, 80);
        switch (prefab)
        {
            case "bird": r = new Vector2(839, 253); break;
            case "cat": r = new Vector2(1100, 378); break;
            case "dog": r = new Vector2(290, 80); break;
            case "bee": break;
            case "duck": r = new Vector2(290, 80); break;
            case "fox": r = new Vector2(869, 328); break;
            case "horse": r = new Vector2(311, 118); break;
            case "bruin": r = new Vector2(100, 48); break;
            case "goose": r = new Vector2(115, 50); break;
            case "pig": r = new Vector2(100, 55); break;
            case "pigeon": r = new Vector2(90, 50); break;
            case "rabbit": r = new Vector2(60, 26); break;
            case "swallow": r = new Vector2(290, 80); break;
            case "monkey_1": r = new Vector2(400, 70); break;
            case "monkey_2": r = new Vector2(150, 50); break;
            case "monkey_3": r = new Vector2(400, 80); break;
            case "monkey_4": r = new Vector2(400, 70); break;
        }
        return r;
    }
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }
    /// <summary>
    /// Local position of the shadow. Unlisted keys, and "leopard", get the default (0, 20, 0).
    /// </summary>
    Vector3 getShadowPos()
    {
        Vector3 r = new Vector3(0, 20, 0);
        switch (prefab)
        {
            case "tiger": r = new Vector3(0.0f, 9, 0); break;
            case "bruin": r = new Vector3(0.0f, 9, 0); break;
            case "cow": r = new Vector3(0.0f, 9, 0); break;
            case "horse": r = new Vector3(0.0f, 100, 0); break;
            case "leopard": r = new Vector3(0.0f, 20, 0); break;
            case "owl": r = new Vector3(0, 15, 0); break;
            case "pig": r = new Vector3(0, 9, 0); break;
            case "pigeon": r = new Vector3(0, 23, 0); break;

            case "dog": r = new Vector3(-13, 50, 0); break;
            case "fox": r = new Vector3(0, 68, 0); break;
            case "rabbit": r = new Vector3(2, 26, 0); break;
            case "goose": r = new Vector3(0, 17, 0); break;

        }

        return r;
    }
    /// <summary>
    /// Needs setBox to have run first, because mBox is only assigned there.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }

    BoxCollider2D mBox { set; get; }
    /// <summary>
    /// Each call adds another BoxCollider2D, and mBox points at the newest one. Keys not listed get
    /// offset (0, 20) and a size with zero width and a height of 20.
    /// </summary>
    void setBox()
    {
        mBox = base.gameObject.AddComponent<BoxCollider2D>();
        Vector2 offset = new Vector2(0, 20);
        Vector2 size = new Vector2(0, 20);
        switch (prefab)
        {
            case "cat":
                offset = new Vector2(0, 365);
                size = new Vector2(400, 650);
                break;
            case "bruin":
                offset = new Vector2(0, 84);
                size = new Vector2(100, 154);
                break;
            case "bird":
                offset = new Vector2(0, 814);
                size = new Vector2(1001, 1477);
                break;
            case "horse":
                offset = new Vector2(0, 340);
                size = new Vector2(374, 510);
                break;
            case "pig":
                offset = new Vector2(0, 80);
                size = new Vector2(100, 150);
                break;
            case "duck":
                offset = new Vector2(0, 267);
                size = new Vector2(267, 455);
                break;
            case "pigeon":
                offset = new Vector2(0, 83);
                size = new Vector2(100, 150);
                break;
            case "dog":
                offset = new Vector2(0, 250);
                size = new Vector2(200, 400);
                break;
            case "fox":
                offset = new Vector2(0, 814);
                size = new Vector2(1000, 1476);
                break;
            case "rabbit":
                offset = new Vector2(0, 570);
                size = new Vector2(350, 1000);
                break;
            case "goose":
                offset = new Vector2(0, 96);
                size = new Vector2(100, 150);
                break;
            case "bee":
                offset = new Vector2(0, 300);
                size = new Vector2(400, 300);
                break;

            case "deer":
                offset = new Vector2(0, 260);
                size = new Vector2(200, 440);
                break;

            case "giraffe":
                offset = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;

            case "elephant":
                offset = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;
        }
        mBox.offset = offset;
        mBox.size = size;
    }

    /// <summary>
    /// Scale factor per prefab, 1.0 for unlisted keys.
    /// </summary>
    float getScale()
    {
        float r = 1.0f;
        switch (prefab)
        {
            case "cat": r = 0.3f; break;
            case "rabbit": r = 0.25f; break;
            case "deer": r = 0.5f; break;
            case "giraffe": r = 0.5f; break;
            case "elephant": r = 0.5f; break;
            case "dog": r = 0.5f; break;
        }
        return r;
    }

    /// <summary>
    /// Walking animation name per prefab. Unlisted keys, "cat" and "giraffe" use "animation".
    /// </summary>
    string getRunAction()
    {
        string r = "animation";
        switch (prefab)
        {
            case "cat": r = "animation"; break;
            case "dog": r = "Walk"; break;
            case "rabbit": r = "Walk"; break;
            case "deer": r = "Go"; break;
            case "giraffe": r = "animation"; break;
            case "elephant": r = "Go"; break;
        }
        return r;
    }

    /// <summary>
    /// Second random idle name per prefab, "Idle_random1" for unlisted keys.
    /// </summary>
    string getRandom2()
    {
        string r = "Idle_random1";
        switch (prefab)
        {
            case "cat": r = "Idle_random2"; break;
            case "dog": r = "Idle_random2"; break;
            case "rabbit": r = "Idle_random2"; break;
            case "deer": r = "Idle_random"; break;
            case "giraffe": r = "Idle_random"; break;
            case "elephant": r = "Idle_random"; break;
        }
        return r;
    }

    /// <summary>
    /// Starts TIntoHouse by name, so roadPoss needs at least two points, the start and the end. The
    /// callback replaces any stored earlier, including one stored by moToEnd.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }

    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        // The walk has two legs: roadPoss[0] to the fixed point posstamp while shrinking from 0.35
        // to 0.15, then posstamp to roadPoss[1] while shrinking to zero.
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105, -96, 0);
        Vector3 pos2 = roadPoss[1];

        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;
        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();
        // Steps of 0.02 give about 50 iterations per leg, each waiting at least 0.01 s. Because i
        // stops short of 1, the lines after the loop snap to the exact end values.
        for (float i = 0; i < 1.0f; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(pos1, posstamp, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localPosition = posstamp;
        this.transform.localScale = endScale;
        // The second leg starts from the first leg's final scale of 0.15 and ends at scale zero at
        // pos2.
        startScale = endScale;
        endScale = Vector3.one * 0.0f;
        PullingRadishCtr.mTransform.PlayWalkSound();
        for (float i = 0; i < 1.0f; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(posstamp, pos2, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localScale = endScale;
        this.transform.localPosition = pos2;


        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    /// <summary>
    /// Shared by TIntoHouse and TGoToNextNodle. The most recent IntoHouse or moToEnd call sets it,
    /// and both coroutines invoke it once their walk ends.
    /// </summary>
    System.Action moveEndCall { set; get; }
    List<Vector3> mRroadPoss { set; get; }

    /// <summary>
    /// Local units moved per step in TGoToNextNodle, set by moToEnd.
    /// </summary>
    private float speedcurr = 5f;
    /// <summary>
    /// Restarts movement from the first point of roadPoss at _speed units per step. Stopping a
    /// running TGoToNextNodle first keeps two copies from moving the transform at once;
    /// StopCoroutine by string reaches it because every start here also uses the string.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null, float _speed = 5f)
    {
        StopCoroutine("TGoToNextNodle");
        currIndex = 0;
        speedcurr = _speed;
        moveEndCall = _moveEndCall;
        mRroadPoss = roadPoss;
        StartCoroutine("TGoToNextNodle");
    }
    /// <summary>
    /// Index of the node to head for when TGoToNextNodle next starts. While a leg is in progress it
    /// sits one below that leg's node, so stopMove's increment points it back at that node.
    /// </summary>
    int currIndex = 0;
    public void stopMove()
    {
        // Must run before StopCoroutine so that a later continueMove resumes at the node that was
        // being approached when stopped.
        currIndex++;
        StopCoroutine("TGoToNextNodle");
    }
    /// <summary>
    /// Resumes from currIndex with the stored path, speed and callback. It starts a new copy
    /// without stopping one that is already running, so it pairs with a preceding stopMove.
    /// </summary>
    public void continueMove()
    {
        StartCoroutine("TGoToNextNodle");
    }
    /// <summary>
    /// Heads for each node from currIndex onward, moving a fixed speedcurr along the direction to
    /// it on every 0.01 s wait.
    /// </summary>
    IEnumerator TGoToNextNodle()
    {
        List<Vector3> roadPoss = mRroadPoss;
        PlayWalk();
        for (int i = currIndex; i < roadPoss.Count; i++)
        {
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];
            // During the leg currIndex is i - 1 and becomes i only on arrival, so a stop mid-leg
            // leaves i after stopMove's increment.
            currIndex = i - 1;
            while (true)
            {
                // A leg ends once the remaining distance drops below speedcurr, without snapping
                // to endPos. Example: with speed 5 and a node 12 away, the first step leaves 7,
                // which is not below 5, so it waits. The second step leaves 2 and breaks, ending 2
                // short, and the next leg starts from there.
                transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;

                if (speedcurr > Vector3.Distance(transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
            currIndex = i;
        }

        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    /// <summary>
    /// Loops spine_name[5] on track 1 of mSpine if its skeleton data has that animation.
    /// </summary>
    public void playceWalk()
    {
        string actionName = spine_name[5]; ;
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, actionName, true);
        }
    }

    /// <summary>
    /// Child lookups run only while mSpine is null, so the first call caches the variants and hides
    /// the back and coloured ones, while prefab is replaced on every call. Without a "spine" child,
    /// mSpine stays null and the next call scans again.
    /// </summary>
    public void setData(string _prefab)
    {
        if (null == mSpine)
        {

            mrtran = this.gameObject.GetComponent<RectTransform>();
            if (null != this.gameObject.transform.Find("spine_z"))
            {
                mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }
            if (null != this.gameObject.transform.Find("spine_b"))
            {
                mSpineb = this.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color0"))
            {
                mSpinec = this.gameObject.transform.Find("spine_c_color0").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color1"))
            {
                mSpinec1 = this.gameObject.transform.Find("spine_c_color1").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec1.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color2"))
            {
                mSpinec2 = this.gameObject.transform.Find("spine_c_color2").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec2.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine"))
            {
                mSpine = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
            }
        }
        prefab = _prefab;
    }

    void setScale()
    {
        MEndScale = Vector3.one * 0.6f;
        this.transform.localScale = MEndScale;
    }

    /// <summary>
    /// Swaps to the back skeleton mSpineb, which must exist, and hides the previous skeleton, the
    /// front one and the first coloured variant. giftIndex 1 plays "Go_2", and any other value
    /// plays "Go_1".
    /// </summary>
    public void showbei(int giftIndex)
    {
        mSpine.gameObject.active = false;
        mSpine = mSpineb;
        mSpine.gameObject.active = true;

        if (null != mSpinez)
        {
            mSpinez.gameObject.active = false;
        }

        if (null != mSpinec)
        {
            mSpinec.gameObject.active = false;
        }

        string actionName = "Go_1";
        if (giftIndex == 1)
        {
            actionName = "Go_2";
        }

        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, actionName, true);
        }
    }


    /// <summary>
    /// Makes the front skeleton current and starts it idling while active at x = 10000, and
    /// TDelayShowZ returns it to the origin after 0.02 s. mSpinez must exist, and the previous
    /// skeleton is not hidden in this method.
    /// </summary>
    public void showZheng()
    {
        mSpine = mSpinez;
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);

        mSpine.gameObject.active = true;

        PlayIdle();

        StartCoroutine(TDelayShowZ());
    }

    /// <summary>
    /// After the delay it hides whichever back and coloured variants exist and restarts idle, so
    /// idle is started twice.
    /// </summary>
    IEnumerator TDelayShowZ()
    {
        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = new Vector3(0, 0, 0);
        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }

        if (null != mSpinec)
        {
            mSpinec.gameObject.active = false;
        }
        if (null != mSpinec1)
        {
            mSpinec1.gameObject.active = false;
        }
        if (null != mSpinec2)
        {
            mSpinec2.gameObject.active = false;
        }

        PlayIdle();
    }

    /// <summary>
    /// Hides the current skeleton and picks coloured variant 0, 1 or 2. Any other index leaves
    /// mSpine unchanged, so the line after the chain shows that same skeleton again. The front and
    /// back skeletons are hidden either way.
    /// </summary>
    public void showce(int index)
    {
        if (null != mSpine)
        {
            mSpine.gameObject.active = false;
        }

        if (index == 0)
        {
            mSpine = mSpinec;
        }
        else if (index == 1)
        {
            mSpine = mSpinec1;
        }
        else if (index == 2)
        {
            mSpine = mSpinec2;
        }
        mSpine.gameObject.active = true;

        if (null != mSpinez)
        {
            mSpinez.gameObject.active = false;
        }
        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
    }

    /// <summary>
    /// Fills indices 0 to 7, which the Play methods and playceWalk read. Until this runs those
    /// entries hold null, and entries 8 to 11 stay null.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";

        spine_name[1] = "Idle_random";
        spine_name[2] = "Idle_random1";

        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";

        spine_name[5] = "Open_mouth";
        spine_name[6] = "Eat";
        spine_name[7] = "Go_2";


    }

    /// <summary>
    /// Unlike the other players, it uses the literal name "animation" rather than an entry of
    /// spine_name.
    /// </summary>
    public void PlayAnimation()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, "animation", true);
        }
    }

    /// <summary>
    /// Indexed as SetSpineName fills it: 0 idle, 1 and 2 random idles, 3 success, 4 defeat, 5 open
    /// mouth, 6 eat, 7 walk.
    /// </summary>
    string[] spine_name = new string[12];

    /// <summary>
    /// Open mouth loops until its first completion, which starts Eat, and Eat's first completion
    /// starts idle.
    /// </summary>
    public void playOpenMouth()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[5], true);

            trackEntry.Complete += callbackplayOpenMouth;
        }
    }

    void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playEat();
    }

    public void playEat()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[6]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[6], true);

            trackEntry.Complete += callbackplayEat;
        }
    }

    void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }



    /// <summary>
    /// Uses spine_name[7], which SetSpineName sets to "Go_2". It loops with no Complete handler, so
    /// it runs until another Play method replaces it.
    /// </summary>
    public void PlayWalk()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[7]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[7], true);
        }
    }


    /// <summary>
    /// Success loops until the completion whose loopCount is 2 and then returns to idle.
    /// </summary>
    public void PlaySuc()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[3], true);

            trackEntry.Complete += callbackIdleSuc;
        }
    }

    public void PlayErr()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[4], true);

            trackEntry.Complete += callbackIdleErr;
        }
    }

    /// <summary>
    /// Idle loops on track 1 while callbackIdle0 watches its completions.
    /// </summary>
    public void PlayIdle()
    {
        Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
        if (action != null)
        {
            this.mSpine.AnimationState.ClearTracks();

            TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, spine_name[0], true);

            trackEntry.Complete += callbackIdle0;
        }
    }

    /// <summary>
    /// At loopCount 2 it picks spine_name[1] or spine_name[2] with even odds, because
    /// Random.Range(0, 1000) gives 0 to 999 and half of those are even. SetAnimation here replaces
    /// the idle entry on track 1 without ClearTracks. If the chosen animation is missing, PlayIdle
    /// starts a fresh idle entry, so the check comes round again.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string actionName = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                actionName = spine_name[1];
                Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
                if (action != null)
                {
                    TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, actionName, true);

                    trackEntry.Complete += callbackIdle1;
                }
                else
                {
                    PlayIdle();
                }
            }
            else
            {
                actionName = spine_name[2];
                Spine.Animation action = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
                if (action != null)
                {
                    TrackEntry trackEntry = this.mSpine.AnimationState.SetAnimation(1, actionName, true);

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
    /// Either random idle returns to idle on its first completion.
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
        if (loopCount == 2)
        {
            PlayIdle();
        }
    }

    /// <summary>
    /// Defeat returns to idle at loopCount 1, sooner than success, which waits for 2.
    /// </summary>
    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {

            PlayIdle();
        }
    }
}
