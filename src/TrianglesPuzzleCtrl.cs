/*
 * Runs the triangles-puzzle scene. Awake publishes the instance as gInstanse so shapes can reach
 * mSound, and Start builds the background once, opens level 1, adds the SoundManager and starts
 * the music. Finishing level 1 destroys it and opens level 2. Finishing level 2 shows the
 * game-over panel, whose Reset callback destroys level 2 and starts again at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrianglesPuzzleCtrl : BaseScene
{

	public static TrianglesPuzzleCtrl gInstanse;
	[HideInInspector]
	public TrianglesPuzzleLevel1 TP1;
	[HideInInspector]
	public TrianglesPuzzleLevel2 TP2;

	[HideInInspector]
	public SoundManager mSound;

	private int mGuakaData = 0;

	private RawImage bg { get; set; }

	void Awake()
	{
		gInstanse = this;
	}

	// Use this for initialization
	void Start()
	{
        mSceneType = SceneEnum.TrianglesPuzzle;

        CallLoadFinishEvent();
        StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		if (bg==null)
		{
				bg = UguiMaker.newRawImage("bg", this.transform, "trianglespuzzle_texture","bg",false);
				UguiMaker.InitGameObj(bg.gameObject, this.transform, "bg", Vector3.zero, Vector3.one);

				GameObject g1 = ResManager.GetPrefab("effect_shine", "effect_shine");
				UguiMaker.InitGameObj(g1, bg.transform, "bgeffect", new Vector3(0, 0, -2400f), Vector3.one);
				var ps1 = g1.GetComponent<ParticleSystem>();
				if(!ps1.isPlaying)
				{
					ps1.Play();
				}
		}

		mGuakaData = 1;
		// Level 1 is set up before mSound is added below, so the sound manager exists only from
		// that point on.
		SetLevel(mGuakaData);

		if (mSound == null)
		{
			mSound = this.gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("trianglespuzzle_sound");
		}
		yield return new WaitForSeconds(0.2f);
		mSound.PlayBgAsync("bgmusic_loop6", "bgmusic_loop6", 0.1f);
		yield return new WaitForSeconds(1.0f);
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(30);
	}

	/// <summary> 设置关卡 </summary>
	public void SetLevel(int _guankaData)
	{
		mGuakaData = _guankaData;
		switch (_guankaData)
		{
			case 1:
				// Each level object is created once and then reused, and Init runs on every call.
				// Values other than 1 and 2 only store the number.
				if (TP1 == null)
				{
					TP1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<TrianglesPuzzleLevel1>();
				}
				TP1.Init();
				break;
			case 2:
				if (TP2 == null)
				{
					TP2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<TrianglesPuzzleLevel2>();
				}
				TP2.Init();
				break;
			default:
				break;
		}
	}

	/// <summary> 回调函数 </summary>
	public void CallBackFinish1()
	{
		Destroy(TP1.gameObject);
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
	}
	/// <summary> 回调函数 </summary>
	public void CallBackFinish2()
	{
		TopTitleCtl.instance.AddStar();
        mSound.StopBg();
		GameOverCtl.GetInstance().Show(2, Reset);
	}

    
    private void Reset()
    {
        // A destroyed Unity object compares equal to null, so a later SetLevel(2) builds a fresh
        // TP2. SetLevel(1) below does the same for the TP1 destroyed in CallBackFinish1.
        Destroy(TP2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }
}
