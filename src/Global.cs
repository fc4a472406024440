/*
 * Acts as a persistent scene object. Awake registers it as the static instance, finds the Canvas,
 * reads the language preference, creates the Arial UI font and sets the frame rate. Start takes
 * the Kimi font from ResAb and runs UpdateDefaultAssetbundle. The class also provides DOTween
 * button and swing animations, and half-transparent full-screen masks that are created on first
 * use under the canvas child named top and afterwards only toggled. It also runs an APK version
 * check against the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 全局对象：场景里的常驻物体（Canvas 同级），负责启动（Start 调用 UpdateDefaultAssetbundle.Run），
/// 字体、帧率、加载遮罩、课程锁与家长锁开关、版本更新检查。
/// </summary>
public class Global : MonoBehaviour
{
    public static Global instance;
    public static Global Get()
    {
        return instance;
    }

    /// <summary>
    /// Canvas 节点（子节点 scene、top）
    /// </summary>
    public Transform mCanvasScene;
    /// <summary>
    /// 当前运行中的游戏根节点；在菜单时为 null
    /// </summary>
    public GameObject mCurrentGame;

    public Font mFontKimi;
    public Font mFontUI_Big;
    public Font mFontUI_Default;

    /// <summary>
    /// 课程锁：未购买的课程不能进入
    /// </summary>
    public bool mLockCourse = true;
    /// <summary>
    /// 家长锁：进入商城、家长中心前先过家长验证
    /// </summary>
    public bool mParentLock = true;
    /// <summary>
    /// 是否从服务器比对 MD5 并更新资源包
    /// </summary>
    public bool mUpdateABFromServer = true;
    /// <summary>
    /// iOS 是否已上架（服务器 APPPublish）
    /// </summary>
    public bool isAppPush = false;
    /// <summary>
    /// 是否在家长中心
    /// </summary>
    public bool isParentStatus = false;

    public PayWeChatApkState? payWeChatApkState = null;
    public string payApiApkState = string.Empty;

    GameObject mLoading;
    GameObject mTopMask;

    void Awake()
    {
        // The instance is set in Awake. Other scripts' Awake calls run in no fixed order relative
        // to this one and may still see it as null.
        instance = this;
        GameObject canvas = GameObject.Find("Canvas");
        if (null != canvas)
            mCanvasScene = canvas.transform;
        // The preference is stored as an int. Only 1 means English; any other value, or no saved
        // value, means Chinese.
        ApkInfo.g_is_language_en = PlayerPrefs.GetInt("g_is_language_en", 0) == 1;
        mFontUI_Default = Font.CreateDynamicFontFromOSFont("Arial", 24);
        // The big and the default UI font are the same dynamic font object.
        mFontUI_Big = mFontUI_Default;
        SetFrameRateHighHigh();
    }

    void Start()
    {
        mFontKimi = ResAb.gFontKimi;
        UpdateDefaultAssetbundle.Run();
    }

    public Font GetFont(bool is_ui)
    {
        return is_ui ? mFontUI_Big : mFontKimi;
    }

    public void SetFrameRateHigh()
    {
        Application.targetFrameRate = 60;
    }

    public void SetFrameRateHighHigh()
    {
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// 按钮点击动画：缩一下再弹回
    /// </summary>
    public void PlayBtnClickAnimation(Transform tran)
    {
        if (null == tran)
            return;
        // DOKill(true) completes any running tween first, so rapid clicks restart from the
        // finished state instead of stacking up.
        tran.DOKill(true);
        Vector3 scale = tran.localScale;
        // The punch is -15% of the current scale, so scale 1 dips toward 0.85 over 0.2 s. On
        // completion, the saved scale is restored exactly.
        tran.DOPunchScale(scale * -0.15f, 0.2f, 1, 0.5f).OnComplete(() => { if (null != tran) tran.localScale = scale; });
    }

    /// <summary>
    /// 左右摇摆：times 次，每次 dur 秒，偏角 angle
    /// </summary>
    public void PlayAngleAnimation(Transform tran, Vector3 baseAngle, int times, float dur, int angle)
    {
        if (null == tran)
            return;
        tran.DOKill(true);
        tran.localEulerAngles = baseAngle;
        Sequence seq = DOTween.Sequence();
        // Each round tilts to +angle in dur/2, swings to -angle in dur and returns in dur/2, so
        // one round lasts 2*dur. With times 3 and dur 0.4 the whole swing runs 2.4 s.
        for (int i = 0; i < times; i++)
        {
            seq.Append(tran.DOLocalRotate(baseAngle + new Vector3(0, 0, angle), dur * 0.5f));
            seq.Append(tran.DOLocalRotate(baseAngle - new Vector3(0, 0, angle), dur));
            seq.Append(tran.DOLocalRotate(baseAngle, dur * 0.5f));
        }
        // Setting the target ties the sequence to tran, so the DOKill at the start of a later call
        // stops it too.
        seq.SetTarget(tran);
    }

    Transform Top()
    {
        // Falls back to the canvas itself when it has no child named top. With no canvas at all,
        // this returns null.
        Transform top = null == mCanvasScene ? null : mCanvasScene.Find("top");
        return null == top ? mCanvasScene : top;
    }

    GameObject NewMask(string name)
    {
        Image mask = UguiMaker.newImage(name, Top(), "public", "white", true, LoadResourcesEnum.Ab);
        mask.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        mask.color = new Color(0, 0, 0, 0.5f);
        mask.transform.SetAsLastSibling();
        return mask.gameObject;
    }

    /// <summary>
    /// 加载中遮罩（挡住点击）
    /// </summary>
    public void ShowLoading()
    {
        if (null == mLoading)
            mLoading = NewMask("mLoading");
        mLoading.SetActive(true);
        // The mask is moved to the front again on each call, so UI added since it was first shown
        // cannot cover it.
        mLoading.transform.SetAsLastSibling();
    }

    public void HideLoading()
    {
        if (null != mLoading)
            mLoading.SetActive(false);
    }

    /// <summary>
    /// 全屏遮罩 time 秒，然后回调
    /// </summary>
    public void ShowTopMask(float time, Action callback)
    {
        if (null == mTopMask)
            mTopMask = NewMask("mTopMask");
        mTopMask.SetActive(true);
        // Each call starts its own coroutine. Overlapping calls share one mask, so the first timer
        // that expires hides it.
        StartCoroutine(THideTopMask(time, callback));
    }

    IEnumerator THideTopMask(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        if (null != mTopMask)
            mTopMask.SetActive(false);
        if (null != callback)
            callback();
    }

    public void KillProvision()
    {
        GameObject mask = GameObject.Find("mask_provision");
        if (null != mask)
        {
            Destroy(mask);
        }
    }

    /// <summary>
    /// 检查 APP 版本，服务器版本更新时弹出更新窗口
    /// </summary>
    public void UpdateApk()
    {
        if (!TipServer.NetAvailable())
            return;
        // A null response, a Code other than 1, or missing Data ends the check with no message.
        toc_default<toc_data_updateapk> data = ServerManager.Instance.Get<toc_data_updateapk>(ServerUrl.CheckUpdateApk);
        if (null == data || data.Code != 1 || null == data.Data)
            return;
        // Only a strictly newer server version opens the update popup.
        if (CompareVersion(data.Data.Version, Application.version) > 0)
        {
            PopUpdateApk pop = PopUIManager.Open(PopEnum.UpdateApk) as PopUpdateApk;
            if (null != pop)
                pop.SetData(data.Data);
        }
    }

    /// <summary>
    /// 版本号按段比较（1.0.10 > 1.0.9）
    /// </summary>
    public static int CompareVersion(string a, string b)
    {
        // A null input becomes an empty string. Missing or non-numeric segments count as 0, so
        // "1.0" equals "1.0.0". "1.0.10" is newer than "1.0.9" because 10 > 9 as numbers.
        string[] sa = (a ?? "").Split('.');
        string[] sb = (b ?? "").Split('.');
        for (int i = 0; i < Mathf.Max(sa.Length, sb.Length); i++)
        {
            int va = 0, vb = 0;
            if (i < sa.Length) int.TryParse(sa[i], out va);
            if (i < sb.Length) int.TryParse(sb[i], out vb);
            // The result is decided by the first segment that differs.
            if (va != vb)
                return va.CompareTo(vb);
        }
        return 0;
    }
}
