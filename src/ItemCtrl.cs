/*
 * Makes a UI item bounce endlessly and then rescale. JumpCtrl finds the SkeletonGraphic on the
 * object named skg, which is stored in a static shared by every instance, and then starts Jump.
 * Jump places the item from the given position, picks a random peak and loops with no end: each
 * cycle plays the skeleton's Jump animation and a sound, eases the item up while rotating it,
 * switches to Idle and eases it back down. CtrlScale stops that loop and starts Scale, which waits
 * 0.1 s and then eases localScale from its current value to tarScale.
 */
using UnityEngine;
using System.Collections;
using System;
using Spine.Unity;
using UnityEngine.UI;

public class ItemCtrl : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initScale =  Vector3.zero;
    [HideInInspector]
    public Vector3 tarScale = Vector3.zero;
    static float step = 0;
    SoundManager soundMgr { get; set; }
    /// <summary>
    /// Static, so it is found once and then reused by every item that calls JumpCtrl.
    /// </summary>
    static SkeletonGraphic skg_bed { get; set; }
    /// <summary>
    /// 食物跳动控制
    /// </summary>
    /// <param name="_back">进嘴后的位置</param>
    public void JumpCtrl(Vector3? _back)
    {
        if (skg_bed == null)
        {
            skg_bed = GameObject.Find("skg").GetComponent<SkeletonGraphic>();
        }
        // _back must hold a value, because Jump reads _back.Value.
        StartCoroutine(Jump(_back));
    }

    IEnumerator Jump(Vector3? _back = null)
    {
        if (soundMgr == null)
        {
            soundMgr = this.gameObject.AddComponent<SoundManager>();
        }

        float minY = 0;//最低点
        float maxY = 0;//最高点
            Vector3 initPos = _back.Value;
            // A zero y picks a start derived from x. Beyond ±140 the item is pulled 30 toward the
            // centre at y 60, so x=200 becomes (170,60). Otherwise it sits at (x,70).
            if (initPos.y==0)
            {
                if (initPos.x>140||initPos.x<-140)
                {
                    if (initPos.x>140)
                    {
                        transform.localPosition = new Vector3(initPos.x - 30,60, 0);
                    }
                    if (initPos.x<-140)
                    {
                        transform.localPosition = new Vector3(initPos.x + 30, 60, 0);
                    }
                }
                else
                {
                    Vector3  temp = new Vector3(initPos.x, 70, 0);
                    transform.localPosition = temp;
                }
                minY = transform.localPosition.y;
            }
            else
            {
                // A non-zero y puts the item exactly at _back, but the bounce floor is still 70,
                // so the first fall lands at y 70.
                Vector3 temp = _back.Value;
                this.transform.localPosition = temp;
                temp.y = 70;
                minY = temp.y;
            }
        WaitForSeconds wf = new WaitForSeconds(0.0001f);
        // The int overload of Random.Range excludes its maximum, so the peak is 180 to 249 above
        // minY.
        maxY = UnityEngine.Random.Range(180, 250) + minY;//随机跳动高度
        Vector3 targetPos = new Vector3(transform.localPosition.x, maxY, 0);//目标位置
        Vector3 startpos = new Vector3(transform.localPosition.x, minY, 0);//起始位置
        float p = 0.0f;//插值
        float _flag = 1f;//角度方便
        Vector3 _angleUp = new Vector3(0, 0, 180f * _flag);//当物体向上时的角度
        Vector3 _angleDown = new Vector3(0, 0, _flag * 360);//当物体向下时的角度
        Vector3 _pAngle = _angleDown;//保存角度
        //循环实现
         while (true)   
         {
             skg_bed.AnimationState.SetAnimation(0, "Jump", false);
             soundMgr.PlayShort("vegetableratio_sound", "Jump", 0.1f);
            //向上飞
             for (float i = 0; i <= 1f; i += 0.025f)
             {
                 // Each step lerps from the current position with p rising along a sine curve, so
                 // the motion eases out. The loop ends once y reaches the peak's integer value, or
                 // after at most 41 steps.
                 p = Mathf.Sin((Mathf.PI / 2 * i));
                 this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, targetPos, p);
                 this.transform.localEulerAngles = Vector3.Lerp(this.transform.localEulerAngles, _angleUp, p);
                 if (Mathf.Ceil(this.transform.localPosition.y) >= (int)targetPos.y)
                 {
                     break;
                 }
                 yield return wf;
                 if ((int)(this.transform.localPosition.y) == (int)targetPos.y)
                 {
                     break;
                 }
             }
            //向下飞
             skg_bed.AnimationState.SetAnimation(0, "Idle", false);
             // The fall uses a finer 0.01 step, at most 101 iterations, and ends when the integer
             // y matches the floor.
             for (float i = 0; i <= 1f; i += 0.01f)
             {
                 p = Mathf.Sin((Mathf.PI / 2 * i));
                 this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, startpos, p);
                 this.transform.localEulerAngles = Vector3.Lerp(this.transform.localEulerAngles, _angleDown, p);
                 if ((int)(this.transform.localPosition.y) == (int)startpos.y)
                 {
                     break;
                 }
                 yield return wf;
                 if ((int)(this.transform.localPosition.y) == (int)startpos.y)
                 {
                     break; ;
                 }
             }
             // _angleUp was built once while _flag was 1 and stays at 180. Only _angleDown
             // alternates, 360 on one cycle and 0 on the next, so the fall's target rotation flips
             // every bounce.
             _flag = -_flag;
             if (_flag < 0)
             {
                 _angleDown = new Vector3(0, 0, 0);
             }
             else
             {
                 _angleDown = _pAngle;
             }
        }
    }

    /// <summary>
    /// 食物被吃掉的大小控制
    /// </summary>
    public void CtrlScale() 
    {
        // Ending the endless Jump loop first keeps it from fighting the scale. The caller must set
        // tarScale, which otherwise stays zero.
        StopAllCoroutines();
        this.initScale = this.transform.localScale;
        StartCoroutine(Scale());
    }

    IEnumerator Scale() 
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0.0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // i runs 0, 0.08 … 0.96, thirteen steps 0.01 s apart, so the last p is sin(0.48π) ≈ 0.998
        // and the final scale is very close to tarScale.
        for (float i = 0; i <= 1f; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2 * i));
            this.transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
    }
}
