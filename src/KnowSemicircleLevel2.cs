/*
 * Runs a pizza-cutting round of the semicircle lesson: a scripted demonstration, then the playable
 * round, then a scored ending. Init builds the bottom strip once and starts Guid until isGuid is
 * set. Guid then clears the scene and calls Init again, so TInit builds the real round. TInit
 * drops five two-half pizzas, adds the panels, an invisible stroke line with a BoxCollider and two
 * knives, then opens input through canClick. Update turns a mouse drag into that stretched line,
 * and on release Cut raycasts through each pizza's screen point to split the ones it reaches,
 * adding two to pizzaNum each time. Stop is public and ends the round: it closes input, plays a
 * tip chosen by pizzaNum and reports back after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowSemicircleLevel2 : MonoBehaviour
{
    /// <summary>
    /// Number of halves produced by cuts: Cut adds two per pizza it splits, so five pizzas give 10.
    /// The howPar counter shows it, and Stop uses it to pick the closing tip.
    /// </summary>
    public int pizzaNum;
    public bool isStop;
    /// <summary>
    /// False until Guid finishes; Init reads it to choose between the demonstration and the real
    /// round.
    /// </summary>
    private bool isGuid;
    /// <summary>
    /// Set only at the end of TInit and cleared by Stop; Update ignores all input while it is
    /// false.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// True from mouse press until release, so a stroke starts only once and only a started stroke
    /// is cut on release.
    /// </summary>
    private bool isDown;
    /// <summary>
    /// Stroke endpoints in this transform's local space; the line's pivot sits at start, and its
    /// length is the distance to end.
    /// </summary>
    private Vector3 start = Vector3.zero;
    private Vector3 end = Vector3.zero;
    /// <summary>
    /// Line size reused every frame: x is overwritten with the stroke length, while y stays 5 as
    /// the line's thickness.
    /// </summary>
    private Vector2 size = Vector2.one * 5;

    Transform boxPar { get; set; }
    Transform shapePar { get; set; }
    RawImage btm { get; set; }
    Image hand { get; set; }

    /// <summary>
    /// Collider on the stroke line, on layer 11, that Cut's raycasts can hit; Update stretches it
    /// along the stroke.
    /// </summary>
    BoxCollider bc { get; set; }
    RectTransform lrt { get; set; }
    /// <summary>
    /// Cut uses knife when it is inactive and knife1 otherwise, so two splits can be shown at once.
    /// </summary>
    RectTransform knife { get; set; }
    RectTransform knife1 { get; set; }
    Vector3 lastPos { get; set; }

    public void Init()
    {
        // The bottom strip is built only on the first call; the second Init after the
        // demonstration finds btm already set and keeps it.
        if (btm == null)
        {
            btm = UguiMaker.newRawImage(string.Empty, transform, "knowsemicircle_texture", "bottom2");
            UguiMaker.InitGameObj(btm.gameObject, transform, "bottom2", new Vector3(0f, -350f, 0f), Vector3.one);

            var img = UguiMaker.newImage(string.Empty, btm.transform, "public", "white");
            img.color = new Color32(217, 142, 77, 255);
            img.rectTransform.anchoredPosition = new Vector2(0f, -88.7f);
            img.rectTransform.sizeDelta = new Vector2(1423f, 100);
        }

        // Guid ends by setting isGuid and calling Init again, so the demonstration runs once and
        // TInit follows it.
        if (!isGuid)
        {
            StartCoroutine(Guid());
        }
        else
        {
            StartCoroutine(TInit());
        }
    }

    /// <summary>
    /// Scripted demonstration: one pizza falls, is cut automatically after two seconds, and a hand
    /// sprite swipes across it. Then every child but the first is destroyed and Init is re-entered.
    /// </summary>
    IEnumerator Guid()
    {
        yield return new WaitForSeconds(0.1f);
        boxPar = UguiMaker.newGameObject("boxPar", transform).transform;
        UguiMaker.InitGameObj(boxPar.gameObject, transform, "boxPar", new Vector3(0f, -215f, 0f), Vector3.one);

        Image img = null;
        KSShape kss = null;

        KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-1-19" + ApkInfo.GetTipsLastName(), 1, true);

        // KSShape moves the box from initPos to tarPos, so it slides in from x 815 to the center
        // of boxPar.
        img = UguiMaker.newImage(string.Empty, boxPar, "knowsemicircle_sprite", "pbox");
        UguiMaker.InitGameObj(img.gameObject, boxPar, "pbox", new Vector3(815f, 0f, 0f), Vector3.one);
        kss = img.gameObject.AddComponent<KSShape>();
        kss.initPos = new Vector3(815f, 0f, 0f);
        kss.tarPos = Vector3.zero;
        kss.CtrlMove(0.08f);
        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1);

        shapePar = UguiMaker.newGameObject(string.Empty, transform).transform;
        UguiMaker.InitGameObj(shapePar.gameObject, transform, "shapePar", Vector3.zero, Vector3.one);
        // Offsets of the two halves, 50 above and 50 below the pizza's center; each half gets a
        // KSRing overlay that starts fully transparent.
        Vector3[] pos = new Vector3[]
        {
            new Vector3(0, 50f,0f),
            new Vector3(0,-50f,0f),
        };

        Transform par = UguiMaker.newGameObject(string.Empty, shapePar).transform;
        UguiMaker.InitGameObj(par.gameObject, shapePar, "1", new Vector3(0f, 520f, 0f), Vector3.one);
        for (int i = 1; i <= 2; i++)
        {
            img = UguiMaker.newImage(string.Empty, par, "knowsemicircle_sprite", "1_" + i);
            UguiMaker.InitGameObj(img.gameObject, par, i + "_" + i, pos[i - 1], Vector3.one);
            var ks = UguiMaker.newImage(string.Empty, img.transform, "knowsemicircle_sprite", "k" + i);
            UguiMaker.InitGameObj(ks.gameObject, img.transform, i.ToString(), Vector3.zero, Vector3.one);
            ks.color = new Color32(255, 255, 255, 0);
            ks.gameObject.AddComponent<KSRing>();
        }
        // The demo pizza starts at y 520 and is moved by KSPizza.CtrlFall at speed 6.
        var ksp = par.gameObject.AddComponent<KSPizza>();
        ksp.CtrlFall();
        ksp.speed = 6;

        yield return new WaitForSeconds(2f);

        // StopAllCoroutines ends any coroutines running on the KSPizza before the scripted cut, so
        // the cut happens where the pizza is at that moment.
        ksp.StopAllCoroutines();
        knife = UguiMaker.newImage(string.Empty, transform, "knowsemicircle_sprite", "knife").GetComponent<RectTransform>();
        UguiMaker.InitGameObj(knife.gameObject, transform, "knife", Vector3.zero, Vector3.one);
        TrPKnife trpk = knife.gameObject.AddComponent<TrPKnife>();
        trpk.Init();
        knife.gameObject.SetActive(false);

        ksp.isTake = true;
        // shapePar holds only the demo pizza here, so child 0 is that pizza.
        var temp = shapePar.GetChild(0);

        // The knife was just deactivated, so this branch runs and shows it at the pizza's
        // position, converted into the knife parent's local space.
        if (!knife.gameObject.activeSelf)
        {
            TrPKnife trp = knife.GetComponent<TrPKnife>();
            Vector3 v = knife.parent.InverseTransformPoint(temp.position);
            v.z = 0;
            knife.anchoredPosition3D = v;
            // A FromToRotation from right to right is the identity, so the knife and the pizza are
            // left unrotated for the demo cut.
            knife.rotation = Quaternion.FromToRotation(Vector3.right, Vector3.right);
            trp.gameObject.SetActive(true);
        }

        temp.rotation = Quaternion.FromToRotation(Vector3.right, Vector3.right);
        var kspz = temp.GetComponent<KSPizza>();
        // Called here with false and 1.5, whereas player cuts in Cut pass true and 0.5.
        kspz.CutTwos(false , 1.5f);

        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("cut", 1);

        hand = UguiMaker.newImage("hand", transform, "knowsemicircle_sprite", "hand");
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        // Pivot at the top-left with a 15 degree tilt. CTSHand moves the hand from 100 left of the
        // pizza to 120 right of it; for example, a pizza at local x 0 gives a swipe from -100 to
        // 120.
        hand.rectTransform.pivot = new Vector2(0f, 1f);
        var sph = hand.gameObject.AddComponent<CTSHand>();
        hand.rectTransform.localEulerAngles = new Vector3(0f, 0f, 15f);
        Vector3 pizzaPos = temp.position;
        pizzaPos = transform.InverseTransformPoint(pizzaPos);
        pizzaPos.z = 0;
        Vector3 _initp = pizzaPos;
        _initp.x -= 100;
        Vector3 _targetp = pizzaPos;
        _targetp.x += 120;
        sph.InitShow(hand, _initp, _targetp);
        yield return new WaitForSeconds(2f);

        hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);

        // Starting at index 1 keeps the first child, which on a fresh object is the bottom strip
        // Init built first. Destroy is deferred to the end of the frame, and TInit's opening 0.1
        // second wait lets those removals finish before it creates new objects.
        for (int i = 1; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        isGuid = true;
        Init();
    }

    /// <summary>
    /// Builds the playable round. The box, the "sec" panel showing 30 and the "howPar" counter at 0
    /// slide in, and five pizzas fall half a second apart. Then the stroke line and two knives are
    /// created and input is enabled.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        boxPar = UguiMaker.newGameObject("boxPar", transform).transform;
        UguiMaker.InitGameObj(boxPar.gameObject, transform, "boxPar", new Vector3(0f, -215f, 0f), Vector3.one);

        Image img = null;
        KSShape kss = null;

        KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-6" +ApkInfo.GetTipsLastName(), 1, true);

        img = UguiMaker.newImage(string.Empty, boxPar, "knowsemicircle_sprite", "pbox");
        UguiMaker.InitGameObj(img.gameObject, boxPar, "pbox", new Vector3(815f, 0f, 0f), Vector3.one);
        kss = img.gameObject.AddComponent<KSShape>();
        kss.initPos = new Vector3(815f, 0f, 0f);
        kss.tarPos = Vector3.zero;
        kss.CtrlMove(0.08f);
        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1);

        Transform sec = UguiMaker.newGameObject(string.Empty, transform).transform;
        UguiMaker.InitGameObj(sec.gameObject, transform, "secPar", new Vector3(-750, 280, 0), Vector3.one);
        img = UguiMaker.newImage(string.Empty, sec, "knowsemicircle_sprite", "sec"+ApkInfo.GetTipsLastName());
        UguiMaker.InitGameObj(img.gameObject, sec, "sec", Vector3.zero, Vector3.one);
        var txt = UguiMaker.newText("txt", sec);
        UguiMaker.InitGameObj(txt.gameObject, sec, "txt", new Vector3(-26.3f, -3f, 0), Vector3.one);
        txt.font = Global.instance.mFontKimi;
        txt.fontStyle = FontStyle.Normal;
        txt.fontSize = 45;
        txt.alignment = TextAnchor.MiddleCenter;
        txt.color = new Color32(255, 255, 255, 255);
        txt.text = "30";
        var ksfont = txt.gameObject.AddComponent<KSFont>();
        // CtrlFreshNum is started only on this panel's text; the howPar text is instead updated by
        // Cut through SetNum.
        ksfont.CtrlFreshNum();

        kss = sec.gameObject.AddComponent<KSShape>();
        kss.initPos = new Vector3(-750, 280, 0);
        kss.tarPos = new Vector3(-540, 280, 0);
        kss.CtrlMove(0.08f);

        Transform how = UguiMaker.newGameObject(string.Empty, transform).transform;
        UguiMaker.InitGameObj(how.gameObject, transform, "howPar", new Vector3(900, -280, 0), Vector3.one);
        // Non-Chinese layouts place this panel at y -18 instead of -280 and shift its text; the
        // KSShape path below changes to match.
        if(!ApkInfo.IsChinese())
        {
            how.localPosition = new Vector3(900, -18, 0);
        }
        img = UguiMaker.newImage(string.Empty, how, "knowsemicircle_sprite", "howmuch" + ApkInfo.GetTipsLastName());
        UguiMaker.InitGameObj(img.gameObject, how, "howmuch", Vector3.zero, Vector3.one);
        txt = UguiMaker.newText("txt", how);
        UguiMaker.InitGameObj(txt.gameObject, how, "txt", new Vector3(-52f, 4f, 0), Vector3.one);
        if (!ApkInfo.IsChinese())
        {
            txt.transform.localPosition = new Vector3(-114, -6, 0);
        }
        txt.font = Global.instance.mFontKimi;
        txt.fontStyle = FontStyle.Normal;
        txt.fontSize = 50;
        txt.alignment = TextAnchor.MiddleCenter;
        txt.color = new Color32(255, 255, 255, 255);
        txt.text = "0";
        ksfont = txt.gameObject.AddComponent<KSFont>();
        kss = how.gameObject.AddComponent<KSShape>();
        // Slides from x 900 to x 380 at y -200, or to x 276 at y -18 for non-Chinese layouts.
        kss.initPos = new Vector3(900, -200, 0);
        kss.tarPos = new Vector3(380, -200, 0);
        if(!ApkInfo.IsChinese())
        {
            kss.initPos = new Vector3(900, -18, 0);
            kss.tarPos = new Vector3(276, -18, 0);
        }
        kss.CtrlMove(0.08f);
        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1);

        shapePar = UguiMaker.newGameObject(string.Empty,transform).transform;
        UguiMaker.InitGameObj(shapePar.gameObject, transform, "shapePar", Vector3.zero, Vector3.one);
        Vector3[] pos = new Vector3[]
        {
            new Vector3(0, 50f,0f),
            new Vector3(0,-50f,0f),
        };

        List<Vector3> posList = new List<Vector3>();
        // Start points on a rising diagonal, 200 apart in x and 150 in y: i=0 gives (-350, 520)
        // and i=4 gives (450, 1120).
        for (int i = 0; i < 5; i++)
        {
            Vector3 v = new Vector3(-350 + i * 200, 520 + i * 150, 0);
            posList.Add(v);
        }
        // The list returned by Common.BreakRank decides which start point each of pizzas 1 to 5
        // gets.
        posList = Common.BreakRank(posList);
        // One WaitForSeconds is reused for every spawn, giving a 0.5 second gap between pizzas.
        WaitForSeconds wfs = new WaitForSeconds(0.5f);
        for (int j = 1; j <= 5; j++)
        {
            Transform par = UguiMaker.newGameObject(string.Empty, shapePar).transform;
            UguiMaker.InitGameObj(par.gameObject, shapePar, j.ToString(), posList[j - 1], Vector3.one);
            for (int i = 1; i <= 2; i++)
            {
                img = UguiMaker.newImage(string.Empty, par, "knowsemicircle_sprite", j.ToString() + "_" + i);
                UguiMaker.InitGameObj(img.gameObject, par, i + "_" + i, pos[i - 1], Vector3.one);
                var ks = UguiMaker.newImage(string.Empty, img.transform, "knowsemicircle_sprite", "k" + i);
                UguiMaker.InitGameObj(ks.gameObject, img.transform, i.ToString(), Vector3.zero, Vector3.one);
                ks.color = new Color32(255, 255, 255, 0);
                ks.gameObject.AddComponent<KSRing>();
            }
            var ksp = par.gameObject.AddComponent<KSPizza>();
            ksp.CtrlFall();

            yield return wfs;
        }
        
        // Stroke line: its pivot (0, 0.5) anchors it at the press point, so widening sizeDelta.x
        // extends it toward the cursor. It starts hidden and ends up at alpha 0, so only its
        // BoxCollider matters to Cut.
        Image line = UguiMaker.newImage(string.Empty, transform, "knowsemicircle_sprite", "white");
        UguiMaker.InitGameObj(line.gameObject, transform, "line", new Vector3(0f, 500f, 0f), Vector3.one);
        lrt = line.rectTransform;
        this.lrt.pivot = new Vector2(0f, 0.5f);
        this.lrt.sizeDelta = new Vector2(10f, 5f);
        this.lrt.gameObject.SetActive(false);
        line.color = new Color32(255, 255, 255, 255);
        this.bc = line.gameObject.AddComponent<BoxCollider>();
        this.bc.center = Vector3.zero;
        this.bc.size = new Vector3(10f, 70f, 0f);
        line.gameObject.layer = 11;
        line.color = new Color32(255, 255, 255, 0);

        // Both knives start inactive; Cut activates one for each split.
        knife = UguiMaker.newImage(string.Empty, transform, "knowsemicircle_sprite", "knife").GetComponent<RectTransform>();
        UguiMaker.InitGameObj(knife.gameObject, transform, "knife", Vector3.zero, Vector3.one);
        TrPKnife trpk = knife.gameObject.AddComponent<TrPKnife>();
        trpk.Init();
        knife.gameObject.SetActive(false);

        knife1 = UguiMaker.newImage(string.Empty, transform, "knowsemicircle_sprite", "knife").GetComponent<RectTransform>();
        UguiMaker.InitGameObj(knife1.gameObject, transform, "knife1", Vector3.zero, Vector3.one);
        trpk = knife1.gameObject.AddComponent<TrPKnife>();
        trpk.Init();
        knife1.gameObject.SetActive(false);

        // Input opens only after everything exists, because Update and Cut dereference lrt, bc,
        // knife, knife1 and shapePar.
        yield return new WaitForSeconds(0.1f);
        canClick = true;
    }

    /// <summary>
    /// Handles a stroke in three phases: a press records the start, holding stretches the line to
    /// the cursor, and release cuts along the line and resets it.
    /// </summary>
    private void Update()
    {
        if (!canClick)
            return;

        if (Input.GetMouseButtonDown(0) && !isDown)
        {
            this.isDown = true;
            this.start = Common.getMouseLocalPos(this.transform);
            this.lrt.anchoredPosition3D = this.start;
            this.end = this.start;
            // ResetLine hides the line, so SetActive(true) has to come after it.
            this.ResetLine();
            this.lrt.gameObject.SetActive(true);
            KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down", 1);
        }
        if (Input.GetMouseButton(0) && this.isDown && this.lrt.gameObject.activeSelf)
        {
            // The mouse position goes from screen to world to this transform's local space, with z
            // cleared so the line stays in the UI plane.
            Vector3 screenv3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            screenv3.z = 0;
            lastPos = screenv3;
            var pos = this.transform.InverseTransformPoint(screenv3);
            pos.z = 0;
            this.end = pos;

            Vector3 dir = this.end - this.start;
            this.lrt.rotation = Quaternion.FromToRotation(Vector3.right, dir.normalized);
            this.size.x = Vector3.Magnitude(dir);
            this.lrt.sizeDelta = size;
            this.bc.center = new Vector3(this.lrt.sizeDelta.x / 2f, 0f, 0f);
            this.bc.size = new Vector3(this.lrt.sizeDelta.x, 100f, 0f);
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release without a started stroke still resets the line and the endpoints.
            if (this.isDown)
            {
                // A click without movement gives a zero dir2, which Vector3.Normalize returns as
                // zero.
                Vector3 dir2 = this.end - this.start;
                Vector3 normal = Vector3.Normalize(dir2);
                this.lrt.rotation = Quaternion.FromToRotation(Vector3.right, normal.normalized);
                this.size.x = Vector3.Magnitude(dir2);
                this.lrt.sizeDelta = size;
                // Cut runs before ResetLine, so the collider is still stretched along the stroke
                // when the rays are cast.
                this.Cut(normal);
                KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up", 1);
            }
            this.isDown = false;
            this.ResetLine();
            this.end = this.start = Vector3.zero;
        }
    }

    /// <summary>
    /// Shrinks the line to zero length, returns the collider to a 10 by 50 box at the pivot and
    /// hides the line. It is used on press, on release and in Stop.
    /// </summary>
    public void ResetLine()
    {
        this.lrt.sizeDelta = new Vector2(0f, 20f);
        this.bc.center = Vector3.zero;
        this.bc.size = new Vector3(10f, 50f, 0f);
        this.lrt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Casts a camera ray through each shapePar child's screen position; any collider hit counts,
    /// and the stretched stroke collider is what lies over pizzas the stroke crossed. Pizzas with
    /// mIsCut set are skipped. Each new one gets a knife, is turned to the stroke direction, is
    /// split and adds two to pizzaNum.
    /// </summary>
    void Cut(Vector3 dir)
    {
        Transform child = null;
        RaycastHit hitInfo;
        for (int i = 0; i < shapePar.childCount; i++)
        {
            child = shapePar.GetChild(i);
            // WorldToScreenPoint followed by ScreenPointToRay aims the ray from the camera through
            // the pizza's center.
            Vector3 v = Camera.main.WorldToScreenPoint(child.position);
            v.z = 0;
            Ray ray = Camera.main.ScreenPointToRay(v);
            if (Physics.Raycast(ray, out hitInfo))
            {
                var ksp = child.GetComponent<KSPizza>();
                if (ksp.mIsCut)
                {
                    continue;
                }
                ksp.isTake = true;
                // If knife is active, knife1 is used, and knife1 is repositioned even when it too
                // is already active.
                if(!knife.gameObject.activeSelf)
                {
                    TrPKnife trp = knife.GetComponent<TrPKnife>();
                    Vector3 v1 = knife.parent.InverseTransformPoint(child.position);
                    v1.z = 0;
                    knife.anchoredPosition3D = v1;
                    knife.rotation = Quaternion.FromToRotation(Vector3.right, dir.normalized);
                    trp.gameObject.SetActive(true);
                }
                else
                {
                    TrPKnife trp = knife1.GetComponent<TrPKnife>();
                    Vector3 v1 = knife1.parent.InverseTransformPoint(child.position);
                    v1.z = 0;
                    knife1.anchoredPosition3D = v1;
                    knife1.rotation = Quaternion.FromToRotation(Vector3.right, dir.normalized);
                    trp.gameObject.SetActive(true);
                }
                // The pizza gets the same rotation as the knife, so it lines up with the stroke.
                child.rotation = Quaternion.FromToRotation(Vector3.right, dir.normalized);

                var kspz = child.GetComponent<KSPizza>();
                kspz.CutTwos(true, 0.5f);
                KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("cut", 1);

                pizzaNum += 2;

                var howT = transform.Find("howPar");
                var ksfont = howT.GetComponentInChildren<KSFont>();
                ksfont.SetNum(pizzaNum);
                KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("freshnum" ,1);
                // Reaching exactly 10 means five pizzas have been cut. The tip number is 8 or 9,
                // because Random.Range(101, 1001) yields 101 to 1000 and %2 adds 0 or 1.
                if (pizzaNum == 10)
                {
                    KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-" + (Random.Range(101, 1001)%2 + 8) + ApkInfo.GetTipsLastName());
                }
            }
        }
    }

    /// <summary>
    /// Ends input, hides any KSPizza under boxPar that was not taken, starts CtrlScale on every
    /// pizza, plays a tip chosen by pizzaNum and schedules Finish.
    /// </summary>
    public void Stop()
    {
        this.isStop = true;
        this.ResetLine();
        this.canClick = false;

        Transform child = null;
        KSPizza ksp = null;

        for (int i = 0; i < boxPar.childCount; i++)
        {
            child = boxPar.GetChild(i);
            ksp = child.GetComponent<KSPizza>();
            if (ksp != null && !ksp.isTake)
            {
                child.gameObject.SetActive(false);
            }
        }

        var arrKsp = shapePar.GetComponentsInChildren<KSPizza>();
        for (int i = 0; i < arrKsp.Length; i++)
        {
            arrKsp[i].CtrlScale();
        }

        // Below 10 plays tip 17, 11 to 20 plays 16, 21 to 35 plays 10, and anything else plays 11.
        // For example, pizzaNum 10 fails all three tests and reaches the else branch.
        if(pizzaNum < 10)
        {
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-17" + ApkInfo.GetTipsLastName());
        }
        else if(10 < pizzaNum && pizzaNum <= 20)
        {
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-16" + ApkInfo.GetTipsLastName());
        }
        else if(pizzaNum > 20 && pizzaNum <= 35)
        {
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-10" + ApkInfo.GetTipsLastName());
        }
        else
        {
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-11" + ApkInfo.GetTipsLastName());
        }
        StartCoroutine(Finish());
    }

    /// <summary>
    /// Reports completion to KnowSemicircleCtrl through CallBackFinish2 four seconds after Stop.
    /// </summary>
    IEnumerator Finish()
    {
        yield return new WaitForSeconds(4);
        KnowSemicircleCtrl.gInstanse.CallBackFinish2();
    }
}
