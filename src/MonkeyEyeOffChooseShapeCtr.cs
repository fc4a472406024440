/*
 * Runs a two-level Unity shape mini-game: in level 1 a demo triangle is cut into scattered pieces
 * and the player taps the one of three candidate triangles that matches it, and in level 2 the
 * player drags lines pairing rectangles in a left column with rectangles in a right column, then
 * presses a submit button. Start waits, then begin calls setGameData, which builds a round with
 * TCreateTriangle or TCreateGame2. Update turns mouse input into picks and lines, and the finish
 * coroutines end by calling TNextGame to start the next round or level. The shared inPass flag
 * blocks input while any animation runs, and the static MEOSRect.gSelect marks the rectangle a
 * line is being dragged from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonkeyEyeOffChooseShapeCtr : MonoBehaviour {

    private GuideHandCtl mClickGuide;//引导对象

    /// <summary>
    /// Holds the progress counters: guanka is the current level, currTiangleID the round within it,
    /// and currMapID the id of the correct candidate triangle in level 1.
    /// </summary>
    public class Guanka
    {
        public Guanka()
        {
            // Two levels in all; TNextGame shows the game-over panel once guanka passes this
            // value.
            guanka_last = 2;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int currTiangleID { get; set; }
        public int currMapID { get; set; }
        /// <summary>
        /// Starts a level by setting it, resetting the round to 1 and drawing a new
        /// correct-triangle id.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;
            currTiangleID = 1;
            randomMap();
            switch (_guanka)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
        public void randomMap()
        {
            // Draws the id that TCreateTriangle gives the demo triangle; candidates are named
            // triangle_1 to triangle_3, and only the one whose id equals this value counts as
            // correct.
            currMapID = Common.GetRandValue(1, 3);
        }
    }
    public Guanka mGuanka = new Guanka();
    private void Awake()
    {
        // Adding the sound component in Awake makes it exist before Start and begin use it.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    // Use this for initialization
    void Start () {

        // This texture is bg_1, so the first begin call can skip resetbg, which builds the same
        // name from guanka 1.
        bg = UguiMaker.newRawImage("bg", transform, "monkeyeyeoffchooseshape_texture", "bg_1");
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        // The static mTransform is only assigned after this half-second wait, so other code
        // reading it sooner gets null or an earlier instance.
        yield return new WaitForSeconds(0.5f);
        mTransform = this;
        //初始化游戏;
        begin();
    }

    public static MonkeyEyeOffChooseShapeCtr mTransform { get; set; }

    RawImage bg { get; set; }

    public bool inPass { get; set; }

    /// <summary>
    /// Replay callback handed to the game-over panel; passing false makes setGameData reload the
    /// background, because by then it may show a later level.
    /// </summary>
    private void reGame()
    {
        //初始化游戏;
        begin(false);
    }

    SoundManager mSound { get; set; }

    void begin(bool isInit = true)
    {
        mSound.PlayBgAsync("bgmusic_loop1", "bgmusic_loop1", 0.15f);
        // Always restarts at level 1; setGameData resets the round counter through Guanka.Set.
        setGameData(1, isInit);
    }

    /// <summary>
    /// Candidate triangle pressed this click, kept until the mouse is released; also the submit
    /// press flag and the line being dragged.
    /// </summary>
    GameObject chooseTriangle { get; set; }
    bool isdown { get; set; }
    Image line { get; set; }
    // Update is called once per frame
    void Update () {
        // Any running animation or tip sets inPass, and that blocks all three mouse phases below.
        if (inPass)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A zero-direction ray cast returns every 2D collider under the pointer, so the loop
            // takes the first hit that fits one of the cases and stops.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hits != null)
            {
                for (var i = 0; i < hits.Length; i++)
                {
                    GameObject go = hits[i].collider.gameObject;
                    // Candidate triangles are named triangle_<id>, so the part before the
                    // underscore marks them as tappable.
                    if (go.name.Split('_')[0] == "triangle")
                    {
                        mSound.PlayShort("button_down");
                        // Shrinks the pressed triangle as touch feedback; the release code
                        // restores the scale on a wrong pick.
                        go.transform.localScale = Vector3.one * 0.8f;
                        chooseTriangle = go;
                        closeHand();
                        break;
                    }
                    else
                    {
                        MEOSRect rect = go.GetComponent<MEOSRect>();
                        if (null != rect)
                        {
                            // A rectangle keeps at most one line, so starting a new line from it
                            // first removes the old one.
                            if (null != rect.mCurrLine)
                            {
                                Destroy(rect.mCurrLine.gameObject);
                            }
                            mSound.PlayShort("button_move");
                            // The line is a sliced image whose left-edge pivot (set just below)
                            // sits on the rectangle's anchor point, so widening it stretches it
                            // toward the pointer.
                            line = UguiMaker.newImage("line", lineContain.transform, "monkeyeyeoffchooseshape_sprite", "line");
                            line.type = Image.Type.Sliced;
                            line.rectTransform.sizeDelta = new Vector2(5, 10);
                            BoxCollider2D collider2D = line.gameObject.AddComponent<BoxCollider2D>();
                            // Collider is slightly taller than the 10-unit line image, making it
                            // easier to tap; tapping a line later removes it through the line case
                            // below.
                            collider2D.size = new Vector2(5, 15);
                            line.rectTransform.pivot = new Vector2(0, 0.5f);
                            Vector3 pos = Vector3.zero;
                            pos = rect.getLinePos();
                            line.transform.localPosition = pos;
                            rect.mLineStartPos = pos;
                            rect.setOverBgColor();
                            // Setting the static selection starts the drag: the held-button and
                            // release blocks only act while it is non-null.
                            MEOSRect.gSelect = rect;

                            closeHandDrag();
                            break;
                        }

                        Image submitimg = go.GetComponent<Image>();
                        if (null != submitimg)
                        {
                            // isdown stops a second press from counting until the release code
                            // handles the first and clears it.
                            if (submitimg.name == "submit" && !isdown)
                            {
                                mSound.PlayShort("button_down");
                                isdown = true;
                                submit.sprite = ResManager.GetSprite("monkeyeyeoffchooseshape_sprite", "btn_ok_down");
                                break;
                            }
                            // Tapping an existing line deletes it; the lines left in lineContain
                            // are what TDelayCheck and checkButton count.
                            if (submitimg.name == "line")
                            {
                                mSound.PlayShort("进去");
                                Destroy(submitimg.gameObject);
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (null != MEOSRect.gSelect)
            {
                Vector3 pos = Common.getMouseLocalPos(transform);
                // Stretches the line from its start to the pointer; for example start (0,0) and
                // pointer (30,40) give width 50 and angle atan2(40,30) ≈ 53.1 degrees.
                float width = Vector3.Distance(MEOSRect.gSelect.mLineStartPos, pos);
                line.rectTransform.sizeDelta = new Vector2(width, 10);
                BoxCollider2D collider2D = line.gameObject.GetComponent<BoxCollider2D>();
                // Because the pivot is at the left end, the collider is shifted by half the width
                // to cover the whole drawn line.
                collider2D.offset = new Vector2(width * 0.5f, 0);
                collider2D.size = new Vector2(width, 15);
                var angle = Mathf.Atan2((pos.y - MEOSRect.gSelect.mLineStartPos.y), (pos.x - MEOSRect.gSelect.mLineStartPos.x)) * Mathf.Rad2Deg;//求出夹角
                line.rectTransform.localEulerAngles = new Vector3(0, 0, angle);//转为ngui坐标系

                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hits != null)
                {
                    for (var i = 0; i < hits.Length; i++)
                    {
                        GameObject go = hits[i].collider.gameObject;
                        MEOSRect rect = go.GetComponent<MEOSRect>();
                        // Only a rectangle in the other column (different mPart) is highlighted as
                        // a drop target; the rectangle the drag started from is skipped.
                        if ((null != rect) && rect != MEOSRect.gSelect && MEOSRect.gSelect.mPart != rect.mPart)
                        {
                            changeRectBgColor(rect);
                            break;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (null != chooseTriangle)
            {
                // Reads the id after the underscore, for example triangle_2 gives 2, and compares
                // it with the level's correct id.
                int id = int.Parse(chooseTriangle.name.Split('_')[1]);
                if (id == mGuanka.currMapID)
                {
                    mBtn_Effect = ResManager.GetPrefab("monkeyeyeoffchooseshape_prefab", "effect_star2").GetComponent<ParticleSystem>();
                    UguiMaker.InitGameObj(mBtn_Effect.gameObject, chooseTriangle.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    mSound.PlayShort("正确按钮喷发星星");
                    mBtn_Effect.Play();
                    // Input stays blocked; TFinishEffect1 ends by moving to the next round, and
                    // that round's setup clears the flag again.
                    inPass = true;
                    mSound.StopTip();
                    StartCoroutine(TFinishEffect1(chooseTriangle));
                }
                else
                {
                    chooseTriangle.transform.localScale = Vector3.one;
                    mSound.PlayShort("button_up");
                    // Blocked until TResetBtnPos has reshuffled the candidates, about three
                    // seconds later.
                    inPass = true;
                    string tips = "game-tips3-4-3-3";
                    if (Common.GetRandValue(1, 100) % 2 == 0)
                    {
                        tips = "game-tips3-4-3-4";
                    }
                    mSound.PlayTip("monkeyeyeoffchooseshape_sound", tips + ApkInfo.GetTipsLastName());
                    StartCoroutine(TResetBtnPos());
                }
                // Cleared on every release so the next press starts a fresh pick.
                chooseTriangle = null;
            }
            if (null != MEOSRect.gSelect)
            {
                //是否选择新的原版
                bool isChoose = false;

                // Checks whether the drag ended on a valid rectangle in the other column; if not,
                // the half-built line is thrown away.
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hits != null)
                {
                    for (var i = 0; i < hits.Length; i++)
                    {
                        GameObject go = hits[i].collider.gameObject;
                        MEOSRect rect = go.GetComponent<MEOSRect>();
                        if ((null != rect) && rect != MEOSRect.gSelect && MEOSRect.gSelect.mPart != rect.mPart)
                        {
                            isChoose = true;
                            // The target rectangle also holds only one line, so any older line
                            // ending there is removed before linking.
                            if (null != rect.mCurrLine)
                            {
                                Destroy(rect.mCurrLine.gameObject);
                            }
                            mSound.PlayShort("进去");
                            // Both ends point to the same line object; getRect2 later pairs
                            // rectangles by matching this shared reference.
                            rect.mCurrLine = line;
                            MEOSRect.gSelect.mCurrLine = line;
                            // Snaps the line's end from the pointer to the target's anchor point,
                            // using the same width and angle maths as the drag.
                            Vector3 pos = rect.getLinePos();
                            float width = Vector3.Distance(MEOSRect.gSelect.mLineStartPos, pos);
                            line.rectTransform.sizeDelta = new Vector2(width, 10);
                            BoxCollider2D collider2D = line.gameObject.GetComponent<BoxCollider2D>();
                            collider2D.offset = new Vector2(width * 0.5f, 0);
                            collider2D.size = new Vector2(width, 15);
                            var angle = Mathf.Atan2((pos.y - MEOSRect.gSelect.mLineStartPos.y), (pos.x - MEOSRect.gSelect.mLineStartPos.x)) * Mathf.Rad2Deg;//求出夹角
                            line.rectTransform.localEulerAngles = new Vector3(0, 0, angle);//转为ngui坐标系
                            break;
                        }
                    }
                }

                if (!isChoose)
                {
                    Destroy(line.gameObject);
                }
                else
                {
                    // Checks the line count after a short delay, because Destroy calls made this
                    // frame only take effect at the end of the frame and would still be counted.
                    StartCoroutine(TDelayCheck());
                }
                MEOSRect.gSelect = null;
                // With gSelect already cleared, the call with no argument resets the highlight on
                // every rectangle.
                changeRectBgColor();
            }
            if (isdown)
            {
                // Runs only on the release that follows a press on the submit button.
                if (checkButton())
                {
                    inPass = true;
                    GlobalParam.AddQuesCorrect();
                    if (null == mOKBtn_Effect)
                    {
                        // The star effect is loaded once and reused for later correct submits,
                        // since the button object is kept between rounds.
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    playStarSound();
                    inPass = true;
                    mOKBtn_Effect.Play();
                    StartCoroutine(TFinishEffect2());
                }
                else
                {
                    mSound.PlayShort("button_up");
                    // Picks a random failure tip among suffixes 8, 9 and 10, from the remainder
                    // mod 3 plus 8.
                    string tips = "game-tips3-4-3-" + ((Common.GetRandValue(1, 100) % 3) + 8);
                    mSound.PlayTip("monkeyeyeoffchooseshape_sound", tips + ApkInfo.GetTipsLastName());
                    submit.sprite = ResManager.GetSprite("monkeyeyeoffchooseshape_sprite", "btn_ok_up");
                    GlobalParam.AddQuesError();
                }
                isdown = false;

            }
        }
    }
    ParticleSystem mOKBtn_Effect { get; set; }
    ParticleSystem mBtn_Effect { get; set; }
    /// <summary>
    /// With a rectangle given, highlights that one and resets the rest; the dragged-from rectangle
    /// in gSelect keeps its color unless it is the one given.
    /// </summary>
    void changeRectBgColor(MEOSRect _rect = null)
    {
        for (var i = 0; i < rectsall.Count; i++)
        {
            MEOSRect vrect = rectsall[i];
            if (null != _rect && vrect == _rect)
            {
                vrect.setOverBgColor();
                continue;
            }
            if (vrect != MEOSRect.gSelect)
            {
                vrect.setOutBgColor();
            }
        }
    }

    public void playStarSound()
    {
        mSound.PlayShort("正确按钮喷发星星");
    }

    /// <summary>
    /// Shows the submit button only when the number of drawn lines equals the number of left-column
    /// rectangles, currTiangleID + 1.
    /// </summary>
    IEnumerator TDelayCheck()
    {
        yield return new WaitForSeconds(0.2f);
        if (lineContain.transform.childCount == mGuanka.currTiangleID + 1)
        {
            showSubmit();
        }
    }

    MEOSTriangle currTriangle { get; set; }

    /// <summary>
    /// Plays the level-1 win: the demo slides left, the chosen candidate slides in beside it, the
    /// demo's parts are moved into the candidate one by one, and both groups leave the screen
    /// before the next round.
    /// </summary>
    IEnumerator TFinishEffect1(GameObject triangleGo)
    {
        yield return new WaitForSeconds(1);
        Vector3 pos11 = currTriangle.transform.localPosition;
        Vector3 pos12 = pos11 + new Vector3(-300f, 0, 0);
        mSound.PlayShort("按钮2");
        // Stepping by 0.05 stops just short of 1 because of float build-up, so the final position
        // is set explicitly after each loop.
        for (float i = 0; i < 1; i+=0.05f)
        {
            currTriangle.transform.localPosition = Vector3.Lerp(pos11, pos12, i);
            yield return new WaitForSeconds(0.01f);
        }
        currTriangle.transform.localPosition = pos12;

        Vector3 pos21 = triangleGo.transform.localPosition;
        // The target is built from the demo's start position, so the candidate ends 300 units to
        // the right of where the demo stood, wherever the candidate started.
        Vector3 pos22 = pos11 + new Vector3(300f, 0, 0);
        mSound.PlayShort("按钮2");
        for (float i = 0; i < 1; i += 0.05f)
        {
            triangleGo.transform.localPosition = Vector3.Lerp(pos21, pos22, i);
            yield return new WaitForSeconds(0.01f);
        }
        triangleGo.transform.localPosition = pos22;
        triangleGo.transform.localScale = Vector3.one;
        MEOSTriangle triangle = triangleGo.GetComponent<MEOSTriangle>();
        triangle.setbgAlpha();
        // Drawing the demo last keeps its parts on top while they are handed over to the
        // candidate.
        currTriangle.transform.SetAsLastSibling();
        List<Image> parts = currTriangle.GetParts();
        yield return new WaitForSeconds(0.2f);
        // Each part gets about one second, with one sound when it is handed over and another half
        // a second later.
        for (var i = 0; i < parts.Count; i++)
        {
            Image part = parts[i];
            mSound.PlayShort("按钮2");
            triangle.addPart(part);
            yield return new WaitForSeconds(0.5f);
            mSound.PlayShort("进去");
            yield return new WaitForSeconds(0.5f);
        }
        playStarSound();
        triangle.playEffect();
        yield return new WaitForSeconds(0.5f);
        triangle.changeBg();
        string tips = "game-tips3-4-3-5";
        if (Common.GetRandValue(1, 100) % 2 == 0)
        {
            tips = "game-tips3-4-3-6";
        }
        mSound.PlayTip("monkeyeyeoffchooseshape_sound", tips + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(4f);
        mSound.PlayShort("素材出去通用");
        Vector3 pos1 = triangle.transform.localPosition;
        // Both the triangle and the candidate row are moved off screen rather than destroyed;
        // rebuildContain in the next round destroys them with their container.
        Vector3 pos2 = new Vector3(0, 950, 0);
        for (float i = 0; i < 1; i+=0.1f)
        {
            triangle.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        triangle.transform.localPosition = pos2;
        pos1 = choosego.transform.localPosition;
        pos2 = new Vector3(0, -333, 0);
        mSound.PlayShort("素材出去通用");
        for (float i = 0; i < 1; i += 0.1f)
        {
            choosego.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        choosego.transform.localPosition = pos2;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(TNextGame());
    }

    /// <summary>
    /// Plays the level-2 win: for each left rectangle, it and its linked right rectangle meet at
    /// their midpoint, merge into one, fly upward and are destroyed.
    /// </summary>
    IEnumerator TFinishEffect2()
    {
        mSound.PlayTip("monkeyeyeoffchooseshape_sound", "game-tips3-4-3-11" + ApkInfo.GetTipsLastName());
        yield return new WaitForSeconds(1);
        closeSubmit();
        yield return new WaitForSeconds(1);
        // checkButton has already confirmed that every left rectangle has a linked partner, which
        // getRect2 relies on here.
        int leng = mGuanka.currTiangleID + 1;
        for (var i = 0; i < leng; i++)
        {
            MEOSRect rect1 = rects1[i];
            Vector3 pos1 = rect1.transform.localPosition;
            MEOSRect rect2 = getRect2(rect1);
            Vector3 pos2 = rect2.transform.localPosition;
            // Midpoint of the pair; for example (-420,100) and (420,-50) meet at (0,25).
            Vector3 pos3 = (pos1 + pos2) * 0.5f;
            Destroy(rect1.mCurrLine);
            rect1.closebg();
            // Bringing both rectangles to the front keeps the moving pair above the others.
            rect1.transform.SetAsLastSibling();
            rect2.closebg();
            rect2.transform.SetAsLastSibling();
            mSound.PlayShort("button_move");
            for (float j = 0; j < 1; j += 0.04f)
            {
                rect1.transform.localPosition = Vector3.Lerp(pos1, pos3, j);
                rect2.transform.localPosition = Vector3.Lerp(pos2, pos3, j);
                yield return new WaitForSeconds(0.01f);
            }
            rect1.transform.localPosition = pos3;
            rect2.transform.localPosition = pos3;
            yield return new WaitForSeconds(0.2f);
            mSound.PlayShort("进去");
            rect2.showAllPart();
            Destroy(rect1.gameObject);
            yield return new WaitForSeconds(1f);
            pos1 = pos3;
            pos2 = pos1 + new Vector3(0, 800, 0);
            mSound.PlayShort("素材出去通用");
            for (float j = 0; j < 1; j += 0.1f)
            {
                rect2.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
                yield return new WaitForSeconds(0.01f);
            }
            rect2.transform.localPosition = pos2;
            Destroy(rect2.gameObject);
        }
        StartCoroutine(TNextGame());
    }

    /// <summary>
    /// Correct only if exactly currTiangleID + 1 lines exist and every left rectangle's linked
    /// partner fills in all six marks with it.
    /// </summary>
    bool checkButton()
    {
        bool isTrue = true;
        // A missing or extra line fails at once, before any pairing is checked.
        if (lineContain.transform.childCount != mGuanka.currTiangleID + 1)
        {
            isTrue = false;
        }
        if (isTrue)
        {
            for (var i = 0; i < mGuanka.currTiangleID + 1; i++)
            {
                MEOSRect rect1 = rects1[i];
                MEOSRect rect2 = getRect2(rect1);
                bool istrue = fixRect(rect1, rect2);
                if (!istrue)
                {
                    isTrue = false;
                    break;
                }
            }
        }
        return isTrue;
    }

    /// <summary>
    /// Joins both rectangles' mark lists and requires every value from 0 to 5 to appear; for
    /// example {0,2,4} with {1,3,5} passes, while {0,1,2} with {0,1,3} fails because 4 and 5 are
    /// missing. Duplicates do no harm.
    /// </summary>
    bool fixRect(MEOSRect rect1, MEOSRect rect2)
    {
        bool isTrue = true;
        //合并数字
        List<int> markList = new List<int>();
        List<int> markList1 = rect1.mMarkList;
        for (var j = 0; j < markList1.Count; j++)
        {
            markList.Add(markList1[j]);
        }
        List<int> markList2 = rect2.mMarkList;
        for (var j = 0; j < markList2.Count; j++)
        {
            markList.Add(markList2[j]);
        }

        List<int> markList3 = new List<int>();
        markList3.Add(0);
        markList3.Add(1);
        markList3.Add(2);
        markList3.Add(3);
        markList3.Add(4);
        markList3.Add(5);
        for (var j = 0; j < markList3.Count; j++)
        {
            if (markList.IndexOf(markList3[j]) < 0)
            {
                isTrue = false;
                break;
            }
        }
        return isTrue;
    }

    /// <summary>
    /// Finds the right-column rectangle sharing rect1's line object, searching only the first
    /// currTiangleID + 1 entries; it returns null when none matches.
    /// </summary>
    MEOSRect getRect2(MEOSRect rect1)
    {
        MEOSRect rect2 = null;
        for (var i = 0; i < mGuanka.currTiangleID + 1; i++)
        {
            MEOSRect vrect = rects2[i];
            if (vrect.mCurrLine == rect1.mCurrLine)
            {
                rect2 = vrect;
                return rect2;
            }
        }
        return rect2;
    }

    Image submit { get; set; }
    /// <summary>
    /// Creates the button on first use; once gameContain is destroyed by rebuildContain, the stale
    /// reference compares equal to null under Unity's overloaded equality, so a new button is built
    /// for the new round.
    /// </summary>
    void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", gameContain.transform, "monkeyeyeoffchooseshape_sprite", "btn_ok_up");
            BoxCollider2D collider2D = submit.gameObject.AddComponent<BoxCollider2D>();
            collider2D.size = new Vector2(100, 100);
            submit.transform.localScale = Vector3.one;
            submit.transform.localPosition = new Vector3(0, -526, 0);
            StartCoroutine(TSubmitShow());
        } else
        {
            // A hidden button, switched off by TSubmitClose, is restored with its normal sprite
            // and slid up again; a button already showing is left alone.
            if (!submit.enabled)
            {
                submit.transform.SetAsLastSibling();
                submit.sprite = ResManager.GetSprite("monkeyeyeoffchooseshape_sprite", "btn_ok_up");
                submit.enabled = true;
                submit.transform.localPosition = new Vector3(0, -526, 0);
                StartCoroutine(TSubmitShow());
            }
        }
    }

    /// <summary>
    /// Slides the button up 200 units from just below its resting spot in about ten steps.
    /// </summary>
    IEnumerator TSubmitShow()
    {
        mSound.PlayShort("素材出现通用音效");
        Vector3 pos1 = new Vector3(0, -526, 0);
        Vector3 pos2 = new Vector3(0, -326, 0);
        for (float i = 0; i < 1; i+=0.1f)
        {
            submit.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        submit.transform.localPosition = pos2;
    }

    /// <summary>
    /// Waits a second before sliding the button back down, then disables the image.
    /// </summary>
    IEnumerator TSubmitClose()
    {
        Vector3 pos1 = new Vector3(0, -526, 0);
        Vector3 pos2 = new Vector3(0, -326, 0);
        yield return new WaitForSeconds(1f);
        for (float i = 0; i < 1; i += 0.1f)
        {
            submit.transform.localPosition = Vector3.Lerp(pos2, pos1, i);
            yield return new WaitForSeconds(0.01f);
        }
        submit.transform.localPosition = pos1;
        submit.enabled = false;
    }
    void closeSubmit()
    {
        if (null != submit)
        {
            StartCoroutine(TSubmitClose());
        }
    }

    /// <summary>
    /// Slot positions of the three candidate triangles, filled by TCreateTriangle and shuffled
    /// after a wrong pick.
    /// </summary>
    List<Vector3> buttonPoss = new List<Vector3>();
    /// <summary>
    /// After a wrong pick, shuffles the three slots and slides each candidate up into a new one,
    /// then clears inPass. It relies on choosego having exactly three children.
    /// </summary>
    IEnumerator TResetBtnPos()
    {
        yield return new WaitForSeconds(2f);
        buttonPoss = Common.BreakRank(buttonPoss);
        for (int i = 0; i < 3; i++)
        {
            MEOSTriangle triangle = choosego.transform.GetChild(i).gameObject.GetComponent<MEOSTriangle>();
            StartCoroutine(TMoveTo(triangle, buttonPoss[i]));
        }
        yield return new WaitForSeconds(1f);
        inPass = false;
    }

    IEnumerator TMoveTo(MEOSTriangle triangle, Vector3 _endPos)
    {
        // Each candidate starts 400 units below its new slot and rises into it.
        Vector3 pos1 = _endPos + new Vector3(0, -400, 0);
        Debug.LogError(pos1);
        for (float i = 0; i < 1; i+=0.1f)
        {
            triangle.transform.localPosition = Vector3.Lerp(pos1, _endPos, i);
            yield return new WaitForSeconds(0.01f);
        }
        triangle.transform.localPosition = _endPos;
    }

    /// <summary>
    /// Advances the round; after round 3 the level goes up, and after the last level the game-over
    /// panel is shown. With guanka_last 2 this gives two levels of three rounds each.
    /// </summary>
    IEnumerator TNextGame()
    {
        mGuanka.currTiangleID++;
        // Rounds 1 to 3 use 2, 3 and 4 rectangles per column in level 2, because its round builds
        // currTiangleID + 1 of them.
        if (mGuanka.currTiangleID > 3)//第二种 四个三角
        {
            mGuanka.guanka++;
            if (mGuanka.guanka > mGuanka.guanka_last)
            {
                //游戏结束
                mSound.StopBg();
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(1f);
                GameOverCtl.GetInstance().Show(mGuanka.guanka_last, reGame);
            }
            else
            {
                // Guanka.Set resets the round to 1 for the new level.
                setGameData(mGuanka.guanka);
            }
        } else
        {
            if (mGuanka.guanka == 1)
            {
                StartCoroutine(TCreateTriangle());
            }
            else
            {
                StartCoroutine(TCreateGame2());
            }
        }
    }

    void resetbg()
    {
        bg.texture = ResManager.GetTexture("monkeyeyeoffchooseshape_texture", "bg_" + mGuanka.guanka);
    }

    /// <summary>
    /// isinit is true only on the first start, when Start has already loaded the level-1
    /// background.
    /// </summary>
    void setGameData(int guanka, bool isinit = false)
    {
        mGuanka.Set(guanka);
        if(!isinit)
            resetbg();
        if (guanka == 1)
        {
            // Level 1 resets the title stars; starting a later level adds one, as finishing the
            // game does.
            TopTitleCtl.instance.Reset();
            StartCoroutine(TCreateTriangle());
        }
        else
        {
            TopTitleCtl.instance.AddStar();
            StartCoroutine(TCreateGame2());
        }
    }

    //重置父节点
    void rebuildContain()
    {
        //移除游戏场景
        if (null != gameContain)
        {
            Destroy(gameContain);
        }

        gameContain = UguiMaker.newGameObject("gameContain", transform);
    }

    GameObject gameContain { get; set; }
    GameObject choosego { get; set; }
    /// <summary>
    /// Builds a level-1 round: drops in the demo triangle, cuts it with two knife strokes, scatters
    /// its pieces, then slides in three shuffled candidate triangles and plays the prompt.
    /// </summary>
    IEnumerator TCreateTriangle()
    {
        inPass = true;
        rebuildContain();
        currTriangle = UguiMaker.newGameObject("triangle", gameContain.transform).AddComponent<MEOSTriangle>();
        currTriangle.init(mGuanka.currTiangleID, mGuanka.currMapID);
        currTriangle.setbg("demo");
        currTriangle.setData();
        Vector3 pos1 = new Vector3(0, 600, 0);
        Vector3 pos2 = new Vector3(0, 170, 0);
        float width = 600;
        float speed = 0.05f;
        mSound.PlayShort("素材出现通用音效");
        // Moves the demo from y 600 to y 170 in about twenty steps.
        for (float i = 0; i < 1; i += speed)
        {
            float j = Mathf.Sin(i * Mathf.PI * 2.5f);
            currTriangle.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        //加弹动的效果
        for (float i = 0; i < 1; i += speed)
        {
            // Bounce: j follows sin(i·3π) and the offset is -sin(j)·10, so the triangle wobbles
            // less than 10 units around its resting point before being set back on it.
            float j = Mathf.Sin(i * Mathf.PI * 3f);
            currTriangle.transform.localPosition = (pos2 + new Vector3(0, -Mathf.Sin(j) * 10, 0));
            yield return new WaitForSeconds(0.01f);
        }
        currTriangle.transform.localPosition = pos2;
        yield return new WaitForSeconds(0.6f);
        Image nife1 = UguiMaker.newImage("nife1", gameContain.transform, "monkeyeyeoffchooseshape_sprite", "nife");
        nife1.transform.localPosition = new Vector3(167f, 173, 0);
        nife1.type = Image.Type.Sliced;
        // With the pivot at the right end, shrinking the width from 600 to 0 makes the knife image
        // shorten toward that end, like a cut being made.
        nife1.rectTransform.pivot = new Vector2(1, 0.5f);
        nife1.rectTransform.sizeDelta = new Vector2(width, 46);
        mSound.PlayShort("monkeyeyeoffchooseshape_sound", "nife");
        for (float i = 1; i >= 0; i -= 0.1f)
        {
            nife1.rectTransform.sizeDelta = new Vector2(width * i, 46);
            yield return new WaitForSeconds(0.01f);
        }
        nife1.enabled = false;
        Image nife2 = UguiMaker.newImage("nife2", gameContain.transform, "monkeyeyeoffchooseshape_sprite", "nife");
        nife2.transform.localPosition = new Vector3(0, 517, 0);
        nife2.type = Image.Type.Sliced;
        nife2.rectTransform.pivot = new Vector2(1, 0.5f);
        nife2.rectTransform.sizeDelta = new Vector2(width, 46);
        // Rotated 90 degrees, the second knife makes the vertical cut from above.
        nife2.transform.localEulerAngles = new Vector3(0, 0, 90);
        mSound.PlayShort("monkeyeyeoffchooseshape_sound", "nife");
        for (float i = 1; i >= 0; i -= 0.1f)
        {
            nife2.rectTransform.sizeDelta = new Vector2(width * i, 46);
            yield return new WaitForSeconds(0.01f);
        }
        nife2.enabled = false;
        currTriangle.randomMOve();
        currTriangle.closebg();
        yield return new WaitForSeconds(0.5f);
        if (null != choosego)
        {
            Destroy(choosego);
        }
        choosego = UguiMaker.newGameObject("choosego", gameContain.transform);
        choosego.transform.localPosition = new Vector3(0, -333, 0);
        List<int> idList = new List<int>();
        idList.Add(1);
        idList.Add(2);
        idList.Add(3);
        // Shuffles ids 1 to 3 so the correct candidate lands in a random slot each round.
        List<int> ids = Common.BreakRank(idList);
        List<Vector3> poss = Common.PosSortByWidth(1280,3, -269);
        buttonPoss.Clear();
        MEOSTriangle demotriangle = null;
        for (int i = 0; i < 3; i++)
        {
            int newid = ids[i];
            // Sprite name joins the round and the candidate id, for example round 2 and id 3 give
            // 2_3.
            string sid = mGuanka.currTiangleID + "_" + newid;
            // The triangle_<id> name is what Update splits to detect a candidate and read its id.
            MEOSTriangle triangle = UguiMaker.newGameObject("triangle_" + newid, choosego.transform).AddComponent<MEOSTriangle>();
            triangle.init(mGuanka.currTiangleID, newid);
            triangle.setbg(sid);
            Vector3 newpos = poss[i];
            triangle.transform.localPosition = newpos;
            BoxCollider2D collider2D = triangle.gameObject.AddComponent<BoxCollider2D>();
            // Collider sized to the candidate so Update's ray cast can hit it.
            collider2D.size = new Vector2(270, 220);
            buttonPoss.Add(newpos);
            if (newid == mGuanka.currMapID)
            {
                demotriangle = triangle;
            }
        }

        pos1 = choosego.transform.localPosition;
        pos2 = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        mSound.PlayShort("素材出现通用音效");
        for (float i = 0; i < 1; i += speed)
        {
            choosego.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        choosego.transform.localPosition = pos2;

        // The guide hand points at the correct candidate in the first round only; pressing any
        // candidate hides it.
        if (mGuanka.currTiangleID == 1)
        {
            GuideClick(demotriangle.transform.position, new Vector3(6, -26, 0));
        }
        
        mSound.PlayTip("monkeyeyeoffchooseshape_sound", "game-tips3-4-3-2" + ApkInfo.GetTipsLastName(), 1f, true);
        inPass = false;
    }

    List<MEOSRect> rects1 = new List<MEOSRect>();
    List<MEOSRect> rects2 = new List<MEOSRect>();
    List<MEOSRect> rectsall = new List<MEOSRect>();

    GameObject lineContain { get; set; }
    /// <summary>
    /// Builds a level-2 round: currTiangleID + 1 rectangles slide in on each side, then an empty
    /// container for the lines is made and the prompt plays.
    /// </summary>
    IEnumerator TCreateGame2()
    {
        inPass = true;
        rebuildContain();
        int vNum = mGuanka.currTiangleID + 1;
        // Spreads the rectangles over a height of 900, one slot per rectangle.
        List<Vector3> poss = Common.PosSortByHeight(900, vNum, 0);
        float ofsetY = -30;
        Vector3 startPos1 = new Vector3(-900 * 0.5f + 27, ofsetY, 0);
        List<List<int>> addindexList = new List<List<int>>();
        for (int i = 0; i < vNum; i++)
        {
            // Each row gets its own shuffled copy of 0 to 5; the left and right rectangles built
            // with the same index share that list, while the right column's positions are shuffled
            // so pairs sit in different rows.
            addindexList.Add(Common.BreakRank(new List<int>()
            {
                0, 1, 2, 3, 4, 5
            }));
        }
        float scale = 1;
        // Smaller scale for 3 or 4 rows keeps the columns inside the 900-unit height.
        if (vNum == 3)
        {
            scale = 0.80f;
        } else if (vNum == 4)
        {
            scale = 0.6f;
        }
        rectsall.Clear();
        rects1.Clear();
        mSound.PlayShort("素材出现通用音效");
        for (int i = 0; i < vNum; i++)
        {
            Vector3 truePos = poss[i] + startPos1;
            Vector3 startPos = truePos + new Vector3(-500f, 0, 0);
            MEOSRect rect = UguiMaker.newGameObject("rect", gameContain.transform).AddComponent<MEOSRect>();
            List<int> vaddindexList = addindexList[i];
            // The second argument is 1 for the left column and 2 for the right; Update only links
            // rectangles whose mPart differs.
            rect.setData(vaddindexList, 1, scale);
            rect.transform.localPosition = startPos;
            rects1.Add(rect);
            rectsall.Add(rect);
            rect.moveIn(startPos, truePos);
        }
        yield return new WaitForSeconds(1f);
        Vector3 startPos2 = new Vector3(900 * 0.5f - 27, ofsetY, 0);
        poss = Common.BreakRank(poss);
        rects2.Clear();
        mSound.PlayShort("素材出现通用音效");
        for (int i = 0; i < vNum; i++)
        {
            Vector3 truePos = poss[i] + startPos2;
            Vector3 startPos = truePos + new Vector3(500f, 0, 0);
            MEOSRect rect = UguiMaker.newGameObject("rect", gameContain.transform).AddComponent<MEOSRect>();
            List<int> vaddindexList = addindexList[i];
            rect.setData(vaddindexList, 2, scale);
            rect.transform.localPosition = startPos;
            rects2.Add(rect);
            rectsall.Add(rect);
            rect.moveIn(startPos, truePos);
        }

        // Drawn lines go here so TDelayCheck and checkButton can count them as its children.
        lineContain = UguiMaker.newGameObject("lineContain", gameContain.transform);
        yield return new WaitForSeconds(1f);
        mSound.PlayTip("monkeyeyeoffchooseshape_sound", "game-tips3-4-3-7" + ApkInfo.GetTipsLastName(), 1f, true);
        // Guide drag from the first left rectangle to the first right one, shown in the first
        // round only.
        if (mGuanka.currTiangleID == 1)
        {
            MEOSRect rect1 = rects1[0];
            MEOSRect rect2 = rects2[0];
            GuideDrag(rect1.transform.position, rect2.transform.position);
        }
        inPass = false;
    }

    public void playDou()
    {
        mSound.PlayShort("monkeyeyeoffchooseshape_sound", "dou");
    }

    /// <summary>
    /// Creates the guide hand once and reuses it, bringing it to the front each time it is shown.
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
    /// Shares the same guide hand as GuideClick, switched to drag mode between the two world
    /// positions.
    /// </summary>
    void GuideDrag(Vector3 _pos1, Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(this.transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1, 1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0, 0, 0), 0.4f);
    }

    void closeHand()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopClick();
        }
    }
    void closeHandDrag()
    {
        if (null != mClickGuide)
        {
            mClickGuide.StopDrag();
        }
    }
}
