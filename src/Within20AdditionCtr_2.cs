/*
 * Runs a two-stage make-ten addition game on a Unity UI canvas. Stage one has the player drag food
 * to complete ten and type the numbers of a split equation. Stage two is a road map whose
 * correct-road nodes are answered in order before the dog is sent along that road. The nested
 * Guanka object holds each round's numbers and object lists, and setGameData rebuilds the scene
 * from it. Update turns clicks, drags and submit presses into game actions, and the EquationInput
 * callbacks write typed digits into equation slots or road nodes. A correct answer starts
 * TNextGame, which advances the round counter and calls setGameData again or ends the game, while
 * inPass blocks input during animations and transitions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class Within20AdditionCtr_2 : MonoBehaviour {
	/// <summary>
	/// Round state shared by the controller: guanka is the stage number, currtimes counts finished
	/// rounds, partOne and partTwo are the two addends, and the lists hold the objects TcreateFood
	/// builds so Update and checkFinishChoose can find them.
	/// </summary>
	public class Guanka
	{
		/// <summary>
		/// Rounds finished in stage one. TplayDemo and TNextGame increment it and Set reads it: 0
		/// is the demo round, and 1 and 2 force partOne to 8.
		/// </summary>
		public int currtimes = 0;
		public int guanka{get;set;}
		public int guanka_last{get;set;}
		public int partOne = 0;
		public int partTwo = 0;
		public int foodId = 0;
		/// <summary>
		/// Compared in TNextGame with currtimes after the increment. With 3, stage one moves on
		/// once currtimes reaches 4.
		/// </summary>
		public int maxTimes = 3;
		public int okroad{get;set;}
		public int map{get;set;}
		public int begin{get;set;}
		/// <summary>
		/// First-addend food in the ten-grid; these items never get colliders, so they cannot be
		/// dragged.
		/// </summary>
		public List<GameObject> partOneList = new List<GameObject>();
		/// <summary>
		/// Second-addend food; in a played round these carry colliders and are the items the player
		/// drags.
		/// </summary>
		public List<GameObject> partTwoList = new List<GameObject>();
		/// <summary>
		/// Home position of each draggable item keyed by its object name, used to send an item back
		/// after a drop that misses a slot.
		/// </summary>
		public Dictionary<string,Vector3> P2VecDic = new Dictionary<string, Vector3>();
		/// <summary>
		/// Invisible drop slots left empty by the first addend; a slot counts as filled once its
		/// collider is turned off.
		/// </summary>
		public List<GameObject> partTwoLeftList = new List<GameObject> ();
		public Guanka()
		{
			guanka_last = 2;
		}
		/// <summary>
		/// Draws new numbers for a round and resets per-stage data. It must run before TcreateFood,
		/// since P2VecDic is cleared here and Dictionary.Add in TcreateFood throws on a name that
		/// is already present.
		/// </summary>
		public void Set(int _guanka)
		{
			guanka = _guanka;
			partOneList.Clear ();
			partTwoList.Clear ();
			partOne = Common.GetRandValue (6, 8);
			// The bounds handed to GetRandValue are 11 - partOne and partOne - 1, e.g. 4 and 6 for
			// partOne 7.
			partTwo = Common.GetRandValue (11 - partOne, partOne - 1);
			foodId = Common.GetRandValue (1, 7);
			// The demo round (stage 1, currtimes 0) is fixed to 8 + 3 with food 6, because
			// TplayDemo's scripted moves index second-addend items 0 to 2 and fill exactly two
			// empty cells.
			if (_guanka == 1 && currtimes == 0) {
				partOne = 8;
				partTwo = 3;
				foodId = 6;
			}
			// Rounds 1 and 2 after the demo reset partOne to 8 after partTwo has already been
			// drawn with the earlier partOne.
			if (currtimes == 1 || currtimes == 2) {
				partOne = 8;
			}

			P2VecDic.Clear ();
			// Stage 1 empties the slot list because TcreateFood only appends to it. Stage 2 picks
			// which of the three roads is correct (okroad), whether its values are odd or even
			// (begin), and which background and layout to use (map).
			switch(_guanka)
			{
			case 1:
				partTwoLeftList.Clear();
				maxTimes = 3;
				break;
			case 2:
				okroad = Common.GetRandValue(1,3);
				begin = Common.GetRandValue(1,2);
				map = Common.GetRandValue(2,4);
				maxTimes = 1;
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
	/// One round-state instance is reused for every round; Set overwrites its fields rather than
	/// replacing it.
	/// </summary>
	public Guanka mGuanka = new Guanka();
	public static 	Within20AdditionCtr_2 mtransform{ get; set; }
	private RawImage bg {get;set;}
	public SoundManager mSound { get; set; }
	Vector3 startFoodPos = new Vector3(-352,166,0);
	Within20MapInfo_2 mapinfo = new Within20MapInfo_2();
	/// <summary>
	/// Added to the pointer position while dragging; at zero the item's anchor follows the pointer
	/// exactly.
	/// </summary>
	Vector3 temp_select_offset = new Vector3(0,0,0);
	List<Vector3> roadPoss = new List<Vector3>();
	int errNum = 30;
	WinSpineCtr_2 dogSpine { get; set; }
	Image home { get; set; }
	/// <summary>
	/// The SoundManager is added in Awake so mSound exists before Start and before any callback
	/// plays a sound.
	/// </summary>
	void Awake(){
		mSound = gameObject.AddComponent<SoundManager>();
	}
	/// <summary> 开局的关卡（凑十法（二）从第二关开始）、小狗的资源包、结束后的重玩：凑十法（一）换掉它们 </summary>
	protected virtual int firstGuanka { get { return 2; } }
	protected virtual string dogBundle { get { return "within20addition2_prefab"; } }
	/// <summary>
	/// Handed to the game-over panel in TNextGame as the action run on replay.
	/// </summary>
	protected virtual System.Action replay { get { return Within20_Control.instance.Reset; } }
	/// <summary>
	/// With stage 2 as the first stage, isNextGuanka is true, so setGameData adds a title star.
	/// mtransform is assigned only after the scene is built.
	/// </summary>
	void Start () {
		SoundManager.instance.PlayBgAsync ("bgmusic_loop1", "bgmusic_loop1",0.3f);
		bg = UguiMaker.newRawImage ("bg", transform, "within20addition_texture", "bg_1");
		this.setGameData (firstGuanka, firstGuanka == 2);
		mtransform = this;
	}

	EquationInput inputobj {get;set;}
	GameObject currFood { get; set; }
	string currBgName { get; set; }
	string currGoName { get; set; }
	GameObject currEqGo { get; set; }
	private ParticleSystem mOKBtn_Effect{get;set;}
	/// <summary>
	/// True while clicks must be ignored: during TplayMark, after a correct submit, and while stage
	/// two finishes. setGameData clears it at the start of each round.
	/// </summary>
	bool inPass {get;set;}
	/// <summary>
	/// Set when a press lands on the submit button, so the answer is judged on the following
	/// release rather than on the press.
	/// </summary>
	bool isdownSub{ get; set; }
	/// <summary>
	/// Handles one click cycle: the press picks what was hit, holding moves a picked food item, and
	/// the release drops it and judges a pending submit. Nothing runs while inPass is set or the
	/// number panel is visible, so the panel must be closed before the scene reacts again.
	/// </summary>
	void Update()
	{
		if(inPass || (null != inputobj && (inputobj.gameObject.active)))
			return;
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
			if(hits != null)
			{
				// The picked objects are cleared on every press, so a drag continues only for an
				// item hit by this press.
				currFood = null;
				currBgName = null;
				currGoName = null;
				foreach(RaycastHit2D hit in hits)
				{
					GameObject go = hit.collider.gameObject;
					if(null != go)
					{
						// Objects are told apart by the text before the first underscore, e.g.
						// food_2 gives food and num2bgImage_go2 gives num2bgImage.
						string topname = go.name.Split('_')[0];
						if(topname == "food")
						{
							currFood = go;
							// Drawn above its siblings while it is being dragged.
							currFood.transform.SetAsLastSibling();
							mSound.PlayShort ("within20addition_sound", "点击拖拽水果");
						}
						else if( topname == "resultNumbgImage" ||
							 topname == "num2bgImage" ||
							 topname == "num3bgImage")
						{
							// For an equation slot, the part after the underscore (go1 or go2)
							// tells which equation it belongs to. The parent is kept so typed
							// digits are drawn into that equation.
							currBgName = topname;
							currGoName = go.name.Split('_')[1];
							currEqGo = go.transform.parent.gameObject;
							// The slot's position is made relative to the controller by adding its
							// parent's local position.
							showInput(go.transform.localPosition + go.transform.parent.localPosition);
						}
						else if(go.name == "submit")
						{
							mSound.PlayShort("button_down");
							Image btnImg = go.GetComponent<Image>();
							btnImg.sprite = ResManager.GetSprite("within20addition_sprite","btn_ok_down");
							isdownSub = true;
						}
						else if(topname == "node")
						{
							// Nodes that are already answered are ignored. A node whose mID is 0
							// can always be opened. Any other correct-road node opens only when
							// the entry before it in roadEqList is answered, so the road is filled
							// in order.
							RoadEq_2 temp_roadeq = go.GetComponent<RoadEq_2>();
							if(!temp_roadeq.isInputOk)
							{
								Vector3 showPos = go.transform.localPosition;
								// Nodes high on the screen open the panel 410 units lower, and
								// nodes near the left edge open it 140 units further right.
								if(showPos.y > 20)
								{
									showPos += new Vector3(0,-410,0);
								}
								if(showPos.x < -500)
								{
									showPos += new Vector3(140,0,0);
								}
								if(temp_roadeq.mID == 0)
								{
									RoadEq_2.gSlect = temp_roadeq;
									showInput(showPos);
								}
								else if(temp_roadeq.isOkRoad)
								{
									// setGameData gives each correct-road node its index j and
									// adds the nodes to roadEqList in that order, so mID - 1 is
									// read as the previous node.
									RoadEq_2 temp_roadeq1 = roadEqList[temp_roadeq.mID - 1] as RoadEq_2;
									if(temp_roadeq1.isInputOk)
									{
										RoadEq_2.gSlect = temp_roadeq;
										showInput(showPos);
									}
								}
							}

						}
					}
				}
			}
		}
		if (Input.GetMouseButton (0) && null != currFood) 
		{
			// Each frame the button is held, the item's anchored position is set from the pointer
			// in the controller's local space.
			currFood.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
		}
		if(Input.GetMouseButtonUp(0))
		{
			Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The release test casts with a zero direction at the pointer's world point, finding
			// the colliders under the pointer. A slot is only looked for while an item is being
			// dragged.
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			bool isInbox = false;
			GameObject boxGo = null;
			if(hits != null)
			{
				foreach(RaycastHit2D hit in hits)
				{
					GameObject go = hit.collider.gameObject;
					if(null != go && null != currFood)
					{
						if(go.name.Split('_')[0] == "boxImg")
						{
							isInbox = true;
							boxGo = go;
							break;
						}
					}
				}
			}
			// A drop on an empty slot snaps the item there and turns off both colliders. The item
			// can no longer be picked up, and checkFinishChoose counts the slot as filled.
			if(isInbox)
			{
				mSound.PlayShort ("进去");
				currFood.transform.localPosition = boxGo.transform.localPosition;
				BoxCollider2D temp_box1 = currFood.GetComponent<BoxCollider2D> ();
				temp_box1.enabled = false;
				BoxCollider2D temp_box = boxGo.GetComponent<BoxCollider2D>();
				temp_box.enabled = false;
			}
			else if(null != currFood)
			{
				mSound.PlayShort ("within20addition_sound", "水果反弹原位");
				// Any other drop sends the item back to its home position stored by TcreateFood.
				Vector3 lpos = mGuanka.P2VecDic [currFood.name];
				currFood.transform.localPosition = lpos;
			}
			// Submit is judged in two steps: first all empty cells must be filled, then the typed
			// numbers are checked. Either failure records an error, plays a hint and restores the
			// raised button sprite.
			if (isdownSub) {
				if( !checkFinishChoose())
				{
					GlobalParam.AddQuesError ();
					mSound.PlayShort ("button_up");
					mSound.PlayTip ("within20addition_sound", "game-tips2-1-2-11"+ApkInfo.GetTipsLastName(),1,false);
					submit.sprite =  ResManager.GetSprite("within20addition_sprite","btn_ok_up");
				}
				else  if (checkInputResult ()) {
					// The star effect is created once under the submit button and reused in later
					// rounds.
					if(null == mOKBtn_Effect)
					{
						mOKBtn_Effect = ResManager.GetPrefab ("effect_star0", "effect_star1").GetComponent<ParticleSystem> ();
						UguiMaker.InitGameObj (mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					}

					GlobalParam.AddQuesCorrect ();
					mSound.PlayShort ("within20addition_sound", "奖章解冻的特效声"); 
					// inPass stays set until setGameData for the next round clears it.
					inPass = true;
					mOKBtn_Effect.Play ();
					StartCoroutine (TNextGame ());
				} else {
					GlobalParam.AddQuesError ();
					mSound.PlayShort ("button_up");
					mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-6"+ApkInfo.GetTipsLastName(),1,false);
					submit.sprite = ResManager.GetSprite("within20addition_sprite","btn_ok_up");
				}
				isdownSub = false;
			}
		}
	}

	/// <summary>
	/// Returns true only when every slot in partTwoLeftList has its collider turned off by a drop;
	/// with no slots listed it returns true. On failure it starts a pulse on every food item of
	/// both addends as a hint.
	/// </summary>
	bool checkFinishChoose()
	{
		bool temp_retval = true;
		Debug.Log ("mGuanka.partTwoLeftList.Count : " + mGuanka.partTwoLeftList.Count);
		for (int i = 0; i < mGuanka.partTwoLeftList.Count; ++i) {
			GameObject temp_go = mGuanka.partTwoLeftList [i] as GameObject;
			BoxCollider2D temp_box = temp_go.GetComponent<BoxCollider2D> ();
			if (temp_box.enabled) {
				temp_retval = false;
				break;
			}
		}
		if (!temp_retval) {
			for (int i = 0; i < mGuanka.partOneList.Count; ++i) {
				GameObject temp_go = mGuanka.partOneList [i] as GameObject;
				StartCoroutine(TScaleFood (temp_go));
			}
			for (int i = 0; i < mGuanka.partTwoList.Count; ++i) {
				GameObject temp_go = mGuanka.partTwoList [i] as GameObject;
				StartCoroutine(TScaleFood (temp_go));
			}
		}
		return temp_retval;
	}
	/// <summary>
	/// Grows the object by 0.5 on each axis and shrinks it back, stepping the lerp by _speed and
	/// waiting 0.01 s per step. The default 0.02 gives 50 steps each way and 0.1 gives 10. The
	/// scale read on entry is the one restored at the end.
	/// </summary>
	IEnumerator TScaleFood(GameObject go,float _speed = 0.02f)
	{
		Vector3 startScale1 = go.transform.localScale;
		Vector3 startScale2 = startScale1 + Vector3.one * 0.5f;
		for(float i = 0; i < 1; i += _speed)
		{
			go.transform.localScale = Vector3.Lerp(startScale1, startScale2, i);
			yield return new WaitForSeconds(0.01f);
		}
		// Exact end values are set after each loop because the float steps stop short of 1.
		go.transform.localScale = startScale2;
		for(float i = 0; i < 1; i += _speed)
		{
			go.transform.localScale = Vector3.Lerp(startScale2, startScale1, i);
			yield return new WaitForSeconds(0.01f);
		}
		go.transform.localScale = startScale1;
	}
	/// <summary>
	/// Restarts from the demo: stage 1 with currtimes 0 makes setGameData play TplayDemo and Set
	/// use the fixed 8 + 3 numbers.
	/// </summary>
	protected void reGame()
	{
		mGuanka.currtimes = 0;
		bg.texture = ResManager.GetTexture ("within20addition_texture", "bg_1");
		this.setGameData (1, true);
	}
	GameObject game1Go{get;set;}
	GameObject foodContain{get;set;}
	GameObject game2Go{get;set;}
	private Image markGo { get; set; }
	/// <summary>
	/// Tears down the last round and builds the given stage. Set runs first so the new numbers and
	/// cleared lists are ready. Then the input panel, equations, demo, dog, submit button, mark bar
	/// and home from the earlier round are destroyed or hidden before the new objects are made.
	/// isNextGuanka only adds a title star in stage two.
	/// </summary>
	void setGameData(int guanka,bool isNextGuanka = false)
	{
		mGuanka.Set (guanka);
		inPass = false;
		if(null != inputobj)
		{
			inputobj.close ();
		}
		if(null != game1Go)
		{
			GameObject.Destroy (game1Go);
		}
		if(null != game2Go)
		{
			GameObject.Destroy (game2Go);
		}
		if(null != dogSpine)
		{
			dogSpine.gameObject.active = false;
		}

		if (null != submit) {
			this.submit.enabled = false;
			this.submit.GetComponent<BoxCollider2D> ().enabled = false;
		}
		if(markGo != null)
		{
			GameObject.Destroy (markGo.gameObject);
			markGo = null;
		}
		if (null != home) {
			home.enabled = false;
		}
		// With currtimes 0 the demo plays and later calls setGameData(1) itself. Otherwise a fresh
		// game1Go receives the food and, after the pop-in, the two equations.
		if(guanka == 1)
		{
			if(null != demoGo)
			{
				GameObject.Destroy (demoGo);
			}
			demoGo = null;
			if(mGuanka.currtimes == 0)
			{
				TopTitleCtl.instance.Reset ();
				StartCoroutine(TplayDemo());
			}
			else{
				
				game1Go = UguiMaker.newGameObject ("game1Go",transform);
				StartCoroutine(TcreateFood(game1Go.transform,mGuanka.partOne,mGuanka.partTwo,mGuanka.foodId,startFoodPos,false));
				inPass = false;
			}
		}
		else
		{
			if (isNextGuanka) {
				TopTitleCtl.instance.AddStar ();
			}
			// roadEqList is rebuilt below and holds only the correct road's nodes.
			roadEqList.Clear();
			int map = mGuanka.map;
			bg.texture = ResManager.GetTexture ("within20addition_texture", "bg_"+map);

			game2Go = UguiMaker.newGameObject ("game2Go", transform);
			List<int> temp_abc = null;
			List<int> okroads = null;
			List<int> vinit;
			// Roads 1 to 3 are built from the map's node positions and rotations. A wrong road
			// takes its values from the list BreakRank returns for 12 to 17. The correct road gets
			// 11, 13, 15, 17 when begin is 1, or 12, 14, 16, 18 otherwise, and value j goes to
			// node j.
			for(int i = 1; i < 4; ++i)
			{
				List<Vector3> temp_v = mapinfo.getMapRoadPos (map, i);
				List<float> temp_fs = mapinfo.getMapRoadPosRotation (map, i);
				vinit = new List<int> (); 
				vinit.Add (12);
				vinit.Add (13);
				vinit.Add (14);
				vinit.Add (15);
				vinit.Add (16);
				vinit.Add (17);
				List<int> temp_vi = Common.BreakRank (vinit);
				bool isokroad = false;
				int selfId = 0;
				// okroads is filled only on the pass where i equals mGuanka.okroad, and the mark
				// bar below reads it.
				if (i == mGuanka.okroad) {
					if (mGuanka.begin == 1) {
						vinit = new List<int> ();
						vinit.Add (11);
						vinit.Add (13);
						vinit.Add (15);
						vinit.Add (17);
						temp_abc = vinit ;
					} else {
						vinit = new List<int> (); 
						vinit.Add (12);
						vinit.Add (14);
						vinit.Add (16);
						vinit.Add (18);
						temp_abc = vinit;
					}
					isokroad = true;
					okroads = temp_abc;
				} else {
					temp_abc = temp_vi;
				}
				for(int j = 0; j < temp_v.Count; ++j)
				{
					GameObject temp_go = UguiMaker.newGameObject ("node_"+i+"_"+j, game2Go.transform);
					BoxCollider2D bc2 = temp_go.AddComponent<BoxCollider2D> ();
					bc2.size = new Vector2 (206,80);
					RoadEq_2 temp_roadeq = temp_go.AddComponent<RoadEq_2> ();
					// Only correct-road nodes get their index as selfId and join roadEqList; nodes
					// on the other roads get 0.
					if(isokroad){
						selfId = j;
					}
					temp_roadeq.setData (map,temp_fs [j],temp_abc [j],isokroad,selfId);
					temp_go.transform.localPosition = temp_v [j];
					if (isokroad) {
						roadEqList.Add (temp_roadeq);
					}
				}
			}

			// Extra nodes outside the three roads take 17 down to 12 by position and use the
			// shorter setData, without a correct-road flag or id.
			List<Vector3> erroads = mapinfo.getMapErrRoadPos (map);
			vinit = new List<int> (); 
			vinit.Add (17);
			vinit.Add (16);
			vinit.Add (15);
			vinit.Add (14);
			vinit.Add (13);
			vinit.Add (12);
			List<int> erroadsid = vinit;
			List<float> errotation = mapinfo.getMapErrRotation (map);
			for(int u = 0; u < erroads.Count; ++u)
			{
				GameObject temp_go = UguiMaker.newGameObject ("node_za_"+u, game2Go.transform);
				BoxCollider2D bc2 = temp_go.AddComponent<BoxCollider2D> ();
				bc2.size = new Vector2 (206,80);
				RoadEq_2 temp_roadeq = temp_go.AddComponent<RoadEq_2> ();
				temp_roadeq.setData (map,errotation[u],erroadsid[u]);
				temp_go.transform.localPosition = erroads [u];
			}
			// The dog prefab is loaded once with a shadow drawn behind it; later rounds only reset
			// its scale and show it. It is then moved to the top of the draw order and placed at
			// the map's dog position.
			if (null == dogSpine) {
				dogSpine = ResManager.GetPrefab (dogBundle,"dog").GetComponent<WinSpineCtr_2> ();
				GameObject dogobj = UguiMaker.InitGameObj (dogSpine.gameObject, transform, "dog",new Vector3(-496,73,0));
				Image temp_img = UguiMaker.newImage ("shader", dogobj.transform, "within20addition_sprite", "shadow_40");
				temp_img.transform.localScale = Vector3.one;
				temp_img.transform.localPosition = new Vector3(0,9,0);
				temp_img.transform.SetAsFirstSibling ();
			} else {
				dogSpine.transform.localScale = Vector3.one;
				dogSpine.gameObject.active = true;
			}
			dogSpine.gameObject.transform.SetAsLastSibling ();
			dogSpine.transform.localPosition = mapinfo.getDogPos (map);
			dogSpine.PlaySpine ("Idle");
			if (null == markGo) {
				markGo = UguiMaker.newImage ("markGo", transform, "within20addition_sprite", "markbg");
				markGo.transform.localPosition = new Vector3 (-467, -362);
			}
			// The bar shows each correct-road value as two grey digits 20 units apart: a fixed 1
			// and the value modulo 10, so 13 draws 1 and 3. Marks are 70 units apart, and
			// setToMark later turns a pair white.
			Vector3 startmarkPos = new Vector3 (-108, 00);
			Color temp_gray = new Color (183f / 255, 183f / 255, 183f / 255);
			for (int i = 0; i < okroads.Count; ++i) {
				GameObject go = UguiMaker.newGameObject ("markchild_" + i, markGo.transform);
				Image sub = UguiMaker.newImage ("numbg", go.transform, "within20addition_sprite", "markNumbg");
				Image item1 = UguiMaker.newImage ("num_1", go.transform, "public", "default" + 1);
				item1.transform.localPosition = new Vector3 (-12, 00);
				item1.transform.localScale = Vector3.one * 0.2f;
				item1.color = temp_gray;
				Image item = UguiMaker.newImage ("num_2", go.transform, "public", "default" + okroads [i] % 10);
				item.transform.localScale = Vector3.one * 0.2f;
				item.transform.localPosition = new Vector3 (8, 00);
				item.color = (temp_gray);
				go.transform.localPosition = startmarkPos + new Vector3 (i * 70, 00);
			}
			// Map 2 uses home sprite 2, and every other map uses sprite 3.
			int homeCode = 3;
			if (mGuanka.map == 2) {
				homeCode = 2;
			}
			if (null == home) {
				home = UguiMaker.newImage ("home", transform, "within20addition_sprite", "home_" + homeCode);
				home.transform.localPosition = new Vector3 (600, -212);
			} else {
				home.sprite = ResManager.GetSprite ("within20addition_sprite", "home_" + homeCode);
				home.enabled = true;
			}
			home.transform.SetAsLastSibling ();
			// Input stays blocked until TplayMark has finished showing the marks.
			inPass = true;

			StartCoroutine(TplayMark());


			if(mGuanka.begin == 1)
			{
				mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-3"+ApkInfo.GetTipsLastName(),1,true);
			}
			else
			{
				mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-4"+ApkInfo.GetTipsLastName(),1,true);
			}
		}
	}

	/// <summary>
	/// After 2 s, lights marks 0 to 3 one at a time for 1 s each with a pulse, then clears inPass.
	/// The loop count of four matches the four correct-road values.
	/// </summary>
	IEnumerator TplayMark()
	{
		yield return new WaitForSeconds (2);
		for(int i = 0; i < 4; ++i)
		{
			setToMark (i, true);
			yield return new WaitForSeconds (1);
			closeMark (i);
			yield return new WaitForSeconds (0.02f);
		}
		inPass = false;
	}

	/// <summary>
	/// Turns both digits of the mark at index white. isscale also pulses the mark through
	/// TScaleFood at speed 0.1, which is 10 steps each way.
	/// </summary>
	void setToMark(int index,bool isscale = false)
	{
		Color temp = Color.white;
		GameObject go = markGo.transform.Find ("markchild_"+index).gameObject;
		Image item = go.transform.Find ("num_1").gameObject.GetComponent<Image> ();
		Image item1 = go.transform.Find ("num_2").gameObject.GetComponent<Image> ();
		item.color = item1.color = temp;

		if(isscale)
		{
			StartCoroutine(TScaleFood(go,0.1f));
		}
	}
	/// <summary>
	/// Returns the mark at index to the grey used when the bar is built.
	/// </summary>
	void closeMark(int index)
	{
		Color temp = new Color (183f / 255, 183f / 255, 183f / 255);
		Image item = markGo.transform.Find ("markchild_"+index+"/num_1").gameObject.GetComponent<Image> ();
		Image item1 = markGo.transform.Find ("markchild_"+index+"/num_2").gameObject.GetComponent<Image> ();
		item.color = item1.color = temp;
	}

	InputToolCtl imput{get;set;}
	void showInput1(Vector3 pos)
	{
	}
	Image wall { get; set; }

	/// <summary>
	/// Does nothing while the panel is visible. The EquationInput is built once and wired to three
	/// callbacks: digit typed, clear and finish. Each later call only moves it 200 units above pos,
	/// draws it on top and shows it.
	/// </summary>
	void showInput(Vector3 pos)
	{
		if(null != inputobj && inputobj.gameObject.active)
		{
			return;
		}
		if(null == inputobj)
		{
			InputInfoData input = new InputInfoData ();
			GameObject go = UguiMaker.newGameObject ("inputobj", transform);
			inputobj = go.AddComponent<EquationInput> ();
			inputobj.transform.localPosition = new Vector3 (318, -116);
			inputobj.init("within20addition",4,true,false);
			inputobj.SetInputNumberCallBack (getNumfromInputNumObj);
			inputobj.SetClearNumberCallBack (CleanInputNum);
			inputobj.SetFinishInputCallBack (FinishInputNum);
		}


		inputobj.transform.localPosition = pos+new Vector3(0,200,0);
		inputobj.transform.SetAsLastSibling ();
		mSound.PlayShort ("within20addition_sound", "点击输入框");
		inputobj.ShowEffect (string.Empty);
	}
	/// <summary>
	/// Runs when the panel's finish action fires. In stage two with a correct-road node selected,
	/// it first checks whether every node in roadEqList is answered; if so, the stage ends with
	/// mark 3 lit and TNextGame. Otherwise a non-empty entry is applied to the selected node: the
	/// string 10000 goes to checkReasult and anything else to setResult. The closing sound differs
	/// for an empty entry.
	/// </summary>
	void FinishInputNum()
	{
		string temp_str1 = "点击数字";
		string resultstr = inputobj.strInputNum;
		if(resultstr == string.Empty)
		{
			temp_str1 = "点击输入框";
		}
		if(RoadEq_2.gSlect != null && RoadEq_2.gSlect.isOkRoad && mGuanka.guanka == 2){
			bool temp_finishned = true;
			for(int i = 0; i < roadEqList.Count; ++i)
			{
				RoadEq_2 temp_query = roadEqList[i] as RoadEq_2;
				if(!temp_query.isInputOk)
				{
					temp_finishned = false;
					break;
				}
			}
			if(temp_finishned)
			{
				inPass = true;
				RoadEq_2.gSlect = null;
				playChooseSucSound (3);
				StartCoroutine(TNextGame ());
			}
			else if(resultstr != string.Empty)
			{
				if(resultstr == "10000"){
					RoadEq_2.gSlect.checkReasult ();
				}
				else{
					RoadEq_2.gSlect.setResult (resultstr);
				}
			}
		}
		else if(RoadEq_2.gSlect != null && resultstr != string.Empty)
		{
			if(resultstr == "10000")
			{
				RoadEq_2.gSlect.checkReasult ();
			}
			else{
				RoadEq_2.gSlect.setResult (resultstr);
			}
		}

		mSound.PlayShort ("within20addition_sound", temp_str1);
	}
	/// <summary>
	/// Clears the selected road node if there is one. In stage one it also hides the digits of the
	/// current equation slot, clearing a result slot as a whole.
	/// </summary>
	void CleanInputNum()
	{
		mSound.PlayShort ("within20addition_sound", "点击数字");
		if(null != RoadEq_2.gSlect)
		{
			RoadEq_2.gSlect.cleanResult ();
		}
		if(mGuanka.guanka == 1)
		{
			if(currGoName == "go1" || currBgName == "resultNumbgImage")
			{
				CleanInput ("result", currGoName);
			}
			else
			{
				CleanInput (currBgName, currGoName);
			}
		}
	}
	/// <summary>
	/// Called for each typed digit with the panel's whole current string. Stage one redraws the
	/// current equation slot. Stage two passes the string to the selected node with false as the
	/// second argument, unlike FinishInputNum's one-argument call.
	/// </summary>
	void getNumfromInputNumObj()
	{
		string resultstr = inputobj.strInputNum;
		if(resultstr == string.Empty )
		{
			return;
		}
		if(mGuanka.guanka == 1)
		{
			// go1 or a result background both mean a result slot, which shows up to two digits;
			// split-number slots show one.
			if(currGoName == "go1" || currBgName == "resultNumbgImage")
			{
				setNumToGo ("result", resultstr, currGoName);
			}
			else
			{
				setNumToGo (currBgName, resultstr, currGoName);
			}
		}
		else if(null != RoadEq_2.gSlect)
		{
			RoadEq_2.gSlect.setResult (resultstr,false);
		}
		mSound.PlayShort ("within20addition_sound", "点击数字");
	}

	/// <summary>
	/// Counts a correct answer, cheers, plays the dog's Succeed animation and lights mark id
	/// without a pulse.
	/// </summary>
	public void playChooseSucSound(int id)
	{
		GlobalParam.AddQuesCorrect ();
		mSound.PlayShort ("within20addition_sound", "欢呼0");
		dogSpine.PlaySpine ("Succeed");
		setToMark (id,false);
	}
	/// <summary>
	/// Counts an error, plays the hint and the dog's Defeated animation.
	/// </summary>
	public void playChooseErrSound()
	{
		GlobalParam.AddQuesError ();
		mSound.PlayTip ("within20addition_sound","game-tips4-2-2-6"+ApkInfo.GetTipsLastName(),1,false);
		dogSpine.PlaySpine ("Defeated");
	}
	public void playgohomeSound()
	{
		mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-5"+ApkInfo.GetTipsLastName(),1,false);
	}
	public void playClickWalkSound()
	{
		mSound.PlayOnly ("within20addition_sound", "走路",1,false);
	}
	public void playChooseErrRoadSound()
	{
		mSound.PlayTip ("within20addition_sound", "game-tips2-2-4-4"+ApkInfo.GetTipsLastName(),1,false);
	}

	/// <summary>
	/// Works on currEqGo, not on eqGoName. A result clear hides both result digits; num2bgImage or
	/// num3bgImage hides that one digit image.
	/// </summary>
	void CleanInput(string who,string eqGoName)
	{
		GameObject currgo = currEqGo;
		
		if(who == "result")
		{
			Image img1 = currgo.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
			img1.enabled = false;
			Image img2 = currgo.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
			img2.enabled = false;
		} 
		else
		{
			Image img = null;
			if(who == "num2bgImage")
			{
				img = currgo.transform.Find ("num2Image").gameObject.GetComponent<Image> ();
			}
			else if(who == "num3bgImage")
			{
				img = currgo.transform.Find ("num3Image").gameObject.GetComponent<Image> ();
			}
			img.enabled = false;
		}
	}
	/// <summary>
	/// Draws numstr into currEqGo. A result shows one digit at x 365 (eqGo1) or 441 (eqGo2), or two
	/// digits with the first moved to 345 or 421 and the second left where getEq or getTenEq placed
	/// it. A split slot shows only the last typed digit, so typing 1 then 2 leaves 2. Once every
	/// slot checkInput needs is shown, the submit button appears.
	/// </summary>
	void setNumToGo(string who,string numstr,string eqGoName)
	{
		GameObject currgo = currEqGo;
		Debug.Log ("numstr : "+numstr+";go.name : "+currgo.name);
		if(who == "result")
		{
			Image img1 = currgo.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
			Image img2 = currgo.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
			if( numstr.Length < 2)
			{
				img1.sprite = ResManager.GetSprite ("public", "default" + numstr);
				img1.SetNativeSize ();
				img1.transform.localScale = Vector3.one * 0.3f;
				Vector3 p = img1.transform.localPosition;
				if(currgo.name == "eqGo1")
				{
					img1.transform.localPosition = new Vector3 (365, 0, 0);
				}
				else
				{
					img1.transform.localPosition = new Vector3 (441, 0, 0);
				}
				img1.enabled = true;
				img2.enabled = false;
			}
			else
			{
				string temp = numstr.Substring (0, 1);
				img1.sprite = ResManager.GetSprite ("public", "default" + temp);
				img1.transform.localScale = Vector3.one * 0.3f;
				img1.SetNativeSize ();
				img1.enabled = true;
				Vector3 p = img1.transform.localPosition;
				if(currgo.name == "eqGo1")
				{
					img1.transform.localPosition = new Vector3 (345, 0, 0);
				}
				else
				{
					img1.transform.localPosition = new Vector3 (421, 0, 0);
				}
				temp = numstr.Substring (1, 1);
				img2.sprite = ResManager.GetSprite ("public", "default" + temp);
				img2.transform.localScale = Vector3.one * 0.3f;
				img2.SetNativeSize ();
				img2.enabled = true;
			}
		} 
		else
		{
			string temp = numstr.Substring (numstr.Length-1, 1);
			Image img = null;
			if(who == "num2bgImage")
			{
				img = currgo.transform.Find ("num2Image").gameObject.GetComponent<Image> ();
			}
			else if(who == "num3bgImage")
			{
				img = currgo.transform.Find ("num3Image").gameObject.GetComponent<Image> ();
			}
			img.sprite = ResManager.GetSprite ("public", "default" + temp);
			img.transform.localScale = Vector3.one * 0.3f;
			img.SetNativeSize ();
			img.enabled = true;
		}
		if(checkInput ())
		{
			showSubmit ();
		}
	}

	/// <summary>
	/// True when eqGo1's result shows a digit, both split digits of eqGo2 show, and eqGo2's result
	/// shows a digit. It checks presence only, not values.
	/// </summary>
	bool checkInput()
	{
		GameObject go1 = game1Go.transform.Find ("eqGo/eqGo1").gameObject;
		Image img1 = go1.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
		Image img2 = go1.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
		if (!img1.enabled && !img2.enabled) {
			return false;
		}
		GameObject go2 = game1Go.transform.Find ("eqGo/eqGo2").gameObject;
		Image img21 = go2.transform.Find ("num2Image").gameObject.GetComponent<Image> ();
		Image img22 = go2.transform.Find ("num3Image").gameObject.GetComponent<Image> ();
		if (!img21.enabled || !img22.enabled) {
			return false;
		}
		Image img31 = go2.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
		Image img32 = go2.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
		if (!img31.enabled && !img32.enabled) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Takes the last character, e.g. a sprite named default7 gives 7; this is how digits are read
	/// back from images.
	/// </summary>
	string getNumstr(string str)
	{
		return str.Substring (str.Length-1, 1);
	}
	/// <summary>
	/// Checks the three rules of the split: both results equal partOne + partTwo, the first split
	/// number brings partOne to ten, and the two split numbers add up to partTwo. For 8 + 3 the
	/// only accepted entries are 11, 2, 1 and 11.
	/// </summary>
	bool checkInputResult()
	{
		GameObject go1 = game1Go.transform.Find ("eqGo/eqGo1").gameObject;
		Image img1 = go1.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
		Image img2 = go1.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
		// Digit values are read back from sprite names, not from stored input. A hidden second
		// image still holds its old sprite, so it adds no digit: a single entered digit is read
		// alone.
		string resultstr = getNumstr(img1.sprite.name) + (img2.enabled ? getNumstr(img2.sprite.name) : "");
		Debug.Log ("resultstr : "+resultstr);
		if (int.Parse(resultstr) != mGuanka.partOne + mGuanka.partTwo) {
			return false;
		}
		GameObject go2 = game1Go.transform.Find ("eqGo/eqGo2").gameObject;
		Image img21 = go2.transform.Find ("num2Image").gameObject.GetComponent<Image> ();
		Image img22 = go2.transform.Find ("num3Image").gameObject.GetComponent<Image> ();
		string p2str = getNumstr(img21.sprite.name);
		string p3str = getNumstr(img22.sprite.name);
		Debug.Log ("mGuanka.partOne + int.Parse(p2str) : " + (mGuanka.partOne + int.Parse (p2str)) + ";(int.Parse(p2str) + int.Parse(p3str)) : "+(int.Parse(p2str) + int.Parse(p3str)));
		// For partOne 7 and partTwo 5, the split must be 3 and 2.
		if (mGuanka.partOne + int.Parse(p2str) != 10 || int.Parse(p2str) + int.Parse(p3str) != mGuanka.partTwo) {
			return false;
		}

		Image img31 = go2.transform.Find ("resultImage1").gameObject.GetComponent<Image> ();
		Image img32 = go2.transform.Find ("resultImage2").gameObject.GetComponent<Image> ();
		string resultstr1 = getNumstr(img31.sprite.name) + (img32.enabled ? getNumstr(img32.sprite.name) : "");
		if (int.Parse(resultstr1) != mGuanka.partOne + mGuanka.partTwo) {
			return false;
		}
		return true;
	}
	Image submit {get;set;}
	/// <summary>
	/// Created once at the lower right with a 100 by 100 collider. Later calls restore the raised
	/// sprite and re-enable the image and collider that setGameData turned off.
	/// </summary>
	void showSubmit()
	{
		if(null == submit)
		{
			submit = UguiMaker.newImage ("submit", transform, "within20addition_sprite", "btn_ok_up");
			BoxCollider2D bc2 = submit.gameObject.AddComponent<BoxCollider2D> ();
			bc2.size = new Vector2 (100, 100);
			submit.transform.localPosition = new Vector3 (533, -317);
		}
		else
		{
			submit.sprite = ResManager.GetSprite ("within20addition_sprite", "btn_ok_up");
			submit.enabled = true;
			submit.GetComponent<BoxCollider2D> ().enabled = true;
		}
	}
	/// <summary>
	/// Advances after a correct answer. In stage one, currtimes is compared with maxTimes after the
	/// increment. The demo leaves it at 1, so rounds with currtimes 1, 2 and 3 are played, and the
	/// third correct answer (currtimes 4) moves to stage two with a star. Stage two sends the dog
	/// along the correct road's points, adds a star after 8 s and opens the game-over panel with
	/// replay 2 s later.
	/// </summary>
	private IEnumerator TNextGame()
	{
		mGuanka.currtimes ++;
		if (mGuanka.guanka == 1) {
			yield return new WaitForSeconds (2);
			if(mGuanka.currtimes > mGuanka.maxTimes)
			{
				mGuanka.guanka ++;
				setGameData (mGuanka.guanka,true);
			}
			else
				setGameData (mGuanka.guanka);
		} 
		else {
			yield return new WaitForSeconds (2);
			playgohomeSound ();
			List<Vector3> roadPoss = mapinfo.getRoadPos (mGuanka.map, mGuanka.okroad);
			dogSpine.goHome (roadPoss);
			yield return new WaitForSeconds (8);
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds (2);
			GameOverCtl.GetInstance().Show(2,replay);
		}
	}
	GameObject demoGo{ get; set; }
	/// <summary>
	/// Scripted walkthrough of the fixed 8 + 3 round. Food appears, then 8 + 3 = 11 is shown with a
	/// tip and the three second-addend items pulse. The first two items fly into grid cells 8 and 9
	/// to complete ten, then the split equation 8 + 2 + 1 = 11 appears and the 2 and then the 1
	/// pulse with their items. Waits follow the voice tips and are longer when ApkInfo.IsChinese is
	/// true.
	/// </summary>
	private IEnumerator TplayDemo()
	{
		
		demoGo  = UguiMaker.newGameObject ("demoGo", transform);
		StartCoroutine(TcreateFood(demoGo.transform,mGuanka.partOne,mGuanka.partTwo,mGuanka.foodId,startFoodPos));
		yield return new WaitForSeconds (3.5f);
		GameObject eqGo = UguiMaker.newGameObject ("eqGo", demoGo.transform);
		GameObject eqGo1 = getEq (eqGo.transform,mGuanka.partOneList.Count,mGuanka.partTwoList.Count);
		mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-1"+ApkInfo.GetTipsLastName(),1,false);
		yield return new WaitForSeconds (10f);
		// Items 0 and 1 pulse first and item 2 pulses alone afterwards, separating the two that
		// make ten from the one left over.
		for(int i = 0; i < mGuanka.partTwoList.Count-1; ++i)
		{
			GameObject go = mGuanka.partTwoList [i] as GameObject;
			StartCoroutine(TScale (go));
		}
		yield return new WaitForSeconds (1.2f);
		GameObject fgo = mGuanka.partTwoList[2] as GameObject;
		StartCoroutine (TScale (fgo));
		yield return new WaitForSeconds (2f);

		int index = mGuanka.partOneList.Count;
		List<GameObject> moveList = new List<GameObject> ();
		for(int i = 0; i < 2; ++i)
		{
			mSound.PlayShort ("within20addition_sound", "第一关解说水果飞入盒子");
			GameObject go = mGuanka.partTwoList[i] as GameObject;
			Vector3 cstartPos = go.transform.localPosition;
			// The cell index continues after the first addend. With 8 items the targets are cells
			// 8 and 9, offset (330, -110) and (440, -110) from startFoodPos.
			Vector3 endPos = startFoodPos + new Vector3(index % 5 * 110, -(index/5) * 110);
			for(float j = 0; j < 1;j += 0.1f)
			{
				go.transform.localPosition = Vector3.Lerp (cstartPos, endPos, j);
				yield return new WaitForSeconds (0.01f);
			}
			moveList.Add (go);
			go.transform.localPosition = endPos;
			index ++;
			if (index > 9) {
				break;
			}
		}
		GameObject eqGo2 = getTenEq (eqGo.transform, mGuanka.partOneList.Count, mGuanka.partTwoList.Count);
		yield return new WaitForSeconds (1f);
		// Numindex 2 pulses the 2 of the split together with the moved items; 3 later pulses the
		// leftover 1.
		StartCoroutine(TScaleEQ (eqGo2, 2));
		for(int i = 0; i < moveList.Count; ++i)
		{
			GameObject go = moveList [i] as GameObject;
			StartCoroutine (TScale (go));
		}
		yield return new WaitForSeconds (2f);
		GameObject fgo1 = mGuanka.partTwoList[2] as GameObject;
		StartCoroutine (TScale (fgo1));
		StartCoroutine(TScaleEQ (eqGo2, 3));
		if (ApkInfo.IsChinese ()) {
			yield return new WaitForSeconds (9f);
		} 
		else {
			yield return new WaitForSeconds (7f);
		}
		mSound.PlayTip ("within20addition_sound", "game-tips4-2-2-2"+ApkInfo.GetTipsLastName(),1,true);
		yield return new WaitForSeconds (5f);
		// currtimes becomes 1 here, so the next Set keeps partOne at 8 and setGameData builds a
		// played round instead of the demo.
		mGuanka.currtimes ++;
		setGameData (1);
	}
	/// <summary>
	/// Pulses slot numindex of the split equation: its numbgImage_go2 background from 1 to 1.2 and
	/// its digit from 0.3 to 0.5 and back, 10 steps each way. If go1 is given, that equation's
	/// matching unsuffixed slot is scaled in step.
	/// </summary>
	private IEnumerator TScaleEQ(GameObject go,int numindex,GameObject go1 = null)
	{
		GameObject bid = go.transform.Find ("num"+numindex+"bgImage_go2").gameObject;
		GameObject ngo = go.transform.Find ("num"+numindex+"Image").gameObject;
		GameObject bid1 = null,ngo1 = null;
		if(null != go1)
		{
			bid1 = go1.transform.Find ("num"+numindex+"bgImage").gameObject;
			ngo1 = go1.transform.Find ("num"+numindex+"Image").gameObject;
		}

		Vector3 startScale = Vector3.one;
		Vector3 endScale = Vector3.one * 1.2f;
		Vector3 NumstartScale = Vector3.one * 0.3f;
		Vector3 NumendScale = Vector3.one * 0.5f;
		if (null != bid1) {
			for (float i = 0; i < 1; i += 0.1f) {
				bid.transform.localScale = Vector3.Lerp (startScale, endScale, i);
				ngo.transform.localScale = Vector3.Lerp (NumstartScale, NumendScale, i);
				bid1.transform.localScale = Vector3.Lerp (startScale, endScale, i);
				ngo1.transform.localScale = Vector3.Lerp (NumstartScale, NumendScale, i);
				yield return new WaitForSeconds (0.01f);
			}
			bid1.transform.localScale = endScale;
			ngo1.transform.localScale = NumendScale;
		} else {
			for (float i = 0; i < 1; i += 0.1f) {
				bid.transform.localScale = Vector3.Lerp (startScale, endScale, i);
				ngo.transform.localScale = Vector3.Lerp (NumstartScale, NumendScale, i);
				yield return new WaitForSeconds (0.01f);
			}
		}

		bid.transform.localScale = endScale;
		ngo.transform.localScale = NumendScale;
		if (null != bid1) {
			for (float i = 0; i < 1; i += 0.1f) {
				bid.transform.localScale = Vector3.Lerp (endScale, startScale, i);
				ngo.transform.localScale = Vector3.Lerp (NumendScale, NumstartScale, i);
				bid1.transform.localScale = Vector3.Lerp (endScale, startScale, i);
				ngo1.transform.localScale = Vector3.Lerp (NumendScale, NumstartScale, i);
				yield return new WaitForSeconds (0.01f);
			}
			bid1.transform.localScale = startScale;
			ngo1.transform.localScale = NumstartScale;
		} else {
			for (float i = 0; i < 1; i += 0.1f) {
				bid.transform.localScale = Vector3.Lerp (endScale, startScale, i);
				ngo.transform.localScale = Vector3.Lerp (NumendScale, NumstartScale, i);
				yield return new WaitForSeconds (0.01f);
			}
		}

		bid.transform.localScale = startScale;
		ngo.transform.localScale = NumstartScale;
	}
	/// <summary>
	/// Pulses an object from scale 1 to 1.2 and back in 10 steps each way, starting from 1 rather
	/// than from the current scale.
	/// </summary>
	private IEnumerator TScale(GameObject go)
	{
		Vector3 startScale = Vector3.one;
		Vector3 endScale = Vector3.one * 1.2f;
		for(float i = 0; i < 1; i += 0.1f)
		{
			go.transform.localScale = Vector3.Lerp (startScale, endScale, i);
			yield return new WaitForSeconds (0.01f);
		}
		go.transform.localScale = endScale;
		for(float i = 0; i < 1; i += 0.1f)
		{
			go.transform.localScale = Vector3.Lerp (endScale, startScale, i);
			yield return new WaitForSeconds (0.01f);
		}
		go.transform.localScale = startScale;
	}
	/// <summary>
	/// Builds a round's food under a new foodContain, then pops the items in one at a time. The
	/// first addend fills cells 0 to partOne - 1 of a five-column ten grid. In a played round the
	/// remaining cells get invisible drop slots, and the second addend gets colliders so it can be
	/// dragged. After all items appear, a played round builds eqGo1 and eqGo2 under game1Go, which
	/// checkInput and checkInputResult find by path.
	/// </summary>
	private IEnumerator TcreateFood(Transform parent, int partOne, int partTwo, int foodId, Vector3 startPos, bool isDemo = true)
	{
		mGuanka.partOneList.Clear ();
		if (null != foodContain) {
			// Only the latest container is tracked, so the older one is destroyed before a new one
			// is made.
			GameObject.Destroy (foodContain);
		}
		foodContain = UguiMaker.newGameObject ("foodContain", parent);
		Vector3 startScale = Vector3.zero;
		for (int i = 0; i < 10; ++i) {
			if (i < partOne) {
				GameObject go = UguiMaker.newGameObject ("food_" + i, foodContain.transform);
				Image sores = UguiMaker.newImage ("shadow", go.transform, "within20addition_sprite", "shadow_64");
				sores.transform.localPosition = new Vector3 (0, -31, 0);
				// Cell i sits at column i % 5 and row i / 5, 110 units apart.
				go.transform.localPosition = startPos + new Vector3 (i % 5 * 110, -(i / 5) * 110);
				Image img = UguiMaker.newImage ("food", go.transform, "within20addition_sprite", "food_" + foodId);
				go.transform.localScale = startScale;
				mGuanka.partOneList.Add (go);
			}
			else if(!isDemo)
			{
				// The slot image is white with alpha 0, so it is invisible but still carries a 100
				// by 100 collider for drops.
				Image img = UguiMaker.newImage ("boxImg_"+i, foodContain.transform, "public", "white");
				img.rectTransform.sizeDelta = new Vector2 (100, 100);
				img.transform.localPosition = startPos + new Vector3 (i % 5 * 110, -(i / 5) * 110);
				Color temp = img.color;
				temp.a = 0;
				img.color = temp;
				BoxCollider2D bc = img.gameObject.AddComponent<BoxCollider2D> ();
				bc.size = new Vector2 (100, 100);
				mGuanka.partTwoLeftList.Add (img.gameObject);
			}
		}
		mGuanka.partTwoList.Clear ();
		Vector3 parttwoPos = new Vector3 (292, 176);
		for (int i = 0; i < partTwo; ++i) {
			// Second-addend items reuse the food_ index names of the first addend, but only these
			// names go into P2VecDic.
			GameObject go = UguiMaker.newGameObject ("food_" + i, foodContain.transform);
			if(!isDemo){
				BoxCollider2D bc = go.AddComponent<BoxCollider2D> ();
				bc.size = new Vector2 (100,100);
			}
			Image sores = UguiMaker.newImage ("shadow", go.transform, "within20addition_sprite", "shadow_64");
			sores.transform.localPosition = new Vector3 (0, -31, 0);
			Image img = UguiMaker.newImage ("food", go.transform, "within20addition_sprite", "food_" + foodId + "_2");
			// Four items per row, 90 apart across and 120 down; item 5 sits at (382, 56).
			Vector3 temp_p = parttwoPos + new Vector3 (i % 4 * 90, -(i / 4) * 120);
			mGuanka.P2VecDic.Add (go.name, temp_p);
			go.transform.localPosition = temp_p;
			go.transform.localScale = startScale;
			mGuanka.partTwoList.Add (go);
		}
		Vector3 endScale = Vector3.one;
		for (int i = 0; i < mGuanka.partOneList.Count; ++i) {
			mSound.PlayShort ("素材出现通用音效");
			GameObject go = mGuanka.partOneList [i] as GameObject;
			for(float j = 0; j < 1; j += 0.1f)
			{
				go.transform.localScale = Vector3.Lerp (startScale, endScale, j);
				yield return new WaitForSeconds (0.01f);
			}
			go.transform.localScale = endScale;
		}
		for (int i = 0; i < mGuanka.partTwoList.Count; ++i) {
			mSound.PlayShort ("素材出现通用音效");
			GameObject go = mGuanka.partTwoList [i] as GameObject;
			for(float j = 0; j < 1; j += 0.1f)
			{
				go.transform.localScale = Vector3.Lerp (startScale, endScale, j);
				yield return new WaitForSeconds (0.01f);
			}
			go.transform.localScale = endScale;
		}
		if(!isDemo)
		{
			GameObject eqGo = UguiMaker.newGameObject ("eqGo", game1Go.transform);
			GameObject eqGo1 = getEq (eqGo.transform, mGuanka.partOneList.Count, mGuanka.partTwoList.Count,false);
			GameObject eqGo2 = getTenEq (eqGo.transform, mGuanka.partOneList.Count, mGuanka.partTwoList.Count,false);
		}
		// Moved to the top of the draw order so the food is drawn over the equations made just
		// before.
		foodContain.transform.SetAsLastSibling ();
	}
	/// <summary>
	/// Correct-road nodes in road order, rebuilt by each stage-two setGameData. Update and
	/// FinishInputNum use it to enforce answer order and to detect the end.
	/// </summary>
	List<RoadEq_2> roadEqList = new List<RoadEq_2>();
	/// <summary>
	/// Builds the plain equation num1 + num2 = result as eqGo1. The result starts with a 1 as tens
	/// digit and (num1 + num2) % 10 as units, so 8 + 3 shows 11. In a played round the result gets
	/// a clickable background named resultNumbgImage_go1 and both result digits start hidden. isten
	/// moves the equation 203 units lower.
	/// </summary>
	GameObject getEq(Transform parent,int num1,int num2,bool isDemo = true,bool isten = false)
	{
		mSound.PlayShort ("素材出现通用音效");
		GameObject eqGo = UguiMaker.newGameObject ("eqGo1", parent);
		eqGo.transform.localPosition = new Vector3 (-158,-213);
		if (isten) {
			eqGo.transform.localPosition = new Vector3 (-158,-416);
		}
		Image img1 = UguiMaker.newImage ("num1Image", eqGo.transform, "public", "default"+num1);
		img1.transform.localScale = Vector3.one * 0.3f;
		Image img11 = UguiMaker.newImage ("typeImage", eqGo.transform, "within20addition_sprite", "add");
		img11.transform.localPosition = new Vector3 (85, 0);
		Image img21 = UguiMaker.newImage ("num2bgImage", eqGo.transform, "within20addition_sprite", "numbg");
		img21.transform.localPosition = new Vector3 (177, 0);
		Image img22 = UguiMaker.newImage ("num2Image", eqGo.transform, "public", "default"+num2);
		img22.transform.localScale = Vector3.one * 0.3f;
		img22.transform.localPosition = img21.transform.localPosition;

		Image img12 = UguiMaker.newImage ("typedengImage", eqGo.transform, "within20addition_sprite", "deng");
		img12.transform.localPosition = new Vector3 (273, 0);
		Image img3 = null;
		if (!isDemo) {
			img3 = UguiMaker.newImage ("resultNumbgImage_go1", eqGo.transform, "within20addition_sprite", "numbg");
			BoxCollider2D bc2 = img3.gameObject.AddComponent<BoxCollider2D> ();
			bc2.size = new Vector2 (72, 72);
			img3.transform.localPosition = new Vector3 (365, 0);
		}
		Image img31 = UguiMaker.newImage ("resultImage1", eqGo.transform, "public", "default1");
		img31.transform.localScale = Vector3.one * 0.3f;
		img31.transform.localPosition = new Vector3 (350, 0);
		Image img32 = UguiMaker.newImage ("resultImage2", eqGo.transform, "public", "default"+(num1+num2)%10);
		img32.transform.localScale = Vector3.one * 0.3f;
		img32.transform.localPosition = img31.transform.localPosition + new Vector3 (32, 0);
;		
		if(!isDemo)
		{
			img31.enabled = false;
			img32.enabled = false;
		}
		return eqGo;
	}
	/// <summary>
	/// Builds the split equation num1 + a + b = result as eqGo2, with a = 10 - num1 and b = num2 -
	/// a, so 8 + 3 gives 8 + 2 + 1 = 11. Parts sit 70 units apart. In a played round, the two split
	/// backgrounds and the result background get 72 by 72 colliders and their digits start hidden,
	/// so the player must type them.
	/// </summary>
	GameObject getTenEq(Transform parent,int num1,int num2,bool isDemo = true)
	{
		mSound.PlayShort ("素材出现通用音效");
		float type1width = 70;
		GameObject eqGo = UguiMaker.newGameObject ("eqGo2", parent);
		eqGo.transform.localPosition = new Vector3 (-190,-333);
		//first 
		Image img1 = UguiMaker.newImage ("num1Image", eqGo.transform, "public", "default"+num1);
		img1.transform.localScale = Vector3.one * 0.3f;
		Image img11 = UguiMaker.newImage ("typeImage", eqGo.transform, "within20addition_sprite", "add");
		img11.transform.localPosition = new Vector3 (type1width, 0);
		Image img21 = UguiMaker.newImage ("num2bgImage_go2", eqGo.transform, "within20addition_sprite", "numbg");
		img21.transform.localPosition = new Vector3 (type1width * 2, 0);
		Image img22 = UguiMaker.newImage ("num2Image", eqGo.transform, "public", "default"+(10-num1));
		img22.transform.localScale = Vector3.one * 0.3f;
		img22.transform.localPosition = img21.transform.localPosition;
		//second
		Image img12 = UguiMaker.newImage ("typeImage", eqGo.transform, "within20addition_sprite", "add");
		img12.transform.localPosition = new Vector3 (type1width*3, 0);
		Image img31 = UguiMaker.newImage ("num3bgImage_go2", eqGo.transform, "within20addition_sprite", "numbg");
		img31.transform.localPosition = new Vector3 (type1width * 4, 0);
		Image img32 = UguiMaker.newImage ("num3Image", eqGo.transform, "public", "default"+(num2- (10-num1)));
		img32.transform.localScale = Vector3.one * 0.3f;
		img32.transform.localPosition = img31.transform.localPosition;

		if (!isDemo) {
			BoxCollider2D bc2 = img21.gameObject.AddComponent<BoxCollider2D> ();
			bc2.size = new Vector2 (72, 72);
			BoxCollider2D bc3 = img31.gameObject.AddComponent<BoxCollider2D> ();
			bc3.size = new Vector2 (72, 72);
			img22.enabled = false;
			img32.enabled = false;
		}
		Image img14 = UguiMaker.newImage ("typeImage", eqGo.transform, "within20addition_sprite", "deng");
		img14.transform.localPosition = new Vector3 (type1width*5, 0);
		Image img3 = null;
		if (!isDemo) {
			img3 = UguiMaker.newImage ("resultNumbgImage_go2", eqGo.transform, "within20addition_sprite", "numbg");
			BoxCollider2D bc3 = img3.gameObject.AddComponent<BoxCollider2D> ();
			bc3.size = new Vector2 (72, 72);
			img3.transform.localPosition = new Vector3 (type1width * 6 + 18, 0);
		}

		Image img41 = UguiMaker.newImage ("resultImage1", eqGo.transform, "public", "default1");
		img41.transform.localScale = Vector3.one * 0.3f;
		img41.transform.localPosition = new Vector3 (type1width*6 + 3, 0);
		Image img42 = UguiMaker.newImage ("resultImage2", eqGo.transform, "public", "default"+(num1+num2)%10);
		img42.transform.localScale = Vector3.one * 0.3f;
		img42.transform.localPosition = img41.transform.localPosition + new Vector3 (32, 0);
		;
		if(!isDemo)
		{
			img41.enabled = false;
			img42.enabled = false;
		}

		// Two white bars tilted at 45 and 135 degrees are placed 60 units above the split numbers,
		// 30 units to the right of the first and 30 to the left of the second.
		Image line1 = UguiMaker.newImage ("line1", eqGo.transform, "public", "white");
		line1.transform.localEulerAngles = new Vector3 (0,0,45);
		line1.rectTransform.sizeDelta = new Vector2 (60, 5);
		line1.transform.localPosition = img22.transform.localPosition + new Vector3 (30, 60);
		Image line2 = UguiMaker.newImage ("line2", eqGo.transform, "public", "white");
		line2.transform.localEulerAngles = new Vector3 (0,0,135);
		line2.rectTransform.sizeDelta = new Vector2 (60, 5);
		line2.transform.localPosition = img32.transform.localPosition + new Vector3 (-30, 60);
		return eqGo;
	}
}
