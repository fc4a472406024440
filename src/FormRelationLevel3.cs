/*
 * Runs one stage of a shape quiz. A solid image drops in, then tiles fly in: the pieces that
 * belong to that solid plus two pieces from other solids. The child marks tiles and presses a
 * submit button. TInit builds the scene and then enables Update, which toggles marks on layer-10
 * tiles and grades when a press on the layer-11 button is released. Once Finish is called,
 * CreatePlane and PlaySoundTip follow through Invoke. CallBack pulses the result, and then
 * CallBackFinish either rebuilds the stage for a second shape or reports completion to
 * FormRelationshipCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FormRelationLevel3 : MonoBehaviour
{
    // 初始化方法
    public void Init()
    {
        // Setup runs as a coroutine so it can pace animations and sounds; Init is also re-entered
        // from CallBackFinish to start the second round.
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // By the time this wait ends, children passed to Destroy in CallBackFinish are gone, since
        // Destroy completes at the end of the frame.
        yield return new WaitForSeconds(0.1f);   
        // The pool is created only once per component, so the second round draws from whatever the
        // first round left.
        if (solidFigure == null)
        {
            solidFigure = new List<string> { "cube", "cuboid", "cylinder", "triangular" };
        }
        solidFigure = Common.BreakRank<string>(solidFigure);
        // The int overload of Range yields 101 to 1000, and modulo Count turns that into an index,
        // e.g. 437 % 4 = 1. Removing the pick means the second round cannot repeat the first
        // round's shape and draws from the remaining three.
        int ran = UnityEngine.Random.Range(101, 1001) % solidFigure.Count;
        string shape = solidFigure[ran];
        solidFigure.RemoveAt(ran);
        shapeName = shape;
        // The solid's image starts above the view at y=500, and FormRGraphic is given (0,200) as
        // its entry target.
        Image img = UguiMaker.newImage(string.Empty, transform, "formrelationship_sprite", shape, false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, transform, shape, new Vector3(0, 500, 0), Vector3.one);
        FormRGraphic fg = img.gameObject.AddComponent<FormRGraphic>();
        fg.CtrlSingleSolidEnter(new Vector3(0, 200, 0));
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        yield return new WaitForSeconds(1f);

        // 创建正确视图
        par = UguiMaker.newGameObject("shapePar", transform).transform;
        UguiMaker.InitGameObj(par.gameObject, transform, "shapePar", Vector3.zero, Vector3.one);
        // Eight slots: the largest tile set (six cube or cuboid pieces plus two extras) uses every
        // one of them, so a larger set would index past this list.
        posList = new List<Vector3>
        {
            new Vector3(-70,-300,0),
            new Vector3(-55,-20,0),
            new Vector3(-420,-20,0),
            new Vector3(337,-180,0),
            new Vector3(-390,-300,0),
            new Vector3(373,-23,0),
            new Vector3(230,-310,0),
            new Vector3(-207,-180,0),
        };
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        // posList is replaced by the result of Common.BreakRank before InitShape indexes into it,
        // so the slot order InitShape sees is whatever that call returns.
        posList = Common.BreakRank<Vector3>(posList);
        InitShape(shape);

        // 创建提交btn 
        btn = UguiMaker.newImage("btnUp", transform, "formrelationship_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(btn.gameObject, transform, "btnUp", new Vector3(590, -560, 0), Vector3.one * 0.8f);
        // A bottom-centre pivot keeps the button's bottom edge in place when SetNativeSize resizes
        // it for the pressed and released sprites.
        btn.rectTransform.pivot = new Vector3(0.5f, 0);
        btn.SetNativeSize();
        // Both sprites are loaded only once and are reused by Update for the press and release
        // states.
        if (spDown == null)
        {
            spDown = ResManager.GetSprite("formrelationship_sprite", "button_down");
            spUp = ResManager.GetSprite("formrelationship_sprite", "button_up");
        }

        FormRBtn fb = btn.gameObject.AddComponent<FormRBtn>();
        fb.Init();
        // Layer 11 is the mask Update raycasts against to detect presses on this button; tiles sit
        // on layer 10.
        btn.gameObject.layer = 11;

        yield return new WaitForSeconds(1f);
        PlayShapeSound(shapeName);
        // Clicks stay ignored until the tiles are built and the spoken question has started.
        canClick = true;
    }

    /// <summary>
    /// Builds the tiles under par for the chosen solid. shp holds the pieces that belong to it and
    /// fixes shapeNum, and shpOther adds two pieces from other solids. Each tile is named sprite
    /// name plus index (e.g. cube_c3). Update splits that name on '_', and grading matches it with
    /// Contains(shapeName); cuboid_c0 does not contain "cube", so the two box shapes stay apart. An
    /// unknown name falls to default, builds nothing and leaves shapeNum unchanged.
    /// </summary>
    void InitShape(string _shape)
    {
        string[] shp;
        Vector3 pos = Vector3.zero;
        string[] shpOther;
        int indexOL = 0;
        BoxCollider bc = null;
        switch (_shape)
        {
            case "cube":
                shp = new string[6];
                // shapeNum is the exact number of marks Update requires for a pass: six for the
                // cube.
                shapeNum = shp.Length;
                for (int i = 0; i < shp.Length; i++)
                {
                    shp[i] = "cube_c";
                }
                for (int k = 0; k < shp.Length; k++)
                {
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shp[k], false, LoadResourcesEnum.Ab);
                    pos = posList[k];
                    // Each tile starts below the view at y=-500 and is sent to its slot by
                    // CtrlMutifyPlaneEnter.
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shp[k] + k.ToString(), pos, Vector3.one);
                    // The collider is sized to the image rect so a raycast hits the whole tile;
                    // layer 10 makes the tile clickable in Update.
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[k]);
                    imgS.gameObject.layer = 10;
                }
                shpOther = new string[2] { "cylinder_ud", "triangular_ud" };
                indexOL = shp.Length;
                for (int k = 0; k < shpOther.Length; k++)
                {
                    // indexOL accumulates k, so with two extras it reads slots shp.Length and
                    // shp.Length+1, which are 6 and 7 here.
                    indexOL += k;
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shpOther[k], false, LoadResourcesEnum.Ab);
                    pos = posList[indexOL];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shpOther[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[indexOL]);
                    imgS.gameObject.layer = 10;
                }
                break;
            case "cuboid":
                shp = new string[6];
                shapeNum = shp.Length;
                for (int i = 0; i < shp.Length; i++)
                {
                    // Cuboid: four cuboid_c pieces and two cuboid_ud pieces, with the extras in
                    // slots 6 and 7.
                    if (i >= 4)
                    {
                        shp[i] = "cuboid_ud";
                    }
                    else
                    {
                        shp[i] = "cuboid_c";
                    }
                }
                for (int k = 0; k < shp.Length; k++)
                {
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shp[k], false, LoadResourcesEnum.Ab);
                    pos = posList[k];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shp[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[k]);
                    imgS.gameObject.layer = 10;
                }
                shpOther = new string[2] { "cylinder_ud", "triangular_ud" };
                indexOL = shp.Length;
                for (int k = 0; k < shpOther.Length; k++)
                {
                    indexOL += k;
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shpOther[k], false, LoadResourcesEnum.Ab);
                    pos = posList[indexOL];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shpOther[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[indexOL]);
                    imgS.gameObject.layer = 10;
                }
                break;
            case "cylinder":
                shp = new string[3];
                shapeNum = shp.Length;
                for (int i = 0; i < shp.Length; i++)
                {
                    // Cylinder: one cylinder_c and two cylinder_ud pieces; its extras land in
                    // slots 3 and 4.
                    if (i >= 1)
                    {
                        shp[i] = "cylinder_ud";
                    }
                    else
                    {
                        shp[i] = "cylinder_c";
                    }
                }
                for (int k = 0; k < shp.Length; k++)
                {
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shp[k], false, LoadResourcesEnum.Ab);
                    pos = posList[k];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shp[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[k]);
                    imgS.gameObject.layer = 10;
                }
                shpOther = new string[2] { "cube_c", "triangular_ud" };
                indexOL = shp.Length;
                for (int k = 0; k < shpOther.Length; k++)
                {
                    indexOL += k;
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shpOther[k], false, LoadResourcesEnum.Ab);
                    pos = posList[indexOL];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shpOther[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[indexOL]);
                    imgS.gameObject.layer = 10;
                }
                break;
            case "triangular":
                shp = new string[5];
                shapeNum = shp.Length;
                for (int i = 0; i < shp.Length; i++)
                {
                    // Triangular: three triangular_c and two triangular_ud pieces; its extras land
                    // in slots 5 and 6.
                    if (i >= 3)
                    {
                        shp[i] = "triangular_ud";
                    }
                    else
                    {
                        shp[i] = "triangular_c";
                    }
                }
                for (int k = 0; k < shp.Length; k++)
                {
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shp[k], false, LoadResourcesEnum.Ab);
                    pos = posList[k];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shp[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[k]);
                    imgS.gameObject.layer = 10;
                }
                shpOther = new string[2] { "cylinder_ud", "cylinder_c" };
                indexOL = shp.Length;
                for (int k = 0; k < shpOther.Length; k++)
                {
                    indexOL += k;
                    Image imgS = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", shpOther[k], false, LoadResourcesEnum.Ab);
                    pos = posList[indexOL];
                    pos.y = -500;
                    UguiMaker.InitGameObj(imgS.gameObject, par, shpOther[k] + k.ToString(), pos, Vector3.one);
                    bc = imgS.gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = imgS.rectTransform.sizeDelta;
                    FormRGraphic fr = imgS.gameObject.AddComponent<FormRGraphic>();
                    fr.CtrlMutifyPlaneEnter(posList[indexOL]);
                    imgS.gameObject.layer = 10;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Speaks the question for the chosen solid, with the tip name suffixed by
    /// ApkInfo.GetTipsLastName(); an unknown name plays nothing.
    /// </summary>
    void PlayShapeSound(string _na)
    {
        switch (_na)
        {
            case "cube":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-12" + ApkInfo.GetTipsLastName(), 1f, true);
                break;
            case "cuboid":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-13" + ApkInfo.GetTipsLastName(), 1f, true);
                break;
            case "cylinder":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-14" + ApkInfo.GetTipsLastName(), 1f, true);
                break;
            case "triangular":
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-15" + ApkInfo.GetTipsLastName(), 1f, true);
                break;
            default:
                break;
        }
    }

    // 控制单击事件
    void Update()
    {
        if (!canClick)
        {
            return;
        }
        // A press on a tile toggles its mark at once, while a press on the button only arms
        // grading, which runs on release.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
            {
                Transform parent = hit.transform;
                BoxCollider bc = parent.GetComponent<BoxCollider>();
                // The text after the first '_' becomes the mark's child name, e.g. cube_c3 gives
                // c3, so Find can locate a mark made earlier.
                string plane = parent.name.Split('_')[1];
                Transform child = parent.Find(plane);
                // The first click creates the mark, and FormTipCircle.Init disables this tile's
                // collider until the fill ends, which blocks rapid re-clicks. Later clicks toggle
                // the mark, which restarts or clears its fill through OnEnable and OnDisable.
                if (child == null)
                {
                    Image img = UguiMaker.newImage(plane, parent, "formrelationship_sprite", "draw", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, parent, plane, Vector3.zero, Vector3.one);
                    img.rectTransform.anchoredPosition3D = Vector3.zero;
                    FormTipCircle ftc = img.gameObject.AddComponent<FormTipCircle>();
                    ftc.Init(bc);
                }
                else
                {
                    child.gameObject.SetActive(!child.gameObject.activeSelf);
                }
                // Moving the tile to last among its siblings draws it above the other tiles.
                parent.SetAsLastSibling();
            }
            else if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                isDown = true;
                btn.sprite = spDown;
                btn.SetNativeSize();
                FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
        }
        // isDown ties a release to a press that began on the button, so releasing after clicking a
        // tile does not grade.
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
            btn.sprite = spUp;
            btn.SetNativeSize();
            // 判断对错
            FormTipCircle[] ftcs = par.GetComponentsInChildren<FormTipCircle>();
            // GetComponentsInChildren skips inactive objects by default, so toggled-off marks are
            // not counted. A pass needs every active mark to sit on a tile whose name contains
            // shapeName, and exactly shapeNum marks in all. For a cylinder, marking its three
            // pieces passes, marking two gives the count tip, and marking any other piece gives
            // the wrong tip.
            bool b = true;
            for (int i = 0; i < ftcs.Length; i++)
            {
                if (!ftcs[i].transform.parent.name.Contains(shapeName))
                {
                    b = false;
                    FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-17" + ApkInfo.GetTipsLastName(), 1f, false);
                    break;
                }
            }
            if (b && shapeNum != ftcs.Length)
            {
                b = false;
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-3-18" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            if (b)
            {
                // Turning canClick off ends input for this round once the answer is correct.
                canClick = false;
                FormRBtn fb = btn.GetComponent<FormRBtn>();
                fb.PlayEffect();
                GlobalParam.AddQuesCorrect();
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-16" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            else
            {
                // Only wrong tiles that carry an active mark shake. A count shortfall with no
                // wrong marks shakes nothing but is still recorded as an error.
                Transform tt = null;
                for (int i = 0; i < par.childCount; i++)
                {
                    tt = par.GetChild(i);
                    if (!tt.name.Contains(shapeName))
                    {
                        FormTipCircle ftc = tt.GetComponentInChildren<FormTipCircle>();
                        if (ftc != null)
                        {
                            FormRGraphic fr = tt.GetComponent<FormRGraphic>();
                            fr.CtrlShake();
                        }
                    }
                }
                GlobalParam.AddQuesError();
            }
        }
    }

    /// <summary>
    /// Correct tiles are sent on by CtrlMove and the rest shrink through CtrlScaleToSmall, then a
    /// particle effect plays and CreatePlane follows one second later.
    /// </summary>
    public void Finish()
    {
        // 根据图形状态 显示图纸固定位置
        FormRGraphic fg = null;
        for (int i = 0; i < par.childCount; i++)
        {
            Transform curChild = par.GetChild(i);
            if (curChild.name.Contains(shapeName))
            {
                fg = curChild.GetComponent<FormRGraphic>();
                fg.CtrlMove();
            }
            else
            {
                fg = curChild.GetComponent<FormRGraphic>();
                fg.CtrlScaleToSmall();
            }
        }

        // 立体图沉入，创建粒子
        GameObject gs = ResManager.GetPrefab("formrelationship_prefab", "lizi");
        UguiMaker.InitGameObj(gs, transform, "effect", new Vector3(0, -180, 0), Vector3.one);
        ParticleSystem ps = gs.GetComponent<ParticleSystem>();
        if (!ps.isPlaying)
        {
            FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("effect");
            ps.Play();
        }
        // Invoke finds methods by their name string, so renaming CreatePlane or PlaySoundTip
        // breaks this chain without any compile error.
        Invoke("CreatePlane", 1f);
    }

    void CreatePlane()
    {      
        int ran = UnityEngine.Random.Range(101, 1001) % 3 + 1;
        // The prefab is looked up by the shape name itself and placed at zero scale before
        // FormAnimation.CtrlEnter runs; PlaySoundTip follows 3.5 seconds later.
        GameObject gsImg = ResManager.GetPrefab("formrelationship_prefab", shapeName);
        UguiMaker.InitGameObj(gsImg, transform, shapeName, new Vector3(0, -280, 0), Vector3.zero);
        FormAnimation fa = gsImg.gameObject.AddComponent<FormAnimation>();
        fa.CtrlEnter();
        Invoke("PlaySoundTip", 3.5f);
    }
    /// <summary>
    /// Speaks the description for the current solid; an unknown name plays nothing.
    /// </summary>
    void PlaySoundTip()
    {
        // 显示描述音频
        switch (shapeName)
        {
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
            default:
                break;
        }
    }

    public void CallBack()
    {
        StartCoroutine(CallScale());
    }

    IEnumerator CallScale()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Each lookup returns its first match: the solid image, which is this object's first
        // child, and the prefab added in CreatePlane.
        Transform up = transform.GetComponentInChildren<FormRGraphic>().transform;
        Transform down = transform.GetComponentInChildren<FormAnimation>().transform;
        float v = 0;
        float range = 0.2f;
        // About 26 steps of 0.01 seconds each. |sin(2πi)| rises and falls twice, so both objects
        // swell to 1.2 scale at i=0.25 and i=0.75 and settle back to 1.
        for (float i = 0; i <= 1f; i += 0.04f)
        {
            v = Mathf.Abs(Mathf.Sin(2 * Mathf.PI * i));
            up.localScale = Vector3.one * (1 + range * v);
            down.localScale = Vector3.one * (1 + range * v);
            yield return wf;
        }
        yield return new WaitForSeconds(1);
        CallBackFinish();
    }

    void CallBackFinish()
    {
        // Each component plays two rounds. The first clears its children and calls Init for a new
        // shape, and the second hands control to the controller.
        if (isFirst)
        {
            isFirst = false;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);                
                // Zero scale hides the child at once, since Destroy only removes it at the end of
                // the frame.
                t.localScale = Vector3.zero;
                Destroy(t.gameObject);
            }
            // The input flags are cleared so the rebuilt round stays locked until TInit enables
            // it.
            canClick = false;
            isDown = false;            
            Init();            
        }
        else
        {
            FormRelationshipCtrl.gInstanse.CallBackFinish3();
        }
    }

    /// <summary>
    /// True until the first round ends; a fresh component created after the controller's Reset
    /// starts at true again.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Name of the solid in play; tile names are matched against it with Contains.
    /// </summary>
    string shapeName = string.Empty;
    /// <summary>
    /// Gates Update: set at the end of setup, and cleared on a correct answer and on the round
    /// reset.
    /// </summary>
    bool canClick;
    bool isDown;
    /// <summary>
    /// Container of all tiles; grading and Finish iterate its direct children.
    /// </summary>
    Transform par { get; set; }
    Sprite spDown { get; set; }
    Sprite spUp { get; set; }
    Image btn { get; set; }
    /// <summary>
    /// Slot positions for tiles, read by piece index in InitShape.
    /// </summary>
    List<Vector3> posList;
    /// <summary>
    /// Shapes still available to draw; it loses one entry per round.
    /// </summary>
    List<string> solidFigure;
    /// <summary>
    /// Required mark count for the current shape, set in InitShape.
    /// </summary>
    int shapeNum;
}
