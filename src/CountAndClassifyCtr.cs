/*
 * Runs a two-round sorting and counting game on a UGUI canvas. Start builds the background, and
 * TInit then calls reGame, which passes through setNextGame. That call refreshes the Guanka data,
 * then createGame1 or createGame2 rebuilds the piece container and starts the TCreateGoods
 * coroutine, which lays out the columns, cells and draggable pieces. Update turns pointer presses
 * into drags, cell drops and button presses, using hits from 2D raycasts. The piece being dragged
 * is kept in the static ClassifyGoods.gSlect. Pressing submit runs checkFinish, and a pass leads
 * to TNextGame, which either advances to round 2 or shows the game-over panel. While inPass is
 * true, pointer input is ignored during build, error and win animations.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class CountAndClassifyCtr : MonoBehaviour
{
    /// <summary>
    /// Round data shared by every build and check method, refreshed by Set at the start of each
    /// round.
    /// </summary>
    public Guanka mGuanka = new Guanka();

    /// <summary>
    /// Per-round layout data. guanka is the current round, and guanka_last is the final round,
    /// after which TNextGame shows game over.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // Two rounds in all: TNextGame ends the game once guanka goes past this value.
            guanka_last = 2;
        }

        public int guanka { get; set; }
        public int guanka_last { get; set; }

        public List<string> typeTxts { get; set; }
        public List<int> goodsIds { get; set; }
        public List<Vector3> goodsPoss { get; set; }
        public List<int> Nums { get; set; }

        /// <summary>
        /// Sets the round number and refills every list. The lists are each passed through
        /// Common.BreakRank, so the rest of the class reads typeTxts, goodsIds, goodsPoss and Nums
        /// only by index.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;

            List<string> types = new List<string>();
            types.Add("交通工具");
            types.Add("鞋子");
            types.Add("立体图形");
            types.Add("平面图形");
            types.Add("动物");
            typeTxts = Common.BreakRank<string>(types);
            // typeTxts is always reassigned in this branch, so the round uses either the two shape
            // categories or the three vehicle/shoe/animal categories, picked with equal odds. The
            // Chinese or English labels are chosen by ApkInfo.IsChinese. getGoodsTypeName must
            // recognise every label listed here.
            if (ApkInfo.IsChinese())
            {
                if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
                {
                    types = new List<string>();
                    types.Add("立体图形");
                    types.Add("平面图形");
                    typeTxts = Common.BreakRank<string>(types);
                }
                else
                {
                    types = new List<string>();
                    types.Add("交通工具");
                    types.Add("鞋子");
                    types.Add("动物");
                    typeTxts = Common.BreakRank<string>(types);
                }
            }
            else
            {
                if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
                {
                    types = new List<string>();
                    types.Add("3D shapes");
                    types.Add("2D shapes");
                    typeTxts = Common.BreakRank<string>(types);
                }
                else
                {
                    types = new List<string>();
                    types.Add("Vehicle");
                    types.Add("Shoes");
                    types.Add("Animal");
                    typeTxts = Common.BreakRank<string>(types);
                }
            }
            // Seven ids. TCreateGoods gives pieces goodsIds[0..count-1], where the count is at
            // most 6, and the demo picture uses goodsIds[6]. The demo therefore never shows the
            // same id as a piece.
            List<int> ids = new List<int>();
            ids.Add(1);
            ids.Add(2);
            ids.Add(3);
            ids.Add(4);
            ids.Add(5);
            ids.Add(6);
            ids.Add(7);
            goodsIds = Common.BreakRank<int>(ids);
            

            // 21 drop-in positions, read in order by a running index across all categories. The
            // largest total is 6+5+4 = 15 pieces, so the index stays inside the list.
            List<Vector3> poss = new List<Vector3>();
            poss.Add(new Vector3(491, 226));
            poss.Add(new Vector3(411, 273));
            poss.Add(new Vector3(544, 235));
            poss.Add(new Vector3(158, 142));
            poss.Add(new Vector3(331, 173));
            poss.Add(new Vector3(521, 116));
            poss.Add(new Vector3(262, -25));
            poss.Add(new Vector3(452, -39));
            poss.Add(new Vector3(552, -119));
            poss.Add(new Vector3(199, -143));
            poss.Add(new Vector3(367, -160));
            poss.Add(new Vector3(521, -232));
            poss.Add(new Vector3(345, -262));
            poss.Add(new Vector3(166, -240));
            poss.Add(new Vector3(188, -328));
            poss.Add(new Vector3(378, -332));
            poss.Add(new Vector3(538, -328));
            poss.Add(new Vector3(169, 44));
            poss.Add(new Vector3(372, 77));
            poss.Add(new Vector3(549, 30));
            poss.Add(new Vector3(182, 265));
            goodsPoss = Common.BreakRank<Vector3>(poss);

            // Counts 2 to 6. Category i gets Nums[i] pieces, so each category in a round has a
            // different count.
            List<int> nums = new List<int>();
            nums.Add(2);
            nums.Add(3);
            nums.Add(4);
            nums.Add(5);
            nums.Add(6);
            Nums = Common.BreakRank<int>(nums);
        }
    }

    public static MadeTwoCtr mtransform { get; set; }
    RawImage bg { get; set; }
    bool inPass { get; set; }
    GuideHandCtl mClickGuide;
    public SoundManager mSound { get; set; }
    Vector3 temp_select_offset = new Vector3(0, 0, 0);
    List<ClassifyGoods> goodsList = new List<ClassifyGoods>();
    List<ClassifyGeZi> geziList = new List<ClassifyGeZi>();
    /// <summary>
    /// SoundManager is added in Awake so that mSound already exists when Start and TInit use it.
    /// </summary>
    private void Awake()
    {
        mSound = this.gameObject.AddComponent<SoundManager>();
    }

    // Use this for initialization
    void Start()
    {
        // A 1734-wide background. createGame1 places goodsbg relative to its left edge at x =
        // -867.
        bg = UguiMaker.newRawImage("bg", this.transform, "countandclassify_texture", "bg", false);
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Waits half a second before starting the music and the first round.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.3f);
        reGame();
    }

    void reGame()
    {
        // Restarting always goes back to round 1. GameOverCtl also calls this method as its
        // callback.
        setNextGame(1);
    }

    /// <summary>
    /// Order matters here. Set refreshes the data before the build reads it, and closeSub hides the
    /// old submit button. Clearing inPass lets input through until TCreateGoods sets it again.
    /// </summary>
    void setNextGame(int guanka)
    {
        mGuanka.Set(guanka);
        closeSub();
        inPass = false;

        // Round 1 resets the title bar. Any later round adds a star for the round just won.
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
            createGame1();
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            createGame2();
        }
    }

    bool isdownSub { get; set; }
    bool isdownMirr { get; set; }
    ParticleSystem mOKBtn_Effect { get; set; }
    Image onMirr { get; set; }
    // Update is called once per frame
    void Update()
    {
        // Input is blocked while a build, error or win sequence runs.
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-direction RaycastAll returns every 2D collider under the pointer, so one
            // click can hit a piece, a cell and the background at once.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (null != hits)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    ClassifyGoods goods = hits[i].collider.gameObject.GetComponent<ClassifyGoods>();
                    if (null != goods)
                    {
                        // Picking up a piece ends the drag hint shown at the start of round 1.
                        closeHandDrag();
                        mSound.StopTip();
                        mSound.PlayShort("countandclassify_sound", "03水果拖动声", 1);
                        goods.transform.localScale = Vector3.one * 1.1f;
                        temp_select_offset = Vector3.zero;
                        
                        // The static selection is what the hold and release handlers below act on.
                        ClassifyGoods.gSlect = goods;
                        // Lifting a piece out of a cell empties that cell, so checkLeft sees the
                        // piece as unplaced again.
                        if (null != ClassifyGoods.gSlect.gezi)
                        {
                            ClassifyGoods.gSlect.gezi.goodname = string.Empty;
                            ClassifyGoods.gSlect.gezi = null;
                        }
                        // Moving the piece to the end of its siblings draws it above the other
                        // pieces while it is dragged.
                        goods.transform.SetAsLastSibling();
                        break;
                    }
                    else if(hits[i].collider.gameObject.name == "submit")
                    {
                        // Only swaps in the pressed sprite and sets a flag. The answer is checked
                        // on release.
                        mSound.StopTip();
                        mSound.PlayShort("button_down", 1);
                        Image btn = hits[i].collider.gameObject.GetComponent<Image>();
                        btn.sprite = ResManager.GetSprite("countandclassify_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
                        isdownSub = true;
                    }
                    else if (hits[i].collider.gameObject.name.Split('_')[0] == "mirr")
                    {
                        // Button names follow the pattern mirr_<up|down>_<category key>. Index 1
                        // selects the sprite here, and index 2 gives the category on release.
                        mSound.StopTip();
                        isdownMirr = true;
                        mSound.PlayShort("button_down", 1);
                        onMirr = hits[i].collider.gameObject.GetComponent<Image>();
                        if (hits[i].collider.gameObject.name.Split('_')[1] == "up")
                        {
                            onMirr.sprite = ResManager.GetSprite("countandclassify_sprite", "mirr_up_down", LoadResourcesEnum.Ab);
                        }
                        else
                        { 
                            onMirr.sprite = ResManager.GetSprite("countandclassify_sprite", "mirr_down_down", LoadResourcesEnum.Ab);
                        }
                    }
                    else if (hits[i].collider.gameObject.name.Split('_')[0] == "demo")
                    {
                        // A demo picture named demo_<key> plays the spoken name of its category
                        // and pulses.
                        mSound.StopTip();
                        mSound.PlayTip("countandclassify_sound", getTipsName(hits[i].collider.gameObject.name.Split('_')[1]) + ApkInfo.GetTipsLastName(), 1, false);
                        StartCoroutine(TplayDemo(hits[i].collider.gameObject, hits[i].collider.gameObject.name.Split('_')[1]));
                    }
                }
            }
        }
        // temp_select_offset is zero, so the piece's anchor follows the pointer exactly.
        if (Input.GetMouseButton(0) && null != ClassifyGoods.gSlect)
        {
            ClassifyGoods.gSlect.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Common.getMouseLocalPos(this.transform) + temp_select_offset;
        }

        // Release handling runs in this order: drop the piece, then submit, then the up/down
        // buttons. The shared flags and the selection are cleared only at the end.
        if (Input.GetMouseButtonUp(0))
        {
            if (null != ClassifyGoods.gSlect)
            {
                ClassifyGoods.gSlect.transform.localScale = Vector3.one * 0.8f;
            }
            
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            // A drop goes to the first empty cell under the pointer. Only round-1 cells have
            // colliders, so in round 2 this step never finds a cell.
            if (null != hits && null != ClassifyGoods.gSlect)
            {
                ClassifyGeZi gezi = null;
                bool canbackGezi = false;
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject target = hits[i].collider.gameObject;
                    if (null != target)
                    {
                        gezi = target.GetComponent<ClassifyGeZi>();
                        if (null != gezi && gezi.goodname == string.Empty)
                        {
                            mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
                            canbackGezi = true;
                            setGoodsToGezi(gezi, ClassifyGoods.gSlect);
                            break;
                        }
                    }
                }
                // Not over a free cell. Over the goods background the piece returns to its default
                // spot. Anywhere else, the drop point becomes its new default spot.
                if (!canbackGezi)
                {
                    bool inGoodsSpace = false;
                    for (int i = 0; i < hits.Length; i++)
                    {
                        GameObject target = hits[i].collider.gameObject;
                        if (null != target)
                        {
                            if (target.name == "goodsSpace")
                            {
                                inGoodsSpace = true;
                                mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
                                ClassifyGoods.gSlect.back();
                                break;
                            }
                        }
                    }
                    if (!inGoodsSpace && null != ClassifyGoods.gSlect)
                    {
                        mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
                        ClassifyGoods.gSlect.setDefPos(ClassifyGoods.gSlect.transform.localPosition);
                    }
                }
            }
            // Releasing the mouse anywhere after pressing submit triggers the check, not only a
            // release over the button.
            if (isdownSub)
            {
                // checkFinish also plays tips and, in round 1, sends wrongly placed pieces back.
                if (checkFinish())
                {
                    GlobalParam.AddQuesCorrect();
                    if (null == mOKBtn_Effect)
                    {
                        // The star effect is made once and kept under the submit button for later
                        // wins.
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mSound.PlayShort("正确按钮喷发星星", 1);
                    // Input stays blocked from here until the next round's build ends.
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(TNextGame());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up", 1);
                    submit.sprite = ResManager.GetSprite("countandclassify_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
                    // Only round 2 flashes the wrong columns. Round 1 has already sent wrong
                    // pieces back inside checkFinish.
                    if(mGuanka.guanka == 2)
                    {
                        StartCoroutine(TplayErr());
                    }
                }
            }
            if (isdownMirr)
            {
                mSound.PlayShort("button_up", 1);
                // Rebuilds the released sprite name from the button name, for example
                // mirr_up_<key> gives mirr_up_up.
                onMirr.sprite = ResManager.GetSprite("countandclassify_sprite", "mirr_" + onMirr.name.Split('_')[1] + "_up", LoadResourcesEnum.Ab);
                // The first press of an up button ends the click hint shown at the start of round
                // 2.
                if (onMirr.name.Split('_')[1] == "up")
                {
                    mClickGuide.StopClick();
                    addPoint(onMirr.name.Split('_')[2]);
                }
                else
                {
                    drogPoint(onMirr.name.Split('_')[2]);
                }
            }
            isdownMirr = false;
            isdownSub = false;
            ClassifyGoods.gSlect = null;


        }
    }

    /// <summary>
    /// Grows the object from 0.6 to about 1 in ten steps, snaps it back to 0.6, then shrinks it
    /// from 1 to 0.6. It always ends at a scale of 0.6.
    /// </summary>
    private IEnumerator TplayDemo(GameObject go, string _goodsType)
    {
        Vector3 startScale = Vector3.one * 0.6f;
        Vector3 endScale = Vector3.one;
        for (float i = 0; i < 1; i += 0.1f)
        {
            go.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        go.transform.localScale = startScale;
        for (float i = 0; i < 1; i += 0.1f)
        {
            go.transform.localScale = Vector3.Lerp(endScale, startScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        go.transform.localScale = startScale;
    }

    /// <summary>
    /// True while any piece has no cell. setGoodsToGezi shows submit only when this is false.
    /// </summary>
    private bool checkLeft()
    {
        bool left = false;
        for (int i = 0; i < goodsList.Count; i++)
        {
            ClassifyGoods goods = goodsList[i];
            if (null == goods.gezi)
            {
                left = true;
                break;
            }
        }
        return left;
    }

    /// <summary>
    /// Decides whether the round is solved and plays the matching tip. Round 1 checks which
    /// category each piece's cell belongs to. Round 2 compares lit cells with each category's piece
    /// count.
    /// </summary>
    private bool checkFinish()
    {
        bool pass = true;
        // Round 1: pieces outside a cell count as an error only if they belong to one of the first
        // three categories in typeTxts.
        if (mGuanka.guanka == 1)
        {
            bool haveError = false;
            List<ClassifyGoods> gezi_goods = new List<ClassifyGoods>();
            //判断种类是否正确
            for (int i = 0; i < goodsList.Count; i++)
            {
                ClassifyGoods goods = goodsList[i];
                if (null == goods.gezi)
                {
                    if (goods.mGoodsType == getGoodsTypeName(mGuanka.typeTxts[0])[0] ||
                        goods.mGoodsType == getGoodsTypeName(mGuanka.typeTxts[1])[0] ||
                        goods.mGoodsType == getGoodsTypeName(mGuanka.typeTxts[2])[0])
                    {
                        haveError = true;
                    }
                }
                else
                {
                    // Pieces that sit in a cell are checked afterwards by findGoodsBack.
                    gezi_goods.Add(goods);
                }
            }
            //有不匹配的先不处理  直接说需要选对应的东西
            if (haveError)
            {
                // Pieces left outside come first in the tip, but wrongly placed pieces are still
                // sent back now.
                pass = false;
                mSound.PlayTip("countandclassify_sound", "game-tips2-1-3-3" + ApkInfo.GetTipsLastName(), 1, false);
                bool found = findGoodsBack(gezi_goods);
            }
            else
            {
                //判断数量是否正确
                pass = findGoodsBack(gezi_goods);
                // Passes only if every placed piece sits in a cell of its own category.
                if (pass)
                {
                    mSound.PlayTip("countandclassify_sound", "game-tips3-2-2-10" + ApkInfo.GetTipsLastName(), 1, false);
                }
                else
                {
                    mSound.PlayTip("countandclassify_sound", "game-tips2-1-3-2" + ApkInfo.GetTipsLastName(), 1, false);
                }
            }
        }
        else
        {
            // Round 2: each category passes when its lit cells equal its count in goodsDic. For
            // example, 4 pieces need exactly 4 lit cells. The first mismatch stops the loop.
            for (int i = 0; i < mGuanka.typeTxts.Count; i++)
            {
                string goodsType = getGoodsTypeName(mGuanka.typeTxts[i])[0];
                int answerNum = goodsDic[goodsType];
                int chooseNum = getChooseNum(goodsType);
                if (answerNum != chooseNum)
                {
                    pass = false;
                    break;
                }
            }
        }
        // In round 2 a fail plays the generic retry tip here, and Update then runs TplayErr.
        if (!pass && mGuanka.guanka == 2)
        {
            mSound.PlayTip("countandclassify_sound", "game-tips2-1-3-3" + ApkInfo.GetTipsLastName(), 1, false);
        }
        return pass;
    }

    /// <summary>
    /// Blocks input while it walks through the categories. For each category whose lit count is
    /// wrong, it flashes that column's cells, pulses its pieces, and waits one second before the
    /// next.
    /// </summary>
    private IEnumerator TplayErr()
    {
        inPass = true;
        for (int i = 0; i < mGuanka.typeTxts.Count; i++)
        {
            string goodsType = getGoodsTypeName(mGuanka.typeTxts[i])[0];
            int answerNum = goodsDic[goodsType];
            int chooseNum = getChooseNum(goodsType);
            if (answerNum != chooseNum)
            {
                for (int j = 0; j < geziList.Count; j++)
                {
                    ClassifyGeZi gezi = geziList[j];
                    if (gezi.mGoodsType == goodsType)
                    {
                        gezi.playErr();
                    }
                }
                playGoods(goodsType);
                yield return new WaitForSeconds(1);
            }
        }
        inPass = false;
    }

    /// <summary>
    /// Counts the lit cells of one category. This is the round-2 answer for that category.
    /// </summary>
    private int getChooseNum(string _goodsType)
    {
        int num = 0;

        for (int i = 0; i < geziList.Count; i++)
        {
            ClassifyGeZi gezi = geziList[i];
            if (gezi.mGoodsType == _goodsType)
            {
                if (gezi.isState)
                {
                    num += 1;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Finds the piece that points at the given cell, or returns null if the cell is empty.
    /// </summary>
    private ClassifyGoods getGoods(ClassifyGeZi gezi)
    {
        ClassifyGoods goods = null;
        for (int i = 0; i < goodsList.Count; i++)
        {
            ClassifyGoods _goods = goodsList[i];
            if (_goods.gezi == gezi)
            {
                goods = _goods;
                break;
            }
        }
        return goods;
    }

    /// <summary>
    /// Pulses every piece of one category at the same time, with one sound.
    /// </summary>
    private void playGoods(string _goodsType)
    {
        mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
        for (int i = 0; i < goodsList.Count; i++)
        {
            ClassifyGoods goods = goodsList[i];
            if (goods.mGoodsType == _goodsType)
            {
                goods.AutoScale(1);
            }
        }
    }

    /// <summary>
    /// Pulses only the index-th piece of a category in reading order. addPoint uses it so that
    /// lighting the n-th cell shows the n-th piece.
    /// </summary>
    private void playOneGoods(string _goodsType, int index)
    {
        mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
        List<ClassifyGoods> list = new List<ClassifyGoods>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            ClassifyGoods goods = goodsList[i];
            if (goods.mGoodsType == _goodsType)
            {
                list.Add(goods);
            }
        }
        // Reading order: pieces whose y values differ by more than 50 are in different rows, with
        // higher rows first. Otherwise they are ordered by x. For example, y 226 and y 273 differ
        // by 47, so they share a row and the smaller x comes first.
        list.Sort(delegate (ClassifyGoods x, ClassifyGoods y)
        {
            Vector3 xPos = x.transform.localPosition;
            Vector3 yPos = y.transform.localPosition;
            if (xPos.y > yPos.y + 50)
            {
                return -1;
            }
            if (xPos.y < yPos.y - 50)
            {
                return 1;
            }
            if (xPos.x < yPos.x)
            {
                return -1;
            }
            if (xPos.x > yPos.x)
            {
                return 1;
            }
            return 0;
        });

        for (int i = 0; i < list.Count; i++)
        {
            ClassifyGoods goods = list[i];
            if (i == index)
            {
                goods.AutoScale(1);
            }
        }
    }

    /// <summary>
    /// Pulses a category's pieces one by one, 0.5 s apart. addPoint starts it by name so that
    /// StopCoroutine can cancel an earlier run.
    /// </summary>
    private IEnumerator TPlayGoods(string _goodsType)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            ClassifyGoods goods = goodsList[i];
            if (goods.mGoodsType == _goodsType)
            {
                mSound.PlayShort("countandclassify_sound", "03水果反回桌面声-01", 1);
                goods.AutoScale(1);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// After a win in round 1, it names each category and pulses the pieces placed in its cells,
    /// waiting 1.5 s between categories. It then moves the round on.
    /// </summary>
    private IEnumerator TNextGame()
    {
        if (mGuanka.guanka == 1)
        {
            // It walks geziList for each category, so pieces pulse in cell-creation order, from
            // the bottom cell upward.
            for (int i = 0; i < mGuanka.typeTxts.Count; i++)
            {
                string goodsType = getGoodsTypeName(mGuanka.typeTxts[i])[0];
                string goodsTypeSound = getGoodsTypeName(mGuanka.typeTxts[i])[1];
                mSound.PlayTip("countandclassify_sound", goodsTypeSound + ApkInfo.GetTipsLastName(), 1, false);
                for (int j = 0; j < geziList.Count; j++)
                {
                    ClassifyGeZi gezi = geziList[j];
                    ClassifyGoods goods = getGoods(gezi);
                    if (null != goods)
                    {
                        if (goodsType == goods.mGoodsType)
                        {
                            goods.AutoScale(0.5f);
                            yield return new WaitForSeconds(0.1f);
                        }
                    }
                }
                yield return new WaitForSeconds(1.5f);
            }
        }
        // With guanka_last = 2, winning round 1 gives 2 and builds round 2, and winning round 2
        // gives 3 and shows game over.
        mGuanka.guanka += 1;
        if (mGuanka.guanka > mGuanka.guanka_last)
        {
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(2);
            GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
        }
        else
        {
            setNextGame(2);
        }
    }


    /// <summary>
    /// Every piece in the list must already have a cell. Each piece whose cell has a different
    /// category is freed from that cell, reset to scale 1 and sent back. The return value is false
    /// if any piece moved.
    /// </summary>
    private bool findGoodsBack(List<ClassifyGoods> okList)
    {
        bool allOK = true;
        for (int i = 0; i < okList.Count; i++)
        {
            ClassifyGoods goods = okList[i];
            if (goods.gezi.mGoodsType != goods.mGoodsType)
            {
                goods.gezi.goodname = string.Empty;
                goods.gezi = null;
                allOK = false;
                goods.transform.localScale = Vector3.one;
                goods.back();
            }
        }
        return allOK;
    }

    private void setGoodsToGezi(ClassifyGeZi gezi, ClassifyGoods goods)
    {
        // Placed pieces shrink to 0.5 and snap to the cell's centre. Both the cell and the piece
        // record the link, and every other step relies on both.
        goods.transform.localScale = Vector3.one * 0.5f;
        goods.transform.localPosition = gezi.transform.localPosition;
        gezi.goodname = goods.name;
        goods.gezi = gezi;
        // The submit button appears only once no piece is left without a cell.
        if (!checkLeft())
        {
            showSubmit();
        }
    }

    GameObject goodsContain { get; set; }
    RawImage goodsbg { get; set; }
    /// <summary>
    /// Round 1 setup. The goods area doubles as the drop zone for sending pieces back, so it needs
    /// an enabled collider.
    /// </summary>
    void createGame1()
    {

        if (null == goodsbg)
        {
            goodsbg = UguiMaker.newRawImage("goodsSpace", this.transform, "countandclassify_texture", "goodsbg_1", false);
            // Puts the area's left edge at x = -867, the background's left edge. An area 600 wide,
            // for example, is centred at x = -567.
            goodsbg.rectTransform.localPosition = new Vector3(-867 + goodsbg.rectTransform.sizeDelta.x * 0.5f, 0, 0);
            BoxCollider2D box = goodsbg.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(goodsbg.rectTransform.sizeDelta.x, 800);
        }
        else
        {
            goodsbg.texture = ResManager.GetTexture("countandclassify_texture", "goodsbg_1", LoadResourcesEnum.Ab);
            BoxCollider2D box = goodsbg.gameObject.GetComponent<BoxCollider2D>();
            box.enabled = true;
        }

        // Destroying the old container removes the previous round's pieces, cells and buttons
        // before TCreateGoods refills it.
        if (null != goodsContain)
        {
            GameObject.Destroy(goodsContain);
        }
        goodsContain = UguiMaker.newGameObject("goodsContain", this.transform);

        StartCoroutine(TCreateGoods());
    }

    /// <summary>
    /// Answer table mapping each category key to its piece count, filled by TCreateGoods and read
    /// by the checks and addPoint.
    /// </summary>
    Dictionary<string, int> goodsDic { get; set; }
    /// <summary>
    /// Builds one column per category in stages: cells, labels, buttons and a demo picture. The
    /// columns are created hidden. It then places the pieces, grows them in, reveals each column in
    /// turn with sounds, and finally shows the round's hint. inPass blocks input until it is done.
    /// </summary>
    private IEnumerator TCreateGoods()
    {
        inPass = true;
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one;
        Vector3 beginPos = new Vector3(-472, 275, 0);
        goodsDic = new Dictionary<string, int>();
        geziList.Clear();
        goodsList.Clear();
        // Row height. Round 2 uses 79 to make room for the up and down buttons under each column.
        float disV = 86;
        if (mGuanka.guanka == 2)
        {
            disV = 79;
        }
        string demoType = string.Empty;
        ClassifyGeZi geziDemo = null;
        Image pointImage = null;
        List<List<GameObject>> scaleLaterObj = new List<List<GameObject>>();
        List<string> soundLater = new List<string>();
        List<string> goodsTypeLater = new List<string>();
        Dictionary<GameObject, Vector3> scaleParamLater = new Dictionary<GameObject, Vector3>();
        for (int i = 0; i < mGuanka.typeTxts.Count; i++)
        {
            List<GameObject> listTran = new List<GameObject>();
            // Columns sit 136 apart starting at x = -472, so column 1 is at x = -336 and column 2
            // is at x = -200.
            Vector3 startPos = beginPos + new Vector3(136 * i, 0, 0);
            string goodsType = getGoodsTypeName(mGuanka.typeTxts[i])[0];
            string goodsTypeSound = getGoodsTypeName(mGuanka.typeTxts[i])[1];
            Image goods = null;
            // The first column's category is used to pick the piece for the drag hint.
            if (i == 0)
            {
                demoType = goodsType;
            }
            // Round 1 puts a demo picture and a text label under each column. Round 2 puts an up
            // button, the demo picture and a down button there.
            if (mGuanka.guanka == 1)
            {
                // Below the bottom cell. In round 1 this gives y = 275 - 516 - 20 = -261.
                Vector3 demoPos = startPos + new Vector3(0, -6 * disV, 0) + new Vector3(0, -20, 0);
                if (goodsType == string.Empty)
                {
                    int goodsID = mGuanka.goodsIds[6];
                    string animalHeadResName = MDefine.GetAnimalHeadResNameByID(goodsID);
                    demoPos += new Vector3(0, -50, 0);
                    GameObject obj = UguiMaker.InitGameObj(ResManager.GetPrefab("animalhead_prefab", animalHeadResName), goodsContain.transform, "demo_" + goodsType, demoPos, Vector3.one * 0.3f);
                    SkeletonGraphic skele = obj.GetComponent<SkeletonGraphic>();
                    skele.AnimationState.SetAnimation(1, "Idle", true);
                    BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
                    box.size = new Vector2(200, 200);
                    box.offset = new Vector2(0, 150);
                }
                else
                {
                    if (goodsType == "dongwu")
                    {
                        goods = UguiMaker.newImage("demo_" + goodsType, goodsContain.transform, "aa_animal_head", "" + mGuanka.goodsIds[6], true, LoadResourcesEnum.Ab);
                    }
                    else
                    {
                        goods = UguiMaker.newImage("demo_" + goodsType, goodsContain.transform, "countandclassify_sprite", goodsType + "_" + mGuanka.goodsIds[6], true, LoadResourcesEnum.Ab);
                    }
                    goods.transform.localPosition = demoPos;
                    goods.transform.localScale = Vector3.zero;
                    listTran.Add(goods.gameObject);
                    // Demo pictures are revealed at a scale of 0.6 instead of 1.
                    scaleParamLater.Add(goods.gameObject, 0.6f * Vector3.one);
                    BoxCollider2D box = goods.gameObject.AddComponent<BoxCollider2D>();
                    box.size = new Vector2(100, 100);
                }
                // English labels are longer, so they use a smaller font.
                int fontsize = 30;
                if (!ApkInfo.IsChinese())
                {
                    fontsize = 23;
                }
                endScale = Vector3.one;
                GameObject txtObj = UguiMaker.newGameObject("goodstext_" + i, goodsContain.transform);
                Text goodstext = txtObj.AddComponent<Text>();
                goodstext.font = Global.instance.GetFont(false);
                goodstext.text = mGuanka.typeTxts[i];
                goodstext.fontSize = fontsize;
                goodstext.color = Color.black;
                goodstext.horizontalOverflow = HorizontalWrapMode.Overflow;
                goodstext.alignment = TextAnchor.MiddleCenter;
                goodstext.transform.localPosition = startPos + new Vector3(0, -7 * disV, 0);
                goodstext.transform.localScale = Vector3.zero;
                listTran.Add(goodstext.gameObject);
            }
            else
            {
                // The up button sits just below the bottom cell. The first column's up button is
                // where the round-2 click hint points.
                Image mirr_up = UguiMaker.newImage("mirr_up_" + goodsType, goodsContain.transform, "countandclassify_sprite", "mirr_up_up", true, LoadResourcesEnum.Ab);
                mirr_up.transform.localPosition = startPos + new Vector3(0, -6 * disV, 0);
                BoxCollider2D box_up = mirr_up.gameObject.AddComponent<BoxCollider2D>();
                box_up.size = new Vector2(100, 100);
                if (i == 0)
                {
                    pointImage = mirr_up;
                }


                // The down button sits two rows lower, with the demo picture between the two
                // buttons.
                Image mirr = UguiMaker.newImage("mirr_down_" + goodsType, goodsContain.transform, "countandclassify_sprite", "mirr_down_up", true, LoadResourcesEnum.Ab);
                mirr.transform.localPosition = startPos + new Vector3(0, -8 * disV, 0) + new Vector3(0, 15, 0);
                BoxCollider2D box = mirr.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(100, 100);


                mirr_up.transform.localScale = Vector3.zero;
                mirr.transform.localScale = Vector3.zero;
                listTran.Add(mirr_up.gameObject);
                listTran.Add(mirr.gameObject);

                Vector3 demoPos = startPos + new Vector3(0, -7 * disV, 0) + new Vector3(0, 5, 0);
                if (goodsType == string.Empty)
                {
                    int goodsID = mGuanka.goodsIds[6];
                    string animalHeadResName = MDefine.GetAnimalHeadResNameByID(goodsID);
                    demoPos += new Vector3(0, -50, 0);
                    GameObject obj = UguiMaker.InitGameObj(ResManager.GetPrefab("animalhead_prefab", animalHeadResName), goodsContain.transform, "demo_" + goodsType, demoPos, Vector3.one * 0.3f);
                    SkeletonGraphic skele = obj.GetComponent<SkeletonGraphic>();
                    skele.AnimationState.SetAnimation(1, "Idle", true);
                    BoxCollider2D box1 = obj.AddComponent<BoxCollider2D>();
                    box1.size = new Vector2(200, 200);
                    box1.offset = new Vector2(0, 150);
                }
                else
                {
                    if (goodsType == "dongwu")
                    {
                        goods = UguiMaker.newImage("demo_" + goodsType, goodsContain.transform, "aa_animal_head", "" + mGuanka.goodsIds[6], true, LoadResourcesEnum.Ab);

                    }
                    else
                    {
                        goods = UguiMaker.newImage("demo_" + goodsType, goodsContain.transform, "countandclassify_sprite", goodsType + "_" + mGuanka.goodsIds[6], true, LoadResourcesEnum.Ab);
                    }
                    goods.transform.localPosition = demoPos;
                    goods.transform.localScale = Vector3.zero;
                    listTran.Add(goods.gameObject);
                    scaleParamLater.Add(goods.gameObject, 0.6f * Vector3.one);
                    BoxCollider2D box1 = goods.gameObject.AddComponent<BoxCollider2D>();
                    box1.size = new Vector2(100, 100);
                }
            }


            //格子
            for (int j = 5; j > -1; j--)
            {
                // Cells are created from j = 5 down to 0, so geziList runs bottom to top within
                // each column. For example, in round 1, j = 5 lands at y = 275 - 430 = -155.
                // addPoint and drogPoint rely on this order.
                ClassifyGeZi gezi = UguiMaker.newGameObject("gezi_" + i + "_" + j, goodsContain.transform).AddComponent<ClassifyGeZi>();
                gezi.transform.localPosition = startPos + new Vector3(0, -j * disV, 0);
                // Each cell stores its round, category and row index.
                gezi.setData(mGuanka.guanka, goodsType, j);
                geziList.Add(gezi);
                listTran.Add(gezi.gameObject);
                gezi.transform.localScale = Vector3.zero;
                // Only round-1 cells can receive dropped pieces. Round-2 cells are lit through the
                // buttons.
                if (mGuanka.guanka == 1)
                {
                    BoxCollider2D box = gezi.gameObject.AddComponent<BoxCollider2D>();
                    box.size = new Vector2(136, disV);
                }

                // The bottom cell of the first column is the target of the round-1 drag hint.
                if (j == 5 && i == 0)
                {
                    geziDemo = gezi;
                }
            }
            // The demo picture is added last, so the reveal loop gives it the spoken name and
            // pulse instead of a plain scale-up.
            listTran.Add(goods.gameObject);
            scaleLaterObj.Add(listTran);
            soundLater.Add(goodsTypeSound + ApkInfo.GetTipsLastName());
            goodsTypeLater.Add(goodsType);
            yield return new WaitForSeconds(1);

            // The count is recorded only after the column's one-second pause, so goodsDic fills as
            // the columns appear.
            int num = mGuanka.Nums[i];
            goodsDic.Add(goodsType, num);
        }

        goodsList.Clear();
        int index = 0;
        endScale = Vector3.one * 0.8f;
        ClassifyGoods goodsdemo = null;
        string demokey = string.Empty;
        mSound.PlayShort("素材出现通用音效", 1);
        // Pieces are created category by category from goodsDic. The shared index takes positions
        // from goodsPoss in order.
        foreach (string key in goodsDic.Keys)
        {
            demokey = key;
            int num = goodsDic[key];
            for (int j = 0; j < num; j++)
            {
                // Each position is lifted by 30 on y.
                Vector3 goodsPos = mGuanka.goodsPoss[index] + new Vector3(0, 30, 0);
                ClassifyGoods goodse = null;
                float size = 100;
                float offset = 0;
                if (key == string.Empty)
                {
                    //dongwu
                    endScale = Vector3.one * 0.3f;
                    int goodsID = mGuanka.goodsIds[j];
                    string animalHeadResName = MDefine.GetAnimalHeadResNameByID(goodsID);
                    GameObject obj = UguiMaker.InitGameObj(ResManager.GetPrefab("animalhead_prefab", animalHeadResName), goodsContain.transform, "goods_" + index, goodsPos, endScale);
                    SkeletonGraphic skele = obj.GetComponent<SkeletonGraphic>();
                    skele.AnimationState.SetAnimation(1, "Idle", true);
                    goodse = obj.AddComponent<ClassifyGoods>();
                    size = 200;
                    offset = 150;
                }
                else
                {
                    endScale = Vector3.one * 0.8f;
                    goodse = UguiMaker.newGameObject("goods_" + index, goodsContain.transform).AddComponent<ClassifyGoods>();
                }
                
                // Within a category the j-th piece uses goodsIds[j], so pieces of one category
                // never repeat an id.
                goodse.setData(key, mGuanka.goodsIds[j]);
                goodse.setDefPos(goodsPos);
                // guanka is 1 or 2 here, so every piece gets a collider and can be dragged in both
                // rounds.
                if (mGuanka.guanka != 0)
                {
                    BoxCollider2D box = goodse.gameObject.AddComponent<BoxCollider2D>();
                    box.size = new Vector2(size, size);
                    box.offset = new Vector2(0, offset);
                }
                // The last piece created of the first column's category is used as the start of
                // the drag hint.
                if (key == demoType)
                {
                    goodsdemo = goodse;
                }
                goodsList.Add(goodse);
                
                index++;
            }
        }

        if (null != goodsList)
        {
            // Grows all pieces from 0 to their final scale over 20 frames. `yield return 1` waits
            // one frame.
            for (float i = 0; i < 1; i += 0.05f)
            {
                for (int j = 0; j < goodsList.Count; j++)
                {
                    goodsList[j].transform.localScale = Vector3.Lerp(startScale, endScale, i);
                }
                yield return 1;
            }
        }
        for (int j = 0; j < goodsList.Count; j++)
        {
            goodsList[j].transform.localScale = endScale;
        }

        //播放一个 动画一个
        for (int i = 0; i < scaleLaterObj.Count; i++)
        {
            // The other objects in a column scale in with DOScale, 0.3 s apart. Demo pictures
            // scale to 0.6 and everything else to 1.
            for (int j = 0; j < scaleLaterObj[i].Count; j++)
            {
                //组件元素出现音效
                mSound.PlayShort("素材出现通用音效", 0.5f);
                // The last entry is the demo picture, which plays its category sound and pulses
                // with TplayDemo.
                if (j == scaleLaterObj[i].Count - 1)
                {
                    mSound.PlayTip("countandclassify_sound", soundLater[i] + ApkInfo.GetTipsLastName(), 1, false);
                    StartCoroutine(TplayDemo(scaleLaterObj[i][j].gameObject, goodsTypeLater[i]));
                }
                else
                {
                    {
                        if (scaleParamLater.ContainsKey(scaleLaterObj[i][j]))
                        {
                            scaleLaterObj[i][j].transform.DOScale(scaleParamLater[scaleLaterObj[i][j]], 0.3f);
                        }
                        else
                        {
                            scaleLaterObj[i][j].transform.DOScale(Vector3.one, 0.3f);
                        }
                    }
                    yield return new WaitForSeconds(0.3f);

                }
            }
        }
        // After a 2-second pause, round 2 shows the submit button with a click hint on the first
        // up button, and round 1 shows the drag hint. The round's instruction tip plays in both
        // cases.
        yield return new WaitForSeconds(2f);
        //提示信息
        string discSound = "game-tips2-1-3-1";
        if (mGuanka.guanka == 2)
        {
            discSound = "game-tips2-1-3-9";
            showSubmit(pointImage);
        }
        else
        {
            GuideDrag(goodsdemo.transform.position, geziDemo.transform.position);
        }
        mSound.PlayTip("countandclassify_sound", discSound + ApkInfo.GetTipsLastName(), 1, true);
        inPass = false;
    }

    /// <summary>
    /// Maps a display label, in Chinese or English, to its category key and its spoken-name tip. An
    /// unknown label leaves both entries null.
    /// </summary>
    private string[] getGoodsTypeName(string txt)
    {
        string[] results = new string[2];
        //jiaotong, xiezi, liti, pingmian, dongwu
        switch (txt)
        {
            case "交通工具":
            case "Vehicle":
                results[0] = "jiaotong";
                results[1] = "game-tips2-1-3-6";
                break;
            case "鞋子":
            case "Shoes":
                results[0] = "xiezi";
                results[1] = "game-tips2-1-3-8";
                break;
            case "立体图形":
            case "3D shapes":
                results[0] = "liti";
                results[1] = "game-tips2-1-3-5";
                break;
            case "平面图形":
            case "2D shapes":
                results[0] = "pingmian";
                results[1] = "game-tips2-1-3-7";
                break;
            case "动物":
            case "Animal":
                results[0] = "dongwu";
                results[1] = "game-tips2-1-3-4";
                break;
            default:
                break;
        }
        return results;
    }

    /// <summary>
    /// Maps a category key to its spoken-name tip. An unknown key gives an empty string.
    /// </summary>
    private string getTipsName(string goodsType)
    {
        string results = string.Empty;
        switch (goodsType)
        {
            case "jiaotong":
                results = "game-tips2-1-3-6";
                break;
            case "xiezi":
                results = "game-tips2-1-3-8";
                break;
            case "liti":
                results = "game-tips2-1-3-5";
                break;
            case "pingmian":
                results = "game-tips2-1-3-7";
                break;
            case "dongwu":
                results = "game-tips2-1-3-4";
                break;
            default:
                break;
        }
        return results;
    }
    Image submit { get; set; }
    /// <summary>
    /// Creates the submit button once at (0, -290) with a scale of 0.8. Later calls reset its
    /// sprite and re-enable it. Passing a button also shows a click hint on it.
    /// </summary>
    private void showSubmit(Image mirr_up = null)
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", this.transform, "countandclassify_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
            BoxCollider2D box = submit.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(100, 100);
            submit.transform.localPosition = new Vector3(0, -290, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            submit.sprite = ResManager.GetSprite("countandclassify_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
            submit.enabled = true;
            submit.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        if (null != mirr_up)
        {
            GuideClick(mirr_up.transform.position, new Vector3(0, -20, 0));
        }
    }
    /// <summary>
    /// Hides the submit button and disables its collider, so raycasts no longer hit it, without
    /// destroying it.
    /// </summary>
    private void closeSub()
    {
        if (null != submit)
        {
            submit.enabled = false;
            submit.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Round 2 setup. It rebuilds the container in the same way as createGame1, with the second
    /// background texture.
    /// </summary>
    private void createGame2()
    {
        if (null == goodsbg)
        {
            goodsbg = UguiMaker.newRawImage("goodsSpace", this.transform, "countandclassify_texture", "goodsbg_2", false);
            goodsbg.rectTransform.localPosition = new Vector3(-320, 0, 0);
        }
        else
        {
            goodsbg.texture = ResManager.GetTexture("countandclassify_texture", "goodsbg_2", LoadResourcesEnum.Ab);
            BoxCollider2D box = goodsbg.gameObject.GetComponent<BoxCollider2D>();
        }

        if (null != goodsContain)
        {
            GameObject.Destroy(goodsContain);
        }
        goodsContain = UguiMaker.newGameObject("goodsContain", this.transform);
        StartCoroutine(TCreateGoods());
    }
    /// <summary>
    /// Lights the lowest unlit cell of a category. num counts the lit cells before it, so the new
    /// cell is number num from 0. If num is below the answer, the matching piece pulses. Otherwise
    /// all pieces pulse in turn.
    /// </summary>
    private void addPoint(string _goodsType)
    {
        int num = 0;
        for (int i = 0; i < geziList.Count; i++)
        {
            ClassifyGeZi gezi = geziList[i];
            if (gezi.mGoodsType == _goodsType)
            {
                // Scanning stops at the first unlit cell, so cells light strictly from the bottom
                // up.
                if (!gezi.isState)
                {
                    gezi.setState();
                    break;
                }
                else
                {
                    num += 1;
                }
            }
        }
        int answerNum = goodsDic[_goodsType];
        // For example, with an answer of 3 and 2 cells lit, num = 2 and the third piece pulses.
        // With 3 already lit, num = 3 and all three pieces pulse one by one.
        if (num < answerNum)
        {
            playOneGoods(_goodsType, num);
        }
        else
        {
            // Stopping by name cancels a pulse sequence that is still running before a new one
            // starts.
            StopCoroutine("TPlayGoods");
            StartCoroutine("TPlayGoods", _goodsType);
        }

    }
    /// <summary>
    /// Scanning from the end of geziList turns off the highest lit cell of the category, then
    /// pulses all of its pieces.
    /// </summary>
    private void drogPoint(string _goodsType)
    {
        for (int i = geziList.Count - 1; i > -1; i--)
        {
            ClassifyGeZi gezi = geziList[i];
            if (gezi.mGoodsType == _goodsType)
            {
                if (gezi.isState)
                {
                    gezi.cleanState();
                    break;
                }
            }
        }
        playGoods(_goodsType);
    }

    /// <summary>
    /// One GuideHandCtl is created lazily and shared by the click and drag hints. SetAsLastSibling
    /// keeps it drawn above everything else.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1);
    }

    /// <summary>
    /// Shows the dragging hand from the piece's world position to the cell's world position,
    /// reusing the shared guide.
    /// </summary>
    private void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {

        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();

        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }

    /// <summary>
    /// Stops only the click animation, and only if the guide exists.
    /// </summary>
    private void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }

    /// <summary>
    /// Stops only the drag animation, and only if the guide exists. Update calls it on every piece
    /// pickup.
    /// </summary>
    private void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }

}
