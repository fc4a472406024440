/*
 * Runs the trapezoid scene. A static gInstanse set in Awake gives the level objects access to the
 * sound manager and TF. Start begins level 1. CallBackFinish1 awards a star and moves to level 2.
 * CallBackFinish2 awards a star, stops the music and shows the game-over panel, whose Reset
 * callback destroys level 2 and restarts from level 1.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TrapezoidFeatureCtrl : BaseScene {
	public static TrapezoidFeatureCtrl gInstanse;
    [HideInInspector]
    public TrapF TF;
    [HideInInspector]
    public TrapS TS;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    private void Awake() {
		gInstanse = this;
	}
	// Use this for initialization
	void Start () {
        mSceneType = SceneEnum.TrapezoidFeature;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }
    IEnumerator TInit() {
        mGuakaData = 1;
        SetLevel(mGuakaData);
        // The sound manager is created once. Music starts 0.1 s later and the title bar is reset a
        // second after that.
        if (mSound == null) {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("trapezoidfeature_sound");
        }
        yield return new WaitForSeconds(0.1f);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }
    public void SetLevel(int _guankaData) {
        mGuakaData = _guankaData;
        switch (_guankaData) {
            case 1:
                // Each level object is created once and reused; Init runs again on every entry.
                if (TF == null) {
                    TF = UguiMaker.newGameObject("guanka1", transform).AddComponent<TrapF>();
                }
                TF.Init();
                break;
            case 2:
                if (TS == null) {
                    TS = UguiMaker.newGameObject("guanka2", transform).AddComponent<TrapS>();
                }
                TS.Init();
                break;
            default:
                break;
        }
    }
    public void CallBackFinish1() {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }
    public void CallBackFinish2() {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, new Action(Reset));
    }
    private void Reset() {
        // After Destroy, TS compares equal to null under Unity's object equality, so the next
        // SetLevel(2) builds a fresh one. TF is kept and re-initialized.
        GameObject.Destroy(TS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }
}
