/*
 * Scrolls a cloud horizontally from x ix to x tx at a random speed, jumping back to the start each
 * time it arrives. Init must set both ends before CtrlCloud is called.
 */
using UnityEngine;
using System.Collections;

public class CACloud : MonoBehaviour
{
    private Vector3 target = Vector3.zero;
    private Vector3 init = Vector3.zero;

    public void Init(float ix,float tx)
    {
        init = transform.localPosition;
        init.x = ix;
        target = init;
        target.x = tx;
    }

    public void CtrlCloud()
    {
        StartCoroutine(CloudMove());
    }
    IEnumerator CloudMove()
    {
        yield return new WaitForSeconds(0.1f);

        // Speed is chosen once per run, between 1.1 and 2 units per 0.01 s tick.
        float speed = Random.Range(1.1f,2);
        Vector3 _init = transform.localPosition;
        Vector3 _tar = target;
        Vector3 dir = Vector3.Normalize(_tar - _init);
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        while (true)
        {
            
            if(Vector3.Distance(_init,_tar) < speed)
            {
                transform.localPosition = init;
                _init = init;
                yield return new WaitForSeconds(0.1f);
            }
            
            _init = _init + dir * speed;
            transform.localPosition = _init;
            yield return wf;
        }
    }

    void OnDisable()
    {
        // Stops the endless move loop, which has no exit of its own.
        StopAllCoroutines();
    }
}
