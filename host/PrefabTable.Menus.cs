/*
 * Builds the menu screens' scene descriptions as string arrays. Each array starts with its asset
 * key, may name a root script next, then lists child, reference and click entries. MenuEntries
 * yields the TwoPack map, one lesson strip per age 0–2, ThreePack, CourseSelect and GameOver in
 * that order. Only the strips are derived from data, from OnePackCtl.mClass0..2; the other screens
 * are fixed layouts built with loops over their button sets.
 */
using System.Collections.Generic;

// Scene data kept from the absent prefabs of the login, TwoPack, ThreePack, course select, preview, game over: scripts, laid-out children ("+path:Type(field=value)"),
// editor references ("@[path:]Type.field=target") and editor-wired clicks ("path=Method", "path=Method(arg)").
public static partial class PrefabTable
{
    /// <summary>
    /// Course labels indexed by age 0–2, used as button texts in both TwoPack's class_parent list
    /// and ThreePack's course panel and course button.
    /// </summary>
    static readonly string[] sAges = { "L0启蒙课程", "L1基础课程", "L2进阶课程" };

    static IEnumerable<string[]> MenuEntries()
    {
        yield return TwoPack();
        for (int age = 0; age < 3; age++) yield return Strip(age);
        yield return ThreePack();
        yield return CourseSelect();
        yield return GameOver();
    }

    // The lesson map: its scroll root (the screen, its left edge the strips' origin), the age drop-down (editor-wired)
    // and the screenshot panel.
    static string[] TwoPack()
    {
        // ScrollRoot is pivoted on its left edge and moved left by half its 1423 width (-711.5).
        // The "+-" prefix marks objects that start hidden, here the class list and the screenshot
        // panel.
        var e = new List<string> { "ScenePrefab/TwoPack", "TwoPackCtl", "+ScrollRoot:Image,ScrollRect,RectTransform(pivot=0 0.5;sizeDelta=1423 800;localPosition=-711.5 0 0)", "+UI", "+UI/coin:Image",
            "+UI/class_select:Image,Button", "+UI/class_select/bg:Image", "+UI/class_select/bg/Text:Text", "+UI/class_select/bg/hand:Image",
            "+-UI/class_parent:Image", "UI/class_select=ClkCourseSelect",
            "+-shot:Image", "+shot/mShot:RawImage", "+shot/mButtonShot:Image,Button", "@TwoPackCtl.mShot=shot/mShot", "@TwoPackCtl.mButtonShot=shot/mButtonShot" };
        for (int i = 0; i < 3; i++)
        {
            string b = "UI/class_parent/L" + i;
            // Buttons L0..L2 stack downward 80 apart from y = -60 (-60, -140, -220), and each
            // passes its index to OnClkClass.
            e.Add("+" + b + ":Image,Button,RectTransform(localPosition=0 " + (-80 * i - 60) + " 0)");
            e.Add("+" + b + "/Text:Text(text=" + sAges[i] + ")");
            e.Add(b + "=OnClkClass(" + i + ")");
        }
        return e.ToArray();
    }

