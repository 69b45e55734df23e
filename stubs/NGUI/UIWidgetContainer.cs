// Stand-in for NGUI's UIWidgetContainer: the base of scripts that hold widgets (buttons, toggles, grids).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
