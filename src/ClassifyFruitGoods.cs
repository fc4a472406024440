/*
 * Shows a single fruit item. setData adds sprite "fruit_" + index and a collider: 70 by 70 for
 * type "move", 150 by 150 for any other type. setPos stores the resting position, moves the item
 * 300 units below it and starts TChow to slide it back up. gSelect is a static property shared by
 * all instances.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ClassifyFruitGoods : MonoBehaviour {

    public static ClassifyFruitGoods gSelect { get; set; }

    Vector3 defPos { get; set; }

    public int mIndex { get; set; }

    public string mType { get; set; }

    // Use this for initialization
    void Start () {
	    
	}

    // Update is called once per frame
    void Update () {
	    
	}

    public void setData(int _index, string _type) {

        mType = _type;
        mIndex = _index;
        Image goods = UguiMaker.newImage("fruit", transform, "classifyfruit_sprite", "fruit_" + _index, true, LoadResourcesEnum.Ab);
        BoxCollider2D boxC = gameObject.AddComponent<BoxCollider2D>();

        if (mType == "move") {
            goods.transform.localScale = Vector3.one;
            boxC.size = new Vector2(70, 70);

        } else {
            goods.transform.localScale = Vector3.one;
   
            boxC.size = new Vector2(150, 150);
        }
    }

    public void setPos(Vector3 _pos) {

        defPos = _pos;
        transform.localPosition = defPos + new Vector3(0, -300, 0);
        StartCoroutine(TChow());
    }

    /// <summary>
    /// Makes about ten lerp steps of at least 0.01 s each, then snaps to defPos, since t stops
    /// short of 1.
    /// </summary>
    IEnumerator TChow() {

        Vector3 pos1 = transform.localPosition;
        Vector3 pos2 = defPos;

        for (float t = 0; t < 1; t += 0.1f) {

            transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(.01f);
        }

        transform.localPosition = pos2;
 
    }
}
