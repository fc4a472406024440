/*
 * Drives a Spine SkeletonGraphic figure through chained one-shot clips and scripted entrance
 * moves, for a cylinder figure and a ball figure. Each Play_ method clears the tracks and queues
 * one clip on track 0. That clip's Complete event calls the three-parameter overload that plays
 * the next clip, so loops such as Idle or squat keep going until another Play_ call clears them.
 * The Ctrl methods start coroutines that move the parent transform in fixed steps and run a
 * repeating sound through the shared stopPlay flag. At the end they build a label and report to
 * CylinderAndSphereCtrl.gInstanse.CAS1.
 */
using DG.Tweening;
using Spine.Unity; ////需要添加程序Spine.Unity命名空间。
using UnityEngine;
using UnityEngine.UI;

public class CASAnimation:MonoBehaviour
{
    private SkeletonGraphic skg{get;set;}

    /// <summary>
    /// Components are looked up only while still null, so they are kept across disable and enable.
    /// The Play_ methods and BallJump need skg and bc, so they must not run before the first
    /// OnEnable.
    /// </summary>
    private void OnEnable()
    {
        if(this.skg == null)
        {
            this.skg = this.GetComponent<SkeletonGraphic>();
        }
        if(this.bc == null)
        {
            this.bc = this.GetComponent<BoxCollider>();
        }
    }
    /// <summary>
    /// Starts the cylinder Idle loop with SetAnimation. `+= Play_CIdle` binds to the overload whose
    /// parameters match the Complete delegate, not to this method.
    /// </summary>
    public void Play_CIdle()
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle";
        var track = skg.AnimationState.SetAnimation(0, animationName, false);
        track.Complete += Play_CIdle;
    }

    /// <summary>
    /// Idle循环播放rnd次，播放随机动画rnd,
    /// </summary>
    private int _ran=0;
    /// <summary>
    /// Runs when each Idle clip completes: it queues Idle again and counts completions in _ran.
    /// Random.Range(101, 1001) gives 101 to 1000, so the threshold is 0 to 3. For example, with a
    /// threshold of 2 and _ran now 3, the test passes, _ran resets and Idle_random replaces the
    /// Idle just queued. Since the threshold never exceeds 3, Idle_random comes after at most four
    /// Idles.
    /// </summary>
    public void Play_CIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
        _ran++;
        if (_ran > Random.Range(101, 1001) % 4)
        {
            _ran = 0;
            Play_CRandom();
        }
    }

    /// <summary>
    /// Queues Idle_random once; its completion returns to the Idle loop.
    /// </summary>
    public void Play_CRandom()
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle_random";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
    }

    public void Play_CRandom( Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle_random";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
    }

    /// <summary>
    /// Enters the squat pose; when Idle_to_squat completes, the squat loop takes over.
    /// </summary>
    public void Play_CIdle_to_squat()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Idle_to_squat";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete+= Play_CSquat;
    }

    /// <summary>
    /// When run as the Complete handler, this form returns to Idle after the clip, while the
    /// parameterless form goes on to squat.
    /// </summary>
    public void Play_CIdle_to_squat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Idle_to_squat";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
    }

    /// <summary>
    /// Stands the cylinder up, then resumes the Idle loop.
    /// </summary>
    public void Play_CSquat_to_idle()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Squat_to_idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
    }

    /// <summary>
    /// squat replays itself on every completion until another Play_ call clears the tracks.
    /// </summary>
    public void Play_CSquat()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "squat";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CSquat;
    }

    public void Play_CSquat(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string animationName = "squat";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete+= Play_CSquat;
    }

    public void Play_CSquat_to_idle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Squat_to_idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_CIdle;
    }

    public void CtrlCylEnter()
    {
        StartCoroutine(CylEnter());
    }

    private void CtrlPlayMusic(float _wait,string _music)
    {
        StartCoroutine(PlayMusic(_wait,_music));
    }
    /// <summary>
    /// One stop flag is shared by every PlayMusic loop that this component starts. The move
    /// coroutines set it false before starting a loop and true once the move ends.
    /// </summary>
    private bool stopPlay = false;
    /// <summary>
    /// Plays the clip, waits _wait seconds and repeats. The flag is checked before each play, so
    /// once it is true no further sound plays and the loop ends at its next wake-up.
    /// </summary>
    private System.Collections.IEnumerator PlayMusic(float _wait,string _music)
    {
        WaitForSeconds wfs = new WaitForSeconds(_wait);
        while(true)
        {
            if(stopPlay)
                break;
            CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb(_music);
            yield return wfs;
        }
    }

    /// <summary>
    /// Cylinder entrance: Idle, a 0.1 s pause, then a straight walk of the parent to (0,-100,0) at
    /// 7 units per step, with a walk sound every 2.088 s.
    /// </summary>
    private System.Collections.IEnumerator CylEnter()
    {
        Play_CIdle();
        yield return new WaitForSeconds(0.1f);
        
        // WaitForSeconds resumes no earlier than the next frame, so each step lasts at least one
        // frame.
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // The direction is computed once from the start position and only added in the loop, so
        // the path is a straight line.
        var init = this.transform.parent.localPosition;
        var target = new Vector3(0,-100,0);
        var dir = (target-init).normalized;
        float speed = 7;
        float p = 0;
        stopPlay = false;
        CtrlPlayMusic(2.088f,"walk");
        while(true)
        {
            // Snaps to the target once the parent is closer than one step, so the last step never
            // overshoots. For example, starting 100 units away, 14 steps leave 2 units and the
            // next check snaps.
            if(Vector3.Distance(this.transform.parent.localPosition,target) < speed)
            {
                this.transform.parent.localPosition = target;
                break;;
            }
            this.transform.parent.localPosition +=dir * speed;
            yield return wf;
        }
        // Stops the footsteps, plays a tip clip whose name ends with ApkInfo.GetTipsLastName(),
        // then squats.
        stopPlay = true;
        CylinderAndSphereCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-4-3-1" + ApkInfo.GetTipsLastName());
        Play_CIdle_to_squat();
        // With CylRight's own 2 s wait, the cylinder stays squatting about 4 s before standing
        // again.
        yield return new WaitForSeconds(2);
        CtrlCylRight();

    }

    public void CtrlCylRight()
    {
        StartCoroutine(CylRight());
    }

    /// <summary>
    /// Stands up, waits 0.6 s while Squat_to_idle plays, then walks the parent to (250,-100,0) at 5
    /// units per step.
    /// </summary>
    private System.Collections.IEnumerator CylRight()
    {
        yield return new WaitForSeconds(2);
        Play_CSquat_to_idle();
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        var init = this.transform.parent.localPosition;
        var target = new Vector3(250,-100,0);
        var dir = (target-init).normalized;
        float speed = 5;
        yield return new WaitForSeconds(0.6f);
        stopPlay = false;
        CtrlPlayMusic(2.088f,"walk");
        while(true)
        {
            // The snap distance here is 0.1 rather than one step. Starting from the (0,-100,0)
            // that CylEnter snaps to, dir is (1,0,0) and 50 steps of 5 land exactly on x = 250.
            if(Vector3.Distance(this.transform.parent.localPosition,target) < 0.1f)
            {
                this.transform.parent.localPosition = target;
                break;
            }
            this.transform.parent.localPosition += dir * speed;
            yield return wf;
        }
        stopPlay = true;
        // Squats again and adds the label; CreateCylText is what reports that the entrance has
        // finished.
        Play_CIdle_to_squat();
        CreateCylText();
    }

    /// <summary>
    /// Adds a label child 100 units below the figure, with font size 90 for Chinese and 70 for the
    /// English word. It then sets this object's layer to 10 and calls CAS1.CylinderEnterFinish.
    /// </summary>
    private void CreateCylText()
    {
        var text = UguiMaker.newText(string.Empty,transform);
        UguiMaker.InitGameObj(text.gameObject,this.transform,"Cyl_text",new Vector3(0,-100,0),Vector3.one);
        text.alignment = TextAnchor.MiddleCenter;
        text.fontSize = 90;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;

        if (ApkInfo.IsChinese())
        {
            text.font = Global.instance.mFontKimi;
            text.text = "圆柱体"; 
        }
        else
        {
            text.fontSize = 70;
            text.font = Global.instance.mFontKimi;
            text.text = "Cylinder"; 
        }
        this.gameObject.layer = 10;
        CylinderAndSphereCtrl.gInstanse.CAS1.CylinderEnterFinish();
    }
    ////球球动画
    public void Play_BIdle()
    {
        // Ball Idle loop, started with SetAnimation and kept going by the three-parameter
        // overload.
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle";
        var track = skg.AnimationState.SetAnimation(0, animationName, false);
        track.Complete += Play_BIdle;
    }

    public void Play_BIdle(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_BIdle;
    }

    /// <summary>
    /// Idle_to_turn leads into Turn, which replays itself until Play_Turn_to_idle clears it.
    /// </summary>
    public void Play_BIdle_to_turn()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Idle_to_turn";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_Bturn;
    }

    public void Play_BIdle_to_turn( Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Idle_to_turn";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_Bturn;
    }

    public void Play_Bturn()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Turn";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete+= Play_Bturn;
    }

    public void Play_Bturn(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Turn";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete+= Play_Bturn;
    }

    /// <summary>
    /// Turn_to_idle hands back to the ball's Idle loop.
    /// </summary>
    public void Play_Turn_to_idle()
    {
        skg.AnimationState.ClearTracks();
        string animationName = "Turn_to_idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete += Play_BIdle;
    }

    public void Play_Turn_to_idle( Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.skg.AnimationState.ClearTracks();
        string animationName = "Turn_to_idle";
        var track = skg.AnimationState.AddAnimation(0, animationName, false, 0);
        track.Complete+= Play_BIdle;
    }


    /// <summary>
    /// BallJump disables this collider for the length of the jump and enables it again afterwards.
    /// </summary>
    private BoxCollider bc{get;set;}
    
    /// <summary>
    /// Starts the Idle loop before the coroutine, so the figure animates during the 0.1 s pause.
    /// </summary>
    public void CtrlBallEnter()
    {
        Play_BIdle();
        StartCoroutine(BallEnter());
    }

    private System.Collections.IEnumerator BallEnter()
    {
        yield return new WaitForSeconds(0.1f);
        CylinderAndSphereCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        var init = this.transform.parent.localPosition;
        var target = new Vector3(0,-100,0);
        var dir = (target-init).normalized;
        
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float speed = 10;
        stopPlay = false;
        CtrlPlayMusic(0.3f,"jump");

        while(true)
        {
            // Here the snap test is <= speed, so the parent stops exactly on (0,-100,0); jump
            // sounds repeat every 0.3 s while it moves.
            if(Vector3.Distance(this.transform.parent.localPosition,target) <= speed)
            {
                this.transform.parent.localPosition = target;
                break;
            }
            this.transform.parent.localPosition += dir * speed;
            yield return wf;
        }
        stopPlay = true;
        CtrlBallRoll();
    }

    private void CtrlBallRoll()
    {
        StartCoroutine(BallRoll());
    }
    
    private System.Collections.IEnumerator BallRoll()
    {
        // The parent's Image is hidden while the ball orbits and shown again afterwards.
        var shadow = this.transform.parent.GetComponent<Image>();
        shadow.enabled = false;
        yield return new WaitForSeconds(.1f);
        Play_BIdle_to_turn();
        // The orbit centre is 150 units above the first Image that GetComponentInChildren returns
        // under the parent's parent, searched from that object downward.
        var cyl = this.transform.parent.parent.GetComponentInChildren<Image>().transform;
        var pos = cyl.localPosition + new Vector3(0,150,0);
        // Offset from the centre to the ball; rotating this vector keeps the radius fixed.
        var dirRad = this.transform.localPosition - pos;
        float agl = 0;
        float angle = 2;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        while(true)
        {
            
            // Each step turns the offset 2 degrees clockwise about the z axis and spins the ball
            // 10 degrees clockwise. Sums of 2 stay exact in float, so agl reaches 360 after 180
            // steps. That is one orbit, during which the ball spins 1800 degrees, or five turns.
            dirRad = Quaternion.AngleAxis(-angle,Vector3.forward) * dirRad;
            this.transform.localPosition = dirRad + pos;
            this.transform.Rotate(Vector3.forward,-10);
            agl += angle;
            if(agl == 360)
                break;
            yield return wf;    
        }
        
        
        // Stops turning and restores the shadow, then rolls the parent left to (-250,-100,0) at 5
        // units per step, again snapping within one step.
        Play_Turn_to_idle();
        shadow.enabled = true;
        var init = this.transform.parent.localPosition;
        var target = new Vector3(-250,-100,0);
        var dir = (target-init).normalized;
        
        float speed = 5;
        //向左边滚动
        stopPlay = false;
        CtrlPlayMusic(0.3f,"jump");
        while(true)
        {
            if(Vector3.Distance(this.transform.parent.localPosition,target) <= speed)
            {
                this.transform.parent.localPosition = target;
                break;
            }
            this.transform.parent.localPosition += dir * speed;
            yield return wf;
        }
        stopPlay = true;
        // The label appears one second after the roll ends.
        yield return new WaitForSeconds(1);
        CreateBallText();

    }

    /// <summary>
    /// Works like CreateCylText, but the label sits 200 units below, the layer is 11 and it calls
    /// CAS1.Finish.
    /// </summary>
    private void CreateBallText()
    {
        var text = UguiMaker.newText(string.Empty,transform);
        UguiMaker.InitGameObj(text.gameObject,this.transform,"ball_text",new Vector3(0,-200,0),Vector3.one);
        text.alignment = TextAnchor.MiddleCenter;
        text.fontSize = 90;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        if (ApkInfo.IsChinese())
        {
            text.font = Global.instance.mFontKimi;
            text.text = "球体";        
        }
        else
        {
            text.fontSize = 70;
            text.font = Global.instance.mFontKimi;
            text.text = "Sphere";        
        }	
        this.gameObject.layer = 11;
        CylinderAndSphereCtrl.gInstanse.CAS1.Finish();
    }

    public void CtrlBallJump()
    {
        StartCoroutine(BallJump());
    }
    /// <summary>
    /// Hops the parent up to 50 units and back. i runs 0, 0.08, ... 0.96 (13 steps), so sin(π·i)
    /// rises to about 0.998 at i = 0.48 and falls to about 0.125. The final line then snaps the
    /// parent back to its start position.
    /// </summary>
    private System.Collections.IEnumerator BallJump()
    {
        this.bc.enabled = false;
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        float height = 50;
        var init = this.transform.parent.localPosition;
        var temp = this.transform.parent.localPosition;
        float y = this.transform.parent.localPosition.y;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for(float i=0;i<=1;i+=0.08f)
        {
            p = Mathf.Sin(Mathf.PI * i*1);
            temp.y = y + height * p;
            this.transform.parent.localPosition = temp;
                
            yield return wf;
        }
        this.bc.enabled = true;
        this.transform.parent.localPosition = init;
    }
}
