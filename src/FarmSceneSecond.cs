/*
 * Runs one farm round of an equal-or-unequal counting game. Init makes sure a background exists
 * and starts TInit, which picks a random animal name, queues spoken tips naming it, and starts
 * InitAnimals. InitAnimals builds a row of shadow slots, each holding that animal's prefab, then a
 * separate group of 3 to 5 animals at fixed positions, then two buttons that pop in and get press
 * handlers. Releasing a button runs TCheck, which compares the two group sizes with the button's
 * meaning. Reset shrinks and destroys the built children and calls Init again for the next round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class FarmSceneSecond : MonoBehaviour
{
    /// <summary>
    /// Animal names still available for a round. The list is built once in TInit, and each round
    /// removes the name it used, so later rounds choose among the remaining names.
    /// </summary>
    List<string> animals = null;
	//背景
	private RawImage BG { get; set; }
	//动物父节点
	private Transform animalParent { get; set; }
	//选择对象;
	private Transform mSelect { get; set; }
	//当前场景
	private string currentScene { get; set; }

    private SoundManager soundMgr { get; set; }
    private int playTimes = 0;
    /// <summary>
    /// Reset clears this flag. While it is false, InitAnimals shifts the slot count relative to the
    /// animal count.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// Creates the background only when none exists, so later calls from Reset reuse it. The rest
    /// of the setup is deferred to TInit.
    /// </summary>
    public void Init()
    {
        if (BG == null)
        {
            BG = UguiMaker.newRawImage("bg", transform, "equalandunequal_texture", "farmer_bg", false);
        }
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        currentScene = transform.parent.name;
        string _animal = string.Empty;
        if(animals == null)
        {
            animals = new List<string>();
            animals.Add(AnimalNamesEnum_farmer.Chook.ToString());
            animals.Add(AnimalNamesEnum_farmer.Cow.ToString());
            animals.Add(AnimalNamesEnum_farmer.Horse.ToString());
            animals.Add(AnimalNamesEnum_farmer.Pig.ToString());
            animals.Add(AnimalNamesEnum_farmer.Sheep.ToString());
        }
        if(soundMgr == null)
        {
            soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
        }
        // Range(0, 1000) modulo the list size picks an index; for example, a roll of 437 over five
        // names gives 437 % 5 = 2.
        int index = UnityEngine.Random.Range(0, 1000) % animals.Count;
        _animal = animals[index];

        // The two branches queue the tip clips in different orders. In the non-Chinese branch
        // every clip name gets the ApkInfo.GetTipsLastName() suffix. Bundle names and clip names
        // are paired by position, and each branch keeps both lists the same length (seven here,
        // six below).
        if(!ApkInfo.IsChinese())
        {
            soundMgr.PlayTipList(new List<string> { "equalandunequal_sound", 
                                       "equalandunequal_sound",
                                       "equalandunequal_sound",
                                       "equalandunequal_sound",
                                       "equalandunequal_sound",
                                       "equalandunequal_sound",
                                       "equalandunequal_sound"
            },new List<string> {   "game-tips3-1-6-34"+ApkInfo.GetTipsLastName(),
                                   _animal.ToLower()+ApkInfo.GetTipsLastName(),
                                   "game-tips3-1-6-32"+ApkInfo.GetTipsLastName(),
                                   "equal"+ApkInfo.GetTipsLastName(),
                                   _animal.ToLower()+ApkInfo.GetTipsLastName(),
                                   "game-tips3-1-6-33"+ApkInfo.GetTipsLastName(),
                                   "game-tips3-1-6-22"+ApkInfo.GetTipsLastName()
            }, true);
        }else
        {
            soundMgr.PlayTipList(new List<string> { "equalandunequal_sound",
        					               "equalandunequal_sound",
        					               "equalandunequal_sound",
        					               "equalandunequal_sound",
        					               "equalandunequal_sound",
        					               "equalandunequal_sound"
            }, new List<string> {  "game-tips3-1-6-32",
                                   _animal.ToLower(),
                                   "game-tips3-1-6-33",
                                   _animal.ToLower(),
        					       "equal",
        					       "game-tips3-1-6-22"
            }, true);
        }
      
        // The chosen name is removed only after it has been used for the tips; it is then handed
        // to InitAnimals.
        animals.RemoveAt(index);
        StartCoroutine(InitAnimals(_animal));
    }

    IEnumerator InitAnimals(string _name)
    {
        // After a short pause, the animal count is drawn. Range(101, 1001) gives 101 to 1000, and
        // modulo 3 plus 3 yields 3, 4 or 5; for example, 101 gives 2 + 3 = 5. Five is also the
        // number of positions BirdPos supplies, so posList[i] stays in range.
        yield return new WaitForSeconds(0.1f);
        //生成动物数量 3到5
        int animalNumber = UnityEngine.Random.Range(101, 1001) % 3 + 3;
        //获取动物比例
        float scale = AnimalScale(_name);

        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        Vector3 initPos = new Vector3(-150f, -145f, 0f);

        Transform animalPlaneParent = UguiMaker.newGameObject("animalPlane", transform).transform;
        UguiMaker.InitGameObj(animalPlaneParent.gameObject, transform, "animalPlane",new Vector3(0,-100f,0),Vector3.one);
        // The first round has 3 to 5 slots. In later rounds, fewer than 5 animals adds one slot
        // (giving 4 to 6), while 5 animals removes 1 or 2; for example, 3 slots minus 2 leaves 1.
        int planeNumber = UnityEngine.Random.Range(0, 1000) % 3 + 3;
        if(!isFirst)
        {
            if(animalNumber < 5)
            {
                planeNumber+=1;
            }else
            {
                planeNumber -= UnityEngine.Random.Range(0, 1000) % 2 + 1;
            }
        }
        //动物出现时间
        soundMgr.PlayShort("equalandunequal_sound", "animalenter",0.2f);
        RectTransform rt = null;
        // Each slot is a 150×60 shadow placed 170 units right of the previous one, starting at x =
        // -150 (so -150, 20, 190, …). The animal prefab is parented to the shadow at zero scale
        // with a bottom-right pivot, and there is a 0.1 s pause between slots.
        for(int i = 0;i < planeNumber;++i)
        {
            Image shadow = UguiMaker.newImage("shadow", animalPlaneParent, "equalandunequal_sprite", "shadow", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject, animalPlaneParent, _name+"_shadow_"+i.ToString(), initPos, Vector3.one);
            shadow.rectTransform.sizeDelta = new Vector2(150f,60f);
            GameObject go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            go = UguiMaker.InitGameObj(go,shadow.transform,_name,Vector3.zero,Vector3.zero);
            rt = go.GetComponent<RectTransform>();
            rt.pivot = new Vector2(1,0);
            AnimalObject ao = go.AddComponent<AnimalObject>();
            ao.Init(scale,true);
            yield return wfs;
            initPos.x += 170f;
            // Animals in the slot row get layer 12, while the holders of the free animals below
            // get layer 10.
            go.layer = 12;
        }

        soundMgr.PlayShort("equalandunequal_sound", "animalenter",0.2f);
        List<Vector3>  posList = BirdPos();
        // The five fixed positions go through Common.BreakRank before use, and only the first
        // animalNumber entries are taken.
        posList = Common.BreakRank<Vector3>(posList);

        // Slots live under animalPlane and free animals under animalParent. TCheck finds both by
        // these names and counts their children.
        animalParent = UguiMaker.newGameObject("animalParent", transform).transform;

        for (int i = 0; i < animalNumber; ++i)
        {
            // Both the holder and the animal are given the name animal_index, such as Cow_2.
            // Update uses the part before the first underscore to pick a click sound.
            GameObject animal_p = UguiMaker.newGameObject("animal_p"+i.ToString(),animalParent);
            UguiMaker.InitGameObj(animal_p,animalParent, _name+"_"+i.ToString(),posList[i],Vector3.one);
            GameObject go = ResManager.GetPrefab("equalandunequal_prefab", _name);
            go = UguiMaker.InitGameObj(go, animal_p.transform, _name+"_"+i.ToString(), Vector3.zero, Vector3.zero);
            animal_p.layer = 10;
            AnimalObject ao = go.AddComponent<AnimalObject>();
            ao.Init(scale, false);
            yield return wfs;
        }

        float p = 0;

        Image button_green = UguiMaker.newImage("button_green",transform, "equalandunequal_sprite", "button_green", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button_green.gameObject,transform, "button_green",new Vector3(351,-340,0),Vector3.zero);
        button_green.SetNativeSize();
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        // The pop-in steps i by 0.08 (about 13 steps, 0.02 s apart), and sin(π/2·i) makes the
        // scale grow fast at first, then slowly. At i = 0.96 the button is about 0.998 of full
        // size.
        for (float i = 0;i <= 1.0f;i+=0.08f)
        {
            p = Mathf.Sin((Mathf.PI * 0.5f) * i);
            button_green.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }

        Image button_orange = UguiMaker.newImage("button_orange",transform, "equalandunequal_sprite", "button_orange", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button_orange.gameObject,transform, "button_orange",new Vector3(481,-340,0),Vector3.zero);
        button_orange.SetNativeSize();
        for (float i = 0;i <= 1.0f;i+=0.08f)
        {
            p = Mathf.Sin((Mathf.PI * 0.5f) * i);
            button_orange.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }

        // Pressing a button enlarges it to 1.2 and plays a sound. Releasing it restores scale 1
        // and starts TCheck with that button.
        EventTriggerListener.Get(button_green.gameObject).onDown = (GameObject go) =>
        {
            soundMgr.PlayShort("equalandunequal_sound","buttonDown", 0.1f);
            button_green.transform.localScale = Vector3.one * 1.2f;
            StopCoroutine(Scale(button_green.transform));
        };
        EventTriggerListener.Get(button_orange.gameObject).onDown = (GameObject go) =>
        {
            soundMgr.PlayShort("equalandunequal_sound","buttonDown", 0.1f);
            button_orange.transform.localScale = Vector3.one * 1.2f;
            StopCoroutine(Scale(button_orange.transform));
        };
        EventTriggerListener.Get(button_green.gameObject).onUp = (GameObject go) =>
        {
            soundMgr.PlayShort("equalandunequal_sound","buttonUp", 0.1f);
            button_green.transform.localScale = Vector3.one;
            StartCoroutine(TCheck(go));
        };
         EventTriggerListener.Get(button_orange.gameObject).onUp = (GameObject go) =>
        { 
            soundMgr.PlayShort("equalandunequal_sound","buttonUp", 0.1f);
            button_orange.transform.localScale = Vector3.one;
            StartCoroutine(TCheck(go));
        };

        // Once both handlers are wired, the green button pulses after 7 s and the orange one 3 s
        // later.
        yield return new WaitForSeconds(7f);
        StartCoroutine(Scale(button_green.transform));
        yield return new WaitForSeconds(3f);
        StartCoroutine(Scale(button_orange.transform));
    }

    /// <summary>
    /// Judges an answer. The counts are equal when the slot row and the free group have the same
    /// number of children, and the green button stands for "equal" while the orange one stands for
    /// "unequal". The pressed button stops receiving raycasts while the check runs.
    /// </summary>
    IEnumerator TCheck(GameObject _go)
    {
        Image img = _go.GetComponent<Image>();
        img.raycastTarget = false;
        // These local lookups by name hide the animalParent property and read what InitAnimals
        // built.
        Transform animalParent = transform.Find("animalParent");
        int animalUpNumber = animalParent.childCount;
        Transform animalPlane = transform.Find("animalPlane");
        int planeNumber = animalPlane.childCount;
        bool equal = planeNumber == animalUpNumber ? true : false;
        bool buttonEqual = false;
        if(_go.name.Contains("green"))
        {
            buttonEqual = true;
        }
        AnimalObject[] up = animalParent.GetComponentsInChildren<AnimalObject>();
        AnimalObject[] plane = animalPlane.GetComponentsInChildren<AnimalObject>();

        // A match disables both buttons, plays the star effect on the pressed button, stops any
        // tip, animates every animal, counts a correct answer and, after 3 s, reports the round
        // finished to EAUSecond. A mismatch animates failure and counts an error without waiting.
        if(buttonEqual == equal)
        {
            transform.Find("button_green").GetComponent<Image>().raycastTarget = false;
            transform.Find("button_orange").GetComponent<Image>().raycastTarget = false;
            GameObject effect = ResManager.GetPrefab("equalandunequal_prefab", "effect_star", _go.transform);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if(ps != null)
            {
                if(!ps.isPlaying)
                    ps.Play();
            }
            if(soundMgr.is_playing_tip)
                soundMgr.StopTip();
            soundMgr.PlayShort("equalandunequal_sound", "stareffect", 0.2f);
            for (int i = 0; i < up.Length; ++i)
            {
                up[i].PlaySucceedAnimation();
            }
            for (int i = 0; i < plane.Length; ++i)
            {
                plane[i].PlaySucceedAnimation();
            }
            GlobalParam.AddQuesCorrect();
            yield return new WaitForSeconds(3f);
            EAUSecond.instanse.CallBackFinish();       
        }else
        {
            if(soundMgr.is_playing_tip)
                soundMgr.StopTip();
            for (int i = 0; i < up.Length; ++i)
            {
                up[i].PlayDefeatedAnimation();
            }
            for (int i = 0; i < plane.Length; ++i)
            {
                plane[i].PlayDefeatedAnimation();
            }
            GlobalParam.AddQuesError();
        }
        // Only the pressed button is re-enabled; after a match, the other button keeps raycasts
        // off.
        img.raycastTarget = true;
    }

    /// <summary>
    /// Fixed anchor positions for the free animals, five in all, matching the largest possible
    /// animalNumber.
    /// </summary>
    private List<Vector3> BirdPos()
    {
        List<Vector3> posList = new List<Vector3>();
        posList.Add(new Vector3(84, 115, 0));
        posList.Add(new Vector3(-63, 66, 0));
        posList.Add(new Vector3(-194, 31, 0));
        posList.Add(new Vector3(-350, -10, 0));
        posList.Add(new Vector3(-481, 45, 0));

        return posList;
    }
    /// <summary>
    /// Prepares the next round. It marks the round as not first, removes the dash group under the
    /// background if present, runs ExitAnimation on every child except child 0, and then rebuilds
    /// through Init.
    /// </summary>
    void Reset()
    {
        isFirst = false;
        Transform _go = transform.Find("bg").Find("dashParent");
        if(_go != null)
        {
            ExitAnimation(_go);
        }
        for(int i = 1;i < transform.childCount;++i)
        {
            Transform _t = transform.GetChild(i);
            ExitAnimation(_t);
        }
        Init();
    }

    /// <summary>
    /// Lerps the scale toward zero over about 50 steps, all within this call, then destroys the
    /// GameObject.
    /// </summary>
    void ExitAnimation(Transform _tr)
    {
        float p = 0;
        for (float i = 0;i <=1f;i+=0.02f)
        {
            p = Mathf.Sin((Mathf.PI * 0.5f) * i);
            _tr.localScale = Vector3.Lerp(_tr.localScale, Vector3.zero, p);
        }
        Destroy(_tr.gameObject);
    }

	/// <summary>
	/// Every listed animal, and any other name, maps to 0.2, which is the scale passed to each
	/// AnimalObject.
	/// </summary>
	float AnimalScale(string _animal)
	{
		float _scale = 0.2f;
		switch (_animal)
		{
			case "Horse":
				_scale = 0.2f;
				break;
			case "Sheep":
				_scale = 0.2f;
				break;
			case "Cow":
				_scale = 0.2f;
				break;
			case "Pig":
				_scale = 0.2f;
				break;

			case "Chook":
				_scale = 0.2f;
				break;
			default:
				break;
		}
		return _scale;
	}

	/// <summary>
	/// On a left mouse press, a physics ray is cast from the main camera, so only objects with 3D
	/// colliders can be hit. The hit object's name up to its first underscore, lowercased with
	/// "yes" appended, names the sound (Cow_2 gives "cowyes"). The AnimalObject under the hit
	/// object then plays its click animation.
	/// </summary>
	void Update()
	{
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(mouseRay, out hit))
			{
				Transform target = hit.transform;
                
                soundMgr.PlayShort("equalandunequal_sound", target.name.Split('_')[0].ToLower()+"yes",0.2f);
                AnimalObject ao = target.GetComponentInChildren<AnimalObject>();
                ao.PlayClickAnimation();
			}

		}
	}

    /// <summary>
    /// Hint pulse: p = |sin(2π·i)| over 26 steps of 0.04 makes two swells that peak at twice the
    /// starting scale near i = 0.25 and i = 0.75. The starting scale is then restored exactly.
    /// </summary>
    IEnumerator Scale(Transform tmp)
    {
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 sc = tmp.localScale;
        float p = 0;
        for (float i = 0; i <=1f; i+=0.04f)
        {
            p = Mathf.Abs(Mathf.Sin((Mathf.PI * 2f) * i));
            tmp.localScale = sc*(1+p); 
            yield return wf;
        }
        tmp.localScale = sc;
    }
}
