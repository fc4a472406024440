using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary> 第三关湖里的小章鱼：从 initPos 游到 tarPos，再原地待机。 </summary>
public class KSSpine : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    private SkeletonGraphic skg { get; set; }

    /// <summary> 章鱼游进来 </summary>
    public void CtrlOctusMove()
    {
        if (skg == null)
            skg = transform.GetComponentInChildren<SkeletonGraphic>();
        StartCoroutine(OctusMove());
    }

    IEnumerator OctusMove()
    {
        if (skg != null)
            skg.AnimationState.SetAnimation(0, "Walk", true);
        transform.localPosition = initPos;
        yield return new WaitForSeconds(0.1f);
        var wf = new WaitForSeconds(0.01f);
        // The octopus swims at an even pace, about two seconds for the whole path.
        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.localPosition = Vector3.Lerp(initPos, tarPos, i);
            yield return wf;
        }
        transform.localPosition = tarPos;
        if (skg != null)
            skg.AnimationState.SetAnimation(0, "Idle", true);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
