/*
 * Builds and animates one tappable numbered stone. Init must run first: it anchors the object,
 * creates a masked stone with number images and a wave, and hooks a button on the stone. Start
 * raises the stone into view, then hands off to an endless bob. A tap reports the stone to
 * Within20_SeaAdventrueCtl and briefly lowers the resting position the bob reads. FallDown stops
 * these loops, sinks the stone, fades the wave and destroys the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Within20_SeaAdventrueStone : MonoBehaviour
{

	public RectTransform mRtran;

	public Image mStone;

	public Image mWave;

	public Image mMask;

	public int m_number;
	
	List<Image> mNums = new List<Image>();

	/// <summary>
	/// Resting spot of the stone inside the mask: TIdle bobs around it, TOnClk moves it and
	/// TFallDown sinks from it.
	/// </summary>
	public Vector2 mStonePos = new Vector2(0,-105);

	public void Init (int number)
	{
		m_number = number;
		//RootPanel
		mRtran = gameObject.GetComponent<RectTransform>();
		mRtran.anchorMin = new Vector2(1, 0.5f);
		mRtran.anchorMax = new Vector2(1, 0.5f);
		//MaskLay
		mMask = UguiMaker.newImage("mMask", this.transform, "seaadventrue_sprite", "stone_mask",false,LoadResourcesEnum.Ab);
		// The mask sprite is hidden but still clips its children, so the stone is cut off at the
		// mask edge when it sits low (-125.5 at the start of TStart, -270 at the end of the fall).
		mMask.gameObject.AddComponent<Mask>().showMaskGraphic=false;
		mMask.rectTransform.anchoredPosition = new Vector2(0, 106.3f);
		//StoneLay
		mStone = UguiMaker.newImage("mStone", mMask.transform, "seaadventrue_sprite", "stone",true,LoadResourcesEnum.Ab);
		mStone.rectTransform.anchoredPosition = mStonePos;
		//WaveLay
		mWave = UguiMaker.newImage("mWave", this.transform, "seaadventrue_sprite", "stone_wave",false,LoadResourcesEnum.Ab);
		mWave.rectTransform.anchoredPosition = new Vector2(-2.87F, -35);
		//Number
		GameObject root = UguiMaker.newGameObject("Num", mStone.transform);
		root.transform.localScale = new Vector3(1.2f,1.2f,1f);
		mNums.Add(UguiMaker.newImage("1", root.transform, "public", "input0",false,LoadResourcesEnum.Ab));
		mNums.Add(UguiMaker.newImage("0", root.transform, "public", "input0",false,LoadResourcesEnum.Ab));
		mNums[0].color = new Color32(116,77,53,255);
		mNums[1].color = new Color32(116,77,53,255);
		Common.FlushImageNum(mNums, number, new Vector3(0, 13), "public", "input");
		//add onclick
		var btn = mStone.gameObject.AddComponent<Button>();
		btn.transition = Selectable.Transition.None;
		btn.onClick.AddListener(OnClk);

	}

	void Start()
	{
		StartCoroutine(TStart());
	}


	IEnumerator TStart()
	{
		float ratio = 0;
		for(float i=0; i<1; i+=0.05f){
			// Sine easing fast at first: i=0.5 gives ratio of about 0.71, so the stone has already
			// covered about 14.5 of its 20.5 units.
			ratio =Mathf.Sin(Mathf.PI*0.5f*i);
			mStone.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(0,-125.5f),mStonePos,ratio);
			mWave.color = Color32.Lerp(new Color32(255,255,255,00),Color.white,ratio);
			yield return new WaitForSeconds(0.01f);
		}
		mWave.color = Color.white;
		StartCoroutine("TIdle");
	}


	IEnumerator TIdle()
	{
		float rad = 0;
		while(true){
			// mStonePos is read on every step, so TOnClk's changes show through the bob. rad grows
			// 0.1 per 0.05 s wait, so one cycle takes at least about 3.1 s.
			mStone.rectTransform.anchoredPosition = mStonePos+new Vector2(0,Mathf.Sin(rad)*4);
			yield return new WaitForSeconds(0.05f);
			rad = rad+0.1f;
		}
	}


	void OnClk()
	{
		Within20_SeaAdventrueCtl.instance.callbackOnClk(this);

		StartCoroutine(TOnClk());
	}

	IEnumerator TOnClk()
	{
		for(float i=0; i<1; i+=0.05f){
			// The offset runs from sin(-π/2)=-1 at i=0 toward 0, so the rest y drops to -115 and
			// eases back (i=0.5 gives about -112.1).
			mStonePos = new Vector2(0,-105) + new Vector2(0,Mathf.Sin(Mathf.PI*0.5f*i-Mathf.PI*0.5f)*10);
			yield return new WaitForSeconds(0.01f);
		}
		mStonePos = new Vector2(0,-105);
	}

	public void StopAll()
	{
		StopAllCoroutines();
	}

	public void KillBtn()
	{
		if(null!=mStone.GetComponent<Button>()){
			mStone.GetComponent<Button>().enabled=false;
		}
	}

	public void KillNum()
	{
		for(int i=0;i<mNums.Count;i++)
		{
			if(null!=mNums[i])
			{
				GameObject.Destroy(mNums[i].gameObject);
			}
		}
	}

	public void FallDown()
	{
		StopAll();
		StartCoroutine(TFallDown());
	}

	IEnumerator TFallDown()
	{
		Vector2 pos0 = mStonePos;
		Vector2 pos1 = new Vector2(mStonePos.x,-270);
		for(float i=0; i<1; i+=0.02f){
			mStone.rectTransform.anchoredPosition = Vector2.Lerp(pos0,pos1,i);
			// Doubling i fades the wave out during the first half of the fall, since Color.Lerp
			// clamps t at 1.
			mWave.color = Color.Lerp(new Color(1,1,1,1),new Color(1,1,1,0),i*2);
			yield return new WaitForSeconds(0.01f);
		}
		mStone.rectTransform.anchoredPosition = pos1;
		mWave.color = new Color(1,1,1,0);
		yield return new WaitForSeconds(0.1f);
		Destroy(this.gameObject);
	}

}
