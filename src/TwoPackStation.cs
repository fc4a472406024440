/*
 * Drives one selectable lesson tile. Init draws the tile's order number from a running counter on
 * its head badge. Except for test-system tiles (mGameType 2), it also adds a free or limited-free
 * tag and a download arrow when the lesson's asset bundles are not all in persistent storage.
 * ClkStation routes a tap by mGameType and by the lesson status stored in StudentInfo: it opens
 * the lesson through TwoPackCtl, asks to download, asks for login, or opens payment, activity or
 * profile popups. A tile with a lock overlay only shakes. PlayFx and StopFx run and end an idle
 * wiggle-and-hop around mResetPos.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class TwoPackStation : MonoBehaviour
{
    /// <summary>
    /// Must name a SceneEnum member, because mGameEnum re-parses it on every read and Enum.Parse
    /// throws for any other text. For test-system tiles it also feeds the TestSystemEnum name that
    /// ClkStation builds.
    /// </summary>
    public string mGame = System.String.Empty;
    public SceneEnum mGameEnum { get { return (SceneEnum)System.Enum.Parse(typeof(SceneEnum), mGame); } }
    /// <summary>
    /// Home pose captured in Init. StopFx, OnDisable and the openable click paths put the tile back
    /// here, and TPlayFx hops relative to it.
    /// </summary>
    public Vector3 mResetPos = new Vector3();
    /// <summary>
    /// In ClkStation, 0 runs the lesson flow, 1 does nothing on tap and 2 runs the test-system
    /// flow. Only type 0 can receive a lock overlay.
    /// </summary>
    public int mGameType;
    public Image mLock;
    /// <summary>
    /// Set when TPlayFx starts and cleared only in StopFx. StopFx and OnDisable use it to tell
    /// whether the pose may have been moved.
    /// </summary>
    private bool m_playfx = false;

    void OnDisable()
    {
        // Disabling a GameObject halts its coroutines, which could leave the tile tilted or raised
        // mid-effect, so the home pose is restored here.
        if (m_playfx)
        {
            transform.localPosition = mResetPos;
            transform.localEulerAngles = Vector3.zero;
        }
    }

    public bool IsLock()
    {
        // The overlay's existence is the lock state. Unity's overloaded equality reports a
        // destroyed Image as null once destruction completes.
        return null != mLock;
    }

    /// <summary>
    /// orderNum is shared across tiles by ref and advances only for tiles whose head is active, so
    /// hidden heads don't use up a number. A child named head is required.
    /// </summary>
    public void Init(ref int orderNum)
    {
        mResetPos = transform.localPosition;
        Transform headtran = transform.Find("head");
        Transform bgtran = transform.Find("bgcolor");
        if (headtran.gameObject.activeSelf)
        {
            GameObject numroot = UguiMaker.newGameObject("num", headtran);
            Image[] numbers = null;
            
            // One digit uses a single sprite named by that digit. From 10 on, the tens and the
            // units are separate sprites, so 12 draws "1" and "2".
            if (orderNum < 10)
            {
                numbers = new Image[]
                {
                    UguiMaker.newImage("0", numroot.transform, "twopack_sprite", orderNum.ToString(), false, LoadResourcesEnum.Ab),
                };
            }
            else
            {
                numbers = new Image[]
                {
                    UguiMaker.newImage("0", numroot.transform, "twopack_sprite", (orderNum/10).ToString(), false, LoadResourcesEnum.Ab),
                    UguiMaker.newImage("0", numroot.transform, "twopack_sprite", (orderNum%10).ToString(), false, LoadResourcesEnum.Ab),
                };
                // Centres the two digits as a pair. With widths 20 and 30, the first sits at
                // -25+10=-15 and the second at -15+10+15=10, so together they span -25 to 25.
                numbers[0].transform.localPosition = new Vector3((numbers[0].rectTransform.sizeDelta.x + numbers[1].rectTransform.sizeDelta.x) * -0.5f + numbers[0].rectTransform.sizeDelta.x * 0.5f, 0, 0);
                numbers[1].transform.localPosition = numbers[0].transform.localPosition + new Vector3(numbers[0].rectTransform.sizeDelta.x * 0.5f + numbers[1].rectTransform.sizeDelta.x * 0.5f, 0, 0);
            }
            numroot.transform.localPosition = new Vector3(7.6f, -3.7f, 0);
            numroot.transform.localEulerAngles = new Vector3(0, 0, 11);
            orderNum ++;
        }
        // Test-system tiles stop here and get neither a status tag nor a download arrow.
        if (this.mGameType == 2)
        {
            return;
        }
        FlushStatusTag();
        //下载箭头
        bool exists = ABIsExists();
        // The arrow appears when any required bundle file is missing. ClkStation repeats the same
        // check to choose between opening the lesson and asking to download.
        if (!exists)
        {
            Image img_download = UguiMaker.newImage("ui_download", transform, "public", "ui_download", true, LoadResourcesEnum.Ab);
            img_download.transform.localScale = Vector3.one;
            img_download.transform.localPosition = Vector3.zero;
            img_download.rectTransform.SetAnchor(AnchorPresets.BottomRight, 40, -10);
        }
    }

    public void FlushStatusTag()
    {
        // Status 0 gets the free badge and status 3 the limited-free text; other statuses get no
        // tag. Each call adds new objects under the tile.
        if (StudentInfo.Get().mDataGame[this.mGameEnum].status == 0)
        {
            //new free
            Image img = UguiMaker.newImage("ui_free", transform, "public", "ui_free", true, LoadResourcesEnum.Ab);
            img.transform.localScale = Vector3.one;
            img.transform.localPosition = Vector3.zero;
            img.rectTransform.SetAnchor(AnchorPresets.TopRight, 25, 10);
        }
        if (StudentInfo.Get().mDataGame[this.mGameEnum].status == 3)
        {
            //限时免费
            Text txt = UguiMaker.newText("xiantxt", transform);
            txt.transform.localScale = Vector3.one;
            txt.text = "限免";
            txt.alignment = TextAnchor.MiddleCenter;
            txt.fontSize = 24;
            txt.fontStyle = FontStyle.Normal;
            txt.color = Color.white;
            txt.font = Global.instance.mFontUI_Big;
            txt.rectTransform.sizeDelta = new Vector2(80, 80);
            txt.rectTransform.SetAnchor(AnchorPresets.TopRight, 30, 14);
            txt.raycastTarget = false;
        }
    }

    //AB 包是否存在
    private bool ABIsExists()
    {
        // Bundle files are named from the project asset path: the Assets/Res* prefix is mapped to
        // a short folder and the whole path is lowercased. For example, Assets/ResSprite/Foo
        // becomes sprite/foo, and sprite/foo.manifest is required too.
        GameData gamedata = GameData.GetData(mGameEnum);
        List<string> pathNames = new List<string>();
        for (int i = 0; i < gamedata.ab_paths.Count; i++)
        {
            string temp = gamedata.ab_paths[i].Replace("Assets/ResPrefab", "prefab").Replace("Assets/ResTexture", "texture").Replace("Assets/ResSprite", "sprite").Replace("Assets/ResSound", "sound").ToLower();
            pathNames.Add(temp);
            pathNames.Add(temp + ".manifest");
        }
        // The first missing file makes the result false. A lesson with no ab_paths counts as
        // present.
        for (int i = 0; i < pathNames.Count; i++)
        {
            //只有AB文件存在则当前文件可见
            string path = PathTool.gPersistentDataPath + pathNames[i];
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
        }
        return true;
    }

    public void ShowLock()
    {
        // Only one overlay is ever made, and only for lesson tiles (type 0).
        if (null != mLock)
        {
            return;
        }
        if (mGameType != 0)
        {
            return;
        }
        mLock = UguiMaker.newImage("mLock", transform, "public", "white", true, LoadResourcesEnum.Ab);
        // This colour makes the overlay itself fully transparent, and it does not block raycasts.
        // The lesson_lock child icon is what shows, and SetLockColor can tint the overlay later.
        mLock.color = new Color32(0, 255, 234, 0);
        mLock.rectTransform.sizeDelta = new Vector2(216, 161);
        mLock.raycastTarget = false;
        Image img = UguiMaker.newImage("imgLock", mLock.transform, "twopack_sprite", "lesson_lock", false, LoadResourcesEnum.Ab);
        // UI children draw in sibling order, so index 2 decides which of the tile's children the
        // overlay covers. StopFx then returns the tile to rest so a locked tile does not keep
        // wiggling.
        mLock.transform.SetSiblingIndex(2);
        StopFx();
    }
    public void HideLock()
    {
        if (null != mLock)
        {
            // mLock is not set to null here. Checks against null see it as gone only after Unity
            // finishes destroying the object at the end of the frame.
            UnityEngine.Object.Destroy(mLock.gameObject);
        }
    }

    public void PlayFx()
    {
        // Stopping by name and then starting restarts the loop from its beginning, so calling
        // PlayFx twice never runs two loops at once.
        StopCoroutine("TPlayFx");
        StartCoroutine("TPlayFx");
    }
    public void StopFx()
    {
        // Does nothing unless TPlayFx has started, so calling it on an idle tile leaves its pose
        // alone.
        if (m_playfx)
        {
            m_playfx = false;
            StopCoroutine("TPlayFx");
            transform.localPosition = mResetPos;
            transform.localEulerAngles = Vector3.zero;
        }
    }

    public void SetLockColor(Color c)
    {
        // ShowLock must have created mLock first.
        mLock.color = c;
    }

    /// <summary>
    /// 检查当前课程是否可以观看
    /// </summary>
    private void CheckGameData()
    {
        // UpdateGameBuyState runs before the status is read, so the switch sees whatever it
        // updated. ClkStation reaches this method only for status 1 with a logged-in user while
        // mLockCourse is on.
        StudentInfo.Get().UpdateGameBuyState(false);
        switch (StudentInfo.Get().mDataGame[this.mGameEnum].status)
        {
            case 0:
            case 2:
            case 3:
                // Statuses 0, 2 and 3 are openable. The pose is reset, and the lesson opens at
                // once if its bundles exist. Otherwise a download confirmation appears when the
                // network is available, or a tip asks the user to connect.
                transform.localEulerAngles = Vector3.zero;
                transform.localPosition = mResetPos;
                SoundManager.instance.PlayShort("进去", 1);
                if (!ABIsExists())
                {
                    if (IsConnect.NetAvailable)
                    {
                        // isOpen guards the Yes handler so that repeated taps before the popup
                        // closes open the lesson only once. No clears it.
                        bool isOpen = false;
                        (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("当前需要下载课程所必须的资源，是否继续？", "是", "否", () =>
                        {
                            if (isOpen)
                            {
                                return;
                            }
                            isOpen = true;
                            SoundManager.instance.PlayShort("button_down", 1);
                            PopUIManager.Close(PopEnum.YesNo);
                            TwoPackCtl.instance.OpenShot(mGameEnum);
                        }, () =>
                        {
                            isOpen = false;
                            SoundManager.instance.PlayShort("button_down", 1);
                            PopUIManager.Close(PopEnum.YesNo);
                        });
                    }
                    else
                    {
                        TipServer.Create().SetMsg("请连接网络后再试");
                    }
                }
                else
                {
                    TwoPackCtl.instance.OpenShot(mGameEnum);
                }
                break;
            case 1:
                if (Global.instance.mLockCourse)
                {
                    if (StudentInfo.Get().userid != -1)
                    {
                        // These three lessons check for a saved name and open the info editor when
                        // it is empty. Other lessons ask the server about activity participation
                        // and open JoinActivity if the user has not joined. Both paths open
                        // payment otherwise.
                        if (mGameEnum == SceneEnum.VegetableSplit || mGameEnum == SceneEnum.PicnicTogether || mGameEnum == SceneEnum.CatchTheSheep)
                        {
                            Debug.Log("判断是否是第四节课程");
                            if (string.IsNullOrEmpty(StudentInfo.Get().name))
                            {
                                Debug.Log("判断名字是否设置过");
                                PopUIManager.Open(PopEnum.ModifyInfo);
                            }
                            else
                            {
                                PopUIManager.Open(PopEnum.PayGame);
                            }
                        }
                        else
                        {
                            if (!GetUserActivity())
                            {
                                Debug.Log("判断是否参加过活动");
                                PopUIManager.Open(PopEnum.JoinActivity);
                            }
                            else
                            {
                                PopUIManager.Open(PopEnum.PayGame);
                            }
                        }
                    }
                    else
                    {
                        // A userid of -1 means no login, so the user is offered the login scene
                        // instead.
                        bool isOpen = false;
                        (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("当前课程需要登录解锁才能继续使用，是否登录？", "是", "否", () =>
                        {
                            if (isOpen)
                            {
                                return;
                            }
                            isOpen = true;
                            SoundManager.instance.PlayShort("button_down", 1);
                            PopUIManager.Close(PopEnum.YesNo);
                            SceneManager.Get().OpenScene(SceneBaseEnum.Login);
                        }, () =>
                        {
                            isOpen = false;
                            SoundManager.instance.PlayShort("button_down", 1);
                            PopUIManager.Close(PopEnum.YesNo);
                        });
                    }
                }
                else
                {
                    // With mLockCourse off, a status-1 lesson opens directly.
                    TwoPackCtl.instance.OpenShot(mGameEnum);
                }
                break;
        }
    }

    public bool GetUserActivity()
    {
        // Uses the returned response directly. A null response, or a Code other than 1, counts as
        // not joined.
        toc_default<bool> info = ServerManager.Instance.Get<bool>(ServerUrl.UserJoinActivitie + "?", tos_default.New().AddUserId());
        if (info != null && info.Code == 1)
        {
            return info.Data;
        }
        return false;
    }

    public void ClkStation()
    {
        // A tile with a lock overlay only shakes and plays the error sound.
        if (null == mLock)
        {
            switch (mGameType)
            {
                case 0://游戏
                    {
                        Debug.LogError("mGameEnum=" + mGameEnum + ", " + StudentInfo.Get().mDataGame[this.mGameEnum].status);
                        // Statuses 0, 2 and 3 follow the same steps as CheckGameData's openable
                        // case. Status 1 with a logged-in user is handed to CheckGameData, which
                        // updates buy state and chooses between opening the lesson, the profile,
                        // activity and payment popups.
                        switch (StudentInfo.Get().mDataGame[this.mGameEnum].status)
                        {
                            case 0:
                            case 2:
                            case 3:
                                transform.localEulerAngles = Vector3.zero;
                                transform.localPosition = mResetPos;
                                SoundManager.instance.PlayShort("进去", 1);
                                if (!ABIsExists())
                                {
                                    if (IsConnect.NetAvailable)
                                    {
                                        bool isOpen = false;
                                        (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("当前需要下载课程所必须的资源，是否继续？", "是", "否", () =>
                                        {
                                            if (isOpen)
                                            {
                                                return;
                                            }
                                            isOpen = true;
                                            SoundManager.instance.PlayShort("button_down", 1);
                                            PopUIManager.Close(PopEnum.YesNo);
                                            TwoPackCtl.instance.OpenShot(mGameEnum);
                                        }, () =>
                                        {
                                            isOpen = false;
                                            SoundManager.instance.PlayShort("button_down", 1);
                                            PopUIManager.Close(PopEnum.YesNo);
                                        });
                                    }
                                    else
                                    {
                                        TipServer.Create().SetMsg("请连接网络后再试");
                                    }
                                }
                                else
                                {
                                    TwoPackCtl.instance.OpenShot(mGameEnum);
                                }
                                break;
                            case 1:
                                if (Global.instance.mLockCourse)
                                {
                                    if (StudentInfo.Get().userid != -1)
                                    {
                                        CheckGameData();
                                    }
                                    else
                                    {
                                        bool isOpen = false;
                                        (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("当前课程需要登录解锁才能继续使用，是否登录？", "是", "否", () =>
                                        {
                                            if (isOpen)
                                            {
                                                return;
                                            }
                                            isOpen = true;
                                            SoundManager.instance.PlayShort("button_down", 1);
                                            PopUIManager.Close(PopEnum.YesNo);
                                            SceneManager.Get().OpenScene(SceneBaseEnum.Login);
                                        }, () =>
                                        {
                                            isOpen = false;
                                            SoundManager.instance.PlayShort("button_down", 1);
                                            PopUIManager.Close(PopEnum.YesNo);
                                        });
                                    }
                                }
                                else
                                {
                                    TwoPackCtl.instance.OpenShot(mGameEnum);
                                }
                                break;
                        }
                    }
                    break;
                case 1://礼物
                    break;
                case 2://测评系统
                    {
                        Global.instance.PlayBtnClickAnimation(transform);
                        SoundManager.instance.PlayShort("按钮0");
                        // Builds the TestSystemEnum name from mGame. "class" is removed first so
                        // its letters escape the later replacements; then every l becomes _ and
                        // every s becomes _5. For example, class3l1s gives TestSystem3_1_5. Parse
                        // throws if no member matches.
                        TestSystemEnum _testenum = (TestSystemEnum)System.Enum.Parse(typeof(TestSystemEnum), "TestSystem" + mGame.Replace("class", System.String.Empty).Replace("l", "_").Replace("s", "_5"));
                        int status = 0;
                        // A test with no entry in the purchase map is treated as status 1, the
                        // locked case.
                        if (!StudentInfo.Get().mDataTestSystemIsBuy.ContainsKey(_testenum))
                        {
                            status = 1;
                        }
                        else
                        {
                            status = StudentInfo.Get().mDataTestSystemIsBuy[_testenum];
                        }
                        switch (status)
                        {
                            case 0:
                            case 2:
                            case 3:
                                // Openable statuses show the top mask for 0.5 s, and the callback
                                // then opens the test popup for this test.
                                Global.instance.ShowTopMask(0.5f, () =>
                                {
                                    (PopUIManager.Open(PopEnum.TrainShot) as PopTestSystemShot).Flush(_testenum);
                                });
                                break;
                            case 1:
                                // Logged-in users get the payment popup after buy state is
                                // updated; others get the login prompt.
                                if (StudentInfo.Get().userid != -1)
                                {
                                    StudentInfo.Get().UpdateGameBuyState(false);
                                    PopUIManager.Open(PopEnum.PayGame);
                                }
                                else
                                {
                                    bool isOpen = false;
                                    (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("当前课程需要登录解锁才能继续使用，是否登录？", "是", "否", () =>
                                    {
                                        if (isOpen)
                                        {
                                            return;
                                        }
                                        isOpen = true;
                                        SoundManager.instance.PlayShort("button_down", 1);
                                        PopUIManager.Close(PopEnum.YesNo);
                                        SceneManager.Get().OpenScene(SceneBaseEnum.Login);
                                    }, () =>
                                    {
                                        isOpen = false;
                                        SoundManager.instance.PlayShort("button_down", 1);
                                        PopUIManager.Close(PopEnum.YesNo);
                                    });
                                }
                                break;
                        }
                    }
                    break;
            }
        }
        else
        {
            StartCoroutine(TClkLock());
        }
    }

    #region Coroutines
    IEnumerator TPlayFx()
    {
        m_playfx = true;
        while (true)
        {
            // p advances by frame time, so this phase lasts about one second whatever the frame
            // rate. sin(4πp)·15 swings the tile ±15° through two full cycles.
            for (float p = 0; p < 1f; p += Time.deltaTime)
            {
                transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * p) * 15f);
                yield return new WaitForEndOfFrame();
            }
            // After a 1 s rest, the hop advances at twice the rate and lasts about 0.5 s. It lifts
            // the tile up to 100 units above mResetPos and back.
            transform.localEulerAngles = Vector3.zero;
            yield return new WaitForSeconds(1f);

            for (float p = 0; p < 1f; p += Time.deltaTime * 2)
            {
                transform.localPosition = mResetPos + new Vector3(0, Mathf.Sin(Mathf.PI * p) * 100, 0);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator TClkLock()
    {
        SoundManager.instance.PlayShort("按钮点击错误");
        // Runs at six times frame rate for about 1/6 s: two ±10° swings, after which rotation is
        // zeroed. Position is not touched.
        for (float p = 0; p < 1f; p += Time.deltaTime * 6)
        {
            transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * p) * 10f);
            yield return new WaitForEndOfFrame();
        }
        transform.localEulerAngles = Vector3.zero;
    }
    #endregion
}
