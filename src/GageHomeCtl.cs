/*
 * Runs a two-stage level. Awake stores the static instance and attaches a sound component, and
 * Start opens stage one and schedules title and music setup a second later. GotoScene runs a
 * coroutine that creates a stage controller on first use and waits 0.2 s after its Init before
 * starting it. Entering stage one destroys any stage-two object, while re-entering an existing
 * stage two calls ReturnShow instead of Begin.
 */
using UnityEngine;
using System.Collections;

public class GageHomeCtl : BaseScene {

	public static GageHomeCtl instance;
	public SoundManager mSound;

	public GageHomeGuanka1 mCtlGuanka1;
	public GageHomeGuanka2 mCtlGuanka2;

	public string mCurentGuanka = "guanka1";

	void Awake(){
		instance = this;

		mSound = gameObject.AddComponent<SoundManager>();
		mSound.SetAbName ("gagehome_sound");
	}

	// Use this for initialization
	void Start () {

		mSceneType = SceneEnum.GageHome;

		CallLoadFinishEvent();

		Invoke ("Init",1);

		GotoScene ("guanka1");
	}

	public void Reset(){
		TopTitleCtl.instance.Reset ();
		GotoScene ("guanka1");
	}

	public void GotoScene(string scene) {
		StartCoroutine(TGotoScene(scene));
	}

	IEnumerator TGotoScene(string scene){
		// Set before the switch, so an unknown name is still stored but creates nothing.
		mCurentGuanka = scene;

		switch (scene) {
		case "guanka1":
			if(null == mCtlGuanka1){
				mCtlGuanka1 = UguiMaker.newGameObject ("mCtlGuanka1", transform).AddComponent<GageHomeGuanka1> ();
				mCtlGuanka1.Init ();
				yield return new WaitForSeconds (0.2f);
				
			}
			
			mCtlGuanka1.Begin ();
			
			if(null != mCtlGuanka2){
				Destroy (mCtlGuanka2.gameObject);
				mCtlGuanka2 = null;
			}
			
			
			break;
		case "guanka2":
			if(null == mCtlGuanka2){
				mCtlGuanka2 = UguiMaker.newGameObject ("mCtlGuanka2", transform).AddComponent<GageHomeGuanka2> ();
				mCtlGuanka2.Init ();
				yield return new WaitForSeconds (0.2f);
				
				mCtlGuanka2.Begin ();
				
			}else{
				mCtlGuanka2.ReturnShow();
			}
			
			
			break;
			
		default:
			break;
		}
	}
	
	
	
	public void Init(){
		TopTitleCtl.instance.SetFontSizeEn (30);
		TopTitleCtl.instance.Reset ();

		SoundManager.instance.PlayBgAsync ("bgmusic_loop6","bgmusic_loop6",0.3f);
	}
}
