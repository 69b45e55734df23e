/// <summary>
/// Result codes of the server's replies; OK is success.
/// </summary>
public enum EStatusCode
{
    OK = 0,
}
