/*
 * Runs a three-level children's game with animals in a row, on a Unity UI canvas. Level 1 asks two
 * questions, first and then last. Level 2 shows two animal groups, checked with a submit button.
 * Level 3 inserts a dog into a row of five and asks three questions. Update turns mouse clicks
 * into answers, and the inPass flag blocks input while sounds, animations and level changes play.
 * Coroutines chain the flow in this order: TsetGuanKa1Data, then TPlaySuc, then TNextGame, then
 * setGameData for the next level. mGuanka holds the current level and question index, and
 * setGameData resets them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LearnFirstLastCtr:MonoBehaviour {
	public Guanka mGuanka = new Guanka();

	private RawImage bg {
		get;
		set;
	}

	/// <summary>
	/// Input gate: while true, Update ignores every click. Setting it false again re-opens input,
	/// which the question-tip, error and level-2 paths each do.
	/// </summary>
	private bool inPass {
		get;
		set;
	}

	private SoundManager mSound {
		get;
		set;
	}

	private ParticleSystem mOKBtn_Effect {
		get;
		set;
	}

	List<LearnFLSpine> spineList = new List<LearnFLSpine>();

	/// <summary>
	/// Level 2 returns a fixed, unshuffled list. Level 1 shuffles ten names, and any other level
	/// shuffles four names, which level 3 grows to five by inserting a dog.
	/// </summary>
	private List<string> GetRandomPrefabNames(){
		List<string> aRes = new List<string>();
		if(mGuanka.guanka == 2){
			aRes = new List<string>{"pig","horse","pigeon","rabbit"};
		} else if (mGuanka.guanka == 1){
			aRes = Common.BreakRank(new List<string>(){"bird","bruin","dog","duck","goose","pig","pigeon","rabbit","horse","fox"});
		} else {
			aRes = Common.BreakRank(new List<string>(){"bird","horse","duck","bee"});
		}
		return aRes;
	}

    void Awake(){
		mSound = gameObject.AddComponent<SoundManager>();
	}

	void Start (){
		bg = UguiMaker.newRawImage("bg",transform,"learnfirstlast_texture","bg");

		StartCoroutine("TInit");
	}

	/// <summary>
	/// Waits half a second before starting, and publishes this instance through the static
	/// mTransform.
	/// </summary>
	IEnumerator TInit(){
		yield return new WaitForSeconds(0.5f);
		mTransform = this;
		begin();
	}

	/// <summary>
	/// Callback for the game-over screen: restarts from level 1 without re-creating the background.
	/// </summary>
	void reGame(){
		begin(false);
	}

	void begin(bool isInit = true){
		mSound.PlayBgAsync("bgmusic_loop7","bgmusic_loop7",0.3f);
		setGameData(1,isInit);
	}

	bool isdown {
		get;
		set;
	}

	/// <summary>
	/// Mouse down raycasts at the cursor's world point. An animal hit is answered at once, while a
	/// hit on the enabled submit button only marks it pressed. Mouse up then resolves the press.
	/// </summary>
	void Update(){
		if(inPass){
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D[] theHits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			// The loop does not stop after an animal hit, so the same click can still reach the
			// submit button.
			if(null != theHits)
			{
				for(int i = 0;i < theHits.Length;i++){
					GameObject t_go = theHits[i].collider.gameObject;
					LearnFLSpine mSpine = t_go.GetComponent<LearnFLSpine>();
					if(null != mSpine){
						mSound.StopTip();
						LearnFLSpine.gSelect = mSpine;
						inPass = true;
						chackResult(mSpine);
					}

					Image img = t_go.GetComponent<Image>();
					// A disabled submit button, as in level 3 after closeSub, is ignored here.
					if(null != img && img.name == "submit" && img.enabled){
						isdown = true;
						mSound.PlayShort("button_down");
						submit.sprite = ResManager.GetSprite("learnfirstlast_sprite","btn_ok_down");
						break;
					}
				}
			}
		}
		// Every mouse release clears the global selection, whether or not a press was pending.
		if (Input.GetMouseButtonUp (0)) {
			if(isdown){
				if (checkguanka2 ()) {
					GlobalParam.AddQuesCorrect ();
					if (null == mOKBtn_Effect) {
						mOKBtn_Effect = ResManager.GetPrefab ("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj (mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					}
                    mSound.PlayOnly("正确按钮喷发星星");
					inPass = true;
					mOKBtn_Effect.Play ();
					mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-14" + ApkInfo.GetTipsLastName(), 1f, false);

					StartCoroutine ("TNextGame");
				} else {
					GlobalParam.AddQuesError();	
					mSound.PlayOnly("learnfirstlast_sound","all_err",1,false);
					mSound.PlayShort("button_up");
					submit.sprite = ResManager.GetSprite("learnfirstlast_sprite","btn_ok_up");
				}
				isdown = false;
			}


			LearnFLSpine.gSelect = null;
		}
	}
		
	/// <summary>
	/// Level-2 groups, placed left and right at gamesPoss by index.
	/// </summary>
	List<LearnFLGroup> groups = new List<LearnFLGroup>();
	List<Vector3> gamesPoss = new List<Vector3>{new Vector3(-311f,-80f,0),new Vector3(266,-80f,0)};
	/// <summary>
	/// Returns true only if every group's mResult is true, which also holds when there are no
	/// groups. On failure, the tip depends on whether every group already has isShowRes set. Every
	/// group then plays its success or error animation.
	/// </summary>
	bool checkguanka2(){
		bool ret = true;
		bool haverShow = true;
		for(int i = 0;i < groups.Count;i++){
			LearnFLGroup g = groups [i];
			if (!g.isShowRes) {
				haverShow = false;
			}
			if (!g.mResult) {
				ret = false;
			}
		}

		if (!ret) {
			if (haverShow) {
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-13" + ApkInfo.GetTipsLastName(), 1f, false);
			} else {
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-12"+ ApkInfo.GetTipsLastName(), 1f, false);
			}
		}

		if (ret) {
			mSound.PlayShort("learnfirstlast_sound","all_happy");
			for(int i = 0;i < groups.Count;i++){
				LearnFLGroup g = groups [i];
				g.playSuc ();
			}
		} else {
			for(int i = 0;i < groups.Count;i++){
				LearnFLGroup g = groups [i];
				g.playErr ();
			}	
		}

		return ret;
	}

	/// <summary>
	/// Level 1 accepts the animal marked "first" on question 1 and "last" on question 2. Level 3
	/// accepts whichever animal setQueAnimal marked "first". In level 2, every click counts as
	/// right and only applies the result to the animal. Anything not accepted records an error and
	/// restarts TPlayErr.
	/// </summary>
	void chackResult(LearnFLSpine spine){
		bool t_f = false;
		if (mGuanka.guanka == 1) {
			if(mGuanka.queIndex == 1){
				if(spine.mPosType == "first"){
					GlobalParam.AddQuesCorrect();
					t_f = true;

					StartCoroutine("TPlaySuc");	
				}
			} else if(mGuanka.queIndex == 2){
				if(spine.mPosType == "last"){
					GlobalParam.AddQuesCorrect();
					t_f = true;

					StartCoroutine("TPlaySuc");	
				}
			}
		} else if(mGuanka.guanka == 2){
			t_f = true;
			spine.setResult ();

			mSound.PlayShort ("进去");
			inPass = false;
		} else if (mGuanka.guanka == 3) {
			if (spine.mPosType == "first") {
				GlobalParam.AddQuesCorrect ();
				t_f = true;
				// Stopping before starting keeps only one success sequence running when clicks
				// come quickly.
				StopCoroutine ("TplayGame3SucSound");
				StartCoroutine ("TplayGame3SucSound");
			}
		}

		if (!t_f) {
			GlobalParam.AddQuesError();	
			StopCoroutine ("TPlayErr");
			StartCoroutine ("TPlayErr");
		}
	}

	/// <summary>
	/// Plays the selected animal's "yes" sound and animation, then a tip. Question 3 ends the
	/// level, and questions 1 and 2 advance to the next question.
	/// </summary>
	IEnumerator TplayGame3SucSound(){
		inPass = true;
		mSound.PlayShort("aa_animal_effect_sound",MDefine.GetAnimalEffectSoundNameByPrefab_CH(LearnFLSpine.gSelect.prefab,"yes"),1);
		LearnFLSpine.gSelect.PlaySuc();

		yield return new WaitForSeconds (1f);
		if(mGuanka.queIndex == 1){
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-5" + ApkInfo.GetTipsLastName(), 1f, false);
		} else {
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-6"+ ApkInfo.GetTipsLastName(), 1f, false);
		}

		if(mGuanka.queIndex == 3){
			StartCoroutine ("TNextGame");
		}else{
			StartCoroutine("TNextGame3Que");
		}
	}

	/// <summary>
	/// Advances the level-3 question after 4 s. setGameQues marks the new target animal and
	/// re-opens input.
	/// </summary>
	IEnumerator TNextGame3Que(){
		yield return new WaitForSeconds (4);
		mGuanka.queIndex++;
		setGameQues ();
		inPass = false;
	}

	/// <summary>
	/// Increments the level before waiting: 5 s after levels 1 and 2, 4 s after level 3. Past
	/// guanka_last (3), it awards a star, stops the music and shows game over. Otherwise it builds
	/// the next level.
	/// </summary>
	IEnumerator TNextGame(){
		inPass = true;
		float delay = 5;
		if (mGuanka.guanka == 2) {
			delay = 5;
		} else if(mGuanka.guanka == 3){
			delay = 4;
		}
		mGuanka.guanka++;
		yield return new WaitForSeconds(delay);
		if(mGuanka.guanka > mGuanka.guanka_last){
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds(1f);
			mSound.StopBg();
			GameOverCtl.GetInstance().Show(mGuanka.guanka_last,reGame);
		}else{
			setGameData(mGuanka.guanka);
		}
	}


	GameObject roleContain {
		get;
		set;
	}

	/// <summary>
	/// Level 1 resets the top-bar stars, and each later level adds one. The previous level's
	/// objects all hang under roleContain, so destroying it clears them in one step.
	/// </summary>
	void setGameData(int guanka,bool isinit = false){
		mGuanka.Set(guanka);
		if (guanka == 1) {
			TopTitleCtl.instance.Reset();
		} else {
			TopTitleCtl.instance.AddStar();
		}

		if(null != roleContain){
			Destroy(roleContain);
		}
		roleContain = UguiMaker.newGameObject("roleContain",transform);
		switch(guanka){
		case 1:
			StartCoroutine(TsetGuanKa1Data());
			break;
		case 2:
			setGuanKa2Data();
			break;
		case 3:
			StartCoroutine(TsetGuanKa3Data());
			break;
		}
	}


	/// <summary>
	/// Waits 1 s, then spawns the first five shuffled names at the level-1 positions. Index 0 is
	/// tagged "last", index 4 "first", and the rest "middle". Each animal grows from zero to its
	/// MEndScale in steps of 0.1.
	/// </summary>
	IEnumerator TsetGuanKa1Data(){
		yield return new WaitForSeconds(1f);
		List<string> prefabNames = GetRandomPrefabNames();
		Vector3 startScale = Vector3.zero;
		Vector3 endScale = Vector3.one;
		spineList.Clear();
		for(int i = 0;i < 5;i++){
			string prefabName = prefabNames [i];
			LearnFLSpine spine = ResManager.GetPrefab("learnfirstlast_prefab",prefabName).AddComponent<LearnFLSpine>();
			Vector3 pos = mGuanka.animalPoss[i % 5];
			UguiMaker.InitGameObj(spine.gameObject,roleContain.transform,prefabName,pos,Vector3.one);
			string posType = "middle";
			if(i == 0){
				posType = "last";
			} else if(i == 4){
				posType = "first";
			}
			spine.setData(prefabName,i,posType);
			spine.SetSpineName();
			spine.PlayIdle();
			endScale = spine.MEndScale;
			mSound.PlayShort ("素材出现通用音效");
			// Float steps stop just short of 1, so the next line snaps the scale to its exact end
			// value.
			for(float j = 0;j < 1;j+=0.1f){
				spine.transform.localScale = Vector3.Lerp(startScale,endScale,j);
				yield return new WaitForSeconds(0.01f);
			}
			spine.transform.localScale = endScale;
			spineList.Add(spine);

			yield return new WaitForSeconds(0.2f);
		}

		 
		setQueTips();
	}

	/// <summary>
	/// Plays the selected animal's "no" feedback, waits 1 s, then plays a tip chosen by level and
	/// question. Input re-opens before the final 5 s wait.
	/// </summary>
	IEnumerator TPlayErr(){
		mSound.PlayShort("aa_animal_effect_sound",MDefine.GetAnimalEffectSoundNameByPrefab_CH(LearnFLSpine.gSelect.prefab,"no"),1);
		LearnFLSpine.gSelect.PlayErr();
		yield return new WaitForSeconds(1f);

		if (mGuanka.guanka == 1) {
			if(mGuanka.queIndex == 1){
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-3" + ApkInfo.GetTipsLastName(), 1f, false);
			} else {
				mSound.PlayTip ("learnfirstlast_sound","game-tips2-6-3-8" + ApkInfo.GetTipsLastName(), 1f, false);
			}
		} else if(mGuanka.guanka == 2){
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-13" + ApkInfo.GetTipsLastName(), 1f, false);
		} else if (mGuanka.guanka == 3) {
			if(mGuanka.queIndex == 1){
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-4" + ApkInfo.GetTipsLastName(), 1f, false);
			} else if (mGuanka.queIndex == 2) {
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-2" + ApkInfo.GetTipsLastName(), 1f, false);
			} else {
				mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-2" + ApkInfo.GetTipsLastName(), 1f, false);
			}
		}
		inPass = false;
		yield return new WaitForSeconds(5f);
	}

	/// <summary>
	/// Only the animal that matches gSelect plays its success animation. After 1 s plus 5 s,
	/// question 1 moves to question 2, and question 2 ends level 1 through TNextGame.
	/// </summary>
	IEnumerator TPlaySuc(){
		mSound.PlayShort("aa_animal_effect_sound",MDefine.GetAnimalEffectSoundNameByPrefab_CH(LearnFLSpine.gSelect.prefab,"yes"),1);

		for(int i = 0;i < spineList.Count;i++){
			LearnFLSpine lfs = spineList [i];
			if (lfs == LearnFLSpine.gSelect) {
				lfs.PlaySuc ();
			}
		}

		yield return new WaitForSeconds(1f);
		if(mGuanka.queIndex == 1){
			mSound.PlayTip("learnfirstlast_sound","game-tips2-6-3-5" + ApkInfo.GetTipsLastName(), 1f, false);
		} else {
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-10" + ApkInfo.GetTipsLastName(), 1f, false);
		}
		yield return new WaitForSeconds(5f);
			
		if(mGuanka.queIndex == 1){
			mGuanka.queIndex++;
			setQueTips();	
		}else {
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-14" + ApkInfo.GetTipsLastName(), 1f, false);
			StartCoroutine("TNextGame");
		}
	}

	/// <summary>
	/// Plays the prompt for the current question and re-opens input.
	/// </summary>
	void setQueTips(){
		if(mGuanka.queIndex == 1){
			mSound.PlayTip("learnfirstlast_sound","game-tips2-6-3-1" + ApkInfo.GetTipsLastName(), 1f, true);
		} else {
			mSound.PlayTip("learnfirstlast_sound","game-tips2-6-3-7" + ApkInfo.GetTipsLastName(), 1f, true);
		}
		inPass = false;
	}

	/// <summary>
	/// Shuffles the four group types. setGuanKa2Data uses only the first two.
	/// </summary>
	List<string> GetTypeList(){
		List<string> aRes = new List<string>{"ball","ti","muc","fengz"};
		return Common.BreakRank(aRes);
	}

	/// <summary>
	/// Returns the two animal names for a group type. "ball" picks one of two pairs at random by
	/// the parity of a random value. An unknown type returns null.
	/// </summary>
	List<string> getTypePrefabs(string _type){
		List<string> aRes = null;
		switch(_type){
		case "ball":
			if(Common.GetRandValue(1,20) % 2 == 0){
				aRes = new List<string>{"pig","horse"};
			} else {
				aRes = new List<string>{"pigeon","rabbit"};
			}

			break;
		case "ti":
			aRes = new List<string>{"duck","dog"};
			break;
		case "muc":
			aRes = new List<string>{"cat","fox"};
			break;
		case "fengz":
			aRes = new List<string>{"dog","goose"};
			break;
		}
		return aRes;
	}

	/// <summary>
	/// Unknown types return Vector3.zero.
	/// </summary>
	Vector3 getTypePPos(string _type){
		Vector3 aRes = Vector3.zero;
		switch(_type){
		case "ball":
			aRes = new Vector3(-400f,-207f,0);
			break;
		case "ti":
			aRes = new Vector3(-376f,153f,0);
			break;
		case "muc":
			aRes = new Vector3(-79f,-8f,0);
			break;
		case "fengz":
			aRes = new Vector3(344f,-133f,0);
			break;
		}
		return aRes;
	}

	/// <summary>
	/// Builds two groups from the first two shuffled types. Each group gets its type's animal pair
	/// and is placed at gamesPoss. Only a "ball" group has shootGo called on it. The submit button
	/// is then shown for this level.
	/// </summary>
	void setGuanKa2Data(){
		groups.Clear();
		List<string> typePrefabs = GetRandomPrefabNames();
		List<string> typeStr = GetTypeList();
		mSound.PlayShort("select0");
		for(int i = 0;i < 2;i++){
			LearnFLGroup g = UguiMaker.newGameObject("group_" + i,roleContain.transform).AddComponent<LearnFLGroup>();
			string t = typeStr [i];
			List<string> tr = getTypePrefabs (t);
			g.setData (tr[0], tr[1], t);
			g.transform.localPosition = gamesPoss [i];

			if (t == "ball") {
				g.shootGo ();
			}

			groups.Add (g);
		}
		inPass = false;
		showSubmit ();
		mSound.PlayTip("learnfirstlast_sound","game-tips2-6-3-11" + ApkInfo.GetTipsLastName(), 1f, true);
	}
		
	int dogIndex {
		get;
		set;
	}

	/// <summary>
	/// Inserts "dog" at a random index among the four shuffled names, giving five animals that fill
	/// the five Game3Poss slots. dogIndex is kept so later questions can target the neighbours of
	/// the dog. Assumes submit was created in level 2, since closeSub uses it directly.
	/// </summary>
	IEnumerator TsetGuanKa3Data(){
		closeSub ();
		spineList.Clear();
		List<string> prefabNames = GetRandomPrefabNames();
		dogIndex = Common.GetRandValue(1,3);
		prefabNames.Insert (dogIndex, "dog");
		Vector3 startScale = Vector3.zero;
		Vector3 endScale = Vector3.one;
		for(int i = 0;i < prefabNames.Count;i++){
			string prefabName = prefabNames [i];
			LearnFLSpine spine = ResManager.GetPrefab("learnfirstlast_prefab",prefabName).AddComponent<LearnFLSpine>();
			Vector3 pos = Game3Poss[i];
			UguiMaker.InitGameObj(spine.gameObject,roleContain.transform,prefabName,pos,Vector3.one);
			spine.setData(prefabName,i,"middle");
			spine.SetSpineName();
			spine.showce();
			mSound.PlayShort ("素材出现通用音效");
			endScale = spine.MEndScale;
			for(float j = 0;j < 1;j+=0.1f){
				spine.transform.localScale = Vector3.Lerp(startScale,endScale,j);
				yield return new WaitForSeconds(0.01f);
			}
			spine.transform.localScale = endScale;
			spine.PlayIdle();
			spineList.Add(spine);

			yield return new WaitForSeconds(0.4f);
		}


		yield return new WaitForSeconds(1f);
		setGameQues();
	}

	List<Vector3> Game3Poss = new List<Vector3>{new Vector3(-387f,-110f,0f),new Vector3(-187f,-110f,0f),new Vector3(-11f,-110f,0f),
		new Vector3(165f,-110f,0f),new Vector3(345f,-110f,0f)};
	/// <summary>
	/// Marks exactly one index as "first", the answer chackResult accepts, and every other animal
	/// as "middle". An out-of-range index marks none.
	/// </summary>
	void setQueAnimal(int _index){
		for(int i = 0;i < spineList.Count;i++){
			if(i == _index){
				spineList [i].setPosType ("first");
			} else {
				spineList [i].setPosType ("middle");
			}
		}
	}

	/// <summary>
	/// Question 1 targets the last animal in the row, question 2 the animal after the dog, and any
	/// later question the one before it. For example, dogIndex 2 makes question 2 target index 3
	/// and question 3 target index 1.
	/// </summary>
	void setGameQues(){
		if(mGuanka.queIndex == 1){
			setQueAnimal (spineList.Count - 1);
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-15" + ApkInfo.GetTipsLastName(), 1f, true);
		} else if (mGuanka.queIndex == 2) {
			setQueAnimal (dogIndex + 1);
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-16" + ApkInfo.GetTipsLastName(), 1f, true);
		} else {
			setQueAnimal (dogIndex - 1);
			mSound.PlayTip ("learnfirstlast_sound", "game-tips2-6-3-19" + ApkInfo.GetTipsLastName(), 1f, true);
		}

		inPass = false;
	}


	Image submit {
		get;
		set;
	}

	/// <summary>
	/// Created lazily, with a 100×100 collider so the raycast in Update can hit it. Later calls
	/// reset the sprite, move it to the front and re-enable it.
	/// </summary>
	void showSubmit(){
		if (null == submit) {
			submit = UguiMaker.newImage ("submit", transform,"learnfirstlast_sprite","btn_ok_up",true);
			BoxCollider2D mBoxcollider = submit.gameObject.AddComponent<BoxCollider2D> ();
			mBoxcollider.size = new Vector2 (100, 100);
			submit.transform.localPosition = new Vector3(548f,-281f,0f);
			submit.transform.localScale = Vector3.one * 0.7f;
		} else {
			submit.sprite = ResManager.GetSprite("learnfirstlast_sprite","btn_ok_up");
			submit.transform.SetAsLastSibling ();
			if(!submit.enabled){
				submit.enabled = true;
			}
		}
	}

	void closeSub(){
		submit.enabled = false;
	}

	/// <summary>
	/// Level and question state. guanka_last caps the game at three levels.
	/// </summary>
	public class Guanka {
		public Guanka(){
			guanka_last = 3;
		}
		public int guanka {
			get;
			set;
		}
		public int guanka_last {
			get;set;
		}
		public List<Vector3> animalPoss {
			get;set;
		}

		public int queIndex {
			get;
			set;
		}
		/// <summary>
		/// Every level starts at question 1. Only level 1 has animal positions, and animalPoss is
		/// null for every other level.
		/// </summary>
		public void Set(int _guanka){
			guanka = _guanka;
			if (null != animalPoss) {
				animalPoss = null;
			}
			queIndex = 1;
			switch(_guanka){
			case 1:
				List<Vector3> mAni = new List<Vector3>();
				mAni.Add(new Vector3(85f,35f,0f));
				mAni.Add(new Vector3(323f,-119f,0f));
				mAni.Add(new Vector3(-111f,-84f,0f));
				mAni.Add(new Vector3(-399f,-125f,0f));
				mAni.Add(new Vector3(35f,-306f,0f));
				animalPoss = mAni;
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

	/// <summary>
	/// Static handle to the running controller, assigned in TInit.
	/// </summary>
	public static LearnFirstLastCtr mTransform {
		get;
		set;
	}
}
