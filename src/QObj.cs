/*
 * Animates a shape image through coroutines: eased moves and scaling, constant-speed slides, a
 * colour fade, rotation and a return slide, plus revealing highlight borders and corners one at a
 * time. Callers set the public start and target fields (initPos/tarPos, initScale/tarScale,
 * initColor/tarcolor, backpos0) and then call the matching Ctrl method. Init waits 0.1s, builds
 * two child containers of hidden border and corner images chosen by the GameObject's name, and
 * then runs the move. CtrlBlink and CtrlCornerBlink later switch those images on by reading child
 * 0 and child 1. Disabling the object stops every running animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;

public class QObj : MonoBehaviour
{
	/// <summary>
	/// Start of the eased move used by Move, SMove and ChangePos.
	/// </summary>
	[HideInInspector]
	public Vector3 initPos=Vector3.zero;

	[HideInInspector]
	public Vector3 tarPos=Vector3.zero;

	[HideInInspector]
	public Vector3 initScale=Vector3.zero;

	[HideInInspector]
	public Vector3 tarScale=Vector3.one;

	/// <summary>
	/// Start and end colours for Alpha; the defaults fade opaque white to fully transparent white.
	/// </summary>
	[HideInInspector]
	public Color32 initColor=new Color32(255,255,255,255);

	[HideInInspector]
	public Color32 tarcolor=new Color32(255,255,255,0);

	Vector3 scale=Vector3.one;

	/// <summary>
	/// Point that BackPos slides back to.
	/// </summary>
	[HideInInspector]
	public Vector3 backpos0=Vector3.zero;

	/// <summary>
	/// Tint for the four corner marks; c1 below tints the four border bars.
	/// </summary>
	Color32 c=new Color32(244,78,29,255);
	Color32 c1=new Color32(19,138,221,255);
	[HideInInspector]
	public Transform backPar{
		get;set;
	}
	/// <summary>
	/// Records the parent each time the object is enabled, so backPar is the parent it had when it
	/// was last enabled.
	/// </summary>
	void OnEnable(){
		backPar=transform.parent;
		scale=transform.localScale;
	}

	public void Init(){
		StartCoroutine(TInit());
	}
	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);
		InitBorderCorner();
		CtrlMove();
	}

	/// <summary>
	/// Makes a "boders" and a "corners" container, then fills them by the object's name. rectangle,
	/// square, trapezoid and rhombus each get four border bars (size from boderLenList, tint c1)
	/// and four corner marks (tint c), all hidden until a blink coroutine enables them. Any other
	/// name leaves both containers empty, so the blink coroutines then have nothing to show.
	/// </summary>
	void InitBorderCorner(){
		List<Vector3>boderDirList=null;
		List<Vector2>boderLenList=null;
		List<Vector3>cornerDirList=null;
		List<Vector3>cornerAngle=null;
		Image img=null;
		Transform tranBoder=UguiMaker.newGameObject("boders",transform).transform;
		UguiMaker.InitGameObj(tranBoder.gameObject,transform,"boders",Vector3.zero,Vector3.one);

		Transform tranCorner=UguiMaker.newGameObject("corners",transform).transform;
		UguiMaker.InitGameObj(tranCorner.gameObject,transform,"corners",Vector3.zero,Vector3.one);
		switch(name){
		case "rectangle":
			boderDirList=new List<Vector3>(new Vector3[]{new Vector3(-218,0,0),new Vector3(12,152,0),new Vector3(242,0,0),new Vector3(12,-150,0)});
			boderLenList=new List<Vector2>(new Vector2[]{new Vector2(10,300),new Vector2(470,10),new Vector2(10,300),new Vector2(470,10)});

			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranBoder,"quadrangle_sprite","white");
				UguiMaker.InitGameObj(img.gameObject,tranBoder,"white",boderDirList[i],Vector3.one);
				img.rectTransform.sizeDelta=boderLenList[i];
				img.enabled=false;
				img.color=c1;
			}

			cornerDirList=new List<Vector3>(new Vector3[]{new Vector3(-216,-149,0),new Vector3(-216,149,0),new Vector3(240,149,0),new Vector3(240,-149,0)});
			// Each angle turns or mirrors the same mcorner sprite to fit one of the four vertices,
			// in the same order as cornerDirList.
			cornerAngle=new List<Vector3>(new Vector3[]{new Vector3(0,0,180),new Vector3(0,180,0),new Vector3(0,0,0),new Vector3(0,180,180)});
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranCorner,"quadrangle_sprite","mcorner");
				UguiMaker.InitGameObj(img.gameObject,tranCorner,"white",cornerDirList[i],Vector3.one);
				img.rectTransform.localEulerAngles=cornerAngle[i];
				img.color=c;
				img.enabled=false;
			}
			break;
		case "square":
			boderDirList=new List<Vector3>(new Vector3[]{new Vector3(-162,0,0),new Vector3(0,163,0),new Vector3(162,0,0),new Vector3(0,-163,0)});
			boderLenList=new List<Vector2>(new Vector2[]{new Vector2(10,336),new Vector2(314,10),new Vector2(10,336),new Vector2(314,10)});
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranBoder,"quadrangle_sprite","white");
				UguiMaker.InitGameObj(img.gameObject,tranBoder,"white",boderDirList[i],Vector3.one);
				img.rectTransform.sizeDelta=boderLenList[i];
				img.enabled=false;
				img.color=c1;
			}

			cornerDirList=new List<Vector3>(new Vector3[]{new Vector3(-160,-160,0),new Vector3(-160,160,0),new Vector3(160,160,0),new Vector3(160,-160,0)});
			cornerAngle=new List<Vector3>(new Vector3[]{new Vector3(0,0,180),new Vector3(0,180,0),new Vector3(0,0,0),new Vector3(0,180,180)});
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranCorner,"quadrangle_sprite","mcorner");
				UguiMaker.InitGameObj(img.gameObject,tranCorner,"white",cornerDirList[i],Vector3.one);
				img.rectTransform.localEulerAngles=cornerAngle[i];
				img.color=c;
				img.enabled=false;
			}
			break;
		case "trapezoid":
			boderDirList=new List<Vector3>(new Vector3[]{new Vector3(-181,0,0),new Vector3(0,156,0),new Vector3(182,0,0),new Vector3(0,-156,0)});
			boderLenList=new List<Vector2>(new Vector2[]{new Vector2(10,349),new Vector2(234,10),new Vector2(10,337.3f),new Vector2(517,10)
				});
			// The slanted sides of the trapezoid are rotated about z; the top and bottom bars stay
			// level.
			Vector3[] e=new Vector3[]{new Vector3(0,0,335),Vector3.zero,new Vector3(0,0,25),Vector3.zero};
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranBoder,"quadrangle_sprite","white");
				UguiMaker.InitGameObj(img.gameObject,tranBoder,"white",boderDirList[i],Vector3.one);
				img.rectTransform.sizeDelta=boderLenList[i];
				img.rectTransform.localEulerAngles=e[i];
				img.enabled=false;
				img.color=c1;
			}
			cornerDirList=new List<Vector3>(new Vector3[]{new Vector3(-256,-155,0),new Vector3(-118,160,0),new Vector3(117,156,0),new Vector3(252,-154,0)});
			cornerAngle=new List<Vector3>(new Vector3[]{new Vector3(0,0,180),new Vector3(0,180,0),new Vector3(0,0,0),new Vector3(0,180,180)});
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranCorner,"quadrangle_sprite","mcorner");
				UguiMaker.InitGameObj(img.gameObject,tranCorner,"white",cornerDirList[i],Vector3.one);
				img.rectTransform.localEulerAngles=cornerAngle[i];
				img.color=c;
				img.enabled=false;
			}
			break;
		case "rhombus":
			boderDirList=new List<Vector3>(new Vector3[]{new Vector3(-88,94,0),new Vector3(77,108,0),new Vector3(87,-93,0),new Vector3(-78,-105,0)});
			boderLenList=new List<Vector2>(new Vector2[]{new Vector2(10,265),new Vector2(265,10),new Vector2(10,271),new Vector2(268,10)});
			Vector3[] f=new Vector3[]{new Vector3(0,0,324),new Vector3(0,0,312),new Vector3(0,0,324),new Vector3(0,0,312)};
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranBoder,"quadrangle_sprite","white");
				UguiMaker.InitGameObj(img.gameObject,tranBoder,"white",boderDirList[i],Vector3.one);
				img.rectTransform.sizeDelta=boderLenList[i];
				img.rectTransform.localEulerAngles=f[i];
				img.color=c1;
				img.enabled=false;
			}

			cornerDirList=new List<Vector3>(new Vector3[]{new Vector3(-170,-9,0),new Vector3(-9,205,0),new Vector3(167,12,0),new Vector3(8.8f,-201,0)});
			cornerAngle=new List<Vector3>(new Vector3[]{new Vector3(0,0,143),new Vector3(0,0,44),new Vector3(0,0,318),new Vector3(0,0,227-0.6f)});
			for(int i=0;i<4;i++){
				img=UguiMaker.newImage(string.Empty,tranCorner,"quadrangle_sprite","mcorner");
				UguiMaker.InitGameObj(img.gameObject,tranCorner,"white",cornerDirList[i],Vector3.one);
				img.rectTransform.localEulerAngles=cornerAngle[i];
				img.color=c;
				img.enabled=false;
			}
			break;
		}
	}

	public void CtrlMove(float _step=0.08f){
		StartCoroutine(Move(_step));
	}
	/// <summary>
	/// Eases from initPos to tarPos with p = sin(πi/2), which starts fast and slows near the end.
	/// With the default step 0.08, i runs 0, 0.08 … 0.96, which is about 13 updates. For example, i
	/// = 0.5 gives p ≈ 0.707. Each wait is at least one frame, so the real duration depends on the
	/// frame rate. The start and target are copied when the coroutine starts, so later changes to
	/// the fields don't affect a move that is already running.
	/// </summary>
	IEnumerator Move(float _step=0.08f){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 _init=initPos;
		Vector3 _tar=tarPos;
		float p=0;
		for(float i=0;i<1;i+=_step){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			transform.localPosition=Vector3.Lerp(_init,_tar,p);
			yield return wf;
		}
		// The loop stops before i reaches 1, so this line places the object exactly on the target.
		transform.localPosition=_tar;
	}
	//缩放移动
	public void CtrlSMove(){
		StartCoroutine(SMove());
	}
	/// <summary>
	/// Same easing as Move, but with a finer step (0.04, about 25 updates) and position and scale
	/// changing together.
	/// </summary>
	IEnumerator SMove(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 _init=initPos;
		Vector3 _tar=tarPos;
		float p=0;
		for(float i=0;i<1;i+=0.04f){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			transform.localPosition=Vector3.Lerp(_init,_tar,p);
			transform.localScale=Vector3.Lerp(initScale,tarScale,p);
			yield return wf;
		}
		transform.localPosition=_tar;
		transform.localScale=tarScale;
	}
	//缩放
	public void CtrlScale(){
		// Cancels every coroutine on this object, including moves and blinks, before taking the
		// current scale as the start.
		StopAllCoroutines();
		initScale=transform.localScale;
		StartCoroutine(Scale());
	}
	IEnumerator Scale(){
		yield return new WaitForSeconds(0.1f);
		float p=0;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			transform.localScale=Vector3.Lerp(initScale,tarScale,p);
			yield return wf;
		}
	}
	//闪烁
	public void CtrlBlinkScale(){
		initScale=transform.localScale;
		StartCoroutine(BlinkScale());
	}
	/// <summary>
	/// Pulses the scale with p = |sin(πi)|: p rises to 1 around i = 0.5 and falls back, so the peak
	/// is about 1.3 × initScale. For example, i = 0.48 gives a scale factor of about 1.299.
	/// </summary>
	IEnumerator BlinkScale(){
		float p=0;
		float percent=0.3f;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Abs(Mathf.Sin(Mathf.PI*i));
			transform.localScale=initScale*(1+p*percent);
			yield return wf;
		}
	}
	//位置控制
	public void CtrlChangePos(){
		StartCoroutine(ChangePos());
	}
	/// <summary>
	/// Slides at a fixed 50 units per update instead of easing. The slide snaps to the target once
	/// less than 50 units remain. For a 120-unit trip, the object moves to 50 and then 100, and the
	/// 20 units left trigger the snap. If the start equals the target, the distance is 0 and the
	/// object snaps at once.
	/// </summary>
	IEnumerator ChangePos(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 _init=initPos;
		Vector3 _tar=tarPos;
		float speed=50;
		Vector3 dir=Vector3.Normalize(tarPos-initPos);
		while(true){
			if(Vector3.Distance(_init,_tar)<speed){
				transform.localPosition=_tar;
				break;
			}
			_init+=dir*speed;
			transform.localPosition=_init;
			yield return wf;
		}
		transform.localPosition=tarPos;
		speed=10;
	}
	//色值渐变
	public void CtrlAlpha(){
		StartCoroutine(Alpha());
	}
	/// <summary>
	/// Needs an Image on this object. Each step waits 0.1s, so the fade takes about 1.3s, far
	/// slower than the 0.01s moves.
	/// </summary>
	IEnumerator Alpha(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.1f);
		Image img=GetComponent<Image>();
		float p=0;
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			img.color=Color.Lerp(initColor,tarcolor,p);
			yield return wf;
		}
	}

	public void CtrlBack(){
		StartCoroutine(BackPos());
	}
	/// <summary>
	/// Resets the scale to one, then moves 40 units per update toward backpos0. The distance test
	/// uses the position from before this step, and the object snaps once it is within 40 units.
	/// </summary>
	IEnumerator BackPos(){
		transform.localScale=Vector3.one;
		Vector3 dir=backpos0-transform.localPosition;
		Vector3 tar=backpos0;
		dir.Normalize();
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 _init=transform.localPosition;
		float speed=40;
		while(true){
			_init+=dir*speed;
			if(Vector3.Distance(tar,transform.localPosition)<=speed){
				transform.localPosition=tar;
				break;
			}
			transform.localPosition=_init;
			yield return wf;
		}
	}
	public void CtrlRot(Quaternion tarQ){
		StartCoroutine(Rot(tarQ));
	}
	/// <summary>
	/// Eases from the current rotation to tarQ with the same sine curve, then sets tarQ exactly.
	/// </summary>
	IEnumerator Rot(Quaternion tarQ){
		Quaternion from=transform.localRotation;
		Quaternion to=tarQ;

		float p=0;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			transform.localRotation=Quaternion.Lerp(from,to,p);
			yield return wf;
		}
		transform.localRotation=to;
		yield break;
	}
	public void CtrlBlink(){
		StartCoroutine(Blink());
	}
	/// <summary>
	/// Enables each image under the first child, one every 0.4s, which reveals the border bars made
	/// in InitBorderCorner one by one.
	/// </summary>
	IEnumerator Blink(){
		yield return new WaitForSeconds(0.1f);
		Transform trp=transform.GetChild(0);
		int childCount=trp.childCount;
		float p=0;
		float _a=0;
		WaitForSeconds wf=new WaitForSeconds(0.4f);
		for(int i=0;i<childCount;i++){
			Image img=trp.GetChild(i).GetComponent<Image>();
			img.enabled=true;
			yield return wf;
		}
	}
	public void CtrlCornerBlink(){
		StartCoroutine(CornerBlink());
	}
	/// <summary>
	/// Same reveal as Blink, but for the second child, which holds the corner marks.
	/// </summary>
	IEnumerator CornerBlink(){
		yield return new WaitForSeconds(0.1f);
		Transform trp=transform.GetChild(1);
		int childCount=trp.childCount;
		float p=0;
		float _a=0;
		WaitForSeconds wf=new WaitForSeconds(0.4f);
		for(int i=0;i<childCount;i++){
			Image img=trp.GetChild(i).GetComponent<Image>();
			img.enabled=true;
			yield return wf;
		}
	}
	void OnDisable(){
		StopAllCoroutines();
	}
}
