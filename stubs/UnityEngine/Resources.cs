// Stand-in for Unity's UnityEngine.Resources (engine stand-in, written from the game's callers).
// The host registers the prefab or placeholder art under each path; an unknown path loads null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> sFactories = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

        /// <summary>Not Unity: the host registers an asset's builder under its Resources path.</summary>
        public static void Register(string pPath, Func<Object> pFactory)
        {
            sFactories[pPath] = pFactory;
            sLoaded.Remove(pPath);
        }

        public static void Register(string pPath, Object pAsset)
        {
            Register(pPath, () => pAsset);
        }

        public static Object Load(string pPath)
        {
            return Load(pPath, typeof(Object));
        }

        public static T Load<T>(string pPath) where T : Object
        {
            return (T)Load(pPath, typeof(T));
        }

        public static Object Load(string pPath, Type pType)
        {
            Object tAsset;
            if (!sLoaded.TryGetValue(pPath, out tAsset) || tAsset == null)
            {
                Func<Object> tFactory;
                if (!sFactories.TryGetValue(pPath, out tFactory))
                {
                    return null;
                }
                tAsset = PlayerLoop.Build(tFactory, true);
                if (tAsset == null)
                {
                    return null;
                }
                sLoaded[pPath] = tAsset;
            }
            return pType.IsInstanceOfType(tAsset) ? tAsset : null;
        }

        public static void UnloadAsset(Object pAsset)
        {
            foreach (KeyValuePair<string, Object> tEntry in new List<KeyValuePair<string, Object>>(sLoaded))
            {
                if (ReferenceEquals(tEntry.Value, pAsset) && !(pAsset is GameObject))
                {
                    sLoaded.Remove(tEntry.Key);
                }
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // In this stub nothing is unloaded and the operation is already done, unlike Unity,
            // which frees unreferenced assets over later frames.
            return new AsyncOperation { isDone = true };
        }

        internal static void Reset()
        {
            sFactories.Clear();
            sLoaded.Clear();
        }
    }
}
