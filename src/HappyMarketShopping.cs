/*
 * Runs a three-stage shopping minigame on a UI canvas: a character walks in and the player taps
 * one of two packs, then drags menu foods into that pack, then pays for them with notes and
 * returns the notes to a drawer. Start builds the doors and background, TInit starts level 1, and
 * each stage is driven by a coroutine that animates, builds that stage's objects and then clears
 * inPass so Update accepts input again. Update does all the press, drag and release handling,
 * using the static gSelect fields of shoppingFood and ShoppingMoney as the shared drag state. The
 * stages hand off through fields: currPack and foodIds go from the market stage to checkout,
 * answerNum holds the price total, and the container objects are destroyed by closePart1,
 * closePart2 and closePay so they are rebuilt on the next level. TRoleGoOut ends a level and
 * TNextGame either replays the sequence or shows the game-over panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class HappyMarketShopping : MonoBehaviour {

    /// <summary>
    /// Level counter: setGameData stores the current level here, and TNextGame increments it and
    /// compares it with guanka_last.
    /// </summary>
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Static handle to the running instance, assigned in TInit, so it is still null for the first
    /// 0.5 s after the scene starts.
    /// </summary>
    public static HappyMarketShopping mTransform { get; set; }
	/// <summary>
	/// Added to the pointer position while dragging; because it is zero, the dragged item's
	/// anchored position follows the pointer exactly.
	/// </summary>
	Vector3 temp_select_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Looked up by note value when a tips note is picked up; when there is no entry, a new note is
    /// built instead of reusing one.
    /// </summary>
    Dictionary<string, ShoppingMoney> drogMoneydic = new Dictionary<string, ShoppingMoney>();
    /// <summary>
    /// The two packs built in TroleIn; TShowPackDemo and stopPlayPack index into it as packs[0] and
    /// packs[1].
    /// </summary>
    List<ShoppingPack> packs = new List<ShoppingPack>();
    /// <summary>
    /// The three menu items shown on the left in the market stage; checkFit searches this list to
    /// decide whether a dropped food is accepted.
    /// </summary>
    List<shoppingFood> tipsFoods = new List<shoppingFood>();
    RawImage bg { get; set; }
	/// <summary>
	/// Input lock: while it is true, Update returns at once, so the coroutines set it during
	/// animations and stage changes and clear it when play may resume.
	/// </summary>
	bool inPass { get; set; }
	SoundManager mSound { get; set; }
	ParticleSystem mOKBtn_Effect { get; set; }
	void Awake () {
		// Added in Awake so the sound component exists before TInit plays the background music.
		mSound = gameObject.AddComponent<SoundManager>();
	}


    RawImage doorbg { get; set; }
    /// <summary>
    /// Parent of the character. Its sibling index relative to the door images decides whether the
    /// character is drawn in front of the doors or behind them.
    /// </summary>
    GameObject roleContain { get; set; }
    RawImage leftdoor { get; set; }
    RawImage rightdoor { get; set; }
	
	// Use this for initialization
	void Start () {

        // The objects are created in this order, so doorbg, roleContain, leftdoor, rightdoor and
        // bg take sibling indices 0 to 4. That places the character layer between the door
        // background and the doors.
        doorbg = UguiMaker.newRawImage("doorbg", transform, "shopping_texture", "doorbg");
        doorbg.transform.localPosition = new Vector3(-465, 74, 0);
        roleContain = UguiMaker.newGameObject("roleContain", transform);
        leftdoor = UguiMaker.newRawImage("leftdoor", transform, "shopping_texture", "door_left");
        leftdoor.transform.localPosition = new Vector3(-364, 133, 0);
        rightdoor = UguiMaker.newRawImage("rightdoor", transform, "shopping_texture", "door_right");
        rightdoor.transform.localPosition = new Vector3(-535, 103, 0);


        // The background is 2602 wide and offset 557 to the right so that TBgMove can slide it
        // 1114 to the left in the first stage.
        bg = UguiMaker.newRawImage("bg", transform, "shopping_texture", "bg_1", false);
        bg.transform.localPosition = new Vector3(557, 0);
        bg.rectTransform.sizeDelta = new Vector2(2602, 800);
		// Level setup is left to TInit, which waits 0.5 s before starting the game.
		StartCoroutine(TInit());
	}

    /// <summary>
    /// 用于复活游戏
    /// </summary>
    public void InitStart(bool isInit)
    {
        // Used to restart a level. It restores the first-stage background texture and size,
        // because goInMarket and TSetPayData swap both. isInit true starts again at level 1
        // (reGame); false replays mGuanka.guanka, which TNextGame has already advanced.
        bg.texture = ResManager.GetTexture("shopping_texture", "bg_1", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(557, 0);
        bg.rectTransform.sizeDelta = new Vector2(2602, 800);
        // Puts roleContain back at index 2 among the children, since TroleIn and TRoleGoOut move
        // it to other sibling positions.
        roleContain.transform.SetSiblingIndex(2);
        if (isInit)
        {
            begin(1);
        }
        else
        {
            begin(mGuanka.guanka);
        }
    }
    IEnumerator TInit () {
		yield return new WaitForSeconds (0.5f);
        mTransform = this;
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
        begin(1);
	}
    void reGame()
	{	
		// Passed as the callback to GameOverCtl. It removes the checkout objects left from the
		// last level before starting again at level 1.
		closePay ();
		InitStart(true);

	}

	//游戏开始
    void begin( int _guanka ) {
		setGameData (_guanka,true);
	}

	//更新
	void Update () {


		// Update handles input in three phases: pointer press picks what to act on, holding drags
		// the selection, and release judges where it landed. Nothing runs while inPass is set.
		if(inPass)
		{
			return;
		}
		//鼠标选中
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// RaycastAll with a zero direction returns every 2D collider under the pointer. The
			// hits are handled in returned order, and a break ends the loop after the first pack,
			// menu or draggable note that is handled.
			RaycastHit2D[] arr = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (arr != null) {
				for (int i = 0; i < arr.Length; i++) {
                    GameObject obj = arr[i].collider.gameObject;
                    ShoppingPack select_pack = obj.GetComponent<ShoppingPack>();
					// Only a pack that has not entered the food-collecting state reacts to a tap;
					// in the first stage, this tap is how the player picks the level's pack.
					if (null != select_pack &&( !select_pack.isGetFoods ) ) {
						playClickDown();
						//将可以选择的食物和钱都关闭
						stopPlayPack(select_pack);
						// Started by name so that stopMirr can stop it with StopCoroutine(string).
						StartCoroutine("TPlayMirr");
                        spine.setDic("c");
                        spine.playceWalk(select_pack.mIndex);
                        mSound.PlayShort("shopping_sound", "role_run", 1);
						StartCoroutine (TBgMove ());
						break;
					}

                    // The name is the one TBgMove gives the menu image. Tapping it removes the
                    // whole overlay and starts the market stage.
                    if( obj.name == "markmemu" )
					{
						playClickDown();
						stopScaleMemu();
						Destroy (memuGo);
						// Cleared so that TBgMove builds a fresh overlay on the next level.
						memuGo = null;
						StartCoroutine(goInMarket());
						break;
					}

                    //左边食物
					//选择食物
                    shoppingFood food =  obj.GetComponent<shoppingFood>();
					if (null != food ) {
						playClickMove();
						//将选中物体提到最顶上显示
                        food.transform.SetAsLastSibling();
                        // The static selection is what the hold and release branches below read.
                        shoppingFood.gSelect = food;
					}
					//选择那些钱
                    ShoppingMoney money = obj.GetComponent<ShoppingMoney>();
					if( null != money ){
                        //桌子或ui界面的钱才可以选择
                        if(money.mType == "desk" || money.mType == "tips")
                        {
                            playClickMove();
                            //如果是提示的钱，必须copy一份新的钱出来
                            if (money.mType == "tips")
                            {

                                string valueStr = money.mValue;
                                string gameObjName = "money_" + valueStr;
                                 Vector3 tempPosition  = money.transform.localPosition;
                                if (drogMoneydic.ContainsKey(valueStr))
                                {
                                    money = drogMoneydic[valueStr];
                                }
                                else
                                {
                                    GameObject moneyGo = UguiMaker.newGameObject(gameObjName, transform);
                                    money = moneyGo.AddComponent<ShoppingMoney>();
                                    money.setData(valueStr, false, "tips");
                                    money.transform.localScale = Vector3.one;
                                }

                                money.setPos(tempPosition);
                            }
                                


                            
                            // Moving the dragged item to the last sibling draws it above
                            // everything else under this transform.
                            money.transform.SetAsLastSibling();

                            ShoppingMoney.gSelect = money;
                            break;
                        }
					}
				}
			}
		}

		// While the button is held, any selected food or note follows the pointer, using the local
		// position computed for this transform.
		if (Input.GetMouseButton (0)) {
			if (null != shoppingFood.gSelect) {
                RectTransform rdt = shoppingFood.gSelect.GetComponent<RectTransform>();
                rdt.anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
			}
            if (null != ShoppingMoney.gSelect)
			{
                RectTransform rdt = ShoppingMoney.gSelect.GetComponent<RectTransform>();
                rdt.anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
			}
		}
	

		//鼠标松开
		if (Input.GetMouseButtonUp (0)) {
			//如果是食物
			if (null != shoppingFood.gSelect) {
				//射线判断
				bool isPass = false;

				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit2D[] arr = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if (arr != null) {
					for (int i = 0; i < arr.Length; i++)
					{
                        GameObject obj = arr[i].collider.gameObject;
                        ShoppingPack select_pack = obj.GetComponent<ShoppingPack>();
                        // A drop counts only on a pack in the collecting state, and only when the
                        // food id is one of the three menu items; checkFit also marks that menu
                        // entry.
                        if (null != select_pack && select_pack.isGetFoods && checkFit(shoppingFood.gSelect.mFoodId))
						{
                            GlobalParam.AddQuesCorrect();
							playOk();
                            ///设置对应的物体
                            bool isFin = select_pack.setFoods(shoppingFood.gSelect);
                            if (isFin)
                            {
                                inPass = true;
                                mSound.PlayTip("shopping_sound", "game-tips1-2-9-7"+ApkInfo.GetTipsLastName(), 1, false);
                                StartCoroutine(TSetPayData());
                            }
                            isPass = true;
							break;
						}
					}
                       
				}

				// Any other drop counts as an error and sends the food back to its default
				// position.
				if (!isPass) {
                    GlobalParam.AddQuesError();
					playfial();
					shoppingFood.gSelect.setDefPos ();
				}
			}
            // Cleared on every release, whether or not the drop was accepted.
            shoppingFood.gSelect = null;
            //如果是钱
            if (null != ShoppingMoney.gSelect )
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] arr = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                bool isFind = false;
                if (arr != null)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        GameObject obj = arr[i].collider.gameObject;
                        ShoppingMoney money = obj.GetComponent<ShoppingMoney>();
						// In the drawer stage, a note must land on the drawer note of the same
						// value. If the first drawer note hit has a different value, the search
						// ends with isFind still false.
						if (null != money && money.mType == "box")
						{
                            if(money.mValue == ShoppingMoney.gSelect.mValue)
                            {
                                string soundname = "06硬币落入抽屉声-01";
                                // Value "1" keeps the first clip; every other value uses the
                                // second clip.
                                if(ShoppingMoney.gSelect.mValue !="1")
                                {
                                    soundname = "05纸币入抽屉时候夹子夹住声-02";
                                }

                                mSound.PlayShort("shopping_sound", soundname, 1); 
                                isFind = true;
                                Destroy(ShoppingMoney.gSelect.gameObject);
                                // The dragged note is destroyed and the matching drawer slot is
                                // credited; checkMoney then tests whether this was the last note
                                // to return.
                                money.addMoney();
                                GlobalParam.AddQuesCorrect();
                                checkMoney();
                            }
                            break;

						}else if(obj == deskMoneyContainGo)
                        {
                            // This is the desk drop area built in TSetPayData. Any value is
                            // accepted here; addMoneyToDesk places the note and checks the running
                            // total.
                            string soundname = "06硬币落入抽屉声-01";
                            if (ShoppingMoney.gSelect.mValue != "1")
                            {
                                soundname = "05纸币入抽屉时候夹子夹住声-02";
                            }
                            mSound.PlayShort("shopping_sound", soundname, 1);
                            isFind = true;
                            // A true result means the desk total now equals answerNum. The tips
                            // panel is then removed and TShowPay moves on to the drawer stage.
                            if(addMoneyToDesk(ShoppingMoney.gSelect))
                            {
                                string mval = "game-tips1-2-9-5";
                                // One of two tip clips is chosen according to whether
                                // Common.GetRandValue(1, 10) returns an even number.
                                if (Common.GetRandValue(1, 10) % 2 == 0)
                                {
                                    mval = "game-tips1-2-9-6";
                                }
                                mSound.PlayTip("shopping_sound", mval + ApkInfo.GetTipsLastName(), 1, false);
                                inPass = true;
                                mSound.PlayShort("aa_animal_effect_sound", "羊yes");
                                Destroy(moneyTipsGo);
                                moneyTipsGo = null;
                                spine.PlaySuc();
                                StartCoroutine(TShowPay());
                            }
                            break;
                        }
                    }
                }
                // A drop on nothing valid: an error is counted and the note first returns to its
                // default position.
                if (!isFind)
				{
                    string soundname = "08硬币反回桌面-02";
                    if (ShoppingMoney.gSelect.mValue != "1")
                    {
                        soundname = "06纸币入抽屉放错反弹声-03";
                    }
                    mSound.PlayShort("shopping_sound", soundname, 1);
                    GlobalParam.AddQuesError();
					//错误音效
					ShoppingMoney.gSelect.setDefPos();

					// Tips copies and notes dragged off the desk are destroyed. Notes already
					// moved into moneyContainGo for the drawer stage keep their default position.
					if (ShoppingMoney.gSelect.mType == "tips" || ShoppingMoney.gSelect.transform.parent == deskMoneyContainGo.transform )
					{
						if (ShoppingMoney.gSelect.transform.parent == deskMoneyContainGo.transform)
						{
                            // Removing a desk note changes the total, so TDelayCheck checks the
                            // remaining notes again.
                            Destroy(ShoppingMoney.gSelect.gameObject);

                            //如果此时已经选择完了，就提交答案
                            StartCoroutine (TDelayCheck ());
						}else{
							
							//由于是tips产生的钱，不需要保存下来
							Destroy (ShoppingMoney.gSelect.gameObject);
						}
					}

				}
               
			}
            ShoppingMoney.gSelect = null;
		}

	
	}

	IEnumerator TDelayCheck()
	{
		// Input is locked while waiting. Unity applies Destroy at the end of the frame, and the
		// 0.1 s wait lets the removed note leave deskMoneyContainGo before the sum is taken.
		// Example: with answerNum 6 and notes 5, 1, 5 on the desk, dragging one 5 away leaves 6
		// and starts payment.
		inPass = true;
		yield return new WaitForSeconds(0.1f);
		if (checkChooseAnswer())
		{
			string mval = "game-tips1-2-9-5";
			if (Common.GetRandValue(1, 10) % 2 == 0)
			{
				mval = "game-tips1-2-9-6";
			}
			mSound.PlayTip("shopping_sound", mval + ApkInfo.GetTipsLastName(), 1, false);
			inPass = true;
			mSound.PlayShort("aa_animal_effect_sound", "羊yes");

			Destroy(moneyTipsGo);
			moneyTipsGo = null;
            spine.PlaySuc();
			StartCoroutine(TShowPay());
		}else{
			// The total still differs, so dragging is allowed again.
			inPass = false;
		}
	}

    //钱检测
    void checkMoney () {
		// The just-dropped note was destroyed this frame, but Unity applies Destroy at frame end,
		// so it still counts as a child. A count of 1 or less therefore means it was the last one.
		// Example with two notes: the first drop sees 2, the second sees 1 and ends the level.
		if( moneyContainGo.transform.childCount <= 1)
		{
            
            mSound.PlayTip("shopping_sound", "game-tips1-2-9-6" + ApkInfo.GetTipsLastName(), 1, false);
			mSound.PlayShort("aa_animal_effect_sound", "羊yes");
            spine.PlaySuc();
            StartCoroutine(TRoleGoOut());
        }
    }

    void finishBox()
    {
        mSound.PlayShort("shopping_sound", "window_close", 1);
        // Puts the drawer and its lid back in their resting positions before the scene slides
        // down.
        boxGo.transform.localPosition = new Vector3(0, 165, 0);
        boxtop.transform.localPosition = new Vector3(0, -260, 0);
    }
    // 角色出门
    IEnumerator TRoleGoOut()
    {
        inPass = true;
        
        // Level-ending sequence: close the drawer, slide the checkout view down (the reverse of
        // TShowPay), walk the character out and shrink it, slip it behind the doors, then close
        // the doors.
        yield return new WaitForSeconds(2.5f);
        finishBox();
        yield return new WaitForSeconds(2.5f);
        mSound.PlayShort("shopping_sound", "houth_move", 1);
        Vector3 enddeskPos = new Vector3(0, -271, 0);
        Vector3 startdexkPos = new Vector3(0, 165, 0);
        Vector3 endbgPos = new Vector2(-32, -243);
        Vector3 startbgPos = new Vector3 (-32, 219);

        Vector3 endSpinePos = new Vector2(-104, -256);
        Vector3 startSpinePos = new Vector3(-104, 219);
        Vector3 endtipsPos = Vector3.zero;
        Vector3 starttipsPos = new Vector3(0, 550);

        Vector3 enddeskfoodPos = Vector3.zero;
        Vector3 startdeskfoodPos = new Vector3(0, 462);

        // A step of 0.05 gives 20 steps, each waiting at least 0.01 s.
        for (float i = 0; i < 1; i += 0.05f)
		{
			bg.transform.localPosition = Vector3.Lerp(startbgPos , endbgPos ,i);
            desfoodkGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            deskMoneyContainGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            boxGo.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            desk.transform.localPosition = Vector3.Lerp(startdexkPos , enddeskPos, i );
			yield return new WaitForSeconds(0.01f);
		}
		// Each loop stops before i reaches 1, so the end positions are set explicitly after it.
		bg.transform.localPosition = endbgPos;
        boxGo.transform.localPosition = enddeskPos;
        desk.transform.localPosition = enddeskPos;
		endSpinePos = new Vector2(-500 , -13);
		startSpinePos = new Vector3(-104, -256);
		Vector3 endScale = Vector3.one * 0.4f;
		Vector3 startScale = Vector3.one * 0.8f;
        spine.setDic("b");
        spine.PlayWalk();
        // The desk foods are destroyed here, after sliding out of view, so that TSetPayData can
        // create a fresh group next level.
        Destroy(desfoodkGo);
        mSound.PlayShort("shopping_sound", "role_run", 1);
		// About 100 steps move the character from (-104,-256) to (-500,-13) while its scale
		// shrinks from 0.8 to 0.4.
		for (float i = 0; i < 1; i += 0.01f)
		{
			spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
			spine.transform.localScale = Vector3.Lerp(startScale, endScale, i);
			yield return new WaitForSeconds(0.01f);
		}
		spine.transform.localScale = endScale;
		spine.transform.localPosition = endSpinePos;
		startSpinePos = endSpinePos;
		endSpinePos = startSpinePos + new Vector3(300, 100, 0);
        // Index 1 puts roleContain below leftdoor and rightdoor, so the final move of +300, +100
        // takes the character behind the doors.
        roleContain.transform.SetSiblingIndex(1);
        for (float i = 0; i < 1; i += 0.02f) {
			spine.transform.localPosition = Vector3.Lerp(startSpinePos,endSpinePos,i);
            yield return new WaitForSeconds(0.01f);
		}
		spine.transform.localPosition = endSpinePos;

		//开门
		Vector3 endRightPos = new Vector3( -535 , 103, 0);
		Vector3 startRightPos = new Vector3(-684, 71, 0);
		Vector3 endLeftPos = new Vector3(-364, 133, 0);
		Vector3 startLeftPos = new Vector3(-221, 159, 0);
        mSound.PlayShort("shopping_sound", "01玻璃门开启声", 1);
        for (float i = 0; i < 1; i += 0.02f)
		{
			rightdoor.transform.localPosition = Vector3.Lerp(startRightPos, endRightPos, i);
			leftdoor.transform.localPosition = Vector3.Lerp(startLeftPos,endLeftPos, i);
			yield return new WaitForSeconds(0.01f);
		}
		rightdoor.transform.localPosition = endRightPos;
		leftdoor.transform.localPosition = endLeftPos;

		yield return new WaitForSeconds(1f);
		StartCoroutine(TNextGame());

	}

	//进入下一关
	IEnumerator TNextGame()
	{
		inPass = true;
		// The level advances first. Example: with guanka_last 2, finishing level 1 gives 2 and the
		// sequence replays; finishing level 2 gives 3, which adds a star and opens the game-over
		// panel with reGame as its callback.
		mGuanka.guanka ++;
		yield return new WaitForSeconds (0.5f);
        if (mGuanka.guanka > mGuanka.guanka_last){
            
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show (mGuanka.guanka_last,reGame);
            
		}else {
            
            closePay ();
            InitStart(false);
		}
	}


	//食物匹配
	bool checkFit( int _id )
	{
		// Returns true at the first menu item whose id matches and calls setState on it. If no
		// item matches, nothing changes and the result is false.
		bool isFit = false;
		for (int i = 0; i < tipsFoods.Count; i++)
		{
            int tid = tipsFoods[i].mFoodId;
			if (tid == _id) {
				isFit = true;
                tipsFoods[i].setState();
                break;
			}
		}
		return isFit;
	}


	//桌面金额判断
	bool checkChooseAnswer()
	{
		// Adds mValueNum over every note under deskMoneyContainGo and compares the sum with the
		// price total.
		bool isFind = false;
		float money_num=0f;
		for (int i = 0; i < deskMoneyContainGo.transform.childCount; i++)
		{
			ShoppingMoney money = deskMoneyContainGo.transform.GetChild (i).gameObject.GetComponent<ShoppingMoney>();
			money_num += money.mValueNum;
		}
		// The values are summed as floats, so the sum is compared with answerNum within 0.01
		// rather than for exact equality.
		if (Mathf.Abs(money_num - answerNum) < 0.01)
		{
            
			isFind = true;
		}

		return isFind;
	}


	//播放音效
	void playClickDown()
	{
		mSound.PlayShort ("button_down", 1);
	}
	void playClickMove()
	{
		mSound.PlayShort ("button_move", 1);
	}
	void playClickUp()
	{
		mSound.PlayShort ("button_up", 1);
	}
	void playOk(){
		mSound.PlayShort ("按钮点击正确", 1);
	}
	void playfial(){
		mSound.PlayShort ("按钮点击错误", 1);
	}

	void setGameData( int guanka , bool isNext = false){
		// Level 1 resets the title bar and each later level adds a star there; both then start the
		// entry animation.
		mGuanka.Set (guanka);
		if (guanka == 1) {
			TopTitleCtl.instance.Reset();
		}else{
			TopTitleCtl.instance.AddStar();
		}
		StartCoroutine (TroleIn());
	}

	void closePart1()
	{
		// The character is only hidden because checkout shows it again. The road pieces are
		// destroyed, and TroleIn rebuilds them on the next level.
		spine.gameObject.active = false;
		Destroy(passGo1);
        Destroy(passGo2);
	}
    GameObject passGo1 { get; set; }
    Image mirr1 { get; set; }
    GameObject passGo2 { get; set; }
    ShoppingSpine spine { get; set; }
    /// <summary>
    /// 初始进入角色
    /// </summary>
    /// <returns>The role in.</returns>
    IEnumerator TroleIn()
	{
		// Entry stage: build the road pieces if needed, spawn a new character, open the doors,
		// walk it in while it grows, then scale in two packs one at a time and start the pulse
		// hint.
		inPass = true;
		// Unity's == treats destroyed objects as null, so after closePart1 destroys passGo1, this
		// check rebuilds it.
		if (null == passGo1)
		{
			//背景
            passGo1 = UguiMaker.newGameObject("passGo1", transform);
            passGo1.transform.localPosition = new Vector3(523, 9, 0);
            Image passbg = UguiMaker.newImage("passbg", passGo1.transform, "shopping_sprite", "pass_road");

            mirr1 = UguiMaker.newImage("mirr", passGo1.transform, "shopping_sprite", "pass_mirr");
			mirr1.transform.localPosition = new Vector3(0, -28, 0);
		}

        // The previous level's character is destroyed so that only one instance exists under
        // roleContain.
        if( null != spine )
        {
            Destroy(spine.gameObject);
            spine = null;
        }
        spine = ResManager.GetPrefab("shopping_prefab", "sheep").AddComponent<ShoppingSpine>();
        // The new character starts far off to the side at x -4800 and is moved to the entry point
        // at -480 after 0.1 s.
        GameObject spineGo = UguiMaker.InitGameObj(spine.gameObject, roleContain.transform, "sheep", new Vector3(-4800, -60, 0));
        spine.setData("dog", 12);
        spine.SetSpineName();
        spine.PlayIdle();
		yield return new WaitForSeconds (0.1f);
		//宠物进入
		spine.transform.localPosition = new Vector3(-480, -60, 0);
		if (null == passGo2)
		{
			//背景
			passGo2 = UguiMaker.newGameObject("passGo2", transform);
            passGo2.transform.localPosition = new Vector3(523, -344, 0);
			//背景
			Image passbg2 = UguiMaker.newImage ("passbg", passGo2.transform,"shopping_sprite","pass_road");

		}
		// 右侧门
        Vector3 startRightPos = new Vector3(-535, 103, 0);
        Vector3 endRightPos = new Vector3(-684, 71, 0);
        // 左侧门
        Vector3 startLeftPos = new Vector3(-364, 133, 0);
        Vector3 endLeftPos = new Vector3(-221, 159, 0);
        mSound.PlayShort("shopping_sound", "01玻璃门开启声", 1);
        for (float i = 0; i < 1; i += 0.02f)
        {
            rightdoor.transform.localPosition = Vector3.Lerp(startRightPos, endRightPos, i);
            leftdoor.transform.localPosition = Vector3.Lerp(startLeftPos, endLeftPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        rightdoor.transform.localPosition = endRightPos;
        leftdoor.transform.localPosition = endLeftPos;

        // As the last sibling, the character is drawn above the doors and the packs while it walks
        // in.
        roleContain.transform.SetAsLastSibling();
        spine.PlayWalk();
        mSound.PlayShort("shopping_sound", "role_run", 1);

        //进入
        Vector3 startSpinePos = new Vector3(-480, -60, 0);
        Vector3 endSpinePos = new Vector3(-104, -256, 0);
        Vector3 startScale = Vector3.one * 0.5f;
        Vector3 endScale = Vector3.one * 0.8f;
        for (float i = 0; i < 1; i += 0.01f)
		{
			spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
			spine.transform.localScale = Vector3.Lerp(startScale, endScale, i);
			yield return new WaitForSeconds(0.01f);
		}
		spine.transform.localScale = endScale;
		spine.transform.localPosition = endSpinePos;
        spine.PlayIdle();

		packs.Clear();
		// Pack i goes at startPos + (516·i, -47·i): pack 0 at (-356,-200) and pack 1 at
		// (160,-247). Each is given index i+1.
		Vector3 startPos = new Vector3 (-356, -200);
		Vector3 startscale = Vector3.zero;
		Vector3 endscale = Vector3.one;
        for (int i = 0; i < 2; i++)
		{
            int index = i+1;
            
            mSound.PlayShort("素材出现通用音效");
            ShoppingPack pack = UguiMaker.newGameObject("pack_"+i, transform).AddComponent<ShoppingPack>();
            pack.setData(index, startPos + new Vector3(i * 516, i * -47, 0));
            for (float j = 0; j < 1; j += 0.05f)
			{
				pack.transform.localScale = Vector3.Lerp (startscale, endscale, j);
				yield return new WaitForSeconds (0.01f);
			}
			pack.transform.localScale = endscale;
			packs.Add (pack);
		}
		// Input opens only after both packs have appeared. The pulse hint is started by name so
		// that stopPlayPack can stop it.
		inPass = false;
        //介绍两个包裹的闪烁
		StartCoroutine("TShowPackDemo");
	}

	public void stopMirr()
	{
		// Ends the blinking and leaves the image visible, whatever state the blink loop was in.
		StopCoroutine("TPlayMirr");
		mirr1.enabled = true;
	}

	IEnumerator TPlayMirr()
	{
		// Loops forever, toggling visibility every 0.2 s; only stopMirr ends it.
		while (true) {
			mirr1.enabled = false;
			yield return new WaitForSeconds (0.2f);
			mirr1.enabled = true;
			yield return new WaitForSeconds (0.2f);
		}
	}

    IEnumerator TShowPackDemo()
    {
        Vector3 startscale = Vector3.one;
        Vector3 endscale = Vector3.one * 1.3f;
        // Every 2 s, each pack in turn scales up to 1.3 and back to 1, with 0.5 s between the two
        // packs, until stopPlayPack stops it.
        while (true)
		{
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < 2; i++)
			{
                ShoppingPack pack = packs[i];
                for (float j = 0; j < 1; j += 0.05f)
				{
					pack.transform.localScale = Vector3.Lerp (startscale, endscale, j);
					yield return new WaitForSeconds (0.01f);
				}
				pack.transform.localScale = endscale;
				for (float j = 0; j < 1; j += 0.05f)
				{
					pack.transform.localScale = Vector3.Lerp (endscale, startscale, j);
					yield return new WaitForSeconds (0.01f);
				}
				pack.transform.localScale = startscale;
				yield return new WaitForSeconds(0.5f);
			}
		}
    }
    ShoppingPack currPack { get; set; }
    /// <summary>
    /// 停止包裹闪烁，保留选中的包裹
    /// </summary>
    public void stopPlayPack(ShoppingPack _pack)
    {
        // The pulse may be stopped mid-scale, so both packs are reset to scale 1. The other pack
        // is destroyed, and the chosen one is hidden and kept in currPack until goInMarket shows
        // it again.
        StopCoroutine("TShowPackDemo");
        Vector3 startscale = Vector3.one;

        for (int i = 0; i < 2; i++)
        {
            ShoppingPack pack = packs[i];
            pack.transform.localScale = startscale;
            if (pack != _pack)
            {
                Destroy(pack.gameObject);
            }
            else {
                //选中的包裹先隐藏
                pack.gameObject.active = false;
                currPack = pack;
            }
        }

    }

    GameObject memuGo { get; set; }
    RawImage markMemu { get; set; }
    IEnumerator TBgMove()
	{
		// passGo2 is moved to the top of the drawing order first. The background and both road
		// pieces then slide left by the same distance.
		passGo2.transform.SetAsLastSibling ();
		// Example: the background goes from x 557 to 557 - 1114 = -557 over about 100 steps of
		// 0.01.
		float dis = 1114;
		Vector3 startbgPos = new Vector3(557, 0 , 0);
		Vector3 endbgPos = new Vector3(557 -dis, 0 , 0);

		Vector3 startPass1Pos = new Vector3(523, 9 , 0);
		Vector3 startPass2Pos = new Vector3(523, -344 , 0);

		Vector3 endPass1Pos = new Vector3(523 - dis, 9 , 0);
		Vector3 endPass2Pos = new Vector3(523 - dis, -344 , 0);

		for (float i = 0; i < 1; i+=0.01f) {
			bg.transform.localPosition = Vector3.Lerp (startbgPos, endbgPos,i);
			passGo1.transform.localPosition = Vector3.Lerp (startPass1Pos, endPass1Pos,i);
			passGo2.transform.localPosition = Vector3.Lerp (startPass2Pos, endPass2Pos,i);
			yield return new WaitForSeconds (0.01f);
		}

		bg.transform.localPosition = endbgPos;
		passGo1.transform.localPosition = endPass1Pos;
		passGo2.transform.localPosition = endPass2Pos;
		stopMirr();

		//出现菜单
		if (null == memuGo )
		{
			//背景
			memuGo = UguiMaker.newGameObject("memuGo", transform);
			Image blackbgs = memuGo.AddComponent<Image>();
            blackbgs.sprite = ResManager.GetSprite("public", "white");
			blackbgs.rectTransform.sizeDelta = new Vector2(1423, 800);
			Color tempBgColor = Color.black;
			tempBgColor.a = 0.6f;
			blackbgs.color = tempBgColor;
            // Update recognises a tap on the menu by this exact object name, and the image chosen
            // depends on ApkInfo.GetTipsLastName().
            markMemu = UguiMaker.newRawImage("markmemu", memuGo.transform, "shopping_texture", "markmemu"+ApkInfo.GetTipsLastName());

		}
		Vector3 startMemuPos = new Vector3(0, 500 , 0);
		Vector3 endMemuPos = new Vector3(0, 0, 0);
		for (float i = 0; i < 1; i+=0.1f) {

			markMemu.transform.localPosition = Vector3.Lerp (startMemuPos,endMemuPos,i);
			yield return new WaitForSeconds (0.01f);
		}
        // The 420×420 collider is added only after the slide-in, so the menu cannot be tapped
        // while it is still moving.
        BoxCollider2D box = markMemu.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(420, 420);
		markMemu.transform.localPosition = endMemuPos;
		// Started by name so that stopScaleMemu can stop it.
		StartCoroutine ("TScaleMemu");
		//提示音

        mSound.PlayTip("shopping_sound",  "game-tips1-2-9-8"+ApkInfo.GetTipsLastName(),  1,true);
    }
    //停止缩放
    void stopScaleMemu()
	{
		// Stops the menu pulse by name; it must run before the menu object is destroyed, because
		// TScaleMemu keeps using markMemu.
		StopCoroutine ("TScaleMemu");
	}

	IEnumerator TScaleMemu()
	{
		// Pulses the menu between scale 1 and 1.1, 20 steps each way, until stopScaleMemu stops
		// it.
		Vector3 startscale = Vector3.one;
		Vector3 endscale = Vector3.one * 1.1f;
		while (true)
		{
			//放
			for (float j = 0; j < 1; j += 0.05f)
			{
				markMemu.transform.localScale = Vector3.Lerp(startscale, endscale, j);
				yield return new WaitForSeconds(0.01f);
			}
			markMemu.transform.localScale = endscale;
			//缩
			for (float j = 0; j < 1; j += 0.05f)
			{
				markMemu.transform.localScale = Vector3.Lerp(endscale, startscale, j);
				yield return new WaitForSeconds(0.01f);
			}
			markMemu.transform.localScale = startscale;
		}
	}
    #region 进入超市部分
    /// <summary>
    /// 进入超市部分
    /// </summary>
    GameObject foodContain { get; set; }
    /// <summary>
    /// The three menu food ids picked in goInMarket; TSetPayData uses them to build the desk foods
    /// and the price total.
    /// </summary>
    List<int> foodIds = new List<int>();
    GameObject memuTipsGo { get; set; }
    IEnumerator goInMarket()
    {
        // Market stage: clear the first stage, switch to the second background, lay out nine foods
        // with price tags, slide in a three-item menu, and show the chosen pack as the drop
        // target.
        closePart1();
        if( null == foodContain )
        {
            foodContain = UguiMaker.newGameObject("foodContain", transform);

        }
        //加载背景
        bg.texture = ResManager.GetTexture("shopping_texture", "bg_2", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(0, 0, 0);
        bg.rectTransform.sizeDelta = new Vector2(1423, 800);
        //左侧的物品
        Vector3 startPos = new Vector3(-193, 237, 0);
        //网格大小
        float dish = 190;
        float disv = 186;
        // Grid position: column i % 3 and row i / 3. Example: i = 4 is column 1, row 1, giving
        // (-193 + 190, 237 - 186) = (-3, 51).
        for (int i = 0; i < 9; i++)
        {
            int index = (i + 1);
            shoppingFood shopfood = UguiMaker.newGameObject("food_" + index, foodContain.transform).AddComponent<shoppingFood>();
            shopfood.setData(index, false);
            BoxCollider2D box = shopfood.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 120);
            Vector3 pos = startPos + new Vector3(i % 3 * dish, -i / 3 * disv, 0);
            shopfood.setPos(pos);
            //添加价值标签
            GameObject valueGo = UguiMaker.newGameObject("valueGo_"+ index, foodContain.transform);
            valueGo.transform.localScale = Vector3.one * 0.6f;
            valueGo.transform.localPosition = pos + new Vector3(0, -10, 0);
            Image valueimage = UguiMaker.newImage("valuebg", valueGo.transform, "shopping_sprite", "paynumbg");
            valueimage.transform.localPosition = new Vector3(0, -145, 0);
            // Each price tag's digit sprite name is built from the food's mValue, and the sprite
            // is tinted brown.
            Image valueimagevalue = UguiMaker.newImage("value", valueGo.transform, "public", "default" + shopfood.mValue);
            valueimagevalue.transform.localScale = Vector3.one * 0.25f;
            valueimagevalue.transform.localPosition = new Vector3(-25, -135, 0);
            Color tColor = new Color(0.333333f, 0.2039215f, 0.1411764f);
            valueimagevalue.color = tColor;
            Image valueimageDanwei = UguiMaker.newImage("valueImagedanwei", valueGo.transform, "shopping_sprite", "danweifu");
            valueimageDanwei.transform.localPosition = new Vector3(15, -135, 0);

        }
        List<int> ranlist = new List<int>();
        ranlist.Add(1);
        ranlist.Add(2);
        ranlist.Add(3);
        ranlist.Add(4);
        ranlist.Add(5);
        ranlist.Add(6);
        ranlist.Add(7);
        ranlist.Add(8);
        ranlist.Add(9);

        // The menu uses the first three ids of the list Common.BreakRank returns for ids 1 to 9.
        List<int> ids = Common.BreakRank<int>(ranlist);
        startPos = new Vector3(-40, 185, 0);

        foodIds.Clear();
        tipsFoods.Clear();
        // closePart2 sets memuTipsGo to null, so the menu and foodIds are rebuilt each level.
        if (null == memuTipsGo)
        {
            memuTipsGo = UguiMaker.newGameObject("memuTipsGo", transform);
            Image tipsbg = UguiMaker.newImage("tipsbg", memuTipsGo.transform, "shopping_sprite", "memuTips_bg");
			tipsbg.transform.localPosition = new Vector3(-70, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                int index = ids[i];
                shoppingFood shopfood = UguiMaker.newGameObject("food_" + index, memuTipsGo.transform).AddComponent<shoppingFood>();
                shopfood.setData(index, false);
                foodIds.Add(index);
                // Since i / 3 is 0 for all three items, they form one column 186 apart, starting
                // at (-40,185).
                Vector3 pos = startPos + new Vector3((i / 3) * dish, -(i % 3) * disv, 0);
                shopfood.setPos(pos);
                tipsFoods.Add(shopfood);
            }

        }

		// The menu starts just past the left edge of a screen Common.gWidth wide and slides 216 to
		// the right.
		float startX = -(Common.gWidth * 0.5f) - 108;
        startPos = new Vector3(startX, -32, 0);
        Vector3 endPos = new Vector3(startX + 216, -32, 0);
        mSound.PlayShort("shopping_sound", "houth_move", 1);
        for (float i = 0; i < 1; i += 0.05f)
        {
            memuTipsGo.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        memuTipsGo.transform.localPosition = endPos;

        //包裹过去
        //包裹
        Vector3 packPos = new Vector3(412, -264, 0);
        if (currPack.mIndex == 1) {
            packPos = new Vector3(412, -264, 0);
        }
        // After this call the pack becomes a drop target; Update takes food drops only on a pack
        // whose isGetFoods is set.
        currPack.setGetFoodState();
        currPack.transform.localScale = Vector3.one;
        currPack.transform.localPosition = packPos;
        currPack.gameObject.active = true;
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-12" + ApkInfo.GetTipsLastName(), 1, true);
    }

    void closePart2 () {
        // Removes everything from the market stage, including the pack, before checkout is built.
        Destroy(foodContain);
        foodContain = null;
        Destroy(memuTipsGo);
        memuTipsGo = null;
        Destroy(currPack.gameObject);
        currPack = null;
        
    }

    /// <summary>
    /// Fixed spot for each note in the tips panel; a value not listed gets Vector3.zero.
    /// </summary>
    Vector3 getTipsMoneyPos(string valuestr)
    {
        Vector3 pos = Vector3.zero;
        switch (valuestr) {
            case "10":
                pos = new Vector3(196, 175, 0);
                break;
            case "5":
                pos = new Vector3(420, 180, 0);
                break;
            case "1":
                pos = new Vector3(343, -36, 0);
                break;
            case "05":
                pos = new Vector3(205, 61, 0);
                break;
            case "01":
                pos = new Vector3(425, 66, 0);
			break;
        }
        return pos;
    }

    #endregion
    #region 进入结账部分
    // 结账部分
    GameObject deskGo { get; set; }
    GameObject desfoodkGo { get; set; }
    GameObject moneyContainGo { get; set; }
    GameObject boxGo { get; set; }
    GameObject moneyGo { get; set; }
    /// <summary>
    /// The tips panel of draggable source notes, destroyed once the desk total is right.
    /// </summary>
    GameObject moneyTipsGo { get; set; }
    RawImage boxtop { get; set; }
    RawImage desk { get; set; }
    /// <summary>
    /// The desk drop area; it holds the notes the player has paid with and decides the payment
    /// total.
    /// </summary>
    GameObject deskMoneyContainGo { get; set; }
    /// <summary>
    /// 答案总和
    /// </summary>
    float answerNum { get; set; }

    /// <summary>
    /// Checkout stage: after 5 s, clear the market, switch to the tall third background, show the
    /// character, and build the desk, the three foods, the tips panel and the desk drop area.
    /// </summary>
    IEnumerator TSetPayData()
    {
        yield return new WaitForSeconds(5);
        closePart2 ();




        bg.texture = ResManager.GetTexture("shopping_texture", "bg_3", LoadResourcesEnum.Ab);
        bg.transform.localPosition = new Vector3(-32, -243);
        bg.rectTransform.sizeDelta = new Vector2(1423, 1266);
        spine.setDic("z");
        //显示角色
        spine.gameObject.active = true;
        // deskGo is built when it is null, which is on the first level and again after closePay
        // destroys it.
        if (null == deskGo)
        {
            deskGo = UguiMaker.newGameObject("deskGo", transform);
            boxGo = UguiMaker.newGameObject("boxGo", deskGo.transform);
            RawImage boxbg = UguiMaker.newRawImage("boxbg", boxGo.transform, "shopping_texture", "box_bg");
            boxbg.transform.localPosition = new Vector3(0, -75, 0);
            moneyGo = UguiMaker.newGameObject("moneyGo", boxGo.transform);
            boxtop = UguiMaker.newRawImage("boxtop", boxGo.transform, "shopping_texture", "box_top");
            boxtop.transform.localPosition = new Vector3(0, -334);
            desk = UguiMaker.newRawImage("desk", deskGo.transform, "shopping_texture", "desk");
            desk.transform.localPosition = new Vector3(0, -271, 0);
        }
        //主体物品
        Vector3 startPos = new Vector3(-534, -207);
        float w = 156;

        // answerNum is reset and then summed from the prices of the three chosen foods; payment
        // must match this total.
        answerNum = 0;
        desfoodkGo = UguiMaker.newGameObject("desfoodkGo", deskGo.transform);
        for (int i = 0; i < foodIds.Count; i++)
        {
            int index = foodIds[i];
            //创建主体食物
            shoppingFood shopfood = UguiMaker.newGameObject("food_" + index, desfoodkGo.transform).AddComponent<shoppingFood>();
            shopfood.setData(index, true);
            // The three foods sit 156 apart along the desk, starting at x -534.
            Vector3 pos = startPos + new Vector3(i % 3 * w, 0, 0);
            shopfood.setPos(pos);
            answerNum += shopfood.mValue;
        }



        //创建tipsGo
        List<string> ranlist = new List<string>();
		ranlist.Add("01");
        ranlist.Add("05");
        ranlist.Add("1");
        ranlist.Add("5");
        ranlist.Add("10");
        List<string> moneyValues = Common.BreakRank<string>(ranlist);

        if (null == moneyTipsGo)
        {
            moneyTipsGo = UguiMaker.newGameObject("moneyTipsGo", transform);
            Image moneytipsbg = UguiMaker.newImage("moneyTipsbg", moneyTipsGo.transform, "shopping_sprite", "money_tips_bg");
            moneytipsbg.transform.localPosition = new Vector3(320, 107);
            moneytipsbg.rectTransform.sizeDelta = new Vector2(565, 386);
            for (int i = 0; i < moneyValues.Count; i++)
            {
                ShoppingMoney shopMoney = UguiMaker.newGameObject("money_" + moneyValues[i], moneyTipsGo.transform).AddComponent<ShoppingMoney>();
                shopMoney.setData(moneyValues[i], false, "tips");
                shopMoney.transform.localScale = Vector3.one;
                shopMoney.setPos(getTipsMoneyPos(moneyValues[i]));
                mSound.PlayShort("素材出现通用音效");
            }
        }
        // CloseBox(false) places the drawer and lid for the paying step without playing a sound.
        CloseBox(false);
        mSound.PlayShort("select1");
        yield return new WaitForSeconds(1f);
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-16" + ApkInfo.GetTipsLastName(), 1, true);


        // The drop area is 680×200 and offset (305,-240), covering the note spots given by
        // getDeskMoneyPos.
        if (null == deskMoneyContainGo)
        {
            deskMoneyContainGo = UguiMaker.newGameObject("deskMoneyContainGo", transform);
            BoxCollider2D box = deskMoneyContainGo.AddComponent<BoxCollider2D>();
            box.size = new Vector2(680, 200);
            box.offset = new Vector3(305, -240);
        }
        // Input opens once the desk, the tips panel and the drop area all exist.
        inPass = false;
    }

    /// <summary>
    /// Drawer stage: after 4 s, slide the view up, move the paid notes out of the desk area into a
    /// new container, fill the drawer with one note of each value, and close the drawer.
    /// </summary>
    IEnumerator TShowPay()
    {
        yield return new WaitForSeconds(4);
        //开门动画
        mSound.PlayShort("shopping_sound", "houth_move", 1);
        // The desk foods and the paid notes rise by 462. The background moves from its current
        // spot to (-32,219), and the drawer and desk rise from the origin to y 165.
        Vector3 enddeskPos = new Vector3(0, 165, 0);
        Vector3 startdexkPos = Vector3.zero;
        Vector3 startbgPos = bg.transform.localPosition;
        Vector3 endbgPos = new Vector2(-32, 219);

        Vector3 startSpinePos = spine.transform.localPosition;
        Vector3 endSpinePos = new Vector2(-104, 219);
        Vector3 endtipsPos = new Vector3(0, 550);
        Vector3 starttipsPos = Vector3.zero;

        Vector3 startdeskfoodPos = Vector3.zero;
        Vector3 enddeskfoodPos = new Vector3(0, 462);
        for (float i = 0; i < 1; i += 0.05f)
        {
            bg.transform.localPosition = Vector3.Lerp(startbgPos, endbgPos, i);
            desfoodkGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            deskMoneyContainGo.transform.localPosition = Vector3.Lerp(startdeskfoodPos, enddeskfoodPos, i);
            spine.transform.localPosition = Vector3.Lerp(startSpinePos, endSpinePos, i);
            boxGo.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            desk.transform.localPosition = Vector3.Lerp(startdexkPos, enddeskPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        bg.transform.localPosition = endbgPos;
        boxGo.transform.localPosition = enddeskPos;
        desk.transform.localPosition = enddeskPos;
        //创建moneyContainGo
        moneyContainGo = UguiMaker.newGameObject("moneyContainGo", transform);
        // With its collider off, the desk area can no longer receive drops, so released notes can
        // only hit drawer notes.
        BoxCollider2D desxBox = deskMoneyContainGo.GetComponent<BoxCollider2D>();
        desxBox.enabled = false;
        int leng = deskMoneyContainGo.transform.childCount;
        // The notes are gathered first because reparenting removes them from deskMoneyContainGo,
        // which would shift child indices if done in the same loop.
        List<ShoppingMoney> stempList = new List<ShoppingMoney>();
        for (int i = 0; i < leng; i++)
        {
            ShoppingMoney temp = deskMoneyContainGo.transform.GetChild(i).gameObject.GetComponent<ShoppingMoney>();
            temp.openBox();
            stempList.Add(temp);
        }

        for (int i = 0; i < leng; i++)
        {
            ShoppingMoney temp = stempList[i];
            temp.transform.parent = moneyContainGo.transform;
            temp.setPos(temp.transform.localPosition);
        }

        List<string> ranlist = new List<string>();
        ranlist.Add("01");
        ranlist.Add("05");
        ranlist.Add("1");
        ranlist.Add("5");
        ranlist.Add("10");
        List<string> moneyValues = Common.BreakRank<string>(ranlist);

        Dictionary<string, Vector3> moneyPosDic = new Dictionary<string, Vector3>();
        //创建box里的钱
		for (int i = 0; i < moneyValues.Count; i++)
        {
            // Drawer notes use type "box", which makes them drop targets for the paid notes of the
            // same value.
            ShoppingMoney shopMoney = UguiMaker.newGameObject("money_" + moneyValues[i], moneyGo.transform).AddComponent<ShoppingMoney>();
            shopMoney.setData(moneyValues[i], true, "box");
            shopMoney.setPos(getBoxMoneyPos(moneyValues[i]));
        }


        yield return new WaitForSeconds(1f);
        //关门
        mSound.PlayShort("shopping_sound", "window_close", 1);
        // The drawer moves to y -32 as it closes; finishBox later puts it back at 165 before
        // TRoleGoOut slides the scene down.
        boxGo.transform.localPosition = new Vector3(0, -32, 0);
        boxtop.transform.localPosition = new Vector3(0, -334, 0);
        yield return new WaitForSeconds(1f);
        mSound.PlayTip("shopping_sound", "game-tips1-2-9-18" + ApkInfo.GetTipsLastName(), 1, true);

        inPass = false;
    }

    /// <summary>
    /// Places the dropped note on the desk and reports whether the total now equals answerNum.
    /// Other notes of the same value push it down 20 each, at most 5 steps. Example: a third 5-note
    /// has 2 peers, so it lands at (144, -189 - 40).
    /// </summary>
    bool addMoneyToDesk(ShoppingMoney _money)
    {
        bool isGoover = false;
        int childCount = 0;
        float sum = 0f;
        ShoppingMoney pmoney = null;
        for (int i = 0; i < deskMoneyContainGo.transform.childCount; i++)
        {
            ShoppingMoney temp = deskMoneyContainGo.transform.GetChild(i).gameObject.GetComponent<ShoppingMoney>();
            // The note itself is skipped, so a desk note dragged and dropped back is neither
            // counted as its own peer nor summed twice.
            if (temp == _money)
            {
                continue;
            }
            if (temp.mValue == _money.mValue)
            {
                if (null == pmoney)
                {
                    pmoney = temp;
                }
                childCount++;
            }
            sum += temp.mValueNum;
        }
        sum += _money.mValueNum;
        int index = childCount;
        // Capping at 5 limits a stack to 100 below the base spot.
        if (childCount >= 5)
        {
            index = 5;
        }
        Vector3 diffpos = new Vector3(0, -(index) * 20);
        Vector3 tempPos = getDeskMoneyPos(_money.mValue) + diffpos;
        _money.transform.parent = deskMoneyContainGo.transform;
        _money.transform.localPosition = tempPos;
        _money.transform.localScale = Vector3.one * 0.8f;
        _money.setType("desk");
        // When the total matches within 0.01, input is locked here; the caller then starts
        // TShowPay.
        if (Mathf.Abs(sum - answerNum) < 0.01)
        {
            inPass = true;
            isGoover = true;
        }
        return isGoover;
    }

    /// <summary>
    /// Base desk spot for each note value, all at y -189; a value not listed gets Vector3.zero.
    /// </summary>
    Vector3 getDeskMoneyPos(string valuestr)
    {
        Vector3 pos = Vector3.zero;
        switch (valuestr)
        {
            case "10":
                pos = new Vector3(-39, -189, 0);
                break;
            case "5":
                pos = new Vector3(144, -189, 0);
                break;
            case "1":
                pos = new Vector3(265, -189, 0);
                break;
            case "05":
                pos = new Vector3(379, -189, 0);
                break;
            case "01":
                pos = new Vector3(552, -189, 0);
                break;
        }
        return pos;
    }

    /// <summary>
    /// Destroys the checkout objects that exist. The references are not cleared, but Unity's null
    /// check reports destroyed objects as null, so TSetPayData rebuilds them.
    /// </summary>
    void closePay()
    {
        if (null != deskGo)
        {
            Destroy(deskGo);
        }
        if (null != moneyContainGo)
        {
            Destroy(moneyContainGo);
        }
        if (null != moneyTipsGo)
        {
            Destroy(moneyTipsGo);
        }
        if (null != deskMoneyContainGo)
        {
            Destroy(deskMoneyContainGo);
        }
    }

    /// <summary>
    /// Drawer slot for each value, shifted down 353 in the return line; a value not listed ends at
    /// (0,-353).
    /// </summary>
    Vector3 getBoxMoneyPos(string value)
    {
        Vector3 pos = Vector3.zero;
        switch (value)
        {
            case "01":
                pos = new Vector3(-331, 208, 0);
                break;
            case "05":
                pos = new Vector3(  28, 209, 0);
                break;
            case "1":
                pos = new Vector3(342, 205, 0);
                break;
            case "5":
                pos = new Vector3(193, 370, 0);
                break;
            case "10":
                pos = new Vector3(-201, 366, 0);
                break;
        }
        return pos + new Vector3(0f,- 353);
    }

    /// <summary>
    /// Puts the drawer and lid in their positions for the paying step; the close sound plays only
    /// when asked for.
    /// </summary>
    void CloseBox(bool isPlayEff = false)
    {
        if (isPlayEff)
        {
            mSound.PlayShort("shopping_sound", "window_close", 1);
        }
        boxGo.transform.localPosition = new Vector3(0, -271, 0);
        boxtop.transform.localPosition = new Vector3(0, -260, 0);
    }
    #endregion
    /// <summary>
    /// Holds the current level and the last level, which is 2, so a game has two rounds.
    /// </summary>
    public class Guanka
    {
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public Guanka()
        {
            guanka_last = 2; //最后一关数目
        }
        /// <summary>
        /// Only stores the level; none of its cases changes any setting.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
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
    }
}
