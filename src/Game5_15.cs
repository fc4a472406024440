/*
 * Runs a seating task: three head markers, "h0" to "h2", are parked off-screen and dragged onto
 * seat stations, and the OK button checks each marker against a fixed seat. Pressing a scene
 * figure whose name contains "h" swaps its head sprite to a "c" variant and brings out the
 * matching marker. Dropping a marker off any station hides it again and restores the "h" sprite.
 * The listHead index, the digits after a name's first character and the answer order all line up,
 * so names must keep that form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_15 : MonoBehaviour {
    void Start() {
        mGameStatistics.BeginRecordTime();
        for (int i = 0; i <= 2; i++) {
            listHead.Add(transform.Find("h" + i).GetComponent<Image>());
            // The position 9999, 9999 parks a marker far outside the view until it is picked.
            listHead[i].transform.localPosition = new Vector3(9999, 9999, 0);
        }
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);

        mHand = GuideHand.Create(transform);
        // The hand positions are converted from world space into this transform's local space, the
        // space in which the hand and the markers move.
        mHand.PlayDrag2Hide(transform.worldToLocalMatrix.MultiplyPoint(transform.Find("scene/h0").position), transform.worldToLocalMatrix.MultiplyPoint(transform.Find("scene/sit/3-3").position), 1);
    }

    GameStatistics mGameStatistics = new GameStatistics();
    Vector3 offset = Vector3.zero;
    bool canUpdate = true;
    void Update() {
        if (!canUpdate) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            Transform selectObj = null;
            foreach (RaycastHit hit in CommonTrain.getMouseRayHits()) {
                // Any collider whose name contains "h" is accepted, which includes both scene
                // figures and markers already sitting on a seat.
                if (hit.collider.gameObject.name.Contains("h")) {
                    selectObj = hit.collider.gameObject.transform;
                }
                if (null != selectObj) {
                    break;
                }
            }
            if (null != selectObj) {

                if (null != selectObj.Find("head")) {
                    selectObj.Find("head").GetComponent<Image>().sprite = ResAb.LoadSprite("5-15_sprite", "c" + int.Parse(selectObj.gameObject.name.Substring(1)));
                }
                // "h2" parses to 2, so pressing either the figure or the marker named h2 picks
                // listHead[2]; re-picking a seated marker takes it off that seat.
                mSelect = listHead[int.Parse(selectObj.gameObject.name.Substring(1))].GetComponent<DragItem>();
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                mSelect.gameObject.SetActive(true);
                mSelect.transform.localScale = Vector3.one;
                SoundManager.Get().PlayShort("select0", 0.4f);
                mHand.gameObject.SetActive(false);
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelect) {
            // No offset is used, so the marker stays centered under the cursor.
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        }
        else if (Input.GetMouseButtonUp(0) && null != mSelect) {
            InputStation selectInput = null;
            foreach (RaycastHit hit in CommonTrain.getMouseRayHits()) {
                selectInput = hit.collider.gameObject.GetComponent<InputStation>();
                if (selectInput != null) {
                    break;
                }
            }

            if (null != selectInput) {
                mSelect.transform.SetParent(selectInput.transform);
                mSelect.transform.localPosition = Vector3.zero;
                // Seated markers show at 0.8 scale; picking one up restores scale 1.
                mSelect.transform.localScale = 0.8f * Vector3.one;
                SoundManager.Get().PlayShort("进去", 1f);
            }
            else {
                mSelect.gameObject.SetActive(false);
                mSelect.transform.localPosition = new Vector3(9999, 9999, 0);
                // Uses the same name parse as on press, here to restore the scene figure's
                // original "h" sprite.
                int index = int.Parse(mSelect.gameObject.name.Substring(1));
                transform.Find("scene/h" + index + "/head").GetComponent<Image>().sprite = ResAb.LoadSprite("5-15_sprite", "h" + index);
            }
            mSelect = null;
        }
    }
    DragItem mSelect;
    List<Image> listHead = new List<Image>();
    void NextGame() {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    OKBtnCtl mOK;
    GuideHand mHand;
    public bool ClkOK() {
        canUpdate = false;
        bool result = true;
        for (int i = 0; i < listHead.Count; i++) {
            // Any marker still inactive, either never placed or dropped off a seat, fails the
            // round.
            if (!listHead[i].gameObject.activeSelf) {
                result = false;
            }
        }
        // listAns[i] is the seat name required for listHead[i]: h0 on "1-3", h1 on "5-6" and h2 on
        // "2-1".
        List<string> listAns = new List<string>() { "1-3", "5-6", "2-1" };
        for (int i = 0; i < listHead.Count; i++) {
            if (!listHead[i].transform.parent.gameObject.name.Equals(listAns[i])) {
                result = false;
            }
        }

        if (result) {
            mGameStatistics.AddCorrect();
        }
        else {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();

        Invoke("NextGame", 1f);
        return true;
    }
}
