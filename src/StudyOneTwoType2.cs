/*
 * Runs a timed catch round. Init builds the background, a counter box, a countdown bar and the
 * bag; BeginGame then starts two coroutines. TGameShooter drops sugars from a reusable pool while
 * can_shoot_sugar is true. TTime shrinks the bar over 30 one-second ticks and then ends the round.
 * Update passes a click to the sugar under the mouse, and the bag calls callback_PushInBag and
 * AddCount back on this object, which spawn a replacement and make the round harder. CleanScene
 * destroys what Init made before the next level is played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyOneTwoType2 : MonoBehaviour
{
	private AudioSource mMiaoZheng;
	private Image mBg;
	private Image mFill;
	private Image mFillBg;
	private Image mCount;
	private Text mCountText;
	public StudyOneTwoType2_Bag mBag;
	/// <summary>
	/// Pool of spawned sugars. CreateSugar reuses inactive entries instead of destroying and
	/// recreating them.
	/// </summary>
	private List<StudyOneTwoType2_Sugar> mSugars = new List<StudyOneTwoType2_Sugar>();
	/// <summary>
	/// Gate read by TGameShooter. TTime sets it true only while its countdown runs.
	/// </summary>
	private bool can_shoot_sugar = false;
	/// <summary>
	/// Tick counter for TGameShooter. A sugar spawns when the counter reaches
	/// temp_create_sugar_speed, and every spawn resets it to 0.
	/// </summary>
	private int create_sugar = 9;
	/// <summary>
	/// Number of 0.1 s ticks between spawns. It starts at 15, and each bagged sugar lowers it by
	/// one until it reaches 6.
	/// </summary>
	private int temp_create_sugar_speed;
	/// <summary>
	/// Fall speeds a new sugar picks from at random. The list gains one entry per bagged sugar
	/// until it holds four.
	/// </summary>
	private List<float> temp_speeds = new List<float>();

	void Update()
	{
		// Only the first ray hit that carries a sugar is handled, so overlapping sugars give one
		// catch per press.
		if(Input.GetMouseButtonDown(0)
		)
		{
			RaycastHit[] arr = Common.getMouseRayHits();
			for(int i=0;i<arr.Length;i++)
			{
				StudyOneTwoType2_Sugar sugar = arr[i].collider.gameObject.GetComponent<StudyOneTwoType2_Sugar>();
				if(null != sugar )
				{
					sugar.OnClk();
					break;
				}     
			}
		}
	}

	public void Init()
	{
		can_shoot_sugar =false;
		temp_create_sugar_speed =15;
		// These values are reset on every Init, so a replayed round starts again with a single
		// slow speed of 2.
		temp_speeds =new List<float>(){2.0f};

		mBg = UguiMaker.newImage("mBg",transform,"studyonetwo_sprite","bg2",false,LoadResourcesEnum.Ab);
		mBg.rectTransform.sizeDelta = new Vector2(1734,962);

		mCount = UguiMaker.newImage("mCount",this.transform,"studyonetwo_sprite","count_bg",false,LoadResourcesEnum.Ab);
		mCount.type=Image.Type.Sliced;
		mCount.rectTransform.pivot = new Vector2(0.5f,1);
		mCount.rectTransform.sizeDelta = new Vector2(212,214);
		// With a top-edge pivot and y at half the screen height, the box is pinned to the top of
		// the screen.
		mCount.rectTransform.anchoredPosition = new Vector2(497,Common.gHeight*0.5f);

		mCountText = UguiMaker.newText("mCountText",mCount.rectTransform);
		mCountText.rectTransform.anchorMax = new Vector2(0.5f,0);
		mCountText.rectTransform.anchorMin = new Vector2(0.5f,0);
		mCountText.rectTransform.anchoredPosition = new Vector2(-4,66.93f);
		mCountText.rectTransform.sizeDelta = new Vector2(270,100);
		mCountText.alignment = TextAnchor.MiddleCenter;
		mCountText.fontSize = 60;
		mCountText.text = "0";


		GameObject fill_parent = UguiMaker.newGameObject("fill_parent",transform);
		fill_parent.transform.localPosition = new Vector3(0,-Common.gHeight*0.5f+50);
		mFillBg = UguiMaker.newImage("mFillBg",fill_parent.transform,"studyonetwo_sprite","guanka3_fill_bg",false,LoadResourcesEnum.Ab);
		mFill = UguiMaker.newImage("mFill",fill_parent.transform,"studyonetwo_sprite","guanka3_fill",false,LoadResourcesEnum.Ab);

		mFillBg.type = Image.Type.Sliced;
		mFillBg.rectTransform.sizeDelta = new Vector2(775,30);
		mFillBg.rectTransform.anchoredPosition = new Vector2(0,-0.8f);
		// A left pivot at x -384 (half of 768) fixes the bar's left end, so the width changes in
		// TTime empty it from the right.
		mFill.rectTransform.pivot = new Vector2(0,0.5f);
		mFill.rectTransform.anchoredPosition = new Vector2(-384,0);
		mFill.type = Image.Type.Tiled;
		mFill.rectTransform.sizeDelta = new Vector2(768,20);

		mBag = UguiMaker.newGameObject("mBag",transform).AddComponent<StudyOneTwoType2_Bag>();
		StudyOneTwoCtl.instance.ShowMask(false);
	}

	public void BeginGame()
	{
		StartCoroutine("TTime");
		StartCoroutine("TGameShooter");
	}
	public void CleanScene()
	{
		Destroy(mBag.gameObject);
		Destroy(mBg.gameObject);
		Destroy(mFill.gameObject);
		Destroy(mFillBg.gameObject);
		Destroy(mCount.gameObject);

		for(int i = 0; i < mSugars.Count; i++)
		{
			Destroy(mSugars[i].gameObject);
		}

		mBg = null;
		mFill = null;
		mFillBg = null;
		mCount = null;
		mCountText = null;
		mSugars.Clear();
	}

	public void AddCount()
	{
		StartCoroutine("TAddCount");
	}
	/// <summary>
	/// Resetting create_sugar and spawning at once replaces the caught sugar. The speed list grows
	/// {2} → {2,4} → {2,4,6} → {2,4,6,8}. After that, each catch adds 0.1 to every entry below the
	/// last one, so they creep toward 8, which itself never changes.
	/// </summary>
	public void callback_PushInBag()
	{
		create_sugar = 0;
		CreateSugar();
		if(temp_create_sugar_speed >6) temp_create_sugar_speed--;

		if(temp_speeds.Count<4)
		{
			temp_speeds.Add(temp_speeds[temp_speeds.Count-1]+2f);
		}
		else
		{
			for(int i=0;i<temp_speeds.Count;i++)
			{
				if(temp_speeds[i]<temp_speeds[temp_speeds.Count-1])
					temp_speeds[i]+=0.1f;
			}
		}
	}
	/// <summary>
	/// Takes the first inactive sugar, or creates a new one named after the pool size. It is parked
	/// at 9999,9999 until TFall places it. Reparenting undoes the bag's SetParent, and
	/// SetAsLastSibling draws it on top.
	/// </summary>
	public StudyOneTwoType2_Sugar CreateSugar()
	{
		StudyOneTwoType2_Sugar sugar = null;
		for(int i = 0; i < mSugars.Count; i++)
		{
			if(!mSugars[i].gameObject.activeSelf)
			{
				sugar = mSugars[i];
				break;
			}
		}
		if(null ==sugar)
		{
			sugar = UguiMaker.newGameObject("sugar"+mSugars.Count,transform).AddComponent<StudyOneTwoType2_Sugar>();
			mSugars.Add(sugar);
		}
		else
		{
		}
		sugar.transform.localPosition = new Vector3(9999,9999,0);
		sugar.gameObject.SetActive(true);
		sugar.transform.SetParent(this.transform);
		sugar.transform.SetAsLastSibling();
		// Random.Range(0,1000)%2+1 gives a count of 1 or 2. The speed index is taken modulo the
		// list size, so it always falls inside temp_speeds.
		sugar.Fall(Random.Range(0,1000)%2+1,temp_speeds[Random.Range(0,1000)%temp_speeds.Count]);

		return sugar;
	}

	/// <summary>
	/// The tick sound source is created only once, because a replay reuses this component. The bar
	/// width is 768*i/30 for i from 30 down to 0, so i=15 gives 384. When the countdown ends,
	/// spawning stops, a star is awarded, the mask is shown and the scene is cleaned before
	/// PlayGuanka(4).
	/// </summary>
	IEnumerator TTime()
	{
		if(null == mMiaoZheng)
		{
			mMiaoZheng = gameObject.AddComponent<AudioSource>();
			mMiaoZheng.clip = ResManager.GetClip("studyonetwo_sound","秒针");
			mMiaoZheng.loop = false;
			mMiaoZheng.volume = 0.5f;
		}
		can_shoot_sugar = true;
		int time = 30;
		for(int i = time; i >= 0; i--)
		{
			mFill.rectTransform.sizeDelta = new Vector2(768f*i/time,20);
			mMiaoZheng.Play();
			yield return  new WaitForSeconds(1.0f);
		}
		mFill.rectTransform.sizeDelta = new Vector2(0,20);
		can_shoot_sugar = false;
		GlobalParam.AddQuesCorrect();
		TopTitleCtl.instance.AddStar();
		yield return  new WaitForSeconds(1.0f);
		StudyOneTwoCtl.instance.ShowMask(true);
		yield return  new WaitForSeconds(1.5f);
		CleanScene();
		StudyOneTwoCtl.instance.PlayGuanka(4);
	}
	IEnumerator TGameShooter()
		{
		// Starting at 12 against a threshold of 15 makes the first sugar spawn on the third tick
		// once the gate opens.
		create_sugar = 12;
		while(true)
		{
			if(can_shoot_sugar)
			{
				create_sugar++;
				if(create_sugar>=temp_create_sugar_speed)
				{
					create_sugar = 0;
					CreateSugar();
					yield return  new WaitForSeconds(0.3f);
				}
				else
				{
					yield return  new WaitForSeconds(0.1f);
				}
			}
			else
			{
				// Polls the gate while the round is not running. This loop never exits on its own.
				yield return  new WaitForSeconds(0.3f);
			}
		}
	}
	/// <summary>
	/// The counter is parsed from its own text, so that text must always hold an integer. The box
	/// height is 214+sin(πi)*20 over 9 steps of 0.12, peaking near 234 around i=0.48.
	/// </summary>
	IEnumerator TAddCount()
	{
		mCountText.text = (int.Parse(mCountText.text)+1).ToString();
		for(float i = 0.0f; i < 1.0f; i+= 0.12f)
		{
			mCount.rectTransform.sizeDelta = new Vector2(212,214+ Mathf.Sin(Mathf.PI*i)*20);
			yield return  new WaitForSeconds(0.01f);
		}
		mCount.rectTransform.sizeDelta = new Vector2(212,214);
	}
}
