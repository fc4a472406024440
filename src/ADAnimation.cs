/*
 * Drives one Spine-animated animal on a UI canvas, and picks its collider, scale and garland
 * offsets by the GameObject's name. Init or SInit starts Idle on track 0, adds a BoxCollider, sets
 * layer 10 and grows the animal from zero to a per-animal scale. SInit also builds two hidden
 * garland images and, about 1.1 seconds later, finds the head bone so LateUpdate can keep both
 * garlands on it. Idle runs as a chain of completion callbacks that every few loops inserts a
 * random animation. Play_Defeated and Play_Succeed break in with a sound and a one-off animation,
 * then hand back to that chain. Siblings such as musicPar, shadowPar, headUp and headDown are
 * looked up under the grandparent transform.
 */
using UnityEngine;
using System.Collections;

public class ADAnimation : MonoBehaviour {
    BoxCollider bc{ get; set; }
    RectTransform flower_up{ get; set; }
    RectTransform flower_down{ get; set; }
    Transform sheepShadow{ get; set; }
    Transform musicPar{ get; set; }
    /// <summary>
    /// Music object hidden by Play_Defeated and shown again by the next idle completion.
    /// </summary>
    Transform m{ get; set; }
    SkeletonGraphic skg{ get; set; }
    /// <summary>
    /// Assigned only at the end of TInit; while it is null, LateUpdate skips SetHead.
    /// </summary>
    Spine.Bone bone_head{ get; set; }
    /// <summary>
    /// Scratch vector that SetHead reuses every frame.
    /// </summary>
    Vector3 bhead = Vector3.zero;
    /// <summary>
    /// Final scale for AnimalScale, set by InitAnimal or SInitAnimal; it stays zero until one of
    /// them runs.
    /// </summary>
    Vector3 target = Vector3.zero; 
    /// <summary>
    /// Counts idle completions since the last random animation.
    /// </summary>
    private int random;
    [HideInInspector]
    public bool isStop = false;

    /// <summary>
    /// Caches the skeleton and the music container once; Play_Defeated needs musicPar.
    /// </summary>
    void OnEnable() {
        if (skg == null) { 
            skg = GetComponent<SkeletonGraphic>(); 
        }
        if (musicPar == null)
        {
            musicPar = transform.parent.parent.Find("musicPar");
        }
    }
    void LateUpdate() {
        // The Init path never sets bone_head, so only SInit animals have garlands that follow the
        // head.
        if(bone_head != null)
            SetHead();
    }

    public void Init() { 
        string anim_name = "Idle";

        // Starts Idle at once; its completion goes to the three-argument Play_Idle, which keeps
        // the idle chain going.
        Spine.TrackEntry _t0 = skg.AnimationState.SetAnimation(0, anim_name, false);
        _t0.Complete += Play_Idle;

        InitAnimal();
        CtrlAnimalScale();

        // Only the sheep has a separate shadow, which the idle and succeed handlers show and hide.
        if (name == "Sheep")
            sheepShadow = this.transform.parent.parent.Find("shadowPar").Find("Sheep");
    }

