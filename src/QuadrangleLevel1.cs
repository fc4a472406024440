/*
 * Runs the first quadrangle level as two rounds on one object. Each round shows a background, two
 * shapes that drop in from the top, two number panels (corner and border) that rise from the
 * bottom, and a check button; numbers typed into InputToolCtl are forwarded to the panel held in
 * mSelectNum. Releasing the button passes only when every bottom panel's GameObject is named "4".
 * A pass plays a star effect, locks input and blinks the shapes and their corners, while a miss
 * records an error and shakes both panels. The first pass (rectangle and square) clears the round
 * and calls Init again for trapezoid and rhombus, and the second pass reports to
 * QuadrangleCtrl.CallBackFinish1.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuadrangleLevel1 :MonoBehaviour {
    [HideInInspector]
    public int setNumber;//输入框最大值
    [HideInInspector]
    public List<Sprite> spList;
    private RawImage bg { get; set; }
    private Image button { get; set; }
    private Transform uNumPar { get; set; }
    private Transform dNumPar { get; set; }
    private Transform mhand { get; set; }
    private GameObject calculator { get; set; }
    private GameObject effect { get; set; }

    [HideInInspector]
    public QuadrangleCaculate mSelectNum { get; set; }
    private Transform mSelect { get; set; }

    bool canClick;//是否允许操作
    /// <summary>
    /// True only for the first round; Suc clears it, so the next TInit uses trapezoid and rhombus
    /// and skips the hand hint.
    /// </summary>
    bool isFirst = true;

    public void Init()
    {
        // The background is built once and kept across rounds, and it stays child 0, which the
        // clean-up loop in Suc relies on.
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", this.transform, "quadrangle_texture", "bg1", false);
            UguiMaker.InitGameObj(bg.gameObject, this.transform, "bg", Vector3.zero, Vector3.one);
            bg.SetNativeSize(); 
        }

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");

        int _type = 1;
        setNumber = 99;
        // Hooks the shared input tool to this level: each typed number goes to callbackFlushNum,
        // FuncFinsh closes it, and input is capped at 99.
        InputToolCtl.Init(_type, callbackFlushNum, FuncFinsh);
        InputToolCtl.SetNumberMax(setNumber);
        
        // The sprites named "0" to "9" are loaded once and kept across rounds.
        if (spList == null)
        {
            spList = new List<Sprite>();
            Sprite s = null;
            for (int i = 0; i < 10; i++)
            {
                s = ResManager.GetSprite("quadrangle_sprite", i.ToString());
                spList.Add(s);
            }
        }

        //创建顶部两个图形
        string[] shapes = new string[2]{ "rectangle", "square"};
        if (!isFirst)
        {
            shapes = new string[2] { "trapezoid", "rhombus" };
        }
        Transform top = UguiMaker.newGameObject("Obj", this.transform).transform;
        UguiMaker.InitGameObj(top.gameObject, this.transform, "Obj", Vector3.zero, Vector3.one);
        // Each shape starts at y 500 (x -280 and 300), and its QObj keeps that x while targeting y
        // 70.
        Vector3[] poss = new Vector3[2] { new Vector3(-280, 500, 0), new Vector3(300, 500, 0) };
        for (int i = 0; i < 2; i++)
        {
            Transform T = UguiMaker.newImage("", top, "quadrangle_sprite", shapes[i], false).transform;
            UguiMaker.InitGameObj(T.gameObject, top, shapes[i], poss[i], Vector3.one);
            QObj Q = T.gameObject.AddComponent<QObj>();
            Q.initPos = poss[i];
            Q.tarPos = poss[i];
            Q.tarPos.y = 70;
            Q.Init();
        }
        yield return new WaitForSeconds(0.1f);
        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-2" + ApkInfo.GetTipsLastName(), 1f, true);

        //创建角
        poss = new Vector3[2] { new Vector3(-310, -500, 0), new Vector3(220, -500, 0) };
        string[] bottom = new string[2] { "corner", "border" };
        Transform btm = UguiMaker.newGameObject("bottom", this.transform).transform;
        UguiMaker.InitGameObj(btm.gameObject, this.transform, "bottom", Vector3.zero, Vector3.one);
        for (int i = 0; i < bottom.Length; i++)
        {
            // The panel art name takes the same ApkInfo.GetTipsLastName() suffix as the tip audio,
            // so both use the same variant.
            Transform T = UguiMaker.newImage("", btm, "quadrangle_sprite", bottom[i] + ApkInfo.GetTipsLastName(), true).transform;
            UguiMaker.InitGameObj(T.gameObject, btm, bottom[i], poss[i], Vector3.one);

            QuadrangleCaculate Q = T.gameObject.AddComponent<QuadrangleCaculate>();
            Q.initPos = poss[i];
            Q.tarPos = poss[i];
            Q.tarPos.y = -250f;
            Q.Init();
        }

        //创建按钮
        button = UguiMaker.newImage("button", this.transform, "quadrangle_sprite", "button_up", true);
        UguiMaker.InitGameObj(button.gameObject, this.transform, "button", new Vector3(560, -600, 0), Vector3.one);
        // A bottom-centre pivot keeps the button's base fixed when SetNativeSize swaps sprites,
        // and it is the point the later shrink-to-zero scales toward.
        button.rectTransform.pivot = new Vector2(0.5f, 0f);
        QObj _qobj = button.gameObject.AddComponent<QObj>();
        // The button rises from y -600 to y -380.
        _qobj.initPos = new Vector3(560, -600, 0);
        _qobj.tarPos = new Vector3(560, -380, 0);
        _qobj.CtrlMove(0.08f);

        //创建闪光特效
        ParticleSystem effect = ResManager.GetPrefab("quadrangle_prefab", "effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, button.transform, "effect", Vector3.zero, Vector3.one);
        Sprite button_up = ResManager.GetSprite("quadrangle_sprite", "button_up");
        Sprite button_down = ResManager.GetSprite("quadrangle_sprite", "button_down");
        EventTriggerListener.Get(button.gameObject).onDown += (go) => {

            button.sprite = button_down;
            button.SetNativeSize();

        };
        EventTriggerListener.Get(button.gameObject).onUp += (go) => {

            button.sprite = button_up;
            button.SetNativeSize();

            //计算每个按钮上的数值，看是否符合要求                
            bool flag = true;
            // The first panel whose name is not "4" fails the check.
            for (int i = 0; i < btm.childCount; i++)
            {
                Transform child = btm.GetChild(i);
                if (child.name != "4")
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                // This guard stops a repeated release from restarting the effect and sound while
                // they are still playing.
                if (!effect.isPlaying)
                {
                    effect.Play();
                    QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("effect");
                }

                // Turning off raycastTarget on the panels and the button blocks further taps while
                // the success sequence runs; the button then scales from one to zero.
                Image[] imgs_0 = btm.GetComponentsInChildren<Image>();
                for (int i = 0; i < imgs_0.Length; i++)
                {
                    imgs_0[i].raycastTarget = false;
                }
                button.raycastTarget = false;

                _qobj.initScale = Vector3.one;
                _qobj.tarScale = Vector3.zero;
                _qobj.CtrlScale();

                CheckSuc();
            }
            else
            {
                CheckFail();
            }
        };


        //手指提示
        if (isFirst)
        {
            yield return new WaitForSeconds(1);
            Vector3 hpos = new Vector3(-332, -260, 0);
            mhand = UguiMaker.newGameObject("hand", this.transform).transform;
            UguiMaker.InitGameObj(mhand.gameObject, this.transform, "hand", hpos, Vector3.one);
            QHand nnha = mhand.gameObject.AddComponent<QHand>();
            nnha.Init();
            nnha.CtrlPlay();
        }
        canClick = true;
    }

    /// <summary>
    /// Forwards each number from the input tool to the panel held in mSelectNum.
    /// </summary>
    public void callbackFlushNum(int number)
    {
        mSelectNum.FlushNum(number);
    }

    /// <summary>
    /// Closes the input tool and clears mSelectNum.
    /// </summary>
    public void FuncFinsh(int number)
    {
        InputToolCtl.instance.OnClkHideBtn();
        mSelectNum = null;
    }

  
    void CheckSuc()
    {
        StartCoroutine(Suc());
    }

    /// <summary>
    /// Counts a correct answer and plays the praise tip. It then blinks each shape for 3 s and
    /// their corners for 2 s. Last, it toggles every corner image six times at 0.4 s intervals (2.4
    /// s); six toggles is an even number, so the images end up enabled again.
    /// </summary>
    IEnumerator Suc()
    {
        //播放成功声音
        GlobalParam.AddQuesCorrect();
        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-1-5" + ApkInfo.GetTipsLastName(), 1f, false);
        // Reused later for the one-second wait while pieces fall away.
        WaitForSeconds wfs = new WaitForSeconds(1f);

        //让所有图形闪烁
        Transform top = this.transform.Find("Obj");
        QObj qobj = null;
        for (int i = 0; i < top.childCount; i++)
        {
            Transform child = top.GetChild(i);
            qobj = child.GetComponent<QObj>();
            qobj.CtrlBlink();
        }
        yield return new WaitForSeconds(3f);
        //让所有角闪烁
        for (int i = 0; i < top.childCount; i++)
        {
            Transform child = top.GetChild(i);
            qobj = child.GetComponent<QObj>();
            qobj.CtrlCornerBlink();
        }

        yield return new WaitForSeconds(2f);

        //角隔开闪烁
        List<Image> imgs = new List<Image>();
        for (int i = 0; i < top.childCount; i++)
        {
            Transform child = top.GetChild(i);
            // Collects the Image components under each shape's "corners" child so they can be
            // toggled together.
            Transform corners = child.Find("corners");
            Image[] imgs_0 = corners.GetComponentsInChildren<Image>();
            for (int j = 0; j < imgs_0.Length; j++)
            {
                imgs.Add(imgs_0[j]);
            }
        }


        WaitForSeconds wfb = new WaitForSeconds(0.4f);
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < imgs.Count; j++)
            {
                imgs[j].enabled = !imgs[j].enabled;
            }
            yield return wfb;
        }

        if (isFirst)
        {
            isFirst = false;

            //继续第二次
            yield return new WaitForSeconds(2f);
            Transform bottom = this.transform.Find("bottom");

            //底下的部分掉下去
            QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("out");

            // Every panel and shape keeps its x and falls to y -680.
            QuadrangleCaculate[] qcs = bottom.GetComponentsInChildren<QuadrangleCaculate>();
            for (int i = 0; i < qcs.Length; i++)
            {
                Vector3 v = qcs[i].transform.localPosition;
                qcs[i].initPos = v;
                v.y = -680f;
                qcs[i].tarPos = v;
                qcs[i].CtrlMove();
            }

            QObj[] qobjs = top.GetComponentsInChildren<QObj>();
            for (int i = 0; i < qobjs.Length; i++)
            {
                Vector3 v = qobjs[i].transform.localPosition;
                qobjs[i].initPos = v;
                v.y = -680f;
                qobjs[i].tarPos = v;
                qobjs[i].CtrlMove(0.08f);
            }
            yield return wfs;

            // The loop starts at 1 to keep the background (child 0) and destroys the shapes,
            // panels, button and hand. Destroy takes effect at the end of the frame, and TInit
            // waits 0.1 s before building, so Find("Obj") and Find("bottom") in the next round
            // locate the new objects.
            for (int i = 1; i < this.transform.childCount; i++)
            {
                Destroy(this.transform.GetChild(i).gameObject);
            }

            Init();
        }
        else
        {
            // In the second round the controller takes over: it destroys this object and builds
            // level 2.
            yield return new WaitForSeconds(2f);
            QuadrangleCtrl.gInstanse.CallBackFinish1();
        }


        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Records an error and plays the retry tip. On each panel it hides every Image except index 0,
    /// which is the panel's own Image because GetComponentsInChildren includes the root. Both
    /// panels then shake, with a single shake sound.
    /// </summary>
    void CheckFail()
    {
        GlobalParam.AddQuesError();
        QuadrangleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-3-5-6" + ApkInfo.GetTipsLastName(), 1f, false);
        Transform btm = base.transform.Find("bottom");
        Transform c0 = btm.GetChild(0);//角
        Image[] imgs_0 = c0.GetComponentsInChildren<Image>();
        for (int i = 1; i < imgs_0.Length; i++)
        {
            imgs_0[i].enabled = false;
        }
        QuadrangleCaculate qc0 = c0.GetComponent<QuadrangleCaculate>();
        qc0.CtrlShake();
        QuadrangleCtrl.gInstanse.mSound.PlayShortDefaultAb("shake");


        Transform c1 = btm.GetChild(1);
        imgs_0 = c1.GetComponentsInChildren<Image>();
        for (int i = 1; i < imgs_0.Length; i++)
        {
            imgs_0[i].enabled = false;
        }
        QuadrangleCaculate qc1 = c1.GetComponent<QuadrangleCaculate>();
        qc1.CtrlShake();
    }
}
