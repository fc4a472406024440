/*
 * Runs a multi-select exercise over the four layout items a0 to a3, where clicking an item toggles
 * its "select" marker. Pressing OK locks input, grades the markers and moves on to the next game
 * after one second.
 */
using UnityEngine;
using System.IO;
using LitJson;
using UnityEngine.UI;

public class Game3_404 : MonoBehaviour
{
	private OKBtnCtl mOK;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, +10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
	}

	//检测是否完成
	bool m_clickok;
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		// a1 and a2 always add one result each. A marker on a0 or a3 adds an extra false. For
		// example, selecting a1, a2 and a3 records true, true, false.
		mGameStatistics.Add(transform.Find("layout/a1/select").gameObject.activeSelf);
		mGameStatistics.Add(transform.Find("layout/a2/select").gameObject.activeSelf);
		if(transform.Find("layout/a0/select").gameObject.activeSelf)
		{
			mGameStatistics.Add(false);
		}
		if (transform.Find("layout/a3/select").gameObject.activeSelf)
		{
			mGameStatistics.Add(false);
		}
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

	public void ClkItem(Transform tran)
	{
		if (m_clickok)
		{
			return;
		}
		var obj = tran.Find("select").gameObject;
		obj.SetActive(!obj.activeSelf);
		// The scale is reset before the click animation plays, so the animation starts at full
		// size.
		obj.transform.localScale = Vector3.one;
		Global.Get().PlayBtnClickAnimation(obj.transform);
		SoundManager.Get().PlayShort("inputnumclick");
	}
	#endregion
}
