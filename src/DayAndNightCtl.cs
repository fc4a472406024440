/*
 * Acts as the top-level scene controller: it switches between five panels (day, night, star,
 * light, test), showing one at a time. Awake publishes the static instance and attaches the
 * SoundManager that panels reach through instance.mSound. Start reports loading finished, opens
 * the day panel, and two seconds later runs Init to reset the title bar and start background
 * music. GotoScene builds each panel lazily on its first visit, hides the others, and calls Begin
 * on the chosen one; panels call it back to move on, as the day panel does with "night".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DayAndNightCtl : BaseScene
{
    /// <summary>
    /// Set in Awake so panel controllers can reach the shared sound component and call GotoScene
    /// through it.
    /// </summary>
    public static DayAndNightCtl instance;
	/// <summary>
	/// Each panel field stays null until GotoScene first visits that scene, after which the panel
	/// is a child of this object and is reused.
	/// </summary>
	public DayAndNightDayCtl mCtlDay;
	public DayAndNightNightCtl mCtlNight;
	public DayAndNightStarCtl mCtlStar;
	public DayAndNightLightCtl mCtlLight;
	public DayAndNightTestCtl mCtlTest;

    public SoundManager mSound;

    void Awake() {
        instance = this;
        // 声音
        mSound = this.gameObject.AddComponent<SoundManager>();
        // The day panel's PlayTipDefaultAb and PlayShortDefaultAb calls go through this component.
        mSound.SetAbName("dayandnight_sound");
    }

    void Start () {
        mSceneType = SceneEnum.FindSameThing;
        // 加载完毕通知一切都加载完毕
        CallLoadFinishEvent();

        // The day panel is the first one shown.
        GotoScene("day");

        // Invoke looks Init up by its name string, so renaming Init silently stops the title reset
        // and the music from starting.
        Invoke("Init", 2f);
    }

    void Update () {

    }

    /// <summary>
    /// Clears the test panel and the title bar before starting over at the day panel.
    /// </summary>
    public void Reset() {
        mCtlTest.Reset();
        TopTitleCtl.instance.Reset();
        GotoScene("day");
    }

    public void GotoScene(string scene) {
        // Runs as a coroutine because the first visit to a scene waits 0.2 s after building its
        // panel.
        StartCoroutine(TGotoScene(scene));
    }
    IEnumerator TGotoScene(string scene) {
        // An unknown scene string matches no case, so nothing is shown or hidden.
        switch (scene) {
            case "day": {
                // First visit only: create the panel under this object, Init it, and wait before
                // showing it; later visits skip both the creation and the wait.
                if (null == mCtlDay) {
                    mCtlDay = UguiMaker.newGameObject("mCtlDay", this.transform).AddComponent<DayAndNightDayCtl>();
                    mCtlDay.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                // The null checks are needed because unvisited panels have not been created yet;
                // after them, only the chosen panel is active.
                mCtlDay.gameObject.SetActive(true);
                if (null != mCtlNight) {
                    mCtlNight.gameObject.SetActive(false);
                }
                if (null != mCtlStar) {
                    mCtlStar.gameObject.SetActive(false);
                }
                if (null != mCtlLight) {
                    mCtlLight.gameObject.SetActive(false);
                }
                if (null != mCtlTest) {
                    mCtlTest.gameObject.SetActive(false);
                }
                // Begin runs on every visit, so the panel's sequence restarts each time it is
                // shown.
                mCtlDay.Begin();
            } break;
            case "night": {
                if (null == mCtlNight) {
                    mCtlNight = UguiMaker.newGameObject("mCtlNight", this.transform).AddComponent<DayAndNightNightCtl>();
                    mCtlNight.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                if (null != mCtlDay) {
                    mCtlDay.gameObject.SetActive(false);
                }
                mCtlNight.gameObject.SetActive(true);
                if (null != mCtlStar) {
                    mCtlStar.gameObject.SetActive(false);
                }
                if (null != mCtlLight) {
                    mCtlLight.gameObject.SetActive(false);
                }
                if (null != mCtlTest) {
                    mCtlTest.gameObject.SetActive(false);
                }
                mCtlNight.Begin();
            } break;
            case "star": {
                if (null == mCtlStar) {
                    mCtlStar = UguiMaker.newGameObject("mCtlStar", this.transform).AddComponent<DayAndNightStarCtl>();
                    mCtlStar.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                if (null != mCtlDay) {
                    mCtlDay.gameObject.SetActive(false);
                }
                if (null != mCtlNight) {
                    mCtlNight.gameObject.SetActive(false);
                }
                mCtlStar.gameObject.SetActive(true);
                if (null != mCtlLight) {
                    mCtlLight.gameObject.SetActive(false);
                }
                if (null != mCtlTest) {
                    mCtlTest.gameObject.SetActive(false);
                }
                mCtlStar.Begin();
            } break;
            case "light": {
                if (null == mCtlLight) {
                    mCtlLight = UguiMaker.newGameObject("mCtlLight", this.transform).AddComponent<DayAndNightLightCtl>();
                    mCtlLight.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                if (null != mCtlDay) {
                    mCtlDay.gameObject.SetActive(false);
                }
                if (null != mCtlNight) {
                    mCtlNight.gameObject.SetActive(false);
                }
                if (null != mCtlStar) {
                    mCtlStar.gameObject.SetActive(false);
                }
                mCtlLight.gameObject.SetActive(true);
                if (null != mCtlTest) {
                    mCtlTest.gameObject.SetActive(false);
                }
                mCtlLight.Begin();
            } break;
            case "test": {
                // Runs on every entry to the test scene, including repeat entries, and before the
                // panel is created.
                TopTitleCtl.instance.AddStar();
                if (null == mCtlTest) {
                    mCtlTest = UguiMaker.newGameObject("mCtlTest", this.transform).AddComponent<DayAndNightTestCtl>();
                    mCtlTest.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                if (null != mCtlDay) {
                    mCtlDay.gameObject.SetActive(false);
                }
                if (null != mCtlNight) {
                    mCtlNight.gameObject.SetActive(false);
                }
                if (null != mCtlStar) {
                    mCtlStar.gameObject.SetActive(false);
                }
                if (null != mCtlLight) {
                    mCtlLight.gameObject.SetActive(false);
                }
                mCtlTest.gameObject.SetActive(true);
                mCtlTest.Begin();
            } break;
        }
    }

    public void Init() {
        TopTitleCtl.instance.Reset();

        // Goes through the static SoundManager.instance rather than mSound.
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }
}
