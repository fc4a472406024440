/*
 * Runs a tree-and-birds counting round for the equal and unequal game. A random bird is picked,
 * and 3 to 5 of it sit on shadows at the bottom. The same number sit at shuffled tree perches,
 * with one empty dash per tree bird below. Update lets the player drag tree birds onto dashes, and
 * each drop starts TCheck. Once every dash holds a bird, TCheck pulses and counts both groups
 * aloud, then says whether they are equal. The first round has matching counts and ends in Reset,
 * which rebuilds the scene through Init; later rounds have unequal counts and report to
 * EqualAndUnequalCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TreeScene : MonoBehaviour
{
    /// <summary>
    /// Animals not yet used; each round removes its pick, so successive rounds show different
    /// birds.
    /// </summary>
    private List<string> animals;
    /// <summary>
    /// Set by Reset and cleared by TInit, so Update ignores input while one round is torn down and
    /// the next is built.
    /// </summary>
    private bool over;
    /// <summary>
    /// True only for the first round: it keeps the shadow count equal to the tree count and makes
    /// TCheck call Reset instead of finishing.
    /// </summary>
    private bool isFirst = true;

    private RawImage BG { get; set; }
    private Transform animalParent { get; set; }
    /// <summary>
    /// Tree bird being dragged, null when nothing is held.
    /// </summary>
    private Transform mSelect { get; set; }
    private SoundManager soundMgr { get; set; }
    /// <summary>
    /// Pointer position from the previous drag frame; it starts at zero, which suppresses the drag
    /// sound on the very first drag frame.
    /// </summary>
    private Vector3 lastPos { get; set; }
    /// <summary>
    /// Scale of the selected bird before it was enlarged 1.3×, restored on release.
    /// </summary>
    private Vector3 initScale { get; set; }
    private Image hand { get; set; }

    /// <summary>
    /// Creates the background only once, so repeated calls from Reset reuse it; the rest of the
    /// setup runs in TInit after a short delay.
    /// </summary>
    public void Init()
    {
        if (BG == null)
        {
            BG = UguiMaker.newRawImage("bg", transform, "equalandunequal_texture", "tree_bg", false);
        }

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        string _animal = string.Empty;
        over = false;
        // The pool is filled once; later rounds keep whatever earlier rounds left.
        if (animals == null)
        {
            animals = new List<string>();
            animals.Add(AnimalNamesEnum_tree.Swallow.ToString());
            animals.Add(AnimalNamesEnum_tree.Owl.ToString());
            animals.Add(AnimalNamesEnum_tree.Pigeon.ToString());
        }
        if (soundMgr == null)
        {
            soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
        }

        // Picks a remaining animal; with three left, 0 to 999 modulo 3 gives index 0, 1 or 2, e.g.
        // 500 % 3 = 2.
        int index = Random.Range(0, 1000) % animals.Count;
        _animal = animals[index];
        animals.RemoveAt(index);
        // Chinese and other languages use different spoken sequences; the non-Chinese animal clip
        // also carries the suffix from GetTipsLastName.
        if (ApkInfo.IsChinese())
            soundMgr.PlayTipList(new List<string>() { "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound"},
                new List<string>() { "相等与不相等关卡1引导语5", _animal.ToLower(), "相等与不相等关卡1引导语7"}, true);
        else
            soundMgr.PlayTipList(new List<string>() { "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound" },
                new List<string>() { "Equal & unequal 1 Guide language 4", _animal.ToLower() + ApkInfo.GetTipsLastName(), "Equal & unequal 1 Guide language 5", "Equal & unequal 1 Guide language 7" }, true);
        StartCoroutine(InitAnimals(_animal));
    }

    IEnumerator InitAnimals(string _name)
    {
        yield return new WaitForSeconds(0.1f);

        // Tree bird count: 101 to 1000 modulo 3 is 0 to 2, plus 3 gives 3 to 5, which stays within
        // the five BirdPos slots.
        int animalNumber = Random.Range(101, 1001) % 3 + 3;

        float scale = AnimalScale(_name);

        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        Vector3 initPos = new Vector3(-150f, -145f, 0f);
        Transform animalPlaneParent = UguiMaker.newGameObject("animalPlane", transform).transform;
        UguiMaker.InitGameObj(animalPlaneParent.gameObject, transform, "animalPlane", new Vector3(-71f, -190f, 0f), Vector3.one);

        // Shadow count. In the first round it equals animalNumber; afterwards 3 becomes 4, 4
        // becomes 5, and 5 becomes 4 or 3, so the two counts always differ.
        int planeNumber = animalNumber;
        if (!isFirst)
        {
            if (animalNumber < 5)
            {
                planeNumber++;
            }
            else
            {
                planeNumber -= Random.Range(0, 1000) % 2 + 1;
            }
        }
        soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);
        Vector3 flag_pos = FlagPos(_name);
        GameObject effect = null;
        // Shadows are spaced 170 units apart from x = −150; the animal is nested in each, and both
        // go on layer 12, the layer Update raycasts for clicks on these non-draggable birds.
        for (int a = 0; a < planeNumber; a++)
        {
            Image shadow = UguiMaker.newImage("shadow", animalPlaneParent, "equalandunequal_sprite", "shadow", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject, animalPlaneParent, _name + "_shadow_" + a, initPos, Vector3.one);
            shadow.rectTransform.sizeDelta = new Vector2(150, 60);
            GameObject _go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            _go = UguiMaker.InitGameObj(_go, shadow.transform, _name, Vector3.zero, Vector3.zero);
            AnimalObject ao = _go.AddComponent<AnimalObject>();
            ao.Init(scale, true);
            yield return wfs;
            initPos.x += 170;
            shadow.gameObject.layer = 12;
            _go.layer = 12;
            // Hidden effect placed under the animal at FlagPos; Update reaches an effect through
            // the hit object's first grandchild and plays it on a click.
            effect = ResManager.GetPrefab("equalandunequal_prefab", "chook_tanxi", shadow.transform);
            UguiMaker.InitGameObj(effect, _go.transform, "tanxi", flag_pos, Vector3.one);
            effect.layer = 5;
            effect.SetActive(false);
        }

        soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);
        // The five slots are reordered by BreakRank before the first animalNumber of them are
        // used.
        List<Vector3> posList = BirdPos();
        posList = Common.BreakRank<Vector3>(posList);
        animalParent = UguiMaker.newGameObject("animalParent", transform).transform;
        for (int a = 0; a < animalNumber; a++)
        {
            GameObject animal_p = UguiMaker.newGameObject("animal_p" + a, animalParent);
            UguiMaker.InitGameObj(animal_p, animalParent, _name + "_" + a, posList[a], Vector3.one);
            GameObject _go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            _go = UguiMaker.InitGameObj(_go, animal_p.transform, _name + "_" + a, Vector3.zero, Vector3.zero);
            // Only these holders get the tree layer that Update raycasts for dragging.
            animal_p.layer = (int)Layers.OddOrEven_Tree_Layer1;
            AnimalObject ao = _go.AddComponent<AnimalObject>();
            ao.Init(scale, false);
            yield return wfs;
        }

        Image dash = null;
        Transform dashParent = null;

        dashParent = UguiMaker.newGameObject("dashParent", transform).transform;
        Transform bg = transform.Find("bg");
        UguiMaker.InitGameObj(dashParent.gameObject, bg, "dashParent", new Vector3(-60f, -200f, 0f), Vector3.one);
        initPos = new Vector3(-180f, 0f, 0f);

        BoxCollider bc = null;

        // One dash per tree bird, 180 units apart from x = −180, so dash count equals tree count;
        // the collider reaches 50 units above and below the image.
        for (int a = 0; a < animalNumber; a++)
        {
            dash = UguiMaker.newImage("dash" + a, dashParent, "equalandunequal_sprite", "dash", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(dash.gameObject, dashParent, "dash" + a, initPos, Vector3.zero);
            initPos.x += 180f;
            bc = dash.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = dash.rectTransform.sizeDelta + new Vector2(0f, 100f);
            dash.gameObject.layer = (int)Layers.OddOrEven_BottomLayer1;
        }

        Transform _temp = null;
        float p = 0f;
        // Dashes start at zero scale; each ends at full scale in turn, 0.1 s apart.
        for (int a = 0; a < dashParent.childCount; a++)
        {
            _temp = dashParent.GetChild(a);
            for (float i = 0f; i <= 1f; i += 0.08f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                _temp.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            }
            _temp.transform.localScale = Vector3.one;
            yield return wfs;
        }

        // The hint hand is created last, after every piece is in place.
        CreateHand();
    }

    /// <summary>
    /// Pulses every AnimalObject under the given parent six times: about 13 steps of 0.02 s up to
    /// 1.2× initScale on a sine ease, then the same back down, roughly 3 s in total.
    /// </summary>
    IEnumerator ScaleAnimals(Transform _p)
    {
        AnimalObject[] aobs = _p.GetComponentsInChildren<AnimalObject>();
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        float p = 0f;
        for (int a = 0; a < 6; a++)
        {
            for (float i = 0f; i <= 1f; i += 0.08f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                for(int j = 0; j < aobs.Length; j++)
                {
                    aobs[j].transform.localScale = Vector3.Lerp(aobs[j].initScale, aobs[j].initScale * 1.2f, p);
                }
                yield return wfs;
            }
            for (float i = 0f; i <= 1f; i += 0.08f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                for (int j = 0; j < aobs.Length; j++)
                {
                    // Shrinks from the current scale toward initScale, so the last step, with p
                    // near 1, lands close to the original size.
                    aobs[j].transform.localScale = Vector3.Lerp(aobs[j].transform.localScale, aobs[j].initScale, p);
                }
                yield return wfs;
            }
        }
    }

    /// <summary>
    /// Runs after each drop but only proceeds when every dash holds a bird, so earlier drops end
    /// without effect.
    /// </summary>
    IEnumerator TCheck()
    {
        yield return new WaitForSeconds(0.1f);

        Transform dashP = transform.Find("bg").Find("dashParent");
        Transform animalPlane = transform.Find("animalPlane");

        // Stops quietly if the dashes are not found.
        if (dashP == null)
            yield break;

        bool checkResult = CheckNumber(dashP);

        if (isFirst)
        {
            checkResult = CheckNumber(dashP);
            if (checkResult)
            {
                GlobalParam.AddQuesCorrect();
                StartCoroutine(ScaleAnimals(dashP));

                // str holds the count clip, the measure-word clip and the animal-name clip;
                // English plays count, name, tip, while Chinese plays tip, count, measure word,
                // name.
                string[] str = PlaySound(dashP.childCount);
                if (!ApkInfo.IsChinese())
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { str[0], str[2], "game-tips3-1-6-10" + ApkInfo.GetTipsLastName() });
                else
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { "game-tips3-1-6-10" + ApkInfo.GetTipsLastName(), str[0], str[1], str[2] });
                // Fixed waits let each spoken sequence finish before the next group is pulsed.
                yield return new WaitForSeconds(5f);

                StartCoroutine(ScaleAnimals(animalPlane));
                str = PlaySound(animalPlane.childCount);
                if (!ApkInfo.IsChinese())
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { str[0], str[2], "game-tips3-1-6-11" + ApkInfo.GetTipsLastName() });
                else
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { "game-tips3-1-6-11" + ApkInfo.GetTipsLastName(), str[0], str[1], str[2] });

                yield return new WaitForSeconds(6f);
                string soundName = "game-tips3-1-6-7" + ApkInfo.GetTipsLastName();
                // Picks the closing clip by comparing tree birds (one per dash) with shadow birds;
                // in the first round they match, so clip 7 plays.
                if (dashP.childCount != animalPlane.childCount)
                {
                    soundName = "game-tips3-1-6-8" + ApkInfo.GetTipsLastName();
                }
                soundMgr.PlayShort("equalandunequal_sound", soundName, 1f);
                yield return new WaitForSeconds(3f);
                // The first round ends by rebuilding the scene for another round.
                Reset();
            }
        }
        else
        {
            if (checkResult)
            {
                GlobalParam.AddQuesCorrect();
                StartCoroutine(ScaleAnimals(dashP));
                string[] str = PlaySound(dashP.childCount);
                if (!ApkInfo.IsChinese())
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { str[0], str[2], "game-tips3-1-6-10" + ApkInfo.GetTipsLastName() });
                else
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { "game-tips3-1-6-10" + ApkInfo.GetTipsLastName(), str[0], str[1], str[2] });
                yield return new WaitForSeconds(5f);

                StartCoroutine(ScaleAnimals(animalPlane));
                str = PlaySound(animalPlane.childCount);
                if (!ApkInfo.IsChinese())
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { str[0], str[2], "game-tips3-1-6-11" + ApkInfo.GetTipsLastName() });
                else
                    soundMgr.PlaySoundList("equalandunequal_sound", new List<string>() { "game-tips3-1-6-11" + ApkInfo.GetTipsLastName(), str[0], str[1], str[2] });

                yield return new WaitForSeconds(6f);


                string soundName = "game-tips3-1-6-7" + ApkInfo.GetTipsLastName();
                if (dashP.childCount != animalPlane.childCount)
                {
                    soundName = "game-tips3-1-6-8" + ApkInfo.GetTipsLastName();
                }
                soundMgr.PlayShort("equalandunequal_sound", soundName, 1f);
                yield return new WaitForSeconds(3f);
                // Later rounds hand control to the level controller instead of resetting.
                EqualAndUnequalCtrl.gInstanse.CallBackFinish1();
            }
        }
    }

    /// <summary>
    /// The hand starts fully transparent; HandGesture receives it, and Update hides it once a drag
    /// begins.
    /// </summary>
    void CreateHand()
    {
        hand = UguiMaker.newImage("hand", transform, "equalandunequal_sprite", "hand", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        hand.color = new Color32(255, 255, 255, 0);
        HandGesture hg = hand.gameObject.AddComponent<HandGesture>();
        hg.Init(hand);
    }

    /// <summary>
    /// Five fixed tree perches, returned as a fresh list on each call, so shuffling it leaves later
    /// rounds unaffected.
    /// </summary>
    private List<Vector3> BirdPos()
    {
        List<Vector3> list = new List<Vector3>()
        {
            new Vector3(-343f, 145f, 0f),
            new Vector3(-123f, 198f, 0f),
            new Vector3(-218f, 175f, 0f),
            new Vector3(-460f, 126f, 0f),
            new Vector3(-556f, 178f, 0f)
        };
        return list;
    }

    void Update()
    {
        if (over)
            return;
        // Clicking a shadow bird on layer 12 plays a sound from the name before the first
        // underscore, e.g. "Owl_shadow_2" or "Owl" gives "owlno", then reveals and plays the
        // effect with an error sound.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f, 1 << 12))
            {
                Transform tr = hit.transform;
                Transform tf = tr.GetChild(0).GetChild(0);
                soundMgr.PlayShort("equalandunequal_sound", tr.name.Split('_')[0].ToLower() + "no", 0.2f);
                if (tf != null)
                {
                    tf.gameObject.SetActive(true);
                    ParticleSystem ps = tf.GetComponent<ParticleSystem>();
                    if (!ps.isPlaying)
                    {
                        ps.Play();
                    }
                    soundMgr.PlayShort("equalandunequal_sound", "error", 0.2f);
                }
            }
        }

        // While the button is held, a frame with no selection tries to pick a tree bird, and later
        // frames move it.
        if (Input.GetMouseButton(0))//拖拽
        {
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000f, 1 << (int)Layers.OddOrEven_Tree_Layer1))
                {
                    mSelect = hit.transform;
                    initScale = mSelect.transform.localScale;
                    mSelect.transform.localScale = initScale * 1.3f;
                    if (hand != null && hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(false);
                    }

                }
            }
            else
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos.z = 0f;
                // The movement sound plays only when the pointer has moved since an earlier drag
                // frame and PlayOnly is not already playing.
                if (pos - lastPos != Vector3.zero && lastPos != Vector3.zero && !soundMgr.IsPlayingOnly())
                {
                    string soundName = mSelect.name.Split('_')[0].ToLower() + "yes";
                    soundMgr.PlayOnly("equalandunequal_sound", soundName, 0.2f, false);
                }
                lastPos = pos;

                // The pointer is converted into animalParent space and lowered 40 units, so the
                // bird sits under the pointer.
                Transform aP = transform.Find("animalParent");
                Vector3 localP = aP.transform.InverseTransformPoint(pos);
                localP.z = 0f;
                localP.y -= 40f;
                mSelect.transform.localPosition = localP;
            }

            if (mSelect != null)
            {
                AnimalObject ao = mSelect.GetComponentInChildren<AnimalObject>();
                ao.PlayClickAnimation();
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000f, 1 << (int)Layers.OddOrEven_BottomLayer1))
                {
                    Transform tf = hit.transform;
                    if (tf.gameObject.layer == (int)Layers.OddOrEven_BottomLayer1)
                    {
                        // Reparenting makes the bird a child of the dash, which is what
                        // CheckNumber counts; the dash collider is disabled so it cannot take a
                        // second bird, and the bird's own BoxCollider, if any, is disabled too.
                        mSelect.transform.SetParent(tf);
                        mSelect.transform.localPosition = Vector3.zero;
                        BoxCollider bc = mSelect.GetComponent<BoxCollider>();
                        if (bc != null)
                        {
                            bc.enabled = false;
                        }
                        bc = tf.GetComponent<BoxCollider>();
                        if (bc != null)
                        {
                            bc.enabled = false;
                        }

                        soundMgr.PlayShort("equalandunequal_sound", "fall", 0.2f);
                        AnimalObject ao = mSelect.GetComponentInChildren<AnimalObject>();
                        ao.PlayIdleAnimation();
                        StartCoroutine(TCheck());
                    }
                    else
                    {
                        // A miss sends the bird back through a coroutine on its own AnimalObject,
                        // which OnDisable here does not stop.
                        AnimalObject ao = mSelect.GetComponentInChildren<AnimalObject>();
                        ao.StartCoroutine(ao.BackInitPos());
                    }
                }
                else
                {
                    AnimalObject ao = mSelect.GetComponentInChildren<AnimalObject>();
                    ao.StartCoroutine(ao.BackInitPos());
                }
                // Scale is restored on every release path.
                mSelect.transform.localScale = initScale;
            }
            mSelect = null;
        }

    }

    /// <summary>
    /// Marks the game past its first round and blocks input, then destroys the dashes and every
    /// child after the first, which is the background when Init created it before any other child.
    /// Destroy is deferred to the end of the frame, so the index loop over childCount still reaches
    /// each child. Init then rebuilds.
    /// </summary>
    void Reset()
    {
        isFirst = false;
        over = true;
        Transform dashP = transform.Find("bg").Find("dashParent");
        if (dashP != null)
        {
            ExitAnimation(dashP);
        }

        for (int a = 1; a < transform.childCount; a++)
        {
            ExitAnimation(transform.GetChild(a));
        }

        Init();
    }

    /// <summary>
    /// True when every dash has at least one child, and true for a parent with no dashes; with
    /// three dashes and birds only in the first two, the third has childCount 0, so the result is
    /// false.
    /// </summary>
    bool CheckNumber(Transform _dash)
    {
        bool ret = true;
        for (int a = 0; a < _dash.childCount; a++)
        {
            if (_dash.GetChild(a).childCount == 0)
            {
                ret = false;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Eases scale toward zero in one pass, then destroys the object; nothing yields, so it
    /// finishes within the call.
    /// </summary>
    void ExitAnimation(Transform _tr)
    {
        float p = 0f;
        for (float i = 0f; i <= 1f; i += 0.02f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            _tr.localScale = Vector3.Lerp(_tr.localScale, Vector3.zero, p);
        }
        Destroy(_tr.gameObject);
    }

    /// <summary>
    /// Reads the lowercase animal name from the first shadow's first child, which InitAnimals names
    /// after the animal, e.g. "owl"; for number 4 the count clip is "4" plus the language suffix,
    /// and sounds[1] stays null for any other name.
    /// </summary>
    string[] PlaySound(int number = 0)
    {
        string[] sounds = new string[3];
        string soundName = transform.Find("animalPlane").GetChild(0).GetChild(0).name.ToLower();
        switch(soundName)
        {
            case "pigeon":
            case "owl":
            case "swallow":
                sounds[1] = "game-tips3-1-6-12" + ApkInfo.GetTipsLastName();
                break;
        }

        sounds[0] = number.ToString() + ApkInfo.GetTipsLastName();
        sounds[2] = soundName + ApkInfo.GetTipsLastName();
        return sounds;
    }

    /// <summary>
    /// Every branch and the default give 0.2, so any name yields 0.2.
    /// </summary>
    float AnimalScale(string _animal)
    {
        float ret = 0.2f;
        switch (_animal)
        {
            case "swallow":
                ret = 0.2f;
                break;
            case "owl":
                ret = 0.2f;
                break;
            case "cow":
                ret = 0.2f;
                break;
            case "pigeon":
                ret = 0.2f;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Keys are the capitalized enum names; any other name leaves the effect at the animal's
    /// origin.
    /// </summary>
    Vector3 FlagPos(string _name)
    {
        Vector3 ret = Vector3.zero;
        switch (_name)
        {
            case "Owl":
                ret = new Vector3(0, 562f, 0);
                break;
            case "Pigeon":
                ret = new Vector3(-147f, 600f, 0);
                break;
            case "Swallow":
                ret = new Vector3(-132f, 595f, 0);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Stops this component's pending setup, checks and pulses when it is disabled.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
