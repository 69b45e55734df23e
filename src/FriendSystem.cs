using System.Collections.Generic;

/// <summary>
/// The player's in-game friends keyed by their platform id, and the hearts given to and taken
/// from them.
/// </summary>
public class FriendSystem : KernelSystem
{
    public Dictionary<string, Friend> mFriends = new Dictionary<string, Friend>();

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public void AddFriend(Friend friend)
    {
        mFriends[friend.mFBid] = friend;
    }

    /// <summary>
    /// Sends a heart to a friend once; the friend's give button stays off afterwards.
    /// </summary>
    public void GiveHeart(string fbId)
    {
        Friend friend;
        if (string.IsNullOrEmpty(fbId) || !mFriends.TryGetValue(fbId, out friend))
        {
            return;
        }
        friend.mIsSendHeart = false;
        SprotoType.FriendHeart.request request = new SprotoType.FriendHeart.request();
        request.fb_id = fbId;
        request.op = 1;
        GameApp.SendToServer(request, (int)EServerMsgId.GC_FRIEND_HEART);
    }

    /// <summary>
    /// Takes the heart a friend sent; the heart is added to the player's town.
    /// </summary>
    public void GetHeart(string fbId)
    {
        Friend friend;
        if (string.IsNullOrEmpty(fbId) || !mFriends.TryGetValue(fbId, out friend) || !friend.mIsReceiveHeart)
        {
            return;
        }
        friend.mIsReceiveHeart = false;
        friend.mLastTimeGetHeart = GameApp.GameSystemTime;
        SprotoType.FriendHeart.request request = new SprotoType.FriendHeart.request();
        request.fb_id = fbId;
        request.op = 2;
        GameApp.SendToServer(request, (int)EServerMsgId.GC_FRIEND_HEART);
        if (GameApp.GameWorld.PlayerTown != null)
        {
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Heart, 1, true, "friend_heart");
        }
        if (friend.mActionReceiveHeart != null)
        {
            friend.mActionReceiveHeart();
        }
    }

    public void OnSC_FriendHeart(Sproto.SprotoTypeBase body)
    {
    }
}
