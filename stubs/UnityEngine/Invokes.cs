// Stand-in for the engine's Invoke timers: MonoBehaviour.Invoke and InvokeRepeating calls waiting for their time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Run, once per frame after Update, calls every due entry once and drops one-shot entries
    /// (negative rate) and destroyed owners. Repeating entries move a rate later, or a frame later
    /// at rate zero.
    /// </summary>
    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        static readonly List<Entry> msEntries = new List<Entry>();

        internal static void Clear() { msEntries.Clear(); }

        internal static void Add(MonoBehaviour owner, string method, float delay, float rate)
        {
            msEntries.Add(new Entry { Owner = owner, Method = method, Due = Time.time + delay, Rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            msEntries.RemoveAll(e => ReferenceEquals(e.Owner, owner) && e.Method == method);
        }

        internal static void CancelAll(MonoBehaviour owner)
        {
            msEntries.RemoveAll(e => ReferenceEquals(e.Owner, owner));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in msEntries)
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) return true;
            return false;
        }

        internal static void Run()
        {
            if (msEntries.Count == 0) return;
            float now = Time.time;
            foreach (Entry e in msEntries.ToArray())
            {
                if (e.Owner.mDestroyed) { msEntries.Remove(e); continue; }
                if (now + 1e-5f < e.Due) continue;
                if (e.Rate < 0f) msEntries.Remove(e);
                else e.Due += e.Rate > 0f ? e.Rate : Time.deltaTime;
                Scene.Call(e.Owner, e.Method);
            }
        }
    }
}
