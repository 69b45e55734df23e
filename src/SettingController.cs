/*
 * Drives the settings panel. Start wires each button, toggle and slider to its handler once.
 * BeforeShow reloads their state from LocalSaved, the GameApp systems and the player town every
 * time the panel opens, and BeforeHidden resets the hidden debug views. Most handlers write a
 * value to LocalSaved, persist it, and then push it to the system it affects, so LocalSaved is the
 * state shared between opening the panel and editing it. Two tap counters reveal hidden
 * server-address and replay views once PresentData sees ten taps. Gift codes are checked locally
 * before a claim request is sent, and account bind results come back through callbacks that open a
 * message window and refresh the bind buttons.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

public class SettingController : GuiController
{
    /// <summary>
    /// Taps on EnterChangeView since the panel was last shown or hidden; at 10 or more PresentData
    /// reveals View.
    /// </summary>
    public int                                      times;
    public UIButton                                 EnterChangeView;
    public UILabel                                  Info;
    public GameObject                               View;
    public UIButton                                 ClickOK;
    /// <summary>
    /// Taps on EnterReplayView, counted the same way; at 10 or more PresentData reveals ReplayView.
    /// </summary>
    public int										replayTimes;
    public UIButton									EnterReplayView;
    public UILabel									ReplayId;
    public GameObject								ReplayView;
    public	UIButton								ClickPlay;
    public 	UIButton								ButtonLanguage;
    public 	UISprite								SpriteLanguage;
    public 	UILocalize								LocalizeLanguage;
    public	GameObject								ObjLanguageRoot;
    public	UISlider								MusicSlider;
    public	UISlider								SoundSlider;
    public	UIButton								ButtonFBLogin;
    public	UIButton								ButtonFBLogout;
    public	UIButton								ButtonGPGSLogin;
    public	UIButton								ButtonGPGSLogout;
    public	UIButton								ButtonGameCenterLogin;
    public	UIButton								ButtonGameCenterLogout;
    public	UIButton								ButtonSTLogin;
    public	UIButton								ButtonSTLogout;
    public	UIButton								ButtonBackLogin;
    public 	UIButton								ButtonPrivacyPolicy;
    public	UILabel									LabelPrivacyPolicy;
    public	UIToggle								ToggleNotifications;
    public	GameObject								ObjNotificationsOff;
    public	UIButton								ButtonRename;
    public	UILabel									LabelPlayerName;
    public	UILabel									LabelPlayerId;
    public	UILabel									LabelOpenId;
    public	UILabel									LabelWPPlayerId;
    public	GameObject								WinPhoneToOpen;
    public	GameObject								AndroidToOpen;
    public	UIButton								BattleFxButton;
    public 	UIToggle								ToggleNoChat;
	public 	UIInput									InputGiftCertificates;
	public 	UIButton								ButtonGiftCertificates;
	public  GameObject								ButtonCertificate;
	public  GameObject								ObjPrivacyPolicy;
    public UISprite                                 CountryFlag;
    public GameObject                               HideCountry;
    public UILabel                                  DataVersion;
    public UILabel                                  DeployVersion;
    public UILabel                                  VersionInfo;
    public UILabel                                  ClientVerInfo;
    public UILabel                                  ConfigVerInfo;
    /// <summary>
    /// Set on the first BeforeShow so the version labels are parsed only once per instance.
    /// </summary>
    public bool                                     DoOnce = false;
	public UIButton                                 replayKitButton;
	public GameObject                               ObjLanguageChinese;
    public UIToggle                                 ToggleBangScreen;
    public BangScreenPanel                          BangScreenPanel;
    public GameObject                               fullScreenObj;
    public UIToggle                                 ToggleFullScreen;
    public UIButton                                 ButtonMobile;
    public GameObject                               ObjFeedBack;
    int kakaoDebugTimes = 0;

    #region country
    public UIButton                                 CountryFlagButton;
    public GameObject                               CountryListObj;
    public UITable                                  TableContryList;
    public GameObject                               WindowTwoButton;
    public UIButton                                 ComfireButton;
    /// <summary>
    /// Country picked in the list; OnClickComfireButton acts only when it differs from
    /// LocalSaved.Instance.Flag.
    /// </summary>
    public int                                      FlagCountryNumber = 0;
    #endregion
    
    public GameObject Sign7DayObj;
    public UIButton KakaoDelete;
    public GameObject KakaoID;
    public UILabel KakaoIDLabel;
    public UIButton ConfirmDeleteKakao;

	public UIButton KakaoDebugButton;

    public UIButton KakaoLogoutButton;

    public UILocalize Policy;
    public UILocalize KakaoPolicy;
    /// <summary>
    /// Start runs once per component, so listeners added here are not doubled when the panel is
    /// shown again; per-opening state is loaded in BeforeShow instead.
    /// </summary>
    private void Start()
    {
		// With this local set to false, the replay button is hidden and the click listener below
		// is never added; UpdateReplaySetting still syncs its toggle while the reference is
		// assigned.
		bool replayKitEnabled = false;
		if (null != replayKitButton) {
			replayKitButton.gameObject.SetActive(replayKitEnabled);
		}

		if ((replayKitEnabled == true) && (null != replayKitButton)) {
			replayKitButton.onClick.Add (new EventDelegate (OnClickReplayButton));
		}
		
        // The WP_WFK channel gets the WinPhoneToOpen group and every other channel gets the
        // AndroidToOpen group, so exactly one of the two is active.
        if (CommonSettings.ServerType == EChannelType.WP_WFK)
        {
            WinPhoneToOpen.SetActive(true);
            AndroidToOpen.SetActive(false);
        }
        else
        {
            WinPhoneToOpen.SetActive(false);
            AndroidToOpen.SetActive(true);
        }

        ButtonLanguage.onClick.Add(new EventDelegate(OnclickLanguage));
        ButtonFBLogin.onClick.Add(new EventDelegate(OnclickFBLogin));
        ButtonFBLogout.onClick.Add(new EventDelegate(OnclickFBLogout));
        ButtonGPGSLogin.onClick.Add(new EventDelegate(OnclickGPGSLogin));
        ButtonGPGSLogout.onClick.Add(new EventDelegate(OnclickGPGSLogout));
        ButtonGameCenterLogin.onClick.Add(new EventDelegate(OnclickGCLogin));
        ButtonGameCenterLogout.onClick.Add(new EventDelegate(OnclickGCLogout));
        ButtonSTLogin.onClick.Add(new EventDelegate(OnclickSTLogin));
        ButtonSTLogout.onClick.Add(new EventDelegate(OnclickSTLogout));
        ButtonBackLogin.onClick.Add(new EventDelegate(OnclickBackLogin));
        ButtonPrivacyPolicy.onClick.Add(new EventDelegate(OnclickPrivacyPolicy));
        ToggleNotifications.onChange.Add(new EventDelegate(OnchangeNotifications));
        ButtonRename.onClick.Add(new EventDelegate(OnclickRename));
        BattleFxButton.onClick.Add(new EventDelegate(OnclickButton));
        MusicSlider.onChange.Add(new EventDelegate(OnchangeMusic));
        SoundSlider.onChange.Add(new EventDelegate(OnchangeSound));
        CountryFlagButton.onClick.Add(new EventDelegate(OnClickCountryFlagButton));
        ComfireButton.onClick.Add(new EventDelegate(OnClickComfireButton));
        
        {
            // Finds the gift button by object name among all child buttons, inactive ones
            // included, and shows it only when CD keys are enabled. The search stops at the first
            // case-insensitive match, so a second ButtonGift would be left unchanged.
            UIButton[] allButtons = GetComponentsInChildren<UIButton>(true);
            if (allButtons != null && allButtons.Length > 0)
            {
                for (int i = 0; i < allButtons.Length; i++)
                {
                    if (string.Equals(allButtons[i].gameObject.name, "ButtonGift", StringComparison.OrdinalIgnoreCase))
                    {
                        allButtons[i].gameObject.SetActive(GameApp.EnableGameCDKey);
                        break;
                    }
                }
            }
        }
        
        ButtonGiftCertificates.onClick.Add(new EventDelegate(OnclickGiftCertificates));

        if (LabelOpenId != null)
        {
            // The OpenId row (the label's parent) is hidden on the Kakao channel and shown on all
            // others.
            LabelOpenId.transform.parent.gameObject.SetActive(!CommonSettings.IsKakaoChannel);
        }

        // Syncs the battle effect toggle and BattleExpand from LocalSaved as soon as the listeners
        // are bound.
        UpdateShowBattleEffect();
        times = 0;
        EnterChangeView.onClick.Add(new EventDelegate(OnShowChangeView));
        ClickOK.onClick.Add(new EventDelegate(OnChangeIpInfo));
        replayTimes = 0;
        EnterReplayView.onClick.Add(new EventDelegate(OnShowReplayView));
        ClickPlay.onClick.Add(new EventDelegate(OnReplay));
        ToggleNoChat.onChange.Add(new EventDelegate(OnChangeNoChat));
        //BangScreen按钮绑定
        ToggleBangScreen.onChange.Add(new EventDelegate(OnChangeBangScreen));
        //全屏按钮绑定
        ToggleFullScreen.onChange.Add(new EventDelegate(OnChangeFullScreen));

        //iphone x强制开启BangScreen
        if (DeviceManager.isIosNotchScreen())
        {
            ToggleBangScreen.Set(true);
        }

        ButtonMobile.gameObject.SetActive(false);

        // The sprite name is built from the language enum's integer value, so a value of 3 gives
        // Language_3.
        SpriteLanguage.spriteName = "Language_" + (int) GameApp.msLanguage;

        // Inactive children are included so that a hidden Chinese entry is found too.
        LanguageChange[] all = ObjLanguageRoot.GetComponentsInChildren<LanguageChange>(true);

        for (int i = 0; i < all.Length; i++)
        {
            // Only the first Chinese entry is handled. It is shown, with its collider enabled, on
            // the two Tencent channels and hidden everywhere else.
            if (all[i].Type == LanguageType.Chinese)
            {
                if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || CommonSettings.ServerType == EChannelType.IOS_Tencent)
                {
                    all[i].gameObject.SetActive(true);

                    BoxCollider bc = all[i].GetComponent<BoxCollider>();

                    if (null != bc)
                    {
                        bc.enabled = true;
                    }
                } else
                {
                    all[i].gameObject.SetActive(false);
                }
                break;
            }
        }

        // Turns on the toggle of each entry that matches the current language and turns off all
        // others; every LanguageChange entry must carry a UIToggle.
        foreach (LanguageChange languageChange in all)
        {
            if (languageChange.Type == GameApp.msLanguage)
            {
                languageChange.GetComponent<UIToggle>().Set(true);
            }
            else
            {
                languageChange.GetComponent<UIToggle>().Set(false);
            }
        }
    }

    /// <summary>
    /// Runs on each opening. It registers the panel as open, reloads sliders, toggles, labels and
    /// bind buttons from saved and live state, and hides both debug views.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // Saved volumes use a 0–100 scale and the sliders use 0–1, so a saved 75 becomes 0.75.
        MusicSlider.value = LocalSaved.Instance.MusicVolume/100.0f;
        SoundSlider.value = LocalSaved.Instance.SoundVolume/100.0f;
        UpdatePush();
        UpdateReplaySetting();
        UpdateShowBattleEffect();
        ButtonRename.gameObject.SetActive(true);
        LabelPlayerName.text = GameApp.GameWorld.PlayerTown.NickName;
        LabelPlayerId.text = GameApp.GameWorld.PlayerTown.PlayerId + "";
        LabelWPPlayerId.text = GameApp.GameWorld.PlayerTown.PlayerId + "";
        LabelOpenId.text = GameApp.AccountSystem.OpenId;
        CountryFlag.spriteName = GameApp.GetCountryName(LocalSaved.Instance.Flag);
        // The 7-day sign-in entry is hidden once that feature is closed and progress has reached
        // SignSystem.Sign7Days; nothing in this method shows it again.
        if (GameApp.SignSystem.IsCloseSign7Day && GameApp.SignSystem.ProcessGetID7Day >= SignSystem.Sign7Days)
        {
            Sign7DayObj.SetActive(false);
        }
        // For a town whose country is CN, HideCountry is shown. For any other country only the tap
        // counter is reset, and HideCountry keeps whatever state it had.
        if (GameApp.GameWorld.PlayerTown.CountryNumber == (int)ECountryCode.CN)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            times = 0;
        }
        View.SetActive(false);
        replayTimes = 0;
        ReplayView.SetActive(false);
        ToggleNoChat.Set(GameApp.ChatSystem.mIsCloseWorldChat);

        // BangScreen uses 1 for on, while FullScreen uses the inverse encoding, with 0 meaning
        // full screen on.
        ToggleBangScreen.Set(LocalSaved.Instance.BangScreen == 1);
        ToggleFullScreen.Set(LocalSaved.Instance.FullScreen == 0);

        // All platform bind buttons start hidden here; RefreshBindButtons at the end of this
        // method decides which ones to show.
        ButtonGPGSLogout.gameObject.SetActive(false);
        ButtonGPGSLogin.gameObject.SetActive(false);
        ButtonGameCenterLogin.gameObject.SetActive(false);
        ButtonGameCenterLogout.gameObject.SetActive(false);
        ButtonSTLogin.gameObject.SetActive(false);
        ButtonSTLogout.gameObject.SetActive(false);

        // VersionInfo must hold at least three newline-separated lines of the form name:value,
        // each with a colon. Each label gets the text between the first and second colon of its
        // line, so Data:1.2 gives 1.2.
        if (DoOnce == false)
        {
            DoOnce = true;
            DataVersion.text = GameApp.VersionInfo.Split('\n')[0].Split(':')[1];
            DeployVersion.text = GameApp.VersionInfo.Split('\n')[1].Split(':')[1];
            VersionInfo.text = GameApp.VersionInfo.Split('\n')[2].Split(':')[1];
            ClientVerInfo.text = CommonSettings.ClientVer;
            ConfigVerInfo.text = CommonSettings.ConfigVer;
        }
        // IsOpenPush 0 means notifications are on, so the toggle is on exactly when the value is
        // 0.
        ToggleNotifications.Set(LocalSaved.Instance.IsOpenPush == 0);


        // Opens a one-time rename prompt. On the Tencent China channel the player must never have
        // renamed; on Kakao only the unset TipsRename flag is required. Setting TipsRename to 1
        // and saving keeps the prompt from reopening on later shows.
        if (GameApp.AccountSystem.ChangeNameNum == 0 && CommonSettings.ServerType == EChannelType.Android_Tencent_China && LocalSaved.Instance.TipsRename == 0)
        {
            XTable xTable = new XTable();
            xTable["DefaultName"] = string.Empty;
            GameApp.GameGui.OpenUI(EUiPanel.InputUserName, xTable);
            LocalSaved.Instance.TipsRename = 1;
            LocalSaved.Instance.SavedFile();
        }
        else if (CommonSettings.IsKakaoChannel && LocalSaved.Instance.TipsRename == 0)
        {
            // Unlike the Tencent branch, no DefaultName is passed here.
            XTable xTable = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.InputUserName, xTable);
            LocalSaved.Instance.TipsRename = 1;
            LocalSaved.Instance.SavedFile();
        }

        // Kakao account delete and logout are offered only to non-guest players on the Kakao
        // channel; the Kakao debug tap counter restarts on each opening.
        KakaoDelete.gameObject.SetActive(CommonSettings.IsKakaoChannel && !GameApp.AccountSystem.IsGuest);
        KakaoLogoutButton.gameObject.SetActive(CommonSettings.IsKakaoChannel && !GameApp.AccountSystem.IsGuest);
        kakaoDebugTimes = 0;
        // Exactly one of the two policy labels is shown, chosen by the Kakao channel flag.
        KakaoPolicy.gameObject.SetActive(CommonSettings.IsKakaoChannel);
        Policy.gameObject.SetActive(!CommonSettings.IsKakaoChannel);

        RefreshBindButtons();
    }

    /// <summary>
    /// Called with the elapsed time. It reveals each debug view once its counter reaches 10 and
    /// hides the Kakao ID row on non-Kakao channels. The views are hidden again only by BeforeShow
    /// or BeforeHidden.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        if (times >= 10)
        {
            View.SetActive(true);
        }
        if (replayTimes >= 10)
        {
            ReplayView.SetActive(true);
        }

        if (CommonSettings.IsKakaoChannel)
        {
        }
        else if(KakaoID != null)
        {
            KakaoID.SetActive(false);
        }
    }

    /// <summary>
    /// Unregisters the panel and resets both tap counters and both views, so the next opening
    /// starts with them hidden.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        times = 0;
        View.SetActive(false);
        replayTimes = 0;
        ReplayView.SetActive(false);
    }
    /// <summary>
    /// Closes the settings panel through GameGui and returns true.
    /// </summary>
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Setting);

        return true;
    }

    public void OnFlagButton()
    {

    }

    public void OnclickLanguage()
    {
    }

    public void OnclickPrivacyPolicy()
    {
        Application.OpenURL(CommonSettings.PrivacyPolicyURL);
    }

    /// <summary>
    /// Saves the inverse of the toggle (on saves 0, off saves 1), persists it, re-sends the push
    /// binding, and then updates the off indicator from the saved value.
    /// </summary>
    void OnchangeNotifications()
    {
        LocalSaved.Instance.IsOpenPush = ToggleNotifications.value == false ? 1 : 0;
        LocalSaved.Instance.SavedFile();
        GameApp.msInstance.SendPushBind();
        UpdatePush();
    }

	void OnClickReplayButton()
	{
		// Flips the saved native replay flag: 0 is sent as 1, and any other value is sent as 0.
		GameApp.msInstance.SetReplay(LocalSaved.Instance.IsNativeReplayEnable == 0 ? 1 : 0);
	}

    void OnClickCountryFlagButton()
    {
        // The country list opens only when FlagChangeTime is 0 or -1; any other value shows the
        // FlagChangeUI_Failed notice. A click while the list is already open does nothing.
        if (GameApp.GameWorld.PlayerTown.FlagChangeTime == 0 || GameApp.GameWorld.PlayerTown.FlagChangeTime == -1)
        {
            if (!CountryListObj.activeSelf)
            {
                CountryListObj.SetActive(true);
                StartCoroutine(CountryReposition());
            }
        }
        else
        {
            XTable xTable = new XTable();
            xTable["Key"] = "FlagChangeUI_Failed";
            GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, xTable);
        }
    }
    /// <summary>
    /// Waits until the end of the frame so the newly activated list has its children in place
    /// before the table under SubPanel/Table is repositioned.
    /// </summary>
    IEnumerator CountryReposition()
    {
        yield return new WaitForEndOfFrame();
        (CountryListObj.transform.FindChild("SubPanel/Table")).GetComponent<UITable>().Reposition();
    }
    /// <summary>
    /// Does nothing when the picked country equals the saved flag. Otherwise it saves the pick,
    /// updates the flag sprite, sends an UpdateCountry request with update_type 2, and closes the
    /// list and the confirm window. FlagChangeTime is set to 1 locally, so OnClickCountryFlagButton
    /// refuses another change while that value holds.
    /// </summary>
    void OnClickComfireButton()
    {
        if (FlagCountryNumber != LocalSaved.Instance.Flag)
        {
            LocalSaved.Instance.Flag = FlagCountryNumber;
            LocalSaved.Instance.SavedFile();
            // HideCountry follows the town's country, not the flag just picked.
            if (GameApp.GameWorld.PlayerTown.CountryNumber == (int)ECountryCode.CN)
            {
                HideCountry.SetActive(true);
            }
            else
            {
                HideCountry.SetActive(false);
            }
            CountryFlag.spriteName = GameApp.GetCountryName(FlagCountryNumber);
            SprotoType.UpdateCountry.request req = new SprotoType.UpdateCountry.request();
            req.country = FlagCountryNumber;
            req.update_type = 2;
            GameApp.GameWorld.PlayerTown.FlagChangeTime = 1;
            GameApp.SendToServer(req, 175);
            if (CountryListObj.activeSelf)
            {
                CountryListObj.SetActive(false);
            }

            if (WindowTwoButton.activeSelf)
            {
                WindowTwoButton.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Each tap counts toward the 10 that PresentData needs before it reveals View.
    /// </summary>
    void OnShowChangeView()
    {
        times++;
    }

    /// <summary>
    /// Each tap counts toward the 10 that PresentData needs before it reveals ReplayView.
    /// </summary>
    void OnShowReplayView()
    {
        replayTimes++;
    }

    /// <summary>
    /// The account and local data are cleared first, so the address typed in Info is not wiped
    /// along with them. The new IP is then saved and the level is reloaded.
    /// </summary>
    void OnChangeIpInfo()
    {
        GameApp.AccountSystem.Clear();
        LocalSaved.Instance.Clear(0);
        LocalSaved.Instance.IP = Info.text;
        LocalSaved.Instance.SavedFile();
        GameApp.ReloadLevel();
    }

    void OnReplay()
    {
        UnityEngine.Debug.Log("ReplayId.text:" + ReplayId.text);
        // Requests the replay whose id is typed into ReplayId, after logging that id.
        GameApp.ReplaySystem.RequestReplay(ReplayId.text);
    }

    /// <summary>
    /// ObjNotificationsOff is active when IsOpenPush is 0 and inactive for any other value.
    /// </summary>
    void UpdatePush()
    {
        if (LocalSaved.Instance.IsOpenPush == 0)
        {
            ObjNotificationsOff.SetActive(true);
        }
        else
        {
            ObjNotificationsOff.SetActive(false);
        }
    }

    void UpdateReplaySetting()
    {
        // The toggle is on when IsNativeReplayEnable is 0; the step is skipped when no replay
        // button is assigned.
        if (null != replayKitButton)
            replayKitButton.GetComponent<UIToggle>().value = (LocalSaved.Instance.IsNativeReplayEnable == 0);
    }

    /// <summary>
    /// IsStartBattleEffect 0 maps to the toggle on and BattleExpand optimization on; any other
    /// value turns both off.
    /// </summary>
    void UpdateShowBattleEffect()
    {
        if (LocalSaved.Instance.IsStartBattleEffect == 0)
        {
            BattleFxButton.GetComponent<UIToggle>().value = true;
            BattleExpand.Instance.IsOptimization = true;
        }
        else
        {
            BattleFxButton.GetComponent<UIToggle>().value = false;
            BattleExpand.Instance.IsOptimization = false;
        }
    }

    /// <summary>
    /// Fills the policy label only when the reply carries a Content field; otherwise the label
    /// keeps its current text.
    /// </summary>
    void ResponsePrivacyPolicy(string res, XTable message)
    {
        if (message.Contains("Content"))
        {
            LabelPrivacyPolicy.text = message.String("Content");
        }
    }

    void OnclickRename()
    {
        GameApp.GameGui.OpenUI(EUiPanel.InputUserName);
    }

    /// <summary>
    /// Mirrors UpdateShowBattleEffect in reverse: the toggle on saves 0 and enables optimization,
    /// and the toggle off saves 1 and disables it.
    /// </summary>
    void OnclickButton()
    {
        if (BattleFxButton.GetComponent<UIToggle>().value == true)
        {
            BattleExpand.Instance.IsOptimization = true;
            LocalSaved.Instance.IsStartBattleEffect = 0;
        }
        else
        {
            BattleExpand.Instance.IsOptimization = false;
            LocalSaved.Instance.IsStartBattleEffect = 1;
        }
        LocalSaved.Instance.SavedFile();
    }

    void OnChangeNoChat()
    {
        GameApp.ChatSystem.WorldChatControll(this.ToggleNoChat.value);
    }
    void OnchangeMusic()
    {
        // Slider values are on the 0–1 scale that BeforeShow derives from the saved 0–100 volumes.
        GameApp.SetMusicVolume(MusicSlider.value);
    }
    void OnchangeSound()
    {
        GameApp.SetSoundVolume(SoundSlider.value);
    }
    
    /// <summary>
    /// Saves 1 for on and 0 for off, persisting through SaveServerList, then applies the state to
    /// BangScreenPanel.
    /// </summary>
    void OnChangeBangScreen()
    {
        if (ToggleBangScreen.value == true)
        {
            LocalSaved.Instance.BangScreen = 1;
            LocalSaved.Instance.SaveServerList();
            BangScreenPanel.SetBangScreen(true);
        }
        else
        {
            LocalSaved.Instance.BangScreen = 0;
            LocalSaved.Instance.SaveServerList();
            BangScreenPanel.SetBangScreen(false);
        }
    }

    void OnChangeFullScreen()
    {
        // The toggle on stores 0 and off stores 1, the inverse of the BangScreen encoding.
        if (ToggleFullScreen.value == true)
        {
            LocalSaved.Instance.FullScreen = 0;
            
        }
        else
        {
            LocalSaved.Instance.FullScreen = 1;
            
        }
        LocalSaved.Instance.SaveServerList();
        // Reapplies the saved resolution. The fullscreen flag passed is true only when FullScreen
        // is 0, which is when the toggle is on.
        Screen.SetResolution(LocalSaved.Instance.ScreenWidth, LocalSaved.Instance.ScreenHeight, LocalSaved.Instance.FullScreen == 0 ? true : false);
    }

    #region GiftCertificates
    /// <summary>
    /// Only validates the code; CheckIsLegal sends the claim if the code passes.
    /// </summary>
    void OnclickGiftCertificates()//对礼品序列号的各种校验
    {
        CheckIsLegal();
    }

    /// <summary>
    /// Wraps the code in a ClaimCdkey request and passes it to SendToServer.
    /// </summary>
    public void SendExchangeCode(string Code)
    {
        SprotoType.ClaimCdkey.request req = new SprotoType.ClaimCdkey.request()
        {
            cdkey = Code
        };
        GameApp.SendToServer(req, 326);
    }

    /// <summary>
    /// Opens the waiting overlay first. The input is rejected unless it is 8 to 12 characters long
    /// and, once lower-cased, its UTF-8 bytes are all letters a–z or digits 2–9, excluding o and l.
    /// A rejection starts Wait; a pass sends the lower-cased code. For example, ABCD2345 becomes
    /// abcd2345 and is sent, while abc01234 fails on the 0.
    /// </summary>
    public void CheckIsLegal()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        if (InputGiftCertificates.value == string.Empty)
        {
            StartCoroutine(Wait());
            return;
        }
        // Length is counted in UTF-16 characters of the raw input, before lower-casing.
        if(InputGiftCertificates.value.Length<8||InputGiftCertificates.value.Length>12)
        {
            StartCoroutine(Wait());
            return;
        }
        string tempStr = InputGiftCertificates.value.ToLower();
        byte[] srcbyte = System.Text.Encoding.UTF8.GetBytes(tempStr);
        // Any non-ASCII character encodes to bytes of 0x80 or more, so it fails the range check.
        for (int i = 0; i < srcbyte.Length; i++)
        {

            if (srcbyte[i] == 0x6f || srcbyte[i] == 0x6c)
            {
                StartCoroutine(Wait());
                return;
            }
            else if ((srcbyte[i] < 0x61 || srcbyte[i] > 0x7a) && (srcbyte[i] < 0x32 || srcbyte[i] > 0x39))
            {
                StartCoroutine(Wait());
                return;
            }
        }
        SendExchangeCode(tempStr);
    }

    /// <summary>
    /// Closes the waiting overlay and shows the given localization key in a one-button window.
    /// </summary>
    public void Tips(string keyWords)
    {
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        XTable xTable = new XTable();
        xTable["Key"] = keyWords;
        GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, xTable);
    }

    /// <summary>
    /// Maps a byte to an index from 0 to 33. Letters a–z give 0–25 and digits 2–9 give 26–33, so c
    /// gives 2 and 5 gives 29. Any other byte gives 0, the same as a.
    /// </summary>
    public int read_carry_to_int(byte ch)
    {
        int res = 0;
        if (0x32 <= ch && ch <= 0x39) res = ch - 0x32 + 26;
        else if (0x61 <= ch && ch <= 0x7a) res = ch - 0x61;
        return res;
    }

    /// <summary>
    /// After two seconds the overlay is closed and the GiftCodeRet1 notice is shown; Tips closes
    /// the overlay a second time.
    /// </summary>
    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        Tips("GiftCodeRet1");
    }

    #endregion

    /// <summary>
    /// BindFackBook reports its result as an integer code. Codes -1 to -4 each pick a Bind_Tip
    /// message; -1, -3 and -4 map to different tips than on the other platforms, while -2 gives
    /// Bind_Tip_3 on every platform. On 0 the bind buttons are refreshed, and any other code opens
    /// the window with no Msg set.
    /// </summary>
    public void OnclickFBLogin()
    {
		GameApp.AccountSystem.BindFackBook(delegate(int code)
        {
            XTable xTable = new XTable();
            if (0 == code)
            {
                xTable["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
                RefreshBindButtons();
            }
            else if (-1 == code)
            {
                xTable["Msg"] = "Bind_Tip_2";				
            }
            else if (-2 == code)
            {
                xTable["Msg"] = "Bind_Tip_3";				
            }
            else if (-3 == code)
            {
                xTable["Msg"] = "Bind_Tip_4";				
            }
            else if (-4 == code)
            {
                xTable["Msg"] = "Bind_Tip_5";				
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
        });
    }

    public void OnclickFBLogout()
    {
    }

    public void OnclickGPGSLogin()
    {
		// Same callback shape as the Facebook bind, but codes -1, -3 and -4 give Bind_Tip_6,
		// Bind_Tip_7 and Bind_Tip_8.
		GameApp.AccountSystem.BindGooglePlay(delegate(int code)
        {
            XTable xTable = new XTable();
            if (0 == code)
            {
                xTable["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
                RefreshBindButtons();
            }
            else if (-1 == code)
            {
                xTable["Msg"] = "Bind_Tip_6";				
            }
            else if (-2 == code)
            {
                xTable["Msg"] = "Bind_Tip_3";				
            }
            else if (-3 == code)
            {
                xTable["Msg"] = "Bind_Tip_7";				
            }
            else if (-4 == code)
            {
                xTable["Msg"] = "Bind_Tip_8";				
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
        });
    }

    public void OnclickGPGSLogout()
    {
    }

    public void OnclickGCLogin()
    {
		// Uses the same code-to-message mapping as the Google Play bind.
		GameApp.AccountSystem.BindGameCenter(delegate(int code)
        {
            XTable xTable = new XTable();
            if (0 == code)
            {
                xTable["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
                RefreshBindButtons();
            }
            else if (-1 == code)
            {
                xTable["Msg"] = "Bind_Tip_6";				
            }
            else if (-2 == code)
            {
                xTable["Msg"] = "Bind_Tip_3";				
            }
            else if (-3 == code)
            {
                xTable["Msg"] = "Bind_Tip_7";				
            }
            else if (-4 == code)
            {
                xTable["Msg"] = "Bind_Tip_8";				
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
        });
    }

    public void OnclickGCLogout()
    {
    }

    public void OnclickSTLogin()
    {
		// Uses the same code-to-message mapping as the Google Play bind.
		GameApp.AccountSystem.BindST(delegate(int code)
        {
            XTable xTable = new XTable();
            if (0 == code)
            {
                xTable["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
                RefreshBindButtons();
            }
            else if (-1 == code)
            {
                xTable["Msg"] = "Bind_Tip_6";				
            }
            else if (-2 == code)
            {
                xTable["Msg"] = "Bind_Tip_3";				
            }
            else if (-3 == code)
            {
                xTable["Msg"] = "Bind_Tip_7";				
            }
            else if (-4 == code)
            {
                xTable["Msg"] = "Bind_Tip_8";				
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xTable);
        });
    }

    public void OnclickSTLogout()
    {
    }

    /// <summary>
    /// The WXHZ_Android and DTYX_Android channels hide every bind button. On other channels,
    /// Facebook and Google Play each show login while their saved flag is 0 and logout otherwise.
    /// Game Center and ST buttons are hidden in every branch, and CloseGp also hides the Google
    /// Play pair after the channel check.
    /// </summary>
    void RefreshBindButtons()
    {
        if (CommonSettings.ServerType == EChannelType.WXHZ_Android ||CommonSettings.ServerType == EChannelType.DTYX_Android)
        {
            ButtonFBLogin.gameObject.SetActive(false);
            ButtonFBLogout.gameObject.SetActive(false);
            ButtonGPGSLogin.gameObject.SetActive(false);
            ButtonGPGSLogout.gameObject.SetActive(false);
            ButtonGameCenterLogin.gameObject.SetActive(false);
            ButtonGameCenterLogout.gameObject.SetActive(false);
            ButtonSTLogin.gameObject.SetActive(false);
            ButtonSTLogout.gameObject.SetActive(false);
        }
        else
        {
            ButtonFBLogin.gameObject.SetActive(LocalSaved.Instance.LoginFB == 0);
            ButtonFBLogout.gameObject.SetActive(LocalSaved.Instance.LoginFB != 0);
            ButtonGPGSLogin.gameObject.SetActive(LocalSaved.Instance.LoginGP == 0);
            ButtonGPGSLogout.gameObject.SetActive(LocalSaved.Instance.LoginGP != 0);
            ButtonGameCenterLogin.gameObject.SetActive(false);
            ButtonGameCenterLogout.gameObject.SetActive(false);
            ButtonSTLogin.gameObject.SetActive(false);
            ButtonSTLogout.gameObject.SetActive(false);
        }
        if (CommonSettings.CloseGp)
        {
            ButtonGPGSLogin.gameObject.SetActive(false);
            ButtonGPGSLogout.gameObject.SetActive(false);
            ButtonGameCenterLogin.gameObject.SetActive(false);
            ButtonGameCenterLogout.gameObject.SetActive(false);
            ButtonSTLogin.gameObject.SetActive(false);
            ButtonSTLogout.gameObject.SetActive(false);
        }
    }

    void OnclickBackLogin()
    {
        // Login info is cleared before the level reload starts.
        GameApp.AccountSystem.ClearLoginInfo();
        GameApp.ReloadLevel();
    }


}
