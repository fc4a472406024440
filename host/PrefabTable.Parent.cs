/*
 * Builds the scene descriptions of the parent centre, shop, feedback, medal wall and three popups
 * as string arrays. Each array opens with the prefab's resource path and its root script, then
 * lists children, references and clicks. ParentEntries yields one array per prefab: four come from
 * builder methods and three are inline lists. The builders join path prefixes with small tables
 * and use ParentButton for buttons, so a renamed child must be renamed in every entry whose path
 * reaches it.
 */
using System.Collections.Generic;

// Scene data kept from the absent prefabs of the parent centre, feedback, medal wall, shop and their popups: scripts, laid-out children ("+path:Type(field=value)"),
// editor references ("@[path:]Type.field=target") and editor-wired clicks ("path=Method", "path=Method(arg)").
public static partial class PrefabTable
{
    /// <summary>
    /// Yields seven arrays, one per prefab; each is built only when the enumeration reaches it.
    /// </summary>
    static IEnumerable<string[]> ParentEntries()
    {
        yield return StudyInfoPrefab();
        yield return ShopPrefab();
        yield return FeedbackPrefab();
        yield return MedalWallPrefab();
        // Popups whose scripts add their own listeners (LockChild, PayMent, ModifyInfo, PayGame) or make their own
        // parts (About) need no more than their script; these are wired in the editor.
        yield return new[] { "online_prefab/JoinActivity", "PopJoinActivityCtrl", "+bg:Image", "+title:Text(text=参加活动解锁课程)",
            "+join:Image,Button", "+join/Text:Text(text=参加活动)", "+buy:Image,Button", "+buy/Text:Text(text=购买课程)", "+close:Image,Button",
            "join=ClkJoinActivity", "buy=ClkBuyCourse", "close=ClkClose" };
        // The six course lines are appended after the literal, which is why this array is built as
        // a List and copied with ToArray before it is yielded.
        var convert = new List<string> { "online_prefab/ActivityConvert", "PopActvityCovert", "+bg:Image", "+title:Text", "+courses",
            "+close:Image,Button", "close=ClkClose", "@PopActvityCovert.m_TitleTxt=title", "@PopActvityCovert.m_ContantTxtsPart=courses" };
        // Gives the texts courses/0 to courses/5 under the "courses" holder that m_ContantTxtsPart
        // points at.
        for (int i = 0; i < 6; i++) convert.Add("+courses/" + i + ":Text");
        yield return convert.ToArray();
        // The agree tick starts unticked: ClkAgree and ClkTakePhone read its sprite's name.
        yield return new[] { "online_prefab/CancelAccount", "PopCancelAccount", "+plane:Image", "+plane/text:Text(text=注销账号后，账号的全部信息将被清除且无法恢复)",
            "+plane/agree:Image(sprite=edit_radio_unselect),Button", "+plane/agree/Text:Text(text=我已阅读了解风险)", "+plane/call:Image,Button",
            "+plane/call/Text:Text(text=联系客服注销)", "+close:Image,Button", "plane/agree=ClkAgree", "plane/call=ClkTakePhone", "close=ClkClose" };
    }

    /// <summary>
    /// Appends up to three entries. For example, ("exit/yes", "确定", "ClkYes") gives
    /// "+exit/yes:Image,Button", "+exit/yes/Text:Text(text=确定)" and "exit/yes=ClkYes". A null label
    /// leaves out the Text child and a null method leaves out the click.
    /// </summary>
    static void ParentButton(List<string> e, string path, string label, string method)
    {
        e.Add("+" + path + ":Image,Button");
        if (label != null) e.Add("+" + path + "/Text:Text(text=" + label + ")");
        if (method != null) e.Add(path + "=" + method);
    }

