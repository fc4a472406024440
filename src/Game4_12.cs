/*
 * Runs a two-stage number-entry exercise driven by the OK button and a digit pad. Start picks one
 * of three shapes at random, shows its sprite, title and single answer field, and routes pad
 * digits into that field through FlshPlane. The first OK press scores that field and starts
 * TStart2, which slides in the second panel with three fields and blinks whichever field mText
 * points to. The second OK press scores those three fields, and NextGame saves the statistics and
 * hands them on two seconds later. m_guanka tells ClkOK and FlshPlane which stage is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_12 : MonoBehaviour
{
	OKBtnCtl mOK;
	InputPlane mPlane;
	Image mShape;
	Text mText;
	int m_shape;
	GameStatistics mGameStatistics = new GameStatistics();
	int m_guanka;

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-70, 10), CommonTrain.gBottomRight + new Vector2(-70, -180), ClkOK);
		mOK.Show();
		mPlane = InputPlane.Create(transform, 1, 9, FlshPlane, null, SideEnum.down);
		mPlane.Show();
		// With canHide false the pad stays on screen; TStart2 turns it on only around the Hide
		// call for the panel change.
		mPlane.canHide = false;
		mPlane.HideMask();
		// Moving the OK button to last sibling makes it draw above the pad created just before it.
		mOK.transform.SetAsLastSibling();

		// Yields 0, 1 or 2; that one number picks the sprite name, the text field to keep and the
		// title to show.
		m_shape = Random.Range(0, 1000) % 3;
		mShape = transform.Find("0/mShape").GetComponent<Image>();
		mShape.sprite = ResAb.LoadSprite("4-12_sprite", m_shape.ToString());
		mShape.SetNativeSize();

		for (int i = 0; i < 3; i++)
		{
			if(i == m_shape)
				mText = transform.Find("0/text" + i + "/input").GetComponent<Text>();
			else
				transform.Find("0/text" + i).gameObject.SetActive(false);
		}
		transform.Find("0/title0").gameObject.SetActive(false);
		transform.Find("0/title1").gameObject.SetActive(false);
		transform.Find("0/title2").gameObject.SetActive(false);
		transform.Find("0/title" + m_shape).gameObject.SetActive(true);
		transform.Find("0/title" + m_shape).GetComponent<TitleSound>().InvokePlaySound(1.0f);
	}

	IEnumerator TStart2()
	{
		transform.Find("1/title").GetComponent<TitleSound>().InvokePlaySound(1.0f);
		mPlane.canHide = true;
		mPlane.Hide();
		// Panel 0 is tweened up to y 1536 while panel 1 slides in after 1.5 s; clicks, turned off
		// at the start of ClkOK, come back only once the move is done.
		transform.Find("0").DOLocalMoveY(1536, 1.0f);
		yield return new WaitForSeconds(1.5f);
		transform.Find("1").DOLocalMoveX(0, 1.0f);
		yield return new WaitForSeconds(1.0f);
		mPlane.canHide = false;
		mPlane.Show();
		mPlane.HideMask();
		mOK.Show();
		mOK.transform.SetAsLastSibling();
		UguiTool.SetCanClk(true, transform);

		// From here ClkOK and FlshPlane take their second-stage branches, with focus starting on
		// text0.
		m_guanka = 1;
		mText = transform.Find("1/text0/input").GetComponent<Text>();
		float p = 0;
		// Blinks the focused field by lerping between two colors with |sin(p)|; p grows 0.08 per
		// frame, so one pulse lasts about π/0.08 ≈ 39 frames. mText is read every frame, so focus
		// changes made by FlshPlane or ClickTextInput1 move the blink with them. The loop ends
		// only when ClkOK stops all coroutines.
		while (true)
		{
			if (null != mText)
				mText.color = Color.Lerp(ColorDefine.green_text255, ColorDefine.green_text0, Mathf.Abs(Mathf.Sin(p)));
			yield return 1;
			p += 0.08f;
		}
	}

	public bool ClkOK()
	{
		UguiTool.SetCanClk(false, transform);
		switch (m_guanka)
		{
			case 0:
				{
					int ipt;
					// answer is indexed by m_shape, so for shape 1 the field must parse to 4;
					// empty or non-integer text counts as an error.
					bool isInt = int.TryParse(mText.text, out ipt);
					int[] answer = new int[] { 5, 4, 6 };

					if (isInt && answer[m_shape] == ipt)
						mGameStatistics.AddCorrect();
					else
						mGameStatistics.AddError();

					StartCoroutine(TStart2());
				}
				break;
			case 1:
				{
					// Ends the blink loop first, then restores all three colors so no field is
					// left at a mid-blink color.
					StopAllCoroutines();
					transform.Find("1/text0/input").GetComponent<Text>().color = ColorDefine.green_text255;
					transform.Find("1/text1/input").GetComponent<Text>().color = ColorDefine.green_text255;
					transform.Find("1/text2/input").GetComponent<Text>().color = ColorDefine.green_text255;

					int ipt0;
					int ipt1;
					int ipt2;

					bool isInt0 = int.TryParse(transform.Find("1/text0/input").GetComponent<Text>().text, out ipt0);
					bool isInt1 = int.TryParse(transform.Find("1/text1/input").GetComponent<Text>().text, out ipt1);
					bool isInt2 = int.TryParse(transform.Find("1/text2/input").GetComponent<Text>().text, out ipt2);

					// Each field adds exactly one correct or error entry, so this stage records
					// three entries against the expected values 2, 3 and 4.
					if (isInt0 && 2 == ipt0)
						mGameStatistics.AddCorrect();
					else
						mGameStatistics.AddError();
					if (isInt1 && 3 == ipt1)
						mGameStatistics.AddCorrect();
					else
						mGameStatistics.AddError();
					if (isInt2 && 4 == ipt2)
						mGameStatistics.AddCorrect();
					else
						mGameStatistics.AddError();

					Invoke("NextGame", 2.0f);
				}
				break;
			default:
				break;
		}
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	void FlshPlane(int num)
	{
		mText.text = num.ToString();
		// After the digit is written, stage 1 moves focus text0 → text1 → text2 and resets the
		// left field's color; on text2 focus stays, so later digits overwrite it.
		if (1 == m_guanka && null != mText)
		{
			switch (mText.transform.parent.gameObject.name)
			{
				case "text0":
					mText = transform.Find("1/text1/input").GetComponent<Text>();
					transform.Find("1/text0/input").GetComponent<Text>().color = ColorDefine.green_text255;
					break;
				case "text1":
					mText = transform.Find("1/text2/input").GetComponent<Text>();
					transform.Find("1/text1/input").GetComponent<Text>().color = ColorDefine.green_text255;
					break;
				case "text2":
					break;
				default:
					break;
			}
		}
	}

	public void ClkTextInput()
	{
		mPlane.Show();
	}

	/// <summary>
	/// The old field's color is reset before switching because the blink loop only recolors the
	/// current mText.
	/// </summary>
	public void ClickTextInput1(Text text_select)
	{
		if (null != mText)
		{
			mText.color = ColorDefine.green_text255;
		}
		mText = text_select;
	}
}
