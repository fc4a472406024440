/*
 * Holds server endpoints as static read-only strings, grouped by area. Most are relative paths
 * starting with a slash, and many end in a question mark so a query string can follow directly.
 * The test-system entries at the end are complete addresses of another service, with their own
 * key, rather than paths.
 */
using UnityEngine.Events;

public class ServerUrl {

    #region
    /// <summary>
    /// Phone verification and medal check paths; each ends in a question mark, ready for query
    /// parameters.
    /// </summary>
    public static readonly string VerifyPhone = "/api/UserInfo/VerifyPhone?";
    public static readonly string VerifyCode = "/api/UserInfo/VerifyCode?";
    public static readonly string CheckMedal = "/api/UserInfo/CheckMedal?";

    /// <summary>
    /// Game progress data, game path and the resource address prefix.
    /// </summary>
    public static readonly string AllGameData = "/api/UserInfo/AllGameData?";
    public static readonly string GamePath = "/api/UserInfo/GamePath?";
    public static readonly string GetUrlPrefix = "/api/Resource/UrlPrefix?";

    /// <summary>
    /// Course detail and the list of purchased and free games.
    /// </summary>
    public static readonly string CouresDetail = "/api/Course/CommodityDetails?";
    public static readonly string GetBoughtCourse = "/api/Course/EnglishNamesOfPurchasedAndFreeGames?";

    /// <summary>
    /// Listing and deleting a user's orders.
    /// </summary>
    public static readonly string MyOrder = "/api/Order/UserOrders?";
    public static readonly string DeleteOrder = "/api/Order/DeletionUserOrders?";

    public static readonly string ProblemFeedback = "/api/ProbleFeedback/ChatRecords?";
    public static readonly string TotalTime = "/api/UserInfo/TotalTime?";

    public static readonly string CourseList = "/api/Course/ProductList?";
    /// <summary>
    /// Unlike the entries above, this path has no trailing question mark, so any query string needs
    /// the separator added by the caller.
    /// </summary>
    public static readonly string FAQList = "/api/FrequentlyAskedQuestions/FAQs";

    /// <summary>
    /// These paths also lack a trailing question mark.
    /// </summary>
    public static readonly string CheckUpdateApk = "/api/Resource/CheckoutAPKVersion";
    public static readonly string CourseSystem = "/api/Course/IntroductionToCurriculumSystem";

    public static readonly string UserJoinActivitie = "/api/UserInfo/UserJoinActivities";

    /// <summary>
    /// Apple purchase paths, likewise without a question mark.
    /// </summary>
    public static readonly string AppleBought = "/api/Order/AppleBought";
    public static readonly string ApplePay = "/api/Order/ApplePay";

    public static readonly string APPPublish = "/api/WeChat/IsAPPPublish?";
    public static readonly string CheckVersion = "/api/Resource/CheckoutVersion?";
    public static readonly string GetMedalData = "/api/UserInfo/GainMedalData?";
    public static readonly string SendVerifyCode = "/api/UserInfo/SendVerifyCode?";
    public static readonly string Register = "/api/UserInfo/Register?";
    public static readonly string PayAli_GetOrderInfo = "/api/Order/UserPlaceOrder?";
    public static readonly string FeedbackProblem = "/api/ProbleFeedback/UserFeedbackProblemOfWord?";
    public static readonly string FeedbackProblemPicture = "/api/ProbleFeedback/UserFeedbackProblemOfPicture?";
    public static readonly string Tourist = "/api/BackgroundOperation/VisitorRecords?";
    public static readonly string Logout = "/api/UserInfo/Logout?";
    public static readonly string BindingReferralCode = "/api/ReferralCode/BindingReferralCode?";

    //PostXXX
    public static readonly string ValidateApplePay = "/api/Order/ValidateApplePay";
    /// <summary>
    /// Listed after the post marker, yet this and the next path still end in a question mark,
    /// unlike the rest of this group.
    /// </summary>
    public static readonly string UpdateMedal = "/api/UserInfo/RenewalMedal?";
    public static readonly string PostGetResources = "/api/Resource/Resources?";
    public static readonly string PostInformation = "/api/UserInfo/ModifyInformation";
    public static readonly string PostUserSetting = "/api/UserInfo/UserSetting";
    public static readonly string PostUploadCheckMedal = "/api/UserInfo/UploadCheckMedal";
    public static readonly string PostUploadGameData = "/api/UserInfo/UploadGameData";
    public static readonly string PostUploadGamePath = "/api/UserInfo/UploadGamePath";

    //测试系统 加密KEY
    public static readonly string AppKey_TestSystem = "YOUR_TEST_SYSTEM_APP_KEY";
	/// <summary>
	/// A complete address, not a path, so it is not joined to the base used by the entries above.
	/// </summary>
	public static readonly string FullUrl_PostUploadTestSystemData = "http://evaluate-service.example/api/MathEvaluate/SubmitEvaluate";
	/// <summary>
	/// Ends in a question mark for query parameters, while the submit address above does not.
	/// </summary>
	public static readonly string FullUrl_GetTestSystemData = "http://evaluate-service.example/api/MathEvaluate/GetEvaluateByUserId?";
	public static readonly string FullUrl_GetTestSystemRank = "http://evaluate-service.example/api/MathEvaluate/GetEvaluateSortByUserId?";
    #endregion
}
