/*
 * Represents one measurable thing. Init loads its sprite, sizes the RectTransform to it and
 * records the left and bottom edge offsets that the level uses for snapping. ShowText lazily adds
 * a clickable answer box above the sprite. Clicks on the sprite or the box go to the level's
 * ClkThing. Flicker can pulse a green bar along the bottom edge.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EasyLenthMensGuanka3Thing : MonoBehaviour
{
    public RectTransform mRtran;
    public Image mImgThing;
    public Image mImgFlicker;
    public Image mImgText;
    public Text mText;

    public string m_id;
    /// <summary>
    /// Offsets from the thing's centre to its bottom edge (m_offsety) and left edge (m_offsetx),
    /// both negative after Init for the listed ids.
    /// </summary>
    public float m_offsety = 0f;
    public float m_offsetx = 0f;

    public EasyLenthMensGuanka3Thing Init(string thing)
    {
        m_id = thing;
        mImgThing = UguiMaker.newImage("img", this.transform, "easylenthmens_sprite", thing, true, LoadResourcesEnum.Ab);
        EventTriggerListener.Get(mImgThing.gameObject).onClick = Clk;

        mRtran = this.gameObject.GetComponent<RectTransform>();
        // The root takes the sprite's size, so the level's overlap tests on mRtran.sizeDelta match
        // the visible image.
        mRtran.sizeDelta = mImgThing.rectTransform.sizeDelta;
        // Every listed id gets half-size offsets; for a 300×80 sprite, m_offsetx = -150 and
        // m_offsety = -40. An id not listed keeps both at 0.
        switch (m_id)
        {
            case "bg3_thing0":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
            case "bg3_thing1":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
            case "bg3_thing2":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
            case "bg3_thing3":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
            case "bg3_thing4":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
            case "bg3_thing5":
                { m_offsetx = mImgThing.rectTransform.sizeDelta.x * -0.5f; m_offsety = mImgThing.rectTransform.sizeDelta.y * -0.5f; } break;
        }
        return this;
    }

    public void ShowText()
    {
        // Built only once, so calling this again in a later round keeps the existing box and text.
        if (null == mImgText)
        {
            mImgText = UguiMaker.newImage("mImgText", this.transform, "easylenthmens_sprite", "bg3_inputbg", true, LoadResourcesEnum.Ab);
            // Places the box above the sprite: half the sprite height, plus 78.5, plus a 20 gap.
            mImgText.transform.localPosition = new Vector3(0f, mImgThing.rectTransform.sizeDelta.y * 0.5f + 78.5f + 20f, 0f);
            EventTriggerListener mEvent = EventTriggerListener.Get(mImgText.gameObject);
            mEvent.onClick = Clk;

            mText = UguiMaker.newText("mText", mImgText.transform);
            mText.transform.localPosition = new Vector3(0f, -5f, 0f);
            mText.fontSize = 100;
            mText.alignment = TextAnchor.MiddleCenter;
            mText.rectTransform.sizeDelta = new Vector2(200, 200);
            // Raycasts are disabled so the text does not block clicks meant for mImgText.
            mText.raycastTarget = false;
        }
    }

    public void SetCanClk(bool can_clk)
    {
        mImgThing.raycastTarget = can_clk;
    }

    public void SetText(string str)
    {
        // The new digit is appended; anything longer than two characters restarts from the new
        // input. For example, "86" plus "1" gives "1".
        string ss = mText.text + str;
        if (ss.Length > 2) ss = str;
        mText.text = ss;
    }

    public void Clk(GameObject obj)
    {
        EasyLenthMensCtl.Get().mGuanka3.ClkThing(this);
    }

    public void Flicker()
    {
        StartCoroutine("TFlicker");
    }
    public void StopFlicker()
    {
        // Stops the coroutine by name and destroys the bar, so a later Flicker builds a new one.
        StopCoroutine("TFlicker");
        if (null != mImgFlicker)
        {
            Destroy(mImgFlicker.gameObject);
        }
    }

    IEnumerator TFlicker()
    {
        if (null == mImgFlicker)
        {
            mImgFlicker = UguiMaker.newImage("mImgFlicker", this.transform, "public", "white", false, LoadResourcesEnum.Ab);
            mImgFlicker.rectTransform.sizeDelta = new Vector2(this.mImgThing.rectTransform.sizeDelta.x, 6);
            // A bar 6 units high and as wide as the sprite, placed at the bottom edge.
            mImgFlicker.rectTransform.anchoredPosition = new Vector2(0f, m_offsety);
        }

        float p = 0f;
        Color32 c0 = new Color32(0, 255, 0, 0);
        Color32 c1 = new Color32(0, 255, 0, 255);
        while (true)
        {
            // The alpha follows |sin p|, with p growing 10 per second, so the bar pulses about
            // every 0.31 s until StopFlicker.
            mImgFlicker.color = Color32.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(p)));
            yield return new WaitForEndOfFrame();
            p += Time.deltaTime * 10f;
        }
    }
}
