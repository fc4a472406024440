/*
 * Slides a button from its current local position to a fixed height and back out, and spawns a
 * star particle effect under it. Init uses the fixed point (0, -330); SCtrlEnter keeps x and sets
 * only y to -330. Exit reverses whichever pair was last recorded, after a 2 s delay and an "out"
 * sound.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AABtn : MonoBehaviour
{
    Vector3 init = Vector3.zero;
    Vector3 target = Vector3.zero;

    public void Init()
    {
        init = transform.localPosition;
        target = new Vector3(0, -330, 0);
        StartCoroutine(Enter());
    }

    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1F);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // About 25 eased steps with p = sin(π/2·i); unlike AABox, the button is not set exactly to
        // the target afterwards.
        for (float i = 0; i <= 1f; i = i + 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);
            yield return wf;
        }
    }


    #region 小鱼车使用

    public void SCtrlEnter()
    {
        init = transform.localPosition;
        target = init;
        target.y = -330;
        StartCoroutine(Enter());
    }

    #endregion

    #region 进出控制

    public void CtrlExit()
    {
        StartCoroutine(Exit());
    }

    IEnumerator Exit()
    {
        // The 2 s wait runs before the exit sound and the motion.
        yield return new WaitForSeconds(2f);
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i = i + 0.04f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(target, init, p);
            yield return wf;
        }
    }
    #endregion

    #region 特效控制

    public void PlayEffect(Vector3 _pos)
    {
        GameObject effect = ResManager.GetPrefab("amazingaquarium_prefab", "effect_star");
        UguiMaker.InitGameObj(effect, transform, "effect", _pos, Vector3.one);
        ParticleSystem ps = effect.GetComponent<ParticleSystem>();
        // The sound and Play run only when the new effect is not already playing.
        if (!ps.isPlaying)
        {
            AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect", 1f);
            ps.Play();
        }
    }
    #endregion
}
