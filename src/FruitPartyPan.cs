/*
 * Shows a pan holding up to nine fruit images of one kind at fixed offsets, and animates the count
 * as it is stepped up or down. Init builds the images once, then sets the fruit kind and count.
 * ClkNum changes the stored count and starts TClkNum, which animates only the first slot that
 * disagrees with the new count. Each click starts its own coroutine, so several may run at once
 * over the shared mFruits list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FruitPartyPan : MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mRtranPlace;
    public Image mPan0;
    public Image mPan1;
    public List<Image> mFruits = new List<Image>();
    public int mdata_fruit_id = 0;
    public int mdata_num = 0;
    /// <summary>
    /// Nine local positions inside mRtranPlace, one per fruit slot; mFruits is filled in the same
    /// order, so index i of both lists is the same slot.
    /// </summary>
    public List<Vector3> mdata_poss = new List<global::UnityEngine.Vector3>(new Vector3[]{
        new Vector3(-11,186),
        new Vector3(101,171),
        new Vector3(36,149),
        new Vector3(-98,156),
        new Vector3(127,109),
        new Vector3(2,108),
        new Vector3(-113,111),
        new Vector3(58,65),
        new Vector3(-51,82),
    });

    public void Init(int fruit_id, int pan_num)
    {
        mdata_fruit_id = fruit_id;
        mdata_num = pan_num;
        // The UI is built only on the first call, while mRtran is still null; later calls reuse
        // the images and just refresh sprite, scale and visibility.
        if (mRtran == null)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mPan0 = UguiMaker.newImage("mPan0", transform, "fruitparty_sprite", "pan0", false, LoadResourcesEnum.Ab);
            mRtranPlace = UguiMaker.newGameObject("mRtranPlace", transform).GetComponent<RectTransform>();
            // mPan1 is created after mRtranPlace, so as a later sibling UGUI draws it over the
            // fruits.
            mPan1 = UguiMaker.newImage("mPan1", transform, "fruitparty_sprite", "pan1", false, LoadResourcesEnum.Ab);
            mPan0.rectTransform.anchoredPosition = new Vector2(-3.8f, -231.57f);
            mPan1.rectTransform.anchoredPosition = new Vector2(0f, -282f);
            mRtranPlace.anchoredPosition = new Vector2(0, -351f);

            for (int i = 0; i < mdata_poss.Count; ++i)
            {
                Image img = UguiMaker.newImage(i + "", mRtranPlace, "fruitparty_sprite", "fruit0", false, LoadResourcesEnum.Ab);
                img.rectTransform.anchoredPosition = mdata_poss[i];
                mFruits.Add(img);
            }
        }

        // For example, pan_num 3 shows slots 0 to 2 and hides slots 3 to 8.
        for (int i = 0; i < mdata_poss.Count; ++i)
        {
            mFruits[i].sprite = ResManager.GetSprite("fruitparty_sprite", "fruit" + fruit_id, LoadResourcesEnum.Ab);
            mFruits[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            if (i < pan_num)
            {
                mFruits[i].gameObject.SetActive(true);
            }
            else
            {
                mFruits[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the container rather than each fruit, so mdata_num and each fruit's own active flag
    /// stay unchanged; Init does not set the container active again.
    /// </summary>
    public void HideAllFruit()
    {
        mRtranPlace.gameObject.SetActive(false);
    }

    public void ClkNum(int sub_num)
    {
        FruitPartyCtl.instance.mSound.PlayShort("按钮-增加减少", 1f);
        // Keeps the count within 0 to 9, the number of slots.
        if (mdata_num == 0 && sub_num < 0) return;
        if (mdata_num == 9 && sub_num > 0) return;
        mdata_num += sub_num;
        StartCoroutine("TClkNum");
    }
    IEnumerator TClkNum()
    {
        for (int i = 0; i < mdata_poss.Count; ++i)
        {
            if (i < mdata_num)
            {
                if (mFruits[i].gameObject.activeSelf == false)
                {
                    mFruits[i].gameObject.SetActive(true);
                    float time1 = 0;
                    while (time1 < 0.8f)
                    {
                        float sin = Mathf.Sin(3.1415927f * time1) * 0.5f;
                        // Vector3.Lerp clamps its factor to 0..1, and the sine term adds a pop on
                        // x and y only: at time1 = 0.5 the scale is 0.4 + 0.5 = 0.9, above the
                        // resting 0.8.
                        mFruits[i].transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.8f, 0.8f, 1), time1) + new Vector3(sin, sin);
                        yield return new WaitForSeconds(0.01f);
                        time1 += 0.1f;
                    }
                    mFruits[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    // Only one slot changes per call, so each unit step of the count animates one
                    // fruit.
                    break;
                }
            }
            else
            {
                if (mFruits[i].gameObject.activeSelf == true)
                {
                    float time1 = 0;
                    // Runs six steps, reaching a scale of 0.4 at time1 = 0.5, before snapping to
                    // zero, or back to full size if the slot is needed again meanwhile.
                    while (time1 < 0.6f && i >= mdata_num)
                    {
                        mFruits[i].transform.localScale = Vector3.Lerp(new Vector3(0.8f, 0.8f, 1f), Vector3.zero, time1);
                        yield return new WaitForSeconds(0.01f);
                        time1 += 0.1f;
                    }
                    // A later click raised the count during the shrink, so the slot goes back to
                    // full size and stays active.
                    if (i < mdata_num)
                    {
                        mFruits[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                        break;
                    }
                    mFruits[i].transform.localScale = Vector3.zero;
                    mFruits[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }
}
