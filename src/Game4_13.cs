/*
 * Runs three rounds of dragging an item onto a target, scored by raycasts. TStart slides the
 * round's item, named by m_playIndex, in from x 2732 to 552, then waits until ClkOK advances
 * m_playIndex before hiding it, swapping titles and bringing in the next item. Update lets the
 * player drag DragItem objects and shows the OK button only when a drop leaves an InputStation
 * under the current item. ClkOK stops dragging, scores what lies under the current item and, after
 * the third round, saves the statistics and calls NextGame two seconds later. canUpdate is shared:
 * ClkOK clears it and TStart sets it again for each new round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_13 : MonoBehaviour
{
	OKBtnCtl mOK;
	GameStatistics mGameStatistics = new GameStatistics();
	int m_playIndex;

	void Start()
	{
		mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		StartCoroutine(TStart());
	}

	IEnumerator TStart()
	{
		transform.Find("title0").GetComponent<TitleSound>().PlaySound();

		Transform thing = transform.Find(m_playIndex.ToString());
		thing.localPosition = new Vector3(2732, 0, 0);
		thing.DOLocalMoveX(552, 1.0f);
		// Polls every frame until ClkOK moves m_playIndex on, then waits one more second before
		// changing rounds.
		while (m_playIndex == 0)
			yield return 1;

		yield return new WaitForSeconds(1.0f);

		transform.Find("0").gameObject.SetActive(false);
		transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 0.5f);
		transform.Find("title1").DOLocalMoveX(0, 0.5f);
		transform.Find("title1").GetComponent<TitleSound>().PlaySound();

		thing = transform.Find(m_playIndex.ToString());
		thing.localPosition = new Vector3(2732, 0, 0);
		thing.DOLocalMoveX(552, 1.0f);
		canUpdate = true;
		while (m_playIndex == 1)
			yield return 1;

		yield return new WaitForSeconds(1.0f);

		transform.Find("1").gameObject.SetActive(false);
		transform.Find("title1").DOLocalMoveX(-CommonTrain.gWidth, 0.5f);
		transform.Find("title2").DOLocalMoveX(0, 0.5f);
		transform.Find("title2").GetComponent<TitleSound>().PlaySound();

		thing = transform.Find(m_playIndex.ToString());
		thing.localPosition = new Vector3(2732, 0, 0);
		thing.DOLocalMoveX(552, 1.0f);
		canUpdate = true;
	}

	public bool ClkOK()
	{
		canUpdate = false;
		// Turning off the item's own collider lets the ray through its position report only the
		// colliders beneath it.
		transform.Find(m_playIndex.ToString()).GetComponent<BoxCollider>().enabled = false;
		Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.Find(m_playIndex.ToString()).position));
		switch (m_playIndex)
		{
			case 0:
				{
					// Each hit adds one entry, correct only for a collider named "0", so
					// overlapping colliders give several entries and no hit gives none; the
					// expected names for rounds 0, 1 and 2 are "0", "2" and "1".
					foreach (RaycastHit hit in Physics.RaycastAll(ray, 100))
					{
						if (hit.collider.gameObject.name.Equals("0"))
							mGameStatistics.AddCorrect();
						else
							mGameStatistics.AddError();
					}
				}
				m_playIndex = 1;
				break;
			case 1:
				{
					foreach (RaycastHit hit in Physics.RaycastAll(ray, 100))
					{
						if (hit.collider.gameObject.name.Equals("2"))
							mGameStatistics.AddCorrect();
						else
							mGameStatistics.AddError();
					}
				}
				m_playIndex = 2;
				break;
			case 2:
				{
					foreach (RaycastHit hit in Physics.RaycastAll(ray, 100))
					{
						if (hit.collider.gameObject.name.Equals("1"))
							mGameStatistics.AddCorrect();
						else
							mGameStatistics.AddError();
					}
				}

				// The score is saved here, so NextGame only passes the statistics on.
				mGameStatistics.StopRecordTime();
				mGameStatistics.SaveScore();
				Invoke("NextGame", 2.0f);
				break;
			default:
				break;
		}
		return true;
	}

	void NextGame()
	{
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	///////////////////////////////////////////////////////
	///////////move/////////////
	///////////////////////////////////////////////////////
	DragItem mSelect;
	Vector3 offset = Vector3.zero;
	bool canUpdate = true;

	void Update()
	{
		if (!canUpdate)
			return;
		//是否点中
		if (Input.GetMouseButtonDown(0))
		{
			// Sets mSelect to the DragItem under the pointer or to null, with offset keeping the
			// grab point; OK stays hidden while an item is held.
			CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref offset);
			if (null != mSelect)
			{
				mSelect.transform.SetAsLastSibling();
				SoundManager.Get().PlayShort("select0", 0.4f);
				mOK.Hide();
			}
		}
		//拖拽
		else if (Input.GetMouseButton(0) && null != mSelect)
		{
			mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + offset;
		}
		//放下
		else if (Input.GetMouseButtonUp(0) && null != mSelect)
		{
			SoundManager.Get().PlayShort("进去", 1);
			bool any = false;

			// The drop test casts from the item named by m_playIndex rather than from mSelect.
			// mSelect is not cleared on release; the next press reassigns it.
			Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.Find(m_playIndex.ToString()).position));
			foreach (RaycastHit hit in Physics.RaycastAll(ray, 100))
			{
				if (null != hit.collider.gameObject.GetComponent<InputStation>())
					any = true;
			}
			if (any)
			{
				mOK.Show();
			}
			else
			{
				mOK.Hide();
			}
		}
	}
}
