/*
 * Holds one wood figure, its shadow and its number input. Authoring keys in Update collect the
 * child shapes and record their assembled and scattered poses, which FallDown animates between.
 * ShowInput builds a button with two digit images the first time it runs. A tap makes this group
 * level one's input target and opens InputToolCtl beside it. FlushNum stores the entered value,
 * which IsCorrect compares with mkey. ResetPos glides the group and its shadow to stored
 * positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WoodShadowGroup : MonoBehaviour
{
	public string mkey;
	public Image mShadow;
	public Button mInput;
	List<Image> mNums;
	public int mNum;

	public List<Transform> mShapes = new List<Transform>();
	public List<Vector3> mPosYes = new List<Vector3>();
	public List<Vector3> mPosNo = new List<Vector3>();
	public List<Vector3> mAngleYes = new List<Vector3>();
	public List<Vector3> mAngleNo = new List<Vector3>();

	public Vector3 mPosShadow = Vector3.zero;
	public Vector3 mPosReset = Vector3.zero;

	void Update()
	{
		//生成块
		if(Input.GetKeyDown(KeyCode.T)){
			// T collects the children of "root" in sibling order. Y and U store one pose per
			// shape, so T must come first and indices must line up across mShapes, mPosYes and
			// mPosNo.
			mShapes.Clear();
			Transform root = this.transform.Find("root");
			foreach(Transform t in root){
				mShapes.Add(t);
			}
		}

		//记录对位位置
		if(Input.GetKeyDown(KeyCode.Y)){
			mPosYes.Clear();
			mAngleYes.Clear();
			for(int i=0; i<mShapes.Count; i++){
				mPosYes.Add(mShapes[i].transform.localPosition);
				mAngleYes.Add(mShapes[i].transform.localEulerAngles);
			}
		}

		//记录偏移位置
		if(Input.GetKeyDown(KeyCode.U)){
			mPosNo.Clear();
			mAngleNo.Clear();
			for(int i=0; i<mShapes.Count; i++){
				mPosNo.Add(mShapes[i].transform.localPosition);
				mAngleNo.Add(Common.Parse180( mShapes[i].transform.localEulerAngles));
			}
		}

		//还原到偏移位置
		if(Input.GetKeyDown(KeyCode.I)){
			for(int i=0; i<mShapes.Count; i++){
				// Needs at least mShapes.Count recorded offsets; otherwise indexing mPosNo throws.
				mShapes[i].localPosition = mPosNo[i];
			}
		}

		//还原到对位位置
		if(Input.GetKeyDown(KeyCode.O)){
			for(int i=0; i<mShapes.Count; i++){
				mShapes[i].localPosition = mPosYes[i];
			}
		}


	}

	void OnClkInput()
	{
		WoodShadowCtl.instance.mCtlGuanka1.mInputGroup = this;
		// The tool opens toward the centre: a group right of centre gets it 50 units to its left,
		// a group on the left gets it 50 units to its right.
		if(transform.localPosition.x>0){
			InputToolCtl.Show(
				mInput.image.rectTransform.anchoredPosition3D+transform.localPosition+new Vector3(-50,0,0),
				SideEnum.left, 0.8f);
		}else{
			InputToolCtl.Show(
				mInput.image.rectTransform.anchoredPosition3D+transform.localPosition+new Vector3(50,0,0),
				SideEnum.right, 0.8f);			
		}
	}

	public void ShowInput()
	{
		if(null==mInput){
			mInput = UguiMaker.newButton("mInput", transform, "woodshadow_sprite", "input_frame",LoadResourcesEnum.Ab);
			mInput.onClick.AddListener(OnClkInput);
			Transform root = UguiMaker.newGameObject("ParentClock", mInput.transform).transform;
			root.localScale = new Vector3(0.4f,0.4f,1);
			root.localPosition = new Vector3(0,0.24f,0);
			mNums = new List<Image>{
				UguiMaker.newImage("0", root, "public", "white",false,LoadResourcesEnum.Ab),
				UguiMaker.newImage("1", root, "public", "white",false,LoadResourcesEnum.Ab),
			};
			mNums[0].color =new Color32(255,255,255,255);
			mNums[1].color =new Color32(255,255,255,255);
		}
		// Every show restarts the entry at 0.
		FlushNum(0);
		mInput.image.rectTransform.anchoredPosition = new Vector2(0,-100);
		mInput.image.raycastTarget=true;
		StartCoroutine("TShowInput");
	}
	public void HideInput()
	{
		StartCoroutine("THideInput");
	}

	IEnumerator TShowInput()
	{
		// Sine-eased growth from 0 to full size in 13 steps of 0.08.
		for(float i=0; i<1f; i+=0.08f){
			float r = Mathf.Sin(Mathf.PI*0.5f*i);
			mInput.transform.localScale = Vector3.Lerp(Vector3.zero,Vector3.one,r);
			yield return new WaitForSeconds(0.01f);
		}
		mInput.transform.localScale = Vector3.one;
	}

	IEnumerator THideInput()
	{
		// Disabled before shrinking so the input cannot be tapped while hiding; ShowInput
		// turns it back on.
		mInput.image.raycastTarget=false;
		for(float i=0; i<1f; i+=0.08f){
			float r = Mathf.Sin(Mathf.PI*0.5f*i);
			mInput.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,r);
			yield return new WaitForSeconds(0.01f);
		}
		mInput.transform.localScale = Vector3.zero;
	}

	public void FlushNum(int num)
	{
		mNum = num;
		Common.FlushImageNum(mNums, num, Vector3.zero,"public","default");
	}

	public bool IsCorrect()
	{
		// Only the text before the first '-' is the answer: mkey "6-2" is correct when mNum is 6.
		// int.Parse throws if that part is not an integer.
		return int.Parse(mkey.Split('-')[0])==mNum;
	}
	
	public void ShowShadow(bool is_show, float aplah)
	{
		mShadow.gameObject.SetActive(is_show);
		mShadow.color=new Color(1,1,1,aplah);
	}

	//碎裂
	public void FallDown()
	{
		StartCoroutine(TFallDown());
	}

	IEnumerator TFallDown()
	{
		bool flag = true;
		mShadow.gameObject.SetActive(false);
		// Shape 0 stays put with a faint 0.2-alpha shadow; only shapes from index 1 move.
		mShapes[0].Find("cell_shadow").gameObject.SetActive(true);
		mShapes[0].Find("cell_shadow").gameObject.GetComponent<Image>().color = new Color(1,1,1,0.2f);
		for(float i=0; i<1; i+=0.05f){
			for(int j=1; j<mShapes.Count; j++){
				// Each shape slides from its assembled to its scattered position while a sine hump
				// lifts it, peaking 80 units up at i=0.5.
				mShapes[j].transform.localPosition = Vector3.Lerp(mPosYes[j],mPosNo[j],i) + new Vector3(0,Mathf.Sin(Mathf.PI*i)*80,0);
			}
			// Once past the peak, shapes 1 onward move to the front of the sibling list, so they
			// draw behind the others. Each goes first in turn, so the last shape ends up first.
			if(flag && 0.5f<i){
				flag = false;
				for(int j=1; j<mShapes.Count; j++){
					mShapes[j].SetAsFirstSibling();
				}
			}
			yield return new WaitForSeconds(0.01f);
		}
		for(int j=1; j<mShapes.Count; j++){
			mShapes[j].Find("cell_shadow").gameObject.SetActive(true);
			mShapes[j].Find("cell_shadow").gameObject.GetComponent<Image>().color = new Color(1,1,1,Random.Range(0.15f,0.25f));
		}
	}

	//隐藏所有阴影
	public void HideAllCellShadow()
	{
		for(int i=0; i<mShapes.Count; i++){
			mShapes[i].Find("cell_shadow").gameObject.SetActive(false);
		}
	}

	public void ResetPos()
	{
		StartCoroutine(TResetPos());
	}

	IEnumerator TResetPos()
	{
		// Moving the shadow under the group and to the first sibling makes it draw beneath the
		// shapes.
		mShadow.transform.SetParent(transform);
		mShadow.transform.SetAsFirstSibling();
		Vector3 pos = transform.localPosition;
		Vector3 pos_shadow = mShadow.rectTransform.anchoredPosition3D;
		for(float i=0; i<1; i+=0.05f){
			// Group and shadow ease together to mPosReset and mPosShadow, which both start at
			// zero.
			transform.localPosition = Vector3.Lerp(pos,mPosReset,i);
			mShadow.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_shadow,mPosShadow,i);
			yield return new WaitForSeconds(0.01f);
		}
		transform.localPosition = mPosReset;
		mShadow.rectTransform.anchoredPosition3D = mPosShadow;
	}

}
