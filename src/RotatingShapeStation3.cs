/*
 * Runs four questions, each holding shape children named "0" to "6". Init shows the shape given by
 * ids and records it in mdata_id. Clicking a question (OnClkBtn) sets the current object, clears
 * its shape with Show(-1) and grows the answer panel. OnClkSelect parses the option's name
 * straight into a shape id, with no rotation mapping, and passes it to Show. The clickable images
 * are the Button children of each question, which CantClk, OnClkBtn and HideAnswer switch on and
 * off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class RotatingShapeStation3 : MonoBehaviour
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
	/// Four -1 slots, one per question, exist before Init runs.
	/// </summary>
	public RotatingShapeStation3 ()
	{
		mColor = Color.white;
		
		mdata_id = new List<int> ();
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
	/// The background comes from the "stationbg2-" series. ids may have at most four entries, and
	/// an id outside 0-6 leaves every shape of that question hidden.
	/// </summary>
	public void Init(int color_id, List<int> ids)
	{
		transform.Find ("root/bg").GetComponent<Image> ().sprite = ResManager.GetSprite ("rotatingshape_sprite", "stationbg2-" + color_id, LoadResourcesEnum.Ab);
		
		mImageAnswer.transform.localScale = Vector3.zero;
		
		// Rebuilt on each Init, so questions past ids.Count read -1.
		mdata_id = new List<int> ();
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		mdata_id.Add (-1);
		for (int i = 0; i < ids.Count; ++i) {
			mdata_id [i] = ids [i];

			Transform trans = transform.Find ("root/question" + i);
			trans.Find("0").gameObject.SetActive(ids [i] == 0);
			trans.Find("1").gameObject.SetActive(ids [i] == 1);
			trans.Find("2").gameObject.SetActive(ids [i] == 2);
			trans.Find("3").gameObject.SetActive(ids [i] == 3);
			trans.Find("4").gameObject.SetActive(ids [i] == 4);
			trans.Find("5").gameObject.SetActive(ids [i] == 5);
			trans.Find("6").gameObject.SetActive(ids [i] == 6);
		}
		
	}
	

	
	public void Show(int id)
	{	
		if (null != mCurrectGameObject) {
			// Reads the digit after the eight letters of "question" in the current object's name,
			// e.g. "question3" updates slot 3. The shapes are looked up as direct children of that
			// object.
			int num = int.Parse(mCurrectGameObject.name.Substring(8, 1));
			mdata_id [num] = id;
			
			mCurrectGameObject.transform.Find("0").gameObject.SetActive(id == 0);
			mCurrectGameObject.transform.Find("1").gameObject.SetActive(id == 1);
			mCurrectGameObject.transform.Find("2").gameObject.SetActive(id == 2);
			mCurrectGameObject.transform.Find("3").gameObject.SetActive(id == 3);
			mCurrectGameObject.transform.Find("4").gameObject.SetActive(id == 4);
			mCurrectGameObject.transform.Find("5").gameObject.SetActive(id == 5);
			mCurrectGameObject.transform.Find("6").gameObject.SetActive(id == 6);
		}
	}
	
	public void CantClk()
	{
		// Blocks clicks on all four Button images and hides the panel at once.
		for (int i = 0; i < 4; ++i) {
			transform.Find ("root/question" + i + "/Button").gameObject.GetComponent<Image>().raycastTarget = false;
		}
		
		mImageAnswer.transform.localScale = Vector3.zero;
	}
	
	public void RandomRot()
	{
		// The count is 1-3, giving 90, 180 or 270 degrees; OnClkSelect in this class doesn't read
		// it.
		mdata_random_angle_count = 1 + UnityEngine.Random.Range (0, 1000) % 3;
		mRtranRoot.localEulerAngles = new Vector3 (0, 0, mdata_random_angle_count * 90);
	}
	
	public void HideAnswer()
	{
		if (null != mCurrectGameObject) {
			// The current object must have a child named "Button", or Find returns null.
			mCurrectGameObject.transform.Find("Button").GetComponent<Image>().raycastTarget = true;
		}
		
		StartCoroutine ("THideAnswer");
	}
	
	public void OnClkBtn(GameObject select)
	{
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮0");
		Global.instance.PlayBtnClickAnimation(mRtranRoot);
		
		// The Button that matches select is blocked, and the others are made clickable.
		for (int i = 0; i < 4; ++i) {
			Transform trans = transform.Find ("root/question" + i + "/Button");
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
		// Runs after the current object is set, so it clears that question's shapes and stores -1.
		Show (-1);
		
		StartCoroutine ("TShowAnswer");
	}
	
	public void OnClkSelect(GameObject select)
	{
		RotatingShapeCtl.instance.mSound.PlayShort ("按钮2");
		StartCoroutine ("THideAnswer");
		
		if (null != mCurrectGameObject) {
			mCurrectGameObject.transform.Find ("Button").GetComponent<Image>().raycastTarget = true;
		}

		// The option's whole name must parse as an integer, e.g. "5" shows shape 5.
		int n = int.Parse (select.name);
		Show(n);
	}
	
	IEnumerator TShowAnswer()
	{
		float n = 0;
		while (n < 1.0f) {
			// Grows by sin(pi/2·n) over about ten steps of 0.1, then snaps to full size.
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
			// Cos-shaped shrink over about five steps of 0.2; no raycast is restored here.
			mImageAnswer.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f * n + Mathf.PI * 0.5f));
			yield return new WaitForSeconds (0.01f);
			n += 0.2f;
		}
		
		mImageAnswer.transform.localScale = Vector3.zero;
	}
}
