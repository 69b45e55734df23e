using UnityEngine;

/// <summary>
/// One row of the chat list: the sender and the text, a mute button for the sender, and for a
/// shared battle the button that plays its replay.
/// </summary>
public class ChatIcon : MonoBehaviour
{
    public UILabel LabelName;
    public UILabel LabelText;
    public UIButton ButtonMute;
    public UIButton ButtonReplay;

    ChatMessage mMessage;

    public ChatMessage Message
    {
        get { return mMessage; }
    }

    void Awake()
    {
        ButtonMute.onClick.Add(new EventDelegate(OnClickMute));
        ButtonReplay.onClick.Add(new EventDelegate(OnClickReplay));
    }

    public void Init(ChatMessage message)
    {
        mMessage = message;
        LabelName.text = message.SenderName;
        bool share = message.ReplayId.Length > 0;
        LabelText.text = share ? Localization.Get("ShareReplay") : message.Text;
        ButtonReplay.gameObject.SetActive(share);
        // The player's own messages offer no mute.
        ButtonMute.gameObject.SetActive(message.SenderName != GameApp.GameWorld.PlayerTown.NickName);
    }

    void OnClickMute()
    {
        GameApp.ChatSystem.SetMute(mMessage.SenderName);
        ChatController chat = GetComponentInParent<ChatController>();
        if (chat != null)
        {
            chat.RemoveMuted();
        }
    }

    void OnClickReplay()
    {
        GameApp.ReplaySystem.RequestReplay(mMessage.ReplayId);
    }
}
