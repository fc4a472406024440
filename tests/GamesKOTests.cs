using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games K-O: each opens through the launch path and plays its first level to the next.
public class GamesKOTests
{
    static GameObject Child(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }


    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    static Vector2 Screen(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }

    // Presses at one world point, moves to another over a few frames and releases there (games that poll Input).
    static void Swipe(Vector3 from, Vector3 to, int steps = 2)
    {
        StandIn.SetPointer(Screen(from), true); StandIn.Step();
        for (int i = 1; i <= steps; i++) { StandIn.SetPointer(Vector2.Lerp(Screen(from), Screen(to), i / (float)steps), true); StandIn.Step(); }
        StandIn.SetPointer(Screen(to), false); StandIn.Step();
    }


    // A tap at a world point for games that poll Input and raycast colliders.
    static void Press(Vector3 world) { Swipe(world, world, 0); }

    // The world centre of an object's collider (where a child would touch it).
    static Vector3 Pt(Component c)
    {
        var b = c.GetComponent<BoxCollider>();
        if (b != null) return c.transform.TransformPoint(b.center);
        var b2 = c.GetComponent<BoxCollider2D>();
        return b2 != null ? c.transform.TransformPoint(b2.offset) : c.transform.position;
    }

    // The game's own entry behind the menu: SceneManager.OpenGame with ApkInfo.g_begin_scene set.
    static GameObject Open(SceneEnum scene)
    {
        Game.Boot();
        ApkInfo.g_begin_scene = scene;
        SceneManager.Get().OpenGame();
        StandIn.Run(1f);
        return Global.instance.mCurrentGame;
    }

    [Fact]
    public void KnowCalendar_NextOpensTheMonthQuestions_WrongDaysIsRefused()
    {
        var root = Open(SceneEnum.KnowCalendar);
        StandIn.Run(2f);
        GameHost.Tap(Child(root, "mNext"));
        StandIn.RunUntil(() => root.GetComponentInChildren<KnowCalendarCtrl_2>() != null, 5);
        StandIn.Run(0.5f);
        int stars = GlobalParam.count_error;
        var q = root.GetComponentInChildren<KnowCalendarCtrl_2>();
        var wrong = q.GetComponentsInChildren<Image>().First(i => i.name.StartsWith("answer_") && int.Parse(i.name.Split('_')[1]) != System.DateTime.DaysInMonth(System.DateTime.Now.Year, int.Parse(q.GetComponentInChildren<Text>().text.Split('月')[0])));
        GameHost.Tap(wrong.gameObject);
        Assert.Equal(stars + 1, GlobalParam.count_error);
    }

