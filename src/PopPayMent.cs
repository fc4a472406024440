/*
 * Handles paying for a course package. After opening, Flush must store the package id, title,
 * total price and quantity. Choosing WeChat or Alipay calls Pay with flag 1 or 2. Pay asks the
 * server for an order in a blocking call, and on success closes the popup and passes the order
 * fields to native code. This class never receives the payment result.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 支付弹窗：显示课程名和金额，选微信或支付宝后向服务器下单（PayAli_GetOrderInfo），
/// 再把支付参数交给原生的微信/支付宝支付；支付结果以服务器的购买状态为准。
/// </summary>
public class PopPayMent : PopBase
{
    int mCourseId;
    string mTitle;
    double mPrice;
    int mCount;

    public override void Open()
    {
        Button btn_wx = transform.Find("wechat").GetComponent<Button>();
        Button btn_ali = transform.Find("alipay").GetComponent<Button>();
        Button btn_close = transform.Find("close").GetComponent<Button>();
        btn_wx.onClick.RemoveAllListeners();
        btn_ali.onClick.RemoveAllListeners();
        btn_close.onClick.RemoveAllListeners();
        btn_wx.onClick.AddListener(ClkWeChat);
        btn_ali.onClick.AddListener(ClkAliPay);
        btn_close.onClick.AddListener(ClkClose);
    }

    public override void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 课程包ID、名称（可带富文本）、总价、课程数量
    /// </summary>
    public void Flush(int courseId, string title, double price, int count)
    {
        mCourseId = courseId;
        mTitle = title;
        mPrice = price;
        mCount = count;
        transform.Find("title").GetComponent<Text>().text = title;
        // Format "F" gives two decimals by default, so 99.5 is shown as ￥99.50.
        transform.Find("price").GetComponent<Text>().text = "￥" + price.ToString("F");
    }

    public void ClkWeChat()
    {
        SoundManager.instance.PlayShort("button_down");
        // Only WeChat is gated on the install state set by native code; Alipay goes straight to
        // Pay.
        if (Global.instance.payWeChatApkState == PayWeChatApkState.NoWeCaht)
        {
            TipServer.Create().SetMsg("请安装微信");
            return;
        }
        Pay(1);
    }

    public void ClkAliPay()
    {
        SoundManager.instance.PlayShort("button_down");
        Pay(2);
    }

    public void ClkClose()
    {
        SoundManager.instance.PlayShort("button_down");
        PopUIManager.Close(PopEnum.PayMent);
    }

    /// <summary>
    /// 下单：flag 1 微信，2 支付宝
    /// </summary>
    void Pay(int flag)
    {
        if (!TipServer.NetAvailable()) return;

        // The loading overlay covers only the blocking post, and it is hidden before any result is
        // checked.
        Global.Get().ShowLoading();
        toc_default<toc_data_wx_order_info> toc = ServerManager.Instance.Post<toc_data_wx_order_info>(ServerUrl.PayAli_GetOrderInfo,
            tos_default.New().AddCurriculumPackageId(mCourseId).AddPurchaseQuantity(mCount).AddSpbillCreateIP(GetIP()).AddFlag(flag).AddUserId());
        Global.Get().HideLoading();
        if (null == toc)
        {
            TipServer.Create().SetMsg("服务器错误");
            return;
        }
        if (toc.Code != 1)
        {
            TipServer.Create().SetMsg(toc.Message);
            return;
        }
        Debug.Log("下单成功：" + mTitle + " x" + mCount + " ￥" + mPrice + " prepayid=" + toc.Data.prepayid);
        PopUIManager.Close(PopEnum.PayMent);

        toc_data_wx_order_info d = toc.Data;
        // Both flags read the same order-info shape. The flag only picks the native method name,
        // and the seven fields are passed in this fixed order.
        AndroidDataCtl.DoFromMainArr(flag == 1 ? "WeChatPay" : "AliPay", d.appid, d.partnerid, d.prepayid, d.package, d.noncestr, d.timestamp, d.sign);
    }

    /// <summary>
    /// 本机 IPv4 地址（下单的 spbillCreateIP）
    /// </summary>
    static string GetIP()
    {
        // This returns the first non-loopback IPv4 address in interface order. If there is none,
        // for example only loopback and IPv6 addresses, it falls back to 127.0.0.1.
        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
            {
                if (ip.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ip.Address))
                    return ip.Address.ToString();
            }
        }
        return "127.0.0.1";
    }
}
