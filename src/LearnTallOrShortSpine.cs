/*
 * Controls one animal character built from Spine SkeletonGraphic children: either a single "spine"
 * child, or front, back (with a separate hand skeleton) and side variants, with mSpine pointing at
 * the one being animated. setData wires up the variants and applies per-name tables for scale,
 * collider and shadow. SetSpineName must then fill spine_name before PlayIdle, PlayWalk, PlaySuc,
 * PlayErr or playShoot read it. The play methods clear the tracks and loop a clip on track 1, and
 * Complete callbacks bring the character back to an idle cycle that branches at random into idle
 * variants. moToEnd walks the character through waypoints and hands control back through a
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;


public class LearnTallOrShortSpine : MonoBehaviour
{
    //此处绑定预制体的名字决定使用那只动物
    public string prefab = string.Empty;
    //绑定预制体动作的名称
    string[] spine_name = new string[10];
    public static LearnTallOrShortSpine gSelect { get; set; }
    public LearnTallOrShortPlace mSpace { get; set; }
    /// <summary>
    /// The skeleton that the play methods drive; setData, showZheng, showbei, showce and playCast
    /// reassign it.
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    /// <summary>
    /// The hand layer for the back view; showbei plays it in step with mSpineb, and callbackshoot
    /// drives it too, so it must exist wherever those run.
    /// </summary>
    public SkeletonGraphic mSpinebHand { get; set; }



    public RectTransform mrtran { get; set; }

    /// <summary>
    /// The scale applied by setScale, kept so other code can read it.
    /// </summary>
    public Vector3 MEndScale { get; set; }



    public int mID { get; set; }



    /// <summary>
    /// Where the last moToEnd walk finished; setToDefPos returns the character there.
    /// </summary>
    Vector3 mDefPos { get; set; }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Needs a LearnFLGroup on the parent object, and passes it this prefab name and the current
    /// local position.
    /// </summary>
    public void setResult()
    {
        this.transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(this.prefab, this.transform.localPosition);
    }
    Image shadow { get; set; }
    /// <summary>
    /// The shadow is created once, sized and placed for the prefab name at that moment, and moved
    /// to the first sibling so it draws beneath the skeletons. Later calls only re-enable it, so a
    /// new prefab name keeps the old size and offset.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "learntallorshort_sprite", "shadow");
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = getShadowSize();
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }


    /// <summary>
    /// Names missing from the table, "bee" included, give a zero size.
    /// </summary>
    Vector2 getShadowSize()
    {
        Vector2 p = Vector2.zero;
        switch (this.prefab)
        {
            case "bird":
                p = new Vector2(839, 253);
                break;
            case "cat":
                p = new Vector2(1100, 378);
                break;
            case "dog":
                p = new Vector2(290, 80);
                break;
            case "bee":
                break;
            case "duck":
                p = new Vector2(290, 80);
                break;
            case "fox":
                p = new Vector2(869, 328);
                break;
            case "horse":
                p = new Vector2(311, 118);
                break;
            case "bruin":
                p = new Vector2(100, 48);
                break;
            case "goose":
                p = new Vector2(115, 50);
                break;
            case "pig":
                p = new Vector2(100, 55);
                break;
            case "pigeon":
                p = new Vector2(90, 50);
                break;
            case "rabbit":
                p = new Vector2(200, 80);
                break;
            case "swallow":
                p = new Vector2(290, 80);
                break;
            case "giraffe":
                p = new Vector2(200, 50);
                break;
            case "sheep":
                p = new Vector2(290, 80);
                break;
            case "elephant":
                p = new Vector2(290, 80);
                break;
            case "dogball":
                p = new Vector2(250, 50);
                break;
        }
        return p;
    }
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// The offset is relative to this object; names not listed, and "leopard", stay at (0, 20).
    /// </summary>
    Vector3 getShadowPos()
    {
        Vector3 pos = new Vector3(0, 20, 0);
        switch (this.prefab)
        {
            case "tiger":
                pos = new Vector3(0, 9, 0);
                break;
            case "bruin":
                pos = new Vector3(0, 9, 0);
                break;
            case "cow":
                pos = new Vector3(0, 9, 0);
                break;
            case "horse":
                pos = new Vector3(0, 100, 0);
                break;
            case "leopard":
                pos = new Vector3(0, 20, 0);
                break;
            case "owl":
                pos = new Vector3(0, 15, 0);
                break;
            case "pig":
                pos = new Vector3(0, 9, 0);
                break;
            case "pigeon":
                pos = new Vector3(0, 23, 0);
                break;
            case "dog":
                pos = new Vector3(-13, 50, 0);
                break;
            case "fox":
                pos = new Vector3(0, 68, 0);
                break;
            case "rabbit":
                pos = new Vector3(0, 0, 0);
                break;
            case "goose":
                pos = new Vector3(0, 17, 0);
                break;
        }
        return pos;
    }
    /// <summary>
    /// Works only after setBox has created the collider.
    /// </summary>
    public void closeBox()
    {
        this.mBox.enabled = false;
    }
    BoxCollider2D mBox { get; set; }
    /// <summary>
    /// The collider is added on first use and is re-enabled and resized on every call. Names not
    /// listed, such as lan_bg and lan_top, get a box 0 wide and 20 high at offset (0, 20).
    /// </summary>
    void setBox()
    {
        if (null == this.mBox)
        {
            this.mBox = this.gameObject.AddComponent<BoxCollider2D>();
        }
        this.mBox.enabled = true;
        Vector2 pos = new Vector2(0, 20);
        Vector2 size = new Vector2(0, 20);
        switch (this.prefab)
        {
            case "cat":
                pos = new Vector2(0, 365);
                size = new Vector2(400, 650);
                break;
            case "bruin":
                pos = new Vector2(0, 84);
                size = new Vector2(100, 154);
                break;
            case "bird":
                pos = new Vector2(0, 814);
                size = new Vector2(1001, 1477);
                break;
            case "horse":
                pos = new Vector2(0, 340);
                size = new Vector2(374, 510);
                break;
            case "pig":
                pos = new Vector2(0, 80);
                size = new Vector2(100, 150);
                break;
            case "duck":
                pos = new Vector2(0, 267);
                size = new Vector2(267, 455);
                break;
            case "pigeon":
                pos = new Vector2(0, 83);
                size = new Vector2(100, 150);
                break;
            case "dog":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 400);
                break;
            case "fox":
                pos = new Vector2(0, 814);
                size = new Vector2(1000, 1476);
                break;
            case "rabbit":
                pos = new Vector2(0, 254);
                size = new Vector2(350, 495);
                break;
            case "goose":
                pos = new Vector2(0, 96);
                size = new Vector2(100, 150);
                break;
            case "bee":
                pos = new Vector2(0, 300);
                size = new Vector2(400, 300);
                break;
            case "deer":
                pos = new Vector2(0, 260);
                size = new Vector2(200, 440);
                break;
            case "giraffe":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;
            case "elephant":
                pos = new Vector2(0, 250);
                size = new Vector2(200, 450);
                break;
            case "sheep":
                pos = new Vector2(0, 300);
                size = new Vector2(250, 550);
                break;
            case "dogball":
                pos = new Vector2(0, 227);
                size = new Vector2(200, 400);
                break;
        }
        this.mBox.offset = pos;
        this.mBox.size = size;
    }
    /// <summary>
    /// Unlisted names keep scale 1; "dog" shares 0.4 with "sheep", while "dog1" gets 0.5.
    /// </summary>
    float getScale()
    {
        float p = 1;
        switch (this.prefab)
        {
            case "cat":
                p = 0.3f;
                break;
            case "elephant":
                p = 0.6f;
                break;
            case "duck":
                p = 0.25f;
                break;
            case "giraffe":
                p = 0.8f;
                break;
            case "sheep":
            case "dog":
                p = 0.4f;
                break;
            case "rabbit":
                p = 0.35f;
                break;
            case "dog1":
                p = 0.5f;
                break;
        }
        return p;
    }
    /// <summary>
    /// The result becomes spine_name[5], the clip PlayWalk loops.
    /// </summary>
    string getRunAction()
    {
        string p = "animation";
        switch (this.prefab)
        {
            case "cat":
                p = "animation";
                break;
            case "dog":
                p = "Walk";
                break;
            case "rabbit":
                p = "Walk";
                break;
            case "deer":
                p = "Go";
                break;
            case "giraffe":
                p = "animation";
                break;
            case "elephant":
                p = "Go";
                break;
        }
        return p;
    }



    /// <summary>
    /// The result becomes spine_name[2], the second random idle clip.
    /// </summary>
    string getRandom2()
    {
        string p = "Idle_random1";
        switch (this.prefab)
        {
            case "cat":
                p = "Idle_random2";
                break;
            case "dog":
                p = "Idle_random2";
                break;
            case "rabbit":
                p = "Idle_random2";
                break;
            case "deer":
                p = "Idle_random";
                break;
            case "giraffe":
                p = "Idle_random";
                break;
            case "elephant":
                p = "Idle_random";
                break;
        }
        return p;
    }
    /// <summary>
    /// Only "z", "c" and "b" switch the view; any other string does nothing.
    /// </summary>
    public void setDic(string dic)
    {
        switch (dic)
        {
            case "z":
                this.showZheng();
                break;
            case "c":
                this.showce();
                break;
            case "b":
                this.showbei();
                break;
        }
    }

    /// <summary>
    /// Invoked once a moToEnd walk finishes; it may be null.
    /// </summary>
    System.Action moveEndCall { get; set; }
    float mSpeed { get; set; }

    /// <summary>
    /// Stops the running walk by name first, which works because the walk is also started by name,
    /// so a new route replaces the old one rather than running beside it. Speed is in units per
    /// step, with a 0.01 s wait between steps, and is 5 by default.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null, float _speed = 5)
    {
        StopCoroutine("TGoToNextNodle");
        mSpeed = _speed;
        moveEndCall = _moveEndCall;
        StartCoroutine("TGoToNextNodle", roadPoss);
    }

    IEnumerator TGoToNextNodle(List<Vector3> roadPoss)
    {
        // Switches to the side view and starts its walk clip before moving.
        this.playceWalk();
        for (int i = 0; i < roadPoss.Count; i++)
        {

            Vector3 startPos = this.transform.localPosition;
            Vector3 endPos = roadPoss[i];
            float speedcurr = mSpeed;
            LearnTallOrShortCtr.mTransform.PlayWalkSound();
            while (true)
            {
                // Steps a fixed distance toward the waypoint without snapping onto it. From (0,0)
                // to (0,12) at speed 5 it moves to (0,5), then to (0,10), and stops 2 short
                // because the remaining distance is now below the speed. The next waypoint starts
                // from that point.
                this.transform.localPosition += (endPos - this.transform.localPosition).normalized * speedcurr;
                // The loop ends only once the remaining distance drops under the speed, so the
                // walk needs a positive speed to end. A waypoint equal to the current position
                // ends at once, since the normalized zero vector is zero.
                if (speedcurr > Vector3.Distance(this.transform.localPosition, endPos))
                {
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        yield return new WaitForSeconds(0.01f);
        // Saved before turning to the front so that setToDefPos can return here; the callback runs
        // last, after the front idle has started.
        this.mDefPos = this.transform.localPosition;
        this.showZheng();
        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }





    public void setToDefPos()
    {
        this.transform.localPosition = this.mDefPos;
    }

    /// <summary>
    /// Tries "Walk", then "Go", then "animation" on the side skeleton and loops the first one found
    /// on track 1; if none exists, the current animation keeps playing.
    /// </summary>
    public void playceWalk()
    {
        this.showce();
        string key = "Walk";
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(key);
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, key, true);
        }
        else
        {
            key = "Go";
            ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(key);
            if (ani != null)
            {
                mSpine.AnimationState.ClearTracks();
                TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, key, true);
            }
            else
            {
                key = "animation";
                ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(key);
                if (ani != null)
                {
                    mSpine.AnimationState.ClearTracks();
                    TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, key, true);
                }
            }
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_prefab"></param>
    public void setData(string _prefab, int id)
    {

        // ishaveAB starts true when there is no front variant yet. On first setup, finding
        // "spine_z" clears it, so mSpine becomes the front skeleton; otherwise mSpine is taken
        // from the single "spine" child.
        bool ishaveAB = null == this.mSpinez;
        if (null == mSpine)
        {
            mrtran = this.GetComponent<RectTransform>();
            if (null != this.gameObject.transform.Find("spine_z"))
            {
                ishaveAB = false;
                this.mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }

            // A "spine_b" child is taken to come with a "spine_h" hand child; both of them, and
            // the side variant, start hidden so that only the front or single skeleton shows.
            if (null != this.gameObject.transform.Find("spine_b"))
            {
                this.mSpineb = this.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                this.mSpinebHand = this.gameObject.transform.Find("spine_h").gameObject.GetComponent<SkeletonGraphic>();
                this.mSpinebHand.gameObject.active = false;
                this.mSpineb.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c"))
            {
                this.mSpinec = this.gameObject.transform.Find("spine_c").gameObject.GetComponent<SkeletonGraphic>();
                this.mSpinec.gameObject.active = false;
            }
        }

        if (ishaveAB)
        {
            this.mSpine = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        }
        else
        {
            this.mSpine = this.mSpinez;
        }

        this.prefab = _prefab;
        this.mID = id;
        // A nonzero sort id for the name replaces the passed id: setData("sheep", 7) leaves mID at
        // 3, while "lan_bg" keeps the passed id.
        int ssid = GetSortID();
        if (ssid != 0)
        {
            this.mID = ssid;
        }
        // Scale, collider and shadow all read this.prefab, so they must run after it is set.
        this.setScale();
        this.setBox();
        this.showShadow();
    }


    /// <summary>
    /// Names not listed return 0, which setData treats as having no sort id.
    /// </summary>
    int GetSortID()
    {
        int a = 0;
        switch (this.prefab)
        {
            case "elephant":
                a = 2;
                break;
            case "duck":
                a = 6;
                break;
            case "giraffe":
                a = 1;
                break;
            case "sheep":
                a = 3;
                break;
            case "rabbit":
                a = 5;
                break;
            case "dog":
                a = 4;
                break;
        }
        return a;

    }

    //设置缩放大小


    void setScale()
    {
        this.MEndScale = Vector3.one * getScale();
        this.transform.localScale = this.MEndScale;
    }

    /// <summary>
    /// 设置动物的背面版本
    /// </summary>
    public void showbei()
    {
        // Requires the back, front, side and hand skeletons all to exist. The back body and the
        // hand loop "Shoot" together, and callbackshoot returns both to "Idle" after the first
        // loop.
        mSpine = mSpineb;
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        mSpinec.gameObject.active = false;
        this.mSpinebHand.gameObject.active = true;
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation("Shoot");
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            this.mSpinebHand.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, "Shoot", true);
            TrackEntry track2 = this.mSpinebHand.AnimationState.SetAnimation(1, "Shoot", true);
            track.Complete += callbackshoot;
        }
    }
    Vector3 markPos { get; set; }
    /// <summary>
    /// 设置动物的正常版本
    /// </summary>
    public void showZheng()
    {
        // The front skeleton is parked at x = 10000 while it is activated and given its idle clip;
        // TDelayShowZ then moves it back after 0.02 s and hides the other views.
        mSpine = mSpinez;
        markPos = mSpine.transform.localPosition;
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);
        mSpine.gameObject.active = true;
        this.closeHands();
        this.PlayIdle();
        StartCoroutine(TDelayShowZ());
    }
    void closeHands()
    {
        if (null != this.mSpinebHand)
        {
            this.mSpinebHand.gameObject.active = false;
        }
    }
    /// <summary>
    /// mSpine is read again after the wait, so switching the view within those 0.02 s moves the
    /// newly chosen skeleton to markPos instead. Idle restarts once the skeleton is back.
    /// </summary>
    IEnumerator TDelayShowZ()
    {
        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = markPos;
        mSpinec.gameObject.active = false;
        if (null != this.mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
        this.PlayIdle();
    }
    /// <summary>
    /// 设置动物的侧面版本
    /// </summary>
    public void showce()
    {
        // Shows the side skeleton and hides the front and back, but does not start a clip; callers
        // such as playceWalk set one.
        mSpine = mSpinec;
        mSpine.gameObject.active = true;
        mSpinez.gameObject.active = false;
        if (null != this.mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
    }



    /// <summary>
    /// 设置spine的动画的名称
    /// </summary>
    public void SetSpineName()
    {
        // Uses the non-face name set, with the random idle and walk slots chosen per prefab.
        this.isHasFace(false);
    }

    /// <summary>
    /// 是否带有脸
    /// </summary>
    private void isHasFace(bool hasface = true)
    {
        if (hasface)
        {
            this.spine_name[0] = "face_idle";
            this.spine_name[1] = "face_idle_random1";
            this.spine_name[2] = "face_idle_random2";
            this.spine_name[3] = "face_sayyes";
            this.spine_name[4] = "face_sayno";
            this.spine_name[5] = "face_walk";
            this.spine_name[6] = "Pat";
            this.spine_name[7] = "Pat2";
            this.spine_name[8] = "Game";
            this.spine_name[9] = "Run";
        }
        else
        {
            this.spine_name[0] = "Idle";
            this.spine_name[1] = "Idle_random1";
            this.spine_name[2] = getRandom2();
            this.spine_name[3] = "Succeed";
            this.spine_name[4] = "Defeated";
            this.spine_name[5] = getRunAction();
            this.spine_name[6] = "Pat";
            this.spine_name[7] = "Pat2";
            this.spine_name[8] = "Game";
            this.spine_name[9] = "Run";
        }
    }
    /// <summary>
    /// 播放施法
    /// </summary>
    public void playCast()
    {
        // Falls back to the "spine" child if setData has not set mSpine. Loops "Cast" and returns
        // to idle after the first loop through callbackCast.
        if (null == mSpine)
        {
            mSpine = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        }
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation("Cast");
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, "Cast", true);
            track.Complete += callbackCast;
        }
    }
    //施法的回调函数
    void callbackCast(AnimationState state, int trackIndex, int loopCount)
    {
        // On a looping track, Complete fires at the end of every pass and loopCount counts the
        // passes, so checking for 1 reacts only to the first pass.
        if (loopCount == 1)
        {
            this.PlayIdle();
        }
    }



    /// <summary>
    /// 玩家的攻击动作
    /// </summary>
    public void playShoot()
    {
        // Loops spine_name[6] ("Pat" after SetSpineName) and hands off to the shoot callback,
        // which also resets the hand skeleton.
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[6]);
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[6], true);
            track.Complete += callbackshoot;
        }
    }


    //玩家开枪后的回调函数
    void callbackshoot(AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {

            // Resets the body and the hand to the literal "Idle" clip rather than spine_name[0],
            // and without the idle callback, so the random idle cycle does not resume from here.
            this.mSpine.AnimationState.ClearTracks();
            mSpinebHand.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, "Idle", true);
            TrackEntry track2 = this.mSpinebHand.AnimationState.SetAnimation(1, "Idle", true);
        }
    }

    /// <summary>
    /// 播放走路
    /// </summary>
    public void PlayWalk()
    {
        // Loops the per-prefab walk clip from spine_name[5] if the current skeleton has it;
        // otherwise nothing changes.
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[5]);
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[5], true);
        }
    }
    /// <summary>
    /// 播放赢得iadong
    /// </summary>
    public void PlaySuc()
    {
        // Hides the back hand first; the success clip plays one pass, and callbackIdleSuc then
        // restarts idle.
        closeHands();
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[3]);
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[3], true);
            track.Complete += callbackIdleSuc;
        }
    }

    /// <summary>
    /// 播放输得动画
    /// </summary>
    public void PlayErr()
    {
        // Works like PlaySuc, with the failure clip and callbackIdleErr.
        closeHands();
        Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(this.spine_name[4]);
        if (ani != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[4], true);
            track.Complete += callbackIdleErr;
        }
    }


    /// <summary>
    /// Sets spine_name[0] without first looking it up, so it needs SetSpineName to have run and the
    /// clip to exist on the current skeleton.
    /// </summary>
    public void PlayIdle()
    {


        mSpine.AnimationState.ClearTracks();
        TrackEntry track = this.mSpine.AnimationState.SetAnimation(1, this.spine_name[0], true);
        track.Complete += callbackIdle0;
    }

    void callbackIdle0(AnimationState state, int trackIndex, int loopCount)
    {
        // After the second idle pass, picks a variant 50/50: Random.Range(0, 1000) returns 0 to
        // 999, and 500 of those are even.
        if (loopCount == 2)
        {
            string key = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                key = this.spine_name[1];


                Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(key);
                if (ani != null)
                {
                    // SetAnimation on the same track replaces the idle entry, so callbackIdle0
                    // stops firing until PlayIdle subscribes a new one.
                    TrackEntry track1 = this.mSpine.AnimationState.SetAnimation(1, key, true);
                    track1.Complete += callbackIdle1;
                }
                else
                {
                    // A missing variant restarts plain idle, which resets the pass count.
                    this.PlayIdle();
                }

            }
            else
            {
                key = this.spine_name[2];

                Animation ani = this.mSpine.AnimationState.Data.skeletonData.FindAnimation(key);
                if (ani != null)
                {
                    TrackEntry track2 = this.mSpine.AnimationState.SetAnimation(1, key, true);
                    track2.Complete += callbackIdle2;
                }
                else
                {
                    this.PlayIdle();
                }
            }
        }
    }




    /// <summary>
    /// Returns to idle when the variant completes, closing the cycle of idle, variant and idle
    /// again.
    /// </summary>
    void callbackIdle1(AnimationState state, int trackIndex, int loopCount)
    {
        this.PlayIdle();

    }

    void callbackIdle2(AnimationState state, int trackIndex, int loopCount)
    {
        this.PlayIdle();
    }
    /// <summary>
    /// 胜利后的回调函数
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="loopCount"></param>
    void callbackIdleSuc(AnimationState state, int trackIndex, int loopCount)
    {
        // Fires after the first full pass of the success clip.
        if (loopCount == 1)
        {
            this.PlayIdle();
        }
    }
    /// <summary>
    /// 进得后的回调函数
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="loopCount"></param>
    void callbackIdleErr(AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            this.PlayIdle();
        }
    }
}
