/*
 * Gives a farm item its idle animation and sends its click to the scene controller. mNum both
 * chooses the animation in Start and is the number passed to ShowWriteScene. Numbers 2, 4, 8 and 9
 * run endless coroutines. Any other number stays still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * @brief 快乐农场选项
 */
public class HappyFarmOption : MonoBehaviour {

    public int mNum;    //!< 编号

	// Use this for initialization
	void Start () 
    {
        switch (mNum)
        {
        case 2:
                StartCoroutine("TPlay2");
                break;
            case 4:
                StartCoroutine("TPlay4");
                break;
            case 8:
                StartCoroutine("TPlay8");
                break;
            case 9:
                StartCoroutine("TPlay9");
                break;
        }
	}

    IEnumerator TPlay2()
    {
        Vector3 pos0 = new Vector3(540, -207, 0);
        Vector3 pos1 = new Vector3(396, -237, 0);
        while (true)
        {
            // The x-scale is 1 on the way from pos0 to pos1 and -1 on the way back, so the sprite
            // faces the way it moves. Each leg takes about 500 steps of 0.002.
            transform.localScale = new Vector3(1, 1, 1);
            for (float i = 0; i < 1f; i += 0.002f)
            {
                transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            transform.localScale = new Vector3(-1, 1, 1);
            for (float i = 0; i < 1f; i += 0.002f)
            {
                transform.localPosition = Vector3.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            } 
        }
    }

    IEnumerator TPlay4()
    {
        Vector3 pos0 = new Vector3(599, -295, 0);
        Vector3 pos1 = new Vector3(407, -295, 0);
        while (true)
        {
            // Steps of 0.005 make each leg about 200 steps, faster than TPlay2, and there is no
            // flip.
            for (float i = 0; i < 1f; i += 0.005f)
            {
                transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin( Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            for (float i = 0; i < 1f; i += 0.005f)
            {
                transform.localPosition = Vector3.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    IEnumerator TPlay8()
    {
        float p = 0;
        while (true)
        {
            // The item rocks between -8 and +8 degrees.
            transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(p) * 8);
            yield return new WaitForSeconds(0.01f);
            p += 0.1f;
        }
    }

    IEnumerator TPlay9()
    {
        Transform Image = transform.Find("Image");
        Image shadow = transform.Find("Shadow").gameObject.GetComponent<Image>();
        float p = 0;
        float sin = 0;
        while (true)
        {
            sin = Mathf.Sin(p);
            Image.localPosition = new Vector3(0, sin * 60, 0);
            // The alpha drops from 0.3 when the image is lowest (sin -1) to 0.1 when it is highest
            // (sin 1), so the shadow fades as the image rises by up to 60.
            shadow.color = new Color(0, 0, 0, 0.3f - (sin + 1) * 0.5f * 0.2f);
            yield return new WaitForSeconds(0.01f);
            p += 0.02f;
        }
    }
    /**
     * @brief 点击数字
     */
    public void OnClkNum()
    {
        // The tip is cleared and stopped before ShowWriteScene is called, so this happens even
        // when that call ignores the click.
        TopTitleCtl.instance.mSoundTipData.Clean();
        HappyFarmCtl.instance.mSound.StopTip();
        HappyFarmCtl.instance.ShowWriteScene(mNum);
    }
}
