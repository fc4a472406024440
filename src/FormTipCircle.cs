/*
 * Draws a mark over a clicked tile by turning its Image into a radial 360-degree fill that starts
 * at the top, runs clockwise and animates from empty to full. Init attaches the tile's collider
 * and keeps it disabled until the fill completes. Later, OnEnable restarts the fill and OnDisable
 * clears it, so toggling the mark replays the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FormTipCircle : MonoBehaviour
{
    private static Dictionary<string, int> dnb;

    /// <summary>
    /// Start runs after Init, but TFill reads img only after its 0.1-second wait, by which point
    /// Start has configured it.
    /// </summary>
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
            img.color = new Color32(255, 58, 0, 255);
        }
    }

    public void OnEnable()
    {
        // AddComponent triggers OnEnable before Init assigns bc, so the first fill comes from Init
        // alone; later re-enables restart it from here.
        if (bc != null)
        {
            StartCoroutine(TFill());
        }
    }

    public void Init(BoxCollider _bc)
    {
        // Only the first collider is kept; repeated Init calls reuse it.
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
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("addBox");
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float v=0;
        for (float i = 0; i <= 1f; i+=0.08f)
        {
            // The sine curve eases out, so i=0.5 gives about 0.71. The last step is i=0.96, which
            // gives about 0.998, so fillAmount is set to 1 after the loop.
            v = Mathf.Sin((Mathf.PI / 2) * i);
            img.fillAmount = v;
            yield return wfs;
        }
        img.fillAmount = 1;
        // Re-enabling the collider lets the tile be clicked again only after the fill finishes.
        bc.enabled = true;        
    }

    /// <summary>
    /// Scales the mark by its parent's name. Names not listed, including tile names such as
    /// cube_c0, keep scale one, and listed names set z scale to 0.
    /// </summary>
    void InitCircle()
    {
        string pName = transform.parent.name;
        Vector3 scale = Vector3.one;
        switch(pName)
        {
            case "rectangle1_s":
                scale = new Vector3(1.5f, 1f, 0f);
                break;
            case "clock":
                scale = new Vector3(0.7f, 0.66f, 0f);
                break;
            case "earth":
                scale = new Vector3(0.7f, 0.8f, 0f);
                break;
            case "fan":
                scale = new Vector3(1.24f, 1.43f, 0f);
                break;
            case "football":
                scale = new Vector3(0.7f, 0.8f, 0f);
                break;
            case "balloon":
                scale = new Vector3(0.7f, 0.8f, 0f);
                break;
            case "tennis":
                RectTransform rt = GetComponent<RectTransform>();
                rt.anchoredPosition3D = new Vector3(0, 74, 0);
                scale = new Vector3(1f, 1.2f, 0f);
                break;
            case "bread":
                scale = new Vector3(1f, 0.8f, 0f);
                break;
            case "candy":
                scale = new Vector3(1.23f, 1f, 0f);
                break;
            case "lantern":
                scale = Vector3.one;
                break;
            case "pallet":
                scale = new Vector3(1f, 0.7f, 0f);
                break;
            case "rugby":
                scale = new Vector3(1f, 0.7f, 0f);
                break;
            case "bag":
                scale = new Vector3(1.2f, 1.3f, 0f);
                break;
            case "book":
                scale = new Vector3(1.2f, 1.3f, 0f);
                break;
            case "drug":
                scale = new Vector3(1.4f, 1.3f, 0f);
                break;
            case "rahmen":
                scale = new Vector3(0.9f, 1f, 0f);
                break;
            case "ruler":
                scale = new Vector3(2.2f, 0.8f, 0f);
                break;
            default:
                break;
        }
        transform.localScale = scale;
    }

    void OnDisable()
    {
        // Clearing the fill makes a re-enabled mark animate again from empty.
        img.fillAmount = 0;
    }

    Image img { get; set; }
    BoxCollider bc { get; set; }
}
