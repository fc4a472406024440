/*
 * Defines a clickable star. Init records its index, adds a star image and an 80×80 BoxCollider
 * that physics raycasts can hit, and Show pops the star in by scaling it from zero to one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DayAndNightStar : MonoBehaviour {

    public static DayAndNightStar gSelect = null;

    public RectTransform mRtran;

    Image mStar;
    BoxCollider mBox;
    public int mIndex;

    public void Init(int index) {

        mIndex = index;

        mRtran = this.gameObject.GetComponent<RectTransform>();
        mStar = UguiMaker.newImage("mStar", transform, "dayandnight_sprite", "star", false);

        mBox = this.gameObject.AddComponent<BoxCollider>();
        mBox.size = new Vector3(80, 80, 1);
    }

    public void Show() {
        StartCoroutine("TShow");
    }

    IEnumerator TShow() {
        // Steps of 0.08 give 13 sine-eased steps at least 0.01 s apart, ending at i = 0.96, so the
        // scale is snapped to one afterwards.
        for (float i = 0; i < 1; i += 0.08f) {
            mRtran.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }

        mRtran.localScale = Vector3.one;
    }

}
