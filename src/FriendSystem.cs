using System.Collections.Generic;

/// <summary>
/// The player's in-game friends keyed by their platform id, and the hearts given to and taken
/// from them.
/// </summary>
public class FriendSystem : KernelSystem
{
    public Dictionary<string, Friend> mFriends = new Dictionary<string, Friend>();

    // The hearts sent and not yet answered, oldest first: the friend's id and the op.
    private List<KeyValuePair<string, int>> mHeartRequests = new List<KeyValuePair<string, int>>();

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
        mHeartRequests.Add(new KeyValuePair<string, int>(fbId, 1));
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
        mHeartRequests.Add(new KeyValuePair<string, int>(fbId, 2));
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

    /// <summary>
    /// The answer to the oldest heart sent: a refused one is undone, so the friend's button is on
    /// again and a taken heart leaves the town.
    /// </summary>
    public void OnSC_FriendHeart(Sproto.SprotoTypeBase body)
    {
        if (mHeartRequests.Count == 0)
        {
            return;
        }
        KeyValuePair<string, int> sent = mHeartRequests[0];
        mHeartRequests.RemoveAt(0);
        Friend friend;
        if (((SprotoType.FriendHeart.response)body).errcode == 0 || !mFriends.TryGetValue(sent.Key, out friend))
        {
            return;
        }
        if (sent.Value == 1)
        {
            friend.mIsSendHeart = true;
            return;
        }
        friend.mIsReceiveHeart = true;
        if (GameApp.GameWorld.PlayerTown != null)
        {
            GameApp.GameWorld.PlayerTown.ReductHeart(1);
        }
    }
}