    // Parent centre: the tab buttons, the four planes in the scroll view (the order plane with its row template) and
    // the logout frame, shown only from the user page.
    static string[] StudyInfoPrefab()
    {
        // p is the scroll view's viewport, which holds the four planes; o is the order row
        // template under it, so each row entry needs only its relative path.
        const string p = "Plane/Scroll View/Viewport/", o = p + "order/prefab/";
        var e = new List<string> { "online_prefab/study_info", "StudyInfoCtl", "+bg:RawImage", "+UI", "+UI/btnparent",
            "+Plane", "+Plane/Scroll View:ScrollRect", "+Plane/Scroll View/Viewport:Image", "@StudyInfoCtl.mScrollRect=Plane/Scroll View" };
        // Each tab is {child name, label, click method, StudyInfoCtl field}. "return" has no
        // label, so it gets no Text child; "account" has no field, so it is clicked but not
        // referenced.
        string[][] tabs = { new[] { "return", null, "ClkReturn", "mBtnReturn" }, new[] { "setting", "设置", "ClkSetting", "mBtnSetting" },
            new[] { "order", "我的订单", "ClkOrder", "mBtnOrder" }, new[] { "report", "学习报告", "ClkReport", "mBtnReport" },
            new[] { "user", "家长中心", "ClkUser", "mBtnUser" }, new[] { "account", "客服反馈", "ClkAccount", null } };
        foreach (var t in tabs)
        {
            // For "order" this adds the button, its 我的订单 label, the ClkOrder click and then
            // "@StudyInfoCtl.mBtnOrder=UI/btnparent/order".
            ParentButton(e, "UI/btnparent/" + t[0], t[1], t[2]);
            if (t[3] != null) e.Add("@StudyInfoCtl." + t[3] + "=UI/btnparent/" + t[0]);
        }

        // The setting plane must come before its toggles so that their paths have a parent.
        e.Add("+" + p + "setting:StudyInfo_Setting");
        string[] speeds = { "2个游戏", "3个游戏", "4个游戏", "5个游戏" }, times = { "10分钟", "20分钟", "30分钟", "不限" };
        // speeds and times are read with the same index, so speed/i and time/i are paired by
        // position; i = 3 gives the labels 5个游戏 and 不限.
        for (int i = 0; i < 4; i++)
        {
            e.Add("+" + p + "setting/speed/" + i + ":Image,Toggle"); e.Add("+" + p + "setting/speed/" + i + "/Label:Text(text=" + speeds[i] + ")");
            e.Add("+" + p + "setting/time/" + i + ":Image,Toggle"); e.Add("+" + p + "setting/time/" + i + "/Label:Text(text=" + times[i] + ")");
        }
        // Each item is "child:label" split on ':', so a label must not contain a colon;
        // "music:背景音乐" gives setting/music labelled 背景音乐.
        foreach (var t in new[] { "guide:引导页", "music:背景音乐", "pattern:模式切换" })
        {
            e.Add("+" + p + "setting/" + t.Split(':')[0] + ":Image,Toggle");
            e.Add("+" + p + "setting/" + t.Split(':')[0] + "/Label:Text(text=" + t.Split(':')[1] + ")");
        }

        e.AddRange(new[] { "+" + p + "report:StudyInfo_Report", "+" + p + "report/time:Text", "+" + p + "report/days:Text", "+" + p + "report/list" });

        // Unlike the tab buttons, the user plane's three buttons are given no method, so this
        // table wires no click on them.
        e.AddRange(new[] { "+" + p + "user:StudyInfo_User", "+" + p + "user/head:Image" });
        foreach (var f in new[] { "name", "sex", "birthday", "phone" }) e.Add("+" + p + "user/" + f + ":Text");
        ParentButton(e, p + "user/modify", "修改信息", null);
        ParentButton(e, p + "user/exit", "退出登录", null);
        ParentButton(e, p + "user/cancel_account", "注销账号", null);

        // An order row: time and number, wait label, the package (icon, title, content, message, price, count),
        // description, totals, pay (or delete) and cancel.
        e.AddRange(new[] { "+" + p + "order:StudyInfo_Order", "+-" + p + "order/prefab:Image,StudyInfo_Order_Item", "+" + o + "mid/icon:RawImage",
            "+" + o + "down/money0:Text", "+" + o + "down/btnPay:Image", "+" + o + "down/btnPay/Text:Text", "+" + o + "down/btnCancel:Image,Button",
            "+" + o + "down/btnCancel/Text:Text(text=取消订单)", o + "down/btnPay=ClkPay", o + "down/btnCancel=ClkCancelOrder" });
        // Each row is {StudyInfo_Order_Item field, path under the template}. The loop below
        // creates each as a Text and points the field at it.
        string[][] rows = { new[] { "up_textCreateTime", "up/time" }, new[] { "up_textWaitPay", "up/waitpay" }, new[] { "mid_textTitle", "mid/title" },
            new[] { "mid_textMoney", "mid/money" }, new[] { "mid_textNumber", "mid/number" }, new[] { "mid_ContTxt", "mid/content" },
            new[] { "mid_MsgTxt", "mid/message" }, new[] { "descrip_Txt", "descrip" }, new[] { "down_AllGoods", "down/allgoods" },
            new[] { "down_textAllMoney", "down/allmoney" } };
        // Uses the "@path:Type.field" form to address the item script on the template. For
        // "up_textCreateTime" this gives "@Plane/Scroll
        // View/Viewport/order/prefab:StudyInfo_Order_Item.up_textCreateTime=Plane/Scroll
        // View/Viewport/order/prefab/up/time".
        foreach (var r in rows) { e.Add("+" + o + r[1] + ":Text"); e.Add("@" + p + "order/prefab:StudyInfo_Order_Item." + r[0] + "=" + o + r[1]); }
        // These four targets were created with the row template above, so only the reference is
        // added; each item is split at '=' into field and relative path.
        foreach (var r in new[] { "down_textPay=down/btnPay/Text", "down_btnPay=down/btnPay", "mid_icon=mid/icon", "down_btnCancel=down/btnCancel" })
            e.Add("@" + p + "order/prefab:StudyInfo_Order_Item." + r.Split('=')[0] + "=" + o + r.Split('=')[1]);

        // Splits "plane:field" at ':', giving for example "@StudyInfoCtl.mPlaneOrder=Plane/Scroll
        // View/Viewport/order".
        foreach (var t in new[] { "setting:mPlaneSetting", "order:mPlaneOrder", "report:mPlaneReport", "user:mPlaneUser" })
            e.Add("@StudyInfoCtl." + t.Split(':')[1] + "=" + p + t.Split(':')[0]);

        // The logout frame starts inactive and sits outside the scroll view; its yes and no
        // buttons are added next.
        e.AddRange(new[] { "+-exit:Image,StudyInfo_Exit", "+exit/text:Text(text=确定要退出登录吗？)", "@StudyInfoCtl.mPlaneExit=exit" });
        ParentButton(e, "exit/yes", "确定", "ClkYes");
        ParentButton(e, "exit/no", "取消", "ClkNo");
        return e.ToArray();
    }

