/*
 * Drives one animal figure whose Spine SkeletonGraphic sits on its first child. Init picks a
 * facing and starts the grow-in, which adds a water overlay for some animals and sizes a
 * BoxCollider from the first child's name prefix. Start plays Click on track 0 and chains idle
 * loops on completion. Separate tracks carry click (2), defeat (3) and success (4). BackInitPos
 * eases the figure back to the position recorded in Start and restores its collider and water.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class PondAnimalObject : MonoBehaviour
{

    private SkeletonGraphic skg { get; set; }
    private Vector3 backPos { get; set; }
    public Vector3 initScale { get; set; }
    private float scale = 1.0f;
    //声音管理器;
    private SoundManager soundMgr { get; set; }
    /// <summary>
    /// backPos is taken here, so BackInitPos returns the figure to wherever it stood when Start
    /// ran.
    /// </summary>
    void Start()
    {
        if(soundMgr == null)
        {
            soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
        }
        backPos = transform.localPosition;
        if (skg == null)
        {
            // The skeleton image itself is set not to receive UI raycasts.
            skg = transform.GetChild(0).GetComponent<SkeletonGraphic>();
            skg.raycastTarget = false;
        }
        TrackEntry _tr = skg.AnimationState.SetAnimation(0, "Click", false);
        _tr.Complete += (Spine.AnimationState _state, int _index, int _count) =>
        {
            PlayIdleAnimation(_state,_index,_count);
        };
    }

    private static Dictionary<string,int> dmf = null;



    public void Init(float _scale = 1.0f)
    {
        scale = _scale;
        // Range(100, 1000) % 4 gives 0 to 3. A result of 0 or 1 mirrors the figure with a 180°
        // turn about Y; for example, 102 % 4 = 2 leaves it unturned.
        int _rotateNumber = UnityEngine.Random.Range(100, 1000) % 4;
        if (_rotateNumber < 2)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        }
        else
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
        StartCoroutine(EnterSceneAnimation());
    }

    IEnumerator EnterSceneAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        initWaterMask();
        float p = 0f;
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        // About 13 steps of 0.02 s ease the scale from zero toward scale. initScale keeps the
        // value actually reached, slightly under the target because the last step lands near i =
        // 0.96.
        for (float i = 0;i <=1f; i+=0.08f)
        {
            p = Mathf.Sin((Mathf.PI * 0.5f) * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one*scale, p);
            yield return wfs;
        }
        initScale = transform.localScale;
        // Objects on layer 12 get no collider.
        if(gameObject.layer != 12)
        {
            InitBoxCollider();
        }
    }

    public IEnumerator BackInitPos()
    {
        yield return new WaitForSeconds(0.1f);
        soundMgr.PlayShort("equalandunequal_sound","ErrorBack", 0.2f);
        // Uses the collider added by InitBoxCollider, which stays disabled during the return and
        // is re-enabled at the end.
        BoxCollider bc = GetComponent<BoxCollider>();
        bc.enabled = false;
        float localX = transform.localPosition.x;
        float backX = backPos.x;
        // Turns the figure toward home, using a 180° Y rotation when home lies to the right in
        // local x.
        if(backX > localX)
        {
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }else
        {
            transform.localRotation = Quaternion.identity;
        }
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        float p = 0f;
        Vector3 _tempPos = Vector3.zero;
        // Each outer step eases toward an intermediate point between the current and home
        // positions. The loop ends early once the figure is within 1 unit, and the assignment
        // after it snaps exactly to home.
        for (float i = 0;i <= 1f; i+=0.08f)
        {
            p = Mathf.Sin((Mathf.PI*0.5f) * i);
            _tempPos = Vector3.Lerp(transform.localPosition, backPos, p);
            for(float j = 0;j <= 1f;j+=0.08f)
            {
                 p = Mathf.Sin((Mathf.PI*0.5f) * j);
                transform.localPosition = Vector3.Lerp(transform.localPosition, _tempPos, p);
            }
            if(Vector3.Distance(transform.localPosition, backPos) < 1f)
            {
                break;
            }
            yield return wfs;
        }
        transform.localPosition = backPos;
        Transform water = transform.Find("water");
        if(water != null)
        {
            water.gameObject.SetActive(true);
        }
        bc.enabled = true;
        // Clearing track 2 ends any click animation still queued there.
        skg.AnimationState.ClearTrack(2);
    }

        /// <summary>
        /// Collider center and size come from a table keyed by the first child's name up to its
        /// first underscore; for example, Cow_1 gives center (31, 315) and size 700×600. Unknown
        /// names get a zero-size box at the origin. An existing BoxCollider is reused.
        /// </summary>
        void InitBoxCollider()
        {
            Vector3 _center = Vector3.zero;
            Vector3 _size = Vector3.zero;
            string _animalName = transform.GetChild(0).name;
            switch(_animalName.Split('_')[0])
            {
                case "Owl":
                    _center = new Vector3(0, 200f, 0);
                    _size = new Vector3(500,400f,0);
                    break;
                case "Pigeon":
                    _center = new Vector3(0,250f,0);
                    _size = new Vector3(400,400,0);
                    break;
                case "Swallow":
                    _center = new Vector3(47,235f,0);
                    _size = new Vector3(500,406,0);
                    break;
                case "Duckling":
                    _center = new Vector3(0,0,0);
                    _size = new Vector3(120,120,0);
                    break;
                case "Goose":
                    _center = new Vector3(0,0,0);
                    _size = new Vector3(400,500,0);
                    break;
                case "Frog":
                    _center = new Vector3(0,0,0);
                    _size = new Vector3(70,100,0);
                    break;
                case "Horse":
                    _center = new Vector3(0f,350f,0f);
                    _size = new Vector3(500,600,0);
                    break;
                case "Sheep":
                    _center = new Vector3(0f,200,0);
                    _size = new Vector3(500,400,0);
                    break;
                case "Cow":
                    _center = new Vector3(31,315,0);
                    _size = new Vector3(700,600,0);
                    break;
                case "Pig":
                    _center = new Vector3(-35,200,0);
                    _size = new Vector3(500,350,0);
                    break;
                case "Chook":
                    _center = new Vector3(0,420,0);
                    _size = new Vector3(600,600,0);
                    break;
                default:
                    break;
            }
            BoxCollider bc = GetComponent<BoxCollider>();
            if(bc == null)
            {
                bc = gameObject.AddComponent<BoxCollider>();
            }

            bc.center = _center;
            bc.size = _size;
        }

    /// <summary>
    /// 初始化水面遮罩
    /// </summary>
    void initWaterMask()
    {
        // Only Goose, Frog and Duckling get a child named water, with a per-animal offset and, for
        // Goose and Duckling, a set size. PlayClickAnimation hides it and BackInitPos shows it
        // again.
        string _animalName = transform.GetChild(0).name;
        Image img = null;
        switch(_animalName.Split('_')[0])
        {
            case "Goose":
                img = UguiMaker.newImage("water",transform,"equalandunequal_sprite","water", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject,transform,"water",new Vector3(0,60,0),Vector3.one);
                img.rectTransform.sizeDelta = new Vector2(600,200);
                break;
            case "Frog":
                img = UguiMaker.newImage("water",transform, "equalandunequal_sprite", "water", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject,transform,"water",new Vector3(0,30,0),Vector3.one);
                break;
            case "Duckling":
                img = UguiMaker.newImage("water", transform, "equalandunequal_sprite", "water", false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, transform, "water", new Vector3(0, 10, 0), Vector3.one);
                img.rectTransform.sizeDelta = new Vector2(100, 20);
                break;
            default:
                break;
        }
    }


    public void PlayClickAnimation()
    {
        Transform water = transform.Find("water");
        if(water != null)
        {
            water.gameObject.SetActive(false);
        }
        // Queued after whatever already plays on track 2 rather than replacing it.
        skg.AnimationState.AddAnimation(2, "Click", false, 0);
    }

    public void PlayDefeatedAnimation()
    {
        // Defeat clears the success track and success clears the defeat track, so a new reaction
        // removes the other. Each also plays a sound named from the lowercased name prefix plus
        // "no" or "yes".
        skg.AnimationState.ClearTrack(4);
        string _animalName = transform.GetChild(0).name.Split('_')[0].ToLower();
        soundMgr.PlayShort("equalandunequal_sound", _animalName + "no", 0.2f);
        skg.AnimationState.AddAnimation(3, "Defeated", false, 0);
    }

    /// <summary>
    /// Clears the click, defeat and success tracks, leaving only the base track.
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
        string _animalName = transform.GetChild(0).name.Split('_')[0].ToLower();
        soundMgr.PlayShort("equalandunequal_sound", _animalName + "yes", 0.2f);
        skg.AnimationState.AddAnimation(4, "Succeed", false, 0);
    }

    /// <summary>
    /// Completion handler for the idle chain. It clears track 2 and queues 2 or 3 Idle plays (Range
    /// % 2 + 2) on the completed track. It then queues one more, whose completion may add another
    /// plus one further entry whose completion calls this method again, so idle repeats
    /// indefinitely.
    /// </summary>
    public void PlayIdleAnimation(Spine.AnimationState _state, int _index, int _count)
    {
        skg.AnimationState.ClearTrack(2);
        //初始一个数
        int random = UnityEngine.Random.Range(0, 1000) % 2 + 2;
        for(int i = 0;i < random; ++i)
        {
            skg.AnimationState.AddAnimation(_index, "Idle", false, 0);
        }
        // With a single name in the array, the random pick always yields Idle.
        string[] _animationNames = new string[]{ "Idle"};
        random = UnityEngine.Random.Range(0, 1000) % _animationNames.Length;
        string _name = _animationNames[random];
        TrackEntry _tr = skg.AnimationState.AddAnimation(_index, _name, false, 0);
        int _number = UnityEngine.Random.Range(0, 1010) % 2;
        _tr.Complete+= (Spine.AnimationState _st,int _ind,int _co) => {
            if(_number == 0)
            {
                _tr = skg.AnimationState.AddAnimation(_ind, _name, false, 0);
            }
            random = UnityEngine.Random.Range(0, 1000) % _animationNames.Length;
            _tr = skg.AnimationState.AddAnimation(_index, _animationNames[random], false, 0);
            _tr.Complete+= (Spine.AnimationState _s,int _id,int _c) => {
                PlayIdleAnimation(_st,_ind,0);
            };
        };
    }

    /// <summary>
    /// The ref flag is copied at call time, so repeating on completion depends on its value then,
    /// not on later changes. Clearing track 0 stops the idle chain before the named animation plays
    /// on track 1.
    /// </summary>
    public void PlaySetAnimation(string _name,ref bool _click)
    {
        bool _cl = _click;
        skg.AnimationState.ClearTrack(0);
        TrackEntry _et = skg.AnimationState.SetAnimation(1,_name,false);
        _et.Complete += (Spine.AnimationState _st, int _ind, int _co) => {
            if(_cl)
            {
                PlaySetAnimation(_name, ref _cl);
            }
        };
    }

}
