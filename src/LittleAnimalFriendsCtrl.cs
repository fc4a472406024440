/*
 * Runs the two-level scene. It creates each level on demand and moves from level 1 to level 2 when
 * the first finishes. On finishing the second it shows the game-over panel, whose callback
 * restarts at level 1. Levels reach back through the static gInstanse, which Awake sets, to call
 * CallBackFinish1 and CallBackFinish2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LittleAnimalFriendsCtrl : BaseScene {
    public static LittleAnimalFriendsCtrl gInstanse;
    private SoundManager mSound;

    [HideInInspector]
    public LittleAnimalLevel1 LA1;

    [HideInInspector]
    public LittleAnimalLevel2 LA2;

    /// <summary>
    /// Number of the level now shown; SetLevel keeps it in step.
    /// </summary>
    private int mGuakaData;

    private void Awake(){
        gInstanse = this;
    }
    void Start () {
        mSceneType = SceneEnum.LittleAnimalFriends;
        CallLoadFinishEvent ();
        StartCoroutine (TInit ());
    }

    /// <summary>
    /// Game-over callback. LA1 was destroyed in CallBackFinish1, so SetLevel(1) builds a fresh
    /// level 1 object rather than reusing one. Music restarts at volume 0.2.
    /// </summary>
    private void Reset(){
        Destroy (LA2.gameObject);
        TopTitleCtl.instance.Reset ();
        mGuakaData = 1;
        SetLevel (mGuakaData);
        mSound.PlayBg ("bgmusic_loop6", "bgmusic_loop6", 0.2f);
    }

    IEnumerator TInit(){
        // Level 1 is built before the sound manager is added. The manager is created only once and
        // reused by Reset.
        yield return new WaitForSeconds (0.001f);
        mGuakaData = 1;
        SetLevel (mGuakaData);
        yield return new WaitForSeconds (0.1f);
        if (mSound == null) {
            mSound = gameObject.AddComponent<SoundManager> ();
            mSound.SetAbName ("littleanimalfriends_sound");
        }
        TopTitleCtl.instance.Reset ();
        mSound.PlayBg ("bgmusic_loop6", "bgmusic_loop6", 0.1f);
    }

    public void SetLevel(int _guankaData){
        mGuakaData = _guankaData;
        switch (_guankaData) {
            case 1:
                {
                    // Each level component is created once under this object and reused until
                    // destroyed. Init runs every time the level is entered.
                    if (LA1 == null) {
                        LA1 = UguiMaker.newGameObject ("guanka1", transform).AddComponent<LittleAnimalLevel1> ();
                    }
                    LA1.Init ();
                }
                break;
            case 2:
                {
                    if (LA2 == null) {
                        LA2 = UguiMaker.newGameObject ("guanka2", transform).AddComponent<LittleAnimalLevel2> ();
                    }
                    LA2.Init ();
                }
            break;
            default:
                break;
        }
    }

    public void CallBackFinish1(){
        TopTitleCtl.instance.AddStar ();
        SetLevel (2);
        // Level 2 is set up before level 1 is destroyed; Destroy takes effect at the end of the
        // frame.
        Destroy (LA1.gameObject);
    }

    public void CallBackFinish2(){
        TopTitleCtl.instance.AddStar ();
        mSound.StopBg();
        // Reset is passed to the game-over panel as the callback that restarts the game.
        GameOverCtl.GetInstance ().Show(2, Reset);
    }
}
