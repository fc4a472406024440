/*
 * Runs three puzzle levels in order, 4×4, 5×5 and 6×6, each built as a new child object by
 * SetLevel. Each finish callback adds a star. The first two destroy their level and start the next
 * one. The last stops the music and shows the game-over panel, whose replay callback Reset
 * destroys the 6×6 level and starts again from level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 正方形拼图：第一关 4×4，再 5×5，最后 6×6。每关把拼块拖满格子后进入下一关
/// </summary>
public class SquarePuzzleCtrl : BaseScene
{
	public static SquarePuzzleCtrl gInstanse;
	[HideInInspector]
	public SquarePuzzleLevel1 SP1;
	[HideInInspector]
	public SquarePuzzleLevel1_2 SP1_2;
	[HideInInspector]
	public SquarePuzzleLevel2 SP2;

	[HideInInspector]
	public SoundManager mSound;

	void Awake()
	{
		gInstanse = this;
	}

	void Start()
	{
		mSceneType = SceneEnum.SquarePuzzle;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		if (mSound == null)
		{
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("squarepuzzle_sound");
		}
		SetLevel(1);
		yield return new WaitForSeconds(0.2f);
		mSound.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.1f);
		yield return new WaitForSeconds(1.0f);
		TopTitleCtl.instance.Reset();
	}

	/// <summary> 设置关卡 1:4×4 2:5×5 3:6×6 </summary>
	public void SetLevel(int _level)
	{
		// Any other number creates nothing.
		switch (_level)
		{
			case 1:
				SP1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<SquarePuzzleLevel1>();
				SP1.Init();
				break;
			case 2:
				SP1_2 = UguiMaker.newGameObject("guanka1_2", transform).AddComponent<SquarePuzzleLevel1_2>();
				SP1_2.Init();
				break;
			case 3:
				SP2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<SquarePuzzleLevel2>();
				SP2.Init();
				break;
		}
	}

	//SPShape 按 SP1、SP1_2、SP2 中第一个不为空的关卡回调，所以做完的关卡要销毁并置空
	public void CallBackFinish1()
	{
		Destroy(SP1.gameObject);
		SP1 = null;
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
	}
	public void CallBackFinish1_2()
	{
		Destroy(SP1_2.gameObject);
		SP1_2 = null;
		TopTitleCtl.instance.AddStar();
		SetLevel(3);
	}
	public void CallBackFinish2()
	{
		// The 6×6 level is left in place here and is destroyed by Reset instead.
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		GameOverCtl.GetInstance().Show(3, Reset);
	}

	void Reset()
	{
		// Reached only as the replay callback passed by CallBackFinish2, so SP2 is the level still
		// on screen.
		Destroy(SP2.gameObject);
		SP2 = null;
		TopTitleCtl.instance.Reset();
		SetLevel(1);
		mSound.PlayBg("bgmusic_loop2", "bgmusic_loop2", 0.1f);
	}
}
