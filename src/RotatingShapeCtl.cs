/*
 * Runs a four-level puzzle: a left figure shows a pattern, the player rotates the matching right
 * figure, then presses an OK button to have it checked. Reset sets the level to 1 and starts the
 * level-1 coroutine. Each TStartGuanke coroutine builds a left/right station pair off screen,
 * slides it in, shows the OK button and destroys the previous level's pair. Releasing the button
 * runs TOnClkUp, which compares the pair for the current level; a match slides the pair out and
 * starts the next level, and after level 4 the game-over panel is shown with Reset as its
 * callback. The can_click_ok flag blocks the button from a correct answer until the next level
 * slides its button in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RotatingShapeCtl : BaseScene
{
	/// <summary>
	/// Sound player added to this object in Awake; used for short effects and spoken tips in every
	/// level.
	/// </summary>
	public SoundManager mSound
	{
		get;
		set;
	}

	/// <summary>
	/// Current level, 1 to 4 while playing; TOnClkUp raises it to 5 after the last level, which
	/// triggers the game-over panel.
	/// </summary>
	private int mdata_guanka
	{
		get;
		set;
	}

	/// <summary>
	/// Publishes the static instance and creates the scene's own sound manager before Start runs.
	/// </summary>
	private void Awake()
	{
		RotatingShapeCtl.instance = this;
		this.mSound = base.gameObject.AddComponent<SoundManager>();
		this.mSound.SetAbName("rotatingshape_sound");
	}

	private void Start()
	{
		base.mSceneType = SceneEnum.AnimalEatApple;
		base.CallLoadFinishEvent();
		// Level 1 starts at once, while the background music waits 3 seconds; Invoke calls
		// InitStart by its name string, so renaming InitStart silently stops the music.
		this.Reset();
		base.Invoke("InitStart", 3f);
	}

	public void InitStart()
	{
		SoundManager.instance.PlayBgAsync("bgmusic_loop0", "bgmusic_loop0", 0.2f);
	}

	/// <summary>
	/// Also passed as the game-over callback, so a finished game restarts at level 1; the previous
	/// round's level-4 pair is destroyed inside TStartGuanke1.
	/// </summary>
	public void Reset()
	{
		this.mdata_guanka = 1;
		base.StartCoroutine("TStartGuanke1");
	}

	/// <summary>
	/// Deactivates the hand guide only if it exists and is still visible; the guide is created
	/// once, on the first level-1 run.
	/// </summary>
	public void HideGuide()
	{
		if (null != this.mHandGuide && this.mHandGuide.gameObject.activeSelf)
		{
			this.mHandGuide.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Creates the OK button on first use and wires its press and release handlers, then resets it
	/// to the up sprite and slides it in or out. Showing it also re-enables clicks inside
	/// TShowOKBtn.
	/// </summary>
	public void ShowOKBtn(bool isShow)
	{
		if (null == this.mOK)
		{
			this.mOK = UguiMaker.newImage("mOK", base.transform, "rotatingshape_sprite", "btn_up", true, LoadResourcesEnum.Ab);
			EventTriggerListener.Get(this.mOK.gameObject).onDown = new EventTriggerListener.VoidDelegate(this.OnClkDown);
			EventTriggerListener.Get(this.mOK.gameObject).onUp = new EventTriggerListener.VoidDelegate(this.OnClkUp);
		}
		this.mOK.sprite = ResManager.GetSprite("rotatingshape_sprite", "btn_up", LoadResourcesEnum.Ab);
		base.StartCoroutine(this.TShowOKBtn(isShow));
	}

	/// <summary>
	/// Background click handler, wired only by TStartGuanke1: closes any open answer panel,
	/// treating an answer image whose x scale is above 0.2 as open. Each station is checked for
	/// null on its own because only the current level's pair is alive.
	/// </summary>
	public void OnClkBg()
	{
		if (this.mR1 != null)
		{
			if (this.mR1.mImageAnswer.transform.localScale.x > 0.2f)
			{
				this.mR1.HideAnswer();
			}
		}
		if (this.mR2 != null)
		{
			if (this.mR2.mImageAnswer.transform.localScale.x > 0.2f)
			{
				this.mR2.HideAnswer();
			}
		}
		if (this.mR3 != null)
		{
			if (this.mR3.mImageAnswer.transform.localScale.x > 0.2f)
			{
				this.mR3.HideAnswer();
			}
		}
		if (this.mR4 != null)
		{
			if (this.mR4.mImageAnswer.transform.localScale.x > 0.2f)
			{
				this.mR4.HideAnswer();
			}
		}
	}

	/// <summary>
	/// Press feedback only; ignored while can_click_ok is false, which is from a correct answer
	/// until the next button slide-in.
	/// </summary>
	public void OnClkDown(GameObject go)
	{
		if (!this.can_click_ok)
		{
			return;
		}
		this.mOK.sprite = ResManager.GetSprite("rotatingshape_sprite", "btn_down", LoadResourcesEnum.Ab);
		this.mSound.PlayShort("button_down", 1f);
	}

	/// <summary>
	/// Release runs the answer check; the same can_click_ok guard stops a second check during the
	/// correct-answer sequence.
	/// </summary>
	public void OnClkUp(GameObject go)
	{
		if (!this.can_click_ok)
		{
			return;
		}
		this.mSound.PlayShort("button_up", 1f);
		this.mOK.sprite = ResManager.GetSprite("rotatingshape_sprite", "btn_up", LoadResourcesEnum.Ab);
		base.StartCoroutine("TOnClkUp");
	}

	/// <summary>
	/// Checks the right station against the left for the current level, then either rewards and
	/// advances or plays error feedback. A wrong answer leaves can_click_ok true, so the player can
	/// rotate again and retry.
	/// </summary>
	private IEnumerator TOnClkUp()
	{
		bool correct = true;
		switch (this.mdata_guanka)
		{
		case 1:
			// Level 1 compares a single id.
			if (this.mL1.mdata_id == this.mR1.mdata_id)
			{
				correct = true;
			}
			else
			{
				this.mR1.mAnim.Error2();
				correct = false;
			}
			break;
		case 2:
			// Levels 2 and 3 need every slot to match position by position: six slots for level 2,
			// four for level 3.
			for (int i = 0; i < 6; i++)
			{
				if (this.mL2.mdata_id[i] != this.mR2.mdata_id[i])
				{
					correct = false;
					break;
				}
			}
			if (!correct)
			{
				this.mR2.mAnim.Error2();
			}
			break;
		case 3:
			for (int j = 0; j < 4; j++)
			{
				if (this.mL3.mdata_id[j] != this.mR3.mdata_id[j])
				{
					correct = false;
					break;
				}
			}
			if (!correct)
			{
				this.mR3.mAnim.Error2();
			}
			break;
		case 4:
		{
			// Level 4 accepts any cyclic shift: it finds where the left's first id sits on the
			// right and walks both lists from there. Example: left [3,0,6,2], right [6,2,3,0]
			// gives n = 2, and right[2], right[3], right[0], right[1] read 3,0,6,2, which matches.
			int n = this.mR4.mdata_id.IndexOf(this.mL4.mdata_id[0]);
			for (int k = 0; k < 4; k++)
			{
				if (this.mR4.mdata_id[(n + k) % 4] != this.mL4.mdata_id[k])
				{
					correct = false;
					break;
				}
			}
			if (!correct)
			{
				this.mR4.mAnim.Error2();
			}
			break;
		}
		}
		if (correct)
		{
			// Blocks further OK presses until the next level shows the button again.
			this.can_click_ok = false;
			GlobalParam.AddQuesCorrect();
			if (ApkInfo.IsChinese())
			{
				// Random.Range(0, 1000) % 4 appends 0 to 3, choosing one of four numbered tip
				// clips.
				this.mSound.PlayTipDefaultAb("被你发现规律啦" + UnityEngine.Random.Range(0, 1000) % 4, 1f, false);
			}
			else
			{
				this.mSound.PlayTipDefaultAb("被你发现规律了_en", 1f, false);
			}
			TopTitleCtl.instance.AddStar();
			// The star effect is created once and parented to the OK button, so it always plays at
			// the button.
			if (null == this.mFxStar)
			{
				this.mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
				UguiMaker.InitGameObj(this.mFxStar.gameObject, this.mOK.transform, "mFxStar", Vector3.zero, Vector3.one);
			}
			this.mFxStar.Play();
			this.mSound.PlayShort("正确按钮喷发星星", 1f);
			// Locks the right stations so they cannot be rotated during the reward and exit
			// animation.
			if (null != this.mR1)
			{
				this.mR1.CantClk();
			}
			if (null != this.mL2)
			{
				this.mR2.CantClk();
			}
			if (null != this.mL3)
			{
				this.mR3.CantClk();
			}
			if (null != this.mL4)
			{
				this.mR4.CantClk();
			}
			// The 2 second wait lets the reward tip and stars play before the button hides and the
			// pair slides out.
			yield return new WaitForSeconds(2f);
			this.ShowOKBtn(false);
			// Destroyed stations compare equal to null under Unity's object equality, so after
			// each level's cleanup only the current pair passes these checks and slides off
			// screen.
			if (null != this.mL1)
			{
				this.mSound.PlayShort("素材出去通用", 1f);
				this.mL1.mAnim.MoveSin(new Vector2(-300f, 25.7f), new Vector2(-1000f, 25.7f), 0.04f, 0f, null);
				this.mR1.mAnim.MoveSin(new Vector2(300f, 25.7f), new Vector2(1000f, 25.7f), 0.04f, 0f, null);
			}
			if (null != this.mL2)
			{
				this.mSound.PlayShort("素材出去通用", 1f);
				this.mL2.mAnim.MoveSin(new Vector2(-300f, 25.7f), new Vector2(-1000f, 25.7f), 0.04f, 0f, null);
				this.mR2.mAnim.MoveSin(new Vector2(300f, 25.7f), new Vector2(1000f, 25.7f), 0.04f, 0f, null);
			}
			if (null != this.mL3)
			{
				this.mSound.PlayShort("素材出去通用", 1f);
				this.mL3.mAnim.MoveSin(new Vector2(-300f, 25.7f), new Vector2(-1000f, 25.7f), 0.04f, 0f, null);
				this.mR3.mAnim.MoveSin(new Vector2(300f, 25.7f), new Vector2(1000f, 25.7f), 0.04f, 0f, null);
			}
			if (null != this.mL4)
			{
				this.mSound.PlayShort("素材出去通用", 1f);
				this.mL4.mAnim.MoveSin(new Vector2(-300f, 25.7f), new Vector2(-1000f, 25.7f), 0.04f, 0f, null);
				this.mR4.mAnim.MoveSin(new Vector2(300f, 25.7f), new Vector2(1000f, 25.7f), 0.04f, 0f, null);
			}
			// Short pause for the exit slide; the next level's coroutine then waits another second
			// before building its pair.
			yield return new WaitForSeconds(0.5f);
			this.mdata_guanka++;
			switch (this.mdata_guanka)
			{
			case 2:
				base.StartCoroutine("TStartGuanke2");
				break;
			case 3:
				base.StartCoroutine("TStartGuanke3");
				break;
			case 4:
				base.StartCoroutine("TStartGuanke4");
				break;
			// Level 4 was the last: show the game-over panel with Reset as the restart action.
			case 5:
				GameOverCtl.GetInstance().Show(4, new Action(this.Reset));
				break;
			}
		}
		else
		{
			// Wrong answer: records the error and plays a hint and an error sound, on top of the
			// Error2 animation started in the switch above.
			GlobalParam.AddQuesError();
			this.mSound.PlayTipDefaultAb("仔细观察图片朝那边旋转" + ApkInfo.GetTipsLastName(), 1f, false);
			this.mSound.PlayShort("按钮点击错误", 1f);
		}
		yield break;
	}

	/// <summary>
	/// Slides the OK button between hidden pos0 and visible pos2 in steps of 0.08 every 0.01
	/// seconds, then snaps to the final spot. Showing eases with sin(π/2·t), rising from 0 to 1;
	/// hiding uses sin(π/2·t + π/2), which falls from 1 toward 0, so the same Lerp runs backwards.
	/// </summary>
	private IEnumerator TShowOKBtn(bool isShow)
	{
		Vector3 pos0 = new Vector3(-457f, -500f, 0f);
		Vector3 pos2 = new Vector3(-457f, -330f, 0f);
		if (isShow)
		{
			// Clicks are re-enabled as soon as the slide-in begins, not when it ends.
			this.can_click_ok = true;
			for (float i = 0f; i < 1f; i += 0.08f)
			{
				this.mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos2, Mathf.Sin(1.57079637f * i));
				yield return new WaitForSeconds(0.01f);
			}
			this.mOK.rectTransform.anchoredPosition3D = pos2;
		}
		else
		{
			for (float j = 0f; j < 1f; j += 0.08f)
			{
				this.mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos2, Mathf.Sin(1.57079637f * j + 1.57079637f));
				yield return new WaitForSeconds(0.01f);
			}
			this.mOK.rectTransform.anchoredPosition3D = pos0;
		}
		yield break;
	}

	/// <summary>
	/// Builds level 1: the background with its click-to-close-answers button on first run, a left
	/// and right single-shape station sharing one random colour, and the hand guide on the very
	/// first run.
	/// </summary>
	private IEnumerator TStartGuanke1()
	{
		if (null == this.mBg)
		{
			this.mBg = UguiMaker.newRawImage("mBg", base.transform, "rotatingshape_texture", "bg", true);
			this.mBg.rectTransform.sizeDelta = new Vector2(1423f, 802f);
			Button button = this.mBg.gameObject.AddComponent<Button>();
			button.transition = Selectable.Transition.None;
			button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClkBg));
		}
		yield return new WaitForSeconds(0.2f);
		TopTitleCtl.instance.Reset();
		// Colour 0 to 5 and shape type 0 to 3; the left shows the type while the right starts with
		// no shape (-1).
		int color_id = UnityEngine.Random.Range(0, 1000) % 6;
		int type_id = UnityEngine.Random.Range(0, 1000) % 4;
		GameObject prefab_station = ResManager.GetPrefab("rotatingshape_prefab", "station1");
		// Stations spawn at (9999, 9999) so they stay off screen until MoveSin brings them in from
		// the sides.
		this.mL1 = UguiMaker.InitGameObj(prefab_station, base.transform, "mL1", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation1>();
		GameObject prefab_station2 = ResManager.GetPrefab("rotatingshape_prefab", "station1");
		this.mR1 = UguiMaker.InitGameObj(prefab_station2, base.transform, "mR1", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation1>();
		this.mL1.Init(color_id);
		this.mR1.Init(color_id);
		this.mL1.Show(type_id);
		this.mR1.Show(-1);
		// The left station is the fixed example and cannot be clicked.
		this.mL1.CantClk();
		yield return new WaitForSeconds(0.2f);
		this.mSound.PlayShort("素材出现通用音效", 1f);
		// The value returned by RandomRot picks the guide's position for cases 0 to 3.
		int rot = this.mR1.RandomRot();
		this.mL1.mAnim.MoveSin(new Vector2(-800f, 25.7f), new Vector2(-300f, 25.7f), 0.04f, 0f, null);
		this.mR1.mAnim.MoveSin(new Vector2(800f, 25.7f), new Vector2(300f, 25.7f), 0.04f, 0f, null);
		this.ShowOKBtn(true);
		// Created only when missing, so the guide appears on the first level 1 only; HideGuide
		// hides it later.
		if (null == this.mHandGuide)
		{
			this.mHandGuide = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand");
			switch (rot)
			{
			case 0:
				UguiMaker.InitGameObj(this.mHandGuide.gameObject, base.transform, "guide", new Vector2(314f, -14f), Vector3.one);
				break;
			case 1:
				UguiMaker.InitGameObj(this.mHandGuide.gameObject, base.transform, "guide", new Vector2(353f, 3f), Vector3.one);
				break;
			case 2:
				UguiMaker.InitGameObj(this.mHandGuide.gameObject, base.transform, "guide", new Vector2(320f, 46f), Vector3.one);
				break;
			case 3:
				UguiMaker.InitGameObj(this.mHandGuide.gameObject, base.transform, "guide", new Vector2(290f, 18f), Vector3.one);
				break;
			}
			this.mHandGuide.GetComponent<ParticleSystem>().Play();
		}
		// Removes the level-4 pair left over from a previous round, if any.
		yield return new WaitForSeconds(1f);
		if (null != this.mL4)
		{
			UnityEngine.Object.Destroy(this.mL4.gameObject);
		}
		if (null != this.mR4)
		{
			UnityEngine.Object.Destroy(this.mR4.gameObject);
		}
		this.mSound.PlayTipListDefaultAb(new List<string>
		{
			"左边图形旋转后" + ApkInfo.GetTipsLastName(),
			"点一点旋转正确的图片" + ApkInfo.GetTipsLastName()
		}, new List<float>
		{
			1f,
			1f
		}, true);
		yield break;
	}

	/// <summary>
	/// Level 2: six slots, some filled on the left with random values 0 to 3 and the rest -1; the
	/// right starts with all six empty.
	/// </summary>
	private IEnumerator TStartGuanke2()
	{
		if (null == this.mBg)
		{
			this.mBg = UguiMaker.newRawImage("mBg", base.transform, "rotatingshape_texture", "bg", false);
			this.mBg.rectTransform.sizeDelta = new Vector2(1423f, 802f);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1f);
		int color_id = UnityEngine.Random.Range(0, 1000) % 6;
		// Slots whose index appears in temp get a random value 0 to 3 and all others get -1, so
		// the list always has exactly six entries.
		List<int> temp = Common.GetMutexValue(0, 5, 3);
		List<int> list = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			if (temp.Contains(i))
			{
				temp.Remove(i);
				list.Add(UnityEngine.Random.Range(0, 1000) % 4);
			}
			else
			{
				list.Add(-1);
			}
		}
		GameObject prefab_station = ResManager.GetPrefab("rotatingshape_prefab", "station2");
		this.mL2 = UguiMaker.InitGameObj(prefab_station, base.transform, "mL2", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation2>();
		GameObject prefab_station2 = ResManager.GetPrefab("rotatingshape_prefab", "station2");
		this.mR2 = UguiMaker.InitGameObj(prefab_station2, base.transform, "mR2", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation2>();
		this.mL2.Init(color_id, list);
		this.mR2.Init(color_id, new List<int>
		{
			-1,
			-1,
			-1,
			-1,
			-1,
			-1
		});
		this.mL2.CantClk();
		yield return new WaitForSeconds(0.2f);
		this.mSound.PlayShort("素材出现通用音效", 1f);
		this.mR2.RandomRot();
		this.mL2.mAnim.MoveSin(new Vector2(-800f, 25.7f), new Vector2(-300f, 25.7f), 0.04f, 0f, null);
		this.mR2.mAnim.MoveSin(new Vector2(800f, 25.7f), new Vector2(300f, 25.7f), 0.04f, 0f, null);
		this.ShowOKBtn(true);
		// After the one-second wait, the level-1 pair is destroyed.
		yield return new WaitForSeconds(1f);
		if (null != this.mL1)
		{
			UnityEngine.Object.Destroy(this.mL1.gameObject);
		}
		if (null != this.mR1)
		{
			UnityEngine.Object.Destroy(this.mR1.gameObject);
		}
		this.mSound.PlayTipListDefaultAb(new List<string>
		{
			"左边图形旋转后" + ApkInfo.GetTipsLastName(),
			"点一点旋转正确的图片" + ApkInfo.GetTipsLastName()
		}, new List<float>
		{
			1f,
			1f
		}, true);
		yield break;
	}

	/// <summary>
	/// Level 3: a four-entry list, the first value 0 to 6 and the other three -1 to 6; the right
	/// starts with four -1 entries.
	/// </summary>
	private IEnumerator TStartGuanke3()
	{
		if (null == this.mBg)
		{
			this.mBg = UguiMaker.newRawImage("mBg", base.transform, "rotatingshape_texture", "bg", false);
			this.mBg.rectTransform.sizeDelta = new Vector2(1423f, 802f);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1f);
		int color_id = UnityEngine.Random.Range(0, 1000) % 6;
		List<int> list = new List<int>();
		list.Add(UnityEngine.Random.Range(0, 1000) % 7);
		for (int i = 0; i < 3; i++)
		{
			// Range % 8 gives 0 to 7, minus 1 gives -1 to 6, so these slots may be empty.
			list.Add(UnityEngine.Random.Range(0, 1000) % 8 - 1);
		}
		GameObject prefab_station = ResManager.GetPrefab("rotatingshape_prefab", "station3");
		this.mL3 = UguiMaker.InitGameObj(prefab_station, base.transform, "mL3", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation3>();
		GameObject prefab_station2 = ResManager.GetPrefab("rotatingshape_prefab", "station3");
		this.mR3 = UguiMaker.InitGameObj(prefab_station2, base.transform, "mR3", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation3>();
		this.mL3.Init(color_id, list);
		this.mR3.Init(color_id, new List<int>
		{
			-1,
			-1,
			-1,
			-1
		});
		this.mL3.CantClk();
		yield return new WaitForSeconds(0.2f);
		this.mSound.PlayShort("素材出现通用音效", 1f);
		this.mR3.RandomRot();
		this.mL3.mAnim.MoveSin(new Vector2(-800f, 25.7f), new Vector2(-300f, 25.7f), 0.04f, 0f, null);
		this.mR3.mAnim.MoveSin(new Vector2(800f, 25.7f), new Vector2(300f, 25.7f), 0.04f, 0f, null);
		this.ShowOKBtn(true);
		yield return new WaitForSeconds(1f);
		if (null != this.mL2)
		{
			UnityEngine.Object.Destroy(this.mL2.gameObject);
		}
		if (null != this.mR2)
		{
			UnityEngine.Object.Destroy(this.mR2.gameObject);
		}
		this.mSound.PlayTipListDefaultAb(new List<string>
		{
			"左边图形旋转后" + ApkInfo.GetTipsLastName(),
			"点一点旋转正确的图片" + ApkInfo.GetTipsLastName()
		}, new List<float>
		{
			1f,
			1f
		}, true);
		yield break;
	}

	/// <summary>
	/// Level 4: the left gets the list from GetMutexValue(0, 7, 4); the right is seeded with only
	/// the left's first value, which TOnClkUp uses as the anchor of its cyclic comparison.
	/// </summary>
	private IEnumerator TStartGuanke4()
	{
		if (null == this.mBg)
		{
			this.mBg = UguiMaker.newRawImage("mBg", base.transform, "rotatingshape_texture", "bg", false);
			this.mBg.rectTransform.sizeDelta = new Vector2(1423f, 802f);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1f);
		int color_id = UnityEngine.Random.Range(0, 1000) % 6;
		List<int> list = Common.GetMutexValue(0, 7, 4);
		GameObject prefab_station = ResManager.GetPrefab("rotatingshape_prefab", "station4");
		this.mL4 = UguiMaker.InitGameObj(prefab_station, base.transform, "mL4", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation4>();
		GameObject prefab_station2 = ResManager.GetPrefab("rotatingshape_prefab", "station4");
		this.mR4 = UguiMaker.InitGameObj(prefab_station2, base.transform, "mR4", new Vector3(9999f, 9999f, 0f), Vector3.one).GetComponent<RotatingShapeStation4>();
		this.mL4.Init(color_id, list);
		this.mR4.Init(color_id, new List<int>
		{
			list[0],
			-1,
			-1,
			-1
		});
		this.mL4.CantClk();
		yield return new WaitForSeconds(0.2f);
		this.mSound.PlayShort("素材出现通用音效", 1f);
		this.mR4.RandomRot();
		this.mL4.mAnim.MoveSin(new Vector2(-800f, 25.7f), new Vector2(-300f, 25.7f), 0.04f, 0f, null);
		this.mR4.mAnim.MoveSin(new Vector2(800f, 25.7f), new Vector2(300f, 25.7f), 0.04f, 0f, null);
		this.ShowOKBtn(true);
		yield return new WaitForSeconds(1f);
		if (null != this.mL3)
		{
			UnityEngine.Object.Destroy(this.mL3.gameObject);
		}
		if (null != this.mR3)
		{
			UnityEngine.Object.Destroy(this.mR3.gameObject);
		}
		this.mSound.PlayTipListDefaultAb(new List<string>
		{
			"左边图形旋转后" + ApkInfo.GetTipsLastName(),
			"点一点旋转正确的图片" + ApkInfo.GetTipsLastName()
		}, new List<float>
		{
			1f,
			1f
		}, true);
		yield break;
	}

	/// <summary>
	/// Static handle set in Awake.
	/// </summary>
	public static RotatingShapeCtl instance;

	/// <summary>
	/// Background, created once and kept across levels.
	/// </summary>
	public RawImage mBg;

	public Image mOK;

	/// <summary>
	/// Each level has its own left/right station pair: the left holds the pattern, the right is the
	/// player's answer. A pair is destroyed during the next level's setup but not set to null.
	/// </summary>
	public RotatingShapeStation1 mL1;

	public RotatingShapeStation1 mR1;

	public RotatingShapeStation2 mL2;

	public RotatingShapeStation2 mR2;

	public RotatingShapeStation3 mL3;

	public RotatingShapeStation3 mR3;

	public RotatingShapeStation4 mL4;

	public RotatingShapeStation4 mR4;

	/// <summary>
	/// Created on the first correct answer.
	/// </summary>
	private ParticleSystem mFxStar;

	/// <summary>
	/// Created once, on the first level-1 run.
	/// </summary>
	private GameObject mHandGuide;

	/// <summary>
	/// Starts true; TShowOKBtn sets it when the button slides in, TOnClkUp clears it on a correct
	/// answer.
	/// </summary>
	private bool can_click_ok = true;
}
