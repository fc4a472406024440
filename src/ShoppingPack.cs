/*
 * A bag that food items are dropped into. setData builds a shadow, the bag's back, a goodsContain
 * holder and the bag's front, in that sibling order, so food placed in the holder draws between
 * back and front; index 1 gets its own offsets. setData leaves the pack at zero scale, adds a 370
 * by 300 collider and picks the first food slot. setFoods lines items up left to right, 90 units
 * apart, and must come after setData.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ShoppingPack : MonoBehaviour
{
    public int mIndex { get; set; }
    private Image shadow { get; set; }
    private GameObject goodsContain { get; set; }
    private BoxCollider2D mBox { get; set; }
    public bool isGetFoods { get; set; }
    /// <summary>
    /// Left end of the food row; setData replaces it, with y -5 for most packs and -82 for index 1.
    /// </summary>
    Vector3 startFoodPos = new Vector3(-84.0f, -22.0f, 0.0f);
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(int _index, Vector3 _pos)
    {
        mIndex = _index;

        isGetFoods = false;

        shadow = UguiMaker.newImage("shadow", this.transform, "shopping_sprite", "pack_shadow", true);
        if (mIndex == 1)
        {
            shadow.rectTransform.sizeDelta = new Vector2(253.0f, 100.0f);
            shadow.transform.localPosition = new Vector3(21.0f, -100.0f, 0.0f);
        }
        else
        {
            shadow.rectTransform.sizeDelta = new Vector2(273.0f, 100.0f);
            shadow.transform.localPosition = new Vector3(0.0f, -57.0f, 0.0f);
        }

        Image bg = UguiMaker.newImage("bg", this.transform, "shopping_sprite", "pack_" + mIndex + "_1", true);
        bg.transform.localScale = Vector3.one * 0.7f;

        // Created between bg and top so its children draw above the back and below the front.
        goodsContain = UguiMaker.newGameObject("goodsContain", this.transform);
        goodsContain.transform.localScale = Vector3.one * 0.7f;

        Image pack = UguiMaker.newImage("top", this.transform, "shopping_sprite", "pack_" + mIndex + "_2", true);
        pack.transform.localScale = Vector3.one * 0.7f;

        if (mIndex == 1)
        {
            pack.transform.localPosition = new Vector3(22.0f, -7.0f, 0.0f);
        }
        else
        {
            pack.transform.localPosition = new Vector3(0.0f, -30.0f, 0.0f);
        }

        this.transform.localScale = Vector3.zero;

        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        mBox.size = new Vector2(370, 300);

        setPos(_pos);

        startFoodPos = new Vector3(-84.0f, -5.0f, 0.0f);
        if (mIndex == 1)
        {
            startFoodPos = new Vector3(-84.0f, -82.0f, 0.0f);
        }
    }


    /// <summary>
    /// foods is the item count before this one is added, so the third item (foods = 2) lands at x =
    /// -84 + 180 = 96 and makes this return true. The local isGetFoods hides the property, so only
    /// setGetFoodState sets the property.
    /// </summary>
    public bool setFoods(shoppingFood food)
    {
        bool isGetFoods = false;
        int foods = goodsContain.transform.childCount;

        // Turning off the collider stops the placed item from being hit again.
        food.GetComponent<BoxCollider2D>().enabled = false;
        food.transform.parent = goodsContain.transform;

        food.transform.localPosition = startFoodPos + new Vector3(foods * 90, 0.0f, 0.0f);
        food.transform.localScale = Vector3.one;

        if (foods >= 2)
        {
            isGetFoods = true;
        }
        return isGetFoods;
    }

    public void setGetFoodState()
    {
        isGetFoods = true;
    }

    public void setPos(Vector3 _pos)
    {
        this.transform.localPosition = _pos;
    }
}
