/*
 * Drives the login scene end to end. Each test boots the game through Start, taps and types into
 * UI objects found by hierarchy path, and advances run time with StandIn.Run or RunUntil. It then
 * asserts on the objects, on PlayerPrefs and on StudentInfo. Server and Post call the HTTP server
 * named by the GAME_SERVER environment variable directly, to read the SMS code or to seed account
 * data that the game fetches later. MenuTests reuses Start, Register, NewPhone, Post and On, and a
 * restart with StandIn.RunDirectory lets a test see what the previous run saved.
 */
using System;
using System.Net;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The login screen's jobs, through LoginCtl and the server stand-in.
public class LoginTests
{
    /// <summary>
    /// Prefix of the login/register panel; tests append child names such as Button, phone_number
    /// and phone_accept.
    /// </summary>
    const string Login = "Canvas/scene/LoginCtl/login_register/";

    // Boots (fresh run folder unless dir is given) and runs until the login screen or a menu is up.
    public static void Start(string dir = null)
    {
        if (dir == null) Game.Boot(0.1f); else new GameHost(dir).Boot(0.1f);
        // Waits up to 60 for any of three screens: the login button on a fresh or logged-out
        // start, or TwoPack or ThreePack when a saved phone logs in by itself.
        StandIn.RunUntil(() => Game.Find(Login + "Button") != null || Game.Find("Canvas/scene/TwoPack") != null
            || Game.Find("Canvas/scene/ThreePack") != null, 60);
        // Gives popups raised after that screen, such as the agreement or the update popup, time
        // to appear before the caller looks for them.
        StandIn.Run(1.5f);
    }

    /// <summary>
    /// "13" plus a random number from 100000000 to 999999998 (Next's upper bound is exclusive),
    /// e.g. 13123456789, so repeated runs usually register a new account.
    /// </summary>
    public static string NewPhone() { return "13" + new System.Random().Next(100000000, 999999999); }

    /// <summary>
    /// Concatenates GAME_SERVER and path without a separator, so callers pass paths beginning with
    /// '/'.
    /// </summary>
    public static string Server(string path)
    {
        using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
            return wc.DownloadString(Environment.GetEnvironmentVariable("GAME_SERVER") + path);
    }

    /// <summary>
    /// Same server as Server, but sends body as JSON and returns the response text; used to seed
    /// coins and medals and to read resource checksums.
    /// </summary>
    public static string Post(string path, string body)
    {
        using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
        {
            wc.Headers[HttpRequestHeader.ContentType] = "application/json";
            return wc.UploadString(Environment.GetEnvironmentVariable("GAME_SERVER") + path, body);
        }
    }

    // The code the server sent to this phone (what the user reads from the SMS).
    static string SmsCode(string phone)
    {
        // The response's Data field is itself a JSON string, so it is parsed a second time to
        // reach VerifyCode.
        var d = JsonMapper.ToObject(Server("/api/UserInfo/VerifyCode?phone=" + phone));
        // Any Code other than 1 gives null, which keeps Register's RunUntil polling.
        return (int)d["Code"] == 1 ? (string)JsonMapper.ToObject((string)d["Data"])["VerifyCode"] : null;
    }

    /// <summary>
    /// Each tap is followed by 0.5 of run time so the UI has reacted before the next step looks at
    /// it.
    /// </summary>
    static void Tap(string path) { GameHost.Tap(Game.Find(path)); StandIn.Run(0.5f); }
    /// <summary>
    /// Null when the TipServer popup is absent, so tests compare its text without a separate
    /// existence check.
    /// </summary>
    static string TipText() { var t = Game.Find("Canvas/top/TipServer/Text"); return t == null ? null : t.GetComponent<Text>().text; }

    // Accepts the agreement, types the phone, gets a code and taps log in / register.
    public static void Register(string phone, string code = null, float after = 2.5f)
    {
        // Assumes a fresh start with the agreement popup showing.
        Tap("Canvas/top/Contract/yes");
        GameHost.Type(Game.Find(Login + "phone_number"), phone);
        Tap(Login + "get_number");
        string sms = null;
        // Polls for up to 10 until the get_number request has produced a code; sms is assigned
        // inside the lambda so the code found is kept.
        StandIn.RunUntil(() => (sms = SmsCode(phone)) != null, 10);
        // A caller-supplied code wins over the real one, which is how the wrong-code test gets its
        // bad code sent.
        GameHost.Type(Game.Find(Login + "phone_accept"), code ?? sms);
        Tap(Login + "Button");
        // after defaults to 2.5 for the login request; 0 returns right after the tap's own 0.5.
        StandIn.Run(after);
    }

