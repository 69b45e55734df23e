/// <summary>
/// Result codes of the store SDK's purchase callback.
/// </summary>
public enum PayReturn
{
    PayReturn_Success = 0,
    PayReturn_Fail = 1,
    PayReturn_Cancel = 2,
}
