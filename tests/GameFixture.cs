using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game the way the host does, in a fresh run directory each time, against one server stand-in.
public static class Game
{
    static GameServer.GameServerStub sServer;

    public static GameHost Boot(float seconds = 3f)
    {
        lock (typeof(Game)) GameHost.EnsureServer(ref sServer);
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        var host = new GameHost(dir);
        host.Boot(seconds);
        return host;
    }

    public static GameObject Find(string path) { return GameHost.Find(path); }

    // Boots, accepts the agreement and enters as a guest: the menu opens.
    public static void EnterAsGuest()
    {
        Boot();
        GameHost.Tap(Find("Canvas/top/Contract/yes"));
        GameHost.Tap(Find("Canvas/scene/LoginCtl/mBg/experience_button"));
        StandIn.RunUntil(() => SceneManager.Get().Curent != null && SceneManager.Get().Curent.Scene != SceneBaseEnum.Login, 30);
    }

    // Boots, accepts the agreement, enters as a guest (the menu opens), then opens the game the way the preview's
    // Next does: SceneManager.OpenGame with ApkInfo.g_begin_scene set. Returns the running game's root.
    public static GameObject Launch(SceneEnum scene)
    {
        EnterAsGuest();
        GameHost.Tap(Find("Canvas/top/CourseSelect/UI/Button"));
        ApkInfo.g_begin_scene = scene;
        SceneManager.Get().OpenGame();
        StandIn.Run(1f);
        return Global.instance.mCurrentGame;
    }

    // The stars the top title shows (one for each level passed).
    public static int Stars() { return Find("Canvas/top/TopTitle/root/stars").transform.childCount; }

    // Boots, accepts the agreement and registers a new phone through LoginCtl (code, then no referral code):
    // the lesson map opens for that child.
    public static void EnterAsUser()
    {
        Boot(0.1f);
        StandIn.RunUntil(() => Find("Canvas/top/Contract/yes") != null, 60);
        LoginTests.Register(LoginTests.NewPhone(), null, 3f);
        GameHost.Tap(Find("Canvas/scene/LoginCtl/login_register/Button"));
        StandIn.Run(0.5f);
        GameHost.Tap(Find("Canvas/top/YesNo/yes"));
        StandIn.RunUntil(() => Find("Canvas/scene/TwoPack") != null && Find("Canvas/scene/TwoPack").activeSelf, 30);
        StandIn.Run(1f);
        Xunit.Assert.NotEqual(-1, StudentInfo.Get().userid);
    }

    // The last test result the server holds for the child (Records and Report), its records checked against the
    // questions asked and each one's right/wrong counts.
    public static JsonData PostedTest(string[] ids, int[,] counts)
    {
        var toc = JsonMapper.ToObject(new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 }
            .DownloadString(ServerManager.urlHead + "/api/MathEvaluate/GetEvaluateByUserId?userId=" + StudentInfo.Get().userid));
        var up = JsonMapper.ToObject((string)toc["JsonValue"]);
        Assert.Equal(ids.Length, up["Records"].Count);
        for (int i = 0; i < ids.Length; i++)
        {
            JsonData r = up["Records"][i];
            Assert.Equal(ids[i] + " " + counts[i, 0] + "/" + counts[i, 1], (string)r["question_id"] + " " + (int)r["correct_count"] + "/" + (int)r["error_count"]);
        }
        return up;
    }

    // A registered child on the lesson map opens a test the way its tile does once the buy check has passed: the
    // cover popup (PopEnum.TrainShot) for that test and its next button. Returns the running ChildSceneCtl.
    public static ChildSceneCtl OpenTest(TestSystemEnum test)
    {
        EnterAsUser();
        (PopUIManager.Open(PopEnum.TrainShot) as PopTestSystemShot).Flush(test);
        StandIn.RunUntil(() => Find("Canvas/top/TrainShot/mNext") != null, 30);
        GameHost.Tap(Find("Canvas/top/TrainShot/mNext"));
        StandIn.RunUntil(() => ChildSceneCtl.Get() != null, 10);
        return ChildSceneCtl.Get();
    }
}