    // Shop: the package list (item template with its buy button) and the package page (header with the lesson-count
    // toggles, tail of detail pictures, picture list of a column, the two buy buttons), the back button.
    static string[] ShopPrefab()
    {
        // t is the inactive item template in the package list; c is the content of the package
        // page.
        const string t = "ShopRoot/Viewport/Content/prefab", c = "GoodsRoot/Viewport/Content/";
        var e = new List<string> { "online_prefab/shop", "ShopCtl", "+bg:RawImage", "+ShopRoot:ScrollRect", "+ShopRoot/Viewport:Image",
            "+ShopRoot/Viewport/Content", "+-" + t + ":Image,ShopItem", "+" + t + "/bg:Image", "+" + t + "/pic:RawImage", "+" + t + "/buynum:Image",
            "+" + t + "/buynum/Text:Text", "+" + t + "/title:Text", "+" + t + "/price:Text", "+" + t + "/originalprice:Text", "+" + t + "/line:Text",
            t + "/btnBuy=ClkBuy" };
        // The ClkBuy click for this button is already in the list above, so ParentButton is given
        // no method here.
        ParentButton(e, t + "/btnBuy", "立即购买", null);
        // Splits each "field=relative path" at '=' and addresses the ShopItem script on the
        // template, like the order rows above.
        foreach (var f in new[] { "mBg=bg", "mUrlPic=pic", "mBuyNum=buynum/Text", "mTitle=title", "mPrice=price", "mOriginalPrice=originalprice", "mLine=line", "mBtnBuy=btnBuy" })
            e.Add("@" + t + ":ShopItem." + f.Split('=')[0] + "=" + t + "/" + f.Split('=')[1]);

        e.AddRange(new[] { "+GoodsRoot:ScrollRect", "+GoodsRoot/Viewport:Image", "+GoodsRoot/Viewport/Content", "+" + c + "head:Image", "+" + c + "head/bg:Image",
            "+" + c + "head/pic0:RawImage", "+" + c + "head/Title:Text", "+" + c + "head/Contain:Text(text=课程内容)", "+" + c + "head/layout",
            "+" + c + "head/ContainTxt:Text(text=选择课时)", "+" + c + "head/layoutcourse", "+" + c + "tail:Image", "+" + c + "tail/title:Text(text=课程详情)",
            "+" + c + "tail/bg:Image", "+" + c + "picture_list" });
        // Four lesson-content cells, each an Image with a Text child.
        for (int i = 0; i < 4; i++) { e.Add("+" + c + "head/layout/" + i + ":Image"); e.Add("+" + c + "head/layout/" + i + "/Text:Text"); }
        // Five lesson-count choices, each a Toggle whose text child is named Label rather than
        // Text.
        for (int i = 0; i < 5; i++) { e.Add("+" + c + "head/layoutcourse/" + i + ":Image,Toggle"); e.Add("+" + c + "head/layoutcourse/" + i + "/Label:Text"); }
        ParentButton(e, "GoodsRoot/ButtonType0", "立即购买", null);
        e.AddRange(new[] { "+GoodsRoot/ButtonType1:Image", "+GoodsRoot/ButtonType1/new_price:Text", "+GoodsRoot/ButtonType1/new_price/old_price:Text" });
        ParentButton(e, "GoodsRoot/ButtonType1/Button", "立即购买", null);
        // The back button has neither label nor click; it is reached through mBtnBack.
        ParentButton(e, "btnBack", null, null);
        // Each item is already "field=path", so it is appended to "@ShopCtl." without splitting.
        foreach (var f in new[] { "mBtnBack=btnBack", "mBtnType0=GoodsRoot/ButtonType0", "mBtnType1=GoodsRoot/ButtonType1", "mBg=bg", "mShopRoot=ShopRoot", "mGoodsRoot=GoodsRoot" })
            e.Add("@ShopCtl." + f);
        return e.ToArray();
    }

