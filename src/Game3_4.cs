/*
 * Runs a drawing exercise on three desks, each holding a "bgyuan" object. Clicking a "bgyuan"
 * reveals its next hidden child, and clicking a "point" hides that point. Pressing OK locks input
 * and counts the visible children on each desk. It records whether the three counts are 3, 4 and
 * 5, then moves on to the next game after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;

public class Game3_4 : MonoBehaviour
{
	private OKBtnCtl mOK;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-80f, +10f), CommonTrain.gBottomRight + new Vector2(-80f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
		// Every "point" image starts hidden. The images are routed to a handler by their object
		// name, and any other name gets no click handler.
		foreach (Image img in gameObject.GetComponentsInChildren<Image>())
		{
			switch (img.gameObject.name)
			{
				case "bgyuan":
					EventTriggerListener.Get(img.gameObject).onClick = ClkBgyuan;
					break;
				case "point":
					EventTriggerListener.Get(img.gameObject).onClick = ClkPoint;
					img.gameObject.gameObject.SetActive(false);
					break;
			}
		}
	}

	//检测是否完成
	private bool m_clickok;
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		//数量
		int a = 0;
		int b = 0;
		int c = 0;
		for (int i = 0; i < 9; ++i)
		{
			// Only the first nine children of each "bgyuan" are counted. For example, four active
			// children on desk 1 give b = 4, which is recorded as correct.
			a += transform.Find("desk/0/bgyuan").GetChild(i).gameObject.activeSelf ? 1 : 0;
			b += transform.Find("desk/1/bgyuan").GetChild(i).gameObject.activeSelf ? 1 : 0;
			c += transform.Find("desk/2/bgyuan").GetChild(i).gameObject.activeSelf ? 1 : 0;
		}

		mGameStatistics.Add(a == 3);
		mGameStatistics.Add(b == 4);
		mGameStatistics.Add(c == 5);
		return true;
	}

	#region 草稿纸
	/// <summary>
	/// Reveals the first inactive child among the first ten, in child order, so repeated clicks
	/// fill the children in sequence. If all ten are already active, nothing changes, but the click
	/// sound still plays.
	/// </summary>
	public void ClkBgyuan(GameObject obj)
	{
		if (m_clickok)
		{
			return;
		}
		for (int i = 0; i < 10; ++i)
		{
			var item = obj.transform.GetChild(i);
			if (item.gameObject.activeSelf == false)
			{
				item.gameObject.SetActive(true);
				break;
			}
		}
		SoundManager.Get().PlayShort("inputnumclick");
	}

	public void ClkPoint(GameObject obj)
	{
		if (m_clickok)
		{
			return;
		}

		// The clicked point hides itself.
		obj.gameObject.SetActive(false);
		SoundManager.Get().PlayShort("inputnumclick");
	}
	#endregion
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
	#endregion
}
