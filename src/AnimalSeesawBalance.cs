/*
 * Builds a seesaw from UI pieces and tilts its lever to match the weight on each side. setData
 * must run first, because it creates the shadow, the base images and the GangGan lever that every
 * other method uses. Placing or removing an animal updates the lever's side counts, plays a
 * controller animation and restarts the TSeesaw coroutine. That coroutine eases the lever to an
 * angle of mNum1 minus mNum2 degrees and then gives it a small bounce. getCurrResult reports
 * balance from the same two numbers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AnimalSeesawBalance : MonoBehaviour
{
    /// <summary>
    /// Step added to the easing progress on each 0.01 second tick; 0.02 gives 50 ticks, so one ease
    /// lasts at least about half a second.
    /// </summary>
    private float speed = 0.02f;
    //动物转动的距离
    private float ofsetAngle = 10;
    public string mPrefab { get; set; }
    void Start()
    {
    }
    void Update()
    {

    }

    GangGan ganggan { get; set; }
    RawImage shadow { get; set; }
    /// <summary>
    /// Children are created in drawing order, since later UGUI siblings render on top: the shadow
    /// sits behind everything, and the lever sits between the base's back and front images.
    /// </summary>
    public void setData(string _prefab)
    {
        shadow = UguiMaker.newRawImage("shadow", transform, "animalseesaw_texture", "ganggan_shadow");
        shadow.transform.localPosition = new Vector3(13, -200, 0);
        var o1 = UguiMaker.newImage("dizuo_bg", transform, "animalseesaw_sprite", "dizuo_bg");
        o1.transform.localPosition = new Vector3(3, -63, 0);
        ganggan = UguiMaker.newGameObject("ganggan", transform).AddComponent<GangGan>();
        ganggan.setInit();
        ganggan.transform.localPosition = new Vector3(0, -69, 0);
        var o3 = UguiMaker.newImage("dizuo_up", transform, "animalseesaw_sprite", "dizuo_up");
        o3.transform.localPosition = new Vector3(0, -138, 0);
        mPrefab = _prefab;
    }

    /// <summary>
    /// Works only after setData has created the shadow.
    /// </summary>
    public void closeShadow()
    {
        shadow.enabled = false;
    }
    /// <summary>
    /// 刚放上
    /// </summary>
    /// <param name="spine"></param>
    /// <param name="ismany"></param>
    public void addLeft(AnimalSeesawSpine spine, bool ismany = false)
    {
        // Each side holds at most four animals; further adds return without touching the lever.
        if (ganggan.numLfet >= 4)
        {
            return;
        }
        ganggan.setLeft(spine);
        ganggan.numLfet++;
        var g = spine.mNum;
        // With ismany set, the lever is not animated, leaving the tilt to a later call such as
        // startSeesaw.
        if (!ismany)
        {
            AnimalSeesawCtr.mTransform.playShowAnimal();
            // Stopping by name before starting keeps only one TSeesaw running; the string overload
            // matters because only coroutines started by name can be stopped by name.
            StopCoroutine("TSeesaw");
            StartCoroutine("TSeesaw", 1);
        }
    }
    public void rotationLeft(int _ofset)
    {
        StopCoroutine("TSeesaw");
        StartCoroutine("TSeesaw", _ofset);
    }
    public void closeDemo()
    {
        ganggan.closeDemo();
    }
    public void resetAnimalPos()
    {
        ganggan.resetAnimalPos();
    }
    /// <summary>
    /// 放上
    /// </summary>
    /// <param name="spine"></param>
    public void addRight(AnimalSeesawSpine spine, bool ismany = false)
    {
        if (ganggan.numRight >= 4)
        {
            return;
        }
        ganggan.setRight(spine);
        ganggan.numRight++;
        var g = spine.mNum;
        if (!ismany)
        {
            AnimalSeesawCtr.mTransform.playShowAnimal();
            StopCoroutine("TSeesaw");
            g = Mathf.Abs(ganggan.mNum2 - spine.mNum);
            StartCoroutine("TSeesaw", 1);
        }
    }

    public void rotationRight(int _ofset)
    {
        StopCoroutine("TSeesaw");
        // The offset is negated, so a positive value selects the negative-sign bounce branch in
        // TSeesaw.
        StartCoroutine("TSeesaw", -_ofset);
    }
    public void playErr()
    {
        ganggan.playErr();
    }

    public void playSuc()
    {
        ganggan.playSuc();
    }

    public void playDemo()
    {
        ganggan.playDemo();
    }

    /// <summary>
    /// 取走 右侧
    /// </summary>
    /// <param name="spine"></param>
    public void drogRight(AnimalSeesawSpine spine)
    {
        if (ganggan.numRight < 0)
        {
            return;
        }
        AnimalSeesawCtr.mTransform.playCloseAnimal();
        ganggan.drogRight(spine);
        ganggan.numRight--;
        var g = spine.mNum;
        StopCoroutine("TSeesaw");
        StartCoroutine("TSeesaw", 1);
    }
    /// <summary>
    /// 左侧
    /// </summary>
    /// <param name="spine"></param>
    public void drogLeft(AnimalSeesawSpine spine)
    {
        if (ganggan.numLfet < 0)
        {
            return;
        }
        AnimalSeesawCtr.mTransform.playCloseAnimal();
        ganggan.drogleft(spine);
        ganggan.numLfet--;
        var g = spine.mNum;
        StopCoroutine("TSeesaw");
        // Passing minus the animal's number gives a negative argument when mNum is positive, which
        // selects the +2 degree bounce.
        StartCoroutine("TSeesaw", -g);
    }



    public void startSeesaw(int _offset)
    {
        StopCoroutine("TSeesaw");
        StartCoroutine("TSeesaw", _offset);
    }

    /// <summary>
    /// Only the sign of _ofsettype is used: a negative value picks a +2 degree bounce, and zero or
    /// a positive value picks -2.
    /// </summary>
    IEnumerator TSeesaw(int _ofsettype)
    {
        yield return new WaitForSeconds(0.3f);
        var stamp = ganggan.transform.localEulerAngles.Parse180();

        // The target tilt in degrees is the difference of the two side values; for example, mNum1
        // 5 and mNum2 3 give z = 2.
        float angleOff = ganggan.mNum1 - ganggan.mNum2;
        var stamp1 = new Vector3(0, 0, angleOff);

        for (float i = 0; i < 1;)
        {
            // A quarter sine wave eases out: at i = 0.5 the lerp factor is about 0.71, so moving
            // from 0 toward 2 degrees the lever is at about 1.41.
            var mathtime = Mathf.Sin((i) * Mathf.PI / 2);
            ganggan.transform.localEulerAngles = Vector3.Lerp(stamp, stamp1, mathtime);

            yield return new WaitForSeconds(0.01f);
            i += speed;
        }
        stamp = stamp1;

        angleOff = -2;
        if (_ofsettype < 0)
        {
            angleOff = 2;
        }
        for (float i = 0; i < 1;)
        {
            // sin(i·π) rises to 1 at i = 0.5 and falls back to 0, so the lever overshoots by up to
            // 2 degrees and returns over about 100 ticks.
            var mathtime = Mathf.Sin((i) * Mathf.PI);
            ganggan.transform.localEulerAngles = stamp + new Vector3(0, 0, angleOff * mathtime) + new Vector3(0, 0, 360);

            yield return new WaitForSeconds(0.01f);
            i += 0.01f;
        }
        // Snaps to the exact target, since the loop ends with the bounce offset close to but not
        // exactly zero.
        ganggan.transform.localEulerAngles = stamp;
    }

    /// <summary>
    /// Balanced only when both sides are equal and non-zero: 3 and 3 give true, while 0 and 0 or 3
    /// and 2 give false.
    /// </summary>
    public bool getCurrResult()
    {
        var bool1 = ganggan.mNum1 == ganggan.mNum2 ? true : false;
        if (bool1)
        {
            if (ganggan.mNum1 == 0 || ganggan.mNum2 == 0)
            {
                bool1 = false;
            }
        }
        return bool1;
    }

    /// <summary>
    /// After a 3 second wait, swings the lever 6 degrees from its current angle, flips the
    /// direction, pauses 3 seconds and repeats forever.
    /// </summary>
    IEnumerator TSeesawTest()
    {
        var _ofsetAngle = 6;
        yield return new WaitForSeconds(3);

        while (true)
        {
            var stamp = ganggan.transform.localEulerAngles;

            for (float i = 0; i < 1;)
            {
                var mathtime = Mathf.Sin((i) * Mathf.PI / 2);
                ganggan.transform.localEulerAngles = stamp + new Vector3(0, 0, _ofsetAngle * mathtime + 360);

                yield return new WaitForSeconds(0.01f);
                i += speed;
            }
            _ofsetAngle *= -1;
            yield return new WaitForSeconds(3);
        }
    }


}
