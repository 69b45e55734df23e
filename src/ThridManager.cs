/*
 * Lazily created singleton for third-party services: Google Play login, achievements and
 * leaderboards, Steam login, store purchases, push-token binding and Android text sharing. Google
 * Play calls share the static googlePlayController, so initGooglePlay must run first; only the two
 * login methods check for a null controller. initIAP resets three purchase flags, and the purchase
 * callbacks set them. Each purchase result goes to onPayResult with the PayTemplate id for the
 * product.
 */
using System;



using System.Text;

using UnityEngine;

using zalsatra;





public class ThridManager {

	static ThridManager s_ins;
	static GooglePlayGameController googlePlayController;


	//Google play
	//是否正在购买
	public bool Purchasing = false;
	//是否已经初始化支付
	public bool IsInitPayment = false;
	//是否已经购买过商品
	public bool HasPurchase = false;

	/// <summary>
	/// Receives the success flag, the TemplateID of the product and the store data. It is called
	/// without a null check, so it must be assigned before any purchase result arrives.
	/// </summary>
	public System.Action<bool,int,string> onPayResult;

	public static ThridManager Ins{
		get{
			if(s_ins == null){
				s_ins = new ThridManager();
			}
			return s_ins;
		}
	}



	public void initGooglePlay() {
		Debug.Log("initGooglePlay");
		googlePlayController = new GooglePlayGameController();
		googlePlayController.init();
	}

	public void GPLogin(Action<string> cb) {
		if (googlePlayController == null) {
			Debug.Log("please init googleplay first!");
			cb(string.Empty);
			return;
		}

		// The login callback passes the player id to cb, but isConnect is set as soon as login is
		// requested, before that callback runs.
		googlePlayController.login(new GooglePlayGameController.LoginDelegate((string id) => {
			Debug.Log("playerId id = " + id);
		                                                             cb(id);
		                                                             } ));

		GPGSController.isConnect = true;
	}

	public void GPLogout() {
		googlePlayController.logout ();
	}

	public bool GPIsLogin{
		get{
			return googlePlayController.isLoggedIn ();
		}
	}


	/// <summary>
	/// Same flow as GPLogin, using the same Google Play controller.
	/// </summary>
	public void GCLogin(Action<string> cb) {
		if (googlePlayController == null) {
			Debug.Log("please init googleplay first!");
			cb(string.Empty);
			return;
		}
		googlePlayController.login(new GooglePlayGameController.LoginDelegate((string id) => {
			Debug.Log("playerId id = " + id);
			cb(id);
		} ));
		GPGSController.isConnect = true;
	}

	public void GCLogout() {
		googlePlayController.logout ();
	}

	public bool GCIsLogin{
		get{
			return false;
		}
	}


	public void ShowAchivement(){
		
		googlePlayController.showAchievements();
	}

	public void UnlockAchivement(string key){
		googlePlayController.unlockAchievement (key, 1000);
	}

	public void ShowLeaderbord(string id){
		googlePlayController.showLeaderboard (id);
	}

	public void UpdateLeaderbordScore(string id, int score){
		googlePlayController.submitLeaderboardScore (id, score);
	}

	/// <summary>
	/// On success, cb receives the Steam user ID before achievements are initialised; otherwise cb
	/// receives an empty string.
	/// </summary>
	public void STLogin(Action<string> cb) {
		if (SteamController.isSteamReady ()) {
			cb(SteamController.getSteamUserID());
			SteamController.initAchievement();
		} else {
			cb(string.Empty);
			Debug.Log ("steam初始化失败,请检查:1.电脑上是否安装了steam客户端 2.steam客户端是否成功登陆");
		}
	}

	public void STLogout() {

	}

	public bool STIsLogin{
		get{
			return SteamController.isSteamReady ();
		}
	}


