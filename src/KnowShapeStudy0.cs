/*
 * Plays the circle scene. Init builds a sky image and a 2846-wide scrolling strip that holds the
 * background, house and door, and it must run before Begin starts the TPlay coroutine. TPlay opens
 * the door and spawns the circle Spine character on the strip. It then moves the character in
 * three tweened legs and switches to study1. Once the character reaches the parent's x = 0, TPlay
 * sets m_move_screen and LateUpdate starts scrolling the strip to follow it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class KnowShapeStudy0:MonoBehaviour
{
	private RectTransform mRtranLoop;
	private RawImage mBg;
	private Image mHourse,mDoor;
	private SkeletonGraphic mSpine;
	// Use this for initialization
	public void Init()
	{
		Image sky = UguiMaker.newImage("sky",transform,"knowshape_sprite","sky_study0");
		sky.rectTransform.sizeDelta = new Vector2(1734,960);

		mRtranLoop = UguiMaker.newGameObject("mRtranLoop",transform).GetComponent<RectTransform>();
		mRtranLoop.sizeDelta = new Vector2(2846,800);
		mRtranLoop.pivot = new Vector2(0,0.5f);
		// With pivot x = 0, this puts the strip's left edge half a screen width left of the
		// parent's origin.
		mRtranLoop.anchoredPosition = new Vector2(Common.gWidth * -0.5f,KnowShapeCtl.instance.height_adjust);

		mBg = UguiMaker.newRawImage("mBg",mRtranLoop,"knowshape_texture","bg_shape0");
		mBg.rectTransform.sizeDelta = new Vector2(2846,512);
		mBg.rectTransform.pivot = new Vector2(0,0);
		mBg.rectTransform.anchoredPosition = new Vector2(-1423,-400);

		mHourse = UguiMaker.newImage("mHourse",mRtranLoop,"knowshape_sprite","hourse0-0");
		mDoor = UguiMaker.newImage("mDoor",mRtranLoop,"knowshape_sprite","hourse0-1");
		mHourse.rectTransform.anchoredPosition = new Vector2(-1027,40);
		mDoor.rectTransform.anchoredPosition = new Vector2(-964,-74.9f);
	}

	public void Begin()
	{
		StartCoroutine("TPlay");
	}

	IEnumerator TPlay()
	{
		yield return new WaitForSeconds(1);
		mDoor.sprite = ResManager.GetSprite("knowshape_sprite","hourse0-2");
		mDoor.SetNativeSize();
		mDoor.rectTransform.anchoredPosition = new Vector2(-936.1f,-70.4f);

		mSpine = ResManager.GetPrefab("knowshape_prefab","Circle").GetComponent<SkeletonGraphic>();
		// A left-middle anchor makes every anchoredPosition x below a distance from the strip's
		// left edge, which LateUpdate relies on.
		mSpine.rectTransform.anchorMin = new Vector2(0,0.5f);
		mSpine.rectTransform.anchorMax = new Vector2(0,0.5f);
		UguiMaker.InitGameObj(mSpine.gameObject,mRtranLoop,"spine",new Vector3(458,-159,0),new Vector3(0.5f,0.5f,1));
		mSpine.AnimationState.SetAnimation(1,"Idle",true);
		yield return new WaitForSeconds(1);
		KnowShapeCtl.instance.mSound.PlayTipDefaultAb("认识圆形" + ApkInfo.GetTipsLastName(),1f,false);
		mSpine.AnimationState.SetAnimation(1,"Jump",false);
		yield return new WaitForSeconds(0.4f);
		KnowShapeCtl.instance.mSound.PlayShortDefaultAb("ef伸手");
		Vector3 pos0 = new Vector2(458,-159),pos1 = new Vector2(543,-283);
		// Ease-out hop: i rises by 0.08 for 13 passes (0 to 0.96), and sin(PI/2*i) reaches about
		// 0.998 of the way to pos1 while the scale grows toward 1, so the scale is snapped to one
		// afterward.
		for(float i = 0;i < 1;)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,Mathf.Sin(Mathf.PI*0.5f*i));
			mSpine.transform.localScale = Vector3.Lerp(new Vector3(0.5f,0.5f,1),Vector3.one,i);
			yield return new WaitForSeconds(0.01f);
			i += 0.08f;
		}
		mSpine.AnimationState.SetAnimation(1,"Idle",true);
		yield return new WaitForSeconds(0.5f);
		mSpine.AnimationState.SetAnimation(1,"Go",true);

		mSpine.transform.localScale = Vector3.one;
		pos0 = new Vector2(543,-283);
		pos1 = new Vector2(1319,-95);
		for(float i = 0;i < 1;)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,i) + new Vector3(0,Mathf.Sin(Mathf.PI * 1 * i) * 35);
			if(!m_move_screen)
			{
				// Strip x plus character x is the character's x in the parent, and the flag
				// latches once that reaches 0.
				if(mRtranLoop.anchoredPosition.x + mSpine.rectTransform.anchoredPosition.x >= 0)
				{
					m_move_screen = true;
				}
			}
			yield return new WaitForSeconds(0.01f);
			i += 0.01f;
		}
		mSpine.AnimationState.SetAnimation(1,"Whirl",true);
		yield return new WaitForSeconds(0.3f);
		pos0 = new Vector3(1319,-75,0);
		pos1 = new Vector3(2336,-219,0);
		for(float i = 0;i < 1;i += 0.02f)
		{
			// sin(PI*i - PI) equals -sin(PI*i), so this arc dips 60 below the line at i = 0.5
			// instead of rising.
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,i) + new Vector3(0,Mathf.Sin(Mathf.PI * 1 * i-Mathf.PI) * 60);
			yield return new WaitForSeconds(0.01f);
		}
		mSpine.AnimationState.ClearTrack(1);
		mSpine.AnimationState.AddAnimation(1,"Jump",false,0);
		mSpine.AnimationState.AddAnimation(1,"Idle",true,0);
		yield return new WaitForSeconds(3.5f);
		KnowShapeCtl.instance.GotoScene("study1");
	}

	bool m_move_screen = false;
	void LateUpdate()
	{
		if(m_move_screen){
			// The strip's right edge would sit at -spineX + 2846, so following stops once that
			// edge would come within half a screen width.
			if(- mSpine.rectTransform.anchoredPosition.x + 2846 > Common.gWidth * 0.5f){
				// This keeps the character at parent x = 0, and it runs in LateUpdate, after the
				// coroutine has moved the character this frame.
				mRtranLoop.anchoredPosition = new Vector2(-mSpine.rectTransform.anchoredPosition.x,KnowShapeCtl.instance.height_adjust);
			}
		}
	}
}
