/*
 * Provides row and icon components for ranking and replay lists, built on NGUI widgets. A parent
 * hands one record to a row's Init method. That method copies fields into labels and sprites and
 * stores the record, and the row's button handlers later read it to open panels, request replays
 * or call the friend, guild and chat systems. Several rows show ranks 1 to 3 as a "Rank" sprite in
 * place of the number label. The replay components clone a hidden template child once per entry
 * and then call Reposition on their UITable so the clones are laid out.
 */
using UnityEngine;
using System.Collections.Generic;
using Stage;


/// <summary>
///  只用于BOSS讨伐的玩家排行中
/// </summary>
public class RankBossPlayerKidInfo : MonoBehaviour
{
    /// <summary>
    /// Row for one player in the boss hunt ranking. InitInfo fills it from a RankBossPlayerKid, and
    /// the visit button uses the PlayerId and RegionName copied there.
    /// </summary>
    public UILabel LabelRank;

    public UILabel LabelLevel;

    public UISprite LabelFlag;

    public UILabel LabelName;

    public UILabel LabelDeclareTimes;

    public UILabel LabelScore;

    public UILabel LabelBattleTimes;
    
    public UILabel LabelGoldNum;

    public UILabel LabelMineNun;

    private RankBossPlayerKid mRankKid;

    public UISprite Rank1_3;

    public UIButton ButtonVisit;

    /// <summary>
    /// Copied from the record in InitInfo. OnclickVisit sends these values, so a click only targets
    /// the right player after InitInfo has run.
    /// </summary>
    public int PlayerId;
    public string RegionName = string.Empty;

    void Start()
    {
        // The visit button is optional in the prefab, so the handler is registered only when one
        // is assigned. Start runs once, so the handler is added once.
        if (ButtonVisit != null)
        {
            ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
        }      
    }
    void Update()
    {

    }

    public void InitInfo(RankBossPlayerKid kid)
    {
        this.mRankKid = kid;
        LabelRank.text = kid.Rank.ToString();
        LabelLevel.text = kid.Level.ToString();
        LabelFlag.spriteName = GameApp.GetCountryName(kid.Flag);
        LabelName.text = kid.PlayerName.ToString();
        // Shows used declarations against the maximum. For example, 2 and 5 give "2/5".
        LabelDeclareTimes.text = kid.DeclareTimes + "/" + kid.MaxDeclareTimes;
        LabelScore.text = kid.Scores.ToString();
        LabelBattleTimes.text = kid.BattleTimes.ToString();
        LabelGoldNum.text = kid.PlunderGoldNum.ToString();
        LabelMineNun.text = kid.PlunderMineNum.ToString();
        PlayerId = kid.PlayerID;
        RegionName = kid.RegionName;

        // Any rank up to 3, including zero or negative values, hides the number and shows a sprite
        // named from the rank. For example, rank 2 gives "Rank2". Higher ranks show the plain
        // number again.
        if (kid.Rank <= 3)
        {
            Rank1_3.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            Rank1_3.spriteName = "Rank" + kid.Rank;
        }
        else
        {
            Rank1_3.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.Rank.ToString();

        }

    }

    /// <summary>
    /// Opens the Curtain panel with an XTable that asks for a VisitOther battle of type CheckOther
    /// on the stored player and region.
    /// </summary>
    private void OnclickVisit()
    {
        XTable tab = new XTable();
        tab["BattleType"] = (int)EBattleType.VisitOther;
        tab["PlayerId"] = this.PlayerId;
        tab["RegionName"] = this.RegionName;
        tab["VisitType"] = (int)EVisitType.CheckOther;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, tab);
    }
}

/// <summary>
/// Row for the boss hunt score ranking. It shows rank, level, flag, name and score, and offers a
/// replay of the recorded fight.
/// </summary>
public class RankBossScoreKidInfo : MonoBehaviour
{
    public UISprite SpriteRank;

    public UILabel LabelRank;

    public UILabel LabelLevel;

    public UISprite LabelFlag;

    public UILabel LabelName;

    public UILabel LabelScore;

    public UIButton ButtonReplay;

    private RankBossScoreKid mRankKid;

    void Start()
    {
        // Unlike the optional buttons in other rows, ButtonReplay is used without a null check, so
        // the prefab must assign it.
        ButtonReplay.onClick.Add(new EventDelegate(OnclickReplay));   
    }
    void Update()
    { 
    
    }

