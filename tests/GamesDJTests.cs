using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Games D-J: each opens through the launch path, plays its first level on (right answer) and takes one wrong answer.
public class GamesDJTests
{
    static int Correct { get { return int.Parse(GlobalParam.QuesToString().Split('|')[0].Split('=')[1]); } }
    static int Error { get { return int.Parse(GlobalParam.QuesToString().Split('|')[1].Split('=')[1]); } }

    [Fact]
    public void GraphicChangeRuleChoiceGoesToNextRoundAndWrongShakes()
    {
        var game = Game.Launch(SceneEnum.GraphicChange);
        var g1 = game.GetComponentInChildren<GraphicChangeGuanka1>();
        StandIn.Run(3f);
        GlobalParam.ResetQuesCount();
        for (int round = 0; round < 2; round++)
        {
            var opts = g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>();
            var q = opts.Where(o => !o.mBtn.enabled).ToList();
            var ans = opts.Where(o => o.mBtn.enabled).ToList();
            var want = g1.GetMuteData(q[2].mData);
            var right = ans.First(o => o.mData.shape == want.shape && o.mData.leg_num == want.leg_num && o.mData.leg_type == want.leg_type && o.mData.dot_num == want.dot_num);
            if (round == 0)
            {
                GameHost.Tap(ans.First(o => o != right).mBtn.gameObject);
                StandIn.Run(4f);
                Assert.Equal(1, Error);
                continue;
            }
            GameHost.Tap(right.mBtn.gameObject);
            StandIn.Run(30f);
        }
        Assert.Equal(1, Correct);
        GameHost.Tap(g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>().Where(o => o.mBtn.enabled).First(o => { var w = g1.GetMuteData(g1.GetComponentsInChildren<GraphicChangeGuanka1_Option>().Where(x => !x.mBtn.enabled).ToList()[2].mData); return o.mData.shape == w.shape && o.mData.leg_num == w.leg_num && o.mData.leg_type == w.leg_type && o.mData.dot_num == w.dot_num; }).mBtn.gameObject);
        StandIn.Run(15f);
        Assert.NotNull(game.GetComponentInChildren<GraphicChangeGuanka2>());
        Assert.Equal(1, TopTitleCtl.instance.GetStarNum());
    }

    static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o); }
    static bool Over() { return GameOverCtl.GetInstance().gameObject.activeSelf; }

    [Fact]
    public void DuangBallRightColourFillsGapsToGameOverAndWrongColourDropsRow()
    {
        var game = Game.Launch(SceneEnum.DuangBall);
        var ctl = game.GetComponent<DuangBallCtl>();
        GlobalParam.ResetQuesCount();
        var btns = game.GetComponentsInChildren<DuangBallBtn>();
        for (int n = 0; n < 40 && !Over(); n++)
        {
            StandIn.RunUntil(() => Over() || btns.All(b => b.transform.Find("mImage") != null && b.transform.Find("mImage").gameObject.activeSelf), 30);
            if (Over()) break;
            var gap = F<System.Collections.Generic.List<DuangBallBall>>(ctl, "mBallsQue").Take(12).First(b => !b.IsShow());
            bool wrong = n == 0;
            GameHost.Tap(btns.First(b => (b.mdata_id == gap.mdata_id) != wrong).transform.Find("mImageBg").gameObject);
            StandIn.Run(wrong ? 6f : 3f);
            if (wrong) Assert.Equal(1, Error);
        }
        StandIn.RunUntil(Over, 30);
        Assert.True(Over());
        Assert.Equal(6, Correct);
        Assert.Equal(2, TopTitleCtl.instance.GetStarNum());
    }

    static Vector2 Screen(Transform t, float dy = 0) { return new Vector2(t.position.x + 711.5f, t.position.y + dy + 400f); }

    [Fact]
    public void GroomAnimalRightShoesLeadToHatsAndWrongShoeGoesBack()
    {
        var game = Game.Launch(SceneEnum.GroomAnimal);
        StandIn.Run(3f);
        GlobalParam.ResetQuesCount();
        var animals = game.GetComponentsInChildren<GAnimal>();
        var shoes = game.GetComponentsInChildren<GShoes>();
        Assert.Equal(4, animals.Length);
        var hen = animals.First(a => a.name.Split('_')[1] == "hen");
        var bearShoes = shoes.First(s => s.name.EndsWith("_bear"));
        var home = bearShoes.transform.localPosition;
        GameHost.Drag(bearShoes.gameObject, null, Screen(hen.transform, 150));
        StandIn.Run(3f);
        Assert.Equal(1, Error);
        Assert.False(hen.isWearShoes);
        Assert.Equal(home, bearShoes.transform.localPosition);
        foreach (var a in animals)
        {
            GameHost.Drag(shoes.First(s => s.name.EndsWith("_" + a.name.Split('_')[1])).gameObject, null, Screen(a.transform, 150));
            StandIn.Run(1f);
        }
        StandIn.Run(4f);
        Assert.Equal(4, Correct);
        Assert.NotNull(game.GetComponentInChildren<GAScene>());
        Assert.Equal(1, TopTitleCtl.instance.GetStarNum());
    }

    [Fact]
    public void EasyLenthMensCountedLengthGoesOnAndWrongLengthShakes()
    {
        var game = Game.Launch(SceneEnum.EasyLenthMens);
        GlobalParam.ResetQuesCount();
        for (int q = 0; q < 3; q++)
        {
            StandIn.RunUntil(() => game.transform.Find("guanka1").GetComponentsInChildren<Button>().Length == 3, 20);
            var btns = game.transform.Find("guanka1").GetComponentsInChildren<Button>();
            var thing = game.transform.Find("guanka1/mThing").GetComponent<Image>();
            // the item lies from the zero mark; its width is its length in ruler steps (~38.8 each)
            int len = Mathf.RoundToInt(thing.rectTransform.sizeDelta.x / 38.8f);
            if (q == 0)
            {
                GameHost.Tap(btns.First(b => b.name != len.ToString()).gameObject);
                StandIn.Run(1f);
                Assert.Equal(1, Error);
            }
            GameHost.Tap(btns.First(b => b.name == len.ToString()).gameObject);
            StandIn.Run(3f);
        }
        StandIn.Run(1f);
        Assert.Equal(3, Correct);
        Assert.NotNull(game.transform.Find("guanka2"));
        Assert.Equal(1, TopTitleCtl.instance.GetStarNum());
    }
}
