// Stand-in for UnityEngine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mEnableCalled;
        internal bool mStartCalled;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                Scene.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !mDestroyed && mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }
}
