/*
 * Shows a pulsing hand image with a click particle effect under the given transform. The hand
 * shrinks from scale 1.2 to 0.6 and grows back in 0.1 s steps, and the effect is replayed whenever
 * it has stopped. The coroutine only ends once the hand or the effect is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MHand : MonoBehaviour
{
	public IEnumerator PlayHandEffect(Transform _c)
    {
		GameObject hand = UguiMaker.newGameObject("hand", _c.transform);
		UguiMaker.InitGameObj(hand, _c.transform, "hand", Vector3.zero, Vector3.one);
		Image img_hand = UguiMaker.newImage("hand", hand.transform, "happyfish_sprite", "hand", true, LoadResourcesEnum.Ab);
		img_hand.raycastTarget = false;
		//提示动画
		ParticleSystem effect = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("prefab/clickFX/clickFX")).GetComponent<ParticleSystem>();
		UguiMaker.InitGameObj(effect.gameObject, img_hand.rectTransform, "effect", new Vector3(-10, 10, 0), Vector3.one);
		effect.loop = false;
		effect.Play();
		float p = 0;
		WaitForSeconds ws = new WaitForSeconds(0.1f);
		while(true)
		{
			// Destroyed Unity objects compare equal to null, so destroying the hand, the effect or
			// _c ends the loop at its next check.
			if (effect == null)
				break;
			if (!effect.isPlaying)
				effect.Play();
			if (hand == null)
				break;
			for (float i = 0; i <= 1; i += 0.2f)
			{
				p = Mathf.Sin((Mathf.PI / 2) * i);
				hand.transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, Vector3.one * 0.6f, p);
				yield return ws;
			}
			if (hand == null)
				break;
			for (float i = 0; i <= 1; i += 0.2f)
			{
				p = Mathf.Sin((Mathf.PI / 2) * i);
				hand.transform.localScale = Vector3.Lerp(Vector3.one * 0.6f, Vector3.one * 1.2f, p);
				yield return ws;
			}
			yield return ws;
		}
	}
}
