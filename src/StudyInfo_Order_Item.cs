/*
 * Displays one order row and acts on it. SetData splits the package title on ';' into title,
 * content and message lines, and switches the row between its paid and unpaid looks. Start
 * downloads the icon once data with an IconUrl is present. ClkCancelOrder confirms and deletes the
 * order, then rebuilds the whole order list, while ClkPay opens the payment popup for unpaid
 * orders.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyInfo_Order_Item : MonoBehaviour
{
    public toc_data_myorder data;

    public Text up_textCreateTime; //创建时间
    public Text up_textWaitPay; //等待付款
    public Text mid_textTitle; //商品标题
    public Text mid_textMoney; //每件商品的钱
    public Text mid_textNumber; //商品的数量
    public Text mid_ContTxt;
    public Text mid_MsgTxt;
    public Text down_AllGoods; //共几件商品
    public Text down_textAllMoney; //实付款 快捷支付 
    public Text down_textPay; //付款 字样 
    public Text descrip_Txt;
    public Image down_btnPay; //付款 按钮 
    public RawImage mid_icon; //商品 图片
    public Button down_btnCancel; //取消订单

    public void SetData(toc_data_myorder data)
    {
        // Segments map by position, so "A;B;C" sets title A, content B and message C; missing or
        // empty segments leave the label's prefab text.
        string[] student_Info = data.CurriculumPackageTitle.Split(';');

        /*up*/

        this.data = data;
        up_textCreateTime.text = data.PayTime + " 订单编号：" + data.OrderNumber;
        if (student_Info.Length > 0 && !string.IsNullOrEmpty(student_Info[0]))
        {
            mid_textTitle.text = student_Info[0];
        }
        if (student_Info.Length > 1 && !string.IsNullOrEmpty(student_Info[1]))
        {
            mid_ContTxt.text = student_Info[1];
        }
        if (student_Info.Length > 2 && !string.IsNullOrEmpty(student_Info[2]))
        {
            mid_MsgTxt.text = student_Info[2];
        }
        /*mid*/
        mid_textMoney.text = data.price.ToString();
        mid_textNumber.text = "X" + data.PurchaseQuantity;
        down_AllGoods.text = "共" + data.PurchaseQuantity.ToString() + "件商品";
        if (!string.IsNullOrEmpty(data.Description))
        {
            descrip_Txt.text = data.Description;
        }

        /*down*/
        down_textAllMoney.text = "￥" + data.price.ToString();

        // Paid orders show the server's State, hide the cancel button and relabel the pay button
        // as delete in brown. Unpaid orders show a fixed waiting label, the cancel button and red
        // colours.
        if (data.IsPayment)
        {
            up_textWaitPay.text = data.State;
            down_btnCancel.gameObject.SetActive(false);
            down_textPay.text = "删除订单";
            down_textPay.color = new Color32(81, 59, 21, 255);
            down_btnPay.color = new Color32(81, 59, 21, 255);
            // This label is found by the path "down/money0", so the prefab must keep that child.
            transform.Find("down/money0").GetComponent<Text>().text = "已付款";
        }
        else
        {
            up_textWaitPay.gameObject.SetActive(true);
            down_btnCancel.gameObject.SetActive(true);
            up_textWaitPay.text = "等待支付";
            down_textPay.text = "付款";
            down_textPay.color = new Color32(255, 85, 96, 255);
            down_btnPay.color = new Color32(255, 85, 96, 255);
            transform.Find("down/money0").GetComponent<Text>().text = "需付款";
        }
    }

    /// <summary>
    /// 删除订单按钮
    /// </summary>
    public void ClkCancelOrder()
    {
        Debug.LogError("删除订单");
        SoundManager.instance.PlayShort("button_down");
        (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("是否删除订单？", "是", "否", () =>
        {
            SoundManager.instance.PlayShort("button_down");
            // The delete request runs synchronously and sends data.Id, the order record's Id, not
            // CurriculumPackageId.
            toc_default<int> toc = ServerManager.Instance.Post<int>(ServerUrl.DeleteOrder, tos_default.New().AddOrderId(data.Id));

            // A null reply only closes the dialog, with no message.
            if (null == toc)
            {
                PopUIManager.Close(PopEnum.YesNo);
                return;
            }
            if (toc.Code == 1)
            {
                // DestroyItems must run before Show, since Show fetches only when its list is
                // empty. The dialog closes only when the controller and order panel exist; on a
                // failed code it stays open and the server message is shown.
                if (null != StudyInfoCtl.instance && null != StudyInfoCtl.instance.mPlaneOrder)
                {
                    StudyInfoCtl.instance.mPlaneOrder.DestroyItems();
                    StudyInfoCtl.instance.mPlaneOrder.Show();

                    PopUIManager.Close(PopEnum.YesNo);
                }
            }
            else
            {
                TipServer.Create().SetMsg(toc.Message);
            }
        }, () =>
        {
            SoundManager.instance.PlayShort("button_down");
            PopUIManager.Close(PopEnum.YesNo);
        });
    }

    public void ClkPay()
    {
        if (!TipServer.NetAvailable()) return;

        // Paid orders only log here. Unpaid ones pass the package Id, the full unsplit title, the
        // price and the quantity to the payment popup.
        if (data.IsPayment)
        {
            Debug.LogError("点击取消支付");
        }
        else
        {
            Debug.LogError("点击支付");
            PopPayMent p0 = PopUIManager.Open(PopEnum.PayMent) as PopPayMent;
            p0.Flush(data.CurriculumPackageId, data.CurriculumPackageTitle, data.price, data.PurchaseQuantity);
        }
    }

    IEnumerator Start()
    {
        // Polls every 0.1 s until SetData supplies an IconUrl; a failed download keeps the icon's
        // prefab texture and only logs.
        while (null == data || string.IsNullOrEmpty(data.IconUrl))
        {
            Debug.Log("空iconHttp\n" + (null == data ? string.Empty : data.IconUrl));
            yield return new WaitForSeconds(0.1f);
        }

        WWW www = new WWW(data.IconUrl);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                mid_icon.texture = www.texture;
            }
            else
            {
                Debug.LogError(www.error + "/niconHttp = " + data.IconUrl);
            }
        }
    }
}