    public void InitInfo(RankBossScoreKid kid)
    {
        this.mRankKid = kid;
        LabelRank.text = kid.Rank.ToString();
        LabelLevel.text = kid.Level.ToString();
        LabelFlag.spriteName = GameApp.GetCountryName(kid.Flag);
        LabelName.text = kid.PlayerName.ToString();
        LabelScore.text = kid.Scores.ToString();

        // Renames the row's GameObject with a three-digit, zero-padded rank, so string order of
        // the names follows rank order. For example, rank 7 gives "rank_007" and rank 12 gives
        // "rank_012". From rank 1000 the name grows to four digits.
        this.name = "rank_" + kid.Rank.ToString("000");
        
        if (kid.Rank <= 3)
        {
            SpriteRank.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            SpriteRank.spriteName = "Rank" + kid.Rank;
        }
        else
        {
            SpriteRank.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.Rank.ToString();

        }

    }

    /// <summary>
    /// A replay is requested only when the stored record carries a non-empty ReplayId. The stored
    /// record is set by InitInfo.
    /// </summary>
    private void OnclickReplay()
    {
        if (mRankKid.ReplayId.Length > 0)
        {
           GameApp.ReplaySystem.RequestReplay(mRankKid.ReplayId);
        }
    }
    
}
/// <summary>
/// Row for the friend ranking. It has visit, heart get, heart give and battle buttons, and it
/// refreshes its avatar texture when a friend's icon finishes downloading.
/// </summary>
public class RankFriendKidInfo : MonoBehaviour
{
    public UILabel Rank;

    public UILabel FBName;

    public UILabel PlayerName;

    public UILabel Medal;

    public UITexture Face;

    public UILabel Level;

    public UIButton ButtonVisit;

    public UIButton BottonGet;
    
    public UIButton ButtonGive;

    private RankFriendKid mKid;

	public UISprite MedalDan;

	public UIButton ButtonBattle;

    void Start()
    {
        // All four buttons are optional, so handlers are added only for the ones assigned in the
        // prefab.
        if (ButtonVisit != null)
        {
            ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
        }
        if (BottonGet != null)
        {
            BottonGet.onClick.Add(new EventDelegate(OnclickGet));
        }
        if (ButtonGive != null)
        {
            ButtonGive.onClick.Add(new EventDelegate(OnclickGive));
        }
        if (ButtonBattle != null)
        {
            ButtonBattle.onClick.Add(new EventDelegate(OnclickBattle));
        }
    }

    void OnEnable()
    {
        // Subscribes only while enabled. The unsubscription in OnDisable stops inactive or
        // destroyed rows from receiving icon events.
        GlobalEvent.IconDownloaded += SetIcon;
    }

    void OnDisable()
    {
        GlobalEvent.IconDownloaded -= SetIcon;
    }

    /// <summary>
    /// Applies a downloaded texture only when its friend id matches the id in this row's record.
    /// </summary>
    void SetIcon(Texture2D texture, string frdID)
    {
        if (mKid.mFrdID == frdID)
        {
            Face.mainTexture = texture;
        }
    }

    public void InitKid(RankFriendKid kid)
    {

        // Concatenation with string.Empty turns the number into label text.
        this.Rank.text = kid.mRank + string.Empty;
        this.FBName.text = kid.mName;
        this.PlayerName.text = kid.mPlayerName;
        this.Medal.text = kid.mMedal + string.Empty;

        this.MedalDan.atlas = GameGui.NGUIBig2;
        // The medal sprite name is "medal" followed by whatever GetMedalDanInfo returns for the
        // medal count.
        this.MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(kid.mMedal);

        // Without a face texture in the record, the texture already on the row is kept.
        if(kid.mFace != null)
            this.Face.mainTexture = kid.mFace;

        // On this channel the face is assigned even when it is null, replacing any texture shown
        // before.
        if (CommonSettings.IsKakaoChannel)
        {
            this.Face.mainTexture = kid.mFace;
        }

        // Marks the local player's own row by comparing player ids. The visit, give, get and
        // battle actions use this flag.
        bool self = kid.mPlayerId == GameApp.GameWorld.PlayerTown.PlayerId;

		// Updates the face when the record reports later that its picture has loaded.
		kid.mActionLoadPicture += delegate() {
			this.Face.mainTexture = kid.mFace;
		};

        this.Level.text = kid.mLevel + string.Empty;

        if (ButtonVisit != null)
        {
            ButtonVisit.gameObject.SetActive(!self);
        }

        if (ButtonGive != null)
        {
            ButtonGive.gameObject.SetActive(kid.mIsGive && !self);
        }
        if (BottonGet != null)
        {
            BottonGet.gameObject.SetActive(kid.mIsGet && !self);
        }
        
		if (ButtonBattle != null)
		{
            // The battle button is offered only for other players not yet attacked.
            ButtonBattle.gameObject.SetActive(!self && !kid.attacked);
		}

        // Stored after the buttons are set, so that UpdateHeartButton below reads this record.
        mKid = kid;

        UpdateHeartButton();
    }

