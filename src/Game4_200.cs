/*
 * Runs two rounds in which five images are dragged into a row. Each frame, Update lets the grabbed
 * image follow the mouse horizontally, re-sorts m_items by x, and lays the other images out left
 * to right by their widths. When OK is pressed, TClkOk waits a second, joins the item names in row
 * order and scores them. Round 0 expects "4-3-2-1-0-" and round 1 expects "0-1-2-3-4-".
 * TStartGuanka loads each round's items, and for round 1 it first slides the title1 panel in over
 * title0 before input is enabled again. After round 1 the statistics are saved and the next game
 * starts.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game4_200 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private List<Image> m_items = new List<Image>();

    /// <summary>
    /// The current round, 0 or 1; TClkOk branches on it to choose the expected order.
    /// </summary>
    private int m_guanka;
    private Image mSelect;
    private Vector3 mOffset;
    private bool m_update;
    void Awake()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, 10.0f), (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, -180.0f), ClkOK);
        // In round 0 the coroutine reaches mOK.Show and m_update = true without yielding, so input
        // works from the first frame.
        StartCoroutine(TStartGuanka(0));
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
                    SoundManager.Get().PlayShort("select0");
                    mSelect.transform.SetAsLastSibling();
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (null != mSelect)
                {
                    mSelect.rectTransform.anchoredPosition3D = new Vector3(CommonTrain.getMouseLocalPos(transform).x, -300.0f, 0.0f);
                    // After each drag step m_items is in left-to-right order, which the layout
                    // loop and the answer string both rely on.
                    m_items.Sort(delegate (Image x, Image y) { return x.rectTransform.anchoredPosition.x < y.rectTransform.anchoredPosition.x ? -1 : (x.rectTransform.anchoredPosition.x > y.rectTransform.anchoredPosition.x ? 1 : 0); });
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mSelect = null;
            }
        }

        // posX is the left edge of the current item, and each target centre is posX plus half the
        // item's width. A first item 200 wide centres at -899.4, and the next left edge is -999.4
        // + 200 + 48.7 = -750.7.
        float posX = -999.4f;
        float gap = 48.7f;
        for (int i = 0, n = m_items.Count; i < n; ++i)
        {
            // The dragged item gets no target but still advances posX below, so its place in the
            // row stays free.
            if (mSelect != m_items[i])
            {
                Vector3 targetPos = new Vector3(posX + m_items[i].rectTransform.sizeDelta.x * 0.5f, -300.0f, 0.0f);
                //vector2D的向量表示，表示current和target的X,Y距离大小
                if (40.0f > Vector3.Distance(targetPos, m_items[i].rectTransform.anchoredPosition3D))
                {
                    m_items[i].rectTransform.anchoredPosition3D = targetPos;
                }
                else
                {
                    //当前点加上距离和方向（向量）
                    m_items[i].rectTransform.anchoredPosition3D += (targetPos - m_items[i].rectTransform.anchoredPosition3D).normalized * 40.0f;
                }
            }
            posX += m_items[i].rectTransform.sizeDelta.x + gap;
        }
    }

    public bool ClkOK()
    {
        StartCoroutine(TClkOk());
        return true;
    }

    private void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    private IEnumerator TClkOk()
    {
        // Dragging stops, but the layout loop in Update keeps running, so the items settle during
        // the one-second wait.
        m_update = false;
        yield return new WaitForSeconds(1.0f);
        string sort = string.Empty;
        for (int n = 0; n < m_items.Count; n++)
        {
            // Every name gets a trailing dash; names 4, 3, 2, 1, 0 in row order give "4-3-2-1-0-".
            sort += m_items[n].gameObject.name + "-";
        }
        switch (m_guanka)
        {
            case 0:
                mGameStatistics.Add(sort.Equals("4-3-2-1-0-"));
                // m_update stays false until TStartGuanka has slid the new panel in and sets it
                // back.
                StartCoroutine(TStartGuanka(1));
                break;
            case 1:
                mGameStatistics.Add(sort.Equals("0-1-2-3-4-"));
                mGameStatistics.StopRecordTime();
                mGameStatistics.SaveScore();
                Invoke("NextGame", 1.0f);
                break;
        }
    }

    private IEnumerator TStartGuanka(int guanka)
    {
        m_guanka = guanka;
        // Clearing the list stops round 0's images from being laid out, so they stay where they
        // are and leave with their panel.
        m_items.Clear();
        mSelect = null;
        transform.Find("title" + guanka).GetComponent<TitleSound>().InvokePlaySound(1.0f);
        if (0 == guanka)
        {
            for (int i = 0; i < 5; i++)
            {
                Transform item = transform.Find("title0/sort").GetChild(i);
                BoxCollider boxCollider = item.gameObject.AddComponent<BoxCollider>();
                boxCollider.size = (Vector3)item.GetComponent<Image>().rectTransform.sizeDelta;
                // The collider takes the image's size, and its centre is raised by half the height
                // so the box extends upward from the item's origin.
                boxCollider.center = new Vector3(0.0f, boxCollider.size.y * 0.5f, 0.0f);
                m_items.Add(item.GetComponent<Image>());
            }
        }
        else if (1 == guanka)
        {
            for (int i = 0; i < 5; i++)
            {
                Transform item = transform.Find("title1/sort").GetChild(i);
                BoxCollider boxCollider = item.gameObject.AddComponent<BoxCollider>();
                boxCollider.size = (Vector3)item.GetComponent<Image>().rectTransform.sizeDelta;
                boxCollider.center = new Vector3(0.0f, boxCollider.size.y * 0.5f, 0.0f);
                m_items.Add(item.GetComponent<Image>());
            }
            // Both panels slide by one screen width over one second. The wait keeps the OK button
            // and input off until the slide ends.
            transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);
            transform.Find("title1").DOLocalMoveX(0, 1.0f);
            yield return new WaitForSeconds(1.0f);
        }
        mOK.Show();
        m_update = true;
        yield break;
    }
}
