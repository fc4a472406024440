/*
 * Its Init has an empty body, so calling it changes nothing.
 */
using UnityEngine;

public class ADFont : MonoBehaviour {

    public void Init() { }
}
