/*
 * A number slot the player fills. Init builds the background, a hidden digit image and a collider,
 * setNum shows the chosen digit, and checkResult tests that digit against a goods count. On a
 * wrong entry, checkResult shakes the digit and clears the slot. MNum is -1 while the slot is
 * empty, and mDic decides whether checkResult applies a one-off offset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class NumberCompareInputButton : MonoBehaviour
{
	public NumberCompareInputButton ()
	{
	}

	public static NumberCompareInputButton gSelect{ get; set; }

	public int MNum{ get; set; }

	public int mDic{ get; set; }

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	Image numText{ get; set; }

	BoxCollider2D box{ get; set; }

	public void Init (int _dic)
	{
		// -1 marks the slot as empty, and cleanNum restores this value.
		MNum = -1;
		mDic = _dic;

		RawImage bg = UguiMaker.newRawImage ("bg", transform, "numbercompare_texture", "num_bg");

		numText = UguiMaker.newImage ("numText", transform, "public", "default0");  
		numText.transform.localScale=Vector3.one*0.6f;
		numText.enabled = false;


		box = gameObject.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (251, 116);

	}

	public void closeBox ()
	{
		box.enabled = false;
	}

	public void setNum (int _num)
	{
		MNum = _num;
		// The digit sprite is named "default" plus the number, so 7 becomes "default7" in the
		// "public" set.
		numText.sprite = ResManager.GetSprite ("public", "default" + _num);  
		numText.SetNativeSize ();
		numText.transform.localScale=Vector3.one*0.6f;
		numText.enabled = true;

	}

	public void NumMove ()
	{
		StartCoroutine (TMoveNum ());

	}

	IEnumerator TMoveNum ()
	{
		Vector3 pos1 = numText.transform.localPosition;
		// Lifts the digit 180 units upward, with j stepping by 0.1 and a 0.01 s wait per step.
		Vector3 pos2 = pos1 + new Vector3 (0, 180, 0);
		for (float j=0; j<1f; j+=0.1f) {
			numText.transform.localPosition = Vector3.Lerp (pos1, pos2, j);
			yield return new WaitForSeconds (0.01f);
		}
		numText.transform.localPosition = pos2;
	}

	public void playDemo(){
		StartCoroutine (TplayDemo ());
	}
	
	IEnumerator TplayDemo(){
		Vector3 scale1=Vector3.one*0.6f;
		Vector3 scale2=Vector3.one*0.8f;
		for (float j=0; j<1f; j+=0.1f) {
			
			numText.transform.localScale=Vector3.Lerp(scale1,scale2,j);
			yield return new WaitForSeconds (0.01f);
				
		}
		numText.transform.localScale=scale2;
		for (float j=0; j<1f; j+=0.1f) {
			
			numText.transform.localScale=Vector3.Lerp(scale2,scale1,j);
			yield return new WaitForSeconds (0.01f);
				
		}
		numText.transform.localScale=scale1;
	}

	public void cleanNum ()
	{
		MNum = -1;
		if (null != numText) {
			numText.enabled=false;
		}
	}

	/// <summary>
	/// When mDic is 0, "dayu" expects markNum+1 and "xiaoyu" expects markNum-1, matching the
	/// left-box counts in the goods panel's setData; other mDic values and "dengyu" expect markNum
	/// exactly. For example, markNum 3 with "dayu" and mDic 0 needs 4. Any other type string
	/// returns true.
	/// </summary>
	public bool checkResult (int markNum, string _type)
	{
		bool result = true;
		if (_type == "dayu") {
			
			if (mDic == 0) {
				if (markNum + 1 != MNum) {
					result = false;

				}
			} else {
				if (markNum != MNum) {
					result = false;
				}

			}

		} else if (_type == "dengyu") {
			if (markNum != MNum) {
				result = false;
				
			}
		} else if (_type == "xiaoyu") {

			if (mDic == 0) {
				if (markNum - 1 != MNum) {
					result = false;
				}
			} else {
				if (markNum != MNum) {
					result = false;
				}
			}
		}
		// Only a visible digit gets the error animation, so an empty slot just returns false.
		if (result == false && numText.enabled==true) {
			playErr ();
			
		}
		return result;
	}

	public void playErr (bool isFinishClean=true)
	{
		StartCoroutine (TPlayErr (isFinishClean));
	}

	IEnumerator TPlayErr(bool isFinishClean){
		NumberCompareCtr.mTransform.playErrSound();
		for (float j=0; j<1f; j+=0.1f) {
			// The rotation follows 20·sin(2πj) degrees, one swing each way, and afterwards resets
			// to zero.
			numText.transform.localEulerAngles=new Vector3(0,0,20*Mathf.Sin(j*Mathf.PI*2));
			yield return new WaitForSeconds(0.01f);
		}
		numText.transform.localEulerAngles=Vector3.zero;
		if(isFinishClean){
			cleanNum();
		}
	}

}
