/*
 * Runs a UI scene in which a Spine-animated teacher pours from a bottle, taking the front cup of a
 * row of up to three. Start lays out the cups and creates a container for the emptied ones. OnClk
 * calls Pour, which queues the same three-step animation on three skeletons and starts TPour.
 * TPour hides the front cup, shows two bottle images that LateUpdate pins to a hand bone while
 * control_cup is set, and animates a stream image growing and then draining. When the body's Pour
 * animation ends, CallbackEnd drops an empty-cup image, destroys the front cup and has
 * TCallbackEnd slide the remaining cups forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class JuiceAndCupTeacher : MonoBehaviour
{
    public SkeletonGraphic mBody;
    public SkeletonGraphic mDrink;
    public SkeletonGraphic mHand;
    public Transform mBottleIn;
    public Transform mBottleOut;
    public Transform mBottleEmpty;
    public Transform mBottle0;
    public Transform mBottle1;
    public Image mWaster;
    public Button mClick;
    public List<Image> mCups = new List<Image>();

    /// <summary>
    /// Slot 0 is the front at x = -248, and each later slot sits about 94 units further left. Start
    /// and TCallbackEnd both use these slots.
    /// </summary>
    Vector2[] poss_cup = { new Vector2(-248, 233.2f), new Vector2(-341, 233.2f), new Vector2(-435, 233.2f) };
    Bone mBoneHand;
    public float mmBoneHandScale = 98;
    public Vector3 mmBoneHandOffset = new Vector3(0, 0, 0);
    public float mmBoneHandAngle;
    bool control_cup;
    void Start()
    {
        // Needs at least three entries in mCups, or the indexing throws.
        for (int i = 0; i < 3; ++i) mCups[i].rectTransform.anchoredPosition = poss_cup[i];
        mBoneHand = mHand.Skeleton.FindBone("pingzi");
        mBottleEmpty = UguiMaker.newGameObject("mBottleEmpty", transform).transform;
        // Putting it first among the siblings draws the empty cups behind the other children.
        mBottleEmpty.SetAsFirstSibling();
    }
    void LateUpdate()
    {
        if (control_cup)
        {
            // Copies the bone's world coordinates into bottle space. For example, a bone at (1, 2)
            // with the default scale of 98 and a zero offset gives (98, 196, 0).
            Vector3 deltaPos = new Vector3(mBoneHand.WorldX, mBoneHand.WorldY, 0) * mmBoneHandScale + mmBoneHandOffset;
            mBottle0.localPosition = deltaPos;
            mBottle0.localEulerAngles = new Vector3(0, 0, mBoneHand.Rotation + mmBoneHandAngle);
            // mBottle1 copies mBottle0, so the two layered images move as one.
            mBottle1.localPosition = mBottle0.localPosition;
            mBottle1.localEulerAngles = mBottle0.localEulerAngles;
        }
    }
    public void Pour(Vector3 bottleBottomWorldPos)
    {
        mBody.AnimationState.SetAnimation(1, "Idle_to_Pour", false);
        // Only the body's Pour entry gets the End handler, so CallbackEnd runs once per pour.
        mBody.AnimationState.AddAnimation(1, "Pour", false, 0).End += CallbackEnd;
        mBody.AnimationState.AddAnimation(1, "Idle", false, 0);
        mHand.AnimationState.SetAnimation(1, "Idle_to_Pour", false);
        mHand.AnimationState.AddAnimation(1, "Pour", false, 0);
        mHand.AnimationState.AddAnimation(1, "Idle", false, 0);
        mDrink.AnimationState.SetAnimation(1, "Idle_to_Pour", false);
        mDrink.AnimationState.AddAnimation(1, "Pour", false, 0);
        mDrink.AnimationState.AddAnimation(1, "Idle", false, 0);
        // The coroutine runs on fixed delays alongside the animations and is not tied to their
        // events.
        StartCoroutine(TPour(bottleBottomWorldPos));
    }
    IEnumerator TPour(Vector3 bottleBottomWorldPos)
    {
        // Converted once into mWaster's parent space, so the drain loop can compare it with the
        // stream's y.
        Vector3 local_bottleBottomWorldPos = mWaster.transform.parent.worldToLocalMatrix.MultiplyPoint(bottleBottomWorldPos);
        yield return new WaitForSeconds(0.5f);
        mCups[0].gameObject.SetActive(false);
        mBottle0.gameObject.SetActive(true);
        mBottle1.gameObject.SetActive(true);
        control_cup = true;
        yield return new WaitForSeconds(0.1f);
        mWaster.gameObject.SetActive(true);
        mWaster.color = new Color32(254, 155, 48, 255);
        // A top pivot makes the growing height extend the stream downward.
        mWaster.rectTransform.pivot = new Vector2(.5f, 1);
        Vector2 pos0 = new Vector2(-22.2f, 297.2f);
        Vector2 pos1 = new Vector2(-32.4f, 283f);
        // i advances by frame time, so the loop lasts about one second. The width wobbles between
        // 4 and 8 over 1.5 sine cycles, and the height grows toward 120.
        for (float i = 0; i < 1f; )
        {
            mWaster.rectTransform.sizeDelta = new Vector2(6 + Mathf.Sin(3 * Mathf.PI * i) * 2, i * 120);
            mWaster.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, i);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime;
        }

        Vector2 temppos = mWaster.rectTransform.anchoredPosition;
        mWaster.rectTransform.pivot = new Vector2(.5f, 0);
        // Switching to a bottom pivot and moving down by the height keeps the rect in place. For
        // example, top y 283 with height 118 gives y 165. Shrinking the height then pulls the top
        // down.
        mWaster.rectTransform.anchoredPosition = new Vector2(temppos.x, temppos.y - mWaster.rectTransform.sizeDelta.y);
        yield return new WaitForEndOfFrame();
        for (float i = 0; i < 1f; )
        {
            mWaster.rectTransform.sizeDelta = new Vector2(6 + Mathf.Sin(3 * Mathf.PI * i) * 2, (1 - i) * 120);

            // The bottom sinks 4 units per frame only while it is above the bottle bottom.
            if (local_bottleBottomWorldPos.y < mWaster.rectTransform.anchoredPosition.y) mWaster.rectTransform.anchoredPosition -= new Vector2(0, 4);

            mWaster.color = Color32.Lerp(new Color32(254, 155, 48, 255), new Color32(254, 155, 48, 0), i);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime;
        }
        // Restores the top pivot so the next pour starts the same way.
        mWaster.rectTransform.pivot = new Vector2(.5f, 1);
    }
    public void CallbackEnd(Spine.AnimationState state, int trackIndex)
    {
        GameObject go = UguiMaker.newGameObject("cup_empty", mBottleEmpty);
        Image shadow = UguiMaker.newImage("shadow", go.transform, "public", "shadow");
        Image cup_empty0 = UguiMaker.newImage("cup_empty_0", go.transform, "juiceandcup_sprite", "bottle0");
        Image cup_empty1 = UguiMaker.newImage("cup_empty_1", go.transform, "juiceandcup_sprite", "bottle1");
        shadow.rectTransform.sizeDelta = new Vector2(70, 20);
        shadow.color = new Color(0, 0, 0, .22f);
        cup_empty0.rectTransform.anchoredPosition = new Vector2(0, 62.9f);
        cup_empty1.rectTransform.anchoredPosition = new Vector2(0, 62.9f);
        cup_empty0.transform.localScale = 1.2f * Vector3.one;
        cup_empty1.transform.localScale = 1.2f * Vector3.one;
        // 3 - mCups.Count picks the slot before removal: 3 cups left gives slot 0, 2 gives 1, and
        // 1 gives 2.
        go.transform.localPosition = new Vector3[]{
            new Vector3(134 - 497, 189, 0),
            new Vector3(220 - 497, 189, 0),
            new Vector3(187 - 497, 169, 0)
        }[3 - mCups.Count];
        mBottle0.gameObject.SetActive(false);
        mBottle1.gameObject.SetActive(false);
        control_cup = false;
        // The list is the queue: its front cup is dropped from the list and destroyed.
        GameObject delgo = mCups[0].gameObject;
        mCups.RemoveAt(0);

        Destroy(delgo.gameObject);

        if (0 < mCups.Count)
        {
            StartCoroutine(TCallbackEnd());
        }
    }
    IEnumerator TCallbackEnd()
    {
        // With two cups left, both shift one slot forward. Otherwise the last cup moves from slot
        // 1 to slot 0. Twenty steps of 0.05 are eased by a sine curve.
        if (mCups.Count == 2)
        {
            for (float i = 0; i < 1;)
            {
                mCups[0].transform.localPosition = Vector3.Lerp(poss_cup[1], poss_cup[0], Mathf.Sin(Mathf.PI / 2 * i));
                mCups[1].transform.localPosition = Vector3.Lerp(poss_cup[2], poss_cup[1], Mathf.Sin(Mathf.PI / 2 * i));
                yield return new WaitForSeconds(0.01f);
                i += 0.05f;
            }
            // The loop stops at i = 0.95, where the sine is about 0.997, so the cup is snapped
            // exactly onto its slot.
            mCups[0].transform.localPosition = poss_cup[0];
        }
        else
        {
            for (float i = 0; i < 1;)
            {
                mCups[0].transform.localPosition = Vector3.Lerp(poss_cup[1], poss_cup[0], Mathf.Sin(Mathf.PI / 2 * i));
                yield return new WaitForSeconds(0.01f);
                i += 0.05f;
            }
            mCups[0].transform.localPosition = poss_cup[0];
        }

    }
    public void OnClk()
    {
        // The bottle-bottom position is read before FullWaster is called on the same entry.
        Pour(JuiceAndCupCtl.instance.mCtlGuanka1.mAnimals[JuiceAndCupCtl.instance.mCtlGuanka1.mdata_full_waster_index].GetBottleBottomWorldPos());
        JuiceAndCupCtl.instance.mCtlGuanka1.mAnimals[JuiceAndCupCtl.instance.mCtlGuanka1.mdata_full_waster_index].FullWaster();

        JuiceAndCupCtl.instance.mCtlGuanka1.callbackHideHand();
        // Hiding the button keeps a second click from starting another pour during this one.
        mClick.gameObject.SetActive(false);
        JuiceAndCupCtl.instance.mSound.PlayShort("按钮2");

    }
}
