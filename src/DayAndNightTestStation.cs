/*
 * Builds and animates one picture station for the day/night test. Init records side and time, and
 * on the first call only it creates the background, the tag backing and an anchor object. Every
 * Init call swaps the picture to the sprite named time plus id. GetTagPos gives the spot where a
 * dropped tag is parked and checked. The coroutines are started by name, so the strings must match
 * the method names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DayAndNightTestStation : MonoBehaviour {

    public RectTransform mRtran;
    public RectTransform mRtranTag;
    public Image mBg;
    public Image mTagBg;

    public string mSide;
    public string mTime;

    public void Init(string side, string time, int id) {
        mSide = side;
        mTime = time;

        if (null == mRtran) {
            mRtran = gameObject.GetComponent<RectTransform>();
            mBg = UguiMaker.newImage("mBg", transform, "dayandnight_sprite1", "day0");
            mBg.rectTransform.sizeDelta = new Vector2(460, 404);
            // Named after the side, so the controller's ray hits find it as "left" or "right" when
            // a tag is dropped.
            mTagBg = UguiMaker.newImage(side, transform, "dayandnight_sprite", "tag_bg");
            mRtranTag = UguiMaker.newGameObject("mRtranTag", transform).GetComponent<RectTransform>();

            if (mSide.Equals("left")) {
                mTagBg.rectTransform.anchoredPosition = new Vector2(-128.7f, 125.8f);
                //左边的驾驶舱精灵位置向左偏5，向上偏10
                mRtranTag.anchoredPosition = mTagBg.rectTransform.anchoredPosition + new Vector2(-5, 10);
                BoxCollider box = mTagBg.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(430, 404, 1);
                // The offset from the backing at (-128.7, 125.8) puts the box centre near the
                // station centre, about (1.3, -1.2), covering roughly the whole 460×404 picture.
                box.center = new Vector3(130, -127, 0);
            } else {
                mTagBg.rectTransform.anchoredPosition = new Vector2(128.7f, 125.8f);
                //右边的驾驶舱标签左右翻转，精灵位置向右偏5，向上偏10
                mTagBg.transform.localScale = new Vector3(-1,1,1);
                mRtranTag.anchoredPosition = mTagBg.rectTransform.anchoredPosition + new Vector2(5, 10);
                BoxCollider box = mTagBg.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(446, 401, 1);
                // The mirrored scale flips this centre's x too: 128.7 − 138 ≈ -9.3, again near the
                // station centre.
                box.center = new Vector3(138, -125, 0);
            }            
        }

        // For example, time "night" and id 3 load the sprite "night3".
        mBg.sprite = ResManager.GetSprite("dayandnight_sprite1", time + id);
    }

    public Vector3 GetTagPos() {
        // The result is relative to this station, so comparing it with a tag's anchoredPosition3D
        // only holds while the tag is a child of this station.
        return mTagBg.rectTransform.anchoredPosition3D + new Vector3(0, 10, 0);   //返回放置精灵素材的位置
    }

    public void PlayScale() {   //白天驾驶舱或黑夜驾驶舱的放大缩小
        StartCoroutine("TPlayScale");
    }

    IEnumerator TPlayScale() {
        for (float i = 0; i < 1; i += 0.08f) {
            // Swells to 1.02 at i = 0.5 and back over 13 steps; TPlayScaleTip uses the same curve
            // with 0.2, peaking at 1.2.
            float p = Mathf.Sin(Mathf.PI * i) * 0.02f + 1;
            mRtran.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }

    public void Shake() {       //白天驾驶舱或黑夜驾驶舱的抖动_放错了
        StartCoroutine("TShake");
    }

    IEnumerator TShake() {
        for (float p = 0; p < 1; p += 0.08f) {
            mRtran.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * p) * 5);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localEulerAngles = Vector3.zero;
    }

    public void PlayScaleTip() {
        StartCoroutine("TPlayScaleTip");
    }

    IEnumerator TPlayScaleTip() {
        for (float i = 0; i < 1; i += 0.05f) {
            float p = Mathf.Sin(Mathf.PI * i) * 0.2f + 1;
            mRtran.localScale = new Vector3(p, p, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }
}
