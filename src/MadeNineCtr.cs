/*
 * Runs a three-level "make nine" number game on a UGUI canvas, with mouse clicks that Update
 * resolves through a 2D raycast. setGameData resets the Guanka state, destroys the previous
 * level's container and starts that level's show coroutine. Level 1 finishes through AddIndexNum
 * and level 2 through the submit checks in checkFixAll; both then go to TNextGame. Level 3
 * finishes through TNextEq, which either starts the second flower or shows game over. inPass is
 * the shared input lock: coroutines set it while animating and clear it once the player may act,
 * and Update and FinishInputNum ignore input while it is set. MadeNineNumItem.gSelect carries the
 * tapped number item to the input panel's callbacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MadeNineCtr : MonoBehaviour
{
	/// <summary>
	/// Level progress: the current and last level, plus the indexes used inside levels 1 and 3.
	/// </summary>
	public class Guanka
	{
		public int guanka { get; set; }

		public int guanka_last { get; set; }

		/// <summary>
		/// Index into numList during level 1. numList has eight entries, so AddIndexNum leaves the
		/// level once this reaches 8.
		/// </summary>
		public int num_index { get; set; }

		/// <summary>
		/// Index of the current equation on the level-3 flower; TNextEq treats values above 7 as
		/// the end of a flower.
		/// </summary>
		public int eqIndex { get; set; }

		public System.Collections.Generic.List<int> numList;

		/// <summary>
		/// Fills numList with 1 to 8 and fixes the last level at 3; guanka stays 0 until Set is
		/// called.
		/// </summary>
		public Guanka()
		{
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			list.Add(1);
			list.Add(2);
			list.Add(3);
			list.Add(4);
			list.Add(5);
			list.Add(6);
			list.Add(7);
			list.Add(8);
			this.numList = list;
			this.guanka_last = 3;
		}

		/// <summary>
		/// Resets both per-level indexes so a new or restarted level begins from its first number
		/// or equation.
		/// </summary>
		public void Set(int _guanka)
		{
			this.guanka = _guanka;
			this.num_index = 0;
			this.eqIndex = 0;
			switch (_guanka)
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

	private GuideHandCtl mClickGuide;

	public MadeNineCtr.Guanka mGuanka = new MadeNineCtr.Guanka();

	public static MadeNineCtr mTransform
	{
		get;
		set;
	}

	private RawImage bg
	{
		get;
		set;
	}

	private bool inPass
	{
		get;
		set;
	}

	private SoundManager mSound
	{
		get;
		set;
	}

	private ParticleSystem mOKBtn_Effect
	{
		get;
		set;
	}

	/// <summary>
	/// Adds the sound component in Awake so it exists before Start and every coroutine that plays
	/// audio.
	/// </summary>
	private void Awake()
	{
		this.mSound = base.gameObject.AddComponent<SoundManager>();
	}

	private void Start()
	{
		this.bg = UguiMaker.newRawImage("bg", base.transform, "madenine_texture", "bg_1", false);
		this.bg.rectTransform.sizeDelta = new Vector2(1734f, 960f);
		base.StartCoroutine(this.TInit());
	}

	private IEnumerator TInit()
	{
		// Waits half a second, then publishes the static instance and starts level 1.
		yield return new WaitForSeconds(0.5f);
		MadeNineCtr.mTransform = this;
		this.begin(true);
		yield break;
	}

	/// <summary>
	/// Restart path handed to the game-over screen. It reloads the first background, because levels
	/// 2 and 3 swap it, and then starts again at level 1.
	/// </summary>
	private void reGame()
	{
		this.bg.texture = ResManager.GetTexture("madenine_texture", "bg_1", LoadResourcesEnum.Ab);
		this.begin(false);
	}

	private void begin(bool isInit = true)
	{
		this.mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.3f);
		this.setGameData(1, isInit);
	}

	/// <summary>
	/// Set on mouse-down over a button and cleared on mouse-up, so a press and its release are
	/// handled as one click on chooseSubImage.
	/// </summary>
	private bool isdown
	{
		get;
		set;
	}

	private Image chooseSubImage
	{
		get;
		set;
	}

	private void Update()
	{
		if (this.inPass)
		{
			return;
		}
		// A zero-length 2D ray at the pointer's world position hits every collider under the
		// point. A handled button hit or level-2 number hit ends the loop with break.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D[] array = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					GameObject gameObject = array[i].collider.gameObject;
					Image component = gameObject.GetComponent<Image>();
					if (null != component)
					{
						if (component.name == "TVBtn" && !this.isdown)
						{
							this.chooseSubImage = component;
							this.mSound.PlayShort("button_down", 1f);
							this.isdown = true;
							this.TVBtn.sprite = ResManager.GetSprite("madenine_sprite", "game1_down", LoadResourcesEnum.Ab);
							break;
						}
						else if (component.name == "submit" && !this.isdown)
						{
							// The submit button only reacts while the input panel is uncreated or
							// hidden, so an open panel blocks submission.
							if (null == this.inputobj)
							{
								this.chooseSubImage = component;
								this.mSound.PlayShort("button_down", 1f);
								this.isdown = true;
								this.chooseSubImage.sprite = ResManager.GetSprite("madenine_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
								break;
							}
							else if (!this.inputobj.gameObject.active)
							{
								this.chooseSubImage = component;
								this.mSound.PlayShort("button_down", 1f);
								this.isdown = true;
								this.chooseSubImage.sprite = ResManager.GetSprite("madenine_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
								break;
							}
						}
					}
					MadeNineNumItem madeNineNumItem = gameObject.GetComponent<MadeNineNumItem>();
					if (null != madeNineNumItem)
					{
						// In level 2 the panel opens 230 units away on the side toward the centre
						// line. For example, an item at combined y=150 gets the panel at y=-80,
						// and one at y=-150 gets it at y=80.
						if (this.mGuanka.guanka == 2)
						{
							float num = 230f;
							if (null == this.inputobj)
							{
								MadeNineNumItem.gSelect = madeNineNumItem;
								Vector3 vector = new Vector3(0f, -num, 0f);
								// Adds the parent's local position to the item's own, giving a
								// position in the space where showInput places the panel.
								Vector3 a = MadeNineNumItem.gSelect.transform.localPosition + MadeNineNumItem.gSelect.transform.parent.localPosition;
								if (a.y < 0f)
								{
									vector = new Vector3(0f, num, 0f);
								}
								this.showInput(a + vector);
								break;
							}
							else if (!this.inputobj.gameObject.active)
							{
								MadeNineNumItem.gSelect = madeNineNumItem;
								Vector3 vector2 = new Vector3(0f, -num, 0f);
								Vector3 a2 = MadeNineNumItem.gSelect.transform.localPosition + MadeNineNumItem.gSelect.transform.parent.localPosition;
								if (a2.y < 0f)
								{
									vector2 = new Vector3(0f, num, 0f);
								}
								this.showInput(a2 + vector2);
								break;
							}
						}
						else if (null != this.inputobj)
						{
							if (!this.inputobj.gameObject.active)
							{
								MadeNineNumItem.gSelect = madeNineNumItem;
								this.showInput(new Vector3(229f, -218f, 0f));
							}
						}
						else
						{
							MadeNineNumItem.gSelect = madeNineNumItem;
							this.showInput(new Vector3(229f, -218f, 0f));
						}
					}
				}
			}
		}
		// On release, a TV press locks input and advances the pair. A submit press checks the
		// group that owns the button.
		if (Input.GetMouseButtonUp(0) && this.isdown)
		{
			if (this.chooseSubImage.name == "TVBtn")
			{
				// inPass is set before AddIndexNum, which clears it again unless the level is over
				// and TNextGame takes over.
				this.inPass = true;
				this.TVBtn.sprite = ResManager.GetSprite("madenine_sprite", "game1_up", LoadResourcesEnum.Ab);
				this.AddIndexNum();
			}
			else if (this.chooseSubImage.name == "submit")
			{
				if (this.checkCurrGroup(this.chooseSubImage))
				{
					GlobalParam.AddQuesCorrect();
					this.mSound.PlayShort("正确按钮喷发星星", 1f);
					this.mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
					UguiMaker.InitGameObj(this.mOKBtn_Effect.gameObject, this.chooseSubImage.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					this.mOKBtn_Effect.Play();
					// With the collider disabled, the raycast no longer reaches this submit
					// button, so a solved group cannot be scored twice.
					this.chooseSubImage.gameObject.GetComponent<BoxCollider2D>().enabled = false;
					this.checkFixAll();
				}
				else
				{
					// A wrong answer restores the up sprite so the button can be pressed again.
					this.mSound.PlayTip("madenine_sound", "game-tips1-2-7-4" + ApkInfo.GetTipsLastName(), 1f, false);
					this.mSound.PlayShort("错误", 1f);
					GlobalParam.AddQuesError();
					this.chooseSubImage.sprite = ResManager.GetSprite("madenine_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
				}
			}
			this.isdown = false;
		}
	}

	/// <summary>
	/// Level 2 is complete only when both groups report mState; the first correct submit just waits
	/// for the other.
	/// </summary>
	private void checkFixAll()
	{
		if (this.group1.mState && this.group2.mState)
		{
			this.inPass = true;
			base.StartCoroutine(this.TNextGame());
		}
	}

	/// <summary>
	/// Reads the MadeNineGroup from the button's parent, so the submit image must be a direct child
	/// of its group.
	/// </summary>
	private bool checkCurrGroup(Image sub)
	{
		bool result = true;
		MadeNineGroup component = sub.transform.parent.gameObject.GetComponent<MadeNineGroup>();
		result = component.checkCurrGroup();
		return result;
	}

	private EquationInput inputobj
	{
		get;
		set;
	}

	/// <summary>
	/// Opens the number-entry panel at pos and returns at once if it is already showing. On first
	/// use it builds the panel with its colours, 4-column layout and three callbacks; later calls
	/// reuse it. Making it the last sibling draws it above the controller's other children.
	/// </summary>
	private void showInput(Vector3 pos)
	{
		if (null != this.inputobj && this.inputobj.gameObject.active)
		{
			return;
		}
		if (null == this.inputobj)
		{
			InputData inputData = new InputData();
			inputData.bgcolor = new Color(1f, 1f, 1f, 1f);
			inputData.color_blockBG = new Color(0.4392157f, 0.6784314f, 0.23529412f, 1f);
			inputData.color_blockNum = new Color(1f, 1f, 1f, 1f);
			inputData.nConstraintCount = 4;
			inputData.fNumScale = 1f;
			inputData.mid = "0";
			inputData.vCellSize = new Vector2(95f, 65f);
			inputData.vBgSize = new Vector2(346f, 330f);
			inputData.color_blockUp = new Color(0.4392157f, 0.6784314f, 0.23529412f, 1f);
			inputData.color_blockDown = new Color(0.25882354f, 0.4509804f, 0.15686275f, 1f);
			inputData.strAlatsName = "madenine";
			this.inputobj = UguiMaker.newGameObject("inputobj", base.transform).gameObject.AddComponent<EquationInput>();
			this.inputobj.init("madenine", 4, false, true, inputData);
			this.inputobj.SetInputNumberCallBack(new System.Action(this.getNumfromInputNumObj));
			this.inputobj.SetClearNumberCallBack(new System.Action(this.CleanInputNum));
			this.inputobj.SetFinishInputCallBack(new System.Action(this.FinishInputNum));
		}
		this.closeHand();
		this.inputobj.transform.SetAsLastSibling();
		this.inputobj.transform.localPosition = pos;
		this.mSound.PlayShort("button_down", 1f);
		this.inputobj.ShowEffect(string.Empty);
	}

	/// <summary>
	/// Writes the typed digits into the selected item. int.Parse throws unless strInputNum holds a
	/// plain integer.
	/// </summary>
	private void getNumfromInputNumObj()
	{
		this.mSound.PlayShort("按钮点击正确", 1f);
		string strInputNum = this.inputobj.strInputNum;
		MadeNineNumItem.gSelect.setNum(int.Parse(strInputNum));
	}

	/// <summary>
	/// Empties the selected item.
	/// </summary>
	private void CleanInputNum()
	{
		this.mSound.PlayShort("音效0", 1f);
		MadeNineNumItem.gSelect.cleanNum();
	}

	/// <summary>
	/// Only level 3 checks the answer here, against the flower's type. A correct answer locks input
	/// until TNextEq moves on; a wrong one leaves input open for another try.
	/// </summary>
	private void FinishInputNum()
	{
		if (this.inPass)
		{
			return;
		}
		if (this.mGuanka.guanka == 3)
		{
			if (!MadeNineNumItem.gSelect.checkFix(this.flower.mType))
			{
				this.mSound.PlayShort("错误", 1f);
			}
			else
			{
				this.inPass = true;
				this.mSound.PlayOnly("madenine_sound", "fly", 1f, false);
				this.flower.playYezi();
				this.mSound.PlayShort("button_up", 1f);
				base.StartCoroutine(this.TNextEq());
			}
		}
		else
		{
			this.mSound.PlayShort("button_up", 1f);
		}
	}

	/// <summary>
	/// Destroys whichever level containers exist before starting the next show coroutine, so only
	/// one level's objects remain. Levels 2 and 3 load background "bg_" plus the level number and
	/// add a star; level 1 resets the title bar.
	/// </summary>
	private void setGameData(int guanka, bool isinit = false)
	{
		this.mGuanka.Set(guanka);
		if (null != this.Game1Contain)
		{
			UnityEngine.Object.Destroy(this.Game1Contain);
		}
		if (null != this.Game2Contain)
		{
			UnityEngine.Object.Destroy(this.Game2Contain);
		}
		if (null != this.Game3Contain)
		{
			UnityEngine.Object.Destroy(this.Game3Contain);
		}
		if (guanka == 1)
		{
			base.StartCoroutine("TshowGame1");
			TopTitleCtl.instance.Reset();
		}
		else
		{
			this.bg.texture = ResManager.GetTexture("madenine_texture", "bg_" + this.mGuanka.guanka, LoadResourcesEnum.Ab);
			if (this.mGuanka.guanka == 2)
			{
				base.StartCoroutine("TShowGame2");
			}
			else
			{
				// Level 3 always starts with the "add" flower; TNextEq later switches to "drog".
				base.StartCoroutine("TShowGame3", "add");
			}
			TopTitleCtl.instance.AddStar();
		}
	}

	private GameObject Game1Contain
	{
		get;
		set;
	}

	private Image TVBtn
	{
		get;
		set;
	}

	private Image game1Num
	{
		get;
		set;
	}

	private Image game2Num
	{
		get;
		set;
	}

	/// <summary>
	/// Builds level 1: grows the TV button from zero scale and shows the first pair, 1 and 8,
	/// around the 9. It then plays the tip and points the guide hand at the button.
	/// </summary>
	private IEnumerator TshowGame1()
	{
		this.Game1Contain = UguiMaker.newGameObject("Game1Contain", base.transform);
		this.TVBtn = UguiMaker.newImage("TVBtn", this.Game1Contain.transform, "madenine_sprite", "game1_up", true, LoadResourcesEnum.Ab);
		this.TVBtn.transform.localPosition = new Vector3(218f, 38f, 0f);
		Vector3 scale1 = Vector3.zero;
		Vector3 scale2 = Vector3.one;
		this.mSound.PlayShort("select0", 1f);
		// Lerp with i below 1 stops short of the target, so the final scale is assigned after the
		// loop.
		for (float i = 0f; i < 1f; i += 0.1f)
		{
			this.TVBtn.transform.localScale = Vector3.Lerp(scale1, scale2, i);
			yield return new WaitForSeconds(0.01f);
		}
		this.TVBtn.transform.localScale = scale2;
		BoxCollider2D tvbtnBox = this.TVBtn.gameObject.AddComponent<BoxCollider2D>();
		tvbtnBox.size = new Vector2(100f, 100f);
		Image demoNum = UguiMaker.newImage("demoNum", this.Game1Contain.transform, "madenine_sprite", "game1_9_demo", true, LoadResourcesEnum.Ab);
		demoNum.transform.localPosition = new Vector3(219f, 43f, 0f);
		yield return new WaitForSeconds(0.5f);
		Image sjNum = UguiMaker.newImage("sanjiao", this.Game1Contain.transform, "madenine_sprite", "sanjiao", true, LoadResourcesEnum.Ab);
		sjNum.transform.localPosition = new Vector3(-153f, -40f, 0f);
		this.game1Num = UguiMaker.newImage("game1Num", this.Game1Contain.transform, "madenine_sprite", "game1_1", true, LoadResourcesEnum.Ab);
		this.game1Num.transform.localPosition = new Vector3(-273f, 71f, 0f);
		this.game2Num = UguiMaker.newImage("game2Num", this.Game1Contain.transform, "madenine_sprite", "game1_8", true, LoadResourcesEnum.Ab);
		this.game2Num.transform.localPosition = new Vector3(-37f, 71f, 0f);
		Image game3Num = UguiMaker.newImage("game3Num", this.Game1Contain.transform, "madenine_sprite", "game1_9", true, LoadResourcesEnum.Ab);
		game3Num.transform.localPosition = new Vector3(-156f, -154f, 0f);
		this.mSound.PlayTip("madenine_sound", "game-tips1-2-7-1" + ApkInfo.GetTipsLastName(), 1f, true);
		yield return new WaitForSeconds(1f);
		this.GuideClick(this.TVBtn.transform.position, new Vector3(10f, -27f, 0f));
		// Input unlocks only once the button is clickable and the guide is showing.
		this.inPass = false;
		yield break;
	}

	/// <summary>
	/// Shows the next number from numList and its complement to 9. For example, when num_index
	/// becomes 3, numList[3] is 4, so sprites game1_4 and game1_5 appear. The press after index 7
	/// makes num_index 8, which would be past numList, so TNextGame runs instead and inPass stays
	/// set.
	/// </summary>
	private void AddIndexNum()
	{
		this.mGuanka.num_index++;
		if (this.mGuanka.num_index < 8)
		{
			this.mSound.PlayShort("select0", 1f);
			int index = this.mGuanka.numList[this.mGuanka.num_index];
			this.game1Num.sprite = ResManager.GetSprite("madenine_sprite", "game1_" + index, LoadResourcesEnum.Ab);
			this.game1Num.SetNativeSize();
			int index2 = 9 - index;
			this.game2Num.sprite = ResManager.GetSprite("madenine_sprite", "game1_" + index2, LoadResourcesEnum.Ab);
			this.game2Num.SetNativeSize();
			this.inPass = false;
		}
		else
		{
			this.closeHand();
			base.StartCoroutine(this.TNextGame());
		}
	}

	/// <summary>
	/// Creates the guide hand on first use and reuses it, placing it at the world position plus a
	/// local offset.
	/// </summary>
	public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
	{
		if (null == this.mClickGuide)
		{
			this.mClickGuide = GuideHandCtl.Create(base.transform);
		}
		this.mClickGuide.transform.SetSiblingIndex(60);
		this.mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
		this.mClickGuide.SetClickTipPos(_worldPos);
		this.mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
	}

	private void closeHand()
	{
		if (null != this.mClickGuide)
		{
			this.mClickGuide.StopClick();
		}
	}

	/// <summary>
	/// Plays a closing tip, and for level 2 a demo, then advances guanka. Past guanka_last it stops
	/// the music, adds the final star and shows game over with reGame as the restart; otherwise it
	/// builds the next level.
	/// </summary>
	private IEnumerator TNextGame()
	{
		if (this.mGuanka.guanka == 1)
		{
			string tips = "game-tips1-2-7-9";
			// Picks one of two praise tips by the parity of a random value.
			if (Common.GetRandValue(1, 20) % 2 == 0)
			{
				tips = "game-tips1-2-7-10";
			}
			this.mSound.PlayTip("madenine_sound", tips + ApkInfo.GetTipsLastName(), 1f, false);
			yield return new WaitForSeconds(2.5f);
		}
		else if (this.mGuanka.guanka == 2)
		{
			string tips2 = "game-tips1-2-7-5";
			// The even branch animates items in both groups; the other branch animates only
			// group1, with explicit ranges. Waits are longer when ApkInfo.IsChinese() is true.
			if (Common.GetRandValue(1, 100) % 2 == 0)
			{
				tips2 = "game-tips1-2-7-6";
				this.mSound.PlayTip("madenine_sound", tips2 + ApkInfo.GetTipsLastName(), 1f, false);
				yield return new WaitForSeconds(3f);
				this.group1.AotoScale(this.group1.upItem.transform, -1, -1);
				yield return new WaitForSeconds(0.5f);
				this.group1.AotoScale(this.group1.downItem.transform, -1, -1);
				yield return new WaitForSeconds(1f);
				this.group2.AotoScale(this.group2.upItem.transform, -1, -1);
				yield return new WaitForSeconds(0.5f);
				this.group2.AotoScale(this.group2.downItem.transform, -1, -1);
				if (ApkInfo.IsChinese())
				{
					yield return new WaitForSeconds(7.5f);
				}
				else
				{
					yield return new WaitForSeconds(5.5f);
				}
				this.group1.AotoScaleDemo(this.group1.demo.transform);
				this.group2.AotoScaleDemo(this.group2.demo.transform);
				yield return new WaitForSeconds(3f);
			}
			else
			{
				this.mSound.PlayTip("madenine_sound", tips2 + ApkInfo.GetTipsLastName(), 1f, false);
				yield return new WaitForSeconds(4.2f);
				this.group1.AotoScale(this.group1.upItem.transform, 0, 8);
				yield return new WaitForSeconds(2.2f);
				this.group1.AotoScale(this.group1.downItem.transform, 8, 16);
				if (ApkInfo.IsChinese())
				{
					yield return new WaitForSeconds(5.6f);
				}
				else
				{
					yield return new WaitForSeconds(4.6f);
				}
				this.group1.AotoScaleDemo(this.group1.demo.transform);
				yield return new WaitForSeconds(3f);
			}
		}
		this.mGuanka.guanka++;
		if (this.mGuanka.guanka > this.mGuanka.guanka_last)
		{
			this.mSound.StopBg();
			TopTitleCtl.instance.AddStar();
			yield return new WaitForSeconds(1f);
			GameOverCtl.GetInstance().Show(this.mGuanka.guanka_last, new System.Action(this.reGame));
		}
		else
		{
			this.setGameData(this.mGuanka.guanka, false);
		}
		yield break;
	}

	private GameObject Game2Contain
	{
		get;
		set;
	}

	private MadeNineGroup group1
	{
		get;
		set;
	}

	private MadeNineGroup group2
	{
		get;
		set;
	}

	/// <summary>
	/// Builds level 2. group1 (data 1) slides from y=800 to 150, and group2 (data -1) slides from
	/// -800 to -150. Each slide takes 20 steps of 0.05, sets its end position explicitly and then
	/// shows the group's submit button. Input stays locked until both are placed and the tip
	/// starts.
	/// </summary>
	private IEnumerator TShowGame2()
	{
		this.inPass = true;
		yield return new WaitForSeconds(1f);
		this.Game2Contain = UguiMaker.newGameObject("Game2Contain", base.transform);
		this.group1 = UguiMaker.newGameObject("group1", this.Game2Contain.transform).AddComponent<MadeNineGroup>();
		this.group1.setData(1);
		Vector3 pos1 = new Vector3(0f, 800f, 0f);
		Vector3 pos2 = new Vector3(0f, 150f, 0f);
		this.group1.transform.localPosition = pos1;
		this.mSound.PlayShort("select0", 1f);
		for (float i = 0f; i < 1f; i += 0.05f)
		{
			this.group1.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
			yield return new WaitForSeconds(0.01f);
		}
		this.group1.transform.localPosition = pos2;
		this.group1.showSubmit();
		yield return new WaitForSeconds(1f);
		this.group2 = UguiMaker.newGameObject("group2", this.Game2Contain.transform).AddComponent<MadeNineGroup>();
		this.group2.setData(-1);
		pos1 = new Vector3(0f, -800f, 0f);
		pos2 = new Vector3(0f, -150f, 0f);
		this.group2.transform.localPosition = pos1;
		this.mSound.PlayShort("select0", 1f);
		for (float i = 0f; i < 1f; i += 0.05f)
		{
			this.group2.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
			yield return new WaitForSeconds(0.01f);
		}
		this.group2.transform.localPosition = pos2;
		this.group2.showSubmit();
		yield return new WaitForSeconds(1f);
		this.mSound.PlayTip("madenine_sound", "game-tips1-2-7-3" + ApkInfo.GetTipsLastName(), 1f, true);
		this.inPass = false;
		this.GuideClick(this.group1.handsItem.transform.position, new Vector3(10f, -27f, 0f));
		yield break;
	}

	private GameObject Game3Contain
	{
		get;
		set;
	}

	private MadeNineFlower flower
	{
		get;
		set;
	}

	/// <summary>
	/// Builds one level-3 flower of the given type, replacing any previous one, because TNextEq
	/// switches from "add" to "drog" without calling setGameData. The bottom-centre pivot makes the
	/// y positions refer to the flower's base as it rises from -800 to -400. eqIndex restarts at 0,
	/// and only the "add" flower gets a guide hand.
	/// </summary>
	private IEnumerator TShowGame3(string type)
	{
		if (null != this.Game3Contain)
		{
			UnityEngine.Object.Destroy(this.Game3Contain);
		}
		this.inPass = true;
		this.mGuanka.eqIndex = 0;
		this.Game3Contain = UguiMaker.newGameObject("Game3Contain", base.transform);
		this.flower = UguiMaker.newGameObject("flower_" + type, this.Game3Contain.transform).AddComponent<MadeNineFlower>();
		this.flower.setData(type);
		RectTransform rect = this.flower.GetComponent<RectTransform>();
		rect.pivot = new Vector2(0.5f, 0f);
		Vector3 pos1 = new Vector3(0f, -800f, 0f);
		Vector3 pos2 = new Vector3(0f, -400f, 0f);
		this.flower.transform.localPosition = pos1;
		for (float i = 0f; i < 1f; i += 0.05f)
		{
			this.flower.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
			yield return new WaitForSeconds(0.01f);
		}
		this.flower.transform.localPosition = pos2;
		this.flower.setEqWhithIndex(this.mGuanka.eqIndex);
		yield return new WaitForSeconds(0.5f);
		this.mSound.PlayShort("select0", 1f);
		yield return new WaitForSeconds(1f);
		this.mSound.PlayTip("madenine_sound", "game-tips1-2-7-7" + ApkInfo.GetTipsLastName(), 1f, true);
		if (type == "add")
		{
			this.GuideClick(this.flower.handItem.transform.position, new Vector3(10f, -27f, 0f));
		}
		this.inPass = false;
		yield break;
	}

	/// <summary>
	/// Moves to the next equation after a praise tip; indexes 0 to 7 give eight equations per
	/// flower. At 8 the leaf animation stops, and either the "drog" flower starts or, after "drog",
	/// the game ends. Otherwise it calls flower.closeDenghao, shows the next equation and unlocks
	/// input.
	/// </summary>
	private IEnumerator TNextEq()
	{
		this.mGuanka.eqIndex++;
		string tips = "game-tips1-2-7-9";
		if (Common.GetRandValue(1, 20) % 2 == 0)
		{
			tips = "game-tips1-2-7-10";
		}
		this.mSound.PlayTip("madenine_sound", tips + ApkInfo.GetTipsLastName(), 1f, false);
		yield return new WaitForSeconds(3f);
		if (this.mGuanka.eqIndex > 7)
		{
			this.mSound.StopOnly(false);
			this.flower.stopYezi();
			if (this.flower.mType == "drog")
			{
				this.mSound.StopBg();
				TopTitleCtl.instance.AddStar();
				yield return new WaitForSeconds(1f);
				GameOverCtl.GetInstance().Show(this.mGuanka.guanka_last, new System.Action(this.reGame));
			}
			else
			{
				base.StartCoroutine("TShowGame3", "drog");
			}
		}
		else
		{
			this.flower.closeDenghao();
			this.flower.setEqWhithIndex(this.mGuanka.eqIndex);
			yield return new WaitForSeconds(0.5f);
			this.inPass = false;
			this.mSound.PlayShort("select0", 1f);
		}
		yield break;
	}
}
