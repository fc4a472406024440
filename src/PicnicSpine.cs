/*
 * Drives one animal as two Spine skeletons, a front view and a side view, with only one active at
 * a time, and keeps a pack image, a balloon group and a goods group attached to the active
 * skeleton's "bang" bone. setData finds both skeletons, builds the containers and balloons and
 * starts in front view. The walk coroutines switch to side view, move and flip the transform, then
 * return to front idle. Animation names are looked up through the active view's dictionary, filled
 * by SetSpineName, so play methods need that call done and the right view active. setOffset
 * supplies per-animal, per-view offsets that LateUpdate applies every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PicnicSpine : MonoBehaviour
{

    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpineCe { get; set; }
    public SkeletonGraphic mSpinepackce { get; set; }
    public SkeletonGraphic mSpineZheng { get; set; }
    public SkeletonGraphic mSpinepackzheng { get; set; }

    public RectTransform mrtran { get; set; }
    public string prefab { get; set; }
    public int mRoad { get; set; }
    public string mName { get; set; }
    public int mNum { get; set; }
    public int currNodle { get; set; }
    public PicnicNodle lastNodle { get; set; }
    void Start()
    {
    }


    /// <summary>
    /// Set by closeSomething so LateUpdate stops writing to the objects it destroys.
    /// </summary>
    bool isNothing;
    /// <summary>
    /// Runs after every Update, so the bone is read after this frame's animation. Bone world
    /// coordinates are multiplied by scale to get UI units, then each attached part adds its own
    /// offset; the pack also follows the bone's rotation plus angle.
    /// </summary>
    private void LateUpdate()
    {
        if (bone != null&&!isNothing)
        {
            Vector3 pos = new Vector3(bone.WorldX, bone.WorldY, 0)*scale;
            topPack.rectTransform.anchoredPosition3D = pos + offsetPack;
            qiqiuRect.anchoredPosition3D = pos + offsetqiqiu;
            goodsRect.anchoredPosition3D = pos + containPos ;
            topPack.rectTransform.localEulerAngles = new Vector3(0, 0, bone.Rotation + angle);
        }
    }

    public Vector3 offset = new Vector3(-63.92f, 12.64f, 0);
    public Vector3 offsetqiqiu = new Vector3(-63.92f, 12.64f, 0);
    
    /// <summary>
    /// setOffset sets scale to 101.8 in every case, so 50 is only in effect before the first view
    /// switch.
    /// </summary>
    public float scale = 50;
    public Vector3 containPos = new Vector3(0, 0, 0);
    public Vector3 offsetPack = new Vector3(-63.92f, 12.64f, 0);
    /// <summary>
    /// Chooses placement for the current mName and view: "zheng" selects front values, anything
    /// else side values. offset, offsetPack, scale and angle are reset first, but offsetqiqiu and
    /// containPos are not, so a name outside the five cases keeps the previous values of those two;
    /// cases without a scale line keep the reset 101.8.
    /// </summary>
    void setOffset(string type) {
        offset = new Vector3(-63.92f, 12.64f, 0);
        offsetPack = new Vector3(-63.92f, 12.64f, 0);
        scale = 101.8f;
        angle =-183.71f;
        if ("zheng" == type)
        {
            switch (mName)
            {
                case "sheep":
                    offset = new Vector3(-84.2f, 71.2f, 0);
                    offsetqiqiu = new Vector3(254.9f, -109.02f, 0);
                    containPos = new Vector3(-23.7f, 26.9f, 0);
                    scale = 101.8f;
                    angle = -184.7f;
                    offsetPack = new Vector3(7f,-5.12f, 0);
                    break;
                case "cow":
                    offset = new Vector3(-84.2f, 121.3f, 0);
                    offsetqiqiu = new Vector3(239.52f, -117.98f, 0);
                    containPos = new Vector3(-30f, 36.9f, 0);
                    angle = -197.6f;
                    offsetPack = new Vector3(8.4f,-4.1f, 0);
                    break;
                case "biddy":
                    offset = new Vector3(-84.2f, 46.20f, 0);
                    offsetqiqiu = new Vector3(234.9f, -122.9f, 0);
                    containPos = new Vector3(-16.63f, 31.3f, 0);
                    scale = 101.8f;
                    angle = -176.42f;
                    offsetPack = new Vector3(6.17f,2.9f, 0);
                    break;
                case "horse":
                    offset = new Vector3(-84.2f, 121.3f, 0);
                    offsetqiqiu = new Vector3(210.4f, -129.9f, 0);
                    containPos = new Vector3(-40.5f, 22.4f, 0);
                    scale = 101.8f;
                    angle = -192.7f;
                    offsetPack = new Vector3(3.4f,1, 0);
                    break;
                case "rabbit":
                    offset = new Vector3(-62.9f, 58.4f, 0);
                    offsetqiqiu = new Vector3(201.3f, -115.85f, 0);
                    containPos = new Vector3(-49.35f, 30.3f, 0);
                    scale = 101.8f;
                    angle = -195.56f;
                    offsetPack = new Vector3(6.3f,3.6f, 0);
                    break;
            }
        }
        else {
            switch (mName)
            {
                case "sheep":
                    offset = new Vector3(-4.1f, 144.5f, 0);
                    offsetqiqiu = new Vector3(188.7f, -131.29f, 0);
                    containPos = new Vector3(-23.7f, 36f, 0);
                    scale = 101.8f;
                    angle = 0f;
                    offsetPack = new Vector3(0, 22.4f, 0);
                    break;
                case "cow":
                    offset = new Vector3(-5.1f, 138.3f, 0);
                    offsetqiqiu = new Vector3(239.52f, -117.98f, 0);
                    containPos = new Vector3(-12.2f, 55.5f, 0);
                    angle = -175.1f;
                    offsetPack = new Vector3(0,10.48f, 0);
                    break;
                case "biddy":
                    offset = new Vector3(-33.4f, 110.5f, 0);
                    offsetqiqiu = new Vector3(197.79f, -129.16f, 0);
                    containPos = new Vector3(-50.3f, 53.8f, 0);
                    scale = 101.8f;
                    angle = -178.5f;
                    offsetPack = new Vector3(-2.9f,13.2f, 0);
                    break;
                case "horse":
                    offset = new Vector3(1.5f, 141.9f, 0);
                    offsetqiqiu = new Vector3(201.3f, -115.85f, 0);
                    containPos = new Vector3(-31.6f, 45.1f, 0);
                    angle = -176.08f;
                    offsetPack = new Vector3(-4.1f,14.26f, 0);
                    break;
                case "rabbit":
                    offset = new Vector3(-1.4f, 111.58f, 0);
                    offsetqiqiu = new Vector3(213, -127.82f, 0);
                    containPos = new Vector3(-32f, 50, 0);
                    angle = -177.9f;
                    offsetPack=new Vector3(10.48f,10.48f, 0);
                    break;
            }
        }
    }
    public float angle;
 
    /// <summary>
    /// Jumps rather than animates: Vector3.MoveTowards treats time as a maximum distance, so start
    /// (0,0,0), end (100,0,0) and time 30 place the animal at (30,0,0). Moving left rotates 180
    /// degrees around Y to mirror it.
    /// </summary>
    public void MoveTo(Vector3 startPos, Vector3 endPos, float time) 
    {
        if (endPos.x > startPos.x)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else {
            this.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        transform.localPosition = Vector3.MoveTowards(startPos, endPos, time);

    }
    Action callback_end { get; set; }
    /// <summary>
    /// The callback is stored on the component, so starting another move before this one ends
    /// replaces the pending callback.
    /// </summary>
    public void MoveToNextNodle(Vector3 startPos, Vector3 endPos,Action callback)
    {
        callback_end = callback;
        StartCoroutine(TGoToNextNodle( startPos,  endPos));
    }
    float speed = 10350;
    /// <summary>
    /// Steps 5 units toward endPos every 0.01 s and stops once less than 5 remain, without
    /// snapping, so going from x 0 to x 12 ends at x 10. If endPos equals the start the direction
    /// is zero and the loop exits at once. Front view and idle are restored before the callback
    /// fires.
    /// </summary>
    IEnumerator TGoToNextNodle(Vector3 startPos, Vector3 endPos)
    {
        playWalk();
        if (endPos.x > startPos.x)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else {
            this.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        float speedcurr = 5f;
        while (true)
        {
            transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
            if (speedcurr > Vector3.Distance(transform.localPosition, endPos))
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        showZheng();
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (callback_end != null)
        {
            callback_end();
        }

    }

    public List<string> goodsList { get; set; }
    //加载道具并安放道具位置
    public void addGoods(string goodsNum,int goodsID,int num)
    {
        if (null == goodsList) { goodsList = new List<string>(); }
        // curr is the number of goods already in the container, so the loop runs exactly once and
        // puts the new icon at x = curr * 30; with two icons present the third lands at x 60. The
        // sprite name and the goodsList entry are both goodsNum + "_" + goodsID.
        int curr = GoodsContain.transform.childCount;
        int n = curr + 1;
        float pp = 30;

        if (mName == "biddy")
        {
            pp = 30f;
        }
        for (int i=curr;i<n;i++)
        {
          var goods=  UguiMaker.newImage("goods_" + i, GoodsContain.transform, "picnictogether_sprite", goodsNum + "_" + goodsID, true, LoadResourcesEnum.Ab);
            goods.transform.localPosition = new Vector3(i* pp, 0, 0);
        }

        goodsList.Add(goodsNum + "_" + goodsID);

    }

    /// <summary>
    /// isNothing is raised before the destroys so LateUpdate no longer positions these objects.
    /// </summary>
    public void closeSomething()
    {
        isNothing = true;
        GameObject.Destroy(GoodsContain);
        UnityEngine.Object.Destroy(topPack.gameObject);
        GameObject.Destroy(qiqiuContain);
    }


    /// <summary>
    /// Coroutines started by name can be stopped by name, so a new path cancels any path walk still
    /// running.
    /// </summary>
    public void moveLinePosition(List<Vector3> endPoss)
    {
        StopCoroutine("TMoveToPositions");
        StartCoroutine("TMoveToPositions", endPoss);
    }
    /// <summary>
    /// Each target is lowered 20 units and approached at 200 units per second; MoveTowards lands
    /// exactly on the target, so the inequality loop ends. Facing is chosen per leg, and with an
    /// empty list the animal goes straight back to front idle.
    /// </summary>
    IEnumerator TMoveToPositions(List<Vector3> endPoss)
    {
        playWalk();
        for (int i = 0; i < endPoss.Count; i++)
        {
            var endpos = endPoss[i]-new Vector3(0,20,0);
            if (endpos.x > this.transform.localPosition.x)
            {
                this.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                this.transform.localEulerAngles = new Vector3(0, 180, 0);
            }

            while (this.transform.localPosition != (endpos))
            {
                this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, endpos, 200 * Time.deltaTime);
                yield return 0;
            }
            yield return new WaitForSeconds(0.01f);
        }
        showZheng();
        PlayIdle();
        yield return new WaitForSeconds(0.5f);
    }

    public void playWalk()
    {
        PicnicTogetherCtr.mTransform.PlayWalkSound();
        // The side view is switched in before the lookup because only spine_ce_name holds "Go".
        closeZheng();
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Go"], true);
    }
    /// <summary>
    /// Loops Succeed on track 1; Complete fires at the end of each pass and callbackIdleSuc returns
    /// to idle after the first one.
    /// </summary>
    public void PlaySuc()
    {
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Succeed"], true);
        track.Complete += callbackIdleSuc;
    }
    /// <summary>
    /// Same Succeed loop, but callbackInputSuc switches to sitting only when it receives loopCount
    /// 2, after the second pass.
    /// </summary>
    public void PlayInputSuc()
    {
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Succeed"], true);
        track.Complete += callbackInputSuc;
    }

    void callbackInputSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            playSit();
        }
    }
    /// <summary>
    /// Loops Defeated and returns to idle at the first completion, since callbackIdleErr checks no
    /// count.
    /// </summary>
    public void PlayErr()
    {
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Defeated"], true);
        track.Complete += callbackIdleErr;
    }
    /// <summary>
    /// Defeated, then the side-view sit at the first completion.
    /// </summary>
    public void PlayInputErr()
    {
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Defeated"], true);
        track.Complete += callbackInputErr;
    }
    void callbackInputErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        playSit();

    }
    Image mirr { get; set; }
    /// <summary>
    /// Each call creates a new mirr image at (250, 130) with scale 2.5 and starts its pulse;
    /// closeMirr hides rather than destroys it and needs showMirr to have run, otherwise mirr is
    /// null.
    /// </summary>
    public void showMirr()
    {
        mirr = UguiMaker.newImage("mirr",transform, "picnictogether_sprite", "mirr", true,LoadResourcesEnum.Ab);
        mirr.transform.localScale = Vector3.one * 2.5f;
        mirr.transform.localPosition = new Vector3(250, 130, 0);
        StartCoroutine("TplayMirr");
    }
    public void closeMirr()
    {
        
        StopCoroutine("TplayMirr");
        mirr.enabled=false;
    }
    /// <summary>
    /// Pulses the scale between 2.3 and 2.7: j grows by 0.02, so one sine period takes 50 steps of
    /// at least 0.01 s, repeated until closeMirr stops the coroutine by name.
    /// </summary>
    IEnumerator TplayMirr()
    {
        Vector3 startScale = Vector3.one * 2.5f;
        while (true)
        {
            float j = 0;
            while (j < 1)
            {
                mirr.transform.localScale = startScale + Vector3.one * 0.2f * Mathf.Sin(2 * Mathf.PI * j);
                yield return new WaitForSeconds(0.01f);
                j += 0.02f;
            }


        }

    }

    Image topPack { get; set; }
    /// <summary>
    /// mName is set before showZheng because setOffset switches on it. mSpine is null only before
    /// the first view switch, so the child skeletons "spine" and "spine_ce" are looked up once; the
    /// containers and pack image are also built once, while createQiqiu adds balloons on every
    /// call.
    /// </summary>
    public void setData(int road,  string _name, int num)
    {
        mName = _name;
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpineZheng = transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
            mSpineCe = transform.Find("spine_ce").gameObject.GetComponent<SkeletonGraphic>();
        }


        if (null == GoodsContain)
        {
            qiqiuContain = UguiMaker.newGameObject("qiqiuContain", this.transform);
            qiqiuRect = qiqiuContain.GetComponent<RectTransform>();
            GoodsContain = UguiMaker.newGameObject("GoodsContain", this.transform);
            goodsRect = GoodsContain.GetComponent<RectTransform>();
            topPack = UguiMaker.newImage("toppack", this.transform, "picnictogether_sprite", "toppack_zheng", true, LoadResourcesEnum.Ab);

        }
        mNum = num;
        createQiqiu();
        currNodle = -1;
        mRoad = road;
        showZheng();
    }

 /// <summary>
 /// Adds balloons 1 to mNum, each a white line sized, rotated and placed from QiQiuData plus the
 /// matching qiqiu_ sprite at twice size; mNum 3 gives balloons 1, 2 and 3, and mNum 0 adds none.
 /// </summary>
 void createQiqiu() {
        int j = mNum+1;
        for (int i = 1;i < j;i++)
        {
            QiQiuData qqData = new QiQiuData(i);
            Image pline = UguiMaker.newImage("line_"+i, qiqiuContain.transform, "public", "white", true, LoadResourcesEnum.Ab);
            pline.rectTransform.sizeDelta = new Vector2(qqData.lineWidth, 5);
            pline.transform.localEulerAngles = new Vector3(0, 0, qqData.lineAngle);
            pline.transform.localPosition = qqData.linePos;
            Image image = UguiMaker.newImage("qiqiu_"+i,qiqiuContain.transform, "picnictogether_sprite", "qiqiu_"+i, true, LoadResourcesEnum.Ab);
            image.transform.localPosition = qqData.pos;
            image.transform.localScale = Vector3.one*2;
            
        }
    }
    Spine.Bone bone { get; set; }

    /// <summary>
    /// Switches to side view: offsets, active object, mSpine, pack sprite at 1.26 scale, name
    /// dictionary and bone all change together, since LateUpdate and every play method read them.
    /// The bone is looked up again because each skeleton has its own "bang".
    /// </summary>
    void closeZheng()
    {

        setOffset("ce");
        mSpineZheng.gameObject.active = false;
        mSpineCe.gameObject.active = true;
        mSpine = mSpineCe;
        if (null != topPack)
        {
            topPack.sprite = ResManager.GetSprite("picnictogether_sprite", "toppack_ce", LoadResourcesEnum.Ab);
            topPack.transform.localScale = 1.26f * Vector3.one;
        }
        spine_name = spine_ce_name;
        bone = mSpine.Skeleton.FindBone("bang");
        if (null != GoodsContain)
            GoodsContain.transform.localPosition = containPos;
    }
    /// <summary>
    /// Front-view counterpart of closeZheng; the pack returns to scale 1, or 1.1 for rabbit, and
    /// the idle names become reachable again.
    /// </summary>
    void showZheng()
    {
        setOffset("zheng");
        mSpineCe.gameObject.active = false;
        mSpineZheng.gameObject.active = true;
        mSpine = mSpineZheng;
        if (null != topPack)
        {
            topPack.sprite = ResManager.GetSprite("picnictogether_sprite", "toppack_zheng",LoadResourcesEnum.Ab);
            topPack.transform.localScale = 1f * Vector3.one;
            if (mName == "rabbit")
                topPack.transform.localScale = 1.1f * Vector3.one;
        }
        spine_name = spine_zheng_name;
        bone = mSpine.Skeleton.FindBone("bang");
        if (null != GoodsContain)
            GoodsContain.transform.localPosition = containPos;
    }
    /// <summary>
    /// Returns the bone of whichever view was switched in last.
    /// </summary>
    public Spine.Bone getBone()
    {
        
        return bone;
    }

    Dictionary<string, string> spine_zheng_name = new Dictionary<string, string>();
    Dictionary<string, string> spine_ce_name = new Dictionary<string, string>();
    Dictionary<string, string> spine_name { get; set; }
    RectTransform qiqiuRect { get; set; }
    RectTransform goodsRect { get; set; }
    GameObject GoodsContain { get; set; }
    GameObject qiqiuContain { get; set; }
    /// <summary>
    /// Uses Add, so a second call throws on duplicate keys. Idle and its random variants exist only
    /// for the front view, and Go and Sit only for the side view, which is why callers switch view
    /// before looking those up.
    /// </summary>
    public void SetSpineName()
    {
        spine_zheng_name.Add("Idle", "Idle");
        spine_zheng_name.Add("random1", "Idle_random1");
        spine_zheng_name.Add("random2", "Idle_random2");
        spine_zheng_name.Add("Succeed", "Succeed");
        spine_zheng_name.Add("Defeated", "Defeated");
        spine_zheng_name.Add("Walk", "Walk");

        spine_ce_name.Add("Go", "Go");
        spine_ce_name.Add("gorandom", "Go_random");
        spine_ce_name.Add("Succeed", "Succeed");
        spine_ce_name.Add("Defeated", "Defeated");
        spine_ce_name.Add("Sit", "Sit");

        spine_ce_name.Add("sitrandom", "Sit_random");
    }


    /// <summary>
    /// Sit exists only in the side dictionary, so closeZheng runs first.
    /// </summary>
    public void playSit()
    {
        closeZheng();
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Sit"], true);
    }
    /// <summary>
    /// Idle exists only in the front dictionary, so the front view has to be active; the walk
    /// coroutines call showZheng first.
    /// </summary>
    public void PlayIdle()
    {
        mSpine.AnimationState.ClearTracks();
        Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name["Idle"], true);
        track.Complete += callbackIdle0;
    }
    /// <summary>
    /// After the second idle pass picks variant 1 or 2 from Random.Range(0, 1000) % 2 + 1; a roll
    /// of 437 gives 2 and Idle_random2. FindAnimation returns null when the skeleton lacks that
    /// animation, and idle simply restarts; otherwise the variant loops and callbackIdle1 restarts
    /// idle after its first pass.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(loopCount == 2)
        {
            int num = UnityEngine.Random.Range(0, 1000)% 2+1;
            string str = "random" + num;
            Spine.Animation animation=  mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[str]);
            if(animation!=null)
            {
                Spine.TrackEntry track = mSpine.AnimationState.SetAnimation(1, spine_name[str], true);
                track.Complete += callbackIdle1;
            }
            else
            {
                PlayIdle();
            }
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
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }
    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    /// <summary>
    /// Fixed layout for balloon slots 1 to 7: the balloon position, and the position, angle and
    /// width of its string line. Indexes outside 1 to 7 match no case and leave all four at their
    /// zero defaults.
    /// </summary>
    public class QiQiuData {
        public QiQiuData(int index) {
            setQiqiuPos(index);
            setLineAngle(index);
            setLinePos(index);
            setLineWidth(index);
        }
        public float lineAngle { get; set; }
        public Vector3 linePos { get; set; }
        public float lineWidth { get; set; }
        void setLinePos(int index)
        {
            switch (index)
            {
                case 1:
                    linePos = new Vector3(-301.0f , 374, 0);
                    break;
                case 2:
                    linePos = new Vector3(-245.39f, 379, 0);
                    break;
                case 3:
                    linePos = new Vector3(-165.5f, 436.81f, 0);
                    break;
                case 4:
                    linePos = new Vector3(-207, 436, 0);
                    break;
                case 5:
                    linePos = new Vector3(-272.5f, 435.19f, 0);
                    break;
                case 6:
                    linePos = new Vector3(-196.2f, 382, 0);
                    break;
                case 7:
                    linePos = new Vector3(-290, 447, 0);
                    break;


            }
        }
        void setLineAngle(int index)
        {
            switch (index)
            {
                case 1:
                    lineAngle = 120.0f ;
                    break;
                case 2:
                    lineAngle = 274;
                    break;
                case 3:
                    lineAngle = 72f;
                    break;
                case 4:
                    lineAngle = 87f;
                    break;
                case 5:
                    lineAngle = 105f;
                    break;
                case 6:
                    lineAngle = 78;
                    break;
                case 7:
                    lineAngle = 0;
                    break;


            }
        }
        void setLineWidth(int index)
        {
            switch (index)
            {
                case 1:
                    lineWidth = 272.52f ;
                    break;
                case 2:
                    lineWidth = 258;
                    break;
                case 3:
                    lineWidth = 395f;
                    break;
                case 4:
                    lineWidth = 350f;
                    break;
                case 5:
                    lineWidth = 344;
                    break;
                case 6:
                    lineWidth = 248;
                    break;
                // Slot 7 gets a zero-width line, so its line image has no visible length.
                case 7:
                    lineWidth = 0;
                    break;


            }
        }
        void setQiqiuPos(int index)
        {
            switch (index)
            {
                case 1:
                    pos = new Vector3(-344 , 502, 0);
                    break;
                case 2:
                    pos = new Vector3(-235 , 502, 0);
                    break;
                case 3:
                    pos = new Vector3(-125 , 593, 0);
                    break;
                case 4:
                    pos = new Vector3(-207 , 602, 0);
                    break;
                case 5:
                    pos = new Vector3(-290 , 575, 0);
                    break;
                case 6:
                    pos = new Vector3(-143, 493, 0);
                    break;
                case 7:
                    pos = new Vector3(-290, 447, 0);
                    break;


            }
        }
        public Vector3 pos { get; set; }
    }
}
