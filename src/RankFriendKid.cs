using System;
using UnityEngine;

/// <summary>
/// One row of the friends ranking: the friend's platform name and id (mName, mFBId), the game
/// player, and whether a heart can be given to or taken from them. mFrdID is the id the icon
/// download reports the friend's face under.
/// </summary>
public class RankFriendKid
{
    public int mRank;
    public int mPlayerId;
    public string mName = string.Empty;
    public string mPlayerName = string.Empty;
    public int mMedal;
    public int mLevel;
    public string mFBId;
    public string mFrdID;
    public Texture2D mFace;
    public bool mIsGive;
    public bool mIsGet;
    public bool attacked;

    /// <summary>
    /// Raised once the friend's picture has loaded into mFace.
    /// </summary>
    public Action mActionLoadPicture;
}
