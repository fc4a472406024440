/*
 * Sorting exercise: the player drags DragItems onto stations, and each drop lands in a randomly
 * picked empty child slot, named 0 to 9, of the station that was hit. A drop with no station or no
 * free slot sends the item back. ClkOK freezes input and scores the number of filled slots in two
 * pans, and NextGame saves the result after one second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game4_300 : MonoBehaviour {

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

        transform.Find("title").GetComponent<TitleSound >().InvokePlaySound();
    }


    void Update() 
    {
        if(m_clickok)return;

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, out mOffset);

            if (null!=mSelect)
            {
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                // After SetParent, the item's local position is already in this object's space, so
                // the grab offset is taken from it directly.
                mOffset = mSelect.transform.localPosition - CommonTrain.getMouseLocalPos (transform);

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
            if (null!=mSelect)
            {
                DragItemStation targetStation;
                CommonTrain.getMouseHitObj(out targetStation, out mOffset);

                Transform targetPos = null;
                if (null != targetStation)
                {
                    // The ten slot indices pass through CommonTrain.BreakRank, and the first index
                    // in the returned order whose slot has no children receives the item. Every
                    // station needs children named 0 to 9, or Find returns null.
                    List<int> from = new List<int>();
                    from.Add(0);
                    from.Add(1);
                    from.Add(2);
                    from.Add(3);
                    from.Add(4);
                    from.Add(5);
                    from.Add(6);
                    from.Add(7);
                    from.Add(8);
                    from.Add(9);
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
                    // Moves the OK button to the end of this object's children so it draws above
                    // the item that the drag raised.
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

        int repeat_num_0 = 0;
        int repeat_num_2 = 0;

        // A slot counts once if it has any child. pan0 must have exactly four filled slots and
        // pan2 exactly six, and each check adds one result, so the game records two answers. Other
        // pans are not counted.
        for (int i = 0; i <= 9; ++i)
        {
            if (0<transform.Find("layout0/pan0/station/" + i).childCount)
            {
                repeat_num_0++;
            }
        }

        for (int i = 0; i <= 9; ++i)
        {
            if (0 < transform.Find("layout0/pan2/station/" + i).childCount) 
            {
                repeat_num_2++;
            }
        }

        mGameStatistics.Add(4==repeat_num_0);
        mGameStatistics.Add(6 == repeat_num_2);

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
