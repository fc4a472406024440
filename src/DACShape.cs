/*
 * Builds and animates one shape made of four UI images. InitIregular and InitRegular each add four
 * children from dividingacake_sprite at fixed positions for a layout number, irregular layouts 1
 * to 10 and regular ones 1 to 6; other numbers add nothing. The Ctrl methods start coroutines that
 * ease position, scale or rotation using the public vectors, and OnEnable gives the object a box
 * collider once. CtrlScale and OnDisable stop all coroutines and clear the shake guard.
 */
using System.Collections;
using UnityEngine;

public class DACShape : MonoBehaviour
{

    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    /// <summary>
    /// CtrlScale and CtrlBlinkScale overwrite this with the current scale, so a value set for
    /// ScaMove is lost if either runs first.
    /// </summary>
    [HideInInspector]
    public Vector3 initScale = Vector3.zero;
    /// <summary>
    /// Defaults to zero, so Scale or ScaMove run without setting it shrinks the shape to nothing.
    /// </summary>
    [HideInInspector]
    public Vector3 tarScale = Vector3.zero;

    /// <summary>
    /// Set for the whole run of Shake, including its opening wait, so a second CtrlShake in that
    /// time does nothing.
    /// </summary>
    bool isShake = false;

    BoxCollider bc { get; set; }
    private void OnEnable()
    {
        // The null check keeps re-enabling from adding a second collider; the box is a 300-unit
        // cube centered on the pivot.
        if (bc == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = Vector3.one * 300;
        }

    }

