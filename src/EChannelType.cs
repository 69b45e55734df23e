/// <summary>
/// Release channel of the client. CommonSettings.ServerType holds the current one; the PurchaseType
/// column of PayTemplate and the ClientType column of WelfareTemplate hold these numbers.
/// </summary>
public enum EChannelType
{
    Self_Android = 1,
    Self_Ios = 2,
    PC = 3,
    Android_Tencent_China = 4,
    IOS_Tencent = 5,
    Android_GooglePlay_Tencent = 6,
    Android_Google_Kakao = 7,
    Android_Onestroe_Kakao = 8,
    iOS_Kakao = 9,
    WP_WFK = 10,
    WXHZ_Android = 11,
    DTYX_Android = 12,
}
