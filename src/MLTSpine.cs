/*
 * Drives one animal character in a UGUI scene. It finds the child Spine SkeletonGraphic variants
 * (front, back and three colour sides) and makes one of them the live mSpine, then plays named
 * animations on track 1 of that skeleton. The Play methods and their Complete callbacks all act on
 * mSpine, so switching view with showbei, showZheng or showce sends every later animation to the
 * new skeleton. Movement is done by coroutines that step the local position along a list of points
 * and fire one stored callback at the end. Per-animal sizes, offsets, scales and animation names
 * come from switch tables keyed by prefab, and setData and SetSpineName have to run before the
 * view and animation methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Mono.Data.Sqlite;
using Spine;

public class MLTSpine : MonoBehaviour
{
    public static MLTSpine gSelect { get; set; }

    private static Dictionary<string, int> dqx;
    private static Dictionary<string, int> dqy;
    private static Dictionary<string, int> dqz;

    private Spine.Bone bone { get; set; }
    public string prefab = string.Empty;
    public float scale = 100;
    public float angle = 180;
    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    public SkeletonGraphic mSpinec1 { get; set; }
    public SkeletonGraphic mSpinec2 { get; set; }
    public RectTransform mrtran { get; set; }
    public Vector3 offsetPack = new Vector3( -4, 111, 0);
    public Vector3 offsetluobo = new Vector3( 5, -80, 0);
    public bool isbone = true;
    public Vector3 MEndScale { get; set; }
    private Vector3 mDefPos { get; set; }
    public int mID { get; set; }

    /// <summary>
    /// Distance moved per step of TGoToNextNodle, in local units; moToEnd overwrites it with its
    /// _speed argument.
    /// </summary>
    private float speedcurr = 5;

    private void Start()
    {
    }

    private void LateUpdate()
    {
        if (bone == null)
        {
            return;
        }
        Vector3 v = new Vector3(bone.WorldX,bone.WorldY,0);
    }

    /// <summary>
    /// Passes this animal's prefab key and current local position to the LearnFLGroup on the
    /// parent, so the parent must carry that component.
    /// </summary>
    public void setResult()
    {
        transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, transform.localPosition);
    }
        
    /// <summary>
    /// Created lazily by showShadow and only toggled afterwards, so the image and its layout are
    /// built once per object.
    /// </summary>
    private Image shadow { get; set; }

    /// <summary>
    /// The first call builds the shadow from the prefab tables, so prefab must already be set;
    /// later calls only re-enable it and keep the first size and offset even if prefab has changed.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
           
            shadow = UguiMaker.newImage(
                "shadow",
                transform,
                "monkeylearntime_sprite",
                "shadow_40",
                true,
                LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = getShadowSize();
            // As first sibling it is drawn before the animal's other children, so it sits behind
            // the skeleton.
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }

    /// <summary>
    /// Shadow width and height per animal; any key not listed, and bee, which breaks out unchanged,
    /// keeps 570 by 80.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 v = new Vector2(570, 80);

        switch (prefab)
        {

            case "bird":
                v = new Vector2(839, 253);
                break;

            case "cat":
                v = new Vector2(1100, 378);
                break;

            case "dog":
                v = new Vector2(290, 80);
                break;

            case "bee":
                break;

            case "duck":
                v = new Vector2(290, 80);
                break;

            case "fox":
                v = new Vector2(869, 328);
                break;

            case "horse":
                v = new Vector2(311, 118);
                break;

            case "bruin":
                v = new Vector2(100, 48);
                break;

            case "goose":
                v = new Vector2(115, 50);
                break;

            case "pig":
                v = new Vector2(100, 55);
                break;

            case "pigeon":
                v = new Vector2(90, 50);
                break;

            case "rabbit":
                v = new Vector2(60, 26);
                break;

            case "swallow":
                v = new Vector2(290, 80);
                break;

            case "monkey_1":
                v = new Vector2(400, 70);
                break;

            case "monkey_2":
                v = new Vector2(150, 50);
                break;
            case "monkey_3":
                v = new Vector2(400, 80);
                break;
            case "monkey_4":
                v = new Vector2(400, 70);
                break;
        }

        return v;
    }

    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Local offset of the shadow under the animal; unlisted keys use (0, 20, 0), and leopard sets
    /// that same value.
    /// </summary>
    Vector3 getShadowPos()
    {
        Vector3 v = new Vector3(0, 20, 0);

        switch (prefab)
        {
            case "tiger":
                v = new Vector3(0, 9, 0);
                break;

            case "bruin":
                v = new Vector3(0, 9, 0);
                break;

            case "cow":
                v = new Vector3(0, 9, 0);
                break;

            case "horse":
                v = new Vector3(0, 100, 0);
                break;           

            case "leopard":
                v = new Vector3(0, 20, 0);
                break;

            case "owl":
                v = new Vector3(0, 15, 0);
                break;

            case "pig":
                v = new Vector3(0, 9, 0);
                break;

            case "pigeon":
                v = new Vector3(0, 23, 0);
                break;

            case "dog":
                v = new Vector3(-13, 50, 0);
                break;

            case "fox":
                v = new Vector3(0, 68, 0);
                break;

            case "rabbit":
                v = new Vector3(2, 26, 0);
                break;

            case "goose":
                v = new Vector3(0, 17, 0);
                break;
        }

        return v;
    }


    /// <summary>
    /// Disables the collider made by setBox, so setBox must have run first.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }
    private BoxCollider2D mBox { get; set; }

    /// <summary>
    /// Adds a BoxCollider2D whose offset lifts the box above the pivot; dog, for example, gets a
    /// 200 by 400 box centred 250 units up. Each call adds another collider, and mBox keeps only
    /// the newest one.
    /// </summary>
    void setBox()
    {
        mBox = gameObject.AddComponent<BoxCollider2D>();
        Vector2 v2 = new Vector2(0, 20);
        Vector2 v3 = new Vector2(0, 20);

        switch (prefab)
        {
            case "cat":
                v2 = new Vector2(0, 365);
                v3 = new Vector2(400, 650);
                break;

            case "bruin":
                v2 = new Vector2(0, 84);
                v3 = new Vector2(100, 154);
                break;

            case "bird":
                v2 = new Vector2(0, 814);
                v3 = new Vector2(1001, 1477);
                break;

            case "horse":
                v2 = new Vector2(0, 340);
                v3 = new Vector2(374, 510);
                break;

            case "pig":
                v2 = new Vector2(0, 80);
                v3 = new Vector2(100, 150);
                break;

            case "duck":
                v2 = new Vector2(0, 267);
                v3 = new Vector2(267, 455);
                break;

            case "pigeon":
                v2 = new Vector2(0, 83);
                v3 = new Vector2(100, 150);
                break;

            case "dog":
                v2 = new Vector2(0, 250);
                v3 = new Vector2(200, 400);
                break;

            case "fox":
                v2 = new Vector2(0, 814);
                v3 = new Vector2(1000, 1476);
                break;

            case "rabbit":
                v2 = new Vector2(0, 570);
                v3 = new Vector2(350, 1000);
                break;

            case "goose":
                v2 = new Vector2(0, 96);
                v3 = new Vector2(100, 150);
                break;


            case "bee":
                v2 = new Vector2(0, 300);
                v3 = new Vector2(400, 300);
                break;

            case "deer":
                v2 = new Vector2(0, 260);
                v3 = new Vector2(200, 440);
                break;

            case "giraffe":
                v2 = new Vector2(0, 250);
                v3 = new Vector2(200, 450);
                break;

            case "elephant":
                v2 = new Vector2(0, 250);
                v3 = new Vector2(200, 450);
                break;
        }

        mBox.offset = v2;
        mBox.size = v3;
    }

    /// <summary>
    /// Uniform scale factor per animal, 1 unless listed; deer, giraffe, elephant and dog share 0.5
    /// through stacked case labels.
    /// </summary>
    float getScale()
    {
        float f = 1;
        switch (prefab)
        {
            case "cat":
                f = 0.3f;
                break;

            case "rabbit":
                f = 0.25f;
                break;

            case "deer":
            case "giraffe":
            case "elephant":
            case "dog":
                f = 0.5f;
                break;
        }
        return f;
    }

    string getRunAction()
    {
        string ss = "animation";
        switch (prefab)
        {
            case "cat":
                ss = "animation";
                break;

            case "dog":
                ss = "Walk";
                break;

            case "rabbit":
                ss = "Walk";
                break;

            case "deer":
                ss = "Go";
                break;


            case "giraffe":
                ss = "animation";
                break;

            case "elephant":
                ss = "Go";
                break;
        }
        return ss;
    }

    /// <summary>
    /// Alternate idle animation name per animal; deer, giraffe and elephant use Idle_random with no
    /// number.
    /// </summary>
    string getRandom2()
    {
        string ss = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                ss = "Idle_random2";
                break;

            case "dog":
                ss = "Idle_random2";
                break;

            case "rabbit":
                ss = "Idle_random2";
                break;

            case "deer":
                ss = "Idle_random";
                break;


            case "giraffe":
                ss = "Idle_random";
                break;

            case "elephant":
                ss = "Idle_random";
                break;
        }
        return ss;
    }

    /// <summary>
    /// The callback goes into the same moveEndCall that moToEnd uses, so whichever method was
    /// called last decides what fires at the end.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }

    /// <summary>
    /// Plays a two-leg shrinking walk. The first leg goes from roadPoss[0] to the fixed point
    /// (-105, -96) while the scale drops from 0.35 to 0.15. The second goes on to roadPoss[1] while
    /// the scale drops to zero. The list therefore needs at least two points, and the animal ends
    /// invisible.
    /// </summary>
    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105, -96, 0);
        Vector3 pos2 = roadPoss[1];

        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;

        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();

        // i advances by 0.02 per step, giving about 50 steps of at least 0.01 s each. Because i
        // stays below 1 the lerp never reaches its end value, which is why position and scale are
        // snapped after the loop.
        for (float i = 0;i<1;i+=0.02f)
        {
            // The first step puts the animal exactly at pos1, whatever its position was before the
            // call.
            transform.localPosition = Vector3.Lerp(pos1, posstamp, i);
            transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        };
       
        transform.localPosition = posstamp;
        transform.localScale = endScale;

        startScale = endScale;
        endScale = Vector3.one * 0;

        PullingRadishCtr.mTransform.PlayWalkSound();

        for (float i = 0; i < 1; i += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(posstamp, pos2, i);
            transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        };

        transform.localScale = endScale;
        transform.localPosition = pos2;

        // Idle starts before the callback runs, so any animation the callback plays replaces it.
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
            moveEndCall();
    }

    /// <summary>
    /// Shared by TIntoHouse and TGoToNextNodle. continueMove does not touch it, so a resumed path
    /// still fires the callback given to moToEnd.
    /// </summary>
    private System.Action moveEndCall { get; set; }

    private List<Vector3> mRroadPoss { get; set; }


    /// <summary>
    /// Restarts the walk from the first point: it stops any running path coroutine, resets
    /// currIndex to 0 and replaces the speed, path and callback. Stopping by name works because
    /// TGoToNextNodle is started by its string name everywhere in this class.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null, float _speed = 5)
    {
        StopCoroutine("TGoToNextNodle");
        currIndex = 0;
        speedcurr = _speed;
        moveEndCall = _moveEndCall;
        mRroadPoss = roadPoss;
        StartCoroutine("TGoToNextNodle");
    }
    /// <summary>
    /// While walking, currIndex sits one below the point being approached, so this increment makes
    /// continueMove resume toward that same point. For example, when heading to point 3, currIndex
    /// is 2; stopMove makes it 3 and the restarted loop begins at i = 3.
    /// </summary>
    public void stopMove()
    {
        currIndex++;
        StopCoroutine("TGoToNextNodle");
    }

    /// <summary>
    /// Restarts the path from currIndex, keeping the speed, path and callback, and starts from
    /// wherever the animal stands now.
    /// </summary>
    public void continueMove()
    {
        StartCoroutine("TGoToNextNodle");
    }

    IEnumerator TGoToNextNodle()
    {
        List<Vector3> roadPoss = mRroadPoss;
        PlayWalk();
        for (int i = currIndex; i < roadPoss.Count; i++)
        {
            // While moving toward roadPoss[i], currIndex is i - 1 (so -1 on the first leg);
            // stopMove depends on this.
            currIndex = i - 1;
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];
            while (true)
            {
                // Moves a fixed speedcurr units toward the target per step. WaitForSeconds(0.01f)
                // normally lasts one frame at common frame rates, so the pace follows the frame
                // rate.
                transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
                // Stops once the remaining distance is below speedcurr, without snapping to the
                // point. With speed 5 and 12 units to go, one step leaves 7 and the walk
                // continues; the next leaves 2, so the leg ends 2 units short and the next leg
                // starts from there.
                if (speedcurr > Vector3.Distance(transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
            // Marks arrival at point i; the next iteration sets currIndex to i again as i - 1 of
            // its new target.
            currIndex = i;
        }
        PlayIdle();
       yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
            moveEndCall();
    }

    /// <summary>
    /// Does the same as PlayWalk: it reads the walk name from spine_name and replaces the tracks
    /// only when the skeleton has that animation.
    /// </summary>
    public void playceWalk()
    {
        string aniname = spine_name[5];//walk
        Spine.Animation aniWATIMER = mSpine.AnimationState.Data.skeletonData.FindAnimation(aniname);
        if (aniWATIMER != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry e0 = mSpine.AnimationState.SetAnimation(1, aniname, true);
        }
    }

    /// <summary>
    /// Position within mRroadPoss used to resume a paused path; see stopMove.
    /// </summary>
    int currIndex;
    /// <summary>
    /// Children are looked up only while mSpine is null, so once a child named spine has been
    /// found, later calls only update prefab and the shadow. spine_b and spine_c_color0 to 2 start
    /// hidden, while spine_z and spine keep their active state.
    /// </summary>
    public void setData(string _prefab, bool isShadow = false)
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
            if (null != gameObject.transform.Find("spine"))
            {
                mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
            }
        }
        // Set before showShadow so the shadow size and offset match this animal.
        prefab = _prefab;
        if (isShadow)
            showShadow();
    }

    /// <summary>
    /// Fixes the end scale at 0.6 and applies it at once.
    /// </summary>
    void setScale()
    {
        MEndScale = Vector3.one * 0.6f;
        transform.localScale = MEndScale;
    }

    /// <summary>
    /// Makes the back skeleton live, so mSpineb must exist. giftIndex 1 plays Go_2 and any other
    /// value plays Go_1, looped on track 1. Colour variants 1 and 2 are not hidden here.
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
        string s = "Go_1";
        if (1 == giftIndex)
            s = "Go_2";
        Spine.Animation aniFace = mSpine.AnimationState.Data.skeletonData.FindAnimation(s);
        if (aniFace != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry ee = mSpine.AnimationState.SetAnimation(1, s, true);
        }
    }

    /// <summary>
    /// Switches to the front skeleton, which must exist. It is activated at x = 10000 and starts
    /// idling there, and TDelayShowZ moves it back 0.02 s later.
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
    /// Until this runs, the variant shown before stays visible, because showZheng does not hide it.
    /// This step moves the front skeleton to the origin, hides the others and restarts idle.
    /// </summary>
    IEnumerator TDelayShowZ()
    {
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
        PlayIdle();
    }

    /// <summary>
    /// Shows side colour variant 0, 1 or 2, which must exist. Any other index leaves mSpine
    /// unchanged, so the line after the branch reactivates the skeleton that was just hidden.
    /// </summary>
    public void showce(int index)
    {
        if (null != mSpine)
            mSpine.gameObject.active = false;
        if (0 == index)
            mSpine = mSpinec;
        else if (1 == index)
            mSpine = mSpinec1;
        else if (2 == index)
            mSpine = mSpinec2;
        mSpine.gameObject.active = true;
        if (null != mSpinez)
            mSpinez.gameObject.active = false;
        if (null != mSpineb)
            mSpineb.gameObject.active = false;
    }

    /// <summary>
    /// Animation names indexed by role. Every slot stays null until SetSpineName runs, and slots 8
    /// and 9 are never filled.
    /// </summary>
    string[] spine_name = new string[12];
    /// <summary>
    /// Must run before the Play methods and playceWalk, because they read their animation names
    /// from spine_name.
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
    /// Plays the clip literally named animation, looped, if the skeleton has one; it does not use
    /// spine_name.
    /// </summary>
    public void PlayAnimation()
    {
        Spine.Animation aniFace = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
        if (aniFace != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry ee = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }
    }

    /// <summary>
    /// Open_mouth loops, and after its first cycle the Complete handler switches to Eat, which
    /// gives an open mouth, eat, idle chain.
    /// </summary>
    public void playOpenMouth()
    {
        Spine.Animation aniFace = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[11]);
        if (aniFace != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry ee = mSpine.AnimationState.SetAnimation(1, spine_name[11], true);
            ee.Complete += callbackplayOpenMouth;
        }
    }
    private void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playEat();
    }

    /// <summary>
    /// Eat loops until its first completion, where callbackplayEat returns to idle.
    /// </summary>
    public void playEat()
    {
        Spine.Animation aniFace = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[10]);
        if (aniFace != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry ee = mSpine.AnimationState.SetAnimation(1, spine_name[10], true);
            ee.Complete += callbackplayEat;
        }
    }
    private void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    /// <summary>
    /// Like the other Play methods, this clears every track before setting track 1, so the latest
    /// call replaces whatever was playing.
    /// </summary>
    public void PlayWalk()
    {
        Spine.Animation aniWATIMER = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);
        if (aniWATIMER != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry e0 = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
        }
    }

    /// <summary>
    /// Succeed loops; callbackIdleSuc returns to idle after its second completion.
    /// </summary>
    public void PlaySuc()
    {
        Spine.Animation aniSuc = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (aniSuc != null)
        {
            mSpine.AnimationState.ClearTracks();

            TrackEntry e0 = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            e0.Complete += callbackIdleSuc;
        }
    }

    public void PlayErr()
    {
        Spine.Animation aniErr = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (aniErr != null)
        {
            mSpine.AnimationState.ClearTracks();

            TrackEntry e0 = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            e0.Complete += callbackIdleErr;
        }
    }

    /// <summary>
    /// Idle loops, and callbackIdle0 counts its completions to insert a random idle variant.
    /// </summary>
    public void PlayIdle()
    {
        Spine.Animation aniWATIMER = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
        if (aniWATIMER != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry e0 = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
            e0.Complete += callbackIdle0;
        }
    }

    /// <summary>
    /// The first completion is ignored. At the second, an even or odd draw from 0 to 999 picks
    /// Idle_random1 or Idle_random2 with roughly even odds. If the skeleton lacks the picked name,
    /// idle restarts instead, which resets the count so the choice comes round again two cycles
    /// later.
    /// </summary>
    private void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string ss = string.Empty;
            if (Random.Range(0, 1000) % 2 == 0)
            {
                ss = spine_name[1];
                Spine.Animation aniWATIMER1 = mSpine.AnimationState.Data.skeletonData.FindAnimation(ss);
                if (aniWATIMER1 != null)
                {
                    // The variant is set to loop, but callbackIdle1 returns to idle at its first
                    // completion; callbackIdle2 does the same for the other branch.
                    TrackEntry e1 = mSpine.AnimationState.SetAnimation(1, ss, true);
                    e1.Complete += callbackIdle1;
                    return;
                }
            }
            else
            {
                ss = spine_name[2];
                Spine.Animation aniWATIMER2 = mSpine.AnimationState.Data.skeletonData.FindAnimation(ss);
                if (aniWATIMER2 != null)
                {
                    TrackEntry e2 = mSpine.AnimationState.SetAnimation(1, ss, true);
                    e2.Complete += callbackIdle2;
                    return;
                }

            }
            PlayIdle();
        }
    }

    private void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    private void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    /// <summary>
    /// After Succeed completes twice, this returns to idle and, only for monkey_2, resumes the
    /// paused path through continueMove.
    /// </summary>
    private void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            PlayIdle();
            if (prefab == "monkey_2")
            {
                continueMove();
            }
        }
    }

    /// <summary>
    /// Same as callbackIdleSuc, but for the Defeated animation started by PlayErr.
    /// </summary>
    private void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            PlayIdle();
            if (prefab == "monkey_2")
            {
                continueMove();
            }
        }
    }
}
