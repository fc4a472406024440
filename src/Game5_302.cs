/*
 * Runs a two-stage pick-one exercise. Start wires every ItemTempParam under guanka1 and guanka2 to
 * ClkItem, which moves the single selection frame mSelect onto the clicked item. ClkOK runs
 * TClkOK: stage one scores the frame's parent, slides guanka2 in and shows OK again, and stage two
 * scores again and leaves after one second. m_clickok blocks item clicks while a stage is being
 * scored or sliding.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class Game5_302 : MonoBehaviour
{
	private OKBtnCtl mOK;

	private Image mSelect;

	private bool m_clickok;

	private GameStatistics mGameStatistics = new GameStatistics();

	private int m_guanka = 1;

	private void Start()
	{
		mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
		ItemTempParam[] ps1 = transform.Find("guanka1").GetComponentsInChildren<ItemTempParam>();
		ItemTempParam[] ps2 = transform.Find("guanka2").GetComponentsInChildren<ItemTempParam>();
		CommonTrain.PossBreak(ps1);
		CommonTrain.PossBreak(ps2);
		// ps2 is indexed with ps1's length, so guanka2 must hold at least as many items as
		// guanka1.
		for (int i = 0; i < ps1.Length; i++)
		{
			EventTriggerListener.Get(ps1[i].gameObject).onClick = ClkItem;
			EventTriggerListener.Get(ps2[i].gameObject).onClick = ClkItem;
		}

	}

	public bool ClkOK()
	{
		StartCoroutine(TClkOK());
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}


	public void ClkItem(GameObject obj)
	{
		if (m_clickok)
			return;
		// The frame is sized 40 units larger than the clicked image and is given the clicked
		// transform; scoring later reads the frame's parent name.
		CommonTrain.SetSelectImage(ref mSelect,obj.GetComponent<Image>().rectTransform.sizeDelta+new Vector2(40,40),obj.transform);

		Transform tr = obj.transform.Find("select");

	}

	IEnumerator TClkOK()
	{
		m_clickok = true;
		switch (m_guanka)
		{
			case 1:
				yield return new WaitForSeconds(1);
				{
					Transform guanka1 = transform.Find("guanka1");
					Transform guanka2 = transform.Find("guanka2");
					// Steps of 0.02 with one frame per yield give a slide of roughly 50 frames,
					// guanka1 going off to the left and guanka2 coming in from x=2732.
					for (float i = 0; i < 1; i += 0.02f)
					{
						guanka1.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-CommonTrain.gWidth, 0, 0), i);
						guanka2.transform.localPosition = Vector3.Lerp(new Vector3(2732, 0, 0), Vector3.zero, i);
						yield return 1;
					}
					guanka1.gameObject.SetActive(false);
					guanka2.transform.localPosition = Vector3.zero;
				}
				yield return new WaitForSeconds(0.5f);
				m_guanka = 2;
				m_clickok = false;
				// This is scored after the slide, and stage one is right only when the frame sits
				// on a4.
				mGameStatistics.Add(mSelect != null && mSelect.transform.parent.name.Equals("a4"));
				mOK.Show();
				break;
			case 2:
				// A frame left in the hidden guanka1 is no choice of this stage.
				mGameStatistics.Add(mSelect != null && mSelect.gameObject.activeInHierarchy && mSelect.transform.parent.name.Equals("a1"));
				Invoke("NextGame", 1);
				break;
		}

	}

}
