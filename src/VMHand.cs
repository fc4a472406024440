/*
 * Drives a hand pointer image in two ways. Init() plus CtrlPlay swap the hand between pressed and
 * raised sprites every half second. Init(hand, winpos, init) instead slides a supplied image
 * toward a world point and restarts the slide when it arrives. OnDisable stops both loops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VMHand : MonoBehaviour
{
    Image img_hand { get; set; }

    Sprite down { get; set; }
    Sprite up { get; set; }
    int index;


    Vector3 targetPos = Vector3.zero;
    Vector3 initPos = Vector3.zero;

    public void CtrlPlay()
    {
        // Both sprites are loaded only by the parameterless Init, so calling this before it does
        // nothing.
        if (down != null && up != null)
        {
            StartCoroutine(PlayHandEffect());
        }
    }

    public void Init()
    {
        img_hand = UguiMaker.newImage("handImg", transform, "vendingmachine_sprite", "handup", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        img_hand.raycastTarget = false;

        down = ResManager.GetSprite("vendingmachine_sprite","handdown",LoadResourcesEnum.Ab);
        up = ResManager.GetSprite("vendingmachine_sprite", "handup", LoadResourcesEnum.Ab);
    }

    IEnumerator PlayHandEffect()
    { 
        float p = 0;
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true)
        {
            img_hand.sprite = down;
            img_hand.SetNativeSize();
            index++;
            index %= 6;

            yield return ws;

            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }
    


    public void Init(Image hand , Vector3 winpos , Vector3 init)
    {
        // World points become local to this object's parent so they can be compared with the
        // hand's local and anchored positions.
        targetPos = transform.parent.InverseTransformPoint(winpos);
        initPos = transform.parent.InverseTransformPoint(init);

        StartCoroutine(playHandGesture(hand));
    }

    IEnumerator playHandGesture(Image hand)
    {
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        hand.transform.localPosition =initPos;
        hand.transform.localScale = Vector3.one;
        Vector3 tempPos = Vector3.zero;
        float p = 0;

        RectTransform rt = hand.rectTransform;
        hand.color = new Color32(255,255,255,255);
        

        for (float i = 0; i <=1 ; i +=0.01f)
        {
            // Sine ease-out: at i = 0.5, p ≈ 0.707, so tempPos sits about 71% of the way from
            // initPos to targetPos.
            p = Mathf.Sin(Mathf.PI / 2 *i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);

            // Repeating the lerp with the same factor about a hundred times leaves almost no gap,
            // so the hand lands nearly on tempPos. At i = 0, p is 0 and nothing moves.
            for (float a =0; a <=1;a+=0.01f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D, tempPos, p);
            }

            if ( Vector3.Distance(hand.transform.localPosition ,targetPos) <1.0f )
            {
                break;
            }

            yield return wfs;
            
        }

        StartCoroutine(playHandGesture(hand));
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }


}
