/*
 * Runs a sorting game in which five animals stand on stations and are dragged onto numbered seats
 * of a car, then checked with a flag button. Start and Reset launch TStart, which builds the scene
 * once, places stations and animals for the current level, swings the flag in and drives the car
 * in. Only then does it set temp_control, so Update accepts drags. Update picks an animal up on
 * press, follows the pointer and marks the seat under it, then seats the animal or sends it back
 * on release. Pressing the flag runs TOnClkOk, which checks each seat against mdata_animal_ids,
 * reports gaps or mistakes, and on success drives the car off and moves on to the next car or
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

/// <summary>
/// The Awake sets the static instance to the scene controller, so other scripts can reach it. It
/// uses BaseScene's mSceneType and CallLoadFinishEvent in Start.
/// </summary>
public class LineUpCarCtl : BaseScene
{
    public static LineUpCarCtl instance = null;

    public LineUpCarCar mCar;
    public List<LineUpCarStation> mStations = new List<LineUpCarStation>();
    public List<LineUpCarAnimal> mAnimals = new List<LineUpCarAnimal>();
    public ParticleSystem mEffectRain, mGuideHand;
    public RectTransform mScene;
    public Image mBg;
    public Image mGrass0, mGrass1;
    public Button mTip;
    /// <summary>
    /// Level number, 1 or 2, which selects the station layout in TStart. Each level plays car 0 and
    /// then car 1, tracked by mdata_car_id.
    /// </summary>
    public int mdata_guanka = 1;
    public int mdata_car_id = 0;
    /// <summary>
    /// Direction sign, 1 or -1. It mirrors the car's entry and exit and the flag's swing.
    /// </summary>
    public int mdata_side = 1;
    /// <summary>
    /// Order of animal ids for the round: animal i gets id mdata_animal_ids[i], and seat k is
    /// correct only for the id at index k.
    /// </summary>
    public List<int> mdata_animal_ids = new List<int>() { 0, 1, 2, 3, 4 };

    /// <summary>
    /// Anchored position of the animal when it was picked up. Moving more than 10 units from it
    /// counts as a drag.
    /// </summary>
    Vector3 temp_pos = Vector3.zero;
    /// <summary>
    /// Offset from the pointer to the animal at pickup. It keeps the grabbed point under the
    /// pointer instead of snapping the animal's pivot to it.
    /// </summary>
    Vector3 temp_mouse_pos = Vector3.zero;
    /// <summary>
    /// Set once and never cleared, so the guide hand appears only the first time the car fills.
    /// </summary>
    bool temp_isshow_guide = false;
    /// <summary>
    /// Input gate shared by Update and TOnClkOk. It is true only between the car driving in and a
    /// correct answer.
    /// </summary>
    bool temp_control = false;

    public SoundManager mSound{ get; set; }

    void Awake()
    {
        instance = this;
        // Created in Awake so it exists before Start's coroutine plays sounds.
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("lineupcar_sound");
    }

    void Start ()
    {
        mSceneType = SceneEnum.LineUpCar;
        CallLoadFinishEvent();
        // A fresh scene always starts at level 1. Passing true makes TStart reset the top title.
        mdata_guanka = 1;
        StartCoroutine(TStart(true)); 
    }
	
	void Update ()
    {
        #region 1. 当没有数据时返回
        // Also false during the success sequence, so animals can't be moved while the car leaves.
        if(false == temp_control) { return; }
        #endregion

        #region 2. 开始鼠标拖拽
        if(Input.GetMouseButtonDown(0))
        {
            // Only the first hit carrying a LineUpCarAnimal is picked, because of the break below.
            var hits = Common.getMouseRayHits();
            foreach(var v in hits)
            {
                LineUpCarAnimal kk = v.collider.gameObject.GetComponent<LineUpCarAnimal>();
                if(null != kk)
                {
                    //0. 如果点击直接在车上弹回
                    if(null != kk.transform.parent.parent.GetComponent<LineUpCarCar>())
                    {
                        mCar.Shake();
                    }

                    //1. 设置
                    LineUpCarAnimal.gSelect = kk;
                    // An animal sitting in a seat box is a grandchild of the car. Moving it under
                    // mScene takes it out of that seat, and SetParent also makes it the last
                    // sibling, drawn over the others.
                    LineUpCarAnimal.gSelect.transform.SetParent(mScene);
                    LineUpCarAnimal.gSelect.Select();
                    temp_pos = LineUpCarAnimal.gSelect.mRtran.anchoredPosition3D;
                    // Example: animal at (100, 0) and pointer at (90, -5) give an offset of (10,
                    // 5), which is added back on every drag frame.
                    temp_mouse_pos = kk.mRtran.anchoredPosition3D - Common.getMouseLocalPos(mScene);
                    mSound.PlayShort("按钮2");
                    break;
                }
            }
        }
        #endregion

        #region 3. 计算偏移量
        if(Input.GetMouseButton(0))
        {
            if(null != LineUpCarAnimal.gSelect)
            {
                LineUpCarAnimal.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(mScene) + temp_mouse_pos;

                // The shadow hides only once the animal has moved past the 10-unit threshold. A
                // plain click keeps it.
                if(Vector3.Distance(temp_pos, LineUpCarAnimal.gSelect.mRtran.anchoredPosition3D) > 10)
                {
                    LineUpCarAnimal.gSelect.ShowShadow(false);
                }

                LineUpCarCar tin_car = null;
                var hits = Common.getMouseRayHits();
                foreach(var v in hits)
                {
                    // Seat colliders are children of the car, and each collider's GameObject name
                    // is parsed as the seat index, so those names must be integers.
                    tin_car = v.collider.gameObject.transform.parent.GetComponent<LineUpCarCar>();
                    if(null != tin_car)
                    {
                        mCar.ShowJiantou(int.Parse(v.collider.gameObject.name));
                        break;
                    }
                }
                // No seat under the pointer means no arrow.
                if(null == tin_car) { mCar.HideJiantou(); }
            }
        }
        #endregion

        #region 4. 鼠标拖拽结束
        if(Input.GetMouseButtonUp(0))
        {
            if(null != LineUpCarAnimal.gSelect)
            {
                // The same 10-unit threshold decides whether the release plays PlayBig.
                if(Vector3.Distance(temp_pos, LineUpCarAnimal.gSelect.mRtran.anchoredPosition3D) < 10) { }
                else
                {
                    LineUpCarAnimal.gSelect.PlayBig();
                }

                LineUpCarAnimal.gSelect.PlayIdle();

                //1. 判断是否放到车上
                int index = -1;
                var hits = Common.getMouseRayHits();
                foreach(var v in hits)
                {
                    LineUpCarCar kk = v.collider.gameObject.transform.parent.GetComponent<LineUpCarCar>();
                    if(null != kk)
                    {
                        index = int.Parse(v.collider.gameObject.name);
                        break;
                    }
                }

                if(-1 < index)
                {
                    mSound.PlayShort("开关切换驾驶舱1");
                    mCar.Shake();
                    mCar.PushInCar(LineUpCarAnimal.gSelect, index);

                    // Shown the first time all seats are filled. It is parented to the flag
                    // button, so it points at the check button.
                    if(false == temp_isshow_guide && true == mCar.FullCar())
                    {
                        temp_isshow_guide = true;
                        mGuideHand = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mGuideHand.gameObject, mTip.transform, "mGuideHand",
                            new Vector3(21.4f, 5.68f, 0), Vector3.one);
                        mGuideHand.Play();
                    }
                }
                else
                {
                    // Dropped off any seat, the animal goes back with ResetPos.
                    LineUpCarAnimal.gSelect.ResetPos();
                    mSound.PlayShort("move_reset");
                }

                //2. 置空
                LineUpCarAnimal.gSelect.UnSelect();
                // Clearing the selection ends the drag, so the hold and release branches skip
                // until the next press.
                LineUpCarAnimal.gSelect = null;
                mCar.HideJiantou();
            }
        }
        #endregion
    }
    /// <summary>
    /// Passed to GameOverCtl as the replay callback. It restarts at level 1, car 0, and resets the
    /// title.
    /// </summary>
    public void Reset()
    {
        mdata_guanka = 1;
        mdata_car_id = 0;
        StartCoroutine(TStart(true));
    }

    /// <summary>
    /// Moves every animal out of the car's seat boxes, so the seats are empty before TStart
    /// initialises the next car.
    /// </summary>
    public void ResetScene()
    {
        for(int i = 0; i < mAnimals.Count; i++)
        {
            mAnimals[i].transform.SetParent(mScene);
        }
    }

    /// <summary>
    /// 开始
    /// </summary>
    /// <returns></returns>
    IEnumerator TStart(bool is_reset)
    {
        // A null mBg marks the first run. Background, five stations parked far off screen, mScene
        // and grass are built once and reused.
        if(null == mBg)
        {
            mBg = UguiMaker.newImage("bg", transform, "lineupcar_sprite", "bg");
            for(int i = 0; i < 5; i++)
            {
                mStations.Add(UguiMaker.newGameObject("station" + i.ToString(), transform).AddComponent<LineUpCarStation>());
                mStations[i].Init();
                mStations[i].mRtran.anchoredPosition = new Vector3(999, 9999, 0);
            }

            mScene = UguiMaker.newGameObject("mScene", transform).GetComponent<RectTransform>();

            mGrass0 = UguiMaker.newImage("mGrass0", transform, "lineupcar_sprite", "grass0");
            mGrass1 = UguiMaker.newImage("mGrass1", transform, "lineupcar_sprite", "grass1");

            mGrass0.rectTransform.pivot = new Vector2(0, 0);
            mGrass1.rectTransform.pivot = new Vector2(1, 0);
            // With bottom-left and bottom-right pivots, the two grass images sit at the lower
            // screen corners, using Common.gWidth and gHeight.
            mGrass0.rectTransform.anchoredPosition = new Vector2(-0.5f * Common.gWidth - 1, -0.5f * Common.gHeight - 1);
            mGrass1.rectTransform.anchoredPosition = new Vector2(0.5f * Common.gWidth - 1, -0.5f * Common.gHeight - 1);
        }

        yield return new WaitForSeconds(0.2f);

        List<Vector3> poss = new List<Vector3>();
        mdata_side = 1;
        // mdata_guanka must be 1 or 2. Any other value leaves poss empty and the station loop
        // below fails on poss[i].
        switch(mdata_guanka)
        {
            case 1:
                {
                    // Level 1 stations are 140 units apart and level 2 stations 130, each stepping
                    // 3 units down. Level 2 flips mdata_side to -1.
                    poss.Add(new Vector3(80, -348, 0));
                    poss.Add(new Vector3(-60, -351, 0));
                    poss.Add(new Vector3(-200, -354, 0));
                    poss.Add(new Vector3(-340, -357, 0));
                    poss.Add(new Vector3(-480, -360, 0));
                    mdata_side = 1;
                }
                break;
            case 2:
                {
                    poss.Add(new Vector3(40, -348, 0));
                    poss.Add(new Vector3(-90, -351, 0));
                    poss.Add(new Vector3(-220, -354, 0));
                    poss.Add(new Vector3(-350, -357, 0));
                    poss.Add(new Vector3(-480, -360, 0));
                    mdata_side = -1;
                }
                break;
        }
        for(int i = 0; i < mStations.Count; i++)
        {
            // Each station sits 50 units left of its listed position. poss has five entries, so
            // there can be at most five stations.
            mStations[i].mRtran.anchoredPosition3D = poss[i] + new Vector3(-50, 0, 0);
            mStations[i].Show();
            mStations[i].gameObject.name = "station" + i.ToString();
        }

        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("素材出现通用音效");

        if(mAnimals.Count == 0)
        {
            for(int i = 0; i < 5; i++)
            {
                mAnimals.Add(UguiMaker.newGameObject("mAnimals" + i.ToString(), mScene).AddComponent<LineUpCarAnimal>());
            }
        }

        //1. 设置动物
        mdata_animal_ids = Common.BreakRank<int>(mdata_animal_ids);
        for(int i = 0; i < 5; i++)
        {
            mAnimals[i].Init(mdata_animal_ids[i]);
            mAnimals[i].mRtran.anchoredPosition3D = mStations[i].mRtran.anchoredPosition3D;
            mAnimals[i].mResetPos = mStations[i].mRtran.anchoredPosition3D;
            mAnimals[i].PlayIdle();
        }
        // Pop-in scale att = 0.5 + 0.5i + 0.3·sin(πi) over about 15 steps of 0.07. At i = 0.49 it
        // peaks near 1.045 before the loop ends and scale is set to one.
        for(float i = 0; i < 1f;)
        {
            float att = 0.5f + 0.5f * i + Mathf.Sin(Mathf.PI * i) * 0.3f;
            for(int j = 0; j < mAnimals.Count; j++)
            { mAnimals[j].mRtran.localScale = new Vector3(att, att, 1); }
            yield return new WaitForSeconds(0.01f); i += 0.07f;
        }
        for(int j = 0; j < mAnimals.Count; j++)
        { mAnimals[j].mRtran.localScale = Vector3.one; }

        Debug.Log(mdata_side);
        mSound.PlayShortDefaultAb("方形流行");

        //2. 刷新title
        if(null == mTip)
        {
            // The flag is created once, and its click handler starts the answer check.
            mTip = UguiMaker.newButton("mTip", mScene, "lineupcar_sprite", "busflag"); ;
            mTip.image.type = Image.Type.Sliced;
            mTip.image.rectTransform.pivot = new Vector2(0.5f, 0);
            mTip.onClick.AddListener(OnClkOk);
        }
        mTip.image.sprite = ResManager.GetSprite("lineupcar_sprite", "busflag");
        mTip.image.rectTransform.anchoredPosition3D = new Vector3(350, -400, 0);
        // The height is reset to 130 each round, because the grow animation below and the success
        // animation leave it near 151.
        mTip.image.rectTransform.sizeDelta = new Vector2(99, 130);

        // The flag swings from -180·side degrees to upright. For example, side -1 starts at 180
        // degrees.
        Vector3 angle0 = new Vector3(0, 0,-180 * mdata_side);
        Vector3 angle1 = Vector3.zero;
        for(float i = 0; i < 1f;)
        {
            mTip.image.rectTransform.localEulerAngles = Vector3.Lerp(angle0, angle1, i);
            yield return new WaitForSeconds(0.01f); i += 0.07f;
        }
        mTip.image.rectTransform.localEulerAngles = Vector3.zero;

        for(float i = 0; i < 1f;)
        {
            // Height runs 130 + 20i plus a sine bump of up to 15. The last step, at i = 0.96,
            // gives about 151.
            mTip.image.rectTransform.sizeDelta = new Vector2(99, 130 + 20 * i + Mathf.Sin(Mathf.PI * i) * 15);
            yield return new WaitForSeconds(0.01f); i += 0.08f;
        }

        //3. 展示车
        if(null == mCar)
        {
            mCar = UguiMaker.newGameObject("mCar", mScene).AddComponent<LineUpCarCar>();
            // As first child of mScene, the car is drawn behind the animals, which stay visible
            // while dragged over it.
            mCar.transform.SetAsFirstSibling();
            mCar.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        mCar.Init(mdata_car_id, mdata_side);
        // The car is parked off screen while initialised, then run in. Side 1 goes from x = -2000
        // to -213, side -1 from 2000 to 213.
        mCar.mRtran.anchoredPosition3D = new Vector3(9999, 9999, 0);
        yield return new WaitForSeconds(0.2f);

        Vector3 pos0 = new Vector3(2000 * mdata_side * -1, -45.2f, 0);
        Vector3 pos1 = new Vector3(213 * mdata_side * -1, -45.2f, 0);
        mCar.Run(pos0, pos1);
        mCar.PlaySoundCar(true);
        // Dragging is allowed from the moment the car starts driving in.
        temp_control = true;

        yield return new WaitForSeconds(1f);
        // Only the opening run and Reset pass true. Level and car transitions keep the title as it
        // is.
        if(is_reset) { TopTitleCtl.instance.Reset(); }
        mSound.PlayTipDefaultAb("规则" + ApkInfo.GetTipsLastName(), 1, true);
    }

    /// <summary>
    /// Any guide hand is destroyed on the first flag press.
    /// </summary>
    public void OnClkOk()
    {
        if(null != mGuideHand)
        {
            Destroy(mGuideHand.gameObject);
            mGuideHand = null;
        }
        StartCoroutine("TOnClkOk");
    }

    IEnumerator TOnClkOk()
    {
        // Ignored until the car has driven in, the same gate the drag input uses.
        if(false == temp_control) { yield break; }
        // Disabling the Button ignores further clicks until the check finishes at the end of the
        // coroutine.
        mTip.enabled = false;

        bool all_up = true;
        List<LineUpCarAnimal> error = new List<LineUpCarAnimal>();
        // An empty box clears all_up. An occupied box whose child 0 has an id not at that seat's
        // index in mdata_animal_ids is added to error.
        for(int i = 0; i < mCar.mBoxs.Length; i++)
        {
            if(0 == mCar.mBoxs[i].transform.childCount)
            {
                all_up = false;
            }
            else
            {
                LineUpCarAnimal kk = mCar.mBoxs[i].transform.GetChild(0).GetComponent<LineUpCarAnimal>();
                if(i != mdata_animal_ids.IndexOf(kk.mdata_id))
                {
                    error.Add(kk);
                }
            }
        }

        bool temp_isplay_error_tip = false;
        //1. 判断对错
        if(false == all_up)
        {
            temp_isplay_error_tip = true;
            LineUpCarAnimal kk = null;
            // The first animal not inside the car is chosen for the spoken hint.
            for(int i = 0; i < mAnimals.Count; i++)
            {
                if(null == mAnimals[i].transform.parent.parent.GetComponent<LineUpCarCar>())
                {
                    kk = mAnimals[i];
                    break;
                }
            }
            if(null != kk)
            {
                // The name table is indexed by mdata_id, so ids must lie in 0–4.
                string tin_name = new string[] { "母鸡", "鹅", "鸽子", "鸭子", "燕子" }[kk.mdata_id];
                // The seat is counted from one side or the other depending on mdata_side.
                // tin_right + 1 gives a one-based seat number, e.g. index 2 is seat 3.
                string tin_seat = mdata_side == 1 ? "右起" : "左起";
                int tin_right = mdata_animal_ids.IndexOf(kk.mdata_id);
                if(ApkInfo.IsChinese())
                {
                    mSound.PlayTipListDefaultAb(new List<string> {
                    tin_name, "要坐在",tin_seat,"第",(tin_right+1).ToString()
                }, new List<float>() { 1, 1, 1, 1, 1 }, false);
                }
                else
                {
                    // The non-Chinese hint is assembled from eight clips, one duration for each.
                    mSound.PlayTipListDefaultAb(new List<string> {
                        "the_en", tin_name + ApkInfo.GetTipsLastName(),
                        "is the_en","第" + (tin_right+1)+ApkInfo.GetTipsLastName(),
                        "put him in the_en", "第" + (tin_right+1)+ApkInfo.GetTipsLastName(),
                        "seat_en",tin_seat.Equals("右起")? "from the right_en" : "from the left_en"
                    }, new List<float>() { 1, 1, 1, 1, 1, 1, 1, 1 }, false);
                }
                
            }
        }

        //2. 刷新error
        if(0 < error.Count)
        {
            for(int i = 0; i < error.Count; i++)
            {
                // Wrongly seated animals are ejected with PopOutCar.
                error[i].PopOutCar();
            }
            // The generic retry tip plays only if the missing-seat hint didn't, so two voice tips
            // never overlap. Random.Range(0, 100) % 2 picks suffix 0 or 1.
            if(false == temp_isplay_error_tip)
            {
                string temp_tip = "不对你再琢磨一下" + (Random.Range(0, 100) % 2).ToString();
                mSound.PlayTipDefaultAb(temp_tip + ApkInfo.GetTipsLastName(), 1, false);
            }
            temp_isplay_error_tip = true;
        }

        //3. 判断是否全部对了
        if(false == all_up || 0 < error.Count)
        {
            // A miss, a wrong seat or both count as one error. The flag then shows the error
            // sprite and wobbles ±5° through three sine cycles over 20 steps.
            GlobalParam.AddQuesError();
            mSound.PlayShort("按钮点击错误");
            mTip.image.sprite = ResManager.GetSprite("lineupcar_sprite", "error");
            for(float i = 0; i < 1f;)
            {
                mTip.image.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 6 * i) * 5);
                yield return new WaitForSeconds(0.01f); i += 0.05f;
            }
            mTip.image.rectTransform.localEulerAngles = Vector3.zero;
            mTip.image.sprite = ResManager.GetSprite("lineupcar_sprite", "busflag");
        }
        else
        {
            GlobalParam.AddQuesCorrect();
            // Input stays off for the rest of the round. TStart turns it back on for the next car.
            temp_control = false;
            mSound.PlayShort("按钮点击正确");

            // Random.Range(0, 100) % 3 gives case 0 for 34 of the 100 values and cases 1 and 2 for
            // 33 each.
            switch(Random.Range(0, 100) % 3)
            {
                case 0:
                    mSound.PlayTipDefaultAb("你的空间方位能力很强0" + ApkInfo.GetTipsLastName(), 1, false);
                    break;
                case 1:
                    mSound.PlayTipDefaultAb("你的空间方位能力很强1" + ApkInfo.GetTipsLastName(), 1, false);
                    break;
                case 2:
                    mSound.PlayTipDefaultAb("好棒" + ApkInfo.GetTipsLastName(), 1, false);
                    break;
            }

            //1. 彩带
            if(null == mEffectRain)
            {
                // The rain effect is created the first time and replayed afterwards.
                mEffectRain = ResManager.GetPrefab("effect_rain", "effect_rain").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mEffectRain.gameObject, transform, "effect_rain"
                    , new Vector3(0, 450, 0), Vector3.one);
            }
            mEffectRain.Play();

            //1. 车放大
            for(float i = 0; i < 1f;)
            {
                mTip.image.rectTransform.sizeDelta = new Vector2(99, 130 + 20 * i + Mathf.Sin(Mathf.PI * i) * 15);
                yield return new WaitForSeconds(0.01f); i += 0.08f;
            }
            mCar.PlaySoundCar(false);

            yield return new WaitForSeconds(2f);

            Vector3 pos0 = mCar.mRtran.anchoredPosition3D;
            Vector3 pos1 = pos0;
            // The car leaves 1523 units in the side direction. With side 1 it goes from -213 to
            // 1310.
            pos1.x += mdata_side * 1523;
            mCar.Run(pos0, pos1);

            yield return new WaitForSeconds(3.5f);

            mSound.PlayShortDefaultAb("方形流行");

            Vector3 angle0 = Vector3.zero;
            // Mirrors the entry swing: the flag tips to -180·side degrees while sinking 50 units.
            Vector3 angle1 = new Vector3(0, 0, -180 * mdata_side);
            Vector3 pos_car0 = mTip.image.rectTransform.anchoredPosition3D;
            Vector3 pos_car1 = pos_car0 + new Vector3(0, -50, 0);
            for(float i = 0; i < 1f;)
            {
                mTip.image.rectTransform.localEulerAngles = Vector3.Lerp(angle0, angle1, i);
                mTip.image.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_car0, pos_car1, i);
                yield return new WaitForSeconds(0.01f); i += 0.07f;
            }

            ResetScene();

            // Each level plays car 0 then car 1. Finishing car 1 awards a star, then level 1 moves
            // to level 2, and level 2 shows the game-over panel with Reset as its callback.
            if(1 == mdata_guanka)
            {
                if(0 == mdata_car_id)
                {
                    mdata_car_id = 1;
                    StartCoroutine(TStart(false));
                }
                else
                {
                    TopTitleCtl.instance.AddStar();
                    mdata_guanka = 2;
                    mdata_car_id = 0;
                    StartCoroutine(TStart(false));
                }
            }
            else
            {
                if(0 == mdata_car_id)
                {
                    mdata_car_id = 1;
                    StartCoroutine(TStart(false));
                }
                else
                {
                    TopTitleCtl.instance.AddStar();
                    GameOverCtl.GetInstance().Show(2, Reset);
                }
            }

            // The next round runs in its own coroutine, so the rain is stopped here while that
            // round is already starting.
            mEffectRain.Stop();
        }
        // Re-enabled on both paths, but on success it happens only after the exit animation.
        mTip.enabled = true;
    }
}
