/*
 * Builds a drag-and-drop boarding game on a UI canvas. Init makes the background and starts a
 * coroutine that adds waves, a bridge with signs, a randomly numbered boat and eight animals on
 * the bridge, one of which is picked as the target. Update sends mouse input to one of two drag
 * modes, both gated by candrag. While toBoat is set, objects on layer 11 are dropped onto layer
 * 10; while outBoat is set, pressing on layer 10 pulls out a body that must be dropped on the
 * bridge on layer 12. FinishToWalk turns on the first mode and FinishToBoat the second, and both
 * rely on animalHeadP, win and bridgeParent, which TInit sets. Matches compare the part of a hit
 * object's name before the first underscore with the dragged object's name, and drops on a target
 * report right or wrong answers to GlobalParam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class TBFScene : MonoBehaviour {

    /// <summary>
    /// Set true only by FinishToWalk here, and cleared on a correct boarding drop or when TInit
    /// ends; while true, Update runs ToBoat each frame.
    /// </summary>
    [HideInInspector]
    public bool toBoat;
    /// <summary>
    /// Set by FinishToBoat and cleared on a correct drop onto the bridge; while true, Update runs
    /// OutBoat each frame.
    /// </summary>
    [HideInInspector]
    public bool outBoat;
    /// <summary>
    /// Checked first in Update; when false, neither drag mode runs, whatever toBoat and outBoat
    /// hold.
    /// </summary>
    [HideInInspector]
    public bool candrag = true;
    /// <summary>
    /// Window index from 0 to 7, picked in FinishToBoat; OutBoat compares a head's parent sibling
    /// index with it when a body is dropped on nothing.
    /// </summary>
    private int WinIndex;
    /// <summary>
    /// Grip offset taken when ToBoat grabs an object, so the object keeps its place under the
    /// pointer instead of jumping its pivot to it.
    /// </summary>
    private Vector3 dir = Vector3.zero;

    private RawImage bg { get; set; }
    private Transform animalHeadP { get; set; }
    /// <summary>
    /// Target animal picked in TInit; FinishToWalk uses it to find that animal's body and the
    /// matching head for the hand hint.
    /// </summary>
    private string _name = string.Empty;
    private Transform win { get; set; }
    /// <summary>
    /// Object being dragged: null between drags, set on press and cleared on release.
    /// </summary>
    private Transform mSelect { get; set; }
    private Transform bridgeParent { get; set; }
    /// <summary>
    /// Pointer world position from the last drag frame. Vector3.zero is read as "no previous
    /// frame", so the first move of a drag plays no sound.
    /// </summary>
    private Vector3 lastPos { get; set; }
    private Image handGes { get; set; }

    /// <summary>
    /// Runs only once: a later call finds bg already set and does nothing. With pivot (1, 0.5) and
    /// x at half of Common.gWidth, the background's right edge sits at that x and the image extends
    /// to the left.
    /// </summary>
    public void Init()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "takeboat_texture","bg", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            bg.SetNativeSize();
            bg.rectTransform.pivot = new Vector2(1, 0.5f);
            bg.rectTransform.anchoredPosition3D = new Vector3(Common.gWidth * 0.5f, 0, 0);
            bg.gameObject.AddComponent<TBg>();
            StartCoroutine(TInit());
        }
    }
    /// <summary>
    /// Builds the scene across several waits and frames; each later step hangs off objects made
    /// earlier, such as the bridge that the signs and animals are parented to.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        // Blue strips sit at y -250 and then -230. flag flips sign after each strip, so
        // neighbouring strips get opposite speeds, 0.001 then -0.001.
        int wavenum = 2;
        float h = -250f;
        float flag = 1;
        TSea ts = null;
        Transform waveP_Blue = UguiMaker.newGameObject("waveP_Blue", bg.transform).transform;
        UguiMaker.InitGameObj(waveP_Blue.gameObject, bg.transform, "waveP_Blue", new Vector3(0, -22f,0), Vector3.one);

        for (int i = 0; i < wavenum; i++)
        {
            RawImage wave2 = UguiMaker.newRawImage("wave2",waveP_Blue, "takeboat_texture", "wave2", false);
            UguiMaker.InitGameObj(wave2.gameObject, waveP_Blue, "wave" + i, new Vector3(0, h), Vector3.one);
            wave2.rectTransform.sizeDelta = new Vector2(bg.rectTransform.sizeDelta.x, 140);
            ts = wave2.gameObject.AddComponent<TSea>();
            ts.Init(flag * 0.001f);
            flag = -flag;
            h = h + 20f;
        }
        yield return new WaitForSeconds(0.01f);
        Transform waveP_white = UguiMaker.newGameObject("waveP_white", bg.transform).transform;
        UguiMaker.InitGameObj(waveP_white.gameObject, bg.transform, "waveP_white", Vector3.zero, Vector3.one);
        // White strips start at -327 and step down by 20, to -347. flag is back to 1 after the
        // blue loop, so these get -0.0015 then 0.0015.
        wavenum = 2;
        h = -327;
        for (int i = 0; i < wavenum; i++)
        {
            RawImage wave1 = UguiMaker.newRawImage("wave1", waveP_white, "takeboat_texture", "wave1", false);
            if (i == 2)
            {
                h = -440;
            }
            UguiMaker.InitGameObj(wave1.gameObject, waveP_white, "wave" + i, new Vector3(0, h), Vector3.one);
            wave1.rectTransform.sizeDelta = new Vector2(bg.rectTransform.sizeDelta.x, 140);
            ts = wave1.gameObject.AddComponent<TSea>();
            ts.Init(flag * -0.0015f);
            flag = -flag;
            h -= 20f;
        }
        bridgeParent = UguiMaker.newGameObject("bridgeParent", bg.transform).transform;
        UguiMaker.InitGameObj(bridgeParent.gameObject, bg.transform, "bridgeParent", new Vector3(0, -395, 0), Vector3.one);
        Image bridge = UguiMaker.newImage("bridge", bridgeParent, "takeboat_sprite", "bridge", false, LoadResourcesEnum.Ab);
        bridge.SetNativeSize();
        bridge.type = Image.Type.Sliced;
        bridge.rectTransform.sizeDelta = new Vector2(bg.rectTransform.sizeDelta.x, 126);
        bridge.rectTransform.pivot = new Vector2(1, 0.5f);
        bridge.rectTransform.anchoredPosition = new Vector2(bg.rectTransform.sizeDelta.x * 0.5f, 0);
        // The collider is 50 units taller than the bridge. Because the pivot is the right edge,
        // the rect spans from minus its width to 0 in local x, so the center is moved left by half
        // the width to cover it. Layer 12 is what OutBoat's release raycast tests.
        BoxCollider bc = bridge.gameObject.AddComponent<BoxCollider>();
        bc.size = bridge.rectTransform.sizeDelta + new Vector2(0, 50);
        bc.center = new Vector3(-bc.size.x / 2, 0, 0);
        bridge.gameObject.layer = 12;

        Image sign_forward = UguiMaker.newImage("sign_forward",bridge.transform, "takeboat_sprite", "sign_forward", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(sign_forward.gameObject, bridge.transform, "sign_forward", Vector3.zero, Vector3.one * 0.7f);
        sign_forward.type = Image.Type.Sliced;
        sign_forward.rectTransform.sizeDelta = new Vector2(147f, 355);
        sign_forward.rectTransform.pivot = new Vector2(0.5f, 0);
        sign_forward.rectTransform.anchoredPosition3D = new Vector3(1307, -98, 0);
        TIndicator tsign = sign_forward.gameObject.AddComponent<TIndicator>();
        tsign.UpCtrl();

        // Range(101, 1001) yields 101 to 1000; % 3 + 1 gives 1, 2 or 3, and that number picks both
        // the texture and the object name.
        int boat_index = UnityEngine.Random.Range(101, 1001) % 3 + 1;
        RawImage boat = UguiMaker.newRawImage("boat" + boat_index,bg.transform, "takeboat_texture", "boat" + boat_index, false);
        boat.SetNativeSize();
        boat.transform.SetAsFirstSibling();
        UguiMaker.InitGameObj(boat.gameObject, bg.transform, "boat", new Vector3(1.89e+003f, 25, 0), Vector3.one);
        TBoat tb = boat.gameObject.AddComponent<TBoat>();
        tb.Init();

        Image sign_happy = UguiMaker.newImage("sign_happy", bridge.transform, "takeboat_sprite", "happy_valley" + ApkInfo.GetTipsLastName(), false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(sign_happy.gameObject, bridge.transform, "sign_happy", Vector3.zero, Vector3.one * 0.7f);
        sign_happy.rectTransform.sizeDelta = new Vector2(147f, 370);
        sign_happy.rectTransform.pivot = new Vector2(0.5f, 0);
        sign_happy.rectTransform.anchoredPosition3D = new Vector3(-150, -98, 0);
        sign_happy.type = Image.Type.Sliced;
        tsign = sign_happy.gameObject.AddComponent<TIndicator>();

        yield return new WaitForSeconds(0.5f);
        animalHeadP = UguiMaker.newGameObject("animalP", bridge.transform).transform;
        UguiMaker.InitGameObj(animalHeadP.gameObject, bridge.transform, "animalP", new Vector3(0, 40, 0), Vector3.one);
        // Eight slots on the bridge. Both lists pass through Common.BreakRank, and only the first
        // eight names are used, one per slot.
        List<Vector3> posList = new List<Vector3>()
        {
            new Vector3(-1.43e+002f,1.00e+002f,0),
            new Vector3(-167,-25,0),
            new Vector3(0,97,0),
            new Vector3(-13,-30,0),
            new Vector3(140,-30,0),
            new Vector3(140,97,0),
            new Vector3(274,97,0),
            new Vector3(293,-30,0),
        };
        posList = Common.BreakRank<Vector3>(posList);
        List<string> animalName = new List<string>() { "bee", "bird", "monkey", "cow", "dog", "duck", "hen", "horse", "rabbit", "sheep" };
        animalName = Common.BreakRank<string>(animalName);
        tb = GetComponentInChildren<TBoat>();
        win = tb.transform.Find("windows");
        // % 8 gives 0 to 7, the same indices the loop below creates, so _name is always one of the
        // animals built here.
        int _index = UnityEngine.Random.Range(101, 1001) % 8;
        _name = animalName[_index];
        for (int i = 0; i < 8; i++)
        {
            Transform _animal = UguiMaker.newGameObject(animalName[i], animalHeadP).transform;
            UguiMaker.InitGameObj(_animal.gameObject, animalHeadP, animalName[i], posList[i], Vector3.one);
            TAnimal ta = _animal.gameObject.AddComponent<TAnimal>();
            ta.Init(win.transform, i, _name);
            // Yielding 1 waits a frame, so the animals appear one per frame.
            yield return 1;
        }
        toBoat = false;
    }

    void Update()
    {
        if (!candrag) return;
        if (toBoat)
        {
            ToBoat();
        }
        if (outBoat)
        {
            OutBoat();
        }
    }

    /// <summary>
    /// One frame of the boarding drag. Press grabs a layer 11 object, holding moves it, and release
    /// raycasts layer 10 and checks the name.
    /// </summary>
    private void ToBoat()
    {
        if (Input.GetMouseButton(0))
        {
            if (mSelect == null)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(r, out hit, 1000, 1 << 11))
                {
                    // toBoat only turns true in FinishToWalk, which also creates handGes, so the
                    // hint exists here and is hidden on the first grab.
                    if (handGes.gameObject.activeSelf)
                        handGes.gameObject.SetActive(false);
                    Transform go = hit.transform;
                    mSelect = go;
                    Transform parent = go.parent;
                    Vector3 mousetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousetPos.z = 0;
                    Vector3 pos = parent.InverseTransformPoint(mousetPos);
                    pos.z = 0;
                    RectTransform rt = go.GetComponent<RectTransform>();
                    // Example: object at (100, 50) and pointer mapped to (90, 40) in parent space
                    // give dir (10, 10), so pos + dir leaves it in place, and later frames keep
                    // that offset.
                    dir = CalculatePos(pos, rt);
                    rt.anchoredPosition3D = pos + dir;
                }

            }
            else
            {
                Transform go = mSelect;
                Transform parent = go.parent;
                Vector3 mousetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mousetPos.z = 0;
                // The drag sound plays only when the pointer has moved since a previous frame, and
                // not while another clip from PlayOnly is still playing.
                if (mousetPos - lastPos != Vector3.zero)
                {
                    if (lastPos != Vector3.zero)
                    {
                        if (!TakeBoatCtrl.gInstanse.mSound.IsPlayingOnly())
                        {
                            TakeBoatCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f, false);
                        }
                    }
                }
                lastPos = mousetPos;
                Vector3 pos = parent.InverseTransformPoint(mousetPos);
                pos.z = 0;
                RectTransform rt = go.GetComponent<RectTransform>();
                rt.anchoredPosition3D = pos + dir;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(r, out hit, 1000, 1 << 10))
                {
                    Transform tran = hit.transform;
                    // Only the prefix before the first '_' is compared, so a hit named "dog_x"
                    // matches a dragged object named "dog".
                    string n = tran.name.Split('_')[0];
                    string selname = mSelect.name;
                    if (n == selname)//触发赢
                    {
                        // A correct drop ends boarding mode, shows the target's skeleton at full
                        // alpha, hides the dragged object and tells the head and boat to react.
                        toBoat = false;
                        SkeletonGraphic bodySkele = tran.GetComponent<SkeletonGraphic>();
                        bodySkele.color = new Color32(255, 255, 255, 255);
                        mSelect.gameObject.SetActive(false);
                        TAnimalHead tah = tran.GetComponent<TAnimalHead>();
                        tah.Play_headSuccess();
                        Transform ts= base.transform.Find("bg").Find("boat");
                        TBoat tb = ts.GetComponent<TBoat>();
                        tb.CtrlShipAnimalHead();
                        GlobalParam.AddQuesCorrect();
                    }
                    else
                    {
                        // A wrong target sends the body back and counts an error, with the defeat
                        // reaction played only if the hit carries a TAnimalHead.
                        TAnimalBody m = mSelect.GetComponent<TAnimalBody>();
                        m.BackPosCtrl();
                        TAnimalHead tah = tran.GetComponent<TAnimalHead>();
                        if (tah != null)
                        {
                            tah.Play_headDefeated();
                        }
                        GlobalParam.AddQuesError();
                    }
                   
                }
                else
                {
                    // A drop on empty space just sends the body back, and no answer is counted.
                    TAnimalBody m = mSelect.GetComponent<TAnimalBody>();
                    m.BackPosCtrl();
                }

            }
            mSelect = null;
        }
    }

    /// <summary>
    /// One frame of the leaving drag. Press on layer 10 brings out the matching body from the
    /// bridge, and release raycasts the bridge on layer 12.
    /// </summary>
    private void OutBoat()
    {
        if (Input.GetMouseButton(0))
        {
            if (mSelect == null)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(r, out hit, 1000.0f, 1 << 10))
                {
                    Transform go = hit.transform;
                    SkeletonGraphic bodySkele = go.GetComponent<SkeletonGraphic>();
                    // Alpha 0 hides the pressed skeleton, and turning off its collider stops later
                    // raycasts from hitting it.
                    bodySkele.color = new Color32(255, 255, 255, 0);

                    BoxCollider _bc = go.GetComponent<BoxCollider>();
                    _bc.enabled = false;

                    string n = go.name.Split('_')[0];
                    // The body moved is the first child of the bridge animal whose name equals the
                    // pressed object's prefix; it is moved and reactivated, not created.
                    go = animalHeadP.Find(n).GetChild(0);
                    Transform parent = go.parent;
                    Vector3 mousetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousetPos.z = 0;
                    Vector3 pos = parent.InverseTransformPoint(mousetPos);
                    pos.z = 0;
                    // The body is held 50 units below the pointer. Unlike ToBoat, no grip offset
                    // is stored.
                    pos.y = pos.y - 50;
                    RectTransform rt = go.GetComponent<RectTransform>();
                    rt.anchoredPosition3D = pos;
                    go.gameObject.SetActive(true);
                    mSelect = go;

                    if (hand != null && hand.gameObject.activeSelf) hand.gameObject.SetActive(false);
                }

            }
            else
            {
                Transform go = mSelect;
                Transform parent = go.parent;
                Vector3 mousetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mousetPos.z = 0;
                if (mousetPos - lastPos != Vector3.zero)
                {
                    if (lastPos != Vector3.zero)
                    {
                        if (!TakeBoatCtrl.gInstanse.mSound.IsPlayingOnly())
                        {
                            TakeBoatCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f, false);
                        }
                    }
                }
                lastPos = mousetPos;
                Vector3 pos = parent.InverseTransformPoint(mousetPos);
                pos.z = 0;
                pos.y = pos.y - 50;
                RectTransform rt = go.GetComponent<RectTransform>();
                rt.anchoredPosition3D = pos;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                // In the shown code only the bridge is on layer 12. FinishToBoat renamed it to the
                // chosen window's prefix plus "_bridge", so only that window's animal can match.
                if (Physics.Raycast(r, out hit, 1000, 1 << 12))
                {
                    string n = hit.transform.name.Split('_')[0];
                    TAnimalBody tab = mSelect.GetComponent<TAnimalBody>();
                    // tab.name is the GameObject name, the same string as mSelect.name.
                    if (n == tab.name)//赢
                    {
                        tab.Play_bodySucceed();
                        outBoat = false;
                        tab.SetBridgePos();
                        TBoat tb = base.transform.GetComponentInChildren<TBoat>();
                        tb.ShipOffCtrl(tab);
                        GlobalParam.AddQuesCorrect();
                    }
                    else
                    {
                        // On a wrong bridge match, the head with the dragged name's prefix takes
                        // the body back with false and an error is counted.
                        string sname = mSelect.name;
                        TAnimalHead[] th = win.GetComponentsInChildren<TAnimalHead>();
                        for (int i = 0; i < th.Length; i++)
                        {
                            string tagname = th[i].name.Split('_')[0];
                            if (tagname == sname)
                            {
                                th[i].BackCtrl(mSelect,false);
                                break;
                            }
                        }
                        GlobalParam.AddQuesError();
                    }

                }
                else
                {
                    // A drop on empty space counts no error. The matching head still takes the
                    // body back, passing true only when its parent's sibling index equals
                    // WinIndex.
                    string sname = mSelect.name;
                    TAnimalHead[] th = win.GetComponentsInChildren<TAnimalHead>();
                    for (int i = 0; i < th.Length; i++)
                    {
                        string tagname = th[i].name.Split('_')[0];
                        bool iswing = false;
                        int siblingIndex = th[i].transform.parent.GetSiblingIndex();
                        if (siblingIndex == WinIndex)
                        {
                            iswing = true;
                        }
                        if (tagname == sname)
                        {
                            th[i].BackCtrl(mSelect, iswing);
                            break;
                        }
                    }
                }
            }
            mSelect = null;
            // Resetting lastPos makes the first move of the next drag silent.
            lastPos = Vector3.zero;
        }
    }

    public void FinishToWalk()
    {
        // Only the first TAnimalBody found under animalHeadP decides whether boarding drags are
        // turned on.
        TAnimalBody tbd = animalHeadP.GetComponentInChildren<TAnimalBody>();
        if (tbd.isStand)
        {
            toBoat = true;
        }
        Transform th = animalHeadP.Find(_name).GetChild(0);
        handGes = UguiMaker.newImage("handGesture", bridgeParent.transform, "takeboat_sprite", "hand", false, LoadResourcesEnum.Ab);
        // The hint image starts fully transparent.
        handGes.color = new Color32(255, 255, 255, 0);
        UguiMaker.InitGameObj(handGes.gameObject, bridgeParent.transform, "handGesture", Vector3.zero, Vector3.one);
        handGes.SetNativeSize();
        THandGesture thg = handGes.gameObject.AddComponent<THandGesture>();
        TAnimalHead animalH = null;
        // Looks for the window head whose name prefix equals _name; the hand hint is set up with
        // it and with the target's first child.
        TAnimalHead[] arrAnimalHead = win.GetComponentsInChildren<TAnimalHead>();
        for (int i = 0; i < arrAnimalHead.Length; i++)
        {
            string n = arrAnimalHead[i].name.Split('_')[0];
            if (n == _name)
            {
                animalH = arrAnimalHead[i];
                break;
            }
        }
        thg.Init(handGes, animalH.transform, th);
    }

    /// <summary>
    /// Returns the anchored position minus the pointer position in the same parent space; adding it
    /// to later pointer positions keeps that offset fixed.
    /// </summary>
    Vector3 CalculatePos(Vector3 mousePos, RectTransform rt)
    {
        Vector3 result = Vector3.zero;
        result = rt.anchoredPosition3D - mousePos;
        return result;
    }

    private Image hand { get; set; }

    /// <summary>
    /// Starts the leaving phase. It picks a window, marks it, renames the bridge to match that
    /// window's animal, shows a hand hint and turns on outBoat.
    /// </summary>
    public void FinishToBoat()
    {
        TAnimalHead[] arrAnimalHead = win.GetComponentsInChildren<TAnimalHead>();
        // The loop stops at index WinIndex, takes that head's name prefix, and gives the Image two
        // levels up the "window" sprite.
        WinIndex = UnityEngine.Random.Range(101, 1001) % 8;
        string name_boat = string.Empty;
        for (int i = 0; i < arrAnimalHead.Length; i++)
        {
            if (WinIndex == i)
            {
                name_boat = arrAnimalHead[i].name.Split('_')[0];
                Image win_img = arrAnimalHead[i].transform.parent.parent.GetComponent<Image>();
                win_img.sprite = ResManager.GetSprite("takeboat_sprite", "window", LoadResourcesEnum.Ab);
                break;
            }
        }
        Transform tran = base.transform.Find("bg").Find("bridgeParent").Find("bridge");
        // OutBoat's release check reads this prefix, so the rename defines which animal is
        // correct.
        tran.name = name_boat + "_bridge";

        hand = UguiMaker.newImage("hand", this.transform, "public", "hand", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(hand.gameObject, this.transform, "hand", Vector3.zero, Vector3.one);
        hand.rectTransform.pivot = new Vector2(0, 1);
        CTSHand ts = hand.gameObject.AddComponent<CTSHand>();
        // The hint moves from a fixed point to the chosen window's parent position, converted into
        // this object's local space.
        Transform daotai = arrAnimalHead[WinIndex].transform.parent;
        Vector3 wmPos = daotai.position;
        wmPos = this.transform.InverseTransformPoint(wmPos);
        wmPos.z = 0;
        Vector3 start = new Vector3(-1.14e+002f, -257);
        // The end point is moved 20 left and 20 up from the window position; for a window at (300,
        // 100) it ends at (280, 120).
        Vector3 end = wmPos + new Vector3(-20f, 20, 0);
        Vector3 startpos = start;
        ts.InitGes(hand, startpos, end);
        outBoat = true;
    }
    public void CallBackFinish()
    {
        // Passes the finish on to the TakeBoatCtrl instance.
        TakeBoatCtrl.gInstanse.CallBackFinish1();
    }
}
