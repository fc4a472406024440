/*
 * One of the four fixed answer buttons for the second level. Init takes the button's index, which
 * is both its shape id and the key for its sprite, collider size and start position. It also wires
 * the click back to the level controller held by KnowShapeCtl. ResetPos, PlayError and
 * callbackResetPos switch the collider off and on around their animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnowShapeGuanka2Right:MonoBehaviour{
    public RectTransform mRtran;
    public AnimationThread mAnim;
    public UnityEngine.UI.Button mShape;
    BoxCollider mBox;
    public int mdata_index;
    public void Init(int index)
    {
        this.mdata_index = index;
        this.mRtran = gameObject.GetComponent<RectTransform>();
        this.mAnim = gameObject.AddComponent<AnimationThread>();
        this.mBox = gameObject.AddComponent<BoxCollider>();
        Vector3 vv0 = new Vector3(179, 176, 1);
        Vector3 vv1 = new Vector3(122, 179, 1);
        Vector3 vv2 = new Vector3(175, 146, 1);
        Vector3 vv3 = new Vector3(171, 174, 1);

        this.mShape = UguiMaker.newButton("mShape", transform, "knowshape_sprite", "guanka2_answer" + index, LoadResourcesEnum.Ab);
        this.mShape.onClick.AddListener(this.OnClk);

        // Collider size per index; the index must be 0 to 3, or the array lookup throws.
        this.mBox.size = new Vector3[]{
            vv0, vv1, vv2, vv3
        }[index];
        // The same four positions the level controller uses when it slides the buttons out and
        // back.
        this.mRtran.anchoredPosition3D = new Vector3[]{
             new Vector3(450,245,0),new Vector3(450,58,0),new Vector3(450,-113,0),new Vector3(450,-294,0)
        }[index];

        mAnim.SetRtran(mRtran);
        // Stored as the place AnimationThread takes the button back to in ResetPos.
        mAnim.SetResetPos(mRtran.anchoredPosition3D);
    }

    public void ResetPos()
    {
        KnowShapeCtl.instance.mSound.PlayShort("move_reset", 1);
        this.mBox.enabled = false;
        // The collider stays off until callbackResetPos runs, and that callback also snaps the
        // button to the stored position.
        this.mAnim.ResetPos(30, this.callbackResetPos);
    }

    public void callbackResetPos()
    {
        this.mBox.enabled = true;
        this.mRtran.anchoredPosition3D = this.mAnim.mDataResetPos;
    }

    public void PlayError()
    {
        this.mBox.enabled = false;
        StartCoroutine("TPlayError");
    }
    IEnumerator TPlayError()
    {
        for (float i = 0; i < 1; i += 0.08f)
        {
            // Wobbles the image with 8 * sin(6*pi*i) degrees, which gives three swings over about
            // 13 steps; the rotation is cleared afterwards.
            this.mShape.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * i * 6) * 8);
            yield return new WaitForSeconds(0.01f);
        }
        this.mShape.transform.localEulerAngles = Vector3.zero;
    }

    public void OnClk()
    {
        KnowShapeCtl.instance.mCtlGuanka2.callbackOnClk(this);
    }
}
