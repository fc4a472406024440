/*
 * Runs a one-question choice exercise. Start activates the child named "0" or "1" at random, each
 * chosen by 500 of the 1000 possible draws. ClkAnswer puts one lazily created frame on the clicked
 * image and records whether that image is named "true". ClkOK scores that last choice, counts no
 * choice as wrong, and leaves after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Game5_305 : MonoBehaviour
{
	private OKBtnCtl mOK;

	private Image mFrame;

	private bool m_clickok;
	private bool m_result;

	private GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
		transform.Find((UnityEngine.Random.Range(0,1000)%2).ToString()).gameObject.SetActive(true);

	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1);
		m_clickok=true;
		mGameStatistics.Add(m_result);
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkAnswer(Image img)
	{
		if (m_clickok)
			return;
		if (mFrame == null)
		{
			mFrame = UguiMaker.newImage("mFrame", transform, "public_mathf_test_system", "select", false, LoadResourcesEnum.Ab);
			mFrame.type = Image.Type.Sliced;
		}
		mFrame.transform.SetParent(img.transform);
		mFrame.transform.localPosition = Vector3.zero;
		mFrame.rectTransform.sizeDelta = new Vector2(40,40) + img.rectTransform.sizeDelta;
		// The frame starts 10% oversized and shrinks to normal size over 0.2 s as click feedback.
		mFrame.transform.localScale = 1.1f*Vector3.one;
		mFrame.transform.DOScale(Vector3.one, 0.2f);
		m_result = img.gameObject.name.Equals("true");
		SoundManager.Get().PlayShort("进去");
	}
}
