/*
 * Builds the bottom of a vending machine UI and swings its lid open. Init waits 0.1 s, then
 * creates a background, an empty fruitPar node and a frame holding cover and fetch-mouth images.
 * CtrlOpen finds that frame by name, so it relies on Init having built it first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VMBottom : MonoBehaviour
{

    public void Init() 
    {
        StartCoroutine(TInit());
    }


    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        Image back = UguiMaker.newImage(string.Empty, transform, "vendingmachine_sprite", "bottom", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(back.gameObject, transform, "bottom", Vector3.zero, Vector3.one);
       

        //水果节点
        Transform fruitPar = UguiMaker.newGameObject(string.Empty, transform).transform;
        // Created between the background and the frame, so as a sibling it draws above the
        // background and beneath the frame.
        UguiMaker.InitGameObj(fruitPar.gameObject, transform, "fruitPar", Vector3.zero, Vector3.one);

        //框子
        Image frame = UguiMaker.newImage(string.Empty, transform, "vendingmachine_sprite", "frame", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(frame.gameObject, transform, "frame", Vector3.zero, Vector3.one);
        // A top-centre pivot makes the rotation in Open hinge on the frame's top edge.
        frame.rectTransform.pivot = new Vector2(0.5f, 1);
        frame.rectTransform.anchoredPosition3D = new Vector3(0, 60.5f, 0);


        string[] btms = new string[] { "cover", "fetchMouth"};
        Image img = null;
        for (int i = 0; i < btms.Length; i++)
        {
            string name = btms[i];
            if (i == 1)
            {
                // Only the second entry gets this suffix, and the combined string is used as both
                // the sprite name and the object name.
                name += ApkInfo.GetTipsLastName();
            }
            img = UguiMaker.newImage(string.Empty, frame.transform, "vendingmachine_sprite", name, false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, frame.transform, name, Vector3.zero, Vector3.one);
        }

    }

    /// <summary>
    /// 开盖
    /// </summary>
    public void CtrlOpen()
    {
        StartCoroutine(Open());
    }



    IEnumerator Open()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 eular = Vector3.zero;

        float a = 80;
        float b = 10;

        Transform frame = transform.Find("frame");

        for (float i = 0; i <= 1; i += 0.08f)
        {
            // Ease-out: i steps through 0, 0.08 … 0.96 (13 frames), so p rises fast and then
            // slows. The last step gives p ≈ 0.998, which leaves the frame at about 79.8° on x and
            // 10° on y.
            p = Mathf.Sin(Mathf.PI / 2 * i);
            eular.x = a * p;
            eular.y = b * p;
            frame.localEulerAngles = eular;
            yield return wf;
        }

    }

   
}
