// Stand-in for UnityEngine's Component: a part attached to a GameObject, forwarding lookups and messages to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;
        /// <summary>Created while a scene is being built; its Awake waits for the build to end.</summary>
        internal bool mDeferred;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : mName; }
            set { if (mGameObject != null) mGameObject.name = value; else mName = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        /// <summary>
        /// A plain string comparison, so an undefined tag just gives false here, while Unity logs
        /// an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) { return mGameObject.tag == t; }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return mGameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { mGameObject.GetComponentsInChildren<T>(includeInactive, result); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return mGameObject.GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return mGameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { mGameObject.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { mGameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { mGameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { mGameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, parameter, options); }
    }
}
