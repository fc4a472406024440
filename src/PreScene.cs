/*
 * Sets this RawImage and its first child to a texture picked by the saved "begin_class" integer.
 * If the key is missing it uses 0.
 */
using UnityEngine;

public class PreScene : MonoBehaviour {

    const string begin_class_key = "begin_class";
	// Use this for initialization
	void Awake () 
    {
        int tctrl = 0;

        if (PlayerPrefs.HasKey(begin_class_key))
        {
            tctrl = PlayerPrefs.GetInt(begin_class_key);
        }
		// A saved value n loads "game_scene(n+1)_a", so 2 gives game_scene3_a.
		Texture tmp = ResManager.GetTexture ("onepack_texture", "game_scene"+(tctrl + 1) +"_a", LoadResourcesEnum.Ab);
		this.gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = tmp;
        this.gameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.RawImage>().texture = tmp;
	}
	
}