    // Feedback: the two tabs (questions shown first, the chat hidden), the question template, the chat's list,
    // input, send and camera buttons. The chat plane carries the name the phone's callbacks are sent to.
    static string[] FeedbackPrefab()
    {
        // q is the questions plane and k is the chat plane, which starts inactive and whose name
        // is kept as written.
        const string q = "plane/0/", k = "plane/FeedBackTalk_CallbackAndroid/";
        // The tabs pass 0 and 1 to the same ClkTag. The question row's click sits on its "up"
        // child, and the chat's InputField gets its text component through
        // "@path:InputField.m_TextComponent".
        var e = new List<string> { "online_prefab/feedback", "FeedBackCtl", "+bg:RawImage", "+tag0:Image", "+tag1:Image", "tag0=ClkTag(0)", "tag1=ClkTag(1)",
            "@FeedBackCtl.mTag0=tag0", "@FeedBackCtl.mTag1=tag1", "+plane", "+plane/0:FeedBackQuestion", "+" + q + "Scroll View:ScrollRect",
            "+" + q + "Scroll View/Viewport:Image", "+" + q + "Scroll View/Viewport/Content", "+-" + q + "Scroll View/Viewport/Content/prefab:FeedBackQuestionItem",
            "+" + q + "Scroll View/Viewport/Content/prefab/up:Image", "+" + q + "Scroll View/Viewport/Content/prefab/up/text:Text",
            "+" + q + "Scroll View/Viewport/Content/prefab/up/icon:Image",
            q + "Scroll View/Viewport/Content/prefab/up=OnClk", "@FeedBackCtl.mQuestion=plane/0",
            "+-plane/FeedBackTalk_CallbackAndroid:FeedBackTalk", "+" + k + "Scroll View:ScrollRect", "+" + k + "Scroll View/Viewport:Image",
            "+" + k + "Scroll View/Viewport/Content", "+" + k + "input:Image,InputField", "+" + k + "input/Text:Text",
            "@" + k + "input:InputField.m_TextComponent=" + k + "input/Text", "@FeedBackCtl.mTalk=plane/FeedBackTalk_CallbackAndroid",
            "@plane/FeedBackTalk_CallbackAndroid:FeedBackTalk.mInput=" + k + "input", "@plane/FeedBackTalk_CallbackAndroid:FeedBackTalk.mScroll=" + k + "Scroll View",
            "@plane/FeedBackTalk_CallbackAndroid:FeedBackTalk.mContext=" + k + "Scroll View/Viewport/Content" };
        // Send has a label but the camera button has none; both are wired to the chat plane's
        // script methods.
        ParentButton(e, k + "send", "发送", "ClkSend");
        ParentButton(e, k + "camera", null, "ClkCamera");
        ParentButton(e, "btnReturn", null, "ClkReturn");
        return e.ToArray();
    }

