/*
 * Runs a three-car counting round. TShowCar builds the cars inside carContain, slides them in, has
 * monsters jump into the demo car and then shows each car's mirr buttons. Update turns clicks into
 * actions: a mirr button adds or removes a monster in its car, and releasing after pressing submit
 * runs checkRule. A correct answer starts TNextGame, which narrates, drives the cars off and
 * advances mGuanka: two questions per level, then the next level, until guanka_last, when
 * GameOverCtl is shown. The inPass flag blocks all input from a correct submit until the next
 * TShowCar finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class MonsterTravelCtr : MonoBehaviour {

    /// <summary>
    /// Assigned only in TInit, after a 0.5 s wait, so it is null for the first half second after
    /// Start.
    /// </summary>
    public static MonsterTravelCtr mTransform { get; set; }

    private RawImage bg{ get; set; }
    /// <summary>
    /// The Guanka constructor sets guanka_last to 2, so play ends after level 2.
    /// </summary>
    public Guanka mGuanka = new Guanka();
    /// <summary>
    /// Adding SoundManager here ensures mSound exists before Start, begin or any coroutine uses it.
    /// </summary>
    void Awake() {
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start() {
        bg = UguiMaker.newRawImage("bg",transform,"monstertravel_texture","bg");
        StartCoroutine (TInit ());
    }
    IEnumerator TInit(){
        yield return new WaitForSeconds (0.5f);
        mTransform = this;
        begin ();
    }
	/// <summary>
	/// Passed to GameOverCtl as the replay callback; it restarts from level 1 like the first run.
	/// </summary>
	void reGame () {
		begin(false);
	}
	private void begin (bool isInit =  true) {
        mSound.PlayBgAsync("bgmusic_loop7","bgmusic_loop7",0.3f);
        setGameData(1,isInit);
	}
    /// <summary>
    /// Set true when a correct answer is submitted and reset to false at the end of TShowCar; while
    /// it is true, Update ignores every click.
    /// </summary>
    private bool inPass{ get; set; }
    void Update() {
		if(inPass){
			return;
		}
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A 2D raycast with zero direction returns the colliders under the pointer. The loop
            // below acts on the first hit that is a car, a mirr button or the submit image, and
            // then stops.
            RaycastHit2D[] hit2Ds = Physics2D.RaycastAll((Vector2)Camera.main.ScreenToWorldPoint((Input.mousePosition)), Vector2.zero);
            if (hit2Ds != null)
            {
                for (int i = 0; i < hit2Ds.Length; i++)
                {
                    GameObject go = hit2Ds[i].collider.gameObject;
                    MonsterCar monsterCar = go.GetComponent<MonsterCar>();
                    if(null!=monsterCar){
						MonsterCar.gSelect = monsterCar;
                        break;
                    }
					else if(go.name.Split('_')[0] == "mirr"){
                        mSound.PlayShort("button_down",1);
                        currMirr = go;
                        go.transform.localScale = Vector3.one*1.3f;
                        break;
                    }
					else {
						Image img = go.GetComponent<Image>();
						// The isdown guard keeps a second press from re-triggering while the
						// button is already down.
						if(null!=img&&img.name=="submit"&&!isdown){
                            mSound.PlayShort("button_down",1);
                            isdown = true;
							submit.sprite = ResManager.GetSprite("monstertravel_sprite","btn_ok_down",LoadResourcesEnum.Ab);
                            break;
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0)){
            if(null != currMirr){
                currMirr.transform.localScale = Vector3.one;
                // The owning car is found two parents above the button, so the button must stay
                // nested exactly two levels under the car's object.
                MonsterCar car = 	currMirr.transform.parent.parent.gameObject.GetComponent<MonsterCar>();
                showSubmit();
				// Stopping by name works only because TTipsEffect is started with the string
				// overload in TShowCar. Any mirr release ends the level 1 hint sequence.
				StopCoroutine("TTipsEffect");
                resetCarContain();
                if(currMirr.name.Split('_')[1] == "up"){
                    mSound.PlayShort("select0",1);
					car.addMonster();
				}
				else if(currMirr.name.Split('_')[1] == "down"){
                    mSound.PlayShort("进去",1);
                    car.desMonster();
				}        
            }
            // isdown is set on press, so the answer is checked on any mouse release, even when the
            // pointer has left the button.
            if(isdown){
                if(checkRule()){
                    mSound.PlayOnly("monstertravel_sound","all_happy",1,false);
					playMonsterSuc();
					GlobalParam.AddQuesCorrect();

                    // The star particle is created once, parented under submit, and then replayed
                    // on later correct answers.
                    if(null == mOKBtn_Effect){
						mOKBtn_Effect =ResManager.GetPrefab("effect_star0","effect_star1").GetComponent<ParticleSystem>();
						UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect");
                    }
                    mSound.PlayShort("正确按钮喷发星星",1);
					inPass = true;
					mOKBtn_Effect.Play();
                    StartCoroutine(TNextGame());
                }
                else{
                    mSound.PlayOnly("monstertravel_sound","all_err",1,false);
					playMonsterErr();
                    mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-16"+ApkInfo.GetTipsLastName(),1,false);

					GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up",1);
					submit.sprite = ResManager.GetSprite("monstertravel_sprite","btn_ok_up",LoadResourcesEnum.Ab);
                }
                isdown = false;
            }
			currMirr = null;

        }
    }
	void playMonsterSuc () {
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car = cars [i];
			car.playSuc ();
		}
	}
	void playMonsterErr () {
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car = cars [i];
			car.playErr ();
		}
	}
    /// <summary>
    /// Pulses the car's contain to 1.2 scale and back. Each half takes five Lerp steps (t = 0, 0.2,
    /// 0.4, 0.6, 0.8) with a 0.01 s wait each, then snaps to the exact end scale.
    /// </summary>
    IEnumerator TAotoScaleContain(MonsterCar car){
        Vector3 startScale = Vector3.one;
        Vector3 endScale =  Vector3.one+new Vector3(0.2f,0.2f,0.2f);
        for (float i = 0; i < 1; i += 0.2f)
        {
            car.contain.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        car.contain.transform.localScale = endScale;
        for (float i = 0; i < 1; i += 0.2f)
        {
            car.contain.transform.localScale = Vector3.Lerp(endScale,startScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        car.contain.transform.localScale = startScale;
    }

    /// <summary>
    /// Gives the car itself the same pulse, then calls showNum once the pulse ends.
    /// </summary>
    IEnumerator TAotoScale(MonsterCar car){
        Vector3 startScale = Vector3.one;
        Vector3 endScale =  Vector3.one+new Vector3(0.2f,0.2f,0.2f);
        for (float i = 0; i < 1; i += 0.2f)
        {
            car.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        car.transform.localScale = endScale;
        for (float i = 0; i < 1; i += 0.2f)
        {
            car.transform.localScale = Vector3.Lerp(endScale,startScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        car.transform.localScale = startScale;
		car.showNum ();
	}

	/// <summary>
	/// The locals do not follow list order: cars[1] (middle, x 0) is car3 and cars[2] (right, x
	/// 393) is car2. The mirr buttons are closed first so the answer cannot change during the
	/// narration.
	/// </summary>
	IEnumerator TNextGame(){
		
		MonsterCar car1 = cars [0];
		car1.closeMirrButton ();
		MonsterCar car3 = cars [1];
		car3.closeMirrButton ();
		MonsterCar car2 = cars [2];
		car2.closeMirrButton ();
		mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-17"+ApkInfo.GetTipsLastName(),1,false);

		yield return new WaitForSeconds (2.5f);
		closeSubmit ();
		float delayNum =  0.8f;
		// In level 1 each car's mOkNum clip plays with a pulse, interleaved with tip clips. The
		// sequence ends with addNull on car1 and addHas on car2.
		if(mGuanka.guanka==1){
			mSound.PlayTip("monstertravel_sound",   car1.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car1));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-3"+ApkInfo.GetTipsLastName(),1,false);
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car2.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car2));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-4"+ApkInfo.GetTipsLastName(),1,false);
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car3.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car3));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-5"+ApkInfo.GetTipsLastName(),1,false);



			yield return new WaitForSeconds (2f);
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-6"+ApkInfo.GetTipsLastName(),1,false);
			yield return new WaitForSeconds (1.5f);
			mSound.PlayTip("monstertravel_sound",   car1.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car1));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-7"+ApkInfo.GetTipsLastName(),1,false);
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car3.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car3));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound", "game-tips2-2-11-9"+ApkInfo.GetTipsLastName(),1,false);
            // Tips not in Chinese get an extra 0.5 s before the next clip.
            if (ApkInfo.IsChinese()) {
                yield return new WaitForSeconds(delayNum);
            } else {
                yield return new WaitForSeconds(delayNum+0.5f);
            } 
			mSound.PlayTip("monstertravel_sound",  "1"+ApkInfo.GetTipsLastName(),1,false);
			car1.addNull();
			yield return new WaitForSeconds (1.5f);
			mSound.PlayTip("monstertravel_sound",   car2.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car2));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound", "game-tips2-2-11-7"+ApkInfo.GetTipsLastName(),1,false);
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car3.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car3));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound", "game-tips2-2-11-8"+ApkInfo.GetTipsLastName(),1,false);
            if (ApkInfo.IsChinese()) {
                yield return new WaitForSeconds(delayNum);
            } else {
                yield return new WaitForSeconds(delayNum+0.5f);
            } 
			mSound.PlayTip("monstertravel_sound",  "1"+ApkInfo.GetTipsLastName(),1,false);
			car2.addHas();
		}
		else{
			mSound.PlayTip("monstertravel_sound",   car1.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car1));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car3.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car3));
			yield return new WaitForSeconds (delayNum);
			mSound.PlayTip("monstertravel_sound",   car2.mOkNum+(ApkInfo.GetTipsLastName()),1,false);
			StartCoroutine(TAotoScale(car2));
			yield return new WaitForSeconds (1.5f);
			if(mGuanka.isUp)
			{
				mSound.PlayTip("monstertravel_sound", "game-tips2-2-11-13"+ApkInfo.GetTipsLastName(),1,false);
				yield return new WaitForSeconds (5.5f);
			}
			else{
				mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-15"+ApkInfo.GetTipsLastName(),1,false);
				yield return new WaitForSeconds (6.5f);
			}
		}
		yield return new WaitForSeconds (2f);
        Vector3 pos1 = carContain.transform.localPosition;
		Vector3 pos2 = new Vector3 (1477, -160, 0);
		car1.Run ();
		car3.Run ();
		car2.Run ();
		closeSubmit ();
        mSound.PlayOnly("monstertravel_sound","train_run",1,false);
        // Drives the container from the centre to x 1477 in about 100 steps of 0.01 s each; the
        // cars are stopped once it arrives.
        for (float i = 0; i < 1; i += 0.01f)
        {
            carContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
		carContain.transform.localPosition = pos2;
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car =  cars [i];
			car.stop ();
		}
		yield return new WaitForSeconds (0.5f);
        // Trace: quesIndex 0 becomes 1, so TShowCar runs again with demoNums[1]. Then 1 becomes 2,
        // so guanka goes up. Guanka 3 exceeds guanka_last 2 and ends the game; guanka 2 calls
        // setGameData, which resets quesIndex to 0.
        mGuanka.quesIndex++;
        if (mGuanka.quesIndex>1){
            mGuanka.guanka++;
            if(mGuanka.guanka>mGuanka.guanka_last){
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1);
                GameOverCtl.GetInstance ().Show (mGuanka.guanka_last, reGame);
            }
            else {
				setGameData(mGuanka.guanka,true);
            }
        }
        else{

			StartCoroutine(TShowCar ());
		}
	}
    private bool isdown{ get; set; }
    private GameObject currMirr{ get; set; }
    /// <summary>
    /// True only if every car's mNum equals its mOkNum. With an empty cars list it returns true.
    /// </summary>
    bool checkRule(){
        bool ret = true;
        for (int i = 0; i < cars.Count; i++)
        {
            MonsterCar car = cars[i];
            if(car.mNum!=car.mOkNum){
                ret = false;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Filled left to right by TShowCar. TNextGame and TTipsEffect read indices 0 to 2, so exactly
    /// three cars are assumed.
    /// </summary>
    private List<MonsterCar> cars = new List<MonsterCar>();

    #region defualt
	private GameObject carContain{ get; set; }
	private MonsterCar carDemo{ get; set; }
	private SoundManager mSound { get; set; }
	private ParticleSystem mOKBtn_Effect { get; set; }
    #endregion

    /// <summary>
    /// Starting level 1 resets the title stars; any later level adds one. The star for the final
    /// level is added in TNextGame, just before game over.
    /// </summary>
    void setGameData(int guanka,bool isinit=false){
        mGuanka.Set(guanka);
        closeSubmit();
        if(guanka==1){
            TopTitleCtl.instance.Reset();
        }
        else{
            TopTitleCtl.instance.AddStar();
        }
		StartCoroutine(TShowCar());
	}
	/// <summary>
	/// Trace: a demoNum of 5 gives stamps {4,5,6}. In level 2, isUp is true when the random value
	/// is even; otherwise the stamps reverse to {6,5,4}, and demoIndex is also rolled. Level 1
	/// keeps demoIndex 1, so the middle car is the demo.
	/// </summary>
	IEnumerator TShowCar(){
		mGuanka.demoNum = mGuanka.demoNums [mGuanka.quesIndex];
		List<int> stampNum = new List<int>{ mGuanka.demoNum - 1, mGuanka.demoNum, mGuanka.demoNum + 1 };

		if(mGuanka.guanka==2){
			mGuanka.isUp = Common.GetRandValue (1, 100) % 2 == 0 ? true : false;
			if (!mGuanka.isUp) {
				stampNum =  new List<int>{ mGuanka.demoNum + 1, mGuanka.demoNum, mGuanka.demoNum-1 };
			}
			mGuanka.demoIndex = Common.GetRandValue (0,2);
		}
		// Destroying the old container removes the previous round's cars with it. The list is
		// cleared to match.
		if(null!=carContain){
			Destroy (carContain);
		}
		carContain = UguiMaker.newGameObject ("carContain", transform);
		cars.Clear ();
		// The container starts off-screen at x -1477, and the cars sit at x -393, 0 and 393 inside
		// it.
		carContain.transform.localPosition =  new Vector3 (-1477, -160, 0);

		Vector3 startPos = new Vector3(-393, 0, 0);
		for(int i = 0; i < 3; i ++){

			MonsterCar m = UguiMaker.newGameObject ("car_"+i, carContain.transform).AddComponent<MonsterCar>();

			bool isDemo = false;
			if(mGuanka.demoIndex==i){
				isDemo = true;
				carDemo = m;
			}

			m.setInitData (stampNum [i],isDemo);
			m.transform.localPosition = startPos + new Vector3 ((393*i), 0, 0);

			cars.Add (m);
		}
		yield return new WaitForSeconds (0.5f);

        Vector3 pos1 = carContain.transform.localPosition;
        Vector3 pos2 = new Vector3(0, -160, 0);
        mSound.PlayOnly("monstertravel_sound","train_run",1,false);
        for (float i = 0; i < 1; i += 0.01f)
        {
            carContain.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
		carContain.transform.localPosition = pos2;
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car =  cars [i];
			car.stop ();
		}

		// One walking monster is launched per monster in the demo car, 0.5 s apart. They are
		// started by name with the slot index as the argument.
		for (int i = 0; i < carDemo.mOkNum; i++) {
			
			
			StartCoroutine ("TMonsterShoot", i);
			yield return new WaitForSeconds (0.5f);
		}
		// Trace: demoNum 4 gives 2, raised to the minimum of 3, so the waits total 2 + 2 = 4 s.
		// demoNum 8 gives 4, so the total is 3 + 2 = 5 s.
		float delay = mGuanka.demoNum * 0.5f;
        if(delay<3){
            delay = 3;
        }
		yield return new WaitForSeconds (delay-1);

		yield return new WaitForSeconds (2);
		playButtonShow ();
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car = cars [i];
			car.showMirrButton ();
		}
		if(mGuanka.guanka==1){
			mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-1"+ApkInfo.GetTipsLastName(),1,true);
			// Started by string so the StopCoroutine call in Update can cancel it.
			StartCoroutine ("TTipsEffect");
		}
		else if(mGuanka.guanka==2){
			if(mGuanka.isUp)
			{
				mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-10"+ApkInfo.GetTipsLastName(),1,true);
			}
			else{
				mSound.PlayTip("monstertravel_sound",  "game-tips2-2-11-11"+ApkInfo.GetTipsLastName(),1,true);
			}
		}
		// Input is re-enabled only after the demo has finished and the buttons are shown.
		inPass = false;
	}
	public void playJump () {
		mSound.PlayShort ("monstertravel_sound", "跳", 0.5f);
	}
	void resetCarContain () {
		for (int i = 0; i < cars.Count; i++) {
			MonsterCar car =  cars [i];
			car.resetCarContain();
		}
	}
	/// <summary>
	/// A timed hint for level 1: it scales buttons on the left and right cars, then pulses the
	/// containers in turn. car3 is the middle car here as well.
	/// </summary>
	IEnumerator TTipsEffect () {

		MonsterCar car1 = cars [0];
		MonsterCar car3 = cars [1];
		MonsterCar car2 = cars [2];
		yield return new WaitForSeconds (4);


		car1.scalebutton ();
		car2.scalebutton ();
		yield return new WaitForSeconds (2);
		StartCoroutine(TAotoScaleContain(car1));
		yield return new WaitForSeconds (2.5f);
		StartCoroutine(TAotoScaleContain(car3));
        if (ApkInfo.IsChinese()) {
            yield return new WaitForSeconds(4f);
        } else {
            yield return new WaitForSeconds(2f);
        }

		StartCoroutine(TAotoScaleContain(car2));
		yield return new WaitForSeconds (2.5f);
		StartCoroutine(TAotoScaleContain(car3));
	}
	/// <summary>
	/// The monster walks from its spawn point to below the demo car at y -347 in about 100 steps.
	/// It then jumps to slot i (getIndexPos offset by the car position) in about 20 steps. The car
	/// then shows its own monster at that slot, and the walker is destroyed.
	/// </summary>
	IEnumerator TMonsterShoot(int i){

		Vector3 pos = carDemo.transform.localPosition;
		pos.y = -347;
		Vector3 endPos = pos;
		MonsterSpine m = createMonster (i);
		Vector3 monsterStartPos = m.transform.localPosition;
		for (float j = 0; j < 1; j+= 0.01f) {
			m.transform.localPosition = Vector3.Lerp (monsterStartPos, endPos, j);
			yield return new WaitForSeconds (0.01f);
		}
		m.transform.localPosition = endPos;
		Vector3 jumpPos = carDemo.getIndexPos (i)+carDemo.transform.localPosition;
		for (float j = 0; j < 1; j+= 0.05f) {
			m.transform.localPosition = Vector3.Lerp (endPos, jumpPos, j);
			yield return new WaitForSeconds (0.01f);
		}
		m.transform.localPosition = jumpPos;
		carDemo.showMonster (i);
		yield return new WaitForSeconds (0.01f);
		Destroy (m.gameObject);
	}
	/// <summary>
	/// Chooses the prefab by slot index: 0 to 3 use monster_1, 4 to 6 use monster_2, and 7 or more
	/// use monster_3. For example, slot 7 of an 8-monster demo uses monster_3. Monsters spawn at
	/// (-770, -347) at 0.2 scale.
	/// </summary>
	MonsterSpine createMonster(int index) {

        int num = 1;
        if(index<4){
            num = 1;
        }
        else if(index>3&&index<7){
            num = 2;
        }
        else{
            num = 3;
        }
        MonsterSpine m = ResManager.GetPrefab ("monstertravel_prefab","monster_"+num).AddComponent<MonsterSpine> ();
		UguiMaker.InitGameObj(m.gameObject, transform, "monster_"+num, new Vector3(-770, -347, 0), Vector3.one*0.2f);
		m.setData ("monster_"+num);
		m.SetSpineName ();
		m.PlayWalk ();
		return m;
	}

	public void playButtonShow () {
        mSound.PlayShort("select0", 1);
	}

	Image submit{ get; set; }
	/// <summary>
	/// The button is created once, with a 100x100 collider and 0.8 scale. Later calls slide it in
	/// again only if closeSubmit has disabled it, so repeated mirr clicks do not restart the
	/// animation.
	/// </summary>
	void showSubmit () {
		if (null == submit) {
			submit = UguiMaker.newImage ("submit", transform, "monstertravel_sprite", "btn_ok_up", true,LoadResourcesEnum.Ab);
			BoxCollider2D col =  submit.gameObject.AddComponent<BoxCollider2D> ();
			col.size = new Vector2 (100, 100);

			submit.transform.localScale = Vector3.one*0.8f;
			StartCoroutine ("TShowSub");
		} else if (!submit.enabled) {
			submit.sprite = ResManager.GetSprite("monstertravel_sprite","btn_ok_up",LoadResourcesEnum.Ab);
			// Moving it to the last sibling draws it above cars built after it was created.
			submit.transform.SetAsLastSibling();
			StartCoroutine ("TShowSub");
		}
	}

	/// <summary>
	/// Slides the button from x 762 to 562 in about ten steps. The image and collider are enabled
	/// before the move, so it can be clicked while sliding.
	/// </summary>
	IEnumerator TShowSub () {
        mSound.StopOnly(true);
        mSound.PlayOnly("素材出现通用音效",1);
		Vector3 pos1 = new Vector3 (762, -322, 0);
		Vector3 pos2 = new Vector3 (562, -322, 0);

		submit.transform.localPosition = pos1;
		submit.enabled = true;
		submit.GetComponent<BoxCollider2D>().enabled = true;
		for (float i = 0; i < 1; i += 0.1f) {
			submit.transform.localPosition = Vector3.Lerp (pos1, pos2, i);
			yield return new WaitForSeconds (0.01f);
		}
		submit.transform.localPosition = pos2;
		
	}
	/// <summary>
	/// Disabling the collider as well as the image keeps the hidden button out of Update's raycast.
	/// Does nothing before the button first exists.
	/// </summary>
	void closeSubmit() {
		if (null != submit) {
			submit.enabled =false;
			submit.GetComponent<BoxCollider2D>().enabled = false;
		}
	}


}
