/*
 * A lamp made of three stacked images with only one shown at a time. Init places it and builds the
 * images at once. CtrlLightShine starts an endless cycle through the images, which stops only when
 * the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PBLight : MonoBehaviour {

    public void Init(Vector3 pos) {
        transform.localPosition = pos;
        StartCoroutine (TInit ());
    }

    IEnumerator TInit(){
		float i = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
        Image img = null;
        List<string> names = new List<string>() {
            "ship_cle3",
            "ship_cle4",
            "ship_cle5"
        };

        names = Common.BreakRank<string>(names);
        for (int j = 0; j < 3; j++) {
            string str = names [j];
            img = UguiMaker.newImage (str, transform, "pavebridge_sprite", str, false , LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj (img.gameObject, transform, str, Vector3.zero, Vector3.one);
            // Only the image first in the list after Common.BreakRank starts visible.
            if (j != 0) {
                img.enabled = false;
            }
        }


        transform.localScale = Vector3.one;
        yield break;
    }

    IEnumerator LightShineing(){
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        int index = 0;

        while(true)
        {
            // The index steps 0, 1, 2, 0; each tick hides the current image and shows the next
            // one, using the first three Images found under the lamp.
            imgs[index++].enabled = false;

            index %= 3;
            imgs[index].enabled = true;
            index %= 3;
            yield return wfs;

        }
    }
    public void CtrlLightShine(){
        StartCoroutine(LightShineing());
    }

    void OnDisable(){
        // Disabling the lamp ends the endless blink loop.
        this.StopAllCoroutines ();
    }
}
