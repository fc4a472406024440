/*
 * Runs an exercise with a left and a right side: the player drags DragItem objects into each
 * side's pan and taps each side's input text to enter a number from 1 to 10. Update moves a picked
 * item with the mouse; on release the item drops onto any 2D station under the pointer or goes
 * back. OK records four results, both typed numbers equal to "4" and both pans holding exactly
 * four children, and loads the next game a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_404 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private InputPlane mInput;
	private Text mText;
	private DragItem mSelect;
	private Vector3 mOffset;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mInput = InputPlane.Create(transform
		                           , 1,10
		                           , InputFlush
		                           , InputHide
		                           , SideEnum.down);
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottom + new Vector2(0f, 10f)
		                      , CommonTrain.gBottom + new Vector2(0f, -180f)
		                      , ClkOK);
		mOK.Show();
		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1f);
		EventTriggerListener.Get(transform.Find("left/input/Text").gameObject).onClick = ClkText;
		EventTriggerListener.Get(transform.Find("right/input/Text").gameObject).onClick = ClkText;
	}
	private bool m_clickok = false;
	void Update()
	{
		if (m_clickok)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
			if (null != mSelect)
			{
				// The picked item is removed from its station's list and re-parented to the root
				// as the last sibling, so it draws above everything while dragged.
				DragItemStation ins = mSelect.transform.parent.GetComponent<DragItemStation>();
				if (null != ins && ins.mItems.Contains(mSelect))
				{
					ins.mItems.Remove(mSelect);
				}
				mSelect.transform.SetParent(transform);
				mSelect.transform.SetAsLastSibling();
				SoundManager.Get().PlayShort("select0", 1);
			}
		}
		if (Input.GetMouseButton(0) && null != mSelect)
		{
			mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
		}
		if (Input.GetMouseButtonUp(0) && null != mSelect)
		{
			bool ok = false;
			RaycastHit2D[] hits = CommonTrain.getMouseRayHits2D();
			foreach (RaycastHit2D hit in hits)
			{
				// Each hit collider is treated as a DragItemStation; the item ends up parented to
				// the last one hit, and that station re-sorts its children by Y.
				mSelect.transform.SetParent(hit.collider.gameObject.transform);
				DragItemStation ins = hit.collider.gameObject.GetComponent<DragItemStation>();
				ins.mItems.Add(mSelect);
				ins.SortSiblingIndexByY();
				ok = true;
			}
			if (!ok)
			{
				// With nothing under the pointer, the item is sent back through ResetPos.
				mSelect.ResetPos(40f, null);
			}
			mSelect = null;
		}
		
	}
	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;
		mGameStatistics.Add (transform.Find ("left/input/Text").GetComponent<Text>().text.Equals("4"));
		mGameStatistics.Add (transform.Find ("right/input/Text").GetComponent<Text>().text.Equals("4"));
		Debug.LogError (transform.Find ("left/pan").childCount);
		mGameStatistics.Add (transform.Find ("left/pan").childCount == 4);
		mGameStatistics.Add (transform.Find ("right/pan").childCount == 4);
		return true;
	}
	public void InputFlush(int number)
	{
		mOK.Show();
		mInput.Hide();
		// mText is whichever input text, left or right, was tapped last in ClkText.
		mText.text = number.ToString();
	}
	public void InputHide()
	{
	}
	private void NextGame()
	{
		this.mGameStatistics.StopRecordTime();
		this.mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(this.mGameStatistics);
	}
	public void ClkText(GameObject obj)
	{
		if (m_clickok)
		{
			return;
		}
		mText = obj.GetComponent<Text>();
		mInput.Show();
		mOK.Hide();
	}
}
