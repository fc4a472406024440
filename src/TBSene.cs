/*
 * Builds a sea scene: a background with two rows of moving wave strips, a bridge with a sign,
 * lights and a hand, and a randomly chosen boat. It then shows a target number and places eight
 * animals on the bridge one at a time. The player drags animal pieces onto window slots of the
 * boat. Once FinishToWalk sets toBoat, tapping the sign compares the number of heads in the
 * windows with numRandom and plays the success or failure reactions. CallBackFinish waits until
 * every body is off and the ship has left, then either starts a second round through Init or hands
 * control back to TakeBoatCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TBSene : MonoBehaviour {

					
	private RawImage bg { get; set; }

	private Transform animalHeadP { get; set; }

	private Transform win { get; set; }

	private Transform mSelect { get; set; }

	public bool candrag;

	public bool toBoat;

	private GameObject lights { get; set; }

	private Vector3 dir = Vector3.zero;

	private bool isFirst;

	private Vector3 lastPos{ get; set; }

	private THand th{ get; set; }

	private UnityEngine.UI.Image bridge{ get; set; }

	private bool Leave;

	private bool IsSelectPaizi;

	private bool isFirstWindow = true;

	private int numRandom = 1;

	public bool isWait = true;

	public void Init() {
		// isFirst starts false, so the first Init sets it true and the second sets it false; TInit
		// uses it to pick the target range.
		isFirst = !isFirst;

		// The background and waves are built only once; on later rounds bg already exists and only
		// TInit runs again.
		if (bg == null) {
			bg = UguiMaker.newRawImage ("bg",transform,"takeboat_texture","bg",false);
			UguiMaker.InitGameObj (bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
			bg.SetNativeSize ();

			RectTransform rt = bg.rectTransform;
			bg.rectTransform.anchoredPosition3D = new Vector3 (Common.gWidth * 0.5f, 0, 0);
			// The pivot is set after the position, so the anchored position places the right edge
			// of the background, not its centre.
			rt.pivot = new Vector2 (1f, 0.5f);

			bg.gameObject.AddComponent<TBg> ();

			int waveNum = 3;
			float wavePoxY = -270;
			// The sign flips after each strip, so neighbouring waves scroll in opposite
			// directions: the blue row gets 0.001, -0.001, 0.001 at y -270, -250, -230.
			float speedRandom = 1;
            TSea TSeaCache = null;
            Transform waveP_Blue = UguiMaker.newGameObject("waveP_Blue", bg.transform).transform;
            UguiMaker.InitGameObj(waveP_Blue.gameObject, bg.transform, "waveP_Blue", new Vector3(0f, -22, 0), Vector3.one);

            for (int i = 0;i < waveNum; i++){
                
				RawImage wave = UguiMaker.newRawImage ("wave2",waveP_Blue,"takeboat_texture","wave2",false);
				UguiMaker.InitGameObj (wave.gameObject, waveP_Blue, "wave"+i, new Vector3 (0, wavePoxY, 0), Vector3.one);

				RectTransform waveRT = wave.rectTransform;
				waveRT.sizeDelta = new Vector2 (bg.rectTransform.sizeDelta.x, 140);

                    TSeaCache = wave.gameObject.AddComponent<TSea> ();
                    TSeaCache.Init (speedRandom * 0.001f);
					
					speedRandom = -speedRandom;
				wavePoxY += 20;
			}

            Transform waveP_white = UguiMaker.newGameObject("waveP_white", bg.transform).transform;
            UguiMaker.InitGameObj(waveP_white.gameObject, bg.transform, "waveP_white", Vector3.zero, Vector3.one);
		    waveNum = 3;
            // speedRandom is -1 after the blue loop, so the white row gets 0.0015, -0.0015,
            // 0.0015.
            wavePoxY = -327;

			for(int i = 0;i < waveNum; i++){
				
				RawImage wave = UguiMaker.newRawImage ("wave1",waveP_white,"takeboat_texture","wave1",false);
				// The third white wave jumps to -440 instead of following the 20-unit step, giving
				// y values of -327, -347 and -440.
				if(i == 2)
				{
					wavePoxY = -440;
				}
				UguiMaker.InitGameObj (wave.gameObject, waveP_white, "wave"+i, new Vector3 (0, wavePoxY, 0), Vector3.one);
				
				RectTransform waveRT = wave.rectTransform;
				waveRT.sizeDelta = new Vector2 (bg.rectTransform.sizeDelta.x, 140);
				
                TSeaCache = wave.gameObject.AddComponent<TSea> ();
                TSeaCache.Init (speedRandom * -0.0015f);
				speedRandom = -speedRandom;
				wavePoxY -= 20;
			}
		}

		StartCoroutine (TInit());
	}

	IEnumerator TInit() {
        Transform bridgeParent = UguiMaker.newGameObject("bridgeParent", bg.transform).transform;
        UguiMaker.InitGameObj(bridgeParent.gameObject, bg.transform, "bridgeParent", new Vector3(0f, -363f, 0f), Vector3.one);
        bridge = UguiMaker.newImage ("bridge",bridgeParent,"takeboat_sprite","bridge",false);
		bridge.SetNativeSize ();
		bridge.rectTransform.pivot = new Vector2 (1, 0.5f);
		bridge.type = Image.Type.Sliced;
		bridge.rectTransform.sizeDelta = new Vector2 (bg.rectTransform.sizeDelta.x, 126);
		bridge.rectTransform.anchoredPosition = new Vector2 (bg.rectTransform.sizeDelta.x*0.5f, 0);

		yield return new WaitForSeconds (0.1f);
		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-2-5-7"+ApkInfo.GetTipsLastName(), 1f);

		Image sign_forward = UguiMaker.newImage("sign_forward",bridge.transform,"takeboat_sprite","sign_forward",false);
		UguiMaker.InitGameObj (sign_forward.gameObject, bridge.transform, "sign_forward", Vector3.zero, Vector3.one*0.7f);
		sign_forward.SetNativeSize ();
		sign_forward.rectTransform.sizeDelta = new Vector2 (147, 427);
		sign_forward.rectTransform.pivot = new Vector2 (0.5f, 0);
		sign_forward.rectTransform.anchoredPosition3D = new Vector3 (1370, -148, 0);
		sign_forward.type = Image.Type.Sliced;

		TIndicator tsign = sign_forward.gameObject.AddComponent<TIndicator> ();
		tsign.UpCtrl ();

		Transform tr = UguiMaker.newGameObject ("lights",sign_forward.transform).transform;
		lights = UguiMaker.InitGameObj (tr.gameObject, sign_forward.transform, "lights", new Vector3 (0, 153.9f, 0), Vector3.one);
		TLightCtrl tl = lights.AddComponent<TLightCtrl> ();
		tl.Init ();

		tr = UguiMaker.newGameObject ("hand",sign_forward.transform).transform;
		var hand = UguiMaker.InitGameObj (tr.gameObject, sign_forward.transform, "hand", new Vector3 (30, 118.63f, 0), Vector3.zero);
		th = hand.AddComponent<THand> ();
		hand.transform.localEulerAngles = new Vector3 (0, 0, 20);

		// Range gives 101..1000; modulo 3 plus 1 selects boat1, boat2 or boat3.
		int boat_index = Random.Range (101, 1001) % 3 + 1;
		RawImage boat = UguiMaker.newRawImage("boat"+boat_index,bg.transform,"takeboat_texture","boat"+boat_index,false);
		boat.SetNativeSize ();
		boat.rectTransform.sizeDelta = new Vector2(512, 308);
		// Moving the boat to first sibling draws it behind the bridge and waves that share the
		// background parent.
		boat.transform.SetAsFirstSibling ();
        UguiMaker.InitGameObj (boat.gameObject, bg.transform, "boat", new Vector3 (1834f, 0, 0), Vector3.one*1.5f);
		TBoat tb = boat.gameObject.AddComponent<TBoat> ();
		tb.SInit ();

		yield return new WaitForSeconds (6);

		// The first round asks for 3 to 5 animals and the second for 6 to 8; for example, 7 % 3 +
		// 6 = 7.
		if (isFirst) {
			numRandom = Random.Range (0, 10000) % 3 + 3;	
		} else {
			numRandom = Random.Range (0, 10000) % 3 + 6;
		}

        Image imgnum = UguiMaker.newImage("number", bg.transform, "number_round", numRandom.ToString(), false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (imgnum.gameObject, bg.transform, "number_round", new Vector3 (750, 0, 0), Vector3.zero);
		TNumber tnum = imgnum.gameObject.AddComponent<TNumber> ();
		tnum.CtrlNumberZoom (numRandom);

        float HEAD_INIT_Y = 40;
		animalHeadP = UguiMaker.newGameObject ("animalP",bridge.transform).transform;
		UguiMaker.InitGameObj (animalHeadP.gameObject, bridge.transform, "animalP", new Vector3 (0, HEAD_INIT_Y, 0), Vector3.one);

		List<Vector3> posList = new List<Vector3>(){
			new Vector3(-143, 100, 0), new Vector3(-167, -25, 0),
            new Vector3(0, 97f, 0), new Vector3(-13, -30, 0),
            new Vector3(140, -30, 0), new Vector3(140, 97, 0),
            new Vector3(274, 97, 0), new Vector3(293, -30, 0)
		};
        
		// The eight slots pass through Common.BreakRank before the animals are given their
		// positions.
		posList = Common.BreakRank (posList);

        // Ten names are listed, but only the first eight after BreakRank are spawned by the loop
        // below.
        List<string> animalName = new List<string>(){ "bee", "bird", "monkey", "cow", "dog", "duck", "hen", "horse", "rabbit", "sheep"};
		animalName = Common.BreakRank (animalName);
		
		// win is the boat's "windows" child; ToBoat counts TAnimalHead components under it to
		// check the answer.
		tb = transform.GetComponentInChildren<TBoat> ();
		win  = tb.transform.Find ("windows");

        int _index = Random.Range(101, 1001) % 8;
        string _name = animalName[_index];

		yield return new WaitForSeconds (1);
		// Sign taps stay disabled until FinishToWalk reports that every body is standing.
		toBoat = false;

		WaitForSeconds wfs = new WaitForSeconds (0.8f);
        // A single WaitForSeconds instance is reused, so the animals appear 0.8 seconds apart,
        // each with its index passed to SInit.
        for (int i = 0; i < 8; i++)
        {
			Transform _animal = UguiMaker.newGameObject(animalName[i], animalHeadP).transform;
			UguiMaker.InitGameObj (_animal.gameObject, animalHeadP, animalName[i], posList[i], Vector3.one);
			TAnimal ta = _animal.gameObject.AddComponent<TAnimal> ();
			ta.SInit (i);
			yield return wfs;
		}

		// Update ignores all input until this point, so nothing can be dragged while the scene is
		// still being built.
		candrag = true;
		isWait = true;
		Leave = false;
	}

	void Update(){
		if (!candrag) {
			return;
		}
		if (toBoat) {
			ToBoat ();
		}
	}

	void ToBoat(){
		// A press is first tested against the sign, and only when the sign is missed does dragging
		// begin.
		if(Input.GetMouseButtonDown(0)){
			if (lights.activeSelf) {
				lights.SetActive (false);
			}

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// IsSelectPaizi stays set until the next press, so the drag and release branches are
			// skipped for the whole press that hit the sign.
			IsSelectPaizi = Physics.Raycast (ray, out hit) && hit.collider.gameObject.name.Contains("sign_forward");
			if (IsSelectPaizi) {
                TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 0.5f);
                if (th.gameObject.activeSelf){
					th.gameObject.SetActive (false);
				}
				
				TAnimalHead[] ath = win.GetComponentsInChildren<TAnimalHead> ();

				// Success requires the number of heads in the windows to equal the target exactly;
				// any other count takes the failure branch.
				if(ath.Length == numRandom){
					lights.SetActive (true);
					TLightCtrl tl = lights.GetComponent<TLightCtrl>();
					tl.CtrlLightShine();

					// Clearing candrag stops Update, so no further taps or drags are handled after
					// a correct answer.
					candrag = false;
					for (int i = 0; i < ath.Length; i++) {
						ath [i].Play_headSuccess ();
					}

					TAnimal[] ta = animalHeadP.GetComponentsInChildren<TAnimal> ();
					for (int j = 0; j < ta.Length; j++) {
						ta [j].Play_bodySucceed ();
					}

					Transform boatT = transform.Find ("bg").Find ("boat");
					TBoat tBoat = boatT.GetComponent<TBoat> ();
                    tBoat.SCtrlAnimalHead();
                    GlobalParam.AddQuesCorrect();

				} else {
					Transform paizi = hit.transform;
					TIndicator ti = paizi.GetComponent<TIndicator>();
					ti.ShakeCtrl();

					for (int i = 0; i < ath.Length; i++) {
						ath [i].Play_headDefeated ();
					}

					TAnimal[] ta = animalHeadP.GetComponentsInChildren<TAnimal> ();
					for (int j = 0; j < ta.Length; j++) {
						ta [j].Play_bodyDefeated ();
					}
                    GlobalParam.AddQuesError();
				}
				return;
			}
		}

		if (!IsSelectPaizi && Input.GetMouseButton (0)) {
			if(mSelect == null){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// The mask 1024+2048 covers layers 10 and 11 only. Layer 11 pieces are dragged
				// directly, and layer 10 objects are the window slots.
				if (Physics.Raycast (ray, out hit,1000f,1024+2048)) {
					mSelect = hit.transform;
					// Raising the parent to last sibling draws the picked piece on top of its
					// neighbours.
					mSelect.parent.SetAsLastSibling ();
					if (mSelect.gameObject.layer == 11) {
						Transform tran = hit.transform;
						mSelect = tran;

						Transform parent = tran.parent;

						Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						v.z = 0;

						Vector3 target = parent.InverseTransformPoint (v);
						target.z = 0;

						RectTransform trt = tran.GetComponent<RectTransform>();
						
						// dir keeps the grab offset, so the piece does not jump its pivot to the
						// pointer. For example, a piece at (100,50) grabbed at (90,40) gives a dir
						// of (10,10).
						dir = CalculatePos (target,trt);

						trt.anchoredPosition3D = target + dir;

					}
					if (mSelect.gameObject.layer == 10) {
						// Pressing an occupied slot takes its content back out: the slot child is
						// hidden and the matching animal's head is reactivated and dragged
						// instead. The animal name is the text before the first underscore.
						if(mSelect.childCount == 1){
							Transform a_b = mSelect.GetChild(0);
							a_b.SetParent(this.transform);
							a_b.gameObject.SetActive(false);
							string ss = a_b.GetChild(0).name.Split(new char[]{'_'})[0];
							Transform target = animalHeadP.Find(ss);
							Transform head = target.GetChild(0);
							head.gameObject.SetActive(true);
							mSelect = head;
							
						}else{
							mSelect = null;
							lastPos = Vector3.zero;
						}
					}


				}

			} else {
				Transform _select = mSelect;
				Transform _selectParent = _select.parent;

				Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				v.z = 0;
				// lastPos being zero marks the first frame of a drag. The drag sound plays only
				// when the pointer has moved since the previous frame and no other sound is
				// playing.
				if(v - lastPos != Vector3.zero && lastPos != Vector3.zero && !TakeBoatCtrl.gInstanse.mSound.IsPlayingOnly()){
					TakeBoatCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag",0.2f);
				}
				lastPos = v;
				Vector3 target = _selectParent.InverseTransformPoint (v);
					
				target.z = 0;

				RectTransform srt = _select.GetComponent<RectTransform>();
				srt.anchoredPosition3D = target + dir;
			}
		}

		if (!IsSelectPaizi && Input.GetMouseButtonUp (0)) {
			isWait = false;
			if(mSelect != null){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// The release is tested against layer 10 (window slots) only.
				if (Physics.Raycast (ray, out hit,1000f,1024)) {
					Transform tran = hit.transform;
					int _YxN = tran.childCount;

					// An empty slot accepts the piece: the dragged object is hidden and its
					// TAnimal shows its head inside that slot. An occupied slot sends the body
					// back with SBackPosCtrl.
					if(_YxN == 0){

						// On the first placement only, the hand is switched off and on again.
						if(isFirstWindow){
							isFirstWindow = false;
							th.gameObject.SetActive(false);
							th.gameObject.SetActive(true);
						}
						mSelect.gameObject.SetActive(false);

						Transform head_p = mSelect.parent;
						TAnimal ta = head_p.GetComponent<TAnimal>();
						ta.ShowHead(tran);

					} else {
						TAnimalBody tab = mSelect.GetComponent<TAnimalBody>();
						tab.SBackPosCtrl();
					}
				} else {
					// A head may have no TAnimalBody, so the return to position is guarded here,
					// unlike the occupied-slot branch.
					TAnimalBody tab = mSelect.GetComponent<TAnimalBody>();
					if(tab != null){
						tab.SBackPosCtrl();
					}
				}

			}
			// The selection is cleared on every release so that the next press raycasts afresh.
			mSelect = null;
			lastPos = Vector3.zero;
		}

	}

	/// <summary>
	/// Returns the offset from the pointer, in parent space, to the piece's anchored position.
	/// </summary>
	Vector3 CalculatePos(Vector3 mousePos,RectTransform rt){
		Vector3 Dir = Vector3.zero;
		
		Dir = rt.anchoredPosition3D - mousePos;

		return Dir;
	}

	public void FinishToWalk(){
		TAnimalBody[] tabs = animalHeadP.GetComponentsInChildren<TAnimalBody> ();
		for (int i = 0; i < tabs.Length; i++) {
			// The method returns as soon as any body is not standing. With no bodies at all, the
			// loop is empty and toBoat becomes true.
			if (!tabs [i].isStand) {
				return;
			}
		}
		toBoat = true;
	}

	/// <summary>
	/// This marks that the ship has left, then runs the same completion check used when the animals
	/// get off.
	/// </summary>
	public void ShipLeaveFinish(){
		Leave = true;
		CallBackFinish ();
	}

	public void CallBackFinish(){

		// Both conditions must hold, every body off and Leave set, so whichever callback arrives
		// last ends the round.
		TAnimalBody[] tabs = animalHeadP.GetComponentsInChildren<TAnimalBody> ();
		for (int i = 0; i < tabs.Length; i++) {
			if (!tabs [i].isOff) {
				return;
			}
		}

		if (!Leave) {
			return;
		}

		if (isFirst) {

			// The boat and bridge are destroyed so that Init's TInit can build new ones. The
			// background and waves are kept because bg is already set.
			Transform boatT = transform.Find ("bg").Find ("boat");
			Transform bridgeP = transform.Find ("bg").Find ("bridgeParent");
			
			DestroyImmediate (boatT.gameObject);
			DestroyImmediate (bridgeP.gameObject);
			Init ();

		} else {
			// After the second round, control returns to TakeBoatCtrl instead of starting another
			// round.
			TakeBoatCtrl.gInstanse.CallBackFinish2();
		}
	}
}
