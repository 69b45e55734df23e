/*
 * Runs a browser-based Facebook login. StartLogin sets isDoingLogin and opens the OAuth dialog
 * with a random state id. When the app regains focus, OnApplicationFocus asks the game server for
 * the token stored under that state, saves it in LocalSaved and calls LoadMeInfo. A token that is
 * already saved skips the browser step. If the server returns no text, loginCB receives an empty
 * string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;
using System;

public class SteamFacebook : MonoBehaviour {
	public delegate void FBLoginCallBack(string name,string fbID,string token);
	public static FBLoginCallBack loginCallBack;
	private static string stateId = string.Empty;
	public static Action<string> loginCB;

	public static bool isDoingLogin = false;

	/// <summary>
	/// The state id is created on first use and then reused for the life of the process, so the id
	/// in the OAuth link matches the id used to poll the server.
	/// </summary>
	private static string StateId{
		get{
			if(stateId.Length == 0){
				stateId = GameApp.GetRandomString(16,true,true,true,false,string.Empty);
			}
			return stateId;
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		// isDoingLogin limits the fetch to the first focus return after StartLogin, and it is
		// cleared as soon as the request is issued so later focus changes do not repeat it.
		if (hasFocus && isDoingLogin) {
			//获取数据
			Debug.Log("get data from facebook");
			GameApp.msInstance.DownLoadTextWWW("https://api.game-server.example/facebook/login.php?state=" + StateId,(string text)=>{
				GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
				if(text.Length == 0){
					loginCB(string.Empty);
				}else{
					LocalSaved.Instance.FBToken = text;
					LocalSaved.Instance.SavedFile();
					LoadMeInfo();
				}
			});


			isDoingLogin = false;
		}
	}

	IEnumerator SendURL (string _url, Action<string> cb = null )
	{
		Debug.Log ("_url : " + _url);
		WWW getData = new WWW(_url);
		yield return getData;
		// Both a request error and a normal response reach cb, with an error reported as an empty
		// string.
		if (getData.error != null)
		{
			Debug.Log(getData.error);
			if(cb != null)cb(string.Empty);
		}else{

			Debug.Log(getData.text);
			if(cb != null)cb(getData.text);
		}
	}




	static string FBAPI(string text){
		return "https://graph.facebook.com" + text + "&access_token=" + LocalSaved.Instance.FBToken;
	}

	static void LoadMeInfo(){
    }

		public static void Login(Action<string> cb){
		loginCB = cb;
		if (LocalSaved.Instance.FBToken.Length > 0) {
			LoadMeInfo();
		} else {
			StartLogin();
		}
	}

	static void StartLogin(){
		isDoingLogin = true;
		GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
		string FBLink = "https://www.facebook.com/v3.0/dialog/oauth?client_id=YOUR_FACEBOOK_APP_ID&response_type=token&redirect_uri=https://api.game-server.example/facebook/login.html&state="+ StateId + "&scope=public_profile,email,user_friends";


		Debug.Log ("url : " + FBLink);
		Application.OpenURL(FBLink);
	}


	public static void LoadFriends(){
	}


	public static void Bind(Action<string> cb){
		loginCB = cb;
		if (LocalSaved.Instance.FBToken.Length > 0) {
			LoadMeInfo();
		} else {
			StartLogin();
		}
	}
}
