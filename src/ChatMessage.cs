/// <summary>
/// One received chat message, as the chat list shows it.
/// </summary>
public class ChatMessage
{
    private readonly SprotoType.guild.MsgData mData;

    public ChatMessage(SprotoType.guild.MsgData data)
    {
        mData = data;
    }

    /// <summary>
    /// The sender's name; the mute list is keyed by it.
    /// </summary>
    public string SenderName
    {
        get { return mData.HasName ? mData.name : string.Empty; }
    }

    /// <summary>
    /// When the server received the message (its timestamp).
    /// </summary>
    public int SendTime
    {
        get { return (int)mData.timestamp; }
    }
}
