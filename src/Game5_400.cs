/*
 * Runs a clock-reading exercise. One of six clock layouts is picked at random, and two invisible
 * buttons over its face open an input for one slot each: a 0 to 12 number pad for the left slot,
 * or a picker of 00 to 60 in steps of 5 for the right slot. The chosen value is written into the
 * tapped slot, and slots still showing "?" pulse until they are filled. OK compares both slots
 * with the strings held on the clock's ItemTempParam, records one result and moves to the next
 * game a second later.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game5_400 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private InputPlane mInput1;
	private InputPlane mInput2;
	private Transform mClock;
	private Text mText;
	/// <summary>
	/// Texts that read "?" when the scene starts; Update fades each one only while it still reads
	/// "?".
	/// </summary>
	List<Text> mTextFx = new List<Text>();
	private bool m_clickok = false;
	
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottomRight + new Vector2(-110f, 10f)
		                      , CommonTrain.gBottomRight + new Vector2(-110f, -180f)
		                      , ClkOK);
		mOK.Show();
		List<string> shortNumber = new List<string>();
		// Builds 13 labels, 00, 05, ... 55, 60, padding values under 10 so that 5 becomes "05".
		for (int i=0;i<=60;i+=5)
		{
			if (i<10)
			{
				shortNumber.Add("0"+i);
			}
			else
			{
				shortNumber.Add(""+i);
			}
		}
		mInput1 = InputPlane.Create(transform
		                            , 0, 12
		                            , InputFlush1
		                            , InputHide
		                            , SideEnum.down);
		mInput2 = InputPlane.Create(transform
		                           , shortNumber
		                           , InputFlush2
		                           , InputHide);
		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1f);
		// Yields 0 to 5; only that layout stays active and becomes mClock, and the other five are
		// hidden.
		int index = UnityEngine.Random.Range(0,1000) % 6;
		for (int i=0;i<6;i++)
		{
			if (index == i)
			{
				mClock = transform.Find ("layout/a" + i);
				mClock.gameObject.SetActive(true);
			}
			else
			{
				transform.Find ("layout/a" + i).gameObject.SetActive(false);
			}
		}
		// The two buttons are clear and have no transition, so they act as tap zones 75 units left
		// and right of the clock's bg, over slots 0 and 1.
		Button btn0 = UguiMaker.newButton ("btn0", mClock.transform.Find ("anchor"), "public_mathf_test_system", "white", LoadResourcesEnum.Ab);
		Button btn1 = UguiMaker.newButton("btn1", mClock.transform.Find ("anchor"), "public_mathf_test_system", "white", LoadResourcesEnum.Ab);
		btn0.image.rectTransform.sizeDelta = new Vector2 (132, 112);
		btn1.image.rectTransform.sizeDelta = new Vector2 (132, 112);
		btn0.transition = Selectable.Transition.None;
		btn1.transition = Selectable.Transition.None;
		btn0.image.color = Color.clear;
		btn1.image.color = Color.clear;
		btn0.onClick.AddListener (ClkLeft);
		btn1.onClick.AddListener (ClkRight);
		btn0.image.rectTransform.anchoredPosition = mClock.transform.Find ("anchor/bg").GetComponent<RectTransform> ().anchoredPosition + new Vector2 (-75, 0);
		btn1.image.rectTransform.anchoredPosition = mClock.transform.Find ("anchor/bg").GetComponent<RectTransform> ().anchoredPosition + new Vector2 (75, 0);
		
		Transform left = mClock.Find ("anchor");
		
		Text[] texts = transform.GetComponentsInChildren<Text>();
		for (int i=0;i<texts.Length;i++)
		{
			if (texts[i].text.Equals("?"))
			{
				mTextFx.Add(texts[i]);
			}
		}
		
		
	}
	float p = 0;
	void Update()
	{
		// Alpha is sin(p)*0.5+0.5, which runs from 0 to 1; at 6 radians per second one cycle takes
		// about 1.05 s.
		p += Time.deltaTime * 6;
		float a = Mathf.Sin(p);
		Color c = new Color(0.19f,0.19f,0.19f, a * 0.5f + 0.5f);
		for (int i=0;i<mTextFx.Count;i++)
		{
			// Once a slot holds a value it no longer reads "?", so the opaque color set by
			// InputFlush is kept.
			if (mTextFx[i].text.Equals("?"))
			{
				mTextFx[i].color = c;
			}
		}
	}
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		ItemTempParam t = mClock.GetComponent<ItemTempParam> ();
		// Both slots must equal the stored strings exactly; the right slot holds the picker's
		// label as given, padded like "05".
		mGameStatistics.Add (mClock.Find("anchor/bg/0").GetComponent<Text>().text.Equals(t.tempStr1) && mClock.Find ("anchor/bg/1").GetComponent<Text> ().text.Equals (t.tempStr2));
		return true;
	}
	public void InputFlush2(string str)
	{
		// mText was set by ClkRight before this picker opened; the dark opaque color replaces the
		// pulsing color of the "?".
		this.mText.text = str;
		this.mText.color = new Color(0.19f,0.19f,0.19f,1f);
		mOK.Show();
		this.mInput2.Hide();
	}
	public void InputFlush1(int number)
	{
		this.mText.text = number.ToString();
		this.mText.color = new Color(0.19f,0.19f,0.19f,1f);
		mOK.Show();
		this.mInput1.Hide();
	}
	public void InputHide()
	{
	}
	private void NextGame()
	{
		this.mGameStatistics.StopRecordTime();
		this.mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(this.mGameStatistics);
	}
	public void ClkLeft()
	{
		// After OK, taps are ignored so the scored slots cannot change during the second before
		// NextGame.
		if (m_clickok)
		{
			return;
		}
		this.mText = this.mClock.Find("anchor/bg/0").GetComponent<Text>();
		this.mInput1.Show();
		this.mOK.Hide();
	}
	public void ClkRight()
	{
		if (m_clickok)
		{
			return;
		}
		this.mText = this.mClock.Find("anchor/bg/1").GetComponent<Text>();
		this.mInput2.Show();
		this.mOK.Hide();
	}
}
