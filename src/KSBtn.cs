using System.Collections;
using UnityEngine;

/// <summary> 第三关的检查按钮：从 initPos 缓动到 tarPos（进场与退场）。 </summary>
public class KSBtn : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;

    /// <summary> 移动 </summary>
    public void CtrlMove(float _step = 0.08f)
    {
        StartCoroutine(Move(_step));
    }
    IEnumerator Move(float _step = 0.08f)
    {
        yield return new WaitForSeconds(0.1f);
        var wf = new WaitForSeconds(0.01f);
        float p = 0;
        for (float i = 0; i < 1; i += _step)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(initPos, tarPos, p);
            yield return wf;
        }
        transform.localPosition = tarPos;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
