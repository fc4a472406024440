/*
 * Builds and animates an arithmetic question panel. TInit draws a row of sprites reading max,
 * sign, min, equal, then three answer clouds, and starts CtrlMove. CtrlMove slides the panel from
 * initPos to targetPos and enables the clouds' colliders when it lands at y 100. CtrlRightAnswer
 * flies a chosen object to a fixed spot and then either replays the slide or waits. ResetNum
 * reuses the "caculate" and "answPar" children that TInit made, so Init must run first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class CACalculate : MonoBehaviour
{
    [HideInInspector]public Vector3 initPos = Vector3.zero;
    /// <summary>
    /// Where Move ends; a y of exactly 100 is what makes Move enable the answer colliders on
    /// arrival.
    /// </summary>
    [HideInInspector]public Vector3 targetPos = new Vector3(0, 100, 0);
    /// <summary>
    /// Set by TInit and again by ResetNum: max + min for an addition, max - min for a subtraction.
    /// </summary>
    [HideInInspector]public int rightAnswer;

    public void Init()
	{
		initPos = transform.localPosition;
		StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		Transform calPar = UguiMaker.newGameObject("caculate",transform).transform;
		UguiMaker.InitGameObj(calPar.gameObject,transform,"caculate",Vector3.zero,Vector3.one);
		Color32 c = new Color32(106,9,2,255);
		List<int> numlist = Common.GetMutexValue(1,8,2);
		int max = numlist[0];
		int min = numlist[0];
		for (int i = 0; i < numlist.Count; i++)
		{
			if(max < numlist[i])
			{
				max = numlist[i];
			}
			if(min > numlist[i])
			{
				min = numlist[i];
			}
		}
		string pmsign = "add";
		// The larger value is always written first, and a sum above 8 switches to subtraction. For
		// example, values 3 and 7 sum to 10, giving 7 - 3 with answer 4, while 2 and 5 give 5 + 2
		// = 7.
		if(max+min > 8)
		{
			pmsign = "minus";
		}
		string equ = "equal";
		Vector3[] pos = new Vector3[4]{new Vector3(-80, 105, 0),new Vector3(0, 105, 0),new Vector3(80, 105, 0),new Vector3(180, 105, 0)};
		string[] cList = new string[]{max.ToString(),pmsign,min.ToString(),equ};
		Image num = null;
		Vector3 _sc = new Vector3(1.8f,2f,0);
		for (int i = 0; i < cList.Length; i++) 
		{
			_sc = Vector3.one;
			// Even slots, the two numbers, are stretched and tinted dark red; odd slots, the sign
			// and the equal mark, stay white at unit scale.
			if(i%2 == 0)
			{
				_sc = new Vector3(1.8f,2f,0);
				c = new Color32(106,9,2,255);
			}
			else
			{
				c = new Color32(255,255,255,255);
			}
			num = UguiMaker.newImage("",calPar,"canyonadventure_sprite",cList[i],false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject,calPar,cList[i],pos[i],_sc);
			num.color = c;
		}

		yield return new WaitForSeconds(0.1f);

		rightAnswer = 0;
		if(pmsign == "add")
		{
			rightAnswer = max + min;
		}
		else
		{
			rightAnswer = max - min;
		}
		Transform aPar = UguiMaker.newGameObject("answPar",transform).transform;
		UguiMaker.InitGameObj(aPar.gameObject,transform,"answPar",new Vector3(0,-40,0),Vector3.one);
		pos = new Vector3[3]{new Vector3(-140, 10, 0),new Vector3(70, 10, 0),new Vector3(280, 10, 0)};
		List<int> numList = new List<int>();
		// The three choices are consecutive, rightAnswer - 1 through rightAnswer + 1, so answer 4
		// gives 3, 4, 5; the first list is cleared and reused to hold them.
		int temp = rightAnswer-1;
		numlist.Clear();
		for (int i = 0; i < 3; i++) 
		{
			numlist.Add(temp++);
		}
		yield return new WaitForSeconds(0.1f);
		numlist = Common.BreakRank(numlist);
		Image numCloud = null;
		for (int i = 0; i < 3; i++) 
		{
			numCloud = UguiMaker.newImage("",aPar,"canyonadventure_sprite","numCloud",false,LoadResourcesEnum.Ab);
			// Each cloud's name is its number. Its collider matches the image size but starts
			// disabled, and it is turned on only by YesBox when Move ends at y 100.
			UguiMaker.InitGameObj(numCloud.gameObject,aPar,numlist[i]+"",pos[i],Vector3.one);
			BoxCollider b = numCloud.gameObject.AddComponent<BoxCollider>();
			b.center = Vector3.zero;
			b.size = numCloud.rectTransform.sizeDelta;
			b.enabled = false;


			numCloud.gameObject.layer = 10;

			num = UguiMaker.newImage("",numCloud.transform,"canyonadventure_sprite",numlist[i].ToString(),false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject,numCloud.transform,numlist[i].ToString(),Vector3.zero,Vector3.one*2);
			num.color = new Color32(106,9,2,255);

		}

		yield return new WaitForSeconds(1);
		CtrlMove();
	}

	public void CtrlMove()
	{
		StartCoroutine(Move());
	}
	IEnumerator Move()
    {
		yield return new WaitForSeconds(0.2f);
		CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("out",1);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		float p = 0;
		// Sine ease-out: i steps by 0.08 every 0.01 s, so p rises fast and then slows towards 1.
		// The assignment after the loop snaps exactly to targetPos.
		for (float i = 0; i <= 1; i += 0.08f)
        {
			p = Mathf.Sin(Mathf.PI/2*i);
            transform.localPosition = Vector3.Lerp(initPos,targetPos,p);
			yield return wf;
        }
		transform.localPosition = targetPos;
		if(targetPos.y == 100)
		{
			YesBox();
		}
    }

	#region 点击正确答案

	public void CtrlRightAnswer(Transform _mselect,bool _isMove = true,bool _isReset = true)
	{
		StartCoroutine(RightAnswer(_mselect,_isMove,_isReset));
	}
	IEnumerator RightAnswer(Transform _mselect,bool _isMove = true,bool _isReset = true)
	{
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		float p = 0;
		Vector3 _init = _mselect.localPosition;
		Vector3 _tar = new Vector3(260,145,0);
		for (float i = 0; i <= 1; i += 0.08f)
        {
			p = Mathf.Sin(Mathf.PI/2*i);
            _mselect.localPosition = Vector3.Lerp(_init,_tar,p);
			yield return wf;
        }
		_mselect.localPosition = _tar;
		// GetComponentInChildren checks the object itself first, so an object carrying its own
		// Image hides that one.
		Image img = _mselect.GetComponentInChildren<Image>();
		img.enabled = false;
		// With _isMove, the panel replays its slide after 1.5 s and the object is put back 0.5 s
		// later. Otherwise it stays hidden at the target for 5 s and is restored only when
		// _isReset is true.
		if(_isMove)
		{
			yield return new WaitForSeconds(1.5f);
			CtrlMove();
			yield return new WaitForSeconds(0.5f);
			img.enabled = true;
			_mselect.localPosition = _init;
		}
		else
		{
			yield return new WaitForSeconds(5);
			if(_isReset)
			{
				_mselect.localPosition = _init;
				img.enabled = true;
			}
		}
	}
	#endregion

	public void CtrlResetNum(int _id)
	{
		StartCoroutine(ResetNum(_id));
	}
	IEnumerator ResetNum(int _id)
	{
		yield return new WaitForSeconds(2.5f);

		// Children 0, 1 and 2 of "caculate" are the first number, the sign and the second number;
		// the equal mark is left as it is.
		Transform cal = transform.Find("caculate");
		List<int> numlist = Common.GetMutexValue(1,8,2);
		int max = numlist[0];
		int min = numlist[0];
		for (int i = 0; i < numlist.Count; i++)
		{
			if(max < numlist[i])
			{
				max = numlist[i];
			}
			if(min > numlist[i])
			{
				min = numlist[i];
			}
		}
		string pmsign = "add";
		if(max+min > 8)
		{
			pmsign = "minus";
		}
		string equ = "equal";
		Sprite spn1 = ResManager.GetSprite("canyonadventure_sprite",max.ToString(),LoadResourcesEnum.Ab);
		Image img = cal.GetChild(0).GetComponent<Image>();
		img.sprite = spn1;
		img.SetNativeSize();

		Sprite am = ResManager.GetSprite("canyonadventure_sprite",pmsign,LoadResourcesEnum.Ab);
		img = cal.GetChild(1).GetComponent<Image>();
		img.sprite = am;
		img.SetNativeSize();

		Sprite spn2 = ResManager.GetSprite("canyonadventure_sprite",min.ToString(),LoadResourcesEnum.Ab);
		img = cal.GetChild(2).GetComponent<Image>();
		img.sprite = spn2;
		img.SetNativeSize();

		rightAnswer = 0;
		if(pmsign == "add")
		{
			rightAnswer = max + min;
		}
		else
		{
			rightAnswer = max - min;
		}
		List<int> numList = new List<int>();
		int temp = rightAnswer-1;
		numlist.Clear();
		for (int i = 0; i < 3; i++) 
		{
			numlist.Add(temp++);
		}
		numlist = Common.BreakRank(numlist);
		Transform asPar = transform.Find("answPar");
		Transform tr = null;
		// The loop walks every child of answPar but indexes the three-entry numlist, so answPar
		// must hold exactly the three clouds. Both each cloud and its digit child are renamed to
		// the new value.
		for (int i = 0; i < asPar.childCount; i++) 
		{
			tr = asPar.GetChild(i);
			tr.name =  numlist[i]+"";
			tr = tr.GetChild(0);
			tr.name = numlist[i].ToString();
			Image numCloud = tr.GetComponent<Image>();
			numCloud.sprite = ResManager.GetSprite("canyonadventure_sprite",numlist[i].ToString(),LoadResourcesEnum.Ab);
			numCloud.SetNativeSize();
		}

		yield return new WaitForSeconds(1);
		// The panel jumps up to y 630 and then slides down to y 100. For _id above 3, both ends
		// move to x 1734, so _id 4 drops the panel at x 1734 instead of 0.
		transform.localPosition = new Vector3(0,630,0);
		initPos = new Vector3(0,630,0);
		if(_id>3)
		{
			initPos.x = 1734;
		}
		targetPos = new Vector3(0,100,0);
		if(_id>3)
		{
			targetPos.x = 1734;
		}
		yield return new WaitForSeconds(0.1f);
		CtrlMove();
	}

	public void NoBox()
	{
		// GetComponentsInChildren includes this object and skips inactive children.
		BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < bcs.Length; i++)
		{
			bcs[i].enabled = false;
		}
	}
	public void YesBox()
	{
		BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < bcs.Length; i++)
		{
			bcs[i].enabled = true;
		}
	}
}
