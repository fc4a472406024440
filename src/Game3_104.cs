/*
 * Drag-and-drop into four numbered slots: a piece is picked up on press and follows the pointer.
 * On release it lands in the hit station's "anchor" child or goes back to its start. mSelect holds
 * the piece between press and release. OK scores each slot "a0".."a3" by checking the digit in the
 * held piece's name, and NextGame submits one second later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_104 : MonoBehaviour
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
			CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
			if (null != mSelect)
			{
				mSelect.transform.SetParent(this.transform);
				// The scale is reset to one each time the piece moves to a new parent, so a piece
				// taken out of a scaled anchor does not keep that scale while dragged.
				mSelect.transform.localScale = Vector3.one;
				mSelect.transform.SetAsLastSibling();

				SoundManager.Get().PlayShort("select0");
			}
		}

		if (Input.GetMouseButton(0))
		{
			if (null != mSelect)
			{
				// The piece is centred on the pointer here, and the grab offset is not added.
				mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(this.transform);
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			if (null != mSelect)
			{
				DragItemStation station = null;
				CommonTrain.getMouseHitObj(out station, ref mOffset);
				if (null != station)
				{
					Transform anchor = station.transform.Find("anchor");
					// Each anchor holds at most one piece. A drop onto a filled station sends the
					// new piece back, and the drop sound still plays.
					if (0 < anchor.childCount)
					{
						mSelect.ResetPos();
					}
					else
					{
						mSelect.transform.SetParent(anchor);
						mSelect.transform.localScale = Vector3.one;
						mSelect.transform.localPosition = Vector3.zero;
					}
					SoundManager.Get().PlayShort("进去");
				}
				else
				{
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

		for (int i = 0; i < 4; ++i)
		{
			// The slot paths "a0/anchor" through "a3/anchor" must exist, or Find returns null and
			// the childCount read fails.
			Transform station = this.transform.Find(string.Concat("a", i, "/anchor"));

			// The second character of the piece's name must equal the slot index. A piece named
			// "b2" in "a2/anchor" scores true, the same piece in "a1/anchor" scores false, and an
			// empty slot scores false.
			mGameStatistics.Add(0 < station.childCount && station.GetChild(0).gameObject.name.Substring(1, 1).Equals(string.Concat(i)));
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
