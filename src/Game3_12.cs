/*
 * A two-pair choice exercise, following the same pattern as the three-pair version. Clicking an
 * option in pair a or b marks it and clears its partner, and OK scores whether b1 and a1 are the
 * marked ones. NextGame then submits the result one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_12 : MonoBehaviour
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

		// b is recorded before a, so the results list is in that order.
		mGameStatistics.Add(this.transform.Find("bg/b1/select").gameObject.activeSelf);
		// Choosing a0 and b1 gives true, false.
		mGameStatistics.Add(this.transform.Find("bg/a1/select").gameObject.activeSelf);

		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClkSelect(GameObject obj)
	{
		if (m_clickok) return;
		SoundManager.Get().PlayShort("进去");
		// The switch only knows the four names a0, a1, b0 and b1. Any other sender plays the sound
		// and nothing else.
		switch (obj.name)
		{
			// Turning off the partner before turning on the clicked option means a repeat click on
			// the same option just keeps it marked.
			case "a0":
				this.transform.Find("bg/a1/select").gameObject.SetActive(false);
				this.transform.Find("bg/a0/select").gameObject.SetActive(true);
				break;
			case "a1":
				this.transform.Find("bg/a0/select").gameObject.SetActive(false);
				this.transform.Find("bg/a1/select").gameObject.SetActive(true);
				break;
			case "b0":
				this.transform.Find("bg/b1/select").gameObject.SetActive(false);
				this.transform.Find("bg/b0/select").gameObject.SetActive(true);
				break;
			case "b1":
				this.transform.Find("bg/b0/select").gameObject.SetActive(false);
				this.transform.Find("bg/b1/select").gameObject.SetActive(true);
				break;
		}
	}
}
