/// <summary>
/// Steps of the login that GameWorld.SetLoginLog records for the loading screen's log line.
/// </summary>
public enum ELoginState
{
    CreateConnect,
    InitAccount,
    LoginAccount_autoLogin,
    LoginAccount_quickLogin_bind,
    LoginAccount_loginChannel,
    LoginAccount_loginGuest,
}
