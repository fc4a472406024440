/*
 * Draws a group of 1 to 10 fruit images at preset local layouts. Each image gets its own 100 by
 * 100 collider, and mNum keeps the count. setData takes the sprite order from Common.BreakRank
 * applied to ids 1 to 6, then places each image at the matching getPoss position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ClassifyFruitGroup : MonoBehaviour {

    public int mNum { get; set; }
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    //设置数量与坐标
    public void setData(int _num) {

        // Fruit ids cycle with i % 6. With 8 fruit, images 6 and 7 reuse nums[0] and nums[1], so
        // an id repeats only when the count is above 6.
        List<int> nums = Common.BreakRank<int>(new List<int> {1, 2, 3, 4, 5, 6 });
        mNum = _num;
        // A count outside 1 to 10 makes getPoss return null. Only a count of 0 or less still runs
        // safely, because the loop body then never executes.
        List<Vector3> listPoss = getPoss(mNum);
        for (int i = 0; i < mNum; i++) {
            string name = "fruit_" + nums[(i % 6)];
            Image goods = UguiMaker.newImage(name, transform, "classifyfruit_sprite", name, true, LoadResourcesEnum.Ab);
            goods.transform.localPosition = listPoss[i];
            BoxCollider2D boxC = goods.gameObject.AddComponent<BoxCollider2D>();
            boxC.size = new Vector2(100, 100);

        }
    }

    /// <summary>
    /// Returns one position per fruit for counts 1 to 10, in the order the images are placed. Any
    /// other count falls through the switch and returns null.
    /// </summary>
    List<Vector3> getPoss(int num) {
        List<Vector3> listPoss = null;
        switch (num) {
            case 1:
                listPoss = new List<Vector3>() {
                    new Vector3(0, 0,0),
                };
                break;
            case 2:
                listPoss = new List<Vector3> {
                     new Vector3(-41, 0,0),
                     new Vector3(41, 0,0),
                };
                break;
            // Three fruit: two at y -24 and one above at (11, 56).
            case 3:
                listPoss = new List<Vector3> {
                     new Vector3(-52, -24,0),
                     new Vector3(52, -24,0),
                     new Vector3(11, 56,0),
                };
                break;
            // Four fruit: a two-by-two grid 82 wide.
            case 4:
                listPoss = new List<Vector3> {
                     new Vector3(-41, -24,0),
                     new Vector3(41, -24,0),
                     new Vector3(-41, 56,0),
                     new Vector3(41, 56,0),
                };
                break;
            // Five fruit: three on the lower row and two above them.
            case 5:
                listPoss = new List<Vector3> {
                     new Vector3(-83, -34,0),
                     new Vector3(13, -30,0),
                     new Vector3(102, -37,0),
                     new Vector3(-26, 48,0),
                     new Vector3(63, 53,0),
                };
                break;
            // Six fruit: two rows of three at x -98, -16 and 47.
            case 6:
                listPoss = new List<Vector3> {
                     new Vector3(-98, -24,0),
                     new Vector3(-16, -24,0),
                     new Vector3(47, -24,0),

                     new Vector3(-98, 56,0),
                     new Vector3(-16, 56,0),
                     new Vector3(47, 56,0),
                };
                break;
            // Seven fruit: two rows of three, plus one on top at (0, 128).
            case 7:
                listPoss = new List<Vector3> {
                     new Vector3(-98, -24,0),
                     new Vector3(-4, -28,0),
                     new Vector3(77, -28,0),

                     new Vector3(-96, 47,0),
                     new Vector3(-1, 54,0),
                     new Vector3(95, 56,0),

                     new Vector3(0, 128,0),
                };
                break;
            // Eight fruit: two rows of three, plus a top row of two near y 138.
            case 8:
                listPoss = new List<Vector3> {
                     new Vector3(-98, -24,0),
                     new Vector3(-16, -24,0),
                     new Vector3(68, -26,0),

                     new Vector3(-98, 56,0),
                     new Vector3(-12, 58,0),
                     new Vector3(73, 56,0),

                     new Vector3(-59, 139,0),
                     new Vector3(33, 138,0),
                };
                break;
            // Nine fruit: the six-fruit grid with a third row at y 127.
            case 9:
                listPoss = new List<Vector3> {
                     new Vector3(-98, -24,0),
                     new Vector3(-16, -24,0),
                     new Vector3(47, -24,0),

                     new Vector3(-98, 56,0),
                     new Vector3(-16, 56,0),
                     new Vector3(47, 56,0),

                     new Vector3(-98, 127,0),
                     new Vector3(-16, 127,0),
                     new Vector3(47, 127,0),
                };
                break;
            // Ten fruit: rows of three, four and three, with the lowest row near y -60.
            case 10:
                listPoss = new List<Vector3> {
                     new Vector3(-110, -54,0),
                     new Vector3(-25, -67,0),
                     new Vector3(52, -69,0),

                     new Vector3(-135, -3,0),
                     new Vector3(-46, -3,0),
                     new Vector3(22, 8,0),
                     new Vector3(110, 11,0),

                     new Vector3(-85, 84,0),
                     new Vector3(6, 84,0),
                     new Vector3(94, 85,0),
                };
                break;
        }
        return listPoss;
    }
}
