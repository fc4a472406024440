/*
 * Builds a column of four clickable tile buttons under this object and pops them all out on
 * request; the container is shown at 0.8 scale and re-centred on each enable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//大きさ固定
public class ShapeButtonCtrl : MonoBehaviour {
   
	public ShapeButtonCtrl() { }

    void Start()
    {
        transform.localScale = Vector3.one * 0.8f;
    }

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
    }

    public void Init()
    {
        //4つのタイルを作る
        List<string> shapes = new List<string>{ "btn_triangle","btn_square", "btn_circle", "btn_rectangle" };

        // Target y drops by 75 per button: 95, 20, -55, -130, with ShapeButton fixing x at 150.
        Vector3 pos = new Vector3(0f, 95f);

        for (int k = 0; k < shapes.Count;k++)
        {
            Image img = UguiMaker.newImage(shapes[k], transform, "pavebridge_sprite", shapes[k]);
            UguiMaker.InitGameObj(img.gameObject, transform, shapes[k], Vector3.zero, Vector3.zero);

            ShapeButton sb = img.gameObject.AddComponent<ShapeButton>();
            sb.Init(pos);

            BoxCollider box = img.gameObject.AddComponent<BoxCollider>();
            box.size = Vector3.zero;

            // The collider takes the image's width and height with zero depth; layer 11 puts the
            // buttons in the layer that layer-11 raycasts test.
            box.size = img.rectTransform.sizeDelta;

            img.gameObject.layer = 11;

            pos.y -= 75f;
        }
	}

    //タイルたちを出す
    public void PopUpButton()
    {
        ShapeButton[] buttons = GetComponentsInChildren<ShapeButton>();
        for (int k = 0; k < buttons.Length; k++)
        {
            buttons[k].ButtonPopUp();
        }
    }

    //コルーチン強制停止
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
