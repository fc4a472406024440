/*
 * Drives a small learning scene with a singleton controller that builds its two game-type children
 * and a sound manager in Awake, then starts level 1 in Start. PlayGuanka records the level number
 * and switches between the two child controllers, with the guide hand on for every level except 3.
 * Other components reach this object through instance to show the character, fade a full-screen
 * mask, or restart from level 1. The character, guide hand and mask are each created lazily on
 * first use and reused after that.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StudyOneTwoCtl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken.
    /// </summary>
    public static StudyOneTwoCtl instance = null;
    public SoundManager mSound;
    public StudyOneTwoType1 mCtlType1;
    public StudyOneTwoType2 mCtlType2;
    public StudyOneTwoKbaby mKbaby;
    public Image mMask;
    public GameObject mGuide;
    /// <summary>
    /// Read later by TShowKbady to choose the character's position, so it must be set before
    /// ShowKbady runs.
    /// </summary>
    public int mdata_guanka = 1;

    private void Awake()
    {
        instance = this;
        mCtlType1 = UguiMaker.newGameObject("mCtlType1", transform).AddComponent<StudyOneTwoType1>();
        mCtlType2 = UguiMaker.newGameObject("mCtlType2", transform).AddComponent<StudyOneTwoType2>();
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("studyonetwo_sound");
    }

    // Start is called before the first frame update
    private void Start()
    {
        PlayGuanka(1);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void PlayGuanka(int guanka)
    {
        mdata_guanka = guanka;
        // Levels 1, 2 and 4 reuse the first controller with different Init keys. Level 3 uses the
        // second controller, which is started after a delay. Any other value only updates
        // mdata_guanka.
        switch (guanka)
        {
            case 1:
                PlayGudie(true);
                mCtlType1.gameObject.SetActive(true);
                mCtlType2.gameObject.SetActive(false);
                mCtlType1.Init("num1");
                break;
            case 2:
                PlayGudie(true);
                mCtlType1.gameObject.SetActive(true);
                mCtlType2.gameObject.SetActive(false);
                mCtlType1.Init("num2");
                break;
            case 3:
                PlayGudie(false);
                mCtlType1.gameObject.SetActive(false);
                mCtlType2.gameObject.SetActive(true);
                mCtlType2.Init();
                // Started by name, so it can only be stopped by name. The delay gives the
                // controller Init has just set up a moment before BeginGame.
                StartCoroutine("TBeginGuanka3");
                break;
            case 4:
                PlayGudie(true);
                mCtlType1.gameObject.SetActive(true);
                mCtlType2.gameObject.SetActive(false);
                mCtlType1.Init("animal");
                break;
        }
    }

    public void Reset()
    {
        // Clears the title and the first controller's scene before replaying level 1, so a restart
        // begins from an empty scene.
        TopTitleCtl.instance.Reset();
        mCtlType1.CleanScene();
        PlayGuanka(1);
    }

    public void PlayGudie(bool is_play)
    {
        if (null == mGuide)
        {
            // Loaded only once. Later calls only toggle the same object, which stays at (460,
            // -179) under this transform.
            mGuide = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand");
            UguiMaker.InitGameObj(mGuide.gameObject, transform, "effect_guide_hand", new Vector3(460, -179, 0), Vector3.one);
        }

        if (is_play)
        {
            mGuide.gameObject.SetActive(true);
        }
        else
        {
            if (mGuide.activeSelf)
            {
                mGuide.gameObject.SetActive(false);
            }
        }
    }

    public void ShowKbaby()
    {
        StartCoroutine("TShowKbady");
    }

    /// <summary>
    /// Creates the character on first use and parks it far off-screen at (9999, 9999) for 0.2
    /// seconds so it is not seen while being placed. It is then moved for the current level. For
    /// levels 1, 2 and 4 it goes to x = -500, 154 units above the bottom edge: with a height of 960
    /// the y is -480 + 154 = -326. Level 3 puts it back where it was before. Any other level leaves
    /// it off-screen.
    /// </summary>
    private IEnumerator TShowKbady()
    {
        if (null == mKbaby)
        {
            mKbaby = UguiMaker.newGameObject("mKbaby", transform).AddComponent<StudyOneTwoKbaby>();
        }
        Vector3 old_pos = mKbaby.transform.localPosition;
        mKbaby.transform.localPosition = new Vector3(9999, 9999);
        yield return new WaitForSeconds(0.2f);
        switch (mdata_guanka)
        {
            case 1:
                mKbaby.mRtran.anchoredPosition = new Vector2(-500, Common.gHeight * -0.5f + 154);
                break;
            case 2:
                mKbaby.mRtran.anchoredPosition = new Vector2(-500, Common.gHeight * -0.5f + 154);
                break;
            case 3:
                mKbaby.transform.localPosition = old_pos;
                break;
            case 4:
                mKbaby.mRtran.anchoredPosition = new Vector2(-500, Common.gHeight * -0.5f + 154);
                break;
        }
        mKbaby.Show();
    }

    public void ShowMask(bool is_show)
    {
        //防踩脏
        if (null != mMask)
        {
            // Raised above its siblings so the mask covers everything drawn under this transform.
            mMask.transform.SetAsLastSibling();
        }
        if (is_show)
        {
            StartCoroutine("TShowMask");
        }
        else
        {
            StartCoroutine("THideMask");
        }
    }

    private IEnumerator TShowMask()
    {
        // A mask image is made on show when none exists; the hide coroutine destroys it and clears the
        // field.
        if (null == mMask)
        {
            mMask = UguiMaker.newImage("mask", transform, "public", "white", false, LoadResourcesEnum.Ab);
        }
        // Resized on every show, whether the image was just made or reused.
        mMask.rectTransform.sizeDelta = new Vector2(1734, 960);
        // Alpha rises by 0.02 per step, about 50 steps with at least 0.01 seconds each. Float
        // steps stop short of 1, so the line after the loop sets full black exactly.
        for (float i = 0; i < 1; i += 0.02f)
        {
            mMask.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), i);
            yield return new WaitForSeconds(0.01f);
        }
        mMask.color = new Color(0, 0, 0, 1);
    }

    private IEnumerator THideMask()
    {
        if (null == mMask)
        {
            yield break;
        }
        // Same step count as the show fade, but in reverse. The destroy and null that follow let
        // the next show build a fresh image.
        for (float i = 0; i < 1; i += 0.02f)
        {
            mMask.color = Color.Lerp(new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), i);
            yield return new WaitForSeconds(0.01f);
        }
        mMask.color = new Color(0, 0, 0, 0);
        Destroy(mMask.gameObject);
        mMask = null;
    }

    private IEnumerator TBeginGuanka3()
    {
        yield return new WaitForSeconds(0.2f);
        mCtlType2.BeginGame();
    }
}
