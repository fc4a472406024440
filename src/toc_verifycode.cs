/// <summary>
/// ExpiredTime is text, so it needs parsing before any time check.
/// </summary>
public class toc_verifycode {
    /// <summary>
    ///UserId
    /// </summary>
    public int UserId;
    /// <summary>
    ///Phone
    /// </summary>
    public string Phone;
    /// <summary>
    ///VerifyCode
    /// </summary>
    public string VerifyCode;
    /// <summary>
    ///ExpiredTime
    /// </summary>
    public string ExpiredTime;
}
