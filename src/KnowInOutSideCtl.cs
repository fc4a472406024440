/*
 * Controls the inside/outside lesson scene and switches between its two level controllers. Awake
 * sets the static instance and a SoundManager for the lesson's sound bundle. Start sets the scene
 * type, reports that loading has finished, schedules Init one second later to reset the title bar
 * and start background music, and opens level 1. GotoScene runs a coroutine that creates the
 * target level when it is missing and waits 0.2 s after its Init. It then calls Begin and only
 * then destroys the other level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowInOutSideCtl : BaseScene
{
    public static KnowInOutSideCtl instance;
    public SoundManager mSound;
    public KnowInOutSideGuanka1 mCtlGuanka1;
    public KnowInOutSideGuanka2 mCtlGuanka2;
    public Image mBlack;

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("knowinoutside_sound");
    }

    // Use this for initialization
    void Start()
    {
        mSceneType = SceneEnum.KnowInOutSide;
        CallLoadFinishEvent();

        // Init is invoked by its string name, so renaming that method would stop the call without
        // any compile error.
        Invoke("Init", 1f);

        GotoScene("guanka1");
    }

    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        GotoScene("guanka1");
    }

    public void GotoScene(string scene)
    {
        StartCoroutine(TGotoScene(scene));
    }

    IEnumerator TGotoScene(string scene)
    {
        // A scene name other than "guanka1" or "guanka2" matches no case and does nothing.
        switch (scene)
        {
            case "guanka1":
                if (null == mCtlGuanka1)
                {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<KnowInOutSideGuanka1>();
                    mCtlGuanka1.Init();
                    // The wait follows only a fresh creation, so a controller that already exists
                    // gets Begin straight away.
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();
                if (null != mCtlGuanka2)
                {
                    // The other level is destroyed after Begin, so it stays on screen during the
                    // 0.2 s wait.
                    Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                break;
            case "guanka2":
                if (null == mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<KnowInOutSideGuanka2>();
                    mCtlGuanka2.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka2.Begin();
                if (null != mCtlGuanka1)
                {
                    Destroy(mCtlGuanka1.gameObject);
                    mCtlGuanka1 = null;
                }
                break;
        }
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();

        //背景音乐
        SoundManager.instance.PlayBgAsync("bgmusic_loop0", "bgmusic_loop0", 0.1f);
    }
}
