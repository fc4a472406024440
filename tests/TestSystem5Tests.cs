using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The age-5 test system: test 2_1 from its cover to its posted, ranked result, each question answered on the host's screens.
public class TestSystem5Tests
{
    static Transform sQ;

    // The question (or the result) on the test screen, once it has shown.
    static void Next(string id)
    {
        StandIn.RunUntil(() => Game.Find("Canvas/scene/ChildSceneCtl/" + id) != null, 10);
        StandIn.Run(1.5f);
        sQ = Game.Find("Canvas/scene/ChildSceneCtl/" + id).transform;
    }
    static void Tap(string path) { GameHost.Tap(sQ.Find(path).gameObject); StandIn.Run(0.4f); }
    static void Drag(string from, string to) { GameHost.Drag(sQ.Find(from).gameObject, sQ.Find(to).gameObject, Vector2.zero); StandIn.Run(0.6f); }
    static void Key(int n) { Tap("InputPlane/tranBtns/" + n); }
    static void Ok() { Tap("OKBtn/btn"); }

    [Fact]
    public void TakeTest2_1_AnsweredOnScreen_RecordsPostedAsAnswered()
    {
        Game.OpenTest(TestSystemEnum.TestSystem2_1);

        Next("5-100");   // things "shape-colour-size" onto the plates by shape: right
        foreach (DragItem t in sQ.Find("game").GetComponentsInChildren<DragItem>()) Drag("game/" + t.name, "game/diezi" + t.name[0]);
        Ok();
        Next("5-101");   // blocks "group-n" into box <group>: right
        foreach (DragItem t in sQ.Find("game").GetComponentsInChildren<DragItem>()) Drag("game/" + t.name, "game/diezi" + t.name[0]);
        Ok();
        Next("5-102");   // left blank
        Ok();
        Next("5-103");   // books b0..b4 onto the shelf left to right (OK shows once all five are there): right
        for (int i = 0; i < 5; i++) Drag("b" + i + "/imgMain", "bg");
        Ok();
        Next("5-104");   // the nine right pictures circled, and s1 and s0 wrongly
        foreach (int i in new[] { 2, 3, 5, 6, 7, 8, 11, 12, 13, 1, 0 }) Tap("s" + i + "/Image");
        Ok();
        Next("5-106");   // 6 right, then 3 for 2
        Key(6); Ok(); StandIn.Run(2.5f);
        Key(3); Ok();
        Next("5-107");   // two of the five pairs making 6, the rest blank
        for (int i = 0; i < 2; i++) { Tap("game/frame0/" + i + "-0"); Key(i + 1); Tap("game/frame0/" + i + "-1"); Key(5 - i); }
        Ok();
        Next("5-108");   // each dashed blank of rings 2 and 4 given the colour it stands for, from the palette
        foreach (string ring in new[] { "2", "4" })
        {
            Transform img = sQ.Find(ring + "/imgMain"), quan = img.Find("quan");
            foreach (Transform slot in img)
                if (slot != quan && slot.localPosition == quan.localPosition) { Tap(ring + "/imgMain/" + slot.name); Tap("mColorMask/mColorBg/" + slot.name); break; }
        }
        Ok();
        Next("5-202");   // red once the cups have played: wrong
        StandIn.Run(6f);
        Tap("btnRed");
        Next("5-307");   // left blank
        Ok();

        Next("result");
        Text rank = sQ.Find("rank").GetComponent<Text>();
        StandIn.RunUntil(() => rank.text.StartsWith("排名"), 20);
        Assert.StartsWith("排名第", rank.text);
        string[] ids = { "5-100", "5-101", "5-102", "5-103", "5-104", "5-106", "5-107", "5-108", "5-202", "5-307" };
        int[,] counts = { { 1, 0 }, { 3, 0 }, { 0, 1 }, { 1, 0 }, { 9, 2 }, { 1, 1 }, { 2, 3 }, { 2, 0 }, { 0, 1 }, { 0, 2 } };
        var up = Game.PostedTest(ids, counts);
        Assert.Equal(2, (int)up["Report"]["m_class"]);
        Assert.Equal(1, (int)up["Report"]["m_level"]);
        Assert.Equal((int)up["Report"]["m_score"] + "分", sQ.Find("score").GetComponent<Text>().text);
    }
}
