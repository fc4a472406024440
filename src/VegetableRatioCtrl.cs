/*
 * Runs a two-level scene: Start registers the scene type, then a coroutine sets level 1 and adds a
 * SoundManager before starting background music. SetLevel creates each level object under this
 * transform on first use and calls Init on it every time. CallBackFinish1 adds a star and moves to
 * level 2; CallBackFinish2 adds a star, stops music and shows the game-over panel with Reset as
 * its callback, restarting at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VegetableRatioCtrl : BaseScene
{
    /// <summary>
    /// Set in Awake so other objects can reach this controller.
    /// </summary>
    public static VegetableRatioCtrl gInstanse;

    private VegetableR1 VR1;
    private VegetableR2 VR2;

    private SoundManager mSound;

    private int mGuakaData;

    private void Awake()
    {
        gInstanse = this;
    }

    // Use this for initialization
    private void Start()
    {
        mSceneType = SceneEnum.VegetableRatio;

        CallLoadFinishEvent();

        StartCoroutine(TInit());
    }

    private void Reset()
    {
        // Only the level-2 object is destroyed; the level-1 object is kept and re-initialised by
        // SetLevel.
        Destroy(VR2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);

        mSound.PlayBg("bgmusic_loop3", "bgmusic_loop3", 0.1f);
    }

    private IEnumerator TInit()
    {

        yield return new WaitForSeconds(0.001f);

        mGuakaData = 1;

        SetLevel(mGuakaData);

        yield return new WaitForSeconds(0.01f);

        if (mSound == null)
        {

            mSound = (SoundManager)gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("vegetablesplit_sound");
        }

        TopTitleCtl.instance.Reset();

        mSound.PlayBg("bgmusic_loop3", "bgmusic_loop3", 0.1f);
    }


    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;

        // Any value other than 1 or 2 only records the level number.
        switch (_guankaData)
        {
            case 1:
                if (VR1 == null)
                {
                    VR1 = (UguiMaker.newGameObject("guanka1", transform)).AddComponent<VegetableR1>();
                }
                VR1.Init();
                break;
            case 2:
                if (VR2 == null)
                {
                    VR2 = (UguiMaker.newGameObject("guanka2", transform)).AddComponent<VegetableR2>();
                }
                VR2.Init();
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

        mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }
}
