/*
 * Shows a row of colour squares, each named "color_" plus its colour number and given a 2D
 * collider. The squares are built only on the first show call; later calls reuse them, bring the
 * panel to the front and activate it, while close just hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 给帽子选颜色的小面板：一排色块，名字是 "color_<颜色号>"，点中后由控制器读出颜色号
/// </summary>
public class LearnLMRColor : MonoBehaviour {

	/// <summary>
	/// 最近一次点中的颜色号
	/// </summary>
	public static int gColor{ set; get; }

	private List<Image> mColors = new List<Image> ();

	public void show(List<int> colors){
		// Once the squares exist, a later call with a different colour list does not rebuild them.
		if (0 == mColors.Count) {
			for (int i = 0; i < colors.Count; i++) {
				Image img = UguiMaker.newImage ("color_" + colors [i], transform, "learnleftmiddleright_sprite", "color_" + colors [i], true, LoadResourcesEnum.Ab);
				// For three colours the x offsets come out as -70, 0 and 70, which centres the
				// row.
				img.rectTransform.sizeDelta = new Vector2 (60, 60);
				// 色块横排在帽子上方，间隔 70
				img.transform.localPosition = new Vector3 ((i - (colors.Count - 1) * 0.5f) * 70, 40, 0);
				BoxCollider2D box = img.gameObject.AddComponent<BoxCollider2D> ();
				box.size = new Vector2 (60, 60);
				mColors.Add (img);
			}
		}
		transform.SetAsLastSibling ();
		gameObject.SetActive (true);
	}

	public void close(){
		gameObject.SetActive (false);
	}
}
