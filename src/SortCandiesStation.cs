/*
 * Builds a candy plate with ten fixed slots and seats candies into them. Init creates the plate
 * image, a collider and the slot objects. PushIn parents a candy to the nearest empty slot,
 * GetSuger reads candies back in slot order, and JumpSuger bounces them. The candy type keeps a
 * type string and a padded collider, and can fade in.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 糖果收纳站
/// </summary>
public class SortCandiesStation : MonoBehaviour
{
    public Image mImg;

    private BoxCollider mBox;

    public Transform[] mSpace;

    public SortCandiesStation Init()
    {
        mImg = UguiMaker.newImage("mImg", transform, "sortcandies_sprite", "panzi");
        mImg.transform.localScale = 0.56f * Vector3.one;

        mBox = gameObject.AddComponent<BoxCollider>();
        // The collider uses the same 0.56 factor as the image scale, so it matches the plate on
        // screen.
        mBox.size = mImg.rectTransform.sizeDelta * 0.56f;

        List<Vector3> spacelist = new List<Vector3>() {
            new Vector3(-72.9f,3,0),
            new Vector3(-25.6f,20.5f,0),
            new Vector3(30.9f,21.8f,0),
            new Vector3(75.7f,1.299999f,0),
            new Vector3(-82.3f,-27.5f,0),
            new Vector3(-26.3f,-14.5f,0),
            new Vector3(30.2f,-16.6f,0),
            new Vector3(78.8f,-28.7f,0),
            new Vector3(-28.6f,-49.3f,0),
            new Vector3(35.4f,-49.2f,0),
        };
        mSpace = new Transform[10];
        for (int i = 0; i < mSpace.Length; i++)
        {
            // Slots are named by index, and a slot counts as empty when it has no child, which
            // PushIn and GetSuger rely on.
            Transform t = UguiMaker.newGameObject(i.ToString(), transform).transform;
            t.localPosition = spacelist[i];
            mSpace[i] = t;
        }

        return this;
    }

    public void PushIn(SortCandiesSuger suger)
    {
        List<Transform> emptyl = new List<Transform>();
        for (int i = 0; i < mSpace.Length; i++)
        {
            if (mSpace[i].childCount == 0)
            {
                emptyl.Add(mSpace[i]);
            }
        }
        //有空间
        if (emptyl.Count > 0)
        {
            // The candy's world position is moved into this station's local space so it can be
            // compared with the slots' localPosition values.
            Vector3 pos = transform.worldToLocalMatrix.MultiplyPoint(suger.transform.position);
            emptyl.Sort((Transform x, Transform y) =>
            {
                float dis_x = Vector3.Distance(pos, x.localPosition);
                float dis_y = Vector3.Distance(pos, y.localPosition);
                if (dis_x < dis_y)
                {
                    return -1;
                }
                if (dis_x > dis_y)
                {
                    return 1;
                }
                return 0;
            });

            // The nearest empty slot becomes the parent and the candy sits at its centre; when no
            // slot is empty, the candy is left untouched.
            suger.transform.SetParent(emptyl[0]);
            suger.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 获取类型
    /// </summary>
    /// <returns></returns>
    public List<SortCandiesSuger> GetSuger()
    {
        List<SortCandiesSuger> re = new List<SortCandiesSuger>();
        string log = string.Empty;
        for (int i = 0; i < mSpace.Length; i++)
        {
            if (mSpace[i].childCount > 0)
            {
                // Only the first child of each occupied slot is read, and the list follows slot
                // index order, not placement order.
                SortCandiesSuger sug = mSpace[i].GetChild(0).GetComponent<SortCandiesSuger>();
                re.Add(sug);
                log += sug.m_type + " ";
            }
        }
        return re;
    }

    public void JumpSuger(float delay)
    {
        StartCoroutine(TJumpSuger(delay));
    }

    IEnumerator TJumpSuger(float delay)
    {
        yield return new WaitForSeconds(delay);
        List<SortCandiesSuger> allsuger = GetSuger();
        // i rises by 1.5 per second, so the hop lasts about 0.67 s; the height sin(πi)·40 peaks at
        // 40 when i = 0.5.
        for (float i = 0; i < 1; i += Time.deltaTime * 1.5f)
        {
            for (int j = 0; j < allsuger.Count; j++)
            {
                allsuger[j].transform.localPosition = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 40, 0);
            }
            yield return new WaitForEndOfFrame();
        }
        for (int j = 0; j < allsuger.Count; j++)
        {
            allsuger[j].transform.localPosition = Vector3.zero;
        }
    }

}


/// <summary>
/// 糖果
/// </summary>
public class SortCandiesSuger : MonoBehaviour
{
    public string m_type;

    private Image mImg;
    public BoxCollider mBox;

    public SortCandiesSuger Init(string type)
    {
        m_type = type;
        mImg = UguiMaker.newImage("mImg", transform, "sortcandies_sprite", type, simple: true);
        mImg.rectTransform.anchoredPosition = new Vector2(0, mImg.rectTransform.sizeDelta.y * 0.5f);

        mBox = gameObject.AddComponent<BoxCollider>();
        // The collider is 10 units wider and taller than the image, 5 on each side.
        mBox.size = mImg.rectTransform.sizeDelta + new Vector2(10, 10);
        mBox.center = new Vector3(0, mImg.rectTransform.sizeDelta.y * 0.5f, 0);
        return this;
    }

    public void ImgAlpha2One()
    {
        mImg.color = new Color(1, 1, 1, 0);
        // Fades the image from transparent to opaque over one second; the completion callback then
        // sets full opacity exactly.
        DOTween.To(() => mImg.color, (c) => mImg.color = c, new Color(1, 1, 1, 1), 1f)
            .OnComplete(() => mImg.color = new Color(1, 1, 1, 1));
    }
}
