/*
 * Drives level 1 of the triangle lesson. TShowTriangle builds the background and triangle,
 * narrates while flashing its sides and angles, then makes the triangle a button and slides in a
 * tapping hand. Each tap runs TCreateQizi, which fades the triangle into a look-alike object
 * picked by m_progress and shrinks it into a row at the lower left. It then either restores the
 * triangle for the next tap or, after the third object, awards a star and asks the controller to
 * start level 2. m_progress indexes the three-entry sprite, offset and sound arrays, so it runs
 * from 0 to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KnowTheTriangleGuanka1 : MonoBehaviour 
{
	RawImage		mBg;
	RawImage		mBackbroad;
	RawImage		mTriangle;
	HandCtl			mHand;
	int				m_progress;

	/// <summary>
	/// Objects already parked in the bottom row; its count sets the x position of the next slot.
	/// </summary>
	List<Image>		mLeftBottom = new List<Image>();
	Color32			cTriangle0 = new Color32(129, 255, 203, 0);
	Color32			cTriangle1 = new Color32(129, 255, 203, 255);

	void	Start()
	{
		StartCoroutine("TShowTriangle");
	}

	void ClkTriangle()
	{
		// Blocking raycasts and stopping all coroutines ends the tapping-hand loop and ignores
		// taps until TCreateQizi turns the triangle back on.
		mTriangle.raycastTarget = false;
		mHand.gameObject.SetActive(false);
		StopAllCoroutines();
		StartCoroutine(TCreateQizi());
		KnowTheTriangleCtl.Get().mSound.PlayShort("按钮2");
	}

	IEnumerator	TShowTriangle()
	{
		mBg = UguiMaker.newRawImage("mBg", transform, "knowthetriangle_texture", "bg1");
		mBackbroad = UguiMaker.newRawImage("mBackbroad", transform, "knowthetriangle_texture", "brackbroad");
		mTriangle = UguiMaker.newRawImage("mTriangle", transform, "knowthetriangle_texture", "guanka1_0");
		mTriangle.transform.localPosition = new Vector3(0, 55, 0);
		mTriangle.color = cTriangle1;
		mTriangle.transform.localScale = 0.8f* Vector3.one;
		
		yield return new WaitForSeconds(2.0f);
		KnowTheTriangleCtl.Get().PlayKbao("greet", "read", "greet", "read", "wait");
		KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb("这个是三角形1");
		
		yield return new WaitForSeconds(2.0f);
		KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb("三角形有3条边");
		
		RawImage	[]bian = new RawImage[]{
			UguiMaker.newRawImage("bian0", mTriangle.transform, "knowthetriangle_texture", "guanka1_bian0", false),
			UguiMaker.newRawImage("bian1", mTriangle.transform, "knowthetriangle_texture", "guanka1_bian1", false),
			UguiMaker.newRawImage("bian2", mTriangle.transform, "knowthetriangle_texture", "guanka1_bian2", false),
		};
		
		for(int i = 0; i < bian.Length; ++i)
		{
			bian[i].color = Color.clear;
		}
		
		Color	c0 = new Color(1, 1, 1, 0);
		Color	c1 = new Color(1, 1, 1, 1);
		for(int idx = 0; idx < 3; ++idx)
		{
			// A step of 0.9 per second gives about 1.1 s per side, and |sin(2πi)| makes two
			// fade-in/out pulses in that time.
			for(float i = 0; i < 1; i += Time.deltaTime*0.9f)
			{
				bian[idx].color = Color.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(2*Mathf.PI*i)));
				yield return new WaitForEndOfFrame();
			}
			bian[idx].color =  c0;
		}
		

		KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb("3个角");
		RawImage	jiao  = UguiMaker.newRawImage("mTriangle", mTriangle.transform, "knowthetriangle_texture", "guanka1_2", false);

		// Lasts about 3.3 s at 0.3 per second; |sin(12πi)| yields twelve pulses over that time.
		for(float i = 0; i < 1; i += Time.deltaTime*0.3f)
		{
			jiao.color = Color.Lerp(c0, Color.white, Mathf.Abs(Mathf.Sin(6*2*Mathf.PI*i)));
			yield return new WaitForEndOfFrame();
		}
		jiao.color =  c0;

		Button	btn = mTriangle.gameObject.AddComponent<Button>();
		btn.onClick.AddListener(ClkTriangle);

		mHand = HandCtl.Create(transform);
		KnowTheTriangleCtl.Get().mSound.PlayShort("素材出现通用音效");
		for(float i = 0; i < 1; i += Time.deltaTime)
		{
			// Slides the hand over about 1 s from half of Common.gHeight below center to 50 units
			// under the triangle, where TShowHandClk then keeps tapping.
			mHand.transform.localPosition = Vector3.Lerp(new Vector3(0,0.5f*Common.gHeight*-1,0), mTriangle.transform.localPosition + new Vector3(0, -50, 0), i);
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine("TShowHandClk");
	}

	IEnumerator	TShowHandClk()
	{
		mHand.transform.localPosition = mTriangle.transform.localPosition + new Vector3(0, -50, 0);

		while(true)
		{
			mHand.Down();
			yield return new WaitForSeconds(0.3f);
			mHand.Up();
			yield return new WaitForSeconds(0.3f);
		}
	}

	IEnumerator	TCreateQizi()
	{
		Image	thing = UguiMaker.newImage("thing"+m_progress, transform, "knowthetriangle_sprite", m_progress.ToString());
		Color	c0 = new Color(1, 1, 1, 0);
		thing.transform.localPosition = mTriangle.transform.localPosition + new Vector3[]{new Vector3(134, 0, 0), Vector3.zero, Vector3.zero}[m_progress];
		thing.color = c0;
		thing.transform.localScale = mTriangle.transform.localScale;
		
		string[]		sound_name = new string[]{"小旗像三角形", "尺子像三角形", "红领巾像三角形。"};
		KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb(sound_name[m_progress]);

		KnowTheTriangleCtl.Get().PlayKbao("greet", "wait");

		for(float i = 0; i < 1; i += Time.deltaTime*2)
		{
			mTriangle.color = Color.Lerp(cTriangle1, cTriangle0, i);
			thing.color = Color.Lerp(c0, Color.white, i);
			yield return new WaitForEndOfFrame();
		}
		mTriangle.color = cTriangle0;
		thing.color = Color.white;
		
		yield return new WaitForSeconds(1.0f);
		KnowTheTriangleCtl.Get().mSound.PlayShort("素材出现通用音效");
		// Scales the object so its longer side becomes 100 units; for example, a 200 by 400 sprite
		// gets 100/400 = 0.25.
		Vector3	endScale = Vector3.one*(thing.rectTransform.sizeDelta.x < thing.rectTransform.sizeDelta.y ? 100 / thing.rectTransform.sizeDelta.y : 100 / thing.rectTransform.sizeDelta.x);
		Vector3	begPos = thing.transform.localPosition;
		// Slots step 110 units right from x = -299, giving -299, -189 and -79 for the three
		// objects.
		Vector3	endPos = new Vector3(-299+mLeftBottom.Count*110, -142, 0);
		mLeftBottom.Add(thing);
		for(float i = 0; i < 1; i += Time.deltaTime)
		{
			float	p = Mathf.Sin(0.5f*Mathf.PI*i);
			thing.transform.localPosition = Vector3.Lerp(begPos, endPos, p);
			thing.transform.localScale = Vector3.Lerp(0.8f*Vector3.one, endScale, p);
			yield return new WaitForEndOfFrame();
		}
		thing.transform.localPosition = endPos;
		thing.transform.localScale = endScale;
		
		m_progress++;
		switch (m_progress)
		{
		case 1:
		case 2:
			yield return new WaitForSeconds(0.5f);
			// Lerp clamps t at 1, so the extra half of the loop holds full colour for about 0.25 s
			// before the triangle is clickable again.
			for(float i = 0; i < 1.5f; i += Time.deltaTime*2)
			{
				mTriangle.color = Color.Lerp(cTriangle0, cTriangle1, i);
				yield return new WaitForEndOfFrame();
			}
			mTriangle.color = cTriangle1;
			mTriangle.raycastTarget = true;
			mHand.gameObject.SetActive(true);
			StartCoroutine("TShowHandClk");
			break;
		// Reached when m_progress hits 3, after all three objects have been shown.
		default:
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds(0.5f);
			KnowTheTriangleCtl.Get().StartGuanka(2);
			break;
		}
	}
}
