using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SteamController  {
    /// <summary>
    /// steam 是否可用
    /// </summary>
    public static bool isSteamReady(){
		// Returns false on every call, so STLogin, STIsLogin and steamLogin always take their
		// not-ready paths.
		return false;
	}
	/// <summary>
	/// 获取用户name
	/// </summary>
	/// <returns>The steam user name.</returns>
	public static string getSteamUserName() {
		return string.Empty;
	}
	/// <summary>
	/// 获取steam 用户id
	/// </summary>
	/// <returns>The steam user I.</returns>
	public static string getSteamUserID() {
		// Callers read an empty id as no signed-in user.
		return string.Empty;	
	}

	public static void facebookLogin(int uid,SteamFacebook.FBLoginCallBack cb){
}


    public static System.Collections.IEnumerator buy(string productId, string orderId) {
        yield return null;
    }

    public static void initAchievement()
    {
    }

	public static void unlockAchievement(string id)
	{

	}

    public static void buy(int templateId, int orderId)
    {

    }

}
