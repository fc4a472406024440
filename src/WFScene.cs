/*
 * Builds and runs a two-round lantern activity inside a UGUI canvas, then hands control back to
 * WatchLanternCtrl. Init starts TInit, which sets the shared order sign and lays out five
 * lanterns, each with a clickable circle. After timed tips it adds the check button and the
 * pointing hand. Update casts a physics ray on each click: a circle on layer 10 receives the
 * shared buttonP panel, and a layer 11 hit passes a number to its WCircle. CallBackFinish waits
 * until every Lantern reports isFlyOff, then rebuilds the round once or calls CallBackFinish1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WFScene : MonoBehaviour {
	[HideInInspector]
	public bool	canClick =	false;
	/// <summary>
	/// True only during the first round; CallBackFinish clears it before the rebuild.
	/// </summary>
	private bool isFirst = true;
	[HideInInspector]
	public int order = -1;


		
	GameObject bg {get;set;}
	Transform buttonP{get;set;}
	[HideInInspector]
	public GameObject hand{get;set;}
	public void Init()
	{
		StartCoroutine(TInit());
	}
	private IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		// The first build waits 0.1 seconds in total and the rebuild waits 1.1 seconds.
		if (!isFirst) {
			yield return new WaitForSeconds(1);
		}
		if (isFirst) {
			// Range(0,1000) yields 0 to 999, so r is 0 or 1 with about even odds.
			int r = UnityEngine.Random.Range(0,1000)%2;
			if (r == 0) {
				order = 1;
			} else {
				order = -1;
			}
		} else {
			order = -order;
		}
		List<int> lanternID = new List<int>();
		lanternID.Add(1);
		lanternID.Add(2);
		lanternID.Add(3);
		lanternID.Add(4);
		lanternID.Add(5);
		// After this call lanternID[i] is paired with pos[i], so the id order returned here
		// decides which lantern sprite sits in which slot.
		lanternID = Common.BreakRank(lanternID);
		Transform lanternParent = UguiMaker.newGameObject("lanternParent",transform).transform;
		UguiMaker.InitGameObj(lanternParent.gameObject,transform,"lanternParent",Vector3.zero,Vector3.one);
		Vector3 initpos = Vector3.zero;
		Vector3[] pos = new Vector3[]{
			new Vector3(-484.2f,168,0),
			new Vector3(-277.4f,178.2f,0),
			new Vector3(-42.5f,184,0),
			new Vector3(179,181.4f,0),
			new Vector3(423.4f,153.7f,0),
		};
		Image img = null;
		WaitForSeconds wfs = new WaitForSeconds(0.1f);
		// The base speed lies in [1.1, 2.6). The loop then adds i*0.7 cumulatively, so a base of
		// 1.5 gives the lanterns 1.5, 2.2, 3.6, 5.7 and 8.5.
		float speed = UnityEngine.Random.Range(100.1f,1000.5f)%1.5f+1.1f;
		WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("boxFrameEnter",0.2f);
		for (int i =0; i < lanternID.Count ; i++) {
			GameObject imgP = UguiMaker.newGameObject(lanternID[i].ToString()+"_p",lanternParent);
			UguiMaker.InitGameObj(imgP,lanternParent,lanternID[i].ToString()+"_p",pos[i],Vector3.one);
			img = UguiMaker.newImage("line",imgP.transform,"watchlantern_sprite","line",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img.gameObject,imgP.transform,"line",Vector3.zero,Vector3.one);
			// With a top pivot and zero height, the 20-wide line is anchored at the top of its
			// slot.
			img.rectTransform.pivot = new Vector2(0.5f,1f);
			Vector2 size = img.rectTransform.sizeDelta;
			size.y = 0;
			size.x = 20;
			img.rectTransform.sizeDelta = size;
			Vector3 lpos = Vector3.zero;
			// Lantern 3 alone is nudged 3.8 units left within its slot.
			if (lanternID[i] == 3) {
				lpos.x = -3.8f ; 
			}
			img = UguiMaker.newImage("lantern",imgP.transform,"watchlantern_sprite", lanternID[i].ToString(),false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img.gameObject,imgP.transform,"lantern",lpos,Vector3.one*0.8f);
			img.rectTransform.pivot = new Vector2(0.5f,1);
			lpos = InitCircle(lanternID[i]);
			Image circle = UguiMaker.newImage("circle",img.transform,"watchlantern_sprite","circle",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(circle.gameObject,img.transform,"circle",lpos);
			// Update's Physics.Raycast hits this collider. It takes the circle's sizeDelta with
			// zero depth, and layer 10 marks the circle for Update.
			BoxCollider bc = circle.gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = (Vector3)circle.rectTransform.sizeDelta;
			circle.gameObject.layer = 10;
			circle.gameObject.AddComponent<WCircle>();
			Lantern latern = imgP.AddComponent<Lantern>();
			speed += i*0.7f;
			latern.Init(speed,i);
			// Spawns one lantern every 0.1 seconds.
			yield return wfs;
		}

		buttonP = UguiMaker.newGameObject("buttonP",transform).transform;
		UguiMaker.InitGameObj(buttonP.gameObject,transform,"buttonP",Vector3.zero,Vector3.one);
		WButtonCtrl wbc = buttonP.gameObject.AddComponent<WButtonCtrl>();
		wbc.Init();


		yield return new WaitForSeconds(4);
		WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-1"+ApkInfo.GetTipsLastName(),1.0f,true);
		yield return new WaitForSeconds(4);


		Image btn = UguiMaker.newImage("checkbtn",transform,"watchlantern_sprite","button_up",true,LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(btn.gameObject,transform,"checkbtn",new Vector3(585,-400,0));
		btn.rectTransform.pivot = new Vector2(0.5f,0);
		btn.SetNativeSize();

		hand = UguiMaker.newGameObject("hand",btn.transform);
		UguiMaker.InitGameObj(hand,btn.transform,"hand",Vector3.zero,Vector3.one);
		hand.AddComponent<WHand>();

		GameObject effec = ResManager.GetPrefab("watchlantern_prefab","effect_star");
		UguiMaker.InitGameObj(effec,btn.transform,"effect",Vector3.zero,Vector3.one);
		WCheckBtn wcb = btn.gameObject.AddComponent<WCheckBtn>();
		wcb.Init(buttonP);
		// Clicks are enabled only once the check button exists.
		canClick = true;
		yield return new WaitForSeconds(0.5f);
		// Toggling the hand re-fires WHand.OnEnable. Its first enable ran before Start had created
		// the effect, so this toggle is what starts the hand animation.
		hand.SetActive(false);
		hand.SetActive(true);
	}

	private Vector3 InitCircle(int _id)
	{
		// Gives the circle's offset inside its lantern for each id; ids 3, 5 and any other id keep
		// the centre.
		Vector3 pos = Vector3.zero;
		switch (_id) {
		case 1:
			pos = new Vector3(0,-24,0);
			break;
		case 2:
			pos = new Vector3(0,16,0);
			break;
		case 3:
			break;
		case 4:
			pos = new Vector3(0,21,0);
			break;
		case 5:
			break;
		}
		return pos;
	}


	void Update () {
		if (!canClick) {
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				hand.SetActive(false);
				Transform parent = hit.transform;
				// Raises the hit object's parent to last sibling so that UGUI draws it above its
				// siblings.
				parent.parent.SetAsLastSibling();
				WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("bookBtn",0.5f);
				if (parent.gameObject.layer == 10) {
					Transform buttonPC = parent.Find("buttonP");
					// buttonP is moved under the clicked circle only if it is not already there,
					// and it sits 35 units above the circle's centre.
					if (buttonPC == null) {
						buttonP.SetParent(parent);
						buttonP.localPosition = new Vector3(0,35,0);
					}
					// Deactivating and then reactivating re-runs the panel's enable callbacks,
					// even when the panel was already shown.
					buttonP.gameObject.SetActive(false);
					buttonP.gameObject.SetActive(true);
				}
				// Layer 11 is a number choice; the digit before '_' in its name is passed to the
				// WCircle the picker (its parent) sits on.
				if (parent.gameObject.layer == 11) {
					string cname = parent.name.Split(new char[]{'_'})[0];
					Transform p = parent.parent.parent;
					WCircle wc = p.GetComponent<WCircle>();
					wc.SetNumber(cname);

					buttonP.gameObject.SetActive(false);
				}
			} else {
				// A click that hits no collider hides the panel if it is open.
				if (buttonP != null && buttonP.gameObject.activeSelf) {
					buttonP.gameObject.SetActive(false);
				}
			}
		}
	}

	public void CallBackFinish()
	{
		canClick =  false;
		// The round ends only when all lanterns have flown off; otherwise the method returns here.
		Transform content = transform.Find("lanternParent");
		Lantern[] lanternList = content.GetComponentsInChildren<Lantern>();
		for (int i =0; i < lanternList.Length ; i++) {
			if (!lanternList[i].isFlyOff) {
				return;
			}
		}

		if (isFirst) {
			isFirst = false;
			// Destroy is deferred to the end of the frame, so indexing by childCount still visits
			// every child before Init rebuilds.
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
		yield return new WaitForSeconds(2);
		WatchLanternCtrl.gInstanse.CallBackFinish1();
	}


}
