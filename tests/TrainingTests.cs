/*
 * Drives the Training game end to end. It boots, waits for a current scene, opens Training, taps
 * the first age button and then answers twelve screens by reading what each one shows. At the end
 * it checks the per-category scores, the over screen's number text and the star count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Training (TrainingCtl and its screens), as the host's prefab table lays them out.
public class TrainingTests
{
    // The age-0 list, answered by taps at what each screen shows; one wrong pick (Learn345).
    [Fact]
    public void Training_FromAgeChoiceToOverScreen()
    {
        Game.Boot();
        // The wait is bounded by 30, so a scene that never loads fails the test instead of hanging
        // it.
        StandIn.RunUntil(() => SceneManager.Get().Curent != null, 30);
        ApkInfo.g_begin_scene = SceneEnum.Training;   // the game's own entry behind the menu
        SceneManager.Get().OpenGame();
        Transform root = Global.instance.mCurrentGame.transform;
        StandIn.Run(1.5f);
        GameHost.Tap(root.Find("mBgOld/mBtnOld0").gameObject);
        StandIn.Run(2f);
        for (int i = 0; i < 12; i++)
        {
            // The newest screen is the root's last child, and its name has the form
            // "category-kind-id": for example, "number-onlychoose-Learn345" splits to the kind
            // "onlychoose".
            Transform s = root.GetChild(root.childCount - 1), q = s.Find("question");
            string kind = s.name.Split('-')[1];
            Assert.NotEqual("", s.Find("text/0").GetComponent<Text>().text);
            Transform shown = q.GetChild(0).gameObject.activeSelf ? q.GetChild(0) : q.GetChild(1);
            string asked = kind == "onlychoose" || kind == "manyselect" ? s.Find("text/0").GetComponent<TrainingInfo>().mStr : null;
            // For yesno, mYes is tapped when left and right hold equal child counts, such as 3 and
            // 3, and mNo otherwise.
            GameObject pick = kind == "yesno" ? s.Find(shown.Find("left").childCount == shown.Find("right").childCount ? "mYes" : "mNo").gameObject
                : kind == "selectquestion" ? shown.Find("0-yes").gameObject : kind == "manyselect" ? s.Find("mYes").gameObject : null;
            foreach (Transform item in q)
            {
                bool right = item.GetComponent<TrainingInfo>() != null && item.GetComponent<TrainingInfo>().mStr == asked;
                if (kind == "manyselect" && right) GameHost.Tap(item.Find("img").gameObject);   // its select mark, as the prefab wires it
                // On Learn345 the test flips, so the loop keeps the last non-matching item.
                if (kind == "onlychoose" && right != (s.name == "number-onlychoose-Learn345")) pick = item.gameObject;
            }
            GameHost.Tap(pick);
            StandIn.Run(2f);
        }
        Transform over = root.Find("end-over");
        // Learn345 belongs to number, so that category alone scores 1.
        Assert.Equal(new[] { 2, 1, 2, 2, 2, 2 }, new[] { "set", "number", "quantity", "shape", "time", "space" }.Select(k => TrainingCtl.instance.mScore[k]).ToArray());
        Assert.Equal("数：1", over.Find("score_number").GetComponent<Text>().text);
        Assert.Equal(12, Game.Stars());
    }
}
