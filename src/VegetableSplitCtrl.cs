/*
 * Runs a three-level vegetable scene. On start it creates a background, shows level 1, then adds a
 * sound manager and starts background music. Each level object is created once under this
 * transform and re-initialised through SetLevel. Finishing level 1 or 2 adds a star and advances.
 * Finishing level 3 stops the music and shows a game-over panel whose callback, Reset, restarts
 * from level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VegetableSplitCtrl : BaseScene {
    /// <summary>
    /// Points at the most recently awakened instance; it is set in Awake, before Start runs.
    /// </summary>
    public static VegetableSplitCtrl gInstanse;

    private RawImage mBG { get; set; }

    private VegetableLevel1 VegetableLevel1;
    private VegetableLevel2 VegetableLevel2;
    private VegetableLevel3 VegetableLevel3;
    private SoundManager mSound;
    private int mGuakaData;

    public SkeletonGraphic mKBaby;

    void Awake()
    {
        gInstanse = this;
    }

    void Start () {
        mSceneType = SceneEnum.VegetableSplit;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    void Reset()
    {
        // Only level 3 is destroyed. Unity's null check then treats the field as null, so reaching
        // level 3 again builds a fresh one while levels 1 and 2 are reused.
        Destroy(VegetableLevel3.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop3", "bgmusic_loop3", 0.2f);
    }

    IEnumerator TInit()
    {
        if (mBG == null)
        {
            mBG = UguiMaker.newRawImage("bg", transform, "vegetablesplit_texture", "bg1", false);
        }
        yield return new WaitForSeconds(0.1f);
        mGuakaData = 1;
        SetLevel(mGuakaData);
        yield return new WaitForSeconds(0.1f);
        if (mSound == null)
        {
            // mSound exists only after this second wait, and Reset and CallBackFinish3 both use
            // it, so they depend on TInit having got this far.
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("vegetablesplit_sound");
        }
        TopTitleCtl.instance.Reset();
        mSound.PlayBg("bgmusic_loop3", "bgmusic_loop3", 0.2f);
    }

    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        // Values other than 1 to 3 are still stored in mGuakaData but show no level.
        switch (_guankaData)
        {
            case 1:
                if (VegetableLevel1 == null)
                {
                    VegetableLevel1 = (UguiMaker.newGameObject("guanka1", transform)).AddComponent<VegetableLevel1>();
                }
                VegetableLevel1.Init();
                break;

            case 2:
                if (VegetableLevel2 == null)
                {
                    VegetableLevel2 = (UguiMaker.newGameObject("guanka2", transform)).AddComponent<VegetableLevel2>();
                }
                VegetableLevel2.Init();
                break;

            case 3:
                if (VegetableLevel3 == null)
                {
                    VegetableLevel3 = (UguiMaker.newGameObject("guanka3", transform)).AddComponent<VegetableLevel3>();
                }
                VegetableLevel3.Init();
                break;

            default:
                break;
        }
    }

    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }

    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(3);
    }

    public void CallBackFinish3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        GameOverCtl.GetInstance().Show(3, Reset);
    }
}
