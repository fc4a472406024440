/*
 * Runs level one of a cake-dividing game: the player splits a square cake into equal parts by
 * dragging straight lines between sixteen edge points, then presses a button to have the cut
 * checked. Init runs a one-time demo (Show) while isdrag is still false, and otherwise goes
 * straight to TInit, which builds the cake, the points, the drag line and the check button for one
 * round. Update turns mouse input into a stretched drag line, and SetLine turns it into a placed
 * cut, keyed by the two point indices it joins. Check compares the placed cuts in pointList with
 * fixed solution patterns, and record remembers which patterns were already used. ResetData moves
 * each solved cake into bg and starts the next round until bg holds five children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class DividingACakeLevel1 : MonoBehaviour
{

    /// <summary>
    /// Created once in Init and never destroyed between rounds; solved cakes are reparented under
    /// it, so its child count is the progress counter read in ResetData.
    /// </summary>
    RawImage bg { get; set; }


    Image hand { get; set; }  
     
    Image button { get; set; }
    /// <summary>
    /// Drag start and current end, both in this object's local space; Update rebuilds the drag line
    /// from them each frame.
    /// </summary>
    Vector3 start = Vector3.zero;
    Vector3 end = Vector3.zero;
    /// <summary>
    /// Round number taken from divList; it only names the cake object.
    /// </summary>
    int cakeNum = 1;
    Transform cakePar { get; set; }
    Transform linePar { get; set; }


    /// <summary>
    /// RectTransform of the drag line. Its pivot is at the left edge, so setting sizeDelta.x to the
    /// drag length stretches the line from start toward end.
    /// </summary>
    RectTransform lrt { get; set; }
    /// <summary>
    /// The x value is overwritten with the drag length; the y value of 10 stays as the line
    /// thickness.
    /// </summary>
    Vector2 size = Vector2.one * 10;

    /// <summary>
    /// Shuffled round numbers 1 to 5. Each TInit takes and removes the first entry, so the list is
    /// built only once per component.
    /// </summary>
    List<int> divList;
    /// <summary>
    /// Index pairs of the placed cuts, smaller index first as built in SetLine. Check reads it and
    /// every error path clears it.
    /// </summary>
    List<Point> pointList;

    /// <summary>
    /// Collider on the drag line, on layer 11, which SetLine raycasts against to find the points
    /// the line passes over.
    /// </summary>
    BoxCollider bc { get; set; }
    /// <summary>
    /// Keys such as "2_1_0" for patterns already accepted, so the same division cannot be scored
    /// twice.
    /// </summary>
    List<string> record;

    /// <summary>
    /// Set on the first mouse press and never cleared. Once true, Init skips the demo and TInit
    /// skips the spoken tip and the hand hint.
    /// </summary>
    bool isdrag = false;


    /// <summary>
    /// True between a mouse press that started a drag line and the matching release or button
    /// release.
    /// </summary>
    bool isDown = false;

    ParticleSystem effect { get; set; }
    /// <summary>
    /// Blocks Update until TInit has built the drag line, and again while a solved cake animates
    /// away or a repeated answer is handled.
    /// </summary>
    bool canClick = false;

    /// <summary>
    /// Last world-space mouse position during a drag; the drag sound plays only once it differs
    /// from the new position.
    /// </summary>
    Vector3 lastPos { get; set; }

    public void Init()
    {

        // bg survives between rounds, so it is built only the first time Init runs.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "dividingacake_texture", "bg1");
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
        }
        // The demo plays only until the player has dragged once; after that, each new round starts
        // directly with TInit.
        if (!isdrag)
        {
            StartCoroutine(Show());
        }
        else
        {
            StartCoroutine(TInit());
        }       
    }

    /// <summary>
    /// Demo sequence: drops a cake in, animates a hand, and draws two sample cuts in the cake's
    /// space, then shrinks and destroys that cake and starts the real round.
    /// </summary>
    IEnumerator Show()
    {
        yield return new WaitForSeconds(0.1f);
        Transform cake = UguiMaker.newGameObject("", transform).transform;
        UguiMaker.InitGameObj(cake.gameObject, transform, cakeNum.ToString(), new Vector3(0f, 630, 0), Vector3.one);
        DACCakeMgr dack = cake.gameObject.AddComponent<DACCakeMgr>();
        dack.initPos = new Vector3(0, 630, 0);
        dack.tarPos = new Vector3(0, 30, 0);
        dack.Init();
        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("b-2" + ApkInfo.GetTipsLastName(), 1.0f, true);
        yield return new WaitForSeconds(2.0f);


        hand = UguiMaker.newImage("hand", transform, "dividingacake_sprite", "hand", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        ((RectTransform)hand.transform).pivot = new Vector2(0, 1);
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        Vector3 _initp = new Vector3(-35f, 170f, 0);
        Vector3 _targetp =new Vector3(-33.7f, -216, 0);
        sph.InitShow(hand, _initp, _targetp);
        yield return new WaitForSeconds(3.0f); 
        // delta points from the hand's target back to its start. Here delta.x is -1.3 (−35 −
        // −33.7), so the branch below starts the line at the lower point (−33.7, −216), and dir
        // points up toward (−35, 170).
        Vector3 delta = _initp - _targetp;
        Vector3 dir = Vector3.Normalize(delta);
        Image line = UguiMaker.newImage("",
                                      cake, "dividingacake_sprite",
                                      "white",
                                      false,
                                      LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(line.gameObject,
                              cake,
                              "l1",
                              new Vector3(0, 500, 0));
        Vector3 initpos = _initp;
        if (delta.x < 0)
        {
            initpos = _targetp;
            // This recomputes the same direction as above, so only the start position changes
            // inside this branch.
            dir = Vector3.Normalize(_initp - _targetp);
        }
        Vector3 pos = initpos;
        pos.z = 0;
        line.rectTransform.anchoredPosition3D = pos;
        line.rectTransform.pivot = new Vector2(0, 0.5f);
        line.rectTransform.rotation = Quaternion.FromToRotation(Vector3.right, dir);
        // 388 is close to the 386 units between y = 170 and y = −216, so the line spans the cake
        // from top to bottom.
        line.rectTransform.sizeDelta = new Vector2(388, 10);
        hand.rectTransform.localEulerAngles = new Vector3(0, 0, 15);
        _initp = new Vector3(-242, 5f, 0);
        _targetp = new Vector3(174, 5f, 0);
        sph.InitShow(hand, _initp, _targetp);
        yield return new WaitForSeconds(2.5f); 
        // For the second demo cut, delta is (−416, 0, 0). The line therefore starts at x = 174,
        // points left, and with length 450 reaches about x = −276, past the left edge.
        delta = _initp - _targetp;
        dir = Vector3.Normalize(delta);
        line = UguiMaker.newImage("",
                                       cake, "dividingacake_sprite",
                                       "white",
                                       false,
                                       LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(line.gameObject,
                              cake,
                              "l2",
                              new Vector3(0, 500, 0));
        initpos = _initp;
        if (delta.x < 0)
        {
            initpos = _targetp;
            dir = Vector3.Normalize(_initp - _targetp);
        }
        pos = initpos;
        // The y value is forced to −24, near the middle row of side points (about −23), so the
        // horizontal cut crosses the cake's centre.
        pos.y = -24;
        pos.z = 0;
        line.rectTransform.anchoredPosition3D = pos;
        line.rectTransform.pivot = new Vector2(0, 0.5f);
        line.rectTransform.rotation = Quaternion.FromToRotation(Vector3.right, dir);
        line.rectTransform.sizeDelta = new Vector2(450, 10);
        hand.gameObject.SetActive(false);
        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-5-9" + ApkInfo.GetTipsLastName(), 1.0f);
        yield return new WaitForSeconds(6f);
        // Shrinks the demo cake to zero; the one-second wait lets that finish before the object is
        // destroyed.
        dack.initScale = Vector3.one;
        dack.tarScale = Vector3.zero;
        dack.CtrlScale();
        yield return new WaitForSeconds(1.0f);

        Destroy(cake.gameObject);
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Builds one playable round: the cake, the sixteen target points, the hidden drag line, the
    /// parent for placed cuts, and the check button with its press and release handlers. It enables
    /// input after a short delay.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        cakePar = UguiMaker.newGameObject("cakePar", transform, Vector3.zero, Vector3.one).transform;
        UguiMaker.InitGameObj(cakePar.gameObject, transform, "cakePar", Vector3.zero, Vector3.one);

 
        if (divList == null)
        {
            divList = new List<int>();
            for (int a = 1; a < 6; a++)
                divList.Add(a);
            divList = Common.BreakRank<int>(divList);
        }

        if (pointList == null)
            pointList = new List<Point>();
        else
            pointList.Clear();

        if (record == null)
            record = new List<string>();

        if (!isdrag)
            DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-5-2" + ApkInfo.GetTipsLastName(), 1.0f, true);

        // Takes the first remaining round number. After five rounds divList is empty, but
        // ResetData calls CallBackFinish1 instead of Init once bg has five children.
        cakeNum = divList[0];
        divList.Remove(cakeNum);


        Transform cake = null;
        cake = UguiMaker.newGameObject("", cakePar).transform;
        UguiMaker.InitGameObj(cake.gameObject,cakePar,cakeNum.ToString(), new Vector3(0f, 630, 0), Vector3.one);
        DACCakeMgr dack = cake.gameObject.AddComponent<DACCakeMgr>();
        dack.initPos = new Vector3(0,630,0);
        dack.tarPos =  new Vector3(0,30,0);
        dack.Init();
        yield return new WaitForSeconds(0.1f);
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1.0f);
        Transform boxpar = UguiMaker.newGameObject("boxPar", transform).transform;
        UguiMaker.InitGameObj(boxpar.gameObject, transform, "boxPar", new Vector3(0, 30, 0),Vector3.one);
         // Point positions relative to boxPar, which sits at the cake's rest position (0, 30).
         // Index 0 to 3 are the corners (top-left, top-right, bottom-left, bottom-right), 4 to 6
         // are across the top, 7 to 9 across the bottom, 10 to 12 down the left side and 13 to 15
         // down the right side. SetLine and Check refer to points by these indices.
         Vector3[] posPoints = new Vector3[16]{
                                                  new Vector3(-240f, 170f, 0),
                                                  new Vector3(174, 170f, 0),
                                                  new Vector3(-239, -216f, 0),
                                                  new Vector3(173, -216f, 0),
                                                  new Vector3(-137f, 170f, 0),
                                                  new Vector3(-35f, 170f, 0),
                                                  new Vector3(67, 170f, 0),
                                                  new Vector3(-136.3f, -216, 0),
                                                  new Vector3(-33.7f, -216, 0),
                                                  new Vector3(69.1f, -216, 0),
                                                  new Vector3(-239f, 72, 0),
                                                  new Vector3(-239f, -22.7f, 0),
                                                  new Vector3(-239f, -117, 0),
                                                  new Vector3(174, 71.7f, 0),
                                                  new Vector3(174, -23.1f, 0),
                                                  new Vector3(174, -118.2f, 0)
                                              };
        Transform temp = null;
        SphereCollider sc = null;
        Transform pointsPar = UguiMaker.newGameObject("", transform).transform;
        UguiMaker.InitGameObj(pointsPar.gameObject,boxpar, "points", Vector3.zero,Vector3.one);
        for (int a = 0; a < posPoints.Length; a++)
        {
            temp = UguiMaker.newGameObject("", pointsPar).transform;
            // Each point object is named by its index; SetLine reads the index back with
            // int.Parse.
            UguiMaker.InitGameObj(temp.gameObject, pointsPar, a.ToString(), posPoints[a], Vector3.one);
            sc = temp.gameObject.AddComponent<SphereCollider>();
            sc.center = Vector3.zero;
            // A radius of 50 on layer 10 gives each point its collider; SetLine gathers the points
            // through these SphereColliders.
            sc.radius = 50;
            temp.gameObject.layer =10;
        }


        Image line = UguiMaker.newImage("",
                                                  transform, "dividingacake_sprite",
                                                  "white",
                                                  false,
                                                  LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(line.gameObject,
                              transform,
                              "line",
                              new Vector3(0, 500, 0));
        // One shared drag line is reused for every drag. It starts hidden, and ResetLine returns
        // it to this state.
        lrt = line.rectTransform;
        lrt.pivot = new Vector2(0, 0.5f);
        lrt.sizeDelta = new Vector2(10, 5);
        lrt.gameObject.SetActive(false);
        line.color = new Color32(255,255,255,255);
        bc = line.gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        // The box height gives the thin line a wide hit area. Update later resizes the box to
        // follow the drag.
        bc.size = new Vector3(10, 70, 0);
        line.gameObject.layer = 11;

        // Placed cuts are children of the cake so they move with it. Their names ("3_8" and so on)
        // let SetLine reject a cut that already exists.
        linePar = UguiMaker.newGameObject("", cake).transform;
        UguiMaker.InitGameObj(linePar.gameObject,cake, "linePar", Vector3.zero, Vector3.one);


        button = UguiMaker.newImage("button",
                                       transform, "dividingacake_sprite",
                                       "button_up",
                                       true,
                                       LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject,
                              transform,
                              "button",
                              new Vector3(560, -600, 0));
        button.rectTransform.pivot = new Vector2(0.5f, 0);
        DACBtn _qobj = button.gameObject.AddComponent<DACBtn>();
        _qobj.initPos = new Vector3(560, -600, 0);
        _qobj.tarPos =  new Vector3(560, -380,0);
        _qobj.CtrlMove(0.08f);
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1.0f);
        effect = ResManager.GetPrefab("dividingacake_prefab","effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, button.transform, "effect", Vector3.zero, Vector3.one);
        Sprite button_up = ResManager.GetSprite("dividingacake_sprite", "button_up");
        Sprite button_down = ResManager.GetSprite("dividingacake_sprite", "button_down");
        // Pressing only swaps the sprite and plays a sound.
        EventTriggerListener.Get(button.gameObject).onDown += delegate (GameObject go)
        {
            button.sprite = button_down;
            button.SetNativeSize();
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down",1.0f);

        };
        // Releasing runs Check, which validates the cuts placed so far.
        EventTriggerListener.Get(button.gameObject).onUp += delegate (GameObject go)
        {
            button.sprite = button_up;
            button.SetNativeSize(); 
            Check();
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up", 1.0f);
            isDown = false;
        };

        yield return new WaitForSeconds(0.1f);
        canClick = true;

        // If the player still has not dragged after eight seconds, a hand hint animates from point
        // 3 (bottom-right) to point 0 (top-left).
        yield return new WaitForSeconds(8f);
        if (!isdrag)
        {
            hand = UguiMaker.newImage("hand", transform, "dividingacake_sprite", "hand", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
            CTSHand c = hand.gameObject.AddComponent<CTSHand>();
            Vector3 _targetp = boxpar.GetChild(0).GetChild(0).position;
            Vector3 _initp = boxpar.GetChild(0).GetChild(3).position;
            c.Init(hand, _initp, _targetp);
            DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-5-3" + ApkInfo.GetTipsLastName(),  1.0f);
        }
    }

    /// <summary>
    /// Handles pointer input for drawing. On press it starts a drag line and, if the press lands on
    /// a placed cut (layer 12), erases that cut. While held it stretches the line to the pointer.
    /// On release it passes the line to SetLine.
    /// </summary>
    void Update()
    {
        if (!canClick)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            if (!isDown)
            {
                isDown = true;
                start = Common.getMouseLocalPos(transform);
                lrt.anchoredPosition3D = start;
                end = start;
                ResetLine();
                lrt.gameObject.SetActive(true);

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only placed cuts are on layer 12. Hitting one deletes it and removes its index
                // pair, so tapping a cut undoes it.
                if (Physics.Raycast(ray, out hit, 1000, 1 << 12))
                {
                    GameObject go = hit.transform.gameObject;
                    DACLine l = go.GetComponent<DACLine>();
                    l.bc1.enabled = true;
                    l.bc2.enabled = true;
                    Point p = l.p;
                    if (pointList != null && pointList.Count > 0 && pointList.Contains(p))
                    {
                        pointList.Remove(p);

                    }
                    go.SetActive(false);
                    Destroy(go);
                }

                if (!isdrag)
                {
                    isdrag = true;
                    if (hand != null && hand.gameObject.activeSelf)
                        hand.gameObject.SetActive(false);
                }
                DividingACakeCtrl.gInstanse.mSound.PlayOnlyDefaultAb("button_down", 0.5f);
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (isDown && lrt.gameObject.activeSelf)
            {
                Vector3 temHodVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                temHodVec.z = 0;
                // The drag sound plays only when the pointer moved since last frame and a previous
                // position exists, and only if no such sound is already playing.
                if (temHodVec - lastPos != Vector3.zero)
                {
                    if (lastPos != Vector3.zero)
                    {
                        if (!DividingACakeCtrl.gInstanse.mSound.IsPlayingOnly()) 
                            DividingACakeCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f);
                    }
                }
                lastPos = temHodVec;
                Vector3 localPos = base.transform.InverseTransformPoint(temHodVec);
                localPos.z = 0;
                end = localPos;
                Vector3 delta = end - start;
                lrt.rotation = Quaternion.FromToRotation(Vector3.right, delta.normalized);
                size.x = Vector3.Magnitude(delta);
                lrt.sizeDelta = size;
                // The pivot is at the line's left end, so the collider's centre sits at half the
                // length to cover the line.
                bc.center = new Vector3(lrt.sizeDelta.x / 2f, 0, 0);
                float add = 0;
                // Once the line is at least 50 long, the box grows 400 beyond its length, so it
                // reaches 200 past each end. For example, a 300-long drag gives a box 700 long.
                // This lets the point at each end count as covered even if the drag stops short of
                // it.
                if (size.x >= 50)
                    add = 400;
                // Height 80 along the line's local y axis is how far a point can sit beside the
                // line and still count as covered.
                bc.size = new Vector3(lrt.sizeDelta.x + add, 80, 0);

            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (isDown) 
            {
                Vector3 delta = end - start;
                Vector3 dir = Vector3.Normalize(delta);
                lrt.rotation = Quaternion.FromToRotation(Vector3.right, dir.normalized);
                size.x = Vector3.Magnitude(delta);
                lrt.sizeDelta = size;
                // The collider keeps the size from the last drag frame; SetLine raycasts against
                // it before ResetLine shrinks it.
                SetLine(lrt);
                DividingACakeCtrl.gInstanse.mSound.PlayOnlyDefaultAb("button_up", 0.5f);
            }
            isDown = false;
            ResetLine();
            end = start = Vector3.zero;
        }
    }

    /// <summary>
    /// Turns the released drag line into a placed cut. It raycasts from the camera through each
    /// point toward the drag line's collider on layer 11. A cut is made only when exactly two
    /// points are covered, they are more than 300 units apart, and no cut joins them yet.
    /// </summary>
    void SetLine(RectTransform rt)
    {

        Transform boxpar = transform.Find("boxPar");
        SphereCollider[] sps = boxpar.GetComponentsInChildren<SphereCollider>();
        Transform t = null;
        Ray ray;
        RaycastHit hit;
        List<Transform> tfs = new List<Transform>();
        for (int a = 0; a < sps.Length; a++)
        {

            t = sps[a].transform;
            Vector3 pos = Camera.main.WorldToScreenPoint(t.position);
            pos.z = 0;
            ray = Camera.main.ScreenPointToRay(pos);
            // The hit test runs along the camera ray through each point, so it uses the point's
            // screen position, not a collider overlap.
            if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                tfs.Add(t);
            }
        }

        // Zero, one, or three or more covered points place no cut. The distance rule then discards
        // pairs such as two neighbouring points on the same edge, which are about 100 apart.
        if (tfs.Count == 2)
        {
            Vector3 pos1 = tfs[0].position;
            pos1.z = 0;
            Vector3 pos2 = tfs[1].position;
            pos2.z = 0;
            Vector3 p1 = transform.InverseTransformPoint(pos1);
            Vector3 p2 = transform.InverseTransformPoint(pos2);
            if (Vector3.Distance(p1, p2) > 300)
            {
                int ii = int.Parse(tfs[0].name);
                int iii = int.Parse(tfs[1].name);
                string temp = string.Empty;
                // The name and key always put the smaller index first, so dragging from 3 to 0 and
                // from 0 to 3 both give "0_3".
                if (ii < iii)
                    temp = ii + "_" + iii;
                else
                    temp = iii + "_" + ii;

                Transform target = linePar.Find(temp);
                if (target != null)
                {
                    ResetLine();
                    return;
                }


                Vector3 delta = p2 - p1;
                Vector3 dir = Vector3.Normalize(delta);


                Image line = UguiMaker.newImage("",
                                                linePar, "dividingacake_sprite",
                                                "white",
                                                false,
                                                LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(line.gameObject,
                                      linePar,
                                      temp,
                                      new Vector3(0f, 500, 0));

                Vector3 initpos = pos1;

                // The cut always starts at its left-most end (when delta.x < 0, it starts from
                // pos2 and dir is flipped). This matches the left-edge pivot set below.
                if (delta.x < 0)
                {
                    initpos = pos2;
                    dir = Vector3.Normalize(p1 - p2);
                }
                Vector3 pos = linePar.InverseTransformPoint(initpos);
                pos.z = 0;
                line.rectTransform.anchoredPosition3D = pos;
                line.rectTransform.pivot = new Vector2(0, 0.5f);
                line.rectTransform.rotation = Quaternion.FromToRotation(Vector3.right, dir);
                float dis = Vector3.Magnitude(delta);
                line.rectTransform.sizeDelta = new Vector2(dis , 10);
                // Layer 12 makes this cut findable by the erase raycast in Update.
                line.gameObject.layer = 12;

                DACLine l = line.gameObject.AddComponent<DACLine>();
                l.SetBox(tfs[0], tfs[1]);
                // pointList gets the same index pair that names the object, so Check can compare
                // cuts without reading the scene.
                Point po = new Point(ii, iii);
                pointList.Add(po);
                l.p = po;
            }
        }
        ResetLine();
    }

    /// <summary>
    /// Hides the drag line and returns its width and collider to the starting sizes, so a later
    /// press does not reuse the old length or hit area.
    /// </summary>
    public void ResetLine()
    {
        lrt.sizeDelta = new Vector2(0, 20);
        bc.center = Vector3.zero;
        bc.size = new Vector3(10, 50, 0);
        lrt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Validates the cuts when the check button is released. Two cuts or three cuts are compared
    /// with fixed patterns; any other count is an error. A match whose key is already in record
    /// goes to Same, and a new match is recorded and scored through ResetData.
    /// </summary>
    void Check()
    {
        DACLine[] dacs = linePar.GetComponentsInChildren<DACLine>();
        int len = dacs.Length;
        if (len ==2)
        {
            Dictionary<int, List<Point>> _2p = new Dictionary<int, List<Point>>();
            // Two-cut answers: pattern 0 is both diagonals (1–2 and 0–3), pattern 1 is the central
            // vertical and horizontal cuts (5–8 and 11–14), and patterns 2 and 3 pair the
            // remaining top-bottom and side-side points. The dictionary keys are 0 to 3, so
            // pta2[b] reads them in order.
            _2p.Add(0, new List<Point> { new Point(1, 2), new Point(0, 3) });
            _2p.Add(1, new List<Point> { new Point(5, 8), new Point(11, 14) });
            _2p.Add(2, new List<Point> { new Point(6, 7), new Point(10, 15) });
            _2p.Add(3, new List<Point> { new Point(4, 9), new Point(12, 13) });
            Dictionary<int, List<Point>> points = _2p;

            List<Point> pp = null;
            Dictionary<int, List<Point>> pta2 = null;
            List<Dictionary<int, List<Point>>> pa2 = new List<Dictionary<int, List<Point>>> { points };
            List<Dictionary<int, List<Point>>> dicArr = pa2;
            bool has = false;
            string recordT = string.Empty;

            for (int a = 0; a < dicArr.Count; a++)
            {
                pta2 = dicArr[a];
                has = false;
                for (int b = 0; b < pta2.Count; b++)
                {
                    pp = pta2[b];
                    int count = 0;
                    has = false;
                    recordT = string.Empty;
                    // A pattern matches only if every cut in pointList equals one of its pairs, in
                    // either order. The first cut that matches no pair ends the scan early.
                    for (int c = 0; c < pointList.Count; c++)
                    {
                        bool _has = false;
                        for (int d = 0; d < pp.Count; d++)
                        {
                            if ((pointList[c].X == pp[d].X && pointList[c].Y == pp[d].Y) ||
                                (pointList[c].X == pp[d].Y && pointList[c].Y == pp[d].X))
                            {
                                count++;
                                _has = true;
                                break;
                            }
                        }

                        if (!_has)
                        {
                            has = false;
                            break;
                        }
                    }
                    // Example: cuts "0_3" and "1_2" both match pattern 0 of set 0, so count is 2
                    // and the key is "2_0_0".
                    if (count == 2)
                    {
                        has = true;
                        recordT = "2_" + a + "_" + b;
                        break;
                    }
                }
                if (has)
                    break;
            }

            if (has)
            {
                if (record.Contains(recordT))
                {
                   StartCoroutine(Same());
                }
                else
                {
                    record.Add(recordT);
                    StartCoroutine(ResetData());
                }
                
            }
            else
            {
                DACCakeMgr mgr = cakePar.GetComponentInChildren<DACCakeMgr>();
                mgr.CtrlShake();
                ErrorReset();
            }
        }

        else if (len == 3)
        {
            Dictionary<int, List<Point>> _2p = new Dictionary<int, List<Point>>();
            // Set 0: three cuts fanning from one shared point, for example 0–8, 5–8 and 1–8, which
            // run from bottom-middle point 8 to the top-left corner, top-middle and top-right
            // corner.
            _2p.Add(0, new List<Point> { new Point(0, 8), new Point(5, 8), new Point(1, 8) });
            _2p.Add(1, new List<Point> { new Point(0, 14), new Point(11, 14), new Point(2, 14) });
            _2p.Add(2, new List<Point> { new Point(1, 11), new Point(14, 11), new Point(3, 11) });
            _2p.Add(3, new List<Point> { new Point(2, 5), new Point(8, 5), new Point(3, 5) });
            Dictionary<int, List<Point>> points = _2p;

             _2p = new Dictionary<int, List<Point>>();
            // Set 1: three parallel cuts, either across the sides (10–13, 11–14, 12–15) or from
            // top to bottom (4–7, 5–8, 6–9).
            _2p.Add(0, new List<Point> { new Point(10, 13), new Point(11, 14), new Point(12, 15) });
            _2p.Add(1, new List<Point> { new Point(4, 7), new Point(5, 8), new Point(6, 9) });

            Dictionary<int, List<Point>> points2 = _2p;

            _2p = new Dictionary<int, List<Point>>();
            // Set 2: three-cut paths that share points pairwise, such as 0–8, 5–8 and 5–3.
            _2p.Add(0, new List<Point> { new Point(0, 8), new Point(5, 8), new Point(5, 3) });
            _2p.Add(1, new List<Point> { new Point(1, 11), new Point(11, 14), new Point(14, 2) });
            _2p.Add(2, new List<Point> { new Point(11, 3), new Point(11, 14), new Point(14, 0) });
            _2p.Add(3, new List<Point> { new Point(2, 5), new Point(8, 5), new Point(8, 1) });
            Dictionary<int, List<Point>> points3 = _2p;


            List<Point>  pp = null;
            Dictionary<int, List<Point>> pta2 = null;
            List<Dictionary<int, List<Point>>> pa2 = new List<Dictionary<int, List<Point>>> { points, points2, points3 };
            List<Dictionary<int, List<Point>>> dicArr = pa2;
            bool has = false;
            string recordT = string.Empty;
            // The key starts with "3_", so a three-cut answer never collides with a two-cut key in
            // record.
            for (int a = 0; a < dicArr.Count; a++)
            {
                pta2 = dicArr[a];
                has = false;
                for (int b = 0; b  < pta2.Count; b ++)
                {
                    pp = pta2[b];
                    int count = 0;
                    has = false;
                    for (int c = 0; c < pointList.Count; c++)
                    {
                        bool _has = false;
                        // The scan runs backwards here. A cut stops at its first matching pair, so
                        // the direction does not change count.
                        for (int d = pp.Count - 1; d>=0; d--)
                        {
                            if ((pointList[c].X == pp[d].X && pointList[c].Y == pp[d].Y) ||
                                (pointList[c].X == pp[d].Y && pointList[c].Y == pp[d].X))
                            {
                                count++;
                                _has = true;
                                break;
                            }
                        }

                        if (!_has)
                        {
                            has = false;
                            break;
                        }
                    }
                    if (count == 3)
                    {
                        has = true;
                        recordT = "3_" +a+"_"+ b;
                        break;
                    }
                }
                if (has)
                    break;
            }

            if (has)
            {
                if (record.Contains(recordT))
                {
                    StartCoroutine(Same());
                }
                else
                {
                    record.Add(recordT);
                    StartCoroutine(ResetData());
                }
            }
            else
            {
                DACCakeMgr mgr = cakePar.GetComponentInChildren<DACCakeMgr>();
                mgr.CtrlShake();
                ErrorReset();
            }
        }

        else
        {
            // Zero, one, or four or more cuts are rejected. ErrorReset already records one error;
            // this branch records another and plays a different tip.
            ErrorReset();
            GlobalParam.AddQuesError();
            DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("b-3" + ApkInfo.GetTipsLastName(),  1.0f);
        }
    }

    /// <summary>
    /// Rejects the current attempt: clears pointList, shakes the cake, destroys every placed cut,
    /// and records an error. The drawing state stays as it was, so the player can draw again.
    /// </summary>
    void ErrorReset()
    {
        pointList.Clear();
        DACCakeMgr mgr = cakePar.GetComponentInChildren<DACCakeMgr>();
        mgr.CtrlShake();
        Transform temp = null;
        // Destroy takes effect at the end of the frame, so each cut is deactivated first. That
        // removes it from view and from raycasts right away.
        for (int a = linePar.childCount - 1; a >=0; a--)
        {
            temp = linePar.GetChild(a);
            temp.gameObject.SetActive(false);
              Destroy(temp.gameObject);
        }
        GlobalParam.AddQuesError();
        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-5-5" + ApkInfo.GetTipsLastName(), 1.0f);
    }

    /// <summary>
    /// Scores a correct, new answer. It blocks further input, plays the star effect, moves the cake
    /// into bg as a small thumbnail, and shrinks the button. Then it starts the next round, or
    /// reports completion once bg has five children.
    /// </summary>
    IEnumerator ResetData()
    {


        button.raycastTarget = false;
        canClick = false;
        GlobalParam.AddQuesCorrect();
        if (!effect.isPlaying)
        {
            DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("effect", 1.0f);
            effect.Play();
        }

        // Disables every BoxCollider under cakePar, so the departing cake's cuts can no longer be
        // hit.
        BoxCollider[] bcs = cakePar.GetComponentsInChildren<BoxCollider>();
        for (int a = 0; a < bcs.Length; a++)
            bcs[a].enabled = false;
        DACCakeMgr dacmgr = cakePar.GetComponentInChildren<DACCakeMgr>();
        // The child count is read before reparenting, so it is this cake's slot. Slot 0 goes to x
        // = −460, slot 1 to −240, and slot 4 to 420.
        int _count = bg.transform.childCount;
        dacmgr.transform.SetParent(bg.transform);
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("move", 1.0f);
        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-5-4" + ApkInfo.GetTipsLastName(), 1.0f);
        dacmgr.initPos = new Vector3(0, 30, 0);
        dacmgr.tarPos = new Vector3(-460 + _count*220, -300, 0);
        dacmgr.initScale = Vector3.one;
        dacmgr.tarScale = Vector3.one * 0.3f;
        dacmgr.CtrlScaMove(0.08f);
         yield return new WaitForSeconds(2.0f);
        DividingACakeCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1.0f);
        DACBtn dacb = button.GetComponent<DACBtn>();
        dacb.initScale = Vector3.one;
        dacb.tarScale = Vector3.zero;
        dacb.CtrlScale();

        yield return new WaitForSeconds(2f);
        // Five children in bg means the five rounds from divList are done.
        if (bg.transform.childCount < 5)
        {
            // Index 0 is skipped, which keeps bg when it is this object's first child. Destroy is
            // deferred, so childCount does not change during the loop.
            for (int a = 1; a < transform.childCount; a++)
                Destroy(transform.GetChild(a).gameObject);
            yield return new WaitForSeconds(0.1f);
            // By now isdrag is true, so Init goes straight to TInit with the next value in
            // divList.
            Init();
        }
        else
        {
            DividingACakeCtrl.gInstanse.CallBackFinish1();
        }
    }

    /// <summary>
    /// Handles an answer that matches a pattern already used. It clears the cuts and pointList,
    /// plays a tip, and records an error, with input blocked for 0.2 seconds. The round and its
    /// cake stay as they are.
    /// </summary>
    IEnumerator Same()
    {
        canClick = false;
        DACCakeMgr mgr = cakePar.GetComponentInChildren<DACCakeMgr>();
        mgr.CtrlShake();
        pointList.Clear();
        mgr.CtrlShake();
        Transform temp = null;

        for (int a = linePar.childCount - 1; a >= 0; a--)
        {
            temp = linePar.GetChild(a);
            temp.gameObject.SetActive(false);
            Destroy(temp.gameObject);

        }
        DividingACakeCtrl.gInstanse.mSound.PlayTipDefaultAb("b-1" + ApkInfo.GetTipsLastName(),1.0f);
        yield return new WaitForSeconds(.2f);
        GlobalParam.AddQuesError();
        canClick = true;
    }
}
