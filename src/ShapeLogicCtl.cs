/*
 * Runs the shape-pattern game. On start it plays looping background music and calls Reset, which
 * clears the title bar and starts the level-13 controller; that controller is created once and
 * reused on replay. When the level calls GameNext, a star is added, and two seconds later the
 * game-over panel opens with Reset as its replay callback, which closes the loop. The guide hand
 * is created lazily and shared by ShowClickHand and HideClickHand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图形规律（ShapeLogic1-4 共用的控制器）。现有的关卡只有第 13 关（ShapeLogicGuanka13：小车运来 3×3 的人物，补全缺的两个）。
/// 关卡结束时调用 GameNext：加一颗星，之后游戏结束
/// </summary>
public class ShapeLogicCtl : BaseScene
{
    public static ShapeLogicCtl instance { get; set; }
    public SoundManager mSound { get; set; }
    public ShapeLogicGuanka13 mGuankaCtl13 { get; set; }
    GuideHandCtl mClickHand { get; set; }

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("shapelogic_sound");
    }
    void Start()
    {
        mSceneType = ApkInfo.g_begin_scene;
        CallLoadFinishEvent();
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.1f);
        Reset();
    }
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        if (null == mGuankaCtl13)
        {
            // Created only on the first Reset; later replays call BeginGame on the same object.
            mGuankaCtl13 = UguiMaker.newGameObject("guanka13", transform).AddComponent<ShapeLogicGuanka13>();
        }
        mGuankaCtl13.BeginGame();
    }
    //关卡结束
    public void GameNext()
    {
        HideClickHand();
        GlobalParam.AddQuesCorrect();
        TopTitleCtl.instance.AddStar();
        StartCoroutine(TGameOver());
    }
    IEnumerator TGameOver()
    {
        yield return new WaitForSeconds(2);
        GameOverCtl.GetInstance().Show(1, Reset);
    }
    public void ShowClickHand(Vector3 pos)
    {
        if (null == mClickHand)
        {
            mClickHand = GuideHandCtl.Create(transform);
        }
        mClickHand.gameObject.SetActive(true);
        // Moved to the end of the sibling list so the hand draws above the level's UI.
        mClickHand.transform.SetAsLastSibling();
        mClickHand.transform.localPosition = pos;
        mClickHand.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
    }
    public void HideClickHand()
    {
        if (null != mClickHand)
        {
            mClickHand.gameObject.SetActive(false);
        }
    }
}
