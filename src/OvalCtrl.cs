/*
 * Scene controller for the Oval game, published as the static gInstanse for helpers such as OvKb
 * and OvalBtn. It runs level 1 (OvalF) and, after CallBackFinish1, level 2 (OvalS).
 * CallBackFinish2 shows the game-over panel with Reset, which destroys level 2 and starts level 1
 * again. SetLevel creates each level object only once but calls Init every time.
 */
using UnityEngine;
using System.Collections;

public class OvalCtrl : BaseScene
{
    public static OvalCtrl gInstanse;

    [HideInInspector]
    public OvalF OVF;

    [HideInInspector]
    public OvalS OVS;

    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    void Awake()
    {
        // Set in Awake so that other scripts' Start methods can already read it.
        gInstanse = this;
    }

    void Start()
    {
        mSceneType = SceneEnum.Oval;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        mGuakaData = 1;
        SetLevel(mGuakaData);
        if (null == mSound)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("oval_sound");
        }
        yield return new WaitForSeconds(0.1f);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6",0.1f);
        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
       
    }

    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        // Values other than 1 and 2 are only stored.
        switch (_guankaData)
        {
            case 1:
                if (null == OVF)
                {
                    OVF = UguiMaker.newGameObject("guanka1", this.transform).AddComponent<OvalF>();
                }
                OVF.Init();
                break;
            case 2:
                if (null == OVS)
                {
                    OVS = UguiMaker.newGameObject("guanka2", this.transform).AddComponent<OvalS>();
                }
                OVS.Init();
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

    private void Reset()
    {
        // Destroying OVS makes it compare as null afterwards, so a later SetLevel(2) builds a new
        // level 2.
        Destroy(OVS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6","bgmusic_loop6", 0.1f);
    }
}
