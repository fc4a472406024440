/*
 * Slides the background right in steps of 6 units every 0.01 seconds until it reaches x = 2150. It
 * then waits one second and calls FinishToBoat on the parent's TBFScene.
 */
using UnityEngine;
using System.Collections;

public class TBg : MonoBehaviour {

	private RectTransform rt { get; set; }

	void Start(){
		if (rt == null) {
			rt = GetComponent<RectTransform>();
		}
	}

	public void BgMoveCtrl(){
		StartCoroutine (BgMove());
	}

	IEnumerator BgMove(){
		
		yield return new WaitForSeconds (0.1f);
		Vector3 temp = rt.anchoredPosition3D;
		Vector3 targetPos = rt.anchoredPosition3D;
		targetPos.x = 2150;
		float speed = 6;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		do{
			// Once the remaining distance is within one step, the position snaps exactly to the
			// target so the last step never overshoots.
			if(Vector3.Distance(temp,targetPos) <= speed){
				rt.anchoredPosition3D = targetPos;
				break;
			}

			temp.x += speed;
			rt.anchoredPosition3D = temp;
			yield return wf;
		}while(true);

		yield return new WaitForSeconds (1);
		TBFScene tbf = transform.parent.GetComponent<TBFScene>();
		tbf.FinishToBoat ();
	}
}
