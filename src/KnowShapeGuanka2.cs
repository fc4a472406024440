/*
 * Runs the second level as four rounds of a matching game. A picture on the left has one shape
 * gap, and the player clicks the matching one of four fixed answer buttons on the right. Init
 * builds the background, the divider and the four KnowShapeGuanka2Right buttons once, and Begin
 * sets the round order and calls Flush to spawn the first left prefab. Each click arrives in
 * callbackOnClk, which compares the button with the picture's visible box. A correct answer starts
 * TCorrect, which animates, brings in the next round through Flush and, after the last round,
 * changes scene to guanka3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KnowShapeGuanka2 : MonoBehaviour
{
    Image mBg;
    Image mLine;
    ParticleSystem mEffectStar;
    KnowShapeGuanka2Left mLeft;
    /// <summary>
    /// Always four answers; index i of a button is also the shape id compared with the box name
    /// suffix in callbackOnClk.
    /// </summary>
    KnowShapeGuanka2Right[] mRight = new KnowShapeGuanka2Right[4];
    int mdata_process = 0;	//当前关卡进度
    List<int> mdata_indexs = new List<int>();
    /// <summary>
    /// Shape id of the current round; valid only after Begin has filled mdata_indexs and Flush has
    /// raised mdata_process to 0 or more.
    /// </summary>
    int mdata_index { get { return mdata_indexs[mdata_process]; } }

    public void Init()
    {
        this.mBg = UguiMaker.newImage("mBg", transform, "public", "white", true, LoadResourcesEnum.Ab);
        this.mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
        this.mBg.color = new Color32(56, 175, 233, 255);
        this.mLine = UguiMaker.newImage("mLine", transform, "knowshape_sprite", "guanka2_line", true, LoadResourcesEnum.Ab);
        this.mLine.rectTransform.sizeDelta = new Vector2(8, Common.gHeight - 60);
        this.mLine.rectTransform.anchoredPosition = new Vector2(200.5f, -30);

        for (int i = 0; i < 4; i++)
        {
            this.mRight[i] = UguiMaker.newGameObject("right" + i, transform).AddComponent<KnowShapeGuanka2Right>();
            mRight[i].Init(i);
        }
    }

    public void Begin()
    {
        KnowShapeCtl.instance.mSound.PlayTipDefaultAb("规则2" + ApkInfo.GetTipsLastName(), 1, true);
        this.mdata_indexs = Common.BreakRank(new List<int> { 0, 1, 2, 3, });
        // Starting at -1 lets the increment in Flush put the first round at 0.
        mdata_process = -1;
        this.Flush();
    }

    public void Flush()
    {
        KnowShapeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);
        mdata_process++;
        // Spawned far off-screen at x -10000; the left component's own slide-in then moves it into
        // place.
        this.mLeft = UguiMaker.InitGameObj(ResManager.GetPrefab("knowshape_prefab", "guanka2left" + mdata_index), transform, "guanka2left" + mdata_index, new Vector3(-10000, -27, 0), Vector3.one)
            .GetComponent<KnowShapeGuanka2Left>();
        this.temp_update = true;
    }
    bool temp_update;

    IEnumerator TCorrect(KnowShapeGuanka2Right right, Vector3 move_pos)
    {
        // Turning off raycasts on all four buttons blocks further clicks while the animation runs;
        // they are turned back on after the next Flush.
        for (int i = 0; i < mRight.Length; i++)
        {
            mRight[i].mShape.image.raycastTarget = false;
        }
        right.transform.SetAsLastSibling();
        Vector3 pos = right.transform.localPosition;
        // Ease-out move over about 34 steps of at least 0.01 s; sin(pi/2*i) rises fast, then
        // flattens near the box.
        for (float i = 0; i < 1; i += 0.03f)
        {
            right.transform.localPosition = Vector3.Lerp(pos, move_pos, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }

        right.gameObject.SetActive(false);

        if (null == this.mEffectStar)
        {
            mEffectStar = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), transform, "effect_star3", Vector3.zero, Vector3.one)
                .GetComponent<ParticleSystem>();
        }
        mEffectStar.transform.localPosition = move_pos;

        mEffectStar.Play();

        mLeft.PlayCorrect();
        
        // mdata_process runs 0 to 3, so 3 means the fourth and last round was just answered; the
        // level waits 4 s and changes scene instead of starting another round.
        if (3 <= mdata_process)
        {
            yield return new WaitForSeconds(4);
            KnowShapeCtl.instance.GotoScene("guanka3");
            yield break;
        }
        else
        {
            yield return new WaitForSeconds(3);
        }
        KnowShapeCtl.instance.mSound.PlayShort("素材出去通用", 1);
        Vector3 pos0 = new Vector3(-1079, -27, 0);
        Vector3 pos1 = new Vector3(-229, -27, 0);
        Vector3[] pos_right = new Vector3[4]{
            new Vector3(450,245,0),
            new Vector3(450,58,0),
            new Vector3(450,-113,0),
            new Vector3(450,-294,0),
        };
        float ttt = 0;
        for (float i = 0; i < 1; i += 0.03f)
        {
            // Ease-in curve equal to 1 - cos(pi/2*i); with i stopping near 0.99 it ends at about
            // 0.98, just short of the off-screen targets.
            ttt = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
            mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos1, pos0, ttt);
            for (int j = 0; j < 4; j++)
            {
                mRight[j].mRtran.anchoredPosition3D = Vector3.Lerp(pos_right[j], pos_right[j] + new Vector3(700, 0, 0), ttt);
            }
            yield return new WaitForSeconds(0.01f);
        }

        // The old picture must go before Flush puts the next one into mLeft.
        Destroy(mLeft.gameObject);
        Flush();

        for (int i = 0; i < 4; i++)
        {
            mRight[i].gameObject.SetActive(true);
            mRight[i].mShape.image.raycastTarget = true;
        }
        // Slides the buttons back in from +700 with the same ease-in; the last step leaves them
        // slightly short.
        for (float i = 0; i < 1; i += 0.03f)
        {
            for (int j = 0; j < 4; j++)
            {
                mRight[j].mRtran.anchoredPosition3D = Vector3.Lerp(pos_right[j] + new Vector3(700, 0, 0), pos_right[j], Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1);
            }
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps every button to its exact resting place.
        for (int j = 0; j < 4; j++)
        {
            mRight[j].mRtran.anchoredPosition3D = pos_right[j];
        }
    }

    public void callbackOnClk(KnowShapeGuanka2Right right)
    {
        bool is_correct = false;
        Vector3 box_pos = Vector3.zero;
        // Only the question box stays active after the picture starts, so box_pos ends as that
        // box's position. The name part after '-' is the expected shape id: for "box2-3", Split
        // gives "3", which matches the button with index 3.
        for (int i = 0; i < mLeft.mListBoxs.Count; i++)
        {
            if (mLeft.mListBoxs[i].gameObject.activeSelf)
            {
                box_pos = mLeft.mListBoxs[i].gameObject.transform.localPosition;
                if (int.Parse(mLeft.mListBoxs[i].gameObject.name.Split('-')[1]) == right.mdata_index)
                {
                    is_correct = true;
                }
            }
        }
        if (is_correct)
        {
            KnowShapeCtl.instance.mSound.PlayShort("select1", 1);
            // Adding the box's local position to the picture's anchored position gives the gap's
            // place in this object's space.
            StartCoroutine(TCorrect(right, mLeft.mRtran.anchoredPosition3D + box_pos));
            string[] tips = new string[] { "是小车", "是房子", "是小花", "是小桥" };
            // The tip clip is picked by the round's shape id, 0 to 3, in the order of this array.
            KnowShapeCtl.instance.mSound.PlayTipDefaultAb(tips[mdata_index] + ApkInfo.GetTipsLastName(), 1, false);
            GlobalParam.AddQuesCorrect();
        }
        else
        {
            KnowShapeCtl.instance.mSound.PlayShort("错误", 1);
            right.PlayError();
            // Random.Range(0, 1000) % 2 is 0 or 1, which picks one of two variants of the clip.
            KnowShapeCtl.instance.mSound.PlayTipDefaultAb("不对哦" + (Random.Range(0, 1000) % 2) + ApkInfo.GetTipsLastName(), 1, false);
            GlobalParam.AddQuesError();
        }
    }
}
