using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 4: course select, TwoPack, ThreePack, preview/download/launch, results, time limit, app update.
// The blank prefabs lack their scene data (stations, toggles, tiles, result panel): each test gives the
// few pieces it needs to the loaded prefab asset, as the editor would have.
public class MenuTests
{
    // Lesson stations on the strip of an age: (game, GameType) pairs, left to right; tapping one calls ClkStation.
    static void Strip(int age, params object[] stations)
    {
        var asset = Resources.Load<GameObject>("ScenePrefab/TwoPack_ScrollRect" + age);
        for (int i = 0; i < stations.Length; i += 2)
        {
            var st = asset.transform.Find("s" + i / 2).GetComponent<TwoPackStation>();
            st.mGame = (string)stations[i];
            st.mGameType = (int)stations[i + 1];
            st.transform.localPosition = new Vector3(200 + 150 * i, 0, 0);
            st.gameObject.AddComponent<PrefabClick>().method = "ClkStation";
        }
    }

    static GameObject Bundle(string name) { return ABData.GetAb("prefab/online_prefab").LoadAsset<GameObject>(name); }

    // The course-select popup's three stage toggles (index 0..2).
    static void CourseToggles()
    {
        for (int i = 0; i < 3; i++)
        {
            var t = Bundle("CourseSelect").transform.Find("UI/content/toglayout/t" + (i + 1)).GetComponent<CourseSystemSelectItem>();
            t.index = i;
            t.gameObject.AddComponent<PrefabClick>().method = "ClkCourse";
        }
    }

