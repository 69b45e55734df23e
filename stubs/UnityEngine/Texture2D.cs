// Stand-in for UnityEngine's Texture2D: a 2D image; loading image bytes reads the PNG/JPEG size when it can.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
            this.format = format;
        }

        /// <summary>
        /// Each read makes a new 4x4 texture, unlike Unity, which returns one shared built-in
        /// texture.
        /// </summary>
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "white" }; } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }

        /// <summary>Takes the image size from PNG or JPEG bytes; false when they are neither.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, no pixels are decoded; only the width and height change, and JPEG
            // bytes without a frame header still return true.
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                mWidth = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                mHeight = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        mHeight = (data[i + 5] << 8) | data[i + 6];
                        mWidth = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
                return true;
            }
            return false;
        }

        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { mWidth = width; mHeight = height; return true; }
        /// <summary>
        /// Every pixel reads as white and writes are dropped, unlike Unity's real pixel data.
        /// </summary>
        public Color GetPixel(int x, int y) { return Color.white; }
        public void SetPixel(int x, int y, Color color) { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
}
