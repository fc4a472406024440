/*
 * Controls one animal: two Spine skeletons under children z and c, a shadow image, a number image,
 * a drag collider and several movement coroutines. Init builds the images once and picks a random
 * starting animation. If dragging is allowed, Init also adds a BoxCollider on layer 10. The Play
 * methods switch which skeleton is enabled and chain clips through Spine Complete callbacks, most
 * ending in a looping Idle. Go wanders left and right without end. Leave walks off to the left,
 * marks isLeave and calls level two's Check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Spine.Unity.AnimationTools;
using System;

/// <summary>
/// 小动物 只为.
/// </summary>
public class CTSSpine : MonoBehaviour
{
	#region 		===== 变量 =====
	/// <summary> 小动物 如果已经离开就不再加入过滤. </summary>
	[HideInInspector] public bool isLeave;
	/// <summary> 初始位置. </summary>
	[HideInInspector] public Vector3 initPos = Vector3.zero;
	/// <summary> 目标位置. </summary>
	[HideInInspector] public Vector3 targetPos = Vector3.zero;

	/// <summary>
	/// 动物Spine.
	/// </summary>
	/// <value>The skg z.</value>
	[HideInInspector] public SkeletonGraphic skg_z { get; set; }
	/// <summary>
	/// Drag动物Spine.
	/// </summary>
	/// <value>The skg c.</value>
	[HideInInspector] public SkeletonGraphic skg_c { get; set; }
	/// <summary>
	/// The shadow.
	/// </summary>
	/// <value>The shadow.</value>
	Image shadow { get; set; }
	/// <summary>
	/// 标注数字.
	/// </summary>
	/// <value>The number.</value>
	Image num { get; set; }
	/// <summary>
	/// 碰撞盒子.
	/// </summary>
	/// <value>The bc.</value>
	BoxCollider bc { get; set; }
	#endregion
	#region 		===== 控制 =====
	public void
	OnEnable ()
	{
		// Both skeletons are found once; this needs children named c and z, and the c child is
		// enlarged to 1.1 times.
		if (skg_z == null || skg_c == null)
		{
			Transform skeC = transform.Find("c");
			Transform skeZ = transform.Find("z");
			skg_z = skeZ.GetComponentInChildren<SkeletonGraphic>();
			skg_c = skeC.GetComponentInChildren<SkeletonGraphic>();
			skeC.localScale = Vector3.one * 1.1f;
		}
	}

	/// <summary>
	/// 初始化.
	/// </summary>
	public void
	Init(bool candrag = true)
	{
		// Shadow and number images are created only on the first Init; the number's sprite and
		// child name come from this object's name.
		if (shadow == null)
		{
			shadow = UguiMaker.newImage(string.Empty, transform, "catchthesheep_sprite","ball_shadow", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(shadow.gameObject, transform, "shadow", new Vector3(0f, 40f, 0f), new Vector3(4f, 2f, 0f));
			shadow.rectTransform.SetAsFirstSibling();
		}
		if (num == null)
		{
			num = UguiMaker.newImage(string.Empty, transform, "catchthesheep_sprite", name, false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject, transform, name, new Vector3(60f, 250f, 0f), Vector3.one * 2f);
			num.rectTransform.SetAsLastSibling();
		}
		// The shadow stays hidden until Move ends or Leave starts.
		shadow.gameObject.SetActive(false);
		skg_c.gameObject.SetActive(true);
		skg_z.gameObject.SetActive(true);
		// Range(101, 1001) % 10 gives 0–9. Values 0–3 play Click (four in ten), 4–6 play Idle and
		// 7–9 play the Go walk; for example, 357 gives 7, so Play_Goid runs.
		int rdm = UnityEngine.Random.Range(101, 1001) % 10;
		if (rdm <= 3)
		{
			Play_Click();
		}
		else if (rdm > 3 && rdm <= 6)
		{
			Play_Idle();
		}
		else
		{
			Play_Goid();
		}
		// The collider is added once and covers 500 × 300 units centred 250 above the pivot; layer
		// 10 is set on every draggable Init.
		if (candrag)
		{
			if (bc == null)
			{
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0f, 250f, 0f);
				bc.size = new Vector3(500f, 300f, 0f);
			}
			gameObject.layer = 10;
		}
	}

	/// <summary>
	/// 控制移动.
	/// </summary>
	public void
	CtrlMove(bool shadow = true, float _stp = 0.04f)
	{
		StartCoroutine(Move(shadow, _stp));
	}

	/// <summary>
	/// 移动.
	/// </summary>
	IEnumerator
	Move(bool _shadow, float _step = 0.04f)
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		Vector3 _init = initPos;
		Vector3 _tar = targetPos;
		float p = 0f;
		
		// The default step of 0.04 makes about 25 eased steps, and a larger _stp moves faster.
		// After snapping to targetPos and a 0.2 s pause, the shadow is shown or hidden as
		// requested.
		for (float i = 0f; i <= 1f; i += _step)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition =  Vector3.Lerp(_init, _tar, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		yield return new WaitForSeconds(0.2f);
		shadow.gameObject.SetActive(_shadow);
	}

	/// <summary>
	/// 控制.
	/// </summary>
	public void 
	CtrlGo()
	{
		StartCoroutine(Go());
	}

	IEnumerator
	Go()
	{
		// An int % 0.8f lies in [0, 0.8), so the start is delayed 1 to 1.8 s; for example, 537 %
		// 0.8 ≈ 0.2 gives a wait of about 1.2 s.
		yield return new WaitForSeconds(UnityEngine.Random.Range(101, 1001) % 0.8f + 1f);
		Play_Go();
		var wf = new WaitForSeconds(0.01f);
		Vector3 pos = transform.localPosition;
		float xMin = -350f;
		float xMax = 280f;
		float speed = UnityEngine.Random.Range(101, 1001) % 2 + 2;
		// The loop has no exit; it runs until coroutines are stopped or the object is disabled or
		// destroyed.
		while(true)
		{
			pos = transform.localPosition;
			// Within this loop the quaternion's y is positive only after the 180° turn about up,
			// meaning the animal walks right; identity means it walks left.
			if (transform.localRotation.y > 0)
			{
				// Each tick draws a speed of 1.2 to 2.3 units. Reaching xMax turns the animal to
				// identity and sends it left; reaching xMin flips it and sends it right.
				speed = UnityEngine.Random.Range(101, 1001) % 1.1f + 1.2f;
				if (pos.x + speed >= xMax)
				{
					transform.localRotation = Quaternion.identity;
					speed = UnityEngine.Random.Range(101, 1001) % 1.1f + 1.2f;	
					speed = -speed;	
				}
			}
			else
			{
				speed = UnityEngine.Random.Range(101, 1001) % 1.1f + 1.2f;
				speed = -speed;
				if (pos.x + speed <= xMin)
				{
					transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
					speed = UnityEngine.Random.Range(101, 1001) % 1.1f + 1.2f;	
				}
			}
			pos.x += speed;
			transform.localPosition = pos;
			yield return wf;
		}
	}

	public void
	CtrlLeave()
	{
		StartCoroutine(Leave());
	}


	/// <summary>
	/// 向左离开.
	/// </summary>
	/// <returns>The leave.</returns>
	IEnumerator
	Leave()
	{
		Play_Go();
		shadow.gameObject.SetActive(true);
		var wf = new WaitForSeconds(0.01f);
		Vector3 pos = transform.localPosition;
		float xMin = -700f;
		// Speed is redrawn each tick as 6, 7 or 8 units to the left. The position is applied
		// before the check, so the last tick leaves the animal just past −700.
		float speed = UnityEngine.Random.Range(101, 1001) % 3 + 6;
		speed = -speed;
		while(true)
		{
			transform.localPosition = pos;
			if (pos.x < xMin)
			{
				break;
			}
			speed = UnityEngine.Random.Range(101, 1001) % 3 + 6;
			speed = -speed;
			pos.x += speed;
			yield return wf;
		}
		// Needs CatchTheSheepCtrl.gInstanse and its CS2 to exist when the walk ends.
		isLeave = true;
		CatchTheSheepCtrl.gInstanse.CS2.Check();
	}

	#endregion


	#region 控制spine
	/// <summary>
	/// Shows the idle.
	/// </summary>
	public void
	Play_Idle()
	{
		// Shows the number child found by this object's name, which Play_Drag hides.
		transform.Find(name).gameObject.SetActive(true);

		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Idle";
		TrackEntry trackEntry = skg_z.AnimationState.SetAnimation(0, _name,false);
		trackEntry.Complete += Play_Idle;
	}
	/// <summary>
	/// Shows the idle.
	/// </summary>
	public void
	Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Idle";
		// As a Complete handler, this queues Idle again and resubscribes, so Idle repeats until
		// another Play method clears the tracks.
		TrackEntry trackEntry = skg_z.AnimationState.AddAnimation(0, _name,false, 0);
		trackEntry.Complete += Play_Idle;
	}

	public void
	Play_Defeated()
	{
		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Defeated";
		TrackEntry trackEntry = skg_z.AnimationState.SetAnimation(0, _name,false);
		trackEntry.Complete += Play_Idle;
	}


	/// <summary>
	/// Plays the succeed.
	/// </summary>
	public void
	Play_Succeed()
	{
		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Succeed";
		// Succeed runs on track 1 rather than 0 and hands over to the Idle loop when it completes.
		TrackEntry trackEntry = skg_z.AnimationState.SetAnimation(1, _name,false);
		trackEntry.Complete += Play_Idle;
	}


	/// <summary>
	/// Plaies the click.
	/// </summary>
	public void
	Play_Click()
	{
		// Unlike the other Play methods, this clears only skg_z's tracks.
		skg_z.AnimationState.ClearTracks();
		skg_z.enabled = true;
		skg_c.enabled = false;
		TrackEntry trackEntry = null;
		string  _name = "Click";
		trackEntry = skg_z.AnimationState.SetAnimation(0, _name,false);
		trackEntry.Complete += Play_Idle;
	}


	/// <summary>
	/// 随机走动.
	/// </summary>
	public void
	Play_Goid()
	{
		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Go";
		TrackEntry trackEntry = skg_z.AnimationState.SetAnimation(0, _name,false);
		// Go is queued twice and only the second entry leads into Idle, so the animal walks two
		// cycles and then idles.
		trackEntry = skg_z.AnimationState.AddAnimation(0, _name,false, 0);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// Shows the go.
	/// </summary>
	public void
	Play_Go()
	{
		skg_c.AnimationState.ClearTracks();
		skg_z.AnimationState.ClearTracks();
		skg_c.enabled = false;
		skg_z.enabled = true;
		string  _name = "Go";
		TrackEntry trackEntry = skg_z.AnimationState.SetAnimation(0, _name,false);
		trackEntry = skg_z.AnimationState.AddAnimation(0, _name,false, 0);
		// Completion loops back into Go through the overload below instead of falling into Idle.
		trackEntry.Complete += Play_Go;
	}


	/// <summary>
	/// Shows the go.
	/// </summary>
	public void
	Play_Go(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string  _name = "Go";
		TrackEntry trackEntry = skg_z.AnimationState.AddAnimation(0, _name,false, 0);
		trackEntry.Complete += Play_Go;
	}




	/// <summary>
	/// Shows the drag.
	/// </summary>
	public void
	Play_Drag()
	{
		// Hides the number image and swaps to the c skeleton, looping its clip through the
		// overload below.
		transform.Find(name).gameObject.SetActive(false);
		skg_z.AnimationState.ClearTracks();
		skg_z.enabled = false;
		skg_c.enabled = true;
		TrackEntry trackEntry = null;
		string _name = "animation";
		trackEntry = skg_c.AnimationState.SetAnimation(0, _name,false);
		trackEntry.Complete += Play_Drag;
	}
	/// <summary>
	/// Shows the drag.
	/// </summary>
	public void
	Play_Drag(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string _name = "animation";
		TrackEntry trackEntry = skg_c.AnimationState.AddAnimation(0, _name,false, 0);
		trackEntry.Complete += Play_Drag;
	}
	#endregion

}
