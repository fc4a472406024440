/*
 * Drives one tappable fish on a Spine-animated UI: it swims back and forth across its row, loops
 * idle and click animations, and reacts to mouse clicks found by a physics raycast. Clicks are
 * judged only while the shared static flag is 0. A fish whose base name (the part before '+')
 * differs from fishName shakes and records an error. A match bursts six coloured bubbles, and when
 * fishName equals fishLess it also records a correct answer and hands control to HappyFishCtrl.
 * Init creates the SoundManager that Update and the coroutines use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine;
using System.Collections.Generic;

public class FishPlay : MonoBehaviour {
	private SkeletonGraphic skg { get; set;}
	private SoundManager soundMgr { get; set; }
	private Vector3 initTargetPos { get; set; }
	private Vector3 initPos { get; set; }
	private Transform learnM { get; set; }

	/// <summary>
	/// Shared by every instance: -1 means clicks are not judged, and 0 means the next matching
	/// click is judged; LearnModelCreateBubble sets it back to 0 when its sequence ends.
	/// </summary>
	public  static int flag = -1;
	public static string fishName = string.Empty;
	public static string fishLess = string.Empty;
	private bool tonext;
	private bool lessSet;
	/// <summary>
	/// Static, so the extra tip in LearnModelCreateBubble plays once across all fish until some
	/// Start resets it.
	/// </summary>
	private static bool isFirst = true;
	private bool isFishless;
	private bool canPlayAnimation = true;
	/// <summary>
	/// Every instance's Start resets the shared statics, so the fish that starts last decides their
	/// values.
	/// </summary>
	void Start () {
		isFirst = true;
		flag = -1;
		tonext = false;
		fishName = string.Empty;
		fishLess = string.Empty;
		initPos = transform.localPosition;
		if(skg == null){
			skg = GetComponent<SkeletonGraphic>();
			skg.raycastTarget = false;
			// Blends a Click into the following Idle over one second instead of snapping.
			skg.AnimationState.Data.SetMix("Click", "Idle", 1f);
			TrackEntry entry = skg.AnimationState.AddAnimation(0, "Idle", false, 0f);
			// When this first Idle on track 0 completes, playidle takes over and keeps track 1
			// busy from then on.
			entry.Complete += playidle;
			int ran =Random.Range(101, 1001) % 1 + 1;


		}

		if(this.name.Split('+')[0] == "fish_penhuo"){
			if(transform.childCount == 0){
				GameObject go = ResManager.GetPrefab("happyfish_prefab", "effect_fire", transform);
				UguiMaker.InitGameObj(go, transform,"ph", new Vector3(-500, 0, 0), Vector3.one * 0.1f);
			}

			// Fires whenever any animation starts; the fire effect plays only for a Click on track
			// 1 (or when track 1 is empty), and is suppressed while the BG_learnModel panel under
			// btn_book is visible.
			skg.AnimationState.Start += (_s, _index) => {
				Transform btn = transform.parent.parent.parent.Find("btn_book");
				if(btn != null){
					learnM = btn.Find("BG_learnModel"); 
				}
				if(_s.GetCurrent(1) != null && _s.GetCurrent(1).Animation.Name != "Click"){
					return;
				}
				if(learnM != null && learnM.gameObject.activeSelf){
					return;
				}
				ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
				if(!ps.isPlaying){
					ps.Play();	
				}
			};
		}
		
	}

	/// <summary>
	/// Queues a random run of Idles followed by one Click on track 1, and re-subscribes itself to
	/// that Click's Complete, so the cycle never ends. Example: Random.Range gives 101..1000, and
	/// 250 % 7 + 3 = 8 Idles before the Click.
	/// </summary>
	void playidle(Spine.AnimationState _state, int _index, int _count) {
		int ran = Random.Range(101, 1001) % 7 + 3;
		for(int i = 0; i < ran; i++){
			skg.AnimationState.AddAnimation(1, "Idle", false, 0f);
		}

		TrackEntry entry = skg.AnimationState.AddAnimation(1, "Click", false, 0f);
		entry.Complete += playidle;
	}


	void Update () {
		if(HappyFishCtrl.gInstanse.pro)
			return;
		
		if (HappyFishCtrl.gInstanse.secondEnd) {
			return;
		}
		
		// Each FishPlay tests the same click, so one tap is handled by every fish whose name or
		// base name equals the hit object's name.
		if (Input.GetMouseButtonDown (0)) {
			if(tonext)
				return;

			if(lessSet)
				return;
			
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit)){				

				if(hit.transform.name == name || hit.transform.name == name.Split('+')[0]){
					if(hit.transform.name == name){
						soundMgr.PlayShort ("happyfish_sound", "clickFish");
						// canPlayAnimation stops a second tap from restarting Click on track 2
						// until the running one completes.
						if(canPlayAnimation){
							canPlayAnimation = false;
							if(name.Split('+')[0] == "fish_penhuo"){
								ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
								if(!ps.isPlaying){
									ps.Play();	
								}
							}
					
							TrackEntry entry = skg.AnimationState.SetAnimation(2, "Click", false);
							entry.Complete += (_state, _index, _count)=>{
								canPlayAnimation = true;
							};
						}

					}

					// Exact and base-name hits both reach this check; the hit's name is stripped
					// of its '+' suffix before it is compared with fishName.
					if(flag == 0){
						string tempName = hit.transform.name;

						if(tempName.Contains("+")){
							tempName = tempName.Split('+')[0];
						}

						if(fishName != tempName){
							StartCoroutine(FishShake(hit.transform));
							return;
						}
						else{
							if(fishName != fishLess){
								isFishless = false;
							}
							else{
								isFishless = true;
							}
							// The coroutine runs synchronously up to its first yield, so its flag
							// = -1 happens now, and its later lessSet = false lands after the
							// lessSet = true set below.
							StartCoroutine(LearnModelCreateBubble(transform.localPosition, transform, 3, isFishless, hit.transform));
							
							// The grandparent's grandparent name picks which controller ends the
							// round; either way, only the fishLess answer counts as correct and
							// locks this fish via tonext.
							if(transform.parent.parent.parent.name == "guanka1"){
								if(!tonext){
									if(fishName == fishLess){
										tonext = true;
										flag = -1;
										HappyFishCtrl.gInstanse.HF1.StartCoroutine(HappyFishCtrl.gInstanse.HF1.ProhibbitButton());
										GlobalParam.AddQuesCorrect();
									}
								}
							}
							else{
								if(!tonext){
									if(fishName == fishLess){
										tonext = true;
										flag = -1;
										HappyFishCtrl.gInstanse.StartCoroutine(HappyFishCtrl.gInstanse.CallBackFinish2());
										GlobalParam.AddQuesCorrect();
									}
								}
							}
							// After a correct match, fishName becomes fishLess, and lessSet blocks
							// further clicks on this fish until the bubble sequence clears it.
							fishName = fishLess;
							lessSet = true;
						}
					}
				}			
			}	

		}
	}
	
	
	/// <summary>
	/// Must run before any click or bubble, because soundMgr is only created here.
	/// </summary>
	public void Init(bool dir = false){
		if (soundMgr == null) {
			soundMgr = gameObject.AddComponent<SoundManager>();
		}
		StartCoroutine (FishEnter (dir));
	}
	
	/// <summary>
	/// dir false starts off the left edge at x = -600 heading right; dir true starts at x = 300
	/// heading left. The y position is kept.
	/// </summary>
	public IEnumerator FishEnter(bool dir = false){
		float posY = this.transform.localPosition.y;		
		if(!dir){
			this.transform.localPosition = new Vector3(-600, posY, 0);
			StartCoroutine(FishSwimRight());
		}else{
			this.transform.localPosition = new Vector3(300, posY, 0);
			StartCoroutine(FishSwimLeft());
		}		
		yield break;
	}

	/// <summary>
	/// Pops six bubbles from the clicked object at local (-120, 0, 0), one for each direction of
	/// GetTargetPos. A brief 0.1 s pause separates the first three, then the rest are spawned
	/// together. Each bubble gets the "bubble" tag and a BoxCollider sized to its sprite so it can
	/// be hit by raycasts.
	/// </summary>
	IEnumerator LearnModelCreateBubble(Vector3 _pos, Transform _par, float sc = 1f, bool _isFishless = false, Transform check = null){
		flag = -1;
		yield return new WaitForSeconds(0.02f);
		// Objects without a '+' in their name get half-size bubbles regardless of sc.
		if(!check.name.Contains("+")){
			sc = 0.5f;
		}
		soundMgr.PlayShort ("happyfish_sound", "bubble", 0.1f);
		{
			Image bubble = UguiMaker.newImage("broken_green", check, "happyfish_sprite", "bubble_green");
			GameObject go = UguiMaker.InitGameObj(bubble.gameObject, check.transform, "broken_green", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";
			BoxCollider bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble.rectTransform.sizeDelta;
			LearnModelBubble lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}
			
			
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos)));
			yield return new WaitForSeconds(0.1f);
			
			Image bubble2 = UguiMaker.newImage("broken_orange", check, "happyfish_sprite", "bubble_orange");
			go = UguiMaker.InitGameObj(bubble2.gameObject, check.transform, "broken_orange", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";			
			bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble2.rectTransform.sizeDelta;
			
			lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}		
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos, 2)));
			yield return new WaitForSeconds(0.1f);		
			
			Image bubble3 = UguiMaker.newImage("broken_pink", check, "happyfish_sprite", "bubble_pink");
			go = UguiMaker.InitGameObj(bubble3.gameObject, check.transform, "broken_pink", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";
			bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble3.rectTransform.sizeDelta;
			
			lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}
			
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos, 3)));

			Image bubble5 = UguiMaker.newImage("broken_yellow", check, "happyfish_sprite", "bubble_yellow");

			go = UguiMaker.InitGameObj(bubble5.gameObject, check.transform, "broken_yellow", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";
			bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble5.rectTransform.sizeDelta;
			
			lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}			
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos, 4)));

			Image bubble6 = UguiMaker.newImage("broken_yellow", check, "happyfish_sprite", "bubble_yellow");

			go = UguiMaker.InitGameObj(bubble6.gameObject, check.transform, "broken_yellow", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";
			bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble6.rectTransform.sizeDelta;
			
			lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}			
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos, 5)));

			Image bubble7 = UguiMaker.newImage("broken_yellow", check, "happyfish_sprite", "bubble_yellow");
			
			go = UguiMaker.InitGameObj(bubble7.gameObject, check.transform, "broken_yellow", new Vector3(-120f, 0, 0), Vector3.one * sc);
			go.tag = "bubble";
			bc = go.GetComponent<BoxCollider>();
			if(bc == null){
				bc = go.AddComponent<BoxCollider>();
			}
			bc.center = Vector3.zero;
			bc.size = bubble7.rectTransform.sizeDelta;
			
			lml = go.GetComponent<LearnModelBubble>();
			if(lml == null){
				lml = go.AddComponent<LearnModelBubble>();
			}			
			lml.StartCoroutine(lml.BubbleFly(go, GetTargetPos(_pos, 6)));
		}
		soundMgr.PlayShort("happyfish_sound", "game-tips2-1-5-3" + ApkInfo.GetTipsLastName(), 1f);
		yield return new WaitForSeconds(2f);
		// The extra tip and the lessSet release happen only on the first non-fishless match;
		// otherwise lessSet stays true for this fish.
		if(!_isFishless && isFirst){
			isFirst = false;
			yield return new WaitForSeconds(1f);
			soundMgr.PlayTip ("happyfish_sound", "game-tips2-1-5-5" + ApkInfo.GetTipsLastName(), 1f, true);
			lessSet = false;
		}
		// Re-arms click judging for all fish.
		flag = 0;
	}

	/// <summary>
	/// Returns two waypoints heading away from _pos in the direction chosen by _qua: 1..4 are the
	/// diagonals, 5 and 6 straight up and down, and any other value acts like 1. Example: _pos
	/// (0,0), _qua 2, random rolls 350, 420, 505, 640 give (-150, 120) and then (-155, 360).
	/// </summary>
	private List<Vector3> GetTargetPos(Vector3 _pos, int _qua = 1){
		int a = 1;
		int b = 1;
		switch (_qua) {
			case 1:
				a = 1;
				b = 1;
				break;
			case 2:
				a = -1;
				b = 1;
				break;
			case 3:
				a = -1;
				b = -1;
				break;
			case 4:
				a = 1;
				b = -1;
				break;
			case 5:
				a = 0;
				b = 1;
				break;
			case 6:
				a = 0;
				b = -1;
				break;
			default:
				break;
		}
		
		// Random.Range(101, 1001) % 100 spans 0..99, so the first hop is 100..199 units per axis
		// and the second adds 200..299 more.
		float tx = _pos.x + (Random.Range(101, 1001) % 100 + 100) * a;
		float ty = _pos.y + (Random.Range(101, 1001) % 100 + 100) * b;
		
		float tx2 = tx + (Random.Range(101, 1001) % 100 + 200) * a;
		float ty2 = ty + (Random.Range(101, 1001) % 100 + 200) * b;
		List<Vector3> targetPos = new List<Vector3>();
		Vector3 v = new Vector3(tx, ty, 0);
		targetPos.Add(v);
		v = new Vector3(tx2, ty2, 0);
		targetPos.Add(v);
		return targetPos;
	}

	/// <summary>
	/// Counts a wrong answer, then wobbles the fish around z. sss eases i from 0 to 1, so
	/// sin(4π·sss) gives two full swings that slow toward the end.
	/// </summary>
	IEnumerator FishShake(Transform _t){
		GlobalParam.AddQuesError();
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		float sss = 0;
		// Fish inside boxFrameParent shake faster (steps of 0.08, about 13 frames, ±20°) and are
		// reset to identity. Others keep their y facing and shake slower (steps of 0.02, about 50
		// frames, ±30°).
		if(_t.parent.name == "boxFrameParent"){

			soundMgr.PlayShort ("happyfish_sound", "shake", 0.2f);
			if(_t.localRotation.y == 0)
				_t.localRotation = Quaternion.identity;
			for(float i=0;i<=1;i+=0.08f){
				sss = Mathf.Sin(Mathf.PI/2*i);
				_t.localRotation = Quaternion.Euler(0,0,(20)*Mathf.Sin(4*Mathf.PI*sss));
				yield return wf;
			}
			_t.localRotation = Quaternion.identity;
		}else{
			float yr = _t.localEulerAngles.y;
			for(float i=0;i<=1;i+=0.02f){
				sss = Mathf.Sin(Mathf.PI/2*i);
				_t.localRotation = Quaternion.Euler(0,yr,(30)*Mathf.Sin(4*Mathf.PI*sss));
				yield return wf;
			}
		}
	}

	IEnumerator FishSwimRight(){

		// Only fish_fei's art faces the other way, so it needs no flip to swim right.
		if(transform.name.Split('+')[0] == FishNamesEnum.fish_fei.ToString()){
			transform.localEulerAngles = Vector3.zero;
		}
		else{
			transform.localEulerAngles = new Vector3(0,180,0);
		}
		
		float Y = transform.localPosition.y;
		Vector3 targetPos = new Vector3(200,Y,0);
		Vector3 _tempTarPos = new Vector3(transform.localPosition.x,Y,0);
		
		WaitForSeconds wf = new WaitForSeconds(0.02f);
		// Speed is a float in [1, 4) units per 0.02 s tick. Since a step is under the 10-unit-wide
		// stop window around the target, the loop cannot skip past it.
		float speed = Random.Range(100f,1001f)%3f+1f;
		while(true){

			_tempTarPos.x += speed;
			transform.localPosition = _tempTarPos;
			if(Mathf.Abs(transform.localPosition.x - targetPos.x)<=5){
				break;
			}
			yield return wf;
		}
		// Swimming ends near x = 200 (x ≥ 0), so control passes to FishSwimLeft; each leg starts
		// the next one and then finishes, so one swim coroutine runs at a time.
		float x = transform.localPosition.x;
		if(x<0){
			StartCoroutine( FishSwimRight());
		}else{
			StartCoroutine(FishSwimLeft());
		}
	}
	/// <summary>
	/// Mirrors FishSwimRight toward x = -600. From the x = 300 start this is 900 units, which takes
	/// 225 to 900 ticks depending on speed.
	/// </summary>
	IEnumerator FishSwimLeft(){
		
		transform.localEulerAngles = Vector3.zero;
		if(transform.name.Split('+')[0] == FishNamesEnum.fish_fei.ToString()){
			transform.localEulerAngles = new Vector3(0,180,0);
		}
		
		float Y = transform.localPosition.y;
		Vector3 targetPos = new Vector3(-600,Y,0);
		Vector3 _tempTarPos = new Vector3(transform.localPosition.x,Y,0);
		float speed = Random.Range(100f,1001f)%3f+1f;
		WaitForSeconds wf = new WaitForSeconds (0.02f);
		while(true){

			_tempTarPos.x -= speed;
			// Position is rebuilt from _tempTarPos each tick, so any other change to this
			// transform's x or y is overwritten while swimming.
			transform.localPosition = _tempTarPos;
			if(Mathf.Abs(transform.localPosition.x - targetPos.x)<=5){
				break;
			}
			yield return wf;
		}
		float x = transform.localPosition.x; 
		if(x<0){
			StartCoroutine( FishSwimRight());
		}else{
			StartCoroutine(FishSwimLeft());
		}
	}

}
