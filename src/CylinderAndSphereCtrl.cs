/*
 * Runs a three-level scene. SetLevel builds each level's object under this transform the first
 * time and calls its Init every time. Each level reports completion through CallBackFinish1, 2 or
 * 3, which adds a star and opens the next level. The last callback stops the music and shows the
 * game-over panel with Reset as its callback, and Reset destroys level 3 and restarts at level 1.
 * Levels reach this controller and its SoundManager through the static gInstanse set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 圆柱体与球体：第一关认识圆柱体和球体，第二关在台子上圈出圆柱体（第二轮球体），第三关在图画里圈出圆柱体（第二轮球体）。
/// 后一关的背景滑进来盖住前一关后由后一关删掉前一关。
/// </summary>
public class CylinderAndSphereCtrl : BaseScene
{
    public static CylinderAndSphereCtrl gInstanse;
    [HideInInspector]
    public CylinderAndSphereLevel1 CAS1;
    [HideInInspector]
    public CylinderAndSphereLevel2 CAS2;
    [HideInInspector]
    public CylinderAndSphereLevel3 CAS3;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData = 0;

    void Awake()
    {
        // Set in Awake so the instance exists before any level's Start or Init looks it up.
        gInstanse = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("cylinderandsphere_sound");
    }

    void Start()
    {
        mSceneType = SceneEnum.CylinderAndSphere;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // The level is built before the music starts, which happens 0.2 s later, and the title bar
        // is reset a second after that.
        mGuakaData = 1;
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
            case 1:
                // Unity's == also reports a destroyed component as null, so a level whose object
                // was destroyed is created again here rather than reused.
                if (CAS1 == null)
                    CAS1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<CylinderAndSphereLevel1>();
                CAS1.Init();
                break;
            case 2:
                if (CAS2 == null)
                    CAS2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<CylinderAndSphereLevel2>();
                CAS2.Init();
                break;
            case 3:
                if (CAS3 == null)
                    CAS3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<CylinderAndSphereLevel3>();
                CAS3.Init();
                break;
        }
    }

    /// <summary> 回调函数：第二关删掉第一关 </summary>
    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }

    /// <summary> 回调函数：第三关删掉第二关 </summary>
    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(3);
    }

    /// <summary> 回调函数 </summary>
    public void CallBackFinish3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(3, Reset);
    }

    private void Reset()
    {
        // Only level 3 is destroyed here; SetLevel(1) below rebuilds or re-initialises level 1.
        if (null != CAS3)
            Destroy(CAS3.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }
}
