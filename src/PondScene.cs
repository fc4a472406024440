/*
 * Runs a pond counting round: it picks one of three animals, lines up a row of that animal on a
 * plane, scatters more of the same kind in the pond, and lays out one dash for each pond animal.
 * The player drags pond animals onto dashes. Update routes mouse input by physics layer, and each
 * successful drop starts TCheck, which waits until every dash is filled, then pulses and narrates
 * both counts and says whether they match. Init, TInit and InitAnimals build a round in that
 * order. Reset tears the round down and calls Init again with isFirst cleared, and the second
 * round ends through the controller's finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PondScene : MonoBehaviour
{
	private RawImage BG{ get; set; }
	/// <summary>
	/// Animal names not used yet. Each round removes its pick, so the second round shows a
	/// different animal from the first.
	/// </summary>
	private List<string> animals;
	private Transform animalParent{ get; set; }
	/// <summary>
	/// The pond animal being dragged. It is null when nothing is held and is cleared on every mouse
	/// release.
	/// </summary>
	private Transform mSelect{ get; set; }
	/// <summary>
	/// Set by Reset so input is ignored while a round is torn down; TInit clears it when the next
	/// round starts.
	/// </summary>
	private bool over;
	private SoundManager soundMgr{ get; set; }
	private Image hand{ get; set; }
	/// <summary>
	/// World-space pointer position from the previous held frame, used to tell whether the dragged
	/// animal moved.
	/// </summary>
	private Vector3 lastPos{ get; set; }
	/// <summary>
	/// Scale of the dragged animal before it was enlarged to 1.3×, restored on release.
	/// </summary>
	private Vector3 initScale{ get; set; }
	/// <summary>
	/// True only in the first round. Reset clears it, which makes the plane count differ from the
	/// pond count and makes TCheck finish the level instead of resetting.
	/// </summary>
	private bool isFirst = true;
	public void Init()
	{
		if(BG == null){
			// Made only once. Reset destroys children from index 1 on, so a background made first
			// as child 0 survives between rounds.
			BG = UguiMaker.newRawImage("bg", transform, EnumItemName_Equalandunequal.equalandunequal_texture, "pond_bg");
		}
		StartCoroutine(TInit());
	}

	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		string _animal = string.Empty;
		over = false;
		if(animals == null){
			animals = new List<string>();
			animals.Add(AnimalNamesEnum_pond.Duckling.ToString());
			animals.Add(AnimalNamesEnum_pond.Frog.ToString());
			animals.Add(AnimalNamesEnum_pond.Goose.ToString());
		}
		// A random number modulo the list size picks the animal. For example, 737 % 3 = 2 picks
		// Goose in the first round, and RemoveAt keeps it from repeating.
		int index = Random.Range(0, 1000)%animals.Count;
		_animal = animals[index];
		animals.RemoveAt(index);
		if(soundMgr == null){
			soundMgr = EqualAndUnequalCtrl.gInstanse.mSound;
		}
		// Chinese narration uses three clips and other languages use four, each with the lowercase
		// animal name after the first clip.
		if(ApkInfo.IsChinese())
			soundMgr.PlayTipList(new List<string>(){
				EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.equalandunequal_sound, 
				EnumItemName_Equalandunequal.equalandunequal_sound },
				new List<string>(){"相等与不相等关卡1引导语4", _animal.ToLower(), "相等与不相等关卡1引导语7"}, true);
		else
			soundMgr.PlayTipList(new List<string>(){
				EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.equalandunequal_sound, 
				EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.equalandunequal_sound },
				new List<string>(){"Equal & unequal 1 Guide language 4", _animal.ToLower()+ApkInfo.GetTipsLastName(), "Equal & unequal 1 Guide language 4-1",
									"Equal & unequal 1 Guide language 7"}, true);
		StartCoroutine(InitAnimals(_animal));
	}

	IEnumerator InitAnimals(string _name){
		yield return new WaitForSeconds(0.1f);
		// Values 101 to 1000 mod 3 give 0 to 2, so there are 3 to 5 pond animals, which fits the
		// five BirdPos slots.
		int animalNumber = Random.Range(101, 1001)%3 + 3;
		float scale = AnimalScale(_name);
		WaitForSeconds wfs = new WaitForSeconds(0.1f);
		Vector3 initPos = new Vector3(-150, -145, 0);
		Transform animalPlaneParent = UguiMaker.newGameObject("animalPlane", transform).transform;
		UguiMaker.InitGameObj(animalPlaneParent.gameObject, transform, "animalPlane",new Vector3(-15,-154,0),Vector3.one);
		int planeNumber = animalNumber;
		// In later rounds the plane count is forced to differ: 3 or 4 becomes 4 or 5, and 5
		// becomes 3 or 4. In the first round both counts are equal.
		if(!isFirst){
			if(animalNumber<5){
				planeNumber++;
			} else{
				planeNumber -= (Random.Range(0, 1000)%2+1);
			}
		}
		soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.animalenter, 0.2f);
		Vector3 flag_pos = FlagPos(_name);
		GameObject effect = null;
		for(int i=0; i<planeNumber; i++){
			Image shadow = UguiMaker.newImage("shadow", animalPlaneParent, EnumItemName_Equalandunequal.equalandunequal_sprite, "shadow");
			// Shadows are spaced 170 apart from x = -150, so five shadows reach x = 530.
			UguiMaker.InitGameObj(shadow.gameObject, animalPlaneParent, _name+"_shadow_"+i, initPos, Vector3.one);
			shadow.rectTransform.sizeDelta = new Vector2(150, 60);

			GameObject go = ResManager.GetPrefab(EnumItemName_Equalandunequal.equalandunequal_prefab, _name);
			// The animal is placed at zero scale and given its per-animal scale through
			// AnimalObject.Init.
			go = UguiMaker.InitGameObj(go, shadow.transform, _name, new Vector3(0, -15, 0), Vector3.zero);
			AnimalObject ao = go.AddComponent<AnimalObject>();
			ao.Init(scale, true);

			// Layer 12 marks plane animals, which Update raycasts on click for the refusal
			// feedback.
			shadow.gameObject.layer = 12;
			go.layer = 12; 

			yield return wfs;
			initPos.x += 170;

			// The effect sits at the FlagPos offset on the animal and stays hidden until the
			// animal is clicked.
			effect = ResManager.GetPrefab(EnumItemName_Equalandunequal.equalandunequal_prefab, EnumItemName_Equalandunequal.chook_tanxi, shadow.transform);
			UguiMaker.InitGameObj(effect, go.transform, "tanxi", flag_pos, Vector3.one);
			effect.SetActive(false);
			effect.layer = 5;
		}
		soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.animalenter, 0.2f);
		List<Vector3> posList = BirdPos();
		// Common.BreakRank reorders the five slots, and only the first animalNumber entries are
		// used.
		posList = Common.BreakRank<Vector3>(posList);
		animalParent = UguiMaker.newGameObject("animalParent", transform).transform;
		Image img = null;
		GameObject animalP = null;
		RectTransform rt = null;
		for(int i=0;i<animalNumber; i++){
			animalP = UguiMaker.newGameObject(_name+"_"+i, animalParent);
			// Layer 10 marks draggable pond animals.
			animalP.layer = 10;
			rt = animalP.GetComponent<RectTransform>();
			rt.pivot = new Vector2(0.5f, 1.2f);
			if(_name == AnimalNamesEnum_pond.Goose.ToString()){
				rt.pivot = new Vector2(0.5f, 3f);
			}
			UguiMaker.InitGameObj(animalP, animalP.transform, _name+"_"+i, posList[i], Vector3.zero);
			GameObject go = ResManager.GetPrefab(EnumItemName_Equalandunequal.equalandunequal_prefab, _name);
			go = UguiMaker.InitGameObj(go, animalP.transform, _name+"_"+i, Vector3.zero, Vector3.one);
			PondAnimalObject ao = animalP.AddComponent<PondAnimalObject>();
			ao.Init(scale);
			yield return wfs;
		}
		Image dash = null;
		Transform dashParent = null;
		dashParent = UguiMaker.newGameObject("dashParent", transform).transform;
		Transform bg = transform.Find("bg");
		// The dash row is placed under bg, so TCheck looks it up as bg/dashParent and Reset
		// removes it separately.
		UguiMaker.InitGameObj(dashParent.gameObject, bg, "dashParent", new Vector3(0, -142, 0), Vector3.one);
		initPos = new Vector3(-180, 0, 0);
		BoxCollider bc = null;
		// One dash per pond animal, 180 apart from x = -180, on layer 11 as drop targets. Each
		// collider is 100 taller than the dash sprite.
		for(int i=0; i<animalNumber; i++){
			dash = UguiMaker.newImage("dash"+i, dashParent, EnumItemName_Equalandunequal.equalandunequal_sprite, "dash");
			UguiMaker.InitGameObj(dash.gameObject, dashParent, "dash"+i, initPos, Vector3.zero);
			initPos.x += 180;
			bc = dash.gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = dash.rectTransform.sizeDelta + new Vector2(0, 100);
			dash.gameObject.layer = 11;
		}
		Transform _temp = null;
		float p = 0;
		// The dashes appear one after another at 0.1 s intervals at full scale before the hand
		// hint is made.
		for(int i=0; i<dashParent.childCount; i++){
			_temp = dashParent.GetChild(i);
			for(float time=0f; time<=1; time+=0.08f){
				p = Mathf.Sin(time*Mathf.PI/2);
				_temp.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
			}
			_temp.transform.localScale = Vector3.one;
			yield return wfs;
		}
		CreateHand();
	}

	/// <summary>
	/// Pulses every PondAnimalObject under the transform six times. Each pulse grows to 1.3×
	/// initScale over about 13 steps of 0.02 s (t from 0 by 0.08 while ≤ 1), then eases back by
	/// lerping the current scale toward initScale.
	/// </summary>
	IEnumerator ScaleAnimals(Transform _p){
		PondAnimalObject[] aobs = _p.GetComponentsInChildren<PondAnimalObject>();
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		float p = 0;
		for(int i=0; i<6; i++){
			for(float t=0; t<=1; t+=0.08f)
			{
				p = Mathf.Sin(t*Mathf.PI/2);
				for(int k=0; k<aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].initScale, aobs[k].initScale*1.3f, p);
				}
				yield return wfs;
			}
			for(float t=0; t<=1; t+=0.08f)
			{
				p = Mathf.Sin(t*Mathf.PI/2);
				for(int k=0; k<aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].transform.localScale, aobs[k].initScale, p);
				}
				yield return wfs;
			}
		}
	}

	/// <summary>
	/// Same six pulses for the plane animals, growing to 1.2×.
	/// </summary>
	IEnumerator ScaleAnimalsPlane(Transform _p){
		AnimalObject[] aobs = _p.GetComponentsInChildren<AnimalObject>();
		WaitForSeconds wfs = new WaitForSeconds(0.02f);
		float p = 0;
		for(int i=0; i<6; i++){
			for(float t=0; t<=1; t+=0.08f)
			{
				p = Mathf.Sin(t*Mathf.PI/2);
				for(int k=0; k<aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].initScale, aobs[k].initScale*1.2f, p);
				}
				yield return wfs;
			}
			for(float t=0; t<=1; t+=0.08f)
			{
				p = Mathf.Sin(t*Mathf.PI/2);
				for(int k=0; k<aobs.Length; k++)
				{
					aobs[k].transform.localScale = Vector3.Lerp(aobs[k].transform.localScale, aobs[k].initScale, p);
				}
				yield return wfs;
			}
		}
	}

	/// <summary>
	/// Runs after each drop. It does nothing until every dash holds an animal.
	/// </summary>
	IEnumerator TCheck(){
		yield return new WaitForSeconds(0.1f);
		Transform dashP = transform.Find("bg").Find("dashParent");
		Transform animalPlane = transform.Find("animalPlane");
		if(dashP == null)
			yield break;
		bool checkResult = CheckNumber(dashP);
		// In the first round the correct count is added, and the narration runs, only once every
		// dash holds an animal.
		if(isFirst){
			checkResult = CheckNumber(dashP);
			if(checkResult){
				GlobalParam.AddQuesCorrect();
				StartCoroutine(ScaleAnimals(dashP));
				// str holds the count, tip 12 and the animal name. English plays the count, then
				// the name, then the tip; Chinese plays the tip first, then all three.
				string[] str = PlaySound(dashP.childCount);
				if(!ApkInfo.IsChinese())
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){str[0], str[2], "game-tips3-1-6-14"+ApkInfo.GetTipsLastName()}, null);
				else
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){"game-tips3-1-6-14"+ApkInfo.GetTipsLastName(), str[0], str[1], str[2]}, null);
				// These waits give each narration and pulse time to finish before the next one
				// starts.
				yield return new WaitForSeconds(5.0f);
				StartCoroutine(ScaleAnimalsPlane(animalPlane));
				str = PlaySound(animalPlane.childCount);
				if(!ApkInfo.IsChinese())
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){str[0], str[2], "game-tips3-1-6-15"+ApkInfo.GetTipsLastName()}, null);
				else
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){"game-tips3-1-6-15"+ApkInfo.GetTipsLastName(), str[0], str[1], str[2]}, null);
				yield return new WaitForSeconds(6f);
				string soundName = "game-tips3-1-6-7"+ApkInfo.GetTipsLastName();
				// In the first round both counts are always equal, so tip 7 plays. In later rounds
				// they always differ, so tip 8 plays.
				if(dashP.childCount != animalPlane.childCount)
					soundName = "game-tips3-1-6-8"+ApkInfo.GetTipsLastName();
				soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, soundName);
				yield return new WaitForSeconds(3f);
				// Starts the second round.
				Reset();
			}
		} else {
			if(checkResult){
				GlobalParam.AddQuesCorrect();
				StartCoroutine(ScaleAnimals(dashP));
				string[] str = PlaySound(dashP.childCount);
				if(!ApkInfo.IsChinese())
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){str[0], str[2], "game-tips3-1-6-14"+ApkInfo.GetTipsLastName()}, null);
				else
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){"game-tips3-1-6-14"+ApkInfo.GetTipsLastName(), str[0], str[1], str[2]}, null);
				yield return new WaitForSeconds(5.0f);
				StartCoroutine(ScaleAnimalsPlane(animalPlane));
				str = PlaySound(animalPlane.childCount);
				if(!ApkInfo.IsChinese())
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){str[0], str[2], "game-tips3-1-6-15"+ApkInfo.GetTipsLastName()}, null);
				else
				soundMgr.PlaySoundList(EnumItemName_Equalandunequal.equalandunequal_sound, new List<string>(){"game-tips3-1-6-15", str[0], str[1], str[2]}, null);
				
				yield return new WaitForSeconds(6f);
				string soundName = "game-tips3-1-6-7"+ApkInfo.GetTipsLastName();
				if(dashP.childCount != animalPlane.childCount)
					soundName = "game-tips3-1-6-8"+ApkInfo.GetTipsLastName();
				soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, soundName);
				yield return new WaitForSeconds(3f);
				// The second round hands control back through the controller's callback.
				EqualAndUnequalCtrl.gInstanse.CallBackFinish1();
			}
		}
	}

	/// <summary>
	/// The hand starts fully transparent and is driven by HandGesture. Update hides it on the first
	/// pick.
	/// </summary>
	void CreateHand(){
		hand = UguiMaker.newImage("hand", transform, EnumItemName_Equalandunequal.equalandunequal_sprite, "hand", false, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
		hand.color = new Color32(255, 255, 255, 0);
		HandGesture gesture = hand.gameObject.AddComponent<HandGesture>();
		gesture.Init(hand);
	}

	/// <summary>
	/// Five fixed pond slots, enough for the maximum of five animals.
	/// </summary>
	List<Vector3> BirdPos(){
		return new List<Vector3>{new Vector3(-273, -15, 0), new Vector3(-63, 84, 0), new Vector3(-168, 110, 0), new Vector3(-272, 120, 0), new Vector3(-370, 30, 0)};
	}

	void Update(){
		// While over is set, all input is ignored between rounds.
		if(over)
			return;
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Clicking a plane animal (layer 12) plays the name prefix plus "no", so
			// "Frog_shadow_2" gives "frogno". It then shows and plays the hit object's first
			// grandchild as a particle effect, along with the error sound.
			if(Physics.Raycast(ray, out hit, 1000, 1<<12)){
				Transform _temp = hit.transform;
				Transform fla = _temp.GetChild(0).GetChild(0);
				soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, _temp.name.Split('_')[0].ToLower()+"no", 0.2f);
				if(fla != null){
					fla.gameObject.SetActive(true);
					ParticleSystem ps = fla.GetComponent<ParticleSystem>();
					if(!ps.isPlaying){
						ps.Play();
					}
					soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.error, 0.2f);
				}
			}
		}
		if(Input.GetMouseButton(0)){
			// Picking raycasts layer 10, enlarges the animal 1.3× and hides the hand.
			if(mSelect == null){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, 1000, 1<<10)){
					mSelect = hit.transform;
					initScale = mSelect.transform.localScale;
					mSelect.transform.localScale = initScale*1.3f;
					if(hand != null && hand.gameObject.activeSelf)
					{
						hand.gameObject.SetActive(false);
					}
				}
			}else{
				Vector3 _p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				_p.z =0;
				// The "yes" clip plays only if the pointer moved since the last frame, lastPos is
				// non-zero and no PlayOnly clip is playing, so it is not restarted every frame.
				if(_p-lastPos!=Vector3.zero && lastPos!=Vector3.zero && !soundMgr.IsPlayingOnly()){
					string _name = mSelect.name.Split('_')[0].ToLower()+"yes";
					soundMgr.PlayOnly(EnumItemName_Equalandunequal.equalandunequal_sound, _name, 0.2f, false);
				}
				lastPos = _p;
				Transform aP = transform.Find("animalParent");
				// The pointer is converted into animalParent's local space so the animal follows
				// the cursor.
				Vector3 _pos = aP.transform.InverseTransformPoint(_p);
				_pos.z = 0;
				mSelect.transform.localPosition = _pos;
			}
			// The click animation is replayed on every held frame.
			if(mSelect != null){
				PondAnimalObject pao = mSelect.GetComponent<PondAnimalObject>();
				pao.PlayClickAnimation();
			}
		}
		if(Input.GetMouseButtonUp(0)){
			if(mSelect != null){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// Only dash colliders (layer 11) count as a drop.
				if(Physics.Raycast(ray, out hit, 1000, 1<<11)){
					Transform _temp = hit.transform;
					if(_temp.gameObject.layer == 11)
					{
						// The animal snaps 40 above the dash. Both colliders are disabled, so the
						// animal can't be picked again and the dash can't take a second animal;
						// TCheck then runs.
						mSelect.transform.SetParent(_temp);
						mSelect.transform.localPosition = Vector3.zero+new Vector3(0, 40, 0);
						mSelect.transform.localScale = initScale;
						BoxCollider bc = mSelect.GetComponent<BoxCollider>();
						if(bc != null)
							bc.enabled = false;
						bc = _temp.GetComponent<BoxCollider>();
						if(bc != null)
							bc.enabled = false;
						soundMgr.PlayShort(EnumItemName_Equalandunequal.equalandunequal_sound, EnumItemName_Equalandunequal.fall, 0.2f);
						PondAnimalObject pao = mSelect.GetComponent<PondAnimalObject>();
						pao.PlayIdleAnimation();
						StartCoroutine(TCheck());
					}else{
						PondAnimalObject pao = mSelect.GetComponent<PondAnimalObject>();
						// A drop that misses a dash sends the animal back through a coroutine
						// running on the animal itself.
						pao.StartCoroutine(pao.BackInitPos());
					}
				}else{
					PondAnimalObject pao = mSelect.GetComponent<PondAnimalObject>();
					pao.StartCoroutine(pao.BackInitPos());
				}
				mSelect.transform.localScale = initScale;
			}
			mSelect = null;
		}
	}
	/// <summary>
	/// Blocks input, marks later rounds, removes this round's objects and builds a new round on the
	/// kept background.
	/// </summary>
	void Reset(){
		over = true;
		isFirst = false;
		Transform _temp = transform.Find("bg").Find("dashParent");
		if(_temp != null)
			ExitAnimation(_temp);
		// Destroy takes effect at the end of the frame, so child indices stay valid during this
		// loop. Index 0 is skipped.
		for(int i=1; i<transform.childCount; i++){
			ExitAnimation(transform.GetChild(i));
		}
		Init();
	}
	/// <summary>
	/// True only when every dash has a child; also true when there are no dashes.
	/// </summary>
	bool CheckNumber(Transform _dash){
		bool result = true;
		for(int i=0; i<_dash.childCount; i++){
			if(_dash.GetChild(i).childCount == 0){
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The lerp loop has no yields, so it finishes within one frame before the object is destroyed.
	/// </summary>
	void ExitAnimation(Transform _tr){
		float p = 0;
		for(float t=0; t<=1; t+=0.02f)
		{
			p = Mathf.Sin(t*Mathf.PI/2);
			_tr.localScale = Vector3.Lerp(_tr.localScale, Vector3.zero, p);
		}
		Destroy(_tr.gameObject);
	}

	/// <summary>
	/// Returns [count clip, tip 12 clip, animal name clip], each with the tips suffix. str[1] stays
	/// null unless the name matches one of the three constants.
	/// </summary>
	string[] PlaySound(int number=0){
		string[] str = new string[3];
		// The name comes from the first shadow's first child, the plane animal named after the
		// chosen animal.
		string _name = transform.Find("animalPlane").GetChild(0).GetChild(0).name.ToLower();
			switch(_name){
			case EnumItemName_Equalandunequal.duckling:
			case EnumItemName_Equalandunequal.goose:
			case EnumItemName_Equalandunequal.frog:
			str[1] = "game-tips3-1-6-12"+ApkInfo.GetTipsLastName();
			break;
		}
		
		str[0] = number.ToString()+ApkInfo.GetTipsLastName();
		str[2] = _name+ApkInfo.GetTipsLastName();
		return str;
	}

	/// <summary>
	/// Unknown names fall back to 0.2, the same as Goose.
	/// </summary>
	float AnimalScale(string _animal){
		float _scale = 0.2f;
		switch(_animal){
			case "Duckling":
			_scale = 0.5f;
			break;
			case "Frog":
			_scale = 1f;
			break;
			case "Goose":
			_scale = 0.2f;
			break;
		}
		return _scale;
	}

	/// <summary>
	/// Unknown names give a zero offset.
	/// </summary>
	Vector3 FlagPos(string _name){
		Vector3 _pos = Vector3.zero;
		switch(_name){
			case "Duckling":
				_pos = new Vector3(-23, 189, 0f);
				break;
			case "Goose":
				_pos = new Vector3(-119, 690, 0f);
				break;
			case "Frog":
				_pos = new Vector3(0, 138, 0f);
				break;
		}
		return _pos;
	}
	/// <summary>
	/// Stops only this component's coroutines. BackInitPos runs on PondAnimalObject and is not
	/// affected.
	/// </summary>
	void OnDisable(){
		StopAllCoroutines();
	}
}
