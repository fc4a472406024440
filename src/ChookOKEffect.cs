/*
 * Spins this element 10 degrees about z each frame, so speed follows frame rate.
 */
using UnityEngine;

public class ChookOKEffect : MonoBehaviour 
{
	RectTransform mRtran{ get; set; }
	void Start () 
	{
		mRtran = this.gameObject.GetComponent<RectTransform> ();
	}
	void Update () 
	{
		mRtran.localEulerAngles  = mRtran.localEulerAngles + new Vector3 (0, 0, 10);
	}
}
