/*
 * Plays the triangle scene on the same kind of scrolling strip. Init builds the sky, strip,
 * background and house, and it also spawns the triangle Spine character idling at half scale, so
 * the character is visible before Begin starts TPlay. TPlay grows the character to full size and
 * walks it along the strip with ease-in-out. It then draws three tinted sides with number labels,
 * hides and redraws them, and switches to study3. After the character reaches the parent's x = 0,
 * LateUpdate keeps it there by scrolling the strip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowShapeStudy2:MonoBehaviour
{
	private RectTransform mRtranLoop;
	private RawImage mBg;
	private Image mHourse,mDoor;
	private SkeletonGraphic mSpine;
	// Use this for initialization
	public void Init()
	{
		Image sky = UguiMaker.newImage("sky",transform,"knowshape_sprite","sky_study2");
		sky.rectTransform.sizeDelta = new Vector2(1734,960);

		mRtranLoop = UguiMaker.newGameObject("mRtranLoop",transform).GetComponent<RectTransform>();
		mRtranLoop.sizeDelta = new Vector2(2846,800);
		mRtranLoop.pivot = new Vector2(0,0.5f);
		mRtranLoop.anchoredPosition = new Vector2(Common.gWidth * -0.5f,KnowShapeCtl.instance.height_adjust);

		mBg = UguiMaker.newRawImage("mBg",mRtranLoop,"knowshape_texture","bg_shape2");
		mBg.rectTransform.sizeDelta = new Vector2(2846,512);
		mBg.rectTransform.pivot = new Vector2(0,0);
		mBg.rectTransform.anchoredPosition = new Vector2(-1423,-400);

		mHourse = UguiMaker.newImage("mHourse",mRtranLoop,"knowshape_sprite","hourse2-0");
		mHourse.rectTransform.anchoredPosition = new Vector2(-971.4f,-71.7f);

		mSpine = ResManager.GetPrefab("knowshape_prefab","Triangle").GetComponent<SkeletonGraphic>();
		mSpine.rectTransform.anchorMin = new Vector2(0,0.5f);
		mSpine.rectTransform.anchorMax = new Vector2(0,0.5f);
		// This start position is repeated as pos0 at the top of TPlay, so the two must change
		// together.
		UguiMaker.InitGameObj(mSpine.gameObject,mRtranLoop,"spine",new Vector3(456.2f,-277.02f,0),new Vector3(0.5f,0.5f,1));
		mSpine.AnimationState.SetAnimation(1,"Idle_random1",true);
	}

	public void Begin()
	{
		StartCoroutine("TPlay");
	}

	IEnumerator TPlay()
	{
		yield return new WaitForSeconds(1);
		// The tip and the effect sound start back to back with no wait between them.
		KnowShapeCtl.instance.mSound.PlayTipDefaultAb("认识三角形" + ApkInfo.GetTipsLastName(),1f,false);

		KnowShapeCtl.instance.mSound.PlayShortDefaultAb("ef伸手");
		Vector3 pos0 = new Vector2(456.2f,-277.02f),pos1 = new Vector2(456.2f,-321);
		// Step 0.06 gives 17 passes (i = 0 to 0.96) with an upward arc of up to 45, and the snap
		// after the loop sets the exact end position and scale.
		for(float i = 0;i < 1;)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,i)+new Vector3(0,Mathf.Sin(Mathf.PI*1*i)*45);
			mSpine.transform.localScale = Vector3.Lerp(new Vector3(0.5f,0.5f,1),Vector3.one,i);
			yield return new WaitForSeconds(0.01f);
			i += 0.06f;
		}

		mSpine.rectTransform.anchoredPosition = new Vector2(456.2f,-321);
		mSpine.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(0.5f);
		mSpine.AnimationState.SetAnimation(1,"Go",true);
		pos0 = new Vector2(456.2f,-321);
		pos1 = new Vector2(1319,-321);
		for(float i = 0;i < 1;i += 0.01f)
		{
			// per equals (1 - cos(PI*i))/2, an ease-in-out: i = 0.25 gives about 0.146, so x ≈
			// 456.2 + 0.146*862.8 ≈ 582, and i = 0.5 gives the midpoint.
			float per = (Mathf.Sin(Mathf.PI*1*i-Mathf.PI/2)+1)*0.5f;
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,per);
			if(!m_move_screen)
			{
				if(mRtranLoop.anchoredPosition.x + mSpine.rectTransform.anchoredPosition.x >= 0)
				{
					m_move_screen = true;
				}
			}
			yield return new WaitForSeconds(0.01f);
		}
		mSpine.AnimationState.ClearTrack(1);
		mSpine.AnimationState.SetAnimation(1,"Idle",true);
		yield return new WaitForSeconds(0.5f);

		Transform tnum = UguiMaker.newGameObject("tnum",mSpine.transform).transform;
		// These are the left, bottom and right sides, each drawn by its own sprite study_line2-0
		// to study_line2-2, with each label placed farther out from its side.
		Vector2[] posnum = new Vector2[]{new Vector2(-47.9f,11.99f),new Vector2(-0.2f,-69.9f),new Vector2(48.1f,11.99f)};
		Vector2[] posnumfornt = new Vector2[]{new Vector2(-96.3f,19.38f),new Vector2(0,-122.3f),new Vector2(92.6f,19.38f)};
		for(int i = 0;i < 3;i++)
		{
			Image line = UguiMaker.newImage("line" + i,tnum,"knowshape_sprite","study_line2-"+i);
			line.rectTransform.anchoredPosition = posnum[i];
			Image front = UguiMaker.newImage("front" + i,tnum,"public","default" + (1+i));
			front.rectTransform.anchoredPosition = posnumfornt[i];
			front.transform.localScale = new Vector3(0.4f,0.4f,1);
			// Color32 takes 0-255 channels, so the side and its label get the same opaque tint.
			line.color = new Color32(17,255,255,255);
			front.color = new Color32(17,255,255,255);
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(0.8f);

		// All six are found by the names given in the loop above and hidden, then shown again one
		// side and label every 0.8 seconds.
		tnum.Find("line0").gameObject.SetActive(false);
		tnum.Find("line1").gameObject.SetActive(false);
		tnum.Find("line2").gameObject.SetActive(false);
		tnum.Find("front0").gameObject.SetActive(false);
		tnum.Find("front1").gameObject.SetActive(false);
		tnum.Find("front2").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.6f);
		for(int i = 0;i < 3;i++)
		{
			tnum.Find("line" + i).gameObject.SetActive(true);
			tnum.Find("front" + i).gameObject.SetActive(true);
			yield return new WaitForSeconds(0.8f);
		}
		yield return new WaitForSeconds(0.5f);
		// Removing the container clears every side and label before the Jump loop and the switch
		// to study3.
		Destroy(tnum.gameObject);
		mSpine.AnimationState.SetAnimation(1,"Jump",true);

		yield return new WaitForSeconds(1.5f);
		KnowShapeCtl.instance.GotoScene("study3");
	}

	bool m_move_screen = false;
	void LateUpdate()
	{
		if(m_move_screen){
			if(- mSpine.rectTransform.anchoredPosition.x + 2846 > Common.gWidth * 0.5f){
				mRtranLoop.anchoredPosition = new Vector2(-mSpine.rectTransform.anchoredPosition.x,KnowShapeCtl.instance.height_adjust);
			}
		}
	}
}
