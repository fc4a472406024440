/*
 * Drives a UI ship through its scene: it builds the eye and eight windows, rocks the ship without
 * end, sails it in from the right, and later moves it further left in stages. Each public Init or
 * Ctrl method only starts a coroutine. Several coroutines start the next step when they finish:
 * the head counts lead into CtrlShipNext or SCtrlShipNext, and ShipOffAnimalHead leads into
 * ShipOff. The shared isStop flag is set by whichever movement leg reaches its target and cleared
 * when a new leg begins. ShipRoll reads that flag to choose between a strong roll and a gentle
 * one.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class TBoat: MonoBehaviour 
{
	/// <summary>
	/// Set true when a movement leg snaps to its x target. ShipNext, SShipNext and ShipOff clear it
	/// when they start. ShipRoll checks it at the start of each cycle.
	/// </summary>
	[HideInInspector]
	public bool isStop = false;

	private RectTransform rt
	{
		get;
		set;
	}

	/// <summary>
	/// Starts the endless roll here, so the ship rocks from its first frame whichever Init path is
	/// used later.
	/// </summary>
	void Start()
	{
		if (rt == null)
		{
			rt = GetComponent<RectTransform>();
		}

		RollCtrl();
	}

	public void Init()
	{
		StartCoroutine(TInit());
	} 

	/// <summary>
	/// After 0.1 s this attaches the eye prefab with TShipeye and creates a "windows" container. It
	/// then adds eight window images, a top row at y 90 and a bottom row near y -30, and starts the
	/// entrance and the head count.
	/// </summary>
	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		var boat_eye = ResManager.GetPrefab("takeboat_prefab", "ship_eye");
		UguiMaker.InitGameObj(boat_eye, transform, "boat_eye", new Vector3(-362, -164, 0), Vector3.one);
		boat_eye.AddComponent<TShipeye>();

		Transform windowParent = UguiMaker.newGameObject("windows", transform).transform;
		UguiMaker.InitGameObj(windowParent.gameObject, transform, "windows", Vector3.zero, Vector3.one);
		Image shipWindow = null;
		var wfs = new WaitForSeconds(0.1f);
		var posList = new List<Vector3>()
		{
			new Vector3(-143, 90, 0),
			new Vector3(-167, -25, 0),
			new Vector3(-10, 90, 0),
			new Vector3(-13, -30, 0),
			new Vector3(125, 90, 0),
			new Vector3(140, -30, 0),
			new Vector3(260, 90, 0),
			new Vector3(293, -30, 0)
		};
		for (int i = 0; i < 8; i++)
		{
			shipWindow = UguiMaker.newImage("window" + i, windowParent, "takeboat_sprite", "window_purple", false, LoadResourcesEnum.Ab);
			shipWindow.SetNativeSize();
			var win = UguiMaker.InitGameObj(
				shipWindow.gameObject,
				windowParent,
				"window" + i,
				posList[i],
				Vector3.one
			);
		}


		ShipEnterCtrl();
		CtrlAnimalHead();
	}

	public void SInit()
	{
		StartCoroutine(STInit());
	} 

	/// <summary>
	/// Half-scale variant of TInit. It has no initial delay, places the eye and the window
	/// container at 0.5 scale, shifts the window offsets slightly, and gives every window a
	/// collider.
	/// </summary>
	IEnumerator STInit()
	{
		var boat_eye = ResManager.GetPrefab("takeboat_prefab", "ship_eye");
		UguiMaker.InitGameObj(boat_eye, transform, "boat_eye", new Vector3(-195, -84, 0), Vector3.one * 0.5f);
		boat_eye.AddComponent<TShipeye>();

		Transform windowParent = UguiMaker.newGameObject("windows", transform).transform;
		UguiMaker.InitGameObj(windowParent.gameObject, transform, "windows", Vector3.zero, Vector3.one * 0.5f);
		Image shipWindow = null;
		var wfs = new WaitForSeconds(0.1f);
		var posList = new List<Vector3>()
		{
			new Vector3(-143, 100, 0),
			new Vector3(-167, -25, 0),
			new Vector3(0, 97, 0),
			new Vector3(-13, -30, 0),
			new Vector3(140, 97, 0),
			new Vector3(140, -30, 0),
			new Vector3(274, 97, 0),
			new Vector3(293, -30, 0)
		};
		for (int i = 0; i < 8; i++)
		{
			shipWindow = UguiMaker.newImage("window" + i, windowParent, "takeboat_sprite", "window_purple", false, LoadResourcesEnum.Ab);
			shipWindow.SetNativeSize();
			var win = UguiMaker.InitGameObj(
				shipWindow.gameObject,
				windowParent,
				"window" + i,
				posList[i],
				Vector3.one
			);

			// Each window gets a 120×120 BoxCollider on layer 10, which lets physics raycasts hit
			// it; TInit's windows get neither.
			var collider = win.AddComponent<BoxCollider>();
			collider.center = Vector3.zero;
			collider.size = new Vector3(120, 120, 0);
			win.gameObject.layer = 10;
		}


		ShipEnterCtrl();
		CtrlAnimalHead();
		yield break;
	}

	public void CtrlAnimalHead()
	{
		StartCoroutine(AnimalHeadScale());
	}

	/// <summary>
	/// After 5 s this finds the TAnimalHead children that exist at that moment. Each visible head
	/// plays the next numbered tip while its parent pulses. A head whose SkeletonGraphic alpha is
	/// exactly 0 is skipped and uses no number, so for hidden A, then B, then C, B gets tip 1 and C
	/// gets tip 2.
	/// </summary>
	IEnumerator AnimalHeadScale()
	{
		yield return new WaitForSeconds(5f);
		TAnimalHead[] tah = this.GetComponentsInChildren<TAnimalHead>();
		float p = 0.0f;
		Vector3 scale = Vector3.one;

		var number = new List<int>();

		for (int i = 1; i <= 8; i++)
		{
			number.Add(i);
		}

		int index = 0;
		for (int i = 0; i < tah.Length; i++)
		{
			var skg = tah[i].GetComponent<SkeletonGraphic>();
			if (skg.color.a == 0)
			{
				continue;
			}

			TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb(number[index++] + ApkInfo.GetTipsLastName());

			scale = tah[i].transform.parent.localScale;
			// t runs 0, 0.04, … for about 25 frames, and the factor 1 + 0.5·sin(πt) peaks at 1.5
			// when t = 0.5; for example, t = 0.2 gives about 1.29. The stored scale is then
			// written back exactly.
			for (float t = 0; t <= 1.0f; t += 0.04f)
			{
				p = Mathf.Sin(Mathf.PI * t);
				tah[i].transform.parent.localScale = scale * (1.0f + p * 0.5f);
				yield return 1;
			}

			tah[i].transform.parent.localScale = scale;
			yield return 1;
		}
	}

	public void SCtrlAnimalHead()
	{
		StartCoroutine(SAnimalHeadScale());
	}

	/// <summary>
	/// After 1 s this pulses every head found with tip i + 1, with no visibility check. It then
	/// starts SCtrlShipNext.
	/// </summary>
	IEnumerator SAnimalHeadScale()
	{
		yield return new WaitForSeconds(1f);
		TAnimalHead[] tah = this.GetComponentsInChildren<TAnimalHead>();
		float p = 0.0f;
		Vector3 scale = Vector3.one;
		for (int i = 0; i < tah.Length; i++)
		{
			TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb((i + 1) + ApkInfo.GetTipsLastName(), 1f, true);
			scale = tah[i].transform.parent.localScale;
			for (float t = 0; t <= 1.0f; t += 0.04f)
			{
				p = Mathf.Sin(Mathf.PI * t);
				tah[i].transform.parent.localScale = scale * (1.0f + p * 0.5f);
				yield return 1;
			}
			tah[i].transform.parent.localScale = scale;
			yield return 1;

		}


		SCtrlShipNext();
	}

	public void CtrlShipAnimalHead()
	{
		StartCoroutine(ShipAnimalHead());
	}

	/// <summary>
	/// Works like AnimalHeadScale but after 1 s, and it skips heads whose GameObject is not active
	/// itself. It ends with a closing tip and CtrlShipNext.
	/// </summary>
	IEnumerator ShipAnimalHead()
	{
		yield return new WaitForSeconds(1f);
		TAnimalHead[] tah = this.GetComponentsInChildren<TAnimalHead>();
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		float p = 0.0f;
		Vector3 scale = Vector3.one;

		int index = 0;

		var number = new List<int>();
		for (int i = 1; i <= 8; i++)
		{
			number.Add(i);
		}

		for (int i = 0; i < tah.Length; i++)
		{
			if (!tah[i].gameObject.activeSelf)
			{
				continue;
			}

			TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb(number[index++] + ApkInfo.GetTipsLastName());

			scale = tah[i].transform.parent.localScale;
			for (float t = 0; t <= 1.0f; t += 0.04f)
			{
				p = Mathf.Sin(Mathf.PI * t);
				tah[i].transform.parent.localScale = scale * (1.0f + p * 0.5f);
				yield return 1;
			}
			tah[i].transform.parent.localScale = scale;
			yield return 1;
		}

		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-5-2" + ApkInfo.GetTipsLastName());

		CtrlShipNext();
	}

	public void RollCtrl()
	{
		StartCoroutine(ShipRoll());
	}

	/// <summary>
	/// Each cycle of about 100 frames swings the local z rotation from 0 up to k degrees and back
	/// along sin(πt), so the ship tilts to one side only.
	/// </summary>
	IEnumerator ShipRoll()
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0.0f;
		float A = 5.0f;//振幅
		float k = 5.0f;
		Vector3 temp = Vector3.zero;
		while (true)
		{
			// Random.Range(101, 1001) gives an int from 101 to 1000, so % 4 + 1 gives 1 to 4; for
			// example, 538 gives k = 3.
			k = UnityEngine.Random.Range(101, 1001) % 4 + 1;
			if (isStop)
			{
				// While stopped, the float remainder modulo 0.7 plus 0.5 gives values from 0.5 up
				// to just under 1.2; for example, 102 % 0.7 = 0.5, so k = 1.0.
				k = UnityEngine.Random.Range(101, 1001) % 0.7f + 0.5f;
			}
			for (float t = 0; t <= 1.0f; t += 0.01f)
			{
				p = k * Mathf.Sin(Mathf.PI * t);
				A = p;

				temp.z = A;

				transform.localEulerAngles = temp;

				yield return 1;
			}
			yield return 1;
		}
	}

	public void ShipEnterCtrl()
	{
		StartCoroutine(ShipEnter());
	}

	/// <summary>
	/// Slides the ship left 7 units per frame and bobs its y by 5·sin(2πt) around the starting y.
	/// Once the gap is at most one step, it snaps to x = 1578.5 minus half of Common.gWidth and
	/// sets isStop. The break only leaves the for loop, so the isStop check below is what ends the
	/// while loop.
	/// </summary>
	IEnumerator ShipEnter()
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0.0f;
		Vector3 targetPos = new Vector3(1578.5f - Common.gWidth * 0.5f, transform.localPosition.y, 0);
		RectTransform rt = GetComponent<RectTransform>();
		Vector3 temp = rt.anchoredPosition3D;
		float speed = 7.0f;
		float m = 5.0f;
		Vector3 updown = rt.anchoredPosition3D;
		float A = 5.0f;//振幅
		while (true)
		{
			for (float t = 0; t <= 1.0f; t += 0.01f)
			{
				if (System.Math.Abs(temp.x - targetPos.x) <= speed)
				{
					rt.anchoredPosition3D = targetPos;
					isStop = true;
					break;
				}

				temp.x -= speed;
				p = m * Mathf.Sin(2.0f * Mathf.PI * t);
				A = updown.y + p;
				temp.y = A;

				rt.anchoredPosition3D = temp;
				yield return 1;
			}
			if (isStop)
			{
				break;
			}
		}
	}

	/// <summary>
	/// The ship's parent must carry a TBg, whose background movement starts alongside the ship's
	/// next leg.
	/// </summary>
	public void CtrlShipNext()
	{
		TBg tbg = transform.parent.GetComponent<TBg>();
		tbg.BgMoveCtrl();
		StartCoroutine(ShipNext());
	}

	/// <summary>
	/// Moves the ship the same way at 5.5 units per frame to x = -581. On arrival it calls UpCtrl
	/// on the first TIndicator named "sign_happy" under the parent, and UpCtrl waits another 2 s
	/// itself.
	/// </summary>
	IEnumerator ShipNext()
	{
		yield return new WaitForSeconds(0.1f);
		isStop = false;
		float p = 0.0f;
		Vector3 targetPos = new Vector3(-581f, transform.localPosition.y, 0);
		RectTransform rt = GetComponent<RectTransform>();
		Vector3 temp = rt.anchoredPosition3D;
		float speed = 5.5f;
		float m = 5.0f;
		Vector3 updown = rt.anchoredPosition3D;
		float A = 5.0f;//振幅
		while (true)
		{
			for (float t = 0; t <= 1.0f; t += 0.01f)
			{
				if (System.Math.Abs(temp.x - targetPos.x) <= speed)
				{
					rt.anchoredPosition3D = targetPos;
					isStop = true;
					break;
				}

				temp.x -= speed;
				p = m * Mathf.Sin(2.0f * Mathf.PI * t);
				A = updown.y + p;
				temp.y = A;

				rt.anchoredPosition3D = temp;
				yield return 1;
			}
			if (isStop)
			{
				break;
			}
		}

		TIndicator[] ti = transform.parent.GetComponentsInChildren<TIndicator>();
		for (int i = 0; i < ti.Length; i++)
		{
			if (ti[i].name == "sign_happy")
			{
				ti[i].UpCtrl();
				break;
			}
		}

		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-5-3" + ApkInfo.GetTipsLastName(), 1f, true);
	}

	public void SCtrlShipNext()
	{
		TBg tbg = transform.parent.GetComponent<TBg>();
		StartCoroutine(SShipNext());
	}

	/// <summary>
	/// Sends every TAnimal under the first found TAnimal's parent walking off. It then slides the
	/// ship to x = -586 and calls TBS.ShipLeaveFinish.
	/// </summary>
	IEnumerator SShipNext()
	{
		yield return new WaitForSeconds(0.1f);
		TAnimal ta = transform.parent.GetComponentInChildren<TAnimal>();
		TAnimal[] tab = ta.transform.parent.GetComponentsInChildren<TAnimal>();
		for (int i = 0; i < tab.Length; i++)
		{
			tab[i].SWalkLeave();
		}

		isStop = false;
		float p = 0.0f;
		Vector3 targetPos = new Vector3(-586f, transform.localPosition.y, 0);
		RectTransform rt = GetComponent<RectTransform>();
		Vector3 temp = rt.anchoredPosition3D;
		float speed = 7.0f;
		float m = 5.0f;
		Vector3 updown = rt.anchoredPosition3D;
		float A = 5.0f;//振幅
		while (true)
		{
			for (float t = 0; t <= 1.0f; t += 0.01f)
			{
				if (System.Math.Abs(temp.x - targetPos.x) <= speed)
				{
					rt.anchoredPosition3D = targetPos;
					isStop = true;
					break;
				}

				temp.x -= speed;
				p = m * Mathf.Sin(2.0f * Mathf.PI * t);
				A = updown.y + p;
				temp.y = A;

				rt.anchoredPosition3D = temp;
				yield return 1;
			}
			if (isStop)
			{
				break;
			}
		}

		TakeBoatCtrl.gInstanse.TBS.ShipLeaveFinish();
	}

	/// <summary>
	/// Counts the heads like AnimalHeadScale but after 1 s, then plays a closing tip and passes tab
	/// on to ShipOff.
	/// </summary>
	IEnumerator ShipOffAnimalHead(TAnimalBody tab = null)
	{
		yield return new WaitForSeconds(1f);
		TAnimalHead[] tah = this.GetComponentsInChildren<TAnimalHead>();
		float p = 0.0f;
		Vector3 scale = Vector3.one;

		var number = new List<int>();

		for (int i = 1; i <= 8; i++)
		{
			number.Add(i);
		}

		int index = 0;
		for (int i = 0; i < tah.Length; i++)
		{
			var skg = tah[i].GetComponent<SkeletonGraphic>();
			if (skg.color.a == 0)
			{
				continue;
			}

			TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb(number[index++] + ApkInfo.GetTipsLastName());

			scale = tah[i].transform.parent.localScale;
			for (float t = 0; t <= 1.0f; t += 0.04f)
			{
				p = Mathf.Sin(Mathf.PI * t);
				tah[i].transform.parent.localScale = scale * (1.0f + p * 0.5f);
				yield return 1;
			}

			tah[i].transform.parent.localScale = scale;
			yield return 1;
		}

		TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-5-6" + ApkInfo.GetTipsLastName());

		StartCoroutine(ShipOff(tab));
	}

	public void ShipOffCtrl(TAnimalBody tab = null)
	{
		StartCoroutine(ShipOffAnimalHead(tab));
	}

	/// <summary>
	/// After 2 s this calls tab.WalkoffCtrl, so tab must be non-null here, and then slides the ship
	/// to x = -1906.
	/// </summary>
	IEnumerator ShipOff(TAnimalBody tab = null)
	{
		yield return new WaitForSeconds(2f);
		isStop = false;
		float p = 0.0f;
		Vector3 targetPos = new Vector3(-1906f, transform.localPosition.y, 0);
		RectTransform rt = GetComponent<RectTransform>();
		Vector3 temp = rt.anchoredPosition3D;
		float speed = 7.0f;
		float m = 5.0f;
		Vector3 updown = rt.anchoredPosition3D;
		float A = 5.0f;//振幅
		tab.WalkoffCtrl();
		while (true)
		{
			for (float t = 0; t <= 1.0f; t += 0.01f)
			{
				if (System.Math.Abs(temp.x - targetPos.x) <= speed)
				{
					rt.anchoredPosition3D = targetPos;
					isStop = true;
					break;
				}

				temp.x -= speed;
				p = m * Mathf.Sin(2.0f * Mathf.PI * t);
				A = updown.y + p;
				temp.y = A;

				rt.anchoredPosition3D = temp;
				yield return 1;
			}
			if (isStop)
			{
				break;
			}
		}
	}

}
