/*
 * Drives one animal's Spine body on a UI canvas. Init reads the GameObject's name to choose a
 * scale, a BoxCollider, a facing and the start and goal positions, then parks the animal at x
 * 1650. The movement coroutines each step the RectTransform a fixed distance about every 0.01 s
 * and snap it to the goal on arrival. The four entry and exit walks then report to
 * TakeBoatCtrl.gInstanse's TBF or TBS. Animation methods clear track 0 and chain a Complete
 * handler, so a clip loops until another Play_ call replaces it. Init must run before any
 * movement, since rt and bc are only set there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class TAnimalBody : MonoBehaviour
{
	/// <summary>
	/// Set true when either entry walk reaches its spot; nothing in this class sets it back to
	/// false.
	/// </summary>
	[HideInInspector]
	public bool isStand = false;
	/// <summary>
	/// Set true only at the end of SWalkOff; WalkOff leaves it unchanged.
	/// </summary>
	[HideInInspector]
	public bool isOff = false;
	SkeletonGraphic skg { get; set; }
	BoxCollider bc { get; set; }
	RectTransform rt { get; set; }
	/// <summary>
	/// The SkeletonGraphic is looked up once and kept across disable and enable, but the Idle loop
	/// restarts on every enable.
	/// </summary>
	void OnEnable()
	{
		if (skg == null)
		{
			skg = GetComponent<SkeletonGraphic>();
			skg.raycastTarget = false;
		}
		Play_bodyIdle();
	}
	static Dictionary<string, int> dtk;
	Vector3 scale = Vector3.zero;
	/// <summary>
	/// Off-stage spot and the goal of SWalkOff; Init forces its x to 1650.
	/// </summary>
	Vector3 pos = Vector3.zero;
	/// <summary>
	/// Goal of WalkEnter and BackPos; Init forces its x to 800, so only the per-animal y differs.
	/// </summary>
	Vector3 targetPos = Vector3.zero;
	public void Init()
	{
        string name = this.name;
        // Stays 0 for bee, bird and monkey; the other animals are turned 180 degrees on Y, which
        // mirrors them horizontally.
        float tempRotate = 0;
        switch (name)
		{
			case "bee":
				scale = Vector3.one * 0.2f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 300, 0);
				bc.size = new Vector3(350, 400, 0);
				pos = new Vector3(918, 100, 0);
				targetPos = new Vector3(350, 100, 0);
				break;
			case "bird":
				scale = Vector3.one * 0.08f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 900, 0);
				bc.size = new Vector3(1200, 1500, 0);
				targetPos = new Vector3(370, 0, 0);
				pos = new Vector3(960, 0, 0);
				break;
			case "monkey":
				scale = Vector3.one * 0.4f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 200, 0);
				bc.size = new Vector3(300, 400, 0);
				pos = new Vector3(924, 0, 0);
				targetPos = new Vector3(355, 0, 0);
				break;
			case "cow":
				scale = Vector3.one * 0.3f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 320, 0);
				bc.size = new Vector3(400, 600, 0);
				tempRotate = 180f;
				pos = new Vector3(941, 0, 0);
				targetPos = new Vector3(360, 0, 0);
				break;
			case "dog":
				scale = Vector3.one * 0.35f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 280, 0);
				bc.size = new Vector3(280, 400, 0);
				tempRotate = 180f;
				pos = new Vector3(1230, 0, 0);
				targetPos = new Vector3(400, 0, 0);
				break;
			case "duck":
				scale = Vector3.one * 0.25f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 280, 0);
				bc.size = new Vector3(280, 500, 0);
				tempRotate = 180f;
				pos = new Vector3(1074, 0, 0);
				targetPos = new Vector3(500, 0, 0);
				break;
			case "hen":
				scale = Vector3.one * 0.3f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 280, 0);
				bc.size = new Vector3(280, 500, 0);
				tempRotate = 180f;
				pos = new Vector3(1237, 0, 0);
				targetPos = new Vector3(518, 0, 0);
				break;
			case "horse":
				scale = Vector3.one * 0.36f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 380, 0);
				bc.size = new Vector3(300, 600, 0);
				tempRotate = 180f;
				pos = new Vector3(1240, 0, 0);
				targetPos = new Vector3(678, 0, 0);
				break;
			case "rabbit":
				scale = Vector3.one * 0.3f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 300, 0);
				bc.size = new Vector3(250, 600, 0);
				tempRotate = 180f;
				pos = new Vector3(786, 0, 0);
				targetPos = new Vector3(210, 0, 0);
				break;
			case "sheep":
				scale = Vector3.one * 0.3f;
				bc = gameObject.AddComponent<BoxCollider>();
				bc.center = new Vector3(0, 315, 0);
				bc.size = new Vector3(300, 600, 0);
				tempRotate = 180f;
				pos = new Vector3(800, 0, 0);
				targetPos = new Vector3(254, 0, 0);
				break;
			// An unlisted name leaves scale at its zero default and adds no collider.
			default:
				break;
		}
		// Replaces every case's goal x; for cow, for example, the goal becomes (800, 0, 0) instead
		// of (360, 0, 0).
		targetPos.x = 800;
		transform.localEulerAngles = new Vector3(0, tempRotate,0);
		transform.localScale = scale;
		if (rt == null)
		{
			rt = GetComponent<RectTransform>();
		}
        // Every animal likewise starts at x 1650 and keeps its case's y, so bee starts at (1650,
        // 100, 0).
        pos.x = 1650f;
		rt.anchoredPosition3D = pos;
		gameObject.layer = 11;
	}
	/// <summary>
	/// This signature matches Spine's Complete callback, so te.Complete += Play_bodyIdle binds
	/// here; each finished Idle clears the track and plays again, which loops it without Spine's
	/// loop flag.
	/// </summary>
	public void Play_bodyIdle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
		te.Complete += Play_bodyIdle;
	}
	/// <summary>
	///等待时触发
	/// </summary>
	public void Play_bodyIdle()
	{
		skg.AnimationState.ClearTracks();
		Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
		te.Complete += Play_bodyIdle;
	}
	/// <summary>
	/// 往前走时触发
	/// </summary>
	public void Play_bodyWalk()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Walk";
		// The name picks the clip: bee reuses Idle, bird uses Idle_fly and rabbit uses the
		// lowercase walk.
		if (name == "bee")
		{
			ag = "Idle";
		}
		if (name == "bird")
		{
			ag = "Idle_fly";
        }
        if (name == "rabbit")
        {
            ag = "walk";
        }
        var te = skg.AnimationState.AddAnimation(0, ag, false, 0);
        te.Complete += Play_bodyWalk;
	}
	/// <summary>
	/// 往前走时触发
	/// </summary>
	public void Play_bodyWalk(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		skg.AnimationState.ClearTracks();
		string ag = "Walk";
		if (name == "bee")
		{
			ag = "Idle";
		}
		if (name == "bird")
		{
			ag = "Idle_fly";
		}
        if (name == "rabbit")
        {
            ag = "walk";
        }
		var te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_bodyWalk;
	}
	/// <summary>
	/// 【正确】动画触发点
	/// </summary>
	public void Play_bodySucceed()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Succeed";
		// Bird uses the _fly variant, Succeed_fly.
		if (name == "bird")
		{
			ag += "_fly";
		}
		string myAnimalName = name;
		TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb(myAnimalName + "yes", 0.51f);
		var te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_bodyIdle;
	}
	/// <summary>
	/// 【错误】动画触发点
	/// </summary>
	public void Play_bodyDefeated()
	{
		skg.AnimationState.ClearTracks();
		string ag = "Defeated";
		string myAnimalName = name;
		TakeBoatCtrl.gInstanse.mSound.PlayShortDefaultAb(myAnimalName + "no", 0.51f);
		var te = skg.AnimationState.SetAnimation(0, ag, false);
		te.Complete += Play_bodyIdle;
	}
    /// <summary>
    /// 拼图结束动画触发点
    /// </summary>
    public void SetBridgePos()
    {
        // Jumps straight to the goal's y with x fixed at -530, with no walk, then plays the
        // success reaction.
        var temp = targetPos;
        temp.x = -530;
        rt.anchoredPosition3D = temp;
		Play_bodySucceed();
    }
	/// <summary>
	/// 【错误】动画回调函数
	/// </summary>
	public void BackPosCtrl()
	{
		StartCoroutine(BackPos());
	}
	/// <summary>
	/// The collider is off during the slide, so raycasts miss the animal until it is back at
	/// targetPos.
	/// </summary>
	IEnumerator BackPos()
	{
		bc.enabled = false;
		float p = 0;
		Vector3 temp = rt.anchoredPosition3D;
		// dir is a unit vector, so speed * dir.sqrMagnitude is just speed; if the animal already
		// sits on the goal, dir is zero and the first check (0 <= 0) snaps and exits.
		Vector3 dir = Vector3.Normalize(targetPos - temp);
		var wf = new WaitForSeconds(0.01f);
		float speed = 15;
		while (true)
		{
			// For example, from x 1650 to 800 is 850 units; after 56 steps of 15 the gap is 10,
			// which is within 15, so the next check snaps to 800.
			if (Vector3.Distance(targetPos, temp) <= speed * dir.sqrMagnitude)
			{
				rt.anchoredPosition3D = targetPos;
				break;
			}
			temp = temp + speed * dir;
			rt.anchoredPosition3D = temp;
			// WaitForSeconds resumes on the first frame after 0.01 s, so this usually advances one
			// step per frame and the speed depends on frame rate.
			yield return wf;
		}
		bc.enabled = true;
		yield break;
	}

    /// <summary>
    /// Computed from Common.gWidth when the component is created; SWalkEnter shifts it by the slot
    /// index, and SBackPos later returns to that shifted value.
    /// </summary>
    Vector3 StargetPos = new Vector3(1578.5f - Common.gWidth + 120f, 0, 0);
    /// <summary>
    /// 【成功】动画回调函数
    /// </summary>
    public void SBackPosCtrl()
    {
        StartCoroutine(SBackPos());
    }
    /// <summary>
    /// Same stepping as BackPos, but toward StargetPos.
    /// </summary>
    IEnumerator SBackPos()
    {
        bc.enabled = false;
        float p = 0;
        Vector3 temp = rt.anchoredPosition3D;
        Vector3 dir = Vector3.Normalize(StargetPos - temp);
        var wf = new WaitForSeconds(0.01f);
        float speed = 15;
        while (true)
        {
            if (Vector3.Distance(StargetPos, temp) <= speed * dir.sqrMagnitude)
            {
                rt.anchoredPosition3D = StargetPos;
                break;
            }
            temp = temp + speed * dir;
            rt.anchoredPosition3D = temp;
            yield return wf;
        }
        bc.enabled = true;
        yield break;
    }
	public void WalkEnterCtrl()
	{
		StartCoroutine(WalkEnter() );
	}
	/// <summary>
	/// Starts after an 8 s delay; sign_forward, found three parents up, is moved to last sibling so
	/// it draws above its siblings, both before and after the walk.
	/// </summary>
	IEnumerator WalkEnter()
	{
		yield return new WaitForSeconds(8f);
		Play_bodyWalk();
		Transform sign = transform.parent.parent.parent.Find("sign_forward");
		sign.SetAsLastSibling();
		float p = 0;
		Vector3 temp = Vector3.zero;
		temp = rt.anchoredPosition3D;
        Vector3 dis = Vector3.Normalize(targetPos - temp);
		// At 5 units per step, the 850-unit walk from x 1650 to 800 takes 169 steps and then a
		// snap.
		float speed = 5f;
		var wf = new WaitForSeconds(0.01f);
		while(true)
		{
			if (Vector3.Distance(targetPos, temp) <= speed * dis.sqrMagnitude)
			{
				rt.anchoredPosition3D = targetPos;
				break;
			}
			temp = temp + speed * dis;
			rt.anchoredPosition3D = temp;
			yield return wf;
		} 
        sign.SetAsLastSibling();
        Play_bodyIdle();
		// Marks the animal as standing, plays the spoken tip whose key is suffixed by
		// ApkInfo.GetTipsLastName, and tells TBF the walk-in is done.
		isStand = true;
        TakeBoatCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-5-1"+ ApkInfo.GetTipsLastName(), 1, true);
        TakeBoatCtrl.gInstanse.TBF.FinishToWalk();
		yield break;
	}

	//成功时的船内动画
	public void SWalkEnterCtrl(int _index=0)
	{
		StartCoroutine(SWalkEnter(_index));
	}
	IEnumerator SWalkEnter(int _index)
	{
		// Unlike WalkEnter, this starts no walk clip itself.
		yield return new WaitForSeconds(0.1f);
		Transform sign = transform.parent.parent.parent.Find("sign_forward");
		sign.SetAsLastSibling();
		float p = 0;
		// Adds to the field, not to a copy: slot 2 moves the spot 300 units right, and a second
		// call on the same animal adds again.
		StargetPos.x += _index * 150;
		StargetPos.y = targetPos.y;
		Vector3 temp = Vector3.zero;
		temp = rt.anchoredPosition3D;
		Vector3 dis = Vector3.Normalize(StargetPos - temp);
		float speed = 8f;
		var wf = new WaitForSeconds(0.01f);
		while (true)
		{
			if (Vector3.Distance(StargetPos, temp) <= speed * dis.sqrMagnitude)
			{
				rt.anchoredPosition3D = StargetPos;
				break;
			}
			temp = temp + speed * dis;
			rt.anchoredPosition3D = temp;
			yield return wf;
		}
		sign.SetAsLastSibling();
		Play_bodyIdle();
		isStand = true;
		TakeBoatCtrl.gInstanse.TBS.FinishToWalk();
		yield break;
	}
    /// <summary>
    /// 拼图结束成功动画
    /// </summary>
	public void SWalkoffCtrl()
	{
		StartCoroutine(SWalkOff() );
	}
    IEnumerator SWalkOff()
    {
        // Turns the animal around first: y reads 180 for the turned animals, which are set to 0,
        // and 0 for bee, bird and monkey, which are set to 180.
        float temp_R = transform.localEulerAngles.y;
        if (temp_R > 0)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        Transform sign = transform.parent.parent.parent.Find("sign_forward");
        sign.SetAsLastSibling();
        float p = 0;
        Vector3 temp = Vector3.zero;
        temp = rt.anchoredPosition3D;
        // The goal is Init's start spot, x 1650 with the case's y.
        Vector3 dis = Vector3.Normalize(pos - temp);
        float speed = 7;
        var wf = new WaitForSeconds(0.01f);
        while (true)
        {
            if (Vector3.Distance(pos, temp) <= speed * dis.sqrMagnitude)
            {
                rt.anchoredPosition3D = pos;
                break;
            }
            temp = temp + speed * dis;
            rt.anchoredPosition3D = temp;
            yield return wf;
        }
        sign.SetAsLastSibling();
        Play_bodyIdle();
        // isOff is set before TBS is told the exit has finished.
        isOff = true;
        TakeBoatCtrl.gInstanse.TBS.CallBackFinish();
        yield break;
    }
	public void WalkoffCtrl()
	{
		// Starts the walk loop here, while SWalkoffCtrl starts no clip.
		Play_bodyWalk();
		StartCoroutine(WalkOff() );
	}
	IEnumerator WalkOff()
	{
		float temp_R = transform.localEulerAngles.y;
		if (temp_R > 0)
		{
			transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		Transform sign = transform.parent.parent.parent.Find("sign_happy");
		sign.SetAsLastSibling();
		float p = 0;
		Vector3 temp = Vector3.zero;
		temp = rt.anchoredPosition3D;
		// This local pos hides the field: the goal is x 200 at the current y and z, not the start
		// spot.
		Vector3 pos = temp;
        pos.x = 200;
        Vector3 dis = Vector3.Normalize(pos - temp);
        float speed = 5;
        var wf = new WaitForSeconds(0.01f);
		while(true)
		{
			if (Vector3.Distance(pos, temp) <= speed * dis.sqrMagnitude) 
			{
				rt.anchoredPosition3D = pos;
				break;
			}
			temp = temp + speed * dis;
			rt.anchoredPosition3D = temp;
			yield return wf;
		}
		// Unlike SWalkOff, this leaves isOff unchanged.
		Play_bodyIdle();
		TakeBoatCtrl.gInstanse.TBF.CallBackFinish();
		yield break;
	}
}
