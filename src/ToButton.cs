/*
 * A choice button for the tortoise game. setData stores an id and a direction and creates the
 * tortoise image named to_ plus the id, mirroring it when the direction is 2. TPlay is a loop that
 * turns the tortoise property on and off every half second until it is stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 乌龟选项按钮，每个选项中即创建一个乌龟上去
/// </summary>
public class ToButton : MonoBehaviour
{
    /// <summary>
    /// Shared by all buttons; it is not set anywhere in this class.
    /// </summary>
    public static ToButton gSelect
    {
        get;
        set;
    }

    public int mID
    {
        get;
        set;
    }
    public int mDic
    {
        get;
        set;
    }

    private Image tortoise
    {
        get;
        set;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(int id, int index)
    {
        mID = id;
        mDic = index;
        Image img = UguiMaker.newImage("tortoise", transform, "tortoiseblance_sprite","to_"+id, true, LoadResourcesEnum.Ab);
        if (index == 2)
        {
            // A 180-degree turn about y mirrors the image horizontally so it faces the other way.
            img.transform.localEulerAngles= new Vector3(0, 180f, 0);
        }
    }
    IEnumerator TPlay()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            tortoise.enabled = false;
            yield return new WaitForSeconds(0.5f);
            tortoise.enabled = true;
            yield return new WaitForSeconds(0.5f);
            tortoise.enabled = false;
            yield return new WaitForSeconds(0.5f);
            tortoise.enabled = true;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
