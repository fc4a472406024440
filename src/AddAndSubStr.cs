/*
 * Runs a two-part counting game driven by the `guanka` value in mGuanka. Value 1 builds two
 * AddAndSubDesk objects and two animated AddAndSubSpine characters. Value 2 builds two
 * AddAndSubPan objects with AddAndSubInputButton counters. Start creates the background, and after
 * a short delay begin seeds mGuanka and calls setGameData, which rebuilds a fresh gameContain and
 * starts the matching setup coroutine. Update routes clicks: taps open a shared EquationInput pad
 * whose callbacks write numbers back, drags move AddAndSubFood objects, and a submit press is
 * checked on release. A pass plays a narrated coroutine, then TNextGame moves on after two rounds
 * per value and ends the game after the last.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class AddAndSubStr : MonoBehaviour
{
    #region components
    /// <summary>
    /// Background image created in Start; resetbg only swaps its texture, so it must exist before
    /// setGameData runs with isinit false.
    /// </summary>
    private UnityEngine.UI.RawImage bg
    {
        get;
        set;
    }
    /// <summary>
    /// Hand guide created by the first GuideClick and reused afterwards; closeHand and
    /// closeHandDrag stop its animations when the player acts.
    /// </summary>
    private GuideHandCtl mClickGuide;
	#endregion
    /// <summary>
    /// When true, Update ignores all input. Setup coroutines hold it true while building, TCtrl
    /// clears it 0.6 s after a drop, and after a correct submit it stays true until the next setup
    /// coroutine finishes.
    /// </summary>
    public bool inPass
    {
        get;
        set;
    }
    /// <summary>
    /// Static handle to the running instance, assigned only in TInit after its 0.5 s delay, so it
    /// is null before then; TFinishInput reads foodId through it.
    /// </summary>
    public static AddAndSubStr mTransform { get; set; }
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Round state: the active `guanka` value, how many rounds of it have run (times), the overall
    /// round counter playTime, and the current numbers, where num1 plus num2 equals maxNum.
    /// </summary>
    public class Guanka
    {
        /// <summary>
        /// guanka_last of 2 means TNextGame ends the game once `guanka` passes 2.
        /// </summary>
        public Guanka()
        {
            guanka_last = 2;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int foodId { get; set; }
        public int maxNum { get; set; }
        public int num1 { get; set; }
        public int num2 { get; set; }
        public int times { get; set; }
        /// <summary>
        /// Per-round totals indexed by playTime; with two rounds for each of the two `guanka`
        /// values, playTime reaches at most 3 when a round is set up, well within the eight
        /// entries.
        /// </summary>
        private List<int> maxNums { get; set; }
        public int playTime { get; set; }

        /// <summary>
        /// Resets the round counter and rebuilds maxNums from the values 2 to 9 via
        /// Common.BreakRank; it must run before resetData, which indexes maxNums.
        /// </summary>
        public void initData()
        {
            playTime = 0;
            maxNums = Common.BreakRank<int>(new List<int> { 2,3,4,5,6,7,8,9 });
        }
        /// <summary>
        /// Starts a `guanka` value: picks fresh numbers and restarts times at 1, which TNextGame
        /// counts up to decide when to move on.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            resetData();
            times = 1;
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
        /// Picks the food sprite id and splits the round total into two parts. Example: with maxNum
        /// 5, num1 comes from Common.GetRandValue(1, 4), say 3, and num2 is 5 - 3 = 2. The lower
        /// bound keeps num1 at least 1.
        /// </summary>
        public void resetData()
        {
            foodId = Common.BreakRank<int>(new List<int> { 1, 2, 3 })[0];
            maxNum = maxNums[playTime];
            num1 = Common.GetRandValue(1, maxNum - 1);
            num2 = maxNum - num1;

        }
    }



    #region create

    /// <summary>
    /// Sound player added in Awake, so it exists before Start and before any coroutine that plays
    /// audio.
    /// </summary>
    private SoundManager mSound { get; set; }

    void Awake()
    {
        mSound = gameObject.AddComponent<SoundManager>();
    }
    // Use this for initialization
    void Start()
    {
        // The background is created first; the game itself begins half a second later in TInit.
        bg = UguiMaker.newRawImage("bg", transform, "addandsub_texture", "bg_1");
        StartCoroutine(TInit());
    }
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        // mTransform is published before begin, so code reached from the setup coroutines can read
        // it.
        mTransform = this;
        begin();
    }
    /// <summary>
    /// Restart callback handed to GameOverCtl; passing false makes setGameData also switch the
    /// background texture back to bg_1.
    /// </summary>
    void reGame()
    {
        begin(false);
    }
    void begin(bool isInit = true)
    {
        // initData must come first: it resets playTime and rebuilds maxNums, which resetData reads
        // during setGameData.
        mGuanka.initData();
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.15f);
        setGameData(1, isInit);
    }
	#endregion

	#region update
    /// <summary>
    /// True between a press on the submit image and the next mouse release, where the answer is
    /// checked; it also keeps a second press from registering in between.
    /// </summary>
    private bool isdown
    {
        get;
        set;
    }
    /// <summary>
    /// Short input lock separate from inPass. It is cleared when a desk or input button is tapped
    /// while the number pad is open, and restored 0.8 s later by InovkeUpdateControl.
    /// </summary>
    private bool updata_control = true;
    /// <summary>
    /// Called through Invoke by its string name, so renaming it would stop the lock from being
    /// released.
    /// </summary>
    private void InovkeUpdateControl()
    {
        updata_control = true;
    }
	void Update()
    {
        // Both locks are checked first; then press, hold and release are handled in that order
        // within the same frame.
        if (inPass)
        {
            return;
        }
        if(!updata_control)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // All 2D colliders under the pointer are tested in turn. The loop stops at the first
            // desk, food or submit hit, but an input button hit falls through to the food and
            // submit checks on the same object.
            RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit != null)
            {
                for (int i = 0; i < hit.Length; i++)
                {
                    GameObject go = hit[i].collider.gameObject;
                    // The desk collider sits on a child, so the AddAndSubDesk is looked up on the
                    // collider's parent.
                    AddAndSubDesk desk = go.transform.parent.gameObject.GetComponent<AddAndSubDesk>();
                    if (null != desk)
                    {
                        // While the number pad is showing, a tap on another desk does not switch
                        // target; input is ignored for 0.8 s instead.
                        if (null != this.inputobj && this.inputobj.isInShow)
                        {
                            updata_control = false;
                            Invoke("InovkeUpdateControl",0.8f);
                            return;
                        }
                        // gSelect is the desk that getNumfromInputNumObj writes the typed number
                        // into.
                        AddAndSubDesk.gSelect = desk;
                        
                        closeHand();
                        showInput(desk.mId);
                        break;
                    }

                    AddAndSubInputButton button = go.GetComponent<AddAndSubInputButton>();
                    if (null != button)
                    {
                        if (null != this.inputobj && this.inputobj.isInShow)
                        {
                            updata_control = false;
                            Invoke("InovkeUpdateControl", 0.8f);
                            return;
                        }
                        closeHand();
                        // In guanka 2 the typed number goes to this button through the same kind
                        // of static selection.
                        AddAndSubInputButton.gSelect = button;
                       
                        showInput(button.mId);
                    }
                    AddAndSubFood food = go.GetComponent<AddAndSubFood>();
                    if (null != food)
                    {
                        // Dragged food is placed directly at the pointer; the offset stays zero.
                        temp_select_offset = Vector3.zero;

                        // A food still inside a container named foodContain is taken out before
                        // dragging, so that container's count and layout are refreshed at once.
                        if (food.transform.parent.name == "foodContain")
                        {
                            if (mGuanka.guanka == 1)
                            {
                                // In guanka 1 the food sits three levels below its AddAndSubDesk.
                                AddAndSubDesk father = food.transform.parent.parent.parent.gameObject.GetComponent<AddAndSubDesk>();

                                food.transform.parent = stageFoodContain.transform;
                                father.markFoodNum();
                                father.resetYePos();
                            }
                            else
                            {
                                // In guanka 2 the food sits two levels below its AddAndSubPan.
                                // After reparenting, the pan's count drops and the matching
                                // counter is updated (mId 0 to inpugo1, otherwise inpugo2); for
                                // example, lifting one food from a pan of 5 sets its counter to 4.
                                AddAndSubPan father = food.transform.parent.parent.gameObject.GetComponent<AddAndSubPan>();

                                food.transform.parent = stageFoodContain.transform;
                                int num = father.getFoodNum();
                                if (father.mId == 0)
                                {
                                    inpugo1.setNum(num);
                                }
                                else
                                {
                                    inpugo2.setNum(num);
                                }

                                father.resetFoodPos();

                            }
                        }
                        // Making it the last sibling draws it above the other children of
                        // stageFoodContain while it is dragged.
                        food.transform.SetAsLastSibling();
                        closeHandDrag();
                        AddAndSubFood.gSelect = food;
                        mSound.PlayShort("button_move", 1f);

                        break;
                    }

                    Image button_select = go.GetComponent<Image>();
                    // The submit image is matched by its object name, and isdown keeps a held
                    // press from registering twice.
                    if(null != button_select && button_select.name == "submit" && !isdown)
                    {
                        mSound.PlayShort("button_down", 1f);
                        isdown = true;
                        submit.sprite = ResManager.GetSprite("addandsub_sprite", "btn_ok_down");

                        break;
                    }
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (null != AddAndSubFood.gSelect)
            {
                // On each held frame the selected food is placed at the pointer position in this
                // object's local space.
                AddAndSubFood.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
            }
        }
        // 撒开鼠
        if (Input.GetMouseButtonUp(0))
        {
            // Drop handling: the release point is raycast again to find a target.
            if (null != AddAndSubFood.gSelect)
            {
                AddAndSubFood food = AddAndSubFood.gSelect;

                bool isgo1 = false;
 
                bool ispan = false;
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit != null)
                {
                    for (int i = 0; i < hit.Length; i++)
                    {
                        GameObject go = hit[i].collider.gameObject;
                        // In guanka 1 only a hit named yebg counts, and the loop stops there
                        // whether or not the desk accepts the food.
                        if (go.name == "yebg" && mGuanka.guanka == 1)
                        {
                            AddAndSubYe ob = go.transform.parent.gameObject.GetComponent<AddAndSubYe>();
                            if (null != ob)
                            {
                                AddAndSubDesk father = ob.transform.parent.gameObject.GetComponent<AddAndSubDesk>();
                                isgo1 = father.addFood(AddAndSubFood.gSelect);
                            }
                            break;
                        }
                        // In guanka 2 any hit carrying AddAndSubPan takes the food, and its
                        // counter is refreshed from the new count.
                        if (mGuanka.guanka == 2)
                        {
                            AddAndSubPan ob = go.GetComponent<AddAndSubPan>();
                            if (null != ob)
                            {
                                ob.addFood(AddAndSubFood.gSelect);
                                int num = ob.getFoodNum();
                                if (ob.mId == 0)
                                {
                                    inpugo1.setNum(num);
                                }
                                else
                                {
                                    inpugo2.setNum(num);
                                }

                                ispan = true;
                                break;
                            }

                        
                        }
                       
                    }
                }
                if (mGuanka.guanka == 1)
                {
                    // A rejected drop in guanka 1 sends the food back to its default position and
                    // locks input for 0.6 s; an accepted drop shows the submit button without the
                    // lock.
                    if (isgo1)
                    {
                        showSubmit();
                        mSound.PlayShort("进去", 1f);
                    }
                    else
                    {
                        mSound.PlayShort("button_move", 1f);
                        food.setToDefPos();
                        inPass = true;
                        StartCoroutine(TCtrl());
                    }
                }
                else
                {
                    // In guanka 2 a drop outside any pan puts the food back into the pan its
                    // gParent belongs to and restores that counter. For example, a food lifted
                    // from a pan of 5 brings the count back to 5. Both outcomes lock input for 0.6
                    // s.
                    if (ispan)
                    {
                        showSubmit();
                        mSound.PlayShort("进去", 1f);
                    }
                    else
                    {
                        mSound.PlayShort("button_move", 1f);
                        AddAndSubPan father = AddAndSubFood.gSelect.gParent.transform.parent.gameObject.GetComponent<AddAndSubPan>();
                        father.addFood(AddAndSubFood.gSelect);
                        int num = father.getFoodNum();
                        if (father.mId == 0)
                        {
                            inpugo1.setNum(num);
                        }
                        else
                        {
                            inpugo2.setNum(num);
                        }
                    }
                    inPass = true;
                    StartCoroutine(TCtrl());
                }
                // Clearing the selection ends the drag for later frames.
                AddAndSubFood.gSelect = null;
            }
            //判对按钮
            if (isdown)
            {
                // The answer is checked on release wherever the pointer is, as long as submit was
                // pressed first.
                if (checkButton())
                {
					// inPass stays true from here on; only the next setup coroutine clears it.
					inPass = true;
					GlobalParam.AddQuesCorrect();
					//播放导航特效
                    if (null == mOKBtn_Effect)
                    {
                        // The particle effect is created under submit when missing and replayed on
                        // later passes while that submit exists.
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayShort("正确按钮喷发星星", 1f);
                    inPass = true;
                    mOKBtn_Effect.Play();
                    //播放高兴音效
                    mSound.PlayShort("addandsub_sound", "all_happy");
                    StartCoroutine(TPlayPass());
                  
                }
                else
                {
                    mSound.PlayShort("addandsub_sound", "all_err");
                    // The error tip clip depends on guanka: guanka 1 uses a different clip and
                    // also plays the characters' error animation.
                    string mAudiofile = "game-tips3-2-7-17";
                    if (mGuanka.guanka == 1)
                    {
                        mAudiofile = "game-tips3-2-7-10";
                        playSpineState(false);
                    }
                    mSound.PlayTip("addandsub_sound", mAudiofile + ApkInfo.GetTipsLastName());
                    submit.sprite = ResManager.GetSprite("addandsub_sprite", "btn_ok_up");
					GlobalParam.AddQuesError();
                }
                // isdown is cleared after either result so the next press can register.
                isdown = false;
            }
        }
    }
    private IEnumerator TCtrl()
    {
        // Releases the inPass lock that a drop set, 0.6 s later.
        yield return new WaitForSeconds(0.6f);
        inPass = false;
    }
   

    /// <summary>
    /// 判断
    /// </summary>
    /// <returns></returns>
    private bool checkButton()
    {
        // In guanka 1 the result rests on desks[0].checkMoveNum. In guanka 2 it passes when
        // inpugo1, which mirrors the count in pan 0, equals num1. Example: with maxNum 5 and num1
        // 3, moving 2 foods to pan 1 leaves 3 in pan 0 and passes.
        bool isSuc = true;
        if (mGuanka.guanka == 1)
        {
            AddAndSubDesk desk1 = desks[0];
            if (!desk1.checkMoveNum())
            {
                
                isSuc = false;
            }


        }
        else
        {
            if(inpugo1.getCurrNum() != mGuanka.num1 )
            {
                isSuc = false;
            }
        }


        return isSuc;
    }
    //铺放答案特效
    private ParticleSystem mOKBtn_Effect { get; set; }

    /// <summary>
    /// Narrated reward after a correct submit. Tip clips and number clips alternate with scale
    /// pulses on the desks, pan or tipsNum, timed by fixed waits, and then TNextGame runs. Number
    /// clips are looked up by the number value plus the tips suffix; for example, num2 of 2 plays
    /// clip "2" plus that suffix.
    /// </summary>
    private IEnumerator TPlayPass()
    {
        if (mGuanka.guanka == 1)
        {
            // TOutTip runs alongside and slides the food tray down after 2 s while the narration
            // continues.
            StartCoroutine(TOutTip());
            playSpineState(true);
            AddAndSubDesk desk1 = desks[0];
            AddAndSubDesk desk2 = desks[1];
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-18" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(3f);
            mSound.PlayTip("addandsub_sound", mGuanka.num2 + ApkInfo.GetTipsLastName());
            desk1.scaleNum2();
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-19" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(2.6f);
            mSound.PlayTip("addandsub_sound", mGuanka.num1 + ApkInfo.GetTipsLastName());
            desk1.scaleNum1();
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-20" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", mGuanka.num2 + ApkInfo.GetTipsLastName());
            desk1.scaleNum2();
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-21" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(0.8f);
            mSound.PlayTip("addandsub_sound", mGuanka.maxNum + ApkInfo.GetTipsLastName());
            desk2.scaleNum1();
            yield return new WaitForSeconds(0.8f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-22" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(3f);

            // Both characters then shrink from 0.8 to zero one after the other.
            for (int i = 0; i < 2; i++)
            {
                AddAndSubSpine spine = spines[i];
                var startScale = Vector3.one*0.8f;
                var endScale = Vector3.zero;
                mSound.PlayShort("select0", 1f);
                // t steps by 0.1 and stops before 1, so the final scale is set after the loop;
                // each step waits at least a frame, so the duration depends on frame rate.
                for (float t = 0; t < 1f; t += 0.1f)
                {
                    spine.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                    yield return new WaitForSeconds(0.01f);
                }
                spine.transform.localScale = endScale;
            }
        }
        else
        {
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-23" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1.2f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-26" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1.2f);
            mSound.PlayTip("addandsub_sound", mGuanka.maxNum + ApkInfo.GetTipsLastName());
            AddAndSubPan father = pans[0];
            father.scaleFood(true);
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-25" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1.2f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-24" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1.4f);
            mSound.PlayTip("addandsub_sound", mGuanka.num2 + ApkInfo.GetTipsLastName());
            father.scaleLine();
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-25" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1.2f);
            mSound.PlayTip("addandsub_sound", "game-tips3-2-7-28" + ApkInfo.GetTipsLastName());
            yield return new WaitForSeconds(1f);
            mSound.PlayTip("addandsub_sound", mGuanka.num1 + ApkInfo.GetTipsLastName());
            scaleTipsNum();
            yield return new WaitForSeconds(1f);
            // The last clip plays only when ApkInfo.IsChinese is true.
            if (ApkInfo.IsChinese())
            {
                mSound.PlayTip("addandsub_sound", "game-tips3-2-7-29" + ApkInfo.GetTipsLastName());
                yield return new WaitForSeconds(3f);
            }
        }
        StartCoroutine(TNextGame(0.5f));
    }
    /// <summary>
    /// playTime advances on every pass, so the next round uses a new maxNums entry; times counts
    /// rounds within the current guanka. Example: after the second pass in guanka 1, times becomes
    /// 3, guanka becomes 2 and setGameData resets times to 1. After the second pass in guanka 2,
    /// guanka becomes 3, which exceeds guanka_last, so the game ends.
    /// </summary>
    private IEnumerator TNextGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        mGuanka.playTime++;
        mGuanka.times++;
        if (mGuanka.times > 2)
        {
            mGuanka.guanka++;

            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1f);
                // reGame is the restart callback; it reseeds mGuanka through begin.
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
                
            }
            else
            {
                setGameData(mGuanka.guanka, false);
            }

        }
        else
        {
            // Same guanka again: cleanData rebuilds the container and picks new numbers before the
            // setup coroutine reads them.
            cleanData();
            if (mGuanka.guanka == 1)
            {
                StartCoroutine(TSetGame1Data());
            }
            else
            {
                StartCoroutine(TSetGame2Data());
            }
        }
    }

    /// <summary>
    /// Submit image parented under stageFoodContain. Destroying gameContain removes it, and
    /// showSubmit then finds it null and creates it again.
    /// </summary>
    private Image submit
    {
        get;
        set;
    }
    /// <summary>
    /// Creates the button when it is missing, with a 100 by 100 BoxCollider2D that the raycast in
    /// Update needs, or re-enables a hidden one with its up sprite. stageFoodContain must already
    /// exist.
    /// </summary>
    private void showSubmit()
    {
        if(null == submit)
        {
            submit = UguiMaker.newImage("submit", stageFoodContain.transform, "addandsub_sprite", "btn_ok_up");
            BoxCollider2D bc = submit.gameObject.AddComponent<BoxCollider2D>();
            bc.size = new Vector2(100f, 100);
            submit.transform.localPosition = new Vector3(523f, -326f, 0f);
            submit.transform.localScale = Vector3.one;
        }
        else if(!submit.enabled)
        {
            submit.transform.SetAsLastSibling();
            submit.sprite = ResManager.GetSprite("addandsub_sprite", "btn_ok_up");
            submit.enabled = true;
            
        }
        // stageFoodContain is moved to the top so the button and any dragged food draw above the
        // rest.
        popStageFoodContain();
    }
    /// <summary>
    /// Hides the submit image without destroying it, so showSubmit can re-enable it.
    /// </summary>
    private void closeSubmit()
    {
        if(null != submit)
        {
            submit.enabled = false;
        }
    }



    /// <summary>
    /// Root for every object of one round. cleanData destroys and recreates it, which clears the
    /// desks, pans, foods, tips and stageFoodContain together.
    /// </summary>
    private GameObject gameContain
    {
        get;
        set;
    }

    /// <summary>
    /// Entry point for a guanka value. isinit is true only from the first begin, where Start
    /// already loaded bg_1; otherwise the texture switches to bg_ plus guanka. guanka 1 resets the
    /// title bar, and any other value adds a star.
    /// </summary>
    private void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        // cleanData calls resetData again after Set, so the numbers used for the round are the
        // ones picked there.
        cleanData();
        if (!isinit)
        {
            resetbg();
        }
        
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
            StartCoroutine(TSetGame1Data());
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            StartCoroutine(TSetGame2Data());
        }
    }
    /// <summary>
    /// Order matters: the old container is destroyed before a new one is created, and resetData
    /// runs last so the setup coroutine reads fresh numbers.
    /// </summary>
    private void cleanData()
    {
        if (null != gameContain)
        {
            Destroy(gameContain);
        }
        closeSubmit();
        gameContain = UguiMaker.newGameObject("gameContain", transform);
        mGuanka.resetData();
    }

    private void resetbg()
    {
        bg.texture = ResManager.GetTexture("addandsub_texture", "bg_" + mGuanka.guanka);
    }

    /// <summary>
    /// Builds a guanka 1 round with input locked. Desk 0 shows num1 and desk 1 shows maxNum; then
    /// the two characters, ordered by Common.BreakRank over the prefab names, scale in one at a
    /// time. It ends by pointing the hand at desk 0's input spot and unlocking input.
    /// </summary>
    private IEnumerator TSetGame1Data()
    {
        inPass = true;
        GameObject roleContain = UguiMaker.newGameObject("roleContain", gameContain.transform);


        GameObject deskContain = UguiMaker.newGameObject("deskContain", gameContain.transform);
        // 桌子
        RawImage desktop = UguiMaker.newRawImage("desktop", gameContain.transform, "addandsub_texture", "desktop", true);
        desktop.transform.localPosition = new Vector3(0,-330f, 0);

        List<Vector3> deskPoss = new List<Vector3> 
        { 
            new Vector3(-310f, -207f, 0f),
            new Vector3(310f, -207f, 0f),
        };
        List<int> nums = new List<int>
        {
            mGuanka.num1,
            mGuanka.maxNum
        };
        mSound.PlayShort("select0", 1f);
        // desks is cleared before refilling because checkButton, FinishInputNum and TPlayPass
        // index it by position.
        desks.Clear();
        for (int i = 0; i < 2; i++)
        {
            AddAndSubDesk desk = UguiMaker.newGameObject("desk_" + i, deskContain.transform).AddComponent<AddAndSubDesk>();
            desk.init(i, nums[i]);
            desk.transform.localScale = Vector3.one * 0.8f;
            desk.transform.localPosition = deskPoss[i];
            desks.Add(desk);

        }
        yield return new WaitForSeconds(1f);

        List<string> spineNames = Common.BreakRank<string>(new List<string> { "corgi", "koala" });
        List<Vector3> spinePoss = new List<Vector3>
        {
            new Vector3(-300f, -215f, 0f),
            new Vector3(300f, -215f, 0f),
        };
        spines.Clear();
        for (int i = 0; i < 2; i++)
        {

            string prefab = spineNames[i];
            AddAndSubSpine spine = ResManager.GetPrefab("addandsub_prefab", prefab).AddComponent<AddAndSubSpine>();
            Vector3 pos = spinePoss[i];
            UguiMaker.InitGameObj(spine.gameObject, roleContain.transform, prefab, pos, Vector3.one * 0);
            spine.setData(prefab);
            spine.SetSpineName();
            spine.PlayIdle();
            var startScale = Vector3.zero;
            var endScale = Vector3.one*0.8f;
            yield return new WaitForSeconds(0.2f);
            mSound.PlayShort("select0", 1f);
            for (float t = 0; t < 1f; t += 0.1f)
            {
                spine.transform.localScale = Vector3.Lerp(startScale, endScale, t);
                yield return new WaitForSeconds(0.01f);
            }
            spine.transform.localScale = endScale;
            spines.Add(spine);
            yield return new WaitForSeconds(0.5f);
        }
        mSound.PlayTip("addandsub_sound", "game-tips3-2-7-2" +ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(1f);
        GuideClick(desks[0].getDemoInputPos(), new Vector3(6, -26f, 0));
        inPass = false;
    }

    /// <summary>
    /// Counter under pan 0 in guanka 2. It starts at maxNum, is updated from pan 0's food count,
    /// and checkButton compares it with num1.
    /// </summary>
    public AddAndSubInputButton inpugo1
    {
        get;
        set;
    }
    /// <summary>
    /// Counter under pan 1, created in TCreateGame2Part2 with num2; Update writes pan 1's count
    /// into it.
    /// </summary>
    private AddAndSubInputButton inpugo2
    {
        get;
        set;
    }

    /// <summary>
    /// Builds a guanka 2 round: pan 0 at full scale holding maxNum and pan 1 at 0.6 scale holding
    /// none, plus inpugo1. stageFoodContain is created here, empty, so later drags and showSubmit
    /// have a parent, and the hand points at inpugo1 for the first input.
    /// </summary>
    private IEnumerator TSetGame2Data()
    {
        inPass = true;
        List<Vector3> deskPoss = new List<Vector3>
        {
            new Vector3(-352f, -36f, 0f),
            new Vector3(94f, -54, 0f),
        };
        List<int> nums = new List<int>
        {
            mGuanka.maxNum,
            0
        };
        List<float> scales = new List<float>
        {
            1,
            0.6f
        };
        pans.Clear();
        mSound.PlayShort("select0", 1f);
        for (int i = 0; i < 2; i++)
        {
            AddAndSubPan pan = UguiMaker.newGameObject("pan_" + i, gameContain.transform).AddComponent<AddAndSubPan>();
            pan.init(scales[i]);
            pan.setData(i, nums[i], 0.8f);
            pan.transform.localPosition = deskPoss[i];
            pans.Add(pan);
        }

        inpugo1 = UguiMaker.newGameObject("inpugo_1", gameContain.transform).AddComponent<AddAndSubInputButton>();
        inpugo1.transform.localPosition = new Vector3(-362f,-265f, 0);
        inpugo1.setData(0, mGuanka.maxNum, true);
        yield return new WaitForSeconds(1f);
        mSound.PlayTip("addandsub_sound", "game-tips3-2-7-11" + ApkInfo.GetTipsLastName(), 1f, true);
        stageFoodContain = UguiMaker.newGameObject("stageFoodContain", gameContain.transform);
        
        gameContain.transform.SetAsLastSibling();
        GuideClick(inpugo1.transform.position, new Vector3(6f,-26f,0));
        inPass = false;
    }

    /// <summary>
    /// Second step of guanka 2, started when inpugo1.checkFix succeeds. It slides a tip panel
    /// showing num1 down from above in 20 steps, adds inpugo2 with num2, adds boxes to both pans,
    /// and starts the drag guide from pan 0 to pan 1.
    /// </summary>
    private IEnumerator TCreateGame2Part2()
    {
        mSound.StopTip();
        inPass = true;
        inpugo1.closeBox();
        yield return new WaitForSeconds(2f);
        Vector3 pos1 = new Vector3(516f, 700f, 0f);
        Vector3 pos2 = new Vector3(516f, 95f, 0f);
        GameObject tipsgo = UguiMaker.newGameObject("tipsgo", gameContain.transform);
        tipsgo.transform.localPosition = pos1;
        RawImage tipsbg = UguiMaker.newRawImage("tipsbg", tipsgo.transform, "addandsub_texture", "tipsbg", true);
        Image numbg = UguiMaker.newImage("numbg", tipsgo.transform, "addandsub_sprite", "numbg", true);
        numbg.transform.localPosition = new Vector3(0f, -100f, 0f);
        Image tipsNum = UguiMaker.newImage("tipsNum", tipsgo.transform, "public", "default" + mGuanka.num1, true);
        tipsNum.transform.localPosition = new Vector3(0f, -100f, 0f);
        tipsNum.transform.localScale = Vector3.one * 0.6f;
        mSound.PlayShort("按钮2", 1f);
        for (float t = 0; t < 1f; t += 0.05f)
        {
            tipsgo.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        tipsgo.transform.localPosition = pos2;

        mSound.PlayShort("select0", 1f);

        inpugo2 = UguiMaker.newGameObject("inpugo_2", gameContain.transform).AddComponent<AddAndSubInputButton>();
        inpugo2.transform.localPosition = new Vector3(106f, -265f, 0);
        inpugo2.setData(1, mGuanka.num2, false);
        yield return new WaitForSeconds(0.2f);
        mSound.PlayTip("addandsub_sound", "game-tips3-2-7-12" + ApkInfo.GetTipsLastName(), 1f, true);
        for (int i = 0; i < pans.Count; i++)
        {
            AddAndSubPan pan = pans[i];
            pan.addBox();
        }
        popStageFoodContain();
        // GuideDrag needs mClickGuide, which the GuideClick in TSetGame2Data has already created.
        GuideDrag(pans[0].getFirstPos(), pans[1].transform.position);
        inPass = false;
    }

    private void popStageFoodContain()
    {
        stageFoodContain.transform.SetAsLastSibling();
    }
    /// <summary>
    /// 放大数量
    /// </summary>
    private void scaleTipsNum()
    {
        // Finds the number image by the path tipsgo/tipsNum, so it works only after
        // TCreateGame2Part2 has built that panel in this round.
        Image tipsNum = gameContain.transform.Find("tipsgo/tipsNum").gameObject.GetComponent<Image>();
        StartCoroutine(TScaleFood(tipsNum));
    }
    /// <summary>
    /// Pulses the image up to its current scale plus 0.3 and back, in 20 steps each way, ending
    /// exactly on the starting scale. Example: from 0.6 it grows to 0.9 and returns to 0.6.
    /// </summary>
    private IEnumerator TScaleFood(Image tipsNum)
    {
        Vector3 scale1 = tipsNum.transform.localScale;
        Vector3 scale2 = scale1 + Vector3.one * 0.3f;

        for (float t = 0; t < 1f; t += 0.05f)
        {
            tipsNum.transform.localScale = Vector3.Lerp(scale1, scale2, t);
            yield return new WaitForSeconds(0.01f);
        }
        tipsNum.transform.localScale = scale2;

        for (float t = 0; t < 1f; t += 0.05f)
        {
            tipsNum.transform.localScale = Vector3.Lerp(scale2, scale1, t);
            yield return new WaitForSeconds(0.01f);
        }
        tipsNum.transform.localScale = scale1;
    }
	#endregion
	#region 点击game1 Input数字
    /// <summary>
    /// Shared number pad created on the first tap. It is parented to this object rather than
    /// gameContain, so it survives across rounds.
    /// </summary>
    private EquationInput inputobj
    {
        get;
        set;
    }
    /// <summary>
    /// mirrDic is the mId of the tapped desk or button and picks the side of the pointer image.
    /// Colour channels are given as 0 to 255 values divided by 255.
    /// </summary>
    private void showInput(int mirrDic)
    {
        if (null == inputobj)
        {
            InputData config = new InputData();
            config.bgcolor = new Color(255f / 255, 255f / 255, 89f / 255, 1);
            config.color_blockBG = new Color(251f / 255, 191f / 255, 0/255, 1);
            config.color_blockNum = new Color(255f / 255, 255f / 255, 255f / 255, 1);
            config.nConstraintCount = 3;
            config.fNumScale = 0.3f;
            config.mid = "0";
            config.vCellSize = new Vector2(95f, 65f);
            config.vBgSize = new Vector2(357f, 272f);
            config.color_blockUp = new Color(251f / 255, 191f / 255, 0 / 255, 1);
            config.color_blockDown = new Color(229f / 255, 155f / 255, 0/255, 1);
            config.strAlatsName = "addandsub";
            inputobj = UguiMaker.newGameObject("inputobj", transform).gameObject.AddComponent<EquationInput>();
            inputobj.init("addandsub", 3, false, true, config);
            // Each typed digit goes to getNumfromInputNumObj, clearing plays a sound, finishing
            // runs FinishInputNum, and hiding removes the pointer through closeMirr.
            inputobj.SetInputNumberCallBack(getNumfromInputNumObj);
            inputobj.SetClearNumberCallBack(CleanInputNum);
            inputobj.SetFinishInputCallBack(FinishInputNum);
            inputobj.SetHideCallBack(closeMirr);

        }
        inputobj.transform.SetAsLastSibling();
        Vector3 pos = new Vector3(0, -260f, 0);
        inputobj.transform.localPosition = pos;
        mSound.PlayShort("button_down", 1f);
        // ShowEffect runs only when the pad is hidden, so a second tap does not replay it.
        if (!inputobj.isInShow)
        {
            inputobj.ShowEffect(string.Empty);
        }
    
        showMirr(mirrDic);
    }

    private Image mirror
    {
        get;
        set;
    }
    /// <summary>
    /// dic 1 places the pointer at x 180 rotated -90 degrees; any other value places it at x -180
    /// rotated 90. It is tinted the same colour as the pad background and appears 0.2 s later.
    /// </summary>
    private void showMirr(int dic)
    {
        if (null == mirror)
        {
            mirror = UguiMaker.newImage("mirror", transform, "addandsub_sprite", "mirrow",true);
            mirror.color = new Color(255f / 255, 255f / 255, 89f / 255, 1);
            mirror.enabled = false;
        }
        Vector3 pos = new Vector3(-180f,-240f,0f);
        Vector3 rota = new Vector3(0f, 0f, 90f);
        if (dic == 1)
        {
            pos = new Vector3(180f, -240f, 0f);
            rota = new Vector3(0f,0f, -90f);
        }
        mirror.transform.SetAsLastSibling();
        mirror.transform.localPosition = pos;
        mirror.transform.localEulerAngles = rota;
        StartCoroutine(TShowMirr());
    }
    private IEnumerator TShowMirr()
    {
        yield return new WaitForSeconds(0.2f);
        mirror.enabled = true;
    }
    private void closeMirr()
    {
        if (null != mirror)
        {
            mirror.enabled = false;
        }
    }

    /// <summary>
    /// Reads the pad's whole current string. An empty string is skipped so int.Parse never sees it,
    /// and the value goes to the desk or button last tapped, depending on guanka.
    /// </summary>
    private void getNumfromInputNumObj()
    {
        mSound.PlayShort("按钮点击正确", 1f);
        string numStr = inputobj.strInputNum;
        if (numStr == string.Empty)
        {
            return;
        }
        if (mGuanka.guanka == 1)
        {
            AddAndSubDesk.gSelect.setNum(int.Parse(numStr));
        }
        else
        {
            AddAndSubInputButton.gSelect.setNum(int.Parse(numStr));
        }
    }
    private void CleanInputNum()
    {
        mSound.PlayShort("音效0", 1f);
    }
    /// <summary>
    /// In guanka 1, both desks must pass checkInputGo1 before TFinishInput starts; otherwise, if
    /// both desks already show a number, a hint clip plays. In guanka 2, inpugo1.checkFix decides
    /// between the second step and playErr.
    /// </summary>
    private void FinishInputNum()
    {
        mSound.PlayShort("button_up", 1f);
        bool isGo1Checked = true;
        if (mGuanka.guanka == 1)
        {
            for (int i = 0; i < 2; i++)
            {
                AddAndSubDesk desk = desks[i];
                if (!desk.checkInputGo1())
                {
                    isGo1Checked = false;
                }
            }
            if (isGo1Checked)
            {
                StartCoroutine(TFinishInput());
            }
            else
            {
                bool isfinish = true;
                for (int i = 0; i < 2; i++)
                {
                    AddAndSubDesk desk = desks[i];
                    if (!desk.getIsShowNum())
                    {
                        isfinish = false;
                    }
                }
                if (isfinish)
                {
                    mSound.PlayTip("addandsub_sound", "game-tips3-2-7-5"+ApkInfo.GetTipsLastName());
                }
            }
        }
        else
        {
            if (inpugo1.checkFix())
            {
                mSound.PlayShort("addandsub_sound", "all_happy");
                StartCoroutine(TCreateGame2Part2());

            }
            else
            {
                inpugo1.playErr();
            }
        }


    }
    /// <summary>
    /// Error feedback: the error sound plus the characters' error animation.
    /// </summary>
    public void playErrSound()
    {
        mSound.PlayShort("addandsub_sound", "all_err");
        playSpineState(false);
    }

    /// <summary>
    /// Offset added to the pointer while dragging; Update resets it to zero at each pick-up.
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0f, 0f, 0f);
    private List<AddAndSubDesk> desks = new List<AddAndSubDesk>();
    /// <summary>
    /// Characters of guanka 1, refilled by TSetGame1Data and animated by playSpineState and
    /// TPlayPass.
    /// </summary>
    private List<AddAndSubSpine> spines = new List<AddAndSubSpine>();
    /// <summary>
    /// Plays either the success or the error animation on each character in spines.
    /// </summary>
    private void playSpineState(bool ishappy)
    {
        for (int i = 0; i < spines.Count; i++)
        {
            AddAndSubSpine spine = spines[i];
            if (ishappy)
            {
                spine.PlaySuc();
            }
            else
            {
                spine.PlayErr();
            }

        }
    }
    /// <summary>
    /// Pans of guanka 2: index 0 starts full and index 1 starts empty. TPlayPass and
    /// TCreateGame2Part2 use them by index.
    /// </summary>
    private List<AddAndSubPan> pans = new List<AddAndSubPan>();

    /// <summary>
    /// Parent for loose food, the food tray and submit. It is created by TFinishInput in guanka 1
    /// and by TSetGame2Data in guanka 2.
    /// </summary>
    private GameObject stageFoodContain
    {
        get;
        set;
    }
    /// <summary>
    /// Runs once both desk numbers are accepted in guanka 1. It celebrates, moves desk 0's num2
    /// part aside, and builds a tray of eight foods spaced 120 apart from x -524, so the last sits
    /// at -524 + 120 × 7 = 316. It then slides the tray up from -220 to 0 and starts the drag guide
    /// from the first food to desk 0.
    /// </summary>
    private IEnumerator TFinishInput()
    {
        inPass = true;
        mSound.PlayShort("addandsub_sound", "all_happy");
        playSpineState(true);
        mSound.PlayTip("addandsub_sound", "game-tips3-2-7-4" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(4f);
        mSound.PlayShort("按钮2",1f);
        AddAndSubDesk desk = desks[0];
        desk.moveAndScaleGo1(mGuanka.num2);
        yield return new WaitForSeconds(0.5f);

        stageFoodContain = UguiMaker.newGameObject("stageFoodContain", gameContain.transform);
        stageFoodContain.transform.localPosition = new Vector3(0f, -220f, 0f);
        RawImage foodsbg = UguiMaker.newRawImage("foodsbg", stageFoodContain.transform, "addandsub_texture", "foodsbg", true);
        foodsbg.transform.localPosition = new Vector3(-100f, -343f, 0);
        // foodId is read through the static mTransform, which points to this instance once TInit
        // has run.
        string foodsSprite = "food_" + mTransform.mGuanka.foodId + "_1";
        Vector3 startPos = new Vector3(-524f, -338f, 0f);
        AddAndSubFood demofood = null;
        for (int i = 0; i < 8; i++)
        {
            AddAndSubFood food = UguiMaker.newGameObject("food_" + i, stageFoodContain.transform).AddComponent<AddAndSubFood>();
            Vector3 pos = startPos + new Vector3(120 * i, 0, 0f);
            food.setData(foodsSprite, pos, 1f, true);
            if (i == 0)
            {
                demofood = food;
            }
            food.showShadow();
        }
        yield return new WaitForSeconds(0.6f);

        mSound.PlayShort("按钮2", 1f);
        Vector3 pos1 = stageFoodContain.transform.localPosition;
        Vector3 pos2 = new Vector3(0f, 0f, 0f);
        for (float t = 0; t < 1f; t += 0.1f)
        {
            stageFoodContain.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        stageFoodContain.transform.localPosition = pos2;


        mSound.PlayTip("addandsub_sound", "game-tips3-2-7-6" + ApkInfo.GetTipsLastName(), 1f, true);
        GuideDrag(demofood.transform.position, desks[0].getDemoYePos());
        inPass = false;
    }
    private IEnumerator TOutTip()
    {
        // Reverses the slide done in TFinishInput, moving the tray from 0 back to -220 after 2 s.
        yield return new WaitForSeconds(2f);
        Vector3 pos1 = new Vector3(0f, 0f, 0f);
        Vector3 pos2 =new Vector3(0f, -220f, 0f);
        for (float t = 0; t < 1f; t += 0.1f)
        {
            stageFoodContain.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        stageFoodContain.transform.localPosition = pos2;
    }
    private void closeHand()
    {
        // Stops the click animation; does nothing before the hand exists.
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    private void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        //创建手指
        if (mClickGuide == null)
        {
            // The hand is created on first use, then kept above its siblings; the offset is
            // applied locally around the given world position.
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        //开启手指点击动画
        mClickGuide.GuideTipClick(0.8f, 0.7f, true,true,"hand1");
        //设置手指世界坐标点
        mClickGuide.SetClickTipPos(_worldPos);
        //基于世界坐标的本地坐标点偏移量
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }
    void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
		// Unlike GuideClick, this does not create the hand, so GuideClick must have run first, as
		// it does in both setup paths.
		mClickGuide.transform.SetAsLastSibling();
        //开启手指动画
        mClickGuide.GuideTipDrag(_pos1, pos2,-1, 1f,"hand");
        //设置手指偏移点
        mClickGuide.SetDragDate(new Vector3(20f, -30f, 0f), 0.4f);
    }
    #endregion

	#region game2
	#endregion
}
