/*
 * Pops a tile out from its parent's origin to a stored spot while growing it from zero to full
 * size, easing with a quarter sine; disabling resets it to zero so each re-enable replays the pop.
 */
using UnityEngine;
using System.Collections;

//タイルの親
public class ShapeButton : MonoBehaviour {
    //タイルを置く場所
    Vector3 targetPos = Vector3.zero;

    public ShapeButton() { }

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;

        // A zero targetPos means Init has not run, so the enable during AddComponent does not pop.
        if (targetPos != Vector3.zero)
        {
            ButtonPopUp();
        }
    }

    public void Init(Vector3 _initPos)
    {
        // Only y from the argument is kept; x is always 150.
        targetPos = _initPos;

        targetPos.x = 150f;
    }

    //タイルを出す
    public void ButtonPopUp()
    {
        StartCoroutine(IE_ButtonPopUp());
    }

    //タイルを出すコルーチン
    IEnumerator IE_ButtonPopUp()
    {
        //少し待ってから　
        yield return new WaitForSeconds(0.1f);

        float p = 0f;

        WaitForSeconds wf = new WaitForSeconds(0.01f);

        //1秒程度大きさと位置を動かす
        for (float i = 0f; i <= 1f; i += 0.03f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(Vector3.zero, targetPos, p);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);

            //出した位置に移動したらループを抜けて終了
            if (Vector3.Distance(transform.localPosition, targetPos) < 0.1f)
            {
                break;
            }

            yield return wf;
        }

        transform.localScale = targetPos;

        //おっきめの時は戻す
        transform.localScale = Vector3.one;

        yield break;
    }

    //タイルを消す
    private void OnDisable()
    {
        StopAllCoroutines();
        transform.localScale = Vector3.zero;
        transform.localPosition = Vector3.zero;
    }
}
