/*
 * Wraps a ToGangGan seesaw beam. initData builds a hidden shadow, the beam and a hanging line.
 * setSpine and drogSpine pass a spine to one side of the beam, chosen by todic, and then tilt the
 * beam with TSeesaw. The beam's mNum1 and mNum2 are the shared state: the tilt angle is their
 * difference, getCurrResult is true only when they are equal and non-zero, and resetData zeroes
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine;
using Spine.Unity;

/// <summary>
/// 控制物体乌龟物体左右对称
/// </summary>
public class ToBlance : MonoBehaviour
{
    ToGangGan ganggan { get; set; }

    RawImage shadow { get; set; }

    int leftLoseTimes = 0;
    int rightLoseTimes = 0;

    /// <summary>
    /// Step of the first tilt loop in TSeesaw; 0.02 gives about 50 frames, so a smaller value gives
    /// a slower tilt.
    /// </summary>
    float speed = 0.02f;
    float ofsetAngle = 10f;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    { }

    public bool isSetSpine()
    {
        bool result = true;
        // False only when both sides are zero.
        if (ganggan.mNum1 == 0 && ganggan.mNum2 == 0)
        {
            result = false;
        }
        return result;
    }
    public bool getCurrResult()
    {
        // Equal sides count as balanced only when both are non-zero, so 0 and 0 gives false.
        bool result = ganggan.mNum1 == ganggan.mNum2 ? true : false;
        if (result)
        {
            if (ganggan.mNum1 == 0 || ganggan.mNum2 == 0)
            {
                result = false;
            }
        }
        return result;
    }
    public void playErr()
    {
        ganggan.playErr();
    }
    public void playSuc()
    {
        ganggan.playSuc();
    }


    public void resetData()
    {
        ganggan.mNum1 = 0;
        ganggan.mNum2 = 0;
        ganggan.resetData();
    }
    public void initData()
    {
        // The shadow starts hidden at half opacity until showShadow is called.
        shadow = UguiMaker.newRawImage("shadow", transform, "tortoiseblance_texture", "ganggan_shadow", false);
        shadow.transform.localPosition = new Vector3(0, -142, 0);
        Color t1 = shadow.color;
        t1.a = 0.5f;
        shadow.color = t1;
        shadow.enabled = false;

        ganggan = UguiMaker.newGameObject("ganggan", transform).AddComponent<ToGangGan>();
        ganggan.initData();

        RawImage line = UguiMaker.newRawImage("line", transform, "tortoiseblance_texture", "line", false);
        line.rectTransform.pivot = new Vector2(0.5f, 1);
        line.transform.localPosition = new Vector3(0, 480, 0);
    }
    public void SpineToDemo()
    {
        ganggan.SpineToDemo();
    }
    public Vector3 getEndPos(TortoiseBlanceSpine spine)
    {
        return ganggan.getEndPos(spine);
    }
    public void setSpine(TortoiseBlanceSpine spine)
    {
        // init is the wobble direction passed to TSeesaw: -1 for todic 1 and 1 otherwise;
        // drogSpine uses the opposite signs.
        int init = 1;
        if (spine.todic == 1)
        {
            ganggan.setRight(spine);
            init = -1;
        }
        else
        {
            ganggan.setLeft(spine);
            init = 1;
        }
        TortoiseBlanceCtr.mTransform.playShowAnimal();
        this.StartCoroutine("TSeesaw", init);
    }
    public void drogSpine(TortoiseBlanceSpine spine)
    {
        int init = 1;
        if (spine.todic == 1)
        {
            ganggan.drogRight(spine);
            init = 1;
        }
        else
        {
            init = -1;
            ganggan.drogLeft(spine);
        }
        this.StartCoroutine("TSeesaw", init);
    }
    public void showShadow()
    {
        shadow.enabled = true;
    }

    public void addLeft(AnimalSeesawSpine spine, bool ismany = false)
    {
    }
    public void addRight(AnimalSeesawSpine spine, bool ismany = false)
    {
    }
    IEnumerator TSeesaw(int _ofsettype)
    {
        yield return new WaitForSeconds(0.3f);
        Vector3 stamp = Common.Parse180(ganggan.transform.localEulerAngles);
        // The tilt target is mNum1 − mNum2 degrees around z; for example, 3 and 1 give 2 degrees.
        float angleOff = ganggan.mNum1 - ganggan.mNum2;
        Vector3 stamp1 = new Vector3(0, 0, angleOff);
        for (float i = 0; i < 1; i += speed)
        {
            float mathtime = Mathf.Sin((i) * Mathf.PI * 0.5F);
            ganggan.transform.localEulerAngles = Vector3.Lerp(stamp, stamp1, mathtime);
            yield return new WaitForSeconds(0.01f);
        }
        stamp = stamp1;
        // After the tilt settles, the beam wobbles by up to 2 degrees, negative for a positive
        // _ofsettype and positive otherwise; sin(πi) rises and returns to zero over 100 steps.
        angleOff = -2;
        if (_ofsettype < 0)
        {
            angleOff = 2;
        }
        for (float i = 0; i < 1; i += 0.01f)
        {
            float mathtime = Mathf.Sin((i) * Mathf.PI);
            // Adding 360 leaves the rotation itself unchanged.
            ganggan.transform.localEulerAngles = stamp + new Vector3(0, 0, angleOff * mathtime + 360);
            yield return new WaitForSeconds(0.01f);
        }
        // Ends exactly on the tilt target.
        ganggan.transform.localEulerAngles = stamp;
    }
}
