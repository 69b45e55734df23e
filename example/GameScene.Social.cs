using UnityEngine;

/// <summary>
/// The parts of the social panels that the code reads from their prefabs: each battle log row of
/// the mail box has its three stars.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutSocial(GameObject panelRoot)
    {
        MailController mail = Panel<MailController>(panelRoot, EUiPanel.Mail);
        mail.TableMail = Child(mail.gameObject, "TableMail").AddComponent<UITable>();
        mail.MailModel = Child(mail.TableMail.gameObject, "MailModel").AddComponent<FriendWarLog>();
        mail.MailModel.Star = new[] { Child(mail.MailModel.gameObject, "Star1"), Child(mail.MailModel.gameObject, "Star2"), Child(mail.MailModel.gameObject, "Star3") };
    }
}
