/*
 * Loops a hand image as a gesture hint, easing it from a start point to a target point. Init turns
 * both points into this object's local space and starts a coroutine that restarts itself at the
 * end of each pass, until OnDisable stops all coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 手提示
/// </summary>
public class SPHand : MonoBehaviour
{
    Vector3 targetPos = Vector3.zero;
    Vector3 initPos = Vector3.zero;
    Image img { get; set; }

    void OnEnable()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
            // The first enable caches the image and hides it as transparent black.
            img.color = new Color32(0, 0, 0, 0);
        }
    }

    public void Init(Image hand, Transform win, Transform _init)
    {
        targetPos = transform.InverseTransformPoint(win.position);
        initPos = transform.InverseTransformPoint(_init.position);
        StartCoroutine(playHandGesture(hand));
    }

    IEnumerator playHandGesture(Image hand)
    {
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;

        hand.transform.localPosition = initPos;

        Vector3 tempPos = Vector3.zero;
        float p = 0;
        RectTransform rt = hand.rectTransform;
        hand.color = (Color)new Color32(255, 255, 255, 255);
        for (float i = 0; i <= 1; i += 0.01f)
        {
            // This is an ease-out curve: at i = 0.5, p = sin(π/4) ≈ 0.71, so the hand covers most
            // of the path early and slows near the end.
            p = Mathf.Sin(Mathf.PI / 2 * i);
            tempPos = Vector3.Lerp(initPos, targetPos, p);
            for (float j = 0; j <= 1; j += 0.01f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                rt.anchoredPosition3D = Vector3.Lerp(rt.anchoredPosition3D, tempPos, p);
            }
            if (Vector3.Distance(hand.transform.localPosition, targetPos) < 1) { break; }
            yield return wfs;
        }
        StartCoroutine(playHandGesture(hand));
        yield break;
    }

    void OnDisable()
    {
        img.color = new Color32(255, 255, 255, 0);
        StopAllCoroutines();
    }
}
