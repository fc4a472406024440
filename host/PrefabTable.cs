using System;
using System.Collections.Generic;
using UnityEngine;

// The one piece of scene data kept from the absent prefabs: which project scripts a prefab carries, and the
// button callbacks its editor wiring gave ("child/path=Method"). Scripts are named, so a file not yet in the
// build leaves its prefab blank.
public static class PrefabTable
{
    static readonly string[][] Entries =
    {
        // popups: online_prefab/<PopEnum>
        new[] { "online_prefab/Contract", "PopContractCtl", "yes=ClkYes", "no=ClkNo", "look=ClkLook", "look_protect=ClkLookProtect" },
        new[] { "online_prefab/YesNo", "PopYesNoCtl" },
        new[] { "online_prefab/PopTip", "PopTipCtl" },
        new[] { "online_prefab/UserAccount", "PopUserAccount" },
        new[] { "online_prefab/UserAccountProtect", "PopUserAccountProtect" },
        new[] { "online_prefab/UpdateApk", "PopUpdateApk" },
        new[] { "online_prefab/CourseSelect", "CourseSystemSelectCtl" },
        new[] { "online_prefab/GameShot", "PopGameShotCtl" },
        new[] { "online_prefab/About", "PopAboutCtl" },
        new[] { "online_prefab/CancelAccount", "PopCancelAccount" },
        new[] { "online_prefab/JoinActivity", "PopJoinActivityCtrl" },
        new[] { "online_prefab/ActivityConvert", "PopActvityCovert" },
        new[] { "online_prefab/LockChild", "LockChildCtl" },
        new[] { "online_prefab/PayGame", "PopPayGame" },
        new[] { "online_prefab/PayMent", "PopPayMent" },
        new[] { "online_prefab/ModifyInfo", "PopModifyInfo" },
        new[] { "online_prefab/TrainShot", "PopTestSystemShot" },
        // scenes
        new[] { "ScenePrefab/TwoPack", "TwoPackCtl" },
        new[] { "online_prefab/ThreePack", "ThreePackCtl" },
        new[] { "online_prefab/study_info", "StudyInfoCtl" },
        new[] { "online_prefab/feedback", "FeedBackCtl" },
        new[] { "online_prefab/shop", "ShopCtl" },
        new[] { "online_prefab/madelwall", "MadelwallCtrl" },
        new[] { "prefab/Gameover/GameOver", "GameOverCtl" },
    };

    // Each game's ScenePrefab/<SceneEnum> carries its controller.
    static readonly string[][] Games =
    {
    };

    public static void Register()
    {
        var game = typeof(Global).Assembly;
        foreach (var e in Entries) Add(game, e);
        foreach (var e in Games) Add(game, new[] { "ScenePrefab/" + e[0] }.Concat(e, 1));
    }

    static string[] Concat(this string[] a, string[] b, int from)
    {
        var l = new List<string>(a);
        for (int i = from; i < b.Length; i++) l.Add(b[i]);
        return l.ToArray();
    }

    static void Add(System.Reflection.Assembly game, string[] e)
    {
        var types = new List<Type>();
        var clicks = new List<string>();
        for (int i = 1; i < e.Length; i++)
        {
            if (e[i].Contains("=")) { clicks.Add(e[i]); continue; }
            var t = game.GetType(e[i]);
            if (t != null) types.Add(t);
        }
        StandIn.RegisterPrefab(e[0], types.ToArray(), clicks.ToArray());
    }
}
