/*
 * Keeps at most one live instance per PopEnum. Open reuses a cached popup by moving it to the
 * front; otherwise it instantiates the prefab under Canvas/top with a dimming mask behind its
 * content. Close drops the cache entry before the popup's own Close runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹窗管理：预制体在资源包 online_prefab 里，名字与 PopEnum 相同；打开时放在 Canvas/top 下，
/// 带一个全屏半透明遮罩 mMask 挡住后面的点击。
/// </summary>
public static class PopUIManager
{
    static Dictionary<PopEnum, PopBase> mPops = new Dictionary<PopEnum, PopBase>();

    public static PopBase Open(PopEnum pop)
    {
        PopBase ret;
        // The null test uses Unity's overload, so a popup whose object was destroyed counts as
        // absent and a new one is built.
        if (mPops.TryGetValue(pop, out ret) && null != ret)
        {
            ret.transform.SetAsLastSibling();
            ret.Open();
            return ret;
        }
        Transform parent = Global.instance.mCanvasScene.Find("top");
        GameObject obj = ResManager.GetPrefab("online_prefab", pop.ToString());
        obj.name = pop.ToString();
        RectTransform rtran = obj.GetComponent<RectTransform>();
        rtran.SetParent(parent, false);
        rtran.anchoredPosition = Vector2.zero;
        rtran.localScale = Vector3.one;
        rtran.SetAsLastSibling();

        Image mask = UguiMaker.newImage("mMask", rtran, "public", "white", true, LoadResourcesEnum.Ab);
        mask.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        mask.color = new Color(0, 0, 0, 0.6f);
        // As first sibling, the mask draws beneath every other child of the popup while still
        // blocking clicks to what lies behind.
        mask.transform.SetAsFirstSibling();

        ret = obj.GetComponent<PopBase>();
        mPops[pop] = ret;
        if (null != ret)
            ret.Open();
        return ret;
    }

    public static void Close(PopEnum pop)
    {
        PopBase ret;
        if (mPops.TryGetValue(pop, out ret))
        {
            // The entry is removed first, so a callback that opens the same popup right after
            // Close builds a new instance instead of getting back the one being destroyed.
            mPops.Remove(pop);
            if (null != ret)
                ret.Close();
        }
    }

    public static bool IsShow(PopEnum pop)
    {
        PopBase ret;
        return mPops.TryGetValue(pop, out ret) && null != ret && ret.gameObject.activeInHierarchy;
    }
}
