/*
 * Runs a two-level cake-dividing scene. Start launches a coroutine that opens level 1 and the
 * background music. Finishing level 1 destroys it, awards a star and builds level 2. Finishing
 * level 2 awards a star, stops the music and shows the game-over panel, whose callback destroys
 * level 2 and restarts from level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;

public class DividingACakeCtrl : BaseScene
{
    public static DividingACakeCtrl gInstanse;
    [HideInInspector]
    public DividingACakeLevel1 DAC1;
    [HideInInspector]
    public DividingACakeLevel2 DAC2;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    private void Awake()
    {
        gInstanse = this;
    }

    private void Start()
    {
        mSceneType = SceneEnum.DividingACake;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }


    IEnumerator TInit()
    {
        mGuakaData = 1;
        SetLevel(mGuakaData);
        if (mSound == null)
        {
            // The sound manager is created only once, so Reset reuses it and restarts the music
            // with the synchronous PlayBg.
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("dividingacake_sound");
        }
        yield return new WaitForSeconds(0.2f);
        mSound.PlayBgAsync("bgmusic_loop5", "bgmusic_loop5", 0.1f);
        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
        yield break;
    }

    /// <summary>
    /// 关卡设定
    /// </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                // A destroyed level compares equal to null under Unity's equality, so after
                // CallBackFinish1 destroys it, a replay builds a fresh object here instead of
                // calling Init on a dead one.
                if (DAC1 == null)
                {
                    DAC1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<DividingACakeLevel1>();
                }
                DAC1.Init();
                break;
            case 2:
                if (DAC2 == null)
                {
                    DAC2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<DividingACakeLevel2>();
                }
                DAC2.Init();
                break;
            // Any other number is only recorded, and no level is built.
            default:
                break;
        }
    }

    public void CallBackFinish1()
    {
        Destroy(DAC1.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }



    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        // Reset is the callback passed here, so the scene starts over at level 1 when the panel
        // invokes it.
        GameOverCtl.GetInstance().Show(2, Reset);
    }

    private void Reset()
    {
        Destroy(DAC2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop5", "bgmusic_loop5", 0.1f);
    }
}
