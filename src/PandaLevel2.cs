/*
 * Runs the second level as a timed sequence. Init places a desk and starts TInit, which walks the
 * panda in, drops one or two items of each of two kinds under cPar, raises four numbered buttons
 * under numPar and slides in the rRect question box. Update turns mouse presses into raycast picks
 * on those buttons and compares the picked name with num. A right pick starts Settle, which shows
 * the reward row and then either rebuilds the level for one more round or reports completion to
 * PandaWaiterCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PandaLevel2:MonoBehaviour {
	private Image desk{
		get;set;
	}
	private Transform animalPar{get;set;}
	private Transform cPar{get;set;}
	private Transform numPar{get;set;}
	private Transform mSelect{get;set;}
	private Transform qm{get;set;}
	private Transform rRect{get;set;}

	/// <summary>
	/// True only for the first round; Settle clears it, so the level is replayed exactly once
	/// before it reports completion.
	/// </summary>
	private bool isFirst=true;
	private GameObject animal{get;set;}
	private Panda _panda{
		get;set;
	}

	/// <summary>
	/// Creates a new desk on each call; Settle destroys every child before calling this again, so
	/// nothing built here carries over between rounds.
	/// </summary>
	public void Init(){
		desk=UguiMaker.newImage("desk",transform,"pandawaiter_sprite","desk");
		UguiMaker.InitGameObj(desk.gameObject,transform,"desk",new Vector3(0,-330,0),Vector3.one);
		StartCoroutine(TInit());
	}
	/// <summary>
	/// Each wait lets the previous animation play before the next group appears; canClick stays
	/// false until the very end, so Update ignores input during the whole build-up.
	/// </summary>
	IEnumerator TInit(){
		yield return new WaitForSeconds(0.3f);
		animalPar=UguiMaker.newGameObject("animalPar",transform).transform;
		UguiMaker.InitGameObj(animalPar.gameObject,transform,"animalPar",Vector3.zero,Vector3.one);
		animal=ResManager.GetPrefab("pandawaiter_prefab","panda");
		UguiMaker.InitGameObj(animal,animalPar,"panda",new Vector3(-930,-300,0),Vector3.one*0.9f);
		animalPar.transform.SetAsFirstSibling();
		_panda=animal.AddComponent<Panda>();
		_panda.Play_Down();
		yield return new WaitForSeconds(0.1f);
		_panda.Init();
		_panda.initPos=new Vector3(-930,-380,0);
		_panda.targetPos=new Vector3(0,-380,0);
		_panda.CtrlMove();

		PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
		yield return new WaitForSeconds(4);
		cPar=UguiMaker.newGameObject("cpar",transform).transform;
		UguiMaker.InitGameObj(cPar.gameObject,transform,"cpar",Vector3.zero,Vector3.one);
		_panda.Play_Down();
		yield return new WaitForSeconds(0.3f);
		Vector3 kettlePos=new Vector3(-34,-185,0);
		Vector3 cubPos=new Vector3(56,-185,0);
		// Random.Range with int arguments excludes the upper bound, so it yields 101 to 1000; % 2
		// gives 0 or 1 in equal share, and +1 gives a count of 1 or 2.
		int knum=Random.Range(101,1001)%2+1;
		int bnum=Random.Range(101,1001)%2+1;
		// Targets step right by i*140 on top of earlier steps: with knum 2 the items land at x
		// -220 and -80, the +140 below moves the start to 60, and bnum 2 then gives 60 and 200.
		Vector3 pos=new Vector3(-220,-220,0);
		for(int i=0;i<knum;i++){
			Transform tf=UguiMaker.newGameObject("k"+i.ToString(),cPar).transform;
			UguiMaker.InitGameObj(tf.gameObject,cPar,"k"+i.ToString(),kettlePos,Vector3.one*0.6f);
			Image img=UguiMaker.newImage("",tf,"pandawaiter_sprite","shadow2");
			UguiMaker.InitGameObj(img.gameObject,tf,"shadow",new Vector3(10,-70,0),Vector3.one*1.5f);
			img.gameObject.SetActive(false);
			img=UguiMaker.newImage("",tf,"pandawaiter_sprite","cub1_0");
			UguiMaker.InitGameObj(img.gameObject,tf,"c"+i.ToString(),Vector3.zero,Vector3.one);
			
			PandaCub pc=tf.gameObject.AddComponent<PandaCub>();
			pc.initPos=kettlePos;
			pos.x+=i*140;
			pc.tarPos=pos;
			pc.initScale=Vector3.one*0.6f;
			pc.tarScale=Vector3.one*0.6f;
			pc.CtrlMove();
		}
		pos.x+=140;
		pos.y=-200;
		for(int i=0;i<bnum;i++){
			Transform tf=UguiMaker.newGameObject("b"+i.ToString(),cPar).transform;
			UguiMaker.InitGameObj(tf.gameObject,cPar,"b"+i.ToString(),cubPos,Vector3.one*0.6f);
			Image img=UguiMaker.newImage("",tf,"pandawaiter_sprite","shadow2");
			UguiMaker.InitGameObj(img.gameObject,tf,"shadow",new Vector3(0,-110,0),Vector3.one*1.5f);
			img.gameObject.SetActive(false);
			img=UguiMaker.newImage("",tf,"pandawaiter_sprite","bottle");
			UguiMaker.InitGameObj(img.gameObject,tf,"c"+i.ToString(),Vector3.zero,Vector3.one);
			
			PandaCub pc=tf.gameObject.AddComponent<PandaCub>();
			pc.initPos=cubPos;
			pos.x+=i*140;
			pc.tarPos=pos;
			pc.initScale=Vector3.one*0.6f;
			pc.tarScale=Vector3.one*0.6f;
			pc.CtrlMove();
		}

		
		PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
		// Every child of cPar was given a child named shadow above, so Find returns it here; no
		// wait separates this loop from the spawn loops.
		for(int i=0;i<cPar.childCount;i++){
			Transform tf=cPar.GetChild(i);
			Transform shadow=tf.Find("shadow");
			shadow.gameObject.SetActive(true);
		}
		numPar=UguiMaker.newGameObject("numPar",transform).transform;
		UguiMaker.InitGameObj(numPar.gameObject,transform,"numPar",new Vector3(0,-470,0),Vector3.one);
		// These branches cover every pairing of knum and bnum (1/2, 1/1, 2/1, 2/2), so exactly one
		// tip clip or clip list plays.
		if(knum==1&&bnum==2){
			PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-10"+ApkInfo.GetTipsLastName());
		}else if(knum==1&&bnum==1){
			PandaWaiterCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>{"game-tips1-2-7-12"+ApkInfo.GetTipsLastName()
				,"game-tips1-2-7-11"+ApkInfo.GetTipsLastName()},new List<float>{1,1},true);
		}else{
			if(knum==2){
				if(bnum==1){
					PandaWaiterCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>{"game-tips1-2-7-13"+ApkInfo.GetTipsLastName()
						,"game-tips1-2-7-11"+ApkInfo.GetTipsLastName()},new List<float>{1,1},true);
				}else{
					PandaWaiterCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>{"game-tips1-2-7-14"+ApkInfo.GetTipsLastName()
						,"game-tips1-2-7-11"+ApkInfo.GetTipsLastName()},new List<float>{1,1},true);
				}
			}
		}
		// Answer for this round: each item of the first kind counts 2 and each of the second kind
		// 4, so num is always 6, 8, 10 or 12 (knum 2 and bnum 1 give 8).
		num=knum*2+bnum*4;
		List<int> numlist=new List<int>();
		// Four consecutive candidates from num-1 to num+2, so the right value is always among
		// them; for num 8 they are 7, 8, 9 and 10 before Common.BreakRank sets their order.
		for(int i=-1;i<3;i++){
			numlist.Add(num+i);
		}
		numlist=Common.BreakRank(numlist);
		for(int i=0;i<4;i++){
			Image img=UguiMaker.newImage("i",numPar,"pandawaiter_sprite","roundRect");
			// The button's GameObject name is its value as text; Update judges a pick by comparing
			// this name with num.ToString().
			UguiMaker.InitGameObj(img.gameObject,numPar,numlist[i].ToString(),new Vector3(-210+i*125,0,0),Vector3.one);
			int index=0;
			Image img2=null;
			// Values run from 5 to 14, so there are at most two digits: 12 shows a 1 sprite at x
			// -25 and a 2 sprite at x 16, while 9 shows one centred 9 sprite.
			if(numlist[i]>=10){
				index=numlist[i]/10;
				img2=UguiMaker.newImage("i",img.transform,"pandawaiter_sprite",index.ToString());
				UguiMaker.InitGameObj(img2.gameObject,img.transform,index.ToString(),new Vector3(-25,0,0),new Vector3(1.5f,1.8f,0));
				index=numlist[i]%10;
				img2=UguiMaker.newImage("i",img.transform,"pandawaiter_sprite",index.ToString());
				UguiMaker.InitGameObj(img2.gameObject,img.transform,index.ToString(),new Vector3(16,0,0),new Vector3(1.5f,1.8f,0));
			}else{
				index=numlist[i]%10;
				img2=UguiMaker.newImage("i",img.transform,"pandawaiter_sprite",index.ToString());
				UguiMaker.InitGameObj(img2.gameObject,img.transform,index.ToString(),Vector3.zero,new Vector3(1.5f,1.8f,0));
			}
			
			// Physics.Raycast in Update only hits 3D colliders, so each button needs this box,
			// sized to its rect, to be pickable.
			BoxCollider collider=img.gameObject.AddComponent<BoxCollider>();
			collider.center=Vector3.zero;
			collider.size=img.rectTransform.sizeDelta;
		}
		
		// Slides the button row up from y -470 to -340; Settle reads this same component back with
		// GetComponent to slide the row down.
		PandaBtn pbtn=numPar.gameObject.AddComponent<PandaBtn>();
		pbtn.initPos=new Vector3(0,-470,0);
		pbtn.tarPos=new Vector3(0,-340,0);
		pbtn.CtrlMove();
		yield return new WaitForSeconds(0.5f);
		rRect=UguiMaker.newGameObject("rRect",transform).transform;
		UguiMaker.InitGameObj(rRect.gameObject,transform,"rRect",new Vector3(-880,0,0),Vector3.one);
		string[] rnames=new string[]{"rRect","qmark","cub2"};
		Vector3[] rpos=new Vector3[]{Vector3.zero,new Vector3(-60,0,0),new Vector3(90,0,0)};
		for(int i=0;i<rnames.Length;i++){
			Image img=UguiMaker.newImage("i",rRect,"pandawaiter_sprite",rnames[i]);
			UguiMaker.InitGameObj(img.gameObject,rRect,rnames[i],rpos[i],Vector3.one);
		}
		// Kept so Update can hide the question mark when the right number takes its place.
		qm=rRect.Find("qmark");
		PandaQ pq=qm.gameObject.AddComponent<PandaQ>();
		pq.CtrlScale();
		PandaCub pc1=rRect.gameObject.AddComponent<PandaCub>();
		pc1.initPos=new Vector3(-880,0,0);
		pc1.tarPos=new Vector3(-430,0,0);
		pc1.initScale=Vector3.one;
		pc1.tarScale=Vector3.one;
		pc1.CtrlMove();
		yield return new WaitForSeconds(0.1f);
		// Input opens only after the buttons, qm and rRect all exist, since Update uses each of
		// them.
		canClick=true;
	}
	bool canClick=false;
	int num;
	void Update(){
		if(!canClick){
			return;
		}
		// A new pick is taken only while nothing is held, so a second press before release does
		// not replace the selection.
		if(mSelect==null){
			if(Input.GetMouseButtonDown(0)){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)){
					PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down");
					mSelect=hit.transform;
					mSelect.localScale=Vector3.one*1.2f;
					
				}
			}
		}
		// Scoring happens on release wherever the pointer is, and judges the object hit at press
		// time.
		if(Input.GetMouseButtonUp(0)){
			if(mSelect!=null){
				PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up");
				mSelect.localScale=Vector3.one;
				// On a right pick, input is locked, the button is moved under rRect and glided to
				// x -43 by Move, and the tip clip index is 8 or 9 by the same odd/even draw as the
				// item counts.
				if(mSelect.name==num.ToString()){
					canClick=false;
					qm.gameObject.SetActive(false);
					temp=mSelect;
					temp.SetParent(rRect);
					initPos=temp.localPosition;
					tarPos=new Vector3(-43,0,0);
					CtrlMove();
					PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-"+(Random.Range(101,1001)%2+8).ToString()+ApkInfo.GetTipsLastName());
					CtrlSettle();
					GlobalParam.AddQuesCorrect();
				}else{
					// A wrong pick leaves canClick true so the player can try again; the tip index
					// is 6 or 7.
					_panda.Play_Defeated();
					PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-"+(Random.Range(101,1001)%2+6).ToString()+ApkInfo.GetTipsLastName());
					GlobalParam.AddQuesError();
				}
			}
			// Cleared on every release, even one with no selection, so the next press can pick
			// again.
			mSelect=null;
		}
	}
	void CtrlSettle(){
		StartCoroutine(Settle());
	}
	/// <summary>
	/// Needs TInit to have finished, since it reads the PandaBtn on numPar and the PandaCub on
	/// rRect and moves cPar.
	/// </summary>
	IEnumerator Settle(){
		_panda.Play_Succeed();
		yield return new WaitForSeconds(0.1f);
		PandaBtn pbtn=numPar.GetComponent<PandaBtn>();
		pbtn.initPos=new Vector3(0,-330,0);
		pbtn.tarPos=new Vector3(0,-500,0);
		pbtn.CtrlMove();
		yield return new WaitForSeconds(0.2f);
		PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
		Transform bottomPar=UguiMaker.newGameObject("bottomPar",transform).transform;
		UguiMaker.InitGameObj(bottomPar.gameObject,transform,"bottomPar",new Vector3(900,-350,0),Vector3.one);
		// Lays out one box per counted unit, right to left and 100 apart: for num 6 the boxes sit
		// at x 600, 500, down to 100 inside bottomPar.
		Vector3 pos=new Vector3(600,75,0);
		for(int i=0;i<num;i++){
			Transform box=UguiMaker.newGameObject("",bottomPar).transform;
			UguiMaker.InitGameObj(box.gameObject,bottomPar,"cub",pos,Vector3.one);
			Image img1=UguiMaker.newImage("",box,"pandawaiter_sprite","shadow1");
			UguiMaker.InitGameObj(img1.gameObject,box,"shadow",new Vector3(0,-53,0),new Vector3(0.5f,1,0));
			Image img=UguiMaker.newImage("",box,"pandawaiter_sprite","cub2");
			UguiMaker.InitGameObj(img.gameObject,box,"cub2_"+i.ToString(),Vector3.zero,Vector3.one);
			pos.x-=100;
		}
		// num is always 6, 8, 10 or 12, so one of these branches always sets the row's slide
		// target and -100 is only the starting value.
		float xpos=-100;
		if(num==12){xpos=-50;}
		else if(num==6){xpos=-360;}
		else if(num==8){xpos=-270;}
		else if(num==10){xpos=-160;}
		PandaCub pc=bottomPar.gameObject.AddComponent<PandaCub>();
		pc.initScale=Vector3.one;
		pc.tarScale=Vector3.one;
		pc.initPos=new Vector3(900,-350,0);
		pc.tarPos=new Vector3(xpos,-350,0);
		pc.CtrlSMove();
		PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
		yield return new WaitForSeconds(1);
	
		// On the first round every group slides off-screen and the panda leaves to the right;
		// after 3 seconds the level rebuilds itself.
		if(isFirst){
			isFirst=false;
			yield return new WaitForSeconds(1);
			pc=rRect.GetComponent<PandaCub>();
			pc.initPos=new Vector3(-430,0,0);
			pc.tarPos=new Vector3(-880,0,0);
			pc.initScale=Vector3.one;
			pc.tarScale=Vector3.one;
			pc.CtrlSMove();
			PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
			
			_panda.initPos=new Vector3(0,-380,0);
			_panda.targetPos=new Vector3(930,-380,0);
			_panda.speed=15;
			_panda.CtrlLeave();
			
			pc=bottomPar.GetComponent<PandaCub>();
			pc.initScale=Vector3.one;
			pc.tarScale=Vector3.one;
			pc.initPos=new Vector3(xpos,-350,0);
			pc.tarPos=new Vector3(xpos,-550,0);
			pc.CtrlSMove();
			PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
			pc=cPar.gameObject.AddComponent<PandaCub>();
			pc.initScale=Vector3.one;
			pc.tarScale=Vector3.one;
			pc.initPos=new Vector3(0,-162,0);
			pc.tarPos=new Vector3(0,-550,0);
			pc.CtrlSMove();
			yield return new WaitForSeconds(3);
			// Destroy takes effect at the end of the frame, so childCount stays fixed during the
			// loop and every child, desk included, is removed.
			for(int i=0;i<transform.childCount;i++){
				Destroy(transform.GetChild(i).gameObject);
			}
			// isFirst is now false, so the next Settle takes the else branch.
			Init();
		}else{
			yield return new WaitForSeconds(1);
			// Hands control back to the scene controller, which awards a star and shows the
			// game-over panel.
			PandaWaiterCtrl.gInstanse.CallBackFinish2();
		}
	}
	/// <summary>
	/// Shared by Update and Move: Update sets the moving transform and its endpoints, then starts
	/// Move.
	/// </summary>
	Transform temp;
	Vector3 initPos=new Vector3(0,0,0);
	Vector3 tarPos=new Vector3(0,0,0);
	
	void CtrlMove(){
		StartCoroutine(Move());
	}
	
	IEnumerator Move(){
		yield return new WaitForSeconds(0.1f);
		float p=0;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		// The endpoints are copied at the start, so later writes to initPos and tarPos do not bend
		// a move that is already running.
		Vector3 _init=initPos;
		Vector3 _tar=tarPos;
		
		// Runs about 25 steps of 0.01 seconds; the sine of i times pi/2 eases out, fast at first
		// and slow near the target, and the last assignment snaps exactly to it because i stops
		// short of 1.
		for(float i=0;i<1;i+=0.04f){
			p=Mathf.Sin(Mathf.PI/2*i);
			temp.localPosition=Vector3.Lerp(_init,_tar,p);
			yield return wf;
		}
		temp.localPosition=_tar;
	}
}
