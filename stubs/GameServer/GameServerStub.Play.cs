// Stand-in for the game's server: play data kept per user (game progress, lesson path, coins, medals, learning
// time), buy state (always unpaid) and activity state. See GameServerStub.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace GameServer
{
    public partial class GameServerStub
    {
        /// <summary>What one user uploaded, in the reply forms' spelling (toc_data_gamedata etc.).</summary>
        class PlayData
        {
            public readonly List<Dictionary<string, object>> Games = new List<Dictionary<string, object>>();
            public Dictionary<string, object> Path;
            public Dictionary<string, object> Reward;
            public readonly List<int> Medals = new List<int>();
            public int LearningTime;
            public readonly HashSet<string> LearningDays = new HashSet<string>();
        }

        readonly Dictionary<int, PlayData> plays = new Dictionary<int, PlayData>();
        /// <summary>Game names seen in uploads: the game list when the game's SceneEnum is not loaded.</summary>
        readonly List<string> seenGames = new List<string>();

        void MapPlay()
        {
            routes["/api/UserInfo/UploadGameData"] = UploadGameData;
            routes["/api/UserInfo/AllGameData"] = AllGameData;
            routes["/api/UserInfo/UploadGamePath"] = UploadGamePath;
            routes["/api/UserInfo/GamePath"] = GamePath;
            routes["/api/UserInfo/UploadCheckMedal"] = UploadCheckMedal;
            routes["/api/UserInfo/CheckMedal"] = CheckMedal;
            routes["/api/UserInfo/RenewalMedal"] = RenewalMedal;
            routes["/api/UserInfo/GainMedalData"] = GainMedalData;
            routes["/api/UserInfo/TotalTime"] = TotalTime;
            routes["/api/UserInfo/UserJoinActivities"] = UserJoinActivities;
            routes["/api/Course/EnglishNamesOfPurchasedAndFreeGames"] = BuyState;
        }

        PlayData PlayOf(int userId)
        {
            PlayData p;
            if (!plays.TryGetValue(userId, out p))
            {
                p = new PlayData();
                plays[userId] = p;
            }
            return p;
        }

        /// <summary>Copies the upload's fields into the record under their capitalised names.</summary>
        static void Merge(Dictionary<string, object> record, Dictionary<string, object> upload, int userId)
        {
            foreach (KeyValuePair<string, object> kv in upload)
            {
                if (kv.Value is Dictionary<string, object> || kv.Value is List<object>) continue;
                record[Capital(kv.Key)] = kv.Value;
            }
            record["UserId"] = userId;
        }

        // tos_data_gamedata (JSON body) -> replaces/updates that game's record
        Resp UploadGameData(Req req)
        {
            Dictionary<string, object> body = req.JsonObject();
            if (body == null) return Fail("数据格式错误");
            string scene = Convert.ToString(Field(body, "mScene"));
            if (string.IsNullOrEmpty(scene)) return Fail("缺少mScene");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                PlayData p = PlayOf(u.Id);
                Dictionary<string, object> record = p.Games.Find(g => string.Equals(Convert.ToString(g["MScene"]), scene, StringComparison.Ordinal));
                if (record == null)
                {
                    record = new Dictionary<string, object>();
                    p.Games.Add(record);
                }
                Merge(record, body, u.Id);
                int t;
                if (TryInt(Field(body, "mCurrentTime"), out t) && t > 0) p.LearningTime += t;
                p.LearningDays.Add(DateTime.Now.ToString("yyyy-MM-dd"));
                if (!seenGames.Contains(scene)) seenGames.Add(scene);
                return Ok(1, "上传成功");
            }
        }

        // userId -> toc_data_gamedata[]
        Resp AllGameData(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                List<object> list = new List<object>();
                if (u != null) foreach (Dictionary<string, object> g in PlayOf(u.Id).Games) list.Add(new Dictionary<string, object>(g));
                return Ok(list);
            }
        }

        // tos_data_gamepath (JSON body)
        Resp UploadGamePath(Req req)
        {
            return UploadPlayPart(req, p => p.Path ?? (p.Path = new Dictionary<string, object>()));
        }

        // A JSON body merged into one part of the user's play data.
        Resp UploadPlayPart(Req req, Func<PlayData, Dictionary<string, object>> part)
        {
            Dictionary<string, object> body = req.JsonObject();
            if (body == null) return Fail("数据格式错误");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                Merge(part(PlayOf(u.Id)), body, u.Id);
                return Ok(1, "上传成功");
            }
        }

        // userId -> toc_data_gamepath (no Data before the first upload)
        Resp GamePath(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                PlayData p = u != null ? PlayOf(u.Id) : null;
                return Ok(p != null && p.Path != null ? new Dictionary<string, object>(p.Path) : null);
            }
        }

        // tos_data_gamereward (JSON body)
        Resp UploadCheckMedal(Req req)
        {
            return UploadPlayPart(req, p => p.Reward ?? (p.Reward = new Dictionary<string, object>()));
        }

        // userId -> Data = the JSON text of toc_data_gamereward (no Data before the first upload)
        Resp CheckMedal(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                PlayData p = u != null ? PlayOf(u.Id) : null;
                return Ok(p != null && p.Reward != null ? JsonMapper.ToJson(p.Reward) : null);
            }
        }

        // ?userId=N, body = JSON list of new medal numbers -> all medals of the user
        Resp RenewalMedal(Req req)
        {
            List<object> body = req.Json() as List<object>;
            if (body == null) return Fail("数据格式错误");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                PlayData p = PlayOf(u.Id);
                foreach (object o in body)
                {
                    int n;
                    object v = o is Dictionary<string, object> ? Field((Dictionary<string, object>)o, "MedalNo") : o;
                    if (TryInt(v, out n) && !p.Medals.Contains(n)) p.Medals.Add(n);
                }
                return Ok(new List<int>(p.Medals), "勋章更新成功");
            }
        }

        // userId -> Medal[] {MedalNo}, in the order earned
        Resp GainMedalData(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                List<object> list = new List<object>();
                if (u != null) foreach (int m in PlayOf(u.Id).Medals) list.Add(J("MedalNo", m));
                return Ok(list);
            }
        }

        // userId -> toc_data_totaltime: the sum of uploaded mCurrentTime and the days with uploads
        Resp TotalTime(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                PlayData p = PlayOf(u.Id);
                return Ok(J("UserId", u.Id, "LearningTime", p.LearningTime, "LearningDays", p.LearningDays.Count));
            }
        }

        // userId -> bool: joined an activity. Joining happens outside the app (WeChat), so never here.
        Resp UserJoinActivities(Req req)
        {
            return Ok(false);
        }

        // userId -> toc_data_game_buy_state[] for every game and test. Nothing is ever paid here, so every entry
        // has Free = 1, which the code reads as "must buy" (2 = paid, 0 = free, 3 = limited-time free).
        Resp BuyState(Req req)
        {
            List<string> games = EnumNames("SceneEnum", "OnePack", "None", "Training");
            List<string> tests = EnumNames("TestSystemEnum");
            if (tests == null)
            {
                tests = new List<string>();
                for (int c = 0; c < 3; c++) for (int l = 1; l <= 5; l++) tests.Add("TestSystem" + c + "_" + l);
            }
            List<object> list = new List<object>();
            lock (sync)
            {
                if (games == null) games = new List<string>(seenGames);
            }
            foreach (string g in games) list.Add(J("GameEnum", g, "Free", 1));
            foreach (string t in tests) list.Add(J("GameEnum", t, "Free", 1));
            return Ok(list);
        }

        /// <summary>Enum types found by EnumNames (kept once found; looked for again while absent).</summary>
        static readonly Dictionary<string, Type> enumTypes = new Dictionary<string, Type>();

        /// <summary>
        /// The names of the game's enum of that name when the game assembly is loaded in this process (the game's
        /// course catalogue is its SceneEnum / TestSystemEnum), less the names to skip; null when it is not loaded.
        /// </summary>
        static List<string> EnumNames(string typeName, params string[] skip)
        {
            Type t;
            lock (enumTypes)
            {
                if (!enumTypes.TryGetValue(typeName, out t))
                {
                    foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type found = null;
                        try { found = asm.GetType(typeName, false); }
                        catch { }
                        if (found != null && found.IsEnum)
                        {
                            t = found;
                            enumTypes[typeName] = t;
                            break;
                        }
                    }
                }
            }
            if (t == null) return null;
            List<string> names = new List<string>(Enum.GetNames(t));
            foreach (string s in skip) names.Remove(s);
            return names;
        }
    }
}