    // Medal wall: the big medal with its state and text, the get-medal button, the grid and its cell template
    // (lock and medal buttons, the medal image).
    static string[] MedalWallPrefab()
    {
        // Here the cell template "prefab" is not marked with "-", so it starts active.
        var e = new List<string> { "online_prefab/madelwall", "MadelwallCtrl", "+bg:RawImage", "+left:Image", "+left/medal:Image", "+left/state:Text",
            "+left/msg:Text", "+scroll:ScrollRect", "+scroll/Viewport:Image", "+scroll/Viewport/grid", "+prefab:Image,MadalwallItem", "+prefab/item:Image,Button",
            "+prefab/item/medal:Image", "+prefab/lock:Image,Button" };
        // The get-medal button gets a label but no click; it is reached through m_GetMedalBtn.
        ParentButton(e, "left/getmedal", "去获得", null);
        ParentButton(e, "btnReturn", null, "ClkReturn");
        // "prefab=prefab" points the controller's prefab field at the child of the same name. The
        // remaining items point its fields at the big medal's parts and at the grid.
        foreach (var f in new[] { "prefab=prefab", "m_GetMedalBtn=left/getmedal", "m_MedalImg=left/medal", "m_StateTxt=left/state", "m_MsgTxt=left/msg", "m_MedalTrans=scroll/Viewport/grid" })
            e.Add("@MadelwallCtrl." + f);
        // Splits each "field=path" at '=' and sets the cell script's lock, item and medal image,
        // with paths taken under prefab/.
        foreach (var f in new[] { "mLockBtn=lock", "mItemBtn=item", "mMedalImg=item/medal" })
            e.Add("@prefab:MadalwallItem." + f.Split('=')[0] + "=prefab/" + f.Split('=')[1]);
        return e.ToArray();
    }
}
