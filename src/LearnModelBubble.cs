/*
 * Moves a given object in two legs, first toward poslist[0] and then toward poslist[1], and
 * destroys it at the end, so poslist needs at least two entries. Each leg ends once the object is
 * within 10 units of its target. The host component destroys its own GameObject when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LearnModelBubble : MonoBehaviour {

	public IEnumerator BubbleFly(GameObject _go, List<Vector3> poslist)
	{
		yield return new WaitForSeconds(0.1f);
		float p = 0;
		Transform _tr = _go.transform;
		Vector3 _tempP = Vector3.zero;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float i = 0; i <= 1; i+=0.001f)
		{
			p = Mathf.Sin((Mathf.PI / 2) * i);
			_tempP = Vector3.Lerp(_tr.localPosition, poslist[0], p);
			// This inner loop runs entirely within one frame, pulling the object most of the way
			// to _tempP before the 0.01 s wait.
			for (float j = 0; j <= 1; j += 0.001f)
			{
				p = Mathf.Sin((Mathf.PI / 2) * j);
				_tr.localPosition = Vector3.Lerp(_tr.localPosition, _tempP, p);
			}
			if (Vector3.Distance(_tr.localPosition, poslist[0]) < 10)
			{
				break;
			}
			yield return wf;
		}

		for (float i = 0; i <= 1;i+=0.001f)
		{
			p = Mathf.Sin((Mathf.PI / 2) * i);
			_tempP = Vector3.Lerp(_tr.localPosition, poslist[1], p);
			for (float j = 0; j <= 1; j+=0.001f)
			{
				p = Mathf.Sin((Mathf.PI / 2) * j);
				_tr.localPosition = Vector3.Lerp(_tr.localPosition, _tempP, p);
			}
			if (Vector3.Distance(_tr.localPosition, poslist[1]) < 10)
			{
				break;
			}
			yield return wf;
		}
		Destroy(_go);
	}

	private void OnDisable()
	{
		Destroy(gameObject);
	}
}
