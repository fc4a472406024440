/*
 * Runs the grooming scene as a static singleton that the animal and item scripts reach through
 * gInstanse. Start creates the background, enters level 1 and then sets up the sound manager and
 * music. The finish callbacks advance from the GAF level to a GAS child level, then show the
 * game-over panel, whose callback resets to level 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GroomAnimalCtrl : BaseScene
{
    /// <summary>
    /// Assigned in Awake, so other objects may read it from their Start onward.
    /// </summary>
    public static GroomAnimalCtrl gInstanse;

    [HideInInspector]
    public GAFScene GAF;
    [HideInInspector]
    public GAScene GAS;

    UnityEngine.UI.RawImage bg { get; set; }
    [HideInInspector]
    public SoundManager mSound;
    int mGuakaData;

    void Awake()
    {
        gInstanse = this;
    }

    void Start()
    {
        mSceneType = SceneEnum.GroomAnimal;
        CallLoadFinishEvent();

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "groomanimal_texture", "bg",false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
        }
        // The game always starts at level 1, whatever value mGuakaData held before.
        mGuakaData = 1;
        SetLevel(mGuakaData);

        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("groomanimal_sound");
        }
        
        yield return new WaitForSeconds(0.1f);

        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);

        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6",0.1f);
        yield break;
    }

    #region 关卡
    public void SetLevel(int _guankaData)
    {        
        mGuakaData = _guankaData;
        switch (_guankaData)
        {
            case 1:
                if (GAF == null)
                {
                    GAF = UguiMaker.newGameObject("guanka1", transform).AddComponent<GAFScene>();
                }         
                GAF.Init();
                break;
            case 2:
                if (GAF != null)
                {
                    GAF.name = "guanka2";
                }
                // GAS is created as a child of GAF, so GAF must already exist; destroying GAF in
                // Reset also removes GAS.
                GAS = UguiMaker.newGameObject("gk2", GAF.transform).AddComponent<GAScene>();
                GAS.Init();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 第一关完成回调
    /// </summary>
    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
    }

    /// <summary>
    /// 第二关完成回调
    /// </summary>
    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();

        // The callback given to the panel restarts the game by calling Reset.
        GameOverCtl.GetInstance().Show(2, () => {
            Reset();
        });
    }
    #endregion

    #region Reset 重置
    void Reset()
    {
        // Destroying GAF also takes GAS with it. Clearing GAF before SetLevel makes level 1 build
        // a new GAFScene instead of reusing the destroyed one.
        Destroy(GAF.gameObject);
        TopTitleCtl.instance.Reset();

        mGuakaData = 1;
        GAF = null;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6",0.1f);
    }
    #endregion
}
