/*
 * Shows one ball slot, a ball sprite over an "ef" backdrop. Flush creates both images on first use
 * and resets their sprites, scale and colour, so one slot can be reused for any id. Show, IsShow
 * and ShowEf must follow the first Flush because the images do not exist before it. PlayCorrect
 * plays a star particle and shrinks both images to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.Video;

public class DuangBallBall : MonoBehaviour
{
	public RectTransform mRtran;
	public int mdata_id;
	public Image image;
	public Image mEf;
	public Image mFrame;
	private ParticleSystem mEffectStar;
	public AnimationThread mAnim;

	// Use this for initialization
	void Start ()
	{
		mRtran = this.gameObject.GetComponent<RectTransform>();
		mAnim = this.gameObject.AddComponent<AnimationThread> ();
		mAnim.SetRtran (mRtran);
	}
	
	public void Flush(int id)
	{
		mdata_id = id;
		if (null == image) {
			// The backdrop is created before the ball, so the ball draws on top of it.
			mEf = UguiMaker.newImage("mBg", this.transform, "duangball_sprite", "ef0");
			image = UguiMaker.newImage("image", this.transform, "duangball_sprite", "ball4");
			mEf.rectTransform.sizeDelta = new Vector2 (150f, 150f);
		}
		mEf.sprite = ResManager.GetSprite("duangball_sprite", "ef" +id.ToString());
		image.sprite = ResManager.GetSprite("duangball_sprite", "ball" + id.ToString());
		// Scale and colour are reset because PlayCorrect leaves both images at zero scale.
		image.transform.localScale = Vector3.one;
		mEf.transform.localScale = Vector3.one;
		image.color = Color.white;
		mEf.color = Color.white;
	}

	public void Show(bool is_show)
	{
		image.enabled = is_show;
	}

	public void ShowEf(bool is_show)
	{
		mEf.enabled = is_show;
	}
		
	public void ShowFame(bool is_show)
	{
		if (is_show) {
			// The frame is created only the first time it is shown. Hiding before that does
			// nothing.
			if (null == mFrame) {
				mFrame = UguiMaker.newImage("mFrame", this.transform, "duangball_sprite", "frame");
			}
			mFrame.gameObject.SetActive (true);
		} else {
			if (null != mFrame) {
				mFrame.gameObject.SetActive (false);
			}
		}
	}
		
	public bool IsShow()
	{
		return image.enabled;
	}

	public void PlayCorrect()
	{
		StartCoroutine("TPlayCorrect");
	}

	IEnumerator TPlayCorrect()
	{
		if (null == mEffectStar) {
			mEffectStar = ResManager.GetPrefab("effect_star4", "effect_star4-1").GetComponent<ParticleSystem>();
			UguiMaker.InitGameObj (mEffectStar.gameObject, this.transform, "effect_star", Vector3.zero, Vector3.one);
		}
		mEffectStar.Play();

		// ff goes up in 0.05 steps while below 0.5, so the last interpolated scale is about 0.55;
		// the lines after the loop snap both images to zero.
		for(float ff=0f; ff<0.5f ;ff+=0.05f)
		{
			image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ff);
			mEf.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ff);
			yield return new WaitForSeconds(0.01f);
		}
		image.transform.localScale = Vector3.zero;
		mEf.transform.localScale = Vector3.zero;
	}
}
