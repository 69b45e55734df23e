/// <summary>
/// Kinds of chat message: plain text or a share.
/// </summary>
public enum EMessageType
{
    Normal,
    Share,
}
