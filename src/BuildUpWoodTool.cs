/*
 * Runs a claw-arm tool that moves to a clicked wood piece, lowers its arm, grips the piece, lifts
 * it, carries it right and drops it into place. Init builds the arm image mM with two claw images,
 * mL and mR, hanging from its lower end, and adds two looping AudioSources. CatchWood sets
 * mdata_busy and starts the TCatchWood coroutine, which does all the motion in fixed steps of
 * about 10 ms. At the end it hands the piece to BuildUpWoodCtl.instance.callback_Mathch and clears
 * mdata_busy. TShake and TBeginShake swing the arm and set mdata_shakeing while they run;
 * TCatchWood waits on that flag before closing the claws.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuildUpWoodTool : MonoBehaviour
{
    public RectTransform mRtran;
    public Image mL;
    public Image mR;
    public Image mM;
    public AnimationThread mAnim;
    /// <summary>
    /// True while TShake or TBeginShake is running; TCatchWood polls it every 0.1 s before closing
    /// the claws.
    /// </summary>
    public bool mdata_shakeing = false;
    /// <summary>
    /// Set by CatchWood and cleared only when TCatchWood finishes; BuildUpWoodWood.OnClk ignores
    /// clicks while it is true.
    /// </summary>
    public bool mdata_busy = false;

    AudioSource mAudioMove { get; set; }

    AudioSource mAudioUpDown { get; set; }

    public void Init()
    {
        mRtran = gameObject.GetComponent<RectTransform>();

        // The AudioSources are added only when mAudioMove is still null, so calling Init again
        // does not stack further sources on the GameObject.
        if (null == mAudioMove)
        {
            mAudioMove = gameObject.AddComponent<AudioSource>();
            mAudioMove.clip = ResManager.GetClip("buildupwood_sound", "ef机械");
            mAudioMove.loop = true;
            mAudioMove.volume = 0.6f;

            mAudioUpDown = gameObject.AddComponent<AudioSource>();
            mAudioUpDown.clip = ResManager.GetClip("buildupwood_sound", "ef木吊桥");
            mAudioUpDown.loop = true;
            mAudioUpDown.volume = 0.6f;
        }

        mM = UguiMaker.newImage("mM", transform, "buildupwood_sprite", "tool1", false, LoadResourcesEnum.Ab);
        // Both claws are children of mM, so they follow the arm's length and swing.
        mL = UguiMaker.newImage("mL", mM.transform, "buildupwood_sprite", "tool0", false, LoadResourcesEnum.Ab);
        mR = UguiMaker.newImage("mR", mM.transform, "buildupwood_sprite", "tool0", false, LoadResourcesEnum.Ab);
        // A second copy of the arm sprite, pivoted and anchored at mM's bottom edge, so it stays
        // at the lower end of the arm as mM's height changes.
        Image tempM = UguiMaker.newImage("tempM", mM.transform, "buildupwood_sprite", "tool1", false, LoadResourcesEnum.Ab);
        // A negative x scale mirrors the left claw, so one sprite serves both sides.
        mL.transform.localScale = new Vector3(-1, 1, 0);

        // With a top-left pivot and anchors at mM's bottom centre, each claw hangs from the lower
        // end of the arm and rotates about its attachment point.
        mL.rectTransform.pivot = new Vector2(0, 1);
        mR.rectTransform.pivot = new Vector2(0, 1);
        mL.rectTransform.anchorMax = new Vector2(0.5f, 0f);
        mL.rectTransform.anchorMin = new Vector2(0.5f, 0f);
        mR.rectTransform.anchorMax = new Vector2(0.5f, 0f);
        mR.rectTransform.anchorMin = new Vector2(0.5f, 0f);
        mL.rectTransform.anchoredPosition = new Vector2(0, 67);
        mR.rectTransform.anchoredPosition = new Vector2(0, 67);
        // At ±10 degrees the claws stand open; TCatchWood closes them from here and reopens them
        // back to here.
        mR.transform.localEulerAngles = new Vector3(0, 0, 10);
        mL.transform.localEulerAngles = new Vector3(0, 0, -10);

        mM.type = Image.Type.Sliced;
        mM.rectTransform.sizeDelta = new Vector2(138, 239);
        // With the pivot at the top edge, changing sizeDelta.y lengthens or shortens the arm
        // downward while its top stays put.
        mM.rectTransform.pivot = new Vector2(0.5f, 1.0f);
        mM.rectTransform.anchoredPosition = Vector3.zero;

        tempM.rectTransform.sizeDelta = new Vector2(138, 239);;
        tempM.rectTransform.pivot = new Vector2(0.5f, 0.0f);;
        tempM.rectTransform.anchorMax = new Vector2(0.5f, 0f);
        tempM.rectTransform.anchorMin = new Vector2(0.5f, 0f);
        tempM.rectTransform.anchoredPosition = new Vector2(0, 0); ;

        mAnim = gameObject.AddComponent<AnimationThread>();
        mAnim.SetRtran(this.mRtran);

    }

    public void CatchWood(BuildUpWoodWood wood)
    {
        mdata_busy = true;
        StartCoroutine(TCatchWood(wood));
    }

    IEnumerator TCatchWood(BuildUpWoodWood wood)
    {
        // Placing the wood one sibling before the tool draws it just behind the tool, so the claws
        // appear in front of it.
        wood.transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
        var pos = mRtran.anchoredPosition;
        mAudioMove.Play();
        while (true)
        {
            // Steps 20 units per frame toward the wood's x. From x=0 to a target of 95 it goes 20,
            // 40, 60, 80; the gap is then 15, below 20, so the loop ends and the next line snaps
            // to 95.
            if (wood.mResetPos.x > mRtran.anchoredPosition.x)
            {
                mRtran.anchoredPosition += new Vector2(20, 0);
            }
            else
            {
                mRtran.anchoredPosition += new Vector2(-20, 0);
            }
            yield return new WaitForSeconds(0.01f);
            if (Mathf.Abs(mRtran.anchoredPosition.x - wood.mResetPos.x) < 20)
            {
                break;
            }
        }

        mRtran.anchoredPosition = new Vector2(wood.mResetPos.x, pos.y);
        // The shake runs alongside this coroutine and sets mdata_shakeing, which is checked
        // further down.
        StartCoroutine("TShake");
        mAudioMove.Stop();
        yield return new WaitForSeconds(0.5f);

        mAudioUpDown.Play();
        // The arm needs to reach the vertical distance to the wood, less the wood's
        // mdata_offset_tool. It grows or shrinks 15 per frame until within 15 of h, then snaps.
        // For example, from 239 toward 400 it stops at 389 and is set to 400.
        float h = Mathf.Abs(wood.mResetPos.y - mRtran.anchoredPosition.y) - (wood.mdata_offset_tool);
        while (15 < Mathf.Abs(mM.rectTransform.sizeDelta.y - h))
        {
            if (mM.rectTransform.sizeDelta.y > h)
            {
                mM.rectTransform.sizeDelta -= new Vector2(0, 15);
            }
            else
            {
                mM.rectTransform.sizeDelta += new Vector2(0, 15);
            }
            yield return new WaitForSeconds(0.01f);
        }
        mM.rectTransform.sizeDelta = new Vector2(mM.rectTransform.sizeDelta.x, h);
        mAudioUpDown.Stop();
        // The claws stay open until the shake has settled and reset mM's rotation.
        while (mdata_shakeing)
        {
            yield return new WaitForSeconds(0.1f);
        }


        // Closes the claws 0.8 degrees per frame from -10 to mdata_angle_tool. mR uses 360 minus
        // the angle so it mirrors mL.
        for (float angle = -10; angle < wood.mdata_angle_tool; angle += 0.8f)
        {
            mR.transform.localEulerAngles = new Vector3(0, 0, 360 - angle);
            mL.transform.localEulerAngles = new Vector3(0, 0, angle);
            yield return new WaitForSeconds(0.01f);

        }
        mR.transform.localEulerAngles = new Vector3(0, 0, 360 - (wood.mdata_angle_tool));
        mL.transform.localEulerAngles = new Vector3(0, 0, (wood.mdata_angle_tool));

        yield return new WaitForSeconds(0.5f);


        mAudioUpDown.Play();
        // Shortens the arm and raises the wood by the same 20 per frame, so the piece stays in the
        // claws. It stops once the arm is less than 20 above its 239 rest height.
        while (true)
        {
            mM.rectTransform.sizeDelta -= new Vector2(0, 20);
            wood.mRtran.anchoredPosition += new Vector2(0, 20);


            yield return new WaitForSeconds(0.01f);
            if (mM.rectTransform.sizeDelta.y - 239 < 20)
            {
                break;
            }
        }
        mAudioUpDown.Stop();
        yield return new WaitForSeconds(0.5f);

        mAudioMove.Play();
        // Carries tool and wood together 10 units per frame to the right until x passes 260, then
        // snaps both to 260.
        while (true)
        {
            mRtran.anchoredPosition += new Vector2(10, 0);
            wood.mRtran.anchoredPosition += new Vector2(10, 0);
            yield return new WaitForSeconds(0.01f);
            if (mRtran.anchoredPosition.x > 260)
            {
                break;
            }
        }

        mRtran.anchoredPosition = new Vector2(260, mRtran.anchoredPosition.y);
        wood.mRtran.anchoredPosition = new Vector2(260, wood.mRtran.anchoredPosition.y);
        mAudioMove.Stop();
        StartCoroutine("TShake");
        BuildUpWoodCtl.instance.mSound.PlayShortDefaultAb("ef掉下来", 0.6f);

        // Release phase: the claws open one degree per frame back to -10. The wood widens 0.05 per
        // frame (height 0.01) until its x scale reaches 0.98, then is set to full size. It falls
        // with a speed of 0, -1, -2 and so on, until it drops below mdata_wood_pos.y.
        float temp_angle = mL.transform.localEulerAngles.z;
        float speed = 0;
        while (true)
        {
            if (temp_angle > -10)
            {
                mR.transform.localEulerAngles = new Vector3(0, 0, 360 - temp_angle);
                mL.transform.localEulerAngles = new Vector3(0, 0, temp_angle);
                temp_angle--;
            }

            if (wood.transform.localScale.x < 0.98f)
            {
                wood.transform.localScale = new Vector3(wood.transform.localScale.x + 0.05f, wood.transform.localScale.y + 0.01f, 0);
            }
            else
            {
                wood.transform.localScale = Vector3.one;
            }

            wood.mRtran.anchoredPosition += new Vector2(0, speed);
            speed--;

            if (wood.mRtran.anchoredPosition.y < BuildUpWoodCtl.instance.mdata_wood_pos.y)
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        // 370 degrees gives the same rotation as 10, restoring the open rest pose set in Init.
        mR.transform.localEulerAngles = new Vector3(0, 0, 370);
        mL.transform.localEulerAngles = new Vector3(0, 0, -10);

        wood.mRtran.anchoredPosition3D = BuildUpWoodCtl.instance.mdata_wood_pos;

        yield return new WaitForSeconds(0.1f);
        // The callback runs before mdata_busy is cleared, so no new click can start a catch until
        // it returns.
        BuildUpWoodCtl.instance.callback_Mathch(wood);
        mdata_busy = false;





    }

    /// <summary>
    /// Starts a coroutine by its method name, such as "TBeginShake" or "TShake", so outside callers
    /// can reach these private coroutines.
    /// </summary>
    public void PlayThread(string func_name)
    {
        StartCoroutine(func_name);
    }

    /// <summary>
    /// Damped swing starting at 90 degrees, with a cosine-like start via sin(π/2 + i). The
    /// amplitude is multiplied by 0.9 each frame until it falls below 0.2.
    /// </summary>
    IEnumerator TBeginShake()
    {
        mdata_shakeing = true;
        float angle = 90;
        float i = 0;
        while (true)
        {

            mM.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI / 2 + i) * angle);

            yield return new WaitForSeconds(0.01f);

            i += 0.1f;
            angle *= 0.9f;
            if (angle < 0.2f)
            {
                break;
            }
        }
        mM.transform.localEulerAngles = Vector3.zero;
        mdata_shakeing = false;
        Debug.Log("over beginshake");
    }

    /// <summary>
    /// Smaller swing: the amplitude starts at 5 and drops linearly by 0.1 per frame until it falls
    /// below 0.2, then mM's rotation is reset.
    /// </summary>
    IEnumerator TShake()
    {
        mdata_shakeing = true;
        float angle = 5;
        float i = 0;
        while (true)
        {
            mM.transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(i) * angle);
            yield return new WaitForSeconds(0.01f);
            i += 0.1f;
            angle -= 0.1f;
            if (angle < 0.2f)
            {
                break;
            }
        }

        mM.transform.localEulerAngles = Vector3.zero;
        mdata_shakeing = false;
        Debug.Log("over beginshake");
    }
}
