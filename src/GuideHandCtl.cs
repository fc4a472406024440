/*
 * Shows two independent hint animations under one object: a hand that presses on a point and a
 * hand that drags between two points. Each hint has its own root, built on the first GuideTipClick
 * or GuideTipDrag and then reused. Each also keeps its own coroutine handle, so starting a hint
 * again stops the running one instead of stacking a second. The Stop methods halt the coroutine
 * and hide the root without destroying it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 指导的手：点击提示（在一个世界坐标点上反复按下）和拖拽提示（从起点拖到终点，count次，-1为一直重复）。
/// 创建一次后重复使用，StopClick/StopDrag关闭对应的提示。
/// </summary>
public class GuideHandCtl : MonoBehaviour
{
    public static GuideHandCtl Create(Transform _parent)
    {
        return UguiMaker.newGameObject<GuideHandCtl>("GuideHandCtl", _parent);
    }

    //手指的食指前端相对手图片中心的位置（偏移量为0时提示点就在食指前端）
    static Vector3 gFingerOffset = new Vector3(26f, -26f, 0f);

    /// <summary>
    /// This root stays null until the first GuideTipClick, so position setters called before then
    /// only store their values; call them after GuideTipClick.
    /// </summary>
    RectTransform mClickRoot;
    Image mClickHand;
    Vector3 mClickWorldPos = Vector3.zero;
    Vector3 mClickOffset = Vector3.zero;

    RectTransform mDragRoot;
    Image mDragHand;
    Vector3 mDragOffset = Vector3.zero;

    Coroutine mClickCoroutine;
    Coroutine mDragCoroutine;

    Image NewHand(string name, RectTransform parent, string sprite)
    {
        Image hand = UguiMaker.newImage(name, parent, "public", sprite, false);
        // The hand image sits off the root's centre so that the fingertip, not the centre of the
        // picture, lands on the root's position.
        hand.rectTransform.anchoredPosition3D = gFingerOffset;
        return hand;
    }

    /// <summary>
    /// 开启手指点击动画
    /// </summary>
    /// <param name="_downScale">按下时手的缩放</param>
    /// <param name="_time">一次按下抬起的时间</param>
    /// <param name="_loop">一直重复，否则只点一次</param>
    /// <param name="_show">立即显示</param>
    /// <param name="_sprite">手的图片</param>
    public void GuideTipClick(float _downScale, float _time, bool _loop = true, bool _show = true, string _sprite = "hand1")
    {
        if (null == mClickRoot)
        {
            mClickRoot = UguiMaker.newGameObject("click", transform).GetComponent<RectTransform>();
            mClickHand = NewHand("hand", mClickRoot, _sprite);
        }
        mClickHand.sprite = ResManager.GetSprite("public", _sprite);
        mClickRoot.gameObject.SetActive(_show);
        if (null != mClickCoroutine)
            StopCoroutine(mClickCoroutine);
        mClickCoroutine = StartCoroutine(TClick(_downScale, _time, _loop));
    }

    IEnumerator TClick(float _downScale, float _time, bool _loop)
    {
        // Each press and each release takes half of _time, with a floor of 0.05 s. For example, a
        // _time of 0.6 gives 0.3 s down, 0.3 s up, then a 0.2 s pause.
        float half = Mathf.Max(0.05f, _time * 0.5f);
        do
        {
            for (float i = 0; i < 1f; i += Time.deltaTime / half)
            {
                mClickRoot.localScale = Vector3.one * Mathf.Lerp(1f, _downScale, i);
                yield return null;
            }
            for (float i = 0; i < 1f; i += Time.deltaTime / half)
            {
                mClickRoot.localScale = Vector3.one * Mathf.Lerp(_downScale, 1f, i);
                yield return null;
            }
            mClickRoot.localScale = Vector3.one;
            yield return new WaitForSeconds(0.2f);
        }
        while (_loop);
        // Reached only when _loop is false. A looping click runs until StopClick or a new
        // GuideTipClick stops it.
        mClickCoroutine = null;
    }

    /// <summary>
    /// 设置手指世界坐标点
    /// </summary>
    public void SetClickTipPos(Vector3 _worldPos)
    {
        mClickWorldPos = _worldPos;
        FlushClickPos();
    }

    /// <summary>
    /// 基于世界坐标的本地坐标点偏移量，_scale为手的大小
    /// </summary>
    public void SetClickTipOffsetPos(Vector3 _localOffset, float _scale = 1f)
    {
        mClickOffset = _localOffset;
        if (null != mClickHand)
            mClickHand.transform.localScale = new Vector3(_scale, _scale, 1f);
        FlushClickPos();
    }

    void FlushClickPos()
    {
        if (null == mClickRoot)
            return;
        // The world position is set first, then the offset is added in the parent's local space.
        // The offset is therefore measured in local units whatever the canvas scale.
        mClickRoot.position = mClickWorldPos;
        mClickRoot.localPosition += mClickOffset;
    }

    public void StopClick()
    {
        if (null != mClickCoroutine)
            StopCoroutine(mClickCoroutine);
        mClickCoroutine = null;
        if (null != mClickRoot)
            mClickRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开启手指拖拽动画：从_worldFrom拖到_worldTo，_count次（-1为一直重复，直到StopDrag）
    /// </summary>
    public void GuideTipDrag(Vector3 _worldFrom, Vector3 _worldTo, int _count = -1, float _speed = 1f, string _sprite = "hand")
    {
        if (null == mDragRoot)
        {
            mDragRoot = UguiMaker.newGameObject("drag", transform).GetComponent<RectTransform>();
            mDragHand = NewHand("hand", mDragRoot, _sprite);
        }
        mDragHand.sprite = ResManager.GetSprite("public", _sprite);
        // Unlike the click hint, the drag hint is always shown at once.
        mDragRoot.gameObject.SetActive(true);
        if (null != mDragCoroutine)
            StopCoroutine(mDragCoroutine);
        mDragCoroutine = StartCoroutine(TDrag(_worldFrom, _worldTo, _count, _speed));
    }

    IEnumerator TDrag(Vector3 _worldFrom, Vector3 _worldTo, int _count, float _speed)
    {
        // Both points are converted once into this object's space, which is the space of
        // mDragRoot's localPosition. Moving the targets later does not change the path.
        Vector3 from = transform.InverseTransformPoint(_worldFrom);
        Vector3 to = transform.InverseTransformPoint(_worldTo);
        // Duration scales with distance at 600 units per second times _speed, with a floor of 0.2
        // s. For example, 900 units at speed 1 takes 1.5 s. A speed of 0 is treated as 0.01.
        float time = Mathf.Max(0.2f, Vector3.Distance(from, to) / (600f * Mathf.Max(0.01f, _speed)));
        // A negative _count repeats forever. A _count of 0 runs no cycle and hides the hand
        // straight away.
        for (int n = 0; _count < 0 || n < _count; n++)
        {
            mDragRoot.localPosition = from + mDragOffset;
            mDragRoot.localScale = Vector3.one;
            yield return new WaitForSeconds(0.3f);
            // Shrinking to 0.9 stands for pressing down before the hand moves.
            mDragRoot.localScale = Vector3.one * 0.9f;
            yield return new WaitForSeconds(0.2f);
            for (float i = 0; i < 1f; i += Time.deltaTime / time)
            {
                // Sine easing starts fast and slows near the end. mDragOffset is read every frame,
                // so SetDragDate takes effect during a running drag.
                mDragRoot.localPosition = Vector3.Lerp(from, to, Mathf.Sin(i * Mathf.PI * 0.5f)) + mDragOffset;
                yield return null;
            }
            // The loop can stop short of 1, so the end point is set exactly here.
            mDragRoot.localPosition = to + mDragOffset;
            mDragRoot.localScale = Vector3.one;
            yield return new WaitForSeconds(0.4f);
        }
        mDragRoot.gameObject.SetActive(false);
        mDragCoroutine = null;
    }

    /// <summary>
    /// 设置手指偏移点，_scale为手的大小
    /// </summary>
    public void SetDragDate(Vector3 _localOffset, float _scale)
    {
        mDragOffset = _localOffset;
        // The scale applies only once the drag hand exists; calling this before GuideTipDrag keeps
        // the offset but not the scale.
        if (null != mDragHand)
            mDragHand.transform.localScale = new Vector3(_scale, _scale, 1f);
    }

    public void StopDrag()
    {
        if (null != mDragCoroutine)
            StopCoroutine(mDragCoroutine);
        mDragCoroutine = null;
        if (null != mDragRoot)
            mDragRoot.gameObject.SetActive(false);
    }
}
