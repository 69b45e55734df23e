// Stand-in for UnityEngine's TextAsset: a text or binary file loaded as an asset.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { mBytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { mBytes = bytes ?? new byte[0]; }

        public string text
        {
            get
            {
                int start = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(mBytes, start, mBytes.Length - start);
            }
        }

        public byte[] bytes { get { return mBytes; } }

        public override string ToString() { return text; }
    }
}
