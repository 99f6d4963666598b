// Stand-in for Unity's UnityEngine.GameObject (engine stand-in, written from the game's callers).
// Components are kept in order; Awake/OnEnable run when a component joins an active object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeepOnLoad;
        internal bool mIsAsset;
        private Transform mTransform;

        /// <summary>
        /// Any string is taken as a tag here and compared as plain text. Unity throws when the tag
        /// set is not defined in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, unlike Unity, which logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string pName, params Type[] pComponents)
        {
            name = pName;
            mIsAsset = PlayerLoop.BuildingAssets;
            mTransform = new Transform();
            AttachComponent(mTransform);
            PlayerLoop.Register(this);
            foreach (Type tType in pComponents)
            {
                AddComponent(tType);
            }
        }

        #region Activity
        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf || mIsDestroyed)
                {
                    return false;
                }
                Transform tParent = mTransform.parent;
                return tParent == null || tParent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool pValue)
        {
            if (mActiveSelf == pValue)
            {
                return;
            }
            bool tWasActive = activeInHierarchy;
            mActiveSelf = pValue;
            if (tWasActive != activeInHierarchy)
            {
                PlayerLoop.ActivityChanged(this, activeInHierarchy);
            }
        }
        #endregion

        #region Components
        internal void AttachComponent(Component pComponent)
        {
            pComponent.mGameObject = this;
            pComponent.name = name;
            mComponents.Add(pComponent);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type pType)
        {
            Component tComponent = (Component)Activator.CreateInstance(pType, true);
            AttachComponent(tComponent);
            PlayerLoop.ComponentAdded(tComponent);
            return tComponent;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type pType)
        {
            foreach (Component tComponent in mComponents)
            {
                if (pType.IsInstanceOfType(tComponent) && !tComponent.mIsDestroyed)
                {
                    return tComponent;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type pType)
        {
            return mComponents.Where(c => pType.IsInstanceOfType(c) && !c.mIsDestroyed).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type pType)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            Component tFound = GetComponent(pType);
            if (tFound != null)
            {
                return tFound;
            }
            foreach (Transform tChild in mTransform)
            {
                tFound = tChild.gameObject.GetComponentInChildren(pType);
                if (tFound != null)
                {
                    return tFound;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
        {
            return GetComponentsInChildren(typeof(T), pIncludeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type pType, bool pIncludeInactive = false)
        {
            List<Component> tFound = new List<Component>();
            CollectInChildren(pType, pIncludeInactive, tFound);
            return tFound.ToArray();
        }

        private void CollectInChildren(Type pType, bool pIncludeInactive, List<Component> pFound)
        {
            if (!pIncludeInactive && !activeInHierarchy)
            {
                return;
            }
            pFound.AddRange(GetComponents(pType));
            foreach (Transform tChild in mTransform)
            {
                tChild.gameObject.CollectInChildren(pType, pIncludeInactive, pFound);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type pType)
        {
            // Inactive objects on the way up are searched too, unlike Unity's
            // GetComponentInParent, which returns only components on active objects.
            for (Transform tTrans = mTransform; tTrans != null; tTrans = tTrans.parent)
            {
                Component tFound = tTrans.gameObject.GetComponent(pType);
                if (tFound != null)
                {
                    return tFound;
                }
            }
            return null;
        }
        #endregion

        #region Messages
        public void SendMessage(string pMethodName, object pValue, SendMessageOptions pOptions)
        {
            bool tReceived = false;
            foreach (Component tComponent in mComponents.ToArray())
            {
                MonoBehaviour tBehaviour = tComponent as MonoBehaviour;
                if (tBehaviour != null && !tBehaviour.mIsDestroyed)
                {
                    tReceived |= PlayerLoop.Invoke(tBehaviour, pMethodName, pValue);
                }
            }
            if (!tReceived && pOptions == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + pMethodName + " has no receiver!");
            }
        }
        #endregion

        #region Shortcuts
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        #endregion

        #region Find
        public static GameObject Find(string pName)
        {
            if (pName.Contains("/"))
            {
                string tPath = pName.TrimStart('/');
                int tSlash = tPath.IndexOf('/');
                string tRootName = tSlash < 0 ? tPath : tPath.Substring(0, tSlash);
                foreach (GameObject tRoot in PlayerLoop.SceneObjects())
                {
                    if (tRoot.transform.parent == null && tRoot.name == tRootName && tRoot.activeInHierarchy)
                    {
                        Transform tFound = tSlash < 0 ? tRoot.transform : tRoot.transform.Find(tPath.Substring(tSlash + 1));
                        if (tFound != null && tFound.gameObject.activeInHierarchy)
                        {
                            return tFound.gameObject;
                        }
                    }
                }
                return null;
            }
            return PlayerLoop.SceneObjects().FirstOrDefault(o => o.name == pName && o.activeInHierarchy);
        }

        public static GameObject FindWithTag(string pTag)
        {
            return FindGameObjectWithTag(pTag);
        }

        public static GameObject FindGameObjectWithTag(string pTag)
        {
            // A tag that is not defined just finds nothing here, where Unity throws.
            return PlayerLoop.SceneObjects().FirstOrDefault(o => o.tag == pTag && o.activeInHierarchy);
        }
        #endregion

        internal override void DestroyNow()
        {
            if (mIsDestroyed)
            {
                return;
            }
            foreach (Transform tChild in mTransform.Children.ToArray())
            {
                tChild.gameObject.DestroyNow();
            }
            if (activeInHierarchy)
            {
                PlayerLoop.ActivityChanged(this, false);
            }
            foreach (Component tComponent in mComponents.ToArray())
            {
                PlayerLoop.ComponentDestroyed(tComponent);
                tComponent.mIsDestroyed = true;
            }
            mTransform.parent = null;
            base.DestroyNow();
            PlayerLoop.Unregister(this);
        }
    }
}
