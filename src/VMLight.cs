/*
 * Shows a UI Image at alpha 200 and, on later enables of objects whose name contains "red", pulses
 * it toward full opacity. Disabling restores alpha 200.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG;

public class VMLight : MonoBehaviour {

    Image img
    {
        get;
        set;
    }
    void OnEnable ()
    {
        // img is null only on the first enable, so the first activation fetches the Image and dims
        // it without pulsing.
        if (img == null)
        {
            img = GetComponent<Image>();
            img.color = new Color32(255, 255, 255, 200);
        }
        else
        {
            if (name.Contains("red"))
            {
                this.CtrlShine();
            }
        }
    }
    public void CtrlShine()
    {
        StartCoroutine(Shine());
    }
    IEnumerator Shine()
    {
        yield return new WaitForSeconds(0.1f);
        Color32 init = new Color32(255, 255, 255, 200);
        Color32 tar = new Color32(255, 255, 255, 255);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        for (float i = 0; i <= 1; i += 0.02f)
        {
            // abs(sin(8πi)) over i from 0 to 1 gives 8 bright peaks across roughly 50 steps.
            p = Mathf.Abs(Mathf.Sin(8 * Mathf.PI * i));
            img.color = Color32.Lerp(init, tar, p);
            yield return wf;
        }
        img.color = tar;
    }
    void OnDisable()
    {
        img.color = new Color32(255, 255, 255, 200);
    }
}
