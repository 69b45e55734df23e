// Stand-in for UnityEngine's SpriteRenderer: a renderer showing a Sprite with a tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }
}
