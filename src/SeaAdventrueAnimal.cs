/*
 * Builds a character from a Spine skeleton prefab placed under this object, then lets callers loop
 * an animation, flip which way it faces and toggle a shadow that is created on first use. Init
 * assigns mSpine, which PlaySpineLoop and SetFace use.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//海算大冒险
//角色动物
public class SeaAdventrueAnimal : MonoBehaviour
{
    public RectTransform mRtran;
    public SkeletonGraphic mSpine;

    public Image mShadow;

    public void Init()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        mSpine = ResManager.GetPrefab("seaadventrue_prefab", "dog").GetComponent<SkeletonGraphic>();
        // The negative x scale mirrors the skeleton, so it starts in the same pose SetFace(true)
        // sets.
        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine", new Vector3(0, 0, 0), new Vector3(-1f * 0.3f, 0.3f, 1));

    }

    public void PlaySpineLoop(string name)
    {
        // Uses track 1, so this replaces any animation already on that track.
        mSpine.AnimationState.SetAnimation(1, name, true);
    }

    public void SetFace(bool to_left)
    {
        if (to_left)
        {
            mSpine.transform.localScale = new Vector3(-1f * 0.3f, 0.3f, 1);
        }
        else
        {
            mSpine.transform.localScale = new Vector3(1 * 0.3f, 0.3f, 1);
        }
    }

    public void ShowShadow()
    {
        // 阴影
        if (null == mShadow)
        {
            mShadow = UguiMaker.newImage("mShadow", transform, "public", "shadow", false, LoadResourcesEnum.Ab);
            // As the first sibling, the shadow is drawn behind the skeleton.
            mShadow.transform.SetAsFirstSibling();
            mShadow.rectTransform.anchoredPosition = new Vector2(3.1f, 15.96f);
            mShadow.color = new Color32(0, 0, 0, 37);
            mShadow.rectTransform.sizeDelta = new Vector2(79.3f, 37.2f);
        }
        mShadow.gameObject.SetActive(true);
    }

    public void HideShadow()
    {
        // Before the first ShowShadow call there is no shadow to hide.
        if (null != mShadow)
        {
            mShadow.gameObject.SetActive(false);
        }
    }
}
