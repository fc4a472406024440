/*
 * Drives one animal character built from several Spine SkeletonGraphic children. setData finds the
 * spine_z, spine_b and three spine_c_color children once. showce, showbei and showZheng then swap
 * which one is visible and held in mSpine, and every Play method starts its clip on whichever
 * mSpine is current. The prefab string picks per-animal numbers for the shadow, collider, scale
 * and action names. Two coroutines move the character along lists of local positions, and both
 * report through the single shared moveEndCall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using LitJson;
using System;

using Spine;
public class MagicDoorSpine : MonoBehaviour
{
    static Dictionary<string, int> dqu;
    static Dictionary<string, int> dqv;
    static Dictionary<string, int> dqw;


    /// <summary>
    /// Key that every per-animal switch below matches against; an unlisted value falls through to
    /// that switch's default.
    /// </summary>
    public string prefab = string.Empty;
    public float scale = 100;
    public float angle = 180;
    public UnityEngine.Vector3 offsetPack = new UnityEngine.Vector3(-4, 111, 0);
    public UnityEngine.Vector3 offsetluobo = new UnityEngine.Vector3(5, -80, 0);
    public bool isbone = true;
    /// <summary>
    /// Clip names indexed by role. SetSpineName fills slots 0 to 7, 10 and 11, leaving 8 and 9
    /// null, and each Play method reads one fixed slot from here.
    /// </summary>
    string[] spine_name = new string[12];

    public static MagicDoorSpine gSelect { get; set; }
    /// <summary>
    /// The variant currently shown. showce, showbei and showZheng replace it, and every Play method
    /// and idle callback acts on it.
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }

    public SkeletonGraphic mSpinec { get; set; }
    public SkeletonGraphic mSpinec1 { get; set; }
    public SkeletonGraphic mSpinec2 { get; set; }
    public RectTransform mrtran { get; set; }
    public Vector3 MEndScale { get; set; }
    public int mID { get; set; }


    Vector3 mDefPos { get; set; }
    void Start()
    {
      
    }
    Bone bone { get; set; }
    void LateUpdate()
    {
           if(bone!=null)
            {
                Vector3 lpos = new Vector3(bone.WorldX, bone.WorldY, 0);
            }
        
    }
    UnityEngine.UI.Image shadow { get; set; }

    /// <summary>
    /// Creates the shadow image only on the first call, using getShadowPos for the prefab at that
    /// moment and a fixed 268x137 size. It is moved to first sibling so it draws before, and
    /// therefore under, the Spine children. Later calls only re-enable it, so a changed prefab does
    /// not move it.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "magicdoor_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = new Vector2(268, 137);
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }

    /// <summary>
    /// Per-animal shadow sizes. "bee" and unlisted prefabs return Vector2.zero, and "dog", "duck"
    /// and "swallow" share 290x80.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 size = UnityEngine.Vector2.zero;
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
                {
               
                }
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
    /// <summary>
    /// Defaults to (0, 20). "leopard" names that same value explicitly, so only the other listed
    /// animals actually differ.
    /// </summary>
    Vector3 getShadowPos()
    {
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
                pos = new Vector3(0, 9, 0);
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
                pos = new Vector3(0,17, 0);
                break;
        }
        return pos;
      
    }

    /// <summary>
    /// Does nothing if setBox has not run, because mBox is still null.
    /// </summary>
    public void closeBox()
    {
        if (null != mBox)
        {
            mBox.enabled = false;
        }
    


    }
    BoxCollider2D mBox { get; set; }
    /// <summary>
    /// Each call adds another BoxCollider2D to the object, and mBox keeps only the newest, which
    /// closeBox later disables. Unlisted prefabs keep the default size (0, 20), which has zero
    /// width, so that box covers no area.
    /// </summary>
    void setBox()
    {
        mBox= gameObject.AddComponent<BoxCollider2D>();
        Vector2 offset = new Vector2(0,20);
        Vector2 size=new Vector2(0, 20);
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
    /// Returns 1 for unlisted prefabs. For example, "rabbit" gives 0.25, and the four grouped
    /// animals share 0.5.
    /// </summary>
    float getScale()
    {
        float ret = 1;
        switch (prefab)
        {
            case "cat":
                ret = 0.3f;
                break;
            case "rabbit":
                ret = 0.25f;
                break;
            case "deer":
            case "giraffe":
            case "elephant":
            case "dog":
                ret = 0.5f;
                break;
        }
        return ret;
    }
    /// <summary>
    /// Falls back to "animation", which "cat" and "giraffe" also list explicitly. "dog" and
    /// "rabbit" give "Walk", and "deer" and "elephant" give "Go".
    /// </summary>
    string getRunAction()
    {
        string act = "animation";
        switch (prefab)
        {
            case "cat":
                act = "animation";
                break;
            case "dog":
                act = "Walk";
                break;
            case "rabbit":
                act = "Walk";
                break;
            case "deer":
                act = "Go";
                break;
            case "giraffe":
                act = "animation";
                break;
            case "elephant":
                act = "Go";
                break;
        }
        return act;
    }
    /// <summary>
    /// Defaults to "Idle_random1". The listed animals return either "Idle_random2" or "Idle_random"
    /// without a digit.
    /// </summary>
    string getRandom2()
    {
        string act = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                act = "Idle_random2";
                break;
            case "dog":
                act = "Idle_random2";
                break;
            case "rabbit":
                act = "Idle_random2";
                break;
            case "deer":
                act = "Idle_random";
                break;
            case "giraffe":
                act = "Idle_random";
                break;
            case "elephant":
                act = "Idle_random";
                break;
        }
        return act;
    }



    /// <summary>
    /// Stores the callback in the shared moveEndCall, so a moToEnd call made before this walk ends
    /// replaces it for both coroutines. The coroutine is started by name. roadPoss needs at least
    /// two entries.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }
    /// <summary>
    /// Walks in two legs. The first goes from roadPoss[0] to the fixed point (-105, -96) while
    /// shrinking from 0.35 to 0.15. The second goes from there to roadPoss[1] while shrinking to 0,
    /// so the character ends invisible at the second point. Entries after index 1 are ignored.
    /// </summary>
    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105, -96, 0);
        Vector3 pos2 = roadPoss[1];
        Vector3 startScale = UnityEngine.Vector3.one * 0.35f;
        Vector3 endScale = UnityEngine.Vector3.one * 0.15f;
        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();
        // j rises by 0.02 per step, so each leg takes about 50 steps, each waiting at least 0.01 s
        // and one frame. Float rounding can add a step, and the lines after the loop snap position
        // and scale to the exact end values.
        for(float j=0;j<1;j=j+0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, posstamp, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = posstamp;
        transform.localScale = endScale;
        startScale = endScale;
        endScale = UnityEngine.Vector3.one * 0;
        PullingRadishCtr.mTransform.PlayWalkSound();
        for (float j = 0; j < 1; j = j + 0.02f)
        {
            transform.localPosition = Vector3.Lerp(posstamp, pos2, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
        transform.localPosition = pos2;
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    Action moveEndCall { get; set; }

    /// <summary>
    /// Stops a walk already started by this method, by name, so only one path from here runs at a
    /// time. The new path starts from the current position.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        StopCoroutine("TGoToNextNodle");
        moveEndCall = _moveEndCall;
        StartCoroutine("TGoToNextNodle", roadPoss);
    }
    /// <summary>
    /// Visits each point in order at a fixed 5 units per step, and each leg starts from wherever
    /// the previous one stopped. An empty list goes straight to Idle and the callback.
    /// </summary>
    IEnumerator TGoToNextNodle(List<Vector3> roadPoss)
    {
        PlayWalk();
        for (int i = 0; i < roadPoss.Count; i++)
        {
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];
            float speedcurr = 5;
            MagicDoorCtr.mTransform.PlayWalkSound();
            while (true)
            {
                // A leg ends as soon as the remaining distance drops below the step, without
                // snapping onto the point. Example: 12 units away, one step leaves 7 and the loop
                // waits; the next step leaves 2, which is under 5, so the leg ends 2 units short.
                // A point already reached normalizes a zero vector, moves nothing and ends at
                // once.
                transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
                if (speedcurr > Vector3.Distance(transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    /// <summary>
    /// Needs a LearnFLGroup on the parent object, and reports the prefab key and the current local
    /// position to it.
    /// </summary>
    public void setResult()
    {
        transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, transform.localPosition);
    }


    /// <summary>
    /// Plays the same looping slot-5 clip as PlayWalk. Like every Play method, it does nothing when
    /// the current skeleton lacks the clip.
    /// </summary>
    public void playceWalk()
    {
        string name = spine_name[5];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
        }
    }
    /// <summary>
    /// The child lookup runs only while mSpine is null, which holds until showce first assigns it.
    /// After that, later calls only change the prefab and reapply side variant 0, the shadow and
    /// the 0.6 scale. Found variants other than spine_z are deactivated at once; spine_z stays as
    /// found until showce hides it.
    /// </summary>
    public void setData(string _prefab)
    {
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            if (null != gameObject.transform.Find("spine_z"))
            {
                mSpinez = gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }
            if (null != gameObject.transform.Find("spine_b"))
            {
                mSpineb = gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }


            if (null != gameObject.transform.Find("spine_c_color0"))
            {
                mSpinec = gameObject.transform.Find("spine_c_color0").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c_color1"))
            {
                mSpinec1 = gameObject.transform.Find("spine_c_color1").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec1.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c_color2"))
            {
                mSpinec2 = gameObject.transform.Find("spine_c_color2").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec2.gameObject.active = false;
            }
        }
        prefab = _prefab;
        // Side variant 0 becomes mSpine, so spine_c_color0 must exist or showce throws when it
        // activates it.
        showce(0);
        showShadow();
        setScale();
    }
    void setScale()
    {

        MEndScale = UnityEngine.Vector3.one * 0.6f;

        transform.localScale = MEndScale;
    }

    /// <summary>
    /// Switches mSpine to the spine_b child, which must exist, and hides the previous variant plus
    /// spine_z and spine_c_color0. giftIndex 1 loops "Go_2", and any other value loops "Go_1". The
    /// clip is named directly, not through spine_name, so it does not depend on SetSpineName.
    /// </summary>
    public void showbei( int giftIndex)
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
        string name = "Go_1";

        if (giftIndex == 1)
        {
            name = "Go_2";
        }
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
        }
    }

    /// <summary>
    /// Makes spine_z the current variant, but first parks it at x = 10000 and starts Idle there.
    /// The previously shown variant is not hidden here, so it stays visible until TDelayShowZ runs.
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
    /// After 0.02 s, moves spine_z back to its origin, hides the back and all three side variants,
    /// and restarts Idle. By then spine_z has already been running Idle off-screen.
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
    /// Hides the current variant, then selects spine_c_color0, 1 or 2 for index 0, 1 or 2. Any
    /// other index keeps the old mSpine, which the last steps show again. The selected child must
    /// have been found by setData, or activating it throws.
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
    /// Must run before any Play method, because each Play method reads a fixed slot from this
    /// table; setData does not call it.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random2";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "walk";
        spine_name[6] = "Go_1";
        spine_name[7] = "Go_2";
        spine_name[10] = "Eat";
        spine_name[11] = "Open_mouth";
    }


    /// <summary>
    /// Starts a chain: the first completed pass of Open_mouth calls playEat, whose first completed
    /// pass returns to PlayIdle. Both clips loop, so the Complete handler is what moves the chain
    /// on after one pass.
    /// </summary>
    public void playOpenMouth()
    {
        string name = spine_name[11];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
            entry.Complete += callbackplayOpenMouth;
            
        }
    }

    void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playEat();
    }



    public void playEat()
    {
        string name = spine_name[10];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
            entry.Complete += callbackplayEat;
           
        }
    }

    void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    public void PlayWalk()
    {
        string name = spine_name[5];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
        }
    }

    /// <summary>
    /// Succeed loops, and callbackIdleSuc returns to Idle when loopCount is 1, at the end of the
    /// first pass.
    /// </summary>
    public void PlaySuc()
    {
        string name = spine_name[3];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
            entry.Complete += callbackIdleSuc;
        }
    }


    /// <summary>
    /// Same pattern as PlaySuc: Defeated loops until its first completion, when callbackIdleErr
    /// returns to Idle.
    /// </summary>
    public void PlayErr()
    {
        string name = spine_name[4];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            var entry = mSpine.AnimationState.SetAnimation(1, name, true);
            entry.Complete += callbackIdleErr;
        }
    }
    /// <summary>
    /// Every return to rest goes through here. Idle loops on track 1 after ClearTracks, and
    /// callbackIdle0 counts its passes to break it up with a random idle.
    /// </summary>
    public void PlayIdle()
    {
        string name = spine_name[0];
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
          var entry= mSpine.AnimationState.SetAnimation(1,name,true);
            entry.Complete += callbackIdle0;
        }
    }

    /// <summary>
    /// Acts only on the second completed pass, when loopCount is 2; other counts do nothing.
    /// Random.Range(0, 1000) gives 0 to 999, so even and odd each pick one random clip with about
    /// equal chance, set on the same track without ClearTracks. If the chosen clip is missing,
    /// PlayIdle restarts Idle with a fresh count, so the draw repeats two passes later.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string name = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                name = spine_name[1];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
                if (animation != null)
                {
                    var entry = mSpine.AnimationState.SetAnimation(1, name, true);
                    entry.Complete += callbackIdle1;
                   return;
                }
            }
            else
            {
                name = spine_name[2];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
                if (animation != null)
                {
                    var entry = mSpine.AnimationState.SetAnimation(1, name, true);
                    entry.Complete += callbackIdle2;
                    return;
                }
            }
            PlayIdle();
        }
    }

    /// <summary>
    /// Returns to Idle at the first completion, so the looping random clip plays only once.
    /// </summary>
    void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    /// <summary>
    /// Same as callbackIdle1, for the second random clip.
    /// </summary>
    void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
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