    /// <summary>
    /// Sets the Get button from mIsGet alone. Because InitKid calls it last, its result replaces
    /// the visibility set a few lines earlier with the self check.
    /// </summary>
    public void UpdateHeartButton()
    {
        if (BottonGet != null)
        {
            BottonGet.gameObject.SetActive(mKid.mIsGet);
        }
    }

    private void OnclickVisit()
    {
        XTable tab = new XTable();
        
        tab["BattleType"] = (int)EBattleType.VisitOther;
        tab["PlayerId"] = this.mKid.mPlayerId;

        tab["VisitType"] = (int)EVisitType.CheckFriend;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, tab);
    }

    /// <summary>
    /// Clears mIsGet on the shared record before the request, so a later InitKid with the same
    /// record keeps the button hidden.
    /// </summary>
    private void OnclickGet()
    {
        mKid.mIsGet = false;
        GameApp.FriendSystem.GetHeart(mKid.mFBId);
        BottonGet.gameObject.SetActive(mKid.mIsGet);
    }

    /// <summary>
    /// Like OnclickGet, but it also raises the local daily give counter and asks ancestor objects
    /// to run RefreshGiveCount. DontRequireReceiver means no error is raised when no ancestor has
    /// that method.
    /// </summary>
    private void OnclickGive()
    {
        mKid.mIsGive = false;
        GameApp.FriendSystem.GiveHeart(mKid.mFBId);
        ButtonGive.gameObject.SetActive(mKid.mIsGive);
        
        GameApp.GameWorld.PlayerTown.DailyGivedCount ++;
        SendMessageUpwards("RefreshGiveCount", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The battle click does nothing here beyond asking ancestor objects to run RefreshBattleCount.
    /// </summary>
    private void OnclickBattle()
    {
        SendMessageUpwards("RefreshBattleCount", null, SendMessageOptions.DontRequireReceiver);
    }
}
/// <summary>
/// Row for the guild ranking. It shows the guild banner and statistics, and its visit button opens
/// the guild's member list after a server query.
/// </summary>
public class RankGuildKidInfo : MonoBehaviour
{
    public UILabel LabelRank;

    public UISprite SpriteFlagBG;

    public UISprite SpriteFlagIcon;

    public UILabel LabelLevel;

    public UILabel LabelName;

    public UILabel LabelDescription;

    public UILabel LabelMembers;

    public UILabel LabelKingName;

    public UILabel LabelMedalTotal;

    public UILabel LabelChainpimCount;

    public UIButton ButtonVisit;

    private RankGuildKid mRankKid;
    public UISprite CountryFlag;

    void Start()
    {
        // ButtonVisit has no null check, so the prefab must assign it.
        ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
    }

    public void InitInfo(RankGuildKid kid)
    {
        mRankKid = kid;
        LabelRank.text = kid.mRank.ToString();
        // mBanner holds four template ids: background image, background colour, icon image and
        // icon colour, at indexes 0 to 3. It must have at least four entries.
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[0]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(kid.mBanner[1]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[2]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(kid.mBanner[3]).Color;
        LabelLevel.text = kid.mLevel.ToString();
        LabelName.text = kid.mGuildName;
        LabelDescription.text = kid.mDescription;
        LabelMembers.text = kid.mMembers;
        LabelMedalTotal.text = kid.mMedalTotal.ToString();
        LabelChainpimCount.text = kid.mDomainBattleWon.ToString();
        LabelKingName.text = kid.mKingName;
        CountryFlag.spriteName = GameApp.GetCountryName(kid.mCountryFlag);
    }
    /// <summary>
    /// Shows a blocking wait panel while member data is fetched. The panel is closed in the
    /// callback, and the GuildMembers panel is then opened.
    /// </summary>
    private void OnclickVisit()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.GuildSystem.QueryGuildMembers(mRankKid.mGuildId, delegate(List<GuildMember> members, Guild guild)
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            // Members are keyed by PlayerId. Dictionary.Add throws if the result contains the same
            // PlayerId twice.
            var memberMap = new Dictionary<int, GuildMember>();
            foreach (var member in members)
            {
                memberMap.Add(member.PlayerId, member);
            }
            // A fresh Guild carries only the queried base data and the member map. It is passed to
            // the panel along with an empty XTable.
            var guildWithMembers = new Guild();
            guildWithMembers.GuildBase = guild.GuildBase;
            guildWithMembers.Members = memberMap;
            var tab = new XTable();
            
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, tab, guildWithMembers);

            
        });
    }
}

