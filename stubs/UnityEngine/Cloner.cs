// Stand-in for the engine's Instantiate: copies a GameObject hierarchy with its components and their saved fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly msStubs = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component comp) srcRoot = comp.gameObject;
            if (srcRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dstRoot = CloneTree(srcRoot, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            dstRoot.name = srcRoot.name + "(Clone)";

            Transform src = srcRoot.transform, dst = dstRoot.transform;
            dstRoot.mIsAsset = false;
            if (parent != null)
            {
                dst.mParent = parent;
                parent.mChildren.Add(dst);
                if (position.HasValue)
                {
                    dst.position = position.Value;
                    dst.rotation = rotation.Value;
                }
                else if (worldPositionStays)
                {
                    dst.position = src.position;
                    dst.rotation = src.rotation;
                }
            }
            else
            {
                Scene.Roots.Add(dstRoot);
                if (position.HasValue)
                {
                    dst.mLocalPosition = position.Value;
                    dst.mLocalRotation = rotation.Value;
                }
                else
                {
                    dst.mLocalPosition = src.position;
                    dst.mLocalRotation = src.rotation;
                }
            }
            Scene.RefreshTree(dstRoot);
            return original is GameObject ? dstRoot : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.mName, true);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.mActiveSelf = src.mActiveSelf;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.mLocalPosition = st.mLocalPosition;
            dt.mLocalRotation = st.mLocalRotation;
            dt.mLocalScale = st.mLocalScale;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.mChildren)
            {
                if (child.mGameObject.mDestroyed) continue;
                GameObject cc = CloneTree(child.mGameObject, map, pairs);
                cc.mIsAsset = false;
                cc.transform.mParent = dt;
                dt.mChildren.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (IsSaved(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
            if (src is Behaviour sb) ((Behaviour)dst).mEnabled = sb.mEnabled;
        }

        /// <summary>
        /// Whether a field travels with its component. The stand-ins' own fields all do; a game field does
        /// when the engine would save it: public or [SerializeField], not readonly, of a savable type.
        /// </summary>
        internal static bool IsSaved(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == msStubs) return true;
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSavable(f.FieldType);
        }

        static bool IsSavable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // A one-dimensional array or List whose elements are themselves arrays or Lists counts
            // as savable here, though Unity's serializer skips nested arrays and lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSavable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSavable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null in the copy, whereas Unity's serializer gives a null field of a
            // plain [Serializable] class type a fresh instance.
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value) copy[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            // Plain [Serializable] objects are copied field by field only down to eight levels,
            // and deeper ones, like any other reference type, end up shared with the original,
            // unlike Unity's serializer, which copies such objects and stops at a depth of ten.
            if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (IsSaved(f)) f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
