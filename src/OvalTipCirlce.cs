/*
 * Shows a ring Image that fills clockwise from the top like a timer, scaled by the object's name.
 * A BoxCollider it is given stays disabled until the fill is done. Init stores the collider,
 * applies the scale and runs TFill. Re-enabling the object later replays the fill, and disabling
 * it empties the ring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OvalTipCirlce : MonoBehaviour
{
    private static Dictionary<string, int> dro;

    private Image img { get; set; }

    private BoxCollider bc { get; set; }

    private void Start()
    {
        // Radial fill settings are applied once; img stays null until Start has run.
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
        // bc is set only by Init, so an OnEnable before the first Init does nothing.
        if (bc != null)
        {
            StartCoroutine(TFill());
        }
    }

    public void Init(BoxCollider _bc)
    {
        // Only the first collider passed in is kept, and later calls reuse it.
        if (bc == null)
        {
            bc = _bc;
        }

        bc.enabled = false;
        InitCircle();
        StartCoroutine(TFill());
    }

    IEnumerator TFill()
    {
        // The collider stays off while the ring fills, so it cannot be clicked before the fill
        // ends.
        bc.enabled = false;
        OvalCtrl.gInstanse.mSound.PlayShortDefaultAb("addBox");
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float p = 0f;

        // Ease-out fill in about 13 steps of 0.08; at i = 0.48, p ≈ 0.68 of the ring.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            img.fillAmount = p;

            yield return wfs;
        }

        img.fillAmount = 1;

        bc.enabled = true;
    }

    /// <summary>
    /// Picks the ring's scale by the GameObject's name, and tennis also moves the ring to anchored
    /// (0, 74, 0). An unlisted name leaves _vec3 at zero and shrinks the ring to nothing.
    /// </summary>
    void InitCircle()
    {
        string key = name;
        Vector3 _vec3 = Vector3.zero;
        switch (key)
        {
            case "basketball":
                _vec3 = new Vector3(.7f, .66f, 0);
                break;
            case "clock":
                _vec3 = new Vector3(.7f, .66f, 0);
                break;
            case "earth":
                _vec3 = new Vector3(.7f, .8f, 0);
                break;
            case "fan":
                _vec3 = new Vector3(1.24f, 1.43f, 0);
                break;
            case "football":
                _vec3 = new Vector3(.7f, .8f, 0f);
                break;
            case "balloon":
                _vec3 = new Vector3(.7f, .8f, 0f);
                break;
            case "tennis":
                RectTransform rt = GetComponent<RectTransform>();
                rt.anchoredPosition3D = new Vector3(0, 74, 0);
                _vec3 = new Vector3(1f, 1.2f, 0f);
                break;
            case "bread":
                _vec3 = new Vector3(1f, .8f, 0);
                break;
            case "candy":
                _vec3 = new Vector3(1.23f, 1f, 0f);
                break;
            case "lantern":
                _vec3 = Vector3.one;
                break;
            case "pallet":
                _vec3 = new Vector3(1f, .7f, 0f);
                break;
            case "rugby":
                _vec3 = new Vector3(1f, .7f, 0f);
                break;
            case "bag":
                _vec3 = new Vector3(1.2f, 1.3f, 0f);
                break;
            case "book":
                _vec3 = new Vector3(1.2f, 1.3f, 0f);
                break;
            case "drug":
                _vec3 = new Vector3(1.4f, 1.3f, 0f);
                break;
            case "rahmen":
                _vec3 = new Vector3(.9f, 1f, 0f);
                break;
            case "ruler":
                _vec3 = new Vector3(2.2f, .8f, 0f);
                break;
            case "gong":
                _vec3 = new Vector3(1, 1, 1f);
                break;
            case "ren":
                _vec3 = new Vector3(1, 1, 1f);
                break;
            default:
                break;
        }

        transform.localScale = _vec3;
    }

    private void OnDisable()
    {
        // Empties the ring so the next OnEnable fills it from zero.
        img.fillAmount = 0;
    }
}
