/*
 * Sets up a desk that shows up to ten food images and animates them growing in and flying away to
 * a fixed point. setData must run first because it creates the background, the shuffled food ids
 * and the foodContain parent that every other method reads. showFoods, addFood and droFood change
 * how many food images sit under foodContain, with mNum tracking that count. foodToMouth then
 * starts one TToMouth coroutine for each of those images, and the target point depends on the flag
 * that showFoods stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PullingRadishDesk : MonoBehaviour
{


    /// <summary>
    /// Fixed slot positions, one per food; the food with child index i always sits at FoodPoss[i],
    /// so the count must stay at ten or fewer.
    /// </summary>
    List<Vector3> FoodPoss = new List<Vector3>() {
new Vector3(-78 ,121 ,0) ,
new Vector3(-1 ,123 ,0) ,
new Vector3(72 ,137 ,0) ,
new Vector3(-135 ,86 ,0) ,
new Vector3(-52 ,86 ,0) ,
new Vector3(48 ,95 ,0) ,
new Vector3(146 ,118 ,0) ,
new Vector3(-17 ,53 ,0) ,
new Vector3(129 ,69 ,0) ,
new Vector3(75 ,50 ,0)};



    public int mNum { get; set; }
    public int MID { get; set; }
    /// <summary>
    /// The ids 1 to 10 after Common.BreakRank; slot i shows the sprite "food_" + foodIDs[i].
    /// </summary>
    List<int> foodIDs { get; set; }
    GameObject foodContain { get; set; }



    void Start()
    {

    }

    void Update()
    {

    }



    public void setData(int _num, int _id)
    {
        mNum = _num;
        MID = _id;
        RawImage mBg = UguiMaker.newRawImage("bg", transform, "pullingradish_texture", "treedesk", true);
        mBg.transform.localScale = Vector3.one * 0.9f;
        List<int> idArr = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        // Assigned before foodContain is made; both must exist before showFoods or addFood runs.
        foodIDs = Common.BreakRank(idArr);


        foodContain = UguiMaker.newGameObject("foodContain",transform);
    }


    public bool mIsHight { get; set; }
    public void showFoods(bool _isHight = false) {
        mIsHight = _isHight;
        Vector3 startPos = new Vector3(-77, 139, 0);
        // Builds mNum foods from index 0, so calling it twice would add duplicates on top of the
        // existing children.
        for (int i = 0; i < mNum; i++)
        {
            Image mFood = UguiMaker.newImage("food_" + i, foodContain.transform, "pullingradish_sprite", "food_" + foodIDs[i], true, LoadResourcesEnum.Ab);
            mFood.transform.localPosition = FoodPoss[i];
            StartCoroutine(TScaleFood(mFood));
        }
    }


    IEnumerator TScaleFood(Image food)
    {
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        // Steps of 0.1 take about ten frames of at least 0.01 s each; float accumulation may stop
        // short of 1, hence the final assignment.
        for (float i = 0; i < 1; i += 0.1f)
        {
            food.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }

        food.transform.localScale = endScale;
    }


    public void addFood()
    {
        // The current child count is the next free slot, e.g. with 3 foods the new one takes
        // FoodPoss[3].
        int idx = foodContain.transform.childCount;


        Image mFood = UguiMaker.newImage("food_" + idx, foodContain.transform, "pullingradish_sprite", "food_" + foodIDs[idx], true, LoadResourcesEnum.Ab);
        mFood.transform.localPosition = FoodPoss[idx];
        StartCoroutine(TScaleFood(mFood));        
        mNum++;
    }

    public void droFood()
    {
        int idx = foodContain.transform.childCount - 1;
        // Destroy takes effect at the end of the frame, so childCount does not drop until then.
        Destroy(foodContain.transform.GetChild(idx).gameObject);
        mNum--;
    }

    public void foodToMouth()
    {
        // Reads children by index up to mNum, so mNum must match the number of children.
        for (int i = 0; i < mNum; i++)
        {
            Image mFood = foodContain.transform.GetChild(i).gameObject.GetComponent<Image>();
            StartCoroutine(TToMouth(mFood));
        }
    }

   

    IEnumerator TToMouth(Image food)
    {
        Vector3 pos1 = food.transform.localPosition;
        Vector3 pos2 = new Vector3(-20, 265, 0);

        // Set by showFoods; the raised target (-20, 280) replaces (-20, 265).
        if (mIsHight) {
            pos2 = new Vector3(-20, 280, 0);
        }
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = Vector3.zero;
        // Half the step size of TScaleFood, so the shrink-and-move takes about twenty steps.
        for (float i = 0; i < 1; i += 0.05f)
        {
            food.transform.localScale = Vector3.Lerp(scale1,scale2, i);
            food.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }

        food.transform.localScale = scale2;
        food.transform.localPosition = pos2;
    }

  


}
