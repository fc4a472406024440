/*
 * Runs a two-choice exercise with options layout/3 and layout/4. Each click moves the shared
 * highlight onto the clicked option. Pressing OK locks input and records whether the highlight is
 * visible under "4", then moves on to the next game after one second.
 */
using UnityEngine;
using System.IO;
using LitJson;
using UnityEngine.UI;

public class Game3_6 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private InputPlane mInput;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	//检测是否完成
	private bool m_clickok;
	public Image mSelectImg;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, +10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
		EventTriggerListener.Get(transform.Find("layout/3").gameObject).onClick = Clk;
		EventTriggerListener.Get(transform.Find("layout/4").gameObject).onClick = Clk; 
	}
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		// If nothing was clicked, the highlight is inactive and the answer is recorded as wrong.
		mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.name.Equals("4"));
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
	public void Clk(GameObject obj)
	{
		// After OK, m_clickok blocks further clicks so the graded choice cannot change during the
		// one-second delay.
		if (m_clickok)
		{
			return;
		}
		mSelectImg.gameObject.SetActive(true);
		mSelectImg.transform.SetParent(obj.transform);
		mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
		SoundManager.Get().PlayShort("inputnumclick");
	}
	#endregion
}
