/*
 * Drives the main town screen. Start hooks every menu button to a handler that opens a panel,
 * sends a request or starts an account bind. On each PresentData call the town's figures, badges,
 * banner and sign-in state are copied into the widgets, and UpdateData does the resource bars
 * through NumberTrance helpers when they exist. BeforeShow and BeforeHidden bracket each showing:
 * the first checks the medal rank and schedules a guild recommendation, and the second stops it. A
 * shared index and timer rotate the event banner through activity notices and then enabled welfare
 * offers every five seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Des.Pb.Protocol;
using UnityEngine.Purchasing;


/// <summary>
/// The public fields are widget references that must be assigned before Start runs. Start
/// dereferences them without checks, except guildJoinInvitation, KakaoGuest, KakaoFriend and
/// KakaoObj, which it tests for null first.
/// </summary>
public class MainMenuController : GuiController
{
    /// <summary>
    /// Its text is parsed as an integer player id by SureSearchTarget; text that does not parse
    /// starts no search.
    /// </summary>
    public UIInput InputSearchTarget;
    public UIButton ButtonSearchTarget;

    public UIButton ButtonNpcTools;
	/// <summary>
	/// Its text is used as a key into PayTemplate.PackageList by OnclickPayPackage.
	/// </summary>
	public UIInput InputPayPackage;
	public UIButton BUttonPayPackage;

    /// <summary>
    /// Its text is sent unchanged as the args of a GmDebug request.
    /// </summary>
    public UIInput InputGMCommand;
    public UIButton ButtonGMCommand;

    public UIButton ButtonShoot;

    public UIButton ButtonBattlePrepare;
    public GameObject ObjBattlePrepareTips;

    public UIButton ButtonGuild;
    public UIButton ButtonAchievement;
    public UIButton ButtonShop;
    public UIButton ButtonShield;
    public UIButton ButtonBuild;
    public UIButton ButtonMail;
    public UIButton ButtonRank;
    public UIButton ButtonBattle;

    /// <summary>
    /// When the town's NewValue is 0, the parent object of this label is hidden rather than the
    /// label alone.
    /// </summary>
    public UILabel NewValue;

    public UIButton ButtonHeroSummon;
    public GameObject ObjHeroSummonFreeTips;

    public UISlider ExpSlider;
    public UILabel ExpValue;

    public UITexture FaceIcon;

    public UILabel Level;
    public UILabel PlayerName;
    public UILabel MedalValue;
    public UISprite MedalDan;
    public UILabel ShieldValue;
	public UILabel CrystalValue;
	public UILabel BloodValue;

    public UISlider GoldSlider;
    public UILabel GoldValue;
    public UIButton ButtonGoldAdd;

    public UISlider MeatSlider;
    public UILabel MeatValue;
    public UIButton ButtonMeatAdd;

    public UIButton ButtonCrystalBackground;
    public UIButton ButtonCrystalAdd;
    public UILabel BuilderValue;

    public UILabel GoldMaxValue;
    public UILabel GoldPerHourValue;
    public UILabel MeatMaxValue;
    public UILabel MeatPerHourValue;

    public UILabel ExpMaxValue;

    public GameObject AchievementNew;
    public UILabel AchievementNewPoint;
    public GameObject MailNew;
    public UILabel MailNewPoint;

    public GameObject NPCcrystalTips;

    public UIButton ButtonTrainNumber;
    public UILabel LabelTrainNumber;

    public GameObject ObjGuildTips;
    public UIButton ButtonTest;
    public UIButton ButtonTest2;

    public UIButton ButtonGuildisDoing;

    public GameObject Light;

    public GameObject StoryObj;

    public UISprite CountryFlag;

    public UISprite VipIcon;
    public UILabel VipLabel;

    /// <summary>
    /// Cleared by BeforeHidden, so it is true only until the screen has been hidden once;
    /// BeforeShow reads it when deciding about the rank button.
    /// </summary>
    bool isFristIn = true;
    /// <summary>
    /// The medal rank last seen. CheckMedalDanLevelChange compares against it to detect a
    /// promotion.
    /// </summary>
    public int MedalDanBeforeLevel;
    private int MedalDanCurrentLevel;
    /// <summary>
    /// Makes the first BeforeShow seed the medal baseline instead of comparing, so the promotion
    /// tip does not open on the first showing.
    /// </summary>
    private bool DoOnce = true;
    private float UpdateTimeMedalDan = 1f;

    public MainMenuTaskTips TaskTips;

    public UIButton ButtonGPGSSignIn;
    public GameObject ObjGPGSSigned;
    public UIButton ButtonGPGSAchivement;
    public UIButton ButtonGPGSRank;

    public UIButton buttonGameCenterSignIn;
    public GameObject objGameCenterSigned;
    public UIButton buttonGameCenterAchivement;
    public UIButton buttonGameCenterRank;

    public UIButton buttonSteamSignIn;


    public UITable EventTable;
    public UIButton ButtonWelfareSC;

    public UIButton ButtonEventPay;
    public UITexture TextureEvent;
    public UILabel EventTimeLeft;

    private bool mIsEventLoadOver = false;
    /// <summary>
    /// Seconds left before the banner moves to its next entry. It starts at 0, so the first
    /// PresentData that finds activity data rotates at once.
    /// </summary>
    private float mEventChangeTime = 0;

    /// <summary>
    /// After a rotation at most one of mNotice and mWelfareTips is set. The one that is set picks
    /// the source of the countdown text.
    /// </summary>
    private ActivityNotice mNotice;
    private WelfareTemplate mWelfareTips;
    /// <summary>
    /// Starting one below zero makes the first increment land on index 0.
    /// </summary>
    private int mEventCurrentShow = -1; // -1开始

    /// <summary>
    /// Each helper is fetched from the parent of its label in Start. When a parent has no
    /// NumberTrance, the field is null and UpdateData writes the label and slider directly.
    /// </summary>
    private NumberTrance nt_crystal;
    private NumberTrance nt_blood;
    private NumberTrance nt_meat;
    private NumberTrance nt_gold;
    private NumberTrance nt_exp;

    private NumberTrance nt_whiteIronMineral;

    public GameObject TestButton;

    public UIButton freeCrystalButton;
    public GuildJoinInvitation guildJoinInvitation;

    /// <summary>
    /// Set once the face texture has been copied, so the texture is assigned a single time rather
    /// than on every PresentData.
    /// </summary>
    private bool mIsLoadIcon = false;

    public GameObject KakaoObj;
    public UIButton KakaoGuest;
    public UIButton KakaoFriend;

    public UILabel NewKaKaoWarLog;
    public UIButton ButtonFormation;
    public UILabel LabelWhiteIronMineral;
    public UIButton FormationButton;
    /// <summary>
    /// Runs once: it hides the sign-in widgets, wires each button, finds the NumberTrance helpers
    /// and sets the first visibility of the guild, Kakao and formation widgets.
    /// </summary>
    private void Start()
    {
        // The platform sign-in widgets start hidden; PresentData later decides which to show from
        // the channel and login state.
        ObjGPGSSigned.gameObject.SetActive(false);
        ButtonGPGSSignIn.gameObject.SetActive(false);
        objGameCenterSigned.gameObject.SetActive(false);
        buttonGameCenterSignIn.gameObject.SetActive(false);
        buttonSteamSignIn.gameObject.SetActive(false);

        // AddListener-style registration through EventDelegate; a second call of Start would add
        // each handler again.
        ButtonGPGSSignIn.onClick.Add(new EventDelegate(OnclickGPGSSignIn));

        ButtonGPGSAchivement.onClick.Add(new EventDelegate(OnclickGPGSAchi));
        ButtonGPGSRank.onClick.Add(new EventDelegate(OnclickGPGSRank));
        //GameCenter
        buttonGameCenterSignIn.onClick.Add(new EventDelegate(OnClickGameCenterSignIn));

        buttonGameCenterAchivement.onClick.Add(new EventDelegate(OnClickGameCenterAchivement));
        buttonGameCenterRank.onClick.Add(new EventDelegate(OnClickGameCenterRank));

        //Steam

        buttonSteamSignIn.onClick.Add(new EventDelegate(OnclickSteamSignIn));

        ButtonAchievement.onClick.Add(new EventDelegate(OnclickAchievement));

        ButtonShoot.onClick.Add(new EventDelegate(OnclickShot));
        ButtonBattlePrepare.onClick.Add(new EventDelegate(OnclickBattlePrepare));
        ButtonSearchTarget.onClick.Add(new EventDelegate(OnclickSearchTarget));
		BUttonPayPackage.onClick.Add(new EventDelegate(OnclickPayPackage));
        ButtonGMCommand.onClick.Add(new EventDelegate(OnClickGMCommand));
        ButtonGuild.onClick.Add(new EventDelegate(OnclickGuild));
        ButtonShop.onClick.Add(new EventDelegate(OnclickShop));
        ButtonShield.onClick.Add(new EventDelegate(OnclickShield));
        ButtonNpcTools.onClick.Add(new EventDelegate(OnClickNpc));
        ButtonBuild.onClick.Add(new EventDelegate(OnclickBuild));
        ButtonRank.onClick.Add(new EventDelegate(OnClickRank));
        ButtonMail.onClick.Add(new EventDelegate(OnClickSystemMail));
        ButtonBattle.onClick.Add(new EventDelegate(OnClickBattle));

        ButtonCrystalBackground.onClick.Add(new EventDelegate(OnclickCrystal));
        ButtonCrystalAdd.onClick.Add(new EventDelegate(OnclickCrystal));
        ButtonTrainNumber.onClick.Add(new EventDelegate(OnclickTrainNumber));
        ButtonTest.onClick.Add(new EventDelegate(OnclickTest));
        ButtonTest2.onClick.Add(new EventDelegate(OnclickTest2));

        ButtonGoldAdd.onClick.Add(new EventDelegate(OnclickGoldAdd));
        ButtonMeatAdd.onClick.Add(new EventDelegate(OnclickMeatAdd));
        ButtonHeroSummon.onClick.Add(new EventDelegate(OnclickHeroSummon));
        freeCrystalButton.onClick.Add(new EventDelegate(OnClickGetFreeCrystalButton));

        ButtonFormation.onClick.Add(new EventDelegate(OnclickFormation));
        ButtonFormation.gameObject.SetActive(true);

        ButtonEventPay.onClick.Add(new EventDelegate(OnclickEventPay));
        // The banner texture carries its own UIButton, which opens the Event panel. The banner
        // stays hidden until PresentData finds activity data.
        TextureEvent.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickEvent));

        ButtonWelfareSC.onClick.Add(new EventDelegate(OnclickWelfareSC));

        TextureEvent.gameObject.SetActive(false);

        // The helpers sit on the parent of each label, not on the label itself.
        nt_crystal = CrystalValue.transform.parent.GetComponent<NumberTrance>();
        nt_blood = BloodValue.transform.parent.GetComponent<NumberTrance>();
		nt_whiteIronMineral = LabelWhiteIronMineral.transform.parent.GetComponent<NumberTrance>();
        nt_meat = MeatValue.transform.parent.GetComponent<NumberTrance>();
        nt_gold = GoldValue.transform.parent.GetComponent<NumberTrance>();
        nt_exp = ExpValue.transform.parent.GetComponent<NumberTrance>();


        // A player in a guild whose palace is high enough has the guild button hidden until the
        // guild data finishes loading. LoadingGuildOver then shows it again.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.GuildIcon)
            && GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            ButtonGuild.gameObject.SetActive(false);
            GameApp.GuildSystem.ActionLoadingOver += LoadingGuildOver;
        }

        ButtonGuildisDoing.onClick.Add(new EventDelegate(OnclickInGuildBattle));
        // The in-guild-battle button is shown only if the battle state is Combating when Start
        // runs; this class sets its visibility nowhere else.
        ButtonGuildisDoing.gameObject.SetActive(GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating);
		ObjBattlePrepareTips.SetActive (false);

        if(null != guildJoinInvitation)
        {
            guildJoinInvitation.confirmButton.onClick.Add(new EventDelegate(OnClickGuildJoinInviteConfirmButton));
            guildJoinInvitation.cancelButton.onClick.Add(new EventDelegate(OnClickGuildJoinInviteCancelButton));
        }

        // Unity object truth test, false for a missing or destroyed button.
        if(KakaoGuest)
        {
            KakaoGuest.onClick.Add(new EventDelegate(OnClickKakaoGuest));
        }
        if(KakaoFriend)
        {
            KakaoFriend.onClick.Add(new EventDelegate(OnClickKakaoFriend));
        }
        bool isKakaoChannel = CommonSettings.IsKakaoChannel;
        if (KakaoObj != null)
        {
            KakaoObj.SetActive(isKakaoChannel);
        }
        // Sets the Kakao guest button and the formation button for the first time; PresentData
        // repeats the login check later.
        UpdateLoginStatus();
        CheckButtonShow();
    }

    /// <summary>
    /// Once started as a coroutine, it sends a ping every second until the coroutine is stopped or
    /// the object is disabled.
    /// </summary>
    IEnumerator Pings()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            GameApp.msInstance.SendPing();
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine; it shows the rank button six seconds after being started.
    /// </summary>
    public IEnumerator ShowRankIcon()
    {
        yield return new WaitForSeconds(6);
        ButtonRank.gameObject.SetActive(true);
    }
    /// <summary>
    /// Called each time the screen is shown. It handles the medal promotion check, registers the
    /// panel, opens Chat alongside it and schedules the guild recommendation.
    /// </summary>
    public override void BeforeShow()
    {
        if (!ButtonRank.gameObject.activeSelf&& isFristIn == false)
        {
            ButtonRank.gameObject.SetActive(true);
            isFristIn = false;
        }

        // On the first showing the current rank becomes the baseline. Later showings compare
        // against it, so a promotion earned while the screen was hidden is reported when it
        // returns.
        if (DoOnce)
        {
            MedalDanBeforeLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
            MedalDanCurrentLevel = MedalDanBeforeLevel;
            DoOnce = false;
        }
        else
        {
            CheckMedalDanLevelChange();
        }

        // Registers this object with GameGui as open; BeforeHidden reports the matching close.
        GameApp.GameGui.OpenedUI(this.gameObject);
        GameApp.GameGui.OpenUI(EUiPanel.Chat);

        // The free-crystal button follows GameWorld.CouldGetFreeCrystal here; PresentData also
        // hides it while NGController.mIsNGing is set.
        freeCrystalButton.gameObject.SetActive(GameWorld.CouldGetFreeCrystal());

        CheckGuildRecommend();
    }

    /// <summary>
    /// Refreshes the whole screen from game state. elapsed drives the task tip animation and the
    /// banner timer, so it must be the time since the previous call.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        // Both guild callbacks are used once: each is invoked and then cleared, so a view queued
        // by GuildSystem opens a single time.
        if (GameApp.GuildSystem.ShowBattleStartView != null)
        {
            GameApp.GuildSystem.ShowBattleStartView();
            GameApp.GuildSystem.ShowBattleStartView = null;
        }
        if (GameApp.GuildSystem.ShowBattleEndReward != null)
        {
            GameApp.GuildSystem.ShowBattleEndReward();
            GameApp.GuildSystem.ShowBattleEndReward = null;
        }
        // The labels read CurrentTown, while UpdateData, the train capacity and the guild checks
        // read PlayerTown.
        if (GameApp.GameWorld.CurrentTown != null)
        {
            Town Town = GameApp.GameWorld.CurrentTown;

            // A zero value hides the parent object; any other value shows it with the count.
            if (Town.NewValue == 0)
            {
                NewValue.parent.gameObject.SetActive(false);
            }
            else
            {
                NewValue.parent.gameObject.SetActive(true);
                NewValue.text = Town.NewValue.ToString();
            }

            Level.text = Town.PlayerLevel.ToString();
            PlayerName.text = Town.NickName;
            MedalValue.text = Town.Medal.ToString();
            MedalDan.atlas = GameGui.NGUIBig2;
            // The rank number from GetMedalDanInfo is appended to the sprite name, so rank 3 shows
            // the sprite "medal3" from the NGUIBig2 atlas.
            MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.CurrentTown.Medal);
            ExpMaxValue.text = GameWorld.GetExpMaxByLevelUp(Town.PlayerLevel).ToString();
            CountryFlag.spriteName = GameApp.GetCountryName(LocalSaved.Instance.Flag);

            // Shows busy and total workers, for example 3 and 5 give "3/5".
            BuilderValue.text = Town.WorkerNumber + "/" + Town.WorkerMaxNumber;

            GoldMaxValue.text = Town.GoldMax.ToString();
            GoldPerHourValue.text = Town.ProductGoldHour.ToString();

            MeatMaxValue.text = Town.MeatMax.ToString();
            MeatPerHourValue.text = Town.ProductMeatHour.ToString();

            // A positive protection time is formatted by GetTimeString; zero or less shows the
            // localized "None".
            if (Town.mProtectTimeLeft > 0)
            {
                ShieldValue.text = GameWorld.GetTimeString((int)Town.mProtectTimeLeft);
            }
            else
            {
                ShieldValue.text = Localization.Get("None");
            }

            // The badge sums unclaimed achievement points, finished tasks and finished daily
            // quests. For example, 2 + 1 + 0 shows "3"; a sum of 0 hides the badge.
            int backStageNum = GameApp.AchievementSystem.mUnReceivePoint + GameApp.TaskSystem.mFinishPoint +
                               GameApp.DailyQuestSystem.mFinishPoint;

            // The badge is hidden for a sum of 0 and otherwise shows the sum.
            if (backStageNum > 0)
            {
                AchievementNew.SetActive(true);
                AchievementNewPoint.text = backStageNum.ToString();
            }
            else
            {
                AchievementNew.SetActive(false);
            }

            if (TaskTips != null)
            {
                TaskTips.PlayAnimation(elapsed);
            }

            // The mail badge adds attack, defense and system mails, plus one while the daily
            // reward is unclaimed. For example 1 + 0 + 2 with an unclaimed daily shows "4".
            int newMails = GameApp.MailSystem.mAttackNewMails + GameApp.MailSystem.mDefenseNewMails + GameApp.MailSystem.mSystemNewMails;
            
            if (!GameApp.GameWorld.mDaily.mIsGet)
            {
                newMails++;
            }
            if (newMails > 0)
            {
                MailNew.SetActive(true);
                MailNewPoint.text = newMails.ToString();
            }
            else
            {
                MailNew.SetActive(false);
            }

            // The first-pay button is hidden once m_w_1_payed holds any text, when no first
            // welfare template is loaded, or while NGController.mIsNGing is set.
            // EventTable.Reposition runs only when the visibility actually changes, so the table
            // is not laid out again on every call.
            if (!String.IsNullOrEmpty(WelfareManager.Ins.m_w_1_payed)
                || WelfareManager.Ins.mWelfareTemplate_1 == null
                || NGController.mIsNGing)
            {
                if (ButtonWelfareSC.gameObject.activeInHierarchy)
                {
                    ButtonWelfareSC.gameObject.SetActive(false);
                    EventTable.Reposition();
                }
            }
            else if (!ButtonWelfareSC.gameObject.activeInHierarchy)
            {
                ButtonWelfareSC.gameObject.SetActive(true);
                EventTable.Reposition();
            }

            // With at least one barracks the label shows population over capacity. Without one the
            // button is hidden, and this method does not show it again.
            List<Barracks> barracks = Town.Barracks;
            if (barracks.Count > 0)
            {
                // For example a population of 45 with a capacity of 60 shows "45/60". The
                // population comes from the current town and the capacity from the player's town.
                LabelTrainNumber.text = Town.MonsterPopula + "/" + GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
            }
            else if (ButtonTrainNumber.gameObject.activeInHierarchy)
            {
                ButtonTrainNumber.gameObject.SetActive(false);
            }

            // The FBController picture is copied once, as soon as both the user and the picture
            // exist.
            if (!mIsLoadIcon && FBController.mMe != null && FBController.mMe.mFBPicture != null)
            {
                FaceIcon.mainTexture = FBController.mMe.mFBPicture;
                mIsLoadIcon = true;
            }

            // SetActive is called only when the tip's state differs from GuildSystem.mIsNeedTips.
            if (ObjGuildTips.activeInHierarchy != GameApp.GuildSystem.mIsNeedTips)
            {
                ObjGuildTips.SetActive(GameApp.GuildSystem.mIsNeedTips);
            }



            // The sign-in rows apply only to the self-run Android and iOS channels and PC, and
            // only while CloseGp is false. Every other channel has the GPGS and GameCenter widgets
            // hidden.
            if ((CommonSettings.ServerType == EChannelType.Self_Android || 
                CommonSettings.ServerType == EChannelType.Self_Ios || 
                CommonSettings.ServerType == EChannelType.PC)
                && CommonSettings.CloseGp == false)
            {
                // Of the three sign-in buttons, GPGS is the only one this method switches on. The
                // GameCenter and Steam buttons are only ever hidden here.
                if (ThridManager.Ins.GPIsLogin)
                {
                    ButtonGPGSSignIn.gameObject.SetActive(false);
                    ObjGPGSSigned.SetActive(true);
                }
                else
                {
                    ButtonGPGSSignIn.gameObject.SetActive(true);
                    ObjGPGSSigned.SetActive(false);
                }


                if (ThridManager.Ins.GCIsLogin)
                {
                    buttonGameCenterSignIn.gameObject.SetActive(false);
                    objGameCenterSigned.SetActive(true);
                }

                // A saved LoginST of 1 hides the Steam sign-in button.
                if (LocalSaved.Instance.LoginST == 1)
                {
                    buttonSteamSignIn.gameObject.SetActive(false);
                }
            }
            else
            {
                ButtonGPGSSignIn.gameObject.SetActive(false);
                ObjGPGSSigned.SetActive(false);
                buttonGameCenterSignIn.gameObject.SetActive(false);
                objGameCenterSigned.SetActive(false);
            }
            
            // The free-summon tip shows when any of the three summon key currencies is above zero.
            bool bCouldFreeHeroSummon = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1) > 0 || GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2) > 0 || GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3) > 0;
            ObjHeroSummonFreeTips.SetActive(bCouldFreeHeroSummon);

            // The banner shows only while the activity info has at least one notice. With none,
            // the banner is hidden and the table repositioned once.
            if(GameApp.ActivitiesSystem.ActivityInfo != null && GameApp.ActivitiesSystem.ActivityInfo.Data.Count > 0)
            {
                if (!TextureEvent.gameObject.activeInHierarchy)
                {
                    TextureEvent.gameObject.SetActive(true);
                    EventTable.Reposition();
                }
                
                // The countdown runs only while the banner is shown, so time spent without
                // activity data does not count toward a rotation.
                mEventChangeTime -= elapsed;
                
                ////获取活动公告数量
                int noticeCount = GameApp.ActivitiesSystem.ActivityInfo != null ? GameApp.ActivitiesSystem.ActivityInfo.Data.Count : 0;
                
                // The timer is reset to five seconds before the index advances, so each entry
                // stays up for five seconds.
                if (mEventChangeTime <= 0)
                {
                    mEventChangeTime = 5;
                    mEventCurrentShow++;

                    // The notices come first, then the enabled welfare offers; past the last
                    // offer the index wraps to the first notice. If the counts drop between
                    // rotations, the index still lands back in range, because it is checked after
                    // the increment.
                    if (mEventCurrentShow >= noticeCount + WelfareManager.Ins.mWelfareEnableList.Count)
                    {
                        mEventCurrentShow = 0;
                    }

                    // Indices past the notices select welfare offers. With 2 notices and 3 offers,
                    // index 3 shows offer 3 − 2 = 1.
                    if (mEventCurrentShow >= noticeCount)
                    {
                        mNotice = null;
                        mWelfareTips = WelfareManager.Ins.mWelfareEnableList[mEventCurrentShow - noticeCount];
                        // The offer image is loaded through WelfareManager and assigned when the
                        // callback delivers the texture, so the old picture can stay visible
                        // briefly.
                        WelfareManager.Ins.LoadImage(mWelfareTips.SmallImage, (texure) =>
                            {
                                TextureEvent.mainTexture = texure;
                            }
                        );
                        // Welfare types 1 and 4 have no countdown, so the time label is hidden for
                        // them.
                        if (mWelfareTips.WelfareType == 1 || mWelfareTips.WelfareType == 4)
                        {
                            EventTimeLeft.gameObject.SetActive(false);
                        }
                        else
                        {
                            EventTimeLeft.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        mNotice = GameApp.ActivitiesSystem.ActivityInfo.Data[mEventCurrentShow];
                        mWelfareTips = null;
                        TextureEvent.mainTexture = mNotice.TextureSmall;
                        // If the small texture is not loaded yet, a callback is left on the notice
                        // to assign it when loading finishes.
                        if (mNotice.TextureSmall == null)
                        {
                            mNotice.ActionLoadSmall = () =>
                            {
                                TextureEvent.mainTexture = mNotice.TextureSmall;
                            };
                        }
                        // For notices, the countdown label is shown only when CountdownVisible is
                        // 1.
                        EventTimeLeft.gameObject.SetActive(mNotice.CountdownVisible == 1);
                    }
                }

                // During the last half second before a rotation, the light object is shown and its
                // "EventOut" animation is played on each call.
                if (mEventChangeTime < 0.5f)
                {
                    Light.gameObject.SetActive(true);
                    Light.GetComponent<Animation>().Play("EventOut");
                }

                // A notice counts down to its EndTime; once that moment has passed the label is
                // emptied rather than showing a negative time.
                if (mNotice != null && mNotice.CountdownVisible == 1)
                {
                        if (mNotice.EndTime - GameApp.GameSystemTime < 0)
                        {
                            EventTimeLeft.text = string.Empty;
                        }
                        else
                        {
                            EventTimeLeft.text = GameWorld.GetTimeString(mNotice.EndTime - GameApp.GameSystemTime);
                        }
                }
                else if(mWelfareTips != null && mWelfareTips.WelfareType != 1 && mWelfareTips.WelfareType != 4)
                {
                    // Offer types 2 and 3 count down to the offer's EndTs, and type 5 counts down
                    // to WelfareManager's refresh time.
                    if (mWelfareTips.WelfareType == 2 || mWelfareTips.WelfareType == 3)
                    {
                        EventTimeLeft.text = GameWorld.GetTimeString(mWelfareTips.EndTs - GameApp.GameSystemTime);
                    }
                    else if (mWelfareTips.WelfareType == 5)
                    {
                        EventTimeLeft.text = GameWorld.GetTimeString(WelfareManager.Ins.m_w_5_refresh_time - GameApp.GameSystemTime);
                    }
                }
            }
            else
            {
                if (TextureEvent.gameObject.activeInHierarchy)
                {
                    TextureEvent.gameObject.SetActive(false);
                    EventTable.Reposition();
                }
            }
            
            // The resource bars are refreshed on every PresentData as well.
            UpdateData();
            freeCrystalButton.gameObject.SetActive(!NGController.mIsNGing && GameWorld.CouldGetFreeCrystal());

            UpdateLoginStatus();
            // The Kakao war log badge is kept visible only while there are new friend war log
            // mails.
            if (CommonSettings.IsKakaoChannel)
            {
                NewKaKaoWarLog.gameObject.SetActive(GameApp.MailSystem.mFriendWarLogNewMails > 0);
                NewKaKaoWarLog.text = GameApp.MailSystem.mFriendWarLogNewMails.ToString();
            }
        }
    }

    /// <summary>
    /// Pushes the player town's currencies, stock bars and experience into the widgets, animated
    /// through NumberTrance when a helper exists. Nothing happens while PlayerTown is null.
    /// </summary>
    public void UpdateData()
    {
        if (GameApp.GameWorld.PlayerTown != null)
        {
            Town Town = GameApp.GameWorld.PlayerTown;

            #region 金币、钻石、水晶
            // Each value follows the same pattern: the helper when present, otherwise the label
            // text written directly.
            if (nt_crystal == null)
            {
                CrystalValue.text = Town.CrystalNumber.ToString();
            }
            else
            {
                nt_crystal.SetLabel(Town.CrystalNumber);
            }

            if (nt_blood == null)
            {
                BloodValue.text = Town.Blood1.ToString();
            }
            else
            {
                nt_blood.SetLabel(Town.Blood1);
            }

            if (nt_whiteIronMineral == null)
            {
                LabelWhiteIronMineral.text = GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral).ToString();
            }
            else
            {
                nt_whiteIronMineral.SetLabel(GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral));
            }
            #endregion

            if (nt_meat == null)
            {
                // The slider takes stock over capacity, for example 1500 meat of 3000 gives 0.5.
                MeatSlider.value = (float)(Town.MeatStockTotal) / (float)Town.MeatMax;
                MeatValue.text = Town.MeatStockTotal.ToString();
            }
            else
            {
                nt_meat.SetLabel(Town.MeatStockTotal);
                nt_meat.SetSlider((float)(Town.MeatStockTotal) / (float)Town.MeatMax);
            }

            if (nt_gold == null)
            {
                GoldSlider.value = (float)(Town.GoldStockTotal) / (float)Town.GoldMax;
                GoldValue.text = Town.GoldStockTotal.ToString();
            }
            else
            {
                nt_gold.SetSlider((float)(Town.GoldStockTotal) / (float)Town.GoldMax);
                nt_gold.SetLabel(Town.GoldStockTotal);
            }

            if (nt_exp == null)
            {
                // The experience fill is experience over the amount needed at the current level;
                // 200 of 800 gives 0.25.
                ExpSlider.value = (float)(Town.ExpNumber) / (float)GameWorld.GetExpMaxByLevelUp(Town.PlayerLevel);
                ExpValue.text = Town.ExpNumber.ToString();
            }
            else
            {
                nt_exp.SetSlider((float)(Town.ExpNumber) / (float)GameWorld.GetExpMaxByLevelUp(Town.PlayerLevel));
                nt_exp.SetLabel(Town.ExpNumber);
            }
        }
    }

    /// <summary>
    /// Called when the screen hides. It reports the close to GameGui, closes the guild invitation
    /// and cancels any pending recommendation.
    /// </summary>
    public override void BeforeHidden()
    {
        isFristIn = false;
        GameApp.GameGui.ClosedUI(this.gameObject);
        if(null != guildJoinInvitation)
        {
            guildJoinInvitation.gameObject.SetActive(false); 
        }
        // Stopping by name works because the coroutine was started by name in CheckGuildRecommend.
        StopCoroutine("GuildRecommendProcess");
    }

    /// <summary>
    /// Handles the back action. The WXHZ and DTYX Android channels call YiJieController.exit, and
    /// every other channel opens the two-button window with Type 1. Returning true reports the
    /// action as handled.
    /// </summary>
    public override bool ReturnBack()
    {
        if(CommonSettings.ServerType == EChannelType.WXHZ_Android|| CommonSettings.ServerType == EChannelType.DTYX_Android)
        {
            YiJieController.exit();
        }
        else
        {
            XTable tableParam = new XTable();
            tableParam["Type"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, tableParam);
        }

        return true;
    }

    /// <summary>
    /// The coroutine is stopped before being started, so at most one recommendation timer is
    /// pending and each call restarts the 30-second wait.
    /// </summary>
    public void CheckGuildRecommend()
    {
        if(CouldShowGuildRecommend())
        {
            StopCoroutine("GuildRecommendProcess");
            StartCoroutine("GuildRecommendProcess");
        }
    }

    /// <summary>
    /// Cancels the pending recommendation and hides any invitation already on screen.
    /// </summary>
    public void StopGuildRecommend()
    {
        StopCoroutine("GuildRecommendProcess");
        if (null != guildJoinInvitation)
        {
            guildJoinInvitation.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On the Kakao channel, the guest bind button is shown only while the account is a guest.
    /// </summary>
    public void UpdateLoginStatus()
    {
        if (CommonSettings.IsKakaoChannel)
        {
            if(null != KakaoGuest)
            {
                KakaoGuest.gameObject.SetActive(GameApp.AccountSystem.IsGuest);
            }
        }
    }

    /// <summary>
    /// All must hold: the palace is high enough for the guild icon, recommending is allowed, the
    /// player has refused at most ten times, the player is viewing their own town and that town has
    /// no guild. After an eleventh refusal the count is 11 and no more prompts appear.
    /// </summary>
    private bool CouldShowGuildRecommend()
    {
        return GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.GuildIcon) 
            && GameApp.CouldRecommendGuild 
            && GameApp.RefuseGuildRecommendCount <= 10
            && GameApp.GameWorld.IsPlayersTown
            && GameApp.GameWorld.CurrentTown.GuildId == 0;
    }
    /// <summary>
    /// The conditions are checked again after the 30-second wait, because they may have changed
    /// during it.
    /// </summary>
    IEnumerator GuildRecommendProcess()
    {
        yield return new WaitForSeconds(30);
        if(CouldShowGuildRecommend())
        {
            GameApp.GuildSystem.GetRecommendGuilds(OnGetRecommendGuilds);
        }
    }

    /// <summary>
    /// The conditions are checked a third time, since the request completes later. An empty or null
    /// list shows nothing and leaves recommending allowed.
    /// </summary>
    void OnGetRecommendGuilds(List<GuildBase> lst)
    {
        if(null == lst || lst.Count == 0 || !CouldShowGuildRecommend())
        {
            return;
        }
        // Cleared before the invitation is shown, so a single recommendation is offered until
        // something sets the flag again.
        GameApp.CouldRecommendGuild = false;

        if(null == guildJoinInvitation)
        {
            return;
        }
        guildJoinInvitation.gameObject.SetActive(true);

        guildJoinInvitation.guildId = lst[0].GuildId;
        // The invitation text uses a randomly numbered localization key, with the first guild's
        // name formatted into it.
        string strContent = "GuildInventionPOP_Content" + NGUITools.RandomRange(1, 4);
        string content = System.String.Format(Localization.Get(strContent), lst[0].Name);
        SetUILabelContent(guildJoinInvitation.descLabel, content);
    }

    /// <summary>
    /// The search cost is derived from the palace level. With enough gold the search starts at
    /// once; otherwise the use-crystal window opens with SureSearchTarget as its follow-up action.
    /// </summary>
    private void OnclickSearchTarget()
    {
        int gold = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, gold))
        {
            SureSearchTarget();
        }
        else
        {
            XTable tableParam = new XTable();
            tableParam["Type"] = (int)EUseDoubleType.Gold;
            tableParam["Gold"] = gold;
            tableParam["Action"] = 1;
            tableParam["TemplateId"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, tableParam, SureSearchTarget);
        }
    }

    /// <summary>
    /// Opens the PvP curtain for the typed player id.
    /// </summary>
    private void SureSearchTarget()
    {
        int playerId = 0;
        // Empty or non-numeric input fails the parse and nothing opens.
        if (int.TryParse(InputSearchTarget.value, out playerId))
        {
            XTable tableParam = new XTable();
            tableParam["BattleType"] = (int)EBattleType.Pvp;
            tableParam["PlayerId"] = playerId;     
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, tableParam);
        }
    }

	/// <summary>
	/// Sends the raw text of the command field to the server under message number 1020.
	/// </summary>
	private void OnClickGMCommand()
	{
        GameApp.SendToServer(new SprotoType.GmDebug.request() { args = InputGMCommand.value}, 1020);
	}

	/// <summary>
	/// A known package key sets the gift package; any other key shows the NoMoreGold tip.
	/// </summary>
	private void OnclickPayPackage()
	{
		if (PayTemplate.PackageList.ContainsKey (InputPayPackage.value)) {
			GameApp.ActivitiesSystem.SetGiftPackage (InputPayPackage.value);
		} else {
			GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
		}
	}

    /// <summary>
    /// The baseline is moved to the current rank in both branches, so a drop is recorded silently
    /// and a later climb back opens the tip again. For example ranks 3, then 4 open MedalGradeTips;
    /// 4, then 3 open nothing.
    /// </summary>
    private void CheckMedalDanLevelChange()
    {
        MedalDanCurrentLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
        if (MedalDanCurrentLevel > MedalDanBeforeLevel)
        {
            MedalDanBeforeLevel = MedalDanCurrentLevel;
            GameApp.GameGui.OpenUI(EUiPanel.MedalGradeTips);
        }
        else
        {
            MedalDanBeforeLevel = MedalDanCurrentLevel;
        }
    }


    /// <summary>
    /// Shows the guild button once guild loading finishes. Assigning null removes every handler on
    /// ActionLoadingOver, not just this one.
    /// </summary>
    private void LoadingGuildOver()
    {
        ButtonGuild.gameObject.SetActive(true);
        GameApp.GuildSystem.ActionLoadingOver = null;
    }
    /// <summary>
    /// The PVE map is loaded first if it is missing, then the map curtain opens in PVE mode.
    /// </summary>
    private void OnClickBattle()
    {
        XTable tableParam = new XTable();
        if(GameApp.GuildSystem.PveLevelManager.Map==null)
        { 
            GameApp.GuildSystem.PveLevelManager.LoadPvelevelMap();
        }
        tableParam["BattleType"] = (int)EBattleType.Pve;
        GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, tableParam);
    }

    private void OnclickGuild()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Guild);
    }

    private void OnClickNpc()
    {
        GameApp.GameGui.OpenUI(EUiPanel.NpcTool);
    }


    /// <summary>
    /// The shop opens on the crystal tab; OnclickCrystal opens the same tab.
    /// </summary>
    private void OnclickShop()
    {
        XTable tableParam = new XTable();
        tableParam["ShopType"] = (int)EShopType.Crystal;
        GameApp.GameGui.OpenUI(EUiPanel.Shop, tableParam);
    }

    /// <summary>
    /// Opens the shop on the shield tab.
    /// </summary>
    private void OnclickShield()
    {
        XTable tableParam = new XTable();
        tableParam["ShopType"] = (int)EShopType.Shield;
        GameApp.GameGui.OpenUI(EUiPanel.Shop, tableParam);
    }

    private void OnClickSystemMail()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Mail);
    }

    // The build window opens on the buildings, or on the tab the guide points at.
    private void OnclickBuild()
    {
        XTable tableParam = new XTable();
        tableParam["BuildType"] = NGController.mIsNGing ? (int)GameApp.msInstance.GetNGController().mBuildType : (int)EBuildType.Building;
        GameApp.GameGui.OpenUI(EUiPanel.Build, tableParam);
    }

    private void OnClickBuilder()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Builder);
    }

    /// <summary>
    /// Opens the rank panel on the player list, RankController.PLAYERS.
    /// </summary>
    private void OnClickRank()
    {
        XTable tableParam = new XTable();
        tableParam["Type"] = RankController.PLAYERS;
        GameApp.GameGui.OpenUI(EUiPanel.Rank, tableParam);
    }

    private void OnclickCrystal()
    {
        XTable tableParam = new XTable();
        tableParam["ShopType"] = (int)EShopType.Crystal;
        GameApp.GameGui.OpenUI(EUiPanel.Shop, tableParam);
    }



    /// <summary>
    /// Gold and meat buttons both open the shop on the resource tab.
    /// </summary>
    private void OnclickGoldAdd()
    {
        Debug.Log("OnclickGoldAdd");
        XTable tableParam = new XTable();
        tableParam["ShopType"] = (int)EShopType.Resource;
        GameApp.GameGui.OpenUI(EUiPanel.Shop, tableParam);
    }

    private void OnclickMeatAdd()
    {
        XTable tableParam = new XTable();
        tableParam["ShopType"] = (int)EShopType.Resource;
        GameApp.GameGui.OpenUI(EUiPanel.Shop, tableParam);
    }

    /// <summary>
    /// The first barracks in the list is selected before the battle preparation opens in Train
    /// mode. With no barracks nothing happens.
    /// </summary>
    private void OnclickTrainNumber()
    {
        if (GameApp.GameWorld.PlayerTown.Barracks.Count > 0)
        {
            Barracks barrack = GameApp.GameWorld.PlayerTown.Barracks[0];
            GameApp.GameGui.SetCholiseFacilityActive(barrack);

            GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train);
        }
    }

    /// <summary>
    /// Opens a Wod curtain with the Test flag set to 1.
    /// </summary>
    private void OnclickTest()
    {
        XTable tableParam = new XTable();
        tableParam["BattleType"] = (int)EBattleType.Wod;
        tableParam["Test"] = 1;     
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, tableParam);
    }

    private void OnclickTest2()//打包用 回到loding界面
    {
        // The menu and dynamic panel are closed before the start scene loads.
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseDynamicPanel();
      

        // Chat's open state is recorded so it can be reopened after the scene finishes.
        bool openChat = false;
        if (GameApp.GameGui.GetUI(EUiPanel.Chat).gameObject.activeInHierarchy == true)
        {
            openChat = true;
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
        }

        GameApp.StopMusic();
        StartScene startScene = StartScene.LoadScene(true);
        // When the start scene finishes playing, the menu, dynamic panel and, if it was open, Chat
        // are reopened, and the home music loops again.
        startScene.mActionPlayOver = () =>
        {
            Debug.Log("Over!!!");
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenDynamicPanel();
            if (openChat)
            {
                GameApp.GameGui.OpenUI(EUiPanel.Chat);
            }
            GameApp.PlayMusic("Music_Home",true);
        };
    }
    
    /// <summary>
    /// Asks HeroSystem for summon animation info; no panel is opened here.
    /// </summary>
    private void OnclickHeroSummon()
    {
        GameApp.HeroSystem.QuerySummonAnimationInfo();
    }

    /// <summary>
    /// The guild map is loaded first if it is missing, then the map curtain opens in guild battle
    /// mode.
    /// </summary>
    private void OnclickInGuildBattle()
    {
        if (GameApp.GuildSystem.UnionActivityControl.Map==null)
        {
            GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
        }
        XTable tableParam = new XTable();
        tableParam["BattleType"] = (int)EBattleType.Guild;
        GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, tableParam);
    }

    private void OnclickEventPay()
    {
        GameApp.GameGui.OpenUI(EUiPanel.EventPay);
    }

    private void OnclickEvent()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Event);
    }

    private void OnclickWelfareSC()
    {
        GameApp.GameGui.OpenUI(EUiPanel.FirstPay);
    }

    /// <summary>
    /// Only widgets that are currently active are touched, so this can switch them off but does not
    /// show a hidden one.
    /// </summary>
    private void SetVipActive(bool symbol)
    {
        if (VipLabel.gameObject.activeSelf == true)
        {
            VipLabel.gameObject.SetActive(symbol);
        }
        if (VipIcon.gameObject.activeSelf == true)
        {
            VipIcon.gameObject.SetActive(symbol);
        }
    }

    private void OnclickBattlePrepare()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BattlePrepare);
    }

    /// <summary>
    /// The free crystal availability is checked again at click time before ad 1 plays.
    /// </summary>
    private void OnClickGetFreeCrystalButton()
    {
        if (GameWorld.CouldGetFreeCrystal())
        {
            GameWorld.PlayAd(1);
        }
    }

    /// <summary>
    /// The achievement panel gets the badge state as "1" or "0" and the palace level as two digits,
    /// so 7 becomes "07" and 12 stays "12".
    /// </summary>
    private void OnclickAchievement()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Tips", AchievementNew.activeInHierarchy ? "1" : "0");
        dict.Add("PalaceLevel",GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
        GameApp.GameGui.OpenUI(EUiPanel.Achievement, null, dict);
    }

    /// <summary>
    /// Captures the screen and uploads it through FBController. A null capture is logged and not
    /// uploaded.
    /// </summary>
    public void OnclickShot()
    {
        Debug.Log("OnclickShot");
        GameApp.msInstance.CaptureScreen((data) => {
            if (data == null)
            {
                Debug.LogError("Capture screen image is null.");
                return;
            }

          // The file name includes Time.time, for example "ScreenShoot12.5.png" at 12.5 seconds.
          FBController.UploadImage(data, "ScreenShoot" + Time.time + ".png");
        });
    }


    /// <summary>
    /// The menu and Chat are closed before the formation panel opens.
    /// </summary>
    private void OnclickFormation()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.Chat);
        GameApp.GameGui.OpenUI(EUiPanel.Formation);
    }
    /// <summary>
    /// Binds the account to GPGS and reports the result code in a one-button window: 0 gives
    /// Bind_Tip_1, −1 Bind_Tip_6, −2 Bind_Tip_3, −3 Bind_Tip_7 and −4 Bind_Tip_8.
    /// </summary>
    private void OnclickGPGSSignIn()
    {
        GameApp.AccountSystem.BindGooglePlay(code => {
            XTable tableParam = new XTable();
            // On success the sign-in widgets are updated at once from GPIsLogin, rather than
            // waiting for the next PresentData.
            if (code == 0)//ok
            {
                tableParam["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
                if (ThridManager.Ins.GPIsLogin)
                {
                    ButtonGPGSSignIn.gameObject.SetActive(false);
                    ObjGPGSSigned.SetActive(true);
                }
                else
                {
                    ButtonGPGSSignIn.gameObject.SetActive(true);
                    ObjGPGSSigned.SetActive(false);
                }
            }
            else if (code == -1)
            {
                tableParam["Msg"] = "Bind_Tip_6";
            }
            else if (code == -2)
            {
                tableParam["Msg"] = "Bind_Tip_3";
            }
            else if (code == -3)
            {
                tableParam["Msg"] = "Bind_Tip_7";
            }
            else if (code == -4)
            {
                tableParam["Msg"] = "Bind_Tip_8";
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
        });
    }

    /// <summary>
    /// Shows achievements when signed in; otherwise starts the GPGS sign-in instead.
    /// </summary>
    private void OnclickGPGSAchi()
    {
        if (ThridManager.Ins.GPIsLogin)
        {
            GPGSController.ShowAchievementTotal();
        }
        else
        {
            OnclickGPGSSignIn();
        }

    }

    /// <summary>
    /// Shows the leaderboard when signed in; otherwise starts the GPGS sign-in instead.
    /// </summary>
    private void OnclickGPGSRank()
    {
        if (ThridManager.Ins.GPIsLogin)
        {
            GPGSController.ShowLeaderboardOne();
        }
        else
        {
            OnclickGPGSSignIn();
        }

    }

    /// <summary>
    /// Same result codes and messages as the GPGS bind. On success it switches to the signed-in
    /// marker when GCIsLogin is set.
    /// </summary>
    private void OnClickGameCenterSignIn()
    {
        GameApp.AccountSystem.BindGameCenter(code => {
            XTable tableParam = new XTable();
            if (code == 0)//ok
            {
                tableParam["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
                if (ThridManager.Ins.GCIsLogin)
                {
                    buttonGameCenterSignIn.gameObject.SetActive(false);
                    objGameCenterSigned.SetActive(true);
                }
            }
            else if (code == -1)
            {
                tableParam["Msg"] = "Bind_Tip_6";
            }
            else if (code == -2)
            {
                tableParam["Msg"] = "Bind_Tip_3";
            }
            else if (code == -3)
            {
                tableParam["Msg"] = "Bind_Tip_7";
            }
            else if (code == -4)
            {
                tableParam["Msg"] = "Bind_Tip_8";
            }

            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
        });
    }

    /// <summary>
    /// When signed in to GameCenter, it calls the same GPGSController achievement view as the GPGS
    /// button; otherwise it starts the GameCenter bind.
    /// </summary>
    private void OnClickGameCenterAchivement()
    {
        if (ThridManager.Ins.GCIsLogin)
        {
            GPGSController.ShowAchievementTotal();
        }
        else
        {
            OnClickGameCenterSignIn();
        }
    }

    /// <summary>
    /// When signed in to GameCenter, it calls GPGSController.ShowLeaderboardOne; otherwise it
    /// starts the GameCenter bind.
    /// </summary>
    private void OnClickGameCenterRank()
    {
        if (ThridManager.Ins.GCIsLogin)
        {
            GPGSController.ShowLeaderboardOne();
        }
        else
        {
            OnClickGameCenterSignIn();
        }
    }


    /// <summary>
    /// Same result codes and messages as the other binds. The Steam button itself is hidden by
    /// PresentData once LoginST is 1.
    /// </summary>
    private void OnclickSteamSignIn()
    {
        GameApp.AccountSystem.BindST(code =>
        {
            XTable tableParam = new XTable();
            if (code == 0)//ok
            {
                tableParam["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
            }
            else if (code == -1)
            {
                tableParam["Msg"] = "Bind_Tip_6";
            }
            else if (code == -2)
            {
                tableParam["Msg"] = "Bind_Tip_3";
            }
            else if (code == -3)
            {
                tableParam["Msg"] = "Bind_Tip_7";
            }
            else if (code == -4)
            {
                tableParam["Msg"] = "Bind_Tip_8";
            }

            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableParam);
        });
    }

    /// <summary>
    /// Accepting hides the invitation, blocks further recommendations, joins the recommended guild
    /// and reports a Join result under message number 533.
    /// </summary>
    void OnClickGuildJoinInviteConfirmButton()
    {
        if(null != guildJoinInvitation)
        {
            guildJoinInvitation.gameObject.SetActive(false); 
        }
        GameApp.CouldRecommendGuild = false;
        GameApp.GuildSystem.JoinGuild(guildJoinInvitation.guildId, null);
        GameApp.SendToServer(new SprotoType.GuildRecommendResult.request { rtype = (long)ERecommendFinishType.Join }, 533);
    }
    /// <summary>
    /// Declining blocks recommendations and adds one to the refusal count that
    /// CouldShowGuildRecommend caps at 10. It then reports a Reject result under message number
    /// 533.
    /// </summary>
    void OnClickGuildJoinInviteCancelButton()
    {
        if (null != guildJoinInvitation)
        {
            guildJoinInvitation.gameObject.SetActive(false);
        }

        GameApp.CouldRecommendGuild = false;
        ++GameApp.RefuseGuildRecommendCount;
        GameApp.SendToServer(new SprotoType.GuildRecommendResult.request { rtype = (long)ERecommendFinishType.Reject }, 533);
    }

    /// <summary>
    /// Starts binding the account to the "Kakao" channel.
    /// </summary>
    private void OnClickKakaoGuest()
    {
        GameApp.AccountSystem.BindChannel("Kakao");
    }

    private void OnClickKakaoFriend()
    {
    }

    /// <summary>
    /// Puts the given texture on the face icon.
    /// </summary>
    private void SetKakaoIcon(Texture2D texture)
    {
        FaceIcon.mainTexture = texture;
    }

    /// <summary>
    /// The formation button is shown only when FormationSystem reports slot 0 unlocked.
    /// </summary>
    public void CheckButtonShow()
    {
        FormationButton.gameObject.SetActive(GameApp.FormationSystem.IsUnlocked(0));
    }
}
