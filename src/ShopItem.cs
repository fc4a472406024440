/*
 * Renders one shop entry from a toc_data_shoplist record and handles its clicks. Flush stores the
 * record, wires the background click and fills in the title, price, a drawn strike line and the
 * buyer count, with layouts for ProductTypes 0 and 1. Start hides every child and polls until
 * Flush has supplied a record with an IconUrl. It then downloads the icon, sizes it to the type's
 * fixed width, reveals the children and re-applies visibility for the type. ClkBuy opens the
 * payment popup for unpaid type 0 items; Flush may run before or after Start begins, since Start
 * waits on mData.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 购物展示
/// </summary>
public class ShopItem : MonoBehaviour
{
    public RectTransform mRtran;//自身的RectTransform
    public Image mBg;
    public RawImage mUrlPic;//展示的图片
    public Button mBtnBuy;//购买按钮组
    public Text mBuyNum;

    public Text mTitle;
    public Text mPrice;
    public Text mOriginalPrice;
    public Text mLine;

    public toc_data_shoplist mData;//商品的数据

    /// <summary>
    /// Start invokes this only for ProductTypes 1, after the banner image has been resized; it may
    /// be left null.
    /// </summary>
    public Action funcFlushScorll;//箭头icon的监听方法，刷新滚动组件

    /// <summary>
    /// 刷新商品信息
    /// </summary>
    /// <param name="data">购物数据</param>
    /// <param name="list">价格列表</param>
    public void Flush(toc_data_shoplist data, List<string> list)
    {
        // The click lambda and Start both read mData, so it must be set before either fires; Start
        // keeps polling until it is non-null.
        mData = data;
        mRtran = gameObject.GetComponent<RectTransform>();

        // The background gets a Button on first use. Listeners are cleared on each call so
        // repeated Flush calls leave a single handler, and that handler reads mData at click time
        // rather than the data argument.
        Button btn = mBg.gameObject.GetComponent<Button>();
        if (null == btn)
        {
            btn = mBg.gameObject.AddComponent<Button>();
        }
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            if (!TipServer.NetAvailable()) return;

            // Id 5 hands a named command to AndroidDataCtl instead of opening the goods panel;
            // every other Id goes to ShopCtl.ShowGoodsPlane.
            if (mData.Id == 5)
            {
                AndroidDataCtl.DoFromMainArr("OpenWeChatSmallProgram");
            }
            else
            {
                Debug.LogError("点击商品");
                ShopCtl.instance.ShowGoodsPlane(mData);
            }
        });

        mBuyNum.text = data.BuyNum.ToString() + "人付款";
        // ProductTypes values other than 0 and 1 leave every element's visibility as it was.
        switch (data.ProductTypes)
        {
            case 0:
                mBuyNum.transform.parent.gameObject.SetActive(true);

                mTitle.gameObject.SetActive(true);
                mPrice.gameObject.SetActive(true);

                //具体课程（商品）
                mTitle.text = mData.Title;
                // Only Id 4 shows the buy button and formats its own Price with "F", which is
                // fixed-point using the culture's default decimals (e.g. 99.5 gives "99.50" with
                // two). Other Ids take the price string from list at index Id - 1, so Id 2 reads
                // list[1], and list must be long enough for every Id shown.
                if (data.Id == 4)
                {
                    mBtnBuy.gameObject.SetActive(true);
                    mPrice.alignment = TextAnchor.UpperLeft;
                    mPrice.text = "￥" + mData.Price.ToString("F");
                }
                else
                {
                    mPrice.text = list[data.Id - 1];
                    mBtnBuy.gameObject.SetActive(false);
                }
                mOriginalPrice.text = "原价:￥" + mData.OriginalPrice.ToString("F");
                // Builds a strike line of underscores as wide as the original-price text. One
                // underscore is measured and the count is the rounded width ratio, e.g. 123px /
                // 10px gives 12 underscores.
                mLine.text = "_";
                float width = mOriginalPrice.preferredWidth;
                float widthLine = mLine.preferredWidth;
                int intNum = (int)Mathf.Round(width / widthLine);
                mLine.text = string.Empty;
                for (int i = 0; i < intNum; i++)
                {
                    mLine.text += "_";
                }

                // Only the label of the buy button changes here; ClkBuy checks IsPay again and
                // shows a tip instead of the popup for paid items.
                if (data.IsPay)
                {
                    mBtnBuy.transform.Find("Text").GetComponent<Text>().text = "已购买";
                }
                else
                {
                    mBtnBuy.transform.Find("Text").GetComponent<Text>().text = "立即购买";
                }

                break;
            // Type 1 keeps only the image and the buyer count; Start later positions that count
            // and shows it once the image has loaded.
            case 1:
                mBtnBuy.gameObject.SetActive(false);

                mTitle.gameObject.SetActive(false);
                mPrice.gameObject.SetActive(false);
                mOriginalPrice.gameObject.SetActive(false);
                mLine.gameObject.SetActive(false);

                break;
        }
    }

    /// <summary>
    /// Plays the click sound. For unpaid ProductTypes 0 it then opens the PayMent popup with this
    /// item's Id, Title, Price and CanBugNumber; type 1 and paid items open nothing.
    /// </summary>
    public void ClkBuy()
    {
        SoundManager.instance.PlayShort("进去", 1);
        Debug.Log("当前购买情况mData.Id:     " + mData.Id + "     " + mData.Title + "      " + mData.Price + "    " + mData.BuyNum);
        if (mData.IsPay)
        {
            TipServer.Create().SetMsg("已购买");
        }
        else
        {
            switch (mData.ProductTypes)
            {
                case 0: //具体课程（商品）
                    PopPayMent p0 = PopUIManager.Open(PopEnum.PayMent) as PopPayMent;
                    p0.Flush(mData.Id, mData.Title, mData.Price, mData.CanBugNumber);
                    break;
                case 1: //专栏
                    break;
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine, and the item stays invisible (transparent background, all children
    /// inactive) until its icon has loaded.
    /// </summary>
    IEnumerator Start()
    {
        Image bg = gameObject.GetComponent<Image>();
        bg.color = Color.clear;
        //隐藏
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Polls every 0.1 s with no time limit; Flush must eventually supply a record whose
        // IconUrl is non-empty, or the item never appears.
        while (null == mData || string.IsNullOrEmpty(mData.IconUrl))
        {
            Debug.Log("IconUrl\n" + (null == mData ? string.Empty : mData.IconUrl));
            yield return new WaitForSeconds(0.1f);
        }

        WWW www = new WWW(mData.IconUrl);
        yield return www;

        // On a failed download the background stays transparent and the children stay hidden, but
        // the switch at the end still turns on the type's own elements.
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            switch (mData.ProductTypes)
            {
                case 0:
                    mUrlPic.texture = tex;
                    // Width is fixed at 479 and height keeps the texture's aspect, e.g. an 800×600
                    // texture gives 479×359.25.
                    mUrlPic.rectTransform.sizeDelta = new Vector2(479, 479f * tex.height / tex.width);
                    break;
                case 1:
                    mUrlPic.texture = tex;
                    // Type 1 is a banner 1040 wide with its aspect kept. The background is made
                    // transparent and given the image's size, so the clickable background covers
                    // the whole banner.
                    mUrlPic.rectTransform.sizeDelta = new Vector2(1040, 1040f * tex.height / tex.width);

                    mBg.color = Color.clear;
                    mBg.rectTransform.sizeDelta = mUrlPic.rectTransform.sizeDelta;

                    mBuyNum.text = mData.BuyNum.ToString() + "人付款";
                    // The badge is offset from the centre by half the image size minus 60 across
                    // and 18 up, e.g. a 1040×520 image gives (460, 242).
                    mBuyNum.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(mUrlPic.rectTransform.sizeDelta.x * 0.5f - 60, mUrlPic.rectTransform.sizeDelta.y * 0.5f - 18);
                    mBuyNum.transform.parent.gameObject.SetActive(true);

                    if (null != funcFlushScorll)
                    {
                        funcFlushScorll();
                    }
                    break;
            }

            // Children are revealed only at the end of the frame in which the resize happened.
            yield return new WaitForEndOfFrame();
            bg.color = Color.white;
            //显示
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
            Debug.LogError(www.error + "/niconHttp = " + mData.IconUrl);

        // Turning on every child above also re-enabled elements that Flush hides, so visibility is
        // set again for each type; for type 1 the buyer count shows only when the download
        // succeeded.
        switch (mData.ProductTypes)
        {
            case 0:
                mBuyNum.transform.parent.gameObject.SetActive(true);

                if (mData.Id == 4)
                {
                    mBtnBuy.gameObject.SetActive(true);
                }
                else
                {
                    mBtnBuy.gameObject.SetActive(false);
                }

                mTitle.gameObject.SetActive(true);
                mPrice.gameObject.SetActive(true);
                mOriginalPrice.gameObject.SetActive(true);
                mLine.gameObject.SetActive(true);
                break;
            case 1:
                mBuyNum.transform.parent.gameObject.SetActive(string.IsNullOrEmpty(www.error));
                mBtnBuy.gameObject.SetActive(false);

                mTitle.gameObject.SetActive(false);
                mPrice.gameObject.SetActive(false);
                mOriginalPrice.gameObject.SetActive(false);
                mLine.gameObject.SetActive(false);
                break;
        }
    }
}
