/*
 * One slot that takes a flower. setData adds a half-transparent black highlight that starts
 * hidden, the slot sprite and a 134x112 box collider, and it keeps the row index as mRoad.
 * MmouseOver and MmouseOut show and hide the highlight. setFlower puts the new flower in place of
 * any flower held before, copies its number into mNum and grows it in from zero scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 单个花坑，用来接受花的
/// </summary>
public class MonsterBattleFlowerKeng : MonoBehaviour {


	void Start () {
	
	}

	void Update () {
	
	}
	public int mNum{get;set;}
	GameObject flowerContain{get;set;}
	
	public void MmouseOver()
	{
		bg.enabled = true;
	}
	public void MmouseOut()
	{
		bg.enabled = false;
	}
	
	UnityEngine.UI.Image bg{get;set;}
	
	public int mRoad{get;set;}
	
	public void setData(int _num,int _road)
	{
		mRoad = _road;
		bg = UguiMaker.newImage("bg",this.transform,"public","white",true,LoadResourcesEnum.Ab);
		bg.rectTransform.sizeDelta = new Vector2(142,114);
		Color bgcor = Color.black;
		bgcor.a = 0.5f;
		bg.color = bgcor;
		MmouseOut();
		UnityEngine.UI.Image st = UguiMaker.newImage("keng",this.transform,"monsterbattle_sprite","keng",true,LoadResourcesEnum.Ab);
		BoxCollider2D bc = this.gameObject.AddComponent<BoxCollider2D>();
		bc.size = new Vector2(134,112);
		
	}

	public void setFlower(MonsterBattleSpine flower)
	{
		if(null != flowerContain){
			// The earlier flower was parented under this container, so destroying the container
			// removes that flower as well.
			GameObject.Destroy(flowerContain);
		}
		flowerContain = UguiMaker.newGameObject("flowerContain",this.transform);
		mNum = flower.mNum;
		flower.transform.parent = flowerContain.transform;
		flower.transform.localPosition = new Vector3(0,-26,0);
		// The flower stays invisible until TPlant scales it up.
		flower.transform.localScale = Vector3.one*0;
		StartCoroutine(TPlant(flower));
	}
	
	IEnumerator TPlant(MonsterBattleSpine flower)
	{
		Vector3 startscale = Vector3.zero;
		Vector3 endsale = Vector3.one*0.5f;
		// The steps go by 0.1 with a 0.01 s wait between them, and the loop may stop short of full
		// size, so the end scale of 0.5 is set after the loop.
		for(float i=0;i<1;i=i+0.1f){
			flower.transform.localScale = Vector3.Lerp(startscale,endsale,i);
			yield return new WaitForSeconds(0.01f);
		}
		flower.transform.localScale = endsale;
	}

}
