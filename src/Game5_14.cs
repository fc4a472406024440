/*
 * Runs a matching task in which three figures, "ren0" to "ren2", are dragged into slots "input0"
 * to "input2", each slot holding at most one figure. Start reorders the figures' starting spots
 * with BreakRank and records them as reset positions. A guide hand demonstrates one drag until the
 * first pick-up hides it. ClkOKBtn scores the layout by looking for specific figures as children
 * of specific slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game5_14 : MonoBehaviour {
    void Start() {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottom + new Vector2(0, 10f), CommonTrain.gBottom + new Vector2(0, -180f), ClkOKBtn);
        mOK.Show();

        List<DragItem> listObj = new List<DragItem>();
        List<Vector3> listPos = new List<Vector3>();
        for (int i = 0; i < 3; i++) {
            DragItem item = transform.Find("ren" + i).GetComponent<DragItem>();
            listObj.Add(item);
            listPos.Add(item.transform.localPosition);
        }
        // The same three positions are reused and only reassigned through BreakRank; SetResetPos
        // makes ResetPos return each figure to its new spot.
        listPos = CommonTrain.BreakRank(listPos);
        for (int i = 0; i < 3; i++) {
            listObj[i].transform.localPosition = listPos[i];
            listObj[i].SetResetPos(listPos[i]);
        }
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        mHand = GuideHand.Create(transform);
        mHand.PlayDrag2Hide(transform.Find("ren2").localPosition, transform.Find("input1").localPosition, 1);
    }

    GameStatistics mGameStatistics = new GameStatistics();
    Vector3 offset = Vector3.zero;
    bool canUpdate = true;
    void Update() {
        if (!canUpdate) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref offset);
            if (null != mSelect) {
                // Reparenting to the root lifts a figure out of any slot it occupied, so that slot
                // reads as empty for the rest of the drag.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                SoundManager.Get().PlayShort("select0", 0.4f);
                mHand.gameObject.SetActive(false);
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelect) {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + offset;
        }
        else if (Input.GetMouseButtonUp(0) && null != mSelect) {
            InputStation selectInput = null;
            // The first hit that carries an InputStation decides the drop target.
            foreach (RaycastHit hit in CommonTrain.getMouseRayHits()) {
                selectInput = hit.collider.gameObject.GetComponent<InputStation>();
                if (selectInput != null) {
                    break;
                }
            }

            if (null != selectInput) {
                // A slot that already holds a figure gives it back: the occupant moves to the root
                // and is sent home, so each slot keeps at most one child.
                if (0 < selectInput.transform.childCount) {
                    DragItem di = selectInput.transform.GetChild(0).GetComponent<DragItem>();
                    di.transform.SetParent(transform);
                    di.ResetPos(80f);
                }
                mSelect.transform.SetParent(selectInput.transform);
                mSelect.transform.localPosition = Vector3.zero;
                SoundManager.Get().PlayShort("进去", 1f);
            }
            else {
                mSelect.ResetPos(80f);
            }
        }
    }

    DragItem mSelect;
    OKBtnCtl mOK;
    GuideHand mHand;
    bool ClkOKBtn() {
        canUpdate = false;
        Transform tf0 = transform.Find("input0/ren1");
        Transform tf1 = transform.Find("input1/ren2");
        Transform tf2 = transform.Find("input2/ren0");
        // Scores correct only for the exact pairing of input0 with ren1, input1 with ren2 and
        // input2 with ren0. Find with a path matches direct children, so any other arrangement
        // scores an error.
        if (null != tf0 && null != tf1 && null != tf2) {
            mGameStatistics.AddCorrect();
        }
        else {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 2f);
        return true;
    }
    void NextGame() {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
