/*
 * Builds two rows of eight number cards. One row runs ascending and the other descending, swapped
 * when sort is -1, so each column pairs two numbers that add up to nine. In each row, one or more
 * numbers are hidden for the player to fill in. setData must run before the other methods, because
 * they use the items list it fills. Upper cards are at indices 0–7 and lower cards at 8–15.
 * checkCurrGroup checks every card, showSubmit slides in an OK button, and the scale helpers pulse
 * cards or the demo image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MadeNineGroup : MonoBehaviour
{
	/// <summary>
	/// The m state.用来标记当前卡组是无条件还是有条件的
	/// </summary>
	public bool mState { get; set; }

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public MadeNineNumItem upItem { get; set; }//上部按钮

	public MadeNineNumItem downItem { get; set; }//下部按钮

	public MadeNineNumItem handsItem { get; set; }//被注释的牌

	public Image demo { get; set; }

	List<MadeNineNumItem> items = new List<MadeNineNumItem> ();
	public void setData (int sort)
	{
		var bg = UguiMaker.newRawImage ("bg",transform, "madenine_texture", "groupbg");
		((RectTransform)bg.transform).localPosition = new Vector3 (-41, 0, 0);
		bg.enabled = false;
		var demobg = UguiMaker.newImage ("demobg",transform, "madenine_sprite", "2_frame0");
		((RectTransform)demobg.transform).localPosition = new Vector3 (-529, -5, 0);

		demo = UguiMaker.newImage ("demo", transform, "public", "default9");
		demo.color = new Color (104 / 255.0f, 13 / 255.0f, 2 / 255.0f);
		demo.transform.localScale = Vector3.one * .5f;
		demo.transform.localPosition = new Vector3 (-559, -4, 0);

		List<int> itemNum1 = new List<int> () {1,2,3,4,5,6,7,8};
		List<int> itemNum2 = new List<int> () {8,7,6,5,4,3,2,1};
		if (sort == -1) {
			itemNum1 = new List<int> () {8,7,6,5,4,3,2,1};
			itemNum2 = new List<int> () {1,2,3,4,5,6,7,8};
		}

		List<int> breakNum = new List<int> () {1,2,3,4,5,6,7,8};
		// The first noShowNumberCount entries of the list returned by BreakRank become the numbers
		// hidden in this row.
		breakNum = Common.BreakRank (breakNum);

		int noShowNumberCount = Common.GetRandValue (1, 2);

		List<int> noShowNumberArr = new List<int> ();

		for (int i = 0; i < noShowNumberCount; i++) {
			noShowNumberArr.Add (breakNum [i]);
		}

		float upY = 66;
		Vector3 sPos1 = new Vector3 (-385, upY, 0);
		for (int i = 0; i < itemNum1.Count; i++) {
			MadeNineNumItem mItem = UguiMaker.newGameObject ("num_1_" + i,transform).AddComponent<MadeNineNumItem> ();
			bool isShow = true;
			// If two upper cards are hidden, handsItem ends up as the later one in row order,
			// because each match overwrites it.
			if (noShowNumberArr.Contains (itemNum1 [i])) {
				isShow = false;
				handsItem = mItem;
			}
			mItem.setData (itemNum1 [i], isShow, "2_frame");
			// Cards are 123 units apart starting at x = -385, so the eighth card sits at -385 +
			// 7*123 = 476.
			mItem.transform.localPosition = sPos1 + new Vector3 (i * 123, 0, 0);
			items.Add (mItem);

			if (i == 0) {
				upItem = mItem;
			}
		}
		
		// The lower row draws its own hidden numbers separately, so the hidden positions in the
		// two rows are chosen independently.
		breakNum.Clear ();
		breakNum = new List<int> () {1,2,3,4,5,6,7,8};
		breakNum = Common.BreakRank (breakNum);

		noShowNumberCount = Common.GetRandValue (1, 2);

		noShowNumberArr.Clear ();
		for (int i = 0; i < noShowNumberCount; i++) {
			noShowNumberArr.Add (breakNum [i]);
		}

		float downY = -58;

		Vector3 sPos2 = new Vector3 (-385, downY, 0);
		for (int i = 0; i < itemNum2.Count; i++) {
			MadeNineNumItem mItem = UguiMaker.newGameObject ("num_1_" + i,transform).AddComponent<MadeNineNumItem> ();
			bool isShow = true;
			if (noShowNumberArr.Contains (itemNum2 [i])) {
				isShow = false;
			}
			mItem.setData (itemNum2 [i], isShow, "2_frame");		

			mItem.transform.localPosition = sPos2 + new Vector3 (i * 123, 0, 0);
			items.Add (mItem);

			if (i == 0) {
				downItem = mItem;
			}
		}

	}

	/// <summary>
	/// 检测是否完成当前等式
	/// </summary>
	/// <returns><c>true</c>, if current group was checked, <c>false</c> otherwise.</returns>
	public bool checkCurrGroup ()
	{
		// The loop does not stop at the first failure, so checkFix runs on every card. Each wrong
		// card that shows a number therefore shakes and clears itself.
		mState = true;
		for (int i = 0; i < items.Count; i++) {
			MadeNineNumItem mItem = items [i];
			// An empty type leaves the background colour of correct cards unchanged and only locks
			// their colliders.
			bool isOk = mItem.checkFix (string.Empty);
			if (!isOk) {
				mState = false;
			}

		}
		return mState;
	}

	Image submit{ get; set; }
	/// <summary>
	/// 显示完成的
	/// </summary>
	public void showSubmit ()
	{
		// The button is built only once, so later calls do nothing, even after closeSubmit has
		// disabled its image.
		if (null == submit) {
            submit = UguiMaker.newImage("submit", transform, "madenine_sprite", "btn_ok_up");
			BoxCollider2D mBox = submit.gameObject.AddComponent<BoxCollider2D>();
			mBox.size = new Vector2(100,100);
            submit.transform.localScale = Vector3.one * 0.8f;
			StartCoroutine ("TShowSub");
		}
	}

	IEnumerator TShowSub ()
	{
        Vector3 pos1 = new Vector3(662, 0, 0);
        Vector3 pos2 = new Vector3(571, 0, 0);
		submit.transform.localPosition = pos1;
		submit.enabled = true;

		// Slides from x = 662 to x = 571 in ten steps and then snaps to the end position.
		for (float i = 0; i < 1; i+=0.1f) {
			submit.transform.localPosition = Vector3.Lerp (pos1, pos2, i);
			yield return new WaitForSeconds (0.01f);
		}
		submit.transform.localPosition = pos2;
	}
	
	void closeSubmit ()
	{
		if (null != submit)
			submit.enabled = false;
	}

	/// <summary>
	/// 自动放大
	/// </summary>
	/// <param name="_item">Item.</param>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	public void AotoScale (Transform _item, int start = -1, int end = -1)
	{
		// A start above -1 pulses the cards at indices start up to end - 1, 0.2 seconds apart, and
		// _item is ignored. For example, start 8 and end 16 pulses the whole lower row. Otherwise
		// only _item is pulsed.
		if (start > -1) {
			StartCoroutine (TYiciScale (start, end));
		} else {
			StartCoroutine (TAotoScale (_item));
		}
	}

	IEnumerator TYiciScale (int start = -1, int end = -1)
	{
		for (int i = start; i < end; i++) {
			Transform item = items [i].transform;
			StartCoroutine (TAotoScale (item));
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// Grows from scale 1 to 1.2 and back in two ten-step ramps, then snaps to exactly 1.
	/// </summary>
	IEnumerator TAotoScale (Transform item)
	{
		Vector3 scale1 = Vector3.one;
		Vector3 scale2 = Vector3.one * 1.2f;
		for (float i = 0; i < 1; i+=0.1f) {
			item.localScale = Vector3.Lerp (scale1, scale2, i);
			yield return new WaitForSeconds (0.01f);
		}
		item.localScale = scale2;

		for (float i = 0; i < 1; i+=0.1f) {
			item.localScale = Vector3.Lerp (scale2, scale1, i);
			yield return new WaitForSeconds (0.01f);
		}
		item.localScale = scale1;
	}

	public void AotoScaleDemo (Transform item)
	{
		StartCoroutine (TAotoScaleDemo (item));
	}

	IEnumerator TAotoScaleDemo (Transform item)
	{
		// Uses 0.5 and 0.7 because setData places the demo image at half scale, so it returns to
		// that size.
		Vector3 scale1 = Vector3.one * 0.5f;
		Vector3 scale2 = Vector3.one * 0.7f;
		for (float i = 0; i < 1; i+=0.1f) {
			item.localScale = Vector3.Lerp (scale1, scale2, i);
			yield return new WaitForSeconds (0.01f);
		}
		item.localScale = scale2;

		for (float i = 0; i < 1; i+=0.1f) {
			item.localScale = Vector3.Lerp (scale2, scale1, i);
			yield return new WaitForSeconds (0.01f);
		}
		item.localScale = scale1;
	}
}
