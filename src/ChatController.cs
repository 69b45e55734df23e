using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat bar that opens with the main menu: it lists the messages ChatSystem delivers (world
/// messages only while world chat is on), sends the typed text to the world or the guild channel,
/// and asks for the messages missed while away when it opens. It sits beside the main menu and
/// does not take its place as the active panel.
/// </summary>
public class ChatController : GuiController
{
    public UITable TableMessage;
    public ChatIcon IconModel;
    public UIInput InputMessage;
    public UIButton ButtonSend;
    public UIToggle ToggleGuild;

    private readonly List<ChatIcon> mIcons = new List<ChatIcon>();

    public List<ChatIcon> Icons
    {
        get { return mIcons; }
    }

    void Awake()
    {
        IconModel.gameObject.SetActive(false);
        ButtonSend.onClick.Add(new EventDelegate(OnClickSend));
        GameApp.ChatSystem.ActionReceiveChat += OnReceiveChat;
    }

    void OnDestroy()
    {
        GameApp.ChatSystem.ActionReceiveChat -= OnReceiveChat;
    }

    public override void BeforeShow()
    {
        GameApp.ChatSystem.LoadOutlineMsg();
    }

    void OnReceiveChat(List<ChatMessage> messages, bool isNew)
    {
        foreach (ChatMessage message in messages)
        {
            if (message.Type == 1 && GameApp.ChatSystem.mIsCloseWorldChat)
            {
                continue;
            }
            ChatIcon icon = Instantiate(IconModel, IconModel.transform.position, Quaternion.identity) as ChatIcon;
            icon.transform.parent = IconModel.transform.parent;
            icon.transform.localScale = IconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.Init(message);
            mIcons.Add(icon);
        }
        TableMessage.Reposition();
    }

    /// <summary>
    /// Takes the rows of muted senders out of the list.
    /// </summary>
    public void RemoveMuted()
    {
        foreach (ChatIcon icon in mIcons.FindAll(i => GameApp.ChatSystem.IsMute(i.Message.SenderName)))
        {
            mIcons.Remove(icon);
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        TableMessage.Reposition();
    }

    void OnClickSend()
    {
        string text = InputMessage.value.Trim();
        if (text.Length == 0 || !ChatSystem.IsInputCharacterValidate(text))
        {
            return;
        }
        if (ToggleGuild.value)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Normal, text);
        }
        else
        {
            GameApp.ChatSystem.SendWorldChat(text);
        }
        InputMessage.value = string.Empty;
    }
}
