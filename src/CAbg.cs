/*
 * Steps the object 8 units every 0.01 seconds from initPos toward targetPos, then places it
 * exactly on targetPos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CAbg : MonoBehaviour
{
	[HideInInspector]
	public Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public Vector3 targetPos = Vector3.zero;

	public void CtrlMove()
	{
		StartCoroutine (Move ());
	}

	private IEnumerator Move()
	{
		yield return new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		float speed = 8;
		Vector3 _init = initPos;
		Vector3 _tar = targetPos;
		Vector3 dir = Vector3.Normalize (targetPos - initPos);
		while (true) {
			// Stops once less than one step remains. Equal positions give a zero direction and
			// stop at once.
			if(Vector3.Distance(_init,_tar)<speed){
				transform.localPosition = initPos;
				break;
			}
			_init += dir*speed;
			transform.localPosition = _init;
			yield return wf;
		}
		transform.localPosition = targetPos;
	}
}
