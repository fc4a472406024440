using System.Linq;
using UnityEngine;
using Xunit;

// The legacy pack map: made from its prefab, it builds its stations from the game lists it holds and opens a
// game through its own OpenScene.
public class OnePackTests
{
    [Fact]
    public void BuildsItsStationsAndOpensAGame()
    {
        Game.EnterAsGuest();
        PlayerPrefs.SetInt("begin_class", 0);
        var map = Object.Instantiate(Resources.Load<GameObject>("ScenePrefab/OnePack"), GameObject.Find("Canvas/scene").transform);
        StandIn.Run(0.5f);
        var stations = map.GetComponentsInChildren<OnePackStation>();
        Assert.Equal(OnePackCtl.mClass0.Count, stations.Length);
        GameHost.Tap(stations.First(s => s.mScene == SceneEnum.CollectMedal).mBtn.gameObject);
        StandIn.Run(0.5f);
        GameHost.Tap(map.transform.Find("shot/next").gameObject);
        StandIn.Run(0.5f);
        Assert.Equal(SceneEnum.CollectMedal, ApkInfo.g_begin_scene);
        Assert.NotNull(Global.instance.mCurrentGame.GetComponent<CollectMedalCtl>());
        Assert.False(map.activeSelf);
    }
}
