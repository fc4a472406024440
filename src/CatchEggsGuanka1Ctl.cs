/*
 * Runs the first level of an egg-dragging game. Init builds the scene and hides one egg in the
 * hen's front row at random, Begin slides the basket in and turns on input, and Update lets the
 * player drag an egg and drop it. An egg dropped on the hen is recorded in mEggsSelect and settles
 * in front of her; an egg dropped anywhere else falls into the basket. Pressing OK checks whether
 * exactly one egg was placed: success plays a hatching scene and moves on to the next scene, while
 * failure returns the eggs to the basket. The updata and can_click_ok flags block input while
 * animations play, and Init must run before Begin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class CatchEggsGuanka1Ctl : MonoBehaviour {

	private RawImage mBg;
	private SkeletonGraphic mBiddy;
	private SkeletonGraphic mChook;
	private RectTransform mEggsParent0;
	private RectTransform mEggsParent1;
	/// <summary>
	/// Egg being dragged, or null when nothing is held; it is cleared on release.
	/// </summary>
	private Transform mSelectEgg;
	private CatchEggsGuanka1Lanzi mLanzi;
	public Image mOK;
	private ParticleSystem mFxStar;
	/// <summary>
	/// Position and angle of the front-row slot hidden by Init, with the angle normalised by
	/// Common.Parse180.
	/// </summary>
	private Vector3 empty_pos = Vector3.zero;
	private Vector3 empty_angle = Vector3.zero;
	/// <summary>
	/// Eggs dropped on the hen since the last check; OK counts as correct only when this holds
	/// exactly one.
	/// </summary>
	private List<Transform> mEggsSelect = new List<Transform>();
	/// <summary>
	/// Offset from the pointer to the egg at grab time, so the egg keeps its grab point instead of
	/// jumping to the pointer.
	/// </summary>
	private Vector3 temp_select = Vector3.zero;
	private AudioSource mAudioHen;

	void Start () {
		
	}

	// Update is called once per frame
	private bool updata = false;
	void Update () {
		if (!updata) {
			return;
		}
		// The press branch is tested first, so on the press frame GetMouseButton does not also
		// move the egg.
		if (Input.GetMouseButtonDown (0)) {
			mSelectEgg = null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll (ray, 100f);
			foreach (RaycastHit thisHit in hits) {
				// Only colliders whose parent is named "space" can be grabbed, so eggs already
				// lifted out of that parent are skipped.
				if (!thisHit.collider.gameObject.transform.parent.name.Equals ("space")) {
					continue;
				}
				// When several grabbable eggs overlap under the pointer, the one with the smallest
				// local y wins.
				if (null == mSelectEgg) {
					mSelectEgg = thisHit.collider.gameObject.transform;
				} else if(thisHit.collider.gameObject.transform.localPosition.y<mSelectEgg.localPosition.y) {
					mSelectEgg = thisHit.collider.gameObject.transform;
				}
			}
			if (null != mSelectEgg) {
				CatchEggsCtl.instance.mSound.PlayShort ("select0", 1f);
				// Reparenting to this object and moving the egg to the last sibling draws it above
				// every other child while it is dragged.
				mSelectEgg.SetParent (transform);
				mSelectEgg.SetAsLastSibling ();
				mSelectEgg.GetComponent<BoxCollider> ().enabled = false;
				// Example: egg at (100,50) and pointer at (90,40) give an offset of (10,10), which
				// is re-added every frame while dragging.
				temp_select = mSelectEgg.localPosition - Common.getMouseLocalPos (transform);
			}
		}
		else if (null != mSelectEgg && Input.GetMouseButton (0)) {
			mSelectEgg.localPosition = Common.getMouseLocalPos (transform) + temp_select;
		}
		else if (null != mSelectEgg && Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll (ray, 100f);
			bool hitBiddy = false;
			foreach (RaycastHit thisHit in hits) {
				// The hen's BoxCollider is added in Init to the object named "mBiddy", so a
				// release anywhere over her body counts.
				if (thisHit.collider.gameObject.name.Equals ("mBiddy")) {
					hitBiddy = true;
				}
			}
			// Only eggs dropped on the hen are recorded; a dropped egg is not recorded and goes to
			// the basket.
			if (hitBiddy) {
				mEggsSelect.Add (mSelectEgg);
				StartCoroutine (TPushDownEgg(mSelectEgg));
			} else {
				CatchEggsCtl.instance.mSound.PlayShortDefaultAb ("掉下来", 1f);
				StartCoroutine (TFallEgg(mSelectEgg));
			}
			mSelectEgg = null;
		}
	}


	public void Init()
	{
		// The scene objects are built only on the first Init; later calls reuse them because mBg
		// is already set.
		if (null == mBg) {
			//背景
			mBg = UguiMaker.newRawImage ("mBg", transform, "catcheggs_texture", "bg1");
			mBg.rectTransform.sizeDelta = new Vector2(1734f,960f);
			mEggsParent0 = ResManager.GetPrefab ("catcheggs_prefab", "mEggsParent0").GetComponent<RectTransform> ();
			UguiMaker.InitGameObj (mEggsParent0.gameObject, transform, "mEggsParent0");
			//biddy母鸡
			mBiddy = ResManager.GetPrefab ("catcheggs_prefab", "biddy0").GetComponent<SkeletonGraphic> ();
			UguiMaker.InitGameObj (mBiddy.gameObject, transform, "mBiddy",new Vector3(-55f,-171f,0f),new Vector3(-1f, 1f, 1f));
			//母鸡面前潘子
			mEggsParent1 = ResManager.GetPrefab ("catcheggs_prefab", "mEggsParent1").GetComponent<RectTransform> ();
			UguiMaker.InitGameObj (mEggsParent1.gameObject, transform, "mEggsParent1");
		}
		// The basket is parked far off screen at x=9999 until TBegin slides it in.
		mLanzi = ResManager.GetPrefab ("catcheggs_prefab", "mLanzi").GetComponent<CatchEggsGuanka1Lanzi> ();
		UguiMaker.InitGameObj (mLanzi.gameObject, transform, "mLanzi",new Vector3(9999,0,0));
		updata = false;

		//母鸡碰撞
		BoxCollider mBoxCollider = mBiddy.gameObject.AddComponent<BoxCollider> ();
		mBoxCollider.center = new Vector3 (-13.74f, 269.9f, 0f);
		mBoxCollider.size=new Vector3 (600f, 572.16f, 1f);

		// Random.Range with ints excludes the maximum, so the result is 0..999 and %5 gives 0..4;
		// for example 737 picks child 2. mEggsParent1 needs at least five children.
		int empty_index=Random.Range(0,1000)%5;
		Transform empty0 = mEggsParent1.GetChild (empty_index);
		Debug.Log ("empty_index = "+empty_index);

		empty_pos = empty0.localPosition;
		empty_angle = Common.Parse180(empty0.localEulerAngles);
		// The hidden slot is the gap in the hen's row that the player is meant to fill.
		empty0.gameObject.SetActive (false);
	}

	public void Begin()
	{
		StartCoroutine ("TBegin");

		// A looping hen sound is attached to the hen and starts as soon as Begin is called.
		mAudioHen = mBiddy.gameObject.AddComponent<AudioSource> ();
		mAudioHen.clip = ResManager.GetClip ("catcheggs_sound", "母鸡0");
		mAudioHen.loop = true;
		mAudioHen.volume = 0.5f;
		mAudioHen.Play ();
	}
	IEnumerator TBegin()
	{
		CatchEggsCtl.instance.mSound.PlayShort ("素材出现通用音效", 1f);
		// Twenty-five steps of 0.04 with sine easing slide the basket from x=978 to x=382, fast at
		// first and slowing at the end.
		for (float t = 0f; t < 1f; t += 0.04f) {
			mLanzi.transform.localPosition = Vector3.Lerp (new Vector3 (978f, -396.94f, 0f), new Vector3 (382f, -396.94f, 0f),Mathf.Sin(Mathf.PI*0.5f*t));
			yield return new WaitForSeconds (0.010f);
		}
		// Snaps to the exact end point, because the loop stops before t reaches 1.
		mLanzi.transform.localPosition = new Vector3 (382f, -396.94f, 0f);
		updata = true;

		ShowOKBtn (true);
		mEggsSelect.Clear ();

		CatchEggsCtl.instance.mSound.PlayTipDefaultAb ("tip关卡1规则0"+ApkInfo.GetTipsLastName(), 1f, true);
	}

	IEnumerator TPushDownEgg(Transform egg)
	{
		// The resting height rises with distance from the center: x=0 gives -120, and |x|=252
		// gives -64.
		float tempY = Mathf.Abs(egg.localPosition.x)/252f*56f-120f;
		float speedUp = 0f;
		float a = 2f;
		// Speed grows by 2 each step toward the target. The loop stops once the speed is larger
		// than the distance left. Example: from y=0 to -120, after ten steps y=-110 and the speed
		// is 20, so the egg snaps to -120.
		while (Mathf.Abs(speedUp) <= Mathf.Abs (egg.transform.localPosition.y - tempY)) {
			if (egg.transform.localPosition.y > tempY) {
				speedUp -= a;
				egg.transform.localPosition += new Vector3 (0f, speedUp, 0f);
			} else {
				speedUp += a;
				egg.transform.localPosition += new Vector3 (0f, speedUp, 0f);
			}
			yield return new WaitForSeconds (0.01f);
		}
		egg.transform.localPosition = new Vector3 (egg.transform.localPosition.x, tempY, 0f);
		CatchEggsCtl.instance.mSound.PlayShort ("音效0", 1f);
		for (float t = 0f; t < 1f; t += 0.05f) {
			// The egg then leans 75 degrees and sinks a little, so it appears to settle into
			// place.
			egg.transform.localEulerAngles = Vector3.Lerp (Vector3.zero,new Vector3(0f,0f,75f),Mathf.Sin(Mathf.PI*0.5f*t));
			egg.transform.localPosition = Vector3.Lerp (new Vector3 (egg.transform.localPosition.x, tempY, 0f), new Vector3 (egg.transform.localPosition.x - 2f, tempY-10f, 0f),Mathf.Sin(Mathf.PI*0.5f*t));
			yield return new WaitForSeconds (0.01f);
		}
	}
	IEnumerator TFallEgg(Transform egg)
	{
		float tempY = Mathf.Abs(egg.localPosition.x)/252f*56f-120f;
		float speedUp = 0f;
		float a = 2f;
		// The egg accelerates downward until it is 75 units below the bottom edge, then it is
		// handed to the basket.
		while (egg.transform.localPosition.y >= Common.gHeight*-0.5f - 75f) {
			speedUp -= a;
			egg.transform.localPosition += new Vector3 (0f, speedUp, 0f);
			yield return new WaitForSeconds (0.01f);
		}
		mLanzi.PushInEgg (egg);
	}

	public void ShowOKBtn(bool isShow)
	{
		// The button is created and its handlers are wired only once; later calls reset it to the
		// up sprite and slide it in or out.
		if (null == mOK) {
			mOK = UguiMaker.newImage ("mOK", transform, "catcheggs_sprite", "btn_ok_up",true, LoadResourcesEnum.Ab);
			EventTriggerListener.Get (mOK.gameObject).onDown = OnClkDown;
			EventTriggerListener.Get (mOK.gameObject).onUp = OnClkUp;
		}
		mOK.sprite = ResManager.GetSprite ("catcheggs_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
		StartCoroutine (TShowOKBtn (isShow));
	}
	/// <summary>
	/// Set when the button slides in, cleared as soon as a release is handled, and restored only on
	/// failure.
	/// </summary>
	private bool can_click_ok = false;
	public void OnClkDown(GameObject go)
	{
		if (!can_click_ok) {
			return;
		}
		mOK.sprite = ResManager.GetSprite ("catcheggs_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
		CatchEggsCtl.instance.mSound.PlayShort ("button_down", 1f);
	}
	public void OnClkUp(GameObject go)
	{
		if (!can_click_ok) {
			return;
		}
		CatchEggsCtl.instance.mSound.PlayShort ("button_up", 1f);
		mOK.sprite = ResManager.GetSprite ("catcheggs_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
		StartCoroutine ("TOnClkUp");
	}

	/// <summary>
	/// Input is turned off first so no egg can be dragged while the result plays.
	/// </summary>
	IEnumerator TOnClkUp()
	{
		can_click_ok = false;
		updata = false;
		// Zero eggs or more than one egg both take the failure branch.
		if (mEggsSelect.Count == 1) {
			GlobalParam.AddQuesCorrect ();
			TopTitleCtl.instance.AddStar ();
			mBiddy.AnimationState.SetAnimation (0, "Succeed", false);
			mBiddy.AnimationState.AddAnimation (0, "Idle", true, 0f);
			mAudioHen.clip = ResManager.GetClip ("catcheggs_sound", "母鸡1");
			mAudioHen.loop = false;
			mAudioHen.Play ();
			if (null == mFxStar) {
				mFxStar = ResManager.GetPrefab ("effect_star0", "effect_star1").GetComponent<ParticleSystem> ();
				UguiMaker.InitGameObj (mFxStar.gameObject, mOK.transform, "mFxStar");
			}
			mFxStar.Play ();
			CatchEggsCtl.instance.mSound.PlayShort ("正确按钮喷发星星", 1f);
			CatchEggsCtl.instance.mSound.PlayTipDefaultAb ("tip鸡窝里有9个鸡蛋拖进一个是10"+ApkInfo.GetTipsLastName(), 1f,false);
			// Every Image child of both egg rows is collected with its start position and a random
			// jump height: 50..119 for the back row and 80..119 for the front row.
			List<Image> eggs = new List<Image> ();
			List<Vector3> poss0 = new List<Vector3> ();
			List<Vector3> poss1 = new List<Vector3> ();
			Vector3 pos0 = mEggsSelect [0].localPosition;
			foreach (Transform trans in mEggsParent0) {
				Image img = trans.gameObject.GetComponent<Image> ();
				if (null != img) {
					eggs.Add (img);
					poss0.Add (img.rectTransform.anchoredPosition3D);
					poss1.Add(new Vector3 (0f,Random.Range(50,120),0f));
				}
			}
			foreach (Transform trans in mEggsParent1) {
				Image img = trans.gameObject.GetComponent<Image> ();
				if (null != img) {
					eggs.Add (img);
					poss0.Add (img.rectTransform.anchoredPosition3D);
					poss1.Add(new Vector3 (0f,Random.Range(80,120),0f));
				}
			}
			yield return new WaitForSeconds (1f);
			bool is_wait = false;
			// About 29 steps of sin(pi*t) lift each egg and bring it back down, with a single 0.1
			// s pause just past the top.
			for (float t = 0f; t < 1f; t += 0.035f) {
				for (int i = 0; i < eggs.Count; i++) {
					eggs [i].rectTransform.anchoredPosition3D = new Vector3 (poss0[i].x, poss0[i].y +poss1[i].y* Mathf.Sin(Mathf.PI*t), 0f);;
				}
				if (!is_wait && t > 0.48f) {
					is_wait = true;
					yield return new WaitForSeconds (0.1f);
				}
				yield return new WaitForSeconds (0.01f);
			}
			yield return new WaitForSeconds (2f);
			is_wait = false;
			for (float t = 0f; t < 1f; t += 0.035f) {
				// The placed egg then hops alone, up to 120 units.
				mEggsSelect [0].localPosition = new Vector3 (pos0.x, pos0.y +120f* Mathf.Sin(Mathf.PI*t), 0f);
				if (!is_wait && t > 0.48f) {
					is_wait = true;
					yield return new WaitForSeconds (0.1f);
				}
				yield return new WaitForSeconds (0.01f);
			}
			if (ApkInfo.IsChinese ()) {
				yield return new WaitForSeconds (3.5f);
			} else {
				yield return new WaitForSeconds (4.5f);
			}
			// The button slides out; can_click_ok stays false, so it stays inert from here on.
			ShowOKBtn (false);

			CatchEggsCtl.instance.mSound.PlayTipDefaultAb ("tip一只小鸡孵出来了又走了0"+ApkInfo.GetTipsLastName(), 1f,false);

			// The chick appears 50 units below the placed egg. When its Run animation starts,
			// StartEndDelegate launches TRunChook.
			mChook = UguiMaker.InitGameObj (ResManager.GetPrefab ("catcheggs_prefab", "chook",transform), transform, "chook",mEggsSelect[0].transform.localPosition+new Vector3(0f,-50f,0f)).GetComponent<SkeletonGraphic>();
			mChook.AnimationState.SetAnimation (0, "Squat", false);
			mChook.AnimationState.AddAnimation (0, "Run", true,0f).Start += StartEndDelegate;
			Image shadow = UguiMaker.newImage ("shadow", mChook.transform, "public", "shadow", false, LoadResourcesEnum.Ab);;
			shadow.rectTransform.anchoredPosition = new Vector2 (5.4f, -0.38f);
			shadow.color = new Color (0.7f,0.7f,0.7f,0.2f);
			shadow.rectTransform.sizeDelta = new Vector2 (70f, 10f);

			// Three shell pieces, offset from the egg and rotated to match it, replace the egg,
			// which is then hidden.
			GameObject egg_parent = UguiMaker.newGameObject ("egg_parent", transform);
			egg_parent.transform.localPosition = mEggsSelect [0].localPosition+new Vector3(27.079998f,-23.259995f,0f);
			egg_parent.transform.localEulerAngles = mEggsSelect [0].localEulerAngles;
			Image[] egg_imgs = new Image[3];
			Vector3[] egg_poss = {new Vector3(0f,0f,0f),new Vector3(-25.8f,58.4f,0f),new Vector3(18.9f,59.4f,0f)};
			Vector3[] egg_angles = {new Vector3(0f,0f,0f),new Vector3(0f,0f,0f),new Vector3(0f,0f,0f)};
			string[] sprite_names = {"guanka1_egg0","guanka1_egg2","guanka1_egg3"};
			for (int i = 0; i < 3; i++) {
				Image img = UguiMaker.newImage (i.ToString(), egg_parent.transform, "catcheggs_sprite", sprite_names[i],false,LoadResourcesEnum.Ab);
				egg_imgs [i] = img;
				img.transform.localEulerAngles = egg_angles [i];
				img.transform.localPosition = egg_poss [i];
			}
			mEggsSelect [0].gameObject.SetActive (false);

			Vector3[] egg_poss1 = {new Vector3(12.8f,-47f,0f),new Vector3(-46.5f,90.7f,0f),new Vector3(-46.9f,142.6f,0f)};
			Vector3[] egg_angles1 = {Common.Parse180(new Vector3(0f,0f,303.09f)),new Vector3(0f,0f,42f),new Vector3(0f,0f,138.47f)};
			CatchEggsCtl.instance.mSound.PlayShortDefaultAb ("ef鸡蛋破解开", 1f);
			// The pieces spread apart over 20 steps and then fade out.
			for (float t = 0f; t < 1f; t += 0.05f) {
				for (int i = 0; i < egg_imgs.Length; i++) {
					egg_imgs [i].transform.localPosition = Vector3.Lerp (egg_poss [i], egg_poss1 [i],t);
					egg_imgs [i].transform.localEulerAngles = Vector3.Lerp (egg_angles [i], egg_angles1 [i],t);
				}
				yield return new WaitForSeconds (0.01f);
			}
			// The loop runs t past 1, and because Color.Lerp clamps t, the alpha ends at exactly
			// 0.
			for (float t = 0f; t < 1.1f; t += 0.05f) {
				for (int i = 0; i < egg_imgs.Length; i++) {
					egg_imgs [i].color = Color.Lerp (new Color(1f,1f,1f,1f),new Color(1f,1f,1f,0f),t);
				}
				yield return new WaitForSeconds (0.01f);
			}
		} else {
			mBiddy.AnimationState.SetAnimation (0, "Defeated", false);
			mBiddy.AnimationState.AddAnimation (0, "Idle_random", true, 0f);
			GlobalParam.AddQuesError ();
			CatchEggsCtl.instance.mSound.PlayShort ("按钮点击错误", 1f);
			CatchEggsCtl.instance.mSound.PlayTipDefaultAb ("tip不对哦仔细想想"+ApkInfo.GetTipsLastName(), 1f,false);
			// The eggs are copied before mEggsSelect is cleared, so the basket receives them while
			// the record starts empty.
			List<Transform> list = new List<Transform> ();
			for (int i = 0; i < mEggsSelect.Count; i++) {
				list.Add (mEggsSelect [i]);
			}
			mEggsSelect.Clear ();
			mLanzi.PushInEgg1 (list);
			yield return new WaitForSeconds (0.5f);
			// After 0.5 s the button and dragging are both turned back on for another try.
			can_click_ok = true;
			updata = true;
		}
	}
	IEnumerator TShowOKBtn(bool isShow)
	{
		// pos0 is 100 units below the bottom edge and pos1 is the on-screen spot.
		Vector3 pos0 = new Vector3 (-457f, Common.gHeight * -0.5f-100f,0f);
		Vector3 pos1 = new Vector3 (-457f, -330f,0f);
		if (isShow) {
			CatchEggsCtl.instance.mSound.PlayShort ("素材出现通用音效", 1f);
			can_click_ok = true;
			for (float t = 0f; t < 1f; t += 0.08f) {
				mOK.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0, pos1,Mathf.Sin(Mathf.PI*0.5f*t));
				yield return new WaitForSeconds (0.01f);
			}
			mOK.rectTransform.anchoredPosition3D = pos1;
		} else {
			CatchEggsCtl.instance.mSound.PlayShort ("素材出去通用", 1f);
			for (float t = 0f; t < 1f; t += 0.08f) {
				// Adding pi/2 turns the sine into a cosine that falls from 1 to 0, so the button
				// moves from pos1 back to pos0.
				mOK.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0, pos1,Mathf.Sin(Mathf.PI*0.5f*t+Mathf.PI*0.5f));
				yield return new WaitForSeconds (0.01f);
			}
			mOK.rectTransform.anchoredPosition3D = pos0;
		}
	}

	/// <summary>
	/// This handler is attached only to the first Run entry; the later SetAnimation in TRunChook
	/// makes a new entry without it, so the run starts once.
	/// </summary>
	public void StartEndDelegate(Spine.AnimationState state, int trackIndex)
	{
		Debug.Log ("Run chook");
		StartCoroutine ("TRunChook");
	}
	IEnumerator TRunChook()
	{
		AudioSource audio = mChook.gameObject.AddComponent<AudioSource> ();
		audio.clip = ResManager.GetClip ("catcheggs_sound", "ef鸡叫");
		audio.loop = true;
		audio.Play ();
		// The chick runs left 5 units per step until x passes -301, then starts flying.
		while (mChook.transform.localPosition.x > -301f) {
			mChook.transform.localPosition += new Vector3 (-5f, 0f, 0f);
			yield return new WaitForSeconds (0.01f);
		}
		mChook.AnimationState.SetAnimation (0, "Fly", true);
		mChook.transform.Find ("shadow").gameObject.SetActive (false);
		Vector3 pos0 = mChook.transform.localPosition;
		// It lands 200 units left and 100 units lower, and 100*sin(pi*t) adds an arc over about 50
		// steps; the shadow is hidden while it is in the air.
		Vector3 pos1 = pos0 + new Vector3 (-200f, -100f, 0f);
		for (float t = 0f; t < 1f; t += 0.02f) {
			mChook.transform.localPosition = Vector3.Lerp (pos0, pos1, t) + new Vector3 (0f, 100f * Mathf.Sin (Mathf.PI * t), 0f);
			yield return new WaitForSeconds (0.01f);
		}
		mChook.transform.Find ("shadow").gameObject.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		mChook.AnimationState.SetAnimation (0, "Run", true);
		// The chick runs until it is 100 units past the left edge, then the loop sound stops.
		while (mChook.transform.localPosition.x > Common.gWidth * -0.5f - 100f) {
			mChook.transform.localPosition += new Vector3 (-5f, 0f, 0f);
			yield return new WaitForSeconds (0.01f);
		}
		audio.Stop ();
		yield return new WaitForSeconds (2f);
		// Two seconds later the game moves to the next scene and a star is added.
		CatchEggsCtl.instance.GotoScene ("guanka2");
		TopTitleCtl.instance.AddStar ();
	}


}
