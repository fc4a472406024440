/*
 * Runs one round of an inside/outside sorting game on a uGUI canvas. Init picks one of three
 * scenes (play type 0, 1 or 2), splits four piece ids into an inside target list and an outside
 * target list, and builds the background. Begin then starts the matching intro coroutine, which
 * lays the draggable pieces out in a bottom bar and only then enables input. Update drives drag
 * and drop, and on release the per-type UpdateN method raycasts to decide whether the drop is
 * inside, outside or neither, then checks the whole board. A fully correct board starts the
 * matching TCorrect coroutine, which celebrates and then shows the game-over panel with the
 * controller's Reset callback; PlayTipSound and the tip and OK buttons read the same shared state
 * (mSelects, the target lists and the updata and can_click flags).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowInOutSideGuanka2 : MonoBehaviour
{
    /// <summary>
    /// Background raw image, created in Init from the texture named "bg3-" plus the play type.
    /// </summary>
    private RawImage mBg;

    /// <summary>
    /// Bar behind the pieces, created by the TBeginN coroutine and slid down by THideSelectBg once
    /// the round is won.
    /// </summary>
    private Image mBgSelect;

    /// <summary>
    /// OK and tip buttons are created lazily on the first ShowOKBtn or ShowTipBtn call and reused
    /// after that.
    /// </summary>
    private Image mOK;

    private Image mTip;

    /// <summary>
    /// Star effect, created the first time an OK press finds the board correct and replayed on
    /// later correct presses.
    /// </summary>
    private ParticleSystem mFxStar;

    /// <summary>
    /// Ids that must end inside, filled by Init with the first 1 to 3 ids it draws. PlayTipSound
    /// treats any piece whose id is not in this list as belonging outside.
    /// </summary>
    private List<int> mdata_ids_inside = new List<int>();

    /// <summary>
    /// Ids that must end outside; the board check requires every piece dropped outside to have its
    /// id here.
    /// </summary>
    private List<int> mdata_ids_outside = new List<int>();

    /// <summary>
    /// Id-to-clip-name maps for play types 0, 1 and 2, all filled together on the first
    /// PlayTipSound call. Their keys cover every id Init can draw for the matching type, so the
    /// lookups in PlayTipSound find an entry.
    /// </summary>
    private Dictionary<int, string> mdata_dic0 = new Dictionary<int, string>();

    private Dictionary<int, string> mdata_dic1 = new Dictionary<int, string>();

    private Dictionary<int, string> mdata_dic2 = new Dictionary<int, string>();

    /// <summary>
    /// Physics balls cloned by Init0; only play type 0 uses them.
    /// </summary>
    private List<GameObject> mBalls = new List<GameObject>();

    /// <summary>
    /// Draggable pieces in the same order as the bar slots while the round runs; the TCorrect
    /// coroutines re-sort this list by height.
    /// </summary>
    private List<KnowInOutSideSelect> mSelects = new List<KnowInOutSideSelect>();

    /// <summary>
    /// Piece being dragged, or null when none; set on press in Update and cleared by UpdateN on
    /// release.
    /// </summary>
    private KnowInOutSideSelect mCurentSelect;

    /// <summary>
    /// Offset from the pointer to the grabbed piece, kept so the piece does not jump to the pointer
    /// when the drag starts.
    /// </summary>
    private Vector3 temp_select = Vector3.zero;

    /// <summary>
    /// 0, 1 or 2, chosen in Init. It selects the id list, scene prefab, piece prefab prefix, tip
    /// clips, release handler and success coroutine.
    /// </summary>
    private int mdata_playtype;

    /// <summary>
    /// Gates all input in Update. It becomes true only after an intro coroutine finishes, and is
    /// turned off while the OK press is judged and once the round is won.
    /// </summary>
    private bool updata;

    private bool can_click_ok;

    private bool can_click_tip;

    /// <summary>
    /// Picks one piece that is not yet where it belongs and plays a spoken hint telling the player
    /// where to drag it. The tip button, a wrong drop and the end of each intro all call it.
    /// </summary>
    public void PlayTipSound()
    {
        // The three maps are filled together the first time this runs; checking only dic0 is
        // enough because they are never filled separately.
        if (mdata_dic0.Count == 0)
        {
            mdata_dic0.Add(1, "熊");
            mdata_dic0.Add(2, "小鸡");
            mdata_dic0.Add(5, "鹅");
            mdata_dic0.Add(6, "马");
            mdata_dic0.Add(14, "老虎");
            mdata_dic1.Add(2, "公鸡");
            mdata_dic1.Add(3, "奶牛");
            mdata_dic1.Add(6, "马");
            mdata_dic1.Add(9, "猪");
            mdata_dic1.Add(12, "羊");
            mdata_dic2.Add(0, "橘子");
            mdata_dic2.Add(1, "火龙果");
            mdata_dic2.Add(2, "梨");
            mdata_dic2.Add(3, "柠檬");
            mdata_dic2.Add(4, "苹果");
            mdata_dic2.Add(5, "桃子");
        }
        // list holds the ids of misplaced pieces and list2, at the same index, the side each must
        // go to: -1 for inside, 1 for outside. For example, if id 6 is an inside target still
        // sitting in the bar (state 0), list gets 6 and list2 gets -1.
        List<int> list = new List<int>();
        List<int> list2 = new List<int>();
        for (int i = 0; i < mSelects.Count; i++)
        {
            // An inside target is misplaced unless its state is -1, and every other piece unless
            // its state is 1, so pieces never dropped (state 0) are always listed.
            if (mdata_ids_inside.Contains(mSelects[i].mdata_id))
            {
                if (mSelects[i].mdata_inoutside != -1)
                {
                    list.Add(mSelects[i].mdata_id);
                    list2.Add(-1);
                }
            }
            else if (mSelects[i].mdata_inoutside != 1)
            {
                list.Add(mSelects[i].mdata_id);
                list2.Add(1);
            }
        }
        switch (mdata_playtype)
        {
            case 0:
                // When every piece is already placed correctly the list is empty and no hint
                // plays.
                if (0 < list.Count)
                {
                    // Range(0, 1000) gives 0..999, so with 3 candidates index 0 comes up 334 times
                    // in 1000 and indexes 1 and 2 come up 333 times each.
                    int index = UnityEngine.Random.Range(0, 1000) % list.Count;
                    Debug.Log("把" + MDefine.GetAnimalNameByID_CH(list[index]) + ((list2[index] != -1) ? "放在外面" : "放在里面"));
                    // Id 14 has one full-sentence clip. Every other id is spoken as three clips
                    // played in sequence (a lead-in, the name from mdata_dic0, then the
                    // direction), each with the value 1f.
                    if (list[index] == 14)
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb(((list2[index] != -1) ? "把老虎拖到波波池外面吧" : "把老虎拖到波波池里面吧") + ApkInfo.GetTipsLastName(), 1f, true);
                    }
                    else
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipListDefaultAb(new List<string>
				{
					"把" + ApkInfo.GetTipsLastName(),
					mdata_dic0[list[index]] + ApkInfo.GetTipsLastName(),
					((list2[index] != -1) ? "拖到波波池外面吧" : "拖到波波池里面吧") + ApkInfo.GetTipsLastName()
				}, new List<float>
				{
					1f,
					1f,
					1f
				}, true);
                    }
                }
                break;
            case 1:
                if (0 < list.Count)
                {
                    int index2 = UnityEngine.Random.Range(0, 1000) % list.Count;
                    Debug.Log("把" + MDefine.GetAnimalNameByID_CH(list[index2]) + ((list2[index2] != -1) ? "放在外面" : "放在里面"));
                    // Same pattern for the farm scene: id 12 has its own full-sentence clip and
                    // the rest are built from mdata_dic1.
                    if (list[index2] == 12)
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb(((list2[index2] != -1) ? "把羊拖到围栏外面吧" : "把羊拖到围栏里面吧") + ApkInfo.GetTipsLastName(), 1f, true);
                    }
                    else
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipListDefaultAb(new List<string>
				{
					"把" + ApkInfo.GetTipsLastName(),
					mdata_dic1[list[index2]] + ApkInfo.GetTipsLastName(),
					((list2[index2] != -1) ? "拖到围栏外面吧" : "拖到围栏里面吧") + ApkInfo.GetTipsLastName()
				}, new List<float>
				{
					1f,
					1f,
					1f
				}, true);
                    }
                }
                break;
            case 2:
                if (0 < list.Count)
                {
                    int index3 = UnityEngine.Random.Range(0, 1000) % list.Count;
                    // For the shop scene the log takes the name from mdata_dic2 rather than from
                    // MDefine.
                    Debug.Log("把" + mdata_dic2[list[index3]] + ((list2[index3] != -1) ? "放在外面" : "放在里面"));
                    // Same pattern for the shop scene: id 4 has its own full-sentence clip and the
                    // rest are built from mdata_dic2.
                    if (list[index3] == 4)
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb(((list2[index3] != -1) ? "把苹果拖到篮子外面吧" : "把苹果拖到篮子里面吧") + ApkInfo.GetTipsLastName(), 1f, true);
                    }
                    else
                    {
                        KnowInOutSideCtl.instance.mSound.PlayTipListDefaultAb(new List<string>
				{
					"把" + ApkInfo.GetTipsLastName(),
					mdata_dic2[list[index3]] + ApkInfo.GetTipsLastName(),
					((list2[index3] != -1) ? "拖到篮子外面吧" : "拖到篮子里面吧") + ApkInfo.GetTipsLastName()
				}, new List<float>
				{
					1f,
					1f,
					1f
				}, true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Per-frame drag and drop. A press picks a piece, a held button moves it, and the release
    /// hands it to the play type's UpdateN handler.
    /// </summary>
    private void Update()
    {
        if (!updata)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Cleared first so that a press which hits no piece leaves nothing to drag or release.
            mCurentSelect = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Casts 100 units from the pointer and takes the first hit whose collider's parent
            // carries KnowInOutSideSelect. RaycastAll does not sort its hits, so if two pieces
            // overlap, either one may be picked.
            RaycastHit[] array = Physics.RaycastAll(ray, 100f);
            RaycastHit[] array2 = array;
            foreach (RaycastHit raycastHit in array2)
            {
                mCurentSelect = raycastHit.collider.gameObject.transform.parent.GetComponent<KnowInOutSideSelect>();
                if (!(null == mCurentSelect))
                {
                    KnowInOutSideCtl.instance.mSound.PlayShort("select0", 1f);
                    // Moving the piece to the last sibling makes uGUI draw it above the other
                    // pieces while it is dragged.
                    mCurentSelect.transform.SetAsLastSibling();
                    // Example: piece at (100, -370) and pointer at (90, -360) give an offset of
                    // (10, -10), which is added back on every frame of the drag.
                    temp_select = mCurentSelect.transform.localPosition - Common.getMouseLocalPos(base.transform);
                    break;
                }
            }
        }
        else if (null != mCurentSelect && Input.GetMouseButton(0))
        {
            mCurentSelect.transform.localPosition = Common.getMouseLocalPos(base.transform) + temp_select;
        }
        else if (null != mCurentSelect && Input.GetMouseButtonUp(0))
        {
            switch (mdata_playtype)
            {
                case 0:
                    Update0();
                    break;
                case 1:
                    Update1();
                    break;
                case 2:
                    Update2();
                    break;
            }
        }
    }

    /// <summary>
    /// Judges the drop for play type 0. Update1 and Update2 repeat this logic exactly and differ
    /// only in which success coroutine they start.
    /// </summary>
    private void Update0()
    {
        // The ray runs from the camera through the piece's world position, so the side is decided
        // by whichever named collider lies behind the piece's centre, not behind the pointer.
        Ray ray = new Ray(Camera.main.transform.position, mCurentSelect.transform.position - Camera.main.transform.position);
        RaycastHit[] array = Physics.RaycastAll(ray, 100f);
        // Reset to 0 first so that a drop over neither named collider counts as unplaced.
        mCurentSelect.mdata_inoutside = 0;
        RaycastHit[] array2 = array;
        // The first hit named "inside" or "outside" decides the state. RaycastAll returns hits in
        // no set order, so which one wins when both lie on the ray depends on that order.
        foreach (RaycastHit raycastHit in array2)
        {
            if (raycastHit.collider.gameObject.name.Equals("inside"))
            {
                mCurentSelect.mdata_inoutside = -1;
                break;
            }
            if (raycastHit.collider.gameObject.name.Equals("outside"))
            {
                mCurentSelect.mdata_inoutside = 1;
                break;
            }
        }
        // An unplaced drop sends the piece back through ResetPos, with no sound and no error
        // counted.
        if (mCurentSelect.mdata_inoutside == 0)
        {
            mCurentSelect.ResetPos();
        }
        else
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("select1", 1f);
            // The board is correct only when every piece is at -1 with an inside id or at 1 with
            // an outside id. Any piece still at 0 fails the check, so all four must be placed.
            bool flag2 = true;
            for (int j = 0; j < mSelects.Count; j++)
            {
                if (mSelects[j].mdata_inoutside == -1)
                {
                    if (!mdata_ids_inside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else if (mSelects[j].mdata_inoutside == 1)
                {
                    if (!mdata_ids_outside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else
                {
                    flag2 = false;
                    break;
                }
            }
            if (flag2)
            {
                Debug.Log("正确");
                StartCoroutine(TCorrect0());
            }
            else
            {
                // A drop that puts this piece on the wrong side counts one error and plays a hint.
                bool flag4 = (mCurentSelect.mdata_inoutside == -1) == mdata_ids_inside.Contains(mCurentSelect.mdata_id);
                // Example: an inside-target id dropped outside gives (false == true), which is
                // false, so one error is counted and a hint plays. The same id dropped inside
                // gives (true == true) and nothing is counted.
                if (!flag4)
                {
                    GlobalParam.AddQuesError();
                    PlayTipSound();
                }
                // When all pieces are placed but the board is still wrong, the retry clip plays.
                // This can happen on a correct drop, or right after the hint from a wrong one.
                bool flag3 = true;
                for (int k = 0; k < mSelects.Count; k++)
                {
                    if (mSelects[k].mdata_inoutside == 0)
                    {
                        flag3 = false;
                        break;
                    }
                }
                if (flag3)
                {
                    KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("相信自己再试试吧" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
        }
        // Ends the drag whatever the outcome, so the next press must pick a piece again.
        mCurentSelect = null;
    }

    /// <summary>
    /// Same drop judging as Update0, but success starts TCorrect1.
    /// </summary>
    private void Update1()
    {
        Ray ray = new Ray(Camera.main.transform.position, mCurentSelect.transform.position - Camera.main.transform.position);
        RaycastHit[] array = Physics.RaycastAll(ray, 100f);
        mCurentSelect.mdata_inoutside = 0;
        RaycastHit[] array2 = array;
        foreach (RaycastHit raycastHit in array2)
        {
            if (raycastHit.collider.gameObject.name.Equals("inside"))
            {
                mCurentSelect.mdata_inoutside = -1;
                break;
            }
            if (raycastHit.collider.gameObject.name.Equals("outside"))
            {
                mCurentSelect.mdata_inoutside = 1;
                break;
            }
        }
        if (mCurentSelect.mdata_inoutside == 0)
        {
            mCurentSelect.ResetPos();
        }
        else
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("select1", 1f);
            bool flag2 = true;
            for (int j = 0; j < mSelects.Count; j++)
            {
                if (mSelects[j].mdata_inoutside == -1)
                {
                    if (!mdata_ids_inside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else if (mSelects[j].mdata_inoutside == 1)
                {
                    if (!mdata_ids_outside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else
                {
                    flag2 = false;
                    break;
                }
            }
            if (flag2)
            {
                Debug.Log("正确");
                StartCoroutine(TCorrect1());
            }
            else
            {
                bool flag4 = (mCurentSelect.mdata_inoutside == -1) == mdata_ids_inside.Contains(mCurentSelect.mdata_id);
                if (!flag4)
                {
                    GlobalParam.AddQuesError();
                    PlayTipSound();
                }
                bool flag3 = true;
                for (int k = 0; k < mSelects.Count; k++)
                {
                    if (mSelects[k].mdata_inoutside == 0)
                    {
                        flag3 = false;
                        break;
                    }
                }
                if (flag3)
                {
                    KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("相信自己再试试吧" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
        }
        mCurentSelect = null;
    }

    /// <summary>
    /// Same drop judging as Update0, but success starts TCorrect2.
    /// </summary>
    private void Update2()
    {
        Ray ray = new Ray(Camera.main.transform.position, mCurentSelect.transform.position - Camera.main.transform.position);
        RaycastHit[] array = Physics.RaycastAll(ray, 100f);
        mCurentSelect.mdata_inoutside = 0;
        RaycastHit[] array2 = array;
        foreach (RaycastHit raycastHit in array2)
        {
            if (raycastHit.collider.gameObject.name.Equals("inside"))
            {
                mCurentSelect.mdata_inoutside = -1;
                break;
            }
            if (raycastHit.collider.gameObject.name.Equals("outside"))
            {
                mCurentSelect.mdata_inoutside = 1;
                break;
            }
        }
        if (mCurentSelect.mdata_inoutside == 0)
        {
            mCurentSelect.ResetPos();
        }
        else
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("select1", 1f);
            bool flag2 = true;
            for (int j = 0; j < mSelects.Count; j++)
            {
                if (mSelects[j].mdata_inoutside == -1)
                {
                    if (!mdata_ids_inside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else if (mSelects[j].mdata_inoutside == 1)
                {
                    if (!mdata_ids_outside.Contains(mSelects[j].mdata_id))
                    {
                        flag2 = false;
                        break;
                    }
                }
                else
                {
                    flag2 = false;
                    break;
                }
            }
            if (flag2)
            {
                Debug.Log("正确");
                StartCoroutine(TCorrect2());
            }
            else
            {
                bool flag4 = (mCurentSelect.mdata_inoutside == -1) == mdata_ids_inside.Contains(mCurentSelect.mdata_id);
                if (!flag4)
                {
                    GlobalParam.AddQuesError();
                    PlayTipSound();
                }
                bool flag3 = true;
                for (int k = 0; k < mSelects.Count; k++)
                {
                    if (mSelects[k].mdata_inoutside == 0)
                    {
                        flag3 = false;
                        break;
                    }
                }
                if (flag3)
                {
                    KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("相信自己再试试吧" + ApkInfo.GetTipsLastName(), 1f, false);
                }
            }
        }
        mCurentSelect = null;
    }

    /// <summary>
    /// Slides the OK button in or out. The button is built and its press and release handlers are
    /// wired only on the first call.
    /// </summary>
    public void ShowOKBtn(bool isShow)
    {
        if (null == mOK)
        {
            mOK = UguiMaker.newImage("mOK", base.transform, "knowinoutside_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK.gameObject).onDown = OnClkDown;
            EventTriggerListener.Get(mOK.gameObject).onUp = OnClkUp;
        }
        // The sprite is reset to the up state because a press that never released could have left
        // it showing the down sprite.
        mOK.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn(isShow));
    }

    /// <summary>
    /// The down sprite and sound always apply; can_click_ok only decides whether the object name is
    /// logged.
    /// </summary>
    public void OnClkDown(GameObject go)
    {
        if (!can_click_ok)
        {
            Debug.Log(go.name);
        }
        mOK.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_ok_down");
        KnowInOutSideCtl.instance.mSound.PlayShort("button_down", 1f);
    }

    /// <summary>
    /// A release does something only while can_click_ok is true, which TShowOKBtn sets on show and
    /// TOnClkUp clears while it judges.
    /// </summary>
    public void OnClkUp(GameObject go)
    {
        if (can_click_ok)
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("button_up", 1f);
            mOK.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_ok_up");
            // Started by name, so StopCoroutine("TOnClkUp") could stop it.
            StartCoroutine("TOnClkUp");
        }
    }

    /// <summary>
    /// Judges the board when OK is pressed, using the same rule as the drop handlers.
    /// </summary>
    private IEnumerator TOnClkUp()
    {
        // Both flags are turned off first so that no drag or second press can change the board
        // while it is judged.
        can_click_ok = false;
        updata = false;
        bool correct = true;
        for (int j = 0; j < mSelects.Count; j++)
        {
            if (mSelects[j].mdata_inoutside == -1)
            {
                if (!mdata_ids_inside.Contains(mSelects[j].mdata_id))
                {
                    correct = false;
                    break;
                }
            }
            else if (mSelects[j].mdata_inoutside == 1)
            {
                if (!mdata_ids_outside.Contains(mSelects[j].mdata_id))
                {
                    correct = false;
                    break;
                }
            }
            else
            {
                correct = false;
                break;
            }
        }
        // On a correct board the flags stay off, leaving the board and button locked. This path
        // adds a star and plays the effect but starts no TCorrect coroutine.
        if (correct)
        {
            GlobalParam.AddQuesCorrect();
            TopTitleCtl.instance.AddStar();
            if (null == mFxStar)
            {
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, mOK.transform, "mFxStar");
            }
            mFxStar.Play();
            KnowInOutSideCtl.instance.mSound.PlayShort("正确按钮喷发星星", 1f);
            yield return new WaitForSeconds(1f);
            yield break;
        }
        // A wrong board counts an error and turns dragging and the OK button back on so the player
        // can keep going.
        GlobalParam.AddQuesError();
        KnowInOutSideCtl.instance.mSound.PlayShort("按钮点击错误", 1f);
        can_click_ok = true;
        updata = true;
    }

    /// <summary>
    /// Slides the OK button between (500, -500) and (500, -330). Each step waits 0.01 s or more and
    /// adds 0.08 to i, so a slide takes 13 steps (i = 0, 0.08 … 0.96) followed by a snap to the end
    /// point.
    /// </summary>
    private IEnumerator TShowOKBtn(bool isShow)
    {
        Vector3 pos0 = new Vector3(500f, -500f, 0f);
        Vector3 pos1 = new Vector3(500f, -330f, 0f);
        if (isShow)
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("素材出现通用音效", 1f);
            // Showing enables the OK press; hiding does not turn it off.
            can_click_ok = true;
            float i = 0f;
            while (i < 1f)
            {
                // sin(π/2·i) eases out: it starts fast and slows near pos1.
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin((float)Math.PI / 2f * i));
                yield return new WaitForSeconds(0.01f);
                i += 0.08f;
            }
            mOK.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("素材出去通用", 1f);
            float i = 0f;
            while (i < 1f)
            {
                // Adding π/2 makes the factor cos(π/2·i), which runs from 1 down toward 0, so the
                // button moves from pos1 back to pos0.
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin((float)Math.PI / 2f * i + (float)Math.PI / 2f));
                yield return new WaitForSeconds(0.01f);
                i += 0.08f;
            }
            mOK.rectTransform.anchoredPosition3D = pos0;
        }
    }

    /// <summary>
    /// Tip-button counterpart of ShowOKBtn; its release replays PlayTipSound instead of judging the
    /// board.
    /// </summary>
    public void ShowTipBtn(bool isShow)
    {
        if (null == mTip)
        {
            mTip = UguiMaker.newImage("mTip", base.transform, "knowinoutside_sprite", "btn_tip_up", true);
            EventTriggerListener.Get(mTip.gameObject).onDown = OnClkTipDown;
            EventTriggerListener.Get(mTip.gameObject).onUp = OnClkTipUp;
        }
        mTip.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_tip_up");
        StartCoroutine(TShowTipBtn(isShow));
    }

    /// <summary>
    /// Like OnClkDown, the down visuals always apply; can_click_tip only decides whether the name
    /// is logged.
    /// </summary>
    public void OnClkTipDown(GameObject go)
    {
        if (!can_click_tip)
        {
            Debug.Log(go.name);
        }
        mTip.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_tip_down");
        KnowInOutSideCtl.instance.mSound.PlayShort("button_down", 1f);
    }

    public void OnClkTipUp(GameObject go)
    {
        if (can_click_tip)
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("button_up", 1f);
            mTip.sprite = ResManager.GetSprite("knowinoutside_sprite", "btn_tip_up");
            PlayTipSound();
        }
    }

    /// <summary>
    /// Same 13-step ease as TShowOKBtn, between y = -500 and y = -300 at x = Common.gWidth * 0.5 -
    /// 100.
    /// </summary>
    private IEnumerator TShowTipBtn(bool isShow)
    {
        Vector3 pos = new Vector3(Common.gWidth * 0.5f - 100f, -500f, 0f);
        Vector3 pos2 = new Vector3(pos.x, -300f, 0f);
        if (isShow)
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("素材出现通用音效", 1f);
            can_click_tip = true;
            float i = 0f;
            while (i < 1f)
            {
                mTip.rectTransform.anchoredPosition3D = Vector3.Lerp(pos, pos2, Mathf.Sin((float)Math.PI / 2f * i));
                yield return new WaitForSeconds(0.01f);
                i += 0.08f;
            }
            mTip.rectTransform.anchoredPosition3D = pos2;
        }
        else
        {
            KnowInOutSideCtl.instance.mSound.PlayShort("素材出去通用", 1f);
            float i = 0f;
            while (i < 1f)
            {
                mTip.rectTransform.anchoredPosition3D = Vector3.Lerp(pos, pos2, Mathf.Sin((float)Math.PI / 2f * i + (float)Math.PI / 2f));
                yield return new WaitForSeconds(0.01f);
                i += 0.08f;
            }
            mTip.rectTransform.anchoredPosition3D = pos;
        }
    }

    /// <summary>
    /// Plays the cannon sound and places the effect_correct particle object at (0, -500) under this
    /// transform before playing it.
    /// </summary>
    public void PlayEffect()
    {
        KnowInOutSideCtl.instance.mSound.PlayShortDefaultAb("礼炮", 1f);
        ParticleSystem component = ResManager.GetPrefab("effect_lihua", "effect_correct").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(component.gameObject, base.transform, "effect_correct", new Vector3(0f, -500f, 0f));
        component.Play();
    }

    /// <summary>
    /// Slides the bar 500 units down from wherever it is now, using the same 13-step sin ease as
    /// the buttons.
    /// </summary>
    private IEnumerator THideSelectBg()
    {
        Vector3 pos0 = mBgSelect.transform.localPosition;
        Vector3 pos1 = pos0 + new Vector3(0f, -500f, 0f);
        float i = 0f;
        while (i < 1f)
        {
            mBgSelect.transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin((float)Math.PI / 2f * i));
            yield return new WaitForSeconds(0.01f);
            i += 0.08f;
        }
    }

    /// <summary>
    /// Sets up a round and must run before Begin, since Begin and every later step read
    /// mdata_playtype and the two target lists. The target lists are only appended to here, so they
    /// must be empty when Init runs.
    /// </summary>
    public void Init()
    {
        // Range(0, 1000) % 3 gives each of the three play types (0, 1 or 2) close to equal odds.
        mdata_playtype = UnityEngine.Random.Range(0, 1000) % 3;
        List<int> list = null;
        switch (mdata_playtype)
        {
            case 0:
                {
                    List<int> list3 = new List<int>();
                    list3.Add(1);
                    list3.Add(2);
                    list3.Add(5);
                    list3.Add(6);
                    list3.Add(14);
                    // Each play type offers five ids, but only the first four entries of the
                    // BreakRank result are used below.
                    list = Common.BreakRank(list3);
                    break;
                }
            case 1:
                {
                    List<int> list3 = new List<int>();
                    list3.Add(2);
                    list3.Add(3);
                    list3.Add(6);
                    list3.Add(9);
                    list3.Add(12);
                    list = Common.BreakRank(list3);
                    break;
                }
            case 2:
                {
                    List<int> list3 = new List<int>();
                    list3.Add(1);
                    list3.Add(2);
                    list3.Add(3);
                    list3.Add(4);
                    list3.Add(5);
                    list = Common.BreakRank(list3);
                    break;
                }
        }
        int num = 4;
        // num2 is 1, 2 or 3. Example: a draw of 500 gives 500 % 3 = 2, so num2 = 3; the first
        // three ids go inside and the fourth goes outside, which keeps at least one piece on each
        // side.
        int num2 = UnityEngine.Random.Range(0, 1000) % (num - 1) + 1;
        for (int i = 0; i < num; i++)
        {
            if (i < num2)
            {
                mdata_ids_inside.Add(list[i]);
            }
            else
            {
                mdata_ids_outside.Add(list[i]);
            }
        }
        // Background is sized 1734 by 960, then the scene for the play type is built on top of it.
        mBg = UguiMaker.newRawImage("mBg", base.transform, "knowinoutside_texture", "bg3-" + mdata_playtype);
        mBg.rectTransform.sizeDelta = new Vector2(1734f, 960f);
        switch (mdata_playtype)
        {
            case 0:
                Init0();
                break;
            case 1:
                Init1();
                break;
            case 2:
                Init2();
                break;
        }
    }

    /// <summary>
    /// Starts the intro coroutine for the play type chosen in Init, by name.
    /// </summary>
    public void Begin()
    {
        switch (mdata_playtype)
        {
            case 0:
                StartCoroutine("TBegin0");
                break;
            case 1:
                StartCoroutine("TBegin1");
                break;
            case 2:
                StartCoroutine("TBegin2");
                break;
        }
    }

    /// <summary>
    /// Builds the ball-pit scene and clones 51 balls from the template "ball/0". The clones start
    /// with their Rigidbody kinematic, as copied from the template, until TBegin0 releases them.
    /// </summary>
    public void Init0()
    {
        GameObject gameObject = UguiMaker.InitGameObj(ResManager.GetPrefab("knowinoutside_prefab", "BoomSpace"), base.transform, "BoomSpace", new Vector2(-174.7f, 37f));
        gameObject.gameObject.SetActive(true);
        GameObject gameObject2 = gameObject.transform.Find("ball/0").gameObject;
        Transform parent = gameObject.transform.Find("ball");
        // num / 3 is 17, so clones 0–16 use ball0, 17–33 use ball1 and 34–50 use ball2, giving 17
        // of each.
        int num = 51;
        for (int i = 0; i < num; i++)
        {
            GameObject gameObject3 = UnityEngine.Object.Instantiate(gameObject2);
            mBalls.Add(gameObject3);
            // Clones are named 1 to 51, placed at random x in -223..198 and y in -145..161, and
            // scaled 1.5.
            UguiMaker.InitGameObj(gameObject3, parent, (i + 1).ToString(), new Vector3(UnityEngine.Random.Range(-223, 199), UnityEngine.Random.Range(-145, 162), UnityEngine.Random.Range(0, -100)), new Vector3(1.5f, 1.5f, 1f));
            if (i < num / 3)
            {
                gameObject3.GetComponent<Image>().sprite = ResManager.GetSprite("knowinoutside_sprite", "ball0");
            }
            else if (i < num / 3 * 2)
            {
                gameObject3.GetComponent<Image>().sprite = ResManager.GetSprite("knowinoutside_sprite", "ball1");
            }
            else
            {
                gameObject3.GetComponent<Image>().sprite = ResManager.GetSprite("knowinoutside_sprite", "ball2");
            }
        }
    }

    /// <summary>
    /// Intro for the ball-pit scene: it drops the balls, then builds the piece bar and enables
    /// play. TBegin1 and TBegin2 repeat the bar part without the balls.
    /// </summary>
    private IEnumerator TBegin0()
    {
        yield return new WaitForSeconds(1f);
        for (int h = 0; h < mBalls.Count; h++)
        {
            // Turning off isKinematic hands the balls to physics one second after Begin, so they
            // fall into the pit; the 2 s wait that follows lets them settle before the pieces
            // appear.
            mBalls[h].GetComponent<Rigidbody>().isKinematic = false;
        }
        yield return new WaitForSeconds(2f);
        List<int> all_ids = new List<int>();
        for (int j = 0; j < mdata_ids_inside.Count; j++)
        {
            all_ids.Add(mdata_ids_inside[j]);
        }
        for (int k = 0; k < mdata_ids_outside.Count; k++)
        {
            all_ids.Add(mdata_ids_outside[k]);
        }
        // All four ids, inside and outside targets together, go through BreakRank once more before
        // they are laid out in the bar.
        all_ids = Common.BreakRank(all_ids);
        float width = 200f;
        // The bar is 200 units per piece and its left edge sits 50 units right of -gWidth/2. With
        // 4 ids its centre x is -gWidth/2 + 450, and it slides from y = -500 up to y = -320.
        Vector3 pos_center_down = new Vector3(Common.gWidth * -0.5f + all_ids.Count * width * 0.5f + 50f, -500f, 0f);
        Vector3 pos_center_up = new Vector3(pos_center_down.x, -320f, 0f);
        List<Vector3> poss_select_down = new List<Vector3>();
        List<Vector3> poss_select_up = new List<Vector3>();
        for (int l = 0; l < all_ids.Count; l++)
        {
            // Slots are spaced 200 apart around the bar centre; with 4 ids the offsets are -300,
            // -100, 100 and 300. Pieces sit 50 below the bar, moving from y = -550 to y = -370.
            poss_select_down.Add(new Vector3((all_ids.Count - 1) * width * -0.5f + width * l + pos_center_down.x, pos_center_down.y - 50f, 0f));
            poss_select_up.Add(new Vector3(poss_select_down[poss_select_down.Count - 1].x, pos_center_up.y - 50f, 0f));
        }
        mBgSelect = UguiMaker.newImage("mBgSelect", base.transform, "knowinoutside_sprite", "bgselect");
        mBgSelect.type = Image.Type.Sliced;
        mBgSelect.rectTransform.sizeDelta = new Vector2(all_ids.Count * width, 130f);
        for (int m = 0; m < all_ids.Count; m++)
        {
            // Prefabs are found by the prefix "aSelectanimal" plus the id, and mSelects is filled
            // in all_ids order, so index n of mSelects matches slot n.
            KnowInOutSideSelect component = ResManager.GetPrefab("knowinoutside_prefab", "aSelectanimal" + all_ids[m]).GetComponent<KnowInOutSideSelect>();
            // Parked far off screen at 9999 until the first step of the slide moves each piece to
            // its slot.
            UguiMaker.InitGameObj(component.gameObject, base.transform, "SelectAnimal" + all_ids[m], new Vector3(9999f, 9999f, 0f));
            mSelects.Add(component);
        }
        float i;
        // Steps of 0.05 give 20 steps, each waiting 0.01 s or more, before the snap below.
        for (i = 0f; i < 1f; i += 0.05f)
        {
            mBgSelect.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_center_down, pos_center_up, i);
            for (int n = 0; n < mSelects.Count; n++)
            {
                mSelects[n].transform.localPosition = Vector3.Lerp(poss_select_down[n], poss_select_up[n], i);
            }
            yield return new WaitForSeconds(0.01f);
        }
        mBgSelect.rectTransform.anchoredPosition3D = pos_center_up;
        // Each piece's final slot is stored in mResetPos here, after the slide, so it reflects the
        // real home position in the bar.
        for (int num = 0; num < mSelects.Count; num++)
        {
            mSelects[num].transform.localPosition = poss_select_up[num];
            mSelects[num].mResetPos = mSelects[num].transform.localPosition;
        }
        // The first hint plays and dragging turns on only once the layout is complete; until then
        // updata is false and Update ignores input.
        PlayTipSound();
        updata = true;
    }

    /// <summary>
    /// Win sequence for the ball-pit scene. It locks input, plays the praise clip and the effect,
    /// hides the bar, records the correct answer and a star, then shows game over after 5 s.
    /// </summary>
    private IEnumerator TCorrect0()
    {
        updata = false;
        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("真棒看来你分清了里外" + ApkInfo.GetTipsLastName(), 1f, false);
        PlayEffect();
        StartCoroutine("THideSelectBg");
        GlobalParam.AddQuesCorrect();
        TopTitleCtl.instance.AddStar();
        // Sorts higher pieces first. The comparer never returns 0, so pieces at equal height come
        // out in either order.
        mSelects.Sort(delegate (KnowInOutSideSelect x, KnowInOutSideSelect y)
        {
            if (x.transform.localPosition.y > y.transform.localPosition.y)
            {
                return -1;
            }
            return 1;
        });
        // Re-adding pieces to the end in that order makes lower pieces draw over higher ones.
        for (int j = 0; j < mSelects.Count; j++)
        {
            mSelects[j].transform.SetAsLastSibling();
        }
        for (int j = 0; j < mSelects.Count; j++)
        {
            mSelects[j].ShowAnimal(true);
            mSelects[j].StandBoxBig();
            mSelects[j].PlayHappy();
            mSelects[j].ShowShadow(true);
        }
        yield return new WaitForSeconds(5f);
        GameOverCtl.GetInstance().Show(2, KnowInOutSideCtl.instance.Reset);
    }

    /// <summary>
    /// Builds the farm scene from its prefab at the origin; it has no balls and no physics step.
    /// </summary>
    public void Init1()
    {
        GameObject gameObject = UguiMaker.InitGameObj(ResManager.GetPrefab("knowinoutside_prefab", "farm"), base.transform, "farm", new Vector3(-0, 0));
        gameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Farm intro: the same bar layout and timing as TBegin0, without the ball drop, using
    /// "bSelectAnimal" prefabs.
    /// </summary>
    private IEnumerator TBegin1()
    {
        List<int> all_ids = new List<int>();
        for (int h = 0; h < mdata_ids_inside.Count; h++)
        {
            all_ids.Add(mdata_ids_inside[h]);
        }
        for (int j = 0; j < mdata_ids_outside.Count; j++)
        {
            all_ids.Add(mdata_ids_outside[j]);
        }
        all_ids = Common.BreakRank(all_ids);
        float width = 200f;
        Vector3 pos_center_down = new Vector3(Common.gWidth * -0.5f + all_ids.Count * width * 0.5f + 50f, -500f, 0f);
        Vector3 pos_center_up = new Vector3(pos_center_down.x, -320f, 0f);
        List<Vector3> poss_select_down = new List<Vector3>();
        List<Vector3> poss_select_up = new List<Vector3>();
        for (int k = 0; k < all_ids.Count; k++)
        {
            poss_select_down.Add(new Vector3((all_ids.Count - 1) * width * -0.5f + width * k + pos_center_down.x, pos_center_down.y - 50f, 0f));
            poss_select_up.Add(new Vector3(poss_select_down[poss_select_down.Count - 1].x, pos_center_up.y - 50f, 0f));
        }
        mBgSelect = UguiMaker.newImage("mBgSelect", base.transform, "knowinoutside_sprite", "bgselect");
        mBgSelect.type = Image.Type.Sliced;
        mBgSelect.rectTransform.sizeDelta = new Vector2(all_ids.Count * width, 130f);
        for (int l = 0; l < all_ids.Count; l++)
        {
            KnowInOutSideSelect component = ResManager.GetPrefab("knowinoutside_prefab", "bSelectAnimal" + all_ids[l]).GetComponent<KnowInOutSideSelect>();
            UguiMaker.InitGameObj(component.gameObject, base.transform, "SelectAnimal" + all_ids[l], new Vector3(9999f, 9999f, 0f));
            mSelects.Add(component);
        }
        float i;
        for (i = 0f; i < 1f; i += 0.05f)
        {
            mBgSelect.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_center_down, pos_center_up, i);
            for (int m = 0; m < mSelects.Count; m++)
            {
                mSelects[m].transform.localPosition = Vector3.Lerp(poss_select_down[m], poss_select_up[m], i);
            }
            yield return new WaitForSeconds(0.01f);
        }
        mBgSelect.rectTransform.anchoredPosition3D = pos_center_up;
        for (int num = 0; num < mSelects.Count; num++)
        {
            mSelects[num].transform.localPosition = poss_select_up[num];
            mSelects[num].mResetPos = mSelects[num].transform.localPosition;
        }
        PlayTipSound();
        updata = true;
    }

    /// <summary>
    /// Win sequence for the farm scene, like TCorrect0 but without StandBoxBig. It moves the inside
    /// pieces into the scene first.
    /// </summary>
    private IEnumerator TCorrect1()
    {
        updata = false;
        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("真棒看来你分清了里外" + ApkInfo.GetTipsLastName(), 1f, false);
        PlayEffect();
        StartCoroutine("THideSelectBg");
        GlobalParam.AddQuesCorrect();
        TopTitleCtl.instance.AddStar();
        for (int j = 0; j < mSelects.Count; j++)
        {
            if (mdata_ids_inside.Contains(mSelects[j].mdata_id))
            {
                // SetParent with one argument keeps each piece's world position, so an inside
                // piece stays where it was dropped but is now drawn within "farm/space".
                mSelects[j].transform.SetParent(base.transform.Find("farm/space"));
            }
        }
        mSelects.Sort(delegate (KnowInOutSideSelect x, KnowInOutSideSelect y)
        {
            if (x.transform.localPosition.y > y.transform.localPosition.y)
            {
                return -1;
            }
            return 1;
        });
        for (int k = 0; k < mSelects.Count; k++)
        {
            mSelects[k].transform.SetAsLastSibling();
        }
        for (int k = 0; k < mSelects.Count; k++)
        {
            mSelects[k].ShowAnimal(true);
            mSelects[k].PlayHappy();
            mSelects[k].ShowShadow(true);
        }
        yield return new WaitForSeconds(5f);
        GameOverCtl.GetInstance().Show(2, KnowInOutSideCtl.instance.Reset);
    }

    /// <summary>
    /// Builds the shop scene from its prefab at the origin.
    /// </summary>
    public void Init2()
    {
        GameObject gameObject = UguiMaker.InitGameObj(ResManager.GetPrefab("knowinoutside_prefab", "shopping"), base.transform, "shopping", new Vector3(-0, 0));
        gameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shop intro: the same bar layout as TBegin1, using "cSelectAnimal" prefabs and a while loop
    /// for the 20-step slide.
    /// </summary>
    private IEnumerator TBegin2()
    {
        List<int> all_ids = new List<int>();
        for (int h = 0; h < mdata_ids_inside.Count; h++)
        {
            all_ids.Add(mdata_ids_inside[h]);
        }
        for (int k = 0; k < mdata_ids_outside.Count; k++)
        {
            all_ids.Add(mdata_ids_outside[k]);
        }
        all_ids = Common.BreakRank(all_ids);
        float width = 200f;
        Vector3 pos_center_down = new Vector3(Common.gWidth * -0.5f + all_ids.Count * width * 0.5f + 50f, -500f, 0f);
        Vector3 pos_center_up = new Vector3(pos_center_down.x, -320f, 0f);
        List<Vector3> poss_select_down = new List<Vector3>();
        List<Vector3> poss_select_up = new List<Vector3>();
        for (int i = 0; i < all_ids.Count; i++)
        {
            poss_select_down.Add(new Vector3((all_ids.Count - 1) * width * -0.5f + width * i + pos_center_down.x, pos_center_down.y - 50f, 0f));
            poss_select_up.Add(new Vector3(poss_select_down[poss_select_down.Count - 1].x, pos_center_up.y - 50f, 0f));
        }
        mBgSelect = UguiMaker.newImage("mBgSelect", base.transform, "knowinoutside_sprite", "bgselect");
        mBgSelect.type = Image.Type.Sliced;
        mBgSelect.rectTransform.sizeDelta = new Vector2(all_ids.Count * width, 130f);
        for (int l = 0; l < all_ids.Count; l++)
        {
            KnowInOutSideSelect component = ResManager.GetPrefab("knowinoutside_prefab", "cSelectAnimal" + all_ids[l]).GetComponent<KnowInOutSideSelect>();
            UguiMaker.InitGameObj(component.gameObject, base.transform, "SelectAnimal" + all_ids[l], new Vector3(9999f, 9999f, 0f));
            mSelects.Add(component);
        }
        float j = 0f;
        while (j < 1f)
        {
            mBgSelect.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_center_down, pos_center_up, j);
            for (int m = 0; m < mSelects.Count; m++)
            {
                mSelects[m].transform.localPosition = Vector3.Lerp(poss_select_down[m], poss_select_up[m], j);
            }
            yield return new WaitForSeconds(0.01f);
            j += 0.05f;
        }
        mBgSelect.rectTransform.anchoredPosition3D = pos_center_up;
        for (int num = 0; num < mSelects.Count; num++)
        {
            mSelects[num].transform.localPosition = poss_select_up[num];
            mSelects[num].mResetPos = mSelects[num].transform.localPosition;
        }
        PlayTipSound();
        updata = true;
    }

    /// <summary>
    /// Win sequence for the shop scene. Inside pieces move under "shopping/space" before sorting,
    /// as in TCorrect1.
    /// </summary>
    private IEnumerator TCorrect2()
    {
        updata = false;
        KnowInOutSideCtl.instance.mSound.PlayTipDefaultAb("真棒看来你分清了里外" + ApkInfo.GetTipsLastName(), 1f, false);
        PlayEffect();
        StartCoroutine("THideSelectBg");
        GlobalParam.AddQuesCorrect();
        TopTitleCtl.instance.AddStar();
        for (int j = 0; j < mSelects.Count; j++)
        {
            if (mdata_ids_inside.Contains(mSelects[j].mdata_id))
            {
                mSelects[j].transform.SetParent(base.transform.Find("shopping/space"));
            }
        }
        mSelects.Sort(delegate (KnowInOutSideSelect x, KnowInOutSideSelect y)
        {
            if (x.transform.localPosition.y > y.transform.localPosition.y)
            {
                return -1;
            }
            return 1;
        });
        for (int k = 0; k < mSelects.Count; k++)
        {
            mSelects[k].transform.SetAsLastSibling();
        }
        // Shop pieces switch to their second picture and shadow instead of the animal and happy
        // animation used by the other scenes.
        for (int k = 0; k < mSelects.Count; k++)
        {
            mSelects[k].ShowPic1(true);
            mSelects[k].ShowShadow(true);
        }
        yield return new WaitForSeconds(5f);
        GameOverCtl.GetInstance().Show(2, KnowInOutSideCtl.instance.Reset);
    }
}
