// Stand-in for Unity's UnityEngine.Camera (engine stand-in, written from the game's callers).
// Nothing is drawn; the camera only maps between world, viewport and screen space. It looks down its
// transform's forward (+Z); the transform's scale does not count, as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    public class Camera : Behaviour
    {
        private bool mOrthographic;
        private float mOrthographicSize = 5f;
        private float mFieldOfView = 60f;
        private float mNearClipPlane = 0.3f;
        private float mFarClipPlane = 1000f;
        private float mDepth;
        private int mCullingMask = -1;
        private CameraClearFlags mClearFlags = CameraClearFlags.Skybox;

        #region Settings
        public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
        public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
        public float nearClipPlane { get { return mNearClipPlane; } set { mNearClipPlane = value; } }
        public float farClipPlane { get { return mFarClipPlane; } set { mFarClipPlane = value; } }
        public float depth { get { return mDepth; } set { mDepth = value; } }
        public int cullingMask { get { return mCullingMask; } set { mCullingMask = value; } }
        public CameraClearFlags clearFlags { get { return mClearFlags; } set { mClearFlags = value; } }

        /// <summary>Width over height of the camera's pixel rect.</summary>
        public float aspect
        {
            get
            {
                Rect tPixels = pixelRect;
                return tPixels.height > 0f ? tPixels.width / tPixels.height : 1f;
            }
        }

        /// <summary>The whole screen.</summary>
        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }
        #endregion

        #region Lookup
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject tObject in PlayerLoop.SceneObjects())
                {
                    if (tObject.tag != "MainCamera" || !tObject.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Camera tCamera in tObject.GetComponents<Camera>())
                    {
                        if (tCamera.enabled)
                        {
                            return tCamera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Every enabled camera on an active object, in drawing order (depth).</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> tCameras = new List<Camera>();
                foreach (GameObject tObject in PlayerLoop.SceneObjects())
                {
                    if (tObject.activeInHierarchy)
                    {
                        tCameras.AddRange(tObject.GetComponents<Camera>().Where(c => c.enabled));
                    }
                }
                return tCameras.OrderBy(c => c.depth).ToArray();
            }
        }
        #endregion

        #region Projection
        // Half the width and height of the view at the given distance in front of the camera.
        private Vector2 HalfExtents(float pDistance)
        {
            float tHalfHeight = mOrthographic ? mOrthographicSize : pDistance * Mathf.Tan(mFieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(tHalfHeight * aspect, tHalfHeight);
        }

        /// <summary>Viewport x, y (0..1 across the view) and z = distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 pPosition)
        {
            Vector3 tLocal = Quaternion.Inverse(transform.rotation) * (pPosition - transform.position);
            Vector2 tHalf = HalfExtents(tLocal.z);
            return new Vector3(0.5f + 0.5f * tLocal.x / tHalf.x, 0.5f + 0.5f * tLocal.y / tHalf.y, tLocal.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 pPosition)
        {
            Vector2 tHalf = HalfExtents(pPosition.z);
            Vector3 tLocal = new Vector3((pPosition.x - 0.5f) * 2f * tHalf.x, (pPosition.y - 0.5f) * 2f * tHalf.y, pPosition.z);
            return transform.position + transform.rotation * tLocal;
        }

        public Vector3 ScreenToViewportPoint(Vector3 pPosition)
        {
            Rect tPixels = pixelRect;
            return new Vector3((pPosition.x - tPixels.x) / tPixels.width, (pPosition.y - tPixels.y) / tPixels.height, pPosition.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 pPosition)
        {
            Rect tPixels = pixelRect;
            return new Vector3(tPixels.x + pPosition.x * tPixels.width, tPixels.y + pPosition.y * tPixels.height, pPosition.z);
        }

        /// <summary>Screen pixels (origin bottom left) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 pPosition)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(pPosition));
        }

        public Vector3 ScreenToWorldPoint(Vector3 pPosition)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(pPosition));
        }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 pPosition)
        {
            Vector3 tOrigin = ViewportToWorldPoint(new Vector3(pPosition.x, pPosition.y, mNearClipPlane));
            Vector3 tDirection = mOrthographic ? transform.forward
                : ViewportToWorldPoint(new Vector3(pPosition.x, pPosition.y, 1f)) - transform.position;
            return new Ray(tOrigin, tDirection);
        }

        public Ray ScreenPointToRay(Vector3 pPosition)
        {
            return ViewportPointToRay(ScreenToViewportPoint(pPosition));
        }
        #endregion
    }
}
