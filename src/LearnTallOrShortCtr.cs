/*
 * Runs a two-level game about tall and short. In level 1, three random animals walk in and the
 * player taps the tallest or the shortest, in a shuffled order. In level 2, three dogs of
 * different sizes walk in; the player drags them into three slots under three hoops and presses a
 * submit button, and balls are thrown to check the match. Start and TInit call begin and
 * setGameData, which start the TCreateGame1 or TCreateGame2 coroutine to build the round under
 * gameContain. Update handles taps and drags while inPass is false. Rounds end through TQuePass or
 * TResetZ, which call TNextGame to advance queIndex and guanka until GameOverCtl is shown. The
 * spines, places and kuangs lists are refilled each round and shared by all of these, and the
 * static LearnTallOrShortSpine.gSelect holds the dog being dragged.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class LearnTallOrShortCtr : MonoBehaviour
{
    /// <summary>
    /// Progress state: the current level and question, and the shuffled question order for level 1.
    /// </summary>
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Added to the mouse position while dragging, so a picked-up dog sits 50 units below the
    /// pointer instead of under it.
    /// </summary>
    private Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Spawn point for every animal: 150 units left of -gWidth/2, at the walking height of level 1.
    /// </summary>
    private Vector3 startPos = new Vector3(Common.gWidth * -0.5f - 150, -226, 0);
    private GuideHandCtl mClickGuide;
    /// <summary>
    /// Rebuilt each round. places[i] and kuangs[i] are made from the same disPoss[i], so each slot
    /// sits under the hoop with the same index, and pushBall relies on this pairing.
    /// </summary>
    List<LearnTallOrShortSpine> spines = new List<LearnTallOrShortSpine>();
    List<LearnTallOrShortPlace> places = new List<LearnTallOrShortPlace>();
    List<LearnTallOrShortKuang> kuangs = new List<LearnTallOrShortKuang>();

    /// <summary>
    /// Level and question counters; guanka_last is the number of levels before the game-over
    /// screen.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            guanka_last = 2;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public List<string> compIndex { get; set; }
        public int allQue { get; set; }
        public int queIndex { get; set; }
        /// <summary>
        /// Resets the counters for a level. In level 1, allQue 0 and two entries in compIndex mean
        /// its two questions are tracked by TQuePass, not by allQue. In level 2, allQue 1 gives two
        /// rounds, queIndex 0 and 1, before TNextGame moves on.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            switch (_guanka)
            {
                case 1:
                    allQue = 0;
                    queIndex = 0;
                    // Shuffled order of the two questions, for example "short" then "tall", read
                    // at compIndex[queIndex].
                    compIndex = Common.BreakRank(new List<string> { "tall", "short" });
                    break;
                case 2:
                    queIndex = 0;
                    allQue = 1;
                    break;
                case 3:

                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }

    /// <summary>
    /// Static handle to the running controller, set only after the 0.2 s delay in TInit.
    /// </summary>
    public static LearnTallOrShortCtr mTransform { get; set; }
    RawImage bg { get; set; }

    /// <summary>
    /// Blocks all input in Update while animations, tips or result checks run; each round builder
    /// and result coroutine sets it and clears it when done.
    /// </summary>
    public bool inPass { get; set; }

    SoundManager mSound { get; set; }
    private ParticleSystem mOKBtn_Effect { get; set; }
    private ParticleSystem mBtn_Effect { get; set; }

    void Awake()
    {
        // Added in Awake so the sound component exists before Start and begin use it.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start()
    {
        bg = UguiMaker.newRawImage("bg", transform, "learntallorshort_texture", "bg");
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        // The short delay comes before the static handle is published and the first level is
        // built.
        yield return new WaitForSeconds(0.2f);
        mTransform = this;

        begin();
    }

    void reGame()
    {
        begin(false);
    }
    /// <summary>
    /// Entry point for both the first start and a replay from the game-over screen; both restart
    /// from level 1.
    /// </summary>
    void begin(bool isInit = true)
    {
        //播放背景音乐
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.15f);
        setGameData(1, isInit);
    }

    bool isdown { get; set; }
    void Update()
    {
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A zero-direction RaycastAll returns every 2D collider under the pointer, so dogs,
            // slots and the submit button are all tested in one pass.
            RaycastHit2D[] rayhitup = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (rayhitup != null)
            {
                temp_select_offset = Vector3.zero;
                for (int i = 0; i < rayhitup.Length; i++)//非常重要,所有射线经过的图像都会被检测
                {
                    GameObject _go = rayhitup[i].collider.gameObject;
                    LearnTallOrShortSpine _Spine = _go.GetComponent<LearnTallOrShortSpine>();
                    if (null != _Spine)
                    {
                        // Level 1: the tapped animal's rank among the three must match the current
                        // question.
                        if (mGuanka.guanka == 1)
                        {
                            closeHand();
                            string currLeve = getCurrLeve(_Spine);
                            // On a correct tap, queIndex is advanced here, before TQuePass, so
                            // TQuePass reads the answered question at queIndex - 1.
                            if (currLeve == mGuanka.compIndex[mGuanka.queIndex])
                            {
                                mSound.PlayShort("learntallorshort_sound", "all_happy");
                                GlobalParam.AddQuesCorrect();
                                playSpineState(true);
                                mGuanka.queIndex++;
                                // TQuePass sets inPass before its first yield, so further taps are
                                // blocked from this frame on.
                                StartCoroutine(TQuePass(_Spine));
                            }
                            else
                            {
                                mSound.PlayShort("learntallorshort_sound", "all_err");
                                mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-5" + ApkInfo.GetTipsLastName());
                                GlobalParam.AddQuesError();
                                // A wrong tap makes all three animals show the error state, and
                                // the question stays the same.
                                playSpineState(false);
                            }
                        }
                        else if (mGuanka.guanka == 2)
                        {
                            closeHandDrag();
                            mSound.StopTip();
                            // Lifting a dog clears it from its slot, but its mSpace still points
                            // there, so a drop on an occupied slot can send the displaced dog back
                            // to that slot.
                            cleanInSpace(_Spine);
                            mSound.PlayShort("button_move");
                            temp_select_offset = new Vector3(0, -50, 0);
                            // Drawn last among its siblings, so the dragged dog renders above the
                            // others.
                            _Spine.transform.SetAsLastSibling();
                            LearnTallOrShortSpine.gSelect = _Spine;
                        }
                    }
                    Image _img = _go.GetComponent<Image>();
                    if (null != _img)
                    {
                        // isdown stops a second press from counting before release; the break
                        // skips the remaining hits under the pointer.
                        if (_img.name == "submit" && !isdown)
                        {
                            mSound.PlayShort("button_down");
                            isdown = true;
                            submit.sprite = ResManager.GetSprite("learntallorshort_sprite", "btn_ok_down");
                            break;
                        }

                    }
                }
            }
        }
        if (Input.GetMouseButton(0) && null != LearnTallOrShortSpine.gSelect)
        {
            // The dragged dog follows the pointer every frame while the button is held.
            LearnTallOrShortSpine.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (null != LearnTallOrShortSpine.gSelect)
            {
                bool isFind = false;
                RaycastHit2D[] rayhitup = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (rayhitup != null)
                {

                    for (int i = 0; i < rayhitup.Length; i++)//非常重要,所有射线经过的图像都会被检测
                    {

                        GameObject _go = rayhitup[i].collider.gameObject;
                        LearnTallOrShortPlace _place = _go.GetComponent<LearnTallOrShortPlace>();
                        // Only the first slot under the pointer takes the drop.
                        if (null != _place)
                        {
                            //播放移动声音
                            mSound.PlayShort("进去");
                            LearnTallOrShortSpine _spine = _place.currSpine;
                            // Swap: if the slot is occupied, the old occupant moves to the dragged
                            // dog's previous slot, or returns to its start spot if the dragged dog
                            // came from no slot. Dropping back on the slot it came from finds it
                            // empty, because cleanInSpace cleared it on pickup.
                            if (null != _spine)//原位置动画
                            {
                                LearnTallOrShortPlace _upSpace = LearnTallOrShortSpine.gSelect.mSpace;
                                if (null != _upSpace)
                                {
                                    _upSpace.setCurrSpine(_spine);
                                    _spine.mSpace = _upSpace;
                                    // The offset (5, -13) sets a dog inside a slot and is used for
                                    // every slotted dog.
                                    _spine.transform.localPosition = _upSpace.transform.localPosition + new Vector3(5, -13, 0);
                                }
                                else
                                {
                                    _spine.mSpace = null;
                                    _spine.setToDefPos();
                                }
                            }
                            LearnTallOrShortSpine.gSelect.mSpace = _place;
                            _place.setCurrSpine(LearnTallOrShortSpine.gSelect);
                            LearnTallOrShortSpine.gSelect.transform.localPosition = _place.transform.localPosition + new Vector3(5, -13, 0);

                            //判断是否满格，出submit
                            checkFinishDrog();

                            isFind = true;
                            break;
                        }
                    }
                }
                // Brings the slotted dogs to the front after every drop.
                PopInSpace();
                // A drop outside all slots sends the dog back to its start spot and clears its
                // slot link.
                if (!isFind)//移动区域无效
                {
                    mSound.PlayShort("错误");
                    LearnTallOrShortPlace _place = LearnTallOrShortSpine.gSelect.mSpace;
                    if (null != _place)
                    {
                        LearnTallOrShortSpine.gSelect.mSpace = null;
                    }
                    LearnTallOrShortSpine.gSelect.mSpace = null;
                    LearnTallOrShortSpine.gSelect.setToDefPos();
                }
                LearnTallOrShortSpine.gSelect = null;
            }
            //判断submit，是否提交
            if (isdown)
            {
                if (checkPlaceFull())
                {
                    inPass = true;
                    pushBall();
                }
                mSound.PlayShort("button_up");
                submit.sprite = ResManager.GetSprite("learntallorshort_sprite", "btn_ok_up");
                isdown = false;
            }
        }
    }

    //发射篮球
    void pushBall()
    {
        bool isSuc = true;
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (null != _place.currSpine)
            {
                LearnTallOrShortKuang _kuang = kuangs[i];
                bool isPer = _kuang.mID == _place.currSpine.mID ? true : false;
                if (!isPer)
                {
                    isSuc = false;
                }
                _kuang.ballFly(isPer, _place.currSpine.mID);

                _place.currSpine.showbei();
            }
        }
        if (isSuc)
        {
            GlobalParam.AddQuesCorrect();
            // TResetZ waits for the balls to land before showing the result.
            StartCoroutine(TResetZ(true));
        }
        else
        {
            StartCoroutine(TResetZ(false));
            GlobalParam.AddQuesError();
        }
    }
    /// <summary>
    /// True only when every slot holds a dog, and also true when there are no slots.
    /// </summary>
    bool checkPlaceFull()
    {
        bool isFull = true;
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (null == _place.currSpine)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }
    /// <summary>
    /// Shows the result after a 3 s wait for the ball flights. On success, the balls are cleared
    /// and TNextGame(3) starts. On failure, the balls are cleared after 2 s, the dogs stay in their
    /// slots and input comes back, so the player can rearrange them and submit again while the
    /// button stays visible.
    /// </summary>
    IEnumerator TResetZ(bool isFix)
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (null != _place.currSpine)
            {
                if (isFix)
                {
                    _place.currSpine.PlaySuc();
                }
                else
                {
                    _place.currSpine.PlayErr();
                }
            }
        }
        if (isFix)
        {
            mSound.PlayShort("learntallorshort_sound", "all_happy");
            mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-9" + ApkInfo.GetTipsLastName());

            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i < places.Count; i++)
            {
                LearnTallOrShortPlace _place = places[i];
                LearnTallOrShortKuang _kuang = kuangs[i];
                _kuang.removeBall();
                if (null != _place.currSpine)
                {
                    _place.currSpine.showZheng();
                }
            }
            StartCoroutine(TNextGame(3));
        }
        else
        {
            mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-8" + ApkInfo.GetTipsLastName());
            mSound.PlayShort("learntallorshort_sound", "all_err");
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < places.Count; i++)
            {
                LearnTallOrShortPlace _place = places[i];
                LearnTallOrShortKuang _kuang = kuangs[i];
                _kuang.removeBall();
                if (null != _place.currSpine)
                {
                    _place.currSpine.showZheng();
                }
            }
            inPass = false;
        }

    }

    /// <summary>
    /// After each drop, shows the submit button once all slots are full, unless it is already
    /// showing, so the slide-in does not replay on every swap.
    /// </summary>
    void checkFinishDrog()
    {
        bool isFull = true;
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (null == _place.currSpine)
            {
                isFull = false;
                break;
            }
        }
        if (isFull)
        {
            // Destroying gameContain also destroys the button; Unity then treats the destroyed
            // reference as null, so a new round creates a new button here.
            if (null == submit)//第一次满
            {
                showSubmit();
            }
            else
            {
                if (!submit.enabled)//之前开过，但关了
                {
                    showSubmit();
                }
            }
        }
    }

    void PopInSpace()
    {
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (null != _place.currSpine)
            {
                _place.currSpine.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Clears the slot link that points to the given dog.
    /// </summary>
    void cleanInSpace(LearnTallOrShortSpine _spine)
    {
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            if (_place.currSpine == _spine)
            {
                _place.currSpine = null;
            }
        }
    }

    void playSpineState(bool isSuc)
    {
        for (int i = 0; i < spines.Count; i++)
        {
            if (isSuc)
            {
                spines[i].PlaySuc();
            }
            else
            {
                spines[i].PlayErr();
            }
        }
    }
    /// <summary>
    /// Ranks the dog by mID among the three current dogs, sorted in ascending order. The smallest
    /// mID is "tall", the largest is "short" and the middle one is "middle". For example, mIDs {3,
    /// 1, 2} sort to {1, 2, 3}, so the dog with mID 1 is at index 0 and returns "tall". This needs
    /// exactly three dogs for "short" to be reachable.
    /// </summary>
    string getCurrLeve(LearnTallOrShortSpine spine)
    {
        string rst = "middle";
        List<int> temp = new List<int>();
        for (int i = 0; i < spines.Count; i++)
        {
            temp.Add(spines[i].mID);
        }
        temp.Sort();
        switch (temp.IndexOf(spine.mID))
        {
            case 0: rst = "tall"; break;
            case 2: rst = "short"; break;
        }
        return rst;
    }
    /// <summary>
    /// Returns the dog that answers the given question, using the same ranking as getCurrLeve. It
    /// needs at least three dogs, and any word other than "short" gives the smallest mID.
    /// </summary>
    LearnTallOrShortSpine getDemo(string _leve)
    {
        LearnTallOrShortSpine rst = spines[0];
        List<int> temp = new List<int>();
        for (int i = 0; i < spines.Count; i++)
        {
            temp.Add(spines[i].mID);
        }
        temp.Sort();
        int temp_Id = temp[0];
        if (_leve == "short")
        {
            temp_Id = temp[2];
        }
        for (int i = 0; i < spines.Count; i++)
        {
            if (spines[i].mID == temp_Id)
            {
                rst = spines[i];
                break;
            }
        }
        return rst;
    }
    /// <summary>
    /// Sets the counters, destroys the previous round's container and builds the new level. Level 1
    /// resets the title stars, and any later level adds a star, since it is reached only after the
    /// one before it is finished.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (null != gameContain)
        {
            Destroy(gameContain);
        }
        switch (guanka)
        {
            case 1:
                StartCoroutine(TCreateGame1());
                TopTitleCtl.instance.Reset();
                break;
            default:
                StartCoroutine(TCreateGame2());
                TopTitleCtl.instance.AddStar();
                break;
        }
    }
    /// <summary>
    /// Advances to the next question; inPass stays true until the next round builder clears it. In
    /// level 2, queIndex going from 0 to 1 with allQue 1 replays the level, while 2 moves guanka to
    /// 3, which is past guanka_last 2, so the game-over screen is shown. In level 1, TQuePass has
    /// already raised queIndex to 2, so this call gives 3 and level 2 starts.
    /// </summary>
    IEnumerator TNextGame(float delay)
    {
        inPass = true;
        yield return new WaitForSeconds(delay);
        mGuanka.queIndex++;
        if (mGuanka.queIndex > mGuanka.allQue)
        {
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
        else
        {
            // For a repeat round, the button is hidden and each slotted dog walks off to the right
            // along a three-point path through its midpoint, before the new round is built.
            closeSubmit();
            //开场动画消失
            for (int i = 0; i < places.Count; i++)
            {
                LearnTallOrShortPlace _place = places[i];
                if (null != _place.currSpine)
                {
                    List<Vector3> pointlist = new List<Vector3>();
                    pointlist.Add(_place.currSpine.transform.localPosition);
                    pointlist.Add((_place.currSpine.transform.localPosition + new Vector3(1157, -333, 0)) * 0.5f);
                    pointlist.Add(new Vector3(1157, -333, 0));
                    _place.currSpine.moToEnd(pointlist, null, 10);
                }
            }
            yield return new WaitForSeconds(4f);
            StartCoroutine(TCreateGame2());
        }
    }
    public void PlayPushBallSound()
    {
        mSound.PlayOnly("button_move");
    }
    public void PlayhitKuangSound()
    {
        mSound.PlayOnly("learntallorshort_sound", "投篮");
    }
    public void PlayWalkSound()
    {
        mSound.PlayShort("learntallorshort_sound", "走路");
    }
    GameObject gameContain { get; set; }
    /// <summary>
    /// Builds level 1 with input blocked: three of the five animal prefabs, in shuffled order,
    /// spawn off-screen and walk in one by one.
    /// </summary>
    IEnumerator TCreateGame1()
    {
        inPass = true;
        gameContain = UguiMaker.newGameObject("gameContain", transform);

        List<string> prefabs = Common.BreakRank(new List<string> { "dog", "duck", "elephant", "giraffe", "rabbit" }); ;
        List<Vector3> disPoss = Common.PosSortByWidth(1200, 3, -226);
        spines.Clear();
        for (int i = 0; i < 3; i++)
        {
            string prefab = prefabs[i];
            LearnTallOrShortSpine spine = ResManager.GetPrefab("learntallorshort_prefab", prefab).AddComponent<LearnTallOrShortSpine>();
            UguiMaker.InitGameObj(spine.gameObject, gameContain.transform, prefab, startPos, Vector3.one);
            spine.setData(prefab, 0);
            spine.SetSpineName();
            spine.showce();
            spines.Add(spine);
            yield return new WaitForSeconds(0.05f);
        }

        //moveSpine
        int posIndex = 2;
        // posIndex counts down, so the first animal walks to disPoss[2], the last one to
        // disPoss[0], and the later animals walk shorter paths; each waits 2 s for the one before
        // it.
        for (int i = 0; i < 3; i++)
        {
            LearnTallOrShortSpine spine = spines[i];
            List<Vector3> stamp = getPoss(disPoss[posIndex], i);
            spine.moToEnd(stamp, null, 5);
            posIndex--;
            yield return new WaitForSeconds(2f);
        }

        yield return new WaitForSeconds(1f);
        // Points the tap guide at the animal that answers the first question, offset (6, -26) from
        // its position.
        GuideClick(getDemo(mGuanka.compIndex[mGuanka.queIndex]).transform.position, new Vector3(6, -26));
        setGame1Que();
    }

    /// <summary>
    /// Plays the spoken prompt for the current question and then enables input.
    /// </summary>
    void setGame1Que()
    {
        string tipsLast = "game-tips1-5-2-3";
        if (mGuanka.compIndex[mGuanka.queIndex] == "tall")
        {
            tipsLast = "game-tips1-5-2-2";
        }
        mSound.PlayTip("learntallorshort_sound", tipsLast + ApkInfo.GetTipsLastName(), 1, true);
        inPass = false;
    }

    /// <summary>
    /// Celebrates a correct tap: a spoken tip names the answered word, and the animal's scale then
    /// grows by 0.2 and shrinks back in about 20 steps each way. Each step waits at least one
    /// frame, so the pulse lasts longer at low frame rates.
    /// </summary>
    IEnumerator TQuePass(LearnTallOrShortSpine spine)
    {
        inPass = true;
        mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-4_" + mGuanka.compIndex[mGuanka.queIndex - 1] + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(2f);

        //正确缩放动画
        Vector3 fromScale = spine.transform.localScale;
        Vector3 toScale = fromScale + Vector3.one * 0.2f;
        for (float i = 0; i < 1; i += 0.05f)
        {
            spine.transform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        spine.transform.localScale = toScale;
        for (float i = 0; i < 1; i += 0.05f)
        {
            spine.transform.localScale = Vector3.Lerp(toScale, fromScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        spine.transform.localScale = fromScale;

        // queIndex above 1 means both level-1 questions are answered, so the animals walk off to
        // (1157, -226) and TNextGame starts. Otherwise the next question is asked after 1 s.
        if (mGuanka.queIndex > 1)
        {
            yield return new WaitForSeconds(1f);
            //开场动画消失
            for (int i = 0; i < spines.Count; i++)
            {
                LearnTallOrShortSpine _spine = spines[i];
                List<Vector3> pointlist = new List<Vector3>();
                pointlist.Add(_spine.transform.localPosition);
                pointlist.Add((_spine.transform.localPosition + new Vector3(1157, -226, 0)) * 0.5f);
                pointlist.Add(new Vector3(1157, -226, 0));
                _spine.moToEnd(pointlist, null, 10);
            }
            StartCoroutine(TNextGame(4.5f));
        }
        else
        {
            yield return new WaitForSeconds(1f);
            setGame1Que();
        }
    }

    /// <summary>
    /// Builds a walk path: the start point, then waypoints every 200 units in x at the target's y,
    /// then the target. For example, a target 1000 units right of startPos gives _count 1000/200 -
    /// 1 = 4 and waypoints at offsets 0, 200, 400 and 600.
    /// </summary>
    List<Vector3> getPoss(Vector3 _pos, int _index)
    {
        List<Vector3> rst = new List<Vector3>();
        rst.Add(startPos);
        float _y = _pos.y;
        float _count = (_pos.x - startPos.x) / 200 - 1;
        for (int i = 0; i < _count; i++)
        {
            Vector3 _subpos = new Vector3(startPos.x + i * 200, _y, 0);
            rst.Add(_subpos);
        }
        rst.Add(_pos);
        return rst;
    }

    /// <summary>
    /// Builds a level-2 round with input blocked: three hoops, then three empty slots beneath them,
    /// then three dogs with shuffled ids 1 to 3 walking in.
    /// </summary>
    IEnumerator TCreateGame2()
    {
        inPass = true;
        if (null != gameContain)
        {
            Destroy(gameContain);
        }
        gameContain = UguiMaker.newGameObject("gameContain", transform);

        List<Vector3> disPoss = Common.PosSortByWidth(Common.gWidth * 0.5f + 100, 3, -200);
        // The first round uses the fixed hoop order 3, 2, 1 for the demo; the repeat round
        // (queIndex 1) shuffles the hoops.
        List<int> kuangIds = new List<int> { 3, 2, 1 };
        List<int> ids = Common.BreakRank(new List<int> { 1, 2, 3 });
        if (mGuanka.queIndex == 1)//demo
        {
            kuangIds = Common.BreakRank(new List<int> { 1, 2, 3 });
        }
        kuangs.Clear();
        LearnTallOrShortKuang kuangdemo = null;
        for (int i = 0; i < 3; i++)//kuang出现
        {
            LearnTallOrShortKuang kuang = UguiMaker.newGameObject("kuang_" + kuangIds[i], gameContain.transform).AddComponent<LearnTallOrShortKuang>();
            kuang.setData(kuangIds[i]);
            kuang.transform.localPosition = disPoss[i] + new Vector3(0, 350);
            kuangs.Add(kuang);
            if (kuangIds[i] == 1)
            {
                kuangdemo = kuang;
            }
        }
        yield return new WaitForSeconds(0.2f);
        //只出入格子
        places.Clear();
        LearnTallOrShortPlace placedemo = null;
        for (int i = 0; i < 3; i++)
        {
            LearnTallOrShortPlace place = UguiMaker.newGameObject("place_" + kuangIds[i], gameContain.transform).AddComponent<LearnTallOrShortPlace>();
            Vector3 _pos = disPoss[i] + new Vector3(-30, -120, 0);
            place.setData(_pos);
            places.Add(place);
            // The demo slot is the one under hoop 3, and the dog with id 3 is the demo dog, so the
            // drag guide shows a matching pair.
            if (kuangIds[i] == 3)
            {
                placedemo = place;
            }
        }
        spines.Clear();
        int posIndex = 2;
        LearnTallOrShortSpine spinedemo = null;
        for (int i = 0; i < 3; i++)
        {
            string prefab = "dogball";
            LearnTallOrShortSpine spine = ResManager.GetPrefab("learntallorshort_prefab", prefab).AddComponent<LearnTallOrShortSpine>();
            UguiMaker.InitGameObj(spine.gameObject, gameContain.transform, prefab, startPos, Vector3.one);
            int id = ids[i];
            spine.setData(prefab, id);
            // Size comes from the id through GetScale: id 1 is the largest (0.6) and id 3 the
            // smallest (0.4), which matches getCurrLeve ranking the smallest mID as tallest.
            spine.transform.localScale = Vector3.one * GetScale(id);
            spine.SetSpineName();
            spine.showce();
            List<Vector3> stamp = getPoss(disPoss[posIndex], i);
            spine.moToEnd(stamp, null, 5);
            spines.Add(spine);
            if ((id) == 3)
            {
                spinedemo = spine;
            }
            posIndex--;
            yield return new WaitForSeconds(2f);
        }
        yield return new WaitForSeconds(1.5f);
        mSound.PlayShort("素材出现通用音效");
        for (int i = 0; i < places.Count; i++)
        {
            LearnTallOrShortPlace _place = places[i];
            _place.show();
        }
        // The first round gets the full instructions and the drag guide; the repeat round gets
        // only a short prompt.
        if (mGuanka.queIndex == 0)
        {
            mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-6" + ApkInfo.GetTipsLastName(), 1, true);
        }
        else
        {
            mSound.PlayTip("learntallorshort_sound", "game-tips1-5-2-10" + ApkInfo.GetTipsLastName(), 1, true);
        }
        yield return new WaitForSeconds(2f);
        if (mGuanka.queIndex == 0)
        {
            GuideDrag(spinedemo.transform.position, placedemo.transform.position);
        }
        inPass = false;
    }
    Image submit { get; set; }
    /// <summary>
    /// Creates the button lazily inside gameContain, with a 100 × 100 collider so the raycasts in
    /// Update can hit it. Whether new or reused, TShowSub then slides it into place.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", gameContain.transform, "learntallorshort_sprite", "btn_ok_up");
            BoxCollider2D _coll = submit.gameObject.AddComponent<BoxCollider2D>();
            _coll.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(523, -326, 0) + new Vector3(0, -300);
            submit.transform.localScale = Vector3.one;

        }
        else if (!submit.enabled)
        {
            submit.transform.SetAsLastSibling();
            submit.sprite = ResManager.GetSprite("learntallorshort_sprite", "btn_ok_up");
        }
        StartCoroutine(TShowSub());
    }
    IEnumerator TShowSub()
    {
        mSound.PlayShort("素材出现通用音效");
        // Slides the button up 300 units, from (523, -606) to (523, -306), in about 20 steps.
        Vector3 pos1 = new Vector3(523, -306, 0) + new Vector3(0, -300);
        submit.transform.localPosition = pos1;
        submit.enabled = true;
        Vector3 pos2 = new Vector3(523, -306, 0);
        for (float i = 0; i < 1; i += 0.05f)
        {
            submit.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        submit.transform.localPosition = pos2;
    }
    /// <summary>
    /// Hides the button by disabling its Image, which makes checkFinishDrog show it again the next
    /// time the slots fill.
    /// </summary>
    void closeSubmit()
    {
        if (null != submit)
        {
            submit.enabled = false;
        }
    }
    /// <summary>
    /// Maps a dog id to its scale; ids outside 1 to 3 give 0.
    /// </summary>
    float GetScale(int _id)
    {
        float rst = 0;
        switch (_id)
        {
            case 1: rst = 0.6f; break;
            case 2: rst = 0.5f; break;
            case 3: rst = 0.4f; break;
        }
        return rst;
    }
    /// <summary>
    /// 新手引导点击
    /// </summary>
    /// <param name="_worldPos"></param>
    /// <param name="_localOffset"></param>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        // One guide hand, created on first use, is shared by the tap and drag guides.
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset);
    }
    /// <summary>
    /// 新手引导拖拽
    /// </summary>
    /// <param name="_pos1"></param>
    /// <param name="pos2"></param>
    private void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1, "hand");
        mClickGuide.SetDragDate(new Vector3(20, -30), 0.4f);
    }

    /// <summary>
    /// 结束新手引导
    /// </summary>
    void closeHand()
    {
        // Safe to call before any guide exists.
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
}
