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
    /// The channel: 1 world, 2 guild, 3 language (as ChatSystem sends them).
    /// </summary>
    public int Type
    {
        get { return (int)mData.type; }
    }

    /// <summary>
    /// The text said; a share carries none.
    /// </summary>
    public string Text
    {
        get { return mData.HasMsg ? mData.msg : string.Empty; }
    }

    /// <summary>
    /// The replay a share message offers (op 1 carries its id), else empty.
    /// </summary>
    public string ReplayId
    {
        get { return mData.op == 1 && mData.HasOp_data ? mData.op_data : string.Empty; }
    }

    /// <summary>
    /// When the server received the message (its timestamp).
    /// </summary>
    public int SendTime
    {
        get { return (int)mData.timestamp; }
    }
}
