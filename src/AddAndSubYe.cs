/*
 * Builds one "ye" board: a background image plus a container holding up to nine food items, each
 * placed on one of nine fixed slot positions. setData must run first, because it fills the slot
 * table and creates the container that every other method reads. addFood then moves dropped foods
 * into the next free slot, scaleFood pulses every food in the container, and resetYePos animates
 * the items back onto their slots. Slot choice always follows the container's child order, so
 * child index i sits on slot i.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class AddAndSubYe : MonoBehaviour
{
    public int mFoodNum { get; set; }

    private List<AddAndSubFood> foods = new List<AddAndSubFood>();

    // Use this for initialization
    void Start ()
    {
        
    }
	
    // Update is called once per frame
    void Update ()
    {
        
    }

    #region fun

    /// <summary>
    /// Fills the nine slot positions as rows of three, four and two, from top to bottom. Slot i is
    /// where the container's i-th child is placed.
    /// </summary>
    private void setFoodsPos()
    {
        List<Vector3> lPos = new List<Vector3>();
        lPos.Add(new Vector3(-110, 73, 0));
        lPos.Add(new Vector3(-2, 77, 0));
        lPos.Add(new Vector3(112, 85, 0));

        lPos.Add(new Vector3(-164, 44, 0));
        lPos.Add(new Vector3(-81, 28, 0));
        lPos.Add(new Vector3(54, 34, 0));
        lPos.Add(new Vector3(159, 32, 0));

        lPos.Add(new Vector3(-13, -9, 0));
        lPos.Add(new Vector3(93, -11, 0));
        foodsPos = lPos;
    }
    List<Vector3> foodsPos { get; set; }
    GameObject foodContain { get; set; }
    /// <summary>
    /// _foodNum must be at most 9, since each food indexes foodsPos. When isShowFood is false, no
    /// foods are created and the background gets a 412 by 300 BoxCollider2D centred 60 units above
    /// its pivot instead.
    /// </summary>
    public void setData(int _index, int _foodNum,float _scale,bool isShowFood = true)
    {
        
        this.mFoodNum = _foodNum;
        setFoodsPos();
        RawImage bg = UguiMaker.newRawImage("yebg", this.transform, "addandsub_texture", "ye_1" , true);
        // The sprite name comes from the current level's foodId, so every food on this board uses
        // the same image.
        string lFoodSpName = "food_" + AddAndSubStr.mTransform.mGuanka.foodId + "_1";
        this.foodContain = UguiMaker.newGameObject("foodContain", this.transform);
        if (isShowFood)
        {
            for (int i = 0; i < this.mFoodNum; i++)
            {
                GameObject lFood = UguiMaker.newGameObject("food_" + i, this.foodContain.transform);
                AddAndSubFood lFc = lFood.AddComponent<AddAndSubFood>();
                // Position passed here is zero because the real slot position is set on the
                // transform right after.
                Vector3 lPos = new Vector3(0, 0, 0);
                lFc.setData( lFoodSpName, lPos,1, false, false);
                lFc.transform.localScale = Vector3.one * _scale;
                lFc.transform.localPosition = foodsPos[i];
                foods.Add(lFc);
            }
        }
        else
        {
            BoxCollider2D bc = bg.gameObject.AddComponent<BoxCollider2D>();
            bc.offset = new Vector2(0, 60);
            bc.size = new Vector2(412,300);
        }
        
    }

    /// <summary>
    /// Walks the foods list up to mFoodNum, so it only touches foods created by setData, not ones
    /// added later through addFood.
    /// </summary>
    public void setFoodScle(float _scale)
    {
        for (int i = 0; i < this.mFoodNum; i++)
        {
            AddAndSubFood lFc = foods[i];
            lFc.transform.localScale = Vector3.one*_scale;
        }
    }

    /// <summary>
    /// Counts the container's children, so foods moved in by addFood are included, unlike mFoodNum.
    /// </summary>
    public int getFoodNum()
    {
        int lNum = this.foodContain.transform.childCount;
        return lNum;
    }

    /// <summary>
    /// Returns false and leaves the food untouched when all nine slots are full. Otherwise the food
    /// is reparented and takes the slot whose index equals the current child count, e.g. with 4
    /// children it goes to foodsPos[4].
    /// </summary>
    public bool addFood(AddAndSubFood _food)
    {
        bool isAdd = true;
        int lNum = this.foodContain.transform.childCount;
        if(lNum >= 9)
        {
            isAdd = false;
        }
        else
        {
            
            Vector3 lPos = this.foodsPos[lNum];
            _food.transform.parent = this.foodContain.transform;
            _food.transform.localPosition = lPos;
            _food.transform.localScale = Vector3.one * 1.2f;
            _food.closeShadow();
        }
        
        return isAdd;
    }

    // 闪动当前的物件
    public void scaleFood()
    {
        int lNum = this.foodContain.transform.childCount;
        for (int i = 0; i < lNum; i++)
        {
            GameObject obj = this.foodContain.transform.GetChild(i).gameObject;
            AddAndSubFood lFood = obj.GetComponent<AddAndSubFood>();
            
            
            StartCoroutine(TScaleFood(lFood));
        }
    }


    /// <summary>
    /// Grows the food by 0.5 on each axis, then shrinks it back, in roughly twenty 0.05 lerp steps
    /// each way with a 0.01 s wait per step. The end scales are set exactly after each loop.
    /// </summary>
    IEnumerator TScaleFood(AddAndSubFood food)
    {
        Vector3 scale1 = food.transform.localScale;
        Vector3 scale2 = scale1 + Vector3.one * 0.5f;
        for (float j = 0; j < 1; j += 0.05f)
        {
            food.transform.localScale = Vector3.Lerp(scale1, scale2, j);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localScale = scale2;

        for (float j = 0; j < 1; j += 0.05f)
        {
            food.transform.localScale = Vector3.Lerp(scale2, scale1, j);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localScale = scale1;
    }

    /// <summary>
    /// The currently selected food (AddAndSubFood.gSelect) is skipped so that a dragged item is not
    /// pulled back to its slot.
    /// </summary>
    public void resetYePos()
    {
        int lNum = this.foodContain.transform.childCount;
        for (int i = 0; i < lNum; i++)
        {
            GameObject obj = this.foodContain.transform.GetChild(i).gameObject;
            AddAndSubFood lFood = obj.GetComponent<AddAndSubFood>();
            if(lFood != AddAndSubFood.gSelect)
            {
                StartCoroutine(TResetPos(lFood, foodsPos[i]));
            }
        }
    }

    IEnumerator TResetPos(AddAndSubFood food,Vector3 _pos2)
    {
        Vector3 pos1 = food.transform.localPosition;
        Vector3 pos2 = _pos2;
        for (float j = 0; j < 1; j += 0.05f)
        {
            food.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localPosition = pos2;
    }
    #endregion
}
