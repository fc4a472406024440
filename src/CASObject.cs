/*
 * Moves one second-stage object in and out and reports to the second stage. Init fits a
 * BoxCollider to the rect, puts the object on layer 10 and eases it to the target; CtrlLeave lifts
 * it 900 units. isStop is false while moving and true on arrival, which then calls EnterFinish
 * with the object's name or LeaveFinish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第二关台子上的物体：Init 从上面落到位置上（落好后让第二关显示它的影子），可以被点中（第10层的碰撞框）；
/// CtrlLeave 往上飞走，飞完 isStop 为 true 并告诉第二关。
/// </summary>
public class CASObject : MonoBehaviour
{
    public bool isStop = false;
    private RectTransform mRtran;

    public void Init(Vector3 _target)
    {
        mRtran = GetComponent<RectTransform>();
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        if (null == box)
            box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(mRtran.sizeDelta.x, mRtran.sizeDelta.y, 1);
        box.center = Vector3.zero;
        gameObject.layer = 10;
        StartCoroutine(TMove(_target, false));
    }

    public void CtrlLeave()
    {
        // Uses mRtran set by Init, so Init must have run first.
        Vector3 target = mRtran.anchoredPosition3D;
        target.y += 900;
        StartCoroutine(TMove(target, true));
    }

    IEnumerator TMove(Vector3 _target, bool _leave)
    {
        isStop = false;
        Vector3 init = mRtran.anchoredPosition3D;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.05f)
        {
            // Entering uses sin (fast start, soft stop) and leaving uses 1 - cos (soft start, fast
            // finish) over about 20 steps.
            float p = _leave ? 1 - Mathf.Cos(Mathf.PI / 2 * i) : Mathf.Sin(Mathf.PI / 2 * i);
            mRtran.anchoredPosition3D = Vector3.Lerp(init, _target, p);
            yield return wf;
        }
        mRtran.anchoredPosition3D = _target;
        isStop = true;
        if (_leave)
            CylinderAndSphereCtrl.gInstanse.CAS2.LeaveFinish();
        else
            CylinderAndSphereCtrl.gInstanse.CAS2.EnterFinish(name);
    }
}