/// <summary>
/// Row for the guild league ranking. It has a banner, score, a join count measured against the
/// configured limit, and a visit button that uses the guild id stored by InitInfo.
/// </summary>
public class RankLeagueGuildKidInfo : MonoBehaviour
{
    public UISprite SpriteFlagBG;

    public UISprite SpriteFlagIcon;

    public UILabel LabelLevel;

    public UILabel LabelName;

    public UILabel LabelMedalTotal;

    public UILabel JoinLeagueCount;
    private RankGuildLeagueKid mRankLeagueKid;
    public UISprite CountryFlag;
    public UILabel LabelRank;
    public UILabel Point;
    public UISprite Rank1_3;
    public UIButton Visit;
    /// <summary>
    /// Copied from the record in InitInfo and used by OnclickVisit for the member query.
    /// </summary>
    private int GuildId;

    void Start()
    {
        if (Visit != null)
        {
            Visit.onClick.Add(new EventDelegate(OnclickVisit));
        }
    }
    void Update()
    {

    }

    public void InitInfo(RankGuildLeagueKid kid)
    {
        mRankLeagueKid = kid;
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[0]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(kid.mBanner[1]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[2]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(kid.mBanner[3]).Color;
        LabelLevel.text = kid.mLevel.ToString();
        LabelName.text = kid.mGuildName;
        GuildId = kid.mGuildId;
        Point.text = kid.mScore.ToString();
        LabelMedalTotal.text = kid.mMedalTotal.ToString();
        // For example, 3 joins with a configured value of 5 shows "3/5".
        JoinLeagueCount.text = kid.mLeagueJoin.ToString() + "/" + CommonSettings.GuildConfigs.GuiidWeeksIntegralNumber.ToString();
        CountryFlag.spriteName = GameApp.GetCountryName(kid.mCountryFlag);


        // Ranks up to 3 show the "Rank1" to "Rank3" sprite in place of the number, as in the boss
        // rows.
        if (kid.mRank <= 3)
        {
            Rank1_3.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            Rank1_3.spriteName = "Rank" + kid.mRank;
        }
        else
        {
            Rank1_3.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.mRank.ToString();

        }
    }
    /// <summary>
    /// Follows the same query, map and open flow as RankGuildKidInfo, keyed by the stored GuildId.
    /// </summary>
    private void OnclickVisit()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.GuildSystem.QueryGuildMembers(GuildId, delegate(List<GuildMember> members, Guild guild)
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            var memberMap = new Dictionary<int, GuildMember>();
            foreach (var member in members)
            {
                memberMap.Add(member.PlayerId, member);
            }
            var guildWithMembers = new Guild();
            guildWithMembers.GuildBase = guild.GuildBase;
            guildWithMembers.Members = memberMap;
            var tab = new XTable();

            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, tab, guildWithMembers);
        });
    }
}
/// <summary>
/// Row for the overall top ranking. Ranks above 100 are shown as coarse bands rather than exact
/// numbers.
/// </summary>
public class RankTop100Kid : MonoBehaviour
{
    public UILabel Rank;

    public UISprite SpriteHonerIcon;

    public UILabel Name;

    public UILabel Medal;

    public UILabel GrowNum;

    public UILabel Level;

    public UIButton ButtonVisit;
    public UISprite CountryFlag;
    private RankKid mKid;

    public UISprite MedalDan;

