/*
 * Runs a flashlight minigame in which a dark copy of the scene is always drawn, while a tinted,
 * lit copy of the background and animals shows only inside a mask that follows the held pointer.
 * Begin builds the hierarchy once, resets state, and starts the 120-second idle return and an
 * endless frog hop. Update moves the mask and plays hover sounds, and it starts TCollect when a
 * press and its release land on the same animal. TCollect slides up a collection bar and flies the
 * animal's icon into it; once all four icons are shown, it removes the mask and plays every
 * animal. Pending Invoke calls and the two temp_ fields are the shared state that decides when the
 * game returns and when a collection may start.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Begin must run before the pointer handlers, TFrog or TCollect, because they use the objects
/// Begin creates.
/// </summary>
public class DayAndNightLightCtl : MonoBehaviour
{
    /// <summary>
    /// Doubles as the built flag: Begin creates the whole hierarchy only while this is null and
    /// reuses it on later calls.
    /// </summary>
    public RectTransform mRtran;
    /// <summary>
    /// Dark scene-side animal roots; each lit copy inside the mask is recomputed from one of these
    /// minus mPosMouse.
    /// </summary>
    public RectTransform mRtranCat;
    public RectTransform mRtranFrog;
    public RectTransform mRtranLizard;



    /// <summary>
    /// mBg0 is the dark full background; mBg1 uses the same texture, is parented to mMask and
    /// tinted, and forms the lit area.
    /// </summary>
    public RawImage mBg0;
    public RawImage mBg1;
    public RawImage mSky;


    /// <summary>
    /// Clipping shape of the flashlight; its children, mBg1 and the mMaskSpine copies, are visible
    /// only inside it.
    /// </summary>
    public Image mMask;
    public Image mCollectBg;

    /// <summary>
    /// Black silhouette slots in the collection bar; their positions are the flight targets for the
    /// matching colored icons.
    /// </summary>
    public Image mCollectCat;
    public Image mCollectLizard;
    public Image mCollectFrog;
    public Image mCollectOwl;

    /// <summary>
    /// Colored icons, hidden by Begin and shown by TCollect; all four being active is the
    /// completion test.
    /// </summary>
    public Image mCollectCtlCat;
    public Image mCollectCtlLizard;
    public Image mCollectCtlFrog;
    public Image mCollectCtlOwl;

    public Button mBtnReturn;

    /// <summary>
    /// Lit animal copies inside the mask; the pointer handlers match raycast hits carrying a
    /// SkeletonGraphic by object name: light_cat, light_frog, light_lizard and light_owl.
    /// </summary>
    public SkeletonGraphic mMaskSpineCat;
    public SkeletonGraphic mMaskSpineFrog;
    public SkeletonGraphic mMaskSpineLizard;
    public SkeletonGraphic mMaskSpineOwl;
    /// <summary>
    /// Dark owl outside the mask, tinted black; its collider is turned off so it never answers
    /// pointer rays.
    /// </summary>
    public SkeletonGraphic mSceneSpineOwl;

    /// <summary>
    /// Guide-hand particle placed on the return button after completion; OnClkReturn destroys it.
    /// </summary>
    public ParticleSystem mGudie;

    /// <summary>
    /// Mask center in this transform's local space; Begin parks it at (2000, 2000) so the light
    /// starts off screen.
    /// </summary>
    public Vector3 mPosMouse = Vector3.zero;

    /// <summary>
    /// Name of the animal under the pointer at press, or empty; a collection needs the release to
    /// land on the same name.
    /// </summary>
    private string m_click_down_animal_name = string.Empty;



    /// <summary>
    /// Four sources added to this GameObject in Begin, one clip each, so several animal sounds can
    /// overlap.
    /// </summary>
    private AudioSource mAudioCat;

    private AudioSource mAudioFrog;

    private AudioSource mAudioLizard;

    private AudioSource mAudioOwl;

    /// <summary>
    /// Last name passed to PlayAnimalSound; calling again with the same name does nothing.
    /// </summary>
    private string temp_animal_sound = string.Empty;

    /// <summary>
    /// True while TCollect runs, which blocks a second collection.
    /// </summary>
    private bool temp_isplay_collect = false;

    /// <summary>
    /// Empty; all setup happens in Begin.
    /// </summary>
    public void Init()
    {

    }

    /// <summary>
    /// Restarts the game: builds the hierarchy on the first call, then resets tint, visibility,
    /// animations, mask position, collection bar and sounds, and starts the idle timer and the frog
    /// hop.
    /// </summary>
    public void Begin()
    {
        temp_animal_sound = string.Empty;
        temp_isplay_collect = false;
        // Dim gray tint for the lit layer while searching; TCollect switches it to full white once
        // all animals are found.
        Color32 color = new Color32(180, 180, 180, 255);


        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();

            // Among siblings, later objects draw on top, so the order here stacks the sky, the
            // dark background, the scene animals, the mask, the return button and finally the
            // collection bar.
            mSky = UguiMaker.newRawImage("mSky", transform, "dayandnight_texture", "bg_light1", true);
            mBg0 = UguiMaker.newRawImage("mBg0", transform, "dayandnight_texture", "bg_light0", true);
            mBg1 = UguiMaker.newRawImage("mBg1", transform, "dayandnight_texture", "bg_light0", true);
            mSky.rectTransform.sizeDelta = new Vector2(1423, 462);
            mBg0.rectTransform.sizeDelta = new Vector2(1734, 960);
            mBg1.rectTransform.sizeDelta = new Vector2(1734, 960);
            mBg0.color = new Color32(20, 20, 20, 255);
            // This later size, together with the top pivot, replaces the size set above; anchoring
            // at half of Common.gHeight puts the sky's top edge at the top of the screen.
            mSky.rectTransform.sizeDelta = new Vector2(1734, 535);
            mSky.rectTransform.pivot = new Vector2(0.5f, 1);
            mSky.rectTransform.anchoredPosition = new Vector2(0, Common.gHeight * 0.5f);

            

            mRtranCat = UguiMaker.newGameObject("mRtranCat", transform).GetComponent<RectTransform>();
            mRtranFrog = UguiMaker.newGameObject("mRtranFrog", transform).GetComponent<RectTransform>();
            mRtranLizard = UguiMaker.newGameObject("mRtranLizard", transform).GetComponent<RectTransform>();

            mSceneSpineOwl = ResManager.GetPrefab("dayandnight_prefab", "light_owl").GetComponent<SkeletonGraphic>();
            mSceneSpineOwl.color = new Color32(0, 0, 0, 255);
            mSceneSpineOwl.GetComponent<BoxCollider>().enabled = false;

            // Scene animals get the same positions and scales as their mask copies below, so the
            // offset rule lines each lit copy up with its dark original.
            UguiMaker.InitGameObj(mRtranCat.gameObject, transform, "light_cat", new Vector3(-267, -129, 0), new Vector3(1, 1, 1));
            UguiMaker.InitGameObj(mRtranFrog.gameObject, transform, "light_frog", new Vector3(-86.6f, -315.3f, 0), new Vector3(0.9f, 0.9f, 1));
            UguiMaker.InitGameObj(mRtranLizard.gameObject, transform, "light_lizard", new Vector3(475, -343, 0), new Vector3(0.8f, 0.8f, 1));
            UguiMaker.InitGameObj(mSceneSpineOwl.gameObject, transform, "light_owl", new Vector3(208, -90, 0), new Vector3(0.6f, 0.6f, 1));






            mMask = UguiMaker.newImage("mMask", transform, "dayandnight_sprite", "mask");
            // Clips the children to the mask sprite without drawing the sprite itself.
            mMask.gameObject.AddComponent<Mask>().showMaskGraphic = false;
            mMask.rectTransform.anchoredPosition = Vector2.zero;
            // Moving mBg1 under the mask makes it visible only through the flashlight.
            mBg1.transform.SetParent(mMask.transform);

            mMaskSpineCat = ResManager.GetPrefab("dayandnight_prefab", "light_cat").GetComponent<SkeletonGraphic>();
            mMaskSpineFrog = ResManager.GetPrefab("dayandnight_prefab", "light_frog").GetComponent<SkeletonGraphic>();
            mMaskSpineLizard = ResManager.GetPrefab("dayandnight_prefab", "light_lizard").GetComponent<SkeletonGraphic>();
            mMaskSpineOwl = ResManager.GetPrefab("dayandnight_prefab", "light_owl").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mMaskSpineCat.gameObject, mMask.transform, "light_cat", new Vector3(-267, -129, 0), new Vector3(1, 1, 1));
            UguiMaker.InitGameObj(mMaskSpineFrog.gameObject, mMask.transform, "light_frog", new Vector3(-86.6f, -315.3f, 0), new Vector3(0.9f, 0.9f, 1));
            UguiMaker.InitGameObj(mMaskSpineLizard.gameObject, mMask.transform, "light_lizard", new Vector3(475, -343, 0), new Vector3(0.8f, 0.8f, 1));
            UguiMaker.InitGameObj(mMaskSpineOwl.gameObject, mMask.transform, "light_owl", new Vector3(208, -90, 0), new Vector3(0.6f, 0.6f, 1));


            mBtnReturn = UguiMaker.newButton("mBtnReturn", transform,
                "dayandnight_sprite", "button_return");
            // Places the button 80 and 70 units in from the bottom-left corner of a Common.gWidth
            // by Common.gHeight screen.
            mBtnReturn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 80, Common.gHeight * -0.5f + 70);
            mBtnReturn.onClick.AddListener(OnClkReturn);



            mAudioCat = gameObject.AddComponent<AudioSource>();
            mAudioFrog = gameObject.AddComponent<AudioSource>();
            mAudioLizard = gameObject.AddComponent<AudioSource>();
            mAudioOwl = gameObject.AddComponent<AudioSource>();

            mAudioCat.clip = ResManager.GetClip("dayandnight_sound", "ef猫");
            mAudioFrog.clip = ResManager.GetClip("dayandnight_sound", "ef青蛙");
            mAudioLizard.clip = ResManager.GetClip("dayandnight_sound", "ef蜥蜴");
            mAudioOwl.clip = ResManager.GetClip("dayandnight_sound", "猫头鹰1");

            mAudioCat.playOnAwake = false;
            mAudioFrog.playOnAwake = false;
            mAudioLizard.playOnAwake = false;
            mAudioOwl.playOnAwake = false;

            mCollectBg = UguiMaker.newImage("mCollectBg", transform, "dayandnight_sprite", "light_black_bg");
            // Translucent sliced strip; the bottom pivot lets Begin hide it at y = -680 and lets
            // TCollect slide it up to the screen's bottom edge.
            mCollectBg.color = new Color32(9, 71, 96, 189);
            mCollectBg.type = Image.Type.Sliced;
            mCollectBg.rectTransform.sizeDelta = new Vector2(900, 180);
            mCollectBg.rectTransform.pivot = new Vector2(0.5f, 0);

            mCollectCat = UguiMaker.newImage("mCollectCat", mCollectBg.transform, "dayandnight_sprite", "light_cat_black");
            mCollectFrog = UguiMaker.newImage("mCollectFrog", mCollectBg.transform, "dayandnight_sprite", "light_frog_black");
            mCollectLizard = UguiMaker.newImage("mCollectLizard", mCollectBg.transform, "dayandnight_sprite", "light_lizard_black");
            mCollectOwl = UguiMaker.newImage("mCollectOwl", mCollectBg.transform, "dayandnight_sprite", "light_owl_black");
            mCollectCtlCat = UguiMaker.newImage("mCollectCat", mCollectBg.transform, "dayandnight_sprite", "light_cat");
            mCollectCtlFrog = UguiMaker.newImage("mCollectFrog", mCollectBg.transform, "dayandnight_sprite", "light_frog");
            mCollectCtlLizard = UguiMaker.newImage("mCollectLizard", mCollectBg.transform, "dayandnight_sprite", "light_lizard");
            mCollectCtlOwl = UguiMaker.newImage("mCollectCtlOwl", mCollectBg.transform, "dayandnight_sprite", "light_owl");

            // Slot x positions along the bar; every slot keeps y = 0.
            mCollectCat.rectTransform.anchoredPosition = new Vector3(-322.5f, 0);
            mCollectFrog.rectTransform.anchoredPosition = new Vector3(-93.7f, 0);
            mCollectLizard.rectTransform.anchoredPosition = new Vector3(137, 0);
            mCollectOwl.rectTransform.anchoredPosition = new Vector3(351.7f, 0);



        }

        mBg1.color = color;
        mMaskSpineCat.color = color;
        mMaskSpineFrog.color = color;
        mMaskSpineLizard.color = color;
        mMaskSpineLizard.color = color;
        mMaskSpineOwl.color = color;

        mSceneSpineOwl.gameObject.SetActive(true);
        mMaskSpineOwl.gameObject.SetActive(true);
        mMaskSpineCat.gameObject.SetActive(true);
        mMaskSpineFrog.gameObject.SetActive(true);
        mMaskSpineLizard.gameObject.SetActive(true);

        mMaskSpineCat.AnimationState.SetAnimation(1, "Idle", true);
        mMaskSpineFrog.AnimationState.SetAnimation(1, "Idle", true);
        mMaskSpineOwl.AnimationState.SetAnimation(1, "Idle_2", true);
        mSceneSpineOwl.AnimationState.SetAnimation(1, "Idle_2", true);

        // Parks the light off screen and applies the offset rule Update uses: each lit copy sits
        // at its scene position minus mPosMouse, so the mask's own shift by mPosMouse cancels out.
        // For example, with the pointer at (300, 100), the mask sits at (300, 100) and mBg1 at
        // mBg0's position minus (300, 100), so mBg1 ends up exactly over mBg0.
        mPosMouse = new Vector3(2000, 2000, 0);
        mMask.rectTransform.anchoredPosition3D = mPosMouse;
        mBg1.rectTransform.anchoredPosition3D = mBg0.rectTransform.anchoredPosition3D - mPosMouse;
        mMaskSpineCat.rectTransform.anchoredPosition3D = this.mRtranCat.anchoredPosition3D - mPosMouse;
        mMaskSpineFrog.rectTransform.anchoredPosition3D = this.mRtranFrog.anchoredPosition3D - mPosMouse;
        mMaskSpineLizard.rectTransform.anchoredPosition3D = this.mRtranLizard.anchoredPosition3D - mPosMouse;
        mMaskSpineOwl.rectTransform.anchoredPosition3D = mSceneSpineOwl.rectTransform.anchoredPosition3D - mPosMouse;
        // Keeps the bar below the screen until a collection slides it up.
        mCollectBg.rectTransform.anchoredPosition3D = new Vector3(0, -680, 0);

        // Restores the black silhouettes for cat, frog and lizard.
        mCollectCat.sprite = ResManager.GetSprite("dayandnight_sprite", "light_cat_black");
        mCollectFrog.sprite = ResManager.GetSprite("dayandnight_sprite", "light_frog_black");
        mCollectLizard.sprite = ResManager.GetSprite("dayandnight_sprite", "light_lizard_black");
        mCollectCtlCat.gameObject.SetActive(false);
        mCollectCtlFrog.gameObject.SetActive(false);
        mCollectCtlLizard.gameObject.SetActive(false);
        mCollectCtlOwl.gameObject.SetActive(false);
        // Frog and lizard loop while hovered; cat and owl play once per click.
        mAudioCat.loop = false;
        mAudioFrog.loop = true;
        mAudioLizard.loop = true;
        mAudioOwl.loop = false;
        // Re-enables the clipping that a finished round turns off.
        mMask.GetComponent<Mask>().enabled = true;
        mMask.enabled = true;

        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("手电筒规则" + ApkInfo.GetTipsLastName(), 1, true);



        // Idle timeout: returns to the night scene after 120 s unless a CancelInvoke call clears
        // it first.
        Invoke("InvokeReturn", 120);

        // An empty name stops every source and resets the duplicate check.
        PlayAnimalSound(string.Empty);

        StartCoroutine("TFrog");
    }

    private void Update()
    {

        // Records which animal the press started on; the first hit carrying a SkeletonGraphic
        // wins.
        if (Input.GetMouseButtonDown(0))
        {
            SkeletonGraphic spine = null;
            foreach (var hit in Common.getMouseRayHits())
            {
                spine = hit.collider.gameObject.GetComponent<SkeletonGraphic>();
                if (null != spine)
                {
                    break;
                }
            }

            if (null != spine)
            {
                m_click_down_animal_name = spine.gameObject.name;
            }
            else
            {
                m_click_down_animal_name = string.Empty;
            }
        }


        // Dragging is skipped until Begin has built the mask.
        if (null != mMask)
        {
            if (Input.GetMouseButton(0))
            {
                // CancelInvoke clears every pending Invoke on this behaviour, including the idle
                // timer, while the pointer is held.
                CancelInvoke();
                mPosMouse = Common.getMouseLocalPos(transform);
                mMask.rectTransform.anchoredPosition3D = mPosMouse;
                mBg1.rectTransform.anchoredPosition3D = mBg0.rectTransform.anchoredPosition3D - mPosMouse;
                mMaskSpineCat.rectTransform.anchoredPosition3D = this.mRtranCat.anchoredPosition3D - mPosMouse;
                mMaskSpineFrog.rectTransform.anchoredPosition3D = this.mRtranFrog.anchoredPosition3D - mPosMouse;
                mMaskSpineLizard.rectTransform.anchoredPosition3D = this.mRtranLizard.anchoredPosition3D - mPosMouse;
                mMaskSpineOwl.rectTransform.anchoredPosition3D = mSceneSpineOwl.rectTransform.anchoredPosition3D - mPosMouse;

                // Hover sound: frog and lizard start their looping clip while under the pointer,
                // cat and owl leave the current sound alone, and any other hit, or no hit, stops
                // all sounds.
                SkeletonGraphic spine = null;
                foreach (var hit in Common.getMouseRayHits())
                {
                    spine = hit.collider.gameObject.GetComponent<SkeletonGraphic>();
                    if (null != spine)
                    {
                        break;
                    }
                }

                if (null != spine)
                {
                    switch (spine.gameObject.name)
                    {
                        case "light_cat":
                            break;
                        case "light_frog":
                            PlayAnimalSound(spine.gameObject.name);
                            break;
                        case "light_lizard":
                            PlayAnimalSound(spine.gameObject.name);
                            break;
                        case "light_owl":
                            break;
                        default:
                            PlayAnimalSound(string.Empty);
                            break;
                    }
                }
                else
                {
                    PlayAnimalSound(string.Empty);
                }

            }

        }

        // A release over an animal restarts the 120 s timer; pressing and releasing on the same
        // animal collects it unless a collection is already running.
        if (Input.GetMouseButtonUp(0))
        {
            SkeletonGraphic spine = null;
            foreach (var hit in Common.getMouseRayHits())
            {
                spine = hit.collider.gameObject.GetComponent<SkeletonGraphic>();
                if (null != spine)
                {
                    break;
                }
            }

            if (null != spine)
            {
                CancelInvoke();
                Invoke("InvokeReturn", 120);
                switch (spine.gameObject.name)
                {
                    case "light_cat":
                        if (spine.gameObject.name.Equals(this.m_click_down_animal_name)
                            && !this.temp_isplay_collect)
                        {
                            StartCoroutine(TCollect(spine));
                        }
                        else
                        {
                            // Clearing the remembered name first makes PlayAnimalSound replay the
                            // cat clip even when it was the last sound.
                            PlayAnimalSound(string.Empty);
                            PlayAnimalSound(spine.gameObject.name);

                            // Plays Click once, then queues a looping Idle.
                            mMaskSpineCat.AnimationState.ClearTracks();
                            mMaskSpineCat.AnimationState.AddAnimation(1, "Click", false, 0);
                            mMaskSpineCat.AnimationState.AddAnimation(1, "Idle", true, 0);
                        }
                        break;
                    case "light_frog":
                        if (spine.gameObject.name.Equals(this.m_click_down_animal_name)
                            && !this.temp_isplay_collect)
                        {
                            StartCoroutine(TCollect(spine));
                        }
                        break;
                    case "light_lizard":
                        if (spine.gameObject.name.Equals(this.m_click_down_animal_name)
                            && !this.temp_isplay_collect)
                        {
                            StartCoroutine(TCollect(spine));
                        }
                        break;
                    case "light_owl":
                        if (spine.gameObject.name.Equals(this.m_click_down_animal_name)
                            && !this.temp_isplay_collect)
                        {
                            StartCoroutine(TCollect(spine));
                        }
                        else
                        {
                            PlayAnimalSound(string.Empty);
                            PlayAnimalSound(spine.gameObject.name);

                            // Both owl copies play the same sequence so the dark and lit owls stay
                            // in step.
                            mMaskSpineOwl.AnimationState.ClearTracks();
                            mMaskSpineOwl.AnimationState.AddAnimation(1, "Click", false, 0);
                            mMaskSpineOwl.AnimationState.AddAnimation(1, "Idle_2", true, 0);
                            mSceneSpineOwl.AnimationState.ClearTracks();
                            mSceneSpineOwl.AnimationState.AddAnimation(1, "Click", false, 0);
                            mSceneSpineOwl.AnimationState.AddAnimation(1, "Idle_2", true, 0);
                        }

                        break;
                }
            }
        }

    }

    /// <summary>
    /// Plays the clip for an animal name once per change: a name equal to temp_animal_sound returns
    /// at once, so hover calls made every frame do not restart a clip. Any name not listed,
    /// including the empty name, stops all four sources.
    /// </summary>
    private void PlayAnimalSound(string animal_box_name)
    {
        if (this.temp_animal_sound.Equals(animal_box_name))
        {
            return;
        }
        this.temp_animal_sound = animal_box_name;

        switch (animal_box_name)
        {
            case "light_cat":
                mAudioCat.Play();

                break;
            case "light_frog":
                mAudioFrog.Play();
                break;
            case "light_lizard":
                mAudioLizard.Play();
                break;
            case "light_owl":
                mAudioOwl.Play();
                break;
            default:
                mAudioCat.Stop();
                mAudioFrog.Stop();
                mAudioLizard.Stop();
                mAudioOwl.Stop();
                break;
        }
    }

    /// <summary>
    /// Endless frog hop. The frog rises by sin(i) * 150 for i from 0 to below π/2 in 0.2 steps (i =
    /// 0 … 1.4, eight steps, peaking near 148). It then falls for i from π/2 to below π (eight
    /// steps, the last height near 26) and snaps back to its base. Each step moves the lit frog by
    /// the same mask offset, and a 1 s pause follows each hop.
    /// </summary>
    private IEnumerator TFrog()
    {
        while (true)
        {
            mMaskSpineFrog.AnimationState.ClearTracks();
            mMaskSpineFrog.AnimationState.SetAnimation(1, "Idle_to_click", false);


            for (float i = 0; i < Mathf.PI * 0.5f; i += 0.2f)
            {
                this.mRtranFrog.anchoredPosition3D = new Vector3(-86.6f, -315.3f, 0) + new Vector3(0, Mathf.Sin(i) * 150f, 0);
                mMaskSpineFrog.rectTransform.anchoredPosition3D = this.mRtranFrog.anchoredPosition3D - mPosMouse;
                // Each wait lasts at least one frame, so the hop speed depends on the frame rate.
                yield return new WaitForSeconds(0.01f);
            }

            // Switches to the landing animation at the top of the hop.
            mMaskSpineFrog.AnimationState.ClearTracks();
            mMaskSpineFrog.AnimationState.AddAnimation(1, "Click_to_idle", false, 0);
            mMaskSpineFrog.AnimationState.AddAnimation(1, "Idle", true, 0);

            for (float i = Mathf.PI * 0.5f; i < Mathf.PI; i += 0.2f)
            {
                this.mRtranFrog.anchoredPosition3D = new Vector3(-86.6f, -315.3f, 0) + new Vector3(0, Mathf.Sin(i) * 150f, 0);
                mMaskSpineFrog.rectTransform.anchoredPosition3D = this.mRtranFrog.anchoredPosition3D - mPosMouse;
                yield return new WaitForSeconds(0.01f);
            }

            this.mRtranFrog.anchoredPosition3D = new Vector3(-86.6f, -315.3f, 0);
            mMaskSpineFrog.rectTransform.anchoredPosition3D = this.mRtranFrog.anchoredPosition3D - mPosMouse;

            yield return new WaitForSeconds(1f);
        }

    }

    /// <summary>
    /// Resets the owl idle animation, plays button feedback and returns after 0.5 s through
    /// InvokeReturn.
    /// </summary>
    public void OnClkReturn()
    {

        mMaskSpineOwl.AnimationState.SetAnimation(1, "Idle_2", true);
        mSceneSpineOwl.AnimationState.SetAnimation(1, "Idle_2", true);
        DayAndNightCtl.instance.mSound.PlayShort("按钮0", 1);
        Global.instance.PlayBtnClickAnimation(mBtnReturn.transform);
        Invoke("InvokeReturn", 0.5f);


        if (null != mGudie)
        {
            Destroy(mGudie.gameObject);
            mGudie = null;
        }
    }

    /// <summary>
    /// Clearing all pending Invokes first keeps the idle timer from firing a second scene change.
    /// </summary>
    public void InvokeReturn()
    {
        CancelInvoke();
        DayAndNightCtl.instance.GotoScene("night");
    }

    /// <summary>
    /// Collects one animal: hides its lit copy, flies its colored icon from where the animal
    /// appeared into its slot while easing the icon's scale to 1, then slides the bar away;
    /// collecting the last of the four turns the whole lit scene on.
    /// </summary>
    private IEnumerator TCollect(SkeletonGraphic spine)
    {
        temp_isplay_collect = true;


        RectTransform mCtlSp = null;

        // The mask position plus the copy's offset gives the animal's visible spot in this
        // transform's space; subtracting (0, -400, 0) raises that point by 400.
        Vector3 pos0 = this.mMask.rectTransform.anchoredPosition3D + spine.rectTransform.anchoredPosition3D -
            new Vector3(0, -400, 0);
        Vector3 pos1 = Vector3.zero;
        switch (spine.gameObject.name)
        {
            case "light_cat":
                mCtlSp = this.mCollectCtlCat.rectTransform;
                // Starting scales are 1.8 for the cat, 2.6 for the owl, and 1 for the frog and
                // lizard; the flight eases each one to 1.
                mCtlSp.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
                pos1 = this.mCollectCat.rectTransform.anchoredPosition3D;
                mAudioCat.Stop();
                break;
            case "light_frog":
                mCtlSp = this.mCollectCtlFrog.rectTransform;
                mCtlSp.transform.localScale = Vector3.one;
                pos1 = this.mCollectFrog.rectTransform.anchoredPosition3D;
                mAudioFrog.Stop();
                break;
            case "light_lizard":
                mCtlSp = this.mCollectCtlLizard.rectTransform;
                mCtlSp.transform.localScale = Vector3.one;
                pos1 = this.mCollectLizard.rectTransform.anchoredPosition3D;
                mAudioLizard.Stop();
                break;
            case "light_owl":
                // The owl starts from a fixed point instead of the computed one.
                pos0 = new Vector3(240f, 455f, 0f);
                mCtlSp = this.mCollectCtlOwl.rectTransform;
                mCtlSp.transform.localScale = new Vector3(2.6f, 2.6f, 1f);
                pos1 = this.mCollectOwl.rectTransform.anchoredPosition3D;
                mAudioLizard.Stop();

                break;
        }


        DayAndNightCtl.instance.mSound.PlayShort("素材出现通用音效", 1);

        // Slides the bar up in ten steps (i = 0 … 0.9), eased by sin(π/2 · i), then snaps it to
        // the bottom edge below.
        for (float i = 0; i < 1; i += 0.1f)
        {
            this.mCollectBg.rectTransform.anchoredPosition3D = Vector3.Lerp(new Vector3(0, -680, 0), new Vector3(0, Common.gHeight * -0.5f, 0), Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }

        if (spine.gameObject.name.Equals("light_owl"))
        {
            // The dark owl is hidden too, so no owl remains in the scene.
            mSceneSpineOwl.gameObject.SetActive(false);
        }

        // An inactive copy no longer takes raycast hits, so it cannot be collected twice.
        spine.gameObject.SetActive(false);
        mCtlSp.gameObject.SetActive(true);
        // As the last sibling, the icon draws above the silhouettes.
        mCtlSp.transform.SetAsLastSibling();
        mCtlSp.anchoredPosition3D = pos0;


        this.mCollectBg.rectTransform.anchoredPosition3D = new Vector3(0, Common.gHeight * -0.5f, 0);

        var scale = mCtlSp.transform.localScale;

        // Flight of fifty steps with position eased by sine and scale changing linearly; at i =
        // 0.5 the icon is about 71% of the way along (sin(π/4)) and the cat's scale is 1.4.
        for (float i = 0; i < 1; i += 0.02f)
        {
            mCtlSp.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            mCtlSp.transform.localScale = Vector3.Lerp(scale, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }



        // Snaps to the exact end values, which the loop stops short of.
        mCtlSp.anchoredPosition3D = pos1;
        mCtlSp.transform.localScale = Vector3.one;

        DayAndNightCtl.instance.mSound.PlayShort("select1", 1f);


        yield return new WaitForSeconds(0.8f);

        DayAndNightCtl.instance.mSound.PlayShort("素材出去通用", 1);

        // Slides the bar back down the same way.
        for (float i = 0; i < 1; i += 0.1f)
        {
            this.mCollectBg.rectTransform.anchoredPosition3D = Vector3.Lerp(new Vector3(0, Common.gHeight * -0.5f, 0), new Vector3(0, -680, 0), Mathf.Sin(Mathf.PI * 0.5f * i));

            yield return new WaitForSeconds(0.01f);
        }

        this.mCollectBg.rectTransform.anchoredPosition3D = new Vector3(0, -680f, 0);
        // Only from this point can another collection start.
        temp_isplay_collect = false;

        // Completion: all four icons are shown.
        if (mCollectCtlCat.gameObject.activeSelf && mCollectCtlFrog.gameObject.activeSelf &&
            mCollectCtlLizard.gameObject.activeSelf && mCollectCtlOwl.gameObject.activeSelf)
        {
            mAudioCat.loop = true;
            mAudioFrog.loop = true;
            mAudioLizard.loop = true;
            mAudioOwl.loop = true;

            mAudioCat.Play();
            mAudioFrog.Play();
            mAudioLizard.Play();
            mAudioOwl.Play();

            // A white tint and the disabled Mask and mask image reveal the whole lit layer; cat,
            // lizard and both owls loop Click while TFrog keeps the frog hopping.
            Color32 color = new Color32(255, 255, 255, 255);
            mBg1.color = color;
            mMaskSpineCat.color = color;
            mMaskSpineFrog.color = color;
            mMaskSpineLizard.color = color;
            mMaskSpineLizard.color = color;
            mMaskSpineOwl.color = color;

            mMask.GetComponent<Mask>().enabled = false;
            mMask.enabled = false;

            mMaskSpineCat.gameObject.SetActive(true);
            mMaskSpineFrog.gameObject.SetActive(true);
            mMaskSpineLizard.gameObject.SetActive(true);
            mMaskSpineOwl.gameObject.SetActive(true);
            mSceneSpineOwl.gameObject.SetActive(true);

            mMaskSpineCat.AnimationState.SetAnimation(1, "Click", true);
            mMaskSpineLizard.AnimationState.SetAnimation(1, "Click", true);
            mMaskSpineOwl.AnimationState.SetAnimation(1, "Click", true);
            mSceneSpineOwl.AnimationState.SetAnimation(1, "Click", true);

            // The guide hand points at the return button; OnClkReturn removes it.
            mGudie = ResManager.GetPrefab("effect_guide_hand", "effect_guide_hand").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mGudie.gameObject, mBtnReturn.transform, "mGuide", new Vector3(60, -24), Vector3.one);
        }
    }
}
