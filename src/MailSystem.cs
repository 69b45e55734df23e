using System.Collections.Generic;

/// <summary>
/// The battle logs of the mail box, kept in the mail save file: InitMail reads what SaveMails
/// writes. Logs against friends are also listed for the friends panel's war log.
/// </summary>
public class MailSystem : KernelSystem
{
    public Dictionary<int, MailLog> mMailLogs = new Dictionary<int, MailLog>();

    /// <summary>
    /// Ids of the attack and defence logs whose opponent is a friend.
    /// </summary>
    public List<int> mFriendAttackMail = new List<int>();
    public List<int> mFriendDefenseMail = new List<int>();

    public int mAttackNewMails;
    public int mDefenseNewMails;
    public int mSystemNewMails;
    public int mFriendWarLogNewMails;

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

    /// <summary>
    /// Reloads the logs and the new-mail counts from the mail save file; a missing or unreadable
    /// file leaves the box empty.
    /// </summary>
    public void InitMail()
    {
        mMailLogs.Clear();
        mFriendAttackMail.Clear();
        mFriendDefenseMail.Clear();
        mAttackNewMails = 0;
        mDefenseNewMails = 0;
        mSystemNewMails = 0;
        mFriendWarLogNewMails = 0;

        LocalSaved.Instance.LoadMail();
        XTable table = XDataExchange.Lua.GetTable(LocalSaved.Instance.MailLogs);
        if (table == null)
        {
            return;
        }
        mAttackNewMails = table.Int("AttackNew");
        mDefenseNewMails = table.Int("DefenseNew");
        mSystemNewMails = table.Int("SystemNew");
        mFriendWarLogNewMails = table.Int("FriendWarLogNew");
        XTable logs = table["Logs"] as XTable;
        if (logs == null)
        {
            return;
        }
        foreach (string key in logs.Keys)
        {
            XTable entry = logs[key] as XTable;
            if (entry != null)
            {
                AddToLists(MailLog.FromXTable(entry));
            }
        }
    }

    /// <summary>
    /// Writes every log and the new-mail counts to the mail save file.
    /// </summary>
    public void SaveMails()
    {
        XTable logs = new XTable();
        int index = 1;
        foreach (MailLog mail in mMailLogs.Values)
        {
            logs[(index++).ToString()] = mail.ToXTable();
        }
        XTable table = new XTable();
        table["AttackNew"] = mAttackNewMails;
        table["DefenseNew"] = mDefenseNewMails;
        table["SystemNew"] = mSystemNewMails;
        table["FriendWarLogNew"] = mFriendWarLogNewMails;
        table["Logs"] = logs;
        LocalSaved.Instance.MailLogs = XDataExchange.Lua.GetString(table);
        LocalSaved.Instance.SaveMail();
    }

    /// <summary>
    /// Adds a new battle log, counts it as unread and saves the box.
    /// </summary>
    public void AddMailLog(MailLog mail)
    {
        bool isNew = !mMailLogs.ContainsKey(mail.Id);
        AddToLists(mail);
        if (isNew)
        {
            if (mail.Type == EMailType.Attack)
            {
                mAttackNewMails++;
            }
            else if (mail.Type == EMailType.Defense)
            {
                mDefenseNewMails++;
            }
            else
            {
                mSystemNewMails++;
            }
            if (!string.IsNullOrEmpty(mail.FrdID))
            {
                mFriendWarLogNewMails++;
            }
        }
        SaveMails();
    }

    void AddToLists(MailLog mail)
    {
        mMailLogs[mail.Id] = mail;
        if (string.IsNullOrEmpty(mail.FrdID))
        {
            return;
        }
        if (mail.Type == EMailType.Attack && !mFriendAttackMail.Contains(mail.Id))
        {
            mFriendAttackMail.Add(mail.Id);
        }
        else if (mail.Type == EMailType.Defense && !mFriendDefenseMail.Contains(mail.Id))
        {
            mFriendDefenseMail.Add(mail.Id);
        }
    }

    /// <summary>
    /// After a revenge battle, the defence log it answered offers no more revenge.
    /// </summary>
    public void ClearRevengeId(int mailId)
    {
        MailLog mail;
        if (mMailLogs.TryGetValue(mailId, out mail) && mail.Revenge != 0)
        {
            mail.Revenge = 0;
            SaveMails();
        }
    }
}
