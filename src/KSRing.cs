/*
 * Fades an outline in while its parent KSPizza is cut and out while the pizza is whole. Alpha
 * moves by 3 per second, so a full fade takes about a third of a second. Without an Image or a
 * parent pizza, it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 半块披萨上的半圆轮廓：平时透明，所在披萨被切开后渐渐显出来，让孩子看到切出的半圆形。
/// </summary>
public class KSRing : MonoBehaviour
{
    private Image img { get; set; }
    private KSPizza pizza { get; set; }

    void Start()
    {
        img = GetComponent<Image>();
        pizza = GetComponentInParent<KSPizza>();
    }

    void Update()
    {
        if (img == null || pizza == null)
            return;
        Color c = img.color;
        float a = pizza.mIsCut ? 1f : 0f;
        if (c.a != a)
        {
            c.a = Mathf.MoveTowards(c.a, a, Time.deltaTime * 3f);
            img.color = c;
        }
    }
}
