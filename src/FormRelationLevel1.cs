/*
 * Runs a two-round sorting game over eight pictures of plane and solid figures: the first round
 * asks the player to circle the plane figures, the second the solid ones. Init resets the target
 * count and starts TInit, which builds a shuffled grid and a check button, plays the prompt, and
 * sets shapeName and shapeNum for the round. Update only reacts after EnterFinish sets canClick:
 * taps on figures toggle a circle marker, and a press and release on the button checks the circled
 * set. Finish sends every figure away, and LeaveFinish waits for all of them to stop, then either
 * rebuilds for the solid round or destroys this object and reports to FormRelationshipCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FormRelationLevel1 : MonoBehaviour
{
    /// <summary>
    /// Gates all input in Update; it starts false, EnterFinish sets it, and a correct answer clears
    /// it so the button cannot be checked twice.
    /// </summary>
    private bool canClick;
    private UnityEngine.UI.Image btn{ get; set; }
    private Sprite spDown{ get; set; }
    private Sprite spUp{ get; set; }
    private Transform par{ get; set; }
    private List<string> solidList;
    private List<string> planeList;

    /// <summary>
    /// True during the plane round; LeaveFinish clears it before calling Init again, so the rebuilt
    /// round asks for solids.
    /// </summary>
    private bool isFirst = true;
    private string shapeName = string.Empty;
    /// <summary>
    /// Number of figures the player must circle; TInit sets it once the grid is built.
    /// </summary>
    private int shapeNum = -1;
    public void Init()
    {
        shapeNum = 0;
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        solidList = new List<string>()
        { 
            "ball1_s",
            "ball2_s",
            "ball3_s",
            "ball_s",
            "cube1_s",
            "cube2_s",
            "cube3_s",
            "cube4_s",
            "cube5_s",
            "cube6_s",
            "cube_s",
            "cyl2_s",
            "cyl3_s",
            "cyl4_s",
            "cyl_s",
            "rectangle1_s",
            "rectangle2_s",
            "tp1_s",
            "tp2_s",
            "tp3_s",
            "tp4_s",
            "tp5_s",
            "tp_s",
            "balloon_s",
        };
        planeList = new List<string>()
        {
            "circle_plane",
            "rectangle_plane",
            "square_plane",
            "tri1_plane"
        };
        solidList = Common.BreakRank<string>(solidList);
        planeList = Common.BreakRank<string>(planeList);
            
        // Range(101, 1001) gives 101 to 1000, so the remainder by 4 plus one is 1 to 4 plane
        // figures and the rest are solids, always eight in all. For example, 102 gives 3 planes
        // and 5 solids. The plane list has exactly four names, so even the largest draw can be
        // filled.
        int _planeNum = UnityEngine.Random.Range(101, 1001) % 4 + 1;
        int _solidNum = 8 - _planeNum;
        List<string> pslist = new List<string>();
        for(int i = 0; i < _solidNum; i++)
        {
            pslist.Add(solidList[0]);
            solidList.RemoveAt(0);
        }
        for(int i = 0; i < _planeNum; i++)
        {
            pslist.Add(planeList[0]);
            planeList.RemoveAt(0);
        }
        // The chosen names are reordered together so planes and solids are mixed across the grid.
        pslist = Common.BreakRank<string>(pslist);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        par = UguiMaker.newGameObject("ShapePar", transform).transform;
        UguiMaker.InitGameObj(par.gameObject, transform, "ShapePar", Vector3.zero, Vector3.one);
        Vector3 initPos = new Vector3(-462, 206, 0);
        float deltaY = 250f;
        float deltaX = 300f;
        Vector3 pos = initPos;
        FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        // Lays figures out in rows of four, 300 apart from x = -462, with rows 250 apart from y =
        // 206. For example, i = 5 sits at (-162, -44). With eight figures only i == 4 starts a new
        // row.
        for(int i = 0; i < pslist.Count; i++)
        {
            if(i == 4 || i == 8)
            {
                pos.y -= deltaY;
                pos.x = initPos.x;
            }
            else
            {
                pos.x = initPos.x + deltaX * (i % 4);
            }
            Vector3 _pos = pos;
            // Each image is created at y = 550, and its grid slot is passed separately to
            // PlaneSolidFigure.Init.
            _pos.y = 550f;
            Image img = UguiMaker.newImage(string.Empty, par, "formrelationship_sprite", pslist[i]);
            string _na = pslist[i];
            // A name such as "cube1_s" becomes "cube1_solid", so every figure's object name
            // contains either "solid" or "plane". The answer check in Update matches that text
            // against shapeName.
            if(pslist[i].Split(new char[]{'_'})[1] == "s")
            {
                _na = pslist[i] + "olid";
            }
            UguiMaker.InitGameObj(img.gameObject, par, _na, _pos, Vector3.one);
            PlaneSolidFigure psf = img.gameObject.AddComponent<PlaneSolidFigure>();
            psf.Init(pos);
            yield return wfs;
        }
        btn = UguiMaker.newImage("btnUp", transform, "formrelationship_sprite", "button_up");
        UguiMaker.InitGameObj(btn.gameObject, transform, "btnUp", new Vector3(Common.gWidth * 0.5f - 100, Common.gHeight * -0.5f - 143, 0), Vector3.one * 0.9f);
        btn.rectTransform.pivot = new Vector3(0.5f, 0f);
        btn.SetNativeSize();
        // The button sprites are loaded only on the first build and reused in the second round.
        if(spDown == null)
        {
            spDown = ResManager.GetSprite("formrelationship_sprite", "button_down");
            spUp = ResManager.GetSprite("formrelationship_sprite", "button_up");
        }
        FormRBtn ob = btn.gameObject.AddComponent<FormRBtn>();
        ob.Init();
        // Layer 11 is the mask Update raycasts to detect presses on this button.
        btn.gameObject.layer = 11;
        // The plane round expects _planeNum circled figures and the solid round expects _solidNum.
        if(isFirst)
        {
            FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-1" + ApkInfo.GetTipsLastName(), 1f, true);
            shapeName = "plane";
            shapeNum = _planeNum;
        }
        else
        {
            FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-2" + ApkInfo.GetTipsLastName(), 1f, true);
            shapeName = "solid";
            shapeNum = _solidNum;
        }
    }

    bool isDown = false;
    void Update()
    {
        if (!canClick)
            return;
        if(Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Figures are hit on layer 10. The text after '_' in the figure's name ("solid" or
            // "plane") is used as the name of its marker child. The first tap creates the marker
            // and later taps toggle it. SetAsLastSibling moves the tapped figure to the end of its
            // parent's children.
            if(Physics.Raycast(ray, out hit, 1000, 1 << 10))
            {
                Transform tr = hit.transform;
                BoxCollider bc = tr.GetComponent<BoxCollider>();
                string circleName = tr.name.Split(new char[]{'_'})[1];
                Transform toCheck = tr.Find(circleName);
                if(toCheck == null)
                {
                    Image newImg = UguiMaker.newImage(circleName, tr, "formrelationship_sprite", "draw");
                    UguiMaker.InitGameObj(newImg.gameObject, tr, circleName, Vector3.zero, Vector3.one);
                    newImg.rectTransform.anchoredPosition3D = Vector3.zero;
                    FormTipCircle ob = newImg.gameObject.AddComponent<FormTipCircle>();
                    ob.Init(bc);
                }
                else
                {
                    toCheck.gameObject.SetActive(!toCheck.gameObject.activeSelf);
                }
                tr.SetAsLastSibling();
            }
            else if(Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                isDown = true;
                btn.sprite = spDown;
                btn.SetNativeSize();
                FormRelationshipCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
            }
        }
        // A release only counts if the press began on the button, which is tracked by isDown.
        if(Input.GetMouseButtonUp(0))
        {
            if(isDown == false)
                return;
            isDown = false;
            btn.sprite = spUp;
            btn.SetNativeSize();
            // Without includeInactive, markers that were toggled off are not returned, so only
            // currently circled figures are checked.
            FormTipCircle[] com = par.GetComponentsInChildren<FormTipCircle>();
            bool isSucc = true;
            for(int i = 0; i < com.Length; i++)
            {
                // Any circled figure whose name lacks the target kind fails the answer, and the
                // tip played depends on the round.
                if(com[i].transform.parent.name.Contains(shapeName) == false)
                {
                    isSucc = false;
                    if(isFirst)
                    {
                        FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-3" + ApkInfo.GetTipsLastName(), 1f, false);
                    }
                    else
                    {
                        FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-4" + ApkInfo.GetTipsLastName(), 1f, false);
                    }
                    break;
                }
            }
            if(isSucc)
            {
                // Every circled figure can be the right kind and the answer still fail on count.
                // For example, 3 planes in the grid with 2 circled plays the count tip.
                if(shapeNum != com.Length)
                {
                    isSucc = false;
                    FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-3-18" + ApkInfo.GetTipsLastName());
                }
            }
            if(isSucc)
            {
                canClick = false;
                FormRBtn fo = btn.GetComponent<FormRBtn>();
                fo.PlayEffect();
                // The remainder by 2 plus 5 picks tip 5 or tip 6 at random.
                FormRelationshipCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-4-" + ((UnityEngine.Random.Range(101, 1001) % 2) + 5) + ApkInfo.GetTipsLastName(), 1f, false);
            }
            else
            {
                Transform tr = null;
                // On failure, each figure of the wrong kind that still has an active marker
                // shakes, and one error is recorded for the question.
                for(int i = 0; i < par.childCount; i++)
                {
                    tr = par.GetChild(i);
                    if(tr.name.Contains(shapeName) == false)
                    {
                        FormTipCircle cir = tr.GetComponentInChildren<FormTipCircle>();
                        if(cir != null)
                        {
                            PlaneSolidFigure psf = tr.GetComponent<PlaneSolidFigure>();
                            psf.CtrlShake();
                        }
                    }
                }
                GlobalParam.AddQuesError();
            }
        }
    }
    public void EnterFinish()
    {
        canClick = true;
    }

    public void Finish()
    {
        // Tells every figure under the grid parent to leave.
        PlaneSolidFigure[] com = par.GetComponentsInChildren<PlaneSolidFigure>();
        for(int i = 0; i < com.Length; i++)
        {
            com[i].CtrlLeave();
        }
    }

    public void LeaveFinish()
    {
        // Returns early until every figure reports isStop, so the round change happens only once
        // all of them have stopped.
        PlaneSolidFigure[] com = par.GetComponentsInChildren<PlaneSolidFigure>();
        for(int i = 0; i < com.Length; i++)
        {
            if(com[i].isStop == false)
                return;
        }
        if(isFirst)
        {
            isFirst = false;
            // Destroys the grid parent and the button, walking backwards over the children, then
            // Init builds the solid round.
            for(int i = transform.childCount - 1; i >= 0; i--)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            Init();
        }
        else
        {
            // After the solid round, this object is removed and the controller is told that the
            // level is done.
            Destroy(gameObject);
            FormRelationshipCtrl.gInstanse.CallBackFinish1();
        }
    }
}
