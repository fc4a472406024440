/*
 * Runs the aquarium scene as three levels played in order. Start sets up the scene, and SetLevel
 * creates each level's component under this object on first use, then calls its Init. Each level
 * reports completion through CallBackFinish1, 2 or 3, which adds a star and moves on. After the
 * last level the game-over panel appears, and its callback restarts from level 1. Levels and
 * buttons reach this controller and its shared SoundManager through the static gInstanse, which is
 * set in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AmazingAquariumCtrl : BaseScene {
    public static AmazingAquariumCtrl gInstanse;
    [HideInInspector]
    public AmazingAquariumLevel1 AA1;
    [HideInInspector]
    public AmazingAquariumLevel2 AA2;
    [HideInInspector]
    public AmazingAquariumLevel3 AA3;
    [HideInInspector]
    public SoundManager mSound;
    private int mGuakaData;

    private void Awake()
    {
        gInstanse = this;
    }

	private void Start ()
	{
        mSceneType = SceneEnum.FormRelationship;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
	}
    private IEnumerator TInit()
    {
        // SetLevel(1) runs before mSound exists. This works because the level's coroutine waits
        // 0.1 s before it plays any sound, and the same delay here comes before the title setup.
        mGuakaData = 1;
        SetLevel(mGuakaData);
        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("amazingaquarium_sound");
        }
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6");
        yield return new WaitForSeconds(0.1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }
    public void SetLevel(int _guankaData)
    {
        mGuakaData = _guankaData;
        // Values other than 1, 2 or 3 only store the number.
        switch (_guankaData)
        {
            case 1:
                if (AA1 == null)
                {
                    AA1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<AmazingAquariumLevel1>();
                }
                AA1.Init();
                break;
            case 2:
                if (AA2 == null)
                {
                    AA2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<AmazingAquariumLevel2>();
                }
                AA2.Init();
                break;
            case 3:
                if (AA3 == null)
                {
                    AA3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<AmazingAquariumLevel3>();
                }
                AA3.Init();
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
        // Reset is handed to the game-over panel and runs only when that panel invokes it.
        GameOverCtl.GetInstance().Show(3, Reset);
    }
    private void Reset()
    {
        // Unity's object equality makes AA3 compare equal to null once its object is destroyed, so
        // a later SetLevel(3) builds a fresh level. Level 1 is reused, and its Init runs again.
        Destroy(AA3.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6");
    }
}
