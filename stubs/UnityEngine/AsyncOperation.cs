// Stand-in for UnityEngine's AsyncOperation: a background operation a coroutine can wait for; the stand-in's finish at once.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone = true;

        public bool isDone { get { return mDone; } }
        public float progress { get { return mDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (mDone) value(this); }
            remove { }
        }
    }
}
