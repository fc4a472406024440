/*
 * Builds and runs one counting round. It shows a background, speaks a prompt naming a randomly
 * chosen bird, and places 3 to 5 of that bird on shadows below and 3 to 5 perched above, with two
 * answer buttons. Green answers that the counts are equal and orange that they differ. TCheck
 * compares the child counts of the two groups and plays success or failure animations on every
 * bird. A correct answer records it, disables both buttons for a 3-second wait and then calls
 * EAUSecond.instanse.CallBackFinish; a wrong one records an error. Update separately reacts to
 * clicks on birds through 3D physics raycasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TreeSceneSecond : MonoBehaviour {

    /// <summary>
    /// Names of birds not yet used; TInit removes each chosen name, so repeated rounds on this
    /// object draw different birds.
    /// </summary>
    private List<string> animals;

    private RawImage BG
    {
        get;
        set;
    }

    private Transform animalParent
    {
        get;
        set;
    }

    private Transform mSelect
    {
        get;
        set;
    }

    private SoundManager soundMgr
    {
        get;
        set;
    }

    public void Init()
    {
        // The background is created only once, so calling Init again reuses it.
        if (BG == null)
        {
            BG = UguiMaker.newRawImage("bg",transform,"equalandunequal_texture", "tree_bg", false);
        }
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        string _animal = string.Empty;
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

        // Range(0,1000) gives 0 to 999, taken modulo the remaining count; with 3 names, 742 gives
        // index 1.
        int index = UnityEngine.Random.Range(0, 1000) % animals.Count;
        _animal = animals[index];
        // When ApkInfo.IsChinese() is false, seven clips play, each carrying the suffix from
        // ApkInfo.GetTipsLastName; otherwise six unsuffixed clips play in a different order.
        if (!ApkInfo.IsChinese())
        {
            soundMgr.PlayTipList(new List<string>() { "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound" },
                                 new List<string>() { "game-tips3-1-6-34" + ApkInfo.GetTipsLastName(), _animal.ToLower() + ApkInfo.GetTipsLastName(), "game-tips3-1-6-29" + ApkInfo.GetTipsLastName(), "equal" + ApkInfo.GetTipsLastName(), _animal.ToLower() + ApkInfo.GetTipsLastName(), "game-tips3-1-6-30" + ApkInfo.GetTipsLastName(), "game-tips3-1-6-22" + ApkInfo.GetTipsLastName() }, true);
        }
        else
        {
            soundMgr.PlayTipList(new List<string>() { "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound", "equalandunequal_sound"},
                                 new List<string>() { "game-tips3-1-6-29", _animal.ToLower(), "game-tips3-1-6-30", _animal.ToLower(), "equal", "game-tips3-1-6-22" }, true);
        }
        animals.RemoveAt(index);
        StartCoroutine(InitAnimals(_animal));
    }

    private IEnumerator InitAnimals(string _name)
    {
        yield return new WaitForSeconds(0.1f);
        // Range(101,1001) yields 101 to 1000, so modulo 3 plus 3 gives 3, 4 or 5; for example 457
        // % 3 = 1 gives 4 birds. The plane count below is drawn the same way independently, so the
        // two groups match only by chance.
        int animalNumber = UnityEngine.Random.Range(101, 1001) % 3 + 3;

        float scale = AnimalScale(_name);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
     
        Vector3 initPos = new Vector3(-150f, -145f, 0);
        Transform animalPlaneParent=UguiMaker.newGameObject("animalPlane", transform).transform;
        // The ground row lives under "animalPlane", which TCheck finds by this name and counts by
        // its children.
        UguiMaker.InitGameObj(animalPlaneParent.gameObject, transform, "animalPlane", new Vector3(0, -100, 0), Vector3.one);

        int planeNumber = UnityEngine.Random.Range(101, 1001) % 3 + 3;

        soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);

        for(int i = 0; i < planeNumber; i++)
        {
            Image shadow= UguiMaker.newImage("shadow", animalPlaneParent,"equalandunequal_sprite", "shadow", false, LoadResourcesEnum.Ab);
            // Each shadow is one direct child of animalPlane, so its child count equals
            // planeNumber.
            UguiMaker.InitGameObj(shadow.gameObject,animalPlaneParent, _name + "_shadow_" + i.ToString(), initPos, Vector3.one);
            shadow.rectTransform.sizeDelta = new Vector2(150f, 60f);
            GameObject _go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            _go = UguiMaker.InitGameObj(_go, shadow.transform, _name, Vector3.zero, Vector3.zero);
            AnimalObject ao=_go.AddComponent<AnimalObject>();
            ao.Init(scale, true);
            yield return wfs;
            // Shadows step 170 units right from x -150, so five birds land at -150, 20, 190, 360
            // and 530.
            initPos.x += 170;
            _go.layer = 12;
        }
        

        soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);

        // The five perch positions cover the largest possible animalNumber of 5. The list passes
        // through Common.BreakRank before the first animalNumber entries are used.
        List<Vector3> posList = BirdPos();
        posList = Common.BreakRank<Vector3>(posList);
        animalParent = UguiMaker.newGameObject("animalParent", transform).transform;

        for(int i = 0; i < animalNumber; i++)
        {
            // Each perched bird gets its own parent under animalParent, so animalParent's child
            // count equals animalNumber for TCheck.
            GameObject animal_p = UguiMaker.newGameObject("animal_p" + i.ToString(), animalParent);
            UguiMaker.InitGameObj(animal_p, animalParent,_name+"_"+i.ToString(), posList[i], Vector3.one);

            GameObject _go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            _go = UguiMaker.InitGameObj(_go, animal_p.transform, _name + "_"+i.ToString(), Vector3.zero, Vector3.zero);
            animal_p.layer = 10;
            AnimalObject ao = _go.AddComponent<AnimalObject>();
            ao.Init(scale, false);
            yield return wfs;
            
        }

        float p = 0;

        Image button_green = UguiMaker.newImage("button_green", transform, "equalandunequal_sprite", "button_green", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button_green.gameObject,transform,"button_green",new Vector3(351f,-340f,0),Vector3.zero);
        button_green.SetNativeSize();
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        // j steps by 0.08 with a 0.02 s wait, and sin(π/2·j) eases the scale from 0 toward 1, fast
        // at first and slowing near full size.
        for(float j = 0; j <= 1; j += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * j);
            button_green.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }


        Image button_orange= UguiMaker.newImage("button_orange", transform, "equalandunequal_sprite", "button_orange", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button_orange.gameObject, transform,"button_orange",new Vector3(481, -340, 0), Vector3.zero);
        
        button_orange.SetNativeSize();
        for (float j = 0; j <= 1; j += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * j);
            button_orange.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }

        // Pressing a button enlarges it to 1.2 with a click sound; releasing restores scale 1 and
        // starts TCheck with the released button.
        EventTriggerListener.Get(button_green.gameObject).onDown = delegate (GameObject go)
        {
            soundMgr.PlayShort("equalandunequal_sound", "buttonDown", 0.1f);
            button_green.transform.localScale = Vector3.one * 1.2f;
            StopCoroutine(Scale(button_green.transform));
        };

        EventTriggerListener.Get(button_orange.gameObject).onDown = delegate (GameObject go)
        {
            soundMgr.PlayShort("equalandunequal_sound", "buttonDown", 0.1f);
            button_orange.transform.localScale = Vector3.one * 1.2f;
            StopCoroutine(Scale(button_orange.transform));
        };

        EventTriggerListener.Get(button_green.gameObject).onUp = delegate (GameObject go)
        {
            soundMgr.PlayShort("equalandunequal_sound", "buttonUp", 0.1f);
            button_green.transform.localScale = Vector3.one;
            StartCoroutine(TCheck(go));
        };

        EventTriggerListener.Get(button_orange.gameObject).onUp = delegate (GameObject go)
        {
            soundMgr.PlayShort("equalandunequal_sound", "buttonUp", 0.1f);
            button_orange.transform.localScale = Vector3.one;
            StartCoroutine(TCheck(go));
        };



        // After 7 seconds the green button pulses, and 3 seconds later the orange one.
        yield return new WaitForSeconds(7.0f);
        StartCoroutine(Scale(button_green.transform));
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(Scale(button_orange.transform));

    }

    private IEnumerator TCheck(GameObject _go)
    {
        Image img = _go.GetComponent<Image>();
        // The pressed button ignores input while its answer is checked and is re-enabled at the
        // end of either branch.
        img.raycastTarget = false;
        Transform animalParent = transform.Find("animalParent");
        int animalUpNumber = animalParent.childCount;

        Transform animalPlane = transform.Find("animalPlane");
        int planeNumber = animalPlane.childCount;
        // Green means equal. Example: 4 ground birds and 4 perched birds make equal true, so only
        // green is right; 3 against 5 makes only orange right.
        bool equal = planeNumber == animalUpNumber ? true : false;
        bool buttonEqual = false;
        if (_go.name.Contains("green"))
        {
            buttonEqual = true;
        }

        AnimalObject[] up = animalParent.GetComponentsInChildren<AnimalObject>();
        AnimalObject[] plane = animalPlane.GetComponentsInChildren<AnimalObject>();
        
        if (buttonEqual == equal)
        {
            // Both buttons stop taking input for the 3-second success wait; the pressed one is
            // re-enabled when the coroutine finishes.
            transform.Find("button_green").GetComponent<Image>().raycastTarget = false;
            transform.Find("button_orange").GetComponent<Image>().raycastTarget = false;
            GameObject effect = ResManager.GetPrefab("equalandunequal_prefab", "effect_star", _go.transform);
            ParticleSystem ps=effect.GetComponent<ParticleSystem>();
            if (ps != null && !ps.isPlaying)
            {
                ps.Play();
            }
            // Any prompt still speaking is cut off before the result sound.
            if (soundMgr.is_playing_tip)
            {
                soundMgr.StopTip();
            }
            soundMgr.PlayShort("equalandunequal_sound", "stareffect", 0.2f);

            for (int i = 0; i < up.Length; i++)
            {
                up[i].PlaySucceedAnimation();
            }
            for (int i = 0; i < plane.Length; i++)
            {
                plane[i].PlaySucceedAnimation();
            }
            GlobalParam.AddQuesCorrect();
            yield return new WaitForSeconds(3.0f);
            EAUSecond.instanse.CallBackFinish();
        }
        else
        {
            if (soundMgr.is_playing_tip)
            {
                soundMgr.StopTip();
            }
            for (int i = 0; i < up.Length; i++)
            {
                up[i].PlayDefeatedAnimation();
            }
            for (int i = 0; i < plane.Length; i++)
            {
                plane[i].PlayDefeatedAnimation();
            }
            GlobalParam.AddQuesError();
        }
        img.raycastTarget = true;
    }


    private List<Vector3> BirdPos()
    {
        return new List<Vector3>()
        {
            new Vector3(-343f,145f,0),
            new Vector3(-123f,198f,0),
            new Vector3(-218f,175f,0),
            new Vector3(-460f,126f,0),
            new Vector3(-556,178,0),
        };
    }

    private float AnimalScale(string _animal)
    {
        // Every listed case and the fallback give 0.2, so all birds share one scale.
        float scale = 0.2f;
        switch (_animal)
        {
            case "swallow":
                scale = 0.2f;
                break;
            case "owl":
                scale = 0.2f;
                break;
            case "cow":
                scale = 0.2f;
                break;
            case "pigeon":
                scale = 0.2f;
                break;
        }
        return scale;
    }
    private void Update()
    {
        // A left click picks objects with a 3D physics raycast from the main camera, so only
        // objects with colliders respond.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                Transform _hit = hit.transform;
                // The sound name is the hit object's name up to the first underscore, lowercased,
                // plus "yes"; for example "Owl_2" plays "owlyes".
                soundMgr.PlayShort("equalandunequal_sound", _hit.name.Split('_')[0].ToLower()+"yes", 0.2f);
                AnimalObject ao=_hit.GetComponentInChildren<AnimalObject>();
                ao.PlayClickAnimation();
            }
        }
    }
    private IEnumerator Scale(Transform tmp)
    {
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 sc =tmp.localScale;
        float p = 0;
        // |sin(2πj)| over j from 0 to 1 in 0.04 steps makes two swells up to twice the starting
        // scale across about 25 steps, and the starting scale is then restored exactly.
        for (float j = 0; j <= 1; j += 0.04f)
        {
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * j));
            tmp.localScale = sc* (1 + p);
            yield return wf;
        }
        tmp.localScale = sc;
    }
}
