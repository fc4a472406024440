/*
 * Builds and runs one pair of LearnFLSpine characters for a first/last exercise, laid out by a
 * group type ("ball", "ti", "fengz" or "muc"). setData loads both character prefabs and positions
 * them; the ball layout also adds a ball image and the waypoints it travels along. shootGo and
 * shootBack start each other's coroutines, so once started the ball shuttles between the
 * characters without end. setResult moves one shared marker over a chosen character and records
 * whether that choice is the second character. playSuc and playErr forward feedback animations to
 * both.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class LearnFLGroup : MonoBehaviour
{
	private static Dictionary<string, int> dps;

	private LearnFLSpine spine1 { get; set; }

	private LearnFLSpine spine2 { get; set; }

	private Image ball { get; set; }

	/// <summary>
	/// True when the last setResult call picked spine2's prefab.
	/// </summary>
	public bool mResult { get; set; }

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Ball waypoints from the first character toward the second; filled only when prefab1 is
	/// "pigeon" or "pig".
	/// </summary>
	private List<Vector3> roadPoss { get; set; }

	private string mGroupType { get; set; }

	/// <summary>
	/// Every branch tags spine1 as id 0 "last" and spine2 as id 1 "first". An unknown group type
	/// creates nothing and leaves both null.
	/// </summary>
	public void setData(string prefab1, string prefab2, string _groupType)
	{
		mGroupType = _groupType;
		if (_groupType == "ball")
		{
			spine1 = ResManager.GetPrefab("learnfirstlast_prefab", prefab1).AddComponent<LearnFLSpine>();
			spine2 = ResManager.GetPrefab("learnfirstlast_prefab", prefab2).AddComponent<LearnFLSpine>();
			// Default character positions; the pigeon and pig cases replace them together with the
			// waypoints and marker position.
			Vector3 vector = new Vector3(0f, -27f, 0f);
			Vector3 vector2 = new Vector3(0f, -310f, 0f);
			string imageName = "ball";
			if (prefab1 == "pigeon")
			{
				List<Vector3> list = new List<Vector3>();
				list.Add(new Vector3(-106f, 8f, 0f));
				list.Add(new Vector3(-51f, 27f, 0f));
				list.Add(new Vector3(12f, 16f, 0f));
				list.Add(new Vector3(55f, -20f, 0f));
				list.Add(new Vector3(94f, -55f, 0f));
				roadPoss = list;
				imageName = "football";
				vector = new Vector3(-137f, -28f, 0f);
				vector2 = new Vector3(117f, -71f, 0f);
				resPos = new Vector3(129f, 121f, 0f);
			}
			else if (prefab1 == "pig")
			{
				List<Vector3> list2 = new List<Vector3>();
				list2.Add(new Vector3(-51f, 149f, 0f));
				list2.Add(new Vector3(-23f, 109f, 0f));
				list2.Add(new Vector3(-8f, 71f, 0f));
				list2.Add(new Vector3(4f, 19f, 0f));
				list2.Add(new Vector3(8f, -31f, 0f));
				roadPoss = list2;
				vector = new Vector3(-117f, 82f, 0f);
				vector2 = new Vector3(90f, -158f, 0f);
				resPos = new Vector3(91f, 68f, 0f);
			}
			UguiMaker.InitGameObj(spine1.gameObject, base.transform, prefab1, vector, Vector3.one);
			spine1.setData(prefab1, 0, "last");
			spine1.SetSpineName();
			spine1.PlayIdle();
			// A 180 degree turn about Y mirrors spine1 so it faces the other character.
			spine1.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			UguiMaker.InitGameObj(spine2.gameObject, base.transform, prefab2, vector2, Vector3.one);
			spine2.setData(prefab2, 1, "first");
			spine2.SetSpineName();
			spine2.PlayIdle();
			ball = UguiMaker.newImage("ball", base.transform, "learnfirstlast_sprite", imageName, true, LoadResourcesEnum.Ab);
			// The ball starts at the first waypoint and stays hidden until shootGo.
			ball.transform.localScale = Vector3.one * 0.8f;
			ball.transform.localPosition = roadPoss[0];
			ball.enabled = false;
		}
		else if (_groupType == "ti")
		{
			// In this layout, spine1 and spine2 also call showce after setData and before
			// PlayIdle.
			RawImage rtop = UguiMaker.newRawImage("titop", base.transform, "learnfirstlast_texture", "titop", true);
			rtop.transform.localPosition = new Vector3(127f, 7f, 0f);
			Vector3 vector3 = new Vector3(54f, -59f, 0f);
			Vector3 vector4 = new Vector3(223f, -103f, 0f);
			resPos = new Vector3(219f, 119f, 0f);
			spine1 = ResManager.GetPrefab("learnfirstlast_prefab", prefab1).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine1.gameObject, base.transform, prefab1, vector3, Vector3.one);
			spine1.setData(prefab1, 0, "last");
			spine1.SetSpineName();
			spine1.showce();
			spine1.PlayIdle();
			spine2 = ResManager.GetPrefab("learnfirstlast_prefab", prefab2).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine2.gameObject, base.transform, prefab2, vector4, Vector3.one);
			spine2.setData(prefab2, 1, "first");
			spine2.SetSpineName();
			spine2.showce();
			spine2.PlayIdle();
			RawImage rbg = UguiMaker.newRawImage("bg", base.transform, "learnfirstlast_texture", "tibg", true);
		}
		else if (_groupType == "fengz")
		{
			Vector3 vector5 = new Vector3(97f, -87f, 0f);
			Vector3 vector6 = new Vector3(-3f, -148f, 0f);
			resPos = new Vector3(-4f, 67f, 0f);
			spine1 = ResManager.GetPrefab("learnfirstlast_prefab", prefab1).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine1.gameObject, base.transform, prefab1, vector5, Vector3.one);
			spine1.setData(prefab1, 0, "last");
			spine1.SetSpineName();
			spine1.PlayIdle();
			spine2 = ResManager.GetPrefab("learnfirstlast_prefab", prefab2).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine2.gameObject, base.transform, prefab2, vector6, Vector3.one);
			spine2.setData(prefab2, 1, "first");
			spine2.SetSpineName();
			spine2.PlayIdle();
		}
		else if (_groupType == "muc")
		{
			Vector3 vector7 = new Vector3(160f, -83f, 0f);
			Vector3 vector8 = new Vector3(-3f, -148f, 0f);
			resPos = new Vector3(4f, 43f, 0f);
			spine1 = ResManager.GetPrefab("learnfirstlast_prefab", prefab1).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine1.gameObject, base.transform, prefab1, vector7, Vector3.one);
			spine1.setData(prefab1, 0, "last");
			spine1.SetSpineName();
			spine1.PlayIdle();
			spine2 = ResManager.GetPrefab("learnfirstlast_prefab", prefab2).AddComponent<LearnFLSpine>();
			UguiMaker.InitGameObj(spine2.gameObject, base.transform, prefab2, vector8, Vector3.one);
			spine2.setData(prefab2, 1, "first");
			spine2.SetSpineName();
			spine2.PlayIdle();
		}
	}

	private Image result { get; set; }

	private Vector3 resPos { get; set; }

	public bool isShowRes { get; set; }

	/// <summary>
	/// The marker image is created on the first call, which also sets isShowRes; later calls only
	/// move it. Its position is the character position plus a per-prefab offset, e.g. spinePos (10,
	/// -20) for "cat" gives (15, 190).
	/// </summary>
	public void setResult(string prefab, Vector3 spinePos)
	{
		if (null == result)
		{
			isShowRes = true;
			result = UguiMaker.newImage("result", base.transform, "learnfirstlast_sprite", "result", true, LoadResourcesEnum.Ab);
			result.transform.localScale = Vector3.one * 0.8f;
		}
		result.rectTransform.localPosition = spinePos + getOffset(prefab);
		// The match is by prefab name against spine2, so it is also true if both characters share
		// that prefab.
		if (prefab == spine2.prefab)
		{
			mResult = true;
		}
		else
		{
			mResult = false;
		}
	}

	/// <summary>
	/// The offset lifts the marker above the character's head; unlisted prefabs and "bruin" get
	/// zero. "dog" depends on the layout: (0, 230) in "ti", (-17, 200) elsewhere.
	/// </summary>
	private Vector3 getOffset(string _prefab)
	{
		Vector3 result = Vector3.zero;
		switch (_prefab)
		{
		case "bruin":
			result = new Vector3(0f, 0f, 0f);
			break;
		case "duck":
			result = new Vector3(0f, 210f, 0f);
			break;
		case "goose":
			result = new Vector3(0f, 220f, 0f);
			break;
		case "horse":
			result = new Vector3(0f, 250f, 0f);
			break;
		case "pigeon":
			result = new Vector3(0f, 190f, 0f);
			break;
		case "rabbit":
			result = new Vector3(0f, 200f, 0f);
			break;
		case "dog":
			if (mGroupType == "ti")
			{
				result = new Vector3(0f, 230f, 0f);
			}
			else
			{
				result = new Vector3(-17f, 200f, 0f);
			}
			break;
		case "pig":
			result = new Vector3(0f, 200f, 0f);
			break;
		case "fox":
			result = new Vector3(0f, 200f, 0f);
			break;
		case "cat":
			result = new Vector3(5f, 210f, 0f);
			break;
		}
		return result;
	}

	public void playErr()
	{
		spine1.PlayErr();
		spine2.PlayErr();
	}

	public void playSuc()
	{
		spine1.PlaySuc();
		spine2.PlaySuc();
	}

	/// <summary>
	/// Starts one round of the rally; TBallMoveGo ends by calling shootBack, and TBallMoveBack ends
	/// by calling this again.
	/// </summary>
	public void shootGo()
	{
		ball.enabled = true;
		spine1.playShoot();
		StartCoroutine(TBallMoveGo());
	}

	private void shootBack()
	{
		spine2.playShoot();
		StartCoroutine(TBallMoveBack());
	}

	/// <summary>
	/// Walks the ball through each waypoint in order at 200 units per second. From (-106, 8) to
	/// (-51, 27) is about 58.2 units, so that leg takes about 0.29 seconds.
	/// </summary>
	private IEnumerator TBallMoveGo()
	{
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < roadPoss.Count; i++)
		{
			Vector3 endPos = roadPoss[i];
			// MoveTowards never passes the target, so the position ends up exactly equal to endPos
			// and the loop stops.
			while (ball.transform.localPosition != endPos)
			{
				ball.transform.localPosition = Vector3.MoveTowards(ball.transform.localPosition, endPos, 200f * Time.deltaTime);
				yield return 0;
			}
			yield return new WaitForSeconds(0.01f);
		}
		shootBack();
	}

	private IEnumerator TBallMoveBack()
	{
		yield return new WaitForSeconds(0.1f);
		// Same walk in reverse order, from the last waypoint back to index 0.
		for (int i = roadPoss.Count - 1; i > -1; i--)
		{
			Vector3 endPos = roadPoss[i];
			while (ball.transform.localPosition != endPos)
			{
				ball.transform.localPosition = Vector3.MoveTowards(ball.transform.localPosition, endPos, 200f * Time.deltaTime);
				yield return 0;
			}
			yield return new WaitForSeconds(0.01f);
		}
		shootGo();
	}
}
