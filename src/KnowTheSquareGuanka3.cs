/*
 * Runs a pick-the-square game over several rounds, one round for each item in m_correct_list.
 * Start shuffles the correct items once, and m_progress picks the current one. Each TBegin pass
 * destroys the previous buttons and lays out four new ones: the current correct item plus three
 * random distractors, shuffled into a row. Clicks are enabled only after half a second. Clk
 * records right or wrong answers. A right pick locks clicking, and TCorrect pulses the button,
 * then either starts the next round or adds a star and shows game over with the controller's
 * Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 第三关：每轮摆出一件正方形的东西和三件别的形状的东西，点中正方形的算对。
/// 和认识三角形第三关一样找三次，找完三次结束游戏
/// </summary>
public class KnowTheSquareGuanka3 : MonoBehaviour
{
    // 正方形的东西（第一关出现过的）和其他形状的东西
    List<string> m_correct_list = new List<string>() { "thing4", "thing7", "thing8" };
    List<string> m_error_list = new List<string>() { "thing0", "thing1", "thing2", "thing3", "thing5", "thing6" };
    List<Button> mOptions = new List<Button>();
    int m_progress = 0;
    bool m_can_clk = false;

    void Start()
    {
        UguiMaker.newRawImage("mBg", transform, "knowthesquare_texture", "bg0");
        // Shuffling once here makes the order of square items differ between plays, while
        // m_progress still walks through each one exactly once.
        m_correct_list = Common.BreakRank<string>(m_correct_list);
        StartCoroutine(TBegin());
    }

    IEnumerator TBegin()
    {
        for (int i = 0; i < mOptions.Count; i++)
            Destroy(mOptions[i].gameObject);
        mOptions.Clear();
        List<string> ids = new List<string>() { m_correct_list[m_progress] };
        // Each round shuffles the six distractors and takes the first three, so the distractors
        // change from round to round.
        List<string> errors = Common.BreakRank<string>(m_error_list);
        for (int i = 0; i < 3; i++)
            ids.Add(errors[i]);
        // Without this shuffle the square item would always sit in the leftmost slot.
        ids = Common.BreakRank<string>(ids);
        for (int i = 0; i < ids.Count; i++)
        {
            RawImage thing = UguiMaker.newRawImage(ids[i], transform, "knowthesquare_texture", ids[i]);
            thing.rectTransform.sizeDelta = new Vector2(200, 200);
            // With four items, i = 0..3 gives x = -450, -150, 150 and 450, so the row is centred
            // on 0.
            thing.rectTransform.anchoredPosition = new Vector2(-450 + 300 * i, -100);
            Button btn = thing.gameObject.AddComponent<Button>();
            // The id is copied into a loop-local variable so that each listener keeps its own
            // item. btn is also declared per iteration for the same reason.
            string id = ids[i];
            btn.onClick.AddListener(delegate () { Clk(btn, id); });
            mOptions.Add(btn);
        }
        KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("请选择正方形", 1, true);
        yield return new WaitForSeconds(0.5f);
        m_can_clk = true;
    }

    void Clk(Button btn, string id)
    {
        if (!m_can_clk)
            return;
        // Membership in the whole correct list decides the answer, so any square item counts as
        // right.
        if (m_correct_list.Contains(id))
        {
            m_can_clk = false;
            GlobalParam.AddQuesCorrect();
            KnowTheSquareCtl.Get().mSound.PlayShort("消除小星星", 1);
            KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("你太棒啦", 1, false);
            StartCoroutine(TCorrect(btn));
        }
        else
        {
            GlobalParam.AddQuesError();
            KnowTheSquareCtl.Get().mSound.PlayShort("错误", 1);
            KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("不对哦你再仔细看看0", 1, false);
        }
    }

    IEnumerator TCorrect(Button btn)
    {
        // i runs 0, 0.1, … up to just under 1. The scale 1 + 0.2·sin(iπ) rises to 1.2 near i = 0.5
        // and falls back, giving one pulse.
        for (float i = 0; i < 1f; i += 0.1f)
        {
            btn.transform.localScale = Vector3.one * (1 + 0.2f * Mathf.Sin(i * Mathf.PI));
            yield return new WaitForSeconds(0.01f);
        }
        // Float stepping stops short of i = 1, so the scale is set back to exactly one here.
        btn.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(1f);
        m_progress++;
        // With three correct items, the third right answer ends the game instead of starting
        // another round.
        if (m_progress < m_correct_list.Count)
        {
            StartCoroutine(TBegin());
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show(3, KnowTheSquareCtl.Get().Reset);
        }
    }
}
