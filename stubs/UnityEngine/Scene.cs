// Stand-in for the engine's scene: the one list of live objects, the message calls and the destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();

        /// <summary>While above zero (a scene being built), new components wait for their Awake.</summary>
        internal static int DeferDepth;
        internal static readonly List<Component> Deferred = new List<Component>();

        struct PendingDestroy { public Object Obj; public float Time; }
        static readonly List<PendingDestroy> msPending = new List<PendingDestroy>();

        internal static void Clear()
        {
            foreach (GameObject go in Roots.ToArray()) DestroyNow(go);
            Roots.Clear();
            Components.Clear();
            Deferred.Clear();
            msPending.Clear();
            DeferDepth = 0;
            msMethods.Clear();
            msParameterless.Clear();
        }

        internal static void Register(Component c)
        {
            Components.Add(c);
            if (DeferDepth > 0)
            {
                c.mDeferred = true;
                Deferred.Add(c);
            }
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (Component c in Components.ToArray())
            {
                if (c.mDestroyed || c.mGameObject == null || !c.mGameObject.activeInHierarchy) continue;
                yield return c;
            }
        }

        internal static void Compact()
        {
            Components.RemoveAll(c => c.mDestroyed);
        }

        // ---- messages ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> msMethods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The methods of that name on the most derived type in the chain that declares one.</summary>
        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!msMethods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                msMethods[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            found = Array.Empty<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            byName[name] = found;
            return found;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> msParameterless = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindParameterless(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!msParameterless.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                msParameterless[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            foreach (MethodInfo m in FindMethods(type, name))
                if (m.GetParameters().Length == 0) { found = m; break; }
            byName[name] = found;
            return found;
        }

        /// <summary>
        /// Besides logging the exception as Unity does for a failing message method, the stub also
        /// adds it to EngineHost.Exceptions, first unwrapping the TargetInvocationException that
        /// reflection puts around it.
        /// </summary>
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Calls a parameterless message method; exceptions are reported and swallowed.</summary>
        internal static void Call(Component c, string name)
        {
            MethodInfo m = FindParameterless(c.GetType(), name);
            if (m == null) return;
            object result;
            try { result = m.Invoke(c, null); }
            catch (Exception e) { Report(e); return; }
            if (result is IEnumerator routine && c is MonoBehaviour mb && name == "Start")
                mb.StartCoroutine(routine);
        }

        /// <summary>Delivers a message with an optional argument; true when some method received it.</summary>
        internal static bool Send(Component c, string name, object value, bool hasValue)
        {
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in FindMethods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
            }
            MethodInfo best = hasValue && value != null ? (one ?? zero) : (zero ?? one);
            if (best == null) return false;
            object[] args = null;
            ParameterInfo[] bps = best.GetParameters();
            if (bps.Length == 1)
            {
                object v = value;
                if (v == null && bps[0].ParameterType.IsValueType) v = Activator.CreateInstance(bps[0].ParameterType);
                args = new object[] { v };
            }
            try
            {
                object result = best.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        // ---- activity ----

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
        internal static void Refresh(Component c)
        {
            if (c.mDestroyed || c.mGameObject == null) return;
            if (c.mDeferred) return;
            bool active = c.mGameObject.activeInHierarchy;
            if (active && !c.mAwoken)
            {
                c.mAwoken = true;
                Call(c, "Awake");
                if (c.mDestroyed) return;
                active = c.mGameObject.activeInHierarchy;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                bool should = active && b.mEnabled && !b.mDestroyed;
                if (should && !b.mEnableCalled)
                {
                    b.mEnableCalled = true;
                    Call(b, "OnEnable");
                }
                else if (!should && b.mEnableCalled)
                {
                    b.mEnableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            if (!active && c is MonoBehaviour mono) Coroutines.StopAll(mono);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.mChildren.ToArray()) RefreshTree(child.gameObject);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            msPending.Add(new PendingDestroy { Obj = obj, Time = UnityEngine.Time.time + Math.Max(0f, t) });
        }

        internal static void ProcessDestroys()
        {
            if (msPending.Count == 0) return;
            float now = UnityEngine.Time.time;
            List<Object> due = new List<Object>();
            for (int i = 0; i < msPending.Count; i++)
            {
                if (msPending[i].Time <= now + 1e-5f)
                {
                    due.Add(msPending[i].Obj);
                    msPending.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.mDestroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.mDestroyed) return;
            foreach (Transform child in go.transform.mChildren.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.mComponents.ToArray())
                if (!(c is Transform)) DestroyComponent(c, false);
            Transform t = go.transform;
            if (t.mParent != null) t.mParent.mChildren.Remove(t);
            t.mParent = null;
            Roots.Remove(go);
            t.mDestroyed = true;
            go.mDestroyed = true;
        }

        static void DestroyComponent(Component c, bool removeFromObject)
        {
            if (c.mDestroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null && b.mEnableCalled)
            {
                b.mEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (c.mAwoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.CancelAll(mb);
            }
            c.mDestroyed = true;
            if (removeFromObject && c.mGameObject != null) c.mGameObject.mComponents.Remove(c);
        }
    }
}
