/*
 * One draggable piece of the third level. The static gSelect holds the piece being dragged, and
 * the level's Update sets and clears it. The name of each piece must be its number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnowShapeGuanka3Right: MonoBehaviour {
	public static KnowShapeGuanka3Right gSelect;
	public RectTransform mRtran;
	public AnimationThread mAnim;
	public BoxCollider mBox;
	public int mdata_index;
	void Start () {
		// The object name must be a number; int.Parse throws on anything else.
		mdata_index = int.Parse(this.gameObject.name);
		this.mRtran = gameObject.GetComponent<RectTransform>();
		this.mAnim = gameObject.AddComponent<AnimationThread>();
		// The collider comes from the prefab here, unlike the second level's buttons, which add
		// their own.
		this.mBox = gameObject.GetComponent<BoxCollider>();
        
        mAnim.SetRtran(mRtran);
        UnityEngine.UI.Image temp_image = this.GetComponent<UnityEngine.UI.Image>();
        // Tints the piece light grey.
        temp_image.color = new Color32(240, 240, 240, 255);
    }

    public void ResetPos()
    {
    }

    public void callbackResetPos()
    {
        this.mBox.enabled = true;
        this.mRtran.anchoredPosition3D = this.mAnim.mDataResetPos;
    }

    public void PlayError()
    {
        StartCoroutine("TPlayError");
    }

    IEnumerator TPlayError()
    {
        // Shakes sideways by up to 25 units, two cycles over about ten steps, then returns to the
        // starting point.
        Vector2 pos = mRtran.anchoredPosition;
        for (float i = 0; i < 1; i += 0.1f)
        {
            mRtran.anchoredPosition = pos + new Vector2(Mathf.Sin(Mathf.PI * 4 * i) * 25, 0);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos;
        ResetPos();
    }
}
