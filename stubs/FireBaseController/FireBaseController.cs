// Stand-in for the Firebase messaging bridge: never delivers a push token.
using System;

public class FireBaseController
{
    /// <summary>
    /// Called with the device token once the SDK has one; the stand-in never calls it.
    /// </summary>
    public Action<string> onGetToken;
}
