/*
 * Shows one short-lived message bar. Create destroys any bar still on screen, builds a dark panel
 * with white centered text under Canvas/top, and records it as the current bar. SetMsg writes the
 * text, logs it and schedules Kill after two seconds. OnDestroy clears the current reference only
 * if it still points at this bar. NetAvailable is a separate reachability check.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示条：TipServer.Create().SetMsg("...") 在 Canvas/top 下显示一行文字，约 2 秒后自动销毁。
/// 同一时间只显示一条，新的提示会顶掉旧的。提示不挡点击（raycastTarget = false）。
/// </summary>
public class TipServer : MonoBehaviour
{
    static TipServer mCurrent;

    /// <summary>显示时长（秒）</summary>
    const float mShowTime = 2f;

    Image mBg;
    Text mText;

    /// <summary>
    /// 当前网络是否可用
    /// </summary>
    public static bool NetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static TipServer Create()
    {
        // The old bar's OnDestroy runs later, when mCurrent already points at the new bar, so its
        // check leaves the new reference in place.
        if (null != mCurrent)
        {
            Destroy(mCurrent.gameObject);
            mCurrent = null;
        }

        GameObject go = new GameObject("TipServer");
        RectTransform rtran = go.AddComponent<RectTransform>();
        Transform parent = GetParent();
        // With no Canvas found, the bar is left unparented.
        if (null != parent)
        {
            go.transform.SetParent(parent);
            go.transform.SetAsLastSibling();
        }
        go.transform.localScale = Vector3.one;
        rtran.anchoredPosition = new Vector2(0, -200);
        rtran.sizeDelta = new Vector2(800, 90);

        TipServer tip = go.AddComponent<TipServer>();
        tip.mBg = go.AddComponent<Image>();
        tip.mBg.color = new Color(0, 0, 0, 0.7f);
        tip.mBg.raycastTarget = false;

        GameObject txt = new GameObject("Text");
        RectTransform txt_rtran = txt.AddComponent<RectTransform>();
        txt.transform.SetParent(go.transform);
        txt.transform.localScale = Vector3.one;
        txt_rtran.anchoredPosition = Vector2.zero;
        txt_rtran.sizeDelta = new Vector2(780, 80);
        tip.mText = txt.AddComponent<Text>();
        if (null != Global.instance)
        {
            tip.mText.font = Global.instance.mFontUI_Big;
        }
        tip.mText.fontSize = 32;
        tip.mText.alignment = TextAnchor.MiddleCenter;
        tip.mText.color = Color.white;
        tip.mText.raycastTarget = false;

        mCurrent = tip;
        return tip;
    }

    /// <summary>
    /// Canvas 下的 top 层；没有就放在 Canvas 下
    /// </summary>
    static Transform GetParent()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (null == canvas)
        {
            return null;
        }
        Transform top = canvas.transform.Find("top");
        return null != top ? top : canvas.transform;
    }

    public void SetMsg(string msg)
    {
        mText.text = msg;
        Debug.Log("[Tip] " + msg);
        // Calling SetMsg again on the same bar restarts the two-second timer instead of adding a
        // second one.
        CancelInvoke("Kill");
        Invoke("Kill", mShowTime);
    }

    void Kill()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (mCurrent == this)
        {
            mCurrent = null;
        }
    }
}
