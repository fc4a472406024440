/*
 * Manages a pan that holds up to nine food items at fixed slot positions under a child container.
 * `init` has to run before `setData`, because `setData` parents food under that container and
 * reads the slot list that `init` builds. Food enters through `setData` at full size, through
 * `scaleFood` as extra items at 0.6, or through `addFood`. `scaleLine` and `scaleFood` pulse items
 * through `TScaleFood`, and `resetFoodPos` slides each child back to the slot matching its child
 * order. Only items made in `setData` enter `foods`, which `getFirstPos` and `addBox` read.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using DG;
using DG.Tweening;

public class AddAndSubPan : MonoBehaviour
{
    public int mId { get; set; }

    protected int mMarkNum { get; set; }

    protected List<AddAndSubFood> foods = new List<AddAndSubFood>();
    
    void Start()
    {
        
    }

    void Update()
    {

    }

    protected RawImage bg { get; set; }

    protected GameObject foodContain { get; set; }

    protected List<Vector3> foodsPos { get; set; }

    public void init(float _scale)
    {
        bg = UguiMaker.newRawImage("bg", this.transform, "addandsub_texture", "pan", true);
        foodContain = UguiMaker.newGameObject("foodContain", this.transform);
        setFoodsPos();
        this.transform.localScale = Vector3.one * _scale;
    }



    /// <summary>
    /// Nine slot positions in the pan's local space. A child with index i uses slot i, so any path
    /// that gives out slot nine or higher indexes past the list.
    /// </summary>
    protected void setFoodsPos()
    {
        List<Vector3> list = new List<Vector3>();
        list.Add(new Vector3(-71f, 96f, 0f));
        list.Add(new Vector3(30f, 103f, 0f));
        list.Add(new Vector3(109f, 76f, 0f));
        list.Add(new Vector3(-137f, 17f, 0f));
        list.Add(new Vector3(-27f, 15f, 0f));
        list.Add(new Vector3(70f, -8f, 0f));
        list.Add(new Vector3(162f, -15f, 0f));
        list.Add(new Vector3(-96f, -68f, 0f));
        list.Add(new Vector3(10f, -93f, 0f));
        foodsPos = list;
    }

    protected string mSprite { get; set; }

    protected float mScale { get; set; }

    /// <summary>
    /// `_foodNum` must be at most nine, since `foodsPos[i]` is read for each item; zero creates
    /// nothing and leaves `foods` empty.
    /// </summary>
    public void setData(int _id, int _foodNum,  float _scale)
    {
        mId = _id;
        mMarkNum = _foodNum;
        mScale = _scale;

        // The sprite name comes from the current level's food id, so every food on the pan shares
        // one picture.
        mSprite = "food_" + AddAndSubStr.mTransform.mGuanka.foodId + "_1";
        for (int i = 0; i < _foodNum; i++)
        {
            AddAndSubFood subfood = UguiMaker.newGameObject("food_" + i, foodContain.transform).AddComponent<AddAndSubFood>();
            Vector3 pos = foodsPos[i];
            subfood.setData(mSprite, pos, 1f, false, false);
            subfood.transform.localScale = Vector3.one * mScale;
            foods.Add(subfood);
        }
    }

    public void scaleLine()
    {
        int childNum = foodContain.transform.childCount;
        for (int i = 0; i < childNum; i++)
        {
            Transform tran = foodContain.transform.GetChild(i);
            AddAndSubFood food = tran.gameObject.GetComponent<AddAndSubFood>();
            if (food.mIsLine)
            {
                StartCoroutine(TScaleFood(food));
            }
        }
    }

    /// <summary>
    /// With `isCreateLine`, fills from the current child count up to `mMarkNum` with small line
    /// items. For example, 3 children and `mMarkNum` 5 create food_3 and food_4 at slots 3 and 4.
    /// All children are then pulsed, and the new items are not added to `foods`.
    /// </summary>
    public void scaleFood(bool isCreateLine)
    {
        int allNum = foodContain.transform.childCount;
        if (isCreateLine)
        {
            for (int i = allNum; i < mMarkNum; i++)
            {
                AddAndSubFood subfood = UguiMaker.newGameObject("food_" + i, foodContain.transform).AddComponent<AddAndSubFood>();
                Vector3 pos = foodsPos[i];
                subfood.setData(mSprite, pos, 0.6f, false, true);
                subfood.transform.localScale = Vector3.one * mScale;
            }
        }
        // Recounted so the items just created are pulsed too.
        allNum = foodContain.transform.childCount;

        for (int i = 0; i < allNum; i++)
        {
            Transform tran = foodContain.transform.GetChild(i);
            AddAndSubFood subfood = tran.gameObject.GetComponent<AddAndSubFood>();
            StartCoroutine(TScaleFood(subfood));
        }
    }

    /// <summary>
    /// Grows each axis by 0.3 over 20 steps, then shrinks back over 20 more, waiting at least 0.01
    /// s per step. A scale of 1 goes to 1.3 and back to 1. The assignments after each loop snap
    /// exactly, because t stops before reaching 1.
    /// </summary>
    IEnumerator TScaleFood(AddAndSubFood food)
    {
        Vector3 scale1 = food.transform.localScale;
        Vector3 scale2 = scale1 + (Vector3.one * 0.3f);
        for (float t = 0f; t < 1f; t += 0.05f)
        {
            food.transform.localScale = Vector3.Lerp(scale1, scale2, t);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localScale = scale2;

        for (float t = 0f; t < 1f; t += 0.05f)
        {
            food.transform.localScale = Vector3.Lerp(scale2, scale1, t);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localScale = scale1;
    }

    public Vector3 getFirstPos()
    {
        // Throws if `setData` created no food, because `foods` is then empty.
        return foods[0].transform.position;
    }

    public int getFoodNum()
    {
        // Counts every child, including line items and food added later, so it can exceed
        // `foods.Count`.
        return foodContain.transform.childCount;
    }

    public void resetFoodPos()
    {
        int allNum = foodContain.transform.childCount;

        for (int i = 0; i < allNum; i++)
        {
            Transform tran = foodContain.transform.GetChild(i);
            AddAndSubFood food = tran.gameObject.GetComponent<AddAndSubFood>();
            // Child order decides the slot, so a reparented or reordered child moves to the slot
            // for its new index.
            StartCoroutine(TResetPos(food, foodsPos[i]));
        }
    }

    IEnumerator TResetPos(AddAndSubFood food, Vector3 _pos2)
    {
        Vector3 pos1 = food.transform.localPosition;
        Vector3 pos2 = _pos2;
        for (float t = 0f; t < 1f; t += 0.05f)
        {
            food.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        food.transform.localPosition = pos2;
    }

    public void addBox()
    {
        for (int i = 0; i < foods.Count; i++)
        {
            AddAndSubFood food = foods[i];
            food.setBox();
        }
        BoxCollider2D box = this.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(460f, 300f);
    }

    /// <summary>
    /// The count is taken before reparenting, so the new food gets the next free slot: with 4
    /// children it lands at slot 4.
    /// </summary>
    public void addFood(AddAndSubFood food)
    {
        int allNum = foodContain.transform.childCount;
        food.transform.parent = foodContain.transform;
        Vector3 pos = foodsPos[allNum];
        food.resetDef(pos);
    }
}
