/*
 * Free sorting exercise: the player drags DragItems into random empty slots 0 to 7 of two
 * stations. ClkOK accepts any split in which the left and right pans are separated by one rule
 * read from the item names. Update carries the drag, drop and return logic. ClkOK freezes input,
 * gathers the names and adds a single result, and NextGame saves it one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game4_301 : MonoBehaviour 
{

    OKBtnCtl mOK;
    InputPlane mInput;
    DragItem mSelect;
    Vector3 mOffset;
    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
    }


    void Update()
    {
        if (m_clickok) return;

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, out mOffset);

            if (null != mSelect)
            {
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                mOffset = mSelect.transform.localPosition - CommonTrain.getMouseLocalPos(transform);

                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
                mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                DragItemStation targetStation;
                CommonTrain.getMouseHitObj(out targetStation, out mOffset);

                Transform targetPos = null;
                if (null != targetStation)
                {
                    // The station must have children named 0 to 7. The first empty one in the
                    // order CommonTrain.BreakRank returns receives the item, and a full station
                    // sends it back.
                    List<int> from = new List<int>();
                    from.Add(0);
                    from.Add(1);
                    from.Add(2);
                    from.Add(3);
                    from.Add(4);
                    from.Add(5);
                    from.Add(6);
                    from.Add(7);
                    List<int> to = CommonTrain.BreakRank(from);
                    foreach (int n in to)
                    {
                        if (targetStation.transform.Find(n + "").childCount == 0)
                        {
                            targetPos = targetStation.transform.Find(n + "");
                            break;
                        }
                    }
                }
                if (null != targetPos)
                {
                    mSelect.transform.SetParent(targetPos);
                    mSelect.mRtran.anchoredPosition3D = Vector3.zero;
                    SoundManager.Get().PlayShort("进去");
                }
                else
                {
                    mSelect.ResetPos();
                    // Moves the OK button back to the top of the draw order after the item
                    // returns.
                    mOK.transform.SetAsLastSibling();
                }

                mSelect = null;
            }
        }
    }


    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        List<string> ppl_left = new List<string>();
        List<string> ppl_right = new List<string>();

        // Only the first child of each filled slot is read, and empty slots are skipped, so items
        // that were never placed do not affect the result.
        for (int i = 0; i < 8; i++)
        {
            //左
            Transform lc = transform.Find("pan0/station/" +i);
            if (lc.childCount>0)
            {
                ppl_left.Add(lc.GetChild(0).gameObject.name);
            }
            //右
            Transform rc = transform.Find("pan1/station/" + i);
            if (rc.childCount > 0)
            {
                ppl_right.Add(rc.GetChild(0).gameObject.name);
            }			
        }

        bool is_ok=false;

        // Both pans must hold at least one item; otherwise is_ok stays false.
        if (0<ppl_left.Count&&0<ppl_right.Count)
        {
            #region 按类型
            // Each check tests two mirror cases, for example every left name containing a- and
            // every right name b-, or the reverse. The checks run in order, and later ones are
            // skipped once one has passed.
            if (!is_ok)
            {
                bool is_ok_00=true,is_ok_01=true;
                for (int i = 0; i < ppl_left.Count; ++i)
                {
                    is_ok_00 = is_ok_00 && ppl_left[i].Contains("a-");
                    is_ok_01 = is_ok_01 && ppl_left[i].Contains("b-");
                }

                for (int i = 0; i < ppl_right.Count; ++i)
                {
                    is_ok_00 = is_ok_00 && ppl_right[i].Contains("b-");
                    is_ok_01 = is_ok_01 && ppl_right[i].Contains("a-");
                }

                is_ok = is_ok_00 || is_ok_01;
            }
            #endregion
            #region 按规则
            // Second split: -0- in every left name and -2- in every right name, or the reverse.
            if (!is_ok)
            {
                bool is_ok_02 = true, is_ok_03 = true;
                for (int i = 0; i < ppl_left.Count; ++i)
                {
                    is_ok_02 = is_ok_02 && ppl_left[i].Contains("-0-");
                    is_ok_03 = is_ok_03 && ppl_left[i].Contains("-2-");
                }

                for (int i = 0; i < ppl_right.Count; ++i)
                {
                    is_ok_02 = is_ok_02 && ppl_right[i].Contains("-2-");
                    is_ok_03 = is_ok_03 && ppl_right[i].Contains("-0-");
                }

                is_ok = is_ok_02 || is_ok_03;
            }
            #endregion
            #region 按样子
            // Third split, on -1 against -2. Example: left a-0-1 and b-2-1 with right a-2-2 fails
            // the first two checks because the left pan is mixed. It passes here, since both left
            // names contain -1 and the right name contains -2.
            if (!is_ok)
            {
                bool is_ok_04 = true, is_ok_05 = true;
                for (int i = 0; i < ppl_left.Count; ++i)
                {
                    is_ok_04 = is_ok_04 && ppl_left[i].Contains("-1");
                    is_ok_05 = is_ok_05 && ppl_left[i].Contains("-2");
                }
                for (int i = 0; i < ppl_right.Count; ++i)
                {
                    is_ok_04 = is_ok_04 && ppl_right[i].Contains("-2");
                    is_ok_05 = is_ok_05 && ppl_right[i].Contains("-1");
                }

                is_ok = is_ok_04 || is_ok_05;
            }
            #endregion
        }

        // One result per round, true only if some split passed.
        mGameStatistics.Add(is_ok);

        return true;
    }

    public void InputFlush(int number)
    {

    }

    public void InputHide()
    { 
    
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

}
