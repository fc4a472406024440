/*
 * Runs the second aquarium round: three top tanks and three bottom tanks, each tagged with a
 * number from 3 to 5, which the player links by dragging lines between matching dots and then
 * submits with a button. Init slides in the background on the first call, and Enter then runs
 * TInit, which builds the tanks, dots, drag line, button and particle effect before enabling
 * input. Update drives a press, drag and release cycle that shares mSelect, suc and the line
 * objects, and it grades the links on submit. A correct first round exits and rebuilds through
 * Init; a correct second round reports completion to AmazingAquariumCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class AmazingAquariumLevel2 : MonoBehaviour {
	/// <summary>
	/// Number of links currently on screen: raised when a link is made, lowered when one is tapped
	/// away, and set to zero on a failed submit.
	/// </summary>
	private int suc;
	/// <summary>
	/// Reused as the drag line's sizeDelta; only x changes, so the line keeps a height of 10 while
	/// being dragged.
	/// </summary>
	private Vector2 size =	Vector2.one * 10;
	private Vector3 eular = Vector3.zero;

	/// <summary>
	/// Gates Update: false until TInit finishes building, and false again once a correct submit
	/// starts Exit.
	/// </summary>
	private bool canClick;
	/// <summary>
	/// Picks the Exit path: the first correct answer replays the round, the second finishes the
	/// level.
	/// </summary>
	private bool isFirst = true;
	private RawImage bg					{ get; set;}
	private Transform allPar			{ get; set; }

	private Sprite green_up				{ get; set; }
	private Sprite green_down			{ get; set; }
	private Transform linePar			{ get; set;}
	private Transform planePar			{ get; set;}
	private Transform solidPar			{ get; set;}
	private Transform pointPar			{ get; set;}
	private RectTransform sPoint		{ get; set;}
	private RectTransform ePoint		{ get; set;}
	private RectTransform lrt			{ get; set;}
	private RectTransform mSelect		{ get; set;}
	private RectTransform mEnd			{ get; set;}

	private ParticleSystem parsys { get; set;}

	/// <summary>
	/// A null bg means this is the first entry, so the background is created off-screen at y=800
	/// and slid in; later calls reuse it and only rebuild the playfield.
	/// </summary>
	public void Init() {
		suc = 0;
		if (bg == null) {
			bg = UguiMaker.newRawImage (string.Empty, transform, "amazingaquarium_texture", "bg2", false);
			UguiMaker.InitGameObj (bg.gameObject, transform, "bg", new Vector3(0,800,0), Vector3.one);
			bg.SetNativeSize ();
			StartCoroutine (Enter ());
		} else {
			StartCoroutine (TInit());
		}
	}

	/// <summary>
	/// Eases the background from y=800 to 0 with p = sin(pi/2·i), which moves fast at first and
	/// slows near the end; at i=0.5, p≈0.707 and the background sits at y≈234.
	/// </summary>
	private IEnumerator Enter() {
		yield return new WaitForSeconds (0.1f);
		float p = 0f;
		RectTransform brt = bg.rectTransform;
		Vector3 init = new Vector3 (0, 800, 0);
		Vector3 target = Vector3.zero;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1f; i += 0.04f) {
			p = Mathf.Sin (Mathf.PI/2 * i);
			brt.anchoredPosition3D = Vector3.Lerp(init,target,p);
			yield return wf;
		}
		// The previous level object is destroyed only after the slide, so it stays visible behind
		// the incoming background.
		AmazingAquariumLevel1 aa1 = AmazingAquariumCtrl.gInstanse.AA1;
		if (aa1 != null) {
			Destroy (aa1.gameObject);
		}
		StartCoroutine (TInit());
	}

	/// <summary>
	/// Everything built here hangs under allPar so Exit can move and destroy the whole round at
	/// once.
	/// </summary>
	private IEnumerator TInit() {
		yield return new WaitForSeconds (0.1f);

		allPar = UguiMaker.newGameObject ("allPar", transform).transform;
		UguiMaker.InitGameObj (allPar.gameObject, transform, "allPar", Vector3.zero, Vector3.one);

		solidPar = UguiMaker.newGameObject ("UpPar", allPar).transform;
		WaitForSeconds wfs = new WaitForSeconds (0.3f);
		Vector3 initPos = new Vector3 (-450, 600, 0);
		List<string> fishList = new List<string>(){ "fish_diao",
			"fish_ht",
			"fish_fei",
			"fish_hudie",
			"fish_jin",
			"fish_kongque",
			"fish_ankang",
			"fish_jianyu",
			"fish_yingwu"};
		// Only the first two entries of the reordered list are used, one species for the top row
		// and one for the bottom.
		fishList = Common.BreakRank<string> (fishList);
		List<int> numList = new List<int> ();
		// Fills numList with 3, 4 and 5, the numbers the player must match.
		for (int i = 3; i < 6; i++) {
			numList.Add(i);
		}
		numList = Common.BreakRank<int> (numList);
		for (int i = 0; i < 3; i++) {
			// Tanks sit at x = -450, -65 and 320, 385 apart.
			initPos.x = -450 + i * 385;
			Transform tkPar = UguiMaker.newGameObject ("tank" + i,solidPar).transform;
			// The tank's name is its number as text; Update finds tanks by searching child names
			// for that number.
			UguiMaker.InitGameObj (tkPar.gameObject, solidPar, numList[i].ToString(), initPos, Vector3.one);
			Image img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "tank2");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "tank", new Vector3(0, -5, 0), Vector3.one);
			img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "tank2_border");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "border", Vector3.zero, Vector3.one);
			img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "glass");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "glass", Vector3.zero, Vector3.one);
			AABox psf = tkPar.gameObject.AddComponent<AABox> ();
			psf.Init (fishList[0], 200, numList[i], 0);
			yield return wfs;
		}

		planePar = UguiMaker.newGameObject ("bottomPar", allPar).transform;
		initPos = new Vector3 (-450, -800, 0);
		List<int> numDown = new List<int> ();
		// The bottom row holds the same three numbers in a separately reordered copy, so each
		// bottom number matches exactly one top number.
		for (int i = 0; i < 3; i++) {
			numDown.Add(numList[i]);
		}
		numDown = Common.BreakRank<int> (numDown);
		for (int i = 0; i < 3; i++) {
			initPos.x = -450 + i * 385;
			Transform tkPar = UguiMaker.newGameObject ("tank" + i,planePar).transform;
			UguiMaker.InitGameObj (tkPar.gameObject, planePar, numDown[i].ToString(), initPos, Vector3.one);
			Image img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "tank2");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "tank", new Vector3(0, -5, 0), Vector3.one);
			img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "tank2_border");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "border", Vector3.zero, Vector3.one);
			img = UguiMaker.newImage (string.Empty, tkPar, "amazingaquarium_sprite", "glass");
			UguiMaker.InitGameObj (img.gameObject, tkPar, "glass", Vector3.zero, Vector3.one);
			AABox psf = tkPar.gameObject.AddComponent<AABox> ();
			psf.Init (fishList[1], -280, numDown[i], 1);
			yield return wfs;
		}

		//线		
		Image line = UguiMaker.newImage (string.Empty, allPar, "amazingaquarium_sprite", "white");
		UguiMaker.InitGameObj (line.gameObject, allPar, "line", new Vector3 (0, 600, 0), Vector3.one);
		line.SetNativeSize ();
		lrt = line.rectTransform;
		// Pivot at the left edge lets sizeDelta.x grow the line from the start dot toward the
		// pointer when it is rotated.
		lrt.pivot = new Vector2 (0, 0.5f);
		lrt.sizeDelta = new Vector2 (10, 10);
		lrt.gameObject.SetActive (false);
		line.gameObject.AddComponent<AALine> ();

		//两端点
		Image startpoint = UguiMaker.newImage (string.Empty, allPar, "amazingaquarium_sprite", "linepoint");
		UguiMaker.InitGameObj (startpoint.gameObject, allPar, "startpoint", new Vector3 (0, 600, 0), Vector3.one * 0.1f);
		startpoint.SetNativeSize ();
		sPoint = startpoint.rectTransform;
		sPoint.gameObject.SetActive (false);

		Image endpoint = UguiMaker.newImage (string.Empty, allPar, "amazingaquarium_sprite", "linepoint");
		UguiMaker.InitGameObj (endpoint.gameObject, allPar, "endpoint", new Vector3 (0, 600, 0), Vector3.one * 0.1f);
		endpoint.SetNativeSize ();
		ePoint = endpoint.rectTransform;
		ePoint.gameObject.SetActive (false);

		//连线父节点
		linePar = UguiMaker.newGameObject ("linePar", allPar).transform;
		UguiMaker.InitGameObj (linePar.gameObject, allPar, "linePar", Vector3.zero, Vector3.one);
		// Completed links are cloned from the drag line into linePar, and the submit check walks
		// its children.
		AALine frl = linePar.gameObject.AddComponent<AALine> ();

		yield return new WaitForSeconds (1f);
		//方块按钮
		Image point = null;
		pointPar = UguiMaker.newGameObject ("pointPar", allPar).transform;
		float initX = -460;
		float initY = 50;
		// Top dots sit at x = -460, -70 and 320, named like "4_up" and placed on layer 10; the
		// name carries the number and row that Update splits on '_'.
		for (int i = 0; i < 3; i++) {
			point = UguiMaker.newImage (string.Empty, pointPar, "amazingaquarium_sprite", "linepoint");
			string name = solidPar.GetChild (i).name.Split ('_') [0];
			UguiMaker.InitGameObj (point.gameObject, pointPar, numList[i] + "_up", new Vector3 (initX + i * 390, initY, 0), Vector3.one * 0.2f);
			BoxCollider bc = point.gameObject.AddComponent<BoxCollider> ();
			bc.center = Vector3.zero;
			bc.size = new Vector3(400,400,0);
			point.gameObject.layer = 10;
		}

		initY = -120;
		// Bottom dots use names like "5_down" and layer 11; the drag raycast mask 3<<10 covers
		// layers 10 and 11 together.
		for (int i = 0; i < 3; i++) {
			point = UguiMaker.newImage (string.Empty, pointPar, "amazingaquarium_sprite", "linepoint");
			string name = planePar.GetChild (i).name.Split ('_') [0];
			UguiMaker.InitGameObj (point.gameObject, pointPar, numDown[i] + "_down" , new Vector3 (initX + i * 390, initY, 0), Vector3.one * 0.2f);
			BoxCollider bc = point.gameObject.AddComponent<BoxCollider> ();
			bc.center = Vector3.zero;
			bc.size = new Vector3(400,400,0);
			point.gameObject.layer = 11;
		}
			
		//提交答案按钮
		Image mimg = UguiMaker.newImage (string.Empty, allPar, "amazingaquarium_sprite", "button_up");
		UguiMaker.InitGameObj (mimg.gameObject, allPar, "button", new Vector3 (565, -470, 0), Vector3.one * 1.2f);
		BoxCollider mbc = mimg.gameObject.AddComponent<BoxCollider> ();
		mbc.center = Vector3.zero;
		// The collider takes the sprite's sizeDelta so the whole button face can be clicked.
		mbc.size = mimg.rectTransform.sizeDelta;

		green_up = ResManager.GetSprite ("amazingaquarium_sprite", "button_up");
		green_down = ResManager.GetSprite ("amazingaquarium_sprite", "button_down");
		AABtn aabt = mimg.gameObject.AddComponent<AABtn> ();
		aabt.SCtrlEnter ();
		// Layer 12 is what Update checks to tell the button apart from a dot.
		mimg.gameObject.layer = 12;

		GameObject effect = ResManager.GetPrefab ("amazingaquarium_prefab", "parsys");
		UguiMaker.InitGameObj (effect, allPar, "parsys", Vector3.zero, Vector3.one);
		parsys = effect.GetComponent<ParticleSystem> ();
		parsys.Stop ();
		yield return new WaitForSeconds (0.5f);
		AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-2-13-7" + ApkInfo.GetTipsLastName(), 1.0f, true);
		// Counters are reset and input opened only after every object Update touches exists.
		suc = 0;
		canClick = true;
	}

	/// <summary>
	/// Gives an object a collider and layer 11 based on the part of its name before '_'; names with
	/// any other prefix get no collider.
	/// </summary>
	private void InitBox(GameObject _go) {
		BoxCollider bc = null;
		switch (_go.name.Split ('_') [0]) {
		case"cube":
			bc = _go.AddComponent<BoxCollider> ();
			bc.center = new Vector3 (-53, 51, 0);
			// The two-argument constructor leaves z at 0, the same as the other cases.
			bc.size = new Vector3 (400, 300);
			_go.layer = 11;
			break;
		case"cuboid":
			bc = _go.AddComponent<BoxCollider> ();
			bc.center = new Vector3 (-77, 160, 0);
			bc.size = new Vector3 (400, 300, 0);
			_go.layer = 11;
			break;
		case"cylinder":
			bc = _go.AddComponent<BoxCollider> ();
			bc.center = new Vector3 (0, 100, 0);
			bc.size = new Vector3 (400, 300, 0);
			_go.layer = 11;
			break;
		case"triangular":
			bc = _go.AddComponent<BoxCollider> ();
			bc.center = new Vector3 (11, 100, 0);
			bc.size = new Vector3 (320, 200, 0);
			_go.layer = 11;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each frame handles at most one press, then drag, then release; mSelect holds what was
	/// pressed until release clears it.
	/// </summary>
	void Update() {
		if (!canClick) {
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			// A new press is ignored while something is already selected.
			if (mSelect == null) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// Checks dots first, then the button, then existing links, so a dot under a link
				// wins the press.
				if (Physics.Raycast (ray, out hit, 1000, 3 << 10)) {
					RectTransform rt = hit.transform.GetComponent<RectTransform> ();
					mSelect = rt;
					sPoint.anchoredPosition3D = rt.anchoredPosition3D;
					lrt.anchoredPosition3D = sPoint.anchoredPosition3D;
					ePoint.anchoredPosition3D = rt.anchoredPosition3D;
					// ResetLine zeroes the width and hides the pieces; they are shown again right
					// after, so the drag starts as a zero-length line at the dot.
					ResetLine ();
					sPoint.gameObject.SetActive (true);
					lrt.gameObject.SetActive (true);
					ePoint.gameObject.SetActive (true);
					AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("dropline", 1f);
				} else if (Physics.Raycast (ray, out hit, 1000, 1 << 12)) {
					RectTransform rt = hit.transform.GetComponent<RectTransform> ();
					mSelect = rt;
					Image img = mSelect.GetComponent<Image> ();
					img.sprite = green_down;
					img.SetNativeSize ();
					AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("buttonDown", 1f);
				} else if (Physics.Raycast (ray, out hit, 1000, 1 << 13)) {
					Transform t = hit.transform;
					t.gameObject.SetActive (false);
					string[] name = t.name.Split ('+');
					for (int i = 0; i < name.Length; i++) {
						Transform t1 = pointPar.Find (name [i]);
						BoxCollider bc = t1.GetComponent<BoxCollider> ();
						bc.enabled = true;
					}
					suc--;
					AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("buttonDown", 1f);
				}
			}
		}

		// While held, the line runs from the start dot to the pointer: e.g. start (0,0) and
		// pointer (30,40) give width 50 at about 53 degrees.
		if (Input.GetMouseButton (0)) {
			if (mSelect != null) {
				if (lrt.gameObject.activeSelf) {
					Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					mousePos.z = 0;
					// The pointer is moved into the line parent's local space so it compares with
					// the anchored positions of the dots.
					Vector3 pos = lrt.parent.InverseTransformPoint (mousePos);
					pos.z = 0;
					Vector3 ePos = pos;
					Vector3 sPos = sPoint.anchoredPosition3D;
					ePoint.anchoredPosition3D = ePos;
					Vector3 dir = ePos - sPos;
					lrt.rotation = Quaternion.FromToRotation (Vector3.right, dir.normalized);
					size.x = Vector3.Magnitude (dir);
					lrt.sizeDelta = size;
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			if (mSelect != null) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// A drag from a dot that ends on a dot snaps the end to that dot before deciding
				// whether the link counts.
				if (mSelect.gameObject.layer != 12 && Physics.Raycast (ray, out hit, 1000, 3 << 10)) {
					RectTransform rt = hit.transform.GetComponent<RectTransform> ();
					mEnd = rt;
					int eLayer = hit.transform.gameObject.layer;
					int sLayer = mSelect.gameObject.layer;
					Vector3 ePos = rt.anchoredPosition3D;
					Vector3 sPos = sPoint.anchoredPosition3D;
					ePoint.anchoredPosition3D = ePos;
					Vector3 dir = ePos - sPos;
					lrt.rotation = Quaternion.FromToRotation (Vector3.right, dir.normalized);
					size.x = Vector3.Magnitude (dir);
					lrt.sizeDelta = size;
					// Only a top-to-bottom or bottom-to-top drag makes a link; two dots on the
					// same row make the line shrink back.
					if (eLayer != sLayer) {
						BoxCollider smbc = mSelect.GetComponent<BoxCollider> ();
						BoxCollider embc = rt.GetComponent<BoxCollider> ();
						// Both dots lose their colliders, so each dot can hold at most one link
						// until that link is tapped away or a wrong submit reopens it.
						smbc.enabled = false;
						embc.enabled = false;
						// The name depends on drag direction: "4_up+5_down" and "5_down+4_up" are
						// separate objects, and a hidden link is reused only when it is redrawn in
						// the same direction.
						string name = mSelect.name + "+" + rt.name;
						Transform trans = linePar.Find (name);
						GameObject go = null;
						if (trans != null) {
							trans.gameObject.SetActive (true);
							go = trans.gameObject;
						} else {
							go = GameObject.Instantiate (lrt.gameObject);
							UguiMaker.InitGameObj (go, linePar, name, lrt.anchoredPosition3D, Vector3.one);
							RectTransform nrt = go.GetComponent<RectTransform> ();
							BoxCollider bc = go.AddComponent<BoxCollider> ();
							// With the pivot on the left, the collider's centre sits at half the
							// width; it is 25 longer and 20 tall so the thin line is easy to tap.
							Vector3 center = new Vector3 (nrt.sizeDelta.x / 2.0f, 0, 0);
							bc.center = center;
							bc.size = new Vector3 (nrt.sizeDelta.x + 25, 20, 0);
							go.layer = 13;
						}
						ResetLine ();
						string num_S = mSelect.name.Split ('_') [0];
						string num_E = rt.name.Split ('_') [0];
						string pos_S = mSelect.name.Split ('_') [1];
						string pos_E = rt.name.Split ('_') [1];
						Transform par_S = null;
						Transform par_E = null;
						Transform ts_S = null;
						Transform ts_E = null;

						if (pos_S == "up") {
							par_S = solidPar;
							par_E = planePar;
						} else {
							par_S = planePar;
							par_E = solidPar;
						}
						for (int i = 0; i < par_S.childCount; i++) {
							Transform tt = par_S.GetChild (i);
							if (tt.name.Contains (num_S)) {
								ts_S = tt;
								break; 
							}
						}
						for (int i = 0; i < par_E.childCount; i++) {
							Transform tt = par_E.GetChild (i);
							if (tt.name.Contains (num_E)) {
								ts_E = tt;
								break;
							}
						}
						// The "wrong" tag is never cleared, which holds because a given link name
						// always joins the same two numbers.
						if (num_S != num_E) {
							go.tag = "wrong";
						}
						MovePraSys (mSelect.position, mEnd.position);
						suc++;
						AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("linesuc", 1f);
					} else {
						AALine aa = lrt.GetComponent<AALine> ();
						dir = sPoint.anchoredPosition3D - ePoint.anchoredPosition3D;
						aa.CtrlShrink (dir, ePoint, sPoint);
						AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("lineback", 1f);
					}
				} else if (mSelect.gameObject.layer == 12) {
					Image img = mSelect.GetComponent<Image> ();
					img.sprite = green_up;
					img.SetNativeSize ();
					bool isComplete;
					Transform tr;
					// Three links use all three top dots; the answer passes only if none of the
					// visible links is tagged wrong.
					if (suc == 3) {
						isComplete = true;
					} else {
						isComplete = false;
					}
					for (int i = 0; i < linePar.childCount; i++) {
						tr = linePar.GetChild (i);
						if (tr.gameObject.activeSelf && tr.tag == "wrong") {
							isComplete = false;
							break;
						}
					}
					if (isComplete) {
						canClick = false;
						// Random.Range(101, 1001) % 2 is 0 or 1, so a random tip numbered 4 or 5
						// is played.
						AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-2-13-" + (UnityEngine.Random.Range (101, 1001) % 2 + 4).ToString () + ApkInfo.GetTipsLastName (), 1f, false);
						CtrlExit ();
						GlobalParam.AddQuesCorrect ();
					} else {
						// A wrong submit clears every link, reopens all six dots and resets the
						// count, and a tip numbered 2 or 3 is played.
						suc = 0;
						AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-2-13-" + (UnityEngine.Random.Range (101, 1001) % 2 + 2).ToString () + ApkInfo.GetTipsLastName (), 1f, false);
						for (int i = linePar.childCount-1; i >= 0; i--) {
							tr = linePar.GetChild (i);
							tr.gameObject.SetActive (false);
						}
						for (int i = 0; i < pointPar.childCount; i++) {
							tr = pointPar.GetChild (i);
							tr.GetComponent<BoxCollider> ().enabled = true;
						}
						GlobalParam.AddQuesError ();
					}
				} else {
					// Dragging from a dot and releasing over nothing sends the line back to its
					// start.
					AALine aa = lrt.GetComponent<AALine> ();
					Vector3 dir = sPoint.anchoredPosition3D - ePoint.anchoredPosition3D;
					aa.CtrlShrink (dir, ePoint, sPoint);
					AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("lineback", 1f);
				}
			}
			// Clearing the selection here ends the cycle so the next press can pick a new target.
			if (mSelect != null) {
				mSelect = null;
			}
			if (mEnd != null) {
				mEnd = null;
			}
		}
	}

	/// <summary>
	/// Width 0 and hidden pieces leave the drag line ready to reuse from the next press.
	/// </summary>
	public void ResetLine() {
		lrt.sizeDelta = new Vector2 (0, 20);
		lrt.gameObject.SetActive (false);
		ePoint.gameObject.SetActive (false);
		sPoint.gameObject.SetActive (false);
	}

	private void CtrlExit() {
		StartCoroutine (Exit ());
	}

	/// <summary>
	/// Both paths wait 3 seconds after the button effect; only the first slides the playfield down
	/// and rebuilds it.
	/// </summary>
	IEnumerator Exit() {
		
		AABtn aabt = allPar.Find ("button").GetComponent<AABtn> ();
		aabt.PlayEffect (Vector3.zero);

		if (isFirst) {
			isFirst = false;
			yield return new WaitForSeconds (3f);
			AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb ("out", 1f);
			float p = 0f;
			WaitForSeconds wf = new WaitForSeconds (0.01f);
			Vector3 init = allPar.localPosition;
			Vector3 target = init;
			// The playfield eases down to y=-700 in steps of 0.08, about twice as fast as the
			// background slide in Enter.
			target.y = -700;
			for (float i = 0f; i <= 1f; i += 0.08f) {
				p = Mathf.Sin (Mathf.PI / 2 * i);
				allPar.localPosition = Vector3.Lerp (init, target, p); 
				yield return wf;
			}
			Destroy (allPar.gameObject);
			// bg already exists, so Init goes straight to TInit and builds a freshly reordered
			// second round.
			Init ();
		} else {
			yield return new WaitForSeconds (3f);
			AmazingAquariumCtrl.gInstanse.CallBackFinish2 ();
		}
	}

	/// <summary>
	/// Restarts the particle effect at the source point and moves it in world space to the target
	/// over _time seconds (0.5 by default), stopping it on arrival; each call first stops any
	/// effect still running.
	/// </summary>
	public void MovePraSys(Vector3 _worldForm, Vector3 _worldTo, float _time = 0.5f) {
		parsys.Stop ();
		parsys.transform.position = _worldForm;
		parsys.Play ();
		parsys.transform.DOMove (_worldTo, _time).OnComplete (() => parsys.Stop());
	}
}
