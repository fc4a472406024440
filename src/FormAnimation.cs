/*
 * Drives a Spine SkeletonGraphic shape figure. On first enable it picks one of three variants and
 * loops that variant's standing clip. It later plays the matching Go clip, which then hands over
 * to a looping idle. CtrlEnter grows the figure from zero scale, then after a second calls
 * Play_Go, which calls FRL3.CallBack four seconds later. CtrlPlaneEnter slides the figure to a
 * height chosen by its name prefix, and CtrlShake wobbles it with its collider off. The field ran
 * keeps the chosen variant so standing and Go clips stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FormAnimation : MonoBehaviour {

    SkeletonGraphic skg { get; set; }
    BoxCollider bc { get; set; }
    int ran;

    void OnEnable()
    {
        // The variant is picked only on the first enable, while skg is still unset, so later
        // re-enables keep both ran and the running clip.
        if (skg == null)
        {
            skg = gameObject.GetComponent<SkeletonGraphic>();
            // Integer Random.Range excludes its upper bound, so the draw is 101 to 1000, and
            // modulo 3 plus 1 gives 1, 2 or 3; for example 101 % 3 = 2 gives ran 3 and Idle_zhan3.
            ran = Random.Range(101, 1001) % 3 + 1;
            if (ran == 1)
            {
                Play_Zhan1();
            }
            else if(ran == 2)
            {
                Play_Zhan2();
            }
            else
            {
                Play_Zhan3();
            }
        }
        if (bc == null)
        {
            bc = gameObject.GetComponent<BoxCollider>();
        }
    }
    /// <summary>
    /// 入场放大
    /// </summary>
    public void CtrlEnter()
    {
        StartCoroutine(Enter());
    }
    /// <summary>
    /// After 0.1 s the scale eases from zero toward one along sin(πi/2). With i at 0, 0.08 … 0.96
    /// this takes about 13 frames, and the last p is about 0.998.
    /// </summary>
    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }
        yield return new WaitForSeconds(1f);
        Play_Go();
    }
    /// <summary>
    /// 平面图形入场
    /// </summary>
    public void CtrlPlaneEnter(int _index)
    {
        Play_zhan(_index);
        StartCoroutine(PlaneEnter());
    }
    /// <summary>
    /// Only local y changes, to MovedY's value, while x and z are kept. Steps of 0.04 give about 25
    /// frames, and the last line snaps to the exact target because the eased loop stops just short
    /// of p = 1.
    /// </summary>
    IEnumerator PlaneEnter()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0;
        Vector3 init = transform.localPosition;
        Vector3 target = init;
        // The text before the first underscore picks the height; for example a name like cube_2
        // gives cube and y = -290, and a name with no underscore is used whole.
        string _na = name.Split('_')[0];
        float y = MovedY(_na);
        target.y = y;
        for (float i = 0.0f; i <= 1.0f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        transform.localPosition = target;
    }
    /// <summary>
    /// Any prefix not listed leaves a at 0, so such a figure slides to y = 0.
    /// </summary>
    float MovedY(string _na)
    {
        float a = 0;
        switch (_na)
        {
            case "cuboid":
                a = -385;
                break;
            case "cube":
                a = -290;
                break;
            case "cylinder":
                a = -310;
                break;
            case "triangular":
                a = -340;
                break;
        }
        return a;
    }
    /// <summary>
    /// 点击晃动
    /// </summary>
    public void CtrlShake()
    {
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");
        // Stops only a running shake, so an unfinished entry or a pending CallBack keeps going.
        StopCoroutine("Shake");
        StartCoroutine("Shake");
    }
    /// <summary>
    /// The collider is off while the figure swings. Rotation z follows 10·sin(4πi) for i up to
    /// about 0.96, close to two full swings of 10 degrees either way. Afterwards the rotation is
    /// zeroed and the collider turned back on.
    /// </summary>
    protected IEnumerator Shake()
    {
        if (bc != null) bc.enabled = false;
        transform.localEulerAngles = Vector3.zero;
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10.0f;
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
        if (bc != null) bc.enabled = true;
        yield return new WaitForSeconds(0.1f);
    }

    #region 播放动画
    /// <summary>
    /// Each parameterless Play_ method clears the tracks and replaces track 0 at once with
    /// SetAnimation. Each overload with the (state, trackIndex, loopCount) signature is a Complete
    /// handler that queues the same clip again with AddAnimation. So standing and idle clips loop
    /// by re-registering themselves, and Go clips pass to Idle_ti when they end.
    /// </summary>
    public void Play_Idle()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_ti";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Idle;
    }
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_ti";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Idle;
    }
    public void Play_Go1()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_1";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Idle;
    }
    public void Play_Go1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_1";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Idle;
    }
    public void Play_Zhan1()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan1";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Zhan1;
    }
    public void Play_Zhan1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan1";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Zhan1;
    }
    public void Play_Go2()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_2";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Idle;
    }
    public void Play_Go2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_2";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Idle;
    }
    public void Play_Zhan2()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan2";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Zhan2;
    }
    public void Play_Zhan2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan2";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Zhan2;
    }
    public void Play_Go3()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_3";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Idle;
    }
    public void Play_Go3(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Go_3";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Idle;
    }
    public void Play_Zhan3()
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan3";
        Spine.TrackEntry track = skg.AnimationState.SetAnimation(0, trackName, false);
        track.Complete += Play_Zhan3;
    }
    public void Play_Zhan3(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string trackName = "Idle_zhan3";
        Spine.TrackEntry track = skg.AnimationState.AddAnimation(0, trackName, false, 0);
        track.Complete += Play_Zhan3;
    }
    /// <summary>
    /// The Go clip is chosen by ran so it matches the standing clip from OnEnable. CallBack fires
    /// four seconds later whether or not the clip has finished.
    /// </summary>
    public void Play_Go()
    {
        skg.AnimationState.ClearTracks();
        if (ran == 1)
        {
            Play_Go1();
        }
        else if (ran == 2)
        {
            Play_Go2();
        }
        else
        {
            Play_Go3();
        }
        StartCoroutine(CallBack());
    }
    /// <summary>
    /// This version takes the clip from _index instead of ran, and any value other than 1 or 2
    /// plays Go_3. It starts no CallBack and forces the scale to one.
    /// </summary>
    public void Play_Go(int _index)
    {
        skg.AnimationState.ClearTracks();
        string _na = name.Split('_')[0];
        if (_na == "cuboid")
        {
            // For example, a cuboid left at y = -385 by PlaneEnter moves to -305.
            Vector3 p = transform.localPosition;
            p.y += 80;
            transform.localPosition = p;
        }
        if (_index == 1)
        {
            Play_Go1();
        }
        else if (_index == 2)
        {
            Play_Go2();
        }
        else
        {
            Play_Go3();
        }
        transform.localScale = Vector3.one;
    }
    public void Play_zhan(int _index)
    {
        skg.AnimationState.ClearTracks();
        if (ran == 1)
        {
            Play_Zhan1();
        }
        else if (ran == 2)
        {
            Play_Zhan2();
        }
        else
        {
            Play_Zhan3();
        }
    }
    IEnumerator CallBack()
    {
        yield return new WaitForSeconds(4f);
        FormRelationshipCtrl.gInstanse.FRL3.CallBack();
    }
    #endregion
}
