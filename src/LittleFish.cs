/*
 * Moves this object in two legs and parks it at (1000, 0, 0). EatFish first heads for (870, 100,
 * 0) and deactivates go once within 50 units. It then heads for (1000, 0, 0) and reactivates go
 * once within 10 units. OnDisable parks the object and reactivates the stored object, so a run
 * that is cut short does not leave it hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class LittleFish : MonoBehaviour
{
    Vector3 initPos { get; set; }
    Vector3 targetPos { get; set; }
    SkeletonGraphic skg { get; set; }
    GameObject littleFish { get; set; }
    void Start()
    {

    }

    public IEnumerator EatFish(GameObject go = null)
    {
        yield return new WaitForEndOfFrame();
        littleFish = go;
        float p = 0;
        Vector3 _targetPos = Vector3.zero;
        Vector3 tempPos = Vector3.zero;
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        _targetPos = new Vector3(870, 100, 0);
        for (float j = 0; j <= 1; j += 0.15f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * j);
            // Each leg takes at most 7 steps 0.1 s apart (j = 0 to 0.9). The 1.2 factor makes
            // Slerp's clamped t reach 1 early: j = 0.75 gives p ≈ 0.92, so t = 1.11, which is
            // clamped to 1.
            tempPos = Vector3.Slerp(transform.localPosition, _targetPos, p * 1.2f);
            for (float i = 0; i <= 1; i += 0.1f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * i);
                transform.localPosition = Vector3.Lerp(transform.localPosition, tempPos, p);
            }
            if (Vector3.Distance(transform.localPosition, _targetPos) < 50)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
                break;
            }
            yield return wf;
        }
        _targetPos = new Vector3(1000, 0, 0);
        for (float j = 0; j <= 1; j += 0.15f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * j);
            tempPos = Vector3.Slerp(transform.localPosition, _targetPos, p * 1.2f);
            for (float i = 0; i <= 1; i += 0.1f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * i);
                transform.localPosition = Vector3.Lerp(transform.localPosition, tempPos, p);
            }
            if (Vector3.Distance(transform.localPosition, _targetPos) < 10)
            {
                if (go != null)
                {
                    go.SetActive(true);
                }
                break;
            }
            yield return wf;
        }
        transform.localPosition = new Vector3(1000, 0, 0);
    }

    private void OnDisable()
    {
        transform.localPosition = new Vector3(1000, 0, 0);
        if (littleFish != null)
        {
            littleFish.SetActive(true);
        }
    }
}
