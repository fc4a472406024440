/*
 * Runs a drag-and-drop level in which five item images (chair, cub, bed, clock, shoes) must be
 * dropped onto matching invisible box colliders. Init loads the tip-sound table and background,
 * then starts TInit, which builds the scene, pops the items in one by one, shows a hand hint and
 * only then sets m_drag so Update starts accepting input. Update picks items by raycasting layer
 * 8, moves them with the mouse, and on release raycasts layer 10 for a target. A correct drop
 * counts towards successNumber and runs Sucess, and a wrong one runs Error, which slides the item
 * back to where it was picked up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class LearnUpDownGuanka3 : MonoBehaviour
{
    /// <summary>
    /// Gate for all input in Update; it stays false until TInit has finished the intro animation
    /// and hand hint.
    /// </summary>
    public bool m_drag = false;
    /// <summary>
    /// Polled by PlayDragSound; Update sets it while a dragged item is seen away from lastPos.
    /// </summary>
    private bool isPlayMusic = false;
    /// <summary>
    /// Local position the item had when picked, used by Error as the return point.
    /// </summary>
    public Vector3 m_select_pos = Vector3.zero;

    //背景图片
    public RawImage mBg { get; set; }

    /// <summary>
    /// Keyed by creation index 0–4, in the same order as the names array in TInit.
    /// </summary>
    Dictionary<int, Image> mdata_things = new Dictionary<int, Image>();
    public Image m_select { get; set; }//当前选中的图片    
    Image hand { get; set; }
    public Vector3 lastPos { get; set; }
    private bool canClick = true;
    private float touchDelta { get; set; }

    SoundManager mSoundMgr { get; set; }
    GameObject effect { get; set; }

    GameObject lastGo { get; set; }
    /// <summary>
    /// Count of correct drops; 4 arms the delayed hint and 5 ends the level.
    /// </summary>
    private int successNumber = 0;
    /// <summary>
    /// Maps an item name to the tip sound replayed after a wrong drop; keys must match the item
    /// image names.
    /// </summary>
    Dictionary<string, string> mSoundsDic = new Dictionary<string, string>();
    /// <summary>
    /// The Count check keeps a second call from adding duplicate keys, which Dictionary.Add would
    /// reject with an exception.
    /// </summary>
    public void Init()
    {
        if (mSoundsDic.Count == 0)
        {
            mSoundsDic.Add("bed", "game-tips1-6-1-10");
            mSoundsDic.Add("cub", "game-tips1-6-1-11");
            mSoundsDic.Add("shoes", "game-tips1-6-1-12");
            mSoundsDic.Add("chair", "game-tips1-6-1-13");
            mSoundsDic.Add("clock", "game-tips1-6-1-14");
        }
        if (mBg == null)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "learnupdown_texture", "bg4", false);
        }
        StartCoroutine("TInit");
    }

    /// <summary>
    /// Builds the level in order: scenery, drop targets, items, pop-in animation, effect, hand
    /// hint, then enables dragging.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        isPlayMusic = false;
        if (mSoundMgr == null)
        {
            mSoundMgr = gameObject.AddComponent<SoundManager>();
            mSoundMgr.PlayTip("learnupdown_sound", "helpqiqi" + ApkInfo.GetTipsLastName(), 1f, true);
        }
        // Start positions for the items, indexed the same way as names below.
        List<Vector3> poss = new List<Vector3>();
        poss.Add(new Vector3(-332f, -265f, 0f));
        poss.Add(new Vector3(-14f, -198f, 0f));
        poss.Add(new Vector3(-85f, -322, 0f));
        poss.Add(new Vector3(67f, -173f, 0f));
        poss.Add(new Vector3(83f, -250f, 0f));
        Image table = UguiMaker.newImage("table", transform, "learnupdown_sprite", "table", true);
        table.rectTransform.localPosition = new Vector3(387f, -264f, 0f);
        Image waterBottle = UguiMaker.newImage("waterBottle", transform, "learnupdown_sprite", "Waterbottle", true);
        waterBottle.rectTransform.SetParent(table.rectTransform);
        waterBottle.rectTransform.localPosition = new Vector3(85f, 105f, 0f);

        // Targets are named "Box" plus an item name and put on layer 10, so the release raycast in
        // Update can match them by name.
        BoxCollider cubbox = UguiMaker.newGameObject("Boxcub", transform).AddComponent<BoxCollider>();
        cubbox.transform.localPosition = new Vector3(301f, -180f, 0f);
        cubbox.size = new Vector3(300f, 108f, 0f);
        cubbox.gameObject.layer = 10;
        //床
        GameObject bedGo = UguiMaker.newGameObject("Boxbed", transform);
        bedGo.transform.localPosition = new Vector3(-325f, 10f, 0);
        BoxCollider bedBox = bedGo.AddComponent<BoxCollider>();
        bedBox.size = new Vector3(400f, 200f, 0f);
        bedGo.gameObject.layer = 10;
        //椅子
        GameObject chairGo = UguiMaker.newGameObject("Boxchair", transform);
        chairGo.transform.localPosition = new Vector3(374f, -73f, 0f);
        BoxCollider chairBox = chairGo.AddComponent<BoxCollider>();
        chairBox.center = new Vector3(0, 0, 0);
        chairBox.size = new Vector3(400f, 130f, 0f);
        chairGo.gameObject.layer = 10;
        //time
        GameObject clockGo = UguiMaker.newGameObject("Boxclock", transform);
        clockGo.transform.localPosition = new Vector3(59f, 273f, 0f);
        BoxCollider clockBox = clockGo.AddComponent<BoxCollider>();
        clockBox.size = new Vector3(200f, 100f, 0f);
        clockGo.gameObject.layer = 10;
        //shoes


        GameObject shoesGo = UguiMaker.newGameObject("Boxshoes", transform);
        shoesGo.transform.localPosition = new Vector3(216f, 162f, 0);
        BoxCollider shoesBox = shoesGo.AddComponent<BoxCollider>();
        shoesBox.size = new Vector3(300f, 180f, 0f);
        shoesBox.center = new Vector3(-82f, -50, 0f);
        shoesGo.gameObject.layer = 10;
        string[] names = { "chair", "cub", "bed", "clock", "shoes" };
        for (int i = 0; i < 5; i++)
        {
            Image thing = UguiMaker.newImage(names[i], transform, "learnupdown_sprite", "thing" + (i + 1), false);
            // The collider is sized from the sprite's rect here, so the later sizeDelta change for
            // shoes resizes only the image, not its collider.
            thing.gameObject.AddComponent<BoxCollider>().size = new Vector3(thing.rectTransform.sizeDelta.x, thing.rectTransform.sizeDelta.y, 0f);
            mdata_things[i] = thing;
            // Items start at zero scale and are grown by the pop-in loop below.
            thing.rectTransform.localScale = Vector3.zero;
            thing.rectTransform.pivot = new Vector2(0.5f, 0.5f);

            thing.transform.localPosition = poss[i];

           
            if (i == 4)
            {
                thing.rectTransform.sizeDelta = new Vector2(100f, 80f);
            }
            //layer ==8 的才能被拖拽.
            thing.gameObject.layer = 8;
        }
        WaitForSeconds ws = new WaitForSeconds(1.0f);
        //进入动画时，东西一个个蹦出来      
        mSoundMgr.PlayOnly("learnupdown_sound", "enter3", 1f, false);       
        // Each item grows with a sine ease over about 13 steps of j (0, 0.08 … 0.96) before the
        // next one starts.
        for (int i = 0; i < 5; i++)
        {
            for (float j = 0; j < 1f; j += 0.08f)
            {
                float t = Mathf.Sin(Mathf.PI * 0.5f * j);
                mdata_things[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
                yield return new WaitForSeconds(0.01f);
            }
            // The last eased step stops just short of 1, so the scale is snapped to exactly one.
            mdata_things[i].transform.localScale = Vector3.one;
        }
        if (effect == null)
        {
            effect = ResManager.GetPrefab("effect_star0", "effect_star4");          
            UguiMaker.InitGameObj(effect.gameObject, transform, "effect_star0", Vector3.zero, Vector3.one);
            effect.transform.localScale = Vector3.one;
        }
        yield return new WaitForSeconds(1f);
        hand = UguiMaker.newImage("hand", transform, "public", "hand", false);
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        hand.rectTransform.pivot = new Vector2(0, 1);
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        Transform _ani = this.transform.Find("Boxclock");
        Vector3 postar = _ani.position;
        // Both hint positions are converted into this object's local space with z zeroed, running
        // from the clock item to its target.
        postar = this.transform.InverseTransformPoint(postar);
        postar.z = 0;

        Vector3 posinit = this.transform.Find("clock").position;
        posinit = this.transform.InverseTransformPoint(posinit);
        posinit.z = 0;
        Vector3 initp = posinit;
        Vector3 targetp = postar;
        sph.InitGes(hand, targetp, initp);
        m_drag = true;
        StartCoroutine(PlayDragSound());       
    }
    /// <summary>
    /// Handles pick (button down), drag (held) and drop (button up) each frame.
    /// </summary>
    void Update()
    {
        if (!m_drag) return;
        if (m_select != null)
        {           
            // Music flag is true only if the selected item sits somewhere other than lastPos and
            // was the last item dragged.
            if ((m_select.transform.localPosition - lastPos) != Vector3.zero && lastGo != null && lastGo == m_select.gameObject)
            {
                isPlayMusic = true;
            }
            else { isPlayMusic = false; }
       }

        if (Input.GetMouseButtonDown(0))
        {
            isPlayMusic = false;
            if (!canClick) return;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only layer 8 items can be picked; the first pick hides the hand hint.
            int layermask = 1 << 8;
            if (Physics.Raycast(ray, out hit, 100f, layermask))
            {
                m_select = hit.transform.GetComponent<Image>();
                m_select_pos = hit.transform.localPosition;
                if (hand != null && hand.gameObject.activeSelf)
                {
                    hand.gameObject.SetActive(false);
                }

            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (m_select != null)
            {
                Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The world-space mouse point is mapped into this object's local space so it can
                // be assigned as localPosition.
                Vector3 newPos = base.transform.worldToLocalMatrix.MultiplyPoint(mPos);
                newPos.z = 0;
                m_select.transform.localPosition = newPos;
                // Moving the dragged item to the last sibling draws it above the other UI images.
                m_select.transform.SetAsLastSibling();
                lastPos = newPos;
                lastGo = m_select.gameObject;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (m_select != null)
            {
                isPlayMusic = false;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Drop targets live on layer 10, so the item under the pointer is not hit itself.
                int layermask = 1 << 10;
                if (Physics.Raycast(ray, out hit, 100f, layermask))
                {
                    string collName = hit.transform.name;
                    // Strips the three-character prefix, e.g. "Boxbed" gives "bed", which must
                    // equal the dragged item's name.
                    if (collName.Length >= 6 && collName.Substring(3, collName.Length - 3) == m_select.name)
                    {
                        //放对了
                        mSoundMgr.PlayShort("learnupdown_sound", "posright", 1f);
                        // Parenting to the target and zeroing anchoredPosition centres the item on
                        // it.
                        m_select.transform.SetParent(hit.transform);
                        m_select.rectTransform.anchoredPosition = Vector3.zero;
                        // Placing the chair moves the table under the chair target, and placing
                        // the cub moves the cub target under the table, so they move together
                        // afterwards.
                        if (m_select.name == "chair") GameObject.Find("table").transform.parent = hit.transform;
                        if (m_select.name == "cub") hit.transform.parent = GameObject.Find("table").transform;
                        // Disabling the collider keeps the placed item from being picked again by
                        // the layer 8 raycast.
                        m_select.GetComponent<BoxCollider>().enabled = false;
                        // Random.Range on ints excludes 1000, and % 5 picks one of five praise
                        // sounds, e.g. 347 gives index 2.
                        mSoundMgr.PlayShort("aa_good_sound", "goodsound" + Random.Range(100, 1000) % 5 + ApkInfo.GetTipsLastName(), 1f);

                        effect.transform.SetParent(hit.transform);
                        effect.transform.localPosition = Vector3.zero;
                        effect.transform.localScale = Vector3.one;
                        ParticleSystem effectr = effect.GetComponent<ParticleSystem>();
                        // The single star effect is moved to each new target and replayed once.
                        effectr.loop = false;
                        effectr.Play();
                        m_select = null;
                        successNumber++;
                        StartCoroutine(Sucess(successNumber));
                    }
                }
            }
            // m_select is still set here only when the drop missed or matched the wrong target, so
            // this sends the item back.
            if (m_select != null)
            {
                StartCoroutine(Error(this.m_select_pos, this.m_select.gameObject));
            }
            m_select = null;
        }
    }
    /// <summary>
    /// Logs an error, plays the error sound and the item's spoken tip, then eases the item back to
    /// _backpos.
    /// </summary>
    IEnumerator Error(Vector3 _backpos, GameObject _backGo)
    {
        GlobalParam.AddQuesError();
        mSoundMgr.PlayShort("learnupdown_sound", "errorback", 1f);
        mSoundMgr.PlayOnly("learnupdown_sound", mSoundsDic[_backGo.name] + ApkInfo.GetTipsLastName(), 1f, false);
        if (_backGo == null) yield break;
        BoxCollider bc = _backGo.GetComponent<BoxCollider>();
        // The collider is off during the slide so the item can't be picked mid-return.
        bc.enabled = false;
        for (float j = 0; j < 1f; j += 0.08f)
        {
            float t = Mathf.Sin(Mathf.PI * 0.5f * j);
            // Each step lerps from the current position by a rising t, so the item approaches
            // _backpos quickly at first.
            _backGo.transform.localPosition = Vector3.Lerp(_backGo.transform.localPosition, _backpos, t);
            yield return new WaitForSeconds(0.01f);
        }
        bc.enabled = true;
    }

    /// <summary>
    /// Logs a correct answer for every successful drop and finishes the level after the fifth.
    /// </summary>
    IEnumerator Sucess(int _success)
    {
        GlobalParam.AddQuesCorrect();
        // After four placements a 20-second timer starts; PlayErrorTip speaks only if the fifth is
        // still missing.
        if (_success == 4)//完成4次后开始计时
        {
            StartCoroutine(PlayErrorTip());
        }
        // Uses the field rather than _success, so the finish runs only once all five are placed.
        if (successNumber < 5) yield break;
        yield return new WaitForSeconds(1f);
        LearnUpDownCtl.gInstanse.callbackFinishGuanka3();
        // Fades the background alpha from 1 in 0.05 steps, about 20 frames, after telling the
        // controller the level is done.
        for (float i = 1; i > 0; i -= 0.05f)
        {
            mBg.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 播放拖拽音效
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayDragSound()
    {
        // Loops for the life of the object, checking the flag every 0.1 seconds.
        WaitForSeconds wf = new WaitForSeconds(0.1f);
        while (true)
        {
            if (isPlayMusic)
            {
                mSoundMgr.PlayShort("learnupdown_sound", "drag", 0.5f);
                // The 1-second wait limits the drag sound to at most once per second.
                yield return new WaitForSeconds(1f);
                continue;
            }
            yield return wf;
        }
    }

    /// <summary>
    /// Plays the hint only if the count is still exactly 4 when the 20 seconds are up.
    /// </summary>
    IEnumerator PlayErrorTip()
    {
        yield return new WaitForSeconds(20f);
        if (successNumber == 4)
        {
            mSoundMgr.PlayShort("learnupdown_sound", "someIsNotRight" + ApkInfo.GetTipsLastName(), 1f);
        }
    }
}
