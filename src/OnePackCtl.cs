/*
 * Drives a map screen where the player picks one of three classes (0, 1, 2), each with a static
 * list of pipe-separated station rows, and taps a station to preview and then open its game scene.
 * CreateStationFast* runs once from Start to build the first class; SetStation* later reuses the
 * pooled stations in mStations, creates more when a list is longer, and hides the surplus.
 * FlushScroll matches the scroll offset against six tag ranges registered through
 * SetAblityRangeMin/Max and highlights one of the six ability tags through TagShowOnly. OpenShot
 * shows a screenshot and saves the tapped station's marker position, OpenScene instantiates the
 * chosen game, and Show restores the map afterwards. PlayerPrefs keys "mCurPos" and
 * begin_class_key, written by FlushPos and read in Awake and Start, bring back the last class and
 * marker position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class OnePackCtl : SceneBase 
{
	/// <summary>
	/// Singleton reference assigned in Awake, so it is null until this component has awakened.
	/// </summary>
	public static OnePackCtl instance = null;
	/// <summary>
	/// Pool of stations shared by all three classes; entry i shows row i of the active class list,
	/// and entries beyond that list's length are deactivated, not destroyed.
	/// </summary>
	List<OnePackStation> mStations = new List<OnePackStation>();
	public RectTransform mScroll;
	/// <summary>
	/// Map backgrounds; each class decides how many of them are active and which texture they show.
	/// </summary>
	public RawImage[] mBgs = new RawImage[4];
	public Material mMatGray;

	const string begin_class_key = "begin_class";
	/// <summary>
	/// Three class tabs; the selected tab gets its "up" sprite and white tint, the others their
	/// "down" sprite and a 0.7 gray.
	/// </summary>
	public Button[] mBtnClass = new Button[3];
	/// <summary>
	/// Class last chosen through a tab or restored in Start; FlushPos saves it under
	/// begin_class_key, and Start uses it to pick which class to build first.
	/// </summary>
	int temp_current_class = 0;
	public Image mImgPos;
	/// <summary>
	/// Class whose map holds the bouncing position marker; -1 means no marker was restored, so
	/// Update never animates it and the SetStation methods hide it.
	/// </summary>
	private int mCurClass = -1;
	/// <summary>
	/// Base anchored position of the marker, restored in Awake and set in FlushPos; Update adds the
	/// bounce offset to it.
	/// </summary>
	private Vector2 mCurPos = new Vector2(0f, 100f);
	private Vector2 mCurOffset = new Vector2(0f, 0f);
	/// <summary>
	/// Phase of the marker bounce, advanced each frame in Update.
	/// </summary>
	private float pos_param = 0f;
	/// <summary>
	/// Index of the last tag range stored by SetAblityRangeMin; every station build resets it to -1
	/// so the next Min call writes slot 0.
	/// </summary>
	public int temp_index = -1;
	/// <summary>
	/// These three dictionaries are keyed by tag index 0..mBtnAblity.Length-1 and filled in Start;
	/// TagShowOnly reads keys 0..5, so it needs at least six ability buttons and must not run
	/// before Start.
	/// </summary>
	Dictionary<int,Vector2> ablity_btn_hide_pos = new Dictionary<int, Vector2>();
	Dictionary<int,Vector2> ablity_btn_show_pos = new Dictionary<int, Vector2>();
	Dictionary<int,bool> ablity_btn_isshow = new Dictionary<int, bool>();
	/// <summary>
	/// Scroll-content coordinates bounding each tag's section, one pair per tag; both start at
	/// Vector2.zero, and FlushScroll treats the Min point as the upper end and the Max point as the
	/// lower end.
	/// </summary>
	List<Vector2> ablity_btn_show_range_min = new List<Vector2>();
	List<Vector2> ablity_btn_show_range_max = new List<Vector2>();
	/// <summary>
	/// Tint applied to ability tags that are not selected.
	/// </summary>
	Color cor_hide = new Color(0.4f, 0.4f, 0.4f, 1f);
	public Button[] mBtnAblity = new Button[6];

	int mTempSceneIndex = 0;
	/// <summary>
	/// Scene-to-number map that the N debug key prints.
	/// </summary>
	Dictionary<SceneEnum,int> mTempDicSceneIndex = new Dictionary<SceneEnum, int>();

	/// <summary>
	/// Awake runs before Start, so the restored class and marker position are in place when Start
	/// builds stations and sets the first scroll offset.
	/// </summary>
	void Awake ()
	{
		instance = this;
		if(PlayerPrefs.HasKey("mCurPos"))
		{
			string temp_cur_pos = PlayerPrefs.GetString("mCurPos");
			string[] temps = temp_cur_pos.Split('|');
			// The saved string is "class|x|y" as written by FlushPos; the Vector3 is converted to
			// the Vector2 field, dropping the zero z.
			mCurPos = new Vector3(float.Parse(temps[1]),float.Parse(temps[2]),0f);
			mCurClass = int.Parse(temps[0]);
			GlobalParam.current_class = mCurClass;
		}
	}
	
	/// <summary>
	/// The ability-tag tables must be filled before a CreateStationFast* call, because those
	/// methods call TagShowOnly, which reads them.
	/// </summary>
	void Start () 
	{
		for (int i = 0; i < mBtnAblity.Length; i++) 
		{
			// A hidden tag sits at x -30 and a shown one at x -15, both keeping the button's y
			// from the scene.
			ablity_btn_hide_pos.Add(i,new Vector2(-30f,mBtnAblity[i].image.rectTransform.anchoredPosition.y));
			ablity_btn_show_pos.Add(i,new Vector2(-15f,mBtnAblity[i].image.rectTransform.anchoredPosition.y));
			ablity_btn_isshow.Add(i,false);
			ablity_btn_show_range_min.Add(Vector2.zero);
			ablity_btn_show_range_max.Add(Vector2.zero);
		}

		// With no saved begin_class_key the map opens on class 0; a saved value outside 0..2
		// matches no case and builds no stations.
		temp_current_class = 0;
		if(PlayerPrefs.HasKey(begin_class_key))
		{
			temp_current_class = PlayerPrefs.GetInt(begin_class_key);
		}

		switch(temp_current_class)
		{
		case 0:
			CreateStationFast0();
			break;
		case 1:
			CreateStationFast1();
			break;
		case 2:
			CreateStationFast2();
			break;
		}

		// Scrolls so the saved marker is about half a screen from the top, clamped to [0, height -
		// gHeight/2]. Example with gHeight 800 and class 0 (height 3707): mCurPos.y -1000 gives
		// -400 + 1000 = 600, min(3307, 600) = 600; the default mCurPos.y of 100 gives -500,
		// clamped to 0.
		float scroll_pos_y_begin = Mathf.Max(0f,Mathf.Min(mScroll.sizeDelta.y-Common.gHeight*0.5f,
			Common.gHeight*-0.5f-mCurPos.y));
		mScroll.anchoredPosition = new Vector2(0f,scroll_pos_y_begin);
	}

	/// <summary>
	/// Builds class 0 from scratch: it creates a new station for every row without reusing
	/// mStations, so it suits only the first build from Start. Unlike the class 1 and class 2
	/// versions, it leaves the backgrounds and tab sprites as they are.
	/// </summary>
	public void CreateStationFast0()
	{
		temp_index = -1;
		GlobalParam.current_class = 0;
		Transform TranScroll = transform.Find("Map/scorll");
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 3707f);
		// Each station is a RectTransform anchored to the top centre of the scroll content,
		// holding a button with its pivot at the bottom centre and scaled to 0.8; SetString
		// receives the whole pipe-separated row.
		for(int i=0; i<mClass0.Count; i++)
		{
			OnePackStation station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
			station.mRtran = station.gameObject.GetComponent<RectTransform>();
			station.mRtran.anchorMax = new Vector2(0.5f, 1f);
			station.mRtran.anchorMin = new Vector2(0.5f, 1f);
			Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
			btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
			btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
			station.mBtn = btnStation;
			btnStation.onClick.AddListener(station.OnClk);
			station.CreateStar();
			mStations.Add(station);
			station.SetString(mClass0[i]);
			// Only stations whose mScene is not None get a colour-tint press effect and stars, and
			// their scenes are added, once each, to the class's list in
			// GlobalParam.mDataPathEnum_One.
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(0))
				{
					GlobalParam.mDataPathEnum_One.Add(0,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[0].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[0].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		// Moves the marker after its siblings, which in uGUI draws it on top of them, including
		// the new stations if they share a parent.
		mImgPos.transform.SetAsLastSibling();
		TagShowOnly(0);
		// Puts the layout panel and the three class tabs at fixed anchored positions, the same in
		// all three CreateStationFast methods.
		RectTransform rt_layout = this.transform.Find("UI/layout").GetComponent<RectTransform>();
		RectTransform rt_class0 = this.transform.Find("UI/class0").GetComponent<RectTransform>();
		RectTransform rt_class1 = this.transform.Find("UI/class1").GetComponent<RectTransform>();
		RectTransform rt_class2 = this.transform.Find("UI/class2").GetComponent<RectTransform>();
		rt_layout.anchoredPosition = new Vector2(0,-50f);
		rt_class0.anchoredPosition = new Vector2(-356.1f,0f);
		rt_class1.anchoredPosition = new Vector2(-244.5f,0f);
		rt_class2.anchoredPosition = new Vector2(-134.1f,0f);
		FlushCoinNums();
	}
	
	/// <summary>
	/// Builds class 1 from scratch like CreateStationFast0, but also gives the backgrounds the
	/// class 1 texture and highlights tab 1.
	/// </summary>
	public void CreateStationFast1()
	{
		temp_index = -1;
		GlobalParam.current_class = 1;
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 3798f);
		// Every background with an index below 6 gets the class 1 texture and is shown; the rest
		// are hidden.
		for(int i=0; i<mBgs.Length; i++)
		{
			if(i < 6)
			{
				mBgs[i].texture = ResManager.GetTexture("onepack_texture", "game_scene2_a", LoadResourcesEnum.ResCopy);
				mBgs[i].gameObject.SetActive(true);
			}
			else
			{
				mBgs[i].gameObject.SetActive(false);
			}
		}
		Transform TranScroll = transform.Find("Map/scorll");
		for(int i=0; i<mClass1.Count; i++)
		{
			OnePackStation station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
			station.mRtran = station.gameObject.GetComponent<RectTransform>();
			station.mRtran.anchorMax = new Vector2(0.5f, 1f);
			station.mRtran.anchorMin = new Vector2(0.5f, 1f);
			Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
			btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
			btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
			station.mBtn = btnStation;
			btnStation.onClick.AddListener(station.OnClk);
			station.CreateStar();
			mStations.Add(station);
			station.SetString(mClass1[i]);
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(1))
				{
					GlobalParam.mDataPathEnum_One.Add(1,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[1].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[1].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		mImgPos.transform.SetAsLastSibling();
		TagShowOnly(0);
		// Marks tab 1 as selected (up sprite, white) and the other two as unselected (down sprite,
		// gray).
		mBtnClass[0].image.sprite = ResManager.GetSprite("public", "a_tag_down0",LoadResourcesEnum.Ab);
		mBtnClass[1].image.sprite = ResManager.GetSprite("public", "a_tag_up1",LoadResourcesEnum.Ab);
		mBtnClass[2].image.sprite = ResManager.GetSprite("public", "a_tag_down2",LoadResourcesEnum.Ab);
		mBtnClass[0].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[1].image.color = Color.white;
		mBtnClass[2].image.color = new Color(0.7f,0.7f,0.7f,1f);
		RectTransform rt_layout = this.transform.Find("UI/layout").GetComponent<RectTransform>();
		RectTransform rt_class0 = this.transform.Find("UI/class0").GetComponent<RectTransform>();
		RectTransform rt_class1 = this.transform.Find("UI/class1").GetComponent<RectTransform>();
		RectTransform rt_class2 = this.transform.Find("UI/class2").GetComponent<RectTransform>();
		rt_layout.anchoredPosition = new Vector2(0,-50f);
		rt_class0.anchoredPosition = new Vector2(-356.1f,0f);
		rt_class1.anchoredPosition = new Vector2(-244.5f,0f);
		rt_class2.anchoredPosition = new Vector2(-134.1f,0f);
		FlushCoinNums();
	}
	
	/// <summary>
	/// Builds class 2 from scratch; every background gets the class 2 texture and is shown, and tab
	/// 2 is highlighted.
	/// </summary>
	public void CreateStationFast2()
	{
		temp_index = -1;
		GlobalParam.current_class = 2;
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 6293f);
		for(int i=0; i<mBgs.Length; i++)
		{
			mBgs[i].texture = ResManager.GetTexture("onepack_texture", "game_scene3_a", LoadResourcesEnum.ResCopy);
			mBgs[i].gameObject.SetActive(true);
		}
		Transform TranScroll = transform.Find("Map/scorll");
		for(int i=0; i<mClass2.Count; i++)
		{
			OnePackStation station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
			station.mRtran = station.gameObject.GetComponent<RectTransform>();
			station.mRtran.anchorMax = new Vector2(0.5f, 1f);
			station.mRtran.anchorMin = new Vector2(0.5f, 1f);
			Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
			btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
			btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
			station.mBtn = btnStation;
			btnStation.onClick.AddListener(station.OnClk);
			station.CreateStar();
			mStations.Add(station);
			station.SetString(mClass2[i]);
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(2))
				{
					GlobalParam.mDataPathEnum_One.Add(2,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[2].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[2].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		mImgPos.transform.SetAsLastSibling();
		TagShowOnly(0);
		mBtnClass[0].image.sprite = ResManager.GetSprite("public", "a_tag_down0",LoadResourcesEnum.Ab);
		mBtnClass[1].image.sprite = ResManager.GetSprite("public", "a_tag_down1",LoadResourcesEnum.Ab);
		mBtnClass[2].image.sprite = ResManager.GetSprite("public", "a_tag_up2",LoadResourcesEnum.Ab);
		mBtnClass[0].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[1].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[2].image.color = Color.white;
		RectTransform rt_layout = this.transform.Find("UI/layout").GetComponent<RectTransform>();
		RectTransform rt_class0 = this.transform.Find("UI/class0").GetComponent<RectTransform>();
		RectTransform rt_class1 = this.transform.Find("UI/class1").GetComponent<RectTransform>();
		RectTransform rt_class2 = this.transform.Find("UI/class2").GetComponent<RectTransform>();
		rt_layout.anchoredPosition = new Vector2(0,-50f);
		rt_class0.anchoredPosition = new Vector2(-356.1f,0f);
		rt_class1.anchoredPosition = new Vector2(-244.5f,0f);
		rt_class2.anchoredPosition = new Vector2(-134.1f,0f);
		FlushCoinNums();
	}

    /// <summary>
    /// The marker bounces only while the class on screen is the one it was saved for.
    /// </summary>
    void Update()
    {
		if(null != mImgPos && GlobalParam.current_class == mCurClass)
		{
			// |sin| makes the marker hop between 0 and 20 units above mCurPos; the phase advances
			// 4 per second, so one hop (a period of pi) lasts about 0.79 s.
			mCurOffset.y = Mathf.Abs(Mathf.Sin(pos_param))*20f;
			mImgPos.rectTransform.anchoredPosition = mCurPos + mCurOffset;
			pos_param += (8f*0.5f) * Time.deltaTime;
		}
		// Debug key B logs every active station's GetString as a quoted line ending in a comma and
		// newline.
		if(Input.GetKeyDown(KeyCode.B))
		{
			string temp_class = string.Empty;
			for(int i=0; i<mStations.Count; i++)
			{
				if(mStations[i].gameObject.activeSelf)
				{
					temp_class += ("\""+mStations[i].GetString()+"\",\n");
				}
			}
			Debug.LogError(temp_class);
		}
		// Debug key N logs the keys, values and Chinese game names from mTempDicSceneIndex as
		// three separate newline-joined blocks.
		if(Input.GetKeyDown(KeyCode.N))
		{
			string temp_class_a = string.Empty;
			string temp_class_b = string.Empty;
			string temp_class_c = string.Empty;
			foreach(var iitem in mTempDicSceneIndex)
			{
				temp_class_a += iitem.Key.ToString()+"\n";
				temp_class_b += iitem.Value.ToString()+"\n";
				temp_class_c += GameData.GetData(iitem.Key).game_name_zh +"\n";
			}
			Debug.LogError(temp_class_a);
			Debug.LogError(temp_class_b);
			Debug.LogError(temp_class_c);
		}
    }

	/// <summary>
	/// Switches to class 0 by reusing the pool: each row i reuses mStations[i] when it exists and
	/// creates a station otherwise, and every pooled station past the list's length is deactivated.
	/// </summary>
	public void SetStation0()
	{
		temp_index = -1;
		GlobalParam.current_class = 0;
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 3707f);
		// Class 0 shows the first five backgrounds with its own texture and hides any others.
		for(int i=0; i<mBgs.Length; i++)
		{
			if(i < 5)
			{
				mBgs[i].texture = ResManager.GetTexture("onepack_texture", "game_scene1_a", LoadResourcesEnum.ResCopy);
				mBgs[i].gameObject.SetActive(true);
			}
			else
			{
				mBgs[i].gameObject.SetActive(false);
			}
		}
		Transform TranScroll = transform.Find("Map/scorll");
		int temp_count = 0;
		for(int i=0; i<mClass0.Count; i++)
		{
			OnePackStation station = null;
			// The pool grows only when this class has more rows than any earlier build; existing
			// stations are reactivated because a shorter class may have hidden them.
			if(i >= mStations.Count)
			{
				station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
				station.mRtran = station.gameObject.GetComponent<RectTransform>();
				station.mRtran.anchorMax = new Vector2(0.5f, 1f);
				station.mRtran.anchorMin = new Vector2(0.5f, 1f);
				Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
				btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
				btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
				station.mBtn = btnStation;
				btnStation.onClick.AddListener(station.OnClk);
				station.CreateStar();
				mStations.Add(station);
			}
			else
			{
				station = mStations[i];
				station.gameObject.SetActive(true);
			}
			station.SetString(mClass0[i]);
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(0))
				{
					GlobalParam.mDataPathEnum_One.Add(0,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[0].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[0].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
				temp_count ++;
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		// Hides leftovers from a longer class, for example the extra class 2 stations after
		// switching to class 0.
		for(int i=mClass0.Count; i<mStations.Count; i++)
		{
			mStations[i].gameObject.SetActive(false);
		}
		// The scroll offset was reset to zero above, so FlushScroll falls into its below-100
		// branch and selects tag 0.
		FlushScroll();
		// The marker stays visible only on the class it was saved for.
		mImgPos.gameObject.SetActive(mCurClass == GlobalParam.current_class);
		mImgPos.transform.SetAsLastSibling();
		Debug.LogError("小班一共"+temp_count+"个游戏");
	}

	/// <summary>
	/// Same pooled rebuild as SetStation0, for class 1: backgrounds with an index below 6 are shown
	/// with the class 1 texture.
	/// </summary>
	public void SetStation1()
	{
		temp_index = -1;
		GlobalParam.current_class = 1;
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 3798f);
		for(int i=0; i<mBgs.Length; i++)
		{
			if(i < 6)
			{
				mBgs[i].texture = ResManager.GetTexture("onepack_texture", "game_scene2_a", LoadResourcesEnum.ResCopy);
				mBgs[i].gameObject.SetActive(true);
			}
			else
			{
				mBgs[i].gameObject.SetActive(false);
			}
		}
		Transform TranScroll = transform.Find("Map/scorll");
		int temp_count = 0;
		for(int i=0; i<mClass1.Count; i++)
		{
			OnePackStation station = null;
			if(i >= mStations.Count)
			{
				station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
				station.mRtran = station.gameObject.GetComponent<RectTransform>();
				station.mRtran.anchorMax = new Vector2(0.5f, 1f);
				station.mRtran.anchorMin = new Vector2(0.5f, 1f);
				Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
				btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
				btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
				station.mBtn = btnStation;
				btnStation.onClick.AddListener(station.OnClk);
				station.CreateStar();
				mStations.Add(station);
			}
			else
			{
				station = mStations[i];
				station.gameObject.SetActive(true);
			}
			station.SetString(mClass1[i]);
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(1))
				{
					GlobalParam.mDataPathEnum_One.Add(1,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[1].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[1].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
				temp_count ++;
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		for(int i=mClass1.Count; i<mStations.Count; i++)
		{
			mStations[i].gameObject.SetActive(false);
		}
		FlushScroll();
		mImgPos.gameObject.SetActive(mCurClass == GlobalParam.current_class);
		mImgPos.transform.SetAsLastSibling();
		Debug.LogError("中班一共"+temp_count+"个游戏");
	}

	/// <summary>
	/// Same pooled rebuild as SetStation0, for class 2, with every background shown using the class
	/// 2 texture.
	/// </summary>
	public void SetStation2()
	{
		temp_index = -1;
		GlobalParam.current_class = 2;
		mScroll.anchoredPosition = Vector2.zero;
		mScroll.sizeDelta = new Vector2(1280f, 6293f);
		for(int i=0; i<mBgs.Length; i++)
		{
			mBgs[i].texture = ResManager.GetTexture("onepack_texture", "game_scene3_a", LoadResourcesEnum.ResCopy);
			mBgs[i].gameObject.SetActive(true);
		}
		Transform TranScroll = transform.Find("Map/scorll");
		int temp_count = 0;
		for(int i=0; i<mClass2.Count; i++)
		{
			OnePackStation station = null;
			if(i >= mStations.Count)
			{
				station = UguiMaker.newGameObject("station"+i.ToString(), TranScroll).AddComponent<OnePackStation>();
				station.mRtran = station.gameObject.GetComponent<RectTransform>();
				station.mRtran.anchorMax = new Vector2(0.5f, 1f);
				station.mRtran.anchorMin = new Vector2(0.5f, 1f);
				Button btnStation = UguiMaker.newButton("image", station.transform, "public", "a_set_path",LoadResourcesEnum.Ab);
				btnStation.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				btnStation.image.rectTransform.pivot = new Vector2(0.5f, 0f);
				btnStation.image.rectTransform.anchoredPosition = Vector2.zero;
				station.mBtn = btnStation;
				btnStation.onClick.AddListener(station.OnClk);
				station.CreateStar();
				mStations.Add(station);
			}
			else
			{
				station = mStations[i];
				station.gameObject.SetActive(true);
			}
			station.SetString(mClass2[i]);
			if(SceneEnum.None != station.mScene)
			{
				if(!GlobalParam.mDataPathEnum_One.ContainsKey(2))
				{
					GlobalParam.mDataPathEnum_One.Add(2,new List<SceneEnum>());
				}
				if(!GlobalParam.mDataPathEnum_One[2].Contains(station.mScene))
				{
					GlobalParam.mDataPathEnum_One[2].Add(station.mScene);
				}
				station.mBtn.transition = Selectable.Transition.ColorTint;
				station.FlushStars();
				temp_count++;
			}
			else
			{
				station.mBtn.transition = Selectable.Transition.None;
			}
		}
		for(int i=mClass2.Count; i<mStations.Count; i++)
		{
			mStations[i].gameObject.SetActive(false);
		}
		FlushScroll();
		mImgPos.gameObject.SetActive(mCurClass == GlobalParam.current_class);
		mImgPos.transform.SetAsLastSibling();
		Debug.LogError("大班一共"+temp_count+"个游戏");
	}

	/// <summary>
	/// Refreshes the stars of the first station whose scene equals ApkInfo.g_begin_scene, the scene
	/// OpenScene last launched; it does nothing if no station matches.
	/// </summary>
	public void FlushStationStar()
	{
		for(int i=0; i<mStations.Count; i++)
		{
			if(mStations[i].mScene == ApkInfo.g_begin_scene)
			{
				mStations[i].FlushStars();
				break;
			}
		}
	}

	/// <summary>
	/// Jumps the scroll to tag index (0..5, the length of the sound-name array) and plays that
	/// tag's clip.
	/// </summary>
	public void OnClkAblity(int index)
	{
		SoundManager.instance.PlayShort("button_down");
		// Puts the tag's upper point half a screen below the top, clamped to [0, height -
		// gHeight]. Example with gHeight 800: rangeMin.y -1200 gives 1200 - 400 = 800.
		Vector2 temp_move_vector2 = new Vector2(0f,-ablity_btn_show_range_min[index].y-Common.gHeight*0.5f);
		if(temp_move_vector2.y < 0)
		{
			temp_move_vector2.y = 0;
		}
		if(temp_move_vector2.y > (mScroll.sizeDelta.y - Common.gHeight))
		{
			temp_move_vector2.y = (mScroll.sizeDelta.y - Common.gHeight);
		}
		// Tag 1 is forced past 100 because FlushScroll treats any offset below 100 as tag 0.
		if(index == 1 && temp_move_vector2.y < 100f)
		{
			temp_move_vector2.y = 101f;
		}
		mScroll.anchoredPosition = temp_move_vector2;
		string[] sound_clip_name = new string[]{"tag集合", "tag数", "tag量", "tag形", "tag空", "tag时间"};
		SoundManager.instance.PlayOnly(sound_clip_name[index],0.5f);
	}

    /// <summary>
    /// Brings the map back after a game: it frees the game's leftovers (KbadyCtl, cached sprites,
    /// asset bundles, input tool), stops all sound channels, clears the current game and restarts
    /// the background music.
    /// </summary>
    public void Show()
    {
		KbadyCtl.Destroy();
		ResManager.CleanSprite();
		AbManager.RemoveAllAb();
        FlushCoinNums();

		SoundManager.instance.StopBg();
		SoundManager.instance.StopBg2();
		SoundManager.instance.StopOnly();
		SoundManager.instance.StopTip();
		InputToolCtl.Destroy();
		TopTitleCtl.instance.mSoundTipData.Clean();
		Global.instance.SetFrameRateHighHigh();
		Global.instance.mCurrentGame = null;
		gameObject.SetActive(true);
		PlayBgMusic();
		// The marker is reactivated only on its own class, matching the rule in the SetStation
		// methods.
		if(null != mImgPos && GlobalParam.current_class == mCurClass)
		{
			mImgPos.gameObject.SetActive(true);
		}
    }

	
	/// <summary>
	/// Stores the upper point of the next tag range. Calls must come in Min-then-Max pairs after
	/// temp_index is reset to -1; a seventh Min call would index past the six-entry lists.
	/// </summary>
	public void SetAblityRangeMin(Vector2 pos)
	{
		temp_index ++;
		ablity_btn_show_range_min[temp_index] = pos;
	}

	/// <summary>
	/// Writes the lower point for the tag most recently started by SetAblityRangeMin, so calling it
	/// before any Min call (temp_index -1) is out of range.
	/// </summary>
	public void SetAblityRangeMax(Vector2 pos)
	{
		ablity_btn_show_range_max[temp_index] = pos;
	}

	/// <summary>
	/// Picks the ability tag whose section best fills a viewing window. Offsets below 100 always
	/// select tag 0; otherwise the first tag that spans or sits inside the window wins at once, and
	/// failing that the tag with the largest partial overlap wins. If no tag touches the window,
	/// the current highlight stays.
	/// </summary>
	public void FlushScroll ()
	{
		if(mScroll.anchoredPosition.y < 100f)
		{
			TagShowOnly(0);
		}
		else
		{
			int m_index = -1;
			float temp_rect = -99999f;
			float temp_all = 0;
			float temp_all2 = 0;
			// The window runs from 200 above to 350 below the half-screen line in content
			// coordinates; with gHeight 800 that is -200 down to -750.
			float temp_max_y = Common.gHeight*-0.5f+200f;
			float temp_min_y = Common.gHeight*-0.5f-350f;
			// The loop is fixed at six tags and reads range slots 0..5.
			for(int i=0; i<6; i++)
			{
				temp_all = mScroll.anchoredPosition.y+ablity_btn_show_range_min[i].y;
				temp_all2 = mScroll.anchoredPosition.y+ablity_btn_show_range_max[i].y;
				// These two skips drop a section lying wholly above or wholly below the window.
				if(temp_all2 > temp_max_y){continue;}
				if(temp_all < temp_min_y){continue;}
				// The comparisons are strict, so a section whose end lands exactly on a window
				// edge falls through to the partial-overlap branches.
				if(temp_all > temp_max_y && temp_all2 < temp_min_y)
				{
					TagShowOnly(i);
					m_index = -1;
					break;
				}else if(temp_all < temp_max_y && temp_all2 > temp_min_y)
				{
					TagShowOnly(i);
					m_index = -1;
					break;
				}
				else if(temp_all > temp_max_y)
				{
					// Top of the section is above the window: the overlap is the window top minus
					// its lower end. Example with offset 1000, ends -1100/-1500 and window
					// -200..-750: ends become -100/-500, overlap 300.
					if((temp_max_y -temp_all2) > temp_rect)
					{
						m_index = i;
						temp_rect = temp_max_y -temp_all2;
					}
					else
					{
						continue;
					}
				}
				else
				{
					// Lower end is below the window: the overlap is the section's top minus the
					// window bottom.
					if((temp_all - temp_min_y) > temp_rect)
					{
						m_index = i;
						temp_rect = temp_all - temp_min_y;
					}
					else
					{
						continue;
					}
				}
			}
			if(-1 < m_index)
			{
				TagShowOnly(m_index);
			}
		}
	}

	/// <summary>
	/// Highlights exactly one tag (white, shown position) and dims the other five (gray, hidden
	/// position). An index outside 0..5 dims all of them, and the isshow flags skip buttons already
	/// in the wanted state.
	/// </summary>
	void TagShowOnly(int index)
	{
		for(int i=0; i<6; i++)
		{
			if(i==index)
			{
				if(!ablity_btn_isshow[i])
				{
					mBtnAblity[i].image.color = Color.white;
					mBtnAblity[i].image.rectTransform.anchoredPosition = ablity_btn_show_pos[i];
					ablity_btn_isshow[i] = true;
				}
			}
			else
			{
				if(ablity_btn_isshow[i])
				{
					mBtnAblity[i].image.color = cor_hide;
					mBtnAblity[i].image.rectTransform.anchoredPosition = ablity_btn_hide_pos[i];
					ablity_btn_isshow[i] = false;
				}
			}
		}
	}
	
	public RawImage mShot;
	public Button mButtonShot;

	/// <summary>
	/// Hides the preview panel (mShot's parent) and stops its pulse, returning whether the panel
	/// was open before the call.
	/// </summary>
	public bool CloseShot()
	{
		bool out_bool = mShot.transform.parent.gameObject.activeSelf;
		mShot.transform.parent.gameObject.SetActive(false);
		// Stopping by name works because the coroutine was started with StartCoroutine and the
		// same string.
		StopCoroutine("TScaleBtnShot");
		return out_bool;
	}

	/// <summary>
	/// Scene picked in OpenShot and later read by TScaleBtnShot and OpenScene.
	/// </summary>
	SceneEnum mBugOnClkShot = SceneEnum.None;

	/// <summary>
	/// First tap on a station: it stops pending invokes and music, sets GlobalParam.current_guanka
	/// to 1 and records the start time, saves the marker at the tapped station, and shows that
	/// game's screenshot with a pulsing button.
	/// </summary>
	public void OpenShot(SceneEnum scene)
	{
		CancelInvoke();
		StopBgMusic();
		GlobalParam.current_guanka = 1;
		GlobalParam.begin_time = (int)Time.timeSinceLevelLoad;
		TopTitleCtl.instance.SetBgColor(new Color(0f,0f,0f,0.5f));
		// Only the first station with this scene gets the marker.
		for(int i=0; i<mStations.Count; i++)
		{
			if(mStations[i].mScene == scene)
			{
				FlushPos(mStations[i]);
				break;
			}
		}

		mBugOnClkShot = scene;

		// The two branches differ only in that the Android branch also sizes the screenshot to
		// 1423x800.
		if(Application.platform == RuntimePlatform.Android)
		{
			GameData tempGameData = GameData.GetData(scene);
			mShot.transform.parent.SetAsLastSibling();
			mShot.texture = ResManager.GetScreenShort(scene.ToString().ToLower(), scene.ToString()+ApkInfo.GetTipsLastName(),LoadResourcesEnum.Ab);
			mShot.rectTransform.sizeDelta = new Vector2(1423f, 800f);
			mShot.transform.parent.gameObject.SetActive(true);
			StartCoroutine("TScaleBtnShot");
		}
		else
		{
			GameData tempGameData = GameData.GetData(scene);
			mShot.transform.parent.SetAsLastSibling();
			mShot.texture = ResManager.GetScreenShort(scene.ToString().ToLower(), scene.ToString()+ApkInfo.GetTipsLastName(),LoadResourcesEnum.Ab);
			mShot.transform.parent.gameObject.SetActive(true);
			StartCoroutine("TScaleBtnShot");
		}
	}

	/// <summary>
	/// Launches the game chosen in OpenShot. It needs a prefab named exactly as the SceneEnum value
	/// under Resources/ScenePrefab, and it hides the map, which Show reactivates later.
	/// </summary>
	public void OpenScene()
	{
		ApkInfo.g_begin_scene = mBugOnClkShot;
		StopAllCoroutines();
		SoundManager.instance.PlayShort("音效0");
		CloseShot();
		gameObject.SetActive(false);
		Global.instance.mCurrentGame = GameObject.Instantiate(Resources.Load<GameObject>("ScenePrefab/"+ApkInfo.g_begin_scene.ToString()));
		UguiMaker.InitGameObj(Global.instance.mCurrentGame,Global.instance.mCanvasScene.Find("scene"), ApkInfo.g_begin_scene.ToString(), Vector3.zero, Vector3.one);
		Global.instance.mCurrentGame.SetActive(true);
		Global.instance.SetFrameRateHigh();
		// Shopping and HappySuperMarket share ShoppingCtr, told apart by the static isMarket flag.
		switch(ApkInfo.g_begin_scene)
		{
		case SceneEnum.Shopping:
			ShoppingCtr.isMarket = false;
			break;
		case SceneEnum.HappySuperMarket:
			ShoppingCtr.isMarket = true;
			break;
		}
	}

	/// <summary>
	/// Plays the game's name clip, suffixed "en" unless ApkInfo.IsChinese(), then pulses the
	/// preview button until it is stopped by name or by StopAllCoroutines.
	/// </summary>
	IEnumerator TScaleBtnShot()
	{
		string gameClipName = GameData.GetData(mBugOnClkShot).game_name_zh + (ApkInfo.IsChinese() ? string.Empty : "en");
		SoundManager.instance.PlayShort("aa_game_name", gameClipName);
		float p = 0f;
		float temp_scale_float;
		while(true)
		{
			// The scale swings between 1.4 (sin = -1) and 1.5 (sin = 1); p grows 0.2 per step, and
			// each step waits at least one frame, so the speed depends on the frame rate.
			temp_scale_float = 1.5f+(Mathf.Sin(p) - 1f) * 0.5f * 0.1f;
			mButtonShot.transform.localScale = new Vector3(temp_scale_float,temp_scale_float,1f);
			p += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
	}

	public Image mImgCoin;
	public RectTransform mRtranCoin;
	/// <summary>
	/// Digit images under mRtranCoin, collected once by FlushCoinNums.
	/// </summary>
	List<Image> mCoinNums = new List<Image>();
	/// <summary>
	/// Draws the reward coin count next to the coin icon in the top-left corner.
	/// </summary>
	public void FlushCoinNums()
	{
		// Collects the digit images only on the first call; children without an Image component
		// are skipped, and each collected image is tinted yellow once.
		if(0 == mCoinNums.Count)
		{
			foreach(Transform item in mRtranCoin)
			{
				
				Image img = item.gameObject.GetComponent<Image>();
				if(null != img)
				{
					mCoinNums.Add(img);
					mCoinNums[mCoinNums.Count-1].color = new Color32(255, 242, 84, 255);
				}
			}
		}
		Vector2 temp_vec2 = new Vector2(50f,-50f);
		// Uses the width that Common.FlushImageNum returns after drawing the coin value.
		float temp_width = Common.FlushImageNum(mCoinNums, StudentInfo.Get().mDataReward.coin, Vector2.zero, "public", "input");
		// Places the icon at 50 units right of and below the top-left corner; with gWidth 1280 and
		// gHeight 800 that is (-590, 350).
		mImgCoin.rectTransform.anchoredPosition = new Vector2(
			Common.gWidth*-0.5f, Common.gHeight*0.5f)+temp_vec2;
		// Centres the digits half their width plus 50 units to the right of the icon, so a longer
		// number still starts at the same gap.
		mRtranCoin.anchoredPosition = mImgCoin.rectTransform.anchoredPosition +
			new Vector2((temp_width*0.5f+20f+30f), 0);
	}

	/// <summary>
	/// Asks the Android side, through AndroidDataCtl.DoAndroidFunc "OpenApp", to open an activity
	/// of another app.
	/// </summary>
	public void ClkCoin()
	{
		Debug.LogError("ClkCoin()");
		SoundManager.instance.PlayShort("进去");
		AndroidDataCtl.DoAndroidFunc("OpenApp",new object[]{
			"com.example.parentmanager","com.example.launcher.CoinMainActivity"});
	}

	private Button mBtnLanguage;

	/// <summary>
	/// Makes the marker belong to this station's class and saves it together with the current tab.
	/// </summary>
	public void FlushPos(OnePackStation station)
	{
		int temp_index = mStations.IndexOf(station);
		mCurClass = GlobalParam.current_class;
		// The marker sits 40 units above the station button's height. Example: a station at (48,
		// -349) with a 100-unit-high button gives (48, -209).
		mCurPos = station.mRtran.anchoredPosition + new Vector2(0,station.mBtn.image.rectTransform.sizeDelta.y+40);
		// The string is saved as "class|x|y", the format Awake splits on '|'.
		string temp = mCurClass +"|"+ mCurPos.x+"|"+mCurPos.y;
		PlayerPrefs.SetString("mCurPos", temp);
		// Saving temp_current_class means the next launch opens on the class whose station was
		// last tapped.
		PlayerPrefs.SetInt(begin_class_key, temp_current_class);
		Debug.LogError(temp);
	}

	/// <summary>
	/// Toggles English/Chinese, swaps the flag sprite and saves the choice as 1 or 0 under
	/// "g_is_language_en".
	/// </summary>
	void OnClkLanguage()
	{
		SoundManager.instance.PlayShort("按钮2");
		if(ApkInfo.g_is_language_en)
		{
			ApkInfo.g_is_language_en = false;
			mBtnLanguage.image.sprite = ResManager.GetSprite("public", "cn_china", LoadResourcesEnum.Ab);
			PlayerPrefs.SetInt("g_is_language_en", 0);
		}
		else
		{
			ApkInfo.g_is_language_en = true;
			mBtnLanguage.image.sprite = ResManager.GetSprite("public", "en_usa", LoadResourcesEnum.Ab);
			PlayerPrefs.SetInt("g_is_language_en", 1);
		}
	}

	/// <summary>
	/// Tab handlers: each one records the class for FlushPos, restyles the three tabs and rebuilds
	/// the map through the pooled SetStation method.
	/// </summary>
	public void OnClkClass0()
	{
		temp_current_class = 0;
		SoundManager.instance.PlayShort("button_down");
		mBtnClass[0].image.sprite = ResManager.GetSprite("public", "a_tag_up0",LoadResourcesEnum.Ab);
		mBtnClass[1].image.sprite = ResManager.GetSprite("public", "a_tag_down1",LoadResourcesEnum.Ab);
		mBtnClass[2].image.sprite = ResManager.GetSprite("public", "a_tag_down2",LoadResourcesEnum.Ab);
		mBtnClass[0].image.color = Color.white;
		mBtnClass[1].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[2].image.color = new Color(0.7f,0.7f,0.7f,1f);
		SetStation0();
	}

	public void OnClkClass1()
	{
		temp_current_class = 1;
		SoundManager.instance.PlayShort("button_down");
		mBtnClass[0].image.sprite = ResManager.GetSprite("public", "a_tag_down0",LoadResourcesEnum.Ab);
		mBtnClass[1].image.sprite = ResManager.GetSprite("public", "a_tag_up1",LoadResourcesEnum.Ab);
		mBtnClass[2].image.sprite = ResManager.GetSprite("public", "a_tag_down2",LoadResourcesEnum.Ab);
		mBtnClass[0].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[1].image.color = Color.white;
		mBtnClass[2].image.color = new Color(0.7f,0.7f,0.7f,1f);
		SetStation1();
	}

	public void OnClkClass2()
	{
		temp_current_class = 2;
		SoundManager.instance.PlayShort("button_down");
		mBtnClass[0].image.sprite = ResManager.GetSprite("public", "a_tag_down0",LoadResourcesEnum.Ab);
		mBtnClass[1].image.sprite = ResManager.GetSprite("public", "a_tag_down1",LoadResourcesEnum.Ab);
		mBtnClass[2].image.sprite = ResManager.GetSprite("public", "a_tag_up2",LoadResourcesEnum.Ab);
		mBtnClass[0].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[1].image.color = new Color(0.7f,0.7f,0.7f,1f);
		mBtnClass[2].image.color = Color.white;
		SetStation2();
	}

	/// <summary>
	/// Logs Time.deltaTime for ten frames and then their average.
	/// </summary>
	IEnumerator TDebugTime()
	{
		float time = 0f;
		for (int i = 0; i < 10; ++i)
		{
			time += Time.deltaTime;
			Debug.LogError("deletime="+Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		Debug.LogError("pinjun="+time/10f);
	}

	/// <summary>
	/// Station rows for class 0. Row order sets each station's index, its GameObject name suffix
	/// and its slot in mStations. Every row has five '|'-separated fields and goes to
	/// OnePackStation.SetString as a whole, and six rows starting with "None" are named set,
	/// number, quantity, shape, space and time, in the same order as the six tag sound clips.
	/// </summary>
	public static List<string> mClass0 = new List<string>()
	{
		"None|set|-155|-261|a_set_path",
		"FindSameAndUnSame|幼儿园舞会|48|-349|find_same_and_un_same", 
		"VegetableSplit|蔬菜分一分|372|-454|sort_vegetables",
		"FavoriteFood|爱吃的食物|139|-582|favorite_food",
		"SortCandies|糖果分一分|-200|-536|sort_candies",
		"CollectMedal|集徽章|-346|-674|collect_medal",
		"GroomAnimal|打扮小动物|-1|-734|dress_animal",
		"OneAndMore|1和许多|390|-774|one_and_more",
		"VegetableRatio|蔬菜比多少|226|-977|vegetables_number",
		
		"PickFruit|摘果子|-112|-946|pick_fruit",
		"EqualAndUnEqual|相等与不相等|-52|-1155|equal_or_unequal",
		"None|number|318|-1181|a_number_path",
		"StudyOneTwo|认识1、2|187|-1369|cognition_1_2",
		"MadeTwo|2的形成|-156|-1337|formation_of_2",
		"Learn345|3、4、5的形成|-397|-1441|formation_345",
		"None|quantity|-15|-1497|a_quantity_path",
		"PickPeach|摘桃子|349|-1555|pick_peack",
		"AnimalCompare|小动物比一比|179|-1733|animal_comoarition",
		"LearnTallOrShort|认识高矮|-185|-1765|kognization_high_short",
		"PushWheel|推小轮|26|-1963|push_wheel",
		"WeightLifting|举重比赛|364|-2076|weightlifting",
		"KnowTheSize|认识大小|68|-2174|meet_big_and_little",
		"LikeTrain|我爱坐火车|-360|-2146|by_train",
		"None|shape|-162|-2272|a_shape_path",
		"KnowCircular|认识圆形|238|-2347|cognition_circle",
		"KnowTheTriangle|认识三角形|406|-2518|know_the_triangle",
		"KnowTheSquare|认识正方形|74|-2529|know_the_square",
		"KnowShape|认识平面图形|-234|-2579|cognition_plan_figure",
		"MagicStickers|魔法贴纸|-31.6|-2737.3|magic_stickers",
		"PaveBridge|铺小桥|318|-2843|pavaing_bridge",
		"None|space|63|-2933|a_space_path",
		"LearnUpDown|认识上下|-373|-2970|cognization_up_down",
		"AnimalDance|小动物跳舞|-81|-3147|animal_dance",
		"LearnFirstLast|认识前后|352|-3188|cognition_front_behind",
		"LearnMiddle|认识中间|218|-3351|cognition_middle",
		"KnowInOutSide|认识里外|-237|-3376|cognization_outer_inner",
		"None|time|47|-3514|a_time_path",
		"DayAndNight|白天黑夜|375|-3654|day_night",
   };



	/// <summary>
	/// Station rows for class 1, in the same five-field format and with the same six "None" rows in
	/// the same order.
	/// </summary>
	public static List<string> mClass1 = new List<string>()
	{
		"None|set|-282|-191|a_set_path",
		"FindSameThing|找相同|-13|-361|find_the_same_feature",
		"ThingSortOut|分拣货物|304|-440|sorting_cargo",
		"LovelyPig|可爱的小猪|172|-601|lovely_pig",
		"HappyFish|快乐的小鱼|-210|-569|happy_fish",
		"CountAndClassify|分类与统计|-422|-722|classify_and_statistics",
		
		"None|number|-46|-705|a_number_path",		
		"AnimalsHome|小动物的家|300|-767|animal_home",
		"NumberOfGoods|数物对应|303|-964|number_thing",
		"AnimalEatApple|小动物吃苹果|3|-924|animal_eat_apple",
		"TakeBoat|坐小船|-287|-1022|by_little_ship",
		
		"FruitParty|水果派对|-29|-1120|fruit_party",
		"CatchEggs|接鸡蛋|284|-1223|hand_egg",
		"PullingRadish|拔萝卜|185|-1404|pulling_the_radish",
		"Adventure|迷宫大冒险|-174|-1363|room_adventure",
		"RabbitGoHome|小兔子回家|-413|-1483|rabit_home",

		"LittleAnimalFriends|小动物的好朋友|-52|-1550|animal_good_friends",
		"NeighborNumber|相邻数|301|-1568|near_number",
		"AmazingAquarium|多彩水族馆|290|-1763|colorful_shuizu",
		"HappyFarm|欢乐农场|-25|-1739|happyfarm",
		"None|quantity|-230|-1840|a_quantity_path",

		"LineUpBall|皮球排排队|45|-1930|ball_line_up",
		"WatchLantern|看花灯|348|-2044|view_light",
		"ReorganizePen|整理小能手|124|-2204|good_collating",
		"ColorCater|七彩毛毛虫|-231|-2153|colorful_caterpillar",
		"RegularMaze|规律迷宫|-389|-2314|rule_labyrinth",

		"DuangBall|动物弹球|-50|-2357|animal_ball",
		"PicnicTogether|一起去野炊|306|-2369|together_cook",
		
		"None|shape|152|-2499|a_shape_path",
		"RectangularFeature|长方形的特征|-164|-2554|the_feature_of_rectangle",
		"KnowSemicircle|认识半圆形|-94|-2714|know_semicircle",
		"TrapezoidFeature|梯形的特征|180|-2797|trapezoid_feature",
		"Oval|椭圆形的特征|262|-3002|oval_feature",
		"CombineGraphics|组合图形|-86|-2978|combination_picture",
		
		"None|space|-436|-2951|a_space_path",
		"LearnUpMiddleDown|认识上中下|-275|-3159|top_mid_bottom",
		"LearnLeftMiddleRight|方向相同|63|-3166|left_middle_right",
		"SnowPainter|雪地里的小画家|414|-3225|painer_on_snow",
		"LineUpCar|排队来坐车|156|-3368|line_up_car",

		"None|time|-239|-3316|a_time_path",
		"WhoFlyFast|看谁飞得快|-84|-3505|who_flyinf_fastest",
		"ShootFilm|拍电影|221|-3604|film",
		
   };

	
	/// <summary>
	/// Station rows for class 2, in the same format; because the pool is shared, this longest list
	/// leaves extra stations that are hidden whenever a shorter class is shown.
	/// </summary>
	public static List<string> mClass2 = new List<string>()
	{
		"None|set|-155|-254|a_set_path",
		"MonkeySortOut|猴子分一分|68|-345|sort_the_monkey",
		"AnimalClassification|动物回家|369|-528|animal_go_home",
		"AnimalStatistics1|动物比多少|45|-598|animal_number1",
		"AnimalStatistics2|动物统计表|-322|-525|animal_number2",
		
		"None|number|-166|-703|a_number_path",		
		"MonsterTravel|小怪兽去旅行|222|-761|little_monster_travel",
		"NumberCompare|数的比较|322|-961|copmare_the_number",
		"GoodFriendCar|我们都是好朋友|-46|-946|good_friends",
		"CatchTheSheep|抓小羊|-167|-1107|catch_sheep",
		
		"SingleAndDualNumber|奇数和偶数|180|-1183|sea_bottom_adventure",
		"TvRoom|电视直播间|289|-1403|tv_living_room",
		"LineUpCtrl|排队来做操|-86|-1374|line_exercises",
		"FunnyGroup|趣味分组|-436|-1406|interest_group",
		"CatchFish|分小鱼|-193|-1548|sort_fish",

		"AnimalEquation1|看图列加法算式|159|-1557|make_equation1",
		"AnimalEquation2|看图列减法算式|449|-1660|make_equation2",
		"AddNumbers|添数字|147|-1739|add_number",
		"MadeNine|数字花朵|-229|-1763|number_flower",
		"CanyonAdventure|峡谷大冒险|5|-1934|canyon_adventure",

		"HappySuperMarket|欢乐超市|341|-2031|happy_supermarket",
		"MonsterBattle|打败小怪兽|170|-2206|defeat_little_monster",
		"SeaAdventrue|海上奇遇记|-177|-2144|adventure_at_the_sea",
		"ManyEquation1|一图多解（一）|-430|-2278|one_picture_nore_answer1",
		"ManyEquation2|一图多解（二）|-92|-2355|one_picture_nore_answer2",
		
		"Shopping|买东西|256|-2367|go_shopping",
		"VendingMachine|自动售卖机|322|-2561|vending_machine",
		"KnowOneAndTen1|认识个位和十位（一）|-2|-2525|cognition_unit_decade1",
		"KnowOneAndTen2|认识个位和十位（二）|-261|-2639|cognition_unit_decade2",
		"AnimalNumberLogic|数字动物|34|-2745|number_animal",

		"Within20Addition1|凑十法（一）|370|-2843|addition_of_201",
		"Within20Addition2|凑十法（二）|186|-2984|addition_of_202",
		"AddAndSub|添上和去掉|-147|-2957|add_or_remove",
		"NumberBalance|数字天平|-435|-3022|number_balance",

		"None|quantity|-108|-3103|a_quantity_path",		
		"RegularOrder|小动物和花|236|-3177|animal_and_flower",
		"MagicDoor|魔法大门|372|-3357|magic_gate",
		"AnimalSort1|三个小怪兽（一）|29|-3351|three_little_monster1",
		"AnimalSort2|三个小怪兽（二）|-259|-3425|three_little_monster2",

		"BirthdayCake|生日蛋糕|35|-3546|birthday_cake",
		"AntHome|小蚂蚁的家|355|-3647|ant_home",
		"BuildUpWood|叠木板|163|-3770|overlay_board",
		"JuiceAndCup|饮料与杯子|-211|-3735|drink_and_cup",
		"OccupyingSquares|占方格|-346|-3925|place_squre_block",

		"EasyLenthMens|简单长度测量|-24|-3953|easy_lenth_mens",
		"GageHome|测量我的家|315|-3947|measure_my_home",
		"TortoiseBlance|大乌龟和小乌龟|360|-4168|torrosies",
		"AnimalSeesaw|动物跷跷板|1|-4141|animal_teeterboard",

		"None|shape|-222|-4243|a_shape_path",
		"Quadrangle|四边形|117|-4355|quardrangle",
		"GroupCheck|看谁拼得多|393|-4550|who_puzzle_much",
		"MonkeyEyeOffChooseShape|火眼金睛|27|-4575|huoyanjinjin",
		
		"TrianglesPuzzle|三角形拼拼乐|-362|-4542|puzzle_triangle",
		"DividingACake|分蛋糕|-204|-4752|divide_cake",
		"KnowCube|我是正方体|174|-4751|i_am_squre",
		"CuboidIsMe|我是长方体|387|-4928|i_am_quadrate",
		"CylinderAndSphere|圆柱体与球体|39|-4913|cylinder_ball",

		"WoodShadow|积木的影子|-265|-5008|building_shadow",
		"FormRelationship|形体关系|-6|-5159|shape_relationshap",
		
		"None|space|346|-5192|a_space_path",
		"AnimalParty1|五彩气球|193|-5434|animal_party1",
		"AnimalParty2|动物聚会|-196|-5349|animal_party2",
		"FindHome|猜猜我住哪|-343|-5528|guess_where_i_live",
		"FindTheHouseNumber|找门牌号|16|-5541|finding_doorplate",
		"FindPosition|找座位|364|-5579|finding_seat",
		"LittlePostman|我是小邮差|232|-5738|postal_letter_sheet",
		"LookVase|看花瓶|-136|-5736|see_the_vase",
		
		"None|time|23|-5897|a_time_path",
		"LearnTime|我会看钟表|351|-6037|cognition_clock",
		"KnowCalendar1|认识月历|124|-6187|learn_calender1",
		"KnowCalendar2|认识年历|-237|-6131|learn_calender2",
		"MonkeyLearnTime|爱玩的小猴子|-379|-6289|play_monkey",
		

   };
}
