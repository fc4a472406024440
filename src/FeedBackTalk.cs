/*
 * Runs a feedback chat panel. Show loads the message history once, and ClkSend or the photo upload
 * coroutines add the player's new messages after posting them to the server. Each message, whether
 * loaded or sent, becomes one row that a BuildTalk overload builds under mContext and appends to
 * mTalks. Each new row is placed from the last row's position and height, so rows must be built in
 * display order. FlushRect must run after rows are added: it sizes mContext to the last row and
 * scrolls to the end. Clicking an image row opens an enlarged view through TShowImage.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FeedBackTalk : MonoBehaviour {
    public InputField mInput;
    public ScrollRect mScroll;
    public RectTransform mContext;

    /// <summary>
    /// Rows in display order. Only the last entry is read, both to place the next row and to size
    /// the content.
    /// </summary>
    private List<RectTransform> mTalks = new List<RectTransform>();

    // Use this for initialization
    void Start()
    {
        // Gives the object a fixed name so that lookups by that name find this component.
        gameObject.name = "FeedBackTalk_CallbackAndroid";
    }



    void OnDestroy()
    {

    }

    /// <summary>
    /// 展现 文字
    /// </summary>
    void BuildTalk(bool isKeFu, string msg)
    {
        // When isKeFu is true, the row hangs from the top-left with the service avatar and a pink
        // bubble. When false, everything is mirrored to the top-right with the student's head
        // sprite and a green bubble.
        if (isKeFu)
        {
            //头像 背景 文字
            RectTransform item = UguiMaker.newGameObject(isKeFu.ToString(), mContext).GetComponent<RectTransform>();
            item.localScale = Vector3.one;
            item.anchorMax = new Vector2(0, 1);
            item.anchorMin = new Vector2(0, 1);
            item.pivot = new Vector2(0, 1);
            // Stacks the row below the previous one with a 30-unit gap. For example, a previous
            // row at y -10 with height 170 puts this one at -10 - 170 - 30 = -210. The first row
            // starts 10 units below the top.
            if (0 < mTalks.Count)
            {
                item.anchoredPosition = new Vector2(0, mTalks[mTalks.Count - 1].anchoredPosition.y - mTalks[mTalks.Count - 1].sizeDelta.y - 30);
            }
            else
            {
                item.anchoredPosition = new Vector2(0, -10f);
            }
            Image head = UguiMaker.newImage("head", item, "online_sprite", "feedback_img_service");
            head.rectTransform.pivot = new Vector2(0, 1);
            head.rectTransform.anchorMin = new Vector2(0, 1);
            head.rectTransform.anchorMax = new Vector2(0, 1);
            head.rectTransform.anchoredPosition = new Vector2(10, -10);

            Image bg = UguiMaker.newImage("bg", item, "online_sprite", "feedback_img_bg_dialog");
            bg.type = Image.Type.Sliced;
            bg.rectTransform.pivot = new Vector2(0, 1);
            bg.rectTransform.anchorMax = new Vector2(0, 1);
            bg.rectTransform.anchorMin = new Vector2(0, 1);
            bg.rectTransform.anchoredPosition = head.rectTransform.anchoredPosition + new Vector2(100, 0);
            bg.color = new Color32(255, 212, 212, 255);
            Text text = UguiMaker.newTextUI("text", bg.transform);
            text.rectTransform.pivot = new Vector2(0, 1);
            text.rectTransform.anchorMin = new Vector2(0, 1);
            text.rectTransform.anchorMax = new Vector2(0, 1);
            text.rectTransform.anchoredPosition = new Vector2(30, -30);
            text.rectTransform.sizeDelta = new Vector2(678, 100);

            text.fontSize = 25;
            text.alignment = TextAnchor.UpperLeft;
            text.verticalOverflow = VerticalWrapMode.Overflow;
            text.color = new Color32(81, 59, 21, 255);
            text.text = msg;

            // The fitter sets the text height to its preferred height at the fixed 678 width.
            // Calling SetLayoutVertical applies it immediately, so the sizeDelta read below is the
            // wrapped height rather than the 100 placeholder.
            ContentSizeFitter sizeFitter = text.gameObject.AddComponent<ContentSizeFitter>();
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFitter.SetLayoutVertical();

            // The bubble adds 30 units of padding above and below the text, so text 100 high gives
            // a 160 bubble. The row is then 10 + 160 = 170 high, because the bubble's offset from
            // the row top is counted.
            bg.rectTransform.sizeDelta = new Vector2(712, text.rectTransform.sizeDelta.y + 60);
            item.sizeDelta = new Vector2(980, Mathf.Abs(bg.rectTransform.anchoredPosition.y) + bg.rectTransform.sizeDelta.y);

            mTalks.Add(item);
        }
        else
        {
            //头像 背景 文字
            RectTransform item = UguiMaker.newGameObject(isKeFu.ToString(), mContext).GetComponent<RectTransform>();
            item.localScale = Vector3.one;
            item.anchorMax = new Vector2(1, 1);
            item.anchorMin = new Vector2(1, 1);
            item.pivot = new Vector2(1, 1);
            if (0 < mTalks.Count)
            {
                item.anchoredPosition = new Vector2(0, mTalks[mTalks.Count - 1].anchoredPosition.y - mTalks[mTalks.Count - 1].sizeDelta.y - 30);
            }
            else
            {
                item.anchoredPosition = new Vector2(0, -10f);
            }
            // The avatar sprite name is "head" followed by the student's headTexture value, and
            // the avatar is forced to 90 by 90.
            Image head = UguiMaker.newImage("head", item, "online_sprite", "head" + StudentInfo.Get().headTexture);
            head.rectTransform.pivot = new Vector2(1, 1);
            head.rectTransform.anchorMin = new Vector2(1, 1);
            head.rectTransform.anchorMax = new Vector2(1, 1);
            head.rectTransform.anchoredPosition = new Vector2(-10, -10);
            head.rectTransform.sizeDelta = new Vector2(90, 90);

            Image bg = UguiMaker.newImage("bg", item, "online_sprite", "feedback_img_bg_dialog2");
            bg.type = Image.Type.Sliced;
            bg.rectTransform.pivot = new Vector2(1, 1);
            bg.rectTransform.anchorMax = new Vector2(1, 1);
            bg.rectTransform.anchorMin = new Vector2(1, 1);
            // Negative x offsets place the bubble, and the text inside it, leftward from the right
            // edge, mirroring the other branch.
            bg.rectTransform.anchoredPosition = head.rectTransform.anchoredPosition + new Vector2(-100, 0);
            bg.color = new Color32(134, 236, 207, 255);
            Text text = UguiMaker.newTextUI("text", bg.transform);
            text.rectTransform.pivot = new Vector2(1, 1);
            text.rectTransform.anchorMin = new Vector2(1, 1);
            text.rectTransform.anchorMax = new Vector2(1, 1);
            text.rectTransform.anchoredPosition = new Vector2(-30, -30);
            text.rectTransform.sizeDelta = new Vector2(678, 100);

            text.fontSize = 25;
            text.alignment = TextAnchor.UpperRight;
            text.verticalOverflow = VerticalWrapMode.Overflow;
            text.color = new Color32(81, 59, 21, 255);
            text.text = msg;

            ContentSizeFitter sizeFitter = text.gameObject.AddComponent<ContentSizeFitter>();
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFitter.SetLayoutVertical();

            bg.rectTransform.sizeDelta = new Vector2(712, text.rectTransform.sizeDelta.y + 60);
            item.sizeDelta = new Vector2(980, Mathf.Abs(bg.rectTransform.anchoredPosition.y) + bg.rectTransform.sizeDelta.y);

            mTalks.Add(item);
        }
    }

    /// <summary>
    /// Builds an image row with the same placement and sides as the text overload, except that the
    /// bubble wraps a RawImage showing tex. Clicking the image opens the enlarged view.
    /// </summary>
    void BuildTalk(bool isKeFu, Texture2D tex)
    {
        if (isKeFu)
        {
            //头像 背景 图片
            RectTransform item = UguiMaker.newGameObject(isKeFu.ToString(), mContext).GetComponent<RectTransform>();
            item.localScale = Vector3.one;
            item.anchorMax = new Vector2(0, 1);
            item.anchorMin = new Vector2(0, 1);
            item.pivot = new Vector2(0, 1);
            if (0 < mTalks.Count)
            {
                item.anchoredPosition = new Vector2(0, mTalks[mTalks.Count - 1].anchoredPosition.y - mTalks[mTalks.Count - 1].sizeDelta.y - 30);
            }
            else
            {
                item.anchoredPosition = new Vector2(0, -10f);
            }
            Image head = UguiMaker.newImage("head", item, "online_sprite", "feedback_img_service");
            head.rectTransform.pivot = new Vector2(0, 1);
            head.rectTransform.anchorMin = new Vector2(0, 1);
            head.rectTransform.anchorMax = new Vector2(0, 1);
            head.rectTransform.anchoredPosition = new Vector2(10, -10);

            Image bg = UguiMaker.newImage("bg", item, "online_sprite", "feedback_img_bg_dialog");
            bg.type = Image.Type.Sliced;
            bg.rectTransform.pivot = new Vector2(0, 1);
            bg.rectTransform.anchorMax = new Vector2(0, 1);
            bg.rectTransform.anchorMin = new Vector2(0, 1);
            bg.rectTransform.anchoredPosition = head.rectTransform.anchoredPosition + new Vector2(100, 0);
            bg.color = new Color32(255, 212, 212, 255);
            RawImage img = UguiMaker.newGameObject<RawImage>("img", bg.transform);
            img.texture = tex;
            img.SetNativeSize();
            // Caps the longer side at 200 while keeping the aspect ratio. An 800 by 400 texture
            // becomes 200 by 100, and smaller textures keep their native size.
            float def = Mathf.Max(img.rectTransform.sizeDelta.x, img.rectTransform.sizeDelta.y);
            if (def > 200)
            {
                img.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x * 200 / def, img.rectTransform.sizeDelta.y * 200 / def);
            }
           
            img.rectTransform.pivot = new Vector2(0, 1);
            img.rectTransform.anchorMin = new Vector2(0, 1);
            img.rectTransform.anchorMax = new Vector2(0, 1);
            img.rectTransform.anchoredPosition = new Vector2(50, -30);

            // Each click starts TShowImage with the clicked image object.
            EventTriggerListener.Get(img.gameObject).onClick = delegate (GameObject obj)
            {
                StartCoroutine(TShowImage(obj));
            };

            // The bubble is the image size plus 90 in width and plus 60 in height, so the 200 by
            // 100 example gives 290 by 160. The row height takes the larger of the bubble bottom
            // and the avatar bottom, so a short image cannot let the next row overlap the avatar.
            bg.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x + 60 + 30, img.rectTransform.sizeDelta.y + 60);
            item.sizeDelta = new Vector2(980, Mathf.Max(Mathf.Abs(bg.rectTransform.anchoredPosition.y) + bg.rectTransform.sizeDelta.y, Mathf.Abs(head.rectTransform.anchoredPosition.y) + head.rectTransform.sizeDelta.y));

            mTalks.Add(item);
        }
        else
        {
            //头像 背景 图片
            RectTransform item = UguiMaker.newGameObject(isKeFu.ToString(), mContext).GetComponent<RectTransform>();
            item.localScale = Vector3.one;
            item.anchorMax = new Vector2(1, 1);
            item.anchorMin = new Vector2(1, 1);
            item.pivot = new Vector2(1, 1);
            if (0 < mTalks.Count)
            {
                item.anchoredPosition = new Vector2(0, mTalks[mTalks.Count - 1].anchoredPosition.y - mTalks[mTalks.Count - 1].sizeDelta.y - 30);
            }
            else
            {
                item.anchoredPosition = new Vector2(0, -10f);
            }
            Image head = UguiMaker.newImage("head", item, "online_sprite", "head" + StudentInfo.Get().headTexture);
            head.rectTransform.pivot = new Vector2(1, 1);
            head.rectTransform.anchorMin = new Vector2(1, 1);
            head.rectTransform.anchorMax = new Vector2(1, 1);
            head.rectTransform.anchoredPosition = new Vector2(-10, -10);
            head.rectTransform.sizeDelta = new Vector2(90, 90);

            Image bg = UguiMaker.newImage("bg", item, "online_sprite", "feedback_img_bg_dialog2");
            bg.type = Image.Type.Sliced;
            bg.rectTransform.pivot = new Vector2(1, 1);
            bg.rectTransform.anchorMax = new Vector2(1, 1);
            bg.rectTransform.anchorMin = new Vector2(1, 1);
            bg.rectTransform.anchoredPosition = head.rectTransform.anchoredPosition + new Vector2(-100, 0);
            bg.color = new Color32(134, 236, 207, 255);
            RawImage img = UguiMaker.newGameObject<RawImage>("img", bg.transform);
            img.texture = tex;
            img.SetNativeSize();
            float def = Mathf.Max(img.rectTransform.sizeDelta.x, img.rectTransform.sizeDelta.y);
            if (def > 200)
            {
                img.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x * 200 / def, img.rectTransform.sizeDelta.y * 200 / def);
            }

            img.rectTransform.pivot = new Vector2(1, 1);
            img.rectTransform.anchorMin = new Vector2(1, 1);
            img.rectTransform.anchorMax = new Vector2(1, 1);
            img.rectTransform.anchoredPosition = new Vector2(-50, -30);

            EventTriggerListener.Get(img.gameObject).onClick = delegate (GameObject obj)
            {
                StartCoroutine(TShowImage(obj));
            };
            bg.rectTransform.sizeDelta = new Vector2(img.rectTransform.sizeDelta.x + 60 + 30, img.rectTransform.sizeDelta.y + 60);
            item.sizeDelta = new Vector2(980, Mathf.Max(Mathf.Abs(bg.rectTransform.anchoredPosition.y) + bg.rectTransform.sizeDelta.y, Mathf.Abs(head.rectTransform.anchoredPosition.y) + head.rectTransform.sizeDelta.y));

            mTalks.Add(item);
        }
    }

    /// <summary>
    /// Loads history only while mTalks is empty, so once any row exists, further calls do nothing.
    /// An empty history is fetched again on every call.
    /// </summary>
    public void Show()
    {
        if (mTalks.Count == 0)
        {
            StartCoroutine(TInitTalk());
        }
    }

    //刷新内容
    public void FlushRect()
    {
        if (0 < mTalks.Count)
        {
            // The content height reaches the last row's bottom plus 50 units. For example, a last
            // row at -210 with height 170 gives 210 + 170 + 50 = 430.
            mContext.sizeDelta = new Vector2(980, -mTalks[mTalks.Count - 1].anchoredPosition.y + mTalks[mTalks.Count - 1].sizeDelta.y + 50);
        }
        else
        {
            mContext.sizeDelta = new Vector2(980, 0);
        }
        // Content 516 or taller is shifted up by the excess so that its end is in view; a height
        // of 720 gives a y of 204. Shorter content stays at the top.
        if (mContext.sizeDelta.y >= 516)
        {
            mContext.anchoredPosition = new Vector2(0, mContext.sizeDelta.y - 516);
        }
        else
        {
            mContext.anchoredPosition = Vector2.zero;
        }
    }

    public void ClkCamera()
    {
        // Hands the photo request to AndroidDataCtl and returns without waiting for a result.
        AndroidDataCtl.DoFromMainArr("TakePhoto", new object[] { "!takePhoto" });
    }

    public void ClkSend()
    {
        Debug.LogError("发送消息");
        // Empty displayed text returns before any request, so no row is added and FlushRect does
        // not run.
        if (string.IsNullOrEmpty(mInput.textComponent.text))
        {
            return;
        }
        // The call returns its result directly. IsService false marks the message as the player's
        // own, and Code 1 counts as success.
        toc_default<string> toc = ServerManager.Instance.Post<string>(ServerUrl.FeedbackProblem, tos_default.New().AddUserId().AddContext(mInput.text).AddIsService(false));
        if (toc.Code == 1)
        {
            BuildTalk(false, mInput.text);
            mInput.text = string.Empty;
        }
        else
        {
            // A failure still adds a row, showing the failure prefix and the server message, and
            // it keeps the typed text in the input.
            BuildTalk(false, "发送失败：\n" + toc.Message);
            TipServer.Create().SetMsg(toc.Message);
        }
        // Runs on both outcomes, because both paths add a row.
        FlushRect();
    }

    public void ClkSendPhoto(string url)
    {
        Debug.Log("ClkSendPhoto  +++++++++++++++++++++");
        // url is a local file path, which TUploadPng(string) reads, uploads and turns into a row.
        StartCoroutine(TUploadPng(url));
    }

    IEnumerator TShowImage(GameObject obj)
    {
        // The overlay is parented two levels up from this object and sized to Common.gWidth by
        // Common.gHeight, dimming what lies beneath it to half black.
        Image mask = UguiMaker.newImage("mask", transform.parent.parent, "public", "white");
        mask.color = new Color(0, 0, 0, 0.5f);
        mask.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

        RawImage img = UguiMaker.newGameObject<RawImage>("img", mask.transform);
        img.texture = obj.GetComponent<RawImage>().texture;
        img.SetNativeSize();

        // The scale factors only ever shrink. Each axis that exceeds the screen gets its own
        // ratio, and the smaller ratio wins. A 2000 by 1000 image on a 1280 by 720 screen gives
        // 0.64 and 0.72, so 0.64.
        float s0 = 1;
        float s1 = 1;
        if (img.rectTransform.sizeDelta.x > Common.gWidth)
        {
            s0 = Common.gWidth / img.rectTransform.sizeDelta.x;
        }
        if (img.rectTransform.sizeDelta.y > Common.gHeight)
        {
            s1 = Common.gHeight / img.rectTransform.sizeDelta.y;
        }
        float s = Mathf.Min(s0, s1);

        // Grows the image from zero over about a third of a second, eased by a sine curve. The
        // assignment after the loop corrects any overshoot or shortfall from the last step.
        for (float delta = 0; delta < 1; delta += Time.deltaTime * 3)
        {
            img.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * s, Mathf.Sin(Mathf.PI / 2 * delta));
            yield return new WaitForEndOfFrame();
        }
        img.transform.localScale = Vector3.one * s;
        //点击关闭大图
        img.raycastTarget = false;
        // Because the image ignores raycasts, clicks land on the mask. Its handler destroys the
        // object it receives, which takes the enlarged image with it as a child.
        EventTriggerListener.Get(mask.gameObject).onClick = delegate (GameObject o)
        {
            Destroy(o);
        };
    }


    /// <summary>
    /// Uploads an already loaded texture. A null texture shows a tip and stops before any request
    /// is made.
    /// </summary>
    IEnumerator TUploadPng(Texture2D tex2D)
    {
        yield return new WaitForEndOfFrame();
        Debug.Log("IOS上传图片");
        if(tex2D == null)
        {
            TipServer.Create().SetMsg("读取本地图片失败");
            yield break;
        }

        Texture2D tex = tex2D;

        byte[] bytes = tex.EncodeToPNG();

        WWWForm form = new WWWForm();
        // The PNG goes in the form field "file", named after the current local time. The user id
        // and IsService=false travel in the query string appended to the server path.
        form.AddBinaryData("file", bytes, DateTime.Now.ToString("yyyyMMddhhmmss") + ".png", "image/png");
        string upload_url = ServerManager.urlHead + ServerUrl.FeedbackProblemPicture + "userId=" + StudentInfo.Get().userid + "&IsService=false";
        Debug.Log(upload_url);

        WWW www = new WWW(upload_url, form);

        yield return www;

        // An empty error string means success. Only then is the row added and the content
        // refreshed, so a failed upload leaves the chat unchanged apart from the tip.
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("上传图片成功!");
            BuildTalk(false, tex);
            FlushRect();
        }
        else
        {
            Debug.Log("上传图片失败!" + "\n" + www.error);
            TipServer.Create().SetMsg("上传图片失败");
        }
    }

    /// <summary>
    /// Starts the same read-and-upload coroutine as ClkSendPhoto.
    /// </summary>
    void UpLoad(string url)
    {
        StartCoroutine(TUploadPng(url));
    }

    IEnumerator TUploadPng(string url)
    {
        yield return new WaitForEndOfFrame();

        string path = "file://" + url;
        Debug.LogError("path= " + path);
        Debug.LogError("url= " + url);
        Debug.LogError(PathTool.gPersistentDataPath);

        WWW www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Unity 读取 图片失败:" + www.error);
            TipServer.Create().SetMsg("读取本地图片失败");
            yield break;
        }
        Texture2D tex = www.texture;
        // The decoded texture is re-encoded as PNG before upload, whatever the file's original
        // format.
        byte[] bytes = tex.EncodeToPNG();

        WWWForm form = new WWWForm();
        form.AddBinaryData("file", bytes, DateTime.Now.ToString("yyyyMMddhhmmss") + ".png", "image/png");
        string upload_url = ServerManager.urlHead + ServerUrl.FeedbackProblemPicture + "userId=" + StudentInfo.Get().userid + "&IsService=false";
        Debug.Log(upload_url);
        www = new WWW(upload_url, form);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("上传图片成功!");
            // Reuses the same decoded texture for the row, so no download is needed.
            BuildTalk(false, tex);
            FlushRect();
        }
        else
        {
            Debug.Log("上传图片失败!" + "\n" + www.error);
            TipServer.Create().SetMsg("上传图片失败");
        }
    }

    IEnumerator TInitTalk()
    {
        // The history request returns its result directly. Any Code other than 1 leaves the panel
        // empty and skips FlushRect.
        toc_default<toc_data_feedback_list[]> toc = ServerManager.Instance.Get<toc_data_feedback_list[]>(ServerUrl.ProblemFeedback, tos_default.New().AddUserId());
        if (toc.Code == 1)
        {
            for (int i = 0; i < toc.Data.Length; i++)
            {
                toc_data_feedback_list d = toc.Data[i];
                
                // Text wins when an entry has both text and a picture URL. Entries with neither
                // are only logged.
                if (!string.IsNullOrEmpty(d.Context))
                {
                    BuildTalk(d.IsService, d.Context);
                }
                else if (!string.IsNullOrEmpty(d.PictureUrl))
                {
                    WWW www = new WWW(d.PictureUrl);
                    // Waiting for each picture before moving to the next entry keeps rows in
                    // server order, which the stacking in BuildTalk needs. A failed download drops
                    // that entry, and the loop continues.
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        BuildTalk(d.IsService, www.texture);
                    }
                    else
                    {
                        Debug.LogError(www.error + "\n" + www.url);
                    }
                }
                else
                {
                    Debug.LogError("没有用的聊天数据");
                }
            }

            // Refreshes once after all entries, because rows added during the loop do not resize
            // the content themselves.
            FlushRect();
        }
    }

}
