/*
 * Sizes and places a ring over a BoxCollider, plays the draw sound through CylinderAndSphereCtrl
 * and grows the ring in. Init makes it 20% larger than the collider and SInit the same size; both
 * go through SetSize.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点中物体后画上的圈：Init 用于第二关的物体（圈比碰撞框大一点），SInit 用于第三关图画里的框（和碰撞框一样大）。
/// 出现时从小变大。
/// </summary>
public class CASCircle : MonoBehaviour
{
    public void Init(BoxCollider _bc)
    {
        SetSize(_bc, 1.2f);
    }

    public void SInit(BoxCollider _bc)
    {
        SetSize(_bc, 1f);
    }

    private void SetSize(BoxCollider _bc, float _scale)
    {
        RectTransform rtran = GetComponent<RectTransform>();
        // Only the collider's x and y are used, so a 100 x 80 box under Init gives 120 x 96; the
        // centre goes straight into anchoredPosition3D, so it lines up only in the collider's
        // local space.
        rtran.sizeDelta = new Vector2(_bc.size.x, _bc.size.y) * _scale;
        rtran.anchoredPosition3D = _bc.center;
        Image img = GetComponent<Image>();
        if (null != img)
        {
            // Sliced keeps the ring border even when stretched, and the ring lets taps through to
            // what lies beneath.
            img.type = Image.Type.Sliced;
            img.raycastTarget = false;
        }
        CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("draw", 1f);
        StartCoroutine(TShow());
    }

    IEnumerator TShow()
    {
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.1f)
        {
            transform.localScale = Vector3.one * Mathf.Sin(Mathf.PI / 2 * i);
            yield return wf;
        }
        transform.localScale = Vector3.one;
    }
}
