/*
 * Builds a room view of four clickable things, each with a pulsing outline frame and a hidden
 * "done" flag, all kept in parallel lists indexed 0 to 3. A click stores the chosen index in
 * mdata_click_index, locks further clicks, passes a name and a number to mCtlGuanka1.GageHome, and
 * shrinks this view away. Afterwards ShowGageFlag marks that index as measured. ReturnShow then
 * scales the view back in and either ends the round once all four are marked, or restarts the
 * pulsing and unlocks clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
public class GageHomeGuanka2 : MonoBehaviour {
    RawImage mBg;
    public int mdata_click_index;

    /// <summary>
    /// mThings, mFrames, mGageFlag and mIsGage share one index per thing, which is the same index
    /// stored in mdata_click_index.
    /// </summary>
    List<Button> mThings = new List<Button>();
    List<Image> mFrames = new List<Image>();
    List<Image> mGageFlag = new List<Image>();
    List<bool> mIsGage = new List<bool>();
    /// <summary>
    /// Set false by a click and set true again only in the unfinished branch of TReturnShow, so
    /// only one thing can be chosen per trip away from this view.
    /// </summary>
    public bool m_can_click = true;

    public void Init()
    {
        mBg = UguiMaker.newRawImage("mBg", transform, "gagehome_texture", "bg2");
        mBg.rectTransform.sizeDelta = new Vector2(1734f, 960f);

        //因为一开始放在框架场景中，x偏移有53个像素
        List<Vector3> thing_anchor3d = new List<Vector3>
        {
            new Vector3(0,-195,0),
            new Vector3(20-12.23f,163.2f-20.0f,0),
            new Vector3(69.03f-53.0f,42.4f-20.0f,0),
            new Vector3(513.3f,220.2f,0)
        };
        List<Vector3> thing_scale = new List<Vector3>
        {
            new Vector3(1,1,1),
            new Vector3(0.8f,0.8f,1),
            new Vector3(0.8f,0.8f,1),
            new Vector3(0.7f,0.7f,1)
        };
        List<Vector3> flag_pos = new List<Vector3>
        {
            new Vector3(148.0f,-5.0f,0),
            new Vector3(0,0,0),
            new Vector3(127.8f,-18.0f,0),
            new Vector3(-10.2f,8.2f,0)
        };
        List<Vector3> flag_eulerangle = new List<Vector3>
        {
            new Vector3(0,0,0),
            new Vector3(0,0,0),
            new Vector3(0,0,0),
            new Vector3(0,0,335.31f)
        };

        UnityAction[] things_action = new UnityAction[]
        {
            OnClkThing0,
            OnClkThing1,
            OnClkThing2,
            OnClkThing3,

        };

        // The loop counts down from 3 but inserts at the front, so each list still ends up ordered
        // 0,1,2,3, matching things_action and mIsGage.
        for (int i = 3; i >= 0; i--)
        {
            Button thing = UguiMaker.newButton("thing" + i, transform, "gagehome_sprite", "thing" + i);
            Image frame = UguiMaker.newImage("frame", thing.transform, "gagehome_sprite", "kuang_frame" + i, false);
            thing.image.rectTransform.anchoredPosition3D = thing_anchor3d[i];
            Image flag = UguiMaker.newImage("flag", thing.transform, "gagehome_sprite", "already_gage", false);
            flag.transform.localPosition = flag_pos[i];
            flag.transform.localEulerAngles = flag_eulerangle[i];
            // The flag takes the per-thing scale so that it fits the smaller things.
            flag.transform.localScale = thing_scale[i];
            flag.gameObject.SetActive(false);

            mThings.Insert(0, thing);
            mFrames.Insert(0, frame);
            mGageFlag.Insert(0, flag);
            thing.onClick.AddListener(things_action[i]);
        }

        // Assigning a new list resets every thing to unmeasured each time Init runs.
        mIsGage = new List<bool> { false, false, false, false };
        GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip快来测一测客厅里各种物品的长度吧"+ApkInfo.GetTipsLastName());
    }
    public void Begin()
    {
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin()
    {
        // Starting at PI/2 gives sin = 1, so frames begin at alpha 0.8. Abs(sin) then falls to 0
        // and rises again over about 39 steps of 0.08, which is at least 0.8 seconds.
        float t1 = Mathf.PI / 2;
        while (true)
        {
            Color c1 = new Color(1, 1, 1, Mathf.Abs(0.8f*Mathf.Sin(t1)));
            // Measured things are skipped, but their frames are also deactivated by ShowGageFlag.
            for (int i = 0; i < mIsGage.Count; i++)
            {
                if (mIsGage[i])
                    continue;
                mFrames[i].color = c1;
            }
            t1 += 0.08f;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// TOnClkThing deactivates this object, which stops its coroutines, including TBegin, so the
    /// pulsing is started again from TReturnShow.
    /// </summary>
    public void ReturnShow()
    {
        gameObject.SetActive(true);
        StartCoroutine("TReturnShow");
    }

    IEnumerator TReturnShow()
    {
        GageHomeCtl.instance.mSound.PlayShort("素材出去通用");

        Vector3 scale0 = Vector3.zero;
        Vector3 scale1 = Vector3.one;

        // x takes 13 values from 0 to 0.96, so the loop ends just short of full size and the next
        // line snaps the scale to one.
        for (float x = 0; x<1.0f; x+=0.08f)
        {
            transform.localScale = Vector3.Lerp(scale0, scale1, x);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = scale1;

        bool isover = mIsGage[0] && mIsGage[1] && mIsGage[2] && mIsGage[3];
        // In this branch m_can_click stays false, so no thing can be clicked while the closing tip
        // plays and the game-over screen is shown.
        if (isover)
        {
            TopTitleCtl.instance.AddStar();
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip今天已经测量了足够多的物品了" + ApkInfo.GetTipsLastName(), 1f, false);
            TopTitleCtl.instance.mSoundTipData.Clean();
            yield return new WaitForSeconds(5.5F);

            GameOverCtl.GetInstance().Show(2, GageHomeCtl.instance.Reset);
        }
        else
        {
            GageHomeCtl.instance.mSound.PlayTipDefaultAb("tip测测其他物品吧"+ApkInfo.GetTipsLastName(), 1f, false);
            Begin();
            m_can_click = true;
        }
        yield break;
    }

    /// <summary>
    /// Must run before the next click, because it relies on mdata_click_index still holding the
    /// index of the last thing clicked.
    /// </summary>
    public void ShowGageFlag()
    {
        mIsGage[mdata_click_index] = true;
        mFrames[mdata_click_index].gameObject.SetActive(false);
        mGageFlag[mdata_click_index].gameObject.SetActive(true);
    }
    public void OnClkThing0()
    {
        // The click sound plays even when the click is ignored.
        GageHomeCtl.instance.mSound.PlayShort("按钮0");
        if (m_can_click)
        {
            m_can_click = false;
            mdata_click_index = 0;
            // The second argument differs per thing: 3, 3, 4 and 2.
            GageHomeCtl.instance.mCtlGuanka1.GageHome("gage_thing0", 3);
            StartCoroutine(TOnClkThing());
        }
    }
    public void OnClkThing1()
    {
        GageHomeCtl.instance.mSound.PlayShort("按钮0");
        if (m_can_click)
        {
            m_can_click = false;
            mdata_click_index = 1;
            GageHomeCtl.instance.mCtlGuanka1.GageHome("gage_thing1", 3);
            StartCoroutine(TOnClkThing());
        }
    }
    public void OnClkThing2()
    {
        GageHomeCtl.instance.mSound.PlayShort("按钮0");
        if (m_can_click)
        {
            m_can_click = false;
            mdata_click_index = 2;
            GageHomeCtl.instance.mCtlGuanka1.GageHome("gage_thing2", 4);
            StartCoroutine(TOnClkThing());
        }
    }
    public void OnClkThing3()
    {
        GageHomeCtl.instance.mSound.PlayShort("按钮0");
        if (m_can_click)
        {
            m_can_click = false;
            mdata_click_index = 3;
            GageHomeCtl.instance.mCtlGuanka1.GageHome("gage_thing3", 2);
            StartCoroutine(TOnClkThing());
        }

    }

    IEnumerator TOnClkThing()
    {
        GageHomeCtl.instance.mCtlGuanka1.ShowBtnBack(true);
        yield return new WaitForSeconds(0.5f);

        Vector3 scale0 = Vector3.zero;
        Vector3 scale1 = Vector3.one;
        
        // Lerps from one toward zero. The last step, at x = 0.96, leaves a scale of 0.04 before
        // the object is hidden.
        for(float x=0;x<1.0f;x+=0.08f)
        {
            transform.localScale = Vector3.Lerp(scale1, scale0, x);
            yield return new WaitForSeconds(0.01f);
        }

        gameObject.SetActive(false);

        yield break;
    }
}
