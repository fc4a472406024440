/*
 * A tap-to-mark exercise: each tap that hits an ItemTempParam moves the circle marker mQuan to the
 * tap point, and OK scores one answer from where the marker ends up. ClkOK stops further input and
 * records the result. NextGame runs one second later to stop the timer, save the score and pass
 * the statistics to the scene controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_100 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private InputPlane mInput;
	private bool m_clickok;
	public Transform mQuan;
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
		// Once OK is pressed, taps no longer move the marker.
		if (m_clickok) return;
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 offset = Vector3.zero;
			ItemTempParam tmpObj;
			CommonTrain.getMouseHitObj(out tmpObj, ref offset);
			// A tap that misses every item leaves the marker where it was. The marker is not
			// hidden.
			if (null != tmpObj)
			{
				mQuan.gameObject.SetActive(true);
				mQuan.transform.localPosition = CommonTrain.getMouseLocalPos(this.transform);
			}
		}
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		DragItemStation tmpitem = null;
		CommonTrain.getHitObj(mQuan.transform.position, out tmpitem);
		// This is correct only if the marker was ever shown and the station under its world
		// position is named "a0". If the child never tapped, the marker stays hidden and the
		// answer scores false.
		mGameStatistics.Add(mQuan.gameObject.activeSelf && null != tmpitem && tmpitem.gameObject.name.Equals("a0"));
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
}
