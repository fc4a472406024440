// Stand-in for the game's server: FAQ, feedback chat (words and uploaded pictures), course system intro, app
// publish/version checks, the file host (UrlPrefix, Resources MD5, placeholder files), the about pictures and the
// evaluation service (MathEvaluate). See GameServerStub.cs.
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace GameServer
{
    public partial class GameServerStub
    {
        readonly Dictionary<int, List<Dictionary<string, object>>> chats = new Dictionary<int, List<Dictionary<string, object>>>();
        /// <summary>Uploaded pictures by their path under /uploads/.</summary>
        readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Submitted evaluations: {UserId, Report (tos_report), Records (tos_records[]), Date}.</summary>
        readonly List<Dictionary<string, object>> evaluations = new List<Dictionary<string, object>>();
        int nextUploadId = 1;
        int nextEvaluationId = 1;

        static readonly string[][] Faqs =
        {
            new[] { "如何获取验证码？", "在登录页填写手机号后点击“获取验证码”，验证码会发送到该手机。" },
            new[] { "购买的课程在哪里查看？", @"进入家长中心，点击“我的订单”即可查看。\r\n未支付的订单可以继续支付或取消。" },
            new[] { "每天可以玩多久？", "家长可以在家长中心的设置里选择每天的使用时长。" },
        };

        static readonly string[][] CourseSystems =
        {
            new[] { "L0启蒙", "3-4岁：认识数字、颜色、形状，建立初步的数学感知。" },
            new[] { "L1基础", "4-5岁：数与量的对应、分类、比较，学习简单的空间方位。" },
            new[] { "L2进阶", "5-6岁：加减运算、规律推理、时间认知，为入学做准备。" },
        };

        void MapMisc()
        {
            routes["/api/FrequentlyAskedQuestions/FAQs"] = FaqList;
            routes["/api/ProbleFeedback/ChatRecords"] = ChatRecords;
            routes["/api/ProbleFeedback/UserFeedbackProblemOfWord"] = FeedbackWord;
            routes["/api/ProbleFeedback/UserFeedbackProblemOfPicture"] = FeedbackPicture;
            routes["/api/Course/IntroductionToCurriculumSystem"] = CourseSystem;
            routes["/api/WeChat/IsAPPPublish"] = req => Ok(true);
            routes["/api/Resource/UrlPrefix"] = req => Ok(Url + "/files");
            routes["/api/Resource/Resources"] = Resources;
            routes["/api/Resource/CheckoutAPKVersion"] = CheckVersion;
            routes["/api/Resource/CheckoutVersion"] = CheckVersion;
            routes["/api/MathEvaluate/SubmitEvaluate"] = SubmitEvaluate;
            routes["/api/MathEvaluate/GetEvaluateByUserId"] = GetEvaluate;
            routes["/api/MathEvaluate/GetEvaluateSortByUserId"] = GetEvaluateSort;
        }

        // -> toc_data_faq[]
        Resp FaqList(Req req)
        {
            List<object> list = new List<object>();
            foreach (string[] f in Faqs) list.Add(J("Question", f[0], "Answer", f[1]));
            return Ok(list);
        }

        // -> [{Id, Title, Content}]
        Resp CourseSystem(Req req)
        {
            List<object> list = new List<object>();
            for (int i = 0; i < CourseSystems.Length; i++) list.Add(J("Id", i + 1, "Title", CourseSystems[i][0], "Content", CourseSystems[i][1]));
            return Ok(list);
        }

        List<Dictionary<string, object>> ChatOf(int userId)
        {
            List<Dictionary<string, object>> c;
            if (!chats.TryGetValue(userId, out c))
            {
                c = new List<Dictionary<string, object>>();
                chats[userId] = c;
            }
            return c;
        }

        static bool IsServiceOf(Req req)
        {
            string s = req.Q("IsService");
            return s != null && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1");
        }

        // userId -> toc_data_feedback_list[] in the order sent
        Resp ChatRecords(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                List<object> list = new List<object>();
                if (u != null) foreach (Dictionary<string, object> m in ChatOf(u.Id)) list.Add(new Dictionary<string, object>(m));
                return Ok(list);
            }
        }

        // userId, context, IsService
        Resp FeedbackWord(Req req)
        {
            string context = req.Q("context");
            if (string.IsNullOrEmpty(context))
            {
                object v = req.Value("context");
                context = v != null ? Convert.ToString(v) : null;
            }
            if (string.IsNullOrEmpty(context) || context.Trim().Length == 0) return Fail("反馈内容不能为空");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                ChatOf(u.Id).Add(J("IsService", IsServiceOf(req), "Context", context, "PictureUrl", string.Empty, "CreateTime", Now()));
                return Ok("提交成功", "提交成功");
            }
        }

        // ?userId=N&IsService=false, multipart/form-data with the picture in field "file"
        Resp FeedbackPicture(Req req)
        {
            byte[] picture = MultipartFile(req, "file");
            if (picture == null || picture.Length == 0) return Fail("没有收到图片");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                string path = "/uploads/feedback/" + (nextUploadId++) + ".png";
                uploads[path] = picture;
                ChatOf(u.Id).Add(J("IsService", IsServiceOf(req), "Context", string.Empty, "PictureUrl", Url + path, "CreateTime", Now()));
                return Ok(Url + path, "上传成功");
            }
        }

        Resp ServeUpload(string path)
        {
            lock (sync)
            {
                byte[] b;
                if (uploads.TryGetValue(path, out b)) return Resp.File(b, "image/png");
            }
            return Resp.Text(404, "text/plain", "not found");
        }

        /// <summary>The about pictures: about.jpg exists, about_02.jpg and later do not, so the about page stops.</summary>
        static Resp ServeAbout(string path)
        {
            if (path == "/app/about.jpg") return Resp.File(Placeholder, "image/png");
            return Resp.Text(404, "text/plain", "not found");
        }

        /// <summary>The bytes of the named part of a multipart/form-data body; the whole body when it is not multipart.</summary>
        static byte[] MultipartFile(Req req, string field)
        {
            string ct = req.ContentType;
            int bi = ct.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (bi < 0) return req.Body;
            string boundary = ct.Substring(bi + 9).Split(';')[0].Trim().Trim('"');
            byte[] body = req.Body;
            byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] headEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            byte[] first = null;
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
                int he = IndexOf(body, headEnd, start);
                if (he < 0) break;
                string headers = Encoding.UTF8.GetString(body, start, he - start);
                int dataStart = he + headEnd.Length;
                int next = IndexOf(body, delim, dataStart);
                int dataEnd = next < 0 ? body.Length : next;
                if (dataEnd - 2 >= dataStart && body[dataEnd - 2] == '\r' && body[dataEnd - 1] == '\n') dataEnd -= 2;
                byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, data, 0, data.Length);
                if (headers.IndexOf("name=\"" + field + "\"", StringComparison.OrdinalIgnoreCase) >= 0) return data;
                if (first == null && headers.IndexOf("filename=", StringComparison.OrdinalIgnoreCase) >= 0) first = data;
                pos = next;
            }
            return first;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = Math.Max(0, from); i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }

        // ?system&version, body = JSON list of relative paths -> toc_data_md5[] with the placeholder's MD5 for each
        Resp Resources(Req req)
        {
            List<object> paths = req.Json() as List<object>;
            if (paths == null) return Fail("数据格式错误");
            List<object> list = new List<object>();
            int id = 1;
            foreach (object o in paths)
            {
                string p = Convert.ToString(o);
                if (string.IsNullOrEmpty(p)) continue;
                list.Add(J("Id", id++, "FilePath", p, "Md5Code", PlaceholderMd5));
            }
            return Ok(list);
        }

        // No app package is published on this server, so there is never a newer version.
        /// <summary>The newest app package on offer (the toc_data_updateapk fields), or null: the app is up to date.</summary>
        public static Dictionary<string, object> LatestApk;

        Resp CheckVersion(Req req)
        {
            Dictionary<string, object> apk = LatestApk;
            return apk == null ? Fail("当前已是最新版本") : Ok(apk);
        }

        // ---------------------------------------------------------------- evaluation service

        static Resp Evaluate(int code, string msg, string jsonValue)
        {
            return Resp.Json(200, J("Code", code, "Msg", msg, "JsonValue", jsonValue ?? string.Empty, "TextValue", string.Empty));
        }

        static int IntOf(Dictionary<string, object> d, string name)
        {
            int n;
            TryInt(Field(d, name), out n);
            return n;
        }

        /// <summary>The user of an evaluation request: userId in the query, else the report's or a record's mUserId.</summary>
        static int EvaluateUser(Req req, Dictionary<string, object> body)
        {
            int id;
            if (TryInt(req.Q("userId") ?? req.Q("mUserId"), out id)) return id;
            Dictionary<string, object> report = Field(body, "Report") as Dictionary<string, object>;
            if (report != null && TryInt(Field(report, "mUserId"), out id)) return id;
            List<object> records = Field(body, "Records") as List<object>;
            if (records != null && records.Count > 0 && TryInt(Field(records[0] as Dictionary<string, object>, "mUserId"), out id)) return id;
            return -1;
        }

        // body = tos_testsystem_upload_gamedata {Records, Report}
        Resp SubmitEvaluate(Req req)
        {
            Dictionary<string, object> body = req.JsonObject();
            Dictionary<string, object> report = Field(body, "Report") as Dictionary<string, object>;
            if (report == null) return Evaluate(0, "缺少Report", null);
            int userId = EvaluateUser(req, body);
            if (userId <= 0) return Evaluate(0, "缺少userId", null);
            List<object> records = Field(body, "Records") as List<object> ?? new List<object>();
            lock (sync)
            {
                int id = nextEvaluationId++;
                report["Id"] = id;
                report["mUserId"] = userId;
                foreach (object r in records)
                {
                    Dictionary<string, object> rd = r as Dictionary<string, object>;
                    if (rd != null) rd["mUserId"] = userId;
                }
                evaluations.Add(J("UserId", userId, "Report", report, "Records", records, "Date", DateTime.Now.ToString("yyyy-MM-dd")));
                return Evaluate(1, "提交成功", JsonMapper.ToJson(report));
            }
        }

        /// <summary>Evaluations matching the optional m_class / m_level of the query.</summary>
        List<Dictionary<string, object>> EvaluationsFor(Req req)
        {
            int c = req.QInt("m_class", -1), l = req.QInt("m_level", -1);
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> e in evaluations)
            {
                Dictionary<string, object> r = (Dictionary<string, object>)e["Report"];
                if (c >= 0 && IntOf(r, "m_class") != c) continue;
                if (l >= 0 && IntOf(r, "m_level") != l) continue;
                list.Add(e);
            }
            return list;
        }

        // userId[, m_class, m_level] -> JsonValue = tos_testsystem_upload_gamedata_down of the latest submission
        Resp GetEvaluate(Req req)
        {
            int userId = EvaluateUser(req, null);
            lock (sync)
            {
                Dictionary<string, object> latest = null;
                foreach (Dictionary<string, object> e in EvaluationsFor(req))
                    if ((int)e["UserId"] == userId) latest = e;
                if (latest == null) return Evaluate(0, "暂无测评数据", null);
                return Evaluate(1, "成功", JsonMapper.ToJson(J("Records", latest["Records"], "Report", latest["Report"])));
            }
        }

        // userId[, m_class, m_level] -> JsonValue = toc_data_testsystem_rank: for each class/level the user took, the
        // latest score and its place among every user's latest score, plus the spread of those scores in tenths
        Resp GetEvaluateSort(Req req)
        {
            int userId = EvaluateUser(req, null);
            lock (sync)
            {
                // latest score of each user for each "class_level", in first-seen order of the class/level
                Dictionary<string, Dictionary<int, int>> latest = new Dictionary<string, Dictionary<int, int>>();
                List<string> order = new List<string>();
                foreach (Dictionary<string, object> e in EvaluationsFor(req))
                {
                    Dictionary<string, object> r = (Dictionary<string, object>)e["Report"];
                    string key = IntOf(r, "m_class") + "_" + IntOf(r, "m_level");
                    if (!latest.ContainsKey(key))
                    {
                        latest[key] = new Dictionary<int, int>();
                        order.Add(key);
                    }
                    latest[key][(int)e["UserId"]] = IntOf(r, "m_score");
                }
                List<object> sorts = new List<object>();
                List<object> spreads = new List<object>();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                int id = 1;
                foreach (string key in order)
                {
                    string[] cl = key.Split('_');
                    int c = int.Parse(cl[0]), l = int.Parse(cl[1]);
                    Dictionary<int, int> scores = latest[key];
                    int mine;
                    if (scores.TryGetValue(userId, out mine))
                    {
                        int place = 1;
                        foreach (KeyValuePair<int, int> kv in scores) if (kv.Key != userId && kv.Value > mine) place++;
                        sorts.Add(J("Id", id, "UserId", userId, "m_class", c, "m_level", l, "m_score", mine, "Sort", place, "SortDate", today));
                    }
                    int[] buckets = new int[10];
                    foreach (int s in scores.Values) buckets[Math.Max(0, Math.Min(9, s / 10))]++;
                    Dictionary<string, object> spread = J("Id", id, "m_class", c, "m_level", l, "DataDate", today);
                    for (int b = 0; b < 10; b++) spread["Section_" + ((b + 1) * 10)] = Math.Round(100.0 * buckets[b] / scores.Count, 2);
                    spreads.Add(spread);
                    id++;
                }
                return Evaluate(1, "成功", JsonMapper.ToJson(J("usersorts", sorts, "normalDistributions", spreads)));
            }
        }
    }
}
