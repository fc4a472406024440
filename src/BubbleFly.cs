/*
 * Loops one bubble forever: each cycle it pops in at its start position, rises while swaying, then
 * vanishes for a random pause. The loop never ends, so it stops only when the coroutine is stopped
 * or the object is disabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 海底气泡:从原位置冒出,上升到水面后消失,等待一会再重新冒出
/// </summary>
public class BubbleFly : MonoBehaviour
{
    Vector3 initPos { get; set; }

    /// <summary>
    /// 冒泡,_type(1~4)决定气泡的大小和上升速度
    /// </summary>
    public IEnumerator CreateBubble(int _type)
    {
        initPos = transform.localPosition;
        // Type 2 gives scale 0.7 and a rise of 2 units per step; type 4 gives 1.0 and 3.
        float size = 0.4f + 0.15f * _type;
        float speed = 1f + 0.5f * _type;
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        while (true)
        {
            transform.localPosition = initPos;
            transform.localScale = Vector3.zero;
            float p = 0;
            for (float i = 0; i <= 1f; i += 0.04f)
            {
                p = Mathf.Sin(Mathf.PI * 0.5f * i);
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * size, p);
                yield return wf;
            }
            //向上飘,左右摆动
            float t = 0;
            while (transform.localPosition.y < 450f)
            {
                t += 0.05f;
                // x sways ±10 around the start while y climbs until it passes 450.
                transform.localPosition = new Vector3(initPos.x + 10f * Mathf.Sin(t), transform.localPosition.y + speed, 0);
                yield return wf;
            }
            transform.localScale = Vector3.zero;
            // The pause is a whole 0 to 5 seconds: a random 101 to 1000 modulo 6, so 107 gives 5
            // and 102 gives 0.
            yield return new WaitForSeconds(UnityEngine.Random.Range(101, 1001) % 6);
        }
    }
}