    /// <summary>
    /// Checks existence only, so an inactive scene such as TwoPack while a game runs still counts.
    /// </summary>
    public static bool On(string scene) { return Game.Find("Canvas/scene/" + scene) != null; }

    [Fact]
    public void AgreementAcceptedIsSavedAndNotAskedAgain()
    {
        Start();
        Tap("Canvas/top/Contract/yes");
        Assert.Null(Game.Find("Canvas/top/Contract"));
        // Same run folder, so the accepted agreement saved above is read back and its popup is not
        // shown again.
        Start(StandIn.RunDirectory);
        Assert.NotNull(Game.Find(Login + "Button"));
        Assert.Null(Game.Find("Canvas/top/Contract"));
    }

    [Fact]
    public void AgreementRefusedQuitsAndItsLinksOpenTheAccountPopups()
    {
        Start();
        Tap("Canvas/top/Contract/look");
        Assert.NotNull(Game.Find("Canvas/top/UserAccount").GetComponent<PopUserAccount>());
        Tap("Canvas/top/Contract/look_protect");
        Assert.NotNull(Game.Find("Canvas/top/UserAccountProtect").GetComponent<PopUserAccountProtect>());
        // Checked before refusing, so the quit asserted below comes from the no button alone.
        Assert.False(StandIn.QuitRequested);
        Tap("Canvas/top/Contract/no");
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void NewUserWithReferralCodeEntersTheLessonMap()
    {
        Start();
        string phone = NewPhone();
        Register(phone);
        // After a first registration the panel shows the referral field and relabels the button
        // instead of entering the map, so a second tap is needed.
        Assert.True(Game.Find(Login + "recommend_number").activeSelf);
        Assert.Equal("开始学习", Game.Find(Login + "Button/Text").GetComponent<Text>().text);
        GameHost.Type(Game.Find(Login + "recommend_number"), "FRIEND01");
        Tap(Login + "Button");
        StandIn.RunUntil(() => On("TwoPack"), 10);
        Assert.True(On("TwoPack"));
        // The phone is kept under AutoLoginPhone; the logout test expects it emptied.
        Assert.Equal(phone, PlayerPrefs.GetString("AutoLoginPhone"));
        // a new account has GuidePage 1: the course-select popup follows
        Assert.NotNull(Game.Find("Canvas/top/CourseSelect"));
    }

    [Fact]
    public void NewUserWithoutReferralCodeIsAskedFirst()
    {
        Start();
        Register(NewPhone());
        // Second tap with the referral field empty raises a YesNo prompt that names the referral
        // code.
        Tap(Login + "Button");
        Assert.Contains("推荐码", Game.Find("Canvas/top/YesNo/msg").GetComponent<Text>().text);
        // No stays on the panel; the button must be tapped again to get the prompt back.
        Tap("Canvas/top/YesNo/no");
        Assert.False(On("TwoPack"));
        Tap(Login + "Button");
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => On("TwoPack"), 10);
        Assert.True(On("TwoPack"));
    }

    [Fact]
    public void EmptyPhoneEmptyCodeAndWrongCodeAreRefused()
    {
        Start();
        Tap("Canvas/top/Contract/yes");
        Tap(Login + "Button");
        Assert.Equal("请填写电话号码！", TipText());
        Tap(Login + "get_number");
        // This message lacks the final '！' of the login button's, so the exact string shows which
        // button raised it.
        Assert.Equal("请填写电话号码", TipText());
        GameHost.Type(Game.Find(Login + "phone_number"), NewPhone());
        Tap(Login + "Button");
        Assert.Equal("请填写验证码", TipText());
        GameHost.Type(Game.Find(Login + "phone_accept"), "000000x");
        Tap(Login + "Button");
        // No code was requested, so the typed one is refused before anything is sent, and mMask
        // stays inactive.
        Assert.Equal("请先获取验证码", TipText());
        Assert.False(Game.Find("Canvas/scene/LoginCtl/mMask").activeSelf);
        Assert.False(On("TwoPack"));
    }

