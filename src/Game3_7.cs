/*
 * Runs a two-stage pick-one question. Clicks on the car or wei images move a single selection ring
 * onto the clicked image, and the OK button scores the ring's current parent. The first OK checks
 * for car1, slides the first title off to the left and the second title into view, then reopens
 * the OK button. The second OK checks for wei0 and moves to the next game a second later.
 * m_clickok blocks clicks while an answer is handled, and m_guanka holds the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game3_7 : MonoBehaviour
{
    OKBtnCtl mOK;

    public Image mSelect;

    /// <summary>
    /// Set while TClkOK runs and cleared again only after the first stage's transition, so clicks
    /// stay blocked after the last answer.
    /// </summary>
    bool m_clickok;

    /// <summary>
    /// Stage index: 0 for the first question and 1 for the second. It starts at 0 by default.
    /// </summary>
    int m_guanka;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);

        String[] items = new String[] { "title0/group/car1", "title0/group/car0", "title1/group/wei1", "title1/group/wei0" };
        foreach (var v in items)
        {
            EventTriggerListener.Get(transform.Find(v).gameObject).onClick = Clk;
        }
    }

    public void Clk(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }

        // SetSelectImage takes mSelect by ref, so the same ring is reparented to each clicked
        // object and sized 40 larger than it in each axis.
        CommonTrain.SetSelectImage(ref mSelect, obj.GetComponent<RectTransform>().sizeDelta + new Vector2(40, 40), obj.transform);
        mSelect.transform.localScale = Vector3.one;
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

    IEnumerator TClkOK()
    {
        m_clickok = true;
        switch (m_guanka)
        {
            case 0:
                // Correct only if a ring exists, is visible and sits on the object named car1, so
                // OK without any click counts as wrong.
                mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.transform.parent.name.Equals("car1"));
                yield return new WaitForSeconds(1);

                if (null != mSelect)
                {
                    mSelect.gameObject.SetActive(false);
                }

                transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
                {
                    var title0 = transform.Find("title0");
                    var title1 = transform.Find("title1");

                    var pos_a0 = title0.localPosition;
                    var pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0);

                    var pos_b0 = title1.localPosition;
                    var pos_b1 = new Vector3(0, pos_b0.y, 0);

                    // Steps by 0.03 per frame, so the slide takes 34 frames (i = 0 to 0.99). The
                    // line after the loop snaps title1 to its exact end point.
                    for (var i = 0.0f; i < 1.0f; i += 0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);
                        yield return 1;
                    }
                    title1.transform.localPosition = pos_b1;
                }

                m_guanka = 1;
                m_clickok = false;

                // Moved to the last sibling so the button draws above the title that just slid in.
                mOK.transform.SetAsLastSibling();
                mOK.Show();
                break;

            case 1:
                mGameStatistics.Add(null != mSelect && mSelect.gameObject.activeSelf && mSelect.transform.parent.name.Equals("wei0"));
                Invoke("NextGame", 1);
                break;
        }
    }
}
