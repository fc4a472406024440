/*
 * Represents one pickable wood piece shown as a button. Init creates the button once and, for each
 * size, sets its sprite and mdata_houdu. SetLevel sets mdata_offset_tool and mdata_angle_tool,
 * which the tool's TCatchWood uses for arm length and claw closing angle. A click hands the piece
 * to BuildUpWoodCtl's tool and disables the button. ErrorReset flies the piece back along a
 * parabola to mResetPos and enables the button again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuildUpWoodWood : MonoBehaviour
{

    public RectTransform mRtran;
    public Button mWood;

    public int mdata_size { get; set; }
    public AnimationThread mAnim { get; set; }
    public Vector3 mResetPos { get; set; }
    public Vector3 mResetScale { get; set; }
    /// <summary>
    /// Subtracted from the arm length the tool lowers to reach this piece.
    /// </summary>
    public float mdata_offset_tool = 0;
    /// <summary>
    /// Final claw angle the tool closes to when gripping this piece.
    /// </summary>
    public float mdata_angle_tool = 0;
    public float mdata_houdu = 0;
    public void Init(int size)
    {
        // The RectTransform, AnimationThread and button are created only on the first Init; later
        // calls just change the size.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mAnim = gameObject.AddComponent<AnimationThread>();
            mAnim.SetRtran(this.mRtran);


            mWood = UguiMaker.newButton("mWood", transform, "buildupwood_sprite", "wood7", LoadResourcesEnum.Ab);
            mWood.image.rectTransform.pivot = new Vector2(0.5f, 0);
            mWood.image.rectTransform.anchoredPosition = Vector2.zero;
            mWood.transition = Selectable.Transition.None;
            mWood.onClick.AddListener(OnClk);

        }

        mdata_size = size;

        mWood.image.sprite = ResManager.GetSprite("buildupwood_sprite", "wood" + size, LoadResourcesEnum.Ab);

        // Only sizes 0 to 7 set mdata_houdu; any other size keeps its previous value.
        switch (size)
        {
            case 0:
                mdata_houdu = 7;
                break;
            case 1:
                mdata_houdu = 9;
                break;
            case 2:
                mdata_houdu = 18.4f;
                break;
            case 3:
                mdata_houdu = 22.5f;
                break;
            case 4:
                mdata_houdu = 31.8f;
                break;
            case 5:
                mdata_houdu = 43.1f;
                break;
            case 6:
                mdata_houdu = 57.4f;
                break;
            case 7:
                mdata_houdu = 77.4f;
                break;
        }

    }

    public void SetLevel(int level)
    {
        // Only levels 0 to 2 change the grip values; other levels leave them unchanged.
        switch (level)
        {
            case 0:

                mdata_offset_tool = 83;
                mdata_angle_tool = -4;
                break;
            case 1:
                mdata_offset_tool = 95.40002f;
                mdata_angle_tool = 5f;
                break;
            case 2:
                mdata_offset_tool = 109f;
                mdata_angle_tool = 9f;
                break;
        }

    }

    public void ErrorReset()
    {
        StartCoroutine("TErrorReset");
    }

    /// <summary>
    /// Starts from the same x at y = -550 and passes both points and 0.05 to mAnim.MoveSin.
    /// </summary>
    public void MoveIn(Vector3 end)
    {
        var temp = end;
        temp.y = -550;
        mAnim.MoveSin(temp, end, 0.05f);
    }

    public void OnClk()
    {
        // Clicks are ignored while the tool is carrying another piece.
        if (BuildUpWoodCtl.instance.mTool.mdata_busy)
        {
            return;
        }
        Global.instance.PlayBtnClickAnimation(mWood.transform);
        BuildUpWoodCtl.instance.mTool.CatchWood(this);

        BuildUpWoodCtl.instance.KillHand();

        // The button stays disabled until TErrorReset ends.
        mWood.enabled = false;
    }

    IEnumerator TErrorReset()
    {
        // top_posx is the x of the flight's apex, placed off the midpoint in proportion to the
        // height gap. From (260, 100) to a reset position of (-40, 0): dx = 300, so
        // 300·100/600·0.5 = 25 plus the midpoint 110 gives 135.
        float top_posx = 0;
        if (mRtran.anchoredPosition.y > mResetPos.y)
        {
            float dx = mRtran.anchoredPosition.x - mResetPos.x;
            top_posx = dx * (mRtran.anchoredPosition.y - mResetPos.y) / 600 * 0.5f + 0.5f * (mRtran.anchoredPosition.x + mResetPos.x);
        }
        else
        {
            float dx = mRtran.anchoredPosition.x - mResetPos.x;
            top_posx = 0.5f * (mRtran.anchoredPosition.x + mResetPos.x) - dx * (mResetPos.y - mRtran.anchoredPosition.y) / 600 * 0.5f;
        }

        float a, b, c;
        // a, b and c describe the curve through the current and reset positions that
        // Common.ParaCurve evaluates at each x.
        Common.ParaCurveCalculateParam(out a, out b, out c, mRtran.anchoredPosition, mResetPos, top_posx);


        // Moves 30 units left per frame, so the flight only runs when the piece sits right of
        // mResetPos. The scale shrinks by 0.05 per step until it reaches mResetScale.
        for (float x = mRtran.anchoredPosition.x; x > mResetPos.x; x -= 30)
        {
            mRtran.anchoredPosition = new Vector2(x, Common.ParaCurve(a, b, c, x));
            yield return new WaitForSeconds(0.01f);

            if (mRtran.localScale.x > (mResetScale.x))
            {
                mRtran.localScale = mRtran.localScale + new Vector3(-0.05f, -0.05f, 0);

            }
            else
            {
                mRtran.localScale = mResetScale;
            }

        }
        mRtran.anchoredPosition = mResetPos;
        mWood.enabled = true;
    }
}
