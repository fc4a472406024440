/*
 * Shows a row of five slots that fill one by one as pigs are rewarded. Init builds the slots once
 * and clears them on every call. TMoveIn and TMoveOut ease the panel up from and down to the
 * bottom edge. LightUp picks a slot and, after a delay, TLightUp swaps its sprite and reports its
 * position to LovelyPigCtl.callback_Success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
 
public class LovelyPigUI : MonoBehaviour
{
    private RectTransform mRtran;
    private UnityEngine.ParticleSystem mEffect;
    public int mCount;
    /// <summary>
    /// LightUp sets this slot index, and TPlayShake shakes the slot it holds.
    /// </summary>
    private int temp_index;
    private Image[] mPaizi = new Image[5];

    public void Init()
    {
        // mRtran doubles as the "already built" flag, so slots are created only on the first Init.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            List<Vector3> pos = Common.PosSortByWidth(500,5,0);
            for (int i = 0; i < 5; i++)
            {
                mPaizi[i] = UguiMaker.newImage("paizi", transform, "lovelypig_sprite", "paizi", false, LoadResourcesEnum.Ab);
                mPaizi[i].rectTransform.anchoredPosition3D = pos[i];
                mPaizi[i].transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }
        }
        mRtran.anchoredPosition = new Vector2(2000, -2000);
        for (int i = 0; i < 5; i++)
        {
            mPaizi[i].sprite = ResManager.GetSprite("lovelypig_sprite", "paizi", LoadResourcesEnum.Ab);
        }
        mCount = 0;
    }

    public void PlayThread(string thread_name)
    {
        StartCoroutine(thread_name);
    }

    IEnumerator TMoveIn()
    {
        // This returns early unless the panel is at or below the bottom edge, so repeated calls
        // don't replay the entrance.
        if (mRtran.anchoredPosition3D.y > Common.gHeight * (-0.5f))
        {
            yield break;
        }
        LovelyPigCtl.instance.mSound.PlayShort("素材出现通用音效", 1);
        Vector2 pos0 = new Vector2(Common.gWidth * (-0.5f)+280, Common.gHeight * (-0.5f) - 60);
        Vector2 pos1 = new Vector2(Common.gWidth * (-0.5f)+280, Common.gHeight * (-0.5f) + 50);
        for (float i = 0; i < 1; i += 0.05f )
        {
            // sin(π/2·i) eases the movement out, taking 20 steps from 60 units below the bottom
            // edge to 50 units above it.
            mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos1;
    }

    IEnumerator TMoveOut()
    {
        Vector2 pos0 = new Vector2(Common.gWidth * (-0.5f)+280, Common.gHeight * (-0.5f) - 60);
        Vector2 pos1 = new Vector2(Common.gWidth * (-0.5f)+280, Common.gHeight * (-0.5f) + 50);
        for (float i = 0; i < 1; i += 0.05f)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// If a slot sprite name already contains flag, that slot is reused with no reward. Otherwise
    /// the next empty slot, mCount, gets the effect and mCount advances. For example, with mCount =
    /// 2 and an unseen flag "x", slot 2 plays the effect, mCount becomes 3, and 1.2 s later slot 2
    /// shows "paizi_x".
    /// </summary>
    public void LightUp(string flag )
    {
        temp_index = mCount;
        for (int i = 0; i < mPaizi.Length; i++)
        {
            if (mPaizi[i].sprite.name.Contains(flag))
            {
                temp_index = i;
                break;
            }
        }
        
        if (temp_index == mCount)
        {
            LovelyPigCtl.instance.mSound.PlayShortDefaultAb("show_reward0", 0.6f);
            if (null == mEffect)
            {
                mEffect = ResManager.GetPrefab("lovelypig_prefab", "reward_effect").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mEffect.gameObject, transform, "reward_effect", Vector3.zero, Vector3.one);
            }
            mEffect.transform.localPosition = mPaizi[mCount].rectTransform.anchoredPosition3D;
            mEffect.Play();
            mCount++;
        }
        
        StartCoroutine(TLightUp(temp_index,flag));
    }

    IEnumerator TLightUp(int light_up_index, string flag)
    {
        yield return new WaitForSeconds(1.2f);
        mPaizi[light_up_index].sprite = ResManager.GetSprite("lovelypig_sprite", "paizi_" + flag, LoadResourcesEnum.Ab);
        // Slots are children of the panel, so slot position plus panel position gives a point in
        // the panel's parent space. offset_bg is then subtracted.
        LovelyPigCtl.instance.callback_Success(mPaizi[light_up_index].rectTransform.anchoredPosition + mRtran.anchoredPosition - LovelyPigCtl.instance.offset_bg);
    }

    IEnumerator TPlayShake()
    {
        for (float i = 0; i < 1; i+=0.1f)
        {
            // Scale goes from 0.8 up to 1.0 at i = 0.5 and back over 10 steps, then snaps to the
            // resting 0.8.
            float k = Mathf.Sin(Mathf.PI*i) * 0.2f + 0.8f;
            mPaizi[temp_index].transform.localScale = new Vector3(k, k, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mPaizi[temp_index].transform.localScale = new Vector3(0.8f, 0.8f, 1);
    }
}
