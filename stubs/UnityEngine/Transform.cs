// Stand-in for Unity's UnityEngine.Transform (engine stand-in, written from the game's callers).
// Local position, rotation and scale; world values are worked out through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform mParent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        #region Hierarchy
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Unlike Unity, which refuses a new parent that is a descendant of this transform, this
        /// stub accepts it, and root would then never end.
        /// </summary>
        public void SetParent(Transform pParent, bool pWorldPositionStays)
        {
            if (ReferenceEquals(mParent, pParent))
            {
                return;
            }
            bool tWasActive = gameObject.activeInHierarchy;
            Vector3 tPosition = position;
            Quaternion tRotation = rotation;
            Vector3 tScale = lossyScale;
            if (!ReferenceEquals(mParent, null))
            {
                mParent.Children.Remove(this);
            }
            mParent = pParent;
            if (!ReferenceEquals(pParent, null))
            {
                pParent.Children.Add(this);
            }
            if (pWorldPositionStays)
            {
                position = tPosition;
                rotation = tRotation;
                Vector3 tParentScale = pParent == null ? Vector3.one : pParent.lossyScale;
                localScale = new Vector3(Divide(tScale.x, tParentScale.x), Divide(tScale.y, tParentScale.y), Divide(tScale.z, tParentScale.z));
            }
            if (tWasActive != gameObject.activeInHierarchy)
            {
                PlayerLoop.ActivityChanged(gameObject, gameObject.activeInHierarchy);
            }
        }

        private static float Divide(float pValue, float pBy)
        {
            return pBy == 0f ? pValue : pValue / pBy;
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public Transform Find(string pName)
        {
            Transform tCurrent = this;
            foreach (string tPart in pName.Split('/'))
            {
                Transform tNext = null;
                foreach (Transform tChild in tCurrent.Children)
                {
                    if (tChild.name == tPart)
                    {
                        tNext = tChild;
                        break;
                    }
                }
                if (tNext == null)
                {
                    return null;
                }
                tCurrent = tNext;
            }
            return tCurrent;
        }

        public Transform FindChild(string pName)
        {
            return Find(pName);
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }
        #endregion

        #region World space
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        /// <summary>
        /// This stub multiplies scales axis by axis and ignores rotation, so under a rotated,
        /// unevenly scaled parent it differs from Unity's lossyScale. TransformPoint and
        /// InverseTransformPoint build on it and keep no shear, so they differ from Unity in the
        /// same case.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 pPoint)
        {
            return position + rotation * Vector3.Scale(lossyScale, pPoint);
        }

        public Vector3 TransformPoint(float pX, float pY, float pZ)
        {
            return TransformPoint(new Vector3(pX, pY, pZ));
        }

        public Vector3 InverseTransformPoint(Vector3 pPoint)
        {
            Vector3 tLocal = Quaternion.Inverse(rotation) * (pPoint - position);
            Vector3 tScale = lossyScale;
            return new Vector3(Divide(tLocal.x, tScale.x), Divide(tLocal.y, tScale.y), Divide(tLocal.z, tScale.z));
        }
        #endregion

        #region Moving
        public void Rotate(Vector3 pEulerAngles, Space pRelativeTo)
        {
            Quaternion tRotation = Quaternion.Euler(pEulerAngles);
            if (pRelativeTo == Space.Self)
            {
                localRotation = localRotation * tRotation;
            }
            else
            {
                rotation = tRotation * rotation;
            }
        }

        public void Rotate(float pX, float pY, float pZ)
        {
            Rotate(new Vector3(pX, pY, pZ), Space.Self);
        }

        public void LookAt(Transform pTarget)
        {
            LookAt(pTarget.position, Vector3.up);
        }

        public void LookAt(Vector3 pWorldPosition, Vector3 pWorldUp)
        {
            Vector3 tForward = pWorldPosition - position;
            if (tForward.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(tForward, pWorldUp);
            }
        }
        #endregion
    }
}
