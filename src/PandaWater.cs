/*
 * Hides the first five children, then after one second shows each in turn for 1.2 seconds and
 * finally leaves the fifth one visible; it needs at least five children.
 */
using UnityEngine;
using System.Collections;

public class PandaWater:MonoBehaviour {
	public void CtrlWater(){
		Transform tf=null;
		for(int i=1;i<=5;i++){
			tf=transform.GetChild(i-1);
			tf.gameObject.SetActive(false);
		}
		StartCoroutine(Water());
	}
	IEnumerator Water(){
		yield return new WaitForSeconds(1f);
		WaitForSeconds wfs=new WaitForSeconds(1.2f);
		Transform temp=null;
		for(int i = 1; i <=5; i++) {
			temp=transform.GetChild(i-1);
			temp.gameObject.SetActive(true);
			yield return wfs;
			temp.gameObject.SetActive(false);
		}
		transform.GetChild(4).gameObject.SetActive(true);
	}
}
