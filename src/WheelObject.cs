/*
 * Positions a wheel under its parent and gives it one image. It reuses an existing child Image, or
 * creates one whose sprite name is the wheel index, then scales the whole object by 1.2.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WheelObject : MonoBehaviour {
	private Image wheelImg { get; set; }

	public void Init(int _whIndex) {
		this.transform.localPosition = SetPos();
		this.transform.localRotation = Quaternion.identity;
		wheelImg = this.transform.GetComponentInChildren<Image>();
		if (wheelImg == null) {
			wheelImg = UguiMaker.newImage("wheel", this.transform, "pushwheel_sprite", _whIndex.ToString(), false, LoadResourcesEnum.Ab);
			wheelImg.SetNativeSize();
		}
		this.transform.localScale = Vector3.one * 1.2f;
	}

    private Vector3 SetPos() {
        Vector3 pos = new Vector3(0,60,0);
        // A parent is required here. Only a parent named rabbit moves the wheel away from the
        // default (0, 60, 0), to (-95, 40, 0).
        switch(this.transform.parent.name) {
            case "horse":
            break;
            case "rabbit":
            pos = new Vector3(-95,40,0);
            break;
            case "pig":
            break;
            case "tiger":
            break;
        }
        return pos;
    }

}
