/*
 * Animates hand hints on UI Images. Init, InitGes and ShowGes set start and target positions and
 * run playHandGesture, which eases the given hand from start to target and then starts over,
 * looping until this object is disabled. InitShow runs the same slide once with a larger step.
 * CtrlPlay instead swaps two sprites on a hand every half second. The slide methods share initPos
 * and targetPos, so a later call changes where a running loop goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CTSHand : MonoBehaviour {
    Image img
    {
        get;
        set;
    }

    int index = 0;
    /// <summary>
    /// The first time the object is enabled, this makes its own Image fully transparent, because
    /// the default Color32 has zero alpha.
    /// </summary>
    void OnEnable()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
            if (img != null)
                img.color = new Color32();
        }
    }

    Vector3 targetPos = Vector3.zero;
    Vector3 initPos = Vector3.zero;

    /// <summary>
    /// Converts the world-space points into this transform's local space, whereas InitGes and
    /// ShowGes store theirs unchanged.
    /// </summary>
    public void Init(Image hand, Vector3 winpos, Vector3 init)
    {
        targetPos = transform.InverseTransformPoint(winpos);
        initPos = transform.InverseTransformPoint(init);
        StartCoroutine(playHandGesture(hand));
    }


    IEnumerator playHandGesture(Image hand)
    {
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        hand.transform.localPosition = initPos;
        Vector3 tempPos = Vector3.zero;
        float p = 0f;
        RectTransform rt = hand.rectTransform;
        hand.color = new Color32(255, 255, 255, 255);
        for (float i = 0f; i <= 1f; i += 0.01f)
        {
            p = Mathf.Sin(Mathf.PI / 2f * i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);
            // Lerping 101 times with a fixed p moves the hand most of the way to tempPos: at i =
            // 0.01, p ≈ 0.0157, and the passes leave about 20% of the gap.
            for (float a = 0; a <= 1; a += 0.01f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D, tempPos, p);
            }
            if (Vector3.Distance(hand.transform.localPosition, targetPos) < 1f)
            {
                break;
            }
            yield return wfs;
        }

         // Starting a fresh copy makes the slide loop again from initPos.
         StartCoroutine(playHandGesture(hand));
    }





    public void InitShow(Image hand, Vector3 init, Vector3 tar)
    {
        initPos = init;
        targetPos = tar;
        StartCoroutine(ShowPlay(hand));
    }

    IEnumerator ShowPlay(Image hand)
    {
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        hand.transform.localPosition = initPos;
        Vector3 tempPos = Vector3.zero;
        float p = 0f;
        RectTransform rt = hand.rectTransform;
        hand.color = new Color32(255, 255, 255, 255);
        // A step of 0.04 gives about 26 ease steps instead of about 101, and ShowPlay does not
        // restart itself.
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2f * i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);
            for (float a = 0; a <= 1; a += 0.01f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D, tempPos, p);
            }
            if (Vector3.Distance(hand.transform.localPosition, targetPos) < 1f)
            {
                break;
            }
            yield return wfs;
        }

    }







    public void InitGes(Image hand, Vector3 winpos, Vector3 init)
    {
        targetPos = winpos;
        initPos = init;
        StartCoroutine(playHandGesture(hand));
    }
    public void ShowGes(Image hand, Vector3 init, Vector3 tar)
    {
        initPos = init;
        targetPos = tar;
        StartCoroutine(playHandGesture(hand));
    }



    Sprite down
    {
        get;
        set;
    }
    Sprite up
    {
        get;
        set;
    }
    Image img_hand
    {
        get;
        set;
    }
    public void CtrlPlay(Image img, Sprite _down, Sprite _up)
    {
        img_hand = img;
        down = _down;
        up = _up;
        // The blink starts only when the image and both sprites are present.
        if (down != null && up != null && img_hand != null)
        {
            StartCoroutine(PlayHandEffect());
        }
    }
    IEnumerator PlayHandEffect()
    {
        float p = 0f;
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true)
        {
            img_hand.sprite = down;
            img_hand.SetNativeSize();
            // index cycles from 0 to 5, counting presses modulo 6.
            index++;
            index %= 6;
            yield return ws;
            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }
    /// <summary>
    /// Hides this object's own Image and stops every running slide or blink.
    /// </summary>
    void OnDisable()
    {
        if (img != null)
            img.color = new Color32(255, 255, 255, 0);
        StopAllCoroutines();
    }
}
