using System;
using UnityEngine;

/// <summary>
/// Game-wide events that views subscribe to while they are shown.
/// </summary>
public static class GlobalEvent
{
    /// <summary>
    /// A friend's icon finished downloading: the texture and the friend's id.
    /// </summary>
    public static event Action<Texture2D, string> IconDownloaded;

    /// <summary>
    /// The town's layout changed: a building was placed, moved or taken away.
    /// </summary>
    public static event Action TownLayoutChanged;

    public static void DispatchTownLayoutChanged()
    {
        if (TownLayoutChanged != null)
        {
            TownLayoutChanged();
        }
    }
}
