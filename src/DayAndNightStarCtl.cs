/*
 * Runs a connect-the-stars puzzle. Init builds the star positions and required links for twelve
 * constellations once, Begin picks the sequence to play, and TBegin slides in a frame with a tip
 * image and places pooled star objects. While temp_update is true, Update turns a mouse press,
 * drag and release into a line from one star to the nearest star under the cursor, keyed "a-b" by
 * star indices and colored red when the pair is not a required link. CheckOver compares the active
 * lines with the required keys after each release. A full match starts TCheckOver, which shows the
 * finished picture, clears the board and either loads the next constellation or, after five,
 * switches to the night scene. Lines and stars are pooled: an inactive line is free for reuse, and
 * stars are parked at 9999,9999 when not in play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DayAndNightStarCtl : MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mRtranStar;
    public RectTransform mRtranLine;
    public RawImage mBg;
    public Image mBgFrame;
    public Image mTip;
    public Image mShow;
    public Button mBtnReturn;
    public GameObject mEffectStar;
    public ParticleSystem mEffectStarFly;
    /// <summary>
    /// Count of constellations finished this session; it indexes m_star_types, so it must stay
    /// below that list's count whenever m_id is read.
    /// </summary>
    public int m_star_count;
    /// <summary>
    /// mIndex of the star where the current drag began, used to build the link key on release.
    /// </summary>
    public int temp_select_star_index;

    /// <summary>
    /// Constellation id 0 to 11 mapped to its layout and required links; filled once by Init, so
    /// Init must run before Begin.
    /// </summary>
    Dictionary<int, DayAndNightStarData> mDicData = new Dictionary<int, DayAndNightStarData>();
    /// <summary>
    /// Pool of 18 star objects created on the first TBegin and reused by every constellation.
    /// </summary>
    List<DayAndNightStar> mStars = new List<DayAndNightStar>();
    /// <summary>
    /// Pool of line objects; an active line is in use, and deactivating it returns it to
    /// GetFreeLine.
    /// </summary>
    List<DayAndNightStarLine> mLines = new List<DayAndNightStarLine>();
    /// <summary>
    /// Display names indexed by constellation id; TCheckOver joins one with ApkInfo.GetTipsLastName
    /// to name the voice tip it plays.
    /// </summary>
    string[] star_names = { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座", "水瓶座", "双鱼座" };
    /// <summary>
    /// Constellation ids in play order for this session, filled by Begin.
    /// </summary>
    public List<int> m_star_types = new List<int>();

    /// <summary>
    /// Gates all input in Update; TCheckOver clears it while the finished picture plays and sets it
    /// again at its end.
    /// </summary>
    public bool temp_update = true;
    /// <summary>
    /// Id of the current constellation; throws once m_star_count has run past the end of
    /// m_star_types.
    /// </summary>
    public int m_id
    {
        get { return m_star_types[m_star_count]; }
    }
    /// <summary>
    /// Layout of the current constellation; needs Init to have filled mDicData first.
    /// </summary>
    public DayAndNightStarData m_data
    {
        get { return mDicData[m_id]; }
    }
    /// <summary>
    /// Handles one drag per mouse press: button-down picks the start star and takes a line, holding
    /// stretches and turns the line toward the cursor, and release snaps it to an end star and
    /// grades the link.
    /// </summary>
    void Update()
    {
        if (!temp_update) return;

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 local_pos = Common.getMouseLocalPos(transform);
            RaycastHit[] hits = Common.getMouseRayHits();
            DayAndNightStar star = null;
            // Large sentinel so the first star hit becomes the nearest; when several star
            // colliders lie under the cursor, the one whose position is closest to the cursor in
            // this transform's local space wins.
            float min_dis = 99999;
            foreach (var hit in hits)
            {
                DayAndNightStar temp_star = hit.collider.gameObject.GetComponent<DayAndNightStar>();
                if (null != temp_star)
                {
                    float temp_dis = Vector3.Distance(temp_star.mRtran.anchoredPosition3D, local_pos);
                    if (min_dis > temp_dis)
                    {
                        min_dis = temp_dis;
                        star = temp_star;
                    }
                }
            }
            // Pressing where no star is hit starts no drag, so the held and release branches then
            // do nothing but CheckOver and the reset.
            if (null != star)
            {
                DayAndNightStar.gSelect = star;
                DayAndNightStarLine.gSelect = GetFreeLine();
                DayAndNightStarLine.gSelect.mRtran.anchoredPosition3D = star.mRtran.anchoredPosition3D;
                // Width 35 and zero length, so the line starts as a point on the start star.
                DayAndNightStarLine.gSelect.mRtran.sizeDelta = new Vector2(35, 0);
                DayAndNightStarLine.gSelect.mStar.color = Color.white;
                // Pooled lines keep their old key, so it is cleared here; an empty key can match
                // neither the duplicate check nor a required link on release.
                DayAndNightStarLine.gSelect.mTempKey = String.Empty;
                temp_select_star_index = star.mIndex;
                mEffectStar.transform.localPosition = star.mRtran.anchoredPosition3D;
                DayAndNightCtl.instance.mSound.PlayShortDefaultAb("ef叮紧张心跳");
                DayAndNightCtl.instance.mSound.PlayShort("按钮2");
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (null != DayAndNightStarLine.gSelect && null != DayAndNightStar.gSelect)
            {
                Vector3 local_pos = Common.getMouseLocalPos(transform);
                float dis = Vector3.Distance(DayAndNightStar.gSelect.mRtran.anchoredPosition3D, local_pos);
                // The line's height is its length, so it reaches from the start star to the
                // cursor.
                DayAndNightStarLine.gSelect.mRtran.sizeDelta = new Vector2(35, dis);

                Vector3 t_vec = local_pos - DayAndNightStar.gSelect.mRtran.anchoredPosition3D;
                // Vector3.Angle gives only 0 to 180 degrees, so the sign comes from the cross
                // product: for t_vec (x, y, 0) crossed with up, z equals x. Example: a cursor 100
                // right of and 100 above the star gives angle 45 and z 100 > 0, so the line is
                // rotated -45 degrees and leans right; with the cursor on the left it gets +45.
                float angle = Vector3.Angle(Vector3.up, t_vec);
                if (Vector3.Cross(t_vec, Vector3.up).z > 0)
                {
                    DayAndNightStarLine.gSelect.mRtran.localEulerAngles = new Vector3(0, 0, -angle);
                }
                else
                {
                    DayAndNightStarLine.gSelect.mRtran.localEulerAngles = new Vector3(0, 0, angle);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (null != DayAndNightStarLine.gSelect && null != DayAndNightStar.gSelect)
            {
                Vector3 local_pos = Common.getMouseLocalPos(transform);
                // Same nearest-star search as on press, now for the end star.
                RaycastHit[] hits = Common.getMouseRayHits();
                DayAndNightStar star = null;
                float min_dis = 99999;
                foreach (var hit in hits)
                {
                    DayAndNightStar temp_star = hit.collider.gameObject.GetComponent<DayAndNightStar>();
                    if (null != temp_star)
                    {
                        float temp_dis = Vector3.Distance(temp_star.mRtran.anchoredPosition3D, local_pos);
                        if (min_dis > temp_dis)
                        {
                            min_dis = temp_dis;
                            star = temp_star;
                        }
                    }
                }
                // Releasing on no star or on the start star itself returns the line to the pool.
                if (null != star && DayAndNightStar.gSelect != star)
                {
                    mEffectStarFly.transform.localPosition = star.mRtran.anchoredPosition3D;
                    mEffectStarFly.Emit(5);
                    DayAndNightCtl.instance.mSound.PlayShort("gameover_show");
                    DayAndNightCtl.instance.mSound.PlayShort("select1");
                    // Length and angle are recomputed from star to star, so the finished line ends
                    // exactly on the end star rather than at the cursor.
                    DayAndNightStarLine.gSelect.mRtran.sizeDelta = new Vector2(35, Vector3.Distance(DayAndNightStar.gSelect.mRtran.anchoredPosition3D, star.mRtran.anchoredPosition3D));
                    Vector3 t_vec = star.mRtran.anchoredPosition3D - DayAndNightStar.gSelect.mRtran.anchoredPosition3D;
                    float angle = Vector3.Angle(Vector3.up, t_vec);
                    if (Vector3.Cross(t_vec, Vector3.up).z > 0)
                    {
                        DayAndNightStarLine.gSelect.mRtran.localEulerAngles = new Vector3(0, 0, -angle);
                    }
                    else
                    {
                        DayAndNightStarLine.gSelect.mRtran.localEulerAngles = new Vector3(0, 0, angle);
                    }

                    // Keys are star index pairs in drag order; building both orders lets a link
                    // drawn either way match. Example: dragging from star 10 to star 2 gives key1
                    // 10-2 and key2 2-10.
                    string key1 = temp_select_star_index + "-" + star.mIndex;
                    string key2 = star.mIndex + "-" + temp_select_star_index;

                    bool is_haved = false;
                    // Looks for another active line already joining the same pair; the new line
                    // itself is passed over because its key is still empty.
                    for (int i = 0; i < mLines.Count; i++)
                    {
                        if (!mLines[i].gameObject.activeSelf) continue;
                        if (mLines[i].mTempKey.Equals(key1) || mLines[i].mTempKey.Equals(key2)) { is_haved = true; break; }
                    }
                    // A repeated pair is dropped rather than stored twice; otherwise the key is
                    // stored in the orientation found in line_keys, so CheckOver can match it
                    // exactly. In the example above, 2-10 is stored.
                    if (is_haved)
                    {
                        DayAndNightStarLine.gSelect.gameObject.SetActive(false);
                    } else if (m_data.line_keys.Contains(key1))
                    {
                        DayAndNightStarLine.gSelect.mTempKey = key1;
                    }
                    else if (m_data.line_keys.Contains(key2))
                    {
                        DayAndNightStarLine.gSelect.mTempKey = key2;
                    }
                    else
                    {
                        // A pair not in line_keys stays drawn in red under key1, is recorded
                        // through GlobalParam.AddQuesError, and makes CheckOver fail for as long
                        // as the line stays active.
                        DayAndNightStarLine.gSelect.mTempKey = key1;
                        DayAndNightStarLine.gSelect.mStar.color = new Color(1, 0, 0, 1);
                        GlobalParam.AddQuesError();
                    }
                }
                else
                {
                    DayAndNightStarLine.gSelect.gameObject.SetActive(false);
                }
            }
            // Runs after every release, including a release with no drag in progress.
            CheckOver();
            // Clearing both selections ends the drag, so held-button frames do nothing until the
            // next press.
            DayAndNightStarLine.gSelect = null;
            DayAndNightStar.gSelect = null;
            // Parks the press effect off screen.
            mEffectStar.transform.localPosition = new Vector3(9999, 9999, 0);
        }
    }
    /// <summary>
    /// Succeeds only when the active lines and line_keys match one to one. Each active line's key
    /// is removed from a copy of line_keys; a key that is not found, from a wrong or repeated link,
    /// fails at once, and any key left over means links are missing. Example: constellation 0 needs
    /// 0-1, 1-2 and 2-3, and three lines with those keys empty the copy and start TCheckOver.
    /// </summary>
    public void CheckOver()
    {
        bool isover = true;

        // A copy, so removing matched keys leaves the constellation data unchanged.
        List<string> temp_keys = new List<string>();
        for (int i = 0; i < m_data.line_keys.Count; i++) temp_keys.Add(m_data.line_keys[i]);

        for (int i = 0; i < mLines.Count; i++)
        {
            if (!mLines[i].gameObject.activeSelf) continue;
            if (temp_keys.Contains(mLines[i].mTempKey))
            {
                temp_keys.Remove(mLines[i].mTempKey);
            }
            else
            {
                isover = false;
                break;
            }
        }
        if (temp_keys.Count > 0) isover = false;

        if (isover)
        {
            // Started by name, so renaming TCheckOver breaks this call; the coroutine clears
            // temp_update before its first yield, so input stops from here on.
            StartCoroutine("TCheckOver");
            GlobalParam.AddQuesCorrect();
        }
    }
    /// <summary>
    /// Builds the return button, the effects and the twelve constellation layouts. The null check
    /// on mRtran turns repeat calls into no-ops, which also keeps mDicData.Add from meeting
    /// duplicate keys.
    /// </summary>
    public void Init()
    {
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();

            mBg = UguiMaker.newRawImage("mBg", transform, "dayandnight_texture", "bg_star");
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);

            mBtnReturn = UguiMaker.newButton("mBtnReturn", transform, "dayandnight_sprite", "button_return");
            mBtnReturn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 80, -330);
            mBtnReturn.onClick.AddListener(OnClkReturn);

            // Both effects start parked at 9999,9999, off screen until moved onto a star.
            mEffectStar = UguiMaker.InitGameObj(ResManager.GetPrefab("dayandnight_prefab", "effect_star"), transform, "mEffectStar", new Vector3(9999, 9999, 0), Vector3.one);
            mEffectStarFly = UguiMaker.InitGameObj(ResManager.GetPrefab("dayandnight_prefab", "effect_star_fly"), transform, "mEffectStar", new Vector3(9999, 9999, 0), Vector3.one).GetComponent<ParticleSystem>();

            // Star positions per constellation, in this transform's local space; list n belongs to
            // constellation id n, and a star's index is its place in its list.
            List<Vector3> l_0 = new List<Vector3>()
            {
                new Vector3(-134, 167, 0),
                new Vector3(174, -82, 0),
                new Vector3(329, -165,0),
                new Vector3(482, -118, 0)
            };

            List<Vector3> l_1 = new List<Vector3>()
            {
                new Vector3(  8, 256, 0),
                new Vector3(156, 126, 0),
                new Vector3(163, -27, 0),
                new Vector3(248.3f, 12.6f, 0),
                new Vector3(290,-156, 0),
                new Vector3(460,-255, 0),
                new Vector3(-106,75, 0),
                new Vector3(34, -41, 0),
            };

            List<Vector3> l_2 = new List<Vector3>()
            {
                new Vector3(-61.92f,-300.84f,0),
                new Vector3( 42.96f,-279.48f,0),
                new Vector3( 73.2f,  -91.2f,0),
                new Vector3( 395.04f, -333.48f,0),
                new Vector3( 289.2f,-276.6f,0),
                new Vector3( 281.04f,-111,0),
                new Vector3( 330.84f, 66.24f,0),
                new Vector3( 417.6f, -21.48f,0),
                new Vector3( 280.08f, 253.56f,0),
                new Vector3(  94.68f, 244.56f,0),
                new Vector3(  15.96f, 40.92f,0),
                new Vector3( -58.32f, -54,0)
            };

            List<Vector3> l_3 = new List<Vector3>()
            {
                new Vector3(-99,203,0),
                new Vector3( 32, -5,0),
                new Vector3( 59,-282,0),
                new Vector3(393,-165,0),
            };

            List<Vector3> l_4 = new List<Vector3>()
            {
                new Vector3(333,201.69f,0),
                new Vector3(227,236,0),
                new Vector3(146,113.9f,0),
                new Vector3(171,  34,0),
                new Vector3(281,  24,0),
                new Vector3(384,-82,0),
                new Vector3(78,-165,0),
                new Vector3( -89.3f,-225.5f,0),
                new Vector3(-38,-93,0),
            };

            List<Vector3> l_5 = new List<Vector3>()
            {
                new Vector3(-1.1f, 110.9f,0),
                new Vector3( 91,  53.5f,0),
                new Vector3( 90.9f, -65.3f,0),
                new Vector3( 22.2f,-142.1f,0),
                new Vector3(-40.4f,-296.1f,0),
                new Vector3( 272.4f, 287.9f,0),
                new Vector3(298.4f, 194.2f,0),
                new Vector3(266.3f, 98.7f,0),
                new Vector3(251.3f, -31,0),
                new Vector3(313.2f,-137.7f,0),
                new Vector3(246.7f,-259.4f,0),
                new Vector3(190,-240.7f,0),
                new Vector3(140.1f,-336.4f,0),
            };

            List<Vector3> l_6 = new List<Vector3>()
            {
                new Vector3(-103,-266, 0),
                new Vector3( -48, -141, 0),
                new Vector3(-119,  33, 0),
                new Vector3(146,221,0),
                new Vector3(356,-6,0),
                new Vector3(303,-205,0),
                new Vector3(390,-249,0),
            };

            List<Vector3> l_7 = new List<Vector3>()
            {
                new Vector3(-121.5f, -99, 0),
                new Vector3(-225,-183.6f,0),
                new Vector3( -26.1f,-303.3f,0),
                new Vector3(138.6f,-241.2f,0),
                new Vector3(211.5f,-0.90f,0),
                new Vector3( 419.4f,  225,0),
                new Vector3(463.5f, 128.7f,0),
                new Vector3(439.2f, -8.1f,0),
            };

            List<Vector3> l_8 = new List<Vector3>()
            {
                new Vector3(-88, 259,0),
                new Vector3( 50,  174,0),
                new Vector3( 97,  250,0),
                new Vector3( 87, 42,0),
                new Vector3(168,  31,0),
                new Vector3(267,61,0),
                new Vector3(312, 199,0),
                new Vector3(302,-19,0),
                new Vector3(372,-42,0),
                new Vector3(488,54,0),
                new Vector3(257,-124,0),
                new Vector3(311,-169,0),
                new Vector3( 29,4,0),
                new Vector3(-83,  52,0),
                new Vector3(-132, -34,0),
                new Vector3(-41,-277,0),
                new Vector3(109,-231,0),
                new Vector3( 99,-333,0)
            };

            List<Vector3> l_9 = new List<Vector3>()
            {
                new Vector3( -18,  -49, 0),
                new Vector3( 326,  277, 0),
                new Vector3( 292,  -81, 0),
                new Vector3( 346, -179, 0),
                new Vector3( 371, -325, 0),
                new Vector3( 131, -205, 0),
            };

            List<Vector3> l_10 = new List<Vector3>()
            {
                new Vector3(  432,  224,0),
                new Vector3(  301,  153,0),
                new Vector3(84,68,0),
                new Vector3( 204,  -44,0),
                new Vector3(394, -42,0),
                new Vector3( 31,-48,0),
                new Vector3( 183, -182,0),
                new Vector3(424,-318,0),
                new Vector3( 33,-320,0),
                new Vector3(-170,-105,0)
            };

            List<Vector3> l_11 = new List<Vector3>()
            {
                new Vector3(-53, 221,0),
                new Vector3( -143, 139,0 ),
                new Vector3( -103, 58,0),
                new Vector3( -181,  -290, 0),
                new Vector3(26,-185,0),
                new Vector3( 212, -146, 0),
                new Vector3(320, -116,0),
                new Vector3(405,-42,0),
                new Vector3(504, -105,0),
                new Vector3(453,-207, 0 ),
                new Vector3( 339,  -227, 0)
            };

            // Required links as a-b pairs of indices into the matching position list; a star named
            // in three pairs, such as 1 in 0-1, 1-2 and 1-3 of list 3, is a branch point. The
            // largest list, l_8, has 18 stars, which matches the 18 pooled stars created in
            // TBegin.
            List<string> l_line_0 = new List<string>() { "0-1", "1-2", "2-3" };
            List<string> l_line_1 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-5", "6-7", "7-4" };
            List<string> l_line_2 = new List<string>() { "0-1", "1-2", "2-10", "3-4", "4-5", "5-6", "7-6", "6-8", "8-9", "9-10", "10-11" };
            List<string> l_line_3 = new List<string>() { "0-1", "1-2", "1-3" };
            List<string> l_line_4 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-5", "5-6", "6-7", "7-8", "8-3" };
            List<string> l_line_5 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "5-6", "6-7", "7-8", "8-9", "9-10", "10-11", "11-12", "1-7", "2-9" };
            List<string> l_line_6 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-5", "5-6" };
            List<string> l_line_7 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-6", "5-6", "6-7" };
            List<string> l_line_8 = new List<string>() { "0-1", "1-2", "1-3", "3-4", "4-5", "5-6", "5-7", "7-8", "8-9", "7-10", "10-11", "3-12", "12-13", "13-14", "14-15", "15-16", "15-17" };
            List<string> l_line_9 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-5", "5-0" };
            List<string> l_line_10 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "2-5", "5-6", "6-7", "7-8", "8-9", "9-5" };
            List<string> l_line_11 = new List<string>() { "0-1", "1-2", "2-3", "3-4", "4-5", "5-6", "6-7", "7-8", "8-9", "9-10", "10-5" };

            // Each entry also carries a placement and scale for the finished picture that
            // TCheckOver shows.
            DayAndNightStarData data_0 = new DayAndNightStarData(l_0, l_line_0, new Vector3(141, -8, 0), 1.0f);
            DayAndNightStarData data_1 = new DayAndNightStarData(l_1, l_line_1, new Vector3(201, -20, 0), 1.3f);
            DayAndNightStarData data_2 = new DayAndNightStarData(l_2, l_line_2, new Vector3(198, -23.72f, 0), 1.4f);
            DayAndNightStarData data_3 = new DayAndNightStarData(l_3, l_line_3, new Vector3(156, -44, 0), 1.2f);
            DayAndNightStarData data_4 = new DayAndNightStarData(l_4, l_line_4, new Vector3(136.3f, -10, 0), 1.3f);
            DayAndNightStarData data_5 = new DayAndNightStarData(l_5, l_line_5, new Vector3(176, -22.65f, 0), 1.3f);
            DayAndNightStarData data_6 = new DayAndNightStarData(l_6, l_line_6, new Vector3(129, -37, 0), 1.3f);
            DayAndNightStarData data_7 = new DayAndNightStarData(l_7, l_line_7, new Vector3(160.8f, -22.6f, 0), 1.2f);
            DayAndNightStarData data_8 = new DayAndNightStarData(l_8, l_line_8, new Vector3(138, -12, 0), 1.3f);
            DayAndNightStarData data_9 = new DayAndNightStarData(l_9, l_line_9, new Vector3(151, -37, 0), 1.3f);
            DayAndNightStarData data_10 = new DayAndNightStarData(l_10, l_line_10, new Vector3(184, 1, 0), 1.5f);
            DayAndNightStarData data_11 = new DayAndNightStarData(l_11, l_line_11, new Vector3(176, -41, 0), 1.5f);

            mDicData.Add(0, data_0);
            mDicData.Add(1, data_1);
            mDicData.Add(2, data_2);
            mDicData.Add(3, data_3);
            mDicData.Add(4, data_4);
            mDicData.Add(5, data_5);
            mDicData.Add(6, data_6);
            mDicData.Add(7, data_7);
            mDicData.Add(8, data_8);
            mDicData.Add(9, data_9);
            mDicData.Add(10, data_10);
            mDicData.Add(11, data_11);

        }
    }
    /// <summary>
    /// Starts a session of five constellations from the first; Init must have run so that m_data
    /// resolves, and because m_star_count is reset here, a new call restarts the sequence.
    /// </summary>
    public void Begin()
    {
        temp_update = true;
        m_star_count = 0;
        // The returned list supplies m_id for each round; it must hold at least five ids, since
        // TCheckOver keeps advancing until m_star_count reaches 5.
        m_star_types = Common.GetMutexValue(0, 11, 5);
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb("星星规则"+ApkInfo.GetTipsLastName(), 1f, true);
        StartCoroutine("TBegin");
    }

    /// <summary>
    /// Sets up one round: creates the frame, tip, picture and containers on first use, swaps the
    /// tip sprite for the current constellation, slides the frame in, then shows one pooled star
    /// per position and hides the rest.
    /// </summary>
    IEnumerator TBegin()
    {
        Debug.Log("星座index=" + m_id);
        if (null == mBgFrame)
        {
            mBgFrame = UguiMaker.newImage("mBgFrame", transform, "dayandnight_sprite", "star_frame");
            mBgFrame.rectTransform.pivot = new Vector2(0.5f, 1);

            mTip = UguiMaker.newImage("mTip", mBgFrame.transform, "dayandnight_sprite", "star_frame");
            mTip.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            mTip.rectTransform.anchoredPosition = new Vector2(-10.48f, -45);


            // mShow is created with the first round's sprite and then hidden; TCheckOver sets its
            // sprite each time it is shown.
            mShow = UguiMaker.newImage("mShow", transform, "dayandnight_sprite", "star_show" + m_id);
            mRtranLine = UguiMaker.newGameObject("mRtranLine", transform).GetComponent<RectTransform>();
            mRtranStar = UguiMaker.newGameObject("mRtranStar", transform).GetComponent<RectTransform>();
            mShow.SetNativeSize();
            mShow.transform.localPosition = m_data.show_pos;
            mShow.transform.localScale = new Vector3(m_data.show_scale, m_data.show_scale, 1);
        }
        mShow.gameObject.SetActive(false);
        // Same id as m_id, so the tip matches the constellation being placed.
        mTip.sprite = ResManager.GetSprite("dayandnight_sprite", "star_tip" + m_star_types[m_star_count].ToString());
        mTip.SetNativeSize();

        // Fifty steps of 0.02 with a sine ease move the frame from y 860 down to half the screen
        // height, fast at first and slowing at the end; the loop stops at i = 0.98, so the
        // assignment after it snaps the frame exactly.
        for (float i = 0; i < 1.0f; i += 0.02f)
        {
            mBgFrame.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-434, 860), new Vector2(-434, Common.gHeight * 0.5f), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mBgFrame.rectTransform.anchoredPosition = new Vector2(-434, Common.gHeight * 0.5f);
        // The star pool is built only once; all 18 stars start parked off screen, and the short
        // wait happens only on that first build.
        if (mStars.Count == 0)
        {
            for (int i = 0; i < 18; i++)
            {
                DayAndNightStar star = null;
                star = UguiMaker.newGameObject(i.ToString(), mRtranStar).AddComponent<DayAndNightStar>();
                star.Init(i);
                mStars.Add(star);
                star.mRtran.anchoredPosition = new Vector2(9999, 9999);
            }
            yield return new WaitForSeconds(0.3f);
        }
        // Stars 0 to count-1 take the constellation's positions in order, so a star's index
        // matches the indices in line_keys, and the remaining pooled stars are hidden. For
        // constellation 0, stars 0 to 3 are shown and 4 to 17 are hidden.
        for (int i = 0; i < 18; i++)
        {
            if (i < m_data.star_poss.Count)
            {
                mStars[i].gameObject.SetActive(true);
                mStars[i].mRtran.anchoredPosition3D = m_data.star_poss[i];
                mStars[i].Show();
            }
            else
            {
                mStars[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Plays the completion: input is blocked, the finished picture fades in at twice its scale and
    /// its name is spoken, and after two seconds the board is cleared and m_star_count advances.
    /// The fifth completion leaves for the night scene; otherwise the picture fades, the frame
    /// slides out and TBegin starts the next round.
    /// </summary>
    IEnumerator TCheckOver()
    {
        DayAndNightCtl.instance.mSound.PlayShort("08-蓝圈", 0.3f);
        temp_update = false;
        mShow.gameObject.SetActive(true);
        mShow.sprite = ResManager.GetSprite("dayandnight_sprite", "star_show" + m_id);
        mShow.SetNativeSize();
        mShow.transform.localPosition = m_data.show_pos;
        mShow.transform.localScale = new Vector3(m_data.show_scale * 2, m_data.show_scale * 2, 1);
        for (float i = 0; i < 1.0f; i += 0.02f)
        {
            mShow.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        mShow.color = Color.white;
        DayAndNightCtl.instance.mSound.PlayTipDefaultAb(star_names[m_id] + ApkInfo.GetTipsLastName(), 1f, false);
        yield return new WaitForSeconds(2.0f);
        // Deactivating every line returns them all to the pool for the next round.
        for (int i = 0; i < mLines.Count; i++)
        {
            mLines[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mStars.Count; i++)
        {
            mStars[i].mRtran.anchoredPosition = new Vector2(9999, 9999);
        }
        m_star_count++;
        // The session length is fixed at five constellations here.
        if (m_star_count == 5)
        {
            DayAndNightCtl.instance.GotoScene("night");
        }
        else
        {
            DayAndNightCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i = 0; i < 1.0f; i += 0.02f)
            {
                mShow.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.Sin(Mathf.PI / 2 * i));
                mBgFrame.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-434, Common.gHeight * 0.5f), new Vector2(-434, 860), Mathf.Sin(Mathf.PI / 2 * i));
                yield return new WaitForSeconds(0.01f);
            }
            mBgFrame.rectTransform.anchoredPosition = new Vector2(-434, 860);
            mShow.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
            // TBegin runs up to its first yield before temp_update is set below, so input resumes
            // while the frame is still sliding in.
            StartCoroutine("TBegin");
        }
        temp_update = true;
    }
    /// <summary>
    /// Returns the first inactive pooled line, reactivated, or creates a new one under mRtranLine
    /// when all are in use; the caller must reset its position, size, color and key.
    /// </summary>
    public DayAndNightStarLine GetFreeLine()
    {
        for (int i = 0; i < mLines.Count; i++)
        {
            if (!mLines[i].gameObject.activeSelf)
            {
                mLines[i].gameObject.SetActive(true);
                return mLines[i];
            }
        }
        DayAndNightStarLine line = UguiMaker.newGameObject("mLine", mRtranLine).AddComponent<DayAndNightStarLine>();
        line.Init();
        mLines.Add(line);
        return line;
    }
    /// <summary>
    /// Plays the click sound and button animation, then defers the scene change by 0.5 seconds
    /// through Invoke, which finds InvokeReturn by name, so renaming that method breaks the button.
    /// </summary>
    public void OnClkReturn()
    {
        DayAndNightCtl.instance.mSound.PlayShort("按钮0");
        Global.instance.PlayBtnClickAnimation(this.mBtnReturn.transform);
        this.Invoke("InvokeReturn", 0.5f);
    }

    /// <summary>
    /// Clears the board like the end of a round, returning lines to the pool and parking stars,
    /// then switches to the night scene without resetting m_star_count, which Begin resets on the
    /// next session.
    /// </summary>
    public void InvokeReturn()
    {
        for (int i = 0; i < mLines.Count; i++)
        {
            mLines[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mStars.Count; i++)
        {
            mStars[i].mRtran.anchoredPosition = new Vector2(9999, 9999);
        }
        DayAndNightCtl.instance.GotoScene("night");
    }
}
