using UnityEngine;

/// <summary>
/// A friend's sign-in platform profile: id, name and picture.
/// </summary>
public class FBPlayer
{
    public string mId = string.Empty;
    public string mName = string.Empty;
    public string mPictureUrl = string.Empty;
    public Texture2D mFace;
}
