/*
 * Runs a one-screen fill-in exercise with two rows of two number fields. Every Text that starts as
 * "?" pulses in Update until its content changes. ClkInputText opens the shared InputPlane for the
 * clicked field, and InputFlush writes the chosen number into it and closes the plane. ClkOK locks
 * input, scores both rows and leaves after one second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game5_303 : MonoBehaviour
{
	private OKBtnCtl mOK;

	private InputPlane mInput;

	private Text mText;

	private bool m_clickok;

	private float p;

	private GameStatistics mGameStatistics = new GameStatistics();

	private List<Text> mTextFx = new List<Text>();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);

		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
		Text[] texts = transform.GetComponentsInChildren<Text>();
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i].text.Equals("?"))
				mTextFx.Add(texts[i]);
		}
	}

	void Update()
	{
		// Alpha follows sin(p)*0.5+0.5, which stays between 0 and 1, and at 6 radians per second
		// one pulse lasts about 1.05 seconds.
		p += Time.deltaTime * 6;
		float d = Mathf.Sin(p);
		Color col = new Color(1, 1, 1, d * 0.5f + 0.5f);
		for (int i = 0; i < mTextFx.Count; i++)
		{
			if (mTextFx[i].text.Equals("?"))
				mTextFx[i].color = col;
		}
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1);
		m_clickok = true;
		int r0 = -1;
		int r1 = -1;
		int r2 = -1;
		int r3 = -1;
		// A field that fails to parse ends at 0, not -1, because TryParse always assigns its out
		// argument.
		int.TryParse(transform.Find("RawImage/0/input0/Text").GetComponent<Text>().text,out r0);
		int.TryParse(transform.Find("RawImage/0/input1/Text").GetComponent<Text>().text, out r1);
		int.TryParse(transform.Find("RawImage/1/input0/Text").GetComponent<Text>().text, out r2);
		int.TryParse(transform.Find("RawImage/1/input1/Text").GetComponent<Text>().text, out r3);
		// Row 0 expects 2 and then 4, and row 1 expects 1 in both fields.
		mGameStatistics.Add(r0 == 2 && r1 == 4);
		mGameStatistics.Add(r2 == 1 && r3 == 1);
		return true;
	}

	public void ClkInputText(Text text)
	{
		if (m_clickok)
			return;
		mText = text;

		mInput.Show();
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void InputFlush(int number)
	{
		mText.text = number.ToString();
		mText.color = Color.white;
		mInput.Hide();
	}

	public void InputHide()
	{
	}

}
