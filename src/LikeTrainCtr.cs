/*
 * Runs a drag-and-drop train-building round on a UGUI canvas. setGameData lays out four shadow
 * cars of different scales, then TDelaySetData spawns sets of four draggable pieces step by step:
 * boxes, then LikeTrainLunZi, LikeTrainYanCong, LikeTrainYan and LikeTrainSpine pieces, each to be
 * dropped on the car with the same MScale. Update turns mouse press, hold and release into
 * selection through each piece type's static gSelect, dragging and matching, and checkFinishChoose
 * advances Guanka.chooseIndex once a step's pieces are placed. When every car is finished the
 * round switches to sorting, where cars are swapped by dragging and the submit button checks their
 * left-to-right order with checkSort. A correct order blocks input through inPass, and TNextGame
 * moves to the next guanka or shows the game-over panel after guanka_last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LikeTrainCtr : MonoBehaviour {
	
    /// <summary>
    /// The centred left start of the car row, recomputed by setGameData and reMarkCarrPos and
    /// reused when the boxes are laid out.
    /// </summary>
    private float mStartX;
	/// <summary>
	/// The measured width of the round's car texture, which scales every car and box position.
	/// </summary>
	private float mMaxWidth;
	private GuideHandCtl mClickGuide;
	/// <summary>
	/// Holds the state of the current round, which LikeTrainCtr reads and writes directly: the
	/// shadow cars, their scales, the car type and prefab picked for the round, the step counter
	/// and whether sorting has begun.
	/// </summary>
	public class Guanka
	{
		public List<LikeTrainCar> cars = new List<LikeTrainCar>();
		public Guanka()
		{
			// Rounds run from 1 up to this value, and TNextGame compares guanka against it after
			// each pass.
			guanka_last = 2;
		}
		public int guanka {get;set;}
		public int guanka_last {get;set;}

		public List<float> sizes {get;set;}

		public int currId{get;set;}

		public string CurrPrefab{get;set;}

		/// <summary>
		/// Counts spawning steps. TDelaySetData spawns the pieces for the current value and then
		/// adds one, so 0 lays out boxes and 5 means the last step has spawned and
		/// checkFinishChoose switches to its finish check.
		/// </summary>
		public int chooseIndex {get;set;}//    chooseIndex = 0 : init data

		public bool isSort {get;set;}

		public List<string> prefabNames {get;set;}
		public List<int> carTypes {get;set;}
		public List<float> Xlist{get;set;}

		/// <summary>
		/// Builds the candidate car types 1 to 8 and the prefab names, each passed through
		/// Common.BreakRank. Set later picks entries from them by round number, so this must run
		/// before the first Set, as TInit does.
		/// </summary>
		public void initPrefab()
		{			
			List<int> ll = new List<int>();
			ll.Add(1);
			ll.Add(2);
			ll.Add(3);
			ll.Add(4);
			ll.Add(5);
			ll.Add(6);
			ll.Add(7);
			ll.Add(8);
			carTypes = Common.BreakRank<int>(ll);

			List<string> ll2 = new List<string>();
			ll2.Add("biddy");
			ll2.Add("dog");
			ll2.Add("duck");
			ll2.Add("giraffe");
			ll2.Add("horse");

			prefabNames = Common.BreakRank<string>(ll2);
		}


		/// <summary>
		/// Starts round _guanka: destroys the previous round's cars, rebuilds the four scales, and
		/// picks currId and CurrPrefab by indexing carTypes and prefabNames with the round number
		/// itself, so round 1 reads entry 1 and rounds 1 and 2 never read entry 0.
		/// </summary>
		public void Set(int _guanka)
		{
			guanka = _guanka;
			for (int i = 0; i < cars.Count; i++) {
				GameObject.Destroy (cars[i].gameObject);
			}
			cars.Clear ();

			// The same four scales always appear, and their sum, 3.0, matches the factor 3 that
			// setGameData and reMarkCarrPos apply to mMaxWidth when centring the row.
			List<float> ll = new List<float>();
			ll.Add(0.6f);
			ll.Add(0.9f);
			ll.Add(0.8f);
			ll.Add(0.7f);
			sizes= Common.BreakRank<float>(ll) ;


			currId = carTypes[guanka];

			// Resetting to 0 makes the next TDelaySetData lay out the boxes.
			chooseIndex = 0;


			CurrPrefab = prefabNames[guanka];

			// Sorting begins only after checkFinishChoose sees every car finished.
			isSort = false;


			switch(_guanka)
			{
			case 1:


				break;
			case 2:


				break;
			case 3:


				break; 
			case 4:


				break; 
			case 5:


				break; 
			}

		}

	}
	/// <summary>
	/// The single round state, reused across rounds; Set clears it in place rather than replacing
	/// it.
	/// </summary>
	public Guanka mGuanka = new Guanka();


	/// <summary>
	/// Added to the pointer position while dragging: (0,-80) for cars and LikeTrainSpine pieces and
	/// zero for the other pieces.
	/// </summary>
	Vector3 temp_select_offset = new Vector3(0f,0f,0f);

    /// <summary>
    /// Static handle to the controller, assigned only in TInit after its 0.5 second wait, so it is
    /// unset before then.
    /// </summary>
    public static LikeTrainCtr mTransform { get; set; }

    private RawImage bg { get; set; }

    /// <summary>
    /// When true, Update returns at once. It is set on a correct submit and cleared at the end of
    /// TDelaySetData once the next pieces exist.
    /// </summary>
    private bool inPass { get; set; }
    /// <summary>
    /// Horizontal gap between cars: 30, or 150 when currId is above 4, chosen in setGameData.
    /// </summary>
    float mDis = 30f;

    private SoundManager mSound { get; set; }

    private ParticleSystem mOKBtn_Effect { get; set; }

    private void Awake()
    {
        // Adding the SoundManager in Awake makes it available before Start's coroutine plays the
        // background music.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start()
    {
        bg = UguiMaker.newRawImage("bg", transform, "liketrain_texture", "bg", false);
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
		mGuanka.initPrefab ();

        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
        begin(true);
    }
    private void reGame()
    {
        begin(false);
    }
    /// <summary>
    /// Both the first start and a replay from the game-over panel go to round 1; isInit makes no
    /// difference here.
    /// </summary>
    private void begin(bool isInit = true)
    {
        setGameData(1, true);
    }

	/// <summary>
	/// The pieces spawned for the current step. checkFinishChoose counts which are still alive, and
	/// TDelaySetData destroys the set before spawning the next one.
	/// </summary>
	List<GameObject> chooseGos = new List<GameObject> ();

	/// <summary>
	/// Set when the press landed on the submit button. The answer is checked on the next release,
	/// wherever it happens, and then cleared.
	/// </summary>
	bool isdownSub{get;set;}
	/// <summary>
	/// The car last swapped with during a sort drag, kept until the pointer leaves it so that one
	/// hover causes one swap; reset on release.
	/// </summary>
	LikeTrainCar lastSwapCar{get;set;}

    // Update is called once per frame
    void Update()
    {
        // Mouse handling in three phases each frame. Press picks the first hit that is a
        // selectable piece and stores it in that type's static gSelect, hold moves every selected
        // piece to the pointer, and release tests the hits for a matching target, handles the
        // submit button, then sends back anything still selected.
        if (inPass)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-direction RaycastAll returns every 2D collider under the pointer, and the
            // loop takes the first hit that qualifies, so overlapping pieces resolve by hit order.
            RaycastHit2D[] aHits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (aHits != null)
            {
                for (int i = 0; i < aHits.Length; ++i)
                {
                    GameObject go = aHits[i].collider.gameObject;
                    LikeTrainCar _Sel = go.GetComponent<LikeTrainCar>();
                    if (null != _Sel)
                    {
						// Cars can be grabbed only as loose boxes before sorting, while the shadow
						// cars act as targets; once isSort is set every car is draggable.
						// closeHandDrag stops the drag hint that checkFinishChoose starts together
						// with sorting.
						if(_Sel.mType == "box" || mGuanka.isSort)
						{
							mSound.StopTip();
							if(!mGuanka.isSort)
							{
								PlayMouseMoveSound();
							}

							closeHandDrag();

	                        LikeTrainCar.gSelect = _Sel;
	                        _Sel.transform.SetAsLastSibling();
							temp_select_offset = new Vector3(0f,-80f,0f);
	                        break;
						}

                    }
                    LikeTrainLunZi _Sel2 = go.GetComponent<LikeTrainLunZi>();
                    if (null != _Sel2)
                    {
                        mSound.StopTip();
                        PlayMouseMoveSound();

						temp_select_offset = new Vector3(0f,0f,0f);
                        _Sel2.transform.SetAsLastSibling();
                        LikeTrainLunZi.gSelect = _Sel2;
						break;
                    }
                    LikeTrainYanCong _Sel3 = go.GetComponent<LikeTrainYanCong>();
                    if (null != _Sel3)
                    {
                        mSound.StopTip();
                        PlayMouseMoveSound();

						temp_select_offset = new Vector3(0f,0f,0f);
                        _Sel3.transform.SetAsLastSibling();
                        LikeTrainYanCong.gSelect = _Sel3;
						break;
                    }
                    LikeTrainYan _Sel4 = go.GetComponent<LikeTrainYan>();
                    if (null != _Sel4)
                    {
                        mSound.StopTip();
                        PlayMouseMoveSound();

						temp_select_offset = new Vector3(0f,0f,0f);
                        _Sel4.transform.SetAsLastSibling();
                        LikeTrainYan.gSelect = _Sel4;
						break;
                    }
					LikeTrainSpine _Sel5 = go.GetComponent<LikeTrainSpine>();
                    if (null != _Sel5)
                    {
                        mSound.StopTip();
                        PlayMouseMoveSound();

						temp_select_offset = new Vector3(0f,-80f,0f);
                        _Sel5.transform.SetAsLastSibling();
						_Sel5.closeShadow();
                        LikeTrainSpine.gSelect = _Sel5;
						break;
                    }
					// Pressing submit only swaps in the pressed sprite and sets isdownSub; the
					// answer is judged on release.
					if(go.name == "submit")
					{
                        mSound.StopTip();
                        mSound.PlayShort("button_down", 1.0f);

						Image sub  = aHits[i].collider.gameObject.GetComponent<Image>();
						sub.sprite =  ResManager.GetSprite("liketrain_sprite","btn_ok_down", LoadResourcesEnum.Ab);
						isdownSub = true;

						break;
					}

                }
            }
        }
            
        if(Input.GetMouseButton(0))
        {
            if (null != LikeTrainCar.gSelect)
            {
				LikeTrainCar.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
                        if(mGuanka.isSort)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            RaycastHit2D[] aHits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                            if (aHits != null)
                            {
                                LikeTrainCar overCar = null;
                                for (int i = 0; i < aHits.Length; ++i)
                                {
                                    GameObject go = aHits[i].collider.gameObject;
                                LikeTrainCar _selCar = go.GetComponent<LikeTrainCar>();
                                // Reaching another car while sorting swaps the two default
                                // positions once; they swap again only after the pointer has left
                                // that car. The other car moves at once, and the dragged car keeps
                                // following the mouse until release.
                                if (null != _selCar && _selCar != LikeTrainCar.gSelect )
                                    {
                                        overCar = _selCar;
                                        if (_selCar == lastSwapCar)
                                            continue;

                                        PlayMouseMoveSound();
                                    
                                        Vector3 sPos = _selCar.mDefPos;
                                        Vector3 spos2 =  LikeTrainCar.gSelect.mDefPos;
                                        _selCar.setDegPos(spos2);
                                        _selCar.setToDegPos();

                                        LikeTrainCar.gSelect.setDegPos(sPos);

                                    }
                                }
                                // overCar stays null when no other car is under the pointer, which
                                // clears lastSwapCar and lets the same car be swapped again on its
                                // next visit.
                                lastSwapCar = overCar;
                            }
                        }

            }
            if (null != LikeTrainLunZi.gSelect)
            {
				LikeTrainLunZi.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
            }
            if (null != LikeTrainYanCong.gSelect)
            {
                
				LikeTrainYanCong.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
            }
            if (null != LikeTrainYan.gSelect)
            {
                
				LikeTrainYan.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
            }
            if (null != LikeTrainSpine.gSelect)
            {
				LikeTrainSpine.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform) + temp_select_offset;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] aHits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Records that the release landed on some target, right or wrong. It decides below
            // whether a returned piece counts as an error.
            bool isfindTar = false;
            if (aHits != null)
            {

                for (int i = 0; i < aHits.Length; ++i)
                {
                    GameObject go = aHits[i].collider.gameObject;
                    LikeTrainCar _Car = go.GetComponent<LikeTrainCar>();
                    // Boxes fill shadow cars only before sorting, and only a car with exactly the
                    // same MScale accepts the box. The box is then destroyed and the car shows its
                    // own box through setCarBox. A mismatch still breaks out, leaving gSelect set
                    // so the piece is sent back below.
                    if (null != LikeTrainCar.gSelect && null != _Car && !mGuanka.isSort && _Car.mType == "shadow")
                    {
                        isfindTar = true;

                        if (_Car.MScale == LikeTrainCar.gSelect.MScale)
                        {
                            GlobalParam.AddQuesCorrect();
                            PlaySucSound();

                            _Car.setCarBox();
                            GameObject.Destroy(LikeTrainCar.gSelect.gameObject);
                            LikeTrainCar.gSelect = null;

                            checkFinishChoose();
                        }
                        break;

                    }
                    // The targets for the other pieces are child objects found by name, so the
                    // owning LikeTrainCar is looked up one or two parents above. The match rule is
                    // the same equal-MScale test.
                    if (null != go && go.name == "lunziContain")
                    {
                        isfindTar = true;
                        LikeTrainCar _Car2 = go.transform.parent.gameObject.GetComponent<LikeTrainCar>();
                        if (null != LikeTrainLunZi.gSelect && _Car2.MScale == LikeTrainLunZi.gSelect.MScale)
                        {

                            GlobalParam.AddQuesCorrect();
                            PlaySucSound();

                            _Car2.setLunzi();
                            GameObject.Destroy(LikeTrainLunZi.gSelect.gameObject);
                            LikeTrainLunZi.gSelect = null;
                            checkFinishChoose();
                        }
                        break;

                    }
                    if (null != go && go.name == "yanchong")
                    {
                        isfindTar = true;
                        LikeTrainCar _Car2 = go.transform.parent.parent.gameObject.GetComponent<LikeTrainCar>();
                        if (null != LikeTrainYanCong.gSelect && _Car2.MScale == LikeTrainYanCong.gSelect.MScale)
                        {
                            GlobalParam.AddQuesCorrect();
                            PlaySucSound();

                            _Car2.setCarYanCong();
                            GameObject.Destroy(LikeTrainYanCong.gSelect.gameObject);
                            LikeTrainYanCong.gSelect = null;
                            checkFinishChoose();
                        }
                        break;

                    }
                    if (null != go && go.name == "yan")
                    {
                        isfindTar = true;
                        LikeTrainCar _Car3 = go.transform.parent.parent.gameObject.GetComponent<LikeTrainCar>();
                        if (null != LikeTrainYan.gSelect && _Car3.MScale == LikeTrainYan.gSelect.MScale)
                        {
                            GlobalParam.AddQuesCorrect();
                            PlaySucSound();

                            _Car3.setCarYan();
                            GameObject.Destroy(LikeTrainYan.gSelect.gameObject);
                            LikeTrainYan.gSelect = null;
                            checkFinishChoose();
                        }
                        break;

                    }
					// The role target is checked only while a LikeTrainSpine is held. Unlike the
					// other pieces, a matched spine is handed to the car with setCarRole instead
					// of being destroyed.
					if(null != go && go.name == "role" && LikeTrainSpine.gSelect)
					{

						isfindTar = true;
                        LikeTrainCar _Car4 = go.transform.parent.parent.gameObject.GetComponent<LikeTrainCar>();
						if(null != LikeTrainSpine.gSelect && _Car4.MScale == LikeTrainSpine.gSelect.MScale)
						{
                            GlobalParam.AddQuesCorrect();
                            PlaySucSound();

                            _Car4.setCarRole(LikeTrainSpine.gSelect);
							LikeTrainSpine.gSelect = null;
                            checkFinishChoose();
						}
						break;
					
					}
                }
            }
			// The submit answer is judged on this release even if the pointer has moved off the
			// button.
			if(isdownSub)
			{
				// A correct order blocks input with inPass and creates the star effect under the
				// submit button on first use, reusing it later. It then plays one of two tips
				// chosen by the parity of a random value and starts TNextGame.
				if(checkSort())
				{
                    GlobalParam.AddQuesCorrect();
					playSpineSuc();

                    if(null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();

                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);

                    }
                    mSound.PlayShort("正确按钮喷发星星", 1f);
                    inPass = true;
                    mOKBtn_Effect.Play();

					string tipName = "game-tips3-3-6-27";
					if(Common.GetRandValue(1,10) % 2 == 0)
					{
						tipName = "game-tips3-3-6-28";
					}
					mSound.PlayTip("liketrain_sound",tipName + ApkInfo.GetTipsLastName());

                    StartCoroutine(TNextGame());
				}
				else
				{
                    GlobalParam.AddQuesError();
					playSpineErr();
					mSound.PlayShort("button_up", 1.0f);
					string tipName = string.Empty;
					if(Common.GetRandValue(1,10) % 2 == 0)
					{
						tipName = "game-tips3-3-6-26";
					}
					else
					{
						tipName = "game-tips3-3-6-29";
					}
					mSound.PlayTip("liketrain_sound",tipName + ApkInfo.GetTipsLastName());
						
					// After a wrong answer the button goes back to its up sprite and stays active
					// for another try.
					submit.sprite =  ResManager.GetSprite("liketrain_sprite","btn_ok_up", LoadResourcesEnum.Ab);
				}
			}

            // Anything still held was not accepted. A car returns to its default position and
            // counts as an error only if it was dropped on some target. In sort mode the row is
            // then laid out again so the gaps fit the new order.
            if (null != LikeTrainCar.gSelect)
            {
                if (isfindTar)
                {
                    GlobalParam.AddQuesError();
                }
                LikeTrainCar.gSelect.setToDegPos();
                PlayErrSound();

                if (mGuanka.isSort)
                {
                    reMarkCarrPos();
                }

                LikeTrainCar.gSelect = null;

            }
            // The other piece types go back with setDefPos. Dropping one on empty space plays the
            // error sound but adds no error.
            if (null != LikeTrainLunZi.gSelect)
            {
                if (isfindTar)
                {
                    GlobalParam.AddQuesError();
                }
                PlayErrSound();

                LikeTrainLunZi.gSelect.setDefPos();
                LikeTrainLunZi.gSelect = null;


            }
            if (null != LikeTrainYanCong.gSelect)
            {
                if (isfindTar)
                {
                    GlobalParam.AddQuesError();
                }
                PlayErrSound();

                LikeTrainYanCong.gSelect.setDefPos();
                LikeTrainYanCong.gSelect = null;


            }
            if (null != LikeTrainYan.gSelect)
            {
                if (isfindTar)
                {
                    GlobalParam.AddQuesError();
                }
                PlayErrSound();

                LikeTrainYan.gSelect.setDefPos();
                LikeTrainYan.gSelect = null;


            }
			if(null != LikeTrainSpine.gSelect)
			{
                if (isfindTar)
                {
                    GlobalParam.AddQuesError();
                }
				PlayErrSound();

				LikeTrainSpine.gSelect.setDefPos ();
				LikeTrainSpine.gSelect = null;
			}
			// Both are reset on every release so the next press starts clean.
			isdownSub = false;
			lastSwapCar = null;
        }
            
    }

    public void PlayMouseMoveSound()
    {
        mSound.PlayShort("button_move",1.0f);
    }
    public void PlaySucSound()
    {
        mSound.PlayShort("按钮点击正确", 1f);
    }
    public void PlayErrSound()
    {
        mSound.PlayShort("按钮点击错误", 1f);
    }

	/// <summary>
	/// Plays the success animation on every car of the round; playSpineErr does the same after a
	/// wrong submit.
	/// </summary>
	void playSpineSuc()
	{
		for(int i = 0; i < mGuanka.cars.Count;i++)
		{
			mGuanka.cars[i].playSpineSuc();
		}
	}
	void playSpineErr()
	{
		for(int i = 0; i < mGuanka.cars.Count;i++)
		{
			mGuanka.cars[i].playSpineErr();
		}
	}

    private List<float> Xlist{get;set;}
	/// <summary>
	/// Reads the row left to right. For each slot x in Xlist it takes the first car whose rounded
	/// local x lies within 20 units of the slot, joins the mIndex values of those cars into one
	/// string and compares it with the expected text. Round 1 expects "6789" and later rounds
	/// "9876", the digits of the four scales times ten. For example, mIndex values 6, 7, 8, 9 from
	/// left to right pass only in round 1. A car caught between slots is skipped, which shortens
	/// the string and fails the check.
	/// </summary>
	bool checkSort()
	{
		bool isSucc = false;
		string result = "9876";
		List<LikeTrainCar> list = new List<LikeTrainCar> ();
		if(mGuanka.guanka == 1)
		{
			result = "6789";
		}


		for (int i = 0; i < Xlist.Count; i++) {
			float x = Xlist[i];
			for(int j = 0; j < mGuanka.cars.Count;j++)
			{

				if(Mathf.Abs(Mathf.RoundToInt( mGuanka.cars[j].transform.localPosition.x) - (int)x) < 20)
				{
					list.Add( mGuanka.cars[j]);
					break;
				}
			}
		}


		string currRes = string.Empty;

		for (int i = 0; i < list.Count; i++) {
			LikeTrainCar item = list[i];
			currRes = currRes + string.Empty + item.mIndex;
		}
		Debug.Log ("result : " + result + ";currres : " + currRes);
		if(result == currRes)
		{
			isSucc = true;
		}
		return isSucc;
	}

	/// <summary>
	/// Called after each successful drop. Before the last step (chooseIndex not 5) it counts
	/// chooseGos entries that still test non-null. Unity destroys objects at the end of the frame,
	/// so the piece destroyed just before this call still counts, and a count of 1 means it was the
	/// last of its set, which starts the next step. At 5 it instead waits until every car reports
	/// isFinishset, then shows the boxes, starts a drag hint from car 0 to car 1, shows submit and
	/// turns on sorting.
	/// </summary>
	void checkFinishChoose()
	{
		if (mGuanka.chooseIndex != 5) {
			int count = 0;
			for (int i = 0; i < chooseGos.Count; i++) {
				if (null != chooseGos [i]) {
					count++;
				}
			}
			if (count == 1) {
				setChooseData ();
			}
		} else {
			bool isf = true;
			for (int i = 0; i < this.mGuanka.cars.Count; i++) {
				LikeTrainCar car = mGuanka.cars [i];

				if (!car.isFinishset) {

					isf = false;
					break;
				}
			}

			if (isf) {
                string tipName = "game-tips3-3-6-6";
                if(mGuanka.guanka == 1)
                {
                    tipName = "game-tips3-3-6-7";
                }
                mSound.PlayTip("liketrain_sound", tipName + ApkInfo.GetTipsLastName(), 1f, true);
                for (int i = 0; i < this.mGuanka.cars.Count; i++) {
					LikeTrainCar car = mGuanka.cars [i];
					car.showCarBox ();
				}
				GuideDrag ( mGuanka.cars [0].transform.position,  mGuanka.cars [1].transform.position);
				showSubmit ();
				mGuanka.isSort = true;
			}
		}

	}
    /// <summary>
    /// Spawns the pieces for step chooseIndex. After 1.5 seconds it plays a between-steps tip and
    /// waits 3 seconds, or only 0.1 seconds on step 0. It then destroys the previous set, draws an
    /// order of the four scales for the new pieces, spawns them, plays the step's instruction tip,
    /// advances chooseIndex and enables input again.
    /// </summary>
    IEnumerator TDelaySetData()
    {

		float delay = 3f;
		yield return new WaitForSeconds (1.5f);
        if(mGuanka.chooseIndex == 0)
        {
            delay = 0.1f;
        }
        else
        {
		string tipName = string.Empty;
		if (mGuanka.chooseIndex == 1 || mGuanka.chooseIndex == 2 || mGuanka.chooseIndex == 4) {
			tipName = "game-tips3-3-6-23";
			
		} else if (mGuanka.chooseIndex == 3) {
			tipName = "game-tips3-3-6-24";
		} else if (mGuanka.chooseIndex == 5) {
			tipName = "game-tips3-3-6-25";
		}
		mSound.PlayTip("liketrain_sound",tipName + ApkInfo.GetTipsLastName());
        }

		yield return new WaitForSeconds (delay);

        for (int i = 0; i < chooseGos.Count; i++)
        {
            GameObject.Destroy(chooseGos[i]);
        }

        chooseGos.Clear();
        List<float> ll = new List<float>();
        ll.Add(0.6f);
        ll.Add(0.9f);
        ll.Add(0.8f);
        ll.Add(0.7f);
        // The pieces take their scale order from this list, drawn separately from mGuanka.sizes,
        // which the cars use.
        List<float> choosesize = Common.BreakRank<float>(ll);

		string tipName2 = string.Empty;
        // Steps 1 to 4 place four pieces one fifth of the width apart, starting one fifth in. With
        // a width of 1280, dis is 256 and the x positions are -384, -128, 128 and 384.
        float dis = Common.gWidth / 5;
        float startX = -Common.gWidth * 0.5f + dis;

        if (mGuanka.chooseIndex == 0)
        {
            mSound.PlayShort("素材出现通用音效");

            // Boxes use the same row layout as the cars but at y -340. Each centre is the running
            // start plus half of mMaxWidth times the scale, and the next start is that centre plus
            // half of mWidth plus mDis.
            startX = mStartX;
            for (int i = 0; i < 4; i++)
            {
                LikeTrainCar _car = UguiMaker.newGameObject("box_" + i, transform).AddComponent<LikeTrainCar>();


                float _Xpos = startX + mMaxWidth * choosesize[i] * 0.5f;

                _car.setData(getSortNum(choosesize[i]), mGuanka.currId, choosesize[i], _Xpos , -340f, "box", mGuanka.CurrPrefab);

                chooseGos.Add(_car.gameObject);
                _car.MoveIntBox();

                startX = _Xpos + _car.mWidth * 0.5f + mDis;

            }

			tipName2 = "game-tips3-3-6-1";
        }
        else if (mGuanka.chooseIndex == 1)
        {
            for (int i = 0; i < mGuanka.cars.Count; i++)
            {
                LikeTrainCar car1 = mGuanka.cars[i];
                car1.showlunzi();

            }

            Vector3 startpos = new Vector3(startX, -200, 0);
            for (int i = 0; i < 4; i++)
            {
                LikeTrainLunZi lunzi = UguiMaker.newGameObject("lunzi_" + i, transform).AddComponent<LikeTrainLunZi>();
                Vector3 _spos = startpos + new Vector3(i * dis, 0, 0);

                lunzi.setData(choosesize[i], mGuanka.currId);
                lunzi.setPos(_spos);
                chooseGos.Add(lunzi.gameObject);
            }

			tipName2 = "game-tips3-3-6-2";
        }
        else if (mGuanka.chooseIndex == 2)
        {

            for (int i = 0; i < mGuanka.cars.Count; i++)
            {
                LikeTrainCar car1 = mGuanka.cars[i];
                car1.showYancong();

            }

            Vector3 startpos = new Vector3(startX, -200, 0);
            for (int i = 0; i < 4; i++)
            {
                LikeTrainYanCong yancong = UguiMaker.newGameObject("yancong_" + i, transform).AddComponent<LikeTrainYanCong>();
                Vector3 _spos = startpos + new Vector3(i * dis, 0, 0);

                yancong.setData(choosesize[i], mGuanka.currId);
                yancong.setPos(_spos);
                chooseGos.Add(yancong.gameObject);
            }

			tipName2 = "game-tips3-3-6-4";
			// Cars with currId above 4 get a different instruction tip for this step.
			if(mGuanka.currId > 4)
			{
				tipName2 = "game-tips3-3-6-12";
			}

        }
        else if (mGuanka.chooseIndex == 3)
        {

            for (int i = 0; i < mGuanka.cars.Count; i++)
            {
                LikeTrainCar car1 = mGuanka.cars[i];
                car1.showYan();

            }

            Vector3 startpos = new Vector3(startX, -200, 0);
            for (int i = 0; i < 4; i++)
            {
                LikeTrainYan yan = UguiMaker.newGameObject("yan_" + i, transform).AddComponent<LikeTrainYan>();
                Vector3 _spos = startpos + new Vector3(i * dis, 0, 0);

                yan.setData(choosesize[i], mGuanka.currId);
                yan.setPos(_spos);
                chooseGos.Add(yan.gameObject);
            }

			tipName2 = "game-tips3-3-6-3";
        }
        else if (mGuanka.chooseIndex == 4)
		{
			for(int i = 0; i < mGuanka.cars.Count;i++)
			{
                LikeTrainCar car1 = mGuanka.cars[i];
                car1.showAnimal();
	
			}
				
			Vector3 startpos = new Vector3 (startX, -250, 0);
			for(int i = 0; i < 4; i ++)
			{
				// Spine prefabs are created off screen at (2000, 1000) with the piece's scale,
				// then moved into place one by one 0.1 seconds apart, so the four appear in
				// sequence.
				LikeTrainSpine spine = ResManager.GetPrefab ("liketrain_prefab", mGuanka.CurrPrefab).AddComponent<LikeTrainSpine>();
				Vector3 createPos = new Vector3 (2000, 1000, 0);
				Vector3 _spos = startpos + new Vector3 (i * dis, 0, 0);
				float spscale = choosesize [i];

				GameObject spineGo = UguiMaker.InitGameObj(spine.gameObject, transform, "spine_" + i, createPos, Vector3.one * spscale);
				spine.setData (mGuanka.CurrPrefab, mGuanka.currId, spscale);

				spine.setPos (_spos);


				spine.SetSpineName ();
				spine.PlayIdle ();


                chooseGos.Add(spine.gameObject);
                yield return new WaitForSeconds(0.1f);
                spine.transform.localPosition = _spos;
            }
			tipName2 = "game-tips3-3-6-5";

				
		}
		// Step 0 waits one more second before its instruction tip.
		if (mGuanka.chooseIndex == 0) {
			yield return new WaitForSeconds (1);
		}
		mSound.PlayTip ("liketrain_sound", tipName2 + ApkInfo.GetTipsLastName(), 1f, true);
        // chooseIndex advances only after spawning. When currId is above 4, the move from 2 to 3
        // is bumped straight to 4, so after the LikeTrainYanCong step the LikeTrainYan step is
        // skipped and the spine step follows.
        mGuanka.chooseIndex += 1;
		if (mGuanka.currId > 4) {
			if (mGuanka.chooseIndex == 3) {
				mGuanka.chooseIndex = 4;
			}
		}

        // Input resumes only now, after the new pieces exist.
        inPass = false;


    }

    /// <summary>
    /// Created on first use by showSubmit; closeSub hides it rather than destroying it.
    /// </summary>
    private Image submit { get; set; }
    /// <summary>
    /// The first call creates the submit button at (564, -334) with scale 0.8 and a 100 by 100
    /// BoxCollider2D so the press raycast can hit it. Later calls restore the up sprite and enable
    /// the image and collider again.
    /// </summary>
    void showSubmit(Image mirr_up = null)
    {
        if (null == this.submit)
        {
            submit = UguiMaker.newImage("submit", transform, "liketrain_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
            BoxCollider2D _Box = submit.gameObject.AddComponent<BoxCollider2D>();
            _Box.size = new Vector2(100f, 100f);
            submit.transform.localPosition = new Vector3(564, -334, 0);
            submit.transform.localScale = Vector3.one * 0.8f;

        }
        else
        {
			submit.sprite=  ResManager.GetSprite("liketrain_sprite","btn_ok_up", LoadResourcesEnum.Ab);
            submit.enabled = true;
            submit.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Disabling the collider as well keeps presses from reaching the hidden button.
    /// </summary>
    void closeSub()
	{
		if (null != this.submit) {
			submit.enabled = false;
			submit.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
    /// <summary>
    /// After 3 seconds every car plays MoveOut, and after 3 more the round number goes up. Past
    /// guanka_last it adds a star and, a second later, opens the game-over panel with reGame as its
    /// replay callback; otherwise it builds the next round.
    /// </summary>
    IEnumerator TNextGame()
    {
        float delay = 3.0f;
        yield return new WaitForSeconds(delay);

        mSound.PlayShort("liketrain_sound", "铁轨撞击");
        for (int i = 0; i < mGuanka.cars.Count; i++)
        {
            LikeTrainCar car = mGuanka.cars[i];
            car.MoveOut();
        }
        yield return new WaitForSeconds(3.0f);

        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
			TopTitleCtl.instance.AddStar ();
			yield return new WaitForSeconds (1f);     
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            setGameData(mGuanka.guanka, true);
        }
    }

    /// <summary>
    /// Builds round guanka. It resets the round state, resets the title for round 1 or adds a star
    /// for later rounds, hides submit and picks the gap. It then measures the car texture once
    /// through a temporary RawImage to get mMaxWidth, lays out the four shadow cars at y -6 with
    /// their centres stored in Xlist, and starts the first piece step.
    /// </summary>
    private void setGameData(int guanka,bool isNext = false)
    {
        mGuanka.Set(guanka);


		if(guanka == 1)
		{
			TopTitleCtl.instance.Reset();
		}else{
			TopTitleCtl.instance.AddStar();
		}

		closeSub ();
		
        mSound.PlayShort("素材出现通用音效");

        if (mGuanka.currId > 4)
        {
            mDis = 150;
        }
        else
        {
            mDis = 30;
        }

        RawImage _boxRaw = UguiMaker.newRawImage("trainbox", transform, "liketrain_texture", "train_"+mGuanka.currId, true);
        mMaxWidth = _boxRaw.rectTransform.sizeDelta.x;
        GameObject.Destroy(_boxRaw.gameObject);
        // The row holds four cars and three gaps, and the scales sum to 3.0. For mMaxWidth 300,
        // mDis 30 and a width of 1280, scale is 990 and mStartX is -640 + 145 = -495, so a first
        // car at scale 0.6 is centred at -495 + 90 = -405.
        float scale = mMaxWidth * 3f + mDis * 3f;
        mStartX = -Common.gWidth * 0.5f + (Common.gWidth - scale) * 0.5f;

        float startX = mStartX;
        // Xlist is kept as one list and cleared. checkSort and reMarkCarrPos read it as the slot
        // centres.
        if (null != Xlist)
        {
            Xlist.Clear();
        }
        else
        {
            Xlist = new List<float>();
        }
        for (int i = 0; i < 4; i++)
        {
            LikeTrainCar _car = UguiMaker.newGameObject("car_" + i, transform).AddComponent<LikeTrainCar>();


            float _Xpos = startX + mMaxWidth * mGuanka.sizes[i] * 0.5f;

            _car.setData(getSortNum(mGuanka.sizes[i]), mGuanka.currId, mGuanka.sizes[i], _Xpos,-6,"shadow", mGuanka.CurrPrefab);
            mGuanka.cars.Add(_car);

            _car.MoveInt();

            Xlist.Add(_Xpos);
                startX = _Xpos + _car.mWidth * 0.5f + mDis;

        }


        setChooseData();


    }


    /// <summary>
    /// Lays the row out again after a sort drag. It collects the cars in slot order with the same
    /// within-20 match as checkSort, then places them from the centred start so each gap is mDis
    /// for the new order of widths. Each car moves to its new default position at its own mYnum
    /// height, and Xlist is rebuilt with the new centres. A car not within 20 of any slot is left
    /// out of both the layout and Xlist.
    /// </summary>
    void reMarkCarrPos()
    {
        List<LikeTrainCar> list = new List<LikeTrainCar>();
        for (int i = 0; i < Xlist.Count; i++)
        {
            float x = Xlist[i];
            for (int j = 0; j < mGuanka.cars.Count; j++)
            {

                if (Mathf.Abs(Mathf.RoundToInt(mGuanka.cars[j].transform.localPosition.x) - (int)x) < 20)
                {
                    list.Add(mGuanka.cars[j]);
                    break;
                }
            }
        }
        Xlist.Clear();
        float scale = mMaxWidth * 3f + mDis * 3f;
        mStartX = -Common.gWidth * 0.5f + (Common.gWidth - scale) * 0.5f;

        float startX = mStartX;
        for (int i = 0; i < list.Count; i++)
        {
            LikeTrainCar item = list[i];
            float _Xpos = startX + mMaxWidth * item.MScale * 0.5f;

			Vector3 spos = new Vector3(_Xpos,item.mYnum,0f);
		item.setDegPos(spos);
			item.setToDegPos();
            Xlist.Add(_Xpos);
            startX = _Xpos + item.mWidth * 0.5f + mDis;
        }
    }
    void setChooseData()
    {
        StartCoroutine(TDelaySetData());


    }
    /// <summary>
    /// Truncates the scale times ten to an int, so 0.6 gives 6 and 0.8 gives 8. The result is
    /// passed as the first argument of LikeTrainCar.setData.
    /// </summary>
    int getSortNum(float _scale)
    {
        float _scaled = _scale * 10f;
        return (int)_scaled;
    }

    #region GuideLogic 教材逻辑

    /// <summary>
    /// 教材指向
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        // Shows a tapping hand at a world position plus a local offset, creating the shared
        // GuideHandCtl on first use; GuideDrag uses the same instance.
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }

        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
       
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }
    /// <summary>
    /// Shows a drag hint between two world positions. checkFinishChoose starts it from the first
    /// car to the second when sorting begins, and closeHandDrag stops it when a car is picked up.
    /// </summary>
    void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
            mClickGuide.transform.SetAsLastSibling ();
            mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
            mClickGuide.SetDragDate(new Vector3(0f,-30f,0f),0.4f);

    }
    /// <summary>
    /// Both close methods do nothing until a hand has been created.
    /// </summary>
    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
    #endregion



}
