/*
 * Asks three questions about how many days a month has. Start builds the title and shuffles the
 * twelve months. NextQuestion takes the month at the current question index, rebuilds three answer
 * cards and plays the spoken question. ClkAnswer checks the clicked value against the calendar for
 * the current year. TCorrect moves on after a second or, after the third correct answer, adds a
 * star and shows the game-over panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 年历第二关：第一关认识了一年的 12 个月，这一关问某个月有多少天，
/// 从 28(29)、30、31 三个答案里点一个。答对 3 题结束游戏
/// </summary>
public class KnowCalendarCtrl_2 : MonoBehaviour
{
	const int mQuestionNum = 3;
	int mQuestion = 0;
	int mMonth = 1;
	bool mCanClk = false;
	Text mTitle;
	List<Image> mAnswers = new List<Image>();
	List<int> mMonths;

	void Start()
	{
		mTitle = UguiMaker.newText("mTitle", transform);
		mTitle.rectTransform.sizeDelta = new Vector2(800, 120);
		mTitle.transform.localPosition = new Vector3(0, 150, 0);
		mTitle.fontSize = 70;
		mTitle.alignment = TextAnchor.MiddleCenter;
		mTitle.color = new Color32(50, 50, 50, 255);
		mTitle.raycastTarget = false;
		// 每题一个不同的月份
		mMonths = Common.BreakRank(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
		NextQuestion();
	}

	void NextQuestion()
	{
		// The shuffled list is indexed by question number, so no month is asked twice and only the
		// first three are used.
		mMonth = mMonths[mQuestion];
		mTitle.text = mMonth + "月有多少天？";
		for (int i = 0; i < mAnswers.Count; i++)
			Destroy(mAnswers[i].gameObject);
		mAnswers.Clear();
		int year = DateTime.Now.Year;
		// The first answer follows the current year: 29 in a leap year, otherwise 28. The three
		// cards always keep this order.
		List<int> days = new List<int> { DateTime.IsLeapYear(year) ? 29 : 28, 30, 31 };
		for (int i = 0; i < days.Count; i++)
		{
			// The day count is carried in the name after the underscore and parsed back in
			// ClkAnswer.
			Image answer = UguiMaker.newImage("answer_" + days[i], transform, "public", "shadow");
			answer.rectTransform.sizeDelta = new Vector2(200, 150);
			answer.transform.localPosition = new Vector3(-300 + 300 * i, -120, 0);
			Text txt = UguiMaker.newText("txt", answer.transform);
			txt.text = days[i].ToString();
			txt.fontSize = 80;
			txt.rectTransform.sizeDelta = new Vector2(200, 150);
			txt.alignment = TextAnchor.MiddleCenter;
			txt.color = new Color32(50, 50, 50, 255);
			txt.raycastTarget = false;
			EventTriggerListener.Get(answer.gameObject).onUp = ClkAnswer;
			mAnswers.Add(answer);
		}
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound", "guanka2_" + mMonth);
		mCanClk = true;
	}

	void ClkAnswer(GameObject obj)
	{
		if (!mCanClk)
			return;
		int day = int.Parse(obj.name.Split('_')[1]);
		// February matches only the first card; months such as April match 30, and January matches
		// 31.
		if (day == DateTime.DaysInMonth(DateTime.Now.Year, mMonth))
		{
			mCanClk = false;
			GlobalParam.AddQuesCorrect();
			KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("按钮0", 1);
			obj.GetComponent<Image>().color = new Color32(255, 164, 0, 255);
			StartCoroutine(TCorrect());
		}
		else
		{
			GlobalParam.AddQuesError();
			KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("错误", 1);
			// A wrong card stays shrunk until the next question replaces the cards, marking it as
			// tried, and input stays open.
			obj.transform.localScale = Vector3.one * 0.9f;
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
			GameOverCtl.GetInstance().Show(2, KnowCalendarCtrl_2_ControlGuanka.instance.Reset);
		}
	}
}
