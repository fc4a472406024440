/*
 * Represents one food item on the supermarket screen. setData builds its sprite and click area
 * from a food id and places it. show and close only toggle the GameObject's active state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class HappySuperMarketFood : MonoBehaviour {

    static public HappySuperMarketFood gSelect { set; get; }

    public int mFoodId { set; get; }
    public int mValue { set; get; }
    public Vector3 mDefPos { set; get; }

    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


    //设置数据
    public void setData(int _foodId, Vector3 pos) {
        mDefPos = pos;
        mFoodId = _foodId;
        // mValue is the id plus one; for example, food id 0 gives value 1.
        mValue = mFoodId + 1;
        //////////////////////////////////////////////////////// food
        Image food = UguiMaker.newImage("food", transform, "happysupermarket_sprite", "food_" + mFoodId);
        this.transform.localScale = Vector3.one * 0.5f;

        // The 200x200 collider is in this object's local units, so after the 0.5 scale above it
        // covers 100x100 in the parent's space.
        BoxCollider2D boxa = gameObject.AddComponent<BoxCollider2D>();
        boxa.size = new Vector2(200.0f, 200.0f);
        this.transform.localPosition = pos;
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
    public void close()
    {
        gameObject.SetActive(false);
    }
}
