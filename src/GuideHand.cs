/*
 * Plays looping hint animations of a hand sprite that presses at one local point and slides to
 * another. Each Play call starts a coroutine that builds its own hand image under this object. The
 * coroutine repeats the press and the slide with no exit, so it runs until the coroutines are
 * stopped or the object is disabled or destroyed. PlayDrag2Hide fades the hand out as it nears the
 * end point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;
using DG.Tweening;  

public class GuideHand : MonoBehaviour
{
    public static GuideHand Create(Transform _parent)
    {
        return UguiMaker.newGameObject<GuideHand>("GuideHand", _parent);
    }

    /// <summary>
    /// Shifts the hand sprite down and right of the point being shown; both coroutines apply it.
    /// </summary>
    Vector3 offset = new Vector3(26f, -26f, 0f);

    public void PlayDrag(Vector3 beginPos, Vector3 endPos, float speed_scale = 1f)
    {
        StartCoroutine(TPlayDrag(beginPos, endPos, speed_scale));
    }

    public void PlayDrag2Hide(Vector3 beginPos, Vector3 endPos, float speed_scale = 1f)
    {
        StartCoroutine(TPlayDrag2Hide(beginPos, endPos, speed_scale));
    }

    IEnumerator TPlayDrag(Vector3 beginPos, Vector3 endPos, float speed_scale)
    {
        Image hand = UguiMaker.newImage("hand", transform, "public_mathf_test_system", "hand_up0");

        hand.transform.localPosition = beginPos + offset;
        float speed = 8f * speed_scale;
        while (true)
        {
            hand.sprite = ResAb.LoadSprite("public_mathf_test_system", "hand_up0");
            hand.transform.localPosition = beginPos + offset;
            yield return new WaitForSeconds(0.4f);

            hand.sprite = ResAb.LoadSprite("public_mathf_test_system", "hand_down0");
            yield return new WaitForSeconds(0.3f);


            // The step is fixed per frame, not per second, so frame rate sets how long the slide
            // takes. The loop stops once the remaining distance is at most speed: from 400 units
            // away at speed 8 it takes 49 steps and halts 8 units short. With a speed of zero or
            // less, this loop never finishes.
            while (speed < Vector3.Distance(hand.transform.localPosition, endPos + offset))
            {
                hand.transform.localPosition += (endPos + offset - hand.transform.localPosition).normalized * speed;
                yield return 1;

            }
        }
    }

    IEnumerator TPlayDrag2Hide(Vector3 beginPos, Vector3 endPos, float speed_scale)
    {
        Transform handParent = UguiMaker.newGameObject("handParent", transform).transform;
        Image hand = UguiMaker.newImage("hand", handParent, "public_mathf_test_system", "hand_up0");

        hand.transform.localPosition = offset;
        float speed = 10f * speed_scale;
        float len = Vector3.Distance(beginPos, endPos);
        Color c = Color.white;
        while (true)
        {
            hand.color = Color.white;
            hand.sprite = ResAb.LoadSprite("public_mathf_test_system", "hand_up0");
            handParent.transform.localPosition = beginPos;
            yield return new WaitForSeconds(0.4f);

            hand.sprite = ResAb.LoadSprite("public_mathf_test_system", "hand_down0");
            yield return new WaitForSeconds(0.3f);

            while (speed < Vector3.Distance(handParent.transform.localPosition, endPos))
            {
                handParent.transform.localPosition += (endPos - handParent.transform.localPosition).normalized * speed;
                // Alpha is the fraction of the path still left, so 250 of 500 units gives 0.5.
                // When begin and end coincide, len is zero, but this loop never runs.
                c.a = Vector3.Distance(handParent.transform.localPosition, endPos) / len;
                hand.color = c;
                yield return 1;
            }
        }
    }
}