    /// <summary>
    /// spriteShow lets the caller suppress the top three honour icon.
    /// </summary>
    public void InitKid(RankKid kid, bool spriteShow = true)
    {
        mKid = kid;
        string rank = string.Empty;
        // Maps a rank to its displayed text. For example, 57 gives "57", 150 gives "100+", 300
        // gives "200+", 4000 gives "1000+" and 6000 gives "5000+". Ranks of 100 or less, including
        // zero, show the plain number.
        if (mKid.mRank <= 100)
        {
            rank = mKid.mRank.ToString();
        }
        else if (mKid.mRank > 100 && mKid.mRank <= 200)
        {
            rank = "100+";
        }
        else if (mKid.mRank > 200 && mKid.mRank <= 500)
        {
            rank = "200+";
        }
        else if (mKid.mRank > 500 && mKid.mRank <= 1000)
        {
            rank = "500+";
        }
        else if (mKid.mRank > 1000 && mKid.mRank <= 5000)
        {
            rank = "1000+";
        }
        else 
        {
            rank = "5000+";
        }

        if (SpriteHonerIcon != null && spriteShow)
        {
            // Unlike the other rows, this check requires rank 1 or more, so only ranks 1 to 3 get
            // the icon.
            if (mKid.mRank >= 1 && mKid.mRank <= 3)
            {
                SpriteHonerIcon.gameObject.SetActive(true);
                SpriteHonerIcon.spriteName = ("Rank" + mKid.mRank);
            }
            else
            {
                SpriteHonerIcon.gameObject.SetActive(false);
            }
        }

        Rank.text = rank;
        Name.text = mKid.mName;
        Medal.text = mKid.mMedal + string.Empty;

        if (GrowNum != null)
        {
            GrowNum.text = mKid.mGrowNum + string.Empty;
        }
        this.MedalDan.atlas = GameGui.NGUIBig2;
        this.MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mKid.mMedal);


        Level.text = mKid.mLevel + string.Empty;
        CountryFlag.spriteName = GameApp.GetCountryName(mKid.mCountryFlag);
        // Detects the local player's row by nickname rather than by id. On that row the visit
        // button is hidden.
        if (mKid.mName.Equals(GameApp.GameWorld.PlayerTown.NickName))
        {
            if (ButtonVisit != null)
            {
                ButtonVisit.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ButtonVisit != null)
            {
                // The click handler is registered here rather than in Start, and only for other
                // players' rows.
                ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
            }
        }

    }

    private void OnclickVisit()
    {
        XTable tab = new XTable();

        tab["BattleType"] = (int)EBattleType.VisitOther;
        tab["PlayerId"] = this.mKid.mPlayerId;
        // Unlike the friend row, this visit passes the region name from the record.
        tab["RegionName"] = this.mKid.mRegionName;
        tab["VisitType"] = (int)EVisitType.CheckOther;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, tab);
    }
}
/// <summary>
/// Icon for a hero in a replay. It shows the template face and level, one star object per star and
/// one skill icon per skill id. All are cloned from hidden template children.
/// </summary>
public class ReplayHeroIcon : MonoBehaviour
{
    public UISprite SpriteIcon;

    public UILabel LabelHeroLevel;

    public UITable TableStar;

    public GameObject ObjStarModel;

    public UITable TableSkills;

    public ReplaySkillIcon SkillIconModel;

    private List<GameObject> mStarList = new List<GameObject>();

    private List<ReplaySkillIcon> mSkillIconList = new List<ReplaySkillIcon>();

    public void InitHeroInfo(int templateId, int star, List<int> skills)
    {
        MonsterTemplate template = MonsterTemplate.GetTemplate(templateId);
        this.SpriteIcon.spriteName = template.ExtendTemplate.Face;
        // The level shown comes from the monster template, not from a per-hero value.
        this.LabelHeroLevel.text = template.Level.ToString();

        this.InitStar(star);

        // Destroys the clones from a previous call, so calling InitHeroInfo again replaces the
        // skill icons rather than adding more.
        foreach (ReplaySkillIcon skillIcon in mSkillIconList)
        {
            Object.Destroy(skillIcon.gameObject);
        }
        mSkillIconList.Clear();

        // The template stays inactive, so only the clones appear in the table.
        this.SkillIconModel.gameObject.SetActive(false);
        if (skills.Count > 0)
        {
            foreach (int skillId in skills)
            {
                ReplaySkillIcon skillIcon = GameObject.Instantiate(SkillIconModel, SkillIconModel.transform.position, Quaternion.identity) as ReplaySkillIcon;
                skillIcon.transform.parent = SkillIconModel.transform.parent;
                skillIcon.transform.localScale = SkillIconModel.transform.localScale;
                skillIcon.transform.position = SkillIconModel.transform.position;
                skillIcon.gameObject.SetActive(true);
                skillIcon.InitSkillInfo(skillId);
                mSkillIconList.Add(skillIcon);

            }
        }
        // Lays out the clones after they are added.
        TableSkills.Reposition();

    }

