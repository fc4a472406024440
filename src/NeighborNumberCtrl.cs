/*
 * Runs the scene: Awake publishes the instance for cars to reach, and TInit adds the background,
 * starts level 1 after 1 s, then adds sound and music. Finishing level 1 destroys it, adds a star
 * and starts level 2. Finishing level 2 adds a star, stops the music and shows game over, whose
 * callback Reset restarts level 1.
 */
using System.Collections;
using UnityEngine;

public class NeighborNumberCtrl : BaseScene {
	public static NeighborNumberCtrl gInstanse;
	[HideInInspector]
	public NeighborNumberLevel1 NN1;
	[HideInInspector]
	public NeighborNumberLevel2 NN2;
	[HideInInspector]
	public SoundManager mSound;
	int mGuakaData;
	private UnityEngine.UI.RawImage bg { get; set; }

	private void Awake() {
		gInstanse = this;
	}

	private void Start() {
		mSceneType = SceneEnum.AnimalDance;
		CallLoadFinishEvent();
		StartCoroutine(TInit());
	}

	private IEnumerator TInit() {

		if (null == bg) {
			bg = UguiMaker.newRawImage("bg", transform, "neighbornumber_texture", "bg",false);
			UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
			bg.SetNativeSize();
		}

		yield return new WaitForSeconds(1.0f);

		mGuakaData = 1;
		SetLevel(mGuakaData);

		if (null == mSound) {
			mSound = gameObject.AddComponent<SoundManager>();
			mSound.SetAbName("neighbornumber_sound");
		}
		mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6",0.1f);
		yield return new WaitForSeconds(2);
		TopTitleCtl.instance.Reset();
		TopTitleCtl.instance.SetFontSizeEn(30);
	}

	/// <summary>
	/// Each level object is created once per field and re-initialized on every call; values other
	/// than 1 or 2 only set mGuakaData.
	/// </summary>
	public void SetLevel(int _guankaData) {
		mGuakaData = _guankaData;
		switch (_guankaData) {
			case 1:
				if (null == NN1) {
					NN1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<NeighborNumberLevel1>();
				}
				NN1.Init();
				break;
			case 2:
				if (null == NN2) {
					NN2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<NeighborNumberLevel2>();
				}
				NN2.Init();
				break;
			default:
				break;
		}



	}

	public void CallBackFinish1() {
		Destroy(NN1.gameObject);
		TopTitleCtl.instance.AddStar();
		SetLevel(2);
	}


	public void CallBackFinish2() {
		TopTitleCtl.instance.AddStar();
		mSound.StopBg();
		GameOverCtl.GetInstance().Show(2, Reset);
	}

	/// <summary>
	/// Destroyed levels read as null to Unity, so SetLevel builds a new level 1 here and a new
	/// level 2 later.
	/// </summary>
	private void Reset() {
		Destroy(NN2.gameObject);
		TopTitleCtl.instance.Reset();
		mGuakaData = 1;
		SetLevel(mGuakaData);
		mSound.PlayBg("bgmusic_loop6", "bgmusic_loop6", 0.1f);
	}
}
