using System;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The test system (ChildSceneCtl + the Game3/4/5_* questions) and Training.
public class TestSystemTests
{
    // Question prefabs "prefab/<id>" (bundle "<id>", asset "<id>") carry their Game<id> class, as in the host table.
    static void RegisterQuestions()
    {
        foreach (Type t in typeof(ChildSceneCtl).Assembly.GetTypes())
        {
            var m = System.Text.RegularExpressions.Regex.Match(t.Name, @"^Game([345])_(\d+)$");
            if (m.Success) StandIn.RegisterPrefab(m.Groups[1].Value + "-" + m.Groups[2].Value + "/" + m.Groups[1].Value + "-" + m.Groups[2].Value, t);
        }
    }

    static void EnterAsChild()
    {
        Game.Boot();
        RegisterQuestions();
        StandIn.RunUntil(() => SceneManager.Get().Curent != null, 30);
    }

    [Fact]
    public void TakeATest_FromCoverToPostedResultAndBack()
    {
        EnterAsChild();
        (PopUIManager.Open(PopEnum.TrainShot) as PopTestSystemShot).Flush(TestSystemEnum.TestSystem0_4);
        StandIn.RunUntil(() => Game.Find("Canvas/top/TrainShot/mNext") != null, 30);
        StudentInfo.Get().userid = 7001;   // a logged-in child; the test begins behind the tile's buy check
        GameHost.Tap(Game.Find("Canvas/top/TrainShot/mNext"));
        string[] ids = { "3-400", "3-401", "3-402", "3-403", "3-404" };
        foreach (string id in ids)
        {
            StandIn.RunUntil(() => Game.Find("Canvas/scene/ChildSceneCtl/" + id) != null, 5);
            GameObject q = Game.Find("Canvas/scene/ChildSceneCtl/" + id);
            FillPublicImages(q);
            for (int i = 0; i < 6 && q != null; i++)   // multi-stage questions show OK again for each stage
            {
                StandIn.Run(1.5f);
                GameHost.Tap(q.transform.Find("OKBtn/btn").gameObject);
                StandIn.Run(2.5f);
            }
            Assert.True(q == null, id + " did not finish");
        }
        Text rank = Game.Find("Canvas/scene/ChildSceneCtl/result/rank").GetComponent<Text>();
        StandIn.RunUntil(() => rank.text.StartsWith("排名"), 20);
        Assert.Equal("排名第1名", rank.text);

        var toc = JsonMapper.ToObject(new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 }
            .DownloadString(ServerManager.urlHead + "/api/MathEvaluate/GetEvaluateByUserId?userId=7001"));
        var up = JsonMapper.ToObject((string)toc["JsonValue"]);
        Assert.Equal(5, up["Records"].Count);
        Assert.Equal("3-400", (string)up["Records"][0]["question_id"]);
        Assert.Equal(4, (int)up["Report"]["m_level"]);

