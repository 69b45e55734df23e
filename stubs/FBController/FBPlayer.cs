// Stand-in for the Facebook SDK bridge: a Facebook user and the picture loaded for it.
using UnityEngine;

public class FBPlayer
{
    public Texture2D mFBPicture;
}
