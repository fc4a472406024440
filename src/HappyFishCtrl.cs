/*
 * Runs a two-stage fish game scene: after a short wait it builds stage one, then adds a
 * SoundManager once, resets the title bar and plays looping background music. Finishing stage one
 * adds a star, builds stage two and destroys stage one. Stage two's finish coroutine waits two
 * seconds, disables its buttons, adds a star, stops the music and shows the game-over panel, whose
 * callback Reset removes stage two and starts again at stage one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;

public class HappyFishCtrl : BaseScene
{
	public static HappyFishCtrl gInstanse;

	public HappyFishCtrl() { }

	void Awake()
	{
		gInstanse = this;
	}

	[HideInInspector]
	public HFLeve1 HF1;
	[HideInInspector]
	public HFLevel2 HF2;

	[HideInInspector]
	public bool isFirst = true;
	[HideInInspector]
	public bool isSecond = true;

	void Start()
	{
		mSceneType = SceneEnum.HappyFish;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}

	void Reset()
	{
		// A destroyed Unity object compares equal to null, so a later SetLevel(2) builds a fresh
		// stage two.
		Destroy(HF2.gameObject);
		TopTitleCtl.instance.Reset();
		mGuakaData = 1;
		pro = false;
		secondEnd = false;
		SetLevel(mGuakaData);
		// Reset uses mSound, so TInit must have created it first.
		mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7", 0.1f);
	}

	SoundManager mSound;
	int mGuakaData;

	[HideInInspector]
	public bool pro =false;
	[HideInInspector]
	public bool secondEnd = false;

	IEnumerator TInit()
	{
		yield return new WaitForSeconds(.001f);
		mGuakaData = 1;
		SetLevel(mGuakaData);
		yield return new WaitForSeconds(.1f);
		if (mSound == null)
		{
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("littleanimalfriends_sound");
		}
		TopTitleCtl.instance.Reset();
		mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7", 0.2f);
	}

	/// <summary>
	/// Each stage object is created under this transform only when its field is null, but Init runs
	/// on every call; any number other than 1 or 2 only records the number.
	/// </summary>
	public void SetLevel(int _guankaData)
	{
		mGuakaData = _guankaData;
		switch (_guankaData)
		{
			case 1:
				if (HF1 == null)
				{
					HF1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<HFLeve1>();
				}
				HF1.Init();
				break;
			case 2:
				if (HF2 == null)
				{
					HF2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<HFLevel2>();
				}
				HF2.Init();
				break;
			default:
				break;
		}
	}


	public void CallBackFinish1()
	{
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
		// Stage one is removed after stage two is set up, and SetLevel(1) in Reset then builds a
		// new one.
		Destroy(HF1.gameObject);
	}

	public IEnumerator CallBackFinish2()
	{
		secondEnd = true;
		yield return new WaitForSeconds(2);
		HF2.ProhibbitButton();
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		isFirst = false;
		GameOverCtl.GetInstance().Show(2, Reset);
	}
}
