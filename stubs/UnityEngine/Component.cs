// Stand-in for Unity's UnityEngine.Component (engine stand-in, written from the game's callers).
using System;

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

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool CompareTag(string pTag)
        {
            return mGameObject.tag == pTag;
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type pType) { return mGameObject.GetComponent(pType); }
        public Component GetComponent(string pTypeName) { return mGameObject.GetComponent(pTypeName); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type pType) { return mGameObject.GetComponents(pType); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type pType) { return mGameObject.GetComponentInChildren(pType); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return mGameObject.GetComponentsInChildren<T>(pIncludeInactive); }
        public Component[] GetComponentsInChildren(Type pType, bool pIncludeInactive = false) { return mGameObject.GetComponentsInChildren(pType, pIncludeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool pIncludeInactive = false) { return mGameObject.GetComponentsInParent<T>(pIncludeInactive); }

        public void SendMessage(string pMethodName, object pValue = null, SendMessageOptions pOptions = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessage(pMethodName, pValue, pOptions);
        }

        public void SendMessageUpwards(string pMethodName, object pValue = null, SendMessageOptions pOptions = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessageUpwards(pMethodName, pValue, pOptions);
        }

        public void BroadcastMessage(string pMethodName, object pValue = null, SendMessageOptions pOptions = SendMessageOptions.RequireReceiver)
        {
            mGameObject.BroadcastMessage(pMethodName, pValue, pOptions);
        }

        public Renderer renderer { get { return mGameObject.renderer; } }
        public Animation animation { get { return mGameObject.animation; } }
        public AudioSource audio { get { return mGameObject.audio; } }
        public Collider collider { get { return mGameObject.collider; } }
        public ParticleSystem particleSystem { get { return mGameObject.particleSystem; } }
        public Camera camera { get { return mGameObject.camera; } }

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
