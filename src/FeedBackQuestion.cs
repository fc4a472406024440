/*
 * Builds a scrollable FAQ list. Show asks the server for the list once, and the callback clones
 * the "prefab" row for each question and answer pair, placing each row below the previous one with
 * a 40-unit gap. Rows call FlushScorllRtran when they open or close, and it re-stacks every row
 * and resizes the scroll content to fit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FeedBackQuestion:MonoBehaviour {
    /// <summary>
    /// Rows in display order. Layout reads each row's predecessor from this list, so the order must
    /// match creation order.
    /// </summary>
    List<FeedBackQuestionItem> mItems = new List<FeedBackQuestionItem>();

    public void Show(){
        if (0 < this.mItems.Count)
            return;
        ServerManager.Instance.GetAsync(ServerUrl.FAQList, this.CallbackToc);
    }
    void CallbackToc( string json){
        // Checked again because a second Show made before the first response arrives sends another
        // request; a later response is ignored once rows exist.
        if (0 < this.mItems.Count)
            return;
        var data = JsonManager.Json2Object<toc_default<toc_data_faq[]>>(json);
        var prefab = this.transform.Find("Scroll View/Viewport/Content/prefab");
        for (var i = 0; i < data.Data.Length; ++i)
        {
            var t = GameObject.Instantiate(prefab).GetComponent<FeedBackQuestionItem>();
            t.gameObject.SetActive(true);
            t.transform.SetParent(prefab.parent);
            t.transform.localScale = Vector3.one;
            t.transform.localPosition = Vector3.zero;
            t.Init(data.Data[i].Question, data.Data[i].Answer, this.FlushScorllRtran);
            this.mItems.Add(t);
            // Example: the first row sits at y -10, and with its height of 100 the second row goes
            // to -10 - 100 - 40 = -150.
            if (i == 0)
                t.mRtran.anchoredPosition = new Vector2(0, -10);
            else
                t.mRtran.anchoredPosition = new Vector2(0, this.mItems[i - 1].mRtran.anchoredPosition.y - this.mItems[i - 1].mRtran.sizeDelta.y - 40);
        }
        // Content height is the distance to the bottom of the last row plus 40. A last row at -150
        // with height 100 gives 290, and the width stays 1020.
        if (this.mItems.Count == 0)
            this.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1020, 0);
        else
            this.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1020, -this.mItems[this.mItems.Count - 1].mRtran.anchoredPosition.y + this.mItems[this.mItems.Count - 1].mRtran.sizeDelta.y + 40);
    }

    private void Update(){
        if (this.mItems.Count == 0)
            return;
    }
    void FlushScorllRtran( FeedBackQuestionItem item){
        for (var i = 0; i < this.mItems.Count; ++i)
        {
            if (i == 0)
                this.mItems[i].mRtran.anchoredPosition = new Vector2(0, -10);
            else
                this.mItems[i].mRtran.anchoredPosition = new Vector2(0, this.mItems[i - 1].mRtran.anchoredPosition.y - this.mItems[i - 1].mRtran.sizeDelta.y - 40);
        }
        if (this.mItems.Count == 0)
            this.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1020, 0);
        else
            this.transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(1020, -this.mItems[this.mItems.Count - 1].mRtran.anchoredPosition.y + this.mItems[this.mItems.Count - 1].mRtran.sizeDelta.y + 40);
    }
}
