/*
 * Animates a tapping hand by swapping between pressed and released sprites every half second. Init
 * must run first to build the image and load both sprites. CtrlPlay starts the endless loop only
 * when both sprites loaded, and disabling the object stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 指向调色板的小手：每 0.5 秒在按下与抬起两张图之间切换。 </summary>
public class KSHand : MonoBehaviour
{
    Sprite down { get; set; }
    Sprite up { get; set; }
    Image img_hand { get; set; }

    public void Init()
    {
        img_hand = UguiMaker.newImage("handImg", transform, "public", "hand_up0", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        img_hand.raycastTarget = false;
        down = ResManager.GetSprite("public", "hand_down0", LoadResourcesEnum.Ab);
        up = ResManager.GetSprite("public", "hand_up0", LoadResourcesEnum.Ab);
    }

    /// <summary> Init 之后才会播放 </summary>
    public void CtrlPlay()
    {
        if (null != down && null != up)
        {
            StartCoroutine(PlayHandEffect());
        }
    }

    IEnumerator PlayHandEffect()
    {
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true)
        {
            img_hand.sprite = down;
            // The image is resized on each swap so each sprite shows at its own size.
            img_hand.SetNativeSize();
            yield return ws;
            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }

    void OnDisable()
    {
        // The loop never ends on its own, so after re-enabling the object CtrlPlay must be called
        // again.
        StopAllCoroutines();
    }
}
