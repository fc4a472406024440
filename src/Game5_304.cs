/*
 * Runs a two-page number-bond exercise in which each page has an "up" pair and two "down" triples
 * of editable texts. Clicking a text stores it in mText, opens the InputPlane and hides OK.
 * InputFlush fills and colours that text, and InputHide brings OK back. On the first press TClkOK
 * slides title0 out and title1 in and scores page one with Check0. On the second press it scores
 * page two with Check1 and leaves. Texts still showing "?" pulse orange in Update.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game5_304 : MonoBehaviour
{
	private OKBtnCtl mOK;

	private InputPlane mInput;

	private Text mText;

	private int m_playindex = 0;

	private bool m_clickok;

	private float p;

	private GameStatistics mGameStatistics = new GameStatistics();

	private List<Text> mTextFx = new List<Text>();



	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);

		transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);

		foreach (Text text in transform.Find("title0/timu").GetComponentsInChildren<Text>())
		{
			EventTriggerListener.Get(text.gameObject).onClick = ClkText;
		}
		foreach (Text text in transform.Find("title1/timu").GetComponentsInChildren<Text>())
		{
			EventTriggerListener.Get(text.gameObject).onClick = ClkText;
		}


		Text[] texts = transform.GetComponentsInChildren<Text>();
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i].text.Equals("?"))
				mTextFx.Add(texts[i]);
		}
	}

	void Update()
	{
		p += Time.deltaTime * 6;
		float d = Mathf.Sin(p);
		// The colour is orange with alpha sin(p)*0.5+0.5, pulsing about once every 1.05 seconds.
		// Once a text no longer reads "?", the opaque orange set by InputFlush stays.
		Color col = new Color(255f/255,104f/255,0, d * 0.5f + 0.5f);
		for (int i = 0; i < mTextFx.Count; i++)
		{
			if (mTextFx[i].text.Equals("?"))
				mTextFx[i].color = col;
		}
	}

	public bool ClkOK()
	{
		StartCoroutine(TClkOK());
		return true;
	}
	public void InputFlush(int number)
	{
		// mText stays null until a text has been clicked.
		if (null!=mText)
		{
			mText.text = number.ToString();
			mText.color = new Color(255f/255,104f/255,0,1);
		}
		mInput.Hide();
	}

	public void InputHide()
	{
		mOK.Show();
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkText(GameObject obj)
	{
		if (m_clickok)
			return;
		mText = obj.GetComponent<Text>();

		mInput.Show();
		mOK.Hide();
	}

	/// <summary>
	/// Any field that does not parse fails the page. The page passes when the up pair sums to 10,
	/// each down triple has a pair in slots 0 and 1 summing to 10 with 10 in slot 2, and a 2 or a 4
	/// appears in all three pairs. Example: up 2,8 with down 2,8,10 and 8,2,10 passes through the
	/// 2, and up 4,6 with down 6,4,10 twice passes through the 4.
	/// </summary>
	public bool Check0()
	{
		int r0 ;
		if (!int.TryParse(transform.Find("title0/timu/up/0").GetComponent<Text>().text, out r0))
		{
			return false;
		}
		int r1 ;
		if (!int.TryParse(transform.Find("title0/timu/up/1").GetComponent<Text>().text, out r1))
		{
			return false;
		}

		int r2 ;
		if (!int.TryParse(transform.Find("title0/timu/down/0/0").GetComponent<Text>().text, out r2))
		{
			return false;
		}
		int r3 ;
		if (!int.TryParse(transform.Find("title0/timu/down/0/1").GetComponent<Text>().text, out r3))
		{
			return false;
		}
		int r4 ;
		if (!int.TryParse(transform.Find("title0/timu/down/0/2").GetComponent<Text>().text, out r4))
		{
			return false;
		}
		
		int r5 ;
		if (!int.TryParse(transform.Find("title0/timu/down/1/0").GetComponent<Text>().text, out r5))
		{
			return false;
		}
		int r6 ;
		if (!int.TryParse(transform.Find("title0/timu/down/1/1").GetComponent<Text>().text, out r6))
		{
			return false;
		}
		int r7 ;
		if (!int.TryParse(transform.Find("title0/timu/down/1/2").GetComponent<Text>().text, out r7))
		{
			return false;
		}

		if (r0 + r1 != 10)
		{
			return false;
		}
		if (r2 + r3 != 10 || r4!=10)
		{
			return false;
		}
		if (r5 + r6 != 10 || r7!=10)
		{
			return false;
		}

		List<int> ls_1=new List<int>(){r0,r1};
		List<int> ls_2=new List<int>(){r2,r3};
		List<int> ls_3=new List<int>(){r5,r6};
		foreach (int item in new int[]{2,4})
		{
			if (ls_1.Contains(item)&&ls_2.Contains(item)&&ls_3.Contains(item))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same rule as Check0 but for title1, where each down triple holds 10 in slot 0 and
	/// the pair in slots 1 and 2, and the shared value must be 6, 5 or 3. Example: up 3,7 with down
	/// 10,7,3 and 10,3,7 passes through the 3.
	/// </summary>
	public bool Check1()
	{
		int r0;
		if (!int.TryParse(transform.Find("title1/timu/up/0").GetComponent<Text>().text, out r0))
		{
			return false;
		}
		int r1 ;
		if (!int.TryParse(transform.Find("title1/timu/up/1").GetComponent<Text>().text, out r1))
		{
			return false;
		}

		int r2 ;
		if (!int.TryParse(transform.Find("title1/timu/down/0/0").GetComponent<Text>().text, out r2))
		{
			return false;
		}
		int r3 ;
		if (!int.TryParse(transform.Find("title1/timu/down/0/1").GetComponent<Text>().text, out r3))
		{
			return false;
		}
		int r4 ;
		if (!int.TryParse(transform.Find("title1/timu/down/0/2").GetComponent<Text>().text, out r4))
		{
			return false;
		}

		int r5 ;
		if (!int.TryParse(transform.Find("title1/timu/down/1/0").GetComponent<Text>().text, out r5))
		{
			return false;
		}
		int r6 ;
		if (!int.TryParse(transform.Find("title1/timu/down/1/1").GetComponent<Text>().text, out r6))
		{
			return false;
		}
		int r7 ;
		if (!int.TryParse(transform.Find("title1/timu/down/1/2").GetComponent<Text>().text, out r7))
		{
			return false;
		}

		if (r0 + r1 != 10)
		{
			return false;
		}
		if (r3 + r4 != 10 || r2!=10)
		{
			return false;
		}
		if (r6 + r7 != 10 || r5!=10)
		{
			return false;
		}

		List<int> ls_1=new List<int>(){r0,r1};
		List<int> ls_2=new List<int>(){r4,r3};
		List<int> ls_3=new List<int>(){r7,r6};
		foreach (int item in new int[]{6,5,3})
		{
			if (ls_1.Contains(item)&&ls_2.Contains(item)&&ls_3.Contains(item))
				return true;
		}
		return false;
	}

	IEnumerator TClkOK()
	{
		m_clickok=true;
		SoundManager.Get().StopTip();
		switch (m_playindex)
		{
			case 0:
				// Both pages tween over one second, and the wait below lets the move finish before
				// title1's sound plays and clicks are unlocked.
				transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1);
				transform.Find("title1").DOLocalMoveX(0, 1);
				yield return new WaitForSeconds(1);
				transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
				m_clickok=false;
				m_playindex=1;
				// title0 is only moved off screen, so Check0 can still find and read its fields
				// after the slide.
				mGameStatistics.Add(Check0());
				mOK.Show();
				break;
			case 1:
				mGameStatistics.Add(Check1());
				// m_clickok stays true here, so no further edits are accepted while the next game
				// loads.
				Invoke("NextGame", 1);
				break;
		}
	}
}