    private void InitStar(int star)
    {
        foreach (GameObject starObject in mStarList)
        {
            Object.Destroy(starObject);
        }
        mStarList.Clear();

        this.ObjStarModel.SetActive(false);
        // Zero or a negative star count creates no star objects.
        for (int i = 0; i < star; i++)
        {
            GameObject starObject = GameObject.Instantiate(ObjStarModel, ObjStarModel.transform.position, Quaternion.identity) as GameObject;
            starObject.transform.parent = ObjStarModel.transform.parent;
            starObject.transform.position = ObjStarModel.transform.position;
            starObject.transform.localScale = ObjStarModel.transform.localScale;
            starObject.SetActive(true);
            mStarList.Add(starObject);
        }
        TableStar.Reposition();
    }
}
/// <summary>
/// Guild header in the replay list. It shows guild name, medals and score, and holds one player row
/// per replay id.
/// </summary>
public class ReplayListGuildInfo : MonoBehaviour
{
    public UILabel GuildName;

    public int GuildID;

    public UILabel MedalNum;

	public UILabel Score;
         
	public int MaxReplayNum = 0;

    public int LastReplayId = 0;

	public ReplayListPlayerInfo PlayerModel;

	public Dictionary<string, ReplayListPlayerInfo> ReplayPlayerDic = new Dictionary<string, ReplayListPlayerInfo>();

	public UITable GuildTable;

    public GameObject UpdateTips;

    public GameObject NoUpdateTips;

	/// <summary>
	/// Highest score applied so far. Outside the Combating case it only ever rises.
	/// </summary>
	private int CurrentScore = 0;
	void Start()
	{
		 
	}
	
	void Update()
	{
	
	}

	public void InitInfo(string name, int medalNum, int score, int guildId)
	{

		this.GuildName.text = name;

		this.MedalNum.text = medalNum + string.Empty;

        this.GuildID = guildId;

		// While the guild battle is in the Combating state, a score found in UnionInfo for this
		// guild replaces the stored one directly, up or down. Without such an entry, or outside
		// Combating, only a higher passed score is taken. For example, with 40 stored, 30 returns
		// early and 55 shows "55".
		if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
		{

			if (GameApp.GuildSystem.GuildActivityInfo.UnionInfo.ContainsKey (guildId)) {

				CurrentScore = GameApp.GuildSystem.GuildActivityInfo.UnionInfo [guildId];
			} 

			else 
			{
				if (CurrentScore < score)
				{
					CurrentScore = score;
				}
				else 
				{
					// An early return has already updated the name, medal and id, but leaves the
					// score label unchanged.
					return;
				}
			
			}
		} 
		else
		{
			if (CurrentScore < score)
			{
				CurrentScore = score;
			}
			else 
			{
				return;
			}
		}

		this.Score.text = CurrentScore + string.Empty;

	}

	public void InitPlayerInfo(List<SprotoType.fight.CombatUnit> logs, int level, int countryId, string playerName, string replayId, int Uid)
	{
		// Rows are created only for replay ids not seen before, so repeated logs for the same
		// replay add nothing.
		if (!ReplayPlayerDic.ContainsKey (replayId)) {

			this.PlayerModel.gameObject.SetActive (false);
			// The clone is made without a parent and then moved under the template's parent, with
			// its scale copied.
			ReplayListPlayerInfo playerRow = Instantiate (PlayerModel) as ReplayListPlayerInfo;
			playerRow.transform.parent = PlayerModel.transform.parent;

			playerRow.transform.localScale = PlayerModel.transform.localScale;

			playerRow.gameObject.SetActive (true);

			playerRow.Init (logs, level, countryId, playerName,replayId, Uid);

			ReplayPlayerDic.Add (replayId, playerRow);

            // LastReplayId equals the number of distinct rows. For example, the third new replay
            // sets it to 3.
            LastReplayId = ReplayPlayerDic.Count;
		}
	}
}

