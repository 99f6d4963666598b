// Stand-in for Unity's UnityEngine.Component (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return mGameObject.GetComponentsInChildren<T>(pIncludeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public Renderer renderer { get { return mGameObject.renderer; } }
        public Animation animation { get { return mGameObject.animation; } }
        public AudioSource audio { get { return mGameObject.audio; } }
        public Collider collider { get { return mGameObject.collider; } }

        /// <summary>Not Unity: lets an engine component drop the run-time state a clone must not share.</summary>
        internal virtual void AfterClone()
        {
        }

        internal override void DestroyNow()
        {
            if (mIsDestroyed)
            {
                return;
            }
            // Destroying the Transform here destroys its whole object and that object's children.
            // Unity refuses instead and logs an error that a Transform can't be destroyed.
            if (this is Transform)
            {
                mGameObject.DestroyNow();
                return;
            }
            Behaviour tBehaviour = this as Behaviour;
            if (tBehaviour != null && tBehaviour.isActiveAndEnabled)
            {
                PlayerLoop.BehaviourDisabled(tBehaviour);
            }
            PlayerLoop.ComponentDestroyed(this);
            mGameObject.mComponents.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                bool tWasActive = isActiveAndEnabled;
                mEnabled = value;
                if (mGameObject != null && tWasActive != isActiveAndEnabled)
                {
                    if (value)
                    {
                        PlayerLoop.BehaviourEnabled(this);
                    }
                    else
                    {
                        PlayerLoop.BehaviourDisabled(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }
}
