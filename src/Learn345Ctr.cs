/*
 * Runs a three-stage counting game for the numbers 3, 4 and 5 on a UGUI canvas. Update turns mouse
 * clicks into 2D raycasts and acts on the hit object's name prefix: number buttons in stage 1,
 * draggable flag buttons dropped on boats in stage 2, and flower and state toggles in stage 3.
 * Correct answers lead to TNextScene, which either slides in the next scene of the current stage
 * or advances mGuanka and rebuilds the scene through setGameData and setSceneData. The shared
 * inPass flag blocks input while feedback, tips or transitions run, and currScene is replaced
 * rather than reused between stages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class Learn345Ctr : MonoBehaviour {
	/// <summary>
	/// Assigned only in TInit, after the half-second delay.
	/// </summary>
	public static Learn345Ctr mTransform{ get; set; }
	
	private RawImage bg;
	/// <summary>
	/// When true, Update ignores all mouse input; it is set during answer feedback and scene
	/// transitions and cleared when the next set of buttons is shown or the error wobble finishes.
	/// </summary>
	private bool inPass;
	
	private SoundManager mSound{ get; set;}
	private ParticleSystem mOKBtn_Effect{ get; set;}

	/// <summary>
	/// currScene is the visible scene; nextScene holds a new scene while it is built and, in stage
	/// 1, slid in beside the old one.
	/// </summary>
	Learn345Scene currScene{get;set;}
	Learn345Scene nextScene{get;set;}
	
	/// <summary>
	/// Holds the current stage (guanka), the scene index within it and the numbers 3, 4, 5 asked in
	/// stage 1's scenes.
	/// </summary>
	public Guanka mGuanka = new Guanka();
	/// <summary>
	/// Set when a stage-3 row is answered correctly while the hand guide exists; after that,
	/// completed rows no longer get the click hint. ShowGame3Button resets it.
	/// </summary>
	bool isShowHanded;
	/// <summary>
	/// Added to the mouse position while dragging a stage-2 flag; zero means the flag's pivot
	/// follows the cursor exactly.
	/// </summary>
	Vector3 temp_select_offset = new Vector3 (0, 0, 0);
	
	void Awake()
	{
		// Added in Awake so the sound component exists before Start and TInit use it.
		mSound = this.gameObject.AddComponent<SoundManager>();
	}
	
	/// <summary>
	/// Builds the first stage-1 scene at once, while music and game data wait for TInit.
	/// </summary>
	void Start () {

		currScene = UguiMaker.newGameObject ("currScene", this.transform).AddComponent<Learn345Scene> ();
		currScene.createbg ("bg_1_1");
		StartCoroutine(TInit());
	}
	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.5f);
		mTransform = this;
		
		mSound.PlayBgAsync("bgmusic_loop3","bgmusic_loop3", 0.3f);
		begin ();
	}

	/// <summary>
	/// Restart path: discards the current scene, builds a fresh first background and starts again
	/// from stage 1.
	/// </summary>
	void reGame(){
		Destroy(currScene.gameObject);
		currScene = UguiMaker.newGameObject ("currScene", this.transform).AddComponent<Learn345Scene> ();
		currScene.createbg ("bg_1_1");
		begin (false);
	}

	/// <summary>
	/// isInit is not read, so both the first start and a restart begin stage 1.
	/// </summary>
	void begin(bool isInit = true){
		setGameData (1,true);
	}
	/// <summary>
	/// The button picked on mouse-down; it is cleared on every mouse-up, so a pick never outlives
	/// one press.
	/// </summary>
	GameObject ChooseNumButoon{get;set;}
	void Update(){
		if (inPass) {
			return;
		}

		// Only the first hit with a known name prefix is handled, because each branch breaks out
		// of the loop.
		if ( Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A 2D raycast with a zero direction returns every collider under the cursor point.
			RaycastHit2D[] hits2d = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hits2d != null)
			{
				for (int i = 0; i < hits2d.Length; i++)
				{
					GameObject c = hits2d [i].collider.gameObject;
					// The prefix is the text before the first underscore, so "button_4" matches
					// here while "buttonqi_4" falls to the next branch.
					if (c.name.Split ('_') [0] == "button") {
						mSound.StopTip (); //播放器提示被点击时 则停止
						playMouseDown ();
						ChooseNumButoon = c;
						// Enlarged while held; stage 1 resets it to scale 1 on release.
						c.transform.localScale = Vector3.one * 1.2f;
						break;
					} else if (c.name.Split ('_') [0] == "buttonqi") {
						closeHandDrag ();
						mSound.StopTip (); //播放器提示被点击时 则停止
						playMouseDown ();
						ChooseNumButoon = c;
						break;
					} else if (c.name.Split ('_') [0] == "flower") {
						mSound.StopTip (); //播放器提示被点击时 则停止
						// Flowers toggle between white and red; each toggle rechecks whether the
						// row now has its expected number of red flowers, which controls the click
						// hint.
						Image cimage = c.GetComponent<Image> ();
						string name = cimage.sprite.name;
						if (name == "flower_white") {
							PlaySucSound ();
							cimage.sprite = ResManager.GetSprite ("learn345_sprite", "flower_red", LoadResourcesEnum.Ab);
							checkCurrPrefabFinish (cimage.transform.parent);
						} else if (name == "flower_red") {
							playMouseDown ();
							cimage.sprite = ResManager.GetSprite ("learn345_sprite", "flower_white", LoadResourcesEnum.Ab);
							checkCurrPrefabFinish (cimage.transform.parent);
						}
						break;
					} else if (c.name.Split ('_') [0] == "state") {
						playMouseDown ();
						// A state button submits its row for checking.
						checkLickState (c.transform.parent, c);
						break;
					}
				}
			}
		}

		if (Input.GetMouseButton (0)) {
			// Only stage 2 drags the chosen button; stage-1 buttons stay in place.
			if (mGuanka.guanka == 2) {
				if (null != ChooseNumButoon) {
					ChooseNumButoon.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos (this.transform) + temp_select_offset;
				}
			} 
		}

		if (Input.GetMouseButtonUp (0)) {
			if (null != ChooseNumButoon) {
				// The digit after the underscore, e.g. "buttonqi_5" gives 5.
				int currNum = int.Parse (ChooseNumButoon.name.Split ('_') [1]);
				if (mGuanka.guanka == 1) {
					playMouseUp ();
					// The scene's target number: sceneIndex 0, 1 and 2 give 3, 4 and 5.
					int ques = mGuanka.learnNums [mGuanka.sceneIndex];
					ChooseNumButoon.transform.localScale = Vector3.one;
					if (ques == currNum) {
						// Blocks input until the next scene's buttons are shown.
						inPass = true;
						// Buttons sit under buttonGo at y -320, so adding -320 moves the button's
						// local position into this object's space: button_5 at (200, 0) puts the
						// star at (200, -320).
						PlayStarParticle (ChooseNumButoon.transform.localPosition + new Vector3 (0, -320, 0));
						rotationAnotherButton (ChooseNumButoon);
						if (mGuanka.sceneIndex == 2) //最后一题做过后需要关闭跳转按钮了
		            		currScene.closeSkip ();
						GlobalParam.AddQuesCorrect ();
						// With an empty tip, delayPlaySuc speaks the answer tip and starts
						// TNextScene.
						StartCoroutine (delayPlaySuc (string.Empty));
						currScene.playSuc ();
					} else {
						GlobalParam.AddQuesError ();
						mSound.PlayTip ("learn345_sound", "game-tips3-2-3-14" + ApkInfo.GetTipsLastName (), 1f, false);
						mSound.PlayShort ("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH (16, "no"), 1);
						if (mGuanka.sceneIndex != 2)
							currScene.playErr ();
						// Wobbles the wrong button and reopens input afterwards.
						StartCoroutine (TMoveErrButton (ChooseNumButoon));
					}
				} else if (mGuanka.guanka == 2) {
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit2D[] hits2d = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					// Remembers the last boat under the cursor; it picks the error feedback when
					// no boat matched.
					Learn345Boat targetBoat = null;
					if (hits2d != null)
					{
						for (int i = 0; i < hits2d.Length; i++)
						{
							GameObject c = hits2d [i].collider.gameObject;

							Learn345Boat curr = c.transform.parent.gameObject.GetComponent<Learn345Boat> ();
							if (null != curr) {
								targetBoat = curr;
								// A matching boat takes the flag: the flag is hidden and
								// ChooseNumButoon cleared, so the error branch below is skipped.
								if (curr.mNum == currNum) {
									ChooseNumButoon.active = false;
									PlaySucSound ();
									curr.setNum ();
									ChooseNumButoon = null;
									GlobalParam.AddQuesCorrect ();

									// Stage 2 ends when all three flags are hidden.
									if (checkGameFinish ()) {
										string sucdic = "game-tips3-2-3-24";
										// An even random value picks the other praise tip.
										if(Common.GetRandValue(1,50)%2==0)
											sucdic = "game-tips3-2-3-25";
										StartCoroutine (delayPlaySuc (sucdic));
										closeButtonGame2 ();
										StartCoroutine (TNextScene ());
									}
									break;
								}
							}
						}
					}
					// Still set means no boat matched. This counts as an error even when the flag
					// was dropped on empty space; the spoken tip and boat shake play only when a
					// boat was hit. The flag then snaps back to its home position.
					if (null != ChooseNumButoon) {
						GlobalParam.AddQuesError ();
						PlayErrSound ();
						if (null != targetBoat) {
							string sucdic = "game-tips3-2-3-22";
							if(Common.GetRandValue(1,50)%2==0)
								sucdic = "game-tips3-2-3-23";
							mSound.PlayTip ("learn345_sound", sucdic + ApkInfo.GetTipsLastName (), 1f, false);
							mSound.PlayShort ("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH (16, "no"), 1);
							targetBoat.playErr ();
						}
						Vector3 pos = qiPosdic [ChooseNumButoon.name];
						ChooseNumButoon.transform.localPosition = pos;
					}
				}
			}
			this.ChooseNumButoon = null;
		}
	}
	
	/// <summary>
	/// Plays the cheer, waits one second, then speaks a tip. An empty tip means stage 1, where
	/// playAnswerTips speaks the count and also starts the scene transition.
	/// </summary>
	IEnumerator delayPlaySuc(string sucdic)
	{
		mSound.PlayShort ("learn345_sound", "all_happy", 1.0f);
		yield return new WaitForSeconds(1f);
		if (string.Empty == sucdic) { //圆圈数数时 提示不一样
			string curr = playAnswerTips();
		} else {
			mSound.PlayTip ("learn345_sound", sucdic + ApkInfo.GetTipsLastName (), 1f, false);
		}
	}
	
	ParticleSystem mStarparticle{get;set;}
	/// <summary>
	/// Loads the star effect once and reuses it; SetAsLastSibling keeps it drawn above the other
	/// children.
	/// </summary>
	private void PlayStarParticle(Vector3 pos){
		if (null == mStarparticle) {
			GameObject effectprefab = ResManager.GetPrefab ("effect_star2", "effect_star2");
			effectprefab.transform.parent = this.transform;
			mStarparticle = effectprefab.GetComponent<ParticleSystem> ();
			mStarparticle.transform.localPosition = Vector3.zero;
			mStarparticle.transform.localScale = Vector3.one;
		}
		mStarparticle.transform.SetAsLastSibling ();
		mStarparticle.transform.localPosition = pos;
		mStarparticle.Play ();
	}

	/// <summary>
	/// The loop runs about ten steps of i and swings the button through one sine period with a
	/// 20-degree amplitude. The scene then replays its animals, and input stays blocked for
	/// mLearnNum seconds.
	/// </summary>
	IEnumerator TMoveErrButton(GameObject go){
		inPass = true;
		for (float i = 0; i < 1f; i += 0.1f) {
			go.transform.localEulerAngles = new Vector3 (0, 0, 20 * Mathf.Sin (Mathf.PI * 2 * i));
			yield return new WaitForSeconds (0.01f);
		}
		go.transform.localEulerAngles = new Vector3 (0, 0, 0);
		currScene.playAnimalIndex ();
		yield return new WaitForSeconds (currScene.mLearnNum);
		inPass = false;
	}
	
	/// <summary>
	/// Stage 1 resets the title stars, and later stages add one for the stage just finished. isNext
	/// is not read. The old controls are closed before the new scene is set up.
	/// </summary>
	private void setGameData(int guanka,bool isNext = false){
		mGuanka.Set (guanka);
		if (guanka == 1) {
			TopTitleCtl.instance.Reset ();
		} else {
			TopTitleCtl.instance.AddStar ();
		}
		closeSub ();
		setSceneData ();
	}

	/// <summary>
	/// Advances sceneIndex. When the stage's scene count is reached, it moves to the next stage
	/// after a pause (3 s after stage 3, otherwise 5 s); past guanka_last it adds the last star and
	/// shows the game-over panel with reGame as the callback. Otherwise it builds the next stage-1
	/// scene off to the right and slides it in.
	/// </summary>
	IEnumerator TNextScene(){
		inPass = true;
		mGuanka.sceneIndex ++;
		// Stages 2 and 3 keep sceneIndex from stage 1 (3 or more) with maxsceneIndex 1, so the
		// first call in those stages always ends the stage.
		if(mGuanka.sceneIndex >= mGuanka.maxsceneIndex){
			float delay = 5f;
			if(mGuanka.guanka == 3)
				delay = 3f;
			mGuanka.guanka ++;
			yield return new WaitForSeconds(delay);
			if(mGuanka.guanka > mGuanka.guanka_last){ //所有游戏全部做完
				TopTitleCtl.instance.AddStar ();
				yield return new WaitForSeconds(1f); //延迟1秒 让小红星显示完全
				GameOverCtl.GetInstance().Show(mGuanka.guanka_last,reGame);
			}else{
				setGameData(mGuanka.guanka,true);
			}
			closeNumButton ();
			yield break;
		}

		//加载下一个场景
		nextScene = UguiMaker.newGameObject ("nextScene", this.transform).AddComponent<Learn345Scene> ();
		// sceneIndex 1 loads "bg_1_2" and sceneIndex 2 loads "bg_1_3".
		nextScene.createbg ("bg_1_" + (mGuanka.sceneIndex + 1));
		// 1734 is the slide distance: the new scene waits one width to the right, and the old one
		// leaves by the same distance to the left.
		nextScene.transform.localPosition = new Vector3 (1734, 0, 0);
		yield return new WaitForSeconds(5f);
		closeNumButton();

		Vector3 pos0 = new Vector3(-1734, 0, 0);
		Vector3 pos1 = new Vector3(0, 0, 0);
		Vector3 pos2 = new Vector3(1734, 0, 0);
		mSound.PlayShort ("learn345_sound", "houth_move", 1f);
		// A step of 0.02 gives about 50 frames with 0.01 s waits; the final position is set after
		// the loop because i stops short of 1.
		for (float i = 0; i < 1f; i += .02f) {
			nextScene.transform.localPosition = Vector3.Lerp (pos2, pos1, i);
			currScene.transform.localPosition = Vector3.Lerp (pos1, pos0, i);
			yield return new WaitForSeconds(0.01f);
		}
		nextScene.transform.localPosition = pos1;
		// The old scene is destroyed only after the slide, and then the new one gets its question.
		Destroy (currScene.gameObject);
		currScene = nextScene;
		setSceneData ();
	}

	/// <summary>
	/// Stage 1 hands the current number to the existing scene. Stages 2 and 3 build a fresh centred
	/// scene named after the stage, e.g. "bg_2_1", and replace currScene at once.
	/// </summary>
	private void setSceneData(){
		if (mGuanka.guanka == 1) {
			currScene.setData (mGuanka.learnNums [mGuanka.sceneIndex]);
		} else {
			nextScene = UguiMaker.newGameObject ("nextScene", this.transform).AddComponent<Learn345Scene> ();
			nextScene.createbg ("bg_" + mGuanka.guanka + "_1");
			nextScene.transform.localPosition = new Vector3 (0, 0, 0);
			
			Destroy (currScene.gameObject);
			currScene = nextScene;
			if (mGuanka.guanka == 2) {
				currScene.setGame2 ();
			} else {
				currScene.setGame3 ();
			}
		}
	}
	/// <summary>
	/// Waits a second so the stage-2 layout exists, then shows the drag hint from the "3" flag to
	/// the scene's start target.
	/// </summary>
	IEnumerator TDelayDemo(){
		yield return new WaitForSeconds (1);
		GameObject go2 = currScene.getStartDrag();
		GuideDrag(buttonDemo.transform.position,go2.transform.position);
	}

	/// <summary>
	/// Plays the tip clip named by the index number plus the language suffix.
	/// </summary>
	public void playIndex(int _index){
		mSound.PlayTip ("learn345_sound", _index + ApkInfo.GetTipsLastName (), 1f, false);
	}
	
	/// <summary>
	/// Stage-3 answer key: maps each row's name part to the number of red flowers it needs.
	/// </summary>
	Dictionary<string,int> mPrefabNumDic;
	GuideHandCtl mClickGuide;

	/// <summary>
	/// Takes a row object named "prefabGo_X", counts its red flowers and finds its state button.
	/// When the count equals the key for X, it points the click hint at the state button unless
	/// isShowHanded is set; otherwise it hides the hint.
	/// </summary>
	void checkCurrPrefabFinish(Transform button){
		int num = 0;
		string currPrefab = button.name.Split ('_') [1];
		Vector3 clickPos = Vector3.zero;//可以针对currstate文字进行演示
		for (int i = 0; i < button.childCount; i++) {
			if (button.GetChild(i).gameObject.GetComponent<Image> ().sprite.name == "flower_red")
				num++;
			if(button.GetChild(i).name.Split('_')[0] == "state"){
				clickPos = button.GetChild(i).position;
			}
		}
		if(mPrefabNumDic[currPrefab] == num){
			if(!isShowHanded)
				GuideClick(clickPos,Vector3.zero);				
		}else if(null != mClickGuide){
			mClickGuide.StopClick();
		}
	}
	/// <summary>
	/// True when the row's red-flower count equals the answer key; e.g. with key 4, four red
	/// flowers pass, while three or five fail.
	/// </summary>
	bool fixCurr(Transform button,string currPrefab){
		bool ret = false;
		int num = 0;
		for (int i = 0; i < button.childCount; i++) {
			if (button.GetChild(i).gameObject.GetComponent<Image> ().sprite.name == "flower_red")
				num++;
		}
		if(mPrefabNumDic[currPrefab] == num){
			ret = true;
		}
		return ret;
	}


	/// <summary>
	/// Handles a press on a row's state button. A correct row turns its state button red and locks
	/// the row by disabling every child collider. Once no state button is still green, it blocks
	/// input and starts TNextScene. A wrong row only records the error and plays feedback.
	/// </summary>
	void checkLickState(Transform button,GameObject state){
		string currPrefab = button.name.Split ('_') [1];
		
		if (fixCurr (button, currPrefab)) {
			string sucdic = "game-tips3-2-3-24";
			if(Common.GetRandValue(1,50)%2==0)
				sucdic = "game-tips3-2-3-25";
			StartCoroutine (delayPlaySuc (sucdic));
			state.GetComponent<Image>().sprite = ResManager.GetSprite ("learn345_sprite", "state_red",LoadResourcesEnum.Ab);
			currScene.playSuc (currPrefab);
			GlobalParam.AddQuesCorrect ();
			if(null != mClickGuide){
				isShowHanded = true;
				mClickGuide.StopClick();
			}

			for (int i = 0; i < button.childCount; i++) {
				BoxCollider2D col = button.GetChild(i).gameObject.GetComponent<BoxCollider2D>();
				if(null != col)
					col.enabled = false;
			}

			bool inWait = true;
			for (int i = 0; i < stateButtongos.Count; i++) {
				if (stateButtongos [i].GetComponent<Image> ().sprite.name == "state_green") {
					inWait = false;
					break;
				}
			}

			if (inWait) {
				inPass = true;
				StartCoroutine (TNextScene ());
			}
		} else {
			GlobalParam.AddQuesError ();
			mSound.PlayShort ("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(16,"no"), 1);
			mSound.PlayTip ("learn345_sound", "game-tips3-2-3-14" + ApkInfo.GetTipsLastName(), 1, false);
			currScene.playErr (currPrefab);
		}
	}

	/// <summary>
	/// State buttons of the current stage-3 panel; green marks rows that are still unanswered.
	/// </summary>
	List<GameObject> stateButtongos = new List<GameObject>();
	GameObject buttonGame3Go{get;set;}
	/// <summary>
	/// Rebuilds the stage-3 panel from the answer key, one row per key in dictionary order: a
	/// photo, five white flowers and a green state button. Rows start at (-208, -168) and each sits
	/// 72 units below the last; flowers sit at x 80 to 360 in steps of 70, and the state button at
	/// 80 + 5 × 68 = 420.
	/// </summary>
	public void ShowGame3Button(Dictionary<string,int> prefabNumDic){
		isShowHanded = false;
		mPrefabNumDic = prefabNumDic;
		playSomethingShow ();
		// The old panel is removed and the list cleared, so the list holds only the new rows.
		if (null != buttonGame3Go) {
			Destroy(buttonGame3Go);
			buttonGame3Go = null;
			stateButtongos.Clear();
		}
		if (null == buttonGame3Go) {
			buttonGame3Go = UguiMaker.newGameObject ("buttonGame3Go", transform);
			// Starts 278 units low; TShowButtonGame3 slides it up to 0.
			buttonGame3Go.transform.localPosition = new Vector3(0,-278,0);
			Image buttonbg = UguiMaker.newImage("buttonbg",buttonGame3Go.transform,"learn345_sprite","game3choosebg",true,LoadResourcesEnum.Ab);
			buttonbg.transform.localPosition = new Vector3(0,-240,0);;
			Vector3 firstPos = new Vector3(-208,-168,0);
			int index = 0;
			foreach (string prefabName in prefabNumDic.Keys) {
				GameObject childGo = UguiMaker.newGameObject("prefabGo_"+prefabName,buttonGame3Go.transform);
				Image photo = UguiMaker.newImage("photo",childGo.transform,"learn345_sprite","photo_"+prefabName,true,LoadResourcesEnum.Ab);
				float space = 70;
				Vector3 firstPos2 = new Vector3(80,0,0);
				for (int i = 0; i < 5; i++) {
					Image flower = UguiMaker.newImage("flower_"+i,childGo.transform,"learn345_sprite","flower_white",true,LoadResourcesEnum.Ab);
					flower.transform.localPosition = firstPos2 + new Vector3(i * space,0,0);
					BoxCollider2D xcol = flower.gameObject.AddComponent<BoxCollider2D>();
					xcol.size = new Vector2(50,50);
				}
				Image state = UguiMaker.newImage("state_"+prefabName,childGo.transform,"learn345_sprite","state_green",true,LoadResourcesEnum.Ab);
				state.transform.localPosition = firstPos2 + new Vector3(5 * (space - 2),0,0);
				BoxCollider2D col = state.gameObject.AddComponent<BoxCollider2D>();
				col.size = new Vector2(60,60);
				childGo.transform.localPosition = firstPos + new Vector3 (0,(-index) * 72,0);
				index++;
				stateButtongos.Add(state.gameObject);
			}
			StartCoroutine (TShowButtonGame3());
		}
	}
	/// <summary>
	/// Plays the instruction tip, then after one second slides the panel up in about ten steps and
	/// reopens input.
	/// </summary>
	IEnumerator TShowButtonGame3(){
		mSound.PlayTip ("learn345_sound", "game-tips3-2-3-26" + ApkInfo.GetTipsLastName (), 1.0f, true);
		yield return new WaitForSeconds(1f);
		playSomethingShow ();
		Vector3 startPos = new Vector3 (0, -278,0);
		Vector3 endPosPos = new Vector3 (0, 0,0);
		for (float i = 0; i < 1f; i += .1f) {
			buttonGame3Go.transform.localPosition = Vector3.Lerp (startPos,endPosPos,i);
			yield return new WaitForSeconds(0.01f);
		}
		buttonGame3Go.transform.localPosition = endPosPos;
		inPass = false;
	}
	void closeButtonGame3(){
		if (null != buttonGame2Go) {
			Destroy (buttonGame2Go);
			buttonGame2Go = null;
		}
	}
	
	GameObject buttonGame2Go{ get; set;}
	/// <summary>
	/// Home position of each flag by name, used to snap a wrongly dropped flag back.
	/// </summary>
	Dictionary<string,Vector3> qiPosdic{get;set;}
	List<GameObject> game2Buttons{get;set;}
	GameObject buttonDemo{get;set;}
	/// <summary>
	/// Builds the three flags 3, 4 and 5 once, centred on a bar at y -320. The first flag starts
	/// 160 left and 25 up, giving x -160, 0 and 160. Later calls reactivate the hidden flags and
	/// bring the bar to the front. Either way, the drag demo is scheduled and input reopens.
	/// </summary>
	public void ShowGame2Button(){
		mSound.PlayTip ("learn345_sound", "game-tips3-2-3-21" + ApkInfo.GetTipsLastName (), 1.0f, true);

		playSomethingShow ();
		if (null == buttonGame2Go) {
			buttonGame2Go = UguiMaker.newGameObject ("buttonGame2Go", this.transform);
			Image buttonbg = UguiMaker.newImage ("buttonbg", buttonGame2Go.transform, "learn345_sprite", "buttonbg", true, LoadResourcesEnum.Ab);
			buttonbg.transform.localPosition = new Vector3 (0, -320, 0);
			List<int> nums = new List<int> (){3, 4, 5};
			float space = 80 * 2;
			Vector3 _startPos = buttonbg.transform.localPosition + new Vector3 (-space, 25, 0);
			qiPosdic = new Dictionary<string, Vector3> ();
			game2Buttons = new List<GameObject> ();
			for (int i = 0; i < 3; i++) {
				string buttonqiName = "buttonqi_" + nums [i];
				GameObject buttonqi = UguiMaker.newGameObject (buttonqiName, buttonGame2Go.transform);
				Image qiImage = UguiMaker.newImage ("qi", buttonqi.transform, "learn345_sprite", "qi_button", true, LoadResourcesEnum.Ab);
				Image numImage = UguiMaker.newImage ("num", buttonqi.transform, "public", "default" + nums [i], true, LoadResourcesEnum.Ab);
				numImage.transform.localScale = Vector3.one * 0.5f;
				numImage.transform.localPosition = new Vector3 (0, 16, 0);
				Vector3 pos = _startPos + new Vector3 (i * space, 0, 0);
				qiPosdic.Add (buttonqiName, pos);
				buttonqi.transform.localPosition = pos;
				BoxCollider2D xcol = buttonqi.AddComponent<BoxCollider2D> ();
				xcol.size = new Vector2 (100, 100);
				game2Buttons.Add (buttonqi);
				// The "3" flag is the source of the drag demo.
				if(nums [i] == 3)
					buttonDemo = buttonqi;
			}
		} else {
			for (int i = 0; i < game2Buttons.Count; i++) {
				GameObject go = game2Buttons [i];
				go.active = true;
			}
			buttonGame2Go.transform.SetAsLastSibling();
			buttonGame2Go.active = true;
		}
		StartCoroutine (TDelayDemo ());
		inPass = false;
	}
	/// <summary>
	/// Deactivated first because Destroy takes effect only at the end of the frame; deactivating
	/// stops it from rendering and being hit right away.
	/// </summary>
	void closeButtonGame2(){
		if (null != buttonGame2Go) {
			buttonGame2Go.active = false;
			Destroy (buttonGame2Go);
			buttonGame2Go = null;
		}
	}
	/// <summary>
	/// True only when every stage-2 flag has been hidden by a correct drop.
	/// </summary>
	bool checkGameFinish(){
		bool ret = true;
		for (int i = 0; i < game2Buttons.Count; i++) {
			GameObject go = game2Buttons[i];
			if(go.active){
				ret = false;
				break;
			}
		}
		return ret;
	}

	Image submit{get;set;}
	/// <summary>
	/// Creates the OK button once at (564, -334), scaled to 0.8; later calls reset its sprite and
	/// re-enable it.
	/// </summary>
	void showSubmit(Image mirr_up = null){
		if (null == submit) {
			submit = UguiMaker.newImage ("submit", transform,"learn345_sprite","btn_ok_up",true,LoadResourcesEnum.Ab);
			BoxCollider2D col = submit.gameObject.AddComponent<BoxCollider2D>();
			col.size = new Vector2(100,100);
			submit.transform.localPosition = new Vector3(564,-334,0);
			submit.transform.localScale = Vector3.one * 0.8f;
		} else {
			submit.sprite = ResManager.GetSprite("learn345_sprite","btn_ok_up",LoadResourcesEnum.Ab);
			submit.enabled = true;
		}
	}
	
	/// <summary>
	/// Clears the previous stage's controls: hides the OK image, destroys the stage-2 bar and hides
	/// the stage-3 panel.
	/// </summary>
	void closeSub(){
		if (null != submit) {
			submit.enabled = false;
		}
		closeButtonGame2 ();

		if (null != buttonGame3Go) {
			buttonGame3Go.active = false;
		}
	}

	GameObject buttonGo{ get; set;}
	/// <summary>
	/// Builds the stage-1 number buttons 3, 4 and 5 under buttonGo at y -320, spaced 200 apart at x
	/// -200, 0 and 200, then reopens input. closeNumButton destroys buttonGo, so each scene gets
	/// new buttons.
	/// </summary>
	public void showNumbutton(){
		if (null == buttonGo) {
			// Old entries point at destroyed buttons from the previous scene.
			game1Buttons.Clear ();
			buttonGo = UguiMaker.newGameObject ("buttonGo", this.transform);
			buttonGo.transform.localPosition = new Vector3(0,-320,0);
			List<int> nums = new List<int> (){3, 4, 5};
			float space = 100 * 2;
			Vector3 _startPos = new Vector3 (-space, 0, 0);
			for (int i = 0; i < 3; i++) {
				GameObject buttonqi = UguiMaker.newGameObject ("button_" + nums [i], buttonGo.transform);
				Image numImage = UguiMaker.newImage ("numbg", buttonqi.transform, "learn345_sprite", "numbg", true, LoadResourcesEnum.Ab);
				Image messageImage = UguiMaker.newImage ("num", buttonqi.transform, "public", "default" + nums [i], true, LoadResourcesEnum.Ab);
				messageImage.transform.localScale = Vector3.one * 0.5f;
				buttonqi.transform.localPosition = _startPos + new Vector3 (i * space, 0, 0);
				BoxCollider2D xcol = buttonqi.AddComponent<BoxCollider2D> ();
				xcol.size = new Vector2 (100, 100);
				game1Buttons.Add (buttonqi);
			}
		}

		playSomethingShow ();
		inPass = false;
	}
	
	List<GameObject> game1Buttons = new List<GameObject>(); //场景1中的三个按钮
	/// <summary>
	/// Flips every stage-1 button except the chosen one, so only the answer keeps its number.
	/// </summary>
	void rotationAnotherButton(GameObject go){
		for (int i = 0; i < game1Buttons.Count; i++) {
			GameObject currGo = game1Buttons[i];
			if(go != currGo){
				StartCoroutine(TRotationButton(currGo));
			}
		}
	}
	/// <summary>
	/// Turns the button edge-on (90° about Y), hides its number image while it is invisible, then
	/// turns it back, so the number seems to vanish in a flip.
	/// </summary>
	IEnumerator TRotationButton(GameObject button){
		Vector3 rotation0 = Vector3.zero;
		Vector3 rotation1 = new Vector3 (0, 90, 0);
		for (float i = 0; i < 1f; i += .1f) {
			button.transform.localEulerAngles =  Vector3.Lerp(rotation0,rotation1,i);
			yield return new WaitForSeconds(0.01f);
		}
		button.transform.localEulerAngles = rotation1;
		Image numImage = button.transform.Find ("num").gameObject.GetComponent<Image> ();
		numImage.enabled = false;
		for (float i = 0; i < 1f; i += .1f) {
			button.transform.localEulerAngles =  Vector3.Lerp(rotation1,rotation0,i);
			yield return new WaitForSeconds(0.01f);
		}
		button.transform.localEulerAngles = rotation0;
	}
	
	/// <summary>
	/// Uses the same deactivate-then-destroy order as closeButtonGame2; clearing buttonGo lets
	/// showNumbutton rebuild.
	/// </summary>
	void closeNumButton(){
		if (null != buttonGo) {
			buttonGo.active = false;
			Destroy(buttonGo);
			this.buttonGo = null;				
		}
	}
	
	
	/// <summary>
	/// Thin wrappers over mSound for the shared click, result and appearance effects.
	/// </summary>
	public void PlayMouseMoveSound()
	{
		mSound.PlayShort ("button_move", 1f);
	}
	
	public void PlaySucSound()
	{
		mSound.PlayShort ("按钮点击正确", 1f);
	}
	
	public void PlayErrSound()
	{
		mSound.PlayShort ("按钮点击错误", 1);
	}

	public void playMouseDown(){
		mSound.PlayShort ("button_down", 1f);
	}
	public void playMouseUp(){
		mSound.PlayShort ("button_up", 1f);
	}
	public void playSomethingShow(){
		mSound.PlayShort ("素材出现通用音效", 1);
	}

	/// <summary>
	/// Chooses the question tip for a stage-1 scene. Index 1 picks a clip by scene and number,
	/// index 2 picks the same clip in every scene, and any other index gives the scene's default;
	/// index 3 also passes true as PlayTip's last argument. E.g. scene "bg_1_2" with learnNum 4 and
	/// index 1 gives "game-tips3-2-3-7".
	/// </summary>
	public void playQuesTips(string scene,int learnNum,int index){
		string sucdic = string.Empty;
		bool isremove = false;
		if(index == 3)
			isremove = true;
		if (scene == "bg_1_1") {
			sucdic = "game-tips3-2-3-5";
			if (index == 2) {
				sucdic = "game-tips3-2-3-4";
			}
			if (learnNum == 3) {
				if (index == 1) {
					sucdic = "game-tips3-2-3-1";
				}
			} else if (learnNum == 4) {
				if (index == 1)
					sucdic = "game-tips3-2-3-2";
			} else if (learnNum == 5) {
				if (index == 1)
					sucdic = "game-tips3-2-3-3";
			} 
		}
		if (scene == "bg_1_2") {
			sucdic = "game-tips3-2-3-9";
			if (index == 2) {
				sucdic = "game-tips3-2-3-4";
			}
			if (learnNum == 3) {
				if (index == 1) {
					sucdic = "game-tips3-2-3-6";
				}
			} else if (learnNum == 4) {
				if (index == 1)
					sucdic = "game-tips3-2-3-7";
			} else if (learnNum == 5) {
				if (index == 1)
					sucdic = "game-tips3-2-3-8";
			} 
		}
		if (scene == "bg_1_3") {
			sucdic = "game-tips3-2-3-13";
			if (index == 2) {
				sucdic = "game-tips3-2-3-4";
			}
			if (learnNum == 3) {
				if (index == 1) {
					sucdic = "game-tips3-2-3-10";
				}
			} else if (learnNum == 4) {
				if (index == 1)
					sucdic = "game-tips3-2-3-11";
			} else if (learnNum == 5) {
				if (index == 1)
					sucdic = "game-tips3-2-3-12";
			} 
		}
		mSound.PlayTip ("learn345_sound", sucdic + ApkInfo.GetTipsLastName (), 1f, isremove);
	}

	/// <summary>
	/// Speaks the tip for the current count (3, 4 and 5 give tips 15, 17 and 19) and starts the
	/// move to the next scene; returns the tip name without the language suffix.
	/// </summary>
	public string playAnswerTips(){
		string ret = string.Empty;
		int currCount = mGuanka.learnNums [mGuanka.sceneIndex];
		int index = Common.GetRandValue (1, 50) % 2;
		if(currCount == 3){
			ret = "game-tips3-2-3-15";
		}else if(currCount == 4){
			ret = "game-tips3-2-3-17";
		}else if(currCount == 5){
			ret = "game-tips3-2-3-19";
		}
		mSound.PlayTip ("learn345_sound", ret + ApkInfo.GetTipsLastName (), 1f, false);
		StartCoroutine (TNextScene ());
		return ret;
	}
	/// <summary>
	/// Creates the shared hand guide on first use and raises it above the other children before
	/// pointing it at the world position.
	/// </summary>
	public void GuideClick(Vector3 _worldPos,Vector3 _localOffset)
	{
		if(mClickGuide == null)
			mClickGuide = GuideHandCtl.Create(this.transform);
		mClickGuide.transform.SetAsLastSibling();
		mClickGuide.GuideTipClick(0.8f,0.7f,true);
		mClickGuide.SetClickTipPos(_worldPos);
		mClickGuide.SetClickTipOffsetPos(_localOffset);
	}
	/// <summary>
	/// Shares its hand object with GuideClick and creates it on first use.
	/// </summary>
	void GuideDrag(Vector3 _pos1,Vector3 pos2)
	{
		if(mClickGuide == null)
			mClickGuide = GuideHandCtl.Create(this.transform);
		mClickGuide.transform.SetAsLastSibling();
		mClickGuide.GuideTipDrag(_pos1,pos2);
		mClickGuide.SetDragDate(new Vector3(0,-30,0),0.4f);
	}
	void closeHand(){
		if (null != mClickGuide) {
			mClickGuide.StopClick();				
		}
	}
	void closeHandDrag(){
		if (null != mClickGuide) {
			mClickGuide.StopDrag();
		}
	}
	/// <summary>
	/// Stage state. Set reloads the number list each time, but only stage 1 resets sceneIndex;
	/// stages 2 and 3 have a single scene each. guanka_last is 3, and once the stage passes it,
	/// TNextScene shows the game-over panel.
	/// </summary>
	public class  Guanka{
		public int guanka{get;set;}
		public int guanka_last{get;set;}
		public int sceneIndex;
		public List<int> learnNums{get;set;}
		public int maxsceneIndex;

		public Guanka(){
			guanka_last = 3;
		}
		public void Set(int _guanka){
			this.guanka = _guanka;
			learnNums = new List<int>(){3,4,5};
			switch(_guanka){
			case 1: 
				sceneIndex = 0;
				maxsceneIndex = 3;
				break;
			case 2:
				maxsceneIndex = 1;
				break;
			case 3:
				maxsceneIndex = 1;
				break;
			case 4:
				break;
			case 5:
				break;
			}
		}
	}
}
