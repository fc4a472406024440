/*
 * Each frame adds fspeed times the frame time to a stored z angle and applies that angle as this
 * object's local rotation.
 */
using UnityEngine;

public class MRotateObj : MonoBehaviour {

    public bool bRotate = true;

    public float fspeed = -2;
    Vector3 vrotate = Vector3.zero;
    void Update()
    {


        vrotate+= new Vector3(0, 0, Time.deltaTime * fspeed);
        transform.localEulerAngles = vrotate;
    }
   
}
