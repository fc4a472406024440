/*
 * Runs the scene as two levels in sequence. Start builds the background once, starts level 1 and
 * then the music. Each level reports back through gInstanse. CallBackFinish1 destroys level 1,
 * adds a star and opens level 2. CallBackFinish2 shows the game-over panel with Reset as its
 * callback, which clears level 2 and the background's children, then restarts at level 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ExchangeFoodCtrl : BaseScene {
	[HideInInspector]
	public ExchangeFoodLevel1 EF1;
	[HideInInspector]
	public ExchangeFoodLevel2 EF2;
	[HideInInspector]
	public SoundManager mSound;
	private int mGuakaData;
	public static ExchangeFoodCtrl gInstanse;
	private RawImage bg;
	void Awake(){
		gInstanse = this;
	}
	void Start () {
		mSceneType = SceneEnum.ExchangeFood;
		CallLoadFinishEvent ();
		StartCoroutine (TInit());
	}
	IEnumerator TInit(){
		if (bg == null) {
			bg = UguiMaker.newRawImage ("bg", transform, "exchangefood_texture", "bg", false);
			UguiMaker.InitGameObj (bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
			bg.SetNativeSize ();
		}
		mGuakaData = 1;
		SetLevel (mGuakaData);
		yield return new WaitForSeconds (0.1f);
		if (mSound == null) {
			mSound = gameObject.AddComponent<SoundManager> ();
			mSound.SetAbName ("exchangefood_sound");
		}
		mSound.PlayBgAsync ("bgmusic_loop6", "bgmusic_loop6", 0.1f);
		yield return new WaitForSeconds (1f);
		TopTitleCtl.instance.Reset ();
		TopTitleCtl.instance.SetFontSizeEn (30);
	}
	public void SetLevel(int _guankaData){
		mGuakaData = _guankaData;
		switch (_guankaData) {
		// An existing level component is reused; a destroyed one compares equal to null in Unity,
		// so it is rebuilt. Values other than 1 and 2 do nothing.
		case 1:
			if (EF1 == null) {
				EF1 = UguiMaker.newGameObject ("guanka1", transform).AddComponent<ExchangeFoodLevel1> ();
			}
			EF1.Init ();
			break;
		case 2:
			if (EF2 == null) {
				EF2 = UguiMaker.newGameObject ("guanka2", transform).AddComponent<ExchangeFoodLevel2> ();
			}
			EF2.Init ();
			break;
		}
	}
	public void CallBackFinish1(){
		Destroy (EF1.gameObject);
		TopTitleCtl.instance.AddStar ();
		SetLevel (2);
	}
	public void CallBackFinish2(){
		TopTitleCtl.instance.AddStar ();
		mSound.StopBg ();
		GameOverCtl.GetInstance ().Show (2,Reset);
	}
	private void Reset(){
		Destroy (EF2.gameObject);
		// Destroy is deferred to the end of the frame, so childCount does not shrink while this
		// loop runs.
		for (int i = 0; i < bg.transform.childCount; i++) {
			Destroy (bg.transform.GetChild (i).gameObject);
		}
		TopTitleCtl.instance.Reset ();
		mGuakaData = 1;
		SetLevel (mGuakaData);
		mSound.PlayBg ("bgmusic_loop6", "bgmusic_loop6", 0.1f);
	}
}
