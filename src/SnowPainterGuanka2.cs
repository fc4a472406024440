/*
 * Runs a drag-and-match round followed by a click-the-house round for two or three houses. TShow
 * places the houses and the matching heads. UpdateSelectHead lets the player drag a head onto a
 * house and judges the drop by animal id. When every active house is correct, CheckOver shows a
 * door button. Clicking it runs THideDoorBtn, which sends the animals out and sets mdata_state to
 * 1. UpdateSelectHouse then checks house clicks against mdata_question_list in order, and
 * CheckOver2 ends the round once mdata_question_index reaches its target and no house is still
 * going home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnowPainterGuanka2 : MonoBehaviour
{
    public Image mBg0;
    public Button mBtnDoor;
    /// <summary>
    /// mHead is indexed by animal id, because TShow calls mHead[i].Init(i); mHouse slot 2 is only
    /// activated when number is 3.
    /// </summary>
    public SnowPainterHead[] mHead = new SnowPainterHead[4];
    public SnowPainterHouse[] mHouse = new SnowPainterHouse[3];
    /// <summary>
    /// 0 means heads are dragged onto houses; 1 means houses are clicked in question order.
    /// THideDoorBtn switches it from 0 to 1.
    /// </summary>
    public int mdata_state;
    public int mdata_question_index;
    /// <summary>
    /// Each code picks one expected house in UpdateSelectHouse and one spoken tip in PlayGoHomeTip.
    /// </summary>
    public List<int> mdata_question_list;
    /// <summary>
    /// Gate for dragging, set true only at the end of TShow so heads cannot be grabbed while the
    /// layout is being built.
    /// </summary>
    public bool temp_control;
    /// <summary>
    /// Offset from pointer to the grabbed head, kept so the head does not jump its centre onto the
    /// cursor.
    /// </summary>
    public Vector3 temp_mouse_pos = Vector3.zero;

    void Start()
    {
    }

    void Update()
    {
        // Phase 1 also goes idle once mdata_question_index reaches the list count, so no click is
        // judged after the last question.
        if (mdata_state == 0)
            UpdateSelectHead();
        else if ((mdata_state == 1) && (mdata_question_list.Count > mdata_question_index))
            UpdateSelectHouse();
    }

    void UpdateSelectHead()
    {
        if (!temp_control)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit[] hits = Common.getMouseRayHits();
            foreach (RaycastHit info in hits)
            {
                // The first hit carrying a SnowPainterHead wins; the break ignores any heads
                // behind it.
                SnowPainterHead component = info.collider.gameObject.GetComponent<SnowPainterHead>();
                if (null != component)
                {
                    SnowPainterHead.gSelect = component;
                    SnowPainterHead.gSelect.Select();
                    // Example: head at (100,0) and pointer at (90,5) gives an offset of (10,-5),
                    // which is added back while dragging.
                    temp_mouse_pos = component.mRtran.anchoredPosition3D - Common.getMouseLocalPos(base.transform);
                    SnowPainterCtl.instance.mSound.PlayShort("按钮2");
                    break;
                }
            }
        }
        // This check also runs in the same frame as the press, so the head follows the pointer at
        // once.
        if (Input.GetMouseButton(0) && (null != SnowPainterHead.gSelect))
        {
            SnowPainterHead.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(base.transform) + temp_mouse_pos;
        }
        if (Input.GetMouseButtonUp(0) && (null != SnowPainterHead.gSelect))
        {
            SnowPainterHouse house = null;
            // Only the first house under the pointer at release is judged.
            foreach (RaycastHit hit in Common.getMouseRayHits())
            {
                house = hit.collider.gameObject.GetComponent<SnowPainterHouse>();
                if (null != house)
                {
                    break;
                }
            }
            if (null != house)
            {
                SnowPainterCtl.instance.mSound.PlayShort("开关切换驾驶舱1");
                // A house's mdata_animal_id comes from TShow's House.Init, and a head's from
                // Head.Init, so both draw on the same animal_ids list.
                if (house.mdata_animal_id == SnowPainterHead.gSelect.mdata_animal_id)
                {
                    house.ShowSuccess();
                    // A hidden head counts as placed; CheckOver then tests whether all active
                    // houses report mdata_correct.
                    SnowPainterHead.gSelect.gameObject.SetActive(false);
                    this.CheckOver();
                    SnowPainterCtl.instance.mSound.PlayShort("按钮点击正确");
                    // The random 0 or 1 appended to the key picks one of two praise clips.
                    SnowPainterCtl.instance.mSound.PlayTipDefaultAb("观察能力很棒" + (UnityEngine.Random.Range(0, 0x3e8) % 2) + ApkInfo.GetTipsLastName(), 1f, false);
					GlobalParam.AddQuesCorrect();
                }
                else
                {
                    house.ShowFail();
                    // Fail sends the head back to its reset position with a spin, and the head
                    // stays available for another try.
                    SnowPainterHead.gSelect.Fail();
                    SnowPainterCtl.instance.mSound.PlayShort("按钮点击错误");
                    this.PlayErrorTip();
					GlobalParam.AddQuesError();
                }
            }
            else
            {
                // Dropping on empty space glides the head back to its slot.
                SnowPainterHead.gSelect.ResetPos();
                SnowPainterCtl.instance.mSound.PlayShort("move_reset");
            }
            // Clearing the shared gSelect makes the held and release checks do nothing until the
            // next press selects a head.
            SnowPainterHead.gSelect.UnSelect();
            SnowPainterHead.gSelect = null;
        }
    }

    void UpdateSelectHouse()
    {
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit[] hits = Common.getMouseRayHits();
            SnowPainterHouse component = null;
            foreach (RaycastHit info in hits)
            {
                component = info.collider.gameObject.GetComponent<SnowPainterHouse>();
                if (null != component)
                {
                    break;
                }
            }
            if (null != component)
            {
                component.ClickAnimation();
                // Code 0 expects mHouse[0], code 1 expects mHouse[2] and code 2 expects mHouse[1].
                // A wrong click leaves mdata_question_index unchanged, so the same question stays
                // open.
                switch (mdata_question_list[mdata_question_index])
                {
                    case 0:
                        if (mHouse[0] == component)
                        {
                            mHouse[0].GoHome();
                            // The index advances before PlayGoHomeTip, so the tip announces the
                            // next question, or plays nothing after the last one.
                            mdata_question_index++;
                            this.PlayGoHomeTip();
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击正确");
							GlobalParam.AddQuesCorrect();
                        }
                        else
                        {
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击错误");
							GlobalParam.AddQuesError();
                            this.PlayErrorTip();
                        }
                        break;

                    case 1:
                        if (mHouse[2] == component)
                        {
                            mHouse[2].GoHome();
                            mdata_question_index++;
                            this.PlayGoHomeTip();
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击正确");
							GlobalParam.AddQuesCorrect();
                        }
                        else
                        {
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击错误");
							GlobalParam.AddQuesError();
                            this.PlayErrorTip();
                        }
                        break;

                    case 2:
                        if (mHouse[1] == component)
                        {
                            mHouse[1].GoHome();
                            mdata_question_index++;
                            this.PlayGoHomeTip();
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击正确");
							GlobalParam.AddQuesCorrect();
                        }
                        else
                        {
                            SnowPainterCtl.instance.mSound.PlayShort("按钮点击错误");
							GlobalParam.AddQuesError();
                            this.PlayErrorTip();
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Called after each correct drop; it shows the door once every active house is matched.
    /// </summary>
    public void CheckOver()
    {
        if (null == mBtnDoor)
        {
            // The button is created on the first call and kept inactive; later calls reuse it.
            mBtnDoor = UguiMaker.newButton("mBtnDoor", base.transform, "snowpainter_sprite", "close_door", LoadResourcesEnum.Ab);
            mBtnDoor.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClkBtnDoor));
            mBtnDoor.image.rectTransform.anchoredPosition = new Vector2((Common.gWidth * -0.5f) + 90f, -310f);
            mBtnDoor.gameObject.SetActive(false);
        }
        // When mdata_guanka is 2 only mHouse[0] and mHouse[1] are active, so mHouse[2] is not
        // checked.
        if (SnowPainterCtl.instance.mdata_guanka == 2)
        {
            if (mHouse[0].mdata_correct && mHouse[1].mdata_correct)
            {
                mBtnDoor.gameObject.SetActive(true);
                base.StartCoroutine("TShowDoorBtn");
            }
        }
        else if ((mHouse[0].mdata_correct && mHouse[1].mdata_correct) && mHouse[2].mdata_correct)
        {
            mBtnDoor.gameObject.SetActive(true);
            base.StartCoroutine("TShowDoorBtn");
        }
    }

    /// <summary>
    /// Fires only when the answered count equals the house count (2 or 3) and no active house still
    /// has going_home set. The mdata_guanka 2 branch moves on through ShowGuanka3; the 3 branch
    /// shows the game-over panel with Reset as its callback.
    /// </summary>
    public void CheckOver2()
    {
        if (((SnowPainterCtl.instance.mdata_guanka == 2) && (mdata_question_index == 2)) && (!mHouse[0].going_home && !mHouse[1].going_home))
        {
            TopTitleCtl.instance.AddStar();
            SnowPainterCtl.instance.ShowGuanka3();
            SnowPainterCtl.instance.ShowScreen();
        }
        else if ((((SnowPainterCtl.instance.mdata_guanka == 3) && (mdata_question_index == 3)) && (!mHouse[0].going_home && !mHouse[1].going_home)) && !mHouse[2].going_home)
        {
            TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(2, new System.Action(SnowPainterCtl.instance.Reset));
        }
    }

    private IEnumerator TShowDoorBtn()
    {
        // The button is parked off screen during the one-second wait, so it is not seen before the
        // entrance starts.
        mBtnDoor.transform.localPosition = new Vector3(9999f, 9999f, 0f);
        yield return new WaitForSeconds(1f);
        SnowPainterCtl.instance.mSound.PlayShort("素材出现通用音效");
        mBtnDoor.image.raycastTarget = true;
        mBtnDoor.transform.localScale = Vector3.one;
        float fac = 0f;
        while (fac < 1f)
        {
            // The linear path rises from y -500 to -310 plus a sine hump. At fac 0.5 the lerp
            // gives -405, plus 100, which is -305, so the button overshoots the end point and
            // drops back. Steps of 0.05 take about 20 ticks.
            mBtnDoor.transform.localPosition = Vector3.Lerp(new Vector3(-513f, -500f, 0f), new Vector3(-513f, -310f, 0f), fac) + ((Vector3) (new Vector3(0f, Mathf.Sin(3.141593f * fac) * 100f, 0f)));
            yield return new WaitForSeconds(0.01f);
            fac += 0.05f;
        }
        mBtnDoor.transform.localScale = Vector3.one;
        float angle = 0f;
        // The wobble loop never exits by itself; THideDoorBtn's StopAllCoroutines ends it.
        while (true)
        {
            mBtnDoor.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(angle) * 5f);
            yield return new WaitForSeconds(0.01f);
            angle += 0.2f;
        }
    }

    private IEnumerator THideDoorBtn()
    {
        Global.instance.PlayBtnClickAnimation(mBtnDoor.transform);
        // mdata_guanka equals the number of active houses (2 or 3), so only those doors are
        // closed.
        int number = SnowPainterCtl.instance.mdata_guanka;
        int i = 0;
        while (i < number)
        {
            mHouse[i].CloseDoorKillSpine();
            i++;
        }
        yield return new WaitForSeconds(0.5f);
        SnowPainterCtl.instance.mSound.PlayShort("素材出现通用音效");
        int animal_num = SnowPainterCtl.instance.mdata_guanka;
        List<SnowPainterAnimal> animals = new List<SnowPainterAnimal>();
        // Three slots 120 apart along the bottom-left edge; slot j receives the animal of house j.
        List<Vector3> poss = new List<Vector3> {
            new Vector3((Common.gWidth * -0.5f) + 120f, (Common.gHeight * -0.5f) + 20f, 0f), new Vector3((Common.gWidth * -0.5f) + 240f, (Common.gHeight * -0.5f) + 20f, 0f), new Vector3((Common.gWidth * -0.5f) + 360f, (Common.gHeight * -0.5f) + 20f, 0f)
        };
        for (int j = 0; j < animal_num; j++)
        {
            SnowPainterAnimal animal = SnowPainterCtl.instance.GetAnimal(mHouse[j].mdata_animal_id);
            animal.transform.SetParent(SnowPainterCtl.instance.transform);
            animal.PlaySpine("face", "Idle");
            animal.transform.SetAsLastSibling();
            // Each animal starts at the door button's current position and moves to its slot.
            animal.ShowFromDoorBtn(mBtnDoor.transform.localPosition, poss[j]);
            animals.Add(animal);
        }
        yield return new WaitForSeconds(0.5f);
        float fac = 0f;
        // The scale steps of 0.2 shrink the button in five ticks; the assignment after the loop
        // forces an exact zero.
        while (fac < 1f)
        {
            mBtnDoor.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, fac);
            yield return new WaitForSeconds(0.01f);
            fac += 0.2f;
        }
        mBtnDoor.transform.localScale = Vector3.zero;
        mBtnDoor.gameObject.SetActive(false);
        int guanka = 0;
        while (guanka < number)
        {
            // House colliders are enabled so the phase-1 raycasts in UpdateSelectHouse can hit
            // them.
            mHouse[guanka].SetBoxEnable(true);
            guanka++;
        }
        mdata_state = 1;
        this.PlayGoHomeTip();
        // This stops the endless wobble of TShowDoorBtn and also this coroutine, so nothing may
        // follow this line.
        base.StopAllCoroutines();
    }

    /// <summary>
    /// Resets both phases and starts TShow; number is 2 or 3 and sets how many houses and questions
    /// are used.
    /// </summary>
    public void Show(int number)
    {
        mdata_state = 0;
        mdata_question_index = 0;
		// Codes 0 and 2 pass through Common.BreakRank before code 1 is appended, so when number is
		// 3 code 1 is always the final question; when number is 2 only two questions exist.
		mdata_question_list = new List<int> { 0, 2 };
		mdata_question_list =Common.BreakRank<int>(mdata_question_list);
        if (number == 3)
        {
            mdata_question_list.Add(1);
        }
        base.StartCoroutine(TShow(number));
    }

    public void Hide()
    {
    }

    private IEnumerator TShow(int number)
    {
        // Only the run with number 3 waits one second before relayout.
        if (number == 3)
        {
            yield return new WaitForSeconds(1f);
        }
        // Background, houses and heads are created only on the first run; later runs reuse them
        // and only re-Init and reposition.
        if (null == mBg0)
        {
            mBg0 = UguiMaker.newImage("mBg0", base.transform, "snowpainter_sprite", "guanka2_bg0", false, LoadResourcesEnum.Ab);
            mBg0.rectTransform.sizeDelta = new Vector2(1734f, mBg0.rectTransform.sizeDelta.y);
            mBg0.rectTransform.anchoredPosition = Vector2.zero;
            mHouse[0] = UguiMaker.newGameObject("mHouse0", base.transform).AddComponent<SnowPainterHouse>();
            mHouse[1] = UguiMaker.newGameObject("mHouse1", base.transform).AddComponent<SnowPainterHouse>();
            mHouse[2] = UguiMaker.newGameObject("mHouse2", base.transform).AddComponent<SnowPainterHouse>();
            mHead[0] = UguiMaker.newGameObject("mHead0", base.transform).AddComponent<SnowPainterHead>();
            mHead[1] = UguiMaker.newGameObject("mHead1", base.transform).AddComponent<SnowPainterHead>();
            mHead[2] = UguiMaker.newGameObject("mHead2", base.transform).AddComponent<SnowPainterHead>();
            mHead[3] = UguiMaker.newGameObject("mHead3", base.transform).AddComponent<SnowPainterHead>();
            mHead[0].Init(0);
            mHead[1].Init(1);
            mHead[2].Init(2);
            mHead[3].Init(3);
            yield return new WaitForSeconds(0.2f);
        }
        mBg0.sprite = ResManager.GetSprite("snowpainter_sprite", "guanka" + number + "_bg0", LoadResourcesEnum.Ab);
        // animal_ids gives one id per house; house j gets animal_ids[j], and the heads listed in
        // it are the ones shown.
        List<int> animal_ids = Common.GetMutexValue(0, 3, number);
        if (number == 2)
        {
            mHouse[0].gameObject.SetActive(true);
            mHouse[1].gameObject.SetActive(true);
            mHouse[2].gameObject.SetActive(false);
            mHouse[0].Init(0, animal_ids[0]);
            mHouse[1].Init(1, animal_ids[1]);
            mHouse[0].mRtran.anchoredPosition = new Vector2(-363.72f, 78.5f);
            mHouse[1].mRtran.anchoredPosition = new Vector2(375f, -47f);
        }
        else
        {
            mHouse[0].gameObject.SetActive(true);
            mHouse[1].gameObject.SetActive(true);
            mHouse[2].gameObject.SetActive(true);
            mHouse[0].Init(0, animal_ids[0]);
            mHouse[1].Init(1, animal_ids[1]);
            mHouse[2].Init(2, animal_ids[2]);
            mHouse[0].mRtran.anchoredPosition = new Vector2(-363.72f, 78.5f);
            mHouse[1].mRtran.anchoredPosition = new Vector2(44f, -110f);
            mHouse[2].mRtran.anchoredPosition = new Vector2(447f, -11f);
        }
        int index = 0;
        Vector3 head_pos = new Vector3((Common.gWidth * -0.5f) + 80f, -320f, 0f);
        // Shown heads line up left to right in id order, 140 apart. For example, ids {1,3} put
        // head 1 at the left offset 80 and head 3 at 220, each sliding in from 500 units further
        // left.
        for (int i = 0; i < 4; i++)
        {
            if (animal_ids.Contains(i))
            {
                mHead[i].gameObject.SetActive(true);
                mHead[i].mAnim.MoveSin(head_pos - new Vector3(500f, 0f, 0f), head_pos, 0.05f, 0f);
                mHead[i].WaitSize();
                mHead[i].SetResetPos(head_pos);
                head_pos += new Vector3(140f, 0f, 0f);
                index++;
            }
            else
            {
                mHead[i].gameObject.SetActive(false);
            }
        }
        // Dragging is enabled only after the layout is complete.
        temp_control = true;
        SnowPainterCtl.instance.mSound.PlayTipDefaultAb("观察雪地里的脚印拖动小动物" + ApkInfo.GetTipsLastName(), 1f, true);
            SnowPainterCtl.instance.HideScreen();
    }

    /// <summary>
    /// raycastTarget is turned off so a second tap cannot start THideDoorBtn again.
    /// </summary>
    public void OnClkBtnDoor()
    {
        SnowPainterCtl.instance.mSound.PlayShort("按钮0");
        mBtnDoor.image.raycastTarget = false;
        base.StartCoroutine("THideDoorBtn");
    }

    public void PlayGoHomeTip()
    {
        // When all questions are answered, no tip plays.
        if (mdata_question_list.Count <= mdata_question_index)
        {
            return;
        }
        switch (mdata_question_list[mdata_question_index])
        {
            case 0:
                SnowPainterCtl.instance.mSound.PlayTipDefaultAb("点一点那个房子最远" + ApkInfo.GetTipsLastName(), 1f, true);
                break;

            case 1:
                SnowPainterCtl.instance.mSound.PlayTipDefaultAb("点击房子把最后一个动物送回家" + ApkInfo.GetTipsLastName(), 1f, true);
                break;

            case 2:
                SnowPainterCtl.instance.mSound.PlayTipDefaultAb("点一点那个房子最近" + ApkInfo.GetTipsLastName(), 1f, true);
                break;
        }
    }

    public void PlayErrorTip()
    {
        // Random.Range(0, 1000) % 2 yields 0 or 1, choosing between two error clips.
        switch (UnityEngine.Random.Range(0, 0x3e8) % 2)
        {
            case 0:
                SnowPainterCtl.instance.mSound.PlayTipDefaultAb("不对哦再仔细看看" + ApkInfo.GetTipsLastName(), 1f, false);
                break;

            case 1:
                SnowPainterCtl.instance.mSound.PlayTipDefaultAb("再试一次吧" + ApkInfo.GetTipsLastName(), 1f, false);
                break;
        }
    }
}