    [Fact]
    public void KnowSemicircle_CutPizzasThenPaintEveryHalf_ToGameOver()
    {
        var root = Open(SceneEnum.KnowSemicircle);
        StandIn.RunUntil(() => Child(root, "knife1") != null, 20);
        StandIn.Run(1f);
        var lv2 = root.GetComponentInChildren<KnowSemicircleLevel2>();
        var pizza = root.GetComponentsInChildren<KSPizza>().OrderBy(p => System.Math.Abs(p.transform.position.y - 100)).First();
        Swipe(pizza.transform.position + new Vector3(-120, -6, 0), pizza.transform.position + new Vector3(120, -6, 0));
        Assert.Equal(2, lv2.pizzaNum);
        Assert.True(pizza.mIsCut);
        StandIn.RunUntil(() => root.GetComponentInChildren<KnowSemicircleLevel3>() != null && Child(root, "button") != null, 40);
        StandIn.Run(1.5f);
        int err = GlobalParam.count_error;
        GameHost.Tap(Child(root, "button"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        GameHost.Tap(Child(Child(root, "color"), "3"));
        foreach (var half in root.GetComponentsInChildren<KSHalfDraw>())
            Swipe(half.transform.position, half.transform.position + new Vector3(3, 0, 0));
        Assert.All(root.GetComponentsInChildren<KSHalfDraw>(), h => Assert.True(h.mIsDraw));
        GameHost.Tap(Child(root, "button"));
        StandIn.RunUntil(Over, 10);
        Assert.True(Over());
    }

    [Fact]
    public void LovelyPig_DragPigsWithTheAskedFeatureToTheSigns_ToGameOver()
    {
        var root = Open(SceneEnum.LovelyPig);
        var ctl = root.GetComponent<LovelyPigCtl>();
        System.Func<LovelyPigStation, bool>[] has = { p => p.mdata_hat == 1, p => p.mdata_flower == 1, p => p.mdata_size == 1, p => p.mdata_stand == 1, p => p.mdata_forward == 1 };
        var sign = ctl.mUI.transform;
        for (int round = 0; round < 5; round++)
        {
            StandIn.Run(5f);
            var pigs = ctl.mPigs.GetComponentsInChildren<LovelyPigStation>().Where(p => p.transform.position.x < 1000).ToList();
            Assert.Equal(5, pigs.Count);
            if (round == 0)
            {
                int err = GlobalParam.count_error;
                var wrong = pigs.First(p => !has[round](p));
                Swipe(wrong.transform.TransformPoint(wrong.GetComponent<BoxCollider>().center), sign.position);
                Assert.Equal(err + 1, GlobalParam.count_error);
                StandIn.Run(1f);
            }
            foreach (var pig in pigs.Where(has[round]))
            {
                Swipe(pig.transform.TransformPoint(pig.GetComponent<BoxCollider>().center), sign.position);
                StandIn.Run(1.5f);
            }
            StandIn.Run(2f);
        }
        Assert.Equal(5, ctl.mUI.mCount);
        StandIn.RunUntil(Over, 5);
        Assert.True(Over());
    }

    [Fact]
    public void OccupyingSquares_RaceForSquaresThenPickTheBiggerShapes_ToGameOver()
    {
        var root = Open(SceneEnum.OccupyingSquares);
        StandIn.Run(1f);
        var cells = Enumerable.Range(0, 40).Select(i => Child(root, "cell" + i).GetComponent<Image>()).ToList();
        var mine = new Color32(255, 96, 96, 255);
        foreach (var c in cells.Take(25)) if (c.color == Color.white) GameHost.Tap(c.gameObject);
        StandIn.Run(33f);
        int me = cells.Count(c => c.color == (Color)mine);
        bool iWin = me > cells.Count(c => c.color != Color.white && c.color != (Color)mine);
        int err = GlobalParam.count_error;
        GameHost.Tap(Child(root, iWin ? "role1" : "role0"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        GameHost.Tap(Child(root, iWin ? "role0" : "role1"));
        StandIn.RunUntil(() => Child(root, "left") != null, 5);
        for (int round = 0; round < 3; round++)
        {
            StandIn.Run(0.5f);
            var left = Child(root, "left"); var right = Child(root, "right");
            GameHost.Tap(left.transform.childCount > right.transform.childCount ? left : right);
            StandIn.Run(1.5f);
        }
        StandIn.RunUntil(Over, 5);
        Assert.True(Over());
    }

    [Fact]
    public void Learn345_CountingRoundTakesTheRightNumberAndRefusesAWrongOne()
    {
        var root = Open(SceneEnum.Learn345);
        int[] answers = { 3, 4, 5 };
        for (int scene = 0; scene < 3; scene++)
        {
            StandIn.RunUntil(() => Child(root, "button_" + answers[scene]) != null, 30);
            StandIn.Run(0.5f);
            if (scene == 0)
            {
                int err = GlobalParam.count_error;
                GameHost.Tap(Child(root, "button_4"));
                Assert.Equal(err + 1, GlobalParam.count_error);
                StandIn.Run(4f);
            }
            int ok = GlobalParam.count_correct;
            GameHost.Tap(Child(root, "button_" + answers[scene]));
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            StandIn.RunUntil(() => Child(root, "button_" + answers[scene]) == null, 20);
        }
        StandIn.RunUntil(() => root.GetComponentInChildren<Learn345Boat>() != null, 20);
        Assert.NotNull(root.GetComponentInChildren<Learn345Boat>());
    }

    [Fact]
    public void LearnMiddle_TapTheMiddleAnimalTwice_OpensTheSlideLevel()
    {
        var root = Open(SceneEnum.LearnMiddle);
        var lmf = root.GetComponentInChildren<LMF>();
        StandIn.RunUntil(() => lmf.canclick, 30);
        int err = GlobalParam.count_error;
        Press(Pt(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name != "middle")));
        Assert.Equal(err + 1, GlobalParam.count_error);
        Press(Pt(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name == "middle")));
        StandIn.RunUntil(() => lmf.canclick, 30);
        Press(Pt(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name == "middle")));
        StandIn.RunUntil(() => root.GetComponentInChildren<LMS>() != null, 30);
        Assert.NotNull(root.GetComponentInChildren<LMS>());
    }
}
