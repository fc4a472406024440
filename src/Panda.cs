/*
 * Drives a panda made of three Spine SkeletonGraphic children: c for walking and leaving, z for
 * standing poses, and hand under z for pouring. Move, ChangePos and Leave step the transform from
 * initPos toward targetPos at 10 units per 0.01 s tick. Each Play_ method clears tracks and shows
 * the right skeleton, and most return to Idle through a Complete handler. Walk, Leave and Idle
 * loop by queuing themselves again when they complete, and sounds go through
 * PandaWaiterCtrl.gInstanse. Invoke calls SetHand and SetC by name, so those methods must keep
 * their names.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

public class Panda : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;

    [HideInInspector]
    public Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// Step length in local units per tick; Move and ChangePos reset it to 10, and Leave uses its
    /// own local copy.
    /// </summary>
    [HideInInspector]
    public float speed = 10f;
    [HideInInspector]
    public SkeletonGraphic skg_z
    {
        get; set;
    }
    [HideInInspector]
    public SkeletonGraphic skg_c
    {
        get; set;
    }
    [HideInInspector]
    public SkeletonGraphic skg_hand
    {
        get; set;
    }

    public void OnEnable()
    {
        // Caches the children once; if "c", "z" or "z/hand" is missing, transform.Find returns
        // null and the call throws.
        if (skg_z == null || skg_c == null || skg_hand == null)
        {
            skg_c = transform.Find("c").GetComponent<SkeletonGraphic>();
            skg_z = transform.Find("z").GetComponent<SkeletonGraphic>();
            skg_hand = transform.Find("z").Find("hand").GetComponent<SkeletonGraphic>();
        }
    }

    /// <summary>
    /// Needs OnEnable to have cached the skeletons first.
    /// </summary>
    public void Init()
    {
        skg_c.gameObject.SetActive(true);
        skg_z.gameObject.SetActive(true);
        Play_Walk();
    }

    public void CtrlMove()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()

    {
        yield return new WaitForSeconds(0.1f);
        Play_Walk();
        speed = 10f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Starts from initPos, not the current position, so the panda jumps there on the first
        // step.
        Vector3 _init = initPos;
        Vector3 _tar = targetPos;
        Vector3 dir = Vector3.Normalize(targetPos - initPos);
        while (true)
        {
            // Example: over a 95-unit trip, 9 steps bring the panda 5 units short, and 5 < 10
            // snaps it to the target. If initPos equals targetPos, dir is zero and the panda snaps
            // at once.
            if (Vector3.Distance(_init, _tar) < speed)
            {
                transform.localPosition = _tar;
                break;
            }

            _init += dir * speed;
            transform.localPosition = _init;
            yield return wf;
        }

        transform.localPosition = targetPos;
        speed = 10f;
    }

    public void CtrlChangePos()
    {
        StartCoroutine(ChangePos());
    }

    /// <summary>
    /// Same stepping as Move, but the current animation keeps playing.
    /// </summary>
    IEnumerator ChangePos()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = targetPos;
        speed = 10;
        Vector3 dir = Vector3.Normalize(targetPos - initPos);
        while (true)
        {
            if (Vector3.Distance(_init, _tar) < speed)
            {
                transform.localPosition = _tar;
                break;
            }

            _init += dir * speed;
            transform.localPosition = _init;
            yield return wf;
        }

        transform.localPosition = targetPos;
        speed = 10f;
    }

    public void CtrlLeave()
    {
        StartCoroutine(Leave());
    }

    IEnumerator Leave()

    {
        // Go2 starts before the 0.1 s wait, and this local speed hides the field.
        Play_Leave();
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float speed = 10;
        Vector3 _init = initPos;
        Vector3 _tar = targetPos;
        Vector3 dir = Vector3.Normalize(targetPos - initPos);
        while (true)
        {
            if (Vector3.Distance(_init, _tar) < speed)
            {
                transform.localPosition = _tar;
                break;
            }

            _init += dir * speed;
            transform.localPosition = _init;
            yield return wf;
        }

        Play_Idle();
    }

    public void Play_Idle()
    {
        // Only z stays visible. Idle plays once on track 0 and its Complete handler queues it
        // again, which makes it loop.
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(true);
        skg_hand.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(false);
        skg_z.AnimationState.ClearTracks();
        TrackEntry entry = null;
        string ani = "Idle";
        skg_z.AnimationState.ClearTracks();
        entry = skg_z.AnimationState.SetAnimation(0, ani, false);
        entry.Complete += Play_Idle;
    }

    /// <summary>
    /// Complete-handler overload: after the clear, AddAnimation on the empty track 0 starts Idle at
    /// once and subscribes again, keeping the chain going.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(true);
        skg_hand.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(false);
        string ani = "Idle";
        TrackEntry entry = skg_z.AnimationState.AddAnimation(0, ani, false, 0f);
        entry.Complete += Play_Idle;
    }

    public void Play_Defeated()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        // The sound key is the object's name plus "no"; Play_Succeed uses "yes".
        PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "no");
        skg_c.gameObject.SetActive(false);
        skg_z.gameObject.SetActive(true);
        skg_z.AnimationState.ClearTracks();
        string ani = "Defeated";
        TrackEntry entry = skg_z.AnimationState.SetAnimation(0, ani, false);
        entry.Complete += Play_Idle;
    }

    public void Play_Succeed()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb(name + "yes");
        skg_c.gameObject.SetActive(false);
        skg_z.gameObject.SetActive(true);
        string ani = "Succeed";
        // Succeed runs on track 1 rather than 0, yet still returns to Idle on completion.
        TrackEntry entry = skg_z.AnimationState.SetAnimation(1, ani, false);
        entry.Complete += Play_Idle;
    }

    public void Play_Down()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(false);
        skg_z.gameObject.SetActive(true);
        skg_c.gameObject.SetActive(false);
        skg_z.AnimationState.ClearTracks();
        string ani = "down";
        TrackEntry entry = skg_z.AnimationState.SetAnimation(0, ani, false);
        entry.Complete += Play_Idle;
    }

    public void Play_Walk()
    {
        skg_z.AnimationState.ClearTracks();
        skg_c.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(false);
        skg_c.gameObject.SetActive(true);
        TrackEntry entry = null;
        string ani = "Go";
        entry = skg_c.AnimationState.SetAnimation(0, ani, false);
        entry.Complete += Play_Walk;
    }

    public void Play_Walk(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string ani = "Go";
        TrackEntry entry = skg_c.AnimationState.AddAnimation(0, ani, false, 0f);
        entry.Complete += Play_Walk;
    }

    public void Play_Leave()
    {
        skg_c.AnimationState.ClearTracks();
        skg_c.gameObject.SetActive(true);
        skg_z.AnimationState.ClearTracks();
        TrackEntry entry = null;
        string ani = "Go2";
        // c starts transparent while z stays visible, and SetC swaps them 0.1 s later, after Go2
        // has begun.
        skg_c.color = new Color32(255, 255, 255, 0);
        Invoke("SetC", 0.1f);
        entry = skg_c.AnimationState.SetAnimation(1, ani, false);
        entry.Complete += Play_Leave;
    }

    public void Play_Leave(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string ani = "Go2";
        TrackEntry entry = skg_c.AnimationState.AddAnimation(1, ani, false, 0f);
        entry.Complete += Play_Leave;
    }

    public void Play_Pour1()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(true);
        skg_c.gameObject.SetActive(false);
        skg_hand.gameObject.SetActive(true);
        skg_hand.AnimationState.ClearTracks();
        // The hand is transparent for 0.04 s until SetHand shows it. Hand and z play the same
        // clip, and only z's completion returns to Idle.
        skg_hand.color = new Color32(255, 255, 255, 0);
        Invoke("SetHand", 0.04f);
        TrackEntry entry = null;
        string ani = "Pour_1";
        skg_hand.AnimationState.SetAnimation(0, ani, false);
        entry = skg_z.AnimationState.SetAnimation(0, ani, false);
        entry.Complete += Play_Idle;
    }

    public void Play_Pour2()
    {
        skg_c.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_z.gameObject.SetActive(true);
        skg_c.gameObject.SetActive(false);
        skg_hand.gameObject.SetActive(true);
        skg_hand.AnimationState.ClearTracks();
        skg_z.AnimationState.ClearTracks();
        skg_hand.color = new Color32(255, 255, 255, 0);
        Invoke("SetHand", 0.04f);
        string ani = "Pour_2";
        skg_hand.AnimationState.SetAnimation(0, ani, false);
        // z's track was just cleared, so the added Pour_2 starts at once.
        TrackEntry entry = skg_z.AnimationState.AddAnimation(0, ani, false, 0f);
        entry.Complete += Play_Idle;
    }

    void SetHand()
    {
        skg_hand.color = new Color32(255, 255, 255, 255);
    }

    void SetC()
    {
        skg_c.color = new Color32(255, 255, 255, 255);
        skg_z.gameObject.SetActive(false);
    }
}