    /// <summary>
    /// 根据type初始化不规则图形
    /// </summary>
    /// <param name="_type"></param>
    public void InitIregular(int _type = 0)
    {
        // Each layout lists its four piece positions in piece order; piece i+1 gets sprite
        // type_(i+1) and is named i+1, so type 3 loads sprites 3_1 to 3_4 into children 1 to 4.
        var tImg = default(UnityEngine.UI.Image);
        Vector3[] posList_1 = null;
        switch (_type)
        {
            case 1:
                posList_1 = new Vector3[] { new Vector3(-82, 37f, 0), Vector3.zero, new Vector3(-4f, 101, 0), new Vector3(72f, 16, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    // Children are named by piece index alone, so the layout number shows only in
                    // the sprite key.
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 2:
                posList_1 = new Vector3[] { new Vector3(-78, 42, 0), new Vector3(75f, 42, 0), new Vector3(-78, -15, 0), new Vector3(75f, -16, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 3:
                posList_1 = new Vector3[] { new Vector3(-94, -4, 0), new Vector3(-91, -4, 0), new Vector3(60, -4, 0), new Vector3(64f, -4, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 4:
                posList_1 = new Vector3[] { new Vector3(-81, 0, 0), new Vector3(67.4f, 2.2f, 0), new Vector3(68f, -73.4f, 0), new Vector3(-81.4f, 75.5f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 5:
                posList_1 = new Vector3[] { new Vector3(-76.7f, -59, 0), new Vector3(-77f, 90f, 0), new Vector3(73f, 90f, 0), new Vector3(73.1f, -60, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 6:
                posList_1 = new Vector3[] { new Vector3(76, -2, 0), new Vector3(-23f, 44f, 0), new Vector3(-75f, -4f, 0), new Vector3(-1f, -105, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 7:
                posList_1 = new Vector3[] { new Vector3(35, 72, 0), new Vector3(-56f, -79f, 0), new Vector3(33f, -80f, 0), new Vector3(-55f, 72f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 8:
                posList_1 = new Vector3[] { new Vector3(30, 71, 0), new Vector3(71f, -78f, 0), new Vector3(-39f, -79f, 0), new Vector3(-79f, 71f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 9:
                posList_1 = new Vector3[] { new Vector3(97, -43, 0), new Vector3(-2f, 109f, 0), new Vector3(-53f, -43f, 0), new Vector3(-57f, -42f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 10:
                posList_1 = new Vector3[] { new Vector3(77.3f, -2.6f, 0), new Vector3(-73.4f, 1f, 0), new Vector3(-74f, -2.6f, 0), new Vector3(77.2f, 26f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            // An unknown type leaves the shape without pieces and raises no error.
            default:
                break;
        }
    }

    /// <summary>
    /// 初始渲 type 1-6魔板;type 1-4格板
    /// </summary>
    /// <param name="_type"></param>
    public void InitRegular(int _type = 0)
    {
        // Works like InitIregular but prefixes sprite keys with g, so InitRegular(2) loads g2_1 to
        // g2_4 into children named 1 to 4.
        var tImg = default(UnityEngine.UI.Image);
        Vector3[] posList_1 = null;
        switch (_type)
        {
            case 1:
                posList_1 = new Vector3[] { new Vector3(77.3f, 73f, 0), new Vector3(-71.7f, 73f, 0), new Vector3(-71.7f, -76f, 0), new Vector3(77.2f, -77f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 2:
                posList_1 = new Vector3[] { new Vector3(-73.6f, -5.1f, 0), new Vector3(77.4f, -6.4f, 0), new Vector3(2f, 69.5f, 0), new Vector3(1.6f, -80.3f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 3:
                posList_1 = new Vector3[] { new Vector3(78, 0, 0), new Vector3(75.2f, 0, 0), new Vector3(-77f, 0, 0), new Vector3(-74f, 0f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 4:
                posList_1 = new Vector3[] { new Vector3(0, 112.4f, 0), new Vector3(0, 36.1f, 0), new Vector3(0, -40.2f, 0), new Vector3(0, -116.2f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 5:
                posList_1 = new Vector3[] { new Vector3(-75, 0, 0), new Vector3(77f, 0, 0), new Vector3(-72f, 0, 0), new Vector3(78.8f, 0f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;

            case 6:
                posList_1 = new Vector3[] { new Vector3(-113.6f, 0, 0), new Vector3(-36.8f, 0, 0), new Vector3(40f, 0, 0), new Vector3(116.7f, 0f, 0) };
                for (int i = 0; i < posList_1.Length; i++)
                {
                    tImg = UguiMaker.newImage(string.Empty, transform, "dividingacake_sprite", "g" + _type + "_" + (i + 1), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg.gameObject, transform, (i + 1).ToString(), posList_1[i], Vector3.one);
                }
                break;
            // Numbers above 6 or below 1 add nothing.
            default:
                break;
        }
    }

    /// <summary>
    /// 控制运动
    /// </summary>
    /// <param name="_step"></param>
    public void CtrlMove(float _step = 0.08f)
    {
        // Move starts with its default step of 0.08, so the animation has 13 steps.
        StartCoroutine(Move());
    }

    /// <summary>
    /// 位移匀速插值0-1
    /// </summary>
    /// <param name="_step"></param>
    /// <returns></returns>
    IEnumerator Move(float _step = 0.08f)
    {

        // The 0.1 second wait comes before initPos and tarPos are copied, so values set just after
        // CtrlMove still apply.
        yield return new WaitForSeconds(0.1f);

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0f;
        // i runs 0, 0.08, … 0.96, 13 steps of at least one frame each; p = sin(πi/2) starts fast
        // and slows near the end, e.g. i = 0.48 gives p ≈ 0.68.
        for (float i = 0f; i < 1f; i += _step)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        // The loop stops at p ≈ 0.998, so this snap is what puts the shape exactly on tarPos.
        transform.localPosition = _tar;
    }
    /// <summary>
    /// 缩放的提示
    /// </summary>
    /// <param name="_step"></param>
    public void CtrlScaMove(float _step = 0.08f)
    {
        // Starts ScaMove with its default step; it changes position and scale on the same eased
        // curve.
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
            // Unlike the copied positions, initScale and tarScale are read on every step, so
            // changing them mid-run changes the path.
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
        transform.localPosition = _tar;
        transform.localScale = tarScale;
    }

    public void CtrlShake()
    {
        // Unlike the cake manager's shake, this one plays no sound; calls during a running shake
        // are ignored.
        if (!isShake)
            StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        isShake = true;
        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Only z is overwritten each step; x and y keep the angles the shape had when the shake
        // began.
        Vector3 initEular = transform.localEulerAngles;
        float A = 10f;
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            // sin(4πi) over i = 0 to 0.96 makes two full swings, so z reaches about ±10 degrees
            // twice before the reset.
            p = Mathf.Sin(Mathf.PI * 2f * 2f * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        // Resets the world rotation, so any rotation set before the shake is cleared rather than
        // restored.
        transform.rotation = Quaternion.identity;
        isShake = false;
    }
    #region 放大缩小
    public void CtrlScale()
    {
        // Cancels any move or shake already running, so isShake is cleared.
        StopAllCoroutines();
        isShake = false;
        // The current scale becomes the start point, so Scale grows or shrinks from wherever the
        // shape is now toward tarScale.
        initScale = transform.localScale;
        StartCoroutine(Scale());
    }

    IEnumerator Scale()
    {

        yield return new WaitForSeconds(0.1f);
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Uses the same 13-step eased curve as Move; only the scale changes.
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
    }
    #endregion
    public void CtrlBlinkScale()
    {
        // Captured here, so the pulses are relative to the scale at call time.
        initScale = transform.localScale;
        // BlinkScale starts at once, with no opening wait, and is stopped by CtrlScale or
        // OnDisable like the other coroutines.
        StartCoroutine(BlinkScale());
    }

    IEnumerator BlinkScale()
    {
        float p = 0f;
        float n = 0.3f;
        // Each step waits at least 0.01 seconds and one frame, so the blink lasts at least about
        // half a second.
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i += 0.02f)
        {
            // |sin| gives four pulses over about 51 frames. Each pulse grows the scale by up to
            // 30% and falls back to near initScale; the end sets it back exactly.
            p = Mathf.Abs(Mathf.Sin(Mathf.PI * 2f * 2f * i));
            transform.localScale = initScale * (1 + p * n);
            yield return wf;
        }
        transform.localScale = initScale;
    }



    private void OnDisable()
    {
        StopAllCoroutines();
        // Clears the guard a cut-off Shake would leave set, so CtrlShake works again after
        // re-enabling.
        isShake = false;
    }
}
