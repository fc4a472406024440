/*
 * Runs a drag-and-drop balance puzzle on a Unity UI: after a short delay it builds a TianPingCtr
 * and a row of five TianPingFaMa pieces, and the player drags pieces onto or off its pans. Update
 * reads mouse input through 2D raycasts and keeps the dragged piece in the static
 * TianPingFaMa.gSelect. Each drop or removal asks tianping.Pk to re-evaluate. chooseOk (called
 * from outside) moves through two questions per guanka stage and then to the next stage or the
 * game-over screen. The inPass flag blocks input while the scene is rebuilding or a result is
 * pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; 

public class NumberBalanceCtr:MonoBehaviour
{
	public NumberBalanceCtr ()
	{ 
	}
	/// <summary>
	/// Assigned only in TInit, after the 0.5 second delay, so it is not set before then.
	/// </summary>
	public static NumberBalanceCtr mTransform { get; set; }

	private RawImage bg { get; set; }

	/// <summary>
	/// Update ignores all input while this is true. It is set at the start of TShowTianping and
	/// after chooseOk, and cleared only at the end of TShowTianping.
	/// </summary>
	public bool inPass { get; set; }

	private SoundManager mSound {  get; set; }

	private ParticleSystem mOKBtn_Effect { get; set; }

	GuideHandCtl mdragGuide;
	public Guanka mGuanka = new Guanka();
	void Awake()
	{
		mSound = gameObject.AddComponent<SoundManager>();
	}

	void Start()
	{
		bg = UguiMaker.newRawImage("bg", transform, "numberbalance_texture", "bg");
		StartCoroutine (TInit ());
	} 

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds (0.5f);

		mTransform = this;
		begin ();
	}

	private void reGame()
	{
		begin (false);
	}

	private void begin(bool isInit = true)
	{
		mSound.PlayBgAsync ("bgmusic_loop1", "bgmusic_loop1", 0.2f);
		setGameData (1, isInit);
	}

	private bool isdown { get; set; }
	private string where { get; set; }
	void Update()
	{
		// This also leaves any piece in gSelect where it is until the scene is rebuilt.
		if (inPass) {
			return;
		}
        
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			// On press, the first hit piece with an empty mType is picked up, so pieces with a
			// non-empty mType stay fixed in place. A parent named "famaContain" means the piece
			// sits on a pan, because the stage row object is named "stageFamaContain".
			if (hits != null) {
				where = "stage";
				for (int i = 0; i < hits.Length; i++) { 
					GameObject go = hits [i].collider.gameObject; 
					TianPingFaMa fama = go.GetComponent<TianPingFaMa> ();
					if (null != fama && fama.mType == string.Empty) {
						mSound.PlayShort ("button_move", 1f);
						if (fama.transform.parent.gameObject.name == "famaContain") { 
							Vector3 pos = fama.transform.localPosition;
							TianPingPan pan = fama.transform.parent.parent.gameObject.GetComponent<TianPingPan> ();
							// In stage 1 the pan is simply cleared; in other stages only this
							// piece's value is taken off, at its position.
							if (mGuanka.guanka == 1) {
								pan.cleanNum ();
							} else {
								pan.DrogPanNum (fama, pos);
							} 
							fama.stopErr ();
							// The piece is moved back into the stage row, and where records that
							// it came from a pan so that a failed drop still re-weighs the
							// balance.
							fama.transform.parent = famaContain.transform; 
							TianPingFaMa.gSelect = fama;
							where = "famaContain";
						} else {
							where = "stage";
							stopDrag ();
							fama.closeShadow ();
							fama.transform.SetAsLastSibling();
							TianPingFaMa.gSelect = fama;
						}
						break;
					}
				}
			}
		}

		// While the button is held, the selected piece follows the mouse in this object's local
		// space.
		if (Input.GetMouseButton (0) && null != TianPingFaMa.gSelect) { 
			TianPingFaMa.gSelect.gameObject.GetComponent<RectTransform> ().anchoredPosition3D = Common.getMouseLocalPos (transform);
		}

		if (Input.GetMouseButtonUp (0) && null != TianPingFaMa.gSelect) {
			bool isDrop = false;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hits != null) { 
				TianPingPan pan;
				for (int i = 0; i < hits.Length; i++) { 
					GameObject go = hits [i].collider.gameObject;
					pan = go.transform.parent.gameObject.GetComponent<TianPingPan> ();
					// A pan slot is ignored while the balance is animating. If the slot is already
					// occupied, the piece there is sent back to its default spot and replaced.
					if (go.name == "famaContain" && !tianping.isPlaying) {
						if (!pan.issetFama) {
							mSound.PlayShort ("button_up", 1f);
							TianPingFaMa.gSelect.transform.parent = go.transform;
							TianPingFaMa.gSelect.transform.transform.localPosition = Vector3.zero; 
							pan.setPanNum (TianPingFaMa.gSelect, "fama_wen", false);
							isDrop = true;
							break;
						} else {
							TianPingFaMa fm = pan.getOldFama ("fama_wen");
							fm.transform.parent = famaContain.transform; 
							fm.stopErr ();
							fm.moveToDef ();
							TianPingFaMa.gSelect.transform.parent = go.transform;
							TianPingFaMa.gSelect.transform.transform.localPosition = Vector3.zero; 
							pan.setPanNum (TianPingFaMa.gSelect, "fama_wen", false);
							isDrop = true;
						}
						break;
					}

					TianPingFaMa fama = go.GetComponent<TianPingFaMa> ();
					if (null != fama) {
						mSound.PlayShort ("button_up", 1f);
						Transform parent = go.transform.parent;
						Vector3 pos = go.transform.localPosition; 
						pan = go.transform.parent.parent.gameObject.GetComponent<TianPingPan> ();
						// In stage 2 a piece can also be dropped onto a fixed "wen" piece.
						// setStage tells the first placement apart from replacing a piece already
						// put there.
						if (fama.mType == "wen" && mGuanka.guanka == 2) {
							if (!fama.setStage) {
								fama.setStage = true;
								TianPingFaMa.gSelect.transform.parent = parent;
								TianPingFaMa.gSelect.transform.localPosition = pos;
								pan.addPanNum (TianPingFaMa.gSelect, fama.name);
								isDrop = true;
							} else {
								TianPingFaMa fm = pan.getOldFama (fama.name);
								fm.transform.parent = famaContain.transform; 
								fm.moveToDef ();
								TianPingFaMa.gSelect.transform.parent = parent;
								TianPingFaMa.gSelect.transform.localPosition = pos;
								pan.addPanNum (TianPingFaMa.gSelect, fama.name);
								isDrop = true;
							}
							break;
						}
					}
				}
			}
            int index = mGuanka.guanka;
			// After a drop the balance is always re-weighed. A piece that was not dropped returns
			// home, and the balance is re-weighed only if that piece was lifted off a pan.
			if (isDrop) {
				tianping.Pk (index, "stage");
			} else {
				if (where == "famaContain") {
					tianping.Pk (index, "famaContain");
				}
				TianPingFaMa.gSelect.moveToDef ();
			}

			TianPingFaMa.gSelect = null;
		}
	}

	public void playErr()
	{
		// GetRandValue(1,100) % 3 + 2 gives tip 2, 3 or 4, while stage 2 uses % 2 + 2 to give only
		// 2 or 3.
		int num = Common.GetRandValue (1, 100) % 3 + 2;
		if (mGuanka.guanka == 2) {
			num = Common.GetRandValue (1, 100) % 2 + 2;
		}
		string str = "game-tips1-3-9-" + num;
		mSound.PlayTip ("numberbalance_sound", str + ApkInfo.GetTipsLastName (), 1f, false);
	}

	public void playSuc()
	{
		// Picks success tip 5 or 6.
		int num = Common.GetRandValue (1, 100) % 2 + 5; 
		string str = "game-tips1-3-9-" + num;
		mSound.PlayTip ("numberbalance_sound", str + ApkInfo.GetTipsLastName (), 1f, false);
	}

	public void playBalance(string str)
	{
		mSound.PlayShort ("numberbalance_sound", "06-滑轮" + str, 1f);
	}

	public void addErr()
	{
		GlobalParam.AddQuesError ();
	}

	/// <summary>
	/// queIndex starts at 0 from Guanka.Set. The first correct answer raises it to 1, which draws a
	/// new maxNum and rebuilds the same stage. The second raises it to 2, which advances the stage.
	/// </summary>
	public void chooseOk()
	{
		GlobalParam.AddQuesCorrect ();
        inPass = true;
		mGuanka.queIndex++;
        if(mGuanka.queIndex > 1)
        {
            StartCoroutine(TNextGame());
            return;
        }
        mGuanka.resetMax();
        StartCoroutine(TPass());
	}

    private IEnumerator TPass()
    {
        yield return new WaitForSeconds(4);
        StartCoroutine(TShowTianping());
    }

    /// <summary>
    /// After the last stage (guanka_last, 2) it stops the music, adds a star and shows the
    /// game-over panel, which receives reGame to restart from stage 1.
    /// </summary>
    private IEnumerator TNextGame()
    {
        yield return new WaitForSeconds(4);
        mGuanka.guanka++;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            mSound.StopBg();
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show (mGuanka.guanka_last, reGame);
            yield break;
        }
        setGameData(mGuanka.guanka);
    }

    /// <summary>
    /// Stage 1 resets the title stars, and every later stage adds one.
    /// </summary>
    private void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
        }
        StartCoroutine(TShowTianping());
    }

	private TianPingCtr tianping { get; set; }
	private GameObject famaContain { get; set; }
    /// <summary>
    /// 加载天平界面
    /// </summary> 
    /// <returns></returns>
    private IEnumerator TShowTianping()
	{
		inPass = true;
		// The old piece row is destroyed before a new one is created. The 0.1 second wait lets
		// Unity's deferred Destroy complete first.
		if (null != famaContain) {
			Destroy (famaContain);
		}
		yield return new WaitForSeconds(0.1f);

		if (null == tianping) {
			tianping = UguiMaker.newGameObject ("tianping", transform).AddComponent<TianPingCtr>();
			tianping.Init ();
		} else {
			tianping.resetPing ();
		}
		// numlist must end up with exactly five values, because the placement loop below reads
		// indexes 0 to 4.
		tianping.setData (mGuanka.maxNum);
		famaContain = UguiMaker.newGameObject ("stageFamaContain", transform);
		List<int> numlist = new List<int> ();
		if(mGuanka.guanka == 1)
		{
			// In stage 1 the answer is maxNum itself among nearby values. For example, maxNum 6
			// gives 4, 5, 7, 8, 6, and maxNum 2 gives 1 to 5.
			if(mGuanka.maxNum> 17)
			{
				numlist.Add (15);numlist.Add (16);numlist.Add (17);numlist.Add (18);numlist.Add (19);
			}
			else if(mGuanka.maxNum == 2)
			{
				numlist.Add (1);
				numlist.Add (2);
				numlist.Add (3);
				numlist.Add (4);
				numlist.Add (5);
			}else
			{
				numlist.Add (mGuanka.maxNum -2);numlist.Add (mGuanka.maxNum - 1);numlist.Add (mGuanka.maxNum +1);numlist.Add (mGuanka.maxNum +2);numlist.Add (mGuanka.maxNum);
			}
		}else
		{
			// In stage 2 the answer is two pieces that add up to maxNum. For example, maxNum 7 and
			// index 3 give num2 4; 1 to 9 minus 7, 3 and 4 leaves six decoys, random removals cut
			// these to three, and 3 and 4 are added. If index equals num2, the list holds that
			// value twice.
			int index = Common.GetRandValue(1, mGuanka.maxNum-1);
			int num2 = mGuanka.maxNum - index;
			for(int i=1; i<10; i++)
			{
				if(i != mGuanka.maxNum && i != index && i != num2)
				{
					numlist.Add (i);
				}
			} 
			while(numlist.Count >3)
			{
                numlist.RemoveAt(UnityEngine.Random.Range(0,1000)%numlist.Count);
			} 
			numlist.Add (index);
			numlist.Add (num2);
			Debug.LogError("num1=" + index + ", num2=" + num2);
		}
		numlist = Common.BreakRank<int>(numlist);
		yield return new WaitForSeconds(0.5f);
		mSound.PlayShort("select0", 1f);
		yield return new WaitForSeconds(2f);
		tianping.Pk(mGuanka.guanka, "stage");

        yield return new WaitForSeconds(1f);
		Vector3 startPos = new Vector3 (-415, -262, 0);
		Vector3 handStart = Vector3.zero;
		// Pieces are spaced 200 apart from x -415, so they sit at -415, -215, -15, 185 and 385.
		// handStart records the world position of the piece whose value equals maxNum, which is
		// where the guide hand begins.
		for(int i=1; i<6; i++)
		{
			TianPingFaMa fama = UguiMaker.newGameObject ("fama_" + i,famaContain.transform).AddComponent<TianPingFaMa> ();
			int index = i -1;
			fama.setData (numlist[index], true);
			Vector3 pos = startPos + new Vector3 (index * 200, 0,0);
			fama.setPos (pos);
			fama.setDefPos (pos);   
			if(numlist[index] == mGuanka.maxNum)
			{
				handStart = fama.transform.position;
			}
		} 
		famaContain.transform.localPosition = new Vector3(0,-320,0);

		yield return new WaitForSeconds(1.5f);
		mSound.PlayShort("select0", 1f);
		Vector3 pos1 = new Vector3 (0, -220, 0);
		Vector3 pos2 = Vector3.zero;
		// The row slides from y -220 to 0 in steps of 0.1, pausing 0.01 seconds each time. The
		// final assignment snaps it exactly to 0, because the float loop stops just short of t =
		// 1.
		for(float t=0f; t<1f; t+=0.1f)
		{
			famaContain.transform.localPosition = Vector3.Lerp(pos1,pos2,t);
			yield return new WaitForSeconds(0.01f);
		}
		famaContain.transform.localPosition = pos2;
        // The drag guide is shown only for the first question of stage 1. The next press on a
        // stage piece hides it through stopDrag.
        if (mGuanka.guanka == 1 && mGuanka.queIndex == 0)
        { 
            yield return new WaitForSeconds(1f);
			Vector3 handEnd = tianping.getHandEndPos(); 
			GuideDrag (handStart,handEnd);
        }
		mSound.PlayTip ("numberbalance_sound", "game-tips1-3-9-1" + ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
		
	}

	public void GuideDrag(Vector3 _worldStartPos, Vector3 _worldEndtPos)
	{
		// The guide hand is created once and reused. Its sibling index is set to 60 each time so
		// that it draws above the pieces.
		if (mdragGuide == null) {
			mdragGuide = GuideHandCtl.Create (transform);
		}
		mdragGuide.transform.SetSiblingIndex(60);
		mdragGuide.GuideTipDrag (_worldStartPos, _worldEndtPos, -1, 1);
		mdragGuide.SetDragDate(new Vector3(5,-30,0), 1);

	}

	public void stopDrag()
	{
		if (null != mdragGuide) {
			mdragGuide.StopDrag ();
		}
	}

	/// <summary>
	/// Holds the current stage number, the question index within that stage, and the target number
	/// maxNum. guanka_last is fixed at 2 by the constructor.
	/// </summary>
	public class Guanka
	{
		public Guanka()
		{
			guanka_last = 2;
		}

		public int guanka { get; set; }
		public int guanka_last { get; set; }
		public int maxNum { get; set; }
		public int queIndex { get; set; }

		/// <summary>
		/// Starting a stage resets queIndex to 0 and draws a new maxNum. resetMax draws only the
		/// new target and leaves the stage and question unchanged.
		/// </summary>
		public void Set(int _guanka)
		{
			guanka = _guanka;
			queIndex = 0;
			maxNum = Common.GetRandValue(2, 10);
		}

		public void resetMax()
		{
			maxNum = Common.GetRandValue(2, 10);
		}
	}
}
