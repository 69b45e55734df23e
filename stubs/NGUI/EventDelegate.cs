// Stand-in for NGUI's EventDelegate: a saved callback (target script + method name, or a direct delegate) and helpers for lists of them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        [NonSerialized] object mValue;
        [NonSerialized] public Type expectedType = typeof(void);
        [NonSerialized] public bool cached;

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; cached = true; }

        public object value
        {
            get
            {
                if (cached) return mValue;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                Type t = obj.GetType();
                PropertyInfo p = t.GetProperty(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null) return p.GetValue(obj, null);
                FieldInfo f = t.GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return f != null ? f.GetValue(obj) : null;
            }
            set { mValue = value; cached = true; }
        }

        public Type type
        {
            get
            {
                if (cached && mValue != null) return mValue.GetType();
                return obj != null ? obj.GetType() : typeof(void);
            }
        }
    }

    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    public bool oneShot;

    [NonSerialized] Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; mCachedCallback = null; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; mCachedCallback = null; }
    }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo m = FindMethod();
                ParameterInfo[] ps = m != null ? m.GetParameters() : new ParameterInfo[0];
                mParameters = new Parameter[ps.Length];
                for (int i = 0; i < ps.Length; i++) mParameters[i] = new Parameter { expectedType = ps[i].ParameterType };
            }
            return mParameters;
        }
    }

    public bool isValid
    {
        get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public bool isEnabled
    {
        get
        {
            if (mCachedCallback != null && mTarget == null) return true;
            return mTarget != null && mTarget.enabled;
        }
    }

    void Set(Callback call)
    {
        mParameters = null;
        mCachedCallback = call;
        if (call != null && call.Target is MonoBehaviour mb)
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
        }
        else
        {
            mTarget = null;
            mMethodName = null;
        }
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
        mParameters = null;
    }

    MethodInfo FindMethod()
    {
        if (mCachedCallback != null) return mCachedCallback.Method;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        MethodInfo[] found = Scene.FindMethods(mTarget.GetType(), mMethodName);
        return found.Length > 0 ? found[0] : null;
    }

    /// <summary>Runs the callback; false when there is nothing valid to run.</summary>
    public bool Execute()
    {
        if (mCachedCallback != null && (ReferenceEquals(mTarget, null) || mTarget))
        {
            mCachedCallback();
            return true;
        }
        if (!mTarget || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo m = FindMethod();
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 0)
        {
            mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
            mCachedCallback();
            return true;
        }
        object[] args = new object[ps.Length];
        Parameter[] pars = parameters;
        for (int i = 0; i < ps.Length; i++)
        {
            object v = i < pars.Length && pars[i] != null ? pars[i].value : null;
            if (v == null && ps[i].ParameterType.IsValueType) v = Activator.CreateInstance(ps[i].ParameterType);
            args[i] = v;
        }
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mCachedCallback = null;
        mParameters = null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb)
        {
            if (cb.Equals(mCachedCallback)) return true;
            return ReferenceEquals(cb.Target, mTarget) && cb.Method.Name == mMethodName;
        }
        if (obj is EventDelegate d)
        {
            if (ReferenceEquals(d, this)) return true;
            if (mCachedCallback != null && mCachedCallback.Equals(d.mCachedCallback)) return true;
            // Two delegates that both have no target are equal here only when their callbacks are,
            // while NGUI compares just target and method name, so there any two such delegates
            // match.
            return mTarget != null && ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mCachedCallback != null ? "[delegate]" : "[none]";
    }

    // ---- lists ----

    /// <summary>Runs each delegate of the list; one-shot ones are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                // An exception from one delegate leaves this loop here, so the later delegates of
                // the list do not run, while NGUI's Execute(list) catches it, logs it with
                // Debug.LogError and goes on.
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list)
            if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        // The copy shares the parameter array of ev here, so editing the parameters of one changes
        // the other, while NGUI gives the copy an array of its own.
        EventDelegate copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback, mParameters = ev.mParameters, oneShot = oneShot };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(ev))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
