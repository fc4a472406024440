/*
 * One plate of food. Init creates the plate and a collider sized to it, Flush swaps in the food
 * sprite for an id at its per-id offset, and ResetFoodPos tweens the food back to that offset.
 * Init must run before SetBoxEnable, and Flush must run before ResetFoodPos, SetFoodEnable or
 * GetFoodImg.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FavoriteFoodFood : MonoBehaviour
{
    private Image mPanzi;
    private Image mFood;
    private BoxCollider mBox;
    /// <summary>
    /// Offsets for ids 0 to 6; any other id sits at zero.
    /// </summary>
    private Vector2 mFoodOffset
    {
        get
        {
            switch (m_id)
            {
                case 0:
                    return new Vector2(0, 18.3f);
                case 1:
                    return new Vector2(0, 0);
                case 2:
                    return new Vector2(0, 9);
                case 3:
                    return new Vector2(0, 0);
                case 4:
                    return new Vector2(0, 14.8f);
                case 5:
                    return new Vector2(15.19f, 32.66f);
                case 6:
                    return new Vector2(0, 13.82f);
                default:
                    return Vector2.zero;
            }
        }
    }
    public int m_id;

    public FavoriteFoodFood Init()
    {
        mPanzi = UguiMaker.newImage("mPanzi", this.transform, "favoritefood_sprite", "panzi", true, LoadResourcesEnum.Ab);
        mBox = this.gameObject.AddComponent<BoxCollider>();
        // The Vector2 size widens to a Vector3 with a z of 0.
        mBox.size = mPanzi.rectTransform.sizeDelta;
        return this;
    }

    public void Flush(int id)
    {
        m_id = id;

        if (null != mFood)
        {
            GameObject.Destroy(mFood.gameObject);
        }
        // The sprite name is "food" plus the id; for example, Flush(5) loads food5 and places it
        // at (15.19, 32.66).
        mFood = UguiMaker.newImage("mFood", this.transform, "favoritefood_sprite", "food" + m_id, true, LoadResourcesEnum.Ab);
        mFood.rectTransform.anchoredPosition = mFoodOffset;
    }

    public void ResetFoodPos()
    {
        //过远导致飞回来时间过长
        var time = Vector2.Distance(mFoodOffset, mFood.rectTransform.anchoredPosition) / 800;
        // The duration is the distance divided by 800, which is a fixed speed of 800 units per
        // second; food 400 units away returns in 0.5 s.
        mFood.transform.DOLocalMove(mFoodOffset, time);
    }

    public void SetBoxEnable(bool _enable)
    {
        mBox.enabled = _enable;
    }
    public void SetFoodEnable(bool _enable)
    {
        // Toggles only the Image component, so the food disappears but its GameObject stays
        // active.
        mFood.enabled = _enable;
    }

    public Image GetFoodImg()
    {
        return mFood;
    }
}
