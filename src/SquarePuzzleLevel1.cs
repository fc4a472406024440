/*
 * Runs a 4-by-4 tiling puzzle. Init loads the background and starts TInit, which builds 16 drop
 * cells on layer 11, adds an SPShapeCtrl holding the pieces, moves it in and plays the intro tip
 * before enabling input, then shows a hand demo if nothing was dragged yet. Update drags a piece
 * found through its layer-10 collider and, on release, snaps it onto the cell under it or sends it
 * back. CallBack ends the level once every cell is covered, while a 30-second loop plays idle
 * hints.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SquarePuzzleLevel1 : MonoBehaviour {
	#region Vars
	private RawImage bg{get;set;}
	/// <summary>
	/// Set on the first pickup and never cleared; it stops the hand demo from being created and
	/// hides it if already shown.
	/// </summary>
	private bool isdrag;
	private bool canClick;
	/// <summary>
	/// Cleared at the start of each 30-second hint window and set by any pickup, so a hint plays
	/// only after a window with no pickup.
	/// </summary>
	private bool tip;
	private Transform shapePar{get;set;}
	private Vector3 wpos = Vector3.zero;
	private RectTransform mSelect{get;set;}
	private Vector3 lastPos = Vector3.zero;

	private Image hand{get;set;}
	/// <summary>
	/// Offset from the cursor to the piece's anchored position, in the piece's parent space, kept
	/// for the whole drag so the piece never jumps to the cursor.
	/// </summary>
	private Vector3 dir = Vector3.zero;
	private Vector3 dtdir = Vector3.zero;
	#endregion

	#region Init
	public void Init(){
		// The background is made once; a later call reuses it.
		if(bg==null){
			bg = UguiMaker.newRawImage("bg",transform,"squarepuzzle_texture","bg1",false);
			UguiMaker.InitGameObj(bg.gameObject,transform,"bg1",Vector3.zero,Vector3.one);
			bg.SetNativeSize();
		}

		StartCoroutine(TInit());
	}

	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		GameObject grid = UguiMaker.newGameObject("grid",transform);
		UguiMaker.InitGameObj(grid.gameObject,transform,"grid",new Vector3(-500f,156f,0f),Vector3.one);
		Vector3 boxsize = new Vector3(73f,63f,0f);

		float deltaX = 74f;
		float deltaY = -66f;

		GameObject rt = null;
		BoxCollider bc = null;

		// Cell i_j sits at (74i, -66j) from the grid origin, so columns go right and rows go down;
		// cell 3_3 is at (222, -198). The 73x63 boxes leave a 1 by 3 gap between neighbours.
		for(int i=0;i<4;i++){
			for(int j=0;j<4;j++){
				rt = UguiMaker.newGameObject(string.Empty,grid.transform);
				UguiMaker.InitGameObj(rt,grid.transform,i+"_"+j,new Vector3(i*deltaX,j*deltaY,0f),Vector3.one);
				bc = rt.AddComponent<BoxCollider>();
				bc.center = Vector3.zero;
				bc.size = boxsize;

				RectTransform rtf = rt.GetComponent <RectTransform>();
				rtf.sizeDelta = boxsize;

				// Layer 11 is what the drop raycast mask 2048 (1 << 11) tests, so only these cells
				// can receive a piece.
				rt.gameObject.layer = 11;

			}
		}

		shapePar = UguiMaker.newGameObject("shapePar",transform).transform;
		UguiMaker.InitGameObj(shapePar.gameObject,transform,"shapePar",new Vector3(800f,0,0f),Vector3.one);
		SPShapeCtrl spc = shapePar.gameObject.AddComponent<SPShapeCtrl>();
		spc.Init(4,4);


		yield return new WaitForSeconds(0.8f);
		spc.initPos = new Vector3(800,0,0);
		spc.tarPos = Vector3.zero;
		spc.CtrlMove();
		SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter",1f);

		yield return new WaitForSeconds(0.5f);
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-1"+ApkInfo.GetTipsLastName(),1f,true);
		// Update ignores all input until this point.
		canClick = true;

		yield return new WaitForSeconds(1f);

		// The hand demo runs from cell 1_2 to piece 1, and only if no piece was picked up in the
		// second since input was enabled.
		if(!isdrag){
			hand = UguiMaker.newImage ("hand", transform, "squarepuzzle_sprite", "hand", false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);

			SPHand spHand = hand.gameObject.AddComponent<SPHand>();
			Transform from = grid.transform.Find("1_2");
			Transform to = shapePar.Find("1");

			spHand.Init(hand,from,to);
		}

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
				// Mask 1024 is layer 10; the hit collider's parent is taken as the piece to drag.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Transform t = null;
				if(Physics.Raycast(ray,out hit,1000f,1024)){
					t = hit.transform;
					mSelect = t.parent.GetComponent<RectTransform>();
					Transform ts = mSelect.parent;
					wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					wpos.z = 0;
					Vector3 cpos = ts.InverseTransformPoint(wpos);
					cpos.z = 0f;
					// Since dir is position minus cursor, cpos+dir equals the current position, so
					// the piece stays put now and later follows the cursor's movement.
					dir = CalculatePos(cpos,mSelect);
					mSelect.anchoredPosition3D = cpos+dir;
					// Drawn last among its siblings so it stays above the other pieces while
					// dragged.
					mSelect.SetAsLastSibling();
					mSelect.localScale = Vector3.one;
					if(!isdrag){
						isdrag = true;
						if(hand!=null&&hand.gameObject.activeSelf){
							hand.gameObject.SetActive(false);
						}

					}
					tip = true;
					SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb ("button_down", 1f);
				}
			}else{
				wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				wpos.z = 0;
				// The drag sound needs a moved cursor and a non-zero lastPos, which skips the
				// first frame ever; IsPlayingOnly keeps it from restarting while it plays.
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
				// On release the piece's own position, not the cursor, is projected and tested
				// against the cells.
				Vector3 rectW = Camera.main.WorldToScreenPoint(mSelect.position);
				rectW.z = 0;
				Ray ray = Camera.main.ScreenPointToRay(rectW);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit,1000f,2048)){
					//check pos
					RectTransform rt = hit.transform.GetComponent<RectTransform>();
					// The cell's world position, turned into shapePar's local space, becomes the
					// piece's anchored position.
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
			// Random.Range(101,1001) yields 101 to 1000, so val is 2, 3 or 4; for example 500 % 3
			// = 2 gives tip 4.
			int val = Random.Range(101,1001)%3 + 2;
			SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+val.ToString()+ApkInfo.GetTipsLastName(),1f);
		}
		CtrlTip();
	}
	#endregion

	#region callback
	/// <summary>
	/// Success needs a layer-10 collider behind every cell's screen position; the first uncovered
	/// cell stops the scan.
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
		// Tip 6 or 7 (value % 2 + 6), then after 2 s control returns through CallBackFinish1.
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+(Random.Range(101,1001)%2 +6).ToString()+ApkInfo.GetTipsLastName(),1f);
		yield return new WaitForSeconds(2f);
		SquarePuzzleCtrl.gInstanse.CallBackFinish1();
	}
	#endregion
}
