/*
 * Drives one Spine-animated animal in a UI scene: it lays out the animal and its parent
 * RectTransform, adds a BoxCollider on layer 11, brings the animal in by a scale-up or a stepped
 * walk, and keeps its animation running. Init or SInit has to run first, because they start the
 * idle chain and set the collider, the pivot and the shadow offset; only Init also sets the walk
 * target. Each clip plays once without looping, and its Complete event queues the next one, so
 * idle, walk and reaction clips form self-renewing chains. A finished entrance sets isStop and
 * calls WalkFinish on LearnMiddleCtrl.gInstanse's LMFCtrl or LSFCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LitJson;

public class LAnimal : MonoBehaviour
{
	/// <summary>
	/// Created in InitAnimal or SInitAnimal. Play_Defeated and Play_Succeed switch it off, and the
	/// next completed idle clip switches it back on.
	/// </summary>
	private BoxCollider bc { get; set; }
	private RectTransform rt { get; set; }
	private SkeletonGraphic skg { get; set; }
	private Transform _shadow { get; set; }

    private int random = 0;

	/// <summary>
	/// SInit clears it, and the scale-up and walk coroutines set it when they reach their end.
	/// </summary>
	[HideInInspector]
	public bool isStop;

    private Vector3 scale = Vector3.zero;
    /// <summary>
    /// Destination of the walk coroutines. Only InitAnimal writes it, so after SInit alone it keeps
    /// its earlier value, which is zero on a fresh component.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;
    
    static Dictionary<string, int> dqb;

    static Dictionary<string, int> dqc;

	/// <summary>
	/// Components are fetched only when unset, so re-enabling keeps the cached references. skg must
	/// be in place before Init, SInit or any Play_ method runs.
	/// </summary>
	private void OnEnable()
    {
		if (rt == null) {
			rt = this.GetComponent<RectTransform> ();
		}
		if (skg == null) {
			skg = this.GetComponent<SkeletonGraphic> ();
		}
	}

	/// <summary>
	/// Starts the idle chain with one non-looping clip whose completion calls the three-argument
	/// Play_Idle, then lays the animal out. Here and in every Play_ method, pig, sheep and chook
	/// use clip names prefixed with face_, and the other animals use the plain names.
	/// </summary>
	public void Init(Vector3 pos, bool _ismid = false)
	{
		string first = "Idle";
		if (this.name == "pig" || this.name == "sheep" || this.name == "chook")
		{
			first = "face_idle";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation (0,first , false);
		trackEntry.Complete += Play_Idle;
		this.InitAnimal (pos, _ismid);
	}

	/// <summary>
	/// For each known name, sets the collider box, this object's scale, the shadow offset and the
	/// parent's pivot. An unlisted name keeps scale 1, shadow at zero and pivot (0,0), and gets no
	/// collider. Each call adds another BoxCollider, and bc refers only to the newest one.
	/// </summary>
	private void InitAnimal(Vector3 _pos, bool _ismid = false)
    {
        float _scale = 1f;
		Vector3 _shadowpos = Vector3.zero;
		Vector2 pivot = Vector2.zero;
        switch(this.name)
        {
            case "dog":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (-30, 280, 0);
					bc.size = new Vector3 (300f, 550f, 0);
                    _scale = 0.35f;
					_shadowpos = new Vector3 (0f, 18f, 0f);
					pivot = new Vector2 (0.5f, 0.65f);
                }
                break;
            case "rabbit":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 90, 0);
					bc.size = new Vector3 (100f, 180f, 0);
                    _scale = 1f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.45f);
                }
                break;
            case "chook":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0f, 94f, 0f);
					bc.size = new Vector3 (120, 160, 0);
                    _scale = 1f;
					_shadowpos = new Vector3 (0f,10f, 0f);
					pivot = new Vector2 (0.5f, 0.62f);
                }
                break;
            case "pig":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 90f, 0);
					bc.size = new Vector3 (120f, 180, 0);
                    _scale = 0.95f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            case "sheep":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 93f, 0);
					bc.size = new Vector3 (100f, 188f, 0);
                    _scale = 1f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            case "horse":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 400f, 0);
					bc.size = new Vector3 (300f, 580f, 0);
                    _scale = 0.36f;
					_shadowpos = new Vector3 (0, 35f, 0);
					pivot = new Vector2 (0.5f, 0.8f);
                }
                break;
            case "duck":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0f, 270f, 0f);
					bc.size = new Vector3 (300f, 500, 0);
                    _scale = 0.3f;
					_shadowpos = new Vector3 (0f, 10f, 0f);
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            default:
                break;
        }

		// Scale goes on this object. Pivot, position and a zero scale go on the parent, which
		// stays invisible until a coroutine such as AnimalScale grows it.
		this.transform.localScale = Vector3.one * _scale;
        RectTransform shadowrt = this.transform.parent.Find("shadow").GetComponent<RectTransform>();
		shadowrt.anchoredPosition3D = _shadowpos;
		var par = this.transform.parent.GetComponent<RectTransform> ();
		par.pivot = pivot;
		par.localScale = Vector3.zero;
		targetPos = _pos;
		// The food items use this same layer 11, and LHippo uses 10.
		this.gameObject.layer = 11;
		_shadow = this.transform.parent.Find ("shadow");

        if (_ismid)
        {
            // The parent takes the name middle, not this object.
            par.name = "middle";
        }

		// The parent starts on targetPos, so a walk run on this same parent snaps at once unless
		// the parent is moved first.
		par.anchoredPosition3D = targetPos;
	}

	public void SInit(Vector3 pos, bool _ismid=false)
	{
		isStop = false;
		
		string first = "Idle";
		if (this.name == "pig" || this.name == "sheep" || this.name == "chook")
		{
			first = "face_idle";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation (0,first , false);
		trackEntry.Complete += Play_Idle;
		this.SInitAnimal (pos, _ismid);
	}

	/// <summary>
	/// Uses the same per-name table as InitAnimal. Here the shadow is optional, the parent keeps
	/// its current scale, and targetPos is left alone.
	/// </summary>
	private void SInitAnimal(Vector3 _pos, bool _ismid = false)
    {
        float _scale = 1f;
		Vector3 _shadowpos = Vector3.zero;
		Vector2 pivot = Vector2.zero;
        switch(this.name)
        {
            case "dog":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (-30, 280, 0);
					bc.size = new Vector3 (300f, 550f, 0);
                    _scale = 0.35f;
					_shadowpos = new Vector3 (0f, 18f, 0f);
					pivot = new Vector2 (0.5f, 0.65f);
                }
                break;
            case "rabbit":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 90, 0);
					bc.size = new Vector3 (100f, 180f, 0);
                    _scale = 1f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.45f);
                }
                break;
            case "chook":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0f, 94f, 0f);
					bc.size = new Vector3 (120, 160, 0);
                    _scale = 1f;
					_shadowpos = new Vector3 (0f,10f, 0f);
					pivot = new Vector2 (0.5f, 0.62f);
                }
                break;
            case "pig":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 90f, 0);
					bc.size = new Vector3 (120f, 180, 0);
                    _scale = 0.95f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            case "sheep":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 93f, 0);
					bc.size = new Vector3 (100f, 188f, 0);
                    _scale = 1f;
					_shadowpos = Vector3.zero;
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            case "horse":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0, 400f, 0);
					bc.size = new Vector3 (300f, 580f, 0);
                    _scale = 0.36f;
					_shadowpos = new Vector3 (0, 35f, 0);
					pivot = new Vector2 (0.5f, 0.8f);
                }
                break;
            case "duck":
                {
					bc = this.gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3 (0f, 270f, 0f);
					bc.size = new Vector3 (300f, 500, 0);
                    _scale = 0.3f;
					_shadowpos = new Vector3 (0f, 10f, 0f);
					pivot = new Vector2 (0.5f, 0.5f);
                }
                break;
            default:
                break;
        }

		this.transform.localScale = Vector3.one * _scale;
        Transform trsha = this.transform.parent.Find("shadow");
        if(trsha != null)
        {
        	RectTransform shadowrt = this.transform.parent.Find("shadow").GetComponent<RectTransform>();
			shadowrt.anchoredPosition3D = _shadowpos;
        }
		var par = this.transform.parent.GetComponent<RectTransform> ();
		par.pivot = pivot;
		par.anchoredPosition3D = _pos;

		if (_ismid) {
			par.name = "middle";
		}
		// The scale-up starts here only when LSFCtrl.isFirst is false; otherwise SAnimalScaleCtrl
		// can start it later.
		if (!LearnMiddleCtrl.gInstanse.LSFCtrl.isFirst)
		{
			StartCoroutine (SAnimalScale ());
		}
	}

	public void AnimalScaleCtrl()
	{
		StartCoroutine (AnimalScale ());
	}

	/// <summary>
	/// After 0.1 s, grows the parent from zero with a sine ease-out. i takes the values 0, 0.08 up
	/// to 0.96, which is thirteen steps, so the last scale is sin(0.48π) ≈ 0.995 rather than
	/// exactly 1. Each step waits 0.01 s, which is at least one frame.
	/// </summary>
	IEnumerator AnimalScale()
	{
		yield return new WaitForSeconds (0.1f);

		float p = 0;
		Transform par = transform.parent;
		Vector3 init = par.localScale;

		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			par.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, p);
			yield return wf;
		}

		// Ends the entrance for the LMFCtrl flow. SAnimalScale is identical except that it reports
		// to LSFCtrl.
		isStop = true;
		LearnMiddleCtrl.gInstanse.LMFCtrl.WalkFinish ();
	}

	public void SAnimalScaleCtrl()
	{
		StartCoroutine (SAnimalScale ());
	}

	IEnumerator SAnimalScale()
	{
		yield return new WaitForSeconds (0.1f);

		float p = 0;
		Transform par = transform.parent;
		Vector3 init = par.localScale;

		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			par.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, p);
			yield return wf;
		}

		isStop = true;
		LearnMiddleCtrl.gInstanse.LSFCtrl.WalkFinish ();
	}

	public void CtrlWalkFromLeft(RectTransform _rt)
    {
        StartCoroutine(WalkLeft(_rt));
    }

    /// <summary>
    /// Moves _rt toward targetPos in straight steps of 5, one step per wait, and snaps onto the
    /// target once less than 5 remains. From 23 away it steps to 18, 13, 8 and 3, then snaps. A
    /// start already on the target gives a zero direction and snaps at once. Only the local copy
    /// init advances, so any outside move of _rt during the walk is overwritten.
    /// </summary>
    IEnumerator WalkLeft(RectTransform _rt)
    {
        float p = 0;
        Vector3 init = _rt.anchoredPosition3D;
        Vector3 dir = Vector3.Normalize(targetPos - init);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float speed = 5f;
        while(true)
        {
            if(Vector3.Distance(init,targetPos) < speed)
            {
                _rt.anchoredPosition3D = targetPos;
                break;
            }
            else
            {
                init += speed * dir;
                _rt.anchoredPosition3D = init;
            }
            yield return wf;
        }

		// _shadow is set only by InitAnimal. Play_Idle then replaces whatever clip is playing with
		// the idle chain.
		isStop = true;
		_shadow.gameObject.SetActive (true);
		LearnMiddleCtrl.gInstanse.LMFCtrl.WalkFinish ();
		Play_Idle ();
	}

    public void CtrlWalkFromMiddle(RectTransform _rt)
    {
        StartCoroutine(WalkMiddle(_rt));
    }

    /// <summary>
    /// Works like WalkLeft with steps of 4. First it moves _rt to the front of its sibling list,
    /// which draws it behind later siblings. It also grows _rt's scale by sin(π/2·i) while i rises
    /// by 0.02, clamped at 1. The scale reaches 1 only after 50 steps, so a shorter walk ends
    /// smaller: 20 steps leave about sin(0.2π) ≈ 0.59.
    /// </summary>
    IEnumerator WalkMiddle(RectTransform _rt)
    {
        yield return new WaitForSeconds(0.1f);
        _rt.SetAsFirstSibling();
        float p = 0;
        Vector3 init = _rt.anchoredPosition3D;
        Vector3 dir = Vector3.Normalize(targetPos - init);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float speed = 4f;
        for(float i = 0; ; )
        {
            if (1 - i >= 0.02f)
            {
                i += 0.02f;
            }
            else
            {
                i = 1;
            }
                p = Mathf.Sin(Mathf.PI / 2 * i);
            _rt.localScale = Vector3.one * p;

            if (Vector3.Distance(init, targetPos) < speed)
            {
                _rt.anchoredPosition3D = targetPos;
                break;
            }
            else
            {
                init += speed * dir;
                _rt.anchoredPosition3D = init;
            }
            yield return wf;
        }
        isStop = true;
        _shadow.gameObject.SetActive(true);
		LearnMiddleCtrl.gInstanse.LMFCtrl.WalkFinish ();
		Play_Idle ();
	}

	public void CtrlWalkFromRight(RectTransform _rt)
    {
        StartCoroutine(WalkRight(_rt));
    }

    /// <summary>
    /// Uses the same stepping as WalkLeft: 5 units per wait, with a snap when closer than one step.
    /// </summary>
    IEnumerator WalkRight(RectTransform _rt)
    {
        float p = 0;
        Vector3 init = _rt.anchoredPosition3D;
        Vector3 dir = Vector3.Normalize(targetPos - init);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float speed = 5f;
        while (true)
        {
            if (Vector3.Distance(init, targetPos) < speed)
            {
                _rt.anchoredPosition3D = targetPos;
                break;
            }
            else
            {
                init += speed * dir;
                _rt.anchoredPosition3D = init;
            }
            yield return wf;
        }
        isStop = true;
        _shadow.gameObject.SetActive(true);
		LearnMiddleCtrl.gInstanse.LMFCtrl.WalkFinish ();
		Play_Idle ();
	}

	public void CtrlMiddleScale()
	{
		StartCoroutine (MiddleScale());
	}

	/// <summary>
	/// Pulses the parent's scale. With i stepping by 0.04, sin(π·i) rises to 1 at i = 0.5 and falls
	/// again, so the scale peaks at 1.5 times its starting value halfway through and then shrinks
	/// back toward it. This coroutine neither sets isStop nor reports a finish.
	/// </summary>
	IEnumerator MiddleScale()
	{
		yield return new WaitForSeconds (0.1f);
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		float p = 0;
		Transform _par = this.transform.parent;
		Vector3 init = _par.localScale;
		for (float i = 0; i <= 1; i += 0.04f) {
			p = Mathf.Sin (Mathf.PI * i);
			_par.localScale = init * (1f + p * 0.5f);
			yield return wf;
		}
	}

	//---------------------------动画播放-------------------------------------
	public void Play_Idle()
    {
		// Clears track 0 first so that the idle clip replaces any walk or reaction clip at once.
		// The walk coroutines call this when they finish.
		this.skg.AnimationState.ClearTracks();
		string first="Idle";
		if(this.name=="pig" || this.name=="sheep" || this.name=="chook")
		{
			first = "face_idle";
		}
        Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, first, false);
        trackEntry.Complete += Play_Idle;
    }

    /// <summary>
    /// Complete handler that keeps the idle chain going and re-enables the collider that a reaction
    /// switched off. For dog, duck and horse, random counts idle completions, and each time
    /// Range(4, 7) draws 4, 5 or 6. So Idle_random1 plays after five to seven idles, and from
    /// random = 7 every draw is exceeded.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
			bc.enabled = true;
			this.skg.AnimationState.ClearTracks();
			string first = "Idle";
		if (this.name == "pig" || this.name == "sheep" || this.name == "chook") {
			first = "face_idle";
		}
			Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation (0, first, false);
        if (this.name == "dog" || this.name == "duck" || this.name == "horse")
        {
			random++;
			if (random > UnityEngine.Random.Range (4, 7))
			{
				random = 0;
				Play_Random ();
				// Returns before hooking the idle entry, because Play_Random has already cleared
				// that entry and chains back here on its own.
				return;
			}
        }
        trackEntry.Complete += Play_Idle;
	}

    /// <summary>
    /// Every animal plays the same Idle_random1 clip, then rejoins the idle chain when it
    /// completes.
    /// </summary>
    public void Play_Random()
    {
		this.skg.AnimationState.ClearTracks();
		string name = "Idle_random1";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0,  name , false);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// Starts a walk loop. Each completion of the one-shot walk clip calls the three-argument
	/// overload, which plays the clip again until another Play_ method replaces it.
	/// </summary>
	public void Play_Walk()
    {
		this.skg.AnimationState.ClearTracks();
		string first="Walk";
		if(this.name=="pig" || this.name=="sheep" || this.name=="chook")
		{
			first = "face_walk";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0,  first , false);
		trackEntry.Complete += Play_Walk;
	}

	public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.skg.AnimationState.ClearTracks();
		string first="Walk";
		if(this.name=="pig" || this.name=="sheep" || this.name=="chook")
		{
			first = "face_walk";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0,  first , false);
		trackEntry.Complete += Play_Walk;
	}

	/// <summary>
	/// Turns the collider off for the reaction; it comes back on when the following idle clip
	/// completes. The tip sound's number is Range(101, 1001) % 2 + 2, so 2 or 3. The short sound is
	/// the animal's name plus no.
	/// </summary>
	public void Play_Defeated()
	{
	    bc.enabled = false;
		LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-" + (UnityEngine.Random.Range(101, 1001) % 2 + 2).ToString()+ApkInfo.GetTipsLastName(), 1f, false);
		LearnMiddleCtrl.gInstanse.mSound.PlayShortDefaultAb (this.name + "no", 1f);
		this.skg.AnimationState.ClearTracks();
		string first="Defeated";
		if(this.name=="pig" || this.name=="sheep" || this.name=="chook")
		{
			first = "face_sayno";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0,  first , false);
		trackEntry.Complete += Play_Idle;
	}

	/// <summary>
	/// Follows the same flow as Play_Defeated, with the yes sound and no tip sound, and ends in the
	/// idle chain.
	/// </summary>
	public void Play_Succeed()
	{
	    bc.enabled = false;
		LearnMiddleCtrl.gInstanse.mSound.PlayShortDefaultAb (this.name + "yes", 1f);
		this.skg.AnimationState.ClearTracks();
		string first="Succeed";
		if(this.name=="pig" || this.name=="sheep" || this.name=="chook")
		{
			first = "face_sayyes";
		}
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0,  first , false);
		trackEntry.Complete += Play_Idle;
	}
}
