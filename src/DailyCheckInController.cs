/*
 * Drives the monthly sign-in panel and its VIP daily bonus. SignSystem holds the progress
 * ProcessID, the countdown and SignInfoDic, keyed from 1. ProcessID is used directly during the
 * first cycle and wrapped by SignDays after that. OnClickGet grants the day's reward locally,
 * sends DailySign with a checksum, and updates the icon states and ProcessID, rebuilding the table
 * through InitSignInfo at cycle edges. It then redraws through UpdateAllShowInfo.
 * InitShowRewardInfo must run first, because it creates the reward items that UpdateAllShowInfo
 * only refreshes. BeforeShow and PresentData toggle the claim button from the countdown and keep
 * the VIP node current.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SprotoType;
public class DailyCheckInController : GuiController
{
    public UIButton ButtonGet;
    public UITable TableAward;
    public DailyRewardInfo GuildRewardTemplate;
    public UILabel TimeCountDown;
    public UISprite ShowPicture;
    public UILocalize DayInfo;
    public UILocalize LocalizeInfo;
    public GameObject TimeSlider;
    /// <summary>
    /// Latch that lets PresentData show the button only once after CanSign turns true. It is reset
    /// on each show.
    /// </summary>
    public bool DoOnce = false;
    public UISprite RightBoardColor;

    /// <summary>
    /// Hidden whenever ProcessID selects no right-board data.
    /// </summary>
    public List<GameObject> NeedHideObj = new List<GameObject>();
    /// <summary>
    /// Reward items cloned from GuildRewardTemplate. Item i shows SignInfoDic key i + 1.
    /// </summary>
    public List<DailyRewardInfo> DailyRewardInfoList = new List<DailyRewardInfo>();
    
    public GameObject UnacivityVipNode;
    public GameObject AcivityedVipNode;
    public UIButton ActivityVipButton;
    public UISprite VipRewardType;
    public UILabel VipRewardValue;
    public UILocalize VipLevel;


    public void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
        ActivityVipButton.onClick.Add(new EventDelegate(OnClickActiveVip));
    }

    public override void BeforeShow()
    {
        DoOnce = false;
        GameApp.GameGui.OpenedUI(gameObject);
        // A countdown of exactly zero still counts as waiting here, while OnClickGet treats a
        // truncated zero as ready.
        if (GameApp.SignSystem.CountDownTime >= 0)
        {
            GameApp.SignSystem.CanSign = false;
            ButtonGet.gameObject.SetActive(false);
            if (GameApp.SignSystem.StopCountDown == false)
            {
                TimeSlider.SetActive(true);
            }
            else
            {
                TimeSlider.SetActive(false);
            }
        }
        else
        {
            GameApp.SignSystem.CanSign = true;
            ButtonGet.gameObject.SetActive(true);
            TimeSlider.SetActive(false);
        }
        RefreshVipCheckIn();
    }

    void RefreshVipCheckIn()
    {
        int activeTimeLeft = GameApp.GameWorld.PlayerTown.ActiveTimeLeft;

        // Any remaining active time switches to the activated VIP node. The reward text is filled
        // only for VIP level 1 or above; otherwise it keeps earlier text.
        bool bIsActived = activeTimeLeft > 0;
        
        UnacivityVipNode.SetActive(!bIsActived);
        AcivityedVipNode.SetActive(bIsActived);

        if(bIsActived)
        {
            int vipLevel = GameApp.GameWorld.PlayerTown.VIPLevel;
            if (vipLevel >= 1)
            {
                double rewardValue = (double)GameApp.InvokeFunction(EClientConfig_FuncName.VIPDailyRewards.ToString(), vipLevel);
                // The configured value is truncated, so 12.7 shows as 12.
                VipRewardValue.text = ((int)rewardValue).ToString();
                VipLevel.SetKey("VIP_DailyRewardVIPMessage", vipLevel.ToString());
            }
        }
    }
    public override void PresentData(float elapsed)
    {

        TimeCountDown.text = GameWorld.GetTimeString((int)GameApp.SignSystem.CountDownTime, false);
        // CanSign is set elsewhere when the wait ends. DoOnce stops this from reactivating the
        // button and hiding the slider every frame.
        if (GameApp.SignSystem.CanSign && !DoOnce)
        {
            ButtonGet.gameObject.SetActive(true);
            TimeSlider.SetActive(false);
            DoOnce = true;
        }
        // Runs every frame, so the VIP config function is called each frame while active time
        // remains.
        RefreshVipCheckIn();

    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.DailyCheckIn);
        return true;
    }

    public void OnClickGet()
    {
        // The cast truncates, so 0.6 seconds left counts as 0 and the claim goes ahead.
        if ((int)GameApp.SignSystem.CountDownTime <= 0)
        {
            // During the first cycle, ProcessID is itself the key into SignInfoDic.
            if (GameApp.SignSystem.ProcessID <= SignSystem.SignDays)
            {
                // Types above 10000 go to the item system; lower types are currencies.
                if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType > 10000)
                {
                    GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].NumberOrHeroTID, true);
                }
                else
                {
                    GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].NumberOrHeroTID, true, "daily_30");
                }
                
                // Sent after the local grant, so the checksum includes the new totals.
                GameApp.SendToServer(new DailySign.request()
                {
                    checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
                }, 304);
                ButtonGet.gameObject.SetActive(false);
                TimeSlider.SetActive(true);

                // The claimed day becomes Geted and the next day GetAble, unless the claimed day
                // is the last. The countdown restarts and ProcessID advances.
                if (GameApp.SignSystem.ProcessID >= 1 && GameApp.SignSystem.ProcessID <= SignSystem.SignDays)
                {
                    GameApp.SignSystem.CountDownTime = GameApp.SignSystem.NextSignTime;
                    GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID].State = IconState.Geted;
                    if (GameApp.SignSystem.ProcessID != SignSystem.SignDays)
                    {
                        GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID + 1].State = IconState.GetAble;
                    }
                    GameApp.SignSystem.ProcessID++;
                }
                // When the increment has just reached 31, the table is rebuilt by InitSignInfo
                // with 30.
                if (GameApp.SignSystem.ProcessID == 31)
                {
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID - 1, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                UpdateAllShowInfo();
            }
            else
            {
                // Later cycles wrap by SignDays. With SignDays of 30, ProcessID 45 uses key 15,
                // ProcessID 31 uses key 1, and ProcessID 60 leaves remainder 0, which maps to key
                // SignDays.
                if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 0)
                {
                    if (GameApp.SignSystem.SignInfoDic[SignSystem.SignDays].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[SignSystem.SignDays].ResourceType, GameApp.SignSystem.SignInfoDic[SignSystem.SignDays].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[SignSystem.SignDays].ResourceType, GameApp.SignSystem.SignInfoDic[SignSystem.SignDays].NumberOrHeroTID, true, "daily_30");
                    }
                }
                else if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 1)
                {
                    if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[1].ResourceType, GameApp.SignSystem.SignInfoDic[1].NumberOrHeroTID, true, "daily_30");
                    }
                    // A remainder of 1 rebuilds the table after the grant, so the Geted and
                    // GetAble states below land on the fresh table.
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID - 1, GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                else
                {
                    if (GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].ResourceType > 10000)
                    {
                        GameApp.ItemSystem.AddItem(GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].NumberOrHeroTID, true);
                    }
                    else
                    {
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].ResourceType, GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].NumberOrHeroTID, true, "daily_30");
                    }
                }
                GameApp.SendToServer(new DailySign.request()
                {
                    checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
                }, 304);
                ButtonGet.gameObject.SetActive(false);
                TimeSlider.SetActive(true);

                // For day 30 (% 30 == 0) this is false, so states are not updated here and the
                // countdown is reset in the block below.
                if (GameApp.SignSystem.ProcessID % SignSystem.SignDays >= 1 && GameApp.SignSystem.ProcessID % SignSystem.SignDays <= SignSystem.SignDays)
                {
                    GameApp.SignSystem.CountDownTime = GameApp.SignSystem.NextSignTime;
                    GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays].State = IconState.Geted;
                    if (GameApp.SignSystem.ProcessID % SignSystem.SignDays != SignSystem.SignDays)
                    {
                        GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays + 1].State = IconState.GetAble;
                    }
                }
                if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 0)
                {
                    GameApp.SignSystem.CountDownTime = GameApp.SignSystem.NextSignTime;
                    // A cycle's last day rebuilds the table from the current ProcessID before it
                    // advances.
                    GameApp.SignSystem.InitSignInfo(GameApp.SignSystem.ProcessID , GameApp.GameSystemTime, GameApp.GameWorld.PlayerTown.PalaceLevel);
                }
                GameApp.SignSystem.ProcessID++;
                UpdateAllShowInfo();

            }

            // After either branch, the VIP bonus is added as Crystal whenever active time remains,
            // using the current VIP level.
            int activeTimeLeft = GameApp.GameWorld.PlayerTown.ActiveTimeLeft;

            bool bIsActived = activeTimeLeft > 0;
            if (bIsActived)
            {
                //Vip Check In
                double rewardValue = (double)GameApp.InvokeFunction(EClientConfig_FuncName.VIPDailyRewards.ToString(),GameApp.GameWorld.PlayerTown.VIPLevel);
                GameApp.ItemSystem.AddResource(ECurrencyType.Crystal, (int)rewardValue);
                
            }
        }
        else
        {
            // A claim made before the countdown ends only shows a tip.
            GameApp.SignSystem.Tips("CanNotSign");
        }
    }

    public void OnClickActiveVip()
    {
        GameApp.GameGui.OpenUI(EUiPanel.MonthCards);
    }

    /// <summary>
    /// Builds the right board and the reward items from scratch. It destroys the old items first,
    /// so calling it again does not stack duplicates.
    /// </summary>
    public void InitShowRewardInfo()
    {
        if (GameApp.SignSystem.ProcessID > SignSystem.SignDays)
        {
            if (GameApp.SignSystem.ProcessID % SignSystem.SignDays <= SignSystem.SignDays)
            {
                SignInfo NewInfo;

                // Uses the same key choice as OnClickGet: remainder 0 maps to SignDays and 1 to
                // key 1.
                if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 0)
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[SignSystem.SignDays];
                }
                else if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 1)
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[1];
                }
                else
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays];
                }

                // ImageAtlas holds a number, which is parsed to pick the atlas.
                ShowPicture.atlas = GameGui.GetAtlas(int.Parse(NewInfo.Template.ImageAtlas));
                ShowPicture.spriteName = NewInfo.Template.Image;

                DayInfo.SetKey(NewInfo.RightBoardInfoTitleKey, NewInfo.RightBoardInfoTitleParam);
                LocalizeInfo.SetKey(NewInfo.RightBoardInfoKey);
                // ColorInfo lists 0–255 channels separated by commas, so "255,128,0" gives (1,
                // 0.502, 0).
                string[] TempColor = NewInfo.ColorInfo.Split(',');
                RightBoardColor.color = new Color(float.Parse(TempColor[0]) / 255, float.Parse(TempColor[1]) / 255, float.Parse(TempColor[2]) / 255);

                for (int i = 0; i < DailyRewardInfoList.Count; i++)
                {
                    // Items are detached first because Destroy takes effect only at the end of the
                    // frame. Otherwise Reposition below would still lay out the dying items.
                    DailyRewardInfoList[i].transform.parent = null;
                    GameObject.Destroy(DailyRewardInfoList[i].gameObject);
                }
                DailyRewardInfoList.Clear();

                GuildRewardTemplate.gameObject.SetActive(false);

                // One clone per entry, read by keys 1 to Count. The template itself stays
                // inactive.
                for (int i = 1; i <= GameApp.SignSystem.SignInfoDic.Count; i++)
                {
                    DailyRewardInfo item = GameObject.Instantiate(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity) as DailyRewardInfo;
                    item.transform.parent = GuildRewardTemplate.transform.parent;
                    item.transform.localScale = GuildRewardTemplate.transform.localScale;

                    item.gameObject.SetActive(true);
                    item.UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i]);
                    DailyRewardInfoList.Add(item);
                }
                TableAward.Reposition();

                // Opens this panel automatically when a claim is ready and TownPalaceLevel is 2 or
                // more.
                if (GameApp.SignSystem.CountDownTime <= 0 && GameApp.SignSystem.CanSign
                    && GameApp.SignSystem.TownPalaceLevel >= 2)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn);
                }
            }
            else
            {
                for (int i = 0; i < NeedHideObj.Count; i++)
                {
                    NeedHideObj[i].SetActive(false);
                }
            }

        }
        else if (GameApp.SignSystem.ProcessID <= SignSystem.SignDays)
        {
            // During the first cycle the board shows the entry at ProcessID directly.
            SignInfo NewInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID];
            ShowPicture.atlas = GameGui.GetAtlas(int.Parse(NewInfo.Template.ImageAtlas));
            ShowPicture.spriteName = NewInfo.Template.Image;
            DayInfo.SetKey(NewInfo.RightBoardInfoTitleKey, NewInfo.RightBoardInfoTitleParam);
            LocalizeInfo.SetKey(NewInfo.RightBoardInfoKey);
            string[] TempColor = NewInfo.ColorInfo.Split(',');
            RightBoardColor.color = new Color(float.Parse(TempColor[0]) / 255, float.Parse(TempColor[1]) / 255, float.Parse(TempColor[2]) / 255);

            for (int i = 0; i < DailyRewardInfoList.Count; i++)
            {
                DailyRewardInfoList[i].transform.parent = null;
                GameObject.Destroy(DailyRewardInfoList[i].gameObject);
            }
            DailyRewardInfoList.Clear();

            GuildRewardTemplate.gameObject.SetActive(false);

            for (int i = 1; i <= GameApp.SignSystem.SignInfoDic.Count; i++)
            {
                DailyRewardInfo item = GameObject.Instantiate(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity) as DailyRewardInfo;
                item.transform.parent = GuildRewardTemplate.transform.parent;
                item.transform.localScale = GuildRewardTemplate.transform.localScale;

                item.gameObject.SetActive(true);
                item.UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i]);
                DailyRewardInfoList.Add(item);
            }
            TableAward.Reposition();

            if (GameApp.SignSystem.CountDownTime <= 0 && GameApp.SignSystem.CanSign
                && GameApp.SignSystem.TownPalaceLevel >= 2)
            {
                GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn);
            }
        }
        else
        {
            for (int i = 0; i < NeedHideObj.Count; i++)
            {
                NeedHideObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes the board and the existing items without recreating them. It needs at least
    /// SignInfoDic.Count items from InitShowRewardInfo.
    /// </summary>
    public void UpdateAllShowInfo()
    {

        if (GameApp.SignSystem.ProcessID > SignSystem.SignDays)
        {
            if (GameApp.SignSystem.ProcessID % SignSystem.SignDays <= SignSystem.SignDays)
            {
                SignInfo NewInfo;

                if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 0)
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[SignSystem.SignDays];
                }
                else if (GameApp.SignSystem.ProcessID % SignSystem.SignDays == 1)
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[1];
                }
                else
                {
                    NewInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID % SignSystem.SignDays];
                }

                ShowPicture.atlas = GameGui.GetAtlas(int.Parse(NewInfo.Template.ImageAtlas));
                ShowPicture.spriteName = NewInfo.Template.Image;
                DayInfo.SetKey(NewInfo.RightBoardInfoTitleKey, NewInfo.RightBoardInfoTitleParam);
                LocalizeInfo.SetKey(NewInfo.RightBoardInfoKey);

                string[] TempColor = NewInfo.ColorInfo.Split(',');
                RightBoardColor.color = new Color(float.Parse(TempColor[0]) / 255, float.Parse(TempColor[1]) / 255, float.Parse(TempColor[2]) / 255);

                // Item i takes key i + 1, since the list is 0-based and the dictionary starts at
                // 1.
                for (int i = 0; i < GameApp.SignSystem.SignInfoDic.Count; i++)
                {
                    DailyRewardInfoList[i].UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i + 1]);
                }
            }
            else
            {
                for (int i = 0; i < NeedHideObj.Count; i++)
                {
                    NeedHideObj[i].SetActive(false);
                }
            }

        }
        else if (GameApp.SignSystem.ProcessID <= SignSystem.SignDays)
        {
            SignInfo NewInfo = GameApp.SignSystem.SignInfoDic[GameApp.SignSystem.ProcessID];
            ShowPicture.atlas = GameGui.GetAtlas(int.Parse(NewInfo.Template.ImageAtlas));
            ShowPicture.spriteName = NewInfo.Template.Image;
            DayInfo.SetKey(NewInfo.RightBoardInfoTitleKey, NewInfo.RightBoardInfoTitleParam);
            LocalizeInfo.SetKey(NewInfo.RightBoardInfoKey);

            string[] TempColor = NewInfo.ColorInfo.Split(',');
            RightBoardColor.color = new Color(float.Parse(TempColor[0]) / 255, float.Parse(TempColor[1]) / 255, float.Parse(TempColor[2]) / 255);

            for (int i = 0; i < GameApp.SignSystem.SignInfoDic.Count; i++)
            {
                DailyRewardInfoList[i].UpdateShowInfo(GameApp.SignSystem.SignInfoDic[i + 1]);
            }

        }
        else
        {
            for (int i = 0; i < NeedHideObj.Count; i++)
            {
                NeedHideObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the same objects as the branches above that find no data to show.
    /// </summary>
    public void HideRightBoard()
    {
        for (int i = 0; i < NeedHideObj.Count; i++)
        {
            NeedHideObj[i].SetActive(false);
        }
    }
}
