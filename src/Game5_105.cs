/*
 * Runs a two-way sort: six items l0-l2 and r0-r2 are spread across the screen and dragged into the
 * left box lbg or the right box rbg. Each box's DragItemStation keeps its mItems list and is
 * re-laid out through SortPosxByWidth whenever an item is added or removed. ClkOK stops input and
 * records two results, one per box, then hands over to the next game after one second.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Mono.Data.Sqlite;

public class Game5_105 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    DragItem mSelect;
    Vector3 mOffset = Vector3.zero;
    DragItemStation mLeftStation;
    DragItemStation mRightStation;
    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        List<string> initNames = new List<string>() { "l0", "l1", "l2", "r0", "r1", "r2" };
        // Slots come from CommonTrain.PosSort with 3 per row in 2 rows, pass through BreakRank,
        // and are each raised by 50; the start slot is kept for returns after a miss.
        List<Vector3> posSort = CommonTrain.PosSort(1400f, 3, 350f, 2);
        posSort = CommonTrain.BreakRank<Vector3>(posSort);
        for (int i = 0; i < initNames.Count; ++i)
        {
            string name = initNames[i];
            // Items are created under this object and are held only by the boxes that list them,
            // not by a list of their own here.
            DragItem item = UguiMaker.newGameObject(name, transform).AddComponent<DragItem>();
            Image img = UguiMaker.newImage("imgMain", item.transform, "5-105_sprite", name, true, LoadResourcesEnum.Ab);
            item.SetRtran(item.GetComponent<RectTransform>());
            item.mRtran.sizeDelta = img.rectTransform.sizeDelta;
            item.mRtran.anchoredPosition3D = posSort[i] + new Vector3(0, 50f, 0f);
            item.SetResetPos(item.mRtran.anchoredPosition3D);
        }
        //设置计算的左右盒子
        mLeftStation = transform.Find("lbg").GetComponent<DragItemStation>();
        mRightStation = transform.Find("rbg").GetComponent<DragItemStation>();

    }

    // Update is called once per frame
    void Update()
    {
        if (mIsClickOK) return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                // The offset keeps the grab point under the pointer while dragging.
                mOffset = mSelect.mRtran.anchoredPosition3D - CommonTrain.getMouseLocalPos(transform);

                // Removing the item from its box and laying the box out again closes the gap it
                // leaves; both boxes are checked because the item may sit in either.
                if (mRightStation.mItems.Contains(mSelect))
                {
                    mRightStation.mItems.Remove(mSelect);
                    mRightStation.SortPosxByWidth(830f, 0f);
                }

                if (mLeftStation.mItems.Contains(mSelect))
                {
                    mLeftStation.mItems.Remove(mSelect);
                    mLeftStation.SortPosxByWidth(830f, 0f);
                }
                SoundManager.Get().PlayShort("select0", 1f);
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
                mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                DragItemStation station;
                Vector3 stationLocalPos = Vector3.zero;
                CommonTrain.getMouseHitObj<DragItemStation>(out station, ref stationLocalPos);
                if (null != station)
                {
                    // The item is reparented and listed before the layout call so SortPosxByWidth
                    // includes it.
                    mSelect.transform.SetParent(station.transform);
                    station.mItems.Add(mSelect);
                    station.SortPosxByWidth(830f, 0f);
                    SoundManager.Get().PlayShort("进去", 1f);
                }
                else
                {
                    // A miss returns the item to its start slot; items already in a box are not
                    // affected.
                    mSelect.ResetPos(60, null);
                    mSelect = null;
                }
            }

        }
    }
    bool mIsClickOK = false;
    public bool ClkOK()
    {
        Invoke("NextGame", 1f);
        mIsClickOK = true;
        bool isL = true;
        // The left box is correct only when no name contains "r" and it holds exactly three items,
        // so all of l0-l2 must be there; e.g. l0 and l1 alone give an error.
        for (int i = 0; i < mLeftStation.mItems.Count; i++)
        {
            if (mLeftStation.mItems[i].gameObject.name.Contains("r"))
            {
                isL = false;
            }
        }
        if (isL && mLeftStation.mItems.Count == 3)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        // The same flag is reused for the right box, which fails on any name containing "l".
        isL = true;
        for (int i = 0; i < mRightStation.mItems.Count; i++)
        {
            if (mRightStation.mItems[i].gameObject.name.Contains("l"))
            {
                isL = false;
            }
        }
        if (isL && mRightStation.mItems.Count == 3)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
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
