/*
 * Runs a two-round counting adventure. Each round picks a random background and lays numbered
 * locks or flowers along a random road. It then spawns a character and waits for taps. Update
 * raycasts each tap: the next lock in order, if its number matches the round's list, opens, and
 * the character walks the road points up to it. checkFinish tests whether every road lock is done;
 * if so the character exits, the ending plays, and TNextGame starts round 2 or shows the result
 * screen with reGame as replay. The inPass flag blocks input and tips while anything is built or
 * played out.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventureCtr : MonoBehaviour
{
	/// <summary>
	/// Holds the current round, the last round (2), and per round the character prefab name and
	/// four numbers that locks cycle through by id modulo 4.
	/// </summary>
	public class Guanka
	{
		public int guanka { get; set; }
		public int guanka_last { get; set; }
		public string prefab { get; set; }
		public List<int> listNum { get; set; }
		public Guanka()
		{
			this.guanka_last = 2;
		}
		/// <summary>
		/// Only rounds 1 and 2 fill listNum and prefab: round 1 uses ten throughout, round 2 uses 7
		/// to 10, so in round 2 the lock with id 5 needs listNum[1] = 8.
		/// </summary>
		public void Set(int _guanka)
		{
			guanka = _guanka;
			switch (_guanka)
			{
				case 1:
					List<int> list = new List<int>();
					list.Add(10);
					list.Add(10);
					list.Add(10);
					list.Add(10);
					listNum = list;
					prefab = "cat";
					break;
				case 2:
					list = new List<int>();
					list.Add(7);
					list.Add(8);
					list.Add(9);
					list.Add(10);
					listNum = list;
					prefab = "bee";
					break;
				case 3:
					break;
				case 4:
					break;
				case 5:
					break;
			}
		}
	}
	/// <summary>
	/// Pairs a road number with that road's ordered positions; this order sets both the order locks
	/// are built in and the order they are walked.
	/// </summary>
	public class RoadInfo
	{
		public int road { get; set; }
		public List<UnityEngine.Vector3> poss { get; set; }
		public RoadInfo(int _road, List<UnityEngine.Vector3> _list)
		{
			road = _road;
			poss = _list;
		}
	}
	/// <summary>
	/// Assigned only after TInit's half-second wait, so it stays unset until then.
	/// </summary>
	public static AdventureCtr mTransform { get; set; }
	private GuideHandCtl mClickGuide;
	private UnityEngine.UI.RawImage bg { get; set; }
	/// <summary>
	/// While true, Update ignores taps and playGameTips stays silent; set during building and
	/// between rounds, cleared only by openState.
	/// </summary>
	private bool inPass { get; set; }
	private SoundManager mSound { get; set; }
	private string currMap { get; set; }
	private int currRoad { get; set; }
	public Guanka mGuanka = new Guanka();
	public RoadInfo roadInfo { get; set; }
	private List<UnityEngine.Vector3> roadPoss = new List<UnityEngine.Vector3>();
	/// <summary>
	/// Every lock built on the current road, in road order, hidden ones included; decoys off the
	/// road are not kept here, so checkFinish and path building see road locks only.
	/// </summary>
	private List<AdventureLock> okLocks = new List<AdventureLock>();
	private void Awake()
	{
		mSound = base.gameObject.AddComponent<SoundManager>();
	}
	private int startbg { get; set; }

	private void Start()
	{
		// Start shows a random round-1 background at once; begin() later passes isInit true so
		// setGameData does not create it a second time.
		startbg = Common.GetRandValue(1, 2);
		currMap = "bg_1_" + startbg;
		bg = UguiMaker.newRawImage("bg", base.transform, "adventure_texture", currMap);
		base.StartCoroutine(TInit());
	}
	private IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.5f);
		mTransform = this;
		mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
		begin();
	}
	private void reGame()
	{
		begin(false);
	}
	/// <summary>
	/// Always starts at round 1; isInit false, as reGame passes, makes setGameData create a fresh
	/// background.
	/// </summary>
	private void begin(bool isInit = true)
	{
		setGameData(1, isInit);
	}
	private void Update()
	{
		if (inPass)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray r2 = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Collects every 2D collider under the pointer, so overlapping locks are each handled
			// in turn.
			RaycastHit2D[] ray = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (ray != null)
			{
				for (int i = 0; i < ray.Length; i++)
				{
					RaycastHit2D one = ray[i];
					GameObject go = one.collider.gameObject;
					AdventureLock l = go.GetComponent<AdventureLock>();
					if (null != l)
					{
						// Any tap on a lock hides the guide hand, right or wrong.
						closeHand();
						// Only the lock whose id is exactly one past the character's current lock
						// can be opened.
						if (l.mID > mSpine.mCurrLockID && l.mID == mSpine.mCurrLockID + 1)
						{
							// The same listNum[id % 4] value TcreateGame gave this lock, so road
							// locks tapped in order pass; for example round 2, id 2 needs 9.
							if (l.mNum == mGuanka.listNum[l.mID % 4])
							{
								GlobalParam.AddQuesCorrect();
								AdventureLock.gSelect = l;
								mSound.StopTip();
								mSound.PlayShort("adventure_sound", "open_lock_1");
								l.openLock();
								List<UnityEngine.Vector3> listPos = new List<UnityEngine.Vector3>();
								int startIndex = 0;
								int endIndex = 0;
								// Finds the okLocks indices of the current lock and the tapped
								// one; the mCurrLockID >= 0 check stops hidden locks with id -1
								// being taken as the start while the current id is negative, so
								// startIndex stays 0 and the walk begins at the first road point.
								for (int j = 0; j < okLocks.Count; j++)
								{
									if (mSpine.mCurrLockID >= 0 && okLocks[j].mID == mSpine.mCurrLockID)
									{
										startIndex = j;
									}
									else if (okLocks[j].mID == l.mID)
									{
										endIndex = j;
									}
								}
								// Includes every road point between the two locks, hidden ones
								// too, so the character follows the road's bends.
								for (int j = startIndex, len = endIndex + 1; j < len; j++)
								{
									listPos.Add(okLocks[j].transform.localPosition);
								}
								// Records the new current lock before moving so the next tap is
								// checked against it; checkFinish runs when the move ends.
								mSpine.setCurrNodle(l.mID);
								mSpine.moToEnd(listPos, checkFinish);
							}
							else
							{
								GlobalParam.AddQuesError();
								mSound.PlayShort("错误");
								mSpine.PlayErr();
								mSound.PlayTip("adventure_sound", "game-tips3-2-9-3" + ApkInfo.GetTipsLastName());
								l.playErr();
							}
						}
						else
						{
							// Out-of-order tap: round 1 voices the hint only for locks with a
							// negative id, round 2 always does.
							GlobalParam.AddQuesError();
							mSound.PlayShort("错误");
							if (mGuanka.guanka == 1)
							{
								if (l.mID < 0)
								{
									mSound.PlayTip("adventure_sound", "game-tips3-2-9-3" + ApkInfo.GetTipsLastName());
								}
							}
							else if (mGuanka.guanka == 2)
							{
								mSound.PlayTip("adventure_sound", "game-tips3-2-9-6" + ApkInfo.GetTipsLastName());
							}
							mSpine.PlayErr();
							l.playErr();
						}
					}
				}
			}
		}
	}
	private void checkFinish()
	{
		// Hidden road locks were marked ok in setData, so only shown locks still closed keep this
		// false.
		bool isover = true;
		for (int i = 0; i < okLocks.Count; i++)
		{
			AdventureLock l = okLocks[i];
			if (!l.mIsOk)
			{
				isover = false;
				break;
			}
		}
		// Runs after every move, finished or not, so round 2 voices each opened flower's number.
		playNodleSound();
		if (isover)
		{
			float delay = 0.01f;
			if (mGuanka.guanka == 2)
			{
				delay = 1f;
			}
			// Stopping then starting by name restarts the exit delay if checkFinish fires again;
			// round 2 waits a second so the number sound and flower pulse can play.
			base.StopCoroutine("TDelayOver");
			base.StartCoroutine("TDelayOver", delay);
		}
	}
	private IEnumerator TDelayOver(float delay)
	{
		yield return new WaitForSeconds(delay);
		List<UnityEngine.Vector3> listPos = new List<UnityEngine.Vector3>();
		listPos.Add(mSpine.transform.localPosition);
		// Map bg_2_1 needs an extra waypoint before the exit; GameOver runs once the character
		// arrives.
		if (currMap == "bg_2_1")
		{
			listPos.Add(new UnityEngine.Vector3(250f, -338f));
		}
		listPos.Add(AdventureMapInfo.getExitPos(currMap));
		mSpine.moToEnd(listPos, GameOver);
	}

	public void playNodleSound()
	{
		if (mGuanka.guanka == 2)
		{
			// The sound name is the last opened lock's number plus the tips suffix, so Update must
			// already have set gSelect.
			mSound.PlayOnly("adventure_sound", AdventureLock.gSelect.mNum + ApkInfo.GetTipsLastName());
			base.StopCoroutine("TScaleFlower");
			base.StartCoroutine("TScaleFlower");
		}
	}
	private IEnumerator TScaleFlower()
	{
		// Pulses the last opened flower from 1 to 1.2 and back in steps of 0.1, then leaves it at
		// 1.1 and turns its number red to mark it counted.
		UnityEngine.Vector3 startScale = UnityEngine.Vector3.one;
		UnityEngine.Vector3 endScale = UnityEngine.Vector3.one * 1.2f;
		for (float t = 0; t < 1; t += 0.1f)
		{
			AdventureLock.gSelect.transform.localScale = UnityEngine.Vector3.Lerp(startScale, endScale, t);
			yield return new WaitForSeconds(0.01f);
		}
		AdventureLock.gSelect.transform.localScale = endScale;
		for (float t = 0; t < 1; t += 0.1f)
		{
			AdventureLock.gSelect.transform.localScale = UnityEngine.Vector3.Lerp(endScale, startScale, t);
			yield return new WaitForSeconds(0.01f);
		}
		AdventureLock.gSelect.transform.localScale = startScale + UnityEngine.Vector3.one * 0.1f;
		AdventureLock.gSelect.ChangeFontColor();
	}
	private void GameOver()
	{
		// Round 1 celebrates with both characters; any other round shrinks the character into the
		// hive.
		string mAudio = "game-tips3-2-9-4";
		if (mGuanka.guanka == 1)
		{
			dogSpine.PlaySuc();
			mSpine.PlaySuc();
			mAudio = "game-tips3-2-9-5";
		}
		else
		{
			base.StartCoroutine(TplayWo());
		}
		mSound.PlayTip("adventure_sound", mAudio + ApkInfo.GetTipsLastName());
		// Runs alongside TplayWo and the tip, then decides the next step.
		base.StartCoroutine(TNextGame());
	}
	/// <summary>
	/// Shrinks the character to zero while lifting it by (20, 100), then rocks the hive:
	/// sin(4πt)·20 gives two full swings of up to 20 degrees as t runs from 0 to 1. Relies on
	/// beehome, which TcreateGame creates only in rounds after the first.
	/// </summary>
	private IEnumerator TplayWo()
	{
		PlayFlySound();
		UnityEngine.Vector3 startScale = mSpine.transform.localScale;
		UnityEngine.Vector3 endScale = UnityEngine.Vector3.one * 0f;
		UnityEngine.Vector3 startPos = mSpine.transform.localPosition;
		UnityEngine.Vector3 endPos = startPos + new UnityEngine.Vector3(20, 100, 0);
		for (float t = 0f; t < 1f; t += 0.05f)
		{
			mSpine.transform.localScale = UnityEngine.Vector3.Lerp(startScale, endScale, t);
			mSpine.transform.localPosition = UnityEngine.Vector3.Lerp(startPos, endPos, t);
			yield return new WaitForSeconds(0.01f);
		}
		mSpine.transform.localScale = endScale;
		mSound.PlayShort("adventure_sound", "摇晃1");
		for (float t = 0f; t < 1f; t += 0.1f)
		{
			beehome.transform.localEulerAngles = new UnityEngine.Vector3(0, 0, Mathf.Sin(4 * Mathf.PI * t) * 20);
			yield return new WaitForSeconds(0.01f);
		}
		beehome.transform.localEulerAngles = UnityEngine.Vector3.zero;
	}
	private IEnumerator TNextGame()
	{
		// Blocks taps during the wait; the round is raised before waiting so the check below sees
		// the next one, e.g. after round 2 it is 3 > 2 and the result screen shows.
		inPass = true;
		float delay = 6f;
		if (mGuanka.guanka == 2)
		{
			delay = 4f;
		}
		this.mGuanka.guanka++;
		yield return new WaitForSeconds(delay);
		if (this.mGuanka.guanka > this.mGuanka.guanka_last)
		{
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds(1f);
			// reGame is the replay callback, which restarts at round 1 with a new background.
			GameOverCtl.GetInstance().Show(this.mGuanka.guanka_last, reGame);
		}
		else
		{
			setGameData(this.mGuanka.guanka, true);
		}
	}
	public void closeState()
	{
		inPass = true;
	}
	public void openState()
	{
		inPass = false;
		mSound.StopOnly(false);
	}
	/// <summary>
	/// Round 1 keeps the Start background unless replaying and resets the title bar; later rounds
	/// swap the existing image to a random bg_2_ map and add a star for the round won. A road for
	/// the map is picked before TcreateGame builds it.
	/// </summary>
	private void setGameData(int guanka, bool isinit = false)
	{
		mGuanka.Set(guanka);
		if (guanka == 1)
		{
			if (!isinit)
			{
				startbg = Common.GetRandValue(1, 2);
				currMap = "bg_1_" + startbg;
				bg = UguiMaker.newRawImage("bg", base.transform, "adventure_texture", currMap);
			}
			TopTitleCtl.instance.Reset();
		}
		else
		{
			startbg = Common.GetRandValue(1, 2);
			currMap = "bg_2_" + startbg;
			bg.texture = ResManager.GetTexture("adventure_texture", currMap);
			TopTitleCtl.instance.AddStar();
		}
		roadInfo = AdventureMapInfo.getRandomRoadInfo(currMap);
		base.StartCoroutine(TcreateGame());
	}
	private AdventureSpine mSpine { get; set; }
	private AdventureSpine dogSpine { get; set; }
	private UnityEngine.GameObject clockContain { get; set; }
	private UnityEngine.GameObject woGo { get; set; }
	private Image beehome { get; set; }
	/// <summary>
	/// Rebuilds the board: removes the previous locks and characters, places one lock per road
	/// point, then decoys on the remaining map points. A road point not among the map's shown
	/// positions becomes a hidden, already-ok lock.
	/// </summary>
	private IEnumerator TcreateGame()
	{
		inPass = true;
		List<UnityEngine.Vector3> lockPoss = AdventureMapInfo.getGetMapPoss(currMap);
		List<UnityEngine.Vector3> lockShowPoss = AdventureMapInfo.getGetMapShowLockPoss(currMap);
		if (null != clockContain)
		{
			UnityEngine.Object.Destroy(clockContain);
		}
		if (null != mSpine)
		{
			UnityEngine.Object.Destroy(mSpine.gameObject);
			mSpine = null;
		}
		if (null != dogSpine)
		{
			UnityEngine.Object.Destroy(dogSpine.gameObject);
			dogSpine = null;
		}

		clockContain = UguiMaker.newGameObject("clockContain", transform);
		mSound.PlayShort("select0");
		okLocks.Clear();
		int idIndex = 0;
		for (int i = 0; i < roadInfo.poss.Count; i++)
		{
			// Defaults for a hidden road point: id -1 and number 10.
			int id = -1;
			bool isShow = false;
			int num = 10;
			UnityEngine.Vector3 pos = roadInfo.poss[i];
			AdventureLock l = UguiMaker.newGameObject("lock_" + i, clockContain.transform).AddComponent<AdventureLock>();
			l.transform.localPosition = pos;
			if (lockShowPoss.Contains(pos))
			{
				isShow = true;
				// Shown road locks get ids 0, 1, 2 and so on in road order, each with the number
				// Update will expect for that id.
				id = idIndex;
				num = mGuanka.listNum[idIndex % 4];
				idIndex++;
			}
			l.setData(num, id, mGuanka.guanka, isShow);
			okLocks.Add(l);
		}
		for (int i = 0; i < lockPoss.Count; i++)
		{
			// Map points off this road become decoys with random numbers and id -1; not being in
			// okLocks, they never hold back finishing.
			if (!roadInfo.poss.Contains(lockPoss[i]))
			{
				UnityEngine.Vector3 pos = lockPoss[i];
				bool isShow = false;
				int num = 0;
				if (mGuanka.guanka == 2)
				{
					num = Common.GetRandValue(7, 8);
				}
				else
				{
					num = Common.GetRandValue(5, 9);
				}
				AdventureLock l = UguiMaker.newGameObject("lock_" + i, clockContain.transform).AddComponent<AdventureLock>();
				l.transform.localPosition = pos;
				if (lockShowPoss.Contains(pos))
				{
					isShow = true;
				}
				l.setData(num, -1, mGuanka.guanka, isShow);
			}
		}

		if (mGuanka.guanka > 1)
		{
			// Holder for the hive and tree in later rounds, placed per map.
			woGo = UguiMaker.newGameObject("woGo", transform);
			if (currMap == "bg_2_2")
			{
				woGo.transform.localPosition = new UnityEngine.Vector3(598, -214, 0);
			}
			else
			{
				woGo.transform.localPosition = new UnityEngine.Vector3(570, -262, 0);
			}
		}

		yield return new WaitForSeconds(1f);
		string prefab = this.mGuanka.prefab;
		float startScale = 0.08f;
		if (prefab.Equals("bee"))
		{
			startScale = 0.2f;
		}
		mSound.PlayShort("素材出现通用音效");
		mSpine = ResManager.GetPrefab("adventure_prefab", prefab).AddComponent<AdventureSpine>();
		mSpine.setData(prefab);
		mSpine.SetSpineName();
		UnityEngine.Vector3 rolePos = AdventureMapInfo.getRolePos(currMap);
		// Created 1000 units left of rolePos and moved onto it 0.1 s later; the bee uses scale
		// 0.2, other prefabs 0.08.
		UguiMaker.InitGameObj(mSpine.gameObject, transform, prefab, rolePos + new UnityEngine.Vector3(-1000f, 0, 0), UnityEngine.Vector3.one * startScale);
		mSpine.PlayIdle();
		yield return new WaitForSeconds(0.1f);
		mSpine.transform.localPosition = rolePos;
		yield return new WaitForSeconds(0.5f);
		if (mGuanka.guanka == 1)
		{
			mSound.PlayShort("素材出现通用音效");
			dogSpine = ResManager.GetPrefab("adventure_prefab", "dog").AddComponent<AdventureSpine>();
			dogSpine.setData("dog");
			dogSpine.SetSpineName();
			UnityEngine.Vector3 dogPos = new UnityEngine.Vector3(578f, -377f, 0);
			if (currMap == "bg_1_2")
			{
				dogPos = new UnityEngine.Vector3(578f, -290f, 0);
			}
			UguiMaker.InitGameObj(dogSpine.gameObject, transform, "dog", dogPos + new UnityEngine.Vector3(1000f, 0, 0), UnityEngine.Vector3.one * 0.35f);
			dogSpine.PlayIdle();
			yield return new WaitForSeconds(0.1f);
			dogSpine.transform.localPosition = dogPos;
			// Points the guide hand at the first active road lock, the first one the player must
			// tap.
			for (int i = 0; i < okLocks.Count; i++)
			{
				if (okLocks[i].gameObject.activeSelf)
				{
					GuideClick(okLocks[i].transform.position, new UnityEngine.Vector3(6, -26));
					break;
				}
			}
		}
		else
		{
			beehome = UguiMaker.newImage("beehome", woGo.transform, "adventure_sprite", "beehome");
			beehome.transform.localPosition = new UnityEngine.Vector3(-40, 18);
			Image tree = UguiMaker.newImage("tree", woGo.transform, "adventure_sprite", "tree");
			tree.transform.localPosition = new UnityEngine.Vector3(-11, 126);
		}
		yield return new WaitForSeconds(1f);
		// Input opens only here, once everything is placed; the tip button is bound to replay the
		// same spoken hint.
		openState();
		TopTitleCtl.instance.mSoundTipData.SetData(playGameTips);
		playGameTips();

	}
	private void playGameTips()
	{
		if (inPass)
		{
			return;
		}
		string mTips = "game-tips3-2-9-2";
		if (mGuanka.guanka == 2)
		{
			mTips = "game-tips3-2-9-1";
		}
		mSound.PlayTip("adventure_sound", mTips + ApkInfo.GetTipsLastName());

	}
	/// <summary>
	/// Movement sound chosen by round: walking for round 1, flying for any other.
	/// </summary>
	public void playMove()
	{
		if (mGuanka.guanka == 1)
		{
			PlayWalkSound();
		}
		else
		{
			PlayFlySound();
		}
	}
	private void PlayWalkSound()
	{
		mSound.PlayOnly("adventure_sound", "走路");
	}
	private void PlayFlySound()
	{
		mSound.PlayOnly("adventure_sound", "bee_fly");
	}

	#region 提示手

	/// <summary>
	/// 提示手点击
	/// </summary>
	/// <param name="_worldPos">提示点的世界坐标</param>
	/// <param name="_localOffset">提示点偏移量，Vector2.zero为提示点位于手的食指前端</param>
	public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
	{

		// One guide hand is created on first use and reused by both click and drag hints.
		if (this.mClickGuide == null)
		{
			this.mClickGuide = GuideHandCtl.Create(this.transform);
		}

		// Moved to last sibling so it draws above locks and characters created after it.
		this.mClickGuide.transform.SetAsLastSibling();
		this.mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");//点击动画
		this.mClickGuide.SetClickTipPos(_worldPos);//设置位置和偏移
		this.mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
	}

	/// <summary>
	/// 提示手拖拽
	/// </summary>
	/// <param name="_pos1">拖放的起始世界坐标</param>
	/// <param name="pos2">拖放到的目标世界坐标</param>
	private void GuideDrag(Vector3 _pos1, Vector3 pos2)
	{

		if (this.mClickGuide == null)
		{
			this.mClickGuide = GuideHandCtl.Create(this.transform);
		}

		this.mClickGuide.transform.SetAsLastSibling();
		this.mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
		this.mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
	}

	/// <summary>
	/// 关闭点击提示手
	/// </summary>
	private void closeHand()
	{

		if (null != this.mClickGuide)
		{
			this.mClickGuide.StopClick();
		}
	}

	/// <summary>
	/// 关闭拖动提示手
	/// </summary>
	private void closeHandDrag()
	{

		if (null != this.mClickGuide)
		{
			this.mClickGuide.StopDrag();
		}
	}
	#endregion

}
