using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The age-4 test system: one whole test played from its cover to its posted, ranked result.
public class TestSystem4Tests
{
    static GameObject sQuestion;

    // The question <id> on screen, once its OK button has come in.
    static void Next(string id)
    {
        StandIn.RunUntil(() => Game.Find("Canvas/scene/ChildSceneCtl/" + id) != null, 5);
        sQuestion = Game.Find("Canvas/scene/ChildSceneCtl/" + id);
        Assert.True(sQuestion != null, id + " did not come");
        StandIn.Run(1.5f);
    }
    static GameObject At(string path) { return sQuestion.transform.Find(path).gameObject; }
    static void Drag(string from, string to) { GameHost.Drag(At(from), At(to), Vector2.zero); StandIn.Run(0.5f); }
    static void Ok()
    {
        GameObject q = sQuestion;
        GameHost.Tap(At("OKBtn/btn"));
        StandIn.RunUntil(() => q == null, 5);
        Assert.True(q == null, q.name + " did not finish");
    }

    [Fact]
    public void Level3_AnsweredFromTheScreen_PostedAndRanked()
    {
        Game.OpenTest(TestSystemEnum.TestSystem1_3);

        Next("4-300");   // four pictures on pan0, six on pan2: right twice
        string[] items = sQuestion.GetComponentsInChildren<DragItem>().Select(d => d.name).ToArray();
        for (int i = 0; i < items.Length; i++) Drag(items[i], i < 4 ? "layout0/pan0/station" : "layout0/pan2/station");
        Ok();

        Next("4-301");   // sorted by kind ("a-..." / "b-..."): right
        foreach (DragItem d in sQuestion.GetComponentsInChildren<DragItem>()) Drag(d.name, d.name.StartsWith("a-") ? "pan0/station" : "pan1/station");
        Ok();

        Next("4-302");   // the keypad's 9: right
        GameHost.Tap(At("InputPlane/tranBtns/9"));
        Assert.Equal("9", At("Text").GetComponent<Text>().text);
        Ok();

        Next("4-303");   // each tile, the last first, dragged to the screen's left edge: 0-1-2-3-4, right
        foreach (string n in new[] { "4", "3", "2", "1", "0" })
        {
            GameHost.Drag(At("sort/" + n), null, new Vector2(20, 200));
            StandIn.Run(1f);
        }
        Ok();

        Next("4-304");   // left as it is: wrong
        Ok();

        Next("4-305");   // six cards on the desk, one too many: wrong
        for (int i = 0; i < 6; i++) Drag("a" + i, "desk/layout");
        Ok();

        Text rank = Game.Find("Canvas/scene/ChildSceneCtl/result/rank").GetComponent<Text>();
        StandIn.RunUntil(() => rank.text.StartsWith("排名"), 20);
        Assert.StartsWith("排名第", rank.text);

        string[] ids = { "4-300", "4-301", "4-302", "4-303", "4-304", "4-305" };
        int[,] counts = { { 2, 0 }, { 1, 0 }, { 1, 0 }, { 1, 0 }, { 0, 1 }, { 0, 1 } };
        var up = Game.PostedTest(ids, counts);
        Assert.Equal(3, (int)up["Report"]["m_level"]);
        Assert.Equal(Game.Find("Canvas/scene/ChildSceneCtl/result/score").GetComponent<Text>().text, (int)up["Report"]["m_score"] + "分");
    }

    // 4-5: red, then green before the buttons slide away (raw pointer, so raycastTarget counts): only red is scored.
    [Fact]
    public void Q4_5_RedThenGreen_OnlyTheFirstPressScored()
    {
        Game.OpenTest(TestSystemEnum.TestSystem1_5);
        GameHost.Tap(Game.Find("Canvas/top/CourseSelect/UI/Button"));   // skips the login's course popup, which would take the raw presses
        foreach (string id in new[] { "4-1", "4-2", "4-3" }) { Next(id); Ok(); }
        Next("4-4");   // the two counts on the keypad, then OK
        GameHost.Tap(At("InputPlane/tranBtns/5")); StandIn.Run(3f);
        GameHost.Tap(At("InputPlane/tranBtns/6")); StandIn.Run(5f);
        Ok();

        Next("4-5");
        foreach (string b in new[] { "mBtnRed", "mBtnGreen" })
        {
            RectTransform rt = At(b).GetComponent<RectTransform>();
            Vector3 p = Camera.main.WorldToScreenPoint(rt.TransformPoint(rt.rect.center));
            StandIn.SetPointer(p, true); StandIn.Step(); StandIn.SetPointer(p, false); StandIn.Step();
        }
        StandIn.Run(3f);
        Assert.Equal(new[] { 0, 1 }, TestSystemTests.Scored(sQuestion));
        Assert.Single(sQuestion.GetComponentsInChildren<OKBtnCtl>());
    }
}
