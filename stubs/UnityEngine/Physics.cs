// Stand-in for Unity's UnityEngine.Physics (engine stand-in, written from the game's callers).
// Only ray queries: every enabled collider on an active scene object whose layer is in the mask
// (triggers too, as in Unity 4) is tested with its own Collider.Raycast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        #region Raycast
        public static bool Raycast(Vector3 pOrigin, Vector3 pDirection, out RaycastHit pHitInfo, float pDistance = Mathf.Infinity, int pLayerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(pOrigin, pDirection), out pHitInfo, pDistance, pLayerMask);
        }

        /// <summary>The nearest hit along the ray.</summary>
        public static bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pDistance = Mathf.Infinity, int pLayerMask = DefaultRaycastLayers)
        {
            RaycastHit[] tHits = RaycastAll(pRay, pDistance, pLayerMask);
            pHitInfo = tHits.Length > 0 ? tHits[0] : new RaycastHit();
            return tHits.Length > 0;
        }
        #endregion

        #region RaycastAll
        /// <summary>Every hit along the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray pRay, float pDistance = Mathf.Infinity, int pLayerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> tHits = new List<RaycastHit>();
            if (pRay.direction == Vector3.zero)
            {
                return tHits.ToArray();
            }
            foreach (GameObject tObject in PlayerLoop.SceneObjects())
            {
                if (!tObject.activeInHierarchy || (pLayerMask & (1 << tObject.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider tCollider in tObject.GetComponents<Collider>())
                {
                    RaycastHit tHit;
                    if (tCollider.Raycast(pRay, out tHit, pDistance))
                    {
                        tHits.Add(tHit);
                    }
                }
            }
            return tHits.OrderBy(h => h.distance).ToArray();
        }
        #endregion
    }
}
