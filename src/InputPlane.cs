/*
 * Builds a pop-up keypad that slides onto the screen: a bottom panel in rows of ten or, for
 * numbers with SideEnum.right, a right-edge panel in columns of six. Buttons show integers in a
 * range, given strings or given sprites, and a tap reports the value through the callback Create
 * set, then plays a short press animation. Show activates a transparent mask behind the buttons
 * and tweens tranBtns from posHide to posShow; tapping the mask calls Hide, which fires
 * callbackHide and tweens it back. The mask's active state serves as the shown flag that ClkInput
 * checks, and canHide and canInput can lock closing or input.
 */
using System;
using System.Collections.Generic;
using DigitalRuby.Tween;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InputPlane : MonoBehaviour
{
    /// <summary>
    /// Only SideEnum.right selects the column layout that slides in from the right; every other
    /// value, the default included, builds the bottom keypad. Only callbackFlush is set here, and
    /// the panel starts hidden.
    /// </summary>
    public static InputPlane Create(Transform _parent, int minNum, int maxNum, Action<int> funcFlush, Action funcHide, SideEnum side = SideEnum.down)
    {
        InputPlane plane = UguiMaker.newGameObject<InputPlane>("InputPlane", _parent);
        if (side == SideEnum.right)
        {
            plane.InitRight(minNum, maxNum);
        }
        else
        {
            plane.Init(minNum, maxNum);
        }
        plane.callbackFlush = funcFlush;
        plane.callbackHide = funcHide;
        return plane;
    }

    /// <summary>
    /// String buttons are named after their strings, so callbackFlush2 receives the tapped text
    /// itself.
    /// </summary>
    public static InputPlane Create(Transform _parent, List<string> allNumberShow, Action<string> funcFlush, Action funcHide)
    {
        InputPlane plane = UguiMaker.newGameObject<InputPlane>("InputPlane", _parent);
        plane.Init(allNumberShow);
        plane.callbackFlush2 = funcFlush;
        plane.callbackHide = funcHide;
        return plane;
    }

    /// <summary>
    /// Sprite buttons report the sprite held by their child image through callbackFlush3.
    /// </summary>
    public static InputPlane Create(Transform _parent, List<Sprite> allSpriteShow, Action<Sprite> funcFlush, Action funcHide)
    {
        InputPlane plane = UguiMaker.newGameObject<InputPlane>("InputPlane", _parent);
        plane.Init(allSpriteShow);
        plane.callbackFlush3 = funcFlush;
        plane.callbackHide = funcHide;
        return plane;
    }

    int m_minNum;
    int m_maxNum;
    bool isNumberChinese;
    /// <summary>
    /// Local positions of tranBtns off-screen and on-screen; each Init derives them from the
    /// background size, and Show and Hide tween between them.
    /// </summary>
    Vector3 posHide;
    Vector3 posShow;
    /// <summary>
    /// Chooses the tween axis in Show and Hide: left or right slides along X, anything else along
    /// Y. Only InitRight changes it.
    /// </summary>
    SideEnum sideEnum = SideEnum.down;

    Color32 colorDefault = new Color32(69, 158, 255, 255);
    /// <summary>
    /// A tapped button wears colorSelect during its press animation and gets colorDefault back when
    /// the animation ends.
    /// </summary>
    Color32 colorSelect = new Color32(255, 117, 70, 255);

    /// <summary>
    /// When canHide is false, Hide returns at once, so a mask tap neither closes the panel nor
    /// calls callbackHide.
    /// </summary>
    public bool canHide { get; set; }
    public bool canInput { get; set; }

    /// <summary>
    /// ClkInput calls every non-null callback here, not only the one Create set. callbackFlush
    /// parses the button name, which is an integer only in the numeric layouts; int.Parse throws on
    /// any other name.
    /// </summary>
    public Action<int> callbackFlush { get; set; }
    public Action<string> callbackFlush2 { get; set; }
    public Action<Sprite> callbackFlush3 { get; set; }
    public Action callbackHide { get; set; }

    Image mBg;
    /// <summary>
    /// Transparent full-area image behind the buttons. Tapping it hides the panel, and its active
    /// state tells ClkInput whether the panel is shown.
    /// </summary>
    Image mMask;

    Transform tranBtns;
    List<Image> mInputBtn = new List<Image>();

    /// <summary>
    /// Builds one button per integer from minNum to maxNum inclusive, in rows of ten, with a
    /// background that wraps them with a dis margin. At least one button is needed: if maxNum is
    /// below minNum the count is zero or negative, i never equals it, and the layout loop never
    /// exits.
    /// </summary>
    public void Init(int minNum, int maxNum)
    {
        canHide = true;
        canInput = true;
        m_minNum = minNum;
        m_maxNum = maxNum;
        // It is created before tranBtns, so it draws beneath the buttons and catches only taps
        // outside them.
        mMask = UguiMaker.newImage("mMask", transform, "public_mathf_test_system", "white");
        EventTriggerListener.Get(mMask.gameObject).onClick = ClkMask;
        mMask.color = new Color(1, 1, 1, 0);
        mMask.rectTransform.sizeDelta = new Vector2(2732, 1536);

        tranBtns = UguiMaker.newGameObject("tranBtns", transform).transform;

        mBg = UguiMaker.newImage("mBg", tranBtns, "public_mathf_test_system", "yuanjiaobg0");
        mBg.type = Image.Type.Sliced;
        mBg.color = new Color32(45, 49, 56, 255);
        List<Vector2> posList = new List<Vector2>();

        int allNumber = maxNum - minNum + 1;
        var width = 185;
        var height = 185;
        var dis = 10;

        int i = 0;
        int row = -1;

        float allWidth = 0;
        float allHeight = 0;
        // Fills positions left to right, ten per row, rows going down, while tracking the
        // rightmost x and lowest y. For 1..13 this gives thirteen positions, ten in row 0 and
        // three in row 1, with allWidth = 195*9 = 1755 and allHeight = -195.
        while (true)
        {
            row++;
            for (int col = 0; col < 10; col++)
            {
                Vector2 pos = Vector2.zero;
                pos.x = (width + dis) * col;
                pos.y = -(height + dis) * row;
                posList.Add(pos);
                if (pos.x > allWidth)
                {
                    allWidth = pos.x;
                }
                if (pos.y < allHeight)
                {
                    allHeight = pos.y;
                }
                i++;
                if (i == allNumber)
                {
                    break;
                }
            }
            if (i == allNumber)
            {
                break;
            }
        }

        // Centres the grid horizontally and lifts it so the bottom row's lower edge sits dis above
        // the origin of tranBtns. For 1..13 the offset is (-877.5, 297.5): row 1 centres at y
        // 102.5 with its lower edge at 10, and row 0's top edge reaches 390.
        Vector2 offset = Vector2.zero;
        offset.x = allWidth * -0.5f;
        offset.y = -allHeight + height * 0.5f + dis;
        for (int t = 0; t < posList.Count; t++)
        {
            posList[t] += offset;
        }
        // The background spans the grid plus dis on each side and is anchored to extend upward
        // from the origin of tranBtns. In the example it is 1960 by 400 and covers y 0 to 400.
        mBg.rectTransform.sizeDelta = new Vector2(allWidth + width + 2 * dis, -allHeight + height + 2 * dis);
        mBg.rectTransform.anchoredPosition = new Vector2(0, mBg.rectTransform.sizeDelta.y * 0.5f);

        // Hidden, the panel's top edge sits 10 below -gHeight/2; shown, its bottom edge sits at
        // -gHeight/2.
        posHide = new Vector3(0, CommonTrain.gHeight * (-0.5f) - mBg.rectTransform.sizeDelta.y - 10, 0);
        posShow = new Vector3(0, CommonTrain.gHeight * (-0.5f), 0);
        for (int t = 0; t < allNumber; t++)
        {

            // Each button is named after its number so that ClkInput can recover the value from
            // the GameObject name.
            Image img = UguiMaker.newImage((m_minNum + t).ToString(), tranBtns, "public_mathf_test_system", "yuanjiaobg0");
            img.type = Image.Type.Sliced;
            img.rectTransform.sizeDelta = new Vector2(width, height);
            img.rectTransform.anchoredPosition = posList[t];
            img.color = colorDefault;

            Text text = UguiMaker.newText("text", img.transform);
            text.rectTransform.anchoredPosition = new Vector2(3, -9);
            text.rectTransform.sizeDelta = new Vector2(200, 200);
            text.alignment = TextAnchor.MiddleCenter;
            text.raycastTarget = false;
            text.fontSize = 140;
            text.color = Color.white;
            text.text = (m_minNum + t).ToString();
            EventTriggerListener.Get(img.gameObject).onClick = ClkInput;
            mInputBtn.Add(img);
        }

        // Starts off-screen, and the mask is deactivated so the panel counts as hidden until Show.
        tranBtns.transform.localPosition = posHide;

        mMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Column layout: six buttons per column, filled top to bottom and then column by column to the
    /// right. The background extends left from the origin of tranBtns, so the panel slides in from
    /// the right edge. sideEnum is set so Show and Hide move along X, and the same one-button
    /// minimum applies.
    /// </summary>
    public void InitRight(int minNum, int maxNum)
    {
        sideEnum = SideEnum.left;

        canHide = true;
        canInput = true;

        m_minNum = minNum;
        m_maxNum = maxNum;

        mMask = UguiMaker.newImage("mMask", transform, "public_mathf_test_system", "white");
        EventTriggerListener.Get(mMask.gameObject).onClick = ClkMask;
        mMask.color = new Color(1, 1, 1, 0);
        mMask.rectTransform.sizeDelta = new Vector2(2732, 1536);

        tranBtns = UguiMaker.newGameObject("tranBtns", transform).transform;

        mBg = UguiMaker.newImage("mBg", tranBtns, "public_mathf_test_system", "yuanjiaobg0");
        mBg.type = Image.Type.Sliced;
        mBg.color = new Color32(45, 49, 56, 255);
        List<Vector2> posList = new List<Vector2>();

        int allNumber = maxNum - minNum + 1;
        var width = 185;
        var height = 185;
        var dis = 10;

        int i = 0;
        int row = -1;

        float allWidth = 0;
        float allHeight = 0;
        while (true)
        {
            row++;
            // Here row counts columns and col counts places within a column, so x grows with row
            // and y falls with col. For 8 numbers this gives columns of six and two, with allWidth
            // = 195 and allHeight = -975.
            for (int col = 0; col < 6; col++)
            {
                Vector2 pos = Vector2.zero;
                pos.x = (width + dis) * row;
                pos.y = -(height + dis) * col;
                posList.Add(pos);
                if (pos.x > allWidth)
                {
                    allWidth = pos.x;
                }
                if (pos.y < allHeight)
                {
                    allHeight = pos.y;
                }
                i++;
                if (i == allNumber)
                {
                    break;
                }
            }
            if (i == allNumber)
            {
                break;
            }
        }

        // Moves the grid left so the rightmost column's right edge sits dis left of the origin,
        // and centres it vertically. For 8 numbers the offset is (-297.5, 487.5): columns sit at x
        // -297.5 and -102.5, and places run from y 487.5 down to -487.5.
        Vector2 offset = Vector2.zero;
        offset.x = -allWidth - 0.5f * width - dis;
        offset.y = -0.5f * allHeight;

        for (int t = 0; t < posList.Count; t++)
        {
            posList[t] += offset;
        }

        mBg.rectTransform.sizeDelta = new Vector2(allWidth + width + 2 * dis, -allHeight + height + 2 * dis);
        // Anchoring at minus half the width makes the example's 400 by 1180 background span x -400
        // to 0, a 10 margin around the buttons.
        mBg.rectTransform.anchoredPosition = new Vector2(-0.5f * (allWidth + width + 2 * dis), 0);

        // Hidden, the panel's left edge sits at gWidth/2; shown, its right edge sits there.
        posHide = new Vector3(CommonTrain.gWidth * 0.5f + mBg.rectTransform.sizeDelta.x, 0, 0);
        posShow = new Vector3(CommonTrain.gWidth * 0.5f, 0, 0);

        for (int t = 0; t < allNumber; t++)
        {

            Image img = UguiMaker.newImage((m_minNum + t).ToString(), tranBtns, "public_mathf_test_system", "yuanjiaobg0");
            img.type = Image.Type.Sliced;
            img.rectTransform.sizeDelta = new Vector2(width, height);
            img.rectTransform.anchoredPosition = posList[t];
            img.color = colorDefault;

            Text text = UguiMaker.newText("text", img.transform);
            text.rectTransform.anchoredPosition = new Vector2(3, -9);
            text.rectTransform.sizeDelta = new Vector2(200, 200);
            text.alignment = TextAnchor.MiddleCenter;
            text.raycastTarget = false;
            text.fontSize = 140;
            text.color = Color.white;
            text.text = (m_minNum + t).ToString();
            EventTriggerListener.Get(img.gameObject).onClick = ClkInput;
            mInputBtn.Add(img);
        }

        tranBtns.transform.localPosition = posHide;

        mMask.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same bottom layout as the numeric Init, but the count, button names and labels come from the
    /// list. An empty list never ends the layout loop, and duplicate strings give buttons that
    /// report the same value.
    /// </summary>
    public void Init(List<string> allNumberShow)
    {
        canHide = true;
        canInput = true;

        mMask = UguiMaker.newImage("mMask", transform, "public_mathf_test_system", "white");
        EventTriggerListener.Get(mMask.gameObject).onClick = ClkMask;
        mMask.color = new Color(1, 1, 1, 0);
        mMask.rectTransform.sizeDelta = new Vector2(2732, 1536);

        tranBtns = UguiMaker.newGameObject("tranBtns", transform).transform;

        mBg = UguiMaker.newImage("mBg", tranBtns, "public_mathf_test_system", "yuanjiaobg0");
        mBg.type = Image.Type.Sliced;
        mBg.color = new Color32(45, 49, 56, 255);
        List<Vector2> posList = new List<Vector2>();

        int allNumber = allNumberShow.Count;
        var width = 185;
        var height = 185;
        var dis = 10;

        int i = 0;
        int row = -1;

        float allWidth = 0;
        float allHeight = 0;
        while (true)
        {
            row++;
            for (int col = 0; col < 10; col++)
            {
                Vector2 pos = Vector2.zero;
                pos.x = (width + dis) * col;
                pos.y = -(height + dis) * row;
                posList.Add(pos);
                if (pos.x > allWidth)
                {
                    allWidth = pos.x;
                }
                if (pos.y < allHeight)
                {
                    allHeight = pos.y;
                }
                i++;
                if (i == allNumber)
                {
                    break;
                }
            }
            if (i == allNumber)
            {
                break;
            }
        }

        Vector2 offset = Vector2.zero;
        offset.x = allWidth * -0.5f;
        offset.y = -allHeight + height * 0.5f + dis;
        for (int t = 0; t < posList.Count; t++)
        {
            posList[t] += offset;
        }
        mBg.rectTransform.sizeDelta = new Vector2(allWidth + width + 2 * dis, -allHeight + height + 2 * dis);
        mBg.rectTransform.anchoredPosition = new Vector2(0, mBg.rectTransform.sizeDelta.y * 0.5f);

        posHide = new Vector3(0, CommonTrain.gHeight * (-0.5f) - mBg.rectTransform.sizeDelta.y - 10, 0);
        posShow = new Vector3(0, CommonTrain.gHeight * (-0.5f), 0);
        for (int t = 0; t < allNumber; t++)
        {

            Image img = UguiMaker.newImage(allNumberShow[t], tranBtns, "public_mathf_test_system", "yuanjiaobg0");
            img.type = Image.Type.Sliced;
            img.rectTransform.sizeDelta = new Vector2(width, height);
            img.rectTransform.anchoredPosition = posList[t];
            img.color = colorDefault;

            Text text = UguiMaker.newText("text", img.transform);
            text.rectTransform.anchoredPosition = new Vector2(3, -9);
            text.rectTransform.sizeDelta = new Vector2(200, 200);
            text.alignment = TextAnchor.MiddleCenter;
            text.raycastTarget = false;
            text.fontSize = 135;
            text.color = Color.white;
            text.text = allNumberShow[t];

            EventTriggerListener.Get(img.gameObject).onClick = ClkInput;
            mInputBtn.Add(img);
        }

        tranBtns.transform.localPosition = posHide;

        mMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Bottom layout of sprite buttons. Each button is named after its sprite and holds a child
    /// image named "sprite" at native size, which ClkInput finds by that name. The list must not be
    /// empty.
    /// </summary>
    public void Init(List<Sprite> allSpriteShow)
    {
        canHide = true;
        canInput = true;

        mMask = UguiMaker.newImage("mMask", transform, "public_mathf_test_system", "white");
        EventTriggerListener.Get(mMask.gameObject).onClick = ClkMask;
        mMask.color = new Color(1, 1, 1, 0);
        mMask.rectTransform.sizeDelta = new Vector2(2732, 1536);

        tranBtns = UguiMaker.newGameObject("tranBtns", transform).transform;

        mBg = UguiMaker.newImage("mBg", tranBtns, "public_mathf_test_system", "yuanjiaobg0");
        mBg.type = Image.Type.Sliced;
        mBg.color = new Color32(45, 49, 56, 255);
        List<Vector2> posList = new List<Vector2>();

        int allNumber = allSpriteShow.Count;
        var width = 185;
        var height = 185;
        var dis = 10;

        int i = 0;
        int row = -1;

        float allWidth = 0;
        float allHeight = 0;
        while (true)
        {
            row++;
            for (int col = 0; col < 10; col++)
            {
                Vector2 pos = Vector2.zero;
                pos.x = (width + dis) * col;
                pos.y = -(height + dis) * row;
                posList.Add(pos);
                if (pos.x > allWidth)
                {
                    allWidth = pos.x;
                }
                if (pos.y < allHeight)
                {
                    allHeight = pos.y;
                }
                i++;
                if (i == allNumber)
                {
                    break;
                }
            }
            if (i == allNumber)
            {
                break;
            }
        }

        Vector2 offset = Vector2.zero;
        offset.x = allWidth * -0.5f;
        offset.y = -allHeight + height * 0.5f + dis;
        for (int t = 0; t < posList.Count; t++)
        {
            posList[t] += offset;
        }
        mBg.rectTransform.sizeDelta = new Vector2(allWidth + width + 2 * dis, -allHeight + height + 2 * dis);
        mBg.rectTransform.anchoredPosition = new Vector2(0, mBg.rectTransform.sizeDelta.y * 0.5f);

        posHide = new Vector3(0, CommonTrain.gHeight * (-0.5f) - mBg.rectTransform.sizeDelta.y - 10, 0);
        posShow = new Vector3(0, CommonTrain.gHeight * (-0.5f), 0);
        for (int t = 0; t < allNumber; t++)
        {

            Image img = UguiMaker.newImage(allSpriteShow[t].name, tranBtns, "public_mathf_test_system", "yuanjiaobg0");
            img.type = Image.Type.Sliced;
            img.rectTransform.sizeDelta = new Vector2(width, height);
            img.rectTransform.anchoredPosition = posList[t];
            img.color = colorDefault;

            Image img2 = UguiMaker.newImage("sprite", img.transform, "public_mathf_test_system", "white", false);
            img2.sprite = allSpriteShow[t];
            img2.SetNativeSize();
            EventTriggerListener.Get(img.gameObject).onClick = ClkInput;
            mInputBtn.Add(img);
        }

        tranBtns.transform.localPosition = posHide;
        mMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Taps are ignored while the mask is inactive, which is the whole time the panel is hidden or
    /// sliding out, and while canInput is false. Callbacks run first; then the button turns
    /// colorSelect and scales from 1 to 0.8 over 0.08 seconds and back over another 0.08.
    /// colorDefault returns only when the second tween completes.
    /// </summary>
    public void ClkInput(GameObject inputObj)
    {
        if (!mMask.gameObject.activeSelf)
        {
            return;
        }
        if (!canInput)
        {
            return;
        }
        if (null != callbackFlush)
        {
            callbackFlush(int.Parse(inputObj.name));
        }
        if (null != callbackFlush2)
        {
            callbackFlush2(inputObj.name);
        }
        if (null != callbackFlush3)
        {
            // Relies on the child named "sprite" that only the sprite Init creates.
            callbackFlush3(inputObj.transform.Find("sprite").GetComponent<Image>().sprite);
        }
        SoundManager.Get().PlayShort("inputnumclick");
        inputObj.GetComponent<Image>().color = colorSelect;
        TweenFactory.Tween(null, 1, 0.8f, 0.08f, TweenScaleFunctions.Linear, (t1) =>
        {
            inputObj.transform.localScale = Vector3.one * t1.CurrentValue;
        }, (t1) =>
        {
            TweenFactory.Tween(null, 0.8f, 1, 0.08f, TweenScaleFunctions.Linear, (t2) =>
            {
                inputObj.transform.localScale = Vector3.one * t2.CurrentValue;
            }, (t2) =>
            {
                inputObj.GetComponent<Image>().color = colorDefault;
            });
        });
    }

    public void ClkMask(GameObject maskObj)
    {
        Hide();
    }

    /// <summary>
    /// The mask turns on before the slide begins, so buttons accept taps while the panel is still
    /// moving in.
    /// </summary>
    public void Show()
    {
        SoundManager.Get().PlayShort("素材出现通用音效");
        mMask.gameObject.SetActive(true);
        switch (sideEnum)
        {
            case SideEnum.left:
            case SideEnum.right:
                tranBtns.DOLocalMoveX(posShow.x, 0.3f);
                break;
            default:
                tranBtns.DOLocalMoveY(posShow.y, 0.3f);
                break;
        }
    }

    /// <summary>
    /// callbackHide runs before the panel moves, and on every call that passes canHide, even when
    /// the panel is already hidden. The mask turns off at once, so ClkInput rejects taps during the
    /// slide out.
    /// </summary>
    public void Hide()
    {
        if (!canHide)
        {
            return;
        }
        if (null != callbackHide)
        {
            callbackHide();
        }
        SoundManager.Get().PlayShort("素材出去通用");
        mMask.gameObject.SetActive(false);
        switch (sideEnum)
        {
            case SideEnum.left:
            case SideEnum.right:
                tranBtns.DOLocalMoveX(posHide.x, 0.3f);
                break;
            default:
                tranBtns.DOLocalMoveY(posHide.y, 0.3f);
                break;
        }
    }

    /// <summary>
    /// Changes every Text under the plane, whatever the layout; the sprite layout has no labels, so
    /// there it changes nothing.
    /// </summary>
    public void SetTextSize(int size)
    {
        foreach (var v in transform.GetComponentsInChildren<Text>())
        {
            v.fontSize = size;
        }
    }

    /// <summary>
    /// ShowMask and HideMask only toggle whether the mask receives raycasts. The mask stays active,
    /// so ClkInput still treats the panel as shown, but with raycasts off a tap outside the buttons
    /// no longer hides it.
    /// </summary>
    public void ShowMask()
    {
        if (null != mMask)
        {
            mMask.raycastTarget = true;
        }
    }
    public void HideMask()
    {
        if (null != mMask)
        {
            mMask.raycastTarget = false;
        }
    }
}
