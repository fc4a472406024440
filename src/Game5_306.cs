/*
 * Runs a two-stage fill-in exercise over the question objects root/a0 to root/a3, shown two at a
 * time. ClkText hides OK and opens the InputPlane, InputFlush writes the number, and InputHide
 * shows OK again. A question is right when its child Text's content equals that Text object's
 * name. TClkOK scores the first pair, slides it out and the second pair in, then on the next press
 * scores the second pair and leaves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Game5_306 : MonoBehaviour
{
	private OKBtnCtl mOK;

	private InputPlane mInput;

	private Text mText;

	private int m_guanka ;

	private bool m_clickok;

	private GameStatistics mGameStatistics = new GameStatistics();

	private List<GameObject> mQuestion = new List<GameObject>();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);

		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

		// Only the count of the returned list is used here, to decide how many root/a children to
		// collect, and later code reads entries 0 to 3.
		List<int> lss=CommonTrain.GetMutexValue(0, 5, 4);
		for (int i = 0; i < lss.Count; i++)
		{
			mQuestion.Add(transform.Find("root/a"+i).gameObject);
		}

		mQuestion[0].gameObject.SetActive(true);
		mQuestion[1].gameObject.SetActive(true);
		mQuestion[0].transform.localPosition=new Vector3(-500,-50,0);
		mQuestion[1].transform.localPosition=new Vector3(500,-50,0);


	}

	public bool ClkOK()
	{
		StartCoroutine(TClkOK());
		return true;
	}
	public void InputFlush(int number)
	{
		// After TClkOK has locked the game, a late number is dropped and the method returns before
		// Hide is called.
		if (m_clickok)
			return;
		if (null!=mText)
		{
			mText.text = number.ToString();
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

	public void ClkText(Text text)
	{
		if (m_clickok)
			return;
		mText = text;
		mOK.Hide();

		mInput.Show();
	}
	IEnumerator TClkOK()
	{
		m_clickok = true;
		switch (m_guanka)
		{
			case 0:
				for (int i = 0; i < 2; i++)
				{
					Text tex = mQuestion[i].GetComponentInChildren<Text>();
					mGameStatistics.Add(tex.text.Equals(tex.gameObject.name));
				}

				{
					List<Vector3> poss0 = new List<Vector3>()
				{
					mQuestion[0].transform.localPosition,
					mQuestion[1].transform.localPosition,
					new Vector3(2732, -50, 0),
					new Vector3(2732, -50, 0),

				};
					List<Vector3> poss1 = new List<Vector3>()
				{
					new Vector3(-CommonTrain.gWidth, -50, 0),
					new Vector3(-CommonTrain.gWidth, -50, 0),
					new Vector3(-500, -50, 0),
					new Vector3(500, -50, 0),
				};
					mQuestion[2].gameObject.SetActive(true);
					mQuestion[3].gameObject.SetActive(true);
					// Advancing by Time.deltaTime makes the slide last about one second at any
					// frame rate. The loop stops before i reaches 1, so entries 2 and 3 are set to
					// their end points afterwards.
					for (float i = 0; i < 1; i += Time.deltaTime)
					{
						for (int j = 0; j < 4; j++)
						{
							mQuestion[j].transform.localPosition = Vector3.Lerp(poss0[j], poss1[j], i);
						}
						yield return 1;
					}
					mQuestion[2].transform.localPosition = poss1[2];
					mQuestion[3].transform.localPosition = poss1[3];
				}
				m_guanka = 1;
				m_clickok = false;
				mOK.Show();
				break;
			case 1:
				for (int i = 2; i < 4; i++)
				{
					Text tex = mQuestion[i].GetComponentInChildren<Text>();
					mGameStatistics.Add(tex.text.Equals(tex.gameObject.name));
				}
				Invoke("NextGame", 1);
				break;
			default:
				break;
		}
	}
}
