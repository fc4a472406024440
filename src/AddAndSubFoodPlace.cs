/*
 * Lays out a number of static food images at fixed slots, which differ for each place id. setData
 * stores the id and count, builds the slot list and the scale, and then creates one image per
 * count, named "food_0" upward.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class AddAndSubFoodPlace : MonoBehaviour
{
    /// <summary>
    /// Starts at 0.3, but setFoodsPos sets it to 0.5 before any image is made, so placed food
    /// always gets 0.5.
    /// </summary>
    float scale = 0.3f;


    int mID { get; set; }

    int mMarkNum { get; set; }//食物的数量

    void Start()
    {

    }

    void Update()
    {

    }

    List<Vector3> foodsPos { get; set; }

    public void setData(int _id, int _num, string foodsSprite, bool _isCreateFood = true)
    {
        mID = _id;
        // Must run before the loop, since it fills foodsPos and sets the scale. Ids other than 1,
        // 2 and 3 leave foodsPos unset.
        setFoodsPos();
        mMarkNum = _num;
        if (_isCreateFood)
        {
            // Each id defines nine slots, so _num must be 9 or fewer to stay inside foodsPos.
            for (int i = 0; i < mMarkNum; i++)
            {
                Image img = UguiMaker.newImage("food_" + i, transform, "addandsub_sprite", foodsSprite);
                img.transform.localScale = Vector3.one * scale;
                img.transform.localPosition = foodsPos[i];
            }
        }

    }

    void setFoodsPos()
    {
        scale = 0.5f;
        switch (mID)
        {
            // Ids 1 and 2 use the same slot pattern, with id 2 shifted 252 units to the right. Id
            // 3 has its own pattern on the right side.
            case 1:
                List<Vector3> listpos1 = new List<Vector3>();
                listpos1.Add(new Vector3(-378, -119, 0));
                listpos1.Add(new Vector3(-326, -107, 0));
                listpos1.Add(new Vector3(-436, -119, 0));

                listpos1.Add(new Vector3(-356, -154, 0));
                listpos1.Add(new Vector3(-303, -145, 0));
                listpos1.Add(new Vector3(-410, -154, 0));

                listpos1.Add(new Vector3(-461, -157, 0));
                listpos1.Add(new Vector3(-387, -182, 0));
                listpos1.Add(new Vector3(-322, -182, 0));

                foodsPos = listpos1;
                break;
            case 2:
                List<Vector3> listpos2 = new List<Vector3>();
                listpos2.Add(new Vector3(-126, -119, 0));
                listpos2.Add(new Vector3(-74, -107, 0));
                listpos2.Add(new Vector3(-184, -119, 0));

                listpos2.Add(new Vector3(-104, -154, 0));
                listpos2.Add(new Vector3(-51, -145, 0));
                listpos2.Add(new Vector3(-158, -154, 0));

                listpos2.Add(new Vector3(-209, -157, 0));
                listpos2.Add(new Vector3(-135, -182, 0));
                listpos2.Add(new Vector3(-70, -182, 0));

                foodsPos = listpos2;
                break;
            case 3:
                scale = 0.5f;
                List<Vector3> listpos3 = new List<Vector3>();
                listpos3.Add(new Vector3(294, -148, 0));
                listpos3.Add(new Vector3(215, -140, 0));
                listpos3.Add(new Vector3(376, -136, 0));

                listpos3.Add(new Vector3(257, -108, 0));
                listpos3.Add(new Vector3(248, -185, 0));
                listpos3.Add(new Vector3(327, -100, 0));

                listpos3.Add(new Vector3(345, -180, 0));
                listpos3.Add(new Vector3(143, -126, 0));
                listpos3.Add(new Vector3(167, -171, 0));

                foodsPos = listpos3;
                break;
        }


    }
}
