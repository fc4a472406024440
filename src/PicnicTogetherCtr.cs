/*
 * Runs a two-level picnic counting game: three animals each walk across columns of clickable nodes
 * collecting goods, then the player types a number for each animal's pack. Start makes the
 * background and TInit calls begin, which goes through setGameData and TCreateRole to lay out
 * nodes and roles before setQuestion activates one role per road. Update turns clicks into moves;
 * endMove judges each step, and reaching the last column leads through TPlaySucc and
 * endMoveToNectQue to a pack and the next road. After the third road showInputSpace switches
 * clicks to packs, and EquationInput callbacks score entries until checkFinish advances the level.
 * The inPass flag blocks clicks while animations run, and mGuanka plus the static gSelect and
 * gSelct selections carry shared state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PicnicTogetherCtr : MonoBehaviour
{
    /// <summary>
    /// Background image created in Start and again by begin(false); setGameData swaps its texture
    /// to bg_2 for any level after the first.
    /// </summary>
    private UnityEngine.UI.RawImage bg { get; set; }

    private GuideHandCtl mClickGuide;

    /// <summary>
    /// While true, Update ignores all clicks; set before each walk or level build and cleared in
    /// endMove, endBack, setQuestion and showInputSpace.
    /// </summary>
    private bool inPass { get; set; }

    /// <summary>
    /// Static handle to the running controller, assigned in TInit only after its half-second wait.
    /// </summary>
    public static PicnicTogetherCtr mTransform { get; set; }

    /// <summary>
    /// Level data and run state: the roles, nodes, packs, current road and current role that every
    /// step below reads and changes.
    /// </summary>
    public PicnicTogetherCtr.Guanka mGuanka = new PicnicTogetherCtr.Guanka();

    private SoundManager mSound { get; set; }

    /// <summary>
    /// Number entry panel, built on first use by showInput and reused afterwards; while it is
    /// visible, Update skips click handling.
    /// </summary>
    private EquationInput inputobj { get; set; }

    private void Awake()
    {
        this.mSound = base.gameObject.AddComponent<SoundManager>();
    }

    private void Start()
    {
        this.bg = UguiMaker.newRawImage("bg", base.transform, "picnictogether_texture", "bg_1", false);
        base.StartCoroutine(this.TInit());
    }

    private void Update()
    {
        if (this.inPass) return;
        if (this.inputobj != null && this.inputobj.gameObject.active)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A zero-direction cast works as a point test, returning every 2D collider under the
            // cursor, so overlapping nodes and packs are each handled in the loop.
            RaycastHit2D[] array = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PicnicNodle component = array[i].collider.gameObject.GetComponent<PicnicNodle>();
                    // Node clicks only count before ispasswalk is set by showInputSpace.
                    if (component != null && !mGuanka.ispasswalk)
                    {
                        this.mSound.PlayShort("button_down", 1f);
                        // A move must go to exactly the next column: with the role at column 0,
                        // only column-1 nodes pass; clicks on any other column play the retry tip
                        // below.
                        if (component.mNodle - this.mGuanka.currRole.currNodle == 1)
                        {
                            this.mSound.StopTip();
                            // Both ends of the walk are shifted 20 units down, so the role stands
                            // slightly below the node centre.
                            Vector3 offset = new Vector3(0, -20f, 0);
                            // When currNodle is -1 the step is accepted only on the role's own
                            // road and a mismatched click does nothing; a correct step also stops
                            // the guide hand.
                            if (this.mGuanka.currRole.currNodle == -1)
                            {
                                if (this.mGuanka.currRole.mRoad == component.mRoad)
                                {
                                    this.closeHand();
                                    this.inPass = true;
                                    PicnicNodle.gSelect = component;
                                    Vector3 pointer1 = this.mGuanka.currRole.transform.localPosition;
                                    Vector3 pointer2 = PicnicNodle.gSelect.transform.localPosition;
                                    this.mGuanka.currRole.closeMirr();
                                    this.mGuanka.currRole.MoveToNextNodle(pointer1 + offset, pointer2 + offset, new System.Action(this.endMove));
                                }
                            }
                            else
                            {
                                // Past that case any road in the next column is accepted here;
                                // endMove decides whether it was right and sends the role back if
                                // not.
                                this.inPass = true;
                                PicnicNodle.gSelect = component;
                                Vector3 pointer1 = this.mGuanka.currRole.transform.localPosition;
                                Vector3 pointer2 = PicnicNodle.gSelect.transform.localPosition;
                                this.mGuanka.currRole.MoveToNextNodle(pointer1 + offset, pointer2 + offset, new System.Action(this.endMove));
                            }
                        }
                        else
                        {
                            this.mSound.PlayTip("picnictogether_sound", "game-tips2-3-5-3" + ApkInfo.GetTipsLastName(), 1, false);
                        }
                    }
                    // Independently of the node check, a hit whose collider's parent carries a
                    // PicnicPack selects that pack and opens the number panel 200 units to its
                    // left.
                    PicnicPack component2 = array[i].collider.gameObject.transform.parent.gameObject.GetComponent<PicnicPack>();
                    if (null != component2)
                    {
                        this.mSound.StopTip();
                        PicnicPack.gSelct = component2;
                        this.showInput(component2.transform.localPosition + new Vector3(-200f, 0f, 0f));
                    }
                }
            }
        }
    }


    /// <summary>
    /// Opens the shared number panel at pos; returns at once when the panel is already showing.
    /// </summary>
    public void showInput(Vector3 pos)
    {
        if (this.inputobj != null && this.inputobj.gameObject.active)
        {
            return;
        }
        // The panel and its three callbacks are created only once; later calls just move and
        // reshow it, and setGameData closes rather than destroys it.
        if (null == this.inputobj)
        {
            InputInfoData inputInfoData = new InputInfoData();
            this.inputobj = UguiMaker.newGameObject("inputobj", base.transform).gameObject.AddComponent<EquationInput>();
            // This starting position is replaced by pos a few lines below.
            this.inputobj.transform.localPosition = new Vector3(318, -116, 0);
            this.inputobj.init("picnictogether", 3, false, false, null);
            this.inputobj.SetInputNumberCallBack(new System.Action(this.getNumfromInputNumObj));
            this.inputobj.SetClearNumberCallBack(new System.Action(this.CleanInputNum));
            this.inputobj.SetFinishInputCallBack(new System.Action(this.FinishInputNum));
        }
        this.inputobj.transform.localPosition = pos;
        // Moving it last among siblings draws it over the roles and packs.
        this.inputobj.transform.SetAsLastSibling();
        this.mSound.PlayShort("picnictogether_sound", "点击输入框", 1f);
        this.inputobj.ShowEffect(string.Empty);
    }

    /// <summary>
    /// Finish callback: plays one prompt clip when nothing was typed and another when digits were
    /// entered.
    /// </summary>
    private void FinishInputNum()
    {
        string text = "点击数字";
        string strInputNum = this.inputobj.strInputNum;
        if (strInputNum == string.Empty)
        {
            text = "点击输入框";
        }
        this.mSound.PlayShort("picnictogether_sound", text, 1f);
    }

    private void CleanInputNum()
    {
        this.mSound.PlayShort("picnictogether_sound", "点击数字", 1f);
    }

    /// <summary>
    /// Number callback: hides the panel and hands the typed string to the pack chosen in Update;
    /// setNumImage's result counts as one correct or one wrong answer, then the level is checked
    /// for completion.
    /// </summary>
    private void getNumfromInputNumObj()
    {
        string strInputNum = this.inputobj.strInputNum;
        this.mSound.PlayShort("picnictogether_sound", "点击数字", 1f);
        this.inputobj.HideEffect(string.Empty);
        if (PicnicPack.gSelct.setNumImage(strInputNum))
        {
            GlobalParam.AddQuesCorrect();
        }
        else
        {
            GlobalParam.AddQuesError();
        }
        this.checkFinish();
    }

    /// <summary>
    /// The level is done only when every pack's checkFix passes; the first failing pack stops the
    /// scan.
    /// </summary>
    private void checkFinish()
    {
        bool flag = true;
        for (int i = 0; i < this.mGuanka.packs.Count; i++)
        {
            PicnicPack picnicPack = this.mGuanka.packs[i];
            if (!picnicPack.checkFix())
            {
                flag = false;
                break;
            }
        }
        if (flag)
        {
            this.mSound.PlayTip("picnictogether_sound", "game-tips2-3-5-4" + ApkInfo.GetTipsLastName(), 1f, false);
            this.NextGame();
        }
    }

    /// <summary>
    /// Public hooks for other components: the walk sound through PlayOnly and a fixed click-correct
    /// sound.
    /// </summary>
    public void PlayWalkSound()
    {
        this.mSound.PlayOnly("picnictogether_sound", "走路", 1f, false);
    }
    public void PlayPickGoods()
    {
        this.mSound.PlayShort("按钮点击正确", 1f);
    }

    /// <summary>
    /// Walk-finished callback for a clicked node, judging whether the chosen node lies on the
    /// current role's road.
    /// </summary>
    private void endMove()
    {
        if (this.mGuanka.currRole.mRoad == PicnicNodle.gSelect.mRoad)
        {
            GlobalParam.AddQuesCorrect();
            // On a correct step the role records the node's column and the node itself, which
            // TPlayMoveErr later uses as the point to return to.
            this.mGuanka.currRole.currNodle = PicnicNodle.gSelect.mNodle;
            this.mGuanka.currRole.lastNodle = PicnicNodle.gSelect;
            this.mGuanka.currRole.addGoods(PicnicNodle.gSelect.mGoodsName, PicnicNodle.gSelect.mGoodsId, 3);
            PicnicNodle.gSelect.destroyGoods();
            this.PlayPickGoods();
            // The last column is lie - 1: column 1 in level 1 and column 2 in level 2.
            if (PicnicNodle.gSelect.mNodle == this.mGuanka.lie - 1)
            {
                Vector3 startPos = this.mGuanka.currRole.transform.localPosition;
                // Extra distance past the last node for the walk off to the picnic spot: 200 in
                // level 1, 150 in level 2, or 190 for the sheep in level 2.
                float ofsetDis = 200f;
                if (this.mGuanka.guanka == 2)
                {
                    ofsetDis = 150f;
                    if (this.mGuanka.currRole.mName == "sheep")
                    {
                        ofsetDis = 190f;
                    }
                }
                this.mSound.PlayTip("picnictogether_sound", "game-tips2-3-5-4" + ApkInfo.GetTipsLastName(), 1f, false);
                base.StartCoroutine(this.TPlaySucc(ofsetDis, startPos));
            }
            else
            {
                // The sound ID comes from dicAnIDdic, except biddy, whose table value 17 is
                // replaced by 2 here; the same swap appears in playInputRes, TPlaySucc and
                // TPlayMoveErr.
                int num = this.mGuanka.dicAnIDdic[this.mGuanka.currRole.mName];
                if (this.mGuanka.currRole.mName == "biddy")
                {
                    num = 2;
                }
                this.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(num, "yes"), 1f);
                this.mGuanka.currRole.PlaySuc();
                // Releasing inPass here lets the player pick the next column.
                this.inPass = false;
            }
        }
        else
        {
            // Wrong road: counted as an error and the role is walked back to lastNodle.
            GlobalParam.AddQuesError();
            base.StartCoroutine(this.TPlayMoveErr());
        }
    }

    /// <summary>
    /// Reaction for a typed answer on the given role: the yes sound and PlayInputSuc when boo is
    /// true, otherwise the no sound and PlayInputErr.
    /// </summary>
    public void playInputRes(bool boo, PicnicSpine spine)
    {
        int num = this.mGuanka.dicAnIDdic[spine.mName];
        if (spine.mName == "biddy")
        {
            num = 2;
        }
        if (boo)
        {
            this.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(num, "yes"), 1f);
            spine.PlayInputSuc();
        }
        else
        {
            this.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(num, "no"), 1f);
            spine.PlayInputErr();
        }
    }

    /// <summary>
    /// Celebrates the final step, waits two seconds, then walks the role from startPos to a point
    /// ofsetDis right of and 20 below the last node, ending in endMoveToNectQue. For level 2's
    /// bottom node at (311, -282) with a sheep, the target is (281 + 190, -302) = (471, -302).
    /// </summary>
    private IEnumerator TPlaySucc(float ofsetDis, Vector3 startPos)
    {
        inPass = true;
        int anid = this.mGuanka.dicAnIDdic[this.mGuanka.currRole.mName];
        if (mGuanka.currRole.mName == "biddy")
        {
            anid = 2;
        }
        this.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(anid, "yes"), 1f);
        this.mGuanka.currRole.PlaySuc();
        yield return new WaitForSeconds(2f);
        Vector3 vec = this.doLasetRolePos(PicnicNodle.gSelect.transform.localPosition);
        Vector3 endPos = vec + new Vector3(ofsetDis, -20f, 0f);
        this.mGuanka.currRole.MoveToNextNodle(startPos, endPos, new System.Action(this.endMoveToNectQue));
    }

    /// <summary>
    /// Reacts to a wrong road, waits a second, plays the retry tip and walks the role back to
    /// lastNodle's position without the -20 offset used on forward steps; endBack then frees input.
    /// </summary>
    private IEnumerator TPlayMoveErr()
    {
        inPass = true;
        int anid = this.mGuanka.dicAnIDdic[this.mGuanka.currRole.mName];
        if (mGuanka.currRole.mName == "biddy")
        {
            anid = 2;
        }
        this.mSound.PlayShort("aa_animal_effect_sound", MDefine.GetAnimalEffectSoundNameByID_CH(anid, "no"), 1f);
        this.mGuanka.currRole.PlayErr();
        yield return new WaitForSeconds(1f);
        this.mSound.PlayTip("picnictogether_sound", "game-tips2-3-5-2" + ApkInfo.GetTipsLastName(), 1, false);
        Vector3 startPos = this.mGuanka.currRole.transform.localPosition;
        Vector3 endPos = this.mGuanka.currRole.lastNodle.transform.localPosition;
        this.mGuanka.currRole.MoveToNextNodle(startPos, endPos, new System.Action(this.endBack));
    }

    /// <summary>
    /// Arrival at the picnic spot: lowers the role by a per-animal amount (10 by default, 20 for
    /// cow and sheep, 30 for rabbit and horse) and pins x to a per-level value, with sheep further
    /// right, before it sits and its pack is made.
    /// </summary>
    private void endMoveToNectQue()
    {
        float num = -10F;
        if (mGuanka.currRole.mName == "cow") num = -20f;
        if (mGuanka.currRole.mName == "rabbit" || mGuanka.currRole.mName == "horse") num = -30f;
        if (mGuanka.currRole.mName == "sheep") num = -20f;
        this.mGuanka.currRole.transform.localPosition += new Vector3(0, num, 0);
        Vector3 lp = this.mGuanka.currRole.transform.localPosition;
        if (this.mGuanka.guanka == 1)
        {
            lp.x = 393.8678f;
            if (mGuanka.currRole.mName == "sheep")
            {
                lp.x = 430;
            }
        }
        else
        {
            lp.x = 414;
            if (mGuanka.currRole.mName == "sheep")
            {
                lp.x = 450;
            }
        }
        this.mGuanka.currRole.transform.localPosition = lp;
        this.mGuanka.currRole.playSit();
        // The pack position is chosen from the last node's position, so it lines up with the road
        // the role finished on.
        this.createPack(this.getoffsetEndPackPos(PicnicNodle.gSelect.transform.localPosition));
        this.mGuanka.currRole.closeSomething();
        base.StartCoroutine(this.TEndMoveToNectQue());
    }

    /// <summary>
    /// After three seconds the next road starts; roads run 0, 1, 2, so when currRoad passes 2 all
    /// three roles are seated and the game moves to number entry.
    /// </summary>
    private IEnumerator TEndMoveToNectQue()
    {
        yield return new WaitForSeconds(3f);
        this.mGuanka.currRoad++;
        if (this.mGuanka.currRoad > 2)
        {
            this.showInputSpace();
        }
        else
        {
            this.setQuestion(this.mGuanka.currRoad);
        }
    }

    /// <summary>
    /// Maps the last-column node of each road to its pack position: top nodes to y 209, middle to y
    /// 15, bottom to y -211. The listed points are level 1's second-column and level 2's
    /// third-column positions; any other point falls back to (556, 209).
    /// </summary>
    public Vector3 getoffsetEndPackPos(Vector3 nodlePos)
    {
        Vector3 result = new Vector3(556, 209f, 0);
        if (nodlePos == new Vector3(196f, 139f, 0) || nodlePos == new Vector3(274f, 165f, 0))
        {
            result = new Vector3(558, 209f, 0);
        }
        else if (nodlePos == new Vector3(220f, -70f, 0) || nodlePos == new Vector3(290f, -79f, 0))
        {
            result = new Vector3(564, 15f, 0);
        }
        else if (nodlePos == new Vector3(196f, -284f, 0) || nodlePos == new Vector3(311f, -282f, 0))
        {
            result = new Vector3(556, -211f, 0);
        }
        return result;
    }

    /// <summary>
    /// Only level 2's bottom-right node at (311, -282) is shifted, becoming (281, -282); other
    /// positions pass through unchanged.
    /// </summary>
    private Vector3 doLasetRolePos(Vector3 pos)
    {
        if (pos == new Vector3(311f, -282f, 0))
        {
            return pos + new Vector3(-30f, 0, 0);
        }
        return pos;
    }

    private GameObject PackGo { get; set; }

    /// <summary>
    /// Every pack lives under one PackGo container so setGameData can remove them all by destroying
    /// it; each pack is half scale, takes the role's goods list, number and role, and joins
    /// mGuanka.packs for checkFinish.
    /// </summary>
    private void createPack(Vector3 pos)
    {
        this.mSound.PlayShort("素材出现通用音效", 1f);
        if (null == PackGo)
        {
            PackGo = UguiMaker.newGameObject("PackGo", this.transform);
        }
        PicnicPack picnicPack = UguiMaker.newGameObject(mGuanka.currRole.mName + "_Pack", PackGo.transform).AddComponent<PicnicPack>();
        picnicPack.transform.localScale = Vector3.one * 0.5f;
        picnicPack.setData(this.mGuanka.currRole.goodsList, this.mGuanka.currRole.mNum, this.mGuanka.currRole);
        picnicPack.transform.localPosition = pos;
        this.mGuanka.packs.Add(picnicPack);
    }

    /// <summary>
    /// Ends the walking phase: ispasswalk stops node clicks in Update, each pack shows its input
    /// space, and clearing inPass lets pack clicks through.
    /// </summary>
    private void showInputSpace()
    {
        this.mGuanka.ispasswalk = true;
        this.mSound.PlayTip("picnictogether_sound", "game-tips2-3-5-9" + ApkInfo.GetTipsLastName(), 1f, true);
        for (int i = 0; i < mGuanka.packs.Count; i++)
        {
            PicnicPack pic = mGuanka.packs[i];
            pic.showInpuSpace();
        }
        this.inPass = false;
    }

    private void endBack()
    {
        this.inPass = false;
    }

    /// <summary>
    /// Half a second after Start, starts the background music, publishes the static instance and
    /// begins level 1.
    /// </summary>
    private IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.5f);
        this.mSound.PlayBgAsync("bgmusic_loop3", "bgmusic_loop3", 0.1f);
        mTransform = this;
        begin(true);
    }

    /// <summary>
    /// Blocks input and starts TNextGame by name.
    /// </summary>
    private void NextGame()
    {
        this.inPass = true;
        base.StartCoroutine("TNextGame");
    }

    /// <summary>
    /// After three seconds the level counter advances; past guanka_last (2) a star is added and two
    /// seconds later the game-over panel opens with reGame as its replay callback, otherwise the
    /// next level is built.
    /// </summary>
    private IEnumerator TNextGame()
    {
        float delay = 6f;
        if (this.mGuanka.guanka != 1)
        {
            delay = 4f;
        }
        yield return new WaitForSeconds(3f);
        this.mGuanka.guanka++;
        if (this.mGuanka.guanka > this.mGuanka.guanka_last)
        {
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(2f);
            GameOverCtl.GetInstance().Show(this.mGuanka.guanka_last, new System.Action(this.reGame));
        }
        else
        {
            this.setGameData(this.mGuanka.guanka, true);
        }
    }

    private void reGame()
    {
        this.begin(false);
    }

    /// <summary>
    /// For a replay the background is created again; the first run uses the one made in Start.
    /// Either way play restarts at level 1.
    /// </summary>
    private void begin(bool isInit = true)
    {

        if (!isInit)
        {
            this.bg = UguiMaker.newRawImage("bg", base.transform, "picnictogether_texture", "bg_1", false);
        }
        this.setGameData(1, true);
    }

    /// <summary>
    /// Resets everything for a level before building it: static selections are cleared, Set
    /// destroys old roles and nodes, the pack container is destroyed and the number panel closed.
    /// Level 1 resets the title bar; later levels switch to bg_2 and add a star.
    /// </summary>
    private void setGameData(int guanka, bool isNext = false)
    {
        PicnicNodle.gSelect = null;
        PicnicPack.gSelct = null;
        this.mGuanka.Set(guanka);
        if (null != this.PackGo)
        {
            Object.Destroy(this.PackGo);
            this.PackGo = null;
        }

        if (this.inputobj != null)
        {
            this.inputobj.close();
        }
        if (guanka == 1)
        {
            TopTitleCtl.instance.Reset();
        }
        else
        {
            this.bg.texture = ResManager.GetTexture("picnictogether_texture", "bg_2", LoadResourcesEnum.Ab);
            TopTitleCtl.instance.AddStar();
        }
        base.StartCoroutine(this.TCreateRole());
    }

    /// <summary>
    /// Column index to its list of three node positions from the level data; indexes outside 0 to 2
    /// give null.
    /// </summary>
    private List<Vector3> getNodePoss(int index)
    {
        List<Vector3> result = null;
        switch (index)
        {
            case 0:
                result = this.mGuanka.lienodleListPos1;
                break;
            case 1:
                result = this.mGuanka.lienodleListPos2;
                break;
            case 2:
                result = this.mGuanka.lienodleListPos3;
                break;
        }
        return result;
    }

    /// <summary>
    /// Builds the board after a one-second wait with input blocked: lie columns of three nodes,
    /// then the three roles, then the node numbers, and finally the first question.
    /// </summary>
    private IEnumerator TCreateRole()
    {
        yield return new WaitForSeconds(1f);
        inPass = true;
        List<List<PicnicNodle>> lieList = new List<List<PicnicNodle>>();
        for (int i = 0; i < this.mGuanka.lie; i++)
        {
            List<PicnicNodle> list = new List<PicnicNodle>();
            // Each node gets a 150 by 120 box collider so the point cast in Update can hit it;
            // setNodleIndex receives the in-column index j and the column index i.
            for (int j = 0; j < 3; j++)
            {
                PicnicNodle nodle = UguiMaker.newGameObject("nodle_" + i + "_" + j, this.transform).AddComponent<PicnicNodle>();
                BoxCollider2D boxCollider = nodle.gameObject.AddComponent<BoxCollider2D>();
                boxCollider.size = new Vector2(150, 120f);
                nodle.setNodleIndex(j, i);
                list.Add(nodle);
                this.mGuanka.nodles.Add(nodle);
            }
            // Columns after the first are shuffled before positions are handed out, so on later
            // columns a road's node lands in a random one of the three slots; column 0 keeps
            // creation order.
            if (i > 0)
            {
                list = Common.BreakRank<PicnicNodle>(list);
            }
            lieList.Add(list);
        }
        // The guide hand points at the first node placed in column 0.
        PicnicNodle nodledemo = lieList[0][0];
        for (int i = 0; i < lieList.Count; i++)
        {
            List<PicnicNodle> list2 = lieList[i];
            for (int j = 0; j < list2.Count; j++)
            {
                PicnicNodle nd = list2[j];
                nd.transform.localPosition = getNodePoss(i)[j];
            }
        }
        Dictionary<PicnicSpine, Vector3> numDic = new Dictionary<PicnicSpine, Vector3>();
        // The three roles appear half a second apart; role i gets prefabList[i], its start
        // position and roleList[i] as its number, so in level 1 the numbers are three distinct
        // values from the shuffled {2,...,6}.
        for (int i = 0; i < 3; i++)
        {
            this.mSound.PlayShort("素材出现通用音效", 1f);
            string name = this.mGuanka.prefabList[i];
            Vector3 pos = this.mGuanka.prefabListPos[i];
            PicnicSpine component = ResManager.GetPrefab("picnictogether_prefab", name).GetComponent<PicnicSpine>();
            component.SetSpineName();
            int num = this.mGuanka.roleList[i];
            component.setData(i, name, num);
            component.PlayIdle();
            this.mGuanka.roles.Add(component);
            GameObject obj = UguiMaker.InitGameObj(component.gameObject, this.transform,
                name, pos, Vector3.one * 0.3f);
            // getVector splits the role's number into two or three positive parts depending on the
            // level.
            Vector3 numvec = this.getVector(num);
            numDic.Add(component, numvec);
            yield return new WaitForSeconds(0.5f);
        }
        this.mSound.PlayShort("素材出现通用音效", 1f);
        // Every node on a role's road gets that role's number and the node's index in
        // mGuanka.nodles.
        foreach (PicnicSpine key in numDic.Keys)
        {
            Vector3 vec = numDic[key];
            List<int> numList = new List<int> { (int)vec.x, (int)vec.y, (int)vec.z };
            int count = 0;
            for (int j = 0; j < this.mGuanka.nodles.Count; j++)
            {
                PicnicNodle nodle = this.mGuanka.nodles[j];
                if (nodle.mRoad == key.mRoad)
                {
                    nodle.setNodleNum(key.mNum, j);
                    count++;
                }
            }
        }

        GuideClick(nodledemo.transform.position, new Vector3(6f, -26f, 0f));
        // currRoad is 0 after Set, so play opens on road 0.
        this.setQuestion(this.mGuanka.currRoad);
    }

    /// <summary>
    /// Reorders a column of three: for lie 0 the same list is returned; otherwise the first item is
    /// _list[0] or _list[1], picked by the parity of a random value, and the other two follow in
    /// their original order. For example, an odd draw gives _list[1], _list[0], _list[2].
    /// </summary>
    private List<PicnicNodle> getLieList(List<PicnicNodle> _list, int lie)
    {
        List<PicnicNodle> list = new List<PicnicNodle>();
        List<int> randinList = new List<int> { 0, 1, 2 };
        if (lie > 0)
        {
            if (lie == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        int index = Common.GetRandValue(1, 10) % 2;
                        int rand = randinList[index];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                    else if (i == 1)
                    {
                        int index = 0;
                        int rand = randinList[index];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                    else if (i == 2)
                    {
                        int rand = randinList[0];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        int index = Common.GetRandValue(1, 10) % 2;
                        int rand = randinList[index];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                    else if (i == 1)
                    {
                        int index = 0;
                        int rand = randinList[index];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                    else if (i == 2)
                    {
                        int rand = randinList[0];
                        list.Add(_list[rand]);
                        randinList.Remove(rand);
                    }
                }
            }
        }
        else
        {
            list = _list;
        }
        return list;
    }

    /// <summary>
    /// Makes roles[index] the current role and shows its mirr, then plays a three-part prompt with
    /// the animal's name between two tip clips. prefabList and roles share order because
    /// TCreateRole adds roles in prefabList order.
    /// </summary>
    private void setQuestion(int index)
    {
        string name = this.mGuanka.prefabList[index];
        this.mGuanka.currRole = this.mGuanka.roles[index];
        this.mGuanka.currRole.showMirr();
        string animalNameByID_CH = MDefine.GetAnimalNameByID_CH(this.mGuanka.dicAnIDdic[name]);
        this.mSound.PlayTipList(
            new List<string> { "picnictogether_sound", "aa_animal_name", "picnictogether_sound" },
            new List<string> { "game-tips2-3-5-1-1" + ApkInfo.GetTipsLastName(), animalNameByID_CH + ApkInfo.GetTipsLastName(), "game-tips2-3-5-1-2" + ApkInfo.GetTipsLastName() },
            new List<float> { 1, 1, 1 }, true);

        this.inPass = false;
    }

    /// <summary>
    /// Level 1 collects every pair (i, j) with i, j &gt;= 1 and i + j = num; other levels collect
    /// triples summing to num. The list is shuffled and its first entry returned. For num = 4 the
    /// pairs are (1,3), (2,2), (3,1); level 1 numbers start at 2 and level 2 at 3, so (1,1) or
    /// (1,1,1) always exists.
    /// </summary>
    private Vector3 getVector(int num)
    {
        Vector3 result = Vector3.zero;
        if (mGuanka.guanka == 1)
        {
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < num; j++)
                {
                    if (i > 0 && j > 0 && i + j == num)
                    {
                        list.Add(new Vector3(i, j, 0));
                    }
                }
            }
            list = Common.BreakRank(list);
            result = list[0];
        }
        else
        {
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < num; j++)
                {
                    for (int k = 0; k < num; k++)
                    {
                        if (i > 0 && j > 0 && k > 0 && i + j + k == num)
                        {
                            list.Add(new Vector3(i, j, k));
                        }
                    }
                }
            }
            list = Common.BreakRank(list);
            result = list[0];
        }
        return result;
    }

    /// <summary>
    /// Shows the click guide hand at a world position plus local offset, creating it the first time
    /// and raising it above its siblings.
    /// </summary>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }

    /// <summary>
    /// Drag version of the guide between two points with a 30-unit downward offset, sharing the
    /// same hand object.
    /// </summary>
    private void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0f, -30f, 0f), 0.4f);
    }

    /// <summary>
    /// Both stop helpers do nothing if the hand was never created.
    /// </summary>
    private void closeHand()
    {
        if (null != this.mClickGuide)
        {
            this.mClickGuide.StopClick();
        }
    }

    private void closeHandDrag()
    {
        if (null != this.mClickGuide)
        {
            this.mClickGuide.StopDrag();
        }
    }

    /// <summary>
    /// Level settings and run state for one play-through; Set rebuilds them for each level.
    /// </summary>
    public class Guanka
    {
        public int guanka { get; set; }

        public int guanka_last { get; set; }

        /// <summary>
        /// Animal name to numeric ID, used for name and effect sound lookups.
        /// </summary>
        public Dictionary<string, int> dicAnIDdic = new Dictionary<string, int>();

        public List<string> prefabList { get; set; }

        public List<Vector3> prefabListPos { get; set; }

        public int nodleNum { get; set; }

        public List<Vector3> lienodleListPos1 { get; set; }

        public List<Vector3> nodleListPos { get; set; }

        public List<Vector3> lienodleListPos2 { get; set; }

        public List<Vector3> lienodleListPos3 { get; set; }

        /// <summary>
        /// Number of node columns: 2 in level 1, 3 in level 2.
        /// </summary>
        public int lie { get; set; }

        /// <summary>
        /// Shuffled numbers; roles take the first three entries in order.
        /// </summary>
        public List<int> roleList { get; set; }

        /// <summary>
        /// Index of the road being walked, 0 to 2, advanced in TEndMoveToNectQue.
        /// </summary>
        public int currRoad { get; set; }

        public List<PicnicSpine> roles = new List<PicnicSpine>();

        public List<PicnicNodle> nodles = new List<PicnicNodle>();

        public PicnicSpine currRole { get; set; }

        public List<PicnicPack> packs = new List<PicnicPack>();

        /// <summary>
        /// Set once all roads are walked; while true Update ignores node clicks.
        /// </summary>
        public bool ispasswalk { get; set; }

        public Guanka()
        {
            // Levels run from 1 to guanka_last; TNextGame ends the game after level 2.
            guanka_last = 2;
            dicAnIDdic.Add("biddy", 17);
            dicAnIDdic.Add("cow", 3);
            dicAnIDdic.Add("horse", 6);
            dicAnIDdic.Add("rabbit", 11);
            dicAnIDdic.Add("sheep", 12);
        }


        public void Set(int _guanka)
        {
            guanka = _guanka;

            List<string> clist = new List<string>();
            clist.Add("biddy");
            clist.Add("cow");
            clist.Add("horse");
            clist.Add("rabbit");
            clist.Add("sheep");


            // The shuffled list is emptied straight away; prefabList is then filled in a fixed
            // pattern: road 0 gets rabbit or sheep, road 1 cow or horse, road 2 biddy.
            prefabList = Common.BreakRank(clist);

            if (prefabList == null)
            {
                prefabList = new List<string>();
            }
            else
            {
                prefabList.Clear();
            }

            prefabList.Add(Common.BreakRank(new List<string> { "rabbit", "sheep" })[0]);
            prefabList.Add(Common.BreakRank(new List<string> { "cow", "horse" })[0]);
            prefabList.Add("biddy");
            roleList = Common.BreakRank(new List<int> { 2, 3, 4, 5, 6 });
            // Game objects from the previous level are destroyed before the lists are cleared;
            // packs are only dropped from the list, since their container is destroyed in
            // setGameData.
            for (int i = 0; i < roles.Count; i++)
            {
                Object.Destroy(roles[i].gameObject);
            }
            for (int i = 0; i < nodles.Count; i++)
            {
                Object.Destroy(nodles[i].gameObject);
            }
            nodles.Clear();
            roles.Clear();
            packs.Clear();
            currRoad = 0;
            ispasswalk = false;
            switch (_guanka)
            {
                case 1:
                    lie = 2;
                    nodleNum = 2;
                    prefabListPos = new List<Vector3> { new Vector3(-462, 105, 0), new Vector3(-522, -120, 0), new Vector3(-456, -317, 0) };
                    lienodleListPos1 = new List<Vector3> { new Vector3(-260, 141, 0), new Vector3(-268, -83, 0), new Vector3(-260, -292, 0) };
                    lienodleListPos2 = new List<Vector3> { new Vector3(196, 139, 0), new Vector3(220, -70, 0), new Vector3(196, -284, 0) };

                    this.nodleListPos = new List<Vector3>(){new Vector3(-264f, 149f, 0f),new Vector3(192f, 145f, 0f),
                    new Vector3(-260,-80,0),new Vector3(223,-54f,0),
                    new Vector3(-260,-293f,0),new Vector3(184f,-291,0)};
                    break;
                case 2:
                    lie = 3;
                    nodleNum = 3;

                    lienodleListPos1 = new List<Vector3> { new Vector3(-279, 133f, 0), new Vector3(-299, -76f, 0), new Vector3(-282, -282F, 0) };
                    lienodleListPos2 = new List<Vector3> { new Vector3(-5, 157f, 0), new Vector3(23f, -83F, 0), new Vector3(8, -296F, 0) };
                    lienodleListPos3 = new List<Vector3> { new Vector3(274, 165f, 0), new Vector3(290, -79, 0), new Vector3(311, -282f, 0) };

                    // Level 2 reshuffles from {3,...,6}, so each of its numbers can split into
                    // three positive parts.
                    roleList = Common.BreakRank(new List<int> { 3, 4, 5, 6 });
                    prefabListPos = new List<Vector3> { new Vector3(-473, 85f, 0), new Vector3(-547, -128f, 0), new Vector3(-498, -325f, 0) };
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }
}
