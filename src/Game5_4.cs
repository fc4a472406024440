/*
 * Runs a fish-counting exercise. Start leaves a random number of fish visible and opens a number
 * pad that cannot be hidden, and InputFlush shows the typed number. ClkOK scores the number
 * against the count, saves the statistics and leaves after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;

public class Game5_4 : MonoBehaviour
{
	private int m_num = 0;

	private InputPlane mInput;

	private OKBtnCtl mOK;

	private GameStatistics mGameStatistics = new GameStatistics();
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		// Range(0,1000)%20+1 gives a count from 1 to 20. For example, with m_num 7 the code hides
		// 13 of the indices 0 to 19.
		m_num = UnityEngine.Random.Range(0, 1000) % 20 + 1;
		Image[] imgs = transform.Find("fishs").GetComponentsInChildren<Image>();
		List<int> ss = CommonTrain.GetMutexValue(0, 19, 20 - m_num);
		for (int i = 0; i < ss.Count; i++)
		{
			imgs[ss[i]].gameObject.SetActive(false);
		}

		mInput = InputPlane.Create(transform,1, 20, InputFlush,null, SideEnum.down);
		mInput.Show();
		mInput.canHide=false;
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
		mOK=OKBtnCtl.Create(transform,CommonTrain.gBottomRight+new Vector2(-110,420),CommonTrain.gBottomRight+new Vector2(-110,-180), ClkOK);
		mOK.Show();
		transform.Find("title").SetAsLastSibling();
	}

	void InputFlush(int num)
	{
		transform.Find("title/input/text").GetComponent<Text>().text = num.ToString();
	}

	public bool ClkOK()
	{
		int r0 = -1;
		// Text that does not parse leaves r0 at 0, which never matches a count of at least 1.
		int.TryParse(transform.Find("title/input/text").GetComponent<Text>().text,out r0);
		if (r0 == m_num)
		{
			mGameStatistics.AddCorrect();
		}
		else
		{
			mGameStatistics.AddError();
		}
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		mInput.canInput = false;
		Invoke("NextGame", 1);
		return true;
	}

	void NextGame()
	{
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
}
