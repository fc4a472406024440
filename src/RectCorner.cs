/*
 * After a 0.1 s delay, pulses the alpha of the first four child Images one after another, then
 * hides every child Image, and with two-second pauses between steps asks RectangularFeatureCtrl's
 * RF to Collapse and then the parent RectShape to collapse. The sequence only starts when Init is
 * called, and it needs at least four child Images.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RectCorner : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        float _a = 0f;
        Image img = null;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Image[] imgs = GetComponentsInChildren<Image>();
        for (int i = 0; i < 4; i++)
        {
            img = imgs[i];
            Color32 c = img.color;
            for (float j = 0.0f; j <= 1.0f; j += 0.04f)
            {
                // The period of |sin(4πj)| is 0.25, so the roughly 25 steps of 0.04 give four
                // brightness pulses per image. For example, j = 0.12 gives about 0.998, which is
                // alpha 254.
                p = Mathf.Abs(Mathf.Sin(4 * Mathf.PI * j));
                _a = 255f * p;
                c.a = (byte)_a;
                img.color = c;
                yield return wf;
            }
            img.color = new Color(1f, 1f, 1f, 1f);
        }
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].enabled = false;
        }
        // The RectShape is looked up here and reused after the waits below.
        RectShape _rs = transform.GetComponentInParent<RectShape>();
        yield return new WaitForSeconds(2);
        RectangularFeatureCtrl.gInstanse.RF.Collapse();
        yield return new WaitForSeconds(2);
        _rs.CtrlRectCollapse();


        yield break;
    }

}
