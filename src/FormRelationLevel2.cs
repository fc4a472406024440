/*
 * Runs a matching round in which three solid-shape images in the top row must each be linked, by a
 * dragged line, to the plane-figure prefab of the same shape in the bottom row. TInit builds the
 * figures, a hidden working line with start and end markers, and two rows of clickable points.
 * Each point's name is the shape prefix plus "_up" or "_down". Update then turns mouse press, drag
 * and release into a line between an up point and a down point. A correct link is kept under
 * linePar and counted in suc. After three, PlayAni replays each pair, Exit slides everything away
 * and destroys it, and ResetData runs one more round before reporting completion to
 * FormRelationshipCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FormRelationLevel2 : MonoBehaviour {

    /// <summary>
    /// Gates all input in Update. It stays false while the figures are being built and turns false
    /// again after the third match, so taps during entry or the replay are ignored.
    /// </summary>
    private bool canClick = false;
    /// <summary>
    /// Number of correct links made this round; reaching 3 stops input and starts the replay.
    /// </summary>
    private int suc = 0;
    /// <summary>
    /// Reused as the working line's sizeDelta while dragging: x is set to the line length each
    /// time, and y stays 10 as the line thickness.
    /// </summary>
    private Vector2 size = Vector2.one * 10;
    private Vector3 eular = Vector3.zero;

    /// <summary>
    /// Parent of the confirmed lines, each named "&lt;shape&gt;_line" so that PlayAni can find and
    /// hide them.
    /// </summary>
    private Transform linePar { get; set; }
    private Transform planePar { get; set; }
    private Transform solidPar { get; set; }
    /// <summary>
    /// Holds the six connection points: "&lt;shape&gt;_up" points on layer 10 and
    /// "&lt;shape&gt;_down" points on layer 11.
    /// </summary>
    private Transform pointPar { get; set; }
    /// <summary>
    /// sPoint and ePoint are marker dots drawn at the two ends of the working line.
    /// </summary>
    private RectTransform sPoint { get; set; }
    private RectTransform ePoint { get; set; }
    private RectTransform lrt { get; set; }
    /// <summary>
    /// Point pressed at the start of a drag, or null when no drag is in progress. Its collider is
    /// off while it is selected, so the release raycast cannot hit it.
    /// </summary>
    private RectTransform mSelect { get; set; }
    /// <summary>
    /// Point hit when the button was released; it is kept only until the end of that release frame.
    /// </summary>
    private RectTransform mEnd { get; set; }

    /// <summary>
    /// Particle effect that MovePraSys flies between two linked points.
    /// </summary>
    private ParticleSystem parsys { get; set; }

    /// <summary>
    /// Starts a round. Input stays off until TInit finishes. Init also runs again from ResetData
    /// for the second round, and resetting localPosition undoes the slide applied by Exit.
    /// </summary>
    public void Init() {
        suc = 0;
        canClick = false;
        gameObject.transform.localPosition = Vector3.zero;
        StartCoroutine(TInit());
    }

    /// <summary>
    /// True until the first round ends; it lets ResetData start exactly one more round before
    /// reporting completion.
    /// </summary>
    private bool isFirst = true;

    private IEnumerator TInit() {
        yield return new WaitForSeconds(0.1f);

        // The four names pass through Common.BreakRank and the first three of the result are used.
        // solidFigure[0..2] sets the top row's order, and solidFig, the same three names passed
        // through BreakRank again, sets the bottom row's order, so both rows hold the same shapes.
        List<string> solidFigure = new List<string>() { "cube", "cuboid", "cylinder", "triangular" };
        solidFigure = Common.BreakRank(solidFigure);
        List<string> solidFig = new List<string>();
        for (int i = 0; i < 3; i++) {
            solidFig.Add(solidFigure[i]);
        }
        solidFig = Common.BreakRank(solidFig);

        //Solid
        solidPar = UguiMaker.newGameObject("solidPar", transform).transform;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        Vector3 initPos = new Vector3(-450, 500);
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        // Count - 1 is 3, so one of the four shapes is left out. Solids sit at x = -450, 0, 450
        // and y = 500, and each is named "<shape>_solid".
        for (int i = 0; i < solidFigure.Count - 1; i++) {
            initPos.x = -450 + i * 450;

            Image img = UguiMaker.newImage(string.Empty, solidPar, "formrelationship_sprite", solidFigure[i], false);
            UguiMaker.InitGameObj(img.gameObject, solidPar, solidFigure[i] + "_solid", initPos, Vector3.one);
            FormRGraphic psf = img.gameObject.AddComponent<FormRGraphic>();
            psf.CtrlSolidEnter();
            yield return wfs;
        }

        //Plane
        planePar = UguiMaker.newGameObject("planePar", transform).transform;
        initPos = new Vector3(-420, -800);
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        for (int i = 0; i < solidFigure.Count - 1; i++) {
            initPos.x = -420 + i * 420;

            // The int Random.Range excludes 1001, so the value is 101..1000 and the result is 1, 2
            // or 3; for example 500 % 3 = 2 gives 3. It becomes the name suffix that PlayAni
            // parses back for Play_Go.
            int _index = Random.Range(101, 1001) % 3 + 1;//随机抽取index值
            GameObject go = ResManager.GetPrefab("formrelationship_prefab", solidFig[i]);
            UguiMaker.InitGameObj(go, planePar, solidFig[i] + "_" + _index, initPos, Vector3.one * 0.7f);


            FormAnimation psf = go.AddComponent<FormAnimation>();
            psf.CtrlPlaneEnter(_index);

            yield return wfs;
        }
        //line
        Image line = UguiMaker.newImage(string.Empty, transform, "formrelationship_sprite", "white", false);
        UguiMaker.InitGameObj(line.gameObject, transform, "line", new Vector3(0, 500), Vector3.one);
        line.SetNativeSize();
        lrt = line.rectTransform;

        // With the pivot at the left edge, rotating and widening the line stretches it out from
        // the start point.
        lrt.pivot = new Vector2(0f, 0.5f);
        lrt.sizeDelta = new Vector2(10, 10);
        lrt.gameObject.SetActive(false);

        line.gameObject.AddComponent<FormRLine>();

        //pos
        Image startpoint = UguiMaker.newImage(string.Empty, transform, "formrelationship_sprite", "linepoint", false);
        UguiMaker.InitGameObj(startpoint.gameObject, transform, "startpoint", new Vector3(0, 500), Vector3.one * 0.1f);
        startpoint.SetNativeSize();
        sPoint = startpoint.rectTransform;
        sPoint.gameObject.SetActive(false);

        Image endpoint = UguiMaker.newImage(string.Empty, transform, "formrelationship_sprite", "linepoint", false);
        UguiMaker.InitGameObj(endpoint.gameObject, transform, "endpoint", new Vector3(0, 500), Vector3.one * 0.1f);
        endpoint.SetNativeSize();
        ePoint = endpoint.rectTransform;
        ePoint.gameObject.SetActive(false);

        // Confirmed lines are parented here, so the working line and its markers can be reused for
        // the next drag.
        linePar = UguiMaker.newGameObject("linePar", transform).transform;
        UguiMaker.InitGameObj(linePar.gameObject, transform, "linePar", Vector3.zero, Vector3.one);
        FormRLine frl = linePar.gameObject.AddComponent<FormRLine>();

        FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-7" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(1f);


        // Each point takes its name from the figure at the same child index, so point i shares
        // figure i's column order: x = -460, 0, 460, with up points at y = 80 and down points at y
        // = -80.
        Image point = null;
        pointPar = UguiMaker.newGameObject("pointPar", transform).transform;

        float initX = -460f;
        float initY = 80f;
        for (int i = 0; i < 3; i++) {
            point = UguiMaker.newImage(string.Empty, pointPar, "formrelationship_sprite", "linepoint", false);
            string name = solidPar.GetChild(i).name.Split('_')[0];
            UguiMaker.InitGameObj(point.gameObject, pointPar, name + "_up", new Vector3(initX + i * 460, initY, 0), Vector3.one * 0.2f);
            // Physics.Raycast in Update detects this collider, so a point whose collider is
            // disabled can neither start nor end a line.
            BoxCollider bc = point.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = new Vector3(400, 400, 0);
            // Layer 10 marks top-row points and layer 11 marks bottom-row points; Update compares
            // the layers to reject a line between two points of the same row.
            point.gameObject.layer = 10;
        }
        initY = -80f;
        for (int i = 0; i < 3; i++) {
            point = UguiMaker.newImage(string.Empty, pointPar, "formrelationship_sprite", "linepoint", false);
            string name = planePar.GetChild(i).name.Split('_')[0];
            UguiMaker.InitGameObj(point.gameObject, pointPar, name + "_down", new Vector3(initX + i * 460, initY, 0), Vector3.one * 0.2f);
            BoxCollider bc = point.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = new Vector3(400, 400, 0);
            point.gameObject.layer = 11;
        }

        GameObject effect = ResManager.GetPrefab("formrelationship_prefab", "parsys");
        UguiMaker.InitGameObj(effect, transform, "parsys", Vector3.zero, Vector3.one);
        // The particles stay stopped until MovePraSys plays them for a match.
        parsys = effect.GetComponent<ParticleSystem>();
        parsys.Stop();
        canClick = true;

        yield break;
    }

    /// <summary>
    /// Adds a box collider with a shape-specific offset and size and puts the object on layer 11,
    /// choosing by the name prefix before the first '_'. A name with any other prefix gets no
    /// collider.
    /// </summary>
    private void InitBox(GameObject _go) {
        BoxCollider bc = null;
        switch (_go.name.Split('_')[0]) {
            case "cube":
                bc = _go.AddComponent<BoxCollider>();
                bc.center = new Vector3(-53, 51);
                bc.size = new Vector3(400, 300);
                _go.layer = 11;
                break;
            case "cuboid":
                bc = _go.AddComponent<BoxCollider>();
                bc.center = new Vector3(-77, 160);
                bc.size = new Vector3(400, 300, 0);
                _go.layer = 11;
                break;
            case "cylinder":
                bc = _go.AddComponent<BoxCollider>();
                bc.center = new Vector3(0, 100, 0);
                bc.size = new Vector3(400, 300, 0);
                _go.layer = 11;
                break;
            case "triangular":
                bc = _go.AddComponent<BoxCollider>();
                bc.center = new Vector3(11, 100, 0);
                bc.size = new Vector3(320, 200, 0);
                _go.layer = 11;
                break;
        }
    }

	/// <summary>
	/// Handles one drag at a time in three phases that can all run in the same frame: the press
	/// selects a point and shows the line, holding stretches it to the cursor, and the release
	/// decides the outcome.
	/// </summary>
	private void Update() {
        if (!canClick) return;

        // The mSelect == null check keeps a second press from replacing the current start point.
        if (Input.GetMouseButtonDown(0) && mSelect == null) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit rh;
            if (Physics.Raycast(ray, out rh)) {
                RectTransform rectT = rh.transform.GetComponent<RectTransform>();
                mSelect = rectT;
                mSelect.GetComponent<BoxCollider>().enabled = false;
                sPoint.anchoredPosition3D = rectT.anchoredPosition3D;
                lrt.anchoredPosition3D = sPoint.anchoredPosition3D;
                ePoint.anchoredPosition3D = rectT.anchoredPosition3D;
                // ResetLine hides the markers and collapses the line before they are shown again,
                // all starting on the pressed point.
                ResetLine();
                sPoint.gameObject.SetActive(true);
                lrt.gameObject.SetActive(true);
                ePoint.gameObject.SetActive(true);
                FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("dropline", 1f);
            }
        }

        if (Input.GetMouseButton(0) && mSelect != null && lrt.gameObject.activeSelf) {
            // The cursor is converted into the line parent's local space so it matches the
            // markers' anchoredPosition3D values; z is zeroed to keep everything in the UI plane.
            Vector3 mWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mWorldPos.z = 0;
            Vector3 mLocalPos = lrt.parent.InverseTransformPoint(mWorldPos); //返回point相对于局部空间的位置，返回值是相对于局部坐标的世界向量点
            mLocalPos.z = 0;
            Vector3 mp = mLocalPos;
            Vector3 ep = sPoint.anchoredPosition3D;
            ePoint.anchoredPosition3D = mp;
            // The line is rotated from +x to the start-to-cursor direction, and its width is the
            // distance between them. For example, start (0,80) and cursor (300,-320) give mo =
            // (300,-400) and a width of 500.
            Vector3 mo = mp - ep;
            lrt.localRotation = Quaternion.FromToRotation(Vector3.right, mo.normalized);
            size.x = Vector3.Magnitude(mo);
            lrt.sizeDelta = size;
        }

        //松开
        if (Input.GetMouseButtonUp(0)) {
            if (mSelect != null) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rh;
                if (Physics.Raycast(ray, out rh)) {
                    RectTransform rectT = rh.transform.GetComponent<RectTransform>();
                    mEnd = rectT;
                    int layer = rh.transform.gameObject.layer;
                    int selectLayer = mSelect.gameObject.layer;
                    // On release, the end snaps to the centre of the hit point rather than staying
                    // at the cursor.
                    Vector3 mp = rectT.anchoredPosition3D;
                    Vector3 ep = sPoint.anchoredPosition3D;
                    ePoint.anchoredPosition3D = mp;
                    Vector3 mo = mp - ep;
                    lrt.localRotation = Quaternion.FromToRotation(Vector3.right, mo.normalized);
                    size.x = Vector3.Magnitude(mo);
                    lrt.sizeDelta = size;
                    // Different layers mean one up point and one down point. Equal layers mean two
                    // points in the same row, which is handled as a miss.
                    if (layer != selectLayer) {
                        BoxCollider bc1 = mSelect.gameObject.GetComponent<BoxCollider>();
                        BoxCollider bc2 = rectT.gameObject.GetComponent<BoxCollider>();
                        bc1.enabled = false;
                        bc2.enabled = false;
                        // A copy of the line with its final geometry is kept under linePar, named
                        // after the start point's shape, and ResetLine then hides the working
                        // original.
                        GameObject newLine = Instantiate(lrt.gameObject);
                        UguiMaker.InitGameObj(newLine, linePar, mSelect.name.Split('_')[0] + "_line", lrt.anchoredPosition3D, Vector3.one);
                        ResetLine();
                        string selectName = mSelect.name.Split('_')[0];
                        string goname = rectT.name.Split('_')[0];

                        // The part after '_' is "up" or "down". It tells which row the drag began
                        // in, and so which parent holds each figure.
                        string selectAdd = mSelect.name.Split('_')[1];
                        string goAdd = rectT.name.Split('_')[1];
                        
                        // Different shapes: both figures shake and the copied line is destroyed.
                        // Figures are found by a name containing the shape prefix. Whichever of
                        // FormRGraphic (solids) or FormAnimation (planes) the figure carries is
                        // the one that shakes.
                        if (selectName != goname) {
                            Transform oldParent = null;
                            Transform selectParent = null;
                            Transform goParent = null;
                            if (selectAdd == "up") {
                                selectParent = solidPar;
                                goParent = planePar;
                            } else {
                                selectParent = planePar;
                                goParent = solidPar;
                            }
                            for (int i = 0; i < selectParent.childCount; i++) {
                                Transform child = selectParent.GetChild(i);
                                if (child.name.Contains(selectName)) {
                                    oldParent = child;
                                    break;
                                }
                            }
                            FormRGraphic graid = oldParent.GetComponent<FormRGraphic>();
                            FormAnimation fani = oldParent.GetComponent<FormAnimation>();
                            if (graid == null) {
                                fani.CtrlShake();
                            } else {
                                graid.CtrlShake();
                            }

                            Transform newParnet = null;
                            for (int i = 0; i < goParent.childCount; i++) {
                                Transform child = goParent.GetChild(i);
                                if (child.name.Contains(goname)) {
                                    newParnet = child;
                                    break;
                                }
                            }
                            fani = newParnet.GetComponent<FormAnimation>();
                            graid = newParnet.GetComponent<FormRGraphic>();
                            if (graid == null) {
                                fani.CtrlShake();
                            } else {
                                graid.CtrlShake();
                            }
                            newLine.gameObject.SetActive(false);
                            Destroy(newLine.gameObject);
                        } else {
                            // A match clears mSelect here, so the clean-up below leaves the start
                            // point's collider off and that point cannot begin another line.
                            MovePraSys(mSelect.position, mEnd.position, 0.5f);
                            mSelect = null;
                            suc++;
                            FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("linesuc", 1f);
                            // After the third match, input stops and the replay begins.
                            if (suc >= 3) {
                                canClick = false;
                                CtrlPlay();
                            }
                        }
                    } else {
                        // Same row: FormRLine.CtrlShrink animates the line back, given the
                        // start-minus-end offset and both markers.
                        FormRLine frl = lrt.GetComponent<FormRLine>();
                        Vector3 diff = sPoint.anchoredPosition3D - ePoint.anchoredPosition3D;
                        frl.CtrlShrink(diff, ePoint, sPoint);
                        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("lineback", 1f);
                    }
                } else {
                    // A release over no collider is treated like a same-row release.
                    FormRLine frl = lrt.GetComponent<FormRLine>();
                    Vector3 diff = sPoint.anchoredPosition3D - ePoint.anchoredPosition3D;
                    frl.CtrlShrink(diff, ePoint, sPoint);
                    FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("lineback", 1f);
                }
            }
            // Turns the start point back on for every outcome except a match, which has already
            // cleared mSelect.
            if (mSelect != null) {
                mSelect.GetComponent<BoxCollider>().enabled = true;
                mSelect = null;
            }

            if (mEnd != null) {
                mEnd.GetComponent<BoxCollider>().enabled = true;
                mEnd = null;
            }
        }
    }

    /// <summary>
    /// Hides the working line and both markers and collapses the line's width to zero; callers
    /// reactivate them when the line must show.
    /// </summary>
    public void ResetLine() {
        lrt.sizeDelta = new Vector2(0, 20);
        lrt.gameObject.SetActive(false);
        ePoint.gameObject.SetActive(false);
        sPoint.gameObject.SetActive(false);
    }



    private void CtrlPlay() {
        StartCoroutine(PlayAni());
    }

    /// <summary>
    /// Replays the pairs in bottom-row order. For each plane it plays the shape's tip, hides that
    /// pair's points and line, runs Play_Go with the index parsed from the plane's name, waits 2.5
    /// s, and then pulses the plane and its solid together.
    /// </summary>
    private IEnumerator PlayAni() {
        yield return new WaitForSeconds(1);
        WaitForSeconds wfs = new WaitForSeconds(2.5f);
        WaitForSeconds wfs1 = new WaitForSeconds(1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);

        for (int i = 0; i < planePar.childCount; i++) {
            Transform child = planePar.GetChild(i);
            string _na = child.name.Split('_')[0];
            PlayShapeSound(_na);
            int _index = int.Parse(child.name.Split('_')[1]);
            pointPar.Find(_na + "_down").gameObject.SetActive(false);
            pointPar.Find(_na + "_up").gameObject.SetActive(false);
            // The line is named after its start point's shape, which for a match equals this
            // plane's shape, so Find succeeds whichever row the drag began in.
            Transform line = linePar.Find(_na + "_line");
            line.gameObject.SetActive(false);
            FormAnimation fa = child.GetComponent<FormAnimation>();
            fa.Play_Go(_index);
            yield return wfs;
            Transform _sol = solidPar.Find(_na + "_solid");

            float temp = 0f;
            float amp = 0.2f;
            // Scale is 1 + 0.2·|sin(2πt)| for t = 0, 0.04, … up to about 1. It peaks at 1.2 near t
            // = 0.25 and t = 0.75, so each pair swells twice over about 26 waits, and it ends
            // close to 1.
            for (float t = 0; t <= 1; t += 0.04f) {
                temp = Mathf.Abs(Mathf.Sin((2 * Mathf.PI) * t));
                child.localScale = Vector3.one * (1 + amp * temp);
                _sol.localScale = Vector3.one * (1 + amp * temp);
                yield return wf;
            }
            yield return wfs1;
        }
        CtrlExit();
        yield break;
    }

    /// <summary>
    /// Chooses the voice tip by shape name; any other name plays nothing.
    /// </summary>
    private void PlayShapeSound(string _na) {
        switch (_na) {
            case "cube":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-11" + ApkInfo.GetTipsLastName(), 1f, false);
                break;
            case "cuboid":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-10" + ApkInfo.GetTipsLastName(), 1f, false);
                break;
            case "cylinder":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-9" + ApkInfo.GetTipsLastName(), 1f, false);
                break;
            case "triangular":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-8" + ApkInfo.GetTipsLastName(), 1f, false);
                break;
        }
    }

    private void CtrlExit() {
        StartCoroutine(Exit());
    }

    /// <summary>
    /// Slides the whole level toward y = -700 with the ease-out sin(πt/2). With steps of 0.08, t
    /// stops near 0.96, so the lerp ends just short of the target. It then destroys every child and
    /// hands over to ResetData.
    /// </summary>
    private IEnumerator Exit() {
        yield return new WaitForSeconds(0.5f);
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);
        float temp = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 init = this.transform.localPosition;
        Vector3 target = init;
        target.y = -700;
        for (float t = 0; t <= 1; t += 0.08f) {
            temp = Mathf.Sin(0.5f * Mathf.PI * t);
            transform.localPosition = Vector3.Lerp(init, target, temp);
            yield return wf;
        }

        for (int i = transform.childCount - 1; i >= 0; i--) {
            Destroy(transform.GetChild(i).gameObject);
        }
        ResetData();
    }

    /// <summary>
    /// On the first call it starts a second round on the same object; on the next call it reports
    /// the level finished through CallBackFinish2.
    /// </summary>
    private void ResetData() {
        if (isFirst) {
            isFirst = false;
            for (int i = 0; i < this.transform.childCount; i++) {
                Destroy(this.transform.GetChild(i).gameObject);
            }
            Init();
        } else {
            FormRelationshipCtrl.gInstanse.CallBackFinish2();
        }
    }

    /// <summary>
    /// Restarts the particle effect at the start world position, plays a sound, and tweens the
    /// effect to the end position over _time seconds with DOTween. Emission stops when the tween
    /// completes. Update passes the world positions of the two linked points.
    /// </summary>
    public void MovePraSys(Vector3 _worldForm, Vector3 _worldTo, float _time = 0.5f) {
        parsys.Stop();
        parsys.transform.position = _worldForm;
        parsys.Play();
        FormRelationshipCtrl.gInstanse.mSound.PlayOnlyDefaultAb("starmove", 1f, false);
        parsys.transform.DOMove(_worldTo, _time, false).OnComplete(() => {
            parsys.Stop();
        });
    }


}
