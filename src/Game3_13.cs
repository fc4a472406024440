/*
 * A stamp-style drag exercise: the child drags sun and moon pieces onto slots. Each drop copies
 * the piece's picture into that slot and sends the piece straight back. The pieces can be reused
 * without limit, and a later drop overwrites a slot. OK scores slots a0 and a2 for sun and a4 and
 * a5 for moon, and NextGame submits one second later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_13 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private DragItem mSelect;
	private Vector3 mOffset;
	private bool m_clickok;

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
			// mSelect stays null when the press misses every piece, so the drag and release blocks
			// below do nothing for that gesture.
			CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
			if (null != mSelect)
			{
				// The piece is not reparented here. It is only moved last so it draws above its
				// siblings while dragged.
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
				CommonTrain.getMouseHitObj(out station, ref mOffset);
				if (null != station)
				{
					// The station's "sprite" child shows the copied picture at its native size.
					// The dragged piece itself never stays on the station.
					Image sprite = station.transform.Find("sprite").GetComponent<Image>();
					sprite.gameObject.SetActive(true);
					sprite.sprite = mSelect.imgMain.sprite;
					sprite.SetNativeSize();
					Global.Get().PlayBtnClickAnimation(sprite.transform);
					// This places the piece directly back at its stored start position instead of
					// calling ResetPos, so it is ready to drag again at once.
					mSelect.mRtran.anchoredPosition3D = mSelect.mDataResetPos;
					SoundManager.Get().PlayShort("select1");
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
		// Only these four slots are checked. Any other slots under "layout" are never scored,
		// whatever is dropped there.
		Image a0 = this.transform.Find("layout/a0/sprite").GetComponent<Image>();
		Image a2 = this.transform.Find("layout/a2/sprite").GetComponent<Image>();
		Image a4 = this.transform.Find("layout/a4/sprite").GetComponent<Image>();
		Image a5 = this.transform.Find("layout/a5/sprite").GetComponent<Image>();

		// An empty slot's image stays inactive and scores false. A filled slot is matched by a
		// substring of its sprite name.
		mGameStatistics.Add(a0.gameObject.activeSelf && a0.sprite.name.Contains("sun"));
		mGameStatistics.Add(a2.gameObject.activeSelf && a2.sprite.name.Contains("sun"));
		mGameStatistics.Add(a4.gameObject.activeSelf && a4.sprite.name.Contains("moon"));
		mGameStatistics.Add(a5.gameObject.activeSelf && a5.sprite.name.Contains("moon"));
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
}
