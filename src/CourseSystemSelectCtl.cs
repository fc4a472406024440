/*
 * Shows the course-system selection popup. Open fetches course titles and contents from the
 * server, places and scales the two panels by screen shape, fills one toggle per
 * CourseSystemSelectItem child and subscribes to each item's click event. Choosing a course or
 * skipping (treated as course 0) closes the popup first. It then stores the course for tourists
 * (userid -1), refreshes TwoPackCtl if present, and opens the activity popup when exchange is set.
 * The mini-program button hands off to Android unless WeChat is reported missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CourseSystemSelectCtl : PopBase
{
    struct MessageData
    {
        public int Id;
        public string Title;
        public string Content;
    }

    public override void Open()
    {
        Debug.Log("LoginCtrl: wechat api install state:" + Global.instance.payApiApkState + "     "+ Global.instance.payWeChatApkState);
        if (StudentInfo.Get().userid == -1)
        {
            TipServer.Create().SetMsg("试用课程仅能选择某一阶段的3节课试用");
        }

        List<MessageData> messageData = new List<MessageData>();
        toc_default<List<MessageData>> ret = ServerManager.Instance.Get<List<MessageData>>(ServerUrl.CourseSystem);
        // Any null response or a Code other than 1 returns before layout, button listeners or item
        // subscriptions are set up.
        if (ret != null && ret.Code == 1)
        {
            messageData = ret.Data;
        }
        else
        {
            Debug.Log("返回错误信息");
            return;
        }

        //遮挡背景
        Image image = GameObject.Find("mMask").GetComponent<Image>();
        // The mask is found by name anywhere in the scene and turned 80% opaque black behind the
        // popup.
        image.color = new Color(0, 0, 0, 0.8f);

        float smallOffset_x = 0;
        float bigOffset_x = 0;

        // Offsets are fractions of Common.gWidth. The first branch shifts the panels less to the
        // left (-0.26) and less to the right (0.15) than the second.
        if (Screen.width / Screen.height * 1.0f >= 2)
        {
            smallOffset_x = -0.26f;
            bigOffset_x = 0.15f;
        }
        else
        {
            smallOffset_x = -0.32f;
            bigOffset_x = 0.16f;
        }

        Image smallPrograme = transform.Find("UI/smallprogram").GetComponent<Image>();
        // The offset becomes a pixel x anchor. For example, with gWidth 1280 and -0.32 the
        // mini-program panel sits at (int)(-409.6) = -409, 30 px below centre.
        smallPrograme.transform.GetComponent<RectTransform>().SetAnchor(AnchorPresets.MiddleCenter, (int)(Common.gWidth * smallOffset_x), -30);
        smallPrograme.transform.GetComponent<RectTransform>().SetPivot(PivotPresets.MiddleCenter);

        Image content = transform.Find("UI/content").GetComponent<Image>();
        content.transform.GetComponent<RectTransform>().SetAnchor(AnchorPresets.MiddleCenter, (int)(Common.gWidth * bigOffset_x), -30);
        content.transform.GetComponent<RectTransform>().SetPivot(PivotPresets.MiddleCenter);

        Debug.Log(Screen.width * 1.0f / Screen.height + "      " + (1.8f-0.3f));
        // A float ratio of 1.6 or less (1024x768 gives 1.33) shrinks both panels to 90%.
        if (Screen.width * 1.0f / Screen.height <= 1.6f)
        {
            smallPrograme.transform.localScale = Vector3.one * 0.9f;
            content.transform.localScale = Vector3.one * 0.9f;
        }

        //注册“跳过”按钮事件
        Button button = transform.Find("UI/Button").GetComponent<Button>();
        button.onClick.AddListener(delegate () { OnClkSkip(); });

        //小程序
        transform.Find("UI/smallprogram/button").GetComponent<Button>().onClick.AddListener(
            delegate () { this.OnOpenSmallProgram(); }
            );

        // Items, toglayout children t1, t2, … and messageData are paired by position, so the
        // response must hold at least as many entries as there are items or indexing throws.
        CourseSystemSelectItem[] csItems = transform.GetComponentsInChildren<CourseSystemSelectItem>();
        for (int index = 0; index < csItems.Length; index++)
        {
            transform.Find(string.Format("UI/content/toglayout/{0}/Label", "t" + (index + 1).ToString())).GetComponent<Text>().text = messageData[index].Title;
            transform.Find(string.Format("UI/content/toglayout/{0}/Text", "t" + (index + 1).ToString())).GetComponent<Text>().text = messageData[index].Content;
            // Each title is also stored under coursedata1, coursedata2, … so it persists after the
            // popup is destroyed.
            PlayerPrefs.SetString("coursedata" + (index + 1).ToString(), messageData[index].Title);
            // The handler receives the item's own index field, not this loop index.
            csItems[index].CourseClkEvent += OnToggleChange;
        }
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    void OnToggleChange(int selectIndex)
    {
        Debug.Log("----------------" + selectIndex);
        PopUIManager.Close(PopEnum.CourseSelect);
        if(StudentInfo.Get().userid == -1)
        {
            //设置游客课程租
            StudentInfo.Get().SetTouristCoure(selectIndex);
        }
        if (TwoPackCtl.instance)
        {
            //改变年龄
            TwoPackCtl.instance.ReflushAge(selectIndex, false);
        }
        //刷新站点
        if (TwoPackCtl.instance)
        {
            TwoPackCtl.instance.FlushStation(selectIndex);
        }
        if(StudentInfo.Get().exchange)
        {
            PopUIManager.Open(PopEnum.ActivityConvert);
        }
    }

    /// <summary>
    /// Applies course 0 through the same steps as a selection, and also refreshes ThreePackCtl with
    /// item 0 when it exists.
    /// </summary>
    void OnClkSkip()
    {
        
        PopUIManager.Close(PopEnum.CourseSelect);
        if (StudentInfo.Get().userid == -1)
        {
            //设置游客课程租
            StudentInfo.Get().SetTouristCoure(0);
        }
        if (TwoPackCtl.instance)
        {
            //改变年龄
            TwoPackCtl.instance.ReflushAge(0, false);
        }
        
        if (ThreePackCtl.instance)
        {
            ThreePackCtl.instance.FlushItem(0);
        }
        //刷新站点
        if (TwoPackCtl.instance)
        {
            TwoPackCtl.instance.FlushStation(0);
        }
        if (StudentInfo.Get().exchange)
        {
            PopUIManager.Open(PopEnum.ActivityConvert);
        }
    }

    void OnOpenSmallProgram()
    {
        Debug.Log("跳转小程序事件");
        // Only the NoWeCaht state stops here with an install prompt; every other state goes on to
        // the Android call.
        if(Global.instance.payWeChatApkState != null && Global.instance.payWeChatApkState == PayWeChatApkState.NoWeCaht)
        {
            Debug.Log("没有安装微信");
            TipServer.Create().SetMsg("请安装微信");
            return;
        }

        AndroidDataCtl.DoFromMainArr("OpenWeChatSmallProgram");
    }

    /// <summary>
    /// The native result is only logged, as in CallbackSmallProgram.
    /// </summary>
    public void OpenWeChatSmallProgramCallback(string result)
    {
        Debug.Log("CourseSystemSelectCtl OpenWeChatSmallProgramCallback:" + result);
    }

    public void CallbackSmallProgram(string result)
    {
        Debug.Log("CourseSystemSelectCtl CallbackSmallProgram:" + result);
    }
}
