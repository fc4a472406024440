using System;
using System.IO;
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
        bool sent = false;
        Action<string> listen = s => { if (s.Contains("Callback_VerifyCode")) sent = true; };
        Debug.Printed += listen;
        StandIn.RunUntil(() => Find("Canvas/top/Contract/yes") != null, 60);
        GameHost.Tap(Find("Canvas/top/Contract/yes"));
        string phone = "139" + new System.Random().Next(10000000, 99999999);
        string lr = "Canvas/scene/LoginCtl/login_register/";
        GameHost.Type(Find(lr + "phone_number"), phone);
        GameHost.Tap(Find(lr + "get_number"));
        StandIn.RunUntil(() => sent, 10);
        Debug.Printed -= listen;
        toc_default<string> code = ServerManager.Instance.Get<string>(ServerUrl.VerifyCode, tos_default.New().AddPhone(phone));
        GameHost.Type(Find(lr + "phone_accept"), JsonManager.Json2Object<toc_verifycode>(code.Data).VerifyCode);
        GameHost.Tap(Find(lr + "Button"));
        StandIn.Run(3f);
        GameHost.Tap(Find(lr + "Button"));
        StandIn.Run(0.5f);
        GameHost.Tap(Find("Canvas/top/YesNo/yes"));
        StandIn.RunUntil(() => Find("Canvas/scene/TwoPack") != null && Find("Canvas/scene/TwoPack").activeSelf, 30);
        StandIn.Run(1f);
        Xunit.Assert.NotEqual(-1, StudentInfo.Get().userid);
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
