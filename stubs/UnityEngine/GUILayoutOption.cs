// Stand-in for UnityEngine's GUILayoutOption: a size hint for GUILayout controls.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }
}
