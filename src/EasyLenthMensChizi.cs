/*
 * Draws a ruler image with 19 tick markers and lets other code find a tick's position, grow a tick
 * as a highlight and blink a bar just above the ticks. Init must run right after the component is
 * added, because Start reads mImgChizi to size mRtran. Ticks and bar move between transparent and
 * opaque green.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EasyLenthMensChizi : MonoBehaviour {
    public RectTransform mRtran; RawImage mImgChizi; Image mImgFlicker; Image[] mImgKedu = new Image[19];
    Color32 m_c0 = new Color32(0, 255, 0, 0);
    Color32 m_c1 = new Color32(0, 255, 0, 255);
    void Start() { mRtran = gameObject.GetComponent<RectTransform>(); mRtran.sizeDelta = mImgChizi.rectTransform.sizeDelta; }
    public EasyLenthMensChizi Init() {
        mImgChizi = UguiMaker.newRawImage("mImgChizi", transform, "easylenthmens_texture", "chizi", true);
        // Tick x positions in ruler space, roughly 38 to 39 units apart; the index in this list is
        // the li_mi value taken by the other methods.
        List<Vector3> pos_kedu = new List<Vector3> {
            new Vector3(-354.7f,33,0),
            new Vector3(-315.7f,33,0),
            new Vector3(-278.0f,33,0),
            new Vector3(-238.6f,33,0),
            new Vector3(-199.9f,33,0),
            new Vector3(-161.3f,33,0),
            new Vector3(-122.8f,33,0),
            new Vector3(-84.8f ,33,0),
            new Vector3(-45.5f ,33,0),
            new Vector3(-7.7f  ,33,0),
            new Vector3(31.5f  ,33,0),
            new Vector3(69.7f  ,33,0),
            new Vector3(108.7f ,33,0),
            new Vector3(146.7f ,33,0),
            new Vector3(185.7f ,33,0),
            new Vector3(224.1f ,33,0),
            new Vector3(262f   ,33,0),
            new Vector3(301.4f ,33,0),
            new Vector3(339.4f ,33,0),
        };
        for (int i = 0; i < pos_kedu.Count; i++) {
            Image mImg = UguiMaker.newImage(i.ToString(), transform, "public", "xuxian");
            mImg.rectTransform.sizeDelta = new Vector2(6, 400); mImg.rectTransform.pivot = new Vector2(0.5f, 1); mImg.rectTransform.anchoredPosition = pos_kedu[i];
            // With the pivot at the top and y scale -1, each tick extends upward from y 33; it
            // starts 400 tall and fully transparent.
            mImg.color = m_c0; mImg.type = Image.Type.Sliced; mImg.transform.localScale = new Vector3(1, -1, 1);
            mImgKedu[i] = mImg;
        }
        return this;
    }
    /// <summary>
    /// Passes the tick's anchored position through this ruler's local-to-world matrix, then the
    /// parent's world-to-local matrix, giving the tick position in the parent's space.
    /// </summary>
    public Vector3 GetPosLimi(int li_mi) {
        Vector3 temp = transform.localToWorldMatrix.MultiplyPoint(mImgKedu[li_mi].rectTransform.anchoredPosition);
        return transform.parent.worldToLocalMatrix.MultiplyPoint(temp);
    }
    public float GetOffsetLimi(int li_mi) {
        return mImgKedu[li_mi].rectTransform.anchoredPosition.x;
    }
    public void SetColor(Color32 c) {
        mImgChizi.color = c;
    }
    public void ShakeKedu(int li_mi, int height, float speed, float delay) {
        StartCoroutine(TShakeKedu(li_mi, height, speed, delay));
    }
    /// <summary>
    /// Makes the tick opaque and grows it from 0 toward height over about 1/speed seconds (speed 2
    /// takes about half a second), then after delay makes it transparent again, keeping its size.
    /// </summary>
    IEnumerator TShakeKedu(int li_mi, int height, float speed, float delay) {
        mImgKedu[li_mi].color = m_c1;
        for (float j = 0; j < 1; j += Time.deltaTime * speed) {
            mImgKedu[li_mi].rectTransform.sizeDelta = new Vector2(6, height * j);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(delay);
        mImgKedu[li_mi].color = m_c0;
    }
    /// <summary>
    /// Started by name so that StopFlicker can stop it with StopCoroutine by name.
    /// </summary>
    public void Flicker() {
        StartCoroutine("TFlicker");
    }
    public void StopFlicker() {
        StopCoroutine("TFlicker");
        if (null != mImgFlicker) { Destroy(mImgFlicker.gameObject); }
    }
    /// <summary>
    /// Builds the 790 by 6 bar at y 35 once; alpha follows |sin p| with p rising 10 per second, so
    /// it pulses about every 0.31 seconds until StopFlicker.
    /// </summary>
    IEnumerator TFlicker() {
        if (null == mImgFlicker) {
            mImgFlicker = UguiMaker.newImage("mImgFlicker", transform, "public", "white");
            mImgFlicker.rectTransform.sizeDelta = new Vector2(790, 6);
            mImgFlicker.rectTransform.anchoredPosition = new Vector2(0, 35);
        }
        float p = 0; Color32 c0 = new Color32(0, 255, 0, 0); Color32 c1 = new Color32(0, 255, 0, 255);
        while (true) {
            mImgFlicker.color = Color32.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(p)));
            yield return new WaitForEndOfFrame();
            p += Time.deltaTime * 10;
        }
    }
}
