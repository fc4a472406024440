using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Training (TrainingCtl and its screens).
public class TrainingTests
{
    // Training's screens are laid out in their (otherwise blank) prefabs: text prompts and question items.
    static void LayTraining(string name)
    {
        GameObject p = ABData.GetAb("prefab/training_prefab").LoadAsset<GameObject>(name);
        typeof(GameObject).GetField("m_Placeholder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, false);
        if (p.transform.Find("text") != null) return;
        string kind = name.Split('-')[1];
        Transform text = new GameObject("text").transform, question = new GameObject("question").transform;
        text.SetParent(p.transform); question.SetParent(p.transform);
        GameObject t0 = new GameObject("0");
        t0.transform.SetParent(text);
        t0.AddComponent<Text>(); t0.AddComponent<AddAudioButton>(); t0.AddComponent<TrainingInfo>().mStr = "a";
        string[] items = kind == "yesno" ? new[] { "0-yes" } : new[] { "0", "1" };
        foreach (string n in items)
        {
            GameObject q = new GameObject(n, typeof(RectTransform), typeof(Image));
            q.transform.SetParent(question);
            q.AddComponent<TrainingInfo>().mStr = n == "0" ? "a" : "b";
            if (kind == "selectquestion") { new GameObject("0-yes", typeof(Image)).transform.SetParent(q.transform); new GameObject("1-no", typeof(Image)).transform.SetParent(q.transform); }
            if (kind == "manyselect") { var s = new GameObject("select"); s.transform.SetParent(q.transform); s.SetActive(false); new GameObject("img", typeof(Image)).transform.SetParent(q.transform); }
        }
    }

    [Fact]
    public void Training_FromAgeChoiceToOverScreen()
    {
        Game.Boot();
        StandIn.RunUntil(() => SceneManager.Get().Curent != null, 30);
        ApkInfo.g_begin_scene = SceneEnum.Training;   // the game's own entry behind the menu
        SceneManager.Get().OpenGame();
        GameObject root = Global.instance.mCurrentGame;
        string[] names = { "set-yesno-EqualAndUnEqual", "set-onlychoose-CollectMedal", "number-onlychoose-Learn345", "number-onlychoose-StudyOneTwo",
            "quantity-selectquestion-WeightLifting", "quantity-selectquestion-PickPeach", "shape-onlychoose-KnowShape", "shape-manyselect-KnowCircular",
            "space-selectquestion-LearnFirstLast", "space-selectquestion-KnowInOutSide", "time-selectquestion-DayAndNight2", "time-selectquestion-DayAndNight1" };
        foreach (string n in names)
        {
            string kind = n.Split('-')[1];
            StandIn.RegisterPrefab("training_prefab/" + n, kind == "yesno" ? typeof(TrainingYesNoCtl) : kind == "onlychoose" ? typeof(TrainingOnlyChooseCtl)
                : kind == "selectquestion" ? typeof(TrainingSelectQuestionCtl) : typeof(TrainingManySelectCtl));
            LayTraining(n);
        }
        StandIn.RegisterPrefab("training_prefab/end-over", typeof(TrainingOverCtl));
        StandIn.Run(1.5f);
        GameHost.Tap(root.transform.Find("mBgOld/mBtnOld0").gameObject);
        StandIn.Run(2f);
        for (int i = 0; i < names.Length; i++)
        {
            Transform s = root.transform.Find(names[i]);
            Assert.NotNull(s);
            string kind = names[i].Split('-')[1];
            if (kind == "yesno") { GameHost.Tap(s.Find("mYes").gameObject); }
            else if (kind == "onlychoose") GameHost.Tap(s.Find("question/" + (i == 1 ? "1" : "0")).gameObject);   // one wrong pick
            else if (kind == "selectquestion") GameHost.Tap(s.Find("question").GetChild(0).gameObject.activeSelf ? s.Find("question/0/0-yes").gameObject : s.Find("question/1/0-yes").gameObject);
            else
            {
                s.GetComponent<TrainingManySelectCtl>().OnSelect(s.Find("question/0/img").gameObject);   // prefab-wired toggle
                GameHost.Tap(s.Find("mYes").gameObject);
            }
            StandIn.Run(2f);
        }
        Transform over = root.transform.Find("end-over");
        Assert.NotNull(over);
        Assert.Equal(1, TrainingCtl.instance.mScore["set"]);
        Assert.Equal(2, TrainingCtl.instance.mScore["time"]);
        Assert.Equal("集合：1", over.Find("score_set").GetComponent<Text>().text);
        Assert.Equal(12, Game.Stars());
    }
}
