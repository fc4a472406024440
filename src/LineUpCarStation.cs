/*
 * Displays a station image and plays a pop-in when shown. Init must run first, because it creates
 * the image and caches mRtran, which TShow reads. TShow rises 20 units from below while scaling
 * from half to full size, with a sine bump of up to 0.2, over seven 0.01-second steps, then sets
 * the scale to one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LineUpCarStation : MonoBehaviour
{
    public RectTransform mRtran;
    Image mSprite;

    public void Init()
    {
        mSprite = UguiMaker.newImage("mSprite", transform, "lineupcar_sprite", "station");
        mRtran = gameObject.GetComponent<RectTransform>();
    }

    public void Show()
    {
        StartCoroutine("TShow");
    }

    IEnumerator TShow()
    {
        Vector3 pos0 = mRtran.anchoredPosition3D + new Vector3(0, -20, 0);
        Vector3 pos1 = mRtran.anchoredPosition3D;
        Vector3 s0 = new Vector3(0.5f, 0.5f, 1);
        Vector3 s1 = new Vector3(1f, 1f, 1);
        for(float i = 0; i < 1;)
        {
            float att = Mathf.Sin(Mathf.PI * i) * 0.2f;
            mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i);
            mRtran.localScale = Vector3.Lerp(s0, s1, i)+new Vector3(att,att,0);
            yield return new WaitForSeconds(0.01f); i += 0.15f;
        }
        mRtran.localScale = Vector3.one;
    }
}
