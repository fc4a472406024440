/*
 * Builds and runs the second activity over two rounds: five child figures, each with a clickable
 * circle, standing in a row above fixed shadows. Init starts TInit, which waits, picks or flips
 * the order sign and plays the matching spoken tip. It then places the figures, renames them to
 * numbers according to that sign, and adds the shared buttonP panel and the check button. Update
 * routes clicks by collider layer either to the panel or to WCircle.SetNumber. CallBackFinish
 * disables clicks, waits two seconds, then rebuilds once or calls
 * WatchLanternCtrl.CallBackFinish2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WSSene : MonoBehaviour {

	private bool canClick = true;
	private bool isFirst = true;
	/// <summary>
	/// Either +1 or -1: random in the first round and negated for the rebuild, so the two rounds
	/// use opposite numbering.
	/// </summary>
	public int order = -1;

	GameObject bg {get;set;}
	Transform buttonP{get;set;}
	public void Init()
	{
		StartCoroutine(TInit());
	}
	private IEnumerator TInit()
	{
		if (isFirst) {
			yield return new WaitForSeconds(3);
		} else {
			yield return new WaitForSeconds(2);
		}
		// Reopens clicks, which CallBackFinish closed, for the rebuilt round.
		canClick = true;
		if (isFirst) {
			int r = UnityEngine.Random.Range(0,1000)%2;
			if (r == 0) {
				order = 1;
			} else {
				order = -1;
			}
		} else {
			order = -order;
		}
		// The sign picks the tip clip; Chinese builds queue a second clip after it.
		if (order > 0) {
			if (ApkInfo.IsChinese()) {
				WatchLanternCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>{"game-tips2-3-2-2"+ApkInfo.GetTipsLastName(),"game-tips2-3-2-41"+ApkInfo.GetTipsLastName()},new List<float>{1,1},true);
			} else {
				WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-2"+ApkInfo.GetTipsLastName(),1,true);
			}
		} else {
			if (ApkInfo.IsChinese()) {
				WatchLanternCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>{"game-tips2-3-2-3"+ApkInfo.GetTipsLastName(),"game-tips2-3-2-41"+ApkInfo.GetTipsLastName()},new List<float>{1,1},true);
			} else {
				WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-3"+ApkInfo.GetTipsLastName(),1,true);
			}
		}


		List<string> child_names = new List<string>();
		child_names.Add("Boy_1");
		child_names.Add("Boy_2");
		child_names.Add("Girl_1");
		child_names.Add("Girl_2");
		child_names.Add("Girl_3");

		Vector3[] posList = new Vector3[]{
			new Vector3(-300,-345,0),
			new Vector3(0,-345,0),
			new Vector3(580,-345,0),
			new Vector3(-600,-345,0),
			new Vector3(280,-345,0),
		};

		// Shadows take posList in its fixed order, while the figures are placed after the names
		// pass through Common.BreakRank, so figures and shadows share the same five slots.
		GameObject shadowP = UguiMaker.newGameObject ("shadowP", transform);
		UguiMaker.InitGameObj(shadowP,transform,"shadowP",new Vector3(0,40,0),Vector3.one*0.7f);
		for (int i = 0 ; i < child_names.Count ; i++) {
			Image img = UguiMaker.newImage("shadow",shadowP.transform,"watchlantern_sprite","shadow",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img.gameObject,shadowP.transform,"shadow",posList[i],Vector3.one*2);
		}



		GameObject childP = UguiMaker.newGameObject ("childrenParent", transform);
		UguiMaker.InitGameObj(childP,transform,"childrenParent",new Vector3(0,40,0),Vector3.one*0.7f);
		child_names = Common.BreakRank(child_names);
		Vector3 lpos = Vector3.zero;
		lpos.y = -54 ;
		for (int i = 0 ; i < child_names.Count ; i++) {
			float wd = 1;
			GameObject child = ResManager.GetPrefab("watchlantern_prefab",child_names[i]);
			RectTransform rect = child.GetComponent<RectTransform>();
			// Boy_1 alone gets a bottom pivot instead of a top one.
			if (child.name == "Boy_1") {
				wd = 0;
			}
			rect.pivot = new Vector2(0.5f,wd);
			UguiMaker.InitGameObj(child,childP.transform,child_names[i],posList[i]);
			WChild wc = child.AddComponent<WChild>();
			wc.Init();

			Image circle = UguiMaker.newImage("circle",child.transform,"watchlantern_sprite","circle",false,LoadResourcesEnum.Ab);
			// The circle sits 54 units below the figure's pivot; its collider and layer 10 make it
			// a target for Update.
			UguiMaker.InitGameObj(circle.gameObject,child.transform,"circle",lpos);
			BoxCollider bc = circle.gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = (Vector3)circle.rectTransform.sizeDelta;
			circle.gameObject.layer = 10;
			WCircle wcc = circle.gameObject.AddComponent<WCircle>();
			wcc.Init();

		}
		WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("boxFrameEnter",0.2f);

		Transform cp = childP.transform;
		child_names = new List<string>();
		child_names.Add("Girl_3");
		child_names.Add("Girl_2");
		child_names.Add("Boy_2");
		child_names.Add("Boy_1");
		child_names.Add("Girl_1");
		// The loop finds Girl_1, Boy_1, Boy_2, Girl_2 and Girl_3 in turn. It leaves them in that
		// sibling order when order is positive, and in the reverse order when it is negative.
		// Either way each figure is renamed to its sibling index plus one, so Girl_1 becomes "1"
		// when order is positive and "5" when it is negative. The loop needs exactly these five
		// named children.
		if (order < 0) {
			for (int i = 0 ; i < cp.childCount ; i++) {
				Transform tf = cp.Find(child_names[4-i]);
				tf.SetSiblingIndex(4-i);
				tf.name = (5-i).ToString();
			}
		} else {
			for (int i = 0 ; i < cp.childCount ; i++) {
				Transform tf = cp.Find(child_names[4-i]);
				tf.SetSiblingIndex(i);
				tf.name = (i+1).ToString();
			}
		}


		// One panel is shared by every circle; Update reparents it to whichever circle is clicked.
		buttonP = UguiMaker.newGameObject("buttonP",transform).transform;
		UguiMaker.InitGameObj(buttonP.gameObject,transform,"buttonP",Vector3.zero,Vector3.one);
		WButtonCtrl wbc = buttonP.gameObject.AddComponent<WButtonCtrl>();
		wbc.SInit();

		Image btn = UguiMaker.newImage("checkbtn",transform,"watchlantern_sprite","button_up",true,LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(btn.gameObject,transform,"checkbtn",new Vector3(605,-405,0));
		btn.rectTransform.pivot = new Vector2(0.5f,0);
		btn.SetNativeSize();
		GameObject effec = ResManager.GetPrefab("watchlantern_prefab","effect_star");
		UguiMaker.InitGameObj(effec,btn.transform,"effect",Vector3.zero,Vector3.one);
		WCheckBtn wcb = btn.gameObject.AddComponent<WCheckBtn>();
		wcb.SInit(buttonP);
	}

	void Update () {
		if (!canClick) {
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("bookBtn",0.5f);
				Transform parent = hit.transform;
				// Brings the hit object's parent to the front of the draw order.
				parent.parent.SetAsLastSibling();

				if (parent.gameObject.layer == 10) {
					Transform buttonPC = parent.Find("buttonP");
					if (buttonPC == null) {
						buttonP.SetParent(parent);
						// Here the panel sits at the circle's centre, whereas WFScene raises it 35
						// units.
						buttonP.localPosition = Vector3.zero;
					}
					buttonP.gameObject.SetActive(false);
					buttonP.gameObject.SetActive(true);
				}
				// The text before the first '_' in the hit object's name is sent to the WCircle
				// three levels up, and the panel is then hidden.
				if (parent.gameObject.layer == 11) {
					string cname = parent.name.Split(new char[]{'_'})[0];
					Transform p = parent.parent.parent;
					WCircle wc = p.GetComponent<WCircle>();
					wc.SetNumber(cname);

					buttonP.gameObject.SetActive(false);
				}
			} else {
				// Clicking empty space closes the panel if it is open.
				if (buttonP != null && buttonP.gameObject.activeSelf) {
					buttonP.gameObject.SetActive(false);
				}
			}
		}
	}

	public void CallBackFinish()
	{
		canClick =  false;
		StartCoroutine(Finish());
	}


	private IEnumerator Finish()
	{
		yield return new WaitForSeconds(2);
		if (isFirst) {
			isFirst = false;
			// Children are destroyed at the end of the frame, so the index loop still reaches each
			// one before Init rebuilds.
			for (int i = 0 ; i < transform.childCount ; i++) {
				Destroy(transform.GetChild(i).gameObject);
			}
			Init();
		} else {
			StartCoroutine(NextScene());
		}
	}
	IEnumerator NextScene()
	{
		yield return new WaitForSeconds(1.5f);
		WatchLanternCtrl.gInstanse.CallBackFinish2();
	}
}
