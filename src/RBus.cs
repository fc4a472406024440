/*
 * Builds a vehicle's wheels and drives it in a straight line to a target, spinning the wheels as
 * it goes. Init stores the target, then InitCar picks wheel offsets from the GameObject's name and
 * creates two wheel images. For the bus, InitCar also adds a hidden outline with ROutline and a
 * collider. CarEnter then moves the vehicle every 0.01 s until it is within one step of the
 * target, sets carStop and notifies the controller's RS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 汽车、车和车货车
/// </summary>
public class RBus : MonoBehaviour
{
    /// <summary>
    /// InitCar fills these with the first and second wheel it creates, and CarEnter spins both, so
    /// InitCar must run before the coroutine starts.
    /// </summary>
    private Image wheel0 { get; set; }
    private Image wheel1 { get; set; }

    private Vector3 target = Vector3.zero;
    /// <summary>
    /// 车是否停止了
    /// </summary>
    public bool carStop = false;


    /// <summary>
    /// 设置车的移动目标
    /// </summary>
    /// <param name="_tar">目标位置</param>
    public void Init(Vector3 _tar)
    {
        target = _tar;
        InitCar();
    }

    //车的初始化
    private void InitCar()
    {
        string _name = gameObject.name;
        Vector3[] ps = null;
        // Each known name gives two local wheel positions, and the first one becomes wheel0.
        switch (_name)
        {
            case "car2":
                ps = new Vector3[] { new Vector3(-96f, -50, 0), new Vector3(96, -50, 0) };
                break;
            case "car":
                ps = new Vector3[] { new Vector3(-79f, -60, 0), new Vector3(84.5f, -60, 0) };
                break;
            case "kimibus":
                ps = new Vector3[] { new Vector3(178, -77, 0), new Vector3(-166, -77, 0) };
                break;
            case "car1":
                ps = new Vector3[] { new Vector3(84, -63, 0), new Vector3(-78f, -63, 0) };
                break;
            default:
                break;
        }

        for (int m = 0; m < ps.Length; m++)
        {
            Image img = UguiMaker.newImage("wheel", this.transform, "rectangularfeature_sprite", "wheel", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, this.transform, "wheel", ps[m], Vector3.one);
            img.SetNativeSize();
            if (m == 0)
            {
                wheel0 = img;
            }
            else
            {
                wheel1 = img;
            }
        }

        //如果是巴士，添加巴士的外部轮廓图
        if (_name == "kimibus")
        {
            Image img = UguiMaker.newImage("kimibusout", this.transform, "rectangularfeature_sprite", "kimibusout", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, this.transform, "kimibusout", Vector3.zero, Vector3.one);

            BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
            boxCollider.center = Vector3.zero;
            RectTransform rt = GetComponent<RectTransform>();
            boxCollider.size = rt.sizeDelta;

            // The outline starts hidden because ROutline's blink toggles it an odd number of
            // times, which leaves it shown.
            img.enabled = false;
            img.transform.parent.gameObject.layer = 11;

            img.gameObject.AddComponent<ROutline>();
        }

        StartCoroutine(CarEnter());
    }

    private IEnumerator CarEnter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        Vector3 init = this.transform.localPosition;
        Vector3 dir = Vector3.Normalize(target - init);
        Transform wh0 = wheel0.transform;
        Transform wh1 = wheel1.transform;
        Vector3 wh = Vector3.zero;
        // Random.Range with int arguments excludes the upper bound, so 101–1000 mod 5 gives 0–4
        // and speed is 10 to 14 units per step; the wheels turn three times that many degrees per
        // step.
        float speed = Random.Range(101, 1001) % 5 + 10;
        float rtSpeed = speed * 3;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while (true)
        {
            // The loop stops once the remaining distance fits in one step and never snaps to the
            // target, so the car can halt short: moving from x 0 to 100 at speed 12, it ends at
            // 96. If the start already equals the target, the direction is zero and the loop ends
            // at once.
            if(Vector3.Distance(init,target) <= dir.magnitude * speed)
            {
                break;
            }
            wh.z -= rtSpeed;
            wh0.localEulerAngles = wh;
            wh1.localEulerAngles = wh;
            init = init + dir * speed;
            this.transform.localPosition = init;
            yield return wf;
        }

        // carStop is set before the controller is told that a car has stopped.
        carStop = true;
        RectangularFeatureCtrl.gInstanse.RS.CarsStop();
    }
}
