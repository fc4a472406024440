/*
 * Runs an addition battle round: three or four numbered flowers are shown, the player drags copies
 * of them into the slots of four equations, and each correctly filled equation raises a gun on its
 * road while a monster walks along that road toward the left. Start draws the background and,
 * after a short delay, begin and setGameData draw the round's numbers in Guanka; TCreateFlower
 * then builds the flower row and chains into TCreateGlass, which builds the equations, monsters
 * and gun holders and sets the monsters walking. Update turns mouse presses, drags and releases
 * into flower picks, slot drops, removals and the submit press. A passing submit fires the guns
 * and moves on through TMonsterLose and TNextGame, while a monster reaching its end shows the lose
 * panel, whose retry rebuilds the round with new numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterBattleCtr : MonoBehaviour
{
    public class Guanka
    {
        public Guanka()
        {
            // The last level is 2, so TNextGame ends the game after the second level.
            guanka_last = 2;
        }

        public int guanka { get; set; }
        public int guanka_last { get; set; }

        /// <summary>
        /// While false, clicking flowers only toggles them for the pick-three check in checkFlower;
        /// while true, flowers can be dragged into slots and the submit press is accepted.
        /// </summary>
        public bool isChoosed { get; set; }
        public int max { get; set; }
        public int num1 { get; set; }
        public int num2 { get; set; }

        /// <summary>
        /// Set once the monsters have charged after a wrong submit, so later wrong submits in the
        /// same round do not start the charge again; resetData clears it.
        /// </summary>
        public bool isMonsterShoot { get; set; }

        /// <summary>
        /// Stores the level and draws fresh numbers; the per-level switch adds nothing for levels 1
        /// to 5.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            resetData();
            switch (_guanka)
            {
                case 1:   
                    break;
                case 2:                            
                    break;
                case 3:                            
                    break;
                case 4:                            
                    break;
                case 5:                            
                    break;
            }
        }

        /// <summary>
        /// Draws a total max and splits it into num1 + num2 with num1 above half of max, so num1 is
        /// the larger part while the draw stays in range. For example max 7 gives half 3, num1
        /// drawn between 4 and 6, say 5, and num2 = 2. Both flags are cleared so the round starts
        /// without a charge.
        /// </summary>
        public void resetData()
        {
            isMonsterShoot = false;
            isChoosed = false;
            max = Common.GetRandValue(3, 10);
            int half = max / 2;
            num1 = Common.GetRandValue((half+1), max - 1);
            num2 = max - num1;
        }
    }

    /// <summary>
    /// One Guanka instance serves every level; Set and resetData overwrite it in place.
    /// </summary>
    public Guanka mGuanka = new Guanka();

    /// <summary>
    /// Added to the mouse position while dragging, so the copy sits 50 units below the pointer.
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// The numbered flowers of the top row, rebuilt by TCreateFlower and walked by checkFlower and
    /// openAllFlower.
    /// </summary>
    private List<MonsterBattleSpine> flowerList = new List<MonsterBattleSpine>();
    /// <summary>
    /// The four equations in road order, so EqList[road] belongs to that road; checkCurr and
    /// checkFinish index it that way.
    /// </summary>
    private List<MonsterBattleEqu> EqList = new List<MonsterBattleEqu>();
    /// <summary>
    /// At most one gun per road, keyed by road index; CreateOneGun adds entries and destroyGun
    /// removes them.
    /// </summary>
    private Dictionary<int, MonsterBattleSpine> guns = new Dictionary<int, MonsterBattleSpine>();
    /// <summary>
    /// One monster per road, in road order, as built by TCreateGlass.
    /// </summary>
    private List<MonsterBattleSpine> monsters = new List<MonsterBattleSpine>();
    /// <summary>
    /// The parent object each road's gun is created under, indexed by road.
    /// </summary>
    private List<GameObject> gunContains = new List<GameObject>();

    private GuideHandCtl mdragGuide;

    /// <summary>
    /// Static handle to the running controller, assigned only after the delay in TInit, so it is
    /// null for the first half second.
    /// </summary>
    public static MonsterBattleCtr mTransform { get; set; }

    private RawImage bg { get; set; }

    private ParticleSystem mOKBtn_Effect { get; set; }

    /// <summary>
    /// The sound component is added in Awake so mSound exists before Start and begin use it.
    /// </summary>
    private void Awake()
    {
        mSound = gameObject.AddComponent<SoundManager>();
    }

    private SoundManager mSound { get; set; }

    /// <summary>
    /// While true, Update ignores all input; it is set after every submit and when the lose panel
    /// shows, and cleared only when TCreateGlass finishes building a round.
    /// </summary>
    public bool inPass { get; set; }

    void Start ()
    {
        // The background is created once here; cleanData leaves it in place across levels and
        // retries.
        bg = UguiMaker.newRawImage("bg", transform, "monsterbattle_texture", "bg");
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // Half-second delay before the first round is built.
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        begin();
    }

    /// <summary>
    /// Restart callback handed to the game-over panel; it begins again from level 1.
    /// </summary>
    void reGame()
    {
        begin(false);
    }

    void begin(bool isInit = true)
    {
        // Restarts the background music at volume 0.2 and builds level 1.
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.2f);
        setGameData(1,isInit);
    }    

    /// <summary>
    /// True between pressing the enabled submit button and releasing the mouse; the release judges
    /// the board once and clears it.
    /// </summary>
    private bool isdown { get; set; }
    void Update ()
    {
        if (inPass)
        {
            return;
        }

        // All colliders under the pointer are gathered with a zero-length 2D ray at the pointer's
        // world position; the first flower hit or the first enabled submit image handles the press
        // and ends the loop.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D [] rays = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (rays != null)
            {
                // Drops any flower left over from the previous drag, including one already placed
                // in a slot, so a press that hits no row flower drags nothing.
                MonsterBattleSpine.gSelect = null;
                for (int i = 0; i < rays.Length; i++)
                {
                    GameObject obj = rays[i].collider.gameObject;                    
                    // Flowers are recognised by the part of their object name before the first
                    // underscore, matching the names "flower_" plus index given in TCreateFlower
                    // and "flower_choose" given to drag copies.
                    if (obj.name.Split('_')[0] == "flower")
                    {
                        MonsterBattleSpine mtemp = obj.GetComponent<MonsterBattleSpine>();
                                                
                        if (mGuanka.isChoosed)//鲜花可以拿起来 
                        {
                            //拖动开始
                            if (!mtemp.isInKeng)
                            {
                                // A row flower is never moved itself: a new flower_2 copy with the
                                // same number is created at its position and becomes the dragged
                                // gSelect, so the row stays complete and each number can be used
                                // again.
                                mSound.PlayShort("button_move", 1);                                
                                // Any running drag-hand guide is stopped as soon as a real drag
                                // starts.
                                stopDrag();


                                mSound.PlayShort("button_move", 1);
                                MonsterBattleSpine _select = ResManager.GetPrefab("monsterbattle_prefab", "flower_2").AddComponent<MonsterBattleSpine>();
                                Vector3 pos = mtemp.transform.localPosition;
                                UguiMaker.InitGameObj(_select.gameObject, transform, "flower_choose", pos, Vector3.one * 0.8f);
                                _select.setData("flower_2", pos, _select.mRoad);
                                _select.setNumberData(mtemp.mNum);
                                _select.SetSpineName();
                                _select.setBox();
                                _select.PlayIdle();
                                MonsterBattleSpine.gSelect = _select;

                                temp_select_offset = new Vector3(0, -50, 0);
                            }
                            else
                            {
                                // Clicking a flower already in a slot removes it: the slot's
                                // number goes back to 0, the road loses its gun and checkFullKeng
                                // re-evaluates the submit button. The slot is looked up two
                                // parents above the placed flower.
                                mSound.PlayShort("进去", 1);
                                MonsterBattleFlowerKeng keng = mtemp.transform.parent.parent.gameObject.GetComponent<MonsterBattleFlowerKeng>();
                                keng.mNum = 0;
                                destroyGun(keng);
                                Destroy(mtemp.gameObject);
                                checkFullKeng();
                            }
                        }
                        else
                        {
                            //提示                            
                            if (!mtemp.isInKeng)
                            {
                                mSound.PlayShort("button_down", 1);
                                // Pick mode: when flowerState is set the flower plays its chosen
                                // animation and every flower gets the open colour; otherwise it
                                // plays idle and checkFlower counts the flowers whose flowerState
                                // is set.
                                if (mtemp.flowerState)
                                {
                                    mtemp.playBeChoose();
                                    openAllFlower();
                                }
                                else
                                {
                                    mtemp.PlayIdle();
                                    checkFlower();
                                }
                            }
                        }
                        // Only the first flower under the pointer is handled.
                        break;
                    }
                    else
                    {
                        Image img = obj.GetComponent<Image>();
                        // A hidden submit image keeps its collider, so the enabled check stops
                        // presses on it, and isdown stops repeat presses before the release.
                        if (null != img && img.enabled && img.name == "submit" && !isdown)
                        {    
                            if(!mGuanka.isChoosed)
                            {
                                // Outside drag mode, pressing submit only plays a hint.
                                mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-2"+ApkInfo.GetTipsLastName(), 1f, false);
                            }
                            else
                            {
                                mSound.PlayShort("button_down", 1);
                                // The press is only recorded here with the pressed sprite; the
                                // board is judged on mouse release.
                                isdown = true;
                                submit.sprite = ResManager.GetSprite("monsterbattle_sprite", "shoot_down", LoadResourcesEnum.Ab);
                            }
                            break;
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != MonsterBattleSpine.gSelect)
            {
                // The dragged copy follows the pointer in this object's local space, shifted by
                // temp_select_offset.
                MonsterBattleSpine.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D [] rays = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (rays != null)
                {
                    for (int i = 0; i < rays.Length; i++)
                    {
                        GameObject obj = rays[i].collider.gameObject;
                        MonsterBattleFlowerKeng keng = obj.GetComponent<MonsterBattleFlowerKeng>();
                        if (null != keng)
                        {
                            // Highlights the first slot under the pointer and un-highlights all
                            // others while dragging.
                            SetOneKeng(keng);
                            break;
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (null != MonsterBattleSpine.gSelect)
            {
                // Whether the release landed on a slot; if not, the copy is destroyed.
                bool isKeng = false;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D [] rays = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (rays != null)
                {
                    for (int i = 0; i < rays.Length; i++)
                    {
                        GameObject obj = rays[i].collider.gameObject;
                        MonsterBattleFlowerKeng keng = obj.GetComponent<MonsterBattleFlowerKeng>();
                        if (null != keng)
                        {
                            //放到坑里
                            mSound.PlayShort("select0", 1);
                            isKeng = true;
                            // The copy becomes the slot's flower and takes the slot's road, so
                            // later clicks on it take the removal branch.
                            MonsterBattleSpine.gSelect.isInKeng = true;
                            MonsterBattleSpine.gSelect.setRoad(keng.mRoad);
                            keng.setFlower(MonsterBattleSpine.gSelect);
                            // A gun appears only when the equation is right and does not repeat
                            // the one a road above; otherwise any gun already on that road is
                            // removed.
                            bool issucc = checkCurr(keng);
                            if (issucc)
                            {
                                CreateOneGun(keng);
                            }
                            else
                            {
                                destroyGun(keng);
                            }
                            // The submit button shows once every equation is full and hides
                            // otherwise.
                            checkFullKeng();
                            break;
                        }
                    }
                }
                if (!isKeng)
                {
                    mSound.PlayShort("button_up", 1);
                    // gSelect is nulled only here; a copy dropped into a slot keeps the reference
                    // until the next press clears it.
                    Destroy(MonsterBattleSpine.gSelect.gameObject);
                    MonsterBattleSpine.gSelect = null;
                }
            }

            if (isdown)
            {
                // Input stays blocked after any submit until the next round is built.
                inPass = true;
                if (checkFinish())
                {                    
                    // Passing board: every gun fires with time scale 2 and killNum 20, and
                    // TMonsterLose moves on to the next level.
                    shoot(2,20);
                    StartCoroutine(TMonsterLose());
                    GlobalParam.AddQuesCorrect();

                }
                else
                {
                    // Failing board: submit hides, the monsters charge at speed 2 unless they
                    // already did this round, and the guns still fire.
                    closeSubmit();
                    if(!mGuanka.isMonsterShoot)
                    {
                        StartCoroutine(TMonsterShoot());
                    }
                    shoot(2,20);
                    GlobalParam.AddQuesError();
                }

                isdown = false;
            }
            // Slot highlights are cleared on every release.
            SetOneKeng(null);
        }
    }

    /// <summary>
    /// Judges one dropped flower: the slot's equation must report a correct state, and for roads
    /// above 0 it must not match the equation one road up in num1, num2 and type. For example, if
    /// road 0 holds num1 5 and num2 2 and road 1 is filled the same way with the same type, road 1
    /// gets no gun; road 0 skips the comparison.
    /// </summary>
    private bool checkCurr(MonsterBattleFlowerKeng keng)
    {
        bool iscurr = true;
        MonsterBattleEqu meq = keng.transform.parent.gameObject.GetComponent<MonsterBattleEqu>();
        if (!meq.getEqState())
        {
            iscurr = false;
        }
        if(iscurr && keng.mRoad > 0)
        {
            MonsterBattleEqu meq2 = EqList [keng.mRoad - 1];
            if(meq.getNum1() == meq2.getNum1() && meq.getNum2() == meq2.getNum2() && meq2.mType == meq.mType)
            {
                iscurr = false;
            }
        }
        return iscurr;
    }


    //图标-退出
    public void mOnExit()
    {
        // Leaves the game through the shared title bar's return action.
        TopTitleCtl.instance.OnClkReturn();
    }

    /// <summary>
    /// Retry from the lose panel: the same level restarts with freshly drawn numbers, and
    /// TCreateGlass re-enables input when the board is rebuilt.
    /// </summary>
    public void mOnAgain()
    {
        lose.close();
        cleanData();
        mGuanka.resetData();
        StartCoroutine(TCreateFlower());
    }

    IEnumerator TMonsterLose()
    {

        // Waits 7 s for the volley, stops every gun, plays one of two randomly chosen tips, waits
        // 7 s more and then advances.
        yield return new WaitForSeconds(7f);


        foreach (int key in guns.Keys)
        {
            MonsterBattleSpine gun = guns [key];
            gun.PlayIdle();
        }

        int rand = Common.GetRandValue(7, 8);
        mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-"+rand+ApkInfo.GetTipsLastName(), 1f, false);

        yield return new WaitForSeconds(7f);

        StartCoroutine(TNextGame());
    }

    IEnumerator TNextGame()
    {
        // Past guanka_last the game ends: music stops, a star is added and the game-over panel
        // receives reGame as its restart callback; otherwise the next level is built.
        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            mSound.StopBg();
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            setGameData(mGuanka.guanka);
        }
    }

    IEnumerator TMonsterShoot()
    {        
        // Starts the charge of all monsters at speed 2.
        monsterShoot(true);
        yield return new WaitForSeconds(4.5f);
    }

    public void playEatSound()
    {
        mSound.PlayShort("monsterbattle_sound", "eat", 1);
    }

    public void playMonsterGetSomething()
    {
        mSound.PlayShort("按钮-增加减少", 1);
    }

    private MonsterBattleLose lose { get; set; }
    /// <summary>
    /// Shows the lose panel: it is created on first use, and later it is re-shown and brought to
    /// the front only while hidden. Every monster reaching its end calls this through movedFinish,
    /// and the active check keeps later arrivals from replaying the tip.
    /// </summary>
    void showLose()
    {
        inPass = true;
        if (null == lose)
        {
            lose = UguiMaker.newGameObject("lose", transform).AddComponent<MonsterBattleLose>();
            lose.setData();
        }
        else
        {
            if (lose.gameObject.active)
                return;
            lose.show();
            lose.transform.SetAsLastSibling();
        }
        mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-6"+ApkInfo.GetTipsLastName(), 1f, false);
    }
    
    /// <summary>
    /// Gives every row flower its open colour, undoing the grey set by checkFlower.
    /// </summary>
    void openAllFlower()
    {
        for (int i = 0; i < flowerList.Count; i++)
        {
            MonsterBattleSpine msp = flowerList [i];
            msp.setOpenColor();
        }
    }

    /// <summary>
    /// Shows submit only when every equation reports full, first playing a hint when the full board
    /// would fail checkFinish; an empty EqList counts as full.
    /// </summary>
    void checkFullKeng()
    {
        bool isAllFull = true;
        for (int i = 0; i < EqList.Count; i++)
        {
            MonsterBattleEqu meq = EqList [i];
            bool isfull = meq.isFull();
            if (!isfull)
            {
                isAllFull = false;
                break;
            }
        }
        if (isAllFull)
        {
            if (!checkFinish())
            {
                mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-5"+ApkInfo.GetTipsLastName(), 1, true);
            }
            showSubmit();
        }
        else
        {
            closeSubmit();
        }
    }


    /// <summary>
    /// Runs the pick only when exactly three flowers have flowerState set: the rest are greyed out,
    /// and the three numbers are sorted and must satisfy smallest + middle = largest. For example
    /// 2, 5 and 7 pass and switch on drag mode, while 2, 5 and 8 count as an error and leave it
    /// off.
    /// </summary>
    void checkFlower()
    {
        int flowerCurr = 0;
        for (int i = 0; i < flowerList.Count; i++)
        {
            MonsterBattleSpine msp = flowerList [i];
            if (msp.flowerState)
            {
                flowerCurr++;
            }
        }

        if (flowerCurr == 3)
        {
            //剩下也关闭
            for (int i = 0; i < flowerList.Count; i++)
            {
                MonsterBattleSpine msp = flowerList [i];
                if (!msp.flowerState)
                {
                    msp.setCloseColor();
                }
            }


            List<int> numList = new List<int>();
            MonsterBattleSpine mbf = null;
            for (int i = 0; i < flowerList.Count; i++)
            {
                MonsterBattleSpine msp = flowerList [i];
                if (msp.flowerState)
                {
                    numList.Add(msp.mNum);
                    mbf = msp;
                }
            }
            numList.Sort();
            Debug.Log("numList 0 : " + numList [0]);
            if (numList [0] + numList [1] == numList [2])
            {
                GlobalParam.AddQuesCorrect();
                mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-4"+ApkInfo.GetTipsLastName(), 1f, false);
                mGuanka.isChoosed = true;                

            }
            else
            {
                GlobalParam.AddQuesError();
                mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-3"+ApkInfo.GetTipsLastName(), 1f, false);
                
            }        

        }
    }

    public void playShootSound()
    {
        mSound.PlayShort("monsterbattle_sound", "shoot", 1);
    }

    /// <summary>
    /// Whole-board check: every equation must be correct; when num1 and num2 differ, equations 1
    /// and 2 may not share a first number and equations 3 and 4 may not share a second number;
    /// finally no gun entry may be null, and a destroyed Unity object also compares equal to null.
    /// It indexes four equations, as TCreateGlass builds.
    /// </summary>
    bool checkFinish()
    {
        bool isFinish = true;

        for (int i = 0; i < EqList.Count; i++)
        {
            MonsterBattleEqu meq = EqList [i];
            bool iscurrEq = meq.getEqState();
            if (!iscurrEq)
            {
                isFinish = false;
                break;
            }
        }

        if (isFinish)
        {
            if (isFinish)
            {

                MonsterBattleEqu eq1 = EqList [0];
                MonsterBattleEqu eq2 = EqList [1];
                MonsterBattleEqu eq3 = EqList [2];
                MonsterBattleEqu eq4 = EqList [3];

                if (mGuanka.num1 != mGuanka.num2)
                {
                    if (eq1.getNum1() == eq2.getNum1() || eq3.getNum2() == eq4.getNum2())
                    {
                        isFinish = false;
                    }
                }
            }
        }

        if (isFinish)
        {
            foreach (int key in guns.Keys)
            {
                MonsterBattleSpine mcc = guns [key];
                if (null == mcc)
                {
                    isFinish = false;
                    break;
                }
            }
        }

        return isFinish;
    }

    void getFFlower()
    {
    }

    /// <summary>
    /// Level 1 resets the title bar, with font size 30 on non-Chinese builds, while later levels
    /// add a star; then the old board is removed and the new one is built.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (guanka == 1)
        {
            if(!ApkInfo.IsChinese())
            {
                TopTitleCtl.instance.SetFontSizeEn(30);
            }
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }
        cleanData();
        StartCoroutine(TCreateFlower());
    }

    /// <summary>
    /// Destroying the two containers also removes the row flowers, equations, monsters, gun holders
    /// and guns created under them; the lists referring to them are emptied in TCreateGlass.
    /// </summary>
    void cleanData()
    {
        closeSubmit();
        if (null != flowContain)
            Destroy(flowContain);

        if (null != eqContain)
            Destroy(eqContain);
    }

    private GameObject flowContain { get; set; }
    IEnumerator TCreateFlower()
    {
        // The row starts 285 units up and slides down to its resting place.
        Vector3 pos1 = new Vector3(0, 285, 0);
        Vector3 pos2 = Vector3.zero;
        flowContain = UguiMaker.newGameObject("flowContain", transform);
        flowContain.transform.localPosition = pos1;

        // max, num1 and num2 always form a valid pick, since num1 + num2 = max.
        List<int> numlist = new List<int>();
        numlist.Add(mGuanka.max);
        numlist.Add(mGuanka.num1);
        numlist.Add(mGuanka.num2);

        // Level 2 adds one distractor: the first number of a shuffled 1 to 10 that is not already
        // present and is not a sum, difference or double of the round's numbers. For max 7, num1 5
        // and num2 2 the values 2, 3, 4, 5, 7, 9 and 10 are excluded, leaving 1, 6 or 8.
        if (mGuanka.guanka == 2)
        {
            List<int> resultList = Common.BreakRank(new List<int>{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            for (int i = 0; i < resultList.Count; i++)
            {
                int currRandom = resultList [i];
                if (!numlist.Contains(currRandom))
                {
                    if (mGuanka.num1 + mGuanka.num2 != currRandom && mGuanka.num1 + mGuanka.max != currRandom
                        && mGuanka.num2 + mGuanka.max != currRandom && mGuanka.max - mGuanka.num1 != currRandom
                        && mGuanka.max - mGuanka.num2 != currRandom && Mathf.Abs(mGuanka.num1 - mGuanka.num2) != currRandom
                        && mGuanka.num1 * 2 != currRandom && mGuanka.num2 * 2 != currRandom && mGuanka.max * 2 != currRandom)
                    {
                        numlist.Add(currRandom);
                        break;
                    }
                }
            }
        }
        else
        {
            mGuanka.isChoosed = true;
        }
        
        // After this line isChoosed is true on every level, so play starts in drag mode.
        mGuanka.isChoosed = true;
        // Shuffles the numbers so their order in the row is random.
        numlist = Common.BreakRank(numlist);

        mSound.PlayShort("select0", 1);
        Vector3 startPos = new Vector3(-509, 145, 0);

        flowerList.Clear();
        for (int i = 0; i < numlist.Count; i++)
        {
            MonsterBattleSpine msp = ResManager.GetPrefab("monsterbattle_prefab", "flower_2").AddComponent<MonsterBattleSpine>();
            // Flowers sit 160 units apart from x = -509, and each passes its row index to setData
            // in the position where guns and monsters pass their road.
            Vector3 pos = startPos + new Vector3(i * 160, 0, 0);
            UguiMaker.InitGameObj(msp.gameObject, flowContain.transform, "flower_" + i, pos, Vector3.one * 0.8f);
            msp.setData("flower_2", pos, i);
            msp.setNumberData(numlist [i]);
            msp.setBox();
            msp.SetSpineName();
            
            msp.PlayIdle();

            flowerList.Add(msp);
        }

        // Slides the row down in steps of 0.1 with 0.01 s waits; the final position is set exactly
        // because float steps can stop short of 1.
        for (float i = 0; i < 1f; i += 0.1f)
        {
            flowContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        flowContain.transform.localPosition = pos2;
                
        // The equations are built only after the row is in place.
        StartCoroutine(TCreateGlass());
    }

    private GameObject eqContain { get; set; }
    private Image glass { get; set; }
    IEnumerator TCreateGlass()
    {
        // showSubmit creates the button on first use and closeSubmit hides it at once, so it
        // exists but stays hidden until the board is full.
        showSubmit();
        closeSubmit();
        //开始创建试管
        eqContain = UguiMaker.newGameObject("eqContain", transform);
        Vector3 startPos = new Vector3(-509, 145, 0);

        // The glass bar is pivoted at its left edge, so growing its width stretches it to the
        // right.
        glass = UguiMaker.newImage("glass", eqContain.transform, "monsterbattle_sprite", "glass", true, LoadResourcesEnum.Ab);
        glass.transform.localPosition = new Vector3(-598.58f, -85.8f, 0);
        glass.rectTransform.pivot = new Vector2(0, 0.5f);
        glass.type = Image.Type.Sliced;
        glass.rectTransform.sizeDelta = new Vector2(0, 527);

        Image guntong = UguiMaker.newImage("guntong", eqContain.transform, "monsterbattle_sprite", "guntong", true, LoadResourcesEnum.Ab);
        guntong.transform.localPosition = new Vector3(-598.58f, -92.8f, 0);

        Vector3 pos1 = new Vector3(-554, -80, 0);
        Vector3 pos2 = new Vector3(124, -80, 0);
        // Over about 40 steps the bar grows to 772 wide while the roller image travels with its
        // right edge and narrows from 60, being set to 0 once its width is 5 or less.
        for (float i = 0; i < 1f; i += 0.025f)
        {
            glass.rectTransform.sizeDelta = new Vector2(772 * i, 513);
            guntong.transform.localPosition = pos1 + new Vector3(772 * i - 50, 0, 0);
            if (guntong.rectTransform.sizeDelta.x > 5f)
            {
                guntong.rectTransform.sizeDelta = new Vector2(60 * (1 - i), 513);
            }
            else
            {
                guntong.rectTransform.sizeDelta = new Vector2(0, 513);
            }
            yield return new WaitForSeconds(0.01f);
        }
        // The roller only serves the reveal and is destroyed afterwards; the bar is set to its
        // full size.
        Destroy(guntong.gameObject);

        guntong.transform.localPosition = pos2;
        glass.rectTransform.sizeDelta = new Vector2(772, 513);

        // The per-round lists are emptied here, after cleanData destroyed the objects they held.
        EqList.Clear();
        guns.Clear();
        monsters.Clear();
        gunContains.Clear();
        startPos = new Vector3(-217, 87, 0);
        Vector3 startPosGun = new Vector3(190, 40, 0);

        Vector3 starScale = Vector3.zero;
        Vector3 endScale = Vector3.one * 0.7f;
        Vector3 startPosmonster = new Vector3(800, 65, 0);

        // Roads 0 to 2 get monsters 1 to 3, and road 3 repeats one of them at random: a draw
        // modulo 3 plus 1 is always 1, 2 or 3.
        List<int> monsterIss = new List<int>{ 1, 2, 3 };
        int randMonsterID = Common.GetRandValue(1, 100) % 3 + 1;
        monsterIss.Add(randMonsterID);
        for (int i = 0; i < 4; i++)
        {
            mSound.PlayShort("进去", 1);
            //试管
            MonsterBattleEqu equ = UguiMaker.newGameObject("equ_" + i, eqContain.transform).AddComponent<MonsterBattleEqu>();
            equ.setData(i);
            // Equations stack 118 units apart downward from y = 87; monsters start at x = 800, 120
            // units apart downward from y = 65.
            equ.transform.localPosition = startPos + new Vector3(0, -i * 118, 0);
            EqList.Add(equ);

            Vector3 pos = startPosmonster + new Vector3(0, -120 * i, 0);
            string monsterName = "monster_" + monsterIss [i];
            MonsterBattleSpine monster = ResManager.GetPrefab("monsterbattle_prefab", monsterName).AddComponent<MonsterBattleSpine>();
            UguiMaker.InitGameObj(monster.gameObject, eqContain.transform, monsterName, pos, Vector3.one * 0.6f);
            monster.setData(monsterName, Vector3.zero, i);
            monster.SetSpineName();
            monster.playShoot();
            monsters.Add(monster);

            yield return new WaitForSeconds(0.2f);


            // Each road gets an empty gun holder now; CreateOneGun fills it later by road index.
            GameObject gunParent = UguiMaker.newGameObject("gunGo_" + i, eqContain.transform);
            gunContains.Add(gunParent);

            yield return new WaitForSeconds(0.2f);
        }

        // All four monsters slide in together to x = 638.
        for (int i = 0; i < 4; i++)
        {
            MonsterBattleSpine monster = monsters [i];
            StartCoroutine(TMonsterShow(monster));
        }
        
        
        
        yield return new WaitForSeconds(0.5f);

        mSound.PlayTip("monsterbattle_sound", "game-tips1-2-9-1"+ApkInfo.GetTipsLastName(), 1f, true);
        // Input is enabled and the monsters start walking only once the board is complete;
        // isInFaster is cleared so monsterFasterKill can speed them up once this round.
        inPass = false;

        isInFaster = false;
        //怪兽移动        
        monsterShoot();
    }

    /// <summary>
    /// A gun must exist on that road, since the dictionary indexer throws KeyNotFoundException for
    /// a missing key.
    /// </summary>
    public void stopGun(int _index)
    {
        MonsterBattleSpine gun = guns [_index];
        gun.PlayIdle();
    }

    /// <summary>
    /// Adds a gun only if its road has none, so a second correct drop on the same road does not
    /// stack guns. It sits 120 units lower per road from (190, 40), starts at scale 0 and TShowGun
    /// grows it.
    /// </summary>
    void CreateOneGun(MonsterBattleFlowerKeng keng)
    {
        if (!guns.ContainsKey(keng.mRoad))
        {
            Vector3 startPosGun = new Vector3(190, 40, 0);

            GameObject gunParent = gunContains [keng.mRoad];
            MonsterBattleSpine gun = ResManager.GetPrefab("monsterbattle_prefab", "flower_1").AddComponent<MonsterBattleSpine>();
            Vector3 pos = startPosGun + new Vector3(0, -keng.mRoad * 120, 0);
            UguiMaker.InitGameObj(gun.gameObject, gunParent.transform, "shoot_" + keng.mRoad, pos, Vector3.one * 0.0f);
            gun.setData("flower_1", pos, keng.mRoad);
            gun.SetSpineName();
            gun.PlayIdle();
            gun.setBox();
            guns.Add(keng.mRoad, gun);

            StartCoroutine(TShowGun(gun));
        }
    }

    void destroyGun(MonsterBattleFlowerKeng keng)
    {
        if (guns.ContainsKey(keng.mRoad))
        {
            MonsterBattleSpine gun = guns [keng.mRoad];
            Destroy(gun.gameObject);
            guns.Remove(keng.mRoad);
        }
    }

    /// <summary>
    /// After 0.2 s plays a sound and scales the gun from 0 to 0.7 in about ten steps, then sets 0.7
    /// exactly.
    /// </summary>
    IEnumerator TShowGun(MonsterBattleSpine gun)
    {

        yield return new WaitForSeconds(0.2f);
        mSound.PlayOnly("按钮1", 1.0F);

        Vector3 starScale = Vector3.zero;
        Vector3 endScale = Vector3.one * 0.7f;
        for (float i = 0; i < 1; i += 0.1f)
        {
            gun.transform.localScale = Vector3.Lerp(starScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        gun.transform.localScale = endScale;
    }

    /// <summary>
    /// Moves a monster horizontally to x = 638 in about 100 steps of 0.01 s, keeping its y.
    /// </summary>
    IEnumerator TMonsterShow(MonsterBattleSpine monster)
    {
        Vector3 startPos = monster.transform.localPosition;
        Vector3 endPos = startPos;
        endPos.x = 638;
        for (float i = 0; i < 1f; i += 0.01f)
        {
            monster.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        monster.transform.localPosition = endPos;
    }

    /// <summary>
    /// Highlights only the given slot across all equations; null clears every highlight, and null
    /// entries in kengList are skipped.
    /// </summary>
    void SetOneKeng(MonsterBattleFlowerKeng _keng)
    {
        for (int i = 0; i < EqList.Count; i++)
        {
            MonsterBattleEqu eq = EqList [i];
            for (int j = 0; j < eq.kengList.Count; j++)
            {
                MonsterBattleFlowerKeng keng = eq.kengList [j];
                if (null != keng)
                {
                    if (null == _keng)
                    {
                        keng.MmouseOut();
                    }
                    else if (_keng != keng)
                    {
                        keng.MmouseOut();
                    }
                    else
                    {
                        keng.MmouseOver();
                    }
                }
            }
        }
    }

    #region 怪兽移动

    /// <summary>
    /// Gives each monster one speed from a shuffled 0.12, 0.14, 0.16 and 0.20 and starts its walk;
    /// the charge variant uses speed 2 for all and marks the round so it happens once. speedList is
    /// indexed per monster, so it covers at most four.
    /// </summary>
    void monsterShoot(bool isFight = false)
    {
        List<float> speedList = Common.BreakRank(new List<float>{ 0.12f, 0.14f, 0.16f, 0.20f });
        if (isFight)
        {                        
            speedList = Common.BreakRank(new List<float>{ 2f, 2f, 2f, 2f });

            mGuanka.isMonsterShoot = true;
        }
        for (int i = 0; i < monsters.Count; i++)
        {
            MonsterBattleSpine mbs = monsters [i];
            mMove(mbs, speedList [i]);
        }
    }
    bool isInFaster { get; set; }
    /// <summary>
    /// Resets killNum of the guns on the given road to 0, and on the first call of a round sets all
    /// four monsters' moVeSpeed to 2; isInFaster stops repeats until TCreateGlass clears it.
    /// </summary>
    public void monsterFasterKill(int _road)
    {
        foreach (int key in guns.Keys)
        {
            MonsterBattleSpine gun = guns [key];
            if (null != gun && gun.mRoad == _road)
            {
                gun.killNum = 0;
            }
        }

        if(!isInFaster)
        {
            for (int i = 0; i < 4; i++)
            {
                MonsterBattleSpine mmm = monsters [i];
                mmm.moVeSpeed = 2;
            }
            isInFaster = true;
        }

        
    }

    /// <summary>
    /// Walks a monster from where it stands to x = -800 at its own y; on arrival movedFinish shows
    /// the lose panel.
    /// </summary>
    public void mMove(MonsterBattleSpine monster, float _speed)
    {
        monster.playShoot();
        Vector3 _tempStartLocalPos = monster.transform.localPosition;
        Vector3 _endPos = new Vector3(-800, _tempStartLocalPos.y, 0);
        List<Vector3> posList = new List<Vector3>{ monster.transform.localPosition, _endPos };
        monster.moToEnd(posList, _speed, movedFinish);
    }

    void movedFinish()
    {
        showLose();
    }
    /// <summary>
    /// Fires every gun on the board, passing the time scale and killNum through to playShootOn.
    /// </summary>
    void shoot(int timeScale,float killNum)
    {
        foreach (int key in guns.Keys)
        {
            MonsterBattleSpine gun = guns [key];
            gun.playShootOn(timeScale,killNum);
        }
    }

    /// <summary>
    /// Every 2 s fires the gun on road 0, 1 or 2 at random; the chosen road must have a gun or the
    /// dictionary indexer throws.
    /// </summary>
    IEnumerator TRandomShoot()
    {
        while (true)
        {
            int rand = Common.GetRandValue(0, 100) % 3;
            MonsterBattleSpine gun = guns [rand];
            gun.playShoot();
            yield return new WaitForSeconds(2f);
        }
    }

    #endregion

    private Image submit { get; set; }
    /// <summary>
    /// Created on the first call at (144, 228) with a 100 by 100 collider for the raycast in
    /// Update; later calls re-enable it with the up sprite, replacing the pressed sprite set on
    /// press.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "monsterbattle_sprite", "shoot_up", true, LoadResourcesEnum.Ab);
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            
            submit.transform.localPosition = new Vector3(144, 228, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            if(!submit.enabled)
            {
                submit.sprite = ResManager.GetSprite("monsterbattle_sprite", "shoot_up", LoadResourcesEnum.Ab);
                submit.enabled = true;
            }            
        }

    }

    /// <summary>
    /// Hides only the image; the collider remains, and Update's enabled check ignores presses on
    /// it.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
        }

    }

    /// <summary>
    /// Creates the hand guide on first use, moves it to sibling index 60 and shows a drag between
    /// the two world positions; stopDrag ends it when a real drag begins.
    /// </summary>
    public void GuideDrag(Vector3 _worldStartPos, Vector3 _worldEndtPos)
    {
        if (mdragGuide == null)
        {
            mdragGuide = GuideHandCtl.Create(transform);
        }
                            
        mdragGuide.transform.SetSiblingIndex(60);           
        mdragGuide.GuideTipDrag(_worldStartPos, _worldEndtPos, -1, 1, "hand1");
        mdragGuide.SetDragDate(new Vector3(5,-30,0),1);
    }

    public void stopDrag()
    {
        if(null != mdragGuide)
        {
            mdragGuide.StopDrag();
        }        
    }
}
