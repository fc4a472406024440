/*
 * Provides a box at the bottom of the play area that receives clicked sugars. Start sizes the box
 * and builds a back image, the mSet holder and a front image in that order, so sugars moved into
 * mSet draw between the two; it then pops the box in with TScaleBig. PushSugar notifies the game
 * object and runs TPushSugar, which flies the sugar along an arc into the box. Past halfway the
 * sugar moves into mSet, and past three quarters the box shakes, emits particles and the counter
 * rises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyOneTwoType2_Bag : MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mSet;
    private Image mBg0;
    private Image mBg1;
    private ParticleSystem mLihua;


    void Start()
    {
        mRtran = this.gameObject.GetComponent<RectTransform>();
        mRtran.sizeDelta = new Vector2(100, 130);
        mRtran.pivot = new Vector2(0.5f, 0);

        // The bottom-center pivot makes TScaleBig and TShakeBig grow the box from its base.
        mRtran.anchoredPosition = new Vector2(0, -242);
        mLihua = ResManager.GetPrefab("effect_lihua", "effect_lihua1").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(mLihua.gameObject, transform, "effect_lihua1", new Vector3(0, 90, 0), Vector3.one);

        mBg0 = UguiMaker.newImage("mBg0", transform, "studyonetwo_sprite", "guanka3_box0", false, LoadResourcesEnum.Ab);
        mSet = UguiMaker.newGameObject("mSet", transform).GetComponent<RectTransform>();
        mBg1 = UguiMaker.newImage("mBg1", transform, "studyonetwo_sprite", "guanka3_box1", false, LoadResourcesEnum.Ab);

        mBg0.rectTransform.anchoredPosition = new Vector2(0, 63.1f);
        mBg1.rectTransform.anchoredPosition = new Vector2(0, -25.65f);

        StartCoroutine("TScaleBig");
    }

    /// <summary>
    /// Notifies the game object before animating, so the replacement sugar and the speed changes
    /// happen at the click rather than when the sugar lands.
    /// </summary>
    public void PushSugar(StudyOneTwoType2_Sugar sugar)
    {
        StudyOneTwoCtl.instance.mCtlType2.callback_PushInBag();
        StartCoroutine(TPushSugar(sugar));
    }
    IEnumerator TPushSugar(StudyOneTwoType2_Sugar sugar)
    {

        sugar.transform.SetParent(this.transform);
        Vector3 pos0 = sugar.mRtran.anchoredPosition3D;
        Vector3 pos1 = new Vector3(0, -10, 0);
        Vector3 scale0 = Vector3.one;
        Vector3 scale1 = new Vector3(0.5f, 0.5f, 1f);
        float dis = Vector3.Distance(pos0, pos1);

        // Longer flights take smaller steps and therefore more frames: distance 0 gives 0.08
        // (about 13 frames), 450 gives 0.06 and 900 gives 0.04.
        float speed = 0.08f - dis / 900 * 0.04f;
        float height = 60;
        // Sugars caught below y 135 get a taller arc, while higher ones keep 60. At y 0, x 0 the
        // height is 150*0.55 = 82.5; at x 450 it is 150*1.55 = 232.5.
        if (sugar.mRtran.anchoredPosition.y < 135)
        {
            height = 150 - sugar.mRtran.anchoredPosition.y;
            height *= 0.55f + (Mathf.Abs(sugar.mRtran.anchoredPosition.x) / 450f);

        }
        bool is_push_in_set = false;
        bool is_play_bag = false;
        for (float i = 0.0f; i < 1f; i += speed)
        {
            // The sine term is zero at both ends, so the arc adds height only in mid-flight.
            Vector3 pos = Vector3.Lerp(pos0, pos1, i) + new Vector3(0, height * Mathf.Sin(Mathf.PI * i), 0);
            sugar.mRtran.anchoredPosition3D = pos;
            sugar.transform.localScale = Vector3.Lerp(scale0, scale1, i);
            if (!is_push_in_set && 0.5f < i)
            {
                is_push_in_set = true;
                sugar.transform.SetParent(mSet);
            }
            if (!is_play_bag && 0.75f < i)
            {
                is_play_bag = true;
                StartCoroutine("TShakeBig");
                StudyOneTwoCtl.instance.mCtlType2.AddCount();
            }

            yield return new WaitForSeconds(0.01f);
        }
        // Deactivating the sugar returns it to the pool, and CreateSugar later reparents it to the
        // game object.
        sugar.gameObject.SetActive(false);
    }
    IEnumerator TScaleBig()
    {
        // Grows the box from zero to full size with up to 0.5 of overshoot midway. The loop stops
        // before i reaches 1, so the scale is then set exactly to one.
        for (float i = 0.0f; i < 1f; i += 0.07f)
        {
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            mRtran.localScale = Vector3.Lerp(new Vector3(0, 0, 1), Vector3.one, i) + new Vector3(p, p, 0);

            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;

    }
    IEnumerator TShakeBig()
    {
        StudyOneTwoCtl.instance.mSound.PlayShortDefaultAb("收进盒子", 0.5f);
        mLihua.Emit(10);
        float p = 0;
        // Pulses the scale up to about 1.15 over 9 steps.
        for (float i = 0.0f; i < 1f; i += 0.12f)
        {
            p = Mathf.Sin(Mathf.PI * i) * 0.15f + 1;
            mRtran.localScale = Vector3.one * p;
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }
}
