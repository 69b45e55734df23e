// Stand-in for UnityEngine's Coroutine: the handle of a running coroutine, which another coroutine can yield to wait for it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other, Condition }

        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoot;
        internal readonly string mMethodName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        internal Wait mWait;
        internal int mYieldFrame;
        internal float mResumeTime;
        internal Coroutine mOther;
        internal Func<bool> mCondition;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            mOwner = owner;
            mRoot = routine;
            mMethodName = methodName;
            mStack.Push(routine);
        }
    }
}
