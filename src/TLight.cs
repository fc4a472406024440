/*
 * A light made of three stacked images. Init places it and creates the images in the order
 * Common.BreakRank returns, showing only the first. CtrlLightShine then changes which image is
 * visible every 0.1 s until the light is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TLight: MonoBehaviour
{
	public TLight ()
	{
		
	}

	void OnEnable()
	{
		transform.localRotation = Quaternion.identity;
	}

	public void Init(Vector3 pos)
	{
		transform.localPosition = pos;
		StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		float p = 0.0f;
		WaitForSeconds wfs = new WaitForSeconds(0.01f);
		Image img = null;
		var list = new List<string>()
		{
			"ship_cle1",
			"ship_cle2",
			"ship_cle3"

		};

		list = Common.BreakRank(list);

		for (int i = 0; i < 3; i++)
		{
			string image = list[i];
			img = UguiMaker.newImage(image, transform, "takeboat_sprite", image, false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img.gameObject, transform, image, Vector3.zero, Vector3.one);
			if (i != 0)
			{
				img.enabled = false;
			}
		}

		yield break;
	}

	IEnumerator LightShineing()
	{
		yield return new WaitForSeconds(0.1f);
		WaitForSeconds wfs = new WaitForSeconds(0.1f);
		Image[] imgs = transform.GetComponentsInChildren<Image>();
		int index = 0;
		while (true)
		{
			// With three images the steps go: 0 off and 1 on, then 1 off and 2 on, then index 3
			// wraps to 0 so 2 goes off and 0 comes on.
			imgs[index++].enabled = false;
			index %= 3;
			imgs[index].enabled = true;
			index %= 3;
			yield return wfs;
		}
	}

	public void CtrlLightShine()
	{
		transform.localScale = Vector3.one;
		StartCoroutine(LightShineing());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
