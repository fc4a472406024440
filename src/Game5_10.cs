/*
 * Runs a single-answer round with four circles whose fill each player click toggles with a short
 * animation. Pressing OK grades the current fills once, saves the score, blocks further clicks
 * through isover and starts the next game one second later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game5_10 : MonoBehaviour
{
	bool isover;

	List<Image> imgYuanquan = new List<Image> ();

	OKBtnCtl mOK;
	GameStatistics mGameStatistics = new GameStatistics ();

	void Start ()
	{		
		mGameStatistics.BeginRecordTime ();

		for (int i = 1; i <= 4; i++) {
			imgYuanquan.Add (transform.Find (i + "/Image").GetComponent<Image> ());
		}

		mOK = OKBtnCtl.Create (transform,CommonTrain.gBottomRight+new Vector2(-110,10),CommonTrain.gBottomRight+ new Vector2(-110, -180), ClkOKBtn);
		mOK.Show ();
		transform.Find ("title").GetComponent<TitleSound>().InvokePlaySound(1f);
	}

	bool ClkOKBtn()
	{
		isover = true;

		// Correct only when circles 1 and 4 are more than half filled and circles 2 and 3 are less
		// than half filled; any other combination is one error.
		if (imgYuanquan [0].fillAmount > 0.5f && imgYuanquan [1].fillAmount < 0.5f && imgYuanquan [2].fillAmount < 0.5f && imgYuanquan [3].fillAmount > 0.5f) {
			mGameStatistics.AddCorrect ();
		} else {
			mGameStatistics.AddError ();
		}

		mGameStatistics.StopRecordTime ();
		mGameStatistics.SaveScore ();

		Invoke ("NextGame", 1f);
		return true;
	}


	/// <summary>
	/// shape_id is 1-based and selects imgYuanquan[shape_id - 1].
	/// </summary>
	public void ClkShape(int shape_id)
	{
		if (isover) {
			return;
		}
		StartCoroutine (TClkShape (shape_id));
		SoundManager.Get ().PlayShort ("同步硝化反硝化1");
	}

	IEnumerator TClkShape(int shape_id)
	{
		if (imgYuanquan [shape_id - 1].fillAmount < 0.5f) {
			// The fill changes by 0.05 each frame, about twenty frames, then snaps to exactly 1 or
			// 0, because the float steps do not land on the end value.
			for (float n = 0f; n < 1f; n+=0.05f) {
				imgYuanquan [shape_id - 1].fillAmount = n;
				yield return 1;
			}
			imgYuanquan [shape_id - 1].fillAmount = 1;
		} else {
			for (float n = 1; n > 0f; n-=0.05f) {
				imgYuanquan [shape_id - 1].fillAmount = n;
				yield return 1;
			}
			imgYuanquan [shape_id - 1].fillAmount = 0;
		}
	}

	void NextGame()
	{
		ChildSceneCtl.Get ().PlayNextGame (mGameStatistics);
	}
}
