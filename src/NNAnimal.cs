/*
 * Drives one animal character drawn with a Spine SkeletonGraphic, choosing animations, shadow art
 * and offsets by the GameObject's name and moving it with coroutines. Names in animalList use the
 * "Idle"/"Defeated"/"Succeed" animation set and a "shadow" sprite, while other names use the
 * "face_" set and a "stage" sprite. Init leads to TInit, which adds the shadow and then either
 * scales the animal in or walks it to target. SInit leads to STInit, which also builds a "machine"
 * child holding an NNMachine and brings the animal in by walking or via SEnter. SLeave and
 * SAllLeave move it away, and SAllLeave reports to NeighborNumberCtrl.gInstanse.NN1. OnEnable must
 * have run first, since it fills animalList, skg and bc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;

public class NNAnimal : MonoBehaviour
{
	/// <summary>
	/// Names that get the full-body animation set and the "shadow" sprite; it is filled once, on
	/// the first OnEnable.
	/// </summary>
	private List<string> animalList;

	/// <summary>
	/// Parent of the two machine images and the NNMachine; it is created only in STInit.
	/// </summary>
	private Transform machTr { get; set;}
	private Image shadow { get; set;}
	private SkeletonGraphic skg { get; set;}
	private BoxCollider bc { get; set;}
	/// <summary>
	/// Set true only when SAllLeave has reached its destination.
	/// </summary>
	[HideInInspector]
	public bool isLeave;
	/// <summary>
	/// True only while Walk is moving the animal.
	/// </summary>
	[HideInInspector]
	public bool isWalking;

	/// <summary>
	/// Each setup step runs only if its field is still null, so enabling the object again reuses
	/// them, but the idle animation is restarted every time. `name` is the GameObject's name, e.g.
	/// "dog" gives "Idle" and "cow" gives "face_idle".
	/// </summary>
	private void OnEnable()
	{
		if (animalList == null) {
			animalList = new List<string> ();
			animalList.Add ("bee");
			animalList.Add ("bird");
			animalList.Add ("dog");
			animalList.Add ("horse");
		}
		if (skg == null) {
			skg = GetComponentInChildren<SkeletonGraphic> ();
			skg.raycastTarget = false;
		}
		string _name = "face_idle";
		if (animalList.Contains(name)) {
			_name = "Idle";
		}
		TrackEntry trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		// Binds the three-argument Play_Idle, which plays idle again when it completes, so idle
		// loops until another Play_ method replaces the track.
		trackEntry.Complete += Play_Idle;
		if (bc == null) {
			bc = GetComponent<BoxCollider> ();
		}
	}

	private static Dictionary<string, int> drf;
	private static Dictionary<string, int> drg;

	/// <summary>
	/// Vector3.zero here means "no walk target": TInit then scales the animal in instead of
	/// walking.
	/// </summary>
	[HideInInspector]
	public Vector3 target = Vector3.zero;
	/// <summary>
	/// Captured by SInit before any movement; SLeave returns the animal here.
	/// </summary>
	private Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public int dir = -1;

	/// <summary>
	/// Set target before calling, because TInit reads it after a 0.1 second delay to choose between
	/// scaling in and walking in.
	/// </summary>
	public void Init(bool isStage = false)
	{
		StartCoroutine (TInit ());
	}

	/// <summary>
	/// Local offset of the "shadow" sprite for each animal; any name not listed keeps Vector3.zero.
	/// </summary>
	private Vector3 InitShadow()
	{
		Vector3 _pos = Vector3.zero;
		switch (name) {
		case "bruin":
			_pos = new Vector3 (0f, -85f, 0f);
			break;
		case "chook":
			_pos = new Vector3 (0f, -66f, 0f);
			break;
		case "cow":
			_pos = new Vector3 (0f, -80f, 0f);
			break;
		case "duck":
			_pos = new Vector3 (0f, -80f, 0f);
			break;
		case "goose":
			_pos = new Vector3 (0f, -80f, 0f);
			break;
		case "horse":
			_pos = new Vector3 (0f, 10f, 0f);
			break;
		case "leopard":
			_pos = new Vector3 (0f, -85f, 0f);
			break;
		case "owl":
			_pos = new Vector3 (0f, -60f, 0f);
			break;
		case "pig":
			_pos = new Vector3 (0f, -77f, 0f);
			break;
		case "pigeon":
			_pos = new Vector3 (0f, -60f, 0f);
			break;
		case "rabbit":
			_pos = new Vector3 (0f, -80f, 0f);
			break;
		case "sheep":
			_pos = new Vector3 (0f, -77f, 0f);
			break;
		case "swallow":
			_pos = new Vector3 (0f, -60f, 0f);
			break;
		case "tiger":
			_pos = new Vector3 (0f, -73f, 0f);
			break;
		case "dog":
			_pos = new Vector3 (-5f, 7f, 0f);
			break;
		case "bird":
		case "bee":
			_pos = new Vector3 (0f, 10f, 0f);
			break;
		default:
			break;
		}
		return _pos;
	}

	/// <summary>
	/// Local offset of the "stage" sprite used by animals outside animalList; unlisted names get
	/// Vector3.zero.
	/// </summary>
	private Vector3 InitStage()
	{
		Vector3 _pos = Vector3.zero;
		switch (name) {
		case "bruin":
			_pos = new Vector3 (0f, -100f, 0f);
			break;
		case "chook":
			_pos = new Vector3 (0f, -87f, 0f);
			break;
		case "cow":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "duck":
			_pos = new Vector3 (0f, -94f, 0f);
			break;
		case "goose":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "horse":
			_pos = new Vector3 (0f, -100f, 0f);
			break;
		case "leopard":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "owl":
			_pos = new Vector3 (0f, -77f, 0f);
			break;
		case "pig":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "pigeon":
			_pos = new Vector3 (0f, -77f, 0f);
			break;
		case "rabbit":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "sheep":
			_pos = new Vector3 (0f, -100f, 0f);
			break;
		case "swallow":
			_pos = new Vector3 (0f, -74f, 0f);
			break;
		case "tiger":
			_pos = new Vector3 (0f, -95f, 0f);
			break;
		case "dog":
			_pos = new Vector3 (-5f, 7f, 0f);
			break;
		case "bird":
		case "bee":
			_pos = new Vector3 (0f, 10f, 0f);
			break;
		default:
			break;
		}
		return _pos;
	}

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds (0.1f);
		Vector3 _pos;
		if (!animalList.Contains (this.name)) {
			_pos = InitStage ();
			shadow = UguiMaker.newImage ("shadow", transform, "neighbornumber_sprite", "stage", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (shadow.gameObject, transform, "shadow", _pos, Vector3.one * 0.9f);
		}
		else {
			_pos = InitShadow ();
			shadow = UguiMaker.newImage ("shadow", transform, "neighbornumber_sprite", "shadow", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (shadow.gameObject, transform, "shadow", _pos, Vector3.one * 0.9f);
		}
		// First sibling is drawn first in UGUI, so the shadow sits behind the animal's skeleton.
		shadow.rectTransform.SetAsFirstSibling ();

		if (target == Vector3.zero) {
			CtrlAnimalScale ();
		} else {
			CtrlWalkEnter ();
		}
	}

	/// <summary>
	/// initPos is recorded here, before STInit or SEnter move the animal, so SLeave has a place to
	/// return to.
	/// </summary>
	public void SInit(Vector3 _tar)
	{
		target = _tar;
		initPos = transform.localPosition;
		StartCoroutine (STInit ());
	}

	private IEnumerator STInit()
	{
		yield return new WaitForSeconds (0.1f);
		Vector3 _pos;
		if (!animalList.Contains (this.name)) {
			_pos = InitStage ();
			shadow = UguiMaker.newImage ("shadow", transform, "neighbornumber_sprite", "stage", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (shadow.gameObject, transform, "shadow", _pos, Vector3.one * 0.9f);
		}
		else {
			_pos = InitShadow ();
			shadow = UguiMaker.newImage ("shadow", transform, "neighbornumber_sprite", "shadow", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (shadow.gameObject, transform, "shadow", _pos, Vector3.one * 0.9f);
		}
		shadow.rectTransform.SetAsFirstSibling ();
		// Kept hidden until the entry ends; WalkEnter and SEnter show it again by finding the
		// child named "shadow", so that child name must stay the same.
		shadow.gameObject.SetActive (false);
		if (animalList.Contains (this.name)) {
			// Horse and dog get a machine too, but it is scaled to zero and its coroutines are
			// stopped so it stays hidden while they walk in.
			if (this.name == "horse" || this.name == "dog") {
				machTr = UguiMaker.newGameObject ("machine", transform).transform;
				Vector3 pos = InitMachinePos ();
				UguiMaker.InitGameObj (machTr.gameObject, transform, "machine", pos, Vector3.one*1.3f);
				Image _img = UguiMaker.newImage (string.Empty, machTr, "neighbornumber_sprite", "machine0", false, LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (_img.gameObject, machTr, "machine0", Vector3.zero, Vector3.one);
				_img = UguiMaker.newImage (string.Empty, machTr, "neighbornumber_sprite", "machine1", false, LoadResourcesEnum.Ab);
				UguiMaker.InitGameObj (_img.gameObject, machTr, "machine1", Vector3.zero, Vector3.one);
				NNMachine nn = machTr.gameObject.AddComponent<NNMachine> ();
				nn.Init ();
				machTr.localScale = Vector3.zero;
				nn.StopAllCoroutines ();
			}
			CtrlWalkEnter ();
		}
		else {
			// Animals outside animalList get a visible machine and arrive through SEnter instead
			// of walking.
			machTr = UguiMaker.newGameObject ("machine", transform).transform;
			Vector3 pos = InitMachinePos ();
			UguiMaker.InitGameObj (machTr.gameObject, transform, "machine", pos, Vector3.one*1.3f);

			Image _img = UguiMaker.newImage (string.Empty, machTr, "neighbornumber_sprite", "machine0", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (_img.gameObject, machTr, "machine0", Vector3.zero, Vector3.one);
			_img = UguiMaker.newImage (string.Empty, machTr, "neighbornumber_sprite", "machine1", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (_img.gameObject, machTr, "machine1", Vector3.zero, Vector3.one);
			NNMachine nn = machTr.gameObject.AddComponent<NNMachine> ();
			nn.Init ();
			StartCoroutine (SEnter ());
		}
	}

	/// <summary>
	/// Defaults to 90 units below the animal; swallow and owl sit slightly higher, while dog and
	/// horse sit at the origin.
	/// </summary>
	private Vector3 InitMachinePos()
	{
		Vector3 _pos = new Vector3 (0f, -90f, 0f);
		switch (name) {
		case "swallow":
			_pos = new Vector3 (0f, -76f, 0f);
			break;
		case "owl":
			_pos = new Vector3 (0f, -75f, 0f);
			break;
		case "dog":
		case "horse":
			_pos = Vector3.zero;
			break;
		default:
			break;
		}
		return _pos;
	}

	public void CtrlWalkEnter()
	{
		StartCoroutine (WalkEnter());
	}

	private IEnumerator WalkEnter()
	{
		// The collider is off for the whole move, so raycasts miss the animal until it has
		// arrived.
		bc.enabled = false;
		yield return new WaitForSeconds (0.1f);
		transform.Find ("shadow").gameObject.SetActive (true);
		Play_Walk ();
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 _init = transform.localPosition;
		Vector3 _tar = target;
		// About 100 steps, each waiting 0.01 seconds. Easing by sin² gives a slow start and a slow
		// end: at i = 0.5, p ≈ 0.707 and p² = 0.5, the midpoint.
		for (float i = 0f; i <= 1f; i += 0.01f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Lerp (_init, _tar, p*p);
			yield return wf;
		}
		// Float steps can stop just short of 1, so the position is snapped to the exact target.
		transform.localPosition = _tar;
		bc.enabled = true;
		Play_Idle ();
	}

	public void CtrlWalk(Vector3 _tar, Vector3 _dir)
	{
		StartCoroutine (Walk(_tar, _dir));
	}

	private IEnumerator Walk(Vector3 tar, Vector3 _dir)
	{
		bc.enabled = false;
		isWalking = true;
		yield return new WaitForSeconds (0.1f);
		// The rotation is applied before moving; e.g. (0,180,0) makes the animal face the other
		// way.
		transform.localEulerAngles = _dir;
		Play_Walk ();
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Vector3 _init = transform.localPosition;
		Vector3 _tar = tar;
		for (float i = 0f; i <= 1f; i += 0.01f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Lerp (_init, _tar, p*p);
			yield return wf;
		}
		isWalking = false;
		transform.localPosition = _tar;
		Play_Idle ();
		bc.enabled = true;
	}

	public void SCtrlEnter()
	{
		// Stopping first keeps two coroutines from writing localPosition at the same time.
		StopAllCoroutines ();
		StartCoroutine (SEnter());
	}

	/// <summary>
	/// Needs an NNMachine child, created in STInit. Slerp moves along an arc around the local
	/// origin instead of a straight line, and p without squaring starts fast and ends slow over
	/// about 50 steps.
	/// </summary>
	private IEnumerator SEnter()
	{
		float p = 0f;
		NNMachine nna = transform.GetComponentInChildren<NNMachine> ();
		nna.angle = 30f;
		nna.CtrlScaleOne();
		Vector3 init = transform.localPosition;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
	
		for (float i = 0f; i <= 1f; i += 0.02f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Slerp (init, target, p);
			yield return wf;
		}
		transform.localPosition = target;
		transform.Find ("shadow").gameObject.SetActive (true);
		nna.CtrlScaleZero();
		yield break;
	}

	public void CtrlSLeave()
	{
		StopAllCoroutines ();
		StartCoroutine (SLeave());
	}

	/// <summary>
	/// Runs the entry in reverse, toward initPos. It then deactivates the object, and OnDisable
	/// stops any coroutines still running.
	/// </summary>
	private IEnumerator SLeave()
	{
		NNMachine nna = transform.GetComponentInChildren<NNMachine> ();
		nna.angle = -30f;
		nna.CtrlScaleOne();
		yield return new WaitForSeconds (0.1f);
		transform.Find ("shadow").gameObject.SetActive (false);
		float p = 0f;
		Vector3 _tar = transform.localPosition;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1f; i += 0.02f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Slerp (_tar, initPos, p);
			yield return wf;
		}
		transform.localPosition = initPos;
		gameObject.SetActive (false);
	}

	public void SCtrlAllLeave(Vector3 _tar)
	{
		StopAllCoroutines ();
		StartCoroutine (SAllLeave(_tar));
	}

	private IEnumerator SAllLeave(Vector3 tar)
	{
		yield return new WaitForSeconds (0.1f);
		NNMachine nna = transform.GetComponentInChildren<NNMachine> ();
		transform.Find ("shadow").gameObject.SetActive (false);
		float p = 0f;
		Vector3 init = transform.localPosition;
		// When tar is zero, the animal exits at y = 510 with x from the integer Random.Range, -800
		// up to 799.
		Vector3 _tar = new Vector3 (Random.Range (-800, 800), 510f, 0f);
		if (tar != Vector3.zero) {
			_tar = tar;
		}
		WaitForSeconds wf = new WaitForSeconds (0.01f);

		// Under "upR" or "downR" the animal walks out with its shadow and with the machine hidden.
		// Otherwise the machine is shown.
		if (transform.parent.name == "upR" || transform.parent.name == "downR") {
			transform.Find ("shadow").gameObject.SetActive (true);
			if (nna != null) {
				nna.transform.localScale = Vector3.zero;
			}
			// localEulerAngles.y lies in 0–360, so a rotation of 180 flips to 0, and 0 flips to
			// 180, turning the animal around.
			if (transform.localEulerAngles.y > 0f) {
				transform.localEulerAngles = Vector3.zero;
			} else {
				transform.localEulerAngles = new Vector3 (0f, 180f, 0f);
			}
			Play_Walk ();
		} else {
			if (nna != null) {
				nna.CtrlScaleOne();
			}
		}
	
		for (float i = 0f; i <= 1f; i += 0.01f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Lerp (init, _tar, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		isLeave = true;
		// LeaveFinish is called only when NN1 exists; isLeave is set either way.
		if (NeighborNumberCtrl.gInstanse.NN1 != null) {
			NeighborNumberCtrl.gInstanse.NN1.LeaveFinish ();
		}
	}

	public void CtrlAnimalScale()
	{
		StopAllCoroutines ();
		StartCoroutine (AnimalScale());
	}

	private IEnumerator AnimalScale()
	{
		yield return new WaitForSeconds (0.2f);
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		// Steps of 0.12 give nine samples (i = 0 … 0.96), so the final snap to Vector3.one is what
		// completes the growth.
		for (float i = 0f; i <= 1f; i += 0.12f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, p);
			yield return wf;
		}
		transform.localScale = Vector3.one;
	}

	public void CtrlAnimalZero()
	{
		StopAllCoroutines ();
		StartCoroutine (AnimalScaleZero());
	}

	private IEnumerator AnimalScaleZero()
	{
		yield return new WaitForSeconds (0.1f);
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		// Steps of 0.08 give thirteen samples before the snap to zero, and then the object is
		// deactivated.
		for (float i = 0f; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, p);
			yield return wf;
		}
		transform.localScale = Vector3.zero;
		gameObject.SetActive (false);
	}

	public void Play_Idle()
	{
		
		TrackEntry trackEntry = null;
		string _name = "face_idle";
		if (animalList.Contains (name)) {
			_name = "Idle";
		}
		// Clearing the tracks first drops any queued walk or success entries along with their
		// Complete handlers.
		skg.AnimationState.ClearTracks();
		trackEntry =skg.AnimationState.SetAnimation (0,_name , false);
		trackEntry.Complete += Play_Idle;
	}

	public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
	{

		skg.AnimationState.ClearTracks();
		string _name = "face_idle";
		if (animalList.Contains (name)) {
			_name = "Idle";
		}
		TrackEntry trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// Plays once and then returns to the idle loop through Play_Idle.
	/// </summary>
	public void Play_Defeated()
	{

		skg.AnimationState.ClearTracks();
		string _name = "face_sayno";
		if (animalList.Contains (name)) {
			_name = "Defeated";
		}
		TrackEntry trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// The completion handler plays the success animation a second time and then hands over to
	/// idle. Bird uses "Succeed_fly".
	/// </summary>
	public void Play_Succeed()
	{
		skg.AnimationState.ClearTracks();
		string _name = "face_sayyes";
		if (animalList.Contains (name)) {
			_name = "Succeed";
			if (name == "bird") {
				_name = "Succeed_fly";
			}
		}
		TrackEntry trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		trackEntry.Complete += Play_Succeed;
	}

	private void Play_Succeed(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string _name = "face_sayyes";
		if (animalList.Contains (name)) {
			_name = "Succeed";
			if (name == "bird") {
				_name = "Succeed_fly";
			}
		}
		TrackEntry trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// Bird flies ("Idle_fly"), bee uses "Idle", and every other name uses "Walk". The completion
	/// chain repeats this until another Play_ method clears the track.
	/// </summary>
	public void Play_Walk()
	{
		TrackEntry trackEntry = null;
		string _name = "Walk";
		if (name == "bird") {
			_name = "Idle_fly";
		}
		if (name == "bee") {
			_name = "Idle";
		}
		skg.AnimationState.ClearTracks();
		trackEntry =skg.AnimationState.SetAnimation (0, _name, false);
		trackEntry.Complete += Play_Walk;
	}

	public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		string _name = "Walk";
		if (name == "bird") {
			_name = "Idle_fly";
		}
		if (name == "bee") {
			_name = "Idle";
		}
		// The track was just cleared, and the new entry registers this handler again, so walking
		// keeps looping.
		TrackEntry trackEntry =skg.AnimationState.AddAnimation (0, _name, false, 0f);
		trackEntry.Complete += Play_Walk;
	}

	/// <summary>
	/// SLeave and AnimalScaleZero both end by deactivating the object, which reaches this method.
	/// </summary>
	private void OnDisable()
	{
		StopAllCoroutines ();
	}
}
