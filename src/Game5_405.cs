/*
 * Runs a two-round exercise. Round 0 keeps a 1 to 20 number pad open and scores whether title0's
 * input reads "11". Round 1 slides title1 in and lets the player toggle the images in groups "0"
 * and "1" between white and a color; it scores six colored in group 0 and three in group 1.
 * TStartGuanka sets up a round, and TClkOK scores the round in m_guanka and then starts the next
 * round or NextGame. m_clickok blocks color taps while a check runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Game5_405 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private InputPlane mInput;
	private Text mText;
	int m_guanka;
	private bool m_clickok;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mInput = InputPlane.Create(transform
		                           , 1,20
		                           , InputFlush
		                           , InputHide
		                           , SideEnum.down);
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottomRight + new Vector2(-110f, 410f)
		                      , CommonTrain.gBottomRight + new Vector2(-110f, -180f)
		                      , ClkOK);
		mOK.Show();
		StartCoroutine (TStartGuanka (0));
	}
	
	public bool ClkOK()
	{
		StartCoroutine (TClkOK ());
		return true;
	}
	public void InputFlush(int number)
	{
		transform.Find("title0/input/Text").GetComponent<Text>().text = number.ToString();
	}
	public void InputHide()
	{
	}
	private void NextGame()
	{
		this.mGameStatistics.StopRecordTime();
		this.mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(this.mGameStatistics);
	}
	private void ClkText(GameObject obj)
	{
		mText = obj.GetComponent<Text>();
		mInput.Show();
		mOK.Hide();
	}
	private void ClkColor(GameObject obj)
	{
		if (m_clickok)
		{
			return;
		}
		Image img = obj.GetComponent<Image>();
		// White has green 1, so green above 0.98 means the image is uncolored; group "0" turns
		// blue, other groups turn orange, and another tap turns it back to white.
		if (img.color.g > 0.98f)
		{
			if (obj.transform.parent.name.Equals("0"))
			{
				img.color = new Color32(0,186,255,255);
			}
			else
			{
				img.color = new Color32(255,195,0,255);
			}
		}
		else
		{
			img.color = Color.white;
		}
		SoundManager.Get().PlayShort("inputnumclick", 1f);
	}
	IEnumerator TStartGuanka(int guanka)
	{
		m_guanka = guanka;
		switch (guanka)
		{
		case 0:
		{
			mInput.Show();
			mInput.canHide = false;
			transform.Find ("title0").GetComponent<TitleSound> ().InvokePlaySound (1f);
			break;
		}
		case 1:
		{
			Transform one = transform.Find ("title1");
			one.DOLocalMoveX(0f, 1f);
			yield return new WaitForSeconds(1f);
			one.GetComponent<TitleSound>().InvokePlaySound(1f);
			
			{
				Image[] imgs = one.Find("0").GetComponentsInChildren<Image>();
				foreach (Image img in imgs)
				{
					EventTriggerListener listen = EventTriggerListener.Get(img.gameObject);
					// Color taps are only wired up here, in round 1, so images do nothing during
					// round 0.
					listen.onClick = ClkColor;
				}
				imgs = one.Find("1").GetComponentsInChildren<Image>();
				foreach (Image img in imgs)
				{
					EventTriggerListener listen = EventTriggerListener.Get(img.gameObject);
					listen.onClick = ClkColor;
				}
			}
			m_clickok = false;
			yield return new WaitForSeconds(1f);
			mOK.SetPosShow(CommonTrain.gBottomRight + new Vector2(-110f, 10f));
			mOK.Show ();
			break;
		}
		default:
		{
			break;
		}
		}
		m_clickok = false;
	}
	IEnumerator TClkOK()
	{
		m_clickok = true;
		switch (m_guanka)
		{
		case 0:
		{
			mGameStatistics.Add(transform.Find("title0/input/Text").GetComponent<Text>().text.Equals("11"));
			
			mInput.canHide = true;
			mInput.Hide();
			// The 1 s pause comes after the pad is closed and before title0 slides one screen
			// width to the left.
			yield return new WaitForSeconds(1f);
			
			transform.Find("title" + 0).DOLocalMoveX(-CommonTrain.gWidth,1f);
			StartCoroutine(TStartGuanka(1));
			break;
		}
		case 1://check answer
		{
			int count0 = 0;
			int count1 = 0;
			foreach (Image img in transform.Find("title1").Find ("0").GetComponentsInChildren<Image>())
			{
				// Blue has green 186/255, about 0.73, and orange has 195/255, about 0.76, so any
				// colored image counts.
				if (img.color.g < 0.98f)
				{
					count0++;
				}
			}
			foreach (Image img in transform.Find("title1").Find ("1").GetComponentsInChildren<Image>())
			{
				if (img.color.g < 0.98f)
				{
					count1++;
				}
			}
			mGameStatistics.Add(count0 == 6);
			mGameStatistics.Add(count1 == 3);
			Invoke("NextGame",1f);
			break;
		}
			
		}
		yield break;
	}
	
}
