/*
 * Represents one draggable animal head used by the matching round. Init builds its image and a
 * collider of the same size, then parks it off screen. The static gSelect holds whichever head is
 * being dragged and is shared with the round's script. Select and UnSelect switch between full
 * scale and 0.8 scale. ResetPos and Fail glide the head back to the position stored by
 * SetResetPos, with the collider disabled so it cannot be grabbed in flight.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SnowPainterHead : MonoBehaviour
{
    /// <summary>
    /// Only one head can be selected at a time; the round's script sets it on press and clears it
    /// on release.
    /// </summary>
    public static SnowPainterHead gSelect = null;
    public AnimationThread mAnim;
    public BoxCollider mBox;
    public Image mHead;
    public int mdata_animal_id;
    public RectTransform mRtran;
    public Vector2 mResetPos = Vector2.zero;

    public void Init(int animal_id)
    {
        mdata_animal_id = animal_id;
        mHead = UguiMaker.newImage("head" + animal_id, base.transform, "snowpainter_sprite", "head" + animal_id, true, LoadResourcesEnum.Ab);
        mBox = base.gameObject.AddComponent<BoxCollider>();
        mAnim = base.gameObject.AddComponent<AnimationThread>();
        mRtran = base.gameObject.GetComponent<RectTransform>();
        mRtran.anchoredPosition = new Vector2(9999f, 9999f);
        // The collider matches the image's size, so raycasts hit the visible head.
        mBox.size = new Vector3(mHead.rectTransform.sizeDelta.x, mHead.rectTransform.sizeDelta.y, 1f);
        mAnim.SetRtran(mRtran);
    }

    public void WaitSize()
    {
        mHead.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
    }

    public void SetResetPos(Vector2 pos)
    {
        mResetPos = pos;
    }

    public void Select()
    {
        // Moving the head to last sibling draws it above the other heads while dragged.
        base.transform.SetAsLastSibling();
        mHead.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void UnSelect()
    {
        this.WaitSize();
    }

    public void ResetPos()
    {
        base.StartCoroutine("TResetPos");
    }

    private IEnumerator TResetPos()
    {
        mBox.enabled = false;
        float speed = 30f;
        while (true)
        {
            float dis = Vector3.Distance(mRtran.anchoredPosition3D, mResetPos);
            // Once the head is within one step (30 units) it stops stepping and snaps exactly onto
            // mResetPos, which avoids overshooting.
            if (speed > dis)
            {
                break;
            }
            mRtran.anchoredPosition = mRtran.anchoredPosition + (((mResetPos - mRtran.anchoredPosition).normalized * speed));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition3D = mResetPos;
        mBox.enabled = true;
    }

    public void Fail()
    {
        base.StartCoroutine("TFail");
    }

    private IEnumerator TFail()
    {
        mBox.enabled = false;
        float speed = 25f;
        bool flag = false;
        while (true)
        {
            float dis = Vector3.Distance(mRtran.anchoredPosition3D, mResetPos);
            if (speed > dis)
            {
                break;
            }
            if (!flag)
            {
                // The head spins 30 degrees per tick. The 11th tick reaches 330, which passes 320;
                // from then the speed rises to 50 and the angle is held at zero.
                mHead.transform.localEulerAngles += new Vector3(0f, 0f, 30f);
                if (mHead.transform.localEulerAngles.z >= 320f)
                {
                    flag = true;
                    speed = 50f;
                }
            }
            else
            {
                mHead.transform.localEulerAngles = Vector3.zero;
            }
            // The upward term shrinks as the head nears home. For example, speed 25 at distance
            // 640 lifts the head 10 units that tick.
            mRtran.anchoredPosition = ((mRtran.anchoredPosition + ((((mResetPos - mRtran.anchoredPosition).normalized * speed)))) + new Vector2(0f, (speed * dis) / 1600f));
            yield return new WaitForSeconds(0.01f);
        }
        mHead.transform.localEulerAngles = Vector3.zero;
        mRtran.anchoredPosition3D = mResetPos;
        mBox.enabled = true;
    }
}
