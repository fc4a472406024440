/*
 * Drives the first level in two rounds on one object: two animals while isFirst is true, then
 * four. Init adds the background once and starts TInit, which builds each animal under
 * allAnimalParent and plays the tip list. UIInit, once every animal reports isStand, finds the
 * animals with the largest and smallest wheel number and hands their positions to a new PWUICtrl.
 * CallBackFinish, once every animal reports isLeaveOut, either clears the stage and reruns Init
 * for the four-animal round or tells PushWheelCtrl the level is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PushWheelF : MonoBehaviour
{
    RawImage bg { get; set; }

    public PWUICtrl mPwUICtrl { get; set; }

    public SoundManager soundMgr { get; set; }

    /// <summary>
    /// Also read by PWUICtrl to place its slot column; it turns false when the first round ends.
    /// </summary>
    public bool isFirst = true;
    public void Init()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "pushwheel_texture", "bg1", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
        }
        StartCoroutine(TInit());
    }

    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();

        }
        // Wheel numbers 1 to 4 pass through Common.BreakRank and are taken from the front, one per
        // animal. Each animal in a round gets a different number, and the first round uses only
        // two of them.
        List<int> wheelIndex = new List<int>() { 1, 2, 3, 4 };
        wheelIndex = Common.BreakRank(wheelIndex);
        GameObject allAnimalParent = UguiMaker.newGameObject("allAnimalParent", transform);
        allAnimalParent = UguiMaker.InitGameObj(allAnimalParent, transform, "allAnimalParent", Vector3.zero, Vector3.one);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        int animalNumber = 2;
        if (!isFirst)
        {
            animalNumber = 4;
        }
        GameObject animal = null;
        int index = Random.Range(0, 1000) % 4;
        string animalName = string.Empty;
        GameObject animalP = null;
        // Each animal is placed 170 units below the previous one. The first round's two animals
        // stand at y 80 and -90, and the second round's four at y 180, 10, -160 and -330.
        Vector3 initPos = new Vector3(-1000, 350, 0);
        if (isFirst)
        {
            initPos = new Vector3(-1000, 250, 0);
        }
        for (int i = 0; i < animalNumber; ++i)
        {
            // The animal prefab name comes from the enum value at the loop index, and its pushing
            // pose uses the same name plus _push.
            animalName = ((PushWheel_AnimalNameEnum)i).ToString();
            // The parent is named after the wheel number; UIInit later parses these names back to
            // integers.
            animalP = UguiMaker.newGameObject(wheelIndex[0].ToString(), allAnimalParent.transform);
            UguiMaker.InitGameObj(animalP, allAnimalParent.transform, wheelIndex[0].ToString(), Vector3.zero, Vector3.one);
            initPos.y -= 170;
            animal = ResManager.GetPrefab("pushwheel_prefab", animalName);
            UguiMaker.InitGameObj(animal, animalP.transform, animalName, initPos, Vector3.one);
            yield return wfs;
            animal = ResManager.GetPrefab("pushwheel_prefab", animalName + "_push");
            UguiMaker.InitGameObj(animal, animalP.transform, animalName + "_push", initPos, Vector3.one);


            Image shadow = UguiMaker.newImage("shadow", animalP.transform, "pushwheel_sprite", "shadow", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject, animalP.transform, "shadow", initPos, Vector3.one);
            // Moved to first sibling so the shadow draws behind the two animal images.
            shadow.rectTransform.SetAsFirstSibling();


            WAnimalObjectCtrl wao = animalP.GetComponent<WAnimalObjectCtrl>();
            if (wao == null)
            {
                wao = animalP.AddComponent<WAnimalObjectCtrl>();
            }
            wao.Init(wheelIndex[0], 1000, 7f);
            wheelIndex.RemoveAt(0);
            yield return wfs;

        }
        yield return new WaitForSeconds(1f);

        soundMgr.PlayTipList(new List<string>{"pushwheel_sound","pushwheel_sound","pushwheel_sound"},
           new List<string>{"game-tips3-3-2-1"+ApkInfo.GetTipsLastName(),
            "game-tips3-3-2-6"+ApkInfo.GetTipsLastName(),
            "game-tips3-3-2-5-1"+ApkInfo.GetTipsLastName()}, true);


    }
    /// <summary>
    /// 动物排序好之后加载选花瓣及摆动花朵的栏目
    /// </summary>
    public void UIInit()
    {
        // Returns early until every animal stands, so calls made before that do nothing.
        Transform temp = transform.Find("allAnimalParent");
        WAnimalObjectCtrl[] wAO = temp.GetComponentsInChildren<WAnimalObjectCtrl>();
        for (int i = 0; i < wAO.Length; ++i)
        {
            if (!wAO[i].isStand)
            {
                return;
            }
        }
        // Scans the current sibling order for the largest and smallest wheel numbers and keeps
        // their child positions. For names 3, 1, 4, 2, the largest (4) is at position 2 and the
        // smallest (1) at position 1, giving Init(4, 1, 2). Both positions start at 0 with child
        // 0's number, so an extreme held by child 0 keeps position 0.
        int maxOrder = 0;
        string tempName = temp.GetChild(0).name;
        maxOrder = int.Parse(tempName);
        int largeIndex = maxOrder;
        int littleIndex = maxOrder;
        int largeOrder = 0;
        int littleOrder = 0;
        for (int i = 0; i < temp.childCount; ++i)
        {
            tempName = temp.GetChild(i).name;
            maxOrder = int.Parse(tempName);
            if (largeIndex < maxOrder)
            {
                largeIndex = maxOrder;
                largeOrder = i;
            }
            if (littleIndex > maxOrder)
            {
                littleIndex = maxOrder;
                littleOrder = i;
            }
        }
        if (mPwUICtrl == null)
        {
            GameObject go = UguiMaker.newGameObject("UICtrl", transform);
            PWUICtrl pwuic = go.GetComponent<PWUICtrl>();
            if (pwuic == null)
            {
                int count = temp.childCount;
                pwuic = go.AddComponent<PWUICtrl>();
                // The count sets how many slots are built. littleOrder becomes the yellow slot
                // index and largeOrder the red one.
                pwuic.Init(count, littleOrder, largeOrder);
            }
        }
    }
    public void CallBackFinish()
    {
        // Does nothing until every animal has left.
        Transform temp = transform.Find("allAnimalParent");
        WAnimalObjectCtrl[] wAO = temp.GetComponentsInChildren<WAnimalObjectCtrl>();
        for (int i = 0; i < wAO.Length; ++i)
        {
            if (!wAO[i].isLeaveOut)
            {
                return;
            }
        }
        if (isFirst)
        {
            isFirst = false;
            // Child 0 is the background made first by Init, so it is kept and not recreated.
            // Destroy takes effect at the end of the frame, and TInit's first 0.1 s wait lets the
            // old allAnimalParent go before the new one is built and found by name.
            for (int i = 1; i < transform.childCount; ++i)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            Init();
        }
        else
        {
            // After the four-animal round, the scene controller moves on to level 2.
            PushWheelCtrl.gInstanse.CallBackFinish1();
        }
    }
}
