/*
 * Shows a looping click hint: Init builds a non-clickable hand Image under this object, loads its
 * pressed and released sprites, and starts a coroutine that swaps them every half second until the
 * object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CTSClickHand : MonoBehaviour
{
    private Sprite down
    {
        get;
        set;
    }
    private Sprite up
    {
        get;
        set;
    }
    private Image img_hand
    {
        get;
        set;
    }
    public void Init()
    {
        img_hand = UguiMaker.newImage("handImg", transform, "catchthesheep_sprite", "handup", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        img_hand.raycastTarget = false;
        down = ResManager.GetSprite("catchthesheep_sprite", "handdown", LoadResourcesEnum.Ab);
        up = ResManager.GetSprite("catchthesheep_sprite", "handup", LoadResourcesEnum.Ab);
        StartCoroutine(PlayHandEffect());
    }

    /// <summary>
    /// One press-and-release cycle lasts 1 s, and SetNativeSize refits the image after each swap to
    /// the new sprite's pixel size.
    /// </summary>
    IEnumerator PlayHandEffect()
    {
        float p = 0f;
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true)
        {

            img_hand.sprite = down;
            img_hand.SetNativeSize();
            yield return ws;
            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }
    /// <summary>
    /// Stopping here ends the loop, and re-enabling does not resume it without another Init call.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
