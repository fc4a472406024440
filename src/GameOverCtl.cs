/*
 * Runs the end-of-level result screen, which is a lazily built singleton shown half a second after
 * Show is called. Before anything appears it saves game data; if new medals were earned, a medal
 * reveal plays first and the score panel only follows once the background is tapped. ShowOver
 * fills digit images with the current and best score, the current and fastest time, and the pass
 * count. All of these come from the StudentInfo record keyed by ApkInfo.g_begin_scene. TShow then
 * animates the panel, turns the score into flying coins that raise the saved coin total, uploads
 * data and reveals the buttons. The replay callback given to Show is copied into callback_func by
 * ShowOver and used at most once by ClkReset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameOverCtl : MonoBehaviour {
	/// <summary>
	/// Set only inside GetInstance, so every caller shares the one panel built under the scene
	/// canvas.
	/// </summary>
	private static GameOverCtl instance = null;

	/// <summary>
	/// On first use, loads the GameOver prefab, parents it under Global.instance.mCanvasScene and
	/// caches its component. The object is left inactive until InvokeShow runs. Unity's overloaded
	/// equality also treats a destroyed instance as null, so a new panel is built in that case.
	/// </summary>
	public static GameOverCtl GetInstance () {
		if (null == instance) {
			GameObject obj         = (GameObject)Instantiate (Resources.Load<GameObject>("prefab/Gameover/GameOver"));
			UguiMaker.InitGameObj (obj, Global.instance.mCanvasScene, "GameOver", Vector3.zero, Vector3.one);
			instance               = obj.GetComponent<GameOverCtl> ();
			obj.SetActive (false);
		}

		return instance;
	}

	/// <summary>
	/// Armed by ShowOver from temp_callback_replay and cleared after ClkReset calls it, so a second
	/// reset press calls nothing.
	/// </summary>
	private System.Action callback_func;
	public Button     mBtnReturn ;
	public Button     mBtnReset  ;
	public Button     mBtnNext   ;
	public Button     mBtnBg     ;
	public ParticleSystem mEffectShow0;
	public ParticleSystem mEffectShow1;
	public ParticleSystem mEffectCoinBegin;
	public RectTransform mRtranRoot;

	public RectTransform mRtranScore    ;
	public RectTransform mRtranScoreMax ;
	public RectTransform mRtranTime0    ;
	public RectTransform mRtranTime1    ;
	public RectTransform mRtranTimeMax0 ;
	public RectTransform mRtranTimeMax1 ;
	public RectTransform mRtranCount0   ;
	public RectTransform mRtranCount1   ;
	public RectTransform mRtranCount2   ;
	/// <summary>
	/// Each list gets one Image per child of the matching root the first time ShowOver runs;
	/// Common.FlushImageNum then writes digit sprites into them.
	/// </summary>
	private List<Image>  mImgScore      = new List<Image> ();
	private List<Image>  mImgScoreMax   = new List<Image> ();
	private List<Image>  mImgTime0      = new List<Image> ();
	private List<Image>  mImgTime1      = new List<Image> ();
	private List<Image>  mImgTimeMax0   = new List<Image> ();
	private List<Image>  mImgTimeMax1   = new List<Image> ();
	private List<Image>  mImgCount      = new List<Image> ();

	private int          temp_guanka_number    ;
	/// <summary>
	/// Held from Show until ShowOver copies it, because the panel itself appears only after the
	/// delayed InvokeShow.
	/// </summary>
	private System.Action    temp_callback_replay  ;
	/// <summary>
	/// Collects the burst effect and the medal images made by TShowReward so ClkBgCloseReward can
	/// destroy them. The per-medal effects are children of the images, so they go with them.
	/// </summary>
	private List<GameObject> temp_reward_obj = new List<GameObject>();
	/// <summary>
	/// A call is ignored only while the panel is active and a replay callback from an earlier call
	/// is stored; a null callback never blocks. The game count is raised at once, even though the
	/// panel appears half a second later.
	/// </summary>
	public void Show (int star_number, System.Action callback_replay) {
		if (gameObject.activeSelf && null != temp_callback_replay) {
			return;
		}

		temp_guanka_number    = star_number;
		temp_callback_replay = callback_replay;
		Invoke ("InvokeShow", 0.5f);
		StudentInfo.Get ().AddGameCount ();
	}

	public Vector2 speed_star = Vector2.zero;
	/// <summary>
	/// The lists are filled only when mImgScore is empty, so they are built once and the children
	/// of the digit roots must not change afterwards. Coin digits get a fixed yellow tint as they
	/// are collected.
	/// </summary>
	public void ShowOver () {
		if (mImgScore.Count == 0) {
			foreach (Transform t in mRtranScore   ) { mImgScore   .Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranScoreMax) { mImgScoreMax.Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranTime0   ) { mImgTime0   .Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranTime1   ) { mImgTime1   .Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranTimeMax0) { mImgTimeMax0.Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranTimeMax1) { mImgTimeMax1.Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranCount1  ) { mImgCount   .Add (t.gameObject.GetComponent<Image> ()); }
			foreach (Transform t in mRtranCoinNum ) {
				mImgCoinNum.Add (t.gameObject.GetComponent<Image> ());
				mImgCoinNum [mImgCoinNum.Count-1].color = new Color32 (255, 242, 84, 255);
			}
		}
		mRtranRoot.gameObject.SetActive (true);

		TopTitleCtl.instance.mSoundTipData.Clean ();
		SoundManager.instance.PlayShort ("胜利通关音乐");
		// The callback is armed here rather than in Show, so a reset press can only replay after
		// the result panel has been reached.
		callback_func = temp_callback_replay;

		float width = 0f;
		// FlushImageNum returns the drawn digit width, and the last child of each root is treated
		// as a trailing label. That label is switched on and placed half the width plus a gap to
		// the right; a width of 60 puts it at x = 30 + 20 = 50.
		width = Common.FlushImageNum (mImgScore, StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mCurrentScore, Vector3.zero, "public", "gameovernew_type0_");
		mImgScore [mImgScore.Count-1].gameObject.SetActive (true);
		mImgScore [mImgScore.Count-1].rectTransform.anchoredPosition = new Vector2 (width * 0.5f + 20f, 0);
		mRtranScore.anchoredPosition = new Vector2 (-52.5f, -40f);

		width = Common.FlushImageNum (mImgScoreMax, StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mScoreMax, Vector3.zero, "public", "gameovernew_type1_");
		mImgScoreMax [mImgScoreMax.Count-1].gameObject.SetActive (true);
		mImgScoreMax [mImgScoreMax.Count-1].rectTransform.anchoredPosition = new Vector2 (width * 0.5f + 17f, 0);
		mRtranScoreMax.anchoredPosition = new Vector2 (123f, -40f);

		// The stored time is split into whole minutes and remaining seconds, so 135 gives 2 and
		// 15.
		int minutes = StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mCurrentTime / 60;
		int seconds = StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mCurrentTime % 60;
		float w0 = 0f;
		float w1 = 0f;
		// A zero part hides its whole group and counts as zero width.
		if (minutes == 0) {
			w0 = 0f;
			mRtranTime0.gameObject.SetActive (false);
		} else {
			mRtranTime0.gameObject.SetActive (true);
			w0 = Common.FlushImageNum (mImgTime0, minutes, Vector3.zero, "public", "gameovernew_type0_");
			mImgTime0 [mImgTime0.Count-1].gameObject.SetActive (true);
			mImgTime0 [mImgTime0.Count-1].rectTransform.anchoredPosition = new Vector2 (w0 * 0.5f + 20.5f, 0);
		}

		if (seconds == 0) {
			w1 = 0f;
			mRtranTime1.gameObject.SetActive (false);
		} else {
			mRtranTime1.gameObject.SetActive (true);
			w1 = Common.FlushImageNum (mImgTime1, seconds, Vector3.zero, "public", "gameovernew_type0_");
			mImgTime1 [mImgTime1.Count-1].gameObject.SetActive (true);
			mImgTime1 [mImgTime1.Count-1].rectTransform.anchoredPosition = new Vector2 (w1 * 0.5f + 20.5f, 0);
		}

		// Each shown group takes its digit width plus 41 for its label, and the pair is centred on
		// x = 0. With w0 = 40 and w1 = 60 the total is 182: minutes sit at -91 + 20 = -71 and
		// seconds at -71 + 20 + 41 + 30 = 20. When both parts are zero this first branch runs and
		// both groups stay hidden.
		if (minutes == 0) {
			mRtranTime1.anchoredPosition = new Vector2 (-0.5f * (w1+41) + w1 * 0.5f, 0);
		} else if (seconds == 0) {
			mRtranTime0.anchoredPosition = new Vector2 (-0.5f * (w0+41) + w0 * 0.5f, 0);
		} else {
			width        = (w0+41) + (w1+41);
			mRtranTime0.anchoredPosition = new Vector2 (-0.5f * width + 0.5f * w0, 0);
			mRtranTime1.anchoredPosition = new Vector2 (mRtranTime0.anchoredPosition.x + w0 * 0.5f + 41 + 0.5f * w1, 0);
		}

		// The fastest time uses the same split and centring as above, but with the second sprite
		// set and a 36-unit label gap.
		minutes = StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mTimeFast / 60;
		seconds = StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mTimeFast % 60;
		if (minutes == 0) {
			w0 = 0f;
			mRtranTimeMax0.gameObject.SetActive (false);
		} else {
			mRtranTimeMax0.gameObject.SetActive (true);
			w0 = Common.FlushImageNum (mImgTimeMax0, minutes, Vector3.zero, "public", "gameovernew_type1_");
			mImgTimeMax0 [mImgTimeMax0.Count-1].gameObject.SetActive (true);
			mImgTimeMax0 [mImgTimeMax0.Count-1].rectTransform.anchoredPosition = new Vector2 (w0 * 0.5f + 18f, 0);
		}

		if (seconds == 0) {
			w1 = 0f;
			mRtranTimeMax1.gameObject.SetActive (false);
		} else {
			mRtranTimeMax1.gameObject.SetActive (true);
			w1 = Common.FlushImageNum (mImgTimeMax1, seconds, Vector3.zero, "public", "gameovernew_type1_");
			mImgTimeMax1 [mImgTimeMax1.Count-1].gameObject.SetActive (true);
			mImgTimeMax1 [mImgTimeMax1.Count-1].rectTransform.anchoredPosition = new Vector2 (w1 * 0.5f + 18f, 0);
		}

		if (minutes == 0) {
			mRtranTimeMax1.anchoredPosition = new Vector2 (-0.5f * (w1+36) + w1 * 0.5f, 0);
		} else if (seconds == 0) {
			mRtranTimeMax0.anchoredPosition = new Vector2 (-0.5f * (w0+36) + w0 * 0.5f, 0);
		} else {
			width        = (w0+36) + (w1+36);
			mRtranTimeMax0.anchoredPosition = new Vector2 (-0.5f * width + 0.5f * w0, 0);
			mRtranTimeMax1.anchoredPosition = new Vector2 (mRtranTimeMax0.anchoredPosition.x + w0 * 0.5f + 36 + 0.5f * w1, 0);
		}

		// The pass-count row is a 111-wide leading piece, the digits, and a trailing piece 20
		// units past the digits. It is centred as a whole: with width 30 the total is 181, giving
		// pieces at -35, 35.5 and 70.5.
		width = Common.FlushImageNum (mImgCount, StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mPassCount, Vector3.zero, "public", "gameovernew");
		float width_total = width + 111 + 40;
		mRtranCount0.anchoredPosition = new Vector2 (width_total * -0.5f + 55.5f, 0);
		mRtranCount1.anchoredPosition = mRtranCount0.anchoredPosition + new Vector2 (55.5f + width * 0.5f, 0);
		mRtranCount2.anchoredPosition = mRtranCount1.anchoredPosition + new Vector2 (width * 0.5f + 20f, 0);

		// Started only after all layout is done, because TShow scales the laid-out root.
		StartCoroutine (TShow ());
	}

	/// <summary>
	/// Deactivating the object also halts any coroutine still running on this component.
	/// </summary>
	public void Close () {
		gameObject.SetActive (false);
	}

	private void InvokeShow () {
		gameObject.SetActive (true);
		// Old background listeners are dropped so a tap cannot close a medal reveal before
		// TShowReward adds its own listener at the end.
		mBtnBg.onClick.RemoveAllListeners ();

		KbadyCtl.Destroy ();
		TopTitleCtl.instance.mSoundTipData.Clean ();
		TopTitleCtl.instance.HideTitle ();
		GlobalParam.SaveGameData (true);

		// When medals were earned, the score root stays hidden and ShowOver waits for
		// ClkBgCloseReward. Otherwise the score panel is shown straight away.
		List<int> rewards = CheckMedal.Check ();
		if (0 < rewards.Count) {/*新增勋章*/
			mRtranRoot.gameObject.SetActive (false);
			StartCoroutine (TShowReward (rewards));
			// The medal ids are posted with the user id appended to the URL, and the reply is only
			// logged.
			ServerManager.Instance.PostObjectAsync (ServerUrl.UpdateMedal + "userId=" + StudentInfo.Get().userid, rewards, (string json_data) => {
				Debug.Log ("保存勋章网络设置：\n" + json_data);
			});
		} else {
			mRtranRoot.gameObject.SetActive (true);
			ShowOver ();
		}
	}

	/// <summary>
	/// Hands the return to TopTitleCtl after closing, then saves the play time.
	/// </summary>
	public void ClkReturn () {
		Close ();
		TopTitleCtl.instance.OnClkReturn ();

		SoundManager.instance.PlayShort ("音效0");
		/*保存游戏时长*/
		StudentInfo.Get ().SaveGameTime();
	}

	/// <summary>
	/// Removes the running game and reopens whichever pack controller exists, checking OnePackCtl
	/// first, at the next scene. That scene is SceneEnum.None when the path is finished.
	/// </summary>
	public void ClkNext () {
		Close ();

		if (null != Global.instance.mCurrentGame) {
			Destroy (Global.instance.mCurrentGame);
		}
		/*查找游戏列表，选择下一个要启动的游戏*/
		if (null != OnePackCtl.instance) {
			OnePackCtl.instance.gameObject.SetActive (true);
			OnePackCtl.instance.OpenShot (GetNextGameSceneEnum ());
		} else if (null != TwoPackCtl.instance) {
			TwoPackCtl.instance.gameObject.SetActive (true);
			TwoPackCtl.instance.OpenShot (GetNextGameSceneEnum ());
		}

		SoundManager.instance.PlayShort ("音效0");
	}

	/// <summary>
	/// The question count is reset before the replay callback runs, and the callback is nulled so
	/// it fires once. The time or count limit is checked afterwards.
	/// </summary>
	public void ClkReset () {
		SoundManager.instance.PlayShort ("音效0");
		Close ();
		GlobalParam.ResetQuesCount ();
		if (null != callback_func) {
			callback_func ();
		}
		callback_func = null;

		/*判断是否超时*/
		StudentInfo.Get ().IsOverGameTimeOrCount (true);
	}

	/// <summary>
	/// Only wired at the end of TShowReward. It removes itself, stops every coroutine including the
	/// spins, destroys the reward objects, then builds the score panel.
	/// </summary>
	public void ClkBgCloseReward () {
		SoundManager.instance.StopOnly ();
		mBtnBg.onClick.RemoveAllListeners ();
		StopAllCoroutines ();
		for (int i = 0; i < temp_reward_obj.Count; i++) {
			Destroy (temp_reward_obj [i].gameObject);
		}
		ShowOver ();
	}

	private IEnumerator TShowReward (List<int> rewards) {
		// One target position per medal is spread across a width of 1280. Each image is loaded
		// from the medal_sprite set using the medal id as its name, and starts at scale zero.
		List<Vector3> poss = Common.PosSortByWidth (1280, rewards.Count);
		List<Image>   imgs = new List<Image> ();
		GameObject effect0 = UguiMaker.InitGameObj ((GameObject)Instantiate (Resources.Load<GameObject>("prefab/Gameover/RewardEffect")), transform, "effect", Vector3.zero, Vector3.one);
		effect0.GetComponent<ParticleSystem> ().Play ();
		temp_reward_obj.Add (effect0);
		SoundManager.instance.PlayShort ("魔法蓄力2");
		for (int i = 0; i < rewards.Count; i++) {
			Image img = UguiMaker.newImage ("reward", transform, "medal_sprite", rewards [i].ToString(), false, LoadResourcesEnum.Ab);
			imgs.Add (img);
			imgs [i].transform.localPosition = poss [i];
			imgs [i].transform.localScale    = Vector3.zero;
			temp_reward_obj.Add (img.gameObject);
		}
		yield return new WaitForSeconds (1.5f);
		SoundManager.instance.PlayShort ("魔法蓄力3");
		yield return new WaitForSeconds (0.3f);

		// After the 1.8 seconds of waits, each medal spins on its own coroutine and gets a
		// particle effect parented to its image.
		for (int i = 0; i < rewards.Count; i++) {
			StartCoroutine (TRotReward(imgs [i]));

			GameObject effect1 = UguiMaker.InitGameObj ((GameObject)Instantiate (Resources.Load<GameObject>("prefab/Gameover/RewardEffectCell")), imgs [i].transform, "effect", Vector3.zero, Vector3.one);
			effect1.GetComponent<ParticleSystem> ().Play ();
		}
		Vector3 s0, s1;
		s0 = new Vector3 (1.5f, 1.5f, 1f);
		// Medals grow from the centre to 1.5 times size while moving out to their slots, then
		// shrink back to normal size. The float loops stop just short of 1, so the final position
		// and scale are snapped after each loop.
		for (float i = 0; i < 1; i += 0.1f) {
			for (int j = 0; j < rewards.Count; j++) {
				imgs [j].transform.localScale = Vector3.Lerp (Vector3.zero, s0, i);
				imgs [j].transform.localPosition = Vector3.Lerp (Vector3.zero, poss [j], i);
			}
			yield return new WaitForSeconds (0.01f);
		}
		for (int i = 0; i < rewards.Count; i++) {
			imgs [i].transform.localPosition = poss [i];
		}
		for (float i = 0; i < 1; i += 0.1f) {
			for (int j = 0; j < rewards.Count; j++) {
				imgs [j].transform.localScale = Vector3.Lerp (s0, Vector3.one, i);
			}
			yield return new WaitForSeconds (0.01f);
		}
		for (int i = 0; i < rewards.Count; i++) {
			imgs [i].transform.localScale = Vector3.one;
		}

		SoundManager.instance.PlayOnly ("发光0", 1f);
		mBtnBg.onClick.AddListener (ClkBgCloseReward);
	}
	/// <summary>
	/// Steps the y angle from 0 to 360 in 30-degree jumps, which is 13 frames, then resets it so
	/// the medal faces front.
	/// </summary>
	private IEnumerator TRotReward (Image img) {
		Vector3 angle = Vector3.zero;
		for (float i = 0f; i <= 360; i += 30f) {
			angle.y = i;
			img.transform.localEulerAngles = angle;
			yield return new WaitForSeconds (0.01f);
		}
		img.transform.localEulerAngles = Vector3.zero;
	}

	private IEnumerator TShow () {
		SoundManager.instance.PlayShort("礼炮");

		mEffectShow0.Emit (30);
		mEffectShow1.Emit (8);
		mBtnReturn.gameObject.SetActive (false);
		mBtnReset .gameObject.SetActive (false);
		mBtnNext  .gameObject.SetActive (false);
		mRtranCoin.gameObject.SetActive (false);
		mRtranCoinNum.gameObject.SetActive (false);

		Transform root = transform.Find ("over/root");
		// The root found at over/root eases up to 1.2 along a quarter sine, then settles back to 1
		// in steps of 0.07.
		Vector3 s0 = Vector3.one * 1.2f;
		for (float i = 0f; i < 1; i += 0.1f) {
			root.localScale = Vector3.Lerp (Vector3.zero, s0, Mathf.Sin (0.5f*Mathf.PI*i));
			yield return new WaitForSeconds (0.01f);
		}
		for (float i = 0f; i < 1; i += 0.07f) {
			root.localScale = Vector3.Lerp (s0, Vector3.one, i);
			yield return new WaitForSeconds (0.01f);
		}
		root.localScale = Vector3.one;

		// One coin per whole 10 points, using integer division: a score of 57 gives 5 coins, and
		// scores under 10 skip the coin section.
		int coin_num = StudentInfo.Get ().mDataGame [ApkInfo.g_begin_scene].mCurrentScore / 10;
		if (0 < coin_num) {
			mRtranCoin   .gameObject.SetActive (true);
			mRtranCoinNum.gameObject.SetActive (true);
			// The coin counter is placed relative to the screen's top-left corner, half of
			// Common.gWidth and Common.gHeight away from the centre.
			SetCoinPos (new Vector2 (Common.gWidth*-0.5f, Common.gHeight*0.5f));
			for (float i = 0f; i < 1; i += 0.1f) {
				Vector3 s = Vector3.Lerp (Vector3.zero, Vector3.one, i);
				mRtranCoin   .transform.localScale = s;
				mRtranCoinNum.transform.localScale = s;
				yield return new WaitForSeconds (0.01f);
			}
			mRtranCoin   .transform.localScale = Vector3.one;
			mRtranCoinNum.transform.localScale = Vector3.one;

			CoinAnimtion big_coin = CoinAnimtion.Create (transform);
			big_coin.mShowYalo = true;
			big_coin.mGetCoinNum = coin_num;
			RectTransform big_coin_tran = big_coin.GetComponent<RectTransform> ();
			// The big coin sits at (0, 20), the same start point TFlyCoin uses, so the coins
			// appear to leave it.
			big_coin_tran.anchoredPosition = new Vector2 (0, 20f);
			for (float i = 0f; i < 1f; i += 0.05f) {
				big_coin_tran.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, i);
				yield return new WaitForSeconds (0.01f);
			}
			big_coin_tran.localScale = Vector3.one;

			yield return new WaitForSeconds (1f);
			// A coin is launched every 0.1 seconds. Each launch shakes the big coin, except the
			// last one, which destroys it.
			for (int i = 0; i < coin_num; i++) {
				StartCoroutine (TFlyCoin (i));

				if (i == coin_num-1) {
					Destroy (big_coin.gameObject);
				} else {
					SoundManager.instance.PlayShort ("金币1");
					big_coin.ShakeYalo ();
					mEffectCoinBegin.Emit (5);
				}
				yield return new WaitForSeconds (0.1f);

			}
			yield return new WaitForSeconds (0.1f);
		}

		yield return new WaitForSeconds (1f);

		StudentInfo.Get().UploadData ();

		if (null != OnePackCtl.instance) {
			OnePackCtl.instance.FlushStationStar ();
		}

		if (GetNextGameSceneEnum () == SceneEnum.None) {
			mBtnReturn.gameObject.SetActive (true);
			mBtnReset .gameObject.SetActive (true);

			mBtnReturn.image.rectTransform.anchoredPosition = new Vector2 (-150, -507);
			mBtnReset .image.rectTransform.anchoredPosition = new Vector2 ( 150, -507);
		} else {
			mBtnReturn.gameObject.SetActive (true);
			mBtnReset .gameObject.SetActive (true);

			mBtnReturn.image.rectTransform.anchoredPosition = new Vector2 (-190, -507);
			mBtnReset .image.rectTransform.anchoredPosition = new Vector2 ( 0, -507);
		}

		mBtnReturn.image.rectTransform.anchoredPosition = new Vector2 (-150, -507);
		mBtnReset .image.rectTransform.anchoredPosition = new Vector2 ( 150, -507);

		// The buttons grow from zero over about ten steps, then are snapped to full size.
		for (float i = 0; i < 1; i += 0.1f) {
			Vector3 s = Vector3.Lerp (Vector3.zero, Vector3.one, i);
			mBtnReturn.transform.localScale = s;
			mBtnReset .transform.localScale = s;
			yield return new WaitForSeconds (0.01f);
		}
		mBtnReturn.transform.localScale = Vector3.one;
		mBtnReset .transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Each coin starts at twice normal size and homes on the coin icon, starting from a fixed
	/// velocity chosen by its index. Every frame it is pulled toward the target by speed_param,
	/// which grows by 0.4 per frame.
	/// </summary>
	private IEnumerator TFlyCoin (int index) {
		CoinAnimtion coinAni = CoinAnimtion.Create (transform);
		RectTransform coin_tran = coinAni.GetComponent<RectTransform> ();
		coin_tran.localScale = new Vector3 (2, 2, 1);
		Vector2 pos0         = new Vector2 (0, 20);
		Vector2 pos1         = mRtranCoin.rectTransform.anchoredPosition;
		coin_tran.anchoredPosition = pos0;

		Vector2 []speeds = new Vector2[] {
			new Vector2(60, 5), new Vector2(70, 12), new Vector2(70, -12), new Vector2(30, -40), new Vector2(40, -80), new Vector2(90, -70), new Vector2(-10,-50), new Vector2(-20, -40), new Vector2(30, 30), new Vector2(80, 10),
		};
		Vector2 speed = speeds [index];
		float speed_param = 2f;
		while (true) {
			Vector2 dir = (pos1 - coin_tran.anchoredPosition).normalized;
			speed += dir * speed_param;

			// While the velocity points toward the target, it is sped up by 5% and bent one fifth
			// of the way onto the direct line.
			if (0 <= Vector2.Dot (speed, dir)) {
				float magnitude = speed.magnitude * 1.05f;
				speed = (speed.normalized * 0.8f + dir * 0.2f) * magnitude;
			}
			coin_tran.anchoredPosition += speed;
			yield return new WaitForSeconds (0.01f);
			speed_param += 0.4f;

			// The coin stops once within 120 units of the target. Speed is capped at 70
			// afterwards, so the step that ends the flight is never capped.
			if (120 > Vector2.Distance (coin_tran.anchoredPosition, pos1)) {
				break;
			}
			if (70 < speed.magnitude) {
				speed = speed.normalized * 70;
			}
		}
		coin_tran.anchoredPosition = pos1;
		yield return new WaitForSeconds (0.01f);
		Destroy (coinAni.gameObject);
		SoundManager.instance.PlayShort ("金币0-0");
		// Each arriving coin adds one to the saved total and redraws the counter. The icon and
		// number then pulse up toward 1.8 size and snap back.
		StudentInfo.Get ().mDataReward.coin++;
		Common.FlushImageNum (mImgCoinNum, StudentInfo.Get ().mDataReward.coin, Vector3.zero, "public", "input");
		for (float i = 0; i < 1; i += 0.2f) {
			float t = Mathf.Sin (Mathf.PI * 0.5f * i) * 0.8f;
			Vector3 s = new Vector3 (1 + t, 1 + t, 1);
			mRtranCoinNum.localScale = s;
			mRtranCoin.rectTransform.localScale = s;
			yield return new WaitForSeconds (0.01f);
		}
		mRtranCoinNum.localScale = Vector3.one;
		mRtranCoin.rectTransform.localScale = Vector3.one;
		mEffect0.Emit (1);
		mEffect1.Emit (1);
		mEffect2.Emit (1);
	}

	/// <summary>
	/// Filled from the children of mRtranCoinNum the first time ShowOver runs; SetCoinPos and
	/// TFlyCoin draw the coin total into it.
	/// </summary>
	private List<Image> mImgCoinNum = new List<Image> ();
	public Image mRtranCoin;
	public RectTransform mRtranCoinNum;
	public ParticleSystem mEffect0;
	public ParticleSystem mEffect1;
	public ParticleSystem mEffect2;
	private void SetCoinPos (Vector2 pos) {
		// The icon sits 50 right and 50 down from pos. The number is placed half its drawn width
		// plus 50 further right, so longer totals stay clear of the icon.
		Vector2 offset_num  = new Vector2 (50, -50);
		float   width_coin_num  = Common.FlushImageNum (mImgCoinNum, StudentInfo.Get ().mDataReward.coin, Vector2.zero, "public", "input");

		mRtranCoin.rectTransform.anchoredPosition = new Vector2 (pos.x, pos.y) + offset_num;
		mRtranCoinNum   .anchoredPosition = mRtranCoin.rectTransform.anchoredPosition   + new Vector2 (width_coin_num*0.5f + 20 + 30, 0);
	}

	/*返回下一个游戏索引*/
	private SceneEnum GetNextGameSceneEnum () {
		/*计算下一个游戏是什么 返回None表示全通关了*/
		int   type = PrefsPort.GetGameType ();
		// Game type 0 reads the first path table and type 1 the second. Either way, the list for
		// GlobalParam.current_class is used and the entry after the current scene is returned.
		if (type == 0) {/*1代码*/
			if (GlobalParam.mDataPathEnum_One [GlobalParam.current_class].Contains (ApkInfo.g_begin_scene)) {
				int index = GlobalParam.mDataPathEnum_One [GlobalParam.current_class].IndexOf (ApkInfo.g_begin_scene);
				index++;
				// Running past the end means the path is finished. In a list of 5 with the current
				// scene at index 4, index becomes 5 and None is returned.
				if (index >= GlobalParam.mDataPathEnum_One [GlobalParam.current_class].Count) {
					return SceneEnum.None;
				} else {
					return GlobalParam.mDataPathEnum_One [GlobalParam.current_class] [index];
				}
			}
		} else if (type == 1) {/*2代码*/
			if (GlobalParam.mDataPathEnum_Two [GlobalParam.current_class].Contains (ApkInfo.g_begin_scene)) {
				int index = GlobalParam.mDataPathEnum_Two [GlobalParam.current_class].IndexOf (ApkInfo.g_begin_scene);
				index++;
				if (index >= GlobalParam.mDataPathEnum_Two [GlobalParam.current_class].Count) {
					return SceneEnum.None;
				} else {
					return GlobalParam.mDataPathEnum_Two [GlobalParam.current_class] [index];
				}
			}
		}

		// Also reached for any other game type, or when the current scene is not in the list, so
		// callers get the same None as a finished path.
		return SceneEnum.None;
	}
}
