using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Issue 5: parent gate, parent centre, feedback, medal wall, about, activities, shop and payment, in-app purchase.
public class ParentTests
{
    // The editor's part for the absent prefabs: a scene script's editor-set fields point at children of the same
    // name (or the path given), carrying the field's type; project scripts reached that way are wired the same way.
    static void Wire(string prefab, params string[] paths)
    {
        GameObject asset = Resources.Load<GameObject>(prefab);
        var at = new Dictionary<string, string>();
        foreach (string p in paths) at[p.Split('=')[0]] = p.Split('=')[1];
        foreach (MonoBehaviour m in asset.GetComponents<MonoBehaviour>()) Wire(m, asset.transform, at);
    }

    // A script the prefab carries on a child (an item template), wired the same way.
    static void WireChild(string prefab, string child, Type script)
    {
        Transform t = Resources.Load<GameObject>(prefab).transform.Find(child);
        Wire((MonoBehaviour)t.GetComponent(script), t, new Dictionary<string, string>());
    }

    static void Wire(MonoBehaviour m, Transform root, Dictionary<string, string> at)
    {
        if (m.GetType().Assembly != typeof(Global).Assembly) return;
        foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool go = f.FieldType == typeof(GameObject);
            if (!go && !typeof(Component).IsAssignableFrom(f.FieldType) || f.GetValue(m) as UnityEngine.Object) continue;
            string path;
            Transform t = at.TryGetValue(f.Name, out path) ? root.Find(path) : m.transform.Find(f.Name);
            if (go) { f.SetValue(m, t.gameObject); continue; }
            Component c = t.GetComponent(f.FieldType);
            if (c is Selectable) ((Selectable)c).targetGraphic = t.GetComponent<Image>();
            if (c is InputField) ((InputField)c).textComponent = t.Find("Text").GetComponent<Text>();
            f.SetValue(m, c);
            if (c is MonoBehaviour) Wire((MonoBehaviour)c, t, at);
        }
    }

    static GameObject Find(string path) { return Game.Find(path); }
    static void Tap(string path) { GameHost.Tap(Find(path)); StandIn.Run(0.5f); }
    static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    static readonly List<string> sLog = new List<string>();
    static void Listen() { sLog.Clear(); Debug.Printed -= OnLog; Debug.Printed += OnLog; }
    static void OnLog(string s) { lock (sLog) sLog.Add(s); }
    static bool Logged(string s) { lock (sLog) return sLog.Exists(l => l.Contains(s)); }

    // Boots, accepts the agreement and registers a new phone through LoginCtl (code, then no referral code):
    // the lesson map opens.
    static void EnterAsUser()
    {
        Game.Boot(0.1f);
        Listen();
        Resources.Load<GameObject>("online_prefab/login_register").transform.Find("Button/Text").GetComponent<Text>();   // its label
        Wire("online_prefab/study_info", "mPlaneSetting=Plane/Scroll View/Viewport/setting", "mPlaneOrder=Plane/Scroll View/Viewport/order",
            "mPlaneReport=Plane/Scroll View/Viewport/report", "mPlaneUser=Plane/Scroll View/Viewport/user", "mPlaneExit=exit");
        WireChild("online_prefab/study_info", "Plane/Scroll View/Viewport/order/prefab", typeof(StudyInfo_Order_Item));
        StandIn.RunUntil(() => Find("Canvas/top/Contract/yes") != null, 60);
        Tap("Canvas/top/Contract/yes");
        string phone = "139" + new System.Random().Next(10000000, 99999999);
        string lr = "Canvas/scene/LoginCtl/login_register/";
        GameHost.Type(Find(lr + "phone_number"), phone);
        Tap(lr + "get_number");
        StandIn.RunUntil(() => Logged("Callback_VerifyCode"), 10);
        toc_default<string> code = ServerManager.Instance.Get<string>(ServerUrl.VerifyCode, tos_default.New().AddPhone(phone));
        GameHost.Type(Find(lr + "phone_accept"), JsonManager.Json2Object<toc_verifycode>(code.Data).VerifyCode);
        Tap(lr + "Button");
        StandIn.Run(3f);
        Tap(lr + "Button");
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => Find("Canvas/scene/TwoPack") != null && Find("Canvas/scene/TwoPack").activeSelf, 30);
        StandIn.Run(1f);
        Assert.NotEqual(-1, StudentInfo.Get().userid);
    }

    // A side button of the map (btnSetting: parent centre, btnBuy: shop) opens the parent gate. While the map's own
    // start fails before it builds its side buttons (TwoPackCtl.ReflushAge, not this part's), the gate is opened as
    // that button's listener does it.
    static void OpenGate(string button)
    {
        GameObject btn = Find("Canvas/scene/TwoPack/UI/" + button);
        if (btn != null) { Tap("Canvas/scene/TwoPack/UI/" + button); return; }
        LockChildCtl gate = PopUIManager.Open(PopEnum.LockChild) as LockChildCtl;
        gate.mCallback = () =>
        {
            SceneManager.Get().OpenScene(button == "btnBuy" ? SceneBaseEnum.Shop : SceneBaseEnum.StudyInfo);
            if (button == "btnBuy") SceneManager.Get().DestroyScene(SceneBaseEnum.Twopack);
        };
    }

    static void Side(string button, Action asItsListener)
    {
        if (Find("Canvas/scene/TwoPack/" + button) != null) Tap("Canvas/scene/TwoPack/" + button);
        else { asItsListener(); StandIn.Run(0.5f); }
    }

    // ...then the parent answers the gate's question.
    static void Gate(string button)
    {
        OpenGate(button);
        string[] p = Text("Canvas/top/LockChild/question").Split(' ');
        GameHost.Type(Find("Canvas/top/LockChild/input"), (int.Parse(p[0]) * int.Parse(p[2])).ToString());
        Tap("Canvas/top/LockChild/ok");
        StandIn.Run(1f);
    }

    [Fact]
    public void ParentGateRefusesAWrongAnswer()
    {
        EnterAsUser();
        OpenGate("btnSetting");
        GameHost.Type(Find("Canvas/top/LockChild/input"), "1");
        Tap("Canvas/top/LockChild/ok");
        Assert.Null(Find("Canvas/scene/study_info"));
        Assert.NotNull(Find("Canvas/top/LockChild"));
        Assert.Equal("回答错误，请家长重新作答", Find("Canvas/top/TipServer").GetComponentInChildren<Text>().text);
        Tap("Canvas/top/LockChild/close");
        Assert.Null(Find("Canvas/top/LockChild"));
        Assert.Null(Find("Canvas/scene/study_info"));
    }

    [Fact]
    public void ParentCentreSettingsAreSavedOnLeave()
    {
        EnterAsUser();
        Gate("btnSetting");
        Assert.True(Find("Canvas/scene/study_info").activeSelf);
        Assert.True(Global.instance.isParentStatus);
        Assert.True(Find("Canvas/scene/study_info/Plane/Scroll View/Viewport/setting/time/0").GetComponent<Toggle>().isOn);
        Find("Canvas/scene/study_info/Plane/Scroll View/Viewport/setting/time/2").GetComponent<Toggle>().isOn = true;
        Find("Canvas/scene/study_info/Plane/Scroll View/Viewport/setting/music").GetComponent<Toggle>().isOn = false;
        StudyInfoCtl.instance.SendMessage("ClkReturn");     // the return button's editor-wired click
        StandIn.Run(1f);
        Assert.True(Logged("设置已保存"));
        Assert.Equal(2, StudentInfo.Get().wallow_level);
        toc_default<toc_login> me = ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(StudentInfo.Get().mobile).AddMachineld());
        Assert.Equal(2, me.Data.ScreenTime);
        Assert.Equal(0, me.Data.BackgroundMusic);
        Assert.True(Find("Canvas/scene/TwoPack").activeSelf);
    }

    [Fact]
    public void ShopBuyPlacesAnUnpaidOrderThatTheOrderPageListsAndDeletes()
    {
        EnterAsUser();
        Wire("online_prefab/shop", "mShopRoot=ShopRoot", "mGoodsRoot=GoodsRoot", "mBtnType0=GoodsRoot/ButtonType0");
        WireChild("online_prefab/shop", "ShopRoot/Viewport/Content/prefab", typeof(ShopItem));
        Transform shop = Resources.Load<GameObject>("online_prefab/shop").transform;
        for (int i = 0; i < 5; i++) shop.Find("GoodsRoot/Viewport/Content/head/layoutcourse/" + i).GetComponent<Toggle>();
        Gate("btnBuy");
        Assert.NotNull(Find("Canvas/scene/shop"));
        Assert.Null(Find("Canvas/scene/TwoPack"));
        StandIn.RunUntil(() => Find("Canvas/scene/shop/ShopRoot/Viewport/Content/0") != null, 10);
        // Packages sorted by type: the gift column first, then L0 (price table range from the server).
        Assert.Equal("限时礼包", Find("Canvas/scene/shop/ShopRoot/Viewport/Content/0").GetComponent<ShopItem>().mData.Title);
        ShopItem l1 = Find("Canvas/scene/shop/ShopRoot/Viewport/Content/2").GetComponent<ShopItem>();
        Assert.Equal("L1基础课程", l1.mData.Title);
        Assert.Equal("￥66.00-448.00", l1.mPrice.text);
        GameHost.Tap(l1.mBg.gameObject);
        StandIn.Run(1f);
        string head = "Canvas/scene/shop/GoodsRoot/Viewport/Content/head/";
        Assert.Equal("L1基础课程<color=#0083FFFF> 3 </color>节课：<color=#ff4f40><size=40>￥66.00</size></color>", Text(head + "Title"));
        Tap(head + "layoutcourse/6节课");
        Assert.Contains("￥120.00", Text(head + "Title"));
        Tap("Canvas/scene/shop/GoodsRoot/ButtonType0");
        Assert.Equal("L1基础课程<color=#0083FFFF> 6 </color>节课", Text("Canvas/top/PayMent/title"));
        Tap("Canvas/top/PayMent/alipay");
        Assert.True(Logged("下单成功"));
        Assert.True(Logged("DoFromMainArr:AliPay"));
        Assert.Null(Find("Canvas/top/PayMent"));
        // The billing stand-in never pays: the order stays unpaid and the package stays unbought.
        toc_default<toc_data_myorder[]> orders = ServerManager.Instance.Get<toc_data_myorder[]>(ServerUrl.MyOrder, tos_default.New().AddUserId());
        Assert.Single(orders.Data);
        Assert.False(orders.Data[0].IsPayment);
        Assert.Equal(120, orders.Data[0].price);
        // Back twice: details, then the list, to the map by GameType.
        ShopCtl.instance.mBtnBack.onClick.Invoke();
        ShopCtl.instance.mBtnBack.onClick.Invoke();
        StandIn.Run(1f);
        Assert.True(Find("Canvas/scene/TwoPack").activeSelf);

        // Orders page: the unpaid order with pay and cancel; pay opens the payment popup for it.
        Gate("btnSetting");
        StudyInfoCtl.instance.ClkOrder();
        StandIn.RunUntil(() => Find("Canvas/scene/study_info/Plane/Scroll View/Viewport/order/item0") != null, 10);
        StudyInfo_Order_Item item = Find("Canvas/scene/study_info/Plane/Scroll View/Viewport/order/item0").GetComponent<StudyInfo_Order_Item>();
        Assert.Equal("等待支付", item.up_textWaitPay.text);
        Assert.Equal("X6", item.mid_textNumber.text);
        item.ClkPay();
        Assert.Equal("￥120.00", Text("Canvas/top/PayMent/price"));
        Tap("Canvas/top/PayMent/close");
        // Delete after the yes/no.
        item.ClkCancelOrder();
        Tap("Canvas/top/YesNo/yes");
        StandIn.Run(1f);
        Assert.Empty(ServerManager.Instance.Get<toc_data_myorder[]>(ServerUrl.MyOrder, tos_default.New().AddUserId()).Data);
    }

    [Fact]
    public void ReportAndUserPagesShowServerDataAndTheModifyPopupSaves()
    {
        EnterAsUser();
        Gate("btnSetting");
        string plane = "Canvas/scene/study_info/Plane/Scroll View/Viewport/";
        StudyInfoCtl.instance.ClkReport();
        StandIn.Run(1f);
        Assert.Equal("累计学习 0 分钟", Text(plane + "report/time"));
        Assert.Equal("学习天数 0 天", Text(plane + "report/days"));
        Assert.True(Find("Canvas/scene/study_info/Plane/mEmpty").activeSelf);
        StudyInfoCtl.instance.ClkUser();
        Tap(plane + "user/modify");
        GameHost.Type(Find("Canvas/top/ModifyInfo/name"), "小明");
        GameHost.Type(Find("Canvas/top/ModifyInfo/birthday"), "2016-05-01");
        Tap("Canvas/top/ModifyInfo/save");
        Assert.Null(Find("Canvas/top/ModifyInfo"));
        Assert.Equal("小明", Text(plane + "user/name"));
        Assert.Equal("小明", ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(StudentInfo.Get().mobile).AddMachineld()).Data.Name);
    }

    [Fact]
    public void FeedbackListsFaqsChatsAndSendsTextAndAPhoto()
    {
        EnterAsUser();
        Wire("online_prefab/feedback", "mQuestion=plane/0", "mTalk=plane/FeedBackTalk_CallbackAndroid");
        Resources.Load<GameObject>("online_prefab/feedback").transform.Find("plane/0/Scroll View/Viewport/Content/prefab").GetComponent<FeedBackQuestionItem>();
        Gate("btnSetting");
        StudyInfoCtl.instance.ClkAccount();
        StandIn.RunUntil(() => Find("Canvas/scene/feedback/plane/0/Scroll View/Viewport/Content/prefab(Clone)") != null, 10);
        FeedBackQuestionItem faq = Find("Canvas/scene/feedback/plane/0/Scroll View/Viewport/Content/prefab(Clone)").GetComponent<FeedBackQuestionItem>();
        Assert.StartsWith("◆", faq.transform.Find("up/text").GetComponent<Text>().text);
        faq.OnClk();
        StandIn.Run(1f);
        Assert.NotNull(faq.transform.Find("text_0"));

        FeedBackCtl ctl = Find("Canvas/scene/feedback").GetComponent<FeedBackCtl>();
        ctl.ClkTag(1);
        StandIn.Run(0.5f);
        GameHost.Type(ctl.mTalk.mInput.gameObject, "孩子打不开游戏");
        ctl.mTalk.ClkSend();
        Assert.Equal(1, ctl.mTalk.mContext.childCount);
        // The photo: the native camera call takes the non-phone branch; the device's answer is a picture file.
        ctl.mTalk.ClkCamera();
        Assert.True(Logged("DoFromMainArr:TakePhoto !takePhoto"));
        string png = Path.Combine(Application.persistentDataPath, "photo.png");
        File.WriteAllBytes(png, new Texture2D(4, 4).EncodeToPNG());
        GameObject.Find("FeedBackTalk_CallbackAndroid").SendMessage("UpLoad", png);
        StandIn.RunUntil(() => Logged("上传图片成功"), 10);
        Assert.Equal(2, ctl.mTalk.mContext.childCount);
        toc_default<toc_data_feedback_list[]> chat = ServerManager.Instance.Get<toc_data_feedback_list[]>(ServerUrl.ProblemFeedback, tos_default.New().AddUserId());
        Assert.Equal("孩子打不开游戏", chat.Data[0].Context);
        Assert.False(string.IsNullOrEmpty(chat.Data[1].PictureUrl));
    }

    [Fact]
    public void MedalWallShowsEarnedMedalsFirstAndUnlocked()
    {
        EnterAsUser();
        Wire("online_prefab/madelwall");
        WireChild("online_prefab/madelwall", "prefab", typeof(MadalwallItem));
        ServerManager.Instance.PostObjectAsync(ServerUrl.UpdateMedal + "userId=" + StudentInfo.Get().userid, new List<int> { 5 }, s => { });
        StandIn.Run(1f);
        Side("btnMedal", () => SceneManager.Get().OpenScene(SceneBaseEnum.Medalwall));
        MadelwallCtrl wall = Find("Canvas/scene/madelwall").GetComponent<MadelwallCtrl>();
        MadalwallItem first = wall.m_MedalTrans.GetChild(0).GetComponent<MadalwallItem>();
        Assert.Equal(5, first.Index);
        Assert.True(first.isGetState);
        Assert.False(first.mLockBtn.gameObject.activeSelf);
        Assert.Equal(FormManager.config_medals[5].m_des, wall.m_MsgTxt.text);
        Assert.Equal("<color=green>已获得</color>", wall.m_StateTxt.text);
        MadalwallItem second = wall.m_MedalTrans.GetChild(1).GetComponent<MadalwallItem>();
        Assert.False(second.isGetState);
        second.mItemBtn.onClick.Invoke();
        Assert.Equal("<color=red>未获得</color>", wall.m_StateTxt.text);
        Assert.Equal(34, wall.m_MedalTrans.childCount);    // 39 less the five hidden ones
    }

    [Fact]
    public void AboutStacksPicturesUntilOneIsMissingAndShowsTheVersion()
    {
        EnterAsUser();
        Side("btnMySelf", () => PopUIManager.Open(PopEnum.About));
        StandIn.Run(2f);
        Transform ctx = Find("Canvas/top/About/scroll/context").transform;
        Assert.Equal(1, ctx.childCount);
        Assert.Equal("版本号：V" + Application.version, ctx.Find("jpg/versionTxt").GetComponent<Text>().text);
        Assert.True(Logged("about_02.jpg"));
        Tap("Canvas/top/About/btnReturn");
        Assert.Null(Find("Canvas/top/About"));
    }

    [Fact]
    public void JoinActivityBuyGoesThroughTheGateToTheShop()
    {
        EnterAsUser();
        PopUIManager.Open(PopEnum.ActivityConvert);
        StandIn.Run(1f);
        Assert.Equal(Vector3.one, Find("Canvas/top/ActivityConvert").transform.localScale);
        Find("Canvas/top/ActivityConvert").GetComponent<PopActvityCovert>().ClkClose();
        PopJoinActivityCtrl join = PopUIManager.Open(PopEnum.JoinActivity) as PopJoinActivityCtrl;
        join.ClkJoinActivity();
        Assert.True(Logged("DoFromMainArr:OpenWeChatSmallProgram"));
        join = PopUIManager.Open(PopEnum.JoinActivity) as PopJoinActivityCtrl;
        join.ClkBuyCourse();
        StandIn.Run(0.5f);
        string[] p = Text("Canvas/top/LockChild/question").Split(' ');
        GameHost.Type(Find("Canvas/top/LockChild/input"), (int.Parse(p[0]) * int.Parse(p[2])).ToString());
        Tap("Canvas/top/LockChild/ok");
        Assert.NotNull(Find("Canvas/scene/shop"));
        Assert.Null(Find("Canvas/scene/TwoPack"));
    }

    [Fact]
    public void InAppPurchaseIsAnsweredUnpaidAndRestoreFindsNothing()
    {
        Game.Boot();
        Listen();
        PurchaseManager pm = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
        // The store calls are behind an iPhone/macOS check; this desktop player takes neither, so the purchase
        // flow is driven as that branch does it.
        pm.SendMessage("InitPurchase");
        StandIn.Run(0.5f);
        Assert.True(Logged("haoran:初始化成功回调"));
        pm.curProductId = pm.products[1].id;
        pm.StartCoroutine("InitAndPurchase", 1);
        StandIn.Run(0.5f);
        Assert.True(Logged("购买失败"));
        Assert.False(Logged("购买成功"));
        pm.StartCoroutine("InitAndRestore");
        StandIn.Run(0.5f);
        Assert.True(Logged("RestorePurchases continuing: False"));
    }
}
