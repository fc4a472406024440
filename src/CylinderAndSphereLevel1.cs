/*
 * Plays the first level's introduction and then turns on tapping. Init rebuilds the role parent,
 * drops any old button, creates the cylinder and starts its entry. CylinderEnterFinish adds the
 * sphere, and Finish plays a tip, shows the next button and enables Update. Update turns a mouse
 * press into a raycast against three layers, and a press on the button followed by a release calls
 * CallBackFinish1 on the controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第一关：认识圆柱体和球体。圆柱体走进来蹲下再走到右边（CylinderEnterFinish），球体跳进来绕着圆柱体滚一圈再滚到左边（Finish）；
/// 之后小朋友可以点圆柱体（动一动）、点球体（跳一跳），点按钮进入下一关。
/// </summary>
public class CylinderAndSphereLevel1 : MonoBehaviour
{
    private RawImage bg { get; set; }
    private Transform mPar { get; set; }
    private CASAnimation mCyl { get; set; }
    private CASAnimation mBall { get; set; }
    private Image btn { get; set; }
    private bool canClick = false;
    private bool isDown = false;

    public void Init()
    {
        // The background is made once, while the role parent and button are destroyed and rebuilt,
        // so calling Init again restarts the level from the cylinder's entry.
        if (null == bg)
        {
            bg = UguiMaker.newRawImage("bg1", transform, "cylinderandsphere_texture", "bg1", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg1", Vector3.zero, Vector3.one);
        }
        if (null != mPar)
            Destroy(mPar.gameObject);
        if (null != btn)
            Destroy(btn.gameObject);
        canClick = false;
        mPar = UguiMaker.newGameObject("par", transform).transform;
        //圆柱体：影子在父物体上，动画在子物体上（CASAnimation 移动的是父物体）
        mCyl = CreateRole("cylinder", new Vector3(-900, -100, 0));
        mCyl.CtrlCylEnter();
    }

    /// <summary>
    /// Each role is a shadow image at _pos under mPar, with the prefab as its child 120 units above
    /// at half scale; the 300 by 400 box collider on the prefab is what the raycasts in Update hit.
    /// </summary>
    private CASAnimation CreateRole(string _name, Vector3 _pos)
    {
        Image shadow = UguiMaker.newImage(_name + "_shadow", mPar, "cylinderandsphere_sprite", "shadow", false);
        UguiMaker.InitGameObj(shadow.gameObject, mPar, _name + "_shadow", _pos, Vector3.one);
        GameObject role = ResManager.GetPrefab("cylinderandsphere_prefab", _name);
        UguiMaker.InitGameObj(role, shadow.transform, _name, new Vector3(0, 120, 0), Vector3.one * 0.5f);
        BoxCollider box = role.AddComponent<BoxCollider>();
        box.size = new Vector3(300, 400, 1);
        return role.AddComponent<CASAnimation>();
    }

    /// <summary>
    /// 圆柱体走到右边后：球体进场
    /// </summary>
    public void CylinderEnterFinish()
    {
        mBall = CreateRole("sphere", new Vector3(900, -100, 0));
        mBall.CtrlBallEnter();
    }

    /// <summary>
    /// 球体滚到左边后：可以点它们，按钮出来
    /// </summary>
    public void Finish()
    {
        StartCoroutine(TFinish());
    }

    IEnumerator TFinish()
    {
        CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-2" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(1f);
        btn = UguiMaker.newImage("btnUp", transform, "cylinderandsphere_sprite", "button_up", false);
        UguiMaker.InitGameObj(btn.gameObject, transform, "btnUp", new Vector3(500, -600, 0), Vector3.one * 0.9f);
        btn.rectTransform.pivot = new Vector2(0.5f, 0);
        btn.SetNativeSize();
        CASBtn cb = btn.gameObject.AddComponent<CASBtn>();
        // Layer 12 is the third layer Update tests, so the button is clicked through the same
        // raycast as the roles.
        btn.gameObject.layer = 12;
        cb.CtrlToNext();
        // Enabled only after btn exists, so Update never touches a null button.
        canClick = true;
    }

    void Update()
    {
        if (!canClick)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Layers are tried in the order 10, 11, 12 with rays reaching 1000 units, and only the
            // first hit acts.
            if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
            {
                CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-3" + ApkInfo.GetTipsLastName(), 1f, false);
                mCyl.Play_CRandom();
            }
            else if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-4" + ApkInfo.GetTipsLastName(), 1f, false);
                mBall.CtrlBallJump();
            }
            else if (Physics.Raycast(ray, out hit, 1000, 1 << 12))
            {
                // Pressing only marks the button; the level ends on the release below.
                isDown = true;
                btn.sprite = ResManager.GetSprite("cylinderandsphere_sprite", "button_down");
                CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);
            }
        }
        // The release counts wherever the pointer is, as long as the press started on the button.
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
            // Clearing canClick before the callback stops Update from reacting again while level 2
            // comes in.
            canClick = false;
            btn.sprite = ResManager.GetSprite("cylinderandsphere_sprite", "button_up");
            CylinderAndSphereCtrl.gInstanse.CallBackFinish1();
        }
    }
}
