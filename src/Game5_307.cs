/*
 * Runs a two-blank symbol exercise. ClkInput remembers the clicked blank, moves the picker panel
 * Mask/bg1 onto it, and opens the Mask while hiding OK. ClkSelectFuhao loads the sprite
 * "fuhao"+index from the 5-307_sprite bundle into that blank, closes the Mask and shows OK, while
 * ClkHideInputPlane closes the Mask without a choice. ClkOK scores both blanks and leaves after
 * one second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class Game5_307 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private Image mSelectImg;
	private Transform mMask;
	private RectTransform mInpuPlane;

	private bool m_clickok;
	private GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 010), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();

		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
		mInpuPlane=transform.Find("Mask/bg1").GetComponent<RectTransform>();
		mMask=transform.Find("Mask");

	}

	public bool ClkOK()
	{
		Invoke("NextGame", 1);
		m_clickok=true;
		Transform trr0=transform.Find("0/input/Image");
		// A blank counts only if a symbol was chosen, which activates its image, and the sprite
		// name contains 1 for blank 0 or 0 for blank 1.
		mGameStatistics.Add(trr0.gameObject.activeSelf&&trr0.GetComponent<Image>().sprite.name.Contains("1"));
		Transform trr1=transform.Find("1/input/Image");
		mGameStatistics.Add(trr1.gameObject.activeSelf&&trr1.GetComponent<Image>().sprite.name.Contains("0"));
		return true;
	}

	void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}


	public void ClkInput(Image img)
	{
		if (m_clickok)
			return;
		mSelectImg=img;

		// The clicked image's world position is converted into this object's local space before it
		// is used as the panel's position.
		mInpuPlane.anchoredPosition3D=transform.worldToLocalMatrix.MultiplyPoint(img.transform.position);
		mOK.Hide();
		mMask.gameObject.SetActive(true);
		SoundManager.Get().PlayShort("进去");
	}


	public void ClkSelectFuhao(int fuhao)
	{
		mOK.Show();
		mSelectImg.gameObject.SetActive(true);
		mSelectImg.sprite=ResAb.LoadSprite("5-307_sprite","fuhao"+fuhao);
		mSelectImg.SetNativeSize();
		mMask.gameObject.SetActive(false);
		SoundManager.Get().PlayShort("进去");
	}

	public void ClkHideInputPlane()
	{
		SoundManager.Get().PlayShort("进去");
		mMask.gameObject.SetActive(false);
	}

}
