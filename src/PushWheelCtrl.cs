/*
 * Runs the push-wheel scene as a two-level sequence. Awake publishes the instance that level
 * objects reach through gInstanse, Start marks the scene type and loads level 1, and TInit adds
 * the scene's SoundManager and starts the background loop. Finishing level 1 adds a star, builds
 * level 2 and destroys level 1. Finishing level 2 shows the game-over panel, whose callback tears
 * level 2 down and restarts at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PushWheelCtrl : BaseScene
{

    #region 属性参数
    public static PushWheelCtrl gInstanse;
    [HideInInspector]
    public PushWheelF PWF;
    [HideInInspector]
    public PushWheelS PWS;
    [HideInInspector]
    private SoundManager mSound;
    private int mGuakaData { get; set; }
    #endregion 属性参数

    #region 回调函数
    private void Awake()
    {
        // Set in Awake so it exists before Start builds a level whose objects read it.
        gInstanse = this;
    }

    #endregion 回调函数

    #region 辅助函数
    private void Start()
    {
        mSceneType = SceneEnum.PushWheel;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }
    private IEnumerator TInit()
    {
        mGuakaData = 1;
        SetLevel(mGuakaData);
        yield return new WaitForSeconds(0.1f);
        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("equalandunequal_sound");
        }
        TopTitleCtl.instance.Reset();
        mSound.PlayBg("bgmusic_loop2","bgmusic_loop2", 0.1f);
    }

    /// <summary>
    /// 切换关卡
    /// </summary>
    /// <param name="_guankaData"></param>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        // A level object is made only when its field is null. After Destroy, Unity's null check
        // reports true, so a destroyed level is rebuilt on the next call. Values other than 1 and
        // 2 do nothing.
        switch (_guankaData)
        {
            case 1:
                if (PWF == null)
                {
                    PWF = UguiMaker.newGameObject("guanka1", transform).AddComponent<PushWheelF>();
                }
                PWF.Init();
                break;

            case 2:
                if (PWS == null)
                {
                    PWS = UguiMaker.newGameObject("guanka2", transform).AddComponent<PushWheelS>();
                }
                PWS.Init();
                break;
            default:
                break;
        }
    }
    #endregion 辅助函数

    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
        // Destroyed only after level 2 has started building.
        Destroy(PWF.gameObject);
    }
    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }
    private void Reset()
    {
        Destroy(PWS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop2","bgmusic_loop2", 0.1f);
    }
}
