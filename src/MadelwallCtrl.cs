/*
 * Builds a wall of 39 medal slots inside a scrolling container. Start stretches the panel to the
 * screen size and calls Init. Init asks the server for the user's earned medals, puts them first
 * and fills the rest with unearned medal numbers in ascending order. It then creates one prefab
 * item per medal, except for five numbers that are skipped. Clicking an item shows its sprite, its
 * description and whether it is earned, and both the get button and ClkReturn lead back to a pack
 * scene chosen from the stored game type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MadelwallCtrl : SceneBase
{
    public GameObject prefab;

    private static Action dfk;

    public Button m_GetMedalBtn;

    public Image m_MedalImg;

    public Text m_StateTxt;

    public Text m_MsgTxt;

    public Transform m_MedalTrans;

    /// <summary>
    /// 服务器获取的勋章数据
    /// </summary>
    private List<Medal> medals = new List<Medal>();

    /// <summary>
    /// 生成的本地勋章数据
    /// </summary>
    private List<Medal> MedalList = new List<Medal>();

    /// <summary>
    /// 勋章列表实例
    /// </summary>
    private List<MadalwallItem> madalwallItems = new List<MadalwallItem>();

    void Start()
    {
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        this.gameObject.transform.Find("bg").GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

        Init();
    }

    /// <summary>
    /// 初始化本地勋章数据
    /// </summary>
    void Init()
    {
        // Builds the full catalogue of placeholder medals numbered 0 to 38, which is the source
        // for filling unearned slots below.
        for (int i = 0; i < 39; i++)
        {
            Medal _medal = new Medal();
            _medal.MedalNo = i;
            medals.Add(_medal);
        }


        // Init uses the result straight away, so it waits on this call. A null result or a Code
        // other than 1 leaves MedalList empty.
        toc_default<List<Medal>> medals_result = ServerManager.Instance.Get<List<Medal>>(ServerUrl.GetMedalData.Trim(), tos_default.New().AddUserId());
        if (medals_result != null && medals_result.Code == 1)
        {
            Debug.Log("有数据返回");
            //需要存储的勋章
            MedalList = medals_result.Data;
        }
        else
        {
            Debug.Log("无勋章数据返回,本地数据初始化");
        }
        // preCount is the number of earned medals from the server. After the reordering below, the
        // first preCount entries of MedalList are exactly those medals, and the i < preCount test
        // depends on this.
        int preCount = this.MedalList.Count;
        Debug.Log("preCount:" + preCount);
        // With no earned medals, medal 0 is added so the list is not empty. Because preCount stays
        // 0, it is still shown as unearned.
        if (MedalList.Count < 1)
        {
            MedalList.Add(medals[0]);
        }
        //勋章数据处理：如果后台数据有数据则读取后台的，如果没有则读取本地的
        List<int> a_MedalList = new List<int>();
        List<int> medal = new List<int>();
        for (int i = 0; i < MedalList.Count; i++)
        {
            a_MedalList.Add(MedalList[i].MedalNo);
        }
        for (int i = 0; i < medals.Count; i++)
        {
            medal.Add(medals[i].MedalNo);
        }

        int j = 0;
        // Appends catalogue numbers that are not yet present until there are 39 entries. For
        // example, server data [5,2] becomes [5,2,0,1,3,4,6,...,38].
        while (a_MedalList.Count < 39)
        {
            if (!a_MedalList.Contains(medal[j]))
            {
                a_MedalList.Add(medal[j]);
            }
            j++;
        }
        //生成本地勋章数据
        MedalList.Clear();
        foreach (var _MedalList in a_MedalList)
        {
            Medal _Medal = new Medal();
            _Medal.MedalNo = _MedalList;
            MedalList.Add(_Medal);
        }
        //根据勋章数据生成勋章列表
        for (int i = 0; i < MedalList.Count; ++i)
        {
            int num = MedalList[i].MedalNo;
            // These five medal numbers get no item on the wall, but they still use up an index i.
            // As a result, item names and the preCount test follow the position in MedalList, not
            // the count of items.
            if (num == 27 || num == 30 || num == 33 || num == 34 || num == 38)
            {
                continue;
            }
            GameObject madalItem = GameObject.Instantiate(prefab);
            madalItem.name = "medalItem" + i;
            madalItem.transform.parent = m_MedalTrans;
            madalItem.transform.localEulerAngles = Vector3.zero;
            madalItem.transform.localScale = Vector3.one * 0.85f;
            MadalwallItem medalItem = madalItem.GetComponent<MadalwallItem>();
            medalItem.Index = MedalList[i].MedalNo;
            medalItem.Init();
            if (i < preCount)
            {
                medalItem.mMedalImg.sprite = ResManager.GetSprite("medal_sprite", MedalList[i].MedalNo.ToString(), LoadResourcesEnum.Ab);
                medalItem.isGetState = true;
                medalItem.mLockBtn.gameObject.SetActive(false);
            }
            else
            {
                medalItem.mMedalImg.enabled = false;
            }
            madalwallItems.Add(medalItem);
            // Each item raises ItemEvent with itself as the argument, which routes to
            // ClkMedalItem.
            medalItem.ItemEvent += ClkMedalItem;

        }
        float hightTrans = (float)Math.Ceiling((1.0f * MedalList.Count));
        hightTrans = hightTrans / 3;
        Debug.Log("hightTrans:" + (float)Math.Ceiling((1.0f * MedalList.Count / 3f)));
        // The height is the count divided by 3, times 185 per row. With 39 medals this is 39 / 3 =
        // 13 rows, and 13 * 185 = 2405.
        float h = hightTrans * 185;
        Debug.Log("h高度：" + h);
        m_MedalTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f, h);
        //添加领取勋章监听
        m_GetMedalBtn.onClick.AddListener(ClkGetMedal);
        //默认选中第一个
        ClkMedalItem(madalwallItems[0]);

        // The prefab is destroyed after cloning, so Init must not run again.
        GameObject.Destroy(prefab);
    }




    private void ClkMedalItem(MadalwallItem madalItem)
    {
        Debug.Log("当前勋章索引:" + madalItem.Index);
        // config_medals is looked up by the medal number, not by the item's position.
        string msg = FormManager.config_medals[madalItem.Index].m_des;

        m_MedalImg.sprite = ResManager.GetSprite("medal_sprite", madalItem.Index.ToString(), LoadResourcesEnum.Ab);
        m_MsgTxt.text = msg;
        if (madalItem.isGetState)
        {
            m_StateTxt.text = "<color=green>已获得</color>";
            m_GetMedalBtn.gameObject.SetActive(false);
        }
        else
        {
            m_StateTxt.text = "<color=red>未获得</color>";
            m_GetMedalBtn.gameObject.SetActive(true);
        }
    }
    private void ClkGetMedal()
    {
        ClkReturn();
    }
    public void ClkReturn()
    {
        SoundManager.instance.PlayShort("button_down");

        // The scene switch runs 0.2 s after the click sound starts.
        RuntimeInvoke.InvokePlay(0.2f, () =>
        {
            // Game type 2 opens Threepack and 1 opens Twopack. Any other value opens nothing, and
            // GetGameType returns 1 when no value is stored.
            switch (PrefsPort.GetGameType())
            {
                case 2:
                    SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
                    break;
                case 1:
                    SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
                    break;
            }
        });

    }
}
