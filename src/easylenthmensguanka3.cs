/*
 * Runs one ruler-measuring round set. Start builds the background, a bag and six things parked
 * off-screen. It plays the intro tip, waits, then adds a draggable ruler and wires the number
 * input callbacks. Each round, TNext pops the current thing out of the bag and brings in the
 * ruler. Update lets the player drag the ruler, snapping it to the thing's bottom and left edges,
 * and drives the guide hand. Clicking the thing opens the number input. TInputHide checks the
 * typed length against a per-id answer. It then either advances m_progress, ending after three
 * rounds, or shakes the answer box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class EasyLenthMensGuanka3 : MonoBehaviour
{
    /// <summary>
    /// Things are picked by m_progress from this list, so its order after Common.BreakRank decides
    /// which thing each round asks about.
    /// </summary>
    private List<EasyLenthMensGuanka3Thing> mThings = new List<EasyLenthMensGuanka3Thing>();
    private Transform mBag;
    private Transform mBagOpen;
    private Transform mBagClose;

    private HandCtl mHand;

    private EasyLenthMensChizi mChizi;
    /// <summary>
    /// Distance from the mouse to the ruler centre taken on press, so dragging keeps the grab point
    /// under the cursor instead of jumping.
    /// </summary>
    private Vector3 m_offset = Vector3.zero;

    private EasyLenthMensGuanka3Thing mThingSelect;

    private bool m_finish_guide = false;
    private bool m_finish_guide_sound0 = false;
    private bool m_finish_guide_sound1 = false;
    private bool m_finish_guide_click = false;

    private bool m_update = false;
    private bool m_select = false;
    /// <summary>
    /// Drag feedback level: 0 = not aligned, 1 = ruler beside the thing's bottom edge, 2 = zero
    /// mark also snapped to its left edge; the click sound plays only when this value rises.
    /// </summary>
    private int m_play_drag_sound = 0;
    private int m_progress = 0; //当前题目进度0-1-2

    /// <summary>
    /// Phase for the guide hand; it is a 0..1 slide fraction before the guide finishes, then an
    /// ever-growing phase for the up/down bob.
    /// </summary>
    private float m_guide_p = 0f;
    /// <summary>
    /// The bag sits at the bottom-right, 170 in from the right edge; hidden it is 200 below the
    /// screen, shown it is 64 above the bottom.
    /// </summary>
    private Vector3 posBagHide = new Vector3(Common.gWidth * 0.5f - 170f, Common.gHeight * -0.5f - 200f, 0f);
    private Vector3 posBagShow = new Vector3(Common.gWidth * 0.5f - 170f, Common.gHeight * -0.5f + 64f, 0f);
    private Vector3 posChiziHide = new Vector3(0f, Common.gHeight * -0.5f - 40f, 0f);
    private Vector3 posChiziShow = new Vector3(0f, Common.gHeight * -0.5f + 40, 0f);
    // Use this for initialization
    IEnumerator Start()
    {
        UguiMaker.newRawImage("bg1", transform, "easylenthmens_texture", "bg3_bg", true);
        mBag = UguiMaker.newGameObject("mBag", transform).transform;
        mBag.transform.localPosition = posBagHide;
        mBagClose = UguiMaker.newRawImage("close", mBag.transform, "easylenthmens_texture", "bg3_bag0", true).transform;
        mBagOpen = UguiMaker.newRawImage("open", mBag.transform, "easylenthmens_texture", "bg3_bag1", true).transform;
        mBagOpen.transform.localPosition = new Vector3(0f, 8f, 0f);
        mBagOpen.gameObject.SetActive(false);
        // Six things are created, but only the first three in list order are used, since the game
        // ends when m_progress reaches 3.
        List<int> ids = new List<int>() { 0, 1, 2, 3, 4, 5 };
        for (int i = 0; i < ids.Count; i++)
        {
            string thing_name = "bg3_thing" + ids[i];
            EasyLenthMensGuanka3Thing thing = UguiMaker.newGameObject("" + thing_name, transform, Vector3.zero, Vector3.one).AddComponent<EasyLenthMensGuanka3Thing>().Init(thing_name);
            // Parked far off-screen until TNext moves the thing in for its round.
            thing.transform.localPosition = new Vector3(9999f, 9999f, 0f);
            mThings.Add(thing);
        }
        mThings = Common.BreakRank<EasyLenthMensGuanka3Thing>(mThings);

        //初始化新手引导
        TopTitleCtl.instance.mSoundTipData.Clean();
        EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("奇奇要上学去了，请你帮他量量这些文具有多长吧！", 1f, true);

        // Delay before the ruler exists; Update is gated by m_update, which TNext sets only after
        // the ruler has been created, so nothing touches mChizi early.
        yield return new WaitForSeconds(5.4f);

        mChizi = UguiMaker.newGameObject("mChizi", transform).AddComponent<EasyLenthMensChizi>().Init();
        mChizi.transform.localPosition = posChiziHide;
        // The collider lets Common.getMouseRayHits find the ruler; Update matches the hit by the
        // object name "mChizi", so the name and collider must stay together.
        mChizi.gameObject.AddComponent<BoxCollider>().size = new Vector3(800f, 66f);

        StartCoroutine(TNext());
        InputToolCtl.Init(1, InputFlush, InputFinish, InputHide);
    }

    /// <summary>
    /// Opens the bag, lifts the current thing from 100 above the bag to the centre, closes and
    /// hides the bag, then slides in the ruler and shows the thing's answer box. Input is enabled
    /// only at the end.
    /// </summary>
    IEnumerator TNext()
    {
        EasyLenthMensCtl.Get().mSound.PlayShort("素材出现通用音效");
        mBag.transform.DOLocalMove(posBagShow, 0.4f);
        yield return new WaitForSeconds(0.6f);
        EasyLenthMensCtl.Get().mSound.PlayShort("进去");
        mBagClose.gameObject.SetActive(false);
        mBagOpen.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        EasyLenthMensCtl.Get().mSound.PlayShort("move_reset");
        EasyLenthMensGuanka3Thing thing = mThings[m_progress];
        thing.transform.localPosition = mBag.localPosition + new Vector3(0f, 100f, 0f);
        thing.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        EasyLenthMensCtl.Get().mSound.PlayShort("进去");
        mBagClose.gameObject.SetActive(true);
        mBagOpen.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        EasyLenthMensCtl.Get().mSound.PlayShort("素材出去通用");
        mBag.transform.DOLocalMove(posBagHide, 0.4f);
        yield return new WaitForSeconds(0.4f);
        mChizi.transform.DOLocalMove(posChiziShow, 0.3f);
        thing.ShowText();
        m_update = true;
    }

    void Update()
    {
        if (!m_update) return;

        if (!m_update) return;
        //尺子的拖拽
        if (Input.GetMouseButtonDown(0))
        {
            m_select = false;
            // Every hit is checked, so the ruler is grabbed even when another collider lies in
            // front of it.
            foreach (RaycastHit h in Common.getMouseRayHits())
            {
                if (h.collider.gameObject.name.Equals("mChizi"))
                {
                    m_select = true;
                }
            }
            if (m_select)
            {
                EasyLenthMensCtl.Get().mSound.PlayShort("select0");
                m_offset = mChizi.transform.localPosition - Common.getMouseLocalPos(this.transform);
                // Resetting the feedback level here means the first grab starts clean; the drag
                // tip plays only once.
                if (!m_finish_guide_sound0)
                {
                    m_play_drag_sound = 0;
                    m_finish_guide_sound0 = true;
                    EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("物品要与尺子对齐才可以量哦！");
                }
            }
        }
        else if (Input.GetMouseButton(0) && m_select)
        {
            Vector3 ml = Common.getMouseLocalPos(this.transform) + m_offset;
            EasyLenthMensGuanka3Thing thing = mThings[m_progress];
            // The ruler's left and right edges (tl, tr) and its reference line tt, 35 above its
            // centre, are computed at the dragged position.
            float tl = mChizi.mRtran.sizeDelta.x * -0.5f + ml.x;
            float tr = mChizi.mRtran.sizeDelta.x * 0.5f + ml.x;
            float tt = ml.y + 35f;
            // Only horizontal overlap is tested first; for example, a ruler entirely to the right
            // of the thing's right edge is out, and no vertical snap is tried.
            bool is_out_left = tl > thing.mRtran.sizeDelta.x * 0.5f + thing.mRtran.anchoredPosition.x;
            bool is_out_right = tr < thing.mRtran.sizeDelta.x * -0.5f + thing.mRtran.anchoredPosition.x;
            bool is_beside_y = false;
            if (!is_out_left && !is_out_right)
            {
                // thing y + m_offsety is the thing's bottom edge, because m_offsety is minus half
                // its height. Within 20 units of the ruler's reference line counts as lying beside
                // it.
                float cty = Mathf.Abs(thing.mRtran.anchoredPosition.y + thing.m_offsety - tt);
                if (cty < 20f)
                {
                    is_beside_y = true;
                    if(!m_finish_guide_sound1)
                    {
                        m_finish_guide_sound1 = true;
                        EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("物品左边缘要与尺子的零刻度对齐才能量准！");
                    }
                }
            }

            if (is_beside_y)
            {
                bool beside_tip = false;
                if (m_play_drag_sound < 1)
                {
                    beside_tip = true;
                    m_play_drag_sound = 1;
                }
                // Snap vertically, so the ruler's reference line sits exactly on the thing's
                // bottom edge.
                ml.y = thing.mRtran.anchoredPosition.y + thing.m_offsety - 35f;
                // GetOffsetLimi(0) plus the ruler x is compared with the thing's left edge, which
                // is its x plus m_offsetx. Within 20 units the ruler x is snapped so that the two
                // coincide.
                float disy = mChizi.GetOffsetLimi(0) + ml.x - (thing.m_offsetx + thing.mRtran.anchoredPosition.x);
                if (Mathf.Abs(disy) < 20f)
                {
                    ml.x = thing.m_offsetx + thing.mRtran.anchoredPosition.x - mChizi.GetOffsetLimi(0);
                    if (m_play_drag_sound < 2)
                    {
                        beside_tip = true;
                        m_play_drag_sound = 2;
                    }
                    if(!m_finish_guide)
                    {
                        m_finish_guide = true;
                        // The first exact alignment ends the drag guide and parks the hand on the
                        // answer box, so the next guide phase points at where to click.
                        mHand.transform.localPosition = thing.transform.localPosition + thing.mImgText.transform.localPosition;
                    }
                }
                if (beside_tip)
                {
                    EasyLenthMensCtl.Get().mSound.PlayShort("进去");
                }
            }
            else { m_play_drag_sound = 0; }

            // Applied every drag frame, so the snapped values replace the raw mouse position while
            // alignment holds.
            mChizi.transform.localPosition = ml;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            m_select = false;
            mThingSelect = null;
        }

        //引导计算
        if (!m_finish_guide)
        {
            if (null == mHand)
            {
                mHand = HandCtl.Create(transform);
                mHand.Down();
            }
            // mThingSelect is only ever cleared in the shown code, so the hand aims at mThings[0],
            // which is the first round's thing.
            EasyLenthMensGuanka3Thing thing = (null == mThingSelect) ? mThings[0] : mThingSelect;
            Vector3 from = mChizi.GetPosLimi(0);
            Vector3 to = thing.mRtran.anchoredPosition3D + new Vector3(thing.m_offsetx, thing.m_offsety, 0f);
            // Sin of a 0..1 phase gives about 0 to 0.84, so the hand slides most of the way from
            // the ruler point to the thing's bottom-left corner, then restarts.
            mHand.transform.localPosition = Vector3.Lerp(from, to, Mathf.Sin(m_guide_p));
            m_guide_p += Time.deltaTime * 0.8f;
            if (m_guide_p > 1f) m_guide_p = 0f;
        }
        else if (!m_finish_guide_click)
        {
            // The phase advances per frame, not per second; the sign of its sine toggles the hand
            // up and down until the thing is clicked.
            m_guide_p += 0.1f;
            float v = Mathf.Sin(m_guide_p);
            if (!mHand.is_hand_up && v > 0)
            {
                mHand.Up();
            }
            if (mHand.is_hand_up && v < 0)
            {
                mHand.Down();
            }
        }
    }

    /// <summary>
    /// Any click on a thing or its answer box ends every guide stage, so no guide tips or hand show
    /// afterwards.
    /// </summary>
    public void ClkThing(EasyLenthMensGuanka3Thing thing)
    {
        m_finish_guide = true;
        m_finish_guide_click = true;
        m_finish_guide_sound0 = true;
        m_finish_guide_sound1 = true;

        if (null != mHand) mHand.gameObject.SetActive(false);
        EasyLenthMensCtl.Get().mSound.PlayShort("inputnumclick");
        // The answer box position is converted from world space into this object's local space,
        // and the input panel is placed 80 units to its right.
        InputToolCtl.Show(transform.worldToLocalMatrix.MultiplyPoint(thing.mImgText.transform.position) + new Vector3(80f, 0f, 0f), SideEnum.right, 0.2f); //物品文字的本地坐标 + 输入框移动
    }

    void InputFlush(int number)
    {
        EasyLenthMensGuanka3Thing thing = mThings[m_progress];
        // Each digit is appended through SetText, which limits the answer to two characters.
        thing.SetText(number.ToString());
        Debug.LogError("flush");
    }
    void InputFinish(int number)
    {

    }
    void InputHide()
    {
        Debug.LogError("InputHide");
        StartCoroutine(TInputHide());
    }
    IEnumerator TInputHide()
    {
        EasyLenthMensGuanka3Thing thing = mThings[m_progress];
        bool correct = false;
        int number;
        // An empty or non-numeric answer returns without feedback, and m_update stays as it is, so
        // the player can keep dragging.
        if (int.TryParse(thing.mText.text, out number))
        {
            // Expected lengths are keyed by the thing's sprite id, not by list position, so
            // shuffling does not change which answer is correct.
            switch (thing.m_id)
            {
                case "bg3_thing0": if (number == 8) { correct = true; } break;
                case "bg3_thing1": if (number == 6) { correct = true; } break;
                case "bg3_thing2": if (number == 4) { correct = true; } break;
                case "bg3_thing3": if (number == 6) { correct = true; } break;
                case "bg3_thing4": if (number == 8) { correct = true; } break;
                case "bg3_thing5": if (number == 6) { correct = true; } break;
            }
        }
        else yield break;
        if (correct)
        {
            // Input stays off during the whole success animation; m_update is set back to true
            // only in TNext for the next round.
            thing.SetCanClk(false);
            m_update = false;
            GlobalParam.AddQuesCorrect();
            EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("做得很好");
            EasyLenthMensCtl.Get().mSound.PlayShort("消除小星星");

            /***特效***/
            UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), thing.transform, "effect_star3", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(2f);
            EasyLenthMensCtl.Get().mSound.PlayShort("素材出去通用");
            mChizi.transform.DOLocalMove(posChiziHide, 0.5f);
            thing.mImgText.transform.DOScale(Vector3.zero, 0.5f);
            yield return new WaitForSeconds(0.8f);

            EasyLenthMensCtl.Get().mSound.PlayShort("素材出现通用音效");
            mBag.transform.DOLocalMove(posBagShow, 0.3f);
            yield return new WaitForSeconds(0.3f);
            EasyLenthMensCtl.Get().mSound.PlayShort("move_reset");
            // The thing flies back to 100 above the bag and is deactivated; the bag is left
            // visible and open here, and the next TNext moves it in again.
            thing.transform.DOLocalMove(mBag.localPosition + new Vector3(0f, 100f, 0f), 0.3f);
            yield return new WaitForSeconds(0.3f);
            thing.gameObject.SetActive(false);
            m_progress += 1;
            // Three correct rounds finish the game, and the game-over screen is given
            // EasyLenthMensCtl's Reset to call.
            if (3 == m_progress)
            {
                
                EasyLenthMensCtl.Get().mSound.PlayShort("进去");
                mBagClose.gameObject.SetActive(true);
                mBagOpen.gameObject.SetActive(false);
                GameOverCtl.GetInstance().Show(3, EasyLenthMensCtl.Get().Reset);
            }
            else
            {
                StartCoroutine(TNext());
            }
        }
        else
        {
            GlobalParam.AddQuesError();
            EasyLenthMensCtl.Get().mSound.PlayTipDefaultAb("不对哦");
            EasyLenthMensCtl.Get().mSound.PlayShort("按钮点击错误");
            // Runs for about 1/3 second at 3 units per second; sin(4πi) completes two full swings
            // of ±15 degrees, then the angle is reset and dragging resumes.
            for (float i = 0f; i < 1f; i += Time.deltaTime * 3f)
            {
                Vector3 angle = new Vector3(0f, 0f, Mathf.Sin(4 * Mathf.PI * i) * 15f);
                thing.mImgText.transform.localEulerAngles = angle;
                yield return new WaitForEndOfFrame();
            }
            thing.mImgText.transform.localEulerAngles = Vector3.zero;
            m_update = true;
        }
    }
}
