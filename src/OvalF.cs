/*
 * Runs the first stage of the oval activity as a timed script. It builds a background, adds an
 * OvKb under a new kbP object, plays two spoken tips, places two OvalShape pieces initialised with
 * "circle" and "oval", and may show a hint hand. Once EnterFinish enables input, Update lets the
 * player drag a layer-10 piece along x only. On release it tests the piece's screen position
 * against layer 11. A hit parents the piece to the target, counts a correct answer and starts a
 * delayed particle sequence; a miss calls CtrlBack and counts an error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class OvalF : MonoBehaviour {
	private RawImage bg { get; set; }

	private Image hand { get; set; }

	[HideInInspector]
	public OvKb rkb { get; set; }

	/// <summary>
	/// Stays false until EnterFinish is called and goes back to false after a correct drop, so
	/// Update ignores input outside that window.
	/// </summary>
	private bool canClick=false;
	private float wait=0;
	/// <summary>
	/// The piece being dragged; it is null between presses, and Update uses that to tell a new grab
	/// from a continuing drag.
	/// </summary>
	private Transform mSelect { get; set; }
	private Vector3 lastPos = Vector3.zero;
	/// <summary>
	/// Cleared on the first grab, so TInit creates the hint hand only if no drag has started by the
	/// time it gets there.
	/// </summary>
	private bool pushhand = true;
	/// <summary>
	/// Holds the grabbed piece's starting local y, which every drag frame restores so the piece
	/// slides along x only.
	/// </summary>
	private float y = 0;
	/// <summary>
	/// Offset from pointer to piece, taken on the grab frame so the piece keeps its distance from
	/// the cursor instead of jumping onto it.
	/// </summary>
	private Vector3 dir = Vector3.zero;
	public void Init()
	{
		// Only the first call creates the background; later calls reuse it but still start another
		// TInit.
		if (bg == null) {
			bg = UguiMaker.newRawImage ("bg1",this.transform, "oval_texture", "bg1",true);
			UguiMaker.InitGameObj (bg.gameObject, this.transform,"bg1",Vector3.zero,Vector3.one);
			bg.SetNativeSize ();
			bg.raycastTarget = false;
		}

		StartCoroutine (TInit ());
	}

	/// <summary>
	/// Waits 0.1 s, places kbP at (-700,-240) and passes (-400,-240) to OvKb.Init. After 2 s it
	/// plays the first tip, and 3 s later it adds the two pieces 2 s apart.
	/// </summary>
	IEnumerator TInit(){
		yield return new WaitForSeconds (0.1f);
		Transform kbP = UguiMaker.newGameObject ("kbp", this.transform).transform;
		UguiMaker.InitGameObj (kbP.gameObject,this.transform,"kbP", new Vector3(-700,-240,0)
			, Vector3.one);
		GameObject kb = ResManager.GetPrefab ("oval_prefab", "Kbaby");
		UguiMaker.InitGameObj (kb, kbP,"Kbaby", Vector3.zero ,Vector3.zero);
		rkb = kbP.gameObject.AddComponent<OvKb> ();
		Vector3 tar = new Vector3(-400,-240,0);
		rkb.Init (tar);
		yield return new WaitForSeconds (2f);
		OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-3"+ApkInfo.GetTipsLastName(),1f,false);
		// The clip length is read right after playback starts, so TipSpeak runs as long as the
		// spoken tip.
		wait = OvalCtrl.gInstanse.mSound.mComSoundTip.clip.length;
		rkb.TipSpeak (wait);
		yield return new WaitForSeconds (3f);
		List<string> veget = new List<string> ();
		veget.Add ("circle");
		veget.Add ("oval");
		List<Vector3> pos = new List<Vector3> ();
		pos.Add (new Vector3 (20, 600, 0));
		pos.Add (new Vector3 (800, 20, 0));
		for (int i = 0; i < 2; i++) {
			Transform Ov = UguiMaker.newGameObject (veget[i]+"_P", this.transform).transform;
			UguiMaker.InitGameObj (Ov.gameObject,this.transform, veget[i]+"_P",pos[i], Vector3.one);
			OvalShape rs = Ov.gameObject.AddComponent<OvalShape> ();
			rs.Init (veget [i]);
			yield return new WaitForSeconds (2);
		}
		yield return new WaitForSeconds (1f);
		// Registers SetTipSide so the title bar's sound-tip control replays the second tip with
		// the same speaking time.
		TopTitleCtl.instance.mSoundTipData.SetData (SetTipSide);
		OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-4"+ApkInfo.GetTipsLastName(),1f,false);
		wait = OvalCtrl.gInstanse.mSound.mComSoundTip.clip.length;
		rkb.TipSpeak (wait);
		yield return new WaitForSeconds (3f);
		if (pushhand) {
			hand = UguiMaker.newImage ("hand", this.transform, "public", "hand", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (hand.gameObject,this.transform,"hand",new Vector3(350,20,0),Vector3.one);
			OvalHand rh = hand.gameObject.AddComponent<OvalHand> ();
			rh.Init ();
		}
	}

	private void SetTipSide(){
		OvalCtrl.gInstanse.mSound.PlayTipDefaultAb ("game-tips2-4-3-4"+ApkInfo.GetTipsLastName(),1f,false);
		wait = OvalCtrl.gInstanse.mSound.mComSoundTip.clip.length;
		rkb.TipSpeak (wait);
	}

	void Update () {
		if (!canClick)
			return;
		if (Input.GetMouseButton (0)) {
			if(hand != null){
				hand.gameObject.SetActive (false);
				hand = null;
			}
			if (mSelect == null) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// The mask 1 << 10 limits the grab test to colliders on layer 10.
				if (Physics.Raycast (ray, out hit, 1000, 1 << 10)) {
					mSelect = hit.transform;
					Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					mousePos.z = 0;
					Vector3 tp = transform.InverseTransformPoint (mousePos);
					tp.z = 0;
					y = mSelect.localPosition.y;
					// Example: a piece at (100,20) grabbed with the pointer at (80,50) gives dir
					// (20,-30). The piece is then set to pointer plus dir with y forced back to
					// 20, so it stays still on the grab frame.
					SetPos(tp,mSelect.localPosition);
					Vector3 i = tp+dir;
					i.y = y;
					mSelect.localPosition = i;
					pushhand = false;
				}
			} else {
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				mousePos.z = 0;
				// The drag sound plays only when the pointer has moved since the last frame, a
				// previous position exists, and no exclusive sound is already playing.
				if (mousePos - lastPos != Vector3.zero && lastPos!=Vector3.zero && !OvalCtrl.gInstanse.mSound.IsPlayingOnly()) {
					OvalCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("drag", 0.2f,false);
				}
				lastPos = mousePos;
				Vector3 tp = transform.InverseTransformPoint (mousePos);
				tp.z = 0;
				Vector3 i = tp+dir;
				i.y = y;
				mSelect.localPosition = i;
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			if (mSelect != null) {
				// The drop test casts a ray through the piece's own screen position, not the
				// pointer, against layer 11.
				Vector3 pos = Camera.main.WorldToScreenPoint (mSelect.position);
				pos.z = 0;
				Ray ray = Camera.main.ScreenPointToRay (pos);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 1000, 1 << 11)) {
					canClick = false;
					Transform tr = hit.transform;
					mSelect.SetParent (tr);
					mSelect.localPosition = Vector3.zero;
					tr.localPosition = new Vector3 (187, 20, 0);
					CtrlEffect (tr);
					GlobalParam.AddQuesCorrect ();
				}else{
					OvalShape ots = mSelect.GetComponent<OvalShape>();
					ots.CtrlBack ();
					GlobalParam.AddQuesError ();
				}
			}
			// Cleared on every release, hit or miss, so the next press starts a fresh grab.
			mSelect = null;
		}
	}

	private Vector3 SetPos(Vector3 mouse, Vector3 obj){
		dir = obj - mouse;
		return dir;
	}

	public void EnterFinish(){
		canClick = true;
	}

	private void CtrlEffect(Transform _tr){
		Transform effectP  = UguiMaker.newGameObject ("effectP", this.transform).transform;
		// effectP ends up under the target; InitEffect depends on that parent to find the target's
		// Image and the dropped OvalShape.
		UguiMaker.InitGameObj (effectP.gameObject,_tr,"effectP",Vector3.zero,Vector3.one);
		GameObject lizi = ResManager.GetPrefab ("oval_prefab", "lizi1", effectP);
		UguiMaker.InitGameObj (lizi,effectP,"lizi1",Vector3.zero,Vector3.one);
		ParticleSystem[] ps = lizi.GetComponentsInChildren<ParticleSystem> ();
		for (int i = 0; i < ps.Length; i++) {
			// The effect sound plays once for each particle system that was not already playing.
			if (!ps [i].isPlaying) {
				OvalCtrl.gInstanse.mSound.PlayShortDefaultAb ("effect",1f);
				ps[i].Play ();
			}
		}
		StartCoroutine (InitEffect (effectP));
	}

	/// <summary>
	/// After 3 s it greys the first Image under the target to (75,75,75), adds two fan1 effects at
	/// x = -130 and 130 with 0.1 s between them, and 1.5 s later calls CtrlScale on the dropped
	/// piece.
	/// </summary>
	IEnumerator InitEffect(Transform effectP){
		yield return new WaitForSeconds (3);
		Image cirImg = effectP.parent.GetComponentInChildren<Image> ();
		cirImg.color = new Color32 (75, 75, 75, 255);
		Vector3 [] posList = { new Vector3(-130,0,0), new Vector3(130,0,0) };
		for (int i = 0; i < 2; i++) {
			GameObject effect = ResManager.GetPrefab ("oval_prefab", "fan1", effectP);
			UguiMaker.InitGameObj (effect,effectP,"fan1"+i,posList[i],Vector3.one);
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (1.5f);
		OvalShape os = effectP.parent.GetComponentInChildren<OvalShape> ();
		os.CtrlScale ();
	}

	public void CallFinish(){
		OvalCtrl.gInstanse.CallBackFinish1();
	}
}