	public void initIAP(){
        Purchasing = false;
         IsInitPayment = false;
         HasPurchase = false;


        // The init callback loads localized prices and sets IsInitPayment only when init succeeds.
        // The result callback handles purchase results sent to the controller.
        IAPController iap = new IAPController ();
		IsInitPayment = false;

		iap.init (new IAPController.IAPInitDelegate ((bool result) => {
			Debug.Log("init result = " + result);
			if (result) {
				getProductsInfo();
				IsInitPayment = true;
			} else {
                    Debug.LogError("pay init faild,"+CommonSettings.PlatFormString+","+GameApp.GameWorld.PlayerTown.PlayerId);
            }
		} ),new IAPController.IAPResultDelegate ((bool result, string id, string data) => {
                Debug.LogError("pay repay," + CommonSettings.PlatFormString + "," + GameApp.GameWorld.PlayerTown.PlayerId);
                Debug.Log("pay result = " + result);
			if (result) {
				Debug.Log("id = " + id);
				Debug.Log("data = " + data);

			}
				// HasPurchase is set whether or not the purchase succeeded.
				HasPurchase = true;
				onPayResult(result,PayTemplate.ProductIdDic[id].TemplateID,data);

			}));
	}

	public void buyItem(string productId,string payLoad,string orderId){
        LocalSaved.Instance.SavedFile();
		// Purchases go ahead when the store reports enabled or init has succeeded. HasPurchase
		// lets one purchase run at a time: while it is set, the WindowProductback panel opens with
		// Result 0 instead.
		if (IAPManager.isIAPEnable () || IsInitPayment) {
			if (!HasPurchase) {
                    HasPurchase = true;
                    Purchasing = true;
				IAPManager.buy(productId,payLoad,orderId, new IAPController.IAPResultDelegate ((bool result, string id, string data) => {
					// An empty id is replaced by the product id of the saved STPayId template, so
					// the ProductIdDic lookup below still gets a key.
					if(id.Length == 0){
						id = PayTemplate.GetTemplate(LocalSaved.Instance.STPayId).ProductId;
					}
					Debug.Log("result = " + result);
					if (result) {
						Debug.Log("id = " + id);
						Debug.Log("data = " + data);

					}
					onPayResult(result,PayTemplate.ProductIdDic[id].TemplateID,data);

				}));	
			} else {
				Debug.Log ("is purchasing!!");
				XTable xTemp = new XTable();
				xTemp["Result"] = 0;
				GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,xTemp);

			}
		} else {
			Debug.Log ("IAP not ready!");
		}

	}

	public void getProductsInfo() {
		if (IAPManager.isIAPEnable ()) {
			UnityEngine.Purchasing.Product[] proList = IAPManager.getProductsInfo ();
			foreach (UnityEngine.Purchasing.Product product in proList) {
				// Stores each product's localized price string in PayTemplate, keyed by the store
				// product id.
				PayTemplate.SetPriceLocal(product.definition.id,product.metadata.localizedPriceString);
			}

		} else {
			Debug.Log ("IAP not ready!");
		}
	}


	public void confirmBuyProduct(string product_id){
		if (IAPManager.isIAPEnable ()) {
			IAPManager.confirmBuyProduct (product_id);
		} else {
			Debug.Log ("IAP not ready!");
		}
	}

	/// <summary>
	/// A cached Firebase token is bound at once; otherwise, on the Self_Android server type,
	/// binding waits until FireBaseController delivers a token.
	/// </summary>
	public void InitPush(){
		if (PlayerPrefs.HasKey ("firebase_token")) {
			string token = PlayerPrefs.GetString("firebase_token");
			SendPush(token);
		} else {
			if (CommonSettings.ServerType == EChannelType.Self_Android) {
				GameApp.FireBaseController.onGetToken = delegate(string token) {
					SendPush(token);
				};
			}
		}
	}

	private void SendPush(string token){
		// When IsOpenPush is 0 the real token is sent; any other value sends an empty device
		// address. Both requests carry the server type as a numeric string.
		if (LocalSaved.Instance.IsOpenPush == 0) {
			GameApp.SendToServer (new SprotoType.PushBind.request () { device_addr = token, platform = ((int)CommonSettings.ServerType).ToString() }, 10);
		} else {
			GameApp.SendToServer (new SprotoType.PushBind.request () { device_addr = string.Empty, platform = ((int)CommonSettings.ServerType).ToString() }, 10);
		}
		

	}

	public void shareToFriend(string title,string content) {
		// Builds a text/plain ACTION_SEND intent with content as its text and shows a system
		// chooser with title; this is skipped in the editor.
		if (!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
			intent.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), content);
			intent.Call<AndroidJavaObject> ("setType", "text/plain");
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intent, title);

			currentActivity.Call ("startActivity", chooser);
		}
	}
}
