/*
 * Returns a draggable wheel image to its starting spot or to a numbered slot, and shakes it as a
 * rejection cue. Start records the local position and parent that the return coroutines restore.
 * Each coroutine turns the BoxCollider off while it moves and back on when it lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImgWheelObject : MonoBehaviour {
    private Vector3 backPos { get; set; }
    private Transform backParent { get; set; }
    private BoxCollider bc { get; set; }
    private SoundManager soundMgr { get; set; }

    private void Start() {
        backPos = transform.localPosition;
        backParent = transform.parent;
        bc = GetComponent<BoxCollider>();

        // 初始化音效管理
        if (soundMgr == null) {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
    }

    public IEnumerator BackPos() {
        bc.enabled = false;
        // SetParent keeps the world position here, so the ease starts where the wheel was dropped,
        // now expressed in the original parent's space.
        transform.SetParent(backParent);
        yield return new WaitForSeconds(0.1f);
        soundMgr.PlayShort("pushwheel_sound", PushWheelSoundShortEnum.ErrorBack.ToString(), 0.5f);
        float p = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.01f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            transform.localPosition = Vector3.Lerp(transform.localPosition, backPos, p);
            if (Vector3.Distance(transform.localPosition, backPos) < 1f) {
                break;
            }
            yield return wfs;
        }
        transform.localPosition = backPos;
        Transform shadow = transform.Find("shadow");
        // The child named shadow is shown again once the wheel is back home.
        shadow.gameObject.SetActive(true);
        bc.enabled = true;
    }

    public IEnumerator BackPosForPush(int index = 0) {
        bc.enabled = false;
        transform.SetParent(backParent);
        // Slots stack downward 170 units apart: index 0 gives (-990, -34) and index 2 gives (-990,
        // -374).
        float y = -34 - index * 170;
        Vector3 pos = new Vector3(-990, y, 0);
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        Vector3 temp = Vector3.zero;
        for (float i = 0; i <= 1; i += 0.002f) {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            temp = Vector3.Lerp(transform.localPosition, pos, p);
            // This inner loop runs within a single frame and eases toward temp over and over, so
            // in effect the wheel lands on temp before each yield.
            for (float a = 0; a <= 1; a += 0.01f) {
                p = Mathf.Sin((Mathf.PI / 2) * a);
                transform.localPosition = Vector3.Lerp(transform.localPosition, temp, p);
            }
            if (Vector3.Distance(transform.localPosition, pos) < 1f) {
                break;
            }
            yield return wfs;
        }
        transform.localPosition = pos;
        bc.enabled = true;
    }

    public IEnumerator Shake() {
        bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        soundMgr.PlayShort("pushwheel_sound", PushWheelSoundShortEnum.shake.ToString(), 0.7f);
        Vector3 _initPos = Vector3.zero;
        // Only a wheel still under wheelImgPrent goes back to backPos after shaking; any other
        // wheel ends at its parent's local origin.
        if(transform.parent.name == "wheelImgPrent") {
            _initPos = backPos;
        }
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float initX = transform.localPosition.x;
        float tempX = 0;
        Vector3 pos = transform.localPosition;
        float k = 10;
        for (float i = 0; i <= 1; i += 0.2f) {
            // The shake has amplitude 10 over two sine periods: at i = 0.2, x is offset by
            // 10·sin(0.8π), about 5.9.
            tempX = initX + k * Mathf.Sin(4 * Mathf.PI * i);
            pos.x = tempX;
            transform.localPosition = pos;
            yield return wfs;
        }
        transform.localPosition = _initPos;
        bc.enabled = true;
    }

    private void OnDisable() {
        StopAllCoroutines();
    }
}
