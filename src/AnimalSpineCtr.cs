/*
 * Drives one animal's Spine UI skeleton as it lifts a balance bar with two weight pans, and tracks
 * which side the bar leans toward. setWeight must run first: it caches the skeleton, builds the
 * left and right pan objects with their "pancontain" children, and fills them with weight images.
 * SetSpineName must also run before any play method, since every animation is picked from
 * spine_name by index. Each frame Update pins the pans to the skeleton's "bang1"/"bang2" bones.
 * addWeight and deleteTop change pan contents, then PKWeight compares child counts and chains
 * Spine animations through Complete callbacks, with currAn holding the side the last transition
 * moved to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

public class AnimalSpineCtr : MonoBehaviour
{
	/// <summary>
	/// Static slot exposed through gSelect; nothing in this class assigns it.
	/// </summary>
	private static AnimalSpineCtr selt;
	public static AnimalSpineCtr gSelect{
		get{ 
			return selt;
		}
		set{
			selt = value;
		}
	}

	/// <summary>
	/// Skeleton on the child named "spine"; setWeight fills it on its first call, and Update and
	/// every play method read it.
	/// </summary>
	private SkeletonGraphic skeletonGraphic;
	public SkeletonGraphic mSpine{
		get{ 
			return skeletonGraphic;
		}
		set{ 
			skeletonGraphic = value;
		}
	}

	/// <summary>
	/// Particle effects created on the first showTanxi/showIngXing call and reused afterwards.
	/// </summary>
	private ParticleSystem tanxi;
	private ParticleSystem xingxing;

	private RectTransform rtran;
	public RectTransform mrtran{
		get{ 
			return rtran;
		}
		set{ 
			rtran = value;
		}
	}

	/// <summary>
	/// Prefab key ("tiger", "tortoise", "pig", "bruin", "leopard") that selects per-animal offsets,
	/// pan heights and gold badge position; any other value keeps the defaults.
	/// </summary>
	private string prefab;
	public string mPrefab{
		get{ 
			return prefab;
		}
		set{ 
			prefab = value;
		}
	}
	private int id;
	public int mID{
		get{ 
			return id;
		}
		set{ 
			id = value;
		}
	}
	private Vector3 defPos;
	private Vector3 mDefPos{
		get{ 
			return defPos;
		}
		set{ 
			defPos = value;
		}
	}

	/// <summary>
	/// Pan roots built by setWeight; each holds a "pancontain" child whose child count is the
	/// number of weights on that pan for addWeight, deleteTop and PKWeight.
	/// </summary>
	private GameObject leftPan;
	private GameObject leftContain{
		get{ 
			return leftPan;
		}
		set{ 
			leftPan = value;
		}
	}

	private RectTransform leftrte;
	private RectTransform leftrect{
		get{ 
			return leftrte;
		}
		set{ 
			leftrte = value;
		}
	}

	private GameObject rightPan;
	private GameObject rightContain{
		get{ 
			return rightPan;
		}
		set{ 
			rightPan = value;
		}
	}

	private RectTransform rightrte;
	private RectTransform rightrect{
		get{ 
			return rightrte;
		}
		set{ 
			rightrte = value;
		}
	}
	/// <summary>
	/// Side the bar currently leans to, one of "left", "right" or "both"; PKWeight starts a
	/// transition only when the new balance differs from this value.
	/// </summary>
	private string curr;
	public string currAn{
		get{ 
			return curr;
		}
		set{
			curr = value;
		}
	}

	/// <summary>
	/// Weight list given to setWeight; callbackLeftToBoth compares the left pan's count against its
	/// length.
	/// </summary>
	private List<string> mWeight;
	private List<string> mWeights{
		get{ 
			return mWeight;
		}
		set{ 
			mWeight = value;
		}
	}
	void Start(){

	}

	/// <summary>
	/// Default bone-to-pan mapping, replaced by setOffsetAndScale once setWeight runs.
	/// </summary>
	public Vector3 offset_R = new Vector3 (67.71f, 12.64f, 0);
	public Vector3 offset_L = new Vector3 (-63.92f, 12.64f, 0);
	public float scale = 50f;

	// Update is called once per frame
	void Update ()
	{ 
		// Each frame each pan is placed at its bone: the bone's world coordinates times scale plus
		// the side offset, then shifted by the parent's local position. For a tiger after
		// setWeight (scale 80, offset_R (27.25, 29.4)) with bang2 at (1, 2), the right pan lands
		// at (107.25, 189.4) before that shift.
		if (null != mSpine && mPrefab != null) {
			Bone bone1 = mSpine.Skeleton.FindBone ("bang1");
			Bone bone2 = mSpine.Skeleton.FindBone ("bang2");
			if (bone2 != null) {
				Vector3 pos = new Vector3 (bone2.WorldX, bone2.WorldY, 0f);
				if (null != rightrect) {
					rightrect.anchoredPosition3D = pos * scale + offset_R;
					rightrect.transform.localPosition += transform.parent.localPosition;
				}
			}
			if (bone1 != null) {
				Vector3 pos = new Vector3 (bone1.WorldX, bone1.WorldY, 0f);
				pos.z = 0;
				if (null != leftrect) {
					leftrect.anchoredPosition3D = pos * scale + offset_L;
					leftrect.transform.localPosition += transform.parent.localPosition;
				}
			}
		} else {
			// Logged every frame until setWeight has supplied both the skeleton and the prefab.
			Debug.LogError ("0");
		} 
	}


	/// <summary>
	/// Picks mirrored left/right offsets per prefab; the closing assignment leaves scale at 80
	/// whatever the prefab, so Update always multiplies by 80.
	/// </summary>
	void setOffsetAndScale(){
		switch(mPrefab){
		case "tiger":
			offset_R = new Vector3 (27.25f,29.4f,0f);
			offset_L = new Vector3 (-27.25f,29.4f,0f);
			scale = 0.2f;

			break;
		case "tortoise":
			offset_R = new Vector3 (28.14f,24.84f,0f);
			offset_L = new Vector3 (-28.14f,24.84f,0f);
			scale = 0.2f;

			break;
		case "pig":
			offset_R = new Vector3 (28.08f,26.15f,0f);
			offset_L = new Vector3 (-28.08f,26.15f,0f);
			scale = 0.2f;

			break;
		case "bruin":
			offset_R = new Vector3 (27.75f,23.4f,0f);
			offset_L = new Vector3 (-27.75f,23.4f,0f);
			scale = 0.2f;

			break;
		case "leopard":
			offset_R = new Vector3 (28.93f,29.37f,0f);
			offset_L = new Vector3 (-28.93f,29.37f,0f);
			scale = 0.2f;

			break;
		}

		scale = 80f;
	}

	/// <summary>
	/// Vertical position of both pans in the animal's local space, chosen per prefab in setWeight
	/// with 144 as the default.
	/// </summary>
	private float gy = 0;
	private float gangY{
		set{
			gy = value;
		}
		get{
			return gy;
		}
	}

	private Image line;
	public Image areaLine{
		get{ 
			return line;
		}
		set{ 
			line = value;
		}
	}

	/// <summary>
	/// mMoveok is reset by setData; mIsplay keeps the flag of the last
	/// playBothToLeft/playBothToRight call and decides whether the lean hold animations play the
	/// heart sound.
	/// </summary>
	public bool mMoveok = false;
	private bool mIsplay = false;
	/// <summary>
	/// Builds the pans only on the first call, guarded by leftContain; later calls refresh the
	/// weight list, prefab, offsets and heights and add more weight images. position names the side
	/// that receives the weights, while the area line and a 150x150 collider go on the opposite
	/// pan.
	/// </summary>
	public void setWeight(List<string> weights,string position,string prefab){
		if (null == mSpine) {
			mrtran = GetComponent<RectTransform> ();
			mSpine = this.gameObject.transform.Find ("spine").gameObject.GetComponent<SkeletonGraphic> ();
		}
		mWeights = weights;
		mPrefab = prefab;

		if (null == leftContain) {
			leftPan = UguiMaker.newGameObject ("left_Contain", transform);
			GameObject pancontain = UguiMaker.newGameObject ("pancontain",leftPan.transform);

			if (position == "right") {
				line = UguiMaker.newImage ("areaLine", leftPan.transform, "weightlifting_sprite", "line", true,LoadResourcesEnum.Ab);
				areaLine.GetComponent<RectTransform> ().sizeDelta = new Vector2 (100f, 100f);
				BoxCollider2D box = leftPan.AddComponent<BoxCollider2D> ();
				box.size = new Vector2 (150f, 150f);
			}

			// The RectTransforms come from the pans themselves, so Update moves each whole pan
			// together with its pancontain.
			leftrte = leftContain.GetComponent<RectTransform> ();

			rightPan = UguiMaker.newGameObject ("right_Contain", transform);
			GameObject contain = UguiMaker.newGameObject ("pancontain",rightPan.transform);
			if (position == "left") {
				line = UguiMaker.newImage ("areaLine", rightPan.transform, "weightlifting_sprite", "line", true,LoadResourcesEnum.Ab);
				areaLine.GetComponent<RectTransform> ().sizeDelta = new Vector2 (100f, 100f);
				BoxCollider2D box = rightPan.AddComponent<BoxCollider2D> ();
				box.size = new Vector2 (150f, 150f);
			}

			rightrte = rightContain.GetComponent<RectTransform> ();
		}
		setOffsetAndScale ();
		gangY = 144;
		switch (mPrefab) {
		case "tiger":
			gangY = 139;
			break;
		case "tortoise":
			gangY = 135;

			break;
		case "pig":
			gangY = 128;

			break;
		case "bruin":
			gangY = 139;

			break;
		case "leopard":
			gangY = 150;
			break;
		}
		// Pans sit 126 units either side of the animal's centre at gangY height; for a pig that is
		// (-126, 128) and (126, 128).
		leftPan.transform.localPosition = new Vector3 (-126f, gangY, 0);
		rightPan.transform.localPosition = new Vector3 (126f, gangY, 0);

		if (position=="left") {
			// Weights stack outward 12 units apiece: three weights on the left land at x 0, -12
			// and -24, and on the right at 0, 12 and 24.
			for (int k = 0; k < weights.Count; k++) {
				Image tem = UguiMaker.newImage("gang_"+weights[k],leftPan.transform.Find("pancontain").transform,  "weightlifting_sprite", "gang_"+weights[k],true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (-k*12, 0 ,0);
			}
		}
		if (position == "right") {
			for (int j = 0; j < weights.Count; j++) {
				Image tem = UguiMaker.newImage("gang_"+weights[j],rightPan.transform.Find("pancontain").transform,  "weightlifting_sprite", "gang_"+weights[j],true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (j*12, 0 ,0);
			}
		}
		// Here weights are parented straight to the pans, not to pancontain, so the pancontain
		// counts read by addWeight, deleteTop and PKWeight do not include them; this branch also
		// gives the animal its own collider through SetBox.
		if (position=="both") {
			for (int k = 0; k < weights.Count; k++) {
				Image tem = UguiMaker.newImage("gang_"+weights[k],leftPan.transform,  "weightlifting_sprite", "gang_"+weights[k],true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (-k*12, 0 ,0);
			}
			for (int j = 0; j < weights.Count; j++) {
				Image tem = UguiMaker.newImage("gang_"+weights[j],rightPan.transform,  "weightlifting_sprite", "gang_"+weights[j],true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (j*12, 0 ,0);
			}

			SetBox ();
		}
	}

	public void showLine(){
		if (null != areaLine) {
			areaLine.enabled = true;
		}
	}

	public void closeLine(){
		if (null != areaLine) {
			areaLine.enabled = false;
		}
	}

	/// <summary>
	/// Only hides the pans; their children stay in place.
	/// </summary>
	private void destroyWeight(){
		leftPan.active = false;
		rightPan.active = false;
	}

	//==================关闭天平能拖动
	public void closeWeightBox(){
		if (null != leftPan.GetComponent<BoxCollider2D> ()) {
			leftPan.GetComponent<BoxCollider2D> ().enabled = false;
		}
		if (null != rightPan.GetComponent<BoxCollider2D> ()) {
			rightPan.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	/// <summary>
	/// Collider on the animal itself, 120x200, with its centre 92 units above the pivot.
	/// </summary>
	public void SetBox(){
		BoxCollider2D b =gameObject.AddComponent<BoxCollider2D> ();
		b.size = new Vector2 (120, 200);
		b.offset = new Vector2 (0, 92);
	}

	///移除上面砝码
	public string deleteTop(string position){
		string str = string.Empty;
		int max = 0;
		if (position == "left") {
			max = leftContain.transform.Find ("pancontain").childCount;
			if (max > 0) {
				GameObject tem = leftContain.transform.Find ("pancontain").GetChild (max - 1).gameObject;
				str = tem.name.Split('_')[1];
				Destroy (tem);
			}
		} else if (position == "right") {
			max = rightContain.transform.Find ("pancontain").childCount;
			if (max > 0) {
				GameObject tem = rightContain.transform.Find ("pancontain").GetChild (max - 1).gameObject;
				str = tem.name.Split('_')[1];
				Destroy (tem);
			}
		}
		StopCoroutine ("TPK");
		StartCoroutine ("TPK", true);
		return str;
	}

	IEnumerator TPK(bool istanxi){
		yield return new WaitForSeconds (0.05F);
		PKWeight (istanxi);
	}

	///获取天平上面砝码数
	public int getWeight(){
		return leftContain.transform.Find ("pancontain").childCount;
	}

	/// 添加砝码
	public bool addWeight(string type,string position){
		bool flag = false;
		if (position == "left") {
			if (!checkHas (leftPan, rightPan, type)) {
				int max = leftContain.transform.Find ("pancontain").childCount;
				Image tem = UguiMaker.newImage ("gang_" + type, leftContain.transform.Find ("pancontain"), "weightlifting_sprite", "gang_" + type, true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (-max * 12, 0, 0);
				flag = true;
				PKWeight();
			}
		} else {
			if (!checkHas (rightPan, leftPan, type)) {
				flag = true;
				int max = rightContain.transform.Find ("pancontain").childCount;
				Image tem = UguiMaker.newImage ("gang_" + type, rightContain.transform.Find ("pancontain"), "weightlifting_sprite", "gang_" + type, true,LoadResourcesEnum.Ab);
				tem.transform.localPosition = new Vector3 (max * 12, 0, 0);
				PKWeight();
			}
		}
		return flag;
	}

	/// <summary>
	/// The result is the side with more weights by count, not by type: 3 against 2 gives "left", 2
	/// against 2 gives "both". An animation starts only on a change from currAn, either back to
	/// level from a lean or into a lean from level; going from "left" straight to "right" starts
	/// nothing. The chosen play method updates currAn itself.
	/// </summary>
	private string PKWeight(bool istanxi=false){
		string re = "both";
		int leftCount = leftContain.transform.Find ("pancontain").childCount;
		int rightCount = rightContain.transform.Find ("pancontain").childCount;
		if (leftCount == rightCount) {
			re = "both";
		} else if (leftCount > rightCount) {
			re = "left";
		} else {
			re = "right";
		}
		if (re == "both" && currAn == "left") {
			playLeftToBoth ();
		}
		if (re == "both" && currAn == "right") {
			playRightToBoth ();
		}
		if (re == "left" && currAn == "both") {
			if(istanxi){
				showTanxi ();
			}
			playBothToLeft ();
		}
		if (re == "right" && currAn == "both") {
			if(istanxi){
				showTanxi ();
			}
			playBothToRight ();
		}
		return re;
	}
		
	/// <summary>
	/// Returns true when type already sits on currGo or is absent from both pans; false only when
	/// it is on anotherGo alone.
	/// </summary>
	private bool checkHas(GameObject currGo, GameObject anotherGo, string type){
		bool flag = false;
		int max = currGo.transform.Find ("pancontain").childCount;
		for (int j = 0; j < max; j++) {

			if (currGo.transform.Find ("pancontain").GetChild (j).name.Split('_')[1] == type) {
				flag = true;
				break;
			}
		}
		if (!flag) {
			bool another = false;
			int contmax = anotherGo.transform.Find ("pancontain").childCount;
			for (int i = 0; i < contmax; i++) {
				if (anotherGo.transform.Find ("pancontain").GetChild (i).name .Split('_')[1]== type) {
					another = true;
					break;
				}
			}
			if (!another) {
				flag = true;
			}
		}
		return flag;
	}

	private string[] spine_name;
	/// <summary>
	/// Must run before any play method, which all index this array, e.g. 12 and 13 start a lean and
	/// 1 and 2 hold it.
	/// </summary>
	public void SetSpineName(){
		spine_name = new string[15];
		spine_name[0]="Idle";
		spine_name[1]="Load_defeated1";
		spine_name[2]="Load_defeated2";
		spine_name[3]="Load_defeated3";
		spine_name[4]="Load_defeated1_To";
		spine_name[5]="Load_defeated2_To";
		spine_name[6]="Load_defeated3_To";
		spine_name[7]="Load_easy";
		spine_name[8]="Load_no";
		spine_name[9]="Load_yes";
		spine_name[10]="Prize_defeated";
		spine_name[11]="Prize_succeed";
		spine_name[12]="To_Load_defeated1";
		spine_name[13]="To_Load_defeated2";
		spine_name[14]="To_Load_defeated3";
	}

	//设置为等待
	public void PlayIdle(){
		// Every play method clears the tracks and sets its animation on track 1, looping, so the
		// next animation starts from an empty track.
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[0], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackIdle0);
	}

	private Image num;
	private Image numImg{
		get{ 
			return num;
		}
		set{ 
			num = value;
		}
	}

	private Image sw;
	private Image shadow{
		get{ 
			return sw;
		}
		set{ 
			sw = value;
		}
	}

	/// <summary>
	/// The shadow is made the first sibling so it draws beneath the skeleton; defPos is kept for
	/// setToDefPos.
	/// </summary>
	public void setData(int id,string shadowAb,string shadowName,Vector3 defPos){
		shadow = UguiMaker.newImage ("shadow", transform, shadowAb, shadowName,false,LoadResourcesEnum.Ab);
		shadow.transform.localPosition = new Vector3 (0, 0, 0);
		shadow.transform.localScale = Vector3.one;
		shadow.transform.SetAsFirstSibling ();
		mDefPos = defPos;
		mID = id;
		mMoveok = false;
	}

	/// <summary>
	/// Adds a new "gold" image on each call, placed by getGoldPos; index selects the sprite
	/// "gold_&lt;index&gt;".
	/// </summary>
	public void showGold(int index){
		Image numGo=UguiMaker.newImage("gold",transform,"weightlifting_sprite","gold_"+index,true,LoadResourcesEnum.Ab);
		numGo.transform.localPosition = getGoldPos();
	}

	/// <summary>
	/// Badge height per prefab, 71 by default, e.g. (0, 86) for a leopard.
	/// </summary>
	private Vector3 getGoldPos(){
		Vector3 vtemp = new Vector3 (0, 71, 0);
		switch (mPrefab) {
		case "tiger":
			vtemp = new Vector3 (0, 77, 0);
			break;
		case "tortoise":
			vtemp = new Vector3 (0, 71, 0);
			break;
		case "pig":
			vtemp = new Vector3 (0, 81, 0);
			break;
		case "bruin":
			vtemp = new Vector3 (0, 71, 0);
			break;
		case "leopard":
			vtemp = new Vector3 (0, 86, 0);
			break;
		}
		return vtemp;
	}

	/// <summary>
	/// The particle object is created once under this transform at (0, 100) and replayed on later
	/// calls.
	/// </summary>
	public void showIngXing(){
		if (null == xingxing) {
			xingxing = ResManager.GetPrefab ("effect_star2", "effect_star2").GetComponent <ParticleSystem> ();
			UguiMaker.InitGameObj (xingxing.gameObject, transform, "xingxing", new Vector3 (0, 100, 0), Vector3.one);
		}
		xingxing.Play ();
	}

	/// <summary>
	/// Created once at (0, 230) and replayed on later calls.
	/// </summary>
	public void showTanxi(){
		if (null == tanxi) {
			tanxi = ResManager.GetPrefab ("weightlifting_prefab", "tanxi").GetComponent <ParticleSystem> ();
			UguiMaker.InitGameObj (tanxi.gameObject, transform, "tanxi", new Vector3 (0, 230, 0), Vector3.one);
		}
		tanxi.Play ();
	}

	/// <summary>
	/// shadow exists only after setData has run.
	/// </summary>
	public void closeShadow(){
		shadow.enabled = false;
	}

	public void showShadow(){
		shadow.enabled = true;
	}

	public void setToDefPos(){
		transform.localPosition = mDefPos;
		showShadow ();
	}

	public void playBothToBoth(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[6], true);
		currAn = "both";
	}

	public void playEasy(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[7], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackEasy);
	}

	private void callbackEasy (AnimationState state, int trackIndex, int loopCount)
	{
		PlayIdle ();
	}

	///播放否定动画
	public void playNo(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[8], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackplayNo);
	}

	/// <summary>
	/// The animation loops, so Complete fires after each loop, and the handler returns to idle when
	/// loopCount is 3.
	/// </summary>
	private void callbackplayNo (AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount == 3) {
			PlayIdle ();
		}
	}

	///播放接受动画
	public void playSucceed(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[9], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackplaySucceed);
	}

	private void callbackplaySucceed (AnimationState state, int trackIndex, int loopCount)
	{
		if (loopCount == 3) {
			PlayIdle ();
		}
	}

	/// <summary>
	/// Hides both pans before the final animation, which keeps looping with no callback.
	/// </summary>
	public void playPrizeDefeated(){
		destroyWeight ();
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[10], true);
	}

	public void playPrizeSucceed(){
		destroyWeight ();
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[11], true);
	}

	///播放天平左拉
	public void playToRightWeight(){
		if (mIsplay) {
        	WeightLiftingCtr.mtransform.playhartsound();
		}
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[1], true);
		currAn = "right";
	}
	///播放天平右拉
	public void playToLeftWeight(){
		if (mIsplay) {
			WeightLiftingCtr.mtransform.playhartsound();
		}
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[2], true);
		currAn = "left";
	}

	/// <summary>
	/// Jumps straight to the level hold animation with no transition or callback.
	/// </summary>
	public void playToBothWeight(bool isplay){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[3], true);
		currAn = "both";
	}

	///播放天平右拉结束站
	public void playRightToBoth(){
		WeightLiftingCtr.mtransform.playbothsound();
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[4], true);
		currAn = "both";
		t.Complete += new AnimationState.CompleteDelegate (callbackLeftToBoth);
	}

	///播放天平左拉结束站
	public void playLeftToBoth(){
		WeightLiftingCtr.mtransform.playbothsound();
		currAn = "both";
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[5], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackLeftToBoth);
	}

	/// <summary>
	/// Shared completion handler for both returns to level: if the left pan holds more weights than
	/// the list setWeight received, it holds level with spine_name[14]; otherwise it plays the easy
	/// animation, which goes back to idle after its first loop.
	/// </summary>
	private void callbackLeftToBoth (AnimationState state, int trackIndex, int loopCount)
	{
		if (leftContain.transform.Find ("pancontain").childCount > mWeights.Count) {
			playBothToBothWeight ();
		} else {
			playEasy();
		}
	}

	private void callbackIdle0(AnimationState state, int trackIndex, int loopCount) {

	}

	private void callbackIdle1(AnimationState state, int trackIndex, int loopCount) {
		PlayIdle ();
	}

	private void callbackIdle2(AnimationState state, int trackIndex, int loopCount) {
		PlayIdle ();
	}

	/// <summary>
	/// PlaySuc's handler goes back to idle when loopCount is 3.
	/// </summary>
	private void callbackIdleSuc(AnimationState state, int trackIndex, int loopCount) {
		if (loopCount == 3) {			
			PlayIdle ();
		}
	}

	private void callbackIdleErr(AnimationState state, int trackIndex, int loopCount) {
		PlayIdle ();
	}

	/// <summary>
	/// Level hold with no callback, so it loops until another play call.
	/// </summary>
	public void playBothToBothWeight(){
		currAn = "both";
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[14], true);

	}

	///播放天平左拉开始
	public void playBothToRight(bool isplay=true){
		mIsplay = isplay;
		currAn = "right";
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[12], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackBothToRight);
	}

	private void callbackBothToRight(AnimationState state, int trackIndex, int loopCount) {
		playToRightWeight ();
	}

	//播放天平右拉开始
	public void playBothToLeft(bool isplay=true){
		mIsplay = isplay;
		currAn = "left";
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1,spine_name[13] , true);
		t.Complete += new AnimationState.CompleteDelegate (callbackBothToLeft);
	}

	private void callbackBothToLeft(AnimationState state, int trackIndex, int loopCount) {
		playToLeftWeight ();
	}

	/// <summary>
	/// Single step: faces right (yaw 0) when moving right, otherwise mirrors with yaw 180, then
	/// places the animal at most time units from startPos toward endPos.
	/// </summary>
	public void MoveTo(Vector3 startPos,Vector3 endPos,float time){
		if (endPos.x > startPos.x) {
			transform.localEulerAngles = new Vector3 (0, 0, 0);
		} else {
			transform.localEulerAngles = new Vector3 (0, 180f, 0);
		}
		transform.localPosition = Vector3.MoveTowards (startPos, endPos,time);
	}
		
	/// <summary>
	/// Stopping by name first ends an earlier walk, so only the latest path is followed.
	/// </summary>
	public void moveLinePosition(List<Vector3> endPoss){
		StopCoroutine ("TMoveToPositions");
		StartCoroutine ("TMoveToPositions",endPoss);
	}

	/// <summary>
	/// Walks the points in order, each lowered 20 units, at 200 units per second, turning to face
	/// each new target; MoveTowards lands exactly on the target, so the equality loop ends.
	/// Finishes on idle.
	/// </summary>
	IEnumerator TMoveToPositions(List<Vector3> endPoss){
		playWalk ();
		float dis = 0.1f/endPoss.Count;
		for (int j = 0; j < endPoss.Count; j++) {
			Vector3 endPos =endPoss[j]-new Vector3(0,20,0);
			if(endPos.x>transform.localPosition.x){
				transform.localEulerAngles = new Vector3 (0, 0, 0);
			}else{
				transform.localEulerAngles = new Vector3 (0, 180f, 0);
			}
			while(transform.localPosition !=endPos){
				transform.localPosition = Vector3.MoveTowards (transform.localPosition,endPos,200* Time.deltaTime);
				yield return 0;
			}
			yield return new WaitForSeconds (.01F);
		}
		PlayIdle ();
		yield return new WaitForSeconds (.5F);
	}

	///播放走路
	public void playWalk(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[5], true);
	}

	public void PlaySuc(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[11], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackIdleSuc);
	}
	/// <summary>
	/// 答错了
	/// </summary>
	public void PlayErr(){
		mSpine.AnimationState.ClearTracks ();
		TrackEntry t = mSpine.AnimationState.SetAnimation (1, spine_name[10], true);
		t.Complete += new AnimationState.CompleteDelegate (callbackIdleErr);
	}

}
