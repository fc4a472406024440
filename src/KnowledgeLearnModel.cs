/*
 * Shows 22 animals one at a time in a panel. GetAnimals lays them out 1000 units apart inside a
 * fishShowPos container, so animal k is centred when the container's x is −1000·k. The two arrow
 * buttons shift the container by 1000, hide the previous fishDic entry, show the new one and play
 * its tip clip through PlaySound. TInit, started from Start, builds the controls on a timed
 * schedule and scales the arrows in only after all animals exist. Update resolves taps with a
 * physics raycast: the background spawns bubbles, an animal plays its click animation and any
 * special reaction, and a bubble breaks. OnEnable and OnDisable toggle the title tip button, the
 * check button and HappyFishCtrl's pro flag as a pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 知识学习模块(选择动物)
/// </summary>
public class KnowledgeLearnModel : MonoBehaviour
{
    List<string> fishNames;
    /// <summary>
    /// Animals keyed by their index 1..22 from GetAnimals. The key is the k in the container
    /// position −1000·k, so LeftToRight and RightToLeft look entries up as −x/1000. It stays null
    /// until TInit runs, which is why OnEnable checks it before use.
    /// </summary>
    Dictionary<int, GameObject> fishDic;
    int index = 21;
    void OnEnable()
    {
        // On the first enable this runs before Start, so the container does not exist yet and Find
        // returns null. On later enables it moves the view back to x = −1000, which centres animal
        // 1.
        Transform _fishPos = transform.Find("fishShowPos");
        if (_fishPos != null)
        {
            _fishPos.transform.localPosition = new Vector3(-1000, -150, 0);
        }
        AudioSource _audio1 = GetComponent<AudioSource>();
        if (_audio1 != null)
        {
            _audio1.playOnAwake = false;
        }
        // Shows animal 1 again to match the reset container position.
        if (fishDic != null)
        {
            if (fishDic.ContainsKey(1))
            {
                fishDic[1].SetActive(true);
            }
        }
        // Disabled while the panel is open and re-enabled in OnDisable; the two methods must
        // change the same objects in step.
        TopTitleCtl.instance.transform.Find("tip").GetComponent<Button>().enabled = false;
        // The panel expects its grandparent to own bg/checkbtn, and StopPlayMusic stops the
        // AudioSources on that same object.
        Transform _childTrans1 = transform.parent.parent.Find("bg");
        if (_childTrans1 != null)
        {
            Transform _childTrans2 = _childTrans1.Find("checkbtn");
            if (_childTrans2 != null)
            {
                _childTrans2.gameObject.SetActive(false);
            }
        }
        HappyFishCtrl.gInstanse.pro = true;
    }
    void Start()
    {
        // The panel starts semi-transparent (alpha 150 of 255) until OnEnter fades it.
        Image panel = GetComponent<Image>();
        panel.color = new Color32(255, 255, 255, 150);
        StartCoroutine(TInit());
    }
    void Update()
    {

        // Taps are resolved with a 3D physics raycast, so only objects carrying colliders can be
        // hit. LearnModelCreateBubble gives each bubble a BoxCollider for this reason.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject tempGo = hit.transform.gameObject;
                if (tempGo.name == "bg_hw")
                {
                    // Converts the screen point to world space, then into bubbleParent's local
                    // space with z zeroed, so the bubbles spawn under the finger inside the UI
                    // hierarchy.
                    Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The holder is created on the first background tap and reused for every later
                    // burst.
                    if (_bubbleParent == null)
                    {
                        _bubbleParent = UguiMaker.newGameObject("bubbleParent", transform);
                    }
                    _pos = _bubbleParent.transform.InverseTransformPoint(_pos);
                    _pos.z = 0;
                    StartCoroutine(LearnModelCreateBubble(_pos, _bubbleParent.transform));
                }
                //点击鱼
                if (tempGo.tag == "fish")
                {
                    SkeletonGraphic skg = tempGo.GetComponent<SkeletonGraphic>();
                    if (skg != null)
                    {
                        // Clearing the running tracks lets the click animation below start from an
                        // empty state.
                        skg.AnimationState.ClearTracks();
                    }
                    Transform _fachi = null;
                    //鱼吃小鱼
                    if (tempGo.name == FishNamesEnum.fish_ankang.ToString())
                    {
                        // For the index-1 animal: GetAnimals creates the animal, then its label,
                        // then the lp holder under the container, so child 2 is the holder of the
                        // three little fish. It is shown and handed to LittleFish.EatFish.
                        LittleFish _little = tempGo.GetComponent<LittleFish>();
                        Transform _eyufish = tempGo.transform.parent.GetChild(2);
                        _little.StartCoroutine(_little.EatFish(_eyufish.gameObject));
                        _eyufish.gameObject.SetActive(true);
                    }
                    //囊吻鲸发出提示
                    if (tempGo.name == FishNamesEnum.fish_qinzui.ToString())
                    {
                        // Switching the first child off and on again re-runs its components'
                        // OnEnable on every tap.
                        _fachi = tempGo.transform.GetChild(0);
                        _fachi.gameObject.SetActive(false);
                        _fachi.gameObject.SetActive(true);
                    }
                    // soundMgr is assigned in TInit after 0.1 s, so a tap before then skips the
                    // sound.
                    if (soundMgr != null)
                    {
						soundMgr.PlayShort ("happyfish_sound", "clickFish", 0.5f);
                    }
					// Click plays once on track 1. When it completes, Idle is set looping on track
					// 0, which ClearTracks emptied above.
					Spine.TrackEntry _te = skg.AnimationState.SetAnimation (1, "Click", false);
					_te.Complete += delegate(Spine.AnimationState _state, int _index, int _loopCount) {
						skg.AnimationState.SetAnimation (0, "Idle", true);
					};
                }

                //点击气泡
                if (tempGo.tag == "bubble")
                {
                    // Each bubble's name (broken_green, broken_orange, broken_pink, broken_yellow)
                    // is also the name of its broken sprite. Renaming a bubble in
                    // LearnModelCreateBubble therefore needs a matching sprite.
                    bubbleBroken = ResManager.GetSprite("happyfish_sprite", tempGo.name, LoadResourcesEnum.Ab);
                    Image _img = tempGo.GetComponent<Image>();
                    _img.sprite = bubbleBroken;
                    LearnModelBubble _lml = tempGo.GetComponent<LearnModelBubble>();
                    // Stopping the flight keeps the broken bubble still for the 0.1 s before it is
                    // destroyed.
                    _lml.StopAllCoroutines();
                    Destroy(tempGo, 0.1f);
                }
            }
            else
            {

            }
        }
    }


	/// <summary>
	/// Waits 0.1 s, then 2.5 s before the arrows get their handlers, then 1 s before the main back
	/// button, then 1.5 s before the arrows pop in. That is about 5.1 s in total. GetAnimals starts
	/// at 0.1 s and takes 0.1 s plus 22 × 0.2 s, so fishDic is complete by then.
	/// </summary>
	IEnumerator TInit ()
	{
		yield return new WaitForSeconds (0.1f);
		// The SoundManager is created here after the first wait; Update null-checks it for taps
		// that arrive earlier.
		if (soundMgr == null) {
			soundMgr = gameObject.AddComponent<SoundManager> ();
		}
		//创建背景
		Image clickBlock = UguiMaker.newImage ("block", transform, "public", "white", true, LoadResourcesEnum.Ab);
		clickBlock.rectTransform.sizeDelta = new Vector2 (1280, 960);
		clickBlock.color = new Color32 (255, 255, 255, 0);
		clickBlock.transform.SetAsFirstSibling ();
		EventTriggerListener.Get (clickBlock.gameObject).onClick = delegate (GameObject _go) {
		};

		BoxCollider bc = null;
		//fish show
		GameObject fishShowParent = UguiMaker.newGameObject ("fishShowPos", transform);
		// The container starts at x = −1000, the position that centres animal 1 (placed at x =
		// 1000).
		UguiMaker.InitGameObj (fishShowParent, transform, "fishShowPos", new Vector3 (-1000, -150, 0), Vector3.one);
		//生成小动物
		fishDic = new Dictionary<int, GameObject> ();
		// This runs alongside the rest of TInit and adds one fishDic entry every 0.2 s.
		StartCoroutine (GetAnimals (fishShowParent.transform));
		//创建返回

		Image imgLeft = UguiMaker.newImage ("btn_back", transform, "happyfish_sprite", "btn_back", true, LoadResourcesEnum.Ab);
		// The button is created at zero scale, so it stays invisible until the pop-in loop at the
		// end of TInit.
		UguiMaker.InitGameObj (imgLeft.gameObject, transform, "btn_back", new Vector3 (-540, 0, 0), Vector3.zero);
		imgLeft.SetNativeSize ();
		bc = imgLeft.GetComponent<BoxCollider> ();
		if (bc == null) {
			bc = imgLeft.gameObject.AddComponent<BoxCollider> ();
		}
		bc.center = Vector3.zero;
		bc.size = imgLeft.rectTransform.sizeDelta;
		imgLeft.gameObject.layer = 11;
		EventTriggerListener.Get (imgLeft.gameObject).onClick += delegate (GameObject _go) {
		};
		//创建前进
		Image imgRight = UguiMaker.newImage ("btn_forward", transform, "happyfish_sprite", "btn_forward", true, LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (imgRight.gameObject, transform, "btn_forward", new Vector3 (540, 0, 0), Vector3.zero);
		imgRight.SetNativeSize ();
		//boxcollider
		bc = imgRight.GetComponent<BoxCollider> ();
		if (bc == null) {
			bc = imgRight.gameObject.AddComponent<BoxCollider> ();
		}
		bc.center = Vector3.zero;
		bc.size = imgLeft.rectTransform.sizeDelta;
		imgRight.gameObject.layer = 11;
		EventTriggerListener.Get (imgRight.gameObject).onClick += delegate (GameObject _go) {

		};
		yield return new WaitForSeconds (2.5f);
		//返回按钮
		EventTriggerListener.Get (imgLeft.gameObject).onUp += LeftToRight;
		//前进
		EventTriggerListener.Get (imgRight.gameObject).onUp += RightToLeft;
		EventTriggerListener.Get (imgLeft.gameObject).onDown = delegate (GameObject go) {
			imgLeft.transform.localScale = Vector3.one * 1.2f;
		};
		EventTriggerListener.Get (imgRight.gameObject).onDown += delegate (GameObject go) {
			imgRight.transform.localScale = Vector3.one * 1.2f;
		};
		float p = 0;

		yield return new WaitForSeconds (1f);
		//返回按钮
		Image img = UguiMaker.newImage ("backMainBtn", transform, "happyfish_sprite", "btn_backMain", true, LoadResourcesEnum.Ab);
		img.rectTransform.sizeDelta = new Vector2 (90, 90);
		UguiMaker.InitGameObj (img.gameObject, transform, "backMainBtn", new Vector3 (-567, 275, 0), Vector3.zero);
		// This button grows on release and shrinks on press, the reverse of the arrows. The press
		// also starts ClickBackMainBtn, which closes the panel.
		EventTriggerListener.Get (img.gameObject).onUp = delegate (GameObject _go) {
			img.transform.localScale = Vector3.one * 1.2f;
		};
		EventTriggerListener.Get (img.gameObject).onDown = delegate (GameObject _go) {
			img.transform.localScale = Vector3.one;
			StartCoroutine (ClickBackMainBtn ());
		};
		bc = img.GetComponent<BoxCollider> ();
		if (bc == null) {
			bc = img.gameObject.AddComponent<BoxCollider> ();
		}
		bc.center = Vector3.zero;
		bc.size = img.rectTransform.sizeDelta;
		img.gameObject.layer = 11;
		yield return new WaitForSeconds (1.5f);
		// One cached wait is reused for every step of both pop-in loops.
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		//按钮弹出
		soundMgr.PlayShort ("happyfish_sound", "boxFrameEnter", 0.1f);
		// The pop-in eases out over 13 steps (i = 0, 0.08, …, 0.96), with p = sin(π/2·i) rising
		// quickly, then slowing. The last step gives p ≈ 0.995 and scale ≈ 0.697, and no later
		// line sets the arrows to exactly 0.7.
		for (float i = 0; i <= 1f; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2f * i);
			imgLeft.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 0.7f, p);
			yield return wf;
		}
		yield return new WaitForSeconds (0.1f);
		soundMgr.PlayShort ("happyfish_sound", "boxFrameEnter", 0.1f);
		for (float i = 0; i <= 1f; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2f * i);
			imgRight.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one * 0.7f, p);
			yield return wf;
		}
		// The back-to-main button was created at zero scale and is shown only now, at full size.
		img.transform.localScale = Vector3.one;
	}
	//点击返回键
	IEnumerator ClickBackMainBtn ()
	{
		//播放点击背景音乐
		soundMgr.PlayShort ("happyfish_sound", "bookBtn", 0.5f);
		// Waits 0.2 s after the click sound. Deactivating the object then runs OnDisable, which
		// stops the audio and restores the tip button, the check button and the pro flag.
		yield return new WaitForSeconds (0.2f);
		gameObject.SetActive (false);
		if (!HFLeve1.gIsplayBook) {
			HFLeve1.gIsplayBook = true;
		}
	}
	//生成动物
	IEnumerator GetAnimals (Transform _p)
	{
		yield return new WaitForSeconds (0.1f);
		GameObject _animal = null;
		string animalName = string.Empty;
		WaitForSeconds wf = new WaitForSeconds (0.2f);
		// Animal i is placed at x = 1000·i (1000, 2000, …, 22000), matching the −1000·i container
		// positions the arrow buttons use.
		float x = 1000;
        float deltaY = 60;
        float scale = 0.5f;
		// Index i is cast to FishNamesEnum for the prefab name, the label and the y offset, so
		// enum values 1..22 must name the 22 prefabs in display order.
		for (int i = 1; i <= 22; i++) {
            deltaY = SetDeltaY((FishNamesEnum)(i));
			// Index 13 is the only animal drawn at full scale; all others are at half scale.
			if (i == 13) {
				scale = 1.0f;
			} else {
				scale = 0.5f;
			}
			animalName = ((FishNamesEnum)(i)).ToString();
			_animal = ResManager.GetPrefab ("happyfish_prefab", animalName);
			// The y offset from SetDeltaY goes to the animal itself; the label sits at a fixed y
			// of −100.
			_animal = UguiMaker.InitGameObj (_animal, _p, animalName, new Vector3 (x, deltaY, 0), Vector3.one * scale);
			_animal.layer = 11;
			_animal.tag = "fish";
			SkeletonGraphic skg = _animal.GetComponent<SkeletonGraphic>();
			// UI raycasting is off on the spine graphic and on the label. Update finds tapped
			// animals through its physics raycast and the fish tag set above.
			skg.raycastTarget = false;
			Text _textM = UguiMaker.newText ("text", _animal.transform);
			_textM.text = GetNameCh((FishNamesEnum)i);
			_textM.raycastTarget = false;
			// The label is parented to the container, not the animal, so it stays visible while
			// its animal is deactivated. The 1000-unit spacing keeps neighbouring 200-wide labels
			// outside the 1280-wide view, since their nearest edge is at ±900.
			UguiMaker.InitGameObj (_textM.gameObject, _p, "txt_"+animalName, new Vector3 (x,-100, 0), Vector3.one);
			_textM.rectTransform.sizeDelta = new Vector2 (200, 200);
			_textM.text = GetNameCh((FishNamesEnum)i);
			_textM.fontSize = 200;
			_textM.alignment = TextAnchor.MiddleCenter;
			_textM.rectTransform.localScale = Vector3.one;
			// Best fit shrinks the text to between 100 and 60 points within the 200×200 box.
			// Horizontal overflow lets long names run past the box width.
			_textM.resizeTextForBestFit = true;
			_textM.resizeTextMaxSize = 100;
			_textM.resizeTextMinSize = 60;
			_textM.horizontalOverflow = HorizontalWrapMode.Overflow;
			KnowLedgeModelFishPlay _klmfp = _animal.GetComponent<KnowLedgeModelFishPlay> ();
			// PlayIdle runs here only for index 1, the one that starts visible; LeftToRight and
			// RightToLeft call it for the others when they are shown.
			if (_klmfp == null) {
				_klmfp = _animal.AddComponent<KnowLedgeModelFishPlay> ();
				if (i == 1) {
					_klmfp.PlayIdle();
				}
			}
			fishDic [i] = _animal;
			// Only index 1 stays active, matching the container's starting position of −1000.
			if (i > 1) {
				_animal.SetActive (false);
			}
			x += 1000;
			//小鱼
            if (i == 1)
            {
                //鱼吃东西交互
                _animal.AddComponent<LittleFish>();
                //小鱼
                GameObject _lp = UguiMaker.newGameObject("lp", _animal.transform.parent);
                // The lp holder goes under the container, next to animal 1 at x = 1000. It is
                // created right after the label, which makes it child 2 for Update's eating
                // interaction.
                UguiMaker.InitGameObj(_lp, _animal.transform.parent, "lp",new Vector3(966,  -30, 0), Vector3.one);
                // _animal is reused for the little fish from here on; index 1's fishDic entry was
                // already stored above.
                _animal = ResManager.GetPrefab("happyfish_prefab", "Xiaoyu_2");
                skg = _animal.GetComponent<SkeletonGraphic>();
                skg.raycastTarget = false;
                // All three little fish start fully transparent (alpha 0).
                skg.color = new Color32(255, 255, 255, 0);
                UguiMaker.InitGameObj(_animal, _lp.transform, "xy2", new Vector3(-146, 271, 0), Vector3.one * 0.5f);
                _animal.AddComponent<KnowledgeModleLittleFish>();
                _animal = ResManager.GetPrefab("happyfish_prefab", "Xiaoyu_3");
                skg = _animal.GetComponent<SkeletonGraphic>();
                skg.raycastTarget = false;
                skg.color = new Color32(255, 255, 255, 0);
                UguiMaker.InitGameObj(_animal, _lp.transform, "xy3", new Vector3(-150, 266, 0), Vector3.one * 0.5f);
                _animal.AddComponent<KnowledgeModleLittleFish>();
                _animal = ResManager.GetPrefab("happyfish_prefab", "Xiaoyu_1");
                skg = _animal.GetComponent<SkeletonGraphic>();
                skg.raycastTarget = false;
                skg.color = new Color32(255, 255, 255, 0);
                UguiMaker.InitGameObj(_animal, _lp.transform, "xy1", new Vector3(-140, 255, 0), Vector3.one * 0.6f);
                _animal.AddComponent<KnowledgeModleLittleFish>();
            }
			//亲嘴鲸
			if (i == 12) {
				// Nests a second instance of the same prefab in animal 12, with KissFish and a
				// love effect. Both start inactive; Update toggles this animal's first child on
				// each tap.
				GameObject _fachi = ResManager.GetPrefab ("happyfish_prefab", animalName);
				_fachi = UguiMaker.InitGameObj (_fachi, _animal.transform, animalName, new Vector3 (-429.7f, -260f, 0), Vector3.one);
				_fachi.AddComponent<KissFish> ();
				GameObject _effect = ResManager.GetPrefab ("happyfish_prefab", "loveEffect", _fachi.transform);
				_effect = UguiMaker.InitGameObj (_effect, _fachi.transform, "loveEffect", new Vector3 (-200, 0, 0), Vector3.one);
				_fachi.SetActive (false);
				_effect.SetActive (false);
			}
			// With 0.2 s between animals, all 22 exist about 4.5 s after the coroutine starts.
			yield return wf;
		}
	}
	/// <summary>
	/// Bound to the left button, yet it advances to the next index by moving the container 1000
	/// units left. Example: x = −3000 hides animal 3; the container then moves to −4000, shows
	/// animal 4 and plays its clip. At x = −22000 the container is first set to 0, so the
	/// subtraction lands on −1000 and wraps from animal 22 to animal 1.
	/// </summary>
	void LeftToRight(GameObject go){
        //点击切换动画
		soundMgr.PlayOnly ("happyfish_sound", "bookBtn", 0.1f, false);
		go.transform.localScale = Vector3.one *0.7f;
		Transform _fishPos = transform.Find("fishShowPos");
		float x = _fishPos.localPosition.x;
		// (int)-x / 1000 turns the float position into the fishDic key. Positions are set and
		// shifted only by whole thousands, which float represents exactly, so the equality tests
		// and keys stay exact.
		fishDic[(int)-x / 1000].SetActive (false);
		if (x == -22000) {
			_fishPos.localPosition = new Vector3 (0, -150, 0);
		}
		_fishPos.localPosition -= new Vector3 (1000, 0, 0);
		x = _fishPos.localPosition.x;
		fishDic [(int)-x / 1000].SetActive (true);
		KnowLedgeModelFishPlay _klfp = fishDic [(int)-x / 1000].GetComponent<KnowLedgeModelFishPlay>();
		_klfp.PlayIdle ();
        PlaySound((int)_fishPos.localPosition.x);
	}
	/// <summary>
	/// Mirror of LeftToRight that steps back one index: x = −4000 becomes −3000 and shows animal 3.
	/// At x = −1000 the container first jumps to −23000, so adding 1000 gives −22000 and wraps from
	/// animal 1 to animal 22.
	/// </summary>
	void RightToLeft(GameObject go){
        //点击切换动画
		soundMgr.PlayOnly ("happyfish_sound", "bookBtn", 0.1f, false);
		go.transform.localScale = Vector3.one *0.7f;
		Transform _fishPos = transform.Find("fishShowPos");
		float x = _fishPos.localPosition.x;
		fishDic[(int)(-x) / 1000].SetActive (false);
		if (x == -1000) {
			_fishPos.localPosition = new Vector3 (-23000, -150, 0);
		}
		_fishPos.localPosition += new Vector3 (1000, 0, 0); 
		x = _fishPos.localPosition.x;
		fishDic[(int)(-x) / 1000].SetActive (true);
		KnowLedgeModelFishPlay _klfp =fishDic[(int)(-x) / 1000].GetComponent<KnowLedgeModelFishPlay>();
		_klfp.PlayIdle ();
        PlaySound((int)_fishPos.localPosition.x);
	}
	//面板出现coroutine
	public IEnumerator OnEnter (float _a = 0)
	{
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Transform parent = transform.parent;

		float p = 0;
		Image img = GetComponent<Image> ();
		// The fade takes 50 steps of 0.02, each waiting at least 0.01 s. Alpha is (255 − _a·p)·p
		// with p = sin(π/2·i). With _a = 0 this is 255·p; with _a = 100 at p = 0.5 it is (255 −
		// 50)·0.5 ≈ 102. The line after the loop sets alpha to 255 whatever _a was.
		for (float i = 0; i <= 1f; i += 0.02f) {
			p = Mathf.Sin (Mathf.PI / 2f * i);
			img.color = new Color32 (255, 255, 255, (byte)((255f - _a * p) * p));
			yield return wf;
		}
		img.color = new Color32 (255, 255, 255, 255);
		//播放小女孩说话
		AudioSource _as = transform.GetComponent<AudioSource> ();
		if (_as != null) {
            if (_as.isPlaying)
            {
                _as.Stop();
            }
            _as.playOnAwake = false;
		}
		// Silences the panel's and the grandparent's audio before playing animal 1's tip, the
		// animal OnEnable resets the view to.
		StopPlayMusic();

        // The tip clip name is the enum name plus ApkInfo.GetTipsLastName(), the same scheme
        // PlaySound uses.
        soundMgr.PlayShort("happyfish_sound", FishNamesEnum.fish_ankang.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
        GetComponents<AudioSource>()[0].playOnAwake = false;
	}
	GameObject _bubbleParent{
		get;
		set;
	}
	/// <summary>
	/// Holds the last broken-bubble sprite loaded in Update; each bubble tap overwrites it.
	/// </summary>
	Sprite bubbleBroken{ get; set;} 
	/// <summary>
	/// Spawns four bubbles 0.1 s apart at the tap point: green for quadrant 1, orange for 2, pink
	/// for 3 and yellow for 4. Each flies through two random waypoints from GetTargetPos, and the
	/// bubble sound plays after the last one.
	/// </summary>
	IEnumerator LearnModelCreateBubble(Vector3 _pos, Transform _par){
		// Resets the panel to unit scale. The loop below never yields, so it completes in the same
		// frame and the scale ends at one.
		transform.localScale = Vector3.one;
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.1f);
		for (float i = 0; i <= 1f; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2f * i);
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one, p);
		}
		transform.localScale = Vector3.one;
		Image _bubble = UguiMaker.newImage("broken_green", _par, "happyfish_sprite", "bubble_green", false, LoadResourcesEnum.Ab);
		GameObject go = UguiMaker.InitGameObj(_bubble.gameObject, _par.transform, "broken_green", _pos, Vector3.one);
		// The bubble tag and the broken_* name are what Update uses to recognise and break a
		// tapped bubble. The BoxCollider sized to the sprite lets the physics raycast hit it.
		go.tag = "bubble";
		BoxCollider bc = go.GetComponent<BoxCollider>();
		if(bc == null)
		{
			bc = go.AddComponent<BoxCollider>();
		}
		bc.center = Vector3.zero;
		bc.size = _bubble.rectTransform.sizeDelta;
		LearnModelBubble lml = go.GetComponent<LearnModelBubble> ();
		if (lml == null) {
			lml = go.AddComponent<LearnModelBubble> ();
		}
		lml.StartCoroutine (lml.BubbleFly (go,GetTargetPos(_pos, 1)));
		yield return new WaitForSeconds (0.1f);
		Image _bubble1 = UguiMaker.newImage("broken_orange", _par, "happyfish_sprite", "bubble_orange", false, LoadResourcesEnum.Ab);
		go = UguiMaker.InitGameObj(_bubble1.gameObject, _par.transform, "broken_orange", _pos, Vector3.one);
		go.tag = "bubble";
		bc = go.GetComponent<BoxCollider>();
		if(bc == null)
		{
			bc = go.AddComponent<BoxCollider>();
		}
		bc.center = Vector3.zero;
		bc.size = _bubble1.rectTransform.sizeDelta;
		lml = go.GetComponent<LearnModelBubble> ();
		if (lml == null) {
			lml = go.AddComponent<LearnModelBubble> ();
		}
		lml.StartCoroutine (lml.BubbleFly (go,GetTargetPos(_pos, 2)));

		yield return new WaitForSeconds (0.1f);
		Image _bubble2 = UguiMaker.newImage("broken_pink", _par, "happyfish_sprite", "bubble_pink", false, LoadResourcesEnum.Ab);
		go = UguiMaker.InitGameObj(_bubble2.gameObject, _par.transform, "broken_pink", _pos, Vector3.one);
		go.tag = "bubble";
		bc = go.GetComponent<BoxCollider>();
		if(bc == null)
		{
			bc = go.AddComponent<BoxCollider>();
		}
		bc.center = Vector3.zero;
		bc.size = _bubble2.rectTransform.sizeDelta;
		lml = go.GetComponent<LearnModelBubble> ();
		if (lml == null) {
			lml = go.AddComponent<LearnModelBubble> ();
		}
		lml.StartCoroutine (lml.BubbleFly (go,GetTargetPos(_pos, 3)));

		yield return new WaitForSeconds (0.1f);
		Image _bubble3 = UguiMaker.newImage("broken_yellow", _par, "happyfish_sprite", "bubble_yellow", false, LoadResourcesEnum.Ab);
		go = UguiMaker.InitGameObj(_bubble3.gameObject, _par.transform, "broken_yellow", _pos, Vector3.one);
		go.tag = "bubble";
		bc = go.GetComponent<BoxCollider>();
		if(bc == null)
		{
			bc = go.AddComponent<BoxCollider>();
		}
		bc.center = Vector3.zero;
		bc.size = _bubble3.rectTransform.sizeDelta;
		lml = go.GetComponent<LearnModelBubble> ();
		if (lml == null) {
			lml = go.AddComponent<LearnModelBubble> ();
		}
		lml.StartCoroutine (lml.BubbleFly (go,GetTargetPos(_pos, 4)));
		soundMgr.PlayShort ("happyfish_sound", "bubble", 0.2f);
	}
	//_qua 象限
	List<Vector3> GetTargetPos(Vector3 _pos, int _qua = 1){
		int _a = 1;
		int _b = 1;
		switch(_qua){
		case 1:
			_a = 1;
			_b = 1;
			break;
		case 2:
			_a = -1;
			_b = 1;
			break;
		case 3:
			_a = -1;
			_b = -1;
			break;
		case 4:
			_a = 1;
			_b = -1;
			break;
		default:
			break;
		}
		float _x = (UnityEngine.Random.Range (101, 1001) % 100 + 100 ) * _a;
		float _y = (UnityEngine.Random.Range (101, 1001) % 100 + 100) * _b;

		float _x1 = (UnityEngine.Random.Range (101, 1001) % 100 + 300 ) * _a;
		float _y1 = (UnityEngine.Random.Range (101, 1001) % 100 + 300 ) * _b;
		List<Vector3> _ls = new List<Vector3> ();
		_ls.Add (new Vector3 (_pos.x + _x, _pos.y + _y, 0));
		_ls.Add (new Vector3 (_pos.x + _x + _x1, _pos.y + _y + _y1, 0));
		return _ls;
	}
    /// <summary>
    /// Maps a container x to a tip clip: −1000 through −22000 each select one animal's clip, named
    /// by the enum name plus ApkInfo.GetTipsLastName(). Any other x stops the music and plays
    /// nothing.
    /// </summary>
    void PlaySound(int x)
    {
		StopPlayMusic();
		switch (x)
		{
			case -1000:
                soundMgr.PlayShort("happyfish_sound", FishNamesEnum.fish_ankang.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -2000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_diao.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -3000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_fei.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -4000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_haixing.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -5000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_ht.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -6000:
                soundMgr.PlayShort("happyfish_sound", FishNamesEnum.fish_hudie.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -7000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_jianyu.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -8000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_jin.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -9000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_kongque.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -10000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_li.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -11000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_penhuo.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -12000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_qinzui.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -13000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_shading.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -14000:
                soundMgr.PlayShort("happyfish_sound", FishNamesEnum.fish_shizi.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -15000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_shuimu.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -16000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_wuzei.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -17000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_zhang.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -18000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_yingwu.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -19000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.lobster.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -20000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.tortoise.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -21000:
                soundMgr.PlayShort("happyfish_sound", FishNamesEnum.crab.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
				break;
			case -22000:
				soundMgr.PlayShort ("happyfish_sound", FishNamesEnum.fish_dai.ToString() + ApkInfo.GetTipsLastName(), 0.5f);
                break;
			default:
				break;
		}
    }
    SoundManager soundMgr
    { 
        get;
        set;
    }
    GameObject current
    {
        get;
        set;
    }
    /// <summary>
    /// Stops this object's AudioSource only if it is playing, then stops each AudioSource on the
    /// grandparent regardless of state. This needs the panel to have at least two ancestors.
    /// </summary>
    void StopPlayMusic()
    {
        AudioSource _aou = transform.GetComponent<AudioSource>();
        if (_aou != null)
        {
            if (_aou.isPlaying)
            {
                _aou.Stop();
            }
        }
        Transform _par = transform.parent.parent;
        AudioSource[] aous = _par.GetComponents<AudioSource>();
        for (int i = 0; i < aous.Length; i++)
        {
            if (aous[i] != null)
            {
                aous[i].Stop();
            }

        }
    }
    /// <summary>
    /// Returns the Chinese name, replaced by the English one when ApkInfo.IsChinese() is false. A
    /// value without a case returns an empty string, which leaves a blank label.
    /// </summary>
    string GetNameCh(FishNamesEnum x)
    {
        string _res = string.Empty;
        switch (x)
        {
            case FishNamesEnum.fish_ankang:
                _res = FishNamesEnumCH.fish_ankang;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_ankang;
                }
                break;
            case FishNamesEnum.fish_diao:
                _res = FishNamesEnumCH.fish_diao;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_diao;
                }
                break;
            case FishNamesEnum.fish_fei:
                _res = FishNamesEnumCH.fish_fei;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_fei;
                }
                break;
            case FishNamesEnum.fish_haixing:
                _res = FishNamesEnumCH.fish_haixing;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_haixing;
                }
                break;
            case FishNamesEnum.fish_ht:
                _res = FishNamesEnumCH.fish_ht;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_ht;
                }
                break;
            case FishNamesEnum.fish_hudie:
                _res = FishNamesEnumCH.fish_hudie;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_hudie;
                }
                break;
            case FishNamesEnum.fish_jianyu:
                _res = FishNamesEnumCH.fish_jianyu;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_jianyu;
                }
                break;
            case FishNamesEnum.fish_jin:
                _res = FishNamesEnumCH.fish_jin;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_jin;
                }
                break;
            case FishNamesEnum.fish_kongque:
                _res = FishNamesEnumCH.fish_kongque;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_kongque;
                }
                break;
            case FishNamesEnum.fish_li:
                _res = FishNamesEnumCH.fish_li;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_li;
                }
                break;
            case FishNamesEnum.fish_penhuo:
                _res = FishNamesEnumCH.fish_penhuo;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_penhuo;
                }
                break;
            case FishNamesEnum.fish_qinzui:
                _res = FishNamesEnumCH.fish_qinzui;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_qinzui;
                }
                break;
            case FishNamesEnum.fish_shading:
                _res = FishNamesEnumCH.fish_shading;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_shading;
                }
                break;
            case FishNamesEnum.fish_shizi:
                _res = FishNamesEnumCH.fish_shizi;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_shizi;
                }
                break;
            case FishNamesEnum.fish_shuimu:
                _res = FishNamesEnumCH.fish_shuimu;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_shuimu;
                }
                break;
            case FishNamesEnum.fish_wuzei:
                _res = FishNamesEnumCH.fish_wuzei;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_wuzei;
                }
                break;
            case FishNamesEnum.fish_zhang:
                _res = FishNamesEnumCH.fish_zhang;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_zhang;
                }
                break;
            case FishNamesEnum.fish_yingwu:
                _res = FishNamesEnumCH.fish_yingwu;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_yingwu;
                }
                break;
            case FishNamesEnum.lobster:
                _res = FishNamesEnumCH.lobster;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.lobster;
                }
                break;
            case FishNamesEnum.tortoise:
                _res = FishNamesEnumCH.tortoise;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.tortoise;
                }
                break;
            case FishNamesEnum.crab:
                _res = FishNamesEnumCH.crab;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.crab;
                }
                break;
            case FishNamesEnum.fish_dai:
                _res = FishNamesEnumCH.fish_dai;
                if (!ApkInfo.IsChinese())
                {
                    _res = FishNamesEnumEn.fish_dai;
                }
                break;
            default:
                break;
        }
        return _res;
    }
    /// <summary>
    /// Gives the y position of the animal itself in GetAnimals, from 0 to 80 units (fish_dai gets
    /// 80). Values without a case give 0.
    /// </summary>
    float SetDeltaY(FishNamesEnum _na)
    {
        float _textY = 0;
        switch (_na)
        {
            case FishNamesEnum.fish_ankang:
                _textY = 0;
                break;
            case FishNamesEnum.fish_diao:
                _textY = 30;
                break;
            case FishNamesEnum.fish_fei:
                _textY = 30;
                break;
            case FishNamesEnum.fish_haixing:
                _textY = 0;
                break;
            case FishNamesEnum.fish_ht:
                _textY = 50;
                break;
            case FishNamesEnum.fish_hudie:
                _textY = 30;
                break;
            case FishNamesEnum.fish_jianyu:
                _textY = 30;
                break;
            case FishNamesEnum.fish_jin:
                _textY = 0;
                break;
            case FishNamesEnum.fish_kongque:
                _textY = 30;
                break;
            case FishNamesEnum.fish_li:
                _textY = 20;
                break;
            case FishNamesEnum.fish_penhuo:
                _textY = 0;
                break;
            case FishNamesEnum.fish_qinzui:
                _textY = 20;
                break;
            case FishNamesEnum.fish_shading:
                _textY = 0;
                break;
            case FishNamesEnum.fish_shizi:
                _textY = 0;
                break;
            case FishNamesEnum.fish_shuimu:
                _textY = 0;
                break;
            case FishNamesEnum.fish_wuzei:
                _textY = 0;
                break;
            case FishNamesEnum.fish_zhang:
                _textY = 0;
                break;
            case FishNamesEnum.fish_yingwu:
                _textY = 20;
                break;
            case FishNamesEnum.lobster:
                _textY = 0;
                break;
            case FishNamesEnum.tortoise:
                _textY = 0;
                break;
            case FishNamesEnum.crab:
                _textY = 0;
                break;
            case FishNamesEnum.fish_dai:
                _textY = 80;
                break;
            default:
                break;
        }
        return _textY;
    }
    /// <summary>
    /// Undoes OnEnable after stopping the audio StopPlayMusic reaches: it re-enables the title tip
    /// button, shows bg/checkbtn again and clears HappyFishCtrl's pro flag.
    /// </summary>
    void OnDisable()
    {
        StopPlayMusic();
        TopTitleCtl.instance.transform.Find("tip").GetComponent<Button>().enabled = true;
        Transform _childTrans1 = transform.parent.parent.Find("bg");
        if (_childTrans1 != null)
        {
            Transform _childTrans2 = _childTrans1.Find("checkbtn");
            if (_childTrans2 != null)
            {
                _childTrans2.gameObject.SetActive(true);
            }
        }
        HappyFishCtrl.gInstanse.pro = false;
    }
}
