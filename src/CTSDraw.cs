/*
 * Reveals this object's Image as a clockwise radial wipe starting from the top, easing from empty
 * to full in about 13 steps each time the object is enabled, and empties it again on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CTSDraw : MonoBehaviour {

    Image img
    {
        get;
        set;
    }
    //重置
    void Start()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
            img.fillAmount = 0;
            img.type = Image.Type.Filled;
            img.fillMethod = Image.FillMethod.Radial360;
            img.fillOrigin = (int)Image.Origin360.Top;
            img.fillClockwise = true;
        }
    }
    public void OnEnable()
    {
        StartCoroutine(TFill());
    }
    IEnumerator TFill()
    {
        // The initial wait lets Start assign img before it is used, since OnEnable runs before
        // Start on the first enable.
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float p = 0f;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            img.fillAmount = p;
            yield return wfs;
        }
        img.fillAmount = 1;
    }

    void OnDisable()
    {
        img.fillAmount = 0;
    }
}
