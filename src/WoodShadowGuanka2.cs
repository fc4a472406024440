/*
 * Component with an empty Init; Begin starts the TBegin coroutine by name, and that coroutine ends
 * at once without doing anything.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WoodShadowGuanka2 : MonoBehaviour {
    Image bg;
    Image mask;
    Image title;

    public WoodShadowGuanka2()
    {

    }

    public void Init() {
       

       
    }

    public void Begin() {
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin() {
        yield break;
    }
}
