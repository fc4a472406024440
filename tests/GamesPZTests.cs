/*
 * Drives games P to Z end to end with scripted pointer input and checks their answer counters.
 * Each test launches a scene, either with Game.Launch or with Open for the boot path. It lets the
 * game run with StandIn.Run or RunUntil and reads private controller state through F to work out
 * which answer is right. It then sends taps and drags through Tap/Drag, which aim at colliders, or
 * through GameHost.Tap. Play is the shared pattern: it snapshots GlobalParam.count_error and
 * count_correct, runs a wrong action and then a right one, and waits for the round or level to
 * change; the counters are only ever compared against snapshots, never against fixed values.
 */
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
        // Passing true also searches inactive children, but only objects active in the hierarchy
        // are kept, so a hidden object with the same name is skipped. The result is the first
        // match in GetComponentsInChildren order, or null when no active object has that name.
        return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    static GameObject Open(SceneEnum scene)
    {
        // Boots the game, sets the begin scene to the one requested and opens it through
        // SceneManager.OpenGame, after which one second of run time passes. Global's current game
        // is returned as the root that the caller searches under.
        Game.Boot();
        ApkInfo.g_begin_scene = scene;
        SceneManager.Get().OpenGame();
        StandIn.Run(1f);
        return Global.instance.mCurrentGame;
    }

    /// <summary>
    /// activeSelf reads only the GameOverCtl object's own flag, not its parents', so the game
    /// counts as over as soon as that object is switched on.
    /// </summary>
    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    static object F(object o, string name)
    {
        // Walks from the runtime type up through each base type and tries a field before a
        // property at every level, including private members, so a derived member hides a base
        // member of the same name. Only instance members are searched. A null result means either
        // that no such member exists or that its value is null, and waits such as F(l2, "last") !=
        // null rely on that. Values come back boxed, so callers cast them, for example (bool)F(lv,
        // "canClick").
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
        // Uses a 3D collider's centre, then a 2D collider's, then the transform position; the
        // depth from WorldToScreenPoint is dropped because the pointer is 2D.
        var s = Camera.main.WorldToScreenPoint(c != null ? c.bounds.center : c2 != null ? c2.bounds.center : g.transform.position);
        return new Vector2(s.x, s.y);
    }

    // Tap / drag as GameHost does, but at the colliders.
    static void Tap(GameObject g) { Drag(g, g); }
    /// <summary>
    /// Tap is a drag from an object onto itself: all eleven samples sit on one point, so the object
    /// gets a press, a hold over several steps and a release. For Drag, the pointer goes down at
    /// the start and moves with the button held through eleven evenly spaced samples (fractions 0,
    /// 0.1 … 1.0), then is released at the end point. PointerTarget stays on `from` while moving
    /// and switches to `to` only on the last held sample. When dragging to a screen point, `to` is
    /// null and `end` gives the point, so the final samples carry no target. The target is cleared
    /// at the end so that later raw SetPointer presses start without one.
    /// </summary>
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
        // The wrong action must raise the error count by exactly one (err 3 must become 4). The
        // right action only needs to raise the correct count by at least one, because some right
        // actions answer several questions in a row (ok 5 may end at 7). Each counter wait is
        // capped at 10 seconds, and a timeout shows up as the failed assertion after it. If a done
        // check is given, it is waited on for `wait` seconds and then asserted once more.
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
    [InlineData("SeaAdventrue")] [InlineData("Within20Addition2")]
    public void SeaAdventrue_WrongStoneSinks_RightStoneAsksTheNextSum(string scene)
    {
        // Both names are parsed as SceneEnum members. The second scene runs the same sea game
        // through Within20_SeaAdventrueCtl, so the controller type is chosen per case.
        var root = Game.Launch((SceneEnum)System.Enum.Parse(typeof(SceneEnum), scene));
        StandIn.Run(10f);
        var ctl = root.GetComponentInChildren(scene == "SeaAdventrue" ? typeof(SeaAdventrueCtl) : typeof(Within20_SeaAdventrueCtl));
        // The answer is numbers[answer_index] of the current data, so numbers [4, 9, 6] with
        // answer_index 1 gives 9. Only the newest group in mStones is searched. With right set to
        // false, the first stone whose m_number differs from the answer is returned instead. The
        // tap goes to the stone's mMask/mStone child, and null comes back if no stone in the group
        // qualifies.
        System.Func<bool, GameObject> stone = right =>
        {
            var d = F(ctl, "mCurrentData");
            int ans = ((System.Collections.Generic.List<int>)F(d, "numbers"))[(int)F(d, "answer_index")];
            var groups = (System.Collections.IList)F(ctl, "mStones");
            foreach (Component s in (System.Collections.IEnumerable)groups[groups.Count - 1])
                if (((int)F(s, "m_number") == ans) == right) return s.transform.Find("mMask/mStone").gameObject;
            return null;
        };
        // The round counts as over when mCurrentData refers to a different object. The comparison
        // is by reference, so it holds even if the next sum has the same numbers. The right tap
        // waits 8 seconds before it looks up the stone again.
        var first = F(ctl, "mCurrentData");
        Play(() => GameHost.Tap(stone(false)), () => { StandIn.Run(8f); GameHost.Tap(stone(true)); }, () => F(ctl, "mCurrentData") != first);
    }

    [Fact]
    public void TakeBoat_BodyOnAnotherHeadGoesBack_OnItsOwnHeadBoards()
    {
        var root = Game.Launch(SceneEnum.TakeBoat);
        // The body is the first TAnimalBody under root and is looked up again on every call. The
        // test waits up to 20 seconds for a body to exist and for TBFScene.toBoat to be set.
        System.Func<GameObject> body = () => root.GetComponentsInChildren<TAnimalBody>().Select(b => b.gameObject).FirstOrDefault();
        StandIn.RunUntil(() => body() != null && root.GetComponentInChildren<TBFScene>().toBoat, 20);
        var b0 = body();
        // A head belongs to the body when its name starts with the body's name plus an underscore,
        // so any head without that prefix is a wrong target. The right head is the active child
        // named body name plus "_head". The level is done when the body object is no longer
        // active.
        var other = root.GetComponentsInChildren<TAnimalHead>().First(h => !h.name.StartsWith(b0.name + "_")).gameObject;
        Play(() => Drag(b0, other), () => { StandIn.Run(3f); Drag(b0, Child(root, b0.name + "_head")); }, () => !b0.activeSelf);
    }

    [Fact]
    public void PaveBridge_WrongPlankShakes_RightPlanksPaveTheBridgeToLevel2()
    {
        var root = Game.Launch(SceneEnum.PaveBridge);
        StandIn.RunUntil(() => root.GetComponentsInChildren<PBShape>().All(p => p.GetComponent<BoxCollider>() != null), 60);   // pits land
        // pave taps the pit first and then the plank button named after the shape, pausing after
        // each tap. The wrong action puts a circle plank into the square pit; the right one paves
        // all four pits with their own shapes, and the next level counts as reached once a
        // PaveBridgeSceneS exists.
        System.Action<string, string> pave = (pit, plank) => { Tap(Child(root, pit + "_pit")); StandIn.Run(1f); Tap(Child(root, "btn_" + plank)); StandIn.Run(3f); };
        Play(() => pave("square", "circle"), () => { foreach (var p in new[] { "square", "circle", "triangle", "rectangle" }) pave(p, p); },
            () => root.GetComponentInChildren<PaveBridgeSceneS>() != null, 40);
    }

    [Fact]
    public void VendingMachine_EmptySlotsAreWrong_NineInEverySlotBuysAndReplays()
    {
        var root = Game.Launch(SceneEnum.VendingMachine);
        StandIn.Run(8f);
        int err = GlobalParam.count_error;
        var at = Pt(Child(root, "button_up"));                                        // a press on the button before the red packet is opened
        // This is a raw press and release with no PointerTarget, one step each, so only the screen
        // point carries the press. The error count must not move, because the red packet has not
        // been opened yet.
        StandIn.SetPointer(at, true); StandIn.Step(); StandIn.SetPointer(at, false); StandIn.Step();
        StandIn.Run(1f);
        Assert.Equal(err, GlobalParam.count_error);
        GameHost.Tap(Child(root, "redpacket"));
        StandIn.Run(4f);
        var machine = Child(root, "machine");
        System.Action pay = () =>
        {
            // Pays 9 into each of the four moneyBox slots, always taking the largest coin that
            // still fits. For need 9 that is a 5 (need 4), a 2 (need 2) and another 2 (need 0),
            // with 1s used when the 2 pile is empty. The top coin of a pile (its last child) is
            // dragged each time, and the buy button is pressed after the fourth slot.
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
        // The old machine must be destroyed, which Unity's overloaded == reports as null, and a
        // new active object named machine must exist; together these mark the replay.
        Play(() => GameHost.Tap(Child(root, "button_up")), pay, () => machine == null && Child(root, "machine") != null, 30);
    }

    [Fact]
    public void WatchLantern_UnnumberedLanternsShake_NumberingByHeightLetsThemFlyToRound2()
    {
        var root = Game.Launch(SceneEnum.WatchLantern);
        StandIn.Run(2f);                                                              // markers built, no check button yet: a tap does nothing
        // Collects every log line printed while a marker is tapped before the check button exists.
        // The finally removes the listener even if the tap throws, so the handler does not outlive
        // this block.
        var log = new System.Collections.Generic.List<string>(); System.Action<string> listen = log.Add;
        Debug.Printed += listen;
        try { Tap(root.GetComponentInChildren<WCircle>().gameObject); StandIn.Run(0.5f); } finally { Debug.Printed -= listen; }
        Assert.DoesNotContain(log, l => l.StartsWith("[Exception]"));
        StandIn.Run(7.5f);
        GameHost.Tap(Child(root, "checkbtn"));                                        // the first press lines the lanterns up by height
        StandIn.Run(3f);
        var scene = root.GetComponentInChildren<WFScene>();
        var lanterns = scene.transform.Find("lanternParent").gameObject;
        System.Action number = () =>
        {
            // Lantern k (1 to 5) gets the number k. Its WCircle is tapped to open the choices,
            // then the option named k_circle is tapped, and the check button is pressed after all
            // five.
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
        // Reaches the game through Open, the boot path, rather than Game.Launch. The counter
        // assertions follow the taps directly, with no run time in between.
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
        // Child only returns active objects, so a non-null result means an active spine named
        // click is present again.
        Assert.NotNull(Child(root, "click"));     // round 2 built
    }

    [Fact]
    public void TortoiseBlance_EmptySeesawIsWrong_BigPlusSmallBalancesAndPlaysToGameOver()
    {
        var root = Game.Launch(SceneEnum.TortoiseBlance);
        // Waits up to 40 seconds for button_1 before the first submit, which is made with the
        // seesaw still empty.
        StandIn.RunUntil(() => Child(root, "button_1") != null, 40);                 // after the 1 big = 3 small demo
        int err = GlobalParam.count_error, ok = GlobalParam.count_correct;
        GameHost.Tap(Child(root, "submit"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        // Each string lists the button digits to tap in order, so "122" taps button_1, button_2
        // and button_2. Every submit must raise the correct count by exactly one, and after the
        // third the game must end within 10 seconds.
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
    public void Within20Addition1_SubmitWithTheFrameUnfilledIsWrong_FilledFramesAndTypedSumsGoToLevel2()
    {
        var root = Game.Launch(SceneEnum.Within20Addition1);
        // g is taken once; its partOne, partTwo and guanka fields are read again every time a
        // lambda uses them.
        var ctr = root.GetComponent<Within20AdditionCtr>(); var g = ctr.mGuanka;
        // Returns the first object whose enabled BoxCollider2D has a name with the given prefix,
        // so objects with disabled colliders never count as free.
        System.Func<string, GameObject> free = n => root.GetComponentsInChildren<BoxCollider2D>().Where(b => b.enabled && b.name.StartsWith(n)).Select(b => b.gameObject).FirstOrDefault();
        System.Action<string, int> key = (box, n) =>                                     // tap a number box, type n on the pad, finish
        {
            // Types n one digit at a time, so 13 taps "1", then "3", then "finish" on the pad
            // under the controller's inputobj/root.
            Tap(Child(root, box));
            foreach (var k in n.ToString().Select(c => c + "").Concat(new[] { "finish" })) GameHost.Tap(ctr.transform.Find("inputobj/root/" + k).gameObject);
            StandIn.Run(0.5f);
        };
        System.Action type = () =>                                                       // a + b = s and a + (10 - a) + (s - 10) = s
        {
            StandIn.RunUntil(() => Child(root, "resultNumbgImage_go2") != null, 60);     // the first time: after the 8 + 3 demo
            StandIn.Run(1f);
            // For 8 + 3: s = 11, the second box gets 10 - 8 = 2 and the third gets 11 - 10 = 1,
            // which splits the sum through ten.
            int s = g.partOne + g.partTwo;
            key("resultNumbgImage_go1", s); key("num2bgImage_go2", 10 - g.partOne); key("num3bgImage_go2", s - 10); key("resultNumbgImage_go2", s);
        };
        // Makes at most ten drags, each from a free food to a free box, stopping early once no box
        // is free, and then submits.
        System.Action fill = () => { for (int k = 0; k < 10 && free("boxImg_") != null; k++) Drag(free("food_"), free("boxImg_")); Tap(Child(root, "submit")); };
        Play(() =>
        {
            type();
            var food = free("food_"); var start = food.transform.localPosition;
            // With a null target and end point (700, 700), the last samples carry no target, so
            // the food is dropped on nothing.
            Drag(food, null, new Vector2(700, 700));                                     // dropped off the frame: bounces back
            Assert.Equal(start, food.transform.localPosition);
            Tap(Child(root, "submit"));                                                  // sums typed, boxes still empty
        }, () =>
        {
            // The wrong sum's error is checked here, inside the right action, because Play has
            // already taken its snapshots. After the real sum, two more rounds follow, and each
            // waits for its problem's boxes before typing.
            int err = GlobalParam.count_error;
            key("resultNumbgImage_go1", 1); fill();                                      // "1" alone for a sum of 11 to 18 is wrong
            Assert.Equal(err + 1, GlobalParam.count_error);
            key("resultNumbgImage_go1", g.partOne + g.partTwo); fill();
            for (int r = 0; r < 2; r++) { StandIn.Run(3f); type(); fill(); }
        }, () => g.guanka == 2, 20);
        // level 2: each sign of the road home gets its sum; the last one typed and then cleared is no answer
        StandIn.RunUntil(() => !(bool)F(ctr, "inPass"), 20);
        // roadEqList holds the level 2 signs. inPass is read again each time and must become true
        // only after the last sign gets its true sum.
        var signs = (System.Collections.Generic.List<RoadEq_2>)F(ctr, "roadEqList");
        System.Action<RoadEq_2, string> sign = (s, last) =>                               // the sums are 11 to 18
        {
            Tap(s.gameObject); StandIn.Run(1f);
            // The sums are 11 to 18, so each is typed as "1" followed by the last digit of max:
            // max 14 taps "1" and then "4". An empty `last` adds nothing, while "clear" is tapped
            // just before finish.
            foreach (var k in new[] { "1", "" + s.max % 10, last }) if (k != "") GameHost.Tap(ctr.transform.Find("inputobj/root/" + k).gameObject);
            GameHost.Tap(ctr.transform.Find("inputobj/root/finish").gameObject);
            StandIn.Run(1f);
        };
        for (int i = 0; i < signs.Count; i++) sign(signs[i], i < signs.Count - 1 ? "" : "clear");
        Assert.False((bool)F(ctr, "inPass"));
        sign(signs[signs.Count - 1], "");
        Assert.True((bool)F(ctr, "inPass"));
    }

    // --- S-Z playing tests ---
    // The first T under root, made by the game (the stand-in's GetComponentInChildren makes a blank T on a placeholder).
    static T In<T>(GameObject root) { return root.GetComponentsInChildren<T>().FirstOrDefault(); }
    /// <summary>
    /// Returns the enabled 3D colliders on one layer under c. In the vegetable tests, layer 10
    /// holds the items being dragged and layer 11 the baskets they are dropped on.
    /// </summary>
    static GameObject[] Hits(Component c, int layer) { return c.GetComponentsInChildren<Collider>().Where(b => b.enabled && b.gameObject.layer == layer).Select(b => b.gameObject).ToArray(); }

    [Fact]
    public void TrapezoidFeature_OtherCardShakes_FourSidesAndFourCornersGoToLevel2()
    {
        var root = Game.Launch(SceneEnum.TrapezoidFeature);
        // Waits until the TrNumber holds three BoxColliders, which are the cards. The card objects
        // are captured once and reused for every later tap.
        StandIn.RunUntil(() => In<TrNumber>(root) != null && In<TrNumber>(root).GetComponentsInChildren<BoxCollider>().Length == 3, 20);
        StandIn.Run(2f);
        var cards = In<TrNumber>(root).GetComponentsInChildren<BoxCollider>().Select(b => b.gameObject).ToArray();
        var tf = In<TrapF>(root);
        // four waits for canClick before each tap on the card named "4". The right action answers
        // two questions, with the second wait in between.
        System.Action four = () => { StandIn.RunUntil(() => (bool)F(tf, "canClick"), 20); Tap(cards.First(c => c.name == "4")); };
        Play(() => Tap(cards.First(c => c.name != "4")), () => { four(); StandIn.Run(1f); four(); }, () => In<TrapS>(root) != null, 40);
    }

    [Fact]
    public void VegetableSplit_VegetableInTheOtherBasketShakes_EachInItsOwnBasketGoesToLevel2()
    {
        var root = Game.Launch(SceneEnum.VegetableSplit);
        var lv = (Component)null;
        // lv is assigned inside the condition, so it holds the level found by the poll that first
        // passes. The level is ready when there are two baskets and mDrag is true.
        StandIn.RunUntil(() => (lv = In<VegetableLevel1>(root)) != null && Hits(lv, 11).Length == 2 && (bool)F(lv, "mDrag"), 30);
        // Counts only items parented directly to the level object; any item under another parent
        // drops out.
        System.Func<GameObject[]> vegs = () => Hits(lv, 10).Where(v => v.transform.parent == lv.transform).ToArray();
        // The matching basket is the item's name up to its first underscore plus "_lk", so "a_3"
        // goes to "a_lk". The wrong drag picks the other of the two baskets.
        System.Func<GameObject, GameObject> basket = v => Hits(lv, 11).First(b => b.name == v.name.Split('_')[0] + "_lk");
        Play(() => Drag(vegs()[0], Hits(lv, 11).First(b => b != basket(vegs()[0]))), () =>
        {
            for (int round = 0; round < 2; round++)
            {
                StandIn.RunUntil(() => vegs().Length == 6 && Hits(lv, 11).Length == 2 && (bool)F(lv, "mDrag"), 30);
                StandIn.Run(3f);
                // Drops one item at a time and waits up to 5 seconds for mDrag to return before
                // the next; each of the two rounds needs six items.
                while (vegs().Length > 0) { Drag(vegs()[0], basket(vegs()[0])); StandIn.RunUntil(() => (bool)F(lv, "mDrag"), 5); StandIn.Run(0.5f); }
                StandIn.Run(5f);
            }
        }, () => In<VegetableLevel2>(root) != null, 30);
        var l2 = In<VegetableLevel2>(root);                                              // level 2: each colour into its basket, two rounds
        System.Func<GameObject[]> vegs2 = () => Hits(l2, 10).Where(v => v.transform.parent == l2.transform).ToArray();
        int ok = GlobalParam.count_correct;
        for (int round = 0; round < 2; round++)
        {
            StandIn.RunUntil(() => vegs2().Length == 6 && Hits(l2, 11).Length == 2 && (bool)F(l2, "mDrag"), 30);
            StandIn.Run(3f);
            // Level 2 matches a different part of the name: the item's third underscore-separated
            // part against the basket's name before 'B', so "a_b_c" goes to a basket whose name
            // starts "cB".
            while (vegs2().Length > 0) { var v = vegs2()[0]; Drag(v, Hits(l2, 11).First(b => b.name.Split('B')[0] == v.name.Split('_')[2])); StandIn.RunUntil(() => (bool)F(l2, "mDrag"), 5); StandIn.Run(0.5f); }
            StandIn.Run(5f);
        }
        StandIn.RunUntil(() => In<VegetableLevel3>(root) != null, 30);
        StandIn.Run(2f);
        // Two rounds of six drops give twelve correct answers.
        Assert.Equal(ok + 12, GlobalParam.count_correct);                                 // the last drop counts too
        Assert.Equal(1f, root.transform.Find("bg").GetComponent<RawImage>().color.a);       // level 3 keeps the background
    }
    [Fact]
    public void SquarePuzzle_PieceOffTheBoardBlinksBack_PiecesCoveringTheGridGoToTheNextGrid()
    {
        var root = Game.Launch(SceneEnum.SquarePuzzle);
        SquarePuzzleLevel1 lv = null;
        StandIn.RunUntil(() => (lv = In<SquarePuzzleLevel1>(root)) != null && (bool)F(lv, "canClick"), 20);
        var grid = lv.transform.Find("grid");
        // Pieces are sorted by their numeric names so they are laid in that order; each piece is
        // dragged by its cell named "0".
        var pieces = lv.GetComponentsInChildren<SPShape>().OrderBy(p => int.Parse(p.name)).ToArray();
        var start = pieces[0].transform.localPosition;
        Drag(pieces[0].transform.Find("0").gameObject, grid.Find("3_3").gameObject);    // its other cells lie off the grid
        StandIn.Run(3f);
        // The rejected piece must return to exactly its starting local position.
        Assert.Equal(start, pieces[0].transform.localPosition);
        int ok = GlobalParam.count_correct;
        var filled = new bool[4, 4];
        foreach (var p in pieces)                                                    // each at the first open cell, as they were cut
        {
            // o is the first empty cell of the 4x4 grid in row-major order, so o = 6 gives indices
            // 1 and 2. Each cell of the piece marks o's indices plus x / 74 and y / -66, rounded,
            // so a cell at local (74, -66) adds one to each index. The drop target is the grid
            // child named "first_second".
            int o = Enumerable.Range(0, 16).First(c => !filled[c / 4, c % 4]);
            foreach (Transform cell in p.transform) filled[o / 4 + Mathf.RoundToInt(cell.localPosition.x / 74f), o % 4 + Mathf.RoundToInt(cell.localPosition.y / -66f)] = true;
            Drag(p.transform.Find("0").gameObject, grid.Find(o / 4 + "_" + o % 4).gameObject);
            StandIn.Run(0.5f);
        }
        StandIn.RunUntil(() => In<SquarePuzzleLevel1_2>(root) != null, 10);
        // Covering the whole grid counts as a single correct answer.
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        Assert.NotNull(In<SquarePuzzleLevel1_2>(root));
    }
    [Fact]
    public void VegetableRatio_ColoursNotMatchingTheCounts_AreWrong_MatchingColoursGoToLevel2()
    {
        var root = Game.Launch(SceneEnum.VegetableRatio);
        VegetableR1 lv = null;
        // GameObject.Find searches the whole scene, not just root. pick taps the named card and
        // then its "red" child for the same colour or its "blue" child otherwise.
        System.Action<string, bool> pick = (c, same) => { GameHost.Tap(GameObject.Find(c)); StandIn.Run(0.5f); GameHost.Tap(GameObject.Find(c).transform.Find(same ? "red" : "blue").gameObject); StandIn.Run(0.5f); };
        // begin waits for c1's Button to be enabled and always picks red for c1. The controller's
        // check flag then decides whether c2 must match.
        System.Action begin = () => { StandIn.RunUntil(() => GameObject.Find("c1") != null && GameObject.Find("c1").GetComponent<Button>().enabled, 30); StandIn.Run(1f); pick("c1", true); };
        StandIn.RunUntil(() => (lv = In<VegetableR1>(root)) != null, 20);
        // The wrong action picks the opposite of check for c2. The right action answers that
        // question and then two more, each after 6 seconds.
        Play(() => { begin(); pick("c2", !(bool)F(lv, "check")); }, () =>
        {
            StandIn.Run(1.5f); pick("c2", (bool)F(lv, "check"));                        // same colour when the counts are equal
            for (int r = 0; r < 2; r++) { StandIn.Run(6f); begin(); pick("c2", (bool)F(lv, "check")); }
        }, () => In<VegetableR2>(root) != null, 20);
    }
    [Fact]
    public void ThingSortOut_WrongCountShakesTheCard_RightCountAndSortedShelvesGoToRound2()
    {
        var root = Game.Launch(SceneEnum.ThingSortOut);
        var ctl = root.GetComponent<ThingSortOutCtl>();
        // Returns the first question card whose text does, or does not, equal mdata_thing_num,
        // depending on `right`.
        System.Func<bool, GameObject> card = right => ctl.transform.Find("mQuestion").Cast<Transform>().First(c => (c.GetComponentInChildren<Text>().text == ctl.mdata_thing_num.ToString()) == right).gameObject;
        // The question counts as shown once mQuestion exists and its anchored x is exactly 0.
        System.Func<bool> shown = () => ctl.transform.Find("mQuestion") != null && ((RectTransform)ctl.transform.Find("mQuestion")).anchoredPosition.x == 0;
        StandIn.RunUntil(shown, 30);
        Play(() => GameHost.Tap(card(false)), () =>
        {
            StandIn.Run(1f); StandIn.RunUntil(shown, 10); GameHost.Tap(card(true));
            StandIn.RunUntil(() => ctl.can_update_type1, 20);
            // Each station goes to the place whose index is the position of its type in
            // mdata_random_type, so a type list [b, a] sends a type-a station to places[1].
            var places = (System.Collections.Generic.List<ThingSortOutPlace>)F(ctl, "mPlaces");
            foreach (var st in ctl.GetComponentsInChildren<ThingSortOutStation>())
            { Drag(st.gameObject, places[ctl.mdata_random_type.IndexOf(st.mdata_type)].gameObject); StandIn.Run(0.5f); }
            GameHost.Tap(root.transform.Find("OkBtn/btn").gameObject);
        }, () => (int)F(ctl, "mdata_guanka") == 2, 20);
    }
    [Fact]
    public void ThingSortOut_PullingAShelfEmptyWhileTheRightRoundEnds_StillGoesToRound2()
    {
        var root = Game.Launch(SceneEnum.ThingSortOut);
        var ctl = root.GetComponent<ThingSortOutCtl>();
        System.Func<bool> shown = () => ctl.transform.Find("mQuestion") != null && ((RectTransform)ctl.transform.Find("mQuestion")).anchoredPosition.x == 0;
        StandIn.RunUntil(shown, 30);
        // Gives the same right answer as the previous test, with no wrong answer first.
        GameHost.Tap(ctl.transform.Find("mQuestion").Cast<Transform>().First(c => c.GetComponentInChildren<Text>().text == ctl.mdata_thing_num.ToString()).gameObject);
        StandIn.RunUntil(() => ctl.can_update_type1, 20);
        var places = (System.Collections.Generic.List<ThingSortOutPlace>)F(ctl, "mPlaces");
        foreach (var st in ctl.GetComponentsInChildren<ThingSortOutStation>())
        { Drag(st.gameObject, places[ctl.mdata_random_type.IndexOf(st.mdata_type)].gameObject); StandIn.Run(0.5f); }
        GameHost.Tap(root.transform.Find("OkBtn/btn").gameObject);
        for (int k = 0; k < 10 && places[1].mStations.Count > 0; k++)                    // the second shelf's items pulled off to the floor
        {                                                                                // before the finish reads that shelf (1.7 s)
            // Each pull is a raw press on the first station of places[1], a move to screen y 20
            // and a release, one step each with no PointerTarget. There are at most ten pulls, and
            // they stop once that shelf is empty.
            Vector2 a = Pt(places[1].mStations[0].gameObject);
            StandIn.SetPointer(a, true); StandIn.Step(); StandIn.SetPointer(new Vector2(a.x, 20), true); StandIn.Step();
            StandIn.SetPointer(new Vector2(a.x, 20), false); StandIn.Step();
        }
        StandIn.RunUntil(() => (int)F(ctl, "mdata_guanka") == 2, 20);
        Assert.Equal(2, (int)F(ctl, "mdata_guanka"));
    }
    [Fact]
    public void WeightLifting_PlateTheOtherPanLacks_IsRefused_MatchingPlatesBalanceAllToLevel2()
    {
        var root = Game.Launch(SceneEnum.WeightLifting);
        var g = root.GetComponent<WeightLiftingCtr>().mGuanka;
        // Waits for four plates (ties), then gives them 2 seconds before dragging.
        StandIn.RunUntil(() => g.ties.Count == 4, 30);
        StandIn.Run(2f);
        // The pan is the BoxCollider2D under spins[i] whose name ends with "_Contain".
        System.Func<int, GameObject> pan = i => g.spins[i].GetComponentsInChildren<BoxCollider2D>().First(b => b.name.EndsWith("_Contain")).gameObject;
        System.Func<string, GameObject> plate = t => g.ties.First(p => p.mType == t).gameObject;
        // few is the first pan whose plate list holds fewer than four types; the wrong drag gives
        // it the type at allPianList[3].
        int few = g.pianlist.FindIndex(l => l.Count < 4);
        Play(() => Drag(plate(g.allPianList[3]), pan(few)), () =>
        {
            // Each pan gets exactly the plate types in its own pianlist entry, with half a second
            // between drops.
            for (int i = 0; i < g.spins.Count; i++)
                foreach (var t in g.pianlist[i]) { Drag(plate(t), pan(i)); StandIn.Run(0.5f); }
        }, () => g.guanka == 2, 15);
    }
    [Fact]
    public void WoodShadow_UncountedFiguresFallApart_CountedAndMatchedFiguresGoToStage2()
    {
        var root = Game.Launch(SceneEnum.WoodShadow);
        WoodShadowGuanka1 lv = null;
        // mGroups is read from whatever lv holds when the lambda is called.
        System.Func<System.Collections.Generic.List<WoodShadowGroup>> groups = () => (System.Collections.Generic.List<WoodShadowGroup>)F(lv, "mGroups");
        StandIn.RunUntil(() => (lv = In<WoodShadowGuanka1>(root)) != null && lv.transform.Find("mOK") != null, 30);
        Play(() => GameHost.Tap(lv.transform.Find("mOK").gameObject), () =>
        {
            // Waits up to 20 seconds for can_click_ok and two groups. Each figure's count is the
            // first entry of its mkey, tapped on the InputToolCtl keypad after opening that
            // figure's input box.
            StandIn.RunUntil(() => (bool)F(lv, "can_click_ok") && groups().Count == 2, 20);
            foreach (var g in groups())                                                  // count each figure's blocks on the keypad
            {
                GameHost.Tap(g.mInput.gameObject); StandIn.Run(1f);
                GameHost.Tap(InputToolCtl.instance.transform.Find("inputobj/" + g.mkey[0] + "/bg").gameObject); StandIn.Run(1f);
            }
            GameHost.Tap(lv.transform.Find("mOK").gameObject);
            StandIn.RunUntil(() => (bool)F(lv, "update"), 20);
            // mPoints links each OnLinePoint to an object through Obj. A line is drawn by dragging
            // from a figure's point to the point of that figure's shadow.
            var points = (System.Collections.Generic.List<OnLinePoint>)F(lv, "mPoints");
            foreach (var g in groups())                                                  // a line from each figure to its own shadow
            { Drag(points.First(p => p.Obj == g.transform).gameObject, points.First(p => p.Obj == g.mShadow.transform).gameObject); StandIn.Run(0.5f); }
            StandIn.Run(1f);
            GameHost.Tap(lv.transform.Find("mOK2").gameObject);
        }, () => (int)F(lv, "mdata_num") == 4, 20);
    }
    [Fact]
    public void SortCandies_AllCandiesOnOnePlateIsWrong_SortingByShapeThenColourGoesToLevel2()
    {
        var root = Game.Launch(SceneEnum.SortCandies);
        SortCandiesGuanka lv = null;
        // The guide can take up to 150 seconds before m_update turns true.
        StandIn.RunUntil(() => (lv = In<SortCandiesGuanka>(root)) != null && (bool)F(lv, "m_update"), 150);   // after the guide
        GameObject left = ((Component)F(lv, "mStationLeft")).gameObject, right = ((Component)F(lv, "mStationRight")).gameObject;
        System.Action<int> sort = part =>                                              // part 1: by shape, 0: by colour
        {
            StandIn.RunUntil(() => (bool)F(lv, "m_update"), 30); StandIn.Run(1f);
            // Candies are split by one character of m_type, index 7 for part 1 and index 5 for
            // part 0. Candies whose character equals the first candy's go left and the rest go
            // right, so the first candy always lands left.
            var sugers = lv.GetComponentsInChildren<SortCandiesSuger>();
            foreach (var s in sugers)
            { Drag(s.gameObject, s.m_type[5 + 2 * part] == sugers[0].m_type[5 + 2 * part] ? left : right); StandIn.Run(0.5f); }
            StandIn.Run(1f); GameHost.Tap(lv.transform.Find("mBtn").gameObject);
        };
        // The wrong action drags every candy onto the left plate and then presses the button.
        Play(() => { foreach (var s in lv.GetComponentsInChildren<SortCandiesSuger>()) { Drag(s.gameObject, left); StandIn.Run(0.5f); } StandIn.Run(1f); GameHost.Tap(lv.transform.Find("mBtn").gameObject); },
            () => { sort(1); StandIn.Run(5f); sort(0); }, () => SortCandiesCtl.Get().guanka == 2, 60);
    }
    [Fact]
    public void SnowPainter_HeadOnAnotherHouseFails_HeadsHomeThenFarthestAndNearestHouseGoToStage3()
    {
        var root = Game.Launch(SceneEnum.SnowPainter);
        var ctl = SnowPainterCtl.instance;
        // Waits up to 120 seconds for stage 2 and for temp_control to be set.
        StandIn.RunUntil(() => ctl.mdata_guanka == 2 && ctl.mGuanka2.temp_control, 120);              // after the footprints demo
        StandIn.Run(2f);
        var lv = ctl.mGuanka2;
        // Only the first two houses take part, and only the active heads are used.
        var houses = lv.mHouse.Take(2).ToArray();
        var heads = lv.mHead.Where(h => h.gameObject.activeSelf).ToArray();
        // The wrong drag puts head 0 on a house whose mdata_animal_id differs from its own.
        Play(() => Drag(heads[0].gameObject, houses.First(h => h.mdata_animal_id != heads[0].mdata_animal_id).gameObject), () =>
        {
            StandIn.Run(2f);
            foreach (var h in heads) { Drag(h.gameObject, houses.First(o => o.mdata_animal_id == h.mdata_animal_id).gameObject); StandIn.Run(1f); }
            // The door button is tapped only after it reaches local y -310. mdata_state 1 then
            // starts the question list.
            StandIn.RunUntil(() => lv.transform.Find("mBtnDoor") != null && lv.transform.Find("mBtnDoor").localPosition.y == -310f, 10);
            GameHost.Tap(lv.transform.Find("mBtnDoor").gameObject);
            StandIn.RunUntil(() => lv.mdata_state == 1, 10);
            foreach (var q in lv.mdata_question_list.ToArray()) { StandIn.Run(2f); Tap(lv.mHouse[q == 0 ? 0 : 1].gameObject); }   // farthest, nearest
        }, () => ctl.mdata_guanka == 3, 30);
    }
    [Fact]
    public void Shopping_FoodOffTheListBouncesBack_ListedFoodsPaidAndChangeSortedGoToRound2()
    {
        var root = Game.Launch(SceneEnum.Shopping);
        var ctl = root.GetComponent<ShoppingCtr>();
        // The controller is ready when inPass is false.
        System.Func<bool> ready = () => !(bool)F(ctl, "inPass");
        // Finds the first active object with that name whose Collider2D is present and enabled;
        // GetComponentsInChildren without arguments skips inactive objects.
        System.Func<string, GameObject> named = n => root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == n && g.GetComponent<Collider2D>() != null && g.GetComponent<Collider2D>().enabled);
        StandIn.RunUntil(() => root.GetComponentsInChildren<ShoppingPack>().Length > 0 && ready(), 40);
        StandIn.Run(2f);
        Tap(root.GetComponentsInChildren<ShoppingPack>()[0].gameObject);                 // pick a bag, then open the shopping list
        StandIn.RunUntil(() => named("markmemu") != null, 30);
        Tap(named("markmemu"));
        var ids = (System.Collections.Generic.List<int>)F(ctl, "foodIds");
        StandIn.RunUntil(() => ids.Count == 3 && named("food_1") != null, 20);
        StandIn.Run(2f);
        var pack = ((Component)F(ctl, "currPack")).gameObject;
        // The wrong food is the lowest id from 1 to 9 that is not on the list.
        Play(() => Drag(named("food_" + Enumerable.Range(1, 9).First(i => !ids.Contains(i))), pack), () =>
        {
            foreach (var id in ids.ToArray()) { Drag(named("food_" + id), pack); StandIn.Run(0.5f); }
            StandIn.RunUntil(() => named("deskMoneyContainGo") != null && ready(), 20);
            float due = (float)F(ctl, "answerNum");                                      // pay the sum, big notes first
            // Each string is a note or coin value: "10" is 10 and "05" is 0.5. Payment continues
            // while due exceeds f minus 0.001, so a float remainder such as 0.0999 still takes a
            // 0.1 coin. A due of 16.6 pays 10, 5, 1, 0.5 and 0.1.
            foreach (var v in new[] { "10", "5", "1", "05", "01" })
                for (float f = v.StartsWith("0") ? (v[1] - '0') / 10f : int.Parse(v); due > f - 0.001f; due -= f)
                { Drag(named("money_" + v), named("deskMoneyContainGo")); StandIn.Run(0.3f); }
            System.Func<Transform> till = () => root.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "moneyContainGo");
            StandIn.RunUntil(() => ready() && till() != null, 20);
            // Moves at most fifteen change pieces, one at a time, each into the box that has the
            // same mValue and the mType "box".
            for (int k = 0; k < 15 && till().GetComponentsInChildren<ShoppingMoney>().Length > 0; k++)   // the change into the till by value
            {
                var m = till().GetComponentsInChildren<ShoppingMoney>()[0];                  // (a stacked coin may come up instead: same value)
                Drag(m.gameObject, root.GetComponentsInChildren<ShoppingMoney>().First(b => b.mType == "box" && b.mValue == m.mValue).gameObject); StandIn.Run(0.3f);
            }
        }, () => ctl.mGuanka.guanka == 2, 20);
    }
    [Fact]
    public void StudyOneTwo_WalkingIntoAnObstacleBouncesBack_TappedObstaclesLetTheChildReachTheFlagAndLevel2()
    {
        var root = Game.Launch(SceneEnum.StudyOneTwo);
        var t1 = In<StudyOneTwoType1>(root);
        // The child can be steered while can_control_kbaby is true.
        System.Func<bool> free = () => (bool)F(t1, "can_control_kbaby");
        System.Action walk = () =>                                                       // hold the pointer ahead of the child
        {
            var p = new Vector2(1400, 780);
            // Holds the pointer at a fixed screen point for up to 30 steps, stopping as soon as
            // control is lost, then releases it.
            StandIn.SetPointer(p, true); for (int i = 0; i < 30 && free(); i++) StandIn.Step();
            StandIn.SetPointer(p, false); StandIn.Step();
        };
        StandIn.RunUntil(free, 30);
        int ok = GlobalParam.count_correct;
        bool bumped = false;
        for (int k = 0; k < 300 && !bumped; k++) { walk(); bumped = !free(); }          // an obstacle not tapped bounces the child back
        Assert.True(bumped);
        Assert.Equal(ok, GlobalParam.count_correct);
        // Makes up to 600 tries. Each try waits for control, taps every enabled button named btn,
        // waits a second after each tap and walks again, until the correct count moves.
        for (int k = 0; k < 600 && GlobalParam.count_correct == ok; k++)
        {
            StandIn.RunUntil(free, 5);
            foreach (var b in t1.GetComponentsInChildren<Button>().Where(b => b.name == "btn" && b.enabled)) { GameHost.Tap(b.gameObject); StandIn.Run(1f); }
            walk();
        }
        Assert.Equal(ok + 1, GlobalParam.count_correct);                                  // the flag goes up
        StandIn.RunUntil(() => StudyOneTwoCtl.instance.mdata_guanka == 2, 10);
        Assert.Equal(2, StudyOneTwoCtl.instance.mdata_guanka);
    }
    // --- end S-Z ---
    // --- P-R playing tests ---
    [Fact]
    public void PandaWaiter_OneCupIsWrong_FourCupsFillAndGoToLevel2()
    {
        var root = Game.Launch(SceneEnum.PandaWaiter);
        var l1 = root.GetComponentsInChildren<PandaLevel1>().First();
        StandIn.RunUntil(() => (bool)F(l1, "canClick"), 60);
        // The wrong action presses submit with the starting cup. The right action presses add
        // three times and then submits.
        Play(() => Tap(Child(root, "button_up")), () => { for (int i = 0; i < 3; i++) { Tap(Child(root, "add")); StandIn.Run(0.5f); } Tap(Child(root, "button_up")); },
            () => root.GetComponentsInChildren<PandaLevel2>().Any(), 30);
    }
    [Fact]
    public void PickPeach_FruitInAnotherBasketIsWrong_EachBasketFilledReplaysTheRound()
    {
        var root = Game.Launch(SceneEnum.PickPeach);
        var ctl = root.GetComponent<PickFruitCtr>();
        // packs is the level's own list, so its Count is read fresh in every wait.
        var packs = ctl.mGuanka.packs;
        StandIn.RunUntil(() => packs.Count == 2, 60);
        StandIn.Run(1f);
        // Returns the first Fruit of the given type whose BoxCollider2D is enabled.
        System.Func<string, GameObject> fruit = type => root.GetComponentsInChildren<Fruit>().First(f => f.mFruitType == type && f.GetComponent<BoxCollider2D>().enabled).gameObject;
        Play(() => Drag(fruit(packs[0].mFruitType), packs[1].gameObject),
            () => { foreach (var p in packs.ToList()) { StandIn.RunUntil(() => !(bool)F(ctl, "inPass"), 20); StandIn.Run(1f); Drag(fruit(p.mFruitType), p.gameObject); } },
            () => ctl.mGuanka.currTimes == 1 && packs.Count == 2, 40);
    }
    [Fact]
    public void PicnicTogether_StopOnAnotherRoadWalksBack_OwnRoadsAndBagCountsGoToRound2()
    {
        var root = Game.Launch(SceneEnum.PicnicTogether);
        var ctl = root.GetComponent<PicnicTogetherCtr>();
        System.Action<int, int> walk = (road, col) =>
        {
            // walk waits for a current role and for inPass to be false, then taps the node at that
            // road and column.
            StandIn.RunUntil(() => ctl.mGuanka.currRole != null && !(bool)F(ctl, "inPass"), 30);
            Tap(root.GetComponentsInChildren<PicnicNodle>().First(n => n.mRoad == road && n.mNodle == col).gameObject);
        };
        // Takes road 0, column 0 before Play, so the wrong step happens mid-walk.
        walk(0, 0);
        Play(() => walk(1, 1), () =>
        {
            // On each of the three roads, column 0 is walked (except on road 0, where it is
            // already taken) and then column 1, followed by a wait for currRoad to pass r.
            for (int r = 0; r < 3; r++) { if (r > 0) walk(r, 0); walk(r, 1); StandIn.RunUntil(() => ctl.mGuanka.currRoad > r, 30); }
            // Each bag gets its number by tapping its input space and then the mNum key on the
            // pad.
            foreach (var p in ctl.mGuanka.packs.ToList())
            {
                StandIn.RunUntil(() => !(bool)F(ctl, "inPass"), 10);
                Tap(p.inputSpace.gameObject); StandIn.Run(0.5f);
                GameHost.Tap(ctl.transform.Find("inputobj/root/" + p.mNum).gameObject); StandIn.Run(1f);
            }
        }, () => ctl.mGuanka.guanka == 2 && ctl.mGuanka.roles.Count == 3, 30);
    }
    [Fact]
    public void PullingRadish_SignOfAnotherNumberIsWrong_EachRabbitsSignsTakeItHomeToStage2()
    {
        var root = Game.Launch(SceneEnum.PullingRadish);
        var ctl = root.GetComponent<PullingRadishCtr>();
        var rabbits = (System.Collections.Generic.List<PullingRadishSpine>)F(ctl, "roleList");
        System.Action<int, int, bool> step = (r, col, right) =>
        {
            // Waits until rabbit r exists and is the selected spine, the level's role index equals
            // r, and inPass is false.
            StandIn.RunUntil(() => rabbits.Count > r && PullingRadishSpine.gSelect == rabbits[r] && ctl.mGuanka.roleIindex == r && !(bool)F(ctl, "inPass"), 40);
            // Taps the node in column col whose mNum does, or does not, equal the rabbit's mNum,
            // depending on `right`.
            Tap(root.GetComponentsInChildren<PullingRadishNodle>().First(n => (n.mNum == rabbits[r].mNum) == right && n.mRoadNodle == col).gameObject);
        };
        step(0, 0, true);
        // Rabbit 0 goes on through columns 1 to 3, while rabbits 1 and 2 take columns 0 to 3,
        // making eleven right steps.
        Play(() => step(0, 1, false), () => { for (int r = 0; r < 3; r++) for (int c = r == 0 ? 1 : 0; c <= 3; c++) step(r, c, true); },
            () => ctl.mGuanka.guanka == 2, 40);
    }
    [Fact]
    public void PushWheel_CheckWithNoFlowersIsWrong_RedOnBiggestYellowOnSmallestSendsThemToRound2()
    {
        var root = Game.Launch(SceneEnum.PushWheel);
        var level = root.GetComponentsInChildren<PushWheelF>().First();
        PWUICtrl ui = null;
        // ui is assigned inside the condition; it is ready once its hand child exists.
        StandIn.RunUntil(() => (ui = root.GetComponentsInChildren<PWUICtrl>().FirstOrDefault()) != null && ui.transform.Find("hand") != null, 40);
        StandIn.Run(1f);
        System.Func<string, GameObject> at = path => ui.transform.Find(path).gameObject;
        Play(() => GameHost.Tap(at("parterre/buttonUp")), () =>
        {
            StandIn.Run(2f);
            // The boxed max and min values turn into text through string concatenation, so max 3
            // targets ellipse_3.
            Drag(at("parterre/red"), at("ellipseParent/ellipse_" + F(ui, "max")));
            Drag(at("parterre/yellow"), at("ellipseParent/ellipse_" + F(ui, "min")));
            GameHost.Tap(at("parterre/buttonUp"));
        }, () => !level.isFirst, 40);
    }
    // Quadrangle level 1: answers 4 on the corners and on the sides tiles.
    static void QuadrangleFourCornersAndSides(QuadrangleLevel1 level)
    {
        // Answers 4 on both tiles with no run time between the taps.
        foreach (var tile in new[] { "corner", "border" })
        {
            GameHost.Tap(level.transform.Find("bottom/" + tile).gameObject);
            GameHost.Tap(InputToolCtl.instance.transform.Find("inputobj/4/bg").gameObject);
            GameHost.Tap(InputToolCtl.instance.transform.Find("inputobj/ok/bg").gameObject);
        }
    }
    [Fact]
    public void Quadrangle_UnansweredTilesShake_FourCornersAndFourSidesGoToRound2()
    {
        var root = Game.Launch(SceneEnum.Quadrangle);
        // QR1 is read once, and canClick is polled on that same object.
        var level = QuadrangleCtrl.gInstanse.QR1;
        StandIn.RunUntil(() => (bool)F(level, "canClick"), 20);
        StandIn.Run(1f);
        var button = level.transform.Find("button").gameObject;
        // The wrong action presses the button with both tiles unanswered. The next round is marked
        // by an Obj/trapezoid child.
        Play(() => GameHost.Tap(button), () => { StandIn.Run(1f); QuadrangleFourCornersAndSides(level); GameHost.Tap(button); },
            () => level.transform.Find("Obj/trapezoid") != null, 30);
    }
    // Level 2: after the fuse is lit, shapes fall; only four-sided ones can be caught into the frame, and once all
    // have fallen past the frame a filled frame ends the game.
    [Fact]
    public void Quadrangle_Level2_OnlyFourSidedShapesAreCaught_AllFallenEndsTheGame()
    {
        Game.Launch(SceneEnum.Quadrangle);
        // Plays level 1 twice correctly, waiting for the correct count to move and then 12 more
        // seconds each time, before level 2 appears.
        for (int round = 0; round < 2; round++)
        {
            var level = QuadrangleCtrl.gInstanse.QR1;
            StandIn.RunUntil(() => level.transform.Find("button") != null && (bool)F(level, "canClick"), 30);
            StandIn.Run(1f);
            QuadrangleFourCornersAndSides(level);
            int right = GlobalParam.count_correct;
            GameHost.Tap(level.transform.Find("button").gameObject);
            StandIn.RunUntil(() => GlobalParam.count_correct > right, 10);
            StandIn.Run(12f);
        }
        var l2 = QuadrangleCtrl.gInstanse.QR2;
        // Waits for QR2, its fuse rope and canClick.
        StandIn.RunUntil(() => l2 != null && l2.transform.Find("fireP/rope") != null && (bool)F(l2, "canClick"), 30);
        Tap(l2.transform.Find("fireP/rope").gameObject);
        // Shapes start falling once `last` is set.
        StandIn.RunUntil(() => F(l2, "last") != null, 60);
        var shapes = l2.transform.Find("shapePar");
        var frame = l2.transform.Find("frame");
        // A shape in view that no other shape covers.
        System.Func<bool, Transform> free = four => shapes.Cast<Transform>().FirstOrDefault(t => t.localPosition.y < 400 && t.localPosition.y > -300
            && new[] { "rect", "rhombus", "rectangle", "trapezoid" }.Contains(t.name.Split('_')[1]) == four
            && !shapes.Cast<Transform>().Any(o => o != t && o.GetComponent<BoxCollider2D>().bounds.Intersects(t.GetComponent<BoxCollider2D>().bounds)));
        // free takes shapes between local y -300 and 400. Each shape's second name part ("rhombus"
        // in "s_rhombus_1") must be in the four-sided set, or not, depending on `four`, and its
        // BoxCollider2D must overlap no other shape.
        Transform other = null, quad = null;
        StandIn.RunUntil(() => (other = free(false)) != null, 60);
        Tap(other.gameObject);
        // A tapped shape with other than four sides stays under shapePar, while a four-sided one
        // moves under frame.
        Assert.Equal(shapes, other.parent);
        StandIn.RunUntil(() => (quad = free(true)) != null, 60);
        Tap(quad.gameObject);
        Assert.Equal(frame, quad.parent);
        int ok = GlobalParam.count_correct;
        // When the game ends, within 180 seconds, the filled frame must have added exactly one
        // correct answer.
        StandIn.RunUntil(Over, 180);
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        Assert.True(Over());
    }
    [Fact]
    public void RectangularFeature_ThreeSidesIsWrong_FourSidesAndFourCornersGoToLevel2()
    {
        Game.Launch(SceneEnum.RectangularFeature);
        var ctl = RectangularFeatureCtrl.gInstanse;
        System.Func<string, GameObject> tile = n =>
        {
            // Waits for canClick and roundRect1, then returns roundRect0 for "3" and roundRect1
            // for anything else.
            StandIn.RunUntil(() => (bool)F(ctl.RF, "canClick") && ctl.RF.transform.Find("numberPar/roundRect1") != null, 30);
            StandIn.Run(1f);
            return ctl.RF.transform.Find("numberPar/roundRect" + (n == "3" ? 0 : 1)).gameObject;
        };
        // The right action taps the four tile twice, 3 seconds apart.
        Play(() => Tap(tile("3")), () => { Tap(tile("4")); StandIn.Run(3f); Tap(tile("4")); }, () => ctl.RS != null, 60);
    }
    [Fact]
    public void ReorganizePen_PenOfAnotherLengthIsWrong_FittingPensFillBothGapsToRound2()
    {
        var root = Game.Launch(SceneEnum.ReorganizePen);
        var ctl = root.GetComponent<ReorganizePenCtr>();
        System.Action<bool> fill = right =>
        {
            // Waits for four choosable pens with colliders while inPass is false.
            StandIn.RunUntil(() => !(bool)F(ctl, "inPass") && root.GetComponentsInChildren<RrorganizePen>().Count(p => p.mType == "choose" && p.GetComponent<BoxCollider2D>() != null) == 4, 30);
            var pens = root.GetComponentsInChildren<RrorganizePen>();
            // The right pen is one whose mScale is exactly 1; it goes to the first box whose
            // MIsShow is false.
            Drag(pens.First(p => p.mType == "choose" && (p.mScale == 1f) == right).gameObject, pens.First(p => p.mType == "box" && !p.MIsShow).gameObject);
        };
        Play(() => fill(false), () => { fill(true); StandIn.Run(1f); fill(true); }, () => ctl.mGuanka.guanka == 2 && !(bool)F(ctl, "inPass"), 30);
    }
    [Fact]
    public void ReorganizePen_AfterTheReplayTheHiddenSubmitIsNotPressed()
    {
        var root = Game.Launch(SceneEnum.ReorganizePen);
        var ctl = root.GetComponent<ReorganizePenCtr>();
        System.Func<System.Collections.Generic.List<RrorganizePen>> choose = () => root.GetComponentsInChildren<RrorganizePen>().Where(p => p.mType == "choose" && p.GetComponent<BoxCollider2D>() != null).ToList();
        // ready checks the level number itself, so a timeout fails here, and then waits one more
        // second.
        System.Action<int> ready = guanka => { StandIn.RunUntil(() => ctl.mGuanka.guanka == guanka && !(bool)F(ctl, "inPass") && choose().Count == 4, 40); Assert.Equal(guanka, ctl.mGuanka.guanka); StandIn.Run(1f); };
        // Answers both round-1 questions correctly to reach level 2.
        for (int q = 0; q < 2; q++)
        {
            ready(1);
            Drag(choose().First(p => p.mScale == 1f).gameObject, root.GetComponentsInChildren<RrorganizePen>().First(p => p.mType == "box" && !p.MIsShow).gameObject);
        }
        foreach (var order in new[] { "1234", "4321" })                                  // pens short to long, then candles tall to short
        {
            ready(2);
            // sortPoss holds the slot positions.
            var slots = (System.Collections.Generic.List<Vector3>)F(ctl, "sortPoss");
            for (int i = 0; i < 4; i++)
            {
                // want is the pen whose mPenID equals digit i, and at is the pen within 20 units
                // of slot i's x; want is dropped onto at only when they differ.
                var want = choose().First(p => p.mPenID == order[i] - '0');
                var at = choose().First(p => Mathf.Abs(p.transform.localPosition.x - slots[i].x) < 20);
                if (want != at) Drag(want.gameObject, at.gameObject);
            }
            Tap(Child(root, "submit"));
        }
        StandIn.RunUntil(Over, 40);
        StandIn.Run(4f);
        if (Game.Find("Canvas/GameOver/reward") != null) GameHost.Tap(Game.Find("Canvas/GameOver/mBtnBg"));   // new medals first
        var reset = Game.Find("Canvas/GameOver/mBtnReset");
        // The reset button is pressed only once it is active and its x scale is back to 1.
        StandIn.RunUntil(() => reset.activeInHierarchy && reset.transform.localScale.x == 1, 30);
        GameHost.Tap(reset);
        ready(1);
        // Transform.Find, unlike Child, also returns an inactive object. The error count must stay
        // the same and isdownSub must remain false.
        int e = GlobalParam.count_error;
        Tap(root.transform.Find("submit").gameObject);                                   // hidden in round 1
        StandIn.Run(1f);
        Assert.Equal(e, GlobalParam.count_error);
        Assert.False((bool)F(ctl, "isdownSub"));
    }
    [Fact]
    public void RotatingShape_OkWithNoShapeChosenIsWrong_TheTurnedShapeGoesToRound2()
    {
        Game.Launch(SceneEnum.RotatingShape);
        var ctl = RotatingShapeCtl.instance;
        // Waits for the right station mR1 and for can_click_ok.
        StandIn.RunUntil(() => F(ctl, "mR1") != null && (bool)F(ctl, "can_click_ok"), 20);
        StandIn.Run(2f);
        var left = (RotatingShapeStation1)F(ctl, "mL1"); var right = (RotatingShapeStation1)F(ctl, "mR1");
        var ok = ((Image)F(ctl, "mOK")).gameObject;
        Play(() => GameHost.Tap(ok), () =>
        {
            GameHost.Tap(right.transform.Find("root/bg").gameObject);
            StandIn.Run(1f);
            // When right's mdata_random_angle_count is 2, the line number is left.mdata_id;
            // otherwise it is left.mdata_id ^ 1, which flips the lowest bit (0 ↔ 1, 2 ↔ 3).
            GameHost.Tap(right.transform.Find("answer/line" + (right.mdata_random_angle_count == 2 ? left.mdata_id : left.mdata_id ^ 1)).gameObject);
            StandIn.Run(1f);
            GameHost.Tap(ok);
        }, () => F(ctl, "mL2") != null, 20);
    }
    // ShapeLogic1-4 are four entries of one controller.
    [Theory]
    [InlineData(SceneEnum.ShapeLogic1)] [InlineData(SceneEnum.ShapeLogic2)] [InlineData(SceneEnum.ShapeLogic3)] [InlineData(SceneEnum.ShapeLogic4)]
    public void ShapeLogic_OkWithTheFiguresUnbuiltIsWrong_BuiltFiguresThenClearedEndTheGame(SceneEnum scene)
    {
        Game.Launch(scene);
        // mGuankaCtl13 is the level played in all four scenes.
        var g = ShapeLogicCtl.instance.mGuankaCtl13;
        StandIn.RunUntil(() => F(g, "mOK") != null, 40);
        StandIn.Run(2f);
        var ok = ((Button)F(g, "mOK")).gameObject;
        // No done check is passed, so Play checks only the two counters here.
        Play(() => GameHost.Tap(ok), () =>
        {
            StandIn.RunUntil(() => g.mdata_select, 5);
            for (int k = 0; k < 2; k++)
            {
                // The head index is the first mdata_head entry with matching hair and face; the
                // body is tapped by the index want.body.
                var want = g.mSelectStation[k].mcorrect_data; var op = g.mSelectOption[k];
                GameHost.Tap(g.mSelectStation[k].mWhat.gameObject); StandIn.Run(1f);
                GameHost.Tap(op.mHeads[System.Array.FindIndex(op.mdata_head, h => h.hair == want.hair && h.face == want.face)].gameObject);
                GameHost.Tap(op.mBodys[want.body].gameObject);
            }
            GameHost.Tap(ok);
        });
        StandIn.Run(3f);
        // After 3 seconds, each station is tapped once, and the game must end within 10 seconds.
        foreach (var st in (System.Collections.Generic.List<ShapeLogicGuanka13_Station>)F(g, "mStations")) { Tap(st.gameObject); StandIn.Run(0.5f); }
        StandIn.RunUntil(Over, 10);
        Assert.True(Over());
    }
    // --- end P-R ---
}
