/*
 * Spins the object about z by 2 degrees per 0.01 s wait, starting from angle 0 one tenth of a
 * second after CtrlRoll, and runs until its coroutine is stopped.
 */
using UnityEngine;
using System.Collections;

public class VMWheel : MonoBehaviour {

    #region 转动
    public void CtrlRoll()
    {
        StartCoroutine(Roll());
    }
    IEnumerator Roll()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float angleSpeed = 2;
        Vector3 eular = Vector3.zero;
        while (true)
        {
            eular.z += angleSpeed;
            transform.localEulerAngles = eular;
            yield return wf;
        }
    }
    #endregion
}
