/*
 * Builds and animates one rule item: a door frame with a rotor, set mirror-wise by isShun, plus an
 * empty anchor for the guide hand. It also holds a short scale-and-move tween, a stepped rotation,
 * and a renaming helper. init reads isShun, so that field must be set before init runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class MagicRuleItem : MonoBehaviour
{
    private Image door { get; set; }
    public GameObject doorcase { get; set; }
    public GameObject goodsContain2 { get; set; }

    public List<GameObject> goos { get; set; }

    public static GameObject gCurrFood2 { get; set; }

    private int index { get; set; }
    private List<int> goods { get; set; }
    private int start { get; set; }
    private bool isShun { get; set; }
    private bool isHide { get; set; }
    private float itemSpace { get; set; }
    /// <summary>
    /// isShun leaves the door at 0 degrees and turns the rotor to 180; otherwise the two angles
    /// swap.
    /// </summary>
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

        if (!isShun)
        {
            angel = 180;
            angel2 = 0;
        }
        door.transform.localEulerAngles = new Vector3(0, 0, angel);
        rotor.transform.localEulerAngles = new Vector3(0, 0, angel2);


        // An empty object whose position the controller uses to point the guide hand at this item.
        handItem = UguiMaker.newGameObject("handItem", doorcase.transform);


    }
    /// <summary>
    /// Tweens over 0.5 s to 1.4 scale and local position (0, 200).
    /// </summary>
    public void showAnim()
    {
        transform.DOScale(1.4f, 0.5f);
        transform.DOLocalMove(new Vector3(0, 200, 0), 0.5f);
    }

    /// <summary>
    /// Ten steps of 10 degrees, 0.05 s apart, turn the frame to 100 degrees in about 0.5 s; a
    /// hidden item stays at 0 on every step.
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

    /// <summary>
    /// Renames by the parent's name: under goodsContain the piece becomes goods_8, anywhere else
    /// goods_9.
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
