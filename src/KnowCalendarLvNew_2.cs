/*
 * Builds a calendar of all twelve months of the current year and then runs a timed, voiced
 * walkthrough over it. Start creates each month as a grid of day cells inside a four-column
 * layout. It stores each month's transform in mYue and its day backgrounds in mAllDaysBg, then
 * starts TGuide, which reads both collections. TGuide pulses each month in turn, then lights the
 * day backgrounds, the 30th, the 31st and February's last day, and finally pulses the next button
 * without end. Releasing that button stops the walkthrough and, after 0.5 seconds, adds a star and
 * begins the next level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class KnowCalendarLvNew_2 : MonoBehaviour
{
	private GridLayoutGroup mLayout;
	private Image mNext;
	private List<Transform> mYue = new List<Transform>();
	/// <summary>
	/// Keyed by month number 1 to 12; each list holds that month's day backgrounds in day order, so
	/// index 29 is the 30th and index 30 is the 31st.
	/// </summary>
	private Dictionary<int,List<Image>> mAllDaysBg = new Dictionary<int, List<Image>>();
	void Start ()
	{
		mLayout = UguiMaker.newGameObject("mLayout",transform).AddComponent<GridLayoutGroup>();
		mLayout.cellSize = new Vector2(692, 721);
		mLayout.spacing = new Vector2(-436.36f, -479.6f);
		mLayout.childAlignment = TextAnchor.MiddleCenter;
		mLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		mLayout.constraintCount = 4;
		mLayout.transform.localPosition = new Vector3(0,-28,0);

		// ys is used for x positions, indexed by DayOfWeek so Sunday (0) is leftmost; xs is used
		// for y positions, indexed by week row from the top (row 0 at 109).
		float[] ys = {-263,-173,-86,2.60f,88.10f,176.64f,260.20f};
		float[] xs = {109,35,-41,-112,-186,-260};

		for (int mon = 1; mon <= 12; mon++) 
		{
			GameObject oyue = UguiMaker.newGameObject(mon.ToString(),mLayout.transform);
			Image bg = UguiMaker.newImage("bg",oyue.transform,"knowcalendar_sprite","kc_monthbg",true);
			Image title = UguiMaker.newImage("title",oyue.transform,"knowcalendar_sprite","yue"+mon+ApkInfo.GetTipsLastName(),true);
			title.transform.localPosition = new Vector3(-12,269);

			int mDays = DateTime.DaysInMonth(DateTime.Now.Year,mon);
			// Current week row of the month grid; it advances after every Saturday, so the next
			// day starts a new row.
			int height = 0;

			List<Image> mDaysBg = new List<Image>();
			Debug.LogError(mon + "month, " + mDays + "day");

			for (int day = 1; day < mDays+1; day++) 
			{
				Image dayimg = UguiMaker.newImage("bg"+day,oyue.transform,"public","shadow");
				dayimg.rectTransform.sizeDelta = new Vector2(80,75);
				// Alpha 0 keeps every day background invisible until TGuide recolours it.
				dayimg.color = new Color32(255,164,0,0);
				mDaysBg.Add(dayimg);

				Text txt = UguiMaker.newText(day.ToString(),dayimg.transform);
				txt.text = day.ToString();
				txt.raycastTarget = false;
				txt.fontSize = 65;
				txt.rectTransform.sizeDelta =new Vector2(85,100);
				txt.color = new Color32(50,50,50,255);
				txt.alignment = TextAnchor.MiddleCenter;

				DateTime dt = new DateTime(DateTime.Now.Year,mon,day);
				int week = (int)dt.DayOfWeek;
				dayimg.transform.localPosition = new Vector3(ys[week],xs[height]);
				if(week == 6)
				{
					height++;
				}

				if(day == 1)
				{
					// Fills the first row's empty columns with grey days of the previous month: if
					// the 1st falls on a Wednesday (3), the three days before it go under Tuesday,
					// Monday and Sunday.
					for (int w = 0; w < week; w++) 
					{
						int index = (w+1)*-1;
						DateTime dt2 = dt.AddDays(index);

						Text txt2 = UguiMaker.newText("-"+dt2.Day,oyue.transform);
						txt2.text = dt2.Day.ToString();
						txt2.raycastTarget = false;
						txt2.fontSize = 65;
						txt2.rectTransform.sizeDelta =new Vector2(85,100);
						txt2.color = new Color32(180,180,180,255);
						txt2.alignment = TextAnchor.MiddleCenter;

						int week2 = (int)dt2.DayOfWeek;
						txt2.transform.localPosition = new Vector3(ys[week2],xs[0]);
					}
				}

				if(mDays == day)
				{
					// Pads with grey days of the next month to finish the last row. If fewer than
					// six rows are used, one more row of seven is added. For example, if the month
					// ends on a Thursday in row 4, then 2 + 7 = 9 days follow, filling Friday,
					// Saturday and all of row 5.
					int other = 6 - week;
					if(height<5 || (height == 5 && week == 6))
					{
						other += 7;
					}
					for (int w = 0; w < other; w++) 
					{
						int index = (w+1);
						DateTime dt2 = dt.AddDays(index);

						Text txt2 = UguiMaker.newText("+"+dt2.Day,oyue.transform);
						txt2.text = dt2.Day.ToString();
						txt2.raycastTarget = false;
						txt2.fontSize = 65;
						txt2.rectTransform.sizeDelta =new Vector2(85,100);
						txt2.color = new Color32(180,180,180,255);
						txt2.alignment = TextAnchor.MiddleCenter;

						int week2 = (int)dt2.DayOfWeek;
						txt2.transform.localPosition = new Vector3(ys[week2],xs[height]);

						if(week2 == 6)
						{
							height++;
						}
					}
				}

			}

			// Shrinks each month to a third of its layout cell.
			oyue.transform.localScale = 0.33f * Vector3.one;
			mYue.Add(oyue.transform);
			mAllDaysBg.Add(mon,mDaysBg);
		}

		mNext = UguiMaker.newImage("mNext",transform,"public","button_next");
		mNext.transform.localPosition = new Vector3(Common.gWidth*0.5f-65, Common.gHeight*-0.5f+60,0);
		EventTriggerListener.Get(mNext.gameObject).onDown = ClkDown;
		EventTriggerListener.Get(mNext.gameObject).onUp = ClkUp;

		StartCoroutine(TGuide());
	}

	private void ClkDown(GameObject obj)
	{
		mNext.transform.localScale = Vector3.one*0.8f;
	}


	private void ClkUp(GameObject obj)
	{
		// Stopping the coroutines first ends the button's endless pulse loop, which would
		// otherwise overwrite the scale set below.
		StopAllCoroutines();
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.StopTip();

		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("按钮0",1);
		mNext.transform.localScale = Vector3.one*1;
		Invoke("NextGuanka",0.5f);
		// Blocks further presses during the 0.5 second wait before NextGuanka.
		mNext.raycastTarget = false;
	}

	private void NextGuanka()
	{

		TopTitleCtl.instance.AddStar();
		KnowCalendarCtrl_2_ControlGuanka.instance.BeginGuanka2();
	}

	IEnumerator TGuide()
	{
		yield return new WaitForSeconds(0.5f);
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound","guanka1_0_一年有12个月");
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < mYue.Count; i++) 
		{
			Vector3 tempV = mYue[i].localScale;

			KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("gameover_star",0.2f);
			// Runs for about 0.2 seconds. The scale dips by up to 0.1 at j = 0.5, so a month at
			// 0.33 shrinks to 0.23 and then grows back.
			for (float j = 0; j < 1; j += Time.deltaTime*5) 
			{
				mYue[i].localScale =tempV - 0.1f  * Vector3.one*Mathf.Sin(Mathf.PI*j);
				yield return new WaitForEndOfFrame();
			}

			// j seldom lands exactly on 1, so the original scale is restored explicitly.
			mYue[i].localScale =tempV;
			yield return new WaitForSeconds(0.05f);
		}

		Color32 tempColor = new Color32(255,164,0,0);
		Color32 final = new Color32(255,164,0,255);

		yield return new WaitForSeconds(0.5f);
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound","guanka1_1_1年365天");
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("gameover_star",0.2f);
		for (int i = 1; i <= 12; i++) 
		{
			for (int j = 0; j < mAllDaysBg[i].Count; j++) 
			{
				mAllDaysBg[i][j].color = final;
			}
		}

		yield return new WaitForSeconds(4.5f);
		for (int i = 1; i <= 12; i++) 
		{
			for (int j = 0; j < mAllDaysBg[i].Count; j++) 
			{
				mAllDaysBg[i][j].color = tempColor;
			}
		}

		yield return new WaitForSeconds(0.5f);
		final = new Color32(0,255,97,128);
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound","guanka1_2_每个月天数不一样多30天");
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("gameover_star",0.2f);
		for (int i = 1; i <= 12; i++) 
		{
			// Only 30-day months have 30 entries; their last cell is index 29.
			if(mAllDaysBg[i].Count == 30)
			{
				mAllDaysBg[i][29].color = final;
				mAllDaysBg[i][29].rectTransform.sizeDelta =new Vector2(130,120);
				mAllDaysBg[i][29].transform.localScale = 1.5f * Vector2.one;

			}
		}

		yield return new WaitForSeconds(4.6f);

		yield return new WaitForSeconds(0.5f);
		final = new Color32(255,0,248,128);
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound","guanka1_2_每个月天数不一样多31天");
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("gameover_star",0.2f);
		for (int i = 1; i <= 12; i++) 
		{
			if(mAllDaysBg[i].Count == 31)
			{
				mAllDaysBg[i][30].color = final;
				mAllDaysBg[i][30].rectTransform.sizeDelta =new Vector2(130,120);
				mAllDaysBg[i][30].transform.localScale = 1.5f * Vector2.one;

			}
		}

		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(0.5f);
		final = new Color32(255,227,0,128);
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayTip("knowcalendar_sound","guanka1_3_2月最特殊");
		KnowCalendarCtrl_2_ControlGuanka.instance.mSound.PlayShort("gameover_star",0.2f);
		// February's last cell is picked by count, so it is the 28th or 29th depending on the
		// current year.
		mAllDaysBg[2][mAllDaysBg[2].Count-1].color = final;
		mAllDaysBg[2][mAllDaysBg[2].Count-1].rectTransform.sizeDelta =new Vector2(130,120);
		mAllDaysBg[2][mAllDaysBg[2].Count-1].transform.localScale = 1.5f * Vector3.one;

		yield return new WaitForSeconds(7f);
		//提示按钮
		for (float i = 0; true; i+=Time.deltaTime*3) 
		{
			// Endless pulse between scale 1 and 0.85, repeating about every 1.05 seconds (pi / 3);
			// only StopAllCoroutines in ClkUp ends it.
			mNext.transform.localScale = Vector3.one*(1-Mathf.Abs(Mathf.Sin(i))*0.15f);
			yield return new WaitForEndOfFrame();
		}
	}
}
