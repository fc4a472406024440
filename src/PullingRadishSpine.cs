/*
 * Controls one character in a radish-pulling game that is drawn with Spine UI skeletons. setData
 * finds the front, back and side skeletons, or a single combined one, sets the scale, and on level
 * 1 adds a foot shadow, a pack sprite with a number badge and a container for collected radishes.
 * mSpine holds the skeleton in use, and the Play methods look up animation names from spine_name
 * on it, so SetSpineName has to fill that array before anything is played. Coroutines walk the
 * character along road points or into a house and then call the stored moveEndCall. LateUpdate
 * keeps the pack and the radish container on the bone named bang.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class PullingRadishSpine : MonoBehaviour
{
    #region 动画播放配置
    public static PullingRadishSpine gSelect { get; set; }


    public SkeletonGraphic mSpine { get; set; }//总spine
    public SkeletonGraphic mSpinez { get; set; }//正面
    public SkeletonGraphic mSpineb { get; set; }//背面
    public SkeletonGraphic mSpinec { get; set; }//侧面
    public RectTransform mrtran { get; set; }
    /// <summary>
    /// Written by setScale: 0.35 by default, 0.8 on level 2.
    /// </summary>
    public Vector3 MEndScale { get; set; }
    public int mID { get; set; }

    /// <summary>
    /// Animal key read by the shadow, collider, scale and animation-name switches; setData
    /// overwrites it, and a key not listed in a switch gets that switch's default.
    /// </summary>
    public string prefab = string.Empty;

    /// <summary>
    /// Converts the bone's world coordinates into anchored UI positions; e.g. a bone at (1.2, 0.5)
    /// with offsetPack (-4, 111) puts the pack at (116, 161).
    /// </summary>
    public float scale = 100f;

    /// <summary>
    /// Added to the negated bone rotation to give the pack's z angle; a bone rotated 30 degrees
    /// gives 150.
    /// </summary>
    public float angle = 180;

    public Vector3 offsetPack = new Vector3(-4, 111, 0);

    public Vector3 offsetluobo = new Vector3(5, -80, 0);

    /// <summary>
    /// When false, LateUpdate stops moving the pack and radishes even though the bone is set.
    /// </summary>
    public bool isbone = true;

    /// <summary>
    /// Indexed by the enum below; its 12 slots match the enum's 12 members and are filled by
    /// isHasFace.
    /// </summary>
    private string[] spine_name = new string[12];
    /// <summary>
    /// This nested enum hides Spine.AnimationState inside the class, which is why the callbacks
    /// spell out Spine.AnimationState in full.
    /// </summary>
    enum AnimationState { idle, idle_random1, idle_random2, succeed, defeated, go, pat, pat2, game, run, eat, open_mouth }


    private Vector3 mDefPos { get; set; }
    private void Start() { }


    // 获取骨骼  
    Bone bone { get; set; }


    /// <summary>
    /// bone, packTop and luoborect are all assigned in setData's level-1 branch, so a non-null bone
    /// means both targets exist. The pack and the radish container share the same bone point but
    /// use separate offsets.
    /// </summary>
    void LateUpdate()
    {
        if (bone != null)
        {
            //设置位置  
            Vector3 pos = new Vector3(bone.WorldX, bone.WorldY, 0f);
            if (isbone)
            {
                packTop.rectTransform.anchoredPosition3D = pos * scale + offsetPack;
                // The pack turns opposite to the bone, offset by angle.
                packTop.transform.localEulerAngles = new Vector3(0, 0, -bone.Rotation + angle);
                luoborect.anchoredPosition3D = pos * scale + offsetluobo;
            }
        }
    }

    public void setResult()
    {
        // Reports prefab and local position to a LearnFLGroup on the parent, so the parent must
        // carry that component.
        transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, transform.localPosition);
    }

    #endregion

    #region 脚底阴影

    Image shadow { get; set; }

    /// <summary>
    /// Creates the shadow once at the prefab's offset, 180x110, and moves it first among the
    /// siblings so it draws beneath the skeletons; later calls only re-enable it.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "pullingradish_sprite",
               "shadow_40", true, LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = new Vector2(180, 110);
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }

    /// <summary>
    /// Per-prefab size table; bee and any key not listed return Vector2.zero.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 size = Vector2.zero;
        switch (prefab)
        {
            case "bird":
                size = new Vector2(839, 253);//size
                break;
            case "cat":
                size = new Vector2(1100, 378);//size
                break;
            case "dog":
                size = new Vector2(290, 80);//size
                break;
            case "bee":
                break;
            case "duck":
                size = new Vector2(290, 80);//size
                break;
            case "fox":
                size = new Vector2(869, 328);//size
                break;
            case "horse":
                size = new Vector2(311, 118);//size
                break;
            case "bruin":
                size = new Vector2(100, 48);//size
                break;
            case "goose":
                size = new Vector2(115, 50);//size
                break;
            case "pig":
                size = new Vector2(100, 55);//size
                break;
            case "pigeon":
                size = new Vector2(90, 50);//size
                break;
            case "rabbit":
                size = new Vector2(60, 26);//size
                break;
            case "swallow":
                size = new Vector2(290, 80);//size
                break;
        }
        return size;
    }

    /// <summary>
    /// Hides the image without destroying it, so showShadow can re-enable the same one.
    /// </summary>
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Default is (0, 20); e.g. horse sits at (0, 100) and dog at (-13, 50). The leopard case
    /// matches the default.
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
                pos = new Vector3(0, 0, 0);
                break;
            case "goose":
                pos = new Vector3(0, 17, 0);
                break;
        }
        return pos;
    }

    #endregion

    #region 点击收回动画周围盒子
    /// <summary>
    /// 禁用点击盒子
    /// </summary>
    public void closeBox()
    {
        // mBox is assigned only by setBox, so setBox must have run first.
        mBox.enabled = false;
    }
    /// <summary>
    /// 点击盒子
    /// </summary>
    BoxCollider2D mBox { get; set; }

    /// <summary>
    /// Adds a new BoxCollider2D on every call, and mBox keeps the newest one. A prefab not listed
    /// gets offset (0, 20) and size (0, 20).
    /// </summary>
    void setBox()
    {
        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        Vector2 offset = new Vector2(0, 20f);
        Vector2 size = new Vector2(0, 20f);
        switch (prefab)
        {
            case "cat":
                offset = new Vector2(0, 365f);
                size = new Vector2(400f, 650f);
                break;
            case "bruin":
                offset = new Vector2(0, 84f);
                size = new Vector2(100f, 154f);
                break;
            case "bird":
                offset = new Vector2(0, 814f);
                size = new Vector2(1001f, 1477f);
                break;
            case "horse":
                offset = new Vector2(0, 340f);
                size = new Vector2(374f, 510f);
                break;
            case "pig":
                offset = new Vector2(0, 80f);
                size = new Vector2(100f, 150f);
                break;
            case "duck":
                offset = new Vector2(0, 267f);
                size = new Vector2(267f, 455f);
                break;
            case "pigeon":
                offset = new Vector2(0, 83f);
                size = new Vector2(100f, 150f);
                break;
            case "dog":
                offset = new Vector2(0, 250f);
                size = new Vector2(200f, 400f);
                break;
            case "fox":
                offset = new Vector2(0, 814f);
                size = new Vector2(1000f, 1476f);
                break;
            case "rabbit":
                offset = new Vector2(0, 570f);
                size = new Vector2(350f, 1000f);
                break;
            case "goose":
                offset = new Vector2(0, 96f);
                size = new Vector2(100f, 150f);
                break;
            case "bee":
                offset = new Vector2(0, 300f);
                size = new Vector2(400f, 300f);
                break;
            case "deer":
                offset = new Vector2(0, 260f);
                size = new Vector2(200f, 440f);
                break;
            case "giraffe":
                offset = new Vector2(0, 250f);
                size = new Vector2(200f, 450f);
                break;
            case "elephant":
                offset = new Vector2(0, 250f);
                size = new Vector2(200f, 450f);
                break;
        }
        mBox.offset = offset;
        mBox.size = size;
    }
    #endregion

    #region 进房子动画

    /// <summary>
    /// cat 0.3, rabbit 0.25, deer, giraffe, elephant and dog 0.5; every other key 1.
    /// </summary>
    float getScale()
    {
        float sp = 1f;

        switch (prefab)
        {
            case "cat":
                sp = 0.3f;
                break;
            case "rabbit":
                sp = 0.25f;
                break;
            case "deer":
            case "giraffe":
            case "elephant":
            case "dog":
                sp = 0.5f;
                break;
        }
        return sp;
    }

    /// <summary>
    /// Default is "animation"; dog and rabbit use Walk, deer and elephant use Go.
    /// </summary>
    string getRunAction()
    {
        string name = "animation";

        switch (prefab)
        {
            case "cat":
                name = "animation";
                break;
            case "dog":
                name = "Walk";
                break;
            case "rabbit":
                name = "Walk";
                break;
            case "deer":
                name = "Go";
                break;
            case "giraffe":
                name = "animation";
                break;
            case "elephant":
                name = "Go";
                break;
        }
        return name;
    }

    /// <summary>
    /// Default is Idle_random1; cat, dog and rabbit use Idle_random2, deer, giraffe and elephant
    /// use Idle_random.
    /// </summary>
    string getRandom2()
    {
        string name = "Idle_random1";

        switch (prefab)
        {
            case "cat":
                name = "Idle_random2";
                break;
            case "dog":
                name = "Idle_random2";
                break;
            case "rabbit":
                name = "Idle_random2";
                break;
            case "deer":
                name = "Idle_random";
                break;
            case "giraffe":
                name = "Idle_random";
                break;
            case "elephant":
                name = "Idle_random";
                break;
        }
        return name;
    }

    /// <summary>
    /// "z", "c" and "b" select the front, side and back skeleton; any other string does nothing.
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
    /// Only roadPoss[0] and roadPoss[1] are read, so the list needs at least two points. Storing
    /// the callback replaces any one left by moToEnd.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }

    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        // The first leg runs from the first point to the fixed waypoint (-105, -96) while
        // shrinking from 0.35 to 0.15. The second leg runs on to the second point while shrinking
        // to zero, so the character vanishes there.
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105, -96, 0);
        Vector3 pos2 = roadPoss[1];

        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;

        PullingRadishCtr.mTransform.PlayWalkSound();//脚步声

        PlayWalk("TIntoHouse");

        // About 50 steps of 0.02 with a 0.01 s wait each, so a leg lasts at least about half a
        // second. Lerp never reaches i = 1, so position and scale are set exactly after the loop.
        for (float i = 0; i < 1f; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(pos1, posstamp, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localPosition = posstamp;
        this.transform.localScale = endScale;

        startScale = endScale;
        endScale = Vector3.one * 0f;

        PullingRadishCtr.mTransform.PlayWalkSound();//脚步声

        for (float i = 0; i < 1f; i += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(posstamp, pos2, i);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localScale = endScale;
        this.transform.localPosition = pos2;

        // Back to the idle loop once the character has reached the end point, before the callback
        // runs.
        PlayIdle();

        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null) moveEndCall();
    }



    Action moveEndCall { get; set; }

    #endregion

    #region 角色一步一步移动

    /// <summary>
    /// 依次到达关卡
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, Action _moveEndCall = null)
    {
        // A running walk is stopped first, so a new path replaces the old one instead of two
        // coroutines writing localPosition.
        StopCoroutine("TGoToNextNodle");
        moveEndCall = _moveEndCall;
        StartCoroutine("TGoToNextNodle", roadPoss);
    }

    IEnumerator TGoToNextNodle(List<Vector3> roadPoss)
    {
        PlayWalk("TGoToNextNodle");

        for (int i = 0; i < roadPoss.Count; i++)
        {
            Vector3 startPos = this.transform.localPosition;
            Vector3 endPos = roadPoss[i];

            // Moves 5 units a step and ends the leg once less than 5 units are left, without
            // snapping. E.g. 12 units away: after one step 7 are left, after the next 2 are left,
            // and 5 > 2 ends the leg 2 units short. If the target equals the position, normalized
            // gives zero and the leg ends at once.
            float speedcurr = 5;
            PullingRadishCtr.mTransform.PlayWalkSound();//脚步声
            do
            {
                this.transform.localPosition += (endPos - this.transform.localPosition).normalized * speedcurr;
                // The check comes before the wait, so the last step of a leg moves straight on to
                // the next target in the same frame.
                if (speedcurr > Vector3.Distance(this.transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            } while (true);
        }

        PlayIdle();

        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null) moveEndCall();
    }

    #endregion

    #region 走动画

    /// <summary>
    /// Switches to the side skeleton and loops Go (slot 5) on track 1; nothing plays if that
    /// skeleton has no such animation.
    /// </summary>
    public void playceWalk()
    {
        showce();
        string name = spine_name[5];
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(name);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, name, true);
        }
    }

    #endregion

    #region 镜子特效
    Image mirr { get; set; }

    /// <summary>
    /// Creates the image at 2.5x scale at (180, 130) and starts the pulse; closeMirr needs this to
    /// have run first.
    /// </summary>
    public void showMirr()
    {
        mirr = UguiMaker.newImage("mirr", this.transform, "pullingradish_sprite",
               "mirr", true, LoadResourcesEnum.Ab);
        mirr.transform.localScale = Vector3.one * 2.5f;
        mirr.transform.localPosition = new Vector3(180, 130, 0);
        StartCoroutine("TplayMirr");
    }
    public void closeMirr()
    {
        StopCoroutine("TplayMirr");
        mirr.enabled = false;
    }


    /// <summary>
    /// Scale follows 2.5 + 0.2·sin(2πi) and swings between 2.3 and 2.7 in each 50-step cycle; e.g.
    /// i = 0.25 gives 2.7 and i = 0.75 gives 2.3.
    /// </summary>
    IEnumerator TplayMirr()
    {
        Vector3 startScale = Vector3.one * 2.5f;
        Vector3 endScale = Vector3.one * 2.7f;
        while (true)
        {
            for (float i = 0; i < 1f; i += 0.02f)
            {
                this.mirr.transform.localScale = startScale + Vector3.one * 0.2f * Mathf.Sin(Mathf.PI * 2 * i);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
    #endregion

    #region 当前节点
    public int currNodle { get; set; }


    public PullingRadishNodle MNodle { get; set; }

    /// <summary>
    /// With no node, currNodle becomes -1; otherwise it copies the node's mRoadNodle.
    /// </summary>
    public void setCurrNodle(PullingRadishNodle _nodle = null)
    {
        MNodle = _nodle;
        if (null == MNodle)
        {
            currNodle = -1;
        }
        else
        {
            currNodle = MNodle.mRoadNodle;
        }
    }
    #endregion



    #region 以上均是角色的一些函数


    /// <summary>
    /// 角色编号
    /// </summary>
    public int mNum { get; set; }


    GameObject luoboContain { get; set; }

    RectTransform luoborect { get; set; }

    RawImage packTop { get; set; }

    public bool mIsHight { get; set; }


    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="id">初始化角色的id</param>
    /// <param name="_roadNum">角色的编号</param>
    /// <param name="_nodle">路径上的节点</param>
    /// <param name="_isHight">是否最后一步</param>
    public void setData(string _prefab, int id, int _roadNum, PullingRadishNodle _nodle = null, bool _isHight = false)
    {
        // prefab is assigned before the level-1 setup, because showShadow places the shadow from
        // getShadowPos, which switches on prefab.
        mNum = _roadNum;

        mIsHight = _isHight;

        setCurrNodle(_nodle);

        // showAll starts true only while no front skeleton is cached, and finding a spine_z child
        // clears it. A prefab without spine_z therefore uses the single child named spine.
        bool showAll = null == mSpinez;

        // The child lookup runs only on the first call; the back and side skeletons start out
        // hidden.
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            if (null != this.gameObject.transform.Find("spine_z"))
            {
                showAll = false;
                mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }
            if (null != this.gameObject.transform.Find("spine_b"))
            {
                mSpineb = this.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c"))
            {
                mSpinec = this.gameObject.transform.Find("spine_c").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
        }

        if (showAll)
            mSpine = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        else mSpine = mSpinez;

        mID = id;
        prefab = _prefab;

        setScale();

        // The shadow, bone tracking, pack and number badge are set up only on level 1.
        if (PullingRadishCtr.mTransform.mGuanka.guanka == 1)
        {
            showShadow();

            // LateUpdate starts tracking once this is set; if the skeleton has no bone named bang,
            // it stays null and tracking stays off.
            bone = mSpine.Skeleton.FindBone("bang");

            if (null == luoboContain)
            {
                luoboContain = UguiMaker.newGameObject("luoboContain", this.transform);
                luoborect = luoboContain.GetComponent<RectTransform>();
            }

            packTop = UguiMaker.newRawImage("packTop", this.transform, "pullingradish_texture", "pack_top", true);
            // The pivot sits near the top of the pack, so the rotation set in LateUpdate turns it
            // about that point.
            packTop.rectTransform.pivot = new Vector2(0.5f, 0.8f);

            //新增数字
            GameObject go = UguiMaker.newGameObject("numgo", packTop.transform);
            go.transform.localPosition = new Vector3(-11, -130, 0);

            Image numbg = UguiMaker.newImage("numbg", go.transform, "pullingradish_sprite", "numbg",
                   true, LoadResourcesEnum.Ab);
            numbg.transform.localScale = Vector3.one * 1.6f;

            // The sprite name is "default" followed by mNum; e.g. mNum 3 loads default3.
            Image num = UguiMaker.newImage("num", go.transform, "public", "default" + mNum,
                   true, LoadResourcesEnum.Ab);
            num.color = Color.black;
            num.transform.localScale = Vector3.one * 0.35f;
        }

    }

    /// <summary>
    /// luoboContain exists only after a level-1 setData. Setting parent keeps the radish's world
    /// position, so TIntoPack starts from where it already is.
    /// </summary>
    public void addLuobo(Image luobo)
    {
        luobo.transform.parent = luoboContain.transform;

        StartCoroutine("TIntoPack", luobo);
    }

    IEnumerator TIntoPack(Image luobo)
    {
        // The new radish is the last child, so index counts the radishes that were there before it
        // and picks its grid slot.
        int index = luoboContain.transform.childCount - 1;

        Vector3 startPos = new Vector3(-64,
            140, 0);
        Vector3 pos1 = luobo.transform.localPosition;
        Vector3 pos2 = new Vector3(-40, 400);

        Vector3 startScale = Vector3.one * 2.2f;
        Vector3 endScale = Vector3.one;

        // The radish is turned -90 degrees, then lifted to (-40, 400) while shrinking from 2.2 to
        // 1 in about ten steps.
        luobo.transform.localEulerAngles = new Vector3(0, 0, -90);

        for (float i = 0; i < 1f; i += 0.1f)
        {
            luobo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            luobo.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        luobo.transform.localPosition = pos2;
        luobo.transform.localScale = endScale;

        pos1 = luobo.transform.localPosition;
        // Slots are 40 apart in x and 30 apart per row of four, starting at (-64, 140); e.g. index
        // 5 gives column 1 and row 1, so (-24, 110).
        pos2 = startPos + new Vector3(index % 4 * 40,
           -index / 4 * 30, 0);

        for (float i = 0; i < 1f; i += 0.1f)
        {
            luobo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        luobo.transform.localPosition = pos2;
    }

    /// <summary>
    /// Sets the transform's scale right away; IntoHouse later drives its own scale from 0.35 down
    /// to zero.
    /// </summary>
    void setScale()
    {
        MEndScale = Vector3.one * 0.35f;
        if (PullingRadishCtr.mTransform.mGuanka.guanka == 2)
        {
            MEndScale = Vector3.one * 0.8f;
        }
        this.transform.localScale = MEndScale;
    }


    #region 参数设置
    /// <summary>
    /// Uses the back, front and side skeletons and the shadow without null checks, so all of them
    /// must exist. The back skeleton is mirrored 180 degrees about y and loops its animation named
    /// animation.
    /// </summary>
    public void showbei()
    {

        mSpine = mSpineb;
        mSpine.transform.localEulerAngles = new Vector3(0, 180, 0);
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        mSpinec.gameObject.active = false;
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation("animation");
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }
        shadow.transform.localPosition = new Vector3(21, 71, 0);
    }

    public void showZheng()
    {
        mSpine = mSpinez;
        // The front skeleton is made active but parked at x 10000. TDelayShowZ moves it back and
        // hides the others after 0.02 s, so the side skeleton stays visible until then.
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);
        mSpine.gameObject.active = true;
        if (null != shadow) shadow.transform.localPosition = getShadowPos();
        PlayIdle();
        StartCoroutine(TDelayShowZ());
    }

    IEnumerator TDelayShowZ()
    {
        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = new Vector3(0, 0, 0);
        mSpinec.gameObject.active = false;
        if (null != mSpineb) mSpineb.gameObject.active = false;
        // Idle is started again after the delay, on the skeleton that is now on screen.
        PlayIdle();

    }

    /// <summary>
    /// Expects the side and front skeletons to exist; the back skeleton and the shadow are optional
    /// here.
    /// </summary>
    public void showce()
    {
        mSpine = mSpinec;
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        if (null != mSpineb) mSpineb.gameObject.active = false;
        if (null != shadow) shadow.transform.localPosition = getShadowPos();
    }



    /// <summary>
    /// Must run before any Play method, because until then the spine_name entries are null.
    /// </summary>
    public void SetSpineName()
    {
        isHasFace();
    }

    string getIdleAn()
    {
        string name = "Idle";

        return name;
    }

    void isHasFace()
    {
        spine_name[(int)AnimationState.idle] = "Idle";
        spine_name[(int)AnimationState.idle_random1] = "Idle_random1";
        spine_name[(int)AnimationState.idle_random2] = "Idle_random2";
        spine_name[(int)AnimationState.succeed] = "Succeed";
        spine_name[(int)AnimationState.defeated] = "Defeated";
        spine_name[(int)AnimationState.go] = "Go";
        spine_name[(int)AnimationState.pat] = "Pat";
        spine_name[(int)AnimationState.pat2] = "Pat2";
        spine_name[(int)AnimationState.game] = "Game";
        spine_name[(int)AnimationState.run] = "Run";
        spine_name[(int)AnimationState.eat] = "Eat";
        spine_name[(int)AnimationState.open_mouth] = "Open_mouth";
    }


    /// <summary>
    /// Chains open mouth, then eat, then idle through Complete handlers. Looping entries raise
    /// Complete at the end of each loop, so the first completion moves on, and each step clears all
    /// tracks before setting track 1.
    /// </summary>
    public void playOpenMouth()
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.open_mouth]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.open_mouth], true);
            entry.Complete += callbackplayOpenMouth;
        }
    }
    void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playEat();
    }

    public void playEat()
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.eat]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.eat], true);
            entry.Complete += callbackplayEat;
        }
    }
    void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        PlayIdle();
    }

    public void PlayWalk(string where)
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.go]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.go], true);
        }
    }

    public void PlaySuc()
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.succeed]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.succeed], true);
            entry.Complete += callbackIdleSuc;
        }
    }

    public void PlayErr()
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.defeated]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.defeated], true);
            entry.Complete += callbackIdleErr;
        }
    }

    /// <summary>
    /// Loops Idle on track 1; each loop end calls callbackIdle0 with the loop count.
    /// </summary>
    public void PlayIdle()
    {
        Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[(int)AnimationState.idle]);
        if (anim != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[(int)AnimationState.idle], true);
            entry.Complete += callbackIdle0;
        }
    }

    /// <summary>
    /// Acts only when loopCount is 2. Random.Range(0, 1000) yields 0 to 999, so even and odd values
    /// split about evenly between the two random idles. If the chosen animation is missing,
    /// PlayIdle restarts the idle loop, which resets the count.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string an = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                an = spine_name[(int)AnimationState.idle_random1];
                Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(an);
                if (anim != null)
                {
                    TrackEntry entry = mSpine.AnimationState.SetAnimation(1, an, true);
                    entry.Complete += callbackIdle1;
                    return;
                }
            }
            else
            {
                an = spine_name[(int)AnimationState.idle_random2];
                Spine.Animation anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(an);
                if (anim != null)
                {
                    TrackEntry entry = mSpine.AnimationState.SetAnimation(1, an, true);
                    entry.Complete += callbackIdle2;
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

    /// <summary>
    /// Returns to idle at the first completion of the looping succeed animation; PlayIdle then
    /// replaces the entry, so later loop ends do not reach here.
    /// </summary>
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


    #endregion
}
