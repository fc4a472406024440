/*
 * Builds and runs a two-page canyon level in which a dog crosses stones by answering number
 * questions. Init lays out a scrolling background once and starts TInit, which brings in the dog,
 * the question panel under numPar and the stones under stonePar before enabling input. Update
 * turns a press and release on a layer-10 collider into an answer, and each right answer makes the
 * dog jump to the next JumpPos and advances jumpId. After the third right answer Change scrolls bg
 * one page left and re-places the panel and stones. After the sixth, Finish sends the dog to the
 * tower and reports completion to CanyonAdventureCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanyonAdventureLevel2: MonoBehaviour
{
    /// <summary>
    /// Gates Update: it stays false until TInit has shown everything, and is set false again once
    /// the sixth answer starts Finish.
    /// </summary>
    bool canClick = false;

    /// <summary>
    /// Root of the whole scrolling scene; the dog, panel and stone parents are all its children, so
    /// moving it in Change moves them together.
    /// </summary>
    Transform bg { get; set; }
    Transform aPar { get; set; }
    Transform numPar { get; set; }
    Transform stonePar { get; set; }

    CAAnimal caa { get; set; }  //动物
    CATower cat { get; set; }   //终点塔

    /// <summary>
    /// Answer object pressed but not yet released; null means nothing is held.
    /// </summary>
    Transform mSelect { get; set; }

    public void Init()
    {
        // The layout is built only on the first call, but TInit below is started on every call.
        if (this.bg == null)
        {
            this.bg = UguiMaker.newGameObject("bg", base.transform).transform;
            UguiMaker.InitGameObj(this.bg.gameObject, base.transform, "bg", Vector3.zero, Vector3.one);
            // Change later fetches this CAbg to slide the scene.
            CAbg co = this.bg.gameObject.AddComponent<CAbg>();

            Image tsky = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "sky", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tsky.gameObject, this.bg, "sky", new Vector3(867, 0, 0), Vector3.one);
            tsky.SetNativeSize();
            // Stretched to 3468 wide and centred at 867, the sky covers x from -867 to 2601 in bg
            // space, spanning both page centres 0 and 1734.
            tsky.rectTransform.sizeDelta = new Vector3(3468, 960);

            // cloud1~7
            for (int i = 1; i < 8; i++)
            {
                Image temp = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "cloud" + i.ToString(), false, LoadResourcesEnum.Ab);
                // Clouds 1, 3 and 4 drift from the start, and cloud2 gets no CACloud and stays
                // still. Clouds 5 to 7, on the second page, get their range now but only start
                // moving when Change calls CtrlCloud.
                switch (i)
                {
                    case 1:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud1", new Vector3(290, -120, 0), Vector3.one);
                        CACloud c1 = temp.gameObject.AddComponent<CACloud>();
                        c1.Init(-1000, 1000);
                        c1.CtrlCloud();
                        break;
                    case 2:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud2", new Vector3(Common.gWidth * -0.5f, -37, 0), Vector3.one);
                        break;
                    case 3:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud3", new Vector3(477, 324, 0), Vector3.one);
                        CACloud c3 = temp.gameObject.AddComponent<CACloud>();
                        c3.Init(-1000, 1000);
                        c3.CtrlCloud();
                        break;
                    case 4:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud4", new Vector3(227, -43, 0), Vector3.one);
                        CACloud c4 = temp.gameObject.AddComponent<CACloud>();
                        c4.Init(-1000, 1000);
                        c4.CtrlCloud();
                        break;
                    case 5:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud5", new Vector3(1870, 338, 0), Vector3.one);
                        CACloud c5 = temp.gameObject.AddComponent<CACloud>();
                        c5.Init(400, 2400);
                        break;
                    case 6:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud6", new Vector3(1096, 83, 0), Vector3.one);
                        CACloud c6 = temp.gameObject.AddComponent<CACloud>();
                        c6.Init(400, 2400);
                        break;
                    case 7:
                        UguiMaker.InitGameObj(temp.gameObject, this.bg, "cloud7", new Vector3(1925, 20, 0), Vector3.one);
                        CACloud c7 = temp.gameObject.AddComponent<CACloud>();
                        c7.Init(400, 2400);
                        break;
                    default:
                        break;
                }
            }

            //山
            Image m1 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "moutain", false, LoadResourcesEnum.Ab);
            // Two copies of the mountain are placed 1734 apart, one per page; 1734 is the page
            // width that Change scrolls by and that the second-page positions add.
            UguiMaker.InitGameObj(m1.gameObject, this.bg, "moutain", new Vector3(0, -230, 0), Vector3.one);
            Image m2 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "moutain", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(m2.gameObject, this.bg, "moutain", new Vector3(1734, -230, 0), Vector3.one);

            //塔
            Transform towerp = UguiMaker.newGameObject("towerp", this.bg).transform;
            UguiMaker.InitGameObj(towerp.gameObject, this.bg, "towerp", new Vector3(2372, 12, 0), Vector3.one);
            Image tf = UguiMaker.newImage(string.Empty, towerp, "canyonadventure_sprite", "flag", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tf.gameObject, towerp, "flag", new Vector3(18, -10, 0), Vector3.one);
            tf.rectTransform.pivot = Vector3.zero;

            Image tt = UguiMaker.newImage(string.Empty, towerp, "canyonadventure_sprite", "tower", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tt.gameObject, towerp, "tower", Vector3.zero, Vector3.one);

            // CATower goes on the flag, not the tower image, so Finish's cat.CtrlMove animates the
            // flag.
            this.cat = tf.gameObject.AddComponent<CATower>();            //终点

            // Sibling order sets UGUI draw order: numbers, then stones, then the dog drawn over
            // them, with the foreground clouds added afterwards over everything.
            this.numPar = UguiMaker.newGameObject(string.Empty, this.bg).transform;
            UguiMaker.InitGameObj(this.numPar.gameObject, this.bg, "numPar", Vector3.zero, Vector3.one);

            this.stonePar = UguiMaker.newGameObject(string.Empty, this.bg).transform;
            UguiMaker.InitGameObj(this.stonePar.gameObject, this.bg, "stonePar", Vector3.zero, Vector3.one);

            this.aPar = UguiMaker.newGameObject("animalPar", this.bg).transform;
            UguiMaker.InitGameObj(this.aPar.gameObject, this.bg, "aPar", Vector3.zero, Vector3.one);

            #region 遮罩（每个场景均有）            
            Image tf1 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "cloud_f1", false, LoadResourcesEnum.Ab);
            // Foreground clouds sit 15 units above the bottom edge of the screen, two per page.
            UguiMaker.InitGameObj(tf1.gameObject, this.bg, "cloud_f1", new Vector3(-300f, Common.gHeight * -0.5f + 15f, 0), Vector3.one);
            Image tf2 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "cloud_f2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tf2.gameObject, this.bg, "cloud_f2", new Vector3(420, Common.gHeight * -0.5f + 15f, 0), Vector3.one);

            Image tf3 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "cloud_f1", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tf3.gameObject, this.bg, "cloud_f1", new Vector3(1138, Common.gHeight * -0.5f + 15f, 0), Vector3.one);
            Image tf4 = UguiMaker.newImage(string.Empty, this.bg, "canyonadventure_sprite", "cloud_f2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(tf4.gameObject, this.bg, "cloud_f2", new Vector3(1856, Common.gHeight * -0.5f + 15f, 0), Vector3.one);
            #endregion
        }

        base.StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        //小狗
        GameObject prefab = ResManager.GetPrefab("canyonadventure_prefab", "Dog");
        // The dog is parented under aPar at scale 0.4 and given a start and end point for its
        // entry walk.
        UguiMaker.InitGameObj(prefab, this.aPar, "dog", new Vector3(-700, -180, 0), Vector3.one * 0.4f);
        caa = prefab.AddComponent<CAAnimal>();
        caa.initPos = new Vector3(-950, -200, 0);
        caa.targetPos = new Vector3(-324, -200, 0);
        caa.CtrlMove();

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        yield return new WaitForSeconds(1f);

        // numPar is raised to y 630 before CACalculate is added, so Init runs with the panel at
        // that position.
        this.numPar.localPosition = new Vector3(0, 630, 0);
        CACalculate cac = this.numPar.gameObject.AddComponent<CACalculate>();
        cac.Init();

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        yield return new WaitForSeconds(1f);

        // Stones get initPos y -510 and targetPos y -270 before CAStone.Init runs.
        CAStone cas = this.stonePar.gameObject.AddComponent<CAStone>();
        cas.initPos = new Vector3(0, -510, 0);
        cas.targetPos = new Vector3(0, -270, 0);
        cas.Init();

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        yield return new WaitForSeconds(1f);

        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-6" + ApkInfo.GetTipsLastName(), 1f, true);
        // Input opens only after the last entry tip starts, about 3.1 seconds of waits after TInit
        // begins.
        canClick = true;
        yield break;
    }

    /// <summary>
    /// One more than the count of right answers, from 1 to 7: values 1 to 3 belong to the first
    /// page, 4 to 6 to the second, and 7 ends the level.
    /// </summary>
    int jumpId = 1; //当前跳跃步骤

    void Update()
    {
        if (!canClick) return;

        // A press selects only when nothing is held, so a second press before release is ignored.
        if (mSelect == null)       //按下
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // Only colliders on layer 10 within 1000 units can be picked; the hit object's
                // name must be its number, since release parses it with int.Parse.
                if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
                {
                    CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);

                    mSelect = hit.transform;
                    mSelect.transform.localScale = Vector3.one * 1.2f;
                }
            }
        }

        // A release anywhere answers with the held object; mSelect is cleared on every release,
        // whether or not something was held.
        if (Input.GetMouseButtonUp(0))        //松开，点击事件
        {
            if (mSelect != null)
            {
                // The right answer is read from the pressed object's grandparent, while the
                // follow-up below uses numPar's CACalculate.
                CACalculate cac = mSelect.parent.parent.GetComponent<CACalculate>();
                int ClickNum = int.Parse(mSelect.name);

                if (ClickNum == cac.rightAnswer)      //点击正确
                {
                    GlobalParam.AddQuesCorrect();
                    // Integer Random.Range excludes 1001, so the value is 101 to 1000; %2 gives 0
                    // or 1, picking tip 9 or 10. The wrong branch adds 7 instead, giving 7 or 8.
                    CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-" + ((Random.Range(101, 1001) % 2) + 9).ToString() + ApkInfo.GetTipsLastName(), 1f, false);

                    //小狗跳到石头上去
                    caa.initPos = caa.transform.localPosition;
                    // The jump starts from the dog's current spot, so its path chains from stone
                    // to stone.
                    caa.targetPos = JumpPos(jumpId);
                    caa.CtrlJump();
                    CACalculate cc2 = numPar.GetComponent<CACalculate>();
                    cc2.NoBox();

                    // The third right answer hands over to Change, which resets the panel for the
                    // second page itself, so the else branch is skipped.
                    if (jumpId == 3)    //整个场景过去
                    {
                        ChangePos(mSelect);
                    }
                    else
                    {
                        cc2.initPos = Vector3.zero;
                        cc2.targetPos = new Vector3(0, -630, 0);

                        // On the second page (jumpId 4 and 5) the panel slides down at x 1734, one
                        // page right, instead of x 0.
                        if (jumpId > 3)
                        {
                            cc2.initPos = new Vector3(1734, 0, 0);
                            cc2.targetPos = new Vector3(1734, -630, 0);
                        }

                        // At jumpId 6 no new numbers are set; after the increment it reaches 7 and
                        // the ending runs.
                        if (jumpId < 6)
                        {
                            cc2.CtrlRightAnswer(mSelect, true, true);
                            cc2.CtrlResetNum(jumpId);
                        }
                    }

                    // Incremented before Change resumes from its first wait, so Change already
                    // sees 4 when it checks jumpId.
                    ++jumpId;

                    if (jumpId == 7)
                    {
                        cc2.CtrlRightAnswer(mSelect, false, false);
                        canClick = false;
                        CallBack();
                    }
                }
                else
                {
                    GlobalParam.AddQuesError();
                    CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-" + ((Random.Range(101, 1001) % 2) + 7).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                    caa.Play_Defeated();
                }

                mSelect.localScale = Vector3.one;
            }
            mSelect = null;
        }
    }

    /// <summary>
    /// 返回小狗此步应跳到的位置
    /// </summary>    
    /// <returns></returns>
    Vector3 JumpPos(int _id)
    {
        Vector3 gWorldPos = Vector3.zero;

        switch (_id)
        {
            case 1:
                gWorldPos = new Vector3(-110, -200, 0);
                break;
            case 2:
                gWorldPos = new Vector3(136, -200, 0);
                break;
            case 3:
                gWorldPos = new Vector3(379, -185, 0);
                break;
            case 4:
                gWorldPos = new Vector3(1631, -200, 0);
                break;
            case 5:
                gWorldPos = new Vector3(1868, -200, 0);
                break;
            case 6:
                gWorldPos = new Vector3(2086, -200, 0);
                break;
            default:
                break;
        }

        return gWorldPos;
    }

    /// <summary>
    /// Runs Change as a coroutine on this component.
    /// </summary>
    public void ChangePos(Transform _msel)
    {
        StartCoroutine(Change(_msel));
    }
    /// <summary>
    /// 场景转到第二个页面
    /// </summary>    
    /// <returns></returns>
    IEnumerator Change(Transform msel)
    {
        CACalculate cc = numPar.GetComponent<CACalculate>();
        cc.CtrlRightAnswer(msel, false, true);
        yield return new WaitForSeconds(2f);

        CAbg cb = bg.GetComponent<CAbg>();
        cb.initPos = bg.transform.localPosition;
        cb.targetPos = new Vector3(-1734, 0, 0);
        cb.CtrlMove();

        caa.initPos = caa.transform.localPosition;
        caa.targetPos = new Vector3(1384, -200, 0);
        caa.CtrlMove();

        yield return new WaitForSeconds(3.5f);

        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-11" + ApkInfo.GetTipsLastName(), 1f, false);
        // Change starts when jumpId is 3, but Update has incremented it by now, so in normal play
        // this takes the first branch.
        if (jumpId > 3)
        {
            this.numPar.localPosition = new Vector3(1734, 630, 0);
            this.stonePar.localPosition = new Vector3(1734, -570, 0);
        }
        else
        {
            this.numPar.localPosition = new Vector3(0, 630, 0);
            this.stonePar.localPosition = new Vector3(0, -570, 0);
        }

        // The panel drops from y 630 to y 100 at x 1734 and is reset with the current jumpId, 4.
        cc.initPos = new Vector3(1734, 630, 0);
        cc.targetPos = new Vector3(1734, 100, 0);
        cc.CtrlResetNum(jumpId);

        CAStone ca = stonePar.GetComponent<CAStone>();
        ca.initPos = new Vector3(1734, -570, 0);
        ca.targetPos = new Vector3(1734, -270, 0);
        ca.CtrlMove();

        yield return new WaitForSeconds(0.1f);

        Transform temp = null;
        // Clouds 1 to 4 belong to the first page and are stopped and hidden; cloud2 has no
        // CACloud, hence the null check. Clouds 5 to 7 start drifting only now.
        for (int i = 1; i < 8; i++)
        {
            temp = this.bg.Find("cloud" + i.ToString());
            CACloud cloud = temp.GetComponent<CACloud>();
            if (i < 5)
            {
                if (cloud != null)
                {
                    cloud.StopAllCoroutines();
                    cloud.gameObject.SetActive(false);
                }
            }
            else
            {
                cloud.CtrlCloud();
            }
        }
    }

    /// <summary>
    /// Starts Finish; Update calls it only when jumpId reaches 7.
    /// </summary>
    void CallBack()
    {
        StartCoroutine(Finish());
    }

    /// <summary>
    /// Plays the closing tip and starts the flag. After 2 s the dog walks from step 6's landing
    /// point, x 2086, to x 2324, beside the tower group at 2372. After 3 s more, the controller's
    /// CallBackFinish2 takes over.
    /// </summary>
    IEnumerator Finish()
    {
        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-12" + ApkInfo.GetTipsLastName(), 1f, false);
        cat.CtrlMove();

        yield return new WaitForSeconds(2f);
        caa.initPos = new Vector3(2086, -200, 0);
        caa.targetPos = new Vector3(2324, -200, 0);
        caa.CtrlMove();

        yield return new WaitForSeconds(3f);

        CanyonAdventureCtrl.gInstanse.CallBackFinish2();
    }
}
