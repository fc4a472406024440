/*
 * Builds a ring of eight TLight children around this object and later shows them all at once.
 * CtrlLightShine then destroys this object, lights included, two seconds later.
 */
using UnityEngine;
using System.Collections;

public class TLightCtrl: MonoBehaviour
{
	public TLightCtrl ()
	{
		
	}

	public void Init()
	{
		StartCoroutine(TInit());
	}

	IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		Vector3[] pos = {
			new Vector3(0, -50, 0), 
			new Vector3(-64f, -50f, 0), 
			new Vector3(-67f, 0, 0), 
			new Vector3(-64, 50, 0), 
			new Vector3(0, 52, 0), 
			new Vector3(62, 50, 0), 
			new Vector3(67, 0, 0), 
			new Vector3(64f, -50f, 0)
		};
		for (int i = 0; i < 8; i++)
		{
			GameObject go = UguiMaker.newGameObject("light" + i, transform);
			// Each light starts at zero scale and stays hidden until TLight.CtrlLightShine sets
			// its scale to one.
			UguiMaker.InitGameObj(go, transform, "light" + i, Vector3.zero, Vector3.zero);
			TLight tl = go.AddComponent<TLight>();
			tl.Init(pos[i]);
		}
	}

	public void CtrlLightShine()
	{
		TLight[] tl = transform.GetComponentsInChildren<TLight>();
		for (int i = 0; i < tl.Length; i++)
		{
			tl[i].CtrlLightShine();
		}

		GameObject.Destroy(gameObject, 2f);
	}
}
