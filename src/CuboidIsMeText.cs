/*
 * Builds one answer slot for a counting question. setData creates a prompt image, a line with a
 * tap collider and a hidden number image, and stores the expected count. setQue slides the slot
 * down 600 units into place, then pulses the face image when there is one. setText shows the
 * chosen number, and checkFix compares it with the expected count: a miss shakes the number away,
 * a hit locks the slot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CuboidIsMeText : MonoBehaviour
{
	////=============params
	public static CuboidIsMeText gSelect{get;set;}
	
	private int mNum{get;set;}
	private int mCurrNum{get;set;}
	public string mTextType{get;set;}
	private Vector3 mPos{get;set;}
	
	////=============nodes
	private Image numImage{get;set;}
	private Image ctype{get;set;}
	private Image line{get;set;}
	private BoxCollider2D box{get;set;}
	
	////=============Unity API
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	////=============FUNCTIONS
	public void setData(string _textType,Vector3 _pos)
	{
		mTextType = _textType;
		mCurrNum=0;
		mPos = _pos;
		Vector3 lineP = new Vector3(0,0,0);
		// "all" expects 6 and shows only a text image. Any other type expects 2 and adds a
		// face_<type> image, which scaleDemo later pulses.
		if(mTextType == "all")
		{
			mNum = 6;
			Image text = UguiMaker.newImage("text",transform,"cuboidisme_sprite","text_cuboidface" + ApkInfo.GetTipsLastName());
			lineP = new Vector3(70,-36,0);

			if(!ApkInfo.IsChinese())
			{
				text.transform.localPosition = new Vector3(-13.5f,0,0);
				text.transform.localScale = Vector3.one * 0.9f;
			}
		}
		else
		{
			mNum = 2;
			lineP =  new Vector3(6,-36,0);
			ctype = UguiMaker.newImage("text_type",transform,"cuboidisme_sprite","face_" + mTextType);

			Image text = UguiMaker.newImage("text",transform,"cuboidisme_sprite","text_cuboidnum" + ApkInfo.GetTipsLastName());
			Vector3 tempp = new Vector3(-137,0,0);
			if(!ApkInfo.IsChinese())
			{
				tempp = new Vector3(-261,0,0);
				text.transform.localScale = Vector3.one * 0.8f;
				text.transform.localPosition = new Vector3(-123,0,0);
			}
			ctype.transform.localPosition = tempp;
		}

		// Starts on the sprite for the expected number but stays hidden until setText replaces it.
		// It sits 36 units above the line, for example at (70,0,0) for "all".
		numImage = UguiMaker.newImage("num",transform,"public","default" + mNum);			
		numImage.transform.localPosition = lineP + new Vector3(0,36,0);
		numImage.transform.localScale = Vector3.one * 0.4f;
		numImage.color = new Color(248.0f/255.0f,242.0f/255.0f,44.0f/255.0f,1);
		numImage.enabled =false;

		line = UguiMaker.newImage("line",transform,"cuboidisme_sprite","line");
		line.transform.localPosition = lineP;
		// A 100×100 tap area raised 50 units, so it spans from the line up to 100 units above it,
		// where the number shows.
		box = line.gameObject.AddComponent<BoxCollider2D>();
		box.offset = new Vector2(0,50);
		box.size = new Vector2(100,100);

		// Parked 600 units above its target; TSetQue moves it down to mPos.
		transform.localPosition = mPos + new Vector3(0,600,0);
	}

	void closebox()
	{
		box.enabled = false;
	}

	public Vector3 linePos()
	{
		return line.transform.localPosition;
	}

	public Vector3 getInputPos()
	{
		return line.transform.position;
	}

	public void setText(int _text)
	{
		mCurrNum =_text;
		numImage.sprite = ResManager.GetSprite("public","default" + mCurrNum);
		if(!numImage.enabled)
		{
			numImage.enabled = true;
		}
	}

	public bool checkFix()
	{
		// Both branches act only if a number has been shown. A correct answer disables the
		// collider so the slot takes no more taps; a wrong one starts the shake that hides the
		// number again.
		bool isRight = mCurrNum == mNum ? true : false;
		if(!isRight)
		{
			if(numImage.enabled)
				StartCoroutine("TPlayErr");
		}
		else{
			if(numImage.enabled)
				closebox();
		}
		return 	isRight;
	}

	public void scaleDemo()
	{
		if(null != ctype)
			StartCoroutine("TScaleDemo");
	}
	private IEnumerator TScaleDemo()
	{
		Vector3 scale1 = Vector3.one;
		Vector3 scale2 = Vector3.one * 1.5f;
		for(float i=0; i<1.0f;i+=0.1f)
		{
			ctype.transform.localScale = Vector3.Lerp(scale1,scale2,i);
			yield return new WaitForSeconds(0.01f);
		}
		ctype.transform.localScale = scale2;
		for(float i=0; i<1.0f;i+=0.1f)
		{
			ctype.transform.localScale = Vector3.Lerp(scale2,scale1,i);
			yield return new WaitForSeconds(0.01f);
		}
		ctype.transform.localScale = scale1;
	}

	public void setQue()
	{
		StartCoroutine("TSetQue");
	}
	private IEnumerator TSetQue()
	{
		Vector3 pos1 = transform.localPosition;
		Vector3 pos2 = mPos;
		// Moves in 20 linear steps of 0.05, then snaps onto mPos, pauses 0.2 s and starts the
		// pulse.
		for(float i=0; i<1.0f;i+=0.05f)
		{
			transform.localPosition = Vector3.Lerp(pos1,pos2,i);
			yield return new WaitForSeconds(0.01f);
		}
		transform.localPosition = pos2;
		yield return new WaitForSeconds(0.2f);
		scaleDemo();
	}

	/// <summary>
	/// Plays the error sound through CuboidIsMeCtr.mTransform and rocks the number ±20 degrees
	/// through one sine period. It then resets the angle and hides the number.
	/// </summary>
	private IEnumerator TPlayErr()
	{
		CuboidIsMeCtr.mTransform.playErrSound();
		
		for(float i=0; i<1.0f;i+=0.1f)
		{
			numImage.transform.localEulerAngles = new Vector3(0,0,20 * Mathf.Sin(i*3.1415926f * 2));
			yield return new WaitForSeconds(0.01f);
		}
		numImage.transform.localEulerAngles = Vector3.zero;

		numImage.enabled = false;
	}
}
