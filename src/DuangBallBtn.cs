/*
 * Drives an answer button that shows a ball sprite for mdata_id. Flush plays the appear sound,
 * stores the id, builds the background Button and ball image on first use, and runs TChangeColor
 * to spin and grow the sprite into place. OnClk passes the stored id to
 * DuangBallCtl.callbackClickBtn unless the image is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.Video;

public class DuangBallBtn : MonoBehaviour
{
	public RectTransform mRtran;
	public AnimationThread mAnim;

	private Image mImage;
	private Button mBtnBg;
	public int mdata_id;

	// Use this for initialization
	void Start ()
	{
		mRtran = this.gameObject.GetComponent<RectTransform>();
		mAnim = this.gameObject.AddComponent<AnimationThread> ();
		mAnim.SetRtran (mRtran);
	}

	public void Flush(int id)
	{
		DuangBallCtl.instance.mSound.PlayShort("素材出现通用音效");
		mdata_id = id;
		if (null == mImage) {
			mBtnBg = UguiMaker.newButton("mImageBg", this.transform, "duangball_sprite", "btnbg");
			mImage = UguiMaker.newImage("mImage", this.transform, "duangball_sprite", "ball"+id.ToString());
			// The listener is added inside the first-use guard, so later Flush calls do not stack
			// extra handlers.
			mBtnBg.onClick.AddListener(new UnityEngine.Events.UnityAction(OnClk));
			mBtnBg.transition = Selectable.Transition.None;
			mImage.rectTransform.anchoredPosition = new Vector2 (0, 9f);
		}

		StartCoroutine("TChangeColor");
	}

	public void ShowImage(bool isShow)
	{
		mImage.gameObject.SetActive(isShow);
	}

	public void OnClk()
	{
		// While ShowImage(false) is in effect, clicks are ignored, with no sound or callback.
		if(!mImage.gameObject.activeSelf)
		{
			return;
		}

		DuangBallCtl.instance.mSound.PlayShort("按钮0");
		Global.instance.PlayBtnClickAnimation(this.transform);
		DuangBallCtl.instance.callbackClickBtn(mdata_id);
	}


	IEnumerator TChangeColor()
	{
		mImage.sprite = ResManager.GetSprite ("duangball_sprite", "ball" + mdata_id.ToString ());

		// Rotation goes from -180° to 0 and scale from 0.5 to 1 in 0.2 steps. The final lines set
		// the exact resting values.
		for(float ff=0f; ff<1f ;ff+=0.2f)
		{
			mImage.transform.localEulerAngles = Vector3.Lerp (new Vector3 (0, 0, -180f), Vector3.zero, ff);
			mImage.transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f), Vector3.one, ff);
			yield return new WaitForSeconds(0.01f);
		}

		mImage.transform.localEulerAngles = Vector3.zero;
		mImage.transform.localScale = Vector3.one;
	}
}
