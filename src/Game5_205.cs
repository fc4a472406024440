/*
 * A drag-and-drop task. Pressing on a DragItem lifts it to this root and takes it out of the
 * station's item list. Holding moves it with the pointer. Releasing over a DragItemStation parents
 * it there and adds it to mStation.mItems; otherwise ResetPos sends it back. OK adds true only
 * when the station ends up holding exactly four items.
 */
using UnityEngine;

public class Game5_205 : MonoBehaviour
{
    OKBtnCtl mOK;
    DragItem mSelect;

    DragItemStation mStation;

    bool m_clickok = false;

    GameStatistics mGameStatistics = new GameStatistics();

    Vector3 mOffset = Vector3.zero;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        mStation = transform.Find("question/layout").GetComponent<DragItemStation>();
    }


    public bool ClkOK()
    {
        Invoke("NextGame", 1);

        m_clickok = true;

        // For example, three items on the station when OK is pressed adds false.
        mGameStatistics.Add(4 == mStation.mItems.Count);

        return true;
    }

    public void Update()
    {
        if (m_clickok) return;
        if (Input.GetMouseButtonDown(0))
        {
            // getMouseHitObj fills mSelect with the DragItem under the pointer, or null, and
            // writes the grab offset into mOffset.
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // Reparenting first moves the item out of "question/layout", so the childCount
                // check below sees the layout without it. The question mark shows again once the
                // layout is empty.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                // Removing and then re-sorting closes the gap the lifted item left among the
                // remaining ones.
                if (mStation.mItems.Contains(mSelect)) mStation.mItems.Remove(mSelect);
                mStation.SortPosxByWidth(571, 0);
                SoundManager.Get().PlayShort("select0");
                if (transform.Find("question/layout").childCount == 0) transform.Find("question/wenhao").gameObject.SetActive(true);
            }
        }

        if (Input.GetMouseButton(0) && null != mSelect)
        {
            // Adding the grab offset keeps the same point of the item under the pointer, so it
            // does not jump on the first frame.
            mSelect.transform.localPosition = mOffset + CommonTrain.getMouseLocalPos(transform);
        }

        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation item; Vector3 stationOffset = Vector3.zero;
            CommonTrain.getMouseHitObj<DragItemStation>(out item, ref stationOffset);
            if (null != item)
            {
                mSelect.transform.SetParent(item.transform);
                mStation.mItems.Add(mSelect);
                mStation.SortPosxByWidth(571, 0);
                SoundManager.Get().PlayShort("进去");
                transform.Find("question/wenhao").gameObject.SetActive(false);
            }
            else
            {
                // The drop missed every station, so the item goes back, and mItems is left without
                // it.
                mSelect.ResetPos(40);
            }
            // Clearing the selection makes the hold and release branches idle until the next press
            // picks something.
            mSelect = null;
        }
    }

    void NextGame()
    {
        m_clickok = true;
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
