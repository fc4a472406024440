/*
 * Runs the second stage. A background slides from y=1000 to the origin, the first stage's object
 * is destroyed, reordered picture pieces are placed on fixed position pools, and a check button
 * appears. The player taps layer-10 pieces to toggle a mark on each, then presses the layer-11
 * button. On release, every active mark must sit on a piece whose name contains "ov", and the mark
 * count must equal ovalNum. A pass plays the button effect and counts a correct answer; a fail
 * plays a tip, shakes wrongly marked pieces and counts an error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class OvalS : MonoBehaviour {
	private RawImage bg { get; set; }

	private bool canClick=false;

	private Image btn { get; set; }

	private Sprite spDown { get; set; }

	private Sprite spUp { get; set; }

	private int tipIndex = 0;
	private Transform shapeP{ get; set; }

	private int boxNumber=0;
	/// <summary>
	/// Set only when a press lands on the button, so a release runs the check only for button
	/// presses.
	/// </summary>
	private bool isDown=false;
	private List<Vector3> ballons;
	private List<Vector3> tennis;
	private List<Vector3> candy;
	private GameObject hand { get; set; }
	/// <summary>
	/// Cleared by the first piece tap; TInit reads it to decide whether to create the hint hand at
	/// all.
	/// </summary>
	private bool clickHand=true;
	private bool isFirst = true;
	private int ovalNum =0;
	public void Init()
	{
		if (bg == null) {
			bg = UguiMaker.newRawImage ("bg2",this.transform, "oval_texture", "bg2",true);
			UguiMaker.InitGameObj (bg.gameObject, this.transform,"bg2",new Vector3(0,1000,0),Vector3.zero);
			bg.SetNativeSize ();
			bg.raycastTarget = false;
			bg.rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		}
		StartCoroutine (BgRotateUp ());
	}

	/// <summary>
	/// Eases the background from its start to the origin along a sine curve in 0.04 steps, 0.01 s
	/// apart. It then sets the position to zero, since float steps may stop just short of 1.
	/// </summary>
	IEnumerator BgRotateUp(){
		yield return new WaitForSeconds (0.1f);
		bg.rectTransform.localScale = Vector3.one;
		float ps = 0;
		Vector3 init=bg.rectTransform.anchoredPosition3D;
		Vector3 tar=Vector3.zero;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0.0f; i <= 1; i+=0.04f) {
			ps =Mathf.Sin((Mathf.PI*0.5f)*i);
			bg.rectTransform.anchoredPosition3D = Vector3.Lerp (init, tar, ps);
			yield return wf;
		}
		bg.rectTransform.anchoredPosition3D = Vector3.zero;
		// The first stage's object is destroyed only after the slide has finished.
		OvalF ovf = OvalCtrl.gInstanse.OVF;
		if (ovf != null) {
			Destroy (ovf.gameObject);
		}
		StartCoroutine (TInit ());
	}

	IEnumerator TInit(){
		yield return new WaitForSeconds (0.1f);
		ovalNum = 0;
		List<string> shapeNameList = new List<string> ();
		shapeNameList.Add ("c_basketball");
		shapeNameList.Add ("c_clock");
		shapeNameList.Add ("c_earth");
		shapeNameList.Add ("c_fan");
		shapeNameList.Add ("c_football");
		shapeNameList.Add ("ov_balloon");
		shapeNameList.Add ("ov1_balloon");
		shapeNameList.Add ("ov_bread");
		shapeNameList.Add ("ov_lantern");
		shapeNameList.Add ("ov_pallet");
		shapeNameList.Add ("ov_rugby");
		shapeNameList.Add ("ov1_tennis");
		shapeNameList.Add ("ov_tennis");
		shapeNameList.Add ("r_bag");
		shapeNameList.Add ("r_book");
		shapeNameList.Add ("r_drug");
		shapeNameList.Add ("r_rahmen");
		shapeNameList.Add ("r_ruler");
		shapeNameList.Add ("a_gong");
		shapeNameList.Add ("a_ren");
		ballons = new List<Vector3> ();
		ballons.Add (new Vector3(-324,271,0));
		ballons.Add (new Vector3(-174,250,0));
		ballons.Add (new Vector3(310,244,0));
		ballons.Add (new Vector3(243,242,0));
		// Each pool is reordered by Common.BreakRank, and InitPos always takes entry 0, so
		// placement follows that order.
		ballons = Common.BreakRank<Vector3> (ballons);
		tennis = new List<Vector3> ();
		tennis.Add (new Vector3(-271,90,0));
		tennis.Add (new Vector3(485,-50,0));
		tennis = Common.BreakRank<Vector3> (tennis);
		candy = new List<Vector3> ();
		candy.Add (new Vector3(-80,-130,0));
		candy.Add (new Vector3(120,-45,0));
		candy.Add (new Vector3(0,90,0));
		candy.Add (new Vector3(548,166,0));
		candy.Add (new Vector3(-220,-35,0));
		candy.Add (new Vector3(-407,130,0));
		candy.Add (new Vector3(330,-193,0));
		candy.Add (new Vector3(240,77,0));
		candy.Add (new Vector3(396,3,0));
		candy.Add (new Vector3(50,-236,0));
		candy = Common.BreakRank<Vector3> (candy);
		shapeNameList = Common.BreakRank<string> (shapeNameList);
		shapeP = UguiMaker.newGameObject ("shapeP", this.transform).transform;
		UguiMaker.InitGameObj (shapeP.gameObject,this.transform,"shapeP",Vector3.zero,Vector3.one);
		int number = (UnityEngine.Random.Range (101, 1001) % 3) + 9;
		// The count is fixed at 11, so the random value above is overwritten. The first 11 names
		// of the shuffled list whose position pool still has an entry are placed.
		number = 11;
		Vector3 pos = Vector3.zero;
		WaitForSeconds wfs = new WaitForSeconds (0.1f);
		OvalCtrl.gInstanse.mSound.PlayShortDefaultAb ("enter",1f);
		BoxCollider bc=null;
		// Default-pool names outnumber candy positions 13 to 10, so HasPos can skip up to three of
		// them. The two balloon names and two tennis names always find a spot.
		for (int i = 0, placed = 0; i < shapeNameList.Count && placed < number; i++) {
			string shape = shapeNameList [i];
			if (!HasPos (shape))
				continue;
			placed++;
			Image img = UguiMaker.newImage ("ov_tennis1", shapeP, "oval_sprite", shape, false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (img.gameObject , shapeP,shape,Vector3.zero,Vector3.one);
			pos = InitPos (shape);
			img.color = new Color32(255,255,255,0);
			bc = img.gameObject.AddComponent<BoxCollider> ();
			bc.size = img.rectTransform.sizeDelta;
			// Example: a 100x80 image gets a 100x80 collider centred at (0,-40).
			bc.center = new Vector3 (0,-bc.size.y/2,0);
			OvalShape os = img.gameObject.AddComponent<OvalShape> ();
			os.SCtrlEnter (pos);
			// Layer 10 is what Update's first raycast looks for.
			img.gameObject.layer = 10;
			// Only the prefix before the first underscore is tested, so both "ov_" and "ov1_"
			// names add to ovalNum, which the button check compares against.
			string _shp = shape.Split ('_') [0];
			if (_shp.Contains ("ov")) {
				ovalNum++;
			}
			yield return wfs;
		}
		yield return new WaitForSeconds (1f);
		btn = UguiMaker.newImage ("btnUp", this.transform,"oval_sprite","button_up",false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (btn.gameObject,this.transform,"btnUp",new Vector3(590,-560,0),Vector3.one*0.8f);
		btn.rectTransform.pivot = new Vector3 (0.5f, 0);
		btn.SetNativeSize ();
		spDown = ResManager.GetSprite ("oval_sprite", "button_down", LoadResourcesEnum.Ab);
		spUp = ResManager.GetSprite ("oval_sprite", "button_up", LoadResourcesEnum.Ab);
		OvalBtn ob = btn.gameObject.AddComponent<OvalBtn> ();
		ob.Init ();
		// Layer 11 is what Update tests when no piece was hit.
		btn.gameObject.layer = 11;
		OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-5"+ApkInfo.GetTipsLastName(),1f,true);
		canClick = true;
		yield return new WaitForSeconds (1f);
		// If the player taps a piece within the next second, clickHand is already false and no
		// hint is made.
		if (clickHand) {
			Transform ct = null;
			// The hint goes 50 units below the first child whose name contains "ov", in sibling
			// order, which taps change through SetAsLastSibling.
			Transform trf = transform.Find ("shapeP");
			for (int i = 0; i < trf.childCount; i++) {
				string name = trf.GetChild (i).name;
				if (name.Contains ("ov")) {
					ct = trf.GetChild (i);
					break;
				}
			}
			Vector3 pos1 = ct.localPosition;
			pos1.y -= 50;
			hand = UguiMaker.newGameObject ("hand", trf);
			UguiMaker.InitGameObj (hand, trf,"hand", pos1, Vector3.zero);
			hand.AddComponent<OvalClickHand> ();
			yield return new WaitForSeconds (0.1f);
			// Toggling inactive then active gives the new hand's components a disable and enable
			// pair after they were added.
			hand.SetActive (false);
			hand.SetActive (true);
		}
	}

	/// <summary>
	/// Picks the pool by the text after the first underscore. Lantern, ren and gong use fixed spots
	/// and are always placeable; any other name that is not balloon or tennis draws from candy.
	/// </summary>
	private bool HasPos(string _shape){
		switch (_shape.Split ('_') [1]) {
		case "balloon":
			return ballons.Count > 0;
		case "tennis":
			return tennis.Count > 0;
		case "lantern":
		case "ren":
		case "gong":
			return true;
		default:
			return candy.Count > 0;
		}
	}

	/// <summary>
	/// Must follow a true HasPos for the same name, since it takes and removes the first entry of
	/// the chosen pool.
	/// </summary>
	private Vector3 InitPos(string _shape){
		Vector3 pos = Vector3.zero;
		string _shp = _shape.Split ('_') [1];
		switch (_shp) {
		case "balloon":
			pos = ballons [0];
			ballons.RemoveAt (0);
			break;
		case "lantern":
			pos = new Vector3 (97, 235, 0);
			break;
		case "tennis":
			pos = tennis[0];
			tennis.RemoveAt(0);
			break;
		case "ren":
			pos = new Vector3 (199, -206, 0);
			break;
		case "gong":
			pos = new Vector3 (-440, -35, 0);
			break;
		default:
			pos = candy[0];
			candy.RemoveAt (0);
			break;
		}
		return pos;
	}

	void Update () {
		if (!canClick)
			return;
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1000, 1 << 10)) {
				clickHand = false;
				// On the first tap, the hint hand moves onto the button, 60 units above it, to
				// point at the next step.
				if (hand != null && isFirst) { 
					isFirst = false;
					hand.transform.SetParent (btn.transform);
					hand.transform.localPosition = new Vector3 (0, 60, 0);
				}
				Transform ts = hit.transform;
				BoxCollider bc = ts.GetComponent<BoxCollider> ();
				// The mark is a child named after the text after the underscore, such as "balloon"
				// for ov1_balloon. The first tap creates it, and later taps toggle it on and off.
				string shape = ts.name.Split ('_') [1];
				Transform tf = ts.Find (shape);
				if (tf == null) {
					Image img = UguiMaker.newImage (shape, ts, "oval_sprite", "draw", false, LoadResourcesEnum.Ab);
					img.rectTransform.anchoredPosition3D = Vector3.zero;
					OvalTipCirlce otc = img.gameObject.AddComponent<OvalTipCirlce> ();
					otc.Init (bc);
				} else {
					tf.gameObject.SetActive (!tf.gameObject.activeSelf);
				}
				// Moving the tapped piece to last sibling draws it above the others.
				ts.SetAsLastSibling ();
			} else if(Physics.Raycast (ray, out hit, 1000, 1 << 11)){ 
				if (hand != null && hand.activeSelf) {
					hand.SetActive (false);
				}
				isDown = true;
				btn.sprite = spDown;
				btn.SetNativeSize ();
				OvalCtrl.gInstanse.mSound.PlayShortDefaultAb ("buttonDown", 1f);
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			if (isDown) {
				isDown = false;
				btn.sprite = spUp;
				btn.SetNativeSize ();
				// GetComponentsInChildren skips inactive objects by default, so marks toggled off
				// are not counted.
				OvalTipCirlce[] otc = shapeP.GetComponentsInChildren<OvalTipCirlce> ();
				bool trueAnsore = true;
				for (int i = 0; i < otc.Length; i++) {
					if (otc[i].transform.parent.name.Contains ("ov")) {
						continue;
					}else{
						trueAnsore = false;
						OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-7"+ApkInfo.GetTipsLastName(),1f,false);
						break;
					}
				}
				if (trueAnsore) {
					// Example: with 5 oval pieces placed and 4 of them marked, all marks pass the
					// name test but the counts differ, so the other tip plays.
					if (ovalNum != otc.Length) {
						trueAnsore = false;
						OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-6"+ApkInfo.GetTipsLastName(),1f,false);
					}
				}
				if (trueAnsore) {
					canClick = false;
					OvalBtn ob = btn.GetComponent<OvalBtn> ();
					ob.PlayEffect ();
					GlobalParam.AddQuesCorrect ();
					OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-8"+ApkInfo.GetTipsLastName(),1f,false);
				} else {
					// Only pieces without "ov" in their name that carry an active mark are shaken.
					for (int i = 0; i < shapeP.childCount; i++) {
						Transform tr = shapeP.GetChild (i);
						if (!tr.name.Contains ("ov")) {
							OvalTipCirlce otc1 = tr.GetComponentInChildren<OvalTipCirlce> ();
							if (otc1 != null) {
								OvalShape os = tr.GetComponent<OvalShape> ();
								os.SCtrlShake ();
							}
						}
					}
					GlobalParam.AddQuesError ();
				}
			}
		}
	}

	public void EnterFinish(){
		Transform tf = transform.Find ("shapeP");
		OvalShape[] os = tf.GetComponentsInChildren<OvalShape> ();
		for (int i = 0; i < os.Length; i++) {
			if (!os [i].isStop) {
				return;
			}
		}
	}

	/// <summary>
	/// Disables input and hands control to OvalCtrl's second finish callback.
	/// </summary>
	public void Finish(){
		canClick = false;
		OvalCtrl.gInstanse.CallBackFinish2();
	}
}
