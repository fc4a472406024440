/*
 * Runs the first stage, in which the child drags each shoe onto the animal of the same kind. Init
 * starts TInit, which builds four animals in a row and one shoe per animal at positions reordered
 * by Common.BreakRank. TInit then plays the spoken tip, and only after that does it enable Update.
 * Update handles the drag: a press picks the GShoes under the pointer, a held button moves it, and
 * a release checks for the GAnimal underneath. FinishWearShoes is the callback after an animal
 * puts on its shoes; once every animal wears shoes it stops input and, three seconds later, calls
 * GroomAnimalCtrl.CallBackFinish1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第一关:给动物穿鞋子,把鞋子拖到对应的动物身上
/// </summary>
public class GAFScene : MonoBehaviour
{
    //动物名:animal_种类_性别
    public static string[] gAnimalNames = new string[] { "animal_hen_woman", "animal_bear_man", "animal_sheep_woman", "animal_tiger_man" };

    List<GAnimal> mAnimals = new List<GAnimal>();
    Transform mShoesParent;
    /// <summary>
    /// This is the shoe being dragged, or null when nothing is held.
    /// </summary>
    GShoes mSelect;
    /// <summary>
    /// Shoe position minus pointer position at the moment of the press. Keeping this gap stops the
    /// shoe from snapping its centre to the pointer.
    /// </summary>
    Vector3 m_offset = Vector3.zero;
    /// <summary>
    /// Stays false while TInit builds the scene and is set back to false once all shoes are on, so
    /// Update ignores input at those times.
    /// </summary>
    bool m_update = false;

    public void Init()
    {
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        //动物
        Transform animals = UguiMaker.newGameObject("animals", transform).transform;
        List<Vector3> poss = Common.PosSortByWidth(1100, gAnimalNames.Length, -60);
        for (int i = 0; i < gAnimalNames.Length; i++)
        {
            GameObject p = UguiMaker.newGameObject("animal" + i, animals);
            p.transform.localPosition = poss[i];
            p.transform.localScale = Vector3.zero;
            // The prefab is chosen by the kind segment of the name; for example,
            // "animal_bear_man".Split('_')[1] gives "bear".
            GameObject go = ResManager.GetPrefab("groomanimal_prefab", gAnimalNames[i].Split('_')[1]);
            UguiMaker.InitGameObj(go, p.transform, gAnimalNames[i], Vector3.zero, Vector3.one);
            BoxCollider bc = go.GetComponent<BoxCollider>();
            if (bc == null) bc = go.AddComponent<BoxCollider>();
            // A size of 320 with the centre at y 160 makes the box span y 0 to 320 in local space.
            // The release raycast has to hit this box.
            bc.size = new Vector3(220, 320, 1);
            bc.center = new Vector3(0, 160, 0);
            GAnimal animal = go.AddComponent<GAnimal>();
            animal.Init();
            mAnimals.Add(animal);
        }

        //鞋架:鞋子名 shoes_shoes_种类
        mShoesParent = UguiMaker.newGameObject("shoes", transform).transform;
        mShoesParent.gameObject.AddComponent<GCostume>();
        List<Vector3> poss_shoes = Common.BreakRank(Common.PosSortByWidth(900, gAnimalNames.Length, -310));
        for (int i = 0; i < gAnimalNames.Length; i++)
        {
            string kind = gAnimalNames[i].Split('_')[1];
            // The name format shoes_shoes_kind puts the kind at index 2 after splitting. On
            // release, that part is compared with index 1 of the animal's name.
            Image img = UguiMaker.newImage("shoes_shoes_" + kind, mShoesParent, "groomanimal_sprite", "shoes_" + kind, false, LoadResourcesEnum.Ab);
            img.rectTransform.sizeDelta = new Vector2(150, 100);
            img.transform.localPosition = poss_shoes[i];
            img.transform.localScale = Vector3.zero;
            img.gameObject.AddComponent<BoxCollider>().size = new Vector3(150, 100, 1);
            img.gameObject.AddComponent<GShoes>().Init();
        }

        yield return new WaitForSeconds(0.5f);
        GroomAnimalCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-1-3-1" + ApkInfo.GetTipsLastName());
        m_update = true;
    }

    void Update()
    {
        if (!m_update) return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            // The first hit that carries a GShoes wins, and other colliders along the ray are
            // ignored.
            foreach (RaycastHit h in Common.getMouseRayHits())
            {
                GShoes s = h.collider.GetComponent<GShoes>();
                if (s != null)
                {
                    mSelect = s;
                    break;
                }
            }
            if (mSelect != null)
            {
                GroomAnimalCtrl.gInstanse.mSound.PlayShortDefaultAb("select", 0.8f);
                // Making the shoe the last sibling draws it above the other shoes while it is
                // dragged.
                mSelect.transform.SetAsLastSibling();
                m_offset = mSelect.transform.localPosition - Common.getMouseLocalPos(mShoesParent);
            }
        }
        else if (Input.GetMouseButton(0) && mSelect != null)
        {
            mSelect.transform.localPosition = Common.getMouseLocalPos(mShoesParent) + m_offset;
        }
        else if (Input.GetMouseButtonUp(0) && mSelect != null)
        {
            GAnimal animal = null;
            foreach (RaycastHit h in Common.getMouseRayHits())
            {
                animal = h.collider.GetComponent<GAnimal>();
                if (animal != null) break;
            }
            GShoes shoes = mSelect;
            mSelect = null;
            // A drop on empty space, or on an animal that already wears shoes, sends the shoe back
            // without counting an error.
            if (animal == null || animal.isWearShoes)
            {
                shoes.BackCtrl();
            }
            else if (shoes.name.Split('_')[2] == animal.name.Split('_')[1])
            {
                // The kinds match, for example shoes_shoes_bear dropped on animal_bear_man. This
                // counts a correct answer, hides the shoe, passes its name to the animal and then
                // destroys the shoe.
                GlobalParam.AddQuesCorrect();
                shoes.gameObject.SetActive(false);
                animal.WearShoesCtrl(shoes.name);
                Destroy(shoes.gameObject);
            }
            else
            {
                // A wrong kind counts an error, plays the animal's defeated reaction and returns
                // the shoe.
                GlobalParam.AddQuesError();
                animal.Play_Defeated();
                shoes.BackCtrl();
            }
        }
    }

    /// <summary>
    /// 动物穿好鞋子后的回调,全部穿好进入第二关
    /// </summary>
    public void FinishWearShoes()
    {
        // Returns early while any animal still lacks shoes, so only the drop that completes the
        // set goes on.
        for (int i = 0; i < mAnimals.Count; i++)
        {
            if (!mAnimals[i].isWearShoes) return;
        }
        m_update = false;
        StartCoroutine(TFinish());
    }

    IEnumerator TFinish()
    {
        yield return new WaitForSeconds(3f);
        GroomAnimalCtrl.gInstanse.CallBackFinish1();
    }
}
