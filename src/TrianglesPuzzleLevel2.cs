/*
 * Runs a shape-cutting round: a numbered shape enters, the player drags a straight line across it,
 * and the direction of the stroke is tested against the shape's two accepted cut directions. Init
 * starts TInit, which picks an unused number and builds the shape, an orange guide line and a hint
 * hand. It then either plays a scripted demonstration through CutExample or enables input for
 * Update. Update turns a mouse press, hold and release into a line from start to end; on release
 * it either starts Cut or shakes the shape and records an error. Cut and CutExample both destroy
 * every child of this object and call Init again, so each round is rebuilt from scratch until Cut
 * hands off to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrianglesPuzzleLevel2 : MonoBehaviour
{
    /// <summary>
    /// Gates Update; it stays false while a shape enters, during the demonstration and while a cut
    /// plays.
    /// </summary>
    bool canClick;
    /// <summary>
    /// Set on the first press that hits a collider and never cleared, so the hint hand is built
    /// only in rounds before the player's first stroke.
    /// </summary>
    bool isdrag;
    /// <summary>
    /// Counts successful player cuts; the demonstration does not add to it.
    /// </summary>
    int playTimes;
    /// <summary>
    /// Pool of shape numbers not yet shown; it is refilled with 1 to 10 once empty, so a number
    /// repeats only after all ten have appeared.
    /// </summary>
    List<int> numList;

    Transform current { get; set; }
    /// <summary>
    /// Stroke endpoints in this transform's local space; both are reset to zero on every release.
    /// </summary>
    Vector3 start = Vector3.zero;
    Vector3 end = Vector3.zero;
    /// <summary>
    /// The y of 5 is the line's thickness while dragging; x is overwritten with the stroke length.
    /// </summary>
    Vector2 size = Vector2.one * 5;

    /// <summary>
    /// Collider hit by the press; a non-null value marks a stroke in progress.
    /// </summary>
    Transform mSelect;
    RectTransform lrt;
    Vector3 eular = Vector3.zero;
    UnityEngine.UI.Image hand;
    Transform knife;
    /// <summary>
    /// Last world pointer position, compared each frame so the drag sound plays only while the
    /// pointer moves.
    /// </summary>
    Vector3 lastPos;

    /// <summary>
    /// True only for the first round, which plays the demonstration instead of accepting input.
    /// </summary>
    bool example = true;
    public void Init()
    {
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        if (numList == null || numList.Count == 0)
        {
            numList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        }
        numList = Common.BreakRank<int>(numList);
        // The int overload of Random.Range excludes its upper bound, so the value is 101 to 1000
        // before the modulo; with ten numbers left, 537 gives index 7.
        int _index = Random.Range(101, 1001) % numList.Count;

        int _num = numList[_index];
        if (example)
        {
            // The demonstration always uses shape 7.
            _num = 7;
        }

        // Removing the chosen number keeps it from being picked again until the pool refills.
        numList.Remove(_num);

        current = UguiMaker.newGameObject(_num.ToString(), transform).transform;

        UguiMaker.InitGameObj(current.gameObject, transform, _num.ToString(), new Vector3(0, 500f, 0), Vector3.one * 1.5f);
        TrPShape trps = current.gameObject.AddComponent<TrPShape>();
        trps.initPos = new Vector3(0, 500f, 0);
        trps.tarPos = new Vector3(0, 0, 0);

        trps.Init();

        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        UnityEngine.UI.Image line = UguiMaker.newImage(string.Empty, transform, "trianglespuzzle_sprite", "white", false, LoadResourcesEnum.Ab);

        UguiMaker.InitGameObj(line.gameObject, transform, "line", new Vector3(0, 500f, 0), Vector3.one);
        lrt = line.rectTransform;
        // A left-middle pivot makes the line grow from the press point toward the pointer as its
        // width changes.
        lrt.pivot = new Vector2(0f, 0.5f);
        lrt.sizeDelta = new Vector2(10, 5);
        lrt.gameObject.SetActive(false);
        line.color = new Color32(255, 90, 0, 255);

        // Physics.Raycast in Update needs a collider on this object to register a press; it is
        // added only when none exists, so rebuilding rounds does not stack colliders.
        BoxCollider bc = this.GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = this.gameObject.AddComponent<BoxCollider>();
            bc.center = new Vector3(0, -50f, 0);
            bc.size = new Vector3(1280f, 750f);
        }

        yield return new WaitForSeconds(0.5f);
        // Demonstration path: canClick stays false, so strokes are ignored until the next round.
        if (example)
        {
            example = false;

            TrianglesPuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-4-9" + ApkInfo.GetTipsLastName(), 1f, true);
            yield return new WaitForSeconds(1f);
            StartCoroutine(CutExample());
        }
        else
        {
            canClick = true;
            yield return new WaitForSeconds(2f);
        }
        

        // In the demonstration round the hand is still built here, after CutExample has started;
        // CutExample waits two seconds before hiding it, so it shows meanwhile.
        if (!isdrag)
        {
            #region <![CDATA[
            Vector3 _pos = trps.handPos;
            hand = UguiMaker.newImage("hand", transform, "trianglespuzzle_sprite", "hand", false,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(hand.gameObject, transform, "hand", _pos, Vector3.one);
            hand.rectTransform.pivot = new Vector2(0f, 1f);
            CTSHand ctsHand = hand.gameObject.AddComponent<CTSHand>();
            Vector3 dir = trps.dir;
            Vector3 linedir, curlinedir;
            linedir = curlinedir = Vector3.zero;
            dir.z = 0;
            dir *= 300;

            // The branches order the two endpoints so linedir points down, or right when the
            // direction is horizontal, and curlinedir points the opposite way; e.g. dir (0.6,
            // -0.8, 0) scales to (180, -240, 0) for linedir and (-180, 240, 0) for curlinedir.
            if (dir.y < 0)
            {
                linedir = dir;
                dir.y = -dir.y;
                dir.x = -dir.x;
                curlinedir = dir;
            }
            else if (dir.y > 0)
            {
                curlinedir = dir;
                dir.y = -dir.y;
                dir.x = -dir.x;
                linedir = dir;
            }
            else if (dir.x > 0)
            {
                linedir = dir;
                dir.y = -dir.y;
                dir.x = -dir.x;
                curlinedir = dir;
            }
            else
            {
                curlinedir = dir;
                dir.y = -dir.y;
                dir.x = -dir.x;
                linedir = dir;
            }

            // Both offsets are added to the hand's anchored position and converted from this
            // object's local space to world space before CTSHand.Init.
            linedir = transform.TransformPoint(linedir + hand.rectTransform.anchoredPosition3D);
            curlinedir = transform.TransformPoint(curlinedir + hand.rectTransform.anchoredPosition3D);

            ctsHand.Init(hand, linedir, curlinedir);

            #endregion
        }

    }

    private void Update()
    {
        if (!canClick)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A press starts a stroke only when none is in progress and the ray hits any collider.
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    mSelect = hit.transform;
                    start = Common.getMouseLocalPos(this.transform);
                    lrt.anchoredPosition3D = start;
                    end = start;
                    // ResetLine sets the height to 20 and hides the line; it is shown again at
                    // once, and the first drag frame sets the height back to 5 through size.
                    ResetLine();
                    lrt.gameObject.SetActive(true);

                    if (!isdrag)
                    {
                        isdrag = true;

                        if (hand != null && hand.gameObject.activeSelf)
                        {
                            hand.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (mSelect != null)
            {
                if (lrt.gameObject.activeSelf)
                {
                    Vector3 _mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    _mousePos.z = 0;
                    // The lastPos check skips the sound on the first frame after start, when no
                    // previous position exists.
                    if (_mousePos - lastPos != Vector3.zero && lastPos != Vector3.zero)
                    {
                        if (!TrianglesPuzzleCtrl.gInstanse.mSound.IsPlayingOnly())
                        {
                            TrianglesPuzzleCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f,false);
                        }
                    }
                    lastPos = _mousePos;
                    // Converting to local space makes end comparable with start, which
                    // Common.getMouseLocalPos gives relative to this transform.
                    Vector3 _vec = transform.InverseTransformPoint(_mousePos);
                    _vec.z = 0;
                    end = _vec;
                    Vector3 _diff = end - start;
                    // Rotating the x-axis toward the stroke with a left pivot makes the line span
                    // start to end; start (0, 0) and end (30, 40) give width 50.
                    lrt.rotation = Quaternion.FromToRotation(Vector3.right, _diff.normalized);
                    size.x = Vector3.Magnitude(_diff);
                    lrt.sizeDelta = size;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                // Because _diff is normalized here, the width set below is 1 for any stroke that
                // moved and 0 for a click without movement.
                Vector3 _diff = Vector3.Normalize(end - start);

                lrt.rotation = Quaternion.FromToRotation(Vector3.right, _diff.normalized);
                size.x = Vector3.Magnitude(_diff);
                lrt.sizeDelta = size;

                TrPShape trps = current.GetComponent<TrPShape>();

                Vector3 dir = trps.dir;
                Vector3 dir1 = trps.dir1;


                // The absolute dot product accepts a stroke drawn either way along each cut; if
                // dir and dir1 are unit vectors, 0.99 allows about 8 degrees off. A click without
                // movement gives 0 and falls to the error branch.
                float val = Mathf.Abs(Vector3.Dot(_diff, dir));
                float val1 = Mathf.Abs(Vector3.Dot(_diff, dir1));

                knife = current.Find("knife");
                if (val > 0.99f)
                {
                    int ti = 0;
                    // Shape "10" moves its knife per cut, and the id passed to Cut chooses which
                    // child pair is hidden.
                    if (current.name.Equals("10"))
                    {
                        knife.localPosition = new Vector3(56.3f, -5f, 0f);

                        ti = 2;
                    }

                    knife.rotation = Quaternion.FromToRotation(Vector3.right, _diff.normalized);

                    // Cleared before Cut starts so no further stroke counts until the next round's
                    // TInit enables input again.
                    canClick = false;
                    StartCoroutine(Cut(ti));

                    GlobalParam.AddQuesCorrect();
                }
                else if (val1 > 0.99f)
                {
                    int te = 0;
                    if (current.name.Equals("10"))
                    {
                        knife.localPosition = new Vector3(0f, 8.2f, 0f);

                        te = 4;
                    }

                    knife.rotation = Quaternion.FromToRotation(Vector3.right, _diff.normalized);
                    canClick = false;
                    StartCoroutine(Cut(te));

                    GlobalParam.AddQuesCorrect();
                }
                else
                {
                    // The int overload of Random.Range(0, 1) returns 0, so tip 13 is the one
                    // played.
                    int _id = Random.Range(0, 1);
                    string _tips = "game-tips3-4-4-" + (_id + 13).ToString();
                    TrianglesPuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb(_tips + ApkInfo.GetTipsLastName(), 1f, true);

                    trps.CtrlShake();

                    GlobalParam.AddQuesError();
                }
            }

            // Cleared on every release, even when the press hit nothing.
            mSelect = null;
            end = start = Vector3.zero;
        }
    }

    /// <summary>
    /// Collapses the line to zero length and hides it; Update calls it at the start of each stroke.
    /// </summary>
    public void ResetLine()
    {
        lrt.sizeDelta = new Vector2(0, 20);
        lrt.gameObject.SetActive(false);
    }


    /// <summary>
    /// Performs the cut along dir without input, then restarts with example already false, so the
    /// next round accepts strokes.
    /// </summary>
    IEnumerator CutExample()
    {
        TrPShape trps = current.GetComponent<TrPShape>();

        Vector3 dir = trps.dir;
        Vector3 dir1 = trps.dir1;

        var linedir = dir;

        float val = Mathf.Abs(Vector3.Dot(linedir, dir));
        float val1 = Mathf.Abs(Vector3.Dot(linedir, dir1));

        knife = current.Find("knife");
        int id = 0;
        // Only shape "10" gets a knife offset and id 2, which hides children 2 and 3 below.
        if (current.name.Equals("10"))
        {
            knife.localPosition = new Vector3(56.3f, -5f, 0f);
            id = 2;
        }

        knife.rotation = Quaternion.FromToRotation(Vector3.right, linedir.normalized);
        if (current.name.Contains("10"))
        {
            if (id == 2)
            {
                current.GetChild(2).gameObject.SetActive(false);
                current.GetChild(3).gameObject.SetActive(false);
            }
            else if (id == 4)
            {
                current.GetChild(0).gameObject.SetActive(false);
                current.GetChild(1).gameObject.SetActive(false);
            }
        }

        yield return new WaitForSeconds(2f);
        knife.gameObject.SetActive(true);
        hand.gameObject.SetActive(false);
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("cut");

        // GetComponentsInChildren returns current's own TrPShape first, so starting at 1 moves
        // only the pieces, each after taking its current local position as initPos.
        TrPShape[] trs = current.GetComponentsInChildren<TrPShape>();    
        for (int i = 1; i < trs.Length; i++)
        {
            Vector3 _vec = trs[i].transform.localPosition;
            trs[i].initPos = _vec;
            trs[i].CtrlMove(0.08f);
        }

        yield return new WaitForSeconds(3f);

        // Destroy takes effect at the end of the frame, so childCount and the indexes stay stable
        // and every child, including the line and hand, is removed.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Destroy(this.transform.GetChild(i).gameObject);
        }

        Init();
    }

    IEnumerator Cut(int _id = 0)
    {
        knife.gameObject.SetActive(true);
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("cut");

        // The int range gives -10 to 9: 11 of the 20 values choose tip 10 and the other 9 choose
        // tip 12.
        int ran = Random.Range(-10, 10);

        if (ran <= 0)
        {
            ran = 10;
        }
        else
        {
            ran = 12;
        }

        string str = "game-tips3-4-4-" + ran.ToString();
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayTipDefaultAb(str + ApkInfo.GetTipsLastName(), 1f, true);

        // For shape "10", _id 2 hides children 2 and 3 and _id 4 hides 0 and 1; other shapes pass
        // 0 and keep every child.
        if (current.name.Contains("10"))
        {
            if (_id == 2)
            {
                current.GetChild(2).gameObject.SetActive(false);
                current.GetChild(3).gameObject.SetActive(false);
            }
            else if (_id == 4)
            {
                current.GetChild(0).gameObject.SetActive(false);
                current.GetChild(1).gameObject.SetActive(false);
            }
        }

        TrPShape[] trs = current.GetComponentsInChildren<TrPShape>();
        for (int i = 1; i < trs.Length; i++)
        {
            Vector3 _vec = trs[i].transform.localPosition;
            trs[i].initPos = _vec;

            trs[i].CtrlMove(0.08f);
        }

        yield return new WaitForSeconds(3f);

        playTimes++;
        // Cuts 1 to 3 rebuild a round, so the fourth successful cut calls CallBackFinish2 and no
        // new round is built.
        if (playTimes <= 3)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Destroy(this.transform.GetChild(i).gameObject);
            }

            Init();
        }
        else
        {
            TrianglesPuzzleCtrl.gInstanse.CallBackFinish2();
        }
    }



}
