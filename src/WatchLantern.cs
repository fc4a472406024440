/*
 * Runs the check button and helper components of a lantern-ordering mini-game. WCheckBtn wires
 * press and release handlers in one of two modes. Init handles the lantern round: it restacks five
 * Lantern objects by height, then compares each lantern's circle number with its container name.
 * SInit handles the children round, comparing each WChild's circle number with the child's own
 * name. WCircle creates the number image whose name both checks read, and SetNumber changes it.
 * WChild loops Spine animations. WCheckBtn, WChild and WCircle each scale in with the same
 * sine-eased loop, and WCheckBtn also uses it to scale out.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using System.Linq;

public class WCheckBtn : MonoBehaviour
{
    /// <summary>
    /// While true, a release in Init mode only spaces out and orders the lanterns and moves the
    /// hand; the next release is the first one that is graded.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Set false while the Init release handler runs and set true again at the end of every path
    /// through it.
    /// </summary>
    bool canClick = true;
    /// <summary>
    /// Lets the spoken instruction tip play only on the first release in Init mode.
    /// </summary>
    bool cantip=true;

    /// <summary>
    /// Expects a sibling named "lanternParent" holding at least five Lantern objects, each with a
    /// "lantern" child, and an "effect" child with a ParticleSystem on this button. buttonP is
    /// hidden on the first release.
    /// </summary>
    public void Init(Transform buttonP)
    {
        var btn = GetComponent<Image>();
        var up = ResManager.GetSprite("watchlantern_sprite", "button_up", LoadResourcesEnum.Ab);
        var down = ResManager.GetSprite("watchlantern_sprite", "button_down", LoadResourcesEnum.Ab);
        var el = btn.transform.Find("effect");
        var ps = el.GetComponent<ParticleSystem>();

        EventTriggerListener.Get(btn.gameObject).onUp += delegate (GameObject _go)
        {
            if (buttonP.gameObject.activeSelf)
            {
                buttonP.gameObject.SetActive(false);
            }
            btn.sprite = up;
            btn.SetNativeSize();
            WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            if (!canClick)
            {
                return;
            }
            canClick = false;

            var pb = this.transform.parent;
            var lp = pb.Find("lanternParent");

            // WCircle.Init only animates circles still at zero scale, so repeated presses do not
            // replay the pop-in.
            var allcs = lp.GetComponentsInChildren<WCircle>();
            for (int i = 0; i < allcs.Length; i++)
            {
                allcs[i].Init();
            }

            var lts = lp.GetComponentsInChildren<Lantern>();
            for (int i = 0; i < lts.Length; i++)
            {
                lts[i].StopAllCoroutines();
            }
            if (cantip)
            {
                cantip = false;

                // A positive WFS.order selects tip 2-3-2-5 and the top-to-bottom sort below;
                // otherwise tip 2-3-2-6 and bottom-to-top. Chinese builds queue tip 2-3-2-7 after
                // it, with 1 as each clip's list value.
                if (WatchLanternCtrl.gInstanse.WFS.order > 0)
                {
                    if (!ApkInfo.IsChinese())
                    {
                        WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-5" + ApkInfo.GetTipsLastName());
                    }
                    else
                    {
                        WatchLanternCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string> { "game-tips2-3-2-5" + ApkInfo.GetTipsLastName(), "game-tips2-3-2-7" + ApkInfo.GetTipsLastName() }, new List<float> { 1, 1 });
                    }
                }
                else
                {
                    if (!ApkInfo.IsChinese())
                    {
                        WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-6" + ApkInfo.GetTipsLastName());
                    }
                    else
                    {
                        WatchLanternCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string> { "game-tips2-3-2-6" + ApkInfo.GetTipsLastName(), "game-tips2-3-2-7" + ApkInfo.GetTipsLastName() }, new List<float> { 1, 1 });
                    }
                }
            }

            if (isFirst)
            {
                // Runs once, before the first sort, so the sort reads the adjusted heights.
                SetOrder(lts);
            }

            #region 灯笼顺序灯笼
            // Only the first five lanterns are sorted. pp is keyed by the y of each "lantern"
            // child, so two lanterns at the same y would make Add throw.
            int i2 = 5;
            Dictionary<float, int> pp = new Dictionary<float, int>();
            Dictionary<int, Transform> ccs = new Dictionary<int, Transform>();
            float f = 0;
            for (int i = 0; i < i2; i++)
            {
                var parent = lts[i].transform.Find("lantern");
                f = parent.GetComponent<RectTransform>().anchoredPosition3D.y;
                // parent.parent is lts[i].transform itself, so index is the lantern object's
                // position among its siblings and keys ccs to that object.
                var index = parent.parent.GetSiblingIndex();
                pp.Add(f, index);
                ccs.Add(index, lts[i].transform);
            }


            Dictionary<float, int> eos = null;
            if (WatchLanternCtrl.gInstanse.WFS.order > 0)
            {
                eos = pp.OrderByDescending(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
            }
            else {
                eos = pp.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
            }
            pp.Clear();


            // Example with order > 0 and y values 10, -50 and 30: the lantern at 30 becomes
            // sibling 0 named "1_p", the one at 10 becomes "2_p", and the one at -50 becomes
            // "3_p". The lookup goes through ccs, so moving siblings during the loop does not mix
            // up the lanterns.
            int index1 = 0;
            foreach (var kv in eos)
            {
                ccs[kv.Value].SetSiblingIndex(index1);
                ccs[kv.Value].name = (index1 + 1).ToString() + "_p";
                index1++;
            }
            #endregion


            // On the first press the hand is parented to the circle in the new first slot and
            // centred on it, and the handler returns before any grading.
            if (isFirst)
            {
                isFirst = false;
                var bc = lp.GetChild(0).GetComponentInChildren<WCircle>();
                WatchLanternCtrl.gInstanse.WFS.hand.transform.SetParent(bc.transform);
                WatchLanternCtrl.gInstanse.WFS.hand.transform.localPosition = Vector3.zero;

                canClick = true;
                return;
            }





            // A slot is wrong when its circle's first child name differs from the text before '_'
            // in its container name. For example, "2_p" expects the number named "2".
            List<Transform> rlist = new List<Transform>();
            for (int i = 0; i < lp.childCount; i++)
            {
                var parent = lp.GetChild(i);
                var _c = parent.GetComponentInChildren<WCircle>();
                var album = _c.transform.GetChild(0).name;
                if (album != parent.name.Split('_')[0])
                {
                    rlist.Add(parent);
                }
            }

            // Every wrong lantern shakes, but one press records at most one error, however many
            // lanterns are wrong.
            bool _b = true;
            for (int i = 0; i < rlist.Count; i++)
            {
                var parent1 = rlist[i];
                var _l = parent1.GetComponent<Lantern>();
                _l.ShakeCtrl();
                _b = false;
            }
            if (_b == false)
            {
                GlobalParam.AddQuesError();
            }

            // All correct: board clicks and this button stop taking input, the success tip and
            // star effect play, the button shrinks away and every lantern flies off.
            if (_b)
            {
                WatchLanternCtrl.gInstanse.WFS.canClick = false;
                btn.raycastTarget = false;
                WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-6-1" + ApkInfo.GetTipsLastName(), 1, false);
                ps.Play();
                WatchLanternCtrl.gInstanse.mSound.PlayOnlyDefaultAb("stareffect");

                StartCoroutine(Exit());
                for (int i = 0; i < lts.Length; i++)
                {
                    lts[i].FlyOffCtrl();
                }

                GlobalParam.AddQuesCorrect();
            }
            canClick = true;
        };

        EventTriggerListener.Get(btn.gameObject).onDown += delegate (GameObject _go)
        {
            btn.sprite = down;
            btn.SetNativeSize();
            WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonUp");
        };

        StartCoroutine(TInit());
    }

    /// <summary>
    /// Mode for the children round: checks each WChild under the sibling "childrenParent". Here
    /// canClick is a local captured by the closures, so it is separate from the field used by Init.
    /// </summary>
    public void SInit(Transform buttonP)
    {
        var btn = GetComponent<Image>();
        var up = ResManager.GetSprite("watchlantern_sprite", "button_up", LoadResourcesEnum.Ab);
        var down = ResManager.GetSprite("watchlantern_sprite", "button_down", LoadResourcesEnum.Ab);
        var el = btn.transform.Find("effect");
        var ps = el.GetComponent<ParticleSystem>();
        var childParent = this.transform.parent.Find("childrenParent");

        var canClick = true;

        EventTriggerListener.Get(btn.gameObject).onUp += delegate (GameObject _go)
        {
            if (buttonP.gameObject.activeSelf)
            {
                buttonP.gameObject.SetActive(false);
            }
            btn.sprite = up;
            btn.SetNativeSize();
            WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            if (!canClick)
            {
                return;
            }
            canClick = false;



            bool _b = true;
            var all = childParent.GetComponentsInChildren<WChild>();

            for (int i = 0; i < all.Length; i++)
            {
                // Each child's "circle" first child name must equal the child's own name. Matches
                // play Succeed and mismatches play Defeated, and the loop visits every child
                // rather than stopping at the first mismatch.
                var bo = all[i].transform.Find("circle").GetChild(0);
                var con = bo.name;
                var niidd = all[i].name;
                if (con == niidd)
                {
                    all[i].Play_Succeed();
                    continue;
                }
                else
                {
                    all[i].Play_Defeated();
                    _b = false;
                    continue;
                }
            }
            // Any mismatch plays the retry tip and records a single error for the press.
            if (_b == false)
            {
                WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-46" + ApkInfo.GetTipsLastName());
                GlobalParam.AddQuesError();
            }

            if (_b)
            {
                btn.raycastTarget = false;
                WatchLanternCtrl.gInstanse.mSound.PlayOnlyDefaultAb("stareffect");
                ps.Play();
                WatchLanternCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-3-2-6-1" + ApkInfo.GetTipsLastName(), 1, false);

                StartCoroutine(Exit());
                // Tells WSS the round is finished in the same handler that starts the shrink.
                WatchLanternCtrl.gInstanse.WSS.CallBackFinish();

                GlobalParam.AddQuesCorrect();
            }
            canClick = true;
        };

        EventTriggerListener.Get(btn.gameObject).onDown += delegate (GameObject _go)
        {
            btn.sprite = down;
            btn.SetNativeSize();
            WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonUp");
        };

        StartCoroutine(TInit());
    }

    /// <summary>
    /// After 0.1 s, grows the button from zero to 0.6 scale. i steps 0, 0.08 … 0.96, which is 13
    /// frames of sin(πi/2) easing; the last frame reaches about 0.998 of full size, so the final
    /// line snaps to exactly 0.6.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        WatchLanternCtrl.gInstanse.mSound.PlayShortDefaultAb("boxFrameEnter", 0.2f);
        float p = 0;
        var wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 0.6f, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * 0.6f;
    }
    /// <summary>
    /// Same eased loop, shrinking from unit scale to zero, and ends at exactly zero.
    /// </summary>
    IEnumerator Exit()
    {
        float p = 0;
        var wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);
            yield return wf;
        }
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Stopping coroutines on disable leaves any running scale tween at whatever size it had
    /// reached.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

    ///设置灯笼顺序
    void SetOrder(Lantern[] lts)
    {
        Dictionary<float, RectTransform> fs = new Dictionary<float, RectTransform>();
        for (int i = 0; i < lts.Length; i++)
        {
            var f = lts[i].transform.Find("lantern").GetComponent<RectTransform>();
            var y = f.anchoredPosition3D.y;
            fs.Add(y, f);
        }

        fs = fs.OrderByDescending(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        var list = new List<RectTransform>();
        foreach (var kv in fs)
        {
            list.Add(kv.Value);
        }

        // If the highest lantern sits below -100, it is pulled up to y -20, and its "line" is
        // resized to width 20 with height equal to the lantern's negated local y.
        var y1 = list[0].anchoredPosition3D.y;
        Vector2 fs1 = Vector2.zero;
        fs1.x = 20;
        if (y1 < -100)
        {
            list[0].anchoredPosition3D = new Vector3(0, -20, 0);
            var line = list[0].parent.Find("line").GetComponent<RectTransform>();
            fs1.y = -list[0].transform.localPosition.y;
            line.sizeDelta = fs1;
        }

        Vector3 sb = list[0].anchoredPosition3D;
        Vector3 vs = Vector3.zero;
        // Each lantern must sit at least 70 units below the one before, measured against that
        // one's possibly adjusted y. Example: ys 0, -30, -200 become 0, -70, -200, since -30 is
        // only 30 below 0 while -200 is 130 below -70. Only moved lanterns get their line resized.
        for (int i = 1; i < list.Count; i++)
        {
            vs = list[i].anchoredPosition3D;
            float ret = sb.y - vs.y;
            if (ret < 70)
            {
                sb.y = sb.y - 70;
                vs.y = sb.y;
                list[i].anchoredPosition3D = vs;
                var line = list[i].parent.Find("line").GetComponent<RectTransform>();
                fs1.y = -list[i].transform.localPosition.y;
                line.sizeDelta = fs1;
            }
            sb = vs;
        }
    }
}

/// <summary>
/// Spine character whose animations always end by returning to Idle through completion callbacks.
/// </summary>
public class WChild : MonoBehaviour
{
    SkeletonGraphic skg
    {
        get;
        set;
    }

    /// <summary>
    /// Plays Idle once, disables raycasts so the character does not block clicks, and hands off to
    /// Play_Idle when that play completes.
    /// </summary>
    private void Start()
    {
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
            skg.raycastTarget = false;
            var te = skg.AnimationState.SetAnimation(0, "Idle", false);
            te.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount)
            {
                Play_Idle(state, trackIndex, loopCount);
            };
        }

    }

    public void Init()
    {
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Boy_3 grows to 0.8 instead of 1. Boy_1 moves 30 units lower on every Init call, so calling
    /// Init twice moves it 60 units.
    /// </summary>
    IEnumerator TInit()
    {
        float p = 0;
        float K = 1;
        if (name == "Boy_3")
        {
            transform.localScale = Vector3.one * 0.8f;
            K = 0.8f;
        }
        if (name == "Boy_1")
        {
            var v3 = transform.localPosition;
            v3.y = v3.y-30f;
            transform.localPosition = v3;
        }
        var wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one*K, p);
            yield return wf;
        }
        transform.localScale = Vector3.one* K;
    }
    /// <summary>
    /// Clears all three tracks and queues Idle on track 0, subscribing to its completion again so
    /// Idle repeats indefinitely.
    /// </summary>
    public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        MClearTracks();
        var te = skg.AnimationState.AddAnimation(0, "Idle", false, 0);
        te.Complete += Play_Idle;
    }

    public void Play_Defeated()
    {
        MClearTracks();
        var te = skg.AnimationState.AddAnimation(0, "Defeated", false, 0);
        te.Complete += Play_Idle;
    }

    /// <summary>
    /// Succeed runs on track 2, not track 0, but still ends by handing back to Play_Idle.
    /// </summary>
    public void Play_Succeed()
    {
        MClearTracks();
        var te = skg.AnimationState.AddAnimation(2, "Succeed", false, 0);
        te.Complete += Play_Idle;
    }

    /// <summary>
    /// Tracks 0, 1 and 2 are cleared.
    /// </summary>
    public void MClearTracks()
    {
        skg.AnimationState.ClearTrack(0);
        skg.AnimationState.ClearTrack(1);
        skg.AnimationState.ClearTrack(2);
    }

}

/// <summary>
/// Holds the number image placed on a lantern or child. Its first child's name is what WCheckBtn
/// grades.
/// </summary>
public class WCircle : MonoBehaviour
{
    Image img
    {
        get;
        set;
    }

    /// <summary>
    /// Creates the "number" image child in Start, so SetNumber needs Start to have run first, or
    /// img is still null.
    /// </summary>
    private void Start()
    {
        if (img == null)
        {
            img = UguiMaker.newImage("number", transform, "watchlantern_sprite", "circle", false,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, transform, "number", Vector3.zero, Vector3.one);
        }
    }

    public void Init()
    {
        if (transform.localScale == Vector3.zero)
        {
            StartCoroutine(InitBtn());
        }
    }

    /// <summary>
    /// A circle under Boy_3 is moved to y -80 and grows to 1.3. One under Boy_1 is moved to y -25.
    /// Others grow to 1 with the shared 13-step sine easing.
    /// </summary>
    IEnumerator InitBtn()
    {
        float K = 1;
        if (transform.parent.name == "Boy_3")
        {
            K = 1.3f;
            var rt = this.transform.GetComponent<RectTransform>();
            Vector3 v3 = rt.anchoredPosition3D;
            v3.y = -80;
            rt.anchoredPosition3D = v3;
        }
        if (transform.parent.name == "Boy_1")
        {
            var rt = this.transform.GetComponent<RectTransform>();
            Vector3 v3 = rt.anchoredPosition3D;
            v3.y = -25;
            rt.anchoredPosition3D = v3;
        }
        float p = 0;
        var wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * K, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * K;
    }
    /// <summary>
    /// Loads the sprite named _id from the "number_slim" bundle, renames the image to _id so the
    /// checks can compare names, and tints it opaque black.
    /// </summary>
    public void SetNumber(string _id)
    {
        var sp = ResManager.GetSprite("number_slim", _id, LoadResourcesEnum.Ab);
        img.sprite = sp;
        img.gameObject.name = _id.ToString();
        img.SetNativeSize();
        img.color = new Color32(0, 0, 0, 255);
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
