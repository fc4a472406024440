/*
 * Runs a click-to-choose exercise over five images under "layout", scored in rounds selected by
 * m_playIndex. Start hooks ClkAnimal to each image and enters round 2 through Init2; each Init
 * sets the round, makes image 3 unclickable, re-enables clicks and shows OK. ClkAnimal moves one
 * shared highlight frame onto the clicked image, and ClkOK scores the round by the name of the
 * frame's parent, hides the frame, slides the titles and schedules the next Init or NextGame two
 * seconds later. Rounds run 0→1→2→3→end, while round 4 ends directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class Game4_14 : MonoBehaviour
{
	OKBtnCtl mOK;
	GameStatistics mGameStatistics = new GameStatistics();
	Image mSelectImg;
	List<Image> mAnimals = new List<Image>();
	int m_playIndex;

	Image mSanjiaoxing;

	void Start()
	{
		mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();
		// The title2 sound matches Start entering round 2 through Init2.
		transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1.0f);

		for (int i = 0; i < 5; i++)
		{
			Image imgAnimal = transform.Find(("layout/" + i)).GetComponent<Image>();
			EventTriggerListener.Get(imgAnimal.gameObject).onClick = ClkAnimal;
			mAnimals.Add(imgAnimal);
		}

		Init2();
	}

	void Init1()
	{
		m_playIndex = 1;
		// With raycastTarget off, image 3 receives no clicks in this round.
		mAnimals[3].raycastTarget = false;
		UguiTool.SetCanClk(true, transform);
		mOK.Show();
	}
	void Init2()
	{
		m_playIndex = 2;
		mAnimals[3].raycastTarget = false;
		UguiTool.SetCanClk(true, transform);
		mOK.Show();
	}

	void Init3()
	{
		m_playIndex = 3;
		mAnimals[3].raycastTarget = false;
		UguiTool.SetCanClk(true, transform);
		for (int i = 0; i < mAnimals.Count; i++)
		{
			// A negative x scale mirrors every image horizontally for round 3.
			mAnimals[i].transform.localScale = new Vector3(-1, 1, 1);
		}
		mOK.Show();
	}
	void Init4()
	{
		m_playIndex = 4;
		mAnimals[3].raycastTarget = false;
		UguiTool.SetCanClk(true, transform);
		mOK.Show();
	}

	public bool ClkOK()
	{
		// Clicks stay off until the next Init turns them back on.
		UguiTool.SetCanClk(false, transform);
		switch (m_playIndex)
		{
			case 0:
				// Correct only when the frame sits on image "4"; with no click yet mSelectImg is
				// null and an error is recorded.
				if (null != mSelectImg && mSelectImg.transform.parent.gameObject.name.Equals("4"))
					mGameStatistics.AddCorrect();
				else
					mGameStatistics.AddError();
				if (null != mSelectImg)
				{
					mSelectImg.gameObject.SetActive(false);
					// The frame is hidden and moved back under this object, but mSelectImg keeps
					// the reference, so an OK without a new click compares this object's own name.
					mSelectImg.transform.SetParent(transform);
				}
				transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1);
				transform.Find("title1").DOLocalMoveX(0, 2);
				transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1.0f);
				Invoke("Init1", 2.0f);
				break;
			case 1:
				if (null != mSelectImg && mSelectImg.transform.parent.gameObject.name.Equals("4"))
					mGameStatistics.AddCorrect();
				else
					mGameStatistics.AddError();
				if (null != mSelectImg)
				{
					mSelectImg.gameObject.SetActive(false);
					mSelectImg.transform.SetParent(transform);
				}
				transform.Find("title1").DOLocalMoveX(-CommonTrain.gWidth, 1);
				transform.Find("title2").DOLocalMoveX(0, 1);
				transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1.0f);
				Invoke("Init2", 2.0f);
				break;
			case 2:
				if (null != mSelectImg && mSelectImg.transform.parent.gameObject.name.Equals("2"))
					mGameStatistics.AddCorrect();
				else
					mGameStatistics.AddError();
				if (null != mSelectImg)
				{
					mSelectImg.gameObject.SetActive(false);
					mSelectImg.transform.SetParent(transform);
				}
				transform.Find("title2").DOLocalMoveX(-CommonTrain.gWidth, 1);
				transform.Find("title3").DOLocalMoveX(0, 2);
				transform.Find("title3").GetComponent<TitleSound>().InvokePlaySound(1.0f);
				Invoke("Init3", 2.0f);
				break;
			case 3:
				if (null != mSelectImg && mSelectImg.transform.parent.gameObject.name.Equals("2"))
					mGameStatistics.AddCorrect();
				else
					mGameStatistics.AddError();
				if (null != mSelectImg)
				{
					mSelectImg.gameObject.SetActive(false);
					mSelectImg.transform.SetParent(transform);
				}
				transform.Find("title3").DOLocalMoveX(-CommonTrain.gWidth, 1);
				Invoke("NextGame", 2.0f);
				return true;
			// Round 4 scores against "4" but leaves the frame visible before NextGame.
			case 4:
				if (null != mSelectImg && mSelectImg.transform.parent.gameObject.name.Equals("4"))
					mGameStatistics.AddCorrect();
				else
					mGameStatistics.AddError();
				Invoke("NextGame", 2.0f);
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

	void ClkAnimal(GameObject obj)
	{
		// The frame is created on the first click only and reused afterwards.
		if (null == mSelectImg)
		{
			mSelectImg = UguiMaker.newImage("mSelectImg", transform, "public_mathf_test_system", "select", false, LoadResourcesEnum.Ab);
			mSelectImg.type = Image.Type.Sliced;
			mSelectImg.color = new Color32(0, 255, 184, 255);
		}
		mSelectImg.transform.SetParent(obj.transform);
		mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
		// The frame is 50 larger than the image in each dimension, e.g. a 200×150 image gets a
		// 250×200 frame.
		mSelectImg.rectTransform.sizeDelta = obj.GetComponent<Image>().rectTransform.sizeDelta + new Vector2(50, 50);
		mSelectImg.gameObject.SetActive(true);

		SoundManager.Get().PlayShort("按钮0", 1);
		Global.Get().PlayBtnClickAnimation(mSelectImg.transform);

		switch (m_playIndex)
		{
			case 0:
				{

				}
				break;
			case 1:
				{

				}
				break;
			case 2:
				{

				}
				break;
			case 3:
				{

				}
				break;
			default:
				break;
		}
	}

	IEnumerator TSanjiaoxing(Image animal)
	{
		// The marker has a bottom pivot and bobs above the animal: anchor is the animal's
		// anchoredPosition raised by its height, the offset |sin(p)·20| keeps it 0 to 20 higher, p
		// grows 0.07 per frame, and the loop runs until the coroutine is stopped.
		mSanjiaoxing = UguiMaker.newImage("mSanjiaoxing", transform, "4-6_sprite", "sanjiaoxing", false, LoadResourcesEnum.Ab);
		mSanjiaoxing.rectTransform.pivot = new Vector2(0.5f, 0);

		Vector2 anchor = animal.rectTransform.anchoredPosition + new Vector2(0, animal.rectTransform.sizeDelta.y);
		float p = 0;
		while (true)
		{
			mSanjiaoxing.rectTransform.anchoredPosition = new Vector2(0, Mathf.Abs(Mathf.Sin(p) * 20)) + anchor;
			yield return 1;
			p += 0.07f;
		}
	}
}
