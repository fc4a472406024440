/*
 * Drives one animal: Init wires its idle and push Spine poses, then PushEnter slides it right and
 * Stand switches it to the idle pose. LeaveOut switches back to pushing, and PushOut slides it
 * right again, sets isLeaveOut and reports to the round controller that exists, PushWheelF first,
 * otherwise PushWheelS. The face methods play a pose on the idle animal, two of them with a sound
 * named after it.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

public class WAnimalObjectCtrl : MonoBehaviour
{
    //animation object
    [HideInInspector]
    public bool isStand;

    [HideInInspector]
    public bool isLeaveOut;

    private AnimalIdle animal_idle { get; set; }
    private AnimalPush animal_push { get; set; }

    private SoundManager soundMgr { get; set; }

    public void Init(int _wheelIndex=0,float pushDis=1000,float sp=7)
    {
        // Expects at least two SkeletonGraphic children: the first becomes the idle pose and the
        // second the push pose, so their hierarchy order matters. Raycasts are turned off on both.
        SkeletonGraphic[] skg = transform.GetComponentsInChildren<SkeletonGraphic>();
        skg[0].raycastTarget = false;
        skg[1].raycastTarget = false;
        
        animal_idle = skg[0].GetComponent<AnimalIdle>();
        if (animal_idle == null)
        {
            animal_idle = skg[0].gameObject.AddComponent<AnimalIdle>();
        }
        animal_idle.Init(_wheelIndex);

        animal_push = skg[1].GetComponent<AnimalPush>();
        if (animal_push == null)
        {
            animal_push = skg[1].gameObject.AddComponent<AnimalPush>();
        }
        animal_push.Init(_wheelIndex);

        // Starts in the push pose while it moves in.
        animal_idle.gameObject.SetActive(false);
        animal_push.gameObject.SetActive(true);

        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
        StartCoroutine(PushEnter(pushDis,sp));
    }

    

    #region 动画控制方法

    /// <summary>
    /// 动物推车动画
    /// </summary>
    public void PlayAniamtion_Push()
    {       
        animal_push.PlayPushAnimation();
        
    }

    /// <summary>
    /// 动物旁白动画
    /// </summary>
    public void PlayAniamtion_Idle()
    {
        animal_idle.PlayFace_idle();
    }

    /// <summary>
    /// 动物旁白-对方块
    /// </summary>
    public void PlayAniamtion_Faceyes()
    {
        // The sound name is the idle object's name plus yes, so each animal needs its own clips.
        string animalName = animal_idle.name;
        soundMgr.PlayShort("pushwheel_sound", animalName + "yes", 1f);
        animal_idle.PlayFaceyes();
    }

    public void PlayAniamtion_Faceno()
    {
        string animalName = animal_idle.name;
        soundMgr.PlayShort("pushwheel_sound", animalName + "no", 1f);
        animal_idle.PlayFaceno();
    }

    public void PlayAniamtion_Facewalk()
    {
        animal_idle.PlayWalk();
    }

    #endregion

    #region move
    /// <summary>
    /// 站立
    /// </summary>
    private void Stand()
    {
        animal_push.gameObject.SetActive(false);
        animal_idle.gameObject.SetActive(true);
        PlayAniamtion_Idle();
        // isStand marks arrival; PWF, when present, is told to set up its UI.
        isStand = true;
        PushWheelF pwf = PushWheelCtrl.gInstanse.PWF;
        if (pwf != null)
        {
            pwf.UIInit();
        }
    }
    /// <summary>
    /// leave
    /// </summary>
    public void LeaveOut(float dis=990)
    {
        animal_push.gameObject.SetActive(true);
        animal_idle.gameObject.SetActive(false);
        PlayAniamtion_Push();
        WheelObjectRun wor = GetComponentInChildren<WheelObjectRun>();
        wor.Init(0);
        StartCoroutine(PushOut(dis));
    }

    //moveIn
    IEnumerator PushEnter(float pushDis=1000,float sp=4)
    {
        yield return new WaitForSeconds(0.1f);
        // Each step moves half of sp, so sp 7 gives 3.5 units about every 0.01 s. The distance
        // test comes before the step, so the animal stops less than one step short, and pushDis 0
        // ends at once.
        float speed = sp * 0.5f;
        Vector3 tempPos = transform.localPosition;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        Vector3 _targetPos = new Vector3(tempPos.x + pushDis, tempPos.y, 0);
        while (true)
        {
            if (Vector3.Distance(tempPos, _targetPos) < speed)
            {
                break;
            }
            tempPos.x += speed;
            transform.localPosition = tempPos;
            yield return wfs;

        }
        Stand();
    }
    //moveOut
    IEnumerator PushOut(float dis=989)
    {
        Debug.LogError("dis="+dis);
        // Fixed 3 units per step; here the step comes before the test, so with dis=990 it moves
        // about 330 steps and stops at the target.
        float speed = 6;
        speed *= 0.5f;
        Vector3 tempPos = transform.localPosition;
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        Vector3 _targetPos = new Vector3(tempPos.x + dis, tempPos.y, 0);
        while (true)
        {
            
            tempPos.x += speed;
            transform.localPosition = tempPos;
            if (Vector3.Distance(tempPos, _targetPos) < speed)
            {
                break;
            }
            yield return wfs;
        }
        // Set before the callback so CallBackFinish counts this animal as gone.
        isLeaveOut=true;
        //retrun from reset page
        PushWheelF pwf=PushWheelCtrl.gInstanse.PWF;
        if(pwf!=null)
        {
            pwf.CallBackFinish();
        }
        else
        {
            PushWheelS st=PushWheelCtrl.gInstanse.PWS;
            st.CallBackFinish();
        }
        
    }

    private void OnDisable()
    {
        // Because coroutines stop on disable, an interrupted move never reaches Stand or the
        // finish callback.
        StopAllCoroutines();
    }


    #endregion

}
