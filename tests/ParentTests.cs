/*
 * Drives the parent-facing screens end to end: each test enters as a fresh user, taps and types
 * through GameHost, lets frames pass with StandIn.Run, then checks both the scene tree and what
 * the server now returns. The helpers share one static log, sLog, filled from Debug.Printed, so
 * Listen must run before any action whose log line Logged later looks for. Most screens sit behind
 * the parent gate: OpenGate taps a map button and Answer solves the gate's question. The last test
 * skips the user login and calls PurchaseManager's methods by name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Parent gate, parent centre, feedback, medal wall, about, activities, shop and payment, in-app purchase.
public class ParentTests
{
    /// <summary>
    /// Returns null for a missing path, which the tests use to assert that a popup or scene is
    /// gone.
    /// </summary>
    static GameObject Find(string path) { return Game.Find(path); }
    /// <summary>
    /// The half-second wait lets the popup or scene opened by the tap settle before the next step
    /// reads it.
    /// </summary>
    static void Tap(string path) { GameHost.Tap(Find(path)); StandIn.Run(0.5f); }
    /// <summary>
    /// Expects a Text component on the object; the tests read labels only through this.
    /// </summary>
    static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    /// <summary>
    /// Shared by every test and guarded by a lock in both the writer and the reader.
    /// </summary>
    static readonly List<string> sLog = new List<string>();
    /// <summary>
    /// Unsubscribing first keeps OnLog attached once, even though each test calls Listen; clearing
    /// drops the previous test's lines.
    /// </summary>
    static void Listen() { sLog.Clear(); Debug.Printed -= OnLog; Debug.Printed += OnLog; }
    static void OnLog(string s) { lock (sLog) sLog.Add(s); }
    /// <summary>
    /// Matches substrings, so a check can name just the distinctive part of a longer log line.
    /// </summary>
    static bool Logged(string s) { lock (sLog) return sLog.Exists(l => l.Contains(s)); }

    // Boots, accepts the agreement and registers a new phone: the lesson map opens.
    static void EnterAsUser() { Listen(); Game.EnterAsUser(); }

    // A side button of the map (UI/btnSetting: parent centre, UI/btnBuy: shop) opens the parent gate...
    static void OpenGate(string button) { Tap("Canvas/scene/TwoPack/UI/" + button); }

    // ...then the parent answers the gate's question.
    static void Gate(string button)
    {
        // Gate is for a closed gate; a test that is already facing the gate calls Answer alone.
        OpenGate(button);
        Answer();
    }

    static void Answer()
    {
        // The question is split on spaces and its first and third tokens are always multiplied,
        // the middle one being skipped: tokens 7, ×, 8 make the answer 56.
        string[] p = Text("Canvas/top/LockChild/question").Split(' ');
        GameHost.Type(Find("Canvas/top/LockChild/input"), (int.Parse(p[0]) * int.Parse(p[2])).ToString());
        Tap("Canvas/top/LockChild/ok");
        // A full second so the gate can close and the screen behind it can open.
        StandIn.Run(1f);
    }

    [Fact]
    public void ParentGateRefusesAWrongAnswer()
    {
        EnterAsUser();
        OpenGate("btnSetting");
        // One is typed as the answer the gate should refuse.
        GameHost.Type(Find("Canvas/top/LockChild/input"), "1");
        Tap("Canvas/top/LockChild/ok");
        Assert.Null(Find("Canvas/scene/study_info"));
        Assert.NotNull(Find("Canvas/top/LockChild"));
        Assert.Equal("回答错误，请家长重新作答", Find("Canvas/top/TipServer").GetComponentInChildren<Text>().text);
        // Closing the gate after a refusal must not open the parent centre either.
        Tap("Canvas/top/LockChild/close");
        Assert.Null(Find("Canvas/top/LockChild"));
        Assert.Null(Find("Canvas/scene/study_info"));
    }

    /// <summary>
    /// Plane is the scroll viewport under which each parent-centre page is built, so page paths
    /// start from it.
    /// </summary>
    const string Centre = "Canvas/scene/study_info/", Plane = Centre + "Plane/Scroll View/Viewport/";

    [Fact]
    public void ParentCentreSettingsAreSavedOnLeave()
    {
        EnterAsUser();
        Gate("btnSetting");
        Assert.True(Find("Canvas/scene/study_info").activeSelf);
        Assert.True(Global.instance.isParentStatus);
        Assert.True(Find(Plane + "setting/time/0").GetComponent<Toggle>().isOn);
        // The screen-time toggle moves from 0 to 2 and the music toggle is switched off.
        Tap(Plane + "setting/time/2");
        Tap(Plane + "setting/music");
        Tap(Centre + "UI/btnparent/return");
        // Leaving the centre, not each tap, is what saves the settings.
        Assert.True(Logged("设置已保存"));
        Assert.Equal(2, StudentInfo.Get().wallow_level);
        // Fetching the account again by phone checks the values the server stored, not only the
        // local StudentInfo copy.
        toc_default<toc_login> me = ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(StudentInfo.Get().mobile).AddMachineld());
        Assert.Equal(2, me.Data.ScreenTime);
        Assert.Equal(0, me.Data.BackgroundMusic);
        Assert.True(Find("Canvas/scene/TwoPack").activeSelf);
    }

    [Fact]
    public void ShopBuyPlacesAnUnpaidOrderThatTheOrderPageListsAndDeletes()
    {
        EnterAsUser();
        // The shop asks a child without a name for it first.
        Tap("Canvas/scene/TwoPack/UI/btnBuy");
        // The name popup comes before the gate; the second press of btnBuy opens the gate.
        GameHost.Type(Find("Canvas/top/ModifyInfo/name"), "小明");
        Tap("Canvas/top/ModifyInfo/save");
        Gate("btnBuy");
        Assert.NotNull(Find("Canvas/scene/shop"));
        Assert.Null(Find("Canvas/scene/TwoPack"));
        // Packages load asynchronously, so the test waits up to ten seconds for the first row.
        StandIn.RunUntil(() => Find("Canvas/scene/shop/ShopRoot/Viewport/Content/0") != null, 10);
        // Packages sorted by type: the gift column first, then L0 (price table range from the server).
        string list = "Canvas/scene/shop/ShopRoot/Viewport/Content/";
        Assert.Equal("限时礼包", Find(list + "0").GetComponent<ShopItem>().mData.Title);
        Assert.Equal("L1基础课程", Text(list + "2/title"));
        Assert.Equal("￥66.00-448.00", Text(list + "2/price"));
        Tap(list + "2/bg");
        string head = "Canvas/scene/shop/GoodsRoot/Viewport/Content/head/";
        Assert.Equal("L1基础课程<color=#0083FFFF> 3 </color>节课：<color=#ff4f40><size=40>￥66.00</size></color>", Text(head + "Title"));
        // Picking the six-lesson option changes the headline price from 66.00 to 120.00.
        Tap(head + "layoutcourse/6节课");
        Assert.Contains("￥120.00", Text(head + "Title"));
        Tap("Canvas/scene/shop/GoodsRoot/ButtonType0");
        Assert.Equal("L1基础课程<color=#0083FFFF> 6 </color>节课", Text("Canvas/top/PayMent/title"));
        Tap("Canvas/top/PayMent/alipay");
        // Two log lines show the order was placed and the AliPay call was handed to the native
        // side.
        Assert.True(Logged("下单成功"));
        Assert.True(Logged("DoFromMainArr:AliPay"));
        Assert.Null(Find("Canvas/top/PayMent"));
        // The billing stand-in never pays: the order stays unpaid and the package stays unbought.
        toc_default<toc_data_myorder[]> orders = ServerManager.Instance.Get<toc_data_myorder[]>(ServerUrl.MyOrder, tos_default.New().AddUserId());
        // Exactly one order exists, unpaid, with the 120 of the option chosen.
        Assert.Single(orders.Data);
        Assert.False(orders.Data[0].IsPayment);
        Assert.Equal(120, orders.Data[0].price);
        // Back twice: details, then the list, to the map by GameType.
        Tap("Canvas/scene/shop/btnBack");
        Tap("Canvas/scene/shop/btnBack");
        StandIn.Run(1f);
        Assert.True(Find("Canvas/scene/TwoPack").activeSelf);

        // Orders page: the unpaid order with pay and cancel; pay opens the payment popup for it.
        Gate("btnSetting");
        Tap(Centre + "UI/btnparent/order");
        string item = Plane + "order/item0/";
        // The orders page fills asynchronously, like the shop list.
        StandIn.RunUntil(() => Find(item) != null, 10);
        Assert.Equal("等待支付", Text(item + "up/waitpay"));
        Assert.Equal("X6", Text(item + "mid/number"));
        Tap(item + "down/btnPay");
        Assert.Equal("￥120.00", Text("Canvas/top/PayMent/price"));
        Tap("Canvas/top/PayMent/close");
        // Delete after the yes/no.
        Tap(item + "down/btnCancel");
        Tap("Canvas/top/YesNo/yes");
        StandIn.Run(1f);
        // A fresh query checks that the yes reached the server and left no orders.
        Assert.Empty(ServerManager.Instance.Get<toc_data_myorder[]>(ServerUrl.MyOrder, tos_default.New().AddUserId()).Data);
    }

    [Fact]
    public void ReportAndUserPagesShowServerDataAndTheModifyPopupSaves()
    {
        EnterAsUser();
        Gate("btnSetting");
        Tap(Centre + "UI/btnparent/report");
        StandIn.Run(1f);
        Assert.Equal("累计学习 0 分钟", Text(Plane + "report/time"));
        Assert.Equal("学习天数 0 天", Text(Plane + "report/days"));
        // A new user has no study records, so the page shows its empty state.
        Assert.True(Find(Centre + "Plane/mEmpty").activeSelf);
        Tap(Centre + "UI/btnparent/user");
        Tap(Plane + "user/modify");
        GameHost.Type(Find("Canvas/top/ModifyInfo/name"), "小明");
        GameHost.Type(Find("Canvas/top/ModifyInfo/birthday"), "2016-05-01");
        Tap("Canvas/top/ModifyInfo/save");
        Assert.Null(Find("Canvas/top/ModifyInfo"));
        Assert.Equal("小明", Text(Plane + "user/name"));
        // The new name is read back from the server, not from the page.
        Assert.Equal("小明", ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(StudentInfo.Get().mobile).AddMachineld()).Data.Name);
        // Cancelling the account calls the service line only once the risk is ticked.
        Tap(Plane + "user/cancel_account");
        Tap("Canvas/top/CancelAccount/plane/call");
        // Before the risk box is ticked, pressing call sends nothing to the native side.
        Assert.False(Logged("CancelAccountTakePhone"));
        Tap("Canvas/top/CancelAccount/plane/agree");
        Tap("Canvas/top/CancelAccount/plane/call");
        Assert.True(Logged("DoFromMainArr:CancelAccountTakePhone 4001234567"));
    }

    [Fact]
    public void FeedbackListsFaqsChatsAndSendsTextAndAPhoto()
    {
        EnterAsUser();
        Gate("btnSetting");
        Tap(Centre + "UI/btnparent/account");
        string faq = "Canvas/scene/feedback/plane/0/Scroll View/Viewport/Content/prefab(Clone)";
        // The FAQ rows arrive from the server and are waited for.
        StandIn.RunUntil(() => Find(faq) != null, 10);
        Assert.StartsWith("◆", Text(faq + "/up/text"));
        Tap(faq + "/up");
        // Tapping a question's header adds its answer text under it.
        Assert.NotNull(Find(faq + "/text_0"));

        Tap("Canvas/scene/feedback/tag1");
        string talk = "Canvas/scene/feedback/plane/FeedBackTalk_CallbackAndroid/";
        GameHost.Type(Find(talk + "input"), "孩子打不开游戏");
        Tap(talk + "send");
        Transform chat = Find(talk + "Scroll View/Viewport/Content").transform;
        // The sent text appears as one chat entry.
        Assert.Equal(1, chat.childCount);
        // The photo: the native camera call takes the non-phone branch; the device's answer is a picture file.
        Tap(talk + "camera");
        Assert.True(Logged("DoFromMainArr:TakePhoto !takePhoto"));
        string png = Path.Combine(Application.persistentDataPath, "photo.png");
        // A small PNG is written to the persistent data folder and its path sent as UpLoad, as the
        // device would answer the camera call.
        File.WriteAllBytes(png, new Texture2D(4, 4).EncodeToPNG());
        GameObject.Find("FeedBackTalk_CallbackAndroid").SendMessage("UpLoad", png);
        StandIn.RunUntil(() => Logged("上传图片成功"), 10);
        Assert.Equal(2, chat.childCount);
        toc_default<toc_data_feedback_list[]> list = ServerManager.Instance.Get<toc_data_feedback_list[]>(ServerUrl.ProblemFeedback, tos_default.New().AddUserId());
        Assert.Equal("孩子打不开游戏", list.Data[0].Context);
        // The server keeps the text as the first entry and the photo, with a picture URL, as the
        // second.
        Assert.False(string.IsNullOrEmpty(list.Data[1].PictureUrl));
    }

    [Fact]
    public void MedalWallShowsEarnedMedalsFirstAndUnlocked()
    {
        EnterAsUser();
        // Medal 5 is posted to the server before the wall opens; the reply callback does nothing.
        ServerManager.Instance.PostObjectAsync(ServerUrl.UpdateMedal + "userId=" + StudentInfo.Get().userid, new List<int> { 5 }, s => { });
        StandIn.Run(1f);
        Tap("Canvas/scene/TwoPack/btnMedal");
        string grid = "Canvas/scene/madelwall/scroll/Viewport/grid/";
        MadalwallItem first = Find(grid + "medalItem0").GetComponent<MadalwallItem>();
        // The earned medal heads the grid, unlocked, and is selected so its description fills the
        // left panel.
        Assert.Equal(5, first.Index);
        Assert.False(Find(grid + "medalItem0/lock").activeSelf);
        Assert.Equal(FormManager.config_medals[5].m_des, Text("Canvas/scene/madelwall/left/msg"));
        Assert.Equal("<color=green>已获得</color>", Text("Canvas/scene/madelwall/left/state"));
        // Tapping a locked medal switches the state line to not earned.
        Tap(grid + "medalItem1/lock");
        Assert.Equal("<color=red>未获得</color>", Text("Canvas/scene/madelwall/left/state"));
        Assert.Equal(34, Find(grid.TrimEnd('/')).transform.childCount);    // 39 less the five hidden ones
    }

    [Fact]
    public void AboutStacksPicturesUntilOneIsMissingAndShowsTheVersion()
    {
        EnterAsUser();
        Tap("Canvas/scene/TwoPack/btnMySelf");
        StandIn.Run(2f);
        Transform ctx = Find("Canvas/top/About/scroll/context").transform;
        // Only one picture is stacked, and the log names the second file, about_02.jpg.
        Assert.Equal(1, ctx.childCount);
        Assert.Equal("版本号：V" + Application.version, ctx.Find("jpg/versionTxt").GetComponent<Text>().text);
        Assert.True(Logged("about_02.jpg"));
        Tap("Canvas/top/About/btnReturn");
        Assert.Null(Find("Canvas/top/About"));
    }

    // An unpaid lesson of the map offers the activity; the activity-convert popup is opened as the course choice does
    // it for an exchange user.
    [Fact]
    public void JoinActivityBuyGoesThroughTheGateToTheShop()
    {
        EnterAsUser();
        // The popup is opened directly; a scale of one means its opening animation has finished.
        PopUIManager.Open(PopEnum.ActivityConvert);
        StandIn.Run(1f);
        Assert.Equal(Vector3.one, Find("Canvas/top/ActivityConvert").transform.localScale);
        Assert.Equal("蔬菜分一分", Text("Canvas/top/ActivityConvert/courses/5"));
        Tap("Canvas/top/ActivityConvert/close");
        string lesson = "Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/FindSameAndUnSame";
        // Tapping an unpaid lesson brings up the JoinActivity popup each time.
        Tap(lesson);
        Tap("Canvas/top/JoinActivity/join");
        Assert.True(Logged("DoFromMainArr:OpenWeChatSmallProgram"));
        Tap(lesson);
        Tap("Canvas/top/JoinActivity/buy");
        // Buy opens the gate itself, so only Answer is needed before the shop appears.
        Answer();
        Assert.NotNull(Find("Canvas/scene/shop"));
        Assert.Null(Find("Canvas/scene/TwoPack"));
    }

    [Fact]
    public void InAppPurchaseIsAnsweredUnpaidAndRestoreFindsNothing()
    {
        // Boot alone, without a user, is enough for the purchase flow.
        Game.Boot();
        // Listening after Boot keeps boot lines out of the checks.
        Listen();
        PurchaseManager pm = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
        // The store calls are behind an iPhone/macOS check; this desktop player takes neither, so the purchase
        // flow is driven as that branch does it.
        pm.SendMessage("InitPurchase");
        StandIn.Run(0.5f);
        Assert.True(Logged("haoran:初始化成功回调"));
        // The second product is chosen, and the coroutine is started by name with 1.
        pm.curProductId = pm.products[1].id;
        pm.StartCoroutine("InitAndPurchase", 1);
        StandIn.Run(0.5f);
        Assert.True(Logged("购买失败"));
        Assert.False(Logged("购买成功"));
        pm.StartCoroutine("InitAndRestore");
        StandIn.Run(0.5f);
        // Restore finishes and reports that it found nothing to continue.
        Assert.True(Logged("RestorePurchases continuing: False"));
    }
}
