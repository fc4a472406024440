/*
 * Runs a number-comparison game in two levels, where a child fills in the two number slots of a
 * comparison and, in level 2, also picks its symbol. Start builds the background, and after a
 * short delay begin calls setGameData, which configures mGuanka and starts TStartEqu to build each
 * question. Update turns mouse clicks into actions on the input buttons, the number pad, the
 * symbol picker and the submit button, while inPass blocks input during animations. The question
 * and level counters in mGuanka are shared by Update, the input callbacks, checkButton and
 * TNextGame, and TNextGame decides whether the next step is another question, the next level or
 * game over.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NumberCompareCtr : MonoBehaviour
{
    private GuideHandCtl mClickGuide;

    /// <summary>
    /// Level and question state shared by every stage of the flow; it is reset only by Set, when a
    /// level starts.
    /// </summary>
    public NumberCompareCtr.Guanka mGuanka = new Guanka();

    /// <summary>
    /// The two number slots of the current question, where index 0 has mDic 0 (left) and index 1
    /// has mDic 1 (right); TStartEqu clears and refills it for each question.
    /// </summary>
    List<NumberCompareInputButton> buttons = new List<NumberCompareInputButton>();

    /// <summary>
    /// Progress through the levels: the current level, how many questions it holds, which slot the
    /// player may fill, and the number both slots are compared against.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // Two levels in total; TNextGame ends the game once guanka goes past this value.
            this.guanka_last = 2;
        }
        public int guanka
        {
            get;
            set;
        }

        public int guanka_last
        {
            get;
            set;
        }

        /// <summary>
        /// Reference number for the current question, drawn by resetMiddle and passed to the
        /// equation and to every slot check.
        /// </summary>
        public int middle
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true by TAskQuestion once both level-1 slots are filled; from then on Update
        /// routes button clicks to currEqu.showType instead of the number pad.
        /// </summary>
        public bool isInQue
        {
            get;
            set;
        }

        /// <summary>
        /// Which slot may be filled: "left" and then "right" in level 1, and "both" in level 2,
        /// where Update allows either slot.
        /// </summary>
        public string inputWho
        {
            get;
            set;
        }

        /// <summary>
        /// One-based index of the question within the level; TNextGame increments it and compares
        /// it with allQueNum.
        /// </summary>
        public int currQueIndex
        {
            get;
            set;
        }

        public int allQueNum
        {
            get;
            set;
        }

        /// <summary>
        /// Starts a level over at question 1 and outside the question phase; level 1 has one
        /// question filled left then right, and level 2 has three questions with free slot order.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            currQueIndex = 1;
            isInQue = false;
            switch (_guanka)
            {
                case 1:
                    allQueNum = 1;
                    inputWho = "left";
                    break;
                case 2:
                    allQueNum = 3;
                    inputWho = "both";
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
        /// Draws middle from the values 2 to 8 by passing them through Common.BreakRank and picking
        /// one by position.
        /// </summary>
        public void resetMiddle()
        {
            List<int> numlist = new List<int>();
            numlist.Add(2);
            numlist.Add(3);
            numlist.Add(4);
            numlist.Add(5);
            numlist.Add(6);
            numlist.Add(7);
            numlist.Add(8);
            // The position grows with question and level: level 1 question 1 gives 2, and level 2
            // questions 1 to 3 give 3, 4 and 5, all inside the seven-entry list.
            int index = currQueIndex + guanka;
            middle = Common.BreakRank<int>(numlist)[index];
        }
    }

    /// <summary>
    /// Static handle to the running instance, assigned only after TInit's half-second delay, so it
    /// is unset before then.
    /// </summary>
    public static NumberCompareCtr mTransform
    {
        get;
        set;
    }

    RawImage bg
    {
        get;
        set;
    }

    public bool inPass
    {
        get;
        set;
    }

    SoundManager mSound
    {
        get;
        set;
    }

    ParticleSystem mOKBtn_Effect
    {
        get;
        set;
    }


    void Awake()
    {
        // Added in Awake so the sound manager exists before begin plays background music.
        mSound = gameObject.AddComponent<SoundManager>();
    }

    void Start()
    {
        bg = UguiMaker.newRawImage("bg", transform, "numbercompare_texture", "bg");
        bg.rectTransform.sizeDelta = new Vector2(1734f, 960f);

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // Input stays off until this delay ends, because inPass only becomes false at the end of
        // TStartEqu.
        yield return new WaitForSeconds(0.5f);
        mTransform = this;

        begin();
    }

    /// <summary>
    /// Callback handed to the game-over panel; it restarts from level 1 without rebuilding the
    /// background.
    /// </summary>
    void reGame()
    {
        begin(false);
    }

    void begin(bool isInit = true)
    {
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.15f);
        setGameData(1, isInit);
    }

    /// <summary>
    /// True between a press on the submit button and the next mouse release, which is the only time
    /// the release is checked.
    /// </summary>
    private bool isdown
    {
        get;
        set;
    }
    void Update()
    {
        // inPass blocks every click and release while questions animate, tips play or a result is
        // being shown.
        if (inPass) return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // A zero-length 2D raycast at the world point under the pointer returns every collider
            // under it; they are checked in order, and the loop stops at the first one that is
            // handled.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject obj = hits[i].collider.gameObject;
                    NumberCompareInputButton button = obj.GetComponent<NumberCompareInputButton>();
                    if (null != button)
                    {
                        NumberCompareInputButton.gSelect = button;

                        Debug.Log("mGuanka.inputWho : " + mGuanka.inputWho + ";button.mDic : " + button.mDic + ";mGuanka.isInQue : " + mGuanka.isInQue);
                        // Before the question phase, a slot opens the number pad; in level 1 only
                        // the slot named by inputWho responds, and the wrong left-side press plays
                        // an error tip.
                        if (!mGuanka.isInQue)
                        {
                            if (mGuanka.guanka == 1)
                            {
                                if (mGuanka.inputWho == "left")
                                {
                                    if (button.mDic == 0)
                                    {
                                        closeHand();

                                        showInput(button);
                                    }
                                    else
                                    {
                                        #region 播语音音效
                                        playErrSound();
                                        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-3" + ApkInfo.GetTipsLastName());
                                        #endregion
                                    }
                                }
                                else
                                {
                                    // In the right-hand step of level 1, a press on the left slot
                                    // is ignored without feedback.
                                    if (button.mDic == 1)
                                    {
                                        showInput(button);
                                    }
                                }
                            }
                            else
                            {
                                showInput(button);
                            }
                        }
                        else
                        {
                            Debug.Log("button.mDic : " + button.mDic);
                            if (button.mDic == 0)
                            {
                                currEqu.showType();
                            }
                        }
                        // Once a slot is handled, the objects under it are not processed.
                        break;
                    }

                    // The bg_1 hit ends the question phase: input is blocked and TShowAllEqu plays
                    // the three-symbol explanation before moving on.
                    if (obj.name == "bg_1")
                    {
                        inPass = true;
                        mSound.PlayShort("正确按钮喷发星星");
                        currEqu.playEffect();
                        StartCoroutine(TShowAllEqu());
                        break;
                    }

                    // The bg_3 hit plays a hint and makes the right slot (buttons[1]) play its
                    // error animation.
                    if (obj.name == "bg_3")
                    {
                        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-10" + ApkInfo.GetTipsLastName());
                        NumberCompareInputButton btn = buttons[1];
                        btn.playErr(false);
                        break;
                    }

                    // The bg_2 hit (where checkButton points the guide hand in level 2) opens the
                    // symbol picker.
                    if (obj.name == "bg_2")
                    {
                        closeHand();
                        showTypeInput();
                        break;
                    }

                    // Picking a symbol shows submit, stores the symbol on the equation and closes
                    // the picker; there is no break, so the same hit also goes through the Image
                    // check below.
                    if (obj.name == "dayu" ||
                        obj.name == "dengyu" ||
                        obj.name == "xiaoyu")
                    {
                        mSound.PlayShort("move_reset");
                        showSubmit();
                        currEqu.setCurrType(obj.name);
                        closeTypeInput();
                    }

                    Image img = obj.GetComponent<Image>();
                    if (null != img)
                    {
                        Debug.Log("img.name : " + img.name);
                        // Submit is only pressed while the number pad is hidden, and isdown keeps
                        // a second press from being counted before release.
                        if (img.name == "submit" &&
                            null != inputobj &&
                            !inputobj.gameObject.active &&
                            !isdown)
                        {
                            closeTypeInput();
                            mSound.PlayShort("button_down");
                            isdown = true;
                            submit.sprite = ResManager.GetSprite("numbercompare_sprite", "btn_ok_down");
                            break;
                        }
                    }

                }
            }
        }

        // The answer is judged on release rather than on press, so the pressed sprite stays
        // visible while the button is held.
        if (Input.GetMouseButtonUp(0) && isdown)
        {
            // With false, checkButton checks both numbers and the chosen symbol without showing
            // the guide hand.
            if (checkButton(false))
            {
                #region 胜利结束
                inPass = true;
				GlobalParam.AddQuesCorrect();

                if (null == mOKBtn_Effect)
                {
                    mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                    UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect");
                }

                string tips = "game-tips3-2-1-20";
                mSound.PlayTip("numbercompare_sound", tips + ApkInfo.GetTipsLastName());
                mSound.PlayShort("正确按钮喷发星星");
                inPass = true;
                mOKBtn_Effect.Play();

                // The Chinese build first replays the answer aloud through TPlayDemo, which also
                // ends in TNextGame; other builds wait three seconds and go straight on.
                if (ApkInfo.IsChinese())
                {
                    NumMove();
                }
                else
                {
                    StartCoroutine(TNextGame(3f));
                }
                #endregion
            }
            else
            {
                // A wrong answer restores the up sprite so submit can be pressed again, and it is
                // counted as an error each time.
                mSound.PlayShort("button_down");
                if (mGuanka.guanka == 1)
                {
                    mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-4" + ApkInfo.GetTipsLastName());
                }
                else
                {
                    mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-18" + ApkInfo.GetTipsLastName());
                }
                submit.sprite = ResManager.GetSprite("numbercompare_sprite", "btn_ok_up");

                GlobalParam.AddQuesError();
            }

            isdown = false;
        }
    }

    NumberCompareTypeInput typeInput
    {
        get;
        set;
    }

    /// <summary>
    /// Creates the symbol picker the first time it is needed and otherwise reopens it, loading the
    /// equation's current symbol each time.
    /// </summary>
    void showTypeInput()
    {
        // The picker is a child of equContain, which TStartEqu destroys for each question; Unity's
        // == reports a destroyed object as null, so a fresh picker is built for the new question.
        if (null == typeInput)
        {
            typeInput = UguiMaker.newGameObject("typeInput", equContain.transform, new Vector3(0, 0, 0), Vector3.one).AddComponent<NumberCompareTypeInput>();
            typeInput.init();
            mSound.PlayShort("按钮2");
            typeInput.setData(currEqu.currType);
        }
        else if(!typeInput.gameObject.active)
        {
            mSound.PlayShort("按钮2");
            typeInput.setData(currEqu.currType);
        }
        // Moved to the first position under equContain, so it is drawn behind its siblings there.
        typeInput.transform.SetAsFirstSibling();
    }

    void closeTypeInput()
    {
        if (null != typeInput)
        {
            typeInput.close();
        }
    }

    /// <summary>
    /// Explains all three relations: it removes the number slots, adds "xiaoyu" and "dengyu"
    /// equations with the same middle, shrinks all three and spreads two of them vertically.
    /// </summary>
    IEnumerator TShowAllEqu()
    {
        if (null != inputContain)
        {
            Destroy(inputContain);
            inputContain = null;
        }

        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-11" + ApkInfo.GetTipsLastName());
        // The long waits are timed to the spoken tips, and each new equation appears after the
        // previous tip.
        yield return new WaitForSeconds(17f);
        NumberCompareEqu eqx = addEqu("xiaoyu", true);
        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-12" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(17.5f);
        NumberCompareEqu eqd = addEqu("dengyu", true);
        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-13" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(6f);

        Vector3 endPosd = new Vector3(0f, 184f);
        Vector3 endPosx = new Vector3(0f, -184f);


        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.one * 0.6f;
        mSound.PlayShort("按钮2");
        // Five steps, at t = 0, 0.2 … 0.8, take the scale towards 0.6, and the assignments after
        // the loop set the final value exactly.
        for (float i = 0; i < 1f; i += 0.2f)
        {
            currEqu.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            eqx.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            eqd.transform.localScale = Vector3.Lerp(scale1, scale2, i);

            yield return new WaitForSeconds(0.01f);
        }
        currEqu.transform.localScale = scale2;
        eqx.transform.localScale = scale2;
        eqd.transform.localScale = scale2;

        Vector3 pos1 = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("按钮2");
        // currEqu moves up to y=184 and eqx down to y=-184; eqd is left where addEqu created it.
        for (float i = 0; i < 1f; i += 0.05f)
        {
            currEqu.transform.localPosition = Vector3.Lerp(pos1, endPosd, i);
            eqx.transform.localPosition = Vector3.Lerp(pos1, endPosx, i);

            yield return new WaitForSeconds(0.01f);
        }
        currEqu.transform.localPosition = endPosd;
        eqx.transform.localPosition = endPosx;

        StartCoroutine(TNextGame(5f));
    }

    void NumMove()
    {
        StartCoroutine(TPlayDemo());
    }

    /// <summary>
    /// Replays the answer: after the slots' NumMove, it highlights the left number, the symbol and
    /// the right number in turn and speaks each one, using the number or the symbol name as the
    /// clip name.
    /// </summary>
    IEnumerator TPlayDemo()
    {
        yield return new WaitForSeconds(3f);
        
        mSound.PlayShort("按钮2");
        for (int i = 0; i < buttons.Count; i++)
        {
            NumberCompareInputButton btn = buttons[i];
            btn.NumMove();
        }
        yield return new WaitForSeconds(1f);

        NumberCompareInputButton button1 = buttons[0];
        NumberCompareInputButton button2 = buttons[1];

        button1.playDemo();
        mSound.PlayTip("numbercompare_sound", button1.MNum + "");
        yield return new WaitForSeconds(1.5f);

        currEqu.playDemo();
        mSound.PlayTip("numbercompare_sound", currEqu.mType + "");
        yield return new WaitForSeconds(1.5f);

        button2.playDemo();
        mSound.PlayTip("numbercompare_sound", button2.MNum + "");
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(TNextGame(3f));
    }

    IEnumerator TAskQuestion()
    {
        mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-9" + ApkInfo.GetTipsLastName(), 1f, true);
        currEqu.setFoodContainBox();
        yield return new WaitForSeconds(3f);

        inPass = false;
        mGuanka.isInQue = true;
        closeSubmit();
    }

    /// <summary>
    /// Advances the flow after a question ends: the closing tip plays at once, and after the delay
    /// the game moves to the next question, the next level or the game-over screen.
    /// </summary>
    IEnumerator TNextGame(float delay)
    {
        {
            string tips = "game-tips3-2-1-19";
            mSound.PlayTip("numbercompare_sound", tips + ApkInfo.GetTipsLastName());
        }
  
        yield return new WaitForSeconds(delay);
        // Example: level 1 has one question, so index 2 > 1 moves on to level 2; in level 2 index
        // 4 > 3 makes guanka 3 > guanka_last 2, which ends the game.
        mGuanka.currQueIndex++;
        if (mGuanka.currQueIndex > mGuanka.allQueNum)
        {
            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1f);
                // The game-over panel receives reGame so it can restart from level 1.
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                setGameData(mGuanka.guanka, true);
            }
        }
        else
        {
            StartCoroutine(TStartEqu());
        }
    }

    EquationInput inputobj
    {
        get;
        set;
    }
    /// <summary>
    /// Builds the number pad on first use and then places it, opens it if hidden, and points the
    /// mirror at the slot being filled.
    /// </summary>
    void showInput(NumberCompareInputButton button)
    {
        if (null == inputobj)
        {
            InputData ipdata = new InputData();
            ipdata.bgcolor = new Color(1f, 1f, 1f, 1f);
            ipdata.color_blockBG = new Color(112 / 255f, 173 / 255f, 60 / 255f, 1);//#70AD3C
            ipdata.color_blockNum = new Color(1, 1, 1, 1);
            ipdata.nConstraintCount = 4;
            ipdata.fNumScale = 1;
            ipdata.mid = "0";
            ipdata.vCellSize = new Vector2(95f, 65f);
            ipdata.vBgSize = new Vector2(328f, 311f);
            ipdata.color_blockUp = new Color(112 / 255f, 173 / 255f, 60 / 255f, 1);
            ipdata.color_blockDown = new Color(66 / 255f, 115 / 255f, 40 / 255f, 1);
            ipdata.strAlatsName = "numbercompare";

            inputobj = UguiMaker.newGameObject("inputobj", transform).gameObject.AddComponent<EquationInput>();
            inputobj.init("numbercompare", 4, false, true, ipdata);
            // The pad's callbacks write into NumberCompareInputButton.gSelect, the slot Update
            // stored on the last click, so that assignment must come before the pad is used.
            inputobj.SetInputNumberCallBack(getNumfromInputNumObj);
            inputobj.SetClearNumberCallBack(CleanInputNum);
            inputobj.SetFinishInputCallBack(FinishInputNum);
            inputobj.SetHideCallBack(closeMirr);
        }

        // The pad is moved to the last sibling position, so it is drawn over the other children of
        // this object.
        inputobj.transform.SetAsLastSibling();

        Vector3 pos = new Vector3(0f, -182f, 0f);
        inputobj.transform.localPosition = pos;

        mSound.PlayShort("button_down");
        if (!inputobj.isInShow)
        {
            this.inputobj.ShowEffect(string.Empty);
        }

        showMirr(button.mDic);
    }

    Image mirror
    {
        get;
        set;
    }

    /// <summary>
    /// Places the mirror image under the left slot (rotated 90°) or, for dic 1, under the right
    /// slot (rotated -90°), and makes it visible after 0.2 seconds if it was hidden.
    /// </summary>
    void showMirr(int dic)
    {
        if (null == mirror)
        {
            mirror = UguiMaker.newImage("mirror", transform, "numbercompare_sprite", "mirrow");
            mirror.color = new Color(199 / 255f, 1, 143 / 255f, 1);
            mirror.enabled = false;
        }

        Vector3 pos_l = new Vector3(-180f, -180f, 0f);
        Vector3 eular_l = new Vector3(0f, 0f, 90f);
        if (dic == 1)
        {
            pos_l = new Vector3(180f, -180f, 0f);
            eular_l = new Vector3(0f, 0f, -90f);
        }

        mirror.transform.localPosition = pos_l;
        mirror.transform.localEulerAngles = eular_l;

        // Position and rotation change at once while the mirror is visible; only its first showing
        // is delayed.
        if (!mirror.enabled)
        {
            StartCoroutine(TShowMirr());
        }
    }

    IEnumerator TShowMirr()
    {
        yield return new WaitForSeconds(0.2f);
        mirror.enabled = true;
    }

    /// <summary>
    /// Hide callback of the number pad, so the mirror disappears together with the pad.
    /// </summary>
    public void closeMirr()
    {
        if (null != mirror)
        {
            mirror.enabled = false;
        }
    }

    /// <summary>
    /// Input callback: copies the number typed so far into the selected slot.
    /// </summary>
    void getNumfromInputNumObj()
    {

        mSound.PlayShort("按钮点击正确");
        string currNum = inputobj.strInputNum;

        // Returning on an empty string keeps int.Parse from throwing on it.
        if (currNum == string.Empty)
        {
            return;
        }

        NumberCompareInputButton.gSelect.setNum(int.Parse(currNum));
    }


    /// <summary>
    /// 清空已输入数字
    /// </summary>
    void CleanInputNum()
    {
        // Clears only the slot stored in gSelect, so the other slot keeps its number.
        mSound.PlayShort("音效0");
        NumberCompareInputButton.gSelect.cleanNum();
    }

    /// <summary>
    /// 完成输入
    /// </summary>
    void FinishInputNum()
    {
        mSound.PlayShort("button_up");
        // With true, a correct level-2 entry of both numbers shows the guide hand on the symbol
        // area; the returned value is used only in level 1.
        bool isRight = checkButton(true);

        // In level 1, a correct slot advances through TNextQues with input blocked; in level 2 the
        // result only drives checkButton's side effects.
        if (mGuanka.guanka == 1)
        {
            if (isRight)
            {
                inPass = true;
                StartCoroutine(TNextQues());
            }
            else
            {
                mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-6" + ApkInfo.GetTipsLastName());
            }
        }
    }

    /// <summary>
    /// Judges the current question: level 1 checks only the slot named by inputWho, and level 2
    /// checks both slots and then the equation's symbol state.
    /// </summary>
    bool checkButton(bool isShowHands = false)
    {
        bool isTrue = true;
        NumberCompareInputButton fireBtn = null;
        {
            bool isrt = false;
            // When more than one slot matches, the last one in buttons is kept.
            if (mGuanka.guanka == 1)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    NumberCompareInputButton btn = buttons[i];
                    if (mGuanka.inputWho == "left")
                    {
                        if (btn.mDic == 0)
                        {
                            fireBtn = btn;
                        }
                    }
                    else if (mGuanka.inputWho == "right")
                    {
                        if (btn.mDic == 1)
                        {
                            fireBtn = btn;
                        }
                    }
                }
                isrt = fireBtn.checkResult(mGuanka.middle, currEqu.mType);

                if (!isrt)
                {
                    isTrue = isrt;
                }
            }
            else
            {
                // Every slot is checked even after one fails, and a single failure makes the
                // result false.
                for (int i = 0; i < buttons.Count; i++)
                {
                    NumberCompareInputButton btn = buttons[i];
                    isrt = btn.checkResult(mGuanka.middle, currEqu.mType);

                    if (!isrt)
                    {
                        isTrue = isrt;
                    }
                }

                // Only when both numbers are right are the slots' boxes closed and the symbol box
                // prepared, so the symbol decides the final result.
                if (isTrue)
                {
                    if (isShowHands)
                    {
                        this.GuideClick(currEqu.bg_2.transform.position, new Vector3(6, -26f, 0));
                    }

                    for (int i = 0; i < buttons.Count; i++)
                    {
                        NumberCompareInputButton btn = buttons[i];
                        btn.closeBox();
                    }
                    
                    currEqu.setTypeBox();
                    isTrue = currEqu.getTypeState();
                }
            }
        }
        return isTrue;
    }

    /// <summary>
    /// Level-1 step after a correct slot: after the left slot, input reopens for the right slot;
    /// after the right slot, the slots' boxes close and TAskQuestion starts the question phase.
    /// </summary>
    IEnumerator TNextQues()
    {
        if (mGuanka.inputWho == "left")
        {
            mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-5" + ApkInfo.GetTipsLastName(), 1f, true);
            yield return new WaitForSeconds(1.5f);
            //引导右边
            {
                mGuanka.inputWho = "right";

                inPass = false;
            }
        }
        else if (mGuanka.inputWho == "right")
        {
            mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-8" + ApkInfo.GetTipsLastName());

            for (int i = 0; i < buttons.Count; i++)
            {
                NumberCompareInputButton btn = buttons[i];
                btn.closeBox();
            }
            yield return new WaitForSeconds(3f);

            StartCoroutine(TAskQuestion());
        }
    }

    /// <summary>
    /// Configures the level and builds its first question; level 1 resets the top-title stars and
    /// each later level adds one.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);

        if (guanka ==1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }

        StartCoroutine(TStartEqu());
    }

    public void playErrSound()
    {
        mSound.PlayShort("错误");
    }

    GameObject equContain
    {
        get;
        set;
    }

    GameObject inputContain
    {
        get;
        set;
    }

    NumberCompareEqu currEqu
    {
        get;
        set;
    }

    /// <summary>
    /// Builds a question: it replaces the equation and slot containers, slides the equation down
    /// from y=423 and the slot row up from y=-357, then plays the level's opening tip and enables
    /// input.
    /// </summary>
    IEnumerator TStartEqu()
    {
        // Input stays blocked until the last line, so clicks during the slide-in do nothing.
        inPass = true;
        closeSubmit();
        if (null != equContain)
        {
            Destroy(equContain);
        }

        if (null != inputContain)
        {
            Destroy(inputContain);
        }

        equContain = UguiMaker.newGameObject("equContain", transform);

        Vector3 pos1;
        pos1 = new Vector3(0f, 423f, 0f);
        currEqu = UguiMaker.newGameObject("equ_dayu", equContain.transform).AddComponent<NumberCompareEqu>();
        currEqu.transform.localPosition = pos1;
        string type = "dayu";
        // Level 1 always uses "dayu"; level 2 maps a random value modulo 3 to dayu, xiaoyu or
        // dengyu, so a roll of 7 gives 1 and "xiaoyu".
        if (mGuanka.guanka == 2)
        {
            int type_index = Common.GetRandValue(1, 100) % 3;
            switch (type_index)
            {
                case 0:
                    type = "dayu";
                    break;
                case 1:
                    type = "xiaoyu";
                    break;
                case 2:
                    type = "dengyu";
                    break;
            }
        }
        currEqu.Init(type);

        // middle must be drawn after Init and before setData, which places it in the equation.
        mGuanka.resetMiddle();
        currEqu.setData(mGuanka.middle);
        Vector3 pos2 = Vector3.zero;
        mSound.PlayShort("按钮2");
        // About ten steps of 0.1, and the assignment after the loop places the equation exactly at
        // the centre.
        for (float i = 0; i < 1f; i += 0.1f)
        {
            currEqu.transform.localPosition = Vector3.Lerp(pos1, pos2, i);

            yield return new WaitForSeconds(0.01f);
        }
        currEqu.transform.localPosition = pos2;


        pos1 = new Vector3(0f, -357f, 0f);
        inputContain = UguiMaker.newGameObject("inputContain", transform);
        inputContain.transform.localPosition = pos1;

        Vector3 startPos = new Vector3(-386f, -193f, 0f);

        buttons.Clear();
        int btnNum = 2;
        for (int i = 0; i < btnNum; i++)
        {
            NumberCompareInputButton button = UguiMaker.newGameObject("button_" + i, inputContain.transform).AddComponent<NumberCompareInputButton>();

            button.Init(i);
            // The slots sit at x = -386 and x = 386, mirrored about the centre of the row.
            button.transform.localPosition = startPos + new Vector3(772 * i, 0, 0);
            buttons.Add(button);
        }

        yield return new WaitForSeconds(1f);

        mSound.PlayShort("按钮2");
        for (float i = 0; i < 1f; i += 0.1f)
        {
            inputContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);

            yield return new WaitForSeconds(0.01f);
        }
        inputContain.transform.localPosition = pos2;

        yield return new WaitForSeconds(1f);

        // Level 1 points the guide hand at the left slot, which matches the "left" step set by
        // Set.
        if (mGuanka.guanka == 1)
        {
            this.GuideClick(buttons[0].transform.position, new Vector3(6, -26f, 0));
            mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-2" + ApkInfo.GetTipsLastName(), 1f, true);
        }
        else
        {
            mSound.PlayTip("numbercompare_sound", "game-tips3-2-1-17" + ApkInfo.GetTipsLastName(), 1f, true);
        }
        inPass = false;
    }


    /// <summary>
    /// Adds an extra equation of the given symbol sharing the current middle; it is parented to
    /// equContain, so it is destroyed with the question.
    /// </summary>
    NumberCompareEqu addEqu(string _type, bool isshowtype = false)
    {
        NumberCompareEqu equ = UguiMaker.newGameObject("equ_" + _type, equContain.transform).AddComponent<NumberCompareEqu>();
        equ.Init(_type);
        equ.setData(mGuanka.middle, isshowtype);

        return equ;
    }

    Image submit
    {
        get;
        set;
    }

    /// <summary>
    /// Creates the submit button with its 100×100 collider on first use; later calls reset its
    /// sprite and re-enable both image and collider.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "numbercompare_sprite", "btn_ok_up");
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(557, -326, 0);
            submit.transform.localScale = Vector3.one;
        }
        else
        {
            submit.sprite = ResManager.GetSprite("numbercompare_sprite", "btn_ok_up");
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Disabling the collider as well keeps the raycast in Update from reaching a hidden submit
    /// button.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Shows the animated hand at a world position with a local offset, creating it under this
    /// object on first use.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }

        // Sibling index 60 (or the last position when there are fewer children) puts the hand
        // after the panels created here.
        mClickGuide.transform.SetSiblingIndex(60);
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }

    /// <summary>
    /// Stops the hand's animation; the hand object is kept for the next GuideClick.
    /// </summary>
    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
}
