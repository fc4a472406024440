/*
 * Runs a four-step quiz over one set of four fruit counts, with m_playIndex choosing what each OK
 * press and each keypad entry means. Step 1 has the child type each count into the "from/btn"
 * boxes, which are checked against 3, 2, 5 and 7. Steps 2 and 3 ask which fruit has the most and
 * then the fewest. Step 4 asks for the difference between the third and first counts, typed into
 * the title4 text. TPlay2, TPlay3 and TPlay4 each move the titles and buttons into place for the
 * next step, and the final OK saves the statistics and loads the next game after one second.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Game5_2 : MonoBehaviour
{
    /// <summary>
    /// Holds one correct or error mark per step, plus the play time from Start to the final OK.
    /// </summary>
    GameStatistics mGameStatistics = new GameStatistics();
    /// <summary>
    /// Current step: 1 count entry, 2 pick the most, 3 pick the fewest, 4 type the difference, 5
    /// finished, so further OK presses do nothing.
    /// </summary>
    int m_playIndex = 1;
    /// <summary>
    /// Index (0–3) of the fruit picked in steps 2 and 3; -1 means nothing is picked, which never
    /// matches a max or min index.
    /// </summary>
    int m_selectwhat = -1;
    InputPlane mInput;
    OKBtnCtl mOK;
    List<InputStation> mInputStation = new List<InputStation>();
    /// <summary>
    /// Counts in button order. Step 1 fills this from the typed text, and from step 2 on it is
    /// replaced by the correct counts 3, 2, 5, 7.
    /// </summary>
    List<int> mFruitNumber = new List<int> { 0, 0, 0, 0 };
    /// <summary>
    /// One highlight frame shared by every step; it is moved and resized over whichever button was
    /// last clicked.
    /// </summary>
    Image mSelectFrame;
    void Start()
    {
        // The keypad accepts 1 to 10. Its callbacks go to InputFlush and InputHide, which branch
        // on m_playIndex.
        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide
            , SideEnum.down);
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        mSelectFrame = UguiMaker.newImage("mSelectFrame", transform.Find("from/btn"), "public_mathf_test_system", "select", false);
        mSelectFrame.type = Image.Type.Sliced;
        mSelectFrame.gameObject.SetActive(false);
        transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
        
    }
    /// <summary>
    /// The count box that receives the next keypad number in step 1; it is set by ClkFrom.
    /// </summary>
    Text textInput;
    /// <summary>
    /// In step 1 the number goes into the box picked by ClkFrom and the keypad closes. In step 4 it
    /// is stored as slot 0 of the title4 text, which ClkOK later reads back with GetNum(0).
    /// </summary>
    public void InputFlush(int number)
    {
        switch (m_playIndex)
        {
            case 1:
                textInput.text = number.ToString();
                mInput.Hide();
                break;
            case 4:
                transform.Find("title4").GetComponent<TitleSound>().SetNum(0, number);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// In step 1 the OK button comes back only once the keypad closes, because ClkFrom hides it
    /// while a box is being edited.
    /// </summary>
    public void InputHide()
    {
        switch (m_playIndex)
        {
            case 1:
                mOK.Show();
                break;
            case 4:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Scores the current step, then moves to the next one. Steps 2 and 3 change m_playIndex here.
    /// Step 1 leaves that to TPlay2, whose first line runs at once inside StartCoroutine.
    /// </summary>
    public bool ClkOK()
    {
        switch (m_playIndex)
        {
            case 1:
                bool isTrue = true;
                for (int i = 0; i <= 3; i++)
                {
                    // An empty box counts as wrong, but the loop goes on, so mFruitNumber still
                    // takes every box that has text.
                    if (string.IsNullOrEmpty(transform.Find("from/btn/" + i.ToString() + "/Text").GetComponent<Text>().text))
                    {
                        isTrue = false;
                    }
                    else
                    {
                        mFruitNumber[i] = int.Parse(transform.Find("from/btn/" + i.ToString() + "/Text").GetComponent<Text>().text);
                    }
                }
                // The answer counts as right only when all four boxes are filled and read 3, 2, 5,
                // 7 in button order.
                if (isTrue && mFruitNumber[0] == 3 && mFruitNumber[1] == 2 && mFruitNumber[2] == 5 && mFruitNumber[3] == 7)
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                // TPlay2 runs whether step 1 was right or wrong.
                StartCoroutine(TPlay2());
                break;
            case 2:
                m_playIndex = 3;

                // The strict > keeps the first index when counts tie. With 3, 2, 5, 7 the largest
                // is 7, so the right pick is index 3.
                int max_index = 0;
                int max_number = mFruitNumber[0];
                for (int i = 1; i < mFruitNumber.Count; i++)
                {
                    if (mFruitNumber[i] > max_number)
                    {
                        max_index = i;
                        max_number = mFruitNumber[i];
                    }
                }
                if (m_selectwhat == max_index)
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                StartCoroutine(TPlay3());
                break;
            case 3:
                m_playIndex = 4;
                // Same search for the smallest count: with 3, 2, 5, 7 the right pick is index 1.
                int min_index = 0;
                int min_number = mFruitNumber[0];
                for (int i = 1; i < mFruitNumber.Count; i++)
                {
                    if (mFruitNumber[i] < min_number)
                    {
                        min_index = i;
                        min_number = mFruitNumber[i];
                    }
                }
                if (m_selectwhat == min_index)
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                StartCoroutine(TPlay4());
                break;
            case 4:

                // TPlay4 set canHide to false so the keypad stays open during step 4; it must be
                // allowed to hide again before Hide is called here.
                mInput.canHide = true;
                mInput.Hide();
                m_playIndex = 5;
                int result = transform.Find("title4").GetComponent<TitleSound>().GetNum(0);
                // The expected answer is |mFruitNumber[2] − mFruitNumber[0]|, which for 5 and 3 is
                // 2.
                if (result == Mathf.Abs(mFruitNumber[2] - mFruitNumber[0]))
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                mGameStatistics.StopRecordTime();
                mGameStatistics.SaveScore();
                Invoke("NextGame", 1);
                break;
            default:
                break;
        }
        return true;
    }
    /// <summary>
    /// Runs as soon as step 1 is scored. It slides the first title and the fruit area away, refills
    /// the boxes with the correct counts, locks them, and brings the area back scaled by 1.2 with
    /// the step-2 title.
    /// </summary>
    IEnumerator TPlay2()
    {
        m_playIndex = 2;
        transform.Find("title1").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("from").DOLocalMoveY(-CommonTrain.gHeight, 1);
        yield return new WaitForSeconds(1);

        // From here on the correct counts are used, so steps 2–4 judge the picks against 3, 2, 5,
        // 7 whatever the child typed in step 1.
        mFruitNumber = new List<int> { 3, 2, 5, 7 };
        transform.Find("from/allfruit").gameObject.SetActive(false);

        transform.Find("from/btn/0/Text").GetComponent<Text>().text = "3";
        transform.Find("from/btn/1/Text").GetComponent<Text>().text = "2";
        transform.Find("from/btn/2/Text").GetComponent<Text>().text = "5";
        transform.Find("from/btn/3/Text").GetComponent<Text>().text = "7";
        // Turning off raycasts on the count boxes stops further clicks on them from reaching
        // ClkFrom.
        transform.Find("from/btn/0").GetComponent<Image>().raycastTarget = false;
        transform.Find("from/btn/1").GetComponent<Image>().raycastTarget = false;
        transform.Find("from/btn/2").GetComponent<Image>().raycastTarget = false;
        transform.Find("from/btn/3").GetComponent<Image>().raycastTarget = false;

        transform.Find("from").DOLocalMoveY(234, 1);
        transform.Find("from").DOScale(1.2f * Vector3.one, 1);
        transform.Find("title2").DOLocalMoveX(0, 1);
        mSelectFrame.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        transform.Find("from/allfruit").gameObject.SetActive(false);
        
        // Each step-2 button is given the size and place of its count box and a fully transparent
        // colour, so it lies unseen over that box.
        for (int i = 0; i < 4; i++)
        {
            Image image = transform.Find("from/btn/" + i).GetComponent<Image>();
            Image btn2 = transform.Find("from/btn/title2_btn" + i).GetComponent<Image>();
            btn2.gameObject.SetActive(true);
            btn2.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
            btn2.rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
            btn2.color = new Color(1, 1, 1, 0);
        }

        mOK.Show();
        m_selectwhat = -1;
        transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(0);
    }
    /// <summary>
    /// Clears the step-2 pick and hides the step-2 buttons, then, after the title2 slide, lays the
    /// step-3 buttons over the count boxes in the same way.
    /// </summary>
    IEnumerator TPlay3()
    {
        m_selectwhat = -1;
        mSelectFrame.gameObject.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            Image btn2 = transform.Find("from/btn/title2_btn" + i).GetComponent<Image>();
            btn2.gameObject.SetActive(false);
        }
        transform.Find("title2").DOLocalMoveX(-CommonTrain.gWidth, 1);
        yield return new WaitForSeconds(1.2f);
        transform.Find("title3").DOLocalMoveX(0, 1);
        transform.Find("title3").gameObject.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            Image image = transform.Find("from/btn/" + i).GetComponent<Image>();
            Image btn3 = transform.Find("from/btn/title3_btn" + i).GetComponent<Image>();
            btn3.gameObject.SetActive(true);
            btn3.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
            btn3.rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
            btn3.color = new Color(1, 1, 1, 0);
        }
        mOK.Show();
        transform.Find("title3").GetComponent<TitleSound>().InvokePlaySound(0);
    }
    /// <summary>
    /// Moves the fruit area up to y 800, opens the keypad and keeps it open with canHide false. It
    /// also raises the OK button's shown position from +10 to +220 above the bottom-right corner.
    /// </summary>
    IEnumerator TPlay4()
    {
        m_selectwhat = -1;
        mSelectFrame.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        transform.Find("title3").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("title4").DOLocalMoveX(0, 1);
        transform.Find("title4").gameObject.SetActive(true);

        transform.Find("from").DOLocalMoveY(800, 1);
        mInput.Show();
        mInput.canHide = false;
        mOK.SetPosShow(CommonTrain.gBottomRight + new Vector2(-110, 220));
        mOK.Show();
        for (int i = 0; i < 4; i++)
        {
            Image btn2 = transform.Find("from/btn/title2_btn" + i).GetComponent<Image>();
            btn2.gameObject.SetActive(false);
        }
        transform.Find("title4").GetComponent<TitleSound>().InvokePlaySound(0);
    }
    /// <summary>
    /// Records which fruit was picked and puts the highlight frame over its count box. ClkOK reads
    /// the pick in step 2.
    /// </summary>
    public void ClkTitle2(int index_fruit)
    { 
        m_selectwhat = index_fruit;
        mSelectFrame.gameObject.SetActive(true);
        Image image = transform.Find("from/btn/" + index_fruit).GetComponent<Image>();
        mSelectFrame.rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
        mSelectFrame.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
        mSelectFrame.color = new Color32(255, 88, 177, 255);
        SoundManager.Get().PlayShort("按钮2");
    }
    /// <summary>
    /// Same as ClkTitle2; this pick is read by ClkOK in step 3.
    /// </summary>
    public void ClkTitle3(int index_fruit)
    {
        m_selectwhat = index_fruit;
        mSelectFrame.gameObject.SetActive(true);
        Image image = transform.Find("from/btn/" + index_fruit).GetComponent<Image>();
        mSelectFrame.rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
        mSelectFrame.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
        mSelectFrame.color = new Color32(255, 88, 177, 255);
        SoundManager.Get().PlayShort("按钮2");
    }
    /// <summary>
    /// Only works in step 1. It aims the keypad at the clicked box, opens the keypad, hides OK
    /// until the keypad closes, and highlights the box.
    /// </summary>
    public void ClkFrom(int index_fruit)
    {
        if (1 != m_playIndex)
        {
            return;
        }
        textInput = transform.Find("from/btn/" + index_fruit + "/Text").GetComponent<Text>();

        mInput.Show();
        mOK.Hide();

        mSelectFrame.gameObject.SetActive(true);
        Image image = transform.Find("from/btn/" + index_fruit).GetComponent<Image>();
        mSelectFrame.rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
        mSelectFrame.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
        mSelectFrame.color = new Color32(255, 88, 177, 255);
    }
    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
