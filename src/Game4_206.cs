/*
 * Drag-and-drop matching exercise: the player drags DragItems onto DragItemStations, one item per
 * station, and the OK button scores four slots by name. Update handles press, drag and drop. ClkOK
 * freezes input and records the results, and NextGame saves them and moves on after one second.
 */
using UnityEngine;

public class Game4_206 : MonoBehaviour 
{

    OKBtnCtl mOK;
    DragItem mSelect;
    Vector3 mOffset;
    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-100, 10), CommonTrain.gBottomRight + new Vector2(-100, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_clickok) return;

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, out mOffset);

            if (null != mSelect)
            {
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                // Grab offset in this object's local space. It is added back to the mouse position
                // each frame, so the item keeps its grab point instead of jumping to the cursor.
                mOffset = transform.worldToLocalMatrix.MultiplyPoint(mSelect.transform.position) - CommonTrain.getMouseLocalPos(transform);

                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
                mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                DragItemStation targetStation = null;
                CommonTrain.getMouseHitObj(out targetStation, out mOffset);

                if (null != targetStation)
                {
                    // The picked item was reparented to this object on press, so this search finds
                    // only a different item already in the station, which is then sent back to its
                    // start.
                    DragItem agoItem = targetStation.gameObject.GetComponentInChildren<DragItem>();
                    if (null != agoItem)
                    {
                        agoItem.transform.SetParent(transform);
                        agoItem.ResetPos();
                    }

                    mSelect.transform.SetParent(targetStation.transform);
                    mSelect.transform.localPosition =new Vector3(0,0,0);
                    SoundManager.Get().PlayShort("进去");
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
        Invoke("NextGame", 1);
        // From here on Update returns at once, so no later drag can change the answer.
        m_clickok = true;

        for (int i = 0; i < 4; ++i)
        {
            // Slot b0/layout2/i is right only when it holds an item whose GameObject is named i;
            // for example, slot 2 needs the item named 2.
            DragItem item = transform.Find("b0/layout2/" + i).GetComponentInChildren<DragItem>();
            mGameStatistics.Add(null!=item&&item.gameObject.name.Equals(i+""));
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
