/*
 * Sorting round where each animal card is dragged into an empty slot, and OK scores every card by
 * where it landed. Update lifts the picked DragItem to this object and makes it follow the pointer
 * directly. On release it either parents the card to an empty DragItemStation or resets it. ClkOK
 * then compares each card's name with its slot and the slot's parent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using System;

//动物和家对应。
public class Game3_305 : MonoBehaviour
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
                mSelect.transform.SetParent(transform);
                // Scale is reset to one once the card is out of its slot.
                mSelect.transform.localScale = Vector3.one;
                mSelect.transform.SetAsLastSibling();
                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0) && null != mSelect)
        {
            // No offset is added, so the card's pivot jumps to the pointer.
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        }
        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation mStation;
            CommonTrain.getMouseHitObj(out mStation, ref mOffset);
            if (null != mStation && mStation.transform.childCount == 0)
            {
                // SetParent keeps the world position, so the card stays where it was dropped
                // inside the slot.
                mSelect.transform.SetParent(mStation.transform);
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
            // Names must contain a '-': a card named "x-y" is right only when its parent is named
            // "y" and that parent's parent is named "x".
            string[] strs = item.gameObject.name.Split('-');
            if (strs[0].Equals(item.transform.parent.parent.name) && strs[1].Equals(item.transform.parent.name))
            {
                mGameStatistics.Add(true);
            }
            else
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
