/*
 * Drives one of three animal panels in a counting game, picking its role from its GameObject's
 * name. 'middle' flies a random group of one species onto a 3×3 grid at start. 'left' and 'right'
 * each build a confirm button with add and sub buttons that fly animals in or out every half
 * second while held; their slots come from GetTargetPos and go back through GetTargetBackLastPos,
 * with flynumber counting placed animals. A confirm press runs CheckLeft or CheckRight and then
 * TCheck, which wants left one animal fewer and right one more than middle. The static clickLeft
 * and clickRight flags let one panel's check see another panel's accepted result; full success
 * plays rewards, narration and fly-offs, then resets the level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using System.Linq;

public class AnimalsPlace : MonoBehaviour
{
	#region 对象属性
	
	/// <summary>
	/// Grid cursor for the next left/right slot. It starts at (-110, 110), is moved forward by
	/// GetTargetPos and is moved back by GetTargetBackLastPos.
	/// </summary>
	Vector3 initPos{ get; set; }
	/// <summary>
	/// Number of animals this panel has placed through GetTargetPos. Child 0 is the button, so this
	/// is also the child index of the newest animal that LeftOff and RightOff send away.
	/// </summary>
	int flynumber{ get; set; }
	SoundManager soundMgr{ get; set; }
	/// <summary>
	/// Hint hand made by CreateHand; it is destroyed on the left panel's first add press.
	/// </summary>
	GameObject _handEffect { get; set; }
	#endregion

	#region 对象变量

	/// <summary>
	/// Static, so all three panels share these flags. A panel sets its flag when its own count is
	/// accepted, TCheck on any panel reads them, and they are cleared only after a full success.
	/// </summary>
	private static bool clickRight = false;
	private static bool clickLeft = false;
	/// <summary>
	/// Held state of this panel's add and sub buttons; the OneByOne loops keep adding or removing
	/// only while these stay true.
	/// </summary>
	private bool isAddDown;
	private bool isMinusDown;

	/// <summary>
	/// Stack of slots handed out by GetTargetPos and popped by GetTargetBackLastPos, so a removal
	/// frees the most recently filled slot.
	/// </summary>
	List<Vector3> posBackList = new List<Vector3>();
	/// <summary>
	/// Nine middle-grid slots filled in Init: indices 0-2 at y -40, 3-5 at y 110 and 6-8 at y -190,
	/// each row at x -110, 0 and 110.
	/// </summary>
	List<Vector3> posList = new List<Vector3>();

	#endregion 对象变量

	#region 对象方法

    void Start()
    {
		StartCoroutine(Init());
    }

	#region 初始化协程和方法
	private IEnumerator Init(){
		yield return new WaitForSeconds (.01f);
		posBackList.Clear ();
		// Reset the cursor to the top-left cell, which the left and right grids fill first.
		initPos = new Vector3 (-110, 110, 0);
		posList.Clear ();
		Vector3 init = Vector3.zero;
		// Rows are added middle, top, bottom, so posList is not in top-to-bottom order;
		// MiddleEnter's layering by index depends on this order.
		for (int i = 0; i < 3; i++) {
			init.x = -110 + i * 110;
			init.y = -40;
			posList.Add (init);
		}
		for (int i = 0; i < 3; i++) {
			init.x = -110 + i * 110;
			init.y = 110;
			posList.Add (init);
		}
		for (int i = 0; i < 3; i++) {
			init.x = -110 + i * 110;
			init.y = -190;
			posList.Add (init);
		}

		// The sound manager is added if missing. The fly-in and every button handler call it, so
		// it must exist before either runs.
		if (soundMgr == null) {
			soundMgr = gameObject.AddComponent<SoundManager> ();
		}

		/*******************动物飞入的动画********************/
		StartCoroutine (AnimalsFlyEnter());
		// AnimalsFlyEnter is not awaited, so buttons are registered after a fixed two-second wait,
		// not after the fly-in ends.
		yield return new WaitForSeconds (2);
		/*******************注册左右面板的按钮********************/
		StartCoroutine (RegisterButtonClick());
	}

	private IEnumerator AnimalsFlyEnter(){
		// Only the panel named 'middle' has an entry animation; left and right start empty and the
		// player fills them.
		switch (name) {
		case "middle":
			StartCoroutine (MiddleEnter());
			break;
		case "left":
			break;
		case "right":
			break;
		default:
			break;
		}
		yield break;
	}

	/// <summary>
	/// Spawns a group of one random species under 'middle', one animal every 0.1 s. Each animal
	/// flies from a random point below the screen (x -500..500, y -600) to the next posList slot.
	/// </summary>
	private IEnumerator MiddleEnter(){
		List<string> animals = new List<string> {
			"Bee", "Cat", "Tortoise","chook", "duck", "pig", "sheep"
		};
		float xMin = -500;
		float xMax = 500;
		float yMin = -600;
		float posX = Random.Range(xMin, xMax);
		// This local hides the initPos property, so the middle fly-in leaves the cursor used by
		// GetTargetPos untouched.
		Vector3 initPos = new Vector3(posX, yMin,0);
		string animal_name = animals[Random.Range(0, animals.Count)];

		int middleAnimalNumber = LittleAnimalFriendsCtrl.gInstanse.LA1.middle_animalNumber;
		// For a non-negative draw the count is 2 to middleAnimalNumber + 1; for example, a draw of
		// 30 with middleAnimalNumber 5 gives 30 % 5 + 2 = 2. The count indexes posList, which has
		// nine slots, so it must not exceed nine.
		int number = Common.GetRandNumber (21, 51) % middleAnimalNumber + 2;

		WaitForSeconds wf = new WaitForSeconds (.1f);
		for (int i = 0; i < number; i++) {
			GameObject animal = ResManager.GetPrefab ("littleanimalfriends_prefab", animal_name);
			Transform parent = GameObject.Find ("middle").transform;
			Vector3 scale = animal.transform.localScale;
			animal.transform.SetParent (parent);
			// The scale is saved before SetParent and restored afterwards, so reparenting keeps
			// the prefab's own scale.
			animal.transform.localScale = scale;
			animal.name = animal_name;
			soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
			AnimalPlay ap = animal.AddComponent<AnimalPlay> ();
			ap.Init(initPos, posList[i]);
			posX = Random.Range(xMin, xMax);
			initPos = new Vector3(posX, yMin, 0);

			// Sibling order is drawing order in the UI. The y 110 row (slots 3-5) is moved first
			// and drawn behind; the y -190 row (slots 6-8) is moved last and drawn in front.
			if (i >= 3 && i <= 5) {
				animal.transform.SetAsFirstSibling ();
			} else if (i > 5) {
				animal.transform.SetAsLastSibling ();
			}

			yield return wf;
		}
	}

	/// <summary>
	/// Adds one animal to the left panel. Ten children means the button plus nine animals, so every
	/// slot is taken and nothing happens. The first animal's species excludes those shown in the
	/// middle and on the right; later animals copy the species at child 1, so a panel holds a
	/// single kind.
	/// </summary>
	private IEnumerator LeftEnter(){
		if (transform.childCount == 10) {
			yield break;
		}
		List<string> animals = new List<string> {
			"Bee", "Cat", "Tortoise","chook", "duck", "pig", "sheep"
		};
		Transform middle = transform.parent.Find ("middle");
		Transform right = transform.parent.Find ("right");
		string animal_name = string.Empty;
		int leftChildCount = transform.childCount;
		if (leftChildCount == 1) {
			// Middle child 0 and right child 1 are the first animals of those panels, because the
			// right panel's child 0 is its button.
			if (middle.childCount > 0) {
				Transform middleChild = middle.GetChild (0);
				animals.Remove (middleChild.name);
			}
			if (right.childCount > 1) {
				Transform rightChild = right.GetChild (1);
				animals.Remove (rightChild.name);
			}
			animal_name = animals[Random.Range(0, animals.Count)];
		} else {
			animal_name = transform.GetChild (1).name;
		}
		float xMin = -500;
		float xMax = 500;
		float yMin = -700;
		float posX = Random.Range(xMin, xMax);
		float posY = 0;
		// The start x is anywhere in -500..500. Past x -330 the animal may start at any height
		// from -700 to 0, so it enters from the side; otherwise it rises from y -700.
		if (posX < -330) {
			float yMax = 0;
			posY = Random.Range(yMin, yMax);
		} else {
			posY = yMin;
		}
		Vector3 initPos = new Vector3(posX, posY,0);
		GameObject animal = ResManager.GetPrefab ("littleanimalfriends_prefab", animal_name);
		Transform parent = GameObject.Find ("left").transform;
		Vector3 scale = animal.transform.localScale;
		animal.transform.SetParent (parent);
		animal.transform.localScale = scale;
		animal.name = animal_name;
		soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
		AnimalPlay ap = animal.AddComponent<AnimalPlay> ();
		// GetTargetPos returns the next free slot and records it, so LeftOff can give it back.
		ap.Init(initPos, GetTargetPos());
		posX = Random.Range(xMin, xMax);
		initPos = new Vector3(posX, yMin, 0);
		yield break;
	}

	/// <summary>
	/// Removes the newest animal, using flynumber as its child index because the button is child 0.
	/// The animal is moved up to the panel's parent first, so this panel's childCount and later
	/// checks stop counting it while it flies off. Its slot is then returned to the cursor.
	/// </summary>
	private IEnumerator LeftOff(){
		int fly_number = flynumber;

		if (fly_number == 0) {
			yield break;
		}

		Transform flyChild = transform.GetChild (flynumber);
		Transform parent = flyChild.parent.parent;
		flyChild.SetParent (parent);
		soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
		AnimalPlay ap = flyChild.GetComponent<AnimalPlay> ();
		ap.StartCoroutine (ap.AnimalFlyOff (false));
		GetTargetBackLastPos ();
		yield break;
	}

	/// <summary>
	/// Mirror of LeftEnter for the right panel. The first species avoids those of the middle and
	/// left panels, and side entries start past x 330.
	/// </summary>
	private IEnumerator RightEnter(){
		if (transform.childCount == 10) {
			yield break;
		}
		List<string> animals = new List<string> {
			"Bee", "Cat", "Tortoise","chook", "duck", "pig", "sheep"
		};
		Transform middle = transform.parent.Find ("middle");
		Transform left = transform.parent.Find ("left");
		string animal_name = string.Empty;
		int rightChildCount = transform.childCount;
		if (rightChildCount == 1) {
			if (middle.childCount > 0) {
				Transform middleChild = middle.GetChild (0);
				animals.Remove (middleChild.name);
			}
			if (left.childCount > 1) {
				Transform leftChild = left.GetChild (1);
				animals.Remove (leftChild.name);
			}
			animal_name = animals[Random.Range(0, animals.Count)];
		} else {
			animal_name = transform.GetChild (1).name;
		}
		float xMin = -500;
		float xMax = 500;
		float yMin = -700;
		float posX = Random.Range(xMin, xMax);
		float posY = 0;
		if (posX > 330) {
			float yMax = 0;
			posY = Random.Range(yMin, yMax);
		} else {
			posY = yMin;
		}
		Vector3 initPos = new Vector3(posX, posY,0);
		GameObject animal = ResManager.GetPrefab ("littleanimalfriends_prefab", animal_name);
		Transform parent = GameObject.Find ("right").transform;
		Vector3 scale = animal.transform.localScale;
		animal.transform.SetParent (parent);
		animal.transform.localScale = scale;
		animal.name = animal_name;
		soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.1f);
		AnimalPlay ap = animal.AddComponent<AnimalPlay> ();
		ap.Init(initPos, GetTargetPos());
		posX = Random.Range(xMin, xMax);
		initPos = new Vector3(posX, yMin, 0);
		yield break;
	}

	/// <summary>
	/// Same as LeftOff, for the right panel.
	/// </summary>
	private IEnumerator RightOff(){
		int fly_number = flynumber;

		if (fly_number == 0) {
			yield break;
		}

		Transform flyChild = transform.GetChild (flynumber);
		Transform parent = flyChild.parent.parent;
		flyChild.SetParent (parent);
		soundMgr.PlayShort("littleanimalfriends_sound", "animalfly", 0.2f);
		AnimalPlay ap = flyChild.GetComponent<AnimalPlay> ();
		ap.StartCoroutine (ap.AnimalFlyOff (false));
		GetTargetBackLastPos ();
		yield break;
	}

	/// <summary>
	/// Accepts the left count when it is one fewer than middle's. childTotal drops the button, and
	/// middle has no button, so middleTotal is its animal count minus one; with 5 middle animals,
	/// left needs 4. On acceptance it sets the shared clickLeft and turns off raycasts so the left
	/// buttons stop reacting. TCheck runs either way.
	/// </summary>
	private IEnumerator CheckLeft(){
		int childTotal = transform.childCount - 1;
		Transform middle = transform.parent.Find ("middle");
		int middleTotal = middle.childCount - 1;
		if (childTotal == middleTotal) {
			clickLeft = true;
			Transform btnleft = transform.Find ("btnleft");
			btnleft.GetComponent<Image> ().raycastTarget = false;
			btnleft.Find ("add").GetComponent<Image> ().raycastTarget = false;
			btnleft.Find ("sub").GetComponent<Image> ().raycastTarget = false;
		}
		StartCoroutine (TCheck ());
		yield break;
	}

	/// <summary>
	/// Accepts the right count when it is one more than middle's; with 5 middle animals, the right
	/// panel needs 6 animals, which is 7 children.
	/// </summary>
	private IEnumerator CheckRight(){
		int childTotal = transform.childCount - 1;
		Transform middle = transform.parent.Find ("middle");
		int middleTotal = middle.childCount + 1;
		if (childTotal == middleTotal) {
			clickRight = true;
			Transform btnright = transform.Find ("btnright");
			btnright.GetComponent<Image> ().raycastTarget = false;
			btnright.Find ("add").GetComponent<Image> ().raycastTarget = false;
			btnright.Find ("sub").GetComponent<Image> ().raycastTarget = false;
		}
		StartCoroutine (TCheck ());
		yield break;
	}

	#endregion 初始化协程和方法

	#region 主体界面（左右界面的按钮监听）
	/// <summary>
	/// Builds the confirm button with add and sub children for the left or right panel and wires
	/// press and release handlers; the middle panel gets none. Each press swaps a sprite to its
	/// Down version and each release swaps it back.
	/// </summary>
	private IEnumerator RegisterButtonClick(){
		string name = this.name;
		switch (name) {
		case "left":
			#region 控制左侧面板的按钮
			Image btnleft = UguiMaker.newImage ("btnleft", transform, "littleanimalfriends_sprite", "btnRightUp");
			btnleft.SetNativeSize ();
			// The confirm button sits at x 942 and its add and sub children are offset by -940,
			// which puts them near x 2 of the panel.
			UguiMaker.InitGameObj (btnleft.gameObject, transform, "btnleft", new Vector3 (942, -300, 0), Vector3.one);
			Image btnUp = UguiMaker.newImage ("add", btnleft.rectTransform, "littleanimalfriends_sprite", "addUp");
			btnUp.SetNativeSize ();
			UguiMaker.InitGameObj (btnUp.gameObject, btnleft.rectTransform, "add", new Vector3(-940, 40, 0), Vector3.one * 1.5f);
			Image btnDown = UguiMaker.newImage ("sub", btnleft.rectTransform, "littleanimalfriends_sprite", "subUp");
			btnDown.SetNativeSize ();
			UguiMaker.InitGameObj (btnDown.gameObject, btnleft.rectTransform, "sub", new Vector3(-940, -40, 0), Vector3.one * 1.5f);

			// Only the left panel starts the hint hand.
			StartCoroutine (CreateHand ());

			EventTriggerListener.Get (btnleft.gameObject).onDown = (GameObject go) => {
				btnleft.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "btnRightDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "buttonDown");
			};
			EventTriggerListener.Get (btnleft.gameObject).onUp = (GameObject go) => {
				btnleft.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "btnRightUp");
				soundMgr.PlayShort("littleanimalfriends_sound", "buttonUp");
				// The check runs on release, after the sprite and sound have been reset.
				StartCoroutine (CheckLeft ());
			};
			EventTriggerListener.Get (btnUp.gameObject).onDown = (GameObject go) => {
				btnUp.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "addDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "add_sub");
				// The first add press removes the hint hand if CreateHand has made one.
				if(_handEffect != null)
				{
					Destroy(_handEffect);
				}
				// The flag must be set before the loop starts, because LeftEnterOneByOne stops as
				// soon as it reads false.
				isAddDown = true;
				StartCoroutine(LeftEnterOneByOne());
			};
			EventTriggerListener.Get (btnUp.gameObject).onUp = (GameObject go) => {
				// Clearing the flag ends the repeating add loop at its next check.
				isAddDown = false;
				btnUp.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "addUp");
			};
			EventTriggerListener.Get (btnDown.gameObject).onDown = (GameObject go) => {
				btnDown.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "subDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "add_sub");
				isMinusDown = true;
				StartCoroutine(LeftOffOneByOne());
			};
			EventTriggerListener.Get (btnDown.gameObject).onUp = (GameObject go) => {
				isMinusDown = false;
				btnDown.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "subUp");
			};
			#endregion 控制左侧面板的按钮
			break;
		case "right":
			#region 控制右侧面板的按钮
			Image btnRight = UguiMaker.newImage ("btnright", transform, "littleanimalfriends_sprite", "btnRightUp");
			btnRight.SetNativeSize ();
			UguiMaker.InitGameObj (btnRight.gameObject, transform, "btnright", new Vector3 (182, -300, 0), Vector3.one);
			Image rbtnUp = UguiMaker.newImage ("add", btnRight.rectTransform, "littleanimalfriends_sprite", "addUp");
			rbtnUp.SetNativeSize ();
			UguiMaker.InitGameObj (rbtnUp.gameObject, btnRight.rectTransform, "add", new Vector3(-180, 40, 0), Vector3.one * 1.5f);
			Image rbtnDown = UguiMaker.newImage ("sub", btnRight.rectTransform, "littleanimalfriends_sprite", "subUp");
			rbtnDown.SetNativeSize ();
			UguiMaker.InitGameObj (rbtnDown.gameObject, btnRight.rectTransform, "sub", new Vector3(-180, -40, 0), Vector3.one * 1.5f);
			
			EventTriggerListener.Get (btnRight.gameObject).onDown = (GameObject go) => {
				btnRight.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "btnRightDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "buttonDown");
			};
			EventTriggerListener.Get (btnRight.gameObject).onUp = (GameObject go) => {
				btnRight.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "btnRightUp");
				soundMgr.PlayShort("littleanimalfriends_sound", "buttonUp");
				StartCoroutine (CheckRight ());
			};
			EventTriggerListener.Get (rbtnUp.gameObject).onDown = (GameObject go) => {
				rbtnUp.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "addDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "add_sub");
				isAddDown = true;
				StartCoroutine(RightEnterOneByOne());
			};
			EventTriggerListener.Get (rbtnUp.gameObject).onUp = (GameObject go) => {
				isAddDown = false;
				rbtnUp.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "addUp");
			};
			EventTriggerListener.Get (rbtnDown.gameObject).onDown = (GameObject go) => {
				rbtnDown.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "subDown");
				soundMgr.PlayShort("littleanimalfriends_sound", "add_sub");
				isMinusDown = true;
				StartCoroutine(RightOffOneByOne());
			};
			EventTriggerListener.Get (rbtnDown.gameObject).onUp = (GameObject go) => {
				isMinusDown = false;
				rbtnDown.sprite = ResManager.GetSprite("littleanimalfriends_sprite", "subUp");
			};
			// The right confirm button starts hidden, and TCheck shows it once the left count is
			// accepted. Its add and sub children keep their own images, so they stay visible.
			btnRight.GetComponent<Image> ().enabled = false;
			#endregion
			break;
		default:
			break;
		}
		yield break;
		
	}

	#endregion 主体界面（左右界面的按钮监听）

	/// <summary>
	/// Adds one animal at once and another every 0.5 s while add is held. The counter only grows,
	/// so the loop ends only through the isAddDown breaks. The body never runs if the panel already
	/// has ten or more children; LeftEnter itself refuses animals once the panel is full.
	/// </summary>
	private IEnumerator LeftEnterOneByOne()
	{
		WaitForSeconds wf = new WaitForSeconds(.5f);
		int leftNumber = 10 - transform.childCount;
		for (int i = leftNumber; i > 0; i++)
		{
			if (!isAddDown)
			{
				break;
			}
			StartCoroutine(LeftEnter());
			leftNumber = 10 - transform.childCount;
			if (!isAddDown)
			{
				break;
			}
			yield return wf;
		}
	}

	/// <summary>
	/// Same pattern for removal: it runs only if the panel holds at least one animal and stops when
	/// sub is released. LeftOff does nothing once flynumber is zero.
	/// </summary>
	private IEnumerator LeftOffOneByOne()
	{
		WaitForSeconds wf = new WaitForSeconds(.5f);
		int leftNumber = transform.childCount - 1;
		for (int i = leftNumber; i > 0; i++)
		{
			if (!isMinusDown)
			{
				break;
			}
			StartCoroutine(LeftOff());
			leftNumber = transform.childCount - 1;
			if (!isMinusDown)
			{
				break;
			}
			yield return wf;
		}
		
	}

	/// <summary>
	/// Right-panel twin of LeftEnterOneByOne.
	/// </summary>
	private IEnumerator RightEnterOneByOne()
	{
		WaitForSeconds wf = new WaitForSeconds(.5f);
		int leftNumber = 10 - transform.childCount;
		for (int i = leftNumber; i > 0; i++)
		{
			if (!isAddDown)
			{
				break;
			}
			StartCoroutine(RightEnter());
			leftNumber = 10 - transform.childCount;
			if (!isAddDown)
			{
				break;
			}
			yield return wf;
		}
	}

	/// <summary>
	/// Right-panel twin of LeftOffOneByOne.
	/// </summary>
	private IEnumerator RightOffOneByOne()
	{
		WaitForSeconds wf = new WaitForSeconds(.5f);
		int leftNumber = transform.childCount - 1;
		for (int i = leftNumber; i > 0; i++)
		{
			if (!isMinusDown)
			{
				break;
			}
			StartCoroutine(RightOff());
			leftNumber = transform.childCount - 1;
			if (!isMinusDown)
			{
				break;
			}
			yield return wf;
		}
		
	}

	/// <summary>
	/// After 20 s, and only on a first play, shows a pointing hand on the left confirm button if
	/// neither left nor right holds an animal yet. It is rotated 80 degrees and animated by
	/// HandEffect.
	/// </summary>
	private IEnumerator CreateHand()
	{
		yield return new WaitForSeconds(20);
		Transform btnleft = transform.Find ("btnleft");
		Transform right = transform.parent.Find("right");
		
		if (LittleAnimalFriendsCtrl.gInstanse.LA1.isFirst)
		{
			// A childCount above 1 means an animal is present, because child 0 is the button.
			if (transform.childCount > 1 || right.childCount > 1)
			{
				yield break;
			}

			_handEffect = UguiMaker.newGameObject("handEffect", btnleft);
			_handEffect = UguiMaker.InitGameObj(_handEffect, btnleft, "handEffect", new Vector3(-925, -15, 0), Vector3.one*1.2f);
			_handEffect.transform.rotation = Quaternion.Euler(0,0,80);
			HandEffect he = _handEffect.GetComponent<HandEffect>();
			// The effect coroutine is started only when the component is added here.
			if (he == null)
			{
				he = _handEffect.AddComponent<HandEffect>();
				he.StartCoroutine(he.PlayHandEffect(_handEffect.transform));
			}
		}
	}

	/// <summary>
	/// Judges the whole round from the three panels' counts. On left and right, children from index
	/// 1 on are animals; every middle child is an animal.
	/// </summary>
	private  IEnumerator TCheck(){
		Transform parent = transform.parent;
		Transform middle = parent.Find ("middle");
		Transform left = parent.Find ("left");
		Transform right = parent.Find ("right");
		// Once left is accepted, right's child 0, its confirm button, is made visible.
		if (clickLeft) {
			Transform right1 = right.GetChild (0);
			right1.GetComponent<Image> ().enabled = true;
		}
		int _leftN = left.childCount - 1;
		int _rightN = right.childCount - 1;
		int _middleN = middle.childCount;
		// Success needs left = middle - 1 and right = middle + 1, for example 4, 5 and 6. The
		// right buttons are then locked.
		if (_leftN == (_middleN - 1) && _rightN == (_middleN + 1)) {
			Transform btnright = right.Find ("btnright");
			btnright.GetComponent<Image> ().raycastTarget = false;
			btnright.Find ("add").GetComponent<Image> ().raycastTarget = false;
			btnright.Find ("sub").GetComponent<Image> ().raycastTarget = false;

			#region 答对ok的组件
			GameObject effect = ResManager.GetPrefab ("littleanimalfriends_prefab", "effect_star");
			UguiMaker.InitGameObj (effect, transform.parent, "effect", new Vector3 (562, -287, 0), Vector3.one);
			ParticleSystem ps = effect.GetComponent<ParticleSystem> ();
			if (!ps.isPlaying) {
				soundMgr.PlayOnly ("littleanimalfriends_sound", "stareffect");
				ps.Play ();
				// The star effect object is destroyed two seconds after it starts.
				Destroy (effect, 2);
			}
			#endregion

			Transform animalChild = null;
			for (int i = 1; i < left.childCount; i++) {
				animalChild = left.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.PlaySuccess ();
			}

			for (int i = 1; i < right.childCount; i++) {
				animalChild = right.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.PlaySuccess ();
			}

			for (int i = 0; i < middle.childCount; i++) {
				AnimalPlay ap = middle.GetChild (i).GetComponent<AnimalPlay> ();
				ap.PlaySuccess ();
			}

			// The correct answer is recorded before the waits below.
			GlobalParam.AddQuesCorrect();
			yield return new WaitForSeconds (3);
			// Any clip on the AudioSource of the panels' grandparent is stopped before the
			// narration plays.
			AudioSource _audio = transform.parent.parent.GetComponent<AudioSource>();
			if (_audio.isPlaying) {
				_audio.Stop();
			}
			// Clip names come from the lowercased species at child 1 of each panel. The middle
			// panel has a child 1 because its group holds at least two animals.
			string left_animalCount = left.GetChild (1).name.ToLower ();
			string right_animalCount = right.GetChild (1).name.ToLower ();
			string middle_animalCount = middle.GetChild (1).name.ToLower ();

			// The two language lists differ only in the last two clips, the middle species and the
			// final tip, whose order is swapped.
			if (ApkInfo.IsChinese()) {
				soundMgr.PlaySoundList("littleanimalfriends_sound", new List<string>() {
					left_animalCount + ApkInfo.GetTipsLastName(), 
					"game-tips3-2-6-5" + ApkInfo.GetTipsLastName(), 
					right_animalCount + ApkInfo.GetTipsLastName(),
					"game-tips3-2-6-6" + ApkInfo.GetTipsLastName(), 
					middle_animalCount + ApkInfo.GetTipsLastName(), 
					"game-tips3-2-6-7" + ApkInfo.GetTipsLastName() 
				});
			} else {
				soundMgr.PlaySoundList("littleanimalfriends_sound", new List<string>() {
					left_animalCount + ApkInfo.GetTipsLastName(), 
					"game-tips3-2-6-5" + ApkInfo.GetTipsLastName(), 
					right_animalCount + ApkInfo.GetTipsLastName(),
					"game-tips3-2-6-6" + ApkInfo.GetTipsLastName(), 
					"game-tips3-2-6-7" + ApkInfo.GetTipsLastName(), 
					middle_animalCount + ApkInfo.GetTipsLastName() 
				});
			}
			yield return new WaitForSeconds (6);
			// Each group is moved to the end of its siblings so it draws over the other panels
			// while flying off. The groups leave one second apart: left, then right, then middle.
			left.SetAsLastSibling ();
			for (int i = 1; i < left.childCount; i++) {
				animalChild = left.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.StartCoroutine (ap.AnimalFlyOff (true));
			}

			yield return new WaitForSeconds (1);
			right.SetAsLastSibling ();
			for (int i = 1; i < right.childCount; i++) {
				animalChild = right.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.StartCoroutine (ap.AnimalFlyOff (true));
			}
			yield return new WaitForSeconds (1);
			middle.SetAsLastSibling ();
			for (int i = 0; i < middle.childCount; i++) {
				AnimalPlay ap = middle.GetChild (i).GetComponent<AnimalPlay> ();
				ap.StartCoroutine (ap.AnimalFlyOff (true));
			}
			yield return new WaitForSeconds (3);
			// The shared flags are cleared before ResetData, so the next round starts with no
			// panel accepted.
			clickLeft = clickRight = false;
			LittleAnimalFriendsCtrl.gInstanse.LA1.ResetData();
		}
		else if (!(name == "left" && clickLeft)){
			Transform animalChild = null;
			for (int i = 1; i < left.childCount; i++) {
				animalChild = left.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.PlayFail();
			}
			for (int i = 0; i < middle.childCount; i++) {
				AnimalPlay ap = middle.GetChild (i).GetComponent<AnimalPlay> ();
				ap.PlayFail ();
			}
			for (int i = 1; i < right.childCount; i++) {
				animalChild = right.GetChild (i);
				AnimalPlay ap = animalChild.GetComponent<AnimalPlay> ();
				ap.PlayFail();
			}
			GlobalParam.AddQuesError();
		}

		yield break;
	}

	/// <summary>
	/// Hands out grid slots in reading order. It returns the cursor, then moves x right by 110,
	/// wrapping from x 110 back to x -110 one row lower (y minus 150). From (-110,110) it gives
	/// (-110,110), (0,110), (110,110), (-110,-40) and so on. Each slot is pushed onto posBackList
	/// and flynumber goes up.
	/// </summary>
	private Vector3 GetTargetPos()
	{
		Vector3 tempPos = initPos;
		float x = tempPos.x + 110;
		float y = tempPos.y;
		if (tempPos.x == 110) {
			initPos = new Vector3 (-110, y - 150, 0);
		} else {
			initPos = new Vector3 (x, y, 0);
		}
		posBackList.Add (tempPos);
		flynumber++;
		return tempPos;
	}

	/// <summary>
	/// Undoes the latest GetTargetPos. It pops the last slot, makes it the cursor again so the next
	/// add refills it, and lowers flynumber. It does nothing when no slot is held.
	/// </summary>
	private void GetTargetBackLastPos()
	{
		int backlocationCount = posBackList.Count;
		if (backlocationCount == 0) {
			return;
		}
		
		Vector3 targetPos = posBackList[backlocationCount - 1];
		posBackList.Remove (targetPos);
		initPos = targetPos;
		flynumber--;
	}
	#endregion 对象方法
}
