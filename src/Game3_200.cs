/*
 * Runs two yes/no rounds. Each round is answered with a red or green button whose click passes
 * "false" or "true" to ClkBtn. m_guanka holds the round. After round 0 the coroutine slides the
 * first title off to the left while the second slides in, then opens the round-1 buttons. After
 * the round-1 answer the score is saved and the next game starts a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Mono.Data.Sqlite;
using LitJson;

public class Game3_200 : MonoBehaviour
{
    int m_guanka = 0;

    ColorBtnCtl mGuanka0Red;
    ColorBtnCtl mGuanka0Green;

    ColorBtnCtl mGuanka1Red;
    ColorBtnCtl mGuanka1Green;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1f);
        mGuanka0Red = transform.Find("title0/btnRed").GetComponent<ColorBtnCtl>();
        mGuanka0Green = transform.Find("title0/btnGreen").GetComponent<ColorBtnCtl>();

        mGuanka1Red = transform.Find("title1/btnRed").GetComponent<ColorBtnCtl>();
        mGuanka1Green = transform.Find("title1/btnGreen").GetComponent<ColorBtnCtl>();

        // In both rounds the red button sends "false", and TClkBtn counts "false" as the correct
        // answer.
        mGuanka0Red.SetClkFunc(ClkBtn, "false");
        mGuanka0Green.SetClkFunc(ClkBtn, "true");

        mGuanka1Red.SetClkFunc(ClkBtn, "false");
        mGuanka1Green.SetClkFunc(ClkBtn, "true");
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void ClkBtn(string msg)
    {
        // Runs as a coroutine so round 0 can wait and animate before round 1 opens.
        StartCoroutine(TClkBtn(msg));
    }

    IEnumerator TClkBtn(string msg)
    {
        switch (m_guanka)
        {
            case 0:
                mGameStatistics.Add(msg.Equals("false"));
                // Both round-0 buttons are disabled at once, so the first answer is the only one
                // recorded; the round-1 buttons wait for the slide.
                mGuanka0Red.SetCanClk(false);
                mGuanka0Green.SetCanClk(false);
                mGuanka1Red.SetCanClk(false);
                mGuanka1Green.SetCanClk(false);
                yield return new WaitForSeconds(1f);
                transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1f);
                {
                    Transform title0 = transform.Find("title0");
                    Transform title1 = transform.Find("title1");

                    Vector3 pos_a0 = title0.localPosition;
                    // The first title ends one screen width to the left, out of view, and the
                    // second ends centred at x = 0; each keeps its own height.
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0f);
                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0f, pos_b0.y, 0f);

                    // i grows by 0.03 per frame, so the slide takes about 34 frames. The loop
                    // stops before i reaches 1, so title1 is snapped to its end point afterwards.
                    for (float i = 0f; i < 1f; i+=0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);
                        yield return 1;
                    }
                    title1.transform.localPosition = pos_b1;
                }
                // The round advances and the round-1 buttons open only after the slide, so they
                // answer in case 1.
                mGuanka1Red.SetCanClk(true);
                mGuanka1Green.SetCanClk(true);
                m_guanka = 1;
                break;
            case 1:
                // Round 1 is the last. The answer is recorded, both buttons are disabled, and
                // NextGame runs a second later.
                this.Invoke("NextGame", 1f);
                mGameStatistics.Add(msg.Equals("false"));
                mGuanka1Red.SetCanClk(false);
                mGuanka1Green.SetCanClk(false);
                break;
        }
    }
}
