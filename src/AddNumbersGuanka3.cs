/*
 * Runs a three-round level in which the child completes a + □ = 8 by tapping one of three number
 * cards. Init builds the background, the raccoon, the five equation images and the three cards
 * once, and shuffles the seven possible first numbers. Each Begin starts a round: it takes a from
 * the shuffled list by round index, sets the answer to 8 − a and deals the answer plus two
 * distractors. A correct tap reads the equation aloud and then starts the next round, or after the
 * third round adds a star and shows the result screen. A wrong tap shakes the card and allows
 * clicks again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第三关：算式 a + □ = 8，从三个数字卡里点出空格里的数。共3轮，每轮的 a 不同；
/// 3轮都对后加星并显示结算（重玩回到第一关）。
/// </summary>
public class AddNumbersGuanka3 : MonoBehaviour
{
    private RawImage mBg;
    private SkeletonGraphic mSpine;
    private List<Image> mEquation = new List<Image>();
    private List<Image> mCards = new List<Image>();
    private ParticleSystem mFxStar;

    //每轮算式的第一个数，Init 时打乱
    private List<int> mdata_num_list = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
    /// <summary>
    /// Counts completed rounds and also indexes mdata_num_list, so each round gets a different
    /// first number. Only indices 0 to 2 are reached.
    /// </summary>
    private int mdata_playtime = 0;
    private int mdata_answer = 0;
    private bool can_click = false;

    public void Init()
    {
        if (null == mBg)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "addnumbers_texture", "bg1", false);
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);

            mSpine = ResManager.GetPrefab("addnumbers_prefab", "Raccoon").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mSpine.gameObject, transform, "Raccoon", new Vector3(-420, -150, 0), new Vector3(0.6f, 0.6f, 1));

            //算式：a + □ = 8
            string[] names = new string[] { "num0", "add", "num1", "deng", "num2" };
            List<Vector3> poss = Common.PosSortByWidth(600, 5, 150f);
            for (int i = 0; i < names.Length; i++)
            {
                Image img = UguiMaker.newImage(names[i], transform, "public", "input0", false);
                img.transform.localPosition = poss[i];
                img.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                mEquation.Add(img);
            }
            mEquation[1].sprite = ResManager.GetSprite("addnumbers_sprite", "add1");
            mEquation[3].sprite = ResManager.GetSprite("addnumbers_sprite", "deng1");
            // The right-hand side is always 8 and is set only once here.
            mEquation[4].sprite = ResManager.GetSprite("public", "input8");
            // Operators stay at scale 1 while the numbers are at 1.5. The reading pulse relies on
            // this pattern by treating even indices as numbers.
            mEquation[1].transform.localScale = Vector3.one;
            mEquation[3].transform.localScale = Vector3.one;

            //三个数字卡
            List<Vector3> card_poss = Common.PosSortByWidth(600, 3, -150f);
            for (int i = 0; i < 3; i++)
            {
                Image card = UguiMaker.newImage("card" + i, transform, "public", "white0", true);
                card.rectTransform.sizeDelta = new Vector2(140, 140);
                card.color = new Color32(255, 237, 150, 255);
                card.transform.localPosition = card_poss[i];
                card.newImage("num", "public", "input0", false);
                EventTriggerListener.Get(card.gameObject).onClick = OnClkCard;
                mCards.Add(card);
            }
            // The list is shuffled only inside the first-time block, so the order of first numbers
            // is fixed after the first Init.
            mdata_num_list = Common.BreakRank(mdata_num_list);
        }
    }

    public void Begin()
    {
        StartCoroutine(TBegin());
    }

    IEnumerator TBegin()
    {
        AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
        int num0 = mdata_num_list[mdata_playtime];
        // For example, num0 = 3 gives an answer of 5. First numbers 1 to 7 give answers 7 to 1,
        // which always fall within the card range 1 to 7.
        mdata_answer = 8 - num0;
        mEquation[0].sprite = ResManager.GetSprite("public", "input" + num0);
        //空格
        mEquation[2].sprite = ResManager.GetSprite("public", "input_empty");

        //干扰项从1~7里取，不含答案
        List<int> temps = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
        // Removing the answer leaves six values. The first two after shuffling become the
        // distractors, so the three cards are always different; answer 5 draws its distractors
        // from {1,2,3,4,6,7}.
        temps.Remove(mdata_answer);
        temps = Common.BreakRank(temps);
        // The card order is shuffled too, so the answer's position changes from round to round.
        List<int> nums = Common.BreakRank(new List<int>() { mdata_answer, temps[0], temps[1] });
        for (int i = 0; i < 3; i++)
        {
            // The card object's name holds its number, and TOnClkCard reads it back with
            // int.Parse.
            mCards[i].name = nums[i].ToString();
            mCards[i].transform.Find("num").GetComponent<Image>().sprite = ResManager.GetSprite("public", "input" + nums[i]);
            mCards[i].gameObject.SetActive(true);
        }
        // Pop-in animation: i takes 13 steps from 0 to 0.96, and the scale follows sin(π/2·i),
        // easing out to about 1. The cards are then set exactly to scale one.
        for (float i = 0; i < 1f; i += 0.08f)
        {
            for (int j = 0; j < 3; j++)
                mCards[j].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        for (int j = 0; j < 3; j++)
            mCards[j].transform.localScale = Vector3.one;
        mSpine.AnimationState.SetAnimation(0, "Idle", true);
        // The rule tip plays only in the first round.
        if (0 == mdata_playtime)
            AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip关卡3规则" + ApkInfo.GetTipsLastName());
        // Clicks are allowed only after the cards have fully appeared.
        can_click = true;
    }

    private void OnClkCard(GameObject go)
    {
        if (!can_click)
        {
            return;
        }
        StartCoroutine(TOnClkCard(go.GetComponent<Image>()));
    }

    IEnumerator TOnClkCard(Image card)
    {
        // Blocks further taps while this coroutine runs. Only the wrong-answer branch allows
        // clicks again; after a correct answer, the next round's TBegin does it.
        can_click = false;
        if (int.Parse(card.name) == mdata_answer)
        {
            GlobalParam.AddQuesCorrect();
            if (null == mFxStar)
            {
                // The star effect is created on the first correct answer and reused after that.
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, transform, "mFxStar", Vector3.zero, Vector3.one);
            }
            mFxStar.transform.localPosition = mEquation[2].transform.localPosition;
            mFxStar.Play();
            AddNumbersCtl.instance.mSound.PlayShort("正确按钮喷发星星");
            mEquation[2].sprite = ResManager.GetSprite("public", "input" + mdata_answer);
            for (int i = 0; i < 3; i++)
                mCards[i].gameObject.SetActive(false);
            mSpine.AnimationState.SetAnimation(0, "Eat", false);
            mSpine.AnimationState.AddAnimation(0, "Idle", true, 0);

            //读算式
            TopTitleCtl.instance.mSoundTipData.Clean();
            // These lists run in parallel: bundle names and clip names for the five terms. The
            // first number is rebuilt as 8 − answer, which equals num0.
            List<string> temp_str1 = new List<string>() { "number_sound", "addnumbers_sound", "number_sound", "addnumbers_sound", "number_sound" };
            List<string> temp_str2 = new List<string>() {
                (8 - mdata_answer).ToString() + ApkInfo.GetTipsLastName(), "加" + ApkInfo.GetTipsLastName(),
                mdata_answer.ToString() + ApkInfo.GetTipsLastName(), "等于" + ApkInfo.GetTipsLastName(), "8" + ApkInfo.GetTipsLastName() };
            for (int i = 0; i < 5; i++)
            {
                AddNumbersCtl.instance.mSound.PlayTip(temp_str1[i], temp_str2[i], 1f, false);
                // Each term pulses while it is read: j steps by 0.06 up to about 0.96, the scale
                // adds sin(πj)·0.5 and peaks at +0.5 halfway, then snaps back to the base scale.
                for (float j = 0f; j < 1f; j += 0.06f)
                {
                    float temp_value = Mathf.Sin(Mathf.PI * j) * 0.5f;
                    mEquation[i].transform.localScale = (i % 2 == 0 ? new Vector3(1.5f, 1.5f, 1) : Vector3.one) + new Vector3(temp_value, temp_value, 0);
                    yield return new WaitForSeconds(0.01f);
                }
                mEquation[i].transform.localScale = i % 2 == 0 ? new Vector3(1.5f, 1.5f, 1) : Vector3.one;
                yield return new WaitForSeconds(0.5f);
            }

            mdata_playtime++;
            // The level ends only after three correct rounds. The result screen gets
            // AddNumbersCtl.instance.Reset as its callback.
            if (mdata_playtime == 3)
            {
                TopTitleCtl.instance.AddStar();
                TopTitleCtl.instance.mSoundTipData.Clean();
                AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip吃得好饱谢谢你" + ApkInfo.GetTipsLastName(), 1f, false);
                yield return new WaitForSeconds(2f);
                GameOverCtl.GetInstance().Show(3, AddNumbersCtl.instance.Reset);
            }
            else
            {
                // Starts a new coroutine for the next round. can_click stays false until that
                // round's cards have appeared.
                Begin();
            }
        }
        else
        {
            GlobalParam.AddQuesError();
            AddNumbersCtl.instance.mSound.PlayShort("按钮点击错误");
            AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip不对哦再仔细数数" + ApkInfo.GetTipsLastName(), 1f, false);
            mSpine.AnimationState.SetAnimation(0, "Defeated", false);
            mSpine.AnimationState.AddAnimation(0, "Idle", true, 0);
            for (float i = 0f; i < 1f; i += 0.08f)
            {
                // The wobble follows sin(4π·i) ×10 degrees over i from 0 to 0.96, which is about
                // two full swings left and right.
                card.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
                yield return new WaitForSeconds(0.01f);
            }
            card.transform.localEulerAngles = Vector3.zero;
            can_click = true;
        }
    }
}
