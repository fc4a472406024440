/*
 * Gives a UI button a BoxCollider the size of its RectTransform. Init slides it down to y = -400
 * with the collider off. PlayEffect shows a star effect, shrinks the button to nothing, and three
 * seconds later calls Finish on FRL1, or on FRL3 when FRL1 is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FormRBtn : MonoBehaviour {
    BoxCollider bc { get; set; }

    void OnEnable()
    {
        // A new collider is added on every enable. For example, a 200×100 rect gives size (200,
        // 100, 0) and center (0, 50, 0), lifting the box by half its height.
        bc = gameObject.AddComponent<BoxCollider>();
        RectTransform rtm = gameObject.GetComponent<RectTransform>();
        bc.size = new Vector3(rtm.sizeDelta.x, rtm.sizeDelta.y);
        float _y = bc.size.y/2;
        bc.center = new Vector3(0, _y, 0);
    }

    public void Init()
    {
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        bc.enabled = false;

        yield return new WaitForSeconds(1f);
        float p = 0;
        Vector3 target = transform.localPosition;
        target.y = -400;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            // The Lerp starts from the current position, so each step covers a growing share of
            // what remains and the approach speeds up. The position is not snapped after the loop.
            transform.localPosition = Vector3.Lerp(transform.localPosition, target, p);
            yield return wf;
        }

        bc.enabled = true;
    }
    public void PlayEffect()
    {
        GameObject m_Prefab = ResManager.GetPrefab("formrelationship_prefab", "effect_star");
        UguiMaker.InitGameObj(m_Prefab, transform, "effect", Vector3.zero, Vector3.one);
        ParticleSystem m_ps = m_Prefab.GetComponent<ParticleSystem>();
        // The star sound only plays when that particle system is not already playing; the shrink
        // starts either way.
        if (!m_ps.isPlaying)
        {
            FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect");
            m_ps.Play();
        }
        StartCoroutine(Scale());
    }
    IEnumerator Scale()
    {
        yield return new WaitForSeconds(1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0.0f; i <= 1.0f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            yield return wf;
        }
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(3f);
        if (FormRelationshipCtrl.gInstanse.FRL1 != null)
        {
            FormRelationshipCtrl.gInstanse.FRL1.Finish();
        }
        else if (FormRelationshipCtrl.gInstanse.FRL3 != null)
        {
            FormRelationshipCtrl.gInstanse.FRL3.Finish();
        }
    }
}
