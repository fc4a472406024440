using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;
using DG.Tweening;

public partial class MagicRuleItem : MonoBehaviour
{
    List<Vector3> goodsPoss1;
    List<Vector3> goodsPoss2;
    /// <summary>
    /// Two orders of the same four corners: clockwise from top-left, and counter-clockwise.
    /// </summary>
    public MagicRuleItem()
    {
        goodsPoss1 = new List<Vector3> { new Vector3(-50, 50, 0), new Vector3(50, 50, 0), new Vector3(50, -50, 0), new Vector3(-50, -50, 0) };
        goodsPoss2 = new List<Vector3> { new Vector3(-50, 50, 0), new Vector3(-50, -50, 0), new Vector3(50, -50, 0), new Vector3(50, 50, 0) };
    }

    public int mID { get; set; }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Shrinks from 0.9 to zero in 10 steps, starting at 0.9 even if the current scale differs.
    /// </summary>
    IEnumerator TClose()
    {
        Vector3 startScale = UnityEngine.Vector3.one * 0.9f;
        Vector3 endScale = UnityEngine.Vector3.zero;
        for (float f = 0; f < 1; f = f + 0.1f)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, f);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
    }
}
