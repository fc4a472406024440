/*
 * Drives one animal built on a Spine SkeletonGraphic. It runs an idle loop that now and then
 * breaks into a random animation, plays defeated and succeed reactions with voice tips, and
 * dresses the animal in a hat and shoes. The wearing coroutines place UI images and then look up
 * Spine bones. Once a bone field is set, Update copies that bone's world position into the
 * matching RectTransforms every frame, so the item follows the animation. The animal kind comes
 * from the object name split on underscores, and it selects offsets, scales, animations and sound
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class GAnimal : MonoBehaviour
{
    /// <summary>
    /// Cached in Start, and used by every Play_ method and bone lookup, so none of them may run
    /// before Start.
    /// </summary>
    SkeletonGraphic skg { get; set; }
    /// <summary>
    /// The bone fields stay null until a wearing coroutine finds them, and Update uses a non-null
    /// bone as the switch that turns on following for that item.
    /// </summary>
    Bone bone_left { get; set; }
    Bone bone_right { get; set; }
    Bone bone_head { get; set; }

    /// <summary>
    /// Counts idle cycles since the last random animation; Play_Idle increments it and resets it to
    /// zero when it reaches a freshly drawn threshold.
    /// </summary>
    int random;
    /// <summary>
    /// Set to true at the end of WearShoes, and read by Play_Defeated to choose which tip to play.
    /// </summary>
    [HideInInspector]
    public bool isWearShoes;
    /// <summary>
    /// Set to true at the end of Wearhat; once it is true, Play_Defeated plays no tip for an animal
    /// that also wears shoes.
    /// </summary>
    [HideInInspector]
    public bool isWearHat;

    void Start()
    {
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
            // The modulo turns a random float into a start delay between 0 and 0.8 seconds. For
            // example, 500.3 % 0.8 = 0.3, so the first Idle is queued 0.3 seconds later.
            TrackEntry te = skg.AnimationState.AddAnimation(0, "Idle", false, UnityEngine.Random.Range(100.1f,1001.8f)%0.8f);
            // Completion of this first Idle enters Play_Idle, which re-queues Idle after each run
            // and so keeps the idle loop going.
            te.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) => { Play_Idle(state, trackIndex, loopCount); };
        }

        if (bc == null)
        {
            bc = GetComponent<BoxCollider>();
        }
    }

    #region 需要获取的坐标变量
    RectTransform hat { get; set; }
    RectTransform L_back { get; set; }
    RectTransform L_forward { get; set; }
    RectTransform R_back { get; set; }
    RectTransform R_forward { get; set; }
    BoxCollider bc { get; set; }
    /// <summary>
    /// Reused buffers for the per-frame bone-to-UI conversion in SetHead, SetLeftFoot and
    /// SetRightFoot.
    /// </summary>
    Vector3 bleft = Vector3.zero;
    Vector3 bright = Vector3.zero;
    Vector3 bhead = Vector3.zero;
    #endregion

    void Update()
    {
        
        // Each setter runs only after its bone has been found. The wearing coroutines assign the
        // RectTransforms first, so a non-null bone always has targets to move.
        if (bone_head != null)
        {
            SetHead();
        }
        if (bone_left != null)
        {
            SetLeftFoot();
        }
        if (bone_right != null)
        {
            SetRightFoot();
        }
    }

    #region	Init

    /// <summary>
    /// 初始化动画
    /// </summary>
    public void Init()
    {
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Grows the parent from zero to full scale after a 0.1 second pause. It uses a sine curve, so
    /// the growth is fast at first and slows near the end.
    /// </summary>
    IEnumerator TInit()
    {
        Vector3 show = Vector3.one;
        Vector3 hide = Vector3.zero;

        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i takes the values 0, 0.08, ... 0.96, which is 13 steps of at least 0.01 seconds each.
        // The last step gives p = sin(0.48π) ≈ 0.998.
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.parent.localScale = Vector3.Lerp(hide, show, p);
            yield return wf;
        };

        // Snaps to exactly one because the loop ends just short of full scale.
        transform.parent.localScale = Vector3.one;
        yield break;
    }

    #endregion

    /// <summary>
    /// Restarts Idle on track 0 from the setup pose and re-subscribes itself to its completion, so
    /// the idle loop continues without end.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        skg.Skeleton.SetToSetupPose();

        string name = "Idle";
        TrackEntry te = skg.AnimationState.AddAnimation(0, name, false, 0);
        random++;
        // Range(101, 1001) % 7 + 2 gives a threshold from 2 to 8. For example, 500 % 7 = 3 gives r
        // = 5, so the random animation starts once the counter reaches 5.
        int r = (UnityEngine.Random.Range(101, 1001)) % 7+2;
        if (random >= r)
        {
            random = 0;
            Play_Random();
        }
        te.Complete += Play_Idle;
    }
    /// <summary>
    /// Plays Idle_random1, or for the hen a choice of Idle_random1 or Idle_random2, and returns to
    /// the idle loop through Play_Idle on completion.
    /// </summary>
    public void Play_Random()
    {
        skg.AnimationState.ClearTracks();
        skg.Skeleton.SetToSetupPose();

        int r = 1;
        string name = "Idle_random";
        // The object name must have at least two underscore-separated parts, or indexing [1]
        // throws.
        if (this.name.Split('_')[1] == "hen")
        {
            // % 2 + 1 gives 1 or 2, which is appended to the animation name.
            r = (UnityEngine.Random.Range(1010, 1001)) % 2 + 1;
            name += r.ToString();
        }
        else
        {
            name += r.ToString();
        }
        
        var te = skg.AnimationState.SetAnimation(0, name, false);
        te.Complete+=Play_Idle;
    }
    /// <summary>
    /// Plays Defeated along with a short sound named after the animal kind plus "no". It then
    /// chooses a tip from the wearing state: a numbered tip when no shoes are on, and a tip picked
    /// by comparing hat and animal name parts when there are shoes but no hat. It plays no tip when
    /// a hat is already worn.
    /// </summary>
    public void Play_Defeated(string _hatname= null)
    {
        skg.AnimationState.ClearTracks();
        skg.Skeleton.SetToSetupPose();

        string name = "Defeated";
        var te = skg.AnimationState.SetAnimation(0, name, false);
        te.Complete += Play_Idle;

        // Yields 2 or 3, which becomes the tip number when no shoes are worn.
        int r = (UnityEngine.Random.Range(101, 1001)) % 2 + 2;

        GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name.Split('_')[1]+"no");

        if (!isWearShoes)
        {
            GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-" + r+ ApkInfo.GetTipsLastName());
        }
        else if(isWearShoes)
        {
            if (isWearHat)
            {
                return;
            }
            else
            {
                // Without a hat name there is nothing to compare, so no tip plays.
                if (_hatname == null)
                    return;
                // Compares the third underscore-separated parts of the hat name and the animal
                // name, so both names need at least three parts.
                string h = _hatname.Split('_')[2];
                string t = this.name.Split('_')[2];
                if (h != t)
                {
                    if (t == "man")
                    {
                        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-8" + ApkInfo.GetTipsLastName());
                    }
                    else
                    {
                        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-13" + ApkInfo.GetTipsLastName());
                    }
                }
                else
                {
                    GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-7" + ApkInfo.GetTipsLastName());
                }
            }
        }
    }
    public void Play_Succeed()
    {
        skg.AnimationState.ClearTracks();
        skg.Skeleton.SetToSetupPose();
        string name = "Succeed";
        var te = skg.AnimationState.SetAnimation(0, name, false);
        te.Complete += Play_Idle;
    }

    #region 换帽子

    /// <summary>
    /// 换帽子
    /// </summary>
    public void WearhatCtrl(Transform _hat)
    {
        // Turns off the hat's collider so it gets no further hits, then starts the wearing
        // coroutine and plays tip 10, 11 or 12 (Range % 3 + 10).
        var bc = _hat.GetComponent<BoxCollider>();
        bc.enabled = false;

        StartCoroutine(Wearhat(_hat));

        int r = (UnityEngine.Random.Range(101, 1001)) % 3 + 10;

        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-" + r + ApkInfo.GetTipsLastName());
    }

    /// <summary>
    /// Scales the hat to 1.6 and zeroes its anchored position. It then hands the hat to SetHead
    /// through the Cap bone, plays Succeed, shows the star effect and reports completion to GAS.
    /// </summary>
    IEnumerator Wearhat(Transform _hat)
    {
        yield return new WaitForSeconds(0.02f);
        _hat.localScale = Vector3.one * 1.6f;

        Vector3 pos = Vector3.zero;
        RectTransform rt = _hat.GetComponent<RectTransform>();
        rt.anchoredPosition3D = pos;
        hat = _hat.GetComponent<RectTransform>();

        // Assigned after hat, so the first Update that calls SetHead already has a RectTransform
        // to move.
        bone_head = skg.Skeleton.FindBone("Cap");

        Play_Succeed();

        // Looks up the effect object that WearShoes creates under the same parent, so shoes must
        // be worn before the hat.
        Transform effect = transform.parent.Find("effect");
        if (this.name.Split('_')[1] == "sheep")
        {
            // For the sheep, the effect is moved under the sheep_bowknot_woman child and sits 24
            // units above that child's origin.
            Transform parent= transform.parent.Find("sheep_bowknot_woman");
            effect.SetParent(parent);
            effect.localPosition = new Vector3(0, 24,0);
        }
        else
        {
            effect.localPosition = InitHatPos();
        }
        effect.localScale = Vector3.one;

        var ps = effect.GetComponent<ParticleSystem>();
        // Starts the particles and their sound only if they are not already playing, so they do
        // not restart.
        if (!ps.isPlaying)
        {
            GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("stareffect", 0.8f);
            ps.Play();
        }

        isWearHat = true;

        GroomAnimalCtrl.gInstanse.GAS.FinishWearHat();
        yield break;
    }

    /// <summary>
    /// 特效
    /// </summary>
    Vector3 InitHatPos()
    {
        // 获取动物名称
        string fullname = this.name.Split('_')[1];

        // Used as a local position for the effect; only y is set per animal, and unknown animals
        // get the zero vector.
        Vector3 scale = Vector3.zero;
        switch (fullname)
        {
            case "hen":
                scale.y = 450;
                break;
            case "bear":
                scale.y = 600;
                break;
            case "sheep":
                scale.y = 600;
                break;
            case "tiger":
                scale.y = 610;
                break;
            default:
                break;
        }
        return scale;
    }

    #endregion

    #region 换鞋子

    /// <summary>
    /// 换鞋子
    /// </summary>
    /// <param name="shoes"></param>
    public void WearShoesCtrl(string shoes)
    {
        // Yields tip 4 or 5, played with the animal's "yes" short sound before the shoes appear.
        int r = (UnityEngine.Random.Range(101, 1001)) % 2 + 4;

        GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb(this.name.Split('_')[1] + "yes");
        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-" + r + ApkInfo.GetTipsLastName());

        StartCoroutine(WearShoes(shoes));
    }

    IEnumerator WearShoes(string _shoes)
    {
        // The shoes name needs at least three parts. For example, "x_red_hen" gives the sprite
        // prefix "red_hen" and, because part 2 is "hen", a scale of 1.5 instead of 1.3.
        string[] shoe = _shoes.Split('_');
        string shoes = shoe[1] + "_" + shoe[2];
        yield return new WaitForSeconds(0.02f);
        Vector3 scale = Vector3.one * 1.3f;
        if (shoe[2].Equals("hen"))
        {
            scale = Vector3.one * 1.5f;
        }

        #region new
        // Creates four shoe images from the sprite prefix: a back pair with the suffixes left1 and
        // right1, and a front pair with left2 and right2.
        Image left_back = UguiMaker.newImage("shoes_left1", this.transform.parent, "groomanimal_sprite", shoes + "_left1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(left_back.gameObject, this.transform.parent, "shoes_left1", Vector3.zero, scale);

        Image right_back = UguiMaker.newImage("shoes_right1", this.transform.parent, "groomanimal_sprite", shoes + "_right1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(right_back.gameObject, this.transform.parent, "shoes_right1", Vector3.zero, scale);

        // Puts the back shoes at sibling indices 1 and 2 and the animal at 3. The front shoes,
        // created afterwards, come after the animal in the sibling list, so UGUI draws them over
        // it.
        left_back.transform.SetSiblingIndex(1);
        right_back.transform.SetSiblingIndex(2);

        this.transform.SetSiblingIndex(3);

        Image left_forward = UguiMaker.newImage("shoes_left2", this.transform.parent, "groomanimal_sprite", shoes + "_left2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(left_forward.gameObject, this.transform.parent, "shoes_left2", Vector3.zero, scale);

        Image right_forward = UguiMaker.newImage("shoes_right2", this.transform.parent, "groomanimal_sprite", shoes + "_right2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(right_forward.gameObject, this.transform.parent, "shoes_right2", Vector3.zero, scale);
        #endregion

              
        Play_Succeed();

        // This instance is given the name "effect", which is the name Wearhat later looks up with
        // Find.
        GameObject effect = ResManager.GetPrefab("groomanimal_prefab", "effect_star", transform.parent);
        UguiMaker.InitGameObj(effect, transform.parent, "effect", Vector3.zero, Vector3.one);
        var ps = effect.GetComponent<ParticleSystem>();
        if (!ps.isPlaying)
        {
            GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("stareffect", 0.8f);
            ps.Play();
        }

        isWearShoes = true;

        // The RectTransforms are stored before the leg bones are found, so Update never moves a
        // bone's targets before they exist.
        L_back = left_back.rectTransform;
        L_forward = left_forward.rectTransform;
        R_back = right_back.rectTransform;
        R_forward = right_forward.rectTransform;
        if(this.name.Split('_')[1] == "sheep")
        {
            bone_right = skg.Skeleton.FindBone("R_leg");
            bone_left = skg.Skeleton.FindBone("L_leg");
        }
        else
        {
            bone_left = skg.Skeleton.FindBone("L_leg");
            bone_right = skg.Skeleton.FindBone("R_leg");
        }
        // Reports completion to GAF once the shoes are in place and following the legs.
        GroomAnimalCtrl.gInstanse.GAF.FinishWearShoes();
        yield break;
    } 

    void HatScale(Transform _hat)
    {
        // 获取动物名称
        string fullname = this.name.Split('_')[1];

        float _scale = 1f;
        switch (fullname)
        {
            case "bear":
                _scale = 1.5f;
                break;
            case "tiger":
                _scale = 1.7f;
                break;
            case "sheep":
                _scale = 1.7f;
                break;
            case "hen":
                _scale = 1.3f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds a per-animal offset to the Cap bone position so the hat sits where it should on each
    /// animal; unknown animals get no offset.
    /// </summary>
    void InitHatPos(ref Vector3 _h)
    {
        // 获取动物名称
        string fullname = this.name.Split('_')[1];

        switch (fullname)
        {
            case "bear":
                _h.y += 30;
                break;
            case "tiger":
                _h.y +=36.54f;
                break;
            case "sheep":
                _h.x += -22.22f;
                _h.y += 8.58f;
                break;
            case "hen":
                _h.y += 18.56f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adjusts the left leg position per animal; the hen and tiger mirror x. For a hen with x = 100
    /// and y = 50, the result is x = -124.86 and y = 68.62.
    /// </summary>
    void InitShoesPosLeft(ref Vector3 _l)
    {
        // 获取动物名称
        string fullname = this.name.Split('_')[1];

        switch (fullname)
        {
            case "sheep":
                _l.x = _l.x-0.54f;
                _l.y = _l.y+0.01f;
                break;

            case "hen":
                _l.x = -_l.x - 24.86f;
                _l.y +=  18.62f;
                break;

            case "tiger":
                _l.x = -_l.x;
                _l.y = _l.y - 25;
                break;
            case "bear":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same idea for the right leg. For a tiger with x = 40 and y = 10, the result is x = -40 and y
    /// = -15.
    /// </summary>
    void InitShoesPosRight(ref Vector3 _r)
    {
        // 获取动物名称
        string fullname = this.name.Split('_')[1];

        switch (fullname)
        {
            case "sheep":
                _r.x = _r.x + 0.1f;
                _r.y += 0.01f;
                break;
            case "hen":
                _r.x = -_r.x + 11.22f;
                _r.y += 18.32f;
                break;
            case "tiger":             
                _r.x = -_r.x;
                _r.y = _r.y - 25 ;
                break;
            case "bear":
                break;
            default:
                break;
        }
    }

    #endregion


    #region	坐标获取赋值
    /// <summary>
    /// Converts bone world coordinates to anchored units by multiplying by 100, keeping two
    /// decimals through truncation. For example, WorldX 1.23456 becomes (int)12345.6 = 12345, and
    /// 12345 / 100 = 123.45. The per-animal offset is added before the hat is placed.
    /// </summary>
    void SetHead()
    {
        bhead.x = (int)(bone_head.WorldX * 10000);
        bhead.y = (int)(bone_head.WorldY * 10000);
        bhead.z = 0;
        bhead /=100;
        InitHatPos(ref bhead);
        hat.anchoredPosition3D = bhead;
    }
    /// <summary>
    /// Places both left shoe images at the same computed point, so the back and front halves stay
    /// aligned.
    /// </summary>
    void SetLeftFoot()
    {
        bleft.x = (int)(bone_left.WorldX * 10000);
        bleft.y = (int)(bone_left.WorldY * 10000);
        bleft.z = 0;
        bleft /= 100;

        InitShoesPosLeft(ref bleft);

        L_back.anchoredPosition3D = bleft;
        L_forward.anchoredPosition3D = bleft;
    }
    /// <summary>
    /// Places both right shoe images at the same point, using the same conversion as the left foot.
    /// </summary>
    void SetRightFoot()
    {
        bright.x = (int)(bone_right.WorldX * 10000);
        bright.y = (int)(bone_right.WorldY * 10000);
        bright.z = 0;
        bright /= 100;

        InitShoesPosRight(ref bright);

        R_back.anchoredPosition3D = bright;
        R_forward.anchoredPosition3D = bright;
    }
    #endregion
}
