/*
 * Runs a round-based counting game on a UGUI canvas: a basket shows one to three produce items,
 * and the player drags items from a bottom row onto a bed until the bed holds as many as the
 * basket, then presses submit. Init starts the TInit coroutine, which builds the bed, lights,
 * basket, basket contents, bottom row, submit button and a first-round hand hint, and only then
 * sets canSelect so Update will handle dragging. Update picks items by raycast on layer 10 and
 * moves them under the pointer. On release it either parents an item to the bed (a layer 11 hit)
 * or sends it back through Fail. OnSubmitUp compares bed and basket child counts: a match runs
 * Reset, which clears the round and calls Init again, until the third correct round runs Success;
 * a mismatch runs Prohibitbutton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using LitJson;

public class VegetableR2 : MonoBehaviour
{
    /// <summary>
    /// Background image, created once and kept across rounds; Success fades its alpha.
    /// </summary>
    RawImage mBG { get; set; }
    /// <summary>
    /// Hint hand, created only while playTime is 0 and hidden on the first successful pick.
    /// </summary>
    Image hand { get; set; }
    /// <summary>
    /// Added once in TInit; its null check also gates the intro tip, so rounds restarted by Reset
    /// skip it.
    /// </summary>
    SoundManager soundMgr { get; set; }
    /// <summary>
    /// Item currently being dragged; set by the pick raycast while the button is held and cleared
    /// on every release.
    /// </summary>
    GameObject mSelect { get; set; }
    /// <summary>
    /// Count of correct submits; the hand hint appears only at 0, and the third correct answer
    /// leads to Success instead of Reset.
    /// </summary>
    int playTime { get; set; }
    /// <summary>
    /// Pointer position in the drag parent's local space from the previous drag frame, compared
    /// each frame to decide whether to play the drag sound; it starts as the item's local position
    /// at pickup.
    /// </summary>
    Vector3 lastPos { get; set; }
    /// <summary>
    /// Local position of the selected item at pickup; it is the return target for bottom items and
    /// the jump target for bed items dropped back on the bed.
    /// </summary>
    Vector3 backPos { get; set; }
    /// <summary>
    /// Input gate: false until TInit finishes and again after a correct submit, so Update ignores
    /// the mouse meanwhile.
    /// </summary>
    bool canSelect = false;
    /// <summary>
    /// One entry per item currently on the bed, holding the x of its bottom-row slot with y 0;
    /// pushed on the first drop onto the bed, popped when a bed item is dropped off it, cleared in
    /// TInit.
    /// </summary>
    List<Vector3> backPosList = new List<Vector3>();
    
    /// <summary>
    /// Entry point for every round, including restarts from Reset; the background is made only on
    /// the first call.
    /// </summary>
    public void Init()
    {
        if (mBG == null)
        {
            mBG = UguiMaker.newRawImage("bg2", transform, "vegetableratio_texture", "bg2", false);
        }
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Builds the round in stages with 0.1s pauses between them; the GameObject.Find checks on
    /// "bed", "lk" and "submit" let those objects persist across rounds while their contents are
    /// rebuilt.
    /// </summary>
    IEnumerator TInit()
    {
        //添加碗
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        yield return wf;
        if (soundMgr==null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
            string[] tipsList = new string[2] { "game-tips3-1-4-1", "game-tips3-1-4-2" };
            // Random.Range on ints excludes the maximum, so this yields 101 to 999 and %2 picks
            // index 0 or 1 of tipsList.
            int ra =UnityEngine.Random.Range(101,1000)%2;
            soundMgr.PlayTip("vegetableratio_sound", tipsList[ra]+ApkInfo.GetTipsLastName(), 1f, true);
        }
        // Cleared here because each round starts with nothing on the bed.
        backPosList.Clear();
        GameObject go = GameObject.Find("bed");
        if (go == null)
        {
            soundMgr.PlayShort("vegetableratio_sound", "enter", 0.1f);
            RawImage bed_obj = UguiMaker.newRawImage("bed", transform, "vegetableratio_texture", "bed", false);
            UguiMaker.InitGameObj(bed_obj.gameObject, transform, "bed", new Vector3(0, -24, 0), Vector3.zero);
            bed_obj.rectTransform.sizeDelta = new Vector2(653, 435);
            bed_obj.transform.DOScale(Vector3.one, 1);
            // The collider is shifted up over the bed surface and put on layer 11, the mask
            // Update's release raycast tests, so only drops inside this box count as placing an
            // item on the bed.
            BoxCollider bc = bed_obj.gameObject.AddComponent<BoxCollider>();
            bc.center = new Vector3(0,140,0);
            bc.size = new Vector3(400,300,0);
            bed_obj.gameObject.layer = 11;

            //灯
            GameObject lights = UguiMaker.newGameObject("lights", bed_obj.rectTransform);
            // The light image carries a hidden shine child; LightShine clones the light around the
            // bed and toggles each clone's shine.
            Image img_light = UguiMaker.newImage("light_img", lights.transform, "vegetableratio_sprite", "light_open", false, LoadResourcesEnum.Ab);
            Image shine = UguiMaker.newImage("shine", img_light.transform, "vegetableratio_sprite", "light_effect", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img_light.gameObject, lights.transform, "light", new Vector3(0, -57, 0), Vector3.one);
            shine.enabled = false;
            StartCoroutine(LightShine(img_light.gameObject));

            GameObject skg = ResManager.GetPrefab("vegetableratio_prefab", "skg");
            SkeletonGraphic skg_cs = skg.GetComponent<SkeletonGraphic>();
            GameObject newObj = GameObject.Find("bed");
            UguiMaker.InitGameObj(skg_cs.gameObject, newObj.transform, "skg", new Vector3(-6, -103, 0), Vector3.one);
            // First sibling, so the skeleton draws behind the other bed children; Reset keeps
            // children named "skg" and "lights".
            skg_cs.transform.SetAsFirstSibling();
            skg_cs.AnimationState.SetAnimation(0, "Idle", true);
        }
        //添加篮子
        yield return wf;
        go = GameObject.Find("lk");
        if (go == null)
        {
            soundMgr.PlayShort("vegetableratio_sound", "enter", 0.1f);
            RawImage lk_obj = UguiMaker.newRawImage("lk", transform, "vegetableratio_texture", "lkUp", false);
            UguiMaker.InitGameObj(lk_obj.gameObject, mBG.transform, "lk", new Vector3(455, 168, 0), Vector3.zero);
            RawImage lkbody_obj = UguiMaker.newRawImage("lkbody", transform, "vegetableratio_texture", "lkBody", false);
            lk_obj.rectTransform.sizeDelta = new Vector2(370, 270);
            lkbody_obj.rectTransform.sizeDelta = new Vector2(370, 270);
            // The body is a child of lk and Reset keeps children named "lkbody", so lk's child
            // count is always the basket items plus one, which OnSubmitUp relies on.
            UguiMaker.InitGameObj(lkbody_obj.gameObject, lk_obj.transform, "lkbody", Vector3.zero, Vector3.one);
            lk_obj.transform.DOScale(Vector3.one, 0.1f);
        }
        //生成蔬菜水果
        //蔬菜水果列表
        yield return wf;
        List<string> vegeList = new List<string>() { "bc", "hg", "hlb", "lbgreen", "lbred", "lbw", "ljgreen", "ljred", "ljyellow", "qc", "qz", "sc", "tomato"};
        // The first entries of this list fill both the basket and the first bottom-row slots, so
        // every basket item also appears in the bottom row.
        vegeList = Common.BreakRank<string>(vegeList);
        List<Vector3> posList = new List<Vector3>() { new Vector3(-74, 30, 0), new Vector3(0, 0, 0), new Vector3(80, 30, 0)};
        posList = Common.BreakRank<Vector3>(posList);
        //放入蔬菜水果
        GameObject _lk = GameObject.Find("lk");
        // %3+1 gives 1 to 3 basket items; for example a random value of 200 gives 200%3 = 2, so 3
        // items, one per posList slot.
        int number_vegelk = Common.GetRandNumber(10, 300) % 3 + 1;
        WaitForSeconds wfs = new WaitForSeconds(0.5f);
        List<Image> imgs_fruts = new List<Image>();
        for (int i = 0; i < number_vegelk; i++)
        {
            soundMgr.PlayShort("vegetableratio_sound", "dEnter", 0.2f);
            Image img = UguiMaker.newImage(vegeList[i], _lk.transform, "vegetableratio_sprite", vegeList[i], false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, _lk.transform, vegeList[i], posList[i], Vector3.zero);
            img.rectTransform.SetAsFirstSibling();
            imgs_fruts.Add(img);
            // InitGameObj set the scale to zero, so the item is made visible here at 0.7.
            img.transform.localScale = Vector3.one * 0.7f;
            yield return wf;
        }
        //跳动下
        for (float fx = 0; fx < 1; fx += 0.03f)
        {
            for (int i = 0; i < imgs_fruts.Count; i++)
            {
                imgs_fruts[i].transform.localPosition = posList[i] + new Vector3(0,  Mathf.Sin(Mathf.PI * fx)*100, 0);
            }
            yield return new WaitForSeconds(0.01f);
        }
        //生成底部碗
        GameObject bottom = UguiMaker.newGameObject("bottom", transform);
        UguiMaker.InitGameObj(bottom, transform, "bottom", new Vector3(0, -286, 0), Vector3.one);
        BoxCollider bottom_bc = bottom.AddComponent<BoxCollider>();
        bottom_bc.size =  new Vector2(1280, 200);
        bottom.gameObject.layer= 12;
        //生成碗里的食物
        int flag = 1;
        int step = 1;
        for (int i = 1; i <= 10; i++)
        {
            soundMgr.PlayShort("vegetableratio_sound", "dEnter", 0.3f);
            Image _btn = UguiMaker.newImage(vegeList[i-1], bottom.transform, "vegetableratio_sprite", vegeList[i-1], true, LoadResourcesEnum.Ab);
            if (i < 3)
            {
                UguiMaker.InitGameObj(_btn.gameObject, bottom.transform, vegeList[i-1], Vector3.zero + new Vector3(step * 70 * flag, 0, 0), Vector3.zero);
            }
            else
            {
                UguiMaker.InitGameObj(_btn.gameObject, bottom.transform, vegeList[i - 1], Vector3.zero + new Vector3(step * 117 * flag, 0 , 0), Vector3.zero);
            }
            // A collider sized to the image on layer 10 is what the pick raycast (mask 1<<10) can
            // hit.
            BoxCollider bx = _btn.gameObject.AddComponent<BoxCollider>();
            bx.size = _btn.rectTransform.sizeDelta;
            _btn.gameObject.layer = 10;
            _btn.transform.DOScale(Vector3.one * 0.7f, 0.1f);
            if (i % 2 == 0)
            {
                step++;
            }
            flag = -flag;
            yield return wf;
        }

        yield return wfs;
        //添加提交按钮
        GameObject submit = GameObject.Find("submit");
        if (submit == null)
        {
            soundMgr.PlayShort("vegetableratio_sound", "kenter", 0.4f);
            Button s = UguiMaker.newButton("submit", transform, "vegetableratio_sprite", "ok_btn_up",LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(s.gameObject, mBG.transform, "submit", new Vector3(425, -121, 0), Vector3.one);
        }
        submit = GameObject.Find("submit");
        Button _sbtn = submit.GetComponent<Button>();
        _sbtn.enabled = true;
        EventTriggerListener.Get(_sbtn.gameObject).onUp += OnSubmitUp;
        EventTriggerListener.Get(_sbtn.gameObject).onDown += OnSubmitDown;

        //添加第一次暗示
        if (playTime==0)
        {
            hand = UguiMaker.newImage("hand", transform, "public", "hand", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
            hand.rectTransform.pivot = new Vector2(0, 1);
            CTSHand ctsh= hand.gameObject.AddComponent<CTSHand>();
            Transform _bed = transform.Find("bed");
            Vector3 s_pos = _bed.position;
            s_pos = transform.InverseTransformPoint(s_pos);
            s_pos.z = 0;
            s_pos.y = s_pos.y + 100;
            Vector3 e_pos = bottom.transform.GetChild(0).position;
            e_pos = transform.InverseTransformPoint(e_pos);
            e_pos.z = 0;
            // s and e are crossed here: InitGes receives the bed point first and the item point
            // second.
            Vector3 s = e_pos;
            Vector3 e = s_pos;
            ctsh.InitGes(hand, e, s);
        }
        // Enabled last, so no item can be dragged while the round is still being built.
        canSelect = true;
    }

    /// <summary>
    /// Judges the answer on release of the submit button and starts the next step of the game.
    /// </summary>
    void OnSubmitUp(GameObject go)
    {
        soundMgr.PlayShort("vegetableratio_sound", "buttonUp", 0.3f);
        Image img = go.GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "ok_btn_up", LoadResourcesEnum.Ab);
        // The bed holds "lights", "skg" and the dropped items, so childCount-1 is items+1,
        // matching lk's items plus "lkbody": with 2 in the basket lk has 3 children, and a bed
        // with 2 items has 4, giving 3, a match.
        int beds_num = (GameObject.Find("bed").transform.childCount-1);
        int lks_num = GameObject.Find("lk").transform.childCount;
        Button btn = GameObject.Find("submit").GetComponent<Button>();
        // Disabling and unsubscribing first stops repeat presses from judging again;
        // Prohibitbutton restores the listeners after a wrong answer, TInit after a correct one.
        btn.enabled = false;
        EventTriggerListener.Get(btn.gameObject).onUp -= OnSubmitUp;
        EventTriggerListener.Get(btn.gameObject).onDown -= OnSubmitDown;
        if (beds_num == lks_num)
        {
            GlobalParam.AddQuesCorrect();
            string[] tipsList = new string[2] { "game-tips3-1-4-3", "game-tips3-1-4-4" };
            int ra=UnityEngine.Random.Range(101, 1001)%2;
            soundMgr.PlayShort("vegetableratio_sound", tipsList[ra]+ApkInfo.GetTipsLastName(), 1);
            //播放点击按钮特效
            canSelect = false;
            // The effect is created once under the submit button, which persists, and reused in
            // later rounds.
            GameObject miracleObj = GameObject.Find("clickEffect");
            if (miracleObj == null)
            {
                miracleObj = ResManager.GetPrefab("vegetableratio_prefab", "effect_star5");
                Transform miracleBox = GameObject.Find("submit").transform;
                UguiMaker.InitGameObj(miracleObj, miracleBox, "clickEffect", Vector3.zero, Vector3.one);
            }
            ParticleSystem ps = miracleObj.GetComponent<ParticleSystem>();
            if (!ps.isPlaying)
            {
                ps.Play();
                soundMgr.PlayShort("vegetableratio_sound", "star", 0.2f);
            }
            // Rounds 1 and 2 restart through Reset; the third correct answer goes to Success.
            playTime++;
            if (playTime < 3)
            {
                StartCoroutine(Reset());
            }
            else
            {
                StartCoroutine(Success());
            }
        }
        else
        {
            string[] tipsList = new string[2] { "game-tips3-1-4-5", "game-tips3-1-4-6" };
            int ra= UnityEngine.Random.Range(101, 1001) % 2;
            soundMgr.PlayShort("vegetableratio_sound", tipsList[ra]+ApkInfo.GetTipsLastName(), 1);
            StartCoroutine(Prohibitbutton());
        }
    }

    /// <summary>
    /// Shows the pressed sprite; OnSubmitUp puts the up sprite back.
    /// </summary>
    void OnSubmitDown(GameObject go)
    {
        soundMgr.PlayShort("vegetableratio_sound", "buttonDown", 0.3f);
        Image img = go.GetComponent<Image>();
        img.sprite = ResManager.GetSprite("vegetableratio_sprite", "ok_btn_down", LoadResourcesEnum.Ab);
    }

    /// <summary>
    /// Drag handling. On the frame the button goes down only the first branch runs, so an item is
    /// picked on a later frame while the button is still held.
    /// </summary>
    void Update()
    {
        if (!canSelect)
            return;
        if (mSelect != null)
        {
            
            // The drag sound plays when the pointer differs from last frame's lastPos and the
            // single-channel sound is idle; a zero lastPos skips the check.
            if (lastPos != Vector3.zero)
            {
                GameObject parent = null;
                if (mSelect.name.Contains("bed"))
                {
                    parent = GameObject.Find("bed");
                }
                else
                {
                    parent = GameObject.Find("bottom");
                }
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 p = parent.transform.InverseTransformPoint(mousePos);
                p.z = 0;
                Vector3 dixPos = lastPos - p;
                if (dixPos != Vector3.zero && !soundMgr.IsPlayingOnly())
                {
                    soundMgr.PlayOnly("vegetableratio_sound", "drag", 0.2f,false);
                }
            }
        }
        // Acts only if an item is already selected; release always clears mSelect, so this is
        // normally skipped.
        if (Input.GetMouseButtonDown(0))
        {
            if (null != mSelect)
            {
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 p = mSelect.transform.parent.InverseTransformPoint(mousePos);
                p.z = 0;
                mSelect.transform.localPosition = p;
                if (mSelect.name.Contains("bed"))
                {
                    Transform parent = mSelect.transform.parent;
                    Vector3 inputPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 p2 = parent.transform.InverseTransformPoint(mousePos);
                    p.z = 0;
                    mSelect.transform.localPosition = p2;
                    mSelect.GetComponent<BoxCollider>().enabled = false;
                    mSelect.gameObject.SetActive(false);
                    mSelect.gameObject.SetActive(true);
                    ItemCtrl _ctrl = mSelect.GetComponent<ItemCtrl>();
                    DestroyImmediate(_ctrl);
                }
            }           
        }
        else if (Input.GetMouseButton(0))
        {
            if (null == mSelect)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Picks only layer 10 objects, the produce items, within 100 units of the camera
                // ray.
                if (Physics.Raycast(ray, out hit, 100f, 1<<10))
                {
                    mSelect = hit.transform.gameObject;
                    // Raising both the item and its parent to last sibling makes the dragged item
                    // draw above everything else.
                    mSelect.transform.SetAsLastSibling();
                    mSelect.transform.parent.SetAsLastSibling();
                    lastPos = mSelect.transform.localPosition;
                    backPos = hit.transform.localPosition;
                    // Picking up an item already on the bed: it snaps to the pointer, its collider
                    // is off while dragged, and DestroyImmediate removes the ItemCtrl added when
                    // it was dropped, within this frame.
                    if (mSelect.name.Contains("bed"))
                    {
                        Transform parent = mSelect.transform.parent;
                        Vector3 inputPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 p2 = parent.transform.InverseTransformPoint(inputPos);
                        p2.z = 0;
                        mSelect.transform.localPosition = p2;
                        mSelect.GetComponent<BoxCollider>().enabled = false;
                        mSelect.gameObject.SetActive(false);
                        mSelect.gameObject.SetActive(true);
                        ItemCtrl _ctrl = mSelect.GetComponent<ItemCtrl>();
                        DestroyImmediate(_ctrl);
                    }
                    //停止暗示
                    if (hand != null)
                    {
                        if (hand.gameObject.activeSelf)
                        {
                            hand.gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                GameObject parent;
                // The "_bed" suffix added on drop decides which parent's local space the pointer
                // is converted into.
                if (mSelect.name.Contains("bed"))
                {
                    parent = GameObject.Find("bed");
                }
                else
                {
                    parent = GameObject.Find("bottom");
                }
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 p = parent.transform.InverseTransformPoint(mousePos);
                p.z = 0;
                mSelect.transform.localPosition = p;
                lastPos = p;               
            }  
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                //判断碗里还是碗外
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f, 1 << 11))
                {
                    // First drop onto the bed: the "_bed" suffix marks it as a bed item, and its
                    // bottom-row slot x is stored so it can return there.
                    if (!mSelect.name.Contains("bed"))
                    {
                        mSelect.name = mSelect.name + "_bed";
                        Vector3 newPos = new Vector3(backPos.x, 0, 0);
                        backPosList.Add(newPos);
                        Vector3 curLocPos = mSelect.transform.localPosition;
                        Vector3 worldPos = mSelect.transform.TransformPoint(curLocPos);
                        Vector3 p2 = hit.transform.InverseTransformPoint(worldPos);
                        mSelect.transform.localPosition = p2;
                        mSelect.transform.SetParent(hit.transform);
                        mSelect.GetComponent<BoxCollider>().enabled = true;
                        //跳一下
                        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 p = mSelect.transform.parent.InverseTransformPoint(mousePos);
                        p.z = 0;
                        p.y = 0;
                        // The item jumps at the pointer's x on the bed floor (y 0), and
                        // LightShine(null) runs two flash cycles.
                        mSelect.AddComponent<ItemCtrl>().JumpCtrl(p);
                        StartCoroutine(LightShine( null));
                        
                    }
                    else
                    {
                        // A bed item dropped back on the bed jumps at the position it was picked
                        // up from.
                        mSelect.transform.SetParent(hit.transform);
                        mSelect.GetComponent<BoxCollider>().enabled = true;
                        mSelect.AddComponent<ItemCtrl>().JumpCtrl(backPos);
                    }                    
                }
                else
                {
                    //回跳 
                    if (mSelect.name.Contains("bed"))
                    {
                        // A bed item dropped off the bed goes to the bottom row under the pointer.
                        // Split('_')[0] removes the suffix, since the base names contain no
                        // underscore. The last backPosList entry becomes its return target and is
                        // popped, so the list length keeps matching the bed item count.
                        GameObject btm = GameObject.Find("bottom");
                        Vector3 curLocPos = mSelect.transform.localPosition;
                        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 p = btm.transform.InverseTransformPoint(mousePos);
                        p.z = 0;
                        mSelect.transform.SetParent(btm.transform);
                        mSelect.transform.localPosition = p;
                        string[] curN = mSelect.name.Split('_');
                        string curName = curN[0];
                        mSelect.name = curName;
                        GameObject oo = mSelect;
                        StartCoroutine(Fail(oo, backPosList[backPosList.Count - 1]));
                        backPosList.RemoveAt(backPosList.Count - 1);
                        mSelect = null;
                    }
                    else
                    {
                        // A bottom-row item released off the bed returns to its pickup position.
                        StartCoroutine(Fail(mSelect, backPos));
                    }                   
                }
                
            }
            // Cleared on every release, so the next press starts a new pick.
            mSelect = null;
        }
    }

    /// <summary>
    /// Wrong answer: records an error and keeps the submit button disabled and unsubscribed for 1s
    /// before restoring it.
    /// </summary>
    IEnumerator Prohibitbutton()
    {
        GlobalParam.AddQuesError();
        Button btn = GameObject.Find("submit").GetComponent<Button>();
        btn.enabled = false;
        EventTriggerListener.Get(btn.gameObject).onUp -= OnSubmitUp;
        EventTriggerListener.Get(btn.gameObject).onDown -= OnSubmitDown;
        yield return new WaitForSeconds(1f);
        EventTriggerListener.Get(btn.gameObject).onUp += OnSubmitUp;
        EventTriggerListener.Get(btn.gameObject).onDown += OnSubmitDown;
        btn.enabled = true;
    }

    /// <summary>
    /// A non-null argument (only the first bed setup) clones the light at posList[1] to posList[15]
    /// as light1 to light15 under "lights", 16 lights in all with the original at (0,-57).
    /// </summary>
    IEnumerator LightShine(GameObject _shine)
    {
        if (_shine != null)
        {
            List<Vector3> posList = new List<Vector3> {
                new Vector3(0, -62, 0), new Vector3(106, -48, 0), new Vector3(196, -26, 0), new Vector3(266, 20, 0),
                new Vector3(262, 74, 0), new Vector3(198, 112, 0), new Vector3(114, 128, 0), new Vector3(28, 138, 0),
                new Vector3(28, 138, 0), new Vector3(-69, 138, 0), new Vector3(-152, 128, 0), new Vector3(-221, 106, 0),
                new Vector3(-275, 59, 0), new Vector3(-253, 0, 0), new Vector3(-179, -34, 0), new Vector3(-100, -52, 0)
            };
            for (int i = 1; i < posList.Count; i++)
            {
                GameObject go = Instantiate(_shine) as GameObject;
                UguiMaker.InitGameObj(go, _shine.transform.parent, "light"+i ,posList[i],Vector3.one);
            }
        }
        // Each cycle turns every light's shine image on in child order with 0.01s waits, then off
        // in the same order; setup runs 6 cycles, a drop runs 2 using the first child of "lights".
        WaitForSeconds ws = new WaitForSeconds(0.01f);
        int cycle = 6;
        if (_shine == null)
        {
            _shine = GameObject.Find("lights").transform.GetChild(0).gameObject;
            cycle = 2;
        }        
        int num = 0;
        while (num<cycle)
        {
            for (int i = 0; i < _shine.transform.parent.childCount; i++)
            {
                // GetChild(0) is the shine child of each light, and GetComponentInChildren also
                // checks that object itself, so it returns the shine image.
                Image img = _shine.transform.parent.GetChild(i).GetChild(0).GetComponentInChildren<Image>();
                img.enabled = true;
                yield return ws;
            }
            for (int i = 0; i < _shine.transform.parent.childCount; i++)
            {
                Image img = _shine.transform.parent.GetChild(i).GetChild(0).GetComponentInChildren<Image>();
                img.enabled = false;
                yield return ws;
            }
            num ++;
            yield return ws;
        }
        
    }

    /// <summary>
    /// Three seconds after the third correct answer, removes ItemCtrl from the bed's children,
    /// calls VegetableRatioCtrl.gInstanse.CallBackFinish2, then steps mBG's alpha down from 1 in
    /// 0.2 increments; canSelect stays false.
    /// </summary>
    IEnumerator Success()
    {
        yield return new WaitForSeconds(3f);
        //停止跳动
        //消失
        GameObject bed = GameObject.Find("bed");
        for (int i = 0; i < bed.transform.childCount; i++)
        {
            Destroy(bed.transform.GetChild(i).GetComponent<ItemCtrl>());
        }
        VegetableRatioCtrl.gInstanse.CallBackFinish2();
        WaitForSeconds wf = new WaitForSeconds(0.001f);
        for (float p = 1; p >= 0; p -= 0.2f)
        {
            mBG.color = new Color(1, 1, 1, p);
            yield return wf;
        }
    }

    /// <summary>
    /// Sends an item back over 0.81s and, when the tween completes, snaps it to (_backPos.x, 0)
    /// with no rotation.
    /// </summary>
    IEnumerator Fail(GameObject _select,Vector3 _backPos)
    {
        Tweener tw = _select.transform.DOLocalMove(_backPos, 0.81f, false);
        tw.onComplete = () =>
        {
            float fx = _backPos.x;
            float fy = 0;
            _select.transform.localPosition = new Vector3(fx, fy, 0);
            _select.transform.localRotation = Quaternion.identity;
        };
        BoxCollider bx = _select.GetComponent<BoxCollider>();
        // With its collider off for 1s the pick raycast cannot grab the item mid-flight; 1s is
        // longer than the 0.81s tween, so it lands first.
        bx.enabled = false;
        soundMgr.PlayShort("vegetableratio_sound", "ErrorBack", 0.1f);
        yield return new WaitForSeconds(1f);
        bx.enabled = true;
        if (_select.name.Contains("bed"))
        {
            ItemCtrl iCtrl = _select.GetComponent<ItemCtrl>();
            if (iCtrl==null)
            {
                _select.AddComponent<ItemCtrl>().JumpCtrl(_backPos);
            }
        }
        
    }

    /// <summary>
    /// Clears the round: shrinks and destroys each lk child except "lkbody", then each bed child
    /// except "lights" and "skg", one every 0.1s, destroying slightly after each 0.1s shrink.
    /// </summary>
    IEnumerator Reset()
    {
        GameObject lk = GameObject.Find("lk");
        GameObject bed = GameObject.Find("bed");
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        for (int i = lk.transform.childCount - 1; i >= 0; i--)
        {
            Transform t = lk.transform.GetChild(i);
            if (t.name!= "lkbody")
            {
                t.DOScale(Vector3.zero, 0.1f);
                Destroy(t.gameObject, 0.12f);
            }
            yield return wf;
        }
        for (int i = bed.transform.childCount - 1; i >= 0; i--)
        {
            Transform t = bed.transform.GetChild(i);
            if (t.name != "lights" && t.name!= "skg")
            {
                t.DOScale(Vector3.zero, 0.1f);
                Destroy(t.gameObject, 0.11f);
            }
            yield return wf;
        }
        yield return wf;
        GameObject bottom = GameObject.Find("bottom");
        // The bottom row is rebuilt from scratch by TInit, so its holder is destroyed too.
        Destroy(bottom);
        yield return wf;
        // Init runs TInit again, which reuses the persistent bed, basket and button and skips the
        // intro tip because soundMgr already exists.
        Init();
    }

   
}
