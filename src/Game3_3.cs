/*
 * Lets the player drag items into three slots, then scores each slot on OK. While m_clickok is
 * false, Update handles press, drag and release. A pressed DragItem is lifted to the root so it
 * draws on top, then follows the mouse. On release it settles into an empty DragItemStation or is
 * sent back. OK checks b0 to b2 and adds one result per slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;
using UnityEngine.EventSystems;
using System.IO;
using Mono.Data.Sqlite;

public class Game3_3 : MonoBehaviour
{
    OKBtnCtl mOK;
    DragItem mSelect;

    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();
    Vector3 mOffset = Vector3.zero;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
    }
    void Update()
    {
        if (m_clickok)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                mSelect.transform.SetParent(transform);
                // Reset to unit scale, since an earlier drop may have shrunk it.
                mSelect.transform.localScale = Vector3.one;
                mSelect.transform.SetAsLastSibling();

                SoundManager.Get().PlayShort("select0", 1f);
            }
        }
        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        }
        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation item = null;
            CommonTrain.getMouseHitObj(out item, ref mOffset);
            // Only a station with no children accepts the drop; anything else sends the item back.
            if (null != item && item.transform.childCount==0)
            {
                SoundManager.Get().PlayShort("进去", 1f);
                mSelect.transform.SetParent(item.transform);
                float bi = 1f;
                if(mSelect.imgMain.rectTransform.sizeDelta.x > 310f)
                {
                    // Items wider than 310 are scaled down to 310 wide. For example, a 400 x 200
                    // item gets bi = 0.775 and a scaled height of 155.
                    bi = 310f / mSelect.imgMain.rectTransform.sizeDelta.x;
                    mSelect.transform.localScale = bi * Vector3.one;//控制大小
                }
                float halfy = mSelect.imgMain.rectTransform.sizeDelta.y * bi * 0.5f;
                // The item's centre goes half its scaled height below 155.5, so its top edge sits
                // at 155.5. With half-height 77.5 it lands at y = 78.
                mSelect.transform.localPosition = new Vector3(0f, 155.5f - halfy, 0f);
            }
            else
            {
                mSelect.ResetPos(80f, null);
            }
            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        this.Invoke("NextGame", 1f);
        m_clickok = true;
        for (int i = 0; i < 3; i++)
        {
            Transform space = transform.Find("b" + i + "/space");
            // Slot i is correct if it holds exactly one item whose name contains the digit i.
            mGameStatistics.Add(space.childCount==1 && space.GetChild(0).gameObject.name.Contains(i.ToString()));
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
