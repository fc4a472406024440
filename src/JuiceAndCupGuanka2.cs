/*
 * Runs a three-round drag-and-drop stage followed by a yes/no question. Init builds the
 * background, the dashed divider and the drop target, and Begin starts TBegin, which slides three
 * pieces and a mold into place. Update reads press, drag and release through physics raycasts
 * against BoxColliders, then starts TCorrect or TResetBig. The updata flag gates all input and is
 * set back only when each follow-up animation ends. Clicking the shape a correct drop produces
 * starts TOnClkShape, which either opens the next round via mdata_index or, after the third, shows
 * the buttons that OnClkError and OnClkCorrect handle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class JuiceAndCupGuanka2 : MonoBehaviour {
    private RawImage mBg;
    private Image mBg2;
    private Image mType, mXuxian;
    private Button mBtnError, mBtnCorrect;

    private GuideHandCtl mHand;

    /// <summary>
    /// Piece being dragged, or null. In the final phase it is reused to hold mBig[0] for the
    /// comparison animations.
    /// </summary>
    private Transform mSelect = null;
    /// <summary>
    /// Mold type for each round. The value picks the "type", "big" and "small" sprite suffixes and
    /// the alignment offsets in TCorrect.
    /// </summary>
    private List<int> mdata_types;
    /// <summary>
    /// Current round. It runs 0..2, and reaching 3 in TOnClkShape switches to the final question.
    /// </summary>
    private int mdata_index = 0;
    /// <summary>
    /// Input gate for Update. It is cleared on release and set again only by TResetBig, TBegin or
    /// the start of the next round.
    /// </summary>
    private bool updata;

    /// <summary>
    /// One button per finished round, in round order. The final phase indexes 0..2 directly, so it
    /// expects exactly three.
    /// </summary>
    private List<Button> mShapes = new List<Button>();
    /// <summary>
    /// The three draggable pieces. They all share the name "mBig", which is how Update recognises
    /// them in raycast hits.
    /// </summary>
    private List<Image> mBig = new List<Image>();
    /// <summary>
    /// Resting scale of a piece. A picked piece is raised to 1 and set back to this value when it
    /// is returned.
    /// </summary>
    private float m_scale = 0.6f;
    private Vector3 reset_pos = Vector3.zero;
	/// <summary>
	/// Offset from the cursor to the piece at press time, so the piece keeps its grip point instead
	/// of jumping to the cursor.
	/// </summary>
	private Vector3 temp_select = Vector3.zero;

    public void Init() {
        mBg = UguiMaker.newRawImage("mBg", transform, "juiceandcup_texture", "bg2");
        mBg.rectTransform.sizeDelta = new Vector2(1734f, 960f);
		mXuxian = UguiMaker.newImage("mXuxian", mBg.transform, "public", "xuxian");
		mXuxian.rectTransform.sizeDelta = new Vector2(6f, 810f);
		mXuxian.type = Image.Type.Tiled;
		mXuxian.rectTransform.anchoredPosition = new Vector2(273f, 0f);
        mBg2 = UguiMaker.newImage("mBg2", transform, "juiceandcup_sprite", "bg2-0");
        // Physics.RaycastAll only hits 3D colliders, so this 460x460 box is what makes the mold
        // area detectable as the drop zone.
        mBg2.gameObject.AddComponent<BoxCollider>().size = new Vector3(460f, 460f, 1f);
        mdata_types = new List<int> { 0, 1, 2, };
        mdata_index = 0;
    }

    public void Begin() {
        StartCoroutine("TBegin");
    }

    private IEnumerator TBegin() {
        for (int i = 0; i < 3; i++) {
            // Each piece gets a BoxCollider for the same raycast reason and starts at the m_scale
            // resting size.
            Image temp_obj = UguiMaker.newImage("mBig", transform, "juiceandcup_sprite", "big");
            temp_obj.gameObject.AddComponent<BoxCollider>().size = new Vector3(374f, 368f, 1f);
            temp_obj.transform.localScale = m_scale * Vector3.one;
            mBig.Add(temp_obj);
        }
        mType = UguiMaker.newImage("mType", transform, "juiceandcup_sprite", "type0");
        mType.sprite = ResManager.GetSprite("juiceandcup_sprite", "type" + mdata_types[mdata_index].ToString());
        mType.SetNativeSize();
        mType.transform.localScale = Vector3.one;
        JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("把橡皮泥放进模具看看" + ApkInfo.GetTipsLastName(), 1f, true);
        JuiceAndCupCtl.instance.mSound.PlayShort("素材出现通用音效");
        
        // The start positions sit 400 units left of and 30 below the targets, and the targets are
        // then lowered by 30 as well, so pieces slide in horizontally.
        List<Vector3> poss = Common.PosSortByHeight(900f * 1.0f, 3, Common.gWidth * -0.5f + 200f);
        Vector3[] originPos = new Vector3[] { poss[0] - new Vector3(400f, 30f, 0f), poss[1] - new Vector3(400f, 30f, 0f), poss[2] - new Vector3(400f, 30f, 0f) };

        Vector2 i_pos1 = new Vector2(mBg2.rectTransform.anchoredPosition.x, mBg2.rectTransform.anchoredPosition.y);
        Vector2 i_pos0 = new Vector2(i_pos1.x, -500f);
		for (int i = 0; i < 3; i++) {
			poss[i] += new Vector3(0f, -30f, 0f);
		}
        // Twenty steps of 0.05, eased by sin(pi/2 * i). Because i stops at 0.95 (sin ≈ 0.997), the
        // positions are snapped exactly after the loop.
        for (float i = 0f; i < 1f; i += 0.05f) {
            for (int j = 0; j < 3; j++) {
                mBig[j].rectTransform.anchoredPosition = Vector2.Lerp(originPos[j], poss[j], Mathf.Sin(Mathf.PI * 0.5f * i));
            }
            // The mold rises from y = -500 to mBg2's anchored position, so it lands over the drop
            // zone.
            mType.rectTransform.anchoredPosition = Vector2.Lerp(i_pos0, i_pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 3; i++) {
            mBig[i].rectTransform.anchoredPosition = poss[i];
        }
        mType.rectTransform.anchoredPosition = i_pos1;
        // Input opens before the 3 s hint delay. A press during that wait runs StopAllCoroutines
        // in Update, so the drag hint hand is never created.
        updata = true;

        yield return new WaitForSeconds(3.0f);
        mHand = GuideHandCtl.Create(transform);
        mHand.GuideTipDrag(mBig[0].transform.position, mType.transform.position, -1, 1.5f, "hand");
    }

    void Update() {
        if (!updata) return;
        if (Input.GetMouseButtonDown(0)) {
            // The selection is cleared on every press, so a press that hits no piece leaves
            // nothing to drag or drop.
            mSelect = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hit = Physics.RaycastAll(ray, 100f);

            foreach (RaycastHit hit1 in hit) {
                if (hit1.collider.gameObject.name.Equals("mBig")) {
					JuiceAndCupCtl.instance.mSound.PlayShort("select0");
                    mSelect = hit1.collider.gameObject.transform;
                    // Drawing the picked piece last puts it above the other pieces and the mold
                    // while dragging.
                    mSelect.transform.SetAsLastSibling();
                    mSelect.transform.localScale = Vector3.one;
					// Example: piece at (100, 50) and cursor at (90, 40) gives an offset of (10,
					// 10), which is added back to every later cursor position.
					temp_select = mSelect.localPosition - Common.getMouseLocalPos(transform);
                    reset_pos = mSelect.localPosition;
                    // This stops TBegin if it is still waiting to show the hint, and removes any
                    // hint hand already shown.
                    StopAllCoroutines();
                    if (null != mHand)
                        Destroy(mHand.gameObject);
                    break;
                }
            }
        }
        if (null != mSelect && Input.GetMouseButton(0)) {
			mSelect.localPosition = Common.getMouseLocalPos(transform) + temp_select;
        }
        // The drop is judged by what lies under the cursor, not by the piece's bounds. Any hit
        // named "mBg2" counts as correct.
        if (null != mSelect && Input.GetMouseButtonUp(0)) {
            // Input stays closed until TCorrect's round ends or TResetBig finishes.
            updata = false;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hit = Physics.RaycastAll(ray, 100f);

            bool correct = false;
            foreach (RaycastHit hit1 in hit) {
                if (hit1.collider.gameObject.name.Equals("mBg2")) {
                    correct = true;
                    break;
                }
            }

            if (correct) {
                StartCoroutine("TCorrect");
				JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("旋转");
            } else {
                JuiceAndCupCtl.instance.mSound.PlayShort("move_reset");
                StartCoroutine("TResetBig");
            }
        }
    }

    /// <summary>
    /// Moves 60 units per step toward reset_pos until within 40, then snaps. From 300 away the
    /// distances run 240, 180, 120, 60, 0. An unmoved piece has a zero direction and exits at once
    /// with distance 0.
    /// </summary>
    private IEnumerator TResetBig() {
        mSelect.transform.localScale = m_scale * Vector3.one;
        while(true) {
            mSelect.transform.localPosition += (reset_pos - mSelect.transform.localPosition).normalized * 60f;
            if(40f > Vector3.Distance(mSelect.transform.localPosition, reset_pos)) {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        mSelect.transform.localPosition = reset_pos;
        yield return new WaitForSeconds(0.1f);
        mSelect = null;
        updata = true;
    }

    private IEnumerator TCorrect() {
        // Disabling the collider means a used piece can never be picked again, so the three rounds
        // consume three different pieces.
        mSelect.GetComponent<BoxCollider>().enabled = false;
        // The per-type offsets line the piece up with the mold sprite. A type outside 0..2 leaves
        // the position unchanged.
        switch (mdata_types[mdata_index]) {
            case 0:
                mSelect.transform.localPosition = mType.transform.localPosition + new Vector3(-9.6f, 9.93f, 0f);
                break;
            case 1:
                mSelect.transform.localPosition = mType.transform.localPosition + new Vector3(-10.96f, 8.65f, 0f);
                break;
            case 2:
                mSelect.transform.localPosition = mType.transform.localPosition + new Vector3(-10.08f, 6.94f, 0f);
                break;
        }
        for (float i = 0f; i < 1f; i += 0.1f) {
            mSelect.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.8f, i);
            yield return new WaitForSeconds(0.01f);
        }
        // The used piece is parked at x = -gWidth/2 - 190 at full scale. All three used pieces end
        // up at this same spot.
        mSelect.transform.localPosition = new Vector3(Common.gWidth * -0.5f - 190f, 0f, 0f);
        mSelect.transform.localEulerAngles = Vector3.zero;
        mSelect.transform.localScale = Vector3.one;
        mSelect = null;
        mType.transform.localEulerAngles = Vector3.zero;
        // The result shape is created as a child of mType so it moves with the mold. It stays
        // disabled so clicks are ignored until the grow animation ends.
        Button shape = UguiMaker.newButton("shape" + mdata_types[mdata_index].ToString(), mType.transform, "juiceandcup_sprite", "big" + mdata_types[mdata_index].ToString());
        shape.transition = Selectable.Transition.None;
        shape.onClick.AddListener(OnClkShape);
        mShapes.Add(shape);
        shape.enabled = false;
        UguiMaker.InitGameObj(ResManager.GetPrefab("effect_yunwu", "effect_yunwu", transform).gameObject,
                                                                        transform, "effect_yunwu", mType.transform.localPosition).GetComponent<ParticleSystem>().Play();
        // The mold drops to half size here, and the loop below grows it back with a bump:
        // lerp(0.5, 1, i) + 0.5·sin(pi·i) peaks at 1.25 when i = 0.5.
        mType.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        yield return new WaitForSeconds(1f);
		JuiceAndCupCtl.instance.mSound.PlayShortDefaultAb("晕0");
        yield return new WaitForSeconds(0.5f);
        // These are the same offsets as above, but now relative to mType because the shape is its
        // child.
        switch (mdata_types[mdata_index]) {
            case 0:
                shape.transform.localPosition = new Vector3(-9.6f, 9.93f, 0f);
                break;
            case 1:
                shape.transform.localPosition = new Vector3(-10.96f, 8.65f, 0f);
                break;
            case 2:
                shape.transform.localPosition = new Vector3(-10.08f, 6.94f, 0f);
                break;
        }
        for (float i = 0f; i < 1f; i += 0.08f) {
            float j = Mathf.Sin(Mathf.PI * i) * 0.5f;
            mType.transform.localScale = Vector3.Lerp(0.5f * Vector3.one, Vector3.one, i) + new Vector3(j, j, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        mType.transform.localScale = Vector3.one;
        // Reparenting to the stage keeps the shape in place when mType later slides away. Scale
        // and rotation are reset after the move.
        shape.transform.SetParent(transform);
        shape.transform.localEulerAngles = Vector3.zero;
        shape.transform.localScale = Vector3.one;
        shape.enabled = true;

        mHand = GuideHandCtl.Create(transform);
        mHand.GuideTipClick(0.8f, 0.7f, true, true, "hand");
    }

    private void OnClkShape() {
        // The newest shape is disabled first so a second click cannot start the flight twice.
        // StopAllCoroutines also ends any TCorrect tail.
        mShapes[mShapes.Count - 1].enabled = false;
        StopAllCoroutines();
        if (null != mHand)
            Destroy(mHand.gameObject);
        StartCoroutine("TOnClkShape");
    }

    private IEnumerator TOnClkShape() {
		JuiceAndCupCtl.instance.mSound.PlayShort("select1");

		// All three slots share x = (gWidth/2 - 273)/2 + 273, the midpoint between the dashed line
		// at 273 and gWidth/2. The round index picks the y of 200, -30 or -265.26.
		List<Vector3> poss = new List<Vector3> {
			new Vector3((Common.gWidth * 0.5f - 273f) * 0.5f + 273f, 200f, 0f), new Vector3((Common.gWidth * 0.5f - 273f) * 0.5f + 273f, -30f, 0f), new Vector3((Common.gWidth * 0.5f - 273f) * 0.5f + 273f, -265.26f, 0f) };

        Button btn = mShapes[mShapes.Count - 1];
        btn.image.sprite = ResManager.GetSprite("juiceandcup_sprite", "small" + mdata_types[mdata_index].ToString());
        btn.image.SetNativeSize();
        btn.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        Vector3 temp_pos0 = btn.transform.localPosition;
        Vector3 temp_pos1 = poss[mdata_index];

        // A linear path plus sin(pi·i)·200 gives an arc that peaks 200 units above the straight
        // line at mid-flight.
        for (float i = 0f; i < 1f; i += 0.05f) {
            btn.transform.localPosition = Vector3.Lerp(temp_pos0, temp_pos1, i) +
                new Vector3(0f, Mathf.Sin(Mathf.PI * i) * 200f, 0f);
            yield return new WaitForSeconds(0.01f);
        }
        btn.transform.localPosition = temp_pos1;
        yield return new WaitForSeconds(0.5f);
		JuiceAndCupCtl.instance.mSound.PlayShort("素材出去通用");
        
        // The mold sinks 40 units per step over 20 steps, 800 units in all, before it is reused
        // for the next round or left below.
        for (float i = 0f; i < 1f; i += 0.05f) {
            mType.transform.localPosition += new Vector3(0f, -40f, 0f);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1f);
        mdata_index++;
        if (mdata_index < 3) {
            JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("再试试这个新模具吧" + ApkInfo.GetTipsLastName(), 1f, true);
            // The sprite suffix comes from mdata_index itself, which matches mdata_types here
            // because that list is 0, 1, 2.
            mType.sprite = ResManager.GetSprite("juiceandcup_sprite", "type" + mdata_index);
            mType.SetNativeSize();
            Vector3 temp_pos = mType.transform.localPosition;
            for (float i = 0f; i < 1f; i += 0.05f) {
                // The mold returns to the local origin, and input reopens for the next drag.
                mType.transform.localPosition = Vector3.Lerp(temp_pos, Vector3.zero, i);
                yield return new WaitForSeconds(0.01f);
            }
            mType.transform.localPosition = Vector3.zero;
            updata = true;
        } else {
            // The three shapes first shift 800 units right (40 × 20 steps). The layout below then
            // starts from these shifted positions.
            for (float i = 0f; i < 1f; i += 0.05f) {
                for (int j = 0; j < 3; j++) {
                    mShapes[j].image.rectTransform.anchoredPosition3D += new Vector3(40f, 0f, 0f);
                }
                yield return new WaitForSeconds(0.01f);
            }
			JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("三块橡皮泥的体积相等吗" + ApkInfo.GetTipsLastName(), 1f, true);
            // Since every piece was parked at the same spot, mBig[0] stands in for the clay. It is
            // scaled to 0.5 and laid out beside the three shapes for comparison.
            mSelect = mBig[0].transform;
            mSelect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            mShapes[0].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            mShapes[1].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            mShapes[2].transform.localScale = new Vector3(0.95f, 0.95f, 1f);
            mXuxian.gameObject.SetActive(false);
            List<Vector3> poss0 = new List<Vector3> { mSelect.transform.localPosition, mShapes[0].transform.localPosition, mShapes[1].transform.localPosition, mShapes[2].transform.localPosition, };
            // poss1 gives four slots in a row (the piece, then the three shapes). poss2 and poss3
            // give the start and end of the two answer buttons.
            List<Vector3> poss1 = Common.PosSortByWidth(Common.gWidth, 4, 46f);
            List<Vector3> poss2 = Common.PosSortByWidth(800f, 2, -500f);
            List<Vector3> poss3 = Common.PosSortByWidth(800f, 2, -250f);

            Vector3 poss_bg20 = mBg2.rectTransform.anchoredPosition3D;
            // The drop-zone sprite is moved up to y = 730 during the layout animation.
            Vector3 poss_bg21 = new Vector3(poss_bg20.x, 730f, 0f);

            // The button sprite names carry the same suffix as the spoken tips.
            mBtnError = UguiMaker.newButton("btnError", transform, "juiceandcup_sprite", "btn_error" + ApkInfo.GetTipsLastName());
            mBtnCorrect = UguiMaker.newButton("btnCorrect", transform, "juiceandcup_sprite", "btn_correct" + ApkInfo.GetTipsLastName());
            mBtnError.transition = Selectable.Transition.None;
            mBtnCorrect.transition = Selectable.Transition.None;
            mBtnError.onClick.AddListener(OnClkError);
            mBtnCorrect.onClick.AddListener(OnClkCorrect);

            for (float i = 0f; i < 1f; i += 0.05f) {
                float temp = Mathf.Sin(Mathf.PI * 0.5f * i);
                mSelect.transform.localPosition = Vector3.Lerp(poss0[0], poss1[0], temp);
                mBtnError.image.rectTransform.anchoredPosition3D = Vector3.Lerp(poss2[0], poss3[0], temp);
                mBtnCorrect.image.rectTransform.anchoredPosition3D = Vector3.Lerp(poss2[1], poss3[1], temp);
                mBg2.rectTransform.anchoredPosition3D = Vector3.Lerp(poss_bg20, poss_bg21, temp);
                for (int j = 0; j < 3; j++) {
                    // The shapes move with linear i while the piece, buttons and mBg2 use the
                    // eased value, so the final snap below is what fixes every position.
                    mShapes[j].image.rectTransform.anchoredPosition3D = Vector3.Lerp(poss0[j + 1], poss1[j + 1], i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            mSelect.transform.localPosition = poss1[0];
            mBg2.rectTransform.anchoredPosition3D = poss_bg21;
            mBtnError.image.rectTransform.anchoredPosition3D = poss3[0];
            mBtnCorrect.image.rectTransform.anchoredPosition3D = poss3[1];
            for (int j = 0; j < 3; j++) {
                mShapes[j].image.rectTransform.anchoredPosition3D = poss1[j + 1];
            }
        }
    }

    public void OnClkError() {
		JuiceAndCupCtl.instance.mSound.PlayShort("按钮点击错误");
		// Each wrong click records an error and plays one of two random prompts.
		GlobalParam.AddQuesError();
		Global.instance.PlayBtnClickAnimation(mBtnError.transform);
		{
			List<string> randList = new List<string> {
				{"开动你聪明的小脑袋再思考一下吧" + ApkInfo.GetTipsLastName()},
				{"再仔细想想吧" + ApkInfo.GetTipsLastName()}
			};
			JuiceAndCupCtl.instance.mSound.PlayTipRandomDefaultAb(randList);
		}
		StartCoroutine(TOnClkError());
    }

    private IEnumerator TOnClkError() {
        Vector3 angle = Vector3.zero;
		for (float i = 0f; i < 1f; i += 0.08f) {
			// The angle is 10·sin(6pi·i) degrees. With 13 steps of 0.08 this gives three full
			// wobbles that end near zero before the explicit reset.
			angle.z = 10f * Mathf.Sin(Mathf.PI * 6.0f * i);
            mSelect.transform.localEulerAngles = angle;
            for (int j = 0; j < mShapes.Count; j++) {
                mShapes[j].transform.localEulerAngles = angle;
            }
            yield return new WaitForSeconds(0.01f);
        }
        mSelect.transform.localEulerAngles = Vector3.zero;
        for (int j = 0; j < mShapes.Count; j++) {
            mShapes[j].transform.localEulerAngles = Vector3.zero; ;
        }
    }

    public void OnClkCorrect() {
        // The star and the correct-count are recorded before the coroutine starts.
        TopTitleCtl.instance.AddStar();
        GlobalParam.AddQuesCorrect();
		JuiceAndCupCtl.instance.mSound.PlayShort("按钮点击正确");
		Global.instance.PlayBtnClickAnimation(mBtnCorrect.transform);
        StartCoroutine(TOnClkCorrect());
    }

    private IEnumerator TOnClkCorrect() {
        // Both buttons are disabled at the coroutine's first step, before any yield, so neither
        // answer can be clicked again.
        mBtnCorrect.enabled = false;
        mBtnError.enabled = false;
        List<Vector3> poss0 = new List<Vector3> { mSelect.transform.localPosition, mShapes[0].transform.localPosition, mShapes[1].transform.localPosition, mShapes[2].transform.localPosition, };
        for (float i = 0f; i < 1f; i += 0.08f) {
            // Everything hops together, peaking 80 units up at i = 0.5, then snaps back to the
            // recorded positions.
            float temp = 80f * Mathf.Sin(Mathf.PI * i);
            mSelect.transform.localPosition = poss0[0] + new Vector3(0f, temp, 0f);
            for (int j = 0; j < mShapes.Count; j++) {
                mShapes[j].transform.localPosition = poss0[j + 1] + new Vector3(0f, temp, 0f);
            }
            yield return new WaitForSeconds(0.01f);
        }
        mSelect.transform.localPosition = poss0[0];
        for (int j = 0; j < mShapes.Count; j++) {
            mShapes[j].transform.localPosition = poss0[j + 1];
        }
		// Pending tip data is cleared before the closing explanation plays.
		TopTitleCtl.instance.mSoundTipData.Clean();
		JuiceAndCupCtl.instance.mSound.PlayTipDefaultAb("两个体积一样大的物品无论形状怎么变他们的体积都不变这就是体积守恒" + ApkInfo.GetTipsLastName(), 1f, false);
        Vector3 poss_error0 = mBtnError.image.rectTransform.anchoredPosition3D;
        Vector3 poss_correct0 = mBtnCorrect.image.rectTransform.anchoredPosition3D;
        // Both buttons slide 300 units down over ten steps.
        Vector3 poss_error1 = mBtnError.image.rectTransform.anchoredPosition3D + new Vector3(0f, -300f, 0f);
        Vector3 poss_correct1 = mBtnCorrect.image.rectTransform.anchoredPosition3D + new Vector3(0f, -300f, 0f);

        for (float i = 0f; i < 1f; i += 0.1f) {
            mBtnError.image.rectTransform.anchoredPosition3D = Vector3.Lerp(poss_error0, poss_error1, i);
            mBtnCorrect.image.rectTransform.anchoredPosition3D = Vector3.Lerp(poss_correct0, poss_correct1, i);
            yield return new WaitForSeconds(0.01f);
        }
        mBtnError.image.rectTransform.anchoredPosition3D = poss_error1;
        mBtnCorrect.image.rectTransform.anchoredPosition3D = poss_correct1;

        yield return new WaitForSeconds(9.5f);
		// After a 9.5 s wait, the game-over screen is shown with JuiceAndCupCtl.instance.Reset
		// passed as its callback.
		GameOverCtl.GetInstance().Show(2, JuiceAndCupCtl.instance.Reset);
    }
}
