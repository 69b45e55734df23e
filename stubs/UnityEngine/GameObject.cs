// Stand-in for UnityEngine's GameObject: a named node of the scene holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        /// <summary>A root that is not in the scene (a loaded prefab or one being cloned).</summary>
        internal bool mIsAsset;

        /// <summary>
        /// A plain field that takes any string, while Unity's tag setter throws for a tag that is
        /// not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept, while Unity's layer setter logs an error for values outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            mName = name ?? "";
            mIsAsset = asset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Scene.Register(mTransform);
            if (!asset) Scene.Roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf) return false;
                Transform p = mTransform.mParent;
                return p == null ? !mIsAsset : p.mGameObject.activeInHierarchy;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (mDestroyed || mActiveSelf == value) return;
            mActiveSelf = value;
            Scene.RefreshTree(this);
        }

        /// <summary>
        /// Plain equality, so an undefined tag gives false, where Unity logs an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (componentType == typeof(Transform)) return mTransform;
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent r = (RequireComponent)a;
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && GetComponent(need) == null && !need.IsAbstract) AddComponent(need);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Scene.Refresh(c);
            return c;
        }

        /// <summary>Joins a new component to this object without running any of its messages.</summary>
        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            Scene.Register(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (!c.mDestroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents)
                if (!c.mDestroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (!c.mDestroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in mComponents)
                if (!c.mDestroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in mTransform.mChildren)
            {
                found = child.mGameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component found = GetComponent(type);
            if (found != null) return found;
            foreach (Transform child in mTransform.mChildren)
            {
                found = child.mGameObject.GetComponentInChildren(type, includeInactive);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(result, includeInactive);
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in mComponents)
                if (!c.mDestroyed && c is T t) list.Add(t);
            foreach (Transform child in mTransform.mChildren.ToArray())
                child.mGameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!t.mGameObject.activeInHierarchy) continue;
                T found = t.mGameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!includeInactive && !t.mGameObject.activeInHierarchy) continue;
                list.AddRange(t.mGameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

        internal bool SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
                if (!c.mDestroyed && c is MonoBehaviour && Scene.Send(c, methodName, value, hasValue)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            return received;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = mTransform; t != null; t = t.mParent)
                if (t.mGameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver, true)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool received = SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver, true);
            foreach (Transform child in mTransform.mChildren.ToArray())
                if (child.mGameObject.Broadcast(methodName, parameter)) received = true;
            return received;
        }

        // ---- finding ----

        /// <summary>An active object by name, or by a path of names such as "UI Root/Camera".</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Scene.Roots.ToArray())
            {
                GameObject found = FindFrom(root, parts, rootOnly);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindFrom(GameObject go, string[] parts, bool rootOnly)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == parts[0])
            {
                GameObject at = go;
                for (int i = 1; i < parts.Length && at != null; i++)
                {
                    GameObject next = null;
                    foreach (Transform child in at.mTransform.mChildren)
                        if (child.mGameObject.name == parts[i] && child.mGameObject.activeInHierarchy) { next = child.mGameObject; break; }
                    at = next;
                }
                if (at != null) return at;
            }
            if (rootOnly) return null;
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                GameObject found = FindFrom(child.mGameObject, parts, false);
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (Component c in Scene.ActiveComponents())
                if (c is Transform && c.mGameObject.tag == tag) return c.mGameObject;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Component c in Scene.ActiveComponents())
                if (c is Transform && c.mGameObject.tag == tag) list.Add(c.mGameObject);
            return list.ToArray();
        }

        /// <summary>
        /// Every primitive gets only a MeshRenderer and a BoxCollider here, with no MeshFilter or
        /// mesh, while Unity adds a MeshFilter holding the matching mesh and a collider fitted to
        /// the shape, such as a SphereCollider for a sphere.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
