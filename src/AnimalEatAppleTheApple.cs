/*
 * Handles one apple image on the screen: Init builds its sprite and a 75 by 75 box collider. Show
 * saves the current anchored position as the reset point and plays a pop-in animation. The
 * collider is disabled while the apple animates, falls or is selected. FallDown without a delay
 * drops the apple off the bottom of the screen, puts it back at the saved position and shows it
 * again; the delayed overload only drops it. PopLanzi moves the apple out of its parent animal's
 * mLanziApples list and onto the shared apple parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimalEatAppleTheApple : MonoBehaviour
{
    public static AnimalEatAppleTheApple gSelect;
    public RectTransform mRtran;
    Image apple;
    BoxCollider mBox;
    /// <summary>
    /// Only Show sets this, so TFallDown() returns the apple here; before any Show it resets to
    /// zero.
    /// </summary>
    Vector2 mdata_reset_pos = Vector2.zero;
    public void Init() {
        mRtran = gameObject.GetComponent<RectTransform>();
        apple = UguiMaker.newImage("apple", transform, "animaleatapple_sprite", "2apple", false, LoadResourcesEnum.Ab);
        mBox = gameObject.AddComponent<BoxCollider>();
        mBox.size = new Vector3(75, 75, 1);
    }
    public void SetBoxEnable(bool _enable) {
        mBox.enabled = _enable;
    }
    public void Show() {
        mdata_reset_pos = mRtran.anchoredPosition;
        StartCoroutine("TShow");
    }
    IEnumerator TShow() {
        SetBoxEnable(false);
        // Modulo 60 minus 30 gives a tilt from -30 to 29 degrees, and the animation starts 50
        // degrees beyond it.
        Vector3 angle0 = new Vector3(0, 0, Random.Range(0, 1000) % 60 - 30);
        Vector3 angle1 = angle0 + new Vector3(0, 0, 50);
        for (float i = 0; i < 1; i += 0.1f) {
            // p peaks at 0.5 when i is 0.5, so the scale there is 0.75 + 0.5 = 1.25 before
            // settling back to 1.
            float p = Mathf.Sin(Mathf.PI * i) * 0.5f;
            apple.transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1), Vector3.one, i) + new Vector3(p, p, 0);
            apple.transform.localEulerAngles = Vector3.Lerp(angle1, angle0, i);
            apple.transform.localEulerAngles = Vector3.Lerp(angle1, angle0, i);
            yield return new WaitForSeconds(0.01f);
        }
        apple.transform.localScale = Vector3.one;
        SetBoxEnable(true);
    }
    public void Select() {
        AnimalEatAppleCtl.instance.mSound.PlayShort("select0", 1f);
        apple.transform.localEulerAngles = Vector3.zero;
        // Moving it to the last sibling draws it above the other apples.
        mRtran.SetAsLastSibling();
        SetBoxEnable(false);
    }
    public void FallDown() {
        StartCoroutine("TFallDown");
    }
    IEnumerator TFallDown() {
        AnimalEatAppleCtl.instance.mSound.PlayShortDefaultAb("掉下去", 1f);
        SetBoxEnable(false);
        Vector2 speed = Vector2.zero;
        while (true) {
            // Speed drops by 0.5 per step of about 10 ms, so the apple falls faster each step
            // until it is 40 units below the bottom edge.
            mRtran.anchoredPosition += speed;
            speed += new Vector2(0, -0.5f);
            yield return new WaitForSeconds(0.01f);
            if (mRtran.anchoredPosition.y < Common.gHeight * -0.5f - 40) {
                break;
            }
        }
        mRtran.anchoredPosition = mdata_reset_pos;
        Show();
    }
    public void FallDown(float delay) {
        StartCoroutine(TFallDown(delay));
    }
    IEnumerator TFallDown(float delay) {
        yield return new WaitForSeconds(delay);
        AnimalEatAppleCtl.instance.mSound.PlayShortDefaultAb("掉下去", 0.25f);
        SetBoxEnable(false);
        Vector2 speed = Vector2.zero;
        while (true) {
            mRtran.anchoredPosition += speed;
            speed += new Vector2(0, -0.5f);
            yield return new WaitForSeconds(0.01f);
            if (mRtran.anchoredPosition.y < Common.gHeight * -0.5f - 40) {
                break;
            }
        }
    }
    /// <summary>
    /// 抛出栏子，成功则返回
    /// </summary>
    public bool PopLanzi() {
        SetBig();
        // Without an AnimalEatAppleAnimal parent this returns false and keeps its parent, though
        // SetBig has already reset the scale.
        AnimalEatAppleAnimal lzComp = base.transform.parent.GetComponent<AnimalEatAppleAnimal>();
        if (null == lzComp) {
            return false;
        }
        if (lzComp.mLanziApples.Contains(this)) {
            lzComp.mLanziApples.Remove(this);
        }
        mRtran.SetParent(AnimalEatAppleCtl.instance.mTheAppleParent);
        // The animal lays out its remaining apples again once this one is gone.
        lzComp.FlushTheApplePos();
        return true;
    }
    public void SetSmall() {
        mRtran.localScale = new Vector3(0.8f, 0.8f, 1);
    }
    public void SetBig() {
        mRtran.localScale = new Vector3(1, 1, 1);
    }
}
