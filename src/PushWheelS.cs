/*
 * Builds one push-the-wheel round: a background, a sound manager, a UICtrl child carrying
 * SPwUICtrl, and a parent holding four animals, one per wheel number. Init picks ascending or
 * descending numbering (orderSort), plays the matching spoken tip and passes the same order to
 * SPwUICtrl, then TInit spawns the animals. When the puzzle is solved the UI calls AnimalLeave,
 * each animal pushes off screen and calls CallBackFinish. Once all have left, the first round is
 * torn down and rebuilt with the opposite order, and the second round reports to PushWheelCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PushWheelS : MonoBehaviour
{
    /// <summary>
    /// 0 or 1; 1 reverses the numbering of both the animals and the answer boxes. It is kept across
    /// rounds so the second round can flip it.
    /// </summary>
    private int orderSort;
    public List<Vector3> posList = new List<Vector3>();
    /// <summary>
    /// CallBackFinish clears this before rebuilding, which makes Init flip orderSort instead of
    /// drawing it again.
    /// </summary>
    private bool isFirst = true;

    private RawImage bg { get; set; }

    public PWUICtrl mPwUICtrl { get; set; }

    public SoundManager soundMgr { get; set; }

    public void Init()
    {
        if (bg == null)
        {
            // Only built on the first Init; the rebuild in CallBackFinish spares the first child
            // of this object.
            bg = UguiMaker.newRawImage("bg", transform, "pushwheel_texture", "bg2");
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
        }
        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
        Vector3 pos = new Vector3(-1000, 350, 0);
        for (int i = 0; i < 4; i++)
        {
            // Rows step down 170 from y=350, giving y = 180, 10, -160, -330; each Init call
            // appends four more entries.
            pos.y -= 170;
            posList.Add(pos);
        }


        GameObject UICtrl = UguiMaker.newGameObject("UICtrl", transform);
        UguiMaker.InitGameObj(UICtrl, transform, "UICtrl", Vector3.zero, Vector3.one);
        SPwUICtrl spuic = UICtrl.AddComponent<SPwUICtrl>();

        if (isFirst)
        {
            // The upper bound of Range is exclusive, so the remainder is 0 or 1 with near-even
            // odds.
            orderSort = UnityEngine.Random.Range(0, 1010) % 2;
        }
        else
        {
            //is not first times,and the orderSort must be different
            if (orderSort == 0)
            {
                orderSort = 1;
            }
            else
            {
                orderSort = 0;
            }
        }
        if (orderSort == 1)
        {
            soundMgr.PlayTip("pushwheel_sound", "game-tips3-3-2-2" + ApkInfo.GetTipsLastName(), 1,true);
    }
        else
        {
            soundMgr.PlayTip("pushwheel_sound", "game-tips3-3-2-3" + ApkInfo.GetTipsLastName(), 1,true);
    }
        // SPwUICtrl gets the same order value, so the box numbering matches the wheel numbers
        // given to the animals.
        spuic.Init(orderSort);
        StartCoroutine(TInit());
    }

    public void AnimalLeave()
    {
        StartCoroutine(AnimalLeaveScene());
    }



    /// <summary>
    /// 动物出局
    /// </summary>
    /// <returns></returns>
    private IEnumerator AnimalLeaveScene()
    {
        yield return new WaitForSeconds(0.1f);
        // Every animal is sent past the right edge; each one calls CallBackFinish when it gets
        // there.
        Transform allPar = transform.Find("allAnimalParent");
        WAnimalObjectCtrl[] waocs = allPar.GetComponentsInChildren<WAnimalObjectCtrl>();
        for (int i = 0; i < waocs.Length; i++)
        {
            waocs[i].LeaveOut(Common.gWidth + 250);
        }
    }

    public IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        List<int> wheelIndex = new List<int>() { 1, 2, 3, 4 };
        GameObject allAnimalParent = UguiMaker.newGameObject("allAnimalParent", transform);
        allAnimalParent = UguiMaker.InitGameObj(allAnimalParent, transform, "allAnimalParent", new Vector3(-44, 0, 0), Vector3.one);

        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        int animalNumber = 4;
        GameObject animal = null;
        int index = UnityEngine.Random.Range(0, 1000) % 4;
        string animalName = string.Empty;
        GameObject animalP = null;
        Vector3 initPos = new Vector3(-1000, 350, 0);
        int orderNum = 0;
        for (int i = 0; i < animalNumber; i++)
        {
            animalName = ((PushWheel_AnimalNameEnum)i).ToString();
            if (orderSort == 1)
            {
                // With orderSort 1 the first enum animal gets wheel 4, the second wheel 3, and so
                // on; otherwise animal i gets wheel i+1. The holder is named after that wheel
                // number.
                orderNum = (3 - i);
            }
            else
            {
                orderNum = (i);
            }

            animalP = UguiMaker.newGameObject(wheelIndex[orderNum].ToString(), allAnimalParent.transform);
            UguiMaker.InitGameObj(animalP, allAnimalParent.transform, wheelIndex[orderNum].ToString(), Vector3.zero, Vector3.one);
            // Same steps as posList: the four animals sit at y = 180, 10, -160, -330.
            initPos.y -= 170;

            //idle
            animal = ResManager.GetPrefab("pushwheel_prefab", animalName);
            // Idle must be created before push: WAnimalObjectCtrl.Init takes the first
            // SkeletonGraphic found as idle and the second as push.
            UguiMaker.InitGameObj(animal, animalP.transform, animalName, initPos, Vector3.one);
            yield return wfs;

            //push
            animal = ResManager.GetPrefab("pushwheel_prefab", animalName + "_push");
            UguiMaker.InitGameObj(animal, animalP.transform, animalName + "_push", initPos, Vector3.one);

            //shadow
            Image shadow = UguiMaker.newImage("shadow", animalP.transform, "pushwheel_sprite", "shadow");
            UguiMaker.InitGameObj(shadow.gameObject, animalP.transform, "shadow", initPos, Vector3.one);
            // The shadow goes first so it draws behind both animal poses.
            shadow.rectTransform.SetAsFirstSibling();

            WAnimalObjectCtrl wao = animalP.GetComponent<WAnimalObjectCtrl>();
            if (wao == null)
            {
                wao = animalP.AddComponent<WAnimalObjectCtrl>();
            }
            // A push distance of 0 makes PushEnter stop at once and switch the animal to standing.
            wao.Init(wheelIndex[orderNum], 0, 4);

            yield return wfs;

        }
    }

    public void CallBackFinish()
    {
        Transform allParent = this.transform.Find("allAnimalParent");
        WAnimalObjectCtrl[] waos = allParent.GetComponentsInChildren<WAnimalObjectCtrl>();
        for (int i = 0; i < waos.Length; i++)
        {
            // Each animal calls this as it finishes leaving; only the call that finds every animal
            // gone continues.
            if (!waos[i].isLeaveOut)
            {
                return;
            }
        }

        if (isFirst)
        {
            isFirst = false;
            // Starts at index 1 so the first child is kept while the other children are destroyed
            // before Init builds the next round.
            for (int i = 1; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            Init();
        }
        else
        {
            // Second round finished: control goes back to PushWheelCtrl.
            PushWheelCtrl.gInstanse.CallBackFinish2();
        }



    }
}
