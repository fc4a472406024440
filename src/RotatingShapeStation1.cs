/*
 * Runs one question: Init colours every "line" image and loads the background, and RandomRot turns
 * the root by one to three quarter-turns and stores the count. A click on the background
 * (OnClkBtn) clears the shown line and grows the answer panel. Picking an option (OnClkSelect)
 * maps its index through the stored count, shows the matching line and shrinks the panel, which
 * makes the background clickable again. RandomRot must run before a selection, since OnClkSelect
 * reads its count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class RotatingShapeStation1 : MonoBehaviour
{
	public RectTransform mRtran;
	public RectTransform mRtranRoot;
	public Image mImageAnswer;
	public Image mImageBg;
	public AnimationThread mAnim;
	/// <summary>
	/// Stays white unless Init gets an id from 0 to 5.
	/// </summary>
	Color mColor = Color.white;
	
	public int mdata_id;
	public int mdata_random_angle_count;
	
	void Awake()
	{
		mAnim = gameObject.AddComponent<AnimationThread>();
		mAnim.SetRtran(mRtran);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Ids outside 0-5 keep the earlier colour, but the sprite name is still built from the id,
	/// e.g. id 2 loads "stationbg1-2".
	/// </summary>
	public void Init(int id)
	{
		switch (id) {
			case 0:
				mColor = new Color32(132, 31, 190, 255);
				break;
			case 1:
				mColor = new Color32(57, 13, 190, 255);
				break;
			case 2:
				mColor = new Color32(227, 134, 78, 255);
				break;
			case 3:
				mColor = new Color32(227, 78, 120, 255);
				break;
			case 4:
				mColor = new Color32(11, 130, 17, 255);
				break;
			case 5:
				mColor = new Color32(22, 102, 162, 255);
				break;
		}
		transform.Find ("root/bg").GetComponent<Image> ().sprite = ResManager.GetSprite ("rotatingshape_sprite", "stationbg1-" + id, LoadResourcesEnum.Ab);

		mImageAnswer.transform.localScale = Vector3.zero;

		SetLineColor (transform);
	}
	
	/// <summary>
	/// Walks the hierarchy depth first, so nested lines are coloured too. Every descendant whose
	/// name contains "line" must carry an Image, or GetComponent returns null and the assignment
	/// throws.
	/// </summary>
	public void SetLineColor(Transform tran)
	{
		foreach (Transform node in tran) {
			if(node.gameObject.name.Contains("line"))
			{
				node.gameObject.GetComponent<Image>().color = mColor;
			}

			if(node.childCount > 0)
			{
				SetLineColor(node);
			}
		}
	}

	public void Show(int id)
	{
		mdata_id = id;

		// Only line{id} stays active, so -1 or any value outside 0-3 hides all four.
		transform.Find ("root/question/line0").gameObject.SetActive (id == 0);
		transform.Find ("root/question/line1").gameObject.SetActive (id == 1);
		transform.Find ("root/question/line2").gameObject.SetActive (id == 2);
		transform.Find ("root/question/line3").gameObject.SetActive (id == 3);
	}

	public void CantClk()
	{
		mImageBg.raycastTarget = false;
		// Destroy takes effect at the end of the frame, so raycastTarget is cleared first to stop
		// clicks at once.
		Destroy (mImageBg.gameObject.GetComponent<Button> ());
	}

	public int RandomRot()
	{
		// Range(0, 1000) gives 0-999, so the remainder is 0-2 and the count is 1-3. For example,
		// 500 % 3 = 2 gives a count of 3, which is 270 degrees.
		mdata_random_angle_count = 1 + UnityEngine.Random.Range (0, 1000) % 3;
		mRtranRoot.localEulerAngles = new Vector3 (0, 0, mdata_random_angle_count * 90);

		return mdata_random_angle_count;
	}

	public void OnClkBtn()
	{
		RotatingShapeCtl.instance.HideGuide ();
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮0");
		Global.instance.PlayBtnClickAnimation(mRtranRoot);

		mImageBg.raycastTarget = false;
		StartCoroutine ("TShowAnswer");
		Show (-1);
		mImageAnswer.transform.localScale = Vector3.zero;
	}

	public void OnClkSelect(GameObject select)
	{
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮2");
		Global.instance.PlayBtnClickAnimation(select.transform);
		StartCoroutine ("THideAnswer");

		// The fifth character of the option's name must be a digit, or Parse throws.
		int n = int.Parse (select.name.Substring (4, 1));
		// A count of 1 or 3 swaps indices 0/1 and 2/3, and a count of 2 keeps them. For example,
		// count 3 with n = 2 shows line3.
		switch (mdata_random_angle_count) {
			case 0:
				Show(n);
				break;
			case 1:
			if(n == 0)
			{
				Show(1);
			}
			else if(n == 1)
			{
				Show(0);
			}
			else if(n == 2)
			{
				Show(3);
			}
			else if(n == 3)
			{
				Show(2);
			}
				break;
			case 2:
				Show(n);
				break;
			case 3:
			if(n == 0)
			{
				Show(1);
			}
			else if(n == 1)
			{
				Show(0);
			}
			else if(n == 2)
			{
				Show(3);
			}
			else if(n == 3)
			{
				Show(2);
			}
				break;
		}
	}

	public void HideAnswer()
	{
		StartCoroutine ("THideAnswer");
	}

	IEnumerator TShowAnswer()
	{
		float n = 0;
		// Scale follows sin(pi/2·n), rising fast and then easing; at n = 0.5 it is about 0.71.
		// Steps of 0.1 give about ten frames before the snap to one.
		while (n < 1.0f) {
			mImageAnswer.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * n));
			yield return new WaitForSeconds(0.01f);
			n += 0.1f;
		}

		mImageAnswer.transform.localScale = Vector3.one;
	}

	IEnumerator THideAnswer()
	{
		float n = 0;
		while (n < 1.0f) {
			// sin(x + pi/2) equals cos(x), so the scale falls from one toward zero in steps of
			// 0.2, about five frames.
			mImageAnswer.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f * n + Mathf.PI * 0.5f));
			yield return new WaitForSeconds (0.01f);
			n += 0.2f;
		}

		mImageAnswer.transform.localScale = Vector3.zero;
		// The background becomes clickable again only here, after OnClkBtn blocked it.
		mImageBg.raycastTarget = true;
	}
}
