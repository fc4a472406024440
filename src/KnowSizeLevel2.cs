/*
 * Runs a two-round drag-and-sort exercise in which three copies of one object type, at scales 1.0,
 * 0.9 and 0.8, are dragged onto a station and put in size order. SetData builds and shuffles the
 * round. Update handles pick, drag, swap and drop against the station collider, and shows the
 * check button once every object sits in the station. CheckBtnUp sorts the objects by x, compares
 * their nOrder with the round's expected order, and on success starts ieFinishLevel. That
 * coroutine either rebuilds for the second round, with bUper set and the order reversed, or hands
 * control back to the controller. Voice prompts and wrong-answer clips are started as coroutines
 * on the controller so they can be stopped from here.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class KnowSizeLevel2 : MonoBehaviour
{
    /// <summary>
    /// Scene controller, fetched in InitAwake; it supplies object creation, sounds, the pass flag
    /// and the coroutine host.
    /// </summary>
    private KnowTheSizeCtrl mCtrl;

    /// <summary>
    /// Index of the current round: 0 for the first, 1 for the second; it also picks the entry of
    /// mTypeList used by SetData.
    /// </summary>
    public int nCount;
    /// <summary>
    /// False in the first round, where the expected left-to-right order is large, medium, small;
    /// true in the second, where it is small, medium, large.
    /// </summary>
    public bool bUper;
    /// <summary>
    /// Gate for all drag input and check-button presses; cleared on a correct answer so nothing
    /// moves while the finish sequence plays.
    /// </summary>
    public bool bCanDrop;

    /// <summary>
    /// Object type per round; only indexes 0 and 1 are reached, because a third correct answer
    /// cannot occur before LevelCheckNext.
    /// </summary>
    public List<int> mTypeList = new List<int> { 5, 6, 7, 8 };

    //站台
    GameObject boxgo;
    /// <summary>
    /// Empty marker below the station, used only as the end point of the first-round drag guide.
    /// </summary>
    GameObject boxgodeno;
    BoxCollider2D mbox2D;

    /// <summary>
    /// The three objects of the current round; its order changes from creation order to shuffled
    /// order, then to right-to-left after SetOrderByLocalX.
    /// </summary>
    public List<KnowSizeObj> mObjList = new List<KnowSizeObj>();
    /// <summary>
    /// Slot offsets relative to the station; FindTheCloserPos adds the station position to compare
    /// them with positions in this transform's space.
    /// </summary>
    List<Vector3> vPosList = new List<Vector3>();

    Image imgCheckBtn;
    //检测按钮的声音
    AudioClip cpCheckBtnDown;
    ParticleSystem mFX;

    /// <summary>
    /// Difference between the mouse and the object at grab time, so the object keeps its grab point
    /// instead of snapping its centre to the cursor.
    /// </summary>
    Vector3 temp_select_offset = Vector3.zero;
    KnowSizeObj mSelect = null;

    IEnumerator theIEWrongSound;
    /// <summary>
    /// Cycles 1..3 to rotate the second clip of the wrong-answer prompt.
    /// </summary>
    int nsoundID = 1;

    //引导手
    GuideHandCtl mClickGuide;

    #region 初始化函数
    public void InitAwake()
    {
        // Must run before SetData or any input, since every other method uses the objects created
        // here.
        mCtrl = SceneMgr.Instance.GetNowScene() as KnowTheSizeCtrl;

        boxgo = UguiMaker.newGameObject("mStation", transform);
        mbox2D = boxgo.AddComponent<BoxCollider2D>();
        // The station is a 900x320 trigger area centred at (0,155); drops count only when the
        // raycast hits this collider.
        mbox2D.size = new Vector2(900, 320);
        mbox2D.transform.localPosition = new Vector3(0, 155, 0);

        boxgodeno = UguiMaker.newGameObject("boxgodeno", transform);
        boxgodeno.transform.localPosition = new Vector3(0, 105, 0);

        Image temp_box_img = mbox2D.gameObject.AddComponent<Image>();
        temp_box_img.rectTransform.sizeDelta = mbox2D.size;
        // Zero alpha keeps the station image invisible while its rect matches the collider size.
        temp_box_img.color = new Color(0, 1, 0, 0);

        List<float> mList = new List<float> { -226, 0, 254 };
        for (int i = 0; i < mList.Count; i++)
        {
            // Slots at x -226, 0 and 254, y -110 under the station, so at (x,45) in this transform
            // once the station's y of 155 is added.
            vPosList.Add(new Vector3(mList[i], -110, 0));
        }

        imgCheckBtn = UguiMaker.newImage("checkBtn", transform, "knowthesize_sprite", "btnup",true, LoadResourcesEnum.Ab);
        imgCheckBtn.rectTransform.anchoredPosition = new Vector2(500, -300);
        imgCheckBtn.gameObject.SetActive(false);
        EventTriggerListener.Get(imgCheckBtn.gameObject).onDown = CheckBtnDown;
        EventTriggerListener.Get(imgCheckBtn.gameObject).onUp = CheckBtnUp;
        imgCheckBtn.transform.localScale = Vector3.one * 1.4f;

        cpCheckBtnDown = ResManager.GetClip("a_default_sound", "button_down");

        // The particle effect sits on the check button and plays on a correct answer.
        mFX = ResManager.GetPrefab("effect_okbtn", "okbtn_effect", transform).GetComponent<ParticleSystem>();
        mFX.Stop();
        mFX.transform.localPosition = imgCheckBtn.transform.localPosition;

        // Starts hidden; the object stays inactive until something outside this method activates
        // it.
        gameObject.SetActive(false);
    }
    #endregion
    #region 重置数据
    public void ResetInfos()
    {
        for (int i = 0; i < mObjList.Count; i++)
        {
            // A destroyed Unity object compares equal to null, so objects already removed are
            // skipped.
            if (mObjList[i].gameObject != null)
            {
                Destroy(mObjList[i].gameObject);
            }
        }
        mObjList.Clear();

        imgCheckBtn.sprite = ResManager.GetSprite("knowthesize_sprite", "btnup",LoadResourcesEnum.Ab);
        imgCheckBtn.gameObject.SetActive(false);
    }
    #endregion
    #region 展开三个
    public void SetData()
    {
        // Clears the previous round's objects first, so the second round reuses the method without
        // leftovers.
        ResetInfos();
        int m_Type = mTypeList[nCount];
        int nlast = 3;
        float fScale = 1.0f;
        // Records the middle object (scale 0.9) as the start point of the first-round drag guide.
        KnowSizeObj m_wrong = null;
         //展开
        if (!bUper)
        {
            // Creates nOrder 3,2,1 with scales 1.0,0.9,0.8, so nOrder 3 is always the largest and
            // nOrder 1 the smallest in both rounds.
            for (int i = 0; i < 3; i++)
            {
                KnowSizeObj mobj = mCtrl.CreateTheObj(m_Type, Vector2.one * 220, transform);
                mobj.ButtonActive(false);
                mobj.nOrder = nlast;
                mobj.SetScale(fScale);
                mObjList.Add(mobj);

                fScale -= 0.1f;
                nlast -= 1;
                if (i == 1)
                {
                    m_wrong = mobj;
                }
            }

            // Shuffles the list; its first entry later receives the leftmost slot.
            mObjList = Common.BreakRank(mObjList);

            //首位若为小的，则与第二位的交换位置
            KnowSizeObj temp = mObjList[0];
            // The leftmost slot must hold nOrder 3 for a correct first round, so moving that
            // object to the second entry means the starting layout is never already solved. For
            // example, a shuffle of [3,1,2] becomes [1,3,2].
            if (temp.nOrder == 3)
            {
                mObjList[0] = mObjList[1];
                mObjList[1] = temp;
            }
        }
        else//恢复状态
        {
            // Creates nOrder 1,2,3 with scales 0.8,0.9,1.0, the same order-to-scale mapping as the
            // first round.
            nlast = 1;
            fScale = 0.8f;
            for (int i = 0; i < 3; i++)
            {
                KnowSizeObj mobj = mCtrl.CreateTheObj(m_Type, Vector2.one * 220, transform);
                mobj.ButtonActive(false);
                mobj.nOrder = nlast;
                mobj.SetScale(fScale);
                mObjList.Add(mobj);

                fScale += 0.1f;
                nlast += 1;
            }

            mObjList = Common.BreakRank(mObjList);

            KnowSizeObj temp = mObjList[0];
            // In the second round the smallest, nOrder 1, belongs at the left, so it is kept out
            // of the first entry for the same reason.
            if (temp.nOrder == 1)
            {
                mObjList[0] = mObjList[1];
                mObjList[1] = temp;
            }
        }

        for (int i = 0; i < mObjList.Count; i++)
        {
            // Each object starts below the slot's x at y -350 with vPos set to that slot, then
            // grows from 0.001 to its own scale over 0.2 seconds.
            mObjList[i].transform.localPosition = new Vector3(vPosList[i].x, -350, 0);
            mObjList[i].vPos = vPosList[i];

            mObjList[i].transform.localScale = Vector3.one * 0.001f;
            mObjList[i].DoScale(Vector3.one * mObjList[i].fScale, 0.2f);
        }

        // Clears the controller's flag before the round prompt plays; CheckBtnUp sets it again on
        // success.
        mCtrl.bPlayOtherTip = false;
        mCtrl.PlayTipSound();


        if (nCount == 0)
        {
            // Only the first round shows the drag guide, from the middle object to the marker
            // under the station.
            GuideDrag(m_wrong.transform.position, boxgodeno.transform.position);
        }

        bCanDrop = true;
    }
    #endregion
    #region 根据localX排序
    /// <summary>
    /// Selection-style swap sort, descending by local x, so index 0 is the rightmost object.
    /// CheckBtnUp and ieFinishLevel rely on this right-to-left order.
    /// </summary>
    private void SetOrderByLocalX()
    {
        for (int i = 0; i < mObjList.Count - 1; i++)
        {
            for (int j = 1 + i; j < mObjList.Count; j++)
            {
                if (mObjList[i].transform.localPosition.x < mObjList[j].transform.localPosition.x)
                {
                    KnowSizeObj temp = mObjList[i];
                    mObjList[i] = mObjList[j];
                    mObjList[j] = temp;
                }
            }
        }
    }
    #endregion

    #region 是否全部停止移动
    /// <summary>
    /// True when no object has bChangeMove set; both button handlers ignore presses while any
    /// object is still moving.
    /// </summary>
    private bool IsAllStopMove()
    {
        for (int i = 0; i < mObjList.Count; i++)
        {
            if (mObjList[i].bChangeMove)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 检查按钮点击
    /// <summary>
    /// Only swaps the sprite and plays a click; the answer is judged on release in CheckBtnUp.
    /// </summary>
    private void CheckBtnDown(GameObject _go)
    {
        if (!bCanDrop)
            return;
        if (mCtrl.bLvPass)
            return;

        if (!IsAllStopMove())//没停止移动
        {
            return;
        }

        imgCheckBtn.sprite = ResManager.GetSprite("knowthesize_sprite", "btndown",LoadResourcesEnum.Ab);
        mCtrl.SoundCtrl.PlaySortSound(cpCheckBtnDown);
    }

    private void CheckBtnUp(GameObject _go)
    {
        if (!bCanDrop)
            return;
        if (mCtrl.bLvPass)
            return;

        if (!IsAllStopMove())//没停止移动
        {
            return;
        }

        bool bright = true;//目前排序是否是对的

        // After sorting, index 0 is rightmost. In the first round the right-to-left nOrder must
        // read 1,2,3, which is large, medium, small seen from the left.
        SetOrderByLocalX();
        //展开
        if (!bUper)
        {
            for (int i = 0; i < 3; i++)
            {
                if (mObjList[i].nOrder != (i + 1))
                {
                    bright = false;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // In the second round the right-to-left nOrder must read 3,2,1, which is small,
                // medium, large seen from the left.
                if (mObjList[i].nOrder != (3 - i))
                {
                    bright = false;
                    break;
                }
            }
        }

        //排序正确
        if (bright)
        {
            bCanDrop = false;
            nCount++;
            // The second correct answer, with nCount reaching 2, marks the level passed, and both
            // button handlers then return early.
            if (nCount >= 2)
            {
                mCtrl.bLvPass = true;
            }

            mFX.Play();
            mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "starout"));
            mCtrl.bPlayOtherTip = true;
            // Runs on the controller rather than this component, and StopWrongSound also stops its
            // coroutine on the controller.
            mCtrl.StartCoroutine(ieFinishLevel());
            GlobalParam.AddQuesCorrect();
        }
        else
        {
            // A wrong answer resets the button sprite and leaves bCanDrop set, so the child can
            // keep rearranging.
            imgCheckBtn.sprite = ResManager.GetSprite("knowthesize_sprite", "btnup",LoadResourcesEnum.Ab);
            PlayWrongSound();
            GlobalParam.AddQuesError();
        }
    }
    #endregion

    #region 完成一个关卡的判断
    IEnumerator ieFinishLevel()
    {
        // Stops any wrong-answer or tip audio so the success sounds play alone.
        StopWrongSound();
        mCtrl.SoundCtrl.StopTipSound();

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < mObjList.Count; i++)
        {
            // The list is right-to-left after SetOrderByLocalX, so 2-i plays the effect from the
            // leftmost object to the rightmost, 0.4 seconds apart; this indexing assumes exactly
            // three objects.
            mObjList[2 - i].PlayScaleEffect();
            mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "s_big"));
            yield return new WaitForSeconds(0.4f);
        }

        string strCP = "你好厉害呀";
        if (UnityEngine.Random.value > 0.5f)
            strCP = "你真棒";

        // One of two praise clips is picked at random, with the controller's language suffix
        // appended to the clip name; the wait uses the clip's length.
        AudioClip mcp = ResManager.GetClip("knowthesize_sound", strCP + mCtrl.strEN);
        mCtrl.SoundCtrl.PlaySound(mcp, 1f);
        yield return new WaitForSeconds(mcp.length);

        if (nCount >= 2)
        {
            mCtrl.LevelCheckNext();
        }
        else
        {
            for (int i = 0; i < mObjList.Count; i++)
            {
                // Shrinks the finished objects over 0.5 seconds; the 0.6 second wait lets that
                // finish before SetData destroys them.
                mObjList[i].transform.DOScale(Vector3.one * 0.001f, 0.5f);
            }

            yield return new WaitForSeconds(0.6f);
            //恢复正常,重新加载
            bUper = true;
            SetData();
        }
    }
    #endregion

    #region 显示检测按钮
    public void ShowBtn(bool _show)
    {
        if (_show)
        {
            // The activeSelf checks stop a repeated show or hide from restarting the pop
            // animation.
            if (!imgCheckBtn.gameObject.activeSelf)
            {
                imgCheckBtn.gameObject.SetActive(true);
                imgCheckBtn.transform.localScale = Vector3.one * 0.001f;
                imgCheckBtn.transform.DOScale(Vector3.one * 1.4f, 0.2f);
            }
        }
        else
        {
            if (imgCheckBtn.gameObject.activeSelf)
            {
                // Deactivation waits for the shrink to complete, so the button scales out before
                // disappearing.
                imgCheckBtn.transform.DOScale(Vector3.one * 0.001f, 0.2f).OnComplete(() =>
                {
                    imgCheckBtn.gameObject.SetActive(false);
                });
            }
        }
    }
    #endregion

    #region 拖拽
    void Update()
    {
        if (!bCanDrop)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-direction 2D raycast at the mouse's world point returns every collider under
            // the cursor.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            foreach (RaycastHit2D hit in hits)
            {
                KnowSizeObj temp_rr2dObj = hit.collider.gameObject.GetComponent<KnowSizeObj>();
                if (temp_rr2dObj != null)
                {
                    closeHandDrag();

                    if (mSelect == null)
                    {
                        mSelect = temp_rr2dObj;
                    }
                    else
                    {
                        // With overlapping objects, the one with the higher sibling index wins, as
                        // it is drawn on top.
                        if (temp_rr2dObj.transform.GetSiblingIndex() > mSelect.transform.GetSiblingIndex())
                        {
                            mSelect = temp_rr2dObj;
                        }
                    }
                }
            }
            if (mSelect != null)//开始拖拽，表示取走
            {
                // Taking the object out of the station reparents it to this transform and moves it
                // to sibling index 20 so it draws above the others.
                mSelect.transform.SetParent(this.transform);
                mSelect.bInStation = false;
                mSelect.transform.SetSiblingIndex(20);
                temp_select_offset = Common.getMouseLocalPos(this.transform) - mSelect.transform.localPosition;

                // Returns true when at least one other object is still in the station; the dragged
                // object's vPos is then moved to the nearest free slot, so swaps during the drag
                // trade a slot it actually holds.
                if (CheckIsOnlyOneOutSide(mSelect))
                {
                    Vector3 mVnew = FindTheCloserPos(mSelect);
                    mSelect.vPos = mVnew;
                }

                mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "s拖拽"));
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (mSelect != null)
            {
                Vector3 temp_mouse_local = Common.getMouseLocalPos(this.transform);
                Vector3 temp_select_move = temp_mouse_local - temp_select_offset;
                float temp_move_x = temp_select_move.x;
                float temp_move_y = temp_select_move.y;

                // Scaled collider size and offset keep the whole object on screen, not just its
                // pivot.
                Vector2 boxsize = mSelect.GetBoxSize() * mSelect.fScale;
                Vector3 boxoffset = (Vector3)(mSelect.GetBoxOffset() * mSelect.fScale);

                // x stays within half the screen width minus half the box width; for example, a
                // box 200 wide stops 100 units from each edge.
                temp_move_x = Mathf.Clamp(temp_move_x, -GlobalParam.screen_width * 0.5f + boxsize.x * 0.5f, GlobalParam.screen_width * 0.5f - boxsize.x * 0.5f);

                //避开 "检测"
                temp_move_y = Mathf.Clamp(temp_move_y,
                    -GlobalParam.screen_height * 0.5f + boxsize.y * 0.5f - boxoffset.y,
                    GlobalParam.screen_height * 0.5f - boxsize.y * 0.5f - 60f - boxoffset.y);

                mSelect.transform.localPosition = new Vector3(temp_move_x, temp_move_y, 0);

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                foreach (RaycastHit2D hit in hits)
                {
                    KnowSizeObj temp_rr2dObj = hit.collider.gameObject.GetComponent<KnowSizeObj>();
                    if (temp_rr2dObj != null && temp_rr2dObj != mSelect)
                    {
                        // Hovering over a settled station object swaps the two vPos values and
                        // calls ChangeMove on the other object. The break allows one swap per
                        // frame, and the other object is not picked again while its bChangeMove is
                        // set.
                        if (temp_rr2dObj.bChangeMove == false && temp_rr2dObj.bInStation)//对方不在移动状态，且放在站台上
                        {
                            Vector3 vmposselect = mSelect.vPos;
                            mSelect.vPos = temp_rr2dObj.vPos;

                            temp_rr2dObj.vPos = vmposselect;

                            temp_rr2dObj.ChangeMove();
                            break;
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                bool bInStation = false;//是否在站牌内
                GameObject mPos = null;
                //判断选中是哪个站牌
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                foreach (RaycastHit2D hit in hits)
                {
                    // Only a hit on the station collider counts; a drop anywhere else leaves the
                    // object where it was released, under this transform with bInStation false.
                    if (hit.collider.gameObject == mbox2D.gameObject)
                    {
                        mPos = hit.collider.gameObject;
                        bInStation = true;
                        break;
                    }
                }

                if (bInStation)
                {
                    //放到选中的站牌处
                    Vector3 temp_vNew = FindTheCloserPos(mSelect);
                    // The slot is recomputed at drop time, so the object takes the nearest slot
                    // not already occupied.
                    mSelect.vPos = temp_vNew;

                    mSelect.transform.SetParent(mPos.transform);
                    mSelect.bInStation = true;

                    //自动排序
                    mSelect.ChangeMove();
                }
                // Runs on every release, so the button hides again whenever an object has been
                // pulled out of the station.
                CheckShowBtn();

                //释放
                mSelect = null;
            }
        }

    }


    /// <summary>
    /// 判断其他对象是否有在站台上的
    /// </summary>
    /// <param name="_select"></param>
    /// <returns></returns>
    private bool CheckIsOnlyOneOutSide(KnowSizeObj _select)
    {
        // Counts the station objects other than the one passed in; one or more gives true.
        int temp_n = 0;
        for (int i = 0; i < mObjList.Count; i++)
        {
            if (mObjList[i] != _select && mObjList[i].bInStation)
            {
                temp_n++;
            }
        }
        if (temp_n >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 寻找最近的点
    /// </summary>
    /// <param name="_select"></param>
    /// <returns></returns>
    private Vector3 FindTheCloserPos(KnowSizeObj _select)
    {
        // Distances are measured in this transform's space by adding the station position to each
        // slot. The result is returned as a station-relative slot, matching vPos for children of
        // the station.
        Vector3 temp_boxpos = mbox2D.transform.localPosition;
        float dis1 = Vector3.Distance(_select.transform.localPosition, temp_boxpos + vPosList[0]);
        float dis2 = Vector3.Distance(_select.transform.localPosition, temp_boxpos + vPosList[1]);
        float dis3 = Vector3.Distance(_select.transform.localPosition, temp_boxpos + vPosList[2]);
        List<Vector3> mListTemp = new List<Vector3>();
        //排列组合 6 中
        if (dis1 < dis2 && dis2 < dis3)
        {
            mListTemp.AddRange(vPosList);
        }
        if (dis1 < dis2 && dis3 < dis2)
        {
            mListTemp.Add(vPosList[0]);
            mListTemp.Add(vPosList[2]);
            mListTemp.Add(vPosList[1]);
        }
        if (dis2 < dis1 && dis1 < dis3)
        {
            mListTemp.Add(vPosList[1]);
            mListTemp.Add(vPosList[0]);
            mListTemp.Add(vPosList[2]);
        }
        if (dis2 < dis3 && dis3 < dis1)
        {
            mListTemp.Add(vPosList[1]);
            mListTemp.Add(vPosList[2]);
            mListTemp.Add(vPosList[0]);
        }
        if (dis3 < dis1 && dis1 < dis2)
        {
            mListTemp.Add(vPosList[2]);
            mListTemp.Add(vPosList[0]);
            mListTemp.Add(vPosList[1]);
        }
        if (dis3 < dis2 && dis2 < dis1)
        {
            mListTemp.Add(vPosList[2]);
            mListTemp.Add(vPosList[1]);
            mListTemp.Add(vPosList[0]);
        }

        for (int i = 0; i < mListTemp.Count; i++)
        {
            // The first slot in distance order that no station object occupies is chosen.
            if (!CheckPosIsHasObj(mListTemp[i]))
            {
                return mListTemp[i];
            }
        }

        Debug.Log("没找到点-----");
        // Fallback when every slot is taken or the distances tie.
        return vPosList[0];
    }

    /// <summary>
    /// 检测一个点里，是否已经有对象了
    /// </summary>
    /// <param name="_vpos"></param>
    /// <returns></returns>
    private bool CheckPosIsHasObj(Vector3 _vpos)
    {
        for (int i = 0; i < mObjList.Count; i++)
        {
            // Station objects are children of the station, so their local position is compared
            // directly with the station-relative slot; within 3 units counts as occupied.
            if (mObjList[i].bInStation)
            {
                float mdis = Vector3.Distance(_vpos, mObjList[i].transform.localPosition);
                if (mdis <= 3)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查可以显示按钮
    /// </summary>
    private void CheckShowBtn()
    {
        // The check button appears only when every object is in the station, and is hidden
        // otherwise.
        bool bAllStation = true;
        for (int i = 0; i < mObjList.Count; i++)
        {
            if (!mObjList[i].bInStation)
            {
                bAllStation = false;
                break;
            }
        }

        ShowBtn(bAllStation);
    }
    #endregion

    #region 提示语音
    /// <summary>
    /// A public coroutine that the caller must start; it reads mObjList[0], so SetData must have
    /// built the round first.
    /// </summary>
    public IEnumerator iePlaySoundTip()
    {
        StopWrongSound();

        yield return new WaitForSeconds(0.1f);

        // Used only by the non-Chinese branches, which insert the object's name clip between two
        // instruction clips.
        string objName = mCtrl.GetNameByType(mObjList[0].nType);

        List<AudioClip> mcpList = new List<AudioClip>();
        mcpList.Add(ResManager.GetClip("knowthesize_sound", "大小排序" + mCtrl.strEN));
        if (!bUper)
        {
            if (ApkInfo.IsChinese())
            {
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "按照大中小的顺序排列这些"));
            }
            else
            {
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "game-tips3-3-3-26" + mCtrl.strEN));//我们来按大小顺序排列蔬菜
                mcpList.Add(ResManager.GetClip("knowthesize_sound", objName + mCtrl.strEN));
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "game-tips3-3-3-27" + mCtrl.strEN));//从大的开始
            }

            for (int i = 0; i < mcpList.Count; i++)
            {
                // Clips play one after another, each wait lasting that clip's length.
                mCtrl.SoundCtrl.PlaySound(mcpList[i], 1f);
                yield return new WaitForSeconds(mcpList[i].length);
            }
        }
        else
        {
            if (ApkInfo.IsChinese())
            {
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "按照小中大的顺序排列这些" + mCtrl.strEN));
            }
            else
            {
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "game-tips3-3-3-26" + mCtrl.strEN));//我们来按大小顺序排列蔬菜
                mcpList.Add(ResManager.GetClip("knowthesize_sound", objName + mCtrl.strEN));
                mcpList.Add(ResManager.GetClip("knowthesize_sound", "game-tips3-3-3-27-1" + mCtrl.strEN));//从小的开始
            }

            for (int i = 0; i < mcpList.Count; i++)
            {
                mCtrl.SoundCtrl.PlaySound(mcpList[i], 1f);
                yield return new WaitForSeconds(mcpList[i].length);
            }
        }
    }
    #endregion

    #region 播放错误语音提示
    /// <summary>
    /// 播放错误语音提示
    /// </summary>
    public void PlayWrongSound()
    {
        // Stops tip audio and any earlier wrong-answer coroutine first, so repeated wrong presses
        // never overlap their prompts.
        mCtrl.SoundCtrl.StopTipSound();
        StopWrongSound();
        theIEWrongSound = iePlayWrongSoundTip();
        mCtrl.StartCoroutine(theIEWrongSound);
    }

    public void StopWrongSound()
    {
        // Unity stops a coroutine only on the component that started it, so this stop is sent to
        // the controller that ran it.
        if (theIEWrongSound != null)
            mCtrl.StopCoroutine(theIEWrongSound);
        mCtrl.SoundCtrl.StopSound();
    }

    IEnumerator iePlayWrongSoundTip()
    {
        yield return new WaitForSeconds(0.1f);

        List<AudioClip> mcpList = new List<AudioClip>();
        mcpList.Add(ResManager.GetClip("knowthesize_sound", "不对哦" + mCtrl.strEN));
        // Wraps the counter so the three follow-up clips rotate; for example, the fourth wrong
        // answer sees 4, resets to 1 and plays the first clip again.
        if (nsoundID > 3)
        {
            nsoundID = 1;
        }
        if (nsoundID == 1)
        {
            mcpList.Add(ResManager.GetClip("knowthesize_sound", "再想一想" + mCtrl.strEN));
        }
        else if (nsoundID == 2)
        {
            mcpList.Add(ResManager.GetClip("knowthesize_sound", "再来一次" + mCtrl.strEN));
        }
        else if (nsoundID == 3)
        {
            mcpList.Add(ResManager.GetClip("knowthesize_sound", "再试试吧" + mCtrl.strEN));
        }
        nsoundID++;

        for (int i = 0; i < mcpList.Count; i++)
        {
            mCtrl.SoundCtrl.PlaySound(mcpList[i], 1f);
            yield return new WaitForSeconds(mcpList[i].length);
        }
    }
    #endregion

    #region 引导点击动画
    /// <summary>
    /// Creates the guide hand lazily and reuses it, and moves it to the last sibling so it draws
    /// over the objects.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)//引导点击 世界位置和本地坐标加偏移
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }



    /// <summary>
    /// 引导滑动动画
    /// </summary>
    /// <param name="_pos1"> 世界 坐标 起始点</param>
    /// <param name="pos2">    世界 坐标 结束点</param>
    private void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        // Shares the single lazily created guide hand with GuideClick; the start and end points
        // are world positions.
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1, "hand");
        mClickGuide.SetDragDate(new Vector3(0,0,0),0.4f);
        
    }

    /// <summary>
    /// 消除提示手
    /// </summary>
    private void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }

    /// <summary>
    /// 消除引导滑动
    /// </summary>
    private void closeHandDrag()
    {
        // Called when any object is picked, so the drag guide disappears as soon as the child
        // starts dragging.
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
    #endregion

}
