/*
 * Runs the shop scene. It fetches the course packages and their age-stage price tiers from the
 * server, builds one list card per package, and swaps between the package list panel and a
 * single-package detail panel. ShowGoodsPlane loads the package details, turns the price entries
 * whose AgeStage equals the package Id into tier tables, and builds the amount toggles.
 * OnSelectBuyType reads those tier tables to price the chosen amount, so it must run after
 * ShowGoodsPlane has filled them. Coroutines download the detail images one after another and
 * resize the scroll content to fit them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopCtl : SceneBase
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened shop controller.
    /// </summary>
    public static ShopCtl instance;

    public Button mBtnBack;
    public RectTransform mBtnType0;
    public RectTransform mBtnType1;
    public RawImage mBg;
    public GameObject mShopRoot;
    public GameObject mGoodsRoot;


    /// <summary>
    /// Detail record fetched in ShowGoodsPlane; the price title, the payment buttons and both image
    /// coroutines read it.
    /// </summary>
    public toc_data_shopgoods mGoodsInfo;
    public toc_data_shoplist mGoodsData;
    /// <summary>
    /// Cards are created only on the first Flush; later flushes reuse them by matching package Id.
    /// </summary>
    List<ShopItem> mItems = new List<ShopItem>();

    public int curAllCourseNum;

    //购买课程数量
    int curBuyNum = 0;
    /// <summary>
    /// Total shown in the title and passed to the payment popup for packages other than Id 4;
    /// recomputed on every toggle selection.
    /// </summary>
    int curAllPrice = 0;
    int curUnitPrice = 0;
    /// <summary>
    /// Price of the AgeStage 0 entry; ShowGoodsPlane puts it in priceList in place of the cheapest
    /// per-course price.
    /// </summary>
    int specialPrice;
    /// <summary>
    /// Overwritten with goods.CanBugNumber in each ShowGoodsPlane; it sets how many amount toggles
    /// appear, the count for the "全部" toggle, and, at 0, hides all purchase controls.
    /// </summary>
    public int curMaxBuyNum = 26;
    /// <summary>
    /// Added to the purchase count when looking up the top-tier package price.
    /// </summary>
    int curFreeNum;
    /// <summary>
    /// Course counts of the current tiers in ascending order; OnSelectBuyType indexes up to [3], so
    /// at least four tiers are expected.
    /// </summary>
    List<int> devCourseNum = new List<int>();
    Toggle[] toggles;

	/// <summary>
	/// Maps the per-course price of tier i (i ≥ 1) to the package price of tier i-1, which serves
	/// as a minimum total for that unit price.
	/// </summary>
	Dictionary<int, int> unitPriceDir = new Dictionary<int, int>();
	/// <summary>
	/// Holds one entry at most: the top tier's course count mapped to its package price.
	/// </summary>
	Dictionary<int, int> maxAllPriceDir = new Dictionary<int, int>();

	/// <summary>
	/// Per-course tier prices, reordered by ShowGoodsPlane so that index 0 is the smallest tier's
	/// price.
	/// </summary>
	List<int> priceList = new List<int>();
    List<toc_data_pricelist> curPriceList = new List<toc_data_pricelist>();
    List<toc_data_pricelist> allPriceLsit = new List<toc_data_pricelist>();

    /// <summary>
    /// Remembered so that a later Flush can reopen the same package detail.
    /// </summary>
    int currentGoodsID = 0;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Stretches the scene root and its background to the screen size held in Common.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        gameObject.transform.Find("bg").GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

        if (Common.gIsMinProcess)
        {
            gameObject.transform.Find("ShopRoot").transform.localScale = Vector3.one * 0.95f;
        }

        // The parameterless GetComponentsInChildren skips inactive children, so only toggles
        // active at Start are captured; ShowGoodsPlane later hides and shows them through this
        // array.
        toggles = mGoodsRoot.transform.Find("Viewport/Content/head/layoutcourse").GetComponentsInChildren<Toggle>();

        Flush();
    }

    /// <summary>
    /// The first call builds the list cards. Later calls refresh the existing cards and then fetch
    /// again to reopen the detail panel for currentGoodsID.
    /// </summary>
    public void Flush()
    {
        Global.Get().ShowLoading();
        ServerManager.Instance.GetAsync(ServerUrl.CourseList,
            tos_default.New().AddUserId(),
            (json) =>
            {
                Global.Get().HideLoading();

                toc_default<toc_data_shoppricelist> d = JsonManager.Json2Object<toc_default<toc_data_shoppricelist>>(json);

                //年龄段定价
                toc_data_shoppricelist priceData = d.Data;
                List<toc_data_pricelist> priceList = priceData.stageOfThePriceList;
                // Kept so that ShowGoodsPlane can filter tiers by AgeStage without a new request.
                allPriceLsit = priceList;

                List<toc_data_shoplist> curriculumPackages = priceData.curriculumPackageDtoList;
				
				//模块专题最前面
				curriculumPackages.Sort((x, y) =>
                {
                    // Sorts descending by ProductTypes, so type 1 packages come first; List.Sort
                    // is not stable, so packages of equal type may not keep server order.
                    if (x.ProductTypes > y.ProductTypes)
                    {
                        return -1;
                    }
                    if (x.ProductTypes == y.ProductTypes)
                    {
                        return 0;
                    }
                    return 1;
                });

                //根据年龄段将价格分段
                List<toc_data_pricelist> priceList1 = new List<toc_data_pricelist>();
                List<toc_data_pricelist> priceList2 = new List<toc_data_pricelist>();
                List<toc_data_pricelist> priceList3 = new List<toc_data_pricelist>();
                List<toc_data_pricelist> priceList4 = new List<toc_data_pricelist>();

                // Splits tiers into stages 1 to 4; entries of any other stage, such as 0, are left
                // out of the list-card price ranges.
                foreach (var temPrice in priceList)
                {
                    if (temPrice.AgeStage == 1)
                    {
                        priceList1.Add(temPrice);
                    }
                    if (temPrice.AgeStage == 2)
                    {
                        priceList2.Add(temPrice);
                    }
                    if (temPrice.AgeStage == 3)
                    {
                        priceList3.Add(temPrice);
                    }
                    if (temPrice.AgeStage == 4)
                    {
                        priceList4.Add(temPrice);
                    }
                }
				// Ascending by course count, so the first entry is the smallest package and the
				// last the largest.
				priceList1.Sort((a, b) => {return a.Number - b.Number;});
                priceList2.Sort((a, b) => { return a.Number - b.Number; });
                priceList3.Sort((a, b) => { return a.Number - b.Number; });
                priceList4.Sort((a, b) => { return a.Number - b.Number; });

                // One range string per stage, from the smallest to the largest package price
                // (stage 4 shows only its first price); each bucket needs an entry or the index
                // throws. "F" gives two decimals, so 30 becomes 30.00.
                List<string> curTypes = new List<string>()
                {
                   "￥" + priceList1[0].Price.ToString("F")+ "-" + priceList1[priceList1.Count-1].Price.ToString("F"),
                    "￥" + priceList2[0].Price.ToString("F") + "-" + priceList2[priceList2.Count - 1].Price.ToString("F"),
                    "￥" + priceList3[0].Price.ToString("F") + "-" + priceList3[priceList3.Count - 1].Price.ToString("F"),
                    "￥" + priceList4[0].Price.ToString("F"),
                };

                if (mItems.Count == 0)
                {
                    // An inactive template card is cloned and placed beside it under the same
                    // parent.
                    GameObject goTemp = transform.Find("ShopRoot/Viewport/Content/prefab").gameObject;
                    for (int i = 0; i < curriculumPackages.Count; ++i)
                    {
                        ShopItem item = GameObject.Instantiate<GameObject>(goTemp).GetComponent<ShopItem>();
                        item.gameObject.SetActive(true);
                        item.transform.SetParent(goTemp.transform.parent);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        // Cards are named by their position in the sorted list.
                        item.name = i.ToString();
                        item.Flush(curriculumPackages[i], curTypes);
                        // Lets a card ask for the whole list to be laid out again.
                        item.funcFlushScorll = FlushScorllRtran;

                        mItems.Add(item);
                    }
                    FlushScorllRtran();

                    ShowShopPlane();
                }
                else
                {
                    // Only packages that already have a card are refreshed; a new package from the
                    // server gets no card here.
                    for (int i = 0; i < curriculumPackages.Count; ++i)
                    {
                        ShopItem curItem = null;
                        // The search does not stop at the first hit, so when Ids repeat the last
                        // matching card wins.
                        for (int j = 0; j < mItems.Count; ++j)
                        {
                            if (curriculumPackages[i].Id == mItems[j].mData.Id)
                            {
                                curItem = mItems[j];
                            }
                        }
                        if (null != curItem)
                        {
                            curItem.Flush(curriculumPackages[i], curTypes);
                        }
                    }

                    // A second request re-reads the package list without sorting and reopens the
                    // detail panel for the package last shown.
                    ServerManager.Instance.GetAsync(ServerUrl.CourseList,
                        tos_default.New().AddUserId(),
                        (js) =>
                        {
                            Global.Get().HideLoading();

                            toc_default<toc_data_shoppricelist> dd = JsonManager.Json2Object<toc_default<toc_data_shoppricelist>>(js);

                            //年龄段定价
                            toc_data_shoppricelist priceDatas = dd.Data;
                            //商品列表不排序走后台顺序
                            List<toc_data_shoplist> curriculumPackagess = priceDatas.curriculumPackageDtoList;

                            Debug.Log("jjjjjcurrentGoodsID:      " + currentGoodsID);
                            ShowGoodsPlane(curriculumPackagess.Find((rt) => { return rt.Id == currentGoodsID; }));

                        });
                }

            });
    }
    /// <summary>
    /// Shows the list panel and points the back button at leaving the shop; CallbackReturn is
    /// cleared so only the button handles going back.
    /// </summary>
    public void ShowShopPlane()
    {
        mShopRoot.SetActive(true);
        mGoodsRoot.SetActive(false);
        mBg.texture = ResManager.GetTexture2D("online_texture", "courses_img_bg");

        // Listeners are removed first so that switching panels does not stack handlers.
        mBtnBack.onClick.RemoveAllListeners();
        mBtnBack.onClick.AddListener(ClkReturnShop);

        CallbackReturn = null;
    }

    /// <summary>
    /// Loads the package detail synchronously and returns at once, leaving the list panel shown,
    /// when the server code is not 1. On success it fills the tier tables, builds the amount
    /// toggles and starts the coroutine that matches the package's ProductTypes.
    /// </summary>
    public void ShowGoodsPlane( toc_data_shoplist goods)
    {
        Debug.Log("goods.Id:      " + goods.Id);
        // Stored before the detail request, so a later Flush targets this package even if the
        // request fails.
        currentGoodsID = goods.Id;
        Debug.Log("currentGoodsID:      " + currentGoodsID);
        SoundManager.instance.PlayShort("进去", 1f);
        toc_default<toc_data_shopgoods> d = ServerManager.Instance.Get<toc_data_shopgoods>(ServerUrl.CouresDetail,
            tos_default.New().AddcurriculumPackageId(goods.Id));

        if (d.Code != 1)
        {
            return;
        }
        
        curFreeNum = goods.FreeNumber;
        Debug.Log("当前免费的课程:" + goods.FreeNumber);

        //单次常规课包按每次购买课程的价格显示 , 月卡 / 限时礼包只有一个价格
        if (goods.Id != 5)
        {
            // For package Id 5 this block is skipped, so the tier tables keep whatever the
            // previous package left in them.
            curPriceList.Clear();
            foreach (toc_data_pricelist temPrice in allPriceLsit)
            {
                // Package Id is matched against AgeStage, so package Ids 1 to 4 pick their own
                // stage's tiers.
                if (temPrice.AgeStage == goods.Id)
                {
                    curPriceList.Add(temPrice);
                }

                // The last stage 0 entry found supplies specialPrice.
                if (temPrice.AgeStage == 0)
                {
                    specialPrice = temPrice.Price;
                }
            }
            curPriceList.Sort((a, b) => { return a.Number - b.Number; });

            devCourseNum.Clear();
			priceList.Clear();
            unitPriceDir.Clear();
            maxAllPriceDir.Clear();
		
            for (int i = 0; i < curPriceList.Count; ++i)
            {
                devCourseNum.Add(curPriceList[i].Number);

                // Integer division truncates: 90 for 3 courses gives 30, 100 for 6 gives 16.
                int tempPrice = curPriceList[i].Price / curPriceList[i].Number;
                priceList.Add(tempPrice);
                if (i != 0)
                {
                    // Dictionary.Add throws ArgumentException if two tiers end up with the same
                    // per-course price.
                    unitPriceDir.Add(tempPrice , curPriceList[i-1].Price);

                    //保存单包课程最高价格
                    if (i == curPriceList.Count -1 )
                    {
                        // Only the last and largest tier is recorded, as the price for buying
                        // exactly its course count.
                        maxAllPriceDir.Add(curPriceList[i].Number ,curPriceList[i].Price);
                    }
                }
            }

        }

        // Sort ascending, drop the smallest, add specialPrice, sort descending: per-course prices
        // 30, 25, 20, 15 with specialPrice 12 become 30, 25, 20, 12. Index 0 then holds the
        // smallest tier's price, matching devCourseNum order.
        priceList.Sort((a, b) => { return a - b; });

        priceList.RemoveAt(0);
        priceList.Add(specialPrice);

        priceList.Sort((a, b) => { return b - a; });

		devCourseNum.Sort((a, b) => { return a - b; });
        mGoodsInfo = d.Data;
        mShopRoot.SetActive(false);
        mGoodsRoot.SetActive(true);
        mBg.texture = ResManager.GetTexture2D("online_texture", "freemode_img_bg");

        mBtnBack.onClick.RemoveAllListeners();
        mBtnBack.onClick.AddListener(ClkReturnGoods);

        // CallbackReturn is set so that a return request from outside the button also goes back to
        // the list panel.
        CallbackReturn = ClkReturnGoods;

        curMaxBuyNum = goods.CanBugNumber;
        curAllCourseNum = goods.AllCourseNumber;

        //能购买课程数判断
        Debug.Log("能购买的最大数目curMaxBuyNum : " + curMaxBuyNum + "总的课程数curAllCourseNum: " + curAllCourseNum + "goods id: " + goods.Id);

		//商品列表，自定义课程（goods.id == 4）不设置按钮
        if (goods.Id != 4)
        {
            List<string> temCurTypes = new List<string>()
            {
                "3节课",
                "6节课",
                "12节课",
                "24节课",
                "全部",
            };           
            // t doubles from 3, and each time curMaxBuyNum reaches t the next label is taken. With
            // a maximum of 10: 3 then 6 are added, t becomes 12 and the loop stops; "全部" is then
            // appended, giving three toggles. With a maximum of 48 all five labels come from the
            // loop. Below 3, only "全部" is shown.
            int t = 3;
            int i = -1;
            List<string> curTypes = new List<string>();
            while (curMaxBuyNum >= t)
            {
                t *= 2;
                i += 1;
                curTypes.Add(temCurTypes[i]);
            }
            // Appends "全部" unless the loop already took every label.
            if (curTypes.Count != temCurTypes.Count)
            {
                curTypes.Add(temCurTypes[temCurTypes.Count - 1]);
            }

           

            // Every toggle is hidden first so that none from a previous package stays visible.
            for (int i1 = 0; i1 < toggles.Length; ++i1)
            {
                var tgo = toggles[i1].gameObject;
                tgo.SetActive(false);
            }
            Debug.Log( "toggles length:" + toggles.Length +"    curTypes.Count:"+ curTypes.Count);
			
			//外层背景图大小限制条目个数
            if (toggles.Length < curTypes.Count)
            {
                // When there are more labels than toggles, the method exits before any toggle is
                // shown and before a content coroutine starts.
                return;
            }
            for (int i1 = 0; i1 < curTypes.Count; ++i1)
            {
                Toggle child = toggles[i1];
                // The label doubles as the toggle name, which OnSelectBuyType switches on.
                child.name = curTypes[i1];
                child.gameObject.SetActive(true);
                var text = child.transform.Find("Label").GetComponent<Text>();
                text.text = curTypes[i1];

                // child is declared inside the loop, so each closure captures its own toggle.
                child.onValueChanged.AddListener((rt) => { OnSelectBuyType(child, rt); });
            }
            // Selecting the first toggle computes the initial count and price before the page is
            // laid out.
            OnSelectBuyType(toggles[0], true);
        }

        // Stops an earlier image coroutine so that two downloads do not fill the panel at the same
        // time.
        StopAllCoroutines();
        // Type 0 fills the head, text blocks and tail; type 1 fills only a picture list; any other
        // type loads no content.
        switch (goods.ProductTypes)
        {
            case 0:
                {
                    StartCoroutine(InitGoodsPlaneType0(goods));
                }
                break;
            case 1:
                {
                    StartCoroutine(InitGoodsPlaneType1(goods));
                }
                break;
        }
    }

    /// <summary>
    /// Acts only when a toggle turns on. It maps the toggle name to a course count, picks the
    /// per-course price of the tier that count falls in, applies the minimum and top-tier rules,
    /// and writes the title.
    /// </summary>
    void OnSelectBuyType(Toggle t, bool b)
    {
        t.isOn = b;
        if (b)
        {
            switch (t.name)
            {
                case "3节课":
                    curBuyNum = devCourseNum[0];
                    break;
                case "6节课":
                    curBuyNum = devCourseNum[1];
                    break;
                case "12节课":
                    curBuyNum = devCourseNum[2];
                    break;
                case "24节课":
					curBuyNum = devCourseNum[3];
					break;
                case "全部":
                    // "全部" buys the package's maximum, which may fall between tier counts.
                    curBuyNum = curMaxBuyNum;
                    break;

                default:
                    // A name matching no label falls back to the smallest tier.
                    curBuyNum = devCourseNum[0];
                    break;
            }
			
			//根据课程个数获取对应的价格
            if (curBuyNum <= devCourseNum[0])
            {
                // Tier bands are inclusive at the top: with counts 3, 6, 12, 24, a count of 6 uses
                // priceList[1] and a count of 10 uses priceList[2].
                curUnitPrice = priceList[0];
            }
            else if (curBuyNum > devCourseNum[0] && curBuyNum <= devCourseNum[1])
            {
                curUnitPrice = priceList[1];
            }
            else if (curBuyNum > devCourseNum[1] && curBuyNum <= devCourseNum[2])
            {
                curUnitPrice = priceList[2];
            }
            else if (curBuyNum > devCourseNum[2] && curBuyNum <= devCourseNum[3])
            {
                curUnitPrice = priceList[3];
            }
            else if (curBuyNum > devCourseNum[3])
            {
                curUnitPrice = priceList[4];
            }

            Debug.Log("curBuyNum: " + curBuyNum + "curUnitPrice: " + curUnitPrice);
            curAllPrice = curBuyNum * curUnitPrice;
            int temPrice = 0;

            //每次购买的课程比单买价格高,每次购买价格=单次购买课程数 * 价格
            if (unitPriceDir.TryGetValue(curUnitPrice ,out temPrice) && (curAllPrice < temPrice))
            {
                    // The lookup is by unit price: when the chosen unit price belongs to tier i
                    // and the computed total is below tier i-1's package price, that package price
                    // is used instead. The specialPrice value normally has no entry, so no minimum
                    // applies.
                    curAllPrice = temPrice;
            }
            // When paid plus free courses equal the top tier's count, the total becomes that
            // tier's package price. For example, with a top tier of 24 for 360, buying 20 with 4
            // free costs 360; otherwise the computed total stays.
            if (curFreeNum != 0)
            {
                if (maxAllPriceDir.ContainsKey(curBuyNum+curFreeNum))
                {
                    maxAllPriceDir.TryGetValue(curBuyNum + curFreeNum, out curAllPrice);
                }
            }
            else
            {              
                if (maxAllPriceDir.ContainsKey(curBuyNum))
                {
                    maxAllPriceDir.TryGetValue(curBuyNum, out curAllPrice);
                }
            }
            mGoodsRoot.transform.Find("Viewport/Content/head/Title").GetComponent<Text>().text = mGoodsInfo.Title + "<color=#0083FFFF> " + curBuyNum.ToString() + " </color>节课：" +
                                                                                              "<color=#ff4f40><size=40>￥" + curAllPrice.ToString("F") + "</size></color>";
        }
    }

    /// <summary>
    /// Leaves the shop according to PrefsPort.GetGameType: types 1 and 2 open their pack scenes,
    /// and type 0 or any other value does nothing.
    /// </summary>
    public void ClkReturnShop()
    {
        SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);

        switch(PrefsPort.GetGameType())
        {
            case 0://首页会进来 oncreate
                break;
            case 1:
                SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
                break;
            case 2:
                SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
                break;
        }

    }

    public void ClkReturnGoods()
    {
        SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);
        ShowShopPlane();
    }

    /// <summary>
    /// Lays out a picture-only package. It hides the head and tail, wires the price button, removes
    /// old pictures, then downloads each detail image in turn and stacks them top to bottom before
    /// sizing the content to their total height.
    /// </summary>
    IEnumerator InitGoodsPlaneType1(toc_data_shoplist goods)
    {
        Transform tranContent = mGoodsRoot.transform.Find("Viewport/Content");
        tranContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        tranContent.Find("head").gameObject.SetActive(false);
        tranContent.Find("tail").gameObject.SetActive(false);
        tranContent.Find("picture_list").gameObject.SetActive(true);
        // The price button stays hidden unless some image is wider than 1178.
        mBtnType0.gameObject.SetActive(false);
        mBtnType1.gameObject.SetActive(false);

        mBtnType1.transform.Find("new_price").GetComponent<Text>().text = "<color=#FFFFFFFF><size=70>￥" + mGoodsInfo.Price.ToString() + "</size></color> <color=#E3E3E3FF><size=38>原价</size></color>";
        mBtnType1.transform.Find("new_price/old_price").GetComponent<Text>().text = "￥"+ mGoodsInfo.originalprice.ToString();
        Button btnType1 = mBtnType1.transform.Find("Button").GetComponent<Button>();
        btnType1.onClick.RemoveAllListeners();
        // Opens payment for the whole package at its detail price with a count of 1.
        btnType1.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayShort("进去", 1f);
            PopPayMent pop = PopUIManager.Open(PopEnum.PayMent) as PopPayMent;
            pop.Flush(mGoodsInfo.Id, mGoodsInfo.Title, mGoodsInfo.Price, 1);
        });

        // Removes old pictures named "0", "1" and so on, stopping at the first missing name and
        // checking at most 50. Destroy takes effect at frame end, but new pictures are only added
        // after the first download yield.
        for (int i = 0; i < 50; ++i)
        {
            Transform child = tranContent.Find("picture_list/" + i);
            if (null != child)
            {
                GameObject.Destroy(child.gameObject);
            }
            else
            {
                break;
            }
        }

        // With no detail text, the old pictures are cleared and the content size is left as it
        // was.
        if (string.IsNullOrEmpty(mGoodsInfo.details))
        {
            yield break;
        }
        Vector2 pos = new Vector2(0, 0);
        // The verbatim separator is the four literal characters backslash r backslash n, not a
        // real line break; real CR and LF are stripped from each piece afterwards.
        string[] urls = mGoodsInfo.details.Split(new string[] { @"\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < urls.Length; ++i)
        {
            string url = urls[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
            WWW www = new WWW(url);
            // Waits for each download before starting the next, so the images keep their order.
            yield return www;
            // A failed URL is logged and skipped, and the stacking position does not move.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error + "/n " + www.url);
                continue;
            }
            RawImage raw = UguiMaker.newGameObject<RawImage>(i.ToString(), tranContent.Find("picture_list"));
            raw.texture = www.texture;
            raw.texture.wrapMode = TextureWrapMode.Clamp;
            // Anchored at top centre so that pos.y, growing negative, stacks each image under the
            // previous one.
            raw.rectTransform.anchorMin = new Vector2(0.5f, 1);
            raw.rectTransform.anchorMax = new Vector2(0.5f, 1);
            raw.rectTransform.pivot = new Vector2(0.5f, 1);
            raw.rectTransform.anchoredPosition = pos;

            // Wide images are scaled to width 1178 keeping their aspect: 2356x1000 becomes
            // 1178x500, and the price button is scaled by 0.5 with it. Narrower images keep their
            // native size.
            if (www.texture.width > 1178)
            {
                mBtnType1.gameObject.SetActive(true);
                raw.rectTransform.sizeDelta = new Vector2(1178, 1178f * www.texture.height / www.texture.width);
                this.mBtnType1.transform.localScale = Vector3.one * 1178f / www.texture.width;
            }
            else
            {
                raw.SetNativeSize();
            }
            // Moves the next slot down by this image's height.
            pos.y = raw.rectTransform.anchoredPosition.y - raw.rectTransform.sizeDelta.y;
        }

        RectTransform picList = tranContent.Find("picture_list").GetComponent<RectTransform>();
        picList.sizeDelta = new Vector2(1178, Mathf.Abs(pos.y));

        RectTransform rectContent = tranContent.GetComponent<RectTransform>();
        rectContent.sizeDelta = new Vector2(rectContent.sizeDelta.x, picList.sizeDelta.y);
    }

    /// <summary>
    /// Lays out a course package. It sets the title and four optional text blocks, downloads the
    /// first detail image into head/pic0 and relays out the head around it, stacks the remaining
    /// images in the tail, and then sizes the tail background, the tail and the content.
    /// </summary>
    IEnumerator InitGoodsPlaneType0(toc_data_shoplist goods)
    {
        Transform tranContent = mGoodsRoot.transform.Find("Viewport/Content");
        tranContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        tranContent.Find("head").gameObject.SetActive(true);
        tranContent.Find("tail").gameObject.SetActive(true);
        tranContent.Find("picture_list").gameObject.SetActive(false);

        Text txt = tranContent.Find("head/Title").GetComponent<Text>();
        //自定义课程 显示名称和价格个数大于0，其余的只显示课程名称
        if (mGoodsInfo.Id == 4)
        {
            // For package Id 4 the title shows the count and goods.Price only when a purchasable
            // count is set.
            if (goods.CanBugNumber > 0)
            {
                txt.text = mGoodsInfo.Title + "<color=#0083FFFF> " + goods.CanBugNumber.ToString() + " </color>节课: " + "<color=#ff4f40><size=40>￥" + goods.Price.ToString("F") + "</size></color>";

            }
            else
            {
                txt.text = mGoodsInfo.Title;

            }
        }
        else
        {
            txt.text = mGoodsInfo.Title;
        }
        mBtnType0.gameObject.SetActive(false);
        mBtnType1.gameObject.SetActive(false);
        Button btnType0 = mBtnType0.GetComponent<Button>();

        btnType0.onClick.RemoveAllListeners();
        // Package Id 4 pays goods.Price for goods.CanBugNumber courses; other packages pay the
        // curAllPrice and curBuyNum of the latest toggle selection.
        btnType0.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayShort("进去", 1f);
            PopPayMent pop = PopUIManager.Open(PopEnum.PayMent) as PopPayMent;

            //自定义课程ID = 4，
            if (mGoodsInfo.Id == 4)
            {
                string nameAndNum = mGoodsInfo.Title + "<color=#0083FFFF> " + goods.CanBugNumber.ToString() + " </color>节课";
                pop.Flush(mGoodsInfo.Id, nameAndNum, goods.Price, goods.CanBugNumber);
            }
            else
            {
                string nameAndNum = mGoodsInfo.Title + "<color=#0083FFFF> " + curBuyNum.ToString() + " </color>节课";
                pop.Flush(mGoodsInfo.Id, nameAndNum, curAllPrice , curBuyNum);
            }
            

        });

        // Each block is hidden when its text is empty; otherwise its "|"-separated parts are shown
        // on separate lines.
        if (string.IsNullOrEmpty(mGoodsInfo.AbilityImprovement))
        {
            tranContent.Find("head/layout/0").gameObject.SetActive(false);
        }
        else
        {
            tranContent.Find("head/layout/0").gameObject.SetActive(true);
            tranContent.Find("head/layout/0/Text").GetComponent<Text>().text = StringSpilt(mGoodsInfo.AbilityImprovement);
        }
        if (string.IsNullOrEmpty(mGoodsInfo.GamificationCourse))
        {
            tranContent.Find("head/layout/1").gameObject.SetActive(false);
        }
        else
        {
            tranContent.Find("head/layout/1").gameObject.SetActive(true);
            tranContent.Find("head/layout/1/Text").GetComponent<Text>().text = StringSpilt(mGoodsInfo.GamificationCourse);
        }
        if (string.IsNullOrEmpty(mGoodsInfo.TestLiftingProblem))
        {
            tranContent.Find("head/layout/2").gameObject.SetActive(false);
        }
        else
        {
            tranContent.Find("head/layout/2").gameObject.SetActive(true);
            tranContent.Find("head/layout/2/Text").GetComponent<Text>().text = StringSpilt(mGoodsInfo.TestLiftingProblem);
        }
        if (string.IsNullOrEmpty(mGoodsInfo.Animation))
        {
            tranContent.Find("head/layout/3").gameObject.SetActive(false);
        }
        else
        {
            tranContent.Find("head/layout/3").gameObject.SetActive(true);
            tranContent.Find("head/layout/3/Text").GetComponent<Text>().text = StringSpilt(mGoodsInfo.Animation);
        }

        // Clears earlier tail pictures, which are named from "0" upward.
        for (int i = 0; i < 50; ++i)
        {
            Transform child = tranContent.Find("tail/" + i);
            if (null != child)
            {
                GameObject.Destroy(child.gameObject);
            }
            else
            {
                break;
            }
        }

        // With no detail text the head is not laid out again by FlushGoodsPageOffset and the tail
        // sizes are not recomputed.
        if (string.IsNullOrEmpty(mGoodsInfo.details))
        {
            yield break;
        }
        // The first tail image starts 95 units below the tail's top.
        Vector2 pos = new Vector2(0, -95);
        string[] urls = mGoodsInfo.details.Split(new string[] { @"\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < urls.Length; ++i)
        {
            string url = urls[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error + "/n " + www.url);
                continue;
            }
            // The first URL becomes the head picture, resized to width 1178 from its native ratio
            // (800x400 becomes 1178x589). The head is laid out again right away because everything
            // below depends on that height. If this download fails, that relayout does not happen.
            if (0 == i)
            {
                RawImage pic = tranContent.Find("head/pic0").GetComponent<RawImage>();
                pic.texture = www.texture;
                pic.SetNativeSize();
                pic.rectTransform.sizeDelta = new Vector2(1178, 1178 * pic.rectTransform.sizeDelta.y / pic.rectTransform.sizeDelta.x);
                pic.color = Color.white;
                FlushGoodsPageOffset(goods);
                continue;
            }
            // Tail pictures are numbered from 0 so that the clearing loop finds them next time.
            int index = i - 1;
            RawImage pic1 = UguiMaker.newGameObject<RawImage>(index.ToString(), tranContent.Find("tail"));
            pic1.texture = www.texture;
            pic1.SetNativeSize();
            pic1.rectTransform.anchorMin = new Vector2(0.5f, 1);
            pic1.rectTransform.anchorMax = new Vector2(0.5f, 1);
            pic1.rectTransform.pivot = new Vector2(0.5f, 1);
            pic1.rectTransform.anchoredPosition = pos;
            pos.y = pic1.rectTransform.anchoredPosition.y - pic1.rectTransform.sizeDelta.y;
        }

        // Moves the title after the new pictures so that it draws above them.
        tranContent.Find("tail/title").SetAsLastSibling();
        Image bg = tranContent.Find("tail/bg").GetComponent<Image>();
        // The background height covers the stacked images plus its own vertical offset.
        bg.rectTransform.sizeDelta = new Vector2(bg.rectTransform.sizeDelta.x, Mathf.Abs(pos.y) + bg.rectTransform.anchoredPosition.y);
        Image tail = tranContent.Find("tail").GetComponent<Image>();
        // The tail height adds the background's offset twice, leaving equal margins above and
        // below it.
        tail.rectTransform.sizeDelta = new Vector2(tail.rectTransform.sizeDelta.x,
            2 * Mathf.Abs(bg.rectTransform.anchoredPosition.y) + Mathf.Abs(bg.rectTransform.sizeDelta.y));

        RectTransform rectContent = tranContent.GetComponent<RectTransform>();
        // The content height reaches the tail's bottom plus 10, so the whole tail can be scrolled
        // to.
        rectContent.sizeDelta = new Vector2(rectContent.sizeDelta.x,
            Mathf.Abs(tail.rectTransform.anchoredPosition.y) + Mathf.Abs(tail.rectTransform.sizeDelta.y) + 10);
    }

    /// <summary>
    /// Puts each "|"-separated part on its own line: "a|b|c" becomes "a", "b" and "c" separated by
    /// line breaks, and empty parts stay as blank lines.
    /// </summary>
    string StringSpilt(string str)
    {
        string[] pieces = str.Split('|');
        string dstStr = string.Empty;
        for (int i = 0; i < pieces.Length; ++i)
        {
            if (0 == i)
            {
                dstStr = pieces[i];
            }
            else
            {
                dstStr = dstStr + "\n" + pieces[i];
            }
        }

        return dstStr;
    }

    /// <summary>
    /// Stacks the head elements downward from the bottom of pic0. Each element starts at the
    /// previous one's position minus its height, with the text block raised 30 and the amount text
    /// raised 40. It then shows or hides the purchase controls, sizes the background and head to
    /// end at the last visible element, and places the tail 50 units above the head's bottom.
    /// </summary>
    void FlushGoodsPageOffset(toc_data_shoplist goods)
    {
        RectTransform tranHead = mGoodsRoot.transform.Find("Viewport/Content/head").GetComponent<RectTransform>();
        RectTransform rectBg = mGoodsRoot.transform.Find("Viewport/Content/head/bg").GetComponent<RectTransform>();
        RectTransform rectPic = mGoodsRoot.transform.Find("Viewport/Content/head/pic0").GetComponent<RectTransform>();
        RectTransform rectTitle = mGoodsRoot.transform.Find("Viewport/Content/head/Title").GetComponent<RectTransform>();
        RectTransform rectContain = mGoodsRoot.transform.Find("Viewport/Content/head/Contain").GetComponent<RectTransform>();
        RectTransform rectLayout = mGoodsRoot.transform.Find("Viewport/Content/head/layout").GetComponent<RectTransform>();
        RectTransform rectContainTxt = mGoodsRoot.transform.Find("Viewport/Content/head/ContainTxt").GetComponent<RectTransform>();
        RectTransform rectToggle = mGoodsRoot.transform.Find("Viewport/Content/head/layoutcourse").GetComponent<RectTransform>();
        //头部

        rectTitle.anchoredPosition = new Vector2(0, -rectPic.sizeDelta.y);
        rectContain.anchoredPosition = rectTitle.anchoredPosition + new Vector2(0, -rectTitle.sizeDelta.y + 30);
        rectLayout.anchoredPosition = rectContain.anchoredPosition + new Vector2(0, -rectContain.sizeDelta.y);
        rectContainTxt.anchoredPosition = rectLayout.anchoredPosition + new Vector2(0, -rectLayout.sizeDelta.y + 40);
        rectToggle.anchoredPosition = rectContainTxt.anchoredPosition + new Vector2(0, -rectContainTxt.sizeDelta.y);
        rectBg.anchoredPosition = Vector2.zero;

    
        if (goods.Id != 4)
        {
            // No purchasable courses: the amount text, toggles and buy button are hidden, and the
            // head ends below the text blocks.
            if (curMaxBuyNum == 0)
            {
                mGoodsRoot.transform.Find("Viewport/Content/head/ContainTxt").gameObject.SetActive(false);
                mGoodsRoot.transform.Find("Viewport/Content/head/layoutcourse").gameObject.SetActive(false);
                mGoodsRoot.transform.Find("ButtonType0").gameObject.SetActive(false);

                rectBg.sizeDelta = new Vector2(1178, Mathf.Abs(rectLayout.anchoredPosition.y) + Mathf.Abs(rectLayout.sizeDelta.y) + 10);
                tranHead.sizeDelta = new Vector2(1178, rectBg.sizeDelta.y);
            }
            else
            {
                mGoodsRoot.transform.Find("Viewport/Content/head/ContainTxt").gameObject.SetActive(true);
                mGoodsRoot.transform.Find("Viewport/Content/head/layoutcourse").gameObject.SetActive(true);
                mGoodsRoot.transform.Find("ButtonType0").gameObject.SetActive(true);
                // The title is rewritten with the current selection; the integer price gets ".00"
                // appended by hand.
                mGoodsRoot.transform.Find("Viewport/Content/head/Title").GetComponent<Text>().text = mGoodsInfo.Title + "<color=#0083FFFF> " + curBuyNum.ToString() + " </color>节课：" +
                                                                                                     "<color=#ff4f40><size=40>￥" + curAllPrice.ToString() + ".00</size></color>";
                rectBg.sizeDelta = new Vector2(1178, Mathf.Abs(rectToggle.anchoredPosition.y) + Mathf.Abs(rectToggle.sizeDelta.y) + 10);
                tranHead.sizeDelta = new Vector2(1178, rectBg.sizeDelta.y);
            }


        }
        else
        {
            // Package Id 4 has no amount toggles; its buy button is hidden only when CanBugNumber
            // is 0.
            mGoodsRoot.transform.Find("Viewport/Content/head/ContainTxt").gameObject.SetActive(false);
            mGoodsRoot.transform.Find("Viewport/Content/head/layoutcourse").gameObject.SetActive(false);
            mGoodsRoot.transform.Find("ButtonType0").gameObject.SetActive(true);
            rectBg.sizeDelta = new Vector2(1178, Mathf.Abs(rectLayout.anchoredPosition.y) + Mathf.Abs(rectLayout.sizeDelta.y) + 10);
            tranHead.sizeDelta = new Vector2(1178, rectBg.sizeDelta.y);
            if (goods.CanBugNumber == 0)
            {
                mGoodsRoot.transform.Find("ButtonType0").gameObject.SetActive(false);
            }      

        }



        //尾部
        RectTransform rectTail = mGoodsRoot.transform.Find("Viewport/Content/tail").GetComponent<RectTransform>();
        rectTail.anchoredPosition = new Vector2(0, -tranHead.sizeDelta.y+50);
    }

    /// <summary>
    /// Places the list cards. Type 0 cards fill two columns at x -275 and 275, and the row moves
    /// down 400 after each right-hand card. Type 1 cards are centred and move the row down by their
    /// height plus 20. With types 1 (height 300), 0, 0, 0: the first card sits at y 0, the next two
    /// at y -320, and the last at (-275, -720). The list must hold at least one card, since the
    /// last card is read afterwards.
    /// </summary>
    void FlushScorllRtran()
    {
        int leftNum = 0;
        float offsetY = 0;
        for (int i = 0; i < mItems.Count; ++i)
        {
            switch (mItems[i].mData.ProductTypes)
            {
                case 0:
                    {
                        if (leftNum % 2 == 0)
                        {
                            mItems[i].mRtran.anchoredPosition = new Vector2(-275, offsetY);
                        }
                        else
                        {
                            mItems[i].mRtran.anchoredPosition = new Vector2(275, offsetY);
                            offsetY -= 400;
                        }
                        ++leftNum;
                    }
                    break;
                case 1:
                    {
                        mItems[i].mRtran.anchoredPosition = new Vector2(0, offsetY);
                        offsetY = offsetY - mItems[i].mRtran.sizeDelta.y - 20;

                    }
                    break;
            }
        }
        RectTransform rectContent = transform.Find("ShopRoot/Viewport/Content").GetComponent<RectTransform>();
        ShopItem lastItem = mItems[mItems.Count - 1];
        // The content height runs from the top to 10 below the last card's bottom, at a fixed
        // width of 1048.
        rectContent.sizeDelta = new Vector2(1048, Mathf.Abs(lastItem.mRtran.anchoredPosition.y - lastItem.mRtran.sizeDelta.y - 10));
    }

    private struct Price
    {
        public int minP;
        public int maxP;
        public Price(int _mip, int map)
        {
            minP = _mip;
            maxP = map;
        }
    }
}
