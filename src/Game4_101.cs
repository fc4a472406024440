/*
 * Drag-and-drop counting question. Update picks up a DragItem and lifts it onto this object so it
 * can move anywhere. On release over a DragItemStation it is placed in a random empty slot among
 * that station's nine children; otherwise it is sent back. ClkOK locks input and adds one answer,
 * which is correct only when the nine slots under animal/space hold exactly seven items with "a0"
 * in their names and nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game4_101 : MonoBehaviour
{
    OKBtnCtl mOK;

    DragItem mSelect;

    Vector3 mOffset;

    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_clickok)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);

            if (null != mSelect)
            {
                // Reparented so it draws above everything and its position is set in this object's
                // local space.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();

                // Recomputed after reparenting, in the space getMouseLocalPos uses, so the item
                // stays under the same point of the pointer while dragged.
                mOffset = transform.worldToLocalMatrix.MultiplyPoint(mSelect.transform.position) - CommonTrain.getMouseLocalPos(transform);

                SoundManager.Get().PlayShort("select0");
            }
        }

        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }

        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation station;
            CommonTrain.getMouseHitObj<DragItemStation>(out station, ref mOffset);

            if (null != station)
            {
                List<Transform> can_plant = new List<Transform>();

                // Slots are children named 0 to 8, and a slot is free when it has no child.
                for (int i = 0; i < 9; i++)
                {
                    var child = station.transform.Find(i + "");
                    if (child.childCount == 0)
                    {
                        can_plant.Add(child);
                    }
                }

                if (0 < can_plant.Count)
                {
                    // Picks a random free slot. If all nine slots are full, the item returns to
                    // its start.
                    mSelect.transform.SetParent(can_plant[UnityEngine.Random.Range(0, 1000) % can_plant.Count]);
                    mSelect.transform.localPosition = Vector3.zero;

                    SoundManager.Get().PlayShort("进去");
                }
                else
                {
                    mSelect.ResetPos(40);
                }
            }
            else
            {
                mSelect.ResetPos(40);
            }

            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        // correct stays true only if no filled slot holds an item without "a0" in its name.
        bool correct = true;
        int correct_count = 0;

        for (int i = 0; i < 9; i++)
        {
            var space = transform.Find("animal/space/" + i);
            if (0 < space.childCount)
            {
                var select = space.GetChild(0);
                if (null != select)
                {
                    if (select.gameObject.name.Contains("a0"))
                    {
                        correct_count++;
                    }
                    else
                    {
                        correct = false;
                    }
                }
            }
        }

        // Example: seven "a0" items and nothing else counts as correct, while six "a0" items, or
        // seven plus one other item, counts as wrong.
        if (correct_count != 7)
        {
            correct = false;
        }

        mGameStatistics.Add(correct);

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
