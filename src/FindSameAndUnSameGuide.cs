/*
 * Runs a scripted tutorial round of the find-the-same game. Awake builds the layers, the audience,
 * the photo frame, the answer button, the next button and a sliding title. The Start coroutine
 * then plays a timed sequence: it spawns three animals, photographs the third one into the frame,
 * and moves a hand pointer that selects that animal through ClkAnimal and presses the answer
 * button. ClkAnimal and the endless TSanjiao coroutine share mRawGuangzhu, mSanjiao and mSelect;
 * Start later stops TSanjiao and destroys both objects. ClickNext stops every coroutine and calls
 * StartGuanka(1) three seconds later.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FindSameAndUnSameGuide : MonoBehaviour
{
	/// <summary>
	/// Three groups of three spine prefab names. Start uses only index 2, and each name becomes the
	/// animal's m_id through Init.
	/// </summary>
	List<List<string>> m_spineNames = new List<List<string>>()
	{
		new List<string>(){"spine_frog2","spine_frog3","spine_frog7" }
		,new List<string>(){"spine_horse1","spine_horse2","spine_horse3" }
		,new List<string>(){"spine_panda2","spine_panda3","spine_panda1"}
	};
	/// <summary>
	/// Animals in spawn order, so each index matches its position from PosSortByWidth; index 2 is
	/// the photographed animal and the scripted answer.
	/// </summary>
	List<FindSameAndUnSameAnimal> mAnimals = new List<FindSameAndUnSameAnimal>();
	Transform mTranFront;
	Transform mTranWutai;
	Transform mTranBack;
	Transform mGuanzhong;
	RawImage mPhotoFrame;
	Image mBtn; Button mNext;
	/// <summary>
	/// Both button positions share x, 200 left of the right edge. Hidden sits 70 below the bottom
	/// edge and shown sits 70 above it, so ShowBtn and HideBtn only tween vertically.
	/// </summary>
	Vector3 mBtnHide = new Vector3(Common.gWidth * 0.5f - 80 - 120, Common.gHeight * -0.5f - 70, 0);
	Vector3 mBtnShow = new Vector3(Common.gWidth * 0.5f - 80 - 120, Common.gHeight * -0.5f + 70, 0);
	ParticleSystem mfx;
	int m_playtime;
	RawImage mRawGuangzhu;
	Image mSanjiao;
	/// <summary>
	/// Loads the particle on the first read, parents it here and plays it; later reads return the
	/// same instance. The read of mFx inside the getter returns mfx because mfx has just been
	/// assigned.
	/// </summary>
	public ParticleSystem mFx { get { if(null==mfx){mfx = ResManager.GetPrefab("findsameandunsame_prefab", "fx_select_particle").GetComponent<ParticleSystem>();
				UguiMaker.InitGameObj(mFx.gameObject,this.transform,"fx_select_particle",Vector3.zero,Vector3.one);
				mfx.Play();} return mfx; } }

	private void Awake()
	{
		// Creation order sets sibling order, so back, stage and front draw back to front.
		mTranBack = UguiMaker.newGameObject("mTranBack", this.transform).transform;
		mTranWutai = UguiMaker.newGameObject("mTranWutai", this.transform).transform;
		mTranFront = UguiMaker.newGameObject("mTranFront", this.transform).transform;

		mGuanzhong = UguiMaker.newGameObject("mGuanzhong", mTranFront).transform;
		// Parked far below the screen; Start moves it again before sliding it in.
		mGuanzhong.transform.localPosition = new Vector3(-200,-960,0);
		RawImage guanzhong = UguiMaker.newRawImage("guanzhong", mGuanzhong.transform,"findsameandunsame_texture","guanzhong");


		mPhotoFrame = UguiMaker.newRawImage("mPhotoFrame",mTranFront, "findsameandunsame_texture", "photo_frame");
		mPhotoFrame.transform.localPosition = new Vector3(0,-960);
		RawImage mPhotoBg = UguiMaker.newRawImage("mPhotoBg", mPhotoFrame.transform, "findsameandunsame_texture", "photo_bg");
		mPhotoBg.rectTransform.anchoredPosition = new Vector2(0,32);

		// Starts at mBtnHide, off the bottom of the screen.
		mBtn = UguiMaker.newImage("mBtn", this.transform, "findsameandunsame_sprite", "btn1");
		mBtn.rectTransform.anchoredPosition3D = mBtnHide;
		mBtn.transform.localScale = 0.8f * Vector3.one;

		mNext = UguiMaker.newButton("mNext", this.transform, "public", "button_next");
		mNext.onClick.AddListener(ClickNext);
		mNext.transition = Selectable.Transition.None;
		mNext.transform.localPosition = new Vector3(Common.gWidth * 0.5f - 70, Common.gHeight * -0.5f + 70);

		Image guide_title = UguiMaker.newImage("guide_title",transform,"public","guide_title", false);
		// pos1 is the title's resting place, 10 in from the left edge and 60 below the top edge.
		Vector3 pos1 = new Vector3(Common.gWidth*-0.5f
			+ guide_title.rectTransform.sizeDelta.x*0.5f+10,Common.gHeight*0.5f-guide_title.rectTransform.sizeDelta.y*0.5f-60
			,0);
		// Starts 10 above the top edge and drops to pos1 in 0.5s.
		guide_title.transform.localPosition = new Vector3(pos1.x,Common.gHeight*0.5f+guide_title.rectTransform.sizeDelta.y*0.5f+10,0);
		guide_title.transform.DOLocalMove(pos1,0.5f);
	}
	public void ShowBtn()
	{
		mBtn.transform.DOLocalMove(mBtnShow, 0.5f);
	}
	public void HideBtn()
	{
		mBtn.transform.DOLocalMove(mBtnHide, 0.5f);
	}

	System.Collections.IEnumerator Start()
	{
		// 队列置空
		TopTitleCtl.instance.mSoundTipData.Clean();
		FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("幼儿园在举行舞会，摄影师叔叔要帮他们拍照咯");
		FindSameAndUnSameCtl.Get().OpenChuanglian();
		// The group index is fixed, so the third list is the one spawned.
		int m_random_group = 2;
		m_spineNames[m_random_group] = m_spineNames[m_random_group];
		List<string> random_spine_group = m_spineNames[m_random_group];
		List<Vector3> poss = Common.PosSortByWidth(800, random_spine_group.Count,  - 165);
		for (int i = 0; i < random_spine_group.Count; i++)
		{
			FindSameAndUnSameAnimal animal = ResManager.GetPrefab("findsameandunsame_prefab", random_spine_group[i], mTranWutai).AddComponent<FindSameAndUnSameAnimal>().Init(random_spine_group[i]);
			animal.transform.localPosition = poss[i];
			animal.PlayIdle();
			mAnimals.Add(animal);
		}
		yield return new WaitForSeconds(2.0f);
		//相機
		FindSameAndUnSameCtl.Get().PlayAudioFx();
		// The audience starts 168 below the bottom edge and rises to 150 above it.
		mGuanzhong.transform.localPosition = new Vector3(-200,Common.gHeight*-0.5f - 168,0);
		mGuanzhong.transform.DOLocalMoveY(Common.gHeight*-0.5f+150,0.5f);
		yield return new WaitForSeconds(3.7f);

		// Camera flash effect at offset (19,114) on the audience, destroyed 1.5s later.
		GameObject fx_paizhao = UguiMaker.InitGameObj(ResManager.GetPrefab("findsameandunsame_prefab", "fx_paizhao_particle").gameObject, mGuanzhong.transform, "fx_paizhao_particle", new Vector3(19, 114, 0), Vector3.one);

		FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("咔擦");
		FindSameAndUnSameCtl.Get().mSound.PlayShort("findsameandunsame_sound","相机");
		yield return new WaitForSeconds(1.5f);
		Destroy(fx_paizhao);
		// The photo holds a second copy of the third animal, built from its m_id. The frame's
		// object name is set to that id.
		string correct = mAnimals[2].m_id;
		FindSameAndUnSameAnimal animal1 = ResManager.GetPrefab("findsameandunsame_prefab", correct, mPhotoFrame.transform).AddComponent<FindSameAndUnSameAnimal>().Init(correct);
		animal1.gameObject.name = "animal";
		animal1.transform.localPosition = new Vector3(0, -163, 0);
		animal1.transform.localScale = 1.3f * Vector3.one;
		animal1.PlayIdle();
		// A time scale of 0 freezes the spine pose, so the copy stays still like a photo.
		animal1.SetSpineTimeScale(0);
		mPhotoFrame.gameObject.name = correct;
		// The frame starts at scale (0.05,0) just above the audience. Over 1s it grows to a height
		// of 0.05 and slides down 18, so it seems to come out of the camera.
		mPhotoFrame.transform.localPosition = mGuanzhong.transform.localPosition + new Vector3(30,96,0);
		mPhotoFrame.transform.localScale = new Vector3(0.05f,0,1);
		mPhotoFrame.transform.DOScale(new Vector3(0.05f, 0.05f, 1), 1.0f);
		mPhotoFrame.transform.DOLocalMove(mGuanzhong.transform.localPosition + new Vector3(30, 78, 0),1.0f);
		yield return new WaitForSeconds(0.3f+1.0f+0.2f);

		
		FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("相片出来咯，小朋友，仔细看看，下面的三个小动物，哪只跟相片中的小动物一模一样，请你找出来。", 1f, true);
		Debug.LogError("相片出来咯，小朋友，仔细看看，下面的三只熊猫，哪只跟相片中的熊猫一模一样，请你找出来");
		mPhotoFrame.transform.DOScale(0.5f*Vector3.one, 0.8f);
		// Then it grows to 0.5 and parks 140 from the left edge and 160 above the bottom.
		mPhotoFrame.transform.DOLocalMove(new Vector3(Common.gWidth * -0.5f + 140, Common.gHeight * -0.5f + 160, 0), 0.8f);
		yield return new WaitForSeconds(0.8f + 0.20f);
		mGuanzhong.transform.DOLocalMoveY(Common.gHeight*-0.5f - 168, 0.5f);
		yield return new WaitForSeconds(0.5f + 0.5f);

		for (int i = 0; i < mAnimals.Count; i++)
		{
			// Buttons are created only after the photo is in place.
			mAnimals[i].CreateButton();
		}
		ShowBtn();
		HandCtl hand = HandCtl.Create(this.transform);
		hand.Up();
		hand.transform.localPosition = new Vector3(0,-0.5f* Common.gHeight-100,0);
		// The hand rises from below the screen to 100 above the third animal, presses, and calls
		// ClkAnimal as a tap would.
		hand.transform.DOLocalMove(mAnimals[2].transform.localPosition+new Vector3(0,100,0),1);
		yield return new WaitForSeconds(1);
		hand.Down();
		yield return new WaitForSeconds(0.2f);
		hand.Up();
		ClkAnimal(mAnimals[2]);
		yield return new WaitForSeconds(1);
		// At the answer button, the sprite swaps btn1, btn0, btn1 with down and up sounds to mimic
		// a press.
		hand.transform.DOLocalMove(mBtnShow+new Vector3(0,0), 1);
		yield return new WaitForSeconds(1f);
		hand.Down();
		mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn0");
		mBtn.SetNativeSize();
		FindSameAndUnSameCtl.Get().mSound.PlayShort("button_down");
		yield return new WaitForSeconds(0.2f);
		hand.Up();

		mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn1");
		mBtn.SetNativeSize();
		FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
		
		// 实际点击
		GlobalParam.AddQuesCorrect();
		FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
		FindSameAndUnSameCtl.Get().mSound.PlayTipListDefaultAb(new List<string>()
		{
			"对了，就是它","你的眼力真不错"
		}, new List<float>()
		{
			1f,1
		});
		// 按钮暂时屏蔽
		mBtn.raycastTarget = false;
		// The string overload only stops coroutines started by name, which is how ClkAnimal starts
		// TSanjiao.
		StopCoroutine("TSanjiao");
		// These objects exist because the scripted ClkAnimal call above created them.
		Destroy(mRawGuangzhu.gameObject);
		Destroy(mSanjiao.gameObject);
		mAnimals[0].SoundYes();
		for (int i = 0; i < mAnimals.Count; i++)
		{
			mAnimals[i].PlaySucceed(false);
			mAnimals[i].HideBtn();
		}
		GameObject fx = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star1"), this.transform, "effect_star1", mBtnShow, Vector3.one);
		yield return new WaitForSeconds(2f);
		// 按钮 手消失  三兄弟进队  蒙层出
		HideBtn();
		hand.transform.DOLocalMoveY(Common.gHeight * -0.5f - 100,0.5f);
		// The animals are re-spaced over a width of 560 and shifted 200 right, which leaves the
		// left side free for the comparison panel.
		List<Vector3> poss1 = Common.PosSortByWidth(560, mAnimals.Count, - 165);
		for (int i = 0; i < mAnimals.Count; i++)
		{
			mAnimals[i].transform.DOLocalMove(poss1[i] + new Vector3(200,0,0), 0.5f);
		}
		yield return new WaitForSeconds(0.5f);
		Image mask = UguiMaker.newImage("mask", mTranFront, "public", "white");
		mask.color = new Color32(61,199,193,255);
		mask.transform.SetAsFirstSibling();
		mask.rectTransform.pivot = new Vector2(0.5f,0);
		// The width runs from the left screen edge to 150 left of the first animal. If gWidth is
		// 1920 and that animal sits at x=-80, the width is -80-150+960=730. With a bottom pivot,
		// the height grows upward from the screen bottom.
		mask.rectTransform.sizeDelta = new Vector2(mAnimals[0].transform.localPosition.x-150+0.5f*Common.gWidth, 0);
		mask.rectTransform.anchoredPosition = new Vector2(-0.5f*Common.gWidth+mask.rectTransform.sizeDelta.x*0.5f, Common.gHeight*-0.5f);
		// A 5-wide strip anchored to the mask's right edge, stretching its full height as a
		// divider.
		Image board = UguiMaker.newImage("mask", mask.transform, "public", "white");
		board.rectTransform.anchorMin = new Vector2(1, 0);
		board.rectTransform.anchorMax = new Vector2(1, 1);
		board.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		board.rectTransform.anchoredPosition = Vector2.zero;
		board.rectTransform.sizeDelta = new Vector2(5, 0);

		mPhotoFrame.transform.DOLocalMove(new Vector3(mask.rectTransform.anchoredPosition.x, -40, 0),1);
		mPhotoFrame.transform.DOScale(Vector3.one*0.75f,1);
		// i gains 2·deltaTime per frame, so the mask reaches full height in about 0.5s. The
		// assignment after the loop snaps it exactly to gHeight, since the loop stops short of 1.
		for (float i = 0; i < 1; i += Time.deltaTime*2)
		{
			mask.rectTransform.sizeDelta = new Vector2(mask.rectTransform.sizeDelta.x, i*Common.gHeight);
			yield return new WaitForEndOfFrame();
		}
		mask.rectTransform.sizeDelta = new Vector2(mAnimals[0].transform.localPosition.x - 150 + 0.5f*Common.gWidth, Common.gHeight);
		Debug.LogError("我们从上到下来看看这两只熊猫");
		yield return new WaitForSeconds(1.0f);
		Debug.LogError("他们都有蝴蝶结");
		yield return new WaitForSeconds(1.0f);
		// Rings mark matching spots on the photo and on the third animal. They start high, then
		// move lower for the second comparison.
		Image left = UguiMaker.newImage("left", mPhotoFrame.transform, "findsameandunsame_sprite", "yuanquan");
		Image right = UguiMaker.newImage("right", mAnimals[2].transform, "findsameandunsame_sprite", "yuanquan");
		left.transform.localScale = 1.25f * Vector3.one;
		left.transform.localPosition = new Vector3(-61,144,0);
		right.transform.localPosition = new Vector3(-1.3f,230,0);
		Color32 c0 = new Color32(40,255,0,50);
		Color32 c1 = new Color32(40,255,0,255);
		// i gains deltaTime/4, so the pulse lasts about 4s. |sin(4.5πi)| peaks 5 times and ends at
		// a peak, leaving alpha at 255.
		for (float i = 0; i < 1; i += Time.deltaTime/4)
		{
			Color32 c = Color32.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(Mathf.PI*4.5f * i)));
			left.color = c;
			right.color = c;
			yield return new WaitForEndOfFrame();
		}
		left.transform.DOLocalMove(new Vector3(-37,-38,0),0.5f);
		right.transform.DOLocalMove(new Vector3(-1.3f,89,0),0.5f);
		yield return new WaitForSeconds(0.5f);
		Debug.LogError("裙子颜色也一样");
		for (float i = 0; i < 1; i += Time.deltaTime/4)
		{
			// With 4π the pulse peaks 4 times and ends at zero, back to alpha 50.
			Color32 c = Color32.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(Mathf.PI*4 * i)));
			left.color = c;
			right.color = c;
			yield return new WaitForEndOfFrame();
		}
		Debug.LogError("对了，就是它。");
		yield return new WaitForSeconds(1);
	}
	void ClickNext()
	{
		FindSameAndUnSameCtl.Get().mSound.PlayShort("按钮0");
		// Turning off the raycast blocks repeat clicks while the level change is pending.
		mNext.image.raycastTarget = false;
		// 点击放大 原尺寸
		Global.instance.PlayBtnClickAnimation(mNext.transform);
		// Halts both Start and TSanjiao, so the tutorial cannot act on the next level.
		StopAllCoroutines();
		FindSameAndUnSameCtl.Get().CloseChuanglian();
		// Invoke by name delays NextGuanka by 3s after CloseChuanglian.
		Invoke("NextGuanka", 3.0f);
	}
	void NextGuanka()
	{
		FindSameAndUnSameCtl.Get().mSound.StopTip();
		FindSameAndUnSameCtl.Get().StartGuanka(1);
	}
	// 选择某个动物
	public void ClkAnimal(FindSameAndUnSameAnimal animal)
	{
		FindSameAndUnSameCtl.Get().mSound.PlayShort("伴随走路1");
		// Only one bounce may run, because TSanjiao reads its base position once.
		StopCoroutine("TSanjiao");
		if (null == mRawGuangzhu)
		{
			mRawGuangzhu = UguiMaker.newRawImage("mRawGuangzhu", this.transform, "findsameandunsame_texture", "guangzhu");
			mSanjiao = UguiMaker.newImage("mSanjiao", this.transform, "findsameandunsame_sprite", "sanjiaoxing", false);
			mRawGuangzhu.transform.SetAsFirstSibling();
			mSanjiao.transform.SetAsFirstSibling();

			mRawGuangzhu.rectTransform.sizeDelta = new Vector2(300, mRawGuangzhu.rectTransform.sizeDelta.y);
			mRawGuangzhu.color = new Color32(255, 255, 255, 100);
			mRawGuangzhu.transform.localPosition = new Vector3(animal.transform.localPosition.x, 150, 0);
		}
		else
		{
			mRawGuangzhu.transform.DOLocalMoveX(animal.transform.localPosition.x, 0.3f);
		}
		mSanjiao.transform.localPosition = animal.GetTopPos();
		// Last sibling draws the pointer above the other children.
		mSanjiao.transform.SetAsLastSibling();
		mSelect = animal;
		StartCoroutine("TSanjiao");
	}
	/// <summary>
	/// The last animal passed to ClkAnimal.
	/// </summary>
	FindSameAndUnSameAnimal mSelect;
	System.Collections.IEnumerator TSanjiao()
	{
		Vector3 pos = mSanjiao.transform.localPosition;
		// An endless loop that ends only through StopCoroutine or StopAllCoroutines. The offset is
		// |sin(i)|·20 and i advances 5 per second, so each 20-pixel hop takes about 0.63s.
		for (float i = 0; ; i += Time.deltaTime*5)
		{
			mSanjiao.transform.localPosition = pos + new Vector3(0,Mathf.Abs(Mathf.Sin(i))*20,0);
			yield return new WaitForEndOfFrame();
		}
	}



}
