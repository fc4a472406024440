/*
 * Shows a number as one or two digit sprites and can add a click collider with a grow-in
 * animation. CtrlBack returns the card to the parent and local position that Init recorded.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CACard : MonoBehaviour
{
	int _num = 0;
	[HideInInspector]public Vector3 backpos0 = Vector3.zero;
	[HideInInspector]public Transform backPar{get;set;}
	BoxCollider bc{get;set;}

	public void Init(int num,bool hasbox=false)
	{
		_num = num;
		backpos0 = transform.localPosition;
		backPar = transform.parent;
		StartCoroutine(TInit(hasbox));
	}

	IEnumerator TInit(bool hasbox=false)
	{
		yield return new WaitForSeconds(0.1f);
		// Two-digit values split into tens at x -30 and ones at x 20, so 14 shows 1 and 4;
		// anything below 10 is a single centred digit.
		if(_num >= 10)
		{
			int temp = _num/10;
			Vector3 pos0 = new Vector3(-30,0,0);
			Vector3 pos1 = new Vector3(20,0,0);
			Image num = UguiMaker.newImage("",transform,"canyonadventure_sprite",temp+"",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject,transform,temp+"",pos0,new Vector3(1.8f,2f,0));
			temp = _num%10;
			num = UguiMaker.newImage("",transform,"canyonadventure_sprite",temp+"",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject,transform,temp+"",pos1,new Vector3(1.8f,2f,0));
		}
		else
		{
			Image num = UguiMaker.newImage("",transform,"canyonadventure_sprite",_num+"",false,LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(num.gameObject,transform,_num+"",Vector3.zero,new Vector3(1.8f,2f,0));
		}
		RectTransform rt = GetComponent<RectTransform>();
		// Only cards with hasbox get the collider on layer 10 and scale in from 0 to 0.8; the
		// others sit at full scale.
		if(hasbox)
		{
			bc = gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = rt.sizeDelta;
			gameObject.layer = 10;
			CtrlScale();
		}
		else
        {
			transform.localScale = Vector3.one;
        }
	}

	private void CtrlScale()
    {
		StartCoroutine(Scale());
    }
	IEnumerator Scale()
	{
		yield return new WaitForSeconds(0.1f);
		Vector3 initS = Vector3.zero;
		Vector3 tarS = Vector3.one * 0.8f;
		float p = 0;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float i = 0; i <= 1; i += 0.08f)
        {
			p = Mathf.Sin(Mathf.PI/2*i);
            transform.localScale = Vector3.Lerp(Vector3.zero,tarS,p);
			yield return wf;
        }
		transform.localScale = tarS;
	}

	public void CtrlBack()
	{
		StartCoroutine(BackPos());
	}

	IEnumerator BackPos()
	{
		// bc is assigned only when Init ran with hasbox true, so CtrlBack works only on such
		// cards. The collider stays off while the card travels.
		bc.enabled = false;
		transform.SetParent(backPar);
		transform.localScale = Vector3.one * 0.8f;
		Vector3 dir = backpos0 - transform.localPosition;
		dir = Vector3.Normalize(dir);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 _init = transform.localPosition;
		float speed = 20;
		// Moves 20 units per 0.01 s tick along the initial direction and snaps to backpos0 once
		// within 20 units, so the last step cannot overshoot.
		while (true)
		{
			_init = _init + dir * speed;
			if(Vector3.Distance(backpos0,transform.localPosition) <= speed)
			{
				transform.localPosition = backpos0;
				break;
			}
			transform.localPosition = _init;
			yield return wf;
		}
		bc.enabled = true;
	}
}
