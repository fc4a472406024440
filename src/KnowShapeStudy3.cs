/*
 * Plays a scripted intro for a rectangle lesson, then switches to the "guanka2" scene. Init builds
 * the scene and must run before Begin. The sky sits on the root, while the background, horse, door
 * and spine character share one 2846-wide strip that can scroll. Begin starts TPlay, which opens
 * and hides the door, makes the character hop out and grow to full size, then walks it right with
 * eased motion. Once the character crosses the parent's anchor, TPlay sets m_move_screen, and
 * LateUpdate then scrolls the strip so the character stays in place. At the end, TPlay briefly
 * outlines the character with four white bars.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnowShapeStudy3 : MonoBehaviour
{
	private RectTransform mRtranLoop; //背景循环滚动区域
	private RawImage mBg; //背景图片
	private Image mHourse; //马
	private Image mDoor; //门
	private SkeletonGraphic mSpine; //spine

	private bool m_move_screen = false;

	/// <summary>
	/// Runs after TPlay's movement step in the same frame. While the strip's right edge (2846 minus
	/// the character's x) is still beyond half the screen width, it moves the strip to minus the
	/// character's x, so the character stays at the parent's anchor. For example, with the
	/// character at x 1319, the check is 1527 against half the screen width.
	/// </summary>
	void LateUpdate()
	{
		if(m_move_screen)
		{
			if(-mSpine.rectTransform.anchoredPosition.x + 2846 > Common.gWidth * 0.5f)
				mRtranLoop.anchoredPosition = new Vector2(-mSpine.rectTransform.anchoredPosition.x,KnowShapeCtl.instance.height_adjust);
		}
	}

	public void Init()
	{
		Image sky = UguiMaker.newImage("sky",transform,"knowshape_sprite","sky_study3");
		sky.rectTransform.sizeDelta = new Vector2(1734,960);

		mRtranLoop = UguiMaker.newGameObject("mRtranLoop",transform).GetComponent<RectTransform>();
		mRtranLoop.sizeDelta = new Vector2(2846,800);
		mRtranLoop.pivot = new Vector2(0,0.5f);
		// The pivot is on the left edge, so this puts the strip's left edge half a screen width to
		// the left of the parent's anchor.
		mRtranLoop.anchoredPosition = new Vector2(-Common.gWidth * 0.5f,KnowShapeCtl.instance.height_adjust);

		//背景
		mBg = UguiMaker.newRawImage("mBg",mRtranLoop,"knowshape_texture","bg_shape3",true);
		mBg.rectTransform.sizeDelta = new Vector2(2846,512);
		mBg.rectTransform.pivot = new Vector2(0,0);
		mBg.rectTransform.anchoredPosition = new Vector2(-1423,-400);

		mHourse = UguiMaker.newImage("mHourse",mRtranLoop,"knowshape_sprite","hourse3-0");
		mDoor = UguiMaker.newImage("mDoor",mRtranLoop,"knowshape_sprite","hourse3-1");
		mHourse.rectTransform.anchoredPosition = new Vector2(-1073.32f,8);
		mDoor.rectTransform.anchoredPosition = new Vector2(-1050.3f,-209);


		mSpine = ResManager.GetPrefab("knowshape_prefab","Rectangle").GetComponent<SkeletonGraphic>();
		mSpine.rectTransform.anchorMin = new Vector2(0,0.5f);
		mSpine.rectTransform.anchorMax = new Vector2(0,0.5f);
		UguiMaker.InitGameObj(mSpine.gameObject,mRtranLoop,"spine",new Vector3(372.8f,-351.1f),new Vector3(0.6f,0.6f,1));
		mSpine.AnimationState.SetAnimation(1,"Idle_random2",true);
		// The strip's children are the background, horse and door, so index 2 places the character
		// above the horse but under the door.
		mSpine.transform.SetSiblingIndex(2);
	}



	public void Begin()
	{
		StartCoroutine("TPlay");
	}

	IEnumerator TPlay()
	{
		yield return new WaitForSeconds(1);
		mDoor.sprite = ResManager.GetSprite("knowshape_sprite","hourse3-2");
		yield return new WaitForSeconds(0.2f);
		mDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(1);


		KnowShapeCtl.instance.mSound.PlayShortDefaultAb("ef伸手");
		mSpine.AnimationState.SetAnimation(1,"Idle_random2",true);
		// This loop runs 17 steps (x from 0 to 0.96). The character grows from 0.6 to 1 while
		// following a sine arc that peaks 45 units up at x = 0.5. The loop stops short of 1, so
		// the next two lines set the exact end values.
		for(float x = 0;x < 1;x += 0.06f)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(new Vector2(372.8f,-351.1f),new Vector2(372.8f,-357.7f),x) + new Vector3(0,Mathf.Sin(Mathf.PI * x) * 45);
			mSpine.transform.localScale = Vector3.Lerp(new Vector3(0.6f,0.6f,1),Vector3.one,x);
			yield return new WaitForSeconds(0.01f);
		}
		mSpine.rectTransform.anchoredPosition = new Vector2(372.8f,-357.7f);
		mSpine.transform.localScale = Vector3.one;

		yield return new WaitForSeconds(0.5f);
		KnowShapeCtl.instance.mSound.PlayTipDefaultAb("认识长方形" + ApkInfo.GetTipsLastName());
		mSpine.AnimationState.ClearTrack(1);
		mSpine.AnimationState.SetAnimation(1,"Go",true);
		yield return new WaitForSeconds(0.2f);
		// This walk takes 100 steps. The factor (sin(πx − π/2) + 1) / 2 goes from 0 to 1, slow at
		// both ends. It moves the character from x 372.8 to 1319.
		for(float x = 0;x < 1;x += 0.01f)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(new Vector2(372.8f,-357.7f),new Vector2(1319,-357.7f),
				(Mathf.Sin(Mathf.PI * x - Mathf.PI / 2) + 1) * 0.5f);

			if(!m_move_screen)
			{
				// Adding the strip's x to the character's x gives the character's position
				// relative to the parent. Once that reaches 0, scrolling is handed to LateUpdate,
				// and the flag stays set afterwards.
				if(mRtranLoop.anchoredPosition.x + mSpine.rectTransform.anchoredPosition.x >= 0)
					m_move_screen = true;
			}
			yield return new WaitForSeconds(0.01f);
		}

		mSpine.AnimationState.ClearTrack(1);
		mSpine.AnimationState.SetAnimation(1,"Idle",true);


		yield return new WaitForSeconds(2);

		// The bars are children of the character, so they follow its position and scale.
		// Destroying this one object removes all four.
		Transform tnum = UguiMaker.newGameObject("tnum",mSpine.transform).transform;

		Image line0 = UguiMaker.newImage("line0",tnum,"public","white");
		line0.rectTransform.sizeDelta = new Vector2(150,10);
		line0.rectTransform.anchoredPosition = new Vector2(0,-67);

		Image line1 = UguiMaker.newImage("line1",tnum,"public","white");
		line1.rectTransform.sizeDelta = new Vector2(150,10);
		line1.rectTransform.anchoredPosition = new Vector2(0,137.6f);

		yield return new WaitForSeconds(1.5f);

		Image line2 = UguiMaker.newImage("line2",tnum,"public","white");
		line2.rectTransform.sizeDelta = new Vector2(10,214.53f);
		line2.rectTransform.anchoredPosition = new Vector2(-74,34.3f);

		Image line3 = UguiMaker.newImage("line3",tnum,"public","white");
		line3.rectTransform.sizeDelta = new Vector2(10,214.53f);
		line3.rectTransform.anchoredPosition = new Vector2(74,34.3f);

		yield return new WaitForSeconds(1);
		Destroy(tnum.gameObject);
		mSpine.AnimationState.SetAnimation(1,"Idle_random2",true);

		yield return new WaitForSeconds(2);
		KnowShapeCtl.instance.GotoScene("guanka2");

	}
}
