/*
 * Runs a level where the player taps a sparkler rope to launch a firework, which scatters falling
 * shapes, and then picks the ones named rect, rhombus, rectangle or trapezoid into a frame. Init
 * resets the counters and starts TInit, which drops the sparkler in and shows a hint hand. A rope
 * click in Update starts FireEffect, which burns the rope, flies the firework, spawns
 * physics-driven shapes under shapePar and brings in the frame. Update then selects a shape on
 * press and places it on release. Once every shape left under shapePar has fallen below -500,
 * Update calls Check, which shows a lose panel if the frame is empty and runs Finish otherwise.
 * canClick gates all input and is closed and reopened by the coroutines around each phase.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class QuadrangleLevel2 : MonoBehaviour
{
    /// <summary>
    /// 当前能否点击
    /// </summary>
    private bool canClick;

    /// <summary>
    /// 选中的图片
    /// </summary>
    private Transform mSelect;
    /// <summary>
    /// 图片数量
    /// </summary>
    private int snum;

    /// <summary>
    /// Incremented each time a shape is placed into the frame; Init resets it to zero.
    /// </summary>
    private int shapenum;

    private int childCount;

    /// <summary>
    /// FireEffect declares a local list with this same name, so the shape names it uses never reach
    /// this field.
    /// </summary>
    private List<string> shapeList = new List<string>();


    private RawImage bg { get; set; }
    private Transform fireP { get; set; }
    private Transform fire { get; set; }

    /// <summary>
    /// Parent of every spawned shape. Placed shapes are reparented to frame, so its children are
    /// only the shapes not yet picked.
    /// </summary>
    private Transform shapePar { get; set; }

    private Transform mhand { get; set; }

    /// <summary>
    /// 有形状的背景
    /// </summary>
    private Image frame { get; set; }
    /// <summary>
    /// Firework trail. It shrinks and fades in FireEffect and later parents the explosion effect.
    /// </summary>
    private Image flyLine { get; set; }
    /// <summary>
    /// Highest spawned shape, chosen at the end of FireEffect. Until it is set, Update skips the
    /// end-of-round check, so the round cannot end while shapes are still spawning.
    /// </summary>
    private Transform last { get; set; }
    /// <summary>
    /// Lose panel. It is created once in Check, shown again on later losses, and hidden by
    /// mOnAgain.
    /// </summary>
    private Transform close { get; set; }

    /// <summary>
    /// Entry point, also called again by mOnAgain. It resets the counters and blocks input, then
    /// hands the rest of the setup to TInit.
    /// </summary>
    public void Init()
    {
        snum = 0;
        shapenum = 0;
        childCount = 0;

        canClick = false;

        // Because bg stays set across restarts, the background is created only on the first call
        // and kept afterwards.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "quadrangle_texture", "bg2");
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            bg.SetNativeSize();
        }

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        fireP = UguiMaker.newGameObject("fireP", transform).transform;
        UguiMaker.InitGameObj(fireP.gameObject, transform, "fireP", Vector3.up * 700, Vector3.one * 0.5f);

        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-6" + ApkInfo.GetTipsLastName(), 1f, true);

        yield return new WaitForSeconds(2f);

        string[] strs = new string[] { "fire_shadow", "sparkler", "rope" };
        // Each position matches the sprite at the same index in strs, so the two arrays must stay
        // the same length and order.
        Vector3[] posV = new Vector3[] { new Vector3(0, -180), new Vector3(0, -85), new Vector3(158, -18) };
        Image img = null;
        for (int i = 0; i < strs.Length; i++)
        {
            img = UguiMaker.newImage(string.Empty, fireP, "quadrangle_sprite", strs[i], false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, fireP, strs[i], posV[i], Vector3.one);
        }

        Image rope = fireP.Find("rope").GetComponent<Image>();

        // A horizontal fill from the left edge lets FireEffect shorten the rope from its right end
        // by lowering fillAmount.
        rope.type = Image.Type.Filled;
        rope.fillMethod = Image.FillMethod.Horizontal;
        rope.fillOrigin = 0;

        BoxCollider2D bc = rope.gameObject.AddComponent<BoxCollider2D>();
        bc.offset = new Vector2(130, -50);
        // The hit area is larger than the rope sprite by 100 by 60 units, with an offset, so a tap
        // near the rope still lands.
        bc.size = rope.rectTransform.sizeDelta + new Vector2(100, 60);

        // Every clickable object goes on layer b0 because Update's raycast only tests that layer.
        bc.gameObject.layer = LayerMask.NameToLayer("b0");

        QObj qobj = fireP.gameObject.AddComponent<QObj>();
        qobj.initPos = new Vector3(0, 700, 0);
        qobj.tarPos = new Vector3(0, -300, 0);
        qobj.CtrlMove(0.08f);

        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);

        // The shadow stays hidden for the first half second after the drop starts, then appears.
        Transform shadow = fireP.Find("fire_shadow");
        shadow.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        shadow.gameObject.SetActive(true);

        // Input opens here, before the hint hand appears, so the rope can already be lit.
        canClick = true;

        yield return new WaitForSeconds(0.5f);

        Vector3 hpos = new Vector3(200, -356);
        mhand = UguiMaker.newGameObject("hand", transform).transform;
        UguiMaker.InitGameObj(mhand.gameObject, transform, "hand", hpos, Vector3.one);
        QHand nnha = mhand.gameObject.AddComponent<QHand>();
        nnha.Init();

        nnha.CtrlPlay();
    }

    // Update is called once per frame
    public void Update()
    {
        // Every other step in Update, including the end-of-round check, is skipped while a
        // coroutine holds input closed.
        if (!canClick)
        {
            return;
        }

        // Runs once per round, because canClick is cleared before Check so the check cannot fire
        // again on the next frame.
        if (last != null && CheckOver())
        {
            canClick = false;
            Check();
        }


        //点击操作
        if (Input.GetMouseButtonDown(0) && mSelect == null)
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Casts along the camera ray for up to 1000 units and only hits colliders on layer b0,
            // that is the rope and the spawned shapes.
            RaycastHit2D hit = Physics2D.Raycast(r.origin, r.direction, 1000, 1 << LayerMask.NameToLayer("b0"));
            Transform t = hit.transform;

            if (t != null)
            {
                if (t.name == "rope")
                {

                    BoxCollider2D bc = t.GetComponent<BoxCollider2D>();
                    // Disabling the rope's collider means later taps miss it, so the fire effect
                    // cannot start twice.
                    bc.enabled = false;

                    if (mhand != null && mhand.gameObject.activeSelf)
                    {
                        mhand.gameObject.SetActive(false);
                    }
                    StartCoroutine(FireEffect());
                }
                else
                {
                    QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down", 1f);

                    // Shape objects are named like s_rect, so splitting on '_' leaves the shape
                    // kind at index 1; for example s_rhombus gives s and rhombus.
                    string[] strs = t.name.Split('_');
                    if (strs[1] == "rect" || strs[1] == "rhombus" || strs[1] == "rectangle" || strs[1] == "trapezoid")
                    {
                        // Only a selection is recorded on press. Nothing in this method moves the
                        // shape while the button is held; it is placed into the frame on release.
                        mSelect = t;
                    }
                    else
                    {

                        // Any other shape kind, such as circle or hexagon, plays a hint sound and
                        // stays free.
                        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-12" + ApkInfo.GetTipsLastName(), 1f, false);
                    }
                }

            }
        }

        //抬起操作
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up", 1f);
                //放置操作
                //水平排列
                int sc = frame.rectTransform.childCount;
                // Splits the frame width into sc + 1 equal slots, where sc is the count before
                // adding. Example: width 570 with 2 shapes already placed gives slots of 190,
                // first x = -(570 - 190) / 2 = -190, so the old shapes sit at -190 and 0 and the
                // new one at 190.
                float w = frame.rectTransform.sizeDelta.x;
                float width = w / (sc + 1);
                float firstx = -(w - width) / 2;
                for (int i = 0; i < frame.rectTransform.childCount; i++)
                {
                    RectTransform rt = frame.rectTransform.GetChild(i).GetComponent<RectTransform>();
                    rt.anchoredPosition3D = new Vector3(firstx + width * (i), 0, 0);
                }

                //拖拽进 背景中的物体是不能移除的 拖拽进来失去其自由性  
                BoxCollider2D bc = mSelect.GetComponent<BoxCollider2D>();
                bc.enabled = false;
                Rigidbody2D rd2 = mSelect.GetComponent<Rigidbody2D>();
                rd2.isKinematic = true;
                // Removing the collider and body takes the shape out of both the raycast and the
                // physics simulation, so it can no longer be picked or fall.
                if (null != bc)
                {
                    Destroy(bc);
                }
                if (null != rd2)
                {
                    Destroy(rd2);
                }

                //移动图片位置
                mSelect.SetParent(frame.transform);
                mSelect.rotation = Quaternion.identity;
                Vector3 vec3 = new Vector3(firstx + width * (sc), 0, 0);
                mSelect.localPosition = vec3;

                shapenum++;

            }
            // Cleared on every release, so a release with nothing selected does nothing and the
            // next press can select again.
            mSelect = null;
        }

    }

    /// <summary>
    /// Plays the whole sequence after the rope is lit, with input closed until the shapes begin to
    /// spawn. It ends by choosing last, which lets Update start checking for the end of the round.
    /// </summary>
    IEnumerator FireEffect()
    {
        canClick = false;

        yield return new WaitForSeconds(0.1f);

        Image img = null;
        Image rope = fireP.Find("rope").GetComponent<Image>();

        WaitForSeconds wfire = new WaitForSeconds(0.5f);
        GameObject fireEffect = ResManager.GetPrefab("quadrangle_prefab", "effect_fire3");
        UguiMaker.InitGameObj(fireEffect, rope.transform, "fire", Vector3.zero, Vector3.one);
        RectTransform rt = fireEffect.GetComponent<RectTransform>();

        // Points along the rope from right to left. The fire steps through one point every 0.5 s
        // while the rope shrinks behind it.
        Vector3[] firePos = new Vector3[] {
            new Vector3(167,-54,0),
            new Vector3(137,-64,0),
            new Vector3(96,-47,0),
            new Vector3(77,-28,0),
            new Vector3(31,10,0),
            new Vector3(11,37,0),
            new Vector3(-24,52,0),
            new Vector3(-50,67,0),
            new Vector3(-79,72,0),
            new Vector3(-138,53,0) };

        ParticleSystem ps = fireEffect.GetComponent<ParticleSystem>();
        if (!ps.isPlaying)
        {
            ps.Play();
        }

        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("fire", 1f);
        for (int i = 0; i < firePos.Length; i++)
        {
            // Index 0 to 9 gives fillAmount 1.0, 0.9, and so on down to 0.1. The fire sits at each
            // point while the rope is cut to match.
            rope.fillAmount = 1 - i * 0.1f;
            rt.anchoredPosition3D = firePos[i];

            yield return wfire;
        }

        fireEffect.gameObject.SetActive(false);


        //flyLine rect
        flyLine = UguiMaker.newImage("flyfire", fireP, "quadrangle_sprite", "flyline", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(flyLine.gameObject, fireP, "flyLine", new Vector3(0, 153, 0), Vector3.one);
        Image firework = UguiMaker.newImage("flyfire", flyLine.transform, "quadrangle_sprite", "firework", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(firework.gameObject, flyLine.transform, "firework", new Vector3(0, 90, 0), Vector3.one);

        QObj qobj = flyLine.gameObject.AddComponent<QObj>();
        qobj.initPos = new Vector3(0, 153, 0);
        qobj.tarPos = new Vector3(0, 1100, 0);
        qobj.CtrlMove(0.02f);

        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("fire", 1f);

        // With the pivot at the bottom, lowering sizeDelta.y shortens the trail downward from its
        // top while the bottom stays in place.
        flyLine.rectTransform.pivot = new Vector2(0.5f, 0);
        flyLine.type = Image.Type.Tiled;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector2 size = flyLine.rectTransform.sizeDelta;

        float l = 0;
        float y = 1;
        float ty = size.y;
        Color32 c = new Color32(255, 255, 255, 255);

        // The step of 0.04 gives about 26 frames. l = sin(PI/2 · i) rises from 0 to 1 with an
        // ease-out, so both height and alpha drop fast at first. Example: at i = 0.5, l ≈ 0.707,
        // the height is about 0.29 of the start and alpha is 74.
        for (float i = 0; i <= 1; i += 0.04f)
        {
            l = Mathf.Sin(Mathf.PI / 2f * i);
            y = (1 - l) * ty;
            size.y = y;
            flyLine.rectTransform.sizeDelta = size;

            c.a = (byte)(255 * (1 - l));
            flyLine.color = c;

            yield return wf;
        }

        firework.enabled = false;

        yield return new WaitForSeconds(0.6f);

        GameObject boomEffect = ResManager.GetPrefab("quadrangle_prefab", "effect_lihua");
        UguiMaker.InitGameObj(boomEffect.gameObject, flyLine.transform, "effect_lihua", new Vector3(0, 116, 0), Vector3.one);
        ps = boomEffect.GetComponent<ParticleSystem>();
        if (!ps.isPlaying)
        {
            ps.Play();
        }

        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("boom", 1f);
        
        //音乐鼓励播放
        int keyy = UnityEngine.Random.Range(101, 1001) % 2 + 7;
        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-"+keyy.ToString()+ ApkInfo.GetTipsLastName(), 1f, true);

        shapePar = UguiMaker.newGameObject("shapePar", transform).transform;
        UguiMaker.InitGameObj(shapePar.gameObject, transform, "shapePar", new Vector3(0, 250, 0), Vector3.one);

        // Shapes that the press check rejects. They are shuffled by BreakRank and spawned twice up
        // front and once more later.
        List<string> shapeList = new List<string>() { "s_circle", "s_hexagon", "s_pentagon", "s_triangle" };


        BoxCollider2D box2d = null;
        // One shared material makes every spawned shape bounce the same way off the others.
        PhysicsMaterial2D pm = new PhysicsMaterial2D("material");
        pm.bounciness = 0.6f;
        pm.friction = 0.5f;

        shapeList = Common.BreakRank<string>(shapeList);

        List<string> shapes = new List<string>();
        string[] shps = new string[] { "s_rhombus", "s_rect", "s_rectangle", "s_trapezoid" };
        // Two copies of each of the four accepted kinds gives eight entries, enough for the
        // largest possible snum of 6.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < shps.Length; j++)
            {
                shapes.Add(shps[j]);
            }
        }

        shapes = Common.BreakRank<string>(shapes);

        // Input reopens before spawning, so shapes can be picked while the others are still
        // dropping in.
        canClick = true;

        WaitForSeconds wfs = new WaitForSeconds(2f);
        wf = new WaitForSeconds(0.6f);

        for (int i = 0; i < 2; i++)
        {
            for (int a = 0; a < shapeList.Count; a++)
            {
                img = UguiMaker.newImage(string.Empty, shapePar, "quadrangle_sprite", shapeList[a], false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, shapePar, shapeList[a], new Vector3(UnityEngine.Random.Range(-400, 500), UnityEngine.Random.Range(100, 1200), 0), Vector3.one);
                if (shapeList[a] == "s_rectangle" || shapeList[a] == "s_trapezoid")
                {
                    img.rectTransform.localScale = Vector3.one * 0.1f;
                }
                qobj = img.gameObject.AddComponent<QObj>();
                box2d = img.gameObject.AddComponent<BoxCollider2D>();
                box2d.offset = Vector3.zero;
                box2d.size = img.rectTransform.sizeDelta;
                box2d.sharedMaterial = pm;
                box2d.enabled = true;

                img.gameObject.layer = LayerMask.NameToLayer("b0");

                Rigidbody2D rd2 = img.gameObject.AddComponent<Rigidbody2D>();
                rd2.useAutoMass = true;
                rd2.drag = 1;
                rd2.angularDrag = 1;
                // The very low gravity scale together with drag makes the shapes fall slowly
                // enough to be picked.
                rd2.gravityScale = 0.02f;
                rd2.isKinematic = false;
                rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
                rd2.sleepMode = RigidbodySleepMode2D.StartAsleep;
                rd2.collisionDetectionMode = CollisionDetectionMode2D.None;

                // Each shape gets a small push away from a point 50 units above the parent, plus a
                // lift. See the second AddExplosionForce.
                AddExplosionForce(rd2, 0.01f, shapePar.position + new Vector3(0, 50f, 0), 5f, 0.1f);

                yield return wf;
            }
        }

        // The sparkler group scales from one to zero.
        qobj = fireP.GetComponent<QObj>();
        qobj.initScale = Vector3.one;
        qobj.tarScale = Vector3.zero;
        qobj.CtrlScale();

        frame = UguiMaker.newImage(string.Empty, transform, "quadrangle_sprite", "frame", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(frame.gameObject, transform, "frame", new Vector3(0, -500, 0), Vector3.one);
        Vector2 fsize = frame.rectTransform.sizeDelta;
        fsize.x = 570;
        frame.rectTransform.sizeDelta = fsize;
        // A 3D collider on layer 11, separate from the b0 layer that the picking raycast uses.
        BoxCollider bc = frame.gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        bc.size = frame.rectTransform.sizeDelta;
        frame.gameObject.layer = 11;

        qobj = frame.gameObject.AddComponent<QObj>();
        qobj.initPos = new Vector3(0, -500, 0);
        qobj.tarPos = new Vector3(0, -300, 0);
        qobj.CtrlMove(0.08f);

        // Produces 4, 5 or 6 accepted shapes. The list is shuffled again first, so which kinds
        // appear changes from round to round.
        snum = UnityEngine.Random.Range(101, 1001) % 3 + 4;

        shapes = Common.BreakRank<string>(shapes);
        for (int i = 0; i < snum; i++)
        {
            img = UguiMaker.newImage(string.Empty, shapePar, "quadrangle_sprite", shapes[i], false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, shapePar, shapes[i], new Vector3(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(150, 700), 0), Vector3.one);
            if (shapes[i] == "s_rectangle" || shapes[i] == "s_trapezoid")
            {
                img.rectTransform.localScale = Vector3.one * 0.2f;
            }
            qobj = img.gameObject.AddComponent<QObj>();
            box2d = img.gameObject.AddComponent<BoxCollider2D>();
            box2d.offset = Vector3.zero;
            box2d.size = img.rectTransform.sizeDelta;
            box2d.sharedMaterial = pm;
            box2d.enabled = true;

            img.gameObject.layer = LayerMask.NameToLayer("b0");

            Rigidbody2D rd2 = img.gameObject.AddComponent<Rigidbody2D>();
            rd2.useAutoMass = true;
            rd2.drag = 1;
            rd2.angularDrag = 1;
            rd2.gravityScale = 0.02f;
            rd2.isKinematic = false;
            rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
            rd2.sleepMode = RigidbodySleepMode2D.StartAsleep;
            rd2.collisionDetectionMode = CollisionDetectionMode2D.None;

            AddExplosionForce(rd2, 0.01f, shapePar.position + new Vector3(0, 50f, 0), 5f, 0.1f);

            yield return wf;
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            img = UguiMaker.newImage(string.Empty, shapePar, "quadrangle_sprite", shapeList[i], false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, shapePar, shapeList[i], new Vector3(UnityEngine.Random.Range(-500, 400), UnityEngine.Random.Range(150, 700), 0), Vector3.one);
            if (shapeList[i] == "s_rectangle" || shapeList[i] == "s_trapezoid")
            {
                img.rectTransform.localScale = Vector3.one * 0.1f;
            }
            qobj = img.gameObject.AddComponent<QObj>();
            box2d = img.gameObject.AddComponent<BoxCollider2D>();
            box2d.offset = Vector3.zero;
            box2d.size = img.rectTransform.sizeDelta;
            box2d.sharedMaterial = pm;
            box2d.enabled = true;

            img.gameObject.layer = LayerMask.NameToLayer("b0");

            Rigidbody2D rd2 = img.gameObject.AddComponent<Rigidbody2D>();
            rd2.useAutoMass = true;
            rd2.drag = 1;
            rd2.angularDrag = 1;
            rd2.gravityScale = 0.02f;
            rd2.isKinematic = false;
            rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
            rd2.sleepMode = RigidbodySleepMode2D.StartAsleep;
            rd2.collisionDetectionMode = CollisionDetectionMode2D.None;

            AddExplosionForce(rd2, 0.01f, shapePar.position + new Vector3(0, 50f, 0), 5f, 0.1f);

            yield return wf;
        }

        // Picks the child with the greatest local y, which is the shape highest above the others
        // when spawning ends. Its only use in this class is as the non-null signal that enables
        // CheckOver.
        Transform temp = null;
        for (int i = 0; i < shapePar.childCount; i++)
        {
            temp = shapePar.GetChild(i);
            if (last == null)
            {
                last = temp;
            }
            else
            {
                if (last.localPosition.y < temp.localPosition.y)
                {
                    last = temp;
                }
            }
        }

        canClick = true;
    }

    /// <summary>
    /// Returns true only when no child of shapePar is above local y -500. With no children left, it
    /// returns true at once.
    /// </summary>
    private bool CheckOver()
    {
        bool flag = true;
        Transform shapepr = transform.Find("shapePar");
        for (int i = 0; i < shapepr.childCount; i++)
        {
            Transform t = shapepr.GetChild(i);
            if (t.localPosition.y > -500)
            {
                flag = false;
                break;
            }
        }

        return flag;
    }

    /// <summary>
    /// The round is lost only if no shape at all was placed in the frame; one or more placed shapes
    /// counts as correct.
    /// </summary>
    private void Check()
    {
        if (frame.transform.childCount == 0)
        {
            if (close == null)
            {
                close = UguiMaker.newGameObject("close", transform).transform;
                UguiMaker.InitGameObj(close.gameObject, transform, "close", Vector3.zero, Vector3.one);
                QLose ql = close.gameObject.AddComponent<QLose>();
                // The first loss builds the panel through setData. Later losses reuse it and call
                // show.
                ql.setData();
            }
            else
            {
                QLose ql = close.GetComponent<QLose>();
                ql.show();
            }

            QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-11" + ApkInfo.GetTipsLastName(), 1f, false);

            GlobalParam.AddQuesError();
        }
        else
        {
            GlobalParam.AddQuesCorrect();
            StartCoroutine(Finish());
        }
    }

    /// <summary>
    /// Hides the frame sprite but keeps its children, which move with it toward the center at
    /// double scale. The finish callback waits 10 s so the tip can play.
    /// </summary>
    IEnumerator Finish()
    {
        frame.GetComponent<Image>().enabled = false;
        QObj qobj = frame.GetComponent<QObj>();
        qobj.initPos = frame.transform.localPosition;
        qobj.tarPos = Vector3.zero;
        qobj.initScale = Vector3.one;
        qobj.tarScale = Vector3.one * 2f;
        qobj.CtrlSMove();
        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-10" + ApkInfo.GetTipsLastName(), 1f, false);
        yield return new WaitForSeconds(10);
        QuadrangleCtrl.gInstanse.CallBackFinish2();
    }

    public void mOnExit()
    {
        TopTitleCtl.instance.OnClkReturn();
    }

    /// <summary>
    /// Keeps the child at index 0 and destroys every other child. Init then finds bg still set and
    /// does not create it again. Destroy takes effect at the end of the frame, so the child count
    /// stays stable during the loop.
    /// </summary>
    public void mOnAgain()
    {
        close.gameObject.SetActive(false);
        for (int i = 1; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        Init();
    }

    /// <summary>
    /// The force falls off linearly with distance. wearoff is 1 at the center, 0 at
    /// explosionRadius, and negative beyond it, which turns the push back toward the center.
    /// </summary>
    void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Vector3 dir = (body.transform.position - explosionPosition);
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        body.AddForce(dir.normalized * explosionForce * wearoff);
    }

    /// <summary>
    /// Same radial push as the four-argument version, plus an upward force scaled by 1 -
    /// upliftModifier / radius. With the values used here, 0.1 and 5, that factor is 0.98, so the
    /// lift is 0.01 × 0.98 = 0.0098 whatever the distance.
    /// </summary>
    void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        var dir = (body.transform.position - explosionPosition);
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce);

        float upliftWearoff = 1 - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce);
    }

}
