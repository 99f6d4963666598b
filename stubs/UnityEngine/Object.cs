// Stand-in for Unity's UnityEngine.Object (engine stand-in, written from the game's callers).
// Destroyed objects compare equal to null, as in Unity; Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextInstanceId = 1;
        private readonly int mInstanceId = sNextInstanceId++;
        private string mName = string.Empty;
        internal bool mIsDestroyed;
        internal bool mDestroyPending;

        // A component's name is its object's, as in Unity.
        public string name
        {
            get
            {
                Component tComponent = this as Component;
                return tComponent != null && tComponent.mGameObject != null ? tComponent.mGameObject.name : mName;
            }
            set
            {
                Component tComponent = this as Component;
                if (tComponent != null && tComponent.mGameObject != null)
                {
                    tComponent.mGameObject.name = value;
                }
                else
                {
                    mName = value ?? string.Empty;
                }
            }
        }

        public int GetInstanceID()
        {
            return mInstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object pOther)
        {
            return this == (pOther as Object);
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        private static bool IsAlive(Object pObject)
        {
            return !ReferenceEquals(pObject, null) && !pObject.mIsDestroyed;
        }

        public static bool operator ==(Object pLeft, Object pRight)
        {
            bool tLeftAlive = IsAlive(pLeft);
            bool tRightAlive = IsAlive(pRight);
            if (!tLeftAlive || !tRightAlive)
            {
                return tLeftAlive == tRightAlive;
            }
            return ReferenceEquals(pLeft, pRight);
        }

        public static bool operator !=(Object pLeft, Object pRight)
        {
            return !(pLeft == pRight);
        }

        #region Destroy
        public static void Destroy(Object pObject)
        {
            Destroy(pObject, 0f);
        }

        public static void Destroy(Object pObject, float pDelay)
        {
            if (!IsAlive(pObject) || pObject.mDestroyPending)
            {
                return;
            }
            if (pDelay > 0f)
            {
                PlayerLoop.DestroyLater(pObject, Time.time + pDelay);
                return;
            }
            pObject.mDestroyPending = true;
            PlayerLoop.QueueDestroy(pObject);
        }

        internal virtual void DestroyNow()
        {
            mIsDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object pObject)
        {
            GameObject tObject = pObject as GameObject;
            if (tObject == null && pObject is Component)
            {
                tObject = ((Component)pObject).gameObject;
            }
            if (tObject != null)
            {
                tObject.transform.root.gameObject.mKeepOnLoad = true;
            }
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object pOriginal)
        {
            return Instantiator.Clone(pOriginal, null, null);
        }

        public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation)
        {
            return Instantiator.Clone(pOriginal, pPosition, pRotation);
        }

        public static T Instantiate<T>(T pOriginal) where T : Object
        {
            return (T)Instantiator.Clone(pOriginal, null, null);
        }
        #endregion

        #region Find
        public static Object FindObjectOfType(Type pType)
        {
            return FindObjectsOfType(pType).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type pType)
        {
            List<Object> tFound = new List<Object>();
            foreach (GameObject tObject in PlayerLoop.SceneObjects())
            {
                if (!tObject.activeInHierarchy)
                {
                    continue;
                }
                if (pType.IsInstanceOfType(tObject))
                {
                    tFound.Add(tObject);
                }
                foreach (Component tComponent in tObject.mComponents)
                {
                    if (pType.IsInstanceOfType(tComponent))
                    {
                        tFound.Add(tComponent);
                    }
                }
            }
            return tFound.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }
        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu path is dropped in this stub, whereas Unity's attribute keeps it in its
        /// componentMenu property.
        /// </summary>
        public AddComponentMenu(string pMenu)
        {
        }
    }
}
