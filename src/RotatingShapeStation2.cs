/*
 * Runs six questions at once: Init colours the "line" images, loads the background, writes ids
 * into mdata_id and shows line{id} under each root/question{i}. A click on a question (OnClkBtn)
 * makes it the current object, blocks only its raycasts, clears its line and grows the answer
 * panel. OnClkSelect maps the picked option through the stored rotation count, and Show writes the
 * result into both the current question's lines and its mdata_id slot. Show changes nothing until
 * OnClkBtn has set mCurrectGameObject, the state these calls share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class RotatingShapeStation2 : MonoBehaviour
{
	public RectTransform mRtran;
	public RectTransform mRtranRoot;
	public Image mImageAnswer;
	public Image mImageBg;
	Color mColor;
	public AnimationThread mAnim;
	
	public List<int> mdata_id;

	GameObject mCurrectGameObject;
	public int mdata_random_angle_count;

	/// <summary>
	/// Six slots of -1 exist before Init, so mdata_id can be indexed by question number at once; -1
	/// means no line is shown.
	/// </summary>
	public RotatingShapeStation2 ()
	{
		mColor = Color.white;
		
		mdata_id = new List<int> ();
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
	}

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
	/// Ids outside 0-5 keep the earlier colour. ids may hold at most six entries; the loop covers
	/// only ids.Count, so questions past it keep whatever lines they already showed.
	/// </summary>
	public void Init(int color_id, List<int> ids)
	{
		switch (color_id) {
		case 0:
			mColor = new Color32 (132, 31, 190, 255);
			break;
		case 1:
			mColor = new Color32 (57, 13, 190, 255);
			break;
		case 2:
			mColor = new Color32 (227, 134, 78, 255);
			break;
		case 3:
			mColor = new Color32 (227, 78, 120, 255);
			break;
		case 4:
			mColor = new Color32 (11, 130, 17, 255);
			break;
		case 5:
			mColor = new Color32 (22, 102, 162, 255);
			break;
		}
		transform.Find ("root/bg").GetComponent<Image> ().sprite = ResManager.GetSprite ("rotatingshape_sprite", "stationbg1-" + color_id, LoadResourcesEnum.Ab);
		
		mImageAnswer.transform.localScale = Vector3.zero;
		
		SetLineColor (transform);

		// The list is rebuilt on every Init, so values from an earlier round don't carry over.
		mdata_id = new List<int> ();
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		for (int i = 0; i < ids.Count; ++i) {
			mdata_id [i] = ids [i];
			
			Transform trans = transform.Find ("root/question" + i);
			trans.Find ("line0").gameObject.SetActive (ids [i] == 0);
			trans.Find ("line1").gameObject.SetActive (ids [i] == 1);
			trans.Find ("line2").gameObject.SetActive (ids [i] == 2);
			trans.Find ("line3").gameObject.SetActive (ids [i] == 3);
		}

	}
	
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
		if (null != mCurrectGameObject) {
			// OnClkBtn compares the selected object with root/question{i}, so its name is
			// "question" plus a digit. Index 8 is the character after those eight letters, e.g.
			// "question4" gives slot 4.
			int num = int.Parse(mCurrectGameObject.name.Substring(8, 1));
			mdata_id [num] = id;
			
				mCurrectGameObject.transform.Find ("line0").gameObject.SetActive (id == 0);
				mCurrectGameObject.transform.Find ("line1").gameObject.SetActive (id == 1);
				mCurrectGameObject.transform.Find ("line2").gameObject.SetActive (id == 2);
				mCurrectGameObject.transform.Find ("line3").gameObject.SetActive (id == 3);
		}
	}
	
	public void CantClk()
	{
		// Also hides the answer panel at once, without the shrink animation.
		for (int i = 0; i < 6; ++i) {
			transform.Find ("root/question" + i).gameObject.GetComponent<Image>().raycastTarget = false;
		}

		mImageAnswer.transform.localScale = Vector3.zero;
	}
	
	public void RandomRot()
	{
		// The remainder of 0-999 by three, plus one, gives 1-3 quarter-turns (90, 180 or 270
		// degrees). OnClkSelect reads the stored count.
		mdata_random_angle_count = 1 + UnityEngine.Random.Range (0, 1000) % 3;
		mRtranRoot.localEulerAngles = new Vector3 (0, 0, mdata_random_angle_count * 90);
	}
	
	public void HideAnswer()
	{
		if (null != mCurrectGameObject) {
			// Unblocks the current question so it can be picked again.
			mCurrectGameObject.GetComponent<Image>().raycastTarget = true;
		}

		StartCoroutine ("THideAnswer");
	}

	public void OnClkBtn(GameObject select)
	{
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮0");
		Global.instance.PlayBtnClickAnimation(mRtranRoot);
		
		// Every other question stays clickable while the chosen one is blocked, so clicking it
		// again can't restart the panel.
		for (int i = 0; i < 6; ++i) {
			Transform trans = transform.Find ("root/question" + i);
			if(select != trans.gameObject)
			{
				trans.gameObject.GetComponent<Image>().raycastTarget = true;
			}
			else
			{
				trans.gameObject.GetComponent<Image>().raycastTarget = false;
			}
		}
		
		mCurrectGameObject = select;
		// Runs after mCurrectGameObject is set, so it clears the chosen question and stores -1 in
		// its slot.
		Show (-1);

		StartCoroutine ("TShowAnswer");
	}
	
	public void OnClkSelect(GameObject select)
	{
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮2");
		Global.instance.PlayBtnClickAnimation(select.transform);
		StartCoroutine ("THideAnswer");
		
		if (null != mCurrectGameObject) {
			// Hiding the panel doesn't restore raycasts in this class, so the current question is
			// unblocked here.
			mCurrectGameObject.GetComponent<Image>().raycastTarget = true;
		}

		// Option names carry a digit at index 4. With one or three quarter-turns, 0/1 and 2/3
		// swap; with two they stay the same. For example, count 1 and n = 0 shows line1 on the
		// current question.
		int n = int.Parse (select.name.Substring (4, 1));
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

	IEnumerator TShowAnswer()
	{
		float n = 0;
		while (n < 1.0f) {
			// Eased growth by sin(pi/2·n) over about ten steps of 0.1, then a snap to full size.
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
			// Cos-shaped shrink over about five steps of 0.2, ending at zero scale.
			mImageAnswer.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f * n + Mathf.PI * 0.5f));
			yield return new WaitForSeconds (0.01f);
			n += 0.2f;
		}
		
		mImageAnswer.transform.localScale = Vector3.zero;
	}
}
