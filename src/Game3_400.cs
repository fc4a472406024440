/*
 * Runs a two-round picking exercise that shares one highlight image across both rounds. A click
 * moves the highlight onto the chosen item. Pressing OK starts a coroutine that grades the current
 * round. After round 0 it slides the second title into view, clears the selection, unlocks input
 * and shows OK again. After round 1 it grades and hands the statistics to the next game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

public class Game3_400 : MonoBehaviour
{
	private OKBtnCtl mOK;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	//检测是否完成
	public Image mSelectImg;
	/// <summary>
	/// Holds the current round, 0 or 1, and chooses which answer TClkOK checks.
	/// </summary>
	private int m_guanka;
	private bool m_clickok;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, +10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound();
	}
	public bool ClkOK()
	{
		StartCoroutine(TClkOK());
		return true;
	}


	/********************************************************
	/*************************回调区*************************
	 * *****************************************************/

	#region  回调区

	//保存情况
	private void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	/// <summary>
	/// Moves the highlight under the clicked item and centres it there. It is sized 20 units larger
	/// than the item in each direction, so it frames the item.
	/// </summary>
	public void ClkFish(RectTransform rtran)
	{
		if (m_clickok)
		{
			return;
		}
		mSelectImg.gameObject.SetActive(true);
		mSelectImg.transform.SetParent(rtran.transform);
		mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
		mSelectImg.rectTransform.sizeDelta = rtran.sizeDelta + new Vector2(20, 20);
		SoundManager.Get().PlayShort("inputnumclick");
	}
	#endregion

	private IEnumerator TClkOK()
	{
		m_clickok = true;

		switch (m_guanka)
		{
			case 0:
				//记录
				mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.gameObject.name.Equals("3"));
				//延时进行下张图片
				yield return new WaitForSeconds(1f);
				mSelectImg.gameObject.SetActive(false);
				transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound();
				{
					var title0 = transform.Find("title0");
					var title1 = transform.Find("title1");
					var pos_a0 = title0.localPosition;
					var pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y);
					Vector3 pos_b0 = title1.localPosition;
					Vector3 pos_b1 = new Vector3(0, pos_b0.y);
					// The step is 0.03, so i runs from 0 to 0.99 over 34 frames. Each frame moves
					// title0 toward one screen width to the left and title1 toward x = 0.
					for (float i = 0f; i < 1f; i += 0.03f)
					{
						title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
						title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);
						yield return 1;
					}
					// The loop stops at i = 0.99, so title1 is set exactly on its final position
					// here.
					title1.transform.localPosition = pos_b1;

				}

				m_guanka = 1;
				// Clearing the lock lets ClkFish work again for round 1. The OK button is moved to
				// the top of the hierarchy so the titles do not cover it.
				m_clickok = false;
				mOK.transform.SetAsLastSibling();
				mOK.Show();

				break;
			case 1:
				//记录
				mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.gameObject.name.Equals("1"));
				Invoke("NextGame", 1f);
				break;
		}
		yield break;
	}
}
