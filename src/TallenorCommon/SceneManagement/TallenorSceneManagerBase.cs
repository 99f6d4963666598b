/*
 * Runs a scene's fixed life cycle as a Start coroutine and an Exit coroutine, which call virtual
 * steps in a set order for subclasses to fill in. It also filters touch gestures before handing
 * them to the virtual Process handlers. State moves one way through SceneStatus, and mSceneStatus
 * gates PlayUpdate, PlayEnd and every gesture. The camera pose is kept in static fields shared by
 * all scene managers, while the gesture bookkeeping is two sets per instance that Update clears.
 * The roots made here and the children added through AddDynamicChildObject are destroyed again on
 * exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// The base of every scene manager; it sits on the level's UI root.
    /// Life cycle: the controller hands itself over (MainController), then on the first frame Init (element
    /// types, gesture types and maps, the gesture recognizers); once IsSceneReadyForInitialization, the owned
    /// elements are built (InitBackgroundDistance, InitBackground, InitContent, InitUI), then
    /// ProcessWhenSceneInited, ScenePlay, PlayStart, and PlayUpdate every frame while ScenePlay. PlayEnd leaves
    /// play; once IsSceneReadyForExit, CleanUI, CleanContent, CleanBackground (owned ones), Clean, and the
    /// controller is told (SceneExited).
    /// Touch: a gesture of mValidGestureTypes reaches the Process... chain while ScenePlay, unless it began on
    /// a UI collider (the UI camera's), AllowSceneTouch is false, or a gesture it is inferior to in
    /// mInferiorityGestureMaps has been recognized since the fingers went down.
    /// </summary>
    public abstract class TallenorSceneManagerBase : MonoBehaviour
    {
        #region Enum
        /// <summary>
        /// InitSceneElementTypes combines these into mOwnedSceneElementTypes, and the base neither
        /// builds nor cleans a type that is not set there.
        /// </summary>
        [Flags]
        public enum SceneElementType
        {
            UI = 1 << 0,
            Content = 1 << 1,
            Background = 1 << 2
        }

        /// <summary>
        /// Moves only forward: Start sets ScenePlay, PlayEnd sets SceneWaitExit and Exit sets
        /// SceneExited. Nothing here returns it to an earlier value.
        /// </summary>
        public enum SceneStatus
        {
            SceneWaitInit,
            ScenePlay,
            SceneWaitExit,
            SceneExited
        }
        #endregion

        #region Scene Elements
        private const float DEFAULT_BACKGROUND_DISTANCE = 20f;

        /// <summary>
        /// Null until the MainController setter runs; IsSceneReadyForInitialization waits for it.
        /// </summary>
        protected ITallenorSceneManagerController mMainController;
        protected SceneElementType mOwnedSceneElementTypes;
        protected SceneStatus mSceneStatus = SceneStatus.SceneWaitInit;
        protected Transform mUiRootTrans;
        protected Transform mContentRootTrans;
        protected Transform mBackgroundRootTrans;
        protected Transform mCharacterRootTrans;
        protected Transform mCharacterTrans;
        protected TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
        protected Camera mMainCamera;
        protected float mBackgroundDistance;
        /// <summary>
        /// Filled only by AddDynamicChildObject and emptied only by Clean.
        /// </summary>
        private readonly List<GameObject> mDynamicChildObjects = new List<GameObject>();
        // The main camera lives on across scenes: each scene begins with it where the start level placed it.
        private static Camera mStartCamera;
        private static Vector3 mStartCameraPosition;
        private static Quaternion mStartCameraRotation;

        /// <summary>
        /// Setter only. It needs a controller whose CharacterTrans is set and a camera tagged as
        /// main, or the dereferences below throw.
        /// </summary>
        public virtual ITallenorSceneManagerController MainController
        {
            set
            {
                mMainController = value;
                mCharacterTrans = value.CharacterTrans;
                mCharacterRootTrans = mCharacterTrans.parent;
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                mMainCamera = Camera.main;
                // The pose is recorded only when a different camera is main. The first scene with
                // a given camera fixes the pose, and each later scene with that camera is put back
                // to it, which undoes any moves the scene before made.
                if (mMainCamera != mStartCamera)
                {
                    mStartCamera = mMainCamera;
                    mStartCameraPosition = mMainCamera.transform.localPosition;
                    mStartCameraRotation = mMainCamera.transform.localRotation;
                }
                mMainCamera.transform.localPosition = mStartCameraPosition;
                mMainCamera.transform.localRotation = mStartCameraRotation;
            }
        }
        #endregion

        #region Life Cycle
        /// <summary>
        /// Unity runs this as a coroutine. Init happens on the first frame, even before a
        /// controller is given, and the element build waits for IsSceneReadyForInitialization,
        /// checked once per frame.
        /// </summary>
        private IEnumerator Start()
        {
            Init();
            while (!IsSceneReadyForInitialization)
            {
                yield return null;
            }
            // The distance is set first because InitBackground places and scales the root from it.
            if (Owns(SceneElementType.Background))
            {
                InitBackgroundDistance();
                InitBackground();
            }
            if (Owns(SceneElementType.Content))
            {
                InitContent();
            }
            if (Owns(SceneElementType.UI))
            {
                InitUI();
            }
            ProcessWhenSceneInited();
            // Status is set before PlayStart, so PlayStart may call PlayEnd (which checks for
            // ScenePlay). PlayUpdate begins on the next Update.
            mSceneStatus = SceneStatus.ScenePlay;
            PlayStart();
        }

        private void Update()
        {
            // A touch sequence starts over when no finger is down or every finger has just gone down.
            if (Input.touches.All(t => t.phase == TouchPhase.Began))
            {
                // Clearing here limits the inferiority rules in AcceptGesture to one touch
                // sequence. With no touches, All is true, so the set is emptied on every idle
                // frame.
                mRecognizedGestures.Clear();
            }
            // Update runs from the first frame but does nothing else until Start has set
            // ScenePlay.
            if (mSceneStatus == SceneStatus.ScenePlay)
            {
                PlayUpdate();
            }
        }

        /// <summary>
        /// Started only by PlayEnd. If IsSceneReadyForExit is already true, the whole exit,
        /// including the SceneExited callback, finishes inside the StartCoroutine call.
        /// </summary>
        private IEnumerator Exit()
        {
            while (!IsSceneReadyForExit)
            {
                yield return null;
            }
            // Cleanup runs in the reverse of the build order: UI first, background last.
            if (Owns(SceneElementType.UI))
            {
                CleanUI();
            }
            if (Owns(SceneElementType.Content))
            {
                CleanContent();
            }
            if (Owns(SceneElementType.Background))
            {
                CleanBackground();
            }
            Clean();
            // Status is set before the controller is told, so any code the controller runs sees
            // the scene as exited.
            mSceneStatus = SceneStatus.SceneExited;
            mMainController.SceneExited();
        }

        /// <summary>
        /// True if any bit of pType is owned. With no owned types, the base builds and cleans
        /// nothing, and only Clean runs.
        /// </summary>
        private bool Owns(SceneElementType pType)
        {
            return (mOwnedSceneElementTypes & pType) != 0;
        }

        /// <summary>
        /// InitSceneGestureTypes must fill mValidGestureTypes before the recognizers below are
        /// added, because each is added only for a valid type. An override that skips this base
        /// loses that order.
        /// </summary>
        protected virtual void Init()
        {
            InitSceneElementTypes();
            InitSceneGestureTypes();
            InitSceneGestureMaps();
            AddGestureRecognizer<TapRecognizer>(TallenorGestureType.Tap);
            AddGestureRecognizer<DragRecognizer>(TallenorGestureType.Drag);
            AddGestureRecognizer<PinchRecognizer>(TallenorGestureType.Pinch);
            AddGestureRecognizer<FingerDownDetector>(TallenorGestureType.Down);
            AddGestureRecognizer<FingerUpDetector>(TallenorGestureType.Up);
        }

        protected virtual void InitSceneElementTypes()
        {
        }

        /// <summary>
        /// An override can add a condition but should keep the controller check, because
        /// mMainCamera, set along with the controller, is used by InitBackground.
        /// </summary>
        protected virtual bool IsSceneReadyForInitialization
        {
            // A level the scene loads itself (the dance's 3D level) is in place first.
            get { return mMainController != null && !Application.isLoadingLevel; }
        }

        protected virtual void ProcessWhenSceneInited()
        {
        }

        protected virtual void PlayStart()
        {
        }

        protected virtual void PlayUpdate()
        {
        }

        /// <summary>
        /// The guard makes a second call, or a call made before play, do nothing.
        /// </summary>
        protected virtual void PlayEnd()
        {
            if (mSceneStatus != SceneStatus.ScenePlay)
            {
                return;
            }
            mSceneStatus = SceneStatus.SceneWaitExit;
            StartCoroutine(Exit());
        }

        /// <summary>
        /// Exit polls this once per frame. Returning false holds the scene in SceneWaitExit, with
        /// PlayUpdate stopped and gestures refused.
        /// </summary>
        protected virtual bool IsSceneReadyForExit
        {
            get { return true; }
        }

        protected virtual void Clean()
        {
            // The null check skips children already destroyed elsewhere. Overrides should call
            // this base, or tracked children stay alive.
            foreach (GameObject tChild in mDynamicChildObjects)
            {
                if (tChild != null)
                {
                    Destroy(tChild);
                }
            }
            mDynamicChildObjects.Clear();
        }
        #endregion

        #region Background
        /// <summary>
        /// Called only when the background is owned, just before InitBackground. Override it to
        /// place the root at another depth.
        /// </summary>
        protected virtual void InitBackgroundDistance()
        {
            mBackgroundDistance = DEFAULT_BACKGROUND_DISTANCE;
        }

        // The background root faces the main camera at mBackgroundDistance; one of its units is a screen pixel there.
        protected virtual void InitBackground()
        {
            Transform tCameraTrans = mMainCamera.transform;
            mBackgroundRootTrans = new GameObject("Background Root").transform;
            mBackgroundRootTrans.position = tCameraTrans.position + tCameraTrans.forward * mBackgroundDistance;
            mBackgroundRootTrans.rotation = tCameraTrans.rotation;
            // tPixel spans one screen pixel at the root's depth. For example, a perspective camera
            // with a 60 degree vertical field of view sees 2 × 20 × tan 30° ≈ 23.1 units at
            // distance 20, which over 1000 pixels gives a scale of about 0.023.
            Vector3 tPixel = mMainCamera.ScreenToWorldPoint(new Vector3(0f, 1f, mBackgroundDistance))
                - mMainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, mBackgroundDistance));
            mBackgroundRootTrans.localScale = Vector3.one * tPixel.magnitude;
        }

        protected virtual void CleanBackground()
        {
            if (mBackgroundRootTrans != null)
            {
                Destroy(mBackgroundRootTrans.gameObject);
            }
        }

        // A screen-filling texture on the background root: pTexture, or else the resource loaded for the device.
        protected UITexture GenerateBackgroundUiTexture(Vector3 pScale, int pDepth, Texture pTexture, string pResourceName)
        {
            // Needs the root made by InitBackground. With pScale one, the pixel dimensions fill
            // the screen because the root scales one unit to one pixel.
            UITexture tBackground = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, "Background", null).AddComponent<UITexture>();
            tBackground.mainTexture = pTexture ?? TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pResourceName);
            tBackground.depth = pDepth;
            tBackground.SetDimensions(Screen.width, Screen.height);
            tBackground.transform.localScale = pScale;
            return tBackground;
        }
        #endregion

        #region Content
        protected virtual void InitContent()
        {
            // A bare object at the world origin that holds the scene's own content. CleanContent
            // destroys it along with all its children.
            mContentRootTrans = new GameObject("Content Root").transform;
        }

        protected virtual void CleanContent()
        {
            if (mContentRootTrans != null)
            {
                Destroy(mContentRootTrans.gameObject);
            }
        }

        // A child made while the scene plays (on the kept character too): it goes when the scene is cleaned.
        protected T AddDynamicChildObject<T>(GameObject pParent, GameObject pPrefab) where T : Component
        {
            // The child is tracked even when it has no T component, in which case null is
            // returned.
            GameObject tChild = TallenorGlobalDefs.AddChild(pParent, pPrefab);
            mDynamicChildObjects.Add(tChild);
            return tChild.GetComponent<T>();
        }
        #endregion

        #region UI
        protected virtual void InitUI()
        {
            // The UI root is this object itself, so it is never destroyed here, and CleanUI
            // removes nothing by default.
            mUiRootTrans = transform;
        }

        protected virtual void CleanUI()
        {
        }

        protected void CleanUIRootTextures()
        {
            // Includes inactive children. Each texture is unloaded and then unset. Needs InitUI to
            // have set mUiRootTrans.
            foreach (UITexture tTexture in mUiRootTrans.GetComponentsInChildren<UITexture>(true))
            {
                if (tTexture.mainTexture != null)
                {
                    Resources.UnloadAsset(tTexture.mainTexture);
                    tTexture.mainTexture = null;
                }
            }
        }
        #endregion

        #region Sound
        public virtual void SwitchSceneSound(bool pEnabled)
        {
            // Covers inactive children too, so sounds on hidden panels follow the setting once
            // shown. Valid only after InitUI.
            foreach (UIPlaySound tSound in mUiRootTrans.GetComponentsInChildren<UIPlaySound>(true))
            {
                tSound.enabled = pEnabled;
            }
        }

        // An animation without a sound (null) plays none.
        protected void PlayAudio(TallenorRoleIdleAnimAudioData pAudioData)
        {
            if (pAudioData == null)
            {
                return;
            }
            // One source on this object is reused, so a new clip replaces whatever played before.
            // The clip is loaded by name on every call.
            AudioSource tSource = audio ?? gameObject.AddComponent<AudioSource>();
            tSource.clip = Resources.Load<AudioClip>(pAudioData.AudioResName);
            tSource.loop = pAudioData.IsLooped;
            tSource.Play();
        }
        #endregion

        #region Touch
        /// <summary>
        /// Set by InitSceneGestureTypes. It decides both which recognizers are added and which
        /// gestures are accepted.
        /// </summary>
        protected TallenorGestureType mValidGestureTypes;
        /// <summary>
        /// The key is a gesture and the value lists the gestures it overrides. With Drag mapped to
        /// Tap, a tap is refused once a drag has been recognized since the fingers went down.
        /// </summary>
        protected Dictionary<TallenorGestureType, TallenorGestureType[]> mInferiorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType[]>();
        /// <summary>
        /// Every gesture seen in the current touch sequence, accepted or not.
        /// </summary>
        private readonly HashSet<TallenorGestureType> mRecognizedGestures = new HashSet<TallenorGestureType>();
        /// <summary>
        /// Gestures whose latest start hit a UI collider.
        /// </summary>
        private readonly HashSet<TallenorGestureType> mGesturesBegunOnUI = new HashSet<TallenorGestureType>();

        protected virtual void InitSceneGestureTypes()
        {
        }

        protected virtual void InitSceneGestureMaps()
        {
        }

        protected virtual bool AllowSceneTouch
        {
            get { return mSceneStatus == SceneStatus.ScenePlay; }
        }

        protected virtual bool AllowUITouch
        {
            get { return mSceneStatus == SceneStatus.ScenePlay; }
        }

        private void AddGestureRecognizer<T>(TallenorGestureType pType) where T : GestureRecognizer
        {
            // Skips a recognizer already on the object, so none is added twice.
            if ((mValidGestureTypes & pType) != 0 && GetComponent<T>() == null)
            {
                gameObject.AddComponent<T>();
            }
        }

        // Whether a gesture began on the UI is decided when it begins (pBegins), and holds to its end.
        private bool AcceptGesture(TallenorGestureType pType, Vector2 pStartPosition, bool pBegins)
        {
            // Recorded before any check, so even a refused gesture still blocks the gestures
            // mapped as inferior to it.
            mRecognizedGestures.Add(pType);
            // Drag and pinch pass true only in their Started phase. So a drag begun on a button
            // stays refused through all its later phases, even after it leaves the UI.
            if (pBegins)
            {
                mGesturesBegunOnUI.Remove(pType);
                if (UICamera.Raycast(pStartPosition))
                {
                    mGesturesBegunOnUI.Add(pType);
                }
            }
            if ((mValidGestureTypes & pType) == 0 || mSceneStatus != SceneStatus.ScenePlay)
            {
                return false;
            }
            // Any recognized key whose list contains pType refuses it, whatever order the map is
            // walked in.
            foreach (KeyValuePair<TallenorGestureType, TallenorGestureType[]> tMap in mInferiorityGestureMaps)
            {
                if (mRecognizedGestures.Contains(tMap.Key) && Array.IndexOf(tMap.Value, pType) >= 0)
                {
                    return false;
                }
            }
            // AllowSceneTouch is checked last, and an override can block scene touches while play
            // goes on.
            return !mGesturesBegunOnUI.Contains(pType) && AllowSceneTouch;
        }

        private void OnFingerDown(FingerDownEvent pDownEvent)
        {
            // Down and Up both pass true, so each makes the UI test at its own position.
            if (AcceptGesture(TallenorGestureType.Down, pDownEvent.Position, true))
            {
                ProcessScenePress(pDownEvent);
            }
        }

        private void OnFingerUp(FingerUpEvent pUpEvent)
        {
            if (AcceptGesture(TallenorGestureType.Up, pUpEvent.Position, true))
            {
                ProcessSceneUp(pUpEvent);
            }
        }

        private void OnTap(TapGesture pTapGesture)
        {
            // ProcessSceneTapAfterBase runs only when ProcessSceneTapBeforeBase returns false. The
            // results of the other Process handlers are not used here.
            if (AcceptGesture(TallenorGestureType.Tap, pTapGesture.StartPosition, true) && !ProcessSceneTapBeforeBase(pTapGesture))
            {
                ProcessSceneTapAfterBase(pTapGesture);
            }
        }

        private void OnDrag(DragGesture pDragGesture)
        {
            if (AcceptGesture(TallenorGestureType.Drag, pDragGesture.StartPosition, pDragGesture.Phase == ContinuousGesturePhase.Started))
            {
                ProcessSceneDragAfterBase(pDragGesture);
            }
        }

        private void OnPinch(PinchGesture pPinchGesture)
        {
            if (AcceptGesture(TallenorGestureType.Pinch, pPinchGesture.StartPosition, pPinchGesture.Phase == ContinuousGesturePhase.Started))
            {
                ProcessScenePinchAfterBase(pPinchGesture);
            }
        }

        /// <summary>
        /// Each default handler does nothing and returns false.
        /// </summary>
        protected virtual bool ProcessScenePress(FingerDownEvent pDownEvent)
        {
            return false;
        }

        protected virtual bool ProcessSceneUp(FingerUpEvent pUpEvent)
        {
            return false;
        }

        // A tap goes first to ProcessSceneTapBeforeBase; what that leaves goes to ProcessSceneTapAfterBase.
        protected virtual bool ProcessSceneTapBeforeBase(TapGesture pTapGesture)
        {
            return false;
        }

        protected virtual bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
        {
            return false;
        }

        protected virtual bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
        {
            return false;
        }

        protected virtual bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
        {
            return false;
        }
        #endregion
    }
}
