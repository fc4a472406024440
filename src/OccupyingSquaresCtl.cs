/*
 * Scene controller that keeps a static instance, attaches a SoundManager in Awake and starts level
 * one in Start. GotoScene runs a coroutine that creates the requested level controller only if it
 * is missing, and calls its Begin. It then destroys the other level's controller, so only one of
 * them stays alive. Init runs one second after Start to reset the title bar and start the
 * background music.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class OccupyingSquaresCtl : BaseScene {

    public static OccupyingSquaresCtl instance;
    public SoundManager mSound;
    public OccupyingSquaresGuanka1 mCtlGuanka1;
    public OccupyingSquaresGuanka2 mCtlGuanka2;
    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("occupyingsquares_sound");
    }
    // Use this for initialization
    void Start()
    {
        mSceneType = SceneEnum.OccupyingSquares;
        CallLoadFinishEvent();
        // Invoke calls by method name, so Init runs one second after the level-one coroutine has
        // started.
        Invoke("Init", 1);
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
        // Any other scene name matches no case, and the coroutine ends without any change.
        switch (scene)
        {
            case "guanka1":
                if (null == mCtlGuanka1)
                {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<OccupyingSquaresGuanka1>();
                    mCtlGuanka1.Init();
                    // This wait happens only on first creation, so a reused controller begins at
                    // once.
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();
                if (null != mCtlGuanka2)
                {
                    Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                break;
            case "guanka2":
                if (null == mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<OccupyingSquaresGuanka2>();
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
        SoundManager.instance.PlayBgAsync("bgmusic_loop0", "bgmusic_loop0", 0.5f);
    }
}
