/*
 * Runs a sorting mini-game round: six vegetables drawn from two colour groups appear at the top,
 * and the player drags each one into the box of its colour. Init starts the TInit coroutine, which
 * builds the mascot, its help button, the vegetables (layer 10) and two boxes (layer 11), then
 * sets mDrag so Update starts handling press, drag and release through physics raycasts against
 * box colliders. Each drop starts Success or Error. Success counts placements in successNumber. At
 * six, it either Resets and calls Init for a second round (isFirst) or removes the mascot,
 * notifies VegetableSplitCtrl and destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VegetableLevel2:MonoBehaviour
{
	/// <summary>
	/// Gates all input in Update. It is set true only at the end of TInit and after a non-final
	/// Success, and set false by Reset.
	/// </summary>
	private bool mDrag;

	//背景图,专门做背景淡入淡出
	private Image mask {
		get;
		set;
	}

	//背景+叼叼布
	private RawImage mBG {
		get;
		set;
	}

	//声音管理类
	private bool isFirst = true;
	private SoundManager mSound {
		get;
		set;
	}


	//叼叼
	private SkeletonGraphic mKBaby {
		get;
		set;
	}

	//左边的三个蔬菜
	private Image vg1 {
		get;
		set;
	}
	private Image vg2 {
		get;
		set;
	}
	private Image vg3 {
		get;
		set;
	}

	//右边的三个蔬菜
	private Image vg4 {
		get;
		set;
	}
	private Image vg5 {
		get;
		set;
	}
	private Image vg6 {
		get;
		set;
	}

	private GameObject LK1 {
		get;
		set;
	}

	private GameObject LK2 {
		get;
		set;
	}

	//当前点击的GameObject
	private GameObject mSelect {
		get;
		set;
	}

    /// <summary>
    /// Prefab template for the star effect. Each correct drop instantiates a copy and destroys that
    /// copy after one second.
    /// </summary>
    private GameObject effect
    {
        get;
        set;
    }

	/// <summary>
	/// Local position of the last vegetable placed in LK1. The next correct drop into LK1 goes 94
	/// units to its right.
	/// </summary>
	private Vector3 vegePos1 {
		get;
		set;
	}

	/// <summary>
	/// Where the held vegetable sat when it was picked up. Error snaps it back here.
	/// </summary>
	private Vector3 backPos {
		get;
		set;
	}

	private Vector3 vegePos2 {
		get;
		set;
	}

	/// <summary>
	/// Last pointer position in local space while dragging. Update compares it with the current
	/// pointer to start the drag sound.
	/// </summary>
	private Vector3 lastPos {
		get;
		set;
	}

	private Button kbButton {
		get;
		set;
	}


	/// <summary>
	/// Correct drops in the current round. Success ends the round when it reaches six, and Reset
	/// sets it back to zero.
	/// </summary>
	private int successNumber {
		get;
		set;
	}

	/// <summary>
	/// Safe to call again for a new round. mBG is looked up only once, and the coroutine reuses any
	/// mask, sound manager, mascot and button that already exist.
	/// </summary>
	public void Init()
	{
		if (mBG == null) {
			mBG = transform.parent.Find ("bg").GetComponent<RawImage> ();
		}
		StartCoroutine (TInit ());
	}

	private IEnumerator TInit()
	{
		// The short waits let the object settle for a frame before UI is created under it.
		yield return new WaitForSeconds (0.01f);
		if (mask == null) {
			mask = UguiMaker.newImage ("mask", transform, "public", "white");
			mask.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1280, 800);
			mask.color = new Color (0, 0, 0, 0);
		}

		//声音管理类
		if (mSound == null) {
			mSound = gameObject.AddComponent<SoundManager> ();
		}


		yield return new WaitForSeconds (0.01f);
		if (mKBaby == null) {
			mKBaby = ResManager.GetPrefab ("vegetablesplit_prefab", "KBaby").GetComponent<SkeletonGraphic> ();
			UguiMaker.InitGameObj (mKBaby.gameObject, mBG.transform, "kBaby", new Vector3 (-450, -325, 0), Vector3.zero);
			mKBaby.AnimationState.SetAnimation (0, "Idle", true);
            mSound.PlayShort("vegetablesplit_sound", "kenter",0.1f);
            // Steps s by 0.2 with a sine ease, so the mascot grows to half scale in about five
            // short waits. It is then snapped to exactly 0.5.
            for (float s = 0; s < 1; s+=0.2f)
			{
				mKBaby.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 0.5f, Mathf.Sin (Mathf.PI * 0.5f * s));
				yield return new WaitForSeconds (0.001f);
			}
			mKBaby.transform.localScale = Vector3.one * 0.5f;
		}

		//正常状态点叼叼解释
		StartCoroutine (KBEnter ());

		//叼叼点击按钮
		if (kbButton == null) {
			kbButton = UguiMaker.newButton ("kbbutton", mKBaby.rectTransform, "public", "white");
			RectTransform kbButtonRect = kbButton.GetComponent<RectTransform> ();
			kbButtonRect.localPosition = new Vector3 (0, 204, 0);
			kbButtonRect.sizeDelta = new Vector2 (450, 500);

			Image bgiamge = kbButton.GetComponent<Image> ();
			bgiamge.color = new Color32 (255, 255, 255, 0);
			kbButton.onClick.AddListener (OnKBClick);
		}
		kbButton.enabled = true;


		// The array's slots are overwritten below with new images, so vg1 to vg6 only supply the
		// initial length.
		Image[] vgImages = new Image[]{ vg1, vg2, vg3, vg4, vg5, vg6 };
		List<string> vegeIndex = new List<string> () { "lb_small_red", "lj_big_green", "lb_small_green", "lj_big_red", "lj_big_yellow", "ng_big_yellow", "qc_big_green" };
		// Vegetable names follow kind_size_colour, and the third '_' field is the colour used for
		// all matching. After shuffling, red has two entries, green three and yellow two.
		vegeIndex = Common.BreakRank<string> (vegeIndex);
		int _vegeIndex1 = UnityEngine.Random.Range (0, 1000) % vegeIndex.Count;
		string _mvegeName1 = vegeIndex [_vegeIndex1];
		List<string> _vegeNamesList1 = new List<string> ();
		//creat the list of the same 
		for (int i = 0; i < 3; i++) {
			_vegeNamesList1.Add (_mvegeName1);
		}
		int _vk = 0;
		// Every name of the picked colour is removed from vegeIndex, whether or not it filled a
		// slot. The second pick therefore always has a different colour.
		for (int i = vegeIndex.Count - 1; i >= 0; i--) {
			if (_vk < 3) {
				if (vegeIndex [i].Split ('_') [2] == _mvegeName1.Split ('_') [2]) {
					_vegeNamesList1 [_vk++] = vegeIndex [i];
					vegeIndex.RemoveAt (i);
				}
			} else {
				if (vegeIndex [i].Split ('_') [2] == _mvegeName1.Split ('_') [2])
					vegeIndex.RemoveAt (i);
			}
		}


		int _vegeIndex2 = UnityEngine.Random.Range (0, 1000) % vegeIndex.Count;
		string _mvegeName2 = vegeIndex [_vegeIndex2];
		List<string> _vegeNamesList2 = new List<string> ();

		//creat the list of the same 
		for (int i = 0; i < 3; i++) {
			_vegeNamesList2.Add (_mvegeName2);
		}
		int _vk1 = 0;
		for (int i = vegeIndex.Count - 1; i >= 0; i--) {
			if (_vk1 < 3) {
				if (vegeIndex [i].Split ('_') [2] == _mvegeName2.Split ('_') [2]) {
					_vegeNamesList2 [_vk1++] = vegeIndex [i];
					vegeIndex.RemoveAt (i);
				}
			} else {
				if (vegeIndex [i].Split ('_') [2] == _mvegeName2.Split ('_') [2])
					vegeIndex.RemoveAt (i);
			}
		}


		List<string> vegeTables = new List<string> ();
		for (int i = 0; i < 3; i++) {
			vegeTables.Add (_vegeNamesList1 [i]);
			vegeTables.Add (_vegeNamesList2 [i]);
		}
		// Three items of each colour are merged and shuffled, so the two groups are interleaved
		// randomly across the six slots.
		vegeTables = Common.BreakRank<string> (vegeTables);

        Vector3[] startPosList = new Vector3[] { new Vector3(-300, 220, 0), new Vector3(-300, 100, 0) };
		// Random 0 or 1 chooses one of the two start heights. Either way, items alternate between
		// two rows 100 units apart.
		int startindex = UnityEngine.Random.Range (201, 1005) % 2;
		Vector3 startPos = startPosList [startindex];
		int flag = 1;
		// x runs from -300 to 450 in steps of 150. With startindex 0, y alternates 220, 120,
		// 220... because flag flips each item. With startindex 1, the sign is inverted, giving
		// 100, 200, 100...
		for (int i = 0; i < vgImages.Length; i++) {			
			vgImages [i] = UguiMaker.newImage (vegeTables [i], transform, "vegetablesplit_sprite", vegeTables [i]);
			vgImages [i].transform.SetParent (transform);
			// Layer 10 marks a draggable vegetable. The BoxCollider sized to the rect lets
			// Physics.Raycast in Update hit this UI image.
			vgImages [i].transform.gameObject.layer = 10;
			vgImages [i].transform.localScale = Vector3.zero;
			BoxCollider bx = vgImages [i].gameObject.AddComponent<BoxCollider> ();
			bx.center = Vector3.zero;
			Vector2 boxsize = vgImages [i].rectTransform.sizeDelta;
			bx.size = boxsize;
			if (startindex == 0) {
				float px = startPos.x + i * 150;
				float py = 0f;
				if (i % 2 == 1)
					py = startPos.y + flag * 100;
				else
					py = startPos.y;
				Vector3 pos = new Vector3 (px, py, 0);
				vgImages [i].rectTransform.anchoredPosition = pos;
			} else {
				float px = startPos.x + i * 150;
				float py = 0f;
				if (i % 2 == 1)
					py = startPos.y + -flag * 100;
				else
					py = startPos.y;
				Vector3 pos = new Vector3 (px, py, 0);
				vgImages [i].rectTransform.anchoredPosition = pos;
			}
			flag = -flag;
			mSound.PlayShort ("vegetablesplit_sound", "enter",0.1f);
			for (float s = 0; s < 1; s += 0.2f)
			{
				// Sin(PI/2) is 1, so this is a linear pop to 1.2 and then back to 1, in about five
				// waits each.
				vgImages[i].transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 1.2f, Mathf.Sin (Mathf.PI * 0.5f) * s);
				yield return new WaitForSeconds (0.001f);
			}
			for (float s = 0; s < 1; s += 0.2f)
			{
				vgImages[i].transform.localScale = Vector3.Lerp (Vector3.one * 1.2f, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f) * s);
				yield return new WaitForSeconds (0.001f);
			}
			vgImages [i].transform.localScale = Vector3.one;
		}

		// Boxes are built only when neither box reference is held. The references are cleared at
		// the end of TInit and assigned later by drops.
		if (LK1 == null && LK2 == null) {
			string lkColor1 = _mvegeName1.Split ('_') [2];
			string lkColor2 = _mvegeName2.Split ('_') [2];
			List<string> boxList = new List<string>(){ "redBox", "greenBox", "yellowBox" };
			List<string> boxHeadList = new List<string>(){ "redBoxHead", "greenBoxHead", "yellowBoxHead" };
			// Keeps the two box colours that match the picked vegetable colours, compared via the
			// text before 'B' ("redBoxHead" gives "red"). Both lists share colour order, so the
			// same index is dropped from each. With red and yellow picked, green is removed,
			// leaving red then yellow.
			for (int i = 2; i >= 0; i--) {
                if (boxHeadList[i].Split('B')[0] == lkColor1 || boxHeadList[i].Split('B')[0] == lkColor2)
                {
                    continue;
                }
                boxHeadList.RemoveAt (i);
                if (boxList[i].Split('B')[0] == lkColor1 || boxList[i].Split('B')[0] == lkColor2)
                {
                    continue;
                }
                boxList.RemoveAt(i);
            }

            // Each pass builds a box from the head of the remaining lists and then removes that
            // head. The first box goes at x -55 and the second at x 376.
            for (int i = 0; i < 2; i++) {
				RawImage lkHead = UguiMaker.newRawImage (boxHeadList[0], transform, "vegetablesplit_texture", boxHeadList[0]);
				lkHead.rectTransform.anchoredPosition = new Vector3 (-55 + i * 431, -250, 0);
				lkHead.rectTransform.localScale = Vector3.zero;
				RawImage lk = UguiMaker.newRawImage (boxList[0], lkHead.rectTransform, "vegetablesplit_texture", boxList[0]);
				lk.rectTransform.anchoredPosition = Vector3.zero;
				lk.rectTransform.localScale = Vector3.one;
				mSound.PlayShort("vegetablesplit_sound", "lkenter",0.1f);
				for (float s = 0; s < 1; s += 0.2f)
				{
					lk.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 1.2f, Mathf.Sin (Mathf.PI * 0.5f) * s);
					yield return new WaitForSeconds (0.001f);
				}
				for (float s = 0; s < 1; s += 0.2f)
				{
					lk.transform.localScale = Vector3.Lerp (Vector3.one * 1.2f, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f) * s);
				}
				lkHead.rectTransform.localScale = Vector3.one;
				lk.rectTransform.localScale = Vector3.one;
				// The collider sits on the outer image and is 90 units taller than the inner box.
				// It is on layer 11, so release raycasts treat it as a drop target. Its name keeps
				// the colour prefix used in matching.
				BoxCollider bx = lkHead.gameObject.AddComponent<BoxCollider> ();
				bx.center = Vector2.zero;
				Vector2 boxsize = lk.rectTransform.sizeDelta;
				bx.size = boxsize + new Vector2 (0, 90);
				lkHead.gameObject.layer = 11;

				boxHeadList.RemoveAt (0);
				boxList.RemoveAt (0);
			}
		}

		if (effect == null) {
			effect = ResManager.GetPrefab ("effect_star0", "effect_star0");
		}
		mask.transform.SetAsLastSibling ();
		mask.gameObject.SetActive (false);
		LK1 = null;
		LK2 = null;
		mDrag = true;
	}

	private void Update()
	{
		if (!mDrag)
			return;
		
		// Plays the drag sound only while the held item has moved since the last drag frame and no
		// exclusive sound is playing.
		if (mSelect != null && mSelect.layer == 10) {
			Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector3 posw = transform.InverseTransformPoint (pos);
			posw.z = 0;
			if (lastPos != Vector3.zero) {
				Vector3 mp = lastPos - posw;
				if (mp != Vector3.zero) {
					if (!mSound.IsPlayingOnly ()) {
						mSound.PlayOnly ("vegetablesplit_sound", "drag", 0.2f, false);
					}
				}
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Only layer 10 vegetables can be picked. SetAsLastSibling draws the held item above
			// the others.
			if (Physics.Raycast (ray, out hit, 100, 1 << 10)) {
				mSelect = hit.transform.gameObject;
				if (mSelect.layer == 10) {
					mSelect.transform.SetAsLastSibling ();
					backPos = mSelect.transform.localPosition;
				}
			}
		} else if (Input.GetMouseButton (0)) {
			if (mSelect != null) {
				if (mSelect.layer == 11)
					return;
				Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				Vector3 posw = transform.InverseTransformPoint (pos);
				posw.z = 0;
				// The pointer is converted to this object's local space with z flattened, so the
				// item follows the cursor.
				mSelect.transform.localPosition = posw;
				lastPos = posw;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (mSelect != null) {
				// Restores normal size before the drop check. Correct drops then shrink it to half
				// inside the box.
				mSelect.transform.localScale = Vector3.one;
				if (mSelect.layer == 11)
					return;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// Only box colliders on layer 11 count as a target. Releasing anywhere else sends
				// the item back through Error with no box.
				if (Physics.Raycast (ray, out hit, 100, 1 << 11)) {
					GameObject mTrans = hit.transform.gameObject;
					// The first box ever hit becomes LK1 before its colour is checked, so a wrong
					// first drop still fixes which box LK1 is. Any other box hit later becomes
					// LK2.
					if (LK1 == null) {
						LK1 = mTrans;
						// The match compares the box name before 'B' with the vegetable's colour
						// field, e.g. "green" from "greenBoxHead" against "green" from
						// "qc_big_green".
						if (LK1.name.Split ('B') [0] == mSelect.name.Split ('_') [2]) {
							// The collider is disabled so a placed vegetable cannot be picked up
							// again.
							mSelect.GetComponent<BoxCollider> ().enabled = false;
							mSelect.transform.SetParent (LK1.transform);
							mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
							mSelect.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-90, -60), 40, 0);
							vegePos1 = mSelect.transform.localPosition;
							// Earlier siblings draw first in UGUI, so the vegetable appears behind
							// the box image.
							mSelect.transform.SetAsFirstSibling ();
							successNumber++;
                            GameObject g = GameObject.Instantiate(effect);
                            UguiMaker.InitGameObj(g, mSelect.transform, "effect", Vector3.zero, Vector3.one);
                            var p = g.GetComponent<ParticleSystem>();
                            p.Play();
                            Destroy(g, 1);
                            StartCoroutine (Success (successNumber, LK1));
						} else {
							StartCoroutine (Error (backPos, mSelect, LK1));
						}
					} else if (mTrans == LK1) {
						if (LK1.name.Split ('B') [0] == mSelect.name.Split ('_') [2]) {
							mSelect.GetComponent<BoxCollider> ().enabled = false;
							// The box head already holds its inner box image as one child. Two or
							// more children therefore means a vegetable is already inside, and the
							// new one goes 94 units right of the last one.
							if (LK1.transform.childCount >= 2) {
								mSelect.transform.SetParent (mTrans.transform);
								mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
								// Three items in a box end up at roughly x, x+94 and x+188.
								mSelect.transform.localPosition = vegePos1 + new Vector3 (94, 0, 0);
							} else {
								mSelect.transform.SetParent (mTrans.transform);
								mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
								mSelect.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-90, -60), 60, 0);
							}
							vegePos1 = mSelect.transform.localPosition;
							mSelect.transform.SetAsFirstSibling ();
							successNumber++;
                            GameObject g = GameObject.Instantiate(effect);
                            UguiMaker.InitGameObj(g, mSelect.transform, "effect", Vector3.zero, Vector3.one);
                            var p = g.GetComponent<ParticleSystem>();
                            p.Play();
                            Destroy(g, 1);
                            StartCoroutine (Success (successNumber, LK1));
						} else {
							StartCoroutine (Error (backPos, mSelect, LK1));
						}
					} else {
						if (LK2 == null) {
							LK2 = mTrans;
							if (LK2.name.Split ('B') [0] == mSelect.name.Split ('_') [2]) {
								mSelect.GetComponent<BoxCollider> ().enabled = false;
								mSelect.transform.SetParent (LK2.transform);
								mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
								mSelect.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-90, -60), 60, 0);
								vegePos2 = mSelect.transform.localPosition;
								mSelect.transform.SetAsFirstSibling ();
								successNumber++;
                                GameObject g = GameObject.Instantiate(effect);
                                UguiMaker.InitGameObj(g, mSelect.transform, "effect", Vector3.zero, Vector3.one);
                                var p = g.GetComponent<ParticleSystem>();
                                p.Play();
                                Destroy(g, 1);
                                StartCoroutine (Success (successNumber, LK2));
							} else {
								StartCoroutine (Error (backPos, mSelect, LK2));
							}
						} else {
							if (LK2.name.Split ('B') [0] == mSelect.name.Split ('_') [2]) {
								mSelect.GetComponent<BoxCollider> ().enabled = false;
								if (LK2.transform.childCount >= 2) {
									mSelect.transform.SetParent (LK2.transform);
									mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
									mSelect.transform.localPosition = vegePos2 + new Vector3 (94, 0, 0);
								} else {
									mSelect.transform.SetParent (LK2.transform);
									mSelect.transform.localScale = new Vector3 (0.5f, 0.5f, 0);
									mSelect.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-90, -60), 60, 0);
								}
								vegePos2 = mSelect.transform.localPosition;
								mSelect.transform.SetAsFirstSibling ();
								successNumber++;
                                GameObject g = GameObject.Instantiate(effect);
                                UguiMaker.InitGameObj(g, mSelect.transform, "effect", Vector3.zero, Vector3.one);
                                var p = g.GetComponent<ParticleSystem>();
                                p.Play();
                                Destroy(g, 1);
                                StartCoroutine (Success (successNumber, LK2));
							} else {
								StartCoroutine (Error (backPos, mSelect, LK2));
							}
						}
					}
				} else {
					// Dropped outside any box, so Error skips the box shake and the voice tip and
					// only returns the item.
					StartCoroutine (Error (backPos, mSelect, null));
				}
			}

			// Runs on every release, including misses, so the next press must raycast a new item.
			mSelect = null;
		}
	}

	//叼叼的点击事件，播放【向左滑动选择你需要分清的食物宝宝吧】
	private void OnKBClick()
	{
		mKBaby.AnimationState.SetAnimation (0, "Narrate", true);
		mSound.PlayOnly("vegetablesplit_sound","game-tips3-1-1-2"+ApkInfo.GetTipsLastName(),1f,false);
		// Stops repeated clicks from restarting the narration. OnClickCtrl re-enables the button
		// after five seconds.
		kbButton.enabled = false;
		StartCoroutine (OnClickCtrl ());
	}

	//初次进入游戏叼叼播放进入提示
	private IEnumerator KBEnter()
	{
		mKBaby.AnimationState.SetAnimation (0, "Narrate", true);
		mSound.PlayTip ("vegetablesplit_sound", "game-tips3-1-1-2"+ApkInfo.GetTipsLastName(), 1f, true);
		// Lets the intro narration play for 4.5 seconds before returning the mascot to idle.
		yield return new WaitForSeconds (4.50f);
		mKBaby.AnimationState.SetAnimation (0, "Idle", true);
	}

	//点击叼叼的协程
	private IEnumerator OnClickCtrl()
	{
		//最多五秒叼叼解释完，允许用户再次点击
		yield return new WaitForSeconds (5.0f);
		mKBaby.AnimationState.SetAnimation (0, "Idle", true);
		kbButton.enabled = true;
	}

	/// <summary>
	/// Turns off input, shrinks both boxes in about nine steps of 0.12 and destroys them along with
	/// their vegetables. It requires LK1 and LK2 to be set, which is the case once both boxes have
	/// received a correct drop.
	/// </summary>
	private IEnumerator Reset()
	{
		successNumber = 0;
		mDrag = false;
		mSound.PlayShort("vegetablesplit_sound","out",0.1f);
		for (float s = 0; s < 1; s += 0.12f)
		{
			LK1.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, Mathf.Sin (Mathf.PI * 0.5f) * s);
			LK2.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, Mathf.Sin (Mathf.PI * 0.5f) * s);
			yield return new WaitForSeconds (0.001f);
		}
		LK1.transform.localScale = Vector3.zero;
		LK2.transform.localScale = Vector3.zero;
		UnityEngine.Object.Destroy (LK1);
		UnityEngine.Object.Destroy (LK2);
		vegePos1 = Vector3.zero;
		vegePos2 = Vector3.zero;
	}

	//协程成功
	private IEnumerator Success(int _suc,GameObject lk)
	{
		// The help button stays off during the celebration and is re-enabled only on a non-final
		// success.
		kbButton.enabled = false;
		GlobalParam.AddQuesCorrect ();
		mSound.PlayShort("vegetablesplit_sound","posright",0.3f);
		// Pulses the box up to 1.2 in about twelve steps and back down in about five.
		for (float s = 0; s < 1; s += 0.08f)
		{
			lk.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one*1.2f, Mathf.Sin (Mathf.PI * 0.5f) * s);
			yield return new WaitForSeconds (0.001f);
		}
		for (float s = 0; s < 1; s += 0.2f)
		{
			lk.transform.localScale = Vector3.Lerp (Vector3.one*1.2f, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f) * s);
			yield return new WaitForSeconds (0.001f);
		}
		lk.transform.localScale = Vector3.one;
		// For counts 1 to 6, this cycles Encourage_2, 3, 4, 1, 2, 3.
		mKBaby.AnimationState.SetAnimation (0, "Encourage_"+(_suc%4+1), true);
		// Six correct drops means all six vegetables are sorted. Below that, play resumes after
		// three seconds.
		if(_suc<6)
		{
			yield return new WaitForSeconds (3.0f);
			mKBaby.AnimationState.SetAnimation (0, "Idle", true);
			kbButton.enabled = true;
			mDrag = true;
		}
		else
		{
			string[] msounds = new string[3]{"game-tips3-3-3-24","game-tips3-3-3-23","game-tips3-1-4-5"};
			// On the final drop _suc is 6, so 6 % 3 picks the first tip.
			mSound.PlayShort("vegetablesplit_sound",msounds[_suc%3]+ApkInfo.GetTipsLastName(),1f);
			yield return new WaitForSeconds (3.0f);
			// The first completed round resets and rebuilds after two seconds. Init reuses the
			// existing mascot, button and sound manager.
			if(isFirst)
			{
				isFirst = false;
				//局内已经玩过一次被销毁或者正常复位
				StartCoroutine(Reset());
				yield return new WaitForSeconds (2f);
				Init ();
			}
			else
			{
				// After the second round, the boxes are reset, the mascot shrinks away, the
				// controller is told the level is done, and the mascot and this object are
				// destroyed.
				StartCoroutine (Reset ());
				yield return new WaitForSeconds (0.1f);
				mSound.PlayShort ("vegetablesplit_sound", "out",0.1f);
				for (float s = 0; s < 1; s += 0.08f) {
					mKBaby.transform.localScale = Vector3.Lerp (Vector3.one * 0.5f, Vector3.zero, Mathf.Sin (Mathf.PI * 0.5f) * s);
					yield return new WaitForSeconds (0.001f);
				}
                Destroy(effect);
				VegetableSplitCtrl.gInstanse.CallBackFinish2 ();
				KillKbaby ();
				UnityEngine.Object.Destroy (gameObject);
				//bg消失，背景图消失bg界面消失,背景copy图淡出
				yield return new WaitForSeconds(0.1f);
				for (float s = 1; s > 0; s -= 0.05f) {
					mBG.color = new Color (1,1,1,s);
					yield return new WaitForSeconds (0.01f);
				}
			}
		}
	}

	//协程错误
	private IEnumerator Error(Vector3 _backpos,GameObject _backGo,GameObject _lk)
	{
		// Blocks the help button until the error feedback finishes. It is re-enabled at the end.
		kbButton.enabled = false;
		int _ran = -1;
		if (_lk != null) {
			// Random 0 or 1 chooses between a single tip and a two-part tip. It stays -1 when
			// there is no box, which gives the longer wait below.
			_ran = UnityEngine.Random.Range (105, 1009) % 2;
			_lk.transform.DOShakePosition (0.2f, new Vector3 (180, 90, 0), 20, 90, false);
			if (_ran % 2 == 0) {
				mSound.PlayTip ("vegetablesplit_sound", "game-tips3-1-4-6" + ApkInfo.GetTipsLastName (), 1f, false);
			} else {
				mSound.PlayTipList (new List<string>() {"vegetablesplit_sound","vegetablesplit_sound"}, new List<string>() {"game-tips3-3-3-22" + ApkInfo.GetTipsLastName (),"game-tips3-1-4-6" + ApkInfo.GetTipsLastName ()}, false);
			}
			mKBaby.AnimationState.SetAnimation (0, "shuyohua", true);
		}
		mSound.PlayShort ("vegetablesplit_sound", "ErrorBack",0.1f);
		if (_backGo == null)
			yield break;
		// X and Y are the offset from the drop point back to backPos. When X exceeds 100, the item
		// shakes along slope K = Y / X. For example, X = 200 and Y = 100 give K = 0.5 and a shake
		// of (10, 5).
		float X = _backpos.x - _backGo.transform.localPosition.x;
		float Y = _backpos.y - _backGo.transform.localPosition.y;
		float K = 0.5f;
		if (X > 100) {
			K = Y / X;
			_backGo.transform.DOShakePosition (0.1f, new Vector3 (10, 10 * K, 0), 10, 90, false);
		}
		yield return new WaitForSeconds (0.1f);
		// DOKill(true) completes any running shake before the item is snapped back. This keeps the
		// tween from moving it off backPos afterwards.
		_backGo.transform.DOKill (true);
		_backGo.transform.localPosition = _backpos;
		if (_ran == 0)
			yield return new WaitForSeconds (1.5f);
		else
			yield return new WaitForSeconds (3.0f);
		mKBaby.AnimationState.SetAnimation (0, "Idle", true);
		kbButton.enabled = true;
		// The error is recorded only after the wait, so a wrong drop counts once however it ended.
		GlobalParam.AddQuesError ();
	}
		
	/// <summary>
	/// Safe to call when the mascot is already gone, because the reference is nulled after
	/// destroying it.
	/// </summary>
	public void KillKbaby()
	{
		if (null != mKBaby)
		{
			UnityEngine.Object.Destroy (mKBaby.gameObject);
			mKBaby = null;
		}
	}

}
