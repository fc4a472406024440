/*
 * Scene controller for the juice-and-cup game, reachable through the static instance set in Awake.
 * Start resets the title bar, starts background music and opens level one. GotoScene switches
 * between the two level controllers: it creates the target on first use, starts it, then destroys
 * the other one, so only one level object exists after each switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class JuiceAndCupCtl : BaseScene {

    static public JuiceAndCupCtl instance;
    public SoundManager mSound;
    public JuiceAndCupGuanka1 mCtlGuanka1;
    public JuiceAndCupGuanka2 mCtlGuanka2;
    public Image mBlack;

    void Awake()
    {
        // The singleton and the sound manager are set up in Awake so the levels and animals can
        // use them before Start runs.
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("juiceandcup_sound");
    }

	// Use this for initialization
	void Start () {
        mSceneType = SceneEnum.JuiceAndCup;

        CallLoadFinishEvent();
        Init();
        GotoScene("guanka1");
    }
    

    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        GotoScene("guanka1");
    }

    public void GotoScene(string scene) {
        StartCoroutine(TGotoScene(scene));
    }
    /// <summary>
    /// Scene names other than "guanka1" and "guanka2" do nothing.
    /// </summary>
    IEnumerator TGotoScene(string scene) {
        switch (scene)
        {
            case "guanka1":
                #region 
                if (null == mCtlGuanka1)
                {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<JuiceAndCupGuanka1>();
                    mCtlGuanka1.Init();
                    // The 0.2 second wait happens only when a level is newly created, giving it
                    // time after Init before Begin runs. An existing level begins at once.
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();
                if (null != mCtlGuanka2)
                {
                    // The previous level is destroyed only after the new one has begun.
                    Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                break;
                #endregion
            case "guanka2":
                #region 
                if (null == mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<JuiceAndCupGuanka2>();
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
                #endregion

        }
    }
	//初始化
    public void Init()
    {
        TopTitleCtl.instance.Reset();
        // Starts the looping background track "bgmusic_loop3" through the shared SoundManager
        // instance.
        SoundManager.instance.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
    }

}
