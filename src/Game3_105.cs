/*
 * A multi-select exercise: at start every ItemTempParam under this object gets a click handler
 * that toggles a "select" marker on that item. OK walks items "a0".."a6" and scores the right set
 * plus a penalty for each wrong pick. NextGame submits one second later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_105 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private bool m_clickok;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(this.transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		this.transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
		ItemTempParam[] items = this.gameObject.GetComponentsInChildren<ItemTempParam>();
		for (int i = 0; i < items.Length; ++i)
		{
			EventTriggerListener.Get(items[i].gameObject).onClick = ClkItem;
		}
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;

		// These four names are the correct answers.
		List<string> ra = new List<string>() { "a2", "a4", "a5", "a6" };
		for (int i = 0; i <= 6; ++i)
		{
			string name = "a" + i;
			Transform item = this.transform.Find(name);
			Transform tran = item.transform.Find("select");
			// An item that was never clicked has no "select" child, and it counts as unselected.
			bool b = (null != tran && tran.gameObject.activeSelf);
			// Each correct item adds its selection state, and each wrong item adds false only when
			// it is selected. Picking a2, a3 and a4 adds true, false, true, false, false: a2, a3,
			// a4, a5, a6.
			if (ra.Contains(name))
			{
				mGameStatistics.Add(b);
			}
			else if (b)
			{
				mGameStatistics.Add(false);
			}
		}
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkItem(GameObject obj)
	{
		if (m_clickok) return;
		SoundManager.instance.PlayShort("inputnumclick");
		Transform item = obj.transform.Find("select");
		// The first click builds the marker as a sliced image 40 units larger than the item. Later
		// clicks only flip its active state, so the marker is never created twice.
		if (null == item)
		{
			Image img = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system", "select", false);
			img.rectTransform.sizeDelta = obj.GetComponent<RectTransform>().sizeDelta + new Vector2(40, 40);
			img.type = Image.Type.Sliced;
		}
		else
		{
			item.gameObject.SetActive(!item.gameObject.activeSelf);
		}
	}
}
