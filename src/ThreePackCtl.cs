/*
 * Shows a course screen that lists mini-game tiles, filtered by the selected ability tab and age
 * level. Start sizes the background, builds the top-row buttons in InitUI, then fills the tile
 * list through FlushItem for curAge. FlushItem infers the ability from whichever left-tab button
 * is visible, filters StudentInfo's game data by ability and class, sorts the matches, and reuses
 * pooled ThreePackItem tiles, hiding the extras. ClkLeftBtn and ClkAge change the tab highlight or
 * curAge and then call FlushItem again. The course panel opens and closes through CourseSelect,
 * which also runs whenever the component is enabled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ThreePackCtl : SceneBase
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance; other scripts can reach
	/// the screen through it.
	/// </summary>
	public static ThreePackCtl instance = null;
    /// <summary>
    /// Pool of tile instances cloned from the prefab. It only grows; FlushItem deactivates surplus
    /// tiles instead of destroying them.
    /// </summary>
    List<ThreePackItem> mItems = new List<ThreePackItem>();
    /// <summary>
    /// Running total that FlushItem adds each result count to and never resets, so it grows with
    /// every refresh and is only logged.
    /// </summary>
    int num_game;
    List<SceneEnum> mMaskGame = new List<SceneEnum>() {
		SceneEnum.FavoriteFood,
		SceneEnum.AnimalStatistics1,
		SceneEnum.DividingACake,
		SceneEnum.CollectMedal,
		SceneEnum.AnimalStatistics2,
		SceneEnum.WoodShadow,
		SceneEnum.VegetableRatio,
		SceneEnum.NumberCompare,
		SceneEnum.AnimalParty2,
		SceneEnum.EqualAndUnEqual,
		SceneEnum.CatchTheSheep,
		SceneEnum.FindHome,
		SceneEnum.PickPeach,
		SceneEnum.SingleAndDualNumber,
		SceneEnum.LittlePostman,
		SceneEnum.LearnTallOrShort,
		SceneEnum.TvRoom,
		SceneEnum.Fishing,
		SceneEnum.WeightLifting,
		SceneEnum.AddNumbers,
		SceneEnum.LookVase,
		SceneEnum.LikeTrain,
		SceneEnum.FunnyGroup,
		SceneEnum.LearnTime,
		SceneEnum.MagicStickers,
		SceneEnum.CatchFish,
		SceneEnum.PaveBridge,
		SceneEnum.CanyonAdventure,
		SceneEnum.AnimalDance,
		SceneEnum.HappySuperMarket,
		SceneEnum.ThingSortOut,
		SceneEnum.ManyEquation1,
		SceneEnum.HappyFish,
		SceneEnum.ManyEquation2,
		SceneEnum.NumberOfGoods,
		SceneEnum.KnowOneAndTen1,
		SceneEnum.AnimalEatApple,
		SceneEnum.KnowOneAndTen2,
		SceneEnum.FruitParty,
		SceneEnum.Within20Addition1,
		SceneEnum.CatchEggs,
		SceneEnum.Within20Addition2,
		SceneEnum.PullingRadish,
		SceneEnum.AddAndSub,
		SceneEnum.RabbitGoHome,
		SceneEnum.NumberBalance,
		SceneEnum.NeighborNumber,
		SceneEnum.AnimalSort1,
		SceneEnum.AmazingAquarium,
		SceneEnum.AnimalSort2,
		SceneEnum.ReorganizePen,
		SceneEnum.BirthdayCake,
		SceneEnum.ColorCater,
		SceneEnum.JuiceAndCup,
		SceneEnum.GroomAnimal,
		SceneEnum.OccupyingSquares,
		SceneEnum.Oval,
		SceneEnum.TortoiseBlance,
		SceneEnum.CombineGraphics,
		SceneEnum.AnimalSeesaw,
		SceneEnum.SnowPainter,
		SceneEnum.MonkeyEyeOffChooseShape,
		SceneEnum.LineUpCar,
		SceneEnum.TrianglesPuzzle,
	};
    /// <summary>
    /// Level index chosen by ClkAge (0, 1 or 2, default 0). FlushItem receives it and copies it
    /// into GlobalParam.current_class.
    /// </summary>
    public int curAge;

    void Awake()
    {
        instance = this;
        // Stretches this screen's rect to the global width and height so the layout maths below,
        // which works from half sizes, matches the screen.
        GetComponent<RectTransform>().sizeDelta = new Vector2 (Common.gWidth, Common.gHeight);
    }


    #region InitUI
    void Start()
    {
        RawImage img = transform.Find("bg").transform.GetComponent<RawImage>();
        img.GetComponent<RectTransform>().sizeDelta = new Vector2 (Common.gWidth, Common.gHeight);
        // Buttons are built before the first tile fill, which uses curAge as set at this point (0
        // unless assigned earlier).
        InitUI();
		FlushItem (curAge);
    }
    protected override void OnEnable()
    {
		// CourseSelect toggles the panel. If it was closed, the call opens it and refreshes the
		// level highlights, and the check below closes it again. If it was open, the call closes
		// it. Either way the panel ends closed with the hand reset.
		CourseSelect ();
        GameObject panel = transform.Find("coursepanel").gameObject;
        Transform hand = transform.Find("coursebtn/hand").transform;
        if (panel.activeInHierarchy)
        {
            hand.localRotation = new Quaternion(0, 0, 0, 0);
            panel.SetActive(false);
        }
    }
    public void InitUI()
    {
        // Horizontal step between the top-row buttons; both branches give 125. With gWidth 1280,
        // the x positions are 640-80-375=185 for buy, 310 for settings, 435 for medal and 560 for
        // about.
        int glox = 0;
        if (Common.gIsMinProcess)
        {
            glox = 125;
        }
        else
        {
            glox = 125;
        }
        // Each top button has a top-centre pivot and y = gHeight*0.5, so it hangs down from that
        // line, and is scaled to 0.8 afterwards.
        Button btnBuy = UguiMaker.newButton("btnBuy", transform, "online_sprite", "home_icon_cart_nor", LoadResourcesEnum.Ab);
        btnBuy.image.rectTransform.pivot = new Vector2(0.5f, 1f);
        btnBuy.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80f - glox - glox - glox, Common.gHeight * 0.5f);
        btnBuy.image.rectTransform.sizeDelta = new Vector2(100, 87);

        SpriteFrame cart = btnBuy.gameObject.AddComponent<SpriteFrame>();
        cart.SetData("online_sprite", "cart_animation_", 0, 24, 3);
        btnBuy.transform.localScale =Vector3.one*0.8f;
        Text txtBuy = UguiMaker.newText("shopTxt", btnBuy.transform);
        txtBuy.transform.localScale = Vector3.one;
        txtBuy.text = "购买";
        txtBuy.alignment = TextAnchor.MiddleCenter;
        txtBuy.fontSize = 26;
        txtBuy.fontStyle = FontStyle.Normal;
        txtBuy.color = Color.white;
        txtBuy.font = Global.instance.mFontUI_Big;
        txtBuy.rectTransform.sizeDelta = new Vector2(80, 80);
        txtBuy.rectTransform.anchoredPosition = new Vector2(0, -63);
        txtBuy.raycastTarget = false;
        // Purchase only reacts when the network is available. After a 0.2 s delay it acts only
        // when the parent lock is on: a missing student name opens the info form, otherwise the
        // lock popup opens. With the lock off, the delayed call does nothing.
        btnBuy.onClick.AddListener(delegate ()
        {
            if (TipServer.NetAvailable())
            {
                Debug.LogError("购物");
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, delegate ()
                {
                    if (Global.instance.mParentLock)
                    {
                        if (string.IsNullOrEmpty(StudentInfo.Get().name))
                        {
                            Debug.Log("判断名字是否设置过");
                            PopUIManager.Open(PopEnum.ModifyInfo);
                        } else {
                            LockChildCtl ctl = PopUIManager.Open (PopEnum.LockChild) as LockChildCtl;
                            // Shop is opened before this scene is destroyed, so the Shop scene is
                            // in place before Threepack goes away.
                            ctl.mCallback = delegate() {
                                SceneManager.Get ().OpenScene (SceneBaseEnum.Shop);
                                SceneManager.Get ().DestroyScene (SceneBaseEnum.Threepack);
                            };
                        }

                    }
                });
            }
        });
        Button btn_edu = UguiMaker.newButton ("btnSetting", transform, "online_sprite", "home_icon_set_nor", LoadResourcesEnum.Ab);
		btn_edu.transition = Selectable.Transition.SpriteSwap;
		btn_edu.image.rectTransform.pivot = new Vector2 (0.5f, 1f);
		btn_edu.image.rectTransform.anchoredPosition = new Vector2 (Common.gWidth * 0.5f - 80f - glox - glox, Common.gHeight * 0.5f);

		SpriteState sss = new SpriteState ();
		sss.pressedSprite = ResManager.GetSprite ("online_sprite", "home_icon_set_press", LoadResourcesEnum.Ab);
		sss.highlightedSprite = ResManager.GetSprite ("online_sprite", "home_icon_set_nor", LoadResourcesEnum.Ab);
		sss.disabledSprite = ResManager.GetSprite ("online_sprite", "home_icon_set_nor", LoadResourcesEnum.Ab);
		btn_edu.spriteState = sss;
        btn_edu.transform.localScale =Vector3.one*0.8f;
        Text txt = UguiMaker.newText("homeTxt", btn_edu.transform);
		txt.transform.localScale = Vector3.one;
		txt.text = "家长";
        txt.font = Global.instance.mFontUI_Big;

		txt.alignment = TextAnchor.MiddleCenter;
		txt.fontSize = 26;
		txt.fontStyle = FontStyle.Normal;
		txt.color = Color.white;
		txt.rectTransform.sizeDelta = new Vector2 (80, 80);
		txt.rectTransform.anchoredPosition = new Vector2 (0, -55);
		txt.raycastTarget = false;
		// Same network check and 0.2 s delay as purchase. With the parent lock on, StudyInfo opens
		// only through the lock popup's callback; without it, it opens directly.
		btn_edu.onClick.AddListener (delegate() {
			if (TipServer.NetAvailable ()) {
				Debug.LogError ("个人信息");
				SoundManager.instance.PlayShort ("button_down");
				RuntimeInvoke.InvokePlay (0.2f, delegate() {
                    if (Global.Get().mParentLock)
                    {
                        LockChildCtl ctl = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
                        ctl.mCallback = delegate ()
                        {
                            SceneManager.Get().OpenScene(SceneBaseEnum.StudyInfo);
                        };
                    }
                    else
                    {
						SceneManager.Get ().OpenScene (SceneBaseEnum.StudyInfo);
                    }

                    });
			}
		});

        Button btnMedal = UguiMaker.newButton("btnMedal", transform, "online_sprite", "11_30_home_icon_medal_nor", LoadResourcesEnum.Ab);
        btnMedal.transition = Selectable.Transition.SpriteSwap;
        btnMedal.image.rectTransform.pivot = new Vector2(0.5f, 1f);
        btnMedal.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80f - glox, Common.gHeight * 0.5f);

        SpriteState sstate = new SpriteState();
        sstate.pressedSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_press", LoadResourcesEnum.Ab);
        sstate.highlightedSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_nor", LoadResourcesEnum.Ab);
        sstate.disabledSprite = ResManager.GetSprite("online_sprite", "11_30_home_icon_medal_nor", LoadResourcesEnum.Ab);
        btnMedal.spriteState = sstate;
        btnMedal.transform.localScale =Vector3.one*0.8f;
        Text txtMedal = UguiMaker.newText("MedalTxt", btnMedal.transform);
        txtMedal.transform.localScale = Vector3.one;
        txtMedal.text = "勋章";
        txtMedal.alignment = TextAnchor.MiddleCenter;
        txtMedal.font = Global.instance.mFontUI_Big;
        txtMedal.fontSize = 26;
        txtMedal.fontStyle = FontStyle.Normal;
        txtMedal.color = Color.white;
        txtMedal.rectTransform.sizeDelta = new Vector2(120, 80);
        txtMedal.rectTransform.anchoredPosition = new Vector2(0, -55);
        txtMedal.raycastTarget = false;
        // The medal wall has no parent-lock step; it needs only the network check and the delay.
        btnMedal.onClick.AddListener(delegate ()
        {
            if (TipServer.NetAvailable())
            {
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, delegate ()
                {
                    SceneManager.Get().OpenScene(SceneBaseEnum.Medalwall);
                });
            }
        });

        Button btnMySelf = UguiMaker.newButton("btnMySelf", transform, "online_sprite", "home_icon_myself_nor", LoadResourcesEnum.Ab);
        btnMySelf.transition = Selectable.Transition.SpriteSwap;
        btnMySelf.image.rectTransform.pivot = new Vector2(0.5f, 1f);
        btnMySelf.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 80f, Common.gHeight * 0.5f);


        SpriteState spriteMySelf = new SpriteState();
        spriteMySelf.pressedSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_press", LoadResourcesEnum.Ab);
        spriteMySelf.highlightedSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_nor", LoadResourcesEnum.Ab);
        spriteMySelf.disabledSprite = ResManager.GetSprite("online_sprite", "home_icon_myself_nor", LoadResourcesEnum.Ab);
        btnMySelf.spriteState = spriteMySelf;
        btnMySelf.transform.localScale =Vector3.one*0.8f;
        Text txtAboutme = UguiMaker.newText("aboutmeTxt", btnMySelf.transform);
        txtAboutme.transform.localScale = Vector3.one;
        txtAboutme.text = "关于我们";
        txtAboutme.alignment = TextAnchor.MiddleCenter;
        txtAboutme.font = Global.instance.mFontUI_Big;
        txtAboutme.fontSize = 26;
        txtAboutme.fontStyle = FontStyle.Normal;
        txtAboutme.color = Color.white;
        txtAboutme.rectTransform.sizeDelta = new Vector2(120, 80);
        txtAboutme.rectTransform.anchoredPosition = new Vector2(0, -55);
        txtAboutme.raycastTarget = false;
        // The about popup opens after the usual network check and delay, with no lock step.
        btnMySelf.onClick.AddListener(delegate ()
        {
            if (TipServer.NetAvailable())
            {
                Debug.LogError("我的");
                SoundManager.instance.PlayShort("button_down");
                RuntimeInvoke.InvokePlay(0.2f, delegate ()
                {
                    PopAboutCtl ctl = PopUIManager.Open(PopEnum.About) as PopAboutCtl;

                });

            }
        });

        // The title is hidden but still repositioned. Its x is measured from the left edge:
        // -gWidth*0.5 + 180 + 3*125 + 200.
        Button btnTitle = transform.Find("title").transform.GetComponent<Button>();
		btnTitle.gameObject.SetActive (false);

        btnTitle.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
        btnTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(Common.gWidth * -0.5f + 180f + glox + glox + glox + 200, 0);

        Button backBtn = transform.Find("backbtn").GetComponent<Button>();
        // The back button switches the game type rather than closing this screen directly.
        backBtn.onClick.AddListener(ClkGameType);

        Button courseBtn = transform.Find("coursebtn").GetComponent<Button>();
        courseBtn.onClick.AddListener(ClkCourseSelect);

        // The course panel starts hidden, so the first CourseSelect call opens it.
        GameObject panel = transform.Find("coursepanel").gameObject;
        panel.SetActive(false);
    }
    /// <summary>
    /// Hides the download marker on the visible tile whose scene matches. Inactive pooled tiles are
    /// skipped, and every visible match is updated.
    /// </summary>
    public void RefulshDownLoad(SceneEnum sceneEnum)
    {
        Transform parts = transform.Find("form_bg/items/Viewport/Content").transform;
        ThreePackItem[] item = parts.GetComponentsInChildren<ThreePackItem>();
        for (int i = 0; i < item.Length; i++)
        {
            if (!item[i].gameObject.activeInHierarchy) continue;

            if (sceneEnum == item[i].mScene)
            {
                GameObject btn_Lock = item[i].transform.Find("ui_download").gameObject;
                btn_Lock.SetActive(false);
            }
        }
    }

    #endregion
    #region 神部件

    public void FlushItem(int age)
    {
		// CourseSelect reads this global to decide which level button to highlight.
		GlobalParam.current_class = age;
        #region 计算ablity类型
        // Falls back to "set" when no tab button has alpha above 0.5. If several do, the last one
        // in hierarchy order wins. ClkLeftBtn keeps exactly one opaque.
        string ablity = "set";
        Button[] itemBtn = transform.Find("form_bg/left").GetComponentsInChildren<Button>();
        for (int i = 0; i < itemBtn.Length; i++)
        {
            if (itemBtn[i].image.color.a > 0.5f)
            {
                ablity = itemBtn[i].gameObject.name;
            }
        }
        #endregion
        #region 计算符合类型的游戏
        Debug.Log("age: +++++++++++++++++" + age);
        List<SceneEnum> mList = new List<SceneEnum>();
        // A game is kept only if it is not excluded by name, is not a training game, matches the
        // ability and matches the class index.
        foreach (var item in StudentInfo.Get().mDataGame)
        {
            string itemName = item.Key.ToString();
            if (itemName.Equals("OnePack") || itemName.Equals("None") || itemName.Equals("Training")||itemName.Equals("Training")) continue;

            if (GlobalParam.training_game.Contains(item.Key))
            {
                continue;
            }

            if (!item.Value.mAblity.Equals(ablity))
            {
                continue;
            }
            if (item.Value.mClass != age)
            {
                continue;
            }
            mList.Add(item.Key);
        }
        // Sorting by the enum's underlying value makes the tile order independent of dictionary
        // enumeration order.
        mList.Sort(delegate (SceneEnum a, SceneEnum b)
        {
            if (a < b)
            {
                return -1;
            }
            else if (a == b)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        });
        #endregion

        #region 填充GameTile
        // The template tile lives under Content; clones are parented next to it and reset to unit
        // scale and zero position.
        GameObject cell = transform.Find("form_bg/items/Viewport/Content/prefab").gameObject;
        for (int i = 0; i < mList.Count; i++)
        {
            ThreePackItem item = null;
            // Existing pooled tiles are reused in order; a new clone is made only when results
            // outnumber the pool.
            if (i < mItems.Count)
            {
                item = mItems[i];
            }
            else
            {
                item = GameObject.Instantiate(cell).GetComponent<ThreePackItem>();
                item.transform.SetParent(cell.transform.parent);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                mItems.Add(item);
            }
            // Reactivation matters because an earlier refresh with fewer results may have hidden
            // this tile.
            item.gameObject.SetActive(true);
            item.Flush(mList[i]);

        }
        // Hides the surplus tiles. Example: with 5 pooled and 3 results, tiles 3 and 4 are
        // deactivated and kept for later.
        for (int i = mList.Count; i < mItems.Count; i++)
        {
            mItems[i].gameObject.SetActive(false);
        }
        #endregion
        Debug.LogError("ablity=" + ablity + " age=" + age + ", 游戏个数=" + mList.Count);
        num_game = num_game + mList.Count;
        Debug.LogError("游戏个="+num_game);
    }
    void ClkCourseSelect()
    {
        // The click sound plays here only, not when OnEnable calls CourseSelect.
        SoundManager.instance.PlayShort("button_down");
        CourseSelect();
    }
    /// <summary>
    /// Toggles the level panel and flips the hand indicator. When opening, it restyles the level
    /// buttons to show the current class.
    /// </summary>
    void CourseSelect()
    {
        GameObject panel = transform.Find("coursepanel").gameObject;
        Transform hand = transform.Find("coursebtn/hand").transform;
        if (panel.activeInHierarchy)
        {
            hand.localRotation = new Quaternion(0, 0, 0, 0);
            panel.SetActive(false);
        }
        else
        {
            hand.localRotation = new Quaternion(0, 0, 180, 0);
            panel.SetActive(true);
            Button[] btnItems = panel.transform.GetComponentsInChildren<Button>();
            // Button index i stands for class index i, so the panel's buttons must be ordered like
            // ClkAge's mapping (0, 1, 2). The current one gets an opaque background and white
            // text; the others get a transparent background and blue text.
            for (int i = 0; i < btnItems.Length; i++)
            {
				if (GlobalParam.current_class != i)
                {
                    // A zero duration makes the fade apply immediately, so the highlight shows as
                    // soon as the panel opens.
                    btnItems[i].GetComponent<Image>().CrossFadeAlpha(0.0f, 0f, false);
                    btnItems[i].GetComponentInChildren<Text>().color = new Color((float)36 / 255, (float)108 / 255, (float)159 / 255, 1);
                }
                else
                {
                    btnItems[i].GetComponent<Image>().CrossFadeAlpha(1.0f, 0, false);
                    btnItems[i].GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                }
            }
        }
    }
    /// <summary>
    /// Plays the "进去" sound and then the tag sound for the ability name. It then makes the matching
    /// left tab opaque and the others transparent before refreshing.
    /// </summary>
    public void ClkLeftBtn(string ablity)
    {
        #region 声音
        string sound = string.Empty;
        switch (ablity)
        {
		case "set"://集合
			sound = "tag集合";
			break;
		case "number"://数
			sound = "tag数";
			break;
		case "quantity"://量
			sound = "tag量";
			break;
		case "shape"://形
			sound = "tag形";
			break;
		case "space"://空
			sound = "tag空";
			break;
		case "time"://时间
			sound = "tag时间";
			break;
	}
        SoundManager.instance.PlayShort("进去");
        SoundManager.instance.PlayShort(sound);
        #endregion
        Button[] itemBtn = transform.Find("form_bg/left").GetComponentsInChildren<Button>();
        for (int i = 0; i < itemBtn.Length; i++)
        {
            if (itemBtn[i].gameObject.name.Equals(ablity))
            {
                // This alpha is the state FlushItem reads to find the active ability, so the
                // highlight must be set before FlushItem is called.
                itemBtn[i].image.color = Color.white;
            }
            else
            {
                itemBtn[i].image.color = new Color(1, 1, 1, 0);
            }
        }
        FlushItem(curAge);

    }
    /// <summary>
    /// Maps the age-range string to a level index and label: "3-4" gives 0, "4-5" gives 1, "5-6"
    /// gives 2. An unrecognised string leaves curAge unchanged.
    /// </summary>
    public void ClkAge(string age)
    {
        SoundManager.instance.PlayShort("button_down");
        // Closes the panel directly rather than through CourseSelect, so the hand rotation is
        // reset by hand further down.
        transform.Find("coursepanel").gameObject.SetActive(false);
        string msg = string.Empty;
        switch (age)
        {
            case "3-4":
                msg = "L0启蒙课程";
				curAge = 0;

                break;
            case "4-5":
                msg = "L1基础课程";
				curAge = 1;
                break;
            case "5-6":
                msg = "L2进阶课程";
				curAge = 2;
                break;
        }
        transform.Find("coursebtn/name").GetComponent<Text>().text = msg;
        transform.Find("coursebtn/hand").transform.localRotation = new Quaternion(0, 0, 0, 0);
       FlushItem(curAge);
    }
    /// <summary>
    /// Stores game type 1, then opens the scene matching the type PrefsPort reports: 2 opens
    /// Threepack, 1 opens Twopack, and any other value opens nothing.
    /// </summary>
    public void ClkGameType()
    {
        SoundManager.instance.PlayShort("inputnumclick");
        PrefsPort.SetGameType(1);
        switch (PrefsPort.GetGameType())
        {
            case 2:
                SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
                break;
            case 1:
                SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
                break;
            default:
                break;
        }
    }
    #endregion
}
