/*
 * Runs a two-level scene. Awake sets the static instance and adds a sound component. Start reports
 * that loading is finished and runs TInit, which makes the background once and opens level 2.
 * SetLevel creates each level object under this transform when it does not exist yet, then calls
 * its Init. CallBackFinish2 destroys level 2, adds a star and opens level 3. CallBackFinish3 adds
 * a star, stops the music and shows the game-over panel with Reset as its replay action. Reset
 * destroys level 3, restores the background and starts again from level 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 认识半圆形：先切披萨（第二关，30秒内切成半圆），再给湖边的半圆形涂色（第三关）。
/// 关卡都挂在本物体下，第三关从父物体里找背景 "bg" 换图。
/// </summary>
public class KnowSemicircleCtrl : BaseScene
{
    public static KnowSemicircleCtrl gInstanse;
    [HideInInspector]
    public SoundManager mSound;

    private KnowSemicircleLevel2 KS2;
    private KnowSemicircleLevel3 KS3;
    private int mGuakaData = 0;
    private RawImage bg { get; set; }

    void Awake()
    {
        gInstanse = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("knowsemicircle_sound");
    }

    void Start()
    {
        mSceneType = SceneEnum.KnowSemicircle;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // The background is only built when none exists yet, so the scene keeps a single "bg"
        // object.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "knowsemicircle_texture", "bg2", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
        }
        // Levels are numbered from 2. SetLevel only reacts to 2 and 3; any other value just
        // updates mGuakaData.
        mGuakaData = 2;
        SetLevel(mGuakaData);
        yield return new WaitForSeconds(0.2f);
        mSound.PlayBgAsync("bgmusic_loop6", "bgmusic_loop6", 0.1f);
        yield return new WaitForSeconds(1.0f);
        TopTitleCtl.instance.Reset();
    }

    /// <summary> 设置关卡 </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 2:
                // CallBackFinish2 destroys level 2's object, and Unity then treats the destroyed
                // component as null. So after a Reset this check builds a fresh level 2 instead of
                // reusing the dead one.
                if (KS2 == null)
                    KS2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<KnowSemicircleLevel2>();
                KS2.Init();
                break;
            case 3:
                if (KS3 == null)
                    KS3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<KnowSemicircleLevel3>();
                KS3.Init();
                break;
        }
    }

    /// <summary> 回调函数：切披萨结束 </summary>
    public void CallBackFinish2()
    {
        Destroy(KS2.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(3);
    }

    /// <summary> 回调函数：涂色完成 </summary>
    public void CallBackFinish3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }

    private void Reset()
    {
        if (null != KS3)
            Destroy(KS3.gameObject);
        // Puts the background back to the same bg2 texture that TInit created it with.
        bg.texture = ResManager.GetTexture("knowsemicircle_texture", "bg2", LoadResourcesEnum.Ab);
        TopTitleCtl.instance.Reset();
        SetLevel(2);
        // CallBackFinish3 stopped the music before the game-over panel, so replay starts it again
        // here.
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }
}
