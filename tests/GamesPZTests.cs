using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games P-Z: each opens through the launch path (the game's own entry behind the menu check); the played ones give
// one wrong answer (the game's own error count) and go on with right ones to the next round or level.
public class GamesPZTests
{
    static GameObject Child(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    static GameObject Open(SceneEnum scene)
    {
        Game.Boot();
        ApkInfo.g_begin_scene = scene;
        SceneManager.Get().OpenGame();
        StandIn.Run(1f);
        return Global.instance.mCurrentGame;
    }

    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    static object F(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) return f.GetValue(o);
            var q = t.GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (q != null) return q.GetValue(o);
        }
        return null;
    }

    // The screen point of an object's collider (the code's raycasts hit colliders, which may sit off the pivot).
    static Vector2 Pt(GameObject g)
    {
        var c = g.GetComponent<Collider>(); var c2 = g.GetComponent<Collider2D>();
        var s = Camera.main.WorldToScreenPoint(c != null ? c.bounds.center : c2 != null ? c2.bounds.center : g.transform.position);
        return new Vector2(s.x, s.y);
    }

    // Tap / drag as GameHost does, but at the colliders.
    static void Tap(GameObject g) { Drag(g, g); }
    static void Drag(GameObject from, GameObject to, Vector2 end = default(Vector2))
    {
        Vector2 a = Pt(from), b = to != null ? Pt(to) : end;
        StandIn.PointerTarget = from;
        for (int i = 0; i <= 10; i++) { StandIn.SetPointer(Vector2.Lerp(a, b, i / 10f), true); if (i == 10) StandIn.PointerTarget = to; StandIn.Step(); }
        StandIn.SetPointer(b, false); StandIn.Step();
        StandIn.PointerTarget = null;
    }

    // Plays one wrong answer (the error count grows) and one right one (the correct count grows), then waits for done.
    static void Play(System.Action wrong, System.Action right, System.Func<bool> done = null, float wait = 15)
    {
        int err = GlobalParam.count_error, ok = GlobalParam.count_correct;
        wrong();
        StandIn.RunUntil(() => GlobalParam.count_error > err, 10);
        Assert.True(err + 1 == GlobalParam.count_error, "wrong answer not counted: " + (GlobalParam.count_error - err));
        right();
        StandIn.RunUntil(() => GlobalParam.count_correct > ok, 10);
        Assert.True(ok + 1 <= GlobalParam.count_correct, "right answer not counted");
        if (done != null) { StandIn.RunUntil(done, wait); Assert.True(done()); }
    }

    [Theory]
    [InlineData("PandaWaiter", "PandaWaiterCtrl")] [InlineData("PickPeach", "PickFruitCtr")]
    [InlineData("PicnicTogether", "PicnicTogetherCtr")] [InlineData("PullingRadish", "PullingRadishCtr")] [InlineData("Quadrangle", "QuadrangleCtrl")]
    [InlineData("ReorganizePen", "ReorganizePenCtr")] [InlineData("ShapeLogic1", "ShapeLogicCtl")]
    [InlineData("Shopping", "ShoppingCtr")] [InlineData("SnowPainter", "SnowPainterCtl")] [InlineData("SquarePuzzle", "SquarePuzzleCtrl")]
    [InlineData("ThingSortOut", "ThingSortOutCtl")] [InlineData("VegetableRatio", "VegetableRatioCtrl")]
    [InlineData("VegetableSplit", "VegetableSplitCtrl")] [InlineData("WeightLifting", "WeightLiftingCtr")] [InlineData("PushWheel", "PushWheelCtrl")]
    [InlineData("RotatingShape", "RotatingShapeCtl")] [InlineData("WoodShadow", "WoodShadowCtl")] [InlineData("SortCandies", "SortCandiesCtl")]
    [InlineData("RectangularFeature", "RectangularFeatureCtrl")] [InlineData("TrapezoidFeature", "TrapezoidFeatureCtrl")] [InlineData("StudyOneTwo", "StudyOneTwoCtl")]
    public void Opens_AndBuildsItsFirstLevel(string scene, string controller)
    {
        var root = Open((SceneEnum)System.Enum.Parse(typeof(SceneEnum), scene));
        StandIn.Run(10f);
        Assert.NotNull(root.GetComponent(controller));
        Assert.True(root.GetComponentsInChildren<Transform>().Length > 3);
    }

    [Theory]
    [InlineData("SeaAdventrue")] [InlineData("Within20Addition2")]
    public void SeaAdventrue_WrongStoneSinks_RightStoneAsksTheNextSum(string scene)
    {
        var root = Game.Launch((SceneEnum)System.Enum.Parse(typeof(SceneEnum), scene));
        StandIn.Run(10f);
        var ctl = root.GetComponentInChildren(scene == "SeaAdventrue" ? typeof(SeaAdventrueCtl) : typeof(Within20_SeaAdventrueCtl));
        System.Func<bool, GameObject> stone = right =>
        {
            var d = F(ctl, "mCurrentData");
            int ans = ((System.Collections.Generic.List<int>)F(d, "numbers"))[(int)F(d, "answer_index")];
            var groups = (System.Collections.IList)F(ctl, "mStones");
            foreach (Component s in (System.Collections.IEnumerable)groups[groups.Count - 1])
                if (((int)F(s, "m_number") == ans) == right) return s.transform.Find("mMask/mStone").gameObject;
            return null;
        };
        var first = F(ctl, "mCurrentData");
        Play(() => GameHost.Tap(stone(false)), () => { StandIn.Run(8f); GameHost.Tap(stone(true)); }, () => F(ctl, "mCurrentData") != first);
    }

    [Fact]
    public void TakeBoat_BodyOnAnotherHeadGoesBack_OnItsOwnHeadBoards()
    {
        var root = Game.Launch(SceneEnum.TakeBoat);
        System.Func<GameObject> body = () => root.GetComponentsInChildren<TAnimalBody>().Select(b => b.gameObject).FirstOrDefault();
        StandIn.RunUntil(() => body() != null && root.GetComponentInChildren<TBFScene>().toBoat, 20);
        var b0 = body();
        var other = root.GetComponentsInChildren<TAnimalHead>().First(h => !h.name.StartsWith(b0.name + "_")).gameObject;
        Play(() => Drag(b0, other), () => { StandIn.Run(3f); Drag(b0, Child(root, b0.name + "_head")); }, () => !b0.activeSelf);
    }

    [Fact]
    public void PaveBridge_WrongPlankShakes_RightPlanksPaveTheBridgeToLevel2()
    {
        var root = Game.Launch(SceneEnum.PaveBridge);
        StandIn.RunUntil(() => root.GetComponentsInChildren<PBShape>().All(p => p.GetComponent<BoxCollider>() != null), 60);   // pits land
        System.Action<string, string> pave = (pit, plank) => { Tap(Child(root, pit + "_pit")); StandIn.Run(1f); Tap(Child(root, "btn_" + plank)); StandIn.Run(3f); };
        Play(() => pave("square", "circle"), () => { foreach (var p in new[] { "square", "circle", "triangle", "rectangle" }) pave(p, p); },
            () => root.GetComponentInChildren<PaveBridgeSceneS>() != null, 40);
    }

    [Fact]
    public void VendingMachine_EmptySlotsAreWrong_NineInEverySlotBuysAndReplays()
    {
        var root = Game.Launch(SceneEnum.VendingMachine);
        StandIn.Run(8f);
        GameHost.Tap(Child(root, "redpacket"));
        StandIn.Run(4f);
        var machine = Child(root, "machine");
        System.Action pay = () =>
        {
            var wallet = machine.transform.Find("money/money");
            for (int k = 0; k < 4; k++)
                for (int need = 9; need > 0; )                                        // 9 in each slot, big coins first
                {
                    var pile = new[] { "5", "2", "1" }.Select(v => wallet.Find(v)).First(t => t != null && t.childCount > 0 && int.Parse(t.name) <= need);
                    need -= int.Parse(pile.name);
                    Drag(pile.GetChild(pile.childCount - 1).gameObject, machine.transform.Find("moneyBox/" + k).gameObject);
                    StandIn.Run(0.3f);
                }
            GameHost.Tap(Child(root, "button_up"));
        };
        Play(() => GameHost.Tap(Child(root, "button_up")), pay, () => machine == null && Child(root, "machine") != null, 30);
    }

    [Fact]
    public void WatchLantern_UnnumberedLanternsShake_NumberingByHeightLetsThemFlyToRound2()
    {
        var root = Game.Launch(SceneEnum.WatchLantern);
        StandIn.Run(10f);
        GameHost.Tap(Child(root, "checkbtn"));                                        // the first press lines the lanterns up by height
        StandIn.Run(3f);
        var scene = root.GetComponentInChildren<WFScene>();
        var lanterns = scene.transform.Find("lanternParent").gameObject;
        System.Action number = () =>
        {
            for (int k = 1; k <= 5; k++)
            {
                var lantern = scene.transform.Find("lanternParent/" + k + "_p");      // named by height rank
                Tap(lantern.GetComponentInChildren<WCircle>().gameObject);
                StandIn.Run(1f);
                Tap(Child(lantern.gameObject, k + "_circle"));
                StandIn.Run(0.5f);
            }
            GameHost.Tap(Child(root, "checkbtn"));
        };
        Play(() => GameHost.Tap(Child(root, "checkbtn")), number, () => lanterns == null && Child(root, "lanternParent") != null, 30);   // flown off, round 2 built
    }

    [Fact]
    public void TrianglesPuzzle_WrongTurnIsRefused_RightTurnFitsTheHole()
    {
        var root = Open(SceneEnum.TrianglesPuzzle);
        StandIn.Run(3f);
        int err = GlobalParam.count_error, ok = GlobalParam.count_correct;
        var spine = Child(root, "click");
        GameHost.Tap(spine);                      // first tap stops the demo hand and turns once (odd: fits)
        GameHost.Tap(spine);                      // even turn: does not fit
        GameHost.Tap(Child(root, "hole"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        GameHost.Tap(spine);
        GameHost.Tap(Child(root, "hole"));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        StandIn.Run(3f);
        Assert.NotNull(Child(root, "click"));     // round 2 built
    }

    [Fact]
    public void TortoiseBlance_EmptySeesawIsWrong_BigPlusSmallBalancesAndPlaysToGameOver()
    {
        var root = Game.Launch(SceneEnum.TortoiseBlance);
        StandIn.RunUntil(() => Child(root, "button_1") != null, 40);                 // after the 1 big = 3 small demo
        int err = GlobalParam.count_error, ok = GlobalParam.count_correct;
        GameHost.Tap(Child(root, "submit"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        foreach (var q in new[] { "12", "11", "122" })                              // left: big+small; 2 big; big+2 small
        {
            StandIn.RunUntil(() => Child(root, "button_1") != null, 20);
            StandIn.Run(1f);
            foreach (var b in q) { GameHost.Tap(Child(root, "button_" + b)); StandIn.Run(2f); }
            GameHost.Tap(Child(root, "submit"));
            Assert.Equal(++ok, GlobalParam.count_correct);
            StandIn.Run(4f);
        }
        StandIn.RunUntil(Over, 10);
        Assert.True(Over());
    }

    [Fact]
    public void Within20Addition1_FruitDroppedOffTheFrameBouncesBack_DroppedOnABoxFillsIt()
    {
        var root = Game.Launch(SceneEnum.Within20Addition1);
        StandIn.RunUntil(() => Child(root, "game1Go") != null, 90);   // after the 8 + 3 demo
        StandIn.Run(3f);
        var food = root.GetComponentsInChildren<BoxCollider2D>().First(b => b.enabled && b.name.StartsWith("food_"));
        var box = root.GetComponentsInChildren<BoxCollider2D>().First(b => b.enabled && b.name.StartsWith("boxImg_"));
        var start = food.transform.localPosition;
        GameHost.Drag(food.gameObject, null, new Vector2(700, 700));
        Assert.Equal(start, food.transform.localPosition);
        GameHost.Drag(food.gameObject, box.gameObject, Vector2.zero);
        Assert.False(box.enabled);
        Assert.Equal(box.transform.localPosition, food.transform.localPosition);
    }
}
