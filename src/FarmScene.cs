/*
 * A farm counting round: one randomly chosen animal fills a fixed row of animals standing on
 * shadows, and the same animal is offered as draggable copies with an empty dash slot for each.
 * The player drags the copies onto the slots, and each drop starts a check. Once every slot is
 * filled, both groups are pulsed and counted aloud, and a final tip tells whether the counts
 * match. The first round always has equal groups and rebuilds itself through Reset; later rounds
 * have a row that differs by one or two and end by calling the controller. Objects are looked up
 * by their names "bg", "animalParent", "animalPlane" and "dashParent", so those names must stay in
 * step with the code that creates them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FarmScene : MonoBehaviour
{

	/// <summary>
	/// Pool of animal names not used yet, built once. Each round removes the name it picks, so a
	/// rebuilt round shows a different animal.
	/// </summary>
	private List<string> animals;

	/// <summary>
	/// While true, Update ignores all input. Reset sets it and TInit clears it after its 0.1 s
	/// delay.
	/// </summary>
	private bool over;

	/// <summary>
	/// True only for the first round, where both groups have the same size. Reset clears it, so
	/// later rounds build unequal groups and end through the controller instead of Reset.
	/// </summary>
	private bool isFirst = true;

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

	/// <summary>
	/// The object being dragged. It is set when a press hits layer 10 and cleared on the release
	/// frame.
	/// </summary>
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

	private Image hand
	{
		get;
		set;
	}

	/// <summary>
	/// Pointer world position from the previous drag frame. Its zero start value suppresses the
	/// drag sound on the first sample, and it is not reset between drags.
	/// </summary>
	private Vector3 lastPos
	{
		get;
		set;
	}

	/// <summary>
	/// Scale of the selected object before the 1.3x enlarge, restored on release.
	/// </summary>
	private Vector3 initScale
	{
		get;
		set;
	}

	/// <summary>
	/// The background is created only on the first call, so the re-Init from Reset keeps it. Reset
	/// skips child index 0, which is expected to be this background.
	/// </summary>
	public void Init()
	{
		if (BG == null)
		{
			BG = UguiMaker.newRawImage("bg", base.transform, "equalandunequal_texture", "farmer_bg", false);
		}
		StartCoroutine(TInit());
	}

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		string _animal = string.Empty;
		over = false;
		if (animals == null)
		{
			animals = new List<string>();
			animals.Add(AnimalNamesEnum_farmer.Chook.ToString());
			animals.Add(AnimalNamesEnum_farmer.Cow.ToString());
			animals.Add(AnimalNamesEnum_farmer.Horse.ToString());
			animals.Add(AnimalNamesEnum_farmer.Pig.ToString());
			animals.Add(AnimalNamesEnum_farmer.Sheep.ToString());
		}
		if (soundMgr == null)
		{
			soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
		}
		// Random.Range on ints excludes 1000. For example, with five names a roll of 637 gives 637
		// % 5 = 2, so Horse is picked.
		int index = UnityEngine.Random.Range(0, 1000) % animals.Count;
		_animal = animals[index];
		animals.RemoveAt(index);
		if (ApkInfo.IsChinese())
		{
			Debug.LogError(_animal.ToLower());
			soundMgr.PlayTipList(new List<string>
			{
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound"
			}, new List<string>
			{
				"相等与不相等关卡1引导语6",
				_animal.ToLower(),
				"相等与不相等关卡1引导语7"
			});
		}
		else
		{
			soundMgr.PlayTipList(new List<string>
			{
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound",
				"equalandunequal_sound"
			}, new List<string>
			{
				"Equal & unequal 1 Guide language 4",
				_animal.ToLower() + ApkInfo.GetTipsLastName(),
				"Equal & unequal 1 Guide language 6",
				"Equal & unequal 1 Guide language 7"
			});
		}
		StartCoroutine(InitAnimals(_animal));
		yield break;
	}

	private IEnumerator InitAnimals(string _name)
	{
		yield return new WaitForSeconds(0.1f);
		// Random.Range(101, 1001) gives 101..1000; % 3 gives 0..2, and + 3 gives 3, 4 or 5. That
		// never exceeds the five positions from BirdPos, so posList[i] stays in range.
		int animalNumber = UnityEngine.Random.Range(101, 1001) % 3 + 3;
		float scale = AnimalScale(_name);
		WaitForSeconds wfs2 = new WaitForSeconds(0.1f);
		Vector3 initPos = new Vector3(-150f, -145f, 0f);
		Transform animalPlaneParent = UguiMaker.newGameObject("animalPlane", base.transform).transform;
		UguiMaker.InitGameObj(animalPlaneParent.gameObject, base.transform, "animalPlane", new Vector3(-53f, -150f, 0f), Vector3.one);
		int planeNumber = animalNumber;
		// After the first round the row size is pushed away from the slot count. For example, 3 or
		// 4 becomes 4 or 5, and 5 becomes 4 or 3.
		if (!isFirst)
		{
			if (animalNumber < 5)
			{
				planeNumber++;
			}
			else
			{
				planeNumber -= UnityEngine.Random.Range(0, 1000) % 2 + 1;
			}
		}
		soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);
		Vector3 flag_pos = FlagPos(_name);
		GameObject effect = null;
		// Shadows are spaced 170 apart starting at x = -150. For example, four shadows sit at
		// -150, 20, 190 and 360.
		for (int j = 0; j < planeNumber; j++)
		{
			Image shadow = UguiMaker.newImage("shadow", animalPlaneParent, "equalandunequal_sprite", "shadow", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(shadow.gameObject, animalPlaneParent, _name + "_shadow_" + j, initPos, Vector3.one);
			shadow.rectTransform.sizeDelta = new Vector2(150f, 60f);
			GameObject _go2 = ResManager.GetPrefab("equalandunequal_prefab", _name);
			_go2 = UguiMaker.InitGameObj(_go2, shadow.transform, _name, Vector3.zero, Vector3.zero);
			AnimalObject ao = _go2.AddComponent<AnimalObject>();
			ao.Init(scale, true);
			yield return wfs2;
			initPos.x += 170f;
			// Layer 12 is what the tap raycast in Update tests (mask 4096 = 1 << 12).
			shadow.gameObject.layer = 12;
			_go2.layer = 12;
			effect = ResManager.GetPrefab("equalandunequal_prefab", "chook_tanxi", shadow.transform);
			// The tap effect sits at FlagPos under the animal and stays hidden until the animal is
			// tapped.
			UguiMaker.InitGameObj(effect, _go2.transform, "tanxi", flag_pos, Vector3.one);
			effect.layer = 5;
			effect.SetActive(false);
		}
		soundMgr.PlayShort("equalandunequal_sound", "animalenter", 0.2f);
		List<Vector3> posList = BirdPos();
		// The five positions are shuffled, so the draggable animals take random places among them.
		posList = Common.BreakRank(posList);
		animalParent = UguiMaker.newGameObject("animalParent", base.transform).transform;
		for (int i = 0; i < animalNumber; i++)
		{
			GameObject animal_p = UguiMaker.newGameObject("animal_p" + i, animalParent);
			UguiMaker.InitGameObj(animal_p, animalParent, _name + "_" + i, posList[i], Vector3.one);
			GameObject _go = ResManager.GetPrefab("equalandunequal_prefab", _name);
			_go = UguiMaker.InitGameObj(_go, animal_p.transform, _name + "_" + i, Vector3.zero, Vector3.zero);
			// The drag raycast in Update filters on layer 10 (mask 1024 = 1 << 10).
			animal_p.layer = 10;
			AnimalObject ao = _go.AddComponent<AnimalObject>();
			ao.Init(scale);
			yield return wfs2;
		}
		Image dash = null;
		Transform dashParent = null;
		dashParent = UguiMaker.newGameObject("dashParent", base.transform).transform;
		Transform bg = base.transform.Find("bg");
		// dashParent is moved under bg, which is why TCheck and Reset find it through bg.
		UguiMaker.InitGameObj(dashParent.gameObject, bg, "dashParent", new Vector3(-45f, -130f, 0f), Vector3.one);
		initPos = new Vector3(-180f, 0f, 0f);
		BoxCollider bc = null;
		for (int k = 0; k < animalNumber; k++)
		{
			dash = UguiMaker.newImage("dash" + k, dashParent, "equalandunequal_sprite", "dash", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(dash.gameObject, dashParent, "dash" + k, initPos, Vector3.zero);
			initPos.x += 180f;
			bc = dash.gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			// The drop collider is 100 units taller than the dash image, giving a larger drop
			// target.
			bc.size = dash.rectTransform.sizeDelta + new Vector2(0f, 100f);
			dash.gameObject.layer = 11;
		}
		Transform _temp = null;
		float p2 = 0f;
		// Dashes appear one after another, 0.1 s apart. The easing loop does not yield, so each
		// dash reaches full scale within a single frame.
		for (int l = 0; l < dashParent.childCount; l++)
		{
			_temp = dashParent.GetChild(l);
			for (float k2 = 0f; k2 <= 1f; k2 += 0.08f)
			{
				p2 = Mathf.Sin((float)Math.PI / 2f * k2);
				_temp.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p2);
			}
			_temp.transform.localScale = Vector3.one;
			yield return wfs2;
		}
		// The hand hint is added only after all slots exist.
		CreateHand();
		yield break;
	}

	/// <summary>
	/// Pulses every AnimalObject under _p six times, using its initScale as the resting size. Each
	/// half pulse is 13 steps (i = 0, 0.08 … 0.96) of 0.02 s, so a pulse takes about 0.52 s and the
	/// whole run about 3.1 s.
	/// </summary>
	private IEnumerator ScaleAnimals(Transform _p)
	{
		AnimalObject[] aobs = _p.GetComponentsInChildren<AnimalObject>();
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		float p = 0f;
		for (int j = 0; j < 6; j++)
		{
			for (float i = 0f; i <= 1f; i += 0.08f)
			{
				p = Mathf.Sin((float)Math.PI / 2f * i);
				for (int k = 0; k < aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].initScale, aobs[k].initScale * 1.2f, p);
				}
				yield return wfs;
			}
			for (float i = 0f; i <= 1f; i += 0.08f)
			{
				p = Mathf.Sin((float)Math.PI / 2f * i);
				for (int k = 0; k < aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].transform.localScale, aobs[k].initScale, p);
				}
				yield return wfs;
			}
		}
		yield break;
	}

	/// <summary>
	/// Started after each successful drop. It does nothing until every slot holds an animal, then
	/// counts the slot group and the row group aloud.
	/// </summary>
	private IEnumerator TCheck()
	{
		yield return new WaitForSeconds(0.1f);
		Transform dashP = base.transform.Find("bg").Find("dashParent");
		Transform animalPlane = base.transform.Find("animalPlane");
		if (dashP == null)
		{
			yield break;
		}
		bool checkResult = CheckNumber(dashP);
		// The first round finishes by rebuilding through Reset, while later rounds finish through
		// the controller below.
		if (isFirst)
		{
			checkResult = CheckNumber(dashP);
			if (checkResult)
			{
				StartCoroutine(ScaleAnimals(dashP));
				// The slot count equals animalNumber, since there is one dash per draggable
				// animal.
				string[] str2 = PlaySound(dashP.childCount);
				if (!ApkInfo.IsChinese())
				{
					// Without Chinese the order is number, animal name, then tip. The Chinese
					// order puts the tip first and adds the per-animal clip from PlaySound.
					soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
					{
						str2[0],
						str2[2],
						"game-tips3-1-6-18" + ApkInfo.GetTipsLastName()
					});
				}
				else
				{
					soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
					{
						"game-tips3-1-6-18" + ApkInfo.GetTipsLastName(),
						str2[0],
						str2[1],
						str2[2]
					});
				}
				GlobalParam.AddQuesCorrect();
				yield return new WaitForSeconds(5f);
				StartCoroutine(ScaleAnimals(animalPlane));
				str2 = PlaySound(animalPlane.childCount);
				if (!ApkInfo.IsChinese())
				{
					soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
					{
						str2[0],
						str2[2],
						"game-tips3-1-6-19" + ApkInfo.GetTipsLastName()
					});
				}
				else
				{
					soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
					{
						"game-tips3-1-6-19" + ApkInfo.GetTipsLastName(),
						str2[0],
						str2[1],
						str2[2]
					});
				}
				yield return new WaitForSeconds(6f);
				string soundName = "game-tips3-1-6-7" + ApkInfo.GetTipsLastName();
				// In the first round the counts are equal, so the -7 tip plays; later rounds
				// always differ and get -8.
				if (dashP.childCount != animalPlane.childCount)
				{
					soundName = "game-tips3-1-6-8" + ApkInfo.GetTipsLastName();
				}
				soundMgr.PlayShort("equalandunequal_sound", soundName, 1f);
				yield return new WaitForSeconds(3f);
				Reset();
			}
			yield break;
		}
		if (checkResult)
		{
			GlobalParam.AddQuesCorrect();
			StartCoroutine(ScaleAnimals(dashP));
			string[] str = PlaySound(dashP.childCount);
			if (!ApkInfo.IsChinese())
			{
				soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
				{
					str[0],
					str[2],
					"game-tips3-1-6-18" + ApkInfo.GetTipsLastName()
				});
			}
			else
			{
				soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
				{
					"game-tips3-1-6-18" + ApkInfo.GetTipsLastName(),
					str[0],
					str[1],
					str[2]
				});
			}
			yield return new WaitForSeconds(5f);
			StartCoroutine(ScaleAnimals(animalPlane));
			str = PlaySound(animalPlane.childCount);
			if (!ApkInfo.IsChinese())
			{
				soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
				{
					str[0],
					str[2],
					"game-tips3-1-6-19" + ApkInfo.GetTipsLastName()
				});
			}
			else
			{
				soundMgr.PlaySoundList("equalandunequal_sound", new List<string>
				{
					"game-tips3-1-6-19" + ApkInfo.GetTipsLastName(),
					str[0],
					str[1],
					str[2]
				});
			}
			yield return new WaitForSeconds(6f);
			string soundName = "game-tips3-1-6-7" + ApkInfo.GetTipsLastName();
			if (dashP.childCount != animalPlane.childCount)
			{
				soundName = "game-tips3-1-6-8" + ApkInfo.GetTipsLastName();
			}
			soundMgr.PlayShort("equalandunequal_sound", soundName, 1f);
			yield return new WaitForSeconds(3f);
			EqualAndUnequalCtrl.gInstanse.CallBackFinish1();
		}
		yield break;
	}

	/// <summary>
	/// The hand starts fully transparent and is handed to HandGesture. Update hides it once the
	/// first drag begins.
	/// </summary>
	private void CreateHand()
	{
		hand = UguiMaker.newImage("hand", base.transform, "equalandunequal_sprite", "hand", false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(hand.gameObject, base.transform, "hand", Vector3.zero, Vector3.one);
		hand.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
		HandGesture hg = hand.gameObject.AddComponent<HandGesture>();
		hg.Init(hand);
	}

	/// <summary>
	/// Five fixed local positions under animalParent, one for each possible draggable animal. Five
	/// is the largest animalNumber.
	/// </summary>
	private List<Vector3> BirdPos()
	{
		List<Vector3> result = new List<Vector3>
		{
			new Vector3(77f, 115f, 0f),
			new Vector3(-45f, 100f, 0f),
			new Vector3(-168f, 58f, 0f),
			new Vector3(-289f, 40f, 0f),
			new Vector3(-433f, 28f, 0f)
		};
		return result;
	}

	/// <summary>
	/// Each frame handles three phases: a tap on a row animal on press, pick-up and dragging while
	/// held, and dropping onto a slot on release.
	/// </summary>
	private void Update()
	{
		if (over)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 1000f, 4096))
			{
				Transform trans = hit.transform;
				// Expects the particle effect at the first child of the hit object's first child.
				Transform effect = trans.GetChild(0).GetChild(0);
				// The clip name is taken from the text before the first '_'. For example,
				// "Cow_shadow_2" gives "cowno".
				soundMgr.PlayShort("equalandunequal_sound", trans.name.Split('_')[0].ToLower() + "no", 0.2f);
				if (effect != null)
				{
					effect.gameObject.SetActive(true);
					ParticleSystem ps = effect.GetComponent<ParticleSystem>();
					if (!ps.isPlaying)
					{
						ps.Play();
					}
					soundMgr.PlayShort("equalandunequal_sound", "error", 0.2f);
				}
			}
		}
		if (Input.GetMouseButton(0))
		{
			if (mSelect == null)
			{
				Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit2;
				if (Physics.Raycast(ray2, out hit2, 1000f, 1024))
				{
					mSelect = hit2.transform;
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
				Vector3 _mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				_mPos.z = 0f;
				// The drag sound plays only when the pointer moved since last frame, lastPos is
				// not zero, and nothing started by PlayOnly is still playing, so clips don't
				// stack.
				if (_mPos - lastPos != Vector3.zero && lastPos != Vector3.zero && !soundMgr.IsPlayingOnly())
				{
					string soundName = mSelect.name.Split('_')[0].ToLower() + "yes";
					soundMgr.PlayOnly("equalandunequal_sound", soundName, 0.2f);
				}
				lastPos = _mPos;
				Transform _parent = base.transform.Find("animalParent");
				// The pointer is converted into animalParent space and lowered by 40, so the
				// animal is drawn just below the pointer.
				Vector3 _ppos = _parent.transform.InverseTransformPoint(_mPos);
				_ppos.z = 0f;
				_ppos.y -= 40f;
				mSelect.transform.localPosition = _ppos;
			}
			if (mSelect != null)
			{
				AnimalObject ao = mSelect.GetComponentInChildren<AnimalObject>();
				ao.PlayClickAnimation();
			}
		}
		if (!Input.GetMouseButtonUp(0))
		{
			return;
		}
		if (mSelect != null)
		{
			Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit3;
			// Mask 2048 = 1 << 11 matches only the dash slots.
			if (Physics.Raycast(ray3, out hit3, 1000f, 2048))
			{
				Transform trans2 = hit3.transform;
				if (trans2.gameObject.layer == 11)
				{
					mSelect.transform.SetParent(trans2);
					mSelect.transform.localPosition = Vector3.zero;
					// Both colliders are turned off, so the placed animal can't be picked again
					// and the filled slot rejects later drops. That keeps at most one animal per
					// slot, as CheckNumber expects.
					BoxCollider bc = mSelect.GetComponentInChildren<BoxCollider>();
					if (bc != null)
					{
						bc.enabled = false;
					}
					bc = trans2.GetComponent<BoxCollider>();
					if (bc != null)
					{
						bc.enabled = false;
					}
					soundMgr.PlayShort("equalandunequal_sound", "fall", 0.2f);
					AnimalObject ao2 = mSelect.GetComponentInChildren<AnimalObject>();
					ao2.PlayIdleAnimation();
					StartCoroutine(TCheck());
				}
				else
				{
					AnimalObject ao3 = mSelect.GetComponentInChildren<AnimalObject>();
					ao3.StartCoroutine(ao3.BackInitPos());
				}
			}
			else
			{
				AnimalObject ao4 = mSelect.GetComponentInChildren<AnimalObject>();
				ao4.StartCoroutine(ao4.BackInitPos());
			}
			mSelect.transform.localScale = initScale;
		}
		// Reached only on the release frame, because the method returns earlier otherwise.
		mSelect = null;
	}

	/// <summary>
	/// over blocks input until the next TInit clears it. Destroy takes effect after the current
	/// frame, so child indices stay stable during the loop. Index 0 is skipped to keep the
	/// background, and Init then starts a new round with a new animal.
	/// </summary>
	private void Reset()
	{
		over = true;
		isFirst = false;
		Transform dash = base.transform.Find("bg").Find("dashParent");
		if (dash != null)
		{
			ExitAnimation(dash);
		}
		for (int i = 1; i < base.transform.childCount; i++)
		{
			ExitAnimation(base.transform.GetChild(i));
		}
		Init();
	}

	/// <summary>
	/// Returns true when every slot has at least one child, and also when there are no slots at
	/// all.
	/// </summary>
	private bool CheckNumber(Transform _dash)
	{
		bool result = true;
		for (int i = 0; i < _dash.childCount; i++)
		{
			if (_dash.GetChild(i).childCount == 0)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The scaling loop runs without yielding, so the object is simply destroyed at the end of the
	/// frame.
	/// </summary>
	private void ExitAnimation(Transform _tr)
	{
		float p2 = 0f;
		for (float i = 0f; i <= 1f; i += 0.02f)
		{
			p2 = Mathf.Sin((float)Math.PI / 2f * i);
			_tr.localScale = Vector3.Lerp(_tr.localScale, Vector3.zero, p2);
		}
		UnityEngine.Object.Destroy(_tr.gameObject);
	}

	/// <summary>
	/// Builds three clip names: [0] the count, [1] a per-animal clip used only in the Chinese
	/// order, and [2] the animal name. The name comes from the animal under the first shadow,
	/// lowercased. For example, four sheep give "4", "game-tips3-1-6-12" and "sheep", each with the
	/// tips suffix; an unlisted name leaves [1] null.
	/// </summary>
	private string[] PlaySound(int number = 0)
	{
		string[] result = new string[3];
		string _name = base.transform.Find("animalPlane").GetChild(0).GetChild(0).name.ToLower();
		switch (_name)
		{
		case "horse":
			result[1] = "game-tips3-1-6-21" + ApkInfo.GetTipsLastName();
			break;
		case "sheep":
			result[1] = "game-tips3-1-6-12" + ApkInfo.GetTipsLastName();
			break;
		case "cow":
			result[1] = "game-tips3-1-6-20" + ApkInfo.GetTipsLastName();
			break;
		case "pig":
			result[1] = "game-tips3-1-6-20" + ApkInfo.GetTipsLastName();
			break;
		case "chook":
			result[1] = "game-tips3-1-6-12" + ApkInfo.GetTipsLastName();
			break;
		}
		result[0] = number + ApkInfo.GetTipsLastName();
		result[2] = _name + ApkInfo.GetTipsLastName();
		return result;
	}

	/// <summary>
	/// Every path returns 0.2. Callers pass capitalized names, which match no case here, so the
	/// result is 0.2 either way.
	/// </summary>
	private float AnimalScale(string _animal)
	{
		float result = 0.2f;
		switch (_animal)
		{
		case "horse":
			result = 0.2f;
			break;
		case "sheep":
			result = 0.2f;
			break;
		case "cow":
			result = 0.2f;
			break;
		case "pig":
			result = 0.2f;
			break;
		case "chook":
			result = 0.2f;
			break;
		}
		return result;
	}

	/// <summary>
	/// Cases use the capitalized enum names that callers pass. Any other name gives Vector3.zero,
	/// and the result is used as the effect's local position under the animal.
	/// </summary>
	private Vector3 FlagPos(string _name)
	{
		Vector3 result = Vector3.zero;
		switch (_name)
		{
		case "Horse":
			result = new Vector3(-106f, 829f, 0f);
			break;
		case "Sheep":
			result = new Vector3(-221f, 560f, 0f);
			break;
		case "Cow":
			result = new Vector3(233f, 758f, 0f);
			break;
		case "Pig":
			result = new Vector3(-217f, 443f, 0f);
			break;
		case "Chook":
			result = new Vector3(-158f, 823f, 0f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Stops the coroutines of this component, such as a round being built or a pending check.
	/// BackInitPos runs on AnimalObject and is not stopped here.
	/// </summary>
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
