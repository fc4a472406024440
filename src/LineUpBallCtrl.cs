/*
 * Runs a two-round ball-ordering mini game. Each round creates five balls of one chosen type at
 * graded scales, shuffles them into five fixed x slots, and lets the player drag them. Update
 * feeds mouse input to MUpdate until the round is passed. Dragging one ball over another swaps
 * their target slots, and the balls tween to those slots. The check button sorts the list by x and
 * compares each ball's nOrder with its index, then either scores and moves on or plays a retry
 * line. After round two a game-over panel offers a replay with newly picked types.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排序皮球的全局控制单元
/// </summary>
public class LineUpBallCtrl : BaseScene
{
    /// <summary>
    /// 小游戏的级数
    /// </summary>
    public const int nLevels = 2;

    /// <summary>
    /// 当前游戏级数
    /// </summary>
    public int nLevel = 1;

    /// <summary>
    /// 当前场景中出现的小球列表
    /// </summary>
    public List<LU_ball> mBallList = new List<LU_ball>();

    /// <summary>
    /// 小球位置列表
    /// </summary>
    List<Vector3> vPosList = new List<Vector3>();

    /// <summary>
    /// 一轮随机两种小球
    /// </summary>
    int[] nTypes = new int[2];

    /// <summary>
    /// Set once the current round is solved. It blocks dragging, the check button and the tip sound
    /// until ResetInfos clears it.
    /// </summary>
    public bool bLvPass = false;

    /// <summary>
    /// Set while the round-end voice plays so that PlayTipSound stays silent; ResetInfos clears it.
    /// </summary>
    public bool bPlayOtherTip = false;

    /// <summary>
    /// 本场景中的音效播放控制挂件
    /// </summary>
    PlaySoundController mSoundCtrl;
    public PlaySoundController SoundCtrl
    {
        get { return mSoundCtrl; }
    }
    /// <summary>
    /// 英文时语音文件名的后缀（"_en"），中文为空
    /// </summary>
    public string strEN { get { return ApkInfo.GetTipsLastName(); } }

    /// <summary>
    /// 确认按钮
    /// </summary>
    Image imgCheckBtn;

    AudioClip cpCheckBtnDown;

    /// <summary>
    /// Created stopped on the check button's position and played only on a correct answer.
    /// </summary>
    ParticleSystem mFX;


    /// <summary>
    /// 当前被点中的对象
    /// </summary>
    LU_ball mSelect;

    /// <summary>
    /// 当前鼠标位置和当前物体的偏移向量
    /// </summary>
    Vector3 temp_select_offset = Vector3.zero;

    /// <summary>
    /// 点击物体的引导
    /// </summary>
    GuideHandCtl mClickGuide;

    /// <summary>
    /// 游戏开始运行时的初始化
    /// </summary>
    private void Awake()
    {
        mSceneType = SceneEnum.LineUpBall;
        CallLoadFinishEvent();
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        RawImage bgImg = UguiMaker.newRawImage("bg", transform, "lineupball_texture", "mbg", false);
        var img1 = UguiMaker.newImage("bg", bgImg.transform, "lineupball_sprite", "mblocks", false, LoadResourcesEnum.Ab);
        img1.rectTransform.sizeDelta = new Vector2(1200, 340);
        img1.rectTransform.anchoredPosition = new Vector2(0, 105);
        StartCoroutine(ieCreateSceneRes());
    }
    IEnumerator ieCreateSceneRes()
    {
        yield return new WaitForSeconds(0.1f);

        mSoundCtrl = gameObject.AddComponent<PlaySoundController>();
        mSoundCtrl.PlayBGSound("bgmusic_loop2", "bgmusic_loop2", 0.1f);

        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.mSoundTipData.SetData(PlayTipSound);

        //将小球的位置列表确定下来
        List<float> fIndexList = new List<float>() { -475f, -235f, 0f, 245f, 486f };
        // Five slot x positions from left to right; a ball's list index at round start is the slot
        // it occupies.
        for (int i = 0; i < 5; i++)
        {
            vPosList.Add(new Vector3(fIndexList[i], 0, 0));
        }

        //确定两轮游戏的小球内容
        var getTypes = Common.GetIDList(0, 4, 2, -1);
        // nTypes[0] sets the ball type for round 1 and nTypes[1] for round 2.
        nTypes = getTypes.ToArray();

        //创建确认按钮
        imgCheckBtn = UguiMaker.newImage("checkBtn", transform, "lineupball_sprite", "checkbtnup", true, LoadResourcesEnum.Ab);
        imgCheckBtn.rectTransform.anchoredPosition = new Vector2(0, -300);
        imgCheckBtn.gameObject.SetActive(false);
        EventTriggerListener.Get(imgCheckBtn.gameObject).onDown = CheckBtnDown;
        EventTriggerListener.Get(imgCheckBtn.gameObject).onUp = CheckBtnUp;

        cpCheckBtnDown = ResManager.GetClip("a_default_sound", "button_down");

        mFX = ResManager.GetPrefab("effect_okbtn", "okbtn_effect", transform).GetComponent<ParticleSystem>() ;
        mFX.Stop();
        mFX.transform.localPosition = imgCheckBtn.transform.localPosition;

        nLevel = 1;

        //开始游戏
        InitLevelData();
    }

    /// <summary>
    /// 执行
    /// </summary>
    void Update()
    {
        // After a pass, no drag input is read until the next round resets bLvPass.
        if (bLvPass)
            return;

        MUpdate();
    }

    /// <summary>
    /// 重置场景信息
    /// </summary>
    public void ResetInfos()
    {
        bLvPass = false;
        bPlayOtherTip = false;

        // The previous round's balls are destroyed and the list emptied, so checks by index only
        // see the new five.
        for(int i = 0; i < mBallList.Count; i++)
        {
            if(mBallList[i].gameObject != null)
            {
                Destroy(mBallList[i].gameObject);
            }
        }
        mBallList.Clear();

        imgCheckBtn.sprite = ResManager.GetSprite("lineupball_sprite", "checkbtnup", LoadResourcesEnum.Ab);
        ShowCheckBtn(false);
    }

    /// <summary>
    /// 初始化当前级别游戏
    /// </summary>
    public void InitLevelData()
    {
        ResetInfos();

        int _Index = 1;

        // In round 1, orders 1 to 5 get scales 0.6 to 1.0. In round 2, orders 5 down to 1 get
        // scales 1.0 down to 0.6. So in both rounds order 1 is the smallest ball and order 5 the
        // largest.
        if (nLevel == 1)
        {
            _Index = 1;
            float _Scale = 0.6f;

            for (int i = 0; i < 5; i++)
            {
                var _ball = CreateBall(nTypes[0]);
                _ball.nOrder = _Index;
                _ball.SetScale(_Scale);
                mBallList.Add(_ball);

                _Scale += 0.1f;
                _Index++;
            }
        }
        else
        {
            _Index = 5;
            float _Scale = 1.0f;

            for (int i = 0; i < 5; i++)
            {
                var _ball = CreateBall(nTypes[1]);
                _ball.nOrder = _Index;
                _ball.SetScale(_Scale);
                mBallList.Add(_ball);

                _Scale -= 0.1f;
                _Index--;
            }
        }

        //打乱并移动起来
        mBallList = Common.BreakRank(mBallList);

        // If slot 0 already holds the ball a solved line puts there (order 1 in round 1, order 5
        // in round 2), it is swapped with slot 3, so the leftmost ball never starts in place.
        var t = mBallList[0];
        if (nLevel == 1 && t.nOrder == 1)
        {
            mBallList[0] = mBallList[3];
            mBallList[3] = t;
        }
        else if(nLevel == 2 && t.nOrder == 5)
        {
            mBallList[0] = mBallList[3];
            mBallList[3] = t;
        }

        // Each ball is placed at its slot, records that slot as its vPos target, and grows from
        // scale 0.001 to full size over 1 s.
        for (int i = 0; i < mBallList.Count; i++)
        {
            mBallList[i].transform.localPosition = vPosList[i];
            mBallList[i].vPos = vPosList[i];
            mBallList[i].transform.localScale = Vector3.one * 0.001f;
            mBallList[i].SceneMove(true);
        }

        //播放提示
        PlayTipSound();

        StartCoroutine(ieShowBtn());
    }

    /// <summary>
    /// 展示按钮
    /// </summary>
    /// <returns></returns>
    IEnumerator ieShowBtn()
    {
        yield return new WaitForSeconds(1f);

        //当第一局的第一秒
        if (nLevel == 1)
        {
            // In round 1 only, once the balls have grown in, a hand shows a drag from the slot 0
            // ball to the slot 1 ball. Pressing any ball hides it.
            GuideDrag(mBallList[0].transform.position, mBallList[1].transform.position);
        }

        ShowCheckBtn(true);

    }

    /// <summary>
    /// 第一层通过
    /// </summary>
    public void LevelCheckNext()
    {
        Debug.Log("level pass");
        bLvPass = true;
        StartCoroutine(IETOver());
    }

    /// <summary>
    /// 协程计数
    /// </summary>
    /// <returns></returns>
    IEnumerator IETOver()
    {

        // Stops the instruction voice and sets bPlayOtherTip so the title bar's tip button cannot
        // replay it over the praise line.
        mSoundCtrl.StopTipSound();
        bPlayOtherTip = true;

        var strCP = "哇哦皮球被你排好了";
        if(nLevel == 2)
        {
            strCP = "没错你就是排序小能手";
        }

        var cp = ResManager.GetClip("lineupball_sound", strCP + strEN);
        SoundCtrl.PlaySound(cp, 1f);
        // Waiting for the clip's length makes the star appear after the praise line ends.
        yield return new WaitForSeconds(cp.length);

        TopTitleCtl.instance.AddStar();
        yield return new WaitForSeconds(0.5f);

        // With nLevels at 2, finishing round 2 makes nLevel 3 and opens the game-over panel.
        // bLvPass stays true, so input stays off until RePlayGame rebuilds a round.
        nLevel++;
        if (nLevel > nLevels)
        {
            GameOverCtl.GetInstance().Show(2,RePlayGame);
        }
        else
        {
            // Otherwise the balls shrink over 1 s, and the next round is built after 1.5 s.
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < mBallList.Count; i++)
            {
                mBallList[i].SceneMove(false);
            }

            yield return new WaitForSeconds(1.5f);

            InitLevelData();
        }
    }
    /// <summary>
    /// 游戏重新开始
    /// </summary>
    private void RePlayGame()
    {
        nLevel = 1;
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.mSoundTipData.SetData(PlayTipSound);

        // A replay starts at round 1 and picks a fresh pair of ball types.
        List<int> getIDList = Common.GetIDList(0, 4, 2, -1);
        nTypes = getIDList.ToArray();

        InitLevelData();
    }
    /// <summary>
    /// mouse钩子
    /// </summary>
    void MUpdate()
    {

        if(Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A raycast at the mouse's world point with zero direction returns the collider under
            // the pointer. Only objects carrying LU_ball start a drag.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit)
            {
                var ball = hit.collider.gameObject.GetComponent<LU_ball>();
                if (ball != null)
                {
                    closeHandDrag();

                    mSelect = ball;
                    // Raising the sibling index draws the held ball over its neighbours.
                    mSelect.transform.SetSiblingIndex(20);
                    // The stored offset keeps the grabbed point under the cursor instead of
                    // snapping the ball's pivot to it.
                    temp_select_offset = Common.getMouseLocalPos(transform) - mSelect.transform.localPosition;
                    mSoundCtrl.PlaySortSound("lineupball_sound", "s弹跳", 0.5f);

                    mSelect.PlayAnimation("Click", false);

                }
            }
        }
        else if(Input.GetMouseButton(0))
        {
            if(mSelect != null)
            {
                var local_pos = Common.getMouseLocalPos(transform) - temp_select_offset;

                //x轴限定操作  保证不会移出屏幕
                var fx = local_pos.x;
                // The clamp uses the collider width times fScale. For example, width 190 at scale
                // 0.6 gives 114, so the centre stays 57 units inside each screen edge. The y
                // position is pinned to 0.
                var ballSize = mSelect.GetSize() * mSelect.fScale;
                fx = Mathf.Clamp(fx, -GlobalParam.screen_width * 0.5f + ballSize.x * 0.5f,
                    GlobalParam.screen_width * 0.5f - ballSize.x * 0.5f);

                mSelect.transform.localPosition = new Vector3(fx, 0, 0);

                //射线查找碰撞交换
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                // The first other ball under the pointer that is not already tweening trades vPos
                // targets with the held ball and slides to the held ball's old slot. The held ball
                // keeps following the mouse and only moves to its new slot on release. The
                // bChangeMove check stops repeated swaps during the 0.3 s tween.
                for(int i = 0; i < hits.Length; i++)
                {
                    var ball = hits[i].collider.gameObject.GetComponent<LU_ball>();
                    if(ball != mSelect && !ball.bChangeMove)
                    {
                        var t_vPos = mSelect.vPos;
                        mSelect.vPos = ball.vPos;
                        ball.vPos = t_vPos;
                        ball.ChangeMove();
                        break;
                    }
                }
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            if(mSelect != null)
            {
                // On release, the held ball tweens to whatever slot it holds after any swaps.
                mSelect.ChangeMove();
                mSelect = null;
            }
        }
    }

    /// <summary>
    /// 判定按钮按下
    /// </summary>
    /// <param name="_go"></param>
    void CheckBtnDown(GameObject _go)
    {
        // Presses are ignored after a pass or while any ball is still tweening, so the x positions
        // read by the check are final slots.
        if (bLvPass)
            return;

        if (!IsAllStopMove())
            return;

        imgCheckBtn.sprite = ResManager.GetSprite("lineupball_sprite", "checkbtndown", LoadResourcesEnum.Ab);
        mSoundCtrl.PlaySortSound(cpCheckBtnDown);
    }

    /// <summary>
    /// 判定按钮抬起
    /// </summary>
    /// <param name="_go"></param>
    void CheckBtnUp(GameObject _go)
    {
        if (bLvPass)
            return;

        if (!IsAllStopMove())
            return;

        var bTrue = true;

        // Round 1 sorts by ascending x and round 2 by descending x; the check then expects orders
        // 1 to 5 by index. In round 2 this means the smallest ball (order 1) must be rightmost, so
        // the line reads large to small.
        if (nLevel == 1)
        {
            SetOrderByLocalX(true);
        }
        else
        {
            SetOrderByLocalX(false);
        }

        for(int i = 0; i < 5; i++)
        {
            if(mBallList[i].nOrder != i + 1)
            {
                bTrue = false;
                break;
            }
        }

        if (bTrue)
        {
            mFX.Play();
            SoundCtrl.PlaySortSound(ResManager.GetClip("lineupball_sound", "starout"));
            GlobalParam.AddQuesCorrect();
            bLvPass = true;
            LevelCheckNext();
        }
        else
        {
            // On a wrong answer the button image is restored, one of two encouragement lines is
            // picked about evenly, and an error is counted. The round stays open for more
            // dragging.
            imgCheckBtn.sprite = ResManager.GetSprite("lineupball_sprite", "checkbtnup", LoadResourcesEnum.Ab);
            var ss = "还有一些皮球的位置不对呢";
            if(Random.value > 0.5f)
            {
                ss = "就差一点点了加油";
            }
            SoundCtrl.PlaySound(ResManager.GetClip("lineupball_sound", ss + strEN), 1f);
            GlobalParam.AddQuesError();
        }
    }

    /// <summary>
    /// 根据x坐标排序
    /// </summary>
    /// <param name="_up"></param>
    void SetOrderByLocalX(bool _up)
    {
        // This pairwise exchange sort compares each pair's local x. It reorders only the list; the
        // balls on screen do not move.
        for(int i = 0; i < mBallList.Count - 1; i++)
        {
            for(int j = 1 + i; j < mBallList.Count; j++)
            {
                if (_up)
                {
                    if (mBallList[i].transform.localPosition.x > mBallList[j].transform.localPosition.x)
                    {
                        var temp = mBallList[i];
                        mBallList[i] = mBallList[j];
                        mBallList[j] = temp;
                    }
                }
                else
                {
                    if (mBallList[i].transform.localPosition.x < mBallList[j].transform.localPosition.x)
                    {
                        var temp = mBallList[i];
                        mBallList[i] = mBallList[j];
                        mBallList[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否所有的小球都不在运动中
    /// </summary>
    /// <returns></returns>
    bool IsAllStopMove()
    {
        for(int i = 0; i < mBallList.Count; i++)
        {
            if (mBallList[i].bChangeMove)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 展示按钮
    /// </summary>
    /// <param name="_show"></param>
    void ShowCheckBtn(bool _show)
    {
        if (_show)
        {
            // The button tweens only when its visibility changes. Showing pops it in from scale
            // 0.001 in 0.2 s, and hiding shrinks it and deactivates it when the tween completes.
            if (!imgCheckBtn.gameObject.activeSelf)
            {
                imgCheckBtn.transform.localScale = Vector3.one * 0.001f;
                imgCheckBtn.gameObject.SetActive(true);
                imgCheckBtn.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InBack);
            }
        }
        else
        {
            if (imgCheckBtn.gameObject.activeSelf)
            {
                imgCheckBtn.transform.DOScale(Vector3.one * 0.001f, 0.2f).OnComplete(()=>
                {
                    imgCheckBtn.gameObject.SetActive(false);
                });
            }
        }
    }

    /// <summary>
    /// 通过order找到当前的皮球
    /// </summary>
    /// <param name="_order"></param>
    /// <returns></returns>
    LU_ball FindTheBallByOrder(int _order)
    {
        // Returns the first ball with the given order, or null if none matches.
        for(int i = 0; i < mBallList.Count; i++)
        {
            if (mBallList[i].nOrder == _order)
            {
                return mBallList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 播放提示音
    /// </summary>
    public void PlayTipSound()
    {
        // Stays silent after a pass or while the round-end voice plays. Otherwise it plays the
        // current round's instruction, with the strEN suffix choosing the language file.
        if (bLvPass)
            return;

        if (bPlayOtherTip)
            return;

        if (nLevel == 1)
        {
            SoundCtrl.PlaySound(ResManager.GetClip("lineupball_sound", "把这些皮球按照从小到大的顺序排列吧" + strEN), 1f);
        }
        else
        {
            SoundCtrl.PlaySound(ResManager.GetClip("lineupball_sound", "把这些皮球按照从大到小的顺序排列吧" + strEN), 1f);
        }
    }
    /// <summary>
    /// 根据类型创建一个小球
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public LU_ball CreateBall(int _type)
    {
        // The ball gets its own holder object under the scene; InitAwake then loads the type's
        // prefab and adds the collider that the drag raycasts hit.
        var _go = UguiMaker.newGameObject("ball" + _type, transform);
        var _ball = _go.AddComponent<LU_ball>();
        _ball.InitAwake(_type);
        return _ball;
    }

    /// <summary>
    /// 点击手指指示层
    /// </summary>
    /// <param name="_worldPos"></param>
    /// <param name="_localOffset"></param>
    public void GuideClick(Vector3 _worldPos, Vector3 _localOffset)
    {
        // The guide hand is created once and shared by GuideClick and GuideDrag. Setting it as
        // last sibling draws it above the balls.
        if(mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");
        mClickGuide.SetClickTipPos(_worldPos);
        mClickGuide.SetClickTipOffsetPos(_localOffset, 1f);
    }

    /// <summary>
    /// 拖拽手指指示层
    /// </summary>
    /// <param name="_pos1"></param>
    /// <param name="pos2"></param>
    void GuideDrag(Vector3 _pos1,Vector3 pos2)
    {
        if (mClickGuide == null)
        {
            mClickGuide = GuideHandCtl.Create(transform);
        }
        mClickGuide.transform.SetAsLastSibling();
        mClickGuide.GuideTipDrag(_pos1, pos2, -1,1f, "hand");
        mClickGuide.SetDragDate(new Vector3(0, -30, 0), 0.4f);
    }

    /// <summary>
    /// 不指示
    /// </summary>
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
            // Stops only the drag guide; MUpdate calls this whenever a ball is pressed.
            mClickGuide.StopDrag();
        }
    }
}
