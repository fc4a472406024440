/*
 * Runs a two-round ordering game. Each round, TStart shows six of eight wood pieces, and
 * callback_Mathch accepts a dropped piece only if its size equals the head of mdata_rule. Round 1
 * expects ascending sizes and round 2 descending, each with two random sizes removed. A correct
 * piece raises mdata_wood_pos by its thickness and pops the rule; when the rule empties, TOver
 * either starts round 2 or shows the game-over panel, whose callback Reset restarts at round 1.
 * Background, woods and tool are built on the first TStart and reused afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using List = System.Collections.Generic.List<int>;

public class BuildUpWoodCtl : BaseScene
{
    /// <summary>
    /// Set in Awake to the most recently awakened controller.
    /// </summary>
    public static     BuildUpWoodCtl   instance;
    public Image                    mBg;
    public Image                    mOK;
    private  ParticleSystem          mFxStar;

    private  GameObject              mHandGuide;
    public   BuildUpWoodTool         mTool;
    /// <summary>
    /// TStart looks pieces up by rule value, so index i holds the piece created with Init(i).
    /// </summary>
    List<BuildUpWoodWood> mWoods = new List<BuildUpWoodWood>();

    private GuideHandCtl mHand;

    /// <summary>
    /// Once true, the guide hand is never created again; KillHand also sets it, so dismissing the
    /// guide early suppresses it for later rounds.
    /// </summary>
    private bool isplay_guide = false;

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("buildupwood_sound");
    }

    public SoundManager mSound { get; set; }

    void Start()
    {
        mSceneType = SceneEnum.BuildUpWood;
        CallLoadFinishEvent();

        Reset();
        // Background music starts three seconds after Start, independently of the TStart
        // coroutine.
        Invoke("InitStart", 3);
    }
    int mdata_guanka { get; set; }

    /// <summary>
    /// Sizes still to place, in the required order; only the head is accepted next.
    /// </summary>
    public List mdata_rule = new List();
    public void Reset()
    {
        mdata_guanka = 1;
        // Started by name, the same way TOver chains into round 2.
        StartCoroutine("TStart");
    }

    public void KillHand()
    {
        isplay_guide = true;
        if (null != (mHand)) Destroy(mHand.gameObject);
    }

    public void InitStart()
    {
        SoundManager.instance.PlayBgAsync("bgmusic_loop4", "bgmusic_loop4", 0.2f);
    }

    public void callback_Mathch(BuildUpWoodWood wood)
    {
        // Expects a non-empty rule; after the last piece the list stays empty until TStart refills
        // it.
        if (mdata_rule[0] == wood.mdata_size)
        {
            mSound.PlayShort("按钮点击正确", 1f);
            GlobalParam.AddQuesCorrect();

       

            // The stacking point rises by the piece's thickness, e.g. a thickness of 20 moves y
            // from -300 to -280.
            mdata_wood_pos.y += wood.mdata_houdu;
            mdata_rule.RemoveAt(0);
            if (mdata_rule.Count == 0)
            {
                TopTitleCtl.instance.AddStar();
                StartCoroutine("TOver");
                // Picks one of two praise tips with roughly even odds.
                if (Random.Range(0, 1000) % 2 == 0)
                {
                    mSound.PlayTipDefaultAb("你真厉害" + ApkInfo.GetTipsLastName(), 1f, false);
                }
                else
                {
                    mSound.PlayTipDefaultAb("你真棒" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
        }
        else
        {
            mSound.PlayShort("按钮点击错误", 1f);
            GlobalParam.AddQuesError();

     

            // The rule is not advanced, so the same size is still expected next.
            wood.ErrorReset();
            // Half the time a general tip plays; otherwise the hint names the order for the
            // current round.
            if (Random.Range(0, 1000) % 2 == 0)
            {
                mSound.PlayTipDefaultAb("这块木板好像不对哦" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            else if (mdata_guanka == 1)
            {
                mSound.PlayTipDefaultAb("要从薄到厚哦" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            else
            {
                mSound.PlayTipDefaultAb("要从厚到薄哦" + ApkInfo.GetTipsLastName(), 1f, false);
            }
        }
    }

    IEnumerator TStart()
    {
        // Background, frame and particle effect are created only on the first run.
        if (null == mBg)
        {
            mBg = UguiMaker.newImage("mBg", transform, "buildupwood_sprite", "bg", false, LoadResourcesEnum.Ab);
            mBg.rectTransform.sizeDelta = new Vector2(1734, 962);

            Image view = UguiMaker.newImage("bg_frame", mBg.transform, "buildupwood_sprite", "bg_fame", false, LoadResourcesEnum.Ab);
            view.rectTransform.anchoredPosition = new Vector2(258, -250);
            view.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            ParticleSystem effect_xuehua = ResManager.GetPrefab("effect_xuehua", "effect_xuehua").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(effect_xuehua.gameObject, transform, "effect_xuehua", new Vector3(0, Common.gHeight * 0.5f, 0), Vector3.one);
        }


        yield return new WaitForSeconds(0.2f);
        if (mdata_guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }

        if (mWoods.Count == 0)
        {
            for (int i = 0; i < 8; i++)
            {
                BuildUpWoodWood smallball = UguiMaker.newGameObject("wood" + i.ToString(), transform, new Vector3(9999f, 9999f, 0f), Vector3.one).AddComponent<BuildUpWoodWood>();
                smallball.Init(i);
                mWoods.Add(smallball);
            }
            yield return new WaitForSeconds(0.2f);
        }

        for (int i = 0; i < mWoods.Count; i++)
        {
            // All eight pieces are parked at (0, 1100); the two left out of the rule are not moved
            // back this round.
            mWoods[i].mRtran.anchoredPosition = new Vector2(0, 1100);
        }

        switch (mdata_guanka)
        {
            case 1:
                mdata_rule = new List() { 0, 1, 2, 3, 4, 5, 6, 7 };
                break;
             case 2:
                  mdata_rule = new List() { 7, 6, 5, 4, 3, 2, 1, 0};
                 break;
        }
        // Two removals leave six sizes in their original order, e.g. round 1 with indexes 3 then 4
        // removes sizes 3 and 5, leaving 0,1,2,4,6,7.
        mdata_rule.RemoveAt(Random.Range(0,1000)%mdata_rule.Count);
        mdata_rule.RemoveAt(Random.Range(0, 1000) % mdata_rule.Count);

        // The first piece the player must place; the guide hand points at it.
        BuildUpWoodWood guide_target = mWoods[mdata_rule[0]];

        mSound.PlayShort("素材出现通用音效", 1f);

        // The stacking point restarts at (260, -300) every round.
        mdata_wood_pos = new Vector3(260, -300, 0);

        // Copied so that reordering for layout leaves the rule order intact.
        List indexs = new List();
        for (int i = 0; i < mdata_rule.Count; i++)
        {
            indexs.Add(mdata_rule[i]);
        }
        indexs = Common.BreakRank(indexs);
        Vector2 beg_pos = new Vector2(-358, 0);
        float subx = 300;
        float suby = 180;
        // Six pieces fill three rows of two at x -358 or -58, with smaller scales further up: i=3
        // gives (-58, -189), scale 0.8, level 1. The target position and scale are also stored in
        // mResetPos and mResetScale.
        for (int i = 0; i < indexs.Count; i++)
        {
            int value = indexs[i];
            
            BuildUpWoodWood wood = mWoods[value];
            wood.mWood.enabled = true;
            if (i < 2)
            {
                wood.MoveIn(beg_pos + new Vector2(i * subx, -369));
                wood.mRtran.localScale = new Vector3(1f, 1f, 1f);
                wood.mResetPos = beg_pos + new Vector2(i * subx, -369);
                wood.SetLevel(0);
            }
            else if (i < 4)
            {
                wood.MoveIn(beg_pos + new Vector2((i-2) * subx, -189));
                wood.mRtran.localScale = new Vector3(0.8f, 0.8f, 1f);
                wood.mResetPos = beg_pos + new Vector2((i - 2) * subx, -189);
                wood.SetLevel(1);
            }
            else 
            {
                wood.MoveIn(beg_pos + new Vector2((i - 4) * subx, -45));
                wood.mRtran.localScale = new Vector3(0.7f, 0.7f, 1f);
                wood.mResetPos = beg_pos + new Vector2((i - 4) * subx, -45);
                wood.SetLevel(2);
            }
            wood.mResetScale = wood.mRtran.localScale;
        }

        if (null == mTool)
        {
            mTool = UguiMaker.newGameObject("mTool", transform, new Vector3(9999f, 9999f, 0), Vector3.one).AddComponent<BuildUpWoodTool>();
            mTool.Init();
            yield return new WaitForSeconds(0.2f);
        }
        // The tool drops from y 650 to 30 above half the screen height.
        mTool.mAnim.MoveSin(new Vector2(-300f, 650), new Vector2(-300f, Common.gHeight * 0.5f + 30f), 0.05f, 0f, null);
        mTool.PlayThread("TBeginShake");
        mSound.PlayShortDefaultAb("ef摇晃1", 1f);
        mSound.PlayTipDefaultAb("规则" + mdata_guanka.ToString() + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(1f);

        // Only reached while no guide has been shown or dismissed.
        if(!isplay_guide)
        {
            isplay_guide = true;
            mHand = GuideHandCtl.Create(transform);
            mHand.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
            mHand.SetClickTipPos(guide_target.transform.position);
        }
    }

    /// <summary>
    /// Lifts the tool back to y 650, then moves on after three seconds of pauses.
    /// </summary>
    IEnumerator TOver() {
       


        mTool.mAnim.MoveSin(mTool.mRtran.anchoredPosition, new Vector2(mTool.mRtran.anchoredPosition.x, 650), 0.05f, 0f, null);
        yield return new WaitForSeconds(2f);
        mSound.PlayShort("素材出去通用", 1f);
        yield return new WaitForSeconds(1f);


        // TopTitleCtl is reset only when TStart runs with round 1, so round 2 keeps the star
        // earned in round 1.
        if (mdata_guanka == 1)
        {
            mdata_guanka = 2;
            StartCoroutine("TStart");
        }
        else
        {
            GameOverCtl.GetInstance().Show(2, Reset);
            mSound.PlayTipDefaultAb("恭喜你任务完成" + ApkInfo.GetTipsLastName(), 1f, false);
        }
    }

    public Vector3 mdata_wood_pos = Vector3.zero;


    void Update() {
        // Pressing Z logs, for each wood, the tool's y minus that wood's reset y minus mM's
        // height, together with mR's z rotation.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            string data = string.Empty;
            for (int i = 0; i < mWoods.Count; i++)
            {
                float oty = mTool.mRtran.anchoredPosition.y - mWoods[i].mResetPos.y- mTool.mM.rectTransform.sizeDelta.y;
                data += oty + "   " + mTool.mR.transform.localEulerAngles.z  + "\n";
            }

            Debug.Log(data);
        }
    }
}