    // Editor references of a prefab script: each Button/Image/Text/RectTransform/ParticleSystem field gets a
    // child of its name (number holders get four digit images).
    static void Wire(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!typeof(Component).IsAssignableFrom(f.FieldType)) continue;
            var child = c.transform.Find(f.Name);
            if (f.FieldType == typeof(RectTransform))
                for (int d = 0; d < 4; d++) child.Find("d" + d).GetComponent<Image>();
            f.SetValue(c, child.GetComponent(f.FieldType));
        }
    }

    static void Tap(string path) { GameHost.Tap(Game.Find(path)); StandIn.Run(0.5f); }
    static bool Shown(string path) { var g = Game.Find(path); return g != null && g.activeInHierarchy; }
    static string Persistent(string f) { return Path.Combine(Application.persistentDataPath, f); }

    static void Guest(bool skip = true)
    {
        LoginTests.Start();
        Strip(0, "FindSameAndUnSame", GameType.Body, "AddNumbers", GameType.Body, "CollectMedal", GameType.Body);
        Strip(1, "ThingSortOut", GameType.Body, "AnimalEatApple", GameType.Body);
        CourseToggles();
        Tap("Canvas/top/Contract/yes");
        Tap("Canvas/scene/LoginCtl/mBg/experience_button");
        StandIn.RunUntil(() => LoginTests.On("TwoPack"), 10);
        StandIn.Run(1);
        if (skip) Tap("Canvas/top/CourseSelect/UI/Button");
    }

    static void User()
    {
        LoginTests.Start();
        Strip(0, "FindSameAndUnSame", GameType.Body, "AddNumbers", GameType.Body);
        var item = Resources.Load<GameObject>("online_prefab/ThreePack").transform.Find("form_bg/items/Viewport/Content/prefab").GetComponent<ThreePackItem>();
        Wire(item);
        item.gameObject.AddComponent<PrefabClick>().method = "ClkGame";
        LoginTests.Register(LoginTests.NewPhone());
        Tap("Canvas/scene/LoginCtl/login_register/Button");
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => LoginTests.On("TwoPack"), 10);
        StandIn.Run(1);
        Tap("Canvas/top/CourseSelect/UI/Button");
    }

    [Fact]
    public void CourseSelectGivesTheGuestTheThreeFreeGamesOfTheStage()
    {
        Guest(false);
        Tap("Canvas/top/CourseSelect/UI/content/toglayout/t2");
        Assert.Null(Game.Find("Canvas/top/CourseSelect"));
        Assert.Equal(1, PlayerPrefs.GetInt("touries"));
        Assert.Equal(0, StudentInfo.Get().mDataGame[SceneEnum.ThingSortOut].status);
        Assert.Equal(0, StudentInfo.Get().mDataGame[SceneEnum.RabbitGoHome].status);
        Assert.Equal(1, StudentInfo.Get().mDataGame[SceneEnum.AnimalEatApple].status);
        Assert.Equal(1, StudentInfo.Get().mDataGame[SceneEnum.FindSameAndUnSame].status);
        Assert.Equal("L1基础课程", Game.Find("Canvas/scene/TwoPack/UI/class_select/bg/Text").GetComponent<Text>().text);
        Assert.True(Shown("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect1(Clone)/s0/ui_free"));
    }

    [Fact]
    public void LessonMapLocksStationsPastProgressAndGuestReturnsToLogin()
    {
        Guest();
        const string strip = "Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/";
        Assert.Null(Game.Find(strip + "s0/mLock"));
        Assert.NotNull(Game.Find(strip + "s1/mLock"));
        Assert.NotNull(Game.Find(strip + "s2/mLock"));
        Tap(strip + "s2");
        Assert.Null(Game.Find("Canvas/top/YesNo"));
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        // the guest has no side menu and no mode switch, but a way back to log in
        Assert.Null(Game.Find("Canvas/scene/TwoPack/UI/btnBuy"));
        Tap("Canvas/scene/TwoPack/UI/btnReturn");
        StandIn.Run(1);
        Assert.NotNull(Game.Find("Canvas/scene/LoginCtl/login_register"));
    }

    [Fact]
    public void FreeLessonIsPreviewedDownloadedCheckedAndLaunched()
    {
        Guest();
        string stale = Persistent("prefab/findsameandunsame_prefab");
        File.WriteAllText(stale, "stale");
        Tap("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/s0");
        Assert.Contains("下载", Game.Find("Canvas/top/YesNo/msg").GetComponent<Text>().text);
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => Game.Find("Canvas/top/GameShot/mNext") != null, 30);
        Assert.Equal(SceneEnum.FindSameAndUnSame, ApkInfo.g_begin_scene);
        var md5 = JsonMapper.ToObject(LoginTests.Post("/api/Resource/Resources?system=android&version=1.0.0", "[\"prefab/findsameandunsame_prefab\"]"))["Data"][0];
        Assert.Equal((string)md5["Md5Code"], MD5Tool.GetMD5HashFromFile(stale));
        Assert.True(File.Exists(Persistent("sound/findsameandunsame_sound.manifest")));
        Assert.True(File.Exists(Persistent("screenshort/findsameandunsame")));
        Tap("Canvas/top/GameShot/mNext");
        Assert.NotNull(Game.Find("Canvas/scene/gameParent/FindSameAndUnSame"));
        Assert.Same(Game.Find("Canvas/scene/gameParent/FindSameAndUnSame"), Global.instance.mCurrentGame);
        Assert.False(Game.Find("Canvas/scene/TwoPack").activeSelf);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
    }

    [Fact]
    public void PreviewOfflineSaysTheRequestFailedAndStartsNothing()
    {
        Guest();
        Tap("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/s0");
        string head = ServerManager.urlHead;
        ServerManager.urlHead = "http://127.0.0.1:1";
        try { Tap("Canvas/top/YesNo/yes"); StandIn.Run(1); }
        finally { ServerManager.urlHead = head; }
        Assert.Equal("网络请求失败", Game.Find("Canvas/top/TipServer/Text").GetComponent<Text>().text);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        Assert.Null(Global.instance.mCurrentGame);
    }

    [Fact]
    public void UnpaidLessonIsRefusedFromTheMenus()
    {
        User();
        // TwoPack: an unpaid lesson goes to the pay popup, never to the preview
        Tap("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/s0");
        StandIn.Run(1);
        Assert.True(Game.Find("Canvas/top/PayGame") != null || Game.Find("Canvas/top/JoinActivity") != null);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        PopUIManager.Close(PopEnum.PayGame); PopUIManager.Close(PopEnum.JoinActivity);
        // the mode switch opens ThreePack; its tiles to buy are refused the same way
        Tap("Canvas/scene/TwoPack/game_type");
        StandIn.Run(1);
        Assert.True(LoginTests.On("ThreePack"));
        Assert.False(LoginTests.On("TwoPack"));
        Assert.Equal(2, PrefsPort.GetGameType());
        ThreePackCtl.instance.ClkAge("3-4");
        var tile = Game.Find("Canvas/scene/ThreePack/form_bg/items/Viewport/Content/prefab(Clone)");
        Assert.Equal("freemode_icon_buy", tile.GetComponent<ThreePackItem>().mTag.sprite.name);
        GameHost.Tap(tile); StandIn.Run(1);
        Assert.NotNull(Game.Find("Canvas/top/PayGame"));
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        Tap("Canvas/scene/ThreePack/backbtn");
        Assert.True(LoginTests.On("TwoPack"));
    }

    [Fact]
    public void ThreePackTilesFollowAgeSkillAndStatus()
    {
        User();
        Tap("Canvas/scene/TwoPack/game_type");
        var info = StudentInfo.Get();
        info.mDataGame[SceneEnum.FindSameAndUnSame].status = 0;
        info.mDataGame[SceneEnum.CollectMedal].status = 2;
        ThreePackCtl.instance.ClkAge("3-4");
        ThreePackCtl.instance.ClkLeftBtn("set");
        int n = 0;
        foreach (var it in Game.Find("Canvas/scene/ThreePack").GetComponentsInChildren<ThreePackItem>())
        {
            if (it.name == "prefab") continue;
            n++;
            Assert.Equal("set", info.mDataGame[it.mScene].mAblity);
            Assert.Equal(0, info.mDataGame[it.mScene].mClass);
            if (it.mScene == SceneEnum.FindSameAndUnSame) Assert.Equal("ui_free", it.mTag.sprite.name);
            if (it.mScene == SceneEnum.CollectMedal) Assert.Equal("已支付", it.mTagText.text);
        }
        Assert.True(n > 0);
        foreach (var it in Game.Find("Canvas/scene/ThreePack").GetComponentsInChildren<ThreePackItem>())
            if (it.mScene == SceneEnum.FindSameAndUnSame && it.name != "prefab") GameHost.Tap(it.gameObject);
        StandIn.Run(0.5f);
        Tap("Canvas/top/YesNo/yes");
        Assert.NotNull(Game.Find("Canvas/top/GameShot"));
    }

    [Fact]
    public void GameOverSavesScoreCountsCoinsUploadsAndReturns()
    {
        Guest();
        var over = Resources.Load<GameObject>("prefab/Gameover/GameOver").GetComponent<GameOverCtl>();
        Wire(over);
        over.transform.Find("mBtnReturn").gameObject.AddComponent<PrefabClick>().method = "ClkReturn";
        over.transform.Find("mBtnReset").gameObject.AddComponent<PrefabClick>().method = "ClkReset";
        ApkInfo.g_begin_scene = SceneEnum.FindSameAndUnSame;
        SceneManager.Get().OpenGame();
        GlobalParam.ResetQuesCount();
        for (int i = 0; i < 9; i++) GlobalParam.AddQuesCorrect();
        GlobalParam.AddQuesError();
        int coins = StudentInfo.Get().mDataReward.coin, replays = 0;
        GameOverCtl.GetInstance().Show(3, () => replays++);
        StandIn.Run(4);
        // first pass of this game: new medals are shown first; a tap on the background closes them
        Assert.NotNull(Game.Find("Canvas/GameOver/reward"));
        Tap("Canvas/GameOver/mBtnBg");
        StandIn.RunUntil(() => Shown("Canvas/GameOver/mBtnReset") && StudentInfo.Get().mDataReward.coin == coins + 9, 30);
        var data = StudentInfo.Get().mDataGame[SceneEnum.FindSameAndUnSame];
        Assert.Equal(90, data.mCurrentScore);
        Assert.Equal(1, data.mPassCount);
        Assert.Equal(coins + 9, StudentInfo.Get().mDataReward.coin);
        Assert.Contains("\"mCurrentScore\":90", PlayerPrefs.GetString("userid=-1/AndroidGameData-FindSameAndUnSame"));
        Tap("Canvas/GameOver/mBtnReset");
        Assert.Equal(1, replays);
        GameOverCtl.GetInstance().Show(3, () => replays++);
        StandIn.Run(4);
        if (Game.Find("Canvas/GameOver/reward") != null) Tap("Canvas/GameOver/mBtnBg");
        StandIn.RunUntil(() => Shown("Canvas/GameOver/mBtnReturn") && StudentInfo.Get().mDataReward.coin == coins + 18, 30);
        Tap("Canvas/GameOver/mBtnReturn");
        Assert.Null(Global.instance.mCurrentGame);
        Assert.True(Game.Find("Canvas/scene/TwoPack").activeSelf);
        // the coin counter on TwoPack shows the new total (GlobalParam.ComMoney)
        Func<int, string> digit = i => Game.Find("Canvas/scene/TwoPack/UI/mImgCoin/mImg" + i).GetComponent<Image>().sprite.name;
        Assert.Equal((coins + 18).ToString(), digit(0) + digit(1));
    }

    [Fact]
    public void DailyPlayTimeCountsWhileAGameRunsAndPastTheCapNoLessonOpens()
    {
        User();
        var info = StudentInfo.Get();
        int before = info.playTime.count_time;
        ApkInfo.g_begin_scene = SceneEnum.FindSameAndUnSame;
        SceneManager.Get().OpenGame();
        StandIn.Run(5);
        Assert.True(info.playTime.count_time > before);
        TopTitleCtl.instance.OnClkReturn();
        StandIn.Run(1);
        int t = info.playTime.count_time;
        StandIn.Run(3);
        Assert.Equal(t, info.playTime.count_time);

        info.mDataGame[SceneEnum.FindSameAndUnSame].status = 2;
        info.playTime.count_time = 600;
        Tap("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/s0");
        Tap("Canvas/top/YesNo/yes");
        Assert.Contains("每天学习时间达到最大", Game.Find("Canvas/top/PopTip/msg").GetComponent<Text>().text);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
    }

    [Fact]
    public void ANewerAppVersionOpensTheUpdatePopup()
    {
        GameServer.GameServerStub.LatestApk = new System.Collections.Generic.Dictionary<string, object> {
            { "FilePath", "http://127.0.0.1/app.apk" }, { "Md5", "" }, { "Version", "1.0.1" },
            { "Introduction", "新课程" }, { "Size", "10M" }, { "ForcedUpdating", false } };
        try { LoginTests.Start(); }
        finally { GameServer.GameServerStub.LatestApk = null; }
        Assert.Equal("1.0.1", Game.Find("Canvas/top/UpdateApk/version").GetComponent<Text>().text);
        Tap("Canvas/top/UpdateApk/close");
        Assert.Null(Game.Find("Canvas/top/UpdateApk"));
        LoginTests.Start();
        Assert.Null(Game.Find("Canvas/top/UpdateApk"));
    }
}
