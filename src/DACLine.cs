/*
 * Gives a line image a box collider and turns off the sphere colliders on its two end points while
 * the line is enabled.
 */
using UnityEngine;

public class DACLine : MonoBehaviour
{
    [HideInInspector]
    public SphereCollider bc1 { get; set; }
    [HideInInspector]
    public SphereCollider bc2 { get; set; }

    /// <summary>
    /// 该计算方式适应于中心点在左边缘
    /// </summary>
    BoxCollider bc { get; set; }
    [HideInInspector]
    public Point p { get; set; }
    private void OnEnable()
    {
        if (bc == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
            var t = GetComponent<RectTransform>();

            // The box spans from the pivot to the right: width 200 gives center x 100, covering x
            // 0 to 200, 20 high.
            bc.center = new Vector3(t.sizeDelta.x / 2f, 0, 0);
            bc.size = new Vector3(t.sizeDelta.x, 20, 0);
        }


    }

    public void SetBox(Transform t1, Transform t2)
    {
        bc1 = t1.GetComponent<SphereCollider>();
        bc2 = t2.GetComponent<SphereCollider>();

        // Both colliders must be found or neither is disabled; OnDisable re-enables whichever was
        // found.
        if (bc1 != null && bc2 != null)
        {
            bc1.enabled = false;
            bc2.enabled = false;
        }



    }

    private void OnDisable()
    {
        if (bc1 != null)
        {
            bc1.enabled = true;
        }
        if (bc2 != null)
        {
            bc2.enabled = true;
        }
    }

}
