/*
 * Holds the placement state of one draggable piece and toggles its named children. Each helper
 * looks up its child by name on every call, so the prefab must contain animal, box, shadow, pic0
 * and pic1 as each helper needs. The movement and scaling run as DOTween tweens.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 第二关里可拖动的一块（动物、食物等），挂在 a/b/cSelectAnimalN 预制体上。
/// 子物体：animal（动物骨骼动画）、box（箱子）、shadow（影子）、pic0/pic1（物品的两张图）
/// </summary>
public class KnowInOutSideSelect : MonoBehaviour
{
    /// <summary>
    /// 物品编号，即预制体名字末尾的数字
    /// </summary>
    public int mdata_id = 0;
    /// <summary>
    /// 放的位置：-1 里面，1 外面，0 没放好
    /// </summary>
    public int mdata_inoutside = 0;
    /// <summary>
    /// 托盘上的位置，没放好时回到这里
    /// </summary>
    public Vector3 mResetPos = Vector3.zero;

    public void ResetPos()
    {
        // The state returns to not placed at once, before the 0.2 s move back to mResetPos
        // finishes.
        mdata_inoutside = 0;
        transform.DOLocalMove(mResetPos, 0.2f);
    }

    public void ShowAnimal(bool _show)
    {
        transform.Find("animal").gameObject.SetActive(_show);
    }

    /// <summary>
    /// 动物站在箱子里时，箱子变大装下它
    /// </summary>
    public void StandBoxBig()
    {
        transform.Find("box").DOScale(Vector3.one * 1.2f, 0.3f);
    }

    public void PlayHappy()
    {
        SkeletonGraphic spine = transform.Find("animal").GetComponent<SkeletonGraphic>();
        // The happy animation is skipped when the animal has no SkeletonGraphic or no animation
        // state yet.
        if (null != spine && null != spine.AnimationState)
            spine.AnimationState.SetAnimation(0, "Correct", true);
    }

    public void ShowShadow(bool _show)
    {
        transform.Find("shadow").gameObject.SetActive(_show);
    }

    /// <summary>
    /// 物品显示第二张图（比如装进篮子后的样子）
    /// </summary>
    public void ShowPic1(bool _show)
    {
        // pic0 and pic1 are set opposite, so after this call exactly one of them shows.
        transform.Find("pic1").gameObject.SetActive(_show);
        transform.Find("pic0").gameObject.SetActive(!_show);
    }
}
