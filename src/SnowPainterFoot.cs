/*
 * Shows one footprint of an animal's trail and then removes it. Init picks the left or right print
 * for the animal's sprite, shifts it sideways by the step distance and gives it a small random
 * tilt. It then sets the whole footprint's angle, position and scale and restarts Show. Show fades
 * the print in, holds it for six seconds, fades it out and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class SnowPainterFoot : MonoBehaviour
{
    public RectTransform mRtran;
    public Image mLeft;
    public Image mRight;
    public void Init(int animal_id, float angle, Vector3 pos, bool foot_side, float size, float step_dis)
    {
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            mLeft = UguiMaker.newImage("mLeft", transform, "snowpainter_sprite", "foot"+animal_id);
            mRight = UguiMaker.newImage("mRight", transform, "snowpainter_sprite", "foot" + animal_id);
            mLeft.transform.localEulerAngles = new Vector3(0, 0, 20);
            mRight.transform.localEulerAngles = new Vector3(0, 0, -20);
        }
        mLeft.sprite = ResManager.GetSprite("snowpainter_sprite", "foot" + animal_id);
        mRight.sprite = ResManager.GetSprite("snowpainter_sprite", "foot" + animal_id);
        // When foot_side is true, the right print shows offset by +step_dis. Otherwise the left
        // print shows at -step_dis, so prints alternate around the path.
        if (foot_side)
        {
            mLeft.gameObject.SetActive(false);
            mRight.gameObject.SetActive(true);
            mRight.SetNativeSize();
            mRight.rectTransform.anchoredPosition = new Vector3(step_dis,0,0);
            // A random whole-degree tilt between 0 and -8, opposite in sign to the left print's.
            mRight.rectTransform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, -8));
        }
        else
        {
            mRight.gameObject.SetActive(false);
            mLeft.gameObject.SetActive(true);
            mLeft.SetNativeSize();
            mLeft.rectTransform.anchoredPosition = new Vector3(-step_dis, 0, 0);
            mLeft.rectTransform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 8));

        }
        mRtran.localEulerAngles = new Vector3(0, 0, angle);
        mRtran.anchoredPosition3D = pos;
        mRtran.localScale = new Vector3(size, size, 1);
        // Show is started by name, so stopping by that name first cancels any running fade when a
        // footprint is reused.
        StopCoroutine("Show");
        StartCoroutine("Show");
    }
    IEnumerator Show()
    {
        if (mRight.gameObject.activeSelf)
        {
            float i = 0;
            while (i < 1)
            {
                mRight.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, i);
                yield return new WaitForSeconds(0.01f);
                // The fade-in takes 13 steps of 0.08 and at least 0.13 s. The fade-out below uses
                // 0.05 steps, about 20 of them.
                i += 0.08f;
            }
        }
        else
        {
            float i = 0;
            while (i < 1)
            {
                mLeft.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, i);
                yield return new WaitForSeconds(0.01f);
                i += 0.08f;
            }
        }
        // The print stays fully visible for six seconds before fading.
        yield return new WaitForSeconds(6);
        if (mRight.gameObject.activeSelf)
        {
            float i = 0;
            while (i < 1)
            {
                mRight.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), i);
                yield return new WaitForSeconds(0.01f);
                i += 0.05f;
            }
        }
        else
        {
            float i = 0;
            while (i < 1)
            {
                mLeft.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), i);
                yield return new WaitForSeconds(0.01f);
                i += 0.05f;
            }
        }
        // Only the GameObject is deactivated, so Init can reuse it and show it again.
        gameObject.SetActive(false);
    }
}
