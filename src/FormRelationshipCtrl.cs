/*
 * Scene controller that runs three stages in order and publishes itself through the static
 * gInstanse, so stage components can reach mSound and report back. Start sets up the background,
 * starts stage 1 and starts the looping music. CallBackFinish1 and CallBackFinish2 each add a
 * star, destroy their stage and start the next one. CallBackFinish3 adds a star and shows the
 * game-over panel, whose Reset callback restarts at stage 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FormRelationshipCtrl : BaseScene
{
    public static FormRelationshipCtrl gInstanse;
    [HideInInspector]
    public FormRelationLevel1 FRL1;
    [HideInInspector]
    public FormRelationLevel2 FRL2;
    [HideInInspector]
    public FormRelationLevel3 FRL3;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData;

    // 方法
    void Awake()
    {
        // Assigned in Awake so it is set before any stage's Start or coroutine reads it.
        gInstanse = this;
    }

    void Start()
    {
        mSceneType = SceneEnum.FormRelationship;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        mGuakaData = 1;

        // 设置背景
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "formrelationship_texture", "bg", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            bg.SetNativeSize();
        }

        // On the first start SetLevel runs before mSound exists; Level3 copes because its TInit
        // waits before touching mSound.
        SetLevel(mGuakaData);
        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("formrelationship_sound");
        }
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
        yield return new WaitForSeconds(0.1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }

    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                // A destroyed stage compares equal to null in Unity, so after CallBackFinish or
                // Reset the stage object is created again here.
                if (FRL1 == null)
                {
                    FRL1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<FormRelationLevel1>();
                }
                FRL1.Init();
                break;
            case 2:
                if (FRL2 == null)
                {
                    FRL2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<FormRelationLevel2>();
                }
                FRL2.Init();
                break;
            case 3:
                if (FRL3 == null)
                {
                    FRL3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<FormRelationLevel3>();
                }
                FRL3.Init();
                break;
            default:
                break;
        }
    }

    public void CallBackFinish1()
    {
        Destroy(FRL1.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }

    public void CallBackFinish2()
    {
        Destroy(FRL2.gameObject);
        TopTitleCtl.instance.AddStar();
        SetLevel(3);
    }

    public void CallBackFinish3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        // Reset is handed to the game-over panel as its callback.
        GameOverCtl.GetInstance().Show(3, Reset);
    }

    void Reset()
    {
        // Only stage 3 is destroyed here, because stages 1 and 2 were destroyed when they
        // finished.
        Destroy(FRL3.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }

    RawImage bg { get; set; }
}
