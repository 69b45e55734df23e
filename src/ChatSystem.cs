/*
 * Sends chat text to the server as speak requests that differ only in their type field (1, 2 or
 * 3). It turns live and offline message batches into ChatMessage lists for the ActionReceiveChat
 * callback, dropping senders in the mute list. The newest received send time is cached, saved
 * through LocalSaved, and sent by LoadOutlineMsg as the timestamp when asking for offline
 * messages. A static helper measures input width against the 120 limit, counting ASCII as 1 and
 * any multi-byte UTF-8 character as 2.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using SprotoType;
using Sproto;


public class ChatSystem : KernelSystem
{
    public Action<List<ChatMessage>, bool> ActionReceiveChat = null;
    public bool mIsCloseWorldChat;

    private int mLastReceiveTime = 0;

    /// <summary>
    /// Reads the saved value lazily while the cached field is still 0, and the setter only moves
    /// forward, saving the file on each increase. The setter compares against the field, not the
    /// getter, so before the first read any positive time is accepted.
    /// </summary>
    public int LastReceiveTime {
        get {
            if(mLastReceiveTime == 0)
            {
                mLastReceiveTime = LocalSaved.Instance.LastReceiveTime;
            }
            return mLastReceiveTime;
        }
        set {
            if(value > mLastReceiveTime)
            {
                mLastReceiveTime = value;
                LocalSaved.Instance.LastReceiveTime = value;
                LocalSaved.Instance.SavedFile();
            }
        }
    }

    public List<string> mMuteList = new List<string>();

    public const int MAX_INPUT_COUNT = 120;

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public void SetMute(string key)
    {
        if (!mMuteList.Contains(key))
            mMuteList.Add(key);
    }

    public bool IsMute(string key)
    {
        return mMuteList.Contains(key);
    }

    public void SendWorldChat(string content)
    {
        // 1 世界
        Speak.request chat = new Speak.request();
        chat.type = 1;
        chat.msg = content;
        GameApp.SendToServer(chat, 530);
    }

    public void SendGuildChat(EMessageType type, string content, params string[] param)
    {
        if (type == EMessageType.Normal)
        {
            SprotoType.Speak.request chat = new SprotoType.Speak.request();
            chat.type = 2;
            chat.msg = content;
            GameApp.SendToServer(chat, 530);
        }
        else if (type == EMessageType.Share)
        {
            SprotoType.Speak.request chat = new SprotoType.Speak.request();
            chat.type = 2;
            // A share message carries its payload in op_data, taken from the first extra argument,
            // rather than in msg, so calling this with an empty param array throws.
            chat.op = 1;
            chat.op_data = param[0];

            GameApp.SendToServer(chat, 530);
        }
    }

    public void SendLanguageChat(string content)
    {
        // 3 语言
        Speak.request chat = new Speak.request();
        chat.type = 3;
        chat.msg = content;
        GameApp.SendToServer(chat, 530);
    }

    private void ReceiveMessage(List<SprotoType.guild.MsgData> msgs){
        if (msgs == null)
        {
            return;
        }
        // Ends up holding the send time of the last non-muted message in list order. If every
        // message is muted or the list is empty it stays 0, which the LastReceiveTime setter
        // ignores.
        int sendTime = 0;
        List<ChatMessage> chatMessages = new List<ChatMessage>();
        foreach (var msg in msgs)
        {
            ChatMessage chatMessage = new ChatMessage(msg);
            if (IsMute(chatMessage.SenderName))
                continue;

            chatMessages.Add(chatMessage);
            sendTime = chatMessage.SendTime;

        }

        LastReceiveTime = sendTime;

        // Live and offline batches both pass true as the second argument, and the callback is
        // skipped when nothing survived the mute filter.
        if (ActionReceiveChat != null && chatMessages.Count > 0)
        {
            ActionReceiveChat(chatMessages, true);
        }
    }

    public void OnSC_CHATMESSAGE(SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }

        SprotoType.MsgNotify.request response = (SprotoType.MsgNotify.request)msg;
        ReceiveMessage(response.msgs);
    }

    //拉取离线消息
    public void LoadOutlineMsg()
    {
        SprotoType.LoadDelayedMsg.request request = new SprotoType.LoadDelayedMsg.request();
        request.timestamp = LastReceiveTime;
        GameApp.SendToServer(request, 531);

    }

    public void OnSC_OutlineMessage(SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }

        SprotoType.LoadDelayedMsg.response loadResponse = (SprotoType.LoadDelayedMsg.response)msg;

        if (loadResponse != null)
        {
            ReceiveMessage(loadResponse.msgs);
        }
    }

    public void WorldChatControll(bool isClose)
    {
        mIsCloseWorldChat = isClose;
    }

    public void OnBanSpeakNotify(SprotoTypeBase msg)
    {
        // The tip is shown before the null check, so it appears even when no ban details arrive.
        GameApp.GameGui.AddTips(ETipsType.Chat_Banned);

        if(msg == null)
        {
            return;
        }

        BanSpeakNofity.request banInfo = (BanSpeakNofity.request)msg;
        Debug.Log("结束禁言时间戳" + banInfo.end_ts);
    }

    public static bool IsInputCharacterValidate(string str)
    {
        // True when the measured width is at most MAX_INPUT_COUNT, for example 120 ASCII
        // characters or 60 multi-byte ones.
        return CalculateInputCharacterCount(str) <= MAX_INPUT_COUNT;
    }

    public static int CalculateInputCharacterCount(string str)
    {
        // The text is encoded with the platform default encoding and converted to UTF-8, so the
        // loop walks UTF-8 lead bytes. For example "a" followed by a three-byte character gives
        // width 1 + 2 = 3.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
        bytes = Encoding.Convert(Encoding.Default, Encoding.UTF8, bytes);

        int width = 0;
        for (int i = 0; i < bytes.Length; )
        {
            byte val = bytes[i];
            if (val >> 7 != 0)
            {
                // The number of leading one bits gives the sequence length, e.g. 0xE4 = 1110xxxx
                // -> 3 bytes and 0xD0 = 110xxxxx -> 2 bytes, so i skips the whole character.
                int count = 0;
                for (int bits = val; (bits & 0x80) != 0; bits = (bits << 1) & 0xFF)
                {
                    count++;
                }
                // A multi-byte character counts 2 whether it spans 2, 3 or 4 bytes.
                width += 2;
                i += count;
            }
            else
            {
                width += 1;
                i += 1;
            }
        }
        return width;
    }
}
