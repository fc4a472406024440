/*
 * Runs the second pattern stage over two rounds. Each round shows a first and a third figure built
 * from four attributes, leaves a gap between them, and offers four options. Init picks the
 * starting figure of each round from all 32 attribute combinations. Begin clears the previous
 * figures, drops the two new ones in from above, draws the gap line and moves mStation to the gap;
 * FlushAnswer then raises the options. A click deactivates every option's button and animates the
 * chosen option into the gap. A correct pick drops everything and starts the next round or ends
 * the stage. A wrong pick drops the options, and FlushAnswer rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 第二关:三个图形按同一规律连续变化,中间的图形空出来,选出中间的图形
/// </summary>
public class GraphicChangeGuanka2 : MonoBehaviour {

  Image mLine;
  /// <summary>
  /// Only its position is used, as the landing point for the chosen option. It is created once and
  /// moved on later rounds.
  /// </summary>
  BoxCollider mStation;
  /// <summary>
  /// The star effect is created on the first correct answer and reused after that.
  /// </summary>
  ParticleSystem mFxStar;

  /// <summary>
  /// Holds the starting figure of each round, indexed by mdata_play_count.
  /// </summary>
  List<GraphicChangeGuanka1.Data> mdata_first = new List<GraphicChangeGuanka1.Data>();
  int mdata_play_count;
  int mdata_play_count_max;

  List<GraphicChangeGuanka1_Option> mQuestion = new List<GraphicChangeGuanka1_Option>();
  List<GraphicChangeGuanka1_Option> mAnswer = new List<GraphicChangeGuanka1_Option>();

  public void Init()
  {
    //每轮的第一个图形
    List<GraphicChangeGuanka1.Data> all = new List<GraphicChangeGuanka1.Data>();
    // 2 shapes × 2 leg counts × 4 leg types × 2 dot counts gives 32 combinations.
    for (int shape = 1; shape <= 2; ++shape)
      for (int leg_num = 1; leg_num <= 2; ++leg_num)
        for (int leg_type = 1; leg_type <= 4; ++leg_type)
          for (int dot_num = 1; dot_num <= 2; ++dot_num)
            all.Add(new GraphicChangeGuanka1.Data(shape, leg_num, leg_type, dot_num));

    mdata_play_count_max = 2;
    mdata_play_count = 0;
    // Asks Common.GetMutexValue for mdata_play_count_max index values between 0 and all.Count - 1
    // and takes one starting figure per index.
    List<int> muts = Common.GetMutexValue(0, all.Count - 1, mdata_play_count_max);
    for (int i = 0; i < mdata_play_count_max; i++)
    {
      mdata_first.Add(all[muts[i]]);
    }
  }

  public void Begin()
  {
    StartCoroutine(TBegin());
  }
  IEnumerator TBegin()
  {
    GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip规则1" + ApkInfo.GetTipsLastName(), 1, true);

    // Removes the previous round's figures, including the option that a correct answer moved into
    // mQuestion.
    while (mQuestion.Count > 0)
    {
      Destroy(mQuestion[0].gameObject);
      mQuestion.RemoveAt(0);
    }

    //第一个和第三个图形,第二个空着
    GraphicChangeGuanka1.Data first = mdata_first[mdata_play_count];
    List<GraphicChangeGuanka1.Data> rule_data = new List<GraphicChangeGuanka1.Data>();
    rule_data.Add(first);
    // The third figure is the first one advanced twice: (1,1,1,1) becomes (2,2,2,2) and then
    // (1,1,3,1).
    rule_data.Add(GetMuteData(GetMuteData(first)));

    List<Vector3> poss = Common.PosSortByWidth(1280, 3, 155);
    // Only slots 0 and 2 receive figures; slot 1 stays empty as the gap.
    List<Vector3> poss0 = new List<Vector3>() { poss[0], poss[2] };
    for (int i = 0; i < rule_data.Count; i++)
    {
      GraphicChangeGuanka1_Option d = GraphicChangeGuanka1_Option.Create(rule_data[i], transform);
      d.CanClk(false);
      mQuestion.Add(d);
      poss0[i] = poss0[i] + GetOffset(rule_data[i]);
    }

    GraphicChangeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);
    // Twenty steps of 0.05 with a sine ease-out from y 600. The loop stops just short of 1, so the
    // final positions are set exactly after it.
    for (float i = 0; i < 1f; i += 0.05f)
    {
      for (int j = 0; j < mQuestion.Count; j++)
      {
        mQuestion[j].mRtran.anchoredPosition3D = Vector3.Lerp(new Vector3(poss0[j].x, 600, 0), poss0[j], Mathf.Sin(Mathf.PI * 0.5f * i));
      }
      yield return new WaitForSeconds(0.01f);
    }
    for (int j = 0; j < mQuestion.Count; j++)
    {
      mQuestion[j].mRtran.anchoredPosition3D = poss0[j];
    }

    mLine = UguiMaker.newImage("mLine", transform, "graphicchange_sprite", "line0");
    ((RectTransform)mLine.transform).anchoredPosition3D = poss[1] + new Vector3(0, -100, 0);
    // The line grows horizontally from zero to full width in steps of 0.08 and is then set to
    // exactly full scale.
    for (float i = 0; i < 1f; i += 0.08f)
    {
      mLine.transform.localScale = new Vector3(i, 1, 1);
      yield return new WaitForSeconds(0.01f);
    }
    mLine.transform.localScale = Vector3.one;

    if (null == mStation)
    {
      mStation = UguiMaker.newGameObject("mStation", transform).AddComponent<BoxCollider>();
      mStation.size = new Vector3(180, 260, 1);
    }
    mStation.transform.localPosition = poss[1];

    FlushAnswer();
  }

  public void FlushAnswer()
  {
    StartCoroutine(TFlushAnswer());
  }
  IEnumerator TFlushAnswer()
  {
    GraphicChangeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);

    while (mAnswer.Count > 0)
    {
      Destroy(mAnswer[0].gameObject);
      mAnswer.RemoveAt(0);
    }

    // The correct option is the first figure advanced once, which is the middle of the sequence.
    GraphicChangeGuanka1.Data correct = GetMuteData(mdata_first[mdata_play_count]);
    List<GraphicChangeGuanka1.Data> errors = new List<GraphicChangeGuanka1.Data>();
    errors.Add(correct);
    // Each distractor changes two attributes of the correct figure: shape and leg count, leg count
    // and leg type, or leg type and dot count. This makes all four options different from each
    // other.
    errors.Add(new GraphicChangeGuanka1.Data(correct.shape + 1 > 2 ? 1 : 2, correct.leg_num + 1 > 2 ? 1 : 2, correct.leg_type, correct.dot_num));
    errors.Add(new GraphicChangeGuanka1.Data(correct.shape, correct.leg_num + 1 > 2 ? 1 : 2, correct.leg_type + 1 > 4 ? 1 : correct.leg_type + 1, correct.dot_num));
    errors.Add(new GraphicChangeGuanka1.Data(correct.shape, correct.leg_num, correct.leg_type + 1 > 4 ? 1 : correct.leg_type + 1, correct.dot_num + 1 > 2 ? 1 : 2));
    errors = Common.BreakRank<GraphicChangeGuanka1.Data>(errors);

    List<Vector3> poss0 = Common.PosSortByWidth(1280, 4, -255);
    for (int i = 0; i < errors.Count; i++)
    {
      GraphicChangeGuanka1_Option d = GraphicChangeGuanka1_Option.Create(errors[i], transform);
      //选项的点击交给本关
      d.mBtn.onClick.RemoveAllListeners();
      // d is declared inside the loop, so each lambda captures its own option and every button
      // reports itself.
      d.mBtn.onClick.AddListener(() => { callbackClk(d); });
      mAnswer.Add(d);
      poss0[i] = poss0[i] + GetOffset(errors[i]);
    }

    for (float i = 0; i < 1f; i += 0.05f)
    {
      for (int j = 0; j < mAnswer.Count; j++)
      {
        mAnswer[j].mRtran.anchoredPosition3D = Vector3.Lerp(new Vector3(poss0[j].x, -600, 0), poss0[j], Mathf.Sin(Mathf.PI * 0.5f * i));
      }
      yield return new WaitForSeconds(0.01f);
    }
    for (int j = 0; j < mAnswer.Count; j++)
    {
      mAnswer[j].mRtran.anchoredPosition3D = poss0[j];
    }
  }

  /// <summary>
  /// 与第一关相同的摆放偏移
  /// </summary>
  Vector3 GetOffset(GraphicChangeGuanka1.Data data)
  {
    // Leg types 2 and 4 shift the figure sideways in opposite directions: by 61 when the dot count
    // equals the leg count, otherwise by 41. Types 1 and 3 shift it down or up by 50. For example,
    // leg_num 2, leg_type 4 and dot_num 2 give x -61. Any other leg type gets no offset.
    if (data.leg_type == 2)
      return new Vector3(data.dot_num == data.leg_num ? 61 : 41, 0, 0);
    if (data.leg_type == 4)
      return new Vector3(data.dot_num == data.leg_num ? -61 : -41, 0, 0);
    if (data.leg_type == 1)
      return new Vector3(0, -50, 0);
    if (data.leg_type == 3)
      return new Vector3(0, 50, 0);
    return Vector3.zero;
  }

  /// <summary>
  /// 与第一关相同的变化规律
  /// </summary>
  GraphicChangeGuanka1.Data GetMuteData(GraphicChangeGuanka1.Data data)
  {
    // Builds a new Data, so the figure passed in stays unchanged.
    GraphicChangeGuanka1.Data result = new GraphicChangeGuanka1.Data(data.shape, data.leg_num, data.leg_type, data.dot_num);
    // Shape, leg count and dot count toggle between 1 and 2, while leg type cycles 1→2→3→4→1.
    result.shape = result.shape + 1 > 2 ? 1 : 2;
    result.leg_num = result.leg_num + 1 > 2 ? 1 : 2;
    result.dot_num = result.dot_num + 1 > 2 ? 1 : 2;
    result.leg_type = result.leg_type + 1 > 4 ? 1 : result.leg_type + 1;
    return result;
  }

  //点击
  public void callbackClk(GraphicChangeGuanka1_Option o)
  {
    GraphicChangeCtl.instance.mSound.PlayShort("按钮2", 1);
    // Deactivating the buttons blocks further clicks during the animation. Input comes back only
    // with the new options that FlushAnswer creates.
    for (int i = 0; i < mAnswer.Count; i++)
    {
      mAnswer[i].mBtn.gameObject.SetActive(false);
    }
    StartCoroutine(TcallbackClk(o));
  }
  IEnumerator TcallbackClk(GraphicChangeGuanka1_Option o)
  {
    //选项跳到空位
    Vector3 pos0 = o.mRtran.anchoredPosition3D;
    // The target is the gap slot plus the same offset that this figure's attributes would give in
    // any slot.
    Vector3 pos1 = mStation.transform.localPosition + GetOffset(o.mData);
    for (float i = 0; i < 1f; i += 0.05f)
    {
      // A linear move plus a 200-unit arc from sin(πi), which is highest halfway along.
      o.transform.localPosition = Vector3.Lerp(pos0, pos1, i) + new Vector3(0, 200 * Mathf.Sin(Mathf.PI * i), 0);
      yield return new WaitForSeconds(0.01f);
    }
    o.transform.localPosition = pos1;

    // Recomputes the expected middle figure and requires all four attributes to match.
    GraphicChangeGuanka1.Data correct_data = GetMuteData(mdata_first[mdata_play_count]);
    bool correct = o.mData.shape == correct_data.shape && o.mData.leg_num == correct_data.leg_num &&
      o.mData.leg_type == correct_data.leg_type && o.mData.dot_num == correct_data.dot_num;

    if (correct)
    {
      GlobalParam.AddQuesCorrect();
      GraphicChangeCtl.instance.mSound.PlayShort("按钮点击正确", 1);
      // The gap line is destroyed here, and Begin creates a new one for the next round.
      Destroy(mLine.gameObject);
      if (null == mFxStar)
      {
        mFxStar = ResManager.GetPrefab("effect_star0", "effect_star3").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(mFxStar.gameObject, transform, "mFxStar", Vector3.zero, Vector3.one);
      }
      mFxStar.transform.localPosition = o.mRtran.anchoredPosition3D;
      mFxStar.Play();
      GraphicChangeCtl.instance.mSound.PlayShort("正确按钮喷发星星", 1);
      GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip恭喜你找到图形之间的规律" + ApkInfo.GetTipsLastName(), 1, false);
      yield return new WaitForSeconds(4f);

      //图形全部落下
      mQuestion.Add(o);
      mAnswer.Remove(o);
      List<GraphicChangeGuanka1_Option> all = new List<GraphicChangeGuanka1_Option>(mQuestion);
      all.AddRange(mAnswer);
      List<Vector3> poss0 = new List<Vector3>();
      for (int i = 0; i < all.Count; i++)
      {
        poss0.Add(all[i].mRtran.anchoredPosition3D);
      }
      for (float i = 0; i < 1f; i += 0.08f)
      {
        // p = sin(πi/2 − π/2) + 1 starts slowly and speeds up; for example, i = 0.5 gives about
        // 0.29.
        float p = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
        for (int j = 0; j < all.Count; j++)
        {
          all[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss0[j] + new Vector3(0, -800, 0), p);
        }
        yield return new WaitForSeconds(0.01f);
      }

      // Counts the finished round. After the second round a star is added and the game-over panel
      // is shown, with GraphicChangeCtl.Reset as its callback; otherwise Begin starts the next
      // round.
      mdata_play_count++;
      if (mdata_play_count >= mdata_play_count_max)
      {
        TopTitleCtl.instance.AddStar();
        GameOverCtl.GetInstance().Show(2, GraphicChangeCtl.instance.Reset);
      }
      else
      {
        Begin();
      }
    }
    else
    {
      // The wrong option stays where it landed, shakes, and then falls with the other options.
      // FlushAnswer then destroys all of them and builds four options for the same round.
      GlobalParam.AddQuesError();
      GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip不对哦再试一次吧" + ApkInfo.GetTipsLastName(), 1, false);
      yield return new WaitForSeconds(0.5f);
      GraphicChangeCtl.instance.mSound.PlayShort("错误", 1);
      for (float i = 0; i < 1f; i += 0.08f)
      {
        // 15*sin(6πi) for i from 0 to 1 makes three full swings of ±15 degrees.
        o.mRtran.localEulerAngles = new Vector3(0, 0, 15 * Mathf.Sin(Mathf.PI * 6 * i));
        yield return new WaitForSeconds(0.01f);
      }
      o.mRtran.localEulerAngles = Vector3.zero;
      yield return new WaitForSeconds(0.5f);

      GraphicChangeCtl.instance.mSound.PlayShort("素材出去通用", 1);
      List<Vector3> poss0 = new List<Vector3>();
      for (int i = 0; i < mAnswer.Count; i++)
      {
        poss0.Add(mAnswer[i].mRtran.anchoredPosition3D);
      }
      for (float i = 0; i < 1f; i += 0.08f)
      {
        float p = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
        for (int j = 0; j < mAnswer.Count; j++)
        {
          mAnswer[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss0[j] + new Vector3(0, -800, 0), p);
        }
        yield return new WaitForSeconds(0.01f);
      }
      FlushAnswer();
    }
  }
}
