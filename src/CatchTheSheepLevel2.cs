/*
 * Runs a three-round number game: each round builds a fence with randomly labelled sheep and a
 * bottom row where two sheep and a dashed gap form three consecutive numbers. Init creates the
 * background once and starts TInit, which spawns and animates everything and then opens input.
 * Update raycasts a press; on release DragSheep throws a rope, pulls the chosen sheep to the gap
 * and compares its name with num. After a correct pick in the first two rounds the sheep leave,
 * and once Check sees them all gone it clears all children but the first and calls Init again; the
 * third correct pick calls Success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CatchTheSheepLevel2 : MonoBehaviour
{
	private UnityEngine.UI.RawImage bg{get;set;}
	private UnityEngine.UI.Image circle{get;set;}
	private RectTransform fence_forward{get;set;}
	private RectTransform rope{get;set;}
	private Transform animalPar{get;set;}
	private Transform mSelect{get;set;}
	private Transform sheepPar{get;set;}
	private Transform fence{get;set;}
	
	private Transform mhand{ get; set; }
	private RectTransform ropesiling{ get; set; }
	private RectTransform ropeline{ get; set; }

	/// <summary>
	/// Drawn once by Common.GetMutexValue(2,7,3) and kept across rounds; indexed by playTimes, so
	/// it needs at least three entries.
	/// </summary>
	private List<int> numlist;
	/// <summary>
	/// Fence sheep in pList order, highest first; DragSheep uses it to restore their sibling order
	/// after a wrong pick.
	/// </summary>
	private List<Transform> trlist;
	/// <summary>
	/// The three consecutive numbers base-1, base, base+1 around numlist[playTimes]; the bottom
	/// slots follow this order.
	/// </summary>
	private List<int> numberList;
	/// <summary>
	/// First the round base, then reassigned in TInit to numberList[_index], the number whose sheep
	/// must be pulled into the gap.
	/// </summary>
	private int num;
	/// <summary>
	/// Which bottom slot is the gap (0 left, 1 middle, 2 right); it picks the answer and the hint
	/// spoken after a wrong pick.
	/// </summary>
	private int _index;


	public void Init ()
	{
		// Check keeps the first child, so bg stays set and later rounds do not rebuild it.
		if(bg==null)
		{
			bg=UguiMaker.newRawImage("bg",transform,"catchthesheep_texture","bg2");
			UguiMaker.InitGameObj(bg.gameObject,transform,"bg",Vector3.zero,Vector3.one);
		}
		StartCoroutine(TInit());
	}

	private IEnumerator TInit ()
	{
		fence= UguiMaker.newGameObject("fence",transform).transform;
		UguiMaker.InitGameObj(fence.gameObject,transform,"fence",new Vector3(-55,60,0),Vector3.one);
		string[] fs=new string[]{"fence_back","fence_forward","fence_shadow"};
		// Positions pair with fs by index; fence_forward gets a left-edge pivot and the shadow is
		// sent behind the other fence parts.
		Vector3[] pos=new Vector3[]{Vector3.zero,new Vector3(-590,-190,0),new Vector3(18,-60,0)};
		for (int i = 0; i < fs.Length; i++) {
			var o=UguiMaker.newRawImage(string.Empty,fence,"catchthesheep_texture",fs[i]);
			UguiMaker.InitGameObj(o.gameObject,fence,fs[i],pos[i],Vector3.one);
			if(i==1)
			{
				fence_forward=o.rectTransform;
				fence_forward.pivot=new Vector2(0,0.5f);
			}
			if(i==2)
			{
				o.rectTransform.SetAsFirstSibling();
			}
		}
		yield return new WaitForSeconds(0.1f);

		animalPar=UguiMaker.newGameObject("fence",fence).transform;
		UguiMaker.InitGameObj(animalPar.gameObject,fence,"animalPar",Vector3.zero,Vector3.one);
		// Drawn only on the first round, so all three rounds share one set.
		if(numlist==null)
		{
			numlist=Common.GetMutexValue(2,7,3);
		}
		num=numlist[playTimes];
		numberList = new List<int>();
		for (int i = -1; i < 2; i++) 
		{
			numberList.Add(num + i);
		}
		List<int> otherList = new List<int> ();
		// With base 5 this gives 0,1,2,3,7,8,9, so no decoy on the fence carries one of the three
		// round numbers.
		for (int i = 0; i < 10; i++) 
		{
			if (i >= (num - 1) && i <= (num + 1)) 
			{
				continue;
			}
			otherList.Add (i);
		}

		List<Vector3> posList = new List<Vector3> ();

		
		posList.Add (new Vector3 (-354, -4, 0));
		posList.Add (new Vector3 (-480, -138, 0));
		posList.Add (new Vector3 (-180, -62, 0));
		posList.Add (new Vector3 (27, -80, 0));
		posList.Add (new Vector3 (-33, -140, 0));
		posList.Add (new Vector3 (-280, -140, 0));
		posList.Add (new Vector3 (-30, 40, 0));
		posList.Add (new Vector3 (180, -140, 0));
		posList.Add (new Vector3 (160, 30, 0));
		posList.Add (new Vector3 (350, 40, 0));
		posList.Add (new Vector3 (300, -80, 0));

		posList = Common.BreakRank (posList);
		// Integer Random.Range excludes 1001, so this yields 4, 5 or 6 fence sheep; the same %3
		// below gives _index 0..2.
		int number=Random.Range(101,1001)%3+4; 
		List<Vector3> pList = new List<Vector3> ();
		for (int i = 0; i < number; i++) 
		{
			pList.Add (posList [i]);
		}
		// Descending y puts the sheep further up first, making them earlier siblings drawn behind
		// lower ones.
		pList = pList.OrderByDescending (u => u.y).ToList ();
		otherList = Common.BreakRank (otherList);

		trlist = new List<Transform> ();
		// Each fence sheep starts at y 500 above its final x and later drops to its pList spot.
		Vector3 temp = pList[0];
		temp.y = 500;
		_index=Random.Range(101,1001)%3;

		GameObject sheep = ResManager.GetPrefab ("catchthesheep_prefab", "sheep");
		// The first fence sheep always carries the answer; its name is what DragSheep compares
		// with num.
		UguiMaker.InitGameObj (sheep, animalPar, numberList [_index].ToString (), temp, Vector3.one * 0.3f);
		CTSSpine cts = null;
		GameObject go = null;
		WaitForSeconds wf = new WaitForSeconds (0.1f);
		trlist.Add (sheep.transform);
		for (int i = 1; i < pList.Count; i++) 
		{
			go = GameObject.Instantiate (sheep) as GameObject;
			temp = pList [i];
			temp.y = 500;
			// Decoys take otherList[i-1], using the first pList.Count-1 shuffled labels.
			UguiMaker.InitGameObj (go, animalPar, otherList [i - 1].ToString (), temp, Vector3.one * 0.3f);
			trlist.Add (go.transform);
		}

		BoxCollider bc=null;
		num=numberList[_index];

		// Slot x positions are -280, 0 and 280; the gap slot gets the dashed circle under fence,
		// at scale zero until the rope is ready, with a BoxCollider, and the other two get
		// bottom-row sheep named by their number.
		for (int i = 0; i < 3; i++) 
		{
			if (i == _index) 
			{
				Transform f = this.transform.Find ("fence");
				circle = UguiMaker.newImage (string.Empty, f, "catchthesheep_sprite","dash",false,LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (circle.gameObject, f, "dash", new Vector3 (280 * i - 280, -400, 0), Vector3.zero);
				 bc = circle.gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3 (0,6,0);
				bc.size = new Vector3 (168, 120, 0);
				circle.gameObject.layer=11;
				circle.rectTransform.SetAsFirstSibling ();
			} else {
				go = GameObject.Instantiate (sheep) as GameObject;
				UguiMaker.InitGameObj (go, animalPar, numberList [i].ToString (), new Vector3 (280 * i - 280, 420, 0), Vector3.one * 0.3f);
			}
		}
		CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb ("enter");
		CatchTheSheepCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips3-2-3-7"+ApkInfo.GetTipsLastName(),1,true);
		// The two bottom-row sheep were added last, so the first childCount-2 children line up
		// with pList by index.
		for(int i=0;i<animalPar.childCount-2;i++)
		{
			go = animalPar.GetChild (i).gameObject;
			cts=go.GetComponent<CTSSpine>();
			if(cts==null)
			{
				cts=go.AddComponent<CTSSpine>();
			}
			
			temp = pList[i];
			temp.y = 500;
			cts.Init(true);
			cts.initPos = temp;
			cts.targetPos = pList[i];
			cts.CtrlMove (true, 0.04f);
			yield return wf;
		}
		// i runs 2 then 1, so the two bottom sheep rise from y -600 to -420 in creation order.
		for(int i=2;i>0;i--)
		{				
			go=animalPar.GetChild(animalPar.childCount-i).gameObject;
			cts=go.GetComponent<CTSSpine>();
			if(cts==null)
			{
				cts=go.AddComponent<CTSSpine>();
			}
			temp = go.transform.localPosition;
			temp.y=-600;
			go.transform.localPosition=temp;
			cts.Init(false);
			cts.initPos = temp;
			temp.y=-420;
			cts.targetPos = temp;
			cts.CtrlMove(true,0.04f);
			yield return wf;
		}
		// The rope waits far below at y -2000; DragSheep repositions it and shows it.
		rope=ResManager.GetPrefab("catchthesheep_prefab","rope").GetComponent<RectTransform>();
		UguiMaker.InitGameObj(rope.gameObject,transform,"rope",new Vector3(0,-2000,0),Vector3.one*0.6f);
		rope.rotation=Quaternion.AngleAxis(270,Vector3.forward);
		CTSRope ctr = rope.gameObject.AddComponent<CTSRope>();
		ctr.Play_Rope();
		yield return new WaitForSeconds (0.2f);
		// The gap circle becomes visible only now.
		circle.transform.localScale = Vector3.one;

		ropesiling = UguiMaker.newImage (string.Empty, transform, "catchthesheep_sprite", "ropeslings",false,LoadResourcesEnum.Ab).rectTransform;
		UguiMaker.InitGameObj (ropesiling.gameObject, transform, "ropeslings", Vector3.zero, Vector3.one);
		ropeline = UguiMaker.newImage (string.Empty, transform, "catchthesheep_sprite", "ropeline",false,LoadResourcesEnum.Ab).rectTransform;
		UguiMaker.InitGameObj (ropeline.gameObject, transform, "ropeline", Vector3.zero, Vector3.one);
		ropeline.pivot = new Vector2 (0.5f, 1);
		ropesiling.gameObject.SetActive (false);
		ropeline.gameObject.SetActive (false);
		// Input opens only after the sling and line exist, because DragSheep reparents them.
		canClick = true;
		yield return new WaitForSeconds (0.1f);

		// On the first round only, a hint hand appears near the answer sheep, offset by (70,44).
		if (playTimes == 0) 
		{
				Vector3 p = this.transform.InverseTransformPoint (sheep.transform.position);
				
				mhand = UguiMaker.newGameObject ("hand", this.transform).transform;
				UguiMaker.InitGameObj (mhand.gameObject, this.transform, "hand", p + new Vector3 (70, 44, 0), Vector3.one);
				CTSClickHand ss = mhand.gameObject.AddComponent<CTSClickHand> ();
				ss.Init ();
			
		}
	}
	public void Update () 
	{
		// Also blocks new presses while DragSheep runs.
		if (canClick == false) 
		{
			return;
		}
		if(Input.GetMouseButton(0)&&mSelect==null)
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Layer mask 1024 is layer 10 only, within 1000 units.
			if(Physics.Raycast(ray.origin,ray.direction,out hit,1000.0f,1024))
			{
				CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_down");
				mSelect=hit.transform;
				if(mhand!=null&&mhand.gameObject.activeSelf)
				{
					mhand.gameObject.SetActive(false);
				}
			}
		}
		// Selection happens on press and the throw on release; mSelect stays set until DragSheep
		// ends, so further presses are ignored.
		if(Input.GetMouseButtonUp(0)&&mSelect!=null)
		{
			CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_up");
			CtrlDragSheep();
		}
	}
	void CtrlDragSheep()
	{
		StartCoroutine (DragSheep ());
	}
	private IEnumerator DragSheep()
	{
		canClick = false;
		BoxCollider bc=mSelect.GetComponent<BoxCollider>();
		// The rope aims at the sheep's collider centre.
		Vector3 wpos=mSelect.TransformPoint(bc.center);
		Vector3 local=this.transform.InverseTransformPoint(wpos);
		local.z=0;

		Vector3 wdelta;
		Vector3 ldelta;

		// Offset between the rope's pivot and its point at rdelta; adding it to the sheep's local
		// position puts that point on the sheep.
		wdelta=rope.position-rope.TransformPoint(rdelta);
		ldelta=this.transform.InverseTransformPoint(wdelta);

		ldelta.z=0;

		// Direction from the gap circle to the sheep, used to aim both the rope and the rope line.
		Vector3 dir=Vector3.Normalize(wpos-circle.rectTransform.position);

		SkeletonGraphic skg=rope.GetComponent<SkeletonGraphic>();
		// Alpha 0 makes the rope graphic transparent.
		skg.color=new Color32(255,255,255,0);

		rope.gameObject.SetActive(true);

		// The offset is computed again after rotating to tarRot, because TransformPoint(rdelta)
		// depends on the rope's rotation.
		Quaternion tarRot=Quaternion.FromToRotation(Vector3.up,dir);
		rope.rotation=tarRot;

		wpos=mSelect.TransformPoint(bc.center);
		local=this.transform.InverseTransformPoint(wpos);
		local.z=0;
		
		wdelta=rope.position-rope.TransformPoint(rdelta);
		ldelta=this.transform.InverseTransformPoint(wdelta);
		
		ldelta.z=0;

		rope.anchoredPosition3D = local+ldelta;

		CTSRope ctsr=rope.GetComponent<CTSRope>();
		// The rotation is set back to 270 and CtrlRot is started with target tarRot; the coroutine
		// then waits 1 second before hiding the rope.
		rope.rotation=Quaternion.AngleAxis(270,Vector3.forward);
		ctsr.to=tarRot;

		ctsr.CtrlRot();

		yield return new WaitForSeconds(1f);

		rope.gameObject.SetActive(false);

		// As last sibling the pulled sheep draws over the others.
		mSelect.SetAsLastSibling();
		CTSSpine cts=mSelect.GetComponent<CTSSpine>();
		cts.Play_Drag();

		ropesiling.transform.SetParent(mSelect);
		ropeline.transform.SetParent(mSelect);
		// Sling and line become the sheep's first children, behind its body; the 3000-tall line
		// hangs from its top pivot along dir.
		ropeline.transform.SetAsFirstSibling();
		ropesiling.transform.SetAsFirstSibling();

		ropesiling.anchoredPosition3D=new Vector3(0,263,0);
		ropesiling.transform.localScale = Vector3.one;
		ropesiling.gameObject.SetActive (true);
		
		ropeline.anchoredPosition3D=new Vector3(0,200,0);
		ropeline.sizeDelta=new Vector2(34,3000);
		ropeline.transform.localScale = Vector3.one;
		ropeline.transform.rotation = Quaternion.FromToRotation (Vector3.up, dir);
		ropeline.gameObject.SetActive (true);

		fence.Find("fence_shadow").SetAsFirstSibling();

		Transform shadow = mSelect.Find ("shadow");
		shadow.gameObject.SetActive (false);
		Vector3 tarpos=circle.rectTransform.position;

		// Target is the circle in animalPar space, 10 units lower; initpos is kept to send the
		// sheep back after a wrong pick.
		Vector3 localtar=animalPar.InverseTransformPoint(tarpos);

		Vector3 initpos=mSelect.localPosition;

		cts.initPos=initpos;
		cts.targetPos=localtar+new Vector3(0,-10,0);
		yield return new WaitForSeconds(0.5f);
		cts.CtrlMove(false,0.02f);
		yield return new WaitForSeconds (1.6f);
		
		ropeline.gameObject.SetActive (false);
		ropesiling.gameObject.SetActive (false);

		cts.Play_Idle();

		bool suc = false;
		if (mSelect.name == num.ToString ()) 
		{
			shadow.gameObject.SetActive (false);
			suc = true;
			CTSSpine[] ctss=animalPar.GetComponentsInChildren<CTSSpine>();
			CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb ("sheepyes");
			for (int i = 0; i < ctss.Length; i++) 
			{
				ctss[i].Play_Succeed();
			}
			yield return new WaitForSeconds(2);
			// Speaks the three round numbers and a closing tip, each with a 1-second entry.
			int _num=numlist[playTimes];
			List<string> _numberList=new List<string>();
			for(int i=-1;i<2;i++) 
			{
				_numberList.Add((_num + i).ToString()+ApkInfo.GetTipsLastName());
			}
			_numberList.Add("game-tips3-2-3-8"+ApkInfo.GetTipsLastName());
			CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(_numberList,new List<float>(){1,1,1,1});

			WaitForSeconds wfs=new WaitForSeconds(1);
			for (int i = 0; i < numberList.Count; i++) 
			{
				Transform sheep=animalPar.Find(numberList[i].ToString());
				cts=sheep.GetComponent<CTSSpine>();
				cts.Play_Click();
				yield return wfs;
			}
			yield return new WaitForSeconds(4);
			// Post-increment compares the old value: rounds 0 and 1 hide the fence parts and send
			// every sheep off, round 2 calls Success; canClick stays false until the next TInit.
			if (playTimes++ < 2) 
			{
				for (int i = 0; i < fence.childCount; i++) 
				{
					Transform f=fence.GetChild(i);
					if(f==animalPar)
					{
						continue;
					}
					f.gameObject.SetActive(false);
				}
				for (int i = 0; i < ctss.Length; i++) 
				{
					ctss[i].CtrlLeave();
				}
				
			}
			else 
			{
				StartCoroutine (Success ());
			}
			GlobalParam.AddQuesCorrect();
		} 
		else 
		{
			GlobalParam.AddQuesError();
			suc = false;
		}
		if (suc == false) 
		{
			shadow.gameObject.SetActive (false);

			cts.initPos=localtar;
			cts.targetPos=initpos;
			cts.CtrlMove(true,0.04f);
			cts.Play_Defeated();
			CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb ("sheepno");
			int n1 = 0;
			int n2 = 0;
			// Hints name the two round numbers other than num; with base 5 (4,5,6), _index 0 gives
			// num 4 with 5 and 6, _index 1 gives num 5 with 4 and 6, _index 2 gives num 6 with 4
			// and 5.
			if (_index ==0) 
			{
				n1 = num + 1;
				n2 = num + 2;
				if (ApkInfo.IsChinese ()) 
				{
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"你在仔细看看",n1.ToString (),n2.ToString (),"前面是什么数字呢"},new List<float>(){1,1,1,1});
				}
				else {
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"你在仔细看看_en","前面是什么数字呢_en",n1.ToString ()+ApkInfo.GetTipsLastName(),"和_en",n2.ToString ()+ApkInfo.GetTipsLastName()},new List<float>(){1,1,1,1,1});
				}
			}
			if (_index == 1) 
			{
				n1 = num - 1;
				n2 = num + 1;
				if (ApkInfo.IsChinese ()) 
				{
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"你在仔细看看",n1.ToString (),"和",n2.ToString (),"中间是什么数字呢"},new List<float>(){1,1,1,1,1});
				} 
				else {
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"你在仔细看看_en","中间是什么数字呢_en",n1.ToString ()+ApkInfo.GetTipsLastName(),"和_en",n2.ToString ()+ApkInfo.GetTipsLastName()},new List<float>(){1,1,1,1,1});
				}
			}
			if (_index == 2)
			{
				n1 = num - 2;
				n2 = num - 1;
				if(ApkInfo.IsChinese ()) {
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"你在仔细看看",n1.ToString (),"和",n2.ToString (),"后面是什么数字呢"},new List<float>(){1,1,1,1,1});
				} 
				else {
					CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>(){"game-tips3-2-3-10_en",n1.ToString ()+ApkInfo.GetTipsLastName(),"和_en",n2.ToString ()+ApkInfo.GetTipsLastName()},new List<float>(){1,1,1,1});
				}
			}
			yield return new WaitForSeconds(0.8f);
			shadow.gameObject.SetActive (true);
			// Restores the fence sheep's order, undoing SetAsLastSibling above.
			for (int i = 0; i < trlist.Count; i++) 
			{
				trlist [i].SetSiblingIndex (i);
			}
			canClick = true;
		}
		// Cleared on both paths so the next press can select.
		mSelect = null;
	}

	public void Check()
	{
		// Returns early until every CTSSpine under animalPar reports isLeave.
		CTSSpine[] ctss=animalPar.GetComponentsInChildren<CTSSpine>();
		for (int i = 0; i < ctss.Length; i++) 
		{
			if(ctss[i].isLeave==false)
			{
				return;
			}
		}
		// Starts at 1 to keep the first child; Destroy is deferred to end of frame, so childCount
		// holds steady here.
		for (int i = 1; i < transform.childCount; i++) 
		{
			Destroy(transform.GetChild(i).gameObject);
		}
		Init ();
	}

	IEnumerator Success ()
	{
		yield return new WaitForSeconds (1);
		CatchTheSheepCtrl.gInstanse.CallBackFinish2 ();
	}
	/// <summary>
	/// Point in the rope's local space that DragSheep places on the clicked sheep.
	/// </summary>
	private Vector3 rdelta=new Vector3(0,1528,0);

	/// <summary>
	/// Rounds completed, 0 to 2; indexes numlist.
	/// </summary>
	private int playTimes;
	/// <summary>
	/// Gate for Update; set at the end of TInit and after a wrong pick, cleared when DragSheep
	/// starts.
	/// </summary>
	private bool canClick;
}
