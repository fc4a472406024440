/*
 * Runs the two-level bridge-paving scene, reached from other classes through the static gInstanse
 * set in Awake. Start opens level 1 through SetLevel, which creates the level object when there is
 * none and calls Init with the current bridge number. The finish callbacks add a star and advance
 * the bridge number. They then start level 2, or show the game-over panel, whose callback Reset
 * returns to level 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaveBridgeCtrl : BaseScene {

    public static PaveBridgeCtrl gInstanse;

    [HideInInspector]
    public PaveBridgeSceneF PBF;

    [HideInInspector]
    public PaveBridgeSceneS PBS;
    [HideInInspector]
    public SoundManager mSound;


    int mGuakaData = 0;
    int bridge_index;

    void Awake(){
        gInstanse = this;
    }

    void Start () {
        mSceneType = SceneEnum.PushWheel;
        CallLoadFinishEvent();
        StartCoroutine (TInit ());
    }

    IEnumerator TInit(){
        mGuakaData = 1;
        // Random.Range with ints excludes the maximum, so this gives 101 to 1000, and %5+1 maps it
        // to a bridge number from 1 to 5.
        this.bridge_index = Random.Range(101, 1001) % 5 + 1;
        SetLevel (mGuakaData);
        if (mSound == null)
        {
            this.mSound = this.gameObject.AddComponent<SoundManager>();
            this.mSound.SetAbName("pavebridge_sound");
        }
        
        yield return new WaitForSeconds (0.1f);

        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.SetFontSizeEn(30);

        mSound.PlayBg ("bgmusic_loop7", "bgmusic_loop7", 0.1f);
    }

    public void SetLevel(int _guankaData){
        mGuakaData = _guankaData;
        switch (_guankaData) {
        case 1:
            {
                if (PBF == null)
                {
                    PBF = UguiMaker.newGameObject("guanka1", base.transform).AddComponent<PaveBridgeSceneF>();
                }
                PBF.Init(this.bridge_index);
            }
            break;
        case 2:
            {
                if (PBS == null)
                {
                    PBS = UguiMaker.newGameObject("guanka2", base.transform).AddComponent<PaveBridgeSceneS>();
                }

                PBS.Init(this.bridge_index);
            }
            break;
        default:
            break;
        }
    }

    public void CallBackFinish1(){
        TopTitleCtl.instance.AddStar();
     
        bridge_index++;
        // Increment then %5+1 moves the number two places, wrapping within 1 to 5; for example 4
        // becomes 5, then 5%5+1 = 1.
        bridge_index = bridge_index % 5 + 1;
        this.SetLevel(2);
        // After Destroy, Unity's == reports PBF as null, so the next SetLevel(1) builds a fresh
        // level one.
        Destroy(this.PBF.gameObject);
    }

    public void CallBackFinish2(){
        TopTitleCtl.instance.AddStar();

        this.mSound.StopBg();
        bridge_index++;
        bridge_index = bridge_index % 5 + 1;

        GameOverCtl.GetInstance ().Show (2, Reset);
    }

    void Reset(){
        // PBS likewise compares as null after this, so level two is rebuilt the next time it is
        // reached.
        Destroy(this.PBS.gameObject);
        TopTitleCtl.instance.Reset();
        mGuakaData = 1;
        this.SetLevel(mGuakaData);
        this.mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7", 0.1f);
    }
}
