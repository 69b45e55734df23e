// Stand-in for NGUI's UIFont: a bitmap or dynamic font reference.
using UnityEngine;

/// <summary>
/// Holds font settings, but isDynamic is always false here, unlike NGUI, where it is true for a
/// dynamic font.
/// </summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] int mDefaultSize = 16;
    [SerializeField] UIFont mReplacement;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public int defaultSize { get { return mDefaultSize; } set { mDefaultSize = value; } }
    public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
    public bool isDynamic { get { return false; } }
}
