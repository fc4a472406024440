/*
 * Holds the fruit one animal needs: the required type and count, and the fruits dropped into it so
 * far. Init sets these, places the pack, adds its image and gives it a 180 by 150 BoxCollider2D to
 * detect drops. addFruit reparents each new fruit into a preset slot. fix reports when the pack
 * holds enough. playFruitOut then hops the fruits out one by one into a centred row above the
 * pack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 摘水果:动物的果框。拖来的同类水果放进框里，装满 mNum 个就算完成
/// </summary>
public class PickPack : MonoBehaviour
{
    //框里要装的水果种类（与 Fruit.mFruitType、拖动物体名相同）
    public string mFruitType { get; set; }
    //要装的个数
    public int mNum { get; set; }

    List<Fruit> mFruits = new List<Fruit>();
    Image mPack { get; set; }

    //框里水果的位置
    List<Vector3> fruitPoss = new List<Vector3>() {
        new Vector3(-45, 20, 0),
        new Vector3(0, 28, 0),
        new Vector3(45, 20, 0),
        new Vector3(-22, 45, 0),
        new Vector3(22, 45, 0),
    };

    public void Init(int num, Vector3 pos, string fruitType)
    {
        mNum = num;
        mFruitType = fruitType;
        transform.localPosition = pos;
        mPack = UguiMaker.newImage("pack", transform, "pickfruit_sprite", "pack", true);
        //放下水果时用 Physics2D 检测框
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(180, 150);
    }

    public void addFruit(Fruit fruit)
    {
        // A fruit already in the pack is ignored, so dropping it twice does not count twice.
        if (mFruits.Contains(fruit))
        {
            return;
        }
        mFruits.Add(fruit);
        fruit.transform.SetParent(transform);
        // The five slots repeat, so the sixth fruit reuses the first slot: (6 - 1) % 5 = 0.
        fruit.transform.localPosition = fruitPoss[(mFruits.Count - 1) % fruitPoss.Count];
        //水果画在框的后面（从框口露出）
        fruit.transform.SetAsFirstSibling();
    }

    //是否装满了
    public bool fix()
    {
        // Using >= means a count of 0 is full at once, and extra fruit still reads as full.
        return mFruits.Count >= mNum;
    }

    //水果依次从框里跳出来，让小朋友数一数
    public void playFruitOut()
    {
        StartCoroutine(TplayFruitOut());
    }
    IEnumerator TplayFruitOut()
    {
        for (int i = 0; i < mFruits.Count; i++)
        {
            Transform tran = mFruits[i].transform;
            Vector3 startPos = tran.localPosition;
            // The fruits are spread 60 apart around x = 0. With 3 fruits the x values are -60, 0
            // and 60, all at y = 130.
            Vector3 endPos = new Vector3((i - (mFruits.Count - 1) * 0.5f) * 60, 130, 0);
            for (float k = 0f; k < 1f; k += 0.1f)
            {
                // The sine term adds an arc that peaks 60 above the straight path halfway through
                // each hop.
                tran.localPosition = Vector3.Lerp(startPos, endPos, k) + new Vector3(0, Mathf.Sin(k * Mathf.PI) * 60, 0);
                yield return new WaitForSeconds(0.01f);
            }
            tran.localPosition = endPos;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