/// <summary>
/// Player row in a replay list. It shows level, flag and name, one army icon per combat unit, and
/// replay and share buttons.
/// </summary>
public class ReplayListPlayerInfo : MonoBehaviour
{
	public UILabel Level;

	public UISprite CountryFlag;

	public UILabel PlayerName;

	public UIButton ReplayIcon;

	public UIButton ShareIcon;

    public UIButton ReportIcon;

    public MailArmyIcon IconModel;

    public UITable Table;

    public string ReplayId;

    public int Uid;

    private List<MailArmyIcon> mIconList = new List<MailArmyIcon>();

    private List<MailBattleUnit> mBattleUnits = new List<MailBattleUnit>();
	
    void Start()
	{
	    
	}
	
	void Update()
	{

	}

    /// <summary>
    /// Registers the button handlers, stores the ids and converts the combat log into
    /// MailBattleUnit entries before building the icons.
    /// </summary>
    public void Init(List<SprotoType.fight.CombatUnit> logs, int level, int countryId, string playerName,string replayId ,int uid)
	{
		ReplayIcon.onClick.Add (new EventDelegate (OnClickReplayIcon));

		ShareIcon.onClick.Add (new EventDelegate (OnClickShare));

        ReportIcon.onClick.Add(new EventDelegate(OnClickReportIcon));

        Level.text = level + string.Empty;

        CountryFlag.spriteName = GameApp.GetCountryName(countryId);

        PlayerName.text = playerName;

        this.ReplayId = replayId;

        this.Uid = uid;

        foreach (SprotoType.fight.CombatUnit fightUnit in logs)
        {
            MailBattleUnit mailBattleUnit = new MailBattleUnit();
            mailBattleUnit.mUnitType = (ECombatUnitType)((int)fightUnit.combat_type);
            mailBattleUnit.mType = (int)fightUnit.unit_type;
            mailBattleUnit.mLevel = (int)fightUnit.level;
            // Real and shadow counts are added together. For example, a count of 10 with a shadow
            // count of 4 gives 14 fought, and deaths of 3 and 1 give 4 lost.
            mailBattleUnit.mFightNumber = (int)fightUnit.count + (int)fightUnit.shadow_count;
            mailBattleUnit.mLoseNumber = (int)fightUnit.dead_count + (int)fightUnit.shadow_dead_count;
            mBattleUnits.Add(mailBattleUnit);
        }

        this.InitIconInfo();
    }

    private void InitIconInfo()
    {
        // Picks a face and level by unit type. A type matched by none of the branches keeps an
        // empty face and level 0.
        foreach (MailBattleUnit battleUnit in mBattleUnits)
        {
            ECombatUnitType unitType = battleUnit.mUnitType;
            int templateID = battleUnit.GetTemplateId();
            int fightNum = battleUnit.mFightNumber;
            int loseNum = battleUnit.mLoseNumber;
            UIAtlas atlas = null;
            string face = string.Empty;
            int level = 0;
            ConsumablesTemplate consumablesTemplate = null;

            if (unitType == ECombatUnitType.Magic)
            {
                face = MagicTemplate.GetTemplate(templateID).Face;
                level = MagicTemplate.GetTemplate(templateID).Level;
                // Magic passes -1 in place of a loss count, as items do below.
                loseNum = -1;

            }
            else if (unitType == ECombatUnitType.Monster)
            {
                face = MonsterTemplate.GetTemplate(templateID).ExtendTemplate.Face;
                level = MonsterTemplate.GetTemplate(templateID).Level;

            }
            else if (unitType == ECombatUnitType.Item)
            {
                consumablesTemplate = ConsumablesTemplate.GetTemplate(templateID);
                face = consumablesTemplate.Icon;
                loseNum = -1;
            }
            else if (unitType == ECombatUnitType.Hero)
            {
                face = MonsterTemplate.GetTemplate(templateID).ExtendTemplate.Face;
                level = MonsterTemplate.GetTemplate(templateID).Level;
                // Only hero icons get an explicit atlas. The other types pass null.
                atlas = GameGui.GetAtlas((int)EAtlasType.Hero);
            }
            else if (unitType == ECombatUnitType.Dragon)
            {
                // Dragons use a fixed sprite name and the level carried by the unit itself.
                face = "SummonDragon";
                level = battleUnit.mLevel;
            }

            // The template is hidden, so only the clones appear in the table.
            this.IconModel.gameObject.SetActive(false);
            MailArmyIcon armyIcon = GameObject.Instantiate(IconModel, IconModel.transform.position, Quaternion.identity) as MailArmyIcon;
            armyIcon.transform.parent = IconModel.transform.parent;
            armyIcon.transform.localScale = IconModel.transform.localScale;
            armyIcon.gameObject.SetActive(true);
            armyIcon.InitInfo(face, fightNum.ToString(), loseNum, level, consumablesTemplate, atlas);
            mIconList.Add(armyIcon);
        }
        // Lays out all the icons once, after the loop.
        Table.Reposition();
    }

