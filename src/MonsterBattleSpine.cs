/*
 * Drives one battle actor (a flower, monster or animal) drawn with Spine SkeletonGraphic children
 * on a UGUI canvas. setData finds the child skeletons, makes the "spine" child the active one and
 * adds a shadow, and SetSpineName must fill the animation-name table before any play method runs.
 * Each play method clears the tracks, loops one animation on track 1 and chains the next step
 * through Complete callbacks. Movement runs in coroutines, and OnTriggerEnter2D stops those
 * coroutines by name when bullets, shooters or planted flowers on the same road touch this actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MonsterBattleSpine : MonoBehaviour
{
    #region Common Attrib
    public static MonsterBattleSpine gSelect { get; set; }
    /// <summary>
    /// The skeleton every play method drives; showbei, showZheng and showce point it at one of the
    /// alternate skeletons below, and setData points it back at the "spine" child.
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }
    /// <summary>
    /// The alternate skeletons are looked up by child name in setData and stay null when the prefab
    /// lacks that child.
    /// </summary>
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    public SkeletonGraphic mSpinec1 { get; set; }
    public SkeletonGraphic mSpinec2 { get; set; }
    public RectTransform mrtran { get; set; }
    /// <summary>
    /// Set to 0.6 on every axis by setScale.
    /// </summary>
    public Vector3 MEndScale { get; set; }
    public int mID { get; set; }
    public int mNum { get; set; }

    /// <summary>
    /// Position passed to setData, restored by setToDefPos.
    /// </summary>
    Vector3 mDefPos { get; set; }
    #endregion

    void Start()
    {

    }

    /// <summary>
    /// Extra degrees added to the bound bone's rotation when the number image is turned in
    /// LateUpdate.
    /// </summary>
    public float angle;
    /// <summary>
    /// Bound only for "flower_2" (its "Zi" bone); while it is null, LateUpdate leaves the number
    /// image alone.
    /// </summary>
    Spine.Bone bone { get; set; }
    public string prefab = string.Empty;
    /// <summary>
    /// Multiplies bone world coordinates into anchored UI units: a bone at world (1, 0.5) with
    /// scale 100 and offsetPack (-8,0,0) puts the image at (92,50,0).
    /// </summary>
    public float scale = 100;
    public Vector3 offsetPack = new Vector3(-8, 0, 0);
    public Vector3 offsetluobo = new Vector3(5, -80, 0);
    public bool isbone = true;//红花是否绑定骨骼

    /// <summary>
    /// Once a bone is bound, numimage is moved and turned every frame, so setNumberData must
    /// already have created it or this throws.
    /// </summary>
    void LateUpdate()
    {
        if (null != bone)
        {
            Vector3 tPos = new Vector3(bone.WorldX, bone.WorldY, 0);
            numimage.rectTransform.anchoredPosition3D = tPos * scale + offsetPack;
            // Bone rotation is negated before angle is added: a bone at 30 degrees with angle 0
            // gives a z rotation of -30.
            numimage.rectTransform.localEulerAngles = new Vector3(0, 0, -bone.Rotation + angle);
        }
    }

    #region 投喂界面专用
    /// <summary>
    /// Dereferences mBox and numimage, so setBox and setNumberData must have run first.
    /// </summary>
    public void setOpenColor()
    {
        mBox.enabled = true;
        mSpine.color = new Color(1, 1, 1, 1);
        numimage.color = new Color(1, 1, 1, 1);
    }

    Image numimage { get; set; }
    /// <summary>
    /// Each call creates a new image and points numimage at it; its sprite name is "default" plus
    /// the number, so 3 loads "default3".
    /// </summary>
    public void setNumberData(int _num)
    {
        mNum = _num;
        numimage = UguiMaker.newImage("numimage", transform, "monsterbattle_sprite", "default" + _num);
        numimage.transform.localPosition = new Vector3(-4, 138, 0);
    }

    /// <summary>
    /// Disables the collider and tints skeleton and number to 126/255 (about 0.49) gray;
    /// setOpenColor restores full white and re-enables the collider.
    /// </summary>
    public void setCloseColor()
    {
        closeBox();
        mSpine.color = new Color(126 / 255f, 126 / 255f, 126 / 255f, 1);
        numimage.color = new Color(126 / 255f, 126 / 255f, 126 / 255f, 1);
    }

    Image shadow { get; set; }
    /// <summary>
    /// Creates the shadow once and only re-enables it on later calls; SetAsFirstSibling makes UGUI
    /// draw it behind the skeleton.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "monsterbattle_sprite", "shadow_40");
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
    /// Prefabs not listed get a zero size, so their shadow image has no visible area.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 vec2 = Vector2.zero;
        switch (prefab)
        {
            case "flower_2":
                vec2 = new Vector2(100, 75);
                break;
            case "flower_1":
                vec2 = new Vector2(100, 50);
                break;
            case "monster_1":
                vec2 = new Vector2(157, 90);
                break;
            case "monster_2":
                vec2 = new Vector2(157, 90);
                break;
            case "monster_3":
                vec2 = new Vector2(157, 90);
                break;

        }
        return vec2;
    }

    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Prefabs not listed keep the default offset (0,20,0).
    /// </summary>
    Vector3 getShadowPos()
    {
        Vector3 vec3 = new Vector3(0, 20, 0);
        switch (prefab)
        {
            case "flower_2":
                vec3 = new Vector3(0, 52, 0);
                break;
            case "flower_1":
                vec3 = new Vector3(0, 30, 0);
                break;
            case "monster_1":
                vec3 = new Vector3(16, 34, 0);
                break;
            case "monster_2":
                vec3 = new Vector3(4, 34, 0);
                break;
            case "monster_3":
                vec3 = new Vector3(4, 34, 0);
                break;
        }
        return vec3;
    }
    #endregion
    #region 动物入园
    /// <summary>
    /// Requires setBox to have created mBox.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }

    BoxCollider2D mBox { get; set; }
    /// <summary>
    /// Adds a new BoxCollider2D on every call; only the two flower prefabs get a real size, and
    /// every other prefab gets offset (0,20) and size (0,20).
    /// </summary>
    public void setBox()
    {
        mBox = gameObject.AddComponent<BoxCollider2D>();
        var off = new Vector2(0, 20);
        var vec = new Vector2(0, 20);
        switch (prefab)
        {
            case "flower_2":
                off = new Vector2(0, 131);
                vec = new Vector2(185, 234);
                break;
            case "flower_1":
                off = new Vector2(0, 131);
                vec = new Vector2(130, 174);
                break;
        }
        mBox.offset = off;
        mBox.size = vec;
    }

    float getScale()
    {
        float scale = 1f;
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
    string getRunAction()
    {
        var run = "animation";
        switch (prefab)
        {
            case "cat":
                run = "animation";
                break;
            case "dog":
                run = "Walk";
                break;
            case "rabbit":
                run = "Walk";
                break;
            case "deer":
                run = "Go";
                break;
            case "giraffe":
                run = "animation";
                break;
            case "elephant":
                run = "Go";
                break;
        }
        return run;
    }
    string getRandom2()
    {
        var run = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                run = "Idle_random2";
                break;
            case "dog":
                run = "Idle_random2";
                break;
            case "rabbit":
                run = "Idle_random2";
                break;
            case "deer":
                run = "Idle_random";
                break;
            case "giraffe":
                run = "Idle_random";
                break;
            case "elephant":
                run = "Idle_random";
                break;
        }
        return run;
    }

    /// <summary>
    /// The callback is stored in moveEndCall, the same slot moToEnd uses, so a later call to either
    /// replaces it.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }
    /// <summary>
    /// Needs at least two points. First leg goes from roadPoss[0] to the fixed point (-105,-96)
    /// while shrinking from 0.35 to 0.15. Second leg goes to roadPoss[1] and shrinks to zero. Each
    /// leg takes about 50 steps of 0.02, waiting at least 0.01 s per step.
    /// </summary>
    System.Collections.IEnumerator TIntoHouse(List<Vector3> roadPoss)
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
            transform.localPosition = Vector3.Lerp(pos1, posstamp, i);
            transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        // Lerp never reaches t = 1 inside the loop, so position and scale are snapped to the exact
        // end values.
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
        }
        transform.localScale = endScale;
        transform.localPosition = pos2;
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall) { moveEndCall(); }
    }


    /// <summary>
    /// Invoked after a path ends and idle is playing; null means nobody is notified.
    /// </summary>
    System.Action moveEndCall { get; set; }
    public float moVeSpeed { get; set; }
    /// <summary>
    /// Stops any running path first, so only one walk coroutine moves this transform at a time.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, float speed, System.Action _moveEndCall = null)
    {
        moVeSpeed = speed;
        moveEndCall = _moveEndCall;
        StopCoroutine("TGoToNextNodle");
        StartCoroutine("TGoToNextNodle", roadPoss);
    }
    /// <summary>
    /// Walks the points in order, moving moVeSpeed units per step. A leg ends once the remaining
    /// distance drops below the speed, so the actor halts short of the point: from x=0 to x=25 at
    /// speed 10 it steps to 10, then 20, then stops with 5 left. The next leg starts from there.
    /// Speed must be positive; at zero the distance is never below it and the loop never ends.
    /// </summary>
    System.Collections.IEnumerator TGoToNextNodle(List<Vector3> roadPoss)
    {
        for (int i = 0; i < roadPoss.Count; i++)
        {
            Vector3 startPos = transform.localPosition;
            Vector3 endPos = roadPoss[i];
            while (true)
            {
                transform.localPosition = transform.localPosition + ((endPos - transform.localPosition).normalized * moVeSpeed);
                if (moVeSpeed > Vector3.Distance(transform.localPosition, endPos))
                    break;
                yield return new WaitForSeconds(0.01f);
            }
        }
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (null != moveEndCall) { moveEndCall(); }
    }
    #endregion

    #region 行走
    /// <summary>
    /// Loops the "walk" entry of the table with no Complete handler.
    /// </summary>
    public void playceWalk()
    {
        string str = spine_name[5];
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(str);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, str, true);
        }
    }
    #endregion



    /// <summary>
    /// 是否在坑内
    /// </summary>
    public bool isInKeng { get; set; }
    /// <summary>
    /// 当前所在路的索引
    /// </summary>
    public int mRoad { get; set; }

    /// <summary>
    /// 设置当前路索引 用以判定子弹的杀死操作
    /// </summary>
    public void setRoad(int _road)
    {
        mRoad = _road;
    }
    /// <summary>
    /// Child skeletons are looked up only while mSpine is still null, which is the first call.
    /// Every call resets the road, the default position, the prefab, isProtect and mSpine, so it
    /// also undoes an earlier showbei or showce swap. The "spine" child must exist.
    /// </summary>
    public void setData(string _prefab, Vector3 _pos, int _road)
    {
        isInKeng = false;
        mRoad = _road;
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
        mDefPos = _pos;
        prefab = _prefab;
        isProtect = false;
        mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        showShadow();
        // Unity fires 2D trigger callbacks only when a Rigidbody2D is involved; making it
        // kinematic keeps physics from moving the monster.
        if (prefab == "monster_1" || prefab == "monster_2" || prefab == "monster_3")
        {
            Rigidbody2D rr = gameObject.AddComponent<Rigidbody2D>();
            rr.isKinematic = true;
        }
        // Binds the bone that LateUpdate makes the number image follow.
        if (prefab == "flower_2")
            bone = mSpine.Skeleton.FindBone("Zi");
    }

    #region 是否被枪射击
    /// <summary>
    /// Set once this monster eats a shooter. After that, bullets still push it but no longer stop
    /// its walk or play the hit animation.
    /// </summary>
    bool isHitGun { get; set; }
    /// <summary>
    /// Reacts by the other object's name: exactly "bullet", or a first '_'-separated part of
    /// "shoot" or "flower" ("flower_2" gives "flower"). Contacts from a different road are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "bullet")
        {
            MonsterBattleBullet _bullet = collision.gameObject.GetComponent<MonsterBattleBullet>();
            // While protected, or when the bullet is on another road, the bullet passes through
            // untouched and is not destroyed here.
            if (!isProtect && _bullet.mRoad == mRoad)
            {

                if (_bullet.killNum > 0 && !isHitGun)
                {
                    StopCoroutine("TGoToNextNodle");
                    playBeShoot();
                }
                // Pushes the monster right by the bullet's killNum; beyond x = 800 it stops
                // walking and the controller is told to stop the gun on this road.
                transform.localPosition = transform.localPosition + new Vector3(_bullet.killNum, 0, 0);
                if (transform.localPosition.x > 800)
                {
                    StopCoroutine("TGoToNextNodle");
                    MonsterBattleCtr.mTransform.stopGun(mRoad);
                }
                _bullet.destroy();
            }
        }
        else if (collision.gameObject.name.Split('_')[0] == "shoot")
        {
            MonsterBattleSpine _monster = collision.gameObject.GetComponent<MonsterBattleSpine>();
            // A shooter on the same road is eaten at once, while a flower is eaten only when it is
            // planted in a pit (isInKeng).
            if (_monster.mRoad == mRoad)
            {
                isHitGun = true;
                StopCoroutine("TGoToNextNodle");
                playOpenMouth();
                // Started from an IEnumerator instead of by name, so the
                // StopCoroutine("TGoToNextNodle") calls do not cancel it.
                StartCoroutine(TBeEat(_monster.gameObject));
                MonsterBattleCtr.mTransform.monsterFasterKill(mRoad);
            }
        }
        else if (collision.gameObject.name.Split('_')[0] == "flower")
        {
            MonsterBattleSpine _monster = collision.gameObject.GetComponent<MonsterBattleSpine>();
            if (_monster.isInKeng && _monster.mRoad == mRoad)
            {
                StopCoroutine("TGoToNextNodle");
                playOpenMouth();
                StartCoroutine(TBeEat(_monster.gameObject));
                MonsterBattleCtr.mTransform.monsterFasterKill(mRoad);
            }
        }
    }

    /// <summary>
    /// Nudges the eaten object 20 units right, waits half a second and destroys it.
    /// </summary>
    IEnumerator TBeEat(GameObject go)
    {
        MonsterBattleCtr.mTransform.playMonsterGetSomething();
        go.transform.localPosition = go.transform.localPosition + new Vector3(20, 0, 0);

        yield return new WaitForSeconds(.5f);

        Destroy(go);
    }
    #endregion

    public void setToDefPos()
    {
        transform.localPosition = mDefPos;
    }

    void setScale()
    {
        MEndScale = Vector3.one * 0.6f;
        transform.localScale = MEndScale;
    }
    #region 开心果动画载入展示
    /// <summary>
    /// Hides the current skeleton and shows mSpineb, which must exist. A giftIndex of 1 loops
    /// "Go_2"; any other value loops "Go_1".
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
        string str = "Go_1";
        if (giftIndex == 1)
        {
            str = "Go_2";
        }
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(str);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, str, true);
        }

    }
    /// <summary>
    /// The front skeleton starts idling far off to the side at x 10000 and is only moved back to
    /// the origin after the 0.02 s delay in TDelayShowZ, which also hides the other alternates.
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
        yield return new WaitForSeconds(.02f);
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
    /// Indexes 0, 1 and 2 pick spine_c_color0, 1 and 2; any other index keeps the current skeleton,
    /// which is hidden and then shown again.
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
        {
            mSpine = mSpinec1;
        }
        else if (index == 2)
        {
            mSpine = mSpinec2;
        }
        mSpine.gameObject.active = true;
        if (null != mSpinez)
            mSpinez.gameObject.active = false;
        if (null != mSpineb)
            mSpineb.gameObject.active = false;
    }

    #endregion



    #region 供行动句柄选用
    /// <summary>
    /// All slots stay null until SetSpineName runs, and every play method reads its animation name
    /// from here.
    /// </summary>
    string[] spine_name = new string[12];
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random2";
        spine_name[3] = "Succeed";//怪物偷到了萝卜
        spine_name[4] = "Defeated";
        spine_name[5] = "walk";
        spine_name[6] = "Offensive";//红花射击
        spine_name[7] = "Withered";//红花被采
        spine_name[8] = "Take";//用指枪
        spine_name[9] = "Laugh";//怪物偷到了萝卜头
        spine_name[10] = "Idle_eat";
        spine_name[11] = "Eat";
    }



    #region 列表动物吃
    /// <summary>
    /// Spine fires Complete at the end of each loop of a looping entry, so the controller's mMove
    /// runs once per Eat cycle until another animation replaces it.
    /// </summary>
    public void playEat()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[11]);
        if (mAnim != null)
        {
            MonsterBattleCtr.mTransform.playEatSound();
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[11], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayEat);
        }
    }

    void callbackplayEat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Debug.Log("finish eat who : " + this.gameObject.name);
        MonsterBattleCtr.mTransform.mMove(this, this.moVeSpeed);
    }
    /// <summary>
    /// Starts the eating chain: "Idle_eat" loops, and its first completion switches to playEat.
    /// </summary>
    public void playOpenMouth()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[10]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[10], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayOpenMouth);
        }
    }
    void callbackplayOpenMouth(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playEat();
    }
    /// <summary>
    /// Loops "Laugh"; its completion handler takes no action.
    /// </summary>
    public void playLaugh()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[9]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[9], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayLaugh);
        }
    }
    void callbackplayLaugh(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 3)
        {

        }
    }
    #endregion


    #region 拔植物
    public bool flowerState { get; set; }
    /// <summary>
    /// flowerState goes false here and back to true only in PlayIdle.
    /// </summary>
    public void playBeChoose()
    {
        flowerState = false;
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[7]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[7], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayBeChoose);
        }
    }

    void callbackplayBeChoose(Spine.AnimationState state, int trackIndex, int loopCount)
    {
    }
    #endregion


    #region 限制怪物吃花的动画
    /// <summary>
    /// Only the bullet branch of OnTriggerEnter2D reads it: while true, bullets are ignored.
    /// setData resets it to false.
    /// </summary>
    public bool isProtect { get; set; }
    #endregion

    #region 被射击动画
    /// <summary>
    /// Plays "Take", then switches to playLaugh on the first completion.
    /// </summary>
    public void playBeShoot()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[8]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[8], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayBeShoot);
        }
    }

    void callbackplayBeShoot(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playLaugh();
    }
    #endregion

    #region 射击动画
    /// <summary>
    /// For "flower_1" the first completion fires one bullet and returns to idle, so each call
    /// yields one shot; other prefabs just loop the animation.
    /// </summary>
    public void playShoot()
    {

        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[6]);
        if (mAnim != null)
        {

            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[6], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayShoot);
        }
    }

    void callbackplayShoot(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (prefab == "flower_1")
        {
            bulletShoot();
            PlayIdle();
        }

    }

    public float killNum { get; set; }
    /// <summary>
    /// The new child is named "bullet", which is exactly the name OnTriggerEnter2D matches. It
    /// carries this actor's killNum and road, so only monsters on the same road react to it.
    /// </summary>
    void bulletShoot()
    {
        MonsterBattleBullet _bullet = UguiMaker.newGameObject("bullet", transform).AddComponent<MonsterBattleBullet>();
        _bullet.transform.localPosition = new Vector3(46, 111, 0);
        _bullet.setData(killNum, mRoad);
        _bullet.Shoot();
        MonsterBattleCtr.mTransform.playShootSound();
    }

    /// <summary>
    /// Replacing the shooting entry with idle drops its Complete handler, which stops the bullets;
    /// timeScale is left as it was.
    /// </summary>
    public void stopShoot()
    {
        PlayIdle();
    }
    #endregion

    /// <summary>
    /// Fires a bullet on every loop completion, so timeScale sets the fire rate: 2 gives twice as
    /// many shots per second as 1. The timeScale stays on the skeleton after this; no other method
    /// here resets it.
    /// </summary>
    public void playShootOn(int timeScale, float _killNum)
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[6]);
        if (mAnim != null)
        {
            killNum = _killNum;
            mSpine.AnimationState.ClearTracks();
            mSpine.timeScale = timeScale;
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[6], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackplayShootOn);
        }
    }

    void callbackplayShootOn(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        bulletShoot();
    }
    #region 当怪队列中的第一个正前方有物体的时候走路动画
    /// <summary>
    /// Loops "walk" with no Complete handler; it runs until another play method replaces it.
    /// </summary>
    public void PlayWalk()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[5]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
        }
    }
    #endregion
    #region 当开心果吃萝卜头胜利动画
    /// <summary>
    /// Loops "Succeed" and returns to idle after its first completion.
    /// </summary>
    public void PlaySuc()
    {

        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleSuc);
        }
    }

    /// <summary>
    /// Loops "Defeated" and returns to idle after its first completion.
    /// </summary>
    public void PlayErr()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
        if (mAnim != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdleErr);
        }
    }
    #endregion

    #region 默认待机动画
    /// <summary>
    /// Idle is the state every chain falls back to; it marks flowerState true and clears tracks,
    /// which drops any earlier Complete handler.
    /// </summary>
    public void PlayIdle()
    {
        Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
        if (mAnim != null)
        {
            flowerState = true;
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
            _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle0);
        }
    }
    /// <summary>
    /// After the second idle loop, Random.Range(0,1000) gives 0 to 999 and its parity picks
    /// "Idle_random1" or "Idle_random2" about evenly. Each one returns to PlayIdle when it
    /// completes. If the chosen animation is missing, idle restarts at once.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string str = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                str = spine_name[1];
                Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(str);
                if (mAnim != null)
                {
                    Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, str, true);
                    _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle1);
                    return;
                }
            }
            else
            {
                str = spine_name[2];
                Spine.Animation mAnim = mSpine.AnimationState.Data.skeletonData.FindAnimation(str);
                if (mAnim != null)
                {
                    Spine.TrackEntry _track = mSpine.AnimationState.SetAnimation(1, str, true);
                    _track.Complete += new Spine.AnimationState.CompleteDelegate(callbackIdle2);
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
    #endregion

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
