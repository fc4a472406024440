/*
 * Runs the KnowShape scene as a chain of stages: study0, study1, study2, study3, guanka2, guanka3.
 * GotoScene starts TGotoScene, which creates a stage's controller on first use, initialises it,
 * calls Begin and then destroys the preceding stage's controller. A single shared next button
 * reads curScene to advance through the study stages and guanka2. Reset returns to study0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KnowShapeCtl : BaseScene
{
    /// <summary>
    /// Static handle set in Awake so other code can reach this controller.
    /// </summary>
    public static KnowShapeCtl instance;
    public SoundManager mSound;

    public KnowShapeStudy0 mCtlStudy0;
    public KnowShapeStudy1 mCtlStudy1;
    public KnowShapeStudy2 mCtlStudy2;
    public KnowShapeStudy3 mCtlStudy3;
    public KnowShapeGuanka2 mCtlGuanka2;
    public KnowShapeGuanka3 mCtlGuanka3;
    public Image mBlack;
    public Button mNextBtn;      //下一步按钮
    /// <summary>
    /// Name of the active stage; the next button's switch reads it to choose the following stage.
    /// </summary>
    string curScene = string.Empty;
    public float height_adjust = 0;
    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("knowshape_sound");
        // Half the screen height below centre plus 400; for example, gHeight 800 gives 0.
        height_adjust = Common.gHeight * -0.5f + 400;
    }

    void Start()
    {
        mSceneType = SceneEnum.KnowShape;
        CallLoadFinishEvent();
        // Title and background music start 2 s later, while study0 loads at once.
        Invoke("Init", 2);
        GotoScene("study0");
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }

    /// <summary>
    /// Returns to study0, whose branch destroys the guanka3 controller.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        GotoScene("study0");
    }

    public void GotoScene(string scene)
    {
        StartCoroutine(TGotoScene(scene));
    }

    /// <summary>
    /// Every branch keeps the same order: create and Init once, wait 0.2 s only when newly created,
    /// call Begin, then destroy the previous stage's controller and null its field so a later visit
    /// rebuilds it. Study controllers are moved to first sibling so they draw behind the others.
    /// </summary>
    IEnumerator TGotoScene(string scene)
    {
        // Set before any wait, so a click during the 0.2 s delay already reads the new stage.
        curScene = scene;
        if (scene == "study0")
        {
            if (null == mCtlStudy0)
            {
                mCtlStudy0 = UguiMaker.newGameObject("mCtlStudy0", transform).AddComponent<KnowShapeStudy0>();
                mCtlStudy0.Init();
                mCtlStudy0.transform.SetAsFirstSibling();
                yield return new WaitForSeconds(0.2f);
            }
            mCtlStudy0.Begin();
            if (null != mCtlGuanka3)
            {
                Destroy(mCtlGuanka3.gameObject);
                mCtlGuanka3 = null;
            }
            ShowNextBtn();
        }
        else if (scene == "study1")
        {
            if (null == mCtlStudy1)
            {
                mCtlStudy1 = UguiMaker.newGameObject("mCtlStudy1", transform).AddComponent<KnowShapeStudy1>();
                mCtlStudy1.Init();
                mCtlStudy1.transform.SetAsFirstSibling();
                yield return new WaitForSeconds(0.2f);
            }
            mCtlStudy1.Begin();
            if (null != mCtlStudy0)
            {
                Destroy(mCtlStudy0.gameObject);
                mCtlStudy0 = null;
            }
            ShowNextBtn();
        }
        else if (scene == "study2")
        {
            if (null == mCtlStudy2)
            {
                mCtlStudy2 = UguiMaker.newGameObject("mCtlStudy2", transform).AddComponent<KnowShapeStudy2>();
                mCtlStudy2.Init();
                mCtlStudy2.transform.SetAsFirstSibling();
                yield return new WaitForSeconds(0.2f);
            }
            mCtlStudy2.Begin();
            if (null != mCtlStudy1)
            {
                Destroy(mCtlStudy1.gameObject);
                mCtlStudy1 = null;
            }
            ShowNextBtn();
        }
        else if (scene == "study3")
        {
            if (null == mCtlStudy3)
            {
                mCtlStudy3 = UguiMaker.newGameObject("mCtlStudy3", transform).AddComponent<KnowShapeStudy3>();
                mCtlStudy3.Init();
                mCtlStudy3.transform.SetAsFirstSibling();
                yield return new WaitForSeconds(0.2f);
            }
            mCtlStudy3.Begin();
            if (null != mCtlStudy2)
            {
                Destroy(mCtlStudy2.gameObject);
                mCtlStudy2 = null;
            }
            ShowNextBtn();
        }
        else if (scene == "guanka2")
        {
            // Each entry into guanka2 or guanka3 adds a star.
            TopTitleCtl.instance.AddStar();
            if (null == mCtlGuanka2)
            {
                mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<KnowShapeGuanka2>();
                mCtlGuanka2.Init();
                yield return new WaitForSeconds(0.2f);
            }
            mCtlGuanka2.Begin();
            if (null != mCtlStudy3)
            {
                Destroy(mCtlStudy3.gameObject);
                mCtlStudy3 = null;
            }
            // Guanka stages have no next button; guanka3 relies on guanka2 having hidden it.
            HideNextBtn();
        }
        else if (scene == "guanka3")
        {
            TopTitleCtl.instance.AddStar();
            if (null == mCtlGuanka3)
            {
                mCtlGuanka3 = UguiMaker.newGameObject("mCtlGuanka3", transform).AddComponent<KnowShapeGuanka3>();
                mCtlGuanka3.Init();
                // Guanka3 is enlarged by 10% in x and y.
                mCtlGuanka3.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                yield return new WaitForSeconds(0.2f);
            }
            mCtlGuanka3.Begin();
            if (null != mCtlGuanka2)
            {
                Destroy(mCtlGuanka2.gameObject);
                mCtlGuanka2 = null;
            }
        }
    }

    /// <summary>
    /// 显示下一步按钮
    /// </summary>
    public void ShowNextBtn()
    {
        // The button is built only once; later calls just show it again.
        if (null == mNextBtn) {
            mNextBtn = UguiMaker.newButton("mNextBtn", transform, "public", "button_next", LoadResourcesEnum.Ab);
            mNextBtn.transition = Selectable.Transition.None;
            // Places the button 70 units in from the bottom-right corner; for example, a 1280x800
            // screen gives (570, -330).
            mNextBtn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 70, Common.gHeight * -0.5f + 70);
            mNextBtn.onClick.AddListener(() => {
                mSound.StopTip();
                mSound.PlayShort("按钮0", 1f);
                Global.instance.PlayBtnClickAnimation(mNextBtn.transform);
                // There is no case for the guanka stages, so a click there does not change the
                // stage.
                switch (curScene)
                {
                    case "study0":
                        GotoScene("study1");
                        break;
                    case "study1":
                        GotoScene("study2");
                        break;
                    case "study2":
                        GotoScene("study3");
                        break;
                    case "study3":
                        GotoScene("guanka2");
                        break;
                }
                
            });
        }
        mNextBtn.gameObject.SetActive(true);
        // Keeps the button drawn above the stage objects.
        mNextBtn.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 隐藏下一步按钮
    /// </summary>
    public void HideNextBtn()
    {
        if (null != mNextBtn)
        {
            mNextBtn.gameObject.SetActive(false);
        }
    }
}
