/*
 * Runs four questions, each holding eight shape children "0" to "7", on the "stationbg3-"
 * backgrounds. Init records ids in mdata_id and shows the matching shapes. OnClkBtn makes the
 * clicked question current, clears it and grows the answer panel. OnClkSelect parses the option's
 * name as an integer and passes it to Show for the current question. RandomRot turns the root but
 * keeps no count, so no selection depends on the angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class RotatingShapeStation4 : MonoBehaviour
{
	public RectTransform mRtran;
	public RectTransform mRtranRoot;
	public Image mImageAnswer;
	public Image mImageBg;
	Color mColor;
	public AnimationThread mAnim;
	
	public List<int> mdata_id;
	
	GameObject mCurrectGameObject;
	
	/// <summary>
	/// Four slots of -1, one per question, exist before Init.
	/// </summary>
	public RotatingShapeStation4 ()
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
	/// ids may have at most four entries. An id outside 0-7 hides all shapes of that question, and
	/// slots past ids.Count keep -1.
	/// </summary>
	public void Init(int color_id, List<int> ids)
	{
		transform.Find ("root/bg").GetComponent<Image> ().sprite = ResManager.GetSprite ("rotatingshape_sprite", "stationbg3-" + color_id, LoadResourcesEnum.Ab);
		
		mImageAnswer.transform.localScale = Vector3.zero;
		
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
			trans.Find("7").gameObject.SetActive(ids [i] == 7);
		}
		
	}
	
	public void Show(int id)
	{	
		if (null != mCurrectGameObject) {
			// The digit after "question" (index 8) picks the slot, e.g. "question2" writes slot 2.
			int num = int.Parse(mCurrectGameObject.name.Substring(8, 1));
			mdata_id [num] = id;
			
			mCurrectGameObject.transform.Find("0").gameObject.SetActive(id == 0);
			mCurrectGameObject.transform.Find("1").gameObject.SetActive(id == 1);
			mCurrectGameObject.transform.Find("2").gameObject.SetActive(id == 2);
			mCurrectGameObject.transform.Find("3").gameObject.SetActive(id == 3);
			mCurrectGameObject.transform.Find("4").gameObject.SetActive(id == 4);
			mCurrectGameObject.transform.Find("5").gameObject.SetActive(id == 5);
			mCurrectGameObject.transform.Find("6").gameObject.SetActive(id == 6);
			mCurrectGameObject.transform.Find("7").gameObject.SetActive(id == 7);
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
		// Random.Range(0, 1000) % 3 is 0-2, so the turn is 90, 180 or 270 degrees; e.g. 7 % 3 = 1
		// gives 180.
		mRtranRoot.localEulerAngles = new Vector3 (0, 0, (1 + UnityEngine.Random.Range (0, 1000) % 3) * 90);
	}
	
	public void HideAnswer()
	{
		if (null != mCurrectGameObject) {
			// Unblocks the current question's Button, which must exist as a child.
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
		// Needs mCurrectGameObject set just above; otherwise Show changes nothing.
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
		
		// The name must be a plain integer; a value of 0-7 shows that shape, and any other value
		// hides all eight.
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
			// Shrinks as cos(pi/2·n) over about five steps of 0.2, ending at zero scale.
			mImageAnswer.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, Mathf.Sin (Mathf.PI * 0.5f * n + Mathf.PI * 0.5f));
			yield return new WaitForSeconds (0.01f);
			n += 0.2f;
		}
		
		mImageAnswer.transform.localScale = Vector3.zero;
	}
}
