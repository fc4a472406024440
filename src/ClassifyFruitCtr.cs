/*
 * Runs a counting-by-difference game on a Unity UI canvas. Three animal desks are built, the
 * player drags copies of one goods item onto them, and a submit press checks that the desk counts
 * differ by the level's two target gaps. Start builds the background and, after a short delay,
 * begin picks shuffled goods ids and calls setGameData. setGameData rolls a new Guanka and starts
 * the TCreateGame1 coroutine, which builds the desks, animals, goods source, spoken tips and
 * demos. Update reads the mouse through 2D raycasts only while inPass is false. Levels run from 1
 * to Guanka.guanka_last, and reGame on the game-over panel starts again at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;


public class ClassifyFruitCtr : MonoBehaviour {
	
	/// <summary>
	/// Drag-guide hand, created on first use by GuideClick and reused on later levels.
	/// </summary>
	GuideHandCtl mClickGuide;

	public Guanka mGuanka = new Guanka();
	/// <summary>
	/// Collects the local position of every clicked "fruit" image; entries are only ever appended.
	/// </summary>
	List<Vector3> roadPoss = new List<Vector3>();
	/// <summary>
	/// Added to the mouse position while dragging; it stays zero, so the dragged item's anchor
	/// follows the pointer exactly.
	/// </summary>
	Vector3 temp_select_offset = new Vector3(0f,0f,0f);
	/// <summary>
	/// Desks in left-to-right order (slot 0 at x -417, 1 at 0, 2 at 417); Guanka.index1..3 and
	/// spines use the same slot numbers.
	/// </summary>
	List<ClassifyFruitDesk> desks = new List<ClassifyFruitDesk>();
	List<ClassifyFruitSpine> spines = new List<ClassifyFruitSpine>();

	/// <summary>
	/// Static handle to this controller, assigned only in TInit after its 0.5 s wait, so it is null
	/// before then.
	/// </summary>
	public static ClassifyFruitCtr mTransform{ get; set; }
	private RawImage bg{ get; set; }
	/// <summary>
	/// Input gate checked first in Update: true while a level is being built and from a correct
	/// submit until the next build ends.
	/// </summary>
	public bool inPass{ get; set; }

	/// <summary>
	/// Per-level rule data: shuffled animal prefabs and which desk slots (index1..3) must differ by
	/// which gaps (dis1, dis2).
	/// </summary>
	public class Guanka{
				
		public Guanka(){
			// Two levels by default; TNextGame ends the game once guanka passes this value.
			guanka_last = 2;
		}

		public int guanka{ get; set; }
		public int guanka_last{ get; set; }
		public List<string> prefabs{ get; set;}
		public int dis{ get; set; }
		public int dis1{ get; set; }
		public int dis2{ get; set; }
		public int index1{ get; set; }
		public int index2{ get; set; }
		public int index3{ get; set; }

		/// <summary>
		/// Rolls a fresh layout for a level; a new call replaces prefabs and dis each time, while
		/// dis1, dis2 and index1..3 change only for levels 1 and 2.
		/// </summary>
		public void Set(int _guanka){
			guanka = _guanka;
			List<string> ls = new List<string>();
			ls.Add("cow");
			ls.Add("horse");
			ls.Add("rabbit");
			ls.Add("sheep");
			// Desk slot i later gets prefabs[i], so shuffling these four names picks three random
			// animals and their order.
			prefabs = Common.BreakRank<string>(ls);
			dis = Common.GetRandValue(1,4);

			switch(guanka){
			// Fixed level: slot 0 must hold 3 more than slot 2, and slot 1 must hold 5 more than
			// slot 2, e.g. 4, 6 and 1.
			case 1:
				dis1 = 3;
				dis2 = 5;
				index1 = 0;
				index2 = 2;
				index3 = 1;
				break;
			case 2:
				List<int> numlist;
				List<int> ls1 = new List<int>(){
					1,2,3,4,5,6,7,8,9
				};
				// Only numlist entries 0 to 2 are read below, because they are indexed by the
				// shuffled slot numbers.
				numlist = Common.BreakRank<int>(ls1);

				List<int> ls2 = new List<int>(){0,1,2};
				List<int> temp2 = Common.BreakRank<int>(ls2);

				index1 = temp2[0];
				index2 = temp2[1];
				index3 = temp2[2];
				// Example: numlist starting 4,7,2 with temp2 = 2,0,1 gives index1=2, index2=0,
				// index3=1, dis1=|2-4|=2, dis2=|7-4|=3.
				dis1 = Mathf.Abs(numlist[index1] - numlist[index2]);
				dis2 = Mathf.Abs(numlist[index3] - numlist[index2]);

				Debug.Log("numlist[index1] : " + numlist[index1]
					+ ";numlist[index2] : " + numlist[index2]
					+ ";numlist[index3] : " + numlist[index3]
					+ ";dis1 : " + dis1
					+ ";dis2 : " + dis2
				);
				break;			
			case 3:
				break;			
			case 4:
				break;			
			case 5:
				break;
			}
		}

		public List<int> goodsIDs{ get; set;}
		/// <summary>
		/// Shuffles goods ids 1 to 6; a level uses goodsIDs[guanka], so the goods picture is picked
		/// per level, and the list is reshuffled only by begin.
		/// </summary>
		public void resetGiidsID(){
			List<int> ls = new List<int>(){
				1,2,3,4,5,6
			};
			goodsIDs = Common.BreakRank<int>(ls);	
		}

		/// <summary>
		/// Returns a random arithmetic triple from 1 to 10 with step dis. For example, dis=3 gives
		/// one of (1,4,7), (2,5,8), (3,6,9) or (4,7,10).
		/// </summary>
		public Vector3 getNumList(){
			List<Vector3> list = new List<Vector3>();
			for(int first=1;first<11;first++){
				for(int second=1;second<11;second++){
					for(int third=1;third<11;third++){
						if(second - first == third - second && second - first == dis){
							list.Add(new Vector3(first,second,third));
						}
					}
				}
			}
			return Common.BreakRank<Vector3>(list)[0];
		}
	}

	private GameObject Game1{ get; set; }
	/// <summary>
	/// Desk slots in rule order: index1, index2, index3. The comparison loop links each desk to the
	/// next one in this list, wrapping from the last to the first.
	/// </summary>
	private List<int> dengShiIndexToPrefabs{ get; set; }

	/// <summary>
	/// Builds one level step by step over time. It creates desks, then sets each desk's comparison
	/// data, then adds the animals, the goods source and the spoken rules, plays two desk demos,
	/// and finally opens input.
	/// </summary>
	private IEnumerator TCreateGame1(){
		inPass = true;
		Game1 = UguiMaker.newGameObject("Game1",transform);
		GameObject roleContain = UguiMaker.newGameObject("roleContain",Game1.transform);
		GameObject deskContain = UguiMaker.newGameObject("deskContain",Game1.transform);


		Vector3 startPos = new Vector3(-417f,-69f,0f);
		Vector3 startScale = Vector3.zero;
		Vector3 endScale = Vector3.one;

		desks.Clear();

		bool isShowMirr = false;
		// Reused across levels, so it is cleared rather than reallocated to avoid keeping the
		// previous level's three entries.
		if(null == dengShiIndexToPrefabs){
			dengShiIndexToPrefabs = new List<int>();
		}else{
			dengShiIndexToPrefabs.Clear();
		}

		dengShiIndexToPrefabs.Add(mGuanka.index1);
		dengShiIndexToPrefabs.Add(mGuanka.index2);
		dengShiIndexToPrefabs.Add(mGuanka.index3);


		for(int i=0;i<3;i++){
			mSound.PlayShort("select0",1f);
			ClassifyFruitDesk desk = UguiMaker.newGameObject("desk_"+i,deskContain.transform).AddComponent<ClassifyFruitDesk>();
			desk.transform.localPosition = startPos + new Vector3(i*417,0f,0f);

			int nextIndex = mGuanka.index1;
			int dis = Mathf.Abs(mGuanka.dis2 - mGuanka.dis1);

			if(i == 0){
				dis = mGuanka.dis1;
				nextIndex = mGuanka.index2;
			}else if(i == 1){
				dis = mGuanka.dis2;
				nextIndex = mGuanka.index3;
			}
			// Whatever dis and nextIndex were set above, this overwrites nextIndex, and neither
			// value reaches setData.
			nextIndex = i + 1;
			if(i == 2){
				nextIndex = 0;
			}

			desk.setData(10,i,mGuanka.prefabs[i],isShowMirr);
			
			// Ten 0.01 s steps grow the desk from zero size, and the next line snaps it to full
			// scale in case the float steps stop short of 1.
			for(float j=0f; j<1f; j+=0.1f){
				desk.transform.localScale = Vector3.Lerp(startScale,endScale,j);					
				yield return new WaitForSeconds(0.01f);
			}
			desk.transform.localScale = endScale;
			desks.Add(desk);
		}
	

		for(int i=0;i<dengShiIndexToPrefabs.Count;i++){

			int dis = mGuanka.dis2 - mGuanka.dis1;
			int index = dengShiIndexToPrefabs[i];
			int nextIndex=0;
			string result="more";
			// Each desk is told its relation to the next desk in rule order. index1 is "more" than
			// index2 by dis1, and index2 is "less" than index3 by dis2.
			if(i == 0){
				result = "more";
				dis = mGuanka.dis1;
				nextIndex = 1;
			}else if(i == 1){
				result = "less";
				dis = mGuanka.dis2;
				nextIndex = 2;
			}else{
				if(dis < 0){
					result = "less";
				}
			}

			ClassifyFruitDesk compDesk = desks[index];
			ClassifyFruitDesk nextDesk = desks[dengShiIndexToPrefabs[nextIndex]];

			compDesk.setCompData(nextDesk.mPrefab,dis,result,mGuanka.goodsIDs[mGuanka.guanka],index,dengShiIndexToPrefabs[nextIndex]);
		}
		yield return new WaitForSeconds(0.5f);

		spines.Clear();
		for(int i=0;i<3;i++){
			mSound.PlayShort("select0",1f);
			string prefab = mGuanka.prefabs[i];
			// The animal for slot i uses the same prefab and x position as desk i, so spines[k]
			// always belongs to desks[k].
			ClassifyFruitSpine spine = ResManager.GetPrefab("classifyfruit_prefab",prefab).AddComponent<ClassifyFruitSpine>();
			Vector3 pos = startPos + new Vector3(i*417,0f,0f);
			endScale = Vector3.one * 0.8f;

			UguiMaker.InitGameObj(spine.gameObject,roleContain.transform ,prefab,pos,Vector3.one * 0.8f);

			spine.setData(prefab);
			spine.SetSpineName();

			spine.PlayIdle();

			for(float j=0f; j<1f; j+=0.1f){
				spine.transform.localScale = Vector3.Lerp(startScale,endScale,j);
				yield return new WaitForSeconds(0.01f);
			}
			spine.transform.localScale = endScale;

			spines.Add(spine);
			yield return new WaitForSeconds(0.2f);

		}

		Vector3 numvec = mGuanka.getNumList();
		List<int> rawNumList = new List<int>(){
			(int)numvec.x,
			(int)numvec.y,
			(int)numvec.z
		};
					
		List<int> numList = Common.BreakRank<int>(rawNumList);

		startPos = new Vector3(0f,-310f,0f);

		yield return new WaitForSeconds(0.2f);
		mSound.PlayShort("select0",1f);

		ClassifyFruitGoods Currgoods = null;
		// Only one source item is made. It has type "copy", so clicking it spawns a draggable
		// "move" clone and the source itself stays in place.
		for(int i=0;i<1;i++){
			int index = i + 1;
			
			ClassifyFruitGoods goods = UguiMaker.newGameObject("goods_"+index,Game1.transform).AddComponent<ClassifyFruitGoods>();
			goods.setData(mGuanka.goodsIDs[mGuanka.guanka],"copy");
			goods.setPos(startPos + new Vector3(i*150,0f,0f));
			Currgoods = goods;

		}

		yield return new WaitForSeconds(0.5f);			
		List<string> abList = getABList();
		List<string> tipsList = new List<string>();
		// Spoken sequence: first the intro, then index1's animal compared with index2's as "more
		// by dis1", then index2's compared with index3's as "less by dis2", then the closing tip.
		tipsList.Add("game-tips1-3-20-7" + ApkInfo.GetTipsLastName());
		tipsList.Add(getAnimalName(spines[mGuanka.index1].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-10" + ApkInfo.GetTipsLastName());
		tipsList.Add(getAnimalName(spines[mGuanka.index2].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-11" + ApkInfo.GetTipsLastName());
		tipsList.Add(mGuanka.dis1 + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-13" + ApkInfo.GetTipsLastName());

		tipsList.Add(getAnimalName(spines[mGuanka.index2].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-10" + ApkInfo.GetTipsLastName());
		tipsList.Add(getAnimalName(spines[mGuanka.index3].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-12" + ApkInfo.GetTipsLastName());
		tipsList.Add(mGuanka.dis2 + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-13" + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-8" + ApkInfo.GetTipsLastName());
		List<float> vaList = getVaList();
		mSound.PlayTipList(abList,tipsList,vaList,true);

		yield return new WaitForSeconds(3f);
		// The waits give the tip audio time to play before each demo; the two demos run for the
		// first two rule links.
		ClassifyFruitDesk desk1 = desks[dengShiIndexToPrefabs[0]];		
		desk1.playDemo();

		yield return new WaitForSeconds(4.8f);
		ClassifyFruitDesk desk2 = desks[dengShiIndexToPrefabs[1]];		
		desk2.playDemo();

		yield return new WaitForSeconds(3f);
		// Only level 1 shows the hand, dragging from the source item toward the index1 desk.
		if(1 == mGuanka.guanka){
			GuideClick(Currgoods.transform.position,desks[mGuanka.index1].transform.position);
		}

		showSubmit();
		inPass = false;
	}

	/// <summary>
	/// Maps a prefab name to its Chinese animal name, which is used as an audio tip key. Any other
	/// name gives an empty key.
	/// </summary>
	private string getAnimalName(string _prefab){
		string value = string.Empty;
		switch(_prefab){
		case "cow":
			value = "牛";
			break;
		case "sheep":
			value = "羊";
			break;
		case "horse":
			value = "马";
			break;
		case "rabbit":
			value = "兔子";
			break;			
		}

		return value;
	}

	/// <summary>
	/// 18 copies of the bundle name, one per possible tip entry; getVaList builds a matching 18
	/// volumes of 1.
	/// </summary>
	private List<string> getABList(){
		List<string> list = new List<string>();
		for(int i=0;i<18;i++){
			list.Add("classifyfruit_sound");
		}
		return list;
	}

	private List<float> getVaList(){
		List<float> list = new List<float>();
		for(int i=0;i<18;i++){
			list.Add(1f);
		}
		return list;
	}

	/// <summary>
	/// Speaks the rule for one desk in the form: its animal, the linked animal, "more" or "less"
	/// from comResult, and mDis.
	/// </summary>
	private void playCurrDeskRule(ClassifyFruitDesk desk){
		string tips = "game-tips1-3-20-11";

		if(desk.comResult == "less"){
			tips = "game-tips1-3-20-12";
		}


		List<string> abList = getABList();
		List<string> tipsList = new List<string>();
		tipsList.Add(getAnimalName(spines[desk.compIndex].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-10" + ApkInfo.GetTipsLastName());
		tipsList.Add(getAnimalName(spines[desk.nextIndex].prefab) + ApkInfo.GetTipsLastName());
		tipsList.Add(tips + ApkInfo.GetTipsLastName());
		tipsList.Add(desk.mDis + ApkInfo.GetTipsLastName());
		tipsList.Add("game-tips1-3-20-13" + ApkInfo.GetTipsLastName());
		
		List<float> vaList = getVaList();
		mSound.PlayTipList(abList,tipsList,vaList,false);
	}


	/// <summary>
	/// Plays one of the praise tips and waits 5 s before moving on. It then either ends the game
	/// after the last level or builds the next one.
	/// </summary>
	private IEnumerator TNextGame(){
		string tips = "game-tips1-3-20-" + Common.GetRandValue(3,4);			
		mSound.PlayTip("classifyfruit_sound",tips + ApkInfo.GetTipsLastName(),1f,false);
		yield return new WaitForSeconds(5f);

		mGuanka.guanka ++;
		if(mGuanka.guanka > mGuanka.guanka_last){
			mSound.StopBg();
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds(1f);
			GameOverCtl.GetInstance().Show(mGuanka.guanka_last,reGame);
		}else{

			setGameData(mGuanka.guanka,true);
		}
	}

	private Image submit{ get; set; }

	/// <summary>
	/// isinit is not read. Level 1 resets the stars, and each later level adds one for the level
	/// just passed.
	/// </summary>
	private void setGameData(int guanka,bool isinit = false){
		mGuanka.Set(guanka);

		if(null != Game1){
			// Unity destroys the object at the end of the frame, so the old level is gone before
			// the new coroutine builds its first frame.
			Destroy(Game1);
		}

		if(1 == guanka){
			TopTitleCtl.instance.Reset();
		}else{
			TopTitleCtl.instance.AddStar();
		}

		StartCoroutine(TCreateGame1());
	}

	/// <summary>
	/// The button is created once and then only re-enabled. Its BoxCollider2D is what lets the
	/// Physics2D point raycasts in Update find it.
	/// </summary>
	private void showSubmit(){
		if(null == submit){
			submit = UguiMaker.newImage("submit",transform,"classifyfruit_sprite","btn_ok_up",true,LoadResourcesEnum.Ab);
			BoxCollider2D bc = submit.gameObject.AddComponent<BoxCollider2D>();
			bc.size = new Vector2(100f,100f);
			submit.transform.localPosition = new Vector3(550f,-320f,0f);
			submit.transform.localScale = Vector3.one * 1.4f;

		}else if(!submit.enabled){
			submit.sprite = ResManager.GetSprite("classifyfruit_sprite","btn_ok_up ",LoadResourcesEnum.Ab);
			submit.enabled = true;
		}
	}

	private void closeSubmit(){
		if(null != submit){
			submit.enabled = false;
		}
	}

	/// <summary>
	/// Creates the hand on first use and raises its sibling index so it draws above most other
	/// children of this transform.
	/// </summary>
	public void GuideClick(Vector3 _worldPos1,Vector3 _worldPos2){
		if(null == mClickGuide){
			mClickGuide = GuideHandCtl.Create(transform);
		}
		mClickGuide.transform.SetSiblingIndex(60);
		mClickGuide.GuideTipDrag(_worldPos1,_worldPos2,-1,1f,"hand");
		mClickGuide.SetDragDate(new Vector3(48f,-48f,0f),0.8f);
	}

	private void closeHand(){
		if(null != mClickGuide){
			mClickGuide.StopDrag();
		}
	}


	/// <summary>
	/// The 0.5 s delay runs after the background is created in Start and before the static handle
	/// is set and the first level starts.
	/// </summary>
	private IEnumerator TInit(){
		 
		yield return new WaitForSeconds(0.5f);
		mTransform = this;
		begin();			
	}

	

	/// <summary>
	/// The sound manager is added in Awake so it exists before Start and every coroutine that plays
	/// sound.
	/// </summary>
	void Awake(){
		mSound = gameObject.AddComponent<SoundManager>();

	}

	void Start(){
		bg = UguiMaker.newRawImage("bg",transform,"classifyfruit_texture","bg",false);
		StartCoroutine(TInit());
	}


	void begin(bool isInit = true){
		
		mSound.PlayBgAsync("bgmusic_loop1","bgmusic_loop1",0.2f);
		
		// Goods ids are reshuffled only here, so a replay through reGame also gets new goods
		// pictures.
		mGuanka.resetGiidsID();

		setGameData(1,isInit);
	}

	void reGame(){
		begin(false);
	}
	
	SoundManager mSound{ get; set; }

	bool isdown { get; set; }
	ParticleSystem mOKBtn_Effect{ get; set; }

	/// <summary>
	/// Handles one mouse cycle each frame: pressing picks a target, holding drags the selected
	/// goods, and releasing either drops it or checks the submit.
	/// </summary>
	void Update(){		
		if(inPass){
			return;
		}
		if(Input.GetMouseButtonDown(0)){
			Ray ray;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit2D[] hits;				

			// A zero direction makes this a point test that returns every 2D collider under the
			// cursor.
			hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if(null != hits){
				for (int i = 0; i < hits.Length; i++){   
					RaycastHit2D hit = hits[i];

					GameObject obj = hit.collider.gameObject;
					Image image = obj.GetComponent<Image>();
					
					if(null !=image){
						// Each of the first four branches stops the scan at the first matching
						// hit. A "tipsContain" hit does not stop it, so a goods object further
						// down the same hit list can still be handled.
						if(image.name.Split('_')[0] == "fruit"){
							roadPoss.Add(image.transform.localPosition);
							break;
						}else if(image.name == "submit"){
							mSound.PlayShort("button_down",1f);
							isdown = true;
							submit.sprite = ResManager.GetSprite("classifyfruit_sprite","btn_ok_down",LoadResourcesEnum.Ab);
							break;
						}
					}		

					// A desk's tip area is a child of the desk, so the desk is found on the hit
					// object's parent.
					if(obj.name == "tipsContain"){
						
						ClassifyFruitDesk desk = obj.transform.parent.gameObject.GetComponent<ClassifyFruitDesk>();

						desk.playDemo();
						playCurrDeskRule(desk);

					}
					
					ClassifyFruitGoods goods = obj.GetComponent<ClassifyFruitGoods>();
					if(null != goods){
						// Pressing the source spawns a "move" copy at the same spot and selects it
						// for dragging, which also stops the guide hand.
						if(goods.mType == "copy"){
							mSound.PlayShort("button_move",1f);
							ClassifyFruitGoods newGoods = UguiMaker.newGameObject("goods_" + goods.mIndex,Game1.transform).AddComponent<ClassifyFruitGoods>();
							newGoods.setData(goods.mIndex,"move");
							newGoods.transform.localPosition = goods.transform.localPosition;
							ClassifyFruitGoods.gSelect = newGoods;
							closeHand();
						}
						else if(goods.mType == "move"){
							mSound.PlayShort("button_move",1f);
							ClassifyFruitDesk desk = goods.transform.parent.parent.gameObject.GetComponent<ClassifyFruitDesk>();

							goods.transform.parent = Game1.transform;
							goods.transform.localScale = Vector3.one;

							desk.drogNum();

							ClassifyFruitGoods.gSelect = goods;
						}
						break;
					}
				}  
			}
		}
		
		// Moves the selected item under the pointer for every frame the button is held.
		if(Input.GetMouseButton(0) && null != ClassifyFruitGoods.gSelect){
			ClassifyFruitGoods.gSelect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select_offset;
		}
		if(Input.GetMouseButtonUp(0)){
			if(null != ClassifyFruitGoods.gSelect){
				bool setPass = false;
				Ray ray;
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit2D[] hits;				
				hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
				if(null != hits){
					for (int i = 0; i < hits.Length; i++){   
						RaycastHit2D hit = hits[i];
						GameObject obj = hit.collider.gameObject;
						
						ClassifyFruitDesk desk = obj.GetComponent<ClassifyFruitDesk>();
						if(null != desk){
							// A desk takes the item only while it has fewer than 10; at 10 the
							// "full" tip plays and the item is not placed.
							if(desk.mNum < 10){
								setPass = true;
								mSound.PlayShort("进去",1f);
								desk.setGoods(ClassifyFruitGoods.gSelect);
							}else{
								mSound.PlayTip("classifyfruit_sound", "game-tips1-3-20-5"+ ApkInfo.GetTipsLastName(),1f,false);
							}

							break;
						}	
					}
					// An item dropped outside any accepting desk is destroyed, which also removes
					// one lifted from a desk.
					if(!setPass){
						if(ClassifyFruitGoods.gSelect.mType == "move"){
							mSound.PlayShort("音效0",1f);
							Destroy(ClassifyFruitGoods.gSelect.gameObject);
						}							
					}							
				}
				
				ClassifyFruitGoods.gSelect = null;	
			}

			//OK Btn Click
			if(isdown){
				// The check runs on release after a submit press, wherever the pointer is
				// released.
				if(checkFinish()){
					//Play Right Sound
					PlayScu();

					//OK Btn Effect
					if(null == mOKBtn_Effect){
						// The star effect is loaded once, parented under the submit button and
						// replayed on later successes.
						mOKBtn_Effect = ResManager.GetPrefab("effect_star0","effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj(mOKBtn_Effect.gameObject,submit.transform,"okbtn_effect",Vector3.zero,Vector3.one);
					}

					mSound.PlayShort("正确按钮喷发星星",1f);

					// Blocks input until TNextGame has built the next level, which then sets
					// inPass back to false, or shows the game-over panel.
					inPass = true;
					mOKBtn_Effect.Play();

					StartCoroutine(TNextGame());
				}else{
					// On a wrong answer the button sprite returns to "up" and input stays open, so
					// the player can adjust and resubmit.
					PlayErr();
					mSound.PlayShort("button_down",1f);
					submit.sprite = ResManager.GetSprite("classifyfruit_sprite","btn_ok_up",LoadResourcesEnum.Ab);
					mSound.PlayTip("classifyfruit_sound", "game-tips1-3-20-2"+ ApkInfo.GetTipsLastName(),1f,false);
				}
				isdown = false;
			}
		}
		
	}

	/// <summary>
	/// Counts a correct answer and plays the success animation on all three animals.
	/// </summary>
	private void PlayScu(){
		mSound.PlayShort("classifyfruit_sound","all_happy",1f);
		
		GlobalParam.AddQuesCorrect();
		
		foreach(ClassifyFruitSpine spine in spines){
			spine.PlaySuc();				
		}
	}

	private void PlayErr(){

		GlobalParam.AddQuesError();
		mSound.PlayShort("classifyfruit_sound","all_err",1f);			
		foreach(ClassifyFruitSpine spine in spines){
			spine.PlayErr();				
		}
	}


	/// <summary>
	/// Both conditions use signed differences, so the index2 desk must hold the fewest. With dis1=2
	/// and dis2=3, counts of 5, 3 and 6 for index1, index2 and index3 pass.
	/// </summary>
	bool checkFinish(){
		bool result = false;


		ClassifyFruitDesk desk1 = desks[0];
		ClassifyFruitDesk desk2 = desks[1];
		ClassifyFruitDesk desk3 = desks[2];

		Debug.Log("mGuanka.index1].mNum: "+ desks[mGuanka.index1].mNum + ";desks[mGuanka.index2] : " + desks[mGuanka.index2].mNum
			+ ";desks[mGuanka.index3] : " + desks[mGuanka.index3].mNum);
		if(desks[mGuanka.index1].mNum - desks[mGuanka.index2].mNum == mGuanka.dis1
			&& desks[mGuanka.index3].mNum - desks[mGuanka.index2].mNum == mGuanka.dis2){
			result = true;
		}



		return result;
	}

	/// <summary>
	/// Public sound hooks that need no state. The "full" tip is the same one the drop handler plays
	/// for a desk holding 10.
	/// </summary>
	public void playDskFull(){
		mSound.PlayTip("classifyfruit_sound","game-tips1-3-20-5"+ ApkInfo.GetTipsLastName(),1f,false);
	}

	public void playDskEmpty(){
		mSound.PlayTip("classifyfruit_sound","game-tips1-3-20-6"+ ApkInfo.GetTipsLastName(),1f,false);
	}

	public void playCreateFruit(){
		mSound.PlayShort("select0",1f);
	}

	public void playDeleteFruit(){
		mSound.PlayShort("进去",1f);
	}
}
