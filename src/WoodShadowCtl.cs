/*
 * Scene controller for the wood shadow game. Awake publishes the instance and adds a SoundManager
 * for its sound bundle. Start reports that loading is done, resets the title and music, and opens
 * the first level. Both level names drive the same WoodShadowGuanka1 object with different Begin
 * arguments.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class WoodShadowCtl : BaseScene
{
	public static WoodShadowCtl instance;
	public SoundManager mSound;
	public WoodShadowGuanka1 mCtlGuanka1;
	public WoodShadowGuanka2 mCtlGuanka2;

	void Awake()
	{
		instance = this;
		mSound = gameObject.AddComponent<SoundManager>();
		mSound.SetAbName("woodshadow_sound");
	}

	void Start()
	{
		mSceneType = SceneEnum.WoodShadow;
		CallLoadFinishEvent();

		Init();

		GotoScene("guanka1");
	}

	public void Reset()
	{
		TopTitleCtl.instance.Reset();

		mCtlGuanka1.Init();
		mCtlGuanka1.Begin(2);

	}

	public void GotoScene(string scene)
	{
		StartCoroutine(TGotoScene(scene));
	}

	IEnumerator TGotoScene(string scene)
	{
		switch(scene)
		{
			case "guanka1":
				// The level is created only once; a new one waits 0.2 s after Init before Begin.
				if(null==mCtlGuanka1){
					mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1",this.transform).AddComponent<
						WoodShadowGuanka1>();
					mCtlGuanka1.Init();
					yield return new WaitForSeconds(0.2f);
				}
				mCtlGuanka1.Begin (2);
				if(null!=mCtlGuanka2){
					GameObject.Destroy(mCtlGuanka2.gameObject);
					mCtlGuanka2=null;
				}
				break;


			case "guanka2":
				// This needs mCtlGuanka1 to exist already, so "guanka1" must be opened first.
				mCtlGuanka1.Init();
				mCtlGuanka1.Begin(4);
				break;
		}
		yield break;
	}
		
	public void Init()
	{
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(28);
		SoundManager.instance.PlayBgAsync("bgmusic_loop2","bgmusic_loop2",0.4f);
	}
}
