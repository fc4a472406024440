/*
 * Drag-and-drop question. Update picks up a DragItem under the mouse and moves it with the
 * pointer. On release it either leaves the item where it is over a DragItemStation or sends it
 * back with ResetPos. ClkOK locks input and scores four grid cells by whether each matching piece
 * lies within half the cell's size of the cell, then NextGame saves after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game3_9 : MonoBehaviour
{
    OKBtnCtl mOK;

    /// <summary>
    /// The item being dragged; null whenever no drag is in progress.
    /// </summary>
    DragItem mSelect;

    Vector3 mOffset;

    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    void Update()
    {
        if (m_clickok)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // mOffset keeps the distance from the pointer to the item, so the item does not jump
            // onto the pointer while dragged.
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);

            if (null != mSelect)
            {
                SoundManager.Get().PlayShort("select0");
                mSelect.transform.SetAsLastSibling();
            }
        }

        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }

        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation station;
            // Passing mOffset here overwrites it, which does not matter because the drag ends on
            // this release.
            CommonTrain.getMouseHitObj<DragItemStation>(out station, ref mOffset);

            if (null != station)
            {
                SoundManager.Get().PlayShort("进去");
            }
            else
            {
                mSelect.ResetPos(40);
            }

            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        String[] grid = { "a0", "a1", "b0", "b1" };
        for (int i = 0; i < grid.Length; i++)
        {
            // Each cell such as a0 pairs with the piece _a0. Example: a 200 by 100 cell and an
            // offset of (90, 40) counts as correct, while an offset of (110, 0) does not.
            var v = transform.Find(grid[i] + "").GetComponent<RectTransform>();
            var d = transform.Find("_" + grid[i]).GetComponent<RectTransform>();

            var offset = d.anchoredPosition - v.anchoredPosition;
            mGameStatistics.Add(Mathf.Abs(offset.x) < v.sizeDelta.x * 0.5f && Mathf.Abs(offset.y) < v.sizeDelta.y * 0.5f);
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
