/*
 * Draws a radial fill on this object's Image that sweeps from empty to full and then plays a
 * sound, after first scaling the object by its parent's name. Start sets the Image to an empty,
 * clockwise 360-degree fill from the top. Init sets the scale and then starts the fill coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipCircle : MonoBehaviour
{
    static Dictionary<string, int> dtr;

    Image img { get; set; }

    void Start()
    {
        if (img == null)
        {
            // Fill settings are applied once, only while img is still unset.
            img = GetComponent<Image>();
            img.fillAmount = 0f;
            img.type = Image.Type.Filled;
            img.fillMethod = Image.FillMethod.Radial360;
            img.fillOrigin = 2;
            img.fillClockwise = true;
        }

    }

    public void Init()
    {
        InitCircle();
        StartCoroutine(TFill());
    }

    IEnumerator TFill()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float p = 0f;
        // This is an ease-out sweep: i steps by 0.08 and fillAmount = sin(πi/2), so the last step
        // is about i = 0.96, giving roughly 0.998. The line after the loop forces exactly 1.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            img.fillAmount = p;
            yield return wfs;
        }
        img.fillAmount = 1f;
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("addBox");
    }

    void InitCircle()
    {
        string parentName = transform.parent.name;
        Vector3 target = Vector3.zero;
        // Each known parent name maps to a fixed scale. Any other name leaves Vector3.zero, which
        // shrinks the circle to nothing.
        switch (parentName)
        {
            case "slide":
                target = new Vector3(.45f, .9f, 0);
                break;
            case "horse":
                target = new Vector3(.9f, .41f, 0);
                break;
            case "sand":
                target = new Vector3(1.56f, .43f, 0f);
                break;
            case "seesaw":
                target = Vector3.one;
                break;
            case "sc0":
                target = new Vector3(.77f, .41f, 0);
                break;
            case "sc1":
                target = new Vector3(.86f, .37f, 0);
                break;
            case "sc2":
                target = new Vector3(2f, .8f, 0);
                break;
            default:
                break;
        }
        transform.localScale = target;
    }

}
