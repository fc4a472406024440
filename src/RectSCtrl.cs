/*
 * Builds and runs one round of a tap-to-find scene: it slides in a background, drops three or four
 * randomly chosen houses onto slots, drives two or three cars in, then builds a progress column
 * with one strip per BoxCollider found under this object. Init starts the coroutine chain BgEnter
 * then TInit. Taps are ignored until CarsStop finds every RBus under carP stopped and sets
 * canClick. Update then raycasts each tap against layers 11 and 10. Each hit disables its
 * collider, fills the next strip through tipIndex and flashes that object's outline. When tipIndex
 * reaches boxNumber, CallBackFinish plays a closing tip and after 3.5 s calls
 * RectangularFeatureCtrl.CallBackFinish2.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class RectSCtrl : MonoBehaviour 
{
	/// <summary>
	/// Starts false, so Update ignores input until CarsStop turns it on. It is cleared again once
	/// every collider has been found.
	/// </summary>
	private bool canClick;
	/// <summary>
	/// Number of successful hits so far, which is also the index of the next strip under tipTr that
	/// Update fills.
	/// </summary>
	private int tipIndex;
	/// <summary>
	/// Set in TInit to the number of BoxColliders built for this round; Update finishes the round
	/// when tipIndex equals it.
	/// </summary>
	private int boxNumber;

	/// <summary>
	/// Created only on the first Init. A later Init reuses it, and BgEnter starts its slide from
	/// wherever it currently sits.
	/// </summary>
	private RawImage bg{ get; set;}

	/// <summary>
	/// Parent of the cars, created in TInit. CarsStop reads it, so CarsStop must not run before
	/// TInit has reached the car step.
	/// </summary>
	private Transform carP{ get; set;}

	static Dictionary<string,int> drz;

	public void Init()
	{
		if (bg == null) 
		{
			// Placed at y 800 so BgEnter can slide it down to the origin; raycastTarget is off so
			// the background never takes UI pointer hits.
			bg = UguiMaker.newRawImage ("bg1", transform, "rectangularfeature_texture", "bg2",true);
			UguiMaker.InitGameObj (bg.gameObject, transform,"bg2",new Vector3 (0, 800, 0), Vector3.one);
			bg.SetNativeSize ();
			bg.raycastTarget = false;
		}
		CtrlBgEnter ();
	}

	public void CtrlBgEnter()
	{
		StartCoroutine (BgEnter ());
	}

	/// <summary>
	/// Eases the background from its current spot to the origin with p = sin(π/2·i). At i = 0.5, p
	/// ≈ 0.707, so half the steps cover about 71% of the distance (fast start, slow finish).
	/// </summary>
	IEnumerator BgEnter()
	{
		yield return new WaitForSeconds (0.1f);

		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 init = bg.transform.localPosition;
		Vector3 target = Vector3.zero;
		Vector3 temp = Vector3.zero;
		// i runs 0, 0.06 … 0.96, which is 17 frames 0.01 s apart; 1.02 fails the test, so the loop
		// ends with p ≈ 0.998.
		for (float i = 0; i <= 1f; i += 0.06f)
		{
			p = Mathf.Sin(0.5f*Mathf.PI*i);	
			temp = Vector3.Lerp(init,target,p);
			bg.transform.localPosition = temp;
			yield return wf;
		}
		// Snaps to the exact target because the last eased step stops just short of it.
		bg.transform.localPosition = target;

		// Once the background has arrived, the controller's RF object, if any, is destroyed before
		// the round is built.
		if (RectangularFeatureCtrl.gInstanse.RF != null) 
		{
			GameObject go = RectangularFeatureCtrl.gInstanse.RF.gameObject;
			Destroy (go);
		}

		StartCoroutine (TInit ());
	}

	/// <summary>
	/// Builds the round in order: houses, cars, progress column, count image, tip sound. The
	/// collider count must be taken after the houses exist, because strips and boxNumber come from
	/// it.
	/// </summary>
	IEnumerator TInit()
	{
		yield return new WaitForSeconds (0.1f);

		Transform housePar = UguiMaker.newGameObject ("houseP", transform).transform;
		List<Vector3> posList = new List<Vector3> ();
		posList.Add (new Vector3 (-370, -60, 0));
		posList.Add (new Vector3 (-187, -60, 0));
		posList.Add (new Vector3 (0, -60, 0));
		posList.Add (new Vector3 (170, -60, 0));
		posList.Add (new Vector3 (420, -60, 0));
		posList = Common.BreakRank<Vector3> (posList);
		WaitForSeconds wfs = new WaitForSeconds (0.1f);
		// Random.Range with ints excludes the upper bound, so the value is 101…1000; %2 gives 0 or
		// 1, so number is 3 or 4, matching the two branches.
		int number = UnityEngine.Random.Range (101, 1001) % 2 + 3;
		List<string> houseName = new List<string>();
		if (number == 3) 
		{
			// Pool of seven names: one of h3 or h8, plus h2, h5, h6, h4, h7 and h9.
			string[] tempStr = { "h3", "h8" };
			int a = UnityEngine.Random.Range (101, 1001) % 2;
			houseName.Add(tempStr[a]);
			tempStr = new string[]{ "h2", "h5", "h6" };
			for (int i = 0; i < tempStr.Length; i++) {
				houseName.Add (tempStr [i]);
			}
			tempStr = new string[]{ "h4", "h7", "h9" };
			for (int i = 0; i < tempStr.Length; i++) {
				houseName.Add (tempStr [i]);
			}

			posList = new List<Vector3> ();
			posList.Add (new Vector3 (-272, -60, 0));
			posList.Add (new Vector3 (30, -60, 0));
			posList.Add (new Vector3 (315, -60, 0));
			posList = Common.BreakRank<Vector3> (posList);

			// Only the first three names of the list returned by BreakRank are built, one per
			// entry of the three-slot posList.
			houseName = Common.BreakRank<string> (houseName);
			for (int i = 0; i < 3; i++) 
			{
				InitHouse (houseName[i], housePar, posList[i]);
			}
		}
		else if(number == 4)
		{
			// a and (a + 2) % 5 always differ, because 2 is not a multiple of 5. For example, a =
			// 4 picks h9, then 6 % 5 = 1 picks h8.
			string[] tempStr = { "h3", "h8","h4","h7","h9" };
			int a = UnityEngine.Random.Range (101, 1001) % tempStr.Length;
			houseName.Add(tempStr[a]);
			a += 2;
			a = a % tempStr.Length;
			houseName.Add(tempStr[a]);
			tempStr = new string[]{ "h2", "h5", "h6" };
			for (int i = 0; i < tempStr.Length; i++) 
			{
				houseName.Add (tempStr [i]);
			}
			tempStr = new string[]{ "h1" };
			// This branch has a pool of six names, and the loop below builds only the first four.
			houseName.Add (tempStr [0]);

			posList = new List<Vector3> ();
			posList.Add (new Vector3 (-316, -60, 0));
			posList.Add (new Vector3 (-92, -60, 0));
			posList.Add (new Vector3 (137, -60, 0));
			posList.Add (new Vector3 (360, -60, 0));
			posList = Common.BreakRank<Vector3> (posList);

			houseName = Common.BreakRank<string> (houseName);
			for (int i = 0; i < 4; i++) 
			{
				InitHouse (houseName[i], housePar, posList[i]);
			}
		}

		carP = UguiMaker.newGameObject ("carP", transform).transform;
		// Cars share this parent, scaled to 0.8, so CarsStop can collect all their RBus components
		// from it.
		UguiMaker.InitGameObj (carP.gameObject, transform,"carP",Vector3.zero,0.8f*Vector3.one);
		List<string> carName = new List<string> ();
		carName.Add ("car");
		carName.Add ("car1");
		carName.Add ("car2");
		carName.Add ("kimibus");
		carName = Common.BreakRank<string> (carName);

		// Two or three cars, by the same parity trick as above; carName has four entries, so the
		// indices stay in range.
		number = UnityEngine.Random.Range (101, 1001) % 2 + 2;
		wfs = new WaitForSeconds (0.1f);
		// Each car starts at x -1000 on its own row and gets its own target. With a first target x
		// of 380: car 0 targets (380, -150), car 1 starts at y -250 and targets (380 - 400 = -20,
		// -250), and car 2 targets (-20 - 350 = -370, -350).
		Vector3 initPos = new Vector3 (-1000, -150, 0);
		Vector3 tar = initPos;
		tar.x = UnityEngine.Random.Range (350, 400);
		for (int i = 0; i < number; i++)  
		{
			Image car = UguiMaker.newImage (carName [i], carP, "rectangularfeature_sprite", carName [i], false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (car.gameObject, carP, carName [i], initPos, Vector3.one);

			RBus rb = car.gameObject.AddComponent<RBus> ();
			rb.Init (tar);

			initPos.y -= 100;
			tar.y = initPos.y;
			tar.x -=  UnityEngine.Random.Range (300, 500);

			// Cars are spawned 0.1 s apart.
			yield return wfs;
		}


		Transform tipPar = UguiMaker.newGameObject ("tipPar", transform).transform;
		UguiMaker.InitGameObj (tipPar.gameObject, transform, "tipPar", new Vector3 (540,238,0), Vector3.one);
		Image tip = UguiMaker.newImage ("tip", tipPar, "rectangularfeature_sprite", "tip",false,LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (tip.gameObject, tipPar, "tip", Vector3.zero, Vector3.one);



		// Counts every BoxCollider built so far. Bodies and parts both count, so the total depends
		// on the houses chosen. Per InitHouse: h1 0, h2 1, h3 3, h4 2, h5 1, h6 1, h7 2, h8 3, h9
		// 2. Houses h3, h2 and h6 give 5.
		BoxCollider[] bc = transform.GetComponentsInChildren<BoxCollider> ();
		wfs = new WaitForSeconds (0.02f);
		Vector3 initsize = Vector3.zero;
		boxNumber = bc.Length;

		// Strips stack upward from y -15 in steps of 15 and are 10 high. Five colliders give y =
		// -15, 0, 15, 30 and 45.
		initPos = new Vector3 (-30, -15, 0);
		for (int i = 0; i < bc.Length; i++) 
		{
			// Strips are the only children of tip; the number image goes under tipPar instead.
			// Child order therefore matches creation order, which Update's GetChild(tipIndex)
			// relies on.
			Image tipgrid = UguiMaker.newImage ("tip", tip.transform, "rectangularfeature_sprite", "tipw",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (tipgrid.gameObject, tip.transform, "tipbox", initPos, Vector3.one);
			initsize = tipgrid.rectTransform.sizeDelta;
			initsize.y = 10;
			tipgrid.rectTransform.sizeDelta = initsize;
			initPos.y += 15;
			yield return wfs;
		}
		// Sprite swapped onto a strip each time an object is found.
		sp = ResManager.GetSprite ("rectangularfeature_sprite", "tipgrid",LoadResourcesEnum.Ab);

		// Shows the collider count using the number_round sprite whose name is that count as a
		// string.
		Image numTip = UguiMaker.newImage (bc.Length.ToString(), tipPar, "number_round", bc.Length.ToString (),false,LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (numTip.gameObject, tipPar, bc.Length.ToString (), new Vector3 (34,3,0), Vector3.one);
		// Assigned only after the strips exist, since Update indexes its children.
		tipTr = tip.transform;
		RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-7"+ApkInfo.GetTipsLastName(), 1f, true);
	}
		
	Transform tipTr{ get; set;}

	Sprite sp{ get; set;}

	/// <summary>
	/// Builds one house by name with its body at x of pos and y 800, and gives its RHouse the slot
	/// position pos. A name with no case builds nothing. Clickable parts get a BoxCollider the size
	/// of their sizeDelta, and a hidden outline child with ROutline whose name is the part's name
	/// plus "out", which Update looks up. Bodies use layer 10 and most parts layer 11; tbc is only
	/// a scratch reference.
	/// </summary>
	private void InitHouse(string _house,Transform _hp,Vector3 pos)
	{
		BoxCollider tbc = null;
		Vector3 tempPos = pos;
		tempPos.y = 800;
		switch(_house)
		{
		case "h1": 
			{
				Image h1 = UguiMaker.newImage ("h1", _hp, "rectangularfeature_sprite", "h1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h1.gameObject, _hp, "h1", tempPos, Vector3.one);
				// The pivot is at bottom centre, so the house rests on its slot y and grows
				// upward.
				h1.rectTransform.pivot = new Vector2 (0.5f, 0);
				RHouse rh = h1.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
			}
			break;
		case "h2": 
			{
				Image h2 = UguiMaker.newImage ("h2", _hp, "rectangularfeature_sprite", "h2", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h2.gameObject, _hp, "h2", tempPos, Vector3.one);
				h2.rectTransform.pivot = new Vector2 (0.5f, 0);
				RHouse rh = h2.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);

				Image h2_1 = UguiMaker.newImage ("door", h2.transform, "rectangularfeature_sprite", "h2_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h2_1.gameObject, h2.transform, "h2_1", new Vector3 (-52,-70,0), Vector3.one);
				tbc = h2_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h2_1.rectTransform.sizeDelta;
				h2_1.gameObject.layer = 11;

				Image h2_1out = UguiMaker.newImage ("h2_1out", h2_1.transform, "rectangularfeature_sprite", "h2_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h2_1out.gameObject, h2_1.transform, "h2_1out", Vector3.zero, Vector3.one);
				h2_1out.enabled = false;
				h2_1out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h3": 
			{
				Image h3 = UguiMaker.newImage ("h3", _hp, "rectangularfeature_sprite", "h3", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3.gameObject, _hp, "h3", tempPos, Vector3.one);
				h3.rectTransform.pivot = new Vector2 (0.5f, 0);
				tbc = h3.gameObject.AddComponent<BoxCollider> ();
				// The body's collider centre is raised above the bottom pivot so the box sits over
				// the image instead of straddling its base.
				tbc.center = new Vector3 (0, 146, 0);
				tbc.size = h3.rectTransform.sizeDelta;
				h3.gameObject.layer = 10;

				RHouse rh = h3.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
				Image h3out = UguiMaker.newImage ("h3out", h3.transform, "rectangularfeature_sprite", "h3out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3out.gameObject, h3.transform, "h3out", Vector3.zero, Vector3.one);
				h3out.enabled = false;
				h3out.gameObject.AddComponent<ROutline> ();

				Image h3_1 = UguiMaker.newImage ("h3_1", h3.transform, "rectangularfeature_sprite", "h3_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3_1.gameObject, h3.transform, "h3_1", new Vector3 (0,60.1f,0), Vector3.one);
				tbc = h3_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h3_1.rectTransform.sizeDelta;
				h3_1.gameObject.layer = 11;

				Image h3_1out = UguiMaker.newImage ("h3_1out", h3_1.transform, "rectangularfeature_sprite", "h3_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3_1out.gameObject, h3_1.transform, "h3_1out", Vector3.zero, Vector3.one);
				h3_1out.enabled = false;
				h3_1out.gameObject.AddComponent<ROutline> ();


				// Reuses the h3_1 sprite, but it is named h3_2 so Update's name + "out" lookup
				// finds h3_2out. The outline below follows the same pattern.
				Image h3_2 = UguiMaker.newImage ("h3_2", h3.transform, "rectangularfeature_sprite", "h3_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3_2.gameObject, h3.transform, "h3_2", new Vector3 (0,-20.7f,0), Vector3.one);
				tbc = h3_2.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h3_2.rectTransform.sizeDelta;
				h3_2.gameObject.layer = 11;

				Image h3_2out = UguiMaker.newImage ("h3_2out", h3_2.transform, "rectangularfeature_sprite", "h3_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h3_2out.gameObject, h3_2.transform, "h3_2out", Vector3.zero, Vector3.one);
				h3_2out.enabled = false;
				h3_2out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h4": 
			{
				Image h4 = UguiMaker.newImage ("h4", _hp, "rectangularfeature_sprite", "h4", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h4.gameObject, _hp, "h4", tempPos, Vector3.one);
				h4.rectTransform.pivot = new Vector2 (0.5f, 0);
				tbc = h4.gameObject.AddComponent<BoxCollider> ();
				tbc.center = new Vector3 (0, 111, 0);
				tbc.size = h4.rectTransform.sizeDelta;
				h4.gameObject.layer = 10;

				RHouse rh = h4.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
				Image h4out = UguiMaker.newImage ("h4out", h4.transform, "rectangularfeature_sprite", "h4out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h4out.gameObject, h4.transform, "h4out", Vector3.zero, Vector3.one);
				h4out.enabled = false;
				h4out.gameObject.AddComponent<ROutline> ();

				Image h4_1 = UguiMaker.newImage ("h4_1", h4.transform, "rectangularfeature_sprite", "h4_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h4_1.gameObject, h4.transform, "h4_1", new Vector3 (0,-70,0), Vector3.one);
				tbc = h4_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h4_1.rectTransform.sizeDelta;
				h4_1.gameObject.layer = 11;

				Image h4_1out = UguiMaker.newImage ("h4_1out", h4_1.transform, "rectangularfeature_sprite", "h4_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h4_1out.gameObject, h4_1.transform, "h4_1out", Vector3.zero, Vector3.one);
				h4_1out.enabled = false;
				h4_1out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h5":
			{
				Image h5 = UguiMaker.newImage ("h5", _hp, "rectangularfeature_sprite", "h5", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h5.gameObject, _hp, "h5", tempPos, Vector3.one);
				h5.rectTransform.pivot = new Vector2 (0.5f, 0);
				RHouse rh = h5.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);

				Image h5_1 = UguiMaker.newImage ("h5_1", h5.transform, "rectangularfeature_sprite", "h5_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h5_1.gameObject, h5.transform, "h5_1", new Vector3 (-23.4f, -105, 0), Vector3.one);
				tbc = h5_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h5_1.rectTransform.sizeDelta;
				h5_1.gameObject.layer = 11;

				Image h5_1out = UguiMaker.newImage ("h5_1out", h5_1.transform, "rectangularfeature_sprite", "h5_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h5_1out.gameObject, h5_1.transform, "h5_1out", Vector3.zero, Vector3.one);
				h5_1out.enabled = false;
				h5_1out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h6":
			{
				Image h6=  UguiMaker.newImage ("h6", _hp, "rectangularfeature_sprite", "h6", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h6.gameObject, _hp, "h6", tempPos, Vector3.one);
				h6.rectTransform.pivot = new Vector2 (0.5f, 0);
				RHouse rh = h6.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
				tbc = h6.gameObject.AddComponent<BoxCollider> ();
				tbc.center = new Vector3 (0, 100, 0);
				tbc.size = h6.rectTransform.sizeDelta;
				h6.gameObject.layer = 10;
				Image h6out = UguiMaker.newImage ("h6out", h6.transform, "rectangularfeature_sprite", "h6out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h6out.gameObject, h6.transform, "h6out", Vector3.zero, Vector3.one);
				h6out.enabled = false;
				h6out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h7": 
			{
				Image h7 = UguiMaker.newImage ("h7", _hp, "rectangularfeature_sprite", "h7", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h7.gameObject, _hp, "h7", tempPos, Vector3.one);
				h7.rectTransform.pivot = new Vector2 (0.5f, 0);
				tbc = h7.gameObject.AddComponent<BoxCollider> ();
				tbc.center = new Vector3 (0, 114, 0);
				tbc.size = h7.rectTransform.sizeDelta;
				h7.gameObject.layer = 10;

				RHouse rh = h7.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
				Image h7out = UguiMaker.newImage ("h7out", h7.transform, "rectangularfeature_sprite", "h7out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h7out.gameObject, h7.transform, "h7out", Vector3.zero, Vector3.one);
				h7out.enabled = false;
				h7out.gameObject.AddComponent<ROutline> ();

				Image h7_1 = UguiMaker.newImage ("h7_1", h7.transform, "rectangularfeature_sprite", "h7_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h7_1.gameObject, h7.transform, "h7_1", new Vector3 (0,-70,0), Vector3.one);
				tbc = h7_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h7_1.rectTransform.sizeDelta;
				h7_1.gameObject.layer = 11;

				// The outline reuses the h4_1out sprite but is named h7_1out to match its part's
				// name.
				Image h7_1out = UguiMaker.newImage ("h7_1out", h7_1.transform, "rectangularfeature_sprite", "h4_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h7_1out.gameObject, h7_1.transform, "h7_1out", Vector3.zero, Vector3.one);
				h7_1out.enabled = false;
				h7_1out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h8":
			{
				Image h8 =  UguiMaker.newImage ("h8", _hp, "rectangularfeature_sprite", "h8", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8.gameObject, _hp, "h8", tempPos, Vector3.one);
				h8.rectTransform.pivot = new Vector2 (0.5f, 0);
				tbc = h8.gameObject.AddComponent<BoxCollider> ();
				tbc.center = new Vector3 (0, 110, 0);
				tbc.size = h8.rectTransform.sizeDelta;
				h8.gameObject.layer = 10;

				RHouse rh = h8.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);
				Image h8out = UguiMaker.newImage ("h8out", h8.transform, "rectangularfeature_sprite", "h8out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8out.gameObject, h8.transform, "h8out", Vector3.zero, Vector3.one);
				h8out.enabled = false;
				h8out.gameObject.AddComponent<ROutline> ();

				Image h8_1 = UguiMaker.newImage ("h8_1", h8.transform, "rectangularfeature_sprite", "h8_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8_1.gameObject, h8.transform, "h8_1", new Vector3 (0,80,0), Vector3.one);
				tbc = h8_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h8_1.rectTransform.sizeDelta;
				// On layer 10, so Update finds this part through its second raycast rather than
				// the layer 11 one.
				h8_1.gameObject.layer = 10;

				Image h8_1out = UguiMaker.newImage ("h8_1out", h8_1.transform, "rectangularfeature_sprite", "h8_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8_1out.gameObject, h8_1.transform, "h8_1out", Vector3.zero, Vector3.one);
				h8_1out.enabled = false;
				h8_1out.gameObject.AddComponent<ROutline> ();

				Image h8_2 = UguiMaker.newImage ("h8_2", h8.transform, "rectangularfeature_sprite", "h8_2", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8_2.gameObject, h8.transform, "h8_2", new Vector3 (52,-68,0), Vector3.one);
				tbc = h8_2.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h8_2.rectTransform.sizeDelta;
				h8_2.gameObject.layer = 11;

				Image h8_2out = UguiMaker.newImage ("h8_2out", h8_2.transform, "rectangularfeature_sprite", "h8_2out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h8_2out.gameObject, h8_2.transform, "h8_2out", Vector3.zero, Vector3.one);
				h8_2out.enabled = false;
				h8_2out.gameObject.AddComponent<ROutline> ();
			}
			break;
		case "h9":
			{
				Image h9 =  UguiMaker.newImage ("h9", _hp, "rectangularfeature_sprite", "h9", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h9.gameObject, _hp, "h9", tempPos, Vector3.one);
				h9.rectTransform.pivot = new Vector2 (0.5f, 0);
				RHouse rh = h9.gameObject.AddComponent<RHouse> ();
				rh.Init (pos);

				Image h9_1 = UguiMaker.newImage ("h9_1", h9.transform, "rectangularfeature_sprite", "h9_1",false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h9_1.gameObject, h9.transform, "h9_1", new Vector3 (0,51,0), Vector3.one);
				tbc = h9_1.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h9_1.rectTransform.sizeDelta;
				h9_1.gameObject.layer = 11;

				Image h9_1out = UguiMaker.newImage ("h9_1out", h9_1.transform, "rectangularfeature_sprite", "h9_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h9_1out.gameObject, h9_1.transform, "h9_1out", Vector3.zero, Vector3.one);
				h9_1out.enabled = false;
				h9_1out.gameObject.AddComponent<ROutline> ();

				Image h9_2 = UguiMaker.newImage ("h9_2", h9.transform, "rectangularfeature_sprite", "h9_1", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h9_2.gameObject, h9.transform, "h9_2", new Vector3 (0,-34,0), Vector3.one);
				tbc = h9_2.gameObject.AddComponent<BoxCollider> ();
				tbc.center = Vector3.zero;
				tbc.size = h9_2.rectTransform.sizeDelta;
				h9_2.gameObject.layer = 11;

				Image h9_2out = UguiMaker.newImage ("h9_2out", h9_2.transform, "rectangularfeature_sprite", "h9_1out", false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (h9_2out.gameObject, h9_2.transform, "h9_2out", Vector3.zero, Vector3.one);
				h9_2out.enabled = false;
				h9_2out.gameObject.AddComponent<ROutline> ();
			}
			break;
		}
	}

	/// <summary>
	/// Does nothing until canClick is set. On a left-button press it raycasts up to 1000 units on
	/// layer 11 first, so a part wins over a house body behind it. Only if that misses does it try
	/// layer 10. The two paths differ only in the second PlayShortDefaultAb argument.
	/// </summary>
	private void Update()
	{
		if (!canClick) 
		{
			return;
		}

		if (Input.GetMouseButtonDown (0)) 
		{
			Ray Tray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (Tray, out hit, 1000, 1 << 11 )) 
			{
				RectangularFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown",1);
				GlobalParam.AddQuesCorrect ();
				Transform _gameObject = hit.transform;
				BoxCollider device = _gameObject.GetComponent<BoxCollider> ();
				// Disabling the hit collider means the same object can't be counted twice. A later
				// tap there reaches whatever lies behind it, or nothing.
				device.enabled = false;
				// Post-increment fills strip tipIndex and advances to the next, so strips fill
				// bottom to top in hit order.
				Transform tip = tipTr.GetChild (tipIndex++);
				Image image = tip.GetComponent<Image> ();

				image.sprite = sp;

				string str = _gameObject.name + "out";
				// Relies on each clickable object having a child named its own name plus "out"
				// carrying ROutline.
				Transform tempT = _gameObject.Find (str);
				ROutline tempO = tempT.GetComponent<ROutline> ();
				tempO.CtrlOutlineShine ();
			}
			else if (Physics.Raycast (Tray, out hit, 1000, 1 << 10 )) 
			{
				RectangularFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown",0.5f);
				GlobalParam.AddQuesCorrect ();
				Transform _gameObject = hit.transform;
				BoxCollider device = _gameObject.GetComponent<BoxCollider> ();
				device.enabled = false;
				Transform tip = tipTr.GetChild (tipIndex++);
				Image image = tip.GetComponent<Image> ();

				image.sprite = sp;

				string str = _gameObject.name + "out";
				Transform tempT = _gameObject.Find (str);
				ROutline tempO = tempT.GetComponent<ROutline> ();
				tempO.CtrlOutlineShine ();
			}

			// Each collider can be hit only once, so tipIndex equals boxNumber exactly when all
			// are found. Clearing canClick stops input while the finish runs.
			if (tipIndex == boxNumber) 
			{
				canClick = false;
				StartCoroutine (CallBackFinish ());
			}
		}
	}

	/// <summary>
	/// Returns at the first RBus not yet stopped, so canClick becomes true only when every car
	/// under carP reports carStop. Repeated calls only ever turn input on.
	/// </summary>
	public void CarsStop()
	{
		RBus[] rbs = carP.GetComponentsInChildren<RBus> ();
		for (int i = 0; i < rbs.Length; i++) 
		{
			if (!rbs [i].carStop)
				return;
		}
		canClick = true;

	}

	/// <summary>
	/// Plays the closing tip, waits 3.5 s so it can be heard, then hands control back to the main
	/// controller.
	/// </summary>
	IEnumerator CallBackFinish()
	{
		RectangularFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-10"+ApkInfo.GetTipsLastName(), 1f, true);
		yield return new WaitForSeconds (3.5f);

		RectangularFeatureCtrl.gInstanse.CallBackFinish2 ();
	}
}
