/*
 * Runs the day/night matching round: the player drags a sun tag and a moon tag onto two picture
 * stations, then presses a button to check. Begin builds the scene once, shuffles the five picture
 * ids and loads the first question. Update handles press, drag and drop using mouse ray hits and
 * one occupied flag per station. OnClkOK waits 0.5 s, then InOnClkOK scores the placement. A
 * correct answer runs TNext, which either ends the game after the fifth question, or slides the
 * stations out, loads the next question with FlushQuestion and slides everything back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DayAndNightTestCtl : MonoBehaviour {
    public RectTransform mRtran;
    /// <summary>
    /// The tag being dragged: set on press, followed while the button is held, cleared on release.
    /// </summary>
    public RectTransform mRtranSelect;

    public RawImage mBg;
    public Button mBtn;

    public Image mSun;
    public Image mNight;
    public DayAndNightTestStation mLeft;
    public DayAndNightTestStation mRight;

    public ParticleSystem mEffectStar;


    public List<int> mdata_ques;    //关卡2一共有5道题，里面存储的是每道题对应的id。比如关卡2第一道题的素材id在这里就是4
    public int mdata_index;         //当前是第几道题。在关卡2一共有5道题，每答对一道加1，这个变量记录的是当前是第几道题。

    /// <summary>
    /// True while a tag sits in that station. A tag can't be dropped on a filled station, lifting
    /// one off the station's spot clears the flag, and a correct answer needs both flags.
    /// </summary>
    public bool isSelectLeft;
    public bool isSelectRight;

    public Vector3[] mResetPos = new Vector3[]{ 
        new Vector3(-200,-303),     //白天或者黑夜的精灵状态在初始化位置
        new Vector3(200,-303),      //两个白天黑夜的精灵
    };

    public void Init() {
        
    }

    public void Begin() {

        // Builds the scene only on the first Begin; later calls reuse it and just reshuffle and
        // restart the questions.
        if (null == mRtran) {
            mRtran = GetComponent<RectTransform>();
            
            mBg = UguiMaker.newRawImage("mBg",transform,"dayandnight_texture","bg_test");
            //拿捏得死死得，屏幕越宽这张图越小，屏幕越窄这张图越大，但无论什么时候都能扩展充满屏幕
            mBg.rectTransform.sizeDelta = new Vector2(1734, 800);
            //相机视角与屏幕不吻合，导致图并不能撑满屏幕，所以直接放大一点
            mBg.transform.localScale = new Vector3(1.25f,1.25f,1);

            mBtn = UguiMaker.newButton("mBtn",transform, "dayandnight_sprite", "btn_up");
            mBtn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 100, -390);
            mBtn.image.rectTransform.pivot = new Vector2(0.5f, 0);
            mBtn.transition = Selectable.Transition.None;
            mBtn.onClick.AddListener(OnClkOK);

            mLeft = UguiMaker.newGameObject("mLeft", transform).AddComponent<DayAndNightTestStation>();
            mRight = UguiMaker.newGameObject("mRight", transform).AddComponent<DayAndNightTestStation>();
            // Id 0 only gives the stations a picture; FlushQuestion below re-inits them with the
            // real times and id. Init names each tag backing "left" or "right", which the drop
            // check matches.
            mLeft.Init("left", "day", 0);
            mRight.Init("right", "night", 0);
            mLeft.mRtran.anchoredPosition = new Vector2(-300, 76);
            mRight.mRtran.anchoredPosition = new Vector2(300, 76);

            mSun = UguiMaker.newImage("mSun", transform, "dayandnight_sprite", "tag_sun");
            mNight = UguiMaker.newImage("mNight", transform, "dayandnight_sprite", "tag_moon");
            // Colliders let the mouse ray hits find the tags; Update picks them out by these
            // object names.
            mSun.gameObject.AddComponent<BoxCollider>().size = new Vector3(176,165);
            mNight.gameObject.AddComponent<BoxCollider>().size = new Vector3(176,165);

            mSun.rectTransform.anchoredPosition3D = mResetPos[0];
            mNight.rectTransform.anchoredPosition3D = mResetPos[1];
        }

        //生成一个（0，1，2，3，4）的随机array
        mdata_ques = Common.BreakRank<int>(new List<int>() { 0, 1, 2, 3, 4 });
        // Starts at -1 because FlushQuestion increments before reading, so the first question uses
        // mdata_ques[0].
        mdata_index = -1;    //mdata_index从0开始的
        FlushQuestion();

        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("关卡二规则" + ApkInfo.GetTipsLastName());
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {     //在这个移动类游戏，点一下算一次事件
            mRtranSelect = null;
            foreach (var hit in Common.getMouseRayHits()) {
                if (hit.collider.gameObject.name.Equals("mSun")) {
                    mRtranSelect = mSun.rectTransform;
                    break;
                }
                if (hit.collider.gameObject.name.Equals("mNight")) {
                    mRtranSelect = mNight.rectTransform;
                    break;
                }
            }

            if (null != mRtranSelect) {
                DayAndNightCtl.instance.mSound.PlayShort("select0");
                // Checked before SetParent. While the tag sits in a station, its
                // anchoredPosition3D is relative to that station, as GetTagPos is. A distance
                // under 50 therefore means the tag is being lifted off that station, which frees
                // it.
                if (50 > Vector3.Distance(mLeft.GetTagPos(), mRtranSelect.anchoredPosition3D)) {
                    isSelectLeft = false;
                }
                if (50 > Vector3.Distance(mRight.GetTagPos(), mRtranSelect.anchoredPosition3D)) {
                    isSelectRight = false;
                }
                mRtranSelect.SetParent(transform);
                // As the last sibling, the tag draws above the stations while it is dragged.
                mRtranSelect.SetAsLastSibling();
            }
        }

        if (Input.GetMouseButton(0) && null != mRtranSelect) {  //按住鼠标，追踪素材

            mRtranSelect.anchoredPosition3D = Common.getMouseLocalPos(transform);
            
        } else if (Input.GetMouseButtonUp(0) && null != mRtranSelect) {     //选中可拖拽素材时，松手会判断素材放在驾驶舱和不放在驾驶舱的情况

            int isInStation = 0;
            foreach (var hit in Common.getMouseRayHits()) {         //如果选择放到某一个驾驶舱里，执行下面的放置代码

                // A station accepts the tag only when it is free. SetParent keeps the world
                // position, then TMoveTag glides the tag to the station's tag spot and shrinks it
                // to half size.
                if (!isSelectLeft && hit.collider.gameObject.name.Equals("left")) {
                    isInStation = 1;
                    isSelectLeft = true;
                    mRtranSelect.SetParent(mLeft.transform);        //设置它的父类，这个精灵仍然移动到这个父类上去
                    StartCoroutine(TMoveTag(mRtranSelect, mLeft.GetTagPos(), new Vector3(0.5f, 0.5f, 1)));
                    mLeft.PlayScale();
                    DayAndNightCtl.instance.mSound.PlayShort("开关切换驾驶舱1");
                    break;
                } else if (!isSelectRight && hit.collider.gameObject.name.Equals("right")) {
                    isInStation = 2;
                    isSelectRight = true;
                    mRtranSelect.SetParent(mRight.transform);
                    StartCoroutine(TMoveTag(mRtranSelect, mRight.GetTagPos(), new Vector3(0.5f, 0.5f, 1)));
                    mRight.PlayScale();
                    DayAndNightCtl.instance.mSound.PlayShort("开关切换驾驶舱1");
                    break;
                }
            }

            //如果是白天和黑夜的精灵不是放在了左驾驶舱或右驾驶舱里，会直接返回原来的位置
            if (isInStation == 0 && mRtranSelect == mSun.rectTransform) {
                DayAndNightCtl.instance.mSound.PlayShort("move_reset");
                StartCoroutine(TMoveTag(mRtranSelect, mResetPos[0], Vector3.one));
            } else if (isInStation == 0 && mRtranSelect == mNight.rectTransform) {
                DayAndNightCtl.instance.mSound.PlayShort("move_reset");
                StartCoroutine(TMoveTag(mRtranSelect, mResetPos[1], Vector3.one));
            }

            mRtranSelect = null;
        }
    }

    public void FlushQuestion() {       //第一步是白天的或黑夜的驾驶舱，要记录这道题选择没选择过这短期变量。

        isSelectLeft = false;   //每一道新题的左右都是false
        isSelectRight = false;

        mdata_index++;      //改变index读取接下来的数据
        mBtn.enabled = true;
        mBtn.image.sprite = ResManager.GetSprite("dayandnight_sprite", "btn_up");
        mBtn.image.SetNativeSize();

        if (Random.Range(0, 1000) % 2 == 0) {     //随机出来得值如果是正好是偶数0，那么就左边的转化为白天（day）
            // Both stations show the same picture id in opposite times. mdata_index must stay at
            // most 4; TNext only calls this before the fifth question.
            mLeft.Init("left", "day", mdata_ques[mdata_index]);     //这里面的day/night要与驾驶舱的精灵匹配，素材的id需要跟png的后缀匹配
            mRight.Init("right", "night", mdata_ques[mdata_index]);
        } else {         //如果随机数是单数1：左右交换
            mLeft.Init("left", "night", mdata_ques[mdata_index]);
            mRight.Init("right", "day", mdata_ques[mdata_index]);
        }
    }


    public void OnClkOK() {             //这道题的答题逻辑是：1判断白天的或黑夜的驾驶舱里，有没有白天的素材和黑夜的素材。2判断是否放在了两个驾驶舱
        mBtn.enabled = false;
        mBtn.image.sprite = ResManager.GetSprite("dayandnight_sprite", "btn_down");
        mBtn.image.SetNativeSize();     //当看到精灵状态变成btn_down，且素材不动了的就代表到下面判断的逻辑了

        // Invoke finds InOnClkOK by name, so a rename must be made in this string as well.
        Invoke("InOnClkOK", 0.5f);      //延时判断，0.5秒后执行InOnClkOK
        DayAndNightCtl.instance.mSound.PlayShort("button_down");
    }

    public void InOnClkOK() {   //判断放置的精灵和盛放的容器是对的不

        bool isRight = true;    //先true，有任何一处不能配对就false

        if (mLeft.mTime.Equals("day")) {        //左边是白天的驾驶舱，右边是黑夜的驾驶舱
            // Example: left is day and the moon tag was dropped there. After TMoveTag its position
            // equals mLeft.GetTagPos(), the distance is 0 < 50, so the left station shakes and the
            // answer fails. A tag in the other station is about 257 units away and doesn't match.
            if (50 > Vector3.Distance(mLeft.GetTagPos(), mNight.rectTransform.anchoredPosition3D)) {
                mLeft.Shake();
                isRight = false;    //白天的驾驶舱里放了黑夜的精灵，所以必须false
            }
            if (50 > Vector3.Distance(mRight.GetTagPos(), mSun.rectTransform.anchoredPosition3D)) {
                mRight.Shake();
                isRight = false;    //黑夜的驾驶舱里放了白天的精灵，所以必须false
            }
        } else {        //左边是黑夜的驾驶舱，右边是白天的驾驶舱
            if (50 > Vector3.Distance(mLeft.GetTagPos(), mSun.rectTransform.anchoredPosition3D)) {
                mLeft.Shake();
                isRight = false;    //黑夜的驾驶舱里放了白天的精灵，所以必须false
            }
            if (50 > Vector3.Distance(mRight.GetTagPos(), mNight.rectTransform.anchoredPosition3D)) {
                mRight.Shake();
                isRight = false;    //白天的驾驶舱里放了黑夜的精灵，所以必须false
            }
        }

        // The mismatch checks alone would pass with empty stations. Requiring both flags means
        // both tags are placed, and with no mismatch each then sits in its matching station.
        if (!isSelectLeft || !isSelectRight) {  //有没有选择精灵的可能性，false
            isRight = false;
        }

        if (isRight) {          //如果答对
            // Started by name; the button stays disabled until FlushQuestion re-enables it for the
            // next question.
            StartCoroutine("TNext");
            GlobalParam.AddQuesCorrect();   //全局正确数值+1
        } else {            //如果答错，会播提示音，全局错误数值+1
            DayAndNightCtl.instance.mSound.PlayTipDefaultAb("不对哦你再仔细看看" + (Random.Range(0, 1000) % 2).ToString() + ApkInfo.GetTipsLastName());
            mBtn.image.sprite = ResManager.GetSprite("dayandnight_sprite", "btn_up");
            mBtn.image.SetNativeSize();
            mBtn.enabled = true;
            DayAndNightCtl.instance.mSound.PlayShort("button_up");
            DayAndNightCtl.instance.mSound.PlayShort("错误");

            // Each wrong press counts one error, and the button is restored for another try.
            GlobalParam.AddQuesError();
        }
    }

    public void Reset() {       //素材返回初始位置，并且缩放1倍，重置父层，也就是从某个驾驶舱的子类变回UI的子类
        mSun.transform.SetParent(transform);
        mNight.transform.SetParent(transform);
        mSun.rectTransform.anchoredPosition = mResetPos[0];
        mNight.rectTransform.anchoredPosition = mResetPos[1];
        mSun.transform.localScale = Vector3.one;
        mNight.transform.localScale = Vector3.one;
    }

    IEnumerator TMoveTag(RectTransform tag, Vector3 endpos, Vector3 endScale) {
        //动画类型1：直线移动驾驶舱的素材到驾驶舱中间

        var box = tag.gameObject.GetComponent<BoxCollider>();
        // The collider stays off during the animation so the tag can't be grabbed mid-move.
        if (null != box) {
            box.enabled = false;    //关闭BoxCollider，事件探测器（驾驶舱素材 - 动画表现 - 动画结束后打开）
        }
        float speed = 40;
        while (true) {
            // Moves a fixed 40 units per step toward endpos. Example: from 130 away it steps to
            // 90, then 50, then 10; 10 is under 40, so the loop stops and the next line snaps. If
            // the tag is already at endpos, normalized gives zero, so it stops after one wait.
            tag.anchoredPosition3D += (endpos - tag.anchoredPosition3D).normalized * speed;
            yield return new WaitForSeconds(0.01f);
            if (Vector3.Distance(tag.anchoredPosition3D, endpos) < speed) {
                break;
            }
        }
        tag.anchoredPosition3D = endpos;

        //动画类型2：当素材的x轴大小和endscale值不一样，播放一个放大放小动画
        if (Mathf.Abs(tag.transform.localScale.x - endScale.x) > 0.1f) {
            // Only a real scale change animates: dropping into a station goes from 1 to 0.5, and
            // returning home goes from about 0.5 back to 1. p runs 0 to 0.9 in 0.15 steps, then
            // the scale snaps.
            Vector3 scale0 = tag.transform.localScale;
            for (float p = 0; p < 1; p += 0.15f) {
                tag.transform.localScale = Vector3.Lerp(scale0, endScale, p);
                yield return new WaitForSeconds(0.01f);
            }
            tag.transform.localScale = endScale;
        }

        if (null != box) {
            box.enabled = true;     //启用BoxCollider，事件探测器（驾驶舱素材 - 动画结束 - 动画播完了一次性开启）
        }
    }
    
    //答对后的表现，并切换到下一题
    IEnumerator TNext() {

        if (null == mEffectStar) {
            // Loaded once and kept under the button for later correct answers.
            mEffectStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mEffectStar.gameObject,mBtn.transform, "effect_start1", new Vector3(0, 10, 0));
        }
        mEffectStar.Play();
        DayAndNightCtl.instance.mSound.PlayShort("gameover_show");
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb((mLeft.mTime.Equals("day")?"白天":"黑夜") + ApkInfo.GetTipsLastName());
        mLeft.PlayScaleTip();   

        yield return new WaitForSeconds(1);
        // Announces the opposite of the left station's time, which is always the right station's,
        // since FlushQuestion gives them opposite times.
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb((mLeft.mTime.Equals("night") ? "白天" : "黑夜") + ApkInfo.GetTipsLastName());
        mRight.PlayScaleTip();

        yield return new WaitForSeconds(1);

        // Index 4 is the fifth and last question.
        if (mdata_index == 4) {
            TopTitleCtl.instance.AddStar();
            GameOverCtl.GetInstance().Show(2, DayAndNightCtl.instance.Reset);   //特效还没消失就结束了
        } else {
            #region 拉出去，拉回来
            DayAndNightCtl.instance.mSound.PlayShort("素材出去通用");
            // Tags still parented to the stations slide out with them.
            var pos_l0 = mLeft.mRtran.anchoredPosition3D;
            var pos_r0 = mRight.mRtran.anchoredPosition3D;
            var pos_l1 = pos_l0 + new Vector3(-800, 0, 0);
            var pos_r1 = pos_r0 + new Vector3(800, 0, 0);
            var pos_b0 = mBtn.image.rectTransform.anchoredPosition3D;
            var pos_b1 = pos_b0 + new Vector3(0, -300, 0);
            var pos_sun1 = mResetPos[0] + new Vector3(0, -300, 0);
            var pos_night1 = mResetPos[1] + new Vector3(0, -300, 0);

            for (float i = 0; i < 1; i += 0.05f) {
                // p = 1 − cos(π/2·i) is an ease-in: at i = 0.5, p ≈ 0.29, so the slide starts slow
                // and speeds up. The stations move 800 out to each side and the button 300 down.
                float p = Mathf.Sin(Mathf.PI / 2 * i - Mathf.PI / 2) + 1;
                mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos_l0, pos_l1, p);
                mRight.mRtran.anchoredPosition3D = Vector3.Lerp(pos_r0, pos_r1, p);
                mBtn.image.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_b0, pos_b1, p);
                yield return new WaitForSeconds(0.01f);
            }
            mLeft.mRtran.anchoredPosition3D = pos_l1;
            mRight.mRtran.anchoredPosition3D = pos_r1;
            mBtn.image.rectTransform.anchoredPosition3D = pos_b1;
            // New pictures load while the stations are off screen.
            FlushQuestion();

            // The tags return to this object at full size, starting 300 below their home spots so
            // they rise with the stations.
            mSun.transform.SetParent(this.transform);
            mNight.transform.SetParent(this.transform);
            mSun.rectTransform.anchoredPosition3D = pos_sun1;
            mNight.rectTransform.anchoredPosition3D = pos_night1;
            mSun.transform.localScale = Vector3.one;
            mNight.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(1);

            DayAndNightCtl.instance.mSound.PlayShort("素材出现通用音效");
            // Uses the same curve with i counting down, so everything returns fast at first and
            // settles slowly; the snap afterwards sets the exact home positions.
            for (float i = 1; i > 0; i -= 0.05f) {
                float p = Mathf.Sin(Mathf.PI / 2 * i - Mathf.PI / 2) + 1;
                mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos_l0, pos_l1, p);
                mRight.mRtran.anchoredPosition3D = Vector3.Lerp(pos_r0, pos_r1, p);
                mBtn.image.rectTransform.anchoredPosition3D = Vector3.Lerp(pos_b0, pos_b1, p);
                mSun.rectTransform.anchoredPosition3D = Vector3.Lerp(mResetPos[0], pos_sun1, p);
                mNight.rectTransform.anchoredPosition3D = Vector3.Lerp(mResetPos[1], pos_night1, p);
                yield return new WaitForSeconds(0.01f);
            }
            mLeft.mRtran.anchoredPosition3D = pos_l0;
            mRight.mRtran.anchoredPosition3D = pos_r0;
            mBtn.image.rectTransform.anchoredPosition3D = pos_b0;
            mSun.rectTransform.anchoredPosition3D = mResetPos[0];
            mNight.rectTransform.anchoredPosition3D = mResetPos[1];
            #endregion
        }
    }
}
