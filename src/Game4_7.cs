/*
 * Runs a sorting puzzle in which five items under "sort" are dragged vertically. The order counts
 * as correct if the item names run 0 to 4, or 4 to 0, from the lowest item upward. Awake records
 * each item's authored position as a slot, rearranges the items, then orders m_items by height.
 * Update drags one item along a fixed column and re-sorts m_items by y each frame. It glides every
 * other item toward the slot matching its list index, so neighbours trade places as the dragged
 * item crosses them. ClkOK stops input, scores once and moves on after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game4_7 : MonoBehaviour 
{
    bool m_update;
    bool m_sort;
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    /// <summary>
    /// Slot positions: entry i is the authored position of item "sort/i". Update pulls the item at
    /// list index i toward entry i.
    /// </summary>
    List<Vector3> m_poss = new List<Vector3>();
    List<Transform> m_items = new List<Transform>();
    Transform mSelect;
    Vector3 mOffset;

    void Awake()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
        for(int i=0; i < 5; i++)
        {
            Transform item = transform.Find("sort/" +i );
            m_poss.Add(item.localPosition);
            // Gives each item a collider so the mouse pick in Update can hit it. The box takes the
            // image's width and height plus 20 px, shifted right by half its width.
            BoxCollider box = item.gameObject.AddComponent<BoxCollider>();
            RectTransform rt = item.Find("Image").GetComponent<Image>().rectTransform;
            box.size = new Vector3(rt.sizeDelta.x, rt.sizeDelta.y + 20, 1);
            box.center = new Vector3(rt.sizeDelta.x * 0.5f, 0, 0);

            m_items.Add(item);
        }
        // Item i moves to slot ranks[i]. Items 3 and 4 always land in slots 0 and 3, and items 0
        // to 2 take slots 1, 2 and 4 in whatever order BreakRank returns.
        List<int> ranks = CommonTrain.BreakRank<int>( new List<int>(){ 1, 2, 4 } );
        ranks.Add(0);
        ranks.Add(3);
        for(int i=0; i < m_items.Count; i++)
        {
            m_items[i].localPosition = m_poss[ranks[i]];
        }
        // Ascending y, so list index equals rank from the bottom. Update repeats the same
        // comparison while dragging.
        m_items.Sort( (Transform x, Transform y) => {
            if(x.localPosition.y < y.localPosition.y)
            {
                return -1;
            }
            else if(x.localPosition.y > y.localPosition.y)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }

    void Start()
    {
        // Enabled in Start, so the first Update runs after Awake has laid out the items.
        m_update = true;
        m_sort = true;
    }

    void Update()
    {
        if(m_update)
        {
            if(Input.GetMouseButtonDown(0))
            {
                mSelect = null;
                CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
                if( null != mSelect)
                {
                    // Draws the picked item above the others.
                    mSelect.SetAsLastSibling();
                    SoundManager.Get().PlayShort("select0");
                }
            }
            else if( Input.GetMouseButton(0) )
            {
                if(null != mSelect)
                {
                    // The dragged item stays in the column x = -760 and follows only the mouse's
                    // y.
                    mSelect.localPosition = new Vector3(-760, CommonTrain.getMouseLocalPos(transform).y, 0);

                    // Re-sorting during the drag changes which slot each other item heads for.
                    m_items.Sort( (Transform x, Transform y) => {
                        if(x.localPosition.y < y.localPosition.y)
                        {
                            return -1;
                        }
                        else if(x.localPosition.y > y.localPosition.y)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    });
                }
            }
            else if(Input.GetMouseButtonUp(0))
            {
                mSelect = null;
            }
        }

        // m_sort is never cleared, so items keep settling after OK stops input.
        if(m_sort)
        {
            for(int i=0; i < m_items.Count; i++)
            {
                // The dragged item is left under mouse control.
                if( mSelect == m_items[i] )continue;
                // Moves 40 units per frame toward the slot and snaps when within 40. From 100
                // away: 60, 20, then snap on the third frame. The speed depends on frame rate.
                if(40 > Vector3.Distance(m_poss[i], m_items[i].localPosition))
                {
                    m_items[i].localPosition = m_poss[i];
                }
                else
                {
                    m_items[i].localPosition += ( m_poss[i] - m_items[i].localPosition).normalized * 40;
                }
            }
        }
    }

    public bool ClkOK()
    {
        m_update = false;
        bool ok = true;
        // 1 2 3 4 5
        for(int i=0; i < m_items.Count; i++)
        {
            // int.Parse requires every item name to be a plain number.
            if(int.Parse(m_items[i].gameObject.name) != i)
            {
                ok = false;
            }
        }
        // Descending order is accepted as well.
        if(!ok)
        {
            ok = true;
            // 5 4 3 2 1
            for(int i=0; i < m_items.Count; i++)
            {
                if(int.Parse(m_items[i].gameObject.name) != (4 - i))
                {
                    ok = false;
                }
            }
        }
        
        if(ok)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 2);
        return true;
    }
    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
