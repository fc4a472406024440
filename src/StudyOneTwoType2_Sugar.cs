/*
 * Implements a falling pickup showing one or two images. Fall sets the count and speed, builds the
 * images, animation helper and collider on first use, gives both images one random sprite and
 * sizes the collider to the layout. It restarts TFall only when Start has already run. TFall drops
 * the pickup from the top edge at a random x while spinning its images, and deactivates it at the
 * bottom for reuse. OnClk disables the collider, stops the fall, hands the pickup to the bag and
 * plays a tip chosen by whether the second image is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyOneTwoType2_Sugar : MonoBehaviour
{
    public RectTransform mRtran;
    private Image[] mSugars = new Image[2];
    public BoxCollider mBox;
    AnimationThread mAnimation;
    int m_num;
    float m_speed;
    /// <summary>
    /// Set once Start has run. Before that, Start launches TFall itself, so Fall must not start it
    /// too.
    /// </summary>
    bool m_isstart;
    public void Start()
    {
        StartCoroutine("TFall");
        m_isstart = true;

    }

    /// <summary>
    /// On a new object this must run before Start, because TFall reads mRtran and m_speed.
    /// CreateSugar calls it right after AddComponent, within the same frame.
    /// </summary>
    public void Fall(int sugar_num, float speed)
    {
        m_num = sugar_num;
        m_speed = speed;
        // A null mRtran marks first use, so the child images and the collider are built once per
        // object and reused on later falls.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mAnimation = gameObject.AddComponent<AnimationThread>();
            mAnimation.SetRtran(mRtran);
            mSugars[0] = UguiMaker.newImage("0", transform, "studyonetwo_sprite", "thing1", false, LoadResourcesEnum.Ab);
            mSugars[1] = UguiMaker.newImage("1", transform, "studyonetwo_sprite", "thing1", false, LoadResourcesEnum.Ab);
            mBox = gameObject.AddComponent<BoxCollider>();
        }
        // Picks a sprite index from 1 to 4, shared by both images.
        string spr_na = "thing" + (Random.Range(0, 1000) % 4 + 1).ToString();
        if (sugar_num == 1)
        {
            mSugars[0].gameObject.SetActive(true);
            mSugars[1].gameObject.SetActive(false);

            mSugars[0].sprite = ResManager.GetSprite("studyonetwo_sprite", spr_na, LoadResourcesEnum.Ab);
            mSugars[0].rectTransform.anchoredPosition = new Vector2(0f, 0f);
            mSugars[0].rectTransform.localEulerAngles = new Vector3(0, 0, 0);
            mSugars[0].SetNativeSize();
            mBox.size = new Vector3(129, 100, 1);
        }
        else
        {
            mSugars[0].gameObject.SetActive(true);
            mSugars[1].gameObject.SetActive(true);

            mSugars[0].sprite = ResManager.GetSprite("studyonetwo_sprite", spr_na, LoadResourcesEnum.Ab);
            mSugars[1].sprite = ResManager.GetSprite("studyonetwo_sprite", spr_na, LoadResourcesEnum.Ab);

            mSugars[0].rectTransform.anchoredPosition = new Vector2(-35, 0f);
            mSugars[1].rectTransform.anchoredPosition = new Vector2(35, 0);
            mSugars[0].rectTransform.localEulerAngles = new Vector3(0, 0, 57.38f);
            mSugars[1].rectTransform.localEulerAngles = new Vector3(0, 0, 57.38f);
            mSugars[0].SetNativeSize();
            mSugars[1].SetNativeSize();
            mBox.size = new Vector3(178, 125, 1);
        }
        // Re-enabled here because OnClk disabled it on the previous use.
        mBox.enabled = true;
        // Restores the full scale that TPushSugar shrank toward 0.5.
        transform.localScale = Vector3.one;
        if (m_isstart)
        {
            StartCoroutine("TFall");
        }
    }
    /// <summary>
    /// Moves m_speed units per 0.01 s wait and turns each image 1 degree per step. At speed 2, the
    /// drop from 516.5 to -516.5 takes about 517 steps.
    /// </summary>
    IEnumerator TFall()
    {
        Vector3 rot_speed = new Vector3(0, 0, -1);
        Vector3 pos = new Vector3(Random.Range(-389f, 389f), 516.5f, 0);
        Vector3 speed = new Vector3(0, -m_speed, 0);
        mRtran.anchoredPosition3D = pos;
        while (mRtran.anchoredPosition.y > -516.5f)
        {
            mRtran.anchoredPosition3D = mRtran.anchoredPosition3D + speed;
            mSugars[0].rectTransform.localEulerAngles = mSugars[0].rectTransform.localEulerAngles + rot_speed;
            mSugars[1].rectTransform.localEulerAngles = mSugars[1].rectTransform.localEulerAngles + rot_speed;
            yield return new WaitForSeconds(0.01f);
        }
        gameObject.SetActive(false);
    }
    public void OnClk()
    {
        mBox.enabled = false;
        // Halting TFall keeps it from deactivating the sugar during the bag's flight.
        StopAllCoroutines();
        StudyOneTwoCtl.instance.mCtlType2.mBag.PushSugar(this);
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("滑", 0.5f);
        // The second image is active only in the two-piece layout, so this picks the tip that
        // matches the count.
        if (mSugars[1].gameObject.activeSelf)
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("2" + ApkInfo.GetTipsLastName(), 1f, false);
        }
        else
        {
            StudyOneTwoCtl.instance.mSound.PlayTipDefaultAb("1" + ApkInfo.GetTipsLastName(), 1f, false);
        }
    }
}
