/*
 * A pick-the-answers exercise: clicking a choice image toggles its highlight by switching the
 * colour's alpha between opaque and transparent. OK reads those alphas back to score. There are
 * two correct choices, and a third choice counts against the child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_102 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private bool m_clickok;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(this.transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		this.transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1f);
		m_clickok = true;

		// Choices "bg/1" and "bg/2" each add one result. Alpha above 0.5 means the choice is
		// selected.
		mGameStatistics.Add(this.transform.Find("bg/1").GetComponent<Image>().color.a > 0.5f);
		mGameStatistics.Add(this.transform.Find("bg/2").GetComponent<Image>().color.a > 0.5f);
		// Selecting "bg/0" adds an extra false result. Leaving it unselected adds nothing, so the
		// best score is two correct out of two.
		if (this.transform.Find("bg/0").GetComponent<Image>().color.a > 0.5f)
			mGameStatistics.Add(false);

		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkBtn(Image clkImage)
	{
		if (m_clickok) return;
		// Alpha 0 becomes 255 and 255 becomes 0. This toggle is the only selection state, and
		// ClkOK reads it back.
		if (clkImage.color.a < 0.5f)
		{
			clkImage.color = new Color32(255, 0, 194, 255);
		}
		else
		{
			clkImage.color = new Color32(255, 0, 194, 0);
		}

		SoundManager.Get().PlayShort("进去");
	}
}
