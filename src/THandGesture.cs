/*
 * Moves a hand image again and again from a start point toward a point above a window. Init turns
 * both world positions into this object's local space before the loop starts. Disabling hides this
 * object's own Image and stops the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class THandGesture : MonoBehaviour
{
	private Vector3 targetPos = Vector3.zero;
	private Vector3 initPos = Vector3.zero;

	public THandGesture ()
	{

	}

	private Image img
	{
		get;
		set;
	}

	void OnEnable()
	{
		if (img == null)
		{
			img = GetComponent<Image>();
		}
	}

	public void Init(Image hand, Transform win,Transform _init)
	{
		// The target is placed 100 local units above the window.
		targetPos = transform.InverseTransformPoint(win.position);
		targetPos += new Vector3(0, 100, 0);
		initPos = transform.InverseTransformPoint(_init.position);
		StartCoroutine(playHandGesture(hand));
	}

	IEnumerator playHandGesture(Image hand)
	{
		hand.transform.localPosition = initPos;
		Vector3 tempPos = Vector3.zero;
		float p = 0.0f;
		RectTransform rt = hand.rectTransform;
		hand.color = new Color32(255, 255, 255, 255);

		while (true)
		{
			// Each pass eases over about 100 frames, then jumps back to initPos and repeats.
			for (float t = 0; t < 1.0f; t += 0.01f)
			{
				p = Mathf.Sin(Mathf.PI / 2 * t);
				rt.anchoredPosition3D = Vector3.Lerp(initPos, targetPos, p);
				yield return 1;
			}
		}
	}

	void OnDisable()
	{
		img.color = new Color32(255, 255, 255, 0);
		StopAllCoroutines();
	}
}
