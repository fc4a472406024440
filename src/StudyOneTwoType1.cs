/*
 * Runs a side-scrolling level in three modes chosen by Init's type string: in "num1" and "num2"
 * mdata_num is 1 or 2, and chocolates and obstacles line a road; in "animal" two animals must each
 * be given the right number of food items. Init builds the sky and a two-layer road once and
 * resets their positions, then TStart spawns the mode content and opens input. After that, Update
 * moves the shared kbaby character or scrolls the road each frame from mouse input. Passing road
 * thresholds starts coroutines that spawn questions, and tapping those marks them handled and
 * plays effects. Reaching the far end raises the flag in TUpFlag, which either starts the next
 * level or ends the game, while other coroutines pause input by clearing can_control_kbaby.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// All level state lives in instance fields; rounds are reset through Init, CleanScene and
/// KillScene rather than Start, which is empty.
/// </summary>
public class StudyOneTwoType1 : MonoBehaviour
{
    /// <summary>
    /// Mode string passed to Init; TStart switches on it to decide what to spawn, while Update and
    /// the sound keys use mdata_num derived from it.
    /// </summary>
    public string mdata_type = string.Empty;
    /// <summary>
    /// Distance moved per frame while walking, in anchored units; the back road layer moves at half
    /// of it, so with 8 the front road shifts 8 and the back 4 each frame.
    /// </summary>
    public float mdata_speed = 8;
    /// <summary>
    /// Walking direction, 1 for right and -1 for left, set on each walk press by comparing the
    /// press with the character position; the same test mirrors the character sprite.
    /// </summary>
    public int mdata_forward = 1;
    /// <summary>
    /// 1 or 2 in the number modes and 3 in animal mode; it picks the update routine, builds prefab
    /// and sound names such as "1-chocolate", and sets how many items a question shows.
    /// </summary>
    public int mdata_num = 1;
    /// <summary>
    /// Stage counter. In number modes it counts road thresholds passed (0 to 5); in animal mode it
    /// is the index of the animal being served (0 or 1) and reaches 2 when both are fed.
    /// </summary>
    public int mdata_progress = 0;
    /// <summary>
    /// Obstacle keys; Init reorders the list with Common.BreakRank and TShowQuestion reads only
    /// indexes 2, 3 and 4, so three of the nine keys appear per round. Keys containing "hit", the
    /// "popsicle" key and the animal names take different branches in the click and hit handlers.
    /// </summary>
    private List<string> mdata_ques_hit = new List<string>
    {
        "popsicle",
        "hit0",
        "hit1",
        "hit2",
        "hit3",
        "chook",
        "duck",
        "pig",
        "sheep"
    };
    private Image mSky = null;
    /// <summary>
    /// Scrolling layers created once in Init; everything placed on mRoadFront (questions,
    /// chocolates, animals, flag) scrolls with it, and mRoadBack moves at half speed behind it.
    /// </summary>
    private RectTransform mRoadFront = null;
    private RectTransform mRoadBack = null;
    /// <summary>
    /// Finish flag on the front road, made by CreateFlag; TUpFlag raises its flag1 child.
    /// </summary>
    private RectTransform mFlag = null;
    /// <summary>
    /// Answer panel of the current animal question, created by TShowAnimalQues and destroyed after
    /// a correct answer.
    /// </summary>
    private RectTransform mAnimalQuesPlane = null;
    /// <summary>
    /// Number-mode question objects: 0 holds the tappable items, 1 the number figure, and 2 to 4
    /// the obstacles that knock the character back until tapped.
    /// </summary>
    private AnimationThread mNumQues0 = null;
    private AnimationThread mNumQues1 = null;
    private AnimationThread mNumQues2 = null;
    private AnimationThread mNumQues3 = null;
    private AnimationThread mNumQues4 = null;
    /// <summary>
    /// The two waiting animals in animal mode, indexed by mdata_progress.
    /// </summary>
    private AnimationThread[] mAnimalQues = new AnimationThread[2];
    /// <summary>
    /// Chocolates spawned in number modes; destroyed by both Init and CleanScene so replayed rounds
    /// do not stack them.
    /// </summary>
    private List<AnimationThread> mNumChocolates = new List<AnimationThread>();
    /// <summary>
    /// The six choice buttons of the current animal panel; each button's scale doubles as its
    /// selected state (0.5 off, 0.7 on).
    /// </summary>
    private List<Button> mAnimalThings = new List<Button>();
    /// <summary>
    /// Choice buttons whose toggle animation is running; OnClkThing adds a button and TOnClkThing
    /// removes it when done.
    /// </summary>
    private HashSet<Button> mTogglingThings = new HashSet<Button>();
    /// <summary>
    /// Limits the background music start in TStart to the first round this component plays.
    /// </summary>
    private bool is_first_time = true;
    /// <summary>
    /// Input gate checked by Update; coroutines clear it while they animate (knock-back, animal
    /// question, flag) and set it again when done.
    /// </summary>
    private bool can_control_kbaby = false;
    /// <summary>
    /// True when the last press hit no collider, which makes the press a walk command; a press on
    /// any collider only triggers that object.
    /// </summary>
    private bool kbaby_go = false;
    /// <summary>
    /// Frames of walking left after a press: set to 25, so even a short tap walks about 25 frames;
    /// zeroed to stop walking on a collision or at the finish.
    /// </summary>
    private int count_mouse_time = 0;
    void Start()
    {

    }

    /// <summary>
    /// Runs the input routine of the current mode only while can_control_kbaby is set, so any
    /// coroutine that clears it freezes walking and tapping.
    /// </summary>
    void Update()
    {
        if (1 == mdata_num || 2 == mdata_num)
        {
            if (can_control_kbaby)
            {
                UpdateKbabyNum();
            }
        }
        else
        {
            if (can_control_kbaby)
            {
                UpdateKbabyAnimal();
            }
        }
    }
    /// <summary>
    /// Per-frame input for number modes in three exclusive stages: the press frame chooses between
    /// tapping an object and walking; held frames, or the 25-frame tail after a tap, move the
    /// character or the road; the release frame sets the character idle. GetMouseButton is false on
    /// the release frame, so the release branch runs only if count_mouse_time is already zero.
    /// </summary>
    public void UpdateKbabyNum()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Any press hides the guide; walking is assumed and then cancelled below if the ray
            // hit something.
            StudyOneTwoCtl.instance.PlayGudie(false);
            kbaby_go = true;
            RaycastHit[] hits = Common.getMouseRayHits();
            count_mouse_time = 25;
            // Any hit cancels walking, even when no chocolate is among the hits; only the first
            // chocolate found is animated.
            if (null != hits && 0 < hits.Length)
            {
                kbaby_go = false;
                foreach (var hit in hits)
                {
                    if (hit.collider.gameObject.name.Contains("chocolate"))
                    {
                        StartCoroutine(TShowChocolateNum(hit.collider.gameObject.transform));
                        break;
                    }
                }
            }
            if (kbaby_go)  //人物往前走
            {
                StudyOneTwoCtl.instance.mKbaby.PlayGo();
                // Compares the character with the press in this object's local space: a press
                // right of the character walks right at normal scale, otherwise it walks left
                // mirrored on x.
                if (StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x < Common.getMouseLocalPos(transform).x)
                {
                    mdata_forward = 1;
                    StudyOneTwoCtl.instance.mKbaby.mRtran.localScale = Vector3.one;
                }
                else
                {
                    mdata_forward = -1;
                    StudyOneTwoCtl.instance.mKbaby.mRtran.localScale = new Vector3(-1, 1, 1);
                }
            }
        }
        else if (Input.GetMouseButton(0) || 0 < count_mouse_time)
        {
            if (kbaby_go)
            {
                // Three zones: left of x -380 the character walks itself, forward only; once the
                // road has scrolled past the end mark the character walks again toward the finish;
                // in between the character stays put and the road scrolls instead.
                if (StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x < -380f) //小孩还未走到屏幕中央
                {
                    if (mdata_forward == 1)  //小孩继续往前走
                    {
                        StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed, 0f);
                    }
                }
                else if (mRoadFront.anchoredPosition.x < -5131.5f) //小孩到达前方碰撞区域
                {
                    if (mdata_forward == 1) //小孩继续往前走
                    {
                        StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed * 1, 0);
                    }
                    else if (mdata_forward == -1) //小孩往后走，判断小孩是否回到屏幕中央，如果回去了道路就跟着往后移动，如果未到屏幕中心，小孩就往后移动
                    {
                        // Tests the position one step ahead: if the character would stay right of
                        // -380 it walks back, otherwise the road scrolls back instead, so it never
                        // passes left of that line here. Scrolling back can lift the road above
                        // -5131.5 and return play to the middle zone.
                        if (((StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition + new Vector2(mdata_speed * -1f, 0f)).x > -380f))  //小孩未到达中心点，继续往后走，道路不动
                        {
                            StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed * -1f, 0f);
                        }
                        else  //小孩到达中线，往后走道路前进
                        {
                            mRoadFront.anchoredPosition -= new Vector2(mdata_speed * -1, 0);
                            mRoadBack.anchoredPosition -= new Vector2(mdata_speed * -0.5f, 0);
                        }
                    }
                    // Passing x 100 finishes the stage: control stops, the flag coroutine starts,
                    // and the tap tail is cleared so no further step runs.
                    if (100f < StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x)
                    {
                        can_control_kbaby = false;
                        StartCoroutine("TUpFlag");
                        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
                        count_mouse_time = 0;
                    }
                }
                else //道路往前走
                {
                    if (mdata_forward == 1) //附近往前走
                    {
                        // Forward scroll moves both layers left; with speed 8 the front moves 8
                        // and the back 4 per frame.
                        mRoadFront.anchoredPosition += new Vector2(mdata_speed * -1, 0);
                        mRoadBack.anchoredPosition += new Vector2(mdata_speed * -0.5f, 0);
                        // Only the first obstacle that still exists and is not yet tapped is
                        // tested, in order 2, 3, 4: a tapped one has "-already" in its name, and a
                        // destroyed one compares equal to null, so the check moves on. An untapped
                        // obstacle less than 150 units ahead starts a knock-back, again each time
                        // the character comes close.
                        if (null != mNumQues2 && !mNumQues2.name.Contains("already"))
                        {
                            // Converts the obstacle's world position into this object's local
                            // space so its x can be compared with the character's anchored x.
                            if (150f > transform.worldToLocalMatrix.MultiplyPoint(mNumQues2.mRtran.position).x - StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition3D.x)
                            {
                                StartCoroutine(TKbabyHit(mNumQues2));
                                count_mouse_time = 0;
                            }
                        }
                        else if (null != mNumQues3 && !mNumQues3.name.Contains("already"))
                        {
                            if (150f > transform.worldToLocalMatrix.MultiplyPoint(mNumQues3.mRtran.position).x - StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition3D.x)
                            {
                                StartCoroutine(TKbabyHit(mNumQues3));
                                count_mouse_time = 0;
                            }
                        }
                        else if (null != mNumQues4 && !mNumQues4.name.Contains("already"))
                        {
                            if (150f > transform.worldToLocalMatrix.MultiplyPoint(mNumQues4.mRtran.position).x - StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition3D.x)
                            {
                                StartCoroutine(TKbabyHit(mNumQues4));
                                count_mouse_time = 0;
                            }
                        }
                    }
                    else if (mdata_forward == -1) //往后走
                    {
                        // The road only scrolls back while left of -780; Init puts it at -711.5,
                        // so near the start a left walk leaves both road and character still.
                        if (mRoadFront.anchoredPosition.x < -780f)
                        {
                            mRoadFront.anchoredPosition -= new Vector2(mdata_speed * -1, 0);
                            mRoadBack.anchoredPosition -= new Vector2(mdata_speed * -0.5f, 0);
                        }
                    }
                    // Each threshold fires once, because progress advances in the same frame.
                    // StartCoroutine runs TShowQuestion up to its first yield before the
                    // increment, so its switch sees the old value: thresholds -1000, -1700, -2181,
                    // -2800 and -3500 map to cases 0 to 4. TShowQuestion has no case 1, so
                    // crossing -1700 only advances the counter.
                    switch (mdata_progress)
                    {
                        case 0:
                            if (-1000f > mRoadFront.anchoredPosition.x) //如果移动到题一位置，放出题目1
                            {
                                StartCoroutine("TShowQuestion");
                                mdata_progress++;
                            }
                            break;
                        case 1:
                            if (-1700f > mRoadFront.anchoredPosition.x)
                            {
                                StartCoroutine("TShowQuestion");
                                mdata_progress++;
                            }
                            break;
                        case 2:
                            if (mRoadFront.anchoredPosition.x < -2181f)
                            {
                                StartCoroutine("TShowQuestion");
                                mdata_progress++;
                            }
                            break;
                        case 3:
                            if (mRoadFront.anchoredPosition.x < -2800f)
                            {
                                StartCoroutine("TShowQuestion");
                                mdata_progress++;
                            }
                            break;
                        case 4:
                            if (mRoadFront.anchoredPosition.x < -3500f)
                            {
                                StartCoroutine("TShowQuestion");
                                mdata_progress++;
                            }
                            break;
                        default: break;
                    }
                }
            }
            // Counts down the tap tail; when it reaches zero and the button is not held, the
            // character goes idle, while kbaby_go stays set until the next press.
            if (0 < count_mouse_time)
            {
                count_mouse_time--;
                if (0 == count_mouse_time)
                {
                    if (!Input.GetMouseButton(0)) //停止前进;
                    {
                        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (kbaby_go)
            {
                StudyOneTwoCtl.instance.mKbaby.PlayIdle();
            }
        }
    }

    /// <summary>
    /// Animal-mode twin of UpdateKbabyNum with the same press, hold and release stages and the same
    /// zones, with three differences: a press that hits the named animals makes them react, the end
    /// zone starts at road x -3666.5, and instead of obstacle collisions the scroll opens the
    /// animal question when the current animal comes near.
    /// </summary>
    public void UpdateKbabyAnimal()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StudyOneTwoCtl.instance.PlayGudie(false);
            kbaby_go = true;
            RaycastHit[] hits = Common.getMouseRayHits();
            count_mouse_time = 25;
            if (null != hits && 0 < hits.Length)
            {
                kbaby_go = false;
                // Picks the animals out of all hits by exact name; TStart names them "1-Animal"
                // and "2-Animal".
                GameObject animal1 = null;
                GameObject animal2 = null;
                foreach (var hit in hits)
                {
                    if (hit.collider.gameObject.name.Equals("1-Animal"))
                    {
                        animal1 = hit.collider.gameObject;
                    }
                    else if (hit.collider.gameObject.name.Equals("2-Animal"))
                    {
                        animal2 = hit.collider.gameObject;
                    }
                }
                // Which animals react depends on progress: none at 0, the first at 1, both at 2;
                // every spine of a hit animal gets its own jump coroutine.
                switch (mdata_progress)
                {
                    case 0: break;
                    case 1:
                        if (null != animal1)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("旋风");
                            var spines = animal1.GetComponentsInChildren<SkeletonGraphic>();
                            for (int i = 0; i < spines.Length; i++)
                            {
                                StartCoroutine(TPlayAnimalJump(spines[i]));
                            }
                        }
                        break;
                    case 2:
                        if (null != animal1)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("旋风");
                            var spines = animal1.GetComponentsInChildren<SkeletonGraphic>();
                            for (int i = 0; i < spines.Length; i++)
                            {
                                StartCoroutine(TPlayAnimalJump(spines[i]));
                            }
                        }
                        if (null != animal2)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("旋风");
                            var spines = animal2.GetComponentsInChildren<SkeletonGraphic>();
                            for (int i = 0; i < spines.Length; i++)
                            {
                                StartCoroutine(TPlayAnimalJump(spines[i]));
                            }
                        }
                        break;
                }
            }
            if (kbaby_go)  //人物往前走
            {
                StudyOneTwoCtl.instance.mKbaby.PlayGo();
                if (StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x < Common.getMouseLocalPos(transform).x)
                {
                    mdata_forward = 1;
                    StudyOneTwoCtl.instance.mKbaby.mRtran.localScale = Vector3.one;
                }
                else
                {
                    mdata_forward = -1;
                    StudyOneTwoCtl.instance.mKbaby.mRtran.localScale = new Vector3(-1, 1, 1);
                }
            }
        }
        else if (Input.GetMouseButton(0) || 0 < count_mouse_time)
        {
            if (kbaby_go)
            {
                if (StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x < -380f) //小孩还未走到屏幕中央
                {
                    if (mdata_forward == 1)  //小孩继续往前走
                    {
                        StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed, 0f);
                    }
                }
                else if (mRoadFront.anchoredPosition.x < -3666.5f) //小孩到达前方碰撞区域
                {
                    if (mdata_forward == 1) //小孩继续往前走
                    {
                        StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed * 1, 0);
                    }
                    else if (mdata_forward == -1) //小孩往后走，判断小孩是否回到屏幕中央，如果回去了道路就跟着往后移动，如果未到屏幕中心，小孩就往后移动
                    {
                        if (((StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition + new Vector2(mdata_speed * -1f, 0f)).x > -380f))  //小孩未到达中心点，继续往后走，道路不动
                        {
                            StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition += new Vector2(mdata_speed * -1f, 0f);
                        }
                        else  //小孩到达中线，往后走道路前进
                        {
                            mRoadFront.anchoredPosition -= new Vector2(mdata_speed * -1, 0);
                            mRoadBack.anchoredPosition -= new Vector2(mdata_speed * -0.5f, 0);
                        }
                    }
                    if (100f < StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition.x)
                    {
                        can_control_kbaby = false;
                        StartCoroutine("TUpFlag");
                        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
                        count_mouse_time = 0;
                    }
                }
                else //道路往前走
                {
                    if (mdata_forward == 1) //附近往前走
                    {
                        mRoadFront.anchoredPosition += new Vector2(mdata_speed * -1, 0);
                        mRoadBack.anchoredPosition += new Vector2(mdata_speed * -0.5f, 0);
                    }
                    else if (mdata_forward == -1) //往后走
                    {
                        if (mRoadFront.anchoredPosition.x < -780f)
                        {
                            mRoadFront.anchoredPosition -= new Vector2(mdata_speed * -1, 0);
                            mRoadBack.anchoredPosition -= new Vector2(mdata_speed * -0.5f, 0);
                        }
                    }
                    // Opens the question when the current animal's x plus the road's x drops below
                    // 234; the first animal at 1560 triggers once the road passes -1326, the
                    // second at 2820 past -2586. TShowAnimalQues clears can_control_kbaby before
                    // its first yield, so Update stops and does not start it again next frame;
                    // progress advances only after a correct answer.
                    switch (mdata_progress)
                    {
                        case 0:
                            if (mAnimalQues[0].mRtran.anchoredPosition.x + mRoadFront.anchoredPosition.x < 234f) //如果移动到题一位置，放出题目1
                            {
                                StartCoroutine("TShowAnimalQues");
                            }
                            break;
                        case 1:
                            if (mAnimalQues[1].mRtran.anchoredPosition.x + mRoadFront.anchoredPosition.x < 234f)
                            {
                                StartCoroutine("TShowAnimalQues");
                            }
                            break;
                        default: break;
                    }
                }
            }
            if (0 < count_mouse_time)
            {
                count_mouse_time--;
                if (0 == count_mouse_time)
                {
                    if (!Input.GetMouseButton(0)) //停止前进;
                    {
                        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (kbaby_go)
            {
                StudyOneTwoCtl.instance.mKbaby.PlayIdle();
            }
        }
    }

    /// <summary>
    /// Starts a round of the given mode. The sky, both road layers and their tile prefabs are built
    /// only when mSky is null, so later rounds reuse them, while leftover chocolates are destroyed
    /// every time. The roads then return to x -711.5 and TStart spawns the mode content. An unknown
    /// type leaves mdata_num unchanged.
    /// </summary>
    public void Init(string type)
    {
        mdata_type = type;
        // Reorders the obstacle keys each round; TShowQuestion reads indexes 2 to 4 of the result.
        mdata_ques_hit = Common.BreakRank<string>(mdata_ques_hit);
        if (0 < mNumChocolates.Count)
        {
            for (int i = 0; i < mNumChocolates.Count; i++)
            {
                Destroy(mNumChocolates[i].gameObject);
            }
            mNumChocolates.Clear();
        }
        if (null == mSky)
        {
            mSky = UguiMaker.newImage("mSky", transform, "studyonetwo_sprite", "sky");
            mSky.rectTransform.sizeDelta = new Vector2(1734f, 960f);
            mRoadBack = UguiMaker.newGameObject("mRoadBack", transform).GetComponent<RectTransform>();
            mRoadFront = UguiMaker.newGameObject("mRoadFront", transform).GetComponent<RectTransform>();
            // Zero size: the layers act only as moving parents for the tiles placed below.
            mRoadBack.sizeDelta = Vector3.zero;
            mRoadFront.sizeDelta = Vector3.zero;
            //前景
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item1").gameObject, this.mRoadFront,
                "load_item1-0", new Vector3(185f, 0, 0), Vector3.one);
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item1").gameObject, this.mRoadFront,
                "load_item1-1", new Vector3(4453f, 0, 0), Vector3.one);
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item1").gameObject, this.mRoadFront,
                "load_item1-2", new Vector3(14334f, 0, 0), Vector3.one);
            //背景
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item0").gameObject, this.mRoadBack,
                "load_item0-0", new Vector3(1225f, 0, 0), Vector3.one);
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item0").gameObject, this.mRoadBack,
                "load_item0-1", new Vector3(2450f, 0, 0), Vector3.one);
            UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "load_item0").gameObject, this.mRoadBack,
                "load_item0-2", new Vector3(3675f, 0, 0), Vector3.one);
        }

        switch (type)
        {
            case "num1": mdata_num = 1; break;
            case "num2": mdata_num = 2; break;
            case "animal": mdata_num = 3; break;
            default: break;
        }

        // Both layers sit half the screen height down; the back layer is raised 212.16 above the
        // front.
        mRoadFront.anchoredPosition = new Vector2(-711.5f, -Common.gHeight * 0.5f);
        mRoadBack.anchoredPosition = new Vector2(-711.5f, -Common.gHeight * 0.5f + 212.16f);
        StartCoroutine("TStart");
    }

    /// <summary>
    /// Builds the finish flag as a child of the front road, so pos is in road space and the flag
    /// scrolls with it; flag0 is the pole, bottom-pivoted and 504.1 tall, and flag1 is the cloth
    /// that TUpFlag raises from y 100.
    /// </summary>
    public void CreateFlag(Vector3 pos)
    {
        this.mFlag = UguiMaker.newGameObject("mFlag", this.mRoadFront).GetComponent<RectTransform>();
        this.mFlag.anchoredPosition3D = pos;
        Image flag0 = UguiMaker.newImage("flag0", this.mFlag, "studyonetwo_sprite", "flag0");
        Image flag1 = UguiMaker.newImage("flag1", this.mFlag, "studyonetwo_sprite", "flag1");
        flag0.type = Image.Type.Sliced;
        flag0.rectTransform.pivot = new Vector2(0.5f, 0f);
        flag0.rectTransform.anchoredPosition = Vector2.zero;
        flag0.rectTransform.sizeDelta = new Vector2(19f, 504.1f);
        flag1.rectTransform.anchoredPosition = new Vector2(51.7f, 100f);
    }

    /// <summary>
    /// Destroys everything a round spawned and nulls the references, keeps the sky and roads,
    /// blocks input, and parks the character far off screen at 9999. TUpFlag calls it before
    /// PlayGuanka(2), and KillScene calls it first.
    /// </summary>
    public void CleanScene()
    {
        if (null != mNumQues0) { Destroy(mNumQues0.gameObject); }
        if (null != mNumQues1) { Destroy(mNumQues1.gameObject); }
        if (null != mNumQues2) { Destroy(mNumQues2.gameObject); }
        if (null != mNumQues3) { Destroy(mNumQues3.gameObject); }
        if (null != mNumQues4) { Destroy(mNumQues4.gameObject); }
        if (null != mFlag) { Destroy(mFlag.gameObject); }
        mNumQues0 = null;
        mNumQues1 = null;
        mNumQues2 = null;
        mNumQues3 = null;
        mNumQues4 = null;
        mFlag = null;

        for (int i = 0; i < mNumChocolates.Count; i++)
        {
            Destroy(mNumChocolates[i].gameObject);
        }
        mNumChocolates.Clear();
        for (int i = 0; i < mAnimalQues.Length; i++)
        {
            if (null != mAnimalQues[i]) { Destroy(mAnimalQues[i].gameObject); }
            mAnimalQues[i] = null;
        }
        for (int i = 0; i < mAnimalThings.Count; i++)
        {
            if (null != mAnimalThings[i]) { Destroy(mAnimalThings[i].gameObject); }
        }
        mAnimalThings.Clear();
        can_control_kbaby = false;
        kbaby_go = false;
        if (null != StudyOneTwoCtl.instance.mKbaby)
        {
            StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition = new Vector3(9999, 9999);
        }
    }

    /// <summary>
    /// CleanScene plus the sky and road layers; Unity treats a destroyed object as null, so a later
    /// Init rebuilds them.
    /// </summary>
    public void KillScene()
    {
        this.CleanScene();
        if (null != mSky) { Destroy(mSky.gameObject); }
        if (null != mRoadFront) { Destroy(mRoadFront.gameObject); }
        if (null != mRoadBack) { Destroy(mRoadBack.gameObject); }
    }

    /// <summary>
    /// Plays a fly sound, then the number sound, whose key is mdata_num followed by
    /// ApkInfo.GetTipsLastName(); the click handlers call it through Invoke by name.
    /// </summary>
    public void InvokePlayFly()
    {
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("飞");
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb(mdata_num.ToString() + ApkInfo.GetTipsLastName());
    }

    /// <summary>
    /// Plays only the number sound, with the same key as InvokePlayFly.
    /// </summary>
    public void InvokePlayNum()
    {
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb(mdata_num.ToString() + ApkInfo.GetTipsLastName());
    }

    /// <summary>
    /// Spawns the number-mode question for mdata_progress as it stood when the coroutine started,
    /// on the front road. Case 0 builds the tappable items and the number figure, cases 2 to 4
    /// build one obstacle each from the reordered keys, and case 4 also plants the flag. A local x
    /// of -mRoadFront.x + offset shows the object at offset: with the road at -1000, local 1100
    /// appears at 100.
    /// </summary>
    private IEnumerator TShowQuestion()
    {
        switch (mdata_progress)
        {
            case 0:
                mNumQues0 = UguiMaker.newGameObject("mQues0", this.mRoadFront).AddComponent<AnimationThread>();
                mNumQues0.SetRtran(mNumQues0.GetComponent<RectTransform>());
                yield return new WaitForSeconds(0.2f);
                StudyOneTwoCtl.instance.mSound.PlayShort("素材出现通用音效");
                int id = Random.Range(0, 1000) % 5;
                // One item for mdata_num 1, two for 2; with two they move to x -40 and 40, both
                // rotated to 310 degrees.
                for (int i = 0; i < mdata_num; i++)
                {
                    Button thing = UguiMaker.newButton("ques_box", mNumQues0.transform, "studyonetwo_sprite", "thing0");
                    thing.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                    thing.onClick.AddListener(OnClkQues0);

                    // A 3D BoxCollider sized like the image puts the item among the ray hits read
                    // in Update, so tapping it cancels walking instead of moving the character.
                    BoxCollider collider = thing.gameObject.AddComponent<BoxCollider>();
                    collider.size = thing.image.rectTransform.sizeDelta;


                    thing.transition = Selectable.Transition.None;
                    if (2 == mdata_num)
                    {
                        if (0 == i)
                        {
                            thing.image.rectTransform.anchoredPosition3D = new Vector3(-40, 0, 0);
                            thing.image.rectTransform.localEulerAngles = new Vector3(0, 0, 310);
                        }
                        else
                        {
                            thing.image.rectTransform.anchoredPosition3D = new Vector3(40, 0, 0);
                            thing.image.rectTransform.localEulerAngles = new Vector3(0, 0, 310);
                        }
                    }
                }
                // The item hovers between y 350 and 320 at 100 units right of the current scroll
                // point.
                Vector3 pos0 = new Vector3(-this.mRoadFront.anchoredPosition.x + 100f, 350f, 0f);
                Vector3 pos1 = new Vector3(-this.mRoadFront.anchoredPosition.x + 100f, 320f, 0f);
                mNumQues0.PlayThread("TScaleBig");
                mNumQues0.MoveSin(pos0, pos1, 0.08f);
                mNumQues0.Shake_UpDown(15, 0.05f, 0.5f);

                Transform effect = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_shape", "effect_shape"), mNumQues0.transform, "effect_shape", Vector3.zero, Vector3.one).GetComponent<Transform>();
                effect.GetComponent<ParticleSystem>().Play();

                mNumQues1 = UguiMaker.newGameObject("mQues1", this.mRoadFront).AddComponent<AnimationThread>();
                mNumQues1.SetRtran(mNumQues1.GetComponent<RectTransform>());
                mNumQues1.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                SkeletonGraphic spine = ResManager.GetPrefab("studyonetwo_prefab", "number" + mdata_num, mNumQues1.transform).GetComponent<SkeletonGraphic>();
                spine.AnimationState.SetAnimation(1, "Idle", true);
                spine.gameObject.AddComponent<Button>().onClick.AddListener(OnClkQues1);
                spine.gameObject.GetComponent<Button>().transition = Selectable.Transition.None;
                spine.gameObject.name = "ques_box";
                // The number figure's collider depends on mdata_num; for two the figure is also
                // shrunk to 0.75.
                if (1 == mdata_num)
                {
                    BoxCollider collider = spine.gameObject.AddComponent<BoxCollider>();
                    collider.size = new Vector3(100f, 200f);
                    collider.center = new Vector3(-7, 142f, 0f);
                }
                else
                {
                    //两个数字的缩放改为0.75
                    spine.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                    BoxCollider collider = spine.gameObject.AddComponent<BoxCollider>();
                    collider.size = new Vector3(223.1f, 266.8f);
                    collider.center = new Vector3(0f, 142f, 0f);
                }

                // The figure stands 800 units right of the current scroll point.
                mNumQues1.mRtran.anchoredPosition3D = new Vector3(-this.mRoadFront.anchoredPosition.x + 800f, 180.19f, 0f);

                break;
            case 2:
                {
                    // Key at the current progress index, e.g. "hit0", naming the object
                    // "mQues2-hit0"; the handlers later recover the key with Split('-')[1], which
                    // still works after "-already" is appended.
                    string key = mdata_ques_hit[mdata_progress];
                    mNumQues2 = UguiMaker.newGameObject("mQues2-" + key, mRoadFront).AddComponent<AnimationThread>();
                    mNumQues2.SetRtran(mNumQues2.GetComponent<RectTransform>());
                    // Prefab name joins mdata_num and key, e.g. "2-duck".
                    GameObject obj = ResManager.GetPrefab("studyonetwo_prefab", mdata_num + "-" + key);
                    UguiMaker.InitGameObj(obj, mNumQues2.transform, key, Vector3.zero, Vector3.one);
                    // Food ("hit") obstacles sit at y 232.27 and others at 212.27; popsicle spines
                    // loop "Idle" and animal spines loop "face_idle".
                    if (key.Contains("hit"))
                    {
                        mNumQues2.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 232.27f, 0f);
                    }
                    else if (key.Contains("popsicle"))
                    {
                        mNumQues2.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues2.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "Idle", true);
                        }
                    }
                    else
                    {
                        mNumQues2.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues2.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "face_idle", true);
                        }
                    }

                    // Buttons are enabled and wired after a short wait; OnClkQues2 disables them
                    // again on the first tap.
                    yield return new WaitForSeconds(0.2f);
                    //使按钮可以激活
                    Button[] btns = mNumQues2.transform.GetComponentsInChildren<Button>();
                    for (int i = 0; i < btns.Length; i++)
                    {
                        btns[i].enabled = true;
                        btns[i].onClick.AddListener(OnClkQues2);
                    }
                }
                break;
            case 3:
                {
                    // Same as case 2 for the second obstacle, wired to OnClkQues3.
                    string key = mdata_ques_hit[mdata_progress];
                    mNumQues3 = UguiMaker.newGameObject("mQues3-" + key, this.mRoadFront).AddComponent<AnimationThread>();
                    mNumQues3.SetRtran(mNumQues3.GetComponent<RectTransform>());
                    mNumQues3.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 232.27f, 0f);
                    GameObject obj = ResManager.GetPrefab("studyonetwo_prefab", mdata_num + "-" + key);
                    UguiMaker.InitGameObj(obj, mNumQues3.transform, key, Vector3.zero, Vector3.one);
                    if (key.Contains("hit"))
                    {
                        mNumQues3.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 232.27f, 0f);
                    }
                    else if (key.Contains("popsicle"))
                    {
                        mNumQues3.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues3.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "Idle", true);
                        }
                    }
                    else
                    {
                        mNumQues3.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues3.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "face_idle", true);
                        }
                    }

                    yield return new WaitForSeconds(0.2f);

                    Button[] btns = mNumQues3.transform.GetComponentsInChildren<Button>();
                    for (int i = 0; i < btns.Length; i++)
                    {
                        btns[i].enabled = true;
                        btns[i].onClick.AddListener(OnClkQues3);
                    }
                }
                break;
            case 4:
                {
                    // Same for the third obstacle, wired to OnClkQues4.
                    string key = mdata_ques_hit[mdata_progress];
                    mNumQues4 = UguiMaker.newGameObject("mQues4-" + key, this.mRoadFront).AddComponent<AnimationThread>();
                    mNumQues4.SetRtran(mNumQues4.GetComponent<RectTransform>());
                    mNumQues4.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 232.27f, 0f);
                    GameObject obj = ResManager.GetPrefab("studyonetwo_prefab", mdata_num + "-" + key);
                    UguiMaker.InitGameObj(obj, mNumQues4.transform, key, Vector3.zero, Vector3.one);
                    if (key.Contains("hit"))
                    {
                        mNumQues4.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 232.27f, 0f);
                    }
                    else if (key.Contains("popsicle"))
                    {
                        mNumQues4.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues4.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "Idle", true);
                        }
                    }
                    else
                    {
                        mNumQues4.mRtran.anchoredPosition = new Vector3(-this.mRoadFront.anchoredPosition.x + 900f, 212.27f, 0f);
                        SkeletonGraphic[] spines = mNumQues4.transform.GetComponentsInChildren<SkeletonGraphic>();
                        for (int i = 0; i < spines.Length; i++)
                        {
                            spines[i].AnimationState.SetAnimation(1, "face_idle", true);
                        }
                    }

                    yield return new WaitForSeconds(0.2f);
                    Button[] btns = mNumQues4.transform.GetComponentsInChildren<Button>();
                    for (int i = 0; i < btns.Length; i++)
                    {
                        btns[i].enabled = true;
                        btns[i].onClick.AddListener(OnClkQues4);
                    }
                    Debug.Log("CteateFlag=" + this.mRoadFront.anchoredPosition.x);
                    // The flag goes 1800 units right of the current scroll point, beyond the
                    // obstacle placed at 900.
                    CreateFlag(new Vector3(-this.mRoadFront.anchoredPosition.x + 1800f, 164.19f, 0f));
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// Spawns the mode content, then shows the character, removes the mask, opens input and resets
    /// progress to 0. Chocolates appear one every 0.1 s; animal mode loads two animals from the
    /// reordered name list, e.g. prefab "1-sheep" named "1-Animal", the name UpdateKbabyAnimal
    /// tests for.
    /// </summary>
    private IEnumerator TStart()
    {
        // Returning 1 waits one frame before spawning.
        yield return 1;
        switch (mdata_type)
        {
            case "num1":  //生成四个巧克力
                TopTitleCtl.instance.Reset();
                {
                    Vector3[] poss = new Vector3[]
                         {
                new Vector3(534f, 598f, 0f),
                new Vector3(1571f, 543f, 0f),
                new Vector3(2634f, 478f, 0f),
                new Vector3(3355f, 556f, 0f)
                         };
                    for (int i = 0; i < poss.Length; i++)
                    {
                        GameObject obj = ResManager.GetPrefab("studyonetwo_prefab", mdata_num + "-chocolate");
                        UguiMaker.InitGameObj(obj, mRoadFront, "chocolate", poss[i], Vector3.one);
                        // The AnimationThread is added to the object GetPrefab returned, and the
                        // chocolate is kept for later destruction.
                        AnimationThread animation = obj.AddComponent<AnimationThread>();
                        animation.SetRtran(obj.GetComponent<RectTransform>());
                        this.mNumChocolates.Add(animation);

                        yield return new WaitForSeconds(0.1f);
                        animation.Shake_UpDown(20, 0.05f, 0f);
                    }
                }

                break;
            case "num2":
                {
                    Vector3[] poss = new Vector3[]
                         {
                    new Vector3(534f, 598f, 0f),
                    new Vector3(1571f, 543f, 0f),
                    new Vector3(2438f, 427f, 0f),
                    new Vector3(3355f, 556f, 0f)
                         };
                    for (int i = 0; i < poss.Length; i++)
                    {
                        GameObject obj = ResManager.GetPrefab("studyonetwo_prefab", mdata_num + "-chocolate");
                        UguiMaker.InitGameObj(obj, mRoadFront, "chocolate", poss[i], Vector3.one);
                        AnimationThread animation = obj.AddComponent<AnimationThread>();
                        animation.SetRtran(obj.GetComponent<RectTransform>());
                        this.mNumChocolates.Add(animation);

                        yield return new WaitForSeconds(0.1f);
                        animation.PlayThread("TScaleBig");
                        animation.Shake_UpDown(20, 0.05f, 0f);
                    }
                }
                break;
            case "animal":
                List<string> animal_names = new List<string>() { "chook", "duck", "sheep" };
                // Only the first two of the three reordered names are used.
                animal_names = Common.BreakRank<string>(animal_names);
                {
                    Vector3[] poss = new Vector3[]
                         {
                new Vector3(1560f, 211.45f, 0f),
                new Vector3(2820f, 211.45f, 0f)
                         };
                    for (int i = 0; i < 2; i++)
                    {
                        string name = (1 + i).ToString() + "-" + animal_names[i];
                        GameObject animal_prefab = ResManager.GetPrefab("studyonetwo_prefab", name);
                        UguiMaker.InitGameObj(animal_prefab, mRoadFront, (1 + i).ToString() + "-Animal", poss[i], Vector3.one);
                        AnimationThread animation = animal_prefab.AddComponent<AnimationThread>();
                        animation.SetRtran(animal_prefab.GetComponent<RectTransform>());
                        this.mAnimalQues[i] = animation;
                        var spines = animal_prefab.GetComponentsInChildren<SkeletonGraphic>();
                        for (int j = 0; j < spines.Length; j++)
                        {
                            // Animals start crying in a loop; a correct answer in TOnClkAnimalOK
                            // switches them to "face_sayyes".
                            spines[j].AnimationState.ClearTracks();
                            spines[j].AnimationState.AddAnimation(1, "face_cry", true, 0);
                        }
                    }
                    yield return new WaitForSeconds(0.2f);
                }
                break;
            default: break;
        }
        StudyOneTwoCtl.instance.ShowKbaby();
        StudyOneTwoCtl.instance.ShowMask(false);
        can_control_kbaby = true;
        mdata_progress = 0;
        // Background music starts only on the first round, one second after input opens.
        if (is_first_time)
        {
            is_first_time = false;
            yield return new WaitForSeconds(1.0f);
            //播放背景音乐
            SoundManager.instance.PlayBgAsync("bgmusic_loop6", "bgmusic_loop6", 0.2f);
        }
    }

    /// <summary>
    /// Knock-back when the character reaches an untapped obstacle: input and walking stop, the
    /// shadow hides, and over about 20 steps of 0.01 s the character hops on a sine arc up to 80
    /// units while the road scrolls back by speed per step, about 160 units at speed 8. Input then
    /// returns, and the obstacle knocks back again until tapped.
    /// </summary>
    private IEnumerator TKbabyHit(AnimationThread hit_obj)
    {
        can_control_kbaby = false;
        kbaby_go = false;
        StudyOneTwoCtl.instance.mKbaby.mShadow.gameObject.SetActive(false);
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("碰撞");
        // Popsicles keep their animation; other obstacles play "face_cry" once, then loop
        // "face_idle".
        if (!hit_obj.name.Contains("popsicle"))
        {
            SkeletonGraphic[] spines = hit_obj.gameObject.GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.ClearTracks();
                spines[i].AnimationState.AddAnimation(1, "face_cry", false, 0f);
                spines[i].AnimationState.AddAnimation(1, "face_idle", true, 0f);
            }
        }

        Vector2 pos0 = StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition;
        for (float i = 0; i < 1f; i += 0.05f)
        {
            StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition = pos0 + new Vector2(0f, Mathf.Sin(Mathf.PI * i) * 80f);
            mRoadFront.anchoredPosition -= new Vector2(mdata_speed * -1, 0);
            mRoadBack.anchoredPosition -= new Vector2(mdata_speed * -0.5f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        StudyOneTwoCtl.instance.mKbaby.mRtran.anchoredPosition = pos0;
        can_control_kbaby = true;
        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
        StudyOneTwoCtl.instance.mKbaby.mShadow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Slides the blackboard made in OnClkQues1 from y 568 down to 215 and shakes it 0.8 s later;
    /// that blackboard child must already exist.
    /// </summary>
    public void InitBlackBoard()
    {
        AnimationThread animation = mNumQues1.transform.Find("blackboard").GetComponent<AnimationThread>();
        Vector2 pos0 = new Vector2(177, 568);
        Vector2 pos1 = new Vector2(177, 215);
        animation.MoveSin(pos0, pos1, 0.08f);
        Invoke("InvokeBlackBoard", 0.8f);
    }

    /// <summary>
    /// Shakes only the blackboard child, passed as the target RectTransform of the figure's
    /// Shake_UpDown.
    /// </summary>
    public void InvokeBlackBoard()
    {
        mNumQues1.Shake_UpDown(10, 0.05f, 0f, mNumQues1.transform.Find("blackboard").GetComponent<RectTransform>());
    }

    /// <summary>
    /// Every tap plays a click sound, the number sound and a TClick animation, and emits one
    /// particle; the effect object is created on the first tap and found by name afterwards.
    /// </summary>
    public void OnClkQues0()  //一个草莓
    {
        StudyOneTwoCtl.instance.mSound.PlayShort("按钮1", 0.4f);
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb(mdata_num.ToString() + ApkInfo.GetTipsLastName());
        mNumQues0.PlayThread("TClick");
        var effect_shape = mNumQues0.transform.Find("effect_ques0");
        ParticleSystem ps = null;
        if (null == effect_shape)
        {
            ps = UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "effect_ques0_" + mdata_num), mNumQues0.transform, "effect_ques0", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>();
        }
        else
        {
            ps = effect_shape.GetComponent<ParticleSystem>();
        }
        ps.Emit(1);
    }

    /// <summary>
    /// Acts on the spine's current track-1 animation: from "Idle" it queues the transformation
    /// clips and builds the blackboard with mdata_num sugar images; from "Transfiguration_idle" it
    /// plays the squeak, the number sound and a click clip. While the transformation clips play,
    /// the name matches neither case, so taps do nothing.
    /// </summary>
    public void OnClkQues1()  //数字对象
    {
        Debug.Log("OnClkQues1");
        SkeletonGraphic spine = mNumQues1.transform.Find("ques_box").GetComponent<SkeletonGraphic>();
        // GetCurrent(1) reads the entry playing on track 1, the track every clip here uses.
        switch (spine.AnimationState.GetCurrent(1).Animation.Name)
        {
            case "Idle":
                StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("光0");
                spine.AnimationState.ClearTracks();
                spine.AnimationState.AddAnimation(1, "Click_flicker", false, 0f);
                spine.AnimationState.AddAnimation(1, "Click_transfiguration", false, 0f);
                spine.AnimationState.AddAnimation(1, "Transfiguration_idle", true, 0f);

                Button blackboard = UguiMaker.newButton("blackboard", mNumQues1.transform, "studyonetwo_sprite", "blackboard");
                blackboard.transition = Selectable.Transition.None;
                blackboard.onClick.AddListener(OnClkBlackBoard);
                AnimationThread animation = blackboard.gameObject.AddComponent<AnimationThread>();
                animation.SetRtran(blackboard.image.rectTransform);
                // Parked at 9999, off screen, until InitBlackBoard slides it in 1.5 s later.
                blackboard.image.rectTransform.anchoredPosition = new Vector2(9999, 9999);
                Transform suger_parent = UguiMaker.newGameObject("suger", blackboard.transform).transform;
                // Sugar sits at x -30 and 30 for two, replaced by one centred position for one.
                Vector3[] poss = new Vector3[]
                     {
                        new Vector3(-30,0),
                        new Vector3(30,0)
                     };
                if (1 == mdata_num)
                {
                    poss = new Vector3[]
                     {
                        new Vector3(0,0)
                     };
                }
                for (int i = 0; i < mdata_num; i++)
                {
                    Image suger = UguiMaker.newImage(i.ToString(), suger_parent, "studyonetwo_sprite", "suger");
                    suger.transform.localEulerAngles = new Vector3(0, 0, -30);
                    suger.rectTransform.anchoredPosition = poss[i];
                }
                Invoke("InitBlackBoard", 1.5f);
                break;
            case "Transfiguration_idle":
                StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("玩具吱吱叫");
                StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb(mdata_num.ToString() + ApkInfo.GetTipsLastName());
                spine.AnimationState.ClearTracks();
                spine.AnimationState.AddAnimation(1, "Transfiguration_click", false, 0f);
                spine.AnimationState.AddAnimation(1, "Transfiguration_idle", true, 0f);
                break;
            default: break;
        }
    }

    public void OnClkBlackBoard()
    {

    }

    /// <summary>
    /// Handles the first obstacle once: the "-already" suffix makes Update skip it in the collision
    /// check, and its buttons are disabled. Food and popsicle keys run TQuesHitEffect, which swaps
    /// the obstacle for a rising number flag; animal keys play the animal's voice, spin, fly 800
    /// units up with a particle effect, and play the fly and number sounds 0.8 s later.
    /// </summary>
    public void OnClkQues2()
    {
        this.mNumQues2.gameObject.name = mNumQues2.gameObject.name + "-already";
        Button[] btns = mNumQues2.transform.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }

        // Split('-')[1] is the key part of "mQues2-key-already".
        if (mNumQues2.name.Split('-')[1].Contains("hit"))
        {
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("快速旋转嗖");
            StartCoroutine(TQuesHitEffect(mNumQues2.mRtran));
        }
        else if (mNumQues2.name.Split('-')[1].Contains("popsicle"))
        {
            StartCoroutine(TQuesHitEffect(mNumQues2.mRtran));
        }
        else
        {
            switch (mNumQues2.name.Split('-')[1])
            {
                case "bruin": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "熊0"); break;
                case "chook": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "公鸡0"); break;
                case "duck": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "鸭子0"); break;
                case "pig": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "猪0"); break;
                case "sheep": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "羊0"); break;
            }
            SkeletonGraphic[] spines = mNumQues2.transform.GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.SetAnimation(1, "face_whirl", false);
            }
            Invoke("InvokePlayFly", 0.8f);
            mNumQues2.MoveSin(mNumQues2.mRtran.anchoredPosition, mNumQues2.mRtran.anchoredPosition + new Vector2(0, 800f), 0.02f, 0.8f);
            ParticleSystem eff_animal = ResManager.GetPrefab("studyonetwo_prefab", "effect_animal" + mdata_num).GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(eff_animal.gameObject, mNumQues2.mRtran, "effect_animal", new Vector3(0, -100, 0), Vector3.one);
            eff_animal.Play();
        }
    }

    /// <summary>
    /// Same flow as OnClkQues2 for the second obstacle.
    /// </summary>
    public void OnClkQues3()
    {
        this.mNumQues3.gameObject.name = mNumQues3.gameObject.name + "-already";
        Button[] btns = mNumQues3.transform.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        if (mNumQues3.name.Split('-')[1].Contains("hit"))
        {
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("快速旋转嗖");
            StartCoroutine(TQuesHitEffect(mNumQues3.mRtran));
        }
        else if (mNumQues3.name.Split('-')[1].Contains("popsicle"))
        {
            StartCoroutine(TQuesHitEffect(mNumQues3.mRtran));
        }
        else
        {
            switch (mNumQues3.name.Split('-')[1])
            {
                case "bruin": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "熊0"); break;
                case "chook": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "公鸡0"); break;
                case "duck": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "鸭子0"); break;
                case "pig": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "猪0"); break;
                case "sheep": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "羊0"); break;
            }
            SkeletonGraphic[] spines = mNumQues3.transform.GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.SetAnimation(1, "face_whirl", false);
            }
            Invoke("InvokePlayFly", 0.8f);
            mNumQues3.MoveSin(mNumQues3.mRtran.anchoredPosition, mNumQues3.mRtran.anchoredPosition + new Vector2(0, 800f), 0.05f, 0.8f);
            ParticleSystem eff_animal = ResManager.GetPrefab("studyonetwo_prefab", "effect_animal" + mdata_num).GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(eff_animal.gameObject, mNumQues3.mRtran, "effect_animal", new Vector3(0, -100, 0), Vector3.one);
            eff_animal.Play();
        }
    }

    /// <summary>
    /// Same flow for the third obstacle.
    /// </summary>
    public void OnClkQues4()
    {
        this.mNumQues4.gameObject.name = mNumQues4.gameObject.name + "-already";
        Button[] btns = mNumQues4.transform.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        if (mNumQues4.name.Split('-')[1].Contains("hit"))
        {
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("快速旋转嗖");
            StartCoroutine(TQuesHitEffect(mNumQues4.mRtran));
        }
        else if (mNumQues4.name.Split('-')[1].Contains("popsicle"))
        {
            StartCoroutine(TQuesHitEffect(mNumQues4.mRtran));
        }
        else
        {
            switch (mNumQues4.name.Split('-')[1])
            {
                case "bruin": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "熊0"); break;
                case "chook": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "公鸡0"); break;
                case "duck": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "鸭子0"); break;
                case "pig": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "猪0"); break;
                case "sheep": StudyOneTwoCtl.instance.mSound.PlayShort("aa_animal_sound", "羊0"); break;
            }
            SkeletonGraphic[] spines = mNumQues4.transform.GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.SetAnimation(1, "face_whirl", false);
            }
            Invoke("InvokePlayFly", 0.8f);
            mNumQues4.MoveSin(mNumQues4.mRtran.anchoredPosition, mNumQues4.mRtran.anchoredPosition + new Vector2(0, 800f), 0.05f, 0.8f);
            ParticleSystem eff_animal = ResManager.GetPrefab("studyonetwo_prefab", "effect_animal" + mdata_num).GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(eff_animal.gameObject, mNumQues4.mRtran, "effect_animal", new Vector3(0, -100, 0), Vector3.one);
            eff_animal.Play();
        }
    }

    /// <summary>
    /// Animates the panel's OK button and checks the answer in TOnClkAnimalOK.
    /// </summary>
    public void OnClkAnimalOK()
    {
        Global.instance.PlayBtnClickAnimation(mAnimalQuesPlane.Find("btn"));
        StartCoroutine("TOnClkAnimalOK");
    }

    /// <summary>
    /// Ignores taps once the OK button is disabled, which TOnClkAnimalOK does on a correct answer,
    /// so choices freeze while the items fly.
    /// </summary>
    public void OnClkThing(Button thing)
    {
        if (!mAnimalQuesPlane.Find("btn").GetComponent<Button>().enabled)
        {
            return;
        }
        // A choice that is still animating ignores further taps until its toggle finishes.
        if (!mTogglingThings.Add(thing))
        {
            return;
        }
        StartCoroutine(TOnClkThing(thing));
    }

    /// <summary>
    /// Replaces a tapped food or popsicle obstacle with a number flag. Food rises 80 units in ten
    /// eased steps, then shrinks to 0.4 while turning -270 degrees; a popsicle plays its Click
    /// clip, waits 1.3 s and shrinks. Each plays a voice line chosen by key and mdata_num; the
    /// obstacle is then destroyed, and the flag grows back upright and floats up until above y
    /// 1000.
    /// </summary>
    private IEnumerator TQuesHitEffect(RectTransform ques_obj)
    {
        Vector3 scale0 = Vector3.one;
        Vector3 scale1 = new Vector3(0.4f, 0.4f, 1f);

        Vector3 angle0 = new Vector3(0f, 0f, 0f);
        Vector3 angle1 = new Vector3(0f, 0f, -270f);

        if (ques_obj.name.Split('-')[1].Contains("hit"))
        {
            Vector2 pos0 = ques_obj.anchoredPosition;
            Vector2 pos1 = pos0 + new Vector2(0f, 80f);
            // Sin(pi/2 * i) eases the rise: fast at first, slower near the top.
            for (float i = 0; i < 1f; i += 0.1f)
            {
                ques_obj.anchoredPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            for (float i = 0; i < 1f; i += 0.1f)
            {
                ques_obj.localScale = Vector3.Lerp(scale0, scale1, i);
                ques_obj.localEulerAngles = Vector3.Lerp(angle0, angle1, i);
                yield return new WaitForSeconds(0.01f);
            }
            // Voice line per food key, one or two of it by mdata_num; an unexpected key only logs
            // the object name.
            switch (ques_obj.name.Split('-')[1])
            {
                case "hit0":
                    {
                        if (1 == mdata_num)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("一颗草莓" + ApkInfo.GetTipsLastName());
                        }
                        else
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("两颗草莓" + ApkInfo.GetTipsLastName());
                        }
                    }
                    break;
                case "hit1":
                    {
                        if (1 == mdata_num)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("一块蛋糕" + ApkInfo.GetTipsLastName());
                        }
                        else
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("两块蛋糕" + ApkInfo.GetTipsLastName());
                        }
                    }
                    break;
                case "hit2":
                    {
                        if (1 == mdata_num)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("一颗西瓜糖" + ApkInfo.GetTipsLastName());
                        }
                        else
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("两颗西瓜糖" + ApkInfo.GetTipsLastName());
                        }
                    }
                    break;
                case "hit3":
                    {
                        if (1 == mdata_num)
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("一个甜甜圈" + ApkInfo.GetTipsLastName());
                        }
                        else
                        {
                            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("两个甜甜圈" + ApkInfo.GetTipsLastName());
                        }
                    }
                    break;
                default:
                    Debug.LogError(ques_obj.name);
                    break;
            }
        }
        else if (ques_obj.name.Split('-')[1].Contains("popsicle"))
        {
            if (1 == mdata_num)
            {
                StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("一根冰棒" + ApkInfo.GetTipsLastName());
            }
            else
            {
                StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("两根冰棒" + ApkInfo.GetTipsLastName());
            }
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("笑");
            SkeletonGraphic[] spines = ques_obj.transform.GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.SetAnimation(1, "Click", false);
            }
            yield return new WaitForSeconds(1.3f);
            for (float i = 0; i < 1f; i += 0.12f)
            {
                ques_obj.localScale = Vector3.Lerp(scale0, scale1, i);
                yield return new WaitForSeconds(0.01f);
            }
        }

        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("快速旋转嗖");

        // The flag is parented to the obstacle's parent, the front road, at the obstacle's
        // position, so it keeps scrolling with the road after the obstacle is gone.
        RectTransform num_parent = UguiMaker.newGameObject("num_parent", ques_obj.parent).GetComponent<RectTransform>();
        Image flac_num = UguiMaker.newImage("flac_num", num_parent, "studyonetwo_sprite", "flag_number" + mdata_num);
        Image flac = UguiMaker.newImage("flac", num_parent, "studyonetwo_sprite", "studyonetwo_flag");

        flac_num.rectTransform.pivot = new Vector2(0.5f, 1);
        flac_num.rectTransform.anchoredPosition = Vector2.zero;

        flac_num.rectTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
        flac.rectTransform.localScale = new Vector3(0.7f, 0.7f, 1f);

        num_parent.anchoredPosition = ques_obj.anchoredPosition;
        // Destroying the obstacle makes its mNumQues field compare equal to null, so Update's
        // collision check moves on to the next obstacle.
        Destroy(ques_obj.gameObject);
        for (float i = 0; i < 1f; i += 0.1f)
        {
            num_parent.localScale = Vector3.Lerp(scale1, scale0, i);
            num_parent.localEulerAngles = Vector3.Lerp(angle1, angle0, i);
            yield return new WaitForSeconds(0.01f);
        }
        num_parent.localEulerAngles = Vector3.zero;
        num_parent.localScale = Vector3.one;

        // Each step the flag rises 4 units, the flag image spins 5 degrees and the number swings
        // by Sin(p) * 20 degrees; from y 232.27 that takes about 192 steps to pass 1000, after
        // which the object is destroyed.
        float p = 0;
        while (true)
        {
            num_parent.anchoredPosition += new Vector2(0, 4f);
            flac.rectTransform.localEulerAngles += new Vector3(0, 0, 5f);
            flac_num.rectTransform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(p) * 20f);
            p += 0.12f;
            if (num_parent.anchoredPosition.y > 1000f)
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(num_parent.gameObject);
    }

    /// <summary>
    /// Reveals the number on a tapped chocolate: its spines shrink away, the num0 image shows the
    /// number sprite while the number sound plays, holds for 2 s, then shrinks, and the spines grow
    /// back.
    /// </summary>
    private IEnumerator TShowChocolateNum(Transform chocolate)
    {
        StudyOneTwoCtl.instance.mSound.PlayShort("按钮2");
        Image img = chocolate.Find("num0").GetComponent<Image>();
        img.sprite = ResManager.GetSprite("studyonetwo_sprite", "chocolate_number" + mdata_num);
        img.SetNativeSize();
        Image[] circles = chocolate.GetComponentsInChildren<Image>();
        // The check comes after the sprite is set, so a tap during a running reveal only reassigns
        // the same sprite and stops without restarting the animation.
        if (img.gameObject.activeSelf) { yield break; }
        chocolate.gameObject.GetComponent<AnimationThread>().PlayThread("TClick");

        SkeletonGraphic[] spines = chocolate.gameObject.GetComponentsInChildren<SkeletonGraphic>();
        for (int i = 0; i < spines.Length; i++)
        {
            spines[i].AnimationState.ClearTracks();
            spines[i].AnimationState.AddAnimation(1, "Click", false, 0);
            spines[i].AnimationState.AddAnimation(1, "Idle", true, 0);
        }
        Vector3 scale0 = Vector3.one;
        Vector3 scale1 = new Vector3(0.4f, 0.4f, 1f);
        for (float i = 0; i < 1f; i += 0.2f)
        {
            for (int j = 0; j < spines.Length; j++)
            {
                // Spines shrink from 0.5 to 0.2 (Lerp of 1 to 0.4, halved), then are zeroed so
                // only the number shows.
                spines[j].transform.localScale = Vector3.Lerp(scale0, scale1, i) * 0.5f;
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < spines.Length; i++)
        {
            spines[i].transform.localScale = Vector3.zero;
        }
        StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb(mdata_num.ToString() + ApkInfo.GetTipsLastName());
        img.gameObject.SetActive(true);
        for (float i = 0; i < 1f; i += 0.2f)
        {
            img.transform.localScale = Vector3.Lerp(scale1, scale0, i);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(2f);
        for (float i = 0; i < 1f; i += 0.2f)
        {
            img.transform.localScale = Vector3.Lerp(scale0, scale1, i);
            yield return new WaitForSeconds(0.01f);
        }
        img.transform.localScale = Vector3.zero;

        for (float i = 0; i < 1f; i += 0.2f)
        {
            for (int j = 0; j < spines.Length; j++)
            {
                spines[j].transform.localScale = Vector3.Lerp(scale1, scale0, i) * 0.5f;
            }
            yield return new WaitForSeconds(0.01f);
        }
        // Spines end at 0.5, the scale the shrink started from.
        for (int i = 0; i < spines.Length; i++)
        {
            spines[i].transform.localScale = Vector3.one * 0.5f;
        }
        img.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends a stage: counts a correct answer, adds a star and raises flag1 from y 100 to 429.2 in
    /// 40 eased steps. After one second, mode 1 masks the screen, calls CleanScene (roads kept) and
    /// PlayGuanka(2); mode 2 does the same with KillScene and PlayGuanka(3); animal mode shows the
    /// game-over panel with StudyOneTwoCtl.instance.Reset as callback. mFlag must exist, as
    /// CreateFlag made it earlier.
    /// </summary>
    private IEnumerator TUpFlag()
    {
        StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("滑轮金属电缆滚筒");
        GlobalParam.AddQuesCorrect();
        TopTitleCtl.instance.AddStar();
        RectTransform flag1 = mFlag.Find("flag1").GetComponent<RectTransform>();
        Vector3 pos0 = new Vector3(51.7f, 100f, 0);
        Vector3 pos1 = new Vector3(51.7f, 429.2f, 0);
        for (float i = 0; i < 1f; i += 0.025f)
        {
            flag1.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        flag1.anchoredPosition3D = pos1;
        yield return new WaitForSeconds(1f);
        if (1 == mdata_num)
        {
            StudyOneTwoCtl.instance.ShowMask(true);
            yield return new WaitForSeconds(1.5f);
            CleanScene();
            StudyOneTwoCtl.instance.PlayGuanka(2);
        }
        else if (2 == mdata_num)
        {
            StudyOneTwoCtl.instance.ShowMask(true);
            yield return new WaitForSeconds(1.5f);
            KillScene();
            StudyOneTwoCtl.instance.PlayGuanka(3);
        }
        else
        {
            GameOverCtl.GetInstance().Show(4, StudyOneTwoCtl.instance.Reset);
        }
    }

    /// <summary>
    /// Opens the question for the animal at mdata_progress. Input stops before any yield; then a
    /// thought bubble with the wanted count and food grows above the animal, and a panel with three
    /// columns, six faded food choices and an OK button pops in on the controller's transform, off
    /// the scrolling road. Last, the animal asks for its food with a voice line built from species
    /// and food.
    /// </summary>
    private IEnumerator TShowAnimalQues()
    {
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("想出");
        StudyOneTwoCtl.instance.mKbaby.PlayIdle();
        this.can_control_kbaby = false;
        Vector3[] pos_things = new Vector3[]
        {
            new Vector3(263,224,0),
            new Vector3(111,122,0),
            new Vector3(398,118,0),
            new Vector3(259,6,0),
            new Vector3(111,-107,0),
            new Vector3(400,-100,0)
        };
        // Food id per animal: the first wants "hit1", the second "hit3"; the id also indexes
        // food_names below. Only progress 0 and 1 are valid here.
        int[] inds = new int[]
        {
            1, 3
        };
        int thing_id = inds[this.mdata_progress];
        RectTransform think = UguiMaker.newGameObject("think", this.mAnimalQues[this.mdata_progress].mRtran).GetComponent<RectTransform>();
        Image point0 = UguiMaker.newImage("point0", think, "studyonetwo_sprite", "guanka4_ques_bg2");
        point0.rectTransform.anchoredPosition = new Vector2(52, 148);
        // Grows from 0.2 to about 1 in 0.08 steps, then snaps to full size.
        for (float i = 0.2f; i < 1f; i += 0.08f)
        {
            point0.rectTransform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }
        point0.rectTransform.localScale = Vector3.one;

        Image point1 = UguiMaker.newImage("point1", think, "studyonetwo_sprite", "guanka4_ques_bg");
        // Wanted count is sprite "guanka4_num" plus progress + 1: one item for the first animal,
        // two for the second, the count TOnClkAnimalOK checks.
        Image num = UguiMaker.newImage("point1", point1.rectTransform, "studyonetwo_sprite", "guanka4_num" + (this.mdata_progress + 1).ToString());
        Image thing = UguiMaker.newImage("thing", point1.rectTransform, "studyonetwo_sprite", "hit" + thing_id.ToString());
        thing.rectTransform.anchoredPosition = new Vector2(50, 0);
        num.rectTransform.anchoredPosition = new Vector2(-37, 0);

        thing.transform.localScale = new Vector3(0.3f, 0.3f, 1f);

        point1.rectTransform.anchoredPosition = new Vector2(155, 228);
        for (float i = 0.2f; i < 1f; i += 0.08f)
        {
            point1.rectTransform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }
        point1.rectTransform.localScale = Vector3.one;
        yield return new WaitForSeconds(0.2f);
        this.mAnimalQuesPlane = UguiMaker.newGameObject("animal_ques_plane", StudyOneTwoCtl.instance.transform).GetComponent<RectTransform>();
        this.mAnimalQuesPlane.sizeDelta = Vector2.zero;
        this.mAnimalQuesPlane.pivot = new Vector2(0, 0.5f);
        // With pivot x 0 at -gWidth / 2, the column offsets below extend rightwards from that
        // point.
        this.mAnimalQuesPlane.anchoredPosition = new Vector2(-Common.gWidth * 0.5f, 0);
        Image bg0 = UguiMaker.newImage("bg0", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_ques_bg1");
        bg0.type = Image.Type.Sliced;
        bg0.rectTransform.sizeDelta = new Vector2(175, 650);
        bg0.rectTransform.anchoredPosition = new Vector2(87.5f, 0);
        Image bg1 = UguiMaker.newImage("bg1", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_ques_bg1");
        bg1.type = Image.Type.Sliced;
        bg1.rectTransform.sizeDelta = new Vector2(175, 650);
        bg1.rectTransform.anchoredPosition = new Vector2(261.07f, 0);
        Image bg2 = UguiMaker.newImage("bg2", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_ques_bg1");
        bg2.type = Image.Type.Sliced;
        bg2.rectTransform.sizeDelta = new Vector2(175, 650);
        bg2.rectTransform.anchoredPosition = new Vector2(431.9f, 0);
        Image line0 = UguiMaker.newImage("line0", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_xuxian");
        line0.type = Image.Type.Tiled;
        line0.rectTransform.sizeDelta = new Vector2(6, 600);
        line0.rectTransform.anchoredPosition = new Vector2(89, 0);
        Image line1 = UguiMaker.newImage("line1", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_xuxian");
        line1.type = Image.Type.Tiled;
        line1.rectTransform.sizeDelta = new Vector2(6, 600);
        line1.rectTransform.anchoredPosition = new Vector2(264, 0);
        Image line2 = UguiMaker.newImage("line2", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_xuxian");
        line2.type = Image.Type.Tiled;
        line2.rectTransform.sizeDelta = new Vector2(6, 600);
        line2.rectTransform.anchoredPosition = new Vector2(434.4f, 0);
        Button btnOk = UguiMaker.newButton("btn", this.mAnimalQuesPlane, "studyonetwo_sprite", "guanka4_ques_btn");
        btnOk.onClick.AddListener(OnClkAnimalOK);
        btnOk.image.rectTransform.anchoredPosition = new Vector2(260, -245.2f);
        // All six choices use the same food sprite, each starting unselected at scale 0.5 and
        // alpha 100 of 255.
        this.mAnimalThings.Clear();
        for (int i = 0; i < 6; i++)
        {
            Image img = UguiMaker.newImage("thing" + i.ToString(), this.mAnimalQuesPlane, "studyonetwo_sprite", "hit" + thing_id.ToString(), true);
            img.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
            img.color = new Color32(255, 255, 255, 100);
            img.rectTransform.anchoredPosition3D = pos_things[i];
            Button btn = img.gameObject.AddComponent<Button>();
            btn.transition = Selectable.Transition.None;
            this.mAnimalThings.Add(btn);
        }
        // Each listener reads mAnimalThings[k] at click time, so the list must still hold this
        // button; it is cleared only when the panel is retired.
        this.mAnimalThings[0].onClick.AddListener(() => { OnClkThing(mAnimalThings[0]); });
        this.mAnimalThings[1].onClick.AddListener(() => { OnClkThing(mAnimalThings[1]); });
        this.mAnimalThings[2].onClick.AddListener(() => { OnClkThing(mAnimalThings[2]); });
        this.mAnimalThings[3].onClick.AddListener(() => { OnClkThing(mAnimalThings[3]); });
        this.mAnimalThings[4].onClick.AddListener(() => { OnClkThing(mAnimalThings[4]); });
        this.mAnimalThings[5].onClick.AddListener(() => { OnClkThing(mAnimalThings[5]); });

        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("纸");
        // Pop-in: scale grows linearly while x gets an extra Sin bump of up to 0.2 midway, then
        // snaps to one.
        for (float i = 0; i < 1f; i += 0.1f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.2f;
            this.mAnimalQuesPlane.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i) + new Vector3(p, 0, 0);
            yield return new WaitForSeconds(0.01f);
        }
        this.mAnimalQuesPlane.localScale = Vector3.one;

        // The species comes from the first child spine's name; a name without chook, duck, pig or
        // sheep plays no voice.
        string animal_name = mAnimalQues[this.mdata_progress].transform.GetComponentInChildren<SkeletonGraphic>().gameObject.name;
        string[] food_names = new string[] { string.Empty, "我想吃蛋糕", "我想吃棒棒糖", "我想吃甜甜圈" };
        if (animal_name.Contains("chook"))
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("鸡-" + food_names[thing_id] + ApkInfo.GetTipsLastName(), 1f, true);
        }
        else if (animal_name.Contains("duck"))
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("鸭-" + food_names[thing_id] + ApkInfo.GetTipsLastName(), 1f, true);
        }
        else if (animal_name.Contains("pig"))
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("猪-" + food_names[thing_id] + ApkInfo.GetTipsLastName(), 1f, true);
        }
        else if (animal_name.Contains("sheep"))
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("羊-" + food_names[thing_id] + ApkInfo.GetTipsLastName(), 1f, true);
        }
    }

    /// <summary>
    /// Toggles a choice by its scale: below 0.7 it grows by 0.2, from 0.5 to 0.7, with a brief Sin
    /// overshoot of up to 0.1, and turns opaque; otherwise it returns to 0.5 and fades back to
    /// alpha 100. Removing it from mTogglingThings at the end accepts taps again.
    /// </summary>
    private IEnumerator TOnClkThing(Button thing)
    {
        if (thing.transform.localScale.x < 0.7f)
        {
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("选择");
            Vector3 s0 = thing.transform.localScale;
            Vector3 s1 = new Vector3(s0.x + 0.2f, s0.y + 0.2f, 1f);
            for (float i = 0; i < 1f; i += 0.1f)
            {
                float p = Mathf.Sin(Mathf.PI * i) * 0.1f;
                thing.transform.localScale = Vector3.Lerp(s0, s1, i) + new Vector3(p, p, 0);
                thing.image.color = Color32.Lerp(new Color32(255, 255, 255, 100), Color.white, i);
                yield return new WaitForSeconds(0.01f);
            }
            thing.transform.localScale = s1;
            thing.image.color = Color.white;
        }
        else
        {
            StudyOneTwoCtl.instance.mSound.PlayShort("音效0");
            Vector3 s0 = thing.transform.localScale;
            Vector3 s1 = new Vector3(0.5f, 0.5f, 1f);
            for (float i = 0; i < 1f; i += 0.1f)
            {
                float p = Mathf.Sin(Mathf.PI * i) * 0.1f;
                thing.transform.localScale = Vector3.Lerp(s0, s1, i) + new Vector3(p, p, 0);
                thing.image.color = Color32.Lerp(Color.white, new Color32(255, 255, 255, 100), i);
                yield return new WaitForSeconds(0.01f);
            }
            thing.transform.localScale = s1;
        }
        mTogglingThings.Remove(thing);
    }

    /// <summary>
    /// Checks the answer: choices scaled above 0.6 count as selected, and their number must equal
    /// mdata_progress + 1. A correct answer flies the items into the animal, celebrates, retires
    /// the panel and advances progress; a wrong one shakes the OK button and keeps the panel open.
    /// </summary>
    private IEnumerator TOnClkAnimalOK()
    {
        List<Button> select_thing = new List<Button>();
        for (int i = 0; i < this.mAnimalThings.Count; i++)
        {
            if (this.mAnimalThings[i].transform.localScale.x > 0.6f)
            {
                select_thing.Add(this.mAnimalThings[i]);
            }
        }
        if (select_thing.Count == this.mdata_progress + 1)
        {
            GlobalParam.AddQuesCorrect();
            // Disabling the OK button also freezes the choices, since OnClkThing tests it.
            mAnimalQuesPlane.Find("btn").GetComponent<Button>().enabled = false;
            StudyOneTwoCtl.instance.mSound.PlayShort("按钮点击正确");
            yield return new WaitForSeconds(0.5f);
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("飞");
            // Target is the animal's world position in the panel's space, 50 units higher; items
            // arc toward it with up to 100 units of Sin lift, shrink from 0.5 to 0.2 and fade to
            // about 80 percent before being made invisible.
            Vector3 endpos = this.mAnimalQuesPlane.transform.worldToLocalMatrix.MultiplyPoint(
           this.mAnimalQues[this.mdata_progress].transform.position
           ) + new Vector3(0, 50);
            List<Vector3> begpos = new List<Vector3>();
            for (int i = 0; i < select_thing.Count; i++)
            {
                begpos.Add(((RectTransform)select_thing[i].image.transform).anchoredPosition3D);
            }
            for (float i = 0; i < 1f; i += 0.05f)
            {
                for (int j = 0; j < select_thing.Count; j++)
                {
                    select_thing[j].image.rectTransform.anchoredPosition3D = Vector3.Lerp(begpos[j], endpos, i) + new Vector3(0, Mathf.Sin(Mathf.PI * i) * 100f, 0);
                    select_thing[j].image.color = Color32.Lerp(Color.white, new Color32(255, 255, 255, 0), i * 0.2f);
                    select_thing[j].transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f), new Vector3(0.2f, 0.2f, 1f), i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int j = 0; j < select_thing.Count; j++)
            {
                select_thing[j].image.color = new Color32(255, 255, 255, 0);
            }
            SkeletonGraphic[] spines = mAnimalQues[mdata_progress].GetComponentsInChildren<SkeletonGraphic>();
            for (int i = 0; i < spines.Length; i++)
            {
                spines[i].AnimationState.ClearTracks();
                spines[i].AnimationState.SetAnimation(1, "face_sayyes", true);
            }
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("清脆的叮");
            GameObject star_parent = UguiMaker.newGameObject("star_parent", this.mAnimalQues[this.mdata_progress].transform);
            star_parent.transform.localPosition = new Vector3(0, 60);
            List<ParticleSystem> stars = new List<ParticleSystem>();
            // Eight stars spread on a circle of radius 200 in 45-degree steps: j 0 goes to (0,
            // 200), j 2 to (200, 0).
            for (int i = 0; i < 8; i++)
            {
                ParticleSystem ps = ResManager.GetPrefab("effect_star5", "effect_star5").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(
                    ps.gameObject, star_parent.transform, i.ToString(), Vector3.zero, Vector3.one);
                stars.Add(ps);
                ps.Emit(1);
            }
            for (float i = 0; i < 1f; i += 0.1f)
            {
                for (int j = 0; j < stars.Count; j++)
                {
                    stars[j].transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(Mathf.Sin(j * Mathf.PI * 2f / 8f) * 200f, Mathf.Cos(j * Mathf.PI * 2f / 8f) * 200f), i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(2f);
            Destroy(mAnimalQues[mdata_progress].transform.Find("think").gameObject);
            // After 2 s the bubble is removed, the animal lifts 20 units, and the panel slides to
            // x -1256 in about 34 eased steps before it and its choices are destroyed.
            Vector3 pos_plane0 = mAnimalQuesPlane.anchoredPosition3D;
            Vector3 pos_plane1 = new Vector3(-1256f, 0, 0);
            mAnimalQues[mdata_progress].mRtran.anchoredPosition3D = mAnimalQues[mdata_progress].mRtran.anchoredPosition3D + new Vector3(0, 20, 0);
            StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("纸");
            for (float i = 0; i < 1f; i += 0.03f)
            {
                mAnimalQuesPlane.anchoredPosition3D = Vector3.Lerp(pos_plane0, pos_plane1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            Destroy(mAnimalQuesPlane.gameObject);
            mAnimalQuesPlane = null;
            for (int i = 0; i < mAnimalThings.Count; i++)
            {
                Destroy(mAnimalThings[i].gameObject);
            }
            this.mAnimalThings.Clear();
            can_control_kbaby = true;
            mdata_progress++;
            // After the second animal the flag is placed 1200 units right of the current scroll
            // point.
            if (2 == mdata_progress)
            {
                CreateFlag(new Vector3(-this.mRoadFront.anchoredPosition.x + 1200f, 164.19f, 0f));
            }
        }
        else
        {
            // A wrong count records an error and shakes the OK button through two full swings of 5
            // degrees.
            GlobalParam.AddQuesError();
            StudyOneTwoCtl.instance.mSound.PlayShort("按钮点击错误");
            Transform btn = mAnimalQuesPlane.Find("btn");
            for (float i = 0; i < 1f; i += 0.1f)
            {
                btn.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(Mathf.PI * 4f * i) * 5f);
                yield return new WaitForSeconds(0.01f);
            }
            btn.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Plays a whirl, then loops "face_sayyes", and disables the parent's BoxCollider for 1.2 s so
    /// the ray in UpdateKbabyAnimal cannot hit the animal again mid-jump.
    /// </summary>
    private IEnumerator TPlayAnimalJump(SkeletonGraphic spine)
    {
        spine.AnimationState.ClearTracks();
        spine.AnimationState.AddAnimation(1, "face_whirl", false, 0f);
        spine.AnimationState.AddAnimation(1, "face_sayyes", true, 0f);
        spine.transform.parent.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(1.2f);
        spine.transform.parent.GetComponent<BoxCollider>().enabled = true;
    }
}
