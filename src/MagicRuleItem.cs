using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pattern door: a rotatable frame with four slots on the upper side and two on the lower side,
/// all listed in goos in creation order.
/// </summary>
public partial class MagicRuleItem : MonoBehaviour
{
    private Image door { get; set; }
    public GameObject doorcase { get; set; }
    public GameObject handItem { get; set; }
    public GameObject goodsContain { get; set; }
    public GameObject goodsContain2 { get; set; }

    public List<GameObject> goos { get; set; }

    /// <summary>
    /// Static, so it is shared by all doors and the controller; it holds the slot the picker is
    /// filling.
    /// </summary>
    public static GameObject gCurrFood { get; set; }
    public static GameObject gCurrFood2 { get; set; }

    private int index { get; set; }
    private List<int> goods { get; set; }
    private int start { get; set; }
    private bool isShun { get; set; }
    private bool isHide { get; set; }
    public void setData(int _index, List<int> _goods, int _start, bool _isShun, bool _isHide)
    {
        index = _index;
        // The list is shared, not copied; the controller reassigns it on each reshuffle.
        goods = _goods;
        start = _start;
        isShun = _isShun;
        isHide = _isHide;
        init();
        goodsContain = UguiMaker.newGameObject("goodsContain", doorcase.transform);
        // z is 1 here, though UI ordering follows sibling order, not z.
        goodsContain.transform.localPosition = new Vector3(0, 150, 1);

        goodsContain2 = UguiMaker.newGameObject("goodsContain2", doorcase.transform);
        goodsContain2.transform.localPosition = new Vector3(0, -150, 1);

        goos = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var go = UguiMaker.newGameObject("goos_" + i, goodsContain.transform);
            go.transform.localPosition = new Vector3(0, 150 - i * 100, 0);

            var goBg = UguiMaker.newRawImage("goods_bg", go.transform, "magicdoor_texture", "goodsbg");
            // Only upper-side slot backgrounds get colliders, so only those can be tapped and
            // filled.
            var collider = goBg.gameObject.AddComponent<BoxCollider2D>();
            collider.size = (new Vector2(120, 120));
            goos.Add(go);
            if (i < 2)
            {

                var gGo = UguiMaker.newGameObject("goos_" + i, goodsContain2.transform);
                gGo.transform.localPosition = new Vector3(0, 50 - i * 100, 0);

                var gGoBg = UguiMaker.newRawImage("goods_bg", gGo.transform, "magicdoor_texture", "goodsbg");
                // Lower-side slots are decorative and take no raycasts.
                gGoBg.raycastTarget = false;
                goos.Add(gGo);
            }

        }

        //下方没有那个格子

    }
    private float itemSpace { get; set; }
    public void init()
    {
        doorcase = UguiMaker.newGameObject("doorcase", transform);
        var zhu = UguiMaker.newRawImage("zhu", doorcase.transform, "magicdoor_texture", "zhu");
        var donu1 = UguiMaker.newRawImage("donu1", doorcase.transform, "magicdoor_texture", "donu1");
        var door = UguiMaker.newRawImage("door", doorcase.transform, "magicdoor_texture", "door");
        var rotor = UguiMaker.newRawImage("rotor", doorcase.transform, "magicdoor_texture", "rotor");
        rotor.rectTransform.sizeDelta = new Vector2(28, 264);
        rotor.transform.localPosition = new Vector3(0, 3, 0); ;
        float angel = 0;
        float angel2 = 180;

        // The door and rotor flip 180° together to mirror the pattern direction.
        if (!isShun)
        {
            angel = 180;
            angel2 = 0;
        }
        door.transform.localEulerAngles = new Vector3(0, 0, angel);
        rotor.transform.localEulerAngles = new Vector3(0, 0, angel2);


        handItem = UguiMaker.newGameObject("handItem", doorcase.transform);


    }
    public void showAnim()
    {
        transform.DOScale(1.4f, 0.5f);
        transform.DOLocalMove(new Vector3(0, 200, 0), 0.5f);
    }

    public void close()
    {
        StartCoroutine(playOpen());
    }

    /// <summary>
    /// Rotates non-hidden doors by 10° steps up to 100°. The hidden door gets 0° each step so it
    /// stays still.
    /// </summary>
    private IEnumerator playOpen()
    {
        var rots = 10f;
        if (isHide)
        {
            rots = 0;
        }
        for (int i = 1; i <= 10; i++)
        {
            doorcase.transform.localEulerAngles = new Vector3(0, 0, rots * i);
            yield return new WaitForSeconds(0.05f);
        }
        yield break;
    }

    private Image moveItem { get; set; }
    void Update()
    {
        if (null == gCurrFood) return;

        if (index == MagicDoorCtr.mTransform.mGuanka.randomHide)
        {
            // Drag-drop applies only while the hidden door is upright (0° or 180°).
            if (doorcase.transform.localEulerAngles.z % 180 != 0) return;

            {
                Ray screenMousePos = Camera.main.ScreenPointToRay(Input.mousePosition);       //已知屏幕坐标点，求射线  
                RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);  //发射射线  
                if (hit != null)
                {
                    for (int i = 0; i < hit.Length; i++)
                    {
                        var goGo = hit[i].collider.gameObject;
                        if (goGo.name.Split('_')[0] == "goods")
                        {
                            if (null != MagicRuleItem.gCurrFood)
                            {
                                // Only the slot the picker was opened for accepts a drop.
                                if (MagicRuleItem.gCurrFood != goGo)
                                {
                                    return;
                                }
                            }
                            var targetParent = goGo.transform.parent;
                            var moveChild = false;
                            if (Input.GetMouseButtonUp(0))
                            {
                                if (null != targetParent)
                                {
                                    // Dropping is allowed only under a parent with exactly four
                                    // children.
                                    if (targetParent.childCount == 4)
                                    {
                                        moveChild = true;
                                    }
                                }
                                else
                                {
                                    moveChild = true;
                                }

                                if (moveChild)
                                {
                                    changeEventId(goGo);
                                    //放进门中的对应容器位置中
                                    MagicRuleItem.gCurrFood.transform.localScale = Vector3.one;
                                    MagicRuleItem.gCurrFood.transform.SetParent(goGo.transform, false);
                                    MagicRuleItem.gCurrFood.transform.localPosition = new Vector3(0, 0, 0);
                                    gCurrFood = null;
                                }
                            }

                        }

                    }
                }
            }

        }


    }
    /// <summary>
    /// Renames a slot by side: 8 for upper-side slots, 9 for others.
    /// </summary>
    private void changeEventId(GameObject target)
    {
        if (target.transform.parent.name == "goodsContain")
        {
            target.name = "goods_" + 8;
        }
        else
        {
            target.name = "goods_" + 9;
        }
    }


}
