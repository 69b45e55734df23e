// Stand-in for the engine's coroutine scheduler: resumes each running coroutine when what it yielded is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> msRunning = new List<Coroutine>();

        internal static void Clear() { msRunning.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            msRunning.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.mOwner == owner) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in msRunning.ToArray())
                if (co.mOwner == owner && co.mRoot == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in msRunning.ToArray())
                if (co.mOwner == owner && co.mMethodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (msRunning.Count == 0) return;
            foreach (Coroutine co in msRunning.ToArray())
                if (ReferenceEquals(co.mOwner, owner)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.mDone = true;
            co.mStack.Clear();
            msRunning.Remove(co);
        }

        /// <summary>The pass after Update: everything not waiting for the end of the frame.</summary>
        internal static void ResumeFrame() { Resume(false); }

        /// <summary>The pass after rendering would have happened: WaitForEndOfFrame.</summary>
        internal static void ResumeEndOfFrame() { Resume(true); }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in msRunning.ToArray())
            {
                if (co.mDone) continue;
                MonoBehaviour owner = co.mOwner;
                if (owner.mDestroyed || owner.mGameObject == null || !owner.mGameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.mWait)
            {
                case Coroutine.Wait.EndOfFrame: return endOfFrame;
                case Coroutine.Wait.NextFrame: return !endOfFrame && Time.frameCount > co.mYieldFrame;
                case Coroutine.Wait.Seconds: return !endOfFrame && Time.frameCount > co.mYieldFrame && Time.time >= co.mResumeTime - 1e-5f;
                case Coroutine.Wait.Other: return !endOfFrame && co.mOther.mDone;
                case Coroutine.Wait.Condition: return !endOfFrame && co.mCondition();
            }
            return false;
        }

        static void Step(Coroutine co)
        {
            while (!co.mDone && co.mStack.Count > 0)
            {
                IEnumerator e = co.mStack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex)
                {
                    Finish(co);
                    Scene.Report(ex);
                    return;
                }
                if (co.mDone) return;
                if (!moved)
                {
                    co.mStack.Pop();
                    continue;
                }
                object y = e.Current;
                co.mYieldFrame = Time.frameCount;
                co.mCondition = null;
                co.mOther = null;
                if (y == null) { co.mWait = Coroutine.Wait.NextFrame; return; }
                if (y is WaitForSeconds wfs)
                {
                    co.mWait = Coroutine.Wait.Seconds;
                    co.mResumeTime = Time.time + wfs.mSeconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { co.mWait = Coroutine.Wait.EndOfFrame; return; }
                if (y is Coroutine other)
                {
                    if (other.mDone) continue;
                    co.mWait = Coroutine.Wait.Other;
                    co.mOther = other;
                    return;
                }
                if (y is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) continue;
                    co.mWait = Coroutine.Wait.Condition;
                    co.mCondition = () => !custom.keepWaiting;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone) continue;
                    co.mWait = Coroutine.Wait.Condition;
                    co.mCondition = () => op.isDone;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    co.mStack.Push(nested);
                    continue;
                }
                // Any other yielded value, WaitForFixedUpdate included, resumes after the next
                // frame's Update here, unlike Unity, which resumes WaitForFixedUpdate after the
                // next FixedUpdate.
                co.mWait = Coroutine.Wait.NextFrame;
                return;
            }
            if (!co.mDone) Finish(co);
        }
    }
}
