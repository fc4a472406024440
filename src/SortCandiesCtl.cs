/*
 * Runs the candy-sorting game. Awake registers the instance that Get returns and adds a
 * SoundManager, and Start places two mirrored curtains and opens them. Reset draws the animals and
 * match strings for both levels and starts level 1. StartGuanka builds the level object, keeps the
 * curtains drawn on top, and clears the previous level and the guide after 0.2 s. Levels read
 * their animals and match string through GetAnimalIds and GetMatch, both indexed by guanka.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;

public class SortCandiesCtl : MonoBehaviour
{
	private void Awake()
	{
		SortCandiesCtl.instance = this;
		this.mSound = base.gameObject.AddComponent<SoundManager>();
        this.mSound.SetAbName("sortcandies_sound".ToLower());
	}

	private void Start()
	{
		this.mChuanglian0 = ResManager.GetPrefab("findsameandunsame_prefab", "spine_chuanglian", base.transform).transform;
		this.mChuanglian1 = ResManager.GetPrefab("findsameandunsame_prefab", "spine_chuanglian", base.transform).transform;
		// Both curtains come from the same prefab and are mirrored by the sign of the x scale.
		this.mChuanglian0.transform.localScale = new Vector3(1.6f, 1f, 0f);
		this.mChuanglian0.transform.localPosition = new Vector3(0f, -480f, 0f);
		this.mChuanglian1.transform.localScale = new Vector3(-1.6f, 1f, 0f);
		this.mChuanglian1.transform.localPosition = new Vector3(0f, -480f, 0f);
		this.OpenChuanglian();
		this.mGuide = UguiMaker.newGameObject("mGuide", base.transform).AddComponent<SortCandiesGuide>();
	}

	public void Reset()
	{
		// Uses indices 1 to 3 of m_spineNames, so spine_caprine is never drawn here.
		this.mdata_animal_ids = Common.BreakRank<string>(new List<string>
		{
			this.m_spineNames[1],
			this.m_spineNames[2],
			this.m_spineNames[3]
		});
		// Random.Range(0, 1000) % 2 is 0 or 1, so the fourth id repeats one of the first two. With
		// [dog, cat, rabbit] and 1, the ids are [dog, cat, rabbit, cat]: level 1 gets dog and cat,
		// and level 2 gets rabbit and cat.
		this.mdata_animal_ids.Add(this.mdata_animal_ids[UnityEngine.Random.Range(0, 1000) % 2]);
		List<string> matchFirst = Common.BreakRank<string>(new List<string>
		{
			"0-1",
			"0-2",
			"1-2"
		});
		List<string> matchSecond = Common.BreakRank<string>(new List<string>
		{
			"0-1",
			"0-2",
			"1-2"
		});
		// Each entry joins two pairs at the same index, so "0-2" and "1-2" give "0-2|1-2". There
		// are two entries, one per level.
		this.mdata_match = Common.BreakRank<string>(new List<string>
		{
			matchFirst[0] + "|" + matchSecond[0],
			matchFirst[1] + "|" + matchSecond[1]
		});
		TopTitleCtl.instance.Reset();
		this.StartGuanka(1);
		this.mSound.PlayBg("bgmusic_loop7", "bgmusic_loop7", 0.15f);
	}

	public List<string> GetAnimalIds()
	{
		// Level n reads ids (n - 1) * 2 and (n - 1) * 2 + 1, so guanka must be 1 or 2.
		return Common.BreakRank<string>(new List<string>
		{
			this.mdata_animal_ids[(this.guanka - 1) * 2],
			this.mdata_animal_ids[(this.guanka - 1) * 2 + 1]
		});
	}

	public string GetMatch()
	{
		return this.mdata_match[this.guanka - 1];
	}

	public void AddGuanka()
	{
		this.guanka++;
	}

	public void StartGuanka(int _guanka)
	{
		base.StartCoroutine(this.TKillGuanka(_guanka));
	}

	private IEnumerator TKillGuanka(int _guanka)
	{
		this.guanka = _guanka;
		if (null != this.mGuanka1)
		{
			UnityEngine.Object.Destroy(this.mGuanka1.gameObject);
		}
		switch (this.guanka)
		{
		case 1:
			this.mGuanka1 = UguiMaker.newGameObject("guanka1", base.transform).AddComponent<SortCandiesGuanka>();
			break;
		case 2:
			this.mGuanka2 = UguiMaker.newGameObject("guanka2", base.transform).AddComponent<SortCandiesGuanka>();
			break;
		}
		// Moving the curtains to the last sibling keeps them drawn above the newly added level.
		this.mChuanglian0.SetAsLastSibling();
		this.mChuanglian1.SetAsLastSibling();
		// The short wait lets the new level appear before the guide and the old level are removed.
		yield return new WaitForSeconds(0.2f);
		if (null != this.mGuide)
		{
			UnityEngine.Object.Destroy(this.mGuide.gameObject);
		}
		switch (this.guanka)
		{
		case 1:
			if (null != this.mGuanka2)
			{
				UnityEngine.Object.Destroy(this.mGuanka2.gameObject);
			}
			break;
		case 2:
			// Only the switch to level 2 reopens the curtains here.
			this.OpenChuanglian();
			if (null != this.mGuanka1)
			{
				UnityEngine.Object.Destroy(this.mGuanka1.gameObject);
			}
			break;
		}
		yield break;
	}

	public void OpenChuanglian()
	{
		this.mSound.PlayShort("findsameandunsame_sound", "窗帘", 1f);
		this.mChuanglian0.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Open", false);
		this.mChuanglian1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Open", false);
		// Slides the two halves out to x = ±1366 over 2 s; CloseChuanglian slides both back to x =
		// 0.
		this.mChuanglian0.DOLocalMoveX(1366f, 2f, false);
		this.mChuanglian1.DOLocalMoveX(-1366f, 2f, false);
	}

	public void CloseChuanglian()
	{
		this.mSound.PlayShort("findsameandunsame_sound", "窗帘", 1f);
		this.mChuanglian0.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Close", false);
		this.mChuanglian1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Close", false);
		this.mChuanglian0.DOLocalMoveX(0f, 2f, false);
		this.mChuanglian1.DOLocalMoveX(0f, 2f, false);
	}

	public static SortCandiesCtl Get()
	{
		return SortCandiesCtl.instance;
	}

	private string[] m_spineNames = new string[]
	{
		"spine_caprine",
		"spine_cat_ce",
		"spine_dog_ce",
		"spine_rabbit_ce"
	};

	private static SortCandiesCtl instance = null;

	[HideInInspector]
	public SoundManager mSound;

	[HideInInspector]
	public SortCandiesGuanka mGuanka1;

	[HideInInspector]
	public SortCandiesGuanka mGuanka2;

	[HideInInspector]
	public SortCandiesGuide mGuide;

	public int guanka = 1;

	private List<string> mdata_animal_ids;

	private List<string> mdata_match;

	private Transform mChuanglian0;

	private Transform mChuanglian1;
}
