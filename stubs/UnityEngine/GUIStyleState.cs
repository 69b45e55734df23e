// Stand-in for UnityEngine's GUIStyleState: text colour and background of one GUI state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }
}
