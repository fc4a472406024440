/*
 * A sign that rests tilted at 117° and can swing upright, swing back down, or shake. Start sets
 * the tilt and adds a collider on layer 13 sized to its Image. Each public method starts one
 * rotation coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Spine.Unity;

public class TIndicator : MonoBehaviour
{

	public TIndicator()
	{
		
	}

	private BoxCollider bc
	{
		get;
		set;
	}

	void Start()
	{
		transform.localRotation = Quaternion.Euler(0, 0, 117);
		if (bc == null)
		{
			bc = gameObject.AddComponent<BoxCollider>();
			bc.size = gameObject.GetComponent<Image>().rectTransform.sizeDelta;
			// With the centre raised by half the height, the box spans local y from 0 up to its
			// height instead of sitting around the origin.
			bc.center = new Vector3(0, bc.size.y * 0.5f, 0);
			gameObject.layer = 13;
		}
	}

	public void ShakeCtrl()
	{
		StartCoroutine(Shake());
	}

	public void UpCtrl()
	{
		StartCoroutine(DownToUp());
	}

	IEnumerator DownToUp()
	{
		yield return new WaitForSeconds(2f);
		float p = 0.0f;
		float _z = 0;
		Vector3 temp = transform.localRotation.eulerAngles;

		WaitForSeconds wf = new WaitForSeconds(0.01f);
		// Each step lerps from the angle already updated, so the remaining angle shrinks by (1 −
		// p) per step; starting from 117, t = 0.08 gives p ≈ 0.125 and z ≈ 102.3.
		for (float t = 0; t <= 1.0f; t += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI / 2 * t);
			_z = Mathf.Lerp(temp.z, 0, p);
			temp.z = _z;
			transform.localEulerAngles = temp;
			yield return wf;
		}

		transform.localEulerAngles = temp;
	}

	public void DownCtrl()
	{
		StartCoroutine(UpToDown());
	}

	IEnumerator UpToDown()
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0.0f;
		float _z = 0;
		Vector3 temp = transform.localRotation.eulerAngles;

		WaitForSeconds wf = new WaitForSeconds(0.01f);
		// Uses the same compounding approach toward 117, in finer 0.01 steps.
		for (float t = 0; t <= 1.0f; t += 0.01f)
		{
			p = Mathf.Sin(Mathf.PI / 2 * t);
			_z = Mathf.Lerp(temp.z, 117, p);
			temp.z = _z;
			transform.localEulerAngles = temp;
			yield return wf;
		}

		transform.localEulerAngles = temp;
	}

	IEnumerator Shake()
	{
		TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 0.5f);
		yield return new WaitForSeconds(0.1f);
		// The collider stays off during the wobble, so raycasts can't hit the sign. The wobble
		// sets z = 4·sin(5πt), which is about 2.5 swings.
		bc.enabled = false;
		float p = 0.0f;
		float A = 4.0f;
		Vector3 eular = transform.localEulerAngles;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float t = 0; t <= 1.0f; t += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 5 * t);
			eular.z = A * p;
			transform.localEulerAngles = eular;
			yield return wf;
		}

		// Resets all Euler angles to zero, not back to 117, before the collider is turned on
		// again.
		transform.localEulerAngles = Vector3.zero;
		bc.enabled = true;
		yield return new WaitForSeconds(1f);
		// Random % 2 + 8 picks tip 8 or 9.
		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-5-" + (UnityEngine.Random.Range(101, 1001) % 2 + 8) + ApkInfo.GetTipsLastName());
	}
}
