/*
 * Scene controller for the egg-catching game: it exposes itself through the static instance, owns
 * a SoundManager bound to the catcheggs_sound bundle, and switches between three level
 * controllers. GotoScene creates the requested level under this object on first use, waits 0.2 s,
 * calls Begin, then destroys the level before it in the cycle: guanka1 removes level 3, guanka2
 * removes level 1, guanka3 removes level 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class CatchEggsCtl : BaseScene
{
    /// <summary>
    /// Assigned in Awake, which Unity runs before Start.
    /// </summary>
    static public CatchEggsCtl instance;

    public UnityEngine.UI.Image mBlack;

    public SoundManager mSound;
    public CatchEggsGuanka1Ctl mCtlGuanka1 = null;
    public CatchEggsGuanka2Ctl mCtlGuanka2 = null;
    public CatchEggsGuanka3Ctl mCtlGuanka3 = null;

    private void Awake()
    {
        CatchEggsCtl.instance = this;
        mSound = base.gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("catcheggs_sound");
    }

    new void Start()
    {
        mSceneType = SceneEnum.CatchEggs;
        CallLoadFinishEvent();
        // Invoke looks Init up by name after 1 second, so renaming Init stops the title reset and
        // music without an error.
        this.Invoke("Init", 1);
        GotoScene("guanka1");
    }

    /// <summary>
    /// Resets the top title and returns to level 1, which also destroys level 3 if it exists.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        GotoScene("guanka1");
    }

    public void GotoScene(string scene)
    {
        StartCoroutine(TGotoScene(scene));
    }

    /// <summary>
    /// Names other than the three cases do nothing. The 0.2 s wait happens only when a level is
    /// first created, between its Init and Begin; an existing level begins at once.
    /// </summary>
    IEnumerator TGotoScene(string scene)
    {
        switch (scene)
        {
            case "guanka1":
                {
                    if (null == mCtlGuanka1)
                    {
                        mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", this.transform).AddComponent<CatchEggsGuanka1Ctl>();
                        mCtlGuanka1.Init();

                        yield return new WaitForSeconds(0.2f);
                    }

                    // Begin runs before the other level is destroyed, so both exist briefly.
                    mCtlGuanka1.Begin();

                    if (null != mCtlGuanka3)
                    {
                        GameObject.Destroy(mCtlGuanka3.gameObject);
                        mCtlGuanka3 = null;
                    }
                }
                break;
            case "guanka2":
                {
                    if (null == mCtlGuanka2)
                    {
                        mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", this.transform).AddComponent<CatchEggsGuanka2Ctl>();
                        mCtlGuanka2.Init();

                        yield return new WaitForSeconds(0.2f);
                    }

                    mCtlGuanka2.Begin();

                    if (null != mCtlGuanka1)
                    {
                        GameObject.Destroy(mCtlGuanka1.gameObject);
                        mCtlGuanka1 = null;
                    }
                }
                break;
            case "guanka3":
                {
                    if (null == mCtlGuanka3)
                    {
                        mCtlGuanka3 = UguiMaker.newGameObject("mCtlGuanka3", this.transform).AddComponent<CatchEggsGuanka3Ctl>();
                        mCtlGuanka3.Init();

                        yield return new WaitForSeconds(0.2f);
                    }

                    mCtlGuanka3.Begin();

                    if (null != mCtlGuanka2)
                    {
                        GameObject.Destroy(mCtlGuanka2.gameObject);
                        mCtlGuanka2 = null;
                    }
                }
                break;
        }
    }

    public void Init()
    {
        TopTitleCtl.instance.Reset();

        // Uses the static SoundManager.instance rather than mSound to start the looping music at
        // volume 0.5.
        SoundManager.instance.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.5f);
    }
}
