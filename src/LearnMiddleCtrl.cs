/*
 * Runs the scene's three levels in order, each as a component on a new child object. Each finish
 * callback adds a star, starts the next level and destroys the finished one. After level three,
 * the game-over panel calls Reset, which restarts at level 1 and resumes the music. The static
 * gInstanse lets other components reach mSound and LMFCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LearnMiddleCtrl : BaseScene {

    public static LearnMiddleCtrl gInstanse;

    [HideInInspector]
    public LMF LMFCtrl;
    [HideInInspector]
    public LMS LSFCtrl;
    [HideInInspector]
    public LMThr LMthrCtrl;
    [HideInInspector]
    public SoundManager mSound;

    private int mGuakaData=0;
    [HideInInspector]
    public bool closeAudio=false;

    private void Awake()
    {
        // This is assigned in Awake so it is set before any Start runs and before other scripts
        // use it.
        gInstanse = this;        
    }
    void Start()
    {
        mSceneType = SceneEnum.LearnMiddle;
        CallLoadFinishEvent();
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        mGuakaData = 1;
        // SetLevel runs before mSound is created, so on the first start mSound is still null while
        // level 1 sets up.
        SetLevel(mGuakaData);
        if (mSound == null)
        {            
            mSound = gameObject.AddComponent<SoundManager>();
            mSound.SetAbName("learnmiddle_sound");
        }
        yield return new WaitForSeconds(0.1f);
        mSound.PlayBg("bgmusic_loop6","bgmusic_loop6",0.1f);

        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);
    }
    public void SetLevel(int _guankaData)
    {        
        mGuakaData = _guankaData;
        // Each case creates its level object only when the field is null and then calls Init.
        // Values other than 1 to 3 do nothing.
        switch (_guankaData)
        {
            case 1:
                if (LMFCtrl == null)
                {
                    GameObject temgj = UguiMaker.newGameObject("guanka1", this.transform);
                    LMFCtrl = temgj.AddComponent<LMF>();
                    
                }
                LMFCtrl.Init();
                break;
            case 2:
                if (LSFCtrl == null)
                {
                    GameObject temgj = UguiMaker.newGameObject("guanka2", this.transform);
                    LSFCtrl = temgj.AddComponent<LMS>();                    
                }
                LSFCtrl.Init();
                break;
            case 3:
                if (LMthrCtrl == null)
                {
                    GameObject temgj = UguiMaker.newGameObject("guanka3", this.transform);
                    LMthrCtrl = temgj.AddComponent<LMThr>();                    
                }
                LMthrCtrl.Init();                
                break;
            default:
                break;
        }
    }
    public void CallBackFinish1()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(2);
        // The next level starts before the finished one is destroyed, and Unity carries out
        // Destroy at the end of the frame.
        Destroy(LMFCtrl.gameObject);
    }
    public void CallBackFinish2()
    {
        TopTitleCtl.instance.AddStar();
        SetLevel(3);
        Destroy(LSFCtrl.gameObject);
    }
    public void CallBackFinish3()
    {
        TopTitleCtl.instance.AddStar();
        mSound.StopBg();
        mSound.StopOnly();
        // closeAudio stays true from game over until GameOverCtl calls Reset.
        closeAudio = true;
        GameOverCtl.GetInstance().Show(3,Reset);
    }
    private void Reset()
    {
        closeAudio = false;
        Destroy(LMthrCtrl.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        // LMthrCtrl is cleared so it is null when level 3 comes around again. The destroyed level
        // 1 and 2 objects already compare equal to null under Unity's null check, so SetLevel
        // creates them again.
        LMthrCtrl = null;
        SetLevel(mGuakaData);

        mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }

}
