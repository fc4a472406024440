/*
 * Drives the fruit party scene: it registers itself as the static instance, switches between two
 * level objects, and starts the background music. Start reports that loading is done, bumps the
 * question counters, schedules Init for one second later and opens level one at once. GotoScene
 * creates a level if it is absent and waits 0.2 seconds after its Init before calling Begin. It
 * then destroys the other level so only one stays alive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class FruitPartyCtl : BaseScene
{
    public static FruitPartyCtl instance;

    public SoundManager mSound;

    public FruitPartyGuanka1 mCtlGuanka1;

    public FruitPartyGuanka2 mCtlGuanka2;

    /// <summary>
    /// 播放了关卡1的引导
    /// </summary>
    public bool isplay_guide1 = false;

    public Image mBlack;

    private void Awake()
    {
        instance = this;
        // Added in Awake, before Start opens a level, and pointed at the fruitparty_sound bundle.
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("fruitparty_sound");
        
    }

    void Start()
    {
        mSceneType = SceneEnum.FruitParty;
        CallLoadFinishEvent();
        GlobalParam.AddQuesError();
        GlobalParam.AddQuesCorrect();
        Invoke("Init", 1f);

        GotoScene("guanka1");
    }

    public void Reset() {
        TopTitleCtl.instance.Reset();
        // An existing level one object is reused and simply begun again.
        GotoScene("guanka1");
    }

    public void GotoScene(string scene) {
        StartCoroutine(TGotoScene(scene));
    }

    private IEnumerator TGotoScene(string scene) {
        switch(scene) {
            case "guanka1":
                if(null == mCtlGuanka1) {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<FruitPartyGuanka1>();
                    mCtlGuanka1.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();
                if(null != mCtlGuanka2) {
                    Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                break;
            case "guanka2":
                // Reaching level two awards a star before that level is built or begun.
                TopTitleCtl.instance.AddStar();
                if(null == mCtlGuanka2) {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<FruitPartyGuanka2>();
                    mCtlGuanka2.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka2.Begin();
                if(null != mCtlGuanka1) {
                    Destroy(mCtlGuanka1.gameObject);
                    mCtlGuanka1 = null;
                }
                break;
            default:
                break;
        }
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }
}
