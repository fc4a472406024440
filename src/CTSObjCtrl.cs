/*
 * Drives simple timed tweens on a UI object's local position, scale, rotation and Image color,
 * each run as a coroutine started by a public Ctrl method. Callers set the public initial and
 * target fields first. Move, SMove and ChangePos copy the positions only after their first 0.1 s
 * pause. Most tweens ease along a quarter sine curve in steps of about 0.01 s. BackPos returns the
 * object to backpos0 and disables a ball's collider on the way. Only CtrlScale and OnDisable stop
 * running coroutines, so other calls can overlap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 运动.
/// </summary>
public class CTSObjCtrl : MonoBehaviour
{
	#region 		===== 变量 =====
	/// <summary> 过滤. </summary>
	public bool isTake;
	/// <summary> 初始位置. </summary>
	[HideInInspector] public Vector3 initPos = Vector3.zero;
	/// <summary> 目标位置. </summary>
	[HideInInspector] public Vector3 tarPos = Vector3.zero;
	/// <summary> 初始大小. </summary>
	[HideInInspector] public Vector3 initScale = Vector3.zero;
	/// <summary> 目标大小. </summary>
	[HideInInspector] public Vector3 tarScale = Vector3.one;
	/// <summary> 初始颜色. </summary>
	[HideInInspector] public Color32 initColor = new Color32(255, 255, 255, 255);
	/// <summary> 目标颜色. </summary>
	[HideInInspector] public Color32 tarcolor = new Color32(255, 255, 255, 0);

	Vector3 scale = Vector3.one;

	/// <summary> 回归的父体. </summary>
	[HideInInspector] public Transform backPar {get; set;}
	/// <summary> 回归的位置. </summary>
	[HideInInspector] public Vector3 backpos0 = Vector3.zero;

	BoxCollider2D bc2d{get; set;}
	#endregion
	#region 		===== 控制 =====
	/// <summary>
	/// Records the current parent and scale each time the object becomes active.
	/// </summary>
	void OnEnable()
	{
		backPar = transform.parent;
		scale = transform.localScale;
	}


	/// <summary>
	/// 控制移动.
	/// </summary>
	public void
	CtrlMove()
	{
		StartCoroutine(Move());
	}

	/// <summary>
	/// 移动.
	/// </summary>
	IEnumerator
	Move()
	{
		// Positions are read after this pause, so initPos and tarPos set right after CtrlMove
		// still apply.
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0f;
		
		// i runs 0, 0.08, ... 0.96, about 13 steps. sin(π/2·i) starts fast and slows near the end;
		// for example, i = 0.48 already gives p ≈ 0.68.
		for (float i = 0f; i < 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition =  Vector3.Lerp(_init, _tar, p);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
		// The loop stops before p reaches 1, so both values are snapped to their targets here.
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}



	/// <summary>
	/// 控制移动.
	/// </summary>
	public void
	CtrlSMove()
	{
		StartCoroutine(SMove());
	}

	/// <summary>
	/// 移动.
	/// </summary>
	IEnumerator
	SMove()
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float p = 0f;
		
		// This uses half the step of Move, so about 25 steps. Slerp blends the positions as
		// directions from the origin and blends their lengths separately, so the path bends rather
		// than running straight.
		for (float i = 0f; i < 1f; i += 0.04f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition =  Vector3.Slerp(_init, _tar, p);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}



	/// <summary>
	/// 控制缩放.
	/// </summary>
	public void
	CtrlScale()
	{
		// Cancels every running tween on this object, including a move or a return, then scales
		// from the current size.
		StopAllCoroutines();
		initScale = transform.localScale;
		StartCoroutine(Scale());
	}

	/// <summary>
	/// 缩放到目标大小.
	/// </summary>
	IEnumerator
	Scale()
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0f;
		var wf = new WaitForSeconds(0.01f);
		for (float i = 0f; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
	}

	/// <summary>
	/// 控制.
	/// </summary>
	public void
	CtrlBlinkScale()
	{
		initScale = transform.localScale;
		StartCoroutine(BlinkScale());
	}

	IEnumerator
	BlinkScale()
	{
		float p = 0f;
		float k = 0.3f;
		var wf = new WaitForSeconds(0.01f);
		for (float i = 0f; i <= 1f; i += 0.08f)
		{
			// |sin(π·i)| rises from 0 to 1 at i = 0.5 and falls back, so with k = 0.3 the size
			// pulses up to 1.3 × initScale and back toward it.
			p = Mathf.Abs(Mathf.Sin(Mathf.PI * i));
			transform.localScale = initScale * (1f + p * k);
			yield return wf;
		}
	}

	/// <summary>
	/// 渐变换位置.
	/// </summary>
	public void
	CtrlChangePos()
	{
		StartCoroutine(ChangePos());
	}

	IEnumerator
	ChangePos()
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = tarPos;
		float speed = 50f;
		// Moves in fixed 50-unit steps along a straight line. For example, from 120 units away it
		// steps to 70, then to 20, then snaps to the target. If initPos equals tarPos, the
		// distance is 0 and it snaps at once.
		Vector3 dir = Vector3.Normalize(tarPos - initPos);
		while(true)
		{
			if(Vector3.Distance(_init, _tar) < speed)
			{
				transform.localPosition = _tar;
				break;
			}
			_init += dir * speed;
			transform.localPosition = _init;
			yield return wf;
		}
		transform.localPosition = tarPos;
		speed = 10f;
	}


	/// <summary>
	/// 渐变换色.
	/// </summary>
	public void
	CtrlAlpha()
	{
		StartCoroutine(Alpha());
	}

	IEnumerator
	Alpha()
	{
		yield return new WaitForSeconds(0.1f);
		// Each step waits 0.1 s, so the fade takes over a second; with the default colors it goes
		// from opaque white to transparent. Needs an Image on the same object.
		var wf = new WaitForSeconds(0.1f);
		Image img = GetComponent<Image>();
		float p = 0f;
		for (float i = 0f; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			img.color = Color.Lerp(initColor, tarcolor, p);
			yield return wf;
		}
	}




	/// <summary>
	/// 回到目标位置.
	/// </summary>
	public void
	CtrlBack()
	{
		StartCoroutine(BackPos());
	}

	/// <summary>
	/// 回到目标位置.
	/// </summary>
	IEnumerator
	BackPos()
	{
		// isTake and the disabled collider mark the object as busy until it reaches backpos0.
		isTake = true;
		SetBoxNo();
		// Size is reset to 1 before the trip rather than tweened.
		transform.localScale = Vector3.one;
		Vector3 dir = backpos0 - transform.localPosition;
		Vector3 tar = backpos0;
		dir = Vector3.Normalize(dir); 
		var wf = new WaitForSeconds(0.01f);
		Vector3 _init = transform.localPosition;
		float speed = 40f;
		while(true)
		{
			_init += dir * speed;
			// Ends once within one 40-unit step of backpos0 and snaps there; the step direction is
			// fixed at the start.
			if(Vector3.Distance(tar, transform.localPosition) <= speed)
			{
				transform.localPosition = tar;
				break;
			}
			transform.localPosition = _init;
			yield return wf;
		}
		SetBoxYes();
		isTake = false;
		yield break;
	}



	/// <summary>
	/// 控制旋转.
	/// </summary>
	/// <param name="tarQ">Tar q.</param>
	public void
	CtrlRot(Quaternion tarQ)
	{
		StartCoroutine(Rot(tarQ));
	}

	/// <summary>
	/// 旋转到某.
	/// </summary>
	/// <returns>The rot.</returns>
	/// <param name="tarQ">Tar q.</param>
	IEnumerator 
	Rot(Quaternion tarQ)
	{
		// Quaternion.Lerp with the eased p turns from the current local rotation toward tarQ over
		// about 13 steps; the exact end value is then set.
		Quaternion from = transform.localRotation;
		Quaternion to  = tarQ;
		float p = 0f;
		var wf = new WaitForSeconds(0.01f);
		for(float i = 0f; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localRotation = Quaternion.Lerp(from, to, p);
			yield return wf;
		}
		transform.localRotation = to;
		yield break;
	}
	/// <summary>
	/// 控制碰撞区.
	/// </summary>
	public void 
	SetBoxNo()
	{
		// Only an object named ball has its 2D collider toggled; the collider is looked up once
		// and cached in bc2d.
		if (name == "ball")
		{
			if (bc2d == null)
			{
				bc2d = GetComponent<BoxCollider2D>();
			}
			bc2d.enabled = false;
		}
	}

	public void 
	SetBoxYes()
	{
		// Counterpart of SetBoxNo, used by BackPos once the object is home.
		if (name == "ball")
		{
			if (bc2d == null)
			{
				bc2d = GetComponent<BoxCollider2D>();
			}
			bc2d.enabled = true;
		}

	}
	#endregion
	#region 		===== 循环 =====
	/// <summary>
	/// Deactivating the object ends every tween, leaving values wherever the last step put them.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}
	#endregion
}
