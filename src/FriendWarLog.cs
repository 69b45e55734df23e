/*
 * Shows one attack or defense battle log from a MailLog: result banners, elapsed time, stars,
 * destruction percent, opponent data and medal change. Share posts the replay id to guild chat,
 * and Replay requests the replay. While the row is enabled it also listens for downloaded icons
 * and applies the one whose friend id matches the mail's.
 */
using UnityEngine;
using System;

public class FriendWarLog : MonoBehaviour
{
    MailLog mMail;
    string mFrdID;
    public GameObject DefenseVictory;
    public GameObject DefenseLost;
    public GameObject AttackVictory;
    public GameObject AttackLost;
    public UILabel Time;
    public GameObject[] Star;
    public UILabel Progress;
    public UITexture Face;
    public UILabel Level;
    public UILabel Name;
    public UILabel PlatformName;
    public UILabel Medal;
    public UIButton ButtonReport;
    public UIButton ButtonShare;
    public GameObject ButtonShareGray;
    public UIButton ButtonRevenge;
    public GameObject ButtonRevengeGray;
    public UIButton ButtonReplay;
    public GameObject ButtonReplayGray;

    void Awake()
    {
        // These assignments replace any onClick handler the listeners already had, rather than
        // adding to it.
        UIEventListener.Get(ButtonReport.gameObject).onClick = OnclickReport;
        UIEventListener.Get(ButtonShare.gameObject).onClick = OnclickShare;
        UIEventListener.Get(ButtonRevenge.gameObject).onClick = OnclickRevenge;
        UIEventListener.Get(ButtonReplay.gameObject).onClick = OnclickReplay;
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled row never receives icon textures.
        GlobalEvent.IconDownloaded += SetKakaoIcon;
    }

    void OnDisable()
    {
        GlobalEvent.IconDownloaded -= SetKakaoIcon;
    }

    void SetKakaoIcon(Texture2D texture, string frdID)
    {
        if (frdID == mFrdID)
        {
            Face.mainTexture = texture;
        }
    }

    public void InitInfo(MailLog mail)
    {
        mMail = mail;
        mFrdID = mail.FrdID;
        MailNormalInfo normalInfo = GetComponent<MailNormalInfo>();
        if (normalInfo != null)
            normalInfo.mMail = mail;

        if (mail.Type == EMailType.Attack)
        {
            // Result 1 shows victory and 0 shows loss. Any other value shows neither banner.
            AttackVictory.SetActive(mail.Result == 1);
            AttackLost.SetActive(mail.Result == 0);
            DefenseVictory.SetActive(false);
            DefenseLost.SetActive(false);
            ButtonRevenge.gameObject.SetActive(false);
            ButtonRevengeGray.gameObject.SetActive(false);
        }
        else if (mail.Type == EMailType.Defense)
        {
            DefenseVictory.SetActive(mail.Result == 1);
            DefenseLost.SetActive(mail.Result == 0);
            AttackVictory.SetActive(false);
            AttackLost.SetActive(false);

            // Revenge is offered only within 604800 seconds (seven days) of the battle. An older
            // log always shows the grey button.
            if (GameApp.GameSystemTime - mail.BattleTime >= 604800)
            {
                ButtonRevenge.gameObject.SetActive(false);
                ButtonRevengeGray.gameObject.SetActive(true);
            }
            else
            {
                // Within that window, Revenge 1 shows the live button and any other value shows
                // the grey one.
                ButtonRevenge.gameObject.SetActive(mail.Revenge == 1);
                ButtonRevengeGray.gameObject.SetActive(!(mail.Revenge == 1));
            }
        }

        // A log already shared keeps its share button hidden.
        ButtonShare.gameObject.SetActive(mail.Share == 1);

        Time.text = GameWorld.GetTimeString(GameApp.GameSystemTime - mMail.BattleTime,false);
        for (int i = 0; i < 3; i++)
        {
            // Exactly three Star entries are set, so the array needs at least three. For example,
            // Star 2 shows the first two.
            Star[i].SetActive(i < mail.Star);
        }

        Progress.text = mail.DestroyPartion + "%";
        Level.text = mail.EnemyLevel.ToString();
        Name.text = mail.EnemyName;
        // Positive medal changes get a "+" sign. For example, 15 shows as "+15", while 0 and -8
        // show as written.
        Medal.text = mail.AwardMedal > 0 ? "+" + mail.AwardMedal : mail.AwardMedal + string.Empty;
    }

    void OnclickReport(GameObject go)
    {

    }

    void OnclickShare(GameObject go)
    {
        // A guild id of 0 means the player has no guild chat to share to.
        if (GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[] { mMail.ReplayId, });
            ButtonShare.gameObject.SetActive(false);
            // Clearing Share and saving the mails keeps the share button hidden the next time this
            // log is shown.
            mMail.Share = 0;
            GameApp.MailSystem.SaveMails();
        }
        else
        {
            GameApp.GuildSystem.Tips("ShareReplayFailed");
        }
    }

    void OnclickRevenge(GameObject go)
    {
        Debug.Log("Onclick Revenge!");
    }

    void OnclickReplay(GameObject go)
    {
        // An empty replay id sends no request.
        if (mMail.ReplayId.Length != 0)
        {
            GameApp.ReplaySystem.RequestReplay(mMail.ReplayId);
        }
    }
}
