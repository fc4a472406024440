/*
 * Runs one graphic-rule puzzle level in two rounds, each built from figures that have four
 * attributes: shape, leg count, leg type and dot count. Init lists every attribute combination and
 * picks two pairs of figures, one pair per round. Begin shows a figure, its mutated copy and a
 * second figure, then FlushAnswer deals four candidates, and only the mutation of that second
 * figure is correct. A tapped candidate flies to the empty slot, and callbackClk judges it; after
 * two correct rounds it loads the next scene, and a wrong pick redeals the candidates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GraphicChangeGuanka1 : MonoBehaviour {

  Image mBg1;
  Image mLine;
  BoxCollider mStation;
  ParticleSystem mFxStar;

  /// <summary>
  /// One figure's attributes: shape, leg_num and dot_num use the values 1..2 and leg_type uses
  /// 1..4, the ranges that Init enumerates and GetMuteData cycles through.
  /// </summary>
  public class Data
  {
    public int shape;
    public int leg_num;
    public int leg_type;
    public int dot_num;

    public Data(int _shape, int _leg_num, int _leg_type, int _dot_num)
    {
      shape = _shape;
      leg_num = _leg_num;
      leg_type = _leg_type;
      dot_num = _dot_num;
    }
  };

  /// <summary>
  /// All 16 attribute combinations (2 shapes × 2 leg counts × 4 leg types × 2 dot counts), filled
  /// once by Init.
  /// </summary>
  List<Data> mdata_all_data = new List<Data>();
  /// <summary>
  /// One entry per round, each starting with two figures; TBegin inserts the mutated first figure
  /// at index 1, so index 2 is then the figure whose mutation is the answer.
  /// </summary>
  List<List<Data>> mdata_playdata = new List<List<Data>>();
  /// <summary>
  /// Index of the current round in mdata_playdata; it is advanced after a correct answer.
  /// </summary>
  int mdata_play_count;
  int mdata_play_count_max;

  /// <summary>
  /// Question-row options in display order; mQuestion[2] is the figure the answer derives from and
  /// is highlighted alongside the chosen option during the first round's explanation.
  /// </summary>
  List<GraphicChangeGuanka1_Option> mQuestion = new List<GraphicChangeGuanka1_Option>();
  List<GraphicChangeGuanka1_Option> mAnswer = new List<GraphicChangeGuanka1_Option>();

	// Use this for initialization
	void Start () {
	
	}

  /// <summary>
  /// Must run before Begin, because TBegin and TFlushAnswer index into mdata_playdata. The mBg1
  /// null check makes repeat calls leave the existing data in place.
  /// </summary>
  public void Init()
  {
    List<Vector3> poss_begin = Common.PosSortByWidth(8000, 2 * 4 * 2 * 2, 600);

    if (null == mBg1)
    {
      mBg1 = UguiMaker.newImage("mBg1", transform, "graphicchange_sprite", "line1");
      ((RectTransform)mBg1.transform).anchoredPosition3D = new Vector3(0, -50);

      //图形枚举
      for (int shape = 1; shape <= 2; ++shape)
      {
        for (int leg_num = 1; leg_num <= 2; ++leg_num)
        {
          for (int leg_type = 1; leg_type <= 4; ++leg_type)
          {
            for (int dot_num = 1; dot_num <= 2; ++dot_num)
            {
              mdata_all_data.Add(new Data(shape, leg_num, leg_type, dot_num));
            }
          }
        }
      }

      //生成数据
      mdata_play_count_max = 2;
      mdata_play_count = 0;

      // Requests four indices into the 16 combinations, two per round: round i takes muts[2i] and
      // muts[2i+1].
      List<int> muts = Common.GetMutexValue(0, mdata_all_data.Count - 1, mdata_play_count_max * 2);
      for (int i = 0; i < mdata_play_count_max; i++)
      {
        List<Data> ld = new List<Data>();
        ld.Add(mdata_all_data[muts[i * 2 + 0]]);
        ld.Add(mdata_all_data[muts[i * 2 + 1]]);
        mdata_playdata.Add(ld);
      }
    }
  }

  public void Begin()
  {
    StartCoroutine(TBegin());
  }
  /// <summary>
  /// Rebuilds the question row for the current round: it clears old options, shows the three rule
  /// figures dropping in, draws a line under the fourth slot, places the drop target there and then
  /// deals the answers.
  /// </summary>
  IEnumerator TBegin()
  {
    GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip规则1" + ApkInfo.GetTipsLastName(), 1, true);

    while (mQuestion.Count > 0)
    {
      Destroy(mQuestion[0].gameObject);
      mQuestion.RemoveAt(0);
    }

    List<Data> rule_data = mdata_playdata[mdata_play_count];
    // After this insert the round list reads [a, mutate(a), b], which shows the rule once and
    // leaves b for the player to transform.
    rule_data.Insert(1, GetMuteData(rule_data[0]));

    // Four slots are laid out but only three figures fill them; slot poss0[3] stays empty and is
    // used below for the line and the drop station.
    List<Vector3> poss0 = Common.PosSortByWidth(1280, 4, 155);
    for (int i = 0; i < rule_data.Count; i++)
    {
      GraphicChangeGuanka1_Option d = GraphicChangeGuanka1_Option.Create(rule_data[i], transform);
      d.CanClk(false);
      mQuestion.Add(d);

      // Each figure is nudged according to its leg_type: type 2 moves right and type 4 moves left,
      // by 61 when dot_num equals leg_num and by 41 otherwise, type 1 moves down 50 and type 3
      // moves up 50.
      if (rule_data[i].leg_type == 2)
      {
        if (rule_data[i].dot_num == rule_data[i].leg_num)
          poss0[i] = poss0[i] + new Vector3(61, 0, 0);
        else
          poss0[i] = poss0[i] + new Vector3(41, 0, 0);
      }
      else if (rule_data[i].leg_type == 4)
      {
        if (rule_data[i].dot_num == rule_data[i].leg_num)
          poss0[i] = poss0[i] + new Vector3(-61, 0, 0);
        else
          poss0[i] = poss0[i] + new Vector3(-41, 0, 0);
      }
      else if (rule_data[i].leg_type == 1)
      {
        poss0[i] = poss0[i] + new Vector3(0, -50, 0);
      }
      else if (rule_data[i].leg_type == 3)
      {
        poss0[i] = poss0[i] + new Vector3(0, 50, 0);
      }
    }

    GraphicChangeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);
    List<Vector3> poss1 = new List<Vector3>();
    for (int i = 0; i < poss0.Count; i++)
    {
      poss1.Add(new Vector3(poss0[i].x, 600, 0));
    }

    // Eases each figure from y=600 down to its slot with sin(π/2·i), which decelerates near the
    // end; stepping by 0.05 takes about 20 frames of at least 0.01 s each.
    for (float i = 0; i < 1f; i += 0.05f)
    {
      for (int j = 0; j < mQuestion.Count; j++)
      {
        mQuestion[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss1[j], poss0[j], Mathf.Sin(Mathf.PI * 0.5f * i));
      }
      yield return new WaitForSeconds(0.01f);
    }
    // Float accumulation stops the loop just short of i=1, so the final positions are snapped
    // here.
    for (int j = 0; j < mQuestion.Count; j++)
    {
      mQuestion[j].mRtran.anchoredPosition3D = poss0[j];
    }

    // A new line image is created every round; the correct-answer branch destroys it.
    mLine = UguiMaker.newImage("mLine", transform, "graphicchange_sprite", "line0");
    ((RectTransform)mLine.transform).anchoredPosition3D = poss0[3] + new Vector3(0, -100, 0);
    for (float i = 0; i < 1f; i += 0.08f)
    {
      mLine.transform.localScale = new Vector3(i, 1, 1);
      yield return new WaitForSeconds(0.01f);
    }
    mLine.transform.localScale = Vector3.one;

    // The drop target collider is created only once and is moved to the empty fourth slot every
    // round.
    if (null == mStation)
    {
      mStation = UguiMaker.newGameObject("mStation", transform).AddComponent<BoxCollider>();
      mStation.size = new Vector3(180, 260, 1);
    }
    mStation.transform.localPosition = poss0[3];

    FlushAnswer();
  }

  public void FlushAnswer()
  {
    StartCoroutine(TFlushAnswer());
  }
  /// <summary>
  /// Deals four candidate figures from below: the correct mutation of the round's third figure plus
  /// three distractors, in an order set by Common.BreakRank.
  /// </summary>
  IEnumerator TFlushAnswer()
  {
    GraphicChangeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);

    while (mAnswer.Count > 0)
    {
      Destroy(mAnswer[0].gameObject);
      mAnswer.RemoveAt(0);
    }

    // Index 2 is b after TBegin's insert, so the answer is mutate(b), the same transform that
    // turned a into mutate(a).
    Data correct = GetMuteData(mdata_playdata[mdata_play_count][2]);
    List<Data> errors = new List<Data>();
    errors.Add(correct);
    // Each distractor changes exactly two attributes of the correct figure (shape+leg_num,
    // leg_num+leg_type, leg_type+dot_num), so none can equal it. The toggle x+1>2?1:2 swaps 1 and
    // 2, and leg_type steps 4 back to 1.
    errors.Add(new Data(correct.shape + 1 > 2 ? 1 : 2, correct.leg_num + 1 > 2 ? 1 : 2, correct.leg_type, correct.dot_num));
    errors.Add(new Data(correct.shape, correct.leg_num + 1 > 2 ? 1 : 2, correct.leg_type + 1 > 4 ? 1 : correct.leg_type + 1, correct.dot_num));
    errors.Add(new Data(correct.shape, correct.leg_num, correct.leg_type + 1 > 4 ? 1 : correct.leg_type + 1, correct.dot_num + 1 > 2 ? 1 : 2));
    errors = Common.BreakRank<Data>(errors);

    // Same slot and leg_type offset rules as the question row, but the figures rise from y=-600.
    List<Vector3> poss0 = Common.PosSortByWidth(1280, 4, -255);
    List<Vector3> poss1 = new List<Vector3>();
    for (int i = 0; i < errors.Count; i++)
    {
      GraphicChangeGuanka1_Option d = GraphicChangeGuanka1_Option.Create(errors[i], transform);
      mAnswer.Add(d);

      if (errors[i].leg_type == 2)
      {
        if (errors[i].dot_num == errors[i].leg_num)
          poss0[i] = poss0[i] + new Vector3(61, 0, 0);
        else
          poss0[i] = poss0[i] + new Vector3(41, 0, 0);
      }
      else if (errors[i].leg_type == 4)
      {
        if (errors[i].dot_num == errors[i].leg_num)
          poss0[i] = poss0[i] + new Vector3(-61, 0, 0);
        else
          poss0[i] = poss0[i] + new Vector3(-41, 0, 0);
      }
      else if (errors[i].leg_type == 1)
      {
        poss0[i] = poss0[i] + new Vector3(0, -50, 0);
      }
      else if (errors[i].leg_type == 3)
      {
        poss0[i] = poss0[i] + new Vector3(0, 50, 0);
      }
    }
    for (int i = 0; i < poss0.Count; i++)
    {
      poss1.Add(new Vector3(poss0[i].x, -600, 0));
    }

    for (float i = 0; i < 1f; i += 0.05f)
    {
      for (int j = 0; j < mAnswer.Count; j++)
      {
        mAnswer[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss1[j], poss0[j], Mathf.Sin(Mathf.PI * 0.5f * i));
      }
      yield return new WaitForSeconds(0.01f);
    }
    for (int j = 0; j < mAnswer.Count; j++)
    {
      mAnswer[j].mRtran.anchoredPosition3D = poss0[j];
    }
  }

  /// <summary>
  /// Returns a new Data, leaving the input unchanged. Shape, leg_num and dot_num swap between 1 and
  /// 2, and leg_type advances cyclically. Example: (shape 1, leg_num 2, leg_type 4, dot_num 1)
  /// becomes (2, 1, 1, 2).
  /// </summary>
  public Data GetMuteData(Data data)
  {
    Data result = new Data(data.shape, data.leg_num, data.leg_type, data.dot_num);
    result.shape = result.shape + 1 > 2 ? 1 : 2;
    result.leg_num = result.leg_num + 1 > 2 ? 1 : 2;
    result.dot_num = result.dot_num + 1 > 2 ? 1 : 2;
    result.leg_type = result.leg_type + 1;
    if (result.leg_type > 4)
      result.leg_type = 1;
    return result;
  }

  //点击
  public void callbackClk(GraphicChangeGuanka1_Option o)
  {
    GraphicChangeCtl.instance.mSound.PlayShort("按钮2", 1);
    for (int i = 0; i < mAnswer.Count; i++)
    {
      mAnswer[i].mBtn.gameObject.SetActive(false);
    }
    StartCoroutine(TcallbackClk(o));
  }
  /// <summary>
  /// Moves the picked option onto the station, compares it with the expected figure, then either
  /// plays the success sequence and advances the round or shakes the option and redeals.
  /// </summary>
  IEnumerator TcallbackClk(GraphicChangeGuanka1_Option o)
  {
    // An option already within 1 unit horizontally of the station would give a degenerate
    // parabola, so it instead hops straight there, rising up to 200 at the midpoint through
    // sin(π·i).
    if (1 > Mathf.Abs(o.mRtran.anchoredPosition.x - mStation.transform.localPosition.x))
    {
      Vector3 pos0 = o.mRtran.anchoredPosition3D;
      Vector3 pos1 = mStation.transform.localPosition;
      for (float i = 0; i < 1f; i += 0.05f)
      {
        o.transform.localPosition = Vector3.Lerp(pos0, pos1, i) + new Vector3(0, 200 * Mathf.Sin(Mathf.PI * i), 0);
        yield return new WaitForSeconds(0.01f);
      }
    }
    else
    {
      float para_a, para_b, para_c;
      // The third argument lies three quarters of the way toward the station: with the option at
      // x=0 and the station at x=400 it is (200+400)/2=300.
      Common.ParaCurveCalculateParam(out para_a, out para_b, out para_c,
        o.mRtran.anchoredPosition3D,
        mStation.transform.localPosition,
        ((o.mRtran.anchoredPosition3D.x + mStation.transform.localPosition.x) * 0.5f + mStation.transform.localPosition.x) * 0.5f);
      float dir = mStation.transform.localPosition.x - o.mRtran.anchoredPosition3D.x;
      float beg = o.mRtran.anchoredPosition3D.x;
      for (float i = 0; i < 1f; i += 0.05f)
      {
        // x advances linearly from the option to the station, and y is read from the fitted
        // parabola at that x.
        float x = beg + dir * i;
        o.transform.localPosition = new Vector3(x, Common.ParaCurve(para_a, para_b, para_c, x));
        yield return new WaitForSeconds(0.01f);
      }
    }
    // Snaps onto the station, because the loop stops short of i=1.
    o.transform.localPosition = mStation.transform.localPosition;

    Data correct_data = GetMuteData(mdata_playdata[mdata_play_count][2]);
    // Correct only when all four attributes match mutate(b); one differing field is enough to
    // reject the pick.
    bool correct = true;
    if (o.mData.shape != correct_data.shape)
      correct = false;
    if (o.mData.leg_num != correct_data.leg_num)
      correct = false;
    if (o.mData.leg_type != correct_data.leg_type)
      correct = false;
    if (o.mData.dot_num != correct_data.dot_num)
      correct = false;

    if (correct)
    {
      GlobalParam.AddQuesCorrect();
      GraphicChangeCtl.instance.mSound.PlayShort("按钮点击正确", 1);
      Destroy(mLine.gameObject);

      // The star effect is loaded once and reused in later rounds.
      if (null == mFxStar)
      {
        mFxStar = ResManager.GetPrefab("effect_star0", "effect_star3").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(mFxStar.gameObject, transform, "mFxStar", Vector3.zero, Vector3.one);
      }
      mFxStar.transform.localPosition = o.mRtran.anchoredPosition3D;
      mFxStar.Play();
      GraphicChangeCtl.instance.mSound.PlayShort("正确按钮喷发星星", 1);

      // Only the first round narrates the rule attribute by attribute; the second round plays a
      // single congratulation clip.
      if (mdata_play_count == 0)
      {
        string shape = (o.mData.shape == 1 ? "tip长方形变正方形" : "tip正方形变长方形") + ApkInfo.GetTipsLastName();
        string dot = (o.mData.dot_num == 1 ? "tip两个圆变一个圆" : "tip一个圆变两个圆") + ApkInfo.GetTipsLastName();
        string leg_type = string.Empty;
        string leg_num = (o.mData.leg_num == 1 ? "tip两条线变一条线" : "tip一条线变两条线") + ApkInfo.GetTipsLastName();
        // Leg types 1 and 3 choose one direction clip and types 2 and 4 choose the other,
        // following the chosen option's leg_type.
        if (o.mData.leg_type == 1 || o.mData.leg_type == 3)
          leg_type = "tip横线变竖线" + ApkInfo.GetTipsLastName();
        else
          leg_type = "tip竖线变横线" + ApkInfo.GetTipsLastName();

        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip你的观察和推理能力很棒哦" + ApkInfo.GetTipsLastName(), 1, false);
        yield return new WaitForSeconds(3.8f);

        float p = 0;
        // Subtracted from every post-narration wait, shortening each pause by half a second.
        float pt = -0.5f;

        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb(shape, 1, false);
        for (float i = 0; i < 1f; i += 0.03f)
        {
          // |sin(2πi)|·0.5 scales the parts from 1 up to 1.5 and back twice over about 34 steps of
          // 0.03.
          p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.5f;
          o.img_shape.transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_shape.transform.localScale = Vector3.one + new Vector3(p, p, 0);
          yield return new WaitForSeconds(0.01f);
        }
        o.img_shape.transform.localScale = Vector3.one;
        mQuestion[2].img_shape.transform.localScale = Vector3.one;
        if (ApkInfo.IsChinese())
          yield return new WaitForSeconds(2.2f + pt);
        else
          yield return new WaitForSeconds(3f + pt);

        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb(dot, 1, false);
        for (float i = 0; i < 1f; i += 0.03f)
        {
          p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.5f;
          // Both dot images and both leg images are scaled whatever dot_num and leg_num are, so
          // the option must always expose two of each.
          o.img_dots[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          o.img_dots[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_dots[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_dots[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          yield return new WaitForSeconds(0.01f);
        }
        o.img_dots[0].transform.localScale = Vector3.one;
        o.img_dots[1].transform.localScale = Vector3.one;
        mQuestion[2].img_dots[0].transform.localScale = Vector3.one;
        mQuestion[2].img_dots[1].transform.localScale = Vector3.one;
        if (ApkInfo.IsChinese())
          yield return new WaitForSeconds(2.4f + pt);
        else
          yield return new WaitForSeconds(3.8f + pt);

        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb(leg_type, 1, false);
        for (float i = 0; i < 1f; i += 0.03f)
        {
          p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.5f;
          o.img_legs[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          o.img_legs[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_legs[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_legs[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          yield return new WaitForSeconds(0.01f);
        }
        o.img_legs[0].transform.localScale = Vector3.one;
        o.img_legs[1].transform.localScale = Vector3.one;
        mQuestion[2].img_legs[0].transform.localScale = Vector3.one;
        mQuestion[2].img_legs[1].transform.localScale = Vector3.one;
        if (ApkInfo.IsChinese())
          yield return new WaitForSeconds(2f + pt);
        else
          yield return new WaitForSeconds(3.9f + pt);

        // The leg-count clip highlights the same leg images as the leg-type clip before it.
        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb(leg_num, 1, false);
        for (float i = 0; i < 1f; i += 0.03f)
        {
          p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i)) * 0.5f;
          o.img_legs[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          o.img_legs[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_legs[0].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          mQuestion[2].img_legs[1].transform.localScale = Vector3.one + new Vector3(p, p, 0);
          yield return new WaitForSeconds(0.01f);
        }
        o.img_legs[0].transform.localScale = Vector3.one;
        o.img_legs[1].transform.localScale = Vector3.one;
        mQuestion[2].img_legs[0].transform.localScale = Vector3.one;
        mQuestion[2].img_legs[1].transform.localScale = Vector3.one;
        if (ApkInfo.IsChinese())
          yield return new WaitForSeconds(2f + pt);
        else
          yield return new WaitForSeconds(3.9f + pt);
      }
      else
      {
        GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip恭喜你找到图形之间的规律" + ApkInfo.GetTipsLastName(), 1, false);
        yield return new WaitForSeconds(4f);
      }

      // Positions are collected with the question options first, then the answers, which is why
      // answer j reads index mQuestion.Count + j below.
      List<Vector3> poss0 = new List<Vector3>();
      List<Vector3> poss1 = new List<Vector3>();
      for (int i = 0; i < mQuestion.Count; i++)
      {
        poss0.Add(mQuestion[i].mRtran.anchoredPosition3D);
        poss1.Add(mQuestion[i].mRtran.anchoredPosition3D + new Vector3(0, -800, 0));
      }
      for (int i = 0; i < mAnswer.Count; i++)
      {
        poss0.Add(mAnswer[i].mRtran.anchoredPosition3D);
        poss1.Add(mAnswer[i].mRtran.anchoredPosition3D + new Vector3(0, -800, 0));
      }
      for (float i = 0; i < 1f; i += 0.08f)
      {
        // sin(π/2·i − π/2)+1 rises from 0 toward 1, starting slowly and speeding up, so everything
        // accelerates 800 units downward off screen.
        float p = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
        for (int j = 0; j < mQuestion.Count; j++)
        {
          mQuestion[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss1[j], p);
        }
        for (int j = 0; j < mAnswer.Count; j++)
        {
          int k = mQuestion.Count + j;
          mAnswer[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[k], poss1[k], p);
        }
        yield return new WaitForSeconds(0.01f);
      }

      mdata_play_count++;
      // Two rounds end the level, matching mdata_play_count_max as set in Init.
      if (mdata_play_count >= 2)
      {
        Debug.LogError("下一关");
        GraphicChangeCtl.instance.GotoScene("guanka2");
        TopTitleCtl.instance.AddStar();
      }
      else
      {
        // Starts the next round, which destroys these question options and builds the next ones.
        Begin();
      }
    }
    else
    {
      GlobalParam.AddQuesError();
      // Random.Range with int arguments returns 0..999, so the parity chooses between the two hint
      // clips about evenly.
      switch (Random.Range(0, 1000) % 2)
      {
        case 0:
          GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip不对哦再试一次吧" + ApkInfo.GetTipsLastName(), 1, false);
          break;
        case 1:
          GraphicChangeCtl.instance.mSound.PlayTipDefaultAb("tip有些地方存在错误在仔细观察一下吧" + ApkInfo.GetTipsLastName(), 1, false);
          break;
      }
      yield return new WaitForSeconds(0.5f);

      GraphicChangeCtl.instance.mSound.PlayShort("错误", 1);
      for (float i = 0; i < 1f; i += 0.08f)
      {
        // Rocks the option by up to 15 degrees through three full oscillations, then resets it to
        // zero rotation.
        o.mRtran.localEulerAngles = new Vector3(0, 0, 15 * Mathf.Sin(Mathf.PI * 6 * i));
        yield return new WaitForSeconds(0.01f);
      }
      o.mRtran.localEulerAngles = Vector3.zero;
      yield return new WaitForSeconds(0.5f);

      GraphicChangeCtl.instance.mSound.PlayShort("素材出去通用", 1);
      List<Vector3> poss0 = new List<Vector3>();
      List<Vector3> poss1 = new List<Vector3>();
      // The wrongly chosen option is still in mAnswer, so it slides out with the other candidates.
      for (int i = 0; i < mAnswer.Count; i++)
      {
        poss0.Add(mAnswer[i].mRtran.anchoredPosition3D);
        poss1.Add(mAnswer[i].mRtran.anchoredPosition3D + new Vector3(0, -800, 0));
      }
      for (float i = 0; i < 1f; i += 0.08f)
      {
        float p = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
        for (int j = 0; j < mAnswer.Count; j++)
        {
          mAnswer[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss0[j], poss1[j], p);
        }
        yield return new WaitForSeconds(0.01f);
      }

      // Deals a freshly ordered set of the same four candidates, and TFlushAnswer destroys the
      // ones that just left.
      FlushAnswer();
    }
  }
}
