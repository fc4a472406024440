/*
 * Builds and runs a colouring level. Init loads the background and starts TInit, which creates
 * nine paintable semicircle pieces, a seven-swatch palette, a check button, an animated octopus,
 * three layered water strips and two hint hands. TDraw polls the mouse: pressing a palette swatch
 * picks a colour, and holding the button over a piece passes that colour and the pointer position
 * to KSHalfDraw.SetRawColor. Releasing the check button runs Check, which accepts the level only
 * when every piece reports mIsDraw. Finish then slides the button away and reports completion to
 * KnowSemicircleCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class KnowSemicircleLevel3 : MonoBehaviour
{
    /// <summary>
    /// Pieces built in TInit, in creation order 1 to 9; Check reads their mIsDraw flags.
    /// </summary>
    List<KSHalfDraw> mHalfDarws = new List<KSHalfDraw>();
    Transform mSelect;
    /// <summary>
    /// Starting hint hand, hidden the first time a swatch is clicked.
    /// </summary>
    Transform mhand;

    //绘制图片
    Image mMask { get; set; }
    Image button { get; set; }

    Texture bg { get; set; }
    Transform pen { get; set; }
    /// <summary>
    /// Second hint hand, shown once after the first colour pick and hidden as soon as a piece is
    /// painted.
    /// </summary>
    Image phand;
    /// <summary>
    /// Colour that is painted while dragging; it is used only after m_select_color becomes true.
    /// </summary>
    Color m_current_color = Color.white;
    private Color[] m_colors;
    Image m_selectcolor_frame;
    /// <summary>
    /// Painting stays disabled until a swatch has been clicked at least once.
    /// </summary>
    bool m_select_color = false;
    /// <summary>
    /// Guards the one-time display of phand.
    /// </summary>
    bool hasPaint;
    public RectTransform mWater0;
    public RectTransform mWater1;
    public RectTransform mWater2;
    /// <summary>
    /// The background texture is loaded only while bg is still null, but TInit is started on every
    /// call.
    /// </summary>
    public void Init()
    {
        if (bg == null)
        {
            bg = ResManager.GetTexture("knowsemicircle_texture", "bg3", LoadResourcesEnum.Ab);
            // Expects a sibling named bg that carries a RawImage, under the same parent.
            RawImage mBg = transform.parent.Find("bg").GetComponent<RawImage>();
            mBg.texture = bg;
            mBg.SetNativeSize();
        }
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-12" + ApkInfo.GetTipsLastName(), 1f, true);

        // Local positions of the nine pieces; entry i-1 belongs to the piece named i.
        Vector3[] posV = {
			new Vector3   (-184f,   -76.5f,    0f),
            new Vector3   (-42f,    34f,       0f),
            new Vector3   (0,   -95f,      0f),
            new Vector3   (97,  -12f,    0f),
            new Vector3   (210.6f,  -45f,      0f),
			new Vector3   (456.2f,  -19.5f,      0f),
            new Vector3   (397.6f,  -311.4f,      0f),
            new Vector3   (-408.4f,  -295f,      0f),
			new Vector3   (-330.5f,  -292f,      0f)
		};
        // Collider sizes for the same nine pieces, matched to posV by index, so both arrays must
        // keep the same length.
        Vector3[] bcSize = {
			new Vector3   (100f,  50f,      0f),
            new Vector3   (160f,  80f,      0f),
            new Vector3   (160f,  80f,       0f),
            new Vector3   (80f,  40f,      0f),
            new Vector3   (80f,  40f,      0f),
			new Vector3   (80f,  40f,      0f),
            new Vector3   (170,  80,      0f),
            new Vector3   (40f,  70f,      0f),
			new Vector3   (40f,  80f,      0f),
		};
        Transform shapePar = UguiMaker.newGameObject("shapePar", transform).transform;
        UguiMaker.InitGameObj(shapePar.gameObject, transform, "shapePar", Vector3.zero, Vector3.one);
        // Pieces are numbered from 1 so that the object name, index and the m_ and k_ sprite names
        // agree; i - 1 maps back to the 0-based arrays.
        for (int i = 1; i <= posV.Length; i++)
        {
            KSHalfDraw halfdraw = UguiMaker.newGameObject(i.ToString(), shapePar).AddComponent<KSHalfDraw>();
            halfdraw.transform.localPosition = posV[i - 1];
            halfdraw.index = i;
            // The m_ sprite becomes a hidden mask that clips the paint RawImage to the piece's
            // shape.
            halfdraw.mMask = UguiMaker.newImage("mask", halfdraw.transform, "knowsemicircle_sprite", "m_" + i, false, LoadResourcesEnum.Ab).gameObject.AddComponent<Mask>();
            halfdraw.mMask.showMaskGraphic = false;
            // Shrinks the mask by 4 units per axis, 2 on each edge; for example 100x50 becomes
            // 96x46.
            halfdraw.mMask.rectTransform.sizeDelta = new Vector2(halfdraw.mMask.rectTransform.sizeDelta.x - 4, halfdraw.mMask.rectTransform.sizeDelta.y - 4);
            halfdraw.mRaw = UguiMaker.newGameObject("raw", halfdraw.mMask.transform).AddComponent<RawImage>();
            halfdraw.mImg =
                UguiMaker.newImage("img", halfdraw.transform, "knowsemicircle_sprite", "k_" + i, false, LoadResourcesEnum.Ab);
            // Physics.Raycast in TDraw hits this 3D BoxCollider, so a piece without one cannot be
            // painted.
            halfdraw.mbox = halfdraw.gameObject.AddComponent<BoxCollider>();
            halfdraw.mbox.center = Vector2.zero;
            halfdraw.mbox.size = bcSize[i - 1];
            halfdraw.mRaw.rectTransform.sizeDelta = halfdraw.mImg.rectTransform.sizeDelta;
            // The paint texture has one pixel per unit of the k_ outline image's size, truncated
            // to int.
            halfdraw.rawtex2D = new Texture2D((int)halfdraw.mImg.rectTransform.sizeDelta.x, (int)halfdraw.mImg.rectTransform.sizeDelta.y);
            halfdraw.currColors = halfdraw.rawtex2D.GetPixels();
            // Fills the texture with white before Apply, so each piece starts blank.
            for (int j = 0; j < halfdraw.currColors.Length; j++)
            {
                halfdraw.currColors[j] = Color.white;
            }
            halfdraw.rawtex2D.SetPixels(halfdraw.currColors);
            halfdraw.rawtex2D.Apply();
            halfdraw.mRaw.texture = halfdraw.rawtex2D;
            halfdraw.Init();
            mHalfDarws.Add(halfdraw);
        }
        //初始化部分
        Image uPColor = UguiMaker.newImage(string.Empty, transform, "knowsemicircle_sprite", "color", false, LoadResourcesEnum.Ab);
        // The palette is renamed color here; TDraw recognises swatch hits by this parent name.
        UguiMaker.InitGameObj(uPColor.gameObject, transform, "color", new Vector3(700f, 290, 0f), Vector3.one);
        //调色板
        Vector3[] colorPos = {
		    new Vector3(-204.7f,0f,0),new Vector3(-137.0f,0f,0),new Vector3(-69.7f,0f,0),new Vector3(-0.5f,0f,0),new Vector3(66f,0f,0),
		    new Vector3(136f,0f,0),new Vector3(205,0f,0),
	    };
        // Seven invisible swatch hit boxes named 0 to 6; TDraw parses the name into an m_colors
        // index.
        for (int i = 0; i < 7; i++)
        {
            Transform draw = UguiMaker.newGameObject(string.Empty, uPColor.transform).transform;
            UguiMaker.InitGameObj(draw.gameObject, uPColor.transform, i.ToString(), colorPos[i], Vector3.one);
            BoxCollider bc = draw.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = Vector3.one * 60;
            draw.gameObject.layer = 11;
        }
        // Slides the palette in from x 700 to x 384.
        KSShape kss = uPColor.gameObject.AddComponent<KSShape>();
        kss.initPos = new Vector3(700f, 290f, 0f);
        kss.tarPos = new Vector3(384f, 290f, 0);
        kss.CtrlMove(0.08f);
        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);

        // Seven colours, one per swatch and in the same order as colorPos; they are built only
        // once and kept across calls.
        if (m_colors == null) {
            m_colors = new Color[] {
                new Color(255f/255,63f/255,48f/255,1f),
                new Color(255f/255,141f/255,4f/255,1f),
                new Color(255f/255,217f/255,1f/255,1f),
                new Color(129f/255,207f/255,0,1f),
                new Color(56f/255,191f/255,247f/255,1f),
                new Color(0f/255,97f/255,254f/255,1f),
                new Color(146f/255,3f/255,193f/255,1f),
            };
        }
        yield return new WaitForSeconds(0.1f);
        //button
        button = UguiMaker.newImage("button", transform, "knowsemicircle_sprite", "button_up", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, transform, "button", new Vector3(584, -600, 0), Vector3.one);
        button.rectTransform.pivot = new Vector2(0.5f, 0);
        KSBtn qobj = button.gameObject.AddComponent<KSBtn>();
        qobj.initPos = new Vector3(584f, -600, 0);
        qobj.tarPos = new Vector3(584, -380, 0);
        qobj.CtrlMove(0.08f);
        //特效
        ParticleSystem effect = ResManager.GetPrefab("knowsemicircle_prefab", "effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, button.transform, "effect", Vector3.zero, Vector3.one);

        //button
        Sprite button_up = ResManager.GetSprite("knowsemicircle_sprite", "button_up", LoadResourcesEnum.Ab);
        Sprite button_down = ResManager.GetSprite("knowsemicircle_sprite", "button_down", LoadResourcesEnum.Ab);
        // Press and release swap the sprite, and SetNativeSize resizes the image to match the new
        // sprite.
        EventTriggerListener.Get(button.gameObject).onDown += (go) =>
        {
            button.sprite = button_down;
            button.SetNativeSize();
        };
        // Every release runs Check, so each release of the button counts as one answer attempt.
        EventTriggerListener.Get(button.gameObject).onUp += (go) =>
        {
            button.sprite = button_up;
            button.SetNativeSize();
            Check();
        };

        //小怪物
        Transform bg = transform.parent.Find("bg");
        Transform octopus = ResManager.GetPrefab("knowsemicircle_prefab", "octopus").transform;
        UguiMaker.InitGameObj(octopus.gameObject, transform, "octopus", new Vector3(200, -454, 0), Vector3.one * 0.3f);
        octopus.SetAsFirstSibling();
        KSSpine ksp = octopus.gameObject.AddComponent<KSSpine>();
        ksp.initPos = new Vector3(200, -454, 0);
        ksp.tarPos = new Vector3(-160, -454, 0);
        // Moves the octopus from x 200 to x -160.
        ksp.CtrlOctusMove();
        //湖面
         mWater0 = UguiMaker.newGameObject("mWater0", transform).GetComponent<RectTransform>();
         mWater1 = UguiMaker.newGameObject("mWater1", transform).GetComponent<RectTransform>();
         mWater2 = UguiMaker.newGameObject("mWater2", transform).GetComponent<RectTransform>();
        Image lang0 = UguiMaker.newImage("lang2", mWater0, "fishing_sprite", "lang3", false, LoadResourcesEnum.Ab);
        Image lang1 = UguiMaker.newImage("lang1", mWater1, "fishing_sprite", "lang2", false, LoadResourcesEnum.Ab);
        Image lang2 = UguiMaker.newImage("lang0", mWater2, "fishing_sprite", "lang1", false, LoadResourcesEnum.Ab);
        // Alpha 100 out of 255 makes the front wave layer partly transparent.
        lang2.color = new Color32(255, 255, 255, 100);

        Image lang_color1 = UguiMaker.newImage("lang_color1", mWater1, "public", "white", false, LoadResourcesEnum.Ab);
        lang_color1.color = new Color32(0, 179, 255, 255);
        lang_color1.rectTransform.sizeDelta = new Vector2(1734, 472);
        lang_color1.rectTransform.anchoredPosition = new Vector2(0, -262);
        Image lang_color2 = UguiMaker.newImage("lang_color2", mWater2, "public", "white", false, LoadResourcesEnum.Ab);
        lang_color2.color = new Color32(0, 153, 219, 100);
        lang_color2.rectTransform.sizeDelta = new Vector2(1734, 400);
        lang_color2.rectTransform.anchoredPosition = new Vector2(0, -227.5f);

        // Order 0 to 3 places water 0 and 1 behind the octopus and water 2 over it; the palette
        // and pieces created earlier move after these four.
        mWater0.transform.SetSiblingIndex(0);
        mWater1.transform.SetSiblingIndex(1);
        octopus.transform.SetSiblingIndex(2);
        mWater2.transform.SetSiblingIndex(3);

        StartCoroutine(IWater());

        //小手引导
        mhand = UguiMaker.newGameObject("hand", transform).transform;
        UguiMaker.InitGameObj(mhand.gameObject, transform, "hand", new Vector3(210, 265, 0), Vector3.one);
        KSHand nnha = mhand.gameObject.AddComponent<KSHand>();
        nnha.Init();
        nnha.CtrlPlay();
        //小手
        phand = UguiMaker.newImage("handImg", transform, "public", "hand_up0", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(phand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        CTSHand pnna = phand.gameObject.AddComponent<CTSHand>();
        phand.gameObject.SetActive(false);
        // Started by name after every object above exists, so input polling never sees a
        // half-built level.
        StartCoroutine("TDraw");
    }

    /// <summary>
    /// Looks for the first piece not yet drawn; one unpainted piece makes the answer wrong. On
    /// success it records a correct answer and plays praise. Otherwise it records an error and
    /// plays a shake sound and a retry tip, leaving the button usable.
    /// </summary>
    void Check()
    {
        bool iscorrect = true;
        for (int i = 0; i < mHalfDarws.Count; i++)
        {
            if (!mHalfDarws[i].mIsDraw)
            {
                iscorrect = false;
                break;
            }
        }
        Transform shapep = transform.Find("shapePar");
        if (iscorrect)
        {
            //特效
            Image butt = transform.Find("button").GetComponent<Image>();
            // Stops further presses, so a solved level is not scored again.
            butt.raycastTarget = false;
            ParticleSystem six = butt.GetComponentInChildren<ParticleSystem>();
            if (!six.isPlaying)
                six.Play();

            Vector3[] posV = {
			    new Vector3   (-184f,   -76.5f,    0f),
                new Vector3   (-42f,    34f,       0f),
                new Vector3   (0,   -95f,      0f),
                new Vector3   (97,  -12f,    0f),
                new Vector3   (210.6f,  -45f,      0f),
			    new Vector3   (456.2f,  -19.5f,      0f),
                new Vector3   (397.6f,  -311.4f,      0f),
                new Vector3   (-408.4f,  -295f,      0f),
			    new Vector3   (-330.5f,  -292f,      0f)
		    };
            // Random.Range(101, 1001) yields 101 to 1000, and % 2 + 14 picks tip 14 or 15; for
            // example 101 gives 15 and 102 gives 14.
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-4-2-" + (UnityEngine.Random.Range(101, 1001) % 2 + 14) + ApkInfo.GetTipsLastName(), 1f, false);

            GlobalParam.AddQuesCorrect();
            StartCoroutine(Finish());
        }
        else
        {
            GlobalParam.AddQuesError();

            KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
            KnowSemicircleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-1-18" + ApkInfo.GetTipsLastName(), 1f, false);
        }
    }

    /// <summary>
    /// Waits 3 s, then slides the button from y -380 back down to y -600 and hands control to
    /// KnowSemicircleCtrl.CallBackFinish3.
    /// </summary>
    IEnumerator Finish()
    {
        yield return new WaitForSeconds(3);
        Image btn = transform.Find("button").GetComponent<Image>();
        btn.raycastTarget = false;
        KSBtn ksbtn = btn.GetComponent<KSBtn>();
        ksbtn.initPos = new Vector3(584, -380, 0);
        ksbtn.tarPos = new Vector3(584, -600, 0);
        ksbtn.CtrlMove(0.08f);
        KnowSemicircleCtrl.gInstanse.CallBackFinish3();
    }



    /// <summary>
    /// 湖面波动
    /// </summary>
    /// <returns></returns>
    IEnumerator IWater()
    {
        float p0 = 0;
        float p1 = 0;
        float p2 = 0;
        float speed0 = 0.05f;
        float speed1 = 0.08f;
        float speed2 = 0.11f;
        Vector2 pos0 = new Vector2(0, -306);
        Vector2 pos1 = new Vector2(0, -318);
        Vector2 pos2 = new Vector2(0, -330);
        Vector2 _pos0 = new Vector2(0, -806);
        Vector2 _pos1 = new Vector2(0, -818);
        Vector2 _pos2 = new Vector2(0, -830);
        // The lower _pos values are replaced by the pos values within the same frame, so the
        // strips start at the pos values.
        mWater0.anchoredPosition = _pos0;
        mWater1.anchoredPosition = _pos1;
        mWater2.anchoredPosition = _pos2;
        mWater0.anchoredPosition = pos0;
        mWater1.anchoredPosition = pos1;
        mWater2.anchoredPosition = pos2;

        // Bobs mWater0 and mWater2 by up to 3 units on a sine; with speed0 0.05 per 0.01 s tick,
        // one full cycle takes about 126 ticks.
        while (true)
        {
            mWater0.anchoredPosition = pos0 + new Vector2(0, Mathf.Sin(p0) * 3);
            mWater2.anchoredPosition = pos2 + new Vector2(0, Mathf.Sin(p2) * 3);
            p0 += speed0;
            p1 += speed1;
            p2 += speed2;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Polls every 0.01 s instead of using UI events: a fresh press handles swatch selection, and a
    /// held button paints.
    /// </summary>
    IEnumerator TDraw()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            if (Input.GetMouseButtonDown(0)) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The ray reaches only 100 units and can hit only the 3D BoxColliders added in
                // TInit.
                if (Physics.Raycast(ray, out hit, 100)) {
                    // Swatch colliders are children of the object named color, and their names 0
                    // to 6 index m_colors.
                    if (hit.collider.gameObject.transform.parent.name.Equals("color")) {
                        int i = int.Parse(hit.collider.gameObject.name);
                        m_current_color = m_colors[i];
                        m_select_color = true;
                        if (null == m_selectcolor_frame) {
                            m_selectcolor_frame = UguiMaker.newImage("m_selectcolor_frame", transform, "knowsemicircle_sprite", "select_frame", false, LoadResourcesEnum.Ab);
                            m_selectcolor_frame.color = new Color32(157, 255, 000, 255);
                        }
                        // Re-parents the single frame under the clicked swatch, so it follows the
                        // current selection.
                        m_selectcolor_frame.transform.SetParent(transform.Find("color/"+ i.ToString()));
                        m_selectcolor_frame.transform.localPosition = Vector3.zero;
                        KnowSemicircleCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down", 1f);
                        if (mhand != null && mhand.gameObject.activeSelf) {
                            mhand.gameObject.SetActive(false);
                        }
                        if (!hasPaint) {
                            hasPaint = true;
                            phand.gameObject.SetActive(true);
                            CTSHand nnha = phand.gameObject.GetComponent<CTSHand>();
                            Vector3 pos1 = new Vector3(-70, 0, 0);
                            Vector3 pos2 = new Vector3(40, 0, 0);
                            nnha.ShowGes(phand, pos1, pos2);
                        }
                    }
                }
            }
            else if (Input.GetMouseButton(0)) { 
                if(m_select_color) {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 100)) {
                        KSHalfDraw halfDraw = hit.collider.gameObject.GetComponent<KSHalfDraw>();
                        if (null != halfDraw) {
                            // Converts the pointer into this object's local space before it is
                            // handed to the piece.
                            halfDraw.SetRawColor(m_current_color, Common.getMouseLocalPos(transform));
                            if (null != phand && phand.gameObject.activeSelf) {
                                phand.gameObject.SetActive(false);
                            }
                        }

                    }
                }
            }
        }
    }
}
