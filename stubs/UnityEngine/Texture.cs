// Stand-in for UnityEngine's Texture: an image's size and sampling settings (no pixels are kept).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int mWidth = 4;
        internal int mHeight = 4;

        public virtual int width { get { return mWidth; } set { mWidth = value; } }
        public virtual int height { get { return mHeight; } set { mHeight = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public int anisoLevel = 1;
    }
}
