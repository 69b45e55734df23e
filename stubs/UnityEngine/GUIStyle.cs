// Stand-in for UnityEngine's GUIStyle: the look of immediate-mode GUI controls (nothing is drawn).
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText = true;

        public GUIStyle() { }
        /// <summary>
        /// richText is not copied and stays true, unlike Unity's copy, which takes every setting of
        /// the source style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
        }

        public static GUIStyle none { get { return new GUIStyle(); } }
    }
}
