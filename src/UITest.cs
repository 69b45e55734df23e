using UnityEngine;
using zalsatra;


/// <summary>
/// 此类为第三方登录、支付 接口测试类
/// </summary>
public class UITest : MonoBehaviour {
	static GooglePlayGameController googlePlayController;
	static GooglePlayGameController.LoginDelegate loginDelegate;
	static IAPController.IAPResultDelegate iapResultDelegate;
	static IAPController.IAPResultDelegate iapCallbackDelegate;
	static System.Action<string> fbLogin;
	static ADController.adDelegate adPlay;
	static YiJieController.LoginDelegate yjLoginDelegate;

	void Start () {
	}

	/// <summary>
	/// 初始化 GooglePlay 登录
	/// </summary>
	/// 
	public void initGooglePlay() {
		googlePlayController = new GooglePlayGameController();
		googlePlayController.init();
	}

	/// <summary>
	/// GooglePlay 登录
	/// </summary>
	public void gpLogin() {
		if (googlePlayController == null) {
			Debug.Log("please init googleplay first!");
			return;
		}
		googlePlayController.login(new GooglePlayGameController.LoginDelegate((string id) => {
			Debug.Log("playerId id = " + id);

		} ));
	}

	/// <summary>
	/// 初始化 IAP  支付
	/// </summary>
	public void initIAP() {
		IAPController iap = new IAPController ();
		iap.init (new IAPController.IAPInitDelegate ((bool result) => {
			if (result) {
				getProductsInfo();
			}
		} ),new IAPController.IAPResultDelegate ((bool result, string id, string data) => {
				Debug.Log("result = " + result);
				Debug.Log("id = " + id);
				Debug.Log("data = " + data);
				if (result) {
					zalsatra.IAPManager.confirmBuyProduct(id);
				}
			}));
	}
	/// <summary>
	/// 支付一个商品
	/// </summary>
	public void buyItem() {
		if (zalsatra.IAPManager.isIAPEnable ()) {
			string item_key = string.Empty;

			#if UNITY_ANDROID
			item_key = "cry_gp_99";
			#elif UNITY_IOS
			item_key = "saglth02";
			#endif
			zalsatra.IAPManager.buy(item_key,string.Empty,string.Empty,new IAPController.IAPResultDelegate ((bool result,string id,string data)=>{
				Debug.Log("result = " + result);
				Debug.Log("id = " + id);
				Debug.Log("data = " + data);
				if(result){
					
				}
			}));
		} else {
			Debug.Log ("IAP not ready!");
		}
	}
	/// <summary>
	/// 获取商品列表
	/// </summary>
	public void getProductsInfo() {
		if (zalsatra.IAPManager.isIAPEnable ()) {
			UnityEngine.Purchasing.Product[] proList = zalsatra.IAPManager.getProductsInfo ();
			foreach (UnityEngine.Purchasing.Product product in proList) {
				Debug.Log("product = " + product.metadata.localizedTitle);
				Debug.Log("localizedPrice = " + product.metadata.localizedPriceString);
			}

		} else {
			Debug.Log ("IAP not ready!");
		}
	}

	public void confirmBuyProduct(){
		if (zalsatra.IAPManager.isIAPEnable ()) {
			string item_key = string.Empty;

			#if UNITY_ANDROID
			item_key = "cry_gp_99";
			#elif UNITY_IOS
			item_key = "saglth02";
			#endif
			zalsatra.IAPManager.confirmBuyProduct (item_key);
		} else {
			Debug.Log ("IAP not ready!");
		}
	}

	#region facebook

	public void initFaceBook(){
		FBController.Init ();
	}

	public void facebookLogin(){
		FBController.Login (delegate(string id) {
			
		});
	}

	public void facebookLogout(){
		FBController.Logout ();
	}

	public void facebookUser(){
		if (FBController.isLogin) {

		} else {
			Debug.Log ("facebook not login,login now!");
			facebookLogin ();
		}
	}

	public void facebookFriend(){
		FBController.LoadFriends ();
	}
	#endregion
	#region google play leaderborder & achievement
	//展示 google排行榜
	public void showLeaderBoards(){
		
		if (googlePlayController != null) {
			googlePlayController.showLeaderboard ("YOUR_LEADERBOARD_ID");
		}
	}
	//展示 googleachievement
	public void showAchievements(){
		if (googlePlayController != null) {
			googlePlayController.showAchievements ();
		}
	}
	//unlock achievement
	public void unlockAchievements(){
		if (googlePlayController != null) {
			googlePlayController.unlockAchievement ("YOUR_ACHIEVEMENT_ID", 1000);
		}
	}
	//提交排行榜积分
	public void submitLeaderboardScore(){
		if (googlePlayController != null) {
			googlePlayController.submitLeaderboardScore ("YOUR_LEADERBOARD_ID", 100);
		}
	}

	#endregion
	#region ad
	//初始化 AD
	public void initAD(){
		ADController.init ();
	}
	//播放 ad
	public void showAD(){
		Debug.Log ("ad isReady = " + ADController.isReady ());
		ADController.showRewardAd ("ad1",new ADController.adDelegate ((bool result) => { 
			Debug.Log("ad play result = " + result);
		}));
	}
	#endregion
	//进入游戏
	public void enterGame() {
		Application.LoadLevel ("Levels/Splash");
	}
	public void steam(){
		Application.LoadLevel ("Levels/SteamFramework");
	}


	#region yijie

	public void yjLogin(){
		YiJieController.login (new YiJieController.LoginDelegate ((string id) => {
			Debug.Log ("playerId id = " + id);
		}), null);
	}

	public void yjLogout(){
		
		YiJieController.logout ();
	}

	public void yjPay(){
		YiJieController.getChannelId ();
	}
		#endregion



}
