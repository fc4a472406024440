/*
 * Runs the first level of an inside/outside lesson. Init builds a wide background holding an
 * animal and a desk, and Begin gives the animal a random indoor animation and a spoken prompt.
 * Update detects clicks on the animal by physics raycast and restarts TClkck, which counts clicks
 * in mdata_process. The first click walks the animal outside to play ball while the background
 * scrolls left. Later clicks label "outside", walk the animal back to read, label "inside", then
 * start TBegin2, which swaps in a fruit plate. Rolling the three clickable fruits awards a star
 * and loads "guanka2". All stages share the guide hand mGuide, which is created lazily, hidden on
 * clicks and shown again by timers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Init must run before Begin, because TBegin and every later step use mBg and mAnimal, which Init
/// creates.
/// </summary>
public class KnowInOutSideGuanka1 : MonoBehaviour {

    //初始化
    RawImage mBg;
    KnowInOutSideAnimal mAnimal;
    Image mDesk;
    
    //开始
    RawImage mBg1;
    Image mDisk;
    List<Image> mFruits = new List<Image>();
    List<Image> mShadow = new List<Image>();
    RawImage mBlueBig;
    RawImage mBlueSmall;

    GuideHandCtl mGuide;

    /// <summary>
    /// Each animal click raises this by one. The value 1 runs the walk-outside branch of TClkck,
    /// and any higher value runs the outside/inside labelling branch.
    /// </summary>
    int mdata_process = 0;//通过点击下一阶段 0 初始化 1在里面 2 在外面
    /// <summary>
    /// pos_ball.x is where the outward walk stops, and pos_read.x is where the return walk stops.
    /// pos_eat and pos_write are the starting spots that match the two random indoor animations.
    /// </summary>
    Vector3 pos_ball = new Vector3(246, -350, 0);
    Vector3 pos_eat = new Vector3(-571.4f, -339.72f, 0);
    Vector3 pos_read = new Vector3(-264.3f, -351.22f, 0);
    Vector3 pos_write = new Vector3(-524.44f, -334.8f, 0);
        
    public void Init()
    {
        mBg = UguiMaker.newRawImage("mBg", transform, "knowinoutside_texture", "bg1");
        mAnimal = KnowInOutSideAnimal.Create(mBg.transform);
        mDesk = UguiMaker.newImage("mDesk", mBg.transform, "knowinoutside_sprite", "desk", false, LoadResourcesEnum.Ab);

        // With the pivot on the left edge and the anchor at -gWidth/2, the 1734-wide background
        // starts flush with the screen's left edge and overhangs the right, which leaves room to
        // scroll it left later.
        mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
        mBg.rectTransform.pivot = new Vector2(0, 0.5f);
        mBg.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f, 0);

        mDesk.rectTransform.anchoredPosition = new Vector2(-527.7f, -298);

        // Parks the animal far off screen until TBegin picks its animation and position.
        mAnimal.mRtran.anchoredPosition3D = new Vector3(9999, 9999);
    }

    public void Begin()
    {
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin()
    {
        // Range(0, 1000) yields 0 to 999, so the remainder is 0 or 1, each for 500 of the values.
        switch (UnityEngine.Random.Range(0, 1000) % 2)
        {
            case 0:
                mAnimal.PlayEat();
                mAnimal.mRtran.anchoredPosition3D = pos_eat;
                break;
            case 1:
                mAnimal.PlayWrite();
                mAnimal.mRtran.anchoredPosition3D = pos_write;
                break;
        }

        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("仔细看看哪里是里面哪里是外面" + ApkInfo.GetTipsLastName(), 1, true);

        yield return new WaitForSeconds(5);

        // The prompt and guide hand appear only if the animal still hasn't been clicked after the
        // 5 second wait.
        if (mdata_process == 0)
        {
            KnowInOutSideCtl.instance.mSound.PlayTipRandomDefaultAb(new List<string>() { "点击房间里的小动物试试吧" + ApkInfo.GetTipsLastName(),
                                                                                         "点点房间里的小动物看看他在干什么" + ApkInfo.GetTipsLastName() });
            mGuide = GuideHandCtl.Create(mBg.transform);
            mGuide.GuideTipClick(0.8f, 0.7f);
            mGuide.transform.localPosition = mAnimal.transform.localPosition + new Vector3(30, 70, 0);
        }
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//按下鼠标方向的射线

            // Reads the parent of every hit collider's object, so each collider within 100 units
            // of the camera ray needs a parent transform.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100);

            foreach (RaycastHit hit in hits)//遍历所有被碰撞的物体
            {
                if (hit.collider.gameObject.transform.parent.name.Equals("spine_animal"))
                {
                    // Stopping by name ends any running TClkck before a new one starts. A click
                    // during a walk therefore cuts that walk short and moves to the next stage.
                    StopCoroutine("TClkck");
                    StartCoroutine("TClkck");
                    break;
                }
            }
        }
    }

    IEnumerator TClkck()
    {
        // SetBox is switched off on every click and switched on again only once the ball animation
        // starts outside.
        mAnimal.SetBox(false);
        mdata_process++;
        if (null != mGuide)
        {
            mGuide.gameObject.SetActive(false);
        }
        if (mdata_process == 1)
        {
            bool bg_flag = false;
            Vector3 pos0 = Vector3.zero;

            // If the current animation is neither "eat" nor "write", pos0 stays at zero and no tip
            // plays.
            switch (mAnimal.mCurentAnimation)
            {
                case "eat":
                    pos0 = pos_eat;
                    KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("我在房间里吃饭" + ApkInfo.GetTipsLastName());
                    break;
                case "write":
                    pos0 = pos_write;
                    KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("我在房间里写作业" + ApkInfo.GetTipsLastName());
                    break;

            }
            
            yield return new WaitForSeconds(3.5f);

            // Forcing y to -340 keeps the walk nearly level. For example, from (-571.4, -340) to
            // pos_ball (246, -350) the normalized step is about (0.99993, -0.0122), so each tick
            // moves almost exactly 5 units right.
            pos0.y = -340;
            mAnimal.PlayWalk();
            mAnimal.mRtran.anchoredPosition = pos0;

            // A looping footstep source lives on this object only for the length of the walk, then
            // it is stopped and destroyed.
            AudioSource audio_walk = gameObject.AddComponent<AudioSource>();
            audio_walk.clip = ResManager.GetClip("knowinoutside_sound", "走路");
            audio_walk.loop = true;
            audio_walk.Play();

            // The loop ends once x reaches pos_ball.x and may overshoot it by up to one 5-unit
            // step.
            while (mAnimal.mRtran.anchoredPosition.x < pos_ball.x)
            {
                mAnimal.mRtran.anchoredPosition3D += 5 * (pos_ball - pos0).normalized;

                if (!bg_flag)
                {
                    // mAnimal is a child of mBg, so on screen the animal gains only 3 units per
                    // tick: it moves 5 right while the background moves 2 left.
                    mBg.rectTransform.anchoredPosition += new Vector2(-2, 0);

                    // Once the background's right edge (x + 1734) would move inside the screen's
                    // right edge, it is pinned exactly there and scrolling stops.
                    if (mBg.rectTransform.anchoredPosition.x + 1734 < Common.gWidth * 0.5f)
                    {
                        bg_flag = true;
                        mBg.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 1734, 0);
                    }
                }

                yield return new WaitForSeconds(0.01f);
            }

            audio_walk.Stop();
            Destroy(audio_walk);


            mAnimal.PlayBall();
            mAnimal.SetBox(true);

            yield return new WaitForSeconds(5);

            // The hand reappears only if no further click came during the wait. It reuses the
            // hidden instance or creates one beside the animal.
            if (mdata_process == 1)
            {
                if (null == mGuide)
                {
                    mGuide = GuideHandCtl.Create(mBg.transform);
                    mGuide.GuideTipClick(0.8f, 0.7f);
                }
                else
                {
                    mGuide.gameObject.SetActive(true);
                }
                mGuide.transform.localPosition = mAnimal.transform.localPosition + new Vector3(30, 70, 0);
                mGuide.GuideTipClick(0.8f, 0.7f);
            }
        }
        else
        {
            // Handles the second and any later click.
            Debug.Log("在外面打球");
            KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("我在房间外拍皮球" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(4);

            //显示外面
            RawImage raw_out = UguiMaker.newRawImage("raw_out", mBg.transform, "knowinoutside_texture", "blue_out");
            raw_out.rectTransform.sizeDelta = new Vector2(1035, 826);
            raw_out.rectTransform.anchoredPosition = new Vector2(355.98f, 65);

            Text text_out = UguiMaker.newText("text_out", raw_out.transform);
            text_out.text = "外面";
            text_out.rectTransform.sizeDelta = new Vector2(232, 100);
            text_out.fontSize = 100;
            text_out.rectTransform.anchoredPosition = new Vector2(102, -46);
            KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("外面" + ApkInfo.GetTipsLastName());

            // i goes 0, 0.05, …, so p = 1 + 0.5·sin(πi) rises from 1 to 1.5 at i = 0.5 and falls
            // back near 1, which gives a single pulse of about 20 ticks.
            for (float i = 0; i < 1; i += 0.05f)
            {
                float p = Mathf.Sin(Mathf.PI * i) * 0.5f + 1;
                text_out.transform.localScale = new Vector3(p, p, 1);
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(1f);
            raw_out.gameObject.SetActive(false);

            mAnimal.PlayWalk();
            // A negative x scale flips the animal to face left for the walk back.
            mAnimal.transform.localScale = new Vector3(-1, 1, 1);

            bool bg_flag = false;

            // The walk direction is measured from wherever the ball scene left the animal.
            Vector3 pos0 = mAnimal.mRtran.anchoredPosition3D;

            AudioSource audio_walk = gameObject.AddComponent<AudioSource>();
            audio_walk.clip = ResManager.GetClip("knowinoutside_sound", "走路");
            audio_walk.loop = true;
            audio_walk.Play();

            // This walk has no clamp: the background moves 3 per tick until its x passes
            // -gWidth/2, so it can overshoot by up to 3.
            while (mAnimal.mRtran.anchoredPosition.x > pos_read.x)
            {
                mAnimal.mRtran.anchoredPosition3D += 5 * (pos_read - pos0).normalized;

                if (!bg_flag)
                {
                    mBg.rectTransform.anchoredPosition += new Vector2(3, 0);

                    if (mBg.rectTransform.anchoredPosition.x > Common.gWidth * -0.5f)
                    {
                        bg_flag = true;
                    }
                }

                yield return new WaitForSeconds(0.01f);
            }

            audio_walk.Stop();
            Destroy(audio_walk);

            mAnimal.PlayRead();
            KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("我在房间里面看书" + ApkInfo.GetTipsLastName());

            yield return new WaitForSeconds(3.5f);

            //显示里面
            RawImage raw_in = UguiMaker.newRawImage("raw_in", mBg.transform, "knowinoutside_texture", "blue_in");
            raw_in.rectTransform.sizeDelta = new Vector2(832, 357);
            raw_in.rectTransform.anchoredPosition = new Vector2(-449, -167);

            Text text_in = UguiMaker.newText("text_in", raw_in.transform);
            text_in.text = "里面";
            text_in.rectTransform.sizeDelta = new Vector2(232, 100);
            text_in.fontSize = 100;
            KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("里面" + ApkInfo.GetTipsLastName());

            for (float i = 0; i < 1; i += 0.05f)
            {
                float p = Mathf.Sin(Mathf.PI * i) * 0.5f + 1;
                text_in.transform.localScale = new Vector3(p, p, 1);
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(2f);
            raw_in.gameObject.SetActive(false);

            // Runs the fruit stage as a separate coroutine after both labels have been shown.
            StartCoroutine("TBegin2");
        }

    }

    /// <summary>
    /// Builds the fruit scene behind the current background, slides the old background up and out,
    /// then prompts for fruit clicks.
    /// </summary>
    IEnumerator TBegin2()
    {
        if (null != mGuide)
        {
            Destroy(mGuide.gameObject);
            mGuide = null;
        }

        mBg1 = UguiMaker.newRawImage("mBg1", transform, "knowinoutside_texture", "bg2");
        mBg1.rectTransform.sizeDelta = new Vector2(1734, 960);
        // As first sibling, bg2 draws behind mBg, so it is hidden until mBg slides away.
        mBg1.transform.SetAsFirstSibling();

        mBlueBig = UguiMaker.newRawImage("mBlueBig", mBg1.transform, "knowinoutside_texture", "blue_big");
        mBlueBig.rectTransform.sizeDelta = new Vector2(1800, 1800);
        mBlueBig.rectTransform.anchoredPosition = new Vector2(-25.89f, -52.79f);
        Text text_big = UguiMaker.newText("text_big", mBlueBig.transform);
        text_big.text = "外面";
        text_big.alignment = TextAnchor.MiddleCenter;
        text_big.rectTransform.sizeDelta = new Vector2(232, 200);
        text_big.fontSize = 100;
        text_big.rectTransform.anchoredPosition = new Vector2(-390, 50);
        text_big.alignment = TextAnchor.MiddleCenter;

        RawImage green_quan = UguiMaker.newRawImage("green_quan", mBlueBig.transform, "knowinoutside_texture", "blue_small");
        green_quan.rectTransform.anchoredPosition = new Vector2(20, 42);
        green_quan.rectTransform.sizeDelta = new Vector2(529, 358);

        // The large outside overlay stays hidden until the last clickable fruit has rolled.
        mBlueBig.gameObject.SetActive(false);

        mDisk = UguiMaker.newImage("mDisk", mBg1.transform, "knowinoutside_sprite", "disk", false, LoadResourcesEnum.Ab);
        mDisk.rectTransform.anchoredPosition = new Vector2(-7, -13.35f);
        // names and poss are parallel arrays. Index i also becomes the fruit's object name and its
        // slot in both mFruits and mShadow, and TOnClkFruit relies on that match.
        string[] names = { "fruit0", "fruit0", "fruit0", "fruit1", "fruit1", "fruit1", "fruit1", "fruit1" };

        Vector3[] poss = { new Vector3(53, 97, 0), new Vector3(130, 37, 0), new Vector3(97, -52, 0), new Vector3(-59, 90, 0),
                              new Vector3(-3, 25, 0), new Vector3(-132, 20, 0), new Vector3(-104, -55, 0),new Vector3(0,-78,0) };

        for (int i = 0; i < names.Length; i++)
        {
            Image fruit = UguiMaker.newImage(i.ToString(), mBg1.transform, "knowinoutside_sprite", names[i],true, LoadResourcesEnum.Ab);
            fruit.rectTransform.anchoredPosition3D = poss[i];
            mFruits.Add(fruit);

            Image shadow = UguiMaker.newImage("shadow", mBg1.transform, "public", "shadow",true, LoadResourcesEnum.Ab);
            shadow.rectTransform.sizeDelta = new Vector2(90, 30);
            shadow.color = new Color32(0, 0, 0, 90);
            // Index 2 places each shadow low in mBg1's child order, under the fruits. Each new
            // shadow pushes the earlier ones one index up.
            shadow.transform.SetSiblingIndex(2);
            mShadow.Add(shadow);

            if (i < 3)
            {
                shadow.rectTransform.anchoredPosition3D = fruit.rectTransform.anchoredPosition3D + new Vector3(2, -50);
            }
            else
            {
                shadow.rectTransform.anchoredPosition3D = fruit.rectTransform.anchoredPosition3D + new Vector3(-5.7f, -50);
            }

            //可点击
            if (i < 3)
            {
                // A 62 degree start tilt matches angle0 in TOnClkFruit, since 422 = 62 + 360, so
                // the roll begins without a jump.
                fruit.transform.localEulerAngles = new Vector3(0, 0, 62);
                Button btn = fruit.gameObject.AddComponent<Button>();
                btn.transition = Selectable.Transition.None;
                switch (i)
                {
                    case 0:
                        btn.onClick.AddListener(OnClkFruit1);
                        break;
                    case 1:
                        btn.onClick.AddListener(OnClkFruit2);
                        break;
                    case 2:
                        btn.onClick.AddListener(OnClkFruit3);
                        break;
                }
            }
        }

        mBlueSmall = UguiMaker.newRawImage("mBlueSmall", mBg1.transform, "knowinoutside_texture", "blue_small");
        mBlueSmall.rectTransform.sizeDelta = new Vector2(523, 340);
        mBlueSmall.rectTransform.anchoredPosition = new Vector2(-5.08f, -8.77f);
        // Puts the inside overlay under the fruits so they remain visible over it.
        mBlueSmall.rectTransform.SetSiblingIndex(2);
        mBlueSmall.gameObject.SetActive(false);

        Text text_small = UguiMaker.newText("text_small", mBg1.transform);
        text_small.text = "里面";
        text_small.alignment = TextAnchor.MiddleCenter;
        text_small.rectTransform.sizeDelta = new Vector2(232, 100);
        text_small.fontSize = 100;
        text_small.rectTransform.anchoredPosition = new Vector2(20, 20f);
        text_small.gameObject.SetActive(false);

        KnowInOutSideCtl.instance.mSound.PlayShort("素材出去通用");

        // Lerps mBg's y from its current value toward 960 over about 20 ticks. i never reaches 1,
        // so the last frame stops just short before the object is destroyed.
        Vector3 pos0 = mBg.rectTransform.anchoredPosition3D;
        Vector3 pos1 = pos0;
        pos1.y = 960;
        for (float i = 0; i < 1; i += 0.05f)
        {
            mBg.rectTransform.anchoredPosition = Vector3.Lerp(pos0, pos1, i);

            yield return new WaitForSeconds(0.01f);
        }

        Destroy(mBg.gameObject);

        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("点击橘子看看吧" + ApkInfo.GetTipsLastName(), 1,true);
        // The hand points at a fruit after 3 seconds unless a fruit click cancels it first.
        Invoke("InvokeShowGuideFruit", 3);
    }

    public void OnClkFruit1()
    {
        // Clearing raycastTarget both blocks repeat clicks and marks the fruit as rolled.
        // TOnClkFruit and InvokeShowGuideFruit read this flag.
        mFruits[0].raycastTarget = false;
        StartCoroutine(TOnClkFruit(mFruits[0]));
    }

    public void OnClkFruit2()
    {
        mFruits[1].raycastTarget = false;
        StartCoroutine(TOnClkFruit(mFruits[1]));
    }

    public void OnClkFruit3()
    {
        mFruits[2].raycastTarget = false;
        StartCoroutine(TOnClkFruit(mFruits[2]));
    }

    IEnumerator TOnClkFruit(Image fruit)
    {
        // Cancels any pending InvokeShowGuideFruit so the hand doesn't pop up mid-roll.
        CancelInvoke();
        if (null != mGuide)
        {
            mGuide.gameObject.SetActive(false);
        }
        bool isreturn = false;
        // The check runs after the clicked fruit's flag was cleared, so isreturn stays false only
        // for the last of the three.
        if (mFruits[0].raycastTarget || mFruits[1].raycastTarget || mFruits[2].raycastTarget)
        {
            isreturn = true;
        }
        if (null != mGuide)
        {
            mGuide.gameObject.SetActive(false);
        }
        KnowInOutSideCtl.instance.mSound.PlayShortDefaultAb("木球滚动", 0.5f);
        int index = mFruits.IndexOf(fruit);
        // Over about 56 ticks of 0.018, the fruit turns from 422 to 272 degrees, a 150 degree
        // roll, while sliding about 280 units right.
        Vector3 angle0 = new Vector3(0, 0, 422);
        Vector3 angle1 = new Vector3(0, 0, 272);
        for (float i = 0; i < 1; i += 0.018f)
        {
            fruit.transform.localEulerAngles = Vector3.Lerp(angle0, angle1, i);
            fruit.transform.localPosition += new Vector3(5, 0, 0);

            // The shadow follows at a fixed (2, -50) offset, looked up by the fruit's list index.
            mShadow[index].rectTransform.anchoredPosition3D = fruit.rectTransform.anchoredPosition3D + new Vector3(2, -50, 0);

            yield return new WaitForSeconds(0.01f);
        }

        // If other fruits are still waiting, the roll ends here and the hand is rescheduled for
        // the next one.
        if (isreturn)
        {
            Invoke("InvokeShowGuideFruit", 3);
            yield break;
        }

        // Only the last roll reaches this point. The outside and inside explanations then play in
        // order.
        yield return new WaitForSeconds(1f);
        CancelInvoke();
        if (null != mGuide)
        {
            mGuide.gameObject.SetActive(false);
        }
        mBlueBig.gameObject.SetActive(true);

        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("橘子在盘子外面" + ApkInfo.GetTipsLastName());

        // text_big is a child of mBlueBig, created in TBegin2.
        Transform text_big = mBlueBig.transform.Find("text_big");
        // A step of 0.04 gives a 25-tick pulse peaking at 1.5× scale.
        for (float i = 0; i < 1; i += 0.04f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f + 1;
            text_big.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(3.5f);
        mBlueBig.gameObject.SetActive(false);
        mBlueSmall.gameObject.SetActive(true);

        // text_small hangs directly under mBg1, not under mBlueSmall, so it is found and shown
        // separately.
        Transform text_small = mBg1.transform.Find("text_small");
        text_small.gameObject.SetActive(true);

        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("苹果在盘子里面" + ApkInfo.GetTipsLastName());

        for (float i = 0; i < 1; i += 0.04f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f + 1;
            text_small.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(3.5f);
        // Award, fireworks and praise play in that order, and the scene change comes 2 seconds
        // after the praise.
        TopTitleCtl.instance.AddStar();

        ParticleSystem ef = ResManager.GetPrefab("effect_lihua", "effect_correct").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(ef.gameObject, transform, "effect_correct", new Vector3(0, -500, 0), Vector3.one);
        ef.Play();
        // The scene change happens only while the controller instance still exists.
        if (KnowInOutSideCtl.instance)
        {
            KnowInOutSideCtl.instance.mSound.PlayShortDefaultAb("礼炮");
            KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("你真厉害" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(2);
            KnowInOutSideCtl.instance.GotoScene("guanka2");
        }
    }

    /// <summary>
    /// Points the hand at the first entry in mFruits whose raycastTarget is still set, and does
    /// nothing when none is.
    /// </summary>
    public void InvokeShowGuideFruit()
    {
        bool flag = true;
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < mFruits.Count; i++)
        {
            if (mFruits[i].raycastTarget)
            {
                flag = false;
                pos = mFruits[i].transform.localPosition;
                break;
            }
        }

        if (flag)
        {
            return;
        }

        if (null == mGuide)
        {
            // Unlike the earlier stages, this hand is parented to this object, because mBg has
            // been destroyed by now.
            mGuide = GuideHandCtl.Create(transform);
            mGuide.GuideTipClick(0.8f, 0.7f);
        }
        else
        {
            mGuide.gameObject.SetActive(true);
        }
        // Offsets the hand below and to the right of the fruit's local position.
        mGuide.transform.localPosition = pos + new Vector3(40, -30, 0);
        mGuide.GuideTipClick(0.8f, 0.7f);
    }
}
