/*
 * Runs the happy farm scene: the player picks one of 11 numbered items, a writing view for that
 * number is loaded over a second background, and finishing it brings back the farm and flies in a
 * completion tag. Init is called one second after Start. Picks are ignored until then. mCurNum
 * holds the number being written, or -1 when none is open. The mIsAddStar flags are set through
 * AddStar, and the game-over panel appears only when all 11 are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * desc: 快乐农场游戏
 */
public class HappyFarmCtl : BaseScene {

    public  static HappyFarmCtl instance;   //!< 对象
    public   SoundManager      mSound;      // 声音管理器
    public   Transform         mLayer;      //!< 故事层
    public   RawImage          mBg1;        //!< 背景1
    public   RawImage          mBg2;        //!< 背景2
    /// <summary>
    /// -1 means no writing view is open. ShowWriteScene accepts a pick only in that state.
    /// </summary>
    private  int               mCurNum = -1;//!< 当前编号
    public   List<Transform>   mSuccessTag = new List<Transform>();    //!< 完成标记
    private  float             temp_p_angle;//!< 角度
    private  bool              mInit;       //!< 是否被初始化

    private void Awake()
    {
        instance = this;
        mSound   = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("happyfarm_sound");
    }

	// Use this for initialization
    void Start()
    {
        mSceneType = SceneEnum.HappyFarm;   // 设置场景类型
        CallLoadFinishEvent();              // 加载完成
        Invoke("Init", 1.0f);

        transform.Find("mBg").GetComponent<RawImage>().texture = ResManager.GetTexture("happyfarm_texture", "bg_1");
	}

    private Vector3    temp_angle = Vector3.zero;//!< 角度
    /// <summary>
    /// One flag per number 0 to 10. callbackOver checks all 11, so its length has to match the
    /// number of items.
    /// </summary>
    private List<bool> mIsAddStar = new List<bool>(){false, false, false, false, false, false, false, false, false, false, false};

    // Update is called once per frame
	void Update () 
    {
        // The phase grows by 0.15 each frame and the sine is scaled by 10, so every shown tag
        // swings between -10 and +10 degrees on z.
        temp_p_angle += 0.15f;
        temp_angle.z  = Mathf.Sin(temp_p_angle) * 10.0f;
        for (int i = 0; i < mSuccessTag.Count; ++i)
        {
            mSuccessTag[i].localEulerAngles = temp_angle;
        }
    }
    /**
     * @brief 重置
     */
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        // Clearing the star flags and hiding the tags restarts the round. The game-over panel gets
        // this method as its callback.
        for (int i = 0; i < mIsAddStar.Count; ++i) mIsAddStar[i] = false;
        for (int i = 0; i < mSuccessTag.Count; ++i) mSuccessTag[i].gameObject.SetActive(false);
        Debug.LogError("Reset");
        mSound.PlayTipDefaultAb("规则" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    public void Init()
    {
        Reset();
        SoundManager.instance.PlayBg("bgmusic_loop9", "bgmusic_loop9");
        mInit = true;
    }

    //!< 游戏逻辑
    public void ShowWriteScene(int num)
    {
        // A pick is rejected while another number is open or before Init has run. Without this, a
        // second click could load a second view and overwrite mCurNum.
        if (mCurNum > -1 || !mInit) return;

        mCurNum = num;
        mSound.PlayShort("按钮0", 1.0f);
        Invoke("InvokeShowWrite", 0.5f);
    }
    /**
     * @brief 实例化写字界面
     */
    public void InvokeShowWrite()
    {
        if (null == mBg2)
        {            
            mBg2 = UguiMaker.newRawImage("mBg2", transform, "happyfarm_texture", "bg_2", true);
            // Taking mLayer's sibling index puts the new background just before mLayer, so it
            // draws behind the writing view.
            mBg2.transform.SetSiblingIndex(mLayer.transform.GetSiblingIndex());
            mBg2.rectTransform.sizeDelta = new Vector2(1734, 960);
        } 
        else mBg2.gameObject.SetActive(true);

        // The prefab is named after the number, for example item 3 loads prefab "3", and it is
        // parented to mLayer.
        HappyFarmWrite write = UguiMaker.InitGameObj(ResManager.GetPrefab("happyfarm_prefab", mCurNum.ToString())
                                                     , mLayer, mCurNum.ToString()).GetComponent<HappyFarmWrite>();
        SoundManager.instance.PlayBg("bgmusic_loop0", "bgmusic_loop0");
    }
    /**
     * @brief 完成本游戏逻辑
     */
    public void callbackOver()
    {
        SoundManager.instance.PlayBg("bgmusic_loop9", "bgmusic_loop9");
        // mCurNum has to be read here and on the next two lines, before it is set back to -1.
        transform.Find("farm/" + mCurNum).SetAsLastSibling();
        mSuccessTag[mCurNum].gameObject.SetActive(true);
        StartCoroutine(TShowTag(mSuccessTag[mCurNum]));
        mCurNum = -1;
        
        mBg2.gameObject.SetActive(false);

        bool isOver = true;
        for (int i = 0; i <= 10; ++i)
        {
            if (!mIsAddStar[i])
            {
                isOver = false;
                break;
            }
        }

        // A correct answer is counted on every completion, even when the star for that number was
        // already recorded.
        GlobalParam.AddQuesCorrect();
        if (isOver)
            GameOverCtl.GetInstance().Show(11, Reset);
        else
            mSound.PlayTipDefaultAb("规则" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    IEnumerator TShowTag(Transform tag)
    {
        Vector3 pos2 = tag.localPosition;
        // The offset points from the tag toward the world origin, ignoring z.
        Vector3 pos3 = Vector3.zero - tag.position;
        pos3.z = 0;
        // The tag starts 1500 units from its resting spot along that direction.
        Vector3 pos1 = pos3.normalized * 1500.0f + tag.localPosition;
        for (float i = 0f; i < 1f; i += 0.025f)
        {
            // Over about 40 steps of 0.025, the scale goes from 1 up to 3 at the midpoint and back
            // to 1. Meanwhile the position eases out toward the resting spot.
            var p = Mathf.Sin(Mathf.PI * i) * 2.0f + 1.0f;
            tag.localScale = new Vector3(p, p, 1);

            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            tag.localPosition = Vector3.Lerp(pos1, pos2, p);
            yield return new WaitForSeconds(0.01f);
        }
        // These snap to the exact end values, since the loop stops before i reaches 1.
        tag.localPosition = pos2;
        tag.localScale = Vector3.one;
        HappyFarmCtl.instance.mSound.PlayShort("按钮点击正确");
    }

    public void AddStar(int play_current_number)
    {
        // Each number adds a star to the title bar at most once.
        if (!mIsAddStar[play_current_number])
        {
            TopTitleCtl.instance.AddStar();
            mIsAddStar[play_current_number] = true;
        }
    }
}
