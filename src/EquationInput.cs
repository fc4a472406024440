/*
 * Builds a number keypad under a fresh root and keeps the typed text in strInputNum. init lays out
 * twelve keys in a grid and hides the pad, and ShowEffect clears the text and scales the pad in.
 * Each key click goes through OnClkKey, which updates the text and calls the callback set for that
 * kind of key. HideEffect scales the pad out and deactivates it, while close hides it at once.
 * Callers set the callbacks before showing the pad and read strInputNum and mType inside them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 算式游戏的数字键盘：数字键1~9、底行的中间键（默认0）、清除键和完成键。
/// 每按一个数字键更新strInputNum（可输入多位时接在后面，否则只保留最后一位）并回调，
/// 清除键清空后回调，完成键回调后（设置了完成即隐藏时）收起键盘。
/// </summary>
public class EquationInput : MonoBehaviour
{
    /// <summary>
    /// 当前输入的数字
    /// </summary>
    public string strInputNum = string.Empty;
    /// <summary>
    /// ShowEffect时传入的类型，调用者用来分辨键盘正为哪个输入框打开
    /// </summary>
    public string mType = string.Empty;
    /// <summary>
    /// 键盘正在显示
    /// </summary>
    public bool isInShow = false;

    /// <summary>
    /// When false, each digit replaces the text, so at most one digit is held.
    /// </summary>
    private bool mMultiDigit;
    /// <summary>
    /// Lets an input callback that hides the pad also count as pressing finish.
    /// </summary>
    private bool mHideOnFinish;
    private InputData mData;

    private Action mInputNumberCallBack;
    private Action mClearNumberCallBack;
    private Action mFinishInputCallBack;
    private Action mHideCallBack;

    private RectTransform mRoot;
    private Coroutine mEffect;

    /// <summary>
    /// 创建键盘
    /// </summary>
    /// <param name="_game">游戏名（图集前缀）</param>
    /// <param name="_columns">每行几个键</param>
    /// <param name="_multiDigit">可输入多位数</param>
    /// <param name="_hideOnFinish">输入回调里收起键盘时，这次输入即为完成（完成键总会收起键盘）</param>
    /// <param name="_data">外观配置，null时用默认</param>
    public void init(string _game, int _columns, bool _multiDigit, bool _hideOnFinish = true, InputData _data = null)
    {
        mMultiDigit = _multiDigit;
        mHideOnFinish = _hideOnFinish;
        if (null == _data)
        {
            _data = new InputData();
            _data.strAlatsName = _game;
            _data.mid = "0";
            _data.nConstraintCount = _columns;
            _data.fNumScale = 0.3f;
            _data.vCellSize = new Vector2(95f, 65f);
            // 12 / _columns is integer division: 4 columns give 3 rows, so the default background
            // is 457 by 272.
            _data.vBgSize = new Vector2(_columns * 100f + 57f, 12 / _columns * 70f + 62f);
            _data.bgcolor = new Color(1f, 1f, 1f, 1f);
            _data.color_blockBG = new Color(251f / 255, 191f / 255, 0, 1);
            _data.color_blockNum = new Color(1f, 1f, 1f, 1f);
            _data.color_blockUp = new Color(251f / 255, 191f / 255, 0, 1);
            _data.color_blockDown = new Color(229f / 255, 155f / 255, 0, 1);
        }
        // Also applied to caller data, so a partly filled InputData still works.
        if (string.IsNullOrEmpty(_data.mid))
            _data.mid = "0";
        if (_data.nConstraintCount <= 0)
            _data.nConstraintCount = _columns;
        mData = _data;

        if (null != mRoot)
            Destroy(mRoot.gameObject);
        // Any old root is destroyed first, so init can be called again to rebuild the pad.
        mRoot = UguiMaker.newGameObject("root", transform).GetComponent<RectTransform>();
        Image bg = UguiMaker.newImage("bg", mRoot, "public", "white", true);
        bg.rectTransform.sizeDelta = mData.vBgSize;
        bg.color = mData.bgcolor;

        //键的顺序：1~9，然后是中间键、清除、完成（3列时底行为 清除 中间键 完成）
        List<string> keys = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        if (3 == mData.nConstraintCount)
            keys.AddRange(new string[] { "clear", mData.mid, "finish" });
        else
            keys.AddRange(new string[] { mData.mid, "clear", "finish" });

        int columns = mData.nConstraintCount;
        // Rounds up: 12 keys in 5 columns need 3 rows.
        int rows = (keys.Count + columns - 1) / columns;
        float cellw = mData.vCellSize.x + 10f;
        float cellh = mData.vCellSize.y + 10f;
        for (int i = 0; i < keys.Count; i++)
        {
            int x = i % columns;
            int y = i / columns;
            // Centers the grid on the root: with 3 columns and the default 95×65 cells, key 1 sits
            // at (-105, 112.5).
            Vector3 pos = new Vector3((x - (columns - 1) * 0.5f) * cellw, ((rows - 1) * 0.5f - y) * cellh, 0);
            CreateKey(keys[i], pos);
        }
        gameObject.SetActive(false);
    }

    private void CreateKey(string _key, Vector3 _pos)
    {
        // The key's GameObject is named after its key text, which OnClkKey reads back to tell the
        // keys apart.
        Image block = UguiMaker.newImage(_key, mRoot, "public", "white", true);
        block.rectTransform.sizeDelta = mData.vCellSize;
        block.rectTransform.anchoredPosition3D = _pos;
        block.color = mData.color_blockUp;

        Image num = null;
        if ("clear" == _key || "finish" == _key)
        {
            // Clear and finish use icons from the game's own atlas, while the other keys use the
            // shared default digit sprites scaled by fNumScale.
            num = UguiMaker.newImage("num", block.transform, mData.strAlatsName + "_sprite", "input_" + _key, false);
        }
        else
        {
            num = UguiMaker.newImage("num", block.transform, "public", "default" + _key, false);
            num.transform.localScale = new Vector3(mData.fNumScale, mData.fNumScale, 1f);
        }
        num.color = mData.color_blockNum;

        EventTriggerListener listener = EventTriggerListener.Get(block.gameObject);
        listener.onDown = (go) => { block.color = mData.color_blockDown; };
        listener.onUp = (go) => { block.color = mData.color_blockUp; };
        listener.onClick = OnClkKey;
    }

    private void OnClkKey(GameObject _go)
    {
        // Clicks during the hide animation or while hidden are ignored.
        if (!isInShow)
            return;
        string key = _go.name;
        if ("clear" == key)
        {
            strInputNum = string.Empty;
            if (null != mClearNumberCallBack)
                mClearNumberCallBack();
        }
        else if ("finish" == key)
        {
            if (null != mFinishInputCallBack)
                mFinishInputCallBack();
            // The finish callback may already have hidden the pad, so hiding only while it is
            // still shown avoids a second hide and a second hide callback.
            if (isInShow)
                HideEffect(string.Empty);
        }
        else
        {
            // A lone 0 is replaced rather than extended, so pressing 0 then 5 gives 5, not 05.
            if (mMultiDigit && "0" != strInputNum)
                strInputNum += key;
            else
                strInputNum = key;
            if (null != mInputNumberCallBack)
                mInputNumberCallBack();
            // 输入回调里把键盘收起时，这次输入即为完成
            if (mHideOnFinish && !isInShow && null != mFinishInputCallBack)
                mFinishInputCallBack();
        }
    }

    public void SetInputNumberCallBack(Action _callback)
    {
        mInputNumberCallBack = _callback;
    }

    public void SetClearNumberCallBack(Action _callback)
    {
        mClearNumberCallBack = _callback;
    }

    public void SetFinishInputCallBack(Action _callback)
    {
        mFinishInputCallBack = _callback;
    }

    public void SetHideCallBack(Action _callback)
    {
        mHideCallBack = _callback;
    }

    /// <summary>
    /// 打开键盘（清空输入，弹出动画）
    /// </summary>
    public void ShowEffect(string _type)
    {
        mType = _type;
        strInputNum = string.Empty;
        isInShow = true;
        gameObject.SetActive(true);
        if (null != mEffect)
            StopCoroutine(mEffect);
        mEffect = StartCoroutine(TScale(0.5f, 1f, false));
    }

    /// <summary>
    /// 收起键盘（缩小动画后隐藏）
    /// </summary>
    public void HideEffect(string _type)
    {
        mType = _type;
        // A coroutine cannot start on an inactive object, so a pad that is already hidden is
        // closed directly.
        if (!gameObject.activeInHierarchy)
        {
            close();
            return;
        }
        isInShow = false;
        if (null != mEffect)
            StopCoroutine(mEffect);
        mEffect = StartCoroutine(TScale(1f, 0.5f, true));
        if (null != mHideCallBack)
            mHideCallBack();
    }

    /// <summary>
    /// 立即关闭键盘
    /// </summary>
    public void close()
    {
        bool wasShow = isInShow;
        isInShow = false;
        mType = string.Empty;
        if (null != mEffect && gameObject.activeInHierarchy)
            StopCoroutine(mEffect);
        mEffect = null;
        gameObject.SetActive(false);
        // The hide callback fires only if the pad was showing, so repeated closes report once.
        if (wasShow && null != mHideCallBack)
            mHideCallBack();
    }

    private IEnumerator TScale(float _from, float _to, bool _hide)
    {
        // Runs five eased steps (i from 0 to 0.8) about 0.01 s apart, then sets the final scale
        // exactly.
        for (float i = 0; i < 1f; i += 0.2f)
        {
            transform.localScale = Vector3.one * Mathf.Lerp(_from, _to, Mathf.Sin(i * Mathf.PI * 0.5f));
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = Vector3.one * _to;
        mEffect = null;
        if (_hide)
        {
            // Scale is put back to 1 once hidden, so the object waits at normal size while
            // inactive.
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }
    }
}
