/*
 * Runs a three-level touch game. Start shows the background, and after half a second TInit
 * publishes the static instance and calls begin, which calls setGameData. setGameData rebuilds the
 * gameContain object and starts the setup coroutine for the current level. Update reads mouse
 * presses and releases to judge the red and green buttons, to open the number panel for a house,
 * and to check the submit button. The inPass flag blocks all input while setups and transitions
 * play. TNextGame moves to the next level, and after the last level it shows GameOverCtl with
 * reGame as the restart callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AntHomeCtr : MonoBehaviour {

	private GuideHandCtl mClickGuide;
	public AntHomeCtr.Guanka mGuanka = new AntHomeCtr.Guanka();

	/// <summary>
	/// Tracks progress: guanka is the level, gameIndex the round within it, and maxGameIndex the
	/// last round of that level.
	/// </summary>
	public class Guanka
	{
		public int guanka { get; set; }
		public int guanka_last { get; set; }
		public int gameIndex { get; set; }
		public int maxGameIndex;
		public Guanka()
		{
			// Three is the last level. TNextGame ends the game once guanka goes past this value.
			this.guanka_last = 3;
		}
		/// <summary>
		/// Always resets gameIndex to 1. Only levels 1 to 3 set maxGameIndex (to 1), so for any
		/// other value it keeps whatever it held before, which is 0 on a new instance.
		/// </summary>
		public void Set(int _guanka)
		{
			this.guanka = _guanka;
			this.gameIndex = 1;
			switch (_guanka) {
			case 1:
				this.maxGameIndex = 1;
				break;
			case 2:
				this.maxGameIndex = 1;
				break;
			case 3:
				this.maxGameIndex = 1;
				break;
			case 4:
				break;
			case 5:
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Assigned in TInit only after the half-second delay, so it is null before then.
	/// </summary>
	public static AntHomeCtr mTransform { get; set; }
	private RawImage bg { get; set; }


	public bool inPass {get;set;}
	private SoundManager mSound { get;set;}
	// Use this for initialization
	void Awake()
	{
		// Added in Awake so the sound manager exists before Start and before every coroutine that
		// plays sounds.
		mSound = this.gameObject.AddComponent<SoundManager>();

	}

	void Start () 
	{
		// The first texture is "bg_1_1", which matches level 1 round 1 in resetbg's naming scheme.
		// That is why the first begin call skips resetbg.
		bg = UguiMaker.newRawImage("bg",transform,"anthome_texture","bg_1_1",false);
		
		StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.5f);
		mTransform = this;
		TopTitleCtl.instance.SetFontSizeEn(30);
        
		begin();
		
	}

	private void reGame()
	{
		// Passed to GameOverCtl as the restart callback. It calls begin(false) so the background
		// is reset to level 1 art.
		begin(false);
	}
	
	private void begin(bool isInit = true)
	{
		mSound.PlayBgAsync("bgmusic_loop1","bgmusic_loop1",0.15f);
		// When isInit is true, setGameData skips resetbg because the background set in Start is
		// already correct.
		setGameData(1,isInit);
	}

	//每关的数据
	private Image chooseImage = null;
	/// <summary>
	/// Set when the submit button is pressed and cleared on release, so a submit is only judged for
	/// a press that began on it.
	/// </summary>
	private bool isdown = false;
	private ParticleSystem mOKBtn_Effect { get; set; }
	private ParticleSystem mOKBtn_Effect_color { get; set; }
	/// <summary>
	/// Presses choose the target and swap in the "down" sprites, while releases apply the result.
	/// Between the two, chooseImage or isdown carries the choice.
	/// </summary>
	void Update()
	{
		if (inPass)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// A zero direction makes RaycastAll return every 2D collider at the pointer's point.
			// The loop acts on the first hit that matches one of the three cases and then stops.
			RaycastHit2D[] raycastResults = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);//射线集  
			if (null != raycastResults)
			{
				for (int i = 0; i < raycastResults.Length; i++){
					GameObject go = raycastResults[i].collider.gameObject;
					// Takes the object name up to the first underscore. For example, "red_button"
					// gives "red", so the pressed sprite becomes "red_btn_down".
					if (go.name.Split('_')[0] == "red" || go.name.Split('_')[0] == "green")
					{
						chooseImage = go.GetComponent<Image>();
						mSound.PlayShort("button_down",1f);
						chooseImage.sprite =  ResManager.GetSprite("anthome_sprite", go.name.Split('_')[0] + "_btn_down",LoadResourcesEnum.Ab);
						break;
					}
					AntHomeHouthNum tAntHomeHouthNum = go.GetComponent<AntHomeHouthNum>();
					if (null != tAntHomeHouthNum)
					{
						// Stores the pressed house in a static field, which setNumtoHouth and
						// CleanInputNum later write to.
						AntHomeHouthNum.gSelect = tAntHomeHouthNum;

						// This is a local position despite the variable name. The panel opens 170
						// units to the left of the house input.
						Vector3 worldpos = tAntHomeHouthNum.transform.localPosition +  new Vector3(-170f,0,0);
						showInput(worldpos);
						break;
					}
					Image tImage = go.GetComponent<Image>();
					// Submit only reacts when the number panel exists and is hidden and no press
					// is already pending. As a result, submit can never be pressed before a house
					// has been opened once.
					if (null != tImage && tImage.name == "submit" && null != inputobj
					&& !inputobj.gameObject.active && isdown == false)
					{
						mSound.PlayShort("button_down",1f);
						isdown = true;
						submit.sprite =  ResManager.GetSprite("anthome_sprite", "btn_ok_down",LoadResourcesEnum.Ab);
						break;
					}
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// The choice is judged on any release, wherever the pointer is, as long as the press
			// landed on a button.
			if (null != chooseImage)
			{
				// The red button counts as an error: its sprite returns to "up" and a tip plays.
				// The green button counts as correct and ends the round.
				if (chooseImage.name.Split('_')[0] == "red"){
					GlobalParam.AddQuesError();
					mSound.PlayShort("button_up",1f);
					chooseImage.sprite =  ResManager.GetSprite("anthome_sprite", chooseImage.name.Split('_')[0] + "_btn_up",LoadResourcesEnum.Ab);
					mSound.PlayTip("anthome_sound","game-tips3-3-5-6" + ApkInfo.GetTipsLastName(),1f,false);
				}
				else
				{
					GlobalParam.AddQuesCorrect();
					// The star effect is created once, under the first chosen button, and then
					// replayed.
					if (this.mOKBtn_Effect_color == null)
					{
						this.mOKBtn_Effect_color = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj(this.mOKBtn_Effect_color.gameObject, this.chooseImage.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					}
					mSound.PlayShort("正确按钮喷发星星",1f);
					
					// Stays true until the next setup coroutine clears it. Only levels 1 and 2
					// start TNextGame from here.
					inPass = true;
					this.mOKBtn_Effect_color.Play();
					if (mGuanka.guanka == 1)
					{
						mSound.PlayTip("anthome_sound","game-tips3-3-5-3" + ApkInfo.GetTipsLastName(), 1f, false);
						StartCoroutine(TNextGame(7.5f));
					}
					else if (mGuanka.guanka == 2)
					{
						StartCoroutine(TNextGame(4f));
					}
				}
				chooseImage = null;
			}
			if (isdown)
			{
				// On success, every road starts its ant animation through antGoToHome. On failure,
				// the submit sprite is restored so the player can try again.
				if (checkButton())
				{
					inPass = true;
					GlobalParam.AddQuesCorrect();
					if (this.mOKBtn_Effect == null)
					{
						this.mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj(this.mOKBtn_Effect.gameObject, this.submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					}
					mSound.PlayShort("正确按钮喷发星星",1f);
					inPass = true;
					this.mOKBtn_Effect.Play();
					antGoToHome();
				}
				else
				{
					mSound.PlayShort("button_down",1f);
					mSound.PlayTip("anthome_sound","game-tips3-3-5-8" + ApkInfo.GetTipsLastName(),1f,false);
					submit.sprite =  ResManager.GetSprite("anthome_sprite", "btn_ok_up",LoadResourcesEnum.Ab);
					GlobalParam.AddQuesError();
				}
				isdown = false;
				
			}
		}
	}
	
	/// <summary>
	/// Checks every house rather than stopping at the first error, so each wrong road plays its
	/// error animation. roads[i] belongs to houthinputs[i] because TsetGame3Data adds both in the
	/// same loop step. Empty lists return true.
	/// </summary>
	bool checkButton()
	{
		bool _ok = true;
		for (int i = 0; i < houthinputs.Count; i++)
		{
			AntHomeHouthNum tHouth = houthinputs[i];
			if (!tHouth.checkOk())
			{
				AntHomeRoad tRoad = roads[i];
				tRoad.playSpineErr();
				_ok = false;
			}
		}
		if (!_ok)
		{
			mSound.PlayShort("anthome_sound","all_err",1f);
		}
		return _ok;
	}



	/// <summary>
	/// For level 1, the waits are 2s + 3s + (delay − 4.5)s. With a delay of 7.5 that is 3s more, 8s
	/// in all, while both strings straighten and curve back.
	/// </summary>
	IEnumerator TNextGame(float delay)
	{
		
		if (mGuanka.guanka == 1)
		{
			yield return new WaitForSeconds(2f);
			spine1.PlayStringCurveToStraight(1,0.5f);
			spine2.PlayStringCurveToStraight(2,0.5f);
			yield return new WaitForSeconds(3f);
			spine1.PlayStringStraightToCurve(1,1f);
			spine2.PlayStringStraightToCurve(2,1f);
			yield return new WaitForSeconds(delay - 4.5f);
		}
		else
		{
			yield return new WaitForSeconds(delay);
		}
		// In level 2 round 1, the three images fold back (frames 4 down to 0) before the level
		// changes.
		if (mGuanka.guanka == 2 && mGuanka.gameIndex == 1)
		{
			StartCoroutine(TPlayWeijin(true));
			yield return new WaitForSeconds(2.5f);
		}

		// Because maxGameIndex is 1 for levels 1 to 3, gameIndex goes from 1 to 2 and the level
		// advances. After level 3, guanka becomes 4, which is past guanka_last, so the game ends.
		mGuanka.gameIndex ++;
		if (this.mGuanka.gameIndex > this.mGuanka.maxGameIndex)
		{
            mGuanka.guanka ++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
				mSound.StopBg();
    			TopTitleCtl.instance.AddStar();
            	yield return new WaitForSeconds(1);
            	
				GameOverCtl.GetInstance().Show(mGuanka.guanka_last,reGame);
            }
            else
            {
                setGameData(mGuanka.guanka);
            }
			
			
		}
		else 
		{
			// Rebuilds the container and reruns the level-2 setup for the next round. Because
			// gameIndex is above 1, that setup takes its flower-road branch.
			if (null != gameContain)
			{
				Destroy(gameContain);
			}
			gameContain = UguiMaker.newGameObject("gameContain",transform);
			closeButton();
			resetbg();
			StartCoroutine(TsetGame2Data());
		}
	}

	//点击答案
	private AntHomeInput inputobj { get; set; }
	/// <summary>
	/// The panel is created once and reused. SetAsLastSibling draws it above the game objects, and
	/// the guide hand stops on the first opening.
	/// </summary>
	private void showInput(Vector3 _pos)
	{
		if (null == inputobj)
		{
			inputobj = UguiMaker.newGameObject("inputobj", transform).AddComponent<AntHomeInput>();
			inputobj.Init();
		}
		closeHand();
		inputobj.transform.SetAsLastSibling();
		inputobj.transform.localPosition = _pos;
		mSound.PlayShort("button_down",1f);
		inputobj.show();
	}

	private void closeInput()
	{
		AntHomeHouthNum.gSelect = null;
		if (null != inputobj)
		{
			inputobj.close();
		}
	}

	/// <summary>
	/// Empty input returns early and leaves the panel open. Otherwise int.Parse converts the text,
	/// which throws FormatException on non-numeric text. The number is written to the selected
	/// house, the panel closes, and the code checks whether all houses are filled.
	/// </summary>
	public void setNumtoHouth(string setNum)
	{
		mSound.PlayShort("按钮点击正确",1f);
		if (setNum == string.Empty)
		{
			return;
		}
		AntHomeHouthNum.gSelect.setNum(int.Parse(setNum));
		closeInput();
		checkInputfull();
	}
	/// <summary>
	/// Submit appears only when every house shows a number. An empty list also shows it.
	/// </summary>
	public void checkInputfull()
	{
		bool _ok = true;
		for (int i = 0; i < houthinputs.Count; i ++)
		{
			AntHomeHouthNum tHouth = houthinputs[i];
			if (!tHouth.isShowText())
			{
				_ok = false;
				break;
			}
		}
		if (_ok)
		{
			showSubmit();
		}
	}

	private void CleanInputNum()
	{
		mSound.PlayShort("音效0",1f);
		// Relies on gSelect, which closeInput sets to null, so this is only valid while a house is
		// selected.
		AntHomeHouthNum.gSelect.cleanNum();
	}
	private void FinishInputNum()
	{
		mSound.PlayShort("button_up",1f);
	}

	/// <summary>
	/// Set must run before resetbg, because resetbg builds the texture name from the new level and
	/// round. The old container and everything in it are destroyed and replaced, and the buttons,
	/// submit and tip are hidden or stopped.
	/// </summary>
	private void setGameData(int guanka, bool isinit = false)
	{
		mGuanka.Set(guanka);

		if (!isinit)
		{
			resetbg();
		}

		if (null != gameContain)
		{
			Destroy(gameContain);
		}

		gameContain = UguiMaker.newGameObject("gameContain",transform);

		closeButton();
		closeSubmit();
		mSound.StopTip();

		// Level 1 resets the title stars. Every later level adds one star for the level just
		// finished.
		if (guanka == 1)
		{
			TopTitleCtl.instance.Reset();
			StartCoroutine(TsetGame1Data());
		}
		else
		{
            TopTitleCtl.instance.AddStar();
            if (mGuanka.guanka == 2)
            {
				
				StartCoroutine(TsetGame2Data());
            }
            else if (mGuanka.guanka == 3)
            {
                StartCoroutine(TsetGame3Data());
            }
			
		}
	}
	private GameObject gameContain { get; set; }
	private AntHomeSpine spine1 { get; set; }
	private AntHomeSpine spine2 { get; set; }
	private RawImage chizi1 { get; set; }
	IEnumerator TsetGame1Data()
	{
		// Blocks input for the whole intro animation, which ends with the buttons shown and inPass
		// cleared.
		inPass = true;
	
		yield return new WaitForSeconds(0.1f);
        chizi1 = UguiMaker.newRawImage("chizi1",gameContain.transform,"anthome_texture","chizi",true);
        // Starts 800 units above the view and slides down to y 0 later. The strings likewise enter
        // from y ±800.
        chizi1.transform.localPosition = new Vector3(0f,800f,0f);
		Vector3 p1Pos = new Vector3(0f,119f,0f);
        spine1 = ResManager.GetPrefab("anthome_prefab", "string").AddComponent<AntHomeSpine>();
        UguiMaker.InitGameObj(spine1.gameObject,gameContain.transform,"string1",new Vector3(0f,800f,0f),Vector3.one);
        spine1.setData("string");
        spine1.SetSpineName();
		spine1.setDefPos(p1Pos);
        spine1.PlayStringIdle(1);
		mSound.PlayShort("按钮2",1f);
		Vector3 pos1 = spine1.transform.localPosition;
		Vector3 pos2 = p1Pos;
		// Ten-step slide with 0.01s waits. The loop exits before j reaches 1, so the position is
		// set exactly afterwards.
		for (float j =0f;j < 1; j+=0.1f)
		{
			spine1.transform.localPosition = Vector3.Lerp(pos1,pos2,j);
			yield return new WaitForSeconds(0.01f);
		}
		spine1.transform.localPosition = pos2;
		yield return new WaitForSeconds(0.5f);

        Vector3 p2Pos = new Vector3(0f,-254f,0f);
        spine2 = ResManager.GetPrefab("anthome_prefab", "string").AddComponent<AntHomeSpine>();
        UguiMaker.InitGameObj(spine2.gameObject,gameContain.transform,"string2",new Vector3(0f,-800f,0f),Vector3.one);
        spine2.setData("string");
		spine2.setDefPos(p2Pos);
        spine2.SetSpineName();
        spine2.PlayStringIdle(2);
		pos1 = spine2.transform.localPosition;
		pos2 = p2Pos;
		mSound.PlayShort("按钮2",1f);
		for (float j =0f;j < 1; j+=0.1f)
		{
			spine2.transform.localPosition = Vector3.Lerp(pos1,pos2,j);
			yield return new WaitForSeconds(0.01f);
		}
		spine2.transform.localPosition = pos2;
		yield return new WaitForSeconds(0.5f);
		pos1 = chizi1.transform.localPosition;
		pos2 = new Vector3(0f,0f,0f);
		mSound.PlayShort("按钮2",1f);
		for (float j =0f;j < 1; j+=0.1f)
		{
			chizi1.transform.localPosition = Vector3.Lerp(pos1,pos2,j);
			yield return new WaitForSeconds(0.01f);
		}
		chizi1.transform.localPosition = pos2;
		yield return new WaitForSeconds(2f);
		// Each string is straightened and then moved to a fixed mark position beside chizi1.
		Vector3 markPos1 = new Vector3(-43f,25f,0f);
		pos1 = spine1.transform.localPosition;
		pos2 = markPos1;
		spine1.PlayStringIdleToStraight(1);
		yield return new WaitForSeconds(0.5f);
		mSound.PlayShort("按钮2",1f);
		for (float j =0f;j < 1; j+=0.1f)
		{
			spine1.transform.localPosition = Vector3.Lerp(pos1,pos2,j);
			yield return new WaitForSeconds(0.01f);
		}
		spine1.transform.localPosition = pos2;

		Vector3 markPos2 = new Vector3(-43f,-110f,0f);
		pos1 = spine2.transform.localPosition;
		pos2 = markPos2;
		spine2.PlayStringIdleToStraight(2);
		yield return new WaitForSeconds(0.5f);
		mSound.PlayShort("按钮2",1f);
		for (float j =0f;j < 1; j+=0.1f)
		{
			spine2.transform.localPosition = Vector3.Lerp(pos1,pos2,j);
			yield return new WaitForSeconds(0.01f);
		}
		spine2.transform.localPosition = pos2;
		yield return new WaitForSeconds(1f);
		Destroy(chizi1.gameObject);
		// Positions are captured before the strings curve back, so both slide together from where
		// they are to their default positions.
		Vector3 pos11 = spine1.transform.localPosition;
		Vector3 pos12 = spine1.mDefPos;
		Vector3 pos21 = spine2.transform.localPosition;
		Vector3 pos22 = spine2.mDefPos;
		spine1.PlayStringStraightToCurve(1,1f);
		spine2.PlayStringStraightToCurve(2,1f);
		yield return new WaitForSeconds(1f);
		mSound.PlayShort("按钮2",1f);
		for (float j =0f;j < 1; j+=0.1f)
		{
			spine1.transform.localPosition = Vector3.Lerp(pos11,pos12,j);
			spine2.transform.localPosition = Vector3.Lerp(pos21,pos22,j);
			yield return new WaitForSeconds(0.01f);
		}
		spine1.transform.localPosition = pos12;
		spine2.transform.localPosition = pos22;
		
		
		
		yield return new WaitForSeconds(0.5f);
		showbutton();
		
		mSound.PlayTip("anthome_sound","game-tips3-3-5-2" + ApkInfo.GetTipsLastName(),1f,true);
		inPass = false;
	}
	IEnumerator TsetGame2Data()
	{


		inPass = true;
		// Round 1 builds three images stacked downward. Later rounds build flower roads instead.
		if (this.mGuanka.gameIndex == 1)
		{
			this.gameContain.transform.localPosition = new Vector3(0f, 600f, 0f);
            List<int> rankWeiji = new List<int>();
            rankWeiji.Add(1);
            rankWeiji.Add(2);
            rankWeiji.Add(3);
            // The result list from Common.BreakRank picks the type number in each image's texture
            // name "weijin_{type}_0".
            List<int> rankWeijin = Common.BreakRank<int>(rankWeiji);
            float beginh = 150f;
			for (int i = 0; i < 3; i ++)
			{
                string useType = "weijin_" + rankWeijin[i] + "_0";
                RawImage tWeijin = UguiMaker.newRawImage("weijin" + i.ToString(), gameContain.transform, "anthome_texture", useType, true);
                tWeijin.rectTransform.pivot = new Vector2(0f, 0f);
				// The pivot is bottom-left, so each image sits with its top at beginh. For
				// example, a 100-high image is placed at y 50, and the next one starts at 150 −
				// 100 − 40 = 10.
				tWeijin.rectTransform.anchoredPosition = new Vector3(-474,beginh - tWeijin.rectTransform.sizeDelta.y);
                beginh = beginh - tWeijin.rectTransform.sizeDelta.y - 40;
			}
			yield return new WaitForSeconds(0.5f);
			mSound.PlayShort("按钮2",1f);
			Vector3 pos1 = gameContain.transform.localPosition;
			Vector3 pos2 = Vector3.zero;
			for (float j = 0; j < 1; j += 0.1f)
			{
				gameContain.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
				yield return new WaitForSeconds(0.01f);
			}
			gameContain.transform.localPosition = pos2;
			yield return new WaitForSeconds(1f);
			// Plays frames 0 up to 4, 0.3s apart, after the container has slid in from 600 units
			// above.
			StartCoroutine(TPlayWeijin(false));
			yield return new WaitForSeconds(2f);
		}
        else
        {
            List<int> rankWeiji = new List <int>();
            rankWeiji.Add(1);
            rankWeiji.Add(2);
            rankWeiji.Add(3);
            rankWeiji.Add(4);
            rankWeiji.Add(5);
            List<int> rankWeijin = Common.BreakRank<int>(rankWeiji);
            Vector3 roadPos = new Vector3(-40f,146f,0f);
            rankWeiji = new List<int>();
            rankWeiji.Add(3);
            rankWeiji.Add(2);
            List<int> rankImage = rankWeiji;
			{
	            string gName = "flower_road_" + 1;
	            AntHomeRoad tFlower = UguiMaker.newGameObject(gName, gameContain.transform).AddComponent<AntHomeRoad>();
	            // The first road always has image 1 and is placed at roadPos. The other two use
	            // images 3 then 2, at 180 and 360 units lower (y 146, −34, −214).
	            tFlower.setFlowerData(1, rankWeijin[0]);
	            tFlower.transform.localPosition = roadPos;
			}
			for (int i = 0; i < 2; i ++ )
			{
                int useIndex = i + 1;
                string gName = "flower_road_" + rankImage[i];
                AntHomeRoad tFlower = UguiMaker.newGameObject(gName, gameContain.transform).AddComponent<AntHomeRoad>();
                tFlower.setFlowerData(rankImage[i], rankWeijin[useIndex]);
                tFlower.transform.localPosition = roadPos + new Vector3(0f,-180 * useIndex,0f);
			}
        }
		yield return new WaitForSeconds(0.5f);
		showbutton();
		if (this.mGuanka.gameIndex == 1)
		{
			mSound.PlayTip("anthome_sound","game-tips3-3-5-4" + ApkInfo.GetTipsLastName(),1f,true);	
		}
		else
		{
			mSound.PlayTip("anthome_sound","game-tips3-3-5-5" + ApkInfo.GetTipsLastName(),1f,true);	
		}
		inPass = false;
	}


	public void playErrSound()
	{
		mSound.PlayShort("错误",1f);
	}
	private void playAllHappy()
	{
		mSound.PlayShort("anthome_sound","all_happy",1f);
	}
	/// <summary>
	/// Builds four roads stacked down from startPos, using types {1,3,4,6} reordered by
	/// Common.BreakRank. Each road gets a home image 150 units past its right edge and a number
	/// input 100 units left of that home.
	/// </summary>
	IEnumerator TsetGame3Data()
	{
		inPass = true;
		yield return new WaitForSeconds(0.5f);
		List<int> mark = new List<int>();
		mark.Add(1);
		mark.Add(3);
		mark.Add(4);
		mark.Add(6);
		List<int> rankWeijin = Common.BreakRank<int>(mark);
		Vector3 startPos = new Vector3(-173,343,0);
		// Both lists are cleared because their old entries were destroyed along with the previous
		// container.
		roads.Clear();
		GameObject homeGo = UguiMaker.newGameObject("homeGo",gameContain.transform);
		houthinputs.Clear();
		AntHomeHouthNum houthinputGuide = null;
		//创建路
		List<int> sortEnd = new List<int>();
		sortEnd.Add(4);
		sortEnd.Add(3);
		sortEnd.Add(6);
		sortEnd.Add(1);
		List<int> roadSort = sortEnd;
		for (int i = 0; i < rankWeijin.Count; i ++)
		{
			string roadName = "flower_road_" + rankWeijin[i];
			AntHomeRoad tAntHomeRoad = UguiMaker.newGameObject(roadName, gameContain.transform).AddComponent<AntHomeRoad>();
			tAntHomeRoad.setRoadData(rankWeijin[i]);
			// Places the road by its center, half its height below startPos. startPos then drops
			// by the full height plus a 20-unit gap.
			tAntHomeRoad.transform.localPosition = startPos + new Vector3(0f,tAntHomeRoad.RoadBg.rectTransform.sizeDelta.y * -0.5f,0f);
			roads.Add(tAntHomeRoad);
			startPos += new Vector3(0f,-tAntHomeRoad.RoadBg.rectTransform.sizeDelta.y - 20f,0f);


			RawImage home = UguiMaker.newRawImage("houth_" + i,homeGo.transform,"anthome_texture","gamg_3_home",true);
			home.transform.localPosition = tAntHomeRoad.transform.localPosition + new Vector3(tAntHomeRoad.RoadBg.rectTransform.sizeDelta.x * 0.5f + 150,0,0);

			AntHomeHouthNum houthinput = UguiMaker.newGameObject("houthinput_" + i,homeGo.transform).AddComponent<AntHomeHouthNum>();
			houthinput.transform.localPosition = home.transform.localPosition + new Vector3(-100f,0f,0f);
			houthinputs.Add(houthinput);
			// The expected number is the road type's position in {4,3,6,1} plus one. For example,
			// type 6 is at index 2, so the house expects 3.
			houthinput.init(roadSort.IndexOf(rankWeijin[i]) + 1);
			houthinputGuide = houthinput;
		}
		// The guide hand points at the last house created.
		GuideClick(houthinputGuide.transform.position,new Vector3(6,-26,0));
		mSound.PlayTip("anthome_sound","game-tips3-3-5-7" + ApkInfo.GetTipsLastName(),1f,true);
		inPass = false;
	}

	List<AntHomeHouthNum> houthinputs = new List<AntHomeHouthNum>();
	List<AntHomeRoad> roads = new List<AntHomeRoad>();
	/// <summary>
	/// All road animations start together. TEndHome then waits 9s before the success effects and
	/// hands off to TNextGame(3), which ends the game after level 3.
	/// </summary>
	private void antGoToHome()
	{
		
		for (int i = 0; i < roads.Count; i ++)
		{
			AntHomeRoad tRoad = roads[i];
			tRoad.antGoToHome();
		}
		StartCoroutine(TEndHome());
	}
	IEnumerator TEndHome()
	{
		yield return new WaitForSeconds(9f);
		playAllHappy();
		for (int i = 0; i < roads.Count; i ++)
		{
			AntHomeRoad tRoad = roads[i];
			tRoad.playSuc();
		}
		StartCoroutine(TNextGame(3));
	}

	private GameObject buttonContain { get; set; }
	private Image redbtn { get; set; }
	private Image greenbtn { get; set; }
	/// <summary>
	/// The guide hand is created once under this transform and repositioned on each call.
	/// </summary>
	public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
	{
		if (this.mClickGuide == null)
		{
			this.mClickGuide = GuideHandCtl.Create(base.transform);
		}
		// Sibling index 60 places the guide hand after most children so it draws above them.
		this.mClickGuide.transform.SetSiblingIndex(60);
		this.mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
		this.mClickGuide.SetClickTipPos(_worldPos);
		this.mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
	}


	private void closeHand()
	{
	
		if (null != mClickGuide)
		{
			mClickGuide.StopClick();
		}
	}

	/// <summary>
	/// The buttons are created once with 110x150 colliders so Update's raycast can hit them. Later
	/// calls only reset both sprites to "up".
	/// </summary>
	private void showbutton()
	{
		if (null == buttonContain)
		{
			buttonContain = UguiMaker.newGameObject("buttonContain",transform);
			redbtn = UguiMaker.newImage("red_button",buttonContain.transform,"anthome_sprite", "red_btn_up", true, LoadResourcesEnum.Ab);
			redbtn.transform.localPosition = new Vector3(274f, -339f, 0);
			redbtn.transform.localScale = Vector3.one * 0.8f;
			BoxCollider2D redcol = redbtn.gameObject.AddComponent<BoxCollider2D>();
			redcol.size = new Vector2(110f, 150f);
			greenbtn = UguiMaker.newImage("green_button",buttonContain.transform,"anthome_sprite", "green_btn_up", true, LoadResourcesEnum.Ab);
			greenbtn.transform.localPosition = new Vector3(-274f, -339f, 0);
			greenbtn.transform.localScale = Vector3.one * 0.8f;
			BoxCollider2D greencol = greenbtn.gameObject.AddComponent<BoxCollider2D>();
			greencol.size = new Vector2(110f, 150f);
		}
		else
		{
			redbtn.sprite =  ResManager.GetSprite("anthome_sprite", "red_btn_up",LoadResourcesEnum.Ab);
			greenbtn.sprite =  ResManager.GetSprite("anthome_sprite", "green_btn_up",LoadResourcesEnum.Ab);
		}
		// Starts 188 units low so TplayShowButton can slide the buttons up to y 0.
		buttonContain.transform.localPosition = new Vector3(0f,-188f,0f);
		buttonContain.transform.SetAsLastSibling();
		buttonContain.active = true;
		StartCoroutine(TplayShowButton());
	}
	private void closeButton()
	{
		if (null != buttonContain)
		{
			// Deactivating the container also removes its colliders from raycasts until showbutton
			// runs again.
			buttonContain.active = false;
		}
	}

	IEnumerator TplayShowButton()
	{
		Vector3 pos1 = buttonContain.transform.localPosition;
		Vector3 pos2 = Vector3.zero;
		mSound.PlayShort("按钮2",1f);
		for (float j = 0; j < 1; j += 0.1f)
		{
			buttonContain.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
			yield return new WaitForSeconds(0.01f);
		}
		buttonContain.transform.localPosition = pos2;
	}


	private void resetbg()
	{
		// For example, level 2 round 1 loads "bg_2_1".
		bg.texture = ResManager.GetTexture("anthome_texture", "bg_" + mGuanka.guanka + "_" + mGuanka.gameIndex,LoadResourcesEnum.Ab);
	}

	//笑脸
	private Image submit { get; set; }
	/// <summary>
	/// Placed 80 units in from the right edge and 100 units up from the bottom of a gWidth ×
	/// gHeight screen.
	/// </summary>
	private void showSubmit()
	{
		if (null == submit)
		{
			submit = UguiMaker.newImage("submit", transform, "anthome_sprite","btn_ok_up", true, LoadResourcesEnum.Ab);

			BoxCollider2D subcol = submit.gameObject.AddComponent<BoxCollider2D>();
			subcol.size = new Vector2(100f, 100f);
			submit.transform.localPosition = new Vector3(Common.gWidth*0.5f - 80f, Common.gHeight*-0.5f + 100f);
			submit.transform.localScale = Vector3.one * 0.6f;
		}
		else
		{
			submit.sprite =  ResManager.GetSprite("anthome_sprite", "btn_ok_up",LoadResourcesEnum.Ab);
			submit.enabled = true;
			submit.GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	private void closeSubmit()
	{
		if (null != submit)
		{
			// The image and collider are disabled rather than destroyed, so showSubmit can reuse
			// them.
			submit.enabled = false;
			submit.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	/// <summary>
	/// Needs the images "weijin0" to "weijin2" from level 2 round 1 to still exist under
	/// gameContain. The type is the second name segment, so "weijin_2_0" gives "2".
	/// </summary>
	IEnumerator TPlayWeijin(bool zhankai)
	{
		List<RawImage> weijin = new List<RawImage>();
		List<string> type = new List<string>();
		for (int i = 0; i < 3; i ++)
		{
			weijin.Add(gameContain.transform.Find("weijin" + i.ToString()).GetComponent<RawImage>());
            weijin[i].rectTransform.pivot = new Vector2(0f, 0f);
            type.Add(weijin[i].texture.name.Split('_')[1]);
		}
		// When zhankai is true, frames play from 4 down to 0. Otherwise they play from 0 up to 4.
		// Each frame lasts 0.3s, and SetNativeSize resizes each image to the new frame.
		if (zhankai)
		{
            for (int i = 4; i >= 0; i--)
			{
				for (int j = 0; j < 3; j ++)
				{
					weijin[j].texture = ResManager.GetTexture("anthome_texture", "weijin_" + type[j] + "_" + i, LoadResourcesEnum.Ab);
                    weijin[j].SetNativeSize();
				}
				yield return new WaitForSeconds(0.3f);
			}
		}
        else
		{
            for (int i = 0; i <= 4; i ++)
			{
				for (int j = 0; j < 3; j ++)
				{
					weijin[j].texture = ResManager.GetTexture("anthome_texture", "weijin_" + type[j] + "_" + i, LoadResourcesEnum.Ab);
                    weijin[j].SetNativeSize();
				}
				yield return new WaitForSeconds(0.3f);
			}
		}
	}
}
