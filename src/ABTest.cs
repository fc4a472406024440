/*
 * On Start, creates a raw image, an image loaded with LoadResourcesEnum.Ab and a pig prefab
 * instance under this object, then plays one short sound, logging the current time as an error
 * before and after.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ABTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.LogError("ABTest（）before time=" + DateTime.Now.ToString());
     
        RawImage rawImg = UguiMaker.newRawImage("addandsub_texture", transform, "addandsub_texture", "bg_1", false);

        Image img = UguiMaker.newImage("woodshadow_sprite", transform, "woodshadow_sprite", "shape0", false, LoadResourcesEnum.Ab);

      
       GameObject obj= UguiMaker.InitGameObj(ResManager.GetPrefab("aa_animal_env_prefab", "pig").gameObject, transform, "pig", Vector3.zero, Vector3.one);

        SoundManager.instance.PlayShort("aa_animal_effect_sound", "狐狸no");
      
        Debug.LogError("ABTest（）before time=" + DateTime.Now.ToString());
    }
}
