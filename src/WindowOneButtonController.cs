using UnityEngine;

/// <summary>
/// A message window with one OK button. The message is the localization key in "Msg" (or
/// "Key"); without one it is "WindowOneButton_Type_" + the "Type" value. An "OopsCode" is shown
/// after the message. OK closes the window and runs the OnClickYes handler.
/// </summary>
public class WindowOneButtonController : GuiController
{
    /// <summary>
    /// Kinds of message chosen by "Type". Other values are server error codes, shown by number.
    /// </summary>
    public enum Type
    {
        Message = 0,
        SearchEnemyFail = 1,
        // The account was taken over on another device.
        ChangeOccupation = 901,
        // The connection is gone for good: the game must be started again.
        ErrorNeedStart = 902,
    }

    public UILabel LabelContent;
    public UIButton ButtonOK;

    private string mText = string.Empty;

    public string Text
    {
        get { return mText; }
    }

    public override void BeforeShow()
    {
        if (ButtonOK != null)
        {
            ButtonOK.onClick.Clear();
            ButtonOK.onClick.Add(new EventDelegate(OnClickOK));
        }

        XTable attr = Attribute;
        string key = null;
        if (attr != null && attr.Contains("Msg"))
        {
            key = attr.String("Msg");
        }
        else if (attr != null && attr.Contains("Key"))
        {
            key = attr.String("Key");
        }
        else if (attr != null && attr.Contains("Type"))
        {
            key = "WindowOneButton_Type_" + attr.Int("Type");
        }

        mText = key != null ? Localization.Get(key) : string.Empty;
        if (attr != null && attr.Contains("OopsCode"))
        {
            mText += " (" + attr.String("OopsCode") + ")";
        }
        SetUILabelContent(LabelContent, mText);
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public void OnClickOK()
    {
        OnClickYes yes = OnClickYes;
        Close();
        if (yes != null)
        {
            yes();
        }
    }
}
