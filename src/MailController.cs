/*
 * Rebuilds the mail list from MailSystem's logs every time the panel opens, then clears the
 * new-mail counters so the logs count as read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail box: the battle logs, newest first, each a FriendWarLog row with its replay, share and
/// revenge buttons. Opening it reads the new logs.
/// </summary>
public class MailController : GuiController
{
    public UITable TableMail;
    public FriendWarLog MailModel;
    public GameObject NoMail;

    List<FriendWarLog> mRows = new List<FriendWarLog>();

    public List<FriendWarLog> Rows
    {
        get { return mRows; }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // Old rows are removed first, so reopening does not double the list.
        GameGui.ClearChildren(mRows);
        MailModel.gameObject.SetActive(false);
        List<MailLog> mails = new List<MailLog>(GameApp.MailSystem.mMailLogs.Values);
        // Newest battle first, with ties broken by the higher Id: (time 200, id 3), (200, 2),
        // (100, 1).
        mails.Sort((a, b) => b.BattleTime != a.BattleTime ? b.BattleTime.CompareTo(a.BattleTime) : b.Id.CompareTo(a.Id));
        foreach (MailLog mail in mails)
        {
            FriendWarLog row = GameGui.CloneChildren(MailModel);
            row.InitInfo(mail);
            mRows.Add(row);
        }
        TableMail.Reposition();
        // The no-mail notice is shown for an empty list and hidden otherwise.
        NoMail.SetActive(mails.Count == 0);

        MailSystem mailSystem = GameApp.MailSystem;
        // Counters are zeroed and saved only if any is above zero, so opening with nothing new
        // writes nothing.
        if (mailSystem.mAttackNewMails + mailSystem.mDefenseNewMails + mailSystem.mSystemNewMails > 0)
        {
            mailSystem.mAttackNewMails = 0;
            mailSystem.mDefenseNewMails = 0;
            mailSystem.mSystemNewMails = 0;
            mailSystem.SaveMails();
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Mail);
        return true;
    }
}
