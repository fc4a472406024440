/*
 * Drives games D to J through the same launch path the host uses and checks them only from
 * outside, as a player would. Game.Launch gives each test a freshly booted game, and StandIn.Run
 * and StandIn.RunUntil advance engine time between inputs. GameHost.Tap and GameHost.Drag (or raw
 * pointer steps) act on named objects, and F reads private game fields by reflection to learn the
 * right answer. Results are checked on the game's global answer counts (Correct and Error, parsed
 * from GlobalParam.QuesToString), the top title's stars and the game-over panel. Most tests give
 * one wrong answer first, assert that Error is 1, then play right answers until the next level or
 * game over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games D-J: each opens through the launch path, plays its first level on (right answer) and takes one wrong answer.
public class GamesDJTests
{
    /// <summary>
    /// Takes the first '|'-separated part of the answer string and parses the text after its first
    /// '='. For a string shaped like "a=3|b=1" this gives 3. It throws if there is no '=' or the
    /// value is not an integer.
    /// </summary>
    static int Correct { get { return int.Parse(GlobalParam.QuesToString().Split('|')[0].Split('=')[1]); } }
    /// <summary>
    /// Same parse on the second '|'-separated part, so "a=3|b=1" gives 1. It throws
    /// IndexOutOfRangeException if the string has no '|'.
    /// </summary>
    static int Error { get { return int.Parse(GlobalParam.QuesToString().Split('|')[1].Split('=')[1]); } }

    [Fact]
    public void GraphicChangeRuleChoiceGoesToNextRoundAndWrongShakes()
    {
        // Launch boots, enters as guest and opens this game, returning its root.
        var game = Game.Launch(SceneEnum.GraphicChange);
        var g1 = game.GetComponentInChildren<GraphicChangeGuanka1>();
        StandIn.Run(3f);
        // Round 0 only taps a wrong option and moves on without answering, so round 1 re-reads the
        // options and answers the same question rightly. A second right answer follows after the
        // loop.
        for (int round = 0; round < 2; round++)
        {
            // The options are split by whether their button is enabled: disabled ones are the
            // question row, enabled ones are the choices.
            var opts = g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>();
            var q = opts.Where(o => !o.mBtn.enabled).ToList();
            var ans = opts.Where(o => o.mBtn.enabled).ToList();
            // The wanted figure is what the level's GetMuteData makes from the third question
            // option. The right choice must then match it on all four of shape, leg_num, leg_type
            // and dot_num. First throws if no choice matches.
            var want = g1.GetMuteData(q[2].mData);
            var right = ans.First(o => o.mData.shape == want.shape && o.mData.leg_num == want.leg_num && o.mData.leg_type == want.leg_type && o.mData.dot_num == want.dot_num);
            if (round == 0)
            {
                // Any enabled choice other than the right one serves as the wrong answer.
                GameHost.Tap(ans.First(o => o != right).mBtn.gameObject);
                StandIn.Run(4f);
                Assert.Equal(1, Error);
                continue;
            }
            GameHost.Tap(right.mBtn.gameObject);
            // A long wait, so the right answer's feedback ends and the next question is laid out
            // before the options are read again.
            StandIn.Run(30f);
        }
        Assert.Equal(1, Correct);
        // The right choice is found again from the current children, because the previous round's
        // option objects may have been replaced. This is the same match rule as above, written
        // inline.
        GameHost.Tap(g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>().Where(o => o.mBtn.enabled).First(o => { var w = g1.GetMuteData(g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>().Where(x => !x.mBtn.enabled).ToList()[2].mData); return o.mData.shape == w.shape && o.mData.leg_num == w.leg_num && o.mData.leg_type == w.leg_type && o.mData.dot_num == w.dot_num; }).mBtn.gameObject);
        StandIn.Run(15f);
        // After the second right answer, the second level must exist under the game root.
        Assert.NotNull(game.GetComponentInChildren<GraphicChangeGuanka2>());
        Assert.Equal(1, Game.Stars());
    }

    /// <summary>
    /// Reads an instance field (public or not) by name from the object's runtime type. A private
    /// field declared on a base class is not found: GetField returns null and GetValue then throws
    /// NullReferenceException. The cast throws if T is not the field's type.
    /// </summary>
    static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o); }
    /// <summary>
    /// Game over is read as the game-over controller's own active flag, not its hierarchy state.
    /// </summary>
    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    [Fact]
    public void DuangBallRightColourFillsGapsToGameOverAndWrongColourDropsRow()
    {
        var game = Game.Launch(SceneEnum.DuangBall);
        var ctl = game.GetComponent<DuangBallCtl>();
        StandIn.Run(6f);
        var btns = game.GetComponentsInChildren<DuangBallBtn>();
        // At most 40 taps. The loop stops early once the game-over panel is up.
        for (int n = 0; n < 40 && !Over(); n++)
        {
            // Waits until every colour button shows its mImage child, meaning the buttons can be
            // pressed, or until the game ends.
            StandIn.RunUntil(() => Over() || btns.All(b => b.transform.Find("mImage") != null && b.transform.Find("mImage").gameObject.activeSelf), 30);
            if (Over()) break;
            // The gap is the first ball not shown among the first 12 entries of the controller's
            // private queue. First throws if all 12 are shown.
            var gap = F<System.Collections.Generic.List<DuangBallBall>>(ctl, "mBallsQue").Take(12).First(b => !b.IsShow());
            bool wrong = n == 0;
            // Only the first tap is wrong. (match != wrong) selects a button whose id equals the
            // gap's when wrong is false and differs from it when wrong is true. The tap goes to
            // the button's mImageBg child.
            GameHost.Tap(btns.First(b => (b.mdata_id == gap.mdata_id) != wrong).transform.Find("mImageBg").gameObject);
            // A wrong answer gets a longer wait than a right one before the next check.
            StandIn.Run(wrong ? 6f : 3f);
            if (wrong) Assert.Equal(1, Error);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        Assert.Equal(6, Correct);
        Assert.Equal(2, Game.Stars());
    }

    // Counts each kind in its box and presses OK, then taps a fish of the kind with fewer; true when the level is left.
    static void HappyFishRound(Transform lv, bool wrongFirst)
    {
        // Each BoxFrame's name also names the group of fish it counts (fishParent/<name>).
        var boxes = lv.Find("boxFrameParent").GetComponentsInChildren<BoxFrame>();
        foreach (var b in boxes)
        {
            int n = lv.Find("fishParent/" + b.name).childCount;
            // Taps btn_add once per fish in the matching group. On a wrong-first round the first
            // box gets one tap too many, e.g. 4 fish give 5 taps.
            for (int i = 0; i < n + (wrongFirst && b == boxes[0] ? 1 : 0); i++) GameHost.Tap(b.transform.Find("btn_add").gameObject);
        }
        // The check button sits under the level's bg child.
        GameHost.Tap(lv.Find("bg/checkbtn").gameObject);
        StandIn.Run(wrongFirst ? 3f : 8f);
        if (!wrongFirst) return;
        Assert.Equal(1, Error);
        // One btn_minus tap brings the first box back to its true count before the second check.
        GameHost.Tap(boxes[0].transform.Find("btn_minus").gameObject);
        GameHost.Tap(lv.Find("bg/checkbtn").gameObject);
        StandIn.Run(8f);
    }

    // The question asks for the kind with more (FishPlay.fishName), then the kind with fewer (FishPlay.fishLess).
    static void HappyFishMoreThenFewer(Transform lv)
    {
        // Taps an uncovered fish of the kind the question currently asks for.
        TapAt(Unhidden(lv.Find("fishParent/" + FishPlay.fishName)));
        StandIn.Run(8f);
        // After the first tap the asked kind must have switched to the kind with fewer fish.
        Assert.Equal(FishPlay.fishLess, FishPlay.fishName);
        TapAt(Unhidden(lv.Find("fishParent/" + FishPlay.fishLess)));
    }

    // A point on a fish of the group where no other fish covers it (the tap's raycast takes the nearest collider).
    static Vector2 Unhidden(Transform group)
    {
        // The out value is written inside the lambda. Any stops at the first fish with an
        // uncovered point, and RunUntil keeps retrying each frame for up to 10 seconds while fish
        // move.
        Vector2 at = Vector2.zero;
        StandIn.RunUntil(() => group.Cast<Transform>().Any(f => Uncovered(f, out at)), 10);
        // Vector2.zero means no point was found, since Uncovered resets the value on failure. A
        // real hit at the screen's corner would look the same.
        Assert.NotEqual(Vector2.zero, at);
        return at;
    }
    static bool Uncovered(Transform f, out Vector2 at)
    {
        RaycastHit hit;
        // Uses the fish's 3D collider bounds, because the tap is resolved by a 3D raycast.
        Bounds b = f.GetComponent<Collider>().bounds;
        for (int i = 0; i < 25; i++)
        {
            // Samples a 5 by 5 grid at cell centres across the bounds, at fractions 0.1, 0.3, 0.5,
            // 0.7 and 0.9, halfway in depth. For i = 7: column 7 % 5 = 2 gives 0.5, and row 7 / 5
            // = 1 gives 0.3.
            at = Screen(b.min + Vector3.Scale(b.size, new Vector3((i % 5 + 0.5f) / 5, (i / 5 + 0.5f) / 5, 0.5f)));
            // A point counts only if the main camera's ray through it hits this fish first, not
            // another one in front of it.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(at), out hit) && hit.transform == f) return true;
        }
        at = Vector2.zero;
        return false;
    }
    /// <summary>
    /// Presses and releases at the same point with one frame step after each, so the game sees a
    /// down frame and then an up frame.
    /// </summary>
    static void TapAt(Vector2 at) { StandIn.SetPointer(at, true); StandIn.Step(); StandIn.SetPointer(at, false); StandIn.Step(); }

    [Fact]
    public void HappyFishRightCountsAndFewerFishGoOnAndWrongCountShakes()
    {
        var game = Game.Launch(SceneEnum.HappyFish);
        StandIn.Run(10f);
        // HF1 is the first level's object, whose transform holds the boxes, fish and check button.
        var lv = game.GetComponent<HappyFishCtrl>().HF1.transform;
        HappyFishRound(lv, true);
        // The corrected count is the first right answer.
        Assert.Equal(1, Correct);
        HappyFishMoreThenFewer(lv);
        StandIn.Run(10f);
        Assert.Equal(1, Game.Stars());
        // HF2 must already be set by now, or reading its transform throws.
        lv = game.GetComponent<HappyFishCtrl>().HF2.transform;
        StandIn.Run(10f);
        // The second level skips the wrong-first count.
        HappyFishRound(lv, false);
        HappyFishMoreThenFewer(lv);
        StandIn.RunUntil(Over, 20);
        Assert.True(Over());
    }

    [Fact]
    public void FavoriteFoodLikedFoodFeedsEachAnimalToGameOverAndOtherFoodIsRefused()
    {
        var game = Game.Launch(SceneEnum.FavoriteFood);
        var lv = game.GetComponentInChildren<FavoriteFoodGuanka1>();
        for (int n = 0; n < 5; n++)
        {
            // m_update is the level's private flag for taking input. The test waits for it before
            // each animal.
            StandIn.RunUntil(() => F<bool>(lv, "m_update"), 30);
            // Single asserts that exactly one animal is on screen. Food is dropped on its spine
            // child.
            var animal = lv.GetComponentsInChildren<FavoriteFoodAnimal>().Single().transform.Find("spine").gameObject;
            var foods = lv.GetComponentsInChildren<FavoriteFoodFood>();
            // The private m_correct_food_id gives the food this animal likes.
            int want = F<int>(lv, "m_correct_food_id");
            if (n == 0)
            {
                // Any food with another id is the refused one. The same pass then feeds the liked
                // food.
                GameHost.Drag(foods.First(f => f.m_id != want).gameObject, animal, Vector2.zero);
                StandIn.Run(2f);
                Assert.Equal(1, Error);
            }
            GameHost.Drag(foods.First(f => f.m_id == want).gameObject, animal, Vector2.zero);
            StandIn.Run(2f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        // One right answer per animal, five animals.
        Assert.Equal(5, Correct);
    }

    static void PickAnimal(Component lv, System.Func<FindSameAndUnSameAnimal, bool> which)
    {
        // The object named "animal" is left out of the choices, and the first remaining animal
        // that fits the predicate is picked through its Button child. The level's mBtn confirms
        // the pick.
        GameHost.Tap(lv.GetComponentsInChildren<FindSameAndUnSameAnimal>().Where(a => a.name != "animal").First(which).GetComponentInChildren<Button>().gameObject);
        GameHost.Tap(lv.transform.Find("mBtn").gameObject);
    }

    [Fact]
    public void FindSameAndUnSameMatchingAndOddAnimalsGoOnToGameOverAndWrongPickFails()
    {
        var game = Game.Launch(SceneEnum.FindSameAndUnSame);
        var ctl = game.GetComponent<FindSameAndUnSameCtl>();
        for (int round = 0; round < 2; round++)
        {
            // Waits until the photo frame holds its animal.
            StandIn.RunUntil(() => ctl.mGuanka1.transform.Find("mTranFront/mPhotoFrame/animal") != null, 30);
            StandIn.Run(2f);
            // The photo's id is the name of mTranFront's second child.
            string photo = ctl.mGuanka1.transform.Find("mTranFront").GetChild(1).name;
            if (round == 0)
            {
                // Round 0 first picks an animal whose id differs from the photo's.
                PickAnimal(ctl.mGuanka1, a => a.m_id != photo);
                StandIn.Run(3f);
                Assert.Equal(1, Error);
            }
            PickAnimal(ctl.mGuanka1, a => a.m_id == photo);
            StandIn.Run(6f);
        }
        // Level two's controller appears only after level one ends.
        StandIn.RunUntil(() => ctl.mGuanka2 != null, 30);
        Assert.Equal(1, Game.Stars());
        for (int round = 0; round < 2; round++)
        {
            StandIn.Run(12f);
            // The private m_unsame_id and m_same_id name the odd animal and the button for the
            // matching kind.
            string odd = F<string>(ctl.mGuanka2, "m_unsame_id"), same = F<string>(ctl.mGuanka2, "m_same_id");
            PickAnimal(ctl.mGuanka2, a => a.m_id == odd);
            StandIn.Run(4f);
            // The second answer is the button under mSelectBtnFrame named by the same id.
            GameHost.Tap(ctl.mGuanka2.transform.Find("mSelectBtnFrame/" + same).gameObject);
            StandIn.Run(4f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        Assert.Equal(6, Correct);
    }

    [Fact]
    public void FruitPartyFruitIntoBoxAndRightPlateCountsGoOnToGameOverAndWrongCountsAreRefused()
    {
        var game = Game.Launch(SceneEnum.FruitParty);
        var ctl = game.GetComponent<FruitPartyCtl>();
        int start = Correct;                                      // FruitPartyCtl.Start counts one of each
        // At most six fruits. The loop ends as soon as level two exists.
        for (int n = 0; n < 6 && ctl.mCtlGuanka2 == null; n++)
        {
            // Waits for either level two or a fruit that can be moved: can_update set and
            // mRtranSelect/rtran_fruit present.
            StandIn.RunUntil(() => ctl.mCtlGuanka2 != null || F<bool>(ctl.mCtlGuanka1, "can_update") && ctl.mCtlGuanka1.transform.Find("mRtranSelect/rtran_fruit") != null, 40);
            if (ctl.mCtlGuanka2 != null) break;
            var fruit = ctl.mCtlGuanka1.transform.Find("mRtranSelect/rtran_fruit");
            if (n == 0)
            {
                // A Drag with no target drops at the given screen point instead.
                GameHost.Drag(fruit.gameObject, null, new Vector2(100, 700)); // dropped off the box: it falls back to the floor
                StandIn.Run(3f);
                // The fruit stays active and rests at or below local y = -210.
                Assert.True(fruit.gameObject.activeSelf && fruit.localPosition.y <= -210);
            }
            // Each fruit goes onto the box object under mRtranBg.
            GameHost.Drag(fruit.gameObject, ctl.mCtlGuanka1.transform.Find("mRtranBg/fruit_box").gameObject, Vector2.zero);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(() => ctl.mCtlGuanka2 != null, 40);
        var g2 = ctl.mCtlGuanka2;
        for (int round = 0; round < 2; round++)
        {
            // Waits until the OK button exists and the level's private temp_can_click_ok allows
            // pressing it.
            StandIn.RunUntil(() => g2.transform.Find("mOk") != null && F<bool>(g2, "temp_can_click_ok"), 30);
            StandIn.Run(2f);
            // data_num holds the wanted counts: index 0 for the left plate and index 2 for the
            // right. Index 1 is not used here.
            var want = F<System.Collections.Generic.List<int>>(g2, "data_num");
            var left = F<FruitPartyPan>(g2, "mLeft"); var right = F<FruitPartyPan>(g2, "mRight");
            if (round == 0)
            {
                // Guaranteed wrong: if the left plate already has its wanted count, one more on
                // the left breaks it. Otherwise the left is already wrong, and adding to the right
                // leaves it wrong.
                GameHost.Tap(g2.transform.Find(want[0] == left.mdata_num ? "mBtnLeftUp" : "mBtnRightUp").gameObject);
                GameHost.Tap(g2.transform.Find("mOk").gameObject);
                StandIn.Run(3f);
                Assert.Equal(start, Correct);
                // a fruit taken off and put back at once: the plate still shows as many fruits as its count
                GameHost.Tap(g2.transform.Find("mBtnLeftDown").gameObject);
                // The matching up tap restores the count taken off by the down tap.
                GameHost.Tap(g2.transform.Find("mBtnLeftUp").gameObject);
                StandIn.Run(1f);
                // The visible fruits on the left plate must equal its count field.
                Assert.Equal(left.mdata_num, left.mFruits.Count(f => f.gameObject.activeSelf));
            }
            // Steps the left plate one tap at a time toward its wanted count, with 0.3 s after
            // each tap so it registers. It would loop forever if the count never reached the
            // target.
            while (left.mdata_num != want[0]) { GameHost.Tap(g2.transform.Find(left.mdata_num < want[0] ? "mBtnLeftUp" : "mBtnLeftDown").gameObject); StandIn.Run(0.3f); }
            // The same stepping for the right plate against data_num[2].
            while (right.mdata_num != want[2]) { GameHost.Tap(g2.transform.Find(right.mdata_num < want[2] ? "mBtnRightUp" : "mBtnRightDown").gameObject); StandIn.Run(0.3f); }
            GameHost.Tap(g2.transform.Find("mOk").gameObject);
            StandIn.Run(3f);
            // Each right round adds one to the baseline taken before play.
            Assert.Equal(start + round + 1, Correct);
        }
        StandIn.RunUntil(Over, 40);
        Assert.True(Over());
    }

    // Types a number on the pop-up keypad (InputToolCtl) and confirms it.
    static void Keypad(int n)
    {
        // One tap per digit character on inputobj/<digit>/bg. For 12 that is "1" then "2".
        foreach (var c in n.ToString()) GameHost.Tap(InputToolCtl.instance.transform.Find("inputobj/" + c + "/bg").gameObject);
        // The keypad's ok button confirms the typed number.
        GameHost.Tap(InputToolCtl.instance.transform.Find("inputobj/ok/bg").gameObject);
        StandIn.Run(1f);
    }

    static void GageAnswer(GageHomeGuanka1 g1, int left, int right)
    {
        // Each field is tapped and given a second for the keypad to open before typing.
        GameHost.Tap(g1.transform.Find("mInputLeft").gameObject); StandIn.Run(1f); Keypad(left);
        GameHost.Tap(g1.transform.Find("mInputRight").gameObject); StandIn.Run(1f); Keypad(right);
        // mOK submits both numbers at once.
        GameHost.Tap(g1.transform.Find("mOK").gameObject);
    }

    [Fact]
    public void GageHomeRightCountsOfMatchesAndPencilsGoOnToGameOverAndWrongCountsAreRefused()
    {
        var game = Game.Launch(SceneEnum.GageHome);
        var ctl = game.GetComponent<GageHomeCtl>();
        StandIn.Run(6f);
        // The private mdata_beishu is k. The right answer is 2k on the left and k on the right.
        int k = F<int>(ctl.mCtlGuanka1, "mdata_beishu");
        // Wrong by one on the left. For k = 3 this gives 7 and 3, while the right answer is 6 and
        // 3.
        GageAnswer(ctl.mCtlGuanka1, k * 2 + 1, k);
        StandIn.Run(2f);
        Assert.Equal(1, Error);
        GageAnswer(ctl.mCtlGuanka1, k * 2, k);
        StandIn.RunUntil(() => ctl.mCtlGuanka2 != null, 60);
        Assert.Equal(1, Game.Stars());
        // Level two offers four objects, thing0 to thing3. Each one leads back to a question on
        // level one's controller, answered with the same 2k and k rule.
        for (int i = 0; i < 4; i++)
        {
            StandIn.Run(6f);
            GameHost.Tap(ctl.mCtlGuanka2.transform.Find("thing" + i).gameObject);
            StandIn.Run(6f);
            // k is read afresh because each thing sets a new value.
            k = F<int>(ctl.mCtlGuanka1, "mdata_beishu");
            GageAnswer(ctl.mCtlGuanka1, k * 2, k);
            StandIn.Run(10f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        // One answer in level one plus one for each of the four things.
        Assert.Equal(5, Correct);
    }

    /// <summary>
    /// Returns the first transform with that name anywhere under root, root included. It throws if
    /// none matches.
    /// </summary>
    static Transform Named(Component root, string name) { return root.GetComponentsInChildren<Transform>().First(t => t.name == name); }

    [Fact]
    public void ExchangeFoodRightFruitCountAndCardGoOnToGameOverAndWrongCountIsRefused()
    {
        var game = Game.Launch(SceneEnum.ExchangeFood);
        var ctl = game.GetComponent<ExchangeFoodCtrl>();
        var l1 = ctl.EF1;
        // At most 30 passes through level one, ending once level two exists.
        for (int n = 0; n < 30 && ctl.EF2 == null; n++)
        {
            // Waits until level one's private canClick allows input or level two has begun.
            StandIn.RunUntil(() => ctl.EF2 != null || F<bool>(l1, "canClick"), 30);
            if (ctl.EF2 != null) break;
            // On an isFirst step the only action is the change button, and the loop goes round
            // again.
            if (F<bool>(l1, "isFirst")) { GameHost.Tap(Named(l1, "change").gameObject); StandIn.Run(1f); continue; }
            // The private answer field is the count the level expects.
            int answer = F<int>(l1, "answer");
            // the fruits shown on the right (num) are set with add and minus
            for (int want = Error == 0 ? answer + 1 : answer; F<int>(l1, "num") != want; )
                GameHost.Tap(Named(l1, F<int>(l1, "num") < want ? "add" : "minus").gameObject);
            // While no error has been counted yet, the count was set one too high, so this first
            // submission is the refused one. One minus tap then brings it to the answer.
            if (Error == 0)
            {
                GameHost.Tap(Named(l1, "button_up").gameObject);
                StandIn.Run(2f);
                Assert.Equal(1, Error);
                GameHost.Tap(Named(l1, "minus").gameObject);
            }
            GameHost.Tap(Named(l1, "button_up").gameObject);
            StandIn.Run(3f);
        }
        // Level two must be ready for input before its card is tapped.
        StandIn.RunUntil(() => ctl.EF2 != null && F<bool>(ctl.EF2, "canClick"), 60);
        Assert.Equal(1, Game.Stars());
        // Level two's right card is the child named by its private num value.
        GameHost.Tap(Named(ctl.EF2, F<int>(ctl.EF2, "num").ToString()).gameObject);
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        // Three right answers in all, counted across both levels.
        Assert.Equal(3, Correct);
    }

    [Fact]
    public void FindTheHouseNumberRightWindowsFloorsAndDoorsGoOnToGameOverAndWrongWindowIsRefused()
    {
        var game = Game.Launch(SceneEnum.FindTheHouseNumber);
        var ctl = game.GetComponent<FindTheHouseNumberCtl>();
        StandIn.Run(6f);
        var g1 = ctl.mCtlGuanka1;
        var animals = g1.GetComponentsInChildren<FindTheHouseNumberAnimal>();
        var box = g1.transform.Find("mRectBox");
        // A house box whose name matches no animal's house id, so that no animal belongs there.
        // First throws if every box is taken.
        var other = box.Cast<Transform>().First(b => !animals.Any(a => a.mdata_houseid.ToString() == b.name));
        // Dragging the first animal's own box there must be refused.
        GameHost.Drag(animals[0].mBox.gameObject, other.gameObject, Vector2.zero);
        StandIn.Run(2f);
        Assert.Equal(1, Error);
        foreach (var a in animals)
        {
            // Each animal's box goes into the box named by its house id.
            GameHost.Drag(a.mBox.gameObject, box.Find(a.mdata_houseid.ToString()).gameObject, Vector2.zero);
            StandIn.Run(2f);
        }
        StandIn.RunUntil(() => ctl.mCtlGuanka2 != null, 30);
        Assert.Equal(6, Correct);
        Assert.Equal(1, Game.Stars());
        var g2 = ctl.mCtlGuanka2;
        for (int round = 0; round < 3; round++)
        {
            // The private mdata_scene moves 1, 2, 3 through each round's three steps. Each step
            // waits for its stage before acting.
            StandIn.RunUntil(() => F<int>(g2, "mdata_scene") == 1, 30);
            StandIn.Run(3f);
            GameHost.Tap(g2.GetComponentsInChildren<FindTheHouseNumberAnimal>().First().mBox.gameObject);
            StandIn.RunUntil(() => F<int>(g2, "mdata_scene") == 2, 30);
            StandIn.Run(3f);
            var a = F<FindTheHouseNumberAnimal>(g2, "mSelectAnimal");
            // The number button index is the house id divided by 100, less one. For 203 that is
            // mNumBtn1.
            GameHost.Tap(g2.transform.Find("mBg20/mNumBtn" + (a.mdata_houseid / 100 - 1)).gameObject);
            StandIn.RunUntil(() => F<int>(g2, "mdata_scene") == 3, 30);
            StandIn.Run(3f);
            // The drop target under mBg3 is named by the house id's last digit. For 203 that is
            // "3".
            GameHost.Drag(a.mBox.gameObject, g2.transform.Find("mBg3/" + a.mdata_houseid % 10).gameObject, Vector2.zero);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        Assert.Equal(12, Correct);
    }

    // Marks the shapes whose names contain the asked kind (the level's shapeName) under par, then presses the button.
    static void MarkAndCheck(Component lv, Transform par, bool wrongFirst)
    {
        StandIn.Run(2f); // the button slides in
        // The private shapeName is the asked kind. A shape belongs to it when its name contains
        // that text.
        string kind = F<string>(lv, "shapeName");
        var shapes = par.Cast<Transform>().ToList();
        if (wrongFirst)
        {
            // On a wrong-first pass, a shape of another kind is marked and checked alone. Tapping
            // it again unmarks it before the right shapes are marked.
            var wrong = shapes.First(t => !t.name.Contains(kind)).gameObject;
            GameHost.Tap(wrong);
            GameHost.Tap(lv.transform.Find("btnUp").gameObject);
            StandIn.Run(2f);
            Assert.Equal(1, Error);
            GameHost.Tap(wrong);
        }
        // Every shape whose name contains the kind is tapped once, then the button is pressed.
        foreach (var t in shapes.Where(t => t.name.Contains(kind))) GameHost.Tap(t.gameObject);
        GameHost.Tap(lv.transform.Find("btnUp").gameObject);
    }

    [Fact]
    public void FormRelationshipShapesLinksAndFacesGoOnToGameOverAndWrongShapeShakes()
    {
        var game = Game.Launch(SceneEnum.FormRelationship);
        var ctl = game.GetComponent<FormRelationshipCtrl>();
        // Level one is answered twice, with the wrong-first check only on the first pass.
        for (int pass = 0; pass < 2; pass++)
        {
            StandIn.RunUntil(() => ctl.FRL1 != null && F<bool>(ctl.FRL1, "canClick"), 30);
            MarkAndCheck(ctl.FRL1, ctl.FRL1.transform.Find("ShapePar"), pass == 0);
            StandIn.Run(6f);
        }
        StandIn.RunUntil(() => ctl.FRL2 != null, 30);
        Assert.Equal(1, Game.Stars());
        for (int round = 0; round < 2; round++)
        {
            // The level may end and clear FRL2 while waiting, which also ends the loop.
            StandIn.RunUntil(() => ctl.FRL2 == null || F<bool>(ctl.FRL2, "canClick"), 30);
            if (ctl.FRL2 == null) break;
            StandIn.Run(1f);
            var points = ctl.FRL2.transform.Find("pointPar").Cast<Transform>().ToList();
            // Each point ending in "_up" is dragged to the point with the same prefix and "_down".
            // For example "3_up" goes to "3_down".
            foreach (var up in points.Where(t => t.name.EndsWith("_up")))
            {
                GameHost.Drag(up.gameObject, points.First(t => t.name == up.name.Split('_')[0] + "_down").gameObject, Vector2.zero);
                StandIn.Run(1f);
            }
            StandIn.Run(10f);
        }
        StandIn.RunUntil(() => ctl.FRL3 != null, 30);
        Assert.Equal(2, Game.Stars());
        for (int round = 0; round < 2; round++)
        {
            StandIn.RunUntil(() => ctl.FRL3 == null || F<bool>(ctl.FRL3, "canClick"), 30);
            if (ctl.FRL3 == null) break;
            // Level three's parent is named "shapePar", not level one's "ShapePar".
            MarkAndCheck(ctl.FRL3, ctl.FRL3.transform.Find("shapePar"), false);
            StandIn.Run(8f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
    }

    // A point to press on: the middle of the object's collider (the pointer is placed at an object's position).
    static GameObject Grip(Transform t)
    {
        // Places a new empty object at the collider's centre in world space, so the drag starts on
        // the animal's body. Nothing here destroys it, so each call leaves an extra object in the
        // scene.
        var g = new GameObject("grip");
        g.transform.position = t.TransformPoint(t.GetComponent<BoxCollider>().center);
        return g;
    }

    [Fact]
    public void EqualAndUnEqualAnimalsOnSlotsAndRightButtonGoOnToGameOverAndWrongButtonIsRefused()
    {
        EqualAndUnequalCtrl ctl;
        do   // level one draws the farm, the tree or the pond; the pond's first round is the one counted on its own
        {
            // Each pass boots and launches the game again. The loop ends only when the drawn scene
            // has a pond child.
            ctl = Game.Launch(SceneEnum.EqualAndUnEqual).GetComponent<EqualAndUnequalCtrl>();
            StandIn.RunUntil(() => ctl.Eau_first != null && ctl.Eau_first.transform.childCount > 0, 10);
        } while (ctl.Eau_first.transform.Find("pond") == null);
        for (int round = 0; round < 5 && ctl.Eau_second == null; round++)
        {
            // Waits until the scene has its dashParent slots, or until level two has begun.
            StandIn.RunUntil(() => ctl.Eau_second != null || ctl.Eau_first.GetComponentsInChildren<Transform>().Any(t => t.name == "dashParent"), 30);
            if (ctl.Eau_second != null) break;
            StandIn.Run(4f);
            int before = Correct;
            var scene = ctl.Eau_first.transform.GetChild(0);
            var animals = scene.Find("animalParent").Cast<Transform>().ToList();
            // Only slots whose BoxCollider is enabled still take an animal.
            var slots = Named(scene, "dashParent").Cast<Transform>().Where(d => d.GetComponent<BoxCollider>().enabled).ToList();
            if (round == 0)
            {
                var home = animals[0].localPosition;
                // The screen point lies off every slot, so the dragged animal must return to its
                // start.
                GameHost.Drag(Grip(animals[0]), null, new Vector2(700, 780)); // off every slot: it goes back
                StandIn.Run(3f);
                Assert.Equal(home, animals[0].localPosition);
            }
            // Animals and open slots are paired in order, up to the shorter list.
            for (int i = 0; i < animals.Count && i < slots.Count; i++) { GameHost.Drag(Grip(animals[i]), slots[i].gameObject, Vector2.zero); StandIn.Run(1f); }
            StandIn.Run(8f);
            if (round == 0) Assert.Equal(before + 1, Correct); // one right answer for the round, not one a drop
        }
        StandIn.RunUntil(() => ctl.Eau_second != null, 40);
        Assert.Equal(1, Game.Stars());
        for (int round = 0; round < 3; round++)
        {
            StandIn.RunUntil(() => Over() || ctl.Eau_second.transform.GetChild(0).Find("button_green") != null, 40);
            if (Over()) break;
            StandIn.Run(4f);
            var scene = ctl.Eau_second.transform.GetChild(0);
            // Equal means the animals and the plane places have the same count. Green is the right
            // button when equal, and orange when not.
            bool equal = scene.Find("animalParent").childCount == scene.Find("animalPlane").childCount;
            if (round == 0)
            {
                // Round 0 taps the other button first.
                GameHost.Tap(scene.Find(equal ? "button_orange" : "button_green").gameObject);
                StandIn.Run(3f);
                Assert.Equal(1, Error);
            }
            GameHost.Tap(scene.Find(equal ? "button_green" : "button_orange").gameObject);
            StandIn.Run(10f);
        }
        StandIn.RunUntil(Over, 40);
        Assert.True(Over());
    }

    // Draws a cut between two edge points of the cake (boxPar/points/<id>).
    static void Cut(Transform l1, int a, int b)
    {
        // The cut ends are children of boxPar/points, named by their ids.
        var pts = l1.Find("boxPar/points");
        GameHost.Drag(pts.Find(a.ToString()).gameObject, pts.Find(b.ToString()).gameObject, Vector2.zero);
        StandIn.Run(0.5f);
    }

    [Fact]
    public void DividingACakeEvenCutsAndEvenShapesGoOnToGameOverAndOneCutIsRefused()
    {
        var game = Game.Launch(SceneEnum.DividingACake);
        var ctl = game.GetComponent<DividingACakeCtrl>();
        // each cake takes a way of cutting not yet rewarded: the four two-cut ways, then a three-cut way
        var ways = new[] { new[] { 1, 2, 0, 3 }, new[] { 5, 8, 11, 14 }, new[] { 6, 7, 10, 15 }, new[] { 4, 9, 12, 13 }, new[] { 10, 13, 11, 14, 12, 15 } };
        for (int cake = 0; cake < 5; cake++)
        {
            // The level object is read again for every cake.
            var l1 = ctl.DAC1;
            StandIn.RunUntil(() => F<bool>(l1, "canClick"), 30);
            StandIn.Run(1f);
            if (cake == 0)
            {
                // A single cut from point 1 to point 2 is refused, and no right answer may be
                // counted yet.
                Cut(l1.transform, 1, 2);
                GameHost.Tap(l1.transform.Find("button").gameObject);
                StandIn.Run(2f);
                Assert.True(Error > 0);
                Assert.Equal(0, Correct);
            }
            // Consecutive entries form a cut. Cake 0 cuts 1 to 2 and then 0 to 3, and cake 4 makes
            // three cuts.
            for (int i = 0; i < ways[cake].Length; i += 2) Cut(l1.transform, ways[cake][i], ways[cake][i + 1]);
            GameHost.Tap(l1.transform.Find("button").gameObject);
            StandIn.Run(2f);
            // The correct count rises by one per cake.
            Assert.Equal(cake + 1, Correct);
            StandIn.Run(4f);
        }
        StandIn.RunUntil(() => ctl.DAC2 != null, 30);
        Assert.Equal(1, Game.Stars());
        for (int round = 0; round < 3; round++)
        {
            StandIn.RunUntil(() => F<bool>(ctl.DAC2, "canClick"), 30);
            StandIn.Run(1f);
            // Each round taps the first shape whose name has no "w" in it.
            GameHost.Tap(ctl.DAC2.transform.Find("shapePar").Cast<Transform>().First(t => !t.name.Contains("w")).gameObject);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
    }

    [Fact]
    public void JuiceAndCupPouredCupsAndMouldedClayAreSameToGameOverAndNotSameIsRefused()
    {
        var game = Game.Launch(SceneEnum.JuiceAndCup);
        var ctl = game.GetComponent<JuiceAndCupCtl>();
        var g1 = ctl.mCtlGuanka1;
        var teacher = g1.GetComponentInChildren<JuiceAndCupTeacher>();
        // The teacher's click button is tapped three times, each time once it shows again.
        for (int i = 0; i < 3; i++)
        {
            StandIn.RunUntil(() => teacher.mClick.gameObject.activeSelf, 40);
            GameHost.Tap(teacher.mClick.gameObject);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(() => g1.GetComponentsInChildren<Button>().Any(b => b.name == "btn_correct"), 40);
        StandIn.Run(1f);
        // Not same is refused, then same is chosen.
        GameHost.Tap(Named(g1, "btn_error").gameObject);
        StandIn.Run(2f);
        Assert.Equal(1, Error);
        GameHost.Tap(Named(g1, "btn_correct").gameObject);
        StandIn.RunUntil(() => ctl.mCtlGuanka2 != null, 60);
        Assert.Equal(1, Correct);
        var g2 = ctl.mCtlGuanka2;
        for (int i = 0; i < 3; i++)
        {
            StandIn.Run(5f);
            // The first mBig collider still enabled is the clay dragged onto mBg2.
            GameHost.Drag(g2.GetComponentsInChildren<BoxCollider>().First(b => b.name == "mBig" && b.enabled).gameObject, Named(g2, "mBg2").gameObject, Vector2.zero);
            StandIn.Run(3f);
            // Of the buttons named shape..., the last one in child order is tapped.
            GameHost.Tap(g2.GetComponentsInChildren<Button>().Last(b => b.name.StartsWith("shape")).gameObject);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(() => g2.GetComponentsInChildren<Button>().Any(b => b.name == "btnCorrect"), 40);
        StandIn.Run(2f);
        GameHost.Tap(Named(g2, "btnCorrect").gameObject);
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
    }

    [Fact]
    public void DayAndNightCordToNightThenSunAndMoonOnTheirPicturesToGameOverAndSwappedTagsAreRefused()
    {
        var game = Game.Launch(SceneEnum.DayAndNight);
        var ctl = game.GetComponent<DayAndNightCtl>();
        StandIn.Run(4f);
        var cord = ctl.mCtlDay.transform.Find("mOnOff/box_on_off");
        // The drop point is taken from the cord's position, lowered by 10 before mapping to the
        // screen. Such a short pull must not bring night.
        GameHost.Drag(cord.gameObject, null, Screen(cord, -10)); // a short pull springs back
        StandIn.Run(3f);
        Assert.True(ctl.mCtlNight == null || !ctl.mCtlNight.gameObject.activeSelf);
        // A pull of 400 downward does bring night.
        GameHost.Drag(cord.gameObject, null, Screen(cord, -400));
        StandIn.RunUntil(() => ctl.mCtlNight != null && ctl.mCtlNight.gameObject.activeSelf, 20);
        Assert.True(ctl.mCtlNight.gameObject.activeSelf);
        StandIn.Run(3f);
        // Night's return button leads on to the test.
        GameHost.Tap(ctl.mCtlNight.transform.Find("mBtnReturn").gameObject);
        StandIn.RunUntil(() => ctl.mCtlTest != null && ctl.mCtlTest.gameObject.activeSelf, 20);
        var test = ctl.mCtlTest;
        for (int q = 0; q < 5; q++)
        {
            StandIn.Run(4f);
            var left = F<DayAndNightTestStation>(test, "mLeft");
            // The private mLeft station tells which picture is day. The left and right boxes are
            // assigned from it.
            bool leftDay = left.mTime == "day";
            var sun = test.transform.Find("mSun").gameObject; var moon = test.transform.Find("mNight").gameObject;
            var dayBox = Named(test, leftDay ? "left" : "right").gameObject; var nightBox = Named(test, leftDay ? "right" : "left").gameObject;
            if (q == 0)
            {
                // Sun on night and moon on day, then check: refused.
                GameHost.Drag(sun, nightBox, Vector2.zero); StandIn.Run(2f);
                GameHost.Drag(moon, dayBox, Vector2.zero); StandIn.Run(2f);
                GameHost.Tap(test.transform.Find("mBtn").gameObject);
                StandIn.Run(2f);
                Assert.Equal(1, Error);
                // Both are dragged off to an empty point before being placed rightly.
                GameHost.Drag(sun, null, new Vector2(700, 780)); StandIn.Run(2f);
                GameHost.Drag(moon, null, new Vector2(700, 780)); StandIn.Run(2f);
            }
            GameHost.Drag(sun, dayBox, Vector2.zero); StandIn.Run(2f);
            GameHost.Drag(moon, nightBox, Vector2.zero); StandIn.Run(2f);
            GameHost.Tap(test.transform.Find("mBtn").gameObject);
            StandIn.Run(3f);
            // Each question adds one right answer.
            Assert.Equal(q + 1, Correct);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
    }

    [Fact]
    public void HappySuperMarketFoodsWorthTenAndNotesInTheirSlotsGoOnToShoppingAndTooLittleIsRefused()
    {
        var game = Game.Launch(SceneEnum.HappySuperMarket);
        // Waits for all five foods before picking.
        StandIn.RunUntil(() => game.GetComponentsInChildren<HappySuperMarketFood>().Length == 5, 40);
        StandIn.Run(3f);
        var foods = game.GetComponentsInChildren<HappySuperMarketFood>().ToList();
        // Tries every non-empty subset by bitmask from 1 to 2^n - 1, where bit i selects foods[i].
        // It takes the first, in mask order, whose mValue sum is 10. Mask 5 (binary 101) picks
        // foods 0 and 2. First throws if no subset sums to 10.
        var pick = Enumerable.Range(1, (1 << foods.Count) - 1).Select(m => foods.Where((f, i) => (m >> i & 1) == 1).ToList()).First(l => l.Sum(f => f.mValue) == 10);
        var pack = game.transform.Find("packGo");
        // The drop point is a fixed local offset on packGo, turned into world space and then into
        // screen space.
        var drop = Screen(pack.TransformPoint(new Vector3(-440, -155, 0)));
        for (int i = 0; i < pick.Count; i++)
        {
            GameHost.Drag(pick[i].gameObject, null, drop);
            StandIn.Run(2f);
            // The early submit is tried only after the first food.
            if (i > 0) continue;
            GameHost.Tap(game.transform.Find("submit").gameObject); // not yet worth 10
            StandIn.Run(2f);
            Assert.Equal(1, Error);
        }
        GameHost.Tap(game.transform.Find("submit").gameObject);
        StandIn.Run(10f);
        Assert.Equal(1, Correct);
        // the change: each note into the drawer slot of its value
        for (int k = 0; k < 6; k++)
        {
            // A note is an Image named money_... with exactly three '_'-separated parts. At most
            // six are moved, stopping when none is left.
            var note = game.GetComponentsInChildren<Image>().FirstOrDefault(n => n.name.StartsWith("money_") && n.name.Split('_').Length == 3);
            if (note == null) break;
            // The slot is moneygo_ plus the note's second name part. For example "money_5_1" goes
            // to "moneygo_5".
            GameHost.Drag(note.gameObject, Named(game.transform, "moneygo_" + note.name.Split('_')[1]).gameObject, Vector2.zero);
            StandIn.Run(3f);
        }
        StandIn.RunUntil(() => game.GetComponentInChildren<ShoppingCtr>() != null, 30);
        // The static flag shows the shopping part opened from the market.
        Assert.True(ShoppingCtr.isMarket);
        Assert.True(Correct >= 2);
    }

    [Fact]
    public void HappyFarmCountAndWriteEachNumberToGameOverAndStrayingPenRestartsTheStroke()
    {
        var game = Game.Launch(SceneEnum.HappyFarm);
        StandIn.Run(2f);
        // Numbers 0 to 10: eleven writings, each earning one star.
        for (int n = 0; n <= 10; n++)
        {
            GameHost.Tap(game.transform.Find("farm/" + n).gameObject);
            StandIn.RunUntil(() => game.GetComponentInChildren<HappyFarmWrite>() != null, 10);
            var write = game.GetComponentInChildren<HappyFarmWrite>();
            // For n above zero, waits until the first counter object can take taps. The lambda
            // runs within this iteration, so it sees the current n.
            StandIn.RunUntil(() => n == 0 || write.transform.Find("bitou0").GetComponent<BoxCollider>() != null, 20);
            // Taps bitou0 up to bitou(n-1), one per item counted, with 0.3 s after each.
            for (int i = 0; i < n; i++) { GameHost.Tap(write.transform.Find("bitou" + i).gameObject); StandIn.Run(0.3f); }
            StandIn.RunUntil(() => F<bool>(write, "canUpdate"), 30);
            StandIn.Run(1f);
            // The pen is the last counter tapped, or bitou0 when n is 0. For n = 4 it is bitou3.
            var pen = write.transform.Find("bitou" + System.Math.Max(n - 1, 0)).gameObject;
            var end = write.transform.Find("0-bihua/3");
            if (n == 0)
            {
                // A drag far from the stroke must put the write index back at 1.
                GameHost.Drag(pen, null, new Vector2(1300, 100)); // far off the stroke: it starts again
                StandIn.Run(1f);
                Assert.Equal(1, F<int>(write, "mTempWriteIndex"));
            }
            GameHost.Drag(pen, end.gameObject, Vector2.zero);
            // Waits until the write object is destroyed, so that the destroyed object compares
            // equal to null.
            StandIn.RunUntil(() => write == null, 30);
            // Each number written adds one star: n + 1 after number n.
            Assert.Equal(n + 1, Game.Stars());
            StandIn.Run(2f);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        // Play again: the first number written earns its star again and the game goes on.
        var reset = Game.Find("Canvas/GameOver/mBtnReset"); var panel = Game.Find("Canvas/GameOver/over");
        // Taps the background while the panel is hidden, until the panel and reset button show and
        // the button's scale has settled at 1.
        StandIn.RunUntil(() => { if (!panel.activeInHierarchy) GameHost.Tap(Game.Find("Canvas/GameOver/mBtnBg")); return panel.activeInHierarchy && reset.activeInHierarchy && reset.transform.localScale.x == 1; }, 30);
        GameHost.Tap(reset);
        StandIn.Run(2f);
        GameHost.Tap(game.transform.Find("farm/0").gameObject);
        StandIn.RunUntil(() => game.GetComponentInChildren<HappyFarmWrite>() != null && F<bool>(game.GetComponentInChildren<HappyFarmWrite>(), "canUpdate"), 30);
        StandIn.Run(1f);
        var w0 = game.GetComponentInChildren<HappyFarmWrite>();
        GameHost.Drag(w0.transform.Find("bitou0").gameObject, w0.transform.Find("0-bihua/3").gameObject, Vector2.zero);
        StandIn.RunUntil(() => w0 == null, 30);
        StandIn.Run(2f);
        // After reset, the stars start again from the first number.
        Assert.Equal(1, Game.Stars());
        Assert.False(Over());
    }

    /// <summary>
    /// Maps a world point to screen pixels by adding 711.5 to x and 400 to y, so world (0, 0) lands
    /// on screen (711.5, 400).
    /// </summary>
    static Vector2 Screen(Vector3 w) { return new Vector2(w.x + 711.5f, w.y + 400f); }
    /// <summary>
    /// The same mapping from a transform's position, with dy added to y first.
    /// </summary>
    static Vector2 Screen(Transform t, float dy = 0) { return new Vector2(t.position.x + 711.5f, t.position.y + dy + 400f); }

    [Fact]
    public void GroomAnimalRightShoesLeadToHatsAndWrongShoeGoesBack()
    {
        var game = Game.Launch(SceneEnum.GroomAnimal);
        StandIn.Run(3f);
        var animals = game.GetComponentsInChildren<GAnimal>();
        var shoes = game.GetComponentsInChildren<GShoes>();
        Assert.Equal(4, animals.Length);
        // The animal's kind is the second '_'-separated part of its name. Shoes end in "_" plus a
        // kind.
        var hen = animals.First(a => a.name.Split('_')[1] == "hen");
        var bearShoes = shoes.First(s => s.name.EndsWith("_bear"));
        var home = bearShoes.transform.localPosition;
        // The bear's shoes are dropped 150 units above the hen: refused.
        GameHost.Drag(bearShoes.gameObject, null, Screen(hen.transform, 150));
        StandIn.Run(3f);
        Assert.Equal(1, Error);
        Assert.False(hen.isWearShoes);
        // The refused shoes must be back at their starting place.
        Assert.Equal(home, bearShoes.transform.localPosition);
        foreach (var a in animals)
        {
            // Each animal gets the shoes whose name ends with its own kind.
            GameHost.Drag(shoes.First(s => s.name.EndsWith("_" + a.name.Split('_')[1])).gameObject, null, Screen(a.transform, 150));
            StandIn.Run(1f);
        }
        StandIn.Run(4f);
        Assert.Equal(4, Correct);
        Assert.NotNull(game.GetComponentInChildren<GAScene>());
        Assert.Equal(1, Game.Stars());
    }

    [Fact]
    public void EasyLenthMensCountedLengthGoesOnAndWrongLengthShakes()
    {
        var game = Game.Launch(SceneEnum.EasyLenthMens);
        for (int q = 0; q < 3; q++)
        {
            // Waits until level one shows its three answer buttons.
            StandIn.RunUntil(() => game.transform.Find("guanka1").GetComponentsInChildren<Button>().Length == 3, 20);
            var btns = game.transform.Find("guanka1").GetComponentsInChildren<Button>();
            var thing = game.transform.Find("guanka1/mThing").GetComponent<Image>();
            // the item lies from the zero mark; its width is its length in ruler steps (~38.8 each)
            int len = Mathf.RoundToInt(thing.rectTransform.sizeDelta.x / 38.8f);
            if (q == 0)
            {
                // For example, a width of 194 gives 194 / 38.8 = 5, so any button not named "5" is
                // wrong.
                GameHost.Tap(btns.First(b => b.name != len.ToString()).gameObject);
                StandIn.Run(1f);
                Assert.Equal(1, Error);
            }
            GameHost.Tap(btns.First(b => b.name == len.ToString()).gameObject);
            StandIn.Run(3f);
        }
        StandIn.Run(1f);
        // One right answer per question, three questions.
        Assert.Equal(3, Correct);
        Assert.NotNull(game.GetComponentInChildren<EasyLenthMensGuanka2>());
        Assert.Equal(1, Game.Stars());
    }
}
