/*
 * A three-pair choice exercise: for each of the pairs a, b and c, clicking one option lights its
 * "select" marker and clears its partner's. Only one of each pair can be marked. OK records the
 * marker state of b1, a1 and c1 as three answers, and NextGame submits one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game3_11 : MonoBehaviour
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

		// A pair the child never touched scores false, because neither marker is on.
		mGameStatistics.Add(this.transform.Find("bg/b1/select").gameObject.activeSelf);
		mGameStatistics.Add(this.transform.Find("bg/a1/select").gameObject.activeSelf);
		mGameStatistics.Add(this.transform.Find("bg/c1/select").gameObject.activeSelf);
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
		// A click on an object whose name is not listed still plays the sound but changes no
		// marker.
		switch (obj.name)
		{
			// Clearing the partner first keeps the pair exclusive, so marking "a0" after "a1"
			// leaves only "a0" lit and makes the a answer wrong.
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
			case "c0":
				this.transform.Find("bg/c1/select").gameObject.SetActive(false);
				this.transform.Find("bg/c0/select").gameObject.SetActive(true);
				break;
			case "c1":
				this.transform.Find("bg/c0/select").gameObject.SetActive(false);
				this.transform.Find("bg/c1/select").gameObject.SetActive(true);
				break;
		}
	}
}
