/*
 * Runs a pick-the-right-item round: a conveyor line slides four pictured items into view, the
 * player taps one, a claw fetches it and drops it into a box, and the pick is scored against a
 * list of ids. A tap on a KnowTheTriangleGuanka3Option turns off every option's clicks and passes
 * the option to KnowTheTriangleGuanka3Hand. The hand's animation ends by calling FallDown on the
 * controller reached through KnowTheTriangleCtl.Get().mGuanka3. FallDown either advances
 * m_progress and starts the next round with TBegin (ending the game after three correct picks) or
 * flies the item back with ResetPos and turns clicks back on. The hand and the options share the
 * controller's transform as parent while the claw moves, because it compares their localPosition
 * values directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class KnowTheTriangleGuanka3 : MonoBehaviour {

	KnowTheTriangleGuanka3Hand mHand;
	Transform mBox;
	/// <summary>
	/// Shuffled once at progress 0 and then read at index m_progress, so only three of these four
	/// ids are ever shown.
	/// </summary>
	List<string> m_correct_list=new List<string>(){"thing4","thing6","thing9","thing11"};
	/// <summary>
	/// Reshuffled every round; indices 1 to 3 become that round's three wrong items.
	/// </summary>
	List<string> m_error_list=new List<string>(){"thing2","thing3","thing5","thing7","thing10","thing12","thing13","thing14"};
	/// <summary>
	/// Holds only the current round's four options; cleared after a correct pick, just before the
	/// next TBegin.
	/// </summary>
	List<KnowTheTriangleGuanka3Option> mOptions=new List<KnowTheTriangleGuanka3Option> ();
	AudioSource mAudioChuansong;
	/// <summary>
	/// Counts correct picks; it also sets how far the bottom line has slid, 1423 units per round.
	/// </summary>
	int m_progress = 0;
	Image mImgBottomline;
	void Start () {
		UguiMaker.newRawImage ("mBg", transform, "knowthetriangle_texture", "bg3-0", true);
		Image top0=UguiMaker.newImage("topline0",transform,"public","white",true,LoadResourcesEnum.Ab);
		Image top1=UguiMaker.newImage("topline1",transform,"public","white",true,LoadResourcesEnum.Ab);
		top0.rectTransform.sizeDelta=new Vector2(1423,15);
		top1.rectTransform.sizeDelta=new Vector2(1423,5);
		top0.rectTransform.anchoredPosition=new Vector2(0,372);
		top1.rectTransform.anchoredPosition=new Vector2(0,362);
		top0.color=new Color32(85,187,235,255);
		top1.color=new Color32(36,118,166,255);
		mBox = UguiMaker.newGameObject ("box", transform).transform;
		mBox.localPosition = new Vector3 (0, -166);
		// box1 is child 0 and box0 child 1, which TFallDown relies on when inserting a dropped
		// item between them.
		UguiMaker.newImage ("box1", mBox, "knowthetriangle_sprite", "box1", true, LoadResourcesEnum.Ab);
		UguiMaker.newImage ("box0", mBox, "knowthetriangle_sprite", "box0", true, LoadResourcesEnum.Ab).transform.localPosition=new Vector3(0,-10,0);
		// The claw root hangs 2 units below topline0, so it moves along the top rail.
		mHand=UguiMaker.newGameObject ("mHandRoot", transform, top0.transform.localPosition+new Vector3(0,-2,0), Vector3.one).AddComponent<KnowTheTriangleGuanka3Hand> ();
		mAudioChuansong = gameObject.AddComponent<AudioSource> ();
		mAudioChuansong.clip=ResManager.GetClip ("knowthetriangle_sound", "传送带2");
		mAudioChuansong.loop=true;
		mAudioChuansong.volume=0.5f;
		this.StartCoroutine (TBegin ());
	}
	public void Clk(KnowTheTriangleGuanka3Option option){
		for (int i = 0; i < mOptions.Count; i++) {
			// Blocks every further tap until FallDown re-enables clicks or the next round starts.
			mOptions [i].SetCanClk (false);
		}
		mHand.CatchOption (option);
	}
	public void FallDown(KnowTheTriangleGuanka3Option option){
		StartCoroutine (TFallDown (option));
	}
	IEnumerator TFallDown(KnowTheTriangleGuanka3Option option)
	{
		option.transform.SetParent (mBox.transform);
		// Index 1 places the item after box1 and before box0, so box0 draws over it.
		option.transform.SetSiblingIndex (1);
		Vector3 speed = Vector3.zero;
		// Speed grows by 0.5 per frame and a step is taken only while y exceeds the current speed,
		// so the item stops with y between 0 and that speed, never below the box origin.
		while (option.transform.localPosition.y>speed.y) {
			option.transform.localPosition -= speed;
			yield return new WaitForEndOfFrame ();
			speed.y += 0.5f;
		}
		yield return new WaitForSeconds (0.2f);
		if (m_correct_list.Contains (option.m_id)) {
			GlobalParam.AddQuesCorrect ();
			KnowTheTriangleCtl.Get ().mSound.PlayShort ("消除小星星",1);
			KnowTheTriangleCtl.Get ().mSound.PlayTipDefaultAb ("你太棒啦",1,false);
			UguiMaker.InitGameObj (ResManager.GetPrefab ("effect_star0", "effect_star3"), option.transform, "effect_star3", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>().Play();
			m_progress++;
			// A third correct pick ends the game, so this branch runs when m_progress has just
			// become 1 or 2.
			if (3 > m_progress) {
				for (int i = 0; i < mOptions.Count; i++) {
					if (mOptions [i] != option) {
						// Unpicked items go back onto the bottom line, so the next slide carries
						// them 1423 units off to the right.
						mOptions [i].transform.SetParent (mImgBottomline.transform);
					}
				}
				yield return new WaitForSeconds (2f);
				mOptions.Clear ();
				this.StartCoroutine (TBegin ());
			} else {
				TopTitleCtl.instance.AddStar ();
				yield return new WaitForSeconds (2f);
				GameOverCtl.GetInstance ().Show (3, KnowTheTriangleCtl.Get ().Reset);
			}

		}else{
			GlobalParam.AddQuesError ();
			KnowTheTriangleCtl.Get ().mSound.PlayShort ("错误",1);
			KnowTheTriangleCtl.Get ().mSound.PlayShort ("move_reset",1);
			KnowTheTriangleCtl.Get ().mSound.PlayTipDefaultAb ("不对哦你再仔细看看0",1,false);
			// The item stays unclickable while it flies back; clicks return after the 1 second
			// wait below.
			option.ResetPos ();
			yield return new WaitForSeconds (1f);
			for (int i = 0; i < mOptions.Count; i++) {
				mOptions [i].SetCanClk (true);
			}
		}
	}
	IEnumerator TBegin()
	{
		// Created once and kept across rounds, so its x position keeps growing round after round.
		if (null == mImgBottomline) {
			mImgBottomline = UguiMaker.newImage("mImgBottomline",transform,"knowthetriangle_sprite","bg3-1",true,LoadResourcesEnum.Ab);
			mImgBottomline.type = Image.Type.Tiled;
			mImgBottomline.rectTransform.sizeDelta=new Vector2 (42690, 67);
			mImgBottomline.rectTransform.anchoredPosition=new Vector2 (0, -257);
		}
		// Shuffling only at the start lets later rounds step through one fixed order without
		// repeating a correct item.
		if (m_progress == 0) {
			m_correct_list = Common.BreakRank<string> (m_correct_list);
		}
		m_error_list = Common.BreakRank<string> (m_error_list);
		// Correctness is decided by the id passed to Init, m_correct_list[m_progress], not by the
		// object name.
		mOptions.Add (UguiMaker.newGameObject (m_correct_list[0], mImgBottomline.transform).AddComponent<KnowTheTriangleGuanka3Option> ().Init (m_correct_list[m_progress]));
		mOptions.Add (UguiMaker.newGameObject (m_error_list[1], mImgBottomline.transform).AddComponent<KnowTheTriangleGuanka3Option> ().Init (m_error_list[1]));
		mOptions.Add (UguiMaker.newGameObject (m_error_list[2], mImgBottomline.transform).AddComponent<KnowTheTriangleGuanka3Option> ().Init (m_error_list[2]));
		mOptions.Add (UguiMaker.newGameObject (m_error_list[3], mImgBottomline.transform).AddComponent<KnowTheTriangleGuanka3Option> ().Init (m_error_list[3]));
		// Four positions spread over the screen width minus 200, shuffled so the correct item
		// lands in a random slot.
		List<Vector3> poss=Common.BreakRank(Common.PosSortByWidth (Common.gWidth-200, 4, 0));
		for (int i = 0; i < mOptions.Count; i++) {
			// Example: at progress 1 an item with x 300 sits at -2546 on a line already at 1423
			// (visible x -1123); when the line reaches 2846 the item ends at x 300.
			mOptions [i].SetPos (poss[i]+new Vector3(-1423*(m_progress+1),0));
		}
		mAudioChuansong.Play ();
		// The line moves 400 units per second, so each 1423-unit slide takes about 3.6 seconds.
		while (mImgBottomline.transform.localPosition.x<1423*(m_progress+1)) {
			mImgBottomline.transform.localPosition += new Vector3 (Time.deltaTime * 400, 0);
			yield return new WaitForEndOfFrame ();
		}
		mImgBottomline.transform.localPosition = new Vector3 (1423*(m_progress+1), mImgBottomline.transform.localPosition.y);
		mAudioChuansong.Stop ();
		KnowTheTriangleCtl.Get ().mSound.PlayTipDefaultAb ("请选择三角形",1,true);
		for (int i = 0; i < mOptions.Count; i++) {
			// The options leave the line so the next slide does not move them, and mResetPos is
			// recorded in the controller's space for ResetPos.
			mOptions [i].transform.SetParent (transform);
			mOptions [i].SetCanClk (true);
			mOptions [i].mResetPos = mOptions [i].transform.localPosition;
		}
		mHand.transform.SetParent (transform);

	}
}
public class KnowTheTriangleGuanka3Hand : MonoBehaviour{
	/// <summary>
	/// Start fills only slots 0 to 2.
	/// </summary>
	Image[] mHand = new Image[7];
	RectTransform mTranHand;
	Image mHandL0;
	Image mHandL1;
	Image mHandR0;
	Image mHandR1;
	AudioSource mAudisJixie;
	void Start()
	{
		string ab = "knowthetriangle_sprite";
		mHand [1]=UguiMaker.newImage("mHand1",transform,ab,"hand1",true,LoadResourcesEnum.Ab);
		// A top pivot makes height changes extend the rod downward.
		mHand [1].rectTransform.pivot = new Vector2 (0.5f, 1);
		mHand [1].type = Image.Type.Sliced;
		mHand [1].rectTransform.sizeDelta = new Vector3 (21, 100);
		mTranHand = UguiMaker.newGameObject ("tran", mHand [1].transform, Vector3.zero, Vector3.one).GetComponent<RectTransform>();
		// mTranHand sits at the rod's bottom centre, so the fingers follow the rod's length.
		mTranHand.anchorMin=new Vector2(0.5f,0);
		mTranHand.anchorMax=new Vector2(0.5f,0);
		mHandL0=UguiMaker.newImage ("mHandL0", mTranHand, ab, "hand3", true, LoadResourcesEnum.Ab);
		mHandL0.rectTransform.pivot=new Vector2(0.5f,0.85f);
		mHandL0.transform.localEulerAngles=new Vector3(0,0,-30);
		mHandR0=UguiMaker.newImage ("mHandR0", mTranHand, ab, "hand3", true, LoadResourcesEnum.Ab);
		mHandR0.rectTransform.pivot=new Vector2(0.5f,0.85f);
		mHandR0.transform.localEulerAngles=new Vector3(0,0,30);
		mHandL1=UguiMaker.newImage ("mHandL1", mHandL0.transform, ab, "hand4", true, LoadResourcesEnum.Ab);
		// Each lower segment is anchored near the base of its upper segment.
		mHandL1.rectTransform.anchorMin=new Vector2(0.5f,0.1f);
		mHandL1.rectTransform.anchorMax=new Vector2(0.5f,0.1f);
		mHandL1.rectTransform.pivot=new Vector2(0.5f,0.85f);
		mHandL1.rectTransform.anchoredPosition=new Vector2(0,0);
		mHandL1.transform.localEulerAngles=new Vector3(0,0,50);
		mHandR1=UguiMaker.newImage ("mHandR1", mHandR0.transform, ab, "hand4", true, LoadResourcesEnum.Ab);
		mHandR1.rectTransform.anchorMin=new Vector2(0.5f,0.1f);
		mHandR1.rectTransform.anchorMax=new Vector2(0.5f,0.1f);
		mHandR1.rectTransform.pivot=new Vector2(0.5f,0.85f);
		mHandR1.rectTransform.anchoredPosition=new Vector2(0,0);
		mHandR1.transform.localEulerAngles=new Vector3(0,0,-50);
		mHand [2]=UguiMaker.newImage("mHand2",mTranHand,ab,"hand2",true,LoadResourcesEnum.Ab);
		mHand [2].rectTransform.sizeDelta = new Vector3 (100, 105);
		mHand [2].rectTransform.anchoredPosition = new Vector3 (0, -10);
		mHand [0]=UguiMaker.newImage("mHand0",transform,ab,"hand0",true,LoadResourcesEnum.Ab);
		mAudisJixie = gameObject.AddComponent<AudioSource> ();
		mAudisJixie.clip=ResManager.GetClip ("knowthetriangle_sound", "ef机械");
		mAudisJixie.loop=true;
		mAudisJixie.volume=0.5f;
	}
	public void CatchOption(KnowTheTriangleGuanka3Option option){
		StartCoroutine (TCatchOption (option));
	}
	IEnumerator TCatchOption(KnowTheTriangleGuanka3Option option)
	{
		// Drawing the claw last puts it above the options.
		transform.SetAsLastSibling ();
		int pic_height = (int)(option.mRtran.sizeDelta.y * 0.3f);
		int pic_width,pic_offsetx;
		// The grip row is 30% of the item's height below its top edge; GetWidth measures the
		// opaque span on that texture row.
		option.GetWidth ((int)(option.mRtran.sizeDelta.y-pic_height),out pic_width,out pic_offsetx);
		Vector3 dir = new Vector3 (option.transform.localPosition.x - transform.localPosition.x, 0).normalized;
		mAudisJixie.Play ();
		// The claw moves at 300 units per second toward the span's centre (x plus offsetx), stops
		// within 10 units, then snaps to it.
		while (Mathf.Abs (option.transform.localPosition.x+pic_offsetx - transform.localPosition.x)>10) {
			transform.localPosition += dir * Time.deltaTime * 300;
			yield return new WaitForEndOfFrame ();
		}
		transform.localPosition = new Vector3 (option.transform.localPosition.x + pic_offsetx, transform.localPosition.y);
		mAudisJixie.Stop ();

		Vector3 lup_0 = new Vector3 (0, 0, -30);
		Vector3 ldown_0 = new Vector3 (0, 0, 50);
		Vector3 rup_0 = new Vector3 (0, 0, 30);
		Vector3 rdown_0 = new Vector3 (0, 0, -50);
		Vector3 lup_1 = new Vector3 (0, 0, -70);
		Vector3 ldown_1 = new Vector3 (0, 0, 50);
		Vector3 rup_1 = new Vector3 (0, 0, 70);
		Vector3 rdown_1 = new Vector3 (0, 0, -50);
		// Example: pic_width 100 gives w0 160 and w1 80, so angle0 = asin(80/120) ≈ 41.8 degrees;
		// 57.29578 converts radians to degrees.
		float w0 =(pic_width+60>230?230:pic_width+60);
		float w1 =0.5f*w0;
		float angle0 = Mathf.Asin(w1/120)*57.29578f;
		Debug.LogError ("angle0="+angle0);
		Vector3 lup_2 = new Vector3 (0, 0, -angle0);
		Vector3 rup_2 = new Vector3 (0, 0, angle0);
		// Continuing the example, (160-100)/120 = 0.5 gives angle1 = 30, so the lower segments
		// close to 41.8+30-10 = 61.8 degrees.
		float angle1=Mathf.Asin((w0-pic_width)/120)*57.29578f;
		Vector3 ldown_2 = new Vector3 (0, 0, angle0+angle1-10);
		Vector3 rdown_2 = new Vector3 (0, 0, -(angle0+angle1-10));
		// The rod stretches until the finger tips, treated as two 120-unit segments at those
		// angles, reach the grip row; the example subtracts about 89.4 + 103.9 = 193.3.
		float len = transform.localPosition.y-(option.transform.localPosition.y + option.mRtran.sizeDelta.y * 0.5f-pic_height) - 120 * Mathf.Cos (0.017453292f * angle0) - 120 * Mathf.Cos (0.017453292f * angle1);
		Vector2 hand1_0 = new Vector2 (21, 100);
		Vector2 hand1_1 = new Vector2 (21, len);
		Debug.LogError ("width="+pic_width+" angle0="+angle0+" angle1="+angle1+" len="+len);
		mAudisJixie.Play ();
		// Opens the fingers while extending the rod; a rate of 1.2 makes this about 0.83 seconds.
		for (float i = 0; i < 1; i += Time.deltaTime*1.2f) {
			mHandL0.transform.localEulerAngles = Vector3.Lerp (lup_0, lup_1, i);
			mHandL1.transform.localEulerAngles = Vector3.Lerp (ldown_0, ldown_1, i);
			mHandR0.transform.localEulerAngles = Vector3.Lerp (rup_0, rup_1, i);
			mHandR1.transform.localEulerAngles = Vector3.Lerp (rdown_0, rdown_1, i);
			mHand[1].rectTransform.sizeDelta = Vector2.Lerp (hand1_0, hand1_1, i);
			yield return new WaitForEndOfFrame ();
		}
		mHand[1].rectTransform.sizeDelta = hand1_1;
		mAudisJixie.Stop ();
		yield return new WaitForSeconds (0.5f);
		mAudisJixie.Play ();

		// Closes the fingers onto the computed grip angles.
		for (float i = 0; i < 1; i += Time.deltaTime*1.2f) {
			mHandL0.transform.localEulerAngles = Vector3.Lerp (lup_1, lup_2, i);
			mHandL1.transform.localEulerAngles = Vector3.Lerp (ldown_1, ldown_2, i);
			mHandR0.transform.localEulerAngles = Vector3.Lerp (rup_1, rup_2, i);
			mHandR1.transform.localEulerAngles = Vector3.Lerp (rdown_1, rdown_2, i);
			yield return new WaitForEndOfFrame ();
		}
		mHandL0.transform.localEulerAngles = lup_2;
		mHandL1.transform.localEulerAngles = ldown_2;
		mHandR0.transform.localEulerAngles = rup_2;
		mHandR1.transform.localEulerAngles = rdown_2;
		// As mTranHand's first child the item draws behind the fingers and rises with the rod.
		option.transform.SetParent (mTranHand);
		option.transform.SetAsFirstSibling ();
		mAudisJixie.Stop ();
		yield return new WaitForSeconds (0.5f);

		mAudisJixie.Play ();
		for (float i = 0; i < 1; i += Time.deltaTime*1.2f) {
			mHand[1].rectTransform.sizeDelta = Vector2.Lerp (hand1_1, hand1_0, i);
			yield return new WaitForEndOfFrame ();
		}
		mAudisJixie.Stop ();

		yield return new WaitForSeconds (0.2f);
		mAudisJixie.Play ();
		// Returns to x 0, the box's horizontal position.
		dir = new Vector3 (0-transform.localPosition.x, 0).normalized;
		while (Mathf.Abs (transform.localPosition.x)>10) {
			transform.localPosition += dir * Time.deltaTime * 300;
			yield return new WaitForEndOfFrame ();
		}
		transform.localPosition = new Vector3 (0, transform.localPosition.y);
		mAudisJixie.Stop ();
		yield return new WaitForSeconds (0.2f);
		mAudisJixie.Play ();
		// FallDown takes the item into the box while the fingers open and then return to rest.
		KnowTheTriangleCtl.Get ().mGuanka3.FallDown (option);
		for (float i = 0; i < 1; i += Time.deltaTime*1.6f) {
			mHandL0.transform.localEulerAngles = Vector3.Lerp (lup_2, lup_1, i);
			mHandL1.transform.localEulerAngles = Vector3.Lerp (ldown_2, ldown_1, i);
			mHandR0.transform.localEulerAngles = Vector3.Lerp (rup_2, rup_1, i);
			mHandR1.transform.localEulerAngles = Vector3.Lerp (rdown_2, rdown_1, i);
			yield return new WaitForEndOfFrame ();
		}
		mAudisJixie.Stop ();
		yield return new WaitForSeconds (0.2f);
		for (float i = 0; i < 1; i += Time.deltaTime*2.2f) {
			mHandL0.transform.localEulerAngles = Vector3.Lerp (lup_1, lup_0, i);
			mHandL1.transform.localEulerAngles = Vector3.Lerp (ldown_1, ldown_0, i);
			mHandR0.transform.localEulerAngles = Vector3.Lerp (rup_1, rup_0, i);
			mHandR1.transform.localEulerAngles = Vector3.Lerp (rdown_1, rdown_0, i);
			yield return new WaitForEndOfFrame ();
		}


	}
}
public class KnowTheTriangleGuanka3Option : MonoBehaviour{
	public	RectTransform mRtran;
	RawImage mThing;
	public string m_id;
	public Vector3 mResetPos=Vector3.zero;
	/// <summary>
	/// Returns this so creation and Init can be chained in one expression.
	/// </summary>
	public KnowTheTriangleGuanka3Option Init(string id)
	{
		m_id = id;
		mThing=UguiMaker.newRawImage ("mThing", transform, "knowthetriangle_texture", id, false);
		// New items ignore taps until SetCanClk(true); the Button only gets clicks through this
		// image's raycasts.
		mThing.raycastTarget = false;
		UnityEngine.UI.Button btn = mThing.gameObject.AddComponent<UnityEngine.UI.Button> ();
		btn.onClick.AddListener (Clk);
		mRtran=gameObject.GetComponent<RectTransform> ();
		// The root rect copies the picture's size, which SetPos and the claw use as the item's
		// height.
		mRtran.sizeDelta=mThing.rectTransform.sizeDelta;
		return this;
	}
	public void SetPos(Vector3 pos)
	{
		// Raises the item by half its height from the given position.
		mRtran.anchoredPosition = new Vector2 (pos.x, pos.y + mRtran.sizeDelta.y * 0.5f);
	}
	public void SetCanClk(bool flag){
		mThing.raycastTarget=flag;
	}
	/// <summary>
	/// Scans the row from the centre column outward, right then left, counting pixels with alpha
	/// above 0.01 until the first clear one. Example: opaque from centre-20 to centre+30 gives w0
	/// 31 and w1 21, so width 52 and offsetx 10. A clear centre pixel gives 0 and 0.
	/// </summary>
	public void GetWidth(int height,out int width,out int offsetx)
	{
		width = 0;
		offsetx = 0;
		Texture2D tex = mThing.texture as Texture2D;
		int centerx=(int)(tex.width*0.5f);
		int w0 = 0;
		int w1=0;
		for (int i = 0; i < tex.width*0.5f; i++) {
			if (tex.GetPixel (centerx+i, height).a>0.01f) {
				w0++;
			}else{
				break;
			}
		}
		for (int i = 0; i < tex.width*0.5f; i++) {
			if (tex.GetPixel (centerx-i, height).a>0.01f) {
				w1++;
			}else{
				break;
			}
		}
		width = w0+w1;
		offsetx = w0-w1;
	}
	public void Clk(){
		KnowTheTriangleCtl.Get ().mGuanka3.Clk (this);
	}
	public void ResetPos(){
		StartCoroutine (TResetPos ());
	}
	IEnumerator TResetPos()
	{
		Transform _parent=KnowTheTriangleCtl.Get ().mGuanka3.transform;
		Vector3 pos1 = transform.position;
		// Target is mResetPos, taken in the controller's space and turned into world space.
		Vector3 pos2 = _parent.localToWorldMatrix.MultiplyPoint(mResetPos);
		bool flag = true;
		for (float i = 0; i < 1; i+=Time.deltaTime*1) {
			// The position is lerped in world space and converted into the current parent's space,
			// plus a sine arc peaking 250 units above the path at the midpoint, while the item
			// spins once.
			transform.localPosition = transform.parent.worldToLocalMatrix.MultiplyPoint (Vector3.Lerp (pos1, pos2, i)) + new Vector3 (0, Mathf.Sin (Mathf.PI * i) * 250);
			transform.localEulerAngles = Vector3.Lerp (new Vector3 (0, 0, 360), Vector3.zero, i);
			yield return new WaitForEndOfFrame ();
			// After the midpoint the item leaves the box for the controller; later frames convert
			// through the new parent.
			if (flag && i>0.5f) {
				flag = false;
				transform.SetParent (_parent);
			}
		}
		// The loop can end short of i = 1, so the final pose is set exactly.
		transform.position = pos2;
		transform.localEulerAngles = Vector3.zero;
	}
}
