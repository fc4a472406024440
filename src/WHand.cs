/*
 * Shows a pointing-hand image with a click particle effect, and pulses its scale in a loop while
 * the object is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WHand : MonoBehaviour {
	ParticleSystem effect{get;set;}
	/// <summary>
	/// The first OnEnable runs before Start, while effect is still null, so the pulse only starts
	/// on a later re-enable.
	/// </summary>
	void OnEnable()
	{
		if (effect != null) {
			StartCoroutine(PlayHandEffect());
		}
		
	}
	void Start () {
		Image img = UguiMaker.newImage("handImg",transform,"watchlantern_sprite","hand",true,LoadResourcesEnum.Ab);
		// Keeps the hand from catching UI pointer raycasts.
		img.raycastTarget = false;
		effect = (Instantiate(Resources.Load<GameObject>("prefab/clickFX/clickFX"))as GameObject).GetComponent<ParticleSystem>();
		UguiMaker.InitGameObj(effect.gameObject,img.rectTransform,"effect",new Vector3(-10,10,0),Vector3.one);
		effect.loop = false;
	}
	public IEnumerator PlayHandEffect()
	{
		float p = 0;
		WaitForSeconds ws = new WaitForSeconds(0.1f);
		while(true)
		{
			if (effect == null)
			{
				break;
			}
			if(!effect.isPlaying)
			{
				effect.Play();
			}
			
			// Eases the scale from 1.2 down to 0.6 along a sine curve in 0.1-second steps, then
			// back up again.
			for(float i = 0 ; i <= 1 ; i += 0.2f)
			{
				p = Mathf.Sin (Mathf.PI * 0.5F * i);
				transform.localScale = Vector3.Lerp(Vector3.one*1.2f,Vector3.one*0.6f,p);
				yield return ws;
			}
			for(float i = 0 ; i <= 1 ; i += 0.2f)
			{
				p = Mathf.Sin (Mathf.PI * 0.5F * i);
				transform.localScale = Vector3.Lerp(Vector3.one*0.6f,Vector3.one*1.2f,p);
				yield return ws;
			}
			yield return ws;
		}
	}

	void OnDisable()
	{
		// Stopping here lets the next OnEnable start a single fresh pulse loop.
		StopAllCoroutines();
	}
}
