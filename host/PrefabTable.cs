/*
 * Builds one registry row for each prefab path and passes every row to StandIn.RegisterPrefab.
 * Each row pairs the path with the project script types the prefab carries and with its layout and
 * wiring lines. Rows come from the fixed tables here (popups, scenes, game controllers, training
 * screens), from the partial class's entry methods, and from a reflection pass over types named
 * Game3_ to Game5_. Every row has the same shape: the prefab path, then script names, then lines
 * that start with "+" or contain "=", which Add tells apart. Question and Rect build such rows and
 * lines for the question tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The one piece of scene data kept from the absent prefabs: which project scripts a prefab carries, and the
// button callbacks its editor wiring gave ("child/path=Method"). Scripts are named, so a file not yet in the
// build leaves its prefab blank.
public static partial class PrefabTable
{
    static readonly string[][] Entries =
    {
        // popups: online_prefab/<PopEnum>
        new[] { "online_prefab/Contract", "PopContractCtl", "yes=ClkYes", "no=ClkNo", "look=ClkLook", "look_protect=ClkLookProtect" },
        new[] { "online_prefab/YesNo", "PopYesNoCtl" },
        new[] { "online_prefab/PopTip", "PopTipCtl" },
        new[] { "online_prefab/UserAccount", "PopUserAccount" },
        new[] { "online_prefab/UserAccountProtect", "PopUserAccountProtect" },
        new[] { "online_prefab/UpdateApk", "PopUpdateApk" },
        new[] { "online_prefab/CourseSelect", "CourseSystemSelectCtl" },
        new[] { "online_prefab/GameShot", "PopGameShotCtl" },
        new[] { "online_prefab/About", "PopAboutCtl" },
        new[] { "online_prefab/CancelAccount", "PopCancelAccount" },
        new[] { "online_prefab/JoinActivity", "PopJoinActivityCtrl" },
        new[] { "online_prefab/ActivityConvert", "PopActvityCovert" },
        new[] { "online_prefab/LockChild", "LockChildCtl" },
        new[] { "online_prefab/PayGame", "PopPayGame" },
        new[] { "online_prefab/PayMent", "PopPayMent" },
        new[] { "online_prefab/ModifyInfo", "PopModifyInfo" },
        new[] { "online_prefab/TrainShot", "PopTestSystemShot" },
        // scenes
        new[] { "ScenePrefab/TwoPack", "TwoPackCtl" },
        new[] { "online_prefab/ThreePack", "ThreePackCtl" },
        new[] { "online_prefab/study_info", "StudyInfoCtl" },
        new[] { "online_prefab/feedback", "FeedBackCtl" },
        new[] { "online_prefab/shop", "ShopCtl" },
        new[] { "online_prefab/madelwall", "MadelwallCtrl" },
        new[] { "prefab/Gameover/GameOver", "GameOverCtl" },
        // the legacy pack map (nothing in the game opens it)
        new[] { "ScenePrefab/OnePack", "OnePackCtl", "@OnePackCtl.mScroll=Map/scorll", "@OnePackCtl.mBgs=Map/scorll/bg0|Map/scorll/bg1|Map/scorll/bg2|Map/scorll/bg3",
            "@OnePackCtl.mMatGray=gray", "@OnePackCtl.mBtnClass=UI/class0|UI/class1|UI/class2", "@OnePackCtl.mImgPos=Map/scorll/pos",
            "@OnePackCtl.mBtnAblity=UI/ablity0|UI/ablity1|UI/ablity2|UI/ablity3|UI/ablity4|UI/ablity5", "@OnePackCtl.mShot=shot/image",
            "@OnePackCtl.mButtonShot=shot/next", "@OnePackCtl.mRtranCoin=UI/coin/num", "@OnePackCtl.mImgCoin=UI/coin", "shot/next=OpenScene" },
    };

    // Each game's ScenePrefab/<SceneEnum> carries its controller.
    static readonly string[][] Games =
    {
        new[] { "AddNumbers", "AddNumbersCtl" },
        new[] { "AmazingAquarium", "AmazingAquariumCtrl" },
        new[] { "AnimalDance", "AnimalDanceCtrl" },
        new[] { "AnimalEatApple", "AnimalEatAppleCtl" },
        new[] { "AnimalLogic", "AnimalLogicCtl" },
        new[] { "BuildUpWood", "BuildUpWoodCtl" },
        new[] { "CanyonAdventure", "CanyonAdventureCtrl" },
        new[] { "CatchEggs", "CatchEggsCtl" },
        new[] { "CatchTheSheep", "CatchTheSheepCtrl" },
        new[] { "CollectMedal", "CollectMedalCtl" },
        new[] { "ColorCater", "ColorCaterCtl" },
        new[] { "AddAndSub", "AddAndSubStr" },
        new[] { "Adventure", "AdventureCtr" },
        new[] { "AnimalCompare", "AnimalCompareCtr" },
        new[] { "AnimalSeesaw", "AnimalSeesawCtr" },
        new[] { "AntHome", "AntHomeCtr" },
        new[] { "ClassifyFruit", "ClassifyFruitCtr" },
        new[] { "CountAndClassify", "CountAndClassifyCtr" },
        new[] { "CuboidIsMe", "CuboidIsMeCtr" },
        new[] { "CylinderAndSphere", "CylinderAndSphereCtrl" },
        new[] { "AnimalParty2", "AnimalPartyCtl_2" },
        new[] { "DayAndNight", "DayAndNightCtl" },
        new[] { "DividingACake", "DividingACakeCtrl" },
        new[] { "DuangBall", "DuangBallCtl" },
        new[] { "EqualAndUnEqual", "EqualAndUnequalCtrl" },
        new[] { "ExchangeFood", "ExchangeFoodCtrl" },
        new[] { "FindTheHouseNumber", "FindTheHouseNumberCtl" },
        new[] { "FormRelationship", "FormRelationshipCtrl" },
        new[] { "FruitParty", "FruitPartyCtl" },
        new[] { "HappyFarm", "HappyFarmCtl" },
        new[] { "HappyFish", "HappyFishCtrl" },
        new[] { "JuiceAndCup", "JuiceAndCupCtl" },
        new[] { "GageHome", "GageHomeCtl" },
        new[] { "GraphicChange", "GraphicChangeCtl" },
        new[] { "GroomAnimal", "GroomAnimalCtrl" },
        new[] { "FavoriteFood", "FavoriteFoodCtl" },
        new[] { "FindSameAndUnSame", "FindSameAndUnSameCtl" },
        new[] { "EasyLenthMens", "EasyLenthMensCtl" },
        new[] { "HappySuperMarket", "HappySuperMarketCtr" },
        new[] { "KnowInOutSide", "KnowInOutSideCtl" },
        new[] { "KnowShape", "KnowShapeCtl" },
        new[] { "KnowTheSize", "KnowTheSizeCtrl" },
        new[] { "LearnMiddle", "LearnMiddleCtrl" },
        new[] { "LearnUpDown", "LearnUpDownCtl" },
        new[] { "LineUpBall", "LineUpBallCtrl" },
        new[] { "LineUpCar", "LineUpCarCtl" },
        new[] { "LittleAnimalFriends", "LittleAnimalFriendsCtrl" },
        new[] { "NeighborNumber", "NeighborNumberCtrl" },
        new[] { "OccupyingSquares", "OccupyingSquaresCtl" },
        new[] { "Oval", "OvalCtrl" },
        new[] { "Learn345", "Learn345Ctr" },
        new[] { "LearnFirstLast", "LearnFirstLastCtr" },
        new[] { "LearnLeftMiddleRight", "LearnLeftMiddleRightCtr" },
        new[] { "LearnTallOrShort", "LearnTallOrShortCtr" },
        new[] { "LikeTrain", "LikeTrainCtr" },
        new[] { "MadeNine", "MadeNineCtr" },
        new[] { "MadeTwo", "MadeTwoCtr" },
        new[] { "MagicDoor", "MagicDoorCtr" },
        new[] { "MagicStickers", "MagicStickersCtl" },
        new[] { "MonkeyEyeOffChooseShape", "MonkeyEyeOffChooseShapeCtr" },
        new[] { "MonkeyLearnTime", "MonkeyLearnTime_ControlGuanka" },
        new[] { "MonsterBattle", "MonsterBattleCtr" },
        new[] { "MonsterTravel", "MonsterTravelCtr" },
        new[] { "NumberBalance", "NumberBalanceCtr" },
        new[] { "NumberCompare", "NumberCompareCtr" },
        new[] { "NumberOfGoods", "NumberOfGoodsCtr" },
        new[] { "KnowCalendar", "KnowCalendarCtrl_2_ControlGuanka" },
        new[] { "KnowTheSquare", "KnowTheSquareCtl" },
        new[] { "KnowTheTriangle", "KnowTheTriangleCtl" },
        new[] { "KnowSemicircle", "KnowSemicircleCtrl" },
        new[] { "LovelyPig", "LovelyPigCtl" },
        new[] { "PandaWaiter", "PandaWaiterCtrl" },
        new[] { "PaveBridge", "PaveBridgeCtrl" },
        new[] { "PickPeach", "PickFruitCtr" },
        new[] { "PicnicTogether", "PicnicTogetherCtr", "+." },
        new[] { "PullingRadish", "PullingRadishCtr" },
        new[] { "PushWheel", "PushWheelCtrl" },
        new[] { "Quadrangle", "QuadrangleCtrl" },
        new[] { "RectangularFeature", "RectangularFeatureCtrl" },
        new[] { "ReorganizePen", "ReorganizePenCtr" },
        new[] { "RotatingShape", "RotatingShapeCtl" },
        new[] { "SeaAdventrue", "SeaAdventrueCtl" },
        new[] { "ShapeLogic1", "ShapeLogicCtl" },
        new[] { "ShapeLogic2", "ShapeLogicCtl" },
        new[] { "ShapeLogic3", "ShapeLogicCtl" },
        new[] { "ShapeLogic4", "ShapeLogicCtl" },
        new[] { "Shopping", "ShoppingCtr" },
        new[] { "SnowPainter", "SnowPainterCtl" },
        new[] { "SortCandies", "SortCandiesCtl" },
        new[] { "SquarePuzzle", "SquarePuzzleCtrl" },
        new[] { "StudyOneTwo", "StudyOneTwoCtl" },
        new[] { "TakeBoat", "TakeBoatCtrl" },
        new[] { "ThingSortOut", "ThingSortOutCtl" },
        new[] { "TrapezoidFeature", "TrapezoidFeatureCtrl" },
        new[] { "TrianglesPuzzle", "TrianglesPuzzleCtrl" },
        new[] { "VegetableRatio", "VegetableRatioCtrl" },
        new[] { "VegetableSplit", "VegetableSplitCtrl" },
        new[] { "VendingMachine", "VendingMachineCtrl" },
        new[] { "WatchLantern", "WatchLanternCtrl" },
        new[] { "WoodShadow", "WoodShadowCtl" },
        new[] { "WeightLifting", "WeightLiftingCtr" },
        new[] { "Within20Addition2", "Within20_Control" },
        new[] { "Within20Addition1", "Within20AdditionCtr" },
        new[] { "TortoiseBlance", "TortoiseBlanceCtr" },
        new[] { "Training", "TrainingCtl" },
    };

    // Training's screens: training_prefab/<topic>-<type>-<name>|prompt|word asked|other word. The prompt is text/0's
    // Text; onlychoose and manyselect compare the items' TrainingInfo.mStr with the prompt's (the item's picture is
    // its word), yesno and selectquestion read the answer from the item's name ("-yes").
    static readonly string[] TrainingScreens =
    {
        "number-onlychoose-FruitParty|哪一盘有5个水果？|5|4", "number-onlychoose-Learn345|哪一组是3个？|3|4",
        "number-onlychoose-LittleAnimalFriends|哪里有6只小动物？|6|7", "number-onlychoose-NumberCompare|哪个数大？|9|6",
        "number-onlychoose-StudyOneTwo|哪一组是2个？|2|1", "number-onlychoose-Within20Addition|8加5等于几？|13|12",
        "quantity-manyselect-AnimalNumberLogic|选出所有比5大的数|大于5|小于5", "quantity-onlychoose-AnimalCanFly|哪只小动物最重？|重|轻",
        "quantity-onlychoose-ColorCater|哪条毛毛虫最长？|长|短", "quantity-onlychoose-DuangBall|哪个球最大？|大|小",
        "quantity-selectquestion-PickPeach|哪棵树上的桃子多？", "quantity-selectquestion-WeightLifting|哪边更重？",
        "set-onlychoose-CollectMedal|哪一个是奖牌？|奖牌|星星", "set-selectquestion-AnimalClassification|这只小动物该回哪个家？",
        "set-selectquestion-AnimalStatistics|哪种小动物最多？", "set-selectquestion-CountAndClassify|哪一组分得对？",
        "set-selectquestion-FindSameThing|哪个和它一样？", "set-yesno-EqualAndUnEqual|两边一样多吗？",
        "shape-manyselect-KnowCircular|选出所有的圆形|圆形|正方形", "shape-manyselect-Oval|选出所有的椭圆形|椭圆形|圆形",
        "shape-onlychoose-FormRelationShip|哪个图形能拼成长方形？|能|不能", "shape-onlychoose-KnowCube|哪个是正方体？|正方体|长方体",
        "shape-onlychoose-KnowShape|哪个是三角形？|三角形|圆形", "shape-onlychoose-TrapezoidFeature|哪个是梯形？|梯形|长方形",
        "space-onlychoose-AnimalRotate|转过来是哪一个？|转过来|翻过来", "space-onlychoose-LookVase|从上面看是哪一个？|上面|侧面",
        "space-selectquestion-KnowInOutSide|哪个在里面？", "space-selectquestion-LearnFirstLast|谁排在第一个？",
        "space-selectquestion-LearnLeftMiddleRight|谁在左边？", "space-selectquestion-LearnMiddle|谁在中间？",
        "time-onlychoose-KnowCalendar|一个星期有几天？|7|5", "time-onlychoose-LearnTime|哪个钟表是3点？|3点|6点",
        "time-selectquestion-DayAndNight1|哪幅图是白天？", "time-selectquestion-DayAndNight2|哪幅图是晚上？",
        "time-selectquestion-ShootFilm1|哪件事先发生？", "time-selectquestion-ShootFilm2|哪件事后发生？",
    };

    /// <summary>
    /// Turns one TrainingScreens row into a registry row: the path, a controller picked from the
    /// kind field, the prompt line, then the items for that kind. For example,
    /// "number-onlychoose-FruitParty|…|5|4" gives training_prefab/number-onlychoose-FruitParty,
    /// TrainingOnlyChooseCtl and two items worded 5 and 4.
    /// </summary>
    static string[] TrainingScreen(string row)
    {
        // The fields are the name, the prompt and, for onlychoose and manyselect rows only, the
        // asked word and the other word.
        string[] r = row.Split('|');
        // The kind is the middle dash field of the name; a name with no dash throws
        // IndexOutOfRangeException here.
        string kind = r[0].Split('-')[1];
        var e = new List<string> { "training_prefab/" + r[0] };
        // Any kind other than yesno, onlychoose or selectquestion falls through to
        // TrainingManySelectCtl.
        e.Add(kind == "yesno" ? "TrainingYesNoCtl" : kind == "onlychoose" ? "TrainingOnlyChooseCtl" : kind == "selectquestion" ? "TrainingSelectQuestionCtl" : "TrainingManySelectCtl");
        // Yesno and selectquestion rows have only two fields, so their prompt carries no
        // TrainingInfo; the other kinds store the asked word in the prompt's mStr.
        e.Add("+text/0:Text(text=" + r[1] + "),AddAudioButton" + (r.Length > 2 ? ",TrainingInfo(mStr=" + r[2] + ")" : ""));
        if (kind == "yesno")
        {
            // each question's TrainingNumCopy shows equal counts left and right when its name says "yes"
            foreach (var q in new[] { "question/0-yes", "question/1-no" }) { e.Add("+" + q + ":TrainingNumCopy"); e.Add("+" + q + "/left"); e.Add("+" + q + "/right"); }
            // Yesno screens stop here with two questions, the first named yes and the second no,
            // so each TrainingNumCopy reads its answer from its own name.
            return e.ToArray();
        }
        if (kind == "selectquestion")
        {
            // Each of the two questions gets a yes and a no picture named for its answer; the
            // row's word fields are not used.
            for (int i = 0; i < 2; i++) { e.Add("+question/" + i + "/0-yes:Image"); e.Add("+question/" + i + "/1-no:Image"); }
            return e.ToArray();
        }
        // There are n items, and all but the last show the asked word r[2] while the last shows
        // the other word r[3]. Manyselect therefore has two right items and one wrong one, and
        // onlychoose has one of each.
        int n = kind == "manyselect" ? 3 : 2;
        for (int i = 0; i < n; i++)
        {
            string q = "question/" + i, word = i < n - 1 ? r[2] : r[3];
            // x = i*600 - (n-1)*300 centres the row: n=2 gives -300 and 300, and n=3 gives -600, 0
            // and 600.
            string pos = "RectTransform(localPosition=" + (i * 600 - (n - 1) * 300) + " 0 0)", picture = "Image(sprite=" + word + ")";
            // Onlychoose items carry their picture themselves; manyselect items leave it to the
            // img child added next, which is the part that gets the OnSelect click.
            e.Add("+" + q + ":" + (kind == "manyselect" ? "" : picture + ",") + "TrainingInfo(mStr=" + word + ")," + pos);
            // the item's picture toggles its select mark (the prefab's click)
            if (kind == "manyselect") { e.Add("+-" + q + "/select"); e.Add("+" + q + "/img:" + picture); e.Add(q + "/img=OnSelect(.)"); }
        }
        // "+." addresses the prefab root. Because the line contains "=", Add files it with the
        // layout lines; the controller type itself came from the name added at the top.
        if (kind == "manyselect") e.Add("+.:TrainingManySelectCtl(mdata_btn_pos=0 -350 0)");
        return e.ToArray();
    }

    /// <summary>
    /// Reads every table in a fixed order, looking up all types in the assembly that holds Global,
    /// so scripts in other assemblies are not found.
    /// </summary>
    public static void Register()
    {
        var game = typeof(Global).Assembly;
        foreach (var e in Entries) Add(game, e);
        // Games rows give a bare name. For example, {"AddNumbers","AddNumbersCtl"} becomes
        // {"ScenePrefab/AddNumbers","AddNumbersCtl"}, because Concat skips the name at index 0 and
        // appends the rest after the built path.
        foreach (var e in Games) Add(game, new[] { "ScenePrefab/" + e[0] }.Concat(e, 1));
        // Scene data of the menus' and screens' prefabs (PrefabTable.Menus.cs, PrefabTable.Parent.cs).
        foreach (var e in MenuEntries()) Add(game, e);
        foreach (var e in ParentEntries()) Add(game, e);
        // Scene data of the games' prefabs (PrefabTable.Games*.cs).
        foreach (var e in GamesABCEntries()) Add(game, e);
        foreach (var e in GamesDJEntries()) Add(game, e);
        foreach (var e in GamesKOEntries()) Add(game, e);
        foreach (var e in GamesPZEntries()) Add(game, e);
        // One row per TrainingScreens string, each built by TrainingScreen.
        foreach (var n in TrainingScreens) Add(game, TrainingScreen(n));
        // The training end screen has no row in TrainingScreens, so it is added on its own with
        // just its controller.
        Add(game, new[] { "training_prefab/end-over", "TrainingOverCtl" });
        // A test question prefab/<x-y> (asset <x-y>) carries its Game<x>_<y>.
        foreach (var t in game.GetTypes())
        {
            // Only names of the form Game, then 3, 4 or 5, underscore and digits, match. Game5_11
            // gives id 5-11, while Game6_1 or Game5_11b is skipped.
            var m = System.Text.RegularExpressions.Regex.Match(t.Name, @"^Game([345])_(\d+)$");
            // These bare rows reach Add before the Questions tables below, which pass many of the
            // same paths again through Question, this time with their layout lines.
            if (m.Success) { string id = m.Groups[1].Value + "-" + m.Groups[2].Value; Add(game, new[] { id + "/" + id, t.Name }); }
        }
        // Scene data of the test questions' prefabs (PrefabTable.Questions*.cs), per age.
        foreach (var e in Questions3Entries()) Add(game, e);
        foreach (var e in Questions3ComprehensiveEntries()) Add(game, e);
        foreach (var e in Questions4Entries()) Add(game, e);
        foreach (var e in Questions4ComprehensiveEntries()) Add(game, e);
        foreach (var e in Questions5Entries()) Add(game, e);
        foreach (var e in Questions5Level4AndComprehensiveEntries()) Add(game, e);
    }

    // A test question prefab <id>/<id> carrying its Game<x>_<y>, with its layout lines (strings, or lists of them).
    static string[] Question(string id, params object[] parts)
    {
        // Slot 1 is the question's script name. For example, "5-403" becomes the path
        // "5-403/5-403" and the type "Game5_403", since only '-' is swapped for '_'.
        var e = new List<string> { id + "/" + id, "Game" + id.Replace('-', '_') };
        foreach (var p in parts)
            if (p is string s) e.Add(s); else e.AddRange((IEnumerable<string>)p);
        return e.ToArray();
    }

    // A RectTransform at (x, y) of w x h; without a size, only at (x, y).
    static string Rect(int x, int y, int w, int h) { return "RectTransform(localPosition=" + x + " " + y + " 0;sizeDelta=" + w + " " + h + ")"; }
    /// <summary>
    /// Rect(0, 620, 2000, 150) yields "RectTransform(localPosition=0 620 0;sizeDelta=2000 150)";
    /// this two-argument overload writes no sizeDelta at all.
    /// </summary>
    static string Rect(int x, int y) { return "RectTransform(localPosition=" + x + " " + y + " 0)"; }

    /// <summary>
    /// An extension on string[] that returns a new array: a copy of a, then b from index from
    /// onward. Neither input is changed, and a from at or past b.Length adds nothing.
    /// </summary>
    static string[] Concat(this string[] a, string[] b, int from)
    {
        var l = new List<string>(a);
        for (int i = from; i < b.Length; i++) l.Add(b[i]);
        return l.ToArray();
    }

    /// <summary>
    /// Splits a row after its path: script names go to types in their listed order, and every other
    /// line goes to clicks, also in order.
    /// </summary>
    static void Add(System.Reflection.Assembly game, string[] e)
    {
        var types = new List<Type>();
        var clicks = new List<string>();
        for (int i = 1; i < e.Length; i++)
        {
            // The test looks only at the raw string, so "@" field lines, "child=Method" clicks,
            // "+" layout lines and "+." all count as clicks, and a script name can never contain
            // "=".
            if (e[i].Contains("=") || e[i].StartsWith("+")) { clicks.Add(e[i]); continue; }
            // Assembly.GetType(string) returns null for a name it does not find, and needs the
            // namespace-qualified name of the type.
            var t = game.GetType(e[i]);
            if (t != null) types.Add(t);
        }
        // Called once per row, so the same path can arrive here more than once, as the Game<x>_<y>
        // rows and their Question rows do.
        StandIn.RegisterPrefab(e[0], types.ToArray(), clicks.ToArray());
    }
}
