/*
 * Drives a Spine character on a UGUI canvas, along with the box it carries. setData finds the
 * child SkeletonGraphic objects and, when asked, binds a bone whose world position LateUpdate
 * copies each frame onto a lid image and a goods container. SetSpineName must fill the
 * animation-name table before any Play method runs, because each one looks names up by fixed
 * index. Play methods clear the tracks, start a looping animation on track 1 and chain the next
 * state from Complete callbacks, ending in the idle cycle. Walking coroutines share currIndex,
 * speedcurr and moveEndCall with moToEnd, stopMove and continueMove.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CuboidIsMeSpine : MonoBehaviour {

    /// <summary>
    /// Key for the per-character switches that pick shadow, collider, scale and action values; keys
    /// not listed fall back to each switch's default.
    /// </summary>
    public string prefab = string.Empty;

    /// <summary>
    /// Converts bone world coordinates to UI units in LateUpdate. For example, a bone at (1, 2)
    /// puts the lid at (80, 160) + (-2.5, -4) = (77.5, 156).
    /// </summary>
    public float scale = 80;
    public Vector3 offsetPack = new Vector3(-2.5f, -4, 0);
    public Vector3 offsetgoodContain = new Vector3(22f, -117f, 0);
    /// <summary>
    /// Extra rotation in degrees, added to the bone's rotation for both the lid and the goods
    /// container.
    /// </summary>
    public float angle;

    public static CuboidIsMeSpine gSelect { get; set; }

    /// <summary>
    /// Only mSpine is driven by the Play methods; setData looks up the other skeletons and hides
    /// the spine_b and spine_c variants.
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

    public int mNum { get; set; }

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// Set only when setData is called with isGetBone and finds "bone3"; while it is null,
    /// LateUpdate does nothing.
    /// </summary>
    Bone bone { get; set; }
    /// <summary>
    /// Clearing this leaves the lid and goods container at their last placed position while the
    /// bone keeps animating.
    /// </summary>
    public bool isbone = true;
    /// <summary>
    /// boxtop and goodsRect are created in the same setData branch that keeps a non-null bone, so
    /// both exist whenever this block runs.
    /// </summary>
    void LateUpdate()
    {
        if (bone != null)
        {
            Vector3 vec = new Vector3(bone.WorldX, bone.WorldY, 0);
            if (isbone)
            {
                boxtop.rectTransform.anchoredPosition3D = vec * scale + offsetPack;
                boxtop.rectTransform.localEulerAngles = new Vector3(0, 0, bone.Rotation + angle);
                goodsRect.anchoredPosition3D = vec * scale + offsetgoodContain;
                goodsRect.localEulerAngles = new Vector3(0, 0, bone.Rotation + angle);
            }
        }
    }


    public void setDefPos(Vector3 _pos)
    {
        mDefPos = _pos;
    }

    public void moveToDefPos()
    {
        this.transform.localPosition = mDefPos;
    }

    Image shadow { get; set; }

    /// <summary>
    /// The shadow image is created on first use and re-enabled afterwards. SetAsFirstSibling places
    /// it before the spine children so it draws beneath them.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "animalseesaw_sprite", "shadow_40");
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
    /// Default size is 570x80. "bee" has an empty case, so it keeps the default, as does any prefab
    /// not listed.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 pos = new Vector2(570, 80);
        switch (prefab)
        {
            case "bird":
                pos = new Vector2(839, 253);
                break;
            case "cat":
                pos = new Vector2(1100, 378);
                break;
            case "dog":
                pos = new Vector2(200, 80);
                break;
            case "bee":
                break;
            case "duck":
                pos = new Vector2(290, 80);
                break;
            case "fox":
                pos = new Vector2(869, 328);
                break;
            case "horse":
                pos = new Vector2(311, 118);
                break;
            case "bruin":
                pos = new Vector2(100, 48);
                break;
            case "goose":
                pos = new Vector2(115, 50);
                break;
            case "pig":
                pos = new Vector2(100, 55);
                break;
            case "pigeon":
                pos = new Vector2(90, 50);
                break;
            case "rabbit":
                pos = new Vector2(60, 26);
                break;
            case "swallow":
                pos = new Vector2(290, 80);
                break;
            case "monkey_1":
                pos = new Vector2(400, 70);
                break;
            case "monkey_2":
                pos = new Vector2(150, 50);
                break;
            case "monkey_3":
                pos = new Vector2(400, 80);
                break;
            case "monkey_4":
                pos = new Vector2(400, 70);
                break;
            case "hen":
                pos = new Vector2(120, 40);
                break;
            case "click":
                pos = new Vector2(60, 40);
                break;

        }
        return pos;
    }


    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Default offset is (0, 20). The "leopard" case sets that same value explicitly.
    /// </summary>
    Vector3 getShadowPos()
    {
        Vector3 pos = new Vector3(0, 20, 0);

        switch (prefab)
        {
            case "tiger":
                pos = new Vector3(0, 9f, 0);
                break;
            case "bruin":
                pos = new Vector3(0, 9f, 0);
                break;
            case "cow":
                pos = new Vector3(0, 9f, 0);
                break;
            case "horse":
                pos = new Vector3(0f, 100f, 0);
                break;
            case "leopard":
                pos = new Vector3(0, 20f, 0);
                break;
            case "owl":
                pos = new Vector3(0, 15f, 0);
                break;
            case "pig":
                pos = new Vector3(0, 9, 0);
                break;
            case "pigeon":
                pos = new Vector3(0, 23f, 0);
                break;
            case "dog":
                pos = new Vector3(-13f, 57f, 0);
                break;
            case "fox":
                pos = new Vector3(0f, 68f, 0);
                break;
            case "rabbit":
                pos = new Vector3(2, 26f, 0);
                break;
            case "goose":
                pos = new Vector3(0, 17f, 0);
                break;
        }

        return pos;

    }

    /// <summary>
    /// setBox must have run first; unlike openBox, this does not check mBox for null.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }

    public void openBox()
    {
        if (null != mBox)
        {
            mBox.enabled = true;
        }
    }

    BoxCollider2D mBox { get; set; }

    /// <summary>
    /// Call once per object: each call adds another BoxCollider2D, and mBox refers only to the
    /// newest one.
    /// </summary>
    public void setBox()
    {
        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        // Offsets lift the collider above the pivot. For "cuboid", a 417x370 box centred 200 units
        // up spans y from 15 to 385.
        Vector2 offset = new Vector2(0, 20);
        Vector2 size = new Vector2(100, 100);
        switch (prefab)
        {
            case "cat":
                offset = new Vector2(0, 365f);
                size = new Vector2(400, 650);
                break;
            case "bruin":
                offset = new Vector2(0, 84f);
                size = new Vector2(100, 154);
                break;
            case "bird":
                offset = new Vector2(0, 814f);
                size = new Vector2(1001, 1477);
                break;
            case "horse":
                offset = new Vector2(0, 340f);
                size = new Vector2(374, 510);
                break;
            case "pig":
                offset = new Vector2(0, 80f);
                size = new Vector2(100, 150);
                break;
            case "duck":
                offset = new Vector2(0, 267f);
                size = new Vector2(267, 455);
                break;
            case "pigeon":
                offset = new Vector2(0, 83f);
                size = new Vector2(100, 150);
                break;
            case "dog":
                offset = new Vector2(0, 250f);
                size = new Vector2(200, 400);
                break;
            case "fox":
                offset = new Vector2(0, 814f);
                size = new Vector2(1000, 1476);
                break;
            case "rabbit":
                offset = new Vector2(0, 570f);
                size = new Vector2(350, 1000);
                break;
            case "goose":
                offset = new Vector2(0, 96f);
                size = new Vector2(100, 150);
                break;
            case "bee":
                offset = new Vector2(0, 300f);
                size = new Vector2(400, 300);
                break;
            case "deer":
                offset = new Vector2(0, 260f);
                size = new Vector2(200, 440);
                break;
            case "giraffe":
                offset = new Vector2(0, 250f);
                size = new Vector2(200, 450);
                break;
            case "elephant":
                offset = new Vector2(0, 250f);
                size = new Vector2(200, 450);
                break;
            case "hen":
                offset = new Vector2(0, 100f);
                size = new Vector2(160, 175);
                break;
            case "click":
                offset = new Vector2(0, 50f);
                size = new Vector2(100, 100);
                break;
            case "cuboid":
                offset = new Vector2(0, 200f);
                size = new Vector2(417, 370);
                break;
        }
        mBox.offset = offset;
        mBox.size = size;
    }

    /// <summary>
    /// Per-prefab scale factor; prefabs not listed get 1.
    /// </summary>
    float getScale()
    {
        float scale = 1;
        switch (prefab)
        {
            case "cat":
                scale = 0.3f;
                break;
            case "rabbit":
                scale = 0.25f;
                break;
            case "deer":
            case "giraffe":
            case "elephant":
            case "dog":
                scale = 0.5f;
                break;
        }

        return scale;
    }

    /// <summary>
    /// Name of the walking animation for the prefab; the default is "animation".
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
    /// Name of the alternate idle animation for the prefab; the default is "Idle_random1".
    /// </summary>
    string getRandom2()
    {
        string ran = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                ran = "Idle_random2";
                break;
            case "dog":
                ran = "Idle_random2";
                break;
            case "rabbit":
                ran = "Idle_random2";
                break;
            case "deer":
                ran = "Idle_random";
                break;
            case "giraffe":
                ran = "Idle_random";
                break;
            case "elephant":
                ran = "Idle_random";
                break;
        }
        return ran;
    }

    /// <summary>
    /// roadPoss needs at least two entries: index 0 is the start and index 1 is the end. The
    /// coroutine is started by name, so StopCoroutine with the same string can stop it.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }
    /// <summary>
    /// Walks two legs. The first goes from roadPoss[0] to the fixed point (-105, -96) while
    /// shrinking from 0.35 to 0.15. The second goes on to roadPoss[1] while shrinking to 0. Each
    /// leg takes 50 steps of 0.02 with at least 0.01 s per step, and the footstep sound comes from
    /// PullingRadishCtr.mTransform.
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
        for (float i = 0; i < 1; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(pos1, posstamp, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops at about i = 0.98, so position and scale are snapped to the exact leg
        // end.
        this.transform.localPosition = posstamp;
        this.transform.localScale = endScale;
        startScale = endScale;
        endScale = Vector3.one * 0;
        PullingRadishCtr.mTransform.PlayWalkSound();
        for (float i = 0; i < 1; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(posstamp, pos2, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localScale = endScale;
        this.transform.localPosition = pos2;
        // Switches to idle and waits one short step before the optional callback runs.
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }

    /// <summary>
    /// Shared by IntoHouse and moToEnd; whichever was called last decides the callback.
    /// </summary>
    Action moveEndCall { get; set; }

    List<Vector3> mRroadPoss { get; set; }

    /// <summary>
    /// Stops any walk already running, restarts from the first point, and stores the speed
    /// (distance per step) and the path.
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
    /// Distance moved per step. With speed 5 and 23 units to go, the distances left are 18, 13, 8
    /// and then 3. Since 5 &gt; 3, the segment ends 3 units short, and the next segment starts from
    /// there.
    /// </summary>
    float speedcurr = 5;

    /// <summary>
    /// While a segment i is running, currIndex holds i - 1, so this increment points it back at
    /// that segment, and continueMove resumes it from the current position. If the walk is stopped
    /// during the final wait, currIndex becomes Count, so resuming only plays idle and fires the
    /// callback.
    /// </summary>
    public void stopMove()
    {
        currIndex++;
        StopCoroutine("TGoToNextNodle");
    }

    public void continueMove()
    {
        // Resuming restarts the coroutine from the top, so the walk animation is set again.
        StartCoroutine("TGoToNextNodle");
    }

    int currIndex = 0;
    IEnumerator TGoToNextNodle()
    {
        List<Vector3> roadPoss = mRroadPoss;
        PlayWalk();
        // Each segment heads for roadPoss[i] from wherever the object currently is, not from the
        // previous point.
        for (int i = currIndex; i < roadPoss.Count; i++)
        {
            Vector3 startPos = this.transform.localPosition;
            currIndex = i - 1;
            Vector3 endPos = roadPoss[i];
            CuboidIsMeCtr.mTransform.playWalkSound();
            while (true)
            {
                // Every step has the same length in the direction of the target, whatever distance
                // remains.
                this.transform.localPosition += (endPos - this.transform.localPosition).normalized * speedcurr;
                if (speedcurr > Vector3.Distance(this.transform.localPosition, endPos))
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

    Image boxtop { get; set; }

    /// <summary>
    /// Child lookups run while mSpine is null, so they are skipped once a "spine" child has been
    /// found. isGetBone needs mSpine to be set, because the bone is searched in its skeleton.
    /// </summary>
    public void setData(string _prefab, bool isGetBone = false)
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
        if (isGetBone)
        {
            bone = mSpine.Skeleton.FindBone("bone3");
            if (bone != null)
            {

                // The container is created before the lid image, so the lid is the later sibling
                // and draws over the goods inside it.
                goodsContain = UguiMaker.newGameObject("goodsContain", this.transform);
                goodsRect = goodsContain.GetComponent<RectTransform>();
                // The lid sprite name ends with the suffix from ApkInfo.GetTipsLastName().
                boxtop = UguiMaker.newImage("boxtop", this.transform, "cuboidisme_sprite", "boxtop" + ApkInfo.GetTipsLastName());
                boxtop.transform.localScale = Vector3.one * 0.55f;
            }

        }
    }

    /// <summary>
    /// Flies the shape to the fixed point (-380, 55) in ten steps, then hands it to the goods
    /// container. The slot is chosen before reparenting: the first shape goes to (-57, 144), the
    /// second to (-32, 144), each 25 units further right. Setting parent keeps the world position,
    /// so TIntoBox starts from where the shape already is.
    /// </summary>
    IEnumerator TMovetoCat(CuboidIsMeShape _shape)
    {
        Vector3 pos1 = _shape.transform.localPosition;
        Vector3 pos2 = new Vector3(-380, 55, 0);
        for (float i = 0; i < 1; i += 0.1f)
        {
            _shape.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        _shape.transform.localPosition = pos2;
        int child = goodsContain.transform.childCount;
        Vector3 pos = startPos + new Vector3(child * 25, 0, 0);
        _shape.transform.parent = goodsContain.transform;
        StartCoroutine(TIntoBox(_shape, pos));
    }

    RectTransform goodsRect { get; set; }
    GameObject goodsContain { get; set; }

    /// <summary>
    /// The shape's collider is disabled before it moves so it cannot be hit in flight. goodsContain
    /// must exist, which needs setData with isGetBone and a found bone.
    /// </summary>
    public void addShape(CuboidIsMeShape _shape)
    {
        _shape.closeBox();
        StartCoroutine(TMovetoCat(_shape));
    }
    IEnumerator TIntoBox(CuboidIsMeShape _shape, Vector3 _endPos)
    {
        // The shape shrinks to 0.3 at once, then slides in ten steps to its slot in the
        // container's local space.
        _shape.transform.localScale = Vector3.one * 0.3f;
        Vector3 pos1 = _shape.transform.localPosition;
        for (float i = 0; i < 1; i += 0.1f)
        {
            _shape.transform.localPosition = Vector3.Lerp(pos1, _endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        _shape.transform.localPosition = _endPos;
    }

    /// <summary>
    /// Indexes used by the Play methods: 0 idle, 1 and 2 random idle (both "Idle_random1"), 3
    /// success, 4 failure, 5 walk, 6 opening, 7 closing and 8 open loop. Slots 9 to 11 are never
    /// filled.
    /// </summary>
    string[] spine_name = new string[12];

    Vector3 startPos = new Vector3(-57, 144, 0);

    /// <summary>
    /// Must run before any Play method, since each one looks its animation name up here.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random1";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "Go";
        spine_name[6] = "Idle_transformation";
        spine_name[7] = "transformation_Idle";
        spine_name[8] = "transformation";
    }

    bool isopen = false;
    /// <summary>
    /// The box sound is played only in the close branch, because PlayIdleToTransformation plays it
    /// itself; each toggle therefore plays the sound once.
    /// </summary>
    public void stateCtr()
    {
        isopen = !isopen;
        if (isopen)
        {
            PlayIdleToTransformation();
        }
        else
        {
            CuboidIsMeCtr.mTransform.playOpenOrCloseBox();
            PlayTransformationToIdle();
        }
    }

    /// <summary>
    /// Loops the open state with no Complete handler, so it holds until another Play call replaces
    /// it.
    /// </summary>
    public void PlayTransformation()
    {
        int index = 8;
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[index]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[8], true);
        }
    }

    /// <summary>
    /// On the first completion, this starts the closing animation.
    /// </summary>
    void callbackfinish(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayTransformationToIdle();
        }
    }

    /// <summary>
    /// Plays the opening animation (index 6). The first completion switches to the looping open
    /// state (index 8).
    /// </summary>
    public void PlayIdleToTransformation()
    {
        CuboidIsMeCtr.mTransform.playOpenOrCloseBox();
        isopen = true;
        int index = 6;
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[index]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[index], true);
            // The animation loops, so Complete fires on every loop; the handler acts only when
            // loopCount is 1.
            trackEntry.Complete += callbackTransformation;
        }
    }

    void callbackTransformation(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayTransformation();
        }
    }

    /// <summary>
    /// Plays the closing animation (index 7), then returns to idle on its first completion.
    /// </summary>
    public void PlayTransformationToIdle()
    {
        isopen = false;
        int index = 7;
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[index]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[7], true);
            trackEntry.Complete += callbackclose;
        }
    }

    void callbackclose(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }
    #region 新功能

    /// <summary>
    /// Sets no Complete handler, so the walk loops until another Play call or PlayIdle at the end
    /// of a path.
    /// </summary>
    public void PlayWalk()
    {
        int index = 5;
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[index]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[index], true);
        }
    }
    /// <summary>
    /// Plays the success animation, then returns to idle after its first completion. PlayErr does
    /// the same with the failure animation.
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
    /// Each call clears the tracks and restarts idle. callbackIdle0 swaps in a random idle after
    /// the second completion.
    /// </summary>
    public void PlayIdle()
    {
        var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
            trackEntry.Complete += callbackIdle0;
        }
    }

    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string idle = string.Empty;
            // An even or odd roll gives about a one-in-two choice. Both slots currently name the
            // same animation.
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                idle = spine_name[1];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(idle);
                if (animation != null)
                {
                    // The animation is set without ClearTracks, replacing idle on track 1, and the
                    // handler returns to idle afterwards.
                    TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, idle, true);
                    trackEntry.Complete += callbackIdle1;
                    return;
                }
            }
            else
            {
                idle = spine_name[2];
                var animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(idle);
                if (animation != null)
                {
                    TrackEntry trackEntry = mSpine.AnimationState.SetAnimation(1, idle, true);
                    trackEntry.Complete += callbackIdle2;
                    return;
                }
            }
            // This is reached only when the chosen animation is missing; idle then restarts, and
            // its loop count starts over.
            PlayIdle();
        }
    }
    /// <summary>
    /// There is no loopCount check, so the first completion of the random idle returns to PlayIdle.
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

    #endregion
}
