/*
 * Animates a medal background decoration: type 0 flips its Image between two light sprites, and
 * any other type rocks the object about its z axis.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class CollectMedalBg : MonoBehaviour
{
    public int type = 0;
	// Use this for initialization
	void Start ()
    {
        if (type == 0)
        {
            StartCoroutine ("TLight");
        }
        else
        {
            StartCoroutine ("TShose");
        }
	}
	
	IEnumerator TLight ()
    {
        Image light = this.gameObject.GetComponent<Image> ();
        Sprite[] sp = new Sprite[2];
        sp [0] = ResManager.GetSprite ("collectmedal_sprite" , "light0" , LoadResourcesEnum.Ab);
        sp [1] = ResManager.GetSprite ("collectmedal_sprite" , "light1" , LoadResourcesEnum.Ab);
        // The random start state picks which sprite shows first. The delay is fixed per object
        // between 2.0 and about 4.99 s (2 + 0.006 x 499), so separate lights blink out of step.
        int state = UnityEngine.Random.Range (0 , 500);
        float delay = 2.0f + (0.006f * UnityEngine.Random.Range (0 , 500));
        while (true)
        {
            light.sprite = sp [state % 2];
            yield return new WaitForSeconds (delay);
            state += 1;
        }
    }

    IEnumerator TShose ()
    {
        // Random phase of 0 to 499 radians. The angle is sin(p) x 10, so it swings within ±10
        // degrees, and 0.08 per step takes about 79 steps per full cycle (2π / 0.08).
        float p = UnityEngine.Random.Range (0 , 500);
        while (true)
        {
            this.transform.localEulerAngles = new Vector3 (0.0f , 0.0f , Mathf.Sin (p) * 10.0f);
            p += 0.08f;
            yield return new WaitForSeconds (0.01f);
        }
    }
}
