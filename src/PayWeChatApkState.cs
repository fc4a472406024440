/// <summary>
/// 微信是否安装（原生回调设置）。
/// </summary>
public enum PayWeChatApkState
{
    NoWeCaht,
    HaveWeChat,
}
