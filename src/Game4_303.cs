/*
 * Runs a drag-to-order task: five images from the "sort" child sit in one row, the player slides
 * them sideways, and OK scores whether the row reads "0" to "4" by object name. Awake fills
 * m_items and sets m_update. While a drag is on, Update keeps m_items sorted by x and lays every
 * other item out from that order, so list order is row order. ClkOK starts TClkOk, which stops
 * input, scores the row and passes mGameStatistics on through NextGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game4_303 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private List<Image> m_items = new List<Image>();
    /// <summary>
    /// 是否可以更新? 此机制是防止重复点击ok的
    /// </summary>
    private bool m_update;
    private Image mSelect;
    private Vector3 mOffset;

    void Awake()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);

        for (int i = 0; i < 5; i++)
        {
            var c = transform.Find("sort").GetChild(i);
            var bc = c.gameObject.AddComponent<BoxCollider>();
            bc.size = (Vector3)c.GetComponent<Image>().rectTransform.sizeDelta;
            // Shifts the collider up by half its height, so it spans from the item's origin upward
            // instead of around it.
            bc.center = new Vector3(0, bc.size.y * 0.5f, 0);
            m_items.Add(c.GetComponent<Image>());
        }

        m_update = true;
    }

    void Update()
    {
        if (m_update)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mSelect = null;
                CommonTrain.getMouseHitObj<Image>(out mSelect, ref mOffset);
                if (null != mSelect)
                {
                    SoundManager.Get().PlayShort("select0", 1);
                    mSelect.transform.SetAsLastSibling();
                }
            }
            else if (Input.GetMouseButton(0) && null != mSelect)
            {
                // Only x follows the mouse; y is pinned to -400, the same row height the layout
                // loop below uses.
                mSelect.rectTransform.anchoredPosition3D = new Vector3(CommonTrain.getMouseLocalPos(transform).x, -400, 0);
                m_items.Sort((Image x, Image y) =>
                {
                    if (x.rectTransform.anchoredPosition.x < y.rectTransform.anchoredPosition.x)
                    {
                        return -1;
                    }
                    else if (x.rectTransform.anchoredPosition.x > y.rectTransform.anchoredPosition.x)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                });
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mSelect = null;
            }
        }

        // offsetX is the left edge of the next slot, and offsetY is added as the gap between
        // slots. Example: a 200-wide first item is centred at -991.1 + 100 = -891.1, and the next
        // slot starts at -991.1 + 200 + 104.3 = -686.8.
        float offsetX = -991.1f;
        float offsetY = 104.3f;
        for(int i = 0; i < m_items.Count; i++)
        {
            if (mSelect != m_items[i])
            {
                Vector3 item_move = new Vector3(offsetX + m_items[i].rectTransform.sizeDelta.x * 0.5f, -400, 0);
                // Items step at most 40 units per frame toward their slot and snap once closer
                // than 40. This loop sits outside the m_update check, so items keep settling after
                // OK.
                if (40 > Vector3.Distance(item_move, m_items[i].rectTransform.anchoredPosition3D))
                {
                    m_items[i].rectTransform.anchoredPosition3D = item_move;
                }
                else
                {
                    m_items[i].rectTransform.anchoredPosition3D += (item_move - m_items[i].rectTransform.anchoredPosition3D).normalized * 40;
                }
            }

            offsetX += m_items[i].rectTransform.sizeDelta.x + offsetY;
        }
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOk());

        return true;
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    IEnumerator TClkOk()
    {
        m_update = false;
        // Input is already off, so the wait gives the layout loop time to move items before the
        // order is read.
        yield return new WaitForSeconds(0.8f);

        string sort = string.Empty;
        for (int i = 0; i < m_items.Count; i++)
        {
            sort += m_items[i].gameObject.name + "-";
        }

        // The names joined in list order must be exactly "0-1-2-3-4-"; any other order records a
        // miss.
        mGameStatistics.Add(sort.Equals("0-1-2-3-4-"));

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();

        Invoke("NextGame", 1.0f);
    }
}
