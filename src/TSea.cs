/*
 * After Init, scrolls a RawImage's UV rect sideways forever to animate a wave texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TSea : MonoBehaviour {
	RawImage wave {
		get;
		set;
	}
	private void OnEnable()
	{
		if (wave == null) {
			wave = GetComponent<RawImage> ();
		}
	}
	public void Init(float _sp = 0.005f){
		StartCoroutine (TWave (_sp));
	}

	IEnumerator TWave(float _speed){
		yield return new WaitForSeconds (0.1f);
		Rect rc = wave.uvRect;
		rc.height = 0.99f;
		WaitForSeconds wf = new WaitForSeconds (0.02f);
		while (true)
		{	
			rc.x += _speed;
			// Wraps x back to 0 at 10; at the default 0.005 per 0.02 s tick that takes 2000 ticks,
			// about 40 seconds.
			if (Mathf.Abs (rc.x) >= 10) {
				rc.x = 0;
			}
			wave.uvRect = rc;
			yield return wf;
		}
	}
}
