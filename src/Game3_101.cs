/*
 * A drag-and-drop exercise: pieces are picked up on mouse down and follow the pointer. On release
 * each piece either snaps into an empty station or returns to its start. mSelect and mOffset carry
 * the dragged piece and its grab offset across frames, from press through release. OK records one
 * result per station, and NextGame submits the score one second later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_101 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private bool m_clickok;
	private DragItem mSelect;
	private Vector3 mOffset;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(this.transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		this.transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
	}

	void Update()
	{
		if (m_clickok) return;

		if (Input.GetMouseButtonDown(0))
		{
			// mOffset keeps the grab point, so the piece does not jump to centre on the cursor.
			// Reparenting the piece to this object and moving it last draws it above the stations
			// while it is dragged.
			CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
			if (null != mSelect)
			{
				mSelect.transform.SetParent(this.transform);
				mSelect.transform.SetAsLastSibling();

				SoundManager.Get().PlayShort("select0");
			}
		}

		if (Input.GetMouseButton(0))
		{
			if (null != mSelect)
			{
				mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(this.transform) + mOffset;
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			if (null != mSelect)
			{
				DragItemStation station = null;
				// The same mOffset is passed as a ref here, so the drop hit-test can overwrite the
				// grab offset. The offset is not used again until the next press sets it.
				CommonTrain.getMouseHitObj(out station, ref mOffset);
				// A station takes at most one piece. Dropping on a filled station, or off every
				// station, sends the piece back through ResetPos.
				if (null != station && station.transform.childCount == 0)
				{
					mSelect.transform.SetParent(station.transform);
					mSelect.transform.localPosition = Vector3.zero;
					SoundManager.Get().PlayShort("进去");
				}
				else
				{
					mSelect.transform.SetParent(this.transform);
					mSelect.ResetPos();
				}
				mSelect = null;
			}
		}
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;

		// Every station below this object adds one result, so the count of stations fixes how many
		// answers are scored.
		DragItemStation[] items = this.gameObject.GetComponentsInChildren<DragItemStation>();
		for (int i = 0; i < items.Length; ++i)
		{
			// An empty station scores false. A filled station is correct when its own name
			// contains the held piece's name, so a station named "xb" holding a piece named "b"
			// counts.
			bool b = (items[i].transform.childCount > 0 && items[i].gameObject.name.Contains(items[i].transform.GetChild(0).gameObject.name));
			mGameStatistics.Add(b);
		}
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
}