    // The lesson strip of an age: the games of OnePackCtl.mClass{age} in their order as lesson stations, with the
    // assessment tiles class{age}l1..l4 after each quarter of the lessons and the comprehensive one class{age}s last.
    static string[] Strip(int age)
    {
        var games = new List<string>();
        // Each entry is read up to its first '|'. Entries named None are dropped and take no
        // station.
        foreach (var s in age == 0 ? OnePackCtl.mClass0 : age == 1 ? OnePackCtl.mClass1 : OnePackCtl.mClass2)
            if (s.Split('|')[0] != "None") games.Add(s.Split('|')[0]);
        var stations = new List<string[]>();
        for (int i = 0; i < games.Count; i++)
        {
            stations.Add(new[] { games[i], GameType.Body.ToString() });
            // Tile k follows lesson (count*k+3)/4, the quarter point rounded up: with 10 games,
            // l1..l4 follow lessons 3, 5, 8 and 10. With 1 game all four follow lesson 1; with no
            // games only the comprehensive tile remains.
            for (int k = 1; k <= 4; k++)
                if (i + 1 == (games.Count * k + 3) / 4) stations.Add(new[] { "class" + age + "l" + k, GameType.SingleItem.ToString() });
        }
        stations.Add(new[] { "class" + age + "s", GameType.SingleItem.ToString() });

        // The width leaves 300 before the first station and 260 per station, matching x = 300 +
        // 260*i below; e.g. 15 stations give 4200. The left-middle pivot and anchors make the
        // strip extend rightward.
        int width = 300 + 260 * stations.Count;
        var e = new List<string> { "ScenePrefab/TwoPack_ScrollRect" + age,
            "+.:RectTransform(pivot=0 0.5;anchorMin=0 0.5;anchorMax=0 0.5;sizeDelta=" + width + " 800)",
            "+bg:Image", "+lesson:Image", "+lesson/classbg:Image,Button" };
        for (int i = 0; i < stations.Count; i++)
        {
            string n = stations[i][0];
            // Stations alternate between y = -120 on even indices and y = 40 on odd ones. mGame is
            // the station's own name.
            e.Add("+" + n + ":Image,TwoPackStation(mGame=" + n + ";mGameType=" + stations[i][1] + "),RectTransform(localPosition=" + (300 + 260 * i) + " " + (i % 2 == 0 ? -120 : 40) + " 0)");
            // Only game stations (Body) show their head; assessment tiles get it hidden.
            e.Add((stations[i][1] == GameType.Body.ToString() ? "+" : "+-") + n + "/head:Image");
            e.Add("+" + n + "/bgcolor:Image");
            e.Add(n + "=ClkStation");
        }
        e.Add("+bgfront:Image");
        return e.ToArray();
    }

    // The free-choice grid: age panel and skill buttons (editor-wired with their argument), the tile template.
    static string[] ThreePack()
    {
        // tile is the hidden template in the scroll content. The "@tile:" references below bind
        // ThreePackItem's fields on it to its own children.
        const string tile = "form_bg/items/Viewport/Content/prefab";
        var e = new List<string> { "online_prefab/ThreePack", "ThreePackCtl", "+bg:RawImage", "+title:Image,Button", "+backbtn:Image,Button",
            "+coursebtn:Image,Button", "+coursebtn/hand:Image", "+coursebtn/name:Text(text=" + sAges[0] + ")", "+coursepanel:Image",
            "+form_bg:Image", "+form_bg/left", "+form_bg/items:ScrollRect", "+form_bg/items/Viewport:Image", "+form_bg/items/Viewport/Content",
            "+-" + tile + ":Image", "+" + tile + "/mIconBg:Image", "+" + tile + "/mIcon:Image", "+" + tile + "/mTag:Image",
            "+" + tile + "/mTagText:Text", "+" + tile + "/mName:Text", tile + "=ClkGame" };
        foreach (var f in new[] { "mIconBg", "mIcon", "mTag", "mTagText", "mName" }) e.Add("@" + tile + ":ThreePackItem." + f + "=" + tile + "/" + f);
        string[] ages = { "3-4", "4-5", "5-6" };
        // Age buttons reuse the TwoPack spacing (-60, -140, -220), label themselves from sAges at
        // the same index, and pass their age text to ClkAge.
        for (int i = 0; i < 3; i++)
        {
            e.Add("+coursepanel/" + ages[i] + ":Image,Button,RectTransform(localPosition=0 " + (-80 * i - 60) + " 0)");
            e.Add("+coursepanel/" + ages[i] + "/Text:Text(text=" + sAges[i] + ")");
            e.Add("coursepanel/" + ages[i] + "=ClkAge(" + ages[i] + ")");
        }
        // areas and names are parallel arrays. Buttons sit at x = -600 and step down 90 from y =
        // 200 (200, 110, 20, -70, -160, -250).
        string[] areas = { "set", "number", "quantity", "shape", "space", "time" }, names = { "集合", "数", "量", "形", "空间", "时间" };
        for (int i = 0; i < areas.Length; i++)
        {
            // the chosen skill shows its button (alpha 1), the others are see-through: "set" at first
            e.Add("+form_bg/left/" + areas[i] + ":Image(color=1 1 1 " + (i == 0 ? 1 : 0) + "),Button,RectTransform(localPosition=-600 " + (200 - 90 * i) + " 0)");
            e.Add("+form_bg/left/" + areas[i] + "/Text:Text(text=" + names[i] + ")");
            e.Add("form_bg/left/" + areas[i] + "=ClkLeftBtn(" + areas[i] + ")");
        }
        return e.ToArray();
    }

