/*
 * Drives one cake on screen: TInit waits briefly, builds a child carrying DACCake named after this
 * object, then eases this object from initPos to tarPos. The public Ctrl methods start eased
 * position, scale and rotation animations as coroutines on this object using the four public
 * vectors. isShake keeps shakes from overlapping, and CtrlScale and OnDisable stop every running
 * coroutine and clear it.
 */
using System.Collections;
using UnityEngine;

public class DACCakeMgr : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    [HideInInspector]
    public Vector3 initScale = Vector3.zero;
    [HideInInspector]
    public Vector3 tarScale = Vector3.zero;

    bool isShake = false;

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        Transform temp = null;
        DACCake dack = null;

        // The child is named before DACCake.Init runs, since that call reads the GameObject name
        // at once to name the pieces.
        temp = UguiMaker.newGameObject(string.Empty, transform).transform;
        UguiMaker.InitGameObj(temp.gameObject, transform, name, Vector3.zero, Vector3.one);
        dack = temp.gameObject.AddComponent<DACCake>();
        dack.Init(0);


        // Move copies initPos and tarPos only after its own 0.1 second wait, so callers can still
        // set them up to that point.
        CtrlMove(0.08f);
    }

    /// <summary>
    /// 控制运动
    /// </summary>
    /// <param name="_step"></param>
    public void CtrlMove(float _step = 0.08f)
    {
        StartCoroutine(Move());
    }

    /// <summary>
    /// 位移匀速插值0-1
    /// </summary>
    /// <param name="_step"></param>
    /// <returns></returns>
    IEnumerator Move(float _step = 0.08f)
    {

        yield return new WaitForSeconds(0.1f);

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0f;
        // With a step of 0.08, i takes 13 values from 0 to 0.96; p = sin(πi/2) eases out, e.g. i =
        // 0.48 gives p ≈ 0.68, and the last step reaches about 0.998, so the line after the loop
        // snaps to the target.
        for (float i = 0f; i < 1f; i += _step)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        transform.localPosition = _tar;
    }
    /// <summary>
    /// 缩放的提示
    /// </summary>
    /// <param name="_step"></param>
    public void CtrlScaMove(float _step = 0.08f)
    {
        StartCoroutine(ScaMove());
    }
    /// <summary>
    /// 位移加缩放的提示
    /// </summary>
    /// <param name="_step"></param>
    /// <returns></returns>
    IEnumerator ScaMove(float _step = 0.08f)
    {

        yield return new WaitForSeconds(0.1f);

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0f;
        for (float i = 0f; i < 1f; i += _step)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            // initScale and tarScale are read on each step rather than copied, so changing them
            // mid-run takes effect at once; both default to zero.
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
        transform.localPosition = _tar;
        transform.localScale = tarScale;
    }

    public void CtrlShake()
    {
        if (!isShake)
        {
            // The sound plays only when a new shake starts, so repeated calls during a shake stay
            // silent.
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
            StartCoroutine(Shake());
        }

    }

    IEnumerator Shake()
    {
        isShake = true;
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            // Over 13 steps sin(4πi) makes two full swings of up to 10 degrees about z; the z
            // angle is replaced, not added to the starting one.
            p = Mathf.Sin(Mathf.PI * 2f * 2f * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.rotation = Quaternion.identity;
        isShake = false;
    }

    #region 放大缩小
    public void CtrlScale()
    {
        // Cancels any move or shake already running, so isShake is cleared.
        StopAllCoroutines();
        isShake = false;
        initScale = transform.localScale;
        StartCoroutine(Scale());
    }

    IEnumerator Scale()
    {

        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
    }
    #endregion
    private void OnDisable()
    {
        StopAllCoroutines();
        // A shake cut off here would otherwise leave isShake true and block every later CtrlShake.
        isShake = false;
    }
}
