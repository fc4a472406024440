/*
 * Runs the find-the-same-animal game: it builds the stage backdrop, the swinging lights and the
 * two curtains, and it switches between level components. Awake registers the single instance
 * behind Get() and adds the SoundManager that the levels reach through it. Start runs two
 * coroutines. TLight builds the scene and then animates the lights every frame. TStart fills
 * m_spineIndex and starts level 1. Each level component is created by TKillGuanka and calls back
 * into OpenChuanglian, CloseChuanglian, PlayAudioFx, StopAudioFx and StartGuanka.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindSameAndUnSameCtl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Get() returns null until this component has woken; a second instance would
    /// replace the first.
    /// </summary>
    private static FindSameAndUnSameCtl instance = null;
    public static FindSameAndUnSameCtl Get()
    {
        return instance;
    }

    [HideInInspector]
    public SoundManager mSound;
    [HideInInspector]
    public FindSameAndUnSameGuanka1 mGuanka1;
    [HideInInspector]
    public FindSameAndUnSameGuanka2 mGuanka2;
    [HideInInspector]
    public FindSameAndUnSameGuide mGuide;

    private Transform mChuanglian0;
    private Transform mChuanglian1;

    private ParticleSystem[] mAudioFx;

    public int guanka = 1;
    /// <summary>
    /// Queue of animal-group indices (0 to 2) that level 1 consumes from the front, one per round.
    /// </summary>
    public List<int> m_spineIndex = new List<int>();

    #region function
    void Awake()
    {
        instance = this;
        mSound = this.gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("findsameandunsame_sound".ToLower());

    }

    void Start()
    {
        StartCoroutine(TLight());
        StartCoroutine(TStart());
    }
    IEnumerator TStart()
    {
        // Shuffles the three group indices and repeats the first at the end, giving four entries;
        // for example [2,0,1] becomes [2,0,1,2]. Level 1 removes index 0 each round.
        m_spineIndex = Common.BreakRank(new List<int>() { 0, 1, 2 });
        m_spineIndex.Add(m_spineIndex[0]);
        yield return new WaitForSeconds(0.1f);
        StartGuanka(1);
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();
        yield return new WaitForSeconds(1f);
    }
    private IEnumerator TLight()
    {
        // Everything built here is parented under the background or this transform.
        // OpenChuanglian, CloseChuanglian and the audio-fx methods need the curtain and particle
        // fields set here before they run.
        RawImage bg = UguiMaker.newRawImage("bg", transform, "findsameandunsame_texture", "bg1");
        // Two copies of the same particle prefab, placed left and right on the background;
        // PlayAudioFx and StopAudioFx drive both together.
        mAudioFx = new ParticleSystem[] { UguiMaker.InitGameObj(ResManager.GetPrefab("findsameandunsame_prefab", "fx_audio_particle").gameObject, bg.transform, "fx_audio_particle", new Vector3(583, -120, 0)).GetComponent<ParticleSystem>(), UguiMaker.InitGameObj(ResManager.GetPrefab("findsameandunsame_prefab", "fx_audio_particle").gameObject, bg.transform, "fx_audio_particle", new Vector3(-594, -120, 0)).GetComponent<ParticleSystem>() };
        mChuanglian0 = ResManager.GetPrefab("findsameandunsame_prefab", "spine_chuanglian", transform).transform;
        mChuanglian1 = ResManager.GetPrefab("findsameandunsame_prefab", "spine_chuanglian", transform).transform;
        // Both curtains are the same prefab at the same spot. The second is mirrored by its
        // negative x scale, so together they cover the stage from the middle outward.
        mChuanglian0.transform.localScale = new Vector3(1.6f, 1, 0);
        mChuanglian0.transform.localPosition = new Vector3(0, -480, 0);
        mChuanglian1.transform.localScale = new Vector3(-1.6f, 1, 0);
        mChuanglian1.transform.localPosition = new Vector3(0, -480, 0);

        List<Transform> lightTran = new List<Transform>();

        Transform light = UguiMaker.newGameObject("light", bg.transform).transform;
        // Builds three lamp groups (left, middle, right) of three lamps each, 70 units apart at
        // the top of the screen. Each lamp's swinging part is collected into lightTran, nine in
        // total.
        for (int i = 0; i < 3; i++)
        {
            Transform tran = UguiMaker.newGameObject("left", light).transform;
            Image il0 = UguiMaker.newImage("l0", tran, "findsameandunsame_sprite", "light_left");
            Image il1 = UguiMaker.newImage("l1", tran, "findsameandunsame_sprite", "light_left0");
            RawImage il2 = UguiMaker.newRawImage("l2", il0.transform, "findsameandunsame_texture", "light0");

            tran.localPosition = new Vector3(-550 + i * 70, Common.gHeight * 0.5f);
            il0.rectTransform.anchoredPosition = new Vector2(1.1f, -109);
            il1.type = Image.Type.Sliced;
            il1.rectTransform.sizeDelta = new Vector2(19, 96);
            il1.rectTransform.anchoredPosition = new Vector2(0, -48.8f);
            il2.rectTransform.pivot = new Vector2(0.5f, 1);
            il2.rectTransform.anchoredPosition = new Vector2(5.3f, -18.2f);
            il2.transform.localEulerAngles = new Vector3(0, 0, 33.85f);
            lightTran.Add(il0.transform);
        }
        for (int i = 0; i < 3; i++)
        {
            Transform tran = UguiMaker.newGameObject("middle", light).transform;
            Image il0 = UguiMaker.newImage("m0", tran, "findsameandunsame_sprite", "light_middle");
            Image il1 = UguiMaker.newImage("m1", tran, "findsameandunsame_sprite", "light_middle0");
            RawImage il2 = UguiMaker.newRawImage("m2", il0.transform, "findsameandunsame_texture", "light1");

            tran.localPosition = new Vector3(-70 + i * 70, Common.gHeight * 0.5f);
            il0.rectTransform.anchoredPosition = new Vector2(0, -111.1f);
            il1.type = Image.Type.Sliced;
            il1.rectTransform.sizeDelta = new Vector2(19, 96);
            il1.rectTransform.anchoredPosition = new Vector2(0, -47.2f);
            il2.rectTransform.pivot = new Vector2(0.5f, 1);
            il2.rectTransform.anchoredPosition = new Vector2(-2.3f, -18.7f);
            lightTran.Add(il0.transform);
        }
        for (int i = 0; i < 3; i++)
        {
            Transform tran = UguiMaker.newGameObject("right", light).transform;
            Image il0 = UguiMaker.newImage("r0", tran, "findsameandunsame_sprite", "light_right");
            Image il1 = UguiMaker.newImage("r1", tran, "findsameandunsame_sprite", "light_right0");
            RawImage il2 = UguiMaker.newRawImage("r2", il0.transform, "findsameandunsame_texture", "light0");

            tran.localPosition = new Vector3(550 - i * 70, Common.gHeight * 0.5f);
            il0.rectTransform.anchoredPosition = new Vector2(1.5f, -111.5f);
            il1.type = Image.Type.Sliced;
            il1.rectTransform.sizeDelta = new Vector2(19, 101);
            il1.rectTransform.anchoredPosition = new Vector2(0, -48.7f);
            il2.rectTransform.pivot = new Vector2(0.5f, 1);
            il2.rectTransform.anchoredPosition = new Vector2(-13.4f, -12.2f);
            il2.transform.localEulerAngles = new Vector3(0, 0, -30.64f);
            lightTran.Add(il0.transform);
        }
        // One random phase per lamp, so the nine lamps swing out of step; the array length must
        // match the nine entries in lightTran.
        float[] sides = new float[] { Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f), Random.Range(0f, 10f) };
        Debug.LogError(Time.deltaTime);
        while (true)
        {
            for (int i = 0; i < lightTran.Count; i++)
            {
                // The angle is a lerp from -20 to 20 degrees by |sin(phase)|. For example, a phase
                // of pi/6 gives 0.5 and an angle of 0. Because the phase grows by deltaTime, each
                // lamp completes a swing every pi seconds.
                lightTran[i].localEulerAngles = Vector3.Lerp(new Vector3(0, 0, -20), new Vector3(0, 0, 20), Mathf.Abs(Mathf.Sin(sides[i])));
                sides[i] += Time.deltaTime * 1;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Plays the Open animation on both curtains and slides them 1366 units apart over 2 seconds.
    /// </summary>
    public void OpenChuanglian()
    {
        Get().mSound.PlayShort("findsameandunsame_sound", "窗帘");
        mChuanglian0.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Open", false);
        mChuanglian1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Open", false);

        mChuanglian0.transform.DOLocalMoveX(1366f, 2f, false);
        mChuanglian1.transform.DOLocalMoveX(-1366f, 2f, false);
    }
    /// <summary>
    /// Reverses OpenChuanglian: plays Close and slides both curtains back to x = 0.
    /// </summary>
    public void CloseChuanglian()
    {
        Get().mSound.PlayShort("findsameandunsame_sound", "窗帘");
        mChuanglian0.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Close", false);
        mChuanglian1.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(1, "Close", false);

        mChuanglian0.transform.DOLocalMoveX(0, 2f, false);
        mChuanglian1.transform.DOLocalMoveX(0, 2f, false);
    }
    public void StopAudioFx()
    {
        mAudioFx[0].Stop();
        mAudioFx[1].Stop();
    }
    public void PlayAudioFx()
    {
        mAudioFx[0].Play();
        mAudioFx[1].Play();
    }
    /// <summary>
    /// Restarts the game from level 1 with a freshly shuffled group queue.
    /// </summary>
    public void Reset()
    {
        m_spineIndex = Common.BreakRank(new List<int>() { 0, 1, 2 });
        m_spineIndex.Add(m_spineIndex[0]);
        TopTitleCtl.instance.Reset();
        StartGuanka(1);
    }
    public void StartGuanka(int _guanka)
    {
        mSound.PlayBg("bgmusic_loop5", "bgmusic_loop5", 0.2f);
        StartCoroutine(TKillGuanka(_guanka));
    }
    /// <summary>
    /// The new level is created first and the curtains are then moved to the last sibling so they
    /// draw over it. Only after 0.2 seconds are the guide and the other level destroyed, which lets
    /// a level call StartGuanka(2) from its own coroutine before being removed.
    /// </summary>
    private IEnumerator TKillGuanka(int _guanka)
    {
        guanka = _guanka;
        switch (guanka)
        {
            case 1:
                mGuanka1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<FindSameAndUnSameGuanka1>();
                break;
            case 2:
                mGuanka2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<FindSameAndUnSameGuanka2>();
                break;
        }

        mChuanglian0.SetAsLastSibling();
        mChuanglian1.SetAsLastSibling();

        yield return new WaitForSeconds(0.2f);
        if (null != mGuide)
        {
            Destroy(mGuide.gameObject);
        }
        switch (guanka)
        {
            case 1:
                if (null != mGuanka2)
                {
                    Destroy(mGuanka2.gameObject);
                }
                break;
            case 2:
                if (null != mGuanka1)
                {
                    Destroy(mGuanka1.gameObject);
                }
                break;
        }
    }
    #endregion
}
