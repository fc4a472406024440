/*
 * Leaves fading outline copies behind a moving target. SetTargetTran picks the transform to watch
 * and snapshots its pose. Update stamps a pooled lesson_frame_fx image at the target's pose
 * whenever its z rotation moves more than 15 degrees, or its y more than 30 units, from the last
 * stamp. On every even frame, each visible copy fades and grows until it is disabled and can be
 * reused.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TwoPackStationFx : MonoBehaviour
{
    private Transform mTargetTran;
    private Vector3 mTempAngle = Vector3.zero;
    private Vector3 mTempPos = Vector3.zero;
    private Color m_color_default = new Color(0, 1f, 1f, 1f);
    private Color m_color_falloff = new Color(0, 0, 0, 0.05f);
    private Vector3 m_scale_falloff = new Vector3(0.01f, 0.01f, 0);
    private List<Image> mFxImg = new List<Image>();

    void Update()
    {
        if (null == mTargetTran)
        {
            return;
        }
        if (Time.frameCount%2==0)
        {
            for (int i = 0; i < mFxImg.Count; i++)
            {
                if (mFxImg[i].enabled)
                {
                    // Starting at alpha 1 and falling 0.05 per even frame, a copy lasts about 20
                    // steps, or 40 frames, and grows to about 1.2 scale before it is disabled.
                    if (mFxImg[i].color.a < 0.05f)
                    {
                        mFxImg[i].enabled = false;
                    }
                    else
                    {
                        mFxImg[i].color -= m_color_falloff;
                        mFxImg[i].transform.localScale += m_scale_falloff;
                    }
                }
            }
        }

        if (15 < Mathf.Abs(mTempAngle.z-mTargetTran.localEulerAngles.z) || 30 < Mathf.Abs(mTempPos.y - mTargetTran.localPosition.y))
        {
            mTempAngle = mTargetTran.localEulerAngles;
            mTempPos = mTargetTran.localPosition;

            Image img = GetFreeFxImg();
            img.transform.localPosition = mTempPos;
            img.transform.localEulerAngles = mTempAngle;
        }
    }

    private Image GetFreeFxImg()
    {
        Image img = null;
        for (int i = 0; i < mFxImg.Count; i++)
		{
            if (!mFxImg[i].enabled)
            {
                img = mFxImg[i];
                img.enabled = true;
                img.color = m_color_default;
                mFxImg[i].transform.localScale = Vector3.one;
                break;
            }
		}
        if (null == img)
        {
            img = UguiMaker.newImage("lesson_frame_fx", transform, "twopack_sprite", "lesson_frame_fx", true, LoadResourcesEnum.Ab);
            img.rectTransform.sizeDelta = new Vector2(277, 216);
            // The first sibling draws behind the other children. The pool only grows, and disabled
            // images are reused before new ones are made.
            img.transform.SetAsFirstSibling();
            img.color = m_color_default;
            mFxImg.Add(img);
        }

        return img;
    }

    public void SetTargetTran(Transform target)
    {
        mTargetTran = target;
        if (null != target)
        {
            mTempAngle = mTargetTran.localEulerAngles;
            mTempPos = mTargetTran.localPosition;
        }
        else
        {
            for (int i = 0; i < mFxImg.Count; i++)
            {
                if (mFxImg[i].enabled)
                {
                    // Visible copies are hidden by zero alpha and zero scale but stay enabled.
                    // With no target, Update returns early; once a target is set again, the fade
                    // pass disables them because their alpha is below 0.05.
                    mFxImg[i].color = new Color(0, 1f, 1f, 0);
                    mFxImg[i].transform.localScale = Vector3.zero;
                }
            }
        }
    }
}
