/*
 * Shows a modal class-info popup. It has a dimming full-screen button that closes it, plus a
 * masked, vertically scrolling panel with three class buttons and an image of the chosen class's
 * data. Open creates at most one instance and stores the age index, which Start uses to load the
 * first image and highlight the matching button. Clicking a class button swaps the image and the
 * highlight through ClkClass and SetMsg.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TwoPackPopClass : MonoBehaviour
{
    /// <summary>
    /// The single open popup; Open does nothing while this is set.
    /// </summary>
    static TwoPackPopClass instance;

    int m_age;

    Button mMask;

    Image mMaskMsg;

    RawImage mBg;
    RawImage mMsg;

    RectTransform mContext;
    ScrollRect mScroll;

    public static void Open(int age, Transform _parent)
    {
        if (null == instance)
        {
            instance = UguiMaker.newGameObject("TwoPackPopClass", _parent).AddComponent<TwoPackPopClass>();
            // Set right after AddComponent and before Start runs, so Start can read it.
            instance.m_age = age;
        }
    }

    public static void Close()
    {
        if (null != instance)
        {
            // Destroy takes effect at the end of the frame; after that, Unity's null check on
            // instance is true, so Open can build a new popup.
            Destroy(instance.gameObject);
        }
    }

    void Start()
    {
        mMask = UguiMaker.newButton("mMask", transform, "public", "white");
        mMask.transition = Selectable.Transition.None;
        mMask.image.color = new Color(0, 0, 0, 0.5f);
        mMask.image.rectTransform.sizeDelta = new Vector2(1734, 960);
        mMask.onClick.AddListener(ClkMask);

        mBg = UguiMaker.newRawImage("mBg", this.transform, "twopack_texture", "bgclassdata", true);
        mMaskMsg = UguiMaker.newImage("mMaskMsg", this.transform, "twopack_sprite", "maskpop", true);
        // The mask clips the scrolled content to this sliced image's 842.5 by 500.8 area without
        // drawing the image itself.
        mMaskMsg.gameObject.AddComponent<Mask>().showMaskGraphic = false;
        mMaskMsg.rectTransform.sizeDelta = new Vector2(842.5f, 500.8f);
        mMaskMsg.rectTransform.anchoredPosition = new Vector2(0, -70.6f);
        mMaskMsg.type = Image.Type.Sliced;

        mScroll = mMaskMsg.gameObject.AddComponent<ScrollRect>();

        mContext = UguiMaker.newGameObject("mContext", mMaskMsg.transform).GetComponent<RectTransform>();
        mContext.anchorMin = new Vector2(0.5f, 1);
        mContext.anchorMax = new Vector2(0.5f, 1);
        // Top-centre anchors and pivot make the content grow downward from the top of the masked
        // area as its height increases.
        mContext.pivot = new Vector2(0.5f, 1);
        mContext.anchoredPosition = Vector2.zero;

        List<Vector3> l_pos = Common.PosSortByWidth(850, 3, -80);        
        Button[] btn_list = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // The buttons are named 0, 1 and 2 so SetMsg can find each one by index.
            Button btn = UguiMaker.newButton(i.ToString(), mContext, "twopack_sprite", "btnclass_up" + i);
            ((RectTransform)btn.image.transform).anchorMin = new Vector2(0.5f, 1);
            ((RectTransform)btn.image.transform).anchorMax = new Vector2(0.5f, 1);
            ((RectTransform)btn.image.transform).anchoredPosition3D = l_pos[i];
            btn_list[i] = btn;
        }
        btn_list[0].onClick.AddListener(ClkClass0);
        btn_list[1].onClick.AddListener(ClkClass1);
        btn_list[2].onClick.AddListener(ClkClass2);

        mMsg = UguiMaker.newRawImage("mMsg", mContext, "twopack_texture", "classdata" + m_age, true);
        mMsg.rectTransform.anchorMin = new Vector2(0.5f, 1);
        mMsg.rectTransform.anchorMax = new Vector2(0.5f, 1);
        mMsg.rectTransform.pivot = new Vector2(0.5f, 1);
        mMsg.rectTransform.anchoredPosition = new Vector2(0, -165);
        // Scales the image to 834 wide while keeping its aspect ratio: 1000 by 1500 becomes 834 by
        // 1251.
        mMsg.rectTransform.sizeDelta = new Vector2(834, (834/ mMsg.rectTransform.sizeDelta.x) * mMsg.rectTransform.sizeDelta.y);

        SetMsg(m_age);

        mScroll.content = mContext;
        mScroll.horizontal = false;
    }

    public void SetMsg(int age)
    {
        for (int i = 0; i < 3; i++)
        {
            Image img = mContext.Find(i.ToString()).GetComponent<Image>();
            // An age outside 0 to 2 leaves all three buttons unhighlighted.
            if(i == age)
            {
                img.sprite = ResManager.GetSprite("twopack_sprite", "btnclass_down" + i);
            }
            else
            {
                img.sprite = ResManager.GetSprite("twopack_sprite", "btnclass_up" + i);
            }
            img.SetNativeSize();
        }
        // The content height is the 165-unit offset above the image plus the image height times
        // its x scale, for example 165 + 1251 = 1416; this sets how far the ScrollRect can scroll.
        mContext.sizeDelta = new Vector2(850, -mMsg.rectTransform.anchoredPosition.y + mMsg.rectTransform.sizeDelta.y* mMsg.transform.localScale.x);
    }

    void ClkMask()
    {
        Close();
    }

    void ClkClass0()
    {
        ClkClass(0);
    }

    void ClkClass1()
    {
        ClkClass(1);
    }

    void ClkClass2()
    {
        ClkClass(2);
    }

    void ClkClass(int age)
    {
        SoundManager.instance.PlayShort("button_up", 1);
        mMsg.texture = ResManager.GetTexture("twopack_texture", "classdata" + age);
        // SetNativeSize first makes sizeDelta the texture's own size, which the aspect-ratio
        // scaling below relies on.
        mMsg.SetNativeSize();
        mMsg.rectTransform.anchoredPosition = new Vector2(0, -165);
        mMsg.rectTransform.sizeDelta = new Vector2(834, (834 / mMsg.rectTransform.sizeDelta.x) * mMsg.rectTransform.sizeDelta.y);
        // Clearing the velocity keeps a running fling from carrying over to the new image.
        mScroll.velocity = Vector2.zero;
        SetMsg(age);
    }
}
