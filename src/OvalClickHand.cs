/*
 * Shows a hand image with a click particle and pulses it between scales 1.2 and 0.6. Start builds
 * the image and the effect. On the first enable the effect does not exist yet, because OnEnable
 * runs before Start, so the pulse only starts on later re-enables. OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

public class OvalClickHand : MonoBehaviour 
{
    private ParticleSystem effect
    {
        get;
        set;
    }

    void OnEnable()
    {
        if (null != effect)
        {
            StartCoroutine(PlayHandEffect());
        }
    }

	void Start () 
	{
        UnityEngine.UI.Image hand = UguiMaker.newImage("handImg", this.transform, "oval_sprite", "hand", true, LoadResourcesEnum.Ab);
        hand.raycastTarget = false;
        effect = Instantiate(Resources.Load<GameObject>("prefab/clickFX/clickFX")).GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, hand.rectTransform, "effect", new Vector3(-10, 10, 0), Vector3.one);
        effect.loop = false;
	}
	
	public IEnumerator PlayHandEffect() 
	{
        float p = 0;
        WaitForSeconds ws = new WaitForSeconds(0.1f);
        // Each cycle replays the particle if it has stopped, shrinks over about five 0.1 s steps,
        // grows back and pauses. The loop ends once the effect is gone.
        while (true)
        {
            if (null == effect) break;
            if (!effect.isPlaying)
            {
                effect.Play();
            }
            for (float i = 0; i <= 1; i += 0.2f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                this.transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, Vector3.one * 0.6f, p);
                yield return ws;
            }
            for (float i = 0; i <= 1; i += 0.2f)
            {
                p = Mathf.Sin(Mathf.PI / 2 * i);
                this.transform.localScale = Vector3.Lerp(Vector3.one * 0.6f, Vector3.one * 1.2f, p);
                yield return ws;
            }
            yield return ws;
        }
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
