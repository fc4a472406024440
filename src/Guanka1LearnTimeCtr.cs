/*
 * Runs a three-question clock-reading round. Each question destroys the previous clock and cards,
 * picks a random hour and a minute of 0 or 30, builds an MLTClock and three labelled cards, then
 * waits for a click. ClkCard checks the clicked card's name against the answer text, and TCorrect
 * moves on after a one-second pause. mCanClk blocks clicks between a correct answer and the next
 * question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 猴子学时间第一部分：认钟表。钟面上是一个整点或半点，小朋友从三张时间卡里点出钟面上的时间。
/// 答对 3 题后加一颗星，进入第二部分（MonkeyLearnTimeCtr）
/// </summary>
public class Guanka1LearnTimeCtr : MonoBehaviour
{
    /// <summary>
    /// Number of correct answers needed before the star is added and the second part begins.
    /// </summary>
    const int mQuestionNum = 3;
    int mQuestion = 0;
    bool mCanClk = false;
    int mHour, mMinute;
    SoundManager mSound;
    MLTClock mClock;
    List<Image> mCards = new List<Image>();

    void Start()
    {
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("monkeylearntime_sound");
        RawImage bg = UguiMaker.newRawImage("bg", transform, "monkeylearntime_texture", "bg", false);
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);
        NextQuestion();
    }

    string TimeText(int h, int m)
    {
        // The hour is not padded and the minutes always take two digits: (9, 0) gives "9:00" and
        // (12, 30) gives "12:30". Card names and the answer check both use this text, so changing
        // the format changes both together.
        return h + ":" + m.ToString("00");
    }

    void NextQuestion()
    {
        if (null != mClock)
            Destroy(mClock.gameObject);
        for (int i = 0; i < mCards.Count; i++)
            Destroy(mCards[i].gameObject);
        mCards.Clear();

        mHour = Common.GetRandValue(1, 12);
        mMinute = Common.GetRandValue(0, 1) * 30;
        mClock = UguiMaker.newGameObject("clock", transform).AddComponent<MLTClock>();
        mClock.transform.localPosition = new Vector3(0, 130, 0);
        mClock.setData(mHour, mMinute);

        // 一张对的，两张错的（差一小时，或者整点半点对调）
        List<string> times = new List<string>();
        times.Add(TimeText(mHour, mMinute));
        // Wrong card one hour later, wrapping 12 round to 1: 3:30 gives 4:30, and 12:00 gives
        // 1:00.
        times.Add(TimeText(mHour % 12 + 1, mMinute));
        // Swaps on the hour and half past: a minute of 0 becomes 30 and 30 becomes 0, so 3:30
        // gives 3:00.
        times.Add(TimeText(mHour, 30 - mMinute));
        times = Common.BreakRank(times);
        for (int i = 0; i < times.Count; i++)
        {
            // The time text is put into the object name, and ClkCard finds the correct card from
            // this name alone.
            Image card = UguiMaker.newImage("card_" + times[i], transform, "public", "shadow");
            card.rectTransform.sizeDelta = new Vector2(220, 120);
            card.transform.localPosition = new Vector3(-320 + 320 * i, -250, 0);
            Text txt = UguiMaker.newText("txt", card.transform);
            txt.text = times[i];
            txt.fontSize = 70;
            txt.rectTransform.sizeDelta = new Vector2(220, 120);
            txt.alignment = TextAnchor.MiddleCenter;
            txt.color = new Color32(50, 50, 50, 255);
            txt.raycastTarget = false;
            EventTriggerListener.Get(card.gameObject).onUp = ClkCard;
            mCards.Add(card);
        }
        mCanClk = true;
    }

    void ClkCard(GameObject obj)
    {
        if (!mCanClk)
            return;
        // A wrong click counts an error but leaves input open, so the child can try again on the
        // same question.
        if (obj.name == "card_" + TimeText(mHour, mMinute))
        {
            // Input is closed first so that a second click during the one-second wait cannot count
            // again.
            mCanClk = false;
            GlobalParam.AddQuesCorrect();
            mSound.PlayShort("monkeylearntime_sound", "猴子yes", 1f);
            StartCoroutine(TCorrect());
        }
        else
        {
            GlobalParam.AddQuesError();
            mSound.PlayShort("monkeylearntime_sound", "猴子no", 1f);
        }
    }

    IEnumerator TCorrect()
    {
        yield return new WaitForSeconds(1f);
        mQuestion++;
        if (mQuestion < mQuestionNum)
        {
            NextQuestion();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            MonkeyLearnTime_ControlGuanka.instance.BeginGuanka2();
        }
    }
}
