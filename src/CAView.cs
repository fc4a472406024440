/*
 * Builds and animates one number panel of the canyon puzzle. Init stores num and target and starts
 * TInit, which lays out a labelled box, a branch and two rows of nine numbered CANumber boxes,
 * adding them one short wait apart. CtrlMove slides the panel to target, and CtrlShow pulses every
 * CANumber child in turn. CtrlCardShow sets num, then fills the empty slots of an upViewlist found
 * under the parent's downPar with CACard cards. num is read by TInit and CardShow, so it must be
 * set through Init or CtrlCardShow first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class CAView : MonoBehaviour
{
	private int num;
	/// <summary>
	/// Move reads this once when it starts, so changing it later does not redirect a running move.
	/// </summary>
	[HideInInspector]public Vector3 target = Vector3.zero;

	public void Init(Vector3 _tar,int _num=0)
	{
		num = _num;
		target = _tar;
		StartCoroutine(TInit ());
	}

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds (0.1f);
		Transform img = UguiMaker.newImage ("10",transform,"canyonadventure_sprite","box",false,LoadResourcesEnum.Ab).transform;
		UguiMaker.InitGameObj(img.gameObject, transform, num.ToString(), new Vector3(-580, 0, 0), Vector3.one*0.8f);
		
		Vector3 left = new Vector3(-30,0,0);
		// The digits are separate sprites named by digit: for num 12, decade 1 sits at x -30 and
		// unit 2 at x 20 inside the label box.
		int decade = num / 10;
		Image n1 = UguiMaker.newImage ("1", img, "canyonadventure_sprite", decade.ToString(), false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(n1.gameObject, img.transform, decade.ToString(), left, Vector3.one*2);
		Vector3 right = new Vector3(20,0,0);
		int unit = num % 10;
		n1 = UguiMaker.newImage ("0", img, "canyonadventure_sprite", unit.ToString(), false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(n1.gameObject, img.transform, unit.ToString(), right, Vector3.one*2);

		Transform branch = UguiMaker.newGameObject ("branch", transform).transform;
		UguiMaker.InitGameObj(branch.gameObject, transform, "branch", new Vector3(-490, 0, 0), Vector3.one);
		Image brh = UguiMaker.newImage ("branch", branch, "canyonadventure_sprite","branch",false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (brh.gameObject, branch, "branch", Vector3.zero, Vector3.one);
		
		Vector3 upInit = new Vector3(-410,0,0);
		float delta = 105;
		
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		yield return wfs;
		
		Transform upView = UguiMaker.newGameObject ("upView", transform).transform;
		UguiMaker.InitGameObj(upView.gameObject, transform, "upViewlist", new Vector3(0, 80, 0), Vector3.one);
		
		Image _img = null;
		var sp = ResManager.GetSprite ("canyonadventure_sprite", "2_frame", LoadResourcesEnum.Ab);
		
		// Top row of nine boxes named 1 to 9, 105 apart from x -410, so the last one is at x 430.
		for (int i = 1; i < 10; i++) {
			_img = UguiMaker.newImage (string.Empty, upView, "canyonadventure_sprite", "box",false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(_img.gameObject, upView, i.ToString(), upInit, Vector3.one*0.8f);
			CANumber can = _img.gameObject.AddComponent<CANumber>();
			if(num==10){
				can.Init(i);
			}else{
				can.CInit(i, false);
			}
			upInit += new Vector3(delta,0,0);
			yield return wfs;
		}
		yield return wfs;
		
		Vector3 downInit = new Vector3(-410,-160,0);
		// Bottom row counts down from num-1 at y -160, so for num 12 the names run 11, 10, ... 3.
		// is11 is true only for num 12, and num 10 uses Init instead of CInit.
		int _index = num-1;
		
		bool is11 = false;
		if(num==12){
			is11 = true;
		}
		for (int i = 9; i>0 ; i--) {
			_img = UguiMaker.newImage ("10", upView, "canyonadventure_sprite","box",false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(_img.gameObject, upView, _index.ToString(), downInit, Vector3.one*0.8f);
			CANumber can = _img.gameObject.AddComponent<CANumber>();
			if(num==10){
				can.Init(_index--);
			}else{
				can.CInit(_index--,is11);
			}
			downInit += new Vector3(delta,0,0);
			yield return wfs;
		}
		yield return wfs;
	}

	public void CtrlMove()
	{
		StartCoroutine (Move ());
	}
	
	private IEnumerator Move()
	{
		yield return new WaitForSeconds (0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 init = transform.localPosition;
		Vector3 tar = target;
		
		// i takes 13 values, from 0 to about 0.96. sin(pi/2*i) eases out, so most of the distance
		// is covered early. Because i never reaches 1, the last line snaps exactly to tar.
		for (float i=0; i<=1; i+=0.08f) {
			p = Mathf.Sin(Mathf.PI/2*i);
			transform.localPosition = Vector3.Lerp(init,tar,p);
			yield return wf;
		}
		transform.localPosition = tar;
	}

	public void CtrlShow()
	{
		StartCoroutine (Show ());
	}

	private IEnumerator Show(){
		// The array is taken once, so SetAsLastSibling inside the loop does not change which boxes
		// pulse or in what order.
		CANumber[] can = transform.GetComponentsInChildren<CANumber> ();
		WaitForSeconds wfs = new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (int i = 0; i<can.Length; i++) {
			Transform temp = can[i].transform;
			temp.SetAsLastSibling();
			Vector3 initScale = temp.localScale;
			float p = 0;
			for (float j=0; j<=1; j+=0.12f) {
				// sin(pi*j)*0.3 peaks at 0.3 when j is 0.5, so each box grows to at most 1.3 times
				// its scale over nine steps.
				p = Mathf.Sin(Mathf.PI*j)*0.3f;
				temp.localScale = initScale*(1+p);
				yield return wf;
			}
			temp.localScale = initScale;
		}
	}

	//卡片出现
	public void CtrlCardShow(int _num)
	{
		num = _num;
		StartCoroutine (CardShow ());
	}
	
	private IEnumerator CardShow(){
		yield return new WaitForSeconds (0.1f);
		Transform uPar = UguiMaker.newGameObject (string.Empty, transform).transform;
		UguiMaker.InitGameObj (uPar.gameObject, transform, "uPar", Vector3.zero, Vector3.one);
		Image _img = null;

		List<int> upFillList = Common.GetMutexValue (2, 9, 6);
		upFillList = Common.BreakRank<int> (upFillList);
		
		List<int> downFillList = new List<int> ();
		int _dnum = 0;
		// Moves the elements at indices Count/2 down to 0 into downFillList. Going downward keeps
		// lower indices valid after each removal. With six values, indices 3 to 0 move and two
		// stay.
		for (int i=upFillList.Count/2; i>=0; i--) {
			_dnum = upFillList[i];
			downFillList.Add(upFillList[i]);
			upFillList.Remove(_dnum);
		}
		
		Transform upview = transform.parent.Find("downPar").Find("upViewlist");

		int min = 2;
		int max = 9;
		int count = max - min + 1;
		
		WaitForSeconds wf = new WaitForSeconds (0.05f);
		
		List<Vector3> poslist = new List<Vector3> ();
		
		Vector3 tempV = Vector3.zero;

		// Upper positions are at x -570 to 480 with y 160 to 279, because the int Random.Range
		// excludes its maximum. Lower positions have y -350 to -271 and are read at i+count.
		for (int i=0; i<count; i++) {
			tempV.x = (-570 + i*150);
			tempV.y =UnityEngine.Random.Range(-60,60)+220;
			poslist.Add(tempV);
		}
		
		for (int i=0; i<count; i++) {
			tempV.x = (-570 + i*150);
			tempV.y = UnityEngine.Random.Range(-50,30)-300;
			poslist.Add(tempV);
		}

		poslist = Common.BreakRank<Vector3> (poslist);
		for (int i=0; i<count; i++) {
			int _num = min + i;
			// Each card starts at zero scale in the empty slot of the same name. Values in
			// upFillList are moved to uPar at a scattered position and flagged hasbox.
			Transform par = GetFillTr (upview,_num.ToString(), false);
			
			_img = UguiMaker.newImage ("10", par, "canyonadventure_sprite","box",false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (_img.gameObject, par, _num.ToString (), Vector3.zero, Vector3.zero);

			bool hasbox = false;
			if(upFillList.Contains(_num)){
				_img.transform.SetParent(uPar);
				_img.rectTransform.anchoredPosition3D = poslist[i];
				hasbox = true;
			}

			CACard cac = _img.gameObject.AddComponent<CACard>();
			cac.Init (_num,hasbox);
			
			yield return wf;
		}
		
		// Eight values, num-9 to num-2. For num 11 this is again 2 to 9, but the slots are looked
		// up below y 0.
		min = num - 9;
		max = num - 2;
		
		for (int i=0; i<count; i++) {
			int _num = min + i;
			Transform par = GetFillTr (upview,_num.ToString(), true);

			_img = UguiMaker.newImage ("10", par, "canyonadventure_sprite","box",false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (_img.gameObject, par, _num.ToString (), Vector3.zero, Vector3.zero);
			
			bool hasbox = false;
			if(downFillList.Contains(_num)){
				par = uPar;
				_img.transform.SetParent(par);
				_img.rectTransform.anchoredPosition3D = poslist[i+count];
				hasbox = true;
			}
			
			CACard cac = _img.gameObject.AddComponent<CACard>();
			cac.Init (_num,hasbox);

			yield return wf;
		}
		
		Transform temp = null;
		// Slots that kept their card have one child and lose their BoxCollider. The collider is
		// disabled first because Destroy only takes effect at the end of the frame.
		for (int i=0; i<upview.childCount ; i++) {
			temp = upview.GetChild(i);
			if(temp.childCount == 1){
				BoxCollider bc = temp.GetComponent<BoxCollider>();
				if(bc != null){
					bc.enabled = false;
					Destroy(bc);
				}
			}
		}
	}

	private Transform GetFillTr(Transform _upv, string _na, bool isdown=false)
	{
		Transform tempTr = null;
		Transform upView = _upv;
		for (int i=0; i<upView.childCount; i++) {
			tempTr = upView.GetChild (i);
			// Only a childless child with the exact name qualifies, and with isdown it must also
			// lie below y 0. If none qualifies, the last child is returned, or null when there are
			// no children.
			if (tempTr.childCount==0 && tempTr.name.Equals(_na)) {
				if(isdown){
					if(tempTr.localPosition.y<0){
						break;
					}
				}else{
					break;
				}
			}
		}
		return tempTr;
	}
}
