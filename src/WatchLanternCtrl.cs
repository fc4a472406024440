/*
 * Hosts the two activities and steps between them: level 1 runs WFScene, level 2 runs WSSene, and
 * finishing level 2 shows the game-over panel, whose callback restarts at level 1. It exposes
 * itself through gInstanse and shares mSound, which both activities use to play clips.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class WatchLanternCtrl : BaseScene {

	public static WatchLanternCtrl gInstanse;

	GameObject bg {get;set;}

	[HideInInspector]
	public	WFScene	WFS;
	[HideInInspector]
	public WSSene WSS;

	[HideInInspector]
	public SoundManager mSound;
	int mGuakaData;

	void Awake()
	{
		// Set in Awake so that components created from Start onward can reach it.
		gInstanse = this;
	}
	// Use this for initialization
	void Start () {
		mSceneType = SceneEnum.PushWheel;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}
	private IEnumerator TInit()
	{
		bg = UguiMaker.newGameObject("bg",transform);
		BgCtrl bc = bg.AddComponent<BgCtrl>();
		bc.Init();
		mGuakaData = 1;
		// SetLevel runs before mSound exists. WFScene's TInit waits 0.1 seconds before its first
		// sound, and by then mSound has been added below.
		SetLevel(mGuakaData);

		if (mSound == null) {
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("watchlantern_sound");
		}
		yield return new WaitForSeconds(0.1f);
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(30);
		mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7",0.1f);
	}

	public void SetLevel(int _guankaData)
	{
		BgCtrl bc = bg.GetComponent<BgCtrl>();
		mGuakaData = _guankaData;
		// Values other than 1 and 2 only record the level.
		switch(_guankaData)
		{
		case 1:
			bc.BgMoveDown();
			// A destroyed WFS compares equal to null in Unity, so after CallBackFinish1 and Reset
			// a fresh activity is created here.
			if (WFS == null) {
				WFS = UguiMaker.newGameObject("guanka1",transform).AddComponent<WFScene>();
			}
			WFS.Init();

			break;
		case 2:
			bc.BgMoveUp();
			if (WSS == null) {
				WSS = UguiMaker.newGameObject("guanka2",transform).AddComponent<WSSene>();
			}
			WSS.Init();
			break;
		default:
			break;
		}

	}

	public void CallBackFinish1()
	{
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
		Destroy(WFS.gameObject);
	}

	public void CallBackFinish2()
	{
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		// Reset is handed to the game-over panel as its callback.
		GameOverCtl.GetInstance().Show(2,Reset);
	}
	private void Reset()
	{
		Destroy(WSS.gameObject);
		TopTitleCtl.instance.Reset();
		mGuakaData = 1;
		SetLevel(mGuakaData);
		mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7",0.1f);
	}

}
