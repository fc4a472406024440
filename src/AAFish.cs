/*
 * Drives one fish: a Spine idle/click animation cycle plus several coroutine movement patterns.
 * Init and the SInit/SSInit variants start the same animation chain. The movement coroutines then
 * move the local position step by step until a distance test passes. ChangeQueue and SChangeQueue
 * report completion to AA1 or AA3 on AmazingAquariumCtrl.gInstanse. The SS pair ping-pongs forever
 * between x = 120 and x = -120, flipping the fish each time. OnDisable stops all of these loops.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class AAFish : MonoBehaviour
{
    public int dir;
    /// <summary>
    /// Set to true when a queue change finishes; it is never cleared in this class.
    /// </summary>
    public bool isStop;
    [HideInInspector]
    public Vector3 targetPos = Vector3.zero;
    float speed = 6.1f;
    Vector3 initPos = Vector3.zero;
    SkeletonGraphic skg { get; set; }

    public void Init(Vector3 _tar)
    {
        targetPos = _tar;
        if (skg == null)
            skg = GetComponent<SkeletonGraphic>();
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        // When the first non-looping Idle on track 0 completes, playidle starts the repeating
        // chain on track 1.
        te.Complete += playidle;
        CtrlLeftEnter();
    }


    private void playidle(Spine.AnimationState _state, int _index, int _count)
    {
        // Random.Range(101, 1001) % 4 is 0 to 3, so three to six Idle plays are queued before one
        // Click.
        int num = (Random.Range(101, 1001) % 4) + 3;
        for (int i = 0; i < num; i++)
        {
            skg.AnimationState.AddAnimation(1, "Idle", false, 0);
        }
        Spine.TrackEntry te = skg.AnimationState.AddAnimation(1, "Click", false, 0);
        // Hooking the Click's completion back to playidle keeps the Idle/Click cycle running
        // without end.
        te.Complete += playidle;
    }

    public void CtrlLeftEnter()
    {
        StartCoroutine(FishSwimRight());
    }

    IEnumerator FishSwimRight()
    {
        // Only x advances, by 6.1 each step. The loop ends only when the fish comes within 6.1 of
        // targetPos, so the target must share the start y and lie to the right.
        Vector3 tempTarPos = transform.localPosition;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true)
        {
            tempTarPos.x += speed;
            transform.localPosition = tempTarPos;
            if (Vector3.Distance(transform.localPosition, targetPos) <= speed)
            {
                transform.localPosition = targetPos;
                break;
            }
            yield return wf;
        }
    }

    public void CtrlChangeQueue(Vector3 _tar)
    {
        targetPos = _tar;
        StartCoroutine(ChangeQueue());
    }

    IEnumerator ChangeQueue()
    {
        // A straight-line move at 5 units per 0.01 s. If the fish already stands on the target,
        // the first distance test succeeds and it is placed there at once.
        Vector3 dir = Vector3.Normalize(targetPos - transform.localPosition);
        float speed = 5f;
        Vector3 temp = transform.localPosition;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true)
        {
            temp += dir * speed;
            transform.localPosition = temp;
            if (Vector3.Distance(transform.localPosition, targetPos) <= speed)
            {
                transform.localPosition = targetPos;
                break;
            }
            yield return wf;
        }
        isStop = true;
        // Reports the finished move to AA1; SChangeQueue reports to AA3 instead.
        AmazingAquariumCtrl.gInstanse.AA1.ChangeFinish();
    }

    public void SCtrlChangeQueue(Vector3 _tar)
    {
        targetPos = _tar;
        StartCoroutine(SChangeQueue());
    }

    IEnumerator SChangeQueue()
    {
        Vector3 dir = Vector3.Normalize(targetPos - transform.localPosition);
        float speed = 5f;
        Vector3 temp = transform.localPosition;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true)
        {
            temp += dir * speed;
            transform.localPosition = temp;
            if (Vector3.Distance(transform.localPosition, targetPos) <= speed)
            {
                transform.localPosition = targetPos;
                break;
            }
            yield return wf;
        }
        isStop = true;
        AmazingAquariumCtrl.gInstanse.AA3.ChangeFinish();
    }

    #region 小车当中的方法
    public void SInit()
    {
        if (skg == null)
            skg = GetComponent<SkeletonGraphic>();
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        te.Complete += playidle;
    }

    public void SCtrlLeftEnter()
    {
        StartCoroutine(SFishSwimRight());
    }

    void SCtrlRightEnter()
    {
        StartCoroutine(SFishSwimLeft());
    }

    IEnumerator SFishSwimRight()
    {
        //往右运动
        float Y = transform.localPosition.y;
        float X = transform.localPosition.x;

        // Moves 10 units right at 0.8 per step, about 12 steps, and then stops without looping.
        targetPos = new Vector3(X + 10, Y, 0);
        Vector3 tempTarPos = new Vector3(X, Y, 0);
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        float speed = 0.8f;
        while (true)
        {
            tempTarPos.x += speed;
            transform.localPosition = tempTarPos;
            if (Mathf.Abs(transform.localPosition.x - targetPos.x) <= speed)
            {
                break;
            }
            yield return wf;
        }
    }

    IEnumerator SFishSwimLeft()
    {
        float Y = transform.localPosition.y;
        float X = transform.localPosition.x;

        targetPos = new Vector3(-80, Y, 0);
        Vector3 tempTarPos = new Vector3(X, Y, 0);
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        // Speed falls in [0.81, 2.91) because a float remainder by 2.1 is at least 0 and below
        // 2.1.
        float speed = (Random.Range(100f, 1001f) % 2.1f) + 0.81f;
        while (true)
        {
            tempTarPos.x -= speed;
            transform.localPosition = tempTarPos;
            if (Mathf.Abs(transform.localPosition.x - targetPos.x) <= speed)
            {
                break;
            }
            yield return wf;
        }
        float f = transform.localPosition.x;
        // Toggles the facing: a y rotation of 180 becomes 0, and anything else becomes 180.
        if (transform.localEulerAngles.y > 0)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // After reaching x = -80, the fish turns and makes the short rightward move.
        StartCoroutine(SFishSwimRight());
    }

    #endregion

    #region 大小鱼车当中的方法
    public void SSInit()
    {
        if (skg == null)
            skg = GetComponent<SkeletonGraphic>();
        Spine.TrackEntry te = skg.AnimationState.SetAnimation(0, "Idle", false);
        te.Complete += playidle;
    }

    public void SSCtrlLeftEnter()
    {
        StartCoroutine(SSFishSwimRight());
    }

    void SSCtrlRightEnter()
    {
        StartCoroutine(SSFishSwimLeft());
    }

    IEnumerator SSFishSwimRight()
    {
        //往右运动
        float Y = transform.localPosition.y;
        float X = transform.localPosition.x;

        targetPos = new Vector3(120, Y, 0);
        Vector3 tempTarPos = new Vector3(X, Y, 0);
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        // Rightward speed falls in [1.1, 3.2), against [0.81, 2.91) when swimming left.
        float speed = (Random.Range(100f, 1001f) % 2.1f) + 1.1f;
        while (true)
        {
            tempTarPos.x += speed;
            transform.localPosition = tempTarPos;
            if (Mathf.Abs(transform.localPosition.x - targetPos.x) <= speed)
            {
                break;
            }
            yield return wf;
        }

        float f = transform.localPosition.x;
        if (transform.localEulerAngles.y > 0)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // Swimming right and swimming left start each other, so the fish keeps crossing between
        // ±120 until it is disabled.
        StartCoroutine(SSFishSwimLeft());
    }

    IEnumerator SSFishSwimLeft()
    {
        float Y = transform.localPosition.y;
        float X = transform.localPosition.x;

        targetPos = new Vector3(-120, Y, 0);
        Vector3 tempTarPos = new Vector3(X, Y, 0);
        WaitForSeconds wf = new WaitForSeconds(0.02f);
        float speed = (Random.Range(100f, 1001f) % 2.1f) + 0.81f;
        while (true)
        {
            tempTarPos.x -= speed;
            transform.localPosition = tempTarPos;
            if (Mathf.Abs(transform.localPosition.x - targetPos.x) <= speed)
            {
                break;
            }
            yield return wf;
        }

        float f = transform.localPosition.x;
        if (transform.localEulerAngles.y > 0)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        StartCoroutine(SSFishSwimRight());
    }
    #endregion

    private void OnDisable()
    {
        // Stops the swim loops and queue moves; they do not restart when the object is enabled
        // again.
        StopAllCoroutines();
    }




}
