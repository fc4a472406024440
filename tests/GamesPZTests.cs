using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games P-Z: each opens through the launch path (the game's own entry behind the menu check).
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

    [Theory]
    [InlineData("PandaWaiter", "PandaWaiterCtrl")] [InlineData("PaveBridge", "PaveBridgeCtrl")] [InlineData("PickPeach", "PickFruitCtr")]
    [InlineData("PicnicTogether", "PicnicTogetherCtr")] [InlineData("PullingRadish", "PullingRadishCtr")] [InlineData("Quadrangle", "QuadrangleCtrl")]
    [InlineData("ReorganizePen", "ReorganizePenCtr")] [InlineData("SeaAdventrue", "SeaAdventrueCtl")] [InlineData("ShapeLogic1", "ShapeLogicCtl")]
    [InlineData("Shopping", "ShoppingCtr")] [InlineData("SnowPainter", "SnowPainterCtl")] [InlineData("SquarePuzzle", "SquarePuzzleCtrl")]
    [InlineData("TakeBoat", "TakeBoatCtrl")] [InlineData("ThingSortOut", "ThingSortOutCtl")] [InlineData("VegetableRatio", "VegetableRatioCtrl")]
    [InlineData("VegetableSplit", "VegetableSplitCtrl")] [InlineData("VendingMachine", "VendingMachineCtrl")] [InlineData("WatchLantern", "WatchLanternCtrl")]
    [InlineData("WeightLifting", "WeightLiftingCtr")] [InlineData("Within20Addition2", "Within20_Control")]
    public void Opens_AndBuildsItsFirstLevel(string scene, string controller)
    {
        var root = Open((SceneEnum)System.Enum.Parse(typeof(SceneEnum), scene));
        StandIn.Run(10f);
        Assert.NotNull(root.GetComponent(controller));
        Assert.True(root.GetComponentsInChildren<Transform>().Length > 3);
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
}
