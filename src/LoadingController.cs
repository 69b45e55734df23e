/*
 * Drives the loading screen. OnEnable sets up the version label, tips, logo and buttons and
 * requests the server list. Start makes sure the shared UIPanel scene is loaded, and each Update
 * rebuilds the progress bar from the connection state, the loading state and resource progress. At
 * 0.9 with the UI loaded it loads configs and starts an account login; at 1.0 with the town
 * initialized it destroys itself. Downloaded servers become ServerIcon clones keyed by serverId,
 * and starting the game copies the chosen server's endpoints into CommonSettings before
 * connecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One server entry from the downloaded list. JsonMapper.ToObject fills these fields by name, so
/// they must match the keys of each object in the "servers" array. A status of 3 marks the server
/// picked by default when no id is saved.
/// </summary>
public class ServerInfo {
public int serverId;
public string serverIp;
public int serverPort;
public string replayUpload;
public string replayDownload;
public string rateURL;
public string checkVersionUrl;
public string activityImageUrl;
public string shareImgUrl;
public int status;
public string name;

}

/// <summary>
/// Lives on the loading screen object. Update destroys that object once loading completes, and
/// disabling it runs OnDisable, which closes the loading scene.
/// </summary>
public class LoadingController : MonoBehaviour
{
	//测试代码
	public UILabel LabelLog;
	public UISlider Progress;

	public GameObject Tips;
	public GameObject TipsWXHZ;
	public GameObject TipsDTYX;
	public UILocalize LabelLoadingState;
	public UILabel LabelVersion;
	
	/// <summary>
	/// When true, Update writes the login state and the login log into LabelLog every frame.
	/// </summary>
	public bool OpenLog = true;
	
	/// <summary>
	/// Set once the 0.9 checkpoint has started config loading and login. The bar stays at 0.9
	/// across many frames, so this keeps that step from running more than once.
	/// </summary>
	private bool mLoadindFinish = false;

	/// <summary>
	/// Seconds spent while resources are still loading. It is set to -1 once it has been bucketed,
	/// so the bucket is computed only once.
	/// </summary>
	private float mLoadResourceTime;
	/// <summary>
	/// Same scheme as mLoadResourceTime, but for the time spent connecting.
	/// </summary>
	private float mConnectedTime;

	/// <summary>
	/// Set by Start once the UIPanel hierarchy is present and initialized. Update will not start
	/// the login step before it is true.
	/// </summary>
	private bool mUILoaded = false;

	public GameObject WindowObj;
	public GameObject UpdateObj;
	public GameObject ServersMaintenace;
	public GameObject UpdateWords;
	public GameObject ServersMaintenaceWords;

	public UIButton ServersMaintenaceYes;
	public UIButton ServersMaintenaceCancel;
	public UIButton UpdateYes;
	public UIButton Close;
	public UILabel MaintenaceCode;

	/// <summary>
	/// Filled by ShowNewClientVersion and opened by OnUpdateYes.
	/// </summary>
	public string UpdateUrl = string.Empty;

	public GameObject ObjLogin;
	public UIButton ButtonLoginQQ;
	public UIButton ButtonLoginWX;

	public GameObject ObjLogoChina;

	//选服及自身账号系统功能
	//选服
	public GameObject ObjLoginSelf;
	public UIButton m_button_guest;
	public UIButton m_button_gp;
	public UIButton m_button_facebook;
	public UIButton m_button_gc;
	public UIButton m_button_steam;

	//授权功能
	public GameObject ObjAuthority;
	public UIButton m_button_quit;
	public UIButton m_button_set;

	//选服主功能
	public GameObject m_obj_server;
	public UILabel m_label_server_name;
	public UIButton m_button_change;
	public UIButton m_button_start;

	//选服列表功能
	public GameObject m_obj_server_list;
	public ServerIcon m_icon_server_model;

	//选服成员
	private Dictionary<Int32, ServerIcon> m_server_icons = new Dictionary<Int32, ServerIcon>();
	/// <summary>
	/// Currently selected server id. 0 means no choice yet, which LoadServerList replaces with a
	/// default.
	/// </summary>
	private Int32 m_current_server_id = 0;

	public UILabel feedbackMail;

	/// <summary>
	/// Sets up the parts of the screen that depend on channel and language, then starts the config
	/// version check and the server list download.
	/// </summary>
	void OnEnable(){
		GameApp.GameWorld.SetLoginLog(ELoginState.CreateConnect, string.Empty);

		// The version suffix is -1 for the review server, 1 for open net with isMc, 2 for other
		// open net and 0 otherwise. It is appended after a dot to CommonSettings.ClientVer.
		string suffix = "0";
		if (ConnectIpAddress.reviewServer)
			suffix = "-1";
		else if(ConnectIpAddress.openNet){
			if (ConnectIpAddress.isMc)
				suffix = "1";
			else
				suffix = "2";
		}
		LabelVersion.text = CommonSettings.ClientVer+"."+suffix;

		Progress.value = 0;
		GameApp.PlayMusic("Music_Home", true);

		GameApp.GameWorld.mLoadingState = ELodingState.Createconnection;
			
		// Shows one tip child chosen at random. The upper bound of Next is exclusive, so the index
		// runs from 0 to childCount - 1.
		var childCount = Tips.transform.childCount;
			
		Tips.transform.GetChild((new System.Random()).Next(0, childCount)).gameObject.SetActive(true);
		// Each channel-specific extra tip is shown only on its own channel.
		TipsWXHZ.SetActive(CommonSettings.ServerType == EChannelType.WXHZ_Android);
		TipsDTYX.SetActive(CommonSettings.ServerType == EChannelType.DTYX_Android);
		ServersMaintenaceYes.onClick.Add(new EventDelegate(OnServersMaintenaceYes));
		ServersMaintenaceCancel.onClick.Add(new EventDelegate(OnServersMaintenaceCancel));
		UpdateYes.onClick.Add(new EventDelegate(OnUpdateYes));
		Close.onClick.Add(new EventDelegate(OnClose));

		// The login panel stays hidden until ShowLoginView is called.
		ObjLogin.SetActive(false);
		GameApp.msInstance.StartCheckConfigVersion();

		//QQ和微信登陆
		ButtonLoginQQ.onClick.Add(new EventDelegate(this.OnclickLoginQQ));
		ButtonLoginWX.onClick.Add(new EventDelegate(this.OnclickLoginWX));

		//根据发行渠道选择不同的logo 
		if (CommonSettings.ServerType != EChannelType.Android_Tencent_China && CommonSettings.ServerType != EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android) {
			var logoSprite = ObjLogoChina.GetComponent<UISprite>();
			
			// Picks the title logo sprite by language. For the second group of languages the logo
			// object is hidden instead, and any unlisted language keeps the sprite set in the
			// scene.
			switch (GameApp.msLanguage)
			{
			case LanguageType.Chinese:
			case LanguageType.Chinese_Taiwan:
			case LanguageType.Chinese_Hongkong:
				logoSprite.spriteName = "LogoName"; break;
			case LanguageType.English:
			case LanguageType.German:
			case LanguageType.Spanish:
			case LanguageType.Italian:
			case LanguageType.Dutch:
			case LanguageType.Turkey:
				
				ObjLogoChina.gameObject.SetActive(false);
				break;
			case LanguageType.French:
				logoSprite.spriteName = "LogoName3"; break;
			case LanguageType.Japanese:
				logoSprite.spriteName = "LogoName5"; break;
			case LanguageType.Korean:
				logoSprite.spriteName = "LogoName6"; break;
			case LanguageType.Portuguese:
				logoSprite.spriteName = "LogoName4"; break;
			case LanguageType.Russian:
				logoSprite.spriteName = "LogoName2"; break;
			case LanguageType.Thai:
				logoSprite.spriteName = "LogoName7"; break;
			default:
				break;
			}

		}
			
		// The licence block shows only on the two listed channels. Reposition lays the table out
		// again after its visibility changes.
		Licence.SetActive(CommonSettings.ServerType == EChannelType.Android_Tencent_China || CommonSettings.ServerType == EChannelType.IOS_Tencent);

		LicenceTable.Reposition ();

		//选服功能模块加载服务器列表
		LoadServerList();
	}

	/// <summary>
	/// Wires click handlers and picks the logos when the object is created, before OnEnable runs.
	/// The EULA buttons and panels are optional, so each one is null-checked before use.
	/// </summary>
	void Awake() {
		UIEventListener.Get(KakaoLogin.gameObject).onClick = OnclickKakaoLogin;
		UIEventListener.Get(KakaoGuestLogin.gameObject).onClick = OnclickKakaoGuestLogin;
		if(null != kakaoEulaButton1) {
			UIEventListener.Get(kakaoEulaButton1.gameObject).onClick = OnClickKakaoEula1;
		}
		if(null != kakaoEulaButton2) {
			UIEventListener.Get(kakaoEulaButton2.gameObject).onClick = OnClickKakaoEula2;
		}
		if(null != eulaClose1) {
			// Each close button hides only its own EULA panel.
			UIEventListener.Get(eulaClose1.gameObject).onClick = (go) => {
				if(null != kakaoEulaObject1) {
					kakaoEulaObject1.SetActive(false);
				}
			};
		}
		if(null != eulaClose2) {
			UIEventListener.Get(eulaClose2.gameObject).onClick = (go) => {
				if(null != kakaoEulaObject2) {
					kakaoEulaObject2.SetActive(false);
				}
			};
		}

		var isKakaoChannel = CommonSettings.IsKakaoChannel;

		if(null != mcSubLogo) {
			// The sub-logo is hidden for the channel flagged by IsKakaoChannel and for the two
			// listed Android channels. It is shown for every other channel.
			if(isKakaoChannel || CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android) {
				mcSubLogo.SetActive(false);
			} else {
				mcSubLogo.SetActive(true);
			}
		}

		if(null != mcLogo) {
			// The default logo path is replaced according to the channel. Resources.Load returns
			// null if no texture exists at that path.
			string logoPath = "Gui/Keep/logo";
			if(isKakaoChannel) {
				logoPath = "Gui/Keep/logo_kakao";
			} else if (CommonSettings.ServerType == EChannelType.WXHZ_Android) {
				logoPath = "Gui/Keep/logo_chs";
			} else if (CommonSettings.ServerType == EChannelType.DTYX_Android) {
				logoPath = "Gui/Keep/logo_chs2";
			}
			mcLogo.mainTexture = Resources.Load<Texture2D>(logoPath);
		}

		GuiController.SetUILabelContent(feedbackMail, Localization.Get("LoadingUI_Feedback"));

		ObjLoginSelf.SetActive(false);
		m_button_guest.onClick.Add(new EventDelegate(OnclickGuest));
		m_button_facebook.onClick.Add(new EventDelegate(OnclickFacebook));
		m_button_gp.onClick.Add(new EventDelegate(OnclickGooglePlay));
		m_button_gc.onClick.Add(new EventDelegate(OnclickGameCenter));
		m_button_steam.onClick.Add(new EventDelegate(OnclickSteam));
		//玩家账号类型调整，关闭了gp账号登陆的接口
		m_button_gp.gameObject.SetActive(CommonSettings.CloseGp ? false : true);
		m_button_gc.gameObject.SetActive(false);
		m_button_steam.gameObject.SetActive(false);

		//选服列表
		m_button_change.onClick.Add (new EventDelegate(OnclickChoiseServer));
		m_button_start.onClick.Add (new EventDelegate(OnclickStartGame));

		//授权
		m_button_quit.onClick.Add (new EventDelegate(OnclickAuthorityQuit));
		m_button_set.onClick.Add (new EventDelegate(OnclickAuthoritySet));
	}


    /// <summary>
    /// Runs as a coroutine. If the UIPanel hierarchy is already under the UI root, it only
    /// initializes it. Otherwise it loads the UIPanel scene additively, waits for the load to
    /// finish plus one more frame, and moves the panel under this object's parent before
    /// initializing it. mUILoaded stays false for the whole wait, which holds back the login step
    /// in Update.
    /// </summary>
    IEnumerator Start()
	{
		GameObject uipanel = GameObject.Find("UI Root/UIPanel");
		if (null != uipanel)
		{
			InitUIPanel();
			mUILoaded = true;
			yield break;
		}
		mUILoaded = false;
		AsyncOperation op = Application.LoadLevelAdditiveAsync("UIPanel");
		while (!op.isDone)
		{
			yield return null;
		}
		// Waits one extra frame after isDone before looking up the newly loaded objects.
		yield return null;
		
		uipanel = GameObject.Find("UIPanel");
		if (null == uipanel)
		{
			Debug.LogError("Can NOT find UIPanel in scene UIPanel.unity.");
			yield break;
		}
		// Places the panel beside this loading object with a fixed offset and unit scale, and
		// renames it so that later lookups find it by name.
		uipanel.transform.parent = transform.parent;
		uipanel.transform.localPosition = new Vector3(-2, -5, 0);
		uipanel.transform.localScale = new Vector3(1, 1, 1);
		uipanel.name = "UIPanel";
		
		InitUIPanel();
		//Setting界面判断是否刘海屏幕
		var settingUi = (SettingController)GameApp.GameGui.GetUI(EUiPanel.Setting);
        // Applies the saved bang-screen flag (1 means on) to the settings panel, which exists only
        // after InitUIPanel has run.
        if (LocalSaved.Instance.BangScreen == 1)
            settingUi.BangScreenPanel.SetBangScreen(true);

		mUILoaded = true;
    }


	public GameObject KakaoObj;
	public UIButton KakaoLogin;
	public UIButton KakaoGuestLogin;

	public UIToggle KakaoTerms1;
	public UIToggle KakaoTerms2;
	
	public UIButton kakaoEulaButton1;
	public UIButton kakaoEulaButton2;
	public GameObject kakaoEulaObject1;
	public UILabel eulaTitle1;
	public UILabel eulaContent1;
	public UIButton eulaClose1;
	public GameObject kakaoEulaObject2;
	public UILabel eulaTitle2;
	public UILabel eulaContent2;
	public UIButton eulaClose2;

	public UITexture mcLogo;
	public GameObject mcSubLogo;
	public GameObject Licence;
	public UITable LicenceTable;

	/// <summary>
	/// Sets the start-of-loading flags on GAController and hands objects from the main menu and
	/// guild info panels to UnionActivityControl and the NG controller. GetUI must return those
	/// panels, so this runs only after the UIPanel hierarchy exists.
	/// </summary>
	private void InitUIPanel(){
		
		
		if(!GAController.Instance.IsShowLogo)
		{
			GAController.Instance.IsShowLogo = true;
		}

		if(!GAController.Instance.IsStartLoading)
		{
			GAController.Instance.IsStartLoading = true;
		}
		MainMenuController mainMenuController = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);

		UnionActivityControl.Instance.UIActivityBattleIn = mainMenuController.ButtonGuildisDoing.gameObject;
		GuildInfoConroller guildInfo = (GuildInfoConroller)GameApp.GameGui.GetUI(EUiPanel.GuildInfo);
		UnionActivityControl.Instance.NearUi = guildInfo.Infos;
		UnionActivityControl.Instance.FarUi = guildInfo.Info;
		UnionActivityControl.Instance.Uiparent = guildInfo.gameObject.transform;

		GameApp.msInstance.GetNGController().ObjStory = mainMenuController.StoryObj;
	}
	
	/// <summary>
	/// Recomputes the progress bar from zero every frame, so any increment made elsewhere lasts
	/// only until the next frame. Connecting gives 0.1 and connected gives 0.2. Connected in
	/// LoadResources, CheckAccount or Finished gives 0.3, and resource progress then adds up to
	/// 0.6. For example, connected in CheckAccount with ResLoader.Progress 0.5 gives 0.3 + 0.3 =
	/// 0.6, and with resources fully loaded it gives 0.9.
	/// </summary>
	void Update()
	{
		// There is nothing to show until the client object exists.
		if (GameApp.Client == null)
			return;
		
		float dt = Time.deltaTime;
		
		// The localization key is the name of the loading state's enum value.
		LabelLoadingState.SetKey(GameApp.GameWorld.mLoadingState.ToString());
		if (OpenLog)
		{
			LabelLog.text = GameApp.GameWorld.mLoginState.ToString() + " : " + GameApp.GameWorld.mLoginLogs;
		}
		
		Progress.value = 0;
		
		float progressLimitTimer = 0.6f;
		
		if (GameApp.ResLoader.Progress != 1)
		{
			mLoadResourceTime += dt;
		}
		else if(mLoadResourceTime >= 0)
		{
			// Truncates the elapsed seconds to a whole number, then rounds up to the next multiple
			// of 3, capped at 30. For example, 7.4 s gives (7 / 3 + 1) * 3 = 9, and 40 s gives 30.
			// Setting the timer to -1 keeps this from running again.
			int time = (((int)mLoadResourceTime) / 3 + 1) * 3;
			time = time > 30 ? 30 : time;
			mLoadResourceTime = -1;
		}
		
		if (GameApp.Client.IsConnecting())
		{
			Progress.value = 0.1f;
			mConnectedTime += dt;
		}
				
		if (GameApp.Client.IsConnected())
		{
			Progress.value = 0.2f;
			if (mConnectedTime >= 0)
			{
				// Same bucketing for the connect time, done once on the first connected frame.
				int time = (((int)mConnectedTime) / 3 + 1) * 3;
				time = time > 30 ? 30 : time;
				mConnectedTime = -1;
			}
			
			//报告
			if (GameApp.GameWorld.mLoadingState == ELodingState.Createconnection)
			{
				// On the first connected frame in Createconnection, this reports the gate
				// connection and moves the state to CheckVersion, skipping the rest of the frame.
				MCLog.ReportLogin(EReportLogin.ConnGate,1,1);
				GameApp.GameWorld.mLoadingState = ELodingState.CheckVersion;
				return;
			}
			else if (GameApp.GameWorld.mLoadingState == ELodingState.LoadResources
			         || GameApp.GameWorld.mLoadingState == ELodingState.CheckAccount
			         || GameApp.GameWorld.mLoadingState == ELodingState.Finished)
			{
				Progress.value = 0.3f;
			}
		}
		else
		{
			// While the client is not connected, the bar stays at 0 or 0.1 and nothing below runs.
			return;
		}
		
		Progress.value += (GameApp.ResLoader.Progress * progressLimitTimer);

		// 0.9 is reached only with the 0.3 state bonus and resources fully loaded. mUILoaded
		// ensures the panels exist before configs load, and mLoadindFinish makes this block run
		// once.
		if (!mLoadindFinish && XMath.RealEqual(Progress.value, 0.9f) && mUILoaded)
		{
			GameApp.PrintTime("结束检查并下载配置文件");
			GameApp.GameWorld.mLoadingState = ELodingState.CheckAccount;
			mLoadindFinish = true;

			//加载配置表
			GameApp.msInstance.InitTemplateConfig();
			GameApp.msInstance.InitNetConfig();
            // These two channels log in through LoginWXHZ, which only advances the bar on code 0.
            // The other channels use LoginAccountSelf, which reopens the self-login panel on any
            // nonzero code.
            if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)
            {
                GameApp.AccountSystem.LoginWXHZ((int code) =>
                {
                    if (code == 0)
                    {
                        Progress.value += 0.1f;
                    }
                });

            }
            else
            {
                GameApp.AccountSystem.LoginAccountSelf((int code) =>
                {
                    if (code == 0)
                    {
                        Progress.value += 0.1f;
                    }
                    else
                    {
                        ObjLoginSelf.SetActive(true);
                    }
                });
            }
		}

		// Once the state becomes Finished, a bar sitting at 0.9 is topped up to 1.0.
		if(XMath.RealEqual(Progress.value, 0.9f) && GameApp.GameWorld.mLoadingState == ELodingState.Finished)
		{
			Progress.value += 0.1f;
		}

		// The screen removes itself only when the bar is full and the current town reports
		// mIsInitOver. SetActive(false) runs OnDisable before Destroy.
		if(XMath.RealEqual(Progress.value, 1) && null != GameApp.GameWorld.CurrentTown && GameApp.GameWorld.CurrentTown.mIsInitOver)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}

	//游戏加载登陆流程完毕
	void OnDisable(){
		// Marks loading as ended and closes the loading scene if one is registered.
		if(!GAController.Instance.IsEndLoading)
		{
			GAController.Instance.IsEndLoading = true;
		}
		if(GameApp.msInstance != null && GameApp.msInstance.LoadingSceneControl != null)
		{
			GameApp.msInstance.LoadingSceneControl.CloseScene();
		}

	}

	public void OnServersMaintenaceYes() {
		Application.Quit();
	}

	public void OnServersMaintenaceCancel()
	{
		Application.Quit();
		WindowObj.SetActive (false);
	}

	public void OnUpdateYes()
	{
		Application.OpenURL (UpdateUrl);
	}

	public void OnClose()
	{
		Application.Quit();
		WindowObj.SetActive (false);
	}


	// 停服维护
	public void ShowServerMaintain(string str)
	{
		// Toggles the panels on the instance registered as GameGui.LoadingController, showing the
		// maintenance panel and text and hiding the update ones. The code text goes to this
		// instance's label.
		GameApp.GameGui.LoadingController.WindowObj.SetActive (true);
		GameApp.GameGui.LoadingController.ServersMaintenace.SetActive (true);
		GameApp.GameGui.LoadingController.UpdateObj.SetActive (false);
		GameApp.GameGui.LoadingController.ServersMaintenaceWords.SetActive (true);
		GameApp.GameGui.LoadingController.UpdateWords.SetActive (false);
		MaintenaceCode.text = str;
	}

	// 有新的客戶端版本
	public void ShowNewClientVersion(string url)
	{
		// Mirrors ShowServerMaintain for an update: it shows the update panel and text and stores
		// the URL that OnUpdateYes opens.
		GameApp.GameGui.LoadingController.WindowObj.SetActive (true);
		GameApp.GameGui.LoadingController.ServersMaintenace.SetActive (false);
		GameApp.GameGui.LoadingController.UpdateObj.SetActive (true);
		GameApp.GameGui.LoadingController.ServersMaintenaceWords.SetActive (false);
		GameApp.GameGui.LoadingController.UpdateWords.SetActive (true);
		GameApp.GameGui.LoadingController.UpdateUrl = url;
	}

	public void ShowLoginView(){
		Debug.Log ("ShowLoginView");
		ObjLogin.SetActive (true);

	}
	
	public void HiddenLoginView(){
		Debug.Log ("HiddenLoginView");
		ObjLogin.SetActive (false);
	}

	private void OnclickLoginQQ()
	{
		Debug.Log ("OnclickLoginQQ");
	}

	private void OnclickLoginWX()
	{
	}


	/// <summary>
	/// Opens the channel login panel with both terms toggles preset from the saved agreement, where
	/// any nonzero value counts as agreed. On the two listed channels only the main login button
	/// shows; on other channels the guest button shows as well.
	/// </summary>
	public void ShowKakaoLoginView(){
		KakaoObj.SetActive(true);
		bool isAgree = LocalSaved.Instance.IsAgreeTerms == 0 ? false : true;
		
		KakaoTerms1.gameObject.SetActive(true);
		KakaoTerms2.gameObject.SetActive(true);
		KakaoTerms1.value = isAgree;
		KakaoTerms2.value = isAgree;

		if(CommonSettings.ServerType == EChannelType.Android_Google_Kakao || CommonSettings.ServerType == EChannelType.Android_Onestroe_Kakao) {
			KakaoGuestLogin.gameObject.SetActive(false);
			KakaoLogin.gameObject.SetActive(true);
		} else {
			KakaoGuestLogin.gameObject.SetActive(true);
			KakaoLogin.gameObject.SetActive(true);
		}
	}
	
	public void HideKakaoLoginView(){
		KakaoObj.SetActive(false);
	}
	
	private void OnclickKakaoLogin(GameObject go) {
		// Stops here when the terms are not accepted; CheckAgressTerms has already shown the alert
		// in that case.
		if(!CheckAgressTerms()) {
			return;
		}
	}

	private void OnclickKakaoGuestLogin(GameObject go) {
		if(!CheckAgressTerms()) {
			return;
		}

		// Opens a two-button window keyed to the guest login tip. Its confirm callback is empty
		// here.
		XTable param = new XTable();
		param["Key"] = "Kakao_ykdl_Tip";
		
		GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, param, ()=>{

		});
	}
	
	/// <summary>
	/// Passes when the saved agreement is exactly 1 or both toggles are on; otherwise it shows the
	/// alert and returns false. ShowKakaoLoginView treats any nonzero saved value as agreed, while
	/// this check needs the value 1.
	/// </summary>
	bool CheckAgressTerms() {
		if(LocalSaved.Instance.IsAgreeTerms == 1) {
			return true;
		}
		
		if(KakaoTerms1.value && KakaoTerms2.value) {
			return true;
		}
		
		ShowTermsAlart();
		
		return false;
	}
	
	void ShowTermsAlart(){
		XTable param = new XTable();
		param["Msg"] = "Kakao_TIP_wqxy";
		GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, param);
	}
	
	/// <summary>
	/// Shows the first EULA panel and hides the second, so at most one is visible at a time.
	/// </summary>
	void OnClickKakaoEula1(GameObject go) {
		if(null != kakaoEulaObject1) {
			kakaoEulaObject1.SetActive(true);
		}
		if(null != kakaoEulaObject2) {
			kakaoEulaObject2.SetActive(false);
		}
	}

	void OnClickKakaoEula2(GameObject go) {
		if(null != kakaoEulaObject1) {
			kakaoEulaObject1.SetActive(false);
		}
		if(null != kakaoEulaObject2) {
			kakaoEulaObject2.SetActive(true);
		}
	}

	//点击游客按钮
	void OnclickGuest(){
		// Stores account type 0 before logging in. The panel hides during the attempt and comes
		// back on a nonzero code, while success advances the bar and saves the local file.
		LocalSaved.Instance.AccountType = 0;
		ObjLoginSelf.SetActive (false);
		
		GameApp.AccountSystem.LoginAccountSelf((int code) =>
		{
			if (code == 0)
			{
				Progress.value += 0.1f;
				LocalSaved.Instance.SavedFile();
			}
			else
			{
				ObjLoginSelf.SetActive(true);
			}
		});
		
	}
	//点击Facebook登陆
	void OnclickFacebook(){
		// Same flow with account type 1, and it also sets LoginFB before saving.
		LocalSaved.Instance.AccountType = 1;
		ObjLoginSelf.SetActive (false);
		
		GameApp.AccountSystem.LoginAccountSelf((int code) =>
		                                       {
			if (code == 0)
			{
				Progress.value += 0.1f;
				LocalSaved.Instance.LoginFB = 1;
				LocalSaved.Instance.SavedFile();
			}
			else
			{
				ObjLoginSelf.SetActive(true);
			}
		});
	}
	//点击GooglePlay按钮
	void OnclickGooglePlay(){
		// Same flow with account type 2, and it also sets LoginGP on success.
		LocalSaved.Instance.AccountType = 2;
		ObjLoginSelf.SetActive (false);
		
		GameApp.AccountSystem.LoginAccountSelf((int code) =>
		                                       {
			if (code == 0)
			{
				Progress.value += 0.1f;
				LocalSaved.Instance.LoginGP = 1;
				LocalSaved.Instance.SavedFile();
			}
			else
			{
				ObjLoginSelf.SetActive(true);
			}
		});
		
	}
	//点击iphone gamecenter按钮
	void OnclickGameCenter(){
		// Same flow with account type 3, and it also sets LoginGC on success.
		LocalSaved.Instance.AccountType = 3;
		ObjLoginSelf.SetActive (false);
		
		GameApp.AccountSystem.LoginAccountSelf((int code) =>
		                                       {
			if (code == 0)
			{
				Progress.value += 0.1f;
				LocalSaved.Instance.LoginGC = 1;
				LocalSaved.Instance.SavedFile();
			}
			else
			{
				ObjLoginSelf.SetActive(true);
			}
		});
		
	}
	//点击steam按钮
	void OnclickSteam(){
		// Same flow with account type 4, and it also sets LoginST on success.
		LocalSaved.Instance.AccountType = 4;
		ObjLoginSelf.SetActive (false);
		
		GameApp.AccountSystem.LoginAccountSelf((int code) =>
		                                       {
			if (code == 0)
			{
				Progress.value += 0.1f;
				LocalSaved.Instance.LoginST = 1;
				LocalSaved.Instance.SavedFile();
			}
			else
			{
				ObjLoginSelf.SetActive(true);
			}
		});
	}


	/////////////////////////////
	//////选服相关操作
	/////////////////////////////

	/**
	 * 读取服务器信息
	 */ 
	private void LoadServerList() {
		//尝试加载选择过的serverId
		LocalSaved.Instance.LoadServerList ();

		// The template icon stays hidden; only its clones are shown in the list.
		m_icon_server_model.gameObject.SetActive (false);

		//获取该web服务器固定表版本
		CommonSettings.ServerType = EChannelType.Self_Android;
		
		// Passes the numeric channel type, platform channel, numeric language, bundle identifier
		// and client version as format arguments 0 to 4 of ServerListUrl. A saved Auto language is
		// first resolved through GetDefaultLanguage.
		string url = string.Format (CommonSettings.ServerListUrl, (int)CommonSettings.ServerType+"", CommonSettings.PlatFormChannel+"", (int)((LocalSaved.Instance.Language==(int)LanguageType.Auto)?LanguageManager.GetDefaultLanguage():(LanguageType)LocalSaved.Instance.Language), Application.bundleIdentifier, CommonSettings.ClientVer);

		GameApp.msInstance.DownLoadText (url, delegate(string text) {
			Debug.Log("text:"+text);

			m_obj_server.SetActive(true);

			// Starts from the saved server id.
			m_current_server_id = LocalSaved.Instance.ServerId;

			JsonData data = JsonMapper.ToObject(text);
			JsonData jsonServers = data["servers"];

			if (jsonServers.IsArray){
				for (int i = 0; i < jsonServers.Count; i++){
					JsonData server = jsonServers[i];

					// Each entry is serialized back to JSON and mapped into a ServerInfo by field
					// name.
					ServerInfo status = JsonMapper.ToObject<ServerInfo>(server.ToJson());

					// Clones the hidden template under the same parent and with the same scale, so
					// all icons sit together in the list.
					ServerIcon icon = Instantiate (m_icon_server_model, m_icon_server_model.transform.position, Quaternion.identity) as ServerIcon;
					icon.transform.parent = m_icon_server_model.transform.parent;
					icon.transform.localScale = m_icon_server_model.transform.localScale;
					icon.gameObject.SetActive(true);
					icon.Init (status);
					// Dictionary.Add throws on a repeated serverId, so the list must not contain
					// duplicate ids.
					m_server_icons.Add (status.serverId, icon);
					// With no saved id, the first server with status 3 becomes the default.
					if (status.status == 3 && m_current_server_id == 0)
						m_current_server_id = status.serverId;
				}
			}

			// 本地有缓存， 且没给默认值的
			if(LocalSaved.Instance.SetDefault_1 == 0 && XFile.IsExistsPersisitentFile("Account/LocalSaved.data"))
			{
				// While SetDefault_1 is still 0 and a local save file exists, server 1 is forced.
				// For example, saved id 0 with entries {5, status 2} and {7, status 3} gives 7,
				// but gives 1 if that save file exists. An id still at 0 below also falls back to
				// 1.
				m_current_server_id = 1;
				LocalSaved.Instance.ServerId = 1;
			}

			if(m_current_server_id == 0)
			{
				m_current_server_id = 1;
			}

			if(LocalSaved.Instance.SetDefault_1 == 0)
			{
				// Sets SetDefault_1 to 1 and saves it, so the forced default applies only on the
				// first run that reaches here.
				LocalSaved.Instance.SetDefault_1 = 1;
				LocalSaved.Instance.SaveServerList();
			}

			// If the chosen id is not in the list, the first icon the dictionary enumerates is
			// selected instead. With an empty list, nothing is selected.
			if (m_server_icons.ContainsKey (m_current_server_id)) {
				OnChoiseServer (m_server_icons [m_current_server_id].m_server_info);
			} else {
				foreach(ServerIcon icon in m_server_icons.Values){
					OnChoiseServer(icon.m_server_info);
					break;
				}
			}
		},null);
	}

	// 选择当前的服务器
	private void OnChoiseServer(ServerInfo server_info) {
		// Only the id and the displayed name change here. PassAuthority later copies the endpoints
		// using m_current_server_id.
		m_current_server_id = server_info.serverId;
		m_label_server_name.text = server_info.name;
		CommonSettings.ServerName = server_info.name;
	}

	// 选择自已要玩的服务器
	private void OnclickChoiseServer() {
		// Shows the server list and plays its windowIn animation.
		m_obj_server_list.SetActive (true);
		m_obj_server_list.GetComponent<Animation> ().enabled = true;
		m_obj_server_list.GetComponent<Animation> ().Play ("windowIn");
	}

	//检查安全提示
	private void OnclickStartGame() {
		// With check true, the game starts at once. Otherwise the authority panel is shown, and
		// both of its buttons only close it.
		bool check = true;
		//没有存储过授权信息，需要提示
		if (check)
			PassAuthority ();
		else
			ObjAuthority.SetActive (true);
	}

	/**
	 * 来至于自动更新讯息服务器列表的更改
	 */ 
	public void ChoiseServer(ServerInfo server_info) {
		// Lets outside callers change the selection through the same path as a local choice.
		OnChoiseServer (server_info);
	}

	// 根据serverID 得到全称
	public string GetServerName(int server_id) {
		// Throws KeyNotFoundException for an id that is not in the downloaded list.
		return m_server_icons [server_id].m_server_info.name;
	}

	/**
	 * 通过授权后逻辑
	 */ 
	private void PassAuthority() {
		//绿关掉服务器列表
		m_obj_server.gameObject.SetActive (false);

		// The saved id is written only when it has changed.
		if (LocalSaved.Instance.ServerId != m_current_server_id) {
			LocalSaved.Instance.ServerId = m_current_server_id;
			LocalSaved.Instance.SaveServerList ();
		}

		//成功读取本地缓存
		LocalSaved.Instance.LoadFile();

		//重要的赋值部分
		ServerInfo choose_server_info = m_server_icons [m_current_server_id].m_server_info;
		// The current id must be in m_server_icons, or the lookup above throws. The primary and
		// backup addresses both take the same ip and port, and all of these settings are assigned
		// before ConnectServer runs.
		CommonSettings.IP = choose_server_info.serverIp;
		CommonSettings.Port = choose_server_info.serverPort;
		CommonSettings.BackupIP = choose_server_info.serverIp;
		CommonSettings.BackupPort = choose_server_info.serverPort;
		CommonSettings.ReplayUploadURL = choose_server_info.replayUpload;
		CommonSettings.ReplayDownloadURL = choose_server_info.replayDownload;
		CommonSettings.RateURL = choose_server_info.rateURL;
		CommonSettings.CheckVersionUrl = choose_server_info.checkVersionUrl;
		CommonSettings.ActivityImageUrl = choose_server_info.activityImageUrl;
		CommonSettings.ShareImgUrl = choose_server_info.shareImgUrl;
		//初始化链接并且开始链接
		GameApp.msInstance.ConnectServer();
		//加载本地缓存并且登陆账号
		GameApp.AccountSystem.LoadLocalAccountInfo();
	}

	/// <summary>
	/// Both authority buttons only close the panel.
	/// </summary>
	private void OnclickAuthorityQuit() {
		ObjAuthority.SetActive (false);
	}

	private void OnclickAuthoritySet() {
		ObjAuthority.SetActive (false);
	}
}
