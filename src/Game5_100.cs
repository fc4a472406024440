/*
 * Runs a grouping round in which items are dragged onto three plates, each plate tracking its
 * items in mItems. Item names hold three dash-separated integer fields, which ClkOK reads as
 * shape, color and size. The answer passes if at least one field is uniform within every plate,
 * with no plate left empty. OK schedules NextGame, which saves the score and moves on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class Game5_100 : MonoBehaviour 
{
	OKBtnCtl mOK;
	DragItem mSelect;

	List<DragItem> mThings = new List<DragItem>();
	List<DragItemStation> mStations = new List<DragItemStation>();

	Transform mGame;
	Vector3 mOffset = Vector3.zero;

	bool m_clickok;

	GameStatistics mGameStatistics = new GameStatistics ();

	void Start()
	{
		mGame = transform.Find ("game");
		mGameStatistics.BeginRecordTime ();

		mOK = OKBtnCtl.Create (transform,CommonTrain.gBottomRight+new Vector2(-110,10), CommonTrain.gBottomRight+new Vector2(-110,-180), ClkOK);
		mOK.Show ();
		transform.Find ("title").GetComponent<TitleSound>().InvokePlaySound(1f);

		DragItem[] items = mGame.GetComponentsInChildren<DragItem> ();
		for (int i = 0; i < items.Length; i++) {
			mThings.Add (items [i]);
		}

		for (int i = 0; i < 3; i++) {
			mStations.Add (mGame.Find ("diezi"+i).GetComponent<DragItemStation> ());
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown (0)) {
			mSelect = null;
			// getMouseHitObj also writes mOffset, but the line below replaces it with the item's
			// anchored position minus the cursor position in mGame.
			CommonTrain.getMouseHitObj<DragItem> (out mSelect, ref mOffset);
			if (null != mSelect) {
				mSelect.transform.SetParent (mGame);
				mSelect.transform.SetAsLastSibling ();
				mOffset = mSelect.mRtran.anchoredPosition3D - CommonTrain.getMouseLocalPos (mGame);

				// Picking an item removes it from whichever plate held it, so mItems always lists
				// only the items sitting on that plate.
				for (int i = 0; i < 3; i++) {
					if (mStations [i].mItems.Contains (mSelect)) {
						mStations [i].mItems.Remove (mSelect);
					}					
				}

				SoundManager.Get ().PlayShort ("select0");

			}
		} else if (Input.GetMouseButton (0)) {
			if (null != mSelect) {
				mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(mGame) + mOffset;	
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (null != mSelect) {

				DragItemStation station;

				Vector3 pos = Vector3.zero;
				CommonTrain.getMouseHitObj<DragItemStation> (out station,ref pos);

				if (null != station) {
					// The drop point is converted from mGame space to world space and then into
					// the plate's space, so the item stays where it was released after being
					// reparented.
					Vector3 localPos = CommonTrain.getMouseLocalPos (mGame) + mOffset;
					Vector3 worldPos = mGame.localToWorldMatrix.MultiplyPoint (localPos);
					Vector3 localPos2 = station.transform.worldToLocalMatrix.MultiplyPoint (worldPos);

					mSelect.transform.SetParent (station.transform);
					mSelect.mRtran.anchoredPosition3D = localPos2;

					station.mItems.Add (mSelect);
					// The item is recorded on the plate, and the plate's children are re-sorted by
					// Y.
					station.SortSiblingIndexByY ();

					int count = 0;
					for (int i = 0; i < mStations.Count; i++) {
						count += mStations [i].mItems.Count;
					}

					SoundManager.Get ().PlayShort ("进去");
				} else {
					// A drop that misses every plate sends the item back with ResetPos(60) and
					// clears the selection.
					mSelect.ResetPos (60);
					mSelect = null;
				}
			}
		}

	}

	//创建游戏物体
	DragItem CreateThing(string type)
	{
		// type is split on '-': the first part names the sprite, and a second part of "1" scales
		// the clone to 0.8, any other value to 1.3.
		string[] strs = type.Split (new char[]{ '-' });
		DragItem clone = UguiMaker.newGameObject( type, mGame).AddComponent<DragItem>();
		Image image = UguiMaker.newImage ("imgMain", clone.transform, "5-100_sprite",strs[0], true,LoadResourcesEnum.Ab);

		ItemTempParam itp = clone.gameObject.AddComponent<ItemTempParam> ();
		if (strs [1].Equals ("1")) {
			clone.transform.localScale = 0.8f*Vector3.one;
		} else {
			clone.transform.localScale = 1.3f*Vector3.one;
		}
		itp.tempStr1 = type;
		clone.SetRtran(clone.GetComponent<RectTransform> ());
		clone.mRtran.sizeDelta = image.rectTransform.sizeDelta;

		return clone;
	}

	public bool ClkOK()
	{
		// NextGame is scheduled before grading, so it runs one second later whatever the result.
		Invoke ("NextGame", 1f);

		// Each check needs one field to be uniform within every plate. Example: "2-1-0" and
		// "2-3-1" on one plate share shape 2 but not color or size, so only the shape check can
		// still hold.
		bool shape = true;
		for (int i = 0; i < 3; i++) {
			if (mStations [i].mItems.Count == 0) {
				shape = false;
			}
			int shape_type = -1;
			for (int j = 0; j < mStations [i].mItems.Count; j++) {
				int type_shape = int.Parse (mStations [i].mItems [j].gameObject.name.Split (new char[]{ '-' }) [0]);
				if (shape_type == -1) {
					shape_type = type_shape;
				} else {
					if (type_shape != shape_type) {
						shape = false;
					}
				}
			}
		}

		bool color = true;
		for (int i = 0; i < mStations.Count; i++) {
			if (mStations [i].mItems.Count == 0) {
				color = false;
			}
			int color_type = -1;
			for (int j = 0; j < mStations [i].mItems.Count; j++) {
				int type_color = int.Parse (mStations [i].mItems [j].gameObject.name.Split (new char[]{ '-' }) [1]);
				if (color_type == -1) {
					color_type = type_color;
				} else {
					if (type_color != color_type) {
						color = false;
					}
				}
			}

		}

		bool size = true;
		for (int i = 0; i < mStations.Count; i++) {
			if (mStations [i].mItems.Count == 0) {
				size = false;
			}
			int size_type = -1;
			for (int j = 0; j < mStations [i].mItems.Count; j++) {
				int type_size = int.Parse (mStations [i].mItems [j].gameObject.name.Split (new char[]{ '-' }) [2]);
				if (size_type == -1) {
					size_type = type_size;
				} else {
					if (type_size != size_type) {
						size = false;
					}
				}
			}
		}

		if (shape) {
			Debug.LogError ("按形状分类");
		}
		if (color) {
			Debug.LogError ("按颜色分类");
		}
		if (size) {
			Debug.LogError ("按大小分类");
		}
		// One pass or fail is recorded: any single criterion holding across all three plates is
		// enough.
		mGameStatistics.Add (shape || color || size);
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime ();
		mGameStatistics.SaveScore ();

		ChildSceneCtl.Get ().PlayNextGame (mGameStatistics);
	}
}
