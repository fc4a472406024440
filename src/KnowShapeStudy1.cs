/*
 * Plays the square scene. Init builds the sky, the 2846-wide scrolling strip, the background, the
 * house and the door, and Begin starts TPlay. TPlay spawns the square Spine character behind the
 * door, hides the door and plays a tip. It then walks the character to x = 2000 and draws its four
 * sides with number labels, hides them, redraws them and switches to study2. m_move_screen latches
 * once the character reaches the parent's x = 0, and LateUpdate then scrolls the strip to keep it
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class KnowShapeStudy1:MonoBehaviour
{
	private RectTransform mRtranLoop;
	private RawImage mBg;
	private Image mHourse,mDoor;
	private SkeletonGraphic mSpine;
	// Use this for initialization
	public void Init()
	{
		Image sky = UguiMaker.newImage("sky",transform,"knowshape_sprite","sky_study1");
		sky.rectTransform.sizeDelta = new Vector2(1734,960);

		mRtranLoop = UguiMaker.newGameObject("mRtranLoop",transform).GetComponent<RectTransform>();
		mRtranLoop.sizeDelta = new Vector2(2846,800);
		mRtranLoop.pivot = new Vector2(0,0.5f);
		mRtranLoop.anchoredPosition = new Vector2(Common.gWidth * -0.5f,KnowShapeCtl.instance.height_adjust);

		mBg = UguiMaker.newRawImage("mBg",mRtranLoop,"knowshape_texture","bg_shape1");
		mBg.rectTransform.sizeDelta = new Vector2(2846,512);
		mBg.rectTransform.pivot = new Vector2(0,0);
		mBg.rectTransform.anchoredPosition = new Vector2(-1423,-400);

		mHourse = UguiMaker.newImage("mHourse",mRtranLoop,"knowshape_sprite","hourse1-0");
		mDoor = UguiMaker.newImage("mDoor",mRtranLoop,"knowshape_sprite","hourse1-1");
		mHourse.rectTransform.anchoredPosition = new Vector2(-1027,-71.02f);
		mDoor.rectTransform.anchoredPosition = new Vector2(-1056.2f,-222.6f);
	}

	public void Begin()
	{
		StartCoroutine("TPlay");
	}

	IEnumerator TPlay()
	{
		mSpine = ResManager.GetPrefab("knowshape_prefab","Square").GetComponent<SkeletonGraphic>();
		mSpine.rectTransform.anchorMin = new Vector2(0,0.5f);
		mSpine.rectTransform.anchorMax = new Vector2(0,0.5f);
		UguiMaker.InitGameObj(mSpine.gameObject,mRtranLoop,"spine",new Vector3(372,-336,0),new Vector3(0.7f,0.7f,1));
		// Init added the background, house and door as children 0 to 2, so index 2 puts the
		// character before the door, and since UGUI draws later siblings on top, the door covers
		// it until the door is hidden.
		mSpine.transform.SetSiblingIndex(2);
		mSpine.AnimationState.SetAnimation(1,"Idle_random1",true);
		yield return new WaitForSeconds(1);
		mDoor.sprite = ResManager.GetSprite("knowshape_sprite","hourse1-2");
		yield return new WaitForSeconds(0.2f);
		mDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(1);

		KnowShapeCtl.instance.mSound.PlayShortDefaultAb("ef伸手");
		mSpine.AnimationState.SetAnimation(1,"Idle_random2",true);
		Vector3 pos0 = new Vector2(372,-336),pos1 = new Vector2(372,-361);
		// Ten steps of 0.1 give an upward arc of up to 30 while the scale grows from 0.7, and
		// because the last pass uses i = 0.9, position and scale are snapped to their end values
		// right after.
		for(float i = 0;i < 1;)
		{
			mSpine.rectTransform.anchoredPosition = Vector2.Lerp(pos0,pos1,i) + new Vector2(0,Mathf.Sin(Mathf.PI*i) * 30);
			mSpine.transform.localScale = Vector3.Lerp(new Vector3(0.7f,0.7f,1),Vector3.one,i);
			yield return new WaitForSeconds(0.01f);
			i += 0.1f;
		}
		mSpine.rectTransform.anchoredPosition = new Vector2(372,-361);
		mSpine.transform.localScale = Vector3.one;
		mSpine.AnimationState.SetAnimation(1,"Idle",true);
		yield return new WaitForSeconds(1);
		KnowShapeCtl.instance.mSound.PlayTipDefaultAb("认识正方形" + ApkInfo.GetTipsLastName(),1f,false);

		pos0 = new Vector2(372,-361);
		pos1 = new Vector2(2000,-361);
		mSpine.AnimationState.SetAnimation(1,"Go",true);
		// About 167 steps of 0.006 carry the character 1628 units along the strip, and each wait
		// lasts at least one frame.
		for(float i = 0;i < 1;i += 0.006f)
		{
			mSpine.rectTransform.anchoredPosition = Vector3.Lerp(pos0,pos1,i);
			if(!m_move_screen)
			{
				if(mRtranLoop.anchoredPosition.x + mSpine.rectTransform.anchoredPosition.x >= 0)
				{
					m_move_screen = true;
				}
			}
			yield return new WaitForSeconds(0.01f);
		}
		mSpine.AnimationState.SetAnimation(1,"Idle",true);
		yield return new WaitForSeconds(0.5f);

		// Parenting the container to the character makes the sides and labels move and scale with
		// it.
		Transform tnum = UguiMaker.newGameObject("tnum",mSpine.transform).transform;
		// The entries are the left, bottom, right and top sides: 10-wide vertical bars at x = -82
		// and 80, and 172.25-long horizontal bars at y = -53 and 107, with posnumfornt placing
		// each label farther out from the same side.
		Vector2[] sizenum = new Vector2[]{new Vector2(10,159),new Vector2(172.25f,10),new Vector2(10,159),new Vector2(172.25f,10)};
		Vector2[] posnum = new Vector2[]{new Vector2(-82,27.4f),new Vector2(-0.87f,-53),new Vector2(80,27.4f),new Vector2(-0.87f,107)};
		Vector2[] posnumfornt = new Vector2[]{new Vector2(-120,32),new Vector2(0,-90),new Vector2(120,32),new Vector2(0,148)};
		for(int i = 0;i < 4;i++)
		{
			Image line = UguiMaker.newImage("line" + i,tnum,"public","white");
			line.rectTransform.sizeDelta = sizenum[i];
			line.rectTransform.anchoredPosition = posnum[i];
			// The labels use sprites default1 to default4 at 0.4 scale, and one side with its
			// label appears every 0.8 seconds.
			Image front = UguiMaker.newImage("front" + i,tnum,"public","default" + (1+i));
			front.rectTransform.anchoredPosition = posnumfornt[i];
			front.transform.localScale = new Vector3(0.4f,0.4f,1);
			yield return new WaitForSeconds(0.8f);
		}
		yield return new WaitForSeconds(0.8f);

		// These lookups depend on the line/front plus index names given in the loop above, and
		// after all eight are hidden they return one pair at a time.
		tnum.Find("line0").gameObject.SetActive(false);
		tnum.Find("line1").gameObject.SetActive(false);
		tnum.Find("line2").gameObject.SetActive(false);
		tnum.Find("line3").gameObject.SetActive(false);
		tnum.Find("front0").gameObject.SetActive(false);
		tnum.Find("front1").gameObject.SetActive(false);
		tnum.Find("front2").gameObject.SetActive(false);
		tnum.Find("front3").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.6f);
		for(int i = 0;i < 4;i++)
		{
			tnum.Find("line" + i).gameObject.SetActive(true);
			tnum.Find("front" + i).gameObject.SetActive(true);
			yield return new WaitForSeconds(0.8f);
		}
		yield return new WaitForSeconds(0.5f);
		// Destroying the container removes all eight images before the final Indicate loop.
		Destroy(tnum.gameObject);

		mSpine.AnimationState.SetAnimation(1,"Indicate",true);
		yield return new WaitForSeconds(2.0f);
		KnowShapeCtl.instance.GotoScene("study2");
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
