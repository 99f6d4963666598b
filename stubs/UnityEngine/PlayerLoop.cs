// Not a Unity type: the engine stand-in's own player loop, driven by the host (GameHost) and the
// tests one frame at a time. It keeps the scene's objects, calls the Unity messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, ...) and resumes coroutines as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<Object> sDestroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> sDelayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        private static List<Component> sDeferred;
        private static int sAssetDepth;

        #region Objects
        internal static bool BuildingAssets
        {
            get { return sAssetDepth > 0; }
        }

        internal static void Register(GameObject pObject)
        {
            if (!pObject.mIsAsset)
            {
                sObjects.Add(pObject);
            }
        }

        internal static void Unregister(GameObject pObject)
        {
            sObjects.Remove(pObject);
        }

        /// <summary>The live objects of the scene (not the prefabs and placeholders kept as assets).</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return sObjects.Where(o => !o.mIsDestroyed).ToArray();
        }

        /// <summary>
        /// Builds objects as a level or prefab is built: Awake and OnEnable wait until the whole build is
        /// done (as in a loaded scene), and an asset build (a prefab) stays out of the scene and gets no
        /// messages at all.
        /// </summary>
        public static T Build<T>(Func<T> pBuilder, bool pAsAsset = false)
        {
            List<Component> tOuter = sDeferred;
            sDeferred = new List<Component>();
            if (pAsAsset)
            {
                sAssetDepth++;
            }
            T tResult;
            List<Component> tBuilt = sDeferred;
            try
            {
                tResult = pBuilder();
            }
            finally
            {
                if (pAsAsset)
                {
                    sAssetDepth--;
                }
                sDeferred = tOuter;
            }
            if (!pAsAsset)
            {
                Awaken(tBuilt);
            }
            return tResult;
        }

        internal static void Awaken(List<Component> pComponents)
        {
            foreach (Component tComponent in pComponents.Distinct().ToArray())
            {
                if (sDeferred != null)
                {
                    sDeferred.Add(tComponent);
                }
                else
                {
                    ComponentAdded(tComponent);
                }
            }
        }

        internal static void ComponentAdded(Component pComponent)
        {
            if (sDeferred != null)
            {
                sDeferred.Add(pComponent);
                return;
            }
            MonoBehaviour tBehaviour = pComponent as MonoBehaviour;
            if (tBehaviour == null || tBehaviour.mGameObject.mIsAsset || !tBehaviour.mGameObject.activeInHierarchy)
            {
                return;
            }
            Wake(tBehaviour);
        }

        private static void Wake(MonoBehaviour pBehaviour)
        {
            if (!pBehaviour.mAwoken)
            {
                pBehaviour.mAwoken = true;
                Invoke(pBehaviour, "Awake", null);
            }
            if (pBehaviour.mEnabled && !pBehaviour.mIsDestroyed && pBehaviour.mGameObject.activeInHierarchy)
            {
                Invoke(pBehaviour, "OnEnable", null);
            }
        }

        internal static void ActivityChanged(GameObject pObject, bool pActive)
        {
            if (pObject.mIsAsset)
            {
                return;
            }
            List<MonoBehaviour> tBehaviours = new List<MonoBehaviour>();
            CollectActivity(pObject, tBehaviours);
            if (pActive && sDeferred != null)
            {
                sDeferred.AddRange(tBehaviours.Cast<Component>());
                return;
            }
            foreach (MonoBehaviour tBehaviour in tBehaviours)
            {
                if (pActive)
                {
                    Wake(tBehaviour);
                }
                else if (tBehaviour.mAwoken && tBehaviour.mEnabled)
                {
                    Invoke(tBehaviour, "OnDisable", null);
                    tBehaviour.StopAllCoroutines();
                }
            }
        }

        private static void CollectActivity(GameObject pObject, List<MonoBehaviour> pBehaviours)
        {
            if (!pObject.mActiveSelf)
            {
                return;
            }
            pBehaviours.AddRange(pObject.mComponents.OfType<MonoBehaviour>());
            foreach (Transform tChild in pObject.transform.Children.ToArray())
            {
                CollectActivity(tChild.gameObject, pBehaviours);
            }
        }

        internal static void BehaviourEnabled(Behaviour pBehaviour)
        {
            MonoBehaviour tBehaviour = pBehaviour as MonoBehaviour;
            if (tBehaviour != null && !tBehaviour.mGameObject.mIsAsset)
            {
                // Wake sends Awake even when the object is inactive, so enabling a behaviour on an
                // inactive object awakes it here, while Unity waits until the object becomes
                // active.
                Wake(tBehaviour);
            }
        }

        internal static void BehaviourDisabled(Behaviour pBehaviour)
        {
            MonoBehaviour tBehaviour = pBehaviour as MonoBehaviour;
            // OnDisable goes to any awoken behaviour here, even one whose object is inactive,
            // while Unity sends it only to a behaviour that was enabled on an active object.
            if (tBehaviour != null && tBehaviour.mAwoken)
            {
                Invoke(tBehaviour, "OnDisable", null);
            }
        }

        internal static void ComponentDestroyed(Component pComponent)
        {
            MonoBehaviour tBehaviour = pComponent as MonoBehaviour;
            if (tBehaviour != null)
            {
                if (tBehaviour.mAwoken)
                {
                    Invoke(tBehaviour, "OnDestroy", null);
                }
                tBehaviour.StopAllCoroutines();
            }
        }

        internal static void QueueDestroy(Object pObject)
        {
            sDestroyQueue.Add(pObject);
        }

        internal static void DestroyLater(Object pObject, float pTime)
        {
            sDelayedDestroys.Add(new KeyValuePair<Object, float>(pObject, pTime));
        }
        #endregion

        #region Messages
        private static MethodInfo FindMethod(Type pType, string pName, bool pWithArgument)
        {
            string tKey = pType.FullName + ":" + pName + ":" + pWithArgument;
            MethodInfo tMethod;
            if (!sMethods.TryGetValue(tKey, out tMethod))
            {
                for (Type tType = pType; tType != null && tMethod == null; tType = tType.BaseType)
                {
                    foreach (MethodInfo tCandidate in tType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (tCandidate.Name == pName && tCandidate.GetParameters().Length == (pWithArgument ? 1 : 0))
                        {
                            tMethod = tCandidate;
                            break;
                        }
                    }
                }
                sMethods[tKey] = tMethod;
            }
            return tMethod;
        }

        /// <summary>Calls a Unity message by name, as SendMessage does; false if the behaviour has no such method.</summary>
        internal static bool Invoke(MonoBehaviour pBehaviour, string pName, object pValue)
        {
            bool tFound = FindMethod(pBehaviour.GetType(), pName, false) != null || FindMethod(pBehaviour.GetType(), pName, true) != null;
            if (tFound)
            {
                InvokeForResult(pBehaviour, pName, pValue);
            }
            return tFound;
        }

        internal static object InvokeForResult(MonoBehaviour pBehaviour, string pName, object pValue)
        {
            MethodInfo tMethod = FindMethod(pBehaviour.GetType(), pName, pValue != null);
            object[] tArguments = null;
            if (tMethod == null && pValue == null)
            {
                tMethod = FindMethod(pBehaviour.GetType(), pName, true);
                if (tMethod != null)
                {
                    ParameterInfo tParameter = tMethod.GetParameters()[0];
                    tArguments = new object[] { tParameter.ParameterType.IsValueType ? Activator.CreateInstance(tParameter.ParameterType) : null };
                }
            }
            else if (tMethod == null && pValue != null)
            {
                tMethod = FindMethod(pBehaviour.GetType(), pName, false);
            }
            else if (pValue != null)
            {
                tArguments = new object[] { pValue };
            }
            if (tMethod == null)
            {
                return null;
            }
            try
            {
                object tResult = tMethod.Invoke(pBehaviour, tArguments);
                System.Collections.IEnumerator tRoutine = tResult as System.Collections.IEnumerator;
                if (tRoutine != null && tMethod.ReturnType == typeof(System.Collections.IEnumerator) && pName != null
                    && IsUnityMessage(pName))
                {
                    pBehaviour.StartCoroutine(tRoutine);
                }
                return tResult;
            }
            catch (TargetInvocationException tException)
            {
                Debug.LogException(tException.InnerException);
                return null;
            }
        }

        private static bool IsUnityMessage(string pName)
        {
            return pName == "Start" || pName == "OnLevelWasLoaded" || pName == "Awake" || pName == "OnEnable";
        }

        /// <summary>Sends a Unity message such as OnApplicationPause to every live behaviour.</summary>
        public static void Broadcast(string pName, object pValue = null)
        {
            foreach (MonoBehaviour tBehaviour in LiveBehaviours())
            {
                Invoke(tBehaviour, pName, pValue);
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> tBehaviours = new List<MonoBehaviour>();
            foreach (GameObject tObject in sObjects.ToArray())
            {
                if (!tObject.mIsDestroyed && tObject.activeInHierarchy)
                {
                    foreach (Component tComponent in tObject.mComponents.ToArray())
                    {
                        MonoBehaviour tBehaviour = tComponent as MonoBehaviour;
                        if (tBehaviour != null && tBehaviour.mEnabled && tBehaviour.mAwoken && !tBehaviour.mIsDestroyed)
                        {
                            tBehaviours.Add(tBehaviour);
                        }
                    }
                }
            }
            return tBehaviours;
        }

        private static bool IsLive(MonoBehaviour pBehaviour)
        {
            return !pBehaviour.mIsDestroyed && pBehaviour.mEnabled && pBehaviour.mGameObject.activeInHierarchy;
        }
        #endregion

        #region Frame
        /// <summary>Runs one frame of the player loop with the given real time step.</summary>
        public static void Step(float pDeltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = pDeltaTime;
            // realtimeSinceStartup only advances by the steps given, not by the wall clock as in
            // Unity.
            Time.realtimeSinceStartup += pDeltaTime;
            // Unity caps deltaTime at Time.maximumDeltaTime, but here any step, however large, is
            // passed on, scaled only by timeScale.
            Time.deltaTime = pDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            // Start runs once, before the first Update, for every behaviour that is live by now.
            bool tStarted = true;
            while (tStarted)
            {
                tStarted = false;
                foreach (MonoBehaviour tBehaviour in LiveBehaviours())
                {
                    if (!tBehaviour.mStarted && IsLive(tBehaviour))
                    {
                        tBehaviour.mStarted = true;
                        tStarted = true;
                        Invoke(tBehaviour, "Start", null);
                    }
                }
            }

            // Unlike Unity's frame, this loop sends no FixedUpdate and no OnGUI and runs no
            // physics step.
            foreach (MonoBehaviour tBehaviour in LiveBehaviours())
            {
                if (tBehaviour.mStarted && IsLive(tBehaviour))
                {
                    Invoke(tBehaviour, "Update", null);
                }
            }

            ResumeCoroutines(false);
            Animation.AdvanceAll(Time.deltaTime);
            AudioSource.AdvanceAll(Time.deltaTime);
            ParticleSystem.AdvanceAll(Time.deltaTime);

            foreach (MonoBehaviour tBehaviour in LiveBehaviours())
            {
                if (tBehaviour.mStarted && IsLive(tBehaviour))
                {
                    Invoke(tBehaviour, "LateUpdate", null);
                }
            }

            ResumeCoroutines(true);
            EndFrame();
        }

        private static void ResumeCoroutines(bool pEndOfFrame)
        {
            List<Coroutine> tReady = new List<Coroutine>();
            foreach (GameObject tObject in sObjects.ToArray())
            {
                if (tObject.mIsDestroyed || !tObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour tBehaviour in tObject.mComponents.OfType<MonoBehaviour>().ToArray())
                {
                    foreach (Coroutine tCoroutine in tBehaviour.mCoroutines.ToArray())
                    {
                        if (tCoroutine.IsReady(pEndOfFrame))
                        {
                            tReady.Add(tCoroutine);
                        }
                    }
                }
            }
            foreach (Coroutine tCoroutine in tReady)
            {
                if (!tCoroutine.Owner.mIsDestroyed && tCoroutine.Owner.mGameObject.activeInHierarchy)
                {
                    tCoroutine.MoveNext();
                }
            }
        }

        private static void EndFrame()
        {
            foreach (KeyValuePair<Object, float> tEntry in sDelayedDestroys.ToArray())
            {
                if (tEntry.Value <= Time.time)
                {
                    sDelayedDestroys.Remove(tEntry);
                    Object.Destroy(tEntry.Key);
                }
            }
            while (sDestroyQueue.Count > 0)
            {
                Object[] tQueue = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object tObject in tQueue)
                {
                    tObject.DestroyNow();
                }
            }
            Application.LoadPendingLevel();
        }

        /// <summary>Destroys every scene object that is not kept with DontDestroyOnLoad.</summary>
        internal static void ClearLevel()
        {
            foreach (GameObject tObject in sObjects.ToArray())
            {
                if (!tObject.mIsDestroyed && tObject.transform.parent == null && !tObject.mKeepOnLoad)
                {
                    tObject.DestroyNow();
                }
            }
        }

        /// <summary>Forgets every object, asset, level, time and input (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject tObject in sObjects.ToArray())
            {
                tObject.mIsDestroyed = true;
                foreach (Component tComponent in tObject.mComponents)
                {
                    tComponent.mIsDestroyed = true;
                }
            }
            sObjects.Clear();
            sDestroyQueue.Clear();
            sDelayedDestroys.Clear();
            sDeferred = null;
            sAssetDepth = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.realtimeSinceStartup = 0f;
            Input.Reset();
            Animation.Reset();
            AudioSource.Reset();
            ParticleSystem.Reset();
            Application.Reset();
            Resources.Reset();
        }
        #endregion
    }
}
