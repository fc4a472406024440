/*
 * Shows the background, starts level 1 and owns the SoundManager the levels play through. It
 * chains the levels: CallBackFinish1 swaps level 1 for level 2, and CallBackFinish2 shows the
 * game-over panel, whose Reset callback destroys level 2 and starts over at level 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PandaWaiterCtrl : BaseScene {
	public static PandaWaiterCtrl gInstanse;
	[HideInInspector]
	public PandaLevel1 PW1;
	[HideInInspector]
	public PandaLevel2 PW2;
	[HideInInspector]
	public SoundManager mSound;
	private int mGuakaData=0;
	private RawImage bg{
		get;set;
	}
	private void Awake(){
		// The levels reach this controller and its mSound through this static field.
		gInstanse=this;
	}
	void Start () {
		mSceneType=SceneEnum.PandaWaiter;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}
	IEnumerator TInit(){
		// The background is built only once; Reset clears its children but keeps it.
		if(bg==null){
			bg=UguiMaker.newRawImage("bg",transform,"pandawaiter_texture","bg");
			UguiMaker.InitGameObj(bg.gameObject,transform,"bg",Vector3.zero,Vector3.one);
			bg.SetNativeSize();
		}

		mGuakaData=1;
		SetLevel(mGuakaData);
		yield return new WaitForSeconds(0.1f);

		if(mSound==null){
			mSound=this.gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("pandawaiter_sound");
		}
		mSound.PlayBgAsync("bgmusic_loop7","bgmusic_loop7",0.1f);
		yield return new WaitForSeconds(1f);
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(30);
	}
	/// <summary>
	/// 设置关卡
	/// </summary>
	/// <param name="_guankaData">Guanka data.</param>
	public void SetLevel(int _guankaData){
		mGuakaData=_guankaData;
		switch(_guankaData){
		case 1:
			if(PW1==null){
				PW1=UguiMaker.newGameObject("guanka1",transform).AddComponent<PandaLevel1>();
			}
			PW1.Init();
			break;
		case 2:
			// After Reset destroys PW2, Unity's overloaded == reports it as null, so a fresh level
			// object is built here.
			if(PW2==null){
				PW2=UguiMaker.newGameObject("guanka2",transform).AddComponent<PandaLevel2>();
			}
			PW2.Init();
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// 游戏第一关完成回调
	/// </summary>
	public void CallBackFinish1(){
		Destroy(PW1.gameObject);
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
	}
	/// <summary>
	/// 游戏第二关完成回调
	/// </summary>
	public void CallBackFinish2(){
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		GameOverCtl.GetInstance().Show(2,Reset);
	}
	void Reset(){
		Destroy(PW2.gameObject);
		// Clears anything parented to the background, so the next run starts from a bare bg.
		for(int i=0;i<bg.transform.childCount;i++){
			Destroy(bg.transform.GetChild(i).gameObject);
		}
		TopTitleCtl.instance.Reset();
		mGuakaData=1;
		SetLevel(mGuakaData);
		mSound.PlayBg("bgmusic_loop7","bgmusic_loop7",0.1f);
	}
}