    // The course-select popup: its three stage toggles, skip and the mini-program button.
    static string[] CourseSelect()
    {
        var e = new List<string> { "online_prefab/CourseSelect", "CourseSystemSelectCtl", "+UI", "+UI/smallprogram:Image", "+UI/smallprogram/button:Image,Button",
            "+UI/content:Image", "+UI/content/toglayout", "+UI/Button:Image,Button", "+UI/Button/Text:Text(text=跳过)" };
        // Toggles t1..t3 carry index 0..2, one less than their name, and all click into ClkCourse.
        for (int i = 1; i <= 3; i++)
        {
            string t = "UI/content/toglayout/t" + i;
            e.Add("+" + t + ":Image,CourseSystemSelectItem(index=" + (i - 1) + ")");
            e.Add("+" + t + "/Label:Text");
            e.Add("+" + t + "/Text:Text");
            e.Add(t + "=ClkCourse");
        }
        return e.ToArray();
    }

    // The results panel: its editor references (number holders with their digit images), Return / Reset / Next.
    static string[] GameOver()
    {
        // Return, Reset and Next clicks are named by the objects mBtnReturn, mBtnReset and
        // mBtnNext, which are created as children just below.
        var e = new List<string> { "prefab/Gameover/GameOver", "GameOverCtl", "+mBtnBg:Image,Button", "+over", "+over/root:Image",
            "+mRtranCoin:Image", "mBtnReturn=ClkReturn", "mBtnReset=ClkReset", "mBtnNext=ClkNext" };
        foreach (var b in new[] { "mBtnReturn", "mBtnReset", "mBtnNext" }) e.Add("+" + b + ":Image,Button");
        foreach (var p in new[] { "mEffectShow0", "mEffectShow1", "mEffectCoinBegin", "mEffect0", "mEffect1", "mEffect2" }) e.Add("+" + p + ":ParticleSystem");
        // Each of the nine holders under over/root is bound to the GameOverCtl field of the same
        // name. All but mRtranCount0 and mRtranCount2 get four digit images, 0–3.
        foreach (var r in new[] { "mRtranScore", "mRtranScoreMax", "mRtranTime0", "mRtranTime1", "mRtranTimeMax0", "mRtranTimeMax1", "mRtranCount0", "mRtranCount1", "mRtranCount2" })
        {
            e.Add("+over/root/" + r);
            if (r != "mRtranCount0" && r != "mRtranCount2")
                for (int d = 0; d < 4; d++) e.Add("+over/root/" + r + "/" + d + ":Image");
            e.Add("@GameOverCtl." + r + "=over/root/" + r);
        }
        e.Add("+mRtranCoinNum");
        // The coin count gets five digit images, one more than the score and time holders.
        for (int d = 0; d < 5; d++) e.Add("+mRtranCoinNum/" + d + ":Image");
        e.Add("@GameOverCtl.mRtranCoinNum=mRtranCoinNum");
        // Root-level children bind to GameOverCtl fields of the same name; mRtranRoot alone points
        // elsewhere, at over.
        foreach (var f in new[] { "mBtnReturn", "mBtnReset", "mBtnNext", "mBtnBg", "mRtranCoin", "mEffectShow0", "mEffectShow1", "mEffectCoinBegin", "mEffect0", "mEffect1", "mEffect2" })
            e.Add("@GameOverCtl." + f + "=" + f);
        e.Add("@GameOverCtl.mRtranRoot=over");
        return e.ToArray();
    }
}
