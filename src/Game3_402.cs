/*
 * Runs a horizontal sorting exercise for the three children of "sort". Dragging an item moves it
 * only along x, and m_items is re-sorted by x on every drag frame. Each frame, the items that are
 * not being dragged glide toward left-to-right slots that follow the current list order. Pressing
 * OK locks dragging and waits 0.8 seconds. It then records whether the order is 0, 1, 2, saves the
 * score and moves on to the next game after another second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class Game3_402 : MonoBehaviour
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
			// Each item gets a BoxCollider the size of its image.
			var col = item.gameObject.AddComponent<BoxCollider>();
			col.size = item.GetComponent<Image>().rectTransform.sizeDelta;
			m_items.Add(item.GetComponent<Image>());
		}

		// m_update turns on drag handling. It is set to false when OK starts the check.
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
				// The dragged item follows only the mouse x and is held at y = 0. Sorting by
				// ascending x keeps m_items in on-screen order from left to right.
				mSelect.rectTransform.anchoredPosition3D = new Vector3(CommonTrain.getMouseLocalPos(transform).x, 0);
				m_items.Sort((Image x, Image y) =>
				{
				if (x.rectTransform.anchoredPosition.x < y.rectTransform.anchoredPosition.x)
					{
						return -1;
					}
					else if (x.rectTransform.anchoredPosition.x > y.rectTransform.anchoredPosition.x)
					{
						return 1;
					}
					return 0;
				});
			}
			else if (Input.GetMouseButtonUp(0))
			{
				mSelect = null;
			}
		}

		// The layout runs every frame even when m_update is false, so items keep settling into
		// their slots during the wait before grading.
		float x0 = -864.6f;
		float div = 318.16f;

		for (int i = 0; i < m_items.Count; ++i)
		{
			// The dragged item is not moved, but its width and gap still advance x0, so its slot
			// stays free.
			if (mSelect == m_items[i])
			{
				x0 = x0 + m_items[i].rectTransform.sizeDelta.x + div;
				continue;
			}

			// Each slot centres the item at x0 plus half its width. For two 200-wide items, the
			// first centre is -764.6, x0 then becomes -864.6 + 200 + 318.16 = -346.44, and the
			// second centre is -246.44.
			var pos = new Vector3(x0 + m_items[i].rectTransform.sizeDelta.x * 0.5f, 0);
			// Items move at most 40 units per frame toward their slot and snap onto it once they
			// are within 40.
			if (40f > Vector3.Distance(pos, m_items[i].rectTransform.anchoredPosition3D))
			{
				m_items[i].rectTransform.anchoredPosition3D = pos;
			}
			else
			{
				m_items[i].rectTransform.anchoredPosition3D += (pos - m_items[i].rectTransform.anchoredPosition3D).normalized * 40f;
			}

			x0 = x0 + m_items[i].rectTransform.sizeDelta.x + div;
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

		// Object names joined in list order must read "0-1-2-", meaning the item named 0 is
		// leftmost.
		mGameStatistics.Add(sort.Equals("0-1-2-"));
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		Invoke("NextGame", 1f);
	}
}
