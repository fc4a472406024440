/*
 * Runs the first level of the juice-and-cup game. Init builds the static scene, and Begin starts a
 * coroutine that brings three animals in from the right one at a time. After each arrival, the
 * player is guided to tap the teacher. Each call to callbackFullWaster sends the current animal to
 * its desk and raises mdata_full_waster_index, which is the counter the entry coroutine polls
 * before it brings in the next animal. After the third animal, two answer buttons appear. A
 * correct answer runs a sequence that enlarges the three bottles beside identical fill gauges and
 * then loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class JuiceAndCupGuanka1 : MonoBehaviour
{

	//############################################################################

	private RawImage mBg;

	private Image mDesk;//桌子

	/// <summary>
	/// Created from a prefab in Init; its mClick object is re-enabled before each pour so the
	/// player can tap the teacher again.
	/// </summary>
	private JuiceAndCupTeacher mTeacher;

	/// <summary>
	/// Created during the first arrival in TBegin and reused for later arrivals, so
	/// callbackHideHand must not run before then.
	/// </summary>
	private GuideHandCtl mHand;

	/// <summary>
	/// Destination desks, indexed by arrival order: the first animal goes to x 500.68, the second
	/// to 249.15 and the third to 0.
	/// </summary>
	private Image[] mDesks = new Image[3];//桌子

	/// <summary>
	/// Filled in arrival order by TBegin; slot n also holds the bottle prefab "bottle"+n and walks
	/// to mDesks[n].
	/// </summary>
	public JuiceAndCupAnimal[] mAnimals = new JuiceAndCupAnimal[3];//小朋友们 各种动物，倒入杯子

	/// <summary>
	/// Per-bottle factor that TGotoGuanka2 multiplies Spine bone world coordinates by to place each
	/// stream bar.
	/// </summary>
	public float[] bone_scale = new float[] { 114, 118, 105 };//杯子的长度为写入骨骼
	/// <summary>
	/// Per-bottle offset added after bone_scale, in the same index order as the bottles.
	/// </summary>
	public Vector3[] bone_offset = new Vector3[] {
		new Vector3(-106.54f, 147.1f, 0),
		new Vector3( -86.9f, 157, 0),
		new Vector3(-89.7f, 167, 0),
	};//杯子的长度为写入骨骼

	/// <summary>
	/// True while the first bottle's "Click" animation is running, and cleared by
	/// CupClickAnimationOver; the gauge loop in TGotoGuanka2 switches from pouring to closing when
	/// it turns false.
	/// </summary>
	public bool bone_animation_play = true;

	/// <summary>
	/// Created during the first arrival in TBegin; the second and third arrivals only replay it.
	/// </summary>
	private AudioSource mAudioFootGoLeft;
	/// <summary>
	/// Created lazily by the first TcallbackFullWaster call.
	/// </summary>
	private AudioSource mAudioFootGoRight;

	//############################################################################

	public int mdata_full_waster_index = 0;//倒果汁的数量

	//############################################################################

	public void Init()
	{
		// Creation order sets draw order: background, big desk and teacher take child indices 0–2,
		// and the three small desks come after them.
		mBg = UguiMaker.newRawImage("mBg", transform, "juiceandcup_texture", "bg1");
		mBg.rectTransform.sizeDelta = new Vector2(1734, 960);


		mDesk = UguiMaker.newImage("mDesk1", transform, "juiceandcup_sprite", "desk1");
		mDesk.type = Image.Type.Sliced;
		mDesk.rectTransform.sizeDelta = new Vector2(473, 231);
		mDesk.rectTransform.anchoredPosition = new Vector2(-630, -228.3f);

		mTeacher = ResManager.GetPrefab("juiceandcup_prefab", "Teacher", transform).GetComponent<JuiceAndCupTeacher>();
		UguiMaker.InitGameObj(mTeacher.gameObject, transform, "mTeacher", new Vector3(-240.9f, -315.8f, 0), Vector3.one);
		mTeacher.gameObject.SetActive(true);

		mDesks[0] = UguiMaker.newImage("mDesk2", transform, "juiceandcup_sprite", "desk2");
		mDesks[1] = UguiMaker.newImage("mDesk2", transform, "juiceandcup_sprite", "desk2");
		mDesks[2] = UguiMaker.newImage("mDesk2", transform, "juiceandcup_sprite", "desk2");

		mDesks[0].rectTransform.anchoredPosition = new Vector2(500.68f, -309.5f);
		mDesks[1].rectTransform.anchoredPosition = new Vector2(249.15f, -309.5f);
		mDesks[2].rectTransform.anchoredPosition = new Vector2(0, -309.5f);
	}

	public void Begin()
	{
		StartCoroutine("TBegin");
	}

	IEnumerator TBegin()
	{
		// Serves both as the count of animals that have left for their desks and as the slot for
		// the next animal.
		mdata_full_waster_index = 0;
		// Only the first three names of the returned list are used, one per arrival.
		List<string> animal_names = Common.BreakRank(new List<string> { "AnimalCow", "AnimalPanda", "AnimalRabbit", "AnimalSheep" });
		List<string> bottles = new List<string> { "bottle0", "bottle1", "bottle2" };
		{
			mAnimals[mdata_full_waster_index] = ResManager.GetPrefab("juiceandcup_prefab", animal_names[mdata_full_waster_index], transform).GetComponent<JuiceAndCupAnimal>();
			JuiceAndCupAnimal animal = mAnimals[mdata_full_waster_index];
			// Spawns 200 units past the right edge of the screen.
			UguiMaker.InitGameObj(animal.gameObject, transform, animal_names[mdata_full_waster_index], new Vector3(Common.gWidth * 0.5f + 200, -330, 0), Vector3.one);
			animal.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.2f);
			animal.SetBottle(ResManager.GetPrefab("juiceandcup_prefab", bottles[mdata_full_waster_index], transform));
			animal.PlayGo();
			// Index 3 places the animal right after the background, big desk and teacher, so the
			// small desks added later in Init draw over it.
			animal.transform.SetSiblingIndex(3);
			{
				mAudioFootGoLeft = gameObject.AddComponent<AudioSource>();
				mAudioFootGoLeft.clip = ResManager.GetClip("juiceandcup_sound", "脚步声");
				mAudioFootGoLeft.loop = true;
				mAudioFootGoLeft.Play();
				mAudioFootGoLeft.volume = 0.3f;
			}
			// Walks left by go_speed about every 0.01 s and stops on the first step past
			// go_left_posx, so it can overshoot by up to one step.
			while (true)
			{
				animal.transform.localPosition -= new Vector3(animal.go_speed, 0, 0);
				if (animal.transform.localPosition.x < animal.go_left_posx)
				{
					break;
				}
				yield return new WaitForSeconds(0.01f);
			}
			mAudioFootGoLeft.Stop();
			animal.PlayIdleCe();
			JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("小朋友要喝果汁了为他们倒果汁吧" + ApkInfo.GetTipsLastName());

			yield return new WaitForSeconds(0.5f);
			mTeacher.mClick.gameObject.SetActive(true);
			mHand = GuideHandCtl.Create(transform);
			mHand.GuideTipClick(1.3f, 0.7f, true, true, "hand1");
			// Converts the point 30 right and 470 above the teacher's local position into world
			// space for the tap hint.
			mHand.SetClickTipPos(transform.localToWorldMatrix.MultiplyPoint(mTeacher.transform.localPosition + new Vector3(30, 470, 0)));//点击提示的 位置
			mHand.SetClickTipOffsetPos(new Vector3(5, -30, 0), 1);

			// Polls every 0.7 s. The counter only rises in TcallbackFullWaster, so the next animal
			// appears at most 0.7 s after the pour starts, while the previous one may still be
			// walking.
			while (true) {
				yield return new WaitForSeconds(0.7f);

				if (mdata_full_waster_index > 0) {
					//走进来
					break;
				}
			}

		}

		//################################################# 倒第二次果汁

		{
			mAnimals[mdata_full_waster_index] = ResManager.GetPrefab("juiceandcup_prefab", animal_names[mdata_full_waster_index], transform).GetComponent<JuiceAndCupAnimal>();
			JuiceAndCupAnimal animal = mAnimals[mdata_full_waster_index];
			UguiMaker.InitGameObj(animal.gameObject, transform, animal_names[mdata_full_waster_index], new Vector3(Common.gWidth * 0.5f + 200, -330, 0), Vector3.one);
			animal.gameObject.SetActive(true);

			animal.SetBottle(ResManager.GetPrefab("juiceandcup_prefab", bottles[mdata_full_waster_index], transform));
			animal.PlayGo();
			animal.transform.SetSiblingIndex(3);
			// Reuses the footstep source made in the first block, so these blocks only work in
			// this order.
			mAudioFootGoLeft.Play();
			while (true)
			{
				animal.transform.localPosition -= new Vector3(animal.go_speed, 0, 0);
				if (animal.transform.localPosition.x < animal.go_left_posx)
				{
					break;
				}
				yield return new WaitForSeconds(0.01f);
			}
			mAudioFootGoLeft.Stop();
			animal.PlayIdleCe();

			yield return new WaitForSeconds(0.5f);
			mTeacher.mClick.gameObject.SetActive(true);
			mHand.gameObject.SetActive(true);
			mHand.GuideTipClick(1.3f, 0.7f, true, true, "hand1");

			while (true) {
				yield return new WaitForSeconds(0.7f);

				if (mdata_full_waster_index > 1) {
					//走进来
					break;
				}
			}
		}

		//################################################# 倒第3次果汁

		{
			// The third arrival does not wait for the counter; the coroutine ends here, and the
			// rest of the flow continues in TcallbackFullWaster when it reaches 3.
			mAnimals[mdata_full_waster_index] = ResManager.GetPrefab("juiceandcup_prefab", animal_names[mdata_full_waster_index], transform).GetComponent<JuiceAndCupAnimal>();
			JuiceAndCupAnimal animal = mAnimals[mdata_full_waster_index];
			UguiMaker.InitGameObj(animal.gameObject, transform, animal_names[mdata_full_waster_index], new Vector3(Common.gWidth * 0.5f + 200, -330, 0), Vector3.one);
			animal.gameObject.SetActive(true);

			animal.SetBottle(ResManager.GetPrefab("juiceandcup_prefab", bottles[mdata_full_waster_index], transform));
			animal.PlayGo();
			animal.transform.SetSiblingIndex(3);
			mAudioFootGoLeft.Play();
			{

				while (true)
				{
					animal.transform.localPosition -= new Vector3(animal.go_speed, 0, 0);
					if (animal.transform.localPosition.x < animal.go_left_posx)
					{
						break;
					}
					yield return new WaitForSeconds(0.01f);
				}
				mAudioFootGoLeft.Stop();
				animal.PlayIdleCe();

				TopTitleCtl.instance.mSoundTipData.Clean();

				yield return new WaitForSeconds(0.5f);
				mTeacher.mClick.gameObject.SetActive(true);
				mHand.gameObject.SetActive(true);
				mHand.GuideTipClick(1.3f, 0.7f, true, true, "hand1");

			}
		}
	}


	/// <summary>
	/// Throws if called before TBegin has created mHand.
	/// </summary>
	public void callbackHideHand()
	{
		mHand.gameObject.SetActive(false);
	}

	public void callbackFullWaster()
	{
		StartCoroutine(TcallbackFullWaster());
	}

	/// <summary>
	/// Each call sends the oldest waiting animal to the desk matching its arrival index.
	/// </summary>
	IEnumerator TcallbackFullWaster()
	{
		if (null == mAudioFootGoRight)
		{
			mAudioFootGoRight = gameObject.AddComponent<AudioSource>();
			mAudioFootGoRight.clip = ResManager.GetClip("juiceandcup_sound", "脚步声");
			mAudioFootGoRight.loop = true;
			mAudioFootGoRight.volume = 0.3f;
		}
		mAudioFootGoRight.Play();
		// The index is captured before the increment so this call uses the arriving animal's slot
		// and desk. The early increment also lets TBegin's poll release the next animal right
		// away.
		int index = mdata_full_waster_index;
		Vector3 pos_end = new Vector3(mDesks[index].transform.localPosition.x, -338, 0);
		mdata_full_waster_index++;
		JuiceAndCupAnimal animal = mAnimals[index];
		animal.PlayGo();
		animal.transform.localScale = new Vector3(-1, 1, 1);
		while (true)
		{
			// Moves one go_speed step straight toward the desk and stops once the remaining
			// distance is less than one step, then snaps to pos_end.
			animal.transform.localPosition += (pos_end - animal.transform.localPosition).normalized * animal.go_speed;
			if (animal.go_speed > Vector3.Distance(pos_end, animal.transform.localPosition))
			{
				break;
			}
			yield return new WaitForSeconds(0.01f);

		}
		mAudioFootGoRight.Stop();
		animal.transform.localPosition = pos_end;
		animal.transform.localScale = Vector3.one;
		animal.PlayLay();
		// The bottle is moved under this object and made the last sibling, so it draws above the
		// desks and animals and stays in place whatever the animal does next.
		animal.mBottle.SetParent(transform);
		animal.mBottle.SetAsLastSibling();




		// Only the call that delivers the third animal raises the question and the answer buttons.
		if (mdata_full_waster_index == 3)
		{
			JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("三个小朋友杯子里的饮料一样多吗" + ApkInfo.GetTipsLastName());

			Button btn0 = UguiMaker.newButton("btn_error", transform, "juiceandcup_sprite", "btn_error" + ApkInfo.GetTipsLastName());
			Button btn1 = UguiMaker.newButton("btn_correct", transform, "juiceandcup_sprite", "btn_correct" + ApkInfo.GetTipsLastName());
			btn0.onClick.AddListener(OnClkBtnError);
			btn1.onClick.AddListener(OnClkBtnCorrect);
			Vector2 pos0_0 = new Vector2(-250, -500);
			Vector2 pos0_1 = new Vector2(250, -500);
			Vector2 pos1_0 = new Vector2(-250, -350);
			Vector2 pos1_1 = new Vector2(250, -350);
			// Steps of 0.05 give about 20 frames. Easing with sin(i·π/2) makes the buttons rise
			// quickly from y -500 and slow down near -350, and the final assignment snaps them
			// exactly into place.
			for (float i = 0; i < 1; i += 0.05f) {
				btn0.image.rectTransform.anchoredPosition = Vector2.Lerp(pos0_0, pos1_0, Mathf.Sin(Mathf.PI * 0.5f * i));
				btn1.image.rectTransform.anchoredPosition = Vector2.Lerp(pos0_1, pos1_1, Mathf.Sin(Mathf.PI * 0.5f * i));
				yield return new WaitForSeconds(0.01f);
			}
			btn0.image.rectTransform.anchoredPosition = pos1_0;
			btn1.image.rectTransform.anchoredPosition = pos1_1;
		}
	}

	/// <summary>
	/// Expects all three mAnimals slots to be filled, which holds once the buttons exist.
	/// </summary>
	public void OnClkBtnError()
	{
		JuiceAndCupCtl.instance.mSound.PlayShort("按钮点击错误");
		GlobalParam.AddQuesError();
		JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("再仔细想想吧他们的果汁都是从老师那里拿来的" + ApkInfo.GetTipsLastName(), 1, false);
		for (int a = 0; a < mAnimals.Length; a++)
		{
			mAnimals[a].PlayError();
		}
	}

	public void OnClkBtnCorrect()
	{
		JuiceAndCupCtl.instance.mSound.PlayShort("按钮点击正确");
		GlobalParam.AddQuesCorrect();
		StartCoroutine(TGotoGuanka2());
	}

	IEnumerator TGotoGuanka2()
	{
		// Turning off raycasts on both buttons stops them from receiving further clicks while the
		// sequence plays.
		transform.Find("btn_error").GetComponent<Image>().raycastTarget = false;
		transform.Find("btn_correct").GetComponent<Image>().raycastTarget = false;
		for (int a = 0; a < mAnimals.Length; a++)
		{
			mAnimals[a].PlayCorrect();
		}

		UguiMaker.InitGameObj(ResManager.GetPrefab("effect_lihua", "effect_correct", transform).gameObject, transform, "effect_lihua",
		new Vector3(0, -500, 0), Vector3.one).GetComponent<ParticleSystem>().Play();

		JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("礼炮");
		TopTitleCtl.instance.AddStar();
		JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("你真聪明虽然杯子形状不一样" + ApkInfo.GetTipsLastName(), 1, false);
		TopTitleCtl.instance.mSoundTipData.Clean();
		yield return new WaitForSeconds(0.8f);

		Transform btn0 = transform.Find("btn_error");
		Transform btn1 = transform.Find("btn_correct");

		Vector3 pos0 = btn0.localPosition;
		Vector3 pos1 = btn1.localPosition;

		Vector3 pos2 = pos0 + new Vector3(0, -200, 0);
		Vector3 pos3 = pos1 + new Vector3(0, -200, 0);
		// A linear slide 200 units down in about 13 steps of 0.08.
		for (float i = 0; i < 1; i += 0.08f) {
			btn0.localPosition = Vector3.Lerp(pos0, pos2, i);
			btn1.localPosition = Vector3.Lerp(pos1, pos3, i);
			yield return new WaitForSeconds(0.01f);
		}
		// Same size as the background, so fading its alpha from 0 to 200 darkens the whole scene
		// behind the bottles, which are moved to the last siblings just below.
		Image mask = UguiMaker.newImage("mask", transform, "public", "white", true);
		mask.rectTransform.sizeDelta = new Vector2(1734, 960);
		mask.color = new Color32(0, 0, 0, 0);//遮蔽的颜色变化



		List<Transform> bottles = new List<Transform>{
			mAnimals[0].mBottle,
			mAnimals[1].mBottle,
			mAnimals[2].mBottle
		};

		// Built in reverse order, so bottle a starts its move from the position of bottle 2−a.
		List<Vector3> poss0 = new List<Vector3> {
			bottles[2].localPosition,
			bottles[1].localPosition,
			bottles[0].localPosition,
		};

		List<Vector3> poss1 = Common.PosSortByWidth(Common.gWidth, 3, 100);

		List<SkeletonGraphic> bottle_spine = new List<SkeletonGraphic>();
		List<Bone> bottle_bone = new List<Bone>();
		for (int a = 0; a < 3; a++)
		{
			bottles[a].transform.SetAsLastSibling();
			// Children "waster" and "0" must exist or Find returns null and this throws; "1" is
			// optional, so it is checked first.
			bottles[a].transform.Find("waster").gameObject.SetActive(false);//倒水关掉				
			bottles[a].transform.Find("0").gameObject.SetActive(false);//果汁关掉				
			if (null != bottles[a].transform.Find("1"))
			{
				bottles[a].transform.Find("1").gameObject.SetActive(false);//果汁关掉				
			}
			bottle_spine.Add(bottles[a].transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>());
			bottle_spine[bottle_spine.Count - 1].gameObject.SetActive(true);
			// The "shui" bone of each bottle's skeleton later drives where that bottle's stream
			// bar is drawn.
			bottle_bone.Add(bottle_spine[bottle_spine.Count - 1].Skeleton.FindBone("shui"));
		}
		for (float i = 0; i < 1; i += 0.05f)
		{
			mask.color = Color32.Lerp(new Color32(0, 0, 0, 0), new Color32(0, 0, 0, 200), i);//遮蔽的颜色变化
			for (int a = 0; a < 3; a++)
			{
				bottles[a].localPosition = Vector3.Lerp(poss0[a], poss1[a], i);
				bottles[a].localScale = Vector3.Lerp(Vector3.one, new Vector3(2.0f, 2.0f, 1), i);
			}
			yield return new WaitForSeconds(0.01f);
		}


		List<Transform> cuptool = new List<Transform>();
		List<Image> cuptool_waster = new List<Image>();
		List<Image> cuptool_tiao = new List<Image>();
		for (int a = 0; a < 3; a++)
		{
			bottles[a].localPosition = poss1[a];
			bottles[a].localScale = new Vector3(2.0f, 2.0f, 1);
			// Each gauge is a child of its bottle, so it inherits the 2x scale. Creation order
			// sets layering: cuptool0, then the orange stream bar "tiao", then the fill
			// "cuptool2", then cuptool1 on top.
			GameObject cuptool_go = UguiMaker.newGameObject("cuptool", bottles[a].transform);
			cuptool_go.transform.localPosition = new Vector3(80, -700);
			cuptool_go.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			Image Image0 = UguiMaker.newImage("cuptool0", cuptool_go.transform, "juiceandcup_sprite", "cuptool0");
			Image0.rectTransform.anchoredPosition = new Vector2(0, 61.7f);
			Image Image1 = UguiMaker.newImage("tiao", cuptool_go.transform, "public", "white");
			Image1.color = new Color32(254, 150, 40, 255);
			Image1.rectTransform.pivot = new Vector2(0.5f, 1);
			// The stream bar has its pivot at the top and a height of 0, so it grows downward. The
			// fill has its pivot at the bottom, so it grows upward.
			Image1.rectTransform.sizeDelta = new Vector2(8, 0);
			Image Image2 = UguiMaker.newImage("cuptool2", cuptool_go.transform, "juiceandcup_sprite", "cuptool2");
			Image2.rectTransform.pivot = new Vector2(0.5f, 0);
			Image2.rectTransform.sizeDelta = new Vector2(139, 0);
			Image2.rectTransform.anchoredPosition = new Vector2(3.18f, -46.88f);
			Image Image3 = UguiMaker.newImage("cuptool1", cuptool_go.transform, "juiceandcup_sprite", "cuptool1");
			Image3.rectTransform.anchoredPosition = new Vector2(0, 47.06f);

			cuptool.Add(cuptool_go.transform);
			cuptool_waster.Add(Image2);
			cuptool_tiao.Add(Image1);
		}

		float sin0 = 0;
		// Eases all three gauges up from y -700 to -110 in about 29 steps. The x moves from the
		// initial 80 to 38 on the first frame.
		for (float i = 0; i < 1; i += 0.035f)
		{
			sin0 = Mathf.Sin(Mathf.PI * 0.5f * i);
			Vector3 pos = Vector3.Lerp(new Vector3(38, -700, 0), new Vector3(38, -110, 0), sin0);
			cuptool[0].localPosition = pos;
			cuptool[1].localPosition = pos;
			cuptool[2].localPosition = pos;
			yield return new WaitForSeconds(0.01f);
		}

		yield return new WaitForSeconds(0.5f);
		TrackEntry entry0 = bottle_spine[0].AnimationState.SetAnimation(1, "Click", false);
		bottle_spine[0].AnimationState.AddAnimation(1, "Idle_2", true, 0);
		bottle_spine[1].AnimationState.SetAnimation(1, "Click", false);
		bottle_spine[1].AnimationState.AddAnimation(1, "Idle_2", true, 0);
		bottle_spine[2].AnimationState.SetAnimation(1, "Click", false);
		bottle_spine[2].AnimationState.AddAnimation(1, "Idle_2", true, 0);
		// Only the first bottle's Click end is hooked. All three start together, so that one event
		// ends the pouring phase for every gauge.
		entry0.End += CupClickAnimationOver;

		JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("倒水");

		int tiao_target_len = 0;
		Vector3[] tiao_poss = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero };//每根血线动态位置
		Vector3 tiao_size = new Vector3(8, 0);
		Vector3 waster_size = new Vector3(139, 0);
		sin0 = 0;
		bone_animation_play = true;
		cuptool_tiao[0].rectTransform.pivot = new Vector2(0.5f, 1);
		cuptool_tiao[1].rectTransform.pivot = new Vector2(0.5f, 1);
		cuptool_tiao[2].rectTransform.pivot = new Vector2(0.5f, 1);
		// One shared tiao_size and waster_size are applied to all three gauges. The fill levels
		// therefore always match, which is why "correct" is the right answer.
		while (true)
		{
			sin0 += 0.01f;
			// Wobbles the stream width between 6 and 10 as sin0 grows.
			tiao_size.x = (Mathf.Sin(sin0) * 2 + 8);
			// Reads tiao_poss before it is refreshed below, so it uses the previous pass's bone
			// position. On the first pass it is zero, giving a target of 50.
			tiao_target_len = (int)(tiao_poss[0].y + 50);//每根血线高度固定高度为50
			for (int a = 0; a < 3; a++)
			{
				// Maps bone world coordinates to gauge space. For example, a bone at (0, 1) for
				// bottle 0 gives 114·(0, 1) + (-106.54, 147.1) = (-106.54, 261.1).
				tiao_poss[a] = new Vector3(bottle_bone[a].WorldX, bottle_bone[a].WorldY, 0) * bone_scale[a] + bone_offset[a];
			}

			if (bone_animation_play)
			{
				// The stream grows 9 units per pass until it is within 9 of the target, then locks
				// to it. Only at that point does the fill start rising, by 1.8 per pass.
				if (tiao_target_len - cuptool_tiao[0].rectTransform.sizeDelta.y > 9f)
				{
					tiao_size.y += 9;
				}
				else
				{
					tiao_size.y = tiao_target_len;
					waster_size.y += 1.8f;
					cuptool_waster[0].rectTransform.sizeDelta = waster_size;
					cuptool_waster[1].rectTransform.sizeDelta = waster_size;
					cuptool_waster[2].rectTransform.sizeDelta = waster_size;
				}
				for (int a = 0; a < 3; a++)
				{
					cuptool_tiao[a].rectTransform.anchoredPosition3D = tiao_poss[a];
					cuptool_tiao[a].rectTransform.sizeDelta = tiao_size;
				}
			}
			else
			{//关闭果汁
				// After the pour animation ends, the pivot moves to the bottom and y is pinned at
				// -22, so the stream shrinks 9 per pass down toward the fill instead of up.
				if (tiao_size.y > 1)
				{
					tiao_size.y -= 9f;
				}
				else
				{
					tiao_size.y = 0;
				}
				for (int a = 0; a < 3; a++)
				{
					cuptool_tiao[a].rectTransform.pivot = new Vector2(0.5f, 0);
					cuptool_tiao[a].rectTransform.sizeDelta = tiao_size;
					cuptool_tiao[a].rectTransform.anchoredPosition = new Vector2(cuptool_tiao[a].rectTransform.anchoredPosition.x, -22);
				}
				// Checked before adding, so the fill stops at the first height above 111 while
				// rising 1.5 per pass.
				if (waster_size.y > 111)
				{
					break;
				}
				waster_size.y += 1.5f;
				cuptool_waster[0].rectTransform.sizeDelta = waster_size;
				cuptool_waster[1].rectTransform.sizeDelta = waster_size;
				cuptool_waster[2].rectTransform.sizeDelta = waster_size;
			}
			yield return new WaitForSeconds(0.01f);
		}



		yield return new WaitForSeconds(0.5f);
		List<Vector3> bottle_poss0 = new List<Vector3> {
			bottles[0].transform.localPosition,
			bottles[1].transform.localPosition,
			bottles[2].transform.localPosition,
		};
		// Keeps each bottle's x and lowers it to y -50; the empty cups below use the same x so
		// each one lines up under its bottle.
		List<Vector3> bottle_poss1 = new List<Vector3> {
			new Vector3(bottle_poss0[0].x,-50,0),
			new Vector3(bottle_poss0[1].x,-50,0),
			new Vector3(bottle_poss0[2].x,-50,0),
		};

		List<GameObject> emptys = new List<GameObject>();
		List<Vector3> empty_poss0 = new List<Vector3>();
		List<Vector3> empty_poss1 = new List<Vector3>();
		for (int a = 0; a < 3; a++)
		{
			GameObject empty_go = UguiMaker.newGameObject("empty" + a.ToString(), transform);
			empty_go.transform.localScale = new Vector3(0.7f, 0.7f, 1);
			Image img0 = UguiMaker.newImage("img0", empty_go.transform, "juiceandcup_sprite", "empty0");
			Image img1 = UguiMaker.newImage("img1", empty_go.transform, "juiceandcup_sprite", "empty1");
			img0.rectTransform.anchoredPosition = new Vector2(0, 141.7f);
			empty_poss0.Add(new Vector3(bottle_poss1[a].x, 550, 0));
			empty_poss1.Add(new Vector3(bottle_poss1[a].x, 197, 0));
			emptys.Add(empty_go);
		}

		// About 34 eased steps move the gauges to (0, -140), the bottles down, and the empty cups
		// from y 550 to 197 at the same time.
		for (float i = 0; i < 1; i += 0.030f)
		{
			sin0 = Mathf.Sin(Mathf.PI * 0.5f * i);
			for (int a = 0; a < 3; a++)
			{
				cuptool[a].transform.localPosition = Vector3.Lerp(new Vector3(38, -110, 0), new Vector3(0, -140, 0), sin0);
				bottles[a].transform.localPosition = Vector3.Lerp(bottle_poss0[a], bottle_poss1[a], sin0);
				emptys[a].transform.localPosition = Vector3.Lerp(empty_poss0[a], empty_poss1[a], sin0);
			}

			yield return new WaitForSeconds(0.01f);
		}



		// The next scene is loaded after a fixed 11 s pause.
		yield return new WaitForSeconds(11);
		JuiceAndCupCtl.instance.GotoScene("guanka2");
	}

	/// <summary>
	/// Hooked to the End event of the first bottle's Click entry; it only flips the flag that the
	/// gauge loop checks on each pass.
	/// </summary>
	public void CupClickAnimationOver(Spine.AnimationState state, int trackIndex)
	{
		bone_animation_play = false;//动画播放完毕
	}

}
