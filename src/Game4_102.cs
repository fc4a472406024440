/*
 * Runs a drag-and-drop round in which the player drags items onto stations, and each station's
 * image takes the sprite of the item dropped on it. Each frame, Update handles press, drag and
 * release in that order, and mSelect carries the held item from one step to the next. Pressing OK
 * locks input, scores three stations by their sprite names and, one second later, saves the timed
 * statistics and starts the next game.
 */
using System;
using UnityEngine;

public class Game4_102 : MonoBehaviour
{
    OKBtnCtl mOK;
    /// <summary>
    /// Item being dragged; null when nothing is held, which skips the drag and release branches.
    /// </summary>
    DragItem mSelect;
    /// <summary>
    /// 鼠标中心与图片中心偏移量
    /// </summary>
    Vector3 mOffset;
    Transform mLayout;
    /// <summary>
    /// Set by ClkOK; once true, Update ignores all further input.
    /// </summary>
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();

    private void Start()
    {
        mGameStatistics.BeginRecordTime();
       
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        mLayout = transform.Find("layout");
    }

    

    private void Update()
    {
        if(m_clickok)
        {
            return;
        }
        //拖拽开始
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // An item picked up from a station is being lifted out, so the station gets its
                // empty sprite back and the item shows its own image again.
                DragItemStation ds = mSelect.transform.parent.GetComponent<DragItemStation>();
                if(null != ds)
                {
                    //解锁
                    ds.GetComponent<UnityEngine.UI.Image>().sprite = ResAb.LoadSprite("4-102_sprite", "a2");
                    mSelect.imgMain.gameObject.SetActive(true);
                }
                mSelect.transform.SetParent(mLayout);
                mSelect.transform.localScale = Vector3.one;
                // Moving it to the end of the layout draws it above the other items while it is
                // dragged.
                mSelect.transform.SetAsLastSibling();
                SoundManager.Get().PlayShort("select0");
            }
        }
        //拖拽中
        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        }
        //拖拽结束
        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation nearTarget = null;
            CommonTrain.getMouseHitObj(out nearTarget, ref mOffset);
            if (nearTarget != null)
            {
                // A station holds one item, so any occupant is sent back to its start position
                // before the new item takes its place.
                if(nearTarget.transform.childCount > 0)
                {
                    DragItem lastitem = nearTarget.transform.GetChild(0).GetComponent<DragItem>();
                    lastitem.transform.SetParent(mLayout);
                    lastitem.ResetPos();
                    lastitem.imgMain.gameObject.SetActive(true);
                }
                SoundManager.Get().PlayShort("进去");
                mSelect.transform.SetParent(nearTarget.transform);
                mSelect.transform.localPosition = Vector3.zero;
                // The item's own image is hidden and its sprite is copied onto the station, so
                // ClkOK can judge each station by its sprite name alone.
                mSelect.imgMain.gameObject.SetActive(false);
                nearTarget.GetComponent<UnityEngine.UI.Image>().sprite = mSelect.imgMain.sprite;                
            }
            else
            {
                mSelect.ResetPos();
            }
            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;
        // NextGame is only scheduled here, so these three results are recorded before it runs a
        // second later.
        mGameStatistics.Add(transform.Find("b0/0").GetComponent<UnityEngine.UI.Image>().sprite.name.Contains("a0"));
        mGameStatistics.Add(transform.Find("b0/1").GetComponent<UnityEngine.UI.Image>().sprite.name.Contains("a0"));
        mGameStatistics.Add(transform.Find("b0/2").GetComponent<UnityEngine.UI.Image>().sprite.name.Contains("a1"));
        return true;
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
