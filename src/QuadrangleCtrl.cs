/*
 * Drives a two-level quadrangle game. Start builds level 1, adds a SoundManager if none is set and
 * loops background music, then resets the top title bar a second later. When level 1 finishes it
 * is destroyed, a star is added and level 2 is built. When level 2 finishes a star is added, the
 * music stops and the game-over panel opens, whose Reset callback destroys level 2 and restarts
 * from level 1. Levels reach this object and its mSound through gInstanse, which is set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class QuadrangleCtrl : BaseScene{
    public static QuadrangleCtrl gInstanse;

    [HideInInspector]
    public QuadrangleLevel1 QR1;
    [HideInInspector]
    public QuadrangleLevel2 QR2;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    private void Awake()
    {
        gInstanse = this;
    }

    // Use this for initialization
    void Start () {
        mSceneType = SceneEnum.Quadrangle;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        mGuakaData = 1;
        SetLevel(mGuakaData);

        //背景音乐
        if (mSound == null)
        {
            mSound = this.gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("quadrangle_sound");
        }
        mSound.PlayBgAsync("bgmusic_loop4", "bgmusic_loop4", 0.1f);

        yield return new WaitForSeconds(1);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
        yield break;
    }


    /// <summary>
    /// Creates each level object only on first use but calls Init on every call; numbers other than
    /// 1 and 2 do nothing.
    /// </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                if (QR1 == null)
                {
                    GameObject obj = UguiMaker.newGameObject("guanka1", this.transform);
                    QR1 = obj.AddComponent<QuadrangleLevel1>();
                }
                QR1.Init();
                break;
            case 2:
                if (QR2 == null)
                {
                    GameObject obj = UguiMaker.newGameObject("guanka2", this.transform);
                    QR2 = obj.AddComponent<QuadrangleLevel2>();
                }
                QR2.Init();
                break;
            default:
                break;
        }
    }

    public void CallBackFinish1()
    {
        Destroy(QR1.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }

    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }

    void Reset()
    {
        // Unity treats destroyed objects as equal to null, so the SetLevel(1) below builds a fresh
        // level 1 in place of the one destroyed in CallBackFinish1.
        Destroy(QR2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop4", "bgmusic_loop4", 0.1f);
    }
}
