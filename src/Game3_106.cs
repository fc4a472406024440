/*
 * A two-round number-entry exercise on one scene: the pig slides in, then the number pad opens and
 * each key press writes its digit to the "input/text" field. m_guanka tracks the round. The first
 * OK scores round one and runs the scene change to the second question, while the second OK scores
 * and leaves. Both rounds expect the answer "2".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_106 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private InputPlane mInput;
	private bool m_clickok;
	private int m_guanka;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();

		// The numbers passed here, 1 and 10, are handed to InputPlane and keep their meaning
		// there. InputFlush and InputHide are its callbacks.
		mInput = InputPlane.Create(this.transform, 1, 10, InputFlush, InputHide, SideEnum.down);
		this.transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound();

		mOK = OKBtnCtl.Create(this.transform, CommonTrain.gBottomRight + new Vector2(-110, 230), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		StartCoroutine(TStart0());
	}

	public bool ClkOK()
	{
		StartCoroutine(TClkOK());
		return true;
	}

	public void InputFlush(int number)
	{
		// Both rounds handle input the same way. Each press replaces the shown text with that
		// digit, so only the last key counts.
		if (m_clickok) return;
		switch (m_guanka)
		{
			case 0:
				this.transform.Find("input/text").GetComponent<Text>().text = number.ToString();
				break;
			case 1:
				this.transform.Find("input/text").GetComponent<Text>().text = number.ToString();
				break;
		}
	}

	public void InputHide() { }

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	#region Coroutine

	IEnumerator TStart0()
	{
		Transform pig = this.transform.Find("b0/b1");
		float t = 0;
		// t grows by 0.015 per frame, so the slide takes about 67 frames and stops just short of t
		// = 1 at x = 509.
		while (t < 1)
		{
			pig.localPosition = Vector3.Lerp(new Vector3(2732, 57), new Vector3(509, 57), t);
			yield return 1;
			t += 0.015f;
		}

		// canHide is set false so the pad stays open while the child answers. TClkOK sets it true
		// again before hiding the pad.
		mInput.canHide = false;
		mInput.Show();
		yield break;
	}

	IEnumerator TClkOK()
	{
		// Input is frozen for the whole transition and released only after round two is ready.
		m_clickok = true;
		mInput.canHide = true;
		mInput.Hide();
		switch (m_guanka)
		{
			case 0:
				// The answer is compared as text, so "2" matches but "02" does not.
				mGameStatistics.Add(this.transform.Find("input/text").GetComponent<Text>().text.Equals("2"));

				yield return new WaitForSeconds(1.5f);

				#region 转场1

				Transform input = this.transform.Find("input");
				Transform t0 = this.transform.Find("title0");
				Transform t1 = this.transform.Find("title1");
				Vector3 p00 = t0.localPosition;
				Vector3 p10 = t1.localPosition;
				Vector3 pos_input = input.localPosition;
				float t = 0;
				while (t < 1f)
				{
					t0.localPosition = Vector3.Lerp(p00, new Vector3(-CommonTrain.gWidth, p00.y), t);
					t1.localPosition = Vector3.Lerp(p10, new Vector3(0, p10.y), t);
					input.localPosition = Vector3.Lerp(pos_input, new Vector3(-CommonTrain.gWidth, pos_input.y), t);
					yield return 1;
					t += 0.015f;
				}
				t0.localPosition = new Vector3(-CommonTrain.gWidth, p00.y);
				t1.localPosition = new Vector3(0, p10.y);
				// After sliding off left, the input box is moved off-screen right at x 2732 so the
				// next loop can slide it back in from that side. The text is then cleared for the
				// second answer.
				input.localPosition = new Vector3(2732, pos_input.y);

				this.transform.Find("input/text").GetComponent<Text>().text = string.Empty;

				#endregion

				#region 转场2

				this.transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound();
				Transform b2 = this.transform.Find("b0/b2");
				t = 0f;
				while (t < 1f)
				{
					// The sine term lifts b2 along an arc while it rises: it adds 0 at both ends
					// and peaks at 800 units when t is 0.5.
					b2.localPosition = Vector3.Lerp(new Vector3(96, -1536), new Vector3(96, 254), t) + new Vector3(0, Mathf.Sin(t * 3.1415927f) * 800f);
					input.localPosition = Vector3.Lerp(new Vector3(2732, pos_input.y), pos_input, t);
					yield return 1;
					t += 0.015f;
				}
				b2.localPosition = new Vector3(96, 254);
				input.localPosition = pos_input;
				#endregion
				mInput.canHide = false;
				mInput.Show();
				mOK.Show();
				// The OK button is shown again and input reopens for round two, and m_guanka moves
				// on so the next OK takes case 1.
				m_clickok = false;
				m_guanka++;
				break;
			case 1:
				// Only the second round schedules NextGame, so the scene ends after two scored
				// answers.
				Invoke("NextGame", 1f);
				mGameStatistics.Add(this.transform.Find("input/text").GetComponent<Text>().text.Equals("2"));
				break;
		}
		yield break;
	}

	#endregion
}
