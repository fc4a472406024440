/*
 * Drives a Spine-animated character that walks along a horizontally scrolling UI strip and reacts
 * to clicks. Start builds its shadow, skeleton, click collider and looping step sound. It also
 * starts a once-per-second timer, InvokeSpine, which counts m_delaytime down to play idle
 * variations. The owner must call Flush after Start, passing the scrolled content RectTransform;
 * Flush runs a three-state machine that handles clicks while idle, walks the character left or
 * right, and pans the content to follow it. SetGoPos sets mGoPosX, the walk target, where -1 means
 * no target.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;

public class TwoPackKbao : MonoBehaviour {

    enum State {
        Idle_Click,
        Run2Left,
        Run2Right,
    }
    
    State mState;
    RectTransform mRtran;
    SkeletonGraphic mSpine;
    Image mShadow;
    BoxCollider mBox;

    AudioSource mAudioStep;

    /// <summary>
    /// Index 0 is the base loop; InvokeSpine picks index 1 or 2 at random and plays index 3 on its
    /// own.
    /// </summary>
    List<string> mspineIdle = new List<string>()
    {
        "Idle",
        "Idle_random_1",
        "Idle_random_2",
        "Idle_random_3"
    };
    /// <summary>
    /// Timestamps of recent clicks on this character, trimmed to the last five, used to detect
    /// rapid clicking.
    /// </summary>
    List<float> m_click_time = new List<float>();

    /// <summary>
    /// Target x in the character's anchored coordinates; Flush only walks toward it while it is
    /// above 0 and resets it to -1 on arrival.
    /// </summary>
    public float mGoPosX = -1;
    /// <summary>
    /// Seconds left before idle variations begin; decremented once per second by InvokeSpine and
    /// refilled by FlushInovkeDelay.
    /// </summary>
    int m_delaytime = 0;
    /// <summary>
    /// Next click reaction, 1 to 4; the dizzy branch sets it to 5 so further clicks stay dizzy
    /// until InvokeSpine resets it to 1.
    /// </summary>
    int m_index_click = 1;

    /// <summary>
    /// Plays on Spine track 1. A single name replaces the track and loops. With several names, the
    /// first replaces the track, middle ones are queued to play once each, and the last is queued
    /// looping. Returns the looping entry, or null when no names are given.
    /// </summary>
    public TrackEntry PlaySpine(params string[] action)
    {
        TrackEntry item = null;
        if (action.Length == 1)
        {
            item = mSpine.AnimationState.SetAnimation(1, action[0], true);
        }
        else
        {
            for (int i = 0; i < action.Length; ++i)
            {
                if (i == 0)
                {
                    mSpine.AnimationState.SetAnimation(1, action[i], false);
                }
                else if (i == action.Length - 1)
                {
                    item = mSpine.AnimationState.AddAnimation(1, action[i], true, 0f);
                }
                else
                {
                    mSpine.AnimationState.AddAnimation(1, action[i], false, 0f);
                }
            }
        }
        return item;
    }

    /// <summary>
    /// Turns a screen x measured from the screen centre into a walk target. The x is first clamped
    /// to 200 units inside either edge. pos then adds the content's scroll offset and half the
    /// width: width 1280, scroll x -500 and screen_pos 100 give 500 + 640 + 100 = 1240.
    /// </summary>
    public void SetGoPos(float screen_pos, RectTransform scroll_rect)
    {
        bool b_left = screen_pos < -Common.gWidth * 0.5f + 200;
        bool b_right = screen_pos > Common.gWidth * 0.5f - 200;
        if (b_left)
        {
            screen_pos = -Common.gWidth * 0.5f + 200;
        }
        else if (b_right)
        {
            screen_pos = Common.gWidth * 0.5f - 200;
        }
        float pos = -scroll_rect.anchoredPosition.x + Common.gWidth * 0.5f + screen_pos;
        // A clamped tap only sets a target if the character is more than 250 units from that end
        // of the content; otherwise the previous target stays.
        if (b_left)
        {
            if (mRtran.anchoredPosition.x > 250)     //不用靠近最边缘，满足右移
            {
                mGoPosX = pos;
            }
        }
        else if (b_right)
        {
            if (mRtran.anchoredPosition.x < scroll_rect.sizeDelta.x - 250)//不用靠近最边缘，满足右移
            {
                mGoPosX = pos;
            }
        }
        else
        {
            mGoPosX = pos;
        }
    }

    void Awake()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
    }

    void Start()
    {
        mShadow = UguiMaker.newImage("mShadow", this.transform, "public", "shadow");
        mShadow.rectTransform.sizeDelta = new Vector3(245f, 87f);
        mShadow.color = new Color(0, 0, 0, 0.1f);
        // The skeleton is created here rather than in Awake, so Flush must not run before Start.
        mSpine = ResManager.GetPrefab("twopack_prefab", "kbao").GetComponent<SkeletonGraphic>();
        UguiMaker.InitGameObj(mSpine.gameObject, this.transform, "mSpine", new Vector3(0, -24.5f, 0), 0.7f * Vector3.one);     //0.7
        PlaySpine(mspineIdle[0]);
        mBox = gameObject.AddComponent<BoxCollider>();
        mBox.size = new Vector3(280f, 280f, 1f);
        // A centre at half the height makes the 280-unit box extend upward from the pivot; Flush
        // detects clicks by raycasting against this box.
        mBox.center = new Vector3(0f, mBox.size.y * 0.5f, 0);

        mAudioStep = gameObject.AddComponent<AudioSource>();
        mAudioStep.loop = true;
        mAudioStep.playOnAwake = false;
        mAudioStep.volume = 0.5f;
        mAudioStep.clip = ResManager.GetClip("a_default_sound", "伴随走路1");

        // The first call comes after 1 second, then one each second; since m_delaytime starts at
        // 0, the first idle variation plays on the ninth call, at -9.
        InvokeRepeating("InvokeSpine", 1, 1);
    }

    public void Flush(RectTransform scoreRect)
    {
        // posX is the character's x shifted by the content's scroll; the checks below treat 0 and
        // Common.gWidth as the visible edges.
        float length = scoreRect.anchoredPosition.x;
        float posX = length + mRtran.anchoredPosition.x;

        switch (mState)
        {
            case State.Idle_Click:
                // bGoLeft is true when the target lies to the right of the character and leads to
                // Run2Right; bGoRight is the reverse. Being within 80 units of a visible edge also
                // starts a walk back inward.
                bool bGoLeft = 0 < mGoPosX && mGoPosX > mRtran.anchoredPosition.x;
                bool bGoRight = 0 < mGoPosX && mGoPosX < mRtran.anchoredPosition.x;
                if (posX < 80 || bGoLeft)
                {
                    mState = State.Run2Right;
                    PlaySpine("Idle_L_go", "L_go");
                    PlaySoundStep();
                }
                else if (posX > Common.gWidth - 80 || bGoRight)
                {
                    mState = State.Run2Left;
                    PlaySpine("Idle_R_go", "R_go");
                    PlaySoundStep();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // Only the first hit on this character's own collider is handled, because of
                    // the break below.
                    foreach (RaycastHit hit in Common.getMouseRayHits())
                    {
                        if (gameObject == hit.collider.gameObject)
                        {
                            bool b_21_up = false;
                            // From the sixth click on, the oldest entry is dropped and the five
                            // kept are compared. Clicks at 10.3, 10.6, 10.9, 11.2 and 11.5 s span
                            // 1.2 s, which is under 2, so the dizzy reaction plays.
                            m_click_time.Add(Time.timeSinceLevelLoad);
                            if(5 < m_click_time.Count)
                            {
                                m_click_time.RemoveAt(0);
                                if(2 > m_click_time[4] - m_click_time[0])
                                {
                                    b_21_up = true;
                                }
                            }

                            if(b_21_up || 4 < m_index_click)
                            {
                                // The dizzy voice tip is skipped while Click_n is already current
                                // on track 1, so repeated dizzy clicks only restart the animation
                                // and the sound.
                                if(!mSpine.AnimationState.GetCurrent(1).Animation.Name.Equals("Click_n"))
                                {
                                    SoundManager.instance.PlayTip("a_default_sound", "额，好晕啊", 1, false);
                                }
                                PlaySpine("Click_n", "Idle");

                                FlushInovkeDelay(6, 10);

                                m_index_click = 5;
                                SoundManager.instance.PlayOnly("a_default_sound", "kbao_clickn", 1, false);
                            }
                            else
                            {
                                // Both arrays are indexed by m_index_click - 1, so the index must
                                // stay within 1 to 4 here.
                                string[] sound_list = { "kbao_click1", "kbao_click2", "kbao_click3", "kbao_click3" };
                                SoundManager.instance.PlayOnly("a_default_sound", sound_list[m_index_click - 1], 1, false);
                                string[] s1_list = { "嘿，快来找我玩", "小朋友快来找我玩啊", "恩_01", "恩_02" };
                                SoundManager.instance.PlayTip("a_default_sound", s1_list[m_index_click - 1], 1, false);

                                PlaySpine("Click_" + m_index_click, "Idle"); 

                                FlushInovkeDelay(6, 10);

                                // Cycles 1, 2, 3, 4, 1; the value 5 is only reached through the
                                // dizzy branch.
                                m_index_click++;
                                if(5 == m_index_click)
                                {
                                    m_index_click = 1;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case State.Run2Left:
                // Places the character 200 units past the right edge, so posX becomes exactly
                // Common.gWidth + 200, and the walk enters from there.
                if (posX > Common.gWidth + 200)  //左边消失了，切换为右边移动
                {
                    mRtran.anchoredPosition = new Vector2(-length + Common.gWidth + 200, -338f);
                }

                // Moves at 200 units per second while the Idle_R_go lead-in is current and at 700
                // once the R_go loop runs; at 60 frames per second that is about 3.3 and 11.7
                // units per frame.
                if (mSpine.AnimationState.GetCurrent(1).Animation.Name.Contains("Idle"))     //伴随滚动比人物移动慢
                {
                    mRtran.anchoredPosition -= new Vector2(200f * Time.deltaTime, 0);
                }
                else
                {
                    mRtran.anchoredPosition -= new Vector2(700f * Time.deltaTime, 0);
                }

                if(0 < mGoPosX)
                {
                    // On reaching the target the character returns to idle, waits 4 or 5 seconds
                    // before idle variations, clears the target and stops the step sound.
                    if (mRtran.anchoredPosition.x < mGoPosX)
                    {
                        mState = State.Idle_Click;
                        TrackEntry te = PlaySpine("R_go_Idle", mspineIdle[0]);
                        FlushInovkeDelay(4, 6);
                        mGoPosX = -1;
                        StopSoundStep();
                    }
                    else if(posX < Common.gWidth * 0.5f)
                    {
                        if (mSpine.AnimationState.GetCurrent(1).Animation.Name.Contains("Idle"))    
                        {
                            scoreRect.anchoredPosition += new Vector2(200f * Time.deltaTime, 0);  
                        }
                        else
                        {
                            scoreRect.anchoredPosition += new Vector2(700f * Time.deltaTime, 0);
                        }
                        if (scoreRect.anchoredPosition.x > 0)
                        {
                            scoreRect.anchoredPosition = Vector2.zero;
                        }
                    }
                }
                else
                {
                    // Without a target, the walk ends past the left edge or within 100 units of
                    // screen centre.
                    if (posX < 0 || 100 > Mathf.Abs(Common.gWidth * 0.5f - posX))                  //到中点 
                    {
                        mState = State.Idle_Click;
            
                        TrackEntry te = PlaySpine("R_go_Idle", mspineIdle[0]);
                        FlushInovkeDelay(4, 6);

                        StopSoundStep();
                    }
                }
                break;
            case State.Run2Right:
                // Mirrors the Run2Left wrap: the character is placed at posX -200 and walks in
                // from the left.
                if (posX < -200)      //右边消失了，切换为左边移动
                {
                    mRtran.anchoredPosition = new Vector2(-length - 200, -338f);
                }

                if (mSpine.AnimationState.GetCurrent(1).Animation.Name.Contains("Idle"))
                {
                    mRtran.anchoredPosition += new Vector2(200f * Time.deltaTime, 0);
                }
                else
                {
                    mRtran.anchoredPosition += new Vector2(700f * Time.deltaTime, 0);
                }

                if (0 < mGoPosX)
                {
                    if (mRtran.anchoredPosition.x > mGoPosX)
                    {
                        mState = State.Idle_Click;

                        TrackEntry te = PlaySpine("L_go_Idle", mspineIdle[0]);
                        FlushInovkeDelay(4, 6);
                        mGoPosX = -1;

                        StopSoundStep();
                    }
                    else if (posX > Common.gWidth * 0.5f)
                    {
                        if (mSpine.AnimationState.GetCurrent(1).Animation.Name.Contains("Idle"))   
                        {
                            scoreRect.anchoredPosition -= new Vector2(200f * Time.deltaTime, 0);
                        }
                        else
                        {
                            scoreRect.anchoredPosition -= new Vector2(700f * Time.deltaTime, 0);
                        }
                        if (scoreRect.anchoredPosition.x < -(scoreRect.sizeDelta.x - Common.gWidth))
                        {
                            scoreRect.anchoredPosition = new Vector2(-(scoreRect.sizeDelta.x - Common.gWidth), 0);
                        }
                    }
                }
                else
                {
                    // Without a target, the walk ends past the right edge or within 100 units of
                    // screen centre.
                    if (posX > Common.gWidth || 100 > Mathf.Abs(Common.gWidth * 0.5f - posX))
                    {
                        mState = State.Idle_Click;

                        TrackEntry te = PlaySpine("L_go_Idle", mspineIdle[0]);
                        FlushInovkeDelay(4, 6);

                        StopSoundStep();                   
                    }
                }              
                break;
        }       
    }

    /// <summary>
    /// Random.Range with ints excludes max, so (6, 10) gives 6 to 9 seconds and (4, 6) gives 4 or
    /// 5.
    /// </summary>
    void FlushInovkeDelay(int min, int max)
    {
        m_delaytime = UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Runs once per second. When the delay has run out while idle, clicks start over from reaction
    /// 1. Idle_random_1 or _2, followed by Idle, plays at delay 0, -9 and -16, and Idle_random_3
    /// plays looping at -25. After that nothing more plays until the delay is refilled; while
    /// walking, the method only counts down.
    /// </summary>
    void InvokeSpine()
    {
        m_delaytime--;
        switch (mState)
        {
            case State.Idle_Click:
                if(0 >= m_delaytime)
                {
                    m_index_click = 1;
                    if(0 == m_delaytime || -9 == m_delaytime || -16 == m_delaytime)
                    {
                        PlaySpine(mspineIdle[UnityEngine.Random.Range(1, 3)], "Idle");
                    }
                    else if (-25 == m_delaytime)
                    {                        
                        PlaySpine("Idle_random_3");
                    }
                }
                break;
            case State.Run2Left:
                break;
            case State.Run2Right:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// AudioSource.Play restarts the looping clip from its beginning each time a walk starts.
    /// </summary>
    public void PlaySoundStep()
    {
        mAudioStep.Play();
    }

    public void StopSoundStep()
    {
        if (mAudioStep.isPlaying)
        {
            mAudioStep.Stop();
        }
    }

}
