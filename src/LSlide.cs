/*
 * Builds and animates a slide scene in this order: Init, then TInit, then SlideEnter, then
 * InitAnimal. TInit creates a sibling container for the animals and a background image under this
 * object. SlideEnter eases this object to (-214,0) and then places three animals. InitAnimal needs
 * the animalParent that TInit creates, so calling it before Init leaves that container null.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LSlide : MonoBehaviour {

    private Transform animalParent { get; set; }
    private RectTransform rt { get; set; }
    private void OnEnable()
    {
        if(rt==null)
        {
            rt = gameObject.GetComponent<RectTransform>();
        }
    }

    public void Init()
    {
        StartCoroutine(TInit());
    }
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        // The container is a sibling of this object rather than a child, so it does not move with
        // the slide.
        animalParent = UguiMaker.newGameObject("animalParent", this.transform.parent).transform;
        UguiMaker.InitGameObj(animalParent.gameObject, this.transform.parent, "animalP", Vector3.zero, Vector3.one);

        RawImage slideBack = UguiMaker.newRawImage("slideback", this.transform, "learnmiddle_texture", "slide2");
        UguiMaker.InitGameObj(slideBack.gameObject, this.transform, "slideback", new Vector3(102, 10, 0), Vector3.one);
        slideBack.SetNativeSize();

        // Putting this object last among its siblings draws it above the animal container just
        // created.
        transform.SetAsLastSibling();
        CtrlSlideEnter();
    }
    public void CtrlSlideEnter()
    {
        StartCoroutine(SlideEnter());
    }
    IEnumerator SlideEnter()
    {
        yield return new WaitForSeconds(0.1f);
        LearnMiddleCtrl.gInstanse.mSound.PlayShortDefaultAb("slideEnter", 1f);
        // The move starts from the current position. With i stepping by 0.08 it takes about 13
        // steps, and the sine easing moves fast at first and slows down. The last p is about
        // 0.998, so the object stops just short of targetPos.
        Vector3 initPos = rt.anchoredPosition3D;
        Vector3 targetPos = new Vector3(-214, 0, 0);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            rt.anchoredPosition3D = Vector3.Lerp(initPos, targetPos, p);
            yield return wf;
        }

        InitAnimal();
    }
    public void InitAnimal()
    {
        // The offsets are added in, so the first position is (-340,123,0) and the second is
        // (-190,-40,0).
        List<Vector3> pos = new List<Vector3>
        {
            new Vector3(340*-1,127*1,0)+new Vector3(0,-4,0),
            new Vector3(153*-1,-39*1,0)+new Vector3(-37,-1,0),
            new Vector3(-13f,-70*1,0)
        };
        List<string> animals = new List<string>
        {
            "duck",
            "chook",
            "pig",
            "rabbit",
            "sheep",
            "dog",
            "horse"
        };

        // Only entries 0 to 2 of the list returned by Common.BreakRank are used, so three of the
        // seven names get an animal.
        animals = Common.BreakRank<string>(animals);
        GameObject temgj = null;
        Transform temTran = null;

        Transform slideBack = transform.Find("slideback");
        // The background is moved up to the parent and placed first, so it draws behind the animal
        // container and this object.
        slideBack.SetParent(transform.parent);
        slideBack.SetAsFirstSibling();
        for (int i = 0; i < 3; i++)
        {
            bool first = false;
            temTran = UguiMaker.newGameObject("animalP" + i, animalParent).transform;
            UguiMaker.InitGameObj(temTran.gameObject, animalParent, "animalP" + i, Vector3.zero, Vector3.zero);

            temgj = ResManager.GetPrefab("learnmiddle_prefab", animals[i]);
            UguiMaker.InitGameObj(temgj, temTran, animals[i], Vector3.zero, Vector3.one);

            LAnimal tem = temgj.AddComponent<LAnimal>();
            // Only the middle animal, index 1, gets true as its second argument.
            if (i == 1)
            {
                first = true;
            }
            tem.SInit(pos[i],first);
        }
        LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-1"+ApkInfo.GetTipsLastName(), 1f, true);
    }
}
