/*
 * Runs the second stage: the background slides down from y 900 to 0, then the first stage's TrapF
 * object is destroyed and the scene is built. The scene has three fixed invisible colliders and
 * two to four playground images that fly in through TrapSchool, plus a tip bar with one grid per
 * collider. Clicks open only when AllEnter finds every TrapSchool stopped. Each hit disables its
 * collider, fills the next grid and draws a circle. When tipIndex reaches boxNumber, the stage
 * ends through CallBackFinish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrapS : MonoBehaviour
{
    private RawImage bg { get; set; }

    /// <summary>
    /// Stays false until AllEnter sees all images arrived, and is cleared again once every target
    /// is found.
    /// </summary>
    private bool canClick = false;

    private Sprite sp { get; set; }

    private Transform tipTr { get; set; }

    /// <summary>
    /// Index of the next grid to fill, which is also the count of targets found so far.
    /// </summary>
    private int tipIndex = 0;

    private int boxNumber=0;

    public void Init()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg2", transform, "trapezoidfeature_texture", "bg2", true);
            // Starts above the view at zero scale. BgRotateUp sets the scale to one after 0.1 s
            // and then slides it down.
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg2", new Vector3(0, 900, 0), Vector3.zero);
            bg.SetNativeSize();

            bg.raycastTarget = false;
        }

        StartCoroutine(BgRotateUp());

    }

    private IEnumerator BgRotateUp()
    {
        yield return new WaitForSeconds(0.1f);
        bg.rectTransform.localScale = Vector3.one;

        float percent = 0;

        Vector3 init = bg.rectTransform.localPosition;
        Vector3 tar = Vector3.zero;

        WaitForSeconds wf = new WaitForSeconds(0.01f);

        // i steps by 0.04, and sin(i·π/2) eases out. For example, at i = 0.5 the background is
        // already about 70.7% of the way down.
        for (float i = 0f; i <= 1; i += 0.04f)
        {
            percent = Mathf.Sin((Mathf.PI / 2) * i);
            bg.rectTransform.anchoredPosition3D = Vector3.Lerp(init,tar,percent);

            yield return wf;
        }

        // The first stage is removed only after the new background has slid over it.
        TrapF tf = TrapezoidFeatureCtrl.gInstanse.TF;

        if (tf != null)
        {
            Destroy(tf.gameObject);
        }

        StartCoroutine(TInit());
    }

    

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        Transform sch = UguiMaker.newGameObject("schoolPar", transform).transform;
        UguiMaker.InitGameObj(sch.gameObject, transform, "schoolPar", Vector3.zero, Vector3.one);
        // Three fixed targets with colliders but no image. Each pair of entries in scPos and sizes
        // belongs together by index.
        Vector3[] scPos = new Vector3[] { new Vector3(269.3f, 101.99f, 0), new Vector3(-281.3f, 100.8f, 0), new Vector3(-27.8f, 157.8f, 0) };
        Vector3[] sizes = new Vector3[] { new Vector3(120, 60, 0), new Vector3(120, 60, 0), new Vector3(334.5f, 100f, 0) };

        BoxCollider bc = null;

        for (int i = 0; i < 3; i++)
        {
            GameObject scs = UguiMaker.newGameObject("sc" + i, sch);
            UguiMaker.InitGameObj(scs, sch, "sc" + i, scPos[i], Vector3.one);
            bc = scs.AddComponent<BoxCollider>();

            bc.size = sizes[i];
        }

        List<string> schools = new List<string>();
        schools.Add("horse");
        schools.Add("sand");
        schools.Add("seesaw");
        schools.Add("slide");
        Vector3[] posList = new Vector3[] { new Vector3(-363, -212, 0), new Vector3(-55, -200, 0), new Vector3() };

        schools = Common.BreakRank(schools);
        RawImage scrw = null;

        // Random.Range gives 101..1000, and % 3 + 2 gives 2, 3 or 4 images. For example, 500 % 3 =
        // 2 gives 4, so all four appear.
        int ct = Random.Range(101, 1001) % 3 + 2;

        

        WaitForSeconds wfs = new WaitForSeconds(0.5f);

        TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        for (int i = 0; i < ct; i++)
        {
            scrw = UguiMaker.newRawImage(schools[i], sch, "trapezoidfeature_texture", schools[i], true);

            // InitScPos returns the collider center, the collider size and the final position.
            // Only x is replaced, so horse and slide enter from the left, the others from the
            // right, each at its final height.
            Vector3[] pc = InitScPos(schools[i]);
            Vector3 initpos = pc[2];
            if (schools[i] == "horse" || schools[i] == "slide")
            {
                initpos.x = -1100;
            }
            else
            {
                initpos.x = 1100;
            }
            UguiMaker.InitGameObj(scrw.gameObject, sch, schools[i], initpos, Vector3.one);


            pc = InitScPos(schools[i]);
            bc = scrw.gameObject.AddComponent<BoxCollider>();
            bc.center = pc[0]; bc.size = pc[1];

            TrapSchool trsch = scrw.gameObject.AddComponent<TrapSchool>();

            trsch.Init(pc[2]);
        }

        Transform tipPar = UguiMaker.newGameObject("tipPar", transform).transform;
        UguiMaker.InitGameObj(tipPar.gameObject, transform, "tipPar", new Vector3(540, 238, 0), Vector3.one);

        Image tip = UguiMaker.newImage("tip", tipPar, "trapezoidfeature_sprite", "tip", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(tip.gameObject, tipPar, "tip", Vector3.zero, Vector3.one);

        // Collects the three fixed colliders and the one added to each image. The resulting count
        // sets boxNumber and the number of grids.
        BoxCollider[] bcs = transform.GetComponentsInChildren<BoxCollider>();

        wfs = new WaitForSeconds(0.02f);

        Vector3 initsize = Vector3.zero;
        boxNumber = bcs.Length;
        Vector3 initPos = new Vector3(-30f, -15f, 0);
        // Stacks one grid per collider upward from y -15 in steps of 15, each forced to a height
        // of 10, with 0.02 s between grids.
        for (int i = 0; i < bcs.Length; i++)
        {
            Image tipgrid = UguiMaker.newImage("tip", tip.transform, "trapezoidfeature_sprite", "tipw", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tipgrid.gameObject, tip.transform, "tipbox", initPos, Vector3.one);

            initsize = tipgrid.rectTransform.sizeDelta;
            initsize.y = 10;
            tipgrid.rectTransform.sizeDelta = initsize;

            initPos.y += 15;

            yield return wfs;
        }

        // The filled sprite that Update swaps into each grid as a target is found.
        sp = ResManager.GetSprite("trapezoidfeature_sprite", "tipgrid", LoadResourcesEnum.Ab);

        Image numTip = UguiMaker.newImage(bcs.Length.ToString(), tipPar, "number_round",bcs.Length.ToString(),false,LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(numTip.gameObject, tipPar, bcs.Length.ToString(), new Vector3(34, 3, 0), Vector3.one);

        tipTr = tip.transform;

        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-7" + ApkInfo.GetTipsLastName(),1f,true);
    }

    /// <summary>
    /// Names not listed in the switch get three zero vectors.
    /// </summary>
    private Vector3[] InitScPos(string _name)
    {
        Vector3[] endPos = new Vector3[3];

        switch (_name)
        {
            case "seesaw":
                endPos[0] = Vector3.zero;
                endPos[1] = new Vector3(130, 120, 0);
                endPos[2] = new Vector3(425f, -312f, 0);
                break;
            case "slide":
                endPos[0] = new Vector3(-4, 95 * -1, 0);
                endPos[1] = new Vector3(70, 160, 0);
                endPos[2] = new Vector3(-363, -212, 0);
                break;
            case "horse":
                endPos[0] = new Vector3(-25, 44 * -1, 0);
                endPos[1] = new Vector3(112, 45, 0);
                endPos[2] = new Vector3(-56, -200, 0);
                break;
            case "sand":
                endPos[0] = new Vector3(-11, 16 * -1, 0);
                endPos[1] = new Vector3(222, 47, 0);
                endPos[2] = new Vector3(153, -251, 0);
                break;
        }

        return endPos;
    }

    void Update()
    {
        if(!canClick) {
            return;
        }

        // Any collider hit counts as correct, and there is no wrong branch. The hit collider is
        // disabled so the same target cannot be counted twice.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                TrapezoidFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                GlobalParam.AddQuesCorrect();

                Transform tran = hit.transform;
                BoxCollider bc = tran.GetComponent<BoxCollider>();
                bc.enabled = false;

                // Grids fill in child order, and tipIndex runs from 0 up to boxNumber − 1 across
                // the hits.
                Transform imgP = tipTr.GetChild(tipIndex++);
                Image img =imgP.GetComponent<Image>();
                img.sprite = sp;

                // The circle is placed at the collider's center inside the hit object. For the
                // fixed sc targets that center is zero.
                Vector3 pos = bc.center;

                Image cirImg = UguiMaker.newImage("circle", tran, "trapezoidfeature_sprite", "circle", false, LoadResourcesEnum.Ab);
                cirImg.rectTransform.anchoredPosition3D = pos;
                TipCircle tc = cirImg.gameObject.AddComponent<TipCircle>();
                tc.Init();

                TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-" + (1 + Random.Range(101, 1001) % 2).ToString() + ApkInfo.GetTipsLastName());
            }

            // Checked after every press. For example, with boxNumber 5 the fifth hit makes
            // tipIndex 5 and starts the finish.
            if(tipIndex==boxNumber) {
                canClick = false;
                StartCoroutine(CallBackFinish());
            }

        }


    }

    /// <summary>
    /// Each TrapSchool calls this when it arrives. Clicks open only on the call that finds no image
    /// still moving.
    /// </summary>
    public void AllEnter()
    {
        Transform tran = transform.Find("schoolPar");
        TrapSchool[] ts = tran.GetComponentsInChildren<TrapSchool>();

        for (int i = 0; i < ts.Length; i++)
        {
            if (!ts[i].isStop)
            {
                return;
            }
        }
        canClick = true;
    }

    /// <summary>
    /// Plays the closing tip and waits 2 s before handing control to CallBackFinish2.
    /// </summary>
    private IEnumerator CallBackFinish() {
        canClick = false;
        TrapezoidFeatureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-1-10");
        yield return new WaitForSeconds(2f);
        TrapezoidFeatureCtrl.gInstanse.CallBackFinish2();
    }
}
