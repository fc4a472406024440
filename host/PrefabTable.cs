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

    // Training's screens: training_prefab/<topic>-<type>-<name>, laid out with a text prompt and question items.
    static readonly string[] TrainingScreens =
    {
        "number-onlychoose-FruitParty", "number-onlychoose-Learn345", "number-onlychoose-LittleAnimalFriends", "number-onlychoose-NumberCompare",
        "number-onlychoose-StudyOneTwo", "number-onlychoose-Within20Addition", "quantity-manyselect-AnimalNumberLogic", "quantity-onlychoose-AnimalCanFly",
        "quantity-onlychoose-ColorCater", "quantity-onlychoose-DuangBall", "quantity-selectquestion-PickPeach", "quantity-selectquestion-WeightLifting",
        "set-onlychoose-CollectMedal", "set-selectquestion-AnimalClassification", "set-selectquestion-AnimalStatistics", "set-selectquestion-CountAndClassify",
        "set-selectquestion-FindSameThing", "set-yesno-EqualAndUnEqual", "shape-manyselect-KnowCircular", "shape-manyselect-Oval",
        "shape-onlychoose-FormRelationShip", "shape-onlychoose-KnowCube", "shape-onlychoose-KnowShape", "shape-onlychoose-TrapezoidFeature",
        "space-onlychoose-AnimalRotate", "space-onlychoose-LookVase", "space-selectquestion-KnowInOutSide", "space-selectquestion-LearnFirstLast",
        "space-selectquestion-LearnLeftMiddleRight", "space-selectquestion-LearnMiddle", "time-onlychoose-KnowCalendar", "time-onlychoose-LearnTime",
        "time-selectquestion-DayAndNight1", "time-selectquestion-DayAndNight2", "time-selectquestion-ShootFilm1", "time-selectquestion-ShootFilm2",
    };

    static string[] TrainingScreen(string name)
    {
        string kind = name.Split('-')[1];
        var e = new List<string> { "training_prefab/" + name };
        e.Add(kind == "yesno" ? "TrainingYesNoCtl" : kind == "onlychoose" ? "TrainingOnlyChooseCtl" : kind == "selectquestion" ? "TrainingSelectQuestionCtl" : "TrainingManySelectCtl");
        e.Add("+text/0:Text,AddAudioButton,TrainingInfo(mStr=a)");
        if (kind == "yesno") { e.Add("+question/0-yes:Image,TrainingInfo(mStr=a)"); return e.ToArray(); }
        for (int i = 0; i < 2; i++)
        {
            string q = "question/" + i;
            e.Add("+" + q + ":Image,TrainingInfo(mStr=" + (i == 0 ? "a" : "b") + ")");
            if (kind == "selectquestion") { e.Add("+" + q + "/0-yes:Image"); e.Add("+" + q + "/1-no:Image"); }
            if (kind == "manyselect") { e.Add("+-" + q + "/select"); e.Add("+" + q + "/img:Image"); }
        }
        return e.ToArray();
    }

    public static void Register()
    {
        var game = typeof(Global).Assembly;
        foreach (var e in Entries) Add(game, e);
        foreach (var e in Games) Add(game, new[] { "ScenePrefab/" + e[0] }.Concat(e, 1));
        // Scene data of the menus' and screens' prefabs (PrefabTable.Menus.cs, PrefabTable.Parent.cs).
        foreach (var e in MenuEntries()) Add(game, e);
        foreach (var e in ParentEntries()) Add(game, e);
        // Scene data of the games' prefabs (PrefabTable.Games*.cs).
        foreach (var e in GamesABCEntries()) Add(game, e);
        foreach (var e in GamesDJEntries()) Add(game, e);
        foreach (var e in GamesKOEntries()) Add(game, e);
        foreach (var e in GamesPZEntries()) Add(game, e);
        foreach (var n in TrainingScreens) Add(game, TrainingScreen(n));
        Add(game, new[] { "training_prefab/end-over", "TrainingOverCtl" });
        // A test question prefab/<x-y> (asset <x-y>) carries its Game<x>_<y>.
        foreach (var t in game.GetTypes())
        {
            var m = System.Text.RegularExpressions.Regex.Match(t.Name, @"^Game([345])_(\d+)$");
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

    static string[] Concat(this string[] a, string[] b, int from)
    {
        var l = new List<string>(a);
        for (int i = from; i < b.Length; i++) l.Add(b[i]);
        return l.ToArray();
    }

    static void Add(System.Reflection.Assembly game, string[] e)
    {
        var types = new List<Type>();
        var clicks = new List<string>();
        for (int i = 1; i < e.Length; i++)
        {
            if (e[i].Contains("=") || e[i].StartsWith("+")) { clicks.Add(e[i]); continue; }
            var t = game.GetType(e[i]);
            if (t != null) types.Add(t);
        }
        StandIn.RegisterPrefab(e[0], types.ToArray(), clicks.ToArray());
    }
}
