/*
 * Runs one sorting level in which two randomly chosen vegetable kinds, three pieces each, appear
 * in a zigzag row, and the player drags each piece with the mouse into one of two boxes marked
 * with a kind. Init starts the TInit coroutine. TInit builds the mask, sound player, narrator
 * skeleton and its tip button once, builds new pieces, boxes and a hint hand for each round, and
 * then sets mDrag so Update starts handling input. Update raycasts on layer 10 to pick a piece and
 * on layer 11 to find the box under the release point, then starts Success or Error. Pieces and
 * boxes match when the text before the first underscore in their GameObject names is the same.
 * After the sixth correct drop the first round resets and calls Init again, and the second round
 * tears the level down and calls VegetableSplitCtrl.gInstanse.CallBackFinish1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Needs a sibling named "bg" with a RawImage under the parent, and a main camera for the raycasts
/// in Update.
/// </summary>
public class VegetableLevel1 : MonoBehaviour {


	private RawImage mBG { get; set; }

	private Image mask { get; set; }

	private SoundManager mSound { get; set; }

    /// <summary>
    /// Narrator skeleton, created once under the background and reused in the second round; its
    /// animation switches between Idle, Narrate, Encourage_N and shuyohua.
    /// </summary>
    private SkeletonGraphic mKBaby { get; set; }

    private Image vg1 { get; set; }
    private Image vg2 { get; set; }
    private Image vg3 { get; set; }
    private Image vg4 { get; set; }
    private Image vg5 { get; set; }
    private Image vg6 { get; set; }
    private Image hand { get; set; }

    /// <summary>
    /// First box a piece is dropped on in the current round, whether the drop is right or wrong;
    /// LK2 is the other box. Both are cleared at the end of TInit so the next drops assign them.
    /// </summary>
    private GameObject LK1 { get; set; }
    /// <summary>
    /// Piece picked on mouse down, or null; it is cleared on every release.
    /// </summary>
    private GameObject mSelect { get; set; }
    private GameObject effect { get; set; }
    private GameObject LK2 { get; set; }
    /// <summary>
    /// Local position of the last piece placed in LK1, from which the next piece is offset; vePos2
    /// does the same for LK2.
    /// </summary>
    private Vector3 vePos1 { get; set; }
    private Vector3 vePos2 { get; set; }
    /// <summary>
    /// Pointer position where the held piece was last moved; Update compares it with the current
    /// pointer to decide whether to play the drag sound.
    /// </summary>
    private Vector3 lastPos { get; set; }

    /// <summary>
    /// Correct drops in this round; six, three per box, end the round, and Reset sets it back to
    /// zero.
    /// </summary>
    private int successNumber{get;set;}

    private Vector3 backPos{get;set;}

    /// <summary>
    /// Gate for all input in Update; it is false from Reset until the next TInit has finished
    /// building the round.
    /// </summary>
    private bool mDrag;


    /// <summary>
    /// Invisible button over the narrator; Success, Error and OnKBClick turn it off so the tip
    /// cannot be replayed during feedback.
    /// </summary>
    private Button kbButton{get;set;}

    /// <summary>
    /// True until the first round ends, so exactly two rounds are played before teardown.
    /// </summary>
    private bool isFirst = true;

//-------------------------------------------------------------------------
    public void Init()
    {
        // Looked up only on the first call; the call from Success reuses it.
        if(mBG == null)
        {
            mBG = transform.parent.Find("bg").GetComponent<RawImage>();
        }
        StartCoroutine(TInit());
    }
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        //--------------------------------------------------------mask
        if (mask == null)
        {
            // A 1280x800 image made fully transparent; TInit moves it on top and hides it at the
            // end.
            mask = UguiMaker.newImage("mask", transform, "public", "white");
            mask.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 800);
            mask.color = new Color(0, 0, 0, 0);
        }
        // Added once to this object and reused by every sound call.
        if(mSound == null){
            mSound = gameObject.AddComponent<SoundManager>();
        }
        yield return new WaitForSeconds(0.001f);

        // Runs only in the first round; the second call to Init skips this block and keeps the
        // existing narrator.
        if (mKBaby == null)
        {
            mKBaby = ResManager.GetPrefab("vegetablesplit_prefab", "KBaby").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mKBaby.gameObject, mBG.transform, "kBaby", new Vector3(-450, -325, 0), Vector3.zero);
            mKBaby.AnimationState.SetAnimation(0, "Idle", true);
            mSound.PlayShort("vegetablesplit_sound", "kenter", 0.5f);

            // Grows the narrator from zero toward half size along a sine ease in 0.2 steps, with
            // one short wait per step; the assignment after the loop makes sure it ends exactly at
            // 0.5.
            for(float i=0;i<1;i+=0.2f)
            {
                mKBaby.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one*0.5f,  Mathf.Sin(Mathf.PI/2*i));
                yield return new WaitForSeconds(0.001f);
            }
            mKBaby.transform.localScale = Vector3.one*0.5f;
        }
        // KBEnter runs alongside the rest of TInit, so the spoken tip plays while the pieces
        // appear.
        StartCoroutine(KBEnter());
        if(kbButton == null){
            // Sized to cover the narrator and fully transparent; a click replays the tip through
            // OnKBClick.
            kbButton = UguiMaker.newButton("kbbutton", (mKBaby as Graphic).rectTransform, "public","white");
            RectTransform kbRect = kbButton.GetComponent<RectTransform>();
            kbRect.localPosition = new Vector3(0,204,0);
            kbRect.sizeDelta = new Vector2(450,500);
            Image kbimg = kbButton.GetComponent<Image>();
            kbimg.color =  new Color32(255,255,255,0);
            kbButton.onClick.AddListener(OnKBClick);
        }
        // Turned on again each round because Success and Error switch it off.
        kbButton.enabled = true;
        
        //---------------------------------------------------------vegetable调整
        Image[] vgImages = new Image[]{vg1,vg2,vg3,vg4,vg5,vg6};
            //--------------获取所有素材名称
        List<string> vegeNamesBase = new List<string>{"lb_small_red","sc_big_reseda","lb_small_white",
                            "lj_big_green","lj_big_red","lj_big_yellow",
                            "ng_big_yellow","qc_big_green","sc_big_reseda",
                            "qz_big_purple"};
        // vegeIndex starts as the same list object as vegeNamesBase and then takes the result of
        // Common.BreakRank; the removals below work on that result.
        List<string> vegeIndex = vegeNamesBase;
        vegeIndex = Common.BreakRank<string>(vegeIndex);
        // Picks a random name; its prefix before the first underscore is the kind, and every name
        // with that prefix is then taken out of the pool.
        int _vegeIndex1 = Random.Range(0, 1000) % vegeIndex.Count;       
        string _mvegeName1 = vegeIndex[_vegeIndex1];            //随机获取的第一个素材名称
        List<string> _vegeNamesList1 = new List<string>();      //第一个素材名称集合
        // The three slots are pre-filled with the picked name so that a kind with fewer than three
        // variants still yields three pieces.
        for(int i=0;i<3;i++)
        {
            _vegeNamesList1.Add(_mvegeName1);
        }
        int _vk = 0;
        // Walks backwards so RemoveAt does not shift entries not yet visited, and matching names
        // overwrite the slots in order. No prefix appears more than three times in the list, so
        // _vk stays within the slots. Picking lb_small_red finds lb_small_red and lb_small_white
        // and leaves the third slot as the picked name, while ng_big_yellow has no other variant
        // and gives three identical names.
        for (int i = vegeIndex.Count - 1; i >= 0; i--)
        {    
            if(vegeIndex[i].Split('_')[0] == _mvegeName1.Split('_')[0])
            {
                _vegeNamesList1[_vk++] = vegeIndex[i];
                vegeIndex.RemoveAt(i);
            }
        } 
        // Drawn from what is left after the first kind was removed, so the second kind always has
        // a different prefix.
        int _vegeIndex2 = Random.Range(0, 1000) % vegeIndex.Count;       
        string _mvegeName2 = vegeIndex[_vegeIndex2];            //随机获取的第二个素材名称
        List<string> _vegeNamesList2 = new List<string>();      //第二个素材名称集合
        for(int i=0;i<3;i++)
        {
            _vegeNamesList2.Add(_mvegeName2);
        }
        int _vk1 = 0;
        for (int i = vegeIndex.Count - 1; i >= 0; i--)
        {    
            if(vegeIndex[i].Split('_')[0] == _mvegeName2.Split('_')[0])
            {
                _vegeNamesList2[_vk1++] = vegeIndex[i];
                vegeIndex.RemoveAt(i);
            }
        }
           //组成全部素材名称集合
        List<string> vegeTables = new List<string>();
        // Three of each kind gives six names, one per piece; the list is reordered by BreakRank,
        // and its first entry becomes the piece the hint hand points at.
        for(int i=0;i<3;i++)
        {
            vegeTables.Add(_vegeNamesList1[i]);
            vegeTables.Add(_vegeNamesList2[i]);
        }
        vegeTables = Common.BreakRank<string>(vegeTables);
        string firstVegetabe = vegeTables[0];
            //-------------------------
        Vector3[] startPosList = new Vector3[]{new Vector3(-300,220,0),new Vector3(-300,100,0)};
        // A random 0 or 1 picks one of two row layouts.
        int startindex = Random.Range(201,1005)%2;
        Vector3 startPos = startPosList[startindex];
        // flag flips after every piece, so at each odd index it is -1. Pieces run at x = -300,
        // -150, 0, 150, 300 and 450. With layout 0 even pieces sit at y 220 and odd ones at 220 -
        // 100 = 120; with layout 1 even pieces sit at y 100 and odd ones at 100 + 100 = 200.
        int flag = 1;
        for(int i=0;i<vgImages.Length;i++)
        {   
            // The image object is named after its sprite, and both the drop check in Update and
            // the transform.Find calls for the hint hand rely on this name.
            vgImages[i] = UguiMaker.newImage(vegeTables[i], transform, "vegetablesplit_sprite",vegeTables[i]);
            vgImages[i].transform.SetParent(transform);
            // Layer 10 marks draggable pieces for the mouse-down raycast in Update.
            vgImages[i].transform.gameObject.layer = 10;               //添加layer
            vgImages[i].transform.localScale = Vector3.zero;
            // Physics.Raycast hits colliders, so each image gets a BoxCollider the size of its
            // rect.
            BoxCollider bx = vgImages[i].gameObject.AddComponent<BoxCollider>();
            bx.center = Vector3.zero;
            Vector2 boxsize = vgImages[i].rectTransform.sizeDelta;
            bx.size = boxsize;
            if(startindex == 0)
            {
                float x = startPos.x + i * 150;
                float y = 0; 
                if(i%2 == 1)
                {
                    y = startPos.y + flag * 100;
                }else{
                    y = startPos.y;
                }               
                Vector3 initp = new Vector3(x,y,0);
                vgImages[i].rectTransform.anchoredPosition = initp;
            }else{
                float x = startPos.x + i * 150;
                float y = 0; 
                if(i%2 == 1)
                {
                    y = startPos.y + -flag * 100;
                }else{
                    y = startPos.y;
                }               
                Vector3 initp = new Vector3(x,y,0);
                vgImages[i].rectTransform.anchoredPosition = initp;
            }
            flag = -flag;
            // Mathf.Sin(PI/2) is 1, so both scale loops are linear: the piece pops up to 1.2 and
            // back to 1, and each piece waits for the previous one to finish.
            float J = Mathf.Sin(Mathf.PI/2);             //调整动画
            mSound.PlayShort("vegetablesplit_sound", "enter", 0.1f);
            for(float j=0;j<1;j+=0.2f)
            {
                vgImages[i].transform.localScale = Vector3.Lerp(Vector3.zero,Vector3.one*1.2f,J*j);
                yield return new WaitForSeconds(0.001f);
            }
            float J2 = Mathf.Sin(Mathf.PI/2);       
            Vector3 endP = Vector3.one;
            for(float j=0;j<1;j+=0.2f)
            {
                vgImages[i].transform.localScale = Vector3.Lerp(Vector3.one*1.2f,endP,J2*j);
                yield return new WaitForSeconds(0.001f);
            }
            vgImages[i].transform.localScale = endP;
        }
        // The two picked names; only their prefixes are used, as the marks on the boxes.
        List<string> markLKList = new List<string>{_mvegeName1,_mvegeName2};
        //--------------------------------------------------调整lk
        if (LK1 == null && LK2 == null)
        {
            // In the second round LK1 and LK2 refer to the boxes Reset destroyed, and a destroyed
            // Unity object compares equal to null, so new boxes are made.
            List<string> boxList = new List<string> { "redBox", "greenBox", "yellowBox" };
            List<string> boxHeadList = new List<string> { "redBoxHead", "greenBoxHead", "yellowBoxHead" };
            // One color is chosen for both boxes.
            int boxSelectIndex = Random.Range(0, 1000) % 3;
            for (int i = 0; i < 2; i++)
            {
                RawImage lkHead = UguiMaker.newRawImage(boxHeadList[boxSelectIndex], transform, "vegetablesplit_texture", boxHeadList[boxSelectIndex]);
                // The boxes sit at x = -55 and x = 376, with y = -250.
                lkHead.rectTransform.anchoredPosition = new Vector3(-55+431*i,-250,0);
                lkHead.rectTransform.localScale = Vector3.zero;
                RawImage lk = UguiMaker.newRawImage(boxList[boxSelectIndex], lkHead.rectTransform, "vegetablesplit_texture", boxList[boxSelectIndex]);
                // The mark sprite and its object are both named with the kind prefix, for example
                // lb for lb_small_red.
                Image lkmark = UguiMaker.newImage(markLKList[i].Split('_')[0], lk.rectTransform,"vegetablesplit_sprite",markLKList[i].Split('_')[0]);              //添加素材的符号
                lkmark.rectTransform.anchoredPosition = new Vector2(0, -57);
                lk.rectTransform.anchoredPosition = Vector3.zero;
                lk.rectTransform.localScale = Vector3.one;
                //------------lk弹出动画
                mSound.PlayShort("vegetablesplit_sound", "lkenter", 0.1f);
                    float J1 = Mathf.Sin(Mathf.PI / 2);
                    for (float j = 0; j < 1; j += 0.2f)
                    {
                        lk.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 1.2f, J1 * j);
                        yield return new WaitForSeconds(0.001f);
                    }
                    float J12 = Mathf.Sin(Mathf.PI / 2);
                    for (float j = 0; j < 1; j += 0.2f)
                    {
                        lk.transform.localScale = Vector3.Lerp(Vector3.one * 1.2f, Vector3.one, J12 * j);
                        yield return new WaitForSeconds(0.001f);
                    }
                lkHead.rectTransform.localScale = Vector3.one;
                lk.rectTransform.localScale = Vector3.one;
                //-----------调整碰撞器
                BoxCollider bx = lkHead.gameObject.AddComponent<BoxCollider>();
                bx.center = Vector2.zero;
                Vector2 boxsize = lk.rectTransform.sizeDelta;
                // The collider is 10 wider and 90 taller than the box image and shifted up 30, so
                // drops slightly above the box still count.
                bx.size = boxsize + new Vector2(10, 90);
                bx.center = new Vector3(0, 30, 0);               

                // The name prefix + "_lk" gives Update the kind to compare against and lets the
                // hint hand find the box with transform.Find.
                lkHead.name = lkmark.name+"_lk";                //添加lk的名字
                // Layer 11 is the mask used by the mouse-up raycast.
                lkHead.gameObject.layer = 11;                    //添加layer
            }
        }
        //----------------添加粒子碰撞器,判断成功失败
        if (effect == null)
        {
            effect = ResManager.GetPrefab("effect_star0", "effect_star0");
        }
       
        mask.transform.SetAsLastSibling();
        mask.gameObject.SetActive(false);
        // Cleared so that the first drop of the round assigns LK1 and the next box dropped on
        // becomes LK2.
        LK1 = null;
        LK2 = null;

        // Input is handled only from here on.
        mDrag = true;
        //-------------------------------------------------------Hand动画
        hand = UguiMaker.newImage("hand",transform,"public","hand", false);
        UguiMaker.InitGameObj(hand.gameObject,transform,"hand",Vector3.zero,Vector3.one);
        hand.rectTransform.pivot = new Vector2(0f,1f);
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        // The hint gesture runs from the first piece in vegeTables to the box of its kind; if two
        // pieces share that name, transform.Find returns the first match.
        Vector3 posvg = transform.Find(firstVegetabe).localPosition;
        Vector3 poslk = transform.Find(firstVegetabe.Split('_')[0]+"_lk").localPosition;
        Vector3 initpos = posvg;
        Vector3 targetp = poslk;
        sph.InitGes(hand,targetp,initpos);
    }
    void Update()
    {
        if (!mDrag)
        {
            return;
        }
        // Plays the drag sound while a picked piece moves. lastPos is where the piece was put on
        // an earlier frame, and a zero lastPos counts as no previous position. PlayOnly is skipped
        // while IsPlayingOnly reports a sound, so the sound is not restarted every frame.
        if (mSelect != null && mSelect.layer == 10)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 localP = transform.InverseTransformPoint(pos);
            localP.z = 0;
            if (lastPos != Vector3.zero)
            {
                Vector3 localDis = lastPos - localP;
                if (localDis != Vector3.zero)
                {
                    if (!mSound.IsPlayingOnly())
                    {
                        mSound.PlayOnly("vegetablesplit_sound", "drag", 0.2f);
                    }
                }
            }
        }
        //--------------------------鼠标操作
        if (Input.GetMouseButtonDown(0))
        {
            Ray ry = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Ray length 100 and layer mask 1 << 10, so only pieces can be picked.
            if (Physics.Raycast(ry, out hit, 100.0F, 1 << 10))
            {
                mSelect = hit.transform.gameObject;
                if (mSelect.layer == 10)
                {
                    // Moved last among its siblings so the dragged piece draws over the others.
                    mSelect.transform.SetAsLastSibling();
                    // The pick-up position is kept so Error can shake the piece relative to where
                    // it started and send it back there.
                    backPos = mSelect.transform.localPosition;
                    if (hand != null && hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (mSelect != null)
            {
                if (mSelect.layer == 11)
                {
                    return;
                }
                // The pointer is converted from world space to this object's local space and z is
                // flattened to 0 before the piece follows it.
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 localP = transform.InverseTransformPoint(pos);
                localP.z = 0;
                mSelect.transform.localPosition = localP;
                lastPos = localP;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                mSelect.transform.localScale = Vector3.one;
                if (mSelect.layer == 11)
                {
                    return;
                }
                Ray ry1 = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit1;
                // Only boxes on layer 11 are hit here; a release over empty space goes to the
                // final else and returns the piece without a box.
                if (Physics.Raycast(ry1, out hit1, 100.0F, 1 << 11))
                {
                    GameObject _lk = hit1.transform.gameObject;                  //lk 
                    // The first box hit in a round becomes LK1 even on a wrong drop, so LK1 and
                    // LK2 follow the order of first drops, not screen position.
                    if (LK1 == null)
                    {
                        LK1 = _lk;
                        // The comparison uses the text before the first underscore, so piece
                        // lj_big_red matches box lj_lk.
                        if (mSelect.name.Split('_')[0] == LK1.name.Split('_')[0])           //碰撞物体正确
                        {
                            mSelect.transform.SetParent(LK1.transform);
                            // Disabling the collider keeps a placed piece from being picked again.
                            mSelect.GetComponent<BoxCollider>().enabled = false;
                            mSelect.transform.localScale = new Vector3(0.5f,0.5f,0f);
                            // The first piece in a box goes to a random x from -90 to -61, because
                            // int Random.Range excludes the upper bound, at y 60 and half size.
                            mSelect.transform.localPosition =new Vector3( Random.Range(-90, -60),60,0);
                            vePos1 = mSelect.transform.localPosition;
                            // As the first sibling, the piece comes before the box image child and
                            // draws behind it.
                            mSelect.transform.SetAsFirstSibling();
                            //------------------------添加粒子特效
                            GameObject effPar = Instantiate(effect);
                            UguiMaker.InitGameObj(effPar,mSelect.transform,"effect",Vector3.zero,Vector3.one);
                            ParticleSystem eff = effPar.GetComponent<ParticleSystem>();
                            eff.Play();
                            Destroy(effPar,1);
                            //------------------------成功动画与结果
                            successNumber ++;
                            // The count is passed by value, so Success sees the total as of this
                            // drop.
                            StartCoroutine(Success(successNumber,LK1));
                        }
                        else                                                                //碰撞物体错误                                   
                        {
                            StartCoroutine(Error(backPos, mSelect, LK1));
                        }
                    }

                    else if (_lk == LK1)
                    {
                        if (mSelect.name.Split('_')[0] == LK1.name.Split('_')[0])           //碰撞物体正确
                        {
                            // A child count of 1 means the box holds only its image, because every
                            // earlier drop on LK1 was wrong, so this is its first piece.
                            if (LK1.transform.childCount == 1)
                            {
                                mSelect.transform.SetParent(LK1.transform);
                                mSelect.GetComponent<BoxCollider>().enabled = false;
                                mSelect.transform.localScale = new Vector3(0.5f,0.5f,0f);
                                mSelect.transform.localPosition =new Vector3( Random.Range(-90, -60),60,0);
                            }
                            else
                            {
                                mSelect.transform.SetParent(LK1.transform);
                                mSelect.GetComponent<BoxCollider>().enabled = false;
                                mSelect.transform.localScale = new Vector3(0.5f,0.5f,0);
                                // Later pieces step 94 to the right of the previous one, so a
                                // first piece at x -75 puts the second at 19 and the third at 113.
                                mSelect.transform.localPosition =vePos1 + new Vector3(94, 0, 0);
                            }
                            vePos1 = mSelect.transform.localPosition;
                            successNumber ++;
                            mSelect.transform.SetAsFirstSibling();
                            //------------------------添加粒子特效
                            GameObject effPar2 = Instantiate(effect);
                            UguiMaker.InitGameObj(effPar2,mSelect.transform,"effect",Vector3.zero,Vector3.one);
                            ParticleSystem eff2 = effPar2.GetComponent<ParticleSystem>();
                            eff2.Play();
                           Destroy(effPar2,1);
                            //------------------------成功动画与结果
                            StartCoroutine(Success(successNumber,LK1));                                    
                        }
                        else
                        {
                            StartCoroutine(Error(backPos, mSelect, LK1));
                        }
                    }
                    else if (LK2 == null)
                    {
                        // Any box other than LK1 becomes LK2 on its first hit.
                        LK2 = _lk;
                        if (mSelect.name.Split('_')[0] == LK2.name.Split('_')[0])           //碰撞物体正确
                        {
                            mSelect.transform.SetParent(LK2.transform);
                            mSelect.GetComponent<BoxCollider>().enabled = false;
                            mSelect.transform.localScale = new Vector3(0.5f,0.5f,0f);
                            mSelect.transform.localPosition =new Vector3( Random.Range(-90, -60),60,0);
                            vePos2 = mSelect.transform.localPosition;
                            mSelect.transform.SetAsFirstSibling();
                            successNumber ++;
                            //------------------------添加粒子特效
                            GameObject effPar3 = Instantiate(effect);
                            UguiMaker.InitGameObj(effPar3,mSelect.transform,"effect",Vector3.zero,Vector3.one);
                            ParticleSystem eff3 = effPar3.GetComponent<ParticleSystem>();
                            eff3.Play();
                            Destroy(effPar3,1);
                             //------------------------成功动画与结果
                            StartCoroutine(Success(successNumber,LK2));
                        }
                        else
                        {
                            StartCoroutine(Error(backPos, mSelect, LK2));
                        }
                    }
                    else if (mSelect.name.Split('_')[0] == LK2.name.Split('_')[0])           //碰撞物体正确
                    {                          
                        mSelect.GetComponent<BoxCollider>().enabled = false;
                        if (LK2.transform.childCount == 1)
                        {
                            mSelect.transform.SetParent(LK2.transform);
                            mSelect.transform.localScale = new Vector3(0.5f,0.5f,0f);
                            mSelect.transform.localPosition =new Vector3( Random.Range(-90, -60),60,0);
                        }
                        else
                        {
                            mSelect.transform.SetParent(LK2.transform);
                            mSelect.transform.localScale = new Vector3(0.5f,0.5f,0f);
                            mSelect.transform.localPosition =vePos2 + new Vector3(94, 0, 0);
                        }

                        vePos2 = mSelect.transform.localPosition;
                        successNumber ++;
                        mSelect.transform.SetAsFirstSibling();
                        //------------------------添加粒子特效
                        GameObject effPar4 = Instantiate(effect);
                        UguiMaker.InitGameObj(effPar4,mSelect.transform,"effect",Vector3.zero,Vector3.one);
                        ParticleSystem eff4 = effPar4.GetComponent<ParticleSystem>();
                        eff4.Play();
                        Destroy(effPar4,1);
                         //------------------------成功动画与结果
                        StartCoroutine(Success(successNumber,LK2));
                    }
                    else
                    {
                        StartCoroutine(Error(backPos, mSelect, LK2));
                    }                  
                }
                else
                {
                    // Released away from both boxes, so Error gets null and only sends the piece
                    // back, without a box shake or spoken tip.
                    StartCoroutine(Error(backPos, mSelect, null));
                }
            }
            // The selection ends on every release, matched or not.
            mSelect = null;
        }
    }

    /// <summary>
    /// Replays the level tip and keeps the button off for 6 seconds through OnClickCtrl, so
    /// repeated clicks cannot restart the tip midway.
    /// </summary>
    private void OnKBClick()
    {
        mKBaby.AnimationState.SetAnimation(0, "Narrate", true);
        mSound.PlayOnly("vegetablesplit_sound", "game-tips3-1-1-1" + ApkInfo.GetTipsLastName(), 1, false);   
        kbButton.enabled = false;
        StartCoroutine(OnClickCtrl());
    }
    /// <summary>
    /// Opening narration plays the Narrate animation with the tip, then returns to Idle after a
    /// fixed 4.5 seconds.
    /// </summary>
    private IEnumerator KBEnter()
    {
        mKBaby.AnimationState.SetAnimation(0, "Narrate", true);                                
        mSound.PlayTip("vegetablesplit_sound", "game-tips3-1-1-1" + ApkInfo.GetTipsLastName(), 1f, true);
        yield return new WaitForSeconds(4.5f);
        mKBaby.AnimationState.SetAnimation(0, "Idle", true);
    }
    private IEnumerator OnClickCtrl()
    {
        yield return new WaitForSeconds(6);
        mKBaby.AnimationState.SetAnimation(0, "Idle", true);
        kbButton.enabled = true;
    }

    /// <summary>
    /// Ends a round by turning input off, shrinking both boxes linearly in 0.12 steps (nine waits)
    /// and destroying them, which also removes the pieces parented to them. Both LK1 and LK2 must
    /// be set, and six correct drops can only happen after both boxes have received pieces.
    /// </summary>
    private IEnumerator Reset()
    {
        successNumber = 0;
        
        mDrag = false;
        float J = Mathf.Sin(Mathf.PI/2);           //lk消失动画
        mSound.PlayShort("vegetablesplit_sound","out",0.2f);
        for(float i=0;i<1;i+=0.12f)
        {
           LK1.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,J*i);
           LK2.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,J*i);
           yield return new WaitForSeconds(0.001f);
        }
        LK1.transform.localScale = Vector3.zero;
        LK2.transform.localScale = Vector3.zero;
        Destroy(LK1);
        Destroy(LK2);
        vePos1 = Vector3.zero;
        vePos2 = Vector3.zero;
    }
    /// <summary>
    /// Counts a correct answer, pulses the box from 1 to 1.2 and back, and plays Encourage_(n % 4 +
    /// 1), so the first drop plays Encourage_2 and the fourth plays Encourage_1.
    /// </summary>
    private IEnumerator Success(int _suc, GameObject lk)
    {
        kbButton.enabled = false;
        GlobalParam.AddQuesCorrect();

        mSound.PlayShort("vegetablesplit_sound", "posright", 0.3f);

        float I = Mathf.Sin(Mathf.PI / 2);                  //变大
        for (float i = 0; i < 1; i += 0.2f)
        {
            lk.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.one*1.2f,I*i);
            yield return new WaitForSeconds(0.001f);
        }
        for (float i = 0; i < 1; i += 0.2f)              //恢复
        {
            lk.transform.localScale = Vector3.Lerp(Vector3.one*1.2f,Vector3.one,I*i);
            yield return new WaitForSeconds(0.001f);
        }
        lk.transform.localScale = Vector3.one;
        //--------------------------------------------------------
        mKBaby.AnimationState.SetAnimation(0, "Encourage_" + (_suc % 4 + 1), true);
        mDrag = true;            
        if (_suc < 6)
        {
            yield return new WaitForSeconds(3f);
            mKBaby.AnimationState.SetAnimation(0, "Idle", true);
            // Success turns the tip button back on only for counts up to 4.
            if (_suc <= 4)
            {
                kbButton.enabled = true;                       
            }
        }
        else
        {
            // Six correct drops end the round, and 6 % 3 picks the first entry.
            string[] msounds = {
                "game-tips3-3-3-24",
            "game-tips3-3-3-23",
            "game-tips3-1-4-5"
            };
            mSound.PlayShort("vegetablesplit_sound", msounds[_suc % 3] + ApkInfo.GetTipsLastName(), 1f);
            yield return new WaitForSeconds(3f);
            // The first finish rebuilds the level through Init after the 2-second wait; Reset runs
            // alongside and has finished its shrink by then.
            if (isFirst)
            {
                isFirst = false;
                StartCoroutine(Reset());
                yield return new WaitForSeconds(2);
                Init();
            }
            else
            {                
                // The second finish shrinks the narrator to zero in 0.08 steps, reports completion
                // to VegetableSplitCtrl.gInstanse.CallBackFinish1, then destroys the narrator and
                // this object.
                StartCoroutine(Reset());
                yield return new WaitForSeconds(1);
                mSound.PlayShort("vegetablesplit_sound", "out", 0.1f);
                for (float i = 0; i < 1; i += 0.08f)
                {
                    mKBaby.transform.localScale = Vector3.Lerp(Vector3.one*0.5f,Vector3.zero,I*i);
                    yield return new WaitForSeconds(0.001f);
                }
                Destroy(effect);
                VegetableSplitCtrl.gInstanse.CallBackFinish1();
                KillKbaby();
                Destroy(gameObject);
                yield return new WaitForSeconds(0.1f);
                for (float i = 1; i > 0; i -= 0.05f)
                {
                    mBG.color = new Color(1, 1, 1, i);
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
    }
    /// <summary>
    /// Handles a wrong or missed drop. When a box was hit, it shakes the box, plays one of two tip
    /// sequences at random and switches the narrator to shuyohua. The piece is then snapped back to
    /// _backpos after 0.1 seconds, and a wrong answer is counted when the wait ends.
    /// </summary>
    private IEnumerator Error(Vector3 _backpos,GameObject _backGo,GameObject _lk)
    {
        kbButton.enabled = false;
        int _ran = -1;
        if(_lk != null){
            // _ran stays -1 when there is no box; 0 plays one tip and later waits 1.5 s, while 1
            // plays two tips and later waits 3 s.
            _ran = Random.Range(105, 1009) % 2;
            _lk.transform.DOShakePosition(0.2f, new Vector3(180, 90, 0), 20, 90);          //震动
            if(_ran % 2 == 0)
            {
                mSound.PlayTip("vegetablesplit_sound", "game-tips3-1-4-6" + ApkInfo.GetTipsLastName(),1f , false);
            }else{
                mSound.PlayTipList(new List<string>{"vegetablesplit_sound","vegetablesplit_sound"},
                new List<string>{"game-tips3-3-3-22" + ApkInfo.GetTipsLastName(),"game-tips3-1-4-6" + ApkInfo.GetTipsLastName()},false);
            }
            mKBaby.AnimationState.SetAnimation(0, "shuyohua", true);
        }
        mSound.PlayShort("vegetablesplit_sound","ErrorBack",0.1f);
        if(_backGo  == null){
            yield break;
        }
        // The extra shake runs only when the piece was dropped more than 100 units to the left of
        // where it started, and it follows the slope back to that point. For example, picked at
        // (150, 120) and dropped at (-100, -250) gives X = 250, Y = 370, K = 1.48 and a shake
        // strength of (10, 14.8).
        float X = _backpos.x - _backGo.transform.localPosition.x;                //根据斜率调整震动后的类型
        float Y = _backpos.y - _backGo.transform.localPosition.y;
        float K = 0.5f;
        if(X > 100)
        {
            K = Y / X;
            _backGo.transform.DOShakePosition(0.3f, new Vector3(10, 10*K, 0), 10, 90);
        }
        yield return new WaitForSeconds(0.1f);
        // DOKill(true) completes any running shake before the position is set, so the tween cannot
        // move the piece after it has returned.
        _backGo.transform.DOKill(true);
        _backGo.transform.localPosition = _backpos;
        if (_ran == 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(3);
        }
        mKBaby.AnimationState.SetAnimation(0, "Idle", true);
        kbButton.enabled = true;
        GlobalParam.AddQuesError();
    }

    /// <summary>
    /// Destroys the narrator and nulls the field, so repeated calls do nothing and a later TInit
    /// would build a new narrator.
    /// </summary>
    public void KillKbaby()
    {
        if (null != mKBaby)
        {
            Destroy(mKBaby.gameObject);
            mKBaby = null;
        }
    }
}
