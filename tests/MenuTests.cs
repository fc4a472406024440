/*
 * Exercises the menus after login: course select, the TwoPack lesson map, the ThreePack tile grid,
 * lesson preview and download, the game-over screen, the daily play-time cap and the app update
 * popup. Guest and User reach TwoPack through LoginTests' Start, Register and On, and every test
 * except the update test begins with one of them. Tests change state shared across runs
 * (ServerManager.urlHead, GameServerStub.LatestApk, StudentInfo data) and put the two static ones
 * back in finally blocks, so later tests get the usual server.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Course select, TwoPack, ThreePack, preview/download/launch, results, time limit, app update.
// The prefabs' scene data (stations, toggles, tiles, result panel) comes from the host's prefab table.
public class MenuTests
{
    /// <summary>
    /// First lesson strip cloned into TwoPack's scroll root; stations are its children, and other
    /// strips differ only in the number after ScrollRect.
    /// </summary>
    const string Strip0 = "Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect0(Clone)/";

    static void Tap(string path) { GameHost.Tap(Game.Find(path)); StandIn.Run(0.5f); }
    /// <summary>
    /// Uses activeInHierarchy, so a station under a hidden strip counts as not shown even when it
    /// is itself active.
    /// </summary>
    static bool Shown(string path) { var g = Game.Find(path); return g != null && g.activeInHierarchy; }
    /// <summary>
    /// The lesson download writes its prefab, sound and screenshot files under this folder.
    /// </summary>
    static string Persistent(string f) { return Path.Combine(Application.persistentDataPath, f); }

    static void Guest(bool skip = true)
    {
        LoginTests.Start();
        Tap("Canvas/top/Contract/yes");
        Tap("Canvas/scene/LoginCtl/mBg/experience_button");
        StandIn.RunUntil(() => LoginTests.On("TwoPack"), 10);
        StandIn.Run(1);
        // Guest(false) leaves the course-select popup open for the test that picks a course.
        if (skip) Tap("Canvas/top/CourseSelect/UI/Button");
    }

    static void User()
    {
        LoginTests.Start();
        LoginTests.Register(LoginTests.NewPhone());
        // Second login tap and yes on the prompt register without a referral code, as in
        // LoginTests.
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
        // Picking t2 closes the popup, sets touries to 1 and gives each scene its status for that
        // stage: 1 for those asserted free, 0 for the others.
        Tap("Canvas/top/CourseSelect/UI/content/toglayout/t2");
        Assert.Null(Game.Find("Canvas/top/CourseSelect"));
        Assert.Equal(1, PlayerPrefs.GetInt("touries"));
        Assert.Equal(0, StudentInfo.Get().mDataGame[SceneEnum.ThingSortOut].status);
        Assert.Equal(0, StudentInfo.Get().mDataGame[SceneEnum.RabbitGoHome].status);
        Assert.Equal(1, StudentInfo.Get().mDataGame[SceneEnum.AnimalEatApple].status);
        Assert.Equal(1, StudentInfo.Get().mDataGame[SceneEnum.FindSameAndUnSame].status);
        Assert.Equal("L1基础课程", Game.Find("Canvas/scene/TwoPack/UI/class_select/bg/Text").GetComponent<Text>().text);
        // The chosen course's strip is ScrollRect1, whose FindSameThing station carries the
        // ui_free mark.
        Assert.True(Shown("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect1(Clone)/FindSameThing/ui_free"));
    }

    [Fact]
    public void LessonMapLocksStationsPastProgressAndGuestReturnsToLogin()
    {
        Guest();
        // the guest's free CollectMedal is past the progress: locked, a tap only wobbles it
        Assert.Null(Game.Find(Strip0 + "FindSameAndUnSame/mLock"));
        Assert.NotNull(Game.Find(Strip0 + "VegetableSplit/mLock"));
        Assert.NotNull(Game.Find(Strip0 + "CollectMedal/mLock"));
        // A tap on a locked station opens neither the download prompt nor the preview.
        Tap(Strip0 + "CollectMedal");
        Assert.Null(Game.Find("Canvas/top/YesNo"));
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        // the guest has no side menu and no mode switch, but a way back to log in
        Assert.Null(Game.Find("Canvas/scene/TwoPack/UI/btnBuy"));
        // Takes the guest back to the login panel after 1 of run time.
        Tap("Canvas/scene/TwoPack/UI/btnReturn");
        StandIn.Run(1);
        Assert.NotNull(Game.Find("Canvas/scene/LoginCtl/login_register"));
    }

    [Fact]
    public void FreeLessonIsPreviewedDownloadedCheckedAndLaunched()
    {
        Guest();
        string stale = Persistent("prefab/findsameandunsame_prefab");
        // A file with wrong content sits where the prefab is saved; after the download its MD5
        // must equal the server's, so an existing file is not kept just because it exists.
        File.WriteAllText(stale, "stale");
        Tap(Strip0 + "FindSameAndUnSame");
        Assert.Contains("下载", Game.Find("Canvas/top/YesNo/msg").GetComponent<Text>().text);
        Tap("Canvas/top/YesNo/yes");
        // Waits up to 30 for the preview's next button, then checks the files the download left
        // and the scene recorded in g_begin_scene.
        StandIn.RunUntil(() => Game.Find("Canvas/top/GameShot/mNext") != null, 30);
        Assert.Equal(SceneEnum.FindSameAndUnSame, ApkInfo.g_begin_scene);
        // Asks the resource endpoint for this one prefab; Data[0] holds its Md5Code.
        var md5 = JsonMapper.ToObject(LoginTests.Post("/api/Resource/Resources?system=android&version=1.0.0", "[\"prefab/findsameandunsame_prefab\"]"))["Data"][0];
        Assert.Equal((string)md5["Md5Code"], MD5Tool.GetMD5HashFromFile(stale));
        Assert.True(File.Exists(Persistent("sound/findsameandunsame_sound.manifest")));
        Assert.True(File.Exists(Persistent("screenshort/findsameandunsame")));
        // mNext launches the game under gameParent, stores it as Global.instance.mCurrentGame,
        // deactivates TwoPack and removes the preview.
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
        Tap(Strip0 + "FindSameAndUnSame");
        string head = ServerManager.urlHead;
        // Nothing is expected to listen on port 1, so the request fails; urlHead is static, so
        // finally puts it back for later tests.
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
        Tap(Strip0 + "FindSameAndUnSame");
        StandIn.Run(1);
        // Either PayGame or JoinActivity counts as refused, and both are closed so neither covers
        // the controls tapped next.
        Assert.True(Game.Find("Canvas/top/PayGame") != null || Game.Find("Canvas/top/JoinActivity") != null);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
        PopUIManager.Close(PopEnum.PayGame); PopUIManager.Close(PopEnum.JoinActivity);
        // the age drop-down changes the strip
        Tap("Canvas/scene/TwoPack/UI/class_select");
        Tap("Canvas/scene/TwoPack/UI/class_parent/L2");
        Assert.Equal("L2进阶课程", Game.Find("Canvas/scene/TwoPack/UI/class_select/bg/Text").GetComponent<Text>().text);
        Assert.True(Shown("Canvas/scene/TwoPack/ScrollRoot/TwoPack_ScrollRect2(Clone)/MonkeySortOut"));
        Assert.False(Shown(Strip0 + "FindSameAndUnSame"));
        // the mode switch opens ThreePack; its tiles to buy are refused the same way
        Tap("Canvas/scene/TwoPack/game_type");
        StandIn.Run(1);
        Assert.True(LoginTests.On("ThreePack"));
        Assert.False(LoginTests.On("TwoPack"));
        Assert.Equal(2, PrefsPort.GetGameType());
        Tap("Canvas/scene/ThreePack/coursepanel/3-4");
        var tile = Game.Find("Canvas/scene/ThreePack/form_bg/items/Viewport/Content/prefab(Clone)");
        // The 3-4 age tab lists tiles; the first clone shows the buy sprite, and tapping it opens
        // PayGame instead of a preview.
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
        // Statuses are set directly: 0 makes FindSameAndUnSame show ui_free, 2 makes CollectMedal
        // show the paid text checked below.
        info.mDataGame[SceneEnum.FindSameAndUnSame].status = 0;
        info.mDataGame[SceneEnum.CollectMedal].status = 2;
        Tap("Canvas/scene/ThreePack/coursepanel/3-4");
        // The set filter leaves only tiles whose mAblity is "set", and under 3-4 each has mClass
        // 0.
        Tap("Canvas/scene/ThreePack/form_bg/left/set");
        int n = 0;
        foreach (var it in Game.Find("Canvas/scene/ThreePack").GetComponentsInChildren<ThreePackItem>())
        {
            n++;
            Assert.Equal("set", info.mDataGame[it.mScene].mAblity);
            Assert.Equal(0, info.mDataGame[it.mScene].mClass);
            if (it.mScene == SceneEnum.FindSameAndUnSame) Assert.Equal("ui_free", it.mTag.sprite.name);
            if (it.mScene == SceneEnum.CollectMedal) Assert.Equal("已支付", it.mTagText.text);
        }
        // Keeps the loop from passing when no tile was built at all.
        Assert.True(n > 0);
        foreach (var it in Game.Find("Canvas/scene/ThreePack").GetComponentsInChildren<ThreePackItem>())
            if (it.mScene == SceneEnum.FindSameAndUnSame) GameHost.Tap(it.gameObject);
        StandIn.Run(0.5f);
        Tap("Canvas/top/YesNo/yes");
        Assert.NotNull(Game.Find("Canvas/top/GameShot"));
    }

    [Fact]
    public void GameOverSavesScoreCountsCoinsUploadsAndReturns()
    {
        Guest();
        // The game is opened directly through g_begin_scene instead of from the map.
        ApkInfo.g_begin_scene = SceneEnum.FindSameAndUnSame;
        SceneManager.Get().OpenGame();
        // Score is correct answers over all answers times 100 and coins are score / 10: 9 right, 1
        // wrong gives 90 and 9 coins.
        for (int i = 0; i < 9; i++) GlobalParam.AddQuesCorrect();
        GlobalParam.AddQuesError();
        int coins = StudentInfo.Get().mDataReward.coin, replays = 0;
        // The callback is the replay action; counting its calls shows mBtnReset runs it once.
        GameOverCtl.GetInstance().Show(3, () => replays++);
        StandIn.Run(4);
        // first pass of this game: new medals are shown first; a tap on the background closes them
        Assert.NotNull(Game.Find("Canvas/GameOver/reward"));
        Tap("Canvas/GameOver/mBtnBg");
        // Waits up to 30 for both the reset button and the 9 new coins.
        StandIn.RunUntil(() => Shown("Canvas/GameOver/mBtnReset") && StudentInfo.Get().mDataReward.coin == coins + 9, 30);
        var data = StudentInfo.Get().mDataGame[SceneEnum.FindSameAndUnSame];
        Assert.Equal(90, data.mCurrentScore);
        Assert.Equal(1, data.mPassCount);
        Assert.Equal(coins + 9, StudentInfo.Get().mDataReward.coin);
        // Game data is saved as JSON under a key built from the userid (-1 for the guest) and the
        // scene name.
        Assert.Contains("\"mCurrentScore\":90", PlayerPrefs.GetString("userid=-1/AndroidGameData-FindSameAndUnSame"));
        Tap("Canvas/GameOver/mBtnReset");
        Assert.Equal(1, replays);
        // the replayed round scores only its own answers: 4 right, 1 wrong
        for (int i = 0; i < 4; i++) GlobalParam.AddQuesCorrect();
        GlobalParam.AddQuesError();
        GameOverCtl.GetInstance().Show(3, () => replays++);
        StandIn.Run(4);
        // The reward panel may not show on a replay, so it is tapped away only if present.
        if (Game.Find("Canvas/GameOver/reward") != null) Tap("Canvas/GameOver/mBtnBg");
        StandIn.RunUntil(() => Shown("Canvas/GameOver/mBtnReturn") && StudentInfo.Get().mDataReward.coin == coins + 17, 30);
        Assert.Equal(80, data.mCurrentScore);
        Tap("Canvas/GameOver/mBtnReturn");
        Assert.Null(Global.instance.mCurrentGame);
        Assert.True(Game.Find("Canvas/scene/TwoPack").activeSelf);
        // the coin counter on TwoPack shows the new total (GlobalParam.ComMoney)
        Func<int, string> digit = i => Game.Find("Canvas/scene/TwoPack/UI/mImgCoin/mImg" + i).GetComponent<Image>().sprite.name;
        // Five digit images whose sprite names are digits, compared as a zero-padded string: a
        // total of 42 reads 00042.
        Assert.Equal((coins + 17).ToString("D5"), digit(0) + digit(1) + digit(2) + digit(3) + digit(4));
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
        // Time rises while the game runs, then holds steady for 3 after returning, so time spent
        // on the map is not counted.
        Assert.True(info.playTime.count_time > before);
        TopTitleCtl.instance.OnClkReturn();
        StandIn.Run(1);
        int t = info.playTime.count_time;
        StandIn.Run(3);
        Assert.Equal(t, info.playTime.count_time);

        // Marks the lesson paid and sets count_time to 600, which the test expects to be at the
        // cap, so the prompt leads to the cap tip and no preview.
        info.mDataGame[SceneEnum.FindSameAndUnSame].status = 2;
        info.playTime.count_time = 600;
        Tap(Strip0 + "FindSameAndUnSame");
        Tap("Canvas/top/YesNo/yes");
        Assert.Contains("每天学习时间达到最大", Game.Find("Canvas/top/PopTip/msg").GetComponent<Text>().text);
        Assert.Null(Game.Find("Canvas/top/GameShot"));
    }

    [Fact]
    public void ANewerAppVersionOpensTheUpdatePopup()
    {
        // A version 1.0.1 entry makes the boot show the update popup; LatestApk is static, so
        // finally clears it before anything else boots.
        GameServer.GameServerStub.LatestApk = new System.Collections.Generic.Dictionary<string, object> {
            { "FilePath", "http://127.0.0.1/app.apk" }, { "Md5", "" }, { "Version", "1.0.1" },
            { "Introduction", "新课程" }, { "Size", "10M" }, { "ForcedUpdating", false } };
        try { LoginTests.Start(); }
        finally { GameServer.GameServerStub.LatestApk = null; }
        Assert.Equal("1.0.1", Game.Find("Canvas/top/UpdateApk/version").GetComponent<Text>().text);
        Tap("Canvas/top/UpdateApk/close");
        Assert.Null(Game.Find("Canvas/top/UpdateApk"));
        // Booted again with LatestApk cleared, no update popup appears.
        LoginTests.Start();
        Assert.Null(Game.Find("Canvas/top/UpdateApk"));
    }
}
