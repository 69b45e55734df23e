/// <summary>
/// Which server set the client was built for: the review server, the open network (with isMc
/// choosing between its two), or neither for the local one. LoadingController shows it as the
/// version suffix -1, 1, 2 or 0.
/// </summary>
public static class ConnectIpAddress
{
    public static bool reviewServer = false;

    public static bool openNet = false;

    public static bool isMc = false;
}
