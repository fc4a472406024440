/*
 * Drives one animal character built from Spine UI skeletons. setData finds the front, back and
 * three colour-variant skeletons under the object and keeps one of them in mSpine, which every
 * Play method then animates on track 1. Per-animal numbers are chosen by switching on the prefab
 * string: shadow size and offset, collider box, weight mNum and walk clip. Movement runs as
 * coroutines that step localPosition every 0.01 s. On arrival they switch to Idle and call the
 * single shared moveEndCall. SetSpineName must fill the clip-name table before any Play method
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class AnimalSeesawSpine : MonoBehaviour {

    public SkeletonGraphic mSpine { get; set; }

    public SkeletonGraphic mSpinez { get; set; }

    public SkeletonGraphic mSpineb { get; set; }

    public SkeletonGraphic mSpinec { get; set; }

    public SkeletonGraphic mSpinec1 { get; set; }

    public SkeletonGraphic mSpinec2 { get; set; }

    public RectTransform mrtran { get; set; }

    /// <summary>
    /// Static, so one value is shared by every instance of this component.
    /// </summary>
    public static AnimalSeesawSpine gSelect { get; set; }

    /// <summary>
    /// Path index where a resumed walk starts. TGoToNextNodle keeps it one behind the point being
    /// approached, and stopMove advances it.
    /// </summary>
    private int currIndex;

    /// <summary>
    /// Animal key that every switch in this class matches against; setData assigns it.
    /// </summary>
    public string prefab = "";

    public float scale = 100f;

    public float angle = 180f;

    public Vector3 offsetPack = new Vector3(-4f, 111, 0f);
    public Vector3 offsetluobo = new Vector3(5f, -80f, 0f);

    public bool isbone = true;

    public Vector3 MEndScale { get; set; }

    public int mID { get; set; }

    private Vector3 mDefPos { get; set; }

    /// <summary>
    /// Units moved per 0.01 s step in TGoToNextNodle, and also the distance under which a path
    /// point counts as reached.
    /// </summary>
    private float speedcurr = 5f;

    /// <summary>
    /// Clip names by role, filled by SetSpineName: 0 idle, 1 and 2 random idles, 3 success, 4
    /// failure, 5 and 9 walk clips, 6 to 8 jumps. Slots 10 and 11 stay null.
    /// </summary>
    private string[] spine_name = new string[12];


    /// <summary>
    /// Weight this animal adds to a seesaw side. setData sets it only for hen, dog and click; other
    /// prefabs keep the previous value, which is 0 on a fresh component.
    /// </summary>
    public int mNum { get; set; }

    void Start()
    {
    }

    private Spine.Bone bone { get; set; }
    void LateUpdate()
    {
        if (bone != null)
        {
            var pos = new Vector3(bone.WorldX, bone.WorldY, 0);
        }
    }

    /// <summary>
    /// Stores a local position that moveToDefPos later restores.
    /// </summary>
    public void setDefPos(Vector3 _pos)
    {
        mDefPos = _pos;
    }
    public void moveToDefPos()
    {
        this.transform.localPosition = mDefPos;
    }

    private Image shadow { get; set; }
    /// <summary>
    /// Creates the shadow image once, sized and offset for the current prefab, and moves it to the
    /// first child so uGUI draws it behind the skeletons. Later calls only re-enable it, so a
    /// prefab changed after the first call keeps the first prefab's shadow size and offset.
    /// </summary>
    void showShadow()
    {
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", this.transform, "animalseesaw_sprite", "shadow_40", true, LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.rectTransform.sizeDelta = getShadowSize();
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }

    }
    Vector2 getShadowSize()
    {
        // Default 570 x 80, kept by bee and by any prefab not listed.
        var s = new Vector2(570, 80);
        switch (prefab)
        {
            case "bird":
                s = new Vector2(839, 253);
                break;
            case "cat":
                s = new Vector2(1100, 378);
                break;
            case "dog":
                s = new Vector2(200, 80);
                break;
            case "bee":
                break;
            case "duck":
                s = new Vector2(290, 80);
                break;
            case "fox":
                s = new Vector2(869, 328);
                break;
            case "horse":
                s = new Vector2(311, 118);
                break;
            case "bruin":
                s = new Vector2(100, 48);
                break;
            case "goose":
                s = new Vector2(115, 50);
                break;
            case "pig":
                s = new Vector2(100, 55);
                break;
            case "pigeon":
                s = new Vector2(90, 50);
                break;
            case "rabbit":
                s = new Vector2(60, 26);
                break;
            case "swallow":
                s = new Vector2(290, 80);
                break;

            case "monkey_1":
                s = new Vector2(400, 70);
                break;
            case "monkey_2":
                s = new Vector2(150, 50);
                break;
            case "monkey_3":
                s = new Vector2(400, 80);
                break;
            case "monkey_4":
                s = new Vector2(400, 70);
                break;


            case "hen":
                s = new Vector2(120, 40);
                break;
            case "click":
                s = new Vector2(60, 40);
                break;
        }
        return s;
    }
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }
    Vector3 getShadowPos()
    {
        // Default offset is 20 units up, used by any prefab not listed.
        var s = new Vector3(0, 20f, 0);
        switch (prefab)
        {
            case "tiger":
                s = new Vector3(0, 9, 0);
                break;
            case "bruin":
                s = new Vector3(0, 9, 0);
                break;
            case "cow":
                s = new Vector3(0, 9, 0);
                break;
            case "horse":
                s = new Vector3(0, 100, 0);
                break;
            case "leopard":
                s = new Vector3(0, 20, 0);
                break;
            case "owl":
                s = new Vector3(0, 15, 0);
                break;
            case "pig":
                s = new Vector3(0, 9, 0);
                break;
            case "pigeon":
                s = new Vector3(0, 23, 0);
                break;

            case "dog":
                s = new Vector3(-13, 57, 0);
                break;
            case "fox":
                s = new Vector3(0, 68, 0);
                break;
            case "rabbit":
                s = new Vector3(2, 26, 0);
                break;
            case "goose":
                s = new Vector3(0, 17, 0);
                break;
        }
        return s;
    }
    /// <summary>
    /// Disables the collider added by setBox; openBox re-enables it, and GangGan calls openBox once
    /// an animal has settled in its slot.
    /// </summary>
    public void closeBox()
    {
        mBox.enabled = false;
    }
    public void openBox()
    {
        if (null != mBox)
        {
            mBox.enabled = true;
        }
    }

    private BoxCollider2D mBox { get; set; }
    /// <summary>
    /// Adds a new BoxCollider2D on every call and points mBox at the newest one. The offset and
    /// size come from the prefab, with a default offset of (0, 20) and a default size of 100 x 100.
    /// </summary>
    public void setBox()
    {
        mBox = this.gameObject.AddComponent<BoxCollider2D>();
        var s = new Vector2(0, 20);
        var s2 = new Vector2(100, 100);

        switch (prefab)
        {
            case "cat":
                s = new Vector2(0, 365);
                s2 = new Vector2(400, 650);
                break;

            case "bruin":
                s = new Vector2(0, 84);
                s2 = new Vector2(100, 154);
                break;
            case "bird":
                s = new Vector2(0, 814);
                s2 = new Vector2(1001, 1477);
                break;
            case "horse":
                s = new Vector2(0, 340);
                s2 = new Vector2(374, 510);
                break;
            case "pig":
                s = new Vector2(0, 80);
                s2 = new Vector2(100, 150);
                break;
            case "duck":
                s = new Vector2(0, 267);
                s2 = new Vector2(267, 455);
                break;
            case "pigeon":
                s = new Vector2(0, 83);
                s2 = new Vector2(100, 150);
                break;
            case "dog":
                s = new Vector2(0, 250);
                s2 = new Vector2(200, 400);
                break;
            case "fox":
                s = new Vector2(0, 814);
                s2 = new Vector2(1000, 1476);
                break;
            case "rabbit":
                s = new Vector2(0, 570);
                s2 = new Vector2(350, 1000);
                break;
            case "goose":
                s = new Vector2(0, 96);
                s2 = new Vector2(100, 150);
                break;
            case "bee":
                s = new Vector2(0, 300);
                s2 = new Vector2(400, 300);
                break;
            case "deer":
                s = new Vector2(0, 260);
                s2 = new Vector2(200, 440);
                break;
            case "giraffe":
                s = new Vector2(0, 250);
                s2 = new Vector2(200, 450);
                break;
            case "elephant":
                s = new Vector2(0, 250);
                s2 = new Vector2(200, 450);
                break;
            case "hen":
                s = new Vector2(0, 100);
                s2 = new Vector2(160, 175);
                break;
            case "click":
                s = new Vector2(0, 50);
                s2 = new Vector2(100, 100);
                break;
        }

        mBox.offset = s;
        mBox.size = s2;
    }

    float getScale()
    {

        // Scale factor per prefab, 1 unless listed.
        var s = 1f;
        switch (prefab)
        {
            case "cat":
                s = 0.3f;
                break;
            case "rabbit":
                s = 0.25f;
                break;
            case "deer":
                s = 0.5f;
                break;
            case "giraffe":
                s = 0.5f;
                break;
            case "elephant":
                s = 0.5f;
                break;
            case "dog":
                s = 0.5f;
                break;
        }
        return s;
    }

    string getRunAction()
    {

        // Run clip name: Walk for dog and rabbit, Go for deer and elephant, and animation
        // otherwise.
        var s = "animation";
        switch (prefab)
        {
            case "cat":
                s = "animation";
                break;
            case "dog":
                s = "Walk";
                break;
            case "rabbit":
                s = "Walk";
                break;
            case "deer":
                s = "Go";
                break;
            case "giraffe":
                s = "animation";
                break;
            case "elephant":
                s = "Go";
                break;
        }
        return s;
    }

    string getRandom2()
    {
        // Random idle clip name: Idle_random2 for cat, dog and rabbit, Idle_random for deer,
        // giraffe and elephant, and Idle_random1 otherwise.
        var s = "Idle_random1";
        switch (prefab)
        {
            case "cat":
                s = "Idle_random2";
                break;
            case "dog":
                s = "Idle_random2";
                break;
            case "rabbit":
                s = "Idle_random2";
                break;
            case "deer":
                s = "Idle_random";
                break;
            case "giraffe":
                s = "Idle_random";
                break;
            case "elephant":
                s = "Idle_random";
                break;
        }
        return s;
    }
    /// <summary>
    /// Shared by IntoHouse and moToEnd. Each call overwrites it, so only the most recent caller is
    /// notified on arrival.
    /// </summary>
    System.Action moveEndCall { get; set; }

    /// <summary>
    /// Reads only roadPoss[0] and roadPoss[1], so the list needs at least two points.
    /// </summary>
    public void IntoHouse(List<Vector3> roadPoss, System.Action _moveEndCall = null)
    {
        moveEndCall = _moveEndCall;
        StartCoroutine("TIntoHouse", roadPoss);
    }
    IEnumerator TIntoHouse(List<Vector3> roadPoss)
    {

        Vector3 pos1 = roadPoss[0];
        // The first leg always passes through this fixed local point before heading to
        // roadPoss[1].
        Vector3 posstamp = new Vector3(-105, -96, 0);
        Vector3 pos2 = roadPoss[1];

        Vector3 startScale = Vector3.one * 0.35f;
        Vector3 endScale = Vector3.one * 0.15f;
        PullingRadishCtr.mTransform.PlayWalkSound();
        PlayWalk();
        // j rises by 0.02 from 0, giving about 50 steps. Each step waits at least 0.01 s and at
        // least one frame, so a leg lasts about 50 frames or more.
        for (var j = 0f; j < 1f; j += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(pos1, posstamp, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to the exact end values, because the loop stops before j reaches 1.
        transform.localPosition = posstamp;
        transform.localScale = endScale;
        startScale = endScale;
        // The second leg shrinks from 0.15 to 0 while moving to pos2, so the animal ends at zero
        // scale.
        endScale = Vector3.one * 0f;
        PullingRadishCtr.mTransform.PlayWalkSound();
        for (var j = 0f; j < 1f; j += 0.02f)
        {
            transform.localPosition = Vector3.Lerp(posstamp, pos2, j);
            transform.localScale = Vector3.Lerp(startScale, endScale, j);
            yield return new WaitForSeconds(0.01f);
        }
        transform.localScale = endScale;
        transform.localPosition = pos2;
        PlayIdle();
        yield return new WaitForSeconds(0.01f);
        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }

    private List<Vector3> mRroadPoss { get; set; }
    /// <summary>
    /// Starts a path walk at point 0. _speed is the distance moved per step, not per second. A new
    /// call stops a walk already running.
    /// </summary>
    public void moToEnd(List<Vector3> roadPoss, System.Action _moveEndCall = null, float _speed = 5f)
    {
        // StopCoroutine by name only stops coroutines started with the same string overload, so
        // the walk is also started by name.
        StopCoroutine("TGoToNextNodle");
        currIndex = 0;
        speedcurr = _speed;
        moveEndCall = _moveEndCall;
        mRroadPoss = roadPoss;
        StartCoroutine("TGoToNextNodle");
    }

    public void stopMove()
    {
        // Advancing before stopping means a resumed walk heads for the point being approached.
        this.currIndex ++;
        StopCoroutine("TGoToNextNodle");
    }
    public void continueMove()
    {
        // Resumes from currIndex with the path, speed and callback stored by moToEnd, so moToEnd
        // must have run first.
        StartCoroutine("TGoToNextNodle");
    }
    IEnumerator TGoToNextNodle()
    {
        // A local copy, so a later moToEnd that replaces mRroadPoss does not change the list this
        // run is iterating.
        var roadPoss = mRroadPoss;
        PlayWalk();
        for (var i = currIndex; i < roadPoss.Count; i++)
        {
            // While heading for point i, currIndex holds i - 1; the increment in stopMove turns it
            // back into i.
            currIndex = i - 1;
            var startPos = this.transform.localPosition;
            var endPos = roadPoss[i];

            while (true)
            {
                // Each step moves exactly speedcurr units, and the walk stops once the remaining
                // distance is below speedcurr, without snapping. From x=0 to x=12 at speed 5, the
                // first step reaches 5 with 7 left, the second reaches 10 with 2 left, and since 2
                // < 5 the next leg starts from x=10.
                this.transform.localPosition += (endPos - this.transform.localPosition).normalized * speedcurr;
                if (speedcurr > Vector3.Distance(this.transform.localPosition, endPos))
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }


             // Marks point i as reached, so a stop during the next leg resumes at i + 1.
             currIndex = i;
        }
        
        PlayIdle();
        yield return new WaitForSeconds(0.01f);

        if (moveEndCall != null)
        {
            moveEndCall();
        }
    }



    public void playceWalk()
    {

        // Always uses slot 5 (Go), whereas PlayWalk switches to Walk for dog.
        var action_name = spine_name[5];
        // FindAnimation returns null for a clip name the skeleton lacks, and the play is then
        // skipped.
        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
        if (animation != null)
        {
            // Clearing first drops whatever was playing on any track before the new loop starts on
            // track 1.
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
        }
    }

    /// <summary>
    /// Skeleton lookup runs only while mSpine is null, so the first call that finds a "spine" child
    /// caches every variant. The back and colour variants start hidden, and the "spine" child
    /// becomes the main skeleton.
    /// </summary>
    public void setData(string _prefab)
    {
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            if (null != gameObject.transform.Find("spine_z"))
            {
                mSpinez = gameObject.transform.Find("spine_z").gameObject.GetComponent<SkeletonGraphic>();
            }

            if (null != gameObject.transform.Find("spine_b"))
            {
                mSpineb = gameObject.transform.Find("spine_b").gameObject.GetComponent<SkeletonGraphic>();
                mSpineb.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c_color0"))
            {
                mSpinec = gameObject.transform.Find("spine_c_color0").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c_color1"))
            {
                mSpinec1 = gameObject.transform.Find("spine_c_color1").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec1.gameObject.active = false;
            }
            if (null != gameObject.transform.Find("spine_c_color2"))
            {
                mSpinec2 = gameObject.transform.Find("spine_c_color2").gameObject.GetComponent<SkeletonGraphic>();
                mSpinec2.gameObject.active = false;
            }

            if (null != gameObject.transform.Find("spine"))
            {
                mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
            }


        }

        this.prefab = _prefab;

        switch (prefab)
        {
            case "hen":
                mNum = 10;
                break;
            case "dog":
                mNum = 15;
                break;
            case "click":
                mNum = 5;
                break;

        }
        // Creates or re-enables the shadow for the prefab just set.
        showShadow();

    }

    void setScale()
    {
        // MEndScale records the 0.6 scale applied here.
        MEndScale = Vector3.one * 0.6f;
        this.transform.localScale = MEndScale;
    }
    /// <summary>
    /// Makes the front skeleton current. It is parked at x = 10000 and shown, and TDelayShowZ moves
    /// it back to the origin 0.02 s later, so its first frames after activation are drawn
    /// off-screen.
    /// </summary>
    public void showZheng()
    {
        this.mSpine = this.mSpinez;
        mSpine.transform.localPosition = new Vector3(10000, 0, 0);
        this.mSpine.gameObject.active = true;
        PlayIdle();
        StartCoroutine(TDelayShowZ());
    }
    IEnumerator TDelayShowZ()
    {
        yield return new WaitForSeconds(0.02f);
        mSpine.transform.localPosition = new Vector3(0, 0, 0);
        // Only the back and colour variants are hidden here.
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
        // Restarts Idle now that the skeleton is in place.
        PlayIdle();
    }
    /// <summary>
    /// Index 0, 1 or 2 selects colour variant 0, 1 or 2 as mSpine and shows it. The previous main
    /// skeleton, the front and the back are hidden.
    /// </summary>
    public void showce(int index)
    {
        if (null != this.mSpine)
            this.mSpine.gameObject.active = false;
        if (index == 0)
        {
            this.mSpine = this.mSpinec;
        }
        else if (index == 1)
        {
            this.mSpine = this.mSpinec1;
        }
        else if (index == 2)
        {
            this.mSpine = this.mSpinec2;
        }
        this.mSpine.gameObject.active = true;
        if (null != mSpinez)
        {
            this.mSpinez.gameObject.active = false;
        }
        if (null != mSpineb)
        {
            mSpineb.gameObject.active = false;
        }

    }

    /// <summary>
    /// Slots 1 and 2 both hold Idle_random1, so either branch of callbackIdle0 asks for the same
    /// clip.
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random1";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
        spine_name[5] = "Go";
        spine_name[6] = "Jump_1";
        spine_name[7] = "Jump_2";
        spine_name[8] = "Jump_3";
        spine_name[9] = "Walk";
    }

    public void PlayWalk()
    {
        // Slot 5 is Go; dog uses slot 9, Walk.
        var index = 5;
        if (prefab == "dog")
        {
            index = 9;
        }

        var action_name = spine_name[index];
        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
        }
    }

    public void PlaySuc()
    {
        var action_name = spine_name[3];
        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
       
            Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
            // Complete fires at each loop end of this looping clip. callbackIdleSuc returns to
            // Idle when loopCount is 1.
            action.Complete += callbackIdleSuc;
        }
    }
    public void PlayErr()
    {
        var action_name = spine_name[4];
        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
            action.Complete += callbackIdleErr;
        }
    }
    public void PlayIdle()
    {
        // Loops Idle and chains callbackIdle0, which periodically swaps in a random idle.
        var action_name = spine_name[0];
        Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
   
            Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
            action.Complete += callbackIdle0;
        }
    }
    /// <summary>
    /// Acts only when loopCount is 2. It picks slot 1 or 2 by the parity of Random.Range(0, 1000),
    /// an even split, since 0 to 999 holds 500 even and 500 odd values. The chosen clip loops with
    /// a handler that calls PlayIdle on its first completion, which restarts this cycle. If the
    /// clip is missing, PlayIdle runs at once.
    /// </summary>
    void callbackIdle0(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            string action_name = string.Empty;
            if (Random.Range(0, 1000) % 2 == 0)
            {
                action_name = spine_name[1];
                Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
                if (animation != null)
                {
                    // No ClearTracks here; SetAnimation on track 1 replaces the current Idle
                    // entry.
                    Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
                    action.Complete += callbackIdle1;
                    return;
                }
            }
            else
            {
                action_name = spine_name[2];
                Spine.Animation animation = mSpine.AnimationState.Data.skeletonData.FindAnimation(action_name);
                if (animation != null)
                {
                    Spine.TrackEntry action = mSpine.AnimationState.SetAnimation(1, action_name, true);
                    action.Complete += callbackIdle2;
                    return;
                }
            }
            //切换成默认动画形象
            PlayIdle();
        }
    }

    /// <summary>
    /// Fires on the random clip's first completion and returns to the Idle cycle; callbackIdle2
    /// does the same for the other branch.
    /// </summary>
    void callbackIdle1(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    void callbackIdle2(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    /// <summary>
    /// Returns to Idle when Spine reports loopCount 1 for the success clip; callbackIdleErr does
    /// the same for the failure clip.
    /// </summary>
    void callbackIdleSuc(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }
    void callbackIdleErr(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 1)
        {
            PlayIdle();
        }
    }
}
