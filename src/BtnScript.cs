/*
 * Button handlers for a sample scene that write Steam and Facebook user details into the Text
 * labels of the Sample component, or forward achievement calls to SteamController.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnScript : MonoBehaviour {

	Sample sampleScript;
	// Use this for initialization
	void Start () {
		// Start must run before any handler that writes text, because those handlers use
		// sampleScript; GameObject.Find returns null when no object is named Sample.
		GameObject SampleObj = GameObject.Find("Sample");
		sampleScript = SampleObj.GetComponent<Sample>();
	}

	public void steamLogin(){

		// When Steam is not ready, the labels are left unchanged and a message is logged asking to
		// check that the Steam client is installed and logged in.
		if (SteamController.isSteamReady ()) {
			sampleScript.txtUserName.text = "steam name:" + SteamController.getSteamUserName();
			sampleScript.txtUserID.text = "steam ID:" + SteamController.getSteamUserID();
		} else {
			Debug.Log ("steam初始化失败,请检查:1.电脑上是否安装了steam客户端 2.steam客户端是否成功登陆");
		}
	}
	public void fbLoginClick(){
		Debug.Log ("fbLoginClick");
		SteamController.facebookLogin (1000, facebookLoginCallBack);
	}

	/// <summary>
	/// The token argument is not used; only the name and ID are shown.
	/// </summary>
	void facebookLoginCallBack(string name,string fbID,string token){
		sampleScript.txtFBUserName.text = "Facebook name: " + name;
		sampleScript.txtFBUserID.text = "Facebook ID: " +  fbID;
	}

	public void purchaseClick(){
		SteamController.unlockAchievement ("Impregnable_Defence_1");
	}

	public void initAchievement(){
		SteamController.initAchievement ();
	}

	public void unlockAchievement(){
		SteamController.unlockAchievement ("Impregnable_Defence_1");
	}


}