        GameHost.Tap(Game.Find("Canvas/scene/ChildSceneCtl/result/return"));
        StandIn.Run(0.5f);
        Assert.Equal(SceneBaseEnum.Twopack, SceneManager.Get().Curent.Scene);
        Assert.Null(ChildSceneCtl.Get());
    }

    // The editor-set Image fields of a question (selection frames) are laid out as blank images.
    static void FillPublicImages(GameObject q)
    {
        foreach (MonoBehaviour m in q.GetComponents<MonoBehaviour>())
            foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(Image) && (Image)f.GetValue(m) == null)
                {
                    Image img = UguiMaker.newImage(f.Name, q.transform, "public_mathf_test_system", "select", false);
                    img.gameObject.SetActive(false);
                    f.SetValue(m, img);
                }
    }

    // A question on its placeholder prefab, under a bare ChildSceneCtl; lay() adds what the absent prefab would hold.
    static GameObject Question(string id, Action<Transform> lay = null)
    {
        if (ChildSceneCtl.Get() == null) UguiMaker.newGameObject<ChildSceneCtl>("ChildSceneCtl", Game.Find("Canvas/scene").transform);
        GameObject q = ResManager.GetPrefab(id, id);
        UguiMaker.InitGameObj(q, Game.Find("Canvas/scene").transform, id, Vector3.zero, Vector3.one);
        if (lay != null) lay(q.transform);
        StandIn.Run(1.5f);
        return q;
    }
    static GameStatistics Stats(GameObject q)
    {
        foreach (MonoBehaviour m in q.GetComponents<MonoBehaviour>())
        {
            FieldInfo f = m.GetType().GetField("mGameStatistics", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) return (GameStatistics)f.GetValue(m);
        }
        return null;
    }
    static void Ok(GameObject q) { GameHost.Tap(q.transform.Find("OKBtn/btn").gameObject); StandIn.Run(0.2f); }
    static RectTransform Box(Transform parent, string name, Vector3 pos, float size)
    {
        RectTransform r = UguiMaker.newGameObject(name, parent).GetComponent<RectTransform>();
        r.sizeDelta = new Vector2(size, size);
        r.localPosition = pos;
        return r;
    }

    [Fact]
    public void ChooseOne_HatMatchingTheFigure()
    {
        EnterAsChild();
        for (int k = 0; k < 2; k++)
        {
            GameObject q = Question("3-2");
            int right = 0;   // the figure drawn: "ren0".."ren2"
            foreach (Transform c in q.transform) if (c.name.Length == 4 && c.name.StartsWith("ren")) right = c.name[3] - '0';
            GameHost.Tap(q.transform.Find("layout_hat/hat" + (k == 0 ? right : (right + 1) % 3)).gameObject);
            Ok(q);
            Assert.Equal(k == 0 ? 1 : 0, Stats(q).correct_count);
            Assert.Equal(1, Stats(q).correct_count + Stats(q).error_count);
        }
    }

    [Fact]
    public void MultiSelect_AllRightItemsAndNoWrongOne()
    {
        EnterAsChild();
        Action<Transform> lay = t => { for (int i = 0; i <= 6; i++) Box(t, "a" + i, new Vector3(i * 120, 0, 0), 100).gameObject.AddComponent<ItemTempParam>(); };
        GameObject q = Question("3-105", lay);
        foreach (string a in new[] { "a2", "a4", "a5", "a6" }) GameHost.Tap(q.transform.Find(a).gameObject);
        Ok(q);
        Assert.Equal(4, Stats(q).correct_count);
        Assert.Equal(0, Stats(q).error_count);

        q = Question("3-105", lay);
        foreach (string a in new[] { "a0", "a2", "a4", "a5", "a6" }) GameHost.Tap(q.transform.Find(a).gameObject);
        GameHost.Tap(q.transform.Find("a6").gameObject);   // a second tap takes the mark off again
        Ok(q);
        Assert.Equal(3, Stats(q).correct_count);
        Assert.Equal(2, Stats(q).error_count);
    }

    [Fact]
    public void YesNo_RedIsRightInBothRounds()
    {
        EnterAsChild();
        GameObject q = Question("3-200");
        GameHost.Tap(q.transform.Find("title0/btnRed").gameObject);
        GameHost.Tap(q.transform.Find("title0/btnGreen").gameObject);   // locked after the first answer
        StandIn.Run(3f);
        GameHost.Tap(q.transform.Find("title1/btnGreen").gameObject);
        StandIn.Run(0.2f);
        Assert.Equal(1, Stats(q).correct_count);
        Assert.Equal(1, Stats(q).error_count);
    }

    [Fact]
    public void DragToStation_EachPieceInItsSlot()
    {
        EnterAsChild();
        Action<Transform> lay = t =>
        {
            for (int i = 0; i < 3; i++)
            {
                Box(t, "a" + i, new Vector3(-500, 300 - i * 300, 0), 100).gameObject.AddComponent<DragItem>();
                RectTransform b = Box(t, "b" + i, new Vector3(500, 300 - i * 300, 0), 200);
                b.gameObject.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
                b.gameObject.AddComponent<DragItemStation>();
            }
        };
        GameObject q = Question("3-304", lay);
        Transform a0 = q.transform.Find("a0");
        GameHost.Drag(q.transform.Find("a0").gameObject, q.transform.Find("b0").gameObject, Vector2.zero);
        GameHost.Drag(q.transform.Find("a1").gameObject, q.transform.Find("b2").gameObject, Vector2.zero);
        GameHost.Drag(q.transform.Find("a2").gameObject, null, new Vector2(700, 400));   // dropped on nothing: goes back
        StandIn.Run(1f);
        Assert.Equal("b0", a0.parent.name);
        Assert.Equal(new Vector3(-500, -300, 0), q.transform.Find("a2").localPosition);
        Ok(q);
        Assert.Equal(1, Stats(q).correct_count);
        Assert.Equal(2, Stats(q).error_count);
    }

    [Fact]
    public void Reorder_RowSortedByDragging()
    {
        EnterAsChild();
        // Game3_402 takes its row in Awake, so the row "sort/2,0,1" is laid out in the prefab itself.
        Transform sort = UguiMaker.newGameObject("sort", ABData.GetAb("prefab/3-402").LoadAsset<GameObject>("3-402").transform).transform;
        string[] row = { "2", "0", "1" };
        for (int i = 0; i < 3; i++)
        {
            Image img = UguiMaker.newImage(row[i], sort, "public", "white", false);
            img.rectTransform.sizeDelta = new Vector2(200, 200);
            img.transform.localPosition = new Vector3(-600 + i * 600, 0, 0);
        }
        GameObject q = Question("3-402");
        GameHost.Drag(q.transform.Find("sort/2").gameObject, null, new Vector2(1361, 400));
        StandIn.Run(1f);
        Ok(q);
        StandIn.Run(1f);
        Assert.Equal(1, Stats(q).correct_count);

        q = Question("3-402");
        Ok(q);
        StandIn.Run(1f);
        Assert.Equal(1, Stats(q).error_count);
    }

    [Fact]
    public void Keypad_NumberTypedIsJudged()
    {
        EnterAsChild();
        GameObject q = Question("4-302");
        GameHost.Tap(q.transform.Find("InputPlane/tranBtns/9").gameObject);
        Assert.Equal("9", q.transform.Find("Text").GetComponent<Text>().text);
        Ok(q);
        Assert.Equal(1, Stats(q).correct_count);

        q = Question("4-302");
        GameHost.Tap(q.transform.Find("InputPlane/tranBtns/8").gameObject);
        Ok(q);
        Assert.Equal(1, Stats(q).error_count);
    }

    [Fact]
    public void Marker_RightOnlyOverButtonTwo()
    {
        EnterAsChild();
        for (int k = 0; k < 2; k++)
        {
            Image select = null;
            GameObject q = Question("3-203", t =>
            {
                for (int i = 0; i < 3; i++)
                {
                    Image img = UguiMaker.newImage(i.ToString(), t.Find("bg"), "public", "white", false);
                    img.rectTransform.sizeDelta = new Vector2(200, 200);
                    img.transform.localPosition = new Vector3(-400 + i * 400, 0, 0);
                    img.gameObject.AddComponent<Button>();
                }
                select = UguiMaker.newImage("select", t, "public", "white", false);
                select.raycastTarget = false;
                select.gameObject.SetActive(false);
                foreach (MonoBehaviour m in t.GetComponents<MonoBehaviour>())
                    if (m.GetType().Name == "Game3_203") m.GetType().GetField("mSelect").SetValue(m, select);
            });
            GameHost.Tap(q.transform.Find("bg/" + (k == 0 ? "2" : "0")).gameObject);
            Ok(q);
            Assert.Equal(k == 0 ? 1 : 0, Stats(q).correct_count);
        }
    }
}
