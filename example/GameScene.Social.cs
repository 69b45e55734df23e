using UnityEngine;

/// <summary>
/// The parts of the social panels that the code reads from their prefabs: each battle log row of
/// the mail box has its three stars; the settings' rename path (the settings' toggle buttons, the
/// name window's confirm sprite and the box of its tips).
/// </summary>
public static partial class GameScene
{
    static partial void LayoutSocial(GameObject panelRoot)
    {
        MailController mail = panelRoot.transform.Find(EUiPanel.Mail.ToString()).GetComponent<MailController>();
        mail.TableMail = Child(mail.gameObject, "TableMail").AddComponent<UITable>();
        mail.MailModel = Child(mail.TableMail.gameObject, "MailModel").AddComponent<FriendWarLog>();
        mail.MailModel.Star = new[] { Child(mail.MailModel.gameObject, "Star1"), Child(mail.MailModel.gameObject, "Star2"), Child(mail.MailModel.gameObject, "Star3") };

        SettingController setting = panelRoot.transform.Find(EUiPanel.Setting.ToString()).GetComponent<SettingController>();
        setting.replayKitButton = Toggle(setting.gameObject, "replayKitButton");
        setting.BattleFxButton = Toggle(setting.gameObject, "BattleFxButton");
        InputUserNameController input = panelRoot.transform.Find(EUiPanel.InputUserName.ToString()).GetComponent<InputUserNameController>();
        input.Confirm = Child(input.gameObject, "Confirm").AddComponent<UIButton>();
        input.Confirm.gameObject.AddComponent<UISprite>();
        input.Tips = Child(Child(input.gameObject, "TipsBox"), "Tips").AddComponent<UILabel>();
    }

    private static UIButton Toggle(GameObject panel, string name)
    {
        UIButton button = Child(panel, name).AddComponent<UIButton>();
        button.gameObject.AddComponent<UIToggle>();
        return button;
    }
}
