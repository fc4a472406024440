/*
 * Runs the login scene. Start first tries a silent login with the saved phone, and only if that
 * fails builds the background, a guest "try now" button and the login/register panel. Registering
 * posts the phone and verification code synchronously; new users then see the same panel switched
 * to a referral-code form. Every successful path ends in TEnterGame, which waits for student data,
 * opens the two- or three-pack scene and may show the course popup. Requesting a code chains three
 * server calls through callbacks and starts a 60-second countdown on the button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LoginCtl : SceneBase
{
    /// <summary>
    /// Only one login controller is kept: Awake destroys the game object of any earlier instance
    /// and takes its place.
    /// </summary>
    public static LoginCtl instance = null;
    private Transform mTranLogin;
    private Image mMask;

    void Awake()
    {
        if (null != instance)
        {
            UnityEngine.Object.Destroy(instance.gameObject);
        }
        instance = this;
    }

    void OnDestroy()
    {
        if (instance != null)
        {
            instance = null;
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
    }

    IEnumerator Start()
    {
        // Records whether the contract was accepted. Auto-login requires it, and when it is false
        // the contract popup opens at the end of Start.
        bool isPopContract = PrefsPort.GetIsPopContract();
        var isFastLogin = false;
        // Any previously loaded student is discarded, so each login starts from empty student
        // data.
        StudentInfo.Discard();

        string phone = PrefsPort.GetAutoLoginPhone();
        Debug.Log("phone=" + phone + "isPopContract="+ isPopContract+ "IsConnect.NetAvailable="+ IsConnect.NetAvailable);
        {
            // Auto-login needs the contract accepted, the network reported available and a saved
            // phone.
            if (isPopContract == true && IsConnect.NetAvailable == true && !string.IsNullOrEmpty(phone))
            {
                Debug.Log("自动登录：" + tos_default.New().AddPhone(phone) + "    " + tos_default.New().AddMachineld());
                var ret = ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(phone).AddMachineld());
                Debug.Log("自动登录检测返回码：code+" + (ret != null ? ret.Code.ToString() : "null"));
                // Codes 1 and 5 both count as a known account. Any other code, or a null response,
                // falls through to building the login UI.
                if (ret != null)
                    if (ret.Code == 1 || ret.Code == 5)
                    {
                        Debug.Log("快速登录");
                        isFastLogin = true;
                        StudentInfo.Get().InitData(ret.Data);
                        //切换至kimi课界面
                        StartCoroutine(TEnterGame());
                        // Ends Start here, so neither the UI below nor the contract popup is
                        // created on a fast login.
                        yield break;
                    }
            }
            // The Up/Down pair places the button and reading links for the phone form; the recod
            // pair places them for the referral form shown to new users.
            var mLogin_Up = new Vector3(6.7f, -200f, 0);
            var mLogin_Down = new Vector3(6f, -312f, 0);
            var recodBtnPos = new Vector3(-11f, -114f, 0);
            var recodReadPos = new Vector3(6f, -301f, 0);
            var preLoginPos = Vector3.zero;
            if (isFastLogin == false)
            {
                RawImage bg = UguiMaker.newRawImage("mBg", transform, "online_texture", "login_img_bg", false);
                bg.rectTransform.sizeDelta = new Vector2(1734, Common.gHeight);

                mMask = UguiMaker.newImage("mMask", transform, "public", "white", true);
                mMask.rectTransform.sizeDelta = new Vector2(1423, Common.gHeight);
                mMask.color = Color.clear;
                // The mask starts hidden. It is shown and brought to the front during requests,
                // and the failure branches hide it again.
                mMask.gameObject.SetActive(false);

                // The panel starts below the screen at y = -gHeight/2 - 400 and slides to local y
                // -20 in one second. Its starting world position is kept for the new-user reset.
                mTranLogin = UguiMaker.InitGameObj(ResManager.GetPrefabInResources("online_prefab", "login_register").gameObject, transform, "login_register", new Vector3(0f, Common.gHeight * (-0.5f) - 400, 0f), Vector3.one).transform;
                preLoginPos = mTranLogin.transform.position;
                mTranLogin.transform.DOLocalMoveY(-20f, 1f);
                SoundManager.instance.PlayShort("素材出现通用音效", 1f);
                Button bottom = UguiMaker.newButton("experience_button", bg.transform, "online_sprite", "ui_login_bg_taste");
                // Places the guest button near the top-right corner. For example, with gWidth 1280
                // and gHeight 720 the anchored position is (529, 290).
                bottom.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * 0.5f - 111, Common.gHeight * 0.5f - 70);
                var h = bottom.image.rectTransform.sizeDelta.x;
                bottom.image.rectTransform.sizeDelta = new Vector2(h, 65);

                Text title = UguiMaker.newText("Txt", bottom.transform);
                title.transform.localScale = Vector3.one;
                title.text = "立即体验";
                title.alignment = TextAnchor.MiddleCenter;
                title.fontSize = 28;
                title.font = Global.instance.mFontUI_Big;
                title.fontStyle = FontStyle.Normal;
                title.color = Color.white;
                title.rectTransform.SetAnchor(AnchorPresets.StretchAll);
                title.raycastTarget = false;
                //立即体验
                bottom.onClick.AddListener(delegate
                {
                    SoundManager.instance.PlayShort("进去", 1f);
                    // Guest login builds a local student with userid -1, which the later checks
                    // treat as a tourist. It enters the game at once and reports the device id in
                    // the background, ignoring the reply.
                    StudentInfo.Get().InitData(-1, string.Empty, "Kimi", true, 1, System.DateTime.Now, System.DateTime.Now, 0, 0, 1, 1, 1, false);
                    StartCoroutine(TEnterGame());
                    ServerManager.Instance.PostAsync(ServerUrl.Tourist, tos_default.New().AddServiceTag(MD5Tool.GetDeviceId()), delegate (string json)
                    {
                    });
                });

                mTranLogin.Find("read/Button").GetComponent<Button>().onClick.AddListener(delegate
                {
                    SoundManager.instance.PlayShort("进去", 1f);
                    PopUserAccount arg = PopUIManager.Open(PopEnum.UserAccount) as PopUserAccount;
                });

                // 协议
                mTranLogin.Find("read/Button1").GetComponent<Button>().onClick.AddListener(delegate
                {
                    SoundManager.instance.PlayShort("进去", 1f);
                    PopUserAccountProtect arg = PopUIManager.Open(PopEnum.UserAccountProtect) as PopUserAccountProtect;
                });

                Image logo = UguiMaker.newImage("logo", bg.transform, "online_sprite", "login_img_logo", true);
                logo.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f + 90, Common.gHeight * 0.5f - 60);
                // Starts in phone-login mode. The caption reads register-and-login when no phone
                // was saved, and login otherwise.
                InitLoginUI(mLogin_Up, mLogin_Down, true, phone);
                mTranLogin.Find("get_number").GetComponent<Button>().onClick.AddListener(Callback_Clk_VerifyCode);
                mTranLogin.Find("Button").GetComponent<Button>().onClick.AddListener(delegate
                {
                    SoundManager.instance.PlayShort("进去", 1f);
                    InputField inputPhone = mTranLogin.Find("phone_number").GetComponent<InputField>();
                    InputField verifycode = mTranLogin.Find("phone_accept").GetComponent<InputField>();
                    tos_default req = tos_default.New();
                    // Each empty field shows its own tip and stops before any request or mask
                    // change.
                    if (string.IsNullOrEmpty(inputPhone.text))
                    {
                        TipServer.Create().SetMsg("请填写电话号码！");
                        return;
                    }
                    req.AddPhone(inputPhone.text);
                    if (string.IsNullOrEmpty(verifycode.text))
                    {
                        TipServer.Create().SetMsg("请填写验证码");
                        return;
                    }
                    req.AddVerificationCode(verifycode.text).AddMachineld();
                    // The mask goes up before the synchronous Register call and stays up on every
                    // success path.
                    mMask.gameObject.SetActive(true);
                    mMask.transform.SetAsLastSibling();
                    var ret = ServerManager.Instance.Post<toc_login>(ServerUrl.Register, req);
                    if (ret != null && ret.Code == 1)
                    {
                        StudentInfo.Get().InitData(ret.Data);
                        PrefsPort.SetAutoLoginPhone(inputPhone.text);
                        // On iPhone without app push, the referral step for new users is skipped.
                        if (!Global.instance.isAppPush && Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            StartCoroutine(TEnterGame());
                        }
                        else if (ret.Data.NewUser)
                        {
                            // For new users the panel slides up to gHeight and jumps back to its
                            // start below the screen. It then switches to referral mode, drops the
                            // register listener so it cannot fire again, and slides back up.
                            mTranLogin.transform.DOLocalMoveY(Common.gHeight, 1f).OnComplete(delegate
                            {
                                mTranLogin.transform.position = preLoginPos;
                                InitLoginUI(recodBtnPos, recodReadPos, false, phone);
                                mTranLogin.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
                                mTranLogin.transform.DOLocalMoveY(-20f, 1f).OnComplete(delegate
                                {
                                    // phone is the number saved before Start, not the one just
                                    // typed. Only when none was saved does the referral form
                                    // become usable; otherwise the user enters directly.
                                    if (string.IsNullOrEmpty(phone))
                                    {
                                        mMask.gameObject.SetActive(false);
                                        mTranLogin.Find("Button").GetComponent<Button>().onClick.AddListener(delegate
                                        {
                                            mMask.gameObject.SetActive(true);
                                            mMask.transform.SetAsLastSibling();
                                            InputField recommend = mTranLogin.Find("recommend_number").GetComponent<InputField>();
                                            // A non-empty referral code is bound to the current
                                            // user. Success enters the game; failure shows the
                                            // server message and lifts the mask so the user can
                                            // retry.
                                            if (!string.IsNullOrEmpty(recommend.text))
                                            {
                                                tos_default bindReq = tos_default.New();
                                                bindReq.AddUserId();
                                                bindReq.AddReferralCode(recommend.text);
                                                var bindRet = ServerManager.Instance.Post<string>(ServerUrl.BindingReferralCode, bindReq);
                                                if (bindRet != null && bindRet.Code == 1)
                                                {
                                                    Debug.LogWarning("推荐码成功输入，将享受优惠");
                                                    StartCoroutine(TEnterGame());
                                                }
                                                else
                                                {
                                                    if (bindRet != null)
                                                        TipServer.Create().SetMsg(bindRet.Message);
                                                    mMask.gameObject.SetActive(false);
                                                }
                                            }
                                            else
                                            {
                                                SoundManager.instance.PlayShort("button_down", 1f);
                                                // isOpen lets repeated taps on "yes" start
                                                // TEnterGame only once. "No" resets it and lifts the
                                                // mask.
                                                bool isOpen = false;
                                                (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData("您当前没有输入推荐码，将无法享受购课优惠哟，是否继续？", "是", "否", delegate
                                                {
                                                    if (isOpen)
                                                    {
                                                        return;
                                                    }
                                                    isOpen = true;
                                                    SoundManager.instance.PlayShort("button_down", 1f);
                                                    PopUIManager.Close(PopEnum.YesNo);
                                                    StartCoroutine(TEnterGame());
                                                }, delegate
                                                {
                                                    isOpen = false;
                                                    SoundManager.instance.PlayShort("button_down", 1f);
                                                    PopUIManager.Close(PopEnum.YesNo);
                                                    mMask.gameObject.SetActive(false);
                                                });
                                            }
                                        });
                                    }
                                    else
                                    {
                                        StudentInfo.Get().InitData(ret.Data);
                                        PrefsPort.SetAutoLoginPhone(inputPhone.text);
                                        StartCoroutine(TEnterGame());
                                    }
                                });
                            });
                        }
                        else
                        {
                            StartCoroutine(TEnterGame());
                        }
                    }
                    else
                    {
                        // A null response shows no tip; only the mask is lifted.
                        if (ret != null)
                            TipServer.Create().SetMsg(ret.Message);
                        mMask.gameObject.SetActive(false);
                    }
                });
            }
        }
        if (!isPopContract)
        {
            PopUIManager.Open(PopEnum.Contract);
        }
    }

    /// <summary>
    /// Switches between login mode (phone, code and get-code controls) and referral mode (referral
    /// field only), and moves the button and reading links. It also sets the caption:
    /// register-and-login with no phone, login with a phone, start-learning in referral mode.
    /// </summary>
    void InitLoginUI(Vector3 buttonPosition, Vector3 readPosition, bool isLogin = true, string phone = null)
    {
        mTranLogin.Find("phone_number").gameObject.SetActive(isLogin);
        mTranLogin.Find("phone_accept").gameObject.SetActive(isLogin);
        mTranLogin.Find("get_number").gameObject.SetActive(isLogin);
        mTranLogin.Find("recommend_number").gameObject.SetActive(!isLogin);
        mTranLogin.Find("Button").transform.localPosition = buttonPosition;
        mTranLogin.Find("read").transform.localPosition = readPosition;
        mTranLogin.Find("Button").GetComponentInChildren<Text>().text = isLogin? (string.IsNullOrEmpty(phone)? "注册并登录":"登录") : "开始学习";
    }

    IEnumerator TDisableVerify()
    {
        Image img = mTranLogin.Find("get_number").GetComponent<Image>();
        Text text = mTranLogin.Find("get_number/Text").GetComponent<Text>();
        img.raycastTarget = false;
        img.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        // Counts 60 down to 0 inclusive, so the button stays disabled for about 61 seconds before
        // its caption, raycasts and colour are restored.
        for (int i = 60; i >= 0; i--)
        {
            text.text = string.Format("({0}S)后获取", i);
            yield return new WaitForSeconds(1f);
        }
        text.text = "获取验证码";
        img.raycastTarget = true;
        img.color = Color.white;

    }

    IEnumerator TEnterGame()
    {
        // Progress is reset before the three loaders start. The loop below checks it once per
        // frame and continues only once it reaches 3.
        StudentInfo.Get().mInitProgress = 0;
        
        StudentInfo.Get().InitFromAndroid_Path();
        StudentInfo.Get().InitFromAndroid_Reward();
        StudentInfo.Get().InitFromAndroid_GameData();
        while (StudentInfo.Get().mInitProgress < 3)
        {
            yield return new WaitForEndOfFrame();
        }
        StudentInfo.Get().UpdateGameBuyState(false);

        // Tourists always go to the two-pack scene. Registered users follow the saved game type: 1
        // opens two-pack, 2 opens three-pack, and any other value only logs an error and opens no
        // scene.
        if (StudentInfo.Get().userid == -1 || PrefsPort.GetGameType() == 1)
        {
            SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
        }
        else if (PrefsPort.GetGameType() == 2) //年卡模式
        {
            SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
        }
        else
        {
            Debug.LogError("GameType = 0");
        }

        Debug.Log("++++++++++++++StudentInfo.Get().name:" + StudentInfo.Get().name);
        // The course popup opens for tourists while the touries key is absent, and for registered
        // users when guidePage is 1.
        if(StudentInfo.Get().userid == -1)
        {
            //判断是否看到提示
            if (!PlayerPrefs.HasKey("touries"))
            {
                PopUIManager.Open(PopEnum.CourseSelect);
            }
        }
        else
        {
            if(StudentInfo.Get().guidePage == 1)
            {
                PopUIManager.Open(PopEnum.CourseSelect);
            }
        }

    }

    IEnumerator TOpenProvisionUrl()
    {
        string url = "http://api.example/userinfo/serviceruleV2.html";
        WWW www = new WWW(url);
        yield return www;
        // On a download error only the error is logged. On success the provision view is killed
        // and a half-transparent full-screen mask is added, covered by an invisible button whose
        // click kills the provision view.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            Global.Get().KillProvision();
            Image mask_provision = UguiMaker.newImage("mask_provision", this.transform, "public", "white", true);
            mask_provision.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
            mask_provision.color = new Color(0, 0, 0, 0.5f);
            Button provision = UguiMaker.newButton("WebView", mask_provision.transform, "online_sprite", "icon_back_nor");
            provision.transition = Selectable.Transition.None;
            provision.image.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
            provision.image.color = Color.clear;
            provision.onClick.AddListener(delegate ()
            {
                SoundManager.instance.PlayShort("button_down", 1f);
                Global.Get().KillProvision();
            });
        }
    }

    // true 电话号码合法
    bool CheckPhoneNumber(string phone_number)
    {
        // Input shorter than 11 characters is rejected before the patterns run.
        if (phone_number.Length < 11)
        {
            return false;
        }
        // Passes if any of the three patterns matches; for example, 13012345678 matches this one
        // as 1, 3, 0, then eight digits. The second pattern has no end anchor, so only its first
        // 11 characters must fit.
        string pattern = "^1[3578][01379]\\d{8}$";
        Regex reg1 = new Regex(pattern);
        string pattern2 = "^1[34578][01256]\\d{8}";
        Regex reg2 = new Regex(pattern2);
        string pattern3 = "^(1[012345678]\\d{8}|1[345678][012356789]\\d{8})$";
        Regex reg3 = new Regex(pattern3);
        if (reg1.IsMatch(phone_number) || reg2.IsMatch(phone_number) || reg3.IsMatch(phone_number))
        {
            return true;
        }
        return false;
    }

    void DebugStrings(string[] paths)
    {
        string debugMsg = string.Empty;
        for (int i = 0; i < paths.Length; i++)
        {
            debugMsg += paths[i] + "\n";
        }
        Debug.Log(debugMsg);
    }

    void Callback(toc_default<string> toc)
    {
        // Logs the response Data as an error, or fixed text when the response is null.
        if (toc == null)
        {
            Debug.LogError("Unity  + toc.Data");
        }
        else
        {
            Debug.LogError("Unity " + toc.Data);
        }
    }

    void Callback_Clk_VerifyCode()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        Debug.LogError("Callback_Clk_VerifyCode()");
        InputField inputPhone = mTranLogin.Find("phone_number").GetComponent<InputField>();
        // A phone is required before asking the server to send a code. The reply goes to
        // Callback_SendVerifyCode.
        if (string.IsNullOrEmpty(inputPhone.text))
        {
            TipServer.Create().SetMsg("请填写电话号码");
            return;
        }
        ServerManager.Instance.PostAsync(ServerUrl.SendVerifyCode, tos_default.New().AddPhone(inputPhone.text), Callback_SendVerifyCode);
    }

    void Callback_SendVerifyCode(string e)
    {
        Debug.LogError("Callback_SendVerifyCode()");
        toc_default<string> toc = JsonManager.Json2Object<toc_default<string>>(e);
        // Any code other than 1 shows the server message and neither fetches the code nor starts
        // the countdown.
        if (toc.Code != 1)
        {
            TipServer.Create().SetMsg(toc.Message);
            return;
        }
        InputField inputPhone = mTranLogin.Find("phone_number").GetComponent<InputField>();
        // After a successful send, the code details are fetched asynchronously and the button
        // cooldown starts.
        ServerManager.Instance.GetAsync(ServerUrl.VerifyCode, tos_default.New().AddPhone(inputPhone.text), Callback_VerifyCode);
        StartCoroutine(TDisableVerify());
    }

    void Callback_VerifyCode(string e)
    {
        Debug.LogError("Callback_VerifyCode()");
        Debug.Log(e);
        toc_default<string> toc = JsonManager.Json2Object<toc_default<string>>(e);
        // Data holds a second JSON string that is parsed again into the code details.
        toc_verifycode verifyCode = JsonManager.Json2Object<toc_verifycode>(toc.Data);
        if (verifyCode == null)
        {
            TipServer.Create().SetMsg(toc.Message);
            return;
        }
        var needLogin = false;
        // Checks synchronously whether the returned phone has an account. Codes 1 or 5 set the
        // caption to login; anything else sets it to register-and-login.
        var ret = ServerManager.Instance.Get<toc_login>(ServerUrl.VerifyPhone, tos_default.New().AddPhone(verifyCode.Phone).AddMachineld());
        if (ret != null)
            if (ret.Code == 1 || ret.Code == 5)
            {
                needLogin = true;
            }
        mTranLogin.Find("Button").GetComponentInChildren<Text>().text = needLogin ? "登录": "注册并登录";
        // The outer Code only chooses between a log line and a tip; the caption is already updated
        // either way.
        if (toc.Code == 1)
        {
            Debug.Log("获取验证码");
        }
        else
        {
            TipServer.Create().SetMsg(toc.Message);
        }
    }
}
