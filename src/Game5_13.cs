/*
 * Runs a one-shot sorting task. One of four left targets and one of four right targets are picked
 * at random, the player drags items onto them, and the OK button ends the game. Update handles
 * press, drag and release. A successful drop hides the dragged item and fades in the same-named
 * image inside the target with the TShow coroutine. NextGame later judges the result only by which
 * child images on each side have become mostly opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_13 : MonoBehaviour {
    void Start() {
        mGameStatistics.BeginRecordTime();
        // Random.Range(0, 1000) % 4 yields 0 to 3, so one of "left0" to "left3" is shown; the
        // right side is picked the same way.
        mLeft = transform.Find("left" + Random.Range(0, 1000) % 4);
        mRight = transform.Find("right" + Random.Range(0, 1000) % 4);
        mLeft.gameObject.SetActive(true);
        mRight.gameObject.SetActive(true);

        List<Vector3> listPos = CommonTrain.BreakRank(CommonTrain.PosSortByWidth(1800, 2, 70));
        mLeft.transform.localPosition = listPos[0];
        mRight.transform.localPosition = listPos[1];

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 20f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();
    }

    GameStatistics mGameStatistics = new GameStatistics();

    void Update() {
        if (!canUpdate) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            Transform selectObj = null;
            CommonTrain.getMouseHitObj<Transform>(out selectObj, ref offset);
            if (null != selectObj) {
                // A hit object that carries its own DragItem is dragged directly, keeping the grab
                // offset.
                mSelect = selectObj.gameObject.GetComponent<DragItem>();
                if (null != mSelect) {
                    mSelect.transform.SetAsLastSibling();
                    SoundManager.Get().PlayShort("select0", 0.4f);
                }
                else {
                    // Otherwise the hit object acts as a source icon: it is hidden, and the
                    // same-named DragItem under this transform is activated and dragged with a
                    // zero offset, so it sits centered on the cursor.
                    selectObj.gameObject.SetActive(false);
                    selectObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    mSelect = transform.Find(selectObj.gameObject.name).GetComponent<DragItem>();
                    mSelect.gameObject.SetActive(true);
                    offset = Vector3.zero;
                    SoundManager.Get().PlayShort("select0", 0.4f);
                }
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelect) {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + offset;
        }
        else if (Input.GetMouseButtonUp(0) && null != mSelect) {
            InputStation selectInput = null;

            Vector3 localMousePos = CommonTrain.getMouseLocalPos(transform);

            RectTransform rtLeft = mLeft.GetComponent<RectTransform>();
            RectTransform rtRight = mRight.GetComponent<RectTransform>();
            Vector2 leftScale = new Vector2(rtLeft.sizeDelta.x * mLeft.localScale.x, rtLeft.sizeDelta.y * mLeft.localScale.y);
            Vector2 rightScale = new Vector2(rtRight.sizeDelta.x * mRight.localScale.x, rtRight.sizeDelta.y * mRight.localScale.y);
            // The drop radius is half the diagonal of the scaled rect; for a 200 by 150 rect at
            // scale 1 that is 125, so a release within 125 units of the target center counts as a
            // hit.
            float radiusLeft = Mathf.Sqrt(leftScale.x * leftScale.x + leftScale.y * leftScale.y) * 0.5f;
            float radiusRight = Mathf.Sqrt(rightScale.x * rightScale.x + rightScale.y * rightScale.y) * 0.5f;
            float distLeft = Vector3.Distance(localMousePos, mLeft.transform.localPosition);
            float distRight = Vector3.Distance(localMousePos, mRight.transform.localPosition);
            if (distLeft < radiusLeft) {
                selectInput = mLeft.GetComponent<InputStation>();
            }
            // This test runs after the left one, so when both circles contain the point the right
            // target wins.
            if (distRight < radiusRight) {
                selectInput = mRight.GetComponent<InputStation>();
            }

            if (null != selectInput) {
                mSelect.gameObject.SetActive(false);

                StartCoroutine(TShow(selectInput.transform, mSelect.gameObject.name));
                SoundManager.Get().PlayShort("进去", 1f);
            }
            else {
                // A missed drop sends the item back through ResetPos.
                mSelect.ResetPos(40f);
            }
            mSelect = null;
        }
    }

    IEnumerator TShow(Transform hand, string thing_name) {
        Image img = hand.Find(thing_name).GetComponent<Image>();
        img.gameObject.SetActive(true);
        // i advances by 0.07 once per frame, giving 15 steps from 0 to 0.98 before the loop exits
        // and the last line forces full opacity.
        for (float i = 0f; i < 1f; i += 0.07f) {
            img.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, i);
            yield return 1;
        }
        img.color = Color.white;
    }
    DragItem mSelect;

    Transform mLeft;
    Transform mRight;
    bool canUpdate = true;
    Vector3 offset = Vector3.zero;

    void NextGame() {
        // An alpha above 0.5 means an item was dropped on that side and its fade is past halfway.
        if (mLeft.Find("shoulian").GetComponent<Image>().color.a > 0.5f
            && mRight.Find("jiezhi").GetComponent<Image>().color.a > 0.5f) {
            mGameStatistics.AddCorrect();
        }
        else {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    OKBtnCtl mOK;
    public bool ClkOK() {
        // Disabling Update stops further drags while NextGame waits 1 s before scoring.
        canUpdate = false;
        Invoke("NextGame", 1f);
        return true;
    }
}
