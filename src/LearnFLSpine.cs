/*
 * Drives one animal character built from Spine UI skeletons. setData finds its skeleton children,
 * then sizes the character and adds a click box and a drop shadow from per-animal tables keyed by
 * prefab. setDic and the show methods swap which skeleton is visible and stored in mSpine, and
 * every play method acts on that current skeleton. Animation names come from spine_name, which
 * SetSpineName must fill before a play method can find them. Completion callbacks return success,
 * failure and the spine_name[6] animation to a looping idle, which itself alternates with random
 * idle variants.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class LearnFLSpine : MonoBehaviour {

	public static LearnFLSpine gSelect{ set; get; }

	/// <summary>
	/// The skeleton currently shown; every play method and FindAnimation lookup goes through it,
	/// and the show methods reassign it.
	/// </summary>
	public SkeletonGraphic mSpine{ set; get; }
	public SkeletonGraphic mSpinez{ set; get; }
	public SkeletonGraphic mSpineb{ set; get; }
	public SkeletonGraphic mSpinec{ set; get; }
	public RectTransform mrtran{ set; get; }
	/// <summary>
	/// Animal key that every lookup table in this class switches on; it must be set before scale,
	/// box or shadow are computed, which setData does.
	/// </summary>
	public string prefab = string.Empty;
	/// <summary>
	/// Ten animation names filled by isHasFace: 0 idle, 1 and 2 idle variants, 3 success, 4
	/// failure, 5 walk, 6 the one playShoot uses, 7 to 9 further shared names. Until SetSpineName
	/// runs with a listed prefab, the entries stay null.
	/// </summary>
	private string[] spine_name = new string[10];
	/// <summary>
	/// Uniform scale taken from getScale, e.g. "dog" gives (0.35, 0.35, 0.35).
	/// </summary>
	public Vector3 MEndScale{ set; get; }
	public int mID{ set; get; }
	private Vector3 mDefPos{ set; get; }
	public string mPosType{ set; get; }

	void Start () {
	}
	void Update () {
	}
	/// <summary>
	/// Passes this animal's key and local position to the LearnFLGroup on the parent object, so the
	/// parent must carry that component.
	/// </summary>
	public void setResult(){
		transform.parent.gameObject.GetComponent<LearnFLGroup> ().setResult (prefab, transform.localPosition);
	}
	private Image shadow {get;set;}
	/// <summary>
	/// Creates the shadow image on the first call and only re-enables it afterwards, so its size
	/// stays whatever the prefab at creation time gave.
	/// </summary>
	private void showShadow(){
		if (null == shadow) {
			shadow = UguiMaker.newImage ("shadow", transform, "learnfirstlast_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
			shadow.transform.localPosition = getShadowPos ();
			shadow.rectTransform.sizeDelta = getShadowSize ();
			// Earlier UI siblings render first, so the shadow draws behind the skeletons.
			shadow.transform.SetAsFirstSibling ();
		} else {
			shadow.enabled = true;
		}
	}
	/// <summary>
	/// Prefabs not listed, and "bee", whose case assigns nothing, keep a zero size, so their shadow
	/// has no area.
	/// </summary>
	Vector2 getShadowSize(){
		Vector2 size = Vector2.zero;
		switch (prefab) {
		case "bird":
			size = new Vector2 (839, 253);
			break;
		case "cat":
			size = new Vector2 (1100, 378);
			break;
		case "dog":
			size = new Vector2 (290, 80);
			break;
		case "bee":
			break;
		case "duck":
			size = new Vector2 (290, 80);
			break;
		case "fox":
			size = new Vector2 (869, 328);
			break;
		case "horse":
			size = new Vector2 (311, 118);
			break;
		case "bruin":
			size = new Vector2 (100, 48);
			break;
		case "goose":
			size = new Vector2 (115, 50);
			break;
		case "pig":
			size = new Vector2 (100, 55);
			break;
		case "pigeon":
			size = new Vector2 (90, 50);
			break;
		case "rabbit":
			size = new Vector2 (60, 26);
			break;
		case "swallow":
			size = new Vector2 (290, 80);
			break;
		}
		return size;
	}
	public void closeShadow(){
		if (null != shadow) {
			shadow.enabled = false;
		}
	}
	/// <summary>
	/// Any prefab not listed keeps the default (0, 20, 0) offset above the pivot.
	/// </summary>
	Vector3 getShadowPos(){
		Vector3 pos = new Vector3 (0, 20, 0);
		switch (prefab) {
		case "tiger":
			pos = new Vector3 (0, 9, 0);
			break;
		case "bruin":
			pos = new Vector3 (0, 9, 0);
			break;
		case "cow":
			pos = new Vector3 (0, 9, 0);
			break;	
		case "horse":
			pos = new Vector3 (0, 100, 0);
			break;
		case "leopard":
			pos = new Vector3 (0, 20, 0);
			break;
		case "owl":
			pos = new Vector3 (0, 15, 0);
			break;
		case "pig":
			pos = new Vector3 (0, 9, 0);
			break;
		case "pigeon":
			pos = new Vector3 (0, 23, 0);
			break;
		case "dog":
			pos = new Vector3 (-13, 50, 0);
			break;
		case "fox":
			pos = new Vector3 (0, 68, 0);
			break;
		case "rabbit":
			pos = new Vector3 (0, 0, 0);
			break;
		case "goose":
			pos = new Vector3 (0, 17, 0);
			break;
		}
		return pos;
	}
	/// <summary>
	/// Relies on setBox having run through setData; before that mBox is null.
	/// </summary>
	public void closeBox(){
		mBox.enabled = false;
	}
	private BoxCollider2D mBox{set;get;}
	/// <summary>
	/// Adds a BoxCollider2D and sets its offset and size from the prefab; unlisted prefabs get
	/// offset (0, 20) and a zero-width size of (0, 20). The collider follows the transform's scale,
	/// so large values pair with small scales, such as 913 by 1606 for "cat" at 0.1.
	/// </summary>
	private void setBox(){
		mBox = gameObject.AddComponent<BoxCollider2D> ();
		Vector2 offset = new Vector2 (0, 20);
		Vector2 size = new Vector2 (0, 20);
		switch (prefab) {
		case "cat":
			offset = new Vector2(0,923);
			size = new Vector2(913,1606);
			break;
		case "bruin":
			offset = new Vector2(0,84);
			size = new Vector2(100,154);
			break;
		case "bird":
			offset = new Vector2(0,814);
			size = new Vector2(1001,1477);
			break;
		case "horse":
			offset = new Vector2(0,340);
			size = new Vector2(374,510);
			break;
		case "pig":
			offset = new Vector2(0,80);
			size = new Vector2(100,150);
			break;
		case "duck":
			offset = new Vector2(0,267);
			size = new Vector2(267,455);
			break;
		case "pigeon":
			offset = new Vector2(0,83);
			size = new Vector2(100,150);
			break;
		case "dog":
			offset = new Vector2(0,250);
			size = new Vector2(200,400);
			break;
		case "fox":
			offset = new Vector2(0,814);
			size = new Vector2(1000,1476);
			break;
		case "rabbit":
			offset = new Vector2(0,53);
			size = new Vector2(77,100);
			break;
		case "goose":
			offset = new Vector2(0,96);
			size = new Vector2(100,150);
			break;
		case "bee":
			offset = new Vector2(0,300);
			size = new Vector2(400,300);
			break;
		}
		mBox.offset = offset;
		mBox.size = size;
	}
	/// <summary>
	/// Unlisted prefabs fall through to the default 1, the same value the five grouped cases set
	/// explicitly.
	/// </summary>
	private float getScale(){
		float scale = 1;
		switch (prefab) {
		case "bird":
			scale = 0.08f;
			break;
		case "cat":
			scale = 0.1f;
			break;
		case "dog":
			scale = 0.35f;
			break;
		case "bee":
			scale = 0.3f;
			break;
		case "duck":
			scale = 0.34f;
			break;
		case "fox":
			scale = 0.1f;
			break;
		case "horse":
			scale = 0.32f;
			break;
		case "bruin":
			scale = 1.1f;
			break;
		case "goose":
		case "pig":
		case "pigeon":
		case "rabbit":
		case "swallow":
			scale = 1;
			break;
		}
		return scale;
	}
	/// <summary>
	/// "z" calls showZheng, "c" showce and "b" showbei; any other string leaves the view unchanged.
	/// </summary>
	public void setDic(string dic){
		switch (dic) {
		case "z":
			showZheng ();
			break;
		case "c":
			showce ();
			break;
		case "b":
			showbei ();
			break;
		}
	}
	/// <summary>
	/// Switches to the side skeleton, then plays the literal "Walk" looping on track 1 instead of a
	/// spine_name entry; if that skeleton lacks it, the previous animation keeps playing.
	/// </summary>
	public void playceWalk(){
		showce ();
		string name = "Walk";
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (name);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, name, true);
		}
	}
	public void setPosType(string _posType){
		mPosType = _posType;
	}
	public void setData(string _prefab,int id,string _posType){
		setPosType (_posType);
		// Computed before the lookup below: true only while no spine_z skeleton is stored, and set
		// to false when a spine_z child is found.
		bool isOnePart = null == mSpinez;
		// Child lookup runs only while mSpine is still null; the back and side skeletons start
		// hidden so only one view shows.
		if ((null == mSpine)) {
			mrtran = base.GetComponent<RectTransform>();
			if (null != this.gameObject.transform.Find ("spine_z")) {
				isOnePart = false;
				mSpinez = this.gameObject.transform.Find ("spine_z").gameObject.GetComponent<SkeletonGraphic> ();
			}
			if (null != this.gameObject.transform.Find ("spine_b")) {
				mSpineb = this.gameObject.transform.Find ("spine_b").gameObject.GetComponent<SkeletonGraphic> ();
				mSpineb.gameObject.active = false;
			}
			if (null != this.gameObject.transform.Find ("spine_c")) {
				mSpinec = this.gameObject.transform.Find ("spine_c").gameObject.GetComponent<SkeletonGraphic> ();
				mSpinec.gameObject.active = false;
			}
		}
		// A rig without a spine_z child must have a child named "spine", which becomes its only
		// skeleton.
		if (isOnePart) {
			mSpine = this.gameObject.transform.Find ("spine").gameObject.GetComponent<SkeletonGraphic> ();
		} else {
			mSpine = mSpinez;
		}
		mID = id;
		// prefab is assigned before getScale, setBox and showShadow because all three switch on
		// it.
		prefab = _prefab;
		MEndScale = Vector3.one * getScale ();
		transform.localScale = MEndScale;
		setBox ();
		showShadow ();
	}
	/// <summary>
	/// Needs spine_b, spine_z and spine_c children and an existing shadow, since none of them is
	/// checked for null here.
	/// </summary>
	public void showbei(){
		mSpine = mSpineb;
		// The 180-degree turn about Y mirrors the back skeleton horizontally.
		mSpine.transform.localEulerAngles = new Vector3 (0, 180, 0);

		mSpine.gameObject.active = true;
		mSpinez.gameObject.active = false;
		mSpinec.gameObject.active = false;

		string name = "animation";
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (name);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, name, true);
		}
		// Fixed shadow offset for the back view, replacing the per-prefab value.
		shadow.transform.localPosition = new Vector3 (21, 71, 0);
	}
	/// <summary>
	/// Unlike showbei and showce, this also restarts the idle cycle, so spine_name must already be
	/// filled.
	/// </summary>
	public void showZheng(){
		mSpine = mSpinez;
		mSpine.gameObject.active = true;
		mSpinec.gameObject.active = false;
		if (null != mSpineb) {
			mSpineb.gameObject.active = false;
		}
		shadow.transform.localPosition = getShadowPos ();
		PlayIdle ();
	}
	/// <summary>
	/// Only switches skeletons and shadow position; the side skeleton keeps whatever animation it
	/// had.
	/// </summary>
	public void showce(){
		mSpine = mSpinec;
		mSpine.gameObject.active = true;
		mSpinez.gameObject.active = false;
		if (null != mSpineb) {
			mSpineb.gameObject.active = false;
		}
		shadow.transform.localPosition = getShadowPos ();
	}
	/// <summary>
	/// Prefabs outside both lists leave spine_name untouched.
	/// </summary>
	public void SetSpineName(){
		switch(prefab){
		case "bee":
		case "bird":
		case "cat":
		case "dog":
		case "duck":
		case "fox":
		case "horse":
			isHasFace(false);
			break;
		case "bruin":
		case "goose":
		case "pig":
		case "pigeon":
		case "rabbit":
		case "swallow":
			isHasFace(true);
			break;
		}
	}
	/// <summary>
	/// The two tables differ only in entries 0 to 5, where the face-rigged set uses "face_" names;
	/// entries 6 to 9 are the same in both.
	/// </summary>
	private void isHasFace(bool hasface = true){
		if (hasface) {
			spine_name [0] = "face_idle";
			spine_name [1] = "face_idle_random1";
			spine_name [2] = "face_idle_random2";
			spine_name [3] = "face_sayyes";
			spine_name [4] = "face_sayno";
			spine_name [5] = "face_walk";
			spine_name [6] = "Pat";
			spine_name [7] = "Pat2";
			spine_name [8] = "Game";
			spine_name [9] = "Run";
		} else {
			spine_name [0] = "Idle";
			spine_name [1] = "Idle_random1";
			spine_name [2] = "Idle_random2";
			spine_name [3] = "Succeed";
			spine_name [4] = "Defeated";
			spine_name [5] = "Walk";
			spine_name [6] = "Pat";
			spine_name [7] = "Pat2";
			spine_name [8] = "Game";
			spine_name [9] = "Run";
		}
	}
	/// <summary>
	/// Each play method checks FindAnimation first, so a missing name leaves the current animation
	/// running instead of clearing the track.
	/// </summary>
	public void playShoot(){
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (spine_name [6]);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [6], true);
			// Complete fires at the end of each loop, so the callback below can act after a set
			// number of passes.
			trackEntry.Complete += callbackshoot;
		}
	}
	private void callbackshoot(Spine.AnimationState state, int trackIndex, int loopCount){
		// loopCount is 1 at the end of the first pass, so idle resumes after exactly one
		// play-through.
		if (loopCount == 1) {
			PlayIdle ();
		}
	}
	public void PlayWalk(){
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (spine_name [5]);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [5], true);
		}
	}
	public void PlaySuc(){
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (spine_name [3]);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [3], true);
			trackEntry.Complete += callbackIdleSuc;
		}
	}
	public void PlayErr(){
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (spine_name [4]);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [4], true);
			trackEntry.Complete += callbackIdleErr;
		}
	}
	public void PlayIdle(){
		// Clears the tracks and plays idle looping on track 1; its Complete handler lets it run
		// two passes before a variant plays.
		Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (spine_name [0]);
		if (null != animation) {
			mSpine.AnimationState.ClearTracks ();
			TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [0], true);
			trackEntry.Complete += callbackIdle0;
		}
	}
	/**
	 * idle0回调事件，用于在idle0播发完毕之后播出idle1 或者 idle2
	 * */
	private void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount){
		// At the end of the second idle pass a variant replaces it on track 1; SetAnimation swaps
		// the entry, so no ClearTracks is needed.
		if (loopCount == 2) {
			string name = string.Empty;
			// Integer Random.Range excludes 1000, giving 0 to 999; an even draw such as 734 picks
			// variant 1 and an odd one such as 735 picks variant 2, about evenly.
			if ((Random.Range (0, 1000) % 2) == 0) {
				name = spine_name [1];
				Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (name);
				if (null != animation) {
					TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, name, true);
					trackEntry.Complete += callbackIdle1;
					return;
				}
			} else {
				name = spine_name [2];
				Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation (name);
				if (null != animation) {
					TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, name, true);
					trackEntry.Complete += callbackIdle2;
					return;
				}
			}
			// Reached only when the chosen variant is missing; restarting idle makes a fresh entry
			// whose loop count starts over, so the check repeats two passes later.
			PlayIdle ();
		}
	}
		
	/**
	 * idle1回调函数，用于在播放完idle1之后播放idle0
	 * */
	private void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount){
		PlayIdle ();
	}
	/**
	 * idle2回调函数，用于在播放完idle2之后播放idle0
	 * */
	private void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount){
		PlayIdle ();
	}
	private void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount){
		// Returns to idle after the first pass of the success animation; callbackIdleErr does the
		// same for failure.
		if (loopCount == 1) {
			PlayIdle ();
		}
	}
	private void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount){
		if (loopCount == 1) {
			PlayIdle ();
		}
	}
}
