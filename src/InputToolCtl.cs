/*
 * Runs a single shared number pad. Static Init builds the pad prefab under Canvas/scene on the
 * first call and stores the caller's callbacks. Show activates it beside a point with a pointer
 * triangle, and the InputToolBtn keys report presses to callbackSetNumber. Digits build up in
 * mNumberTemp, which goes to the flush callback after each change; confirm sends it to the finish
 * callback and hides the pad. Without a prior Init, Show loads the prefab named without a type
 * suffix and adds a new InputToolCtl component to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Side of the given point where the pad is placed; Init has no case for mid, so with mid neither
/// the triangle nor the pad is moved.
/// </summary>
public enum SideEnum
{
    left,
    right,
    up,
    down,
    mid
}

public class InputToolCtl : MonoBehaviour
{
    #region Public Fields

    /// <summary>
    /// The one live pad, set by Init or Show and cleared by Destroy; every key reads its colors and
    /// sprites from it.
    /// </summary>
    public static InputToolCtl instance = null;

    /// <summary>
    /// Released sprites: 0 to 9 for digits, 10 for delete and 11 for confirm; when the list is
    /// empty, the keys leave their digit images unchanged.
    /// </summary>
    public List<Sprite> number_btn_up = new List<Sprite>();

    public List<Sprite> number_btn_down = new List<Sprite>();

    public Sprite bg_up;

    public Sprite bg_down;

    #endregion Public Fields

    #region Private Fields

    /// <summary>
    /// 输入横版的宽
    /// </summary>
    private float width = 263;

    /// <summary>
    /// 输入横版的高
    /// </summary>
    private float height = 310;

    /// <summary>
    /// Triangle placed at the anchor point and rotated per side; Init also uses it being null to
    /// tell whether the child lookups have been done.
    /// </summary>
    private Image mSanjiaoxing;

    private Button mHideBtn;

    private RectTransform mInputobj;

    /// <summary>
    /// 回调方法赋值
    /// </summary>
    private Action<int> func_FlushNumber;

    private Action<int> func_Finish;

    private Action func_Hide;

    private InputToolBtn[] mBtnNums;

    /// <summary>
    /// Value being typed; reset to 0 each time the pad is shown.
    /// </summary>
    private int mNumberTemp;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// 颜色
    /// </summary>
    [HideInInspector]
    public Color32 mColorUp = new Color32(255, 143, 49, 255);

    [HideInInspector]
    public Color32 mColorDown = new Color32(165, 204, 01, 255);

    #endregion Public Fields

    #region Public Methods

    /// <summary>
    /// Creates the pad from "tool_intput_tool_prefab" plus input_type on the first call and leaves
    /// it inactive. Every call replaces all three callbacks, so passing null clears one, and reads
    /// the panel size from inputobj/bg, overriding the 263 by 310 defaults.
    /// </summary>
    public static InputToolCtl Init(int input_type, Action<int> func_flushnumber, Action<int> func_finish = null, Action func_hide = null)
    {
        if (null == instance)
        {
            instance = UguiMaker.InitGameObj(ResManager.GetPrefab("tool_intput_tool_prefab", "tool_intput_tool_prefab" + input_type), GameObject.Find("Canvas/scene").transform, "tool_intput_tool_prefab", Vector3.zero, Vector3.one).GetComponent<InputToolCtl>();
            instance.gameObject.SetActive(false);
        }
        instance.func_FlushNumber = func_flushnumber;
        instance.func_Finish = func_finish;
        instance.func_Hide = func_hide;
        RectTransform rect = instance.transform.Find("inputobj/bg").GetComponent<RectTransform>();
        instance.width = rect.sizeDelta.x;
        instance.height = rect.sizeDelta.y;

        return instance;
    }

    /// <summary>
    /// Destroys the pad's object and clears instance, so the next Init or Show builds a new one.
    /// </summary>
    public static void Destroy()
    {
        if (null != instance)
        {
            UnityEngine.Object.Destroy(instance.gameObject);
            instance = null;
        }
    }

    /// <summary>
    /// Activates and places the pad; side_lerp slides the panel along the triangle's side, with 0.5
    /// centering it on the point.
    /// </summary>
    public static InputToolCtl Show(Vector3 pos, SideEnum side, float side_lerp)
    {
        if (null == instance)
        {
            instance = UguiMaker.InitGameObj(ResManager.GetPrefab("tool_intput_tool_prefab", "tool_intput_tool_prefab"), GameObject.Find("Canvas/scene").transform, "tool_intput_tool_prefab", Vector3.zero, Vector3.one).AddComponent<InputToolCtl>();
        }
        else
        {
            instance.gameObject.SetActive(true);
        }
        instance.Init(pos, side, side_lerp);
        SoundManager.instance.PlayShort("开关切换驾驶舱1");
        return instance;
    }

    /// <summary>
    /// 更改输入盘颜色
    /// </summary>
    public static void SetColor(Color32 color_down, Color32 color_up)
    {
        instance.mColorDown = color_down;
        instance.mColorUp = color_up;
    }

    /// <summary>
    /// Sets the largest value the typed number may reach; it needs an existing instance.
    /// </summary>
    public static void SetNumberMax(int number_max)
    {
        instance.mNumberMax = number_max;
    }

    #endregion Public Methods

    #region Private Methods

    private void Init(Vector3 pos, SideEnum side, float side_lerp)
    {
        mNumberTemp = 0;
        SoundManager.instance.PlayShort("开关切换驾驶舱1");
        // First call only: finds the child parts and hooks the hide button; later calls instead
        // reset each key to its released look without sound.
        if (null == mSanjiaoxing)
        {
            mSanjiaoxing = transform.Find("sanjiaoxing").GetComponent<Image>();
            mInputobj = transform.Find("inputobj").GetComponent<RectTransform>();
            mHideBtn = transform.Find("hide_btn").GetComponent<Button>();
            mHideBtn.onClick.AddListener(OnClkHideBtn);
        }
        else
        {
            for (int i = 0; i < mBtnNums.Length; i++)
            {
                mBtnNums[i].SetSpriteUp(false);
            }
        }
        switch (side)
        {
            case SideEnum.left:
                mSanjiaoxing.rectTransform.localEulerAngles = new Vector3(0f, 0f, -90f);
                mSanjiaoxing.rectTransform.anchoredPosition3D = pos;
                // Panel sits left of the point, its center half a width plus a 35 gap away; e.g.
                // width 263, height 310 and side_lerp 0.5 put it at x = px - 166.5 and y = py,
                // while side_lerp 1 raises y by 155.
                mInputobj.anchoredPosition = new Vector2(
                        mSanjiaoxing.rectTransform.anchoredPosition.x - width * 0.5f - 35,
                        mSanjiaoxing.rectTransform.anchoredPosition.y + (height) * (side_lerp - 0.5f)
                    );
                break;

            case SideEnum.right:
                mSanjiaoxing.rectTransform.localEulerAngles = new Vector3(0, 0, 90);
                mSanjiaoxing.rectTransform.anchoredPosition3D = pos;
                mInputobj.anchoredPosition = new Vector2(
                         mSanjiaoxing.rectTransform.anchoredPosition.x + width * 0.5f + 35,
                        mSanjiaoxing.rectTransform.anchoredPosition.y + (height) * (side_lerp - 0.5f)
                    );
                break;

            case SideEnum.up:
                mSanjiaoxing.rectTransform.localEulerAngles = new Vector3(0, 0, 180);
                mSanjiaoxing.rectTransform.anchoredPosition3D = pos;
                // Panel sits above the point: with width 263, side_lerp 0 gives x = px + 131.5 and
                // side_lerp 1 gives px - 131.5, and y rises by half the height plus 35.
                mInputobj.anchoredPosition = new Vector2(
                        mSanjiaoxing.rectTransform.anchoredPosition.x - width * (side_lerp - 0.5f),
                        mSanjiaoxing.rectTransform.anchoredPosition.y + height * 0.5f + 35
                    );
                break;

            case SideEnum.down:
                mSanjiaoxing.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
                mSanjiaoxing.rectTransform.anchoredPosition3D = pos;
                mInputobj.anchoredPosition = new Vector2(
                        mSanjiaoxing.rectTransform.anchoredPosition.x - width * (side_lerp - 0.5f),
                        mSanjiaoxing.rectTransform.anchoredPosition.y - height * 0.5f - 35
                    );
                break;
        }
        // Keys are collected once, after the first layout, and the same array is reused on later
        // calls.
        if (mBtnNums == null)
        {
            mBtnNums = mInputobj.GetComponentsInChildren<InputToolBtn>();
        }
        // Makes the pad the last child of its parent, so it is drawn over its siblings.
        transform.SetAsLastSibling();
    }

    public void SetSanjiaoxing(bool isShow)
    {
        if (null != mSanjiaoxing)
        {
            mSanjiaoxing.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Plays the switch sound only when the pad was active, then hides it and calls the hide
    /// callback if one is set.
    /// </summary>
    public void OnClkHideBtn()
    {
        if (gameObject.activeSelf)
        {
            SoundManager.instance.PlayShort("开关切换驾驶舱1");
        }
        gameObject.SetActive(false);
        if (null != func_Hide)
        {
            func_Hide();
        }
    }

    /// <param name="number">0-9 数字 -1 删除 -2 确定</param>
    public void callbackSetNumber(int number)
    {
        switch (number)
        {
            case -1:
                // Delete drops the last digit by integer division, e.g. 123 becomes 12; 0 stays 0.
                mNumberTemp = mNumberTemp / 10;
                if (null != func_FlushNumber)
                {
                    func_FlushNumber(mNumberTemp);
                }
                break;

            case -2:
                if (null != func_Finish)
                {
                    func_Finish(mNumberTemp);
                }
                // The finish callback gets the value before the pad is hidden.
                OnClkHideBtn();
                break;

            default:
                // Appends the digit; if the result passes mNumberMax, entry restarts at the
                // pressed digit, e.g. max 9, value 5, pressing 3 gives 53 > 9, so the value
                // becomes 3.
                mNumberTemp = mNumberTemp * 10 + number;
                if (mNumberTemp > mNumberMax)
                {
                    mNumberTemp = number;
                }
                if (null != func_FlushNumber)
                {
                    func_FlushNumber(mNumberTemp);
                }
                break;
        }
    }

    #endregion Private Methods

    /// <summary>
    /// Upper limit checked by callbackSetNumber; the default 9 allows one digit until SetNumberMax
    /// raises it.
    /// </summary>
    private int mNumberMax = 9;

    /// <summary>
    /// These setters replace single callbacks on an existing pad without going through Init.
    /// </summary>
    public void SetFunc_FlushNumber(Action<int> func)
    {
        func_FlushNumber = func;
    }

    public void SetFunc_Finish(Action<int> func)
    {
        func_Finish = func;
    }

    public void SetFunc_Hide(Action func)
    {
        func_Hide = func;
    }
}
