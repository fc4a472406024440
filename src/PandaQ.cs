/*
 * Pops a transform in from zero to 0.8 scale, then keeps it rocking around z without end until it
 * is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaQ:MonoBehaviour {
	public void CtrlScale(){
		StopAllCoroutines();
		StartCoroutine(Scale());
	}
	IEnumerator Scale(){
		yield return new WaitForSeconds(0.1f);
		float p=0f;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI/2*i);
			transform.localScale=Vector3.Lerp(Vector3.zero,Vector3.one*0.8f,p);
			yield return wf;
		}
		transform.localScale=Vector3.one*0.8f;
		CtrlRot();
	}
	float k=10;
	public void CtrlRot(){
		StartCoroutine(Rot());
	}
	IEnumerator Rot(){
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		float p=0f;
		Vector3 eular=Vector3.zero;
		// i runs from 0 to about 1 in 0.02 steps, so sin(4πi) makes two full swings of ±k degrees
		// before Rot restarts itself.
		for(float i=0;i<=1;i+=0.02f){
			p=Mathf.Sin(Mathf.PI*4*i);
			eular.z=k*p;
			transform.localEulerAngles=eular;
			
			yield return wf;
		}
		CtrlRot();
	}
	void OnDisable(){
		StopAllCoroutines();
	}
}
