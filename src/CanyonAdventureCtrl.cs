/*
 * Runs the scene as two levels in sequence. TInit opens level 1, sets up sound and resets the
 * title after two seconds. Finishing level 1 opens level 2, and finishing level 2 shows the
 * game-over panel, whose Reset callback returns to level 1.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CanyonAdventureCtrl : BaseScene
{
	public static CanyonAdventureCtrl gInstanse;

	[HideInInspector]
	public CanyonAdventureLevel1 CA1;
	[HideInInspector]
	public CanyonAdventureLevel2 CA2;
	[HideInInspector]
	public SoundManager mSound;

	private int mGuakaData;

	private RawImage bg { get; set; }

	void Awake()
	{
		// Set in Awake so other components can reach gInstanse during their own Start.
		gInstanse = this;
	}

	void Start()
	{
		mSceneType = SceneEnum.CanyonAdventure;
		CallLoadFinishEvent ();
		StartCoroutine (TInit());
	}

	private IEnumerator TInit()
	{
		mGuakaData = 1;
		SetLevel (mGuakaData);

		if (mSound == null) {
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("canyonadventure_sound");
		}
		mSound.PlayBg ("bgmusic_loop6","bgmusic_loop6",0.1f);
		yield return new WaitForSeconds (2);
		TopTitleCtl.instance.Reset ();
		TopTitleCtl.instance.SetFontSizeEn (30);
	}

	public void SetLevel(int _guankaData)
	{
		mGuakaData = _guankaData;
		switch (_guankaData) {
		case 1:
			// Unity's null check is true for a destroyed object, so a level destroyed by
			// CallBackFinish1 or Reset is built again. Other numbers do nothing.
			if(CA1 == null){
				CA1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<CanyonAdventureLevel1>();
			}
			CA1.Init();
			break;
		case 2:
			if(CA2 == null){
				CA2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<CanyonAdventureLevel2>();
			}
			CA2.Init();
			break;
		default:
				break;
		}
	}

	public void CallBackFinish1()
	{
		Destroy (CA1.gameObject);
		TopTitleCtl.instance.AddStar ();
		SetLevel (2);
	}

	public void CallBackFinish2()
	{
		TopTitleCtl.instance.AddStar ();
		mSound.StopBg ();
		GameOverCtl.GetInstance ().Show (2, Reset);
	}

	private void Reset()
	{
		Destroy (CA2.gameObject);
		TopTitleCtl.instance.Reset ();
		mGuakaData = 1;
		SetLevel (mGuakaData);
		mSound.PlayBg ("bgmusic_loop6","bgmusic_loop6",0.1f);
	}

}
