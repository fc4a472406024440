/*
 * A single-choice exercise: clicking any monkey image moves the one shared highlight frame mSelect
 * onto it. OK scores whether that frame ended on the image named "1".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_103 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private bool m_clickok;
	public Image mSelect;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(this.transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		this.transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;

		// If the child never clicked, the frame stays inactive and the answer scores false.
		mGameStatistics.Add(mSelect.gameObject.activeSelf && mSelect.transform.parent.gameObject.name.Equals("1"));

		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkMonkey(Image img)
	{
		if (m_clickok) return;
		mSelect.gameObject.SetActive(true);
		// The frame is parented to the clicked image, so ClkOK can find the choice by the parent's
		// name. The frame is sized 40 units larger than the image so it shows as a border, for
		// example a 200×150 image gets a 240×190 frame.
		mSelect.transform.SetParent(img.transform);
		mSelect.rectTransform.anchoredPosition = Vector2.zero;
		mSelect.rectTransform.sizeDelta = new Vector2(40, 40) + img.rectTransform.sizeDelta;
		SoundManager.Get().PlayShort("inputnumclick");
	}
}
