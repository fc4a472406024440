/*
 * Scene controller holding the static gInstanse and the SoundManager that animals read; it runs
 * level 1 (EAUFirst), then level 2 (EAUSecond), then shows the game-over panel. Each finish
 * callback adds a star, and the panel's callback restarts at level 1 with the music playing again.
 */
using System.Collections;
using UnityEngine;

public class EqualAndUnequalCtrl : BaseScene
{
    public static EqualAndUnequalCtrl gInstanse;

    [HideInInspector]
    public EAUFirst Eau_first;

    [HideInInspector]
    public EAUSecond Eau_second;

    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    /// <summary>
    /// Runs before any animal's Start, so AnimalObject.Start finds mSound already set.
    /// </summary>
    private void Awake()
    {
        gInstanse = this;
        if (mSound == null)
        {
            mSound = base.gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("equalandunequal_sound");
        }
    }

    private void Start()
    {
        mSceneType = SceneEnum.EqualAndUnEqual;
        CallLoadFinishEvent();
        // Music starts 0.1 s after level 1 is built.
        StartCoroutine(TInit());
        TopTitleCtl.instance.SetFontSizeEn(30);
    }

    /// <summary>
    /// Destroys level 2, resets TopTitleCtl and rebuilds level 1.
    /// </summary>
    private void Reset()
    {
        Object.Destroy(Eau_second.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop5", "bgmusic_loop5", 0.05f);
    }

    private IEnumerator TInit()
    {
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        yield return new WaitForSeconds(0.1f);
        mSound.PlayBg("bgmusic_loop5", "bgmusic_loop5", 0.05f);
    }

    /// <summary>
    /// Builds the level child on first use and reuses it afterwards; values other than 1 or 2 only
    /// set mGuakaData.
    /// </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                if (Eau_first == null)
                {
                    Eau_first = UguiMaker.newGameObject("guanka1", base.transform).AddComponent<EAUFirst>();
                }
                Eau_first.Init();
                break;
            case 2:
                if (Eau_second == null)
                {
                    Eau_second = UguiMaker.newGameObject("guanka2", base.transform).AddComponent<EAUSecond>();
                }
                Eau_second.Init();
                break;
        }
    }

    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        // Level 2 is built before level 1's object is destroyed; once Destroy takes effect at
        // frame end, Eau_first compares equal to null and a later SetLevel(1) creates a new one.
        SetLevel(2);
        Object.Destroy(Eau_first.gameObject);
    }

    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        // Reset is passed as the callback, restarting from level 1.
        GameOverCtl.GetInstance().Show(2, Reset);
    }
}
