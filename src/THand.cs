/*
 * Shows a hand image with a click particle effect. Start builds both, and each later enable
 * restarts a loop that replays the effect and pulses the hand between 1.2× and 0.6× until it is
 * disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class THand : MonoBehaviour
{
	public THand ()
	{

	}

	private ParticleSystem effect
	{
		get;
		set;
	}

	/// <summary>
	/// On first activation, OnEnable runs before Start while effect is still null, so the pulse
	/// begins only when the object is re-enabled later.
	/// </summary>
	void OnEnable()
	{
		if (effect != null)
		{
			transform.localScale = Vector3.one;
			StartCoroutine(PlayHandEffect());
		}
	}

	void Start ()
	{
		Image img = UguiMaker.newImage("handImg", transform, "takeboat_sprite", "hand", true, LoadResourcesEnum.Ab);

		img.raycastTarget = false;
		img.transform.localRotation = Quaternion.identity;

		effect = GameObject.Instantiate(Resources.Load<GameObject>("prefab/clickFX/clickFX")).GetComponent<ParticleSystem>();
		UguiMaker.InitGameObj(
				effect.gameObject,
				img.rectTransform,
				"effect",
				new Vector3(-10, 10, 0),
				Vector3.one);
		effect.loop = false;
	}

	public IEnumerator PlayHandEffect()
	{
		float p = 0.0f;
		WaitForSeconds ws = new WaitForSeconds(0.1f);
		while (true)
		{
			if (effect == null)
			{
				break;
			}

			if (!effect.isPlaying)
			{
				effect.Play();
			}

			// Six eased steps of 0.1 s each (i = 0, 0.2, … 1) shrink the hand from 1.2 to 0.6; the
			// next loop grows it back.
			for (float i = 0; i <= 1.0f; i += 0.2f)
			{
				p = Mathf.Sin(Mathf.PI / 2 * i);
				this.transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, Vector3.one * 0.6f, p);
				yield return ws;
			}

			for (float i = 0; i <= 1.0f; i += 0.2f)
			{
				p = Mathf.Sin(Mathf.PI / 2 * i);
				this.transform.localScale = Vector3.Lerp(Vector3.one * 0.6f, Vector3.one * 1.2f, p);
				yield return ws;
			}

			yield return ws;
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
