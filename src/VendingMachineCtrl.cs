/*
 * Controls the vending machine scene. It publishes itself through gInstanse, builds the
 * background, level 1 and a SoundManager, then starts music and resets the top title. Each finish
 * call adds a star. The second one also ends the game and shows a game-over panel whose Reset
 * callback rebuilds level 1 and restarts the music.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class VendingMachineCtrl : BaseScene
{
	public static VendingMachineCtrl gInstanse;
	[HideInInspector]
	public SoundManager mSound;

    RawImage bg
    {
        get;
        set;
    }
    [HideInInspector]
    public VMLevel1 VM1;
    void Awake()
    {
        gInstanse = this;
    }
    void Start()
    {
		mSceneType = SceneEnum.VendingMachine;
		CallLoadFinishEvent();

        StartCoroutine(TInit());

    }
	int mGuakaData=0;
    IEnumerator TInit()
    {
		if (bg == null)
        {
            bg = UguiMaker.newRawImage(string.Empty, transform, "vendingmachine_texture", "bg", false);
			UguiMaker.InitGameObj(bg.gameObject, transform, "bg",Vector3.zero, Vector3.one);
			bg.rectTransform.sizeDelta = new Vector2(1734f, 960f);
        }
		mGuakaData = 1;
        SetLevel(mGuakaData);
        #region sound
        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("vendingmachine_sound");
        }

		yield return new WaitForSeconds (0.2f);
		mSound.PlayBgAsync ("bgmusic_loop5","bgmusic_loop5",0.1f);
		yield return new WaitForSeconds (1f);
		TopTitleCtl.instance.Reset ();
		TopTitleCtl.instance.SetFontSizeEn (30);
        #endregion
    }

    public void SetLevel(int _guankaData)
    {
		mGuakaData = _guankaData;
        // Only value 1 builds anything; an existing VMLevel1 is reused and Init is called again
        // each time.
        switch (_guankaData)
        {
            case 1:
                if (VM1 == null)
                {
                    GameObject go = UguiMaker.newGameObject("guanka1", transform);
                    VM1 = go.AddComponent<VMLevel1>();
                }
                VM1.Init();
                break;
            default:
                break;
        }
    }

	public void CallBackFinish1()
	{
		TopTitleCtl.instance.AddStar();
	}

	public void CallBackFinish2()
	{
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
        GameOverCtl.GetInstance().Show(2, Reset);
    }

    void Reset()
    {
        // Destroy takes effect at frame end, so VM1 is cleared by hand to make SetLevel create a
        // fresh level object.
        Destroy(VM1.gameObject);
        TopTitleCtl.instance.Reset();
        VM1 = null;
        mGuakaData = 1;
        SetLevel(mGuakaData);
        mSound.PlayBg("bgmusic_loop5","bgmusic_loop5",0.1f);
    }
}
