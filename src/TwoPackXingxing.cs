/*
 * Rocks all child Images together between -15 and 15 degrees on a sine wave, updating only on odd
 * frames, with the Image list gathered once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TwoPackXingxing : MonoBehaviour
{
    float p = 0;
    Vector3 angle = Vector3.zero;
    Image[] mTexs;

    void Start()
    {
        mTexs = transform.GetComponentsInChildren<Image>();
    }
    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            return;
        }
        angle.z = Mathf.Sin(p) * 15;
        p += Time.deltaTime * 4;
        for (int i = 0; i < mTexs.Length; i++)
        {
            mTexs[i].transform.localEulerAngles = angle;
        }
    }
}
