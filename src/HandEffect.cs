/*
 * Shows a pulsing hand sprite with a click particle effect under a given transform, as a coroutine
 * the caller must start. PlayHandEffect creates the hand and the effect itself. Its loop runs
 * until one of them is destroyed elsewhere.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HandEffect : MonoBehaviour {


    void Start () {}

    public IEnumerator PlayHandEffect(Transform _c){
        GameObject hand = UguiMaker.newGameObject ("hand", _c.transform);
        UguiMaker.InitGameObj (hand, _c.transform, "hand", Vector3.zero, Vector3.one);
        Image img_hand = UguiMaker.newImage ("hand", hand.transform, "littleanimalfriends_sprite", "hand", true, LoadResourcesEnum.Ab);
        img_hand.raycastTarget = false;
        // The clickFX prefab is loaded from Resources and parented to the hand image, offset 10
        // units left and up, so it moves and scales with the hand.
        ParticleSystem effect = Instantiate (Resources.Load<GameObject> ("prefab/clickFX/clickFX")).GetComponent<ParticleSystem> ();
        UguiMaker.InitGameObj (effect.gameObject, img_hand.rectTransform, "effect", new Vector3 (-10, 10, 0), Vector3.one);
        effect.loop = false;
        effect.Play ();
        float p = 0;
        WaitForSeconds ws = new WaitForSeconds (0.1f);
        while (true) {
            // Destroyed Unity objects compare equal to null, so destroying the effect or the hand
            // is the only way this loop ends.
            if (effect == null) {
                break;
            }
            // Looping is off, so the effect is restarted each time one burst has finished.
            if (!effect.isPlaying) {
                effect.Play ();
            }

            if (hand == null) {
                break;
            }
            // Each half takes about six steps of 0.1 s, easing the scale from 1.2 down to 0.6. At
            // i = 0.4, p ≈ 0.59 and the scale is about 0.85.
            for (float i = 0; i <= 1;   i += 0.2f) {
                p = Mathf.Sin (Mathf.PI / 2 * i);
                hand.transform.localScale = Vector3.Lerp (Vector3.one * 1.2f, Vector3.one * 0.6f, p);
                yield return ws;
            }

            // Checked again because the hand can be destroyed during the shrink's waits.
            if (hand == null) {
                break;
            }
            for (float i = 0; i <= 1;   i += 0.2f) {
                p = Mathf.Sin (Mathf.PI / 2 * i);
                hand.transform.localScale = Vector3.Lerp (Vector3.one * 0.6f, Vector3.one * 1.2f, p);
                yield return ws;
            }
            yield return ws;
        }
    }
}
