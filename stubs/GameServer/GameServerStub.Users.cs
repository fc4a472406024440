// Stand-in for the game's server: accounts (verification codes, register/login, device check, settings, profile,
// referral codes, logout) and guest visit records. See GameServerStub.cs.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerStub
    {
        /// <summary>An account, read back as toc_login.</summary>
        class User
        {
            public int Id;
            public string Phone;
            public string MachineId = string.Empty;
            public int Stuate;                 // 0 退出 1 登入 2 注册
            public string Name = string.Empty;
            public string Birthday = string.Empty;
            public string CreateTime;
            public int Gender;
            public int HeadPortrait;
            public int LoginMethod = 1;
            public int ModeSetting;
            public int LearningRate;
            public int ScreenTime;
            public int GuidePage = 1;
            public int BackgroundMusic = 1;
            public int Pattern = 1;
            public bool Exchange;
            public string ReferralCode;
        }

        class SentCode
        {
            public string Code;
            public DateTime Expired;
        }

        static readonly TimeSpan CodeLife = TimeSpan.FromMinutes(5);

        readonly Dictionary<string, User> usersByPhone = new Dictionary<string, User>();
        readonly Dictionary<int, User> usersById = new Dictionary<int, User>();
        readonly Dictionary<string, SentCode> codes = new Dictionary<string, SentCode>();
        readonly List<Dictionary<string, object>> visitors = new List<Dictionary<string, object>>();
        readonly Random random = new Random();
        int nextUserId = 1;

        void MapUsers()
        {
            routes["/api/UserInfo/SendVerifyCode"] = SendVerifyCode;
            routes["/api/UserInfo/VerifyCode"] = VerifyCode;
            routes["/api/UserInfo/VerifyPhone"] = VerifyPhone;
            routes["/api/UserInfo/Register"] = Register;
            routes["/api/UserInfo/Logout"] = Logout;
            routes["/api/UserInfo/UserSetting"] = UserSetting;
            routes["/api/UserInfo/ModifyInformation"] = ModifyInformation;
            routes["/api/ReferralCode/BindingReferralCode"] = BindingReferralCode;
            routes["/api/BackgroundOperation/VisitorRecords"] = VisitorRecords;
        }

        static Dictionary<string, object> LoginData(User u, bool newUser)
        {
            return J("Id", u.Id, "Stuate", u.Stuate, "Phone", u.Phone, "Birthday", u.Birthday, "CreateTime", u.CreateTime,
                "Name", u.Name, "Gender", u.Gender, "HeadPortrait", u.HeadPortrait, "LoginMethod", u.LoginMethod,
                "ModeSetting", u.ModeSetting, "LearningRate", u.LearningRate, "ScreenTime", u.ScreenTime,
                "GuidePage", u.GuidePage, "BackgroundMusic", u.BackgroundMusic, "Pattern", u.Pattern,
                "NewUser", newUser, "Exchange", u.Exchange);
        }

        static bool IsPhone(string phone)
        {
            if (string.IsNullOrEmpty(phone)) return false;
            foreach (char c in phone) if (c < '0' || c > '9') return false;
            return true;
        }

        /// <summary>The user named by userId in the query or body, or null.</summary>
        User UserOf(Req req)
        {
            int id;
            if (!TryInt(req.Value("userId") ?? req.Value("id"), out id)) return null;
            User u;
            return usersById.TryGetValue(id, out u) ? u : null;
        }

        // phone -> a new 6-digit code for that phone (replaces the previous one)
        Resp SendVerifyCode(Req req)
        {
            string phone = (req.Q("phone") ?? string.Empty).Trim();
            if (phone.Length == 0) return Fail("请填写电话号码");
            if (!IsPhone(phone)) return Fail("手机号格式不正确");
            lock (sync)
            {
                SentCode c = new SentCode { Code = random.Next(0, 1000000).ToString("D6"), Expired = DateTime.Now + CodeLife };
                codes[phone] = c;
            }
            return Ok(null, "验证码已发送");
        }

        // phone -> Data = the JSON text of toc_verifycode
        Resp VerifyCode(Req req)
        {
            string phone = (req.Q("phone") ?? string.Empty).Trim();
            lock (sync)
            {
                SentCode c;
                User u;
                usersByPhone.TryGetValue(phone, out u);
                Dictionary<string, object> data = J("UserId", u != null ? u.Id : 0, "Phone", phone, "VerifyCode", string.Empty, "ExpiredTime", string.Empty);
                if (!codes.TryGetValue(phone, out c))
                {
                    return Resp.Json(200, J("Code", 0, "Message", "请先获取验证码", "Data", LitJson.JsonMapper.ToJson(data)));
                }
                data["VerifyCode"] = c.Code;
                data["ExpiredTime"] = c.Expired.ToString("yyyy-MM-dd HH:mm:ss");
                return Ok(LitJson.JsonMapper.ToJson(data));
            }
        }

        // phone, machineId -> 1 known phone on its device, 5 known phone on another device, 0 unknown
        Resp VerifyPhone(Req req)
        {
            string phone = (req.Q("phone") ?? string.Empty).Trim();
            string machine = req.Q("machineId") ?? string.Empty;
            lock (sync)
            {
                User u;
                if (!usersByPhone.TryGetValue(phone, out u)) return Fail("该手机号未注册");
                if (u.MachineId.Length == 0 || u.MachineId == machine) return Ok(LoginData(u, false), "登录成功");
                return Resp.Json(200, Envelope(5, "该账号已在其他设备登录", LoginData(u, false)));
            }
        }

        // phone, verificationcode, machineId -> creates the account the first time (NewUser true), else logs in
        Resp Register(Req req)
        {
            string phone = (req.Q("phone") ?? string.Empty).Trim();
            string code = (req.Q("verificationcode") ?? string.Empty).Trim();
            string machine = req.Q("machineId") ?? string.Empty;
            if (!IsPhone(phone)) return Fail("请填写正确的电话号码");
            if (code.Length == 0) return Fail("请填写验证码");
            lock (sync)
            {
                SentCode c;
                if (!codes.TryGetValue(phone, out c)) return Fail("请先获取验证码");
                if (DateTime.Now > c.Expired)
                {
                    codes.Remove(phone);
                    return Fail("验证码已过期，请重新获取");
                }
                if (c.Code != code) return Fail("验证码错误");
                codes.Remove(phone);

                User u;
                bool created = false;
                if (!usersByPhone.TryGetValue(phone, out u))
                {
                    u = new User { Id = nextUserId++, Phone = phone, CreateTime = Now(), Stuate = 2 };
                    usersByPhone[phone] = u;
                    usersById[u.Id] = u;
                    created = true;
                }
                else
                {
                    u.Stuate = 1;
                }
                u.MachineId = machine;
                return Ok(LoginData(u, created), created ? "注册成功" : "登录成功");
            }
        }

        // userId
        Resp Logout(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                u.Stuate = 0;
                return Ok(1, "退出成功");
            }
        }

        // tos_usersetting (JSON body, or the same names in the query): only the fields sent change
        Resp UserSetting(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                int n;
                if (TryInt(req.Value("loginMethod"), out n)) u.LoginMethod = n;
                if (TryInt(req.Value("modeSetting"), out n)) u.ModeSetting = n;
                if (TryInt(req.Value("learningRate"), out n)) u.LearningRate = n;
                if (TryInt(req.Value("screenTime"), out n)) u.ScreenTime = n;
                if (TryInt(req.Value("guidePage"), out n)) u.GuidePage = n;
                if (TryInt(req.Value("backgroundMusic"), out n)) u.BackgroundMusic = n;
                if (TryInt(req.Value("pattern"), out n)) u.Pattern = n;
                return Ok(LoginData(u, false), "设置成功");
            }
        }

        // tos_data_information {id, name, birthday, genderType, headPortrait}
        Resp ModifyInformation(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                object v;
                int n;
                if ((v = req.Value("name")) != null) u.Name = Convert.ToString(v);
                if ((v = req.Value("birthday")) != null) u.Birthday = Convert.ToString(v);
                if (TryInt(req.Value("genderType") ?? req.Value("gender"), out n)) u.Gender = n;
                if (TryInt(req.Value("headPortrait"), out n)) u.HeadPortrait = n;
                return Ok(LoginData(u, false), "修改成功");
            }
        }

        // userId, referralcode: one binding per account
        Resp BindingReferralCode(Req req)
        {
            string referral = (req.Q("referralcode") ?? string.Empty).Trim();
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                if (referral.Length == 0) return Fail("请填写推荐码");
                if (!string.IsNullOrEmpty(u.ReferralCode)) return Fail("已绑定过推荐码");
                u.ReferralCode = referral;
                return Ok(referral, "绑定成功");
            }
        }

        // Service = device id of a guest
        Resp VisitorRecords(Req req)
        {
            lock (sync)
            {
                visitors.Add(J("Service", req.Q("Service") ?? string.Empty, "CreateTime", Now()));
                return Ok(visitors.Count, "成功");
            }
        }
    }
}
