/*
 * A three-round date exercise: name yesterday's day and weekday, then tomorrow's, then the weekday
 * of a date a few days from today. Start fills a month calendar and schedules InitGame, which
 * builds each round's draggable tiles through TCreateDragItem and sets the spoken prompt. Update
 * drags tiles onto InputStation slots and copies a tile's text into the slot label. The OK button
 * runs TCheackOver, which acts only once the round's slots hold text: it scores the answer,
 * advances m_curGame, slides the next question in and calls InitGame again. After round three it
 * saves the score and moves on to the next game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Game5_18 : MonoBehaviour
{
	//	每局游戏结束时 记录分数
	GameStatistics mGameStatistics = new GameStatistics ();

	Text textSelect;
	/// <summary>
	/// Passed by ref to getMouseHitObj on press, then added to the mouse position on every drag
	/// frame.
	/// </summary>
	Vector3 offset = Vector3.zero;
	/// <summary>
	/// Tiles of the current round; TCreateDragItem destroys these before building the next set.
	/// </summary>
	List<DragItem> mCacheDragItem = new List<DragItem> ();
	/// <summary>
	/// Kept as a field because TCheackOver and InitTitleSound read the round-three date after
	/// InitGame picks it.
	/// </summary>
	System.DateTime dtQuestion3;
	/// <summary>
	/// Tile under the mouse at press time; the drag and release branches do nothing while it is
	/// null.
	/// </summary>
	DragItem mSelect;
	OKBtnCtl mOK;
	/// <summary>
	/// Cleared for as long as TCheackOver runs, so tiles cannot be dragged during a check or a
	/// slide.
	/// </summary>
	bool canUpdate = true;
	/// <summary>
	/// Round number 1 to 3; it becomes 4 once the last answer has been scored.
	/// </summary>
	int m_curGame;
	TitleSound titleSound;
	void Start ()
	{
		mGameStatistics.BeginRecordTime ();

		m_curGame = 1;
		//	题目
		Text text = transform.Find ("title/text").GetComponent<Text> ();
		// The weekday is passed as the DayOfWeek integer, where Sunday is 0.
		text.text = "今天是" + System.DateTime.Now.Month.ToString () + "月" + System.DateTime.Now.Day.ToString () + "日，星期"
		+ CommonTrain.WeekdayConvert_ToChines ((int)System.DateTime.Now.DayOfWeek);
	
		transform.Find ("question0").gameObject.SetActive (true);
		// InitGame later sizes the title background from this title text.
		Invoke ("InitGame", 0.01f);


		//	日历 初始化
		transform.Find ("rilibg/title").GetComponent<Text> ().text = CommonTrain.MonthConvert_ToChines (System.DateTime.Now.Month);

		List<Text> texts = new List<Text> ();
		System.DateTime datetime = new System.DateTime (System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
		// The day before the 1st, i.e. the last day of the previous month, so day2 is that month's
		// length.
		System.DateTime before = datetime.AddDays (-1);

		// Sunday is 0, so grid column 0 is Sunday and this is the column of the 1st.
		int firstWeek = (int)datetime.DayOfWeek;
		int day1 = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth (System.DateTime.Now.Year, System.DateTime.Now.Month);
		int day2 = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth (before.Year, before.Month);

		//　本月第1天
		int day1_index = 1;
		//　前1个月中的第几天
		int day2_index = day2 - firstWeek + 1;
		//　下个月中的第几天
		int day3_index = 0;

		// Turns true when the first row reaches the column of the 1st, and stays true.
		bool isOver = false;
		// The grid has 5 rows of 7, so only day numbers that fit in these 35 cells are written.
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 7; j++) {
				if (firstWeek == j) {
					isOver = true;
				}

				if (isOver && day1_index <= day1) {
					Text day = transform.Find ("rilibg/day/" + i + "-" + j).GetComponent<Text> ();
					day.text = day1_index.ToString ();
					texts.Add(day);
					day1_index++;
				} else {
					Text obj = transform.Find ("rilibg/day/" + i + "-" + j).GetComponent<Text> ();
					obj.color = new Color (0.5f, 0.5f, 0.5f, 1);

					// Grey cells before the 1st continue the previous month; grey cells after the
					// last day count 1, 2, 3… into the next month.
					if (day1_index == 1) {
						obj.text = day2_index.ToString ();
						day2_index++;
					} else {
						day3_index++;
						obj.text = day3_index.ToString ();
					}
				}
			}
		}

		mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 10), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
		mOK.Show ();
	}
	void Update ()
	{
		if (!canUpdate) {
			return;
		}
		if (Input.GetMouseButtonDown (0)) {		//	down
			CommonTrain.getMouseHitObj<DragItem> (out mSelect, ref offset);
			if (null != mSelect) {
				// A tile sitting in a slot is that slot's child (see the release branch), so
				// lifting it resets the slot label to "?".
				if (null != mSelect.transform.parent.Find ("text")) {
					mSelect.transform.parent.Find ("text").GetComponent<Text> ().text = "?";
				}
				ShowDragItem (mSelect, true);
				// Reparenting to the root takes the tile out of any slot so it draws above the
				// other UI.
				mSelect.transform.SetParent (transform);
				mSelect.transform.SetAsLastSibling ();		//	最后一个渲染
				SoundManager.Get ().PlayShort ("select0", 0.4f);
			}
		} else if (Input.GetMouseButton (0)) {			//	drag
			if (null != mSelect) {
				mSelect.transform.localPosition = CommonTrain.getMouseLocalPos (transform) + offset;
			}
		} else if (Input.GetMouseButtonUp (0)) {		//	up
			if (null != mSelect) {
				InputStation obj = null;
				CommonTrain.getMouseHitObj<InputStation> (out obj, ref offset);
				if (null != obj) {
					// A slot holds at most one tile: the tile already in it is moved back to the
					// panel with ResetPos(80) and made visible again.
					if (null != obj.transform.Find ("dragitem")) {
						DragItem old = obj.transform.Find ("dragitem").GetComponent<DragItem> ();
						old.transform.SetParent (transform);
						old.ResetPos (80);
						ShowDragItem (old);
					}

					// The slot label takes the tile's text, and the tile is then hidden inside the
					// slot; TCheackOver later reads these labels.
					Text station_text = obj.transform.Find ("text").GetComponent<Text> ();
					station_text.text = mSelect.transform.Find ("text").GetComponent<Text> ().text;

					mSelect.transform.SetParent (obj.transform);
					ShowDragItem (mSelect, false);
					SoundManager.Get ().PlayShort ("进去", 1);
				} else {
					// Dropped away from any slot, the tile returns with ResetPos(40).
					mSelect.transform.SetParent (transform);
					mSelect.transform.SetAsLastSibling ();		//	最后一个渲染
					mSelect.ResetPos (40);
				}
			}
		}
	}

	void InitGame ()
	{
		//	背景框自适应
		Text text = transform.Find ("title/text").GetComponent<Text> ();
		// Background width is the title text width plus 40 padding, at a fixed height of 102.
		transform.Find ("title/bg").GetComponent<RectTransform> ().sizeDelta = new Vector2 (text.rectTransform.sizeDelta.x + 40, 102);

		switch (m_curGame) {
		case 1:
			System.DateTime dtQuestion1 = System.DateTime.Now.AddDays (-1);
			transform.Find ("question0/month").GetComponent<Text> ().text = dtQuestion1.Month.ToString ();

			// Distractors come from 12 consecutive numbers starting 6 below the answer, clamped at
			// 1, with the answer removed, which leaves 11. Example: answer 3 gives begin 1 and
			// candidates 1-12 without 3.
			int begin1 = dtQuestion1.Day - 6;
			if (begin1 <= 0) {
				begin1 = 1;
			}
			List<int> date1 = new List<int> ();
			for (int i = begin1; i < begin1 + 12; i++) {
				if (i != dtQuestion1.Day) {
					date1.Add (i);
				}
			}

			date1 = CommonTrain.BreakRank (date1);
			// Entries are removed from the front until five remain, so five distractors plus the
			// answer make six number tiles.
			while (date1.Count != 5) {
				date1.RemoveAt (0);
			}

			List<string> texts1 = new List<string> ();
			texts1.Add (dtQuestion1.Day.ToString ());
			for (int i = 0; i < date1.Count; i++) {
				texts1.Add (date1 [i].ToString ());
			}
			texts1 = CommonTrain.BreakRank (texts1);

			//	添加星期
			texts1.Add ("一");
			texts1.Add ("二");
			texts1.Add ("三");
			texts1.Add ("四");
			texts1.Add ("五");
			texts1.Add ("六");
			texts1.Add ("日");

			// 13 tiles at 3 per row fill 5 rows.
			StartCoroutine (TCreateDragItem (texts1, 3));
			break;
	
		case 2:
			// Same construction as round one, built around tomorrow's date.
			System.DateTime dtQuestion2 = System.DateTime.Now.AddDays (1);
			transform.Find ("question1/month").GetComponent<Text> ().text = dtQuestion2.Month.ToString ();

			int begin2 = dtQuestion2.Day - 6;
			if (begin2 <= 0) {
				begin2 = 1;
			}
			List<int> date2 = new List<int> ();
			for (int i = begin2; i < begin2 + 12; i++) {
				if (i != dtQuestion2.Day) {
					date2.Add (i);
				}
			}

			date2 = CommonTrain.BreakRank (date2);
			while (date2.Count != 5) {
				date2.RemoveAt (0);
			}

			List<string> texts2 = new List<string> ();
			texts2.Add (dtQuestion2.Day.ToString ());
			for (int i = 0; i < date2.Count; i++) {
				texts2.Add (date2 [i].ToString ());
			}
			texts2 = CommonTrain.BreakRank (texts2);

			//	添加星期
			texts2.Add ("一");
			texts2.Add ("二");
			texts2.Add ("三");
			texts2.Add ("四");
			texts2.Add ("五");
			texts2.Add ("六");
			texts2.Add ("日");

			StartCoroutine (TCreateDragItem (texts2, 3));

			break;
		case 3:
			// Magnitude is (n % 6) + 2, from 2 to 7 days, with a random sign. Example: n = 9 gives
			// 3 + 2 = 5, and an even second draw keeps it at +5 days.
			int diff = (((Random.Range (0, 1000) % 6) + 2) * (Random.Range (0, 500) % 2 == 0 ? 1 : -1));
			dtQuestion3 = System.DateTime.Now.AddDays (diff);
			transform.Find ("question2/month").GetComponent<Text> ().text = dtQuestion3.Month.ToString ();
			transform.Find ("question2/day").GetComponent<Text> ().text = dtQuestion3.Day.ToString ();
			// Re-lays question2 horizontally after its month and day labels change.
			transform.Find ("question2").GetComponent<RtranLayout> ().SortRtran_Horizontal ();

			List<string> items = new List<string> ();
			// Round three asks only for the weekday, so it builds just the 7 weekday tiles.
			items.Add ("一");
			items.Add ("二");
			items.Add ("三");
			items.Add ("四");
			items.Add ("五");
			items.Add ("六");
			items.Add ("日");
			StartCoroutine (TCreateDragItem (items, 3));
			break;
		}

		InitTitleSound ();
	}

	/// <summary>
	/// Hides or shows both the tile's background image and its label together.
	/// </summary>
	private void ShowDragItem (DragItem item, bool show = true)
	{
		item.GetComponent<Image> ().enabled = show;
		item.transform.Find ("text").gameObject.SetActive (show);
	}

	public void InputFlush (int number)
	{
		// Writes into textSelect, swaps its parent's sprite, then runs the same completion check
		// as the OK button.
		textSelect.text = number.ToString ();
		textSelect.transform.parent.GetComponent<Image> ().sprite = ResAb.LoadSprite ("5-18_sprite", "jibg");

		//	检查是否做完，是否需要下一张
		StartCoroutine (TCheackOver ());
	}

	public void InputFlush (string msg)
	{
		textSelect.text = msg;
		textSelect.transform.parent.GetComponent<Image> ().sprite = ResAb.LoadSprite ("5-18_sprite", "jibg");

		//	检查是否做完，是否需要下一张
		StartCoroutine (TCheackOver ());
	}

	public bool ClkOK ()
	{
		// The return value is always true, whether or not the round was complete.
		StartCoroutine (TCheackOver ());
		return true;
	}

	IEnumerator TCreateDragItem (List<string> item_text, int row_num)
	{
		for (int i = 0; i < mCacheDragItem.Count; i++) {
			Destroy (mCacheDragItem [i].gameObject);
		}
		mCacheDragItem.Clear ();

		List<Image> imgs = new List<Image> ();
		List<Vector3> poss0 = new List<Vector3> ();
		List<Vector3> poss1 = new List<Vector3> ();

		int space = 220;
		// With row_num 3 and spacing 220, the columns sit at -220, 0 and 220, shifted right by a
		// quarter of gWidth plus 50.
		float beginx = (row_num - 1) * space * -0.5f + (CommonTrain.gWidth * 0.25f)+50;
		// Centres the rows vertically. Example: 13 tiles give floor(13/3 - 1) = 3, so beginy = 330
		// and the rows are at 330, 110, -110, -330, -550.
		float beginy = Mathf.FloorToInt (item_text.Count * 1f / row_num - 1) * space * 0.5f;
		for (int i = 0; i < item_text.Count; i++) {
			Vector3 pos = Vector3.zero;
			pos.x = space * (i % row_num) + beginx;
			pos.y = -space * (i / row_num) + beginy;
			poss0.Add (pos);
			// Each tile starts one full gWidth to the right of its slot position and slides in
			// from there.
			poss1.Add (pos + new Vector3 (CommonTrain.gWidth, 0, 0));
		}

		for (int i = 0; i < item_text.Count; i++) {
			int result;
			bool isNum = int.TryParse (item_text [i], out result);
			Image obj = UguiMaker.newImage ("dragitem", this.transform, "public_mathf_test_system", "yuanjiaobg0");
			obj.type = Image.Type.Sliced;
			obj.color=new Color32 (178, 145, 46, 255);
			obj.rectTransform.sizeDelta = new Vector2 (180, 180);

			Text obj_text = UguiMaker.newText ("text", obj.transform);
			obj_text.rectTransform.sizeDelta = new Vector2 (200, 200);
			obj_text.raycastTarget = false;
			obj_text.alignment = TextAnchor.MiddleCenter;
			obj_text.text = item_text [i];
			obj_text.color = Color.white;
			obj_text.fontSize = 110;
			// The collider is given the tile's 180×180 size.
			obj.gameObject.AddComponent<BoxCollider> ().size = (Vector3)obj.rectTransform.sizeDelta;
			imgs.Add (obj);
		}


		// 50 steps of 0.02, one per frame; the sine curve eases the slide so it slows near the
		// end.
		for (float factor = 0f; factor < 1f; factor += 0.02f) {
			for (int i = 0; i < imgs.Count; i++) {
				imgs [i].transform.localPosition = Vector3.Lerp (
					poss1 [i],
					poss0 [i],
					Mathf.Sin (Mathf.PI * 0.5f * factor));
			}

			yield return 1;
		}
		// Tiles snap exactly to their slots and get DragItem only after the slide, so they cannot
		// be grabbed by getMouseHitObj while moving.
		for (int i = 0; i < imgs.Count; i++) {
			imgs [i].transform.localPosition = poss0 [i];
			mCacheDragItem.Add (imgs [i].gameObject.AddComponent<DragItem> ());
		}
	}

	IEnumerator TCheackOver ()
	{
		canUpdate = false;
		switch (m_curGame) {
		case 1:
			Text text_day = transform.Find ("question0/day/text").GetComponent<Text> ();
			Text text_weekday = transform.Find ("question0/weekday/text").GetComponent<Text> ();
			// An incomplete round just breaks out of the switch, and canUpdate is set again at the
			// end.
			if (!string.IsNullOrEmpty (text_day.text) && !string.IsNullOrEmpty (text_weekday.text)) {
				// Turning off raycasts on the answered slots stops further drops onto them.
				text_day.transform.parent.GetComponent<Image> ().raycastTarget = false;
				text_weekday.transform.parent.GetComponent<Image> ().raycastTarget = false;
				m_curGame = 2;

				System.DateTime dtAnswer = System.DateTime.Now.AddDays (-1);
				Debug.LogError (dtAnswer.Day + " " + CommonTrain.WeekdayConvert_ToChines ((int)dtAnswer.DayOfWeek));
				// Day and weekday must both match; a single wrong part counts as one error for the
				// round.
				if (text_day.text.Equals (dtAnswer.Day.ToString ()) && text_weekday.text.Equals (CommonTrain.WeekdayConvert_ToChines ((int)dtAnswer.DayOfWeek))) {
					mGameStatistics.AddCorrect ();
				} else {
					mGameStatistics.AddError ();
				}


				yield return new WaitForSeconds (1);
				//	左移
				transform.Find ("question0").DOLocalMoveX (-CommonTrain.gWidth, 1.0f);
				transform.Find ("question1").DOLocalMoveX (-442f, 1.0f);
				transform.Find ("question1").gameObject.SetActive (true);
				// m_curGame is already advanced, so InitGame builds the next round's tiles,
				// replacing the current ones.
				InitGame ();

				mOK.Show ();
			}
			break;
		case 2:
			Text text_day1 = transform.Find ("question1/day/text").GetComponent<Text> ();
			Text text_weekday1 = transform.Find ("question1/weekday/text").GetComponent<Text> ();
			if (!string.IsNullOrEmpty (text_day1.text) && !string.IsNullOrEmpty (text_weekday1.text)) {
				text_day1.transform.parent.GetComponent<Image> ().raycastTarget = false;
				text_weekday1.transform.parent.GetComponent<Image> ().raycastTarget = false;
				m_curGame = 3;

				System.DateTime dtAnswer = System.DateTime.Now.AddDays (1);
				Debug.LogError (dtAnswer.Day + " " + CommonTrain.WeekdayConvert_ToChines ((int)dtAnswer.DayOfWeek));
				if (text_day1.text.Equals (dtAnswer.Day.ToString ()) && text_weekday1.text.Equals (CommonTrain.WeekdayConvert_ToChines ((int)dtAnswer.DayOfWeek))) {
					mGameStatistics.AddCorrect ();
				} else {
					mGameStatistics.AddError ();
				}


				yield return new WaitForSeconds (1);
				transform.Find ("question1").DOLocalMoveX (-CommonTrain.gWidth, 1.0f);
				transform.Find ("question2").DOLocalMoveX (-442f, 1.0f);
				transform.Find ("question2").gameObject.SetActive (true);
				InitGame ();
				mOK.Show ();
			}
			break;
		case 3:
			Text text_weekday2 = transform.Find ("question2/weekday/text").GetComponent<Text> ();
			if (!string.IsNullOrEmpty (text_weekday2.text)) {
				m_curGame = 4;
				text_weekday2.transform.parent.GetComponent<Image> ().raycastTarget = false;

				Debug.LogError (dtQuestion3.Day + " " + CommonTrain.WeekdayConvert_ToChines ((int)dtQuestion3.DayOfWeek));
				// Only the weekday is compared, against the date chosen in InitGame.
				if (text_weekday2.text.Equals (CommonTrain.WeekdayConvert_ToChines ((int)dtQuestion3.DayOfWeek))) {
					mGameStatistics.AddCorrect ();
				} else {
					mGameStatistics.AddError ();
				}

				//记录 分数
				mGameStatistics.StopRecordTime ();
				mGameStatistics.SaveScore ();

				yield return new WaitForSeconds (1);

				//结束
				ChildSceneCtl.Get ().PlayNextGame (mGameStatistics);
			}
			break;
		}

		// Also reached when the round was incomplete, which re-enables dragging right away.
		canUpdate = true;
	}

	#region 音频播放
	void InitTitleSound ()
	{
		// The TitleSound lookup is made once and cached, so it exists only after InitGame has run.
		if (null == titleSound) {
			titleSound = transform.Find ("title").GetComponent<TitleSound> ();
		}

		switch (m_curGame) {
		case 1:
			// The clip list mixes "delay:" pauses with "date:" clips; the month, day and weekday
			// clips are looked up by month number, day number and the DayOfWeek integer.
			titleSound.SetClipName (new List<string> () { "delay:1", "date:今天是", "date:" + GlobalDefine.month2chinese [System.DateTime.Now.Month],
				"date:" + GlobalDefine.day2chinese [System.DateTime.Now.Day], "date:" + GlobalDefine.week2chinese [(int)System.DateTime.Now.DayOfWeek], "date:昨天是", "date:" + GlobalDefine.month2chinese [System.DateTime.Now.AddDays (-1).Month],
				"date:几日", "date:星期几"});
			titleSound.PlaySound ();
			break;
		case 2:
			titleSound.SetClipName (new List<string> () { "date:今天是", "date:" + GlobalDefine.month2chinese [System.DateTime.Now.Month],
				"date:" + GlobalDefine.day2chinese [System.DateTime.Now.Day], "date:" + GlobalDefine.week2chinese [(int)System.DateTime.Now.DayOfWeek], "date:明天是", "date:" + GlobalDefine.month2chinese [System.DateTime.Now.AddDays (1).Month],
				"date:几日", "date:星期几"});
			titleSound.PlaySound ();
			break;
		case 3:
			titleSound.SetClipName (new List<string> () { "date:今天是", "date:" + GlobalDefine.month2chinese [System.DateTime.Now.Month],
				"date:" + GlobalDefine.day2chinese [System.DateTime.Now.Day], "date:" + GlobalDefine.week2chinese [(int)System.DateTime.Now.DayOfWeek], "date:" + GlobalDefine.month2chinese [dtQuestion3.Month],
				"date:" + GlobalDefine.day2chinese [dtQuestion3.Day], "delay:0.5", "date:是星期几" });
			titleSound.PlaySound ();
			break;
		}
	}

	public void ReplayTipSound (GameObject button)
	{
		Global.Get ().PlayBtnClickAnimation (button.transform);
		// Replays whatever clip list the current round set in InitTitleSound.
		titleSound.PlaySound ();
	}
	#endregion
}
