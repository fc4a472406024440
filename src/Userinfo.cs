/*
 * Keeps the signed-in child's profile, per-game records, path progress, rewards and daily play
 * counters, and syncs them between PlayerPrefs and the server. StudentInfo.Get returns one shared
 * instance. InitData fills the profile and daily counter and must come before the three
 * InitFromAndroid loaders, because their keyHead and user checks read userid. Each loader reads
 * cached JSON, merges server data in a callback when online, and adds one to mInitProgress.
 * UploadData writes the current game's record back and posts it. ListenGameTime and
 * IsOverGameTimeOrCount meter daily play against a limit chosen by wallow_level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class PlayGameTime
{
    public int year;
    public int month;
    public int day;
    public int count_time;
    public int play_game_count;

    /// <summary>
    /// Reads the year-month-day-count_time-play_game_count form written by ToString. Fewer than
    /// five dash-separated parts, or a non-numeric part, makes it throw. Null or empty starts today
    /// with both counters at zero.
    /// </summary>
    public PlayGameTime(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;
            day = DateTime.Now.Day;
            count_time = 0;
            play_game_count = 0;
        }
        else
        {
            string[] str = data.Split('-');
            year = int.Parse(str[0]);
            month = int.Parse(str[1]);
            day = int.Parse(str[2]);
            count_time = int.Parse(str[3]);
            play_game_count = int.Parse(str[4]);
        }
    }

    /// <summary>
    /// Returns false when any of the stored year, month or day is below the current one, each part
    /// compared on its own.
    /// </summary>
    public bool IsToday()
    {
        if (year < DateTime.Now.Year) return false;
        if (month < DateTime.Now.Month) return false;
        if (day < DateTime.Now.Day) return false;
        return true;
    }

    public void Reset()
    {
        year = DateTime.Now.Year;
        month = DateTime.Now.Month;
        day = DateTime.Now.Day;
        count_time = 0;
        play_game_count = 0;
    }

    public override string ToString()
    {
        // The string constructor reads this back, so the field order in both places must match.
        return year + "-" + month + "-" + day + "-" + count_time + "-" + play_game_count;
    }
}


public class StudentInfo
{
    /// <summary>
    /// Created by Get. Discard drops it, so the next Get builds a fresh instance with empty
    /// dictionaries.
    /// </summary>
    private static StudentInfo instance;
    public int userid { get; set; }

    public int study_speed_level { get; set; }
    public int wallow_level { get; set; }

    public int headTexture { get; set; }
    public bool sex { get; set; }
    public string mobile { get; set; }
    public string name { get; set; }
    /// <summary>
    /// Prefix of every PlayerPrefs key used here. User id 12 gives "userid=12/", which keeps stored
    /// data separate per user.
    /// </summary>
    public string keyHead { get { return "userid=" + this.userid + "/"; } }
    public PlayGameTime playTime;
    public DateTime born;
    public DateTime createTime;
    public int guidePage { get; set; }
    public int backgroundMusic { get; set; }
    public int Pattern { get; set; }

    public bool exchange { get; set; }
    /// <summary>
    /// Counts server replies handled by the loader callbacks. It is only ever incremented.
    /// </summary>
    public int temp_init_data;

    /// <summary>
    /// One record per scene, filled by InitFromAndroid_GameData. SaveGameData, UploadData and the
    /// purchase update all index it by SceneEnum and throw on a missing key.
    /// </summary>
    public Dictionary<SceneEnum, AndroidGameData> mDataGame = new Dictionary<SceneEnum, AndroidGameData>();
    public Dictionary<TestSystemEnum, int> mDataTestSystemIsBuy = new Dictionary<TestSystemEnum, int>();
    public AndroidPathData mDataPath;
    public AndroidRewardData mDataReward;
    /// <summary>
    /// Each InitFromAndroid method adds one, immediately when it skips the server or at the end of
    /// its callback, so three finished loaders add three.
    /// </summary>
    public int mInitProgress { get; set; }

    private StudentInfo() { }

    public static StudentInfo Get()
    {
        if (instance == null)
        {
            instance = new StudentInfo();
        }
        return instance;
    }

    public static void Discard() { instance = null; }

    public void InitData(toc_login data)
    {
        // An unparseable birthday or creation time falls back to now instead of failing.
        if (!DateTime.TryParse(data.Birthday, out born))
        {
            born = DateTime.Now;
        }
        if (!DateTime.TryParse(data.CreateTime, out createTime))
        {
            createTime = DateTime.Now;
        }
        // Gender 1 maps to sex true; any other value maps to false.
        InitData(data.Id, data.Phone, data.Name, data.Gender == 1, data.HeadPortrait, born, createTime, data.LearningRate, data.ScreenTime,
            data.GuidePage, data.BackgroundMusic, data.Pattern, data.Exchange);
    }

    public void InitData(int _userid, string _mobile, string _name, bool _sex, int _headTexture, DateTime _born, DateTime _createTime, int _study_speed_level, int _wallow_level, int _guide, int _bgm, int _pattern, bool _exchange)
    {
        this.userid = _userid;
        this.mobile = _mobile;
        this.name = _name;
        this.sex = _sex;
        this.born = _born;
        this.createTime = _createTime;
        this.study_speed_level = _study_speed_level;
        this.wallow_level = _wallow_level;
        this.headTexture = _headTexture;
        this.guidePage = _guide;
        this.backgroundMusic = _bgm;
        this.Pattern = _pattern;
        this.exchange = _exchange;

        // The counter is loaded from PrefsPort, created fresh when absent and reset when not from
        // today, so the session starts with today's values.
        this.playTime = PrefsPort.GetPlayGame_EveryDay();
        if (this.playTime == null)
        {
            this.playTime = new PlayGameTime(string.Empty);
        }

        if (!this.playTime.IsToday())
        {
            this.playTime.Reset();
        }

        RuntimeInvoke.Get().UnBoundAll();
        // Each int delivered through this binding is passed to ListenGameTime, which is what
        // advances daily play time.
        RuntimeInvoke.Get().Bound((x) =>
        {
            ListenGameTime(x);
        });
    }

    public void InitFromAndroid_Path()
    {
        string json = string.Empty;
        if (PlayerPrefs.HasKey(keyHead + "AndroidPathData"))
        {
            json = PlayerPrefs.GetString(keyHead + "AndroidPathData");
            // Cached JSON of five characters or fewer is ignored, as if nothing were stored.
            if (!string.IsNullOrEmpty(json) && 5 < json.Length)
            {
                mDataPath = JsonUtility.FromJson<AndroidPathData>(json);
            }
        }
        if (mDataPath == null)
        {
            mDataPath = new AndroidPathData();
        }
        // These full path lengths are set after loading, so they replace any cached values.
        mDataPath.mPathFull_Xiaoban = 32;
        mDataPath.mPathFull_Zhongban = 32;
        mDataPath.mPathFull_Daban = 64;

        // A user id of -1 or no network skips the server, but mInitProgress is still raised, so
        // the progress count advances either way.
        if (IsConnect.NetAvailable && userid != -1)
        {
            ServerManager.Instance.GetAsync(ServerUrl.GamePath, tos_default.New().AddUserId(), (x) =>
            {
                this.temp_init_data++;
                var data = JsonManager.Json2Object<toc_default<toc_data_gamepath>>(x);
                if (null != data && null != data.Data)
                {
                    mDataPath.Update(data.Data);
                }
                this.mInitProgress++;
            });
        }
        else
        {
            mInitProgress++;
        }

    }

    public void InitFromAndroid_Reward()
    {
        string json = string.Empty;
        if (PlayerPrefs.HasKey(keyHead + "AndroidRewardData"))
        {
            json = PlayerPrefs.GetString(keyHead + "AndroidRewardData");
            if (!string.IsNullOrEmpty(json) && 5 < json.Length)
            {
                mDataReward = JsonUtility.FromJson<AndroidRewardData>(json);
            }
        }
        if (mDataReward == null)
        {
            mDataReward = new AndroidRewardData();
        }

        if (IsConnect.NetAvailable && userid != -1)
        {
            ServerManager.Instance.GetAsync(ServerUrl.CheckMedal, tos_default.New().AddUserId(), (x) =>
            {
                this.temp_init_data++;
                var data = JsonManager.Json2Object<toc_default>(x);
                // Data is itself a JSON string, so it is parsed a second time. Five characters or
                // fewer counts as no reward data.
                if (null != data && !string.IsNullOrEmpty(data.Data) && data.Data.Length > 5)
                {
                    var rewardData = JsonUtility.FromJson<toc_data_gamereward>(data.Data);
                    mDataReward.Update(rewardData);
                }
                this.mInitProgress++;
            });
        }
        else
        {
            mInitProgress++;
        }

    }

    /// <summary>
    /// Creates one entry per SceneEnum except OnePack, None and Training.
    /// Dictionary.Add throws on a repeated key, so this runs once per instance.
    /// </summary>
    public void InitFromAndroid_GameData()
    {

        //初始化认知游戏
        string[] enum_names = Enum.GetNames(typeof(SceneEnum));
        SceneEnum _enum;
        GameData gd;
        for (int i = 0; i < enum_names.Length; i++)
        {
            // OnePack, None and Training get no record, so looking them up in mDataGame throws.
            if (enum_names[i].Equals(SceneEnum.OnePack.ToString())
                || enum_names[i].Equals(SceneEnum.None.ToString())
                || enum_names[i].Equals(SceneEnum.Training.ToString())) continue;
            _enum = (SceneEnum)Enum.Parse(typeof(SceneEnum), enum_names[i], true);
            gd = GameData.GetData(_enum);

            AndroidGameData _gd_data = null;
            string _key = keyHead + "AndroidGameData-" + _enum.ToString();
            // A cached record is used as is. Otherwise a default record is built from GameData and
            // FormManager.config_games, starting at level 1 with status 1.
            if (PlayerPrefs.HasKey(keyHead + "AndroidGameData-" + _enum.ToString()))
            {
                _gd_data = JsonUtility.FromJson<AndroidGameData>(PlayerPrefs.GetString(_key));
            }
            else
            {
                _gd_data = new AndroidGameData();
                _gd_data.mScene = _enum.ToString();
                _gd_data.mGameNameCh = gd.game_name_zh;
                _gd_data.mGameNameEn = gd.game_name_en;
                _gd_data.mAblity = FormManager.config_games[_enum].m_module_en;
                _gd_data.mGuankaNum = FormManager.config_games[_enum].m_all_guanka;
                _gd_data.mCurrentReturnGuanka = 1;
                _gd_data.status = 1;
                // The three class labels map to 0, 1 and 2 in order. An unlisted label leaves
                // mClass at its default.
                switch (FormManager.config_games[_enum].m_class)
                {
                    case "小班":
                        _gd_data.mClass = 0;
                        break;
                    case "中班":
                        _gd_data.mClass = 1;
                        break;
                    case "大班":
                        _gd_data.mClass = 2;
                        break;
                }
            }
            mDataGame.Add(_enum, _gd_data);

        }

        if (IsConnect.NetAvailable && userid != -1)
        {
            ServerManager.Instance.GetAsync(ServerUrl.AllGameData, tos_default.New().AddUserId(), (x) =>
            {
                //获取已经玩过的游戏列表
                List<SceneEnum> have_play_but_server_not_found = new List<SceneEnum>();
                // Scenes with a pass count above zero are collected from local or cached state
                // before any server data is applied.
                foreach (KeyValuePair<SceneEnum, AndroidGameData> item in mDataGame)
                {
                    if (0 < item.Value.mPassCount)
                    {
                        have_play_but_server_not_found.Add(item.Key);
                    }
                }

                this.temp_init_data++;
                var data = JsonManager.Json2Object<toc_default<toc_data_gamedata[]>>(x);
                if (null != data && null != data.Data && 0 < data.Data.Length)
                {
                    for (int i = 0; i < data.Data.Length; i++)
                    {
                        try
                        {
                            // Enum.Parse throws on an unknown name; the catch logs it and moves on
                            // to the next record.
                            SceneEnum _scene = (SceneEnum)Enum.Parse(typeof(SceneEnum), data.Data[i].MScene);
                            if (!mDataGame.ContainsKey(_scene))
                            {
                                Debug.LogError("数据库中没有" + _scene.ToString() + "的数据");
                                continue;
                            }
                            // After merging, the scene is dropped from the list because the server
                            // already has it.
                            mDataGame[_scene].Update(data.Data[i]);
                            if (have_play_but_server_not_found.Contains(_scene))
                            {
                                have_play_but_server_not_found.Remove(_scene);
                            }
                        }
                        catch
                        {
                            Debug.LogError("枚举Parse失败：" + data.Data[i].MScene);
                        }

                    }

                    //补锅
                    for (int i = 0; i < have_play_but_server_not_found.Count; i++)
                    {
                        // Scenes still in the list were played here but not returned by the
                        // server, so they are posted. This only runs when the server returned at
                        // least one record.
                        ServerManager.Instance.PostObject(ServerUrl.PostUploadGameData, mDataGame[have_play_but_server_not_found[i]].ToTos());
                    }

                }
                this.mInitProgress++;
            });
        }
        else
        {
            mInitProgress++;
        }
    }

    public void UploadData()
    {
        //更新当前进度
        if (SceneBaseEnum.Twopack == SceneManager.Get().Curent.Scene)
        {
            // IndexOf gives -1 when the scene is not in the class path, so _c becomes 0 and no
            // progress is raised. A scene at index 4 gives 5.
            int _c = GlobalParam.mDataPathEnum_Two[GlobalParam.current_class].IndexOf(ApkInfo.g_begin_scene) + 1;
            // Progress only grows. A current_class other than 0, 1 or 2 changes nothing.
            switch (GlobalParam.current_class)
            {
                case 0:
                    if (_c > this.mDataPath.mPlayIndex_Xiaoban) this.mDataPath.mPlayIndex_Xiaoban = _c;
                    break;
                case 1:
                    if (_c > this.mDataPath.mPlayIndex_Zhongban) this.mDataPath.mPlayIndex_Zhongban = _c;
                    break;
                case 2:
                    if (_c > this.mDataPath.mPlayIndex_Daban) this.mDataPath.mPlayIndex_Daban = _c;
                    break;
            }
        }

        // Indexing throws if the scene has no config entry. The record's name, ability, class and
        // level count are refreshed from it before saving.
        config_game gameConfig = FormManager.config_games[ApkInfo.g_begin_scene];

        //更新游戏进度
        mDataGame[ApkInfo.g_begin_scene].mScene = ApkInfo.g_begin_scene.ToString();
        mDataGame[ApkInfo.g_begin_scene].mScene = ApkInfo.g_begin_scene.ToString();
        mDataGame[ApkInfo.g_begin_scene].mGameNameCh = gameConfig.m_game_name;
        mDataGame[ApkInfo.g_begin_scene].mAblity = gameConfig.m_module_en;
        switch (gameConfig.m_class)
        {
            case "小班":
                mDataGame[ApkInfo.g_begin_scene].mClass = 0;
                break;
            case "中班":
                mDataGame[ApkInfo.g_begin_scene].mClass = 1;
                break;
            case "大班":
                mDataGame[ApkInfo.g_begin_scene].mClass = 2;
                break;
            default:
                break;
        }
        mDataGame[ApkInfo.g_begin_scene].mGuankaNum = gameConfig.m_all_guanka;

        // All three blobs are written locally first, so they persist even when the network is
        // down.
        PlayerPrefs.SetString(keyHead + "AndroidPathData", JsonUtility.ToJson(mDataPath));
        PlayerPrefs.SetString(keyHead + "AndroidRewardData", JsonUtility.ToJson(mDataReward));
        PlayerPrefs.SetString(keyHead + "AndroidGameData-" + ApkInfo.g_begin_scene.ToString(), JsonUtility.ToJson(mDataGame[ApkInfo.g_begin_scene]));

        // Unlike the loaders, posting here does not check userid.
        if (IsConnect.NetAvailable)
        {
            Debug.LogError("mDataPath.mPathFull_Zhongban=" + mDataPath.mPathFull_Zhongban);
            ServerManager.Instance.PostObjectAsync(ServerUrl.PostUploadGamePath, this.mDataPath.ToTos(), (x) =>
            {
            });

            ServerManager.Instance.PostObjectAsync(ServerUrl.PostUploadGameData, mDataGame[ApkInfo.g_begin_scene].ToTos(), (x) =>
            {
            });

            ServerManager.Instance.PostObjectAsync(ServerUrl.PostUploadCheckMedal, mDataReward.ToTos(), (x) =>
            {
            });
        }


        Debug.LogError("提交数据 " + ApkInfo.g_begin_scene.ToString() + "\n\n\n"
            + "Game:\n" + JsonUtility.ToJson(this.mDataGame[ApkInfo.g_begin_scene]) + "\n\n\n"
            + "Path:\n" + JsonUtility.ToJson(this.mDataPath) + "\n\n\n"
            + "Reward:\n" + JsonUtility.ToJson(this.mDataReward));

    }
    public void UpdateGameBuyState(bool asyn)
    {
        // With asyn false it blocks on ServerManager.Get; with true it handles the same reply in a
        // GetAsync callback. Nothing happens offline.
        Debug.Log("UpdateGameBuyState:" + asyn);
        if (IsConnect.NetAvailable)
        {
            if (!asyn)
            {
                toc_default<toc_data_game_buy_state[]> data = ServerManager.Instance.Get<toc_data_game_buy_state[]>(ServerUrl.GetBoughtCourse, tos_default.New().AddUserId());
                for (int i = 0; i < data.Data.Length; i++)
                {
                    try
                    {
                        // A name that is not a SceneEnum throws into the catch, where it is tried
                        // as a TestSystemEnum. Names that match neither are logged. Here a
                        // SceneEnum without a record is skipped silently, while the async branch
                        // logs it.
                        SceneEnum _scene = (SceneEnum)Enum.Parse(typeof(SceneEnum), data.Data[i].GameEnum);
                        if (mDataGame.ContainsKey(_scene))
                        {
                            this.mDataGame[_scene].status = data.Data[i].Free;
                        }
                    }
                    catch
                    {
                        try
                        {
                            TestSystemEnum _scene = (TestSystemEnum)Enum.Parse(typeof(TestSystemEnum), data.Data[i].GameEnum);
                            if (this.mDataTestSystemIsBuy.ContainsKey(_scene))
                            {
                                this.mDataTestSystemIsBuy[_scene] = data.Data[i].Free;
                            }
                            else
                            {
                                this.mDataTestSystemIsBuy.Add(_scene, data.Data[i].Free);
                            }
                        }
                        catch
                        {
                            Debug.LogError("没有=" + data.Data[i].GameEnum + "=的枚举");
                        }
                    }

                }
            }
            else
            {
                ServerManager.Instance.GetAsync(ServerUrl.GetBoughtCourse, tos_default.New().AddUserId(), (json) =>
                {
                    toc_default<toc_data_game_buy_state[]> data = JsonManager.Json2Object<toc_default<toc_data_game_buy_state[]>>(json);

                    for (int i = 0; i < data.Data.Length; i++)
                    {
                        try
                        {
                            SceneEnum _scene = (SceneEnum)Enum.Parse(typeof(SceneEnum), data.Data[i].GameEnum);
                            if (mDataGame.ContainsKey(_scene))
                            {
                                this.mDataGame[_scene].status = data.Data[i].Free;
                            }
                            else
                            {
                                Debug.LogError(_scene.ToString() + "不是认知游戏");
                            }
                        }
                        catch
                        {
                            try
                            {
                                TestSystemEnum _scene = (TestSystemEnum)Enum.Parse(typeof(TestSystemEnum), data.Data[i].GameEnum);
                                if (this.mDataTestSystemIsBuy.ContainsKey(_scene))
                                {
                                    this.mDataTestSystemIsBuy[_scene] = data.Data[i].Free;
                                }
                                else
                                {
                                    this.mDataTestSystemIsBuy.Add(_scene, data.Data[i].Free);
                                }
                            }
                            catch
                            {
                                Debug.LogError("没有=" + data.Data[i].GameEnum + "=的枚举");
                            }
                        }
                    }
                });
            }
        }
    }


    public void SetTouristCoure(int ageIndex)
    {
        Debug.Log("游客登录数据模拟" + ageIndex);
        PlayerPrefs.SetInt("touries", ageIndex);
        // Stores ageIndex under "touries". For 0, 1 or 2 it sets status 0 on three fixed scenes;
        // any other index only stores the value.
        switch (ageIndex)
        {
            case 0:
                foreach (KeyValuePair<SceneEnum, AndroidGameData> item in mDataGame)
                {
                    if (item.Key == SceneEnum.FindSameAndUnSame
                        || item.Key == SceneEnum.CollectMedal
                        || item.Key == SceneEnum.OneAndMore//统计
                        )
                    {
                        item.Value.status = 0;
                    }
                }
                break;
            case 1:
                foreach (KeyValuePair<SceneEnum, AndroidGameData> item in mDataGame)
                {
                    if (item.Key == SceneEnum.ThingSortOut || item.Key == SceneEnum.FindSameThing || item.Key == SceneEnum.RabbitGoHome)
                    {
                        item.Value.status = 0;
                    }
                }
                break;
            case 2:
                foreach (KeyValuePair<SceneEnum, AndroidGameData> item in mDataGame)
                {
                    if (item.Key == SceneEnum.AnimalClassification || item.Key == SceneEnum.MonkeySortOut || item.Key == SceneEnum.MonsterTravel)
                    {
                        item.Value.status = 0;
                    }
                }
                break;
            default:
                break;
        }
    }


    #region 每日间隔
    public void SaveGameTime()
    {
        PrefsPort.SetPlayGame_EveryDay(playTime);
    }

    public void AddGameCount()
    {
        // Saved immediately, so the count survives a restart on the same day.
        playTime.play_game_count++;
        SaveGameTime();
        Debug.LogError("已经学习了" + playTime.play_game_count + "个游戏");
    }

    public void ListenGameTime(int time)
    {
        // The argument is unused. Each call adds one to count_time while a current game object
        // exists and is active, up to the limit for wallow_level. With wallow_level 0 it stops at
        // 600, and a level outside 0 to 3 throws.
        if (null != Global.Get().mCurrentGame && Global.Get().mCurrentGame.activeSelf)
        {
            int _time = data_wallow_level[wallow_level];
            if (playTime.count_time < _time)
            {
                playTime.count_time++;
            }
        }
    }

    /// <param name="is_gameover_timeout">是否是游戏结束后调用，且方法里会弹出文本</param>
    public bool IsOverGameTimeOrCount(bool is_gameover_timeout = false)
    {
        Debug.LogError("已经学习了" + playTime.play_game_count + "个游戏， 目标:" + data_study_speed[study_speed_level]);
        // The result depends only on count_time reaching the limit; play_game_count and
        // data_study_speed appear only in the log. The tip pops up only for a user id other than
        // -1, but the result is returned either way.
        bool up = playTime.count_time >= data_wallow_level[wallow_level];
        if (up && Get().userid != -1)
        {
            ((PopUIManager.Open(PopEnum.PopTip)) as PopTipCtl).SetMsg("小朋友，每天学习时间达到最大了哦，快去找爸爸妈妈解锁吧！", is_gameover_timeout);
        }
        return up;
    }

    /// <summary>
    /// Daily count_time limits indexed by wallow_level. ListenGameTime caps the counter at these
    /// values and IsOverGameTimeOrCount compares against them.
    /// </summary>
    private static int[] data_wallow_level = new int[] { 600, 1200, 1800, 999999 };

    /// <summary>
    /// 2,3,4,5
    /// </summary>
    private static int[] data_study_speed = new int[] { 2, 3, 4, 5 };

    #endregion


}
