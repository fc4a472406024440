/*
 * Runs a two-round picking exercise over a background picture that slides into place. Init picks
 * one of three layouts and starts Enter, which slides the picture down, removes the previous
 * round's picture and starts TInit. TInit lays collider hotspots over the picture and adds a check
 * button, and only then does Update accept input. Update toggles a mark on each clicked hotspot.
 * When the button is released, it checks that the marks sit on exactly all hotspots of the round's
 * target kind. Finish moves from the cylinder round to the circle round and, after the second
 * round, reports to CylinderAndSphereCtrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CylinderAndSphereLevel3 : MonoBehaviour
{
    /// <summary>
    /// Gate for Update: it stays false until TInit has built every hotspot and the button, and it
    /// is cleared again once an answer is accepted.
    /// </summary>
    bool canClick = false;
    /// <summary>
    /// Cleared on the first hotspot hit; once it is false, TInit does not create the pointing hand.
    /// </summary>
    bool clickHand = true;
    /// <summary>
    /// True for the cylinder round and false for the circle round; only Finish flips it.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Set when a press lands on the button, so the release check in Update runs only for presses
    /// that began on it.
    /// </summary>
    bool isDown = false;

    /// <summary>
    /// Substring that every marked hotspot's name must contain for the answer to count, e.g.
    /// cylinder in the first round.
    /// </summary>
    string shapeName = string.Empty;
    /// <summary>
    /// Layout index 0, 1 or 2; it selects both the background texture and the hotspot coordinate
    /// tables in TInit.
    /// </summary>
    [Range(0, 2)]
    int type;
    /// <summary>
    /// Number of hotspots of the target kind, which must equal the number of visible marks.
    /// </summary>
    int shapeNum;

    RawImage bg { get; set; }
    RawImage bg1 { get; set; }
    Image btn { get; set; }
    Transform Par { get; set; }

    /// <summary>
    /// Pressed and released button sprites, swapped by Update on mouse down and mouse up.
    /// </summary>
    Sprite spDown { get; set; }
    Sprite spUp { get; set; }

    GameObject hand { get; set; }

    //初始化
    public void Init()
    {
        // Builds only when no background is present; Finish clears bg before calling this, so the
        // second round can be built.
        if (bg == null)
        {
            // The first round draws Range(101, 1001), an integer from 101 to 1000, and keeps its
            // remainder mod 3, e.g. 500 gives 2. The second round steps to the next layout, so 2
            // becomes 0 and the first background never repeats.
            if (isFirst)
                type = UnityEngine.Random.Range(101, 1001) % 3;
            else
                type = (++type) % 3;
            var texture_name = "bg3_";
            switch (type)
            {
                case 0:
                    texture_name += "0";
                    break;
                case 1:
                    texture_name += "1";
                    break;
                case 2:
                    texture_name += "2";
                    break;
                default:
                    break;
            }
            bg = UguiMaker.newRawImage("bg3", transform, "cylinderandsphere_texture", texture_name);
            // Starts 600 units above its final place so Enter can slide it down to the origin.
            UguiMaker.InitGameObj(bg.gameObject, transform, texture_name, new Vector3(0, 600, 0), Vector3.one);
            bg.SetNativeSize();
            // Excluded from UI raycasts; hotspot picking uses physics raycasts against colliders
            // instead.
            bg.raycastTarget = false;
            StartCoroutine(Enter());
        }
    }

    IEnumerator Enter()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        RectTransform brt = null;
        brt = bg.rectTransform;
        Vector3 init = new Vector3(0, 600, 0);
        Vector3 target = Vector3.zero;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // About 26 steps of 0.04 with 10 ms waits. sin(π/2·i) eases out, so the picture moves fast
        // at first and slows near the origin, e.g. i = 0.5 gives p ≈ 0.71.
        for (float i = 0f; i <= 1f; i += 0.04f)
        {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            brt.anchoredPosition3D = Vector3.Lerp(init, target, p);
            yield return wf;
        }
        // Float steps may end just short of 1, so the final position is set exactly.
        brt.anchoredPosition3D = target;

        // The old pictures are destroyed only after the new one has arrived, so the previous round
        // stays visible during the slide.
        var cas2 = CylinderAndSphereCtrl.gInstanse.CAS2;
        if (cas2 != null)
            Destroy(cas2.gameObject);
        if (bg1 != null)
            Destroy(bg1.gameObject);
        StartCoroutine(TInit());
    }
    //需要一定延时，否则读取不到长宽
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // All hotspots, marks and the hand live under Par, which Update scans for marks when the
        // button is released.
        Par = UguiMaker.newGameObject("Opar", bg.transform).transform;
        UguiMaker.InitGameObj(Par.gameObject, bg.transform, "Par_" + bg.name.Split('_')[1], Vector3.zero, Vector3.one);
        List<Vector3> posList = null;
        List<Vector3> boxSizeList = null;
        List<Vector3> cposList = null;
        List<Vector3> cboxSizeList = null;
        // Each layout pairs cylinder positions with collider sizes by index, and circle positions
        // with their sizes likewise. Layout 0 has 3 cylinders and 4 circles, layout 1 has 5 and 4,
        // and layout 2 has 4 and 4.
        if (type == 0)
        {
            posList = new List<Vector3>();
            //比例 (141, 281)
            posList.Add(new Vector3(-35, -50, 0));
            //比例（239，156）
            posList.Add(new Vector3(382, -65, 0));
            //比例（160，111）
            posList.Add(new Vector3(110, -310, 0));

            boxSizeList = new List<Vector3>();
            //比例 (141, 281)
            boxSizeList.Add(new Vector3(100, 150, 0));
            //比例（239，156）
            boxSizeList.Add(new Vector3(135, 200, 0));
            //比例（160，111）
            boxSizeList.Add(new Vector3(122, 140, 0));

            cposList = new List<Vector3>();

            cposList.Add(new Vector3(155, 130));
            cposList.Add(new Vector3(437, 265));
            cposList.Add(new Vector3(-276, 256));
            cposList.Add(new Vector3(-488, -33));

            cboxSizeList = new List<Vector3>();

            cboxSizeList.Add(new Vector3(225, 210));
            cboxSizeList.Add(new Vector3(100, 100));
            cboxSizeList.Add(new Vector3(100, 100));
            cboxSizeList.Add(new Vector3(175, 188));

        }
        else if (type == 1)
        {
            posList = new List<Vector3>();
            //比例 (141, 281)
            posList.Add(new Vector3(0, 55, 0));
            //比例（239，156）
            posList.Add(new Vector3(530, -95, 0));
            //比例（160，111）
            posList.Add(new Vector3(-544, 0, 0));
            //比例（184，203）
            posList.Add(new Vector3(23, -145, 0));

            posList.Add(new Vector3(-313, -256, 0));

            boxSizeList = new List<Vector3>();
            //比例 (141, 281)
            boxSizeList.Add(new Vector3(200, 250, 0));
            //比例（239，156）
            boxSizeList.Add(new Vector3(150, 200, 0));
            //比例（160，111）
            boxSizeList.Add(new Vector3(120, 150, 0));
            //比例（184，203）
            boxSizeList.Add(new Vector3(100, 120, 0));

            boxSizeList.Add(new Vector3(200, 100));

            cposList = new List<Vector3>();

            cposList.Add(new Vector3(-475, -110));
            cposList.Add(new Vector3(-320, 0));
            cposList.Add(new Vector3(255, 0));
            cposList.Add(new Vector3(-110, -180));

            cboxSizeList = new List<Vector3>();

            cboxSizeList.Add(new Vector3(150, 150));
            cboxSizeList.Add(new Vector3(120, 120));
            cboxSizeList.Add(new Vector3(120, 120));
            cboxSizeList.Add(new Vector3(120, 120));
        }
        else
        {
            posList = new List<Vector3>();
            //比例 (141, 281)
            posList.Add(new Vector3(-180, 180, 0));
            //比例（239，156）
            posList.Add(new Vector3(-475, 80, 0));
            //比例（160，111）
            posList.Add(new Vector3(490, 0, 0));
            //比例（184，203）
            posList.Add(new Vector3(-460, -75, 0));

            boxSizeList = new List<Vector3>();
            //比例 (141, 281)
            boxSizeList.Add(new Vector3(170, 250, 0));
            //比例（239，156）
            boxSizeList.Add(new Vector3(120, 80, 0));
            //比例（160，111）
            boxSizeList.Add(new Vector3(150, 230, 0));
            //比例（184，203）
            boxSizeList.Add(new Vector3(230, 100, 0));

            cposList = new List<Vector3>();

            cposList.Add(new Vector3(-183, -186));
            cposList.Add(new Vector3(62, -220));
            cposList.Add(new Vector3(387, 231));
            cposList.Add(new Vector3(-394, 270));

            cboxSizeList = new List<Vector3>();

            cboxSizeList.Add(new Vector3(150, 150));
            cboxSizeList.Add(new Vector3(200, 200));
            cboxSizeList.Add(new Vector3(100, 100));
            cboxSizeList.Add(new Vector3(80, 80));
        }

        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        GameObject temp = null;
        RectTransform rt = null;
        // Hotspots are empty objects with a BoxCollider on layer 10, the mask Update raycasts
        // first; the 20 ms yield spreads their creation over frames.
        for (int i = 0; i < posList.Count; i++)
        {
            // The cylinder or circle prefix in each name is what the answer check and the hand
            // placement search for.
            temp = UguiMaker.newGameObject("cylinder" + i, Par);
            UguiMaker.InitGameObj(temp, Par, "cylinder" + i, posList[i], Vector3.one);
            var bc = temp.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = boxSizeList[i];
            temp.layer = 10;
            yield return wfs;
        }
        for (int i = 0; i < cposList.Count; i++)
        {
            temp = UguiMaker.newGameObject("circle" + i, Par);
            UguiMaker.InitGameObj(temp, Par, "circle" + i, cposList[i], Vector3.one);
            var bc = temp.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = cboxSizeList[i];
            temp.layer = 10;
            yield return wfs;
        }
        var btnName = "button";
        var sc = 0.9f;
        // Layout 2 uses the green sprite pair at full scale; the other layouts use the button pair
        // at 0.9 scale.
        if (type == 2)
        {
            btnName = "green";
            sc = 1f;
        }
        btn = UguiMaker.newImage("btnUp", bg.transform, "cylinderandsphere_sprite", btnName + "_up");
        // The y value is half of Common.gHeight downward plus another 135, in the picture's space;
        // the bottom pivot set next makes this the button's lower edge.
        UguiMaker.InitGameObj(btn.gameObject, bg.transform, "btnUp", new Vector3(510, Common.gHeight * -0.5f - 135, 0), Vector3.one * sc);
        btn.rectTransform.pivot = new Vector2(0.5f, 0);
        btn.SetNativeSize();
        spDown = ResManager.GetSprite("cylinderandsphere_sprite", btnName + "_down");
        spUp = ResManager.GetSprite("cylinderandsphere_sprite", btnName + "_up");
        var cb = btn.gameObject.AddComponent<CASBtn>();
        // Layer 11 is the second raycast mask in Update, checked only when no hotspot was hit.
        btn.gameObject.layer = 11;

        // The round fixes the target kind and how many of them must be marked, taken from the list
        // lengths of the current layout.
        if (isFirst)
        {
            shapeName = "cylinder";
            shapeNum = posList.Count;
            CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-5" + ApkInfo.GetTipsLastName(), 1f, true);
        }
        else
        {
            shapeName = "circle";
            shapeNum = cposList.Count;
            CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-9" + ApkInfo.GetTipsLastName(), 1f, true);
        }

        yield return new WaitForSeconds(1f);
        // The pointing hand appears only in the first round and only if no hotspot has been
        // clicked yet. It is placed 50 units below the first cylinder found under Par.
        if (isFirst && clickHand)
        {
            Transform child = null;
            for (int j = 0; j < Par.childCount; j++)
            {
                string name = Par.GetChild(j).name;
                if (name.Contains("cylinder"))
                {
                    child = Par.GetChild(j);
                    break;
                }
            }
            Vector3 pos = child.localPosition;
            pos.y -= 50;
            hand = UguiMaker.newGameObject("hand", Par);
            UguiMaker.InitGameObj(hand, Par, "hand", pos, Vector3.zero);
            hand.AddComponent<CASClickHand>();
            yield return new WaitForSeconds(0.1f);
            // Deactivating and then reactivating makes Unity run the hand's disable and enable
            // callbacks again after it has been placed.
            hand.SetActive(false);
            hand.SetActive(true);
        }
        // Input is accepted only from here on, after the button exists; cb.Init runs last.
        canClick = true;
        cb.Init();
    }

    void Update()
    {
        if (!canClick)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Layer 10 hotspots take priority, so a press that hits one never counts as a button
            // press.
            if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 10))
            {
                clickHand = false;
                // Once the player has picked a shape, the hint moves onto the button, 60 units
                // above its bottom pivot.
                if (hand != null)
                {
                    hand.transform.SetParent(btn.transform);
                    hand.transform.localPosition = new Vector3(0, 60, 0);
                }
                Transform t = hit.transform;
                var bc = t.GetComponent<BoxCollider>();

                var targetName = "circle";
                // Each hotspot owns at most one mark child named circle. The first click creates
                // it with a CASCircle given the hotspot's collider, and later clicks toggle it on
                // and off.
                var tt = t.Find(targetName) as Transform;
                if (tt == null)
                {
                    //小绿框
                    var tempIma = UguiMaker.newImage(targetName, t, "cylinderandsphere_sprite", "draw");
                    UguiMaker.InitGameObj(tempIma.gameObject, t, targetName, Vector3.zero, Vector3.one);
                    tempIma.rectTransform.anchoredPosition3D = Vector3.zero;
                    var n = tempIma.gameObject.AddComponent<CASCircle>();
                    n.SInit(bc);
                }
                else
                {
                    tt.gameObject.SetActive(!tt.gameObject.activeSelf);
                }
                // Moved to the end of Par's children so it draws above the other hotspots.
                t.SetAsLastSibling();
            }
            else if (Physics.Raycast(ray, out hit, 1000.0f, 1 << 11))
            {
                if (hand != null && hand.activeSelf)
                    hand.SetActive(false);
                isDown = true;
                btn.sprite = spDown;
                btn.SetNativeSize();
                CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1.0f);
            }
        }
        // Only a release after a press that began on the button is judged; the sprite returns to
        // up either way.
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
            btn.sprite = spUp;
            btn.SetNativeSize();
            bool flag = true;
            // GetComponentsInChildren skips inactive objects by default, so marks toggled off do
            // not count.
            var cass = Par.GetComponentsInChildren<CASCircle>();
            for (int i = 0; i < cass.Length; i++)
            {
                // A mark whose hotspot name lacks the round's kind, e.g. on circle2 during the
                // cylinder round, fails at once with its own tip.
                if (!cass[i].transform.parent.name.Contains(shapeName))
                {
                    flag = false;
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-7" + ApkInfo.GetTipsLastName(), 1f);
                    break;
                }
            }
            // When only the right kind is marked, the count must still match. In layout 0's
            // cylinder round shapeNum is 3, so two marks play this tip and count as an error.
            if (flag && shapeNum != cass.Length)
            {
                flag = false;
                CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-6" + ApkInfo.GetTipsLastName(), 1f);
            }
            // Every judged release records exactly one result, either correct or error.
            if (flag)
            {
                // Stopping input here keeps a second correct answer from being counted while the
                // effect plays.
                canClick = false;
                var scbt = btn.GetComponent<CASBtn>();
                scbt.SPlayEffect();
                if (isFirst)
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-8" + ApkInfo.GetTipsLastName(), 1f);
                else
                    CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-10" + ApkInfo.GetTipsLastName(), 1f);
                GlobalParam.AddQuesCorrect();
            }
            else
            {
                GlobalParam.AddQuesError();
            }
        }
    }

    /// <summary>
    /// Round switch: the current picture becomes bg1 and bg is cleared, so Init builds the circle
    /// round, and Enter destroys bg1 once the new picture has slid in. After the second round,
    /// control passes to CylinderAndSphereCtrl.
    /// </summary>
    public void Finish()
    {
        if (isFirst)
        {
            isFirst = false;
            bg1 = bg;
            bg = null;
            Init();
        }
        else
        {
            CylinderAndSphereCtrl.gInstanse.CallBackFinish3();
        }
    }

}
