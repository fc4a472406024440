/*
 * Repeatedly grows a bubble from zero scale, floats it upward to the top edge, waits a random
 * time, and starts again from its first position. Start records the starting position and scale,
 * and the CreateBubble and ResetBubbleFly coroutines then call each other without end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AABubble : MonoBehaviour
{
    Vector3 initPos { get; set; }

    void Start()
    {
        transform.localScale = Vector3.zero;
        initPos = transform.localPosition;
    }

    #region 气泡
    public void CtrlCreateBubble()
    {

        StartCoroutine(CreateBubble());
    }
    IEnumerator CreateBubble()
    {
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        float p = 0;
        for (float i = 0; i <= 1f; i = i + 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            // Each step moves the current scale toward one by p rather than from a fixed start, so
            // the growth is faster than p alone suggests.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, p);
            yield return wf;
        }

        //设定气泡相当随机坐标
        float y = 450;
        // C# remainder keeps the sign, so x falls in -299 to 299; for example -4321 % 300 = -121.
        Vector3 targetPos = new Vector3(((Random.Range(-5000, 5000) % 300)), y, 0);
        Vector3 dir = Vector3.Normalize(targetPos - transform.localPosition);
        float speed = 2f;
        while (true)
        {
            // The bubble moves 2 units per 0.02 s along a fixed direction. Once |y| passes 450 it
            // is placed at the exact target point.
            if (Mathf.Abs(transform.localPosition.y) > 450f)
            {
                transform.localPosition = targetPos;
                break;
            }
            transform.localPosition += dir * speed;
            yield return wf;
        }
        StartCoroutine(ResetBubbleFly());
    }

    IEnumerator ResetBubbleFly()
    {
        // Gives a whole-second wait from 0 to 5; for example 437 % 6 = 5.
        int waitSecond = (Random.Range(101, 1001) % 6);
        WaitForSeconds wf = new WaitForSeconds(waitSecond);
        yield return wf;
        transform.localPosition = initPos;
        transform.localScale = Vector3.zero;
        StartCoroutine(CreateBubble());
    }
    #endregion
}
