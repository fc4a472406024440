/*
 * Runs a single-choice exercise. A random target from 2 to 5 is shown in frame/Text, and clicking
 * layout/2 to layout/5 moves the highlight onto that choice. Pressing OK locks input and records
 * one result, then moves on to the next game after one second.
 */
using UnityEngine;
using System.IO;
using LitJson;
using UnityEngine.UI;

public class Game3_5 : MonoBehaviour
{
	private OKBtnCtl mOK;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	//检测是否完成
	public Image mSelectImg;
	private bool m_clickok;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, +10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
		// Random.Range(0, 1000) % 4 gives 0 to 3, and adding 2 gives 2 to 5, matching the four
		// clickable layout names.
		transform.Find("frame/Text").GetComponent<Text>().text = (UnityEngine.Random.Range(0, 1000) % 4  + 2).ToString();
		EventTriggerListener.Get(transform.Find("layout/2").gameObject).onClick = Clk;
		EventTriggerListener.Get(transform.Find("layout/3").gameObject).onClick = Clk;
		EventTriggerListener.Get(transform.Find("layout/4").gameObject).onClick = Clk;
		EventTriggerListener.Get(transform.Find("layout/5").gameObject).onClick = Clk;
	}
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		// The answer is correct when the highlight is visible and its parent's name equals the
		// shown number. For example, with "4" shown, the highlight must sit under layout/4.
		mGameStatistics.Add(mSelectImg.gameObject.activeSelf && transform.Find("frame/Text").GetComponent<Text>().text.Equals(mSelectImg.transform.parent.name));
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
		if (m_clickok)
		{
			return;
		}

		// Putting the highlight under the clicked object at anchored position zero moves it onto
		// that choice.
		mSelectImg.gameObject.SetActive(true);
		mSelectImg.transform.SetParent(obj.transform);
		mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
		SoundManager.Get().PlayShort("inputnumclick");
	}
	#endregion
}
