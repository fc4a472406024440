/*
 * Plays the first level of each game A–C through the normal launch path and checks the global
 * answer counters. Each test calls Game.Launch, which runs the whole boot, agreement and guest
 * entry. It then waits on the game's own state, read through F by reflection where fields are not
 * public. It gives one deliberately wrong answer and expects GlobalParam.count_error to rise by
 * exactly one, then gives the right answers and expects count_correct to rise. It ends by waiting
 * for level 2 or the game-over screen and checking the top title's stars. Input goes either
 * through GameHost.Tap on UI objects or through StandIn.SetPointer and Step at a collider's screen
 * position, for games that poll the mouse. The counters and scenes are global, which is why the
 * assembly disables test parallelization.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Games A-C: each test opens the game through the launch path, gives one wrong answer (the game's own error
// feedback counts an error) and plays its first level to the next with the right answer.
public class GamesABCTests
{
    // Boot, agreement, guest, then the game's own entry: SceneManager.OpenGame with g_begin_scene set.
    static void Open(SceneEnum scene) { Game.Launch(scene); }
    /// <summary>
    /// FindObjectOfType returns only an active object of type T, so it yields null while a level's
    /// controller is still inactive or not yet made.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    static T[] FindAll<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
    /// <summary>
    /// Advances simulated play by s seconds, giving animations and timed game steps a chance to
    /// finish before the next input.
    /// </summary>
    static void Wait(float s) { StandIn.Run(s); }
    /// <summary>
    /// Runs frames until done holds or s seconds pass, then evaluates done once more. The caller's
    /// Assert.True therefore fails when the wait ran out instead of hanging or passing silently.
    /// </summary>
    static bool Until(Func<bool> done, float s = 30) { StandIn.RunUntil(done, s); return done(); }
    /// <summary>
    /// Tests take a snapshot of this counter before a wrong answer and compare against snapshot +
    /// 1, so counts carried over from the guest entry or earlier levels do not matter.
    /// </summary>
    static int Errors { get { return GlobalParam.count_error; } }
    /// <summary>
    /// Projects a world point through Camera.main and drops the depth, giving the pixel position
    /// that SetPointer takes; a scene without a main camera cannot use the pointer helpers.
    /// </summary>
    static Vector2 Screen(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }
    // A press and release at a screen point, for games that poll the mouse and raycast colliders.
    static void TapAt(Vector3 world)
    {
        // Works on the collider's own world point, usually from BoxCenter or Box2DCenter, because
        // a transform's pivot can lie outside its collider.
        var p = Screen(world);
        // Each pointer state is held for two steps so that a game polling the mouse in its frame
        // update sees the press and the release in separate frames.
        StandIn.SetPointer(p, true); StandIn.Step(); StandIn.Step();
        StandIn.SetPointer(p, false); StandIn.Step(); StandIn.Step();
    }
    /// <summary>
    /// Presses at one world point, moves to the other while held, and releases there, for games
    /// that drag objects with the mouse.
    /// </summary>
    static void DragAt(Vector3 fromWorld, Vector3 toWorld)
    {
        Vector2 a = Screen(fromWorld), b = Screen(toWorld);
        StandIn.SetPointer(a, true); StandIn.Step(); StandIn.Step();
        // Ten even steps with the button held, the last landing exactly on b. For a = (0,0) and b
        // = (100,50) the pointer visits (10,5), (20,10) and so on up to (100,50).
        for (int i = 1; i <= 10; i++) { StandIn.SetPointer(Vector2.Lerp(a, b, i / 10f), true); StandIn.Step(); }
        StandIn.SetPointer(b, false); StandIn.Step(); StandIn.Step();
    }
    /// <summary>
    /// Leaves the button down so the caller can read what the game picked, such as
    /// ClassifyGoods.gSlect, before choosing where to let go.
    /// </summary>
    static void Press(Vector3 world) { StandIn.SetPointer(Screen(world), true); StandIn.Step(); StandIn.Step(); }
    /// <summary>
    /// One held step at the target first, so the game sees the pointer arrive while still down,
    /// then a release there; together with Press this forms a drag with no path in between.
    /// </summary>
    static void Release(Vector3 world) { StandIn.SetPointer(Screen(world), true); StandIn.Step(); StandIn.SetPointer(Screen(world), false); StandIn.Step(); StandIn.Step(); }
    /// <summary>
    /// The game-over controller counts only while active in the hierarchy, since it can exist
    /// before the results are shown.
    /// </summary>
    static bool Over() { var g = Find<GameOverCtl>(); return g != null && g.gameObject.activeInHierarchy; }
    /// <summary>
    /// Reads an instance field, public or not, and falls back to a property of the same name. This
    /// lets tests poll private flags such as canClick or inPass.
    /// </summary>
    static object F(object o, string name)
    {
        var t = o.GetType();
        var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        if (f != null) return f.GetValue(o);
        return t.GetProperty(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o, null);
    }
    // A descendant made by the game's code (Find on the placeholder prefab root would make a blank one).
    static Transform Named(Component root, string name) { return root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name); }
    /// <summary>
    /// BoxCollider.center is in the object's local space; TransformPoint turns it into the world
    /// point that the pointer must hit.
    /// </summary>
    static Vector3 BoxCenter(Component c) { var b = c.GetComponent<BoxCollider>(); return c.transform.TransformPoint(b.center); }
    /// <summary>
    /// The 2D version uses the collider offset in the same way.
    /// </summary>
    static Vector3 Box2DCenter(Component c) { var b = c.GetComponent<BoxCollider2D>(); return c.transform.TransformPoint(b.offset); }

    /// <summary>
    /// Three rounds of level 1. Each round drags onto the plate every fruit group that pairs with
    /// another to make 8, then submits; a first, empty submit counts the error.
    /// </summary>
    [Fact]
    public void AddNumbers()
    {
        Open(SceneEnum.AddNumbers);
        var ctl = Find<AddNumbersCtl>();
        Assert.True(Until(() => ctl.mCtlGuanka1 != null && ctl.mCtlGuanka1.mOK != null, 10));
        Wait(2);
        int e = Errors;
        GameHost.Tap(ctl.mCtlGuanka1.mOK.gameObject);          // nothing on the plate: 0 != 8
        Assert.True(Until(() => Errors == e + 1, 5));
        for (int round = 0; round < 3; round++)
        {
            // The groups are read at the start of each round, because the level shows a new set of
            // fruit every round.
            var groups = ctl.mCtlGuanka1.GetComponentsInChildren<AddNumbersGuanka1FruitGrop>(true);
            // Waits until every group is shown and nearly at full scale, so the drags hit
            // colliders that have finished growing in.
            Assert.True(Until(() => groups.All(g => g.gameObject.activeSelf && g.mRtran.localScale.x > 0.95f), 30));
            Wait(1);
            var place = ctl.mCtlGuanka1.transform.Find("mPlace");
            // Drags every group that has a partner summing to 8. With groups of 3, 5 and 6, the 3
            // and the 5 go to the plate and the 6 stays; two groups of 4 would both go.
            foreach (var g in groups.Where(g => groups.Any(o => o != g && o.mdata_num + g.mdata_num == 8)))
                DragAt(g.GetComponentsInChildren<BoxCollider>().First().transform.position, place.position);
            Wait(1);
            int c = GlobalParam.count_correct;
            GameHost.Tap(ctl.mCtlGuanka1.mOK.gameObject);
            Assert.True(Until(() => GlobalParam.count_correct == c + 1, 5));
            // After rounds 0 and 1 the old fruit hides before the next set. After round 2 the
            // level ends instead, so no wait is made there.
            if (round < 2) Assert.True(Until(() => !groups[0].gameObject.activeSelf, 10));
        }
        // Three correct plates finish level 1; the level 2 controller appearing marks that, and
        // the title shows one star.
        Assert.True(Until(() => ctl.mCtlGuanka2 != null, 40));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Two rounds of tapping the number that matches the fish count, then one check on level 2's
    /// submit button.
    /// </summary>
    [Fact]
    public void AmazingAquarium()
    {
        Open(SceneEnum.AmazingAquarium);
        var ctl = Find<AmazingAquariumCtrl>();
        for (int round = 0; round < 2; round++)
        {
            Assert.True(Until(() => ctl.AA1 != null && (bool)F(ctl.AA1, "canClick"), 30));
            Wait(1.5f);
            var nums = ctl.AA1.GetComponentsInChildren<AANumber>();
            // The right number is found by comparing each AANumber's GameObject name with the text
            // of fishNum.
            string right = F(ctl.AA1, "fishNum").ToString();
            if (round == 0)
            {
                int e = Errors;
                TapAt(BoxCenter(nums.First(n => n.name != right)));
                // No wait here: the error must already be counted within the four steps of TapAt.
                Assert.True(e + 1 == Errors, "wrong tap " + round);
            }
            int c = GlobalParam.count_correct;
            TapAt(BoxCenter(nums.First(n => n.name == right)));
            Assert.True(c + 1 == GlobalParam.count_correct, "right tap " + round);
            // Only round 0 pauses; after round 1 the test goes straight to waiting for level 2.
            Wait(round == 0 ? 1 : 0);
        }
        Assert.True(Until(() => ctl.AA2 != null, 40));
        Assert.Equal(1, Game.Stars());
        // Level 2: submit pressed and let go over a line point still submits the (empty, so wrong) board.
        Assert.True(Until(() => (bool)F(ctl.AA2, "canClick"), 30));
        Wait(1);
        int e2 = Errors;
        Press(BoxCenter(Named(ctl.AA2, "button")));
        // Presses on level 2's button but lets go over the first line point under pointPar; the
        // board is still submitted, and afterwards no point is left selected.
        Release(BoxCenter(((Transform)F(ctl.AA2, "pointPar")).GetChild(0)));
        Assert.Equal(e2 + 1, Errors);
        Assert.Null(F(ctl.AA2, "mSelect"));
    }

    /// <summary>
    /// Three rounds. In each, the animal tagged "forward" and then the one tagged "back" are both
    /// right answers, so count_correct rises by two; in round 0 a "back" tap comes first and is
    /// wrong.
    /// </summary>
    [Fact]
    public void AnimalDance()
    {
        Open(SceneEnum.AnimalDance);
        var ctl = Find<AnimalDanceCtrl>();
        for (int round = 0; round < 3; round++)
        {
            Assert.True(Until(() => ctl.AD1 != null && (bool)F(ctl.AD1, "canClick"), 30));
            var animals = ctl.AD1.GetComponentsInChildren<ADAnimation>();
            if (round == 0)
            {
                int e = Errors;
                TapAt(BoxCenter(animals.First(a => a.tag == "back")));
                Assert.Equal(e + 1, Errors);
            }
            int c = GlobalParam.count_correct;
            TapAt(BoxCenter(animals.First(a => a.tag == "forward")));
            // The second tap waits for canClick to come back, because the first right answer locks
            // input while it plays out.
            Assert.True(Until(() => (bool)F(ctl.AD1, "canClick"), 10));
            TapAt(BoxCenter(animals.First(a => a.tag == "back")));
            Assert.Equal(c + 2, GlobalParam.count_correct);
            Wait(1);
        }
        Assert.True(Until(() => ctl.AD2 != null, 40));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Skips the guided demo, submits with no apples counted, then feeds each animal and submits to
    /// reach level 2.
    /// </summary>
    [Fact]
    public void AnimalEatApple()
    {
        Open(SceneEnum.AnimalEatApple);
        var ctl = Find<AnimalEatAppleCtl>();
        var skip = ctl.transform.Find("mGuideBtn");
        Assert.NotNull(skip);
        GameHost.Tap(skip.gameObject);                        // skip the guided demo
        Assert.True(Until(() => ctl.mOK != null && (bool)F(ctl, "temp_can_click_ok"), 30));
        int e = Errors;
        GameHost.Tap(ctl.mOK.gameObject);                     // no apples counted yet
        Assert.Equal(e + 1, Errors);
        // The error feedback locks the OK button for a while, so the test waits for it to unlock
        // again.
        Assert.True(Until(() => (bool)F(ctl, "temp_can_click_ok"), 5));
        foreach (var a in ctl.mAnimals)
            GameHost.Tap(a.mPoints[a.mEatApple.mdata_num - 1].gameObject);
        GameHost.Tap(ctl.mOK.gameObject);
        Assert.Equal(1, Game.Stars());
        Assert.True(Until(() => (int)F(ctl, "mdata_guanka") == 2, 30));
    }

    /// <summary>
    /// Two rounds of choosing, among the last three of nine frames, the one whose two animals match
    /// mAnswer.
    /// </summary>
    [Fact]
    public void AnimalLogic()
    {
        Open(SceneEnum.AnimalLogic);
        var ctl = Find<AnimalLogicCtl>();
        for (int round = 0; round < 2; round++)
        {
            // Frames 6 to 8 are the choices. The round is ready once there are nine frames and the
            // first choice is enabled and active.
            Assert.True(Until(() => ctl.mFrames.Count == 9 && ctl.mFrames[6].mFrame.enabled && ctl.mFrames[6].gameObject.activeInHierarchy, 30));
            Wait(1);
            var choices = ctl.mFrames.Skip(6).ToList();
            Func<AnimalLogicFrame, bool> ok = f => f.animal_num0 == ctl.mAnswer.animal_num[0] && f.animal_num1 == ctl.mAnswer.animal_num[1];
            if (round == 0)
            {
                int e = Errors;
                GameHost.Tap(choices.First(f => !ok(f)).mFrame.gameObject);
                Assert.True(Until(() => Errors == e + 1, 10));
                // After the wrong pick the choices are disabled until its feedback ends; tapping
                // earlier would not register.
                Assert.True(Until(() => ctl.mFrames[6].mFrame.enabled, 30));
                Wait(1);
            }
            int c = GlobalParam.count_correct;
            GameHost.Tap(choices.First(ok).mFrame.gameObject);
            Assert.True(Until(() => GlobalParam.count_correct == c + 1, 10));
            Wait(1);
        }
        Assert.True(Until(() => Game.Stars() == 1, 20));
    }

    /// <summary>
    /// One question per hand. A hand with mSide == -1 is answered with mBtnNo and any other side
    /// with mBtnYes; the first question is first answered with the opposite button.
    /// </summary>
    [Fact]
    public void AnimalParty2()
    {
        Open(SceneEnum.AnimalParty2);
        var level = Find<AnimalPartyGuanka3_2>();
        // The list is read once; the level's own m_gameIndex moves through it as each hand is
        // answered.
        var hands = (System.Collections.Generic.List<AnimalPartyHand_2>)F(level, "mHands");
        for (int i = 0; i < hands.Count; i++)
        {
            Wait(1.5f);
            GameObject left = level.transform.Find("mBtnNo").gameObject, right = level.transform.Find("mBtnYes").gameObject;
            if (i == 0)
            {
                int e = Errors;
                GameHost.Tap(hands[0].mSide == -1 ? right : left);
                Assert.Equal(e + 1, Errors);
                Wait(0.5f);
            }
            int c = GlobalParam.count_correct;
            GameHost.Tap(hands[i].mSide == -1 ? left : right);
            Assert.Equal(c + 1, GlobalParam.count_correct);
            // m_gameIndex reaching i + 1 shows the level has moved to the next hand before the
            // next tap.
            Assert.True(Until(() => (int)F(level, "m_gameIndex") == i + 1, 5));
        }
        Assert.True(Until(() => Find<GameOverCtl>() != null && Find<GameOverCtl>().gameObject.activeInHierarchy, 10));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Level 1 only needs its button. Level 2 checks that a circled sphere makes the submit wrong
    /// and that circling exactly the cylinders is right.
    /// </summary>
    [Fact]
    public void CylinderAndSphere()
    {
        Open(SceneEnum.CylinderAndSphere);
        var ctl = Find<CylinderAndSphereCtrl>();
        // Level 1: the cylinder and the sphere come in and are named; the button goes on to level 2.
        Assert.True(Until(() => ctl.CAS1 != null && ctl.CAS1.transform.Find("btnUp") != null, 60));
        Wait(2);
        var btn = ctl.CAS1.transform.Find("btnUp");
        TapAt(BoxCenter(btn));
        Assert.True(Until(() => ctl.CAS2 != null && (bool)F(ctl.CAS2, "canClick"), 30));
        Assert.Equal(1, Game.Stars());
        // Level 2: circle every cylinder, then press the button; one sphere circled too is wrong.
        var objs = ctl.CAS2.GetComponentsInChildren<CASObject>();
        Wait(2);
        TapAt(BoxCenter(objs.First(o => o.name.Contains("sphere"))));
        var ok = ctl.CAS2.transform.Find("btnUp");
        int e = Errors;
        TapAt(BoxCenter(ok));
        Assert.Equal(e + 1, Errors);
        // Tapping the same sphere again un-circles it; circling toggles, so the board is back to
        // empty before the cylinders are circled.
        TapAt(BoxCenter(objs.First(o => o.name.Contains("sphere"))));
        foreach (var o in objs.Where(o => o.name.Contains("cylinder"))) TapAt(BoxCenter(o));
        int c = GlobalParam.count_correct;
        TapAt(BoxCenter(ok));
        Assert.Equal(c + 1, GlobalParam.count_correct);
        // isFirst turning false while input is open marks the next question of level 2.
        Assert.True(Until(() => (bool)F(ctl.CAS2, "canClick") && !(bool)F(ctl.CAS2, "isFirst"), 30));
    }

    /// <summary>
    /// Taps a lock off the road (mID below 0), which is wrong, then every road lock in ascending
    /// mID order; all must end up marked mIsOk.
    /// </summary>
    [Fact]
    public void Adventure()
    {
        Open(SceneEnum.Adventure);
        var ctl = Find<AdventureCtr>();
        Assert.True(Until(() => ctl.roadInfo != null && !(bool)F(ctl, "inPass"), 20));
        // Road order is taken from mID, since the order in the hierarchy need not follow the road.
        var locks = ctl.GetComponentsInChildren<AdventureLock>().Where(l => l.mID >= 0).OrderBy(l => l.mID).ToList();
        var decoy = ctl.GetComponentsInChildren<AdventureLock>().First(l => l.mID < 0);
        int e = Errors;
        TapAt(Box2DCenter(decoy));                                // a lock off the road
        Assert.Equal(e + 1, Errors);
        foreach (var l in locks) { TapAt(Box2DCenter(l)); Wait(0.2f); }
        Assert.Equal(locks.Count, locks.Count(l => l.mIsOk));
        Assert.True(Until(() => ctl.mGuanka.guanka == 2 && !(bool)F(ctl, "inPass"), 40));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Taps the woods in the order the rule lists their sizes, with one wrong size first. Round 2
    /// refills the rule and is played through to game over.
    /// </summary>
    [Fact]
    public void BuildUpWood()
    {
        Open(SceneEnum.BuildUpWood);
        var ctl = Find<BuildUpWoodCtl>();
        Assert.True(Until(() => ctl.mdata_rule.Count == 6 && FindAll<BuildUpWoodWood>().Length == 8 && ctl.mTool != null, 20));
        Wait(4);
        var woods = FindAll<BuildUpWoodWood>();
        int e = Errors;
        // Picks an enabled wood whose size differs from the size the rule wants next.
        GameHost.Tap(woods.First(w => w.mdata_size != ctl.mdata_rule[0] && w.mWood.enabled).mWood.gameObject);
        Assert.True(Until(() => Errors == e + 1, 20));
        Assert.True(Until(() => !ctl.mTool.mdata_busy, 20));
        Wait(1);
        // Each right wood takes its size off the front of mdata_rule, so the loop ends once all
        // six sizes have been played.
        while (ctl.mdata_rule.Count > 0)
        {
            int size = ctl.mdata_rule[0], c = GlobalParam.count_correct;
            GameHost.Tap(woods.First(w => w.mdata_size == size).mWood.gameObject);
            // Waits for both the counted answer and an idle tool, since a tap while the tool is
            // busy would not be taken.
            Assert.True(Until(() => GlobalParam.count_correct == c + 1 && !ctl.mTool.mdata_busy, 20));
        }
        Assert.Equal(1, Game.Stars());
        // The rule holding six sizes again marks the start of round 2; this round only checks the
        // game-over screen, not the counters.
        Assert.True(Until(() => ctl.mdata_rule.Count == 6, 30));
        Wait(4);                                                  // round 2, thick to thin, then game over
        while (ctl.mdata_rule.Count > 0)
        {
            int size = ctl.mdata_rule[0];
            GameHost.Tap(woods.First(w => w.mdata_size == size).mWood.gameObject);
            Assert.True(Until(() => !ctl.mTool.mdata_busy, 20));
        }
        Assert.True(Until(Over, 30));
    }

    /// <summary>
    /// Two questions comparing two animals. In both, the animal with comType "leng" is the right
    /// one.
    /// </summary>
    [Fact]
    public void AnimalCompare()
    {
        Open(SceneEnum.AnimalCompare);
        var ctl = Find<AnimalCompareCtr>();
        for (int q = 0; q < 2; q++)
        {
            Assert.True(Until(() => ctl.GetComponentsInChildren<AnimalCompSpine>().Length == 2 && !(bool)F(ctl, "inPass"), 30));
            var animals = ctl.GetComponentsInChildren<AnimalCompSpine>();
            if (q == 0)
            {
                int e = Errors;
                TapAt(Box2DCenter(animals.First(a => a.comType != "leng")));   // round 1 asks for the longer one
                Assert.True(Until(() => Errors == e + 1, 3));
            }
            int c = GlobalParam.count_correct;
            TapAt(Box2DCenter(animals.First(a => a.comType == "leng")));
            Assert.True(Until(() => GlobalParam.count_correct == c + 1, 3));
            // The last right answer may end the level instead of clearing inPass, so either state
            // counts as done.
            Assert.True(Until(() => !(bool)F(ctl, "inPass") || ctl.mGuanka.guanka == 2, 20));
        }
        Assert.True(Until(() => ctl.mGuanka.guanka == 2, 20));
    }

    /// <summary>
    /// The red button is the wrong answer and the green one the right answer; one right answer
    /// reaches level 2.
    /// </summary>
    [Fact]
    public void AntHome()
    {
        Open(SceneEnum.AntHome);
        var ctl = Find<AntHomeCtr>();
        Assert.True(Until(() => ctl.GetComponentsInChildren<BoxCollider2D>().Any(b => b.name == "green_button") && !(bool)F(ctl, "inPass"), 30));
        Wait(1);
        var boxes = ctl.GetComponentsInChildren<BoxCollider2D>();
        int e = Errors;
        TapAt(Box2DCenter(boxes.First(b => b.name == "red_button")));
        Assert.Equal(e + 1, Errors);
        int c = GlobalParam.count_correct;
        TapAt(Box2DCenter(boxes.First(b => b.name == "green_button")));
        Assert.Equal(c + 1, GlobalParam.count_correct);
        Assert.True(Until(() => ctl.mGuanka.guanka == 2, 20));
    }

    /// <summary>
    /// Two rounds of dragging each of the 16 cards into a slot of the same name, after an empty
    /// submit in round 0.
    /// </summary>
    [Fact]
    public void CanyonAdventure()
    {
        Open(SceneEnum.CanyonAdventure);
        var ctl = Find<CanyonAdventureCtrl>();
        for (int round = 0; round < 2; round++)
        {
            Assert.True(Until(() => ctl.CA1 != null && (bool)F(ctl.CA1, "canClick") && ctl.CA1.GetComponentsInChildren<CACard>().Length == 16, 40));
            Wait(2);
            var ok = ctl.CA1.transform.Find("bg/button");
            if (round == 0)
            {
                int e = Errors;
                GameHost.Tap(ok.gameObject);                      // empty slots
                Assert.Equal(e + 1, Errors);
            }
            var slots = ctl.CA1.transform.Find("bg/downPar/upViewlist");
            foreach (var card in ctl.CA1.transform.Find("bg/upNum/uPar").GetComponentsInChildren<CACard>().ToList())
            {
                // A slot must share the card's name, still be empty and have a collider. Two cards
                // with the same name therefore fill two different slots.
                var slot = slots.Cast<Transform>().First(t => t.name == card.name && t.childCount == 0 && t.GetComponent<BoxCollider>() != null);
                DragAt(BoxCenter(card), slot.position);
            }
            int c = GlobalParam.count_correct;
            GameHost.Tap(ok.gameObject);
            Assert.Equal(c + 1, GlobalParam.count_correct);
        }
        Assert.True(Until(() => ctl.CA2 != null, 40));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Submits with no egg given, then drags the first egg from the basket onto the hen and
    /// submits.
    /// </summary>
    [Fact]
    public void CatchEggs()
    {
        Open(SceneEnum.CatchEggs);
        var ctl = Find<CatchEggsCtl>();
        Assert.True(Until(() => ctl.mCtlGuanka1 != null && (bool)F(ctl.mCtlGuanka1, "updata"), 20));
        var g1 = ctl.mCtlGuanka1;
        int e = Errors;
        GameHost.Tap(g1.mOK.gameObject);                          // no egg given to the hen
        Assert.Equal(e + 1, Errors);
        Wait(1);
        var egg = g1.transform.Find("mLanzi/space").GetChild(0);
        DragAt(BoxCenter(egg), BoxCenter(g1.transform.Find("mBiddy")));
        Wait(1);
        int c = GlobalParam.count_correct;
        GameHost.Tap(g1.mOK.gameObject);
        Assert.Equal(c + 1, GlobalParam.count_correct);
        // Level 1's controller reads as null once Unity destroys it, which together with level 2
        // existing shows the switch.
        Assert.True(Until(() => ctl.mCtlGuanka2 != null && ctl.mCtlGuanka1 == null, 60));
    }

    /// <summary>
    /// Two rounds. Each drags as many balls as rightNum into the row named by that number, then
    /// submits.
    /// </summary>
    [Fact]
    public void CatchTheSheep()
    {
        Open(SceneEnum.CatchTheSheep);
        var ctl = Find<CatchTheSheepCtrl>();
        for (int round = 0; round < 2; round++)
        {
            Assert.True(Until(() => ctl.CS1 != null && (bool)F(ctl.CS1, "canClick"), 40));
            Wait(1);
            var ok = ctl.CS1.transform.Find("buttonPar/button_up").gameObject;
            if (round == 0)
            {
                int e = Errors;
                GameHost.Tap(ok);                                 // the empty row holds no ball
                Assert.Equal(e + 1, Errors);
                Assert.True(Until(() => (bool)F(ctl.CS1, "canClick"), 20));
            }
            int right = (int)F(ctl.CS1, "rightNum");
            var tray = ctl.CS1.transform.Find("numPar/" + right + "/ballPar");
            for (int i = 0; i < right; i++)
                DragAt(ctl.CS1.transform.Find("ballP").position, tray.TransformPoint(new Vector3(0, 0, 0)));
            int c = GlobalParam.count_correct;
            GameHost.Tap(ok);
            Assert.Equal(c + 1, GlobalParam.count_correct);
        }
        Assert.True(Until(() => ctl.CS2 != null, 60));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Four rounds of dragging three stations onto places with the same mdata_size and mdata_id,
    /// with one size mismatch first; the game then ends with two stars.
    /// </summary>
    [Fact]
    public void CollectMedal()
    {
        Open(SceneEnum.CollectMedal);
        var ctl = Find<CollectMedalCtl>();
        var places = (System.Collections.Generic.List<CollectMedalPlace>)F(ctl, "mPlace");
        var stations = (System.Collections.Generic.List<CollectMedalStation>)F(ctl, "mStation");
        for (int round = 0; round < 4; round++)
        {
            // A round is ready when all three stations have enabled colliders and no place is
            // finished yet.
            Assert.True(Until(() => stations.Count == 3 && stations.All(s => s.mBox != null && s.mBox.enabled) && places.All(p => !p.is_finish), 30));
            Wait(2);
            if (round == 0)
            {
                int e = Errors;
                DragAt(BoxCenter(stations[0]), BoxCenter(places.First(p => p.mdata_size != stations[0].mdata_size)));
                Assert.Equal(e + 1, Errors);
                Wait(2);
            }
            foreach (var s in stations)
            {
                int c = GlobalParam.count_correct;
                DragAt(BoxCenter(s), BoxCenter(places.First(p => p.mdata_size == s.mdata_size && p.mdata_id == s.mdata_id)));
                Assert.Equal(c + 1, GlobalParam.count_correct);
                Wait(2);
            }
        }
        Assert.True(Until(Over, 30));
        Assert.Equal(2, Game.Stars());
    }

    /// <summary>
    /// Paints every unlocked body of the caterpillar, the last one first in a wrong colour and then
    /// in the right one.
    /// </summary>
    [Fact]
    public void ColorCater()
    {
        Open(SceneEnum.ColorCater);
        var ctl = Find<ColorCaterCtl>();
        Assert.True(Until(() => ctl.mCater0 != null && ctl.mdata_control && !ctl.mdata_show_rule && ctl.mCater0.mBodys.Any(b => !b.mdata_lock), 40));
        Wait(1);
        var bodys = ctl.mCater0.mBodys;
        var blanks = Enumerable.Range(0, bodys.Count).Where(i => !bodys[i].mdata_lock).ToList();
        Action<int, bool> paint = (i, wrong) =>
        {
            // Body colours repeat through mdata_colors0. With three colours, body 4 wants
            // colours[1].
            int color = ctl.mdata_colors0[i % ctl.mdata_colors0.Count];
            GameHost.Tap(bodys[i].transform.Find("mBody").gameObject);
            Wait(1);
            // The comparison against wrong picks the matching colour when wrong is false and any
            // other colour when it is true.
            GameHost.Tap(FindAll<ColorCaterColor>().First(c => (c.mdata_color == color) != wrong).mColor.gameObject);
            Wait(1);
        };
        int e = Errors, last = blanks.Last();
        foreach (int i in blanks) paint(i, i == last);            // the last blank gets a wrong colour
        Assert.Equal(e + 1, Errors);
        int c0 = GlobalParam.count_correct;
        paint(last, false);
        Assert.Equal(c0 + 1, GlobalParam.count_correct);
        Assert.Equal(1, Game.Stars());
        Assert.True(Until(() => ctl.mdata_guanka == 2, 30));
    }

    /// <summary>
    /// Two rounds. Each types each desk's count on the keypad, then drags food onto the first
    /// desk's leaf and submits; round 0 drags the wrong amount first.
    /// </summary>
    [Fact]
    public void AddAndSub()
    {
        Open(SceneEnum.AddAndSub);
        var ctl = Find<AddAndSubStr>();
        for (int round = 0; round < 2; round++)
        {
            var desks = (System.Collections.Generic.List<AddAndSubDesk>)F(ctl, "desks");
            Assert.True(Until(() => desks.Count == 2 && desks[1] != null && !ctl.inPass, 30));
            foreach (var d in desks)                              // each desk's count on the keypad
            {
                // Tapping the desk's input point opens the keypad, whose keys are named by digit
                // plus "finish".
                TapAt(d.getDemoInputPos());
                Wait(1);
                var keys = Named(ctl, "inputobj").Find("root");
                GameHost.Tap(keys.Find(d.mNum1.ToString()).gameObject);
                GameHost.Tap(keys.Find("finish").gameObject);
                Wait(1);
            }
            Assert.True(Until(() => Named(ctl, "stageFoodContain") != null && !ctl.inPass, 20));
            var stage = Named(ctl, "stageFoodContain");
            // In round 0 the amount given is always wrong: 2 when one is needed, otherwise 1. For
            // need 3 one food is dragged, and two more are added after the error.
            int need = ctl.mGuanka.num2, give = round == 0 ? (need == 1 ? 2 : 1) : need;
            // Takes the first child of the stage that still has an AddAndSubFood.
            Func<AddAndSubFood> free = () => stage.Cast<Transform>().Select(t => t.GetComponent<AddAndSubFood>()).First(f => f != null);
            for (int i = 0; i < give; i++) { DragAt(free().transform.position, desks[0].getDemoYePos()); Wait(0.5f); }
            Func<Vector3> submit = () => Box2DCenter(stage.Find("submit"));
            if (round == 0)
            {
                int e = Errors;
                TapAt(submit());
                Assert.Equal(e + 1, Errors);
                Wait(3);
                // One food too many is dragged off the leaf to a point 300 units above the stage;
                // too few is made up with more drags.
                if (give > need) DragAt(Named(desks[0], "ye2").GetComponentsInChildren<AddAndSubFood>().First().transform.position, stage.position + new Vector3(0, 300, 0));
                else for (int i = give; i < need; i++) { DragAt(free().transform.position, desks[0].getDemoYePos()); Wait(0.5f); }
                Wait(1);
            }
            int c = GlobalParam.count_correct;
            TapAt(submit());
            Assert.True(c + 1 == GlobalParam.count_correct, "right " + round + " need " + need + " on leaf " + Named(desks[0], "ye2").GetComponentsInChildren<AddAndSubFood>().Length);
            Wait(1);
        }
        Assert.True(Until(() => ctl.mGuanka.guanka == 2, 40));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Submits with nothing on the right, then taps enabled animals until the right side's mNum2
    /// reaches mNum1, and submits.
    /// </summary>
    [Fact]
    public void AnimalSeesaw()
    {
        Open(SceneEnum.AnimalSeesaw);
        var ctl = Find<AnimalSeesawCtr>();
        Assert.True(Until(() => Named(ctl, "animalContain") != null && Named(ctl, "submit") != null && !(bool)F(ctl, "inPass"), 60));
        Wait(1);
        var gang = F(F(ctl, "balance"), "ganggan");
        Func<Vector3> submit = () => Box2DCenter(Named(ctl, "submit"));
        int e = Errors;
        TapAt(submit());                                          // nothing on the right side
        Assert.Equal(e + 1, Errors);
        while ((int)F(gang, "mNum2") < (int)F(gang, "mNum1"))
        {
            TapAt(Box2DCenter(Named(ctl, "animalContain").GetComponentsInChildren<AnimalSeesawSpine>().First(a => a.GetComponent<BoxCollider2D>().enabled)));
            // Each animal walks over before the next tap, hence the long wait.
            Wait(4);
        }
        int c = GlobalParam.count_correct;
        TapAt(submit());
        Assert.Equal(c + 1, GlobalParam.count_correct);
        Assert.True(Until(() => ctl.mGuanka.guanka == 2, 20));
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Two levels of dragging copies of the fruit onto the tables, then a replay from the results
    /// screen with its score digits and reset counters.
    /// </summary>
    [Fact]
    public void ClassifyFruit()
    {
        Open(SceneEnum.ClassifyFruit);
        var ctl = Find<ClassifyFruitCtr>();
        var desks = (System.Collections.Generic.List<ClassifyFruitDesk>)F(ctl, "desks");
        for (int level = 1; level <= 2; level++)
        {
            Assert.True(Until(() => ctl.mGuanka.guanka == level && F(ctl, "submit") != null && !ctl.inPass, 60));
            var g = ctl.mGuanka;
            var submit = Box2DCenter((Component)F(ctl, "submit"));
            if (level == 1)
            {
                int e = Errors;
                TapAt(submit);                                    // empty tables
                Assert.Equal(e + 1, Errors);
            }
            var copy = ctl.GetComponentsInChildren<ClassifyFruitGoods>().First(x => x.mType == "copy");
            var want = new int[3];
            // Table index1 wants dis1 copies and table index3 wants dis2 copies.
            want[g.index1] = g.dis1; want[g.index3] = g.dis2;     // index2's table stays empty
            for (int i = 0; i < 3; i++)
                for (int k = 0; k < want[i]; k++) DragAt(Box2DCenter(copy), Box2DCenter(desks[i]));
            int c = GlobalParam.count_correct;
            TapAt(submit);
            Assert.Equal(c + 1, GlobalParam.count_correct);
        }
        Assert.True(Until(Over, 20));
        Assert.Equal(2, Game.Stars());
        // A practice-field game (no medal): its results show and the replay starts level 1 again.
        var reset = Game.Find("Canvas/GameOver/mBtnReset");
        // The reset button is used only once it is shown at full scale.
        Assert.True(Until(() => reset.activeInHierarchy && reset.transform.localScale.x == 1, 30));
        Func<int, string> digit = i => Game.Find("Canvas/GameOver/over/root/mRtranScore/" + i).GetComponent<UnityEngine.UI.Image>().sprite.name;
        Assert.Equal("gameovernew_type0_6gameovernew_type0_7", digit(0) + digit(1));   // 2 right, 1 wrong: 67
        GameHost.Tap(reset);
        Assert.Equal("correct=0|error=0", GlobalParam.QuesToString());   // the replayed round counts only its own answers
        Assert.True(Until(() => ctl.mGuanka.guanka == 1 && F(ctl, "submit") != null && !ctl.inPass, 30));
        // After the replay the title shows no stars and is visible again.
        Assert.Equal(0, Game.Stars());
        Assert.True(Game.Find("Canvas/top/TopTitle/root").activeInHierarchy);
    }

    /// <summary>
    /// Round 1 sorts pictures into columns with one picture misplaced, and round 2 counts each
    /// category on its up button. The replay then checks that a tap where the hidden submit was
    /// counts nothing.
    /// </summary>
    [Fact]
    public void CountAndClassify()
    {
        Open(SceneEnum.CountAndClassify);
        var ctl = Find<CountAndClassifyCtr>();
        var goods = (System.Collections.Generic.List<ClassifyGoods>)F(ctl, "goodsList");
        var cells = (System.Collections.Generic.List<ClassifyGeZi>)F(ctl, "geziList");
        Func<bool> ready = () => goods.Count > 0 && !(bool)F(ctl, "inPass");
        Assert.True(Until(ready, 60));
        var counts = (System.Collections.Generic.Dictionary<string, int>)F(ctl, "goodsDic");
        // The picture goes into a column that has fewer than six pictures of its own.
        string roomy = counts.First(kv => kv.Value < 6).Key;     // one picture of another category goes into this column
        bool wrong = true;
        while (goods.Any(x => x.gezi == null))
        {
            Press(Box2DCenter(goods.First(x => x.gezi == null)));
            var sel = ClassifyGoods.gSlect;
            // Only the first picture not of the roomy category is routed into the roomy column.
            // With apples 4 and pears 5, the first pear goes into the apple column; apples picked
            // before it go to their own column.
            string column = wrong && sel.mGoodsType != roomy ? roomy : sel.mGoodsType;
            // The flag turns false at the misplacement, so every later picture goes to its own
            // column.
            wrong &= column == sel.mGoodsType;
            // The first empty cell, one whose goodname is still empty, of the chosen column.
            Release(cells.First(x => x.goodname == string.Empty && x.mGoodsType == column).transform.position);
        }
        Func<Vector3> submit = () => Box2DCenter((Component)F(ctl, "submit"));
        int e = Errors;
        TapAt(submit());
        Assert.Equal(e + 1, Errors);
        // Single requires the submit to have sent back exactly one picture, the misplaced one.
        var back = goods.Single(x => x.gezi == null);             // sent back to the pictures
        Wait(1);
        Press(Box2DCenter(back));
        Release(cells.First(x => x.goodname == string.Empty && x.mGoodsType == back.mGoodsType).transform.position);
        int c = GlobalParam.count_correct;
        TapAt(submit());
        Assert.Equal(c + 1, GlobalParam.count_correct);
        // Round 2: count each category on its up button.
        Assert.True(Until(() => ctl.mGuanka.guanka == 2 && ready(), 60));
        Assert.Equal(1, Game.Stars());
        Wait(1);
        foreach (var kv in (System.Collections.Generic.Dictionary<string, int>)F(ctl, "goodsDic"))
            for (int i = 0; i < kv.Value; i++) TapAt(Box2DCenter(Named(ctl, "mirr_up_" + kv.Key)));
        c = GlobalParam.count_correct;
        TapAt(submit());
        Assert.Equal(c + 1, GlobalParam.count_correct);
        Assert.True(Until(Over, 20));
        // Replayed round 1: a tap where the hidden submit was is no answer.
        Wait(4);
        if (Game.Find("Canvas/GameOver/reward") != null) GameHost.Tap(Game.Find("Canvas/GameOver/mBtnBg"));   // new medals first
        var reset = Game.Find("Canvas/GameOver/mBtnReset");
        Assert.True(Until(() => reset.activeInHierarchy && reset.transform.localScale.x == 1, 30));
        GameHost.Tap(reset);
        Assert.True(Until(() => ctl.mGuanka.guanka == 1 && ready(), 60));
        TapAt(submit());
        Assert.Equal("correct=0|error=0", GlobalParam.QuesToString());
    }

    /// <summary>
    /// Four questions on a cuboid, each answered by tapping its line and then a keypad digit: 6 for
    /// the first and 2 for the rest, after 5 is given once as a wrong answer.
    /// </summary>
    [Fact]
    public void CuboidIsMe()
    {
        Open(SceneEnum.CuboidIsMe);
        var ctl = Find<CuboidIsMeCtr>();
        var texts = (System.Collections.Generic.List<CuboidIsMeText>)F(ctl, "texts");
        Assert.True(Until(() => texts.Count == 4 && !ctl.inPass, 40));
        Wait(1);
        Action<CuboidIsMeText, int> answer = (t, n) =>
        {
            TapAt(Box2DCenter(t.transform.Find("line")));
            Wait(1);
            GameHost.Tap(Named(ctl, "inputobj").Find("root/" + n).gameObject);
            Wait(1);
        };
        int e = Errors;
        answer(texts[0], 5);                                      // a cuboid has 6 faces
        Assert.Equal(e + 1, Errors);
        for (int q = 0; q < 4; q++)
        {
            int c = GlobalParam.count_correct;
            answer(texts[q], q == 0 ? 6 : 2);
            Assert.Equal(c + 1, GlobalParam.count_correct);
            // currQue moving past q + 1 shows the game took the answer and moved on before the
            // next question.
            Assert.True(Until(() => !ctl.inPass && ctl.mGuanka.currQue > q + 1, 20));
            Wait(4);
        }
        Assert.True(Until(() => ctl.mGuanka.guanka == 2, 20));
        Assert.Equal(1, Game.Stars());
    }
}
