/*
 * Runs a ruler-reading quiz of three rounds. Start builds the background and ruler, orders six
 * item ids, slides the ruler up and starts TNext. TNext places an item over the ruler from tick
 * m_begin, lights each tick it covers, then builds three number buttons. A right answer in
 * TClkOption clears the round and either starts TNext again or, after the third round, adds a star
 * and calls NextGuanka; a wrong answer wobbles the button and re-enables clicks. Subclasses change
 * only TipSound, GetBegin and NextGuanka.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 第一关:认识尺子。物品放在尺子上,左边与零刻度对齐,刻度逐个亮起数一数,选出物品的长度
/// </summary>
public class EasyLenthMensGuanka1 : MonoBehaviour
{
    protected EasyLenthMensChizi mChizi;
    protected Image mThing;
    protected List<Button> mOptions = new List<Button>();
    protected List<int> m_ids = new List<int>();
    protected int m_progress = 0; //当前题目进度0-1-2
    protected int m_progress_max = 3;
    protected int m_begin = 0; //物品左边缘对齐的刻度
    protected int m_answer = 0;
    protected bool m_can_clk = false;
    //与第三关相同的物品及其长度
    protected static int[] gThingLength = new int[] { 8, 6, 4, 6, 8, 6 };

    protected virtual string TipSound { get { return "把物品的左边和尺子的零刻度对齐，数一数有多长？"; } }

    IEnumerator Start()
    {
        UguiMaker.newRawImage("bg1", transform, "easylenthmens_texture", "bg3_bg", true);
        mChizi = UguiMaker.newGameObject("mChizi", transform).AddComponent<EasyLenthMensChizi>().Init();
        mChizi.transform.localPosition = new Vector3(0f, Common.gHeight * -0.5f - 40f, 0f);
        // Only the first m_progress_max entries are used, so three of the six items appear in each
        // play.
        m_ids = Common.BreakRank(new List<int>() { 0, 1, 2, 3, 4, 5 });

        // The title bar's sound button replays the same tip.
        TopTitleCtl.instance.mSoundTipData.SetData(() => { EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb(TipSound); });
        EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb(TipSound, 1f, true);
        yield return new WaitForSeconds(1f);
        EasyLenthMensCtl.Get().mSound.PlayShort("素材出现通用音效");
        mChizi.transform.DOLocalMove(new Vector3(0f, -60f, 0f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(TNext());
    }

    /// <summary>
    /// 物品左边缘对齐的刻度,第一关总是零刻度
    /// </summary>
    protected virtual int GetBegin(int length)
    {
        return 0;
    }

    IEnumerator TNext()
    {
        int id = m_ids[m_progress];
        // Lengths are indexed by item id, so item 2 is 4 ticks long.
        m_answer = gThingLength[id];
        m_begin = GetBegin(m_answer);

        //物品放在尺子上方,宽度与刻度一致
        Vector3 left = mChizi.GetPosLimi(m_begin);
        // The item's width is the distance between its start and end ticks, so it lines up with
        // the scale.
        Vector3 right = mChizi.GetPosLimi(m_begin + m_answer);
        mThing = UguiMaker.newImage("mThing", transform, "easylenthmens_sprite", "bg3_thing" + id, false, LoadResourcesEnum.Ab);
        mThing.raycastTarget = false;
        mThing.rectTransform.sizeDelta = new Vector2(right.x - left.x, 80);
        Vector3 pos = new Vector3((left.x + right.x) * 0.5f, mChizi.transform.localPosition.y + 35f + 40f, 0f);
        mThing.transform.localPosition = pos + new Vector3(0f, 600f, 0f);
        EasyLenthMensCtl.Get().mSound.PlayShort("move_reset");
        mThing.transform.DOLocalMove(pos, 0.3f);
        yield return new WaitForSeconds(0.5f);

        //刻度逐个亮起
        for (int i = m_begin; i <= m_begin + m_answer; i++)
        {
            // The loop runs m_answer + 1 times with both ends included: an 8-long item at tick 0
            // lights ticks 0 to 8, nine steps 0.3 s apart.
            mChizi.ShakeKedu(i, 200, 5f, 0.5f);
            EasyLenthMensCtl.Get().mSound.PlayShort("进去");
            yield return new WaitForSeconds(0.3f);
        }

        //三个长度选项
        List<int> nums = new List<int>() { m_answer };
        // The wrong options sit next to the answer: answer 6 from tick 0 gives 6, 7 and 5, and
        // from tick 3 it gives 6, 9 and 5.
        nums.Add(m_answer + m_begin == m_answer ? m_answer + 1 : m_answer + m_begin);
        nums.Add(m_answer - 1 == nums[1] ? m_answer + 2 : m_answer - 1);
        nums = Common.BreakRank(nums);
        List<Vector3> poss = Common.PosSortByWidth(600, nums.Count, 220);
        for (int i = 0; i < nums.Count; i++)
        {
            Button btn = UguiMaker.newButton(nums[i].ToString(), transform, "easylenthmens_sprite", "bg3_inputbg");
            btn.image.rectTransform.sizeDelta = new Vector2(150, 150);
            btn.transform.localPosition = poss[i];
            Text text = UguiMaker.newText("mText", btn.transform);
            text.fontSize = 80;
            text.alignment = TextAnchor.MiddleCenter;
            text.rectTransform.sizeDelta = new Vector2(150, 150);
            text.raycastTarget = false;
            text.text = nums[i].ToString();
            int num = nums[i];
            // num is copied into a local so each listener keeps its own value rather than the
            // loop's last one.
            btn.onClick.AddListener(() => { OnClkOption(btn, num); });
            mOptions.Add(btn);
        }
        m_can_clk = true;
    }

    void OnClkOption(Button btn, int num)
    {
        if (!m_can_clk) return;
        EasyLenthMensCtl.Get().mSound.PlayShort("inputnumclick");
        StartCoroutine(TClkOption(btn, num));
    }

    IEnumerator TClkOption(Button btn, int num)
    {
        if (num == m_answer)
        {
            // Clicks are blocked at once, so another tap during the 2 s effect returns early in
            // OnClkOption.
            m_can_clk = false;
            GlobalParam.AddQuesCorrect();
            EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("做得很好");
            EasyLenthMensCtl.Get().mSound.PlayShort("消除小星星");
            UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), btn.transform, "effect_star3", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(2f);
            EasyLenthMensCtl.Get().mSound.PlayShort("素材出去通用");
            for (int i = 0; i < mOptions.Count; i++)
            {
                Destroy(mOptions[i].gameObject);
            }
            mOptions.Clear();
            mThing.transform.DOLocalMove(mThing.transform.localPosition + new Vector3(0f, 600f, 0f), 0.3f);
            yield return new WaitForSeconds(0.3f);
            Destroy(mThing.gameObject);
            m_progress++;
            // m_progress runs 0, 1, 2, and reaching 3 ends the level.
            if (m_progress >= m_progress_max)
            {
                TopTitleCtl.instance.AddStar();
                NextGuanka();
            }
            else
            {
                StartCoroutine(TNext());
            }
        }
        else
        {
            m_can_clk = false;
            GlobalParam.AddQuesError();
            EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("不对哦");
            EasyLenthMensCtl.Get().mSound.PlayShort("按钮点击错误");
            // Takes about a third of a second at any frame rate; sin(4πi) swings the button twice
            // out to ±15 degrees.
            for (float i = 0f; i < 1f; i += Time.deltaTime * 3f)
            {
                btn.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(4 * Mathf.PI * i) * 15f);
                yield return new WaitForEndOfFrame();
            }
            btn.transform.localEulerAngles = Vector3.zero;
            m_can_clk = true;
        }
    }

    protected virtual void NextGuanka()
    {
        EasyLenthMensCtl.Get().StartGuanka(2);
    }
}
