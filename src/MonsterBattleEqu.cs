/*
 * Builds a row of three MonsterBattleFlowerKeng slots and checks whether the numbers planted in
 * them make a true equation. setData must run first: it picks the type from the index, shows the
 * matching type image and creates the slots. isFull and getEqState then read each slot's mNum.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 三个花坑 的设备
/// </summary>
public class MonsterBattleEqu : MonoBehaviour{
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	public List<MonsterBattleFlowerKeng> kengList = new List<MonsterBattleFlowerKeng>();
	public string mType{get;set;}
	int mID{get;set;}
	public void setData(int _index)
	{
	    mID = _index;
		// Index 0 or 1 gives "add" and anything higher gives "drog"; the same index is passed to
		// each slot as its road.
		if(mID < 2){
			mType = "add";
		}else{
			mType = "drog";
		}
		List<Vector3> posList;
		posList = new List<Vector3> ();
		posList.Add(new Vector3(-299,0,0));
		posList.Add(new Vector3(0,0,0));
		posList.Add(new Vector3(303,0,0));
		UnityEngine.UI.Image st = UguiMaker.newImage("typeImage",this.transform,"monsterbattle_sprite","type_"+mType,true,LoadResourcesEnum.Ab);
		for(int i=0; i<3; i++){
			MonsterBattleFlowerKeng keng = UguiMaker.newGameObject("equ_"+i,this.transform).AddComponent<MonsterBattleFlowerKeng>();
			// Each slot gets its position i and this row's mID.
			keng.setData(i,mID);
			keng.transform.localPosition = posList[i];
			kengList.Add(keng);
		}
	}

	public MonsterBattleFlowerKeng getFirstKeng()
	{
		return kengList[0];
	}
	public int getNum1()
	{
		return kengList[0].mNum;
	}
    public int getNum2()
    {
        return kengList[1].mNum;
    }
	
	public bool isFull()
	{
	    bool state = true;
	    for(int i=0;i<3;i++)
	    {
	        MonsterBattleFlowerKeng keng = kengList[i];
	        // A slot whose mNum is 0 counts as empty.
	        if(keng.mNum == 0)
	        {
	            state = false;
	            break;
	        }
	    }
		return state;
	}
	
	public bool getEqState()
	{
		bool state = false;
		bool isfull = isFull();
		if(isfull){
			if(mID < 2){
				// For example, slots holding 2, 3 and 5 pass here because 2 + 3 == 5.
				if(kengList[0].mNum+kengList[1].mNum == kengList[2].mNum){
					state = true;
				}
			}else{
				// For example, slots holding 5, 3 and 2 pass here because 5 - 3 == 2.
				if(kengList[0].mNum-kengList[1].mNum == kengList[2].mNum){
					state = true;
				}
			}
		}
		return state;
	}
}
