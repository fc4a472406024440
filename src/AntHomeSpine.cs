/*
 * Drives one animated character built from several SkeletonGraphic views that sit under this
 * object as children. setData caches those views once and records the prefab key. The show methods
 * then change which view mSpine points to, and every Play method acts on track 1 of that current
 * view. The prefab string picks per-character constants for the shadow, collider, scale and
 * animation names from switch tables. Two coroutines move the transform through lists of local
 * positions and then invoke the shared moveEndCall, while idle and string animations chain through
 * Spine completion events and their loop counts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class AntHomeSpine : MonoBehaviour
{
    /// <summary>
    /// Key that every switch table in this class matches against; setData overwrites it on each
    /// call, and unmatched keys fall through to each table's default.
    /// </summary>
    public string prefab = string.Empty;
    public float scale = 100f;
    public float angle = 180f;
    public Vector3 offsetPack = new Vector3(-4, 111, 0);
    public Vector3 offsetluobo = new Vector3(5, -80, 0);
    public bool isbone = true;
    /// <summary>
    /// Resume point for TGoToNextNodle: while a segment toward node i is in progress it holds i -
    /// 1, so stopMove's increment makes a restart aim at that same node.
    /// </summary>
    private int currIndex = 0;

    /// <summary>
    /// Static, so a single value is shared by every instance of this class.
    /// </summary>
    public static MonsterSpine gSelect { get; set; }
    /// <summary>
    /// The view every Play method animates; the show methods repoint it at mSpinez, mSpineb or one
    /// of the mSpinec views, and setData only caches children while it is still null.
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }

    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    public SkeletonGraphic mSpinec1 { get; set; }
    public SkeletonGraphic mSpinec2 { get; set; }

    public RectTransform mrtran { get; set; }
    public Vector3 MEndScale { get; set; }

    /// <summary>
    /// Distance in local units moved per coroutine step. Each step waits at least 0.01 s and at
    /// least one frame, so the real speed depends on frame rate.
    /// </summary>
    private float speedcurr = 5;
    public int mID { get; set; }
    /// <summary>
    /// SetSpineName fills only indices 0 through 12, which are the only ones the Play methods read.
    /// </summary>
    private string[] spine_name = new string[18];
    public Vector3 mDefPos { get; set; }

    // Use this for initialization
    void Start()
    {
    }

    Spine.Bone bone { get; set; }


    void LateUpdate()
    {
        if (bone != null)
        {
            Vector3 tPos = new Vector3(bone.WorldX, bone.WorldY, 0);
        }
    }

    Image shadow
    {
        get;
        set;
    }

    /// <summary>
    /// The first call creates the shadow image, sizing and placing it from the prefab key at that
    /// moment; later calls only re-enable it, so a later change of prefab does not resize it. As
    /// the first sibling it is drawn behind the other UI children.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "monkeylearntime_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = getShadowSize();
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }

    Vector2 getShadowSize()
    {
        // Default of 570 x 80 applies to "bee" and to every key not listed.
        Vector2 size = new Vector2(570, 80);
        switch (prefab)
        {
            case "bird":
                size = new Vector2(839, 253);
                break;
            case "cat":
                size = new Vector2(1100, 378);
                break;
            case "dog":
                size = new Vector2(290, 80);
                break;
            case "bee":
                break;
            case "duck":
                size = new Vector2(290, 80);
                break;
            case "fox":
                size = new Vector2(869, 328);
                break;
            case "horse":
                size = new Vector2(311, 118);
                break;
            case "bruin":
                size = new Vector2(100, 48);
                break;
            case "goose":
                size = new Vector2(115, 50);
                break;
            case "pig":
                size = new Vector2(100, 55);
                break;
            case "pigeon":
                size = new Vector2(90, 50);
                break;
            case "rabbit":
                size = new Vector2(60, 26);
                break;
            case "swallow":
                size = new Vector2(290, 80);
                break;
            case "monkey_1":
                size = new Vector2(400, 70);
                break;
            case "monkey_2":
                size = new Vector2(150, 50);
                break;
            case "monkey_3":
                size = new Vector2(400, 80);
                break;
            case "monkey_4":
                size = new Vector2(400, 70);
                break;
            default:
                break;

        }
        return size;
    }

    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    Vector3 getShadowPos()
    {
        // Default offset of 20 up; "leopard" and unlisted keys keep it.
        Vector3 pos = new Vector3(0, 20, 0);

        switch (prefab)
        {
            case "tiger":
                pos = new Vector3(0, 9, 0);
                break;
            case "bruin":
                pos = new Vector3(0, 9, 0);
                break;
            case "cow":
                pos = new Vector3(0,9, 0);
                break;
            case "horse":
                pos = new Vector3(0, 100, 0);
                break;
            case "leopard":
                pos = new Vector3(0, 20, 0);
                break;
            case "owl":
                pos = new Vector3(0, 15, 0);
                break;
            case "pig":
                pos = new Vector3(0, 9, 0);
                break;
            case "pigeon":
                pos = new Vector3(0, 23, 0);
                break;
            case "dog":
                pos = new Vector3(-13, 50, 0);
                break;
            case "fox":
                pos = new Vector3(0, 68, 0);
                break;
            case "rabbit":
                pos = new Vector3(2, 26, 0);
                break;
            case "goose":
                pos = new Vector3(0, 17, 0);
                break;
            default:
                break;
        }
        return pos;
    }

    /// <summary>
    /// Requires setBox to have run first, since mBox is only assigned there.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }

    BoxCollider2D mBox { get; set; }

    /// <summary>
    /// Each call adds another BoxCollider2D to the object. Unlisted keys get an offset of (0, 20)
    /// and a size of (0, 20), which has zero width.
    /// </summary>
    void setBox()
    {
        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        Vector2 pos = new Vector2(0, 20);
        Vector2 size = new Vector2(0, 20);
        switch (prefab)
        {
            case "cat":
                pos = new Vector2(0, 365);
                size = new Vector2(400, 650);
                break;
            case "bruin":
                pos = new Vector2(0, 84);
                size = new Vector2(100, 154);
                break;
            case "bird":
                pos = new Vector2(0, 814);
                size = new Vector2(1001, 1477);
                break;
            case "horse":
                pos = new Vector2(0, 340);
                size = new Vector2(374, 510);
                break;
            case "pig":
                pos = new Vector2(0, 80);
                size = new Vector2(100, 150);
                break;
            case "duck":
                pos = new Vector2(0, 267);
                size = new Vector2(267, 455);
                break;
            case "pigeon":
                pos = new Vector2(0, 83);
                size = new Vector2(100, 150);
                break;
            case "dog":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 400);
                break;
            case "fox":
                pos = new Vector2(0, 814);
                size = new Vector2(1000, 1476);
                break;
            case "rabbit":
                pos = new Vector2(0, 570);
                size = new Vector2(350, 1000);
                break;
            case "goose":
                pos = new Vector2(0, 96);
                size = new Vector2(100, 150);
                break;
            case "bee":
                pos = new Vector2(0, 300);
                size = new Vector2(400, 300);
                break;
            case "deer":
                pos = new Vector2(0, 260);
                size = new Vector2(200, 440);
                break;
            case "giraffe":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;
            case "elephant":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;
            default:
                break;
        }
        mBox.offset = pos;
        mBox.size = size;
    }

    /// <summary>
    /// Returns 1 for unlisted keys; the four grouped keys share 0.5.
    /// </summary>
    float getScale()
    {
        float s = 1f;
        switch (prefab)
        {
            case "cat":
                s = 0.3f;
                break;
            case "rabbit":
                s = 0.25f;
                break;
            case "deer":
            case "giraffe":
            case "elephant":
            case "dog":
                s = 0.5f;
                break;
            default:
                break;
        }
        return s;
    }

    /// <summary>
    /// Animation name to play while moving; unlisted keys and "cat" and "giraffe" all use
    /// "animation".
    /// </summary>
    string getRunAction()
    {
        string s = "animation";
        switch (prefab)
        {
            case "cat":
                s = "animation";
                break;
            case "dog":
                s = "Walk";
                break;
            case "rabbit":
                s = "Walk";
                break;
            case "deer":
                s = "Go";
                break;
            case "giraffe":
                s = "animation";
                break;
            case "elephant":
                s = "Go";
                break;
            default:
                break;
        }
        return s;
    }

    /// <summary>
    /// Alternate idle name: "Idle_random2", "Idle_random", or "Idle_random1" for unlisted keys.
    /// </summary>
    string getRandom2()
    {
        string s = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                s = "Idle_random2";
                break;
            case "dog":
                s = "Idle_random2";
                break;
            case "rabbit":
                s = "Idle_random2";
                break;
            case "deer":
                s = "Idle_random";
                break;
            case "giraffe":
                s = "Idle_random";
                break;
            case "elephant":
                s = "Idle_random";
                break;
            default:
                break;
        }
        return s;
    }


    /// <summary>
    /// Starting the coroutine by name lets it take roadPoss as its one argument. The callback is
    /// stored in the same moveEndCall that moToEnd uses, so whichever call comes last decides what
    /// runs at the end.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }

    /// <summary>
    /// Two-leg entry animation: from roadPoss[0] to a fixed stop at (-105, -96), then on to
    /// roadPoss[1] while shrinking to zero. The list needs at least two entries, and any extra
    /// entries are ignored.
    /// </summary>
    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105f, -96, 0);
        Vector3 pos2 = roadPoss[1];
        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;

        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();

        // j grows by 0.02, so each leg takes about 50 steps of at least 0.01 s each. The scale
        // goes from 0.35 to 0.15 on the first leg.
        for (float j = 0; j < 1; j += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, posstamp, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }

        // Float accumulation stops j just short of 1, so the end values are set here explicitly.
        transform.localPosition = posstamp;
        transform.localScale = endScale;

        startScale = endScale;
        // On the second leg the scale falls from 0.15 to zero, leaving the character invisible at
        // roadPoss[1].
        endScale = Vector3.one * 0;

        PullingRadishCtr.mTransform.PlayWalkSound();
        for (float j = 0; j < 1; j += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(posstamp, pos2, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }

        transform.localScale = endScale;
        transform.localPosition = pos2;

        // Idle is restarted before the callback, so the callback sees the character already
        // idling.
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }



    Action moveEndCall { get; set; }

    List<Vector3> mRroadPoss { get; set; }

    /// <summary>
    /// Stops any run started by name, resets the route to node 0 and starts again. _speed must be
    /// positive: a segment ends only when the remaining distance falls below it, so with zero that
    /// never happens.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, Action _moveEndCall = null, float _speed = 5)
    {
        StopCoroutine("TGoToNextNodle");
        currIndex = 0;
        speedcurr = _speed;
        moveEndCall = _moveEndCall;
        mRroadPoss = roadPoss;
        StartCoroutine("TGoToNextNodle");
    }

    /// <summary>
    /// Raising currIndex before stopping turns the stored i - 1 back into i. Example: stopped on
    /// the way to node 3, currIndex goes from 2 to 3 and a resume heads for node 3 from the current
    /// position.
    /// </summary>
    public void stopMove()
    {
        currIndex++;
        StopCoroutine("TGoToNextNodle");
    }

    /// <summary>
    /// Starts a fresh run from currIndex without stopping any run already going, so it should
    /// follow a stopMove. If the route had already finished, currIndex ends at Count after
    /// stopMove, the loop is skipped, and the character goes idle and calls moveEndCall again.
    /// </summary>
    public void continueMove()
    {
        StartCoroutine("TGoToNextNodle");
    }

    /// <summary>
    /// Walks through the route from currIndex to the end, one node per segment, with the walk
    /// animation playing.
    /// </summary>
    IEnumerator TGoToNextNodle()
    {
        List<Vector3> roadPoss = mRroadPoss;
        PlayWalk();
        for (int i = currIndex; i < roadPoss.Count; i++)
        {
            // Holds i - 1 during every yield of this segment; stopMove relies on this.
            currIndex = i - 1;
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];
            while (true)
            {
                // Moves a fixed speedcurr step toward the node. Once the node is reached the
                // direction becomes zero, so the position stops changing.
                transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
                // The segment ends without snapping onto the node. Example: with speed 5 and 12 to
                // go, one step leaves 7, the next leaves 2, and since 5 > 2 it breaks 2 short. The
                // next segment starts from there.
                if (speedcurr > Vector3.Distance(transform.localPosition,endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
            currIndex = i;
        }
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }


    /// <summary>
    /// Finds the child views by name only on the first call, while mSpine is null. The back view
    /// and the three color views start hidden, while spine_z and spine are left as found. prefab is
    /// updated on every call.
    /// </summary>
    public void setData(string _prefab)
    {
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            if (null != this.gameObject.transform.Find("spine_z"))
                mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();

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
        // Fixed 0.6 scale, recorded in MEndScale as well.
        MEndScale = Vector3.one * 0.6f;
        this.transform.localScale = MEndScale;
    }

    /// <summary>
    /// Requires mSpine and mSpineb to be set. Hides the current view and makes the back view
    /// current, then hides the front view and the first color view. A giftIndex of 1 loops "Go_2"
    /// and any other value loops "Go_1", only if the animation exists.
    /// </summary>
    public void showbei(int giftIndex)
    {
        mSpine.gameObject.active = false;
        mSpine = mSpineb;
        mSpine.gameObject.active = true;
        if (null != mSpinez)
            mSpinez.gameObject.active = false;
        if (null != mSpinec)
            mSpinec.gameObject.active = false;

        string actionName = "Go_1";
        if (giftIndex == 1)
            actionName = "Go_2";

        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
        }


    }


    /// <summary>
    /// Requires mSpinez. The front view is parked far off to the side while idle starts, and the
    /// coroutine moves it back to the origin after 0.02 s. The view that was current is not hidden
    /// here.
    /// </summary>
    public void showZheng()
    {
        mSpine = mSpinez;
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);
        mSpine.gameObject.active = true;
        PlayIdle();
        StartCoroutine(TDelayShowZ());
    }

    IEnumerator TDelayShowZ()
    {
        // After the wait, the view's local position is reset to zero, replacing whatever position
        // it had before.
        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = new Vector3(0, 0, 0);
       
        if (null != mSpineb)
            mSpineb.gameObject.active = false;
        if (null != mSpinec)
            mSpinec.gameObject.active = false;
        if (null != mSpinec1)
            mSpinec1.gameObject.active = false;
        if (null != mSpinec2)
            mSpinec2.gameObject.active = false;
        // Idle is started again once the view is back in place and the other views are hidden.
        PlayIdle();
    }

    /// <summary>
    /// Index 0, 1 or 2 picks the matching color view, which must exist. Any other index leaves
    /// mSpine unchanged, so the view hidden just above is shown again.
    /// </summary>
    public void showce(int index)
    {
        if (null != mSpine)
            mSpine.gameObject.active = false;
        if (index == 0)
        {
            mSpine = mSpinec;
        }
        else if (index == 1)
            mSpine = mSpinec1;
        else if (index == 2)
            mSpine = mSpinec2;
        mSpine.gameObject.active = true;
        if (null != mSpinez)
            mSpinez.gameObject.active = false;
        if (null != mSpineb)
            mSpineb.gameObject.active = false;
    }

    public void setDefPos(Vector3 _pos)
    {
        mDefPos = _pos;
    }

    /// <summary>
    /// Must run before any Play method, because they build their animation names from these
    /// entries. Entries 8 to 12 are prefixes that get an index appended.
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
        spine_name[7] = "Go";
        spine_name[8] = "Idle_";
        spine_name[9] = "Curve_";
        spine_name[10] = "Idle_Straight_";
        spine_name[11] = "Straight_";
        spine_name[12] = "Straight_Curve_";
    }

    /// <summary>
    /// Loops "Idle_Straight_" plus the index (2 gives "Idle_Straight_2") at normal speed. After its
    /// first completion the callback switches to the straight animation with the same index.
    /// </summary>
    public void PlayStringIdleToStraight(int _index)
    {
        mStrIndex = _index;
        string actionName = spine_name[10] + _index;
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
            mSpine.timeScale = 1;
            e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleToStraight);
        }
    }

    /// <summary>
    /// The loopCount of 1 means the handler acts on the first completion only, using the index
    /// saved in mStrIndex.
    /// </summary>
    void callbackIdleToStraight(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 1)
        {
            PlayStringStraight(mStrIndex, 1);
        }
    }

    /// <summary>
    /// Plays "Curve_" + index + "_Straight" once (index 2 gives "Curve_2_Straight") at the given
    /// timeScale. No completion handler is attached, so it holds its last pose.
    /// </summary>
    public void PlayStringCurveToStraight(int _index, float _speed)
    {

        mStrIndex = _index;
        string actionName = spine_name[9] + _index + "_Straight";
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, false);
            mSpine.timeScale = _speed;
        }
    }

    /// <summary>
    /// On a first completion this freezes the view by setting timeScale to 0.
    /// </summary>
    void callbackCurveToStraight(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 1)
        {
            mSpine.timeScale = 0;
        }
    }

    /// <summary>
    /// Loops "Straight_Curve_" plus the index at _speed, then after the first completion switches
    /// to the frozen curve pose for the same index.
    /// </summary>
    public void PlayStringStraightToCurve(int _index, float _speed)
    {
        mStrIndex = _index;
        string actionName = spine_name[12] + _index;
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
            mSpine.timeScale = _speed;
            e.Complete += new Spine.AnimationState.CompleteDelegate(callbackStraightToCurve);
        }
    }

    void callbackStraightToCurve(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 1)
        {
            PlayStringCurve(mStrIndex);
        }
    }


    /// <summary>
    /// Loops "Straight_" plus the index with timeScale set to 1 whatever _speed is.
    /// </summary>
    public void PlayStringStraight(int _index, float _speed)
    {
        mStrIndex = _index;
        string actionName = spine_name[11] + _index;
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
            mSpine.timeScale = 1;
        }
    }

    void callbackStringStraight(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 2)
        {
            PlayStringIdle(mStrIndex);
        }
    }


    /// <summary>
    /// Sets "Curve_" plus the index with timeScale 0, so the view holds that animation's start pose
    /// without advancing.
    /// </summary>
    public void PlayStringCurve(int _index)
    {

        mStrIndex = _index;
        string actionName = spine_name[9] + _index;
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            mSpine.timeScale = 0;
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);

        }

    }

    /// <summary>
    /// On a second completion this switches to the frozen idle pose for the saved index.
    /// </summary>
    void callbackStringCurve(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 2)
        {
            PlayStringIdle(mStrIndex);
        }
    }


    /// <summary>
    /// Index of the last string animation requested; the completion handlers read it to pick the
    /// next animation with the same number.
    /// </summary>
    int mStrIndex { get; set; }


    /// <summary>
    /// Sets "Idle_" plus the index with timeScale 0, so the view holds it still. The non-string
    /// Play methods do not reset timeScale, so the view stays frozen until a string method that
    /// sets it above 0 runs.
    /// </summary>
    public void PlayStringIdle(int _index)
    {
        mStrIndex = _index;
        string actionName = spine_name[8] + _index;
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            mSpine.timeScale = 0;
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
        }
    }

    void callbackStringIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        if (loopCount == 2)
        {
            PlayStringIdle(mStrIndex);
        }
    }

    /// <summary>
    /// Like the other Play methods, it does nothing if the current view's data has no such
    /// animation.
    /// </summary>
    public void PlayWalk()
    {
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[7]);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, spine_name[7], true);
        }
    }

    /// <summary>
    /// Loops "Succeed" and returns to idle after its second completion.
    /// </summary>
    public void PlaySuc()
    {
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleSuc);
        }
    }

    /// <summary>
    /// Loops "Defeated" and returns to idle after its first completion.
    /// </summary>
    public void PlayErr()
    {
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleErr);
        }
    }

    /// <summary>
    /// Restarts the idle cycle: clear the tracks, loop "Idle", and let callbackIdle0 decide what
    /// follows.
    /// </summary>
    public void PlayIdle()
    {
        Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
        if (t != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
            e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle0);
        }
    }

   

    /// <summary>
    /// After the second full "Idle" loop it picks one of two random idles. Range(0, 1000) returns 0
    /// to 999, so the even test holds for 500 of 1000 values, a 50 % chance each.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string actionName = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                actionName = spine_name[1];
                Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
                if (t != null)
                {
                    // SetAnimation replaces what is on track 1, so no ClearTracks is needed here;
                    // the handler returns to idle after one completion.
                    Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
                    e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle1);
                    return;
                }
            }
            else
            {
                actionName = spine_name[2];
                Spine.Animation t = mSpine.AnimationState.Data.skeletonData.FindAnimation(actionName);
                if (t != null)
                {
                    Spine.TrackEntry e = mSpine.AnimationState.SetAnimation(1, actionName, true);
                    e.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle2);
                    return;
                }

            }

            // Reached only when the chosen random idle is missing, and it restarts the idle cycle.
            PlayIdle();
        }
    }

    /// <summary>
    /// Runs on the random idle's first completion and goes straight back to the idle cycle.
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

    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }
}
