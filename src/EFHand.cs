/*
 * Toggles a UI hand image between a pressed and a raised sprite every half second, looping until
 * the component is disabled. Init must run first, since it creates the image and loads both
 * sprites that CtrlPlay checks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EFHand : MonoBehaviour {
    private Sprite down
    { get; set; }
    private Sprite up
    { get; set; }
    private Image img_hand
    { get; set; }
    public void CtrlPlay()
    {
        // Skips the animation when either sprite failed to load, so the loop never assigns a null
        // sprite.
        if (down != null && up != null)
        {
            StartCoroutine(PlayHandEffect());
        }
    }

    public void Init()
    {
        img_hand = UguiMaker.newImage("handImg", transform,"exchangefood_sprite","handup", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject,transform,"hand",Vector3.zero,Vector3.one);
        img_hand.raycastTarget = false;
        down = ResManager.GetSprite("exchangefood_sprite", "handdown", LoadResourcesEnum.Ab);
        up = ResManager.GetSprite("exchangefood_sprite", "handup", LoadResourcesEnum.Ab);
    }
    private IEnumerator PlayHandEffect()
    {
        float p = 0;
        WaitForSeconds ws = new WaitForSeconds(0.5f);
        while (true)
        {

            img_hand.sprite = down;
            // Resizing to each sprite's native size keeps the image matched to whichever frame is
            // showing.
            img_hand.SetNativeSize();
            yield return ws;
            img_hand.sprite = up;
            img_hand.SetNativeSize();
            yield return ws;
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
