/*
 * Drives one animal figure built from Spine SkeletonGraphic children. setData finds those children
 * once and stores the prefab key, which the switch tables then use to pick the shadow size and
 * position and the 2D collider shape. The skeleton that animations act on is held in mSpine;
 * showZheng and showce swap which child fills that role, and every Play method works on whichever
 * one is current. Animation names are read from spine_name, so SetSpineName must run before any
 * Play call. moToEnd walks the object node by node along a route in a coroutine started by name,
 * which stopMove and continueMove can pause and resume; at the end it returns to idle, hides the
 * spinning image made by setZhuQingting, and invokes the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
/// <summary>
/// 动物挂载类
/// </summary>
public class TortoiseBlanceSpine : MonoBehaviour
{
	public string prefab = string.Empty;
	public float scale = 100;
	public float angle = 180;
	public Vector3 offsetPack = new Vector3(-4,111,0);
	public Vector3 offsetluobo = new Vector3(5,-80,0);
	public bool isbone = true;
	/// <summary>
	/// Static, so one selection is shared by every instance; nothing in this class assigns it.
	/// </summary>
	static public TortoiseBlanceSpine gSelect //选中动物
	{
		get;
		set;
	}
	/// <summary>
	/// Current skeleton. setData fills it from the "spine" child, and showZheng and showce replace
	/// it. Every Play method dereferences it without a null check, so it must be set first.
	/// </summary>
	public SkeletonGraphic mSpine
	{
		get;
		set;
	}
	public SkeletonGraphic mSpinez
	{
		get;
		set;
	}
	public SkeletonGraphic mSpineb
	{
		get;
		set;
	}
	public SkeletonGraphic mSpinec
	{
		get;
		set;
	}
	public SkeletonGraphic mSpinec1
	{
		get;
		set;
	}
	public SkeletonGraphic mSpinec2
	{
		get;
		set;
	}
	public RectTransform mrtran
	{
		get;
		set;
	}
	public Vector3 MEndScale
	{
		get;
		set;
	}
	public int mID
	{
		get;
		set;
	}
	/// <summary>
	/// Route index the walk coroutine resumes from; moToEnd resets it to 0 and stopMove advances
	/// it.
	/// </summary>
	int currIndex;
	private Vector3 mDefPos { get; set; }

	/// <summary>
	/// Only setData writes it: 6 for "tortoise1" and 2 for "tortoise2". Any other key leaves the
	/// previous value, which starts at 0.
	/// </summary>
	public int mNum
	{
		get;
		set;
	}

	void Start ()
	{
	}

	private Bone bone{set;get;}

	void LateUpdate()
	{
		if(bone!=null)
		{
				Vector3 p =new Vector3(bone.WorldX,bone.WorldY,0);
		}
	}


	/// <summary>
	/// Sets the def position.
	/// </summary>
	/// <param name="_pos">Position.</param>
	public void setDefPos (Vector3 _pos)
	{
		mDefPos = _pos;
	}

	/// <summary>
	/// Moves to def position.
	/// </summary>
	public void moveToDefPos ()
	{
		// Snaps straight to the position stored by setDefPos with no tween; if setDefPos was never
		// called, this is Vector3.zero.
		this.transform.localPosition = mDefPos;
	}

	private Image shadow
	{
		get;
		set;
	}

    /// <summary>
    /// 显示影子
    /// </summary>
	public void showShadow ()
	{
		// The shadow is created lazily on the first call, and later calls only re-enable it. Its
		// size and position therefore come from the prefab value at creation time, and changing
		// prefab later does not move or resize it.
		if (null == shadow) 
		{
			shadow = UguiMaker.newImage ("shadow", this.transform, "tortoiseblance_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
			shadow.transform.localPosition = getShadowPos ();
            shadow.rectTransform.sizeDelta = getShadowSize();
            // The first sibling is drawn first in UGUI, which puts the shadow behind the skeleton
            // children.
            shadow.transform.SetAsFirstSibling ();
		} 
		else 
		{
			shadow.enabled = true;
		}
	}

    /// <summary>
    /// 获取影子的大小
    /// </summary>
    /// <returns>The shadow size.</returns>
    private Vector2 getShadowSize()
    {
        // 570x80 is used for any key not listed; "bee" is listed but keeps this default.
        Vector2 size = new Vector2(570, 80);
        switch (prefab)
        {
            case "bird":
                size = new Vector2(839, 253);
                break;
           
            case "cat":
                size = new Vector2(1100, 378);
                break;
           
            case "dog":
                size = new Vector2(200, 80);
                break;
            
            case "bee":
                break;
           
            case "duck":
                size = new Vector2(290, 80);
                break;
            
            case "fox":
                size = new Vector2(869, 328);
                break;
           
            case "horse":
                size = new Vector2(311, 118);
                break;
            
            case "bruin":
                size = new Vector2(100, 48);
                break;
            
            case "goose":
                size = new Vector2(115, 50);
                break;
                
            case "pig":
                size = new Vector2(100, 55);
                break;
            
            case "pigeon":
                size = new Vector2(90, 50);
                break;
          
            case "rabbit":
                size = new Vector2(60, 26);
                break;
          
            case "swallow":
                size = new Vector2(290, 80);
                break;
            
            case "monkey_1":
                size = new Vector2(400, 70);
                break;
            case "monkey_2":
                size = new Vector2(150, 50);
                break;
            case "monkey_3":
                size = new Vector2(400, 80);
                break;
            case "monkey_4":
                size = new Vector2(400, 70);
                break;

		    case "hen":
			    size = new Vector2(120, 40); 
			    break;

		    case "click":
			    size = new Vector2(60, 40); 
			    break;

		    case "tortoise1":
			    size = new Vector2(215, 80); 
			    break;

		    case "tortoise2":
			    size = new Vector2(126, 80); 
			    break;
        }

        return size;
    }

	/// <summary>
	/// Closes the shadow.
	/// </summary>
	public void closeShadow ()
	{
		if (null != shadow) 
		{
			shadow.enabled = false;
		}
	}

    /// <summary>
    /// Gets the shadow position.
    /// </summary>
    /// <returns>The shadow position.</returns>
    private Vector3 getShadowPos()
    {
        // The two-argument constructor leaves z at 0. "leopard" sets the same value as the
        // default.
        Vector3 pos = new Vector3(0, 20);
        switch (prefab)
        {
            case "tiger":
                pos = new Vector3(0, 9, 0);
                break;
            
            case "bruin":
                pos = new Vector3(0, 9, 0);
                break;
            
            case "cow":
                pos = new Vector3(0, 9, 0);
                break;
            
            case "horse":
                pos = new Vector3(0, 100, 0);
                break;
            
            case "leopard":
                pos = new Vector3(0, 20, 0);
                break;
            
            case "owl":
                pos = new Vector3(0, 15, 0);
                break;
            
            case "pig":
                pos = new Vector3(0, 9, 0);
                break;
            
            case "pigeon":
                pos = new Vector3(0, 23, 0);
                break;

            case "dog":
                pos = new Vector3(-13, 57, 0);
                break;

            case "fox":
                pos = new Vector3(0, 68, 0);
                break;

            case "rabbit":
                pos = new Vector3(2, 26, 0);
                break;

            case "goose":
                pos = new Vector3(0, 17, 0);
                break;
        }

        return pos;
    }
		
	/// <summary>
	/// Closes the BOX.
	/// </summary>
	public void closeBox ()
	{
		// There is no null check here, so setBox must have run before this is called.
		mBox.enabled = false;
	}

	/// <summary>
	/// Opens the BOX.
	/// </summary>
	public void openBox ()
	{
		if (null != mBox) 
		{
			mBox.enabled = true;
		}

		showShadow ();
	}

	private BoxCollider2D mBox
	{
		get;
		set;
	}

	/// <summary>
	/// Sets the BOX.
	/// </summary>
	public void setBox ()
	{
		// Each call adds another BoxCollider2D, and mBox points at the newest one. Keys not listed
		// get offset (0,20) and size 100x100, the same values "tortoise2" sets.
		mBox = this.gameObject.AddComponent<BoxCollider2D> ();
		Vector2 offset = new Vector2 (0, 20);
		Vector2 size = new Vector2 (100, 100);
		switch (prefab)
		{

		case "cat":
			offset = new Vector2 (0, 365);
			size = new Vector2 (400, 650);
			break;
		
		case "bruin":
			offset = new Vector2 (0, 84);
			size = new Vector2 (100, 154);
			break;

		case "bird":
			offset = new Vector2 (0, 814);
			size = new Vector2 (1001, 1477);
			break;

		case "horse":
			offset = new Vector2 (0, 340);
			size = new Vector2 (374, 510);
			break;

		case "pig":
			offset = new Vector2 (0, 80);
			size = new Vector2 (100, 150);
			break;	

		case "duck":
			offset = new Vector2 (0, 267);
			size = new Vector2 (267, 455);
			break;
		
		case "pigeon":
			offset = new Vector2 (0, 83);
			size = new Vector2 (100, 150);
			break;
		
		case "dog":
			offset = new Vector2 (0, 250);
			size = new Vector2 (200, 400);
			break;
		
		case "fox":
			offset = new Vector2 (0, 814);
			size = new Vector2 (1000, 1476);
			break;
		
		case "rabbit":
			offset = new Vector2 (0, 570);
			size = new Vector2 (350, 1000);
			break;

		case "goose":
			offset = new Vector2 (0, 96);
			size = new Vector2 (100, 150);
			break;

		case "bee":
			offset = new Vector2 (0, 300);
			size = new Vector2 (400, 300);
			break;
					
		case "deer":
			offset = new Vector2 (0, 260);
			size = new Vector2 (200, 440);
			break;

		case "giraffe":
			offset = new Vector2 (0, 250);
			size = new Vector2 (200, 450);
			break;

		case "elephant":
			offset = new Vector2 (0, 250);
			size = new Vector2 (200, 450);
			break;

		case "tortoise1":
			offset = new Vector2 (0, 135);
			size = new Vector2 (276, 195);
			break;

		case "tortoise2":
			offset = new Vector2 (0, 20);
			size = new Vector2 (180, 160);
			break;
		}

		mBox.offset = offset;
		mBox.size = size;
	}

	/// <summary>
	/// Gets the scale.
	/// </summary>
	private float getScale ()
	{
		float scale = 1f;
		switch (prefab)
		{
		case "cat":
			scale = 0.3f;
			break;

		case "rabbit":
			scale = 0.25f;
			break;

		case "deer":
		case "giraffe":
		case "elephant":
		case "dog":
			scale = 0.5f;
			break;

		default:
			break;
		}
		return scale;
	}

	/// <summary>
	/// Gets the run action.
	/// </summary>
	/// <returns>The run action.</returns>
	private string getRunAction ()
	{
		string action = "animation";
		switch (prefab)
		{
		case "cat":
			action = "animation";
			break;

		case "dog":
			action = "Walk";
			break;
		
		case "rabbit":
			action = "Walk";
			break;
		
		case "deer":
			action = "Go";
			break;
		
		case "giraffe":
			action = "animation";
			break;
		
		case "elephant":
			action = "Go";
			break;

		default:
			break;
		}

		return action;
	}

	/// <summary>
	/// Gets the random2.
	/// </summary>
	/// <returns>The random2.</returns>
	private string getRandom2 ()
	{
		string action = "Idle_random1";
		switch (prefab)
		{
		case "cat":
			action = "Idle_random2";
			break;
		
		case "dog":
			action = "Idle_random2";
			break;

		case "rabbit":
			action = "Idle_random2";
			break;
		
		case "deer":
			action = "Idle_random";
			break;
		
		case "giraffe":
			action = "Idle_random";
			break;
		
		case "elephant":
			action = "Idle_random";
			break;

		default:
			break;
		}

		return action;
	}

	/// <summary>
	/// May be null; the walk then ends without notifying anyone.
	/// </summary>
	private System.Action<TortoiseBlanceSpine> moveEndCall { get; set; }
	List<Vector3> mRroadPoss
	{
		get;
		set;
	}


	public int totype
	{
		get;
		set;
	}//要移动的区域

	public int todic
	{
		get;
		set;
	}
	/// <summary>
	/// Moves along the road positions to the end.
	/// </summary>
	/// <param name="roadPoss">Road positions.</param>
	/// <param name="_moveEndCall">Called when the end is reached.</param>
	/// <param name="_speed">Speed.</param>
	public void moToEnd (List<Vector3>  roadPoss,System.Action<TortoiseBlanceSpine> _moveEndCall = null,float _speed = 5)
	{
		// StopCoroutine with a string only stops coroutines started with that same string, so both
		// calls here use the name form. Stopping first keeps two walks from running on the shared
		// currIndex.
		StopCoroutine ("TGoToNextNodle");
		currIndex = 0;
		speedcurr = _speed;
		moveEndCall = _moveEndCall;
		mRroadPoss = roadPoss;
		StartCoroutine ("TGoToNextNodle");
	}

	public void stopMove()
	{
		// While heading for node i, currIndex holds i-1, so this increment makes continueMove
		// restart at node i. Example: stopped on the way to node 3, currIndex goes 2 to 3, and the
		// resumed loop starts at i=3.
		currIndex++;
		StopCoroutine ("TGoToNextNodle");
	}
	public void continueMove()
	{
		// Resumes with the stored route, speed and callback from currIndex. It does not stop a
		// running instance first, so it is meant to follow stopMove.
		StartCoroutine ("TGoToNextNodle");
	}

	float speedcurr = 5f;
	private IEnumerator TGoToNextNodle ()
	{
		// Read once per coroutine start; moToEnd replaces the list only after stopping the old
		// run.
		List<Vector3> roadPoss = mRroadPoss;
		// Runs on every start and every resume, so continueMove also restarts the walk clip.
		PlayWalk();
		for (int i = currIndex; i < roadPoss.Count; i++) 
		{
			// While heading for node i, currIndex is one less, so stopMove's increment resumes at i.
			currIndex = i - 1;
			Vector3 startPos = this.transform.localPosition;
			Vector3 endPos = roadPoss [i];

			while (true) 
			{
				// Each step moves exactly speedcurr units toward the node, in local coordinates.
				transform.localPosition += (endPos - transform.localPosition).normalized * speedcurr;
				// The walk breaks once the remaining distance is under speedcurr, without snapping
				// to the node. With speed 5 and a node 12 away, the distance goes 12 to 7 to 2 and
				// then breaks, leaving the object 2 units short; the next leg starts from there.
				if (speedcurr > Vector3.Distance (transform.localPosition, endPos)) 
				{
					break;
				}
				// A step happens at most once per frame, so speed is effectively units per step
				// rather than per second.
				yield return new WaitForSeconds (0.01f);
			}
			currIndex = i;
		}


		PlayIdle();

		// closeZhuqingting dereferences zuqingting, so setZhuQingting must have run before the
		// route finishes.
		closeZhuqingting ();
		yield return new WaitForSeconds (0.01f);
		//到达目的地了
		if (null != moveEndCall) 
		{
			// The callback receives this instance after one extra short wait, once idle has
			// already been started.
			moveEndCall (this);
		}
	}
	public void playceWalk()
	{
		// Plays the same slot as PlayWalk, restarting on track 1 as a loop.
		string action =spine_name[5];
		Spine.Animation spine_anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(action);
		if (spine_anim != null)
		{ 
			mSpine.AnimationState.ClearTracks();
			Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, action, true);

		}
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="_prefab">Prefab.</param>
	public void setData (string _prefab)
	{
		if (null == mSpine) 
		{
			// The lookups only happen while mSpine is null. If there is no "spine" child, later
			// calls search again, but prefab is still updated each time.
			mrtran = this.GetComponent<RectTransform> (); 
			if (null != this.gameObject.transform.Find ("spine_z")) 
			{
				mSpinez = this.gameObject.transform.Find ("spine_z").gameObject.GetComponent<SkeletonGraphic> ();
			}

			if (null != this.gameObject.transform.Find ("spine_b")) 
			{
				mSpineb = this.gameObject.transform.Find ("spine_b").gameObject.GetComponent<SkeletonGraphic> ();
				// The back and colour variants are hidden at setup; "spine" and "spine_z" are left
				// in their current state.
				mSpineb.gameObject.active = false;
			}

			if (null != this.gameObject.transform.Find ("spine_c_color0")) 
			{
				mSpinec = this.gameObject.transform.Find ("spine_c_color0").gameObject.GetComponent<SkeletonGraphic> ();
				mSpinec.gameObject.active = false;
			}

			if (null != this.gameObject.transform.Find ("spine_c_color1")) 
			{
				mSpinec1 = this.gameObject.transform.Find ("spine_c_color1").gameObject.GetComponent<SkeletonGraphic> ();
				mSpinec1.gameObject.active = false;
			}

			if (null != this.gameObject.transform.Find ("spine_c_color2")) 
			{
				mSpinec2 = this.gameObject.transform.Find ("spine_c_color2").gameObject.GetComponent<SkeletonGraphic> ();
				mSpinec2.gameObject.active = false;
			}

			if (null != this.gameObject.transform.Find ("spine")) 
			{
				mSpine = this.gameObject.transform.Find ("spine").gameObject.GetComponent<SkeletonGraphic> ();
			}
		}
		prefab = _prefab;

		switch (prefab) {
		case "tortoise1":
				mNum = 6;
				break;

			case "tortoise2":
				mNum = 2;
				break;
		}
	}


	private Image zuqingting
	{
		get;
		set;
	}

	/// <summary>
	/// Sets the zhu qingting.
	/// </summary>
	public void setZhuQingting ()
	{
		// Each call creates a new image and rebinds zuqingting to it, then starts another spin
		// coroutine.
		zuqingting = UguiMaker.newImage ("zuqingting", this.transform, "tortoiseblance_sprite", "zuqingting", true, LoadResourcesEnum.Ab);
		zuqingting.transform.SetAsFirstSibling ();
		float _scale = 2;
		float _y = 108;
		// "tortoise1" places the image higher and larger, at y 206 and scale 3; other keys use y
		// 108 and scale 2.
		if (prefab == "tortoise1") 
		{
			_y = 206;
			_scale = 3;
		}

		zuqingting.transform.localScale = Vector3.one*_scale;
		zuqingting.enabled = true;
		zuqingting.transform.localPosition = new Vector3 (0, _y, 0);
		StartCoroutine ("TPlayZhuQingting");
	}

	private float _angle;
	private IEnumerator TPlayZhuQingting ()
	{
		while (true) 
		{
			// Rotates about Y by 45 degrees per step, so eight steps make a full turn. _angle is a
			// field, so a restart continues from the last angle.
			zuqingting.transform.localEulerAngles = new Vector3 (0, _angle, 0);
			_angle += 45;
			yield return new WaitForSeconds (0.01f);
		}
	}

	/// <summary>
	/// Closes the zhu qingting.
	/// </summary>
	public void closeZhuqingting ()
	{
		zuqingting.enabled = false;
		StopCoroutine ("TPlayZhuQingting");
	}

	private void setScale ()
	{
		MEndScale = Vector3.one*0.6f;
		this.transform.localScale = MEndScale;
	}

	/// <summary>
	/// Shows the zheng.
	/// </summary>
	public void showZheng ()
	{
		// Requires a "spine_z" child. It is activated and set idle at x 10000, then after about
		// 0.02 s TDelayShowZ moves it to the origin, hides every other variant and restarts idle.
		mSpine = mSpinez;
		mSpine.transform.localPosition = new Vector3 (10000, 0, 0);
		mSpine.gameObject.active = true;
		PlayIdle();
		StartCoroutine (TDelayShowZ ());
	}

	IEnumerator TDelayShowZ ()
	{
		yield return new WaitForSeconds (0.02f);
		mSpine.transform.localPosition = new Vector3 (0, 0, 0);
		if (null != mSpineb) 
		{
			mSpineb.gameObject.active = false;
		}
		if (null != mSpinec) 
		{
			mSpinec.gameObject.active = false;
		}
		if (null != mSpinec1) 
		{
			mSpinec1.gameObject.active = false;
		}
		if (null != mSpinec2) 
		{
			mSpinec2.gameObject.active = false;
		}
		PlayIdle();
	}

	/// <summary>
	/// Shows the ce.
	/// </summary>
	/// <param name="index">Index.</param>
	public void showce (int index)
	{
		// The current skeleton is hidden before switching.
		if(null!=mSpine)
		{
			mSpine.gameObject.active = false;
		}
		// An index outside 0–2 leaves mSpine unchanged, so showce(3) shows the skeleton that was
		// just hidden again. If the chosen colour child was not found in setData, mSpine is null
		// below.
		if(index==0)
		{
			mSpine = mSpinec;
		}
		else if(index==1)
		{
			mSpine = mSpinec1;
		}
		else if(index==2)
		{
			mSpine = mSpinec2;
		}
		mSpine.gameObject.active = true;

		if (null != mSpinez) 
		{
			mSpinez.gameObject.active = false;
		}
		if (null != mSpineb) 
		{
			mSpineb.gameObject.active = false;
		}
	}

	/// <summary>
	/// Twelve slots, of which only 0–9 are filled by SetSpineName. Until it runs, every entry is
	/// null.
	/// </summary>
	string[] spine_name = new string[12];
	/// <summary>
	/// Sets the name of the spine.
	/// </summary>
	public void SetSpineName()
	{
		spine_name[0] = "Idle";
		spine_name[1] = "Idle_random1";
		// Slots 1 and 2 hold the same name, so callbackIdle0's random branch plays the same clip
		// either way.
		spine_name[2] = "Idle_random1";
		spine_name[3] = "Succeed";
		spine_name[4] = "Defeated";
		spine_name[5] = "Go";
		spine_name[6] = "Jump_1";
		spine_name[7] = "Jump_2";
		spine_name[8] = "Jump_3";
		spine_name[9] = "Walk";
	}

	/// <summary>
	/// Plays the walk.
	/// </summary>
	public void PlayWalk()
	{
		// Slot 5 is read here; the clip played is whatever name SetSpineName stored at that index.
		int curindex = 5;
		Spine.Animation spine_anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[curindex]);
		if (spine_anim != null)
		{ 
			mSpine.AnimationState.ClearTracks();
			Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[curindex], true);
		}
	}

	public void PlaySuc()
	{
		// Looping; Complete fires at the end of each loop and callbackIdleSuc returns to idle
		// after the first full play. PlayErr follows the same pattern with slot 4.
		Spine.Animation spine_anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[3]);
		if (spine_anim != null)
		{
			mSpine.AnimationState.ClearTracks();
			Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
			entry.Complete += callbackIdleSuc;
		}
	}
	public void PlayErr()
	{
		Spine.Animation spine_anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[4]);
		if (spine_anim != null)
		{
			mSpine.AnimationState.ClearTracks();
			Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
			entry.Complete += callbackIdleErr;
		}
	}

	/// <summary>
	/// Plays the idle.
	/// </summary>
	public void PlayIdle()
	{
		// If "Idle" is not in the skeleton data, nothing changes and the current animation keeps
		// playing.
		Spine.Animation spine_anim = mSpine.AnimationState.Data.skeletonData.FindAnimation(spine_name[0]);
		if (spine_anim != null)
		{
			mSpine.AnimationState.ClearTracks();
			Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
			// The handler is attached to a fresh entry each time, so loop counting restarts with
			// every PlayIdle.
			entry.Complete += callbackIdle0;
		}
    }

	private void callbackIdle0(Spine.AnimationState state,int trackIndex,int loopCount)
	{
		// Runs on the second completed loop of Idle. Random.Range with ints excludes 1000, so it
		// returns 0–999, of which 500 values are even, giving an even split.
		if (loopCount == 2)
		{
			string action = string.Empty;
			if (Random.Range (0, 1000) % 2 == 0) 
			{
				action = spine_name[1]; 
				Spine.Animation spine_anim2 = mSpine.AnimationState.Data.skeletonData.FindAnimation(action);
				if (spine_anim2 != null)
				{ 
					// No ClearTracks here; SetAnimation on track 1 replaces the idle entry and its
					// handler.
					Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, action, true);
					entry.Complete += callbackIdle1;
					return;
				}
			}
			else
			{
				action = spine_name[2];   
				Spine.Animation spine_anim3 = mSpine.AnimationState.Data.skeletonData.FindAnimation(action);
				if (spine_anim3 != null)
				{ 
					Spine.TrackEntry entry = mSpine.AnimationState.SetAnimation(1, action, true);
					entry.Complete += callbackIdle2;
					return;
				}
			}

			// Reached only when the chosen clip is missing. Idle restarts, so the check happens
			// again after two more loops.
			PlayIdle();
		}
	}

	private void callbackIdle1(Spine.AnimationState state,int trackIndex,int loopCount)
	{
		// After a single play of the random clip, control returns to the idle loop.
		PlayIdle();
	}

	private void callbackIdle2(Spine.AnimationState state,int trackIndex,int loopCount)
	{
		PlayIdle();
	}

	private void callbackIdleSuc(Spine.AnimationState state,int trackIndex,int loopCount)
	{
		if (loopCount == 1)
		{
			PlayIdle();
		}
	}

	private void callbackIdleErr(Spine.AnimationState state,int trackIndex,int loopCount)
	{
		// Err uses the same rule as Suc, going back to idle on loopCount 1.
		if (loopCount == 1)
		{
			PlayIdle();
		}
	}


}
