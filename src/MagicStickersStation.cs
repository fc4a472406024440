/*
 * Drop target with image "a"+id. Its collider is 20 units larger than the image on each axis, so a
 * release near the edge still hits. mMapOption holds the sticker currently stuck on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicStickersStation : MonoBehaviour {
	private Image mImg;
	private BoxCollider mBox;
	public MagicStickersOption mMapOption;
	public int m_id;

	public static MagicStickersStation Create(int id,Transform _parent){
		return UguiMaker.newGameObject("a"+id,_parent).AddComponent<MagicStickersStation>();
	}
	public MagicStickersStation Init(int id,Vector3 img_scale){
		mImg = UguiMaker.newImage("mImg",transform,"magicstickers_sprite","a"+id);
		mImg.transform.localScale = img_scale;
		mBox = gameObject.AddComponent<BoxCollider>();
		mBox.size = mImg.rectTransform.sizeDelta+new Vector2(20,20);
		m_id = id;
		return this;
	}
}
