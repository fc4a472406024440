/*
 * Creates five numbered grey circle buttons, each with a collider on layer 11 and a WButton that
 * animates it to one point of an arc. Init and SInit differ only in the arc they pass to TInit.
 * The controller deactivates itself once the buttons exist, so they appear, and play their entry,
 * only when it is enabled again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WButtonCtrl : MonoBehaviour
{
    public void Init() 
    {
        Vector3[] posList = 
        {
            new Vector3(-98, 0, 0),
            new Vector3(-75, -65, 0),
            new Vector3(0, -100, 0),
            new Vector3(75, -65, 0),
            new Vector3(98, 0, 0)
        };
        StartCoroutine(TInit(posList));
    }

    IEnumerator TInit(Vector3[] posList, int count = 5) 
    {
        WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("boxFrameEnter", 0.2f);
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        // Button i (counting from 1) takes posList[i - 1], so count must not exceed the list
        // length; names run from "1_circle" to "5_circle".
        for (int i = 1; i <= count; i++) 
        {
            var circle = UguiMaker.newImage(i + "_circle", transform, "watchlantern_sprite", "circle");
            UguiMaker.InitGameObj(circle.gameObject, transform, i + "_circle", Vector3.zero, Vector3.one * 0.8f);
            (circle as Graphic).color = new Color32(141, 141, 141, 255);
            var number = UguiMaker.newImage(i.ToString(), circle.transform, "number_slim", i.ToString());
            UguiMaker.InitGameObj(number.gameObject, circle.transform, i.ToString(), Vector3.zero, Vector3.one);
            var BC = circle.gameObject.AddComponent<BoxCollider>();
            BC.center = Vector3.zero;
            // The collider box takes the circle's rect size, centred on it.
            BC.size = (circle as Graphic).rectTransform.sizeDelta;
            circle.gameObject.layer = 11;
            var B = circle.gameObject.AddComponent<WButton>();
            B.Init(posList[i - 1]);
        }
        // WButton.Init has already stored each target, so on each circle's next enable its
        // WButton's OnEnable runs Enter.
        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
    }

    public void SInit() 
    {
        Vector3[] posList = 
        {
            new Vector3(-100, 44, 0),
            new Vector3(-81, -40, 0),
            new Vector3(0, -84, 0),
            new Vector3(81, -41, 0),
            new Vector3(102, 44, 0)
        };
        StartCoroutine(TInit(posList));
    }
    void OnDisable() 
    {
        StopAllCoroutines();
    }
}
