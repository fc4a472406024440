/*
 * Drives one animal made of a Spine SkeletonGraphic whose parent object holds the position and
 * BoxCollider. Init picks a random facing and starts a grow-in coroutine that, once finished,
 * records initScale and sizes the parent's collider from the name prefix before the first
 * underscore, using a second table for objects on layer 12. Start takes the shared SoundManager
 * from EqualAndUnequalCtrl, records the parent's start position and plays Click on track 0, whose
 * completion starts a self-renewing idle chain. Click, defeat, success and set animations go on
 * tracks 2, 3, 4 and 1, layered over track 0.
 */
using DG.Tweening;
using LitJson;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimalObject : MonoBehaviour
{
    private static Dictionary<string, int> dmc;

    private static Dictionary<string, int> dmd;

    /// <summary>
    /// Target uniform scale for the grow-in animation; Init sets it before EnterSceneAnimation
    /// reads it.
    /// </summary>
    private float scale = 1f;

    private SkeletonGraphic skg
    {
        get;
        set;
    }

    /// <summary>
    /// Parent's localPosition captured in Start; BackInitPos moves the parent back here.
    /// </summary>
    private Vector3 backPos
    {
        get;
        set;
    }

    /// <summary>
    /// Local scale reached at the end of EnterSceneAnimation; it holds its default until that
    /// coroutine finishes.
    /// </summary>
    public Vector3 initScale
    {
        get;
        set;
    }

    private SoundManager soundMgr
    {
        get;
        set;
    }

    private void Start()
    {
        if (soundMgr == null)
        {
            // Relies on EqualAndUnequalCtrl.Awake having created mSound before any animal starts.
            soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
        }
        // Recorded once, so the return target is wherever the parent sat when this component first
        // ran.
        backPos = base.transform.parent.localPosition;
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
            skg.raycastTarget = false;
        }
        // Track 0 plays Click once; its Complete handler hands track 0 to the idle chain with
        // _index 0.
        Spine.TrackEntry clickEntry = skg.AnimationState.SetAnimation(0, "Click", false);
        clickEntry.Complete += delegate (Spine.AnimationState _state, int _index, int _count)
        {
            PlayIdleAnimation(_state, _index, _count);
        };
    }

    public void Init(float _scale = 1f, bool isOnPlane = false)
    {
        scale = _scale;
        // Integer Range excludes the max, so 100..999 gives 900 values, 225 for each remainder 0
        // to 3; num below 2 (exactly half the values) mirrors the animal around Y.
        int num = UnityEngine.Random.Range(100, 1000) % 4;
        if (num < 2)
        {
            base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        }
        else
        {
            base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
        StartCoroutine(EnterSceneAnimation());
    }

    private IEnumerator EnterSceneAnimation()
    {
        yield return new WaitForSeconds(0.01f);
        float p = 0f;
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        // i takes 0, 0.08 … 0.96, which is 13 steps or about 0.26 s at 0.02 s each; sin eases out,
        // and the last p is sin(1.508), about 0.998, so initScale ends just under scale.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(1.57079637f * i);
            base.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * scale, p);
            yield return wfs;
        }
        initScale = base.transform.localScale;
        // Layer 12 selects the alternate collider table; every other layer uses the default one.
        if (base.gameObject.layer != 12)
        {
            InitBoxCollider();
        }
        else
        {
            InitPlaneBoxCollider();
        }
    }

    /// <summary>
    /// Needs Start to have set soundMgr, backPos and skg, and a BoxCollider already on the parent
    /// from the collider setup.
    /// </summary>
    public IEnumerator BackInitPos()
    {
        yield return new WaitForSeconds(0.1f);
        soundMgr.PlayShort("equalandunequal_sound", "ErrorBack", 0.2f);
        BoxCollider bc = base.transform.parent.GetComponent<BoxCollider>();
        // The parent's collider stays off for the whole return and is re-enabled only after the
        // final snap.
        bc.enabled = false;
        float localX = base.transform.localPosition.x;
        float backX = backPos.x;
        // Faces the animal toward backPos: a target with larger x gets the 180° Y rotation, as in
        // Init.
        if (backX > localX)
        {
            base.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            base.transform.localRotation = Quaternion.identity;
        }
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        float p = 0f;
        Vector3 _tempPos = Vector3.zero;
        // Each outer step pulls the parent toward an eased point between its current position and
        // backPos; the loop stops early once within 1 unit, otherwise after the 13 values of i.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(1.57079637f * i);
            _tempPos = Vector3.Lerp(base.transform.parent.localPosition, backPos, p);
            for (float j = 0f; j <= 1f; j += 0.08f)
            {
                p = Mathf.Sin(1.57079637f * j);
                base.transform.parent.localPosition = Vector3.Lerp(base.transform.parent.localPosition, _tempPos, p);
            }
            if (!(Vector3.Distance(base.transform.parent.localPosition, backPos) >= 1f))
            {
                break;
            }
            yield return wfs;
        }
        // The snap removes any leftover gap, then track 2, where clicks are queued, is cleared.
        base.transform.parent.localPosition = backPos;
        bc.enabled = true;
        skg.AnimationState.ClearTrack(2);
    }

    /// <summary>
    /// Name prefix before the first '_' picks the box, e.g. "Goose_2" gives center (0,300,0) and
    /// size (400,500,0); an unmatched prefix leaves both zero. The collider sits on the parent,
    /// added if absent and reused otherwise.
    /// </summary>
    private void InitBoxCollider()
    {
        Vector3 center = Vector3.zero;
        Vector3 size = Vector3.zero;
        switch (base.name.Split('_')[0])
        {
            case "Owl":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(80f, 70f, 0f);
                break;
            case "Pigeon":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(80f, 40f, 0f);
                break;
            case "Swallow":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(80f, 40f, 0f);
                break;
            case "Duckling":
                center = new Vector3(0f, 75f, 0f);
                size = new Vector3(120f, 120f, 0f);
                break;
            case "Goose":
                center = new Vector3(0f, 300f, 0f);
                size = new Vector3(400f, 500f, 0f);
                break;
            case "Frog":
                center = new Vector3(0f, 60f, 0f);
                size = new Vector3(70f, 100f, 0f);
                break;
            case "Horse":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(100f, 70f, 0f);
                break;
            case "Sheep":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(100f, 60f, 0f);
                break;
            case "Cow":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(100f, 80f, 0f);
                break;
            case "Pig":
                center = new Vector3(10f, 40f, 0f);
                size = new Vector3(90f, 40f, 0f);
                break;
            case "Chook":
                center = new Vector3(0f, 60f, 0f);
                size = new Vector3(100f, 60f, 0f);
                break;
        }
        BoxCollider boxCollider = base.transform.parent.GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = base.transform.parent.gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.center = center;
        boxCollider.size = size;
    }

    /// <summary>
    /// Same lookup as InitBoxCollider for layer 12 objects; only Pigeon, Duckling, Goose and Frog
    /// get different boxes here.
    /// </summary>
    private void InitPlaneBoxCollider()
    {
        Vector3 center = Vector3.zero;
        Vector3 size = Vector3.zero;
        switch (base.name.Split('_')[0])
        {
            case "Owl":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(80f, 70f, 0f);
                break;
            case "Pigeon":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(80f, 80f, 0f);
                break;
            case "Swallow":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(80f, 40f, 0f);
                break;
            case "Duckling":
                center = new Vector3(0f, 20f, 0f);
                size = new Vector3(60f, 60f, 0f);
                break;
            case "Goose":
                center = new Vector3(0f, 30f, 0f);
                size = new Vector3(100f, 70f, 0f);
                break;
            case "Frog":
                center = new Vector3(0f, 60f, 0f);
                size = new Vector3(100f, 80f, 0f);
                break;
            case "Horse":
                center = new Vector3(0f, 40f, 0f);
                size = new Vector3(100f, 70f, 0f);
                break;
            case "Sheep":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(100f, 60f, 0f);
                break;
            case "Cow":
                center = new Vector3(0f, 50f, 0f);
                size = new Vector3(100f, 80f, 0f);
                break;
            case "Pig":
                center = new Vector3(10f, 40f, 0f);
                size = new Vector3(90f, 40f, 0f);
                break;
            case "Chook":
                center = new Vector3(0f, 60f, 0f);
                size = new Vector3(100f, 60f, 0f);
                break;
        }
        BoxCollider boxCollider = base.transform.parent.GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = base.transform.parent.gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.center = center;
        boxCollider.size = size;
    }

    /// <summary>
    /// Queues Click on track 2 after anything already there, layering over the idle track;
    /// BackInitPos and the idle methods clear this track.
    /// </summary>
    public void PlayClickAnimation()
    {
        skg.AnimationState.AddAnimation(2, "Click", false, 0f);
    }

    /// <summary>
    /// Tracks 3 and 4 hold defeat and success, and each of these methods clears the other's track
    /// before queuing its own. The sound clip is the lowercased name prefix plus "no", e.g. "Owl_1"
    /// gives "owlno".
    /// </summary>
    public void PlayDefeatedAnimation()
    {
        skg.AnimationState.ClearTrack(4);
        string text = base.name.Split('_')[0].ToLower();
        soundMgr.PlayShort("equalandunequal_sound", text + "no", 0.2f);
        skg.AnimationState.AddAnimation(3, "Defeated", false, 0f);
    }

    /// <summary>
    /// Drops the click, defeat and success overlays, leaving tracks 0 and 1 as they are.
    /// </summary>
    public void PlayIdleAnimation()
    {
        skg.AnimationState.ClearTrack(2);
        skg.AnimationState.ClearTrack(3);
        skg.AnimationState.ClearTrack(4);
    }

    public void PlaySucceedAnimation()
    {
        skg.AnimationState.ClearTrack(3);
        string text = base.name.Split('_')[0].ToLower();
        soundMgr.PlayShort("equalandunequal_sound", text + "yes", 0.2f);
        skg.AnimationState.AddAnimation(4, "Succeed", false, 0f);
    }

    /// <summary>
    /// Idle chain on track _index: clears track 2, queues 2 or 3 Idle plays, then one more picked
    /// from _animationNames. When that one completes, a flag drawn once per call (1010 values, 505
    /// of them even) may queue an extra copy, then one more entry is queued whose completion calls
    /// this method again, so the chain keeps renewing itself.
    /// </summary>
    public void PlayIdleAnimation(Spine.AnimationState _state, int _index, int _count)
    {
        skg.AnimationState.ClearTrack(2);
        int num = UnityEngine.Random.Range(0, 1000) % 2 + 2;
        for (int i = 0; i < num; i++)
        {
            skg.AnimationState.AddAnimation(_index, "Idle", false, 0f);
        }
        // Only one name, so the random pick below always yields "Idle".
        string[] _animationNames = new string[1]
        {
            "Idle"
        };
        num = UnityEngine.Random.Range(0, 1000) % _animationNames.Length;
        string animalName = _animationNames[num];
        Spine.TrackEntry tr = skg.AnimationState.AddAnimation(_index, animalName, false, 0f);
        int number = UnityEngine.Random.Range(0, 1010) % 2;
        tr.Complete += delegate (Spine.AnimationState _st, int _ind, int _co)
        {
            if (number == 0)
            {
                tr = skg.AnimationState.AddAnimation(_ind, animalName, false, 0f);
            }
            num = UnityEngine.Random.Range(0, 1000) % _animationNames.Length;
            tr = skg.AnimationState.AddAnimation(_index, _animationNames[num], false, 0f);
            tr.Complete += delegate (Spine.AnimationState _s, int _id, int _c)
            {
                PlayIdleAnimation(_st, _ind, 0);
            };
        };
    }

    /// <summary>
    /// Clears track 0 and plays _name once on track 1. _click is copied into isclicked at call
    /// time; the Complete handler replays _name only if that copy was true, and later changes to
    /// the caller's variable have no effect.
    /// </summary>
    public void PlaySetAnimation(string _name, ref bool _click)
    {
        bool isclicked = _click;
        skg.AnimationState.ClearTrack(0);
        Spine.TrackEntry entry = skg.AnimationState.SetAnimation(1, _name, false);
        entry.Complete += delegate (Spine.AnimationState _st, int _ind, int _co)
        {
            if (isclicked)
            {
                PlaySetAnimation(_name, ref isclicked);
            }
        };
    }
}
