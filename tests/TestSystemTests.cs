using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The test system (ChildSceneCtl + the age-3 questions Game3_*), taken as the host builds them: a test opened behind
// its cover popup, its questions answered by taps, drags and keypad presses in their order.
public class TestSystemTests
{
    // Opens the test and passes (OK, every round) the questions before the one asked for; returns it on screen.
    static GameObject Reach(TestSystemEnum test, string id)
    {
        GameObject q = Next(Game.OpenTest(test));
        while (q.name != id)
        {
            for (int i = 0; i < 8 && q != null; i++) { Ok(q); StandIn.Run(3f); }
            q = Next(q);
        }
        return q;
    }

    // The next question on screen (after the one given, once it has gone), with its title and OK in.
    static GameObject Next(Object after)
    {
        GameObject q = null;
        StandIn.RunUntil(() =>
        {
            if (after is GameObject && after) return false;
            foreach (Transform c in ChildSceneCtl.Get().transform) if (c.name.StartsWith("3-")) q = c.gameObject;
            return q != null;
        }, 10);
        Assert.NotNull(q);
        StandIn.Run(1.5f);
        return q;
    }

    static void Tap(GameObject q, string path) { GameHost.Tap(q.transform.Find(path).gameObject); StandIn.Run(0.3f); }
    static void Ok(GameObject q) { Tap(q, "OKBtn/btn"); }
    static void Drag(GameObject q, string from, string to) { GameHost.Drag(q.transform.Find(from).gameObject, q.transform.Find(to).gameObject, Vector2.zero); StandIn.Run(0.5f); }
    // Drags to a point of the question's 2732x1536 design.
    static void Drag(GameObject q, string from, float x, float y)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(q.transform.TransformPoint(new Vector3(x, y, 0)));
        GameHost.Drag(q.transform.Find(from).gameObject, null, new Vector2(s.x, s.y));
        StandIn.Run(0.5f);
    }
    // A round that slides its title in is open once the title stands at the centre.
    static void NextRound(GameObject q, string title) { StandIn.RunUntil(() => q.transform.Find(title).localPosition.x == 0, 10); StandIn.Run(1.2f); }

    // What the question has scored so far (correct, error).
    internal static int[] Scored(GameObject q)
    {
        foreach (MonoBehaviour m in q.GetComponents<MonoBehaviour>())
        {
            FieldInfo f = m.GetType().GetField("mGameStatistics", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) { var s = (GameStatistics)f.GetValue(m); return new[] { s.correct_count, s.error_count }; }
        }
        return null;
    }

    [Fact]
    public void TakeATest_FromCoverToPostedResultAndBack()
    {
        GameObject q = Next(Game.OpenTest(TestSystemEnum.TestSystem0_4));   // 3-400: the picture 3, then the picture 1
        Tap(q, "layout/3");
        Ok(q);
        NextRound(q, "title1");
        Tap(q, "layout/1");
        Ok(q);
        q = Next(q);                  // 3-401: one piece on its slot, one on another, one left
        Drag(q, "0", "slots/0");
        Drag(q, "1", "slots/2");
        Ok(q);
        q = Next(q);                  // 3-402 and 3-403: left unsorted
        Ok(q);
        q = Next(q);
        Ok(q);
        q = Next(q);                  // 3-404: a1 (right) and a3 (wrong), a2 missed
        Tap(q, "layout/a1");
        Tap(q, "layout/a3");
        Ok(q);

        StandIn.RunUntil(() => Game.Find("Canvas/scene/ChildSceneCtl/result/rank") != null, 10);
        Text rank = Game.Find("Canvas/scene/ChildSceneCtl/result/rank").GetComponent<Text>();
        StandIn.RunUntil(() => rank.text.StartsWith("排名"), 20);
        Assert.Equal("排名第1名", rank.text);
        string[] ids = { "3-400", "3-401", "3-402", "3-403", "3-404" };
        int[,] counts = { { 2, 0 }, { 1, 2 }, { 0, 1 }, { 0, 1 }, { 1, 2 } };
        var up = Game.PostedTest(ids, counts);
        Assert.Equal(4, (int)up["Report"]["m_level"]);
        int score = (int)up["Report"]["m_score"];
        Assert.InRange(score, 1, 99);
        Assert.Equal(score + "分", Game.Find("Canvas/scene/ChildSceneCtl/result/score").GetComponent<Text>().text);

        GameHost.Tap(Game.Find("Canvas/scene/ChildSceneCtl/result/return"));
        StandIn.Run(0.5f);
        Assert.Equal(SceneBaseEnum.Twopack, SceneManager.Get().Curent.Scene);
        Assert.Null(ChildSceneCtl.Get());
    }

    [Fact]
    public void ChooseOne_FrameOnThePictureTapped()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_4, "3-400");
        Tap(q, "layout/0");
        Tap(q, "layout/3");                       // the frame moves to the last picture tapped: right
        Ok(q);
        NextRound(q, "title1");
        Tap(q, "layout/2");                       // 1 is asked for
        Ok(q);
        Assert.Equal(new[] { 1, 1 }, Scored(q));
    }

    [Fact]
    public void MultiSelect_AllRightItemsAndNoWrongOne()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_1, "3-105");
        foreach (string a in new[] { "a2", "a4", "a5", "a0", "a6" }) Tap(q, a);
        Tap(q, "a6");                             // a second tap takes the mark off again
        Ok(q);
        Assert.Equal(new[] { 3, 2 }, Scored(q)); // a2, a4, a5 right; a6 missed, a0 wrong
    }

    [Fact]
    public void YesNo_RedIsRightInBothRounds()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_2, "3-200");
        Tap(q, "title0/btnRed");
        Tap(q, "title0/btnGreen");                // locked after the first answer
        Tap(q, "title1/btnRed");                  // tapped while title1 slides in: counts nothing
        NextRound(q, "title1");
        Tap(q, "title1/btnGreen");
        Assert.Equal(new[] { 1, 1 }, Scored(q));
    }

    [Fact]
    public void DragToStation_EachAnimalInItsHome()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_3, "3-304");
        Transform a0 = q.transform.Find("a0"), a2 = q.transform.Find("a2");
        Vector3 start = a2.localPosition;
        Drag(q, "a0", "b0");
        Drag(q, "a1", "b2");
        Drag(q, "a2", 0, 430);                    // dropped on nothing: goes back
        StandIn.Run(1f);
        Assert.Equal("b0", a0.parent.name);
        Assert.Equal(start, a2.localPosition);
        Ok(q);
        Assert.Equal(new[] { 1, 2 }, Scored(q));
    }

    [Fact]
    public void Reorder_RowSortedByDragging()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_4, "3-402");
        Drag(q, "sort/2", 900, 0);               // 2, 0, 1: the 2 to the right end
        Ok(q);
        StandIn.Run(1f);
        Assert.Equal(new[] { 1, 0 }, Scored(q));
        q = Next(q);                              // 3-403, the same in a column: left as it is
        Ok(q);
        StandIn.Run(1f);
        Assert.Equal(new[] { 0, 1 }, Scored(q));
    }

    [Fact]
    public void Keypad_NumberTypedIsJudged()
    {
        GameObject q = Reach(TestSystemEnum.TestSystem0_1, "3-106");
        GameObject mask = q.transform.Find("InputPlane/mMask").gameObject;
        StandIn.RunUntil(() => mask.activeSelf, 10);   // the keypad comes up after the pig
        Tap(q, "InputPlane/tranBtns/2");
        Assert.Equal("2", q.transform.Find("input/text").GetComponent<Text>().text);
        Ok(q);
        StandIn.RunUntil(() => !mask.activeSelf, 5);
        StandIn.RunUntil(() => mask.activeSelf, 10);   // the second round
        Tap(q, "InputPlane/tranBtns/3");
        Ok(q);
        Assert.Equal(new[] { 1, 1 }, Scored(q));
    }

    [Fact]
    public void Marker_RightOnlyOverTheStationAsked()
    {
        foreach (string item in new[] { "a0", "a1" })
        {
            GameObject q = Reach(TestSystemEnum.TestSystem0_1, "3-100");
            Tap(q, item);
            Assert.True(q.transform.Find("quan").gameObject.activeSelf);
            Ok(q);
            Assert.Equal(item == "a0" ? new[] { 1, 0 } : new[] { 0, 1 }, Scored(q));
        }
    }
}
