// Stand-in for UnityEngine's Material: a shader with named colour, number and texture values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        Dictionary<string, float> mFloats = new Dictionary<string, float>();
        Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        public Shader shader;
        /// <summary>
        /// Starts at a fixed 2000 here, whereas Unity takes the queue from the shader unless it is
        /// overridden.
        /// </summary>
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; mName = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            shader = source.shader;
            mName = source.name;
            renderQueue = source.renderQueue;
            mColors = new Dictionary<string, Color>(source.mColors);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
        }

        internal override Object CloneAsset() { return new Material(this); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// True here only once a value has been set under that name, whereas Unity asks whether the
        /// shader declares the property.
        /// </summary>
        public bool HasProperty(string name) { return mColors.ContainsKey(name) || mFloats.ContainsKey(name) || mTextures.ContainsKey(name); }
        public void SetColor(string name, Color value) { mColors[name] = value; }
        public Color GetColor(string name) { Color c; return mColors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetFloat(string name, float value) { mFloats[name] = value; }
        public float GetFloat(string name) { float f; return mFloats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { mFloats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { mTextures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return mTextures.TryGetValue(name, out t) ? t : null; }
        public void SetVector(string name, Vector4 value) { SetColor(name, value); }
        public Vector4 GetVector(string name) { return GetColor(name); }
    }
}
