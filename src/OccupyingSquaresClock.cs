/*
 * Builds a countdown clock from two sprites and a two-image red number under a scaled child
 * object, then counts down from 30 once per second. Init must run before FlushNum or Begin,
 * because it creates the images those methods use. When the count reaches zero, the coroutine
 * waits one more second and calls Over on the level-one controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class OccupyingSquaresClock : MonoBehaviour
{
    public RectTransform mRtran;
    Image mBg, mRun;
    List<Image> mNums;
    int time = 30;

    public void Init()
	{
        mRtran = gameObject.GetComponent<RectTransform>();

        mRun = UguiMaker.newImage("mRun", transform, "occupyingsquares_sprite", "naozhong1");
        mBg = UguiMaker.newImage("mBg", transform, "occupyingsquares_sprite", "naozhong");

        // Bottom-centre pivot places the lower edge of mRun at the anchored point 41.25 units
        // above the anchor.
        mRun.rectTransform.pivot = new Vector2(0.5f, 0f);
        mRun.rectTransform.anchoredPosition = new Vector2(0f, 41.25f);

        Transform trans = UguiMaker.newGameObject("ParentClock", transform).transform;
        trans.localScale = new Vector3(0.3f, 0.3f, 1);
        trans.localPosition = new Vector3(0f, -6.82f, 0f);
        
        mNums = new List<Image>()
        {
            UguiMaker.newImage("0", trans, "public", "white"),
            UguiMaker.newImage("1", trans, "public", "white")
        };
        mNums[0].color = new Color32(219, 61, 61, 255);
        mNums[1].color = new Color32(219, 61, 61, 255);

        // Shows the starting value before any countdown runs.
        FlushNum(time);
    }
    public void FlushNum(int num)
	{
        Common.FlushImageNum(mNums, num, Vector3.zero, "public");
    }

    public void Begin()
    {
        StartCoroutine("TBegin");
    }
    IEnumerator TBegin()
    {
        // Starting at 30, this loops 30 times and shows 0 after about 30 seconds.
        while (time > 0)
        {
            yield return new WaitForSeconds(1.0f);
            time--;
            FlushNum(time);
        }
        // Keeps 0 on screen for one second before the level ends.
        yield return new WaitForSeconds(1f);
        OccupyingSquaresCtl.instance.mCtlGuanka1.Over();
    }
}
