/*
 * Moves a flower bed between its start position and a target spot with eased coroutine steps.
 * Start caches the start position, the collider and a new SoundManager, and plays an entry sound.
 * FlowerShowUp moves the bed to a target and stores it, BackPos returns it there, FlowerShowDown
 * sends it back to the start, and ButtonScale grows it from zero. Disabling the object stops any
 * move mid-way.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FlowerBedShow : MonoBehaviour {
    private Vector3 initPos { get; set; }
    private Vector3 flowerbedPos { get; set; }
    private SoundManager soundMgr { get; set; }
    private BoxCollider bc { get; set; }
    private void Start() {
        initPos = transform.localPosition;

        // 初始化音效管理
        if (soundMgr == null) {
            soundMgr = gameObject.AddComponent<SoundManager>();
            soundMgr.PlayShort("pushwheel_sound", PushWheelSoundShortEnum.boxFrameEnter.ToString(), 0.2f);
        }

        //碰撞体
        if (bc == null) {
            bc = GetComponent<BoxCollider>();
        }
    }
    /// <summary>
    /// 回归本位置
    /// </summary>
    /// <returns></returns>
    public IEnumerator BackPos() {
        // The collider stays off until the bed is snapped into place, so it cannot be grabbed
        // while it moves.
        bc.enabled = false;
        float p = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        soundMgr.PlayShort("pushwheel_sound", PushWheelSoundShortEnum.ErrorBack.ToString(), 0.2f);
        for (float i = 0; i <= 1; i += 0.12f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            // Each step covers a growing fraction p of the remaining distance: the first pass (i =
            // 0, p = 0) does not move, and at i = 0.12 p is about 0.19.
            transform.localPosition = Vector3.Lerp(transform.localPosition, flowerbedPos, p);
            if (Vector3.Distance(transform.localPosition, flowerbedPos) < 0.1f) {
                break;
            }
            yield return wfs;
        }
        // The loop may stop short of the goal, so this snap puts the bed exactly on it.
        transform.localPosition = flowerbedPos;
        bc.enabled = true;
    }

    /// <summary>
    /// 放下底座出来
    /// </summary>
    /// <returns></returns>
    public IEnumerator FlowerShowUp(Vector3 _targetPos) {
        float p = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        yield return wfs;
        for (float i = 0; i <= 1; i += 0.1f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPos, p);
            if (Vector3.Distance(transform.localPosition, _targetPos) < 0.1f) {
                break;
            }
            yield return wfs;
        }
        transform.localPosition = _targetPos;
        // BackPos later returns the bed to this stored spot.
        flowerbedPos = _targetPos;
    }

    /// <summary>
    /// 移动到生成区下方
    /// </summary>
    /// <returns></returns>
    public IEnumerator FlowerShowDown() {
        float p = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        yield return wfs;
        for (float i = 0; i <= 1; i += 0.08f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(transform.localPosition, initPos, p);
            // There is no early exit, so this takes about 13 steps at 0.1 s each whatever the
            // distance.
            yield return wfs;
        }
        transform.localPosition = initPos;
    }

    /// <summary>
    /// 缩放
    /// </summary>
    /// <returns></returns>
    public IEnumerator ButtonScale() {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        float p = 0;
        for (float i = 0; i <= 1; i += 0.08f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            // Scale is interpolated from zero rather than from the current scale, so a repeated
            // call starts again at zero.
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wfs;
        }
        transform.localScale = Vector3.one;
    }

    public void ResetPos() {
        transform.localPosition = initPos;
    }


    private void OnDisable() {
        StopAllCoroutines();
    }

}
