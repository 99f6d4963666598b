// Not a Unity type: how the engine stand-in's Object.Instantiate clones. A GameObject is cloned with its
// whole tree; engine components keep all their state, scripts their serialized fields (public or
// [SerializeField]); references to objects inside the tree point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Instantiator
    {
        internal static Object Clone(Object pOriginal, Vector3? pPosition, Quaternion? pRotation)
        {
            if (pOriginal == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject tSource = pOriginal as GameObject;
            Component tSourceComponent = pOriginal as Component;
            if (tSource == null && tSourceComponent != null)
            {
                tSource = tSourceComponent.gameObject;
            }
            if (tSource == null)
            {
                return CloneAsset(pOriginal);
            }
            Dictionary<Object, Object> tMap = new Dictionary<Object, Object>(new ReferenceComparer());
            GameObject tClone = PlayerLoop.Build(() =>
            {
                GameObject tRoot = CloneTree(tSource, null, tMap);
                foreach (KeyValuePair<Object, Object> tPair in new List<KeyValuePair<Object, Object>>(tMap))
                {
                    Component tComponent = tPair.Key as Component;
                    if (tComponent != null && !(tComponent is Transform))
                    {
                        CopyFields(tComponent, (Component)tPair.Value, tMap);
                    }
                }
                tRoot.name = tSource.name + "(Clone)";
                if (pPosition.HasValue)
                {
                    tRoot.transform.position = pPosition.Value;
                    tRoot.transform.rotation = pRotation.Value;
                }
                return tRoot;
            });
            return tSourceComponent != null ? tMap[tSourceComponent] : tClone;
        }

        private static GameObject CloneTree(GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
        {
            GameObject tClone = new GameObject(pSource.name);
            tClone.tag = pSource.tag;
            tClone.layer = pSource.layer;
            tClone.mActiveSelf = pSource.mActiveSelf;
            pMap[pSource] = tClone;
            pMap[pSource.transform] = tClone.transform;
            Transform tTrans = tClone.transform;
            tTrans.localPosition = pSource.transform.localPosition;
            tTrans.localRotation = pSource.transform.localRotation;
            tTrans.localScale = pSource.transform.localScale;
            if (pParent != null)
            {
                tTrans.SetParent(pParent, false);
            }
            foreach (Component tComponent in pSource.mComponents)
            {
                if (tComponent is Transform)
                {
                    continue;
                }
                Component tNew = (Component)Activator.CreateInstance(tComponent.GetType(), true);
                tClone.AttachComponent(tNew);
                PlayerLoop.ComponentAdded(tNew);
                pMap[tComponent] = tNew;
            }
            foreach (Transform tChild in pSource.transform.Children.ToArray())
            {
                CloneTree(tChild.gameObject, tTrans, pMap);
            }
            return tClone;
        }

        private static void CopyFields(Component pSource, Component pTarget, Dictionary<Object, Object> pMap)
        {
            bool tScript = pSource is MonoBehaviour && !IsEngineType(pSource.GetType());
            for (Type tType = pSource.GetType(); tType != null && tType != typeof(Component); tType = tType.BaseType)
            {
                bool tEngine = IsEngineType(tType);
                foreach (FieldInfo tField in tType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (tEngine && tScript && tType != pSource.GetType() && IsEngineBookkeeping(tField))
                    {
                        continue;
                    }
                    if (!tEngine && !tField.IsPublic && tField.GetCustomAttributes(typeof(SerializeField), true).Length == 0)
                    {
                        continue;
                    }
                    if (tEngine && IsEngineBookkeeping(tField))
                    {
                        continue;
                    }
                    if ((tField.IsInitOnly && !tEngine) || typeof(Delegate).IsAssignableFrom(tField.FieldType))
                    {
                        continue;
                    }
                    tField.SetValue(pTarget, Remap(tField.GetValue(pSource), pMap));
                }
            }
            Behaviour tBehaviour = pSource as Behaviour;
            if (tBehaviour != null)
            {
                ((Behaviour)pTarget).mEnabled = tBehaviour.mEnabled;
            }
            pTarget.AfterClone();
        }

        private static bool IsEngineType(Type pType)
        {
            return pType.Assembly == typeof(Object).Assembly;
        }

        private static bool IsEngineBookkeeping(FieldInfo pField)
        {
            return pField.DeclaringType == typeof(MonoBehaviour) || pField.DeclaringType == typeof(Behaviour)
                || pField.DeclaringType == typeof(Object);
        }

        private static object Remap(object pValue, Dictionary<Object, Object> pMap)
        {
            Object tObject = pValue as Object;
            if (!ReferenceEquals(tObject, null))
            {
                Object tMapped;
                return pMap.TryGetValue(tObject, out tMapped) ? tMapped : pValue;
            }
            Array tArray = pValue as Array;
            if (tArray != null)
            {
                Array tCopy = (Array)tArray.Clone();
                for (int i = 0; i < tCopy.Length; i++)
                {
                    tCopy.SetValue(Remap(tCopy.GetValue(i), pMap), i);
                }
                return tCopy;
            }
            IList tList = pValue as IList;
            if (tList != null && pValue.GetType().IsGenericType && pValue.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList tCopy = (IList)Activator.CreateInstance(pValue.GetType());
                foreach (object tItem in tList)
                {
                    tCopy.Add(Remap(tItem, pMap));
                }
                return tCopy;
            }
            // Any other reference, such as an instance of a plain serializable class or a
            // dictionary, ends up shared between source and clone in this stub; Unity gives the
            // clone its own copy of a serializable class and does not serialize a dictionary at
            // all.
            return pValue;
        }

        private static Object CloneAsset(Object pOriginal)
        {
            Material tMaterial = pOriginal as Material;
            if (tMaterial != null)
            {
                // The copy keeps the source's name in this stub, whereas Unity's Instantiate gives
                // every clone the source's name with "(Clone)" after it, as the texture branch
                // below does.
                return new Material(tMaterial);
            }
            Texture2D tTexture = pOriginal as Texture2D;
            if (tTexture != null)
            {
                Texture2D tCopy = new Texture2D(tTexture.width, tTexture.height);
                tCopy.SetPixels(tTexture.GetPixels());
                tCopy.Apply();
                tCopy.name = tTexture.name + "(Clone)";
                return tCopy;
            }
            // Any other asset type comes back as the very same instance in this stub, whereas
            // Unity's Instantiate makes a new copy of any object it is given.
            return pOriginal;
        }

        private class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object pLeft, Object pRight)
            {
                return ReferenceEquals(pLeft, pRight);
            }

            public int GetHashCode(Object pObject)
            {
                return pObject.GetInstanceID();
            }
        }
    }
}
