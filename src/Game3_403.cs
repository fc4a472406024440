/*
 * Runs a vertical sorting exercise for the three children of "sort". Dragging an item moves it
 * only along y, with x fixed at -853, and m_items is re-sorted from top to bottom on every drag
 * frame. Each frame, the items that are not being dragged glide toward downward slots that follow
 * the list order. Pressing OK locks dragging and waits 0.8 seconds. It then records whether the
 * order is 0, 1, 2, saves the score and moves on after another second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class Game3_403 : MonoBehaviour
{
	private OKBtnCtl mOK;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	private List<Image> m_items = new List<Image>();
	void Awake()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, +10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
		for (int i = 0; i < 3; ++i)
		{
			var item = transform.Find("sort").GetChild(i);
			var col = item.gameObject.AddComponent<BoxCollider>();
			var size = item.GetComponent<Image>().rectTransform.sizeDelta;
			// The collider is 1.5 times the image width, and its centre is raised by half its
			// height.
			col.size = new Vector3(1.5f * size.x, size.y, 1f);
			col.center = new Vector3(0, col.size.y  *0.5f, 0);
			m_items.Add(item.GetComponent<Image>());
		}

		m_update = true;
	}
	private bool m_update;
	private Image mSelect;
	private Vector3 mOffset;
	void Update()
	{
		if (m_update)
		{
			if (Input.GetMouseButtonDown(0))
			{
				mSelect = null;
				CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
				if (null != mSelect)
				{
					SoundManager.Get().PlayShort("select0");
					mSelect.transform.SetAsLastSibling();
				}
			}
			else if (Input.GetMouseButton(0) && null != mSelect)
			{
				// The dragged item stays at x = -853 and follows only the mouse y.
				mSelect.rectTransform.anchoredPosition3D = new Vector3(-853, CommonTrain.getMouseLocalPos(transform).y);
				// The comparer returns -1 for the larger y, so the list is ordered from the top
				// item to the bottom item.
				m_items.Sort((Image x, Image y) =>
				{
				if (x.rectTransform.anchoredPosition.y < y.rectTransform.anchoredPosition.y)
					{
						return 1;
					}
					else if (x.rectTransform.anchoredPosition.y > y.rectTransform.anchoredPosition.y)
					{
						return -1;
					}
					return 0;
				});
			}
			else if (Input.GetMouseButtonUp(0))
			{
				mSelect = null;
			}
		}

		// Slots run downward from 349. The code uses each item's sizeDelta.x, its width, as the
		// step between slots.
		float x0 = 349;
		float div = 225f;

		for (int i = 0; i < m_items.Count; ++i)
		{
			if (mSelect == m_items[i])
			{
				x0 = x0 - m_items[i].rectTransform.sizeDelta.x - div;
				continue;
			}

			// Each item's y is x0 minus its width. For two 200-wide items, the first y is 149, x0
			// then becomes 349 - 200 - 225 = -76, and the second y is -276.
			var pos = new Vector3(-853,  x0 - m_items[i].rectTransform.sizeDelta.x, 0);

			// Same glide as the horizontal version: at most 40 units per frame, snapping once
			// within 40.
			if (40f > Vector3.Distance(pos, m_items[i].rectTransform.anchoredPosition3D))
			{
				m_items[i].rectTransform.anchoredPosition3D = pos;
			}
			else
			{
				m_items[i].rectTransform.anchoredPosition3D += (pos - m_items[i].rectTransform.anchoredPosition3D).normalized * 40f;
			}

			x0 = x0 - m_items[i].rectTransform.sizeDelta.x - div;
		}
	}
	/********************************************************
	/*************************回调区*************************
	 * *****************************************************/

	#region  回调区

	//检测是否完成
	public bool ClkOK()
	{
		StartCoroutine(TClkOk());
		return true;
	}
	//保存情况
	private void NextGame()
	{
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
	#endregion

	private IEnumerator TClkOk()
	{
		m_update = false;
		yield return new WaitForSeconds(0.8f);
		string sort = string.Empty;
		for (int i = 0; i < m_items.Count; ++i)
		{
			sort += m_items[i].gameObject.name + "-";
		}

		// "0-1-2-" means the item named 0 is on top.
		mGameStatistics.Add(sort.Equals("0-1-2-"));
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		Invoke("NextGame", 1f);
	}
}
