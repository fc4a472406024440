/*
 * Runs one of four two-question rounds chosen at random, each held under its own child object
 * named "1" to "4". Each round's coroutine shows the buttons, waits for a first answer, and plays
 * a transition animation. It then brings the buttons back, waits for a second answer, and saves
 * time and score before handing the statistics to NextGame. The matching ClkBtnN handler records
 * each answer and advances a per-round counter, mN_control, which the coroutine polls every frame.
 * This field is the only link between clicks and the coroutine's progress.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 天平称重的概念
/// </summary>
public class Game5_9 : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Timing starts before the round is chosen, so the recorded time covers both questions and
        // every transition animation of the round that runs.
        mGameStatistics.BeginRecordTime();

        //随机进行不同游戏的播放
        m_playIndex = Random.Range(0, 1000) % 4 + 1;
        switch(m_playIndex)
        {
            case 1: StartCoroutine(TBegin1()); break;
            case 2:StartCoroutine(TBegin2());break;
            case 3:StartCoroutine(TBegin3());break;
            case 4:StartCoroutine(TBegin4());break;
            default:break;
        }
	}

    /// <summary>
    /// Answer state shared with ClkBtn1: 0 waits for the first answer, 1 waits for the second, 2
    /// means both are recorded.
    /// </summary>
    int m1_control = 0;
    IEnumerator TBegin1()
    {
        transform.Find("1").gameObject.SetActive(true);
        transform.Find("1/title0").GetComponent<TitleSound>().InvokePlaySound(1);

        ColorBtnCtl btnRed = transform.Find("1/btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("1/btnGreen").GetComponent<ColorBtnCtl>();

        // Red sends "false" and green sends "true"; ClkBtn1 counts only "true" as correct, so
        // green is scored as the right answer for both questions.
        btnRed.SetClkFunc(ClkBtn1, "false");
        btnGreen.SetClkFunc(ClkBtn1, "true");

        // yield return 1 resumes on the next frame, so this loop waits frame by frame until
        // ClkBtn1 moves the state off 0.
        while (m1_control == 0)
            yield return 1;

        // Buttons are disabled before the transition so a click during the animation cannot be
        // recorded as the second answer.
        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);
        yield return new WaitForSeconds(0.5f);


        // The buttons drop to y -1000 and later return to -613; the following one-second wait
        // covers the 0.5 s button tweens and the 1 s title slide.
        btnRed.transform.DOLocalMoveY(-1000, 0.5f);
        btnGreen.transform.DOLocalMoveY(-1000, 0.5f);
        //title0 移出
        transform.Find("1/title0").DOLocalMoveX(-CommonTrain.gWidth, 1f);
        yield return new WaitForSeconds(1);

        Image img0 = transform.Find("1/0").GetComponent<Image>();
        Image img0_img = transform.Find("1/0/Image").GetComponent<Image>();
        Image img1 = transform.Find("1/2").GetComponent<Image>();
        Image img1_img = transform.Find("1/2/Image").GetComponent<Image>();

        //渐变切换天平
        for (float i = 0; i < 1f; i += 0.05f)
        {
            // i steps by 0.05, about 20 frames: each outer image fades out while its child image
            // fades in, e.g. at i = 0.5 both sit at half alpha.
            img0.color = Color.Lerp(Color.white,new Color(1,1,1,0),i);
            img1.color = img0.color;
            img0_img.color = Color.Lerp(new Color(1,1,1,0),Color.white, i);
            img1_img.color = img0_img.color;
            yield return 1;
        }
        // The float loop stops just short of 1, so the final colors are set explicitly to complete
        // the crossfade.
        img0.color = new Color(1, 1, 1, 0);
        img1.color = new Color(1, 1, 1, 0);
        img0_img.color = Color.white;
        img1_img.color = Color.white;
        //title1 移入
        transform.Find("1/title1").DOLocalMoveX(0, 1f);
        btnRed.transform.DOLocalMoveY(-613, 0.5f);
        btnGreen.transform.DOLocalMoveY(-613, 0.5f);
        btnRed.SetStateBtnUp();
        btnGreen.SetStateBtnUp();
        yield return new WaitForSeconds(0.5f);

        // Clicks are re-enabled only after the 0.5 s wait that lets the buttons finish returning.
        btnRed.SetCanClk(true);
        btnGreen.SetCanClk(true);
        transform.Find("1/title1").GetComponent<TitleSound>().InvokePlaySound(0);
        //等待回答
        while (m1_control == 1)
            yield return 1;

        // Once the state reaches 2, time and score are saved before NextGame, so the statistics
        // passed on contain both answers and the full duration.
        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        yield return new WaitForSeconds(1f);
        NextGame();
    }

    /// <summary>
    /// Each of the first two clicks advances the state once and adds one correct or one error; a
    /// click in state 2 matches no case and only plays the sound.
    /// </summary>
    public void ClkBtn1(string msg)
    {
        SoundManager.Get().PlayShort("button_down");
        switch (m1_control)
        {
            case 0:
                m1_control = 1;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
            case 1:
                m1_control = 2;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
        }
    }



    /// <summary>
    /// Same 0/1/2 answer state as m1_control, shared with ClkBtn2.
    /// </summary>
    int m2_control = 0;
    IEnumerator TBegin2()
    {
        transform.Find("2").gameObject.SetActive(true);
        transform.Find("2/title0").GetComponent<TitleSound>().InvokePlaySound(1);

        ColorBtnCtl btnRed = transform.Find("2/btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("2/btnGreen").GetComponent<ColorBtnCtl>();

        btnRed.SetClkFunc(ClkBtn2, "false");
        btnGreen.SetClkFunc(ClkBtn2, "true");
        while (m2_control == 0)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        yield return new WaitForSeconds(0.5f);


        btnRed.transform.DOLocalMoveY(-1000, 0.5f);
        btnGreen.transform.DOLocalMoveY(-1000, 0.5f);
        //title0 移出
        transform.Find("2/title0").DOLocalMoveX(-CommonTrain.gWidth, 1f);
        yield return new WaitForSeconds(1);

        Image img1_img = transform.Find("2/1/Image").GetComponent<Image>();

        //摆正天平
        Vector3 posBegin = img1_img.transform.localPosition;
        Vector3 posEnd = new Vector3(-357.2f, -224.4f, 0);
        // At 0.008 per frame this runs about 125 frames, turning the image from 0 to 90 degrees
        // around z while moving it toward posEnd.
        for (float i = 0; i < 1f; i += 0.008f)
        {
            img1_img.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0, 0, 90), i);
            // The x offset is a full sine wave and the y offset a downward half wave, both zero at
            // i = 0 and 1, e.g. i = 0.25 adds (300, about -212) and i = 0.5 adds (0, -300).
            img1_img.transform.localPosition = Vector3.Lerp(posBegin, posEnd, i) + 
                new Vector3(Mathf.Sin(2 * Mathf.PI * i) * 300, Mathf.Sin(Mathf.PI * i) * -300, 0);
            yield return 1;
        }
        // Snaps to the exact end rotation and position because the loop ends before i reaches 1.
        img1_img.transform.localEulerAngles = new Vector3(0, 0, 90);
        img1_img.transform.localPosition = posEnd;
        //title1 移入
        transform.Find("2/title1").DOLocalMoveX(0, 1f);
        btnRed.transform.DOLocalMoveY(-613, 0.5f);
        btnGreen.transform.DOLocalMoveY(-613, 0.5f);
        btnRed.SetStateBtnUp();
        btnGreen.SetStateBtnUp();

        yield return new WaitForSeconds(0.5f);

        btnRed.SetCanClk(true);
        btnGreen.SetCanClk(true);
        transform.Find("2/title1").GetComponent<TitleSound>().InvokePlaySound(0);
        //等待回答
        while (m2_control == 1)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        yield return new WaitForSeconds(1f);
        NextGame();
    }

    /// <summary>
    /// Same flow as ClkBtn1, applied to m2_control.
    /// </summary>
    public void ClkBtn2(string msg)
    {
        SoundManager.Get().PlayShort("button_down");
        switch (m2_control)
        {
            case 0:
                m2_control = 1;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
            case 1:
                m2_control = 2;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
        }
    }

    //test3
    int m3_control = 0;
    IEnumerator TBegin3()
    {
        transform.Find("3").gameObject.SetActive(true);
        transform.Find("3/title0").GetComponent<TitleSound>().InvokePlaySound(1);

        ColorBtnCtl btnRed = transform.Find("3/btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("3/btnGreen").GetComponent<ColorBtnCtl>();

        btnRed.SetClkFunc(ClkBtn3, "false");
        btnGreen.SetClkFunc(ClkBtn3, "true");
        while (m3_control == 0)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        yield return new WaitForSeconds(0.5f);


        btnRed.transform.DOLocalMoveY(-1000, 0.5f);
        btnGreen.transform.DOLocalMoveY(-1000, 0.5f);
        //title0 移出
        transform.Find("3/title0").DOLocalMoveX(-CommonTrain.gWidth, 1f);
        yield return new WaitForSeconds(1);

        // Each side has four cup images named 0 to 3 under children 0 and 1; the steps below
        // switch which one is active so the images act as stages.
        List<Image> cup0 = new List<Image>(), cup1 = new List<Image>();
        for (int a = 0; a < 4; a++)
        {
            cup0.Add(transform.Find("3/0/" + a).GetComponent<Image>());
            cup1.Add(transform.Find("3/1/" + a).GetComponent<Image>());
        }

        //杯子位置归位
        Vector2 tempPos0 = cup0[1].rectTransform.anchoredPosition;
        Vector2 tempPos1 = cup1[1].rectTransform.anchoredPosition;
        // Cup 1 on each side is placed one screen width away, left for side 0 and right for side
        // 1, then tweened back to its saved anchored position.
        cup0[1].gameObject.SetActive(true);
        cup1[1].gameObject.SetActive(true);
        cup0[1].transform.localPosition = tempPos0 + new Vector2(-CommonTrain.gWidth, 0);
        cup1[1].transform.localPosition = tempPos1 + new Vector2(CommonTrain.gWidth, 0);
        cup0[1].transform.DOLocalMove(tempPos0, 1f);
        cup1[1].transform.DOLocalMove(tempPos1, 1f);

        // Cup 0 on both sides slides to x -208 during the same second; the 1.5 s wait lets every
        // tween finish before the cups are swapped.
        cup0[0].transform.DOLocalMoveX(-208f, 1f);
        cup1[0].transform.DOLocalMoveX(-208f, 1f);
        yield return new WaitForSeconds(1.5f);

        // Stages 0 and 1 are hidden and replaced by cup 2, whose sprite is changed twice at 0.5 s
        // intervals from the 5-9_sprite set before cup 3 takes over.
        cup0[0].gameObject.SetActive(false);
        cup1[0].gameObject.SetActive(false);
        cup0[1].gameObject.SetActive(false);
        cup1[1].gameObject.SetActive(false);
        cup0[2].gameObject.SetActive(true);
        cup1[2].gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        cup0[2].sprite = ResAb.LoadSprite("5-9_sprite","cup0_1");
        cup1[2].sprite = ResAb.LoadSprite("5-9_sprite", "cup1_1");
        yield return new WaitForSeconds(0.5f);
        cup0[2].sprite = ResAb.LoadSprite("5-9_sprite", "cup0_2"); ;
        cup1[2].sprite = ResAb.LoadSprite("5-9_sprite", "cup1_2"); ;
        yield return new WaitForSeconds(0.5f);
        cup0[2].gameObject.SetActive(false);
        cup1[2].gameObject.SetActive(false);
        cup0[3].gameObject.SetActive(true);
        cup1[3].gameObject.SetActive(true);



        //title1 移入
        transform.Find("3/title1").DOLocalMoveX(0, 1f);
        btnRed.transform.DOLocalMoveY(-613, 0.5f);
        btnGreen.transform.DOLocalMoveY(-613, 0.5f);
        btnRed.SetStateBtnUp();
        btnGreen.SetStateBtnUp();

        yield return new WaitForSeconds(0.5f);

        btnRed.SetCanClk(true);
        btnGreen.SetCanClk(true);
        transform.Find("3/title1").GetComponent<TitleSound>().InvokePlaySound(0);
        //等待回答
        while (m3_control == 1)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        yield return new WaitForSeconds(1f);
        NextGame();
    }

    /// <summary>
    /// Same flow as ClkBtn1, applied to m3_control.
    /// </summary>
    public void ClkBtn3(string msg)
    {
        SoundManager.Get().PlayShort("button_down");
        switch (m3_control)
        {
            case 0:
                m3_control = 1;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
            case 1:
                m3_control = 2;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
        }
    }
    //test4
    int m4_control = 0;
    IEnumerator TBegin4()
    {
        transform.Find("4").gameObject.SetActive(true);
        transform.Find("4/title0").GetComponent<TitleSound>().InvokePlaySound(1);

        ColorBtnCtl btnRed = transform.Find("4/btnRed").GetComponent<ColorBtnCtl>();
        ColorBtnCtl btnGreen = transform.Find("4/btnGreen").GetComponent<ColorBtnCtl>();

        btnRed.SetClkFunc(ClkBtn4, "false");
        btnGreen.SetClkFunc(ClkBtn4, "true");
        while (m4_control == 0)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        yield return new WaitForSeconds(0.5f);


        btnRed.transform.DOLocalMoveY(-1000, 0.5f);
        btnGreen.transform.DOLocalMoveY(-1000, 0.5f);
        //title0 移出
        transform.Find("4/title0").DOLocalMoveX(-CommonTrain.gWidth, 1f);
        yield return new WaitForSeconds(1);

        // Only the grid spacing is animated; the layout group repositions its children from that
        // value.
        GridLayoutGroup group = transform.Find("4/1").GetComponent<GridLayoutGroup>();
       
        //拉开距离
        for (float i = 0; i < 1f; i+=0.02f)
        {
            // i steps by 0.02, about 50 frames, widening the horizontal gap from 10 to 250, e.g.
            // 130 at i = 0.5, while vertical spacing stays 0.
            group.spacing = Vector2.Lerp(new Vector2(10, 0), new Vector2(250, 0), i);
            yield return 1;
        }
        //title1 移入
        transform.Find("4/title1").DOLocalMoveX(0, 1f);
        btnRed.transform.DOLocalMoveY(-613, 0.5f);
        btnGreen.transform.DOLocalMoveY(-613, 0.5f);
        btnRed.SetStateBtnUp();
        btnGreen.SetStateBtnUp();

        yield return new WaitForSeconds(0.5f);

        btnRed.SetCanClk(true);
        btnGreen.SetCanClk(true);
        transform.Find("4/title1").GetComponent<TitleSound>().InvokePlaySound(0);
        //等待回答
        while (m4_control == 1)
            yield return 1;

        btnRed.SetCanClk(false);
        btnGreen.SetCanClk(false);

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        yield return new WaitForSeconds(1f);
        NextGame();
    }

    /// <summary>
    /// Same flow as ClkBtn1, applied to m4_control.
    /// </summary>
    public void ClkBtn4(string msg)
    {
        SoundManager.Get().PlayShort("button_down");
        switch (m4_control)
        {
            case 0:
                m4_control = 1;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
            case 1:
                m4_control = 2;
                if (msg.Equals("true"))
                    mGameStatistics.AddCorrect();
                else
                    mGameStatistics.AddError();
                break;
        }
    }

    /// <summary>
    /// Hands this scene's statistics to ChildSceneCtl's PlayNextGame; each round coroutine calls it
    /// once, after SaveScore.
    /// </summary>
    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    /// <summary>
    /// Created when the component is constructed, so it exists before Start calls BeginRecordTime;
    /// one instance collects both answers of the chosen round.
    /// </summary>
    GameStatistics mGameStatistics = new GameStatistics();
    /// <summary>
    /// Replaced in Start by the random value 1 to 4 before any round begins.
    /// </summary>
    int m_playIndex = 4;
}