    /// <summary>
    /// Adds a BoxCollider sized in the skeleton's local units and picks the full-size scale; a name
    /// not in the list gets no collider and a scale of 1.
    /// </summary>
    void InitAnimal() {
        float f = 1;
        switch (name) {
            case "Tortoise":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 300, 0);
                bc.size = new Vector3(400, 600, 0);
                f = 0.3f;
                break;
            case "Fox":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 960, 0);
                bc.size = new Vector3(1000, 1860, 0);
                f = 0.16f;
                break;
            case "Monkey":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 243, 0);
                bc.size = new Vector3(210, 466, 0);
                f = 0.5f;
                break;
            case "Cat":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 1080, 0);
                bc.size = new Vector3(900, 1974, 0);
                f = 0.12f;
                break;
            case "Sheep":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 350, 0);
                bc.size = new Vector3(250, 600, 0);
                f = 0.5f;
                break;
            case "Rabbit":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 313, 0);
                bc.size = new Vector3(250, 626, 0);
                f = 0.5f;
                break;
            case "Duck":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 328, 0);
                bc.size = new Vector3(300, 617, 0);
                f = 0.3f;
                break;
            case "Dog":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 280, 0);
                bc.size = new Vector3(250, 620, 0);
                f = 0.4f;
                break;
            default:
                break;
        }
        target = Vector3.one * f;
        gameObject.layer = 10;
        CtrlAnimalScale();
    }

    /// <summary>
    /// Init for the garland layout; the rest of the setup runs in TInit after a short delay.
    /// </summary>
    public void SInit() {
        string anim_name = "Idle";

        Spine.TrackEntry _t0 = skg.AnimationState.SetAnimation(0, anim_name, false);
        _t0.Complete += Play_Idle;

        StartCoroutine(TInit());
    }
    private IEnumerator TInit() { 
        yield return new WaitForSeconds(0.1f);

        Transform headUp = transform.parent.parent.Find("headUp");
        Transform headDown = transform.parent.parent.Find("headDown");
        Vector3 _scale = SInitFlower();

        // Each garland comes from the asset bundle, is named after the animal and scaled by
        // SInitFlower, and starts hidden, though SetHead still moves it.
        UnityEngine.UI.Image img = UguiMaker.newImage(string.Empty, headUp, "animaldance_sprite", "garland_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, headUp, name, Vector3.zero, _scale);
        flower_up = img.rectTransform;
        img.gameObject.SetActive(false);
        
        img = UguiMaker.newImage(string.Empty, headDown, "animaldance_sprite", "garland_down", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, headDown, name, Vector3.zero, _scale);
        flower_down = img.rectTransform;
        img.gameObject.SetActive(false);


        SInitAnimal();
        CtrlAnimalScale();

        yield return new WaitForSeconds(1);

        // flower_up and flower_down exist before this assignment, so SetHead never runs without
        // them.
        bone_head = skg.Skeleton.FindBone("bang");
    }
    /// <summary>
    /// Width and height scale shared by both garlands; unlisted names keep Vector3.one.
    /// </summary>
    Vector3 SInitFlower() {
        Vector3 _v = Vector3.one;
        switch (name) {
            case "Cat":
                _v = new Vector3(0.9f, 0.6f, 0); break;
            case "Fox":
                _v = new Vector3(1.1f, 0.8f, 0); break;
            case "Monkey":
                _v = new Vector3(0.8f, 0.6f, 0); break;
            case "Rabbit":
                _v = new Vector3(0.7f, 0.7f, 0); break;
            case "Dog":
                _v = new Vector3(0.8f, 0.8f, 0); break;
            case "Duck":
                _v = new Vector3(0.8f, 0.8f, 0); break;
            case "Sheep":
                _v = new Vector3(0.8f, 0.7f, 0); break;
            case "Tortoise":
                _v = new Vector3(0.5f, 0.5f, 0); break;
            default:
                break;
        }
        return _v;
    }
    /// <summary>
    /// Same as InitAnimal but with smaller colliders and scales for the garland layout, e.g. Cat
    /// 0.1 instead of 0.12.
    /// </summary>
    void SInitAnimal() {
        float f = 1;
        switch (name) {
            case "Tortoise":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 300, 0);
                bc.size = new Vector3(400, 600, 0);
                f = 0.25f;
                break;
            case "Fox":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 880, 0);
                bc.size = new Vector3(1000, 1700, 0);
                f = 0.13f;
                break;
            case "Monkey":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 210, 0);
                bc.size = new Vector3(210, 400, 0);
                f = 0.4f;
                break;
            case "Cat":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 900, 0);
                bc.size = new Vector3(900, 1600, 0);
                f = 0.1f;
                break;
            case "Sheep":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 350, 0);
                bc.size = new Vector3(250, 600, 0);
                f = 0.4f;
                break;
            case "Rabbit":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 250, 0);
                bc.size = new Vector3(250, 500, 0);
                f = 0.4f;
                break;
            case "Duck":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 270, 0);
                bc.size = new Vector3(300, 500, 0);
                f = 0.3f;
                break;
            case "Dog":
                bc = this.gameObject.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 250, 0);
                bc.size = new Vector3(250, 500, 0);
                f = 0.4f;
                break;
            default:
                break;
        }
        target = Vector3.one * f;
        gameObject.layer = 10;
        CtrlAnimalScale();
    }

    public void CtrlAnimalScale() { 
        StartCoroutine(AnimalScale());
    }
    /// <summary>
    /// Waits 0.1 seconds, then eases the scale from zero toward target on a quarter sine, waiting
    /// 0.01 seconds between steps.
    /// </summary>
    private IEnumerator AnimalScale() { 
        yield return new WaitForSeconds(0.1f);

        float p = 0;
        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i runs 0, 0.08, ... 0.96, thirteen steps; the last gives sin(0.48π) ≈ 0.995, so the
        // assignment after the loop is what lands exactly on target.
        for (float i = 0; i <= 1f; i += 0.08f) { 
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, target, p);
            yield return wf;
        }
        transform.localScale = target;
        isStop = true;
    }
    /// <summary>
    /// Queues another Idle behind what is on track 0; for the sheep the track is kept, for other
    /// animals it is cleared first.
    /// </summary>
    public void Play_Idle() { 
        Spine.TrackEntry _t0 = null;
        string anim_name = "Idle";
        if (name == "Sheep")
            _t0 = skg.AnimationState.AddAnimation(0, anim_name, false, 0);
        else {
            skg.AnimationState.ClearTracks();
            _t0 = skg.AnimationState.AddAnimation(0, anim_name, false, 0);
        }
        _t0.Complete += Play_Idle;
    }
    /// <summary>
    /// Completion handler for Idle, Defeated and the second Succeed: it shows the sheep shadow and
    /// the music object again, queues the next Idle and counts loops.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount) { 
        if(name != "Sheep")
            skg.AnimationState.ClearTracks();
        else if (sheepShadow != null)
            sheepShadow.gameObject.SetActive(true);
        if (m != null)
            m.gameObject.SetActive(true);
        string anim_name = "Idle";
        Spine.TrackEntry _t0 = skg.AnimationState.AddAnimation(0, anim_name, false, 0);

        random++;
        // Int Random.Range excludes its upper bound, so the threshold is 3 or 4 and is drawn again
        // each time: the counter fires at 4 half the time, else at 5. When it fires, the Idle just
        // queued gets no handler, and Play_Random's entry queued behind it resumes the chain.
        if (random > Random.Range(3, 5)) { 
            random = 0;
            Play_Random();
            return;
        }

        _t0.Complete += Play_Idle;
    }
    /// <summary>
    /// Queues this animal's random animation behind the current one and returns to the idle chain
    /// when it completes.
    /// </summary>
    public void Play_Random() { 
        string anim_name = PlayRandom();
        Spine.TrackEntry _t0 = skg.AnimationState.AddAnimation(0, anim_name, false, 0);
        _t0.Complete += Play_Idle;
    }
    public void Play_Defeated() { 
        // The hidden music object is kept in m so the next idle completion can show it again.
        m = musicPar.Find(name);
        if (m != null)
            m.gameObject.SetActive(false);
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "no");
        skg.AnimationState.ClearTracks();
        string anim_name = "Defeated";
        Spine.TrackEntry _t0 = skg.AnimationState.SetAnimation(0, anim_name, false);
        _t0.Complete += Play_Idle;
    }
    /// <summary>
    /// Succeed plays twice: the first completion goes to the private overload, which restarts it
    /// and then returns to idle. The sheep shadow stays hidden until that idle completion.
    /// </summary>
    public void Play_Succeed() {
        if (name == "Sheep" && sheepShadow != null)
            sheepShadow.gameObject.SetActive(false);
        AnimalDanceCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "yes");
        skg.AnimationState.ClearTracks();
        string anim_name = "Succeed";
        Spine.TrackEntry _t0 = skg.AnimationState.SetAnimation(0, anim_name, false);
        _t0.Complete += Play_Succeed;
    }
    void Play_Succeed(Spine.AnimationState state, int trackIndex, int loopCount) { 
        string anim_name = "Succeed";
        Spine.TrackEntry _t0 = skg.AnimationState.SetAnimation(0, anim_name, false);
        _t0.Complete += Play_Idle;
    }

    private string PlayRandom() {
        string name_anim = string.Empty;
        switch (name) {
            case "Cat":
                // Random.Range(101, 1001) yields 101 to 1000, and % 2 + 1 gives 1 or 2, so the Cat
                // picks Idle_random1 or Idle_random2; the Fox uses % 3 + 1 for 1 to 3.
                name_anim = "Idle_random" + (Random.Range(101, 1001) % 2 + 1).ToString();
                break;
            case "Tortoise":
                name_anim = "Idle";
                break;
            case "Dog":
                name_anim = "Idle";
                break;
            case "Duck":
                name_anim = "Idle";
                break;
            case "Monkey":
                name_anim = "Idle";
                break;
            case "Rabbit":
                name_anim = "Idle";
                break;
            case "Sheep":
                name_anim = "Idle";
                break;
            case "Fox":
                name_anim = "Idle_random" + (Random.Range(101, 1001) % 3+1).ToString();
                break;
            default:
                break;
        }
        return name_anim;
    }

    /// <summary>
    /// Maps the head bone's world position to garland anchor units by multiplying by 1000,
    /// truncating to int and dividing by 100 (20 for the sheep). WorldX 0.4567 gives 456, then
    /// 4.56, or 22.8 for the sheep, before InitHatPos adds the offset.
    /// </summary>
    private void SetHead() {
        bhead.x = (int)(bone_head.WorldX * 1000);
        bhead.y = (int)(bone_head.WorldY * 1000);
        bhead.z = 0;

        float f = 100f;
        if (name == "Sheep")
            f = 20f;
        bhead /= f;

        InitHatPos(ref bhead);
        flower_up.anchoredPosition3D = bhead;
        // Both garlands get the same anchored position, each inside its own parent.
        flower_down.anchoredPosition3D = bhead;
    }
    /// <summary>
    /// Adds a fixed offset per name and facing tag. Fox, Cat, Duck, Dog and Tortoise test for
    /// "forward", while Monkey, Rabbit and Sheep test for "back", so any other tag takes the else
    /// branch.
    /// </summary>
    void InitHatPos(ref Vector3 _h) {
        switch (name) {
            case "Fox":

                if (tag == "forward") {
                    _h.x += -453;
                    _h.y += -195.35f;
                } else { 
                    _h.x += -461.56f;
                    _h.y += 81.66f;
                }
                break;
            case "Cat":
                
                if (tag == "forward") {
                    _h.x += -445.78f;
                    _h.y += -251.25f;
                } else { 
                    _h.x += -445;
                    _h.y += 35.68f;
                }
                break;
            case "Monkey":
                
                if (tag == "back") {
                    // A monkey facing back mirrors the bone x before its offset is added.
                    _h.x = -_h.x;
                    _h.x += 101.1f;
                    _h.y += 20;
                } else { 
                    _h.x += -111.8f;
                    _h.y += 22;
                }
                break;
            case "Rabbit":
        
                if (tag == "back") {
                    _h.x += 120.42f;
                    _h.y += 38.7f;
                } else { 
                    _h.x += -131.62f;
                    _h.y += 40.72f;
                }

                break;
            case "Duck":
                
                if (tag == "forward") {
                    _h.x += 445.2f;
                    _h.y += 113;
                } else { 
                    _h.x += 447.54f;
                    _h.y += -171.83f;
                }
                break;
            case "Dog":
                
                if (tag == "forward") {
                    _h.x += 445.6f;
                    _h.y += 153.6f;
                } else { 
                    _h.x += 443.95f;
                    _h.y += -161.5f;
                }
                break;
            case "Sheep":
                if (tag == "back") {
                    _h.x += -460.26f;
                    _h.y += -370.5f;
                }
                else {
                    _h.x += -420.26f;
                    _h.y += -270.5f;
                }
                break;
            case "Tortoise":
                
                if (tag == "forward") {
                    _h.x += -448.56f;
                    _h.y += -156.91f;
                } else { 
                    _h.x += -452.58f;
                    _h.y += -186.91f;
                }
                break;
            default:
                break;
        }
    }
}
