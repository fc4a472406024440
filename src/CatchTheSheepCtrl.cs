/*
 * Runs the sheep-catching scene. It exposes itself through gInstanse, starts level one and plays
 * background music. Its public finish callbacks move play from level one to level two and, after
 * game over, back to level one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CatchTheSheepCtrl : BaseScene
{

	public static CatchTheSheepCtrl gInstanse;
	#region 变量
	/// <summary> 第一关. </summary>
	[HideInInspector] public CatchTheSheepLevel1 CS1;
	/// <summary> 第二关. </summary>
	[HideInInspector] public CatchTheSheepLevel2 CS2;
	/// <summary> 音效. </summary>
	[HideInInspector] public SoundManager mSound;

	int mGuakaData;
	#endregion


	void 
	Awake()
	{
		gInstanse = this;
	}

	// Use this for initialization
	void 
	Start () 
	{
		mSceneType = SceneEnum.CatchTheSheep;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}


	/// <summary>
	/// The title bar is reset only after a 1 s wait, once the level and the sound have started.
	/// </summary>
	IEnumerator
	TInit()
	{
		mGuakaData = 1;
		SetLevel(mGuakaData);
		if (mSound == null)
		{
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("catchthesheep_sound");
		}
		mSound.PlayBgAsync("bgmusic_loop4", "bgmusic_loop4", 0.1f);
		yield return new WaitForSeconds(1f);
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(30);
	}

	public void
	SetLevel(int _guankaData)
	{
		mGuakaData = _guankaData;
		// Each level object is created once under this transform and re-initialised on every call;
		// other numbers do nothing.
		switch(_guankaData)
		{
			case 1:
			if (CS1 == null)
			{
				CS1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<CatchTheSheepLevel1>();
			}
			CS1.Init();
			break;
			case 2:
			if (CS2 == null)
			{
				CS2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<CatchTheSheepLevel2>();
			}
			CS2.Init();
			break;
			default:break;
		}
	}

	/// <summary>
	/// 回调函数.
	/// </summary>
	public void
	CallBackFinish1()
	{
		// After Destroy, CS1 compares equal to null in Unity, so a later SetLevel(1) builds a
		// fresh level.
		Destroy(CS1.gameObject);
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
	}

	/// <summary>
	/// 回调函数.
	/// </summary>
	public void
	CallBackFinish2()
	{
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		// Reset is passed as the callback for the game-over panel; it destroys level two and
		// restarts at level one with the music.
		GameOverCtl.GetInstance().Show(2, Reset);
	}



	void
	Reset()
	{
		Destroy(CS2.gameObject);
		TopTitleCtl.instance.Reset();
		mGuakaData = 1;
		SetLevel(mGuakaData);
		mSound.PlayBg("bgmusic_loop4", "bgmusic_loop4", 0.1f);
	}
}
