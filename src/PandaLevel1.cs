/*
 * Builds and plays a timed UI scene in which a panda sets cups and a bottle on a desk and pours
 * into them, then lets the player add or remove cups and submit an answer. Init creates the desk
 * and starts TInit, which builds every display group and drives the demonstration through timed
 * waits and helper components such as Panda, PandaCub and PandaWater. Once setup ends, TInit sets
 * canClick, and Update turns mouse presses into raycast hits on three collider buttons, keeping
 * the pressed object in mSelect until release. Add and minus change num through CreateCub or by
 * shrinking the last cup, and submitting with num equal to 4 starts Settle, which animates the
 * cups filling and calls the controller's finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene objects are kept in private auto-properties so that TInit, Update, CreateCub and Settle
/// all work on the same hierarchy; num is the count of player cups currently grown to full size.
/// </summary>
public class PandaLevel1 : MonoBehaviour
{
    /// <summary>
    /// The desk is created before the coroutine starts because TInit later reorders siblings
    /// relative to it. Input stays off until TInit sets canClick near its end.
    /// </summary>
    public void Init()
    {
        desk = UguiMaker.newImage("desk", base.transform, "pandawaiter_sprite", "desk", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(this.desk.gameObject, base.transform, "desk", new Vector3(0f, -330f, 0f), Vector3.one);
        StartCoroutine(this.TInit());
    }

    /// <summary>
    /// Each yield is a fixed pause that lets the motions started just before it run. Later steps
    /// depend on the objects being where those motions leave them, so changing one wait shifts
    /// every step after it.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject cub = null;
        // uPar and dPar both sit at x -120 and start hidden. uPar is later reparented under the
        // panda's "z" child, while dPar stays under this object.
        this.uPar = UguiMaker.newGameObject("uPar", base.transform).transform;
        UguiMaker.InitGameObj(this.uPar.gameObject, base.transform, "uPar", new Vector3(-120f, 0f, 0f), Vector3.one);
        this.uPar.gameObject.SetActive(false);
        this.animalPar = UguiMaker.newGameObject("animalPar", base.transform).transform;
        UguiMaker.InitGameObj(this.animalPar.gameObject, base.transform, "animalPar", Vector3.zero, Vector3.one);
        this.dPar = UguiMaker.newGameObject("dPar", base.transform).transform;
        UguiMaker.InitGameObj(this.dPar.gameObject, base.transform, "dPar", new Vector3(-120f, 0f, 0f), Vector3.one);
        this.dPar.gameObject.SetActive(false);
        // Under UGUI, later siblings draw on top. Moving the desk last and then dPar last puts
        // dPar above the desk and the desk above uPar and animalPar.
        this.desk.transform.SetAsLastSibling();
        this.dPar.SetAsLastSibling();
        Vector3 tempPos = Vector3.zero;
        tempPos.y = -152f;
        // This loop runs once (i = 0), so the cup lands at x -40. It becomes uPar's child 0, which
        // is hidden at 272. It holds two images at y -78 and -113, and the second image starts
        // hidden.
        for (int i = 0; i < 1; i++)
        {
            tempPos.x = (float)(-40 + i * 300);
            cub = UguiMaker.newGameObject("cub2", this.uPar);
            UguiMaker.InitGameObj(cub.gameObject, this.uPar, "cub2_" + i.ToString(), tempPos, Vector3.one * 0.8f);
            Vector3[] posV = new Vector3[]
            {
                new Vector3(0f, -78f, 0f),
                new Vector3(0f, -113f, 0f)
            };
            for (int j = 0; j < 2; j++)
            {
                Image img = UguiMaker.newImage(string.Empty, cub.transform, "pandawaiter_sprite", "cub2_" + j.ToString(), false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, cub.transform, j.ToString(), posV[j], Vector3.one);
                if (j == 1)
                {
                    img.gameObject.SetActive(false);
                }
            }
        }
        // This single cup becomes dPar's child 0, which is hidden at 273. The bottle group added
        // at 105 becomes child 1, which later code reaches by index.
        for (int i = 0; i < 1; i++)
        {
            tempPos.x = (float)(-40 + i * 300);
            tempPos.y = -270f;
            cub = UguiMaker.newGameObject("cub2", this.dPar);
            UguiMaker.InitGameObj(cub.gameObject, this.dPar, "cub2_" + i.ToString(), tempPos, Vector3.one * 0.8f);
            Image img = UguiMaker.newImage(string.Empty, cub.transform, "pandawaiter_sprite", "cub2_2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, cub.transform, "cub2_2", Vector3.zero, Vector3.one);
        }
        // The panda starts off-screen at x -930 inside animalPar. Its Panda component drives every
        // later move and pour animation.
        this.animal = ResManager.GetPrefab("pandawaiter_prefab", "panda");
        UguiMaker.InitGameObj(this.animal, this.animalPar, "panda", new Vector3(-930f, -300f, 0f), Vector3.one * 0.8f);
        this._panda = this.animal.AddComponent<Panda>();
        this._panda.Play_Down();
        yield return new WaitForSeconds(0.1f);
        // cubPar holds two cups. For k = 1 the x is -48 + 148 = 100. Each cup's children are the
        // shadow (index 0) and then cub2_0, cub2_1 and cub2_2 (indices 1 to 3). GetChild(2) is
        // therefore the cub2_1 image at y 30, which is used as that cup's water layer.
        this.cubPar = UguiMaker.newGameObject("cubPar", base.transform).transform;
        UguiMaker.InitGameObj(this.cubPar.gameObject, base.transform, "cubPar", new Vector3(-120f, -270f, 0f), Vector3.one * 0.8f);
        this.cubPar.gameObject.SetActive(false);
        Vector3[] posV2 = new Vector3[]
        {
            new Vector3(0f, 70f, 0f),
            new Vector3(0f, 30f, 0f),
            Vector3.zero
        };
        for (int k = 0; k < 2; k++)
        {
            Transform tcub = UguiMaker.newGameObject(string.Empty, this.cubPar).transform;
            UguiMaker.InitGameObj(tcub.gameObject, this.cubPar, "cub" + k.ToString(), new Vector3((float)(-48 + k * 148), 0f, 0f), Vector3.one);
            Image shadow = UguiMaker.newImage(string.Empty, tcub, "pandawaiter_sprite", "shadow2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(shadow.gameObject, tcub, "shadow2", new Vector3(-2f, -64f, 0f), Vector3.one);
            for (int l = 0; l < 3; l++)
            {
                Image img = UguiMaker.newImage("cub", tcub, "pandawaiter_sprite", "cub2_" + l.ToString(), false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, tcub, "cub2_" + l.ToString(), posV2[l], Vector3.one);
                // The second cup's water layer starts hidden. The first cup's is hidden separately
                // at 95, so both cups start empty.
                if (k > 0 && l == 1)
                {
                    img.gameObject.SetActive(false);
                }
            }
        }
        // pcub animates cubPar as a whole. At 254 it is moved into tabcub and scaled down.
        PandaCub pcub = this.cubPar.gameObject.AddComponent<PandaCub>();
        Transform cub0 = this.cubPar.GetChild(0);
        Transform water0 = cub0.GetChild(2);
        water0.gameObject.SetActive(false);
        tempPos = new Vector3(-38.5f, -163f, 0f);
        for (int m = 0; m < 1; m++)
        {
            cub = UguiMaker.newGameObject("bottle", this.uPar);
            UguiMaker.InitGameObj(cub.gameObject, this.uPar, "cub3_" + m.ToString(), tempPos, Vector3.one * 0.7f);
            Image img2 = UguiMaker.newImage(string.Empty, cub.transform, "pandawaiter_sprite", "cub3_" + m.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img2.gameObject, cub.transform, "cub3_" + m.ToString(), new Vector3(0f, -78f, 0f), Vector3.one);
        }
        cub.gameObject.SetActive(false);
        // The dPar bottle's children end up in this order: waterColum at index 0, the w1 holder at
        // index 1 and the cub3_2 image at index 2.
        Transform bottle = UguiMaker.newGameObject("bottle", this.dPar).transform;
        UguiMaker.InitGameObj(bottle.gameObject, this.dPar, "bottle", new Vector3(-40f, -300f, 0f), Vector3.one * 0.7f);
        Image waterColum = UguiMaker.newImage(string.Empty, bottle, "pandawaiter_sprite", "waterColum", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(waterColum.gameObject, bottle, "waterColum", Vector3.zero, Vector3.one);
        // With the pivot at the top centre, the 170-unit height extends downward from the anchored
        // point at y 86.
        waterColum.rectTransform.pivot = new Vector2(0.5f, 1f);
        waterColum.rectTransform.anchoredPosition3D = new Vector3(150f, 86f, 0f);
        waterColum.rectTransform.sizeDelta = new Vector2(15f, 170f);
        waterColum.gameObject.SetActive(false);
        PandaWater pw = null;
        // On n = 1 the loop builds the w1 holder with five hidden images, w1 to w5, at rising y
        // values and scale 1.42, and keeps its PandaWater in pw for the pour at 287. On n = 2 it
        // adds the cub3_2 image at the same x, 157.
        for (int n = 1; n <= 2; n++)
        {
            tempPos = new Vector3(157f, 0f, 0f);
            if (n == 2)
            {
                Image img2 = UguiMaker.newImage(string.Empty, bottle, "pandawaiter_sprite", "cub3_" + n.ToString(), false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img2.gameObject, bottle, "cub3_" + n.ToString(), tempPos, Vector3.one);
            }
            if (n == 1)
            {
                Transform w = UguiMaker.newGameObject("w1", bottle).transform;
                UguiMaker.InitGameObj(w.gameObject, bottle, "w1", tempPos, Vector3.one * 0.7f);
                Vector3[] posV3 = new Vector3[]
                {
                    new Vector3(0f, -152f, 0f),
                    new Vector3(0f, -127f, 0f),
                    new Vector3(0f, -90f, 0f),
                    new Vector3(0f, -65f, 0f),
                    new Vector3(0f, -37f, 0f)
                };
                for (int j = 1; j <= 5; j++)
                {
                    Image img2 = UguiMaker.newImage(string.Empty, w, "pandawaiter_sprite", "w" + j.ToString(), false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img2.gameObject, w, "w" + j.ToString(), posV3[j - 1], Vector3.one * 1.42f);
                    img2.gameObject.SetActive(false);
                }
                w.gameObject.SetActive(false);
                pw = w.gameObject.AddComponent<PandaWater>();
            }
        }
        bottle.gameObject.SetActive(false);
        // bottlePar gets three images: cub3_0, w5 (because k == 1 swaps the sprite name) and
        // cub3_2. The shadow is then moved to the front of the order, so the children are shadow
        // 0, cub3_0 1, w5 2 and cub3_2 3. That makes GetChild(2) at 167 the w5 image.
        this.bottlePar = UguiMaker.newGameObject("bottlePar", base.transform).transform;
        UguiMaker.InitGameObj(this.bottlePar.gameObject, base.transform, "bottlePar", Vector3.zero, Vector3.one * 0.7f);
        this.bottlePar.gameObject.SetActive(false);
        posV2 = new Vector3[]
        {
            new Vector3(98f, -309f, 0f),
            new Vector3(98f, -450f, 0f),
            new Vector3(98f, -425f, 0f)
        };
        for (int k = 0; k < 3; k++)
        {
            string spriteName = "cub3_" + k.ToString();
            if (k == 1)
            {
                spriteName = "w5";
            }
            Image img3 = UguiMaker.newImage(string.Empty, this.bottlePar, "pandawaiter_sprite", spriteName, false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img3.gameObject, this.bottlePar, spriteName, posV2[k], Vector3.one);
        }
        Image _shadow = UguiMaker.newImage(string.Empty, this.bottlePar, "pandawaiter_sprite", "shadow2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_shadow.gameObject, this.bottlePar, "shadow", new Vector3(98f, -534f, 0f), Vector3.one * 1.5f);
        _shadow.transform.SetAsFirstSibling();
        Transform botwater = this.bottlePar.GetChild(2);
        botwater.gameObject.SetActive(false);
        // btcub animates this first bottlePar. At 322 it is reparented into botTab.
        PandaCub btcub = this.bottlePar.gameObject.AddComponent<PandaCub>();
        this.uPar.gameObject.SetActive(false);
        this.dPar.gameObject.SetActive(false);
        // The panda walks in from x -930 to x -320 at y -380. Its Init is called before its
        // positions are set and CtrlMove starts.
        this.animal.transform.SetAsFirstSibling();
        this._panda.Init();
        this._panda.initPos = new Vector3(-930f, -380f, 0f);
        this._panda.targetPos = new Vector3(-320f, -380f, 0f);
        this._panda.CtrlMove();
        PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        yield return new WaitForSeconds(2.5f);
        this._panda.Play_Down();
        yield return new WaitForSeconds(0.2f);
        // Three temporary images fly from near (-227, -195) to targets at x -160, -42 and 68.
        // These targets are close to where the real groups appear: -120 + 0.8 × -48 ≈ -158, -120 +
        // 0.8 × 100 = -40, and 0.7 × 98 ≈ 69. After 0.3 s the real groups are shown and the
        // temporaries hidden.
        Image cubtemp = UguiMaker.newImage("cub", base.transform, "pandawaiter_sprite", "cub2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(cubtemp.gameObject, base.transform, "cub2", new Vector3(-300f, -195f, 0f), Vector3.one * 0.5f);
        PandaCub pcubtemp = cubtemp.gameObject.AddComponent<PandaCub>();
        pcubtemp.initPos = new Vector3(-227f, -195f, 0f);
        pcubtemp.tarPos = new Vector3(-160f, -266f, 0f);
        pcubtemp.initScale = Vector3.one * 0.5f;
        pcubtemp.tarScale = Vector3.one * 1.1f;
        pcubtemp.CtrlMove();
        Image cubtemp1 = UguiMaker.newImage("cub", base.transform, "pandawaiter_sprite", "cub2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(cubtemp1.gameObject, base.transform, "cub2", new Vector3(-300f, -195f, 0f), Vector3.one * 0.5f);
        pcubtemp = cubtemp1.gameObject.AddComponent<PandaCub>();
        pcubtemp.initPos = new Vector3(-227f, -195f, 0f);
        pcubtemp.tarPos = new Vector3(-42f, -266f, 0f);
        pcubtemp.initScale = Vector3.one * 0.5f;
        pcubtemp.tarScale = Vector3.one * 1.1f;
        pcubtemp.CtrlMove();
        Image cubtemp2 = UguiMaker.newImage("cub", base.transform, "pandawaiter_sprite", "cub3", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(cubtemp2.gameObject, base.transform, "cub3", new Vector3(-260f, -157f, 0f), Vector3.one * 0.5f);
        pcubtemp = cubtemp2.gameObject.AddComponent<PandaCub>();
        pcubtemp.initPos = new Vector3(-227f, -195f, 0f);
        pcubtemp.tarPos = new Vector3(68f, -266f, 0f);
        pcubtemp.initScale = Vector3.one * 0.5f;
        pcubtemp.tarScale = Vector3.one * 0.7f;
        pcubtemp.CtrlMove();
        yield return new WaitForSeconds(0.3f);
        this.bottlePar.gameObject.SetActive(true);
        this.cubPar.gameObject.SetActive(true);
        this.dPar.gameObject.SetActive(true);
        this.uPar.gameObject.SetActive(true);
        cubtemp.gameObject.SetActive(false);
        cubtemp1.gameObject.SetActive(false);
        cubtemp2.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        // uPar becomes a child of the panda's "z" node and is moved first so it draws behind that
        // node's other children. It then moves with the panda during the pour animations.
        Transform z = this.animal.transform.Find("z");
        this.uPar.SetParent(z);
        this.uPar.SetAsFirstSibling();
        yield return new WaitForSeconds(1.23f);
        // The first cup is hidden while Play_Pour1 runs for 1.65 s. It is then shown again with
        // its water layer on.
        cub0.gameObject.SetActive(false);
        this._panda.Play_Pour1();
        yield return new WaitForSeconds(1.65f);
        cub0.gameObject.SetActive(true);
        water0.gameObject.SetActive(true);
        this.uPar.gameObject.SetActive(false);
        // The panda shifts 118 units right, and dPar is shifted by the same amount so it stays
        // aligned: dPar's x goes from -120 to -2.
        this._panda.initPos = this.animal.transform.localPosition;
        this._panda.targetPos = this._panda.initPos + new Vector3(118f, 0f, 0f);
        this._panda.CtrlChangePos();
        this.dPar.localPosition += new Vector3(118f, 0f, 0f);
        // The second cup goes through the same pour. It is hidden while uPar is visible and then
        // shown with its GetChild(2) water layer.
        Transform cub1 = this.cubPar.GetChild(1);
        cub1.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        this.uPar.gameObject.SetActive(true);
        cub1.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.15f);
        cub1.gameObject.SetActive(true);
        Transform water = cub1.GetChild(2);
        water.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        // dPar's child 1 is the bottle group built at 105. Hiding it together with uPar, dPar and
        // the panda's hand closes the first pour stage.
        Transform dc1 = this.dPar.GetChild(1);
        dc1.gameObject.SetActive(false);
        this.dPar.gameObject.SetActive(false);
        this.uPar.gameObject.SetActive(false);
        Transform hand = z.Find("hand");
        hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // tabcub starts off-screen at y 500, and its PandaCub is configured to bring it down to y
        // 0.
        GameObject tabcub = UguiMaker.newGameObject("tabcub", base.transform);
        UguiMaker.InitGameObj(tabcub, base.transform, "tabcub", new Vector3(193f, 500f, 0f), Vector3.one);
        PandaCub tpdc = tabcub.AddComponent<PandaCub>();
        tpdc.initPos = new Vector3(193f, 500f, 0f);
        tpdc.tarPos = new Vector3(193f, 0f, 0f);
        tpdc.initScale = Vector3.one;
        tpdc.tarScale = Vector3.one;
        tpdc.Init();
        yield return new WaitForSeconds(1f);
        // The cup pair leaves its place beside the desk and joins tabcub. It moves from (-120,
        // -270) to (50, 0) and shrinks from scale 1 to 0.5 before blinking.
        pcub.transform.SetParent(tabcub.transform);
        pcub.initPos = new Vector3(-120f, -270f, 0f);
        pcub.tarPos = new Vector3(50f, 0f, 0f);
        pcub.initScale = Vector3.one;
        pcub.tarScale = Vector3.one * 0.5f;
        pcub.CtrlMove();
        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-1" + ApkInfo.GetTipsLastName(), 1f, false);
        yield return new WaitForSeconds(2f);
        pcub.CtrlBlinkScale();
        yield return new WaitForSeconds(3f);
        // tabcub moves to (-490, 276) at scale 0.6 and is then reparented to the "bg" sibling.
        // This requires this object's parent to have a child named "bg".
        tpdc.initPos = Vector3.zero;
        tpdc.tarPos = new Vector3(-490f, 276f, 0f);
        tpdc.initScale = Vector3.one;
        tpdc.tarScale = Vector3.one * 0.6f;
        tpdc.CtrlMove();
        yield return new WaitForSeconds(1f);
        Transform bg = base.transform.parent.Find("bg");
        tpdc.transform.SetParent(bg);
        // Only the first cup in uPar and in dPar is hidden, so their bottle children (index 1) can
        // be shown for the second pour.
        this.uPar.GetChild(0).gameObject.SetActive(false);
        this.dPar.GetChild(0).gameObject.SetActive(false);
        // The panda shifts a further 110 units right, starting from wherever it currently stands.
        this._panda.initPos = this.animal.transform.localPosition;
        this._panda.targetPos = this.animal.transform.localPosition + new Vector3(110f, 0f, 0f);
        this._panda.CtrlChangePos();
        this.uPar.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        // uPar is reparented to z again and moved first before the bottle pour. The resting
        // bottlePar is hidden while the panda holds the bottle.
        this.uPar.SetParent(z);
        this.uPar.SetAsFirstSibling();
        this.uPar.gameObject.SetActive(true);
        this.dPar.gameObject.SetActive(true);
        Transform bot = this.dPar.GetChild(1);
        bot.gameObject.SetActive(true);
        this.uPar.GetChild(1).gameObject.SetActive(true);
        this.bottlePar.gameObject.SetActive(false);
        pw.gameObject.SetActive(true);
        this._panda.Play_Pour2();
        pw.CtrlWater();
        // The column shows for 1.8 s, hides for 1 s, then reappears 10 units higher (y 86 to 96)
        // for 2.7 s.
        yield return new WaitForSeconds(1f);
        waterColum.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.8f);
        waterColum.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        waterColum.rectTransform.anchoredPosition3D = new Vector3(150f, 96f, 0f);
        waterColum.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.7f);
        waterColum.gameObject.SetActive(false);
        // The resting bottlePar comes back with its w5 child (botwater) visible, showing the
        // filled bottle.
        _shadow.gameObject.SetActive(true);
        this.bottlePar.gameObject.SetActive(true);
        botwater.gameObject.SetActive(true);
        this.dPar.gameObject.SetActive(false);
        this.uPar.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        // The panda leaves toward x 900 and keeps its current y.
        Vector3 initpos = this.animal.transform.localPosition;
        this._panda.initPos = initpos;
        initpos.x = 900f;
        this._panda.targetPos = initpos;
        this._panda.CtrlLeave();
        hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // bottlePar is moved last so it draws above botTab, which was created after it.
        GameObject botTab = UguiMaker.newGameObject("botTab", base.transform);
        UguiMaker.InitGameObj(botTab, base.transform, "botTab", new Vector3(0f, 500f, 0f), Vector3.one);
        tpdc = botTab.AddComponent<PandaCub>();
        tpdc.initPos = new Vector3(0f, 500f, 0f);
        tpdc.tarPos = Vector3.zero;
        tpdc.initScale = Vector3.one;
        tpdc.tarScale = Vector3.one;
        tpdc.BotInit();
        this.bottlePar.SetAsLastSibling();
        yield return new WaitForSeconds(1f);
        // The filled bottle joins botTab. It moves to (-190, 176) and shrinks to scale 0.4.
        btcub.transform.SetParent(botTab.transform);
        btcub.initPos = new Vector3(0f, 0f, 0f);
        btcub.tarPos = new Vector3(-190f, 176f, 0f);
        btcub.initScale = Vector3.one;
        btcub.tarScale = Vector3.one * 0.4f;
        btcub.CtrlMove();
        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-2" + ApkInfo.GetTipsLastName(), 1f, false);
        yield return new WaitForSeconds(0.8f);
        // The loop starts at index 1, skipping the first result. Only components on objects named
        // cub2 or cub3 are made to blink.
        PandaCub[] pds = botTab.GetComponentsInChildren<PandaCub>();
        for (int m = 1; m < pds.Length; m++)
        {
            if (pds[m].name == "cub2" || pds[m].name == "cub3")
            {
                pds[m].CtrlBlinkScale();
            }
        }
        yield return new WaitForSeconds(3f);
        // botTab moves to (-200, 276) at scale 0.6 and is then parented under bg, as tabcub was.
        tpdc.initPos = Vector3.zero;
        tpdc.tarPos = new Vector3(-200f, 276f, 0f);
        tpdc.initScale = Vector3.one;
        tpdc.tarScale = Vector3.one * 0.6f;
        tpdc.CtrlMove();
        yield return new WaitForSeconds(0.2f);
        tpdc.transform.SetParent(bg);
        this.uPar.GetChild(1).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        // The panda is placed back at x -930, now at y -340, and walks in to x -200. dPar is moved
        // to (0, 40).
        this._panda.transform.localPosition = new Vector3(-930f, -340f, 0f);
        this._panda.initPos = new Vector3(-930f, -340f, 0f);
        this._panda.targetPos = new Vector3(-200f, -340f, 0f);
        this._panda.CtrlMove();
        this.dPar.localPosition = new Vector3(0f, 40f, 0f);
        yield return new WaitForSeconds(2.5f);
        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-3" + ApkInfo.GetTipsLastName(), 1f, true);
        this._panda.Play_Down();
        yield return new WaitForSeconds(0.4f);
        // bottlePar now points to a new group. The earlier one stays under botTab, and Settle
        // hides this new one. After the shadow is moved first, the children are shadow, cub3_0,
        // cub3_1 and cub3_2, so GetChild(2) at 374 is cub3_1, which starts hidden.
        this.bottlePar = UguiMaker.newGameObject("bottlePar", base.transform).transform;
        UguiMaker.InitGameObj(this.bottlePar.gameObject, base.transform, "bottlePar", new Vector3(-100f, 76f, 0f), Vector3.one * 0.5f);
        posV2 = new Vector3[]
        {
            new Vector3(-56f, -270f, 0f),
            new Vector3(-57f, -432f, 0f),
            new Vector3(-56f, -387f, 0f)
        };
        for (int k = 0; k < 3; k++)
        {
            Image img3 = UguiMaker.newImage(string.Empty, this.bottlePar, "pandawaiter_sprite", "cub3_" + k.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img3.gameObject, this.bottlePar, "cub3_" + k.ToString(), posV2[k], Vector3.one);
        }
        _shadow = UguiMaker.newImage(string.Empty, this.bottlePar, "pandawaiter_sprite", "shadow2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_shadow.gameObject, this.bottlePar, "shadow2", new Vector3(-57f, -495f, 0f), Vector3.one * 1.5f);
        _shadow.transform.SetAsFirstSibling();
        _shadow.gameObject.SetActive(false);
        botwater = this.bottlePar.GetChild(2);
        botwater.gameObject.SetActive(false);
        // The new bottle grows from scale 0.5 at (-100, 76) to 0.7 at (0, 10). Its shadow is only
        // shown after 0.4 s.
        btcub = this.bottlePar.gameObject.AddComponent<PandaCub>();
        btcub.initPos = new Vector3(-100f, 76f, 0f);
        btcub.tarPos = new Vector3(0f, 10f, 0f);
        btcub.initScale = Vector3.one * 0.5f;
        btcub.tarScale = Vector3.one * 0.7f;
        btcub.CtrlMove();
        yield return new WaitForSeconds(0.4f);
        _shadow.gameObject.SetActive(true);
        this._panda.initPos = new Vector3(-200f, -340f, 0f);
        this._panda.targetPos = new Vector3(900f, -340f, 0f);
        this._panda.CtrlLeave();
        // The add and minus buttons sit 50 units above and below centre. Each gets a BoxCollider
        // sized to its rect so Physics.Raycast in Update can hit it.
        this.buttonPar = UguiMaker.newGameObject("buttonPar", base.transform).transform;
        UguiMaker.InitGameObj(this.buttonPar.gameObject, base.transform, "buttonPar", new Vector3(810f, -300f, 0f), Vector3.one * 1.2f);
        string[] btns = new string[]
        {
            "add",
            "minus"
        };
        posV2 = new Vector3[]
        {
            new Vector3(0f, 50f, 0f),
            new Vector3(0f, -50f, 0f)
        };
        BoxCollider bc = null;
        for (int j = 0; j < 2; j++)
        {
            Image img4 = UguiMaker.newImage(string.Empty, this.buttonPar, "pandawaiter_sprite", btns[j], false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img4.gameObject, this.buttonPar, btns[j], posV2[j], Vector3.one);
            bc = img4.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = img4.rectTransform.sizeDelta;
            // Layer 10 marks add and minus. Update uses it to tell them apart from the submit
            // button, which keeps its default layer.
            img4.gameObject.layer = 10;
        }
        this.button = UguiMaker.newImage("button", this.buttonPar, "pandawaiter_sprite", "button_up", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(this.button.gameObject, this.buttonPar, "button_up", new Vector3(153f, 0f, 0f), Vector3.one);
        // Both sprites are cached so Update can swap the submit button between its up and down
        // looks.
        this.btnUp = ResManager.GetSprite("pandawaiter_sprite", "button_up", LoadResourcesEnum.Ab);
        this.btnDown = ResManager.GetSprite("pandawaiter_sprite", "button_down", LoadResourcesEnum.Ab);
        bc = this.button.gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        bc.size = this.button.rectTransform.sizeDelta;
        // The button panel slides in from x 810 to x 390 at a fixed scale of 1.2.
        PandaCub pcp = this.buttonPar.gameObject.AddComponent<PandaCub>();
        pcp.initPos = new Vector3(810f, -300f, 0f);
        pcp.tarPos = new Vector3(390f, -300f, 0f);
        pcp.initScale = Vector3.one * 1.2f;
        pcp.tarScale = Vector3.one * 1.2f;
        pcp.CtrlSMove();
        yield return new WaitForSeconds(0.1f);
        // dcubPar holds the player's cups in slot order, and each cup's x is -800 + slot × 145.
        // num is still its default 0 here, so this first cup is named "0" and sits at x -800.
        this.dcubPar = UguiMaker.newGameObject("dcubPar", base.transform).transform;
        UguiMaker.InitGameObj(this.dcubPar.gameObject, base.transform, "dcubPar", new Vector3(-95f, -370f, 0f), Vector3.one * 0.6f);
        Transform cp = UguiMaker.newGameObject(this.num.ToString(), this.dcubPar).transform;
        UguiMaker.InitGameObj(cp.gameObject, this.dcubPar, this.num.ToString(), new Vector3((float)(-800 + this.num * 145), 0f, 0f), Vector3.zero);
        RectTransform rt = cp.GetComponent<RectTransform>();
        // With a bottom-centre pivot, the cup grows upward from its base as it scales up from
        // zero.
        rt.pivot = new Vector2(0.5f, 0f);
        posV2 = new Vector3[]
        {
            new Vector3(0f, 70f, 0f),
            new Vector3(0f, 30f, 0f),
            Vector3.zero
        };
        Image sdow = UguiMaker.newImage(string.Empty, cp, "pandawaiter_sprite", "shadow2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(sdow.gameObject, cp, "shadow", new Vector3(-2f, -64f, 0f), Vector3.one);
        for (int j = 0; j < 3; j++)
        {
            Image img4 = UguiMaker.newImage("cub", cp, "pandawaiter_sprite", "cub2_" + j.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img4.gameObject, cp, "cub2_" + j.ToString(), posV2[j], Vector3.one);
            // The middle layer is renamed "water" and hidden. Settle finds it by that name to show
            // each cup filling.
            if (j == 1)
            {
                img4.name = "water";
                img4.gameObject.SetActive(false);
            }
        }
        PandaCub pc = cp.gameObject.AddComponent<PandaCub>();
        pc.tarScale = Vector3.one;
        pc.CtrlScale();
        // num becomes 1 because exactly one cup now exists. Update's add and minus logic relies on
        // num matching the visible cup count.
        this.num = 1;
        // The question mark starts at scale zero, and PandaQ grows it. Update hides it on the
        // first press that hits a collider.
        this.qm = UguiMaker.newImage("cub", base.transform, "pandawaiter_sprite", "qmark", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(this.qm.gameObject, base.transform, "qmark", new Vector3(-460f, -343f, 0f), Vector3.zero);
        PandaQ pq = this.qm.gameObject.AddComponent<PandaQ>();
        pq.CtrlScale();

        // The star effect is attached to the submit button and is played by Settle on a correct
        // answer.
        this.effect = ResManager.GetPrefab("pandawaiter_prefab", "effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(this.effect.gameObject, this.button.transform, "effect", Vector3.zero, Vector3.one);
        
        // Input is enabled here, before the hint hand appears, so a press during the next 2 s
        // stops the hand from being shown.
        this.canClick = true;
        Vector3 hpos = new Vector3(430f, -260f, 0f);
        this.mhand = UguiMaker.newGameObject("hand", base.transform).transform;
        UguiMaker.InitGameObj(this.mhand.gameObject, base.transform, "hand", hpos, Vector3.zero);
        PandaHand nnha = this.mhand.gameObject.AddComponent<PandaHand>();
        nnha.Init();
        yield return new WaitForSeconds(2f);
        // The hint hand starts at scale zero. It is only made visible and played if no press has
        // been registered yet.
        if (!this.clicked)
        {
            this.mhand.transform.localScale = Vector3.one;
            nnha.CtrlPlay();
        }
        yield return new WaitForSeconds(3f);
        // Destroying the panda also destroys the children under it, including uPar, which is still
        // parented to its "z" node.
        UnityEngine.Object.Destroy(this.animal);
        yield break;
    }

    /// <summary>
    /// Each frame handles a press and then a release. A new press is only taken while mSelect is
    /// null, and every release clears it, so each pressed object is handled once per click.
    /// </summary>
    private void Update()
    {
        if (!this.canClick)
        {
            return;
        }

        if (this.mSelect == null && Input.GetMouseButtonDown(0))
        {
            // The ray is cast from the main camera through the mouse position. It can only hit
            // objects with colliders, such as the three buttons.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                this.qm.gameObject.SetActive(false);

                PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down", 1f);
                this.mSelect = hit.transform;
                // Add and minus show the press by scaling to 1.2. Any other hit, normally the
                // submit button, swaps to the down sprite, and SetNativeSize resizes the image to
                // that sprite.
                if (this.mSelect.name == "add" || this.mSelect.name == "minus")
                {
                    this.mSelect.localScale = Vector3.one * 1.2f;
                }
                else
                {
                    this.button.sprite = this.btnDown;
                    this.button.SetNativeSize();
                }
            }
            if (this.mSelect != null)
            {
                // Only the first press changes the hint hand: a layer 10 hit while isDown is false
                // moves a visible hand to (600, -294), and a hit on anything else hides it. Any
                // later press also hides it.
                if (!this.clicked)
                {
                    this.clicked = true;
                    if (this.mSelect.gameObject.layer == 10)
                    {
                        if (!this.isDown)
                        {

                            this.isDown = false;
                            if (this.mhand.gameObject.activeSelf)
                            {
                                this.mhand.transform.localPosition = new Vector3(600f, -294f, 0f);
                            }
                        }
                    }
                    else if (this.mhand.gameObject.activeSelf)
                    {
                        this.mhand.gameObject.SetActive(false);
                    }
                }
                else if (this.mhand.gameObject.activeSelf)
                {
                    this.mhand.gameObject.SetActive(false);
                }
            }

        }

        if (Input.GetMouseButtonUp(0))
        {

            if (this.mSelect != null)
            {
                PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up", 1f);

                // Resetting the scale to one undoes the 1.2 press scale on add and minus.
                this.mSelect.localScale = Vector3.one;
                if (this.mSelect.name == "add")
                {
                    // The count is capped at 10: at 10 a tip plays and nothing is added. Otherwise
                    // CreateCub fills slot num and num increases. For example, num 1 fills slot 1
                    // and becomes 2.
                    if (this.num >= 10)
                    {
                        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-4" + ApkInfo.GetTipsLastName(), 1f, false);
                    }
                    else
                    {
                        this.CreateCub(this.num);
                        this.num++;
                    }
                }
                else if (this.mSelect.name == "minus")
                {
                    // At zero a tip plays. Otherwise the cup in slot num - 1 shrinks to scale zero
                    // but is kept, so a later add can regrow it. For example, num 3 shrinks child
                    // 2 and becomes 2.
                    if (this.num <= 0)
                    {
                        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-5" + ApkInfo.GetTipsLastName(), 1f, false);
                    }
                    else
                    {
                        Transform child = this.dcubPar.GetChild(this.num - 1);
                        PandaCub pc = child.GetComponent<PandaCub>();
                        pc.tarScale = Vector3.zero;
                        pc.CtrlScale();
                        this.num--;
                    }
                }
                else
                {
                    // The up sprite is restored before the answer is checked. Four cups counts as
                    // correct.
                    this.button.sprite = this.btnUp;
                    this.button.SetNativeSize();
                    if (this.num == 4)
                    {
                        this.canClick = false;
                        this.CtrlSettle();
                        // Random.Range with ints returns 101 to 1000, so % 2 gives 0 or 1 and the
                        // tip number is 8 or 9. Input is turned off so Settle runs only once.
                        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-" + (UnityEngine.Random.Range(101, 1001) % 2 + 8).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                        GlobalParam.AddQuesCorrect();
                    }
                    else
                    {
                        // A wrong count plays tip 6 or 7 and records an error. canClick stays
                        // true, so the player can change the cups and submit again.
                        PandaWaiterCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-7-" + (UnityEngine.Random.Range(101, 1001) % 2 + 6).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
                        GlobalParam.AddQuesError();
                    }
                }
            }
            this.mSelect = null;
        }
    }

    /// <summary>
    /// Slots fill from index 0 upward, and minus always shrinks the highest full-size cup, so a
    /// slot below childCount already holds a shrunk cup that only needs to grow back. Slot 3, for
    /// example, is already child 3.
    /// </summary>
    private void CreateCub(int _num = 0)
    {
        int childCount = this.dcubPar.childCount;
        if (_num < childCount)
        {
            Transform child = this.dcubPar.GetChild(_num);
            PandaCub pc = child.GetComponent<PandaCub>();
            pc.tarScale = Vector3.one;
            pc.CtrlScale();
        }
        else
        {
            Transform cp = UguiMaker.newGameObject(_num.ToString(), this.dcubPar).transform;
            // The x comes from this.num, which Update passes as _num, so slot n sits at -800 + n ×
            // 145. For example, slot 3 is at x -365 and slot 9, the highest reachable, is at x
            // 505.
            UguiMaker.InitGameObj(cp.gameObject, this.dcubPar, _num.ToString(), new Vector3((float)(-800 + this.num * 145), 0f, 0f), Vector3.zero);
            RectTransform rt = cp.GetComponent<RectTransform>();
            rt.pivot = new Vector2(0.5f, 0f);
            Vector3[] posV = new Vector3[]
            {
                new Vector3(0f, 70f, 0f),
                new Vector3(0f, 30f, 0f),
                Vector3.zero
            };
            Image sdow = UguiMaker.newImage(string.Empty, cp, "pandawaiter_sprite", "shadow2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(sdow.gameObject, cp, "shadow2", new Vector3(-2f, -64f, 0f), Vector3.one);
            // The layout matches the first cup built in TInit: shadow, cub2_0, a hidden "water"
            // layer and cub2_2, with the cup growing from scale zero.
            for (int j = 0; j < 3; j++)
            {
                Image img = UguiMaker.newImage("cub", cp, "pandawaiter_sprite", "cub2_" + j.ToString(), false, LoadResourcesEnum.Ab);
                UguiMaker.InitGameObj(img.gameObject, cp, "cub2_" + j.ToString(), posV[j], Vector3.one);
                if (j == 1)
                {
                    img.name = "water";
                    img.gameObject.SetActive(false);
                }
            }
            PandaCub pc = cp.gameObject.AddComponent<PandaCub>();
            pc.tarScale = Vector3.one;
            pc.CtrlScale();
        }
    }

    private void CtrlSettle()
    {
        base.StartCoroutine(this.Settle());
    }

    /// <summary>
    /// The effect and its sound start only if the effect is not already playing. dPar is destroyed
    /// because the final animation no longer uses it.
    /// </summary>
    private IEnumerator Settle()
    {
        if (!this.effect.isPlaying)
        {
            PandaWaiterCtrl.gInstanse.mSound.PlayShortDefaultAb("effect", 1f);
            this.effect.Play();
        }
        UnityEngine.Object.Destroy(this.dPar.gameObject);
        yield return new WaitForSeconds(1f);
        // The button panel slides down off-screen to y -600.
        PandaCub pcp = this.buttonPar.GetComponent<PandaCub>();
        pcp.initPos = new Vector3(390f, -300f, 0f);
        pcp.tarPos = new Vector3(390f, -600f, 0f);
        pcp.initScale = Vector3.one * 1.2f;
        pcp.tarScale = Vector3.one * 1.2f;
        pcp.CtrlSMove();
        yield return new WaitForSeconds(0.2f);
        // dcubPar slides from x -95 to 316 at scale 0.6. Its first four cups then land near the
        // pos values below: 316 + 0.6 × -800 = -164, 316 + 0.6 × -655 ≈ -77, 316 + 0.6 × -510 = 10
        // and 316 + 0.6 × -365 = 97.
        pcp = this.dcubPar.gameObject.AddComponent<PandaCub>();
        pcp.initPos = new Vector3(-95f, -370f, 0f);
        pcp.tarPos = new Vector3(316f, -370f, 0f);
        pcp.initScale = Vector3.one * 0.6f;
        pcp.tarScale = Vector3.one * 0.6f;
        pcp.CtrlSMove();
        yield return new WaitForSeconds(0.2f);
        Image up = UguiMaker.newImage(string.Empty, base.transform, "pandawaiter_sprite", "cub2_0", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(up.gameObject, base.transform, "up", new Vector3(96f, -300f, 0f), Vector3.one * 0.6f);
        up.gameObject.SetActive(false);
        Transform wcubPar = UguiMaker.newGameObject(string.Empty, base.transform).transform;
        UguiMaker.InitGameObj(wcubPar.gameObject, base.transform, "wcubPar", new Vector3(-37f, -370f, 0f), Vector3.one * 0.7f);
        PandaCub btcub = wcubPar.gameObject.AddComponent<PandaCub>();
        // The bottle prefab's PandaBottle plays its pour while wcubPar moves to (-50, -290). The
        // second bottlePar is hidden at the same moment.
        Transform wbt = ResManager.GetPrefab("pandawaiter_prefab", "bottle").transform;
        UguiMaker.InitGameObj(wbt.gameObject, wcubPar, "bottle", Vector3.zero, Vector3.one);
        PandaBottle pb = wbt.gameObject.AddComponent<PandaBottle>();
        pb.Play_Pour();
        this.bottlePar.gameObject.SetActive(false);
        btcub.initScale = Vector3.one * 0.7f;
        btcub.tarScale = Vector3.one * 0.7f;
        btcub.initPos = wcubPar.localPosition;
        btcub.tarPos = new Vector3(-50f, -290f, 0f);
        btcub.CtrlMove();
        Image down = UguiMaker.newImage(string.Empty, base.transform, "pandawaiter_sprite", "cub2_2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(down.gameObject, base.transform, "down", new Vector3(96f, -340f, 0f), Vector3.one * 0.6f);
        down.gameObject.SetActive(false);
        float bdeltax = 92f;
        Vector3[] pos = new Vector3[]
        {
            new Vector3(-164f, -300f, 0f),
            new Vector3(-76f, -300f, 0f),
            new Vector3(10f, -300f, 0f),
            new Vector3(97f, -300f, 0f)
        };
        Vector3 dpos = Vector3.zero;
        yield return new WaitForSeconds(0.8f);
        up.gameObject.SetActive(true);
        down.gameObject.SetActive(true);
        // For each of the four cups, the up and down images move to that cup, at y -300 and -340.
        // After 0.8 s the cup's "water" child is shown, so every cup in slots 0 to 3 must have a
        // child named water.
        for (int i = 0; i < 4; i++)
        {
            up.transform.localPosition = pos[i];
            dpos = pos[i];
            dpos.y = -340f;
            down.transform.localPosition = dpos;
            yield return new WaitForSeconds(0.8f);
            Transform tempcub = this.dcubPar.GetChild(i);
            Transform water = tempcub.Find("water");
            water.gameObject.SetActive(true);
            tempcub.gameObject.SetActive(true);
            // After each of the first three cups, the bottle jumps 92 units right of its current
            // position, which is roughly the spacing between the pos entries. There is no jump
            // after the last cup.
            if (i < 3)
            {
                Vector3 a = wcubPar.localPosition;
                btcub.initPos = a;
                a.x += bdeltax;
                btcub.transform.localPosition = a;
            }
        }
        up.gameObject.SetActive(false);
        down.gameObject.SetActive(false);
        wcubPar.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        // The controller is told the level has finished 2 s after the last cup fills.
        PandaWaiterCtrl.gInstanse.CallBackFinish1();
        yield break;
    }

    private Transform animalPar
    {
        get;
        set;
    }

    private Transform uPar
    {
        get;
        set;
    }

    private Transform dPar
    {
        get;
        set;
    }

    private Transform cubPar
    {
        get;
        set;
    }

    /// <summary>
    /// Children are the player cups, each at the index matching its slot and its x position.
    /// </summary>
    private Transform dcubPar
    {
        get;
        set;
    }

    /// <summary>
    /// Points to the first bottle group until 357 and to the second one after that; Settle hides
    /// the second.
    /// </summary>
    private Transform bottlePar
    {
        get;
        set;
    }

    private GameObject animal
    {
        get;
        set;
    }

    private Image desk
    {
        get;
        set;
    }

    private Image button
    {
        get;
        set;
    }

    private Image qm
    {
        get;
        set;
    }

    private Sprite btnUp
    {
        get;
        set;
    }

    private Sprite btnDown
    {
        get;
        set;
    }

    private Panda _panda
    {
        get;
        set;
    }

    /// <summary>
    /// Holds the object hit on the current press until mouse release. While it is set, new presses
    /// are ignored.
    /// </summary>
    private Transform mSelect
    {
        get;
        set;
    }

    private Transform mhand
    {
        get;
        set;
    }

    private Transform buttonPar
    {
        get;
        set;
    }

    private ParticleSystem effect
    {
        get;
        set;
    }

    /// <summary>
    /// This stays false until TInit finishes setting up, and becomes false again once a correct
    /// answer is submitted.
    /// </summary>
    private bool canClick;

    /// <summary>
    /// This is set on the first registered press. It stops the hint hand from appearing and limits
    /// the hand repositioning to that first press.
    /// </summary>
    private bool clicked;

    private bool isDown;
    /// <summary>
    /// This is set to 1 after the first cup is built and stays between 0 and 10 through the add and
    /// minus buttons.
    /// </summary>
    private int num;
}