	private void OnClickReplayIcon()
	{
		// A replay is requested only for a non-empty ReplayId.
		if (ReplayId.Length > 0)
        {
			GameApp.ReplaySystem.RequestReplay(ReplayId);
        }
	}

	private void OnClickShare()
	{
		// Sharing requires the local player to be in a guild, which the code takes as a non-zero
		// GuildId. On success, the row posts a Share message carrying the replay id to guild chat
		// and hides the share button. Otherwise it shows the tip key.
		if (GameApp.GameWorld.PlayerTown.GuildId != 0) 
		{
			GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[] { this.ReplayId });
			ShareIcon.gameObject.SetActive (false);
		} 
		else 
		{
			GameApp.GuildSystem.Tips("ShareReplayFailed");
		}
	}

    public void OnClickReportIcon()
    {
    }
}

/// <summary>
/// Icon for a monster unit in a replay. It shows level and count, and shows a tech badge only when
/// the unit has a non-default tech.
/// </summary>
public class ReplayMonsterIcon : MonoBehaviour
{

    public UILabel MonsterLevel;

    public UILabel MonsterCount;

    public UISprite MonsterIcon;

    public UISprite TechIcon;

    public UISprite TechLevel;

    public UILocalize TechName;

    public UILocalize TechInfo;

    public void Init(MailBattleUnit battleUnit)
    {
        this.MonsterLevel.text = battleUnit.mLevel.ToString();

        this.MonsterCount.text = battleUnit.mFightNumber.ToString();
        int monsterId = battleUnit.GetTemplateId();
        this.MonsterIcon.spriteName = MonsterTemplate.GetTemplate(monsterId).ExtendTemplate.Face;

        // Resets to the no-tech state first: the badge is hidden and the collider is off. Both
        // early returns below leave it that way.
        this.TechIcon.gameObject.SetActive(false);
        base.GetComponent<BoxCollider>().enabled = false;

        if (!TechTemplate.MonsterTechDic.ContainsKey(battleUnit.mTechType))
        {
            return;
        }
        // Looks the tech up by type, then indexes that entry with mTechLevel.
        TechTemplate tech = TechTemplate.MonsterTechDic[battleUnit.mTechType][battleUnit.mTechLevel];

        // A tech equal to the monster type's default counts as no upgrade, so the badge stays
        // hidden.
        bool isDefault = tech.TechType == TechTemplate.GetDefaultTechMonster(MonsterTemplate.GetTemplate(monsterId).MonsterType);
        if (isDefault)
        {
            return;
        }
        // The collider is turned on only together with the visible badge.
        base.GetComponent<BoxCollider>().enabled = true;
        this.TechIcon.gameObject.SetActive(true);
        this.TechIcon.spriteName = tech.Icon.ToString();
        // For example, tech level 2 gives the sprite name "TechLevel2".
        this.TechLevel.spriteName = "TechLevel" + battleUnit.mTechLevel;

        this.TechName.SetKey(tech.NameKey);
        WeaponController.SetTechInfo(this.TechInfo, tech);
    }
}
/// <summary>
/// Icon for one passive skill in a replay. It shows the skill's icon, a frame chosen by its star
/// count and its localized description.
/// </summary>
public class ReplaySkillIcon : MonoBehaviour
{
    public UISprite SpriteIcon;

    public UISprite SpritSkillLevel;

    public UILocalize LocalizeSkillDes;

    public void InitSkillInfo(int skillId)
    {
        PassiveSkillTemplate template = PassiveSkillTemplate.GetTemplate(skillId);
        this.SpriteIcon.spriteName = template.Icon;
        // For example, a template with Star 3 gives the sprite name "ps_frame_3".
        this.SpritSkillLevel.spriteName = "ps_frame_" + template.Star;
        // The description key is localized with the template's parameters.
        this.LocalizeSkillDes.SetKey(template.Info, template.InfoParam);
    }
}
