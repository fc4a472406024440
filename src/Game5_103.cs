/*
 * Runs a book-ordering exercise: five books b0 to b4 start in a row along the bottom and are
 * dragged onto a shelf, where they stay sorted by x and packed edge to edge. mBookInBg holds every
 * book on the shelf plus one being dragged from anywhere. Update handles press, drag and release,
 * while SortBook runs every frame to ease shelf books toward their slots, opening a gap for the
 * dragged book while the pointer is over the shelf. The OK button appears only with all five books
 * shelved, and ClkOK scores once on whether they read b0 to b4 from left to right.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Mono.Data.Sqlite;

public class Game5_103 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    DragItem mSelect;
    List<DragItem> mBooks = new List<DragItem>();
    List<DragItem> mBookInBg = new List<DragItem>();
    Vector3 mOffset = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        // allWidth sums the five image widths so the spare width of the 2048 row can be split
        // evenly.
        float allWidth = 0f;
        for (int i = 0; i < 5; ++i)
        {
            string name = "b" + i;
            DragItem book = UguiMaker.newGameObject(name, transform).AddComponent<DragItem>();
            Image img = UguiMaker.newImage("imgMain", book.transform, "5-103_sprite", name, true, LoadResourcesEnum.Ab);
            img.rectTransform.anchorMin = new Vector2(.5f, 0f);
            img.rectTransform.anchorMax = new Vector2(.5f, 0f);
            img.rectTransform.anchoredPosition = new Vector2(0f, img.rectTransform.sizeDelta.y * .5f);
            book.imgMain = img;
            book.SetRtran(book.GetComponent<RectTransform>());
            book.mRtran.sizeDelta = img.rectTransform.sizeDelta;
            book.mRtran.pivot = new Vector2(.5f, 0f);
            mBooks.Add(book);
            allWidth += img.rectTransform.sizeDelta.x;
        }
        // Book b3 always starts at the left; the other four pass through CommonTrain.BreakRank
        // before following it.
        List<int> orderIndex = new List<int>() { 0, 1, 2, 4 };
        orderIndex = CommonTrain.BreakRank<int>(orderIndex);
        orderIndex.Insert(0, 3);
        // Each book gets an equal share of the free width as spacing; e.g. with images totalling
        // 1548, the gap is 100 and the first book's left edge is at -974.
        float curWidth = (2048f - allWidth) / mBooks.Count;
        float curPos = -2048f * .5f + curWidth * .5f;
        for (int i = 0; i < 5; ++i)
        {
            DragItem book = mBooks[orderIndex[i]];
            // The pivot is bottom centre, so x is the left edge plus half the width, and y=-720 is
            // the base of every book.
            book.mRtran.anchoredPosition3D = new Vector3(curPos + book.imgMain.rectTransform.sizeDelta.x * .5f, -800 + 80f, 0f);
            book.SetResetPos(book.mRtran.anchoredPosition3D);
            curPos += book.mRtran.sizeDelta.x + curWidth;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!mIsClickOK)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mSelect = null;
                CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
                if (null != mSelect)
                {
                    mSelect.transform.SetParent(transform);
                    mSelect.transform.SetAsLastSibling();
                    mOffset = mSelect.mRtran.anchoredPosition3D - CommonTrain.getMouseLocalPos(transform);
                    // A picked-up book joins mBookInBg even if it came from the bottom row, so
                    // SortBook treats it as a shelf candidate while dragged; hiding OK forces the
                    // five-book check again on release.
                    if (!mBookInBg.Contains(mSelect))
                    {
                        mBookInBg.Add(mSelect);
                    }
                    mOK.Hide();
                    SoundManager.Get().PlayShort("select0", 1f);
                }
            }
            if (Input.GetMouseButton(0))
            {
                if (null != mSelect)
                {
                    mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(transform) + mOffset;
                }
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
                        mSelect.transform.SetParent(station.transform);
                        // Sorting by x first places the dropped book by where it was released;
                        // books are then packed from x=-760 at y=-200 with no gaps.
                        mBookInBg.Sort(delegate (DragItem x, DragItem y)
                        {
                            if (x.mRtran.anchoredPosition3D.x < y.mRtran.anchoredPosition3D.x)
                            {
                                return -1;
                            }
                            else if (x.mRtran.anchoredPosition3D.x == y.mRtran.anchoredPosition3D.x)
                            {
                                return 0;
                            }
                            return 1;
                        });
                        float curPos = -760f;
                        for (int i = 0; i < mBookInBg.Count; i++)
                        {
                            mBookInBg[i].mRtran.anchoredPosition3D = new Vector3(curPos + mBookInBg[i].mRtran.sizeDelta.x * .5f, -200f, 0f);
                            curPos += mBookInBg[i].mRtran.sizeDelta.x;
                        }
                        // OK appears only at five books, which ClkOK relies on when it reads
                        // indices 0 to 4.
                        if (mBookInBg.Count == 5)
                        {
                            mOK.Show();
                        }
                        SoundManager.Get().PlayShort("进去", 1f);
                    }
                    else
                    {
                        // A drop off the shelf removes the book from the shelf list and sends it
                        // back to its start place.
                        if (mBookInBg.Contains(mSelect))
                        {
                            mBookInBg.Remove(mSelect);
                        }
                        mSelect.ResetPos(60, null);
                    }
                    mSelect = null;
                }
            }
        }
        // Runs even after OK, so books keep easing into place during the one-second delay.
        SortBook();
    }
    List<Vector3> mTempPoss = new List<Vector3>();
    /// <summary>
    /// Recomputes the shelf slots every frame from the current x order and moves each book by
    /// 5·deltaTime of its remaining distance, e.g. about 8% per frame at 60 fps.
    /// </summary>
    void SortBook()
    {
        mBookInBg.Sort(delegate (DragItem x, DragItem y)
        {
            if (x.mRtran.anchoredPosition3D.x < y.mRtran.anchoredPosition3D.x)
            {
                return -1;
            }
            else if (x.mRtran.anchoredPosition3D.x == y.mRtran.anchoredPosition3D.x)
            {
                return 0;
            }
            return 1;
        });
        DragItemStation station;
        Vector3 stationLocalPos = Vector3.zero;
        CommonTrain.getMouseHitObj<DragItemStation>(out station, ref stationLocalPos);
        mTempPoss.Clear();
        float curPos = -760f;
        // With the pointer off the shelf, the dragged book gets a zero placeholder slot and adds
        // no width, so the others close up behind it and it is not moved.
        if (null == station)
        {
            for (int i = 0; i < mBookInBg.Count; i++)
            {
                if (mSelect == mBookInBg[i])
                {
                    mTempPoss.Add(Vector3.zero);
                    continue;
                }
                mTempPoss.Add(new Vector3(curPos + mBookInBg[i].mRtran.sizeDelta.x * .5f, -200f, 0f));
                curPos += mBookInBg[i].mRtran.sizeDelta.x;
            }
            for (int i = 0; i < mBookInBg.Count; i++)
            {
                if (mSelect == mBookInBg[i])
                {
                    continue;
                }
                mBookInBg[i].mRtran.anchoredPosition3D += (mTempPoss[i] - mBookInBg[i].mRtran.anchoredPosition3D) * Time.deltaTime * 5f;
            }
            return;
        }
        // Over the shelf, the dragged book keeps its width in the layout, so a gap opens where its
        // x falls among the others.
        for (int i = 0; i < mBookInBg.Count; i++)
        {
            mTempPoss.Add(new Vector3(curPos + mBookInBg[i].mRtran.sizeDelta.x * .5f, -200f, 0f));
            curPos += mBookInBg[i].mRtran.sizeDelta.x;
        }
        for (int i = 0; i < mTempPoss.Count; i++)
        {
            mBookInBg[i].mRtran.anchoredPosition3D += (mTempPoss[i] - mBookInBg[i].mRtran.anchoredPosition3D) * Time.deltaTime * 5f;
        }
    }
    bool mIsClickOK = false;
    public bool ClkOK()
    {
        mIsClickOK = true;
        Invoke("NextGame", 1f);
        bool correct = true;
        for (int i = 0; i < 5; i++)
        {
            // Any book out of place makes the whole answer one error; only the exact order b0 to
            // b4 gives one correct.
            if (!mBookInBg[i].gameObject.name.Equals("b" + i))
            {
                correct = false;
            }
        }
        if (correct)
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
