/*
 * Runs a two-round shape-finding level. Init slides a background in from above, and TInit deals
 * eight shuffled shape images onto a 4×2 grid, each with a hidden shadow, then sets the target
 * category and count. Update lets the player toggle a circle on any shape and check the selection
 * with a button. Round one asks for cylinders and round two for spheres, chosen by isFirst. The
 * callbacks EnterFinish, Finish and LeaveFinish show shadows, send the shapes out, and tear down
 * the scene before rebuilding it for the second round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CylinderAndSphereLevel2 : MonoBehaviour
{
    /// <summary>
    /// True during the cylinder round; LeaveFinish clears it just before calling Init again, so the
    /// rebuilt scene asks for spheres.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// Name pools that are created once on the first TInit and reshuffled at the start of every
    /// round.
    /// </summary>
    private List<string> cylList;
    private List<string> ballList;
    private List<string> otherList;

    /// <summary>
    /// Target for the check: shapeName is matched as a substring of each circled object's name, and
    /// shapeNum is the exact number of circles required.
    /// </summary>
    string shapeName = string.Empty;
    int shapeNum = -1;

    /// <summary>
    /// Input gate that opens one second after the layout is built and closes once an answer is
    /// judged correct.
    /// </summary>
    bool canClick;
    /// <summary>
    /// Set when the mouse goes down over the button, so a release counts only if the press began on
    /// the button.
    /// </summary>
    bool isDown;

    #region 控件引用
    private RawImage bg { get; set; }
    private Image btn { get; set; }
    private Sprite spDown { get; set; }
    private Sprite spUp { get; set; }
    private Transform par
    {
        get;
        set;
    }
    private Transform shadowPar { get; set; }
    #endregion

    #region 开始关闭
    /// <summary>
    /// The background is built only once and reused in round two, after LeaveFinish keeps child 0.
    /// It starts at y 900, off the top, and BgRotateUp slides it in.
    /// </summary>
    public void Init()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg2", this.transform, "cylinderandsphere_texture", "bg2", true);
            UguiMaker.InitGameObj(bg.gameObject, this.transform, "bg2", new Vector3(0, 900, 0), Vector3.zero);
            bg.SetNativeSize();
        }

        StartCoroutine(BgRotateUp());
    }

    IEnumerator BgRotateUp()
    {
        yield return new WaitForSeconds(0.1f);

        // InitGameObj created the background with zero scale, so it stays invisible until this
        // line.
        bg.rectTransform.localScale = Vector3.one;

        float temp= 0;
        Vector3 initPos = bg.rectTransform.localPosition;
        Vector3 tarPos = Vector3.zero ;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Steps of 0.04 give about 26 frames at 0.01 s each. The sine ease moves fast at first and
        // slows near the target, for example i 0.5 → sin(π/4) ≈ 0.71 of the way.
        for (float i = 0; i <= 1; i += 0.04f)
        {
            temp = Mathf.Sin(Mathf.PI /2 * i);
            bg.rectTransform.localPosition = Vector3.Lerp(initPos, tarPos, temp);
            yield return wf;
        }
        // Float accumulation can stop the loop just short of 1, so the final position is snapped
        // exactly.
        bg.rectTransform.localPosition = tarPos;
        
        // The previous level's object is removed only after the new background has covered the
        // screen.
        if (CylinderAndSphereCtrl.gInstanse.CAS1 != null)
        {
            GameObject.Destroy( CylinderAndSphereCtrl.gInstanse.CAS1.gameObject);
        }
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        if (cylList == null)
            cylList = new List<string> { "cylinder1", "cylinder2", "cylinder3", "cylinder5" };
        if (ballList == null)
            ballList = new List<string> { "sphere1", "sphere2", "sphere3", "sphere4", "sphere5" };
        if (otherList == null)
            otherList = new List<string> { "hat", "kettle", "barrel", "bag", "block", "cub", };

        cylList = Common.BreakRank(cylList);
        ballList = Common.BreakRank(ballList);
        otherList = Common.BreakRank(otherList);
        // Range(101, 1001) yields 101–1000; %3 gives 0–2, and +2 gives 2–4 cylinders. For example,
        // 457 % 3 = 1 → 3. The cap against the list size keeps the index loop in bounds.
        int _solidNum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
        _solidNum = _solidNum > cylList.Count ? cylList.Count : _solidNum;
        int _planeNum = UnityEngine.Random.Range(101, 1001) % 3 + 2;
        _planeNum = _planeNum > ballList.Count ? ballList.Count : _planeNum;

        List<string> pslist = new List<string>();
        // After the shuffle, the first N entries of each pool are the picks. The reversed order
        // does not matter because pslist is shuffled again.
        for (int i = _solidNum - 1; i >= 0; i--)
        {
            pslist.Add(cylList[i]);
        }
        for (int i = _planeNum - 1; i >= 0; i--)
        {
            pslist.Add(ballList[i]);
        }
        // Cylinders plus spheres total between 4 and 8, so 0–4 fillers are taken, which always
        // fits the six-item otherList.
        int remain = 8 - (_planeNum + _solidNum);
        int random = remain;
        for (int i = 0; i < random; i++)
        {
            pslist.Add(otherList[i]);
        }
        // The final shuffle decides which grid cell each shape lands in.
        pslist = Common.BreakRank(pslist);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        shadowPar = UguiMaker.newGameObject("shadowPar", this.transform).transform;
        UguiMaker.InitGameObj(shadowPar.gameObject, transform, "shadowPar", Vector3.zero, Vector3.one);

        par = UguiMaker.newGameObject("ShapePar", this.transform).transform;
        UguiMaker.InitGameObj(par.gameObject, transform, "ShapePar", Vector3.zero, Vector3.one);

        Vector3 initPos = new Vector3(-462, 180, 0);

        float deltaY = 350;
        float deltaX = 300;

        Vector3 pos = initPos;
        CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        // Cells 0–3 form the top row at y 180 with x = -462 + 300·(i%4). At i 4 the row drops by
        // 350 and x resets, so i 5 lands at (-162, -170). The i == 8 case is never reached with
        // eight items.
        for (int i = 0; i < pslist.Count; i++)
        {
            if (i == 4 || i == 8)
            {
                pos.y -= deltaY;
                pos.x = initPos.x;
            }
            else
            {
                pos.x = initPos.x + deltaX * (i % 4);
            }
            Vector3 _pos = pos;
            // The image is created above the screen at y 550, while its grid position is handed to
            // CASObject.Init.
            _pos.y = 550;
             
            Image img = UguiMaker.newImage(string.Empty, par, "cylinderandsphere_sprite", pslist[i], false, LoadResourcesEnum.Ab);
            string _na = pslist[i];
            Vector3 _sc = Vector3.one * 0.8f;
            if (pslist[i] == "bag")
            {
                _sc = Vector3.one * 0.7f;
            }
            UguiMaker.InitGameObj(img.gameObject, par, _na, _pos, _sc);
            CASObject psf = img.gameObject.AddComponent<CASObject>();
            psf.Init(pos);
            // The shadow sits below the grid point by half the image height minus 35, or minus 55
            // for the bag. A 200-high shape puts its shadow 65 below.
            float _yh = img.rectTransform.sizeDelta.y / 2;
            _pos = pos;
            if (pslist[i] == "bag")
            {
                _pos.y -= (_yh - 55);
            }
            else
            {
                 _pos.y -= (_yh-35) ;
            }

            Image shadow = UguiMaker.newImage(string.Empty, shadowPar, "cylinderandsphere_sprite", "shadow", false, LoadResourcesEnum.Ab);
            // The shadow takes the shape's name so EnterFinish can find it. Pool names are
            // distinct, so the lookup is unambiguous. It stays hidden until that callback.
            UguiMaker.InitGameObj(shadow.gameObject, shadowPar, pslist[i], _pos, new Vector3(1.2f, 1, 0));
            shadow.gameObject.SetActive(false);
            yield return wfs;
        }
         
        btn= UguiMaker.newImage("btnUp", this.transform, "cylinderandsphere_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(btn.gameObject, this.transform, "btnUp", new Vector3(590, -640f, 0), Vector3.one * 0.9f);
        btn.rectTransform.pivot = new Vector2(0.5f, 0);
        btn.SetNativeSize();

        if (spDown == null)
        {
            spDown = ResManager.GetSprite("cylinderandsphere_sprite", "button_down", LoadResourcesEnum.Ab);
            spUp = ResManager.GetSprite("cylinderandsphere_sprite", "button_up", LoadResourcesEnum.Ab);
        }
        CASBtn ob = btn.gameObject.AddComponent<CASBtn>();
        ob.Init();

        // Layer 11 is the mask Update raycasts against to detect button presses.
        btn.gameObject.layer = 11;
         
        if (isFirst)
        {
            CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-5" + ApkInfo.GetTipsLastName(), 1f, true);
            shapeName = "cylinder";
            shapeNum = _solidNum;
        }
        else
        {
            CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-9" + ApkInfo.GetTipsLastName(), 1f, true);
            shapeName = "sphere";
            shapeNum = _planeNum; 
        } 
        yield return new WaitForSeconds(1f);
        canClick = true;
    }
#endregion

    #region 阴影
    private void InitShadow(Image _shadow)
    {
        string _na = _shadow.name;
        Vector3 _sc = _shadow.rectTransform.localScale;
        Vector3 _pos = _shadow.rectTransform.anchoredPosition3D;
        _sc = new Vector3(1.5f, 1, 0);
        _pos.y += 20;

        switch (_na)
        {
            case "cylinder1":
                break;
            case "cylinder2":
                _pos.y = 98f;
                break;
            case "cylinder3":
                _pos.y = 97f;
                break;
            case "cylinder4":
                break;
            case "cylinder5":
                _pos.y = _pos.y + 20;
                break;
            case "sphere1":
                _pos.y = 93f;
                break;
            case "sphere2":
                break;
            case "sphere3":
                _pos.y = 98f;
                break;
            case "sphere4":
                break;
            case "sphere5":
                break;
            case "hat":
                break;
            case "kettle":
                break;
            case "barrel":
                break;
            case "bag":
                break;
            case "block":
                break;
            default: break;
        }
    }
    #endregion

    #region 每帧更新
    void Update()
    {
        if (!canClick)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Shapes on layer 10 are tested first, so the button on layer 11 registers only when
            // the click hits no shape.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, (1 << 10)))
            {
                Transform _obj = hit.transform;
                BoxCollider _bc = _obj.GetComponent<BoxCollider>();
                string _na = "circle";
                // The first click on a shape creates its circle child; later clicks only toggle
                // that child on and off.
                Transform t = _obj.Find(_na);
                if (t == null)
                {
                    Image img= UguiMaker.newImage(_na, _obj, "cylinderandsphere_sprite", "draw", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, _obj, _na, Vector3.zero, Vector3.one);
                    img.rectTransform.anchoredPosition3D = Vector3.zero;
                    CASCircle psc = img.gameObject.AddComponent<CASCircle>();
                    psc.Init(_bc);
                }
                else
                {
                    t.gameObject.SetActive(!t.gameObject.activeSelf);
                }  
                // Moving the clicked shape to the end of its siblings draws it above the others.
                _obj.SetAsLastSibling();
            }
            else if (Physics.Raycast(ray, out hit, 1000, (1 << 11)))
            {
                isDown = true;
                btn.sprite = spDown;
                btn.SetNativeSize();
                CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);
            }
        }
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
            btn.sprite = spUp;
            btn.SetNativeSize();

            // GetComponentsInChildren skips inactive objects by default, so circles that were
            // toggled off are not counted.
            CASCircle[] cir = par.GetComponentsInChildren<CASCircle>();
            bool b = true;
            for (int i = 0; i < cir.Length; i++)
            {
                // A circle's parent is the shape, named after its sprite, so "cylinder" matches
                // cylinder1 to cylinder5. A single wrong pick fails the check and stops the loop.
                if (!cir[i].transform.parent.name.Contains(shapeName))
                {
                    b = false;
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-7" + ApkInfo.GetTipsLastName(), 1f, false);
                    break;
                }
            }
            // Checked only when every circled shape is correct. For example, with shapeNum 3 and
            // two circles, the count tip plays.
            if (b&& (shapeNum!=cir.Length))
            {
                b = false;
                CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-6" + ApkInfo.GetTipsLastName(), 1f, false);
            }
            // Every release after a button press records exactly one correct or wrong answer.
            if (b)
            {
                canClick = false;
                CASBtn bt= btn.GetComponent<CASBtn>();
                bt.PlayEffect();
                if (isFirst)
                {
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-8" + ApkInfo.GetTipsLastName(), 1f, false);
                }
                else
                {
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-10" + ApkInfo.GetTipsLastName(), 1f, false);
                }
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                GlobalParam.AddQuesError();
            }
        }
    }
    #endregion

    #region 外界回调
    /// <summary>
    /// Reveals the shadow whose name matches the shape that has arrived.
    /// </summary>
    public void EnterFinish(string _na)
    {
        shadowPar.Find(_na).gameObject.SetActive(true);
    }
    /// <summary>
    /// In round one the shadows hide and every shape is told to leave. In round two control passes
    /// back to the controller.
    /// </summary>
    public void Finish()
    {
        if (isFirst)
        {
            CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);
            shadowPar.gameObject.SetActive(false);
            CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);
            CASObject[] os = par.GetComponentsInChildren<CASObject>(); 
            for (int i = 0; i < os.Length; i++)
            {
                os[i].CtrlLeave();
            }
        }
        else
        {
            CylinderAndSphereCtrl.gInstanse.CallBackFinish2();
        }
    }
    /// <summary>
    /// This runs once per shape, and only the call that sees every CASObject stopped carries on to
    /// teardown.
    /// </summary>
    public void LeaveFinish()
    { 
        CASObject[] os = par.GetComponentsInChildren<CASObject>();

        for (int i = 0; i < os.Length; i++)
        {
            if (!os[i].isStop)
            {
                return;
            }
        }
        // The loop stops before index 0, so the background created first in Init survives for
        // round two. The destroyed children disappear at the end of the frame.
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
        if (isFirst)
        {
            isFirst = false;
            Init();
        }
    }

    #endregion
     
}
