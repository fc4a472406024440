/*
 * Wraps a dog Spine animation on a UI object, with an optional drop shadow. Init must run first,
 * because it loads the prefab and stores mSpine, which PlaySpineLoop and SetFace use.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Within20_SeaAdventrueAnimal : MonoBehaviour
{
    public RectTransform mRtran;
    public SkeletonGraphic mSpine;
    public Image mShadow;
    public void Init()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        mSpine = ResManager.GetPrefab("seaadventrue_prefab", "dog").GetComponent<SkeletonGraphic>();
        // Starts with x scale -0.3, the same as SetFace(true).
        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine", new Vector3(0, 0, 0), new Vector3(-0.3f, 0.3f, 1));
    }

    public void PlaySpineLoop(string name)
    {
        // Plays the named animation looping on track 1, replacing whatever that track was playing.
        mSpine.AnimationState.SetAnimation(1, name, true);
    }
    public void SetFace(bool to_left)
    {
        if(to_left)
        {
            mSpine.transform.localScale = new Vector3(-0.3f, 0.3f, 1f);
        }
        else
        {
            mSpine.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        }
    }
    public void ShowShadow()
    {
        // The shadow is built on the first call and reused afterwards.
        if(null == mShadow)
        {
            mShadow = UguiMaker.newImage("mShadow", transform, "public", "shadow", false, LoadResourcesEnum.Ab);
            // Made the first child so it draws behind the spine.
            mShadow.transform.SetAsFirstSibling();
            mShadow.rectTransform.anchoredPosition = new Vector2(3.1f, 15.96f);
            // An alpha of 37 out of 255 keeps the black shadow at about 15% opacity.
            mShadow.color = new Color32(0, 0, 0, 37);
            mShadow.rectTransform.sizeDelta = new Vector2(79.3f, 37.2f);

        }
        mShadow.gameObject.SetActive(true);
    }
    public void HideShadow()
    {
        if(null != mShadow)
        {
            mShadow.gameObject.SetActive(false);
        }
    }
}
