using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;

/// <summary>
/// 一个皮球的独立内容
/// </summary>
public class LU_ball : MonoBehaviour
{
    /// <summary>
    /// 皮球的类型
    /// </summary>
    public int nType;

    /// <summary>
    /// 皮球的序号
    /// </summary>
    public int nOrder;

    /// <summary>
    /// 皮球身上的碰撞器
    /// </summary>
    BoxCollider2D mbox2D;

    /// <summary>
    /// 皮球身上的spine
    /// </summary>
    SkeletonGraphic ball;

    /// <summary>
    /// 皮球正在改变移动中
    /// </summary>
    public bool bChangeMove = false;

    /// <summary>
    /// 实际缩放的物体
    /// </summary>
    GameObject mScaleGO;

    /// <summary>
    /// 全局界面，方便调用函数
    /// </summary>
    LineUpBallCtrl mCtrl = null;

    /// <summary>
    /// Spine动画结构体
    /// </summary>
    Spine.Animation aanimation;

    /// <summary>
    /// 恢复idle状态的协程
    /// </summary>
    Coroutine mResetCoroutine;

    /// <summary>
    /// 缩放用大小
    /// </summary>
    public float fScale = 1f;

    /// <summary>
    /// 当前物体需要改变到的位置
    /// </summary>
    public Vector3 vPos = Vector3.zero;

    /// <summary>
    /// 创建相关参数设置
    /// </summary>
    /// <param name="_type"></param>
    public void InitAwake(int _type)
    {
        nType = _type;

        // The visual prefab is a child, so SetScale changes the ball's look but not its collider;
        // drag clamping multiplies the collider size by fScale to compensate.
        mScaleGO = ResManager.GetPrefab("lineupball_prefab", "ball" + nType, transform);
        ball = mScaleGO.transform.Find("ball").GetComponent<SkeletonGraphic>();

        mbox2D = gameObject.AddComponent<BoxCollider2D>();
        mbox2D.size = new Vector2(190, 300);
        // The box is raised by 120 to sit over the ball body instead of around the node pivot.
        mbox2D.offset = new Vector2(0, 120);
    }

    /// <summary>
    /// 缩放函数
    /// </summary>
    /// <param name="_scale"></param>
    public void SetScale(float _scale)
    {
        fScale = _scale;
        mScaleGO.transform.localScale = Vector3.one * fScale;
    }
    /// <summary>
    /// 碰撞器是否生效
    /// </summary>
    /// <param name="_active"></param>
    public void BoxActive(bool _active)
    {
        mbox2D.enabled = _active;
    }

    /// <summary>
    /// 获取碰撞器大小
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSize()
    {
        return mbox2D.size;
    }
    /// <summary>
    /// 获取碰撞器偏移
    /// </summary>
    /// <returns></returns>
    public Vector2 GetOffset()
    {
        return mbox2D.offset;
    }

    /// <summary>
    /// 改变自身位置
    /// </summary>
    public void ChangeMove()
    {
        // While this flag is set the ball cannot be chosen as a swap target, and the check button
        // ignores presses.
        bChangeMove = true;

        if(mCtrl == null)
        {
            // The scene controller is looked up on the first move and then cached.
            mCtrl = SceneMgr.Instance.GetNowScene() as LineUpBallCtrl;
        }
        mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("lineupball_sound", "s连上对调位置"), 0.6f);

        // Tweens to vPos, the slot set by the controller; the flag clears only once the 0.3 s move
        // finishes.
        transform.DOLocalMove(vPos, 0.3f).OnComplete(() =>
         {
             bChangeMove = false;

         });
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="_name">spine动画片段的名称</param>
    /// <param name="_loop">是否循环</param>
    public void PlayAnimation(string _name,bool _loop)
    {
        // Any pending return-to-idle is cancelled, so an older one-shot clip cannot cut this new
        // clip short.
        if (mResetCoroutine != null)
        {
            StopCoroutine(mResetCoroutine);
            mResetCoroutine = null;
        }
        aanimation = ball.AnimationState.Data.SkeletonData.FindAnimation(_name);
        if (aanimation != null)
        {
            ball.AnimationState.SetAnimation(1, aanimation, _loop);
        }

        // Only one-shot clips that were found schedule a return to idle; looping clips play until
        // replaced.
        if (aanimation != null && !_loop)
        {
            mResetCoroutine = StartCoroutine(ResetToIdle());
        }

    }

    /// <summary>
    /// 重置为idle状态
    /// </summary>
    /// <returns></returns>
    IEnumerator ResetToIdle()
    {
        // Waits for the clip's length, e.g. a 0.8 s clip returns to face_idle after 0.8 s.
        var ftime = aanimation.Duration;
        yield return new WaitForSeconds(ftime);
        mResetCoroutine = null;
        PlayAnimation("face_idle",true);
    }

    /// <summary>
    /// 场景移动起来的函数
    /// </summary>
    /// <param name="_in"></param>
    public void SceneMove(bool _in)
    {
        if (_in)
        {
            // Scaling in and out is on the root, separate from the child scale set by SetScale.
            transform.DOScale(Vector3.one, 1f).SetEase(Ease.InBack);
        }
        else
        {
            // Shrinks to 0.001 rather than zero.
            transform.DOScale(Vector3.one * 0.001f, 1f);
        }
    }
}
