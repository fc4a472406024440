/*
 * Animates a car made of UI images that carries animal riders in a grid. TPlay spins both wheels
 * until carStop is called. TMove and TMoveOut slide the car toward a target, calling the
 * LearnLeftMiddleRightCtr instance for engine sound, background music and a replacement car.
 * Riders are children of roleContaim, and the first rider's mDic becomes the car's own mDic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


	public class LearnLMRCar:MonoBehaviour {
		static float rotSpeedNum = 5;
		static float moveSpeedNum = 10;
		GameObject roleContaim {
			get;
			set;
		}
		Image lunzi1 {
			get;
			set;
		}
		Image lunzi2 {
			get;
			set;
		}
		float speed = 0;
		int mtime = 0;
		bool isout = false;
		/// <summary>
		/// When false, the car never unloads its riders while moving.
		/// </summary>
		bool mIsTakeIn {
			get;
			set;
		}
		public string mDic = string.Empty;
		Vector3 roleStartPos = new Vector3(-137,44,0);

		/// <summary>
		/// Builds the body, the top and two wheel pairs. Only the wheel top images, lunzi1 and
		/// lunzi2, are kept for rotation.
		/// </summary>
		public void initCar(Vector3 pos,bool isTakeIn = true){
			mIsTakeIn = isTakeIn;
			transform.localPosition = pos;
			Image carbg = UguiMaker.newImage("carbg",transform,"learnleftmiddleright_sprite","car_bg");
			roleContaim = UguiMaker.newGameObject("roleContaim",transform);
			Image carbgtop = UguiMaker.newImage("carbgtop",transform,"learnleftmiddleright_sprite","car_top");
			carbgtop.transform.localPosition = new Vector3(0,-60,0);
			Image lunzibg0 = UguiMaker.newImage("lunzibg",transform,"learnleftmiddleright_sprite","car_lun_bg");
			lunzibg0.transform.localPosition = new Vector3(-123,-92,0);
			lunzi1 = UguiMaker.newImage("lunzibg",transform,"learnleftmiddleright_sprite","car_lun_top");
			lunzi1.transform.localPosition = lunzibg0.transform.localPosition;
			Image lunzibg = UguiMaker.newImage("lunzibg",transform,"learnleftmiddleright_sprite","car_lun_bg");
			lunzibg.transform.localPosition = new Vector3(123,-92,0);
			lunzi2 = UguiMaker.newImage("lunzibg",transform,"learnleftmiddleright_sprite","car_lun_top");
			lunzi2.transform.localPosition = lunzibg.transform.localPosition;
		}

		void Start () {
			
		}
		
		void Update () {
			
		}

		/// <summary>
		/// Started by name so that carStop can stop it by the same name.
		/// </summary>
		public void CarPlay(string dic){
			StartCoroutine("TPlay",dic);
		}

		public void carStop(){
			StopCoroutine("TPlay");
		}


		/// <summary>
		/// Each 0.01 s tick adds 5° of z rotation to both wheels for "left" and −5° for any other
		/// value. For example, after 10 ticks the wheels sit at 50° or −50°.
		/// </summary>
		IEnumerator TPlay(string dic){
			mtime = 0;
			if(dic == "left"){
				speed = rotSpeedNum;
			} else {	
				speed = -rotSpeedNum;
			}
			for (;;) {
				mtime++;
				lunzi1.transform.localEulerAngles = new Vector3(0,0,speed * mtime);
				lunzi2.transform.localEulerAngles = new Vector3(0,0,speed * mtime);
				yield return new WaitForSeconds(0.01f);
			}
		}

		public void CarMove(Vector3 startPos,Vector3 enPos,bool isdes = true){
			List<Vector3> poss = new List<Vector3> (){ startPos,enPos };
			StartCoroutine(TMove(enPos,isdes));
		}

		/// <summary>
		/// Steps moveSpeedNum (10) units toward the target per tick and stops once within 10 units.
		/// The first time a step ends at x ≤ 0, still at least 10 units from the target, the riders
		/// are unloaded. isout is never reset, so this car unloads only once. When isdes is true,
		/// it asks for a new car and destroys itself.
		/// </summary>
		IEnumerator TMove(Vector3 pos,bool isdes){
			LearnLeftMiddleRightCtr.mTransform.playCarRunSound();
			Vector3 endPos = pos;
			for(;;){
				transform.localPosition += (endPos - transform.localPosition).normalized * moveSpeedNum;
				if(moveSpeedNum > Vector3.Distance(transform.localPosition,endPos)){
					break;
				}
				if(transform.localPosition.x <= 0 && !isout && mIsTakeIn){
					isout = true;
					StartCoroutine(TOutRole());
				}
				yield return new WaitForSeconds(0.01f);
			}
			LearnLeftMiddleRightCtr.mTransform.stopCarRunSound();
			
			carStop();
			LearnLeftMiddleRightCtr.mTransform.PlayBg();
			if(isdes){
				LearnLeftMiddleRightCtr.mTransform.createTakeCar();
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Same movement as CarMove, but with no rider unloading and no replacement car. It always
		/// destroys itself on arrival.
		/// </summary>
		public void MoveOut(Vector3 startPos,Vector3 enPos){
			StartCoroutine(TMoveOut(enPos));
			
		}

		IEnumerator TMoveOut(Vector3 pos){
			LearnLeftMiddleRightCtr.mTransform.playCarRunSound();
			Vector3 endPos = pos;
			for(;;){
				transform.localPosition += (endPos - transform.localPosition).normalized * moveSpeedNum;
				if(moveSpeedNum > Vector3.Distance(transform.localPosition,endPos)){
					break;
				}
				yield return new WaitForSeconds(0.01f);
			}
			LearnLeftMiddleRightCtr.mTransform.stopCarRunSound();
			carStop();
			Destroy(gameObject);
		}

		public void AddSpine(LearnLMRSpine spine){
			spine.transform.parent = roleContaim.transform;
			spine.transform.localScale = Vector3.one;
			// Riders inside a car start 32 units lower than the field's starting value.
			roleStartPos = new Vector3(-137,12,0);
			resetRolePos();
		}

		/// <summary>
		/// Lays riders out four per row, 100 units apart. For example, child 5 sits at roleStartPos
		/// + (100, −100). Child 0 sets the car's mDic.
		/// </summary>
		public void resetRolePos(){
			for(int i = 0;i < roleContaim.transform.childCount;i++){
				LearnLMRSpine lfs = roleContaim.transform.GetChild(i).gameObject.GetComponent<LearnLMRSpine>();
				if(i == 0){
					mDic = lfs.mDic;
				}
					lfs.transform.localPosition = roleStartPos + new Vector3((i%4) * 100,-(i/4) * 100,0);
				lfs.PlayIdle();
			}
		}

		/// <summary>
		/// True when every rider shares child 0's mDic, and also when the car is empty.
		/// </summary>
		public bool checkFix(){
			bool ret = true;
			for(int i = 0;i < roleContaim.transform.childCount;i++){
				LearnLMRSpine lfs = roleContaim.transform.GetChild(i).gameObject.GetComponent<LearnLMRSpine>();
				if(lfs.mDic != mDic){
					ret = false;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Collects the riders first, then hands each one with its index to the controller's
		/// OutFromCar, 0.1 s apart.
		/// </summary>
		IEnumerator TOutRole(){
			int leng = roleContaim.transform.childCount;
			List<LearnLMRSpine> list = new List<LearnLMRSpine> ();
			for (int i = 0; i < leng; i++) {
				list.Add (roleContaim.transform.GetChild (i).gameObject.GetComponent<LearnLMRSpine> ());
			}
			for(int i = 0;i < list.Count;i++){
				LearnLMRSpine spine = list[i];
					LearnLeftMiddleRightCtr.mTransform.OutFromCar(spine,i);
     				yield return new WaitForSeconds(0.1f);	
				
			}
		}
	}
