/*
 * Builds one round of a pond counting question. Init adds the background once and starts TInit.
 * TInit sets the animal name, plays the spoken prompt and passes the name to InitAnimals.
 * InitAnimals spawns a row of shadowed animals under "animalPlane" and a group of pond animals
 * under "animalParent", then pops in two buttons and wires their handlers. Releasing a button runs
 * TCheck, which compares the two groups' child counts with the button's meaning. Update plays
 * click feedback on raycast hits and, like the handlers, needs soundMgr, which TInit assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PondSceneSecond : MonoBehaviour {

	private RawImage BG { get; set; }
	private Transform animalParent { get; set; }
	private Transform mSelect { get; set; }

	private SoundManager soundMgr{ get; set;}


	/// <summary>
	/// Pool of animal names, built once and shrunk by one entry per round.
	/// </summary>
	private List<string> animals;

	public void Init () 
	{
		// Only the first Init creates the background; later calls reuse it.
		if (BG == null) {
			BG = UguiMaker.newRawImage ("bg", transform, "equalandunequal_texture", "pond_bg");
		}
		StartCoroutine (TInit ());
	}

	bool isFirst=true;
	IEnumerator TInit()
	{
		
		yield return new WaitForSeconds (0.1f);
		string _animal = string.Empty;
		// Building the list only when it is null keeps names removed by earlier rounds out of
		// later rounds.
		if (animals == null) {
			animals = new List<string> ();
			animals.Add (AnimalNamesEnum_pond.Duckling.ToString ());
			animals.Add (AnimalNamesEnum_pond.Frog.ToString ());
			animals.Add (AnimalNamesEnum_pond.Goose.ToString ());

		}
			if (soundMgr == null)
			{
				soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
			}

			// The count must be above zero, or the modulo throws. For example, with three names
			// and a roll of 500, 500 % 3 is 2, which picks Goose.
			int index = Random.Range (0, 1000) % animals.Count;
			_animal = animals [index];
		_animal = AnimalNamesEnum_pond.Frog.ToString ();

		// Each call pairs bundle names with clip names by position, so the two lists must stay the
		// same length. Non-Chinese builds get seven clips with a localized suffix; Chinese builds
		// get six clips in another order.
		if (!ApkInfo.IsChinese()) {
			soundMgr.PlayTipList (new List<string> {
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound"
			}, new List<string> {
				"game-tips3-1-6-34"+ApkInfo.GetTipsLastName(),
				_animal.ToLower()+ApkInfo.GetTipsLastName(),
				"game-tips3-1-6-24"+ApkInfo.GetTipsLastName(),
				"equal"+ApkInfo.GetTipsLastName(),
				_animal.ToLower()+ApkInfo.GetTipsLastName(),
				"game-tips3-1-6-25"+ApkInfo.GetTipsLastName(),
				"game-tips3-1-6-22"+ApkInfo.GetTipsLastName()
			},true);
		}else{
			soundMgr.PlayTipList (new List<string> {
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound"
			}, new List<string> {
				
				"game-tips3-1-6-24",
				_animal.ToLower (),
				"game-tips3-1-6-25",
				_animal.ToLower (),
				"equal",
				"game-tips3-1-6-22"
			
			},true);
		}
			// Removes the rolled entry so later rounds draw from the rest.
			animals.RemoveAt (index);	
		
			StartCoroutine (InitAnimals (_animal));
	}

	IEnumerator InitAnimals(string _name)
	{

		yield return new WaitForSeconds (0.1f);

		// Random.Range(101, 1001) yields 101 to 1000, so % 3 + 3 gives 3 to 5 pond animals. The
		// five positions from BirdPos bound this.
		int animalNumber = Random.Range(101, 1001) % 3 + 3;

		float scale = AnimalScale(_name);

		WaitForSeconds wfs = new WaitForSeconds(0.1f);

		// Each shadow moves 170 to the right. Five shadows land at x = -150, 20, 190, 360 and 530.
		Vector3 initPos = new Vector3(-150, -145, 0);

		Transform animalPlaneParent = UguiMaker.newGameObject("animalPlane", transform).transform;
		UguiMaker.InitGameObj(animalPlaneParent.gameObject, transform, "animalPlane", new Vector3(0, -100, 0), Vector3.one);
		// Starts at 3 to 5. When isFirst is false, fewer than five pond animals adds one (4 to 6);
		// otherwise one or two are taken away (1 to 4).
		int planeNumber = Random.Range(0, 1000) % 3 + 3;
		if (!isFirst)
		{
			if (animalNumber < 5)
			{
				planeNumber += 1;
			}
			else
			{
				planeNumber -= Random.Range(0, 1000) % 2 + 1;
			}
		}

		soundMgr.PlayShort("equalandunequal_sound","animalenter",0.2f);
		for (int i = 0; i < planeNumber; i++)
		{
			Image shadow = UguiMaker.newImage("shadow", animalPlaneParent, "equalandunequal_sprite", "shadow");
			UguiMaker.InitGameObj(shadow.gameObject, animalPlaneParent, _name + "_shadow_" + i, initPos, Vector3.one);
			shadow.rectTransform.sizeDelta = new Vector2(150, 60);
			GameObject _go = (GameObject)ResManager.GetPrefab("equalandunequal_prefab", _name);
			// The prefab starts at zero scale, and AnimalObject.Init receives the target scale.
			_go = UguiMaker.InitGameObj(_go, shadow.transform, _name, new Vector3(0, -15, 0), Vector3.zero);
			AnimalObject ao = _go.AddComponent<AnimalObject>();
			ao.Init(scale, true);
			yield return wfs;
				initPos.x += 170;
			_go.layer = 12;
		}

		soundMgr.PlayShort("equalandunequal_sound","animalenter",0.2f);
		List<Vector3> posList = BirdPos();
		// Shuffles the five positions, so the first animalNumber entries land in a random subset
		// of the spots.
		posList = Common.BreakRank<Vector3>(posList);
		animalParent = UguiMaker.newGameObject("animalParent", transform).transform;

		Image img = null;
		GameObject animalP = null;
		RectTransform rt = null;
		for (int a = 0; a < animalNumber; a++)
		{
			animalP = UguiMaker.newGameObject("animalP", animalParent);
			animalP.layer = 10;
			rt = animalP.GetComponent<RectTransform>();
			// A pivot y above 1 puts the pivot above the rect's top edge. Goose moves it farther
			// up, to 3.
			rt.pivot = new Vector2(0.5f, 1.2f);
			if (_name == AnimalNamesEnum_pond.Goose.ToString())
			{
				rt.pivot = new Vector2(0.5f, 3f);
			}
			UguiMaker.InitGameObj(animalP, animalP.transform, _name + "_animalP", posList[a], Vector3.zero);
			GameObject _go = (GameObject)ResManager.GetPrefab("equalandunequal_prefab", _name);
			_go = UguiMaker.InitGameObj(_go, animalP.transform, _name + "_" + a, Vector3.zero, Vector3.one);

			// The component sits on the wrapper, not on the prefab child. TCheck and Update reach
			// it through the GetComponent(s)InChildren calls.
			PondAnimalObject ao = animalP.AddComponent<PondAnimalObject>();
			ao.Init(scale);

			yield return wfs;
		}

		float p = 0;
		Image button_green = UguiMaker.newImage("button_green", transform, "equalandunequal_sprite", "button_green", true, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(button_green.gameObject, transform, "button_green", new Vector3(351, -340, 0), Vector3.zero);
		button_green.SetNativeSize();

		WaitForSeconds wf = new WaitForSeconds(0.02f);
		// i runs 0, 0.08, … 0.96, which is 13 steps of 0.02 s. p = sin(π/2·i) eases out, so at
		// 0.96, p is about 0.998.
		for (float i = 0; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 5 / 10 * i);
			button_green.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
			yield return wf;
		}

		Image button_orange = UguiMaker.newImage("button_orange", transform, "equalandunequal_sprite", "button_orange", true, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(button_orange.gameObject, transform, "button_orange", new Vector3(481, -340, 0), Vector3.zero);
		button_orange.SetNativeSize();

		for (float i = 0; i <= 1f; i += 0.08f)
		{
			p = Mathf.Sin(Mathf.PI * 5 / 10 * i);
			button_orange.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
			yield return wf;
		}

		// Pressing enlarges a button to 1.2. Releasing restores it to 1 and starts TCheck with
		// that button.
		EventTriggerListener.Get(button_green.gameObject).onDown = delegate(GameObject go)
		{
			soundMgr.PlayShort("equalandunequal_sound","buttonDown",0.1f);
			button_green.transform.localScale = Vector3.one * 1.2f;
			StopCoroutine(Scale(button_green.transform));
		};
		EventTriggerListener.Get(button_orange.gameObject).onDown = delegate(GameObject go)
		{
			soundMgr.PlayShort("equalandunequal_sound","buttonDown",0.1f);
			button_orange.transform.localScale = Vector3.one * 1.2f;
			StopCoroutine(Scale(button_orange.transform));
		};
		EventTriggerListener.Get(button_green.gameObject).onUp = delegate(GameObject go)
		{
			soundMgr.PlayShort("equalandunequal_sound","buttonUp",0.1f);
			button_green.transform.localScale = Vector3.one;
			StartCoroutine(TCheck(go));
		};
		EventTriggerListener.Get(button_orange.gameObject).onUp = delegate(GameObject go)
		{
			soundMgr.PlayShort("equalandunequal_sound","buttonUp",0.1f);
			button_orange.transform.localScale = Vector3.one;
			StartCoroutine(TCheck(go));
		};
	}

	IEnumerator TCheck(GameObject _go)
	{
		Image img = _go.GetComponent<Image>();
		// Blocks repeated presses on this button until the check ends.
		img.raycastTarget = false;

		// Each spawned shadow and wrapper is a direct child here, so the child counts equal the
		// numbers spawned.
		Transform animalParent = transform.Find("animalParent");
		int animalUpNumber = animalParent.childCount;
		Transform animalPlane = transform.Find("animalPlane");
		int planeNumber = animalPlane.childCount;

		bool equal = planeNumber == animalUpNumber ? true : false;
		bool buttonEqual = false;
		// A name containing "green" means the player answered "equal"; any other button means
		// "unequal".
		if (_go.name.Contains("green"))
		{
			buttonEqual = true;
		}

		PondAnimalObject[] up = animalParent.GetComponentsInChildren<PondAnimalObject>();
		AnimalObject[] plane = animalPlane.GetComponentsInChildren<AnimalObject>();

		// Correct when the choice matches the counts. For example, 4 and 4 with green is correct,
		// and 4 and 5 with orange is correct.
		if (buttonEqual == equal)
		{
			// Locks both buttons. The final line re-enables only the pressed one, so the other
			// stays locked after a correct answer.
			transform.Find("button_green").GetComponent<Image>().raycastTarget = false;
			transform.Find("button_orange").GetComponent<Image>().raycastTarget = false;

			GameObject effect = ResManager.GetPrefab("equalandunequal_prefab", "effect_star", _go.transform);
			

			ParticleSystem ps = effect.GetComponent<ParticleSystem>();
			if (ps != null && !ps.isPlaying)
			{
				ps.Play();
			}
			if (soundMgr.is_playing_tip) {
				soundMgr.StopTip ();
			}
			soundMgr.PlayShort("equalandunequal_sound","stareffect",0.2f);


			for (int a = 0; a < up.Length; a++)
			{
				up[a].PlaySucceedAnimation();
			}
			for (int b = 0; b < plane.Length; b++)
			{
				plane[b].PlaySucceedAnimation();
			}
			GlobalParam.AddQuesCorrect();

			// The three-second wait lets the effect and animations play before the round finishes.
			yield return new WaitForSeconds(3f);
			EAUSecond.instanse.CallBackFinish();
		}
		else
		{
			// A wrong answer leaves both buttons active for another try, and each wrong press adds
			// one error.
			if (soundMgr.is_playing_tip) {
				soundMgr.StopTip ();
			}
			for (int a = 0; a < up.Length; a++)
			{
				up[a].PlayDefeatedAnimation();
			}
			for (int b = 0; b < plane.Length; b++)
			{
				plane[b].PlayDefeatedAnimation();
			}
			GlobalParam.AddQuesError();
		}
		img.raycastTarget = true;
	}

	/// <summary>
	/// Five fixed local positions, which set the most pond animals a round can hold.
	/// </summary>
	List<Vector3> BirdPos()
	{
		List<Vector3> posList;
		posList = new List<Vector3>
		{
			new Vector3(-273, -15, 0),
			new Vector3(-63, 84, 0),
			new Vector3(-168, 110, 0),
			new Vector3(-272, 120, 0),
			new Vector3(-370, 30, 0)
		};
		return posList;
	}

	float AnimalScale(string _animal)
	{
		// Names not listed keep the 0.2 default, the same as Goose.
		float scale = .2f;
		switch (_animal)
		{
			case "Duckling":
				scale = .5f;
				break;
			case "Frog":
				scale = 1f;
				break;
			case "Goose":
				scale = .2f;
				break;
		}

		return scale;
	}

	void Update()
	{


				// Only objects with 3D physics colliders respond, because this uses
				// Physics.Raycast.
				if(Input.GetMouseButtonDown(0)){
				
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit)) {
						Transform _trans = hit.transform;
						// The clip is the hit name up to its first underscore, lowercased, plus
						// "yes". For example, "Frog_2" gives "frogyes".
						soundMgr.PlayShort("equalandunequal_sound",_trans.name.Split('_')[0].ToLower()+"yes",0.2f);

						// Hits containing a PondAnimalObject also show their "water" child. Any
						// other hit is expected to contain an AnimalObject.
						PondAnimalObject upParent= _trans.GetComponentInChildren<PondAnimalObject> ();
						if (upParent!=null) {
							
							upParent.PlayClickAnimation ();

							upParent.transform.Find ("water").gameObject.SetActive (true);
						}else{
							AnimalObject downParent = _trans.GetComponentInChildren<AnimalObject> ();
							downParent.PlayClickAnimation ();
						}
					}
				}

	}

	IEnumerator Scale(Transform tmp)
	{
		yield break;
	}

}
