/*
 * Scene controller that runs two levels in turn: level 1 through RF, then level 2 through RS, then
 * a game-over screen whose callback restarts at level 1. Awake publishes the instance in gInstanse
 * so level objects can reach its sound and RF. Start loads level 1 and the background music.
 */
using UnityEngine;
using System.Collections;

public class RectangularFeatureCtrl : BaseScene
{
    public static RectangularFeatureCtrl gInstanse;

    [HideInInspector]
    public RectFCtrl RF;
    [HideInInspector]
    public RectSCtrl RS;

    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;
    void Awake()
    {
        gInstanse = this;
    }

    void Start()
    {
        mSceneType = SceneEnum.RectangularFeature;
        CallLoadFinishEvent();

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        mGuakaData = 1;
        SetLevel(mGuakaData);

        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("rectangularfeature_sound");
        }

        yield return new WaitForSeconds(0.1f);
        mSound.PlayBg("bgmusic_loop6");

        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }


    /// <summary>
    /// Creates the level object only once, under this transform, and calls Init on every visit.
    /// Values other than 1 or 2 do nothing.
    /// </summary>
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                if (RF == null)
                {
                    RF = UguiMaker.newGameObject("guanka1",transform).AddComponent<RectFCtrl>();
                }
                RF.Init();
                break;
            case 2:
                if (RS == null)
                {
                    RS = UguiMaker.newGameObject("guanka2", transform).AddComponent<RectSCtrl>();
                }
                RS.Init();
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

    /// <summary>
    /// After RS is destroyed, Unity's null check in SetLevel returns true, so level 2 is rebuilt on
    /// the next run. RF is kept and initialised again.
    /// </summary>
    void Reset()
    {
        Destroy(RS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);


        mSound.PlayBg("bgmusic_loop6");
    }
}
