/*
 * Plays the opening stages of several games end to end and checks how each one scores taps and
 * drags. Each test enters a game through Open or Game.Launch and gets back a root GameObject. It
 * finds controls by name with Child or by type with In, then acts through GameHost.Tap for UI
 * objects, or through Press and Swipe, which set a screen pointer via StandIn and step it.
 * StandIn.Run and StandIn.RunUntil pass time between actions. Correctness is read from the shared
 * GlobalParam.count_error and count_correct counters, taken before an action and compared after
 * it, and from level fields read directly or by reflection.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games K-O: each opens through the launch path and plays its first level to the next.
public class GamesKOTests
{
    /// <summary>
    /// Searches the whole hierarchy under root, including root itself and inactive children, but
    /// keeps only objects that are active in the hierarchy. So a hidden object with the right name
    /// gives null, and callers poll it in RunUntil to wait for the object to appear or disappear.
    /// When names repeat, the first match in GetComponentsInChildren order wins.
    /// </summary>
    static GameObject Child(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }


    /// <summary>
    /// Used as the finishing condition of whole-game tests: it reads activeSelf on the object of
    /// the GameOverCtl instance.
    /// </summary>
    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    /// <summary>
    /// Converts through Camera.main and drops the depth, because StandIn.SetPointer takes a 2D
    /// screen position.
    /// </summary>
    static Vector2 Screen(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }

    // Presses at one world point, moves to another over a few frames and releases there (games that poll Input).
    static void Swipe(Vector3 from, Vector3 to, int steps = 2)
    {
        // The pointer goes down at from and is stepped once before any move, so a game that polls
        // Input sees a press frame first. For example, steps = 2 makes points at 50% and 100% of
        // the way, then a release at to, for four StandIn.Step calls in all. Press passes steps =
        // 0, so the loop never runs and only the press and release frames happen.
        StandIn.SetPointer(Screen(from), true); StandIn.Step();
        for (int i = 1; i <= steps; i++) { StandIn.SetPointer(Vector2.Lerp(Screen(from), Screen(to), i / (float)steps), true); StandIn.Step(); }
        StandIn.SetPointer(Screen(to), false); StandIn.Step();
    }


    // A tap at a world point for games that poll Input and raycast colliders.
    static void Press(Vector3 world) { Swipe(world, world, 0); }

    // The world centre of an object's collider (where a child would touch it).
    static Vector3 Pt(Component c)
    {
        // Only colliders on the component's own object are looked at, not its children. A 3D
        // BoxCollider is preferred over a 2D one; with neither, the pivot position is used.
        var b = c.GetComponents<BoxCollider>().FirstOrDefault();
        if (b != null) return c.transform.TransformPoint(b.center);
        var b2 = c.GetComponents<BoxCollider2D>().FirstOrDefault();
        return b2 != null ? c.transform.TransformPoint(b2.offset) : c.transform.position;
    }

    // The game's own entry behind the menu: SceneManager.OpenGame with ApkInfo.g_begin_scene set.
    static GameObject Open(SceneEnum scene)
    {
        // The order matters: the begin scene has to be set before OpenGame reads it. The one
        // second of StandIn.Run gives the game time to build before Global.instance.mCurrentGame
        // is returned.
        Game.Boot();
        ApkInfo.g_begin_scene = scene;
        SceneManager.Get().OpenGame();
        StandIn.Run(1f);
        return Global.instance.mCurrentGame;
    }

    /// <summary>
    /// A wrong answer on the month question must raise count_error by exactly one.
    /// </summary>
    [Fact]
    public void KnowCalendar_NextOpensTheMonthQuestions_WrongDaysIsRefused()
    {
        var root = Open(SceneEnum.KnowCalendar);
        StandIn.Run(2f);
        GameHost.Tap(Child(root, "mNext"));
        // The question object is polled for because it only appears after mNext has been tapped.
        StandIn.RunUntil(() => In<KnowCalendarCtrl_2>(root) != null, 5);
        StandIn.Run(0.5f);
        // Despite its name, stars holds the error count from before the wrong tap.
        int stars = GlobalParam.count_error;
        var q = In<KnowCalendarCtrl_2>(root);
        // The month is the number in front of the '月' character in the first Text under the
        // question, and the right answer is the real day count of that month in the current year.
        // For example, text starting "2月" in a non-leap year gives 28. The image taken is the
        // first answer_N whose N differs from that, such as answer_30.
        var wrong = q.GetComponentsInChildren<Image>().First(i => i.name.StartsWith("answer_") && int.Parse(i.name.Split('_')[1]) != System.DateTime.DaysInMonth(System.DateTime.Now.Year, int.Parse(In<Text>(q).text.Split('月')[0])));
        GameHost.Tap(wrong.gameObject);
        Assert.Equal(stars + 1, GlobalParam.count_error);
    }

    /// <summary>
    /// Checks the cut on the first level, that an unpainted submit is refused, and that painting
    /// every half leads to game over.
    /// </summary>
    [Fact]
    public void KnowSemicircle_CutPizzasThenPaintEveryHalf_ToGameOver()
    {
        var root = Open(SceneEnum.KnowSemicircle);
        // knife1 is taken as the sign that the cutting level is ready; up to 20 is allowed for the
        // opening to pass.
        StandIn.RunUntil(() => Child(root, "knife1") != null, 20);
        StandIn.Run(1f);
        var lv2 = In<KnowSemicircleLevel2>(root);
        // Of all pizzas, the one whose y is closest to 100 is picked, so the cut hits a single
        // known pizza.
        var pizza = root.GetComponentsInChildren<KSPizza>().OrderBy(p => System.Math.Abs(p.transform.position.y - 100)).First();
        // The swipe runs 240 units across the pizza, from 120 left to 120 right of its centre and
        // 6 below it, so the stroke crosses the whole pizza.
        Swipe(pizza.transform.position + new Vector3(-120, -6, 0), pizza.transform.position + new Vector3(120, -6, 0));
        // After one cut the level's pizzaNum reads 2; the pizza's own mIsCut flag must also be
        // set.
        Assert.Equal(2, lv2.pizzaNum);
        Assert.True(pizza.mIsCut);
        StandIn.RunUntil(() => In<KnowSemicircleLevel3>(root) != null && Child(root, "button") != null, 40);
        StandIn.Run(1.5f);
        // Pressing the button before any half is painted must count as one error.
        int err = GlobalParam.count_error;
        GameHost.Tap(Child(root, "button"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        // A colour must be chosen first: the child named "3" under "color" is tapped before
        // painting.
        GameHost.Tap(Child(Child(root, "color"), "3"));
        foreach (var half in root.GetComponentsInChildren<KSHalfDraw>())
            Swipe(half.transform.position, half.transform.position + new Vector3(3, 0, 0));
        Assert.All(root.GetComponentsInChildren<KSHalfDraw>(), h => Assert.True(h.mIsDraw));
        GameHost.Tap(Child(root, "button"));
        StandIn.RunUntil(Over, 10);
        Assert.True(Over());
    }

    /// <summary>
    /// There are five rounds, one for each feature; round k uses has[k] to pick the pigs that carry
    /// the asked feature.
    /// </summary>
    [Fact]
    public void LovelyPig_DragPigsWithTheAskedFeatureToTheSigns_ToGameOver()
    {
        var root = Open(SceneEnum.LovelyPig);
        var ctl = root.GetComponent<LovelyPigCtl>();
        // Maps each round to the pig field that must equal 1: hat, flower, size, stand, forward,
        // in that order.
        System.Func<LovelyPigStation, bool>[] has = { p => p.mdata_hat == 1, p => p.mdata_flower == 1, p => p.mdata_size == 1, p => p.mdata_stand == 1, p => p.mdata_forward == 1 };
        var sign = ctl.mUI.transform;
        for (int round = 0; round < 5; round++)
        {
            // Five seconds let the new pigs walk in before they are read.
            StandIn.Run(5f);
            // Pigs at x of 1000 or more are left out, so only the five on screen are counted.
            var pigs = ctl.mPigs.GetComponentsInChildren<LovelyPigStation>().Where(p => p.transform.position.x < 1000).ToList();
            Assert.Equal(5, pigs.Count);
            if (round == 0)
            {
                // Only the first round checks the refusal: a pig without the feature dragged onto
                // the sign must add one error.
                int err = GlobalParam.count_error;
                var wrong = pigs.First(p => !has[round](p));
                // The drag starts at the centre of the pig's 3D box collider, because the game
                // picks pigs through their colliders.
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
        // mCount on the UI is expected to reach 5, one for each finished round.
        Assert.Equal(5, ctl.mUI.mCount);
        StandIn.RunUntil(Over, 5);
        Assert.True(Over());
    }

    /// <summary>
    /// In the race part, 25 squares are claimed and the winner is then worked out from the colours.
    /// In the part after it, the larger group is tapped three times.
    /// </summary>
    [Fact]
    public void OccupyingSquares_RaceForSquaresThenPickTheBiggerShapes_ToGameOver()
    {
        var root = Open(SceneEnum.OccupyingSquares);
        StandIn.Run(1f);
        // Child throws if any of cell0 to cell39 is missing or inactive, because GetComponent is
        // called on its result.
        var cells = Enumerable.Range(0, 40).Select(i => Child(root, "cell" + i).GetComponent<Image>()).ToList();
        // A square counts as this player's when its colour equals this one; white means unclaimed,
        // and any other colour belongs to the opponent.
        var mine = new Color32(255, 96, 96, 255);
        // Only squares still white among the first 25 are tapped.
        foreach (var c in cells.Take(25)) if (c.color == Color.white) GameHost.Tap(c.gameObject);
        // 33 seconds are waited so the race can end before the squares are counted.
        StandIn.Run(33f);
        int me = cells.Count(c => c.color == (Color)mine);
        // iWin holds only if this player owns strictly more squares; on a tie, role0 is taken to
        // be the right answer.
        bool iWin = me > cells.Count(c => c.color != Color.white && c.color != (Color)mine);
        int err = GlobalParam.count_error;
        // The role that is wrong for the result is tapped first and must add one error; the other
        // role is then tapped as the answer.
        GameHost.Tap(Child(root, iWin ? "role1" : "role0"));
        Assert.Equal(err + 1, GlobalParam.count_error);
        GameHost.Tap(Child(root, iWin ? "role0" : "role1"));
        StandIn.RunUntil(() => Child(root, "left") != null, 5);
        for (int round = 0; round < 3; round++)
        {
            StandIn.Run(0.5f);
            var left = Child(root, "left"); var right = Child(root, "right");
            // The side with more children is tapped; on a tie the right side is taken.
            GameHost.Tap(left.transform.childCount > right.transform.childCount ? left : right);
            StandIn.Run(1.5f);
        }
        StandIn.RunUntil(Over, 5);
        Assert.True(Over());
    }

    /// <summary>
    /// Each of the three scenes expects the button for 3, 4 and then 5, from answers.
    /// </summary>
    [Fact]
    public void Learn345_CountingRoundTakesTheRightNumberAndRefusesAWrongOne()
    {
        var root = Open(SceneEnum.Learn345);
        int[] answers = { 3, 4, 5 };
        for (int scene = 0; scene < 3; scene++)
        {
            // The right button is polled with up to 30 of wait, because scenes come in one after
            // another.
            StandIn.RunUntil(() => Child(root, "button_" + answers[scene]) != null, 30);
            StandIn.Run(0.5f);
            if (scene == 0)
            {
                int err = GlobalParam.count_error;
                // In the first scene the answer is 3, so button_4 is wrong and must add one error;
                // four seconds then pass before the right tap.
                GameHost.Tap(Child(root, "button_4"));
                Assert.Equal(err + 1, GlobalParam.count_error);
                StandIn.Run(4f);
            }
            int ok = GlobalParam.count_correct;
            GameHost.Tap(Child(root, "button_" + answers[scene]));
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            // The scene is taken as finished once its answer button has gone from the active
            // hierarchy.
            StandIn.RunUntil(() => Child(root, "button_" + answers[scene]) == null, 20);
        }
        // After the three scenes a Learn345Boat must appear under the root.
        StandIn.RunUntil(() => In<Learn345Boat>(root) != null, 20);
        Assert.NotNull(In<Learn345Boat>(root));
    }

    [Fact]
    public void LearnMiddle_TapTheMiddleAnimalTwice_OpensTheSlideLevel()
    {
        // An animal is picked by its parent's name: an animal under "middle" is right, and any
        // other is wrong.
        var root = Open(SceneEnum.LearnMiddle);
        var lmf = In<LMF>(root);
        // Taps are made only after lmf.canclick turns true.
        StandIn.RunUntil(() => lmf.canclick, 30);
        int err = GlobalParam.count_error;
        // Spot3 gives a point on this animal that no other LAnimal collider covers, so the camera
        // ray hits the intended animal.
        Press(Spot3<LAnimal>(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name != "middle")));
        Assert.Equal(err + 1, GlobalParam.count_error);
        StandIn.Run(2f);
        // The middle animal is pressed twice, with a wait for canclick in between; after that LMS
        // must appear.
        Press(Spot3<LAnimal>(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name == "middle")));
        StandIn.RunUntil(() => lmf.canclick, 30);
        StandIn.Run(2f);
        Press(Spot3<LAnimal>(root.GetComponentsInChildren<LAnimal>().First(a => a.transform.parent.name == "middle")));
        StandIn.RunUntil(() => In<LMS>(root) != null, 30);
        Assert.NotNull(In<LMS>(root));
    }

    /// <summary>
    /// Reads an instance field, public or not, by name through reflection on the object's runtime
    /// type. The value is cast to T, so a value type needs its exact type, such as int for an int
    /// field. An unknown name makes GetField return null, and the GetValue call then throws.
    /// </summary>
    static T F<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
    }

    /// <summary>
    /// Does the same as F for properties. Tests use it for flags such as inPass and for references
    /// the controllers expose as properties.
    /// </summary>
    static T P<T>(object o, string prop)
    {
        return (T)o.GetType().GetProperty(prop, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
    }

    // A world point inside target's 2D collider that no other collider carrying a T covers.
    static Vector3 Spot<T>(Component target) where T : Component
    {
        // Takes the first BoxCollider2D on target and throws if there is none.
        var box = target.GetComponents<BoxCollider2D>().First();
        // Probes outward from the collider's centre: f grows by 0.05 while below 0.5, and each f
        // tries eight directions. Offsets are fractions of the box size, so every probe stays
        // inside the box; at f = 0.45 the point is 45% of the size away from the centre, against a
        // half-size of 50%.
        for (float f = 0; f < 0.5f; f += 0.05f)
            foreach (var d in new[] { new Vector2(-f, 0), new Vector2(f, 0), new Vector2(0, -f), new Vector2(0, f), new Vector2(-f, -f), new Vector2(f, -f), new Vector2(-f, f), new Vector2(f, f) })
            {
                var p = target.transform.TransformPoint(box.offset + Vector2.Scale(d, box.size));
                // A zero-direction RaycastAll returns every 2D collider at p. The point is
                // accepted when each hit is target's own box or carries no T; for example, another
                // draggable piece lying on top rejects the point. If no probe passes, Pt gives the
                // collider centre.
                if (Physics2D.RaycastAll(p, Vector2.zero).All(h => h.collider == box || h.collider.GetComponents<T>().Length == 0)) return p;
            }
        return Pt(target);
    }

    // The first T under go, without the stand-in's on-demand components of placeholder objects.
    static T In<T>(Component go) where T : Component { return go.GetComponentsInChildren<T>().FirstOrDefault(); }
    /// <summary>
    /// Searches children of an active hierarchy only, the same as the Component overload, and
    /// returns null when no T is found, which RunUntil predicates rely on.
    /// </summary>
    static T In<T>(GameObject go) where T : Component { return go.GetComponentsInChildren<T>().FirstOrDefault(); }

    // The same for 3D colliders under a camera ray.
    static Vector3 Spot3<T>(Component target) where T : Component
    {
        // Works like Spot, but with the first 3D BoxCollider. Offsets scale only x and y of the
        // box size, and z is kept at the centre.
        var box = target.GetComponents<BoxCollider>().First();
        for (float f = 0; f < 0.5f; f += 0.05f)
            foreach (var d in new[] { new Vector2(-f, 0), new Vector2(f, 0), new Vector2(0, -f), new Vector2(0, f), new Vector2(-f, -f), new Vector2(f, -f), new Vector2(-f, f), new Vector2(f, f) })
            {
                var p = target.transform.TransformPoint(box.center + new Vector3(d.x * box.size.x, d.y * box.size.y, 0));
                // The test uses the camera ray through p's screen point rather than a ray at p, so
                // hits are those a tap at that screen position would reach. The acceptance rule
                // for hits is the same as in Spot.
                if (Physics.RaycastAll(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(p))).All(h => h.collider == box || h.collider.GetComponents<T>().Length == 0)) return p;
            }
        return Pt(target);
    }

    /// <summary>
    /// Used for before-and-after checks of how many answers were scored wrong.
    /// </summary>
    static int Err() { return GlobalParam.count_error; }

    [Fact]
    public void MonkeyLearnTime_PickTheClockTimeThrice_OpensPartTwo()
    {
        // Game.Launch returns the root directly, so Open's boot and wait are not used here.
        var root = Game.Launch(SceneEnum.MonkeyLearnTime);
        var g1 = In<Guanka1LearnTimeCtr>(root);
        for (int q = 0; q < 3; q++)
        {
            StandIn.Run(1.5f);
            // The right card's name is built from the level's private hour and minute, with the
            // minute padded to two digits; for example, mHour 3 and mMinute 5 give "card_3:05".
            string right = "card_" + F<int>(g1, "mHour") + ":" + F<int>(g1, "mMinute").ToString("00");
            if (q == 0)
            {
                int err = Err();
                // On the first question, any other card_ image is tapped and must add exactly one
                // error before the right card is tapped.
                GameHost.Tap(root.GetComponentsInChildren<Image>().First(i => i.name.StartsWith("card_") && i.name != right).gameObject);
                Assert.Equal(err + 1, Err());
            }
            GameHost.Tap(Child(root, right));
        }
        // After three right answers a MonkeyLearnTimeCtr must appear under the root.
        StandIn.RunUntil(() => In<MonkeyLearnTimeCtr>(root) != null, 5);
        var ctr = In<MonkeyLearnTimeCtr>(root);
        Assert.NotNull(ctr);
    }

    // Level 1 of the shape lessons: tap the shape three times, each tap shows a thing of that shape.
    static void TapShapeThrice(GameObject root, string shape)
    {
        // Each tap waits until the shape is present, its RawImage takes raycasts, and it has a
        // Button, because taps made while it animates would not register.
        for (int k = 0; k < 3; k++)
        {
            StandIn.RunUntil(() => Child(root, shape) != null && Child(root, shape).GetComponent<RawImage>().raycastTarget && Child(root, shape).GetComponent<Button>() != null, 30);
            GameHost.Tap(Child(root, shape));
            StandIn.Run(0.5f);
        }
    }

    [Fact]
    public void KnowTheTriangle_TapTheTriangleThrice_OpensTheTracing()
    {
        var root = Game.Launch(SceneEnum.KnowTheTriangle);
        // mTriangle is tapped three times; then KnowTheTriangleGuanka2 must appear within 10.
        TapShapeThrice(root, "mTriangle");
        StandIn.RunUntil(() => In<KnowTheTriangleGuanka2>(root) != null, 10);
        Assert.NotNull(In<KnowTheTriangleGuanka2>(root));
    }

    [Fact]
    public void KnowTheSquare_TapTheSquareThrice_OpensTheTracing()
    {
        var root = Game.Launch(SceneEnum.KnowTheSquare);
        // The same lesson pattern, with mSquare and KnowTheSquareGuanka2.
        TapShapeThrice(root, "mSquare");
        StandIn.RunUntil(() => In<KnowTheSquareGuanka2>(root) != null, 10);
        Assert.NotNull(In<KnowTheSquareGuanka2>(root));
    }

    [Fact]
    public void MadeNine_ShowEveryPairOnTheTv_OpensRoundTwo()
    {
        var root = Game.Launch(SceneEnum.MadeNine);
        var ctr = root.GetComponent<MadeNineCtr>();
        // TVBtn is pressed eight times, one second apart, at the centre of its collider.
        for (int k = 0; k < 8; k++) { StandIn.Run(1f); Press(Pt(Child(root, "TVBtn").transform)); }
        // mGuanka.guanka going from 1 to 2 shows the first round is done.
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 15);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void KnowTheSize_SkipTheGuideAndPickTheAskedSize_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.KnowTheSize);
        StandIn.Run(2f);
        // imgBtn is tapped after two seconds; then the level object is read.
        GameHost.Tap(Child(root, "imgBtn"));
        var lv = In<KnowSizeLevel1>(root);
        var ctrl = root.GetComponent<KnowTheSizeCtrl>();
        int ok = GlobalParam.count_correct;
        for (int q = 0; q < 3; q++)
        {
            if (q == 1)
            {
                // A tap on the first new object while it slides in, before its pair exists, is ignored.
                StandIn.RunUntil(() => (F<KnowSizeObj>(lv, "mBigObj") != null) != (F<KnowSizeObj>(lv, "mSmallObj") != null), 30);
                var first = F<KnowSizeObj>(lv, "mBigObj") ?? F<KnowSizeObj>(lv, "mSmallObj");
                int e = Err(), n = lv.nCount;
                GameHost.Tap(Child(first.gameObject, "imgbtn"));
                Assert.Equal(e, Err());
                Assert.Equal(n, lv.nCount);
            }
            // A question is ready only when bCanClick is set, both objects exist and the big
            // object's mBtn is enabled; one more second then passes before tapping.
            StandIn.RunUntil(() => F<bool>(lv, "bCanClick") && F<KnowSizeObj>(lv, "mSmallObj") != null && F<KnowSizeObj>(lv, "mBigObj") != null && F<Button>(F<KnowSizeObj>(lv, "mBigObj"), "mBtn").enabled, 30);
            StandIn.Run(1f);
            var big = F<KnowSizeObj>(lv, "mBigObj"); var small = F<KnowSizeObj>(lv, "mSmallObj");
            if (q == 0)
            {
                int e = Err();
                // bBiger says whether the big object is the asked one, so on the first question
                // the other object is tapped to draw one error.
                GameHost.Tap(Child((lv.bBiger ? small : big).gameObject, "imgbtn"));
                Assert.Equal(e + 1, Err());
            }
            GameHost.Tap(Child((lv.bBiger ? big : small).gameObject, "imgbtn"));
        }
        StandIn.RunUntil(() => ctrl.nLevel == 2, 30);
        Assert.Equal(2, ctrl.nLevel);
        // Three right answers must give exactly three more correct counts, and the wrong tap and
        // the ignored early tap must give none.
        Assert.Equal(ok + 3, GlobalParam.count_correct);
    }

    [Fact]
    public void KnowTheSize_SkipTheGuideAsItsSecondRoundSlidesIn_OpensLevelOne()
    {
        var root = Game.Launch(SceneEnum.KnowTheSize);
        // The KnowSizeGuide under the root is taken before any skip, so its fields can be polled.
        var guide = In<KnowSizeGuide>(root);
        StandIn.RunUntil(() => F<bool>(guide, "bCanClick"), 30);
        StandIn.Run(1f);
        // Both objects of the guide's first round are tapped half a second apart, which moves the
        // guide on to its next round.
        foreach (var o in new[] { "mBigObj", "mSmallObj" }) { GameHost.Tap(Child(F<KnowSizeObj>(guide, o).gameObject, "imgbtn")); StandIn.Run(0.5f); }
        // Skip pressed while only the first object of the next round is there.
        StandIn.RunUntil(() => (F<KnowSizeObj>(guide, "mBigObj") == null) != (F<KnowSizeObj>(guide, "mSmallObj") == null), 30);
        // Skip is pressed inside that half-built state; level 1 must still reach bCanClick.
        GameHost.Tap(Child(root, "imgBtn"));
        var lv = In<KnowSizeLevel1>(root);
        StandIn.RunUntil(() => F<bool>(lv, "bCanClick"), 30);
        Assert.True(F<bool>(lv, "bCanClick"));
    }

    [Fact]
    public void MadeTwo_PickTheTwoButtonForEachAnimal_OpensRoundTwo()
    {
        var root = Game.Launch(SceneEnum.MadeTwo);
        var ctr = root.GetComponent<MadeTwoCtr>();
        // A button_ object whose "num" child sprite name ends in "2" is the right choice when two
        // is true. With two false, the first button without it is returned, or null when none is
        // found.
        System.Func<bool, GameObject> button = two => root.GetComponentsInChildren<BoxCollider2D>().Select(b => b.gameObject).FirstOrDefault(g => g.name.StartsWith("button_") && g.transform.Find("num").GetComponent<Image>().sprite.name.EndsWith("2") == two);
        // The loop stops after eight questions or as soon as the level leaves round one.
        for (int q = 0; ctr.mGuanka.guanka == 1 && q < 8; q++)
        {
            // && binds tighter than ||, so the wait ends when the game is not passing and a right
            // button exists, or when the level has already advanced.
            StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && button(true) != null || ctr.mGuanka.guanka > 1, 30);
            if (ctr.mGuanka.guanka > 1) break;
            if (q == 0)
            {
                int e = Err();
                // Only the first question makes a wrong press, which must add one error.
                Press(Pt(button(false).transform));
                Assert.Equal(e + 1, Err());
            }
            Press(Pt(button(true).transform));
            StandIn.Run(1f);
        }
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 20);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void MonkeyEyeOffChooseShape_PickTheOutlineOfEachCutShape_OpensRoundTwo()
    {
        var root = Game.Launch(SceneEnum.MonkeyEyeOffChooseShape);
        var ctr = root.GetComponent<MonkeyEyeOffChooseShapeCtr>();
        StandIn.RunUntil(() => !P<bool>(ctr, "inPass"), 30);
        // The triangle that matches currMapID is the answer; any other triangle_ is wrong.
        var wrong = root.GetComponentsInChildren<MEOSTriangle>().First(t => t.name.StartsWith("triangle_") && t.name != "triangle_" + ctr.mGuanka.currMapID);
        Press(Pt(wrong));
        // After the wrong press, inPass is checked rather than the error count, and the test waits
        // for it to clear before answering.
        Assert.True(P<bool>(ctr, "inPass"));
        StandIn.RunUntil(() => !P<bool>(ctr, "inPass"), 30);
        var right = Child(root, "triangle_" + ctr.mGuanka.currMapID).GetComponent<MEOSTriangle>();
        Press(Pt(right));
        StandIn.Run(8f);
        // Eight seconds after the right press, the triangle's partContain must hold at least one
        // child.
        Assert.True(right.transform.Find("partContain").childCount > 0);
        for (int q = 2; q <= 3; q++)
        {
            // The next two shapes are awaited by their currTiangleID, 2 and then 3, so a press is
            // not sent while the previous shape is still present.
            StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && ctr.mGuanka.currTiangleID == q && Child(root, "triangle_" + ctr.mGuanka.currMapID) != null, 30);
            StandIn.Run(0.5f);
            Press(Pt(Child(root, "triangle_" + ctr.mGuanka.currMapID).GetComponent<MEOSTriangle>()));
        }
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 30);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void LearnFirstLast_TapTheFirstThenTheLastAnimal_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.LearnFirstLast);
        var ctr = root.GetComponent<LearnFirstLastCtr>();
        // Up to six questions are played while the level is still 1; a question starts once five
        // LearnFLSpine animals exist and inPass is false.
        for (int q = 0; ctr.mGuanka.guanka == 1 && q < 6; q++)
        {
            StandIn.RunUntil(() => root.GetComponentsInChildren<LearnFLSpine>().Length == 5 && !P<bool>(ctr, "inPass") || ctr.mGuanka.guanka > 1, 40);
            StandIn.Run(3f);
            if (ctr.mGuanka.guanka > 1) break;
            // queIndex 1 asks for the animal whose mPosType is "first"; any other index asks for
            // "last".
            string pos = ctr.mGuanka.queIndex == 1 ? "first" : "last";
            if (q == 0)
            {
                int e = Err();
                // The first question presses an animal of the wrong position, which must add one
                // error, and waits for inPass to clear.
                Press(Pt(root.GetComponentsInChildren<LearnFLSpine>().First(a => a.mPosType != pos)));
                Assert.Equal(e + 1, Err());
                StandIn.RunUntil(() => !P<bool>(ctr, "inPass"), 20);
            }
            Press(Pt(root.GetComponentsInChildren<LearnFLSpine>().First(a => a.mPosType == pos)));
            StandIn.Run(1f);
        }
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 30);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void LearnTallOrShort_TapTheTallOrShortAnimalAsked_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.LearnTallOrShort);
        var ctr = root.GetComponent<LearnTallOrShortCtr>();
        // The private getCurrLeve method is looked up once, so each spine's value can be compared
        // with the one the question asks.
        var leve = typeof(LearnTallOrShortCtr).GetMethod("getCurrLeve", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int q = 0; ctr.mGuanka.guanka == 1 && q < 6; q++)
        {
            StandIn.RunUntil(() => !P<bool>(ctr, "inPass") || ctr.mGuanka.guanka > 1, 40);
            if (ctr.mGuanka.guanka > 1) break;
            var spines = root.GetComponentsInChildren<LearnTallOrShortSpine>().ToList();
            // A spine is right when its getCurrLeve string equals compIndex at the current
            // queIndex.
            System.Func<LearnTallOrShortSpine, bool> right = a => (string)leve.Invoke(ctr, new object[] { a }) == ctr.mGuanka.compIndex[ctr.mGuanka.queIndex];
            if (q == 0)
            {
                int e = Err();
                // On the first question the first non-matching spine is pressed and must add one
                // error.
                Press(Pt(spines.First(a => !right(a))));
                Assert.Equal(e + 1, Err());
                StandIn.RunUntil(() => !P<bool>(ctr, "inPass"), 20);
            }
            Press(Pt(spines.First(right)));
            StandIn.Run(1f);
        }
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 30);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void LearnLeftMiddleRight_OneHatColourForEachSide_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.LearnLeftMiddleRight);
        var ctr = root.GetComponent<LearnLeftMiddleRightCtr>();
        StandIn.RunUntil(() => Child(root, "submit") != null && !P<bool>(ctr, "inPass"), 40);
        StandIn.Run(2f);
        // Submitting before any hat is coloured must add one error.
        int e = Err();
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(e + 1, Err());
        // The groups are taken in the order left, middle, right, and group g gets the g-th colour
        // collider in name order.
        var sides = new[] { ctr.mGuanka.spineleft, ctr.mGuanka.spinemiddle, ctr.mGuanka.spineright };
        for (int g = 0; g < 3; g++)
            foreach (var spine in sides[g])
            {
                // Each hat is pressed to select it, then the colour is pressed to apply it.
                Press(Pt(spine.transform.Find("hat")));
                Press(Pt(root.GetComponentsInChildren<BoxCollider2D>().Where(b => b.name.StartsWith("color_")).OrderBy(b => b.name).ElementAt(g)));
            }
        Press(Pt(Child(root, "submit").transform));
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 30);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void LikeTrain_DragACarOntoTheShadowOfItsSize_WrongSizeIsRefused()
    {
        var root = Game.Launch(SceneEnum.LikeTrain);
        var ctr = root.GetComponent<LikeTrainCtr>();
        // The wait ends when chooseGos has at least one entry; three more seconds then pass before
        // dragging.
        StandIn.RunUntil(() => F<System.Collections.Generic.List<GameObject>>(ctr, "chooseGos").Count > 0, 40);
        StandIn.Run(3f);
        var piece = F<System.Collections.Generic.List<GameObject>>(ctr, "chooseGos")[0].GetComponent<LikeTrainCar>();
        // Only cars whose mType is "shadow" can be drop targets.
        var shadows = root.GetComponentsInChildren<LikeTrainCar>().Where(c => c.mType == "shadow").ToList();
        int e = Err(), ok = GlobalParam.count_correct;
        // The piece goes onto a shadow with a different MScale, which must add one error. Spot
        // keeps both ends of the drag off other LikeTrainCar colliders.
        Swipe(Spot<LikeTrainCar>(piece), Spot<LikeTrainCar>(shadows.First(c => c.MScale != piece.MScale)), 4);
        Assert.Equal(e + 1, Err());
        StandIn.Run(2f);
        // The same piece then goes onto a shadow of equal MScale, which must add one correct
        // count.
        Swipe(Spot<LikeTrainCar>(piece), Spot<LikeTrainCar>(shadows.First(c => c.MScale == piece.MScale)), 4);
        Assert.Equal(ok + 1, GlobalParam.count_correct);
    }

    [Fact]
    public void MonsterBattle_FillTheFourSumsWithTheFlowers_BeatsTheMonsters()
    {
        var root = Game.Launch(SceneEnum.MonsterBattle);
        var ctr = root.GetComponent<MonsterBattleCtr>();
        // Play starts once inPass is false and all four equations exist.
        StandIn.RunUntil(() => !ctr.inPass && root.GetComponentsInChildren<MonsterBattleEqu>().Length == 4, 40);
        StandIn.Run(1f);
        int e = Err(), ok = GlobalParam.count_correct;
        Press(Pt(Child(root, "submit").transform)); // still hidden: nothing is filled
        Assert.Equal(e, Err());
        // A single flower under flowContain is reused for every pit.
        var one = root.GetComponentsInChildren<MonsterBattleSpine>().First(f => f.transform.parent.name == "flowContain");
        foreach (var keng in root.GetComponentsInChildren<MonsterBattleFlowerKeng>())
            Swipe(Spot<MonsterBattleSpine>(one), Spot<MonsterBattleFlowerKeng>(keng), 3); // n, n, n fits no sum
        StandIn.Run(1f);
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(e + 1, Err());
        // After the failed submit, the test waits up to 60 for the "again" object and taps it to
        // replay the round.
        StandIn.RunUntil(() => Child(root, "again") != null, 60);
        GameHost.Tap(Child(root, "again"));
        StandIn.RunUntil(() => !ctr.inPass && root.GetComponentsInChildren<MonsterBattleEqu>().Length == 4, 40);
        StandIn.Run(1f);
        var g = ctr.mGuanka;
        // Gives, for each equation in mID order, the three numbers for its pits. Equations 0 and 1
        // take the two parts then max; 2 and 3 take max first. For example, num1 = 2, num2 = 3 and
        // max = 5 give 2,3,5 / 3,2,5 / 5,2,3 / 5,3,2.
        int[][] fill = { new[] { g.num1, g.num2, g.max }, new[] { g.num2, g.num1, g.max }, new[] { g.max, g.num1, g.num2 }, new[] { g.max, g.num2, g.num1 } };
        var eqs = root.GetComponentsInChildren<MonsterBattleEqu>().OrderBy(q => P<int>(q, "mID")).ToList();
        for (int q = 0; q < 4; q++)
            for (int k = 0; k < 3; k++)
            {
                // The flower is searched again for every pit, taking the first one under
                // flowContain with the needed mNum.
                var flower = root.GetComponentsInChildren<MonsterBattleSpine>().First(f => f.transform.parent.name == "flowContain" && f.mNum == fill[q][k]);
                Swipe(Spot<MonsterBattleSpine>(flower), Spot<MonsterBattleFlowerKeng>(eqs[q].kengList[k]), 3);
            }
        // Every equation's getEqState must be true before submitting.
        Assert.All(eqs, q => Assert.True(q.getEqState()));
        StandIn.Run(2f);
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 40);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }


    // Types a number on the game's keypad (EquationInput) and presses its finish key.
    static void Keypad(GameObject root, int n)
    {
        // The first EquationInput under the root is the keypad whose children are named by digit.
        var pad = In<EquationInput>(root).gameObject;
        // Each decimal digit of n is tapped as a child named by that digit; for example, 12 taps
        // "1", "2" and then "finish".
        foreach (var d in n.ToString()) GameHost.Tap(Child(pad, d.ToString()));
        GameHost.Tap(Child(pad, "finish"));
    }

    [Fact]
    public void NumberCompare_CountTheLeftGoodsOnTheKeypad_MovesOnToTheRightBox()
    {
        var root = Game.Launch(SceneEnum.NumberCompare);
        var ctr = root.GetComponent<NumberCompareCtr>();
        StandIn.RunUntil(() => !ctr.inPass && Child(root, "button_0") != null, 40);
        StandIn.Run(1f);
        // box(dic) gives the centre of the input button whose mDic equals dic; box(0) is the one
        // pressed here.
        System.Func<int, Vector3> box = dic => Pt(root.GetComponentsInChildren<NumberCompareInputButton>().First(x => x.mDic == dic));
        Press(box(0));
        var type = In<NumberCompareEqu>(root).mType;
        // The left count is derived from middle and the equation type: "dayu" adds 1, "xiaoyu"
        // subtracts 1, and anything else keeps it. For example, middle 5 with "dayu" gives 6.
        int left = ctr.mGuanka.middle + (type == "dayu" ? 1 : type == "xiaoyu" ? -1 : 0);
        // Entering one more than the right count must leave inputWho at "left".
        Keypad(root, left + 1);
        StandIn.Run(0.5f);
        Assert.Equal("left", ctr.mGuanka.inputWho);
        Press(box(0));
        // The box is opened again and the keypad cleared before the right number is typed.
        GameHost.Tap(Child(In<EquationInput>(root).gameObject, "clear"));
        Keypad(root, left);
        StandIn.RunUntil(() => ctr.mGuanka.inputWho == "right", 10);
        Assert.Equal("right", ctr.mGuanka.inputWho);
    }

    [Fact]
    public void Oval_DragTheOvalOntoItsOutline_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.Oval);
        var f = In<OvalF>(root);
        // Waits for canClick and for exactly one OvalShape on layer 10; that one is dragged, and
        // the layer 11 shape is the outline.
        StandIn.RunUntil(() => F<bool>(f, "canClick") && f.GetComponentsInChildren<OvalShape>().Count(o => o.gameObject.layer == 10) == 1, 40);
        var oval = f.GetComponentsInChildren<OvalShape>().First(o => o.gameObject.layer == 10);
        var outline = f.GetComponentsInChildren<OvalShape>().First(o => o.gameObject.layer == 11);
        // away points 100 units along x, in the sign of oval minus outline, so the first drag
        // moves the oval further from its outline.
        var away = new Vector3(System.Math.Sign(oval.transform.position.x - outline.transform.position.x) * 100, 0, 0);
        int e = Err(), ok = GlobalParam.count_correct;
        Swipe(Pt(oval), Pt(oval) + away, 3);
        Assert.Equal(e + 1, Err());
        StandIn.Run(2f);
        // The right drag moves the oval by the x gap to the outline, keeping y.
        Swipe(Pt(oval), Pt(oval) + new Vector3(outline.transform.position.x - oval.transform.position.x, 0, 0), 4);
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        StandIn.RunUntil(() => In<OvalS>(root) != null, 30);
        Assert.NotNull(In<OvalS>(root));
    }

    [Fact]
    public void KnowInOutSide_WalkThePetOutAndRollTheFruits_OpensLevelTwo_APieceOutsideIsRefusedInside()
    {
        var root = Game.Launch(SceneEnum.KnowInOutSide);
        var g1 = In<KnowInOutSideGuanka1>(root);
        // The animal's mBox is pressed twice, each time only after it is enabled.
        for (int k = 0; k < 2; k++)
        {
            StandIn.RunUntil(() => In<KnowInOutSideAnimal>(root) != null && In<KnowInOutSideAnimal>(root).mBox.enabled, 40);
            StandIn.Run(0.5f);
            Press(Pt(In<KnowInOutSideAnimal>(root).mBox));
        }
        var fruits = F<System.Collections.Generic.List<Image>>(g1, "mFruits");
        // mFruits is polled until it holds eight images; then the first three are tapped four
        // seconds apart.
        StandIn.RunUntil(() => fruits.Count == 8, 40);
        StandIn.Run(4f);
        for (int k = 0; k < 3; k++) { GameHost.Tap(fruits[k].gameObject); StandIn.Run(4f); }
        StandIn.RunUntil(() => In<KnowInOutSideGuanka2>(root) != null, 30);
        // live reads mCtlGuanka2 from the controller on every call, so the wait sees the level 2
        // object that the controller currently holds.
        System.Func<KnowInOutSideGuanka2> live = () => F<KnowInOutSideGuanka2>(KnowInOutSideCtl.instance, "mCtlGuanka2");
        // Level 2 is ready when updata is set and mSelects is not empty; up to 90 is allowed.
        StandIn.RunUntil(() => live() != null && F<bool>(live(), "updata") && F<System.Collections.Generic.List<KnowInOutSideSelect>>(live(), "mSelects").Count > 0, 90);
        var g2 = live();
        // A piece that belongs outside, dropped on the near edge of the inside zone (the drop ray is 100 units long).
        var sel = F<System.Collections.Generic.List<KnowInOutSideSelect>>(g2, "mSelects").First(x => !F<System.Collections.Generic.List<int>>(g2, "mdata_ids_inside").Contains(x.mdata_id));
        int e = Err();
        // The drop point 20, 37, 0 is fixed in world units; the piece's mdata_inoutside must read
        // -1, and one error must be added.
        Swipe(Pt(sel.GetComponentsInChildren<Collider>().First()), new Vector3(20, 37, 0), 3);
        Assert.Equal(-1, sel.mdata_inoutside);
        Assert.Equal(e + 1, Err());
        // A piece that belongs inside, dropped there while others are still in the tray, is no error.
        var good = F<System.Collections.Generic.List<KnowInOutSideSelect>>(g2, "mSelects").First(x => F<System.Collections.Generic.List<int>>(g2, "mdata_ids_inside").Contains(x.mdata_id));
        // The inside piece dropped at the same point also reads -1, and the error count must not
        // change.
        Swipe(Pt(good.GetComponentsInChildren<Collider>().First()), new Vector3(20, 37, 0), 3);
        Assert.Equal(-1, good.mdata_inoutside);
        Assert.Equal(e + 1, Err());
    }

    [Fact]
    public void KnowShape_FourLessonsThenPickTheShapeOfEachGap_OpensLevelThree()
    {
        var root = Game.Launch(SceneEnum.KnowShape);
        // mNextBtn is tapped four times, three seconds apart, to go through the four lessons.
        for (int k = 0; k < 4; k++) { StandIn.Run(3f); GameHost.Tap(Child(root, "mNextBtn")); }
        StandIn.RunUntil(() => In<KnowShapeGuanka2>(root) != null, 20);
        var g2 = In<KnowShapeGuanka2>(root);
        // At most 12 questions are played, and play stops as soon as KnowShapeGuanka3 exists.
        for (int q = 0; q < 12 && In<KnowShapeGuanka3>(root) == null; q++)
        {
            // A question is ready when mLeft exists, every right shape is active and takes
            // raycasts, and at least one box on the left is active.
            StandIn.RunUntil(() => In<KnowShapeGuanka3>(root) != null || F<KnowShapeGuanka2Left>(g2, "mLeft") != null && F<KnowShapeGuanka2Right[]>(g2, "mRight").All(r => r.mShape.image.raycastTarget && r.gameObject.activeInHierarchy) && F<KnowShapeGuanka2Left>(g2, "mLeft").mListBoxs.Any(b => b.activeSelf), 30);
            if (In<KnowShapeGuanka3>(root) != null) break;
            StandIn.Run(1f);
            // The wanted index is the number after '-' in the name of the first active left box;
            // for example, "box-2" gives 2.
            int want = F<KnowShapeGuanka2Left>(g2, "mLeft").mListBoxs.Where(b => b.activeSelf).Select(b => int.Parse(b.name.Split('-')[1])).First();
            var rights = F<KnowShapeGuanka2Right[]>(g2, "mRight");
            if (q == 0)
            {
                int e = Err();
                // The first question taps a right-hand shape with another mdata_index, which must
                // add one error.
                GameHost.Tap(rights.First(r => r.mdata_index != want).mShape.gameObject);
                Assert.Equal(e + 1, Err());
                StandIn.Run(1f);
            }
            GameHost.Tap(rights.First(r => r.mdata_index == want).mShape.gameObject);
            StandIn.Run(1f);
        }
        StandIn.RunUntil(() => In<KnowShapeGuanka3>(root) != null, 30);
        Assert.NotNull(In<KnowShapeGuanka3>(root));
    }

    // Sorts LineUpBall's balls by dragging each onto the one holding its slot (ascending or descending x by nOrder).
    static void SortBalls(LineUpBallCtrl ctrl, bool up)
    {
        // Makes at most ten drags; each pass waits for every ball to stop its change move first.
        for (int pass = 0; pass < 10; pass++)
        {
            StandIn.RunUntil(() => ctrl.mBallList.All(b => !b.bChangeMove), 10);
            StandIn.Run(0.5f);
            // byX lists the balls by local x, left to right when up is true and right to left
            // otherwise, so the slot index is the same in both orders.
            var byX = ctrl.mBallList.OrderBy(b => up ? b.transform.localPosition.x : -b.transform.localPosition.x).ToList();
            // slot is the first position k whose ball's nOrder is not k + 1, or -1 when all five
            // match. For example, orders 2,1,3,4,5 give slot 0.
            int slot = Enumerable.Range(0, 5).Where(k => byX[k].nOrder != k + 1).DefaultIfEmpty(-1).First();
            if (slot < 0) return;
            // The ball that belongs in that slot is dragged onto the ball now holding it.
            Swipe(Pt(byX.First(b => b.nOrder == slot + 1)), Pt(byX[slot]), 1);
        }
    }

    [Fact]
    public void LineUpBall_DragTheBallsIntoSizeOrder_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.LineUpBall);
        var ctrl = root.GetComponent<LineUpBallCtrl>();
        StandIn.RunUntil(() => ctrl.mBallList.Count == 5 && ctrl.mBallList.All(b => !b.bChangeMove), 30);
        StandIn.Run(2f);
        int e = Err();
        // If the balls already happen to be in order, ball 1 is dragged onto ball 2 so that the
        // first check is wrong.
        if (ctrl.mBallList.OrderBy(b => b.transform.localPosition.x).Select(b => b.nOrder).SequenceEqual(new[] { 1, 2, 3, 4, 5 }))
            Swipe(Pt(ctrl.mBallList.First(b => b.nOrder == 1)), Pt(ctrl.mBallList.First(b => b.nOrder == 2)), 1);
        StandIn.RunUntil(() => ctrl.mBallList.All(b => !b.bChangeMove), 10);
        // Checking while unsorted must add one error.
        GameHost.Tap(Child(root, "checkBtn"));
        Assert.Equal(e + 1, Err());
        SortBalls(ctrl, true);
        GameHost.Tap(Child(root, "checkBtn"));
        // Level 2 counts as started once nLevel is 2 and bLvPass has cleared.
        StandIn.RunUntil(() => ctrl.nLevel == 2 && !ctrl.bLvPass, 30);
        Assert.Equal(2, ctrl.nLevel);
        StandIn.RunUntil(() => ctrl.mBallList.Count == 5, 20);
        StandIn.Run(3f);
        // Level 2 is sorted with up false, the reverse x order; its check leads to game over.
        SortBalls(ctrl, false);
        GameHost.Tap(Child(root, "checkBtn"));
        StandIn.RunUntil(Over, 20);
        Assert.True(Over());
    }

    [Fact]
    public void LineUpCar_SeatEachAnimalInItsPlace_FourCarsToGameOver()
    {
        var root = Game.Launch(SceneEnum.LineUpCar);
        var ctl = root.GetComponent<LineUpCarCtl>();
        // The flag tapped while it swings in, before the first car has come, is ignored.
        StandIn.RunUntil(() => ctl.mTip != null, 20);
        GameHost.Tap(ctl.mTip.gameObject);
        for (int car = 0; car < 4; car++)
        {
            // A car is ready when temp_control is set and mTip exists and is enabled; five seconds
            // then pass before acting.
            StandIn.RunUntil(() => F<bool>(ctl, "temp_control") && ctl.mTip != null && ctl.mTip.enabled, 40);
            StandIn.Run(5f);
            if (car == 0)
            {
                int e = Err();
                // On the first car, tapping the flag with empty seats must add one error.
                GameHost.Tap(ctl.mTip.gameObject);
                Assert.Equal(e + 1, Err());
                StandIn.Run(2f);
            }
            for (int seat = 0; seat < 5; seat++)
            {
                // Seat k takes the animal whose mdata_id equals mdata_animal_ids[k], dropped on
                // the car's k-th box.
                var animal = ctl.mAnimals.First(a => a.mdata_id == ctl.mdata_animal_ids[seat]);
                Swipe(Pt(animal.mBox), Pt(ctl.mCar.mBoxs[seat]), 3);
                StandIn.Run(0.5f);
            }
            int ok = GlobalParam.count_correct;
            // With all five seated, tapping the flag must add one correct count.
            GameHost.Tap(ctl.mTip.gameObject);
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            StandIn.Run(2f);
        }
        StandIn.RunUntil(Over, 20);
        Assert.True(Over());
    }

    [Fact]
    public void LittleAnimalFriends_OneFewerLeftOneMoreRight_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.LittleAnimalFriends);
        // Up to six rounds run; the loop stops once LittleAnimalLevel2 appears.
        for (int round = 0; round < 6 && In<LittleAnimalLevel2>(root) == null; round++)
        {
            // A round is ready when btnleft and middle exist, middle has children and btnleft's
            // image takes raycasts, or when level 2 is already open.
            StandIn.RunUntil(() => Child(root, "btnleft") != null && Child(root, "middle") != null && Child(root, "middle").transform.childCount > 0 && Child(root, "btnleft").GetComponent<Image>().raycastTarget || In<LittleAnimalLevel2>(root) != null, 40);
            if (In<LittleAnimalLevel2>(root) != null) break;
            StandIn.Run(2f);
            GameObject left = Child(root, "left"), right = Child(root, "right");
            // m is the number of children under middle, taken as the middle group's size.
            int m = Child(root, "middle").transform.childCount;
            if (round == 0)
            {
                int e = Err();
                GameHost.Tap(Child(left, "btnleft"));
                Assert.Equal(e + 1, Err());
            }
            // One child of left is not counted, so adding stops when left has m children in all.
            // For example, m = 4 stops at 4 children, meaning 3 counted.
            while (left.transform.childCount - 1 < m - 1) { GameHost.Tap(Child(left, "add")); StandIn.Run(1f); }
            int e0 = Err();
            GameHost.Tap(Child(left, "btnleft"));
            StandIn.Run(1f);
            Assert.Equal(e0, Err());                              // a right left side before the right one is no error
            // The right side is filled until childCount - 1 reaches m + 1; for m = 4 that is 6
            // children.
            while (right.transform.childCount - 1 < m + 1) { GameHost.Tap(Child(right, "add")); StandIn.Run(1f); }
            int ok = GlobalParam.count_correct;
            GameHost.Tap(Child(right, "btnright"));
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            StandIn.Run(8f);
        }
        StandIn.RunUntil(() => In<LittleAnimalLevel2>(root) != null, 30);
        Assert.NotNull(In<LittleAnimalLevel2>(root));
    }

    [Fact]
    public void NeighborNumber_EvenTheRowsThenBringOneBack_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.NeighborNumber);
        StandIn.RunUntil(() => In<NeighborNumberLevel1>(root) != null, 10);
        var lv = In<NeighborNumberLevel1>(root);
        // Waits for canClick and for the button property to be set; up to 60 is allowed.
        StandIn.RunUntil(() => F<bool>(lv, "canClick") && P<Image>(lv, "button") != null, 60);
        StandIn.Run(1f);
        Transform up = P<Transform>(lv, "upPar"), down = P<Transform>(lv, "downPar");
        var button = P<Image>(lv, "button");
        int e = Err();
        // Pressing the button while the rows differ must add one error.
        Press(Pt(button));
        Assert.Equal(e + 1, Err());
        while (up.childCount != down.childCount)
        {
            // The longer row's last child is pressed each time, and all NNAnimal must stop walking
            // before the counts are read again.
            var row = up.childCount > down.childCount ? up : down;
            Press(Pt(row.GetChild(row.childCount - 1)));
            StandIn.RunUntil(() => lv.GetComponentsInChildren<NNAnimal>().All(a => !a.isWalking), 10);
            StandIn.Run(0.5f);
        }
        int ok = GlobalParam.count_correct;
        Press(Pt(button));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        // Second round: one animal back from the side makes the rows differ.
        StandIn.RunUntil(() => !F<bool>(lv, "isFirst") && F<bool>(lv, "canClick"), 60);
        StandIn.Run(1f);
        // In the second round, only the first child under upRPar is pressed before submitting;
        // then level 2 must appear.
        Press(Pt(P<Transform>(lv, "upRPar").GetChild(0)));
        StandIn.RunUntil(() => lv.GetComponentsInChildren<NNAnimal>().All(a => !a.isWalking), 10);
        Press(Pt(P<Image>(lv, "button")));
        StandIn.RunUntil(() => In<NeighborNumberLevel2>(root) != null, 60);
        Assert.NotNull(In<NeighborNumberLevel2>(root));
    }

    [Fact]
    public void MagicStickers_SkipTheGuideAndStickEachPictureOnItsOutline_OpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.MagicStickers);
        StandIn.Run(2f);
        // mNext is tapped after two seconds; then Guanka1 is awaited.
        GameHost.Tap(Child(root, "mNext"));
        StandIn.RunUntil(() => In<MagicStickersGuanka1>(root) != null, 10);
        var g1 = In<MagicStickersGuanka1>(root);
        StandIn.RunUntil(() => Child(g1.gameObject, "mOK") != null && g1.GetComponentsInChildren<MagicStickersOption>().Length > 0, 30);
        StandIn.Run(3f);
        int e = Err();
        // Pressing mOK with no stickers placed must add one error.
        GameHost.Tap(Child(g1.gameObject, "mOK"));
        Assert.Equal(e + 1, Err());
        foreach (var st in F<System.Collections.Generic.List<MagicStickersStation>>(g1, "mlistStation"))
        {
            // Each station in mlistStation gets the option with the same m_id. Spot3 picks a point
            // on that option that no other option covers.
            Swipe(Spot3<MagicStickersOption>(g1.GetComponentsInChildren<MagicStickersOption>().First(o => o.m_id == st.m_id)), Pt(st), 3);
            StandIn.Run(1f);
        }
        int ok = GlobalParam.count_correct;
        GameHost.Tap(Child(g1.gameObject, "mOK"));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        StandIn.RunUntil(() => In<MagicStickersGuanka2>(root) != null, 30);
        Assert.NotNull(In<MagicStickersGuanka2>(root));
    }

    [Fact]
    public void NumberOfGoods_PackAsManyFoodsAsOrdered_MovesOnToPaying()
    {
        var root = Game.Launch(SceneEnum.NumberOfGoods);
        var ctr = root.GetComponent<NumberOfGoodsCtr>();
        StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && Child(root, "packGo") != null && root.GetComponentsInChildren<BoxCollider2D>().Any(c => c.name.StartsWith("food_")), 40);
        StandIn.Run(2f);
        var space = P<GameObject>(ctr, "foodsSpace");
        // Foods not yet in foodsSpace are dragged to packGo until the space holds more than
        // foodNum items. For example, foodNum 3 stops at 4, which makes the next submit wrong; at
        // most 12 drags are made.
        for (int k = 0; k < 12 && space.transform.childCount <= ctr.mGuanka.foodNum; k++)
        {
            var food = root.GetComponentsInChildren<BoxCollider2D>().First(b => b.name.StartsWith("food_") && b.transform.parent != space.transform);
            Swipe(Spot<BoxCollider2D>(food), Pt(Child(root, "packGo").transform), 3);
            StandIn.Run(1.5f);
        }
        int e = Err();
        // Submitting one too many must add one error.
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(e + 1, Err());
        StandIn.Run(1f);
        // The first packed item is dragged to -500, 300, 0; afterwards the space must hold exactly
        // foodNum items.
        Swipe(Pt(space.transform.GetChild(0)), new Vector3(-500, 300, 0), 3);
        StandIn.Run(2f);
        Assert.Equal(ctr.mGuanka.foodNum, space.transform.childCount);
        int ok = GlobalParam.count_correct;
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        // After the right submit, inPass must be true.
        Assert.True(P<bool>(ctr, "inPass"));
    }

    [Fact]
    public void NumberBalance_PutTheWeightThatBalancesOnTheRightPan_TwiceOpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.NumberBalance);
        var ctr = root.GetComponent<NumberBalanceCtr>();
        // tianping is read as a property of the controller, and the two pans as properties of it;
        // the right pan's famaContain collider is the drop target.
        var tp = P<TianPingCtr>(ctr, "tianping");
        System.Func<TianPingFaMa[]> stage = () => Child(root, "stageFamaContain").GetComponentsInChildren<TianPingFaMa>();
        StandIn.RunUntil(() => !ctr.inPass && Child(root, "stageFamaContain") != null && stage().Length > 1, 40);
        StandIn.Run(3f);
        TianPingPan left = P<TianPingPan>(tp, "topanContain1"), right = P<TianPingPan>(tp, "topanContain2");
        var pit = right.transform.Find("famaContain").GetComponent<BoxCollider2D>();
        int e = Err();
        // A weight whose mNum differs from the left pan's mNum goes on the right pan. The error is
        // checked only after inPass clears and the balance has stopped playing.
        Swipe(Spot<TianPingFaMa>(stage().First(f => f.mNum != left.mNum)), Pt(pit), 3);
        StandIn.RunUntil(() => !ctr.inPass && !tp.isPlaying, 20);
        Assert.Equal(e + 1, Err());
        StandIn.Run(1f);
        int ok = GlobalParam.count_correct;
        Swipe(Spot<TianPingFaMa>(stage().First(f => f.mNum == left.mNum)), Pt(pit), 3);
        // A weight equal to the left pan's mNum is dragged; the test waits for count_correct to
        // rise, and it must rise by exactly one.
        StandIn.RunUntil(() => GlobalParam.count_correct > ok, 20);
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        // The second weighing ends level 1.
        StandIn.RunUntil(() => !ctr.inPass && Child(root, "stageFamaContain") != null && stage().Length > 1, 40);
        StandIn.Run(3f);
        // The right pan's famaContain is looked up again for the second weighing.
        Swipe(Spot<TianPingFaMa>(stage().First(f => f.mNum == left.mNum)), Pt(right.transform.Find("famaContain").GetComponent<BoxCollider2D>()), 3);
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 20);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    // The hidden door's slots are named goods_<id> after the pattern; each is filled through the picker, the
    // gift is opened, and two rounds end level 1.
    [Fact]
    public void MagicDoor_SubmitBeforeFillingIsRefused_FillingThePatternTwiceOpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.MagicDoor);
        var ctr = root.GetComponent<MagicDoorCtr>();
        for (int round = 0; round < 2; round++)
        {
            // A round is ready when submit is present with its Image enabled and inPass is false.
            StandIn.RunUntil(() => Child(root, "submit") != null && Child(root, "submit").GetComponent<Image>().enabled && !P<bool>(ctr, "inPass"), 60);
            StandIn.Run(2f);
            // The slots to fill are the children of goodsContain on the item at index randomHide.
            var slots = F<System.Collections.Generic.List<MagicRuleItem>>(ctr, "items")[ctr.mGuanka.randomHide].goodsContain.transform;
            if (round == 0)
            {
                int e = Err();
                Press(Pt(Child(root, "submit").transform));
                Assert.Equal(e + 1, Err());
            }
            foreach (Transform slot in slots)
            {
                Press(Pt(slot));
                // The id after '_' in a slot's name picks its choice; for example, goods_3 is
                // filled with choose_3.
                Press(Pt(Child(root, "choose_" + slot.name.Split('_')[1]).transform));
            }
            int ok = GlobalParam.count_correct;
            Press(Pt(Child(root, "submit").transform));
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && Child(root, "gift") != null, 30);
            // The correct count checked again right after must not have changed.
            Press(Pt(Child(root, "submit").transform)); // hidden while the gift is out
            Assert.Equal(ok + 1, GlobalParam.count_correct);
            Press(Pt(Child(root, "gift").transform));
        }
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 60);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    [Fact]
    public void MonsterTravel_SetEachCarToItsNumberOfMonsters_TwiceOpensLevelTwo()
    {
        var root = Game.Launch(SceneEnum.MonsterTravel);
        var ctr = root.GetComponent<MonsterTravelCtr>();
        var cars = F<System.Collections.Generic.List<MonsterCar>>(ctr, "cars");
        // mirr gives the centre of the car's child collider named mirr_up or mirr_down.
        System.Func<MonsterCar, string, Vector3> mirr = (car, dir) => Pt(car.GetComponentsInChildren<BoxCollider2D>().First(b => b.name == "mirr_" + dir));
        // Cars count as ready when the list is not empty and each car has a mirr_up collider.
        StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && cars.Count > 0 && cars.All(c => c.GetComponentsInChildren<BoxCollider2D>().Any(b => b.name == "mirr_up")), 40);
        StandIn.Run(1f);
        var first = cars[0];
        // Before the wrong submit, the first car is pressed up when mNum is at most mOkNum and
        // down otherwise. If after that every car's mNum equals its mOkNum, up is pressed once
        // more, so the submit below is expected to be an error.
        Press(mirr(first, first.mNum <= first.mOkNum ? "up" : "down"));
        StandIn.Run(0.5f);
        if (cars.All(c => c.mNum == c.mOkNum)) { Press(mirr(first, "up")); StandIn.Run(0.5f); }
        int e = Err();
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(e + 1, Err());
        foreach (var car in cars)
            for (int k = 0; k < 12 && car.mNum != car.mOkNum; k++) { Press(mirr(car, car.mNum < car.mOkNum ? "up" : "down")); StandIn.Run(0.5f); }
        int ok = GlobalParam.count_correct;
        Press(Pt(Child(root, "submit").transform));
        Assert.Equal(ok + 1, GlobalParam.count_correct);
        // The second trip ends level 1.
        StandIn.RunUntil(() => P<bool>(ctr, "inPass"), 5);
        // The cars list is read again inside the wait, because the second trip has a new list;
        // each car must be non-null and have a mirr_up collider.
        StandIn.RunUntil(() => !P<bool>(ctr, "inPass") && (cars = F<System.Collections.Generic.List<MonsterCar>>(ctr, "cars")).Count > 0 && cars.All(c => c != null && c.GetComponentsInChildren<BoxCollider2D>().Any(b => b.name == "mirr_up")), 60);
        StandIn.Run(1f);
        foreach (var car in cars)
            for (int k = 0; k < 12 && car.mNum != car.mOkNum; k++) { Press(mirr(car, car.mNum < car.mOkNum ? "up" : "down")); StandIn.Run(0.5f); }
        Press(Pt(Child(root, "submit").transform));
        StandIn.RunUntil(() => ctr.mGuanka.guanka == 2, 60);
        Assert.Equal(2, ctr.mGuanka.guanka);
    }

    // LearnUpDown's first stage is one of four picture quizzes, played twice: tapping every answer button in turn
    // gives wrong answers and right ones until stage 2 opens.
    [Fact]
    public void LearnUpDown_TapTheAnswersOfTwoFirstStages_OpensStageTwo()
    {
        var root = Game.Launch(SceneEnum.LearnUpDown);
        int e = Err();
        // At most 200 sweeps are made, and the loop stops as soon as LearnUpDownGuanka2 exists.
        for (int k = 0; k < 200 && In<LearnUpDownGuanka2>(root) == null; k++)
        {
            // The button list is copied before tapping, and each tap is skipped once stage 2 has
            // appeared. Every tap is followed by 0.3 seconds.
            foreach (var b in root.GetComponentsInChildren<Button>().Where(b => b.gameObject.activeInHierarchy && b.interactable).ToList())
                if (In<LearnUpDownGuanka2>(root) == null) { GameHost.Tap(b.gameObject); StandIn.Run(0.3f); }
            StandIn.Run(1f);
        }
        Assert.NotNull(In<LearnUpDownGuanka2>(root));
        // Wrong taps are part of the sweep, so the error count must have gone up.
        Assert.True(Err() > e);
    }
}
