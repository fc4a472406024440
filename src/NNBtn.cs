/*
 * Slides a UI button between its starting local position and a target with sine-eased coroutines,
 * and spawns a star particle effect. Init records both positions and slides in; CtrlExit waits two
 * seconds and slides back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NNBtn : MonoBehaviour
{
	private Vector3 init = Vector3.zero;
	private Vector3 target = Vector3.zero;

	/// <summary>
	/// The start position is read at call time, so call Init while the button is still at its
	/// resting spot.
	/// </summary>
	public void Init(Vector3 _tar)
	{
		init = transform.localPosition;
		target = _tar;
		CtrlEnter ();
	}

	public void CtrlEnter()
	{
		StartCoroutine (Enter());
	}

	private IEnumerator Enter()
	{
		yield return new WaitForSeconds (0.1f);
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		// Twenty-five steps of 0.04. There is no snap after the loop, so the last sample sets the
		// final position.
		for (float i = 0f; i <= 1f; i += 0.04f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Lerp (init, target, p);
			yield return wf;
		}
	}

	public void CtrlExit()
	{
		StartCoroutine (Exit());
	}

	private IEnumerator Exit()
	{
		yield return new WaitForSeconds (2f);
		float p = 0f;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1f; i += 0.04f)
		{
			p = Mathf.Sin((Mathf.PI/2) * i);
			transform.localPosition = Vector3.Lerp (target, init, p);
			yield return wf;
		}
	}

	/// <summary>
	/// Places a new "effect_star" prefab under the button at _pos; the sound and the particles
	/// start only if the system is not already playing.
	/// </summary>
	public void PlayEffect(Vector3 _pos)
	{
		GameObject _item = ResManager.GetPrefab ("neighbornumber_prefab", "effect_star");
		UguiMaker.InitGameObj (_item, transform, "effect", _pos, Vector3.one);
		ParticleSystem ps = _item.GetComponent<ParticleSystem> ();
		if (!ps.isPlaying) {
			NeighborNumberCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect", 1f);
			ps.Play ();
		}
	}
}
