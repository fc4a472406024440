/*
 * Runs a 5-by-5 tiling puzzle. Init loads its background and starts TInit, which lays out 25 drop
 * cells on layer 11, adds an SPShapeCtrl for the pieces, moves it in and plays the intro tip, then
 * enables input and shows a hand demo if no drag has happened yet. Update moves a piece picked
 * through its layer-10 collider and on release either snaps it to the grid cell under it or calls
 * CtrlBack. CallBack checks whether all cells are covered and then finishes the level; hints
 * repeat every 30 seconds without a pickup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SquarePuzzleLevel1_2 : MonoBehaviour {
	#region Vars
	private RawImage bg{get;set;}
	/// <summary>
	/// Becomes true on the first pickup and stays true, which suppresses or hides the hand demo.
	/// </summary>
	private bool isdrag;
	private bool canClick;
	/// <summary>
	/// Reset by CtrlTip and set by any pickup; PlayTip reads it after 30 s to decide whether the
	/// player was idle.
	/// </summary>
	private bool tip;
	private Transform shapePar{get;set;}
	private Vector3 wpos = Vector3.zero;
	private RectTransform mSelect{get;set;}
	private Vector3 lastPos = Vector3.zero;

	private Image hand{get;set;}
	/// <summary>
	/// Piece position minus cursor position at pickup, reused every frame so the grab point stays
	/// under the cursor.
	/// </summary>
	private Vector3 dir = Vector3.zero;
	private Vector3 dtdir = Vector3.zero;
	#endregion

	#region Init
	public void Init(){
		// Only the first call creates the background.
		if(bg==null){
			bg = UguiMaker.newRawImage("bg",transform,"squarepuzzle_texture","bg2",false);
			UguiMaker.InitGameObj(bg.gameObject,transform,"bg2",Vector3.zero,Vector3.one);
			bg.SetNativeSize();
		}

		StartCoroutine(TInit());
	}

	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		GameObject grid = UguiMaker.newGameObject("grid",transform);
		UguiMaker.InitGameObj(grid.gameObject,transform,"grid",new Vector3(-514f,214f,0f),Vector3.one);
		Vector3 boxsize = new Vector3(73f,63f,0f);

		float deltaX = 74f;
		float deltaY = -66f;

		GameObject rt = null;
		BoxCollider bc = null;

		// Cell i_j lands at (74i, -66j) from the grid origin; cell 4_4 is at (296, -264). Boxes
		// are 73x63, so neighbouring cells do not overlap.
		for(int i=0;i<5;i++){
			for(int j=0;j<5;j++){
				rt = UguiMaker.newGameObject(string.Empty,grid.transform);
				UguiMaker.InitGameObj(rt,grid.transform,i+"_"+j,new Vector3(i*deltaX,j*deltaY,0f),Vector3.one);
				bc = rt.AddComponent<BoxCollider>();
				bc.center = Vector3.zero;
				bc.size = boxsize;

				RectTransform rtf = rt.GetComponent <RectTransform>();
				rtf.sizeDelta = boxsize;

				// The drop raycast uses mask 2048, which is layer 11, so these cells are the only
				// drop targets.
				rt.gameObject.layer = 11;

			}
		}

		shapePar = UguiMaker.newGameObject("shapePar",transform).transform;
		UguiMaker.InitGameObj(shapePar.gameObject,transform,"shapePar",new Vector3(800f,0,0f),Vector3.one);
		SPShapeCtrl spc = shapePar.gameObject.AddComponent<SPShapeCtrl>();
		spc.Init(5,5);


		yield return new WaitForSeconds(0.8f);
		spc.initPos = new Vector3(800,0,0);
		spc.tarPos = Vector3.zero;
		spc.CtrlMove();
		SquarePuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter",1f);

		yield return new WaitForSeconds(0.5f);
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-1"+ApkInfo.GetTipsLastName(),1f,true);
		// Before this point Update returns at once.
		canClick = true;

		yield return new WaitForSeconds(1f);

		// Hand demo from cell 1_2 to piece 1, created only when nothing was picked up during the
		// preceding second.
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
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Transform t = null;
				// Mask 1024 selects layer 10; the parent of the hit collider is the dragged piece.
				if(Physics.Raycast(ray,out hit,1000f,1024)){
					t = hit.transform;
					mSelect = t.parent.GetComponent<RectTransform>();
					Transform ts = mSelect.parent;
					wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					wpos.z = 0;
					Vector3 cpos = ts.InverseTransformPoint(wpos);
					cpos.z = 0f;
					// With dir = position - cursor, cpos+dir leaves the piece where it is on this
					// frame.
					dir = CalculatePos(cpos,mSelect);
					mSelect.anchoredPosition3D = cpos+dir;
					// Moving it to the end of the sibling list draws it over the other pieces.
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
				// Drag sound only when the cursor moved and lastPos is not still zero, and never
				// over an already playing one.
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
				// The piece's position is projected to screen and ray-tested against layer 11
				// (mask 2048), so where the piece lands decides the drop.
				Vector3 rectW = Camera.main.WorldToScreenPoint(mSelect.position);
				rectW.z = 0;
				Ray ray = Camera.main.ScreenPointToRay(rectW);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit,1000f,2048)){
					//check pos
					RectTransform rt = hit.transform.GetComponent<RectTransform>();
					// Snap target is the cell's world position expressed in shapePar's local
					// space.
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
			// Cleared on every release, even with no piece selected.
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
			// Values 101 to 1000 give val 2, 3 or 4; for example 700 % 3 = 1 gives tip 3.
			int val = Random.Range(101,1001)%3 + 2;
			SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+val.ToString()+ApkInfo.GetTipsLastName(),1f);
		}
		CtrlTip();
	}
	#endregion

	#region callback
	/// <summary>
	/// Returns early only after finding the first cell whose screen point has no layer-10 collider
	/// behind it; otherwise the level is solved.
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
			// Input stops here so pieces cannot move during the finish sequence.
			canClick = false;
			GlobalParam.AddQuesCorrect();
			StartCoroutine(Shink());
		}
	}

	IEnumerator Shink(){
		// Plays tip 6 or 7, waits 2.1 s in total, then calls CallBackFinish1_2.
		SquarePuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-6-8-"+(Random.Range(101,1001)%2 +6).ToString()+ApkInfo.GetTipsLastName(),1f);
		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(0.1f);
		SquarePuzzleCtrl.gInstanse.CallBackFinish1_2();
	}
	#endregion
}
