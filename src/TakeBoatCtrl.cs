/*
 * Runs two levels in order: level one is built at start, and finishing it adds a star and swaps to
 * level two. Finishing level two stops the music and shows the game-over panel, whose callback
 * resets to level one. gInstanse gives other components access to this controller, its levels and
 * its sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System;

public class TakeBoatCtrl : BaseScene {

	public static TakeBoatCtrl gInstanse;
	[HideInInspector]
	public TBFScene TBF;
	[HideInInspector]
	public TBSene TBS;
	[HideInInspector]
	public SoundManager mSound;

	int mGuakaData;

	private void Awake()
	{
		// Set in Awake, which runs before Start, so the level objects that Start later creates can
		// reach the controller.
		gInstanse = this;
	}
	void Start () {
		mSceneType = SceneEnum.TakeBoat;
		CallLoadFinishEvent ();
		StartCoroutine (TInit ());
	}

	/// <summary>
	/// data:卡关
	/// </summary>
	IEnumerator TInit () {
		mGuakaData = 1;
		SetLevel (mGuakaData);
		if (mSound == null) {
			mSound = gameObject.AddComponent<SoundManager> ();
            mSound.SetAbName("takeboat_sound");
		}
		yield return new WaitForSeconds (0.1f);
		mSound.PlayBg ("bgmusic_loop6","bgmusic_loop6", 0.1f);
		yield return new WaitForSeconds (2f);
		TopTitleCtl.instance.Reset ();
		TopTitleCtl.instance.SetFontSizeEn (30);
	}
	public void SetLevel(int _guankaData)
	{
		mGuakaData = _guankaData;
		switch (_guankaData) {
		case 1:
			if (TBF == null) {
				TBF = UguiMaker.newGameObject ("guanka1", this.transform).AddComponent<TBFScene> ();
			}
			TBF.Init ();
			break;
		case 2:
			if (TBS == null) {
				TBS = UguiMaker.newGameObject ("guanka2", this.transform).AddComponent<TBSene> ();
			} 
			TBS.Init ();
			break;
		default:
			break;
		}
	}
	public void CallBackFinish1()
	{	
		TopTitleCtl.instance.AddStar ();
		SetLevel (2);
		// Unity's overloaded null check makes TBF read as null once it is destroyed, so a later
		// SetLevel(1) builds a new level.
		Destroy (TBF.gameObject);
	}
	public void CallBackFinish2()
	{	
		TopTitleCtl.instance.AddStar ();
		mSound.StopBg ();
		GameOverCtl.GetInstance().Show (2,new Action(Reset));
	}

    private void Reset()
    {
        Destroy(TBS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        // Destroy only takes effect at the end of the frame, so the reference is cleared here so
        // that a later SetLevel(2) creates a new level object.
        TBS = null;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);

    }
}
