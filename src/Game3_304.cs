/*
 * Matching round where animals are dragged into home slots, and OK scores each animal by the slot
 * it ends in. Update picks up a DragItem and lifts it to this object so it can leave its slot. It
 * then drags the item by anchored position, and on release either parents it to an empty
 * DragItemStation or sends it back. ClkOK locks input and checks each item's name against its
 * parent's name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using System;

//动物和家对应。
public class Game3_304 : MonoBehaviour
{
    OKBtnCtl mOK;
    Vector3 mOffset = Vector3.zero;
    DragItem mSelect;
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();
    
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }
    void Update()
    {
        if (m_clickok) return;
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // Reparenting to this object frees the item from any slot it sat in and, together
                // with SetAsLastSibling, draws it above everything else.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                // The offset is recomputed in this object's space, so the item does not jump to
                // the pointer.
                mOffset = mSelect.mRtran.anchoredPosition3D - CommonTrain.getMouseLocalPos(transform);
                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }
        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation mStation;
            CommonTrain.getMouseHitObj(out mStation, ref mOffset);
            // A slot that already holds a child is refused, so each slot takes at most one animal.
            if (null != mStation && mStation.transform.childCount == 0)
            {
                mSelect.transform.SetParent(mStation.transform);
                // The item is anchored half the slot's height downward, for example at -100 in a
                // slot 200 high.
                mSelect.mRtran.anchoredPosition = new Vector2(0, mStation.GetComponent<RectTransform>().sizeDelta.y / -2f);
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
        foreach (DragItem item in gameObject.GetComponentsInChildren<DragItem>())
        {
            // Correct pairs are a0 in b0, a1 in b1 and a2 in b2; any other item, including one
            // left outside a slot, adds false.
            if ((item.gameObject.name.Equals("a0") && item.gameObject.transform.parent.gameObject.name.Equals("b0")) ||
                (item.gameObject.name.Equals("a1") && item.gameObject.transform.parent.gameObject.name.Equals("b1")) ||
                (item.gameObject.name.Equals("a2") && item.gameObject.transform.parent.gameObject.name.Equals("b2")))
            {
                mGameStatistics.Add(true);
            }else
            {
                mGameStatistics.Add(false);
            }
            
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