    [Fact]
    public void WrongCodeIsRefusedWithTheServersMessage()
    {
        Start();
        // The bad code goes to the server and after is 0, so the tip and phone field are read
        // straight after the reply.
        Register(NewPhone(), "99999x", 0);
        Assert.Equal("验证码错误", TipText());
        Assert.True(Game.Find(Login + "phone_number").activeSelf);
    }

    [Fact]
    public void SavedPhoneLogsInOnTheNextStartWithTheServersDataAndGameType()
    {
        Start();
        Register(NewPhone());
        Tap(Login + "Button");
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => On("TwoPack"), 10);
        int id = StudentInfo.Get().userid;
        // Seeds 37 coins and medal 2 on the server and GameType 2 under the userid-scoped key,
        // then saves so the restart reads them.
        Post("/api/UserInfo/UploadCheckMedal", "{\"userId\":" + id + ",\"coin\":37,\"medal\":2}");
        PlayerPrefs.SetInt("userid=" + id + "/GameType", 2);
        PlayerPrefs.Save();

        // Restart in the same folder: the saved phone logs in without the panel, GameType 2 opens
        // ThreePack, and coins and medal status come from the server.
        Start(StandIn.RunDirectory);
        StandIn.RunUntil(() => On("ThreePack"), 10);
        Assert.True(On("ThreePack"));
        Assert.Null(Game.Find("Canvas/scene/LoginCtl"));
        Assert.Equal(id, StudentInfo.Get().userid);
        Assert.Equal(37, StudentInfo.Get().mDataReward.coin);
        Assert.Equal(1, StudentInfo.Get().mDataGame[SceneEnum.CollectMedal].status);
    }

    [Fact]
    public void GuestEntersTheLessonMapAndChoosesACourse()
    {
        Start();
        Tap("Canvas/top/Contract/yes");
        // The guest gets userid -1, which also scopes the guest's PlayerPrefs keys used in
        // MenuTests.
        Tap("Canvas/scene/LoginCtl/mBg/experience_button");
        StandIn.RunUntil(() => On("TwoPack"), 10);
        Assert.Equal(-1, StudentInfo.Get().userid);
        Assert.NotNull(Game.Find("Canvas/top/CourseSelect").GetComponent<CourseSystemSelectCtl>());
    }

    [Fact]
    public void ParentCentreExitLogsOutToTheLoginScreen()
    {
        Start();
        Register(NewPhone());
        Tap(Login + "Button");
        Tap("Canvas/top/YesNo/yes");
        StandIn.RunUntil(() => On("TwoPack"), 10);
        StandIn.Run(1);
        // Closes the course-select popup a new account gets, so the map's buttons can be tapped.
        Tap("Canvas/top/CourseSelect/UI/Button");
        // the map's side button "家长": the parent gate's sum, then the parent centre
        Tap("Canvas/scene/TwoPack/UI/btnSetting");
        // The question's words 0 and 2 are the operands and their product is typed; a question
        // whose first and third words are 3 and 4 gets 12.
        string[] q = Game.Find("Canvas/top/LockChild/question").GetComponent<Text>().text.Split(' ');
        GameHost.Type(Game.Find("Canvas/top/LockChild/input"), (int.Parse(q[0]) * int.Parse(q[2])).ToString());
        Tap("Canvas/top/LockChild/ok");
        StandIn.Run(1);
        Assert.True(Global.instance.isParentStatus);
        // the parent centre's user page: the cancel-account popup, then log out on the exit page
        const string user = "Canvas/scene/study_info/Plane/Scroll View/Viewport/user/";
        Tap("Canvas/scene/study_info/UI/btnparent/user");
        Tap(user + "cancel_account");
        Assert.NotNull(Game.Find("Canvas/top/CancelAccount").GetComponent<PopCancelAccount>());
        // Closing the cancel-account popup must leave the parent centre usable for the exit below.
        Tap("Canvas/top/CancelAccount/close");
        Assert.Null(Game.Find("Canvas/top/CancelAccount"));
        Tap(user + "exit");
        Tap("Canvas/scene/study_info/exit/yes");
        StandIn.Run(1);
        Assert.NotNull(Game.Find(Login + "Button"));
        Assert.False(On("TwoPack"));
        // Logging out empties AutoLoginPhone, so the next Start shows the login panel again.
        Assert.Equal("", PlayerPrefs.GetString("AutoLoginPhone"));
        Assert.False(Global.instance.isParentStatus);
    }
}
