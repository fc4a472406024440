/*
 * Runs a balance-scale comparison game. Start builds the background, and after half a second
 * begin() starts the music and level 1 through setGameData. TcreateGame builds each round: it
 * drops in a balance and loads its left pan. Demo rounds (hen, then dog) add "click" spines on the
 * right, shrink the balance to a corner and start the next round. Question rounds lay out
 * candidates in animalContain and show the submit button. Update turns presses and releases into
 * selecting, moving or checking, and TNextGame advances questions and levels until guanka_last,
 * then shows game over with reGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnimalSeesawCtr : MonoBehaviour
{
	/// <summary>
	/// Level progress: guanka is the current level, queIndex the question within it, allQue the
	/// number of questions in the level and clickNum the number of "click" spines a demo places on
	/// the right.
	/// </summary>
	public class Guanka
	{
		public Guanka()
		{
			// With guanka_last at 2, the game ends after level 2.
			this.guanka_last = 2;
		}
		public int guanka { get; set; }
		public int guanka_last { get; set; }
		public int clickNum { get; set; }
		public int allQue { get; set; }
		public int queIndex { get; set; }
		public void Set(int _guanka)
		{
			this.guanka = _guanka;
			this.queIndex = 1;
			// Level 1 has one question and level 2 has three; cases 3 to 5 leave allQue as it was.
			switch(_guanka)
			{
			case 1:
				this.allQue = 1;
				break;
			case 2:
				this.allQue = 3;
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
	
	public Guanka mGuanka = new Guanka();

	/// <summary>
	/// Assigned only at the end of TInit, so it stays null for the first half second.
	/// </summary>
	public static AnimalSeesawCtr mTransform{ get; set; }

	private RawImage bg{ get; set; }

	/// <summary>
	/// While true, Update ignores all input; it is cleared only when a question round finishes
	/// setting up.
	/// </summary>
	public bool inPass { get; set; }

	private SoundManager mSound { get; set; }

	private ParticleSystem mOKBtn_Effect { get; set; }

	private void Awake()
	{
		this.mSound = gameObject.AddComponent<SoundManager>();
	}

	void Start()
	{
		this.bg = UguiMaker.newRawImage("bg", transform, "animalseesaw_texture", "bg");

		StartCoroutine(TInit());
	}

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.5f);
		
		mTransform = this;

		begin ();
	}

	private void reGame()
	{
		begin(false);
	}

	private void begin(bool isInit = true)
	{
		if (null != this.balanceGo)
		{
			// Destroying balanceGo also removes every balance parented to it, including the
			// shrunken demo balances.
			Destroy(this.balanceGo);
			this.balanceGo = null;
		}
		
		mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.2f);

		setGameData (1,isInit);

	}

	private bool isdown { get; set; }

	void Update()
	{
		if (inPass) 
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A zero direction makes RaycastAll return every 2D collider under the pointer's world
			// point.
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(hits!=null)
			{
				for(int i=0;i<hits.Length;++i)
				{
					GameObject go = hits[i].collider.gameObject;
					AnimalSeesawSpine spine = go.GetComponent<AnimalSeesawSpine>();
					if (null != spine)
					{
						// A candidate in animalContain is only selected here; the release branch
						// below walks it to the balance.
						if(spine.transform.parent.gameObject.name=="animalContain")
						{
							mSound.PlayShort("button_down", 1f);
							AnimalSeesawSpine.gSelect = spine;
							break;
						}
						else if(
							spine.transform.parent.gameObject.name=="contain1" ||
							spine.transform.parent.gameObject.name=="contain2")
						{
							// A spine under contain1 or contain2 is sent back to its recorded
							// default spot in animalContain with zero rotation, and the balance is
							// updated through resetAnimalPos and drogRight.
							spine.transform.parent = this.animalContain.transform;
							spine.moveToDefPos();
							spine.transform.localEulerAngles = Vector3.zero;
							balance.resetAnimalPos();
							balance.drogRight(spine);
							break;
						}
					}
					
					Image img = go.GetComponent<Image>();
					if (null != img)
					{
						// isdown records that submit was pressed, so the answer is checked on the
						// next release and a second press before that is ignored.
						if (img.name == "submit" && isdown is bool && false == isdown)
						{
							mSound.PlayShort("button_down", 1f);
							isdown = true;
							this.submit.sprite = ResManager.GetSprite("animalseesaw_sprite", "btn_ok_down");
							break;
						}
					}
				}
				
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			if(null!=AnimalSeesawSpine.gSelect)
			{
				mSound.PlayShort("button_move", 1f);
				MoveToGangGan(AnimalSeesawSpine.gSelect);
			}
			// Cleared on every release, so a later release with no new press moves nothing.
			AnimalSeesawSpine.gSelect = null;
			
			if (isdown is bool && true == isdown)
			{
				if (checkFinish ()) 
				{
					inPass = true;
					
					
					GlobalParam.AddQuesCorrect();
					this.balance.playSuc();
					// The star effect is created once, parented to submit, and replayed on later
					// correct answers.
					if (null == this.mOKBtn_Effect)
					{
						this.mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj(this.mOKBtn_Effect.gameObject, this.submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
					}
					mSound.PlayShort("正确按钮喷发星星", 1f);
					inPass = true;
					this.mOKBtn_Effect.Play();
					
					mSound.PlayOnly("animalseesaw_sound", "all_happy");
					// The parity of a random number picks one of two praise tips.
					string tipPre = Common.GetRandValue(1,100)%2==0? "tip你真厉害": "tip你真棒";
					mSound.PlayTip ("animalseesaw_sound", tipPre + ApkInfo.GetTipsLastName ());
				
					StartCoroutine(TNextGame());
					
				} 
				else 
				{
					this.balance.playErr();
					mSound.PlayShort("button_down", 1f);
					mSound.PlayOnly("animalseesaw_sound", "all_err");
					// A wrong answer restores the button sprite and leaves inPass false, so the
					// player can rearrange and submit again.
					this.submit.sprite = ResManager.GetSprite("animalseesaw_sprite", "btn_ok_up");

					mSound.PlayTip ("animalseesaw_sound", "tip就差一点点啦再检查一下" + ApkInfo.GetTipsLastName ());
					
					GlobalParam.AddQuesError();
				}
				
				isdown = false;
			}
		}
		return;
	}
	
	void MoveToGangGan(AnimalSeesawSpine spine)
	{
		StartCoroutine(TMoveToGangGan(spine));
	}
	
	/// <summary>
	/// Steps 5 units every 0.01 s toward the fixed point (271, -333). It stops once the remaining
	/// distance is below the step. For example, starting 12 units away leaves 7, then 2, and 2 &lt;
	/// 5 ends the walk. The spine then goes onto the right pan.
	/// </summary>
	IEnumerator TMoveToGangGan(AnimalSeesawSpine spine)
	{
		Vector3 pos1 = spine.transform.localPosition;
		Vector3 pos2 = new Vector3(271, -333, 0);
		spine.closeBox();
		spine.PlayWalk();
		
		float speedcurr = 5f;
		while(true)
		{
			spine.transform.localPosition += (pos2 - spine.transform.localPosition).normalized*speedcurr;
			
			if(speedcurr > Vector3.Distance(spine.transform.localPosition , pos2))
			{
				break;
			}
			yield return new WaitForSeconds(0.01f);
		}
		
		spine.PlayIdle();

		balance.addRight(spine, false);

	}

	bool checkFinish()
	{
		bool result = balance.getCurrResult();
		return result;
	}
	
	/// <summary>
	/// Example: level 1 has allQue 1, so queIndex 2 exceeds it and level 2 starts. In level 2,
	/// queIndex runs 2, 3, 4, and on 4 guanka becomes 3, which is above guanka_last 2, so the game
	/// ends.
	/// </summary>
	IEnumerator TNextGame()
	{
		
		inPass = true;

		yield return new WaitForSeconds(4f);

		mGuanka.queIndex++;
		if (mGuanka.queIndex > mGuanka.allQue)
		{
			mGuanka.guanka++;
			if(mGuanka.guanka > mGuanka.guanka_last)
			{
				this.mSound.StopBg();
				TopTitleCtl.instance.AddStar();
				yield return new WaitForSeconds(1);
				GameOverCtl.GetInstance().Show(mGuanka.guanka_last,reGame);
			}
			else
			{

				setGameData(mGuanka.guanka, true);
			}
			
		}else{

			// The next question in the same level reuses balanceGo and starts straight at a
			// question round.
			StartCoroutine(TcreateGame("click", true));
		}
	

	}

	GameObject balanceGo{ get; set; }

	/// <summary>
	/// Creates the balanceGo container on first use, hides submit and resets the level counters
	/// before any round coroutine starts.
	/// </summary>
	private void setGameData(int guanka, bool isinit = false)
	{
		if(null == this.balanceGo)
		{
			this.balanceGo = UguiMaker.newGameObject("balanceGo", transform);
		}

		closeSubmit ();

		mGuanka.Set (guanka);

		// Level 1 opens with the hen demo chain; other levels go straight to a question and award
		// a star.
		if (guanka == 1) 
		{
			TopTitleCtl.instance.Reset();
			StartCoroutine(TcreateGame("hen", false));
		
		} else {

			StartCoroutine(TcreateGame("click", true));
			TopTitleCtl.instance.AddStar();
		
		}

	}
	
	GameObject animalContain{ get; set; }

	//天平
	AnimalSeesawBalance balance{ get; set; }

	IEnumerator TcreateGame(string _prefab, bool isQue)
	{
		if(null!=animalContain)
		{
			Destroy(animalContain);

		}
		// Only level 2 removes the previous balance, so in level 1 the shrunken hen and dog demo
		// balances stay on screen as references.
		if(null!=this.balance && mGuanka.guanka == 2)
		{
			Destroy(this.balance.gameObject);
		}

		balance = (UguiMaker.newGameObject("balance", this.balanceGo.transform))
			.AddComponent<AnimalSeesawBalance>();
		balance.setData(_prefab);
		
		Vector3 pos1 = new Vector3(0, 600,0);
		Vector3 pos2 = Vector3.zero;

		mSound.PlayShort("按钮2", 1f);
		// Drops the balance from y = 600 to its centre in ten steps of 0.01 s.
		for (float t = 0; t < 1; t += 0.1f)
		{
			balance.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
			yield return new WaitForSeconds(0.01f);
		}

		balance.transform.localPosition = pos2;

		yield return new WaitForSeconds(0.5f);

		// In level 1 the left pan holds the _prefab animal, plus a "click" spine when it is a
		// question round.
		if (mGuanka.guanka == 1)
		{
			mSound.PlayShort("select0", 1f);
			AnimalSeesawSpine Aspine = getSpine(_prefab, transform, new Vector3(0, 800, 0));
			balance.addLeft(Aspine, false);

			if(isQue)
			{
				Aspine = getSpine("click", transform, new Vector3(0, 800, 0));
				balance.addLeft(Aspine, false);
			}
			
		}else{
			// In level 2 the left pan is filled with a random number of "click" spines, from
			// Common.GetRandValue(2, 4), parented to the new animalContain.
			animalContain = UguiMaker.newGameObject(
				"animalContain", transform);
			
			int num = Common.GetRandValue(2,4);
			mSound.PlayShort("select0", 1f);
			for (int i = 0; i < num; ++i)
			{
				
				AnimalSeesawSpine Aspine = getSpine("click", animalContain.transform, new Vector3(0, 800, 0));
				balance.addLeft(Aspine, true);
			}
			
			balance.rotationRight(-1);
		}

		if (!isQue)
		{
			// The demo chain is hen, then dog, then a question round whose left animal is picked
			// at random.
			bool nextIsque = true;
			string nextPrefab = "dog";
			if(_prefab == "hen")
			{
				// The hen demo balances the hen against two "click" spines.
				mGuanka.clickNum = 2;
				nextIsque = false;
				nextPrefab = "dog";
				yield return new WaitForSeconds(2.5f);
				mSound.PlayShort("select0", 1f);
				for (int i = 0; i < mGuanka.clickNum; ++i)
				{
					AnimalSeesawSpine Aspine = getSpine("click", transform, new Vector3(0, 800, 0));
					balance.addRight(Aspine, true);
				}
				
				balance.rotationRight(1);
				mSound.PlayTip ("animalseesaw_sound", "game-tips1-3-17-1" + ApkInfo.GetTipsLastName ());
				yield return new WaitForSeconds(4.5f);
				
				balance.closeDemo();
				

			}else if(_prefab == "dog"){
				nextIsque = true;
				mGuanka.clickNum = 3;
				yield return new WaitForSeconds(2.5f);
				mSound.PlayShort("select0", 1f);
				for (int i = 0; i < mGuanka.clickNum; ++i)
				{
					AnimalSeesawSpine Aspine = getSpine("click", transform, new Vector3(0, 800, 0));
					balance.addRight(Aspine, true);
				}


				
				// The dog demo uses three "click" spines, giving a right rotation of 3 × 5 = 15.
				balance.rotationRight(mGuanka.clickNum*5);
				yield return new WaitForSeconds(1);

				mSound.PlayTip ("animalseesaw_sound", "game-tips1-3-17-2" + ApkInfo.GetTipsLastName ());
				yield return new WaitForSeconds(4.5f);

				balance.closeDemo();

				nextPrefab = Common.GetRandValue(1,100)%2==0?"dog":"hen";
			}
			
			// The finished demo balance shrinks to 0.4 scale and moves to the spot that
			// getBalancePos picks for its prefab.
			pos1 = balance.transform.localPosition;
			pos2 = getBalancePos(balance.mPrefab);
			
			Vector3 scale1 = Vector3.one;
			Vector3 sacle2 = Vector3.one * 0.4f;
			
			mSound.PlayShort("按钮2", 1f);
			for (float t = 0; t < 1; t += 0.1f)
			{
				balance.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
				balance.transform.localScale = Vector3.Lerp(scale1, sacle2, t);
				yield return new WaitForSeconds(0.01f);
			}
			
			balance.transform.localScale = sacle2;
			balance.transform.localPosition = pos2;
			yield return new WaitForSeconds(1f);
			
			StartCoroutine(TcreateGame(nextPrefab, nextIsque));
			
		}else{

			List<string> tL;
			// Level 2 offers a shuffled hen, dog and two "click" spines. Level 1 offers four
			// "click" spines in a fresh animalContain.
			List<string> zh = new List<string> ();
			zh.Add("hen");
			zh.Add ("dog");
			zh.Add("click");
			zh.Add("click");
			tL = Common.BreakRank<string> (zh);
			if (mGuanka.guanka == 1) 
			{
					animalContain = UguiMaker.newGameObject(
					"animalContain", transform);
					
					zh = new List<string> ();
					zh.Add("click");
					zh.Add ("click");
					zh.Add("click");
					zh.Add("click");
					tL = Common.BreakRank<string> (zh);
			}

			// Candidates sit 150 units apart from x = -267, so four of them land at -267, -117, 33
			// and 183.
			Vector3 posStart = new Vector3(-267, -385, 0);
			for (int i = 0; i < tL.Count; ++i)
			{
				
				Vector3 posr = posStart + new Vector3(i*150,0,0);
				AnimalSeesawSpine Aspine = getSpine(tL[i], animalContain.transform , posr, true);
			}
			showSubmit();
			if(mGuanka.guanka==1)
			{	
				mSound.PlayTip ("animalseesaw_sound", "game-tips1-3-17-3" + ApkInfo.GetTipsLastName (), 1f, true);
			}else{
				mSound.PlayTip ("animalseesaw_sound", "game-tips1-3-17-6" + ApkInfo.GetTipsLastName (), 1f, true);
			}
			// Input is unblocked only after the candidates and submit button exist.
			inPass = false;
			balance.playDemo();
		}
		
	}
	
	/// <summary>
	/// Hen prefabs are scaled 0.7, dog prefabs 0.4, and all others 1.
	/// </summary>
	AnimalSeesawSpine getSpine(string _prefab, Transform _parent, Vector3 _pos, bool isBox = false)
	{
		float scale = 1f;
		if (_prefab == "hen")
		{
			scale = 0.7f;
		}else if (_prefab == "dog")
		{
			scale = 0.4f;
		}
		AnimalSeesawSpine Aspine = ResManager.GetPrefab("animalseesaw_prefab", _prefab)
			.AddComponent<AnimalSeesawSpine>();
		UguiMaker.InitGameObj(Aspine.gameObject, _parent, _prefab, _pos, Vector3.one*scale);
		
		Aspine.setData(_prefab);
		Aspine.SetSpineName();
		Aspine.PlayIdle();

		if (isBox)
		{
			Aspine.setBox();
		}
		// The recorded position is where moveToDefPos returns the spine when it is taken off a
		// pan.
		Aspine.setDefPos(_pos);
		return Aspine;
	}
	
	Image submit{ get; set; }
	/// <summary>
	/// The button is created once with a 100×100 collider so the raycast in Update can hit it.
	/// Later calls only reset its sprite and re-enable it.
	/// </summary>
	void showSubmit()
	{
		
		if (null == this.submit)
		{
			
			this.submit = UguiMaker.newImage("submit", transform, "animalseesaw_sprite", "btn_ok_up", true);
			
			BoxCollider2D bc = submit.gameObject.AddComponent<BoxCollider2D>();
			
			bc.size = new Vector2(100, 100);
			
			this.submit.transform.localPosition = new Vector3(546, -296, 0);
			this.submit.transform.localScale = Vector3.one * 1.5f;
		} else {
			this.submit.sprite = ResManager.GetSprite ("animalseesaw_sprite", "btn_ok_up");
			this.submit.enabled = true;
		}
	}
	
	void closeSubmit()
	{
		if (null != this.submit)
		{
			// Only the Image is disabled; the object and its collider stay in place.
			this.submit.enabled = false;
		}
	}
	
	public void playShowAnimal()
	{
		mSound.PlayShort("select0", 1f);
	}
	
	public  void playCloseAnimal()
	{
		mSound.PlayShort("进去", 1f);
	}
	
	void BlockUp(GameObject go)
	{
		go.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Any type other than "hen" or "dog" maps to the origin.
	/// </summary>
	Vector3 getBalancePos(string type)
	{
		Vector3 pos = Vector3.zero;
		switch(type)
		{
		case "hen":
			pos = new Vector3(-249,223,0);
			break;
		case "dog":
			pos = new Vector3(283,211,0);
			break;
		}
		return pos;
	}
}
