/*
 * Runs one counting round in an underwater scene: it builds the background, spawns four groups of
 * fish, then shows four answer boxes whose chosen numbers are compared with each group's fish
 * count. Init starts a chain of coroutines (InitBG, TInit, GetFish, CreateSelectFrames,
 * BookBtnInit), each starting the next after timed delays, so the check and book buttons appear
 * only after the fish and boxes exist. The scene hierarchy is the shared state: boxes are named
 * after fish groups, and TCheck finds "boxFrameParent" and "fishParent" children by name and index
 * to read the counts. A correct answer records success, shrinks the check button and passes the
 * most and least numerous species to FishPlay's static fields, while each wrong group shakes and
 * records an error. The book button builds a learning panel on its first tap and reactivates it
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//快乐鱼池
public class HFLevel2 : MonoBehaviour
{
 	//BG
	private GameObject BG
	{
		// Root of the background layers and also the parent of the bubbles and the check button,
		// so InitBG must have run before those are created.
		get;
		set;
	}
	/// <summary>
	/// Learning panel built on the first book tap and reused afterwards; null until then.
	/// </summary>
	private Image BG_learnModel
	{
		get;
		set;
	}

	//SoundManager
	private SoundManager soundMgr
	{
		get;
		set;
	}

	/// <summary>
	/// Each call starts TInit again, and TInit creates another fish set, box panel and bubble set;
	/// TCheck's Find lookups would then return the first match of each name.
	/// </summary>
	public void Init ()
	{
		InitBG ();
	}

	private void InitBG ()
	{
		// The layers are built once and reused. Later siblings draw on top in UGUI, so the coral
		// added last renders above the sand and stone.
		if(BG==null){
			BG = UguiMaker.newGameObject ("bg", transform);
			RawImage img_1 = UguiMaker.newRawImage ("moutain", BG.transform, "happyfish_texture", "bg_bluemoutain", false);
			UguiMaker.InitGameObj (img_1.gameObject, BG.transform, "moutain", new Vector3 (0, 144f, 0), Vector3.one);
			RawImage img_2 = UguiMaker.newRawImage ("sand1", BG.transform, "happyfish_texture", "bg_sand1", false);
			UguiMaker.InitGameObj (img_2.gameObject, BG.transform, "sand1", new Vector3 (193, -200f, 0), Vector3.one);
			RawImage img_3 = UguiMaker.newRawImage ("stone", BG.transform, "happyfish_texture", "bg_stone", false);
			UguiMaker.InitGameObj (img_3.gameObject, BG.transform, "stone", new Vector3 (-165, -103f, 0), Vector3.one);
			RawImage img_4 = UguiMaker.newRawImage ("sand", BG.transform, "happyfish_texture", "bg_sand", false);
			UguiMaker.InitGameObj (img_4.gameObject, BG.transform, "sand", new Vector3 (0f, -304f, 0), Vector3.one);
			RawImage img_5 = UguiMaker.newRawImage ("coral", BG.transform, "happyfish_texture", "bg_coral", false);
			UguiMaker.InitGameObj (img_5.gameObject, BG.transform, "coral", new Vector3 (0f, -290f, 0), Vector3.one);
		}

		StartCoroutine(TInit());
	}

	private IEnumerator TInit ()
	{
		yield return new WaitForSeconds (0.1f);
		// SoundManager is attached lazily here, so soundMgr stays null until this point.
		// CreateSelectFrames, TCheck, NextCheck and the button handlers all run after it is set.
		if(soundMgr==null)
		{
			soundMgr=gameObject.AddComponent<SoundManager>();
		}


		// Fish spawning and bubbles run in parallel. The opening tip plays 1 s later whether or
		// not the fish have finished appearing.
		StartCoroutine(GetFish());
		StartCoroutine(BubblePopUpInit());
		yield return new WaitForSeconds(1f);
		soundMgr.PlayTip("happyfish_sound", "game-tips2-1-5-1"+ApkInfo.GetTipsLastName(), 1f);
	}


	//创建鱼
	private IEnumerator GetFish ()
	{
		yield return new WaitForSeconds (0.01f);
		string fish1name=string.Empty;
		string fish2name=string.Empty;
		string fish3name=string.Empty;
		string fish4name=string.Empty;

		//获得鱼
		List<string> list_FishName = new List<string> ();
		List<string> nofish = new List<string> (){"fish_haixing","fish_shuimu","fish_wuzei","fish_zhang","lobster","tortoise","crab"};
		// Enum values 1 to 22 are kept by name unless excluded. The names serve as prefab names
		// for ResManager.GetPrefab and as the GameObject names TCheck later looks up.
		for (int i = 1; i <= 22; i++) {
			FishNamesEnum fishNo = (FishNamesEnum)i;
			if (nofish.Contains(fishNo.ToString ())) {
				continue;
			}
			list_FishName.Add (fishNo.ToString ());
		}

		int _index = 0;
		// Random.Range with int arguments excludes the upper bound, so this draws 101 to 1000, and
		// the modulo maps it to a valid index. Removing each pick keeps the four species distinct;
		// at least four candidates are needed, or a later modulo divides by zero.
		_index = UnityEngine.Random.Range (101, 1001) % list_FishName.Count;
		fish1name = list_FishName [_index];
		list_FishName.RemoveAt (_index);

		list_FishName=Common.BreakRank(list_FishName);

		_index = UnityEngine.Random.Range (101, 1001) % list_FishName.Count;
		fish2name = list_FishName [_index];
		list_FishName.RemoveAt (_index);

		_index = UnityEngine.Random.Range (101, 1001) % list_FishName.Count;
		fish3name = list_FishName [_index];
		list_FishName.RemoveAt (_index);

		_index = UnityEngine.Random.Range (101, 1001) % list_FishName.Count;
		fish4name = list_FishName [_index];


		// Each species gets its own child under fishParent, named after it. The fish are that
		// child's children, so its childCount is the true answer TCheck compares against.
		GameObject fishParent = UguiMaker.newGameObject ("fishParent", transform);
		GameObject fishP1 = UguiMaker.newGameObject (fish1name, fishParent.transform);
		GameObject fishP2 = UguiMaker.newGameObject (fish2name, fishParent.transform);
		GameObject fishP3 = UguiMaker.newGameObject (fish3name, fishParent.transform);
		GameObject fishP4 = UguiMaker.newGameObject (fish4name, fishParent.transform);
		int[] n_fish=new int[4];
		// Counts fall in fixed bands because value%2 is 0 or 1: the first is 1–2, the second and
		// third 3–4, and the fourth 5–6. For example, draws 337, 510, 623 and 900 give 2, 3, 4 and
		// 5.
		n_fish[0] = UnityEngine.Random.Range (101, 1001) % 2 + 1;
		n_fish[1] = UnityEngine.Random.Range (101, 1001) % 2 + 3;
		n_fish[2] = UnityEngine.Random.Range (101, 1001) % 2 + 3;
		n_fish[3] = UnityEngine.Random.Range (101, 1001) % 2 + 5;

		List<int> _l=new List<int>();
		for(int i=0;i<n_fish.Length;i++)
		{
			_l.Add(n_fish[i]);
		}
		// The bands go through Common.BreakRank and are written back by position, so n_fish[k] is
		// the count used for the k-th species.
		_l=Common.BreakRank(_l);
		for(int i=0;i<_l.Count;i++)
		{
			n_fish[i]=_l[i];
		}
		int _fishNumber = n_fish[0];


		//正序创建
		GameObject fish1=ResManager.GetPrefab("happyfish_prefab",fish1name);
		// A float modulo 0.3 plus 1 lies in [1, 1.3). Truncating to one decimal leaves 1.0, 1.1 or
		// 1.2; for example, 1.27 becomes 12.7, then 12, then 1.2. The copies use modulo 0.2, which
		// gives 1.0 or 1.1.
		float randomScale=UnityEngine.Random.Range(101f,1001f)%(0.3f)+1;
		randomScale=(int)(randomScale*10)/10f;
		// One counter is shared by all four groups, so every fish name (species + "+" + n) is
		// unique.
		int index=0;
		// Group leaders sit at x -730 on rows y 220, 190, 160 and 130; initY keeps falling
		// afterwards for the copies.
		float initY=220;
		bool dir=false;
		Vector3 leftInitPos=new Vector3(-730,initY,0);
		UguiMaker.InitGameObj(fish1,fishP1.transform,fish1name+"+"+(index++),leftInitPos,fish1.transform.localScale*randomScale);
		FishPlay fp = fish1.GetComponent<FishPlay> ();
		if (fp == null) {
			fp = fish1.AddComponent<FishPlay> ();
		}
		// dir is still false, so all four leaders start with the same direction.
		fp.Init (dir);
		WaitForSeconds wf = new WaitForSeconds (0.1f);
		// Only copies go into fishList. The leaders keep their rows, while the copies are laid out
		// again later.
		List<GameObject> fishList=new List<GameObject> ();
		yield return wf;

		for (int i = 1; i < _fishNumber; i++) {

			// A copy clones the leader, which already carries its scaled size and FishPlay.
			// Multiplying by a fresh factor compounds the sizes, for example 1.2 × 1.1 of the
			// prefab scale.
			GameObject _fish1=Instantiate(fish1) as GameObject;
			_fish1.name=fish1name+"+"+(index++);
			_fish1.transform.SetParent(fishP1.transform);

			randomScale=UnityEngine.Random.Range(101f,1001f)%(0.2f)+1;
			randomScale=(int)(randomScale*10)/10f;
			_fish1.transform.localScale=fish1.transform.localScale*randomScale;
			fp = _fish1.GetComponent<FishPlay> ();
			if (fp == null) {
				fp = fish1.AddComponent<FishPlay> ();
			}
			fishList.Add(_fish1);
			yield return wf;
		}
		// The same steps repeat for the second group, one row lower at y 190.
		int _fishNumber2 = n_fish[1];
		GameObject fish2=ResManager.GetPrefab("happyfish_prefab",fish2name);
		randomScale=UnityEngine.Random.Range(101f,1001f)%(0.3f)+1;
		randomScale=(int)(randomScale*10)/10f;
		initY-=30;
		leftInitPos=new Vector3(-730,initY,0);

		UguiMaker.InitGameObj(fish2,fishP2.transform,fish2name+"+"+(index++),leftInitPos,fish2.transform.localScale*randomScale);

		fp = fish2.GetComponent<FishPlay> ();
		if (fp == null) {
			fp = fish2.AddComponent<FishPlay> ();
		}
		fp.Init (dir);
		yield return wf;
		for (int i = 1; i < _fishNumber2; i++) {
			GameObject _fish2=Instantiate(fish2) as GameObject;
			_fish2.name=fish2name+"+"+(index++);
			_fish2.transform.SetParent(fishP2.transform);

			randomScale=UnityEngine.Random.Range(101f,1001f)%(0.2f)+1;
			randomScale=(int)(randomScale*10)/10f;
			_fish2.transform.localScale=fish2.transform.localScale*randomScale;
			fp = _fish2.GetComponent<FishPlay> ();
			if (fp == null) {
				fp = fish2.AddComponent<FishPlay> ();
			}
			fishList.Add(_fish2);
			yield return wf;
		}

		int _fishNumber3 = n_fish[2];
		GameObject fish3=ResManager.GetPrefab("happyfish_prefab",fish3name);
		// The third leader uses modulo 0.2, so its factor is only 1.0 or 1.1.
		randomScale=UnityEngine.Random.Range(101f,1001f)%(0.2f)+1;
		randomScale=(int)(randomScale*10)/10f;
		initY-=30;
		leftInitPos=new Vector3(-730,initY,0);
		UguiMaker.InitGameObj(fish3,fishP3.transform,fish3name+"+"+(index++),leftInitPos,fish3.transform.localScale*randomScale);
		fp = fish3.GetComponent<FishPlay> ();
		if (fp == null) {
			fp = fish3.AddComponent<FishPlay> ();
		}
		fp.Init (dir);
		yield return wf;
		for (int i = 1; i < _fishNumber3; i++) {
			GameObject _fish3=Instantiate(fish3) as GameObject;
			_fish3.name=fish3name+"+"+(index++);
			_fish3.transform.SetParent(fishP3.transform);

			randomScale=UnityEngine.Random.Range(101f,1001f)%(0.2f)+1;
			randomScale=(int)(randomScale*10)/10f;
			_fish3.transform.localScale=fish3.transform.localScale*randomScale;
			fp = _fish3.GetComponent<FishPlay> ();
			if (fp == null) {
				fp = fish3.AddComponent<FishPlay> ();
			}
			fishList.Add(_fish3);
			yield return wf;
		}

		int _fishNumber4 = n_fish[3];
		GameObject fish4=ResManager.GetPrefab("happyfish_prefab",fish4name);
		randomScale=UnityEngine.Random.Range(101f,1001f)%(0.3f)+1;
		randomScale=(int)(randomScale*10)/10f;
		initY-=30;
		leftInitPos=new Vector3(-730,initY,0);
		UguiMaker.InitGameObj(fish4,fishP4.transform,fish4name+"+"+(index++),leftInitPos,fish4.transform.localScale*randomScale);
		fp = fish4.GetComponent<FishPlay> ();
		if (fp == null) {
			fp = fish4.AddComponent<FishPlay> ();
		}
		fp.Init (dir);
		// Copies of the fourth group reuse the leader's factor instead of drawing a new one, and
		// this group has no pause between leader setup and its first copy.
		for (int i = 1; i < _fishNumber4; i++) {
			GameObject _fish4=Instantiate(fish4) as GameObject;
			_fish4.name=fish4name+"+"+(index++);
			_fish4.transform.SetParent(fishP4.transform);

			_fish4.transform.localScale=fish4.transform.localScale*randomScale;
			fp = _fish4.GetComponent<FishPlay> ();
			if (fp == null) {
				fp = fish4.AddComponent<FishPlay> ();
			}
			fishList.Add(_fish4);
			yield return wf;
		}


		//执行倒序
		initY-=30;
		// Copies are now placed in random order on rows 40 apart starting at y 100, and each gets
		// the opposite direction of the one before. For example, 10 copies fill y 100, 60, …,
		// -260.
		WaitForSeconds wfs=new WaitForSeconds(1);
		yield return wf;
		// Picking a random index and removing that entry each pass visits every copy once. The
		// break on an empty list keeps the modulo from dividing by zero.
		int _inde=UnityEngine.Random.Range(101,1001)%fishList.Count;
		for(int i=fishList.Count;i>0;i--)
		{
			GameObject fish=fishList[_inde];
			leftInitPos=new Vector3(-730,initY,0);
			initY-=40;
			fish.transform.localPosition=leftInitPos;
			fp = fish.GetComponent<FishPlay> ();
			// Copies were not initialised when cloned, so Init runs here once each copy's position
			// is set.
			fp.Init (dir);
			dir=!dir;
			fishList.RemoveAt(_inde);

			yield return wf;
			if(fishList.Count==0)
			{
				break;
			}
			_inde=UnityEngine.Random.Range(101,1001)%fishList.Count;
		}

		//Boxes create
		int box_number = 4;
		// Box names are the species in creation order, which matches the order of fishParent's
		// children. TCheck relies on both orders lining up.
		string[] fishNames = new string[4] { fish1name, fish2name, fish3name, fish4name };
		StartCoroutine (CreateSelectFrames (fishNames, box_number));
	}

	/// <summary>
	/// Builds the answer panel on the right, slides four boxes in one by one, then adds the check
	/// button and starts the book button.
	/// </summary>
	private IEnumerator CreateSelectFrames (string[] _fishNames, int _boxNumber=4)
	{
		WaitForSeconds wf = new WaitForSeconds (0.5f);
		GameObject boxFrameParent = UguiMaker.newGameObject ("boxFrameParent", transform);
		boxFrameParent=UguiMaker.InitGameObj (boxFrameParent, transform, "boxFrameParent", new Vector3 (400f, 0, 0), Vector3.one);
		RectTransform Boxrt = boxFrameParent.GetComponent<RectTransform>();
		// The anchored position set last decides where the panel ends up, at x 440.
		Boxrt.anchoredPosition = new Vector2(440f, 0);
		Boxrt.sizeDelta=new Vector2(380,800);
		Image boximg = boxFrameParent.GetComponent<Image>();
		// The translucent black backing (alpha 124 of 255) is configured only when the Image is
		// newly added. It ignores raycasts, so clicks reach the boxes.
		if(boximg==null){
			boximg = boxFrameParent.AddComponent<Image>();
			boximg.raycastTarget = false;
			boximg.color = new Color32(0, 0, 0, 124);
		}
		Vector3 initPos = new Vector3 (0f, -600, 0);
		Vector3 targetInitPos = new Vector3 (0f, 240, 0);
		float deltaY = -180f;
		Image img;


		// Box i starts off-screen at y -600, and OnEnter moves it to y 240 - 180·i, that is 240,
		// 60, -120 and -300. Naming the box after its species lets TCheck find the matching fish
		// group.
		for (int i = 0; i < _boxNumber; i++) {
			img = UguiMaker.newImage (
				_fishNames [i], 
				boxFrameParent.transform, 
				"happyfish_sprite",
				"box_frame",
				false,
				LoadResourcesEnum.Ab);
			img.SetNativeSize ();
			GameObject imgObj=UguiMaker.InitGameObj (img.gameObject, boxFrameParent.transform, _fishNames [i], initPos, Vector3.one);
			//add BoxFrame
			BoxFrame bf = imgObj.GetComponent<BoxFrame> ();
			if (bf == null) {
				bf = imgObj.AddComponent<BoxFrame> ();
				bf.StartCoroutine (bf.OnEnter (targetInitPos + new Vector3 (0, deltaY*i, 0),_fishNames[i]));
			}
			// The size is set after SetNativeSize, so each box ends at 355 by 158 whatever the
			// sprite's size. NextCheck later sizes the colliders from it.
			img.rectTransform.sizeDelta=new Vector2(355,158);
			soundMgr.PlayShort ("happyfish_sound", "boxFrameEnter", 0.3f);
			yield return wf;
		}


		//buttonLeft
		yield return new WaitForSeconds (2f);
		StartCoroutine (BookBtnInit ());
		Image checkBtn = UguiMaker.newImage (
			"checkbtn",
			BG.transform,
			"happyfish_sprite",
			"ok_btn_up",
			true,
			LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (
			checkBtn.gameObject,
			BG.transform,
			"checkbtn",
			new Vector3 (-150, -353f, 0),
			Vector3.one);
		// Handlers are added with +=, so they stack if this runs again for the same button. Each
		// release starts a fresh TCheck until a correct answer turns off the button's raycasts.
		EventTriggerListener.Get (checkBtn.gameObject).onDown += ((GameObject _go) => {
			soundMgr.PlayShort ("happyfish_sound", "buttonDown", 0.2f);
			checkBtn.sprite = ResManager.GetSprite ("happyfish_sprite", "ok_btn_down", LoadResourcesEnum.Ab);
		});
		EventTriggerListener.Get (checkBtn.gameObject).onUp += ((GameObject _go) => {
			soundMgr.PlayShort ("happyfish_sound", "buttonUp", 0.2f);
			checkBtn.sprite = ResManager.GetSprite ("happyfish_sprite", "ok_btn_up", LoadResourcesEnum.Ab);
			StartCoroutine(TCheck ());
		});
		//effect 
		GameObject effectStar=ResManager.GetPrefab ("happyfish_prefab", "effect_star",checkBtn.transform);
		effectStar=UguiMaker.InitGameObj (effectStar, checkBtn.transform, "effectStar", Vector3.zero, Vector3.one);

		float p = 0f;
		WaitForEndOfFrame _wf=new WaitForEndOfFrame();
		// Each frame moves the scale toward one by a sine-eased fraction p; with i stepping by
		// 0.02, this takes about 50 frames.
		for(float i=0f;i<=1f;i+=0.02f)
		{
			p = Mathf.Sin (Mathf.PI * 0.5f * i);
			checkBtn.transform.localScale=Vector3.Lerp(checkBtn.transform.localScale,Vector3.one,p);
			yield return _wf;
		}

	}
	//Book
	private IEnumerator BookBtnInit ()
	{
		yield return new WaitForSeconds (1f);
		Image imgBook = UguiMaker.newImage (
			"btn_book",
			transform,
			"happyfish_sprite",
			"btn_book",
			true,
			LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (
			imgBook.gameObject,
			transform,
			"btn_book",
			new Vector3 (-568f, 275f, 0),
			Vector3.one);
		imgBook.SetNativeSize ();
		imgBook.rectTransform.sizeDelta=new Vector2(90,90);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		float p = 0f;
		// With i stepping by 0.08, the last pass has i = 0.96 and p ≈ 0.998, so the line after the
		// loop sets the exact final scale.
		for(float i=0f;i<=1f;i+=0.08f)
		{
			p = Mathf.Sin (Mathf.PI * 0.5f * i);
			imgBook.transform.localScale=Vector3.Lerp(Vector3.zero,Vector3.one,p);
			yield return wf;
		}

		imgBook.transform.localScale=Vector3.one;
		// The hint hand is added only when HappyFishCtrl's isSecond flag is set. Otherwise Find
		// returns null and handM stays null, which both handlers allow for.
		CreateHand (imgBook.transform);

		Transform handT = imgBook.transform.Find ("handEffect");		
		MHand handM=null;
		if (handT != null) {
			handM = handT.GetComponent<MHand> ();
			if (handM != null) {
				handM.StartCoroutine (handM.PlayHandEffect (handM.transform));
			}
		}

		// Assigning with = replaces any earlier handler. Pressing tints the button orange and
		// hides the hint hand; nothing in this class shows the hand again.
		EventTriggerListener.Get(imgBook.gameObject).onDown=((GameObject go)=>{
			imgBook.color=new Color32(255,146,29,255);

			if(handM!=null)
			{
				handM.gameObject.SetActive(false);
			}
		});
		EventTriggerListener.Get(imgBook.gameObject).onUp=((GameObject go)=>{
			// If the panel already exists and is active, neither branch below runs, so the tap
			// only plays the sound and restores the tint.
			soundMgr.PlayShort ("happyfish_sound", "bookBtn", 0.2f);
			imgBook.color=new Color32(255,255,255,255);
			// Later taps only reactivate the existing panel. The else branch builds one only when no
			// panel exists yet.
			if(BG_learnModel!=null&&!BG_learnModel.gameObject.activeSelf)
			{
				BG_learnModel.gameObject.SetActive(true);
				imgBook.color=new Color32(255,255,255,250);
				KnowledgeLearnModel klm=BG_learnModel.GetComponent<KnowledgeLearnModel>();
				if(klm==null)
				{
					klm=BG_learnModel.gameObject.AddComponent<KnowledgeLearnModel>();
				}
				klm.StartCoroutine(klm.OnEnter());
			}else if(BG_learnModel==null){
				//new BG
				BG_learnModel=UguiMaker.newImage("BG_learnModel",imgBook.transform,"happyfish_sprite","bg_blue",false);
				BG_learnModel.rectTransform.sizeDelta=new Vector2(1734f,960f);
				UguiMaker.InitGameObj(BG_learnModel.gameObject,imgBook.transform,"BG_learnModel",new Vector3(568,-275f,0),Vector3.one);

				GameObject bg_hw=ResManager.GetPrefab("happyfish_prefab","water");
				UguiMaker.InitGameObj(bg_hw,BG_learnModel.transform,"bg_hw",new Vector3(0,-462.9f,0),new Vector3(1,1.2f,1));
				SkeletonGraphic skg=bg_hw.GetComponent<SkeletonGraphic>();
				bg_hw.gameObject.layer=11;
				skg.color=new Color32(255,255,255,81);
				// A BoxCollider is added if missing, centred 330 above the water node and sized
				// 1280 by 800, giving the water object a physics hit area.
				BoxCollider box = bg_hw.GetComponent<BoxCollider>();
				if(box==null)
				{
					box=bg_hw.AddComponent<BoxCollider>();
				}
				box.center=new Vector3(0, 330, 0);
				box.size = new Vector3 (1280, 800, 0);

				SkeletonGraphic  sg=bg_hw.GetComponent<SkeletonGraphic>();
				// Loops the clip named "animation" on track index 3.
				sg.AnimationState.SetAnimation(3,"animation",true);

				// OnEnter starts only when KnowledgeLearnModel is newly added here, whereas the
				// reopen branch starts it on every reopen.
				KnowledgeLearnModel klm=BG_learnModel.GetComponent<KnowledgeLearnModel>();
				if(klm==null)
				{
					klm=BG_learnModel.gameObject.AddComponent<KnowledgeLearnModel>();
					klm.StartCoroutine(klm.OnEnter());
				}
			}
		});

	}

	/// <summary>
	/// Sends the boxes away last-to-first, 0.5 s apart, then hides the panel. boxFrameParent must
	/// already exist, because Find returns null before CreateSelectFrames runs.
	/// </summary>
	public IEnumerator BoxFramesLeaveOff ()
	{
		yield return new WaitForSeconds (1f);
		WaitForSeconds wf = new WaitForSeconds (0.5f);
		Transform boxP = transform.Find ("boxFrameParent");
		for (int i = boxP.childCount - 1; i >= 0; i--) {
			Transform boxT = boxP.GetChild (i);
			BoxFrame b = boxT.GetComponent<BoxFrame> ();
			if (b != null) {
				b.StartCoroutine (b.OnLeaveOff ());
			}
			yield return wf;
		}

		boxP.gameObject.SetActive (false);
	}

	private IEnumerator BubblePopUpInit ()
	{
		// Eleven fixed spots near the lower edges of the scene. BG must already exist, which
		// InitBG ensures before TInit starts this.
		Vector3[] bubblePos = new Vector3[]{
			new Vector3(-629 ,-115, 0),
			new Vector3(-671  , -206f, 0),
			new Vector3(-592  , -214f, 0),
			new Vector3(-524  , -308f, 0),
			new Vector3(254  , -314f, 0),
			new Vector3(324  , -323f, 0),
			new Vector3(377,-394f,0),
			new Vector3(564,-403f,0),
			new Vector3(631,-345f,0),
			new Vector3(697,-357f,0),
			new Vector3(-711,-152f,0)
		};
		GameObject go = UguiMaker.newGameObject ("bubbles", BG.transform);
		UguiMaker.InitGameObj (go, go.transform, "bubbles", Vector3.zero, Vector3.one);
		BubbleFly _bubbleFly = null;
		WaitForSeconds wf = new WaitForSeconds (0.1f);
		for (int i = 0; i < bubblePos.Length; i++) {
			Image img = UguiMaker.newImage (
				            "bubble" + i,
				            go.transform,
				            "happyfish_sprite",
				            "bubble_grey",
				            false,
				            LoadResourcesEnum.Ab);
			GameObject _go = UguiMaker.InitGameObj (img.gameObject, go.transform, "bubble" + i, bubblePos [i],Vector3.one);
			_bubbleFly = _go.GetComponent<BubbleFly> ();
			if (_bubbleFly == null) {
				// _i is 1 to 4; for example, 614 gives 614 % 4 = 2, plus 1, so 3. Like the other
				// setup, it runs only when BubbleFly is newly added.
				int _i = UnityEngine.Random.Range (101, 1001) % 4 + 1;
				_bubbleFly = _go.AddComponent<BubbleFly> ();
				_bubbleFly.StartCoroutine (_bubbleFly.CreateBubble (_i));
			}
			yield return wf;
		}
	}
	//check
	private IEnumerator TCheck ()
	{
		
		// All four boxes and all four fish groups must exist: GetChild(0..3) throws with fewer
		// children, and Find returns null for a name with no group.
		Transform bxP = transform.Find("boxFrameParent");
		Transform fishP = transform.Find("fishParent");
		// Each box name is a species name and leads to its group; the group's childCount is the
		// number of fish in it.
		string fishName1 = bxP.GetChild(0).name;
		string fishName2 = bxP.GetChild(1).name;
		string fishName3 = bxP.GetChild(2).name;
		string fishName4 = bxP.GetChild(3).name;
		int F1 = fishP.Find(fishName1).childCount;
		int F2 = (fishP.Find(fishName2)).childCount;
		int F3 = (fishP.Find(fishName3)).childCount;
		int F4 = (fishP.Find(fishName4)).childCount;
		int b1 = bxP.GetChild (0).GetComponent<BoxFrame> ().selectNumber;
		int b2 = bxP.GetChild (1).GetComponent<BoxFrame> ().selectNumber;
		int b3 = bxP.GetChild (2).GetComponent<BoxFrame> ().selectNumber;
		int b4 = bxP.GetChild (3).GetComponent<BoxFrame> ().selectNumber;

		//如果判断结果不等
		if (b1 != F1) {
			StartCoroutine(FishShake(fishP,0));
		}
		if (b2 != F2) {
			StartCoroutine(FishShake(fishP,1));
		}
		if (b3 != F3) {
			StartCoroutine(FishShake(fishP,2));
		}
		if (b4 != F4) {
			StartCoroutine(FishShake(fishP,3));
		}
		if (b1 == F1 && b2 == F2 && b3 == F3 && b4 == F4) {
			//check btn
			Transform btn=transform.Find("bg").Find("checkbtn");
			if(btn!=null){
				// Disabling the button's raycasts stops further taps from starting TCheck.
				btn.GetComponent<Image>().raycastTarget=false;
				ParticleSystem p= btn.Find("effectStar").GetComponent<ParticleSystem>();
				if(!p.isPlaying)
				{
					p.Play();
					soundMgr.PlayShort ("happyfish_sound", "stareffect",0.1f);
				}
				WaitForSeconds wf=new WaitForSeconds(0.01f);
				// The button shrinks toward zero in about 13 steps, is then forced to zero, and is
				// destroyed after 1 s.
				for(float i=0f;i<=1f;i+=0.08f)
				{
					float _p = Mathf.Sin (Mathf.PI * 0.5f * i);
					btn.localScale=Vector3.Lerp(btn.localScale,Vector3.zero,_p);
					yield return wf;
				}
				btn.localScale=Vector3.zero;
				Destroy(btn.gameObject,1);
			}

			soundMgr.PlayShort ("happyfish_sound", "game-tips2-1-5-3"+ApkInfo.GetTipsLastName(), 1f);
			// A running max and min over F1..F4 track the species with the most and fewest fish,
			// and strict comparisons let ties keep the earlier species. For example, counts 2, 4,
			// 3, 6 give more = fishName4 and less = fishName1.
			string more=fishName1;
			string less=fishName1;
			int min=F1;
			int max=F1;
			more=max<F2?fishName2:more;
			less=min>F2?fishName2:less;
			max=max<F2?F2:max;
			min=min>F2?F2:min;
			more=max<F3?fishName3:more;
			less=min>F3?fishName3:less;
			max=max<F3?F3:max;
			min=min>F3?F3:min;
			more=max<F4?fishName4:more;
			less=min>F4?fishName4:less;
			max=max<F4?F4:max;
			min=min>F4?F4:min;
			// One success is recorded per correct check. Errors are recorded inside FishShake, one
			// per mismatched group on each check.
			GlobalParam.AddQuesCorrect();
			StartCoroutine (NextCheck (more,less));
            yield break;

		} else {
			// Clips that are playing are stopped first so the wrong-answer voice does not overlap
			// them; one of two clips is then picked by value % 2.
			StopTip ();
			string[] sounds = new string[2]{ "game-tips2-1-5-2", "game-tips2-1-5-2-1" };
			int index = UnityEngine.Random.Range (101, 1001) % 2;
			soundMgr.PlayShort ("happyfish_sound", sounds [index] + ApkInfo.GetTipsLastName(), 1f);
		}
	}
	/// <summary>
	/// Wobbles every fish of one group about z at 30·sin(4πp) degrees as p eases from 0 to 1,
	/// giving two full swings. Reading y each step keeps each fish's facing. One error is recorded
	/// afterwards.
	/// </summary>
	private IEnumerator FishShake(Transform _p,int index=0)
	{	
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		// index picks the group by its sibling position under fishParent.
		Transform childP = _p.GetChild (index);
		Transform t = null;
		float p = 0f;
		float yr = 0f;
		for (float i = 0; i <= 1f; i += 0.02f) {
			p = Mathf.Sin (Mathf.PI * 0.5f * i);
			for (int j = 0; j < childP.childCount; j++) {
				t = childP.GetChild (j);
				yr = t.localEulerAngles.y;
				t.transform.localRotation = Quaternion.Euler (0, yr, 30f * Mathf.Sin (4 * Mathf.PI * p));
			}
			yield return wf;
		}
		GlobalParam.AddQuesError();

	}

	private IEnumerator NextCheck(string _more,string _less)
	{
		yield return new WaitForEndOfFrame();
		Transform bxP=transform.Find("boxFrameParent");
		// GetComponentsInChildren also returns the panel's own Image, so the whole panel stops
		// taking UI input.
		Image[] imgC= bxP.GetComponentsInChildren<Image>();
		for (int i = 0; i < imgC.Length; i++) {
			imgC[i].raycastTarget=false;
		}
		for (int i = 0; i < bxP.childCount; i++) {
			Transform t = bxP.GetChild (i);

			BoxCollider box=t.GetComponent<BoxCollider>();
			if(box==null)
			{
				box=t.gameObject.AddComponent<BoxCollider>();
			}
			box.center = Vector3.zero;
			// The collider size comes from sizeDelta, which is 355 by 158 as set in
			// CreateSelectFrames unless the box has been resized since.
			box.size = t.GetComponent<RectTransform>().sizeDelta;
		}

		yield return new WaitForSeconds(4);
		StopTip();
		soundMgr.PlayTip("happyfish_sound","game-tips2-1-5-4"+ApkInfo.GetTipsLastName(),1);
		// These static fields are shared by every FishPlay, and they are written only after the 4
		// s wait and the new tip.
		FishPlay.flag=0;
		FishPlay.fishName=_more;
		FishPlay.fishLess=_less;
	}

	/// <summary>
	/// Turns off raycasts on the book button. btn_book appears one second into BookBtnInit, so an
	/// earlier call throws on the null Find result.
	/// </summary>
	public void ProhibbitButton()
	{
		Transform bookBtnPro = transform.Find ("btn_book");
		bookBtnPro.GetComponent<Image>().raycastTarget=false;
	}

	/// <summary>
	/// Stops every playing AudioSource on this GameObject, where TInit attaches SoundManager;
	/// sources elsewhere keep playing.
	/// </summary>
	private void StopTip()
	{
		AudioSource[] audios = transform.GetComponents<AudioSource> ();
		for (int i = 0; i < audios.Length; i++) {
			if (audios [i].isPlaying) {
				audios [i].Stop ();
			}
		}
	}

	private void CreateHand(Transform btnLeft)
	{
		// The flag is cleared before anything else, so later calls do nothing until it is set
		// again. A button with more than two children gets no hand, but the flag is still cleared.
		if (HappyFishCtrl.gInstanse.isSecond) {
			HappyFishCtrl.gInstanse.isSecond = false;
			if(btnLeft.childCount>2)
			{	
				return;
			}
			GameObject effectHand=UguiMaker.newGameObject("handEffect",btnLeft);
			effectHand=UguiMaker.InitGameObj(effectHand,btnLeft,"handEffect",Vector3.zero,Vector3.one*1.2f);
			// The rotation is set in world space at 80° about z, and the scale is 1.2.
			effectHand.transform.rotation=Quaternion.Euler(0,0,80);
			MHand handEffect=effectHand.GetComponent<MHand>();
			if(handEffect==null)
			{
				handEffect=effectHand.AddComponent<MHand>();

			}
		}
	}
}
