/*
 * Handles a single number card. mNum is the correct value and _mSetNum is the value currently
 * placed, where 0 means empty. setData must run first: a hidden card starts empty, gets a
 * highlighted background (except with 3_frame) and a 100x100 collider, while a shown card starts
 * holding its own number. setNum and cleanNum change the placed value and its image. checkFix
 * compares the two values: a match disables the collider and tints the card by type, and a wrong
 * visible number shakes the card and then clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MadeNineNumItem : MonoBehaviour
{
	/// <summary>
	/// The g select.全局操作的唯一对象
	/// </summary>
	public static MadeNineNumItem gSelect{ get; set; }

	public MadeNineNumItem ()
	{
	
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public int mNum { get; set; } //准确的值,这个一旦确定就被锁定

    private int _mSetNum{ get; set; } //被设置的值

	Image bg { get; set; }

	Image numInage{ get; set; }

	BoxCollider2D mBox{ get; set; }
	public void setData (int _num, bool isShow = true, string bgname = "")
	{
		mNum = _num;
        _mSetNum = 0;
		if(bgname != string.Empty)
		{
			bg = UguiMaker.newImage ("bg", transform, "madenine_sprite", bgname);
			bg.transform.localPosition = new Vector3 (0, -9, 0);
			// A 3_frame background is centred, and it is not tinted when the card is hidden.
			if(bgname == "3_frame")
			{
				bg.transform.localPosition = Vector3.zero;
			}
		}

        numInage = UguiMaker.newImage("num", transform, "public", "default" + _num);
		numInage.color = new Color (104 / 255.0f, 13 / 255.0f, 64 / 255.0f);
		numInage.transform.localScale = Vector3.one * .5f;

		numInage.enabled = isShow;
		if (!isShow) {
			if(null != bg &&  bgname != "3_frame")
			{
				setNumbgColor (new Color (220 / 255.0f, 1, 2 / 255.0f));
			}

            _mSetNum= 0;
			
			mBox = gameObject.AddComponent<BoxCollider2D> ();
			mBox.size = new Vector2 (100, 100);
			
		} else {
            _mSetNum = _num;
		}
	}

	public void setNumbgColor (Color color)
	{
		if (null != bg) {
			bg.color = color;
		}
	}

	/// <summary>
	/// 设置数字
	/// </summary>
	/// <param name="_num">Number.</param>
	public void setNum (int _num)
	{
	    _mSetNum =_num;
        // Uses the same "default" + number sprite naming as setData, then restores the half scale
        // and the number colour.
        numInage.sprite = ResManager.GetSprite("public","default" + _mSetNum);
        numInage.enabled = true;
		numInage.SetNativeSize ();
		numInage.color = new Color (104 / 255.0f, 13 / 255.0f, 2 / 255.0f);
		numInage.transform.localScale = Vector3.one * .5f;
	}

	public void cleanNum ()
	{
		_mSetNum = 0;
		numInage.enabled = false;
	}

	/// <summary>
	/// 检查值
	/// </summary>
	public bool checkFix (string _type)
	{
		bool rtn = false;
		// An empty card has _mSetNum 0, so it fails unless mNum is itself 0.
		if (_mSetNum == mNum) {
			rtn = true;
			if (null != mBox) {
				mBox.enabled = false;//关闭碰撞
			}

			if (_type == "add") {
				setNumbgColor (new Color (1, 141 / 255.0f, 141 / 255.0f));
			} else if (_type == "drog") {
				setNumbgColor (new Color (1, 179 / 255.0f, 72 / 255.0f));
			}
		} else {
			// Only cards that show a number shake. An empty hidden card fails without any
			// feedback.
			if (numInage.enabled) {
				StartCoroutine (TErr ());
			}
		}
		return rtn;
	}

	IEnumerator TErr ()
	{
		for (float i = 0; i < 1; i+=0.1f) {
			// Ten steps of sin(4πi) swing the card up to ±30 degrees. After a 0.2 second pause,
			// cleanNum empties the card so it can be filled again.
			transform.localEulerAngles = new Vector3 (0, 0, 30 * Mathf.Sin (Mathf.PI * 4 * i));
			yield return new WaitForSeconds (0.01f);
		}
		transform.localEulerAngles = Vector3.zero;
		
		yield return new WaitForSeconds (0.2f);
		cleanNum ();
	}
}
