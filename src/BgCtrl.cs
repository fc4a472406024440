/*
 * Builds a layered scenery container from images in the watchlantern_texture bundle and slides it
 * vertically with eased coroutines. Init must run first, because the move coroutines read the
 * container that TInit creates. TInit has no yield before its end, so the whole hierarchy exists
 * as soon as Init returns. The container starts at local y 590; MoveUp returns it there and
 * MoveDown brings it to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgCtrl : MonoBehaviour
{
    /// <summary>
    /// Root of all scenery images; after setup, only the move coroutines change its position.
    /// </summary>
    private Transform bg { get; set; }

    public void Init() 
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit() 
    {
        bg = UguiMaker.newGameObject("mbg", transform).transform;
        UguiMaker.InitGameObj(bg.gameObject, transform, "mbg", new Vector3(0, 590, 0), Vector3.one);

        var sky = UguiMaker.newRawImage("sky", bg.transform, "watchlantern_texture", "sky");
        UguiMaker.InitGameObj(sky.gameObject, bg.transform, "sky", new Vector3(0, -137, 0), Vector3.one);
        sky.rectTransform.sizeDelta = new Vector2(1734, 1300);

        var floor = UguiMaker.newRawImage("floor", bg, "watchlantern_texture", "floor");
        UguiMaker.InitGameObj(floor.gameObject, bg, "floor", new Vector3(0, -868, 0), Vector3.one);
        floor.rectTransform.sizeDelta = new Vector2(1734, 422);

        var forward = UguiMaker.newRawImage("forward", bg, "watchlantern_texture", "forward");
        // SetNativeSize runs first, so the offset uses the texture's width and the image meets the
        // screen edge.
        forward.SetNativeSize();
        UguiMaker.InitGameObj(forward.gameObject, bg, "forward", new Vector3(Common.gWidth * 0.5f - forward.rectTransform.sizeDelta.x * 0.5f, -417, 0), Vector3.one);

        var left = UguiMaker.newRawImage("left", bg, "watchlantern_texture", "left");
        left.SetNativeSize();
        // This mirrors the right-edge formula: x = -gWidth/2 + width/2 puts the image's left edge
        // on -gWidth/2.
        UguiMaker.InitGameObj(left.gameObject, bg, "left", new Vector3(Common.gWidth * -0.5f + left.rectTransform.sizeDelta.x * 0.5f, -320, 0), Vector3.one);

        var right = UguiMaker.newRawImage("right", bg, "watchlantern_texture", "right");
        right.SetNativeSize();
        UguiMaker.InitGameObj(right.gameObject, bg, "right", new Vector3(Common.gWidth * 0.5f - right.rectTransform.sizeDelta.x * 0.5f, -468, 0), Vector3.one);

        var up = UguiMaker.newRawImage("up", bg, "watchlantern_texture", "up");
        UguiMaker.InitGameObj(up.gameObject, bg, "up", new Vector3(0, 190, 0), Vector3.one);
        up.SetNativeSize();

        yield break;
    }

    public void BgMoveUp() 
    {
        StartCoroutine(MoveUp());
    }

    public void BgMoveDown() 
    {
        StartCoroutine(MoveDown());
    }

    IEnumerator MoveUp() 
    {    
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 targetPos = new Vector3(0, 590, 0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Each step moves a fraction p of the remaining distance, with p rising from 0 to about 1
        // along a sine, so motion starts slow and then closes the gap. The loop runs about a
        // thousand steps of at least 0.01 s each. BgMoveUp and BgMoveDown do not stop each other,
        // so both can be writing the position at once.
        for (float t = 0; t <= 1; t += 0.001f) 
        {
            p = Mathf.Sin((Mathf.PI / 2) * t);
            bg.localPosition = Vector3.Lerp(bg.localPosition, targetPos, p);
            yield return wf;
        }
    }

    IEnumerator MoveDown() 
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 targetPos = Vector3.zero;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float t = 0; t <= 1; t += 0.001f) 
        {
            p = Mathf.Sin((Mathf.PI / 2) * t);
            bg.localPosition = Vector3.Lerp(bg.localPosition, targetPos, p);
            yield return wf;
        }
    }
}
