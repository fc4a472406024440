/*
 * Drives one animal character in a UGUI scene. Init stores the id and finds the child "spine"
 * SkeletonGraphic, and every Play method then drives that skeleton on track 1. The three fox ids
 * get clip names ending in _1, _2 or _3, and any other id gets the plain name. CreateButton adds
 * an invisible button sized for the id and sends its clicks to whichever of
 * FindSameAndUnSameCtl.Get().mGuanka1 and mGuanka2 is non-null. Init must run before any Play or
 * time-scale call, and CreateButton must run before GetTopPos, because those read mSpine and mBtn
 * without null checks.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindSameAndUnSameAnimal : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init from the child named "spine" and stays null until then.
    /// </summary>
    SkeletonGraphic mSpine;
    /// <summary>
    /// Set only by CreateButton; HideBtn checks it for null, but GetTopPos does not.
    /// </summary>
    Button mBtn;
    /// <summary>
    /// Every switch matches this exactly, so an id with different spelling or case falls through to
    /// the default branch.
    /// </summary>
    public string m_id;

    /// <summary>
    /// Returns this so that creation and setup can be chained. If there is no child named "spine",
    /// Find returns null and the GetComponent call throws.
    /// </summary>
    public FindSameAndUnSameAnimal Init(string spine_name)
    {
        this.m_id = spine_name;
        
        this.mSpine = transform.Find("spine").GetComponent<SkeletonGraphic>();
        return this;
    }

    /// <summary>
    /// Scales the playback speed of every track on this skeleton; for example, 0 freezes it and 2
    /// doubles its speed.
    /// </summary>
    public void SetSpineTimeScale(float timescale)
    {
        this.mSpine.timeScale = timescale;
    }

    /// <summary>
    /// Replaces whatever is running on track 1 with a looping idle, so any animations queued
    /// earlier are dropped.
    /// </summary>
    public void PlayIdle()
    {
        switch (this.m_id)
        {
            case "spine_fox1":
                this.mSpine.AnimationState.SetAnimation(1, "Idle_1", true);
                break;
            case "spine_fox2":
                this.mSpine.AnimationState.SetAnimation(1, "Idle_2", true);
                break;
            case "spine_fox3":
                this.mSpine.AnimationState.SetAnimation(1, "Idle_3", true);
                break;
            default:
                this.mSpine.AnimationState.SetAnimation(1, "Idle", true);
                break;
        }
    }
    /// <summary>
    /// With play_idle, the success clip plays once and a looping idle is queued with delay 0, so it
    /// starts as the success clip ends. Without play_idle, the success clip loops until another
    /// Play call replaces it.
    /// </summary>
    public void PlaySucceed(bool play_idle = false)
    {
        if (play_idle)
        {
            switch (this.m_id)
            {
                case "spine_fox1":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_1", false);
                    this.mSpine.AnimationState.AddAnimation(1, "Idle_1", true, 0);
                    break;
                case "spine_fox2":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_2", false);
                    this.mSpine.AnimationState.AddAnimation(1, "Idle_2", true, 0);
                    break;
                case "spine_fox3":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_3", false);
                    this.mSpine.AnimationState.AddAnimation(1, "Idle_3", true, 0);
                    break;
                default:
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed", false);
                    this.mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);
                    break;
            }
        }
        else
        {
            switch (this.m_id)
            {
                case "spine_fox1":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_1", true);
                    break;
                case "spine_fox2":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_2", true);
                    break;
                case "spine_fox3":
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed_3", true);
                    break;
                default:
                    this.mSpine.AnimationState.SetAnimation(1, "Succeed", true);
                    break;
            }
        }
    }
    /// <summary>
    /// Always one-shot with an idle queued behind it, so the character returns to idle after
    /// failing without any further call.
    /// </summary>
    public void PlayFail()
    {
        switch (this.m_id)
        {
            case "spine_fox1":
                this.mSpine.AnimationState.SetAnimation(1, "Defeated_1", false);
                this.mSpine.AnimationState.AddAnimation(1, "Idle_1", true, 0);
                break;
            case "spine_fox2":
                this.mSpine.AnimationState.SetAnimation(1, "Defeated_2", false);
                this.mSpine.AnimationState.AddAnimation(1, "Idle_2", true, 0);
                break;
            case "spine_fox3":
                this.mSpine.AnimationState.SetAnimation(1, "Defeated_3", false);
                this.mSpine.AnimationState.AddAnimation(1, "Idle_3", true, 0);
                break;
            default:
                this.mSpine.AnimationState.SetAnimation(1, "Defeated", false);
                this.mSpine.AnimationState.AddAnimation(1, "Idle", true, 0);
                break;
        }
    }
    /// <summary>
    /// Builds a chain on track 1. A single name loops. With more names, the first replaces the
    /// track and plays once, each middle name is queued to play once, and the last is queued to
    /// loop. For example, ("A","B","C") plays A once, then B once, then loops C. An empty call
    /// skips the loop and leaves the track unchanged.
    /// </summary>
    public void PlaySpine(params string[] action)
    {
        if (1 == action.Length)
            this.mSpine.AnimationState.SetAnimation(1, action[0], true);
        else
            for (int i = 0; i < action.Length; i++)
            {
                // Only the first step uses SetAnimation, which clears anything already queued on
                // track 1, so the chain never appends to an older queue.
                if (0 == i)
                    this.mSpine.AnimationState.SetAnimation(1, action[i], false);
                else if ((action.Length - 1) == i)
                    this.mSpine.AnimationState.AddAnimation(1, action[i], true, 0);
                else
                    this.mSpine.AnimationState.AddAnimation(1, action[i], false, 0);
            }
    }

    public void CreateButton()
    {
        // Parented to this transform, so the hit area follows the animal wherever it is placed.
        mBtn = UguiMaker.newButton("mBtn", transform, "public", "white", LoadResourcesEnum.Ab);
        // With no transition and an alpha of 0, the button is an invisible hit area over the
        // character.
        mBtn.transition = Selectable.Transition.None;
        mBtn.image.color = new Color(1f, 1f, 1f, 0f);
        // While mGuide is non-null, the image is left out of raycasts, so this button receives no
        // clicks.
        if (null!=FindSameAndUnSameCtl.Get().mGuide)
        {
            mBtn.image.raycastTarget = false;
        }
        
        //设置位置和大小
        switch (this.m_id)
        {
            case "spine_fox1":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            case "spine_fox2":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            case "spine_fox3":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            case "spine_frog2":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 233f);
                break;
            case "spine_frog3":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 233f);
                break;
            case "spine_frog7":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 233f);
                break;
            case "spine_horse1":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 320f);
                break;
            case "spine_horse2":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 320f);
                break;
            case "spine_horse3":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 320f);
                break;
            case "spine_panda1":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            case "spine_panda2":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            case "spine_panda3":
                mBtn.image.rectTransform.sizeDelta = new Vector2(220f, 261f);
                break;
            // Ids that are not listed keep whatever size UguiMaker gave the button.
            default:
                break;
        }
        // Raises the button by half its height. With a centred pivot its bottom edge sits on the
        // animal's origin; for example, a height of 261 puts the centre at y=130.5.
        mBtn.image.rectTransform.anchoredPosition = new Vector2(0f, mBtn.image.rectTransform.sizeDelta.y * 0.5f);

        // The click handler passes this component, so the receiver can read m_id or call the Play
        // and Sound methods. When both mGuanka1 and mGuanka2 are set, both are notified.
        mBtn.onClick.AddListener(() => {

            if (null != FindSameAndUnSameCtl.Get().mGuanka1)
            {
                FindSameAndUnSameCtl.Get().mGuanka1.ClkAnimal(this);
            }

            if (null != FindSameAndUnSameCtl.Get().mGuanka2)
            {
                FindSameAndUnSameCtl.Get().mGuanka2.ClkAnimal(this);
            }

        });


    }

    /// <summary>
    /// Deactivates the button instead of destroying it, and does nothing if CreateButton never ran.
    /// </summary>
    public void HideBtn()
    {
        if (null!=this.mBtn)
        {
            this.mBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives a point 20 units above the button's top, in the parent's local space, with z set to 0.
    /// For example, localPosition (100, -50) with a height of 261 gives (100, 231, 0). It throws if
    /// CreateButton has not run.
    /// </summary>
    public Vector3 GetTopPos()
    {
        return new Vector3(transform.localPosition.x, transform.localPosition.y + mBtn.image.rectTransform.sizeDelta.y+20f, 0f);
    }
    static Dictionary<string, int> dms = new Dictionary<string, int>() {
        {"spine_fox1", 0 }
    };
    /// <summary>
    /// The three ids of each species share one clip from the "aa_animal_effect_sound" group, and
    /// unlisted ids play nothing.
    /// </summary>
    public void SoundYes()
    {
        switch (this.m_id)
        {
            case "spine_fox1":
            case "spine_fox2":
            case "spine_fox3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "狐狸yes", 1f);
                break;
            case "spine_frog2":
            case "spine_frog3":
            case "spine_frog7":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "青蛙yes", 1f);
                break;
            case "spine_horse1":
            case "spine_horse2":
            case "spine_horse3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "马yes", 1f);
                break;
            case "spine_panda1":
            case "spine_panda2":
            case "spine_panda3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "熊猫yes", 1f);
                break;
            default:
                break;
        }

    }
    static Dictionary<string, int> dmt = new Dictionary<string, int>() {
        {"spine_fox1", 0 }
    };
    /// <summary>
    /// Uses the same grouping as SoundYes but picks the "no" clips, and unlisted ids again stay
    /// silent.
    /// </summary>
    public void SoundNo()
    {
        switch (this.m_id)
        {
            case "spine_fox1":
            case "spine_fox2":
            case "spine_fox3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "狐狸no", 1f);
                break;
            case "spine_frog2":
            case "spine_frog3":
            case "spine_frog7":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "青蛙no", 1f);
                break;
            case "spine_horse1":
            case "spine_horse2":
            case "spine_horse3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "马no", 1f);
                break;
            case "spine_panda1":
            case "spine_panda2":
            case "spine_panda3":
                FindSameAndUnSameCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "熊猫no", 1f);
                break;
            default:
                break;
        }
    }
    
    static Dictionary<string, int> dmu = new Dictionary<string, int>() {
        {"spine_fox1", 0 }
    };
}
