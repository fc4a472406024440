/*
 * Creates two stone sprites at x -106 and 139 under this object and eases the object from initPos
 * to targetPos. Both fields must be set before Init is called.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CAStone : MonoBehaviour
{
    [HideInInspector]public Vector3 targetPos = Vector3.zero;
    [HideInInspector]public Vector3 initPos = Vector3.zero;

    public void Init()
    {
        transform.localPosition = initPos;
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        Vector3[] pos = new Vector3[2]{new Vector3(-106,0,0),new Vector3(139,0,0)};
        for (int i = 0; i < 2; i++)
        {
            Image temp = UguiMaker.newImage("stone",transform,"canyonadventure_sprite","stone"+i,false,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(temp.gameObject,transform,"stone"+i,pos[i],Vector3.one);
        }
        CtrlMove();
    }

    public void CtrlMove()
	{
		StartCoroutine(Move());
	}
	IEnumerator Move()
    {
        yield return new WaitForSeconds(0.1f);
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		// Steps of 0.04 make this slide about twice as long as the 0.08 slides in the other
		// scripts. No assignment follows the loop, so the object stays at the last eased step.
		for (float i = 0; i <= 1; i += 0.04f)
        {
			p = Mathf.Sin(Mathf.PI/2*i);
            transform.localPosition = Vector3.Lerp(initPos,targetPos,p);
			yield return wf;
        }
    }
}
