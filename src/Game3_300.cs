/*
 * Runs a four-round drag-and-drop quiz: in each round one animal is dragged around the scene, and
 * pressing OK checks which named colliders lie under it, records one right-or-wrong result, then
 * slides the next prompt title and animal into view. Update handles the drag only while m_clickok
 * is false. TOK is started from the OK callback; it locks input, scores the round chosen by
 * m_guanka, animates the change and advances m_guanka. After the fourth round the statistics,
 * timed from Start, are saved and handed on through NextGame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using System.Collections.Generic;
using System;

public class Game3_300 : MonoBehaviour
{
    OKBtnCtl mOK;
    /// <summary>
    /// Item currently being dragged, or null when no drag is in progress; it is set on mouse down
    /// and cleared on mouse up.
    /// </summary>
    DragItem mSelect;
    /// <summary>
    /// Passed by ref to the hit test and added to the pointer position on every frame of a drag.
    /// </summary>
    Vector3 mOffset;
    /// <summary>
    /// While true, Update ignores the mouse; TOK sets it while a round is being checked and clears
    /// it once the next round is set up.
    /// </summary>
    bool m_clickok;
    /// <summary>
    /// Current round index, 0 to 3, which selects the animal TOK checks and the one it brings in
    /// next.
    /// </summary>
    int m_guanka;
    /// <summary>
    /// Collects one result per round; timing starts in Start and stops in NextGame.
    /// </summary>
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
    }
    void Update()
    {
        if (m_clickok) return;
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // Moving the item to the end of its parent's child list draws it on top of its
                // siblings while it is dragged.
                mSelect.transform.SetAsLastSibling();
                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }
        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation mStation;
            CommonTrain.getMouseHitObj(out mStation, ref mOffset);
            // On release only a station under the pointer matters: over one, the item stays where
            // it was dropped; otherwise ResetPos(40) sends it back to its reset position.
            if (null != mStation)
            {
                SoundManager.Get().PlayShort("进去");
            }
            else
            {
                mSelect.ResetPos(40);
            }
            // Clearing the selection ends the drag, so the GetMouseButton branch stops moving the
            // item.
            mSelect = null;
        }
    }

    /// <summary>
    /// OK button callback; the check runs as a coroutine because each round animates over several
    /// frames.
    /// </summary>
    public bool ClkOK()
    {
        StartCoroutine(TOK());
        return true;
    }
    void NextGame()
    {
        // Reached through Invoke one second after the final round's result is added.
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    IEnumerator TOK()
    {
        // Locks dragging for the duration of the check.
        m_clickok = true;
        bool right = false;
        switch (m_guanka)
        {
            case 0:
                {
                    bool moveout = true;
                    // A ray with a zero direction acts as a point test: it returns every 2D
                    // collider overlapping the duck's world position, so an empty result means the
                    // duck lies over no collider at all.
                    RaycastHit2D[] hitInfo = Physics2D.RaycastAll(this.transform.Find("layout/duck").transform.position, Vector2.zero);
                    foreach (RaycastHit2D hit in hitInfo)
                    {
                        // Any hit means the duck is over something, and the round counts as right
                        // if any one hit is named "outside" or "weilan"; hits named "outside" and
                        // "tree" together still score right.
                        moveout = false;
                        if (hit.collider.gameObject.name.Equals("outside") || hit.collider.gameObject.name.Equals("weilan"))
                        {
                            right = true;
                        }
                    }
                    mGameStatistics.Add(right);

                    var oldItem = transform.Find("layout/duck");
                    // An animal over no collider is hidden; otherwise it stays visible but loses
                    // its DragItem, so it can no longer be picked up.
                    if (moveout)
                    {
                        oldItem.gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(oldItem.gameObject.GetComponent<DragItem>());
                    }

                    // The next prompt's sound is started before the slide begins.
                    transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
                    var title0 = transform.Find("title0");
                    var title1 = transform.Find("title1");

                    var newItem = transform.Find("layout/dog");
                    Vector3 pos_item0 = newItem.transform.localPosition;
                    // The incoming dog keeps its height and moves to x = 0, while the old title
                    // heads to x = -gWidth and the new title to x = 0.
                    Vector3 pos_item1 = new Vector3(0, pos_item0.y, 0);

                    Vector3 pos_a0 = title0.localPosition;
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0);

                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0, pos_b0.y, 0);
                    // i takes the values 0, 0.03, …, 0.99, so the slide lasts 34 frames, one per
                    // yield, and never reaches exactly 1.
                    for (float i = 0; i < 1; i += 0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);

                        newItem.transform.localPosition = Vector3.Lerp(pos_item0, pos_item1, i);
                        yield return 1;
                    }
                    // Because the loop stops at i = 0.99, the incoming title and item are set to
                    // their exact targets here.
                    title1.transform.localPosition = pos_b1;
                    newItem.transform.localPosition = pos_item1;
                    // A failed drop of the dog now returns it to its centred position rather than
                    // to where it started.
                    newItem.GetComponent<DragItem>().SetResetPos(pos_item1);

                    m_guanka = 1;

                    // Dragging is re-enabled before the one-second wait, while the OK button only
                    // reappears after it.
                    m_clickok = false;
                    yield return new WaitForSeconds(1);
                    // Moving the button last among its siblings draws it above the items that slid
                    // in.
                    mOK.transform.SetAsLastSibling();
                    mOK.Show();
                }
                break;
            case 1:
                {

                    right = false;
                    bool moveout = true;
                    // Round 1 checks the dog the same way, but here only a collider named
                    // "outside" counts as right.
                    RaycastHit2D[] hitInfo = Physics2D.RaycastAll(this.transform.Find("layout/dog").transform.position, Vector2.zero);
                    foreach (RaycastHit2D hit in hitInfo)
                    {
                        moveout = false;
                        if (hit.collider.gameObject.name.Equals("outside"))
                        {
                            right = true;
                        }
                    }
                    mGameStatistics.Add(right);

                    var oldItem = transform.Find("layout/dog");
                    if (moveout)
                    {
                        oldItem.gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(oldItem.gameObject.GetComponent<DragItem>());
                    }

                    transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1);
                    // Here title1 leaves and title2 arrives; the local names title0 and title1
                    // mean outgoing and incoming.
                    var title0 = transform.Find("title1");
                    var title1 = transform.Find("title2");

                    var newItem = transform.Find("layout/cow");
                    Vector3 pos_item0 = newItem.transform.localPosition;
                    Vector3 pos_item1 = new Vector3(0, pos_item0.y, 0);

                    Vector3 pos_a0 = title0.localPosition;
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0);

                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0, pos_b0.y, 0);
                    for (float i = 0; i < 1; i += 0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);

                        newItem.transform.localPosition = Vector3.Lerp(pos_item0, pos_item1, i);
                        yield return 1;
                    }
                    title1.transform.localPosition = pos_b1;
                    newItem.transform.localPosition = pos_item1;
                    newItem.GetComponent<DragItem>().SetResetPos(pos_item1);

                    m_guanka = 2;

                    m_clickok = false;
                    yield return new WaitForSeconds(1);
                    mOK.transform.SetAsLastSibling();
                    mOK.Show();
                }
                break;
            case 2:
                {

                    right = false;
                    bool moveout = true;
                    // Round 2 scores the cow as right only over "weilan", then brings in the fish
                    // and moves on to round 3.
                    RaycastHit2D[] hitInfo = Physics2D.RaycastAll(this.transform.Find("layout/cow").transform.position, Vector2.zero);
                    foreach (RaycastHit2D hit in hitInfo)
                    {
                        moveout = false;
                        if (hit.collider.gameObject.name.Equals("weilan"))
                        {
                            right = true;
                        }
                    }
                    mGameStatistics.Add(right);

                    var oldItem = transform.Find("layout/cow");
                    if (moveout)
                    {
                        oldItem.gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(oldItem.gameObject.GetComponent<DragItem>());
                    }

                    transform.Find("title3").GetComponent<TitleSound>().InvokePlaySound(1);
                    var title0 = transform.Find("title2");
                    var title1 = transform.Find("title3");

                    var newItem = transform.Find("layout/fish");
                    Vector3 pos_item0 = newItem.transform.localPosition;
                    Vector3 pos_item1 = new Vector3(0, pos_item0.y, 0);

                    Vector3 pos_a0 = title0.localPosition;
                    Vector3 pos_a1 = new Vector3(-CommonTrain.gWidth, pos_a0.y, 0);

                    Vector3 pos_b0 = title1.localPosition;
                    Vector3 pos_b1 = new Vector3(0, pos_b0.y, 0);
                    for (float i = 0; i < 1; i += 0.03f)
                    {
                        title0.transform.localPosition = Vector3.Lerp(pos_a0, pos_a1, i);
                        title1.transform.localPosition = Vector3.Lerp(pos_b0, pos_b1, i);

                        newItem.transform.localPosition = Vector3.Lerp(pos_item0, pos_item1, i);
                        yield return 1;
                    }
                    title1.transform.localPosition = pos_b1;
                    newItem.transform.localPosition = pos_item1;
                    newItem.GetComponent<DragItem>().SetResetPos(pos_item1);

                    m_guanka = 3;

                    m_clickok = false;
                    yield return new WaitForSeconds(1);
                    mOK.transform.SetAsLastSibling();
                    mOK.Show();
                }
                break;
            case 3:
                {

                    right = false;
                    // In the final round only a collider named "shui" counts, and the fish is
                    // neither hidden nor disabled.
                    RaycastHit2D[] hitInfo = Physics2D.RaycastAll(this.transform.Find("layout/fish").transform.position, Vector2.zero);
                    foreach (RaycastHit2D hit in hitInfo)
                    {
                        if (hit.collider.gameObject.name.Equals("shui"))
                        {
                            right = true;
                        }
                    }
                    mGameStatistics.Add(right);


                    // m_clickok stays true from here on, so no further drags are possible while
                    // NextGame waits its one second.
                    Invoke("NextGame", 1);
                }
                break;
        }
    }
}
