/*
 * Runs a learning scene as three stages in a fixed order, with two rounds of stage 1 before stages
 * 2 and 3. Start hands off to the TStart coroutine, which calls Reset, and Reset enters stage 1
 * through SetGuanka. SetGuanka destroys whatever stage object exists and builds a fresh component
 * for the requested stage. The callbackFinishGuanka methods advance the flow and add title stars.
 * After stage 3 a game-over panel receives Reset, so a replay goes back through the same path.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LearnUpDownCtl : BaseScene
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance of this controller.
    /// </summary>
    public static LearnUpDownCtl gInstanse;

    private SoundManager mSound;

    /// <summary>
    /// Number of the stage currently shown: 1, 2 or 3.
    /// </summary>
    private int mdata_guanka;

    /// <summary>
    /// 外部控制关卡序号
    /// </summary>
    [HideInInspector]
    public int flevelCtrl = -1;
    /// <summary>
    /// 次关卡总约束
    /// </summary>
    [HideInInspector]
    public int toSecLevel = 0;
    
    /// <summary>
    /// Figure indices for stage 1 that are still unused. The first round removes its pick, and the
    /// second round draws only from the three that remain, so the two rounds never show the same
    /// figure. Reset rebuilds the list so the removal works again on a replay.
    /// </summary>
    private List<int> flist = new List<int>() { 0, 1, 2, 3 };
    /// <summary>
    /// Stays true until the first SetGuanka call. During that first pass there are no stage objects
    /// to clear, and mSound is still null.
    /// </summary>
    private bool isFirst = true;

    private LearnUpDownGuanka1_1 mGuankaCtl1_1;
    private LearnUpDownGuanka1_2 mGuankaCtl1_2;
    private LearnUpDownGuanka1_3 mGuankaCtl1_3;
    private LearnUpDownGuanka1_4 mGuankaCtl1_4;
    private LearnUpDownGuanka2 mGuankaCtl2;
    private LearnUpDownGuanka3 mGuankaCtl3;

    void Awake()
    {
        gInstanse = this;
    }
    void Start()
    {
        mSceneType = SceneEnum.LearnUpDown;
        CallLoadFinishEvent();
        TopTitleCtl.instance.SetFontSizeEn(30);
        StartCoroutine("TStart");
    }
    
    /// <summary>
    /// Returns the flow to stage 1 with fresh counters. At startup TStart calls this before mSound
    /// exists, so the sound and title calls are skipped while isFirst is still true. On a replay
    /// they restore the title and restart the music stopped in callbackFinishGuanka3.
    /// </summary>
    public void Reset()
    {
        flevelCtrl = -1;
        toSecLevel = 0;
        flist = new List<int>() { 0, 1, 2, 3 };
        if (!isFirst)
        {
            TopTitleCtl.instance.Reset();
            mSound.PlayBg("bgmusic_loop0", "bgmusic_loop0");
        }
        mdata_guanka = 1;
        SetGuanka(mdata_guanka);
    }



    public void SetGuanka(int guanka)
    {
        // Every call after the first destroys all stage objects, so each null check below always
        // builds a new component.
        mdata_guanka = guanka;
        if (!isFirst)
        {
            ClearData();
        }
        isFirst = false;

        switch (guanka)
        {
            case 1:
                {
                    // Random.Range with integer bounds excludes the maximum, so this yields
                    // 101..999, and modulo 4 gives 0..3.
                    int ffigureIndex = Random.Range(101, 1000) % 4;
                    if (toSecLevel == 0)
                    {
                        flist.Remove(ffigureIndex);
                    }
                    else
                    {
                        // Yields 0..2, a valid index into the three-entry list left by the first
                        // round. For example, if the first round picked 2, flist becomes {0,1,3},
                        // and a roll of 205 gives 205 % 3 = 1, which selects figure 1.
                        int index = Random.Range(201, 1010) % 3;
                        ffigureIndex = flist[index];
                    }

                    switch (ffigureIndex)
                    {
                        case 0:
                            if (null == mGuankaCtl1_1)
                            {
                                mGuankaCtl1_1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<LearnUpDownGuanka1_1>();
                                UguiMaker.InitGameObj(mGuankaCtl1_1.gameObject, transform, "guanka1", Vector3.zero, Vector3.one);
                            }
                            mGuankaCtl1_1.Init();
                            // Makes the stage view the first child, so uGUI draws it behind later
                            // siblings under this transform.
                            mGuankaCtl1_1.transform.SetAsFirstSibling();
                            break;
                        case 1:
                            if (null == mGuankaCtl1_2)
                            {
                                mGuankaCtl1_2 = UguiMaker.newGameObject("guanka1", transform).AddComponent<LearnUpDownGuanka1_2>();
                                UguiMaker.InitGameObj(mGuankaCtl1_2.gameObject, transform, "guanka1", Vector3.zero, Vector3.one);
                            }
                            mGuankaCtl1_2.Init();
                            mGuankaCtl1_2.transform.SetAsFirstSibling();
                            break;
                        case 2:
                            if (null == mGuankaCtl1_3)
                            {
                                mGuankaCtl1_3 = UguiMaker.newGameObject("guanka1", transform).AddComponent<LearnUpDownGuanka1_3>();
                                UguiMaker.InitGameObj(mGuankaCtl1_3.gameObject, transform, "guanka1", Vector3.zero, Vector3.one);
                            }
                            mGuankaCtl1_3.Init();
                            mGuankaCtl1_3.transform.SetAsFirstSibling();
                            break;
                        case 3:
                            if (null == mGuankaCtl1_4)
                            {
                                mGuankaCtl1_4 = UguiMaker.newGameObject("guanka1", transform).AddComponent<LearnUpDownGuanka1_4>();
                                UguiMaker.InitGameObj(mGuankaCtl1_4.gameObject, transform, "guanka1", Vector3.zero, Vector3.one);
                            }
                            mGuankaCtl1_4.Init();
                            mGuankaCtl1_4.transform.SetAsFirstSibling();
                            break;
                    }
                    
                }
                break;
            case 2:
                {
                    if (null == mGuankaCtl2)
                    {
                        mGuankaCtl2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<LearnUpDownGuanka2>();
                        UguiMaker.InitGameObj(mGuankaCtl2.gameObject, transform, "guanka2", Vector3.zero, Vector3.one);
                    }
                    mGuankaCtl2.Init();
                    mGuankaCtl2.transform.SetAsFirstSibling();
                }
                break;
            case 3:
                {
                    if (null == mGuankaCtl3)
                    {
                        mGuankaCtl3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<LearnUpDownGuanka3>();
                        UguiMaker.InitGameObj(mGuankaCtl3.gameObject, transform, "guanka3", Vector3.zero, Vector3.one);
                    }
                    mGuankaCtl3.Init();
                    mGuankaCtl3.transform.SetAsFirstSibling();
                }
                break;
        }
    }

    

    void ClearData()
    {

        if (null != mGuankaCtl1_1)
        {
            // Destroy is deferred to the end of the frame. Deactivating first hides the old stage
            // at once, so it does not show alongside the newly built one.
            mGuankaCtl1_1.gameObject.SetActive(false);
            Destroy(mGuankaCtl1_1.gameObject);
            mGuankaCtl1_1 = null;
        }
        if (null != mGuankaCtl1_2)
        {
            mGuankaCtl1_2.gameObject.SetActive(false);
            Destroy(mGuankaCtl1_2.gameObject);
            mGuankaCtl1_2 = null;
        }
        if (null != mGuankaCtl1_3)
        {
            mGuankaCtl1_3.gameObject.SetActive(false);
            Destroy(mGuankaCtl1_3.gameObject);
            mGuankaCtl1_3 = null;
        }
        if (null != mGuankaCtl1_4)
        {
            mGuankaCtl1_4.gameObject.SetActive(false);
            Destroy(mGuankaCtl1_4.gameObject);
            mGuankaCtl1_4 = null;
        }

        if (null != mGuankaCtl2)
        {
            mGuankaCtl2.gameObject.SetActive(false);
            Destroy(mGuankaCtl2.gameObject);
            mGuankaCtl2 = null;
        }
        if (null != mGuankaCtl3)
        {
            mGuankaCtl3.gameObject.SetActive(false);
            Destroy(mGuankaCtl3.gameObject);
            mGuankaCtl3 = null;
        }

    }


    IEnumerator TStart()
    {
        TopTitleCtl.instance.Reset();
        Reset();
        // mSound is created only after this delay, which is why Reset guards its mSound call on
        // its first run.
        yield return new WaitForSeconds(0.1f);
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("learnupdown_sound");
        mSound.PlayBg("bgmusic_loop0", "bgmusic_loop0");
    }



    public void callbackFinishGuanka1()
    {
        // Counts finished stage-1 rounds. The first finish makes the next SetGuanka(1) draw from
        // the reduced flist, and the second finish moves on to stage 2.
        toSecLevel += 1;
        if (toSecLevel == 2)
        {
            TopTitleCtl.instance.AddStar();
            SetGuanka(2);
        }
        else
        {
            SetGuanka(1);
        }
    }

    public void callbackFinishGuanka2()
    {
        TopTitleCtl.instance.AddStar();
        SetGuanka(3);
    }

    public void callbackFinishGuanka3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        // Music is stopped before the game-over panel opens. Reset is handed to the panel, and
        // when it is invoked it restores the counters and flist and restarts the music.
        GameOverCtl.GetInstance().Show(3, Reset);
    }



}
