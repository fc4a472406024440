/*
 * Plays a short cup animation, then asks a yes or no question with a red and a green button, where
 * green is the right answer. TBegin wires both buttons to ClkBtn3 and keeps them locked until the
 * animation ends. ClkBtn3 scores the single answer, locks both buttons, and loads the next game
 * one second later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_202 : MonoBehaviour
{
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        StartCoroutine(TBegin());
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    /// <summary>
    /// msg is the text passed in SetClkFunc: "true" for green and "false" for red. Locking both
    /// buttons here means only one answer is ever scored.
    /// </summary>
    public void ClkBtn3(string msg)
    {
        SoundManager.Get().PlayShort("button_down");
        if (msg.Equals("true"))
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        ColorBtnCtl btnRed = transform.Find("btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("btnGreen").GetComponent<ColorBtnCtl>();
        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);
        Invoke("NextGame", 1);
    }
    /// <summary>
    /// The animation uses images 0–3 under each of the parents "0" and "1" as successive frames.
    /// Buttons become clickable 4.8 s after start (1.5 + 1.3 + 0.5 × 4).
    /// </summary>
    IEnumerator TBegin()
    {
        ColorBtnCtl btnRed = transform.Find("btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("btnGreen").GetComponent<ColorBtnCtl>();
        btnRed.SetClkFunc(ClkBtn3, "false");
        btnGreen.SetClkFunc(ClkBtn3, "true");
        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        

        yield return new WaitForSeconds(1.5f);
        
        List<Image> cup0 = new List<Image>();
        List<Image> cup1 = new List<Image>();
        for (int i = 0; i < 4; i++)
        {
            cup0.Add(transform.Find("0/" + i).GetComponent<Image>());
            cup1.Add(transform.Find("1/" + i).GetComponent<Image>());
        }
        Vector2 tempPos0 = cup0[1].rectTransform.anchoredPosition;
        Vector2 tempPos1 = cup1[1].rectTransform.anchoredPosition;

        cup0[1].gameObject.SetActive(true);
        cup1[1].gameObject.SetActive(true);

        // Image 1 of each cup starts one screen width off to the left for cup 0 and to the right
        // for cup 1, then slides back to its layout position in 1 s.
        cup0[1].transform.localPosition = tempPos0 + new Vector2(-CommonTrain.gWidth, 0);
        cup1[1].transform.localPosition = tempPos1 + new Vector2(CommonTrain.gWidth, 0);
        cup0[1].transform.DOLocalMove(tempPos0, 1);
        cup1[1].transform.DOLocalMove(tempPos1, 1);

        cup0[0].transform.DOLocalMove(new Vector3(-124, 222, 0), 1);
        cup1[0].transform.DOLocalMove(new Vector3(-124, 222, 0), 1);

        yield return new WaitForSeconds(1.3f);


        // These moves use world X, unlike the local moves above.
        cup0[0].transform.DOMoveX(-CommonTrain.gWidth, 1);
        cup1[0].transform.DOMoveX(2732, 1);

        cup0[1].gameObject.SetActive(false);
        cup1[1].gameObject.SetActive(false);


        cup0[2].gameObject.SetActive(true);
        cup1[2].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // Image 2 of each cup steps through two more sprites, half a second apart, before it is
        // hidden.
        cup0[2].sprite = ResAb.LoadSprite("5-202_sprite", "cup0_1");
        cup1[2].sprite = ResAb.LoadSprite("5-202_sprite", "cup1_1");
        yield return new WaitForSeconds(0.5f);
        cup0[2].sprite = ResAb.LoadSprite("5-202_sprite", "cup0_2");
        cup1[2].sprite = ResAb.LoadSprite("5-202_sprite", "cup1_2");
        yield return new WaitForSeconds(0.5f);
        cup0[2].gameObject.SetActive(false);
        cup1[2].gameObject.SetActive(false);

        cup0[3].gameObject.SetActive(true);
        cup1[3].gameObject.SetActive(true);
        cup0[3].transform.DOLocalMoveY(-43, 0.5f);
        cup1[3].transform.DOLocalMoveY(29, 0.5f);

        // The buttons slide to y -613 and reset to their up state, but they become clickable only
        // after the slide's half second.
        btnRed.transform.DOLocalMoveY(-613, 0.5f);
        btnGreen.transform.DOLocalMoveY(-613, 0.5f);
        btnRed.SetStateBtnUp();
        btnGreen.SetStateBtnUp();

        yield return new WaitForSeconds(0.5f);
        btnRed.SetCanClk(true);
        btnGreen.SetCanClk(true);
    }
}
