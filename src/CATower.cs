/*
 * Slides the tower to local y 113, keeping its x and z, with a sine ease-out in 0.08 steps every
 * 0.01 s and a final snap to the target.
 */
using UnityEngine;
using System.Collections;

public class CATower : MonoBehaviour
{

    public void CtrlMove()
	{
		StartCoroutine(Move());
	}
	IEnumerator Move()
    {
        yield return new WaitForSeconds(0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = transform.localPosition;
        Vector3 tar = init;
        tar.y = 113;
		for (float i = 0; i <= 1; i += 0.08f)
        {
			p = Mathf.Sin(Mathf.PI/2*i);
            transform.localPosition = Vector3.Lerp(init,tar,p);
			yield return wf;
        }
        transform.localPosition = tar;
    }
}
