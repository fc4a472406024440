/*
 * Drives one Spine-animated character with several `SkeletonGraphic` variants: front, back, three
 * colour variants and a default named "spine". `setData` finds the variants once, and `showZheng`,
 * `showbei` and `showce` switch which one `mSpine` refers to. The play methods that read
 * `spine_name` need `SetSpineName` to run first. Each play method clears the tracks and loops one
 * animation on track 1, and Complete callbacks chain an animation back to idle. `IntoHouse` and
 * `moToEnd` move the object along points in coroutines and invoke the stored `moveEndCall` when
 * they finish.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.UI;
using DG;
using DG.Tweening;

using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

public class AddAndSubSpine : MonoBehaviour
{
    /// <summary>
    /// Key for the switch tables that choose shadow size and position, collider, scale and action
    /// names; `setData` replaces it.
    /// </summary>
    public string prefab = string.Empty;
    public float scale = 100f;
    public float angle = 180f;
    public Vector3 offsetPack = new Vector3(-4f, 111f, 0f);
    public Vector3 offsetluobo = new Vector3(5f, -80f, 0f);
    public bool isbone = true;
    /// <summary>
    /// Index of the next path point for `TGoToNextNodle`, which `stopMove` and `continueMove` use
    /// to resume.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Local units moved per step while walking a path.
    /// </summary>
    private float speedcurr = 5f;
    /// <summary>
    /// Entries stay null until `SetSpineName` fills indices 0 to 7; indices 8 to 11 are never set
    /// here.
    /// </summary>
    private string[] spine_name = new string[12];

    public static AddAndSubSpine gSelect { get; set; }
    public SkeletonGraphic mSpine { get; set; }
    public SkeletonGraphic mSpinez { get; set; }
    public SkeletonGraphic mSpineb { get; set; }
    public SkeletonGraphic mSpinec { get; set; }
    public SkeletonGraphic mSpinec1 { get; set; }
    public SkeletonGraphic mSpinec2 { get; set; }
    public RectTransform mrtran { get; set; }
    public Vector3 MEndScale { get; set; }
    public int mID { get; set; }
    private Vector3 mDefPos { get; set; }

    void Start()
    {
        
    }

    private Bone bone { get; set; }

    void LateUpdate()
    {
        if (bone != null)
        {
            Vector3 poslocal = new Vector3(bone.WorldX, bone.WorldY, 0f);
        }
    }

    public void setResult()
    {
      
            // Requires the parent to carry a `LearnFLGroup`, which receives this character's
            // prefab key and local position.
            this.transform.parent.gameObject.GetComponent<LearnFLGroup>().setResult(prefab, this.transform.localPosition);

    }
  

    protected UnityEngine.UI.Image shadow { get; set; }

    /// <summary>
    /// Creates the shadow on the first call and only re-enables it afterwards. `SetAsFirstSibling`
    /// makes UGUI draw it before, and so behind, the other children.
    /// </summary>
    private void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "monkeylearntime_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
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
    /// Unlisted prefabs and "bee" keep the default 570 by 80 size.
    /// </summary>
    private Vector2 getShadowSize()
    {
        Vector2 vec = new Vector2(570f, 80f);
        switch (prefab)
        {
            case "bird":
                vec = new Vector2(839f, 253f);
                break;
            case "cat":
                vec = new Vector2(1100f, 378f);
                break;
            case "dog":
                vec = new Vector2(290f, 80f);

                break;
            case "bee":
                break;
            case "duck":
                vec = new Vector2(290f, 80f);
                break;
            case "fox":
                vec = new Vector2(869f, 328f);
                break;
            case "horse":
                vec = new Vector2(311f, 118f);
                break;
            case "bruin":
                vec = new Vector2(100f, 48f);
                break;
            case "goose":
                vec = new Vector2(115f, 50f);
                break;
            case "pig":
                vec = new Vector2(100f, 55f);
                break;
            case "pigeon":
                vec = new Vector2(90f, 50f);
                break;
            case "rabbit":
                vec = new Vector2(60f, 26f);
                break;
            case "swallow":
                vec = new Vector2(290f, 80f);
                break;
            case "monkey_1":
                vec = new Vector2(400f, 70f);
                break;
            case "monkey_2":
                vec = new Vector2(150f, 50f);
                break;
            case "monkey_3":
                vec = new Vector2(400f, 80f);
                break;
            case "monkey_4":
                vec = new Vector2(400f, 70f);
                break;
             
        }
        return vec;
    }

    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Unlisted prefabs keep the default offset of 20 units up.
    /// </summary>
    private Vector3 getShadowPos()
    {
        Vector3 pos = new Vector3(0f, 20f, 0f);
        switch (prefab)
        {
            case "tiger":
                pos = new Vector3(0f, 9f, 0f);
                break;
            case "bruin":
                pos = new Vector3(0f, 9f, 0f);
                break;
            case "cow":
                pos = new Vector3(0f, 9f, 0f);
                break;
            case "horse":
                pos = new Vector3(0f, 100f, 0f);
                break;
            case "leopard":
                pos = new Vector3(0f, 20f, 0f);
                break;
            case "owl":
                pos = new Vector3(0f, 15f, 0f);
                break;
            case "pig":
                pos = new Vector3(0f, 9f, 0f);
                break;
            case "pigeon":
                pos = new Vector3(0f, 23f, 0f);
                break;
            case "dog":
                pos = new Vector3(-13f, 50f, 0f);
                break;
            case "fox":
                pos = new Vector3(0f, 68f, 0f);
                break;
            case "rabbit":
                pos = new Vector3(2f, 26f, 0f);
                break;
            case "goose":
                pos = new Vector3(0f, 17f, 0f);
                break;
        }
        return pos;
    }

    /// <summary>
    /// Works only after `setBox` has created `mBox`; before that, `mBox` is null.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }

    private BoxCollider2D mBox { get; set; }

    /// <summary>
    /// Adds a new collider on every call. Offset and size are in local units, and unlisted prefabs
    /// get a 0 by 20 box centred 20 units up.
    /// </summary>
    private void setBox()
    {
        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        Vector2 center = new Vector2(0f, 20f);
        Vector2 size = new Vector2(0f, 20f);
        switch (prefab)
        {
            case "cat":
                center = new Vector2(0f, 365f);
                size = new Vector2(400f, 650f);
                break;
            case "bruin":
                center = new Vector2(0f, 84f);
                size = new Vector2(100f, 154f);
                break;
            case "bird":
                center = new Vector2(0f, 814f);
                size = new Vector2(1001f, 1477f);
                break;
            case "horse":
                center = new Vector2(0f, 340f);
                size = new Vector2(374f, 510f);
                break;
            case "pig":
                center = new Vector2(0f, 80f);
                size = new Vector2(100f, 150f);
                break;
            case "duck":
                center = new Vector2(0f, 267f);
                size = new Vector2(267f, 455f);
                break;
            case "pigeon":
                center = new Vector2(0f, 83f);
                size = new Vector2(100f, 150f);
                break;
            case "dog":
                center = new Vector2(0f, 250f);
                size = new Vector2(200f, 400f);
                break;
            case "fox":
                center = new Vector2(0f, 814f);
                size = new Vector2(1000f, 1476f);
                break;
            case "rabbit":
                center = new Vector2(0f, 570f);
                size = new Vector2(350f, 1000f);
                break;
            case "goose":
                center = new Vector2(0f, 96f);
                size = new Vector2(100f, 150f);
                break;
            case "bee":
                center = new Vector2(0f, 300f);
                size = new Vector2(400f, 300);
                break;
            case "deer":
                center = new Vector2(0f, 260f);
                size = new Vector2(200f, 440f);
                break;
            case "giraffe":
                center = new Vector2(0f, 250f);
                size = new Vector2(200f, 450f);
                break;
            case "elephant":
                center = new Vector2(0f, 250f);
                size = new Vector2(200f, 450f);
                break;

        }
        mBox.offset = center;
        mBox.size = size;
    }

    /// <summary>
    /// Gives 1 for unlisted prefabs and a smaller factor for the larger skeletons listed.
    /// </summary>
    private float getScale()
    {
        float f = 1f;
        switch (prefab)
        {
            case "cat":
                f = 0.3f; 
                break;
            case "rabbit":
                f = 0.25f;
                break;
            case "dog":
            case "deer":
            case "giraffe":
            case "elephant":
                f = 0.5f;
                break; 
               

        }
        return f;
    }

    private string getRunAction()
    {
        string action = "animation";
        switch (prefab)
        {
            case "cat":
                action = "animation";
                break;
            case "dog":
                action = "Walk";
                break;
            case "rabbit":
                action = "Walk";
                break;
            case "deer":
                action = "Go";
                break;
            case "giraffe":
                action = "animation";
                break;
            case "elephant":
                action = "Go";
                break;
        }
        return action;
    }


    /// <summary>
    /// Chooses the random-idle animation name by prefab, with "Idle_random1" as the fallback.
    /// </summary>
    private string getRandom2()
    {
        string action = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                action = "Idle_random2";
                break;
            case "dog":
                action = "Idle_random2";
                break;
            case "rabbit":
                action = "Idle_random2";
                break;
            case "deer":
                action = "Idle_random";
                break;
            case "giraffe":
                action = "Idle_random";
                break; 
            case "elephant":
                action = "Idle_random";
                break;
          


        }
        return action;
    }

 

    public void IntoHouse(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        // Started by string name, which lets it be stopped by name.
        StartCoroutine("TIntoHouse", roadPoss);
    }

    /// <summary>
    /// Runs in two legs of 50 steps each, with t advancing 0.02 per step. The first leg goes from
    /// `roadPoss[0]` to the fixed stop point while scaling 0.35 to 0.15; the second goes to
    /// `roadPoss[1]` while shrinking to 0. `roadPoss` needs at least two entries, and the object
    /// ends invisibly small.
    /// </summary>
    private IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {
        Vector3 pos1 = roadPoss[0];
        Vector3 posstamp = new Vector3(-105f, -96f, 0f);
        Vector3 pos2 = roadPoss[1];
        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;

        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();

        for (float t = 0f; t < 1f; t += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(pos1, posstamp, t);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to the exact end values, because the loop stops just before t reaches 1.
        this.transform.localPosition = posstamp;
        this.transform.localScale = endScale;

        startScale = endScale;
        endScale = Vector3.one * 0f;

        PullingRadishCtr.mTransform.PlayWalkSound();

        for (float t = 0f; t < 1f; t += 0.02f)
        {
            this.transform.localPosition = Vector3.Lerp(posstamp, pos2, t);
            this.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localScale = endScale;
        this.transform.localPosition = pos2;
        PlayIdle();
        yield return new WaitForSeconds(0.01f);

        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    private System.Action moveEndCall { get; set; }

    private List<Vector3> mRroadPoss { get; set; }

    /// <summary>
    /// Stops any running walk first so only one walk moves the object. The string form of
    /// `StopCoroutine` only stops coroutines started by name, which is why both calls use the name.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null, float _speed = 5f)
    {
        StopCoroutine("TGoToNextNodle");
        currIndex = 0;
        speedcurr = _speed;
        moveEndCall = _moveEndCall;
        mRroadPoss = roadPoss;
        StartCoroutine("TGoToNextNodle");

    }

    /// <summary>
    /// While walking toward point i, the coroutine pauses only with `currIndex` at i minus 1.
    /// Incrementing it here makes `continueMove` restart toward point i from where the object
    /// stopped.
    /// </summary>
    public void stopMove()
    {
        currIndex++;
        this.StopCoroutine("TGoToNextNodle");

    }

    public void continueMove()
    {
        StartCoroutine("TGoToNextNodle");


    }


    /// <summary>
    /// Each step moves `speedcurr` units toward the target and ends the leg once the remaining
    /// distance is under the speed, without snapping to the point. At speed 5 and distance 12, one
    /// step leaves 7 and the next leaves 2, so the leg ends 2 units short and the next leg starts
    /// from there.
    /// </summary>
    private IEnumerator TGoToNextNodle()
    {
        List<Vector3> roadPoss = mRroadPoss;
        PlayWalk();
        for (int i = currIndex; i < roadPoss.Count; i++)
        {
           
            // Keeps `currIndex` one behind the point being walked to, so `stopMove`'s increment
            // points back at this same leg.
            currIndex = i - 1;
            Vector3 startPos = this.transform.localPosition;
            Vector3 endPos = roadPoss[i];
            while (true)
            {
                this.transform.localPosition += (endPos - this.transform.localPosition).normalized * speedcurr;
                if (speedcurr > Vector3.Distance(this.transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
            currIndex = i;
        }
        PlayIdle();
        yield return new WaitForSeconds(0.01f);

        if (null != moveEndCall)
        {
            moveEndCall();
        }
    }

    public void playceWalk()
    {
        // Uses the name at index 5, so `SetSpineName` must run first.
        string action = spine_name[5];        
        Spine.Animation walk = mSpine.AnimationState.Data.SkeletonData.FindAnimation(action);
        if (walk != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, action, true);
        }

    }

    /// <summary>
    /// The variant lookup runs only while `mSpine` is null. If no "spine" child exists, it repeats
    /// on the next call. Back and colour variants start hidden, and `prefab` is replaced on every
    /// call.
    /// </summary>
    public void setData(string _prefab)
    {
        if (null == mSpine)
        {
            mrtran = this.GetComponent<RectTransform>();
            if (null != this.gameObject.transform.Find("spine_z"))
            {
                mSpinez = this.gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }
            if (null != this.gameObject.transform.Find("spine_b"))
            {
                mSpineb = this.gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color0"))
            {
                mSpinec = this.gameObject.transform.Find("spine_c_color0").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color1"))
            {
                mSpinec1 = this.gameObject.transform.Find("spine_c_color1").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec1.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine_c_color2"))
            {
                mSpinec2 = this.gameObject.transform.Find("spine_c_color2").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec2.gameObject.active = false;
            }
            if (null != this.gameObject.transform.Find("spine"))
            {
                mSpine = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();               
            }
            
        }
        prefab = _prefab;
    }

    private void setScale()
    {
        MEndScale = Vector3.one * 0.6f;
        this.transform.localScale = MEndScale;
    }

    /// <summary>
    /// Requires a back variant and a current `mSpine`. The back variant becomes current, the front
    /// and first colour variants are hidden, and `giftIndex` 1 picks "Go_2" while any other value
    /// picks "Go_1".
    /// </summary>
    public void showbei(int giftIndex)
    {
        mSpine.gameObject.active = false;
        mSpine = mSpineb;
        mSpine.gameObject.active = true;
        if (null != mSpinez)
        {
            mSpinez.gameObject.active = false;
        }
        if (null != mSpinec)
        {
            mSpinec.gameObject.active = false;
        }
        string action = "Go_1";
        if (giftIndex == 1)
        {
            action = "Go_2";
        }
        
        Spine.Animation walk = mSpine.AnimationState.Data.SkeletonData.FindAnimation(action);
        if (walk != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, action, true);
        }
    }

    public void showZheng()
    {
        if (null != mSpine && mSpine != mSpinez)
        {
            mSpine.gameObject.active = false;
        }
        mSpine = mSpinez;
        // The front variant is made active and set to idle 10000 units to the side; `TDelayShowZ`
        // moves it back to the origin 0.02 s later and hides the other variants.
        mSpine.transform.localPosition = new Vector3(10000F, 0F, 0F);
        mSpine.gameObject.active = true;

        PlayIdle();


        StartCoroutine(TDelayShowZ());

    }

    private IEnumerator TDelayShowZ()
    {

        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = new Vector3(0F, 0F, 0F);

        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }

        if (null != mSpinec)
        {
            mSpinec.gameObject.active = false;
        }
        if (null != mSpinec1)
        {
            mSpinec1.gameObject.active = false;
        }
        if (null != mSpinec2)
        {
            mSpinec2.gameObject.active = false;
        }
        PlayIdle();

    }

    /// <summary>
    /// Only indices 0 to 2 switch variants. Any other index leaves `mSpine` as the variant just
    /// hidden, and the line after the branches shows it again.
    /// </summary>
    public void showce(int index)
    {

        if (null != mSpine)
        {
            mSpine.gameObject.active = false;
        }
        if (index == 0)
        {
            mSpine = mSpinec;
        }
        else if (index == 1)
        {
            mSpine = mSpinec1;
        }
        else if (index == 2)
        {
            mSpine = mSpinec2;
        }       
        mSpine.gameObject.active = true;

        if (null != mSpinez)
        {
            mSpinez.gameObject.active = false;
        }

        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }
    }
  
    /// <summary>
    /// Must run before the play methods that look names up here.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle"; //idle 
        spine_name[1] = "Idle_random";
        spine_name[2] = "Idle_random1";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "Open_mouth";
        spine_name[6] = "Eat";
        spine_name[7] = "Go_2";
    }

    public void PlayAnimation()
    {
        // Every play method first checks the name exists in the skeleton data, so a missing
        // animation leaves the current one running.
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation("animation");
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, "animation", true);
        }
    }

    public void playOpenMouth()
    {
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[5]);
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[5], true);
            // The animation loops, so Complete fires at the end of each loop; the first completion
            // starts `playEat`, whose completion returns to idle.
            entry.Complete += new AnimationState.CompleteDelegate(callbackplayOpenMouth);
        }
    }

    void callbackplayOpenMouth(AnimationState state, int trackIndex, int loopCount)
    {
        playEat(); 
    }

    public void playEat()
    {
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[6]);
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[6], true);
            entry.Complete += new AnimationState.CompleteDelegate(callbackplayEat);
        }
    }

    void callbackplayEat(AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle(); 
    }

    public void PlayWalk()
    {
        Spine.Animation walk = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[7]);
        if (walk != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[7], true);
        }
    }

    public void PlaySuc()
    {
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[3]);
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            entry.Complete += new AnimationState.CompleteDelegate(callbackIdleSuc);
                       
        }
    }

    public void PlayErr()
    {
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[4]);
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            entry.Complete += new AnimationState.CompleteDelegate(callbackIdleErr); 
        }
    }

    //没有动作事件触发，只能是隔一段时间循环播放，看起来像动作事件触发的
    //如果Idle超过2次，转播随机动作Idle_random或者Idle_random1，然后继续播放Idle
    public void PlayIdle()
    {
        Spine.Animation target = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[0]);
        if (target != null)
        {
            mSpine.AnimationState.ClearTracks();
            TrackEntry entry = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
            entry.Complete += new AnimationState.CompleteDelegate(callbackIdle0);
            
        }
    }

    /// <summary>
    /// Fires at the end of every idle loop. When `loopCount` is 2, `Random.Range(0, 1000)` gives 0
    /// to 999, so even and odd pick either random idle about half the time. The random animation
    /// replaces idle without clearing tracks, and its first completion returns to `PlayIdle`. If
    /// the chosen name is missing, idle restarts instead.
    /// </summary>
    void callbackIdle0(AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string actionstr = string.Empty;
            if (Random.Range(0, 1000) % 2 == 0)
            {
                actionstr = spine_name[1];
                Spine.Animation target1 = mSpine.AnimationState.Data.SkeletonData.FindAnimation(actionstr);
                if (target1 != null)
                {
                    TrackEntry ent = mSpine.AnimationState.SetAnimation(1, actionstr, true);
                    ent.Complete += new AnimationState.CompleteDelegate(callbackIdle1);
                    return;
                }
            }
            else
            {
                actionstr = spine_name[2];
                Spine.Animation target1 = mSpine.AnimationState.Data.SkeletonData.FindAnimation(actionstr);
                if (target1 != null)
                {
                    TrackEntry ent1 = mSpine.AnimationState.SetAnimation(1, actionstr, true);
                    ent1.Complete += new AnimationState.CompleteDelegate(callbackIdle2);
                    return;
                }
            }
            PlayIdle(); 
        }
    }

    void callbackIdle1(AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    void callbackIdle2(AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();

    }
    //如果适应成功动作循环2次，如果Idle,停止
    void callbackIdleSuc(AnimationState state, int trackIndex, int loopCount)
    {
        // Success loops until the completion that reports `loopCount` 2, then idle takes over.
        if (loopCount == 2)
        {
            PlayIdle();
        }
          

    }
    void callbackIdleErr(AnimationState state, int trackIndex, int loopCount)
    {
        // Error returns to idle at the completion that reports `loopCount` 1, one loop sooner than
        // success.
        if (loopCount == 1)
        {
            PlayIdle(); 
        }
        
    }
}
