/*
 * Runs a drag-and-drop exercise. Each frame, Update picks up a DragItem under the pointer on
 * mouse-down and moves it with the pointer while held. On release it keeps the item if a
 * DragItemStation is under the pointer, and otherwise sends it back with ResetPos. Pressing OK
 * stops all dragging and scores every DragItem by what lies under its position.
 */
using UnityEngine;
using System.IO;
using LitJson;
using UnityEngine.UI;

public class Game3_401 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private InputPlane mInput;
	//记录情况
	private GameStatistics mGameStatistics = new GameStatistics();
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, new Vector2(334f, CommonTrain.gBottomRight.y + 10f), new Vector2(334f, CommonTrain.gBottomRight.y - 180f), ClkOK);
		mOK.Show();
		// The input panel is created with the two callbacks below.
		mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
	}

	DragItem mSelect;
	Vector3 mOffset = Vector3.zero;
	//检测是否完成
	bool m_clickok;
	void Update()
	{
		if (m_clickok)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Reads the DragItem under the mouse into mSelect. Moving it to the last sibling draws
			// it above the other items while it is dragged.
			CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
			if (null != mSelect)
			{
				mSelect.transform.SetAsLastSibling();
				SoundManager.Get().PlayShort("select0");
			}
		}

		if (Input.GetMouseButton(0) && null != mSelect)
		{
			var pos = CommonTrain.getMouseLocalPos(transform);
			// While the pointer is over a DragItemStation, the item is placed on the station's
			// position instead of the pointer, which makes it snap there. If several stations are
			// hit, the last one in the results wins.
			var hits = Physics2D.RaycastAll(transform.localToWorldMatrix.MultiplyPoint(pos), Vector2.zero);
			foreach (var item in hits)
			{
				var s = item.collider.gameObject.GetComponent<DragItemStation>();
				if (null != s)
				{
					pos = transform.worldToLocalMatrix.MultiplyPoint(s.gameObject.transform.position);
				}
			}

			mSelect.transform.localPosition = pos;
		}

		if (Input.GetMouseButtonUp(0) && null != mSelect)
		{
			DragItemStation station = null;
			// A drop counts as placed only when a DragItemStation is under the mouse at release.
			CommonTrain.getMouseHitObj(out station, ref mOffset);
			if (null != station)
			{
				SoundManager.Get().PlayShort("进去");
			}
			else
			{
				mSelect.ResetPos();
			}
			mSelect = null;
		}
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

	//检测是否完成
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		//计算结果
		var a = gameObject.GetComponentsInChildren<DragItem>();
		for (int i = 0; i < a.Length; ++i)
		{
			bool ok = false;
			string s = a[i].gameObject.name + "-";
			var ray = Physics2D.RaycastAll(a[i].transform.position, Vector2.zero);
			foreach (RaycastHit2D hit in ray)
			{
				// Collects the names of every collider hit so that a wrong placement can be logged
				// together with what was actually under it.
				s += ", " + hit.collider.gameObject.name;
				if (hit.collider.gameObject.name.Equals(a[i].gameObject.name))
				{
					ok = true;
				}
			}
			if (ok == false)
			{
				Debug.LogError("错误" + s);
			}
			mGameStatistics.Add(ok);
		}
		return true;
	}

	public void InputFlush(int number)
	{

	}

	public void InputHide()
	{
	}
	#endregion
}
