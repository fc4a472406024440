/*
 * Runs a two-level pen-sorting drag-and-drop game on a Unity UI object. Start builds the
 * background, and after half a second TInit calls setGameData(1), which resets mGuanka and starts
 * the builder coroutine for level 1 (TCreateGame1) or level 2 (TCreateGame2). Update reads the
 * pointer: a press picks a "choose" piece or the "submit" button with 2D raycasts, holding drags
 * the piece, and release judges the drop (level 1) or checks the order with checkSort (level 2).
 * Success coroutines chain TDelayContinue to TNextQues or TNextGame in level 1, and TCatchGoods to
 * TNextSort or TNextGame in level 2, so each level has two questions (queIndex 0 and 1). inPass
 * blocks input and tips during every transition; the level-2 builders must fill sortPoss, pens and
 * endPoss before TCatchGoods reads them by slot index.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Pieces, buttons and backgrounds are all parented to this transform, and dragged pieces are
/// placed in its local space through Common.getMouseLocalPos(transform).
/// </summary>
public class ReorganizePenCtr : MonoBehaviour
{
    /// <summary>
    /// Static instance, assigned only in TInit after the 0.5 s delay, so it is null during the
    /// first half second.
    /// </summary>
    public static ReorganizePenCtr mTransform{ get;set;}
	/// <summary>
	/// Holds the current level, the question index within it, and the empty slot chosen for level
	/// 1; builders and success coroutines read and advance it.
	/// </summary>
	public Guanka mGuanka = new Guanka();
    private RawImage bg{ get;set;}
    /// <summary>
    /// While true, Update returns at once and the play*Tips methods do nothing; builders set it
    /// false only as their last step, after every object exists.
    /// </summary>
    private bool inPass{ get;set;}
    private SoundManager mSound{ get;set;}
	void Awake()
	{
		// Added in Awake so the sound manager exists before Start's coroutine plays music and
		// before any tip is played.
		mSound = gameObject.AddComponent<SoundManager>();
	}
	void Start()
	{
        // Created first, so every later UI sibling (scene backgrounds, pieces, button) draws on
        // top of it.
        bg = UguiMaker.newRawImage("bg", transform, "reorganizepen_texture", "bg", false);
		StartCoroutine(TInit());
	}
	
	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.5f);
        mTransform = this;
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
		begin();
	}
	void reGame()
	{
		begin(false);
	}
	/// <summary>
	/// Both the first start and the replay callback (reGame) end here, and either way the game
	/// restarts at level 1.
	/// </summary>
	void begin(bool isInit = true)
	{	
		setGameData(1, true);
	}
    /// <summary>
    /// Set by a press on the submit button and cleared on every release, so the order is checked
    /// only on a release that follows a press on the button, wherever the pointer is released.
    /// </summary>
    bool isdownSub{ get;set;}
    /// <summary>
    /// Stays zero in this class, so the dragged piece's anchored position follows the pointer
    /// exactly.
    /// </summary>
    Vector3 temp_select_offset = new Vector3(0,0,0);
    /// <summary>
    /// The last piece swapped with during the current level-2 drag; it is reset on release so the
    /// next drag starts fresh.
    /// </summary>
    RrorganizePen lastSwapPen{ get; set; }
    void Update()
    {
        if(inPass)
            return;
        // RaycastAll with a zero direction acts as a point test and returns every 2D collider
        // under the pointer. The loop stops at the first "choose" piece or the submit button it
        // meets, in hit order.
        if(Input.GetMouseButtonDown(0))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hits!=null)
            {
                for(int i=0;i<hits.Length;i++)
                {
                    GameObject go = hits[i].collider.gameObject;
                    var pen = go.GetComponent<RrorganizePen>();
                    // Only pieces typed "choose" can be picked up; "box" slots are drop targets
                    // only.
                    if(null!= pen && pen.mType == "choose")
                    {   
                        mSound.StopTip();
                        mSpine.PlayIdle();
                        // Level 2 plays the button-down sound on pick-up and level 1 plays the
                        // move sound.
                        if(mGuanka.guanka == 2)
                        {
                            playClickDown();
                        }
                        else
                        {
                            playClickMove();
                        }
                        // Moving it to the end of its parent draws the dragged piece above the
                        // other pieces.
                        pen.transform.SetAsLastSibling();
                        // gSelect is a static on RrorganizePen that holds the dragged piece until
                        // the release branch sets it back to null.
                        RrorganizePen.gSelect = pen;
                        break;
                    }
                    if(go.name == "submit")
                    {
                        mSound.StopTip();
                        mSpine.PlayIdle();
                        mSound.PlayShort("button_down");
                        var image = hits[i].collider.gameObject.GetComponent<Image>();
                        // Shows the pressed sprite; it returns to the up sprite only after a
                        // failed check or through showSubmit.
                        image.sprite = ResManager.GetSprite("reorganizepen_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
                        isdownSub = true;
                        break;
                    }
                }
            }
        }

        // GetMouseButton is also true on the press frame, so a piece picked this frame moves in
        // the same frame.
        if(Input.GetMouseButton(0))
        {
            if(null!= RrorganizePen.gSelect)
            {
                RrorganizePen.gSelect.GetComponent<RectTransform>().anchoredPosition3D = 
                    Common.getMouseLocalPos(transform) + temp_select_offset;

                // Level-2 swap: the piece under the pointer takes the dragged piece's mDefPo and
                // is sent there with setToDegPos, while the dragged piece only receives the freed
                // mDefPo and is sent there through setDefPos on release. For example, if A's home
                // x is 47 and B's is 167, dragging A over B gives B 47 and A 167.
                if(mGuanka.guanka==2)
                {
                    Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit2D[] hits = Physics2D.RaycastAll(UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    RrorganizePen overPen = null;
                    if(hits!=null)
                    {
                        for(int i=0;i<hits.Length;i++)
                        {
                            GameObject go = hits[i].collider.gameObject;
                            var pen = go.GetComponent<RrorganizePen>();

                            // A swap happens once when the pointer reaches another piece, and
                            // again only after the pointer has left that piece.
                            if(null!= pen && pen != RrorganizePen.gSelect)
                            {
                                overPen = pen;
                                if(pen == lastSwapPen)
                                    continue;
                                playClickMove();
                                Vector3 temp = pen.mDefPo;
                                pen.setDegPos(RrorganizePen.gSelect.mDefPo);
                                pen.setToDegPos();
                                RrorganizePen.gSelect.setDegPos(temp);
                                lastSwapPen = pen;
                            }
                        }
                    }
                    // Records whichever other piece is under the pointer this frame, or null, so
                    // that moving off a piece lets the next contact with it swap again.
                    lastSwapPen = overPen;
                }
            }
        }

        // On release, a held piece is judged first, then a pending submit press; the per-gesture
        // state is cleared at the end in every case.
        if(Input.GetMouseButtonUp(0))
        {
            if(null!= RrorganizePen.gSelect)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if(hits!=null)
                {
                    bool isPass = false;
                    var isboxok = false;
                    for(int i=0;i<hits.Length;i++)
                    {
                        GameObject go = hits[i].collider.gameObject;
                        var pen = go.GetComponent<RrorganizePen>();

                        // Only a box counts whose mScale equals the dragged piece's. Boxes are
                        // created with 1 as setData's second argument, and the choices with 0.6,
                        // 0.8, 1 and 1.2.
                        if(null!= pen && pen.mType == "box" && RrorganizePen.gSelect.mScale == pen.mScale)
                        {
                            // A matching box that is already shown still counts as a hit on a box
                            // (isboxok) but not as a pass.
                            if(!pen.MIsShow)
                            {
                                GlobalParam.AddQuesCorrect();
                                playOk();
                                isPass = true;
                                pen.ShowPen(RrorganizePen.gSelect.mPenID);
                                mSpine.PlaySuc(true);
                                // Blocks further input until the next question or level has been
                                // built.
                                inPass = true;
                                StartCoroutine(TDelayContinue());
                            }
                            isboxok = true;
                            break;
                        }
                    }

                    // On a pass the box now shows the pen through ShowPen with the dropped id, so
                    // the dragged copy is destroyed.
                    if(isPass)
                    {
                        Destroy(RrorganizePen.gSelect.gameObject);
                    }
                    else
                    {
                        // Errors are counted here only in level 1; in level 2, releasing a piece
                        // is just a rearrangement, and mistakes are counted only on submit.
                        if(mGuanka.guanka==1)
                        {
                            GlobalParam.AddQuesError();
                            mSpine.PlayErr();
                            playfial();
                        }
                        // Missing every matching box picks one of two tips at random (an even draw
                        // chooses "-3-3-3"); landing on a matching box that is already shown
                        // always plays "-3-3-2".
                        if(!isboxok && mGuanka.guanka == 1)
                        {
                            var _tips = "game-tips2-3-3-2";
                            if(Common.GetRandValue(1,10) %2 == 0)
                                _tips = "game-tips2-3-3-3";
                            // Starting by name lets StopCoroutine with the same name cancel a tip
                            // that is still pending before the new one starts.
                            StopCoroutine("TTErrDelayContinue");
                            StartCoroutine("TTErrDelayContinue", _tips);
                        }
                        else if(mGuanka.guanka == 1)
                        {
                            StopCoroutine("TTErrDelayContinue");
                            StartCoroutine("TTErrDelayContinue", "game-tips2-3-3-2");
                        }
                        // Any failed drop sends the piece back through setDefPos, which in level 2
                        // uses the home it may have been given by a swap.
                        RrorganizePen.gSelect.setDefPos();
                    }
                }
                else
                {
                    playfial();
                    RrorganizePen.gSelect.setDefPos();
                }
            }

            if(isdownSub)
            {
                // checkSort compares the pieces' current x positions with the recorded slots, so
                // it sees the order left by swaps and drops.
                if(checkSort())
                {
                    GlobalParam.AddQuesCorrect();
                    // The star effect is built once, on the first correct submit, as a child of
                    // the button, and reused on later correct submits.
                    if(null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayOnly("正确按钮喷发星星");
                    // Blocks input while TCatchGoods moves the pieces and the next sort or level
                    // is prepared.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    mSound.PlayShort("select0");
                    mSpine.PlayJump();
                    StartCoroutine(TCatchGoods());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    var _tips = "game-tips2-3-3-10";
                    // Question 0 uses one hint and question 1 another, matching their different
                    // target orders in checkSort.
                    if(mGuanka.queIndex!=0)
                    _tips = "game-tips2-3-3-16";
                    mSpine.PlayErr();
                    StopCoroutine("TTErrDelayContinue");
                    StartCoroutine("TTErrDelayContinue", _tips);
                    mSound.PlayShort("button_up");
                    // Restores the up sprite so the button can be pressed again after a wrong
                    // answer.
                    submit.sprite = ResManager.GetSprite("reorganizepen_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
                }
            }
            isdownSub = false;
            RrorganizePen.gSelect = null;
            lastSwapPen = null;
        }
    }
	
    /// <summary>
    /// Home positions of the level-2 slots, left to right in creation order; checkSort and
    /// TCatchGoods walk them by index.
    /// </summary>
    List<Vector3> sortPoss  = new List<Vector3>();
    /// <summary>
    /// Level-2 pieces in creation order; a piece is found for a slot by its x position, not by its
    /// index here.
    /// </summary>
    List<RrorganizePen> pens = new List<RrorganizePen>();
    
    /// <summary>
    /// Waits briefly, then restarts TPlayTalkTips by name with this tip and a 4-second hold.
    /// </summary>
    IEnumerator TTErrDelayContinue(string errstr)
    {
        yield return new WaitForSeconds(0.01f);
        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData(errstr, 4f, false));
    }

    /// <summary>
    /// 播放语音提示
    /// </summary>
    IEnumerator TPlayTalkTips(TipsData tipsdata)
    {
        // Plays the named clip plus the suffix from ApkInfo.GetTipsLastName, waits playTime, then
        // returns the character to idle. A tip stopped by name before this wait ends never reaches
        // PlayIdle.
        if(tipsdata.isReplay)
            mSpine.PlayTalk();
        mSound.PlayTip("reorganizepen_sound", tipsdata.tipesName + ApkInfo.GetTipsLastName(), 1f, tipsdata.isReplay);
        yield return new WaitForSeconds(tipsdata.playTime);
        mSpine.PlayIdle();
    }
    void PlayGame1PassDesc()
    {
        var _tips = "game-tips2-3-3-7";
        // Picks one of three pass tips. For example, a draw of 3 gives index 0 ("-3-3-6", 3 s), 4
        // gives 1 ("-3-3-5", 4 s), and 5 gives 2, which keeps the default "-3-3-7" for 2.7 s.
        int index = Common.GetRandValue(1,10)%3;
        float _time = 2.7f;
        if(index == 0)
        {
            _tips = "game-tips2-3-3-6";
            _time = 3f;
        }   
        else if(index == 1)
        {
            _time = 4f;
            _tips = "game-tips2-3-3-5";
        }

        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData(_tips, _time, false));
    }
    void PlayGame2PassDesc()
    {
        mSpine.PlayTalk();
        var _tips = "game-tips2-3-3-13";
        float _time = 2.5f;
        // Same three-way pick as PlayGame1PassDesc, with the level-2 tips and their own hold
        // times.
        int index = Common.GetRandValue(1,10)%3;
        if(index == 0)
        {
            _time = 3.6f;
            _tips = "game-tips2-3-3-14";
        }   
        else if(index == 1)
        {
            _time = 4f;
            _tips = "game-tips2-3-3-12";
        }   

        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData(_tips, _time, false));
    }
	/// <summary>
	/// Progress record for one run: guanka is the current level, guanka_last the final level (2,
	/// set in the constructor), queIndex the question within the level, and loseIndex the 1-based
	/// level-1 slot that starts empty. Set stores the level and resets queIndex to 0; its switch
	/// cases are empty.
	/// </summary>
	public class Guanka
    {
        public Guanka()
        {
            guanka_last = 2;
        }
        public int guanka{ get; set; }
        public int guanka_last{ get; set; }
        public int loseIndex{ get; set; }
        public int queIndex{ get; set; }
        public void Set(int _guanka)
        {
            guanka = _guanka;
            queIndex = 0;
            switch(_guanka)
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
    }
    //检验是否排序正确
    bool checkSort()
    {
        // For each slot in sortPoss order, takes the first piece whose rounded local x lies within
        // 20 units of the slot's x, appends its mPenID, and compares the string with "1234" on
        // question 0 or "4321" on question 1. For example, slots at x 47, 167, 287 and 407 holding
        // ids 1, 2, 3 and 4 give "1234" and pass question 0. A slot with no piece near it shortens
        // the string, so the check fails.
        bool isok = false;
        string goodresult = "4321";
        List<RrorganizePen> _list = new List<RrorganizePen>();
        if(mGuanka.queIndex == 0)
            goodresult = "1234";
        for(int i =0; i< sortPoss.Count;i++)
        {
            float tempx = sortPoss[i].x;
            for(int j=0; j< pens.Count; j++)
            {
                if(Mathf.Abs(Mathf.RoundToInt(pens[j].transform.localPosition.x) - (int)tempx) < 20)
                {
                    _list.Add(pens[j]);
                    break;
                }
            }
        }
        string _result = string.Empty;
        for(int i=0; i<_list.Count;i++)
        {
            _result = _result + string.Empty + _list[i].mPenID;
        }
        if(goodresult == _result)
        {
            isok = true;
        }
        return isok;
    }

    /// <summary>
    /// Advances the level at once, then waits 5 s so the pass tip can play. Past guanka_last it
    /// adds a star and opens the game-over panel with reGame as its callback; otherwise it builds
    /// the new level. inPass stays true until that builder clears it.
    /// </summary>
    IEnumerator TNextGame()
    {
        inPass = true;
        mGuanka.guanka ++;
        yield return new WaitForSeconds(5);
        if(mGuanka.guanka > mGuanka.guanka_last)
        {   
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            yield break;
        }
        setGameData(mGuanka.guanka, true);
    }
    GameObject game1bgGo{ get; set; }
    GameObject penGo{ get; set; }
    /// <summary>
    /// Created only in TCreateGame1 and kept for the whole run, so level 2 and replays rely on
    /// level 1 having built it first.
    /// </summary>
    RPSpine mSpine{ get; set; }
    /// <summary>
    /// Builds level 1: a background that slides in, the character, a row of 11 box slots with one
    /// left empty, and four draggable choices of different scales.
    /// </summary>
    IEnumerator TCreateGame1()
    {
        if(null != game1bgGo)
            Destroy(game1bgGo);
        game1bgGo = UguiMaker.newGameObject("game1bgGo", transform);

        // Keeps the character above the background that has just been created.
        if(null != mSpine)
            mSpine.transform.SetAsLastSibling();
        var penboxbg = UguiMaker.newRawImage("penboxbg", game1bgGo.transform, "reorganizepen_texture", "penbox");
        penboxbg.transform.localPosition = new Vector3(-46, 151,0);
        var pape = UguiMaker.newRawImage("pape", game1bgGo.transform, "reorganizepen_texture", "pape");
        pape.transform.localPosition = new Vector3(0,-243,0);
        
        mSound.PlayShort("reorganizepen_sound", "houth_move");
        
        var startPos = new Vector3(0, 823,0);
        var endPos = new Vector3(0, 0, 0);
        // Slides the scene from y 823 to 0 in steps of 0.05 with a 0.01 s wait each, then snaps to
        // the exact end, since float steps need not land on 1.
        for(float i=0; i<1; i+= 0.05f)
        {
            game1bgGo.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        game1bgGo.transform.localPosition = endPos;
        var light =UguiMaker.newRawImage("light", game1bgGo.transform, "reorganizepen_texture", "light");
        // Puts the image's right edge at half of Common.gWidth, so it sits against the right side
        // of a gWidth-wide area.
        light.transform.localPosition = new Vector3(Common.gWidth * 0.5f - light.rectTransform.sizeDelta.x * 0.5f, -200);
        
        yield return new WaitForSeconds(0.5f);

        if(null == mSpine)
        {
            Debug.Log("new mSpine");
            mSpine = ResManager.GetPrefab("reorganizepen_prefab", "kbaby").AddComponent<RPSpine>();
            UguiMaker.InitGameObj(mSpine.gameObject, transform, "kbaby", new Vector3(-465, -370,0), Vector3.one * 0.5f);
            mSpine.SetSpineName();
        }
        yield return new WaitForSeconds(0.05f);
        mSound.PlayShort("select0");

        mSpine.PlayJump();
        yield return new WaitForSeconds(1f);

        // All pieces of a question live under penGo, so destroying it clears the previous question
        // in one call.
        if(null != penGo)
            Destroy(penGo);
        penGo = UguiMaker.newGameObject("penGo", this.transform);
        startPos = new Vector3(-468, 118, 0);

        yield return new WaitForSeconds(0.5f);
        // Question 0 uses piece type 1 and question 1 uses type 2.
        var penType = mGuanka.queIndex + 1;
        // The box whose 1-based number equals loseIndex is created with isshow false; that is the
        // slot a choice must fill.
        mGuanka.loseIndex = Common.GetRandValue(1,11);
        mSound.PlayShort("select0");
        for(int i=0; i<11;i++)
        {
            bool isshow = true;
            int index = i + 1;            
            if(index == mGuanka.loseIndex)
            {
                isshow = false;
            }
            var penname = "pen_" + index + "_1";
            var pen = UguiMaker.newGameObject("pen_" + index, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(penType, 1, index,"box", isshow, "pen");
            // Boxes are spaced 98.5 apart from x -468, so the eleventh is at -468 + 10 × 98.5 =
            // 517.
            Vector3 pos = startPos + new Vector3(i * 98.5f, 0, 0);
            pen.setPos(pos);
            yield return new WaitForSeconds(0.01f);
        }
        
        yield return new WaitForSeconds(1f);
        mSound.PlayShort("select0");
        List<float> scales = new List<float>();
        scales.Add(0.6f);
        scales.Add(0.8f);
        scales.Add(1f);
        scales.Add(1.2f);
        scales = Common.BreakRank<float>(scales);

        List<int> penIds = new List<int>();
        penIds.Add(1);
        penIds.Add(2);
        penIds.Add(3);
        penIds.Add(4);
        penIds.Add(5);
        penIds.Add(6);
        penIds.Add(7);
        penIds.Add(8);
        penIds.Add(9);
        penIds.Add(10);
        penIds.Add(11);
        penIds.Add(12);
        penIds.Add(13);
        penIds.Add(14);
        // Only the first four reordered ids are used, one for each scale value, placed at x -188,
        // -68, 52 and 172.
        penIds = Common.BreakRank<int>(penIds);
        
        startPos = new Vector3(-188, -254,0);
        for(int i=0; i<scales.Count;i++)
        {
            var penname = "pen_" + penIds[i] + "_1";
            var pen = UguiMaker.newGameObject("choose_" + i, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(penType, scales[i], penIds[i],"choose", true, "pen");
            Vector3 pos = startPos + new Vector3(i * 120, 0, 0);   
            pen.setPos(pos);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        inPass = false;
		// Registers this tip with the title bar so it can be replayed, then plays it once now that
		// input is open.
		TopTitleCtl.instance.mSoundTipData.SetData(playGame1Tips);
        playGame1Tips();
    }
    void playGame1Tips()
    {
        // Replays requested during a transition are ignored.
        if(inPass)
            return;
        mSpine.PlayTalk();
        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData("game-tips2-3-3-1", 8.5f, false));
    }

    void CloseGame1()
    {
        if(null != game1bgGo)
                Destroy(game1bgGo);
        game1bgGo = null;
        if(null!= penGo)
            Destroy(penGo);
        penGo = null;
    }

    /// <summary>
    /// Plays a pass tip, then goes to the second level-1 question, or to the next level once
    /// queIndex is already 1.
    /// </summary>
    IEnumerator TDelayContinue()
    {
        yield return new WaitForSeconds(0.01f);
        PlayGame1PassDesc();
        
        if(mGuanka.queIndex>=1)
        {
            StartCoroutine(TNextGame());
        }
        else
        {
            StartCoroutine(TNextQues());
        }
    }


    /// <summary>
    /// Builds the second level-1 question on the existing background: it advances queIndex, waits 5
    /// s for the pass tip, and rebuilds the boxes and choices with the same layout as TCreateGame1.
    /// </summary>
    IEnumerator TNextQues()
    {
		inPass = true;
	    mGuanka.queIndex ++;
        yield return new WaitForSeconds(5);
		if(null!= penGo)
        Destroy(penGo);
        penGo = UguiMaker.newGameObject("penGo", this.transform);
        Vector3 startPos = new Vector3(-468, 118, 0);

        yield return new WaitForSeconds(0.5f);
        var penType = mGuanka.queIndex + 1;
        mGuanka.loseIndex = Common.GetRandValue(1,11);
        mSound.PlayShort("select0");
        for(int i=0; i<11;i++)
        {
            bool isshow = true;
            int index = i + 1;            
            if(index == mGuanka.loseIndex)
            {
                isshow = false;
            }
            var penname = "pen_" + index + "_1";
            var pen = UguiMaker.newGameObject("pen_" + index, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(penType, 1, index,"box", isshow, "pen");
            Vector3 pos = startPos + new Vector3(i * 98.5f, 0, 0);
            pen.setPos(pos);
            yield return new WaitForSeconds(0.01f);
        }
        
        yield return new WaitForSeconds(1f);
        mSound.PlayShort("select0");
        List<float> scales = new List<float>();
        scales.Add(0.6f);
        scales.Add(0.8f);
        scales.Add(1f);
        scales.Add(1.2f);
        scales = Common.BreakRank<float>(scales);

        List<int> penIds = new List<int>();
        penIds.Add(1);
        penIds.Add(2);
        penIds.Add(3);
        penIds.Add(4);
        penIds.Add(5);
        penIds.Add(6);
        penIds.Add(7);
        penIds.Add(8);
        penIds.Add(9);
        penIds.Add(10);
        penIds.Add(11);
        penIds.Add(12);
        penIds.Add(13);
        penIds.Add(14);
        penIds = Common.BreakRank<int>(penIds);
        
        startPos = new Vector3(-188, -254,0);
        for(int i=0; i<scales.Count;i++)
        {
            var penname = "pen_" + penIds[i] + "_1";
            var pen = UguiMaker.newGameObject("choose_" + i, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(penType, scales[i], penIds[i],"choose", true, "pen");
            Vector3 pos = startPos + new Vector3(i * 120, 0, 0);
            
            pen.setPos(pos);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        inPass = false;
		TopTitleCtl.instance.mSoundTipData.SetData(playGame1QueTips);
        playGame1QueTips();
    }
    void playGame1QueTips()
    {
        if(inPass)
            return;
        mSpine.PlayTalk();
        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData("game-tips2-3-3-8", 4.5f, false));
    }

    GameObject game2bgGo{ get; set; }
    RawImage penBox2{ get; set; }
    IEnumerator TCreateGame2()
    {
        // Level 1's background and pieces are removed before the level-2 scene is built.
        CloseGame1();
        if(null != game2bgGo)
            Destroy(game2bgGo);
        game2bgGo = UguiMaker.newGameObject("game2bgGo", transform);

        if(null != mSpine)
            mSpine.transform.SetAsLastSibling();
        var xiangpi = UguiMaker.newRawImage("xiangpi", game2bgGo.transform, "reorganizepen_texture", "xiangpi");
        xiangpi.transform.localPosition = new Vector3(0,-366,0);
        // Hidden while the scene slides in and enabled once it has arrived.
        xiangpi.enabled = false;
        var pape = UguiMaker.newRawImage("pape", game2bgGo.transform, "reorganizepen_texture", "pape_2");
        // Puts the image's left edge at -gWidth/2, the mirror of the right-aligned light.
        pape.transform.localPosition = new Vector3(Common.gWidth * -0.5f + pape.rectTransform.sizeDelta.x * 0.5f,0,0);
        var book = UguiMaker.newRawImage("book", game2bgGo.transform, "reorganizepen_texture", "book");
        book.transform.localPosition = new Vector3(180,30,0);
        penBox2 = UguiMaker.newRawImage("penBox", game2bgGo.transform, "reorganizepen_texture", "penBox_2_open");
        penBox2.transform.localPosition = new Vector3(-365,15,0);
        
        mSound.PlayShort("reorganizepen_sound", "houth_move");
        
        var startPos = new Vector3(0, 823,0);
        var endPos = new Vector3(0, 0, 0);
        for(float i=0; i<1; i+= 0.05f)
        {
            game2bgGo.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        game2bgGo.transform.localPosition = endPos;
        xiangpi.enabled = true;
        var light =UguiMaker.newRawImage("light", game2bgGo.transform, "reorganizepen_texture", "light");
        light.transform.localPosition = new Vector3(Common.gWidth * 0.5f - light.rectTransform.sizeDelta.x * 0.5f, -200);
        mSound.PlayShort("select0");
        mSpine.PlayJump();
        // A fresh container for the level-2 pieces; the previous one has already been destroyed by
        // CloseGame1.
        penGo = UguiMaker.newGameObject("penGo", this.transform);
        startPos = new Vector3(-468, 118, 0);
        yield return new WaitForSeconds(1f);
        mSound.PlayShort("select0");

        List<float> scales = new List<float>();
        scales.Add(0.6f);
        scales.Add(0.8f);
        scales.Add(1f);
        scales.Add(1.2f);
        scales = Common.BreakRank<float>(scales);
        
        var stempList = new List<int>();
        stempList.Add(1);
        stempList.Add(2);
        stempList.Add(3);
        stempList.Add(4);
        // Six fixed starting orders of ids 1 to 4. None is 1234 or 4321, so a question never
        // starts solved. Common.BreakRank decides which one comes first and is used.
        List<List<int>> penIds = new List<List<int>>();
        penIds.Add(new List<int>(){1,2,4,3});
        penIds.Add(new List<int>(){2,1,4,3});
        penIds.Add(new List<int>(){3,4,1,2});
        penIds.Add(new List<int>(){4,3,1,2});
        penIds.Add(new List<int>(){3,2,1,4});
        penIds.Add(new List<int>(){2,3,1,4});
        List<int> ids = Common.BreakRank<List<int>>(penIds)[0];
        startPos = new Vector3(47,61,0);
        sortPoss.Clear();
        pens.Clear();
        // Places the four pieces at x 47, 167, 287 and 407 and records the same positions as the
        // slots in sortPoss, keeping pens in the same creation order.
        for(int i=0; i<scales.Count;i++)
        {
            var penname = "pence_" + ids[i] + "_1";
            var pen = UguiMaker.newGameObject("choose_" + i, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(1, 1, ids[i],"choose", true, "pence");
            Vector3 pos = startPos + new Vector3 (i * 120, 0, 0);   
            pen.setPos(pos);
            sortPoss.Add(pos);
            pens.Add(pen);
            yield return new WaitForSeconds(0.01f);
        }
        // Shows or re-enables the submit button, since closeSub hid it at the start of the level.
        showSubmit();
        yield return new WaitForSeconds(0.5f);
        inPass = false;
        // Targets that TCatchGoods moves the pieces to, indexed by slot; it needs one entry for
        // each entry in sortPoss.
        endPoss = new List<Vector3>()
        {
            new Vector3(-342, 35,0),
            new Vector3(-295, 35,0),
            new Vector3(-238,35,0),
            new Vector3(-170,35,0),
        };

        TopTitleCtl.instance.mSoundTipData.SetData(playGame2Tips);
        playGame2Tips();
    }
    void playGame2Tips()
    {
        if(inPass)
            return;
        mSpine.PlayTalk();
        string _tips = "game-tips2-3-3-15";
        float _time = 8f;
        // Question 0 plays "-3-3-9" for 7.5 s; later questions play "-3-3-15" for 8 s.
        if(mGuanka.queIndex == 0)
        {
            _time = 7.5f;
            _tips = "game-tips2-3-3-9";
        }
        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData(_tips, _time, false));
    }
    void CloseGame2()
    {
        if(null != game2bgGo)
            Destroy(game2bgGo);
        game2bgGo = null;
        if(null != penGo)
            Destroy(penGo);
        penGo = null;
    }

    /// <summary>
    /// Builds the second level-2 question. It advances queIndex, waits 5 s for the pass tip, tears
    /// down the old scene and pieces through CloseGame2, and slides in a new background.
    /// </summary>
    IEnumerator TNextSort()
    {
        inPass = true;
	    mGuanka.queIndex ++;
        yield return new WaitForSeconds(5);
		CloseGame2();
        game2bgGo = UguiMaker.newGameObject("game2bgGo", transform);

        if(null != mSpine)
            mSpine.transform.SetAsLastSibling();
        var sortbg = UguiMaker.newRawImage("sortbg", game2bgGo.transform, "reorganizepen_texture", "sortbg");
        sortbg.transform.localPosition = new Vector3(0,-29,0);
        
        mSound.PlayShort("reorganizepen_sound", "houth_move");
        
        var startPos = new Vector3(0, 823,0);
        var endPos = new Vector3(0, 0, 0);
        for(float i=0; i<1; i+= 0.05f)
        {
            game2bgGo.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        game2bgGo.transform.localPosition = endPos;
        mSound.PlayShort("select0");
        mSpine.PlayJump();
        yield return new WaitForSeconds(1f);

        penGo = UguiMaker.newGameObject("penGo", this.transform);
        mSound.PlayShort("select0");

        List<float> scales = new List<float>();
        scales.Add(0.6f);
        scales.Add(0.8f);
        scales.Add(1f);
        scales.Add(1.2f);
        scales = Common.BreakRank<float>(scales);
        
        var stempList = new List<int>();
        stempList.Add(1);
        stempList.Add(2);
        stempList.Add(3);
        stempList.Add(4);
        List<List<int>> penIds = new List<List<int>>();
        penIds.Add(new List<int>(){1,2,4,3});
        penIds.Add(new List<int>(){2,1,4,3});
        penIds.Add(new List<int>(){3,4,1,2});
        penIds.Add(new List<int>(){4,3,1,2});
        penIds.Add(new List<int>(){3,2,1,4});
        penIds.Add(new List<int>(){2,3,1,4});
        var ids = Common.BreakRank<List<int>>(penIds)[0];
        // The second set of slots sits at x 270, 360, 450 and 540, spaced 90 apart, still well
        // over checkSort's 20-unit tolerance.
        startPos = new Vector3(270, 19, 0);
        sortPoss.Clear();
        pens.Clear();
        for(int i=0; i<scales.Count;i++)
        {
            var penname = "pence_" + ids[i] + "_1";
            var pen = UguiMaker.newGameObject("choose_" + i, penGo.transform).AddComponent<RrorganizePen>();
            pen.setData(1, 1, ids[i],"choose", true, "lazhu");
            Vector3 pos = startPos + new Vector3(i * 90, 0, 0);
            pen.setPos(pos);
            sortPoss.Add(pos);
            pens.Add(pen);
            yield return new WaitForSeconds(0.01f);
        }
        showSubmit();

        yield return new WaitForSeconds(0.5f);
        // One target for each slot, used by TCatchGoods for this question.
        endPoss = new List<Vector3>()
        {
            new Vector3(-316,167,0),
            new Vector3(-220,95,0),
            new Vector3(-117,85,0),
            new Vector3(-46,135,0),
        };
        inPass = false;
        TopTitleCtl.instance.mSoundTipData.SetData(playGame2queTips);
        playGame2queTips();
    }

    /// <summary>
    /// Used as the replay tip for the second level-2 question; it always plays "-3-3-15" for 8 s.
    /// </summary>
    void playGame2queTips()
    {
        if(inPass)
            return;
        mSpine.PlayTalk();
        string _tips = "game-tips2-3-3-15";
        StopCoroutine("TPlayTalkTips");
        StartCoroutine("TPlayTalkTips", new TipsData(_tips, 8f, false));
    }

    Image submit{ get; set; }
    ParticleSystem mOKBtn_Effect{ get; set; }
    /// <summary>
    /// The button is built once. Update recognizes it by the GameObject name "submit", and the
    /// 100×100 BoxCollider2D lets the raycasts hit it. Later calls restore the up sprite, bring it
    /// to the front and re-enable it.
    /// </summary>
    void showSubmit(Image mirr_up = null)
    {
        if(null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "reorganizepen_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
            var box2d = submit.gameObject.AddComponent<BoxCollider2D>();
            box2d.size = new Vector2(100,100);
            submit.transform.localPosition = new Vector3(564, -334, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            submit.sprite = ResManager.GetSprite("reorganizepen_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
            submit.transform.SetAsLastSibling();
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Called from setGameData at every level start, so the button stays hidden in level 1 until a
    /// level-2 builder calls showSubmit.
    /// </summary>
    void closeSub()
    {
        // The Image and its collider are disabled, so "submit" cannot be hit by raycasts.
        if(null != submit)
        {
            submit.enabled = false;
            submit.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    void playClickDown()
    {
        mSound.PlayShort("button_down");
    }
    void playClickMove()
    {
        mSound.PlayShort("button_move");
    }
    void playClickUp()
    {
        mSound.PlayShort("button_up");
    }
    void playOk()
    {
        mSound.PlayShort("按钮点击正确");
    }
    void playfial()
    {
        mSound.PlayShort("按钮点击错误");
    }

    /// <summary>
    /// Sets the level (queIndex returns to 0), hides the submit button and removes any level-2
    /// scene. Level 1 then resets the title bar and level 2 adds a star before building.
    /// </summary>
    void setGameData(int guanka, bool isNext = false)
    {
        mGuanka.Set(guanka);
        closeSub();
        CloseGame2();
        
        if(guanka == 1)
        {
            TopTitleCtl.instance.Reset();
            StartCoroutine(TCreateGame1());
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            StartCoroutine(TCreateGame2());
        }
    }
    List<Vector3> endPoss{ get; set; }
    /// <summary>
    /// Walks the slots left to right, finds the piece standing at each one (within 20 units of x),
    /// and moves it to the matching endPoss entry in steps of 0.05. On question 1 it also plays a
    /// sound and calls showDizhuo and madeFire on each piece.
    /// </summary>
    IEnumerator TCatchGoods()
    {
        inPass = true;
        for(int i=0;i<sortPoss.Count;i++)
        {
            float xNum = sortPoss[i].x;

            for(int j=0; j<pens.Count; j++)
            {
                var _pen = pens[j];
                if(Mathf.Abs(Mathf.RoundToInt(_pen.transform.localPosition.x) - (int)xNum) < 20 )
                {
                    //找到与位置匹配的了
                    var startPos = _pen.transform.localPosition;
                    var endPos = endPoss[i];

                    playClickMove();
                    for(float z = 0; z<1; z+= 0.05f)
                    {
                        _pen.transform.localPosition = Vector3.Lerp(startPos, endPos, z);
                        yield return new WaitForSeconds(0.01f);
                    }
                    
                    _pen.transform.localPosition = endPos;
                    if(mGuanka.queIndex >= 1)
                    {
                        yield return new WaitForSeconds(0.3f);
                        mSound.PlayShort("reorganizepen_sound", "lazhu_light");
                        _pen.showDizhuo();
                        _pen.madeFire();
                        yield return new WaitForSeconds(0.2f);
                    }
                    break;
                }
            }
        }
        // After the first sort, it shows the closed box texture and removes the pieces after 1 s;
        // the second sort leaves them until the scene is torn down.
        if(mGuanka.queIndex == 0)
        {
            yield return new WaitForSeconds(1f);
            mSound.PlayShort("reorganizepen_sound", "window_close");
            penBox2.texture = ResManager.GetTexture("reorganizepen_texture", "penBox_2_close", LoadResourcesEnum.Ab);
            if(null != penGo)
                Destroy(penGo);
        }
        PlayGame2PassDesc();
        
        // Goes to the second sort after question 0, or to the next level once queIndex is already
        // 1.
        if(mGuanka.queIndex>=1)
        {
            StartCoroutine(TNextGame());
        }
        else
        {
            StartCoroutine(TNextSort());
        }
    }
    /// <summary>
    /// Bundles a tip's clip name, how long TPlayTalkTips holds before returning to idle, and
    /// whether to start the talk animation. StartCoroutine by name passes a single argument, so the
    /// three values travel together in one object.
    /// </summary>
    public class TipsData
    {
        public TipsData(string _tipesName, float _playTime, bool _isReplay)
        {
            tipesName = _tipesName;
            playTime = _playTime;
            isReplay = _isReplay;
        }
        public string tipesName{ get; set; }
        public float playTime{ get; set; }
        public bool isReplay{ get; set; }
    }
}
