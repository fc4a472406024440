/*
 * Handles one expandable FAQ row. Init shows the question at a collapsed height of 100, and OnClk
 * opens or closes the row based on the icon's z rotation, 180 for open and 270 for closed. The
 * answer is built on first open by a coroutine that stacks text and downloaded images below the
 * header. After each change the row resizes and calls back the owning list so all rows re-stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedBackQuestionItem:MonoBehaviour {
    [HideInInspector]
    public RectTransform mRtran;
    string m_question;
    string m_answer;
    Action<FeedBackQuestionItem> funcFlushScroll;
    /// <summary>
    /// Answer pieces in top-to-bottom order; ReCalculateSize measures from the last one.
    /// </summary>
    List<RectTransform> mContext = new List<RectTransform>();

    public void Init(string question, string answer, Action<FeedBackQuestionItem> _funcFlushScroll){
        this.m_question = question;
        this.m_answer = answer;
        this.funcFlushScroll = _funcFlushScroll;
        this.mRtran = this.gameObject.GetComponent<RectTransform>();
        this.mRtran.sizeDelta = new Vector2(1020, 100);
        this.mRtran.Find("up/text").GetComponent<Text>().text = "◆" + question;
    }
    /// <summary>
    /// Needs at least one piece. Height is the last piece's distance below the top plus its height,
    /// so a piece at y -112 with height 42 gives 154.
    /// </summary>
    public void ReCalculateSize(){
        var h = Mathf.Abs(this.mContext[this.mContext.Count - 1].anchoredPosition.y) + this.mContext[this.mContext.Count - 1].sizeDelta.y;
        this.mRtran.sizeDelta = new Vector2(1020, h);
    }
    public void OnClk(){
        var icon = this.transform.Find("up/icon").gameObject;
        if (Mathf.Approximately(180, icon.transform.localEulerAngles.z))
        {
            icon.transform.localEulerAngles = new Vector3(0, 0, 270);
            // The icon's grandparent is this row, so the row shrinks back to header height.
            icon.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1020, 100);
            for (var i = 0; i < this.mContext.Count; ++i)
                this.mContext[i].gameObject.SetActive(false);
        }
        else
        {
            icon.transform.localEulerAngles = new Vector3(0, 0, 180);
            // Content is built once; later opens only show it again and resize.
            if (this.mContext.Count == 0)
            {
                this.StopCoroutine("TLoadContext");
                this.StartCoroutine("TLoadContext");
            }
            else
            {
                this.ReCalculateSize();
                for (var i = 0; i < this.mContext.Count; ++i)
                    this.mContext[i].gameObject.SetActive(true);
            }
        }

        if (this.funcFlushScroll != null)
            this.funcFlushScroll(this);
    }
    IEnumerator TLoadContext(){
        // Splits on the literal text backslash-r-backslash-n, not on real line breaks; each part
        // becomes one piece.
        var msgs = this.m_answer.Split(new string[] {
            "\\r\\n"
        }, StringSplitOptions.RemoveEmptyEntries);
        var pos = new Vector2(0, -112);
        for (var i = 0; i < msgs.Length; ++i)
        {
            var msg = msgs[i];
            if (msg.Contains("http://"))
            {
                msg = msg.Replace("\n", string.Empty).Replace("\r", string.Empty);
                var www = new WWW(msg);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error + "\n" + msg);
                    continue;
                }
                var raw = UguiMaker.newGameObject<RawImage>("raw_" + i, this.mRtran);
                raw.rectTransform.pivot = new Vector2(0.5f, 1);
                raw.rectTransform.anchorMax = new Vector2(0.5f, 1);
                raw.rectTransform.anchorMin = new Vector2(0.5f, 1);
                var tex = www.texture;
                // Images are 852 wide and keep their aspect, so a 1704 by 900 texture shows at 852
                // by 450.
                raw.rectTransform.sizeDelta = new Vector2(852, 852f * tex.height / tex.width);
                raw.rectTransform.anchoredPosition = pos;
                raw.texture = tex;
                pos.y = raw.rectTransform.anchoredPosition.y - raw.rectTransform.sizeDelta.y - 15;
                this.mContext.Add(raw.rectTransform);
            }
            else
            {
                var txt = UguiMaker.newTextUI("text_" + i, this.mRtran, 1);
                txt.rectTransform.pivot = new Vector2(0.5f, 1);
                txt.rectTransform.anchorMax = new Vector2(0.5f, 1);
                txt.rectTransform.anchorMin = new Vector2(0.5f, 1);
                txt.rectTransform.sizeDelta = new Vector2(852, 42);
                txt.fontSize = 30;
                txt.alignment = TextAnchor.UpperLeft;
                txt.horizontalOverflow = HorizontalWrapMode.Wrap;
                txt.verticalOverflow = VerticalWrapMode.Truncate;
                txt.color = new Color32(82, 60, 24, 255);
                txt.raycastTarget = false;
                txt.text = msg;
                var size = txt.gameObject.AddComponent<ContentSizeFitter>();
                size.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                size.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                // Applying the fitter now puts the wrapped text height into sizeDelta, which the
                // next position uses.
                size.SetLayoutVertical();
                txt.rectTransform.anchoredPosition = pos;
                pos.y = txt.rectTransform.anchoredPosition.y - txt.rectTransform.sizeDelta.y - 15;
                this.mContext.Add(txt.rectTransform);
            }
            // The row may have closed while a download ran, so each piece follows the current open
            // state.
            var open = Mathf.Approximately(180, this.transform.Find("up/icon").localEulerAngles.z);
            this.mContext[this.mContext.Count - 1].gameObject.SetActive(open);
            if (open)
                this.ReCalculateSize();
            if (this.funcFlushScroll != null)
                this.funcFlushScroll(this);
            yield return new WaitForFixedUpdate();
        }
    }
}
