/*
 * Runs a two-round number-fill puzzle. Every Text not directly under a TitleSound object becomes
 * tappable, and a tap opens a 1 to 10 number pad whose choice is written into that cell. OK checks
 * the eight cells of the current round's grid and records one result per round. m_guanka holds the
 * round and picks both the grid TClkOK reads and the rules it applies. After round 0 its grid
 * slides away and round 1 slides in; after round 1 the next game loads a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class Game5_402 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private InputPlane mInput;
	Text mText;
	int m_guanka;
	private bool m_clickok;
	void Start()
	{
		Text [] texts = transform.GetComponentsInChildren<Text>();
		foreach (Text text in texts)
		{
			// Texts whose parent carries TitleSound are skipped, so title labels do not open the
			// pad.
			if (text.transform.parent.GetComponent<TitleSound>() != null)
			{
				continue;
			}
			EventTriggerListener listen = EventTriggerListener.Get(text.gameObject);
			listen.onClick = ClkText;
			text.raycastTarget = true;
		}
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottomRight + new Vector2(-110f, 10f)
		                      , CommonTrain.gBottomRight + new Vector2(-110f, -180f)
		                      , ClkOK);
		mOK.Show();
		mInput = InputPlane.Create(transform
		                           , 1,10
		                           , InputFlush
		                           , InputHide
		                           , SideEnum.down);
		StartCoroutine (TStartGuanka (0));
	}
	public bool ClkOK()
	{
		StartCoroutine (TClkOK ());
		return true;
	}
	public void InputFlush(int number)
	{
		// mText comes from ClkText, which has to run first; the pad is only shown from there.
		mText.text = number.ToString();
		mInput.Hide();
		mOK.Show();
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
	IEnumerator TStartGuanka(int guanka)
	{
		m_guanka = guanka;
		switch (guanka)
		{
		case 0:
		{
			transform.Find ("title0").GetComponent<TitleSound> ().InvokePlaySound (1f);
			break;
		}
		case 1:
		{
			Transform one = transform.Find ("title1");
			// title1 tweens to x = 0 over 1 s; its sound plays and OK comes back only after the
			// 1.5 s wait.
			one.DOLocalMoveX(0f, 1f);
			yield return new WaitForSeconds(1.5f);
			one.GetComponent<TitleSound>().InvokePlaySound(1f);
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
		Text t00 = transform.Find("title" + m_guanka + "/title/left").GetComponent<Text>();
		Text t01 = transform.Find("title" + m_guanka + "/title/right").GetComponent<Text>();
		Text t10 = transform.Find("title" + m_guanka + "/title/mid/0").GetComponent<Text>();
		Text t11 = transform.Find("title" + m_guanka + "/title/mid/1").GetComponent<Text>();
		Text t21 = transform.Find("title" + m_guanka + "/title/mid/2").GetComponent<Text>();
		Text t30 = transform.Find("title" + m_guanka + "/title/down/0").GetComponent<Text>();
		Text t31 = transform.Find("title" + m_guanka + "/title/down/1").GetComponent<Text>();
		Text t32 = transform.Find("title" + m_guanka + "/title/down/2").GetComponent<Text>();
		int i00=0,i01=0,i10=0,i11=0,i21=0,i30=0,i31=0,i32=0;
		bool canParse = true;
		// The && chain stops at the first cell that is not a number; the cells after it are not
		// parsed and stay 0, and the round scores false.
		canParse = canParse && int.TryParse(t00.text, out i00);
		canParse = canParse && int.TryParse(t01.text, out i01);
		canParse = canParse && int.TryParse(t10.text, out i10);
		canParse = canParse && int.TryParse(t11.text, out i11);
		canParse = canParse && int.TryParse(t21.text, out i21);
		canParse = canParse && int.TryParse(t30.text, out i30);
		canParse = canParse && int.TryParse(t31.text, out i31);
		canParse = canParse && int.TryParse(t32.text, out i32);
		m_clickok = true;
		switch (m_guanka)
		{
		case 0:
		{
			if (canParse)
			{
				// Round 0 needs left+right = 10, mid/2 = 10, down/2 = 10, mid/0+mid/1 = 10,
				// down/0+down/1 = 10, and mid/0 equal to down/1; for example, mid 3,7 with down
				// 7,3 passes.
				canParse = canParse && 10 == i00 + i01;
				canParse = canParse && 10 == i21;
				canParse = canParse && 10 == i32;
				
				canParse = canParse && 10 == i10 + i11;
				canParse = canParse && 10 == i30 + i31;
				
				canParse = canParse && i10 == i31;
			}
			
			mGameStatistics.Add(canParse);
			
			// Slides round 0's grid one screen width to the left while round 1 starts.
			transform.Find("title" + 0).DOLocalMoveX(-CommonTrain.gWidth,1f);
			StartCoroutine(TStartGuanka(1));
			break;
		}
		case 1://check answer
		{
			if (canParse)
			{
				// Round 1 uses the same shape with the cells moved: left+right, mid/0, down/0,
				// mid/1+mid/2 and down/1+down/2 must each make 10, and mid/1 must equal down/2.
				canParse = canParse && 10 == i00 + i01;
				canParse = canParse && 10 == i10;
				canParse = canParse && 10 == i30;
				
				canParse = canParse && 10 == i11 + i21;
				canParse = canParse && 10 == i31 + i32;
				
				canParse = canParse && i11 == i32;
			}
			
			mGameStatistics.Add(canParse);
			
			Invoke("NextGame",1f);
			break;
		}
			
		}
		yield break;
	}
}
