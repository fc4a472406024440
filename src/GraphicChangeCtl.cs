/*
 * Runs a scene with two levels, each driven by its own child controller that is created on demand.
 * On start it registers itself as the static instance, attaches a sound manager, builds the
 * background and opens the first level. One second later it resets the top title and starts
 * background music. Switching levels begins the requested controller and then destroys the other,
 * so at most one stays alive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Transform = UnityEngine.Transform;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
/// <summary>
/// 图形组合
/// </summary>
public class GraphicChangeCtl : BaseScene
{
	/// <summary>
	/// Assigned in Awake, so it points to the most recently woken instance.
	/// </summary>
	public static GraphicChangeCtl instance;
	public SoundManager mSound;
	public GraphicChangeGuanka1 mCtlGuanka1;
    public GraphicChangeGuanka2 mCtlGuanka2;

    UnityEngine.UI.Image mBg;

    public GraphicChangeCtl()
    {

    }

	void Awake()
	{
		instance = this;

		mSound = gameObject.AddComponent<SoundManager>();
		mSound.SetAbName("graphicchange_sound");
	}

    void Start()
    {
		mSceneType = SceneEnum.GraphicChange;

		CallLoadFinishEvent();
		
		mBg = UguiMaker.newImage("mBg",transform, "graphicchange_sprite","bg",false,LoadResourcesEnum.Ab);
        mBg.rectTransform.sizeDelta = new Vector2(1423,802);
		
		// Invoked by method name, so renaming Init would silently stop this delayed call.
		Invoke("Init",1);

		GotoScene("guanka1");
    }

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
	/// Unknown scene names match no case and do nothing.
	/// </summary>
	IEnumerator TGotoScene(string scene)
	{
		switch (scene)
		{
			case "guanka1":
                if (null == mCtlGuanka1)
                {
					mCtlGuanka1 = UguiMaker.newGameObject("mCtlGuanka1", transform).AddComponent<GraphicChangeGuanka1>();
					mCtlGuanka1.Init();
                    // Only a newly created controller gets this 0.2 second pause before Begin; an
                    // existing one begins at once.
                    yield return new WaitForSeconds(0.2f);
                }
				mCtlGuanka1.Begin();
                if (null!=mCtlGuanka2)
                {
                    // The other level is destroyed only after the requested one has begun.
                    Object.Destroy(mCtlGuanka2.gameObject);
                    mCtlGuanka2 = null;
                }
                yield break;
            case "guanka2":
                if (null == mCtlGuanka2)
                {
                    mCtlGuanka2 = UguiMaker.newGameObject("mCtlGuanka2", transform).AddComponent<GraphicChangeGuanka2>();
                    mCtlGuanka2.Init();
                    yield return new WaitForSeconds(0.2f);
                }
                mCtlGuanka2.Begin();
                if (null != mCtlGuanka1)
                {
                    Object.Destroy(mCtlGuanka1.gameObject);
                    mCtlGuanka1 = null;
                }
                yield break;
        }
	}

	public void Init()
	{
		
        TopTitleCtl.instance.Reset();
        SoundManager.instance.PlayBgAsync("bgmusic_loop2","bgmusic_loop4", 0.4f);
	}
}
