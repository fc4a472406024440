/*
 * Shows a hand pointer image that toggles between raised and pressed sprites, with is_hand_up
 * recording the current pose. Create adds the component under a parent and calls Init, which
 * builds the image and starts it raised.
 */
using UnityEngine;
using UnityEngine.UI;


public class HandCtl : MonoBehaviour {

    Image mImg;
    public bool is_hand_up;

    public static HandCtl Create(Transform _parent)
    {
        return UguiMaker.newGameObject("mHandCtrl", _parent).AddComponent<HandCtl>().Init();
    }

    public HandCtl Init()
    {
        mImg = UguiMaker.newImage("mImg", transform, "public", "hand_up0", false, LoadResourcesEnum.Ab);
        Up();
        return this;
    }

    public void Up()
    {
        mImg.sprite = ResManager.GetSprite("public", "hand_up0", LoadResourcesEnum.Ab);
        mImg.SetNativeSize();
        mImg.transform.localPosition = new Vector3(28, -27, 0);

        is_hand_up = true;
 
    }

    public void Down()
    {
        mImg.sprite = ResManager.GetSprite("public", "hand_down0", LoadResourcesEnum.Ab);
        mImg.SetNativeSize();
        // The offset is set after SetNativeSize and differs from the raised pose's offset.
        mImg.transform.localPosition = new Vector3(33.3f, -26, 0);

        is_hand_up = false;
    }
}
