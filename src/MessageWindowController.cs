using System.Collections.Generic;

/// <summary>
/// A window that asks the player to confirm. The message is the localization key in "Msg", "Key" or
/// "Keys"; without one it is the panel's name + "_Type_" + "Type", or + "_Result_" + "Result", or
/// the panel's name. The amounts the attributes carry ("Number", "Crystal", "Gold", "Point") fill
/// the message in that order. Yes closes the window and runs the OnClickYes (or OnClickYesXT)
/// handler; No closes it and runs the OnClickNo handler.
/// </summary>
public class MessageWindowController : GuiController
{
    private static readonly string[] msAmounts = { "Number", "Crystal", "Gold", "Point" };

    public UILabel LabelContent;
    public UIButton ButtonYes;
    public UIButton ButtonNo;

    private string mText = string.Empty;

    public string Text
    {
        get { return mText; }
    }

    public override void BeforeShow()
    {
        ButtonYes.onClick.Clear();
        ButtonYes.onClick.Add(new EventDelegate(OnClickButtonYes));
        ButtonNo.onClick.Clear();
        ButtonNo.onClick.Add(new EventDelegate(OnClickButtonNo));

        XTable attr = Attribute ?? new XTable();
        string key = gameObject.name;
        if (attr.Contains("Msg"))
        {
            key = attr.String("Msg");
        }
        else if (attr.Contains("Key"))
        {
            key = attr.String("Key");
        }
        else if (attr.Contains("Keys"))
        {
            key = attr.String("Keys");
        }
        else if (attr.Contains("Type"))
        {
            key += "_Type_" + attr.Int("Type");
        }
        else if (attr.Contains("Result"))
        {
            key += "_Result_" + attr.Int("Result");
        }

        List<object> amounts = new List<object>();
        foreach (string name in msAmounts)
        {
            if (attr.Contains(name))
            {
                amounts.Add(attr[name]);
            }
        }
        mText = Localization.Get(key, amounts.ToArray());
        SetUILabelContent(LabelContent, mText);
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnClickButtonNo();
        return true;
    }

    public void OnClickButtonYes()
    {
        OnClickYes yes = OnClickYes;
        OnClickYesXT yesXt = OnClickYesXT;
        Close();
        if (yes != null)
        {
            yes();
        }
        if (yesXt != null)
        {
            XTable result;
            yesXt(out result);
        }
    }

    public void OnClickButtonNo()
    {
        OnClickNo no = OnClickNo;
        Close();
        if (no != null)
        {
            no();
        }
    }
}
