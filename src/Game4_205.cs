/*
 * Drag-and-drop ordering exercise. Start records the names of the DragItems directly under this
 * object. Update then lets the player drag an item in this object's local space and drop it on a
 * DragItemStation, sending any item already there back home. ClkOK freezes input and scores six
 * layout slots against the reverse of the recorded order, and NextGame saves the result a second
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game4_205 : MonoBehaviour {

    OKBtnCtl mOK;
    DragItem mSelect;
    Vector3 mOffset;
    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();
    /// <summary>
    /// Starting child order of the DragItems. Both the re-stacking in Update and the answer key in
    /// ClkOK depend on it.
    /// </summary>
    List<string> temp_slibing = new List<string>();

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();

        for (int i = 0; i < transform.childCount; i++)
        {
            DragItem item=transform.GetChild(i).GetComponent<DragItem>();
            if (null==item) continue;
            temp_slibing.Add(item.gameObject.name);
        }
    }

    void Update() 
    {
        if (m_clickok) return;
        
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, out mOffset);

            if (null != mSelect)
            {
                // Moving the item to this object as the last sibling draws it on top while
                // dragging, and takes it out of the station it came from.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                mOffset = transform.worldToLocalMatrix .MultiplyPoint(mSelect.transform.position) - CommonTrain.getMouseLocalPos(transform);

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
                    // An item already in the station is sent back, so each station holds one item.
                    DragItem agoItem=targetStation.gameObject.GetComponentInChildren<DragItem>();
                    if (null != agoItem)
                    {
                        agoItem.transform.SetParent(transform);
                        agoItem.ResetPos();
                    }

                    mSelect.transform.SetParent(targetStation.transform);
                    mSelect.transform.localPosition = new Vector3(150, -100, 0) + new Vector3(0, mSelect.mRtran.sizeDelta.y * 0.5f);
                    SoundManager.Get().PlayShort("进去");
                }
                else
                {
                    mSelect.ResetPos();
                }

                //设置层级关系
                for (int i = 0; i < temp_slibing.Count; i++)
                {
                    // Re-stacks the items still directly under this object in recorded order. Find
                    // with a plain name only sees direct children, so items placed in stations are
                    // skipped.
                    Transform t_child = transform.Find(temp_slibing[i]);
                    if (null != t_child)
                    {
                        t_child.transform.SetAsLastSibling();
                    }
                }

                mSelect = null;
            }
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        for (int i = 0; i < 6; ++i)
        {
            DragItem item = transform.Find("layout/" + (i+1)).GetComponentInChildren<DragItem>();
            // Slot layout/(i+1) wants the item recorded at index 5 - i, so layout/1 wants the last
            // recorded name. An empty slot or an unknown name (IndexOf -1 gives 6) counts as
            // wrong.
            mGameStatistics.Add(null!=item&&5-temp_slibing.IndexOf( item.gameObject.name)==i);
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
