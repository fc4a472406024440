/*
 * Runs a drag-and-drop level where six vegetables are sorted into a small and a big basket by the
 * size word in each vegetable's name. Init starts TInit, which builds the narrator character, the
 * vegetables on layer 10 and the baskets on layer 11, then sets mDrag so Update reads the mouse.
 * Update raycasts on press and release, and each drop starts Success or Error, which animate
 * feedback and record the answer through GlobalParam. The first round's sixth correct drop makes
 * Reset clear the baskets and Init rebuild; finishing the second round removes the character and
 * calls VegetableSplitCtrl.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class VegetableLevel3 : MonoBehaviour
{
    /// <summary>
    /// Gates all input in Update; false until TInit finishes, and set false again by Reset and when
    /// the second round ends.
    /// </summary>
    bool mDrag;

    UnityEngine.UI.Image mask { get; set; }
    RawImage mBG { get; set; }
    SoundManager mSound { get; set; }
    SkeletonGraphic mKBaby { get; set; }

    Image vg1 { get; set; }
    Image vg2 { get; set; }
    Image vg3 { get; set; }
    Image vg4 { get; set; }
    Image vg5 { get; set; }
    Image vg6 { get; set; }

    /// <summary>
    /// LK1 is the first basket any vegetable is dropped on in a round, whether that drop was right
    /// or wrong, and LK2 is the other basket once something is dropped on it; both are cleared at
    /// the end of TInit and destroyed by Reset.
    /// </summary>
    GameObject LK1 { get; set; }
    GameObject LK2 { get; set; }

    /// <summary>
    /// The vegetable grabbed on mouse press, held until the button is released.
    /// </summary>
    GameObject mSelect { get; set; }

    GameObject effect { get; set; }

    /// <summary>
    /// Local position of the latest vegetable placed in LK1, so the next one can go 94 units to its
    /// right.
    /// </summary>
    Vector3 vegePos1 { get; set; }
    /// <summary>
    /// Local position of the grabbed vegetable at press time; Error moves a rejected vegetable back
    /// here.
    /// </summary>
    Vector3 backPos { get; set; }

    /// <summary>
    /// Same as vegePos1, for vegetables placed in LK2.
    /// </summary>
    Vector3 vegePos2 { get; set; }

    /// <summary>
    /// Position from the previous drag frame, used to tell whether the pointer moved; it is never
    /// cleared, so it carries over between drags and rounds.
    /// </summary>
    Vector3 lastPos { get; set; }

    Button kbButton { get; set; }

    /// <summary>
    /// Correct drops in the current round; the sixth ends the round, and Reset sets it back to
    /// zero.
    /// </summary>
    int successNumber { get; set; }

    /// <summary>
    /// True until the first round is completed; the first completion starts a second round, the
    /// second completion ends the level.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// Entry point, also called again by Success for the second round; objects that already exist
    /// (mask, sound, character, button) are reused, and the "bg" image looked up here becomes the
    /// parent of the character.
    /// </summary>
    public void Init()
    {
        if (mBG == null)
        {
            mBG = transform.parent.Find("bg").GetComponent<RawImage>();
        }

        StartCoroutine(TInit());
    }

    private System.Collections.IEnumerator TInit()
    {
        // A short wait so the build starts in a later frame rather than inside the Init call.
        yield return new WaitForSeconds(0.001f);

        if (mask == null)
        {
            // Full-screen transparent image with a collider the size of the screen; it is moved on
            // top of the other children and deactivated once setup ends.
            mask = UguiMaker.newImage("mask", transform, "public", "white", true, LoadResourcesEnum.Ab);
            mask.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 800);

            BoxCollider bc = mask.gameObject.AddComponent<BoxCollider>();
            bc.size = new Vector3(1280, 800, 0);

            mask.color = new Color(0, 0, 0, 0);
        }

        if (mSound == null)
        {
            mSound = gameObject.AddComponent<SoundManager>();
        }

        yield return new WaitForSeconds(0.001f);

        if (mKBaby == null)
        {
            // The character is parented under the background image, not under this object, and
            // starts at half scale.
            mKBaby = ResManager.GetPrefab("vegetablesplit_prefab", "KBaby").GetComponent<SkeletonGraphic>();
            mKBaby.gameObject.InitGameObj(mBG.transform, "kBaby", new Vector3(-450, -325, 0f), Vector3.zero);
            mKBaby.AnimationState.SetAnimation(0, "Idle", true);

            mSound.PlayShort("vegetablesplit_sound", "kenter", 1f);

            // Eased grow-in: the factor is sin(PI/2 * t) for t = 0, 0.2 … 0.8, roughly 0, 0.31,
            // 0.59, 0.81, 0.95 of the 0.5 target, then the scale is snapped to exactly 0.5.
            for (float t = 0; t < 1f; t += 0.2f)
            {
                mKBaby.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 0.5f, Mathf.Sin(Mathf.PI * 0.5f * t));
                yield return new WaitForSeconds(0.001f);
            }

            mKBaby.transform.localScale = Vector3.one * 0.5f;
        }

        // The opening narration runs as its own coroutine, in parallel with the rest of the build
        // below.
        StartCoroutine(KBEnter());

        if (kbButton == null)
        {
            // Invisible 450×500 button placed over the character; a tap replays the narration
            // through OnKBClick.
            kbButton = UguiMaker.newButton("kbbutton", mKBaby.rectTransform, "public", "white", LoadResourcesEnum.Ab);
            RectTransform kbrect = kbButton.GetComponent<RectTransform>();
            kbrect.localPosition = new Vector3(0, 204, 0);
            kbrect.sizeDelta = new Vector2(450, 500);

            Image kBtnIMG = kbButton.GetComponent<Image>();
            kBtnIMG.color = new Color32(255, 255, 255, 0);
            kbButton.onClick.AddListener(OnKBClick);
        }

        // Enabled on every Init because Success and Error turn it off while their feedback plays.
        kbButton.enabled = true;

        // The array is filled with the current property values; the images created in the loop
        // below are stored only in this array.
        Image[] vgImages = new Image[] { vg1, vg2, vg3, vg4, vg5, vg6 };

        List<string> vegeIndex = new List<string> { "lj_big_green", "lj_big_red", "lj_big_yellow", "ng_big_yellow", "qc_big_green", "sc_big_reseda", "qz_big_purple",
            "lb_small_red", "lb_small_white", "lb_small_green" };

        // After Common.BreakRank, one name is picked at an index from 0 to 9 (Range(0,1000) % 10).
        vegeIndex = Common.BreakRank(vegeIndex);

        int _vegeIndex1 = UnityEngine.Random.Range(0, 1000) % vegeIndex.Count;
        string _mvegeName1 = vegeIndex[_vegeIndex1];

        // Both three-item lists hold the same chosen name, so all six entries in vegeTables use
        // one sprite; the size difference is made by renaming each image in the loop.
        List<string> _vegeNamesList1 = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            _vegeNamesList1.Add(_mvegeName1);
        }

        List<string> _vegeNamesList2 = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            _vegeNamesList2.Add(_mvegeName1);
        }

        List<string> vegeTables = new List<string>();

        for (int i = 0; i < 3; i++)
        {
            vegeTables.Add(_vegeNamesList1[i]);
            vegeTables.Add(_vegeNamesList2[i]);
        }

        vegeTables = Common.BreakRank(vegeTables);

        // Two possible layouts for the row of vegetables; startindex is 0 or 1.
        Vector3[] startPosList = new Vector3[2] { new Vector3(-300f, 220, 0), new Vector3(-300, 100, 0) };

        int startindex = UnityEngine.Random.Range(201, 1005) % 2;
        Vector3 startPos = startPosList[startindex];

        int flag = 1;

        for (int i = 0; i < vgImages.Length; i++)
        {
            vgImages[i] = UguiMaker.newImage(vegeTables[i], transform, "vegetablesplit_sprite", vegeTables[i], true, LoadResourcesEnum.Ab);

            vgImages[i].transform.SetParent(transform);

            // Layer 10 is the only layer the mouse-press raycast in Update can hit.
            vgImages[i].transform.gameObject.layer = 10;

            vgImages[i].transform.localScale = Vector3.zero;

            // The collider takes the unscaled image size and scales with the transform, so it
            // matches the sprite at any scale set later.
            BoxCollider bx = vgImages[i].gameObject.AddComponent<BoxCollider>();
            bx.center = Vector3.zero;
            Vector2 boxsize = vgImages[i].rectTransform.sizeDelta;
            bx.size = boxsize;

            // Renames so that size alternates by index: for a sprite named "lj_big_green", even i
            // becomes "lj_small_green" and odd i stays "lj_big_green"; a "small" sprite gets the
            // opposite pattern. Either way three vegetables end up "small" and three "big", and
            // only index 1 of the name is later compared with the basket.
            if (vgImages[i].name.Split('_')[1] == "small")
            {
                string[] m_name = vgImages[i].name.Split('_');
                m_name[1] = i % 2 == 0 ? "_big_" : "_small_";
                vgImages[i].name = m_name[0] + m_name[1] + m_name[2];
            }
            else
            {
                string[] m_name = vgImages[i].name.Split('_');
                m_name[1] = i % 2 == 0 ? "_small_" : "_big_";
                vgImages[i].name = m_name[0] + m_name[1] + m_name[2];
            }

            // X steps by 150 from -300, giving -300 … 450. flag flips every pass and is always -1
            // on odd i, so with layout 0 the rows zigzag 220/120, and with layout 1 they zigzag
            // 100/200.
            if (startindex == 0)
            {
                float X = startPos.x + i * 150;
                float Y = 0;

                if (i % 2 == 1)
                {
                    Y = startPos.y + flag * 100;
                }
                else
                {
                    Y = startPos.y;
                }

                Vector3 vegePos = new Vector3(X, Y, 0);
                flag = -flag;

                vgImages[i].rectTransform.anchoredPosition = vegePos;
            }
            else
            {
                float X = startPos.x + i * 150;
                float Y = 0;

                if (i % 2 == 1)
                {
                    Y = startPos.y + -flag * 100;
                }
                else
                {
                    Y = startPos.y;
                }

                Vector3 vegePos = new Vector3(X, Y, 0);
                flag = -flag;

                vgImages[i].rectTransform.anchoredPosition = vegePos;
            }

            mSound.PlayShort("vegetablesplit_sound", "enter", 0.1f);

            // Mathf.Sin(Mathf.PI * 0.5f) is 1, so unlike the character's entry this is a linear
            // ramp toward 1.2 before settling at the final size.
            for (float t = 0; t < 1f; t += 0.2f)
            {
                vgImages[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 1.2f, Mathf.Sin(Mathf.PI * 0.5f) * t);
                yield return new WaitForSeconds(0.001f);
            }

            // Vegetables named "small" finish at 0.7, "big" at 1; Update and Error restore these
            // same values.
            Vector3 endP = Vector3.one;

            if (vgImages[i].name.Split('_')[1] == "small")
            {
                endP *= 0.7f;
            }

            for (float t = 0; t < 1f; t += 0.2f)
            {
                vgImages[i].transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, endP, Mathf.Sin(Mathf.PI * 0.5f) * t);
                yield return new WaitForSeconds(0.001f);
            }

            vgImages[i].transform.localScale = endP;
            yield return new WaitForSeconds(0.001f);
        }


        // Baskets are built only when both references are null; on the second round they were
        // destroyed by Reset, and Unity's null comparison is true for destroyed objects, so new
        // ones are built.
        if (LK1 == null && LK2 == null)
        {
            List<string> boxList = new List<string> { "redBox", "greenBox", "yellowBox" };

            List<string> boxHeadList = new List<string> { "redBoxHead", "greenBoxHead", "yellowBoxHead" };

            // One colour is chosen for both baskets; lkName decides which of the two positions is
            // small and which is big.
            int boxSelectIndex = UnityEngine.Random.Range(0, 1000) % 3;

            List<string> lkName = new List<string> { "small", "big" };

            lkName = Common.BreakRank(lkName);

            for (int i = 0; i < 2; i++)
            {
                RawImage lkHead = UguiMaker.newRawImage(boxHeadList[boxSelectIndex], transform, "vegetablesplit_texture", boxHeadList[boxSelectIndex], true);
                // Baskets sit at x = -55 and x = 376, both at y = -250.
                lkHead.rectTransform.anchoredPosition = new Vector3(-55 + i * 431, -250, 0);
                lkHead.rectTransform.localScale = Vector3.zero;
                // "lk_small" / "lk_big": index 1 of this name is what drops are checked against.
                lkHead.name = "lk_" + lkName[i];

                RawImage lk = UguiMaker.newRawImage(boxList[boxSelectIndex], lkHead.rectTransform, "vegetablesplit_texture", boxList[boxSelectIndex], true);
                lk.rectTransform.anchoredPosition = Vector3.zero;
                lk.rectTransform.localScale = Vector3.one;

                mSound.PlayShort("vegetablesplit_sound", "lkenter", 0.1f);

                for (float t = 0; t < 1f; t += 0.2f)
                {
                    lk.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 1.2f, Mathf.Sin(Mathf.PI * 0.5f) * t);
                    yield return new WaitForSeconds(0.001f);
                }

                Vector3 endP = Vector3.one;

                if (lkName[i] == "small")
                {
                    endP *= 0.7f;
                }

                for (float t = 0; t < 1f; t += 0.2f)
                {
                    lk.transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, endP, Mathf.Sin(Mathf.PI * 0.5f) * t);
                    yield return new WaitForSeconds(0.001f);
                }

                // The final size lives on the head object (0.7 for small, 1 for big) and the body
                // is reset to 1, so vegetables parented to the head shrink along with it.
                lkHead.rectTransform.localScale = endP;
                lk.rectTransform.localScale = Vector3.one;

                BoxCollider bx = lkHead.gameObject.AddComponent<BoxCollider>();
                bx.center = Vector2.zero;

                Vector2 boxsize = lk.rectTransform.sizeDelta;
                // The drop collider is the body's size plus 90 units of height, on layer 11, the
                // layer the release raycast looks for.
                bx.size = boxsize + new Vector2(0, 90);

                lkHead.gameObject.layer = 11;
            }
        }


        if (effect == null)
        {
            // Template cloned for the star burst on every correct drop.
            effect = ResManager.GetPrefab("effect_star0", "effect_star0");
        }

        mask.transform.SetAsLastSibling();
        mask.gameObject.SetActive(false);

        // Cleared so the first drop of the new round decides which basket is LK1.
        LK1 = null;
        LK2 = null;
        mDrag = true;
    }

    void Update()
    {
        if (!mDrag)
        {
            return;
        }

        if (mSelect != null)
        {
            // While a vegetable is held, the drag sound plays when the pointer position differs
            // from the previous frame and that sound is not already playing.
            if (mSelect.layer == 10)
            {
                Vector3 startP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 endP = transform.InverseTransformPoint(startP);
                endP.z = 0;

                if (lastPos != Vector3.zero)
                {
                    Vector3 y = lastPos - endP;

                    if (y != Vector3.zero)
                    {
                        if (!mSound.IsPlayingOnly())
                        {
                            mSound.PlayOnly("vegetablesplit_sound", "drag", 0.1f, false);
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit info;

            // Distance 100 with mask 1 << 10, so only vegetables can be grabbed.
            if (Physics.Raycast(ray, out info, 100f, 1 << 10))
            {
                mSelect = info.transform.gameObject;
                if (mSelect.layer == 10)
                {
                    // Moved to the last sibling so the dragged vegetable draws over the others.
                    mSelect.transform.SetAsLastSibling();

                    backPos = mSelect.transform.localPosition;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (mSelect != null)
            {
                // Basket objects (layer 11) are never moved by dragging.
                if (mSelect.layer == 11)
                {
                    return;
                }

                // The pointer is converted to this object's local space with z cleared, so the
                // vegetable's local position follows the mouse.
                Vector3 vegetablePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 vegetableposition = transform.InverseTransformPoint(vegetablePosition);
                vegetableposition.z = 0;

                mSelect.transform.localPosition = vegetableposition;

                lastPos = vegetableposition;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                // Scale is restored on release before the drop test; a correct drop then sets 0.5
                // once the vegetable is inside a basket.
                if (mSelect.name.Split('_')[1] == "small")
                {
                    mSelect.transform.localScale = Vector3.one * 0.7f;
                }
                else
                {
                    mSelect.transform.localScale = Vector3.one;
                }

                if (mSelect.layer == 11)
                {
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit info;

                // Drop target test against baskets only (layer 11).
                if (Physics.Raycast(ray, out info, 100f, 1 << 11))
                {
                    Debug.Log(info.transform.name);

                    GameObject bg = info.transform.gameObject;
                    // First basket touched this round: it becomes LK1 even if the drop is wrong.
                    if (LK1 == null)
                    {
                        LK1 = bg;

                        if (LK1.name.Split('_')[1] == mSelect.name.Split('_')[1])
                        {
                            // Disabling the collider keeps a placed vegetable from being grabbed
                            // again.
                            mSelect.GetComponent<BoxCollider>().enabled = false;

                            mSelect.transform.SetParent(LK1.transform);
                            mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                            // Random.Range with ints excludes the maximum, so x is -90 to -61; y
                            // is 60. Sending it to the first sibling draws it behind the basket
                            // body.
                            mSelect.transform.localPosition = new Vector3(Random.Range(-90, -60), 60, 0);
                            vegePos1 = mSelect.transform.localPosition;
                            mSelect.transform.SetAsFirstSibling();

                            successNumber++;

                            GameObject g = Object.Instantiate(effect);
                            g.InitGameObj(mSelect.transform, "effect", Vector3.zero, Vector3.one);
                            ParticleSystem ps = g.GetComponent<ParticleSystem>();
                            ps.Play();
                            Destroy(g, 1f);
                            StartCoroutine(Success(successNumber, LK1));
                        }
                        else
                        {
                            // A wrong drop still leaves LK1 assigned, so the next drop on this
                            // basket uses the branch below.
                            StartCoroutine(Error(backPos, mSelect, LK1));
                        }
                    }
                    else if (bg == LK1)
                    {
                        if (LK1.name.Split('_')[1] == mSelect.name.Split('_')[1])
                        {
                            mSelect.GetComponent<BoxCollider>().enabled = false;

                            // The basket body is the head's first child, and the count is read
                            // before reparenting: 1 means the basket is still empty, so a random
                            // spot is used; 2 or more places the vegetable 94 units right of the
                            // previous one, e.g. -75, 19, 113.
                            if (LK1.transform.childCount >= 2)
                            {
                                mSelect.transform.SetParent(bg.transform);
                                mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                                mSelect.transform.localPosition = (vegePos1 + new Vector3(94, 0, 0));
                            }
                            else
                            {
                                mSelect.transform.SetParent(bg.transform);
                                mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                                mSelect.transform.localPosition = new Vector3(Random.Range(-90, -60), 60, 0);
                            }

                            vegePos1 = mSelect.transform.localPosition;
                            mSelect.transform.SetAsFirstSibling();

                            successNumber++;

                            GameObject g = Object.Instantiate(effect);
                            g.InitGameObj(mSelect.transform, "effect", Vector3.zero, Vector3.one);
                            ParticleSystem ps = g.GetComponent<ParticleSystem>();
                            ps.Play();
                            Destroy(g, 1f);
                            StartCoroutine(Success(successNumber, LK1));
                        }
                        else
                        {
                            StartCoroutine(Error(backPos, mSelect, LK1));
                        }
                    }
                    else
                    {
                        // Any basket that is not LK1 is the other basket.
                        LK2 = bg;

                        // A vegetable whose size matches LK1 belongs in LK1, so dropping it here
                        // is wrong.
                        if (LK1.name.Split('_')[1] == mSelect.name.Split('_')[1])
                        {
                            StartCoroutine(Error(backPos, mSelect, LK2));
                        }
                        else
                        {
                            // Only the body is present, so this is LK2's first vegetable.
                            // Appending to the name leaves index 1 unchanged ("lk_big" becomes
                            // "lk_big_big"), so the check below still reads the basket's own size.
                            if (LK2.transform.childCount == 1)
                            {
                                LK2.name = LK2.name + "_" + mSelect.name.Split('_')[1];

                                if (LK2.name.Split('_')[1] == mSelect.name.Split('_')[1])
                                {
                                    mSelect.GetComponent<BoxCollider>().enabled = false;

                                    mSelect.transform.SetParent(LK2.transform);
                                    mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                                    mSelect.transform.localPosition = new Vector3(Random.Range(-90, -60), 60, 0);
                                    vegePos2 = mSelect.transform.localPosition;
                                    mSelect.transform.SetAsFirstSibling();

                                    successNumber++;

                                    GameObject g = Object.Instantiate(effect);
                                    g.InitGameObj(mSelect.transform, "effect", Vector3.zero, Vector3.one);
                                    ParticleSystem ps = g.GetComponent<ParticleSystem>();
                                    ps.Play();
                                    Destroy(g, 1f);
                                    StartCoroutine(Success(successNumber, LK2));
                                }
                                else
                                {
                                    StartCoroutine(Error(backPos, mSelect, LK2));
                                }
                            }
                            else
                            {
                                if (LK2.name.Split('_')[1] == mSelect.name.Split('_')[1])
                                {
                                    mSelect.GetComponent<BoxCollider>().enabled = false;

                                    if (LK2.transform.childCount >= 2)
                                    {
                                        mSelect.transform.SetParent(bg.transform);
                                        mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                                        mSelect.transform.localPosition = (vegePos2 + new Vector3(94, 0, 0));
                                    }
                                    else
                                    {
                                        mSelect.transform.SetParent(bg.transform);
                                        mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                                        mSelect.transform.localPosition = new Vector3(Random.Range(-90, -60), 60, 0);
                                    }

                                    vegePos2 = mSelect.transform.localPosition;
                                    mSelect.transform.SetAsFirstSibling();

                                    successNumber++;

                                    GameObject g = Object.Instantiate(effect);
                                    g.InitGameObj(mSelect.transform, "effect", Vector3.zero, Vector3.one);
                                    ParticleSystem ps = g.GetComponent<ParticleSystem>();
                                    ps.Play();
                                    Destroy(g, 1f);
                                    StartCoroutine(Success(successNumber, LK2));
                                }
                                else
                                {
                                    StartCoroutine(Error(backPos, mSelect, LK2));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Released outside both baskets: the vegetable goes back without a basket
                    // shake or voice tip.
                    StartCoroutine(Error(backPos, mSelect));
                }
            }

            // Cleared on every release so Update stops dragging and the drag sound stops being
            // triggered.
            mSelect = null;
        }
    }

    /// <summary>
    /// Replays the narration and keeps the button disabled for 8 seconds through OnClickCtrl.
    /// </summary>
    void OnKBClick()
    {
        mKBaby.AnimationState.SetAnimation(0, "Narrate", true);
        mSound.PlayTip("vegetablesplit_sound", "game-tips3-1-1-3" + ApkInfo.GetTipsLastName(), 1f, false);

        kbButton.enabled = false;
        StartCoroutine(OnClickCtrl());
    }

    /// <summary>
    /// Opening narration, then back to idle after 4.5 seconds.
    /// </summary>
    IEnumerator KBEnter()
    {
        mKBaby.AnimationState.SetAnimation(0, "Narrate", true);
        mSound.PlayTip("vegetablesplit_sound", "game-tips3-1-1-3" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(4.5f);
        mKBaby.AnimationState.SetAnimation(0, "Idle", true);
    }

    System.Collections.IEnumerator OnClickCtrl()
    {
        yield return new WaitForSeconds(8f);
        mKBaby.AnimationState.SetAnimation(0, "Idle", true);
        kbButton.enabled = true;
    }

    /// <summary>
    /// Shrinks both baskets to zero in nine steps (t = 0, 0.12 … 0.96) and destroys them together
    /// with the vegetables parented inside. It relies on both LK1 and LK2 being set, which holds
    /// after six correct drops because each basket receives three.
    /// </summary>
    IEnumerator Reset()
    {
        successNumber = 0;
        mDrag = false;

        mSound.PlayShort("vegetablesplit_sound", "out", 0.1f);

        for (float t = 0; t < 1f; t += 0.12f)
        {
            LK1.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f) * t);
            LK2.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f) * t);
            yield return new WaitForSeconds(0.001f);
        }

        LK1.transform.localScale = Vector3.zero;
        LK2.transform.localScale = Vector3.zero;

        Destroy(LK1);
        Destroy(LK2);

        vegePos1 = Vector3.zero;
        vegePos2 = Vector3.zero;
    }

    /// <summary>
    /// Feedback for a correct drop: counts it, pulses the basket, and plays an encourage animation;
    /// the sixth success either restarts the level or finishes it.
    /// </summary>
    IEnumerator Success(int _suc, GameObject lk)
    {
        kbButton.enabled = false;

        GlobalParam.AddQuesCorrect();

        Vector3 endP = Vector3.one;
        Vector3 startP = Vector3.one;

        // A small basket pulses 0.7 → 1 → 0.7 and a big one 1 → 1.2 → 1, each ending at its
        // resting size.
        if (lk.name.Split('_')[1] == "small")
        {
            endP *= 0.7f;
        }

        if (lk.name.Split('_')[1] == "big")
        {
            startP *= 1.2f;
        }

        mSound.PlayShort("vegetablesplit_sound", "posright", 0.3f);


        for (float t = 0; t < 1f; t += 0.2f)
        {
            lk.transform.localScale = Vector3.Lerp(endP, startP, Mathf.Sin(Mathf.PI * 0.5f) * t);
            yield return new WaitForSeconds(0.001f);
        }
        for (float t = 0; t < 1f; t += 0.2f)
        {
            lk.transform.localScale = Vector3.Lerp(startP, endP, Mathf.Sin(Mathf.PI * 0.5f) * t);
            yield return new WaitForSeconds(0.001f);
        }

        lk.transform.localScale = endP;

        // Cycles through four animations: successes 1 to 6 give Encourage_2, 3, 4, 1, 2, 3.
        mKBaby.AnimationState.SetAnimation(0, "Encourage_" + (_suc % 4 + 1), true);

        if (_suc < 6)
        {
            yield return new WaitForSeconds(3f);

            if (null != mKBaby)
            {
                mKBaby.AnimationState.SetAnimation(0, "Idle", true);
            }

            if (null != kbButton)
            {
                kbButton.enabled = true;
            }

            // Dragging stays on between correct drops; only the round-ending paths turn it off.
            mDrag = true;
        }
        else
        {
            string[] msounds = { "game-tips3-3-3-24", "game-tips3-3-3-23", "game-tips3-1-4-5" };
            // With _suc at 6, index 6 % 3 = 0 picks the first clip.
            mSound.PlayShort("vegetablesplit_sound", msounds[_suc % 3] + ApkInfo.GetTipsLastName(), 1f);

            // Reset runs as a separate coroutine; its shrink finishes well within the 2-second
            // wait, so the baskets are gone before Init builds the next round.
            if (isFirst)
            {
                isFirst = false;
                StartCoroutine(Reset());
                yield return new WaitForSeconds(2f);
                Init();
            }
            else
            {
                // Final round: input stops, the star template and the character are removed, and
                // the controller is told the level is finished.
                mDrag = false;

                Destroy(effect);

                KillKbaby();
                yield return new WaitForSeconds(0.1f);
                VegetableSplitCtrl.gInstanse.CallBackFinish3();
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Feedback for a wrong drop; _lk is null when the vegetable missed both baskets, which skips
    /// the basket shake, voice tip and character reaction.
    /// </summary>
    IEnumerator Error(Vector3 _backpos, GameObject _backGo, GameObject _lk = null)
    {
        kbButton.enabled = false;

        int _ran = -1;

        if (_lk != null)
        {
            // _ran is 0 or 1 and picks either the single tip or the two-tip sequence; it stays -1
            // when no basket was hit.
            _ran = Random.Range(105, 1009) % 2;

            Tweener tw = _lk.transform.DOShakePosition(0.2f, new Vector3(180, 90, 0), 20, 90);

            if (_ran % 2 == 0)
            {
                mSound.PlayTip("vegetablesplit_sound", "game-tips3-1-4-6" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            else
            {
                mSound.PlayTipList(new List<string> { "vegetablesplit_sound", "vegetablesplit_sound" }, new List<string> { "game-tips3-3-3-22" + ApkInfo.GetTipsLastName(), "game-tips3-1-4-6" + ApkInfo.GetTipsLastName() }, false);
            }

            mKBaby.AnimationState.SetAnimation(0, "shuyohua", true);
        }

        mSound.PlayShort("vegetablesplit_sound", "ErrorBack", 0.1f);

        if (_backGo == null)
        {
            yield break;
        }

        // X and Y point from where the vegetable was dropped back to backPos. When X > 100, K = Y
        // / X gives the shake a slope along that line, e.g. back (0,220), dropped at (-200,120): X
        // = 200, Y = 100, K = 0.5, strength (10, 5).
        float X = _backpos.x - _backGo.transform.localPosition.x;
        float Y = _backpos.y - _backGo.transform.localPosition.y;

        Vector3 endP = Vector3.one;
        if (_backGo.name.Split('_')[1] == "small")
        {
            endP = Vector3.one * 0.7f;
        }

        float K = 0.01f;

        if (X > 100)
        {
            K = Y / X;
            Tweener tw = _backGo.transform.DOShakePosition(0.1f, new Vector3(10, 10 * K, 0), 10, 90);
        }

        yield return new WaitForSeconds(0.1f);

        // Completing the tween before snapping keeps its final offset from overwriting the
        // restored position and scale.
        _backGo.transform.DOKill(true);
        _backGo.transform.localPosition = _backpos;
        _backGo.transform.localScale = endP;

        // The single tip (_ran 0) gets 1.5 seconds; the two-tip sequence and the no-basket case
        // wait 3 seconds before idle.
        if (_ran == 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
        }

        if (null != mKBaby)
        {
            mKBaby.AnimationState.SetAnimation(0, "Idle", true);
        }

        kbButton.enabled = true;

        GlobalParam.AddQuesError();
    }

    /// <summary>
    /// Destroys the character, which also removes the tap button built under it, and nulls the
    /// reference so the null checks in Success and Error skip it.
    /// </summary>
    public void KillKbaby()
    {
       if (null != mKBaby)
        {
            Destroy(mKBaby.gameObject);
            mKBaby = null;
        }
    }
}
