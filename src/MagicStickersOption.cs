/*
 * Draggable sticker with image "b"+id and a box collider the size of that image, so pointer
 * raycasts can pick it up. Create and Init chain together; m_small_scale and mResetPos set its
 * size and spot when it returns to the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicStickersOption : MonoBehaviour {
	public RectTransform mRtran;
	public Image mImg;
	public BoxCollider mBox;
	public float m_small_scale;
	public int m_id;
	public Vector3 mResetPos = Vector3.zero;
	public static MagicStickersOption Create(int id,Transform _parent){
		return UguiMaker.newGameObject("b"+id,_parent).AddComponent<MagicStickersOption>();
	}
	public MagicStickersOption Init(int id,Vector3 img_scale,float small_scale){
		mRtran = gameObject.GetComponent<RectTransform>();
		mImg = UguiMaker.newImage("mImg",transform,"magicstickers_sprite","b"+id);
		mImg.transform.localScale = img_scale;
		mBox = gameObject.AddComponent<BoxCollider>();
		mBox.size = mImg.rectTransform.sizeDelta;
		m_small_scale = small_scale;
		m_id = id;
		return this;
	}
}
