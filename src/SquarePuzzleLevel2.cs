/*
 * Runs a 6-by-6 tiling puzzle without a hand demo. Init loads the background and starts TInit,
 * which builds 36 drop cells on layer 11, adds an SPShapeCtrl holding the pieces, moves it in,
 * queues two tips and then enables input and the 30-second hint loop. Update drags a piece found
 * by its layer-10 collider and, on release, snaps it onto the cell under it or returns it.
 * CallBack ends the level once every cell is covered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SquarePuzzleLevel2 : MonoBehaviour {
	#region Vars
	private RawImage bg{get;set;}
	private bool canClick;
	/// <summary>
	/// False at each hint window's start and true after any pickup; PlayTip plays a hint only if it
	/// is still false after 30 s.
	/// </summary>
	private bool tip;
	private Transform shapePar{get;set;}
	private Vector3 wpos = Vector3.zero;
	private RectTransform mSelect{get;set;}
	private Vector3 lastPos = Vector3.zero;

	/// <summary>
	/// Piece-minus-cursor offset captured at pickup and applied every drag frame.
	/// </summary>
	private Vector3 dir = Vector3.zero;
	private Vector3 dtdir = Vector3.zero;
	#endregion

	#region Init
	public void Init(){
		// Built once; repeat calls keep the existing background.
		if(bg==null){
			bg = UguiMaker.newRawImage("bg",transform,"squarepuzzle_texture","bg3",false);
			UguiMaker.InitGameObj(bg.gameObject,transform,"bg3",Vector3.zero,Vector3.one);
			bg.SetNativeSize();
		}

		StartCoroutine(TInit());
	}

	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		GameObject grid = UguiMaker.newGameObject("grid",transform);
		UguiMaker.InitGameObj(grid.gameObject,transform,"grid",new Vector3(-548f,214f,0f),Vector3.one);
		Vector3 boxsize = new Vector3(73f,63f,0f);

		float deltaX = 74f;
		float deltaY = -66f;

		GameObject rt = null;
		BoxCollider bc = null;

		// Cell i_j is at (74i, -66j) from the grid origin, so cell 5_5 is at (370, -330); 73x63
		// boxes leave small gaps between cells.
		for(int i=0;i<6;i++){
			for(int j=0;j<6;j++){
				rt = UguiMaker.newGameObject(string.Empty,grid.transform);
				UguiMaker.InitGameObj(rt,grid.transform,i+"_"+j,new Vector3(i*deltaX,j*deltaY,0f),Vector3.one);
				bc = rt.AddComponent<BoxCollider>();
				bc.center = Vector3.zero;
				bc.size = boxsize;

				RectTransform rtf = rt.GetComponent <RectTransform>();
				rtf.sizeDelta = boxsize;

				// Layer 11 matches drop mask 2048 (1 << 11).
				rt.gameObject.layer = 11;

			}
		}

		shapePar = UguiMaker.newGameObject("shapePar",transform).transform;
		UguiMaker.InitGameObj(shapePar.gameObject,transform,"shapePar",new Vector3(800f,0,0f),Vector3.one);
		SPShapeCtrl spc = shapePar.gameObject.AddComponent<SPShapeCtrl>();
		spc.Init(6,6);


		yield return new WaitForSeconds(0.8f);
		spc.initPos = new Vector3(800,0,0);
		spc.tarPos = Vector3.zero;
		spc.CtrlMove();
		SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter",1f);

		yield return new WaitForSeconds(0.5f);
		// Tip 2 and then tip 1 are played as one list, each at volume 1.
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipListDefaultAb(new System.Collections.Generic.List<string>(){"game-tips1-6-8-2"+ApkInfo.GetTipsLastName(),"game-tips1-6-8-1"+ApkInfo.GetTipsLastName()},new System.Collections.Generic.List<float>(){1f,1f},true);
		canClick = true;

		// Unlike the hand demo flow, the hint loop starts right after input is enabled.
		CtrlTip();
	}
	#endregion

	#region update
	public void Update(){
		if(!canClick){
			return;
		}
		if(Input.GetMouseButton(0)){
			if(mSelect == null){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Transform t = null;
				// Layer 10 (mask 1024) holds piece colliders; their parent is dragged.
				if(Physics.Raycast(ray,out hit,1000f,1024)){
					t = hit.transform;
					mSelect = t.parent.GetComponent<RectTransform>();
					Transform ts = mSelect.parent;
					wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					wpos.z = 0;
					Vector3 cpos = ts.InverseTransformPoint(wpos);
					cpos.z = 0f;
					// Because dir is position minus cursor, cpos+dir keeps the piece in place on
					// pickup.
					dir = CalculatePos(cpos,mSelect);
					mSelect.anchoredPosition3D = cpos+dir;
					mSelect.SetAsLastSibling();
					mSelect.localScale = Vector3.one;
					tip = true;
					SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_down", 1f);
				}
			}else{
				wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				wpos.z = 0;
				// Needs actual movement and a non-zero lastPos, and waits for any drag sound
				// already playing.
				if((wpos-lastPos!=Vector3.zero)&&(lastPos!=Vector3.zero)){
					if(!SquarePuzzleCtrl.gInstanse.mSound.IsPlayingOnly()){
						SquarePuzzleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("drag", 0.2f,false);
					}
					
				}
				lastPos = wpos;
				Vector3 cpos = mSelect.parent.InverseTransformPoint (wpos);
				cpos.z = 0;
				mSelect.anchoredPosition3D = cpos+dir;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			if(mSelect!=null){
				// The drop test uses the piece's position, projected to screen, against the
				// layer-11 cells.
				Vector3 rectW = Camera.main.WorldToScreenPoint(mSelect.position);
				rectW.z = 0;
				Ray ray = Camera.main.ScreenPointToRay(rectW);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit,1000f,2048)){
					//check pos
					RectTransform rt = hit.transform.GetComponent<RectTransform>();
					// Converts the hit cell's world position into shapePar space to snap the
					// piece.
					Vector3 target = shapePar.transform.InverseTransformPoint(rt.position);
					target.z = 0;
					mSelect.anchoredPosition3D = target;
					SPShape ss = mSelect.GetComponent<SPShape>();
					ss.Check();
				}else{
					SPShape ss = mSelect.GetComponent<SPShape>();
					ss.CtrlBack();
				}

			}
			mSelect = null;
			SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_up", 1f);
		}
	}


	Vector3 CalculatePos(Vector3 mousePos,RectTransform rt){
		Vector3 o = Vector3.zero;
		o = rt.anchoredPosition3D - mousePos;
		return o;
	}
	#endregion

	#region tip
	void CtrlTip(){
		tip = false;
		StartCoroutine(PlayTip());
	}

	IEnumerator PlayTip(){
		yield return new WaitForSeconds(30f);
		if(!tip){
			tip = false;
			// Gives 2, 3 or 4; for example 101 % 3 = 2 gives tip 4.
			int val = Random.Range(101,1001)%3 + 2;
			SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+val.ToString()+ApkInfo.GetTipsLastName(),1f);
		}
		CtrlTip();
	}
	#endregion

	#region callback
	/// <summary>
	/// Every cell must have a layer-10 collider behind its screen point; one uncovered cell ends
	/// the scan with no result.
	/// </summary>
	public void CallBack(){
		Transform t = transform.Find("grid");
		BoxCollider[] bcs = t.GetComponentsInChildren<BoxCollider>();
		bool spOk = true;
		for(int i=0;i<bcs.Length;i++){
			Vector3 tmp = Camera.main.WorldToScreenPoint(bcs[i].transform.position);
			tmp.z = 0;
			Ray ray = Camera.main.ScreenPointToRay(tmp);
			RaycastHit hit;
			if(!Physics.Raycast(ray,out hit,1000f,1024)){
				spOk = false;
				break;
			}
		}

		if(spOk){
			canClick = false;
			GlobalParam.AddQuesCorrect();
			StartCoroutine(Shink());
		}
	}

	IEnumerator Shink(){
		// Tip 6 or 7, then 3 s before CallBackFinish2.
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+(Random.Range(101,1001)%2 +6).ToString()+ApkInfo.GetTipsLastName(),1f);
		yield return new WaitForSeconds(3f);
		SquarePuzzleCtrl.gInstanse.CallBackFinish2();
	}
	#endregion
}
