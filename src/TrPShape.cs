/*
 * Builds and animates one puzzle shape. Init waits 0.1 s, then InitShape reads the GameObject's
 * own name ("1" to "10") to spawn child pieces and a hidden knife, and the shape then glides from
 * initPos to tarPos. Each spawned piece is itself a TrPShape given only a tarPos, so the same
 * move, scale and shake coroutines can drive both the whole shape and its pieces. The coroutines
 * read the position and scale fields when they run, after their own 0.1 s wait, so those fields
 * must be set by then. Shake plays a sound through TrianglesPuzzleCtrl.gInstanse, so that
 * controller and its mSound must already exist.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 图形类 </summary>
public class TrPShape : MonoBehaviour
{   //这个对象
	[HideInInspector]
	public RectTransform knife {  get; set; }
	//图形开始位置
	[HideInInspector]
	public Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public Vector3 tarPos = Vector3.zero;
	[HideInInspector]
	public Vector3 initScale = Vector3.zero;
	[HideInInspector]
	public Vector3 tarScale = Vector3.zero;
	/// <summary> 方向 </summary>
	[HideInInspector]
	public Vector3 dir = Vector3.forward;
	[HideInInspector]
	public Vector3 dir1 = Vector3.forward;
	/// <summary> 手移动 </summary>
	[HideInInspector]
	public Vector3 handPos = Vector3.zero;

	/// <summary>
	/// Guards CtrlShake so a new shake cannot start while one is already rotating the shape.
	/// </summary>
	private bool isShake = false;

    public void Init()
    {
        // Runs as a coroutine so the 0.1 s delay in TInit passes before any pieces are built.
        StartCoroutine(TInit());
    }

    void InitShape()
    {
		int npnt1 = 0;    //点数个数
		Image img1 = null;
		Vector3[] vec1 = null;
		BoxCollider bc1;
		TrPShape t1 = null;
		Vector3[] tarpos1 = null;
		Vector3 kpos1 = Vector3.zero;
		// Keyed on the GameObject's name. Each case lists its pieces' local positions (vec1) and
		// their destinations (tarpos1) by matching index. Any other name creates no pieces and
		// leaves the knife at the origin.
		switch (this.name)
		{
			case "1":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(30f, -60, 0), new Vector3(0f,60f,0), 
				};
				tarpos1 = new Vector3[]
				{
					new Vector3(30, -160, 0), new Vector3(0f, 160, 0)
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					// Piece k of shape N uses the name "N_k" in both calls; for example, "3_2" is
					// the second piece of shape "3".
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "1_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "1_" + (i + 1).ToString(), vec1[i], Vector3.one);
					// Each piece gets its own TrPShape that carries only its destination, so it
					// can later be moved with CtrlMove like its parent.
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = Vector3.right;
				handPos = new Vector3(0, 0, 0);
				#endregion
				break;
			case "2":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(0f, 61, 0), new Vector3(40f, 50.2f, 0)
				};
				tarpos1 = new Vector3[]
				{
					new Vector3(-120, 61, 0), new Vector3(120, 60, 0)
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "2_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "2_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = (new Vector3(98, 143f, 0)).normalized;
				kpos1 = new Vector3(9, 72, 0);
				#endregion
				break;
			case "3":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(45.4f, 12.3f, 0), new Vector3(-55.1f, -13.7f, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(150, 21, 0),new Vector3(-150, -13.7f, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "3_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "3_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = (new Vector3(-46, 75, 0)).normalized;
				#endregion
				break;
			case "4":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(-130.8f, 60f, 0), new Vector3(0f, 20f, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-150, 60, 0),new Vector3(150, 20, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "4_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "4_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = Vector2.up;
				kpos1 = new Vector3(-44, 0, 0);

				#endregion
				break;
			case "5":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(-119.4f, 19.5f, 0), new Vector3(0f, 11f, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-150, 19.5f, 0),new Vector3(150, 0, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "5_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "5_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = Vector2.up;
				kpos1 = new Vector3(-50, 0, 0);
				#endregion
				break;
			case "6":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(-3, -0.8f, 0), new Vector3(84, -78f, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-100, 0, 0),new Vector3(100, -90, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "6_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "6_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = (new Vector3(139.3f, 51.1f, 0)).normalized;
				kpos1 = new Vector3(0, -76, 0);
				handPos = new Vector3(0, -73, 0);
				#endregion
				break;
			case "7":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(-23, -35, 0), new Vector3(64, 39, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-30, -40, 0),new Vector3(84, 54, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
						img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "7_"+(i+1).ToString(), false);
						UguiMaker.InitGameObj(img1.gameObject, this.transform, "7_" + (i + 1).ToString(), vec1[i], Vector3.one);
						t1 = img1.gameObject.AddComponent<TrPShape>();
						t1.tarPos = tarpos1[i];
				}
				dir = (new Vector3(135, -41.2f, 0)).normalized;
				kpos1 = new Vector3(12f, -13, 0);
				handPos = new Vector3(0, -73, 0);
				#endregion
				break;
			case "8":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
						new Vector3(0, 0, 0), new Vector3(82f, -49, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-150, 0, 0),new Vector3(150, -49, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
						img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "8_"+ (i + 1).ToString(), false);
						UguiMaker.InitGameObj(img1.gameObject, this.transform, "8_" + (i + 1).ToString(), vec1[i], Vector3.one);
						t1 = img1.gameObject.AddComponent<TrPShape>();
						t1.tarPos = tarpos1[i];
				}
				kpos1 = new Vector3(77, -35, 0);
				dir = (new Vector3(96, 87, 0)).normalized;
				handPos = new Vector3(60, -55, 0);
				#endregion
				break;
			case "9":
				#region
				npnt1 = 2;
				vec1 = new Vector3[]
				{
					new Vector3(0, 0, 0), new Vector3(96, -40, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-150, 0, 0),new Vector3(150, 0, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "9_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "9_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = Vector2.up;
				kpos1 = new Vector3(49f, 0, 0);
				handPos = new Vector3(50, 0, 0);  
				#endregion
				break;
			case "10":
				#region
				// Shape "10" is the only one split into four pieces, and the only one that also
				// sets dir1.
				npnt1 = 4;
				vec1 = new Vector3[]
				{
						new Vector3(0, 00, 0), new Vector3(50, 0, 0),
						new Vector3(-3, 9, 0), new Vector3(0, -5, 0)
				};
				tarpos1 = new Vector3[]
				{
						new Vector3(-100, 0, 0),new Vector3(100, 0, 0),
						new Vector3(-100, 9, 0),new Vector3(100, -5, 0),
				};
				for (int i = 0; i < vec1.Length; i++)
				{
					img1 = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "10_" + (i + 1).ToString(), false);
					UguiMaker.InitGameObj(img1.gameObject, this.transform, "10_" + (i + 1).ToString(), vec1[i], Vector3.one);
					t1 = img1.gameObject.AddComponent<TrPShape>();
					t1.tarPos = tarpos1[i];
				}
				dir = (new Vector3(-130, 200, 0)).normalized;
				kpos1 = new Vector3(56.3f, -5f, 0);
				dir1 = (new Vector3(223.4f, 167.4f)).normalized;
				#endregion
				break;
			default:
				break;
		}
		// The knife is built after the switch so that the chosen case's kpos1 places it. Cases
		// that leave kpos1 unset, such as "1" and "3", put it at zero.
		knife = UguiMaker.newImage(string.Empty, this.transform, "trianglespuzzle_sprite", "knife", false).GetComponent<RectTransform>();
		UguiMaker.InitGameObj(knife.gameObject, this.transform, "knife", kpos1, Vector3.one);
		TrPKnife tp = knife.gameObject.AddComponent<TrPKnife>();
		tp.Init();
		// TrPKnife.Init runs while the knife is still active; only afterwards is the knife hidden.
		knife.gameObject.SetActive(false);
    }
    IEnumerator TInit()
    {
		yield return new WaitForSeconds(0.1f);
		// Pieces are spawned before the move starts, so they travel with the parent as its
		// children.
		InitShape();
        CtrlMove(0.08f);
    }

	/// <summary> 移动 </summary>
	public void CtrlMove(float _step = 0.08f)
	{
		StartCoroutine(Move());
	}
	/// <summary>
	/// Copies initPos and tarPos only after the 0.1 s wait, so changes made during the wait still
	/// apply. With step 0.08 the loop runs for i = 0, 0.08, …, 0.96, which is 13 frames of at least
	/// 0.01 s each.
	/// </summary>
	IEnumerator Move(float _step = 0.08f)
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		var step = _step;
		var _init = initPos;
		var _tar = tarPos;
		float p = 0;

		for (float i = 0; i < 1; i += step)
		{
			// Sine ease-out: p rises fast and then slows. For example, i = 0.5 gives sin(π/4) ≈
			// 0.707, so the shape is already 71% of the way there at the halfway step.
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition = Vector3.Lerp(_init, _tar, p);
			yield return wf;
		}
		// The loop ends before p reaches 1 (the last i of 0.96 gives about 0.995), so the position
		// is snapped onto the target.
		transform.localPosition = _tar;
	}

	/// <summary> 移动和放大 </summary>
	public void CtrlScaMove(float _step = 0.08f)
	{
		StartCoroutine(ScaMove());
	}
	/// <summary>
	/// Uses the same ease as Move, but also lerps localScale from initScale to tarScale, and snaps
	/// both position and scale at the end.
	/// </summary>
	IEnumerator ScaMove(float _step = 0.08f)
	{
		yield return new WaitForSeconds(0.1f);
		var wf = new WaitForSeconds(0.01f);
		var step = _step;
		var _init = initPos;
		var _tar = tarPos;

		float p = 0;
		for (float i = 0; i < 1; i += step)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localPosition = Vector3.Lerp(_init, _tar, p);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
		transform.localPosition = _tar;
		transform.localScale = tarScale;
	}

	/// <summary>  形状抖动 </summary>
	public void CtrlShake()
	{
		// A second call during a shake does nothing, not even the sound.
		if (!isShake)
		{
			TrianglesPuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
			StartCoroutine(Shake());
		}
	}

	/// <summary>抖动，并返回</summary>
	IEnumerator Shake()
	{
		isShake = true;
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		var wf = new WaitForSeconds(0.01f);
		// Copies the current angles so x and y stay as they were and only z swings.
		Vector3 initEular = transform.localEulerAngles;
		float A = 10;
		for (float i = 0; i <= 1; i += 0.08f)
		{
			// sin(4πi) makes two full swings as i goes from 0 to 1, so with A = 10 the z angle
			// sways between +10 and −10 degrees twice over 13 frames.
			p = Mathf.Sin(Mathf.PI * 4.0f * i);
			initEular.z = A * p;
			transform.localEulerAngles = initEular;
			yield return wf;
		}
		// Sets the world rotation to identity, so the shape ends unrotated whatever its angle was
		// before the shake.
		transform.rotation = Quaternion.identity;
		isShake = false;
	}

	/// <summary> 形状放大 </summary>
	public void CtrlScale()
	{
		// Stops every coroutine on this shape, including a running Move or Shake, so isShake is
		// cleared.
		StopAllCoroutines();
		isShake = false;
		// The scale starts from whatever the shape has now, so a scale that was interrupted midway
		// continues from there.
		initScale = transform.localScale;
		StartCoroutine(Scale());
	}

	IEnumerator Scale()
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		var wf = new WaitForSeconds(0.01f);
		for (float i = 0; i <= 1; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			transform.localScale = Vector3.Lerp(initScale, tarScale, p);
			yield return wf;
		}
	}

	/// <summary>
	/// Clears isShake along with the coroutines, so a shake cut off by disabling does not block
	/// later shakes.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();    //关掉所有协同
		isShake = false;
	}
}
