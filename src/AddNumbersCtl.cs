/*
 * Drives the AddNumbers scene by switching between three level controllers, guanka1 to guanka3.
 * Awake publishes the static instance and a SoundManager. Start then jumps to guanka1 and
 * schedules Init one second later. Each switch runs as a coroutine that creates the target level
 * controller on first use, calls its Init, waits 0.2 s and calls Begin. After that it destroys the
 * level that precedes it in the 3→1→2→3 cycle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class AddNumbersCtl : BaseScene
{
    public static AddNumbersCtl instance;
    
    public SoundManager mSound;
    
    public AddNumbersGuanka1 mCtlGuanka1;
    public AddNumbersGuanka2 mCtlGuanka2;
    public AddNumbersGuanka3 mCtlGuanka3;

    public bool isplay_guide1 = false;

    // Use this for initialization
    void Awake ()
    {
        // Set in Awake so other scripts can reach the controller before any Start runs.
        instance = this;
        mSound = this.gameObject.AddComponent<SoundManager>();
       
        
        mSound.SetAbName("addnumbers_sound");
    }

    private void Start()
    {
        mSceneType = SceneEnum.AddNumbers;
        CallLoadFinishEvent();
        // Init is called by name through Invoke, so renaming it would silently break the delayed
        // call.
        Invoke("Init", 1);
        GotoScene("guanka1");
    }


    /// <summary>
    /// Returns to the first level. Whichever level is still alive is only destroyed if it is
    /// guanka3, following the cycle in TGotoScene.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        GotoScene("guanka1");
        
        SoundManager.instance.PlayBg();
    }
    public void GotoScene(string scene)
    {
        StartCoroutine(TGotoScene(scene));
    }

    IEnumerator TGotoScene(string scene)
    {
        
        switch (scene)
        {
            case "guanka1":
                if (null == this.mCtlGuanka1)
                {
                    mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", this.transform).AddComponent<AddNumbersGuanka1>();
                    mCtlGuanka1.Init();
                    // The 0.2 s pause runs only when the controller was just created, giving it
                    // time after Init before Begin is called.
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka1.Begin();

                if (null != this.mCtlGuanka3) { GameObject.Destroy(mCtlGuanka3.gameObject); mCtlGuanka3 = null; }
                break;
            case "guanka2":
                if (null == this.mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", this.transform).AddComponent<AddNumbersGuanka2>();
                    mCtlGuanka2.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka2.Begin();
                if (null != this.mCtlGuanka1) { GameObject.Destroy(mCtlGuanka1.gameObject); mCtlGuanka1 = null; }
                break;
            case "guanka3":
                if (null == this.mCtlGuanka3)
                {
                    mCtlGuanka3 = UguiMaker.newGameObject("mCtlGuanka3", this.transform).AddComponent<AddNumbersGuanka3>();
                    mCtlGuanka3.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka3.Begin();

                if (null != this.mCtlGuanka2) { GameObject.Destroy(mCtlGuanka2.gameObject); mCtlGuanka2 = null; }
                break;
        }


    }
    #region init
    public void Init() //初始化数据
    {
        TopTitleCtl.instance.Reset();
        SoundManager.instance.PlayBgAsync("bgmusic_loop7",  "bgmusic_loop7", 0.5f);
    }
    
    #endregion
}
