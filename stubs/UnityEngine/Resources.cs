// Stand-in for UnityEngine's Resources: text and images come from the game's Resources folder when present; art the scene layout provides
// (Resources.Provide) comes back as given; any other art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> msCache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> msPrefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> msProvided = new Dictionary<string, Object>();

        static readonly HashSet<string> msImageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

        internal static void Clear()
        {
            msCache.Clear();
            msPrefabs.Clear();
            msProvided.Clear();
        }

        /// <summary>
        /// Gives the asset that Load returns for the path (until EngineHost.Reset), for art the stand-in has no file for.
        /// A scene root object given here leaves the scene and becomes a prefab, as a loaded one is.
        /// </summary>
        public static void Provide(string path, Object asset)
        {
            msProvided[path] = asset;
            GameObject go = asset as GameObject;
            if (go != null && go.transform.parent == null && !go.mIsAsset)
            {
                bool wasActive = go.activeInHierarchy;
                Scene.Roots.Remove(go);
                go.mIsAsset = true;
                if (wasActive) Scene.RefreshTree(go);
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            Object given;
            if (msProvided.TryGetValue(path, out given) && given)
            {
                if (type.IsInstanceOfType(given)) return given;
                GameObject owner = given as GameObject;
                return owner != null && typeof(Component).IsAssignableFrom(type) ? owner.GetComponent(type) : null;
            }
            string key = type.FullName + ":" + path;
            Object cached;
            if (msCache.TryGetValue(key, out cached) && cached) return cached;
            Object asset = Create(path, type);
            if (asset != null) msCache[key] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            string root = EngineHost.ResourcesPath;
            if (string.IsNullOrEmpty(root)) return null;
            string full = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(full);
            if (dir == null || !Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            string[] found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(found, StringComparer.Ordinal);
            return found.Length > 0 ? found[0] : null;
        }

        static string LastName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }

        static Object Create(string path, Type type)
        {
            string name = LastName(path);
            string file = FindFile(path);
            bool isImage = file != null && msImageExtensions.Contains(Path.GetExtension(file));

            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && !isImage))
            {
                if (file == null) return null;
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (typeof(Texture).IsAssignableFrom(type) || (type == typeof(Object) && isImage))
            {
                Texture2D tex = new Texture2D(4, 4) { name = name };
                if (isImage) tex.LoadImage(File.ReadAllBytes(file));
                return tex;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                Component c = prefab.GetComponent(type);
                if (c == null && !type.IsAbstract) c = prefab.AddComponent(type);
                return c;
            }
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (type == typeof(Shader)) return Shader.Find(name);
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(AnimationClip)) return new AnimationClip(name, 1f);
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }

        /// <summary>One blank prefab per path, outside the scene, named after the path's last part.</summary>
        static GameObject Prefab(string path)
        {
            GameObject go;
            if (msPrefabs.TryGetValue(path, out go) && go) return go;
            go = new GameObject(LastName(path), true);
            msPrefabs[path] = go;
            return go;
        }

        /// <summary>
        /// Always empty here, whereas Unity returns every asset of the type found under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The load happens synchronously inside this call, whereas Unity loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        /// <summary>
        /// Empty body: nothing is unloaded, unlike Unity, which frees the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
