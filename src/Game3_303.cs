/*
 * The same two-round highlight-and-check quiz, with "a1" correct in round 0 and "a0" in round 1.
 * Clk reparents the one highlight image onto the clicked card, and TClkOK scores against the name
 * of its parent. In round 0 the titles slide first; then the highlight is hidden, the next title's
 * sound starts, and input stays locked for one more second before OK is shown again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using System.Collections.Generic;
using System;

//根据描述，选出相应的动物
public class Game3_303 : MonoBehaviour
{
    OKBtnCtl mOK;
    public Image mSelectImg;
    bool m_clickok;
    int m_guanka;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
    }
    public bool ClkOK()
    {
        StartCoroutine(TClkOK());
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    /// <summary>
    /// Ignored while a check runs; otherwise it centres the highlight on the clicked card and grows
    /// it by 20 units each way.
    /// </summary>
    public void Clk(RectTransform rtran)
    {
        if (m_clickok) return;
        mSelectImg.gameObject.SetActive(true);
        mSelectImg.transform.SetParent(rtran.transform);
        mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
        mSelectImg.rectTransform.sizeDelta = rtran.sizeDelta + new Vector2(20, 20);
        SoundManager.Get().PlayShort("inputnumclick");
    }

    IEnumerator TClkOK()
    {
        m_clickok = true;
        switch (m_guanka)
        {
            case 0:
                // An inactive highlight counts as no answer and records false.
                mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.gameObject.name.Equals("a1"));

                {
                    var title0 = transform.Find("title0");
                    var title1 = transform.Find("title1");
                    Vector3 pos_a0 = title0.localPosition;
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0);

                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0, pos_b0.y, 0);
                    // Steps of 0.03 give 34 frames; i never reaches 1, hence the snap below.
                    for (float i = 0; i < 1; i += 0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);
                        yield return 1;
                    }
                    title1.transform.localPosition = pos_b1;
                }

                m_guanka = 1;

                mSelectImg.gameObject.SetActive(false);
                transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
                // Input stays locked through this one-second wait, so clicks during it are
                // ignored.
                yield return new WaitForSeconds(1);

                m_clickok = false;
                mOK.transform.SetAsLastSibling();
                mOK.Show();

                break;
            case 1:
                mGameStatistics.Add(mSelectImg.gameObject.activeSelf && mSelectImg.transform.parent.gameObject.name.Equals("a0"));

                // Input remains locked; NextGame saves the results and moves on after one second.
                Invoke("NextGame", 1);

                break;
        }
    }
}
