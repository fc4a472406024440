/*
 * A clickable answer slot for a two-digit number. Init waits 0.1s, adds a Button, creates two
 * hidden digit images and eases the slot from initPos to tarPos. Clicking it registers the slot as
 * mSelectNum on QuadrangleCtrl.gInstanse.QR1, hides the hint hand, plays a tip chosen by sibling
 * index and opens InputToolCtl beside it. FlushNum then writes the entered value: it stores the
 * value in check, renames the object and shows one or two digit sprites from QR1.spList. CtrlShake
 * wobbles the slot and blocks clicks while it does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuadrangleCaculate : MonoBehaviour
{
	/// <summary>
	/// Value last given to FlushNum; -1 means no number has been entered.
	/// </summary>
	public int check=-1;

	int num;

	RectTransform mRtran;

	Button mBg;
	[HideInInspector]
	public Vector3 initPos=Vector3.zero;

	[HideInInspector]
	public Vector3 tarPos=Vector3.zero;

	Vector3 pos0=new Vector3(-17,0,0);
	Vector3 pos1=new Vector3(-87,0,0);

	Image img{
		get;set;
	}
	Image numImg1{
		get;set;
	}
	Image numImg2{
		get;set;
	}
	void OnEnable(){
		if(img==null){
			img=GetComponent<Image>();
		}
	}
	public void Init(){
		StartCoroutine(TInit());
	}
	IEnumerator TInit(){
		yield return new WaitForSeconds(0.1f);

		mRtran=this.gameObject.GetComponent<RectTransform>();

		mBg=this.gameObject.AddComponent<Button>();
		mBg.image.color=new Color32(239,255,208,255);
		mBg.onClick.AddListener(OnClkBtn);

		// Restores the two-digit offsets, because FlushNum can overwrite these fields for
		// non-Chinese layouts.
		pos0=new Vector3(-17,0,0);
		pos1=new Vector3(-87,0,0);


		// The tens and ones digits of num name the first sprites; both images stay hidden until
		// FlushNum swaps their sprites.
		int _num=num/10;
		numImg1=UguiMaker.newImage(string.Empty,this.transform,"quadrangle_sprite",_num.ToString());
		UguiMaker.InitGameObj(numImg1.gameObject,this.transform,_num.ToString(),pos0,new Vector3(1.8f,2,0));

		numImg1.enabled=false;


		_num=num%10;
		numImg2=UguiMaker.newImage(string.Empty,this.transform,"quadrangle_sprite",_num.ToString());
		UguiMaker.InitGameObj(numImg2.gameObject,this.transform,_num.ToString(),pos1,new Vector3(1.8f,2,0));

		numImg2.enabled=false;
		CtrlMove();
	}
	public void CtrlMove(){
		StartCoroutine(Move());
	}
	IEnumerator Move(){
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 _init=initPos;
		Vector3 _tar=tarPos;
		float p=0;
		for(float i=0;i<1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI*0.5f*i);
			transform.localPosition=Vector3.Lerp(_init,_tar,p);
			yield return wf;
		}
		transform.localPosition=_tar;
	}
	bool isShake;
	public void CtrlShake(){
		// isShake stops a second wobble from starting while one is already running.
		if (!isShake) {
			StartCoroutine (Shake ());
		}
	}
	/// <summary>
	/// Rocks the slot about z by 10·sin(4πi), which is two full swings over the loop. For example,
	/// i = 0.08 gives about 8.4°. Raycasts are off for the whole wobble, so it can't be clicked.
	/// Afterwards the rotation is set to zero rather than to the angle it had before.
	/// </summary>
	IEnumerator Shake(){
		img.raycastTarget = false;
		isShake=true;
		yield return new WaitForSeconds(0.1f);
		float p=0;
		WaitForSeconds wf=new WaitForSeconds(0.01f);
		Vector3 initEular=transform.localEulerAngles;
		float A=10;
		for(float i=0;i<=1;i+=0.08f){
			p=Mathf.Sin(Mathf.PI*2*2.0f*i);
			initEular.z=A*p;
			transform.localEulerAngles=initEular;
			yield return wf;
		}
		transform.localEulerAngles=Vector3.zero;
		img.raycastTarget = true;
		isShake = false;
	}

	public void OnClkBtn(){
		QuadrangleCtrl.gInstanse.QR1.mSelectNum=this;

		Transform handTran=transform.parent.parent.Find("hand");
		if(handTran!=null&&handTran.gameObject.activeSelf){
			handTran.gameObject.SetActive(false);
		}
		if(transform.GetSiblingIndex()==1){
			QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("game-tips3-4-1-3"+ApkInfo.GetTipsLastName(),1);
		}else{
			QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("game-tips3-4-1-4"+ApkInfo.GetTipsLastName(),1);
		}
		
		// A slot on the right side opens the input tool to its left, and a slot on the left opens
		// it to its right. The position is the slot's offset plus its grandparent's offset.
		if(transform.localPosition.x>0){
			InputToolCtl.Show(transform.localPosition+transform.parent.parent.localPosition+new Vector3(-130,-60,0),SideEnum.left,0.5f);
		}else{
			InputToolCtl.Show(transform.localPosition+transform.parent.parent.localPosition+new Vector3(130,-60,0),SideEnum.right,0.5f);
		}
	}

	/// <summary>
	/// For example, 23 puts spList[2] in numImg1 at pos1 and spList[3] in numImg2 at pos0. With the
	/// default offsets (-87 and -17) the tens digit sits to the left. Non-Chinese layouts move both
	/// digits further left, and the slot at sibling index 1 is moved 20 units back to the right.
	/// These values stay in the fields for later calls. A value under 10 shows only numImg1.
	/// </summary>
	public void FlushNum(int _number){
		numImg1.enabled=false;
		numImg2.enabled=false;

		check=_number;
		if(_number>=10){
			if(!ApkInfo.IsChinese()){
				pos1 =new Vector3(-130,0,0);
				pos0=new Vector3(-60,0,0);
				if(transform.GetSiblingIndex()==1){
					pos1=new Vector3(-110,0,0);
					pos0=new Vector3(-40,0,0);
				}
			}

			int t=_number/10;
			Sprite sp=QuadrangleCtrl.gInstanse.QR1.spList[t];
			numImg1.sprite=sp;
			numImg1.rectTransform.anchoredPosition=pos1;
			numImg1.SetNativeSize();
			numImg1.name=t.ToString();

			t=_number%10;	
			Sprite sp2=QuadrangleCtrl.gInstanse.QR1.spList[t];
			numImg2.sprite=sp2;
			numImg2.rectTransform.anchoredPosition=pos0;
			numImg2.SetNativeSize();
			numImg2.name=t.ToString();
			numImg1.enabled=true;
			numImg2.enabled=true;
		}else{
			int k=_number%10;
			Sprite sp=QuadrangleCtrl.gInstanse.QR1.spList[k];
			numImg1.sprite=sp;
			Vector3 _pos=new Vector3(-50,0,0);
			if(!ApkInfo.IsChinese()){
				_pos=new Vector3(-90,0,0);
				if(transform.GetSiblingIndex()==1){
					_pos=new Vector3(-70,0,0);
				}
			}
			numImg1.rectTransform.anchoredPosition=_pos;
			numImg1.enabled=true;
			numImg1.SetNativeSize();
			numImg1.name=k.ToString();
		}
		name=_number.ToString();
	}
}
