/*
 * Builds one balance weight out of UI images and animates it. setData picks its look from the
 * arguments: either a numbered weight, with one or two digit sprites over a randomly chosen body
 * sprite, or the "wen" look. It can also add a shadow and a 150 by 150 BoxCollider2D. setDefPos
 * stores a rest position that moveToDef later glides back to, showing the shadow again. playErr
 * and stopErr start and end an endless wobble, and stopErr also resets the rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
/// <summary>
/// 天平法码
/// </summary>
public class TianPingFaMa : MonoBehaviour
{
	/// <summary>
	/// One static slot shared by every instance, not a per-weight value.
	/// </summary>
	public static TianPingFaMa gSelect {
		get;
		set;
	}

	#region 单块法码数据
	/// <summary>
	/// Cleared for "wen" weights in setData, and by TianPingPan.DrogPanNum when a weight leaves its
	/// pan.
	/// </summary>
	public bool setStage {
		get;
		set;
	}

	/// <summary>
	/// Only the numbered branch of setData assigns this, so "wen" weights keep the default 0 and
	/// the pan's wobble loops skip them.
	/// </summary>
	public int mNum {
		get;
		set;
	}
	private Vector3 defPos {
		get;
		set;
	}
	/// <summary>
	/// 如果是问号
	/// </summary>
	/// <value>The type of the m.</value>
	public string mType {
		get;
		set;
	}
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}
	/// <summary>
	/// 法码阴影
	/// </summary>
	/// <value>The shadow.</value>
	private Image shadow {
		get;
		set;
	}
	/// <summary>
	/// An empty _type builds a numbered weight, "wen" builds the other look, and any other string
	/// builds no images; isBox adds the collider in every case.
	/// </summary>
	public void setData (int _num, bool isBox, bool isshadow = false, string _type = "")
	{
		mType = _type;
		if (_type == string.Empty) {
			mNum = _num;
			
			// The body sprite suffix is random, except that value 0 forces suffix 0 and draws no
			// digit, which the pan uses as a placeholder.
			int showNum = Common.GetRandValue (1, 5);
			if (_num == 0) {
				showNum = 0;
			}
			float starty = -16;
			if (isshadow) {
				shadow = UguiMaker.newImage ("shadow", transform, "numberbalance_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
				shadow.rectTransform.sizeDelta = new Vector2 (116, 31);
				shadow.transform.localPosition = new Vector3 (0, -60, 0);
				starty = -16;
			}
			Image famaimg = UguiMaker.newImage ("fama", transform, "numberbalance_sprite", "fama_" + showNum, true, LoadResourcesEnum.Ab);
			Color col = new Color (0, 0, 0, 1);
			if (_num < 10) {
				if (_num > 0) {
					Image numsprit = UguiMaker.newImage ("num1", transform, "public", "default" + _num, true, LoadResourcesEnum.Ab);
					numsprit.transform.localScale = Vector3.one * 0.4f;
					numsprit.transform.localPosition = new Vector3 (0, starty, 0);
					numsprit.color = col;
				}
			} else {
				// Splits the value into two digits, e.g. 14 gives tens 1 at x -21 and units 4 at x
				// 11, both at scale 0.35 rather than the single digit's 0.4.
				int numshi = _num / 10;
				int numge = _num % 10;
				Image numsprit1 = UguiMaker.newImage ("num1", transform, "public", "default" + numshi, true, LoadResourcesEnum.Ab);
				numsprit1.transform.localScale = Vector3.one * 0.35f;
				numsprit1.transform.localPosition = new Vector3 (-21, starty, 0);
				numsprit1.color = col;
				Image numsprit2 = UguiMaker.newImage ("num2", transform, "public", "default" + numge, true, LoadResourcesEnum.Ab);
				numsprit2.transform.localScale = Vector3.one * 0.35f;
				numsprit2.transform.localPosition = new Vector3 (11, starty, 0);
				numsprit2.color = col;
			}

		} else if (_type == "wen") {
			setStage = false;
			Image wenbg = UguiMaker.newImage ("wenbg", transform, "numberbalance_sprite", "fama_wen", true, LoadResourcesEnum.Ab);
			Image wen = UguiMaker.newImage ("wen", transform, "numberbalance_sprite", "wen", true, LoadResourcesEnum.Ab);

		}
		if (isBox) {
			BoxCollider2D box = gameObject.AddComponent<BoxCollider2D> ();
			box.size = new Vector2 (150, 150);
		}
	}

	public void closeShadow ()
	{
		if (null != shadow) {
			shadow.enabled = false;
		}

	}

	private void showShadow ()
	{
		if (null != shadow) {
			shadow.enabled = true;
		}
	}

	public void setPos (Vector3 Pos)
	{
		transform.localPosition = Pos;
	}

	public void setDefPos (Vector3 Pos)
	{
		defPos = Pos;
	}

	public void moveToDef ()
	{
		StartCoroutine (TMoveToDef ());
	}
	/// <summary>
	/// 移动做定方法块
	/// </summary>
	/// <returns>The move to def.</returns>
	private IEnumerator TMoveToDef ()
	{
		Vector3 pos1 = transform.localPosition;
		Vector3 pos2 = defPos;
		// The loop ends on accumulated float steps of 0.1, so the last lerp may stop short of 1;
		// the assignment after it snaps exactly to defPos.
		for (float i = 0; i < 1; i += 0.1f) {
			transform.localPosition = Vector3.Lerp (pos1, pos2, i);
			yield return new WaitForSeconds (0.01f);
		}
		transform.localPosition = pos2;
		showShadow ();
	}

	public void playErr ()
	{
		// Started by name so that stopErr can end it with StopCoroutine on the same string.
		StartCoroutine ("TErr");
	}

	public void stopErr ()
	{
		StopCoroutine ("TErr");
		transform.localEulerAngles = Vector3.zero;
	}

	private IEnumerator TErr ()
	{
		while (true) {
			for (float i = 0; i < 1; i += 0.2f) {
				// Five samples of one sine cycle per pass, tilting at most 1 degree, e.g. i 0.2
				// gives sin(0.4π), about 0.95 degrees.
				transform.localEulerAngles = new Vector3 (0, 0, Mathf.Sin (Mathf.PI * 2 * i) * 1);
				yield return new WaitForSeconds (0.01f);
			}
			transform.localEulerAngles = Vector3.zero;
			yield return new WaitForSeconds (0.01f);
		}
	}

	#endregion
}
