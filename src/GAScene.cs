/*
 * Runs the second stage, in which each animal from the first stage receives a hat if the gender
 * part of its name is man, and a bowknot otherwise. TInit collects the GAnimal components under
 * the parent, so this stage must be placed under the first one after its animals exist. It builds
 * one item per animal, plays the tip and then enables Update. Update uses the same press, drag and
 * release handling as the shoe stage and compares the item's kind with the animal's. On a match,
 * the item moves under the animal's parent and WearhatCtrl is called. FinishWearHat ends the stage
 * through GroomAnimalCtrl.CallBackFinish2 once every animal wears a hat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第二关:给穿好鞋子的动物戴帽子或蝴蝶结(男生戴帽子,女生戴蝴蝶结)
/// </summary>
public class GAScene : MonoBehaviour
{
    List<GAnimal> mAnimals = new List<GAnimal>();
    Transform mHatParent;
    GHatBowknot mSelect;
    Vector3 m_offset = Vector3.zero;
    bool m_update = false;

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        //第一关的动物(第二关放在第一关下面)
        mAnimals.AddRange(transform.parent.GetComponentsInChildren<GAnimal>());

        //帽子名:种类_hat/bowknot_性别
        mHatParent = UguiMaker.newGameObject("hats", transform).transform;
        mHatParent.gameObject.AddComponent<GCostume>();
        // There is one slot per collected animal, so the number of items follows how many GAnimal
        // components were found.
        List<Vector3> poss = Common.BreakRank(Common.PosSortByWidth(900, mAnimals.Count, -310));
        for (int i = 0; i < mAnimals.Count; i++)
        {
            string[] parts = mAnimals[i].name.Split('_');
            // For animal_tiger_man this gives tiger_hat_man, and for animal_hen_woman it gives
            // hen_bowknot_woman. The kind ends up at index 0, which is what the drop check
            // compares.
            string hat_name = parts[1] + (parts[2] == "man" ? "_hat_" : "_bowknot_") + parts[2];
            Image img = UguiMaker.newImage(hat_name, mHatParent, "groomanimal_sprite", hat_name, false, LoadResourcesEnum.Ab);
            img.rectTransform.sizeDelta = new Vector2(140, 110);
            img.transform.localPosition = poss[i];
            img.transform.localScale = Vector3.zero;
            img.gameObject.AddComponent<GHatBowknot>().Init();
        }

        yield return new WaitForSeconds(0.5f);
        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-6" + ApkInfo.GetTipsLastName());
        m_update = true;
    }

    void Update()
    {
        if (!m_update) return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            foreach (RaycastHit h in Common.getMouseRayHits())
            {
                GHatBowknot s = h.collider.GetComponent<GHatBowknot>();
                if (s != null && h.collider.enabled)
                {
                    mSelect = s;
                    break;
                }
            }
            if (mSelect != null)
            {
                GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("select", 0.8f);
                mSelect.transform.SetAsLastSibling();
                m_offset = mSelect.transform.localPosition - Common.getMouseLocalPos(mHatParent);
            }
        }
        else if (Input.GetMouseButton(0) && mSelect != null)
        {
            mSelect.transform.localPosition = Common.getMouseLocalPos(mHatParent) + m_offset;
        }
        else if (Input.GetMouseButtonUp(0) && mSelect != null)
        {
            GAnimal animal = null;
            foreach (RaycastHit h in Common.getMouseRayHits())
            {
                animal = h.collider.GetComponent<GAnimal>();
                if (animal != null) break;
            }
            GHatBowknot hat = mSelect;
            mSelect = null;
            // Unlike the shoe stage, a drop on empty space or on an animal that already wears a
            // hat plays the ErrorBack sound as the item returns.
            if (animal == null || animal.isWearHat)
            {
                GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("ErrorBack", 0.8f);
                hat.BackCtrl();
            }
            else if (hat.name.Split('_')[0] == animal.name.Split('_')[1])
            {
                GlobalParam.AddQuesCorrect();
                //戴到动物头上,跟着骨骼走
                hat.transform.SetParent(animal.transform.parent);
                animal.WearhatCtrl(hat.transform);
            }
            else
            {
                GlobalParam.AddQuesError();
                // Here Play_Defeated receives the item name, while the shoe stage calls it with no
                // argument.
                animal.Play_Defeated(hat.name);
                GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("ErrorBack", 0.8f);
                hat.BackCtrl();
            }
        }
    }

    /// <summary>
    /// 动物戴好帽子后的回调,全部戴好则过关
    /// </summary>
    public void FinishWearHat()
    {
        for (int i = 0; i < mAnimals.Count; i++)
        {
            // Returns while any animal is still bareheaded, so only the last correct drop ends the
            // stage.
            if (!mAnimals[i].isWearHat) return;
        }
        m_update = false;
        StartCoroutine(TFinish());
    }

    IEnumerator TFinish()
    {
        yield return new WaitForSeconds(3f);
        GroomAnimalCtrl.gInstanse.CallBackFinish2();
    }
}
