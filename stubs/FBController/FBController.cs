// Stand-in for the Facebook sign-in and sharing bridge: never signed in; login and bind answer an empty id, sharing fails.
using System;
using UnityEngine;

public static class FBController
{
    /// <summary>
    /// The signed-in Facebook user; null, since nobody is ever signed in.
    /// </summary>
    public class FBUser
    {
        public string mId = string.Empty;
        public string mName = string.Empty;
        public Texture2D mFBPicture;
    }

    public static FBUser mMe;

    public static bool isLogin
    {
        get { return false; }
    }

    public static bool isConnect
    {
        get { return false; }
    }

    public static void Init()
    {
        Debug.Log("FBController.Init: Facebook is not available");
    }

    /// <summary>
    /// Answers an empty id: not signed in.
    /// </summary>
    public static void Login(Action<string> cb)
    {
        Debug.Log("FBController.Login: not signed in");
        if (cb != null)
        {
            cb(string.Empty);
        }
    }

    /// <summary>
    /// Answers an empty id: nothing to bind.
    /// </summary>
    public static void Bind(Action<string> cb)
    {
        Debug.Log("FBController.Bind: not signed in");
        if (cb != null)
        {
            cb(string.Empty);
        }
    }

    public static void Logout()
    {
        mMe = null;
    }

    /// <summary>
    /// Answers an empty id: no user to load.
    /// </summary>
    public static void LoadMeInfo(Action<string> cb)
    {
        if (cb != null)
        {
            cb(string.Empty);
        }
    }

    public static void LoadFriends()
    {
        Debug.Log("FBController.LoadFriends: not signed in");
    }

    /// <summary>
    /// Answers false: nothing is shared.
    /// </summary>
    public static void Share(string title, string description, string caption, string imageUrl, Action<bool> cb)
    {
        Debug.Log("FBController.Share: not signed in");
        if (cb != null)
        {
            cb(false);
        }
    }

    public static void UploadImage(byte[] data, string fileName)
    {
        Debug.Log("FBController.UploadImage: not signed in, " + fileName + " not uploaded");
    }
}
