/*
 * Fills the friend panel on each show: it ranks in-game friends together with the player by medal
 * count, lists friend attack and defense war logs newest first, and lays out a page of eight
 * invite slots created in Awake. Row objects come from small pools: GenerateItem reuses a hidden
 * item from an unused list or clones the template, and BeforeHidden hands every shown row back
 * through ReleaseItem, which hides and keeps up to MAX_ITEM_COUNT items and destroys the rest. The
 * row templates are hidden in BeforeShow so only clones appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class KakaoFriendController : GuiController {
    /// <summary>
    /// Cap on hidden items kept in each unused pool; releases beyond it destroy the object.
    /// </summary>
    private const ushort MAX_ITEM_COUNT = 10;
    /// <summary>
    /// Invite slots per page; Awake builds them as the template plus seven clones.
    /// </summary>
    private const int MAX_INVITE_ITEM = 8;

    public UILabel GiveHeartCount;

    public UITable FriendTable;
    public RankFriendKidInfo FriendInfoTemplate;

    public RankFriendKidInfo MyInfo;

    public UILabel InviteCount;
    public UITable InviteTable;
    public InviteFriend InviteFriendTemplate;
    public UITable WarLogTable;
    public FriendWarLog FriendWarLogTemplate;
    public KakaoFriendRewardItem rewardTemplate;
    public UILabel AttackCount;
    public UILabel invitedFriendCount;

    public GameObject NoWarLog;
    public GameObject NoInviteFriend;
    public UILabel NewWarLog;

    public UIButton WarLogButton;

    public UIButton InviteLeftButton;
    public UIButton InviteRightButton;

    /// <summary>
    /// Each row type has a shown list and an unused pool; GenerateItem moves items from the pool
    /// into the shown list and ReleaseItem moves them back.
    /// </summary>
    private List<RankFriendKidInfo> m_friendInfoList = new List<RankFriendKidInfo>();
    private List<RankFriendKidInfo> m_unusedFriendInfoList = new List<RankFriendKidInfo>();

    private List<InviteFriend> m_unusedInviteFriendList = new List<InviteFriend>();

    private List<KakaoFriendRewardItem> m_rewardList = new List<KakaoFriendRewardItem>();
    private List<KakaoFriendRewardItem> m_unusedRewardList = new List<KakaoFriendRewardItem>();

    private List<FriendWarLog> m_warlogList = new List<FriendWarLog>();
    private List<FriendWarLog> m_unusedWarlogList = new List<FriendWarLog>();

    private List<InviteFriend> m_inviteFriendList = new List<InviteFriend>();
    private int m_page;
    #region MonoBehaviour Method
    void Awake() {
        // 显示战报
        WarLogButton.onClick.Add(new EventDelegate(OnclickWarLog));

        // 邀请好友

        InviteLeftButton.onClick.Add(new EventDelegate(OnclickInvitePrev));
        InviteRightButton.onClick.Add(new EventDelegate(OnclickInviteNext));

        // The template itself is slot 0, so the list ends with 1 + 7 = 8 entries.
        m_inviteFriendList.Add(InviteFriendTemplate);
        for (int i = 0; i < MAX_INVITE_ITEM - 1; i++) {
            // NGUITools.AddChild parents each clone under the template's parent, so all slots
            // share one container.
            GameObject inviteSlot = NGUITools.AddChild(InviteFriendTemplate.transform.parent.gameObject, InviteFriendTemplate.gameObject);
            m_inviteFriendList.Add(inviteSlot.GetComponent<InviteFriend>());
            inviteSlot.SetActive(true);
        }

        // The invite template stays active because it serves as a real slot, unlike the templates
        // hidden in BeforeShow.
        InviteFriendTemplate.gameObject.SetActive(true);
        InviteTable.Reposition();
    }

    void OnDestroy() {
        m_friendInfoList.Clear();
        m_unusedFriendInfoList.Clear();
        m_unusedInviteFriendList.Clear();
    }
    #endregion

    #region GuiController Method

    public override void BeforeShow() {
        // Null checks allow a template to be unassigned; GenerateItem then returns null for that
        // row type.
        if (null != FriendInfoTemplate)
            FriendInfoTemplate.gameObject.SetActive(false);
        if (null != rewardTemplate)
            rewardTemplate.gameObject.SetActive(false);
        if (null != FriendWarLogTemplate)
            FriendWarLogTemplate.gameObject.SetActive(false);

        // 显示邀请的好友
        InitInviteFriendPage(0);

        // 显示小伙伴 和 自己 加赞的信息
        RankFriendKid me = InitPlayerInfo();
        // The player's own entry is inside the sorted list, so it gets a row and a rank in the
        // table; MyInfo shows the same object separately.
        List<RankFriendKid> kids = InitInGameFriend(me);
        for (int i = 0; i < kids.Count; i++) {
            RankFriendKidInfo friendInfo = GenFriendInfo();
            // Ranks follow position after the medal sort, e.g. medals 30, 50, 10 sort to 50, 30,
            // 10 and get ranks 1, 2, 3; equal medals get consecutive ranks in whatever order the
            // sort left them.
            kids[i].mRank = i + 1; // 按照当前的排序显示名次
            friendInfo.InitKid(kids[i]);
        }
        // repositionNow asks the table to lay out its rows on its next update.
        FriendTable.repositionNow = true;

        // 我自己的信息
        MyInfo.InitKid(me);

        // 显示战报
        List<MailLog> logs = InitMailLogs();
        if (logs.Count > 0) {
            foreach (MailLog mail in logs) {
                FriendWarLog warLog = GenWardLog();
                warLog.InitInfo(mail);
            }
            WarLogTable.repositionNow = true;
        }
        // The empty-state object is shown exactly when no war log row was made.
        NoWarLog.SetActive(logs.Count == 0);

        RefreshInvateCount();
        RefreshGiveCount();
        RefreshBattleCount();

        NewWarLog.text = GameApp.MailSystem.mFriendWarLogNewMails.ToString();
        // The unread count shows only when above zero; OnclickWarLog zeroes the counter.
        NewWarLog.gameObject.SetActive(GameApp.MailSystem.mFriendWarLogNewMails > 0);

    }

    public override void PresentData(float elapsed) {
        // Only the total invite count label is refreshed per frame.
        GuiController.SetUILabelContent(invitedFriendCount, GameApp.GameWorld.PlayerTown.TotalInviteCount.ToString());
    }

    public void RefreshInvateCount() {
    }

    public void RefreshGiveCount() {
    }

    public void RefreshBattleCount() {
    }

    public override void BeforeHidden() {
        // ReleaseFriendInfo removes the item from m_friendInfoList, so taking index 0 repeatedly
        // drains the list; the loop ends only because of that removal.
        while (m_friendInfoList.Count > 0) {
            RankFriendKidInfo info = m_friendInfoList[0];
            ReleaseFriendInfo(info);
        }
        m_friendInfoList.Clear();
        // TrimExcess drops the shown list's spare capacity; pooled items stay in the unused lists.
        m_friendInfoList.TrimExcess();
        while (m_rewardList.Count > 0) {
            KakaoFriendRewardItem info = m_rewardList[0];
            // Reward items are reset directly before being released.
            info.Reset();
            ReleaseReward(info);
        }
        m_rewardList.Clear();
        m_rewardList.TrimExcess();
        while (m_warlogList.Count > 0) {
            FriendWarLog info = m_warlogList[0];
            ReleaseWarLog(info);
        }
        m_warlogList.Clear();
        m_warlogList.TrimExcess();
    }
    #endregion

    #region Data Method
    private List<RankFriendKid> InitInGameFriend(RankFriendKid myInfo) {
        List<RankFriendKid> friendsList = new List<RankFriendKid>();

        Debug.Log("init in gameFriend " + GameApp.FriendSystem.mFriends.Count);

        Dictionary<string, Friend>.ValueCollection friends = GameApp.FriendSystem.mFriends.Values;
        foreach (Friend friend in friends) {
            // Each friend is copied into a new RankFriendKid with rank 0; BeforeShow fills in the
            // real rank after sorting.
            RankFriendKid kid = new RankFriendKid();
            kid.mRank = 0;
            kid.mPlayerId = friend.mPlayerId;
            kid.mFBId = friend.mFBid;
            kid.mLevel = friend.mLevel;
            kid.mMedal = friend.mMedal;
            kid.mPlayerName = friend.mPlayerName;
            kid.mIsGive = friend.mIsSendHeart;
            kid.mIsGet = friend.mIsReceiveHeart;
            kid.attacked = friend.attacked;
            friendsList.Add(kid);
        }

        friendsList.Add(myInfo); // 把自己也加入排序

        // Comparing b to a sorts by medal count, highest first.
        friendsList.Sort(delegate(RankFriendKid a, RankFriendKid b) {
            return b.mMedal.CompareTo(a.mMedal);
        }
        );
        Debug.Log("friendsList COUNT: " + friendsList.Count);

        return friendsList;
    }

    private RankFriendKid InitPlayerInfo() {
        // Only id, level, medal and name are set for the player; every other field keeps its
        // default.
        RankFriendKid myInfo = new RankFriendKid() {
            mRank = 0,
            mPlayerId = GameApp.GameWorld.PlayerTown.PlayerId,
            mLevel = GameApp.GameWorld.PlayerTown.PlayerLevel,
            mMedal = GameApp.GameWorld.PlayerTown.Medal,
            mPlayerName = GameApp.GameWorld.PlayerTown.NickName
        };
        return myInfo;
    }



    private List<MailLog> InitMailLogs() {
        // Attack and defense mail ids are merged, and ids with no entry in mMailLogs are skipped.
        List<int> unreadIds = new List<int>();
        unreadIds.AddRange(GameApp.MailSystem.mFriendAttackMail);
        unreadIds.AddRange(GameApp.MailSystem.mFriendDefenseMail);
        List<MailLog> logs = new List<MailLog>();

        foreach (int id in unreadIds) {
            if (GameApp.MailSystem.mMailLogs.ContainsKey(id)) {
                logs.Add(GameApp.MailSystem.mMailLogs[id]);
            }
        }

        // Comparing b to a puts the latest BattleTime first.
        logs.Sort(delegate(MailLog a, MailLog b) {
            return b.BattleTime.CompareTo(a.BattleTime);
        }
        );
        return logs;
    }

    #endregion


    #region Button Event

    private void OnclickWarLog() {
        // Only the counter is cleared; the label text changes on the next BeforeShow.
        GameApp.MailSystem.mFriendWarLogNewMails = 0;
    }

    private void OnclickInviteNext() {
        // The prefix increment stores the new page in m_page before InitInviteFriendPage assigns
        // it again.
        InitInviteFriendPage(++m_page);
    }

    private void OnclickInvitePrev() {
        InitInviteFriendPage(--m_page);
    }
    private void InitInviteFriendPage(int page) {
        m_page = page;
        NoInviteFriend.SetActive(false);

        // The left button hides on page 0; this method leaves the right button as it is.
        InviteLeftButton.gameObject.SetActive(m_page > 0);

        int start = MAX_INVITE_ITEM * m_page;

        for (int i = 0; i < MAX_INVITE_ITEM; ++i) {
            InviteFriend template = m_inviteFriendList[i];
        }

        // Reposition lays out at once, and repositionNow requests another layout on the next
        // update.
        InviteTable.Reposition();
        InviteTable.repositionNow = true;
    }

    #endregion

    #region KakaoFriend Invite

    private void OnGetReward(KakaoFriendRewardItem item) {
        // Sends the claim with the item's level as task id and marks the task locally without
        // waiting for a reply; the button hides at once, and level 1 also shows the emoji tip.
        GameApp.SendToServer(new SprotoType.ClaimInviteTask.request { task_id = item.level }, 335);
        GameApp.GameWorld.PlayerTown.UpdateKakaoInviteTaskState(item.level);
        item.getRewardButton.gameObject.SetActive(false);
        if (item.level == 1)
            GameApp.GameGui.AddTips(ETipsType.GetKakaoEmoji);
    }
    #endregion

    #region Items
    private RankFriendKidInfo GenFriendInfo() {
        return GenerateItem<RankFriendKidInfo>(FriendInfoTemplate, ref m_friendInfoList, ref m_unusedFriendInfoList);
    }

    private void ReleaseFriendInfo(RankFriendKidInfo item) {
        ReleaseItem<RankFriendKidInfo>(item, ref m_friendInfoList, ref m_unusedFriendInfoList);
    }

    private KakaoFriendRewardItem GenFriendReward() {
        return GenerateItem<KakaoFriendRewardItem>(rewardTemplate, ref m_rewardList, ref m_unusedRewardList);
    }

    private void ReleaseReward(KakaoFriendRewardItem item) {
        ReleaseItem<KakaoFriendRewardItem>(item, ref m_rewardList, ref m_unusedRewardList);
    }

    private FriendWarLog GenWardLog() {
        return GenerateItem<FriendWarLog>(FriendWarLogTemplate, ref m_warlogList, ref m_unusedWarlogList);
    }

    private void ReleaseWarLog(FriendWarLog warlog) {
        ReleaseItem<FriendWarLog>(warlog, ref m_warlogList, ref m_unusedWarlogList);
    }

    private T GenerateItem<T>(T template, ref List<T> cachedList, ref List<T> unusedList) where T : MonoBehaviour {
        // A missing template yields null instead of a clone.
        if (null == template)
            return null;

        T item = null;

        // Reuses the pooled item at index 0 first; only when the pool is empty is the template
        // cloned and placed under the template's parent at its scale.
        if (unusedList.Count > 0) {
            item = unusedList[0];
            unusedList.RemoveAt(0);
        }

        if (null == item) {
            item = GameObject.Instantiate(template, template.transform.position, Quaternion.identity) as T;
            item.transform.parent = template.transform.parent;
            item.transform.localScale = template.transform.localScale;
        }

        // Every returned item is active and tracked in cachedList so BeforeHidden can release it
        // later.
        item.gameObject.SetActive(true);
        cachedList.Add(item);

        return item;
    }

    private void ReleaseItem<T>(T item, ref List<T> cachedList, ref List<T> unusedList) where T : MonoBehaviour {
        // Removal is guarded, so releasing an item not in the shown list still pools or destroys
        // it.
        if (cachedList.Contains(item)) {
            cachedList.Remove(item);
        }

        // With 10 items already pooled further releases destroy the object, e.g. when 10 hidden
        // friend rows are pooled the 11th released row is destroyed.
        if (unusedList.Count >= MAX_ITEM_COUNT) {
            if (null != item) {
                GameObject.Destroy(item.gameObject);
            }
        } else {
            // SendMessage calls Reset on every component of the item, and DontRequireReceiver
            // avoids an error when none has one; the item is then hidden and pooled.
            item.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            item.gameObject.SetActive(false);
            unusedList.Add(item);
        }
    }
    #endregion
}
