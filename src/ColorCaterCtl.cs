/*
 * Runs a two-level caterpillar colour-pattern game. TStart builds the scene and picks a random
 * two-colour pattern. It paints the caterpillars' bodies from that pattern, locks or unlocks each
 * body, and slides the caterpillars in. Match then checks the player's colours against the stored
 * pattern lists, and ShowColor, TShowColor, HideColor and CloseColor run the colour-picker popup
 * for the body held in ColorCaterBody.gSelect. All of these share mdata_guanka (current level),
 * mdata_colors0/mdata_colors1 (expected patterns) and mdata_control (cleared while a level is
 * being set up and after a win, set again once play may start).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ColorCaterCtl : BaseScene
{
	/// <summary>
	/// Singleton handle, assigned in Awake, so it is valid from Awake onward.
	/// </summary>
	public static ColorCaterCtl instance = null;

	public SoundManager mSound;

	public ColorCaterCater mCater0;

	public ColorCaterCater mCater1;

	public Image mBg;
	public Image mSky;

	public int mdata_guanka = 1;

	public bool mdata_control = true;

	/// <summary>
	/// Expected repeating colour pattern for mCater0; body i must carry mdata_colors0[i % Count].
	/// </summary>
	public List<int> mdata_colors0 = new List<int>();

	/// <summary>
	/// Expected pattern for mCater1 in level 2, the mirror of mdata_colors0 with its two colours
	/// swapped.
	/// </summary>
	public List<int> mdata_colors1 = new List<int>();

	public ParticleSystem mShuye;

	public List<ParticleSystem> mEffectTanxi = new List<ParticleSystem>();

	/// <summary>
	/// Emptied at the start of every TStart; nothing else in this file reads or writes it.
	/// </summary>
	public List<ColorCaterBody> mTempClick = new List<ColorCaterBody>();

	/// <summary>
	/// Colour buttons indexed 0..2, each initialised with colour index + 1, so colour c lives at
	/// mColorBtns[c - 1].
	/// </summary>
	private ColorCaterColor[] mColorBtns = new ColorCaterColor[3];

	/// <summary>
	/// Counts GuankaEnd2 calls; the game-over screen opens only when it reaches 2.
	/// </summary>
	public int mdata_guanka2_end_count = 0;
	public bool mdata_show_rule = false;
	/// <summary>
	/// Assigned GuankaEnd1 or GuankaEnd2 after a win and cleared in TStart; this file never invokes
	/// it.
	/// </summary>
	public System.Action m_func_move = null;
	/// <summary>
	/// Assigned during the level-2 rule demo and cleared by callback_MoveIdle_ShowRule_MoveOut; not
	/// invoked from this file.
	/// </summary>
	public System.Action m_func_move_idle = null;
	void Awake()
	{
		instance = this;
		// The sound component is created in Awake so it exists before Start's coroutine plays any
		// tips.
		mSound = this.gameObject.AddComponent<SoundManager>();
		mSound.SetAbName("colorcater_sound");
	}

	// Use this for initialization
	void Start()
	{
		mSceneType = SceneEnum.ColorCater;

		this.CallLoadFinishEvent();

		StartCoroutine(TStart(true));
	}

	// Update is called once per frame
	void Update()
	{
		// The B key restarts the game from level 1.
		if (Input.GetKeyDown(KeyCode.B))
		{
			Reset();
		}
	}

	// 开始游戏，初始化游戏关卡数据
	IEnumerator TStart(bool is_reset)
	{

		// Input is cleared first so no clicks are handled while bodies are recoloured and
		// caterpillars move in.
		mdata_control = false;
		mdata_guanka2_end_count = 0;

		m_func_move = null;

		mTempClick.Clear();


		// The background is built only once; later calls to TStart reuse it.
		if (null == mBg)
		{
			mSky = UguiMaker.newImage("mSky", transform, "public", "white");
			mBg = UguiMaker.newImage("mBg", transform, "colorcater_sprite", "bg");
			mSky.rectTransform.sizeDelta = new Vector2(1734, 960);
			mSky.color = new Color32(178, 236, 255,255);
		}

		yield return 1;

		// 首关开始新建毛毛虫
		if (null == mCater0)
		{
			mCater1 = UguiMaker.newGameObject("mCater1", transform).AddComponent<ColorCaterCater>();
			UguiMaker.InitGameObj(mCater1.gameObject, transform, "mCater1", new Vector3(9999.0f, 9999.0f, 0.0f), Vector3.one);
			mCater0 = UguiMaker.newGameObject("mCater0", transform).AddComponent<ColorCaterCater>();
			UguiMaker.InitGameObj(mCater0.gameObject, transform, "mCater0", new Vector3(9999.0f, 9999.0f, 0.0f), Vector3.one);

		}

		// 不管什么情况，先销毁之前的小动物
		yield return new WaitForSeconds(0.4f);
		mCater0.ClearSpine();
		mCater1.ClearSpine();
		mdata_colors0.Clear();
		mdata_colors1.Clear();

		switch (mdata_guanka)
		{

			case 1:
				{
					Dictionary<int, int> temp = new Dictionary<int, int>();
					List<int> lt = new List<int>();
					lt.Add(1); lt.Add(2); lt.Add(3);
					// Keys 1..3 map to the first three entries of BreakRank's result. The rules
					// below use only keys 1 and 2, so each level uses two of the three colours.
					List<int> color_rank = Common.BreakRank(lt);
					temp.Add(1, color_rank[0]);
					temp.Add(2, color_rank[1]);
					temp.Add(3, color_rank[2]);
					string[] color_rules = { "1112", "2221", "1122", "2211", "112", "221", "12", "21", "122", "211", };
					// Random.Range with ints excludes 1000, and the modulo gives an index from 0
					// to 9.
					string color_rule = color_rules[Random.Range(0, 1000) % color_rules.Length];

					// Example: rule "1122" with temp {1:3, 2:1} gives mdata_colors0 = [3, 3, 1,
					// 1].
					for (int i = 0; i < color_rule.Length; i++)
					{
						int key = int.Parse(color_rule[i].ToString());
						mdata_colors0.Add(temp[key]);
					}

					mCater1.gameObject.SetActive(false);
					for (int i = 0; i < 12; i++)
					{
						// Level 1 shows the pattern twice, locked, as the example. The remaining
						// bodies are blanked to 0 and unlocked for the player: a 4-long pattern
						// leaves bodies 8–11, and a 2-long one leaves 4–11.
						if (i < mdata_colors0.Count * 2)
						{
							mCater0.SetBodyColor(i, mdata_colors0[i % mdata_colors0.Count]);
							mCater0.mBodys[i].Lock(true);
						}
						else
						{
							mCater0.SetBodyColor(i, 0);
							mCater0.mBodys[i].Lock(false);
						}
					}

					temp.Clear();
					color_rank.Clear();
					mCater0.mRtran.anchoredPosition = new Vector2(1200, -195.42f);
					mCater0.Move(4);

					// The title bar is reset only on a full restart, not when moving on to level
					// 2.
					if (is_reset)
					{
						if (ApkInfo.IsChinese() == false)
						{
							TopTitleCtl.instance.SetFontSizeEn(30);
						}

						TopTitleCtl.instance.Reset();

					}
					
					yield return new WaitForSeconds(2.0f);

					mdata_control = true;

					mSound.PlayTipDefaultAb("看一看毛毛虫身上的规律涂色" + ApkInfo.GetTipsLastName(), 1.0f, true);
				}
				break;
			case 2:
				{
					
					// Level 2 first runs a rule demo (mdata_show_rule set by GuankaEnd1), then
					// restarts itself into the error-fixing round.
					if (mdata_show_rule)
					{
						Dictionary<int, int> temp = new Dictionary<int, int>();
						List<int> lt = new List<int>();
						lt.Add(1); lt.Add(2); lt.Add(3);
						List<int> color_rank = Common.BreakRank(lt);
						temp.Add(1, color_rank[0]);
						temp.Add(2, color_rank[1]);
						temp.Add(3, color_rank[2]);
						string[] color_rules = { "1112", "2221", "1122", "2211", "112", "221", "12", "21", "122", "211", };
						string color_rule = color_rules[Random.Range(0, 1000) % color_rules.Length];

						for (int i = 0; i < color_rule.Length; i++)
						{
							int key = int.Parse(color_rule[i].ToString());
							mdata_colors0.Add(temp[key]);
							// Key 1 takes colour temp[2] and key 2 takes temp[1]. With temp {1:3,
							// 2:1}, rule "112" gives colours0 = [3, 3, 1] and colours1 = [1, 1,
							// 3].
							mdata_colors1.Add(temp[key == 1 ? 2 : 1]);
						}
						mCater1.gameObject.SetActive(true);
						for (int i = 0; i < 12; i++)
						{
							int color0 = mdata_colors0[i % mdata_colors0.Count];
							mCater0.SetBodyColor(i, color0);
							mCater0.mBodys[i].Lock(false);


							int color1 = mdata_colors1[i % mdata_colors1.Count];
							mCater1.SetBodyColor(i, color1);
							mCater1.mBodys[i].Lock(false);

						}

						temp.Clear();
						color_rank.Clear();
						mCater0.mRtran.anchoredPosition = new Vector2(2100, -245.42f);
						mCater0.Move(6);

						mCater1.mRtran.anchoredPosition = new Vector2(1150, -185.42f);
						mCater1.Move(5);
						yield return new WaitForSeconds(8.0f);

						float time = 0;

						mSound.PlayTipDefaultAb("两条毛毛虫身上的这些规律叫做相反规律" + ApkInfo.GetTipsLastName(), 1.0f, true);
						int color = 0;
						// Walks body by body, pausing one second each time mCater0's colour
						// changes, so every same-colour run is highlighted together on both
						// caterpillars. time counts those runs.
						for (int i = 0; i < 12; i++)
						{
							if (color != mCater0.mBodys[i].mdata_color)
							{
								time++;
								yield return new WaitForSeconds(1.0f);
							}
							color = mCater0.mBodys[i].mdata_color;
							mCater0.mBodys[i].PlayRule();
							mCater1.mBodys[i].PlayRule();
						}

						if (time < 7) { yield return new WaitForSeconds(time - time); }

						m_func_move_idle = callback_MoveIdle_ShowRule_MoveOut;

						yield return new WaitForSeconds(10.0f);

						// The demo caterpillars are destroyed and nulled so that the restarted
						// TStart builds fresh ones. Clearing mdata_show_rule sends that run into
						// the error round.
						Destroy(mCater0.gameObject);
						Destroy(mCater1.gameObject);
						mCater0 = null;
						mCater1 = null;
						mdata_show_rule = false;

						StartCoroutine(TStart(false));
					}
					else
					{
						// Indices in error_index pick which bodies get a wrong colour: i for
						// mCater0 and 12 + i for mCater1.
						List<int> error_index = Common.GetMutexValue(0, 11, 4);



						Dictionary<int, int> temp = new Dictionary<int, int>();
						List<int> lt = new List<int>();
						lt.Add(1); lt.Add(2); lt.Add(3);
						List<int> color_rank = Common.BreakRank(lt);
						temp.Add(1, color_rank[0]);
						temp.Add(2, color_rank[1]);
						temp.Add(3, color_rank[2]);
						string[] color_rules = { "1112", "2221", "1122", "2211", "112", "221", "12", "21", "122", "211", };
						string color_rule = color_rules[Random.Range(0, 1000) % color_rules.Length];

						for (int i = 0; i < color_rule.Length; i++)
						{
							int key = int.Parse(color_rule[i].ToString());
							mdata_colors0.Add(temp[key]);
							mdata_colors1.Add(temp[key == 1 ? 2 : 1]);
						}
						mCater1.gameObject.SetActive(true);

						for (int i = 0; i < 12; i++)
						{
							int color0 = mdata_colors0[i % mdata_colors0.Count];
							if (error_index.Contains(i))
							{
								// The correct colour is always temp[1] or temp[2], so removing it
								// leaves exactly the other pattern colour as the wrong one.
								// Example: correct 3 with {3, 1} gives 1.
								List<int> color_auto = new List<int>() { temp[1], temp[2] };
								color_auto.Remove(color0);
								mCater0.SetBodyColor(i, color_auto[Random.Range(0, 1000) % color_auto.Count]);
								mCater0.mBodys[i].Lock(false);
							}
							else
							{
								mCater0.SetBodyColor(i, color0);
								// Correct bodies are locked and only the wrong ones stay editable.
								mCater0.mBodys[i].Lock(true);
							}

							int color1 = mdata_colors1[i % mdata_colors1.Count];
							if (error_index.Contains(12 + i))
							{
								List<int> color_auto = new List<int>() { temp[1], temp[2] };
								color_auto.Remove(color1);
								mCater1.SetBodyColor(i, color_auto[Random.Range(0, 1000) % color_auto.Count]);

								mCater1.mBodys[i].Lock(false);
							}
							else
							{
								mCater1.SetBodyColor(i, color1);
								mCater1.mBodys[i].Lock(true);
							}
						}

						temp.Clear();
						color_rank.Clear();
						mCater0.mRtran.anchoredPosition = new Vector2(2100, -245.42f);
						mCater0.Move(6);

						mCater1.mRtran.anchoredPosition = new Vector2(1150, -185.42f);
						mCater1.Move(5);

						yield return new WaitForSeconds(4.0f);
						mSound.PlayTipDefaultAb("看一看毛毛虫身上的相反规律修改错误颜色" + ApkInfo.GetTipsLastName(), 1.0f, true);
						mdata_control = true;
					}



				}
				break;
		}
		// mShuye stays set after the first run, so the leaf effect, background music and cloud
		// loop start only once per controller.
		if (null == mShuye)
		{
			mShuye = ResManager.GetPrefab("effect_shuye0", "effect_shuye0").GetComponent<ParticleSystem>();
			UguiMaker.InitGameObj(mShuye.gameObject, transform, "effect_shuye0", new Vector3(0, 450, 0), Vector3.one);
			SoundManager.instance.PlayBgAsync("bgmusic_loop6", "bgmusic_loop6", 0.2f);

			StartCoroutine("TYun");
		}
	}

	/// <summary>
	/// Runs forever: each 0.01 s step moves cloud 0 right by 1 and cloud 1 left by 1.5. Each cloud
	/// wraps back to its start once it passes x = ±700.
	/// </summary>
	IEnumerator TYun()
	{
		Image yun0 = UguiMaker.newImage("yun0", mSky.transform, "colorcater_sprite", "yun0");
		Image yun1 = UguiMaker.newImage("yun1", mSky.transform, "colorcater_sprite", "yun1");
		yun0.rectTransform.anchoredPosition = new Vector2(-700, -31);
		yun1.rectTransform.anchoredPosition = new Vector2(700, 300);
		Vector2 speed0 = new Vector2(1.0f, 0);
		Vector2 speed1 = new Vector2(-1.5f, 0);
		while (true)
		{
			yun0.rectTransform.anchoredPosition += speed0;
			yun1.rectTransform.anchoredPosition += speed1;
			yield return new WaitForSeconds(0.01f);
			if (yun0.rectTransform.anchoredPosition.x > 700) { yun0.rectTransform.anchoredPosition = new Vector2(-700, -31); }
			if (yun1.rectTransform.anchoredPosition.x < -700) { yun1.rectTransform.anchoredPosition = new Vector2(700, 300); }
		}
	}

	/// <summary>
	/// Returns to level 1 and leaves the rule demo off, so the next level 2 again begins with the
	/// demo.
	/// </summary>
	public void Reset()
	{
		mdata_guanka = 1;
		mdata_show_rule = false;

		StartCoroutine(TStart(true));

	}

	public void Match()
	{
		switch (mdata_guanka)
		{
			// A verdict is given only when every body is coloured. While any body is still 0,
			// Match does nothing.
			case 1:
				{
					bool is_ok = true;
					bool is_color = true;
					for (int i = 0; i < mCater0.mBodys.Count; i++)
					{
						int color0 = mCater0.mBodys[i].mdata_color;
						if (color0 == 0) { is_color = false; }
						// The modulo lets a short pattern cover all bodies. Pattern [2, 1, 1]
						// expects body 5 to be mdata_colors0[2] = 1.
						if (mdata_colors0[i % mdata_colors0.Count] != color0)
						{
							is_ok = false;
						}
					}

					if (is_color)
					{
						if (is_ok)
						{
							mdata_control = false;
							mCater0.PlayHappy(true);
							// Input stays off after a win, and GuankaEnd1 is queued rather than
							// called here.
							m_func_move = GuankaEnd1;
							TopTitleCtl.instance.AddStar();
							mSound.PlayTipDefaultAb("好漂亮的毛毛虫" + ApkInfo.GetTipsLastName(), 1.0f, false);
							mSound.PlayShortDefaultAb("Succeed_1", 1.0f);
							GlobalParam.AddQuesCorrect();
						}
						else
						{
							GlobalParam.AddQuesError();
							mSound.PlayShortDefaultAb("11每个动物失败的音效反馈-05", 1.0f);
							mCater0.PlaySad();
							switch (Random.Range(0, 10000) % 2)
							{
								case 0:
									mSound.PlayTipDefaultAb("再试一次吧你的规律有点不对" + ApkInfo.GetTipsLastName(), 1.0f, false);
									break;
								case 1:
									mSound.PlayTipDefaultAb("错啦再试试" + ApkInfo.GetTipsLastName(), 1.0f, false);
									break;
							}

						}
					}
				}
				break;
			case 2:
				{
					// Only the body just recoloured (gSelect) is judged first; a wrong pick gets
					// instant sad feedback.
					int index = mCater0.mBodys.IndexOf(ColorCaterBody.gSelect);
					Debug.LogError("index=" + index);
					if (ColorCaterBody.gSelect.mdata_color == 0)
					{
						// A body cleared to 0 gets no feedback.
						Debug.LogError("空");
					}
					else if (mdata_colors0[index % mdata_colors0.Count] != mCater0.mBodys[index].mdata_color)
					{
						Debug.LogError("该答案错了");
						mCater0.PlaySad();
						mSound.PlayShortDefaultAb("11每个动物失败的音效反馈-05", 1.0f);
						GlobalParam.AddQuesError();
						mSound.PlayTipRandomDefaultAb(new List<string>() { "不对哦相反规律就是要到着来" + ApkInfo.GetTipsLastName(), "再试一次吧你的规律有点不对" + ApkInfo.GetTipsLastName(), "错啦再试试" + ApkInfo.GetTipsLastName(), }, 1f, false);
					}
					else
					{
						// The selected body is right, so both caterpillars are checked in full.
						// Any blank or wrong body elsewhere only plays a positive sound without
						// ending the level.
						bool is_ok = true;
						for (int i = 0; i < 12; i++)
						{
							if (mdata_colors0[i % mdata_colors0.Count] != mCater0.mBodys[i].mdata_color)
							{
								is_ok = false;
							}
							if (mCater0.mBodys[i].mdata_color == 0) { is_ok = false; }

							if (mdata_colors1[i % mdata_colors0.Count] != mCater1.mBodys[i].mdata_color)
							{
								is_ok = false;
							}
							if (mCater1.mBodys[i].mdata_color == 0) { is_ok = false; }
						}
						if (is_ok)
						{
							mdata_control = false;
							mCater0.PlayHappy(true);
							mCater1.PlayHappy(true);
							m_func_move = GuankaEnd2;
							TopTitleCtl.instance.AddStar();
							mSound.PlayTipDefaultAb("好漂亮的毛毛虫" + ApkInfo.GetTipsLastName(), 1.0f, false);
							mSound.PlayShortDefaultAb("Succeed_1", 1.0f);
							mSound.PlayShortDefaultAb("Succeed_2", 1.0f);
							GlobalParam.AddQuesCorrect();
						}
						else
						{
							mCater0.PlayHappy(false);
							mSound.PlayShortDefaultAb("Succeed_1", 1.0f);
						}
					}
				}
				break;
		}
	}

	public void GuankaEnd1()
	{
		Debug.Log("GuankaEnd1");
		// Moves to level 2 with the rule demo switched on; is_reset false keeps the title bar as
		// it is.
		mdata_guanka = 2;
		mdata_show_rule = true;

		StartCoroutine(TStart(false));
	}

	public void GuankaEnd2()
	{
		Debug.Log("GuankaEnd2");
		mdata_guanka2_end_count++;
		if (mdata_guanka2_end_count == 2)
		{
			// Reset is passed as the callback, so the game-over screen can start again from level
			// 1.
			GameOverCtl.GetInstance().Show(2, Reset);
		}
	}

	public void PlayTanxi(Vector3 pos)
	{
		ParticleSystem effect = null;
		// Reuses a particle system that isn't playing. If several are idle, the last one in the
		// list is taken.
		for (int i = 0; i < mEffectTanxi.Count; i++)
		{
			if (mEffectTanxi[i].isPlaying == false)
			{
				effect = mEffectTanxi[i];
			}
		}
		// When all pooled effects are busy, a new one is loaded and added to the pool, so the pool
		// only grows.
		if (null == effect)
		{
			effect = ResManager.GetPrefab("effect_tanxi", "effect_tanxi2").GetComponent<ParticleSystem>();
			UguiMaker.InitGameObj(effect.gameObject, this.transform, "effect_tanxi2", new Vector3(0, 100f, 0), Vector3.one);
			mEffectTanxi.Add(effect);
		}
		effect.transform.localPosition = pos;
		effect.Play();
	}

	/// <summary>
	/// Runs once: it clears m_func_move_idle before starting both caterpillars' exit moves.
	/// </summary>
	public void callback_MoveIdle_ShowRule_MoveOut()
	{
		m_func_move_idle = null;
		mCater1.PlayIdleAndGoout(3);
		mCater0.PlayIdleAndGoout(5);
	}

	private RectTransform mColorPlane = null;
	private Button mColorClose = null;
	public void ShowColor(ColorCaterBody body)
	{
		mSound.PlayShortDefaultAb("点击虫", 1.0f);
		
		// The picker is built the first time it is needed. Its transparent full-screen button
		// catches clicks outside the colour buttons and routes them to CloseColor.
		if (null == mColorPlane)
		{
			mColorPlane = UguiMaker.newGameObject("mColorPlane", this.transform).GetComponent<RectTransform>();
			mColorClose = UguiMaker.newButton("mColorClose", mColorPlane, "public", "white");
			mColorClose.image.color = new Color(1.0f,1.0f,1.0f,0.0f);
			mColorClose.image.rectTransform.sizeDelta = new Vector2(1423, 800);
			mColorClose.onClick.AddListener(this.CloseColor);
			for (int i = 0; i < 3; i++)
			{
				mColorBtns[i] = UguiMaker.newGameObject("mColorBtns", mColorPlane.transform).gameObject.AddComponent<ColorCaterColor>();
				mColorBtns[i].Init(i + 1);
			}
			
		}
		// Moved to last sibling so the picker draws above the caterpillars.
		mColorPlane.transform.SetAsLastSibling();
		ColorCaterBody.gSelect = body;
		// Converts the body's world position into this controller's local space, with z flattened,
		// so the picker opens over the tapped body.
		Vector3 pos = this.transform.worldToLocalMatrix.MultiplyPoint(body.transform.position);
		pos.z = 0;
		mColorPlane.anchoredPosition3D = pos;
		mColorClose.gameObject.SetActive(true);

		StartCoroutine("TShowColor");
	}

	IEnumerator TShowColor()
	{
		List<int> colors = new List<int>();
		// Level 1 offers only the distinct colours of the pattern, and level 2 offers all three.
		// The body's current colour is then removed from the choices.
		if (mdata_guanka == 1)
		{
			for (int i = 0; i < mdata_colors0.Count;i++)
			{
				if (colors.Contains(mdata_colors0[i]) == false)
				{
					colors.Add(mdata_colors0[i]);
				}

			}
		}
		else
		{
			colors.Add(1);
			colors.Add(2);
			colors.Add(3);
		}

		if (colors.Contains(ColorCaterBody.gSelect.mdata_color))
		{
			colors.Remove(ColorCaterBody.gSelect.mdata_color);
		}
		List<Vector3> poss = new List<Vector3>();
		// Button slots depend on how many colours are offered. Slot i goes to colors[i], not to
		// the button's own index.
		switch (colors.Count)
		{
			case 1:
				{
					poss.Add(new Vector3(0, -107f, 0));
				}
				break;
			case 2:
				{
					poss.Add(new Vector3(0, -107f, 0));
					poss.Add(new Vector3(0, -191f, 0));
				}
				break;
			case 3:
				{
					poss.Add(new Vector3(0, -87f, 0));
					poss.Add(new Vector3(0, -165f, 0));
					poss.Add(new Vector3(0, -243f, 0));
				}
				break;
		}
		for (int k = 0; k < 3; k++)
		{
			if (colors.Contains(k + 1))
			{
				mColorBtns[k].gameObject.SetActive(true);
			}
			else
			{
				mColorBtns[k].gameObject.SetActive(false);
			}
		}

		// Ten steps of about 0.01 s each. Position eases out along sin(π/2·t), and alpha uses t*2,
		// which Color.Lerp clamps, so buttons are fully opaque from t = 0.5.
		for (float t = 0; t < 1.0f; t+= 0.1f)
		{
			for (int i = 0; i < colors.Count; i++)
			{
				int index = colors[i];
				mColorBtns[index-1].mRtran.anchoredPosition = Vector3.Lerp(Vector3.zero, poss[i], Mathf.Sin(Mathf.PI * 0.5f * t));
				mColorBtns[index - 1].mColor.image.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), t * 2);
			}
			yield return new WaitForSeconds(0.01f);
		}

		// The loop stops at t = 0.9, so each button is snapped to its exact final slot afterwards.
		for (int i = 0; i < colors.Count; i++)
		{
			int index = colors[i];
			mColorBtns[index - 1].mRtran.anchoredPosition = poss[i];
		}

	}

	public void HideColor()
	{
		mSound.PlayShortDefaultAb("点击虫", 1.0f);
		StartCoroutine("THideColor");
	}

	IEnumerator THideColor()
	{
		// Current positions are captured so each button, including inactive ones, collapses back
		// to the picker's centre from wherever it is.
		List<Vector3> poss0 = new List<Vector3>()
		{
			mColorBtns[0].mRtran.anchoredPosition3D,
			mColorBtns[1].mRtran.anchoredPosition3D,
			mColorBtns[2].mRtran.anchoredPosition3D
		};
		for (float t = 0; t < 1.0f; t += 0.1f)
		{
			for (int i = 0; i < mColorBtns.Length; i++)
			{
				mColorBtns[i].mRtran.anchoredPosition = Vector3.Lerp(poss0[i], Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * t));
				mColorBtns[i].mColor.image.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), t * 2);
			}
			yield return new WaitForSeconds(0.01f);
		}
		for (int i = 0; i < mColorBtns.Length; i++)
		{
			mColorBtns[i].mRtran.anchoredPosition = Vector3.zero;
		}
		// All three buttons and the outside-click catcher are turned off only after the fade ends.
		mColorBtns[0].gameObject.SetActive(false);
		mColorBtns[1].gameObject.SetActive(false);
		mColorBtns[2].gameObject.SetActive(false);
		mColorClose.gameObject.SetActive(false);
	}


	public void CloseColor()
	{
		// Closing the picker by clicking outside blanks the selected body to colour 0 before
		// hiding.
		ColorCaterBody.gSelect.SetColor(0);
		HideColor();
	}


}
