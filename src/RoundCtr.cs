using UnityEngine;

public class RoundCtr : MonoBehaviour {

	bool roundStat = false;
	float mAngle = 0;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (roundStat == false) return;

		// One degree per frame clockwise, so the spin speed follows the frame rate.
		mAngle--;

		transform.localEulerAngles = new Vector3(0,0,mAngle);
	}
	//停止旋转
	public void stop(){
		mAngle = 0;
		transform.localEulerAngles = new Vector3(0,0,0);
		roundStat = false;
	}

	public void round(){
		roundStat = true;
	}
}
