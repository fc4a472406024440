/*
 * On enable, shifts the parent 100 units right and fades the Spine graphic in along a sine curve.
 * It then starts the child particle effect and loops "Click"; the first completion stops the
 * particles and disables the object, and OnDisable returns the parent to its recorded position.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class KissFish : MonoBehaviour
{
	private Vector3 initPos = Vector3.zero;
	SkeletonGraphic skg { get; set; }
	Vector3 targetPos { get; set; }
	void OnEnable()
	{
		Transform fishParent = transform.parent;
		// Zero means not yet recorded, so the parent's position is captured on the first enable
		// only.
		if (initPos == Vector3.zero)
			initPos = transform.parent.localPosition;

		fishParent.localPosition += new Vector3(100, 0, 0);
		if (skg == null)
			skg = GetComponent<SkeletonGraphic>();
		skg.color = new Color32(255, 255, 255, 0);
		StartCoroutine(FishShow());
	}

	IEnumerator FishShow()
	{
		Color c = new Color32(255, 255, 255, 0);
		WaitForSeconds wf = new WaitForSeconds(.02f);
		float a = 0;
		for (float i = 0; i <= 1; i += .2f)
		{
			// Alpha is sin(π/2·i); for example, i = 0.2 gives about 0.31.
			a = Mathf.Sin((Mathf.PI * .5f) * i);
			c.a = a;
			skg.color = c;
			yield return wf;
		}
		Transform effectTrans = transform.GetChild(0);
		effectTrans.gameObject.SetActive(true);
		ParticleSystem ps = effectTrans.GetComponent<ParticleSystem>();
		if (!ps.isPlaying)
			ps.Play();
		Spine.TrackEntry tr = skg.AnimationState.SetAnimation(0, "Click", true);
		tr.Complete += delegate (Spine.AnimationState _state, int index, int count)
		{
			ps.Stop();
			gameObject.SetActive(false);
		};
	}
	void OnDisable()
	{
		Transform fishParent = transform.parent;
		fishParent.localPosition = initPos;
	}
}
