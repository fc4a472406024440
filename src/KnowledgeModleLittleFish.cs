/*
 * Plays a looping Spine animation whenever this object is enabled and fades its SkeletonGraphic in
 * from transparent; OnDisable resets alpha to zero so each enable fades in again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using Spine.Unity;

public class KnowledgeModleLittleFish : MonoBehaviour
{
    /// <summary>
    /// spineAnim
    /// </summary>
    SkeletonGraphic skg { get; set; }
    private void OnEnable()
    {
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
        }
        string _skANimName = string.Empty;
        // Names containing "1" loop "Idle"; any other name loops "animation".
        if (name.Contains("1"))
        {
            _skANimName = "Idle";
        }else
        {
            _skANimName = "animation";
        }
        skg.AnimationState.SetAnimation(0, _skANimName, true);
        // Stopping any running fade first keeps two fades from writing the alpha together.
        StopAllCoroutines();
        StartCoroutine(FishShow());
    }

    private IEnumerator FishShow()
    {
        Color _c = new Color32(255, 255, 255, 255);
        float p = 0;
        for (float i = 0; i <= 1; i += 0.01f)
        {
            // Sine ease-out over about 100 frames: i = 0.5 gives alpha sin(π/4) ≈ 0.71.
            p = Mathf.Sin((Mathf.PI / 2) * i);
            _c.a = Mathf.Lerp(0, 1, p);
            skg.color = _c;
            yield return null;
        }
        yield break;
    }

    private void OnDisable()
    {
        skg.color = new Color32(255, 255, 255, 0);
    }
}
